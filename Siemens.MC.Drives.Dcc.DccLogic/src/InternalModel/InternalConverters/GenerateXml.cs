/*
 * Writes a chart container out as a set of linked XML files: a top-level DccExport.xml that pulls
 * in the other files through XInclude, plus CommonData.xml, Connections.xml, Parameters.xml and
 * one ChartData file per chart in a Charts subfolder. Execute drives the sequence, and the Process
 * overloads each append one model object's element to a single text buffer held by ExportTools.
 * That buffer is cleared before each file is built, written out, and then reused for the next
 * file. Connections are not written where they are met: Process(Connection) only records them in
 * m_Connections while CommonData.xml is built, and Connections.xml is written from that record
 * afterwards. Know-how-protected charts are written as self-contained documents, and their
 * connections are grouped locally instead of joining the shared record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    internal class GenerateXml : InternalObjectProcessor
    {
        /// <summary>
        /// Source-to-sinks map, keyed by the source partner using its equality, with each sink list
        /// in the order its connections were processed. Execute fills it during CreateCommonData
        /// and later reads it to write Connections.xml. Nothing in this class clears it, so entries
        /// accumulate across every Execute call on the same instance.
        /// </summary>
        private readonly Dictionary<ConnectablePartner, List<ConnectablePartner>> m_Connections = new Dictionary<ConnectablePartner, List<ConnectablePartner>>();
        /// <summary>
        /// The single output buffer and tag writer behind every wrapper method at the bottom of the
        /// class; each generated file is built in it in turn.
        /// </summary>
        private readonly ExportTools m_ExportTools;
        /// <summary>
        /// Written as the FormatVersion attribute on every top-level element that
        /// AddCfcAndFormatVersionAttributes decorates.
        /// </summary>
        private readonly Version m_Version;

        /// <summary>
        /// The indentation settings go straight to ExportTools; with the defaults, each nesting
        /// level is indented by two spaces.
        /// </summary>
        internal GenerateXml(Version version, int indentationLength = 2, string indentationCharacter = " ")
        {
            m_Version = version;
            m_ExportTools = new ExportTools(indentationLength, indentationCharacter);
        }

        /// <summary>
        /// Emits one Chart element and recurses into nested charts through OrderedStatements, so a
        /// whole chart tree ends up in a single element. Only the root call adds the DccExportData
        /// and ChartContainer wrappers and the root-only attributes. A nested chart writes its own
        /// Location and Size instead.
        /// </summary>
        protected override void Process(Chart chart)
        {
            // The flag is read once and reused for the opening and closing wrappers, so both sides
            // of the same call always match.
            bool isRootChart = chart.IsRootChart;
            if (isRootChart)
            {
                // In this class, StartTag with the default isOpen leaves the tag open for
                // attributes until EndOpenTag. StartTag with isOpen: false writes a complete
                // opening tag without attributes, and the element is later closed by EndTag.
                StartTag("DccExportData");
                AddCfcAndFormatVersionAttributes();
                EndOpenTag(isInline: false);
                StartTag("ChartContainer", isOpen: false);
            }
            StartTag("Chart");
            AddAttribute("Name", chart.Name, escapeDataString: true);
            AddAttribute("IsRootChart", chart.IsRootChart);
            AddAttribute("Comment", chart.Comment, escapeDataString: true);
            AddAttribute("Author", chart.Author, escapeDataString: true);
            AddAttribute("Version", chart.Version, escapeDataString: true);

            // RunTimeGroupId is written only when a default setting exists; otherwise the
            // attribute is simply absent.
            if(chart.DefaultRuntimeGroupSetting != null)
            {
                AddAttribute("RunTimeGroupId", chart.DefaultRuntimeGroupSetting.RunTimeGroupId);
            }

            // ChartId and Guid are written for the root chart only; nested charts carry neither.
            if(isRootChart)
            {
                AddAttribute("ChartId", chart.ChartId);
                AddAttribute("Guid", chart.Guid);
            }
            EndOpenTag(isInline: false);

            // A root chart has no Location or Size element. For a nested chart,
            // GeneratePositionAndSizeXml picks up its position as a Statement.
            if (!isRootChart)
            {
                GeneratePositionAndSizeXml(chart);
            }

            #region Interfaces
            // The ChartInterfaces element is written even when the chart has no interfaces, so an
            // empty container element results.
            StartTag("ChartInterfaces", isOpen: false);
            foreach(KeyValuePair<string, ChartInterface> interfaceNameToInterfaceMap in chart.Interfaces)
            {
                Process(interfaceNameToInterfaceMap.Value);
            }

            EndTag("ChartInterfaces");
            #endregion

            // Group paths (PnvFolders) belong to root charts only and are omitted when the path
            // list is null or empty.
            if(chart.IsRootChart)
            {
                ProcessChartGroups(chart);
            }

            #region ChartLayout
            StartTag("ChartLayout");
            // Enum.GetName writes the member name, such as the name of the PageSize value, rather
            // than its number. It returns null for a value with no named member.
            AddAttribute("PageSize", Enum.GetName(typeof(PageSize), chart.ChartLayout.PageSize));
            AddAttribute("Columns", chart.ChartLayout.Columns);
            AddAttribute("Rows", chart.ChartLayout.Rows);
            AddAttribute("MarginMode", Enum.GetName(typeof(MarginMode), chart.ChartLayout.MarginMode));
            AddAttribute("MarginSize", chart.ChartLayout.MarginSize);
            AddAttribute("MarginLines", chart.ChartLayout.MarginLines);
            EndOpenTag(isInline: false);

            StartTag("Partitions", isOpen: false);
            // Partitions are written in the dictionary's enumeration order, each as a
            // self-contained Partition element with its byte Id.
            foreach(KeyValuePair<byte, string> key in chart.ChartLayout.Partitions)
            {
                StartTag("Partition");
                AddAttribute("Id", key.Key);
                AddAttribute("Name", key.Value, escapeDataString: true);
                EndOpenTag(isInline: true);
            }
            EndTag("Partitions");

            EndTag("ChartLayout");
            #endregion

            #region OrderedStatements

            // Statements are written in the map's enumeration order. Only Block and Chart
            // statements produce output; any other Statement subtype is skipped silently.
            StartTag("OrderedStatements", isOpen: false);
            foreach(KeyValuePair<int, Statement> statementToIdMap in chart.OrderedStatements)
            {
                Block block = statementToIdMap.Value as Block;
                Chart innerChart = statementToIdMap.Value as Chart;
                if(block != null)
                {
                    Process(block);
                }
                else if(innerChart != null)
                {
                    // This is the recursive step: a nested chart reaches the non-root path of this
                    // method and is written inside the current chart's OrderedStatements.
                    Process(innerChart);
                }
            }

            EndTag("OrderedStatements");

            #endregion

            #region TextBlocks

            StartTag("TextBlocks", isOpen: false);
            foreach(TextBlock textBlock in chart.ListOfTextBlock)
            {
                Process(textBlock);
            }

            EndTag("TextBlocks");

            #endregion

            EndTag("Chart");

            // These close the wrappers opened at the top in reverse order, giving the nesting
            // DccExportData, ChartContainer, Chart.
            if(isRootChart)
            {
                EndTag("ChartContainer");
                EndTag("DccExportData");
            }
        }

        /// <summary>
        /// Writes a know-how-protected chart as a complete stand-alone document, always with the
        /// DccExportData and ChartContainer wrappers and the root-only attributes, whatever
        /// IsRootChart says. In place of interfaces and statements it writes a ProtectedChartData
        /// section: used libraries, YDB file names, encryption data, NVRAM hashes, parameters and
        /// connections.
        /// </summary>
        protected override void Process(KnowHowProtectedChart protectedChart)
        {
            StartTag("DccExportData");
            AddCfcAndFormatVersionAttributes();
            EndOpenTag(isInline: false);
            StartTag("ChartContainer", isOpen: false);
            StartTag("Chart");

            AddAttribute("Name", protectedChart.Name, escapeDataString: true);
            // KnowHowProtected is written as a literal true, so a reader can tell this element
            // apart from a plain Chart element.
            AddAttribute("KnowHowProtected", true);
            AddAttribute("IsRootChart", protectedChart.IsRootChart);
            AddAttribute("Comment", protectedChart.Comment, escapeDataString: true);
            AddAttribute("Author", protectedChart.Author, escapeDataString: true);
            AddAttribute("Version", protectedChart.Version, escapeDataString: true);
            if(protectedChart.DefaultRuntimeGroupSetting != null)
            {
                AddAttribute("RunTimeGroupId", protectedChart.DefaultRuntimeGroupSetting.RunTimeGroupId);
            }
            AddAttribute("ChartId", protectedChart.ChartId);
            AddAttribute("Guid", protectedChart.Guid);
            EndOpenTag(isInline: false);
            // Unlike Process(Chart), group paths are written here without any check on
            // IsRootChart.
            ProcessChartGroups(protectedChart);
            #region ChartLayout
            StartTag("ChartLayout");
            AddAttribute("PageSize", Enum.GetName(typeof(PageSize), protectedChart.ChartLayout.PageSize));
            AddAttribute("Columns", protectedChart.ChartLayout.Columns);
            AddAttribute("Rows", protectedChart.ChartLayout.Rows);
            AddAttribute("MarginMode", Enum.GetName(typeof(MarginMode), protectedChart.ChartLayout.MarginMode));
            AddAttribute("MarginSize", protectedChart.ChartLayout.MarginSize);
            AddAttribute("MarginLines", protectedChart.ChartLayout.MarginLines);
            EndOpenTag(isInline: false);

            StartTag("Partitions", isOpen: false);
            foreach(KeyValuePair<byte, string> key in protectedChart.ChartLayout.Partitions)
            {
                StartTag("Partition");
                AddAttribute("Id", key.Key);
                AddAttribute("Name", key.Value, escapeDataString: true);
                EndOpenTag(isInline: true);
            }
            EndTag("Partitions");

            EndTag("ChartLayout");
            #endregion

            StartTag("ProtectedChartData", isOpen: false);

            // The Libraries element is omitted entirely when the list is null or empty. YdbFiles,
            // Parameters and Connections are always written, even when empty.
            if(protectedChart.UsedExtensionLibraries != null && protectedChart.UsedExtensionLibraries.Count > 0)
            {
                StartTag("Libraries", isOpen: false);

                foreach(Library library in protectedChart.UsedExtensionLibraries)
                {
                    Process(library);
                }
                EndTag("Libraries");
            }

            StartTag("YdbFiles", isOpen: false);
            // Only the keys of YdbFiles (file names) are written, sorted with the default string
            // comparer. The output order therefore does not depend on the dictionary's enumeration
            // order.
            foreach(String ydbFileName in protectedChart.YdbFiles.Keys.OrderBy(x => x))
            {
                StartTag("YdbFile");
                AddAttribute("YdbFilename", ydbFileName, escapeDataString: true);
                EndOpenTag(isInline: true);
            }
            EndTag("YdbFiles");

            // These run inside ProtectedChartData, after YdbFiles and before Parameters, which
            // fixes the order of these sections in the output.
            WriteEncryptionDataToXml(protectedChart);
            WriteNVRamHashDataToXml(protectedChart);

            StartTag("Parameters", isOpen: false);
            foreach(KnowHowProtectedParameter parameter in protectedChart.MapOfUsedParameters.Values)
            {
                Process(parameter);
            }
            EndTag("Parameters");

            StartTag("Connections", isOpen: false);
            // The protected chart's own connections are grouped and written here. They do not go
            // into m_Connections or Connections.xml.
            CreateKhpConnectionData(protectedChart);
            EndTag("Connections");

            EndTag("ProtectedChartData");
            EndTag("Chart");
            EndTag("ChartContainer");
            EndTag("DccExportData");
        }

        /// <summary>
        /// Writes a Block element with its type name, library GUID and runtime group id, followed
        /// by Location and Size, and one Pin element per pin.
        /// </summary>
        protected override void Process(Block block)
        {
            StartTag("Block");
            AddAttribute("Name", block.Name, escapeDataString: true);
            AddAttribute("Type", block.BlockType.Name);
            AddAttribute("LibraryGuid", block.BlockType.Library.Guid);
            AddAttribute("Comment", block.Comment, escapeDataString: true);
            AddAttribute("Addr", block.BlockAddress);
            // Unlike the chart's default runtime group, there is no null check on the block's
            // RunTimeGroupSetting.
            AddAttribute("RunTimeGroupId", block.RunTimeGroupSetting.RunTimeGroupId);
            AddAttribute("GenericCount", block.GenericCount);
            EndOpenTag(isInline: false);
            GeneratePositionAndSizeXml(block);
            StartTag("Pins", isOpen: false);
            // Pins are written in MapOfPin's key enumeration order. Each value is looked up by its
            // key again rather than enumerating the values directly.
            foreach(string pinName in block.MapOfPin.Keys)
            {
                Pin pin = block.MapOfPin[pinName];
                Process(pin);
            }
            EndTag("Pins");
            EndTag("Block");
        }

        /// <summary>
        /// PinType is written as a single self-contained element; the numeric and flag values are
        /// passed without the escape flag.
        /// </summary>
        protected override void Process(PinType pinType)
        {
            StartTag("PinType");
            AddAttribute("Name", pinType.Name, escapeDataString: true);
            AddAttribute("Type", pinType.DataType);
            AddAttribute("Comment", pinType.Comment, escapeDataString: true);
            AddAttribute("ForTest", pinType.ForTest);
            AddAttribute("Unit", pinType.Unit, escapeDataString: true);
            AddAttribute("IsGeneric", pinType.IsGeneric);
            AddAttribute("Min", pinType.Min);
            AddAttribute("Max", pinType.Max);
            AddAttribute("IsInvisible", pinType.IsInvisible);
            AddAttribute("Direction", pinType.Direction);
            EndOpenTag(isInline: true);
        }

        /// <summary>
        /// Writes a used parameter with its number under the attribute name Addr, followed by the
        /// pins it is published to. Process(KnowHowProtectedParameter) uses different attribute
        /// names, for example ParameterNumber, MinValue and MaxValue.
        /// </summary>
        protected override void Process(Parameter parameter)
        {
            StartTag("Parameter");
            AddAttribute("Addr", parameter.ParameterNumber);
            AddAttribute("DefaultValue", parameter.DefaultValue);
            AddAttribute("DisplayType", parameter.DisplayType);
            AddAttribute("DataType", parameter.DataType);
            AddAttribute("IsInput", parameter.IsInput);
            AddAttribute("IsBico", parameter.IsBico);
            AddAttribute("Min", parameter.Min);
            AddAttribute("Max", parameter.Max);
            AddAttribute("ParameterText", parameter.ParameterText, escapeDataString: true);
            AddAttribute("Value", parameter.Value);
            AddAttribute("Unit", parameter.Unit, escapeDataString: true);
            EndOpenTag(isInline: false);
            StartTag("PublishedPartners", isOpen: false);
            foreach(ConnectablePartner connectablePartner in parameter.PublishedPinsAndInterfaces)
            {
                // Only partners that are Pins are written. Chart interfaces or other partner kinds
                // in PublishedPinsAndInterfaces produce no Partner element, so PublishedPartners
                // can be empty even when the list is not.
                Pin partnerPin = connectablePartner as Pin;
                if(partnerPin != null)
                {
                    StartTag("Partner");
                    AddAttribute("PartnerType", "Pin");
                    AddAttribute("ChartPath", partnerPin.Chart.TiaConnectionString);
                    AddAttribute("BlockName", partnerPin.Block.Name);
                    AddAttribute("Pin", partnerPin.Name);
                    EndOpenTag(isInline: true);
                }
            }
            EndTag("PublishedPartners");
            EndTag("Parameter");
        }

        /// <summary>
        /// A protected parameter carries more drive-side detail than Process(Parameter), such as
        /// BICO flags, bit mask and access level. It has no PublishedPartners child, so it is
        /// opened non-inline and closed at once.
        /// </summary>
        protected override void Process(KnowHowProtectedParameter parameter)
        {
            StartTag("Parameter");
            AddAttribute("ParameterNumber", parameter.ParameterNumber);
            AddAttribute("ParameterText", parameter.ParameterText, escapeDataString: true);
            AddAttribute("DataType", parameter.DataType);
            AddAttribute("DisplayType", parameter.DisplayType);
            AddAttribute("DecimalPlaces", parameter.AcxDecimalPlaces);
            AddAttribute("IsInput", parameter.IsInput);
            AddAttribute("BicoInputType", parameter.BicoInputType);
            AddAttribute("BicoOutputFlags", parameter.BicoOutputFlags);
            AddAttribute("DefaultValue", parameter.DefaultValue);
            AddAttribute("MinValue", parameter.Min);
            AddAttribute("MaxValue", parameter.Max);
            AddAttribute("UsedBitsMask", parameter.UsedBitsMask);
            AddAttribute("UnitText", parameter.Unit, escapeDataString: true);
            AddAttribute("Traceable", parameter.Traceable);
            AddAttribute("DriveAccessLevel", parameter.DriveAccesLevel);
            AddAttribute("Value", parameter.Value);

            EndOpenTag(isInline: false);
            EndTag("Parameter");
        }

        /// <summary>
        /// The TaskId and RunTimeGroupIndex attribute names come from InternalModelXmlConstants;
        /// the remaining names are literals here.
        /// </summary>
        protected override void Process(RunTimeGroupSetting runTimeGroupSetting)
        {
            StartTag("RuntimeGroupSetting");
            AddAttribute(InternalModelXmlConstants.s_TaskId, runTimeGroupSetting.Id);
            AddAttribute("Name", runTimeGroupSetting.Name, escapeDataString: true);
            AddAttribute(InternalModelXmlConstants.s_RunTimeGroupIndex, runTimeGroupSetting.RunTimeGroupIndex);
            AddAttribute("RunTimeGroupId", runTimeGroupSetting.RunTimeGroupId);
            AddAttribute("AssignedTimeSliceId", runTimeGroupSetting.AssignedTimeSliceId);
            EndOpenTag(isInline: true);
        }

        /// <summary>
        /// Writes no XML. It only records the connection in m_Connections: the first connection
        /// from a source creates the source's list, and each later one appends its sink. For
        /// example, connections A to B and A to C leave one entry, A mapped to [B, C], which
        /// becomes one Connection element with one Source and two Sinks.
        /// </summary>
        protected override void Process(Connection connection)
        {
            if(!m_Connections.ContainsKey(connection.From))
            {
                m_Connections.Add(connection.From, new List<ConnectablePartner>());
            }

            m_Connections[connection.From].Add(connection.To);
        }

        /// <summary>
        /// A Pin is written as a single self-contained element. Pin connections are not part of it;
        /// they appear in the connection output.
        /// </summary>
        protected override void Process(Pin pin)
        {
            StartTag("Pin");
            AddAttribute("Name", pin.Name, escapeDataString: true);
            AddAttribute("Comment", pin.Comment, escapeDataString: true);
            AddAttribute("ForTest", pin.IsForTest);
            AddAttribute("Value", pin.PinValue);
            AddAttribute("Unit", pin.Unit, escapeDataString: true);
            AddAttribute("PinState", pin.PinState);
            AddAttribute("Min", pin.Min);
            AddAttribute("Max", pin.Max);
            AddAttribute("IsInvisible", pin.IsInvisible);

            EndOpenTag(isInline: true);
        }

        /// <summary>
        /// Writes a TextBlock with its Location and Size, a TextLayout element and a Text element.
        /// The text is percent-encoded, so newlines and markup characters cannot break the XML.
        /// </summary>
        protected override void Process(TextBlock textBlock)
        {
            StartTag("TextBlock");
            AddAttribute("Name", textBlock.Name);
            AddAttribute("Id", textBlock.Id);
            EndOpenTag(isInline: false);
            GeneratePositionAndSizeXml(textBlock);
            StartTag("TextLayout");
            AddAttribute("Font", textBlock.TextLayout.Font);
            AddAttribute("FontSize", textBlock.TextLayout.FontSize);
            AddAttribute("TextColor", textBlock.TextLayout.TextColor);
            AddAttribute("BackColor", textBlock.TextLayout.BackColor);
            AddAttribute("LineColor", textBlock.TextLayout.LineColor);
            AddAttribute("LineWidth", textBlock.TextLayout.LineWidth);
            // Alignment is written by its StringAlignment member name, such as Center, not as a
            // number.
            string alignment = Enum.GetName(typeof(StringAlignment), textBlock.TextLayout.Alignment);
            AddAttribute("Alignment", alignment);
            AddAttribute("AutoWrap", textBlock.TextLayout.AutoWrap);
            AddAttribute("Background", textBlock.TextLayout.Background);
            AddAttribute("Wallpaper", textBlock.TextLayout.Wallpaper);
            AddAttribute("WallpaperGamma", textBlock.TextLayout.WallpaperGamma);
            EndOpenTag(isInline: true);

            StartTag("Text", isOpen: false);
            // Uri.EscapeDataString percent-encodes reserved characters; for example, "a b<c"
            // becomes "a%20b%3Cc". It throws ArgumentNullException when Text is null.
            Append(Uri.EscapeDataString(textBlock.Text));
            // isNewLine: false keeps the closing tag directly after the encoded text, so no
            // whitespace is added to the text content.
            EndTag("Text", isNewLine: false);
            EndTag("TextBlock");
        }

        /// <summary>
        /// The block type's stored XML fragment is copied verbatim into the buffer. It is only
        /// re-indented, two levels relative to the current position, not parsed or escaped.
        /// </summary>
        protected override void Process(BlockType blockType)
        {
            string contentText = IndentXml(blockType.Xml);
            Append(contentText);
        }

        /// <summary>
        /// Writes a library element called DCB_LIBRARY with a self-contained LibraryVersion child
        /// and then the raw XML of each block type it holds. It is used both for CommonData.xml and
        /// for a protected chart's extension libraries.
        /// </summary>
        protected override void Process(Library library)
        {
            StartTag("DCB_LIBRARY");
            AddAttribute("Name", library.Name, escapeDataString: true);
            AddAttribute("LibraryType", library.LibraryType);
            AddAttribute("InterfaceVersion", library.InterfaceVersion);
            AddAttribute("MinRequiredFwMajorVersion", library.MinRequiredFwMajorVersion);
            AddAttribute("MinRequiredFwMinorVersion", library.MinRequiredFwMinorVersion);
            AddAttribute("OaName", library.OaName);
            EndOpenTag(isInline: false);

            StartTag("LibraryVersion");
            AddAttribute("Version", library.Version);
            AddAttribute("Guid", library.Guid);
            AddAttribute("MajorVersion", library.MajorVersion);
            AddAttribute("MinorVersion", library.MinorVersion);
            AddAttribute("ServicePackVersion", library.ServicePackVersion);
            AddAttribute("HotFixVersion", library.HotfixVersion);
            EndOpenTag(isInline: true);

            // Block types are emitted in MapOfBlockType's key enumeration order, each fetched
            // again by its key.
            foreach(string blockTypeName in library.MapOfBlockType.Keys)
            {
                BlockType blockType = library.MapOfBlockType[blockTypeName];
                Process(blockType);
            }

            EndTag("DCB_LIBRARY");
        }

        /// <summary>
        /// Writes a chart interface as a single self-contained element, with its data type written
        /// by its IecDataType member name.
        /// </summary>
        protected override void Process(ChartInterface chartInterface)
        {
            StartTag("ChartInterface");
            AddAttribute("Name", chartInterface.Name, escapeDataString: true);
            AddAttribute("IsInput", chartInterface.IsInput);
            AddAttribute("DataType", Enum.GetName(typeof(IecDataType), chartInterface.DataType));
            AddAttribute("Value", chartInterface.Value);

            // Min and Max are written together or not at all. If either one has text, both
            // attributes appear, even when the other is null or empty.
            if(!string.IsNullOrEmpty(chartInterface.Min) || !string.IsNullOrEmpty(chartInterface.Max))
            {
                AddAttribute("Min", chartInterface.Min);
                AddAttribute("Max", chartInterface.Max);
            }

            AddAttribute("ForTest", chartInterface.ForTest);
            AddAttribute("IsInvisible", chartInterface.IsInvisible);
            AddAttribute("Unit", chartInterface.Unit, escapeDataString: true);
            AddAttribute("Parameterizable", chartInterface.IsParameterizable);
            AddAttribute("Comment", chartInterface.Comment, escapeDataString: true);
            EndOpenTag(isInline: true);
        }

        /// <summary>
        /// Builds and writes every export file under path in a fixed order: CommonData.xml,
        /// DccExport.xml, one ChartData file per chart, Connections.xml and Parameters.xml. The
        /// order matters because CreateCommonData is what fills m_Connections, which
        /// Connections.xml reads later.
        /// </summary>
        internal void Execute(string path, ChartContainer chartContainer)
        {
            string chartsOutputDir = Path.Combine(path, "Charts");
            // Directory.CreateDirectory also creates path itself if needed and does nothing if the
            // folder already exists. Existing files of the same names are overwritten by
            // File.WriteAllText.
            Directory.CreateDirectory(chartsOutputDir);

            // Besides writing CommonData.xml, this call records every container connection in
            // m_Connections, so it must come before the Connections.xml section.
            CreateCommonData(chartsOutputDir, chartContainer);

            #region Generate DccExport.xml

            // Each file starts from an empty buffer with its own XML declaration. Without
            // ClearContent, the text of the previous file would end up in this one.
            ClearContent();
            Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
            StartTag("DccExportData");
            AddAttribute("xmlns:xi", "http://www.w3.org/2003/XInclude");
            AddCfcAndFormatVersionAttributes();
            EndOpenTag(isInline: false);

            // The three xi:include references use paths relative to DccExport.xml, so the Charts
            // folder must stay next to it.
            StartTag("xi:include");
            AddAttribute("href", "Charts/CommonData.xml");
            EndOpenTag(isInline: true);

            StartTag("xi:include");
            AddAttribute("href", "Charts/Connections.xml");
            EndOpenTag(isInline: true);

            StartTag("xi:include");
            AddAttribute("href", "Charts/Parameters.xml");
            EndOpenTag(isInline: true);

            StartTag("ChartContainer");
            AddAttribute("DriveObjectId", chartContainer.DriveObject.DriveObjectId);
            EndOpenTag(isInline: false);
            // The include file name is built from chart.Name without any escaping, and must match
            // the name used in the ChartData loop below. For example, a chart named Main gives
            // Charts/ChartData_Main.xml. The xpointer Chart selects that file's Chart element.
            foreach(Chart chart in chartContainer.ChartNameToChartMap.Values)
            {
                StartTag("xi:include");
                AddAttribute("href", "Charts/ChartData_" + chart.Name + ".xml");
                AddAttribute("xpointer", "Chart");
                EndOpenTag(isInline: true);
            }
            EndTag("ChartContainer");
            EndTag("DccExportData");

            File.WriteAllText(Path.Combine(path, "DccExport.xml"), GetContent());

            #endregion Generate DccExport.xml

            #region Generate Charts/ChartData.xml

            foreach(Chart chart in chartContainer.ChartNameToChartMap.Values)
            {
                ClearContent();
                Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
                string fileName = Path.Combine(chartsOutputDir, "ChartData_" + chart.Name + ".xml");

                // A protected chart goes to its own overload, which writes the complete
                // DccExportData document. An ordinary chart writes the wrappers itself when it is
                // a root chart.
                var protectedChart = chart as KnowHowProtectedChart;
                if(protectedChart != null)
                {
                    Process(protectedChart);
                }
                else
                {
                    Process(chart);
                }

                // Only the ChartData writes are guarded. An ArgumentException here, which the
                // resource message ties to a reserved Windows file name built from chart.Name,
                // abandons the whole export.
                try
                {
                    File.WriteAllText(fileName, GetContent());
                }
                catch(ArgumentException)
                {
                    // This deletes the whole output folder at path, including files already
                    // written in this run. The error is then rethrown as an IOException naming the
                    // chart.
                    FileSystemUtils.SafeDirectoryDelete(path);
                    throw new IOException(string.Format(ExportResource.Export_Error_WindowsReservedFilename, chart.Name));
                }
            }

            #endregion Generate Charts/ChartData.xml

            #region Generate Charts/Connections.xml

            // m_Connections holds every container connection gathered in CreateCommonData, so this
            // file can only be built after CommonData.xml.
            ClearContent();
            Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
            StartTag("Connections");
            AddCfcAndFormatVersionAttributes();
            EndOpenTag(isInline: false);
            CreateConnectionData(m_Connections);
            EndTag("Connections");
            File.WriteAllText(Path.Combine(chartsOutputDir, "Connections.xml"), GetContent());

            #endregion

            #region Generate Charts/Parameters.xml

            // Parameters are written in the key enumeration order of MapOfUsedParameter, each
            // looked up again by its parameter number.
            ClearContent();
            Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
            StartTag("Parameters");
            AddCfcAndFormatVersionAttributes();
            EndOpenTag(isInline: false);
            foreach(ushort parameterNumber in chartContainer.MapOfUsedParameter.Keys)
            {
                Parameter parameter = chartContainer.MapOfUsedParameter[parameterNumber];
                Process(parameter);
            }

            EndTag("Parameters");
            File.WriteAllText(Path.Combine(chartsOutputDir, "Parameters.xml"), GetContent());

            #endregion
        }

        /// <summary>
        /// Writes one Group element per entry of the chart's group path, in list order, inside a
        /// PnvFolders element. Nothing is written for a null or empty path.
        /// </summary>
        private void ProcessChartGroups(Chart chart)
        {
            if(chart.GroupPathFromChartContainer != null && chart.GroupPathFromChartContainer.Count != 0)
            {
                StartTag("PnvFolders", isOpen: false);
                foreach(string groupPath in chart.GroupPathFromChartContainer)
                {
                    StartTag("Group");
                    AddAttribute("Name", groupPath, escapeDataString: true);
                    EndOpenTag(isInline: true);
                }
                EndTag("PnvFolders");
            }
        }

        /// <summary>
        /// Turns a source-to-sinks map into one Connection element per source. The element holds
        /// one Source element followed by a Sink element for each target, in list order.
        /// </summary>
        private void CreateConnectionData(Dictionary<ConnectablePartner, List<ConnectablePartner>> connectionSet)
        {
            foreach(KeyValuePair<ConnectablePartner, List<ConnectablePartner>> entry in connectionSet)
            {
                StartTag("Connection", isOpen: false);
                GenerateConnectionTypeAttributes(entry.Key, isSource: true);
                foreach(ConnectablePartner sinkPartner in entry.Value)
                {
                    GenerateConnectionTypeAttributes(sinkPartner, isSource: false);
                }
                EndTag("Connection");
            }
        }

        /// <summary>
        /// Groups the protected chart's connections by source, using the same steps as
        /// Process(Connection), but in a local map. The result is written with CreateConnectionData
        /// and m_Connections is left untouched.
        /// </summary>
        private void CreateKhpConnectionData(KnowHowProtectedChart protectedChart)
        {
            var temporaryConnectionSet = new Dictionary<ConnectablePartner, List<ConnectablePartner>>();
            foreach(Connection connection in protectedChart.Connections)
            {
                if(!temporaryConnectionSet.ContainsKey(connection.From))
                {
                    temporaryConnectionSet.Add(connection.From, new List<ConnectablePartner>());
                }

                temporaryConnectionSet[connection.From].Add(connection.To);
            }

            CreateConnectionData(temporaryConnectionSet);
        }

        /// <summary>
        /// Writes Location and Size for statements, text blocks and external variables. Statement
        /// is checked first, so charts and blocks take that branch. Any other object type leaves
        /// position and size null and writes nothing.
        /// </summary>
        private void GeneratePositionAndSizeXml(InternalObjectBase actualObject)
        {
            Position position = null;
            Size? size = null;
            byte? partitionId = null;

            var statement = actualObject as Statement;
            var textBlock = actualObject as TextBlock;
            var externalVariable = actualObject as ExternalVariable;

            if (statement != null)
            {
                position = statement.Position;
                size = statement.Size;
                partitionId = statement.PartitionId;
            }
            else if (textBlock != null)
            {
                position = textBlock.Position;
                size = textBlock.Size;
                partitionId = textBlock.PartitionId;
            }
            else if (externalVariable != null)
            {
                // External variables have no partition, so their Location never carries a
                // PartitionId.
                position = externalVariable.Position;
                size = externalVariable.Size;
            }

            if(position != null)
            {
                StartTag("Location");
                AddAttribute("X", position.XPosition);
                AddAttribute("Y", position.YPosition);
                // PartitionId is written only when the object has one, so a statement or text
                // block with a null partition gets a Location with X and Y only.
                if(partitionId != null)
                {
                    AddAttribute(
                        "PartitionId",
                        partitionId.Value);
                }
                EndOpenTag(isInline: true);
            }

            // Location and Size are decided separately: an object with a position but no size gets
            // Location only, and the reverse also holds.
            if(size != null)
            {
                StartTag("Size");
                AddAttribute("Width", size.Value.Width);
                AddAttribute("Height", size.Value.Height);
                EndOpenTag(isInline: true);
            }
        }

        /// <summary>
        /// Lists every drive object of the container's device, not only the container's own drive
        /// object, by name, id and type name.
        /// </summary>
        private void GenerateDriveObjectInformations(ChartContainer chartContainer)
        {
            StartTag("DriveObjects", isOpen: false);

            foreach(DriveObject driveObject in chartContainer.DriveObject.Device.GetDriveObjects())
            {
                StartTag("DriveObject");
                AddAttribute("Name", driveObject.Name, escapeDataString: true);
                AddAttribute("DriveObjectId", driveObject.DriveObjectId);
                AddAttribute("DriveObjectTypeName", driveObject.TypeName);
                EndOpenTag(isInline: true);
            }

            EndTag("DriveObjects");
        }

        /// <summary>
        /// Writes one Source or Sink element for a connection end, depending on the kind of
        /// partner. Pins and chart interfaces become self-contained elements with attributes only.
        /// An external variable gets a full element with a Location and Size child, closed by
        /// EndTag. An unrecognized partner type raises XmlExportException.
        /// </summary>
        private void GenerateConnectionTypeAttributes(ConnectablePartner partner, bool isSource)
        {
            string tag = isSource ? "Source" : "Sink";
            StartTag(tag);

            Pin pin = partner as Pin;
            ChartInterface chartInterface = partner as ChartInterface;
            ExternalVariable externalVariable = partner as ExternalVariable;
            // Pin ends use the attribute name Chart for the chart path, written by
            // GeneratePinConnectionAttributes, whereas chart-interface ends use ChartPath.
            if(pin != null)
            {
                GeneratePinConnectionAttributes(pin.Block.ParentChart.TiaConnectionString, pin.Block.Name, pin.Name);
                EndOpenTag(isInline: true);
            }
            else if(chartInterface != null)
            {
                AddAttribute("Type", "ChartInterface");
                AddAttribute("ChartPath", chartInterface.Chart.TiaConnectionString);
                AddAttribute("Name", chartInterface.Name, escapeDataString: true);
                EndOpenTag(isInline: true);
            }
            else if(externalVariable != null)
            {
                // Each external-variable kind is written here with a different set of attributes.
                // Every branch falls through to the shared EndOpenTag, Location and Size, and
                // EndTag below.
                if(externalVariable.PartnerType == ExternalVariable.ExternalVariableType.PinReference)
                {
                    List<string> fullPathToPin = externalVariable.PathToConnectableObject;
                    string chartPathString = externalVariable.GetChartPathConnectionString();
                    // The last two path entries are taken as block and pin; for example, ["Main",
                    // "Sub", "PID1", "Y"] gives block PID1 and pin Y. The path needs at least two
                    // entries, or the index is out of range.
                    string blockName = externalVariable.PathToConnectableObject[fullPathToPin.Count - 2];
                    string pinName = externalVariable.PathToConnectableObject[fullPathToPin.Count - 1];
                    GeneratePinConnectionAttributes(chartPathString, blockName, pinName);
                }
                else if(externalVariable.PartnerType == ExternalVariable.ExternalVariableType.ChartInterface)
                {
                    // For an interface reference, the interface name is the last path entry. Type
                    // is the enum member name, unlike the literal ChartInterface written for a
                    // direct interface.
                    AddAttribute("Type", externalVariable.PartnerType.ToString());
                    List<string> fullPathToChartInterface = externalVariable.PathToConnectableObject;
                    string chartPathString = externalVariable.GetChartPathConnectionString();
                    AddAttribute("ChartPath", chartPathString);
                    AddAttribute("Name", fullPathToChartInterface[fullPathToChartInterface.Count - 1]);
                }
                else if(externalVariable.PartnerType == ExternalVariable.ExternalVariableType.NotBico ||
                        externalVariable.PartnerType == ExternalVariable.ExternalVariableType.KhpBicoReference)
                {
                    // Both plain parameter references and protected BICO references are written
                    // with the full parameter identifier, including index, bit, header flags and
                    // level, plus the global and textual flags.
                    BicoParameterReference referencedBicoParamter = externalVariable.BicoParameterReference;
                    AddAttribute("Type", externalVariable.PartnerType.ToString());
                    AddAttribute("DriveObjectId", referencedBicoParamter.DriveObjectId);
                    AddAttribute("ParameterNumber", referencedBicoParamter.ParameterIdentifier.ParameterNumber);
                    AddAttribute("Index", referencedBicoParamter.ParameterIdentifier.ParameterIndex);
                    AddAttribute("BitNumber", referencedBicoParamter.ParameterIdentifier.BitNumber);
                    AddAttribute("IsIndex", referencedBicoParamter.ParameterIdentifier.HasIndex);
                    AddAttribute("IsBit", referencedBicoParamter.ParameterIdentifier.IsBit);
                    AddAttribute("IsHeader", referencedBicoParamter.ParameterIdentifier.IsHeader);
                    AddAttribute("IsArrayHeader", referencedBicoParamter.ParameterIdentifier.IsArrayHeader);
                    AddAttribute("IsBitfieldHeader", referencedBicoParamter.ParameterIdentifier.IsBitfieldHeader);
                    AddAttribute("HasBitNumber", referencedBicoParamter.ParameterIdentifier.HasBitNumber);
                    AddAttribute("Level", referencedBicoParamter.ParameterIdentifier.Level);
                    AddAttribute("Global", referencedBicoParamter.IsGlobalConnection);
                    AddAttribute("Textual", externalVariable.IsTextualReference);
                    AddAttribute("ParameterText", externalVariable.ParameterText, escapeDataString: true);
                }
                else
                {
                    // Any other external-variable kind falls back to its raw connection string,
                    // which is written under ParameterText with the escape flag.
                    AddAttribute("Type", externalVariable.PartnerType.ToString());
                    AddAttribute("ParameterText", externalVariable.ConnectionString, escapeDataString: true);
                }
                // This is non-inline because a Location and Size child follows, so the element
                // must be closed with EndTag(tag).
                EndOpenTag(isInline: false);
                GeneratePositionAndSizeXml(externalVariable);
                EndTag(tag);
            }
            else
            {
                throw new XmlExportException(ExportResource.Export_Error);
            }
        }

        /// <summary>
        /// Writes only the four attributes of a pin reference. The caller opened the tag and
        /// decides how it is closed.
        /// </summary>
        private void GeneratePinConnectionAttributes(string chartPath, string blockName, string pinName)
        {
            AddAttribute("Type", "Pin");
            AddAttribute("Chart", chartPath);
            AddAttribute("BlockName", blockName);
            AddAttribute("Pin", pinName);
        }

        /// <summary>
        /// Writes CommonData.xml with the drive objects, used libraries and runtime group settings.
        /// The connection loop also fills m_Connections, which Execute later writes to
        /// Connections.xml.
        /// </summary>
        private void CreateCommonData(string outputDir, ChartContainer chartContainer)
        {
            ClearContent();
            Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
            StartTag("CommonData");
            AddCfcAndFormatVersionAttributes();
            EndOpenTag(isInline: false);

            GenerateDriveObjectInformations(chartContainer);

            StartTag("Libraries", isOpen: false);
            foreach(string libName in chartContainer.MapOfUsedLibrary.Keys)
            {
                Library library = chartContainer.MapOfUsedLibrary[libName];
                Process(library);
            }
            EndTag("Libraries");

            StartTag("RuntimeGroupSettings", isOpen: false);
            foreach(string runTimeGroupSettingIdentifier in chartContainer.MapOfUsedRunTimeGroupSetting.Keys)
            {
                RunTimeGroupSetting runTimeGroupSetting =
                    chartContainer.MapOfUsedRunTimeGroupSetting[runTimeGroupSettingIdentifier];
                Process(runTimeGroupSetting);
            }
            EndTag("RuntimeGroupSettings");

            // Process(Connection) produces no XML, so this loop adds nothing to CommonData.xml. It
            // only collects the connections for Connections.xml.
            foreach(Connection connection in chartContainer.ConnectionSet)
            {
                Process(connection);
            }

            EndTag("CommonData");

            File.WriteAllText(Path.Combine(outputDir, "CommonData.xml"), GetContent());
        }


        /// <summary>
        /// Adds the same three attributes to every top-level element it is used on. The build
        /// versions are read from ProductVersionInfo on each call.
        /// </summary>
        private void AddCfcAndFormatVersionAttributes()
        {
            AddAttribute("FormatVersion", m_Version);
            string dccBuildVersion = ProductVersionInfo.GetDccVersion();
            AddAttribute("DccBuild", dccBuildVersion);
            string cfcBuildVersion = ProductVersionInfo.GetCfcVersion();
            AddAttribute("CfcBuild", cfcBuildVersion);
        }

        /// <summary>
        /// Writes one self-contained EncryptionData element. The byte arrays are Base64-encoded
        /// because XML attributes can hold only text, and Convert.ToBase64String throws when any of
        /// the arrays is null.
        /// </summary>
        private void WriteEncryptionDataToXml(KnowHowProtectedChart protectedChart)
        {
            StartTag("EncryptionData");
            AddAttribute("EncryptionID", protectedChart.EncryptionID);
            AddAttribute(
                "Salt",
                Convert.ToBase64String(protectedChart.Salt));
            AddAttribute(
                "InitializationVector",
                Convert.ToBase64String(protectedChart.InitializationVector));
            AddAttribute(
                "AuthenticationTag",
                Convert.ToBase64String(protectedChart.AuthenticationTag));
            // BinaryFilename, the key of BinaryFileContent, is written only when the chart holds
            // encrypted data; otherwise the attribute is absent.
            if(protectedChart.HoldsEncryptedData)
            {
                AddAttribute(
                    "BinaryFilename",
                    protectedChart.BinaryFileContent.Key,
                    escapeDataString: true);
            }
            EndOpenTag(isInline: true);
        }

        /// <summary>
        /// Writes each NVRAM path hash as given, in list order, with no escaping. The NVRamHashData
        /// element is written even when the list is empty.
        /// </summary>
        private void WriteNVRamHashDataToXml(KnowHowProtectedChart protectedChart)
        {
            StartTag("NVRamHashData", isOpen: false);
            foreach(string pathHash in protectedChart.NVRamHashes)
            {
                StartTag("PathHash");
                AddAttribute("Value", pathHash);
                EndOpenTag(isInline: true);
            }
            EndTag("NVRamHashData");
        }

        /// <summary>
        /// Re-indents a raw XML fragment for insertion at the buffer's current position, by
        /// relativeIndentLength extra levels.
        /// </summary>
        private string IndentXml(string xmlElement, int relativeIndentLength = 2)
        {
            return m_ExportTools.IndentXml(xmlElement, relativeIndentLength);
        }

        /// <summary>
        /// The escape flag is passed straight to ExportTools. In this class it is set for free text
        /// such as names, comments, units and file names, and left unset for numbers, flags, ids
        /// and enum names.
        /// </summary>
        private void AddAttribute(string name, object value, bool escapeDataString = false)
        {
            m_ExportTools.AddAttribute(name, value, escapeDataString);
        }

        private void StartTag(string name, bool isOpen = true)
        {
            m_ExportTools.StartTag(name, isOpen);
        }

        /// <summary>
        /// isInline: true is used for elements that never get a matching EndTag here. isInline:
        /// false is always followed later by EndTag with the same name.
        /// </summary>
        private void EndOpenTag(bool isInline)
        {
            m_ExportTools.EndOpenTag(isInline);
        }

        /// <summary>
        /// isNewLine: false is used only for Text, where the closing tag must follow the content
        /// directly.
        /// </summary>
        private void EndTag(string name, bool isNewLine = true)
        {
            m_ExportTools.EndTag(name, isNewLine);
        }

        private void Append(string text)
        {
            m_ExportTools.Append(text);
        }

        /// <summary>
        /// Must run before each new file is built, since all files share this one buffer.
        /// </summary>
        private void ClearContent()
        {
            m_ExportTools.ClearContent();
        }

        /// <summary>
        /// Returns the text built since the last ClearContent. Execute writes it to disk once per
        /// file.
        /// </summary>
        private string GetContent()
        {
            return m_ExportTools.GetContent();
        }
    }
}
