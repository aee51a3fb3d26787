/*
 * Builds an XML document that lists the block types used by a set of drive objects, grouped by
 * block library, and checks it against schemas. For each drive object with resource data, it
 * collects types into a dictionary keyed by library. Know-how-protected charts contribute every
 * type of each library they reference; the declarations contribute only instantiated types.
 * Libraries are matched by descriptor equality, so each descriptor gets one entry. The dictionary
 * is serialized with standard libraries last, validated against three schema files, and copied
 * into the caller's stream.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Siemens.MC.Drives.Dcc.DccLogic.Compile {
    internal static class UsedXmlTypesCollector {
        public static void Generate(IWorkingContext workingContext, List<ICoreObject> driveObjects, ref MemoryStream xmlStream) {
            var stream = CreateProjectXmlStream(CollectUsedDcbTypes(workingContext, driveObjects));
            var xmlValidator = new XmlValidator();
            var xsdPaths = new List<string> {
                "Data\\FunctionCharts\\Targets\\SinamicsTarget\\Private\\schemas\\types.xsd",
                "Data\\FunctionCharts\\Targets\\SinamicsTarget\\Private\\schemas\\dcb_rt_library.xsd",
                "Data\\FunctionCharts\\Targets\\SinamicsTarget\\Private\\schemas\\projectXml.xsd"
            };
            // The relative schema paths are turned into full paths by a utility helper. A failed
            // validation throws InvalidDataException, and nothing is copied into xmlStream.
            if (!xmlValidator.ValidateXml(stream, Utilities.ExtendPathWithTiaDirectory(xsdPaths)))
                throw new InvalidDataException("PROJECT.XML is not in a correct format.");
            // The validator may leave the stream at its end, so it is rewound to make CopyTo copy
            // the whole document.
            stream.Position = 0;
            stream.CopyTo(xmlStream);
        }

        private static Dictionary<ULibrary, HashSet<string>> CollectUsedDcbTypes(IWorkingContext workingContext, List<ICoreObject> driveObjects) {
            var libraryInfos = new Dictionary<ULibrary, HashSet<string>>();
            foreach (var driveObject in driveObjects) {
                var uDriveObject = new UDriveObject(DccDeviceNavigation.GetDriveObject(driveObject, null));
                // Drive objects without resource data are skipped and add no libraries.
                if (uDriveObject.GetResourceData(workingContext) == null) continue;

                var uChartContainer = new UChartContainer(uDriveObject.GetResourceData(workingContext));
                GetUsedDcbTypesOfProtectedCharts(uChartContainer, libraryInfos); // key: library, value: xml of blocktype
                // The HashSet value drops identical XML strings, so a type found by both passes is
                // listed once.
                GetUsedDcbTypesOfUnprotectedCharts(uChartContainer, libraryInfos);
            }

            return libraryInfos;
        }


        private static void GetUsedDcbTypesOfProtectedCharts(UChartContainer uChartContainer, Dictionary<ULibrary, HashSet<string>> libraryInfos) {
            foreach (var uChart in uChartContainer.RootUCharts) {
                // For a protected chart, individual block use is not examined; every block type in
                // each referenced library is added.
                if (!uChart.IsChartKnowHowProtected) continue;
                var uDccChartData = uChart.UDccChartData;
                var dccChartData = uDccChartData.Value;
                foreach (var guid in dccChartData.DcbLibraries.Keys) {
                    var library = DcbTypeCatalog.FindLibraryByGuid(guid);
                    var oaDesc = library.OaDescriptor;
                    // If this descriptor is already a key, the library is skipped and its existing
                    // type set is not extended here.
                    if (ContainsLibrary(libraryInfos.Keys, oaDesc)) continue;
                    var usedLib = new ULibrary(oaDesc);
                    // Keys are found through ContainsLibrary and GetLibrary by descriptor
                    // equality, not by dictionary key lookup.
                    libraryInfos.Add(usedLib, new HashSet<string>());

                    foreach (var folder in library.DcbFolders) {
                        foreach (var dcbType in folder.BlockTypes)
                            libraryInfos[usedLib].Add(dcbType.XmlDescription.ToString());
                    }
                }
            }
        }

        private static void GetUsedDcbTypesOfUnprotectedCharts(UChartContainer uChartContainer, Dictionary<ULibrary, HashSet<string>> libraryInfos) {
            // Declarations are read once per chart container, not per chart; the numeric arguments
            // are passed as given.
            var blockTypes = uChartContainer.Declarations.EnumerateLinkedObjects(4501, new Welrator.ES.Interfaces.TypeCondition(7));

            foreach (var blockType in blockTypes) {
                var uBlockType = new UBlockType(blockType);
                var uLibrary = uBlockType.ULibrary;
                // Only instantiated types that have a library are listed, unlike the protected
                // path, which adds whole libraries.
                if (!uBlockType.IsInstanciated || uLibrary == null) continue;


                var oaDesc = uLibrary.OaDescriptor;
                // When a matching descriptor already exists, the existing key object is used, so
                // the indexer below adds to that entry.
                if (ContainsLibrary(libraryInfos.Keys, oaDesc)) uLibrary = GetLibrary(libraryInfos.Keys, oaDesc);
                else libraryInfos.Add(uLibrary, new HashSet<string>());

                libraryInfos[uLibrary].Add(uBlockType.Xml);
            }
        }

        /// <summary>
        /// Linear scan comparing descriptors with Equals; returns false for an empty key set.
        /// </summary>
        private static bool ContainsLibrary(IEnumerable<ULibrary> usedLibraries, DccOaApplicationDescriptor oaDescriptor) {
            foreach (var uLibrary in usedLibraries) {
                if (uLibrary.OaDescriptor.Equals(oaDescriptor))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same scan as ContainsLibrary, but returns the first matching key, or null if none
        /// matches; it is only called after ContainsLibrary returned true.
        /// </summary>
        private static ULibrary GetLibrary(IEnumerable<ULibrary> usedLibraries, DccOaApplicationDescriptor oaDescriptor) {
            foreach (var uLibrary in usedLibraries) {
                if (uLibrary.OaDescriptor.Equals(oaDescriptor))
                    return uLibrary;
            }

            return null;
        }

        private static MemoryStream CreateProjectXmlStream(IDictionary<ULibrary, HashSet<string>> libraryInfos) {
            var xmlStream = new MemoryStream();
            // CloseOutput false keeps the MemoryStream open after the writer is disposed, so it
            // can be rewound and returned. OmitDuplicates drops repeated namespace declarations
            // from the copied block XML.
            var xmlSettings = new XmlWriterSettings {
                Indent = true,
                IndentChars = "  ",
                Encoding = Encoding.UTF8,
                NamespaceHandling = NamespaceHandling.OmitDuplicates,
                CloseOutput = false
            };
            using (var xmlWriter = XmlWriter.Create(xmlStream, xmlSettings)) {
                xmlWriter.WriteStartDocument();
                // The root element declares the namespace and schema location expected by the
                // project schema that Generate validates against.
                xmlWriter.WriteStartElement("USED_TYPES", "http://www.siemens.com/NS/SIMOTION/DCC/LIB");
                xmlWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                xmlWriter.WriteAttributeString("xsi", "schemaLocation", null, "http://www.siemens.com/NS/SIMOTION/DCC/LIB projectXml.xsd");

                // Two passes over the same dictionary: the first writes non-standard libraries and
                // the second standard ones, so standard libraries always come last, whatever the
                // insertion order.
                foreach (var library in libraryInfos) {
                    var uLibrary = library.Key;
                    if (uLibrary.OaDescriptor.IsStandardLibrary) continue;

                    Write(xmlWriter, uLibrary, library.Value);
                }

                foreach (var library in libraryInfos) {
                    var uLibrary = library.Key;
                    if (!uLibrary.OaDescriptor.IsStandardLibrary) continue;

                    Write(xmlWriter, uLibrary, library.Value);
                }

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                // The writer is flushed before disposal, then the stream is rewound so the
                // validator reads from the start.
                xmlWriter.Flush();
            }

            xmlStream.Seek(0, SeekOrigin.Begin);

            return xmlStream;
        }

        /// <summary>
        /// Writes one DCB_LIBRARY element with the descriptor's identity and version fields as
        /// attributes, followed by each stored block-type XML.
        /// </summary>
        private static void Write(XmlWriter xmlWriter, ULibrary uLibrary, HashSet<string> blockTypeXmls) {
            xmlWriter.WriteStartElement("DCB_LIBRARY");
            xmlWriter.WriteAttributeString("Guid", uLibrary.OaDescriptor.Guid.ToString());
            xmlWriter.WriteAttributeString("Minor", uLibrary.OaDescriptor.MinorVersion.ToString());
            xmlWriter.WriteAttributeString("Major", uLibrary.OaDescriptor.MajorVersion.ToString());
            xmlWriter.WriteAttributeString("Name", uLibrary.OaDescriptor.DisplayName);
            xmlWriter.WriteAttributeString("ServicePack", uLibrary.OaDescriptor.ServicePackVersion.ToString());
            xmlWriter.WriteAttributeString("Hotfix", uLibrary.OaDescriptor.HotfixVersion.ToString());
            xmlWriter.WriteAttributeString("OaName", uLibrary.OaDescriptor.OaName);
            foreach (var blockTypeXml in blockTypeXmls) {
                // Each string is parsed as a document, and its first child node is reparsed as an
                // XElement so WriteTo can emit it inside the current element. A string that is not
                // well-formed throws XmlException and stops the whole generation.
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(blockTypeXml);
                var outerXml = xmlDoc.FirstChild.OuterXml;
                var tempDoc = System.Xml.Linq.XElement.Parse(outerXml);
                tempDoc.WriteTo(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }
    }
}
