/*
 * Turns a set of XML file paths into per-file node data, choosing the reader by the requested
 * server-interface profile. For the user-defined profile, one UserDefinedXmlReader reads every
 * path. A file's result is kept only when its first node's display name differs from those of all
 * results already kept, so the earlier path wins a clash. For the Welrator profile only the first
 * path is read and the rest are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.Welrator;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders.UserDefined;


namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.XmlReaders
{
    internal class OpcuaXmlReaderEngine : IOpcuaXmlReaderEngine
    {
        public ICollection<INodeFileData> GetNodeFileDataFromXmlFiles(ICollection<string> filePaths,
                                                                      Resources.Enums.ServerInterface serverInterface)
        {
            switch (serverInterface)
            {
                case Resources.Enums.ServerInterface.UserDefinedProfile:
                    return GetNodesFromUserDefinedXml(filePaths);

                case Resources.Enums.ServerInterface.WelratorProfile:
                    return GetNodesFromWelratorXml(filePaths);

                default:
                    // Any profile value other than the two handled ones raises
                    // ArgumentOutOfRangeException rather than returning an empty result.
                    throw new ArgumentOutOfRangeException(nameof(serverInterface), serverInterface, null);
            }
        }

        private ICollection<INodeFileData> GetNodesFromUserDefinedXml(ICollection<string> filePaths)
        {
            var nodeXmlReader = new UserDefinedXmlReader();

            var nodeDataCollection = new List<INodeFileData>();

            foreach (var filepath in filePaths)
            {
                INodeFileData nodeFileData = nodeXmlReader.GetNodesFromXmlFile(filepath);
                // Comparison uses only the first node's display name; e.g. two files whose first
                // nodes are both named Line1 give one entry, from whichever path comes first.
                if (CheckIfNodeIsUniqueAtServerLevel(nodeDataCollection, nodeFileData))
                    nodeDataCollection.Add(nodeFileData);
            }

            return nodeDataCollection;
        }

        private static bool CheckIfNodeIsUniqueAtServerLevel(ICollection<INodeFileData> nodeFileDataCollection,
                                                             INodeFileData                nodeFileData)
        {
            IEnumerable<string> serverInterfaces = nodeFileDataCollection.Select(n => n.Nodes.FirstOrDefault()
                                                                                       ?.DisplayName);
            string currentServerInterfaceName = nodeFileData.Nodes.FirstOrDefault()
                                                            ?.DisplayName;

            // A file with no nodes yields a null name, so a second node-less file counts as a
            // duplicate of the first; with nothing kept yet, All returns true.
            bool isNodeUnique = serverInterfaces.All(name => name != currentServerInterfaceName);

            return isNodeUnique;
        }

        private ICollection<INodeFileData> GetNodesFromWelratorXml(ICollection<string> filePaths)
        {
            var                       nodeXmlReader = new WelratorXmlReader();
            // An empty path collection makes FirstOrDefault return null, which the reader rejects
            // with ArgumentNullException.
            ICollection<INodeFileData> nodeFileData  = new List<INodeFileData>
            {
                nodeXmlReader.GetNodesFromXmlFile(filePaths.FirstOrDefault())
            };

            return nodeFileData;
        }
    }
}
