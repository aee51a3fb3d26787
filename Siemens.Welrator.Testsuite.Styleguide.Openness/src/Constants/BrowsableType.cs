namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Constants
{
    /// <summary>
    /// Browsable type for Styleguide openness
    /// </summary>
    internal static class BrowsableType
    {
        /// <summary>
        /// RulesetExecutor browsable type
        /// </summary>
        internal const string RulesetExecutor = "Openness.Styleguide.RulesetExecutor";
    }
}
