namespace Siemens.MC.Drives.Dcc.DccLogic.Import.XmlAttributeTransformators
{
    /// <summary>
    /// Lists all file types affected by IDccChartInterfaceAttributeName replacement operation. 
    /// </summary>
    internal enum ChartInterfaceAttributeAffectedFileTypes
    {
        /// <summary>
        /// The file is a ChartData.xml file.
        /// </summary>
        ChartDataXml,

        /// <summary>
        /// The file is a Connections.xml file.
        /// </summary>
        ConnectionsXml,
    }
}
