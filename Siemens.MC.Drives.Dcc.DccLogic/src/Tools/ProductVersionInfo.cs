namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    using System.Reflection;

    /// <summary>
    /// Helper class to get product version information.
    /// </summary>
    internal static class ProductVersionInfo
    {
        /// <summary>
        /// Gets the DCC version.
        /// </summary>
        /// <returns>The version string</returns>
        internal static string GetDccVersion()
        {
            // This is the assembly version of this assembly, not its file or product version.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Gets the Cfc version. You need reference to cfc assemblies at design time.
        /// </summary>
        /// <returns>The version string</returns>
        internal static string GetCfcVersion()
        {
            // Taken from whichever assembly defines IFunctionChartsFrame.
            return Assembly.GetAssembly(typeof(Welrator.FunctionCharts.Logic.Interfaces.IFunctionChartsFrame)).GetName().Version.ToString();
        }
    }
}
