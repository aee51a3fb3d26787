/*
 * Reads a chart exported in a classic XML format and builds the internal chart model from it:
 * libraries, run-time group settings, the root chart and its subcharts, block types, blocks with
 * their pins and parameters, connections and text blocks. Execute drives the whole import in a
 * fixed order. Each Process overload fills one model object from the XElement held in its Context.
 * The root chart in m_Chart, the chart-path map and the block-connection-name map are state shared
 * between steps: charts must exist before blocks can resolve their parent, and blocks must exist
 * before connections can resolve their ends. Three abstract methods supply the content checks and
 * the step that turns the CDATA content into XML. Structural problems are reported as an
 * XmlImportException carrying a result code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    /// <summary>
    /// Base for the classic XML readers. An instance keeps the state of one Execute call in its
    /// fields. The Process overrides are reached both from Execute and from each other: a chart
    /// processes its interfaces, a block its pins, and a pin its parameter.
    /// </summary>
    internal abstract class ClassicXmlReaderBase : InternalObjectProcessor
    {
        /// <summary>
        /// Matches a parameter definition in a pin comment: '@', an optional '*' marking a BICO
        /// parameter, a decimal offset and any trailing text. For example "@*12 Speed setpoint"
        /// gives isBico "*", offset "12" and text " Speed setpoint". Singleline lets the text run
        /// across line breaks.
        /// </summary>
        private static Regex s_ParameterRegexFormat = new Regex(@"^@(?<isBico>[\*]?)(?<parameterOffset>\d+)(?<parameterText>.*)$",
            RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Splits a library name into a short name and a version. The match is not anchored at the
        /// start, and the greedy name group takes everything up to the last two dot-separated
        /// numbers, so "TPmylib.2.1" gives name "mylib", major 2 and minor 1.
        /// </summary>
        private static Regex s_StudioLibVersionRegex = new Regex(@"TP(?<name>.*)\.(?<major>\d+)\.(?<minor>\d+)$");

        /// <summary>
        /// Root chart of the current import, created in Execute before any Process call. The
        /// Process overloads reach the shared ChartContainer and the root ParameterBase through it,
        /// also for objects that belong to subcharts.
        /// </summary>
        private DccLogic.InternalModel.InternalObjects.Chart m_Chart;

        /// <summary>
        /// Device that GetChartCUAndDriveObject adds the control unit and drive object to; it is
        /// set at the start of Execute.
        /// </summary>
        private DccLogic.InternalModel.InternalObjects.Device m_Device;

        /// <summary>
        /// Blocks keyed by parent chart path, an underscore and the block name, such as "Main_Sub"
        /// + "_" + "Add1". Filled while blocks are read and used by GetOrCreateConnectionPartner,
        /// so connections can only be resolved once all blocks are in. Adding the same key twice
        /// throws ArgumentException.
        /// </summary>
        private readonly SortedList<string, Block> m_ConnectionNameAndBlockPairs = new SortedList<string, Block>();

        /// <summary>
        /// Charts keyed by path: the root chart under its Name and each subchart under its full
        /// trimmed name. Used to link subcharts to their parents and to find the chart of a block,
        /// a text block or a chart-interface connection end.
        /// </summary>
        private readonly SortedList<string, DccLogic.InternalModel.InternalObjects.Chart> m_ChartPathAndChartPairs = new SortedList<string, DccLogic.InternalModel.InternalObjects.Chart>();

        protected ClassicXmlReaderBase()
        {

        }

        /// <summary>
        /// Called by Execute on the raw CDATA text, after the know-how protection check and before
        /// the content is parsed. It returns nothing, so it can only reject content by throwing.
        /// </summary>
        protected abstract void CheckCompileInformation(string cDataContent);

        /// <summary>
        /// Turns the CDATA text into the chart container element. Execute expects LIBRARIES,
        /// GROUPS, DCB_TYPES and INSTANCES children, and optionally SUBPLANS, CONNECTIONS and
        /// TEXTBLOCKS.
        /// </summary>
        protected abstract XElement GetChartDataAsXElement(string iExImportCDataContent);

        /// <summary>
        /// First check that Execute runs, before compile information is checked and before any XML
        /// is parsed.
        /// </summary>
        protected abstract void CheckKnowHowProtectionInCData(string iExImportCDataContent);

        /// <summary>
        /// Fills a chart from its XElement context. Every chart gets the same fixed layout. A root
        /// chart reads its name, parameter base and drive objects. A subchart reads its position,
        /// derives its short name, replaces its Context with a parent/path pair, and builds one
        /// ChartInterface for each INPUT child and then for each OUTPUT child.
        /// </summary>
        protected override void Process(DccLogic.InternalModel.InternalObjects.Chart chart)
        {
            // The cast is unchecked, so a context that is not an XElement throws
            // InvalidCastException. The element is kept in a local because a subchart's Context is
            // replaced further down.
            XElement xmlChart = (XElement)chart.Context;

            // Get Name
            chart.Author = ImportTools.GetAttribute(xmlChart, "Author", required: false, allowEmpty: false);

            string comment = ImportTools.GetAttribute(xmlChart, "Comment", required: false, allowEmpty: false);
            // The exported comment stores line breaks as the four characters backslash, r,
            // backslash, n; here they become real line breaks, and a missing comment stays null.
            chart.Comment = comment?.Replace("\\r\\n", Environment.NewLine);
            chart.Version = ImportTools.GetAttribute(xmlChart, "UMCVersion", required: false, allowEmpty: false);

            // Fixed layout given to every imported chart, root or subchart; none of these values
            // are read from the XML.
            chart.ChartLayout = new ChartLayout();
            chart.ChartLayout.Rows = 3;
            chart.ChartLayout.Columns = 6;
            chart.ChartLayout.PageSize = PageSize.DIN_A4;
            chart.ChartLayout.MarginMode = MarginMode.Length;
            chart.ChartLayout.MarginLines = 1;
            chart.ChartLayout.MarginSize = 24;

            if (chart.IsRootChart)
            {
                string name = ImportTools.GetAttribute(xmlChart, "Name", required: true, allowEmpty: false);
                chart.Name = name;
                // UInt16.Parse throws FormatException or OverflowException for text that is not
                // numeric or is out of range. Process(Parameter) later adds this root-chart base
                // to every parameter offset.
                chart.ParameterBase = UInt16.Parse(ImportTools.GetAttribute(xmlChart, "ParameterBase", required: true, allowEmpty: false));
                GetChartCUAndDriveObject(xmlChart, chart);
            }
            else
            {
                // Position is read first. GetSubChartNameAndSetContext then replaces chart.Context
                // with a KeyValuePair, which Process(ChartInterface) relies on to build the chart
                // path in its error message.
                GetPositionOfSubChart(xmlChart, chart);
                GetSubChartNameAndSetContext(xmlChart, chart);
                var chartInterfaceXmlElements = new List<XElement>();
                chartInterfaceXmlElements.AddRange(xmlChart.Elements("INPUT"));
                chartInterfaceXmlElements.AddRange(xmlChart.Elements("OUTPUT"));
                foreach (var xmlChartInterface in chartInterfaceXmlElements)
                {
                    var chartInterface = new ChartInterface();
                    chartInterface.Chart = chart;
                    chartInterface.Context = xmlChartInterface;
                    Process(chartInterface);
                    // Interfaces are keyed by name; GetOrCreateConnectionPartner later finds them
                    // by the text after the dot of a connection pointer.
                    chart.Interfaces.Add(chartInterface.Name, chartInterface);
                }
            }
        }

        /// <summary>
        /// Fills a text block from its TEXTBLOCK element and attaches it to the chart named by its
        /// Parent path. If no chart has that path, the text block is left unattached and is not
        /// added to any chart.
        /// </summary>
        protected override void Process(TextBlock textBlock)
        {
            if (textBlock.Context == null || !(textBlock.Context is XElement))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            XElement xmlTextBlock = (XElement)textBlock.Context;

            // get comment
            textBlock.Text = ImportTools.GetAttribute(xmlTextBlock, "Comment",
                required: false, allowEmpty: false);

            // A missing Comment yields null; after this step a text block always carries a string.
            if (textBlock.Text == null)
            {
                textBlock.Text = string.Empty;
            }

            var parent = ImportTools.GetAttribute(xmlTextBlock, "Parent", true, false);
            // Only one leading underscore is removed, so the value matches the keys in
            // m_ChartPathAndChartPairs.
            parent = TrimSeparatorFromBeginning(parent);

            // Get Position
            var xmlTbPosition = xmlTextBlock.Element("POSITION");
            // X, Y and CHART are required here, unlike block positions, where X and Y default to
            // -1.
            textBlock.Position.XPosition = ImportTools.GetAttributeInt(xmlTbPosition, "X", true, -1);
            textBlock.Position.YPosition = ImportTools.GetAttributeInt(xmlTbPosition, "Y", true, -1);
            textBlock.ChartPartitionNumber = ImportTools.GetAttributeByte(xmlTbPosition, "CHART", true, 0);

            // Get textFormat
            var textFormat = xmlTextBlock.Element("TEXTFORMAT");

            textBlock.Column = ImportTools.GetAttributeInt(textFormat, "Columns", true, 0);
            textBlock.Row = ImportTools.GetAttributeInt(textFormat, "Rows", true, 0);

            // Fixed text layout for every imported text block; none of these values come from the
            // XML.
            textBlock.TextLayout.Font = "Lucida Sans Typewriter";
            textBlock.TextLayout.FontSize = 8;
            textBlock.TextLayout.TextColor = 0;
            textBlock.TextLayout.BackColor = 0;
            textBlock.TextLayout.LineColor = 0;
            textBlock.TextLayout.LineWidth = 0;
            textBlock.TextLayout.Alignment = StringAlignment.Near;
            textBlock.TextLayout.Background = false;
            textBlock.TextLayout.Wallpaper = string.Empty;
            textBlock.TextLayout.WallpaperGamma = 100;
            textBlock.TextLayout.AutoWrap = true;

            DccLogic.InternalModel.InternalObjects.Chart chart = null;
            this.m_ChartPathAndChartPairs.TryGetValue(parent, out chart);

            if (chart != null)
            {
                textBlock.Chart = chart;
                // The id is requested only after Chart is set, since the text block itself is
                // passed to XmlReader.GetNextTextblockId.
                textBlock.Id = XmlReader.GetNextTextblockId(textBlock);
                chart.ListOfTextBlock.Add(textBlock);
            }
        }

        /// <summary>
        /// Fills a pin of an already created block from its PIN element and registers it in the
        /// block's pin map under its name. If its comment starts with '@', the pin is turned into a
        /// published parameter. Throws if the context is not an XElement or if the owning block or
        /// its type is missing.
        /// </summary>
        protected override void Process(Pin pin)
        {
            if (!(pin.Context is XElement))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            var xmlPin = (XElement)pin.Context;

            string name = ImportTools.GetAttribute(xmlPin, "Name", true, false);

            pin.Name = name;

            if (pin.Block == null || pin.Block.BlockType == null)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            Block block = pin.Block;
            // If two PIN elements share a name, the first stays in the map; the second is still
            // filled but cannot be reached by name.
            if (!block.MapOfPin.ContainsKey(pin.Name))
            {
                block.MapOfPin.Add(pin.Name, pin);
            }

            // Logic-Model Value
            pin.PinState = InternalProperties.PinState.Pin;

            // dcc-Model Value
            var visible = ImportTools.GetAttributeBool(xmlPin, "Visible",
                                                                false, true);
            // Visible defaults to true when absent, so pins are visible unless the XML says
            // otherwise.
            pin.IsInvisible = !visible;

            pin.IsForTest = ImportTools.GetAttributeBool(xmlPin, "Test",
                                                                false, false);

            // Default is required, so a pin without a default value aborts the import.
            pin.PinValue = ImportTools.GetAttribute(xmlPin, "Default",
                                                                true, false);

            pin.Unit = ImportTools.GetAttribute(xmlPin, "UnitName",
                                                                false, false);

            pin.Comment = ImportTools.GetAttribute(xmlPin, "Comment",
                                                                false, false);

            // A comment starting with '@' is a parameter definition such as "@5 Gain". Struct pins
            // cannot be published this way and are rejected with their own result code.
            if (this.IsPinCommentAParameterDefinition(pin.Comment))
            {
                if (pin.PinType.IecDataType == IecDataType.STRUCT)
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_PublishedStructAlarmId);
                }

                // Process(Parameter) requires exactly one published pin and reads the definition
                // from pin.Comment, so the comment must still be intact at this point.
                var parameter = new Parameter();
                parameter.PublishedPinsAndInterfaces.Add(pin);
                Process(parameter);
                // Cleared after parsing so the definition does not remain as the pin comment; the
                // trailing text has already been kept as the parameter text.
                pin.Comment = String.Empty;
            }
        }

        /// <summary>
        /// Turns one LINK element into one or more connections. From and To are resolved to pins,
        /// chart interfaces or user-defined external variables. When a Root path is given, the link
        /// is expanded into a chain through the chart interfaces it lists, and each link of the
        /// chain is added to the container's ConnectionSet.
        /// </summary>
        protected override void Process(DccLogic.InternalModel.InternalObjects.Connection connection)
        {
            if (!(connection.Context is XElement))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            var connectionXElement = (XElement)connection.Context;

            string from = ImportTools.GetAttribute(connectionXElement, "From", true, false);
            string to = ImportTools.GetAttribute(connectionXElement, "To", true, false);
            string betweenConnectionPath = ImportTools.GetAttribute(connectionXElement, "Root", false, false);

            // The sink is resolved before the source. An unresolvable classic pointer throws
            // OperationNotSupported, and any text without the classic prefix becomes a new
            // ExternalVariable.
            ConnectablePartner sink = this.GetOrCreateConnectionPartner(to);
            var sinkExtvar = sink as ExternalVariable;
            if (sinkExtvar != null)
            {
                // External variables created from the From or To text are marked as textual
                // references.
                sinkExtvar.IsTextualReference = true;
            }

            ConnectablePartner source = this.GetOrCreateConnectionPartner(from);
            var sourceExtvar = source as ExternalVariable;
            if (sourceExtvar != null)
            {
                sourceExtvar.IsTextualReference = true;
            }
            List<InternalObjects.Connection> connections = this.ExpandConnectionPath(betweenConnectionPath, source, sink);
            foreach (var tmpConnection in connections)
            {
                // A link between an external variable and a BOOL pin, in either direction, is
                // typed as a binector connection.
                SetBicoConnectionTypeIfExtvar(tmpConnection.From, tmpConnection.To);
                m_Chart.ChartContainer.ConnectionSet.Add(tmpConnection);
            }
        }

        /// <summary>
        /// Reads one VAL element whose Name starts with "p21000[" into a run-time group setting.
        /// The index is the single character after the bracket, so "p21000[3]" gives index 3, and
        /// with a two-digit index only the first digit is read. Val must parse as a short and
        /// becomes the time slice id.
        /// </summary>
        protected override void Process(RunTimeGroupSetting runTimeGroupSetting)
        {
            if (!(runTimeGroupSetting.Context is XElement))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            var libraryXml  = (XElement)runTimeGroupSetting.Context;
            // The prefix is 7 characters long, so the index character is read at position 7 of the
            // name.
            int paramIndexBeginning = "p21000[".Length;
            string paramName = ImportTools.GetAttribute(libraryXml, "Name", required: true, false);
            string tsValue = ImportTools.GetAttribute(libraryXml, "Val", required: true, false);

            ushort runTimeGroupIndex;
            // Substring throws ArgumentOutOfRangeException if the name ends right after the
            // bracket. A character that is not a digit fails the parse and throws the import
            // error.
            bool isParamIndexParseable = ushort.TryParse(paramName.Substring(paramIndexBeginning, 1), out runTimeGroupIndex);
            if (!isParamIndexParseable)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            short timeSliceId;
            bool isTsIdParseable = short.TryParse(tsValue, out timeSliceId);
            if (!isTsIdParseable)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            // The name is set to the fixed text "21100" regardless of the XML. Process(Block)
            // looks settings up with keys made of the same text, a dot and the group id.
            runTimeGroupSetting.Name = "21100";
            runTimeGroupSetting.AssignedTimeSliceId = timeSliceId;
            runTimeGroupSetting.RunTimeGroupIndex = runTimeGroupIndex;
        }

        /// <summary>
        /// Parses the parameter definition in the comment of its single published pin and assigns
        /// the parameter number. The number is the minimum plus the root chart's ParameterBase plus
        /// the offset. With base 100 and the comment "@*12 Speed", the number is
        /// s_MinParameterNumber + 112, the pin becomes a BICO pin and the text is "Speed". Numbers
        /// above s_MaxParameterNumber throw.
        /// </summary>
        protected override void Process(Parameter parameter)
        {
            if (parameter.PublishedPinsAndInterfaces.Count != 1)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_ParameterDefinitionSyntaxError);
            }

            // Process(Pin) creates the parameter with the calling pin as its single entry.
            var enclosingPin = parameter.PublishedPinsAndInterfaces.First() as Pin;

            Match match = s_ParameterRegexFormat.Match(enclosingPin.Comment);

            if (!match.Success)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_ParameterDefinitionSyntaxError);
            }
            ushort parameterOffset;
            var parameterGroup = match.Groups["parameterOffset"];
            // An offset with more digits than a UInt16 holds, such as "@70000", fails TryParse and
            // is reported as a syntax error.
            if (!parameterGroup.Success || !UInt16.TryParse(parameterGroup.Value, out parameterOffset))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_ParameterDefinitionSyntaxError);
            }

            // Logic-Modell
            enclosingPin.PinState = InternalProperties.PinState.Parameter;
            var isBicoGroup = match.Groups["isBico"];
            // The state is set to Parameter first and is upgraded to Bico only for a '*' right
            // after the '@'.
            if (isBicoGroup.Success && isBicoGroup.Value.Equals("*"))
            {
                enclosingPin.PinState = InternalProperties.PinState.Bico;
            }

            // Comment
            string parameterComment = String.Empty;
            var parameterTextGroup = match.Groups["parameterText"];
            if (parameterTextGroup.Success && !String.IsNullOrWhiteSpace(parameterTextGroup.Value))
            {
                // Surrounding whitespace is trimmed, so "@5  Gain " yields "Gain". Text that is
                // empty or only whitespace leaves the parameter text empty.
                parameterComment = parameterTextGroup.Value.Trim();
            }

            // Computed in int, so the sum of minimum, base and offset cannot wrap before the range
            // check. A base plus offset that goes past the maximum throws.
            int parameterNumber = DccConstants.s_MinParameterNumber + m_Chart.ParameterBase + parameterOffset;
            if (parameterNumber < DccConstants.s_MinParameterNumber || DccConstants.s_MaxParameterNumber < parameterNumber)
            {
                throw new XmlImportException(SinamicsResultCode.Error_NoMoreFreeParameterNumberInDriveObject);
            }

            // Logic-Modell
            parameter.ParameterNumber = (ushort)parameterNumber;
            // The name depends on whether the pin is a sink (input) and on the final number.
            parameter.Name = ImportTools.GenerateParameterName(enclosingPin.IsSink, parameter.ParameterNumber);
            parameter.IsInput = enclosingPin.IsSink;
            // Taken from the pin after its PinState was set above.
            parameter.IsBico = enclosingPin.IsBico;

            // dcc-Modell
            parameter.DefaultValue = enclosingPin.Default;
            parameter.ParameterText = parameterComment;
            enclosingPin.Parameter = parameter;

            // used parameter map
            if (m_Chart.ChartContainer.MapOfUsedParameter != null && !m_Chart.ChartContainer.MapOfUsedParameter.ContainsKey(parameter.ParameterNumber))
            {
                // Only the first parameter with a given number is registered. A later pin with the
                // same number keeps its Parameter but is not added to the map. Nothing is
                // registered if the map is null.
                m_Chart.ChartContainer.MapOfUsedParameter.Add(parameter.ParameterNumber, parameter);
            }
        }

        /// <summary>
        /// Fills a block whose ParentChart, type and name Execute has already set. It first appends
        /// the block to its chart's run order. Then it reads the address, predecessor address,
        /// position, generic input count and run-time group, checks the type against the used
        /// libraries again, and creates the block's pins.
        /// </summary>
        protected override void Process(Block block)
        {
            if (block.Context == null || !(block.Context is XElement))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            var xmlBlock = (XElement)block.Context;

            // Must run before anything else reads the block, so that the chart's OrderedStatements
            // follow the order in which Execute visits the blocks.
            InsertBlockIntoTheControlSequence(block);

            // Get comment
            string comment = ImportTools.GetAttribute(xmlBlock, "Comment",
                                                    false, false);

            string addr = ImportTools.GetAttribute(xmlBlock, "Addr", true, false);

            string inputcount = ImportTools.GetAttribute(xmlBlock,
                                                    "InputCount",
                                                    false, false);

            // Get Execution Sequence for Block
            var execInfo = xmlBlock.Element("EXEC_INFO");
            string groupId = ImportTools.GetAttribute(execInfo, "GroupID", true, false);
            // Run-time group settings are looked up by this key; if none matches,
            // RunTimeGroupSetting is left as it was.
            string runTimeGroupId = "21100." + groupId;

            if (m_Chart.ChartContainer.MapOfUsedRunTimeGroupSetting.ContainsKey(runTimeGroupId))
            {
                block.RunTimeGroupSetting = m_Chart.ChartContainer.MapOfUsedRunTimeGroupSetting[runTimeGroupId];
            }

            string prevaddr = ImportTools.GetAttribute(execInfo, "PrevAddr", true, false);

            // Get Position of current block
            var xmlPosition = xmlBlock.Element("POSITION");

            // X and Y are optional here and default to -1. CHART is required and is parsed as the
            // partition number below.
            int positionX = ImportTools.GetAttributeInt(xmlPosition, "X",
                                                    false, -1);
            int positionY = ImportTools.GetAttributeInt(xmlPosition, "Y",
                                                    false, -1);
            string chartNumber = ImportTools.GetAttribute(xmlPosition,
                                                    "CHART",
                                                    required: true,
                                                    allowEmpty: false);

            string chartPosition = ImportTools.GetAttribute(xmlPosition,
                                                    "ChartPosition",
                                                    required: false,
                                                    allowEmpty: false);

            // SplitBlockName yields the block type name as Key and the library name as Value.
            var typeInfo = InternalModelUtilities.SplitBlockName(
                            ImportTools.GetAttribute(xmlBlock,
                                                    "Type",
                                                    true,
                                                    false));
            string blockTypeName = typeInfo.Key;
            string libName = typeInfo.Value;

            if (!m_Chart.ChartContainer.MapOfUsedLibrary.ContainsKey(libName))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }
            var library = m_Chart.ChartContainer.MapOfUsedLibrary[libName];
            if (!library.MapOfBlockType.ContainsKey(blockTypeName))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }
            var blkType = library.MapOfBlockType[blockTypeName];
            block.BlockType = blkType;
            // The block is added to its chart's block map only under a name not yet used; with a
            // duplicate name, the first block stays in the map.
            if (!block.ParentChart.MapOfBlock.ContainsKey(block.Name))
            {
                block.ParentChart.MapOfBlock.Add(block.Name, block);
            }
            block.ChartPosition = chartPosition;
            block.Position.XPosition = positionX;
            block.Position.YPosition = positionY;
            // Parsed as UInt16 here, although Execute parsed the same addresses as Int32. An
            // address above 65535 therefore passes the ordering step and then throws
            // OverflowException here.
            block.BlockAddress = UInt16.Parse(addr);
            block.PrevBlockAddress = UInt16.Parse(prevaddr);
            block.ChartPartitionNumber = UInt16.Parse(chartNumber);
            block.Comment = comment;

            // Without an InputCount attribute the generic count is 0.
            if (inputcount != null)
            {
                block.GenericCount = UInt16.Parse(inputcount);
            }
            else
            {
                block.GenericCount = 0;
            }

            // Get pin of current block
            var xmlPins = xmlBlock.Elements("PIN");

            foreach (var xmlPin in xmlPins)
            {
                var pin = new Pin();
                pin.Block = block;
                pin.Context = xmlPin;
                // Pins are created after BlockType is set, since Process(Pin) rejects a block
                // without a type.
                Process(pin);
            }
        }

        /// <summary>
        /// Reads a DCB_TYPE element into a block type of a library already read in Execute and
        /// builds its pin types, all inputs first and then all outputs. For a generic type
        /// (Generic="1"), the name of the last INPUT becomes the generic pin name, and each pin
        /// type already in the map whose name starts with it is flagged generic.
        /// </summary>
        protected override void Process(DccLogic.InternalModel.InternalObjects.BlockType blockType)
        {
            if (blockType.Context == null || !(blockType.Context is XElement))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            var xmlBlockType = (XElement)blockType.Context;
            // Get name
            blockType.Name = ImportTools.GetAttribute(xmlBlockType, "Name",
                                                    true, false);
            blockType.Comment = ImportTools.GetAttribute(xmlBlockType, "Comment",
                                                    false, false);
            string libName = ImportTools.GetAttribute(xmlBlockType, "Library",
                                                    true, false);
            var usedLibraries = m_Chart.ChartContainer.MapOfUsedLibrary;
            if (!usedLibraries.ContainsKey(libName))
            {
                // A type that refers to a library not listed in the LIBRARIES section is reported
                // together with the library name.
                throw new XmlImportException(
                    SinamicsResultCode.Import_Error_NotSupportedLibrary,
                    libName);
            }
            var lib = usedLibraries[libName];
            blockType.Library = lib;
            // A type name already present in the library keeps its first definition in the map.
            if (lib != null && !lib.MapOfBlockType.ContainsKey(blockType.Name))
            {
                lib.MapOfBlockType.Add(blockType.Name, blockType);
            }

            string inputPinName = "";
            string generic;
            foreach (var xmlInput in xmlBlockType.Elements("INPUT"))
            {
                var pinType = new InternalObjects.PinType();
                pinType.Direction = "Input";
                pinType.Parent = blockType;
                pinType.Context = xmlInput;
                Process(pinType);
                // Overwritten on each pass, so after the loop it holds the name of the last input,
                // or an empty string when there is no input.
                inputPinName = pinType.Name;
            }

            generic = ImportTools.GetAttribute(xmlBlockType, "Generic",
                                            required: false, allowEmpty: false);
            if (generic != null && generic.CompareTo("1") == 0)
            {
                blockType.GenericPinName = inputPinName.Trim();
                int maxGenericNumber = ImportTools.GetAttributeInt(xmlBlockType,
                                        "InputCount",
                                        true, 0);
                // InputCount is required for generic types and becomes the highest generic count.
                blockType.MaxGenericCount = (UInt32)maxGenericNumber;
            }
            else
            {
                blockType.GenericPinName = string.Empty;
            }

            // Runs before the outputs are added, so outputs are not touched by this loop. For
            // example, with generic name "IN", pin types "IN" and "IN1" are flagged and "EN" is
            // not.
            foreach (var pinTypeName in blockType.MapOfPinType.Keys)
            {
                var curPinType = blockType.MapOfPinType[pinTypeName];
                curPinType.IsGeneric = false;
                if (!string.IsNullOrEmpty(blockType.GenericPinName) && curPinType.Name.StartsWith(blockType.GenericPinName))
                {
                    curPinType.IsGeneric = true;
                }
            }

            foreach (var xmlOutput in xmlBlockType.Elements("OUTPUT"))
            {
                var pinType = new InternalObjects.PinType();
                pinType.Direction = "Output";
                pinType.Parent = blockType;
                pinType.Context = xmlOutput;
                Process(pinType);
            }
        }

        /// <summary>
        /// Reads a LIBRARY element into a library and registers it in the container's used-library
        /// map under its full name. The library is Standard when its descriptor's library name
        /// equals "dcblib", ignoring case, and Studio otherwise. A Studio library takes its short
        /// name and version from its name.
        /// </summary>
        protected override void Process(DccLogic.InternalModel.InternalObjects.Library library)
        {
            if (library.Context == null || !(library.Context is XElement))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            var xmlLibrary = (XElement)library.Context;

            // Get RtTypeId
            string rtTypeIdStr = ImportTools.GetAttribute(xmlLibrary, "RtTypeId",
                                                    true, false);
            // The Guid constructor throws FormatException when RtTypeId is not a GUID string.
            var rtTypeId = new Guid(rtTypeIdStr);

            // Get Name, will be used to determine shortname and major/minor version in OA description
            string name = ImportTools.GetAttribute(xmlLibrary, "Name",
                                                    true, false);
            // Names with this prefix, compared without regard to case, are rejected with their own
            // result code.
            if (name.StartsWith("TPdcblib_SIMOTION_", StringComparison.OrdinalIgnoreCase))
            {
                throw new XmlImportException(
                    SinamicsResultCode.Import_Error_SimotionChart);
            }

            // Set Oa description, to verify library type
            var oaDescription = new DccOaApplicationDescriptor("", name.Substring(2), new Guid(rtTypeIdStr), 0, 0, 0, 0, 0);

            // Studio is the default; it is replaced below when the descriptor names the standard
            // library.
            library.LibraryType = "Studio";
            library.Name = name;
            library.Guid = rtTypeId;

            // The descriptor is built from the name without its first two characters; only its
            // LibraryName is used, to make this choice.
            if (oaDescription.LibraryName.Equals("dcblib",
                                                StringComparison.InvariantCultureIgnoreCase))
            {
                library.LibraryType = "Standard";
            }
            else
            {
                // Only Studio libraries get their ShortName and version from the name pattern.
                SetStudioLibNameAndVersion(library);
            }

            var listOfAvailableLibraries = this.m_Chart.ChartContainer.MapOfUsedLibrary;
            // A later LIBRARY whose name is already in the map is processed but not registered.
            if (!listOfAvailableLibraries.ContainsKey(library.Name))
            {
                listOfAvailableLibraries.Add(library.Name, library);
            }
        }

        /// <summary>
        /// Reads an INPUT or OUTPUT element of a block type into a pin type and adds it to the
        /// parent BlockType's pin map. Name, Datatype and Default are required. A pin type whose
        /// name is already in the map is not added.
        /// </summary>
        protected override void Process(InternalObjects.PinType pinType)
        {
            if (pinType.Context == null || !(pinType.Context is XElement))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }

            var xmlPintype = (XElement)pinType.Context;

            // read PinType name
            pinType.Name = ImportTools.GetAttribute(xmlPintype, "Name",
                                                        true, false);

            // read PinType comment
            pinType.Comment = ImportTools.GetAttribute(xmlPintype, "Comment",
                                                        false, false);

            // read data type
            pinType.DataType = ImportTools.GetAttribute(xmlPintype, "Datatype",
                                                        true, false);

            // Default value
            pinType.Default = ImportTools.GetAttribute(xmlPintype, "Default",
                                                        true, false);

            // check if pin type already in list of map; if not so, insert it
            if (!((BlockType)pinType.Parent).MapOfPinType.ContainsKey(pinType.Name))
            {
                ((BlockType)pinType.Parent).MapOfPinType.Add(pinType.Name, pinType);
            }
        }

        /// <summary>
        /// Reads a subchart's INPUT or OUTPUT element into a chart interface. The direction follows
        /// the element name, the value comes from Default and the data type from a numeric Datatype
        /// attribute. UDA entries may override visibility, unit, test flag and whether the
        /// interface can be parameterized. Interfaces cannot be published as parameters, so a
        /// comment starting with '@' aborts the import.
        /// </summary>
        protected override void Process(DccLogic.InternalModel.InternalObjects.ChartInterface chartInterface)
        {
            // Unchecked cast; Process(Chart) supplies the INPUT or OUTPUT element.
            var xmlInterface = (XElement)chartInterface.Context;

            chartInterface.IsInput = false;
            if (xmlInterface.Name.LocalName.Equals("INPUT"))
            {
                chartInterface.IsInput = true;
            }

            // Get name
            chartInterface.Name = ImportTools.GetAttribute(xmlInterface, "Name", true, false);

            // Get comment
            chartInterface.Comment = ImportTools.GetAttribute(xmlInterface, "Comment", false, true);

            chartInterface.Value = ImportTools.GetAttribute(xmlInterface, "Default",
                                                        true, false);

            // True by default; only an S7_param UDA entry can turn it off.
            chartInterface.IsParameterizable = true;

            if (this.IsPinCommentAParameterDefinition(chartInterface.Comment))
            {
                // The error names the interface and its chart. The chart path is parent +
                // separator + name when Context holds the parent/path pair, which Process(Chart)
                // sets before it creates interfaces.
                var chartName = chartInterface.Chart.Name;

                if (chartInterface.Chart.Context is KeyValuePair<string, string>)
                {
                    chartName = ((KeyValuePair<string, string>)chartInterface.Chart.Context).Key
                                + InternalModelConstants.s_CfcElementSeparator
                                + chartInterface.Chart.Name;
                }

                throw new XmlImportException(SinamicsResultCode.Import_Error_InterfaceCreation, chartInterface.Name, chartName);
            }

            // The attribute holds the enum's numeric value and is cast directly to IecDataType.
            chartInterface.DataType = (IecDataType)ImportTools.GetAttributeUint(
                                                                xmlInterface,
                                                                "Datatype",
                                                                true, 0);
            // UDA entries are applied after the defaults above and may override them.
            SetChartInterfaceUdaProperties(chartInterface);

            // drop the unit of D-Types
            if (chartInterface.DataType == IecDataType.SLT_D_D_TYPE)
            {
                // Set after the UDA entries, so it also clears a unit given by S7_unit.
                chartInterface.Unit = string.Empty;
            }
        }

        /// <summary>
        /// Runs the whole import for one chart container's content. The order matters: libraries
        /// before block types and blocks, run-time group settings before blocks, the root chart
        /// before subcharts, all charts before blocks and text blocks, and all blocks before
        /// connections.
        /// </summary>
        internal void Execute(string iExImportCDataXmlContent, Device device, ChartContainer chartContainer)
        {
            this.m_Device = device;

            ushort chartId;
            // Aborts with the chart limit error when the container has no free chart id; a fixed
            // text is passed as the message argument.
            if (!chartContainer.TryGetNextFreeChartId(out chartId))
            {
                throw new XmlImportException(
                    SinamicsResultCode.DCC_Import_Error_DeviceChartLimitReached,
                    "30");
            }
            // The root chart is built before parsing, so the Process overloads called for
            // libraries and block types can use m_Chart.ChartContainer.
            m_Chart = new DccLogic.InternalModel.InternalObjects.Chart
            {
                ChartContainer = chartContainer,
                IsRootChart = true,
                ChartId = chartId,
                LocalSequencePosition = 0,
            };

            // Both checks see the raw CDATA text before it is turned into XML, so rejected content
            // is never parsed.
            CheckKnowHowProtectionInCData(iExImportCDataXmlContent);

            CheckCompileInformation(iExImportCDataXmlContent);

            XElement xmlChartContainer = GetChartDataAsXElement(iExImportCDataXmlContent);

            m_Chart.Context = xmlChartContainer;

            // Library not user defined
            var libraries = xmlChartContainer.Element("LIBRARIES").Elements("LIBRARY");
            foreach (var lib in libraries)
            {
                string used = ImportTools.GetAttribute(lib, "UserLib", required: false, allowEmpty: false);
                // Any library marked UserLib="1" aborts the whole import before later libraries
                // are read.
                if (used != null && used.Equals("1"))
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_TypicalNotSupported);
                }
                var library = new InternalObjects.Library();
                library.Context = lib;
                Process(library);
            }

            // Get all Runtime Group Settings (TS assignments) that are used
            XElement runTimeGroupParamsXml = InternalModelUtilities.GetXmlContentFromCData(iExImportCDataXmlContent, InternalModelConstants.s_RuntimeGroupXmlInformationPattern);

            // collect chart used run time group settings
            var chartUsedrunTimeGroupKeys = CollectChartUsedRuntimeGroupIds(xmlChartContainer);
            // Exactly one GROUP element is accepted; zero groups, two groups, or the same GroupID
            // listed twice all throw.
            if (chartUsedrunTimeGroupKeys.Count != 1) {
               throw new XmlImportException(SinamicsResultCode.Import_Error_MultipleRuntimeGroup);
            }

            // Only VAL entries whose name carries the run-time group prefix become settings. A
            // setting is kept only when its index matches the chart's group, and a second kept
            // setting with the same RunTimeGroupId throws.
            var runTimeSettingsXmls = runTimeGroupParamsXml.Element("VALUES").Elements("VAL");
            foreach (var runTimeSettingsXml in runTimeSettingsXmls)
            {
                if (!IsRuntimeSettingsParameter(runTimeSettingsXml))
                {
                    continue;
                }

                var runTimeGroupSetting = new RunTimeGroupSetting();
                runTimeGroupSetting.Context = runTimeSettingsXml;
                runTimeGroupSetting.ChartContainer = chartContainer;
                Process(runTimeGroupSetting);
                // List<int>.Contains receives the ushort index widened to int, so index 3 matches
                // GroupID 3.
                if (chartUsedrunTimeGroupKeys.Contains(runTimeGroupSetting.RunTimeGroupIndex))
                {
                    if (chartContainer.MapOfUsedRunTimeGroupSetting.ContainsKey(runTimeGroupSetting.RunTimeGroupId))
                    {
                        throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
                    }
                    chartContainer.MapOfUsedRunTimeGroupSetting.Add(runTimeGroupSetting.RunTimeGroupId, runTimeGroupSetting);
                    // The first kept setting becomes the root chart's default.
                    if (m_Chart.DefaultRuntimeGroupSetting == null)
                    {
                        m_Chart.DefaultRuntimeGroupSetting = runTimeGroupSetting;
                    }
                }
            }

            // Process Chart
            Process(m_Chart);
            // The root chart is registered under its name before subcharts are read, so a subchart
            // whose parent path is the root name can be linked to it.
            chartContainer.ChartNameToChartMap.Add(m_Chart.Name, m_Chart);
            m_ChartPathAndChartPairs.Add(m_Chart.Name, m_Chart);

            // Process SubChart
            if (InternalModelUtilities.HasSubChart(xmlChartContainer))
            {
                // Maps each subchart's full path to its parent path, taken from the KeyValuePair
                // that Process(Chart) left in the subchart's Context.
                var chartPathAndParentPairs = new Dictionary<string, string>();
                var subCharts = xmlChartContainer.Element("SUBPLANS").Elements("SUBPLAN");
                foreach (var iCurXmlSubChart in subCharts)
                {
                    var subChart = new DccLogic.InternalModel.InternalObjects.Chart();
                    subChart.Context = iCurXmlSubChart;
                    Process(subChart);
                    var chartNameAndParentName = (KeyValuePair<string, string>)subChart.Context;
                    // Dictionary.Add and SortedList.Add throw ArgumentException when two subcharts
                    // have the same full path.
                    chartPathAndParentPairs.Add(chartNameAndParentName.Value, chartNameAndParentName.Key);
                    m_ChartPathAndChartPairs.Add(chartNameAndParentName.Value, subChart);
                }

                // Linking happens only after all subcharts are registered, so a subchart may
                // appear before its parent in the XML.
                this.BuildChartHierarchy(chartPathAndParentPairs);
            }

            // preprocess xml presentation of device templates
            var dcbTypes = xmlChartContainer.Element("DCB_TYPES").Elements("DCB_TYPE");
            foreach (XElement xmlDevtemplate in dcbTypes)
            {
                // Block types come after libraries because Process(BlockType) looks up its library
                // in the used-library map.
                var blockType = new DccLogic.InternalModel.InternalObjects.BlockType(chartContainer);
                blockType.Context = xmlDevtemplate;
                Process(blockType);
            }

            var xmlBlocks = xmlChartContainer.Element("INSTANCES");
            // Blocks are keyed by the address of their predecessor, which lets the loop below walk
            // the run order like a linked list.
            var blocks = new Dictionary<int, XElement>();
            foreach (var blk in xmlBlocks.Elements("INSTANCE"))
            {
                string prevaddr = ImportTools.GetAttribute(blk.
                                        Element("EXEC_INFO"),
                                        "PrevAddr", required: true,
                                        allowEmpty: false);

                string addr = ImportTools.GetAttribute(blk, "Addr",
                                        required: true, allowEmpty: false);

                int prevAddr = Int32.Parse(prevaddr);
                int addrKey = Int32.Parse(addr);

                // A block that names itself as predecessor starts the sequence and is stored under
                // key 0. For example, A (Addr 5, PrevAddr 5), B (Addr 7, PrevAddr 5) and C (Addr
                // 2, PrevAddr 7) give keys 0, 5 and 7, and the walk visits A, B, C.
                if (prevAddr == addrKey)
                {
                    prevAddr = 0;
                }
                // Two blocks with the same predecessor, or two start blocks, make Add throw
                // ArgumentException.
                blocks.Add(prevAddr, blk);
            }

            XElement actualBlk = null;
            var lastCheckedChart = m_Chart;
            var closedCharts = new List<DccLogic.InternalModel.InternalObjects.Chart>();
            for (int i = 0; i < blocks.Count; ++i)
            {
                // The walk starts at key 0, so a chain without a start block throws
                // KeyNotFoundException.
                if (actualBlk == null)
                {
                    actualBlk = blocks[0];
                }

                var typeInfo = InternalModelUtilities.SplitBlockName(ImportTools.GetAttribute(actualBlk, "Type",
                                                    true, allowEmpty: false));

                string blockTypeName = typeInfo.Key;
                string libName = typeInfo.Value;
                string curAddr = ImportTools.GetAttribute(actualBlk, "Addr", required: true,
                                                    allowEmpty: false);

                // The library name is not checked here; only a missing block type is reported,
                // with its name.
                if (!m_Chart.ChartContainer.MapOfUsedLibrary[libName].MapOfBlockType.ContainsKey(blockTypeName))
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_BlockTypeNotFound, blockTypeName);
                }
                var blkType = m_Chart.ChartContainer.MapOfUsedLibrary[libName].MapOfBlockType[blockTypeName];

                string parent = ImportTools.GetAttribute(actualBlk, "Parent",
                                                    required: false, allowEmpty: false);
                parent = TrimSeparatorFromBeginning(parent);

                // The block is created against the root chart, and its ParentChart is then set
                // from the Parent path.
                var block = new DccLogic.InternalModel.InternalObjects.Block(m_Chart, blkType);
                SetBlockParentChart(parent, block);
                // The name is taken relative to the parent path, as GetBlockName derives it.
                block.Name = GetBlockName(actualBlk);

                // Checked against the chart of the previous block before this block is processed,
                // so an interleaved sequence fails before the block is added to its chart's run
                // order or block map.
                IsClassicRunSequenceComplyingToTia(lastCheckedChart, closedCharts, block);
                lastCheckedChart = block.ParentChart;

                block.Context = actualBlk;
                Process(block);
                // This key, parent path plus "_" plus name, is what classic connection pointers
                // refer to.
                m_ConnectionNameAndBlockPairs.Add(parent + "_" + block.Name, block);

                // The next block is the one whose PrevAddr equals the current Addr; a broken link
                // throws KeyNotFoundException.
                if (i + 1 < blocks.Count)
                {
                    actualBlk = blocks[Int32.Parse(curAddr)];
                }
            }

            // process block connections
            var connectionXmls = xmlChartContainer.Element("CONNECTIONS");
            // Without a CONNECTIONS element the method returns here, so text blocks are not read
            // either.
            if (connectionXmls == null)
            {
                return;
            }
            foreach (var connectionXml in connectionXmls.Elements("LINK"))
            {
                var connection = new DccLogic.InternalModel.InternalObjects.Connection();
                connection.Context = connectionXml;
                Process(connection);
            }

            // process text blocks
            var textBlockXmls = xmlChartContainer.Element("TEXTBLOCKS");
            // Text blocks are read last; each one is attached to the chart found by its Parent
            // path.
            if (textBlockXmls == null)
            {
                return;
            }
            foreach (var textBlockXml in textBlockXmls.Elements("TEXTBLOCK"))
            {
                var textBlock = new DccLogic.InternalModel.InternalObjects.TextBlock();
                textBlock.Context = textBlockXml;
                Process(textBlock);
            }
        }

        /// <summary>
        /// Check if we're dealing with a valid order in the storage of the blocks: 0,1,2,3,...
        /// Calculate newly closed charts, which is important if there were errors in the following blocks
        /// </summary>
        /// <param name="lastCheckedChart"></param>
        /// <param name="closedCharts"></param>
        /// <param name="block"></param>
        /// <exception cref="XmlImportException"></exception>
        private void IsClassicRunSequenceComplyingToTia(DccLogic.InternalModel.InternalObjects.Chart lastCheckedChart, List<DccLogic.InternalModel.InternalObjects.Chart> closedCharts, DccLogic.InternalModel.InternalObjects.Block block)
        {
            // Staying in the same chart never breaks the order.
            if (lastCheckedChart.Equals(block.ParentChart))
            {
                return;
            }

            // Entering a chart that was closed, or any chart under a closed ancestor, throws with
            // the block name. The blocks of each chart, including those of its subcharts, must
            // therefore form one contiguous run.
            foreach (var curChart in GetParentChain(block.ParentChart).Values)
            {
                if (closedCharts.Contains(curChart))
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_TiaRunSequenceIncompatiblity, block.Name);
                }
            }
            // Records the charts that are left behind when moving from the previous block's chart
            // to this one.
            closedCharts.AddRange(CloseCharts(lastCheckedChart, block.ParentChart));
        }

        /// <summary>
        /// Returns the charts on the way from lastCheckedChart up to, but not including, the
        /// nearest chart shared with chart's parent chain. With root R, S and T under R, and U
        /// under S, moving from U to T returns U and S. Moving from R down to S returns nothing,
        /// since R itself is shared.
        /// </summary>
        private List<Chart> CloseCharts(Chart lastCheckedChart, Chart chart)
        {
            SortedList<int, Chart> parentChartChainLeftSide = GetParentChain(lastCheckedChart);
            SortedList<int, Chart> parentChartChainRightSide = GetParentChain(chart);
            var sectionCloseOfChart = new List<DccLogic.InternalModel.InternalObjects.Chart>();
            foreach (var rightSideChart in parentChartChainRightSide.Values)
            {
                sectionCloseOfChart.Clear();
                foreach (var leftSideChart in parentChartChainLeftSide.Values)
                {
                    if (rightSideChart.Equals(leftSideChart))
                    {
                        // The collected left-side charts all lie below the common ancestor.
                        return sectionCloseOfChart;
                    }
                    sectionCloseOfChart.Add(leftSideChart);
                }
            }
            // If the two chains share no chart, nothing is closed.
            sectionCloseOfChart.Clear();
            return sectionCloseOfChart;
        }

        /// <summary>
        /// Returns the chart and its ancestors keyed 0, 1, 2 and so on from the chart up to the
        /// root, so iterating the values goes upward.
        /// </summary>
        private SortedList<int, Chart> GetParentChain(Chart chart)
        {
            // including current one
            var parentChain = new SortedList<int, Chart>
                                {
                                    {0, chart}
                                };
            Chart parentChart = chart;
            while (parentChart.ParentChart != null)
            {
                parentChart = parentChart.ParentChart;
                parentChain.Add(parentChain.Count, parentChart);
            }
            return parentChain;
        }

        /// <summary>
        /// Matches the already set library Name. For example "TPmy.lib.10.3" gives ShortName
        /// "my.lib", MajorVersion 10 and MinorVersion 3.
        /// </summary>
        private void SetStudioLibNameAndVersion(DccLogic.InternalModel.InternalObjects.Library library)
        {
            Match versionMatch = s_StudioLibVersionRegex.Match(library.Name);
            byte major = ValueConverter.SafeGenericConvert<byte>(versionMatch.Groups["major"].Value);
            byte minor = ValueConverter.SafeGenericConvert<byte>(versionMatch.Groups["minor"].Value);
            library.MajorVersion = major;
            library.MinorVersion = minor;
            library.ShortName = versionMatch.Groups["name"].Value;
        }

        /// <summary>
        /// Resolves a connection end. A classic pointer is the prefix followed by "partner.pin".
        /// The part before the first dot is looked up as a block key (parent path + "_" + block
        /// name), and the rest as that block's pin. If no block matches, the part before the dot is
        /// taken as a chart path and the rest as an interface name. Any other text becomes a new
        /// user-defined ExternalVariable holding the whole string.
        /// </summary>
        private ConnectablePartner GetOrCreateConnectionPartner(string connectionInformation)
        {
            // if it is not a typical classic connection, it is a user-defined BICO connection,
            // which we represent as an external variable
            if (connectionInformation.StartsWith(InternalModelConstants.s_ClassicConnectionPrefix))
            {
                var connectionPointer = connectionInformation.Substring(InternalModelConstants.s_ClassicConnectionPrefix.Length);
                var pointIndex = connectionPointer.IndexOf(".");
                var pincomponent = connectionPointer.Substring(pointIndex + 1);
                var pinPartner = connectionPointer.Substring(0, pointIndex);

                // If a block matches but has no pin of that name, the chart lookup is not tried
                // and the method throws.
                if (this.m_ConnectionNameAndBlockPairs.TryGetValue(pinPartner, out Block block))
                {
                    if (block.MapOfPin.TryGetValue(pincomponent, out Pin pinAsInternalVar))
                    {
                        return pinAsInternalVar;
                    }
                }
                else
                {
                    if (this.m_ChartPathAndChartPairs.TryGetValue(pinPartner, out Chart chart)
                        && chart.Interfaces.TryGetValue(pincomponent, out ChartInterface classicChartInterface))
                    {
                        return classicChartInterface;
                    }
                }

                // Reached for any classic pointer that names neither a block pin nor a chart
                // interface.
                throw new XmlImportException(SinamicsResultCode.OperationNotSupported);
            }
            else
            {
                // A new object is created on every call, so the same text used twice gives two
                // separate external variables.
                return new ExternalVariable()
                            {
                                PartnerType = ExternalVariable.ExternalVariableType.UserDefined,
                                UserDefinedExternal = connectionInformation
                            };
            }
        }

        /// <summary>
        /// Returns the GroupID of every GROUP element in document order, duplicates included; the
        /// GroupID attribute is required.
        /// </summary>
        private List<int> CollectChartUsedRuntimeGroupIds(XElement chartXElement)
        {
            var res = new List<int>();
            var runtimesGroups = chartXElement.Element("GROUPS").Elements("GROUP");
       
            foreach (var runTimeGroup in runtimesGroups)
            {
                int id = ImportTools.GetAttributeInt(runTimeGroup, 
                                                        "GroupID",
                                                        true, 0);
                res.Add(id);
            }
            return res;
        }

        /// <summary>
        /// The Name attribute is required, so a VAL without it throws instead of being skipped.
        /// </summary>
        private bool IsRuntimeSettingsParameter(XElement xmlRTGroupSetting)
        {
            if (ImportTools.GetAttribute(
                                    xmlRTGroupSetting, 
                                    "Name",
                                    true, false).StartsWith("p21000["))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null and empty comments are not definitions; otherwise only a leading '@' counts, with
        /// no further syntax check here.
        /// </summary>
        private bool IsPinCommentAParameterDefinition(string pinComment)
        {
            if (String.IsNullOrEmpty(pinComment))
            {
                return false;
            }
            else if (pinComment.StartsWith("@"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a control unit drive object named CUName to the device. If DOName equals CUName
        /// (compared case-sensitively), the chart uses the device's ControlUnit. Otherwise a
        /// separate motor-type drive object named DOName is created, added to the device and used.
        /// </summary>
        private void GetChartCUAndDriveObject(XElement chartXml, Chart chart)
        {
            string cuName = ImportTools.GetAttribute(chartXml, "CUName", true, false);
            string doName = ImportTools.GetAttribute(chartXml, "DOName", true, false);
            var cuIndex = (int)DriveType.ControlUnit;
            var cu = new DccLogic.InternalModel.InternalObjects.DriveObject(cuIndex, this.m_Device);
            cu.Name = cuName;
            m_Device.AddDriveObject(cu);
            if (cuName.Equals(doName))
            {
                chart.ChartContainer.DriveObject = this.m_Device.ControlUnit;
            }
            else
            {
                var doIndex = (int)DriveType.Motor;
                var driveObject = new DccLogic.InternalModel.InternalObjects.DriveObject(doIndex, this.m_Device);
                driveObject.Name = doName;
                chart.ChartContainer.DriveObject = driveObject;
                m_Device.AddDriveObject(driveObject);
            }
        }

        /// <summary>
        /// X and Y are optional and default to -1. CHART is read twice: once as text into
        /// ChartPosition and once parsed as the partition number, where text that is not numeric
        /// throws FormatException.
        /// </summary>
        private void GetPositionOfSubChart(XElement chartXml, Chart chart)
        {
            // Get a position property from xml subplan
            var position = chartXml.Element("POSITION");

            chart.Position.XPosition = ImportTools.GetAttributeInt(position, "X",
                                                    required: false, defaultValue: -1);
            chart.Position.YPosition = ImportTools.GetAttributeInt(position, "Y",
                                                    required: false, defaultValue: -1);
            chart.ChartPosition = ImportTools.GetAttribute(
                                                    position, "CHART",
                                                    required: true, allowEmpty: false);

            string partitionNumber = ImportTools.GetAttribute(position, "CHART",
                required: true, allowEmpty: false);
            chart.ChartPartitionNumber = UInt16.Parse(partitionNumber);
        }

        /// <summary>
        /// Derives the short name by removing the parent path from the full name. For example, Name
        /// "_Main_Ctrl" and Parent "_Main" become "Main_Ctrl" and "Main"; removing four characters
        /// leaves "_Ctrl", and the final trim gives "Ctrl". Only the parent's length is removed, so
        /// the full name is expected to begin with the parent path.
        /// </summary>
        private void GetSubChartNameAndSetContext(XElement chartXml, Chart chart)
        {
            string name = ImportTools.GetAttribute(chartXml, "Name",
                                                    required: true, allowEmpty: false);
            string parent = ImportTools.GetAttribute(chartXml, "Parent",
                                                     required: false, allowEmpty: false);

            parent = TrimSeparatorFromBeginning(parent);
            name = TrimSeparatorFromBeginning(name);
            chart.Name = name.Substring(parent.Length);
            chart.Name = TrimSeparatorFromBeginning(chart.Name);

            // set parent and absolute name pairs for later parent resolution
            chart.Context = new KeyValuePair<string, string>(parent, name);
        }

        /// <summary>
        /// Sets each subchart's ParentChart and adds the subchart to its parent's name map. An
        /// unknown parent or child path throws the chart creation error.
        /// </summary>
        private void BuildChartHierarchy(Dictionary<string, string> chartPathAndParentPaths)
        {
            foreach (var chartPathAndParentPath in chartPathAndParentPaths)
            {
                if (!m_ChartPathAndChartPairs.TryGetValue(chartPathAndParentPath.Value, out DccLogic.InternalModel.InternalObjects.Chart parentChart))
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_ChartCreation);
                }
                if (!m_ChartPathAndChartPairs.TryGetValue(chartPathAndParentPath.Key, out DccLogic.InternalModel.InternalObjects.Chart activeChart))
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_ChartCreation);
                }
                activeChart.ParentChart = parentChart;
                // The child is listed in its parent's map under its short name, not its full path.
                parentChart.ChartNameToChartMap.Add(activeChart.Name, activeChart);
            }
        }

        /// <summary>
        /// Finds the block's chart by its trimmed Parent path. A block whose path matches neither
        /// the root name nor a subchart path aborts the import with the format error.
        /// </summary>
        private void SetBlockParentChart(string parentNamePath, DccLogic.InternalModel.InternalObjects.Block block)
        {
            DccLogic.InternalModel.InternalObjects.Chart chart = null;
            if (!m_ChartPathAndChartPairs.TryGetValue(parentNamePath, out chart))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_ProblemInClassicImportFormat);
            }

            block.ParentChart = chart;
        }

        /// <summary>
        /// Appends the block to its chart's OrderedStatements at the next free position. Before
        /// that, the first block of a chart gives the chart itself a slot in its parent. For
        /// example, root block A takes position 0 in the root; the first block of subchart S makes
        /// S take position 1 in the root, and the block takes position 0 in S.
        /// </summary>
        private void InsertBlockIntoTheControlSequence(DccLogic.InternalModel.InternalObjects.Block block)
        {
            Chart curChart = block.ParentChart;
            SetRecursiveSubchartOrderStatement(curChart);
            block.LocalSequencePosition = curChart.OrderedStatements.Count;
            curChart.OrderedStatements.Add(block.LocalSequencePosition, block);
        }

        /// <summary>
        /// The recursion goes up first, so an ancestor gets its slot in its own parent before the
        /// child is appended to it. A root chart never gets a slot, and a chart with a non-negative
        /// LocalSequencePosition already has one.
        /// </summary>
        private void SetRecursiveSubchartOrderStatement(Chart actualChart)
        {
            if (actualChart.IsRootChart)
            {
                return;
            }

            if (actualChart.LocalSequencePosition >= 0)
            {
                return;
            }

            Chart parent = actualChart.ParentChart;
            SetRecursiveSubchartOrderStatement(parent);

            actualChart.LocalSequencePosition = parent.OrderedStatements.Count;
            parent.OrderedStatements.Add(actualChart.LocalSequencePosition, actualChart);
        }

        /// <summary>
        /// Removes at most one leading underscore, so "__A" becomes "_A"; the argument must not be
        /// null.
        /// </summary>
        private string TrimSeparatorFromBeginning(string str)
        {
            if (str.StartsWith("_")) {
                return str.Substring("_".Length);
            }
            return str;
        }

        /// <summary>
        /// Uses the same scheme as for subchart names. For example, Name "_Main_Sub_Add1" under
        /// Parent "_Main_Sub" becomes "Main_Sub_Add1"; cutting the 8 characters of "Main_Sub"
        /// leaves "_Add1", which is trimmed to "Add1".
        /// </summary>
        private string GetBlockName(XElement xmlBlock)
        {
            string parent = ImportTools.GetAttribute(xmlBlock, "Parent",
                                                     required: true, allowEmpty: false);
            parent = TrimSeparatorFromBeginning(parent);
            string name = ImportTools.GetAttribute(xmlBlock, "Name",
                                                     required: true, allowEmpty: false);
            name = TrimSeparatorFromBeginning(name);
            return TrimSeparatorFromBeginning(name.Substring(parent.Length));
        }

        /// <summary>
        /// Applies the UDA entries of an interface. Unknown keys are ignored, and for a key listed
        /// twice the last value wins. Without a UDALIST element nothing changes.
        /// </summary>
        private void SetChartInterfaceUdaProperties(ChartInterface chartInterface)
        {
            var xmlInterface = (XElement)chartInterface.Context;
            var udaList = xmlInterface.Element("UDALIST");
            if (udaList == null)
            {
                return;
            }
            foreach (var udaXml in udaList.Elements("UDA"))
            {
                switch (ImportTools.GetAttribute(udaXml, "Key", true, false))
                {
                    case "S7_visible":
                        // The value is inverted because the model stores invisibility rather than
                        // visibility.
                        chartInterface.IsInvisible = !ImportTools.GetAttributeBool(udaXml,
                            "Value",
                            true, false);
                        break;
                    case "S7_unit":
                        // An empty unit is allowed, and surrounding whitespace is trimmed.
                        chartInterface.Unit =
                            ImportTools.GetAttribute(udaXml, "Value", true, true).Trim();
                        break;
                    case "S7_dynamic":
                        chartInterface.ForTest = ImportTools.GetAttributeBool(udaXml,
                            "Value",
                            true, false);
                        break;
                    case "S7_param":
                        chartInterface.IsParameterizable = ImportTools.GetAttributeBool(udaXml,
                            "Value", true, false);
                        break;
                }
            }
        }

        /// <summary>
        /// Without a Root path, the link is a single connection from source to sink. With one, the
        /// path is split at commas into a partner chain, and each neighbouring pair becomes a
        /// connection, so a chain of n partners gives n - 1 connections.
        /// </summary>
        private List<InternalObjects.Connection> ExpandConnectionPath(string betweenConnectionPath, ConnectablePartner fromPartner, ConnectablePartner toPartner)
        {
            var res = new List<InternalObjects.Connection>();
            string[] values = betweenConnectionPath?.Split(',');
            if (values == null)
            {
                res.Add(new InternalObjects.Connection() { From = fromPartner, To = toPartner });
            }
            else
            {
                // ignore outter chart because we Sinamics charts can only exists on device level
                List<ConnectablePartner> connPartners = BuildChartInterfaceConnectionPath(fromPartner, toPartner, values);
                // Zip pairs each partner with the next one: P, I1, I2, Q yields P to I1, I1 to I2
                // and I2 to Q.
                res = new List<InternalObjects.Connection>(connPartners.Zip(connPartners.Skip(1), (from, to) => new InternalObjects.Connection() { From = from, To = to }));
            }
            return res;
        }

        /// <summary>
        /// Builds the ordered partner chain for a Root path. Entries starting with "_device\\" are
        /// not chained; the first and last of them are remembered, and the other entries are
        /// resolved in order. When the sink is a Pin, it is appended, and the chain starts at the
        /// last device entry if there was one, otherwise at the source. Otherwise the chain starts
        /// at the source and ends at the first device entry if there was one, otherwise at the
        /// sink.
        /// </summary>
        private List<ConnectablePartner> BuildChartInterfaceConnectionPath(ConnectablePartner fromPartner, ConnectablePartner toPartner, string[] chartinterfaceElements)
        {
            var res = new List<ConnectablePartner>();

            string chartInterfacePathBeginning = null;
            string chartInterfacePathEnd = null;

            foreach (var chartInterfacePath in chartinterfaceElements)
            {
                if (chartInterfacePath.StartsWith("_device\\"))
                {
                    if (chartInterfacePathBeginning == null)
                    {
                        chartInterfacePathBeginning = chartInterfacePath;
                    }
                    chartInterfacePathEnd = chartInterfacePath;
                    continue;
                }

                var unwrappedPartner = GetOrCreateConnectionPartner(chartInterfacePath);
                res.Add(unwrappedPartner);
            }

            // For example, entries "A,_device\\D,B" with a Pin sink give the chain: the partner of
            // "_device\\D", then A, B and the sink.
            if (toPartner is Pin)
            {
                res.Add(toPartner);
                if (chartInterfacePathEnd != null)
                {
                    // The device entry is resolved like any connection end and takes the source's
                    // place at the start of the chain.
                    var newStartPoint = this.GetOrCreateConnectionPartner(chartInterfacePathEnd);
                    res.Insert(0, newStartPoint);
                }
                else
                {
                    res.Insert(0, fromPartner);
                }
            }
            else
            {
                res.Insert(0, fromPartner);
                if (chartInterfacePathBeginning != null)
                {
                    var newEndPoint = this.GetOrCreateConnectionPartner(chartInterfacePathBeginning);
                    res.Add(newEndPoint);
                }
                else
                {
                    res.Add(toPartner);
                }
            }

            return res;
        }

        /// <summary>
        /// Only a BOOL pin makes the external variable a binector; for other pin types its
        /// BicoConnectionType is left unchanged.
        /// </summary>
        private static void SetBicoConnectionTypeIfExtvar(ConnectablePartner source, ConnectablePartner sink)
        {
            if (TryCastPartnersToExtvarAndPin(source, sink, out ExternalVariable extVar, out Pin pin)
                && pin.PinType.IecDataType == IecDataType.BOOL)
            {
                extVar.BicoConnectionType = BicoConnectionType.BINNECTION;
            }
        }

        /// <summary>
        /// Accepts the two partners in either order and returns true only when one is an
        /// ExternalVariable and the other a Pin; otherwise both outputs are null.
        /// </summary>
        private static bool TryCastPartnersToExtvarAndPin(ConnectablePartner partner1, ConnectablePartner partner2, out ExternalVariable extVar, out Pin pin)
        {
            var partner1AsPin = partner1 as Pin;
            var partner2AsPin = partner2 as Pin;
            var partner1AsExtVar = partner1 as ExternalVariable;
            var partner2AsExtVar = partner2 as ExternalVariable;
            if (partner1AsExtVar != null && partner2AsPin != null)
            {
                extVar = partner1AsExtVar;
                pin = partner2AsPin;
                return true;
            }
            else if (partner1AsPin != null && partner2AsExtVar != null)
            {
                pin = partner1AsPin;
                extVar = partner2AsExtVar;
                return true;
            }
            pin = null;
            extVar = null;
            return false;
        }
    }
}
