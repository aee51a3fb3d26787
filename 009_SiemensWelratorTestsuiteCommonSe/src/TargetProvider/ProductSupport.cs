namespace Siemens.Welrator.Testsuite.Common.Services.TargetProvider
{
    /// <summary>
    /// List of support
    /// </summary>
    public enum ProductSupport
    {
        /// <summary>
        /// S7-1500
        /// </summary>
        SPL
    }
}
