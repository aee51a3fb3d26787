/*
 * Reduces a chart to seven Guid fingerprints, packed into ChartConsistencyAspects, so changes to
 * different aspects can be told apart. GenerateFingerprints recreates the instance's string
 * collections, and CollectFingerprintData walks the root chart and its statements in run sequence
 * order to fill them. Each Generate method then folds one collection into a single Guid built from
 * name-based guids. The collections are instance fields rewritten on every call, so one generator
 * must not work on two charts at the same time. Bico and textual Bico connections are never part
 * of the connection fingerprint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    internal class FingerprintGenerator
    {
        private const string s_Comma = ",";
        private const string s_Colon = ":";
        private const string s_Dot = ".";
        private const string s_Slash = "/";
        private const string s_ConnectionDelimiter = "->";

        /// <summary>
        /// Holds block name and type pairs, subchart names and chart interface text blocks; this
        /// collection feeds the general fingerprint.
        /// </summary>
        private ICollection<string> m_ChartFingerprintStrings;
        /// <summary>
        /// A set, so a library used by many blocks contributes only once to the libraries
        /// fingerprint.
        /// </summary>
        private HashSet<string> m_UsedLibraryInfoStrings;
        /// <summary>
        /// One slash-joined entry per published pin, taken from CollectPublishedPinProperties.
        /// </summary>
        private ICollection<string> m_ParameterFingerprintStrings;
        private ICollection<string> m_ConnectionFingerprintStrings;
        /// <summary>
        /// Layout, comment and value details of charts, blocks, pins, text blocks, partitions and
        /// chart interfaces. It feeds the extra fingerprint.
        /// </summary>
        private ICollection<string> m_ExtraFingerprints;
        /// <summary>
        /// Holds block id and block type id for each block in run sequence. Unlike the other
        /// collections, it is joined into one string and hashed once, so reordering blocks changes
        /// its fingerprint.
        /// </summary>
        private ICollection<string> m_BlockOrder;
        /// <summary>
        /// AddChartKnowHowProtectionInfo writes this in both of its branches, so
        /// GenerateFingerprints does not need to reset it.
        /// </summary>
        private Guid m_ChartKhpFingerprint;

        /// <summary>
        /// The order is required: the collections must be recreated before CollectFingerprintData
        /// runs, and every Generate call reads them afterwards.
        /// </summary>
        internal ChartConsistencyAspects GenerateFingerprints(UChart chart)
        {
            m_ChartFingerprintStrings = new List<string>();
            m_ParameterFingerprintStrings = new List<string>();
            m_ConnectionFingerprintStrings = new List<string>();
            m_UsedLibraryInfoStrings = new HashSet<string>();
            m_ExtraFingerprints = new List<string>();
            m_BlockOrder = new List<string>();

            CollectFingerprintData(chart);

            var generalFingerprint = GenerateBlockFingerprint();
            var parameterFingerprint = GenerateParameterFingerprint();
            var connectionFingerprint = GenerateConnectionFingerprint();
            var librariesFingerprint = GenerateLibrariesFingerprint();
            var extraFingerprint = GenerateExtraFingerprint();
            var blockOrderFingerprint = GenerateBlockOrderGuid();
            var chartKhpFingerprint = GenerateChartKhpFingerprint();

            return new ChartConsistencyAspects(generalFingerprint, librariesFingerprint, parameterFingerprint, connectionFingerprint, blockOrderFingerprint, extraFingerprint, chartKhpFingerprint);
        }

        /// <summary>
        /// The Guid is name based, so the same string always yields the same Guid. It is used for
        /// each collected string and for the joined block order text.
        /// </summary>
        internal static Guid CalcFingerprint(string stringifiedData)
        {
            return Siemens.MC.Drives.Dcc.Common.Tools.GuidGenerator.CreateNameBasedGuidInDcbNameSpace(stringifiedData);
        }

        private void CollectFingerprintData(UChart chart)
        {
            // The root chart is identified by its name plus RootChartId. Example: name "Main" and
            // id 5 give "Main.5". Subcharts add only their name.
            m_ChartFingerprintStrings.Add(chart.Name + s_Dot + chart.RootChartId);
            m_ExtraFingerprints.Add(GetExtraFingerprintForChart(chart));
            // Global connections come from the chart container and are filtered to this chart's
            // program. AddConnectionString then adds the connections of the root chart body.
            AddGlobalConnections(chart);
            AddConnectionString(chart);
            AddTextBlocks(chart);
            AddPartitions(chart);
            AddChartKnowHowProtectionInfo(chart);

            // The recursive run sequence also reaches blocks inside subcharts. Statements that are
            // neither a block nor a program are skipped.
            foreach (var objectsInChart in chart.RecursiveAllStatementsInRunSequenceOrder.Select((ss) => (new UStatement(ss))))
            {
                if (objectsInChart.IsBlockStatement)
                {
                    UBlock uBlock = objectsInChart.UBlock;
                    // Example: block id 12 with block type id 7 is stored as "12 7".
                    m_BlockOrder.Add(string.Format("{0} {1}", uBlock.BlockId, uBlock.BlockTypeId));
                    ProcessBlockForFingerprint(uBlock);
                }
                else if (objectsInChart.IsProgramStatement)
                {
                    UChart uProgram = objectsInChart.UChart;
                    ProcessSubchartForFingerprint(uProgram);
                }
            }
        }

        private void AddChartKnowHowProtectionInfo(UChart chart)
        {
            // Only a chart whose IsChartKnowHowProtected is true and that has UDccChartData
            // contributes its EncryptionID. Every other chart gives Guid.Empty.
            if (chart.IsChartKnowHowProtected && chart.UDccChartData.HasValue)
            {
                var dcbChartFileData = chart.UDccChartData.Value;

                m_ChartKhpFingerprint = dcbChartFileData.EncryptionID;
            }
            else
            {
                m_ChartKhpFingerprint = Guid.Empty;
            }
        }

        private void AddTextBlocks(UChart chart)
        {
            foreach (var uTextBlock in chart.UTextBlocks)
            {
                m_ExtraFingerprints.Add(GetExtraFingerprintForTextblock(uTextBlock));
            }
        }

        private void AddPartitions(UChart chart)
        {
            foreach (var uChartPartition in chart.ChartPartitions)
            {
                m_ExtraFingerprints.Add(GetExtraFingerprintForPartition(uChartPartition));
            }
        }

        /// <summary>
        /// Unlike the root chart, a subchart also contributes its interface, but its global
        /// connections are not added.
        /// </summary>
        private void ProcessSubchartForFingerprint(UChart subChart)
        {
            m_ChartFingerprintStrings.Add(subChart.Name);
            m_ExtraFingerprints.Add(GetExtraFingerprintForChart(subChart));

            ProcessChartInterface(subChart);

            AddConnectionString(subChart);
            AddPartitions(subChart);
            AddTextBlocks(subChart);
        }

        /// <summary>
        /// Name, direction and data type of all interfaces go into one text for the general
        /// fingerprint, headed by the slash-joined chart path. Comment and value of each interface
        /// go into the extra fingerprint one entry at a time. Example: path [A,B] with input X
        /// gives the lines "A/B" and "X:True:" followed by the data type string.
        /// </summary>
        private void ProcessChartInterface(UChart subChart)
        {
            string chartPath = (string.Join(s_Slash, subChart.Path));
            StringBuilder chartInterfaceStringBuilder = new StringBuilder();
            chartInterfaceStringBuilder.AppendLine(chartPath);

            foreach (var chartInterface in subChart.ChartInterfaces)
            {
                string chartInterfaceDataString = string.Format("{0}{1}{2}{3}{4}", chartInterface.Name, s_Colon, chartInterface.IsInput, s_Colon, GetDataType(chartInterface));

                chartInterfaceStringBuilder.AppendLine(chartInterfaceDataString);

                string chartInterfaceExtraAttrs = chartPath + s_Colon + chartInterface.Name + s_Colon + chartInterface.Comment + s_Colon + chartInterface.Value + s_Colon;

                m_ExtraFingerprints.Add(chartInterfaceExtraAttrs);
            }

            m_ChartFingerprintStrings.Add(chartInterfaceStringBuilder.ToString());
        }

        private static string GetDataType(UChartInterface chartInterface)
        {
            return DataTypeHelper.ConvertToString(DataTypeHelper.ConvertToDcc(chartInterface.IecDataType));
        }

        private void ProcessBlockForFingerprint(UBlock block)
        {
            UBlockType uBlockType = block.UBlockType;
            // Holds the library name and version of the block type. Duplicates collapse in
            // m_UsedLibraryInfoStrings.
            string libInfo = GetLibraryInfoForBlock(uBlockType);

            m_UsedLibraryInfoStrings.Add(libInfo);

            // Example: block "Add1" of type "ADD" gives "Add1:ADD".
            string blockDataString = block.Name + s_Colon + uBlockType.Name;
            m_ChartFingerprintStrings.Add(blockDataString);

            List<string> blockAttributes = CollectExtraData(block);
            m_ExtraFingerprints.Add(string.Join(s_Comma, blockAttributes));

            foreach (var uBlockPin in block.UPins)
            {
                List<string> pinAttributes = CollectExtraData(uBlockPin);

                // The value is left out for published input pins, whose properties go into the
                // parameter fingerprint instead. For every other pin, the value is appended to the
                // pin's extra entry.
                AddPinValueToConsistencyIfRelevant(uBlockPin, pinAttributes);

                m_ExtraFingerprints.Add(string.Join(s_Comma, pinAttributes));

                // Only published pins feed the parameter fingerprint, and each one becomes a
                // slash-joined entry.
                if (uBlockPin.IsPublished)
                {
                    var publishedPinProperties = CollectPublishedPinProperties(uBlockPin);
                    string publishedPinPropertiesFingerprint = string.Join(s_Slash, publishedPinProperties);

                    m_ParameterFingerprintStrings.Add(publishedPinPropertiesFingerprint);
                }
            }
        }

        private static void AddPinValueToConsistencyIfRelevant(UBlockPin uBlockPin, List<string> pinAttributes)
        {
            if (uBlockPin.IsOutput || (uBlockPin.IsPublished == false))
            {
                pinAttributes.Add(uBlockPin.ActualValue);
            }
        }

        private static List<string> CollectPublishedPinProperties(UBlockPin uBlockPin)
        {
            // Starts with the pin's path segments, then adds the parameter number and the input
            // and Bico flags. Minimum and maximum apply only to non-Bico inputs and are written as
            // "null" when missing; every other pin gets "NotRelevant" instead. The parameter text
            // is added last.
            var pinProperties = new List<string>(uBlockPin.Path);

            pinProperties.Add(uBlockPin.ParameterNumber.ToString());
            pinProperties.Add(uBlockPin.IsInput.ToString());
            pinProperties.Add(uBlockPin.IsBico.ToString());

            if (uBlockPin.IsInput && !uBlockPin.IsBico)
            {
                var minVal = uBlockPin.MinimumValueOfAssignedParameter;
                pinProperties.Add(minVal == null ? "null" : minVal.ToString());

                var maxVal = uBlockPin.MaximumValueOfAssignedParameter;
                pinProperties.Add(maxVal == null ? "null" : maxVal.ToString());
            }
            else
            {
                pinProperties.Add("NotRelevant");
            }

            pinProperties.Add(uBlockPin.ParameterText);
            return pinProperties;
        }

        /// <summary>
        /// Holds pin id, quoted comment, unit and invisibility flag.
        /// AddPinValueToConsistencyIfRelevant may append the actual value afterwards.
        /// </summary>
        private static List<string> CollectExtraData(UBlockPin uBlockPin)
        {
            return new List<string>
            {
                uBlockPin.PinId.ToString(),
                "\"" + uBlockPin.Comment + "\"",
                uBlockPin.Unit,
                uBlockPin.IsInvisible.ToString(),
            };
        }

        /// <summary>
        /// Holds the quoted comment, width, height, partition and X, Y position, so moving or
        /// resizing a block changes the extra fingerprint.
        /// </summary>
        private static List<string> CollectExtraData(UBlock block)
        {
            return new List<string>
            {
                "\"" + block.Comment + "\"",

                block.Size.Width.ToString(),
                block.Size.Height.ToString(),
                block.PartitionId.ToString(),
                block.Position.X.ToString(),
                block.Position.Y.ToString()
            };
        }

        /// <summary>
        /// Path, comment, version, page size as its int value, rows and columns are written for
        /// every chart. Only non-root charts also add partition and location.
        /// </summary>
        private string GetExtraFingerprintForChart(UChart chart)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine(string.Join(s_Slash, chart.Path));
            stringBuilder.AppendLine(chart.Comment);
            stringBuilder.AppendLine(chart.Version);
            stringBuilder.AppendLine(((int)chart.PageSize).ToString());
            stringBuilder.AppendLine(chart.Rows.ToString());
            stringBuilder.AppendLine(chart.Columns.ToString());

            if (!chart.IsRootChart)
            {
                stringBuilder.AppendLine(chart.PartitionId.ToString());
                Point location = chart.Location;
                stringBuilder.AppendLine(location.X.ToString());
                stringBuilder.AppendLine(location.Y.ToString());
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Every visual property is written on its own line together with the text, partition,
        /// location and size, so any edit to a text block changes the extra fingerprint.
        /// </summary>
        private string GetExtraFingerprintForTextblock(UTextBlock textblock)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine(textblock.Alignment.ToString());
            stringBuilder.AppendLine(textblock.AutoWrap.ToString());
            stringBuilder.AppendLine(textblock.BackColor.ToString());
            stringBuilder.AppendLine(textblock.Background.ToString());
            stringBuilder.AppendLine(textblock.Font.ToString());
            stringBuilder.AppendLine(textblock.FontSize.ToString());
            stringBuilder.AppendLine(textblock.LineColor.ToString());
            stringBuilder.AppendLine(textblock.LineWidth.ToString());
            stringBuilder.AppendLine(textblock.Text);
            stringBuilder.AppendLine(textblock.TextColor.ToString());
            stringBuilder.AppendLine(textblock.Wallpaper);
            stringBuilder.AppendLine(textblock.WallpaperGamma.ToString());
            stringBuilder.AppendLine(textblock.PartitionId.ToString());

            var location = textblock.Location;
            stringBuilder.AppendLine(location.X.ToString());
            stringBuilder.AppendLine(location.Y.ToString());

            var size = textblock.Size;
            stringBuilder.AppendLine(size.Height.ToString());
            stringBuilder.AppendLine(size.Width.ToString());

            stringBuilder.AppendLine(textblock.WallpaperGamma.ToString());

            return stringBuilder.ToString();
        }

        private string GetExtraFingerprintForPartition(UChartPartition chartPartition)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendLine(chartPartition.Id.ToString());
            stringBuilder.AppendLine(chartPartition.Name);

            return stringBuilder.ToString();
        }

        private static string GetLibraryInfoForBlock(UBlockType blockType)
        {
            // If the block type has no library, or its library has no OaDescriptor, a placeholder
            // with version 0.0 is used. Example: LibraryName "X" gives "<DeletedLib>_X.0.0".
            // Otherwise the result is the descriptor's name, a dot and its version.
            const string s_MissingLibraryDummyName = "<DeletedLib>_";
            DccOaApplicationDescriptor oaInfo = blockType.ULibrary?.OaDescriptor;

            return oaInfo == null ? s_MissingLibraryDummyName + blockType.LibraryName + ".0.0" : string.Format("{0}{1}{2}", oaInfo.LibraryName, s_Dot, oaInfo.Version);
        }

        /// <summary>
        /// Reads the container's linked objects of kind 504. It keeps non-Bico connections whose
        /// sink lies in a chart whose root chart has the same Program as this chart.
        /// </summary>
        private void AddGlobalConnections(UChart chart)
        {
            var connectionDomains = chart.UChartContainer.DomainObject.EnumerateLinkedObjects(504);

            foreach (var connectionDomain in connectionDomains)
            {
                UConnection uConnection = new UConnection(connectionDomain);

                if (uConnection.IsBicoOrTextualBicoConnection)
                {
                    continue;
                }

                string sourceFingerprint = GetSinkOrSourceStringRepresentation(uConnection.SourceExpression);
                string sinkFingerprint = GetSinkOrSourceStringRepresentation(uConnection.SinkExpression);

                // The sink decides ownership. A sink outside any chart, or one in another
                // program's chart, causes the connection to be skipped.
                UChart uChart = UChart.GetUChart(uConnection.SinkExpression);

                if (uChart == null || !Object.Equals(uChart.URootChart.Program, chart.Program))
                {
                    continue;
                }

                // Example: source pin path "A/B/out" and sink "C/in" give "A/B/out->C/in".
                string connectionFingerprint = sourceFingerprint + s_ConnectionDelimiter + sinkFingerprint;

                m_ConnectionFingerprintStrings.Add(connectionFingerprint);
            }
        }

        /// <summary>
        /// Uses the same string form as AddGlobalConnections, but reads the chart's CfcBody and has
        /// no program check.
        /// </summary>
        private void AddConnectionString(UChart chart)
        {
            var connectionDomains = chart.CfcBody.EnumerateLinkedObjects(504);

            foreach (var connectionDomain in connectionDomains)
            {
                UConnection uConnection = new UConnection(connectionDomain);

                if (uConnection.IsBicoOrTextualBicoConnection)
                {
                    continue;
                }

                string sourceFingerprint = GetSinkOrSourceStringRepresentation(uConnection.SourceExpression);
                string sinkFingerprint = GetSinkOrSourceStringRepresentation(uConnection.SinkExpression);

                string connectionFingerprint = sourceFingerprint + s_ConnectionDelimiter + sinkFingerprint;

                m_ConnectionFingerprintStrings.Add(connectionFingerprint);
            }
        }

        /// <summary>
        /// Domain type 27 is read as a block pin and 23 as a chart interface, both shown as their
        /// slash-joined path. Type 21 is read as an external variable and shown by name. Any other
        /// kind gives an empty string.
        /// </summary>
        private static string GetSinkOrSourceStringRepresentation(IDomainObject connectableDomainObject)
        {
            if (connectableDomainObject.IsTypeOf(27))
            {
                UBlockPin blockPin = new UBlockPin(connectableDomainObject);

                return string.Join(s_Slash, blockPin.Path);
            }

            if (connectableDomainObject.IsTypeOf(23))
            {
                UChartInterface chartInterface = new UChartInterface(connectableDomainObject);

                return string.Join(s_Slash, chartInterface.Path);
            }

            if (connectableDomainObject.IsTypeOf(21))
            {
                UExternalVariable externalVariable = new UExternalVariable(connectableDomainObject);

                return externalVariable.Name;
            }

            return string.Empty;
        }

        private Guid GenerateBlockFingerprint()
        {
            return GenerateFingerprintGuid(m_ChartFingerprintStrings);
        }

        private Guid GenerateParameterFingerprint()
        {
            return GenerateFingerprintGuid(m_ParameterFingerprintStrings);
        }

        private Guid GenerateLibrariesFingerprint()
        {
            return GenerateFingerprintGuid(m_UsedLibraryInfoStrings);
        }

        private Guid GenerateConnectionFingerprint()
        {
            return GenerateFingerprintGuid(m_ConnectionFingerprintStrings);
        }

        private Guid GenerateExtraFingerprint()
        {
            return GenerateFingerprintGuid(m_ExtraFingerprints);
        }

        /// <summary>
        /// All entries are joined with ":" and hashed once, so the result depends on the order of
        /// the blocks and not only on which blocks exist.
        /// </summary>
        private Guid GenerateBlockOrderGuid()
        {
            string blockOrderText = string.Join(":", m_BlockOrder);

            return CalcFingerprint(blockOrderText);
        }

        /// <summary>
        /// The result is built in guidArray, starting from the bytes of Guid.Empty, by combining
        /// the name-based Guid of each element through GuidGenerator.Combine. An empty collection
        /// returns Guid.Empty.
        /// </summary>
        private Guid GenerateFingerprintGuid(ICollection<string> fingerprintStrings)
        {
            Guid tmp = Guid.Empty;
            byte[] guidArray = tmp.ToByteArray();

            foreach (string elementString in fingerprintStrings)
            {
                byte[] guidOfElement = CalcFingerprint(elementString).ToByteArray();
                GuidGenerator.Combine(guidArray, guidOfElement);
            }

            return new Guid(guidArray);
        }

        /// <summary>
        /// Returns the value AddChartKnowHowProtectionInfo stored during collection.
        /// </summary>
        private Guid GenerateChartKhpFingerprint()
        {
            return m_ChartKhpFingerprint;
        }
    }
}
