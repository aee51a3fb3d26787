namespace Siemens.MC.Drives.Dcc.DccLogic.Import.XmlAttributeTransformators
{
    /// <summary>
    /// Interface for XML attribute replacement operation needed in context of import and export of a chart.
    /// </summary>
    internal interface IXmlAttributeReplacer
    {
        /// <summary>
        /// Returns a value object with a boolean flag indicating if a replacement has been performed 
        /// and the resulting string.
        /// </summary>
        /// <param name="xmlData"> Current XML data in string representation (which possibly could be changed with next call to Replace)</param>
        /// <returns> A data object with the current XML data and a flag indicating if a replacement has been done</returns>
        ReplacementInfo Replace(string xmlData);
    }
}
