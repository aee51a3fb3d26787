/*
 * Finds the XML files in a folder that are usable OPC UA nodeset exports for a given server
 * interface. A file counts as valid only if it parses and passes validation against three schemas
 * embedded as resources. It must also carry a Generator element whose Edition attribute equals the
 * string tied to the requested interface. The schema set and namespace manager are built once in
 * the constructor and reused for every file. Files are tried newest first, and for one interface
 * value the search stops at the first valid file.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Validator
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using System.Xml.XPath;
    using Resources.Enums;

    public class OpcuaPathValidator
    {
        /// <summary>
        /// Cap on the result count for the interface value that uses a single file; see
        /// GetAllValidFilePaths.
        /// </summary>
        private const int AllowedValidWelratorFileCount = 1;
        private readonly XmlNamespaceManager m_XmlNamespaceManager;
        private XmlSchemaSet m_XmlSchemaSet;

        public OpcuaPathValidator()
        {
            this.m_XmlNamespaceManager = new XmlNamespaceManager(new NameTable());
            // Binds the OPCUA prefix used by the XPath query in ValidateXmlAgainstServerInterface;
            // without it that query cannot resolve the prefix.
            this.m_XmlNamespaceManager.AddNamespace("OPCUA", "http://www.automation-vendor.example/OPCUA/2017/NodeSetExtensions");
            this.CreateXmlSchemaSet();
        }

        public ICollection<string> GetValidFiles(string folderPath, ServerInterface serverInterface)
        {
            // The list is ordered by last write time, newest first, so the returned paths keep
            // that order.
            var validFilePaths = this.GetAllXmlFilesInTheOrderCreatedFromTheFolder(folderPath);
            if (!validFilePaths.Any())
            {
                return new List<string>();
            }

            return this.GetAllValidFilePaths(validFilePaths, serverInterface);
        }

        private ICollection<string> GetAllXmlFilesInTheOrderCreatedFromTheFolder(string folderPath)
        {
            var directoryInfo = new DirectoryInfo(folderPath);
            // Only the top directory is searched, and a folder that does not exist makes GetFiles
            // throw.
            return directoryInfo.GetFiles("*.xml")
                .OrderByDescending(file => file.LastWriteTimeUtc)
                .Select(file => file.FullName)
                .ToList();
        }

        private ICollection<string> GetAllValidFilePaths(IEnumerable<string> xmlFilesPaths, ServerInterface serverInterface)
        {
            var validFilesPaths = new List<string>();
            foreach (string filePath in xmlFilesPaths)
            {
                if (this.IsXmlFileValid(filePath, serverInterface))
                {
                    validFilesPaths.Add(filePath);
                }

                // For the interface value checked here, the loop returns as soon as one valid file
                // is found, which is the newest valid one. With files A (newest, invalid), B and C
                // (both valid), only B is returned; for other values every valid file is
                // collected.
                if (serverInterface == ServerInterface.STEP7 && validFilesPaths.Count == AllowedValidWelratorFileCount)
                {
                    return validFilesPaths;
                }
            }

            return validFilesPaths;
        }

        private bool IsXmlFileValid(string xmlFilePath, ServerInterface serverInterface)
        {
            try
            {
                // Only XmlException is caught, so a malformed file counts as invalid while I/O
                // errors propagate. The && skips the Edition check when schema validation already
                // failed.
                var xDocument = XDocument.Load(xmlFilePath);
                return this.ValidateXmlAgainstSchema(xDocument) && this.ValidateXmlAgainstServerInterface(xDocument, serverInterface);
            }
            catch (XmlException)
            {
                return false;
            }
        }

        private bool ValidateXmlAgainstServerInterface(XDocument xDocument, ServerInterface serverInterface)
        {
            // Takes the Edition attribute of the first Generator element in the OPCUA namespace; a
            // missing element, a missing attribute or an empty value all end in false below.
            var serverOption = xDocument.XPathSelectElements("//OPCUA:Generator", this.m_XmlNamespaceManager)
                .Select(x => x.Attribute("Edition")?.Value)
                .FirstOrDefault()?.ToString();

            if (string.IsNullOrEmpty(serverOption))
            {
                return false;
            }

            return this.CompareAgainstServerInterface(serverInterface, serverOption);
        }

        private bool CompareAgainstServerInterface(ServerInterface serverInterface, string serverOption)
        {
            // The Edition must equal one fixed string per interface, compared exactly and
            // case-sensitively; any other interface value never matches.
            switch (serverInterface)
            {
                case ServerInterface.CFC:
                    return serverOption == "STEP 7 - Server Interface Generation";
                case ServerInterface.STEP7:
                    return serverOption == "STEP 7 Professional";
                default:
                    return false;
            }
        }

        private bool ValidateXmlAgainstSchema(XDocument xDocument)
        {
            bool isValid = true;
            try
            {
                // The handler marks the document invalid on any reported error or warning instead
                // of letting Validate throw, so each problem becomes a false result.
                xDocument.Validate(this.m_XmlSchemaSet, (sender, args) => isValid = false);
                return isValid;
            }
            catch (XmlSchemaValidationException)
            {
                return false;
            }
        }

        private void CreateXmlSchemaSet()
        {
            this.m_XmlSchemaSet = new XmlSchemaSet();
            // Each resource string is turned into a UTF-8 stream. Add reads the schema at call
            // time, so the streams can be disposed once the three Add calls are done.
            using (var oldStream = new MemoryStream(Encoding.UTF8.GetBytes(OpcuaResource.Opc_Ua_Types)))
            {
                using (var releaseStream = new MemoryStream(Encoding.UTF8.GetBytes(OpcuaResource.OpcUaExtensions)))
                {
                    using (var defaultStream = new MemoryStream(Encoding.UTF8.GetBytes(OpcuaResource.UANodeSet)))
                    {
                        // Each schema is registered under its target namespace, so one Validate
                        // call covers elements from all three namespaces in a nodeset file.
                        this.m_XmlSchemaSet.Add("http://opcfoundation.org/UA/2008/02/Types.xsd", XmlReader.Create(oldStream));
                        this.m_XmlSchemaSet.Add("http://www.automation-vendor.example/OPCUA/2017/NodeSetExtensions", XmlReader.Create(releaseStream));
                        this.m_XmlSchemaSet.Add("http://opcfoundation.org/UA/2011/03/UANodeSet.xsd", XmlReader.Create(defaultStream));
                    }
                }
            }
        }
    }
}
