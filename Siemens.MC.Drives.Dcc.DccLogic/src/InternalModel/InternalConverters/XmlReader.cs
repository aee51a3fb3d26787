/*
 * Builds the internal chart model from an imported XML document. Execute reads run-time group
 * settings, block libraries and drive objects from CommonData, then the chart container with its
 * charts, then parameters and finally connections; each step relies on objects created by the
 * earlier ones. Each Process override fills one model object from the XElement in its Context and
 * creates and recurses into child objects, so a chart pulls in its interfaces, blocks with their
 * pins, nested charts and text blocks. Connection ends and published parameter partners are
 * resolved by path to existing pins or chart interfaces; anything not found becomes an
 * ExternalVariable. Know-how-protected charts also load encryption data and files from the
 * temporary folder, and while one is read it is kept in a field so BICO references inside it can
 * be matched against its own parameters.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalProperties;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    /// <summary>
    /// Execute sets the device, target drive object, container and temp folder fields at its start,
    /// and the Process overrides and helpers read them later. Process methods that resolve partners
    /// or read files therefore depend on Execute having run on the same instance, and each new
    /// Execute call overwrites these fields.
    /// </summary>
    internal class XmlReader: InternalObjectProcessor
    {
        /*##################################################################
         * # constants
         * ##################################################################*/
        private static readonly XNamespace s_DcbNamespace = XNamespace.Get("http://www.siemens.com/NS/SIMOTION/DCC/LIB");
        /// <summary>
        /// Qualified name of the block type elements that Process(Library) enumerates inside each
        /// library element.
        /// </summary>
        private static readonly XName s_DcbType = s_DcbNamespace + "DCB_TYPE";

        /*##################################################################
         * # private member variables
         * ##################################################################*/
        private Device m_Device;
        /// <summary>
        /// Drive object the import targets. Its id and name become the drive object of BICO
        /// references that resolve to the local object, and its id is the reference point for
        /// name-based resolution.
        /// </summary>
        private UDriveObject m_ActualDriveObject;
        /// <summary>
        /// Container created by Execute; the lookups for connection ends and published parameter
        /// partners search its charts.
        /// </summary>
        private ChartContainer m_ChartContainer;
        /// <summary>
        /// Folder holding files that come with the XML. Protected-chart binaries are read from its
        /// Charts subfolder and YDB files from the folder itself.
        /// </summary>
        private string m_TempPathFolder;
        /// <summary>
        /// Set at construction. True maps the imported drive object ids of BICO references through
        /// the device by name; false uses the imported id directly.
        /// </summary>
        private readonly bool m_ResolveDOsByName;
        /// <summary>
        /// Non-null only while Process(KnowHowProtectedChart) runs. IsExtvarVirtualInTheKhpChart
        /// consults it to decide whether a reference points at that chart's own parameters.
        /// </summary>
        private KnowHowProtectedChart m_KhpChartBeingProcessed;

        /*##################################################################
         * # public methods
         * ##################################################################*/

        public XmlReader(bool resolveDOsByName = true)
        {
            // Defaults to true, so callers passing no argument get name-based drive object
            // resolution.
            m_ResolveDOsByName = resolveDOsByName;
        }

        #region override InternalObjectProcessor

        /// <summary>
        /// Fills a normal chart from its XML and recursively builds its content. The caller must
        /// set ChartContainer and Context beforehand, and ParentChart for non-root charts, because
        /// this method reads them.
        /// </summary>
        protected override void Process(Chart chart)
        {
            XElement chartElement = chart.Context as XElement;
            // A chart without an XElement context is left untouched.
            if (chartElement == null)
            {
                return;
            }

            // name, comment, author, version and rootChart
            GetChartAttributes(chart, chartElement);

            // Root charts take position 0 and are registered by name in the container. Non-root
            // charts are entered into their parent's statements here and into the parent's chart
            // map after this method returns.
            if (chart.IsRootChart) // root chart
            {
                chart.LocalSequencePosition = 0;
                SetRootChart(chart, chartElement);
                chart.ChartContainer.ChartNameToChartMap.Add(chart.Name, chart);
            }
            else // common chart
            {
                Chart parentChart = chart.ParentChart;
                // The position is the parent's current statement count, so blocks and nested
                // charts share one numbering in document order: a block, a chart and another block
                // under the same parent get 0, 1 and 2.
                chart.LocalSequencePosition = parentChart.OrderedStatements.Count;
                parentChart.OrderedStatements.Add(chart.LocalSequencePosition, chart);

                // position
                XElement locationElement = chartElement.Element("Location");
                // Nested charts require X, Y, Width and Height, while PartitionId defaults to 1
                // when absent.
                chart.Position.XPosition = ImportTools.GetAttributeInt(locationElement, "X", true);
                chart.Position.YPosition = ImportTools.GetAttributeInt(locationElement, "Y", true);
                chart.PartitionId = ImportTools.GetAttributeByte(locationElement, "PartitionId", false, 1);

                //size
                XElement sizeElement = chartElement.Element("Size");
                int width = ImportTools.GetAttributeInt(sizeElement, "Width", true);
                int height = ImportTools.GetAttributeInt(sizeElement, "Height", true);
                chart.Size = new Size(width, height);
            }

            // ChartLayout
            XElement chartLayoutElement = chartElement.Element("ChartLayout");
            chart.ChartLayout = CreateChartLayout(chartLayoutElement);

            // ChartInterface
            XElement interfacesElement = chartElement.Element("ChartInterfaces");
            if (interfacesElement != null)
            {
                // Interfaces are read before blocks and nested charts and are keyed by name on the
                // chart; GetInterfaceConnectionPartner later finds them through this map.
                foreach (XElement chartInterfaceElement in interfacesElement.Elements("ChartInterface"))
                {
                    ChartInterface chartInterface = new ChartInterface();
                    chartInterface.Context = chartInterfaceElement;
                    chartInterface.Chart = chart;
                    Process(chartInterface);
                    chart.Interfaces.Add(chartInterface.Name, chartInterface);
                }
            }

            // character blocks or inner charts
            XElement orderedStatementsElement = chartElement.Element("OrderedStatements");
            if (orderedStatementsElement != null)
            {
                // Only children named Block or Chart are handled; any other element under
                // OrderedStatements is ignored.
                foreach (XElement element in orderedStatementsElement.Elements())
                {
                    if (element.Name.LocalName.Equals("Block"))
                    {
                        // find block type
                        string blockId = ImportTools.GetAttribute(element, "Type", required: true);
                        // Block types come from the libraries that Execute loads before the
                        // charts, so a Type id naming no loaded block type aborts the import with
                        // BlockTypeNotFound.
                        BlockType blockType = chart.ChartContainer.GetBlockType(blockId);
                        if (blockType == null)
                        {
                            throw new XmlImportException(SinamicsResultCode.Import_Error_BlockTypeNotFound, blockId);
                        }
                        // ParentChart is set before Process(block) because that method reads the
                        // parent's statement count and its run-time group settings.
                        Block block = new Block(chart, blockType);
                        block.Context = element;
                        block.ParentChart = chart;
                        Process(block);
                        chart.MapOfBlock.Add(block.Name, block);
                    }
                    else if (element.Name.LocalName.Equals("Chart"))
                    {
                        // The nested chart shares this chart's container and is processed
                        // recursively before it is added to this chart's map, so deeper levels are
                        // complete first.
                        Chart subchart = new Chart();
                        subchart.ChartContainer = chart.ChartContainer;
                        subchart.ParentChart = chart;
                        subchart.Context = element;
                        this.Process(subchart);
                        chart.ChartNameToChartMap.Add(subchart.Name, subchart);
                    }
                }
            }

            // TextBlocks
            XElement textBlocksElement = chartElement.Element("TextBlocks");
            if (textBlocksElement != null)
            {
                // Text blocks are read last and appended in document order; each one's default Id
                // depends on how many text blocks the root chart reports at that moment.
                foreach (XElement textBlockElement in textBlocksElement.Elements("TextBlock"))
                {
                    TextBlock textBlock = new TextBlock();
                    textBlock.Context = textBlockElement;
                    textBlock.Chart = chart;
                    Process(textBlock);
                    chart.ListOfTextBlock.Add(textBlock);
                }
            }
        }

        /// <summary>
        /// Reads a know-how-protected chart. Unlike a normal chart, it reads no blocks, nested
        /// charts or text blocks here, only attributes, layout and the ProtectedChartData section.
        /// </summary>
        protected override void Process(KnowHowProtectedChart protectedChart)
        {
            // currently processed khpChart
            m_KhpChartBeingProcessed = protectedChart;

            try
            {
                // content of khpchart.xml
                var chartElement = protectedChart.Context as XElement;
                if (chartElement == null)
                {
                    return;
                }

                // name, Comment, Author, Version and rootChart
                GetChartAttributes(protectedChart, chartElement);

                // Only a root protected chart gets position 0 and a container registration; a
                // non-root one gets neither here.
                if (protectedChart.IsRootChart) // root chart
                {
                    protectedChart.LocalSequencePosition = 0;
                    SetRootChart(protectedChart, chartElement);
                    protectedChart.ChartContainer.ChartNameToChartMap.Add(protectedChart.Name, protectedChart);
                }

                // ChartLayout
                var chartLayoutElement = chartElement.Element("ChartLayout");
                protectedChart.ChartLayout = CreateChartLayout(chartLayoutElement);

                // ProtectedChartData
                var protectedChartElement = chartElement.Element("ProtectedChartData");
                // Without ProtectedChartData the chart keeps only its attributes and layout.
                if (protectedChartElement == null)
                {
                    return;
                }

                // Libraries come first. Then comes the encryption data, whose Salt GetYdbFiles
                // uses to decode the YDB files, so GetEncryptionData must stay before GetYdbFiles.
                GetLibraries(protectedChart, protectedChartElement);

                GetEncryptionData(protectedChart, protectedChartElement);

                GetNVRamHashData(protectedChart, protectedChartElement);

                GetYdbFiles(protectedChart, protectedChartElement);

                // Parameters must be loaded before connections, because
                // IsExtvarVirtualInTheKhpChart matches KhpBicoReference ends against
                // MapOfUsedParameters.
                GetParameters(protectedChart, protectedChartElement);

                GetConnections(protectedChart, protectedChartElement);
            }
            finally
            {
                // this must always be reset to null
                m_KhpChartBeingProcessed = null;
            }
        }

        /// <summary>
        /// Reads one PIN element of a block type. Process(BlockType) sets Parent and Context before
        /// calling it.
        /// </summary>
        protected override void Process(PinType pinType)
        {
            // content of one pintype element (only StructDCB.xml)
            var pinTypeElement = pinType.Context as XElement;
            pinType.Name = ImportTools.GetAttribute(pinTypeElement, "Name", required: true);
            pinType.DataType = ImportTools.GetAttribute(pinTypeElement, "DataType", required: true);
            pinType.Direction = "Input";
            // A Direction of 0 means input, and any other number, such as 1, gives Output.
            if (ImportTools.GetAttributeInt(pinTypeElement, "Direction", required: true) != 0)
            {
                pinType.Direction = "Output";
            }
            pinType.IsGeneric = false;
            // A non-empty GenericCFC marks the pin as generic and replaces its name, so several
            // generic PIN elements can share one name that Process(BlockType) collapses into one
            // entry.
            var genericCFC = ImportTools.GetAttribute(pinTypeElement, "GenericCFC");
            if (!string.IsNullOrEmpty(genericCFC))
            {
                pinType.IsGeneric = true;
                pinType.Name = genericCFC;
            }
            // ValidValues is looked up in the PIN element's own namespace because library elements
            // are namespaced; the default value comes from its DefaultValue attribute.
            var validValues = pinTypeElement.Element(pinTypeElement.Name.Namespace + "ValidValues");
            pinType.Default = ImportTools.GetAttribute(validValues, "DefaultValue", required: true);
        }

        /// <summary>
        /// Fills a block. ParentChart must already be set, since the block's position and run-time
        /// group come from the parent chart and its container.
        /// </summary>
        protected override void Process(Block block)
        {
            // content of one block element
            var blockElement = block.Context as XElement;
            block.Name = ImportTools.GetAttribute(blockElement, "Name", true);
            block.Comment = ImportTools.GetAttribute(blockElement, "Comment", allowEmpty: true);
            block.GenericCount = ImportTools.GetAttributeInt(blockElement, "GenericCount", required: true);
            block.BlockAddress = ImportTools.GetAttributeUshort(blockElement, "Addr", required: true);

            var chart = block.ParentChart;
            // Same numbering as nested charts: the block takes the parent's current statement
            // count as its position.
            block.LocalSequencePosition = chart.OrderedStatements.Count;
            chart.OrderedStatements.Add(block.LocalSequencePosition, block);

            var runTimeId = ImportTools.GetAttribute(blockElement, "RunTimeGroupId", true);
            // The string attribute is matched against the keys Execute stored from each setting's
            // RunTimeGroupId; for root charts the fallback default is assigned by SetRootChart.
            if (block.ParentChart.ChartContainer.MapOfUsedRunTimeGroupSetting.ContainsKey(runTimeId))
            {
                block.RunTimeGroupSetting = block.ParentChart.ChartContainer.MapOfUsedRunTimeGroupSetting[runTimeId];
            }
            else // if the Block doesn't have a special RuntimeGroup than take the Default Runtime Group of the chart
            {
                block.RunTimeGroupSetting = block.ParentChart.DefaultRuntimeGroupSetting;
            }

            // Position
            XElement locationElement = blockElement.Element("Location");
            block.Position = new Position();
            // Unlike charts and text blocks, block position and size are optional and default to
            // -1 each, so a block without Location gets (-1, -1); PartitionId defaults to 1.
            block.Position.XPosition = ImportTools.GetAttributeInt(locationElement, "X", false, -1);
            block.Position.YPosition = ImportTools.GetAttributeInt(locationElement, "Y", false, -1);
            block.PartitionId = ImportTools.GetAttributeByte(locationElement, "PartitionId", false, 1);

            //size
            XElement sizeElement = blockElement.Element("Size");
            var width = ImportTools.GetAttributeInt(sizeElement, "Width", false, -1);
            var height = ImportTools.GetAttributeInt(sizeElement, "Height", false, -1);
            block.Size = new Size(width, height);

            // Pins
            XElement pinsElement = blockElement.Element("Pins");
            if (pinsElement != null)
            {
                // Each Pin element becomes a Pin linked back to this block and keyed by name,
                // which is how GetPinConnectionPartner finds it later.
                foreach (XElement pinElement in pinsElement.Elements("Pin"))
                {
                    Pin pin = new Pin();
                    pin.Context = pinElement;
                    pin.Block = block;
                    Process(pin);
                    block.MapOfPin.Add(pin.Name, pin);
                }
            }
        }

        /// <summary>
        /// Reads a top-level parameter and links it to the pins it publishes. Execute runs this
        /// after all charts are built, because the partner pins must already exist.
        /// </summary>
        protected override void Process(Parameter parameter)
        {
            XElement parameterElement = parameter.Context as XElement;
            if (parameterElement == null)
            {
                return;
            }
            // read common values from parameters of xml
            GetParameterAttributes(parameter, parameterElement);

            // read PublishedPartners within of Parameter
            XElement publising = parameterElement.Element("PublishedPartners");
            if (publising != null)
            {
                foreach (XElement partnerElem in publising.Elements("Partner"))
                {
                    string type = ImportTools.GetAttribute(partnerElem, "PartnerType", true);
                    // Only PartnerType Pin is accepted; any other type aborts with a general
                    // import error.
                    if (!type.Equals("Pin"))
                    {
                        throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
                    }
                    var chartPath = ImportTools.GetAttribute(partnerElem, "ChartPath", true);
                    var blockName = ImportTools.GetAttribute(partnerElem, "BlockName", true);
                    var pinName = ImportTools.GetAttribute(partnerElem, "Pin", true);

                    // GetPinConnectionPartner returns an ExternalVariable when the chart, block or
                    // pin is not found, so any unresolved path lands in the else branch and fails
                    // the import.
                    ConnectablePartner partner = GetPinConnectionPartner(m_ChartContainer, chartPath, blockName, pinName);
                    var pin = partner as Pin;
                    if (pin != null)
                    {
                        parameter.PublishedPinsAndInterfaces.Add(partner);
                        // The link runs both ways: the parameter lists the pin and the pin points
                        // back to the parameter.
                        pin.Parameter = parameter;
                    }
                    else // its forbidden to have externel variables as partner of parameter
                    {
                        throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
                    }
                }
            }
        }

        /// <summary>
        /// Reads a protected-chart parameter. Every attribute is read into a local first and only
        /// then assigned, so if any read or conversion throws, nothing on the parameter has been
        /// set.
        /// </summary>
        protected override void Process(KnowHowProtectedParameter parameter)
        {
            var parameterElement = parameter.Context as XElement;

            ushort parameterNumber = ImportTools.GetAttributeUshort(parameterElement, "ParameterNumber", required: true);
            string parameterText = ImportTools.GetAttribute(parameterElement, "ParameterText", required: true, allowEmpty: true);
            string dataType = ImportTools.GetAttribute(parameterElement, "DataType", required: true);
            string displayType = ImportTools.GetAttribute(parameterElement, "DisplayType", required: true);
            sbyte acxDecimalPlaces = ImportTools.GetAttributeSByte(parameterElement, "DecimalPlaces", required: true);
            bool isInput = ImportTools.GetAttributeBool(parameterElement, "IsInput", true, true);
            string bicoInputTypeString = ImportTools.GetAttribute(parameterElement, "BicoInputType", required: true);
            string bicoOutputFlagsString = ImportTools.GetAttribute(parameterElement, "BicoOutputFlags", required: true);
            string defaultValue = ImportTools.GetAttribute(parameterElement, "DefaultValue", required: true);
            string min = ImportTools.GetAttribute(parameterElement, "MinValue", required: true);
            string max = ImportTools.GetAttribute(parameterElement, "MaxValue", required: true);
            // UsedBitsMask is read as a nullable value and is not required.
            uint? usedBitsMask = ImportTools.GetAttributeUintOrNull(parameterElement, "UsedBitsMask", required: false);
            string unit = ImportTools.GetAttribute(parameterElement, "UnitText", required: true, allowEmpty: true);
            bool traceable = ImportTools.GetAttributeBool(parameterElement, "Traceable", true, true);
            byte driveAccessLevel = ImportTools.GetAttributeByte(parameterElement, "DriveAccessLevel", required: true);
            string value = ImportTools.GetAttribute(parameterElement, "Value", required: true);

            // The BICO strings are turned into enum values by StringToDataTypeValueConverter
            // before any field is set.
            BicoInputType bicoInputType = StringToDataTypeValueConverter.StringToBicoInputType(bicoInputTypeString);
            BicoOutputFlags bicoOutputFlags = StringToDataTypeValueConverter.StringToBicoOutputFlags(bicoOutputFlagsString);

            parameter.ParameterNumber = parameterNumber;
            parameter.ParameterText = parameterText;
            parameter.DataType = dataType;
            parameter.DisplayType = displayType;
            parameter.AcxDecimalPlaces = acxDecimalPlaces;
            parameter.IsInput = isInput;
            parameter.BicoInputType = bicoInputType;
            parameter.BicoOutputFlags = bicoOutputFlags;
            parameter.DefaultValue = defaultValue;
            parameter.Min = min;
            parameter.Max = max;
            parameter.UsedBitsMask = usedBitsMask;
            parameter.Unit = unit;
            parameter.Traceable = traceable;
            parameter.DriveAccesLevel = driveAccessLevel;
            parameter.Value = value;
        }

        /// <summary>
        /// Reads one run-time group setting; Execute keys the result by RunTimeGroupId, which root
        /// charts and blocks later look up.
        /// </summary>
        protected override void Process(RunTimeGroupSetting runTimeGroupSetting)
        {
            // content of one runTimeGroupSetting element
            var runTimeGroupSettingElement = runTimeGroupSetting.Context as XElement;
            if (runTimeGroupSettingElement == null)
            {
                return;
            }
            runTimeGroupSetting.Name = ImportTools.GetAttribute(runTimeGroupSettingElement, "Name", required: true);

            // TaskId and RunTimeGroupIndex use attribute names from InternalModelXmlConstants. The
            // task id is read as int and cast to ushort, and AssignedTimeSliceId is cast to short.
            runTimeGroupSetting.Id = (ushort)ImportTools.GetAttributeInt(runTimeGroupSettingElement, InternalModelXmlConstants.s_TaskId, required: true);
            runTimeGroupSetting.RunTimeGroupIndex = ImportTools.GetAttributeInt(runTimeGroupSettingElement, InternalModelXmlConstants.s_RunTimeGroupIndex, required: true);

            runTimeGroupSetting.AssignedTimeSliceId = (short)ImportTools.GetAttributeInt(runTimeGroupSettingElement, "AssignedTimeSliceId", required: true);
        }

        /// <summary>
        /// Resolves the sink end of a connection. PrepareConnectionOfSource has already set From to
        /// the shared source and Context to one Sink element; the sink is resolved with isInput
        /// true, while sources use false.
        /// </summary>
        protected override void Process(Connection connection)
        {
            // to value (sink)
            XElement sourceElement = connection.Context as XElement;
            ConnectablePartner source = GetConnectionPartner(sourceElement, m_ChartContainer, true);

            // The variable named source holds the sink partner. When one end is an
            // ExternalVariable and the other a Pin of DCC type INTEGER32, the external variable is
            // marked as a binector connection. One source object serves every sink of a Connection
            // element, so marking it affects all of them.
            SetBicoConnectionTypeIfExtvar(connection.From, source);

            connection.To = source;
        }

        /// <summary>
        /// Reads a pin's attributes into the Pin that Process(Block) created and linked to its
        /// block.
        /// </summary>
        protected override void Process(Pin pin)
        {
            XElement pinElement = pin.Context as XElement;
            if (pinElement == null)
            {
                return;
            }

            // name, comment, forTest, Value, unit, min and max using ImportTools.GetAttribute
            pin.Name = ImportTools.GetAttribute(pinElement, "Name", required: true);
            pin.Comment = ImportTools.GetAttribute(pinElement, "Comment", allowEmpty: true);
            pin.IsForTest = ImportTools.GetAttributeBool(pinElement, "ForTest", required: true);
            pin.PinValue = ImportTools.GetAttribute(pinElement, "Value");
            pin.Unit = ImportTools.GetAttribute(pinElement, "Unit", allowEmpty: true);
            pin.Min = ImportTools.GetAttribute(pinElement, "Min", required: true);
            pin.Max = ImportTools.GetAttribute(pinElement, "Max", required: true);
            // PinState uses Enum.Parse, which throws ArgumentException for a name that is not a
            // PinState member, unlike the TryParse fallbacks used for the layout enums.
            pin.PinState = (PinState)Enum.Parse(typeof(PinState), ImportTools.GetAttribute(pinElement, "PinState", required: true));
            pin.IsInvisible = ImportTools.GetAttributeBool(pinElement, "IsInvisible", required: true);
        }

        /// <summary>
        /// Context is cast directly, so it must be an XElement here. The caller sets Chart
        /// beforehand because the default Id counts the text blocks of that chart's root chart.
        /// </summary>
        protected override void Process(TextBlock textBlock)
        {
            XElement textBlockElement = (XElement)textBlock.Context;

            // name, Id using ImportTools.GetAttribute
            textBlock.Name = ImportTools.GetAttribute(textBlockElement, "Name");
            // The default Id is computed before the call even when the Id attribute exists, since
            // C# evaluates arguments first, so GetNextTextblockId can throw even for a text block
            // that carries its own Id.
            textBlock.Id = ImportTools.GetAttributeUshort(textBlockElement, "Id", required: false, defaultvalue: GetNextTextblockId(textBlock));

            //position
            XElement locationElement = textBlockElement.Element("Location");
            // Location and Size are required for text blocks, while PartitionId defaults to 1.
            textBlock.Position.XPosition = ImportTools.GetAttributeInt(locationElement, "X", true);
            textBlock.Position.YPosition = ImportTools.GetAttributeInt(locationElement, "Y", true);
            textBlock.PartitionId = ImportTools.GetAttributeByte(locationElement, "PartitionId", false, 1);

            //size
            XElement sizeElement = textBlockElement.Element("Size");
            var width = ImportTools.GetAttributeInt(sizeElement, "Width", true);
            var height = ImportTools.GetAttributeInt(sizeElement, "Height", true);
            textBlock.Size = new Size(width, height);

            // text layout
            XElement textLayoutElement = textBlockElement.Element("TextLayout");
            textBlock.TextLayout.Font = ImportTools.GetAttribute(textLayoutElement, "Font", allowEmpty: true);
            textBlock.TextLayout.FontSize = ImportTools.GetAttributeInt(textLayoutElement, "FontSize");
            textBlock.TextLayout.TextColor = ImportTools.GetAttributeInt(textLayoutElement, "TextColor");
            textBlock.TextLayout.BackColor = ImportTools.GetAttributeInt(textLayoutElement, "BackColor");
            textBlock.TextLayout.LineColor = ImportTools.GetAttributeInt(textLayoutElement, "LineColor");
            textBlock.TextLayout.LineWidth = ImportTools.GetAttributeInt(textLayoutElement, "LineWidth");
            textBlock.TextLayout.AutoWrap = ImportTools.GetAttributeBool(textLayoutElement, "AutoWrap");
            textBlock.TextLayout.Background = ImportTools.GetAttributeBool(textLayoutElement, "Background");
            textBlock.TextLayout.Wallpaper = ImportTools.GetAttribute(textLayoutElement, "Wallpaper");
            textBlock.TextLayout.WallpaperGamma = ImportTools.GetAttributeInt(textLayoutElement, "WallpaperGamma");

            // improved error handling/protection against enum problems
            StringAlignment parsed;
            string stringAlignment = ImportTools.GetAttribute(textLayoutElement, "Alignment");

            // An Alignment that does not parse falls back to Near. Enum.TryParse also accepts
            // numeric strings such as 1, which map to the enum value with that number.
            if (Enum.TryParse(stringAlignment, out parsed))
            {
                textBlock.TextLayout.Alignment = parsed;
            }
            else
            {
                textBlock.TextLayout.Alignment = StringAlignment.Near;
            }

            // The stored text is percent-escaped, so %20 in the XML becomes a space in Text.
            textBlock.Text = Uri.UnescapeDataString(textBlockElement.Element("Text").Value);
        }

        /// <summary>
        /// Builds one block type from a DCB_TYPE element; its name and id come from the namespaced
        /// Common child element.
        /// </summary>
        protected override void Process(BlockType blockType)
        {
            XElement blockTypeElement = blockType.Context as XElement;
            if (blockTypeElement == null)
            {
                return;
            }
            XElement commonElement = blockTypeElement.Element(s_DcbNamespace + "Common");
            blockType.Name = ImportTools.GetAttribute(commonElement, "Name", required: true);
            blockType.Id = ImportTools.GetAttributeUint(commonElement, "Id", required: true);

            // pintypes
            foreach (var pinTypeElement in blockTypeElement.Elements(s_DcbNamespace + "PIN"))
            {
                PinType pinType = new PinType();
                pinType.Parent = blockType;
                pinType.Context = pinTypeElement;
                Process(pinType);
                // Non-generic pin types are added by name. A generic name is added only the first
                // time it appears and becomes GenericPinName, while every generic PIN element
                // raises MaxGenericCount. Three PIN elements with GenericCFC IN therefore yield
                // one entry IN and raise the count by three.
                if (!pinType.IsGeneric)
                {
                    blockType.MapOfPinType.Add(pinType.Name, pinType);
                }
                else if (!blockType.MapOfPinType.ContainsKey(pinType.Name))
                {
                    blockType.MapOfPinType.Add(pinType.Name, pinType);
                    blockType.GenericPinName = pinType.Name;
                }
                if (pinType.IsGeneric)
                {
                    blockType.MaxGenericCount++;
                }
            }
        }

        /// <summary>
        /// Reads a library and its block types. Parent must already hold the ChartContainer, since
        /// each block type is created with it.
        /// </summary>
        protected override void Process(Library library)
        {
            var libraryElement = library.Context as XElement;
            if (libraryElement == null)
            {
                return;
            }
            library.Name = ImportTools.GetAttribute(libraryElement, "Name", required: true);
            library.OaName = ImportTools.GetAttribute(libraryElement, "OaName", required: true);
            library.LibraryType = ImportTools.GetAttribute(libraryElement, "LibraryType", required: true);
            library.InterfaceVersion = ImportTools.GetAttributeUint(libraryElement, "InterfaceVersion", required: true);
            library.MinRequiredFwMajorVersion = ImportTools.GetAttributeInt(libraryElement, "MinRequiredFwMajorVersion", required: true);
            library.MinRequiredFwMinorVersion = ImportTools.GetAttributeInt(libraryElement, "MinRequiredFwMinorVersion", required: true);
            var libraryVersionElement = libraryElement.Element("LibraryVersion");
            library.Version = ImportTools.GetAttributeUint(libraryVersionElement, "Version", required: true);
            var guidString = ImportTools.GetAttribute(libraryVersionElement, "Guid", required: true);
            // Guid.Parse throws FormatException when the Guid attribute is not a valid GUID.
            library.Guid = Guid.Parse(guidString);
            library.MajorVersion = ImportTools.GetAttributeByte(libraryVersionElement, "MajorVersion", required: true);
            library.MinorVersion = ImportTools.GetAttributeByte(libraryVersionElement, "MinorVersion", required: true);
            library.ServicePackVersion = ImportTools.GetAttributeByte(libraryVersionElement, "ServicePackVersion", required: true);
            library.HotfixVersion = ImportTools.GetAttributeByte(libraryVersionElement, "HotFixVersion", required: true);
            var chartContainer = (ChartContainer)library.Parent;
            // get block types
            foreach (XElement blockTypeElement in libraryElement.Elements(s_DcbType))
            {
                BlockType blockType = new BlockType(chartContainer);
                blockType.Context = blockTypeElement;
                blockType.Library = library;
                Process(blockType);
                // Block types are keyed by name within the library; ChartContainer.GetBlockType
                // later resolves blocks by their Type attribute.
                library.MapOfBlockType.Add(blockType.Name, blockType);
            }
        }

        /// <summary>
        /// Reads the chart container. Only the first ChartContainer element at or below the context
        /// is used; with none, the container gets no drive object and no charts.
        /// </summary>
        protected override void Process(ChartContainer chartContainer)
        {
            // search ChartContainer
            var chartContainerElement = ((XElement)chartContainer.Context).DescendantsAndSelf("ChartContainer").FirstOrDefault();

            if (chartContainerElement != null)
            {
                // driveObjectId attribute is on the chart container
                var driveObjectId = ImportTools.GetAttributeUshort(chartContainerElement, "DriveObjectId", required: true);
                // depending on if the (ChartContainer.)driveObjectId == 1 the ChartContainer belongs to a ControlUnit otherwise to a DriveUnit
                if (driveObjectId == 1)
                {
                    // Drive object id 1 is the control unit. Any other id is looked up on the
                    // device, which already holds the drive objects Execute added from CommonData.
                    chartContainer.DriveObject = m_Device.ControlUnit;
                }
                else
                {
                    chartContainer.DriveObject = m_Device.GetDriveObjectById(driveObjectId);
                }

                // ########## Charts ##########
                foreach (XElement chartElement in chartContainerElement.Elements("Chart"))
                {
                    // normal chart or know hot protected chart?
                    // this is found in the Attribute 'KnowHowProtected' of chartElement
                    if (ImportTools.GetAttributeBool(chartElement, "KnowHowProtected"))
                    {
                        // Charts flagged KnowHowProtected take the protected path and all others
                        // the normal one; each top-level chart element is given only Context and
                        // ChartContainer.
                        KnowHowProtectedChart khp = new KnowHowProtectedChart()
                        {
                            Context = chartElement,
                            ChartContainer = chartContainer
                        };
                        Process(khp);
                    }
                    else
                    {
                        Chart chart = new Chart()
                        {
                            Context = chartElement,
                            ChartContainer = chartContainer
                        };
                        Process(chart);
                    }
                }
            }
        }

        /// <summary>
        /// Reads a chart interface. Name may be empty, and DataType must name an IecDataType member
        /// or the import fails with UnknownFormat.
        /// </summary>
        protected override void Process(ChartInterface chartInterface)
        {
            XElement chartInterfaceElement = (XElement)chartInterface.Context;

            chartInterface.Name = ImportTools.GetAttribute(chartInterfaceElement, "Name", required: true, allowEmpty: true);
            chartInterface.IsInput = ImportTools.GetAttributeBool(chartInterfaceElement, "IsInput", required: true);
            chartInterface.Value = ImportTools.GetAttribute(chartInterfaceElement, "Value", required: true);
            chartInterface.Min = ImportTools.GetAttribute(chartInterfaceElement, "Min");
            chartInterface.Max = ImportTools.GetAttribute(chartInterfaceElement, "Max");
            chartInterface.ForTest = ImportTools.GetAttributeBool(chartInterfaceElement, "ForTest");
            chartInterface.IsInvisible = ImportTools.GetAttributeBool(chartInterfaceElement, "IsInvisible");
            chartInterface.Unit = ImportTools.GetAttribute(chartInterfaceElement, "Unit", allowEmpty: true);
            chartInterface.IsParameterizable = ImportTools.GetAttributeBool(chartInterfaceElement, "Parameterizable");
            chartInterface.Comment = ImportTools.GetAttribute(chartInterfaceElement, "Comment", allowEmpty: true);

            string dataTypeString = ImportTools.GetAttribute(chartInterfaceElement, "DataType", required: true);
            IecDataType dataType;
            if (!Enum.TryParse(dataTypeString, out dataType))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_UnknownFormat);
            }
            chartInterface.DataType = dataType;
        }
        #endregion

        /// <summary>
        /// Reads the XML root element and creates a ChartContainer from it.
        /// </summary>
        /// <param name="root">Root element of the imported XML.</param>
        /// <param name="device"></param>
        /// <param name="actualCoreObject"></param>
        /// <param name="tempFolderPath"></param>
        /// <returns>The filled ChartContainer.</returns>
        internal ChartContainer Execute(XElement root, Device device, UDriveObject actualCoreObject, string tempFolderPath)
        {
            // All per-import fields are replaced here, so each call starts a fresh container but
            // keeps this instance's ResolveDOsByName choice.
            m_Device = device;
            m_ActualDriveObject = actualCoreObject;
            m_ChartContainer = new ChartContainer();
            m_ChartContainer.Context = root;
            m_TempPathFolder = tempFolderPath;

            // get common data
            XElement commonDataElem = root.Element("CommonData");

            // ########## RuntimeGroupSettings ##########
            foreach (XElement runtimeGroupSettingElement in commonDataElem.Element("RuntimeGroupSettings").Elements("RuntimeGroupSetting"))
            {
                // create RunTimeGrouSettings an put them into the used list
                RunTimeGroupSetting runTimeGroupSetting = new RunTimeGroupSetting();
                // Run-time group settings come first, because root charts and blocks look them up
                // by id while the charts are read.
                runTimeGroupSetting.Context = runtimeGroupSettingElement;
                runTimeGroupSetting.ChartContainer = m_ChartContainer;
                Process(runTimeGroupSetting);
                m_ChartContainer.MapOfUsedRunTimeGroupSetting.Add(runTimeGroupSetting.RunTimeGroupId, runTimeGroupSetting);
            }

            // ########## CharLibraries ##########
            foreach (XElement libraryElement in commonDataElem.Element("Libraries").Elements("DCB_LIBRARY"))
            {
                // read libs and store them in the used list
                Library lib = new Library();
                // Libraries come next, so that ChartContainer.GetBlockType can resolve every
                // block's Type when the charts are processed.
                lib.Context = libraryElement;
                lib.Parent = m_ChartContainer;
                Process(lib);
                m_ChartContainer.MapOfUsedLibrary.Add(lib.Name, lib);
            }

            // ##########  DriveObjects ##########
            foreach (XElement driveObjectElement in commonDataElem.Element("DriveObjects").Elements("DriveObject"))
            {
                // Drive objects listed in CommonData are added to the device before the container
                // is processed, so GetDriveObjectById can find the container's DriveObjectId and
                // the ids of BICO references.
                ushort driveObjectId = ImportTools.GetAttributeUshort(driveObjectElement, "DriveObjectId", required: true);
                var name = ImportTools.GetAttribute(driveObjectElement, "Name", required: true, allowEmpty: true);
                var driveObject = new DriveObject(driveObjectId, m_Device);
                driveObject.Name = name;
                m_Device.AddDriveObject(driveObject);
            }

            // Charts are built here, after the three CommonData sections and before parameters and
            // connections, whose partners are looked up in the finished charts.
            Process(m_ChartContainer);

            // parameter
            XElement parametersElement = root.Element("Parameters");
            // Parameters are keyed by ParameterNumber, which GetParameterAttributes reads from the
            // Addr attribute.
            foreach (XElement parameterElement in parametersElement.Elements("Parameter"))
            {
                Parameter parameter = new Parameter();
                parameter.Context = parameterElement;
                Process(parameter);
                m_ChartContainer.MapOfUsedParameter.Add(parameter.ParameterNumber, parameter);
            }

            // connection
            XElement connectionsElement = root.Element("Connections");
            // Connections come last because both ends are resolved against the charts; a missing
            // Connections element leaves ConnectionSet unchanged.
            ProcessConnections(connectionsElement, m_ChartContainer.ConnectionSet);

            return m_ChartContainer;
        }

        /// <summary>
        /// Uses the number of text blocks the root chart currently reports as the Id, for example 3
        /// when three exist. A count above 65535 cannot fit a ushort and raises TextblockCreation,
        /// while exactly 65535 is still returned.
        /// </summary>
        internal static ushort GetNextTextblockId(TextBlock textBlock)
        {
            int currentCountOfTextblocks = textBlock.Chart.RootChart.AllTextBlocks.Count();
            if (currentCountOfTextblocks > ushort.MaxValue)
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_TextblockCreation);
            }

            return (ushort)currentCountOfTextblocks;
        }

        #region ###### Connections ######

        /// <summary>
        /// Merges the connections of every Connection element into the given set and returns
        /// without change for a null element. Both the main ConnectionSet and a protected chart's
        /// Connections are filled this way.
        /// </summary>
        private void ProcessConnections(XElement connectionsXml,
            HashSet<Connection> connections)
        {
            if (connectionsXml == null)
            {
                return;
            }

            foreach (XElement connectionElement in connectionsXml.Elements("Connection"))
            {
                // every connection can have more sinks so prepare all connections in list of connections
                HashSet<Connection> connectionList = this.PrepareConnectionOfSource(connectionElement);

                // add all connections of list to list of connections
                connections.UnionWith(connectionList);
            }
        }

        /// <summary>
        /// The null-conditional access lets a missing section pass through as null to
        /// ProcessConnections, which then does nothing.
        /// </summary>
        private void GetConnections(KnowHowProtectedChart protectedChart,
            XElement protectedXml)
        {
            XElement connectionsElement = protectedXml?.Element("Connections");
            this.ProcessConnections(connectionsElement, protectedChart.Connections);
        }

        /// <summary>
        /// Creates a List of Connections with all connections from given connectionElement with only one source.
        /// </summary>
        /// <param name="connectionXml">A Connection Element can have many sinks but only one source</param>
        /// <returns><see cref="HashSet{Connection}"/> with all connections of given connectionElement</returns>
        private HashSet<Connection> PrepareConnectionOfSource(XElement connectionXml)
        {
            // A Connection element has one Source and any number of Sink elements. One Connection
            // object is made per sink, all sharing the same resolved source object; with no sinks
            // the result is empty, though the source is still resolved.
            var listOfConnections = new HashSet<Connection>();

            var sourceElement = connectionXml.Element("Source");
            // Sources are resolved with isInput false, a value that ends up in the BicoReference
            // of BICO ends.
            ConnectablePartner sourcePartner = this.GetConnectionPartner(sourceElement, m_ChartContainer, false);

            foreach (XElement sinkElement in connectionXml.Elements("Sink"))
            {
                Connection connection = new Connection
                {
                    From = sourcePartner,
                    Context = sinkElement
                };

                this.Process(connection);
                // After resolution, later users of Context see the whole Connection element with
                // its source and all sinks, not just one sink.
                connection.Context = connectionXml; // for error handling reasons!
                listOfConnections.Add(connection);
            }

            return listOfConnections;
        }

        #endregion

        #region ###### basic functions ######

        /// <summary>
        /// Reads the attributes only root charts carry: default run-time group, ChartId, Guid and
        /// the PNV folder path.
        /// </summary>
        private void SetRootChart(Chart chart,
            XElement chartXml)
        {
            // this method gets the needed attribute for rootcharts
            // attribute defaultRuntimeGroup
            string runTimeId = ImportTools.GetAttribute(chartXml, "RunTimeGroupId", true);
            // The id is used as a key into the settings Execute loaded before any chart.
            chart.DefaultRuntimeGroupSetting = chart.ChartContainer.MapOfUsedRunTimeGroupSetting[runTimeId];

            // attribute ChartId
            chart.ChartId = (ushort)ImportTools.GetAttributeInt(chartXml, "ChartId", true);

            // attribute Guid
            var guidString = ImportTools.GetAttribute(chartXml, "Guid", true);
            chart.Guid = Guid.Parse(guidString);

            // read pnv-folders
            XElement pnvFoldersElmnt = chartXml.Element("PnvFolders");
            if (pnvFoldersElmnt != null)
            {
                // Group names keep document order, so Group elements A then B give the path A, B;
                // a chart without PnvFolders keeps its existing GroupPathFromChartContainer.
                LinkedList<string> groupPath = new LinkedList<string>();
                foreach (XElement group in pnvFoldersElmnt.Elements("Group"))
                {
                    var groupName = ImportTools.GetAttribute(group, "Name", required: true, allowEmpty: true);
                    groupPath.AddLast(groupName);
                }
                chart.GroupPathFromChartContainer = groupPath;
            }
        }

        /// <summary>
        /// genenerate ChartLayout Properties from the ChartLayout Xml Element
        /// </summary>
        /// <param name="chartLayoutXml">ChartLayout XElement</param>
        /// <returns>generated ChartLayout Internal Class Object</returns>
        private ChartLayout CreateChartLayout(XElement chartLayoutXml)
        {
            // PageSize and MarginMode fall back to A3 and None when the text is not an enum
            // member, while Columns, Rows, MarginSize and MarginLines are read as required
            // integers.
            ChartLayout chartLayout = new ChartLayout();

            // pageSize Attribute
            PageSize tempPageSize;
            string tempPageSizeString = ImportTools.GetAttribute(chartLayoutXml, "PageSize", true);

            if (Enum.TryParse(tempPageSizeString, out tempPageSize))
            {
                chartLayout.PageSize = tempPageSize;
            }
            else
            {
                chartLayout.PageSize = PageSize.A3;
            }

            // Columns Attribute
            var tempColumns = ImportTools.GetAttributeInt(chartLayoutXml, "Columns", true);
            chartLayout.Columns = tempColumns;

            // Rows Attribute;
            var tempRows = ImportTools.GetAttributeInt(chartLayoutXml, "Rows", true);
            chartLayout.Rows = tempRows;

            // MargingMode Attribute;
            MarginMode tempMarginMode;
            string marginModeString = ImportTools.GetAttribute(chartLayoutXml, "MarginMode", true);

            if (Enum.TryParse(marginModeString, out tempMarginMode))
            {
                chartLayout.MarginMode = tempMarginMode;
            }
            else
            {
                chartLayout.MarginMode = MarginMode.None;
            }

            // MarginSize Attribute
            var tempMarginSize = ImportTools.GetAttributeInt(chartLayoutXml, "MarginSize", true);
            chartLayout.MarginSize = tempMarginSize;

            // MarginLines Attribute
            var tempMarginLines = ImportTools.GetAttributeInt(chartLayoutXml, "MarginLines", true);
            chartLayout.MarginLines = tempMarginLines;

            // sub element of ChartLayout
            // Partitions
            XElement partitionsElm = chartLayoutXml.Element("Partitions");
            // Every child of Partitions is read regardless of its element name, each mapping a
            // byte Id to a possibly empty name.
            if(partitionsElm != null)
            {
                foreach (var childElement in partitionsElm.Elements())
                {
                    byte id = ImportTools.GetAttributeByte(childElement, "Id", required: true);
                    var name = ImportTools.GetAttribute(childElement, "Name", required: true, allowEmpty: true);
                    chartLayout.Partitions.Add(id, name);
                }
            }

            return chartLayout;
        }

        /// <summary>
        /// Looks up a pin by chart path, block name and pin name. At the first step that fails it
        /// returns a PinReference ExternalVariable that keeps the three strings, so a dangling
        /// reference is kept rather than rejected.
        /// </summary>
        private ConnectablePartner GetPinConnectionPartner(ChartContainer chartContainer,
            string chartPath,
            string blockName,
            string pinName)
        {
            ExternalVariable extVar = new ExternalVariable();
            extVar.PartnerType = ExternalVariable.ExternalVariableType.PinReference;
            extVar.PathToConnectableObject = new List<string> { chartPath, blockName, pinName };

            // The chart path string is split by InternalModelUtilities.CreateChartPath and then
            // walked from the container by GetChartFromPath.
            List<string> chartPathList = InternalModelUtilities.CreateChartPath(chartPath);
            Chart chart = InternalModelUtilities.GetChartFromPath(chartContainer, chartPathList);
            if (chart == null)
            {
                return extVar;
            }
            if (!chart.MapOfBlock.ContainsKey(blockName))
            {
                return extVar;
            }
            Block block = chart.MapOfBlock[blockName];
            if (!block.MapOfPin.ContainsKey(pinName))
            {
                return extVar;
            }
            return block.MapOfPin[pinName];
        }

        /// <summary>
        /// Follows the same pattern for chart interfaces: an unknown chart or interface name yields
        /// a ChartInterface-type ExternalVariable holding the path and name.
        /// </summary>
        private ConnectablePartner GetInterfaceConnectionPartner(ChartContainer chartContainer,
            string chartPath,
            string interfaceName)
        {
            ExternalVariable extVar = new ExternalVariable();
            extVar.PartnerType = ExternalVariable.ExternalVariableType.ChartInterface;
            extVar.PathToConnectableObject = new List<string> { chartPath, interfaceName };

            List<string> chartPathList = InternalModelUtilities.CreateChartPath(chartPath);
            Chart chart = InternalModelUtilities.GetChartFromPath(chartContainer, chartPathList);
            if (chart == null)
            {
                return extVar;
            }
            ChartInterface ci = null;
            if (!chart.Interfaces.TryGetValue(interfaceName, out ci))
            {
                return extVar;
            }
            return ci;
        }

        /// <summary>
        /// Builds a parameter identifier from seven required attributes, passing the bit number
        /// before the index to the helper.
        /// </summary>
        private DccParameterIdentifier GetParameterIdentifier(XElement connectionPartnerXml)
        {
            var parameterId = ImportTools.GetAttributeUshort(connectionPartnerXml, "ParameterNumber", required: true);
            var index = ImportTools.GetAttributeByte(connectionPartnerXml, "Index", required: true);
            var bitNumber = ImportTools.GetAttributeByte(connectionPartnerXml, "BitNumber", required: true);
            var isIndex = ImportTools.GetAttributeBool(connectionPartnerXml, "IsIndex", required: true);
            var isBit = ImportTools.GetAttributeBool(connectionPartnerXml, "IsBit", required: true);
            var isArrayHeader = ImportTools.GetAttributeBool(connectionPartnerXml, "IsArrayHeader", required: true);
            var isBitfieldHeader = ImportTools.GetAttributeBool(connectionPartnerXml, "IsBitfieldHeader", required: true);
            return DccParameterIdentifierHelper.BuildParameterIdentifier(parameterId, bitNumber, index, isBit, isIndex, isBitfieldHeader, isArrayHeader);
        }

        /// <summary>
        /// Dispatches on the partner's Type. Pin and ChartInterface are resolved inside the charts,
        /// the two BICO kinds become ExternalVariables with a BicoReference, and any other value
        /// becomes a user-defined ExternalVariable named by ParameterText.
        /// </summary>
        private ConnectablePartner GetConnectionPartner(XElement connectionPartner,
            ChartContainer chartContainer,
            bool isInput)
        {
            // determine the type of a connection member
            var connectionType = ImportTools.GetAttribute(connectionPartner, "Type", required: true);

            switch (connectionType)
            {
                case "Pin":
                    var chart = ImportTools.GetAttribute(connectionPartner, "Chart", required: true);
                    var block = ImportTools.GetAttribute(connectionPartner, "BlockName", required: true);
                    var pin = ImportTools.GetAttribute(connectionPartner, "Pin", required: true);
                    return GetPinConnectionPartner(chartContainer, chart, block, pin);

                case "ChartInterface":
                    // For interfaces, the Name attribute carries the interface name and ChartPath
                    // the chart; Name may be empty.
                    var innerChart = ImportTools.GetAttribute(connectionPartner, "Name", required: true, allowEmpty: true);
                    var chartPath = ImportTools.GetAttribute(connectionPartner, "ChartPath", required: true);
                    return GetInterfaceConnectionPartner(chartContainer, chartPath, innerChart);

                case "BicoReference":
                    return CreateConnectablePartner(connectionPartner, isInput, ExternalVariable.ExternalVariableType.BicoReference);

                case "KhpBicoReference":
                    return CreateConnectablePartner(connectionPartner, isInput, ExternalVariable.ExternalVariableType.KhpBicoReference);
                default:
                    return new ExternalVariable
                    {
                        PartnerType = ExternalVariable.ExternalVariableType.UserDefined,
                        UserDefinedExternal = ImportTools.GetAttribute(connectionPartner, "ParameterText", required: true, allowEmpty: true)
                    };
            }
        }

        /// <summary>
        /// Builds a BICO-type ExternalVariable. The drive object part of its address is either the
        /// local drive object or one restored from the imported DriveObjectId, while the parameter
        /// part comes straight from the XML.
        /// </summary>
        private ConnectablePartner CreateConnectablePartner(XElement connectionPartner, bool isInput, ExternalVariable.ExternalVariableType externalVariableType)
        {
            ExternalVariable externalVariable = new ExternalVariable 
            {
                PartnerType = externalVariableType 
            };

            // read all attributes that are valid for all BICO reference types
            DccParameterIdentifier parameterIdentifier = GetParameterIdentifier(connectionPartner);
            ushort driveObjectId = ImportTools.GetAttributeUshort(connectionPartner, "DriveObjectId", required: true);
            bool isTextual = ImportTools.GetAttributeBool(connectionPartner, "Textual", required: true);
            // ParameterText is required only for non-textual references.
            string parameterText = ImportTools.GetAttribute(connectionPartner, "ParameterText", required: !isTextual, allowEmpty: true);

            // if the extvar is virtual in the khp chart, we save local drive object info
            KeyValuePair<ushort, string> driveObjectInfo;
            // The partner type must be set above, at construction, because this check reads it.
            if (IsExtvarVirtualInTheKhpChart(externalVariable, isInput, parameterIdentifier))
            {
                driveObjectInfo = GetLocalDriveObjectInfo();
            }
            else // otherwise, we restore drive object info based on imported id
            {
                driveObjectInfo = RestoreDriveObjectInfo(driveObjectId);
            }

            // The address uses the resolved drive object id, which may differ from the imported
            // one; the BicoReference flags are copied from the parameter identifier.
            DccBicoAddress bicoAddress = new DccBicoAddress(driveObjectInfo.Key, parameterIdentifier);

            BicoReference bicoReference = new BicoReference(bicoAddress, isInput, parameterIdentifier.IsBit,
                parameterIdentifier.HasIndex, parameterIdentifier.IsHeader, parameterIdentifier.IsArrayHeader,
                parameterIdentifier.IsBitfieldHeader, parameterIdentifier.HasBitNumber) 
            { 
                DriveObjectName = driveObjectInfo.Value 
            };

            externalVariable.Bico = bicoReference;
            externalVariable.IsTextualReference = isTextual;
            externalVariable.ParameterText = parameterText;

            return externalVariable;
        }

        /// <summary>
        /// True only inside a protected chart, for a KhpBicoReference whose parameter number
        /// matches a parameter of that chart with the same direction. An input reference to
        /// parameter 5 qualifies only if the chart has an input parameter 5.
        /// </summary>
        private bool IsExtvarVirtualInTheKhpChart(ExternalVariable externalVariable, bool isInput, DccParameterIdentifier parameterIdentifier)
        {
            return externalVariable.PartnerType == ExternalVariable.ExternalVariableType.KhpBicoReference 
                   && m_KhpChartBeingProcessed != null 
                   && m_KhpChartBeingProcessed.MapOfUsedParameters.Values.Any(khpParam => khpParam.ParameterNumber == parameterIdentifier.ParameterNumber 
                                                                                          && khpParam.IsInput == isInput);
        }

        /// <summary>
        /// Name-based resolution asks the device to match the imported id relative to the target
        /// drive object's id; otherwise the imported id is used as it is.
        /// </summary>
        private KeyValuePair<ushort, string> RestoreDriveObjectInfo(ushort importedDriveObjectId)
        {
            KeyValuePair<ushort, string> driveObjectInfo;

            if (m_ResolveDOsByName)
            {
                // try match based on topology
                driveObjectInfo = this.m_Device.FindDoInfoInProjectBasedOnName(this.m_ActualDriveObject.DriveObjectId,
                    importedDriveObjectId);
            }
            else
            {
                // get drive object directly based on imported id
                driveObjectInfo = this.GetDriveObjectInfo(importedDriveObjectId);
            }

            return driveObjectInfo;
        }

        private KeyValuePair<ushort, string> GetDriveObjectInfo(ushort importedDriveObjectId)
        {
            // if import: current to current, extvar name does not change
            if (importedDriveObjectId == DccBicoAddress.DoSelf)
            {
                return GetLocalDriveObjectInfo();
            }

            // Any other id is paired with the name of the device's drive object that has that id.
            ushort driveObjectId = importedDriveObjectId;
            return new KeyValuePair<ushort, string>(driveObjectId, this.m_Device.GetDriveObjectById(driveObjectId).Name);
        }

        private KeyValuePair<ushort, string> GetLocalDriveObjectInfo()
        {
            return new KeyValuePair<ushort, string>(m_ActualDriveObject.DriveObjectId, this.m_ActualDriveObject.Name);
        }

        private void SetBicoConnectionTypeIfExtvar(ConnectablePartner source, ConnectablePartner sink)
        {
            if(TryCastPartnersToExtvarAndPin(source, sink, out var extVar, out var pin))
            {
                // an extvar connected to an INTEGER32 pin is kept as a binector connection
                if (pin.DataType.ConvertToDcc() == DccDataType.INTEGER32)
                {
                    extVar.BicoConnectionType = BicoConnectionType.BINNECTION;
                }
            }
        }

        /// <summary>
        /// Accepts the pair in either order. If partner1 is an ExternalVariable the pin must be
        /// partner2; otherwise partner2 must be the ExternalVariable and partner1 the pin. Two
        /// external variables or two pins give false, with both outs null.
        /// </summary>
        private bool TryCastPartnersToExtvarAndPin(ConnectablePartner partner1, ConnectablePartner partner2, out ExternalVariable extVar, out Pin pin)
        {
            extVar = partner1 as ExternalVariable;
            if (extVar != null)
            {
                pin = partner2 as Pin;
            }
            else
            {
                extVar = partner2 as ExternalVariable;
                pin = partner1 as Pin;
            }

            if (extVar == null || pin == null)
            {
                pin = null;
                extVar = null;
                return false;
            }

            return true;
        }
        #endregion
       
        #region ###### process sub functions ######
       
        /// <summary>
        /// Reads attributes shared by normal and protected charts; IsRootChart, read here, decides
        /// the branch the callers take next.
        /// </summary>
        private void GetChartAttributes(Chart chart,
            XElement chartXml)
        {
            // Name
            var name = ImportTools.GetAttribute(chartXml, "Name", required: true);
            chart.Name = name;

            // IsRootChart
            var isRootChart = ImportTools.GetAttributeBool(chartXml, "IsRootChart", required: true);
            chart.IsRootChart = isRootChart;

            // Comment
            var comment = ImportTools.GetAttribute(chartXml, "Comment", allowEmpty: true);
            chart.Comment = comment;

            // Author
            var author = ImportTools.GetAttribute(chartXml, "Author", allowEmpty: true);
            chart.Author = author;

            // Version
            chart.Version = ImportTools.GetAttribute(chartXml, "Version", allowEmpty: true);
        }

        /// <summary>
        /// Protected-chart libraries are read like the container's, with the container as Parent,
        /// but are kept in UsedExtensionLibraries rather than MapOfUsedLibrary.
        /// </summary>
        private void GetLibraries(KnowHowProtectedChart protectedChart, XElement protectedXml)
        {
            XElement librariesElement = protectedXml?.Element("Libraries");
            if (librariesElement == null)
            {
                return;
            }

            foreach (XElement dcbLibElem in librariesElement.Elements("DCB_LIBRARY"))
            {
                Library lib = new Library();
                lib.Context = dcbLibElem;
                lib.Parent = m_ChartContainer;
                Process(lib);
                protectedChart.UsedExtensionLibraries.Add(lib);
            }
        }

        private void GetEncryptionData(KnowHowProtectedChart protectedChart, XElement protectedXml)
        {
            XElement encryptionData = protectedXml?.Element("EncryptionData");
            protectedChart.EncryptionID = ImportTools.GetAttribute(encryptionData, "EncryptionID", required: true);
            // Salt, vector and tag are Base64 text in the XML; Convert.FromBase64String throws
            // FormatException on invalid text.
            protectedChart.Salt = Convert.FromBase64String(ImportTools.GetAttribute(encryptionData, "Salt", required: true));
            protectedChart.InitializationVector = Convert.FromBase64String(ImportTools.GetAttribute(encryptionData, "InitializationVector", required: true));
            protectedChart.AuthenticationTag = Convert.FromBase64String(ImportTools.GetAttribute(encryptionData, "AuthenticationTag", required:true));

            string binaryFilename = ImportTools.GetAttribute(encryptionData, "BinaryFilename", allowEmpty: true);
            // The binary is read only when a file name is given. It comes from the Charts
            // subfolder of the temporary folder and is stored together with its name.
            if (!string.IsNullOrEmpty(binaryFilename))
            {
                protectedChart.BinaryFileContent = new KeyValuePair<string, byte[]>(binaryFilename, File.ReadAllBytes(CombineWithinFolder(Path.Combine(m_TempPathFolder, "Charts"), binaryFilename)));
            }
        }

        private void GetYdbFiles(KnowHowProtectedChart protectedChart, XElement protectedXml)
        {
            XElement ydbFilesElement = protectedXml?.Element("YdbFiles");
            if (ydbFilesElement == null)
            {
                return;
            }

            foreach (XElement ydbFileElement in ydbFilesElement.Elements("YdbFile"))
            {
                // YDB files are read from the temporary folder itself, and each is stored under
                // its name as given in the XML.
                string ydbFileName = ImportTools.GetAttribute(ydbFileElement, "YdbFilename", required: true, allowEmpty: true);
                byte[] ydbFileContent = File.ReadAllBytes(CombineWithinFolder(m_TempPathFolder, ydbFileName));

                // Activate.ydb needs to be imported as it is, others need to be decoded by XOR function
                var result = ydbFileContent;
                // The suffix test upper-cases the name, so activate.ydb and any name ending in
                // Activate.ydb stay as read; every other file goes through EncodeByteArrayWithXor
                // with the Salt.
                if (!ydbFileName.ToUpper().EndsWith("ACTIVATE.YDB"))
                {
                    result = InternalModelUtilities.EncodeByteArrayWithXor(ydbFileContent, protectedChart.Salt);
                }
                protectedChart.YdbFiles.Add(ydbFileName, result);
            }
        }

        /// <summary>
        /// Resolves a file name against a base folder and requires the normalised result to lie
        /// inside that folder; an empty base stands for the current directory.
        /// </summary>
        private static string CombineWithinFolder(string baseFolder, string fileName)
        {
            string fullPath = Path.GetFullPath(Path.Combine(baseFolder, fileName));
            string basePath = Path.GetFullPath(baseFolder.Length == 0 ? "." : baseFolder);
            // Appending the separator makes the prefix test respect folder boundaries. With base
            // /tmp/Charts, /tmp/Charts2/x fails because it does not start with /tmp/Charts/, and
            // ../x resolving to /tmp/x fails too.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            // The comparison ignores case, so a path differing from the base only in letter case
            // counts as inside.
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
            }
            return fullPath;
        }

        private void GetNVRamHashData(KnowHowProtectedChart protectedChart, XElement protectedXml)
        {
            XElement nvRamHashDataElement = protectedXml?.Element("NVRamHashData");
            if (nvRamHashDataElement == null)
            {
                return;
            }

            foreach (XElement pathHash in nvRamHashDataElement.Elements("PathHash"))
            {
                string hashValue = ImportTools.GetAttribute(pathHash, "Value", required: true);
                // Each PathHash Value is appended in document order.
                protectedChart.NVRamHashes.Add(hashValue);
            }
        }

        private void GetParameters(KnowHowProtectedChart protectedChart, XElement protectedXml)
        {
            XElement parametersElement = protectedXml?.Element("Parameters");
            if (parametersElement == null)
            {
                return;
            }

            foreach (XElement parameterElement in parametersElement.Elements("Parameter"))
            {
                KnowHowProtectedParameter khpParameter = new KnowHowProtectedParameter();
                khpParameter.Context = parameterElement;
                Process(khpParameter);
                // Protected parameters are keyed by ParameterNumber; this is the map
                // IsExtvarVirtualInTheKhpChart searches.
                protectedChart.MapOfUsedParameters.Add(khpParameter.ParameterNumber, khpParameter);
            }
        }

        /// <summary>
        /// Reads the common attributes of a top-level parameter, with ParameterNumber taken from
        /// Addr. Name is generated last from IsInput and ParameterNumber, so both must be read
        /// before it.
        /// </summary>
        private void GetParameterAttributes(Parameter parameter,
            XElement parameterXml)
        {
            // address
            parameter.ParameterNumber = ImportTools.GetAttributeUshort(parameterXml, "Addr", required: true);

            // default value
            parameter.DefaultValue = ImportTools.GetAttribute(parameterXml, "DefaultValue", required: true);

            // display type
            parameter.DisplayType = ImportTools.GetAttribute(parameterXml, "DisplayType", required: true);

            // data type
            parameter.DataType = ImportTools.GetAttribute(parameterXml, "DataType", required: true, allowEmpty: true);

            // is input
            parameter.IsInput = ImportTools.GetAttributeBool(parameterXml, "IsInput", required: true);

            // is bico
            parameter.IsBico = ImportTools.GetAttributeBool(parameterXml,"IsBico",  required: true);

            // min 
            parameter.Min = ImportTools.GetAttribute(parameterXml, "Min", required: true);

            // max
            parameter.Max = ImportTools.GetAttribute(parameterXml, "Max", required: true);

            // parameter text
            parameter.ParameterText = ImportTools.GetAttribute(parameterXml, "ParameterText", required: true, allowEmpty: true);

            // value
            parameter.Value = ImportTools.GetAttribute(parameterXml, "Value", required: true);

            // unit
            parameter.Unit = ImportTools.GetAttribute(parameterXml, "Unit", required: false, allowEmpty: true);

            // name 
            parameter.Name = ImportTools.GenerateParameterName(parameter.IsInput, parameter.ParameterNumber);
        }

        #endregion
    }
}
