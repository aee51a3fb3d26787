namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Constants
{
    /// <summary>
    /// Authoring of Styleguide
    /// </summary>
    public enum UpdateOptions
    {
        /// <summary>
        /// Adds browsables to current scope.
        /// </summary>
        Add,

        /// <summary>
        /// Overrides current scope with browsables.
        /// </summary>
        Override
    }
}
