namespace Siemens.Welrator.PlcSim.Common
{
    public static class CommonToolTips
    {
        /// <summary>
        /// The column headers' tooltips cascade to no further help page.
        /// </summary>
        public const string HeaderToolTipCascadeUri = null;
    }
}
