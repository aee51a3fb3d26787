using System;
using System.Text.RegularExpressions;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import.XmlAttributeTransformators
{
    /// <summary>
    /// Corrects double quote usage in ParameterText attributes
    /// </summary>
    internal class ParameterTextAttributeFixer : IXmlAttributeReplacer
    {
        // this regex pattern contains a replacable group. In this group the escaped string will be placed.
        private const string s_ParameterTextReplacePattern = "(<(?:Sink|Source).*?ParameterText=\")(.*)(\" >)";

        public ReplacementInfo Replace(string xmlData)
        {
            var isModified = false;

            // search the region area
            var modifiedTex = Regex.Replace(xmlData, s_ParameterTextReplacePattern, m =>
            {
                // Set on any match, even if escaping changes nothing.
                isModified = true;
                var escapedString = Uri.EscapeDataString(m.Groups[2].Value);
                return m.Groups[1].Value + escapedString + m.Groups[3].Value;
            });

            return new ReplacementInfo(isModified, xmlData, modifiedTex);
        }
    }
}
