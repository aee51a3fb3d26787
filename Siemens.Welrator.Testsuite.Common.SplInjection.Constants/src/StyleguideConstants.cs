namespace Siemens.Welrator.Testsuite.Common.SplInjection
{
    /// <summary>
    /// Provides constant for Styleguide Rule Selectors
    /// </summary>
    public class StyleguideConstants
    {
        /// <summary>
        /// The common rule setting container
        /// </summary>
        public const string CommonRule = "CommonRule";

        /// <summary>
        /// The scope selector setting container
        /// </summary>
        public const string ScopeSelector = "ScopeSelector";
    }
}
