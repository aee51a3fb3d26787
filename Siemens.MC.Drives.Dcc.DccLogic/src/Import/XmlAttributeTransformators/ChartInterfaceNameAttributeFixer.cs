using System;
using System.Text.RegularExpressions;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import.XmlAttributeTransformators
{
    /// <summary>
    /// Corrects double quote usage for ChartInterface Name attributes
    /// </summary>
    internal class ChartInterfaceNameAttributeFixer : IXmlAttributeReplacer
    {
        // this regex pattern contains a replacable group. In this group the escaped string will be placed.
        private const string s_ChartDataChartInterfaceNameReplacePattern = "(<ChartInterface Name=\")(.*)(\" IsInput.*/>)";
        /// <summary>
        /// Group 2 is greedy, so it runs to the last closing quote pattern on the line and takes
        /// any embedded quotes with it. '.' does not match a newline, so a match never spans lines.
        /// Groups 1 and 3 are put back unchanged.
        /// </summary>
        private const string s_ConnectionsChartInterfaceNameReplacePattern = "(<(?:Sink|Source) Type=\"ChartInterface\".*?Name=\")(.*)(\" />)";

        private readonly string m_RegexPatternToUse;

        public ChartInterfaceNameAttributeFixer(ChartInterfaceAttributeAffectedFileTypes affectedFile)
        {
            // Assuming that there are only two options for this setting
            if (affectedFile == ChartInterfaceAttributeAffectedFileTypes.ChartDataXml)
                m_RegexPatternToUse = s_ChartDataChartInterfaceNameReplacePattern;
            else
                m_RegexPatternToUse = s_ConnectionsChartInterfaceNameReplacePattern;
        }

        public ReplacementInfo Replace(string xmlData)
        {
            var isModified = false;
            
            // search the region area
            var modifiedTex = Regex.Replace(xmlData, m_RegexPatternToUse, m => 
            {
                // This is set on any match, even when escaping leaves the text unchanged, so a
                // matching file is always rewritten.
                isModified = true;
                // A UriFormatException from this call is caught in
                // ExportFormatFixer.FixAttributes, which then leaves the file as it was.
                var escapedString = Uri.EscapeDataString(m.Groups[2].Value);
                return m.Groups[1].Value + escapedString + m.Groups[3].Value;
            });

            return new ReplacementInfo(isModified, xmlData, modifiedTex);

        }

    }
}
