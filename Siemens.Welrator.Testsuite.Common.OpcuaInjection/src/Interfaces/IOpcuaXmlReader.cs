/*
 * Turns the xml file at one path into its node file data.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    // ReSharper disable once InconsistentNaming
    internal interface IOpcuaXmlReader
    {
        INodeFileData GetNodesFromXmlFile(string filePath);
    }
}
