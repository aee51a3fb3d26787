/*
 * Carries the result of one IXmlAttributeReplacer pass: the input text, the text after
 * replacement, and whether any match was replaced.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Import.XmlAttributeTransformators
{
    internal class ReplacementInfo
    {
        internal string OriginalText { get; }
        internal string ModifiedText { get; }
        internal bool IsTextModified { get; }

        internal ReplacementInfo(bool isModified, string originalText, string modifiedText)
        {
            IsTextModified = isModified;
            OriginalText = originalText;
            ModifiedText = modifiedText;
        }
    }
}
