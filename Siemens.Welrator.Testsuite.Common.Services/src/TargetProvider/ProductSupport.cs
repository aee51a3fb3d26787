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
        SPL,

        // The names the provider is registered and asked for under: the PLC program is the only target.
        Spl = SPL,
        SAPLocal = SPL,
        ApplicationTest = SPL,
        NONE = SPL
    }
}
