/*
 * Turns a format string read from an imported file back into its Format value, falling back to
 * hexadecimal for text it does not know.
 */
namespace Siemens.Welrator.PlcSim.SimTable.ImportExport
{
    using System.Linq;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.BL.VariableService;
    using Siemens.Welrator.PlcSim.VariableService;

    /// <summary>
    /// Used to parse a format string and return a format.
    /// </summary>
    public static class FormatReader
    {
        public static Format ParseFormatString(string key)
        {
            var fmtSupport = Ioc.Resolve<FormatSupport>();
            var strDict = fmtSupport.GetAllFormats();

            if (strDict.ContainsValue(key))
            {
                // Matching compares each format's text ordinally, so case must agree exactly;
                // FirstOrDefault yields the default Format when no entry passes.
                return strDict.Where(fmt => string.Compare(fmt.Value.ToString(), key, System.StringComparison.Ordinal) == 0).Select(fmt => fmt.Key).FirstOrDefault();
            }

            // Any unrecognised string, for example a misspelled format name, is imported as
            // Format.Hexadecimal.
            return Format.Hexadecimal;
        }
    }
}
