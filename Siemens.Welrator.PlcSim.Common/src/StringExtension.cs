namespace Siemens.Welrator.PlcSim.BL.Common
{
    public static class StringExtension
    {
        /// <summary>
        /// True when the text is neither null nor empty.
        /// </summary>
        public static bool Exists(this string text)
        {
            return !string.IsNullOrEmpty(text);
        }
    }
}
