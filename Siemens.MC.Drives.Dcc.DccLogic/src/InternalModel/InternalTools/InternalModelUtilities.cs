namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Xml;
    using BusinessLogic;
    using Common;
    using Dcc.Common.BlockLibraryHandling;
    using Dcc.Common.Tools;
    using Export;
    using Import;
    using LibraryManagement.Logic;
    using InternalObjects;

    /// <summary>Central location for utility methods for the internal model.</summary>
    internal static class InternalModelUtilities
    {
        #region ImportUtilities

        /// <summary>Gets the file path from a classic xml.</summary>
        /// <param name="xmlFilePath">The XML file path.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>The calculated absolute file path.</returns>
        internal static string GetFilePathInformationFromClassicXML(string xmlFilePath, string elementName, string attributeName)
        {
            string foreignFilePath = GetValueFromXmlFile(xmlFilePath, elementName, attributeName);
            // A whitespace-only value is treated the same as a missing attribute.
            if (foreignFilePath == null
                || foreignFilePath.Trim().Length == 0)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            xmlFilePath = CalculateXmlFilePath(xmlFilePath, foreignFilePath);
            if (!File.Exists(xmlFilePath))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_FileNotExists, xmlFilePath);
            }

            return xmlFilePath;
        }

        /// <summary>
        /// Returns value of the attribute as string.
        /// </summary>
        /// <param name="xmlFilePath">The XML file path.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>The value of the attribute as string or null if attribute was not found.</returns>
        private static string GetValueFromXmlFile(string xmlFilePath, string nodeName, string attributeName)
        {
            using (FileStream fileStream = new FileStream(xmlFilePath, FileMode.Open, FileAccess.Read))
            using (XmlReader xmlReader = SecureXmlReaderFactory.Create(fileStream))
            {
                XAttribute xAttribute = null;

                try
                {
                    XElement xElement = SecureXDocument.Load(xmlReader).Root.Element(nodeName);
                    if (xElement != null)
                    {
                        // The attribute is looked up only in the XLink namespace. An unqualified
                        // attribute of the same local name is not found.
                        XName xName = XName.Get(attributeName, "http://www.w3.org/1999/xlink");
                        xAttribute = xElement.Attribute(xName);
                    }
                }
                catch (XmlException)
                {
                    // Malformed XML yields null rather than an exception, so the caller reports it
                    // like a missing attribute.
                    return null;
                }

                if (xAttribute != null)
                {
                    return xAttribute.Value;
                }

                return null;
            }
        }

        /// <summary>Calculates the XML file path of the internal BFB BFC connectable library.</summary>
        /// <param name="actualFile">The internal BFB BFC connectable library file path.</param>
        /// <param name="otherFileRelativePath">The other file relative path.</param>
        /// <returns>The full path of the other file.</returns>
        /// <exception cref="XmlImportException"></exception>
        private static string CalculateXmlFilePath(string actualFile, string otherFileRelativePath)
        {
            string dirPath = Path.GetDirectoryName(actualFile);
            var path = Path.Combine(dirPath, otherFileRelativePath);
            try
            {
                // The referenced path is resolved against the directory of the XML file that holds
                // it. Path.Combine returns an absolute referenced path unchanged.
                return Path.GetFullPath(path);
            }
            catch (PathTooLongException)
            {
                // An overlong path is reported as a missing file, naming the combined path.
                throw new XmlImportException(SinamicsResultCode.Import_Error_FileNotExists, path);
            }
        }

        /// <summary>Retrieves the XML content from a IExport file stream</summary>
        /// <param name="fileStream">The file stream.</param>
        /// <returns>The content of the data tag of an iex file</returns>
        internal static string GetCDataContentFromIExImportFile(Stream fileStream)
        {
            if (fileStream == null)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            using (XmlReader xmlReader = SecureXmlReader.Create(fileStream))
            {
                try
                {
                    // A missing Data element throws inside the try. That, like any parse failure,
                    // is reported as the same import error.
                    return SecureXDocument.Load(xmlReader).Root.Element("Data").Value;
                }
                catch (Exception)
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
                }
            }
        }

        #endregion ImportUtilities

        #region ExportUtilities

        /// <summary>Get and create the root element of the XML string as XML element.</summary>
        /// <param name="xmlString">The XML string.</param>
        /// <returns>The root XML element</returns>
        internal static XElement GetXmlRootElementFromString(string xmlString)
        {
            using (XmlReader xmlReader = SecureXmlReader.Create(new StringReader(xmlString)))
            {
                try
                {
                    return SecureXDocument.Load(xmlReader).Root;
                }
                catch (Exception)
                {
                    throw new XmlExportException(ExportResource.Export_Error);
                }
            }
        }

        /// <summary>Check if the xml element has a subchart</summary>
        /// <param name="rootElement">The root element.</param>
        /// <returns>True if there is a subchart in the xml element</returns>
        internal static bool HasSubChart(XElement rootElement)
        {
            var nodeSubPlans = rootElement.Element("SUBPLANS");
            // A SUBPLANS element without child elements counts as no subchart.
            if (nodeSubPlans != null && nodeSubPlans.HasElements)
            {
                return true;
            }

            return false;
        }

        #endregion ExportUtilities

        /// <summary>Splits the name of a block in name and type of a block.</summary>
        /// <param name="name">The name.</param>
        /// <returns>A key value pair with name and type</returns>
        /// <exception cref="XmlImportException"></exception>
        internal static KeyValuePair<string, string> SplitBlockName(string name)
        {
            // The name needs exactly one backslash. "TypeA\Blk1" gives key "Blk1" and value
            // "TypeA", so the key holds the name and the value holds the type.
            string[] tmp = name.Split('\\');

            if (tmp == null || tmp.Length != 2)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalInstanceType);
            }

            return new KeyValuePair<string, string>(tmp[1], tmp[0]);
        }

        /// <summary>
        /// Compares two collection type objects by their elements.
        /// Order is not important for the comparison.
        /// </summary>
        /// <typeparam name="T">The type of the element</typeparam>
        /// <param name="collectionA">The a collection.</param>
        /// <param name="collectionB">The b collection.</param>
        /// <returns>True if the two lists are equal</returns>
        internal static bool AreListElementsEqual<T>(ICollection<T> collectionA, ICollection<T> collectionB)
        {
            // Two null collections count as equal, and a single null never equals a non-null
            // collection.
            if ((collectionA == null && collectionB != null) || (collectionA != null && collectionB == null))
            {
                return false;
            }

            if (collectionA != null && collectionB != null)
            {
                if (collectionA.Count != collectionB.Count)
                {
                    return false;
                }

                /* To avoid that for a list {a,a,b} and {b,b,a} an equal result is provided,
                 * we record the number of times an element is occuring in the first list.
                 * This count is compared to the number of times the element is occuring
                 * in the second list.
                 */
                Dictionary<T, int> backupOfA = new Dictionary<T, int>();
                // Elements serve as dictionary keys, so they must not be null and need consistent
                // Equals and GetHashCode. {a,a,b} records a=2, b=1.
                foreach (T t in collectionA)
                {
                    int count;
                    if (backupOfA.TryGetValue(t, out count))
                    {
                        backupOfA[t] = count + 1;
                    }
                    else
                    {
                        backupOfA.Add(t, 1);
                    }
                }

                foreach (T t in collectionB)
                {
                    int countOfAElements;
                    if (backupOfA.TryGetValue(t, out countOfAElements))
                    {
                        // A count already at zero means collectionB holds more copies of this
                        // element than collectionA.
                        if (0 == countOfAElements)
                        {
                            return false;
                        }
                        else
                        {
                            backupOfA[t] = countOfAElements - 1;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                foreach (int count in backupOfA.Values)
                {
                    if (0 != count)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the string content from a cdata containing xml tags and string content
        /// </summary>
        /// <param name="cdataString">The cdata string.</param>
        /// <param name="pattern">The pattern.</param>
        /// <returns>The content after the ?> without this sign</returns>
        internal static string GetStringContentFromCData(string cdataString, string pattern)
        {
            // Only two occurences are accepted. Only one beginning and on end tag
            var matches = Regex.Matches(cdataString, pattern);
            // The pattern must match exactly twice. The text runs from the start of the first
            // match up to the start of the second. The first match is then removed by the replace,
            // and what follows the first "?>" is returned. With matches at 10 and 50, the 40
            // characters from index 10 are taken.
            if (matches.Count != 2)
            {
                return null;
            }

            // Content is between both tags
            var editedCDataString = Regex.Replace(cdataString.Substring(matches[0].Index, matches[1].Index - matches[0].Index), pattern, string.Empty);

            // Return converted string value. Empty spaces before ?> must be trimmed
            return editedCDataString.Substring(editedCDataString.IndexOf("?>") + 2);
        }

        /// <summary>
        /// Gets the XML content from a cdata containing xml tags and string content after a specific pattern.
        /// Pattern can be found in <see cref="XmlCDataStructure"/>
        /// </summary>
        /// <param name="cdataString">The cdata string.</param>
        /// <param name="pattern">The pattern.</param>
        /// <returns>A xml element containing the content of the xml structure</returns>
        internal static XElement GetXmlContentFromCData(string cdataString, string pattern)
        {
            string cdataContentString = GetStringContentFromCData(cdataString, pattern);
            // Null and empty content both mean the pattern did not frame any content.
            if (string.IsNullOrEmpty(cdataContentString))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_UnknownFormat);
            }

            // Load xml tags including their content
            XDocument doc = null;
            using (XmlReader xmlReader = SecureXmlReader.Create(new StringReader(cdataContentString)))
            {
                try
                {
                    doc = SecureXDocument.Load(xmlReader);
                }
                catch (Exception)
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_ProblemInClassicImportFormat);
                }
            }

            if (doc == null || doc.Root == null)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_ProblemInClassicImportFormat);
            }

            return doc.Root;
        }

        /// <summary>Adds the block type from catalog.</summary>
        /// <param name="library">The library.</param>
        /// <param name="blockTypeName">Name of the block type.</param>
        /// <param name="chartContainer">The chart container.</param>
        /// <returns>Returns the created blocktype or null</returns>
        internal static BlockType AddBlockTypeFromCatalog(this Library library, string blockTypeName, ChartContainer chartContainer)
        {
            // The result is null both when the library is absent from the catalog and when it has
            // no type of that name.
            DcbType referencedDcbType = DcbTypeCatalog.FindLibraryByGuid(library.Guid)?.GetDcbType(blockTypeName);

            if (referencedDcbType == null)
            {
                return null;
            }

            BlockType blockType = new BlockType(referencedDcbType, chartContainer);
            blockType.InitPins(referencedDcbType.Pins);

            blockType.Library = library;
            library.MapOfBlockType.Add(blockType.Name, blockType);

            return blockType;
        }

        /// <summary>Gets the connection partner.</summary>
        /// <param name="chartContainer">The chart container.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="bicoConnectionFormats">The bico connection formats.</param>
        /// <param name="pinPinConnectionFormat">The pin pin connection format.</param>
        /// <param name="targetDoName">Name of the target do.</param>
        /// <returns>Returns the connection partner</returns>
        internal static ConnectablePartner GetConnectionPartner(
            ChartContainer chartContainer,
            string connectionString,
            List<Regex> bicoConnectionFormats,
            Regex pinPinConnectionFormat,
            string targetDoName)
        {
            var partner = new ExternalVariable();

            // First try to match bico formats
            Match match = null;
            // Formats are tried in list order and the first match wins. A broader format placed
            // early hides the more specific ones after it.
            foreach (var format in bicoConnectionFormats)
            {
                match = format.Match(connectionString);
                if (match.Success)
                {
                    // found match
                    // Create bico reference
                    BicoReference bicoReference = CreateBicoReferenceByConnectionString(match, targetDoName, chartContainer);
                    // Every bico format must define the groups parameterNumber and prefix. A
                    // number above 65535, or a bit above 255, makes Parse throw OverflowException,
                    // which nothing here catches.
                    bicoReference.ParameterNumber = ushort.Parse(match.Groups["parameterNumber"].Value);
                    if (match.Groups["bit"].Success)
                    {
                        bicoReference.IsBit = true;
                        bicoReference.Bit = byte.Parse(match.Groups["bit"].Value);
                    }

                    if (match.Groups["index"].Success)
                    {
                        bicoReference.Index = ushort.Parse(match.Groups["index"].Value);
                        bicoReference.HasIndex = true;
                    }

                    // Only a prefix starting with 'r' marks the reference as an output. Every
                    // other prefix leaves it as an input.
                    bicoReference.IsInput = true;

                    // if it starts with r
                    if ('r'.Equals(match.Groups["prefix"].Value[0]))
                    {
                        // external var is located on right side, thus is output
                        bicoReference.IsInput = false;
                    }

                    partner.PartnerType = ExternalVariable.ExternalVariableType.BicoReference;
                    partner.Bico = bicoReference;
                    return partner;
                }
            }

            match = pinPinConnectionFormat.Match(connectionString);
            if (match.Success)
            {
                string chartName = match.Groups["chartName"].Value;
                string blockName = match.Groups["blockName"].Value;
                string pinName = match.Groups["pinName"].Value;

                partner.PartnerType = ExternalVariable.ExternalVariableType.PinReference;
                // The blockName group still starts with the chart name and one separator
                // character. With a chart name of length 4, the first 5 characters are dropped.
                blockName = blockName.Substring(chartName.Length + 1); // starting from chartName index, remove chartName + 1 character

                partner.PartnerType = ExternalVariable.ExternalVariableType.GlobalPinReference;
                List<string> pathOfChart = CreateChartPath(chartName);
                partner.PathToConnectableObject = new List<string>(pathOfChart.Count + 2);
                partner.PathToConnectableObject.AddRange(pathOfChart);
                partner.PathToConnectableObject.Add(blockName);
                partner.PathToConnectableObject.Add(pinName);
                Chart chart = GetChartFromPath(chartContainer, pathOfChart);
                if (chart == null)
                {
                    return partner;
                }

                if (!chart.MapOfBlock.ContainsKey(blockName))
                {
                    return partner;
                }

                Block block = chart.MapOfBlock[blockName];

                if (!block.MapOfPin.ContainsKey(pinName))
                {
                    return partner;
                }

                // When the chart, block and pin all resolve, the existing pin is returned instead
                // of the ExternalVariable. Otherwise the ExternalVariable is returned with only
                // its path filled, and resolution is left to the caller.
                return block.MapOfPin[pinName];
            }

            // neither bico nor pin reference
            partner.PartnerType = ExternalVariable.ExternalVariableType.UserDefined;
            partner.UserDefinedExternal = connectionString;
            return partner;
        }

        /// <summary>Gets the chart based on the given chart path.</summary>
        /// <param name="chartContainer">The chart container.</param>
        /// <param name="chartPath">The chart path.</param>
        /// <returns>The found chart</returns>
        internal static Chart GetChartFromPath(ChartContainer chartContainer, List<string> chartPath)
        {
            Chart foundChart = null;
            Dictionary<string, Chart> map = chartContainer.ChartNameToChartMap;
            // Each name selects a chart among the children of the previous one. An empty path
            // returns null because no chart is ever found.
            foreach (string chartName in chartPath)
            {
                if (map.TryGetValue(chartName, out foundChart))
                {
                    map = foundChart.ChartNameToChartMap;
                }
                else
                {
                    return null;
                }
            }

            return foundChart;
        }

        /// <summary>Creates the parent chart hierarchies for a chart path.</summary>
        /// <param name="chartPath">The chart path.</param>
        /// <returns> A list containing the chart names of every subchart with the names being the 'path'.</returns>
        internal static List<string> CreateChartPath(string chartPath)
        {
            // Empty segments are kept, so leading, trailing or doubled separators produce empty
            // names that cannot match a chart.
            string[] charts = chartPath.Split(InternalModelConstants.s_CfcElementSeparator);
            List<string> result = new List<string>(charts.Length);
            result.AddRange(charts);
            return result;
        }

        /// <summary>Gets the chart based on the chart path of an <see cref="IConnectableObject"/>.</summary>
        /// /// <param name="chartContainer">The chart container.</param>
        /// <param name="connectablePartner">The connectable partner.</param>
        /// <returns>The chart based on the given connectable partner</returns>
        internal static Chart GetChartFromConnectablePartner(ChartContainer chartContainer, IConnectableObject connectablePartner)
        {
            List<string> pathOfGoalConnectable = connectablePartner.UChart.Path;

            return GetChartFromPath(chartContainer, pathOfGoalConnectable);
        }

        /// <summary>
        /// Checks if the given pin is a generic pin.
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        internal static bool IsGenericPin(Pin pin)
        {
            var blockType = pin.Block.BlockType;
            if (pin.Name.StartsWith(blockType.GenericPinName))
            {
                var postfix = pin.Name.Substring(blockType.GenericPinName.Length);
                uint index;
                // The postfix must parse as an unsigned number no greater than MaxGenericCount.
                // With GenericPinName "X" and a maximum of 8, "X3" and "X0" qualify. "X9", "X" and
                // "X-1" do not.
                if (uint.TryParse(postfix, out index))
                {
                    if (index <= blockType.MaxGenericCount)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the connectable partner.
        /// </summary>
        /// <param name="workingContext">The <see cref="IWorkingContext"/> interface</param>
        /// <param name="uDriveObject">The U drive object.</param>
        /// <param name="pathToPin">The path to pin.</param>
        /// <returns></returns>
        internal static IConnectableObject FindUConnectablePartner(IWorkingContext workingContext, UDriveObject uDriveObject, List<string> pathToPin)
        {
            // pathToPin[0] is a whole chart path, split again by FindUChart. Index 1 is the block
            // or interface name, and index 2, needed only for blocks, is the pin name.
            UChart uChart = FindUChart(workingContext, uDriveObject, pathToPin[0]);
            if (uChart == null)
            {
                return null;
            }

            // The block name is tried first. A chart interface is looked up only when no block has
            // that name. A block without the pin yields null, without falling back to an
            // interface.
            Siemens.Welrator.ES.Interfaces.IDomainObject foundUBlock = uChart.GetBlockByName(pathToPin[1]);
            if (foundUBlock != null)
            {
                UBlock uBlock = new UBlock(foundUBlock);
                Siemens.Welrator.ES.Interfaces.IDomainObject foundUPin = uBlock.GetPinByName(pathToPin[2]);
                if (foundUPin != null)
                {
                    return new UBlockPin(foundUPin);
                }
            }
            else
            {
                Siemens.Welrator.ES.Interfaces.IDomainObject foundUChartInterface = uChart.GetChartInterfaceByName(pathToPin[1]);
                if (foundUChartInterface != null)
                {
                    return new UChartInterface(foundUChartInterface);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the chart identifier.
        /// </summary>
        /// <param name="rootUChart">The root u chart.</param>
        /// <returns></returns>
        internal static ChartIdentifier GetChartIdentifier(UChart rootUChart)
        {
            return new ChartIdentifier(rootUChart.DriveObject.DriveObjectId, rootUChart.RootChartId);
        }

        /// <summary>
        /// Gets the block identifier.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <returns></returns>
        internal static BlockIdentifier GetBlockIdentifier(UBlock block)
        {
            UChart uChart = block.URootChart;
            ChartIdentifier chartIdentifier = GetChartIdentifier(uChart);
            // Block identifiers always use the root chart's identifier and 0 in the middle
            // position, even for blocks placed in subcharts.
            return new BlockIdentifier(chartIdentifier, 0, block.BlockId);
        }

        /// <summary>
        /// Gets the chart statement identifier.
        /// </summary>
        /// <param name="subchart">The subchart.</param>
        /// <returns></returns>
        internal static ChartStatementIdentifier GetChartStatementIdentifier(UChart subchart)
        {
            UChart rootUChart = subchart.URootChart;
            ChartIdentifier chartIdentifier = GetChartIdentifier(rootUChart);

            if (subchart.IsRootChart)
            {
                return new ChartStatementIdentifier(chartIdentifier, 0);
            }

            ushort subchartPseudoId = 0;
            var traversedAll = rootUChart.TraverseSubchartsInSequenceOrder(
                candidate =>
                    {
                        // The counter goes up before the comparison, so the pseudo id is one-based
                        // in traversal order. The first subchart visited gets 1 and the third gets
                        // 3. The value 0 is kept for the root chart above.
                        subchartPseudoId++;
                        if (candidate.Equals(subchart))
                        {
                            return false;
                        }

                        return true;
                    },
                true);

            // The callback returns false only on the searched subchart. A true result from the
            // traversal therefore means the subchart was not met under this root, and no
            // identifier is built.
            if (traversedAll)
            {
                return null;
            }

            return new ChartStatementIdentifier(chartIdentifier, subchartPseudoId);
        }

        /// <summary>
        /// Gets the identifier of the chart statement.
        /// </summary>
        /// <param name="subchart">The subchart.</param>
        /// <returns></returns>
        internal static ChartStatementIdentifier GetChartStatementIdentifier(Chart subchart)
        {
            var chart = subchart.RootChart;
            var chartIdentifier = chart.ChartIdentifier;
            if (subchart.IsRootChart)
            {
                return new ChartStatementIdentifier(chartIdentifier, 0);
            }

            ushort subchartPseudoId = 0;
            var traversedAll = chart.TraverseSubchartsInSequenceOrder(
                candidate =>
                {
                    // This must stay in step with the UChart overload. Both number subcharts the
                    // same way, so identifiers from the project model and the in-memory model line
                    // up.
                    subchartPseudoId++;
                    if (candidate.Equals(subchart))
                    {
                        return false;
                    }

                    return true;
                },
                true);

            if (traversedAll)
            {
                return null;
            }

            return new ChartStatementIdentifier(chartIdentifier, subchartPseudoId);
        }

        /// <summary>
        /// Gets the textblock identifier.
        /// </summary>
        /// <param name="textblock">The textblock.</param>
        /// <returns></returns>
        internal static TextblockIdentifier GetTextblockIdentifier(UTextBlock textblock)
        {
            UChart rootUChart = textblock.RootUChart;
            var chartIdentifier = GetChartIdentifier(rootUChart);
            return new TextblockIdentifier(chartIdentifier, textblock.Id);
        }

        /// <summary>
        /// Gets the pin identifier.
        /// </summary>
        /// <param name="uBlockPin">The u block pin.</param>
        /// <returns></returns>
        internal static PinIdentifier GetPinIdentifier(UBlockPin uBlockPin)
        {
            UBlock uBlock = uBlockPin.Block;
            var blockIdentifier = GetBlockIdentifier(uBlock);
            return new PinIdentifier(blockIdentifier, uBlockPin.PinId);
        }

        /// <summary>
        /// Gets the chart interface identifier.
        /// </summary>
        /// <param name="uChartInterface">The u chart interface.</param>
        /// <returns></returns>
        internal static ChartInterfaceIdentifier GetChartInterfaceIdentifier(UChartInterface uChartInterface)
        {
            int chartInterfacePos = uChartInterface.UChart.ChartInterfaces.ToList().IndexOf(uChartInterface);
            if (chartInterfacePos < 0)
            {
                return null;
            }

            // Chart interface pseudo ids are zero-based list positions. The third interface gets
            // 2, unlike subchart pseudo ids, which start at 1.
            ushort chartInterfacePseudoId = (ushort)chartInterfacePos;

            return new ChartInterfaceIdentifier(GetChartStatementIdentifier(uChartInterface.UChart), chartInterfacePseudoId);
        }

         /// <summary>
        /// Gets the chart interface identifier.
        /// </summary>
        /// <param name="chartInterface">The chart interface.</param>
        /// <returns></returns>
        internal static ChartInterfaceIdentifier GetChartInterfaceIdentifier(ChartInterface chartInterface)
        {
            var chartStatementId = GetChartStatementIdentifier(chartInterface.Chart);
            if (chartStatementId == null)
            {
                return null;
            }

            // The position depends on the enumeration order of Interfaces.Values. Reordering that
            // collection changes the identifiers of existing interfaces.
            int chartInterfacePos = chartInterface.Chart.Interfaces.Values.ToList().IndexOf(chartInterface);
            if (chartInterfacePos < 0)
            {
                return null;
            }

            ushort chartInterfacePseudoId = (ushort)chartInterfacePos;

            return new ChartInterfaceIdentifier(chartStatementId, chartInterfacePseudoId);
        }

        /// <summary>
        /// Encodes a byte array with xor and the given key.
        /// </summary>
        /// <param name="inputBytes"></param>
        /// <param name="keyBytes"></param>
        /// <returns></returns>
        internal static byte[] EncodeByteArrayWithXor(byte[] inputBytes, byte[] keyBytes)
        {
            // An empty key gives an empty array, not a copy of the input.
            if (keyBytes.Length == 0)
            {
                return new byte[0];
            }

            byte[] encodedBytes = new byte[inputBytes.Length];

            for (int i = 0; i < inputBytes.Length; i++)
            {
                // The key repeats cyclically. With 5 input bytes and a 2-byte key, byte 4 uses
                // key[0], since 4 % 2 = 0. Applying the method twice with the same key restores
                // the input.
                encodedBytes[i] = (byte)(inputBytes[i] ^ keyBytes[i % keyBytes.Length]);
            }

            return encodedBytes;
        }

        /// <summary>
        /// Creates a new <see cref="BicoReference"/> based on the supplied paths and references.
        /// </summary>
        /// <param name="connectionMatchGroups">The connection match groups.</param>
        /// <param name="targetDoName">Name of the target do.</param>
        /// <param name="chartContainer">The drive object.</param>
        /// <returns>The bico reference</returns>
        private static BicoReference CreateBicoReferenceByConnectionString(Match connectionMatchGroups, string targetDoName, ChartContainer chartContainer)
        {
            BicoReference bicoReference = new BicoReference();

            if (!connectionMatchGroups.Groups["doName"].Success)
            {
                // i.e. no driveobject part
                // for example Ctrl_SlaveToMaster/r17.1 or Ctrl_PosRel/i2272
                // BICO API does not allow absolute connections like /driveobjectname/r123.0, only relative like /Axis/r18.3 ...
                bicoReference.DriveObjectName = targetDoName;
                // This is the same id that a doName equal to the chart container's own drive
                // object receives below.
                bicoReference.DriveObjectId = 63;
            }
            else
            {
                bicoReference.DriveObjectName = connectionMatchGroups.Groups["doName"].Value;
                bicoReference.DriveObjectId = 0; // invalid until proven valid
                // This check must run before the rename below. The rename turns the chart
                // container's own drive object name into targetDoName, so afterwards this
                // comparison could no longer recognise it.
                if (bicoReference.DriveObjectName.Equals(chartContainer.DriveObject.Name))
                {
                    bicoReference.DriveObjectId = 63;
                }

                // The project lookup below uses the renamed value, so the rename has to come
                // before it.
                bicoReference.DriveObjectName = ChangeDriveObjectNameToActualProject(bicoReference.DriveObjectName, chartContainer, targetDoName);

                if (bicoReference.DriveObjectId == 0)
                {
                    bicoReference.DriveObjectId = chartContainer.DriveObject.Device.GetActualProjectDriveObjectIdByName(bicoReference.DriveObjectName);
                }
            }

            return bicoReference;
        }

        /// <summary>
        /// Changes the name of a drive object name depending on if the dcb was created
        /// for the project or not.
        /// </summary>
        /// <param name="importedDriveObjectName">The name of the drive object that was imported.</param>
        /// <param name="chartContainer">The chart container.</param>
        /// <param name="actualLocalDriveObjectName">The name of the actual local drive object.</param>
        /// <returns>The correct drive object name</returns>
        private static string ChangeDriveObjectNameToActualProject(string importedDriveObjectName, ChartContainer chartContainer, string actualLocalDriveObjectName)
        {
            // The own drive object is checked first. A name equal to both the own drive object and
            // the control unit maps to the local name.
            if (importedDriveObjectName.Equals(chartContainer.DriveObject.Name))
            {
                return actualLocalDriveObjectName;
            }

            // the second context could be 63 for 'local' connections or driveobjectname maybe 'CU'
            // We check if device name is 'CU' but actual project 'CU' would have really the same name 'CU'
            if (importedDriveObjectName.Equals(chartContainer.DriveObject.Device.ControlUnit.Name))
            {
                // An imported control unit name is replaced by the name the actual project reports
                // for id 1.
                return chartContainer.DriveObject.Device.GetActualProjectDriveObjectNameById(1);
            }

            return importedDriveObjectName;
        }

        /// <summary>
        /// Finds the U chart.
        /// </summary>
        /// <param name="workingContext">The <see cref="IWorkingContext"/> interface</param>
        /// <param name="driveObject">The drive object.</param>
        /// <param name="path">The path.</param>
        /// <returns>The found UChart</returns>
        private static UChart FindUChart(IWorkingContext workingContext, UDriveObject driveObject, string path)
        {
            List<string> chartPath = CreateChartPath(path);

            var nextIDomainObject = driveObject.FindChart(workingContext, chartPath[0]);

            if (nextIDomainObject == null)
            {
                // No chart for given pathToChart
                return null;
            }
            else if (chartPath.Count == 1)
            {
                return new UChart(nextIDomainObject);
            }
            else
            {
                // After the first entry has located the top-level chart, the rest of the path is
                // resolved relative to it.
                chartPath.RemoveAt(0);

                var rootChart = new UChart(nextIDomainObject);
                return rootChart.GetSubChartByPath(chartPath);
            }
        }
    }
}
