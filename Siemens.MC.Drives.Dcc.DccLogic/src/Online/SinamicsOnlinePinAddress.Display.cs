namespace Siemens.MC.Drives.Dcc.DccLogic.Online
{
    internal partial class SinamicsOnlinePinAddress
    {
        /// <summary>
        /// The pin's place in the chart: chart, subcharts, block and pin names joined by dots.
        /// </summary>
        public string DisplayString => string.Join(".", Pin.Path);
    }
}
