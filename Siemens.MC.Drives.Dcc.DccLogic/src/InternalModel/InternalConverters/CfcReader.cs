/*
 * Builds the internal export model from chart domain objects by overriding the Process hooks of
 * InternalObjectProcessor. Execute is the entry point: it stores the working context, temp folder
 * and container wrapper, collects the device's drive objects, processes the ChartContainer, and
 * then turns each requested chart into a Chart or KnowHowProtectedChart. Before a chart's Process
 * runs, its runtime group and its DCC parameters are registered, because blocks and pins later
 * look these up. Plain charts are walked statement by statement into blocks, nested charts, text
 * blocks and connections. Protected charts instead get parameter entries, BICO connections built
 * from parameter links, and their encrypted data and compiled files written under the temp folder.
 * Finally, container-level connections that touch an exported chart are converted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.Crypto;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
    /// <summary>
    /// Holds per-run state in fields that Execute sets, so one instance converts one container per
    /// Execute call; the Process overrides and helpers all read these fields rather than taking
    /// them as arguments.
    /// </summary>
    internal class CfcReader : InternalObjectProcessor
    {
        /// <summary>
        /// Passed to the parameter services in GetDccParameterData and
        /// IsLocalDccConnectionToPlainChart.
        /// </summary>
        private IWorkingContext m_WorkingContext;

        /// <summary>
        /// The model being built; every Process override that registers libraries, parameters,
        /// runtime groups or connections writes into it, so it must be assigned in Execute before
        /// any chart is processed.
        /// </summary>
        private ChartContainer m_ChartContainer;

        /// <summary>
        /// Filled by CollectDriveObjects and used by Process(ChartContainer) to resolve the
        /// container's drive object by name, so CollectDriveObjects has to run first.
        /// </summary>
        private Device m_Device;

        /// <summary>
        /// Root folder under which WriteEncryptedBinaryFile and WriteYdbFiles place their output.
        /// </summary>
        private string m_TempFolderPath;

        /// <summary>
        /// Strips trailing digits from a pin name: "IN12" becomes "IN" and "EN" stays "EN";
        /// Process(BlockType) uses this to match numbered pins against the generic pin name.
        /// </summary>
        private static readonly Regex s_ExpectPinName = new Regex("\\d*$", RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Wrapper over the container domain object, used for its drive object, its programs and
        /// the runtime group lookup by chart name.
        /// </summary>
        private UChartContainer m_UChartContainer;

        /// <summary>
        /// Fills a chart that CreateChartFomUChart already created, and recurses into nested charts
        /// through HandleChartStatements, so a whole chart tree is read depth-first from its root.
        /// </summary>
        protected override void Process(Chart chart)
        {
            UChart uChart = new UChart((IDomainObject)chart.Context);
            // Only root charts get a folder path; nested charts instead read their interfaces,
            // which must exist before connections are resolved, because GetConnectablePartner
            // looks interfaces up by name in chart.Interfaces.
            if (chart.IsRootChart)
            {
                UProxyData uProxyData = uChart.ProxyData;
                chart.GroupPathFromChartContainer = uProxyData.GetPathToChartsFolder(uChart.UChartContainer.FunctionChartsFolderData);
            }
            else
            {
                foreach (UChartInterface chartInterface in uChart.ChartInterfaces)
                {
                    ChartInterface internalModelChartInterface = new ChartInterface
                    {
                        Context = chartInterface.IOVariable,
                        Chart = chart
                    };
                    // The interface name is only known after Process reads it, so the map entry is
                    // added afterwards.
                    Process(internalModelChartInterface);
                    chart.Interfaces.Add(internalModelChartInterface.Name, internalModelChartInterface);
                }
            }

            // Default runtime group
            RunTimeGroupSetting defaultRuntimeGroup = null;

            // A chart with its own default group takes the matching registered setting, or null if
            // that group is not in the container map; a chart without one inherits the root
            // chart's setting.
            if (uChart.DefaultRuntimeGroup != null)
            {
                URuntimeGroup uDefaultRuntimeGroup = new URuntimeGroup(uChart.DefaultRuntimeGroup);

                if (chart.ChartContainer.MapOfUsedRunTimeGroupSetting.ContainsKey(uDefaultRuntimeGroup.RuntimeGroupId))
                {
                    defaultRuntimeGroup = chart.ChartContainer.MapOfUsedRunTimeGroupSetting[uDefaultRuntimeGroup.RuntimeGroupId];
                }

                chart.DefaultRuntimeGroupSetting = defaultRuntimeGroup;
            }
            else
            {
                chart.DefaultRuntimeGroupSetting = chart.RootChart.DefaultRuntimeGroupSetting;
            }

            // The index counts every statement, including those that are neither block nor
            // program, so keys in OrderedStatements follow the statement positions and can have
            // gaps.
            int index = 0;
            foreach (IDomainObject chartStatement in uChart.Statements)
            {
                UStatement uStatement = new UStatement((IStatement)chartStatement);
                if (uStatement.IsBlockStatement)
                {
                    HandleBlockStatements(uStatement, chart, index);
                }
                else if (uStatement.IsProgramStatement)
                {
                    HandleChartStatements(uStatement, chart, index);
                }

                index++;
            }

            //TextBlocks
            foreach (IDomainObject textBlock in DomainObjectTools.EnumerateLinkedObjects(uChart.CfcBody, DomainObjectIds.Cfc.Relations.TextBlocks))
            {
                TextBlock internalTextBlock = new TextBlock
                {
                    Context = textBlock,
                    Chart = chart
                };
                Process(internalTextBlock);

                // A text block equal to one already listed is not added twice; IndexOf then
                // returns the existing position.
                if (!chart.ListOfTextBlock.Contains(internalTextBlock))
                {
                    chart.ListOfTextBlock.Add(internalTextBlock);
                }

                // The name is the block's position in the chart's list, for example "0" for the
                // first text block and "1" for the second.
                internalTextBlock.Name = Convert.ToString(internalTextBlock.Chart.ListOfTextBlock.IndexOf(internalTextBlock));
            }

            // Connections
            foreach (IDomainObject cfcConnection in DomainObjectTools.EnumerateLinkedObjects(uChart.CfcBody, DomainObjectIds.Common.Relations.IOAssignments))
            {
                // Each connection in the chart body is resolved by Process(Connection), which adds
                // its result to the container's ConnectionSet rather than to the chart.
                Connection connection = new Connection
                {
                    Context = cfcConnection,
                    Parent = chart
                };
                Process(connection);
            }
        }

        /// <summary>
        /// Unlike plain charts, protected charts are not walked into blocks; only their folder
        /// path, default runtime group, libraries and stored encryption and compile data are read.
        /// </summary>
        protected override void Process(KnowHowProtectedChart protectedChart)
        {
            UChart uchart = new UChart((IDomainObject)protectedChart.Context);
            UProxyData uProxyData = uchart.ProxyData;
            protectedChart.GroupPathFromChartContainer = uProxyData.GetPathToChartsFolder(uchart.UChartContainer.FunctionChartsFolderData);

            RunTimeGroupSetting defaultRuntimeGroup = null;

            // Without its own default group, the setting is left as it was; there is no fallback
            // to a root chart here.
            if (uchart.DefaultRuntimeGroup != null)
            {
                URuntimeGroup uDefaultRuntimeGroup = new URuntimeGroup(uchart.DefaultRuntimeGroup);

                if (protectedChart.ChartContainer.MapOfUsedRunTimeGroupSetting.ContainsKey(uDefaultRuntimeGroup.RuntimeGroupId))
                {
                    defaultRuntimeGroup = protectedChart.ChartContainer.MapOfUsedRunTimeGroupSetting[uDefaultRuntimeGroup.RuntimeGroupId];
                }

                protectedChart.DefaultRuntimeGroupSetting = defaultRuntimeGroup;
            }

            IDictionary<Guid, DccOaApplicationDescriptor> usedChartLibraries = uchart.GetChartsLibrariesInfo(false);
            List<Library> libraries = new List<Library>();
            // Every library the chart uses is added to UsedExtensionLibraries, standard ones
            // included; only non-standard ones must also be found or loaded as extension
            // libraries.
            foreach (KeyValuePair<Guid, DccOaApplicationDescriptor> libraryDesc in usedChartLibraries)
            {
                if (!libraryDesc.Value.IsStandardLibrary)
                {
                    var extensionLibrary = ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(
                        uchart.DriveObject.CoreObject, libraryDesc.Value);

                    // A non-standard library that cannot be found or loaded stops the export with
                    // the undefined-block-type error.
                    if (extensionLibrary == null)
                    {
                        throw new XmlExportException(SinamicsResultCode.Export_Error_UndefinedBlockType.ToString());
                    }
                }

                Library library = new Library(libraryDesc.Value);
                libraries.Add(library);
            }
            protectedChart.UsedExtensionLibraries = libraries;
            // Without stored chart data there is nothing to encrypt or write, so only the library
            // list is kept.
            if (!uchart.UDccChartData.HasValue)
            {
                return;
            }

            EncryptionInformation encryptionInformation = uchart.UDccChartData.Value.RetrieveChartEncryptionData();
            // Reads the encryption fields into the model before the files are written;
            // WriteYdbFiles later reads the salt from the chart data again.
            ReadChartEncryptionData(protectedChart, encryptionInformation);
            WriteEncryptedBinaryFile(uchart, encryptionInformation);
            WriteYdbFiles(uchart, protectedChart);
            WriteNVRamBlockHashData(uchart, protectedChart);
        }

        /// <summary>
        /// Turns a nested program statement into a child chart whose parent is the given chart,
        /// then processes it fully before the caller moves to the next statement.
        /// </summary>
        private void HandleChartStatements(UStatement uStatement, Chart chart, int index)
        {
            var programChart = CreateChartFomUChart(uStatement.UChart.Program, chart);
            programChart.LocalSequencePosition = index;
            programChart.Context = uStatement.UChart.Program;
            programChart.Name = uStatement.UChart.Name;

            // If two nested charts share a name, the first stays in the name map, but both are
            // placed in OrderedStatements under their own index.
            if (!chart.ChartNameToChartMap.ContainsKey(programChart.Name))
            {
                chart.ChartNameToChartMap.Add(programChart.Name, programChart);
            }
            chart.OrderedStatements.Add(index, programChart);

            Process(programChart);
        }

        /// <summary>
        /// Creates a block for a block statement, reusing a block type the container already knows
        /// and otherwise processing a new one, which also registers its library.
        /// </summary>
        private void HandleBlockStatements(UStatement uStatement, Chart chart, int index)
        {
            UBlock uBlock = uStatement.UBlock;
            // Block Type
            if (uBlock.OaDescriptor?.LibraryName == null)
            {
                throw new XmlExportException(SinamicsResultCode.Export_Error_UndefinedBlockType.ToString());
            }

            BlockType blockType = chart.ChartContainer.GetBlockType(uBlock.UBlockType.Name);
            if (blockType == null)
            {
                blockType = new BlockType(chart.ChartContainer) {Context = uBlock.UBlockType};
                Process(blockType);
            }

            Block block = new Block(chart, blockType)
            {
                BlockAddress = uBlock.BlockId,
                Name = uBlock.Name,
                ParentChart = chart,
                LocalSequencePosition = index,
                Context = uBlock.VariableRoot
            };
            // Process(block) reads the block data again from VariableRoot and sets the block type
            // from the container's library map, which is why the block type is processed before
            // this call.
            Process(block);
            // The first block with a given name wins in MapOfBlock, but every block is placed in
            // OrderedStatements.
            if (!chart.MapOfBlock.ContainsKey(block.Name))
            {
                chart.MapOfBlock.Add(block.Name, block);
            }

            chart.OrderedStatements.Add(index, block);
        }

        /// <summary>
        /// Reads position, size, comment, runtime group and pins of a block; the block type lookup
        /// expects the library and type entries that Process(BlockType) registered.
        /// </summary>
        protected override void Process(Block block)
        {
            UBlock uBlock = new UBlock((IDomainObject)block.Context);
            block.Name = uBlock.Name;
            // The generic pin count is only read for block types that have generic pins.
            if (block.HasGeneric)
            {
                block.GenericCount = (int) uBlock.NumberOfGenericPins;
            }

            block.Comment = uBlock.Comment;
            block.BlockAddress = uBlock.BlockId;
            block.PartitionId = uBlock.PartitionId;
            Point p = uBlock.Position;
            block.Position.XPosition = p.X;
            block.Position.YPosition = p.Y;
            block.Size = uBlock.Size;

            BlockType blockType = block.ParentChart.ChartContainer.MapOfUsedLibrary[uBlock.OaDescriptor.LibraryName].MapOfBlockType[uBlock.TypeObject.Name];
            block.BlockType = blockType;

            // With an associated task, the block takes the matching registered runtime group; if
            // the first task is null or not registered, RunTimeGroupSetting is left unchanged.
            // Only a block with no task inherits the chart's default.
            if (uBlock.AssociatedTasks.TryGetFirst(out var associatedTask))
            {
                if (associatedTask != null)
                {
                    URuntimeGroup uRuntimeGroup = new URuntimeGroup(associatedTask);
                    if (m_ChartContainer.MapOfUsedRunTimeGroupSetting.ContainsKey(uRuntimeGroup.RuntimeGroupId))
                    {
                        block.RunTimeGroupSetting = m_ChartContainer.MapOfUsedRunTimeGroupSetting[uRuntimeGroup.RuntimeGroupId];
                    }
                }
            }
            else
            {
                block.RunTimeGroupSetting = block.ParentChart.DefaultRuntimeGroupSetting;
            }

            foreach (var blockPin in uBlock.UPins)
            {
                Pin pin = new Pin
                {
                    Context = blockPin,
                    Block = block
                };
                Process(pin);
                // Pins are keyed by name, and the first pin with a given name wins.
                if (!block.MapOfPin.ContainsKey(pin.Name))
                {
                    block.MapOfPin.Add(pin.Name, pin);
                }
            }
        }

        /// <summary>
        /// Copies the pin data and decides its state: a plain pin by default, a parameter when it
        /// is published, and BICO when it is a BICO pin, which overrides the published state if
        /// both hold.
        /// </summary>
        protected override void Process(Pin pin)
        {
            UBlockPin uPin = (UBlockPin) pin.Context;
            pin.Name = uPin.Name;
            pin.Comment = uPin.Comment;
            pin.IsForTest = uPin.IsForTest;
            pin.Unit = uPin.Unit;
            pin.PinValue = uPin.ActualValue;

            pin.IsInvisible = uPin.IsInvisible;

            InternalProperties.PinState pinState = InternalProperties.PinState.Pin;
            if (uPin.IsPublished)
            {
                pinState = InternalProperties.PinState.Parameter;
                var chartContainer = pin.Block.ParentChart.ChartContainer;
                // A published pin is linked to the container's parameter with its number and
                // registered in that parameter's list; this expects the parameter to have been
                // added by ProcessAllPlainChartsParameters before the chart was processed.
                pin.Parameter = chartContainer.MapOfUsedParameter[(ushort) uPin.ParameterNumber];
                pin.Parameter.PublishedPinsAndInterfaces.Add(pin);
            }

            if (uPin.IsBico)
            {
                pinState = InternalProperties.PinState.Bico;
                if (uPin.IsInput)
                {
                    // Read the bico input type pin value as the actual one
                    pin.PinValue = uPin.SavedValue;
                }
            }

            pin.PinState = pinState;

            // Limits are stored in invariant format so that the exported text does not depend on
            // the current culture.
            pin.Min = DataTypeHelper.ConvertToInvariantFormat(uPin.GetMinimumValue(), false);
            pin.Max = DataTypeHelper.ConvertToInvariantFormat(uPin.GetMaximumValue(), false);
        }

        /// <summary>
        /// Copies a text block's place, size, layout and text into the model.
        /// </summary>
        protected override void Process(TextBlock textBlock)
        {
            IDomainObject context = (IDomainObject)textBlock.Context;
            UTextBlock uTextBlock = new UTextBlock(context);
            Point location = uTextBlock.Location;
            textBlock.Position.XPosition = location.X;
            textBlock.Position.YPosition = location.Y;
            textBlock.PartitionId = uTextBlock.PartitionId;
            textBlock.Id = uTextBlock.Id;
            Size size = uTextBlock.Size;
            textBlock.Size = new Size(size.Width, size.Height);
            textBlock.TextLayout.Font = uTextBlock.Font;
            textBlock.TextLayout.FontSize = uTextBlock.FontSize;
            textBlock.TextLayout.TextColor = uTextBlock.TextColor;
            textBlock.TextLayout.BackColor = uTextBlock.BackColor;
            textBlock.TextLayout.LineColor = uTextBlock.LineColor;
            textBlock.TextLayout.LineWidth = uTextBlock.LineWidth;
            textBlock.TextLayout.Alignment = uTextBlock.Alignment;
            textBlock.TextLayout.AutoWrap = uTextBlock.AutoWrap;
            textBlock.TextLayout.Background = uTextBlock.Background;
            textBlock.TextLayout.Wallpaper = uTextBlock.Wallpaper;
            textBlock.TextLayout.WallpaperGamma = uTextBlock.WallpaperGamma;
            textBlock.Text = uTextBlock.Text;

            string wallpaper = textBlock.TextLayout.Wallpaper;

            // Adding image files as dependency
            if (!string.IsNullOrEmpty(wallpaper))
            {
                string projectImageFilepath = Path.Combine("CFCImages", wallpaper);
                textBlock.Chart.ChartContainer.SetOfUserFileDependencies.Add(projectImageFilepath);
            }
        }

        /// <summary>
        /// Resolves both ends of a CFC connection, sets the geometry of an external-variable end,
        /// and adds a newly built connection to the container's ConnectionSet; the passed-in object
        /// only provides the parent.
        /// </summary>
        protected override void Process(Connection connection)
        {
            IDomainObject context = (IDomainObject)connection.Context;
            UConnection uConnection = new UConnection(context);

            ConnectablePartner sinkConnectionPartner = GetConnectableObject(uConnection.SinkExpression);
            ConnectablePartner sourceConnectionPartner = GetConnectableObject(uConnection.SourceExpression);

            SetConnectionPosition(context, sinkConnectionPartner, sourceConnectionPartner);

            // CreateConnection returns a new object, so the connection added below is not the one
            // the caller created.
            connection = CreateConnection(sinkConnectionPartner, sourceConnectionPartner, connection);
            m_ChartContainer.ConnectionSet.Add(connection);
        }

        /// <summary>
        /// The runtime group setting takes its name from the first item of the assigned parameter
        /// pair, its index from the second, and its time slice id narrowed to short.
        /// </summary>
        protected override void Process(RunTimeGroupSetting runTimeGroupSetting)
        {
            URuntimeGroup uRuntimeGroup = (URuntimeGroup)runTimeGroupSetting.Context;
            runTimeGroupSetting.Name = uRuntimeGroup.AssignedSinamicsTsgCfgParamNum.Item1.ToString();
            runTimeGroupSetting.Id = uRuntimeGroup.Id;
            runTimeGroupSetting.RunTimeGroupIndex = uRuntimeGroup.AssignedSinamicsTsgCfgParamNum.Item2;
            runTimeGroupSetting.AssignedTimeSliceId = (short)uRuntimeGroup.AssignedSinamicsTimeSliceId;
        }

        /// <summary>
        /// Builds a plain parameter from a parameter paired with its description; values, default
        /// and limits come from the parameter itself, and display and data type from the
        /// description holder.
        /// </summary>
        protected override void Process(Parameter parameter)
        {
            var parameterData = ((KeyValuePair<IDccParameter, DccParameterDescriptionHolder>)parameter.Context);
            IDccParameter dccParameter = parameterData.Key;
            DccParameterDescriptionHolder dccParameterDescriptionHolder = parameterData.Value;

            parameter.ParameterNumber = dccParameter.DccParameterIdentifier.ParameterNumber;
            parameter.DefaultValue = DataTypeHelper.ConvertToInvariantFormat(dccParameter.DefaultValue, false);
            // A parameter counts as BICO when it is either a BICO sink or a BICO source.
            parameter.IsBico = dccParameter.DccParameterDescription.IsBicoSink || dccParameter.DccParameterDescription.IsBicoSource;
            parameter.IsInput = dccParameterDescriptionHolder.IsInput;
            parameter.DisplayType = DataTypeHelper.ConvertToInvariantFormat(dccParameterDescriptionHolder.DisplayType, false);
            parameter.DataType = DataTypeHelper.ConvertToInvariantFormat(dccParameterDescriptionHolder.DataType, false);
            parameter.Min = DataTypeHelper.ConvertToInvariantFormat(dccParameter.DccParameterDescription.Minimum, false);
            parameter.Max = DataTypeHelper.ConvertToInvariantFormat(dccParameter.DccParameterDescription.Maximum, false);
            parameter.ParameterText = dccParameter.DccParameterDescription.ParameterDescription;
            parameter.Unit = dccParameter.DccParameterDescription.UnitDescription;
            parameter.Value = DataTypeHelper.ConvertToInvariantFormat(dccParameter.Value, false);
        }

        /// <summary>
        /// Builds a protected parameter mostly from the description holder, including BICO flags,
        /// access level, decimal places and enum texts, and converts default, limits and value with
        /// the flag set to true, unlike the plain parameter.
        /// </summary>
        protected override void Process(KnowHowProtectedParameter parameter)
        {
            var parameterData = ((KeyValuePair<IDccParameter, DccParameterDescriptionHolder>)parameter.Context);
            IDccParameter dccParameter = parameterData.Key;
            DccParameterDescriptionHolder dccParameterDescriptionHolder = parameterData.Value;

            parameter.ParameterNumber = dccParameterDescriptionHolder.ParameterNumber;
            parameter.DefaultValue = DataTypeHelper.ConvertToInvariantFormat(dccParameterDescriptionHolder.DefaultValue, true);
            parameter.IsInput = dccParameterDescriptionHolder.IsInput;
            parameter.DisplayType = DataTypeHelper.ConvertToInvariantFormat(dccParameterDescriptionHolder.DisplayType, false);
            parameter.DataType = DataTypeHelper.ConvertToInvariantFormat(dccParameterDescriptionHolder.DataType, false);
            parameter.Min = DataTypeHelper.ConvertToInvariantFormat(dccParameterDescriptionHolder.MinValue, true);
            parameter.Max = DataTypeHelper.ConvertToInvariantFormat(dccParameterDescriptionHolder.MaxValue, true);
            parameter.ParameterText = dccParameterDescriptionHolder.ParameterText;
            parameter.Unit = dccParameterDescriptionHolder.UnitText;
            parameter.AcxDecimalPlaces = dccParameterDescriptionHolder.DecimalPlaces;

            parameter.BicoInputType = dccParameterDescriptionHolder.BicoInputType;
            parameter.BicoOutputFlags = dccParameterDescriptionHolder.BicoOutputFlags;
            parameter.DriveAccesLevel = dccParameterDescriptionHolder.DriveAccessLevel;
            parameter.Traceable = dccParameterDescriptionHolder.Tracable;
            parameter.UsedBitsMask = dccParameterDescriptionHolder.UsedBitsMask;
            parameter.EnumValuesAndTexts = dccParameterDescriptionHolder.EnumValuesAndTexts;

            parameter.IsBico = dccParameter.DccParameterDescription.IsBicoSink || dccParameter.DccParameterDescription.IsBicoSource;
            parameter.Value = DataTypeHelper.ConvertToInvariantFormat(dccParameter.Value, true);
        }

        /// <summary>
        /// Reads a block type from its data and XML, registers its library and itself in the
        /// container, and builds its pin types, marking pins that belong to the generic pin.
        /// </summary>
        protected override void Process(BlockType blockType)
        {
            UBlockType data = (UBlockType)blockType.Context;
            blockType.Name = data.Name;
            blockType.Xml = data.Xml;

            XElement xmlRoot = InternalModelUtilities.GetXmlRootElementFromString(data.Xml);
            string family = string.Empty;
            // The family comes from the Family attribute of the child element whose local name
            // matches the common section; if several match, the last one wins, and a missing
            // attribute yields null.
            foreach (XElement element in xmlRoot.Elements())
            {
                if (element.Name.LocalName.Equals(InternalModelConstants.s_Common))
                {
                    family = (string)element.Attribute("Family");
                }
            }

            blockType.Family = family;

            IDomainObject genericPin = data.GenericPin;
            string nameWithoutGenericCount = "";
            // A block type with no generic pin keeps an empty generic name.
            if (genericPin != null)
            {
                nameWithoutGenericCount = genericPin.Name;
            }
            blockType.GenericPinName = nameWithoutGenericCount;

            blockType.Name = data.Name;
            blockType.MaxGenericCount = data.NumberofMaximalGenericPins;
            blockType.Type = data.Type;

            blockType.Comment = data.Comment;

            Library library;
            DccOaApplicationDescriptor oaDescriptor = data.ULibrary?.OaDescriptor;

            // A block type whose library or library descriptor is missing stops the export with
            // the undefined-block-type error.
            if (oaDescriptor == null)
            {
                throw new XmlExportException(SinamicsResultCode.Export_Error_UndefinedBlockType.ToString());
            }

            // Each library is created and processed once per library name; later block types of
            // the same library reuse the entry.
            if (!m_ChartContainer.MapOfUsedLibrary.ContainsKey(oaDescriptor.LibraryName))
            {
                library = new Library
                {
                    Context = oaDescriptor
                };
                Process(library);
                m_ChartContainer.MapOfUsedLibrary.Add(oaDescriptor.LibraryName, library);
            }
            else
            {
                library = m_ChartContainer.MapOfUsedLibrary[oaDescriptor.LibraryName];
            }

            // Only the first block type with a given name is added, and only then is its Library
            // set.
            if (!library.MapOfBlockType.ContainsKey(blockType.Name))
            {
                library.MapOfBlockType.Add(blockType.Name, blockType);
                blockType.Library = library;
            }

            foreach (var pinType in data.IOVariables)
            {
                PinType internalModelPinType = new PinType { Context = pinType, Parent = blockType };
                Process(internalModelPinType);

                string pinTypeName = pinType.Name;

                // With generic name "IN", pin "IN3" becomes "IN" and is marked generic, while
                // "INV" stays "INV" and is not. If there is no generic pin, the empty name matches
                // every pin, and only a name made entirely of digits becomes empty and is marked
                // generic.
                if (pinTypeName.StartsWith(nameWithoutGenericCount))
                {
                    pinTypeName = s_ExpectPinName.Replace(pinTypeName, string.Empty);
                    if (pinTypeName.Equals(nameWithoutGenericCount))
                    {
                        // The flag is only ever set to true here; a pin type already marked
                        // generic by Process(PinType) stays generic.
                        internalModelPinType.IsGeneric = true;
                    }
                }

                if (!blockType.MapOfPinType.ContainsKey(internalModelPinType.Name))
                {
                    blockType.MapOfPinType.Add(internalModelPinType.Name, internalModelPinType);
                }
            }
        }

        /// <summary>
        /// Library properties all come from the library descriptor held in Context.
        /// </summary>
        protected override void Process(Library library)
        {
            DccOaApplicationDescriptor libraryData = (DccOaApplicationDescriptor) library.Context;
            library.SetPropertiesBasedOnOaDescriptor(libraryData);
        }

        /// <summary>
        /// Maps the container's drive object to the internal one with the same name, which exists
        /// only after CollectDriveObjects has run.
        /// </summary>
        protected override void Process(ChartContainer chartContainer)
        {
            var uChartContainer = new UChartContainer((IDomainObject)chartContainer.Context);
            UDriveObject driveObject = uChartContainer.DriveObject;
            chartContainer.DriveObject = m_Device.GetDriveObjectByName(driveObject.Name);
        }

        /// <summary>
        /// Default, minimum and maximum are taken only when they are strings; any other value
        /// becomes null through the as-cast.
        /// </summary>
        protected override void Process(PinType pinType)
        {
            UBlockPinType uBlockPinType = new UBlockPinType((IDomainObject)pinType.Context);
            pinType.Name = uBlockPinType.Name;
            pinType.ForTest = uBlockPinType.ForTest;
            pinType.IsInvisible = uBlockPinType.IsInvisible;
            pinType.Comment = uBlockPinType.Comment;
            pinType.Unit = uBlockPinType.Unit;
            pinType.Default = uBlockPinType.DefaultValue as string;
            pinType.DataType = DataTypeHelper.ConvertToString(uBlockPinType.DataType);
            pinType.Direction = uBlockPinType.Direction;
            pinType.IsGeneric = uBlockPinType.IsGeneric;
            pinType.Min = uBlockPinType.MinValue as string;
            pinType.Max = uBlockPinType.MaxValue as string;
        }

        /// <summary>
        /// Copies the interface properties one to one; the name set here is the key under which
        /// Process(Chart) stores the interface.
        /// </summary>
        protected override void Process(ChartInterface chartInterface)
        {
            UChartInterface uChartInterface = new UChartInterface((IDomainObject)chartInterface.Context);
            chartInterface.Name = uChartInterface.Name;
            chartInterface.IsInput = uChartInterface.IsInput;
            chartInterface.DataType = uChartInterface.IecDataType;
            chartInterface.Value = uChartInterface.Value;
            chartInterface.Min = uChartInterface.Min;
            chartInterface.Max = uChartInterface.Max;
            chartInterface.ForTest = uChartInterface.ForTest;
            chartInterface.IsInvisible = uChartInterface.IsInvisible;
            chartInterface.Unit = uChartInterface.Unit;
            chartInterface.IsParameterizable = uChartInterface.IsParameterizable;
            chartInterface.Comment = uChartInterface.Comment;
        }

        /// <summary>
        /// Converts the given charts of a container, or all programs of the container when the list
        /// is null or empty, and returns the filled container.
        /// </summary>
        internal ChartContainer Execute(string tempFolderPath, IWorkingContext workingContext, IDomainObject chartContainerDomainObject, IList<IDomainObject> chartDomainObjects)
        {
            m_WorkingContext = workingContext;
            m_Device = new Device();
            m_TempFolderPath = tempFolderPath;
            m_UChartContainer = new UChartContainer(chartContainerDomainObject);
            CollectDriveObjects();
            m_ChartContainer = new ChartContainer
            {
                Context = chartContainerDomainObject
            };
            // The container's drive object is resolved right after the device is filled and before
            // any chart is read, since CreateExternalVariableForKhp compares against it.
            Process(m_ChartContainer);

            if (chartDomainObjects == null || chartDomainObjects.Count == 0)
            {
                chartDomainObjects = new List<IDomainObject>(m_UChartContainer.Programs);
            }

            foreach (IDomainObject chartDomainObject in chartDomainObjects)
            {
                Chart chart = CreateChartFomUChart(chartDomainObject, null);
                chart.LocalSequencePosition = 0;

                // Root charts are keyed by name in the container map.
                m_ChartContainer.ChartNameToChartMap.Add(chart.Name, chart);

                /// collect all the runtime groups used in chart (it will be one only for protected charts or standard charts)
                RunTimeGroupSetting internalModelRuntimeGroup = new RunTimeGroupSetting();
                // A new setting is created for every chart, but it is processed only when the
                // container has a runtime group for the chart's name, and registered only when its
                // id is not in the map yet; a later chart with the same id reuses the first entry.
                IDomainObject runtimeGroup = m_UChartContainer.GetRuntimeGroup(chartDomainObject.Name);
                if (runtimeGroup != null)
                {
                    internalModelRuntimeGroup.Context = new URuntimeGroup(runtimeGroup);
                    Process(internalModelRuntimeGroup);

                    if (!m_ChartContainer.MapOfUsedRunTimeGroupSetting.ContainsKey(internalModelRuntimeGroup.RunTimeGroupId))
                    {
                        m_ChartContainer.MapOfUsedRunTimeGroupSetting.Add(internalModelRuntimeGroup.RunTimeGroupId, internalModelRuntimeGroup);
                        internalModelRuntimeGroup.ChartContainer = m_ChartContainer;
                    }
                }

                /// Analyse all the parameters used in a Chart
                IDictionary<IDccParameter, DccParameterDescriptionHolder> chartParameterToDescriptions =
                    GetDccParameterData(chartDomainObject);

                if (chart is KnowHowProtectedChart protectedChart)
                {
                    /// create knowhow protected Parameter entries
                    ProcessAllKnowHowProtectedChartsParameters(chartParameterToDescriptions, protectedChart);
                    // Connections are built from the parameter objects only; their descriptions
                    // are not needed for this.
                    ProcessAllKnowHowProtectedChartsConnections(chartParameterToDescriptions.Keys, protectedChart);
                    // process the rest of the properties
                    Process(protectedChart);
                }
                else
                {
                    /// create Parameter entries
                    ProcessAllPlainChartsParameters(chartParameterToDescriptions);
                    // process the rest of the properties
                    Process(chart);
                }
            }

            // After all charts, container-level connections are converted, but only those whose
            // source or sink belongs to an exported chart.
            List<IDomainObject> cfcAllChartConnections = DomainObjectTools.EnumerateLinkedObjects(chartContainerDomainObject, DomainObjectIds.Common.Relations.IOAssignments).ToList();
            foreach (IDomainObject cfcConnection in cfcAllChartConnections)
            {
                if (IsExportRelevantConnection(cfcConnection, chartDomainObjects))
                {
                    Connection connection = new Connection
                    {
                        Context = cfcConnection,
                        Parent = m_ChartContainer
                    };
                    Process(connection);
                }
            }

            return m_ChartContainer;
        }

        /// <summary>
        /// Sink connections are added first and source connections second, both to the protected
        /// chart's Connections.
        /// </summary>
        private void ProcessAllKnowHowProtectedChartsConnections(ICollection<IDccParameter> parameters, KnowHowProtectedChart protectedChart)
        {
            ProcessSinkParametersOfKhpChartsConnections(protectedChart, parameters);
            ProcessSourceParametersOfKhpChartsConnections(protectedChart, parameters);
        }

        /// <summary>
        /// For each non-header BICO source parameter of the chart, finds the sinks connected to it
        /// on any drive object and creates one connection per sink.
        /// </summary>
        private void ProcessSourceParametersOfKhpChartsConnections(KnowHowProtectedChart protectedChart, ICollection<IDccParameter> parameters)
        {
            UDriveObject uDriveObject = m_UChartContainer.DriveObject;

            HashSet<IDccParameter> allSinkParameters = parameters.Where(p => p.DccParameterDescription.IsBicoSource && !p.DccParameterIdentifier.IsHeader).ToHashSet();
            // With no source parameters, the connection query is skipped.
            if (!allSinkParameters.Any())
            {
                return;
            }

            var sourceParameterIdentifiers = allSinkParameters
                .Select(p => p.DccParameterIdentifier)
                .ToHashSet();

            BicoConnectionsQuerier bicoConnectionsQuerier = new BicoConnectionsQuerier(uDriveObject.Device);
            // The query result maps each source identifier to its sinks grouped by drive object.
            foreach (var sourceBicoConnectionData in bicoConnectionsQuerier.GetSinksConnectedTo(uDriveObject.CoreObject, sourceParameterIdentifiers))
            {
                DccParameterIdentifier sourceParameterIdentifier = sourceBicoConnectionData.Key;
                // The description is matched by parameter number, taking the first match; a source
                // whose number is not among the chart's parameters is skipped.
                IDccParameterDescription sourceParameterDescription = allSinkParameters.Where(
                    pdh => pdh.DccParameterIdentifier.ParameterNumber == sourceParameterIdentifier.ParameterNumber).Select(
                    kv => kv.DccParameterDescription).FirstOrDefault();

                if (sourceParameterDescription == null)
                {
                    continue;
                }

                ExternalVariable khpSourceExternalVariable = CreateExternalVariableForKhp(uDriveObject, sourceParameterIdentifier, sourceParameterDescription.ParameterDescription);
                CreateConnectionsForKhpSourceExternalVariable(protectedChart, sourceBicoConnectionData, khpSourceExternalVariable);
            }

        }

        /// <summary>
        /// Creates one connection from the shared source variable to a new sink variable for each
        /// sink parameter, using the drive object that holds that sink.
        /// </summary>
        private void CreateConnectionsForKhpSourceExternalVariable(KnowHowProtectedChart protectedChart, KeyValuePair<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> sourceParameterToSinks,
            ExternalVariable khpSourceExternalVariable)
        {
            foreach (var sinkDataPerDoid in sourceParameterToSinks.Value)
            {
                UDriveObject sinkUDriveObject = new UDriveObject(sinkDataPerDoid.Key);

                foreach (IDccParameter sinkParameter in sinkDataPerDoid.Value)
                {
                    ExternalVariable khpSinkExternalVariable = CreateExternalVariableForKhp(sinkUDriveObject, sinkParameter.DccParameterIdentifier,
                        sinkParameter.DccParameterDescription.ParameterDescription);

                    Connection bicoConnection = new Connection
                    {
                        From = khpSourceExternalVariable,
                        To = khpSinkExternalVariable,
                        Parent = protectedChart,
                    };

                    protectedChart.Connections.Add(bicoConnection);
                }
            }
        }

        /// <summary>
        /// Creates a connection for each BICO sink parameter of the chart that is not a header and
        /// not fixed or default, as judged by ParameterHandler.IsFixedOrDefault.
        /// </summary>
        private void ProcessSinkParametersOfKhpChartsConnections(KnowHowProtectedChart protectedChart, ICollection<IDccParameter> parameters)
        {
            HashSet<IDccParameter> sinkParameters = parameters.Where(p => p.DccParameterDescription.IsBicoSink &&
                                                                          !p.DccParameterIdentifier.IsHeader && !ParameterHandler.IsFixedOrDefault(p)).ToHashSet();

            UDriveObject uDriveObject = m_UChartContainer.DriveObject;

            foreach (IDccParameter sinkParameter in sinkParameters)
            {
                ExternalVariable khpSinkExternalVariable = CreateExternalVariableForKhp(uDriveObject, sinkParameter.DccParameterIdentifier, sinkParameter.DccParameterDescription.ParameterDescription);

                CreateConnectionForSinkExternalVariable(protectedChart, sinkParameter, khpSinkExternalVariable, uDriveObject);

            }
        }

        /// <summary>
        /// Looks up the source the sink is connected to; a sink with no source description yields
        /// no connection.
        /// </summary>
        private void CreateConnectionForSinkExternalVariable(KnowHowProtectedChart protectedChart, IDccParameter sinkParameter, ExternalVariable sinkExternalVariable, UDriveObject uDriveObject)
        {
            (UDriveObject sourceUDriveObject, IDccParameterDescription sourceDccParameterDescription)
                = ParameterHandler.GetSourceParameterDescriptionSync(uDriveObject, sinkParameter.DccParameterIdentifier);

            if (sourceDccParameterDescription == null)
            {
                return;
            }

            ExternalVariable khpSourceExternalVariable = CreateExternalVariableForKhp(sourceUDriveObject, sourceDccParameterDescription.DccParameterIdentifier,
                sourceDccParameterDescription.ParameterDescription);

            Connection bicoConnection = new Connection
            {
                From = khpSourceExternalVariable,
                To = sinkExternalVariable,
                Parent = protectedChart,
            };

            protectedChart.Connections.Add(bicoConnection);
        }

        /// <summary>
        /// Builds a BICO reference variable for a parameter, using 63 as drive object id when the
        /// parameter lies on the container's own drive object; for example, with the container on
        /// drive object 2, a parameter on 2 gets 63 and one on 5 keeps 5.
        /// </summary>
        private ExternalVariable CreateExternalVariableForKhp(UDriveObject uDriveObject, DccParameterIdentifier parameterIdentifier, string parameterText)
        {
            ExternalVariable externalVariable = new ExternalVariable()
            {
                PartnerType = ExternalVariable.ExternalVariableType.KhpBicoReference
            };

            const ushort TEMP_CHART_DOID = 63; // temp chart runs on the current drive, so the DoID is 0 at runtime and the actual DoID "fake" constant 63 is used

            DccBicoAddress bicoAddress = new DccBicoAddress(uDriveObject.DriveObjectId == m_ChartContainer.DriveObject.DriveObjectId ? TEMP_CHART_DOID : uDriveObject.DriveObjectId, parameterIdentifier);
            BicoReference bico = new BicoReference(bicoAddress, false, parameterIdentifier.IsBit, parameterIdentifier.HasIndex, 
                parameterIdentifier.IsHeader, parameterIdentifier.IsArrayHeader, parameterIdentifier.IsBitfieldHeader, parameterIdentifier.HasBitNumber);
            externalVariable.Bico = bico;
            externalVariable.ParameterText = parameterText;
            externalVariable.IsTextualReference = false;
            return externalVariable;
        }

        /// <summary>
        /// Returns true only when the parameter handler of the local drive object finds a pin for
        /// the parameter number and the variable is either on the local drive object or on drive
        /// object 63 with a DCC parameter number.
        /// </summary>
        private bool IsLocalDccConnectionToPlainChart(UDriveObject localDriveObject, ushort parameterNumber, ExternalVariable khpExternalVariable)
        {
            if (localDriveObject.DriveObjectId != khpExternalVariable.DriveObjectId) // if is not a local DCC connection
            {
                // but local connection to temp chart (DoID fake constant 63) that uses a DCC parameter
                if (khpExternalVariable.DriveObjectId != 63 || !ParameterHandler.IsDccParameterNumber(parameterNumber)) // if not local temp chart connection
                {
                    return false;
                }
            }

            if (ParameterHandler.GetInstance(m_WorkingContext, localDriveObject.CoreObject, false).GetPinByParameterNumber(parameterNumber, true) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a protected parameter for each chart parameter to the chart's own map, keyed by
        /// number; every entry is processed, but the first one for a number is kept.
        /// </summary>
        private void ProcessAllKnowHowProtectedChartsParameters(IDictionary<IDccParameter, DccParameterDescriptionHolder> chartParameterToDescriptions,
            KnowHowProtectedChart protectedChart)
        {
            foreach (var chartParameterToDescription in chartParameterToDescriptions)
            {
                KnowHowProtectedParameter protectedChartParameter = new KnowHowProtectedParameter();
                ushort parameterNumber = chartParameterToDescription.Key.DccParameterIdentifier.ParameterNumber;
                protectedChartParameter.Context = chartParameterToDescription;
                Process(protectedChartParameter);

                if (!protectedChart.MapOfUsedParameters.ContainsKey(parameterNumber))
                {
                    protectedChart.MapOfUsedParameters.Add(parameterNumber, protectedChartParameter);
                }
            }
        }
        /// <summary>
        /// Adds plain parameters to the container's map, which all plain charts share, so the first
        /// chart that uses a number provides its entry.
        /// </summary>
        private void ProcessAllPlainChartsParameters(IDictionary<IDccParameter, DccParameterDescriptionHolder> chartParameterToDescriptions)
        {
            foreach (var chartParameterToDescription in chartParameterToDescriptions)
            {
                var parameter = new Parameter();
                ushort parameterNumber = chartParameterToDescription.Key.DccParameterIdentifier.ParameterNumber;
                parameter.Context = chartParameterToDescription;
                Process(parameter);

                if (!m_ChartContainer.MapOfUsedParameter.ContainsKey(parameterNumber))
                {
                    m_ChartContainer.MapOfUsedParameter.Add(parameterNumber, parameter);
                }
            }
        }

        /// <summary>
        /// Pairs each DCC parameter of the drive object that the chart describes with its
        /// description; only numbers in the chart's descriptions and accepted by
        /// ParameterHandler.IsDccParameterNumber pass the filter.
        /// </summary>
        private IDictionary<IDccParameter, DccParameterDescriptionHolder> GetDccParameterData(IDomainObject chartDomainObject)
        {
            UChartContainer uChartContainer = this.m_UChartContainer;
            IDictionary<IDccParameter, DccParameterDescriptionHolder> chartParameterToDescriptions = new Dictionary<IDccParameter, DccParameterDescriptionHolder>();

            /// SortedDictionary of DCC parameters for fast parameter retrieval.
            ParameterDescriptionProvider parameterDescriptionProvider = new ParameterDescriptionProvider(
                uChartContainer.DriveObject.CoreObject, chartDomainObject.Name, this.m_WorkingContext);
            // The sorted descriptions are keyed by parameter number and serve both the filter and
            // the pairing below.
            SortedDictionary<ushort, DccParameterDescriptionHolder> chartParameterDescriptions = parameterDescriptionProvider.GetDescriptions();

            IDccParameterJobProvider dccParameterJobProvider = Utilities.LoadService<IDriveObjectServiceResolver>(this.m_WorkingContext).GetDriveObjectAs<IDccParameterJobProvider>(uChartContainer.DriveObject.CoreObject);

            // We are only interested in user defined dcc parameters and header parameters which are used in a faceplate API call (p21499).
            DccParameterIdentifier p21499Identifier = new DccParameterIdentifier(21499);
            // Reads from p21499 up to ushort.MaxValue and waits synchronously on the job's Result.
            foreach (IDccParameter dccParameter in dccParameterJobProvider.GetParametersSync(
                         new DccParameterPredicateFilter(p21499Identifier, ushort.MaxValue,
                             pd => ParameterHandler.IsDccParameterNumber(((IDccParameterIdentifier)pd).ParameterNumber) && chartParameterDescriptions.ContainsKey(((IDccParameterIdentifier)pd).ParameterNumber)
                             )).Result)
            {
                ushort parameterNumber = dccParameter.DccParameterIdentifier.ParameterNumber;

                // A parameter whose number has no description, or a parameter object already in
                // the result, raises the parameter-definition import error.
                if (chartParameterDescriptions.ContainsKey(parameterNumber) && !chartParameterToDescriptions.ContainsKey(dccParameter))
                {
                    chartParameterToDescriptions.Add(dccParameter, chartParameterDescriptions[parameterNumber]);
                }
                else
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_ParameterDefinitionSyntaxError);
                }
            }

            return chartParameterToDescriptions;
        }


        /// <summary>
        /// A connection counts when the root program of its source or sink chart is one of the
        /// exported charts; both ends must be pins or chart interfaces, since GetIConnectableObject
        /// throws for anything else.
        /// </summary>
        private bool IsExportRelevantConnection(IDomainObject cfcConnection, IList<IDomainObject> exportedCharts)
        {

            UConnection connection = new UConnection(cfcConnection);
            IConnectableObject sourcePartner = GetIConnectableObject(connection.SourceExpression);
            IConnectableObject sinkPartner = GetIConnectableObject(connection.SinkExpression);

            if (exportedCharts.Contains(sourcePartner.UChart.URootChart.Program) || exportedCharts.Contains(sinkPartner.UChart.URootChart.Program))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps a pin or a chart interface by domain object type; any other type raises an
        /// ArgumentException.
        /// </summary>
        private static IConnectableObject GetIConnectableObject(IDomainObject domainObject)
        {
            if (DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.VariableMember.Type))
            {
                return new UBlockPin(domainObject);
            }
            if (DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.IOVariable.Type))
            {
                return new UChartInterface(domainObject);
            }
            throw new ArgumentException("Argument is not Pin or SubchartInterface", nameof(domainObject));
        }

        /// <summary>
        /// Returns the container's parameter for a BICO or published pin, or null when the pin is
        /// neither or its number is not in the container map.
        /// </summary>
        private Parameter GetParameterFromUBlockPin(UBlockPin uBlockPin)
        {
            if ((uBlockPin.IsBico) || (uBlockPin.IsPublished))
            {
                ushort parameterNumber = (ushort)uBlockPin.ParameterNumber;
                if (m_ChartContainer.MapOfUsedParameter.ContainsKey(parameterNumber))
                {
                    return m_ChartContainer.MapOfUsedParameter[parameterNumber];
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a connection end to the model object already built for it: a pin found by block and
        /// pin name, or an interface found by name; if the chart or the object is not found, an
        /// external variable pointing at the object's path is returned.
        /// </summary>
        private ConnectablePartner GetConnectablePartner(IConnectableObject connectableObject)
        {
            Chart chart = InternalModelUtilities.GetChartFromConnectablePartner(m_ChartContainer, connectableObject);

            if (chart != null)
            {
                if (connectableObject is UBlockPin uBlockPin)
                {
                    if (chart.MapOfBlock.TryGetValue(uBlockPin.Block.Name, out Block block) &&
                        block.MapOfPin.TryGetValue(uBlockPin.Name, out Pin pin))
                    {
                        // The pin's parameter link is set again from the container map here,
                        // replacing what Process(Pin) set, and can become null.
                        pin.Parameter = GetParameterFromUBlockPin(uBlockPin);
                        return pin;
                    }
                }
                else if ((chart != null) && (connectableObject is UChartInterface uChartInterface))
                {
                    if (chart.Interfaces.TryGetValue(uChartInterface.Name, out var internalModelInterface))
                    {
                        return internalModelInterface;
                    }
                }
            }
            return CreatePinOrInterfaceExternalVariable(connectableObject);
        }

        /// <summary>
        /// Pins become pin references and any other object becomes a chart interface reference;
        /// both keep the object's path.
        /// </summary>
        private static ExternalVariable CreatePinOrInterfaceExternalVariable(IConnectableObject connectionPartner)
        {
            ExternalVariable externalVariable = new ExternalVariable { PartnerType = ExternalVariable.ExternalVariableType.UserDefined };
            if (connectionPartner is UBlockPin)
            {
                externalVariable.PartnerType = ExternalVariable.ExternalVariableType.PinReference;
                externalVariable.PathToConnectableObject = connectionPartner.Path;

            }
            else
            {
                externalVariable.PartnerType = ExternalVariable.ExternalVariableType.ChartInterface;
                externalVariable.PathToConnectableObject = connectionPartner.Path;
            }

            return externalVariable;
        }

        /// <summary>
        /// Builds a connection with the original parent and sets both ends only when both are
        /// present and have non-empty connection strings; otherwise the connection is returned with
        /// no ends.
        /// </summary>
        private static Connection CreateConnection(ConnectablePartner sinkConnectionPartner, ConnectablePartner sourceConnectionPartner, Connection originalConnection)
        {
            Connection connection = new Connection
            {
                Parent = originalConnection.Parent
            };

            if (sinkConnectionPartner != null && sourceConnectionPartner != null
                && !string.IsNullOrEmpty(sinkConnectionPartner.ConnectionString) && !string.IsNullOrEmpty(sourceConnectionPartner.ConnectionString))
            {
                connection.To = sinkConnectionPartner;
                connection.From = sourceConnectionPartner;
            }

            return connection;
        }

        /// <summary>
        /// Drive object id 0 marks a user-defined external name; any other id gives a BICO
        /// reference built from the relative address and the referenced parameter's flags.
        /// </summary>
        private static ExternalVariable CreateExternalVariable(UExternalVariable uExternalVariable)
        {
            ExternalVariable externalVariable = new ExternalVariable
            {
                PartnerType = ExternalVariable.ExternalVariableType.BicoReference
            };
            if (uExternalVariable.BicoAddress.DriveObjectId == 0)
            {
                externalVariable.PartnerType = ExternalVariable.ExternalVariableType.UserDefined;
                externalVariable.UserDefinedExternal = uExternalVariable.NameWithoutTextualConnectionMarker;
                return externalVariable;
            }

            var identifier = uExternalVariable.ReferencedParameter.ParameterIdentifier;
            BicoReference bico = new BicoReference
                (uExternalVariable.RelativeBicoAddress,
                uExternalVariable.IsInput,
                identifier.IsBit,
                identifier.HasIndex,
                identifier.IsHeader,
                identifier.IsArrayHeader,
                identifier.IsBitfieldHeader,
                identifier.HasBitNumber);
            externalVariable.Bico = bico;
            externalVariable.ParameterText = uExternalVariable.ParameterText;
            externalVariable.IsTextualReference = uExternalVariable.IsTextualReference;
            return externalVariable;
        }

        /// <summary>
        /// Creates a protected or plain chart according to the chart's protection flag and copies
        /// its header, position, layout and partitions; the parent decides between root and nested
        /// setup.
        /// </summary>
        private Chart CreateChartFomUChart(IDomainObject domainObject, Chart parent)
        {
            UChart uChart = new UChart(domainObject);
            Chart internalModelChart = uChart.IsChartKnowHowProtected ? new KnowHowProtectedChart() : new Chart();

            internalModelChart.Context = domainObject;
            internalModelChart.Author = uChart.Author;
            internalModelChart.Name = uChart.Name;
            internalModelChart.ChartContainer = m_ChartContainer;
            internalModelChart.ParentChart = null;
            internalModelChart.Version = uChart.Version;
            internalModelChart.Comment = uChart.Comment;

            // Every chart gets the same fixed parameter base of 21500.
            internalModelChart.ParameterBase = 21500;
            internalModelChart.Protected = uChart.Protected;
            internalModelChart.Optimization = uChart.Optimization;
            Point p = uChart.Location;
            internalModelChart.Position.XPosition = p.X;
            internalModelChart.Position.YPosition = p.Y;
            internalModelChart.Size = uChart.Size;
            internalModelChart.ChartLayout.PageSize = uChart.PageSize;
            internalModelChart.ChartLayout.Columns = uChart.Columns;
            internalModelChart.ChartLayout.Rows = uChart.Rows;
            internalModelChart.ChartLayout.MarginMode = uChart.MarginMode;
            internalModelChart.ChartLayout.MarginSize = uChart.MarginSize;
            internalModelChart.ChartLayout.MarginLines = uChart.MarginLines;

            foreach (UChartPartition chartPartition in uChart.ChartPartitions)
            {
                internalModelChart.ChartLayout.Partitions.Add(chartPartition.Id, chartPartition.Name);
            }

            // Root charts carry the chart GUID and root chart id; nested charts carry their parent
            // and partition id instead.
            if (parent == null)
            {
                internalModelChart.IsRootChart = true;
                internalModelChart.ParentChart = null;
                internalModelChart.Guid = uChart.ChartGuid;
                internalModelChart.ChartId = uChart.RootChartId;
            }
            else
            {
                internalModelChart.IsRootChart = false;
                internalModelChart.ParentChart = parent;
                internalModelChart.PartitionId = uChart.PartitionId;
            }

            return internalModelChart;
        }

        /// <summary>
        /// Adds every drive object of the device that holds the container's drive object to
        /// m_Device, keyed by its drive object id.
        /// </summary>
        private void CollectDriveObjects()
        {
            var objDrvObjectsed = m_UChartContainer.DriveObject.UDevice.DriveObjects;
            foreach (UDriveObject uDriveObject in objDrvObjectsed)
            {
                DriveObject internalDriveObject = new DriveObject(uDriveObject.DriveObjectId, m_Device);
                internalDriveObject.TypeName = uDriveObject.TypeName.ToString();
                internalDriveObject.Name = uDriveObject.Name;
                internalDriveObject.Context = uDriveObject;
                m_Device.AddDriveObject(internalDriveObject);
            }
        }

        /// <summary>
        /// Dispatches on the domain object type: pins and chart interfaces are resolved to model
        /// objects, external variables are built new, and any other type raises
        /// ArgumentOutOfRangeException.
        /// </summary>
        private ConnectablePartner GetConnectableObject(IDomainObject connectablePartner)
        {
            switch (connectablePartner.GetObjectType().Id)
            {
                case (DomainObjectIds.VariableMember.Type):
                {
                    UBlockPin uBlockPin = new UBlockPin(connectablePartner);
                    return GetConnectablePartner(uBlockPin);
                }
                case (DomainObjectIds.IOVariable.Type):
                {
                    UChartInterface uChartInterface = new UChartInterface(connectablePartner);
                    return GetConnectablePartner(uChartInterface);
                }
                case (DomainObjectIds.ExternalVariable.Type):
                {
                    UExternalVariable uExternalVariable = new UExternalVariable(connectablePartner);
                    return CreateExternalVariable(uExternalVariable);
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(connectablePartner));
            }
        }

        /// <summary>
        /// Copies the drawn geometry to at most one external-variable end: the source when it is
        /// external and the sink is not an invisible pin; otherwise the sink when it is external
        /// and the source is not an invisible pin.
        /// </summary>
        private static void SetConnectionPosition(IDomainObject cfcConnection,
            ConnectablePartner sinkConnectionPartner,
            ConnectablePartner sourceConnectionPartner)
        {
            if (sourceConnectionPartner is ExternalVariable externalVariable &&
                !(sinkConnectionPartner is Pin pin && pin.IsInvisible))
            {
                var position = ((Point) cfcConnection.GetAttribute(DomainObjectIds.IOAssignment.Attributes.SourceLocation));
                externalVariable.Position = new Position(position.X, position.Y);
                externalVariable.Size = (Size) cfcConnection.GetAttribute(DomainObjectIds.IOAssignment.Attributes.SourceSize);
                // Returning here keeps a connection with two external ends from also setting the
                // sink geometry.
                return;
            }

            if (sinkConnectionPartner is ExternalVariable externalVariable1 && !(sourceConnectionPartner is Pin pin1 && pin1.IsInvisible))
            {
                var position = ((Point)cfcConnection.GetAttribute(DomainObjectIds.IOAssignment.Attributes.SinkLocation));
                externalVariable1.Position = new Position(position.X, position.Y);
                externalVariable1.Size = (Size)cfcConnection.GetAttribute(DomainObjectIds.IOAssignment.Attributes.SinkSize);
            }
        }

        /// <summary>
        /// Copies the encryption fields to the chart and, only when encrypted data exists, keeps it
        /// under a file name built from the chart name, for example "ChartData_Speed.bin" for a
        /// chart named Speed.
        /// </summary>
        private void ReadChartEncryptionData(KnowHowProtectedChart protectedChart, EncryptionInformation encryptionInformation)
        {
            protectedChart.EncryptionID = encryptionInformation.UniqueEncryptionId.ToString();
            protectedChart.AuthenticationTag = encryptionInformation.AuthenticationTag;
            protectedChart.InitializationVector = encryptionInformation.InitializationVector;
            protectedChart.Salt = encryptionInformation.Salt;
            if (encryptionInformation.HoldsEncryptedData)
            {
                string binaryFilename = "ChartData_" + protectedChart.Name + ".bin";
                protectedChart.BinaryFileContent = new KeyValuePair<string, byte[]>(binaryFilename, encryptionInformation.EncryptedData);
            }
        }

        /// <summary>
        /// Writes the encrypted data under the temp folder's Charts subfolder with the same file
        /// name that ReadChartEncryptionData builds, since both names come from the chart name.
        /// </summary>
        private void WriteEncryptedBinaryFile(UChart uChart, EncryptionInformation encryptionInformation)
        {
            if (encryptionInformation.HoldsEncryptedData)
            {
                string binaryFilePath = Path.Combine(m_TempFolderPath, "Charts", "ChartData_" + uChart.Name + ".bin");
                // Creates the Charts folder when needed so that WriteAllBytes does not fail on a
                // missing directory.
                Directory.CreateDirectory(Path.GetDirectoryName(binaryFilePath));
                System.IO.File.WriteAllBytes(binaryFilePath, encryptionInformation.EncryptedData);
            }
        }

        /// <summary>
        /// Stores the compile result in the chart and writes each file under the temp folder; file
        /// names may contain subfolders, so each file's directory is created first.
        /// </summary>
        private void WriteYdbFiles(UChart uChart, KnowHowProtectedChart protectedChart)
        {
            if (uChart.UDccChartData.HasValue)
            {
                protectedChart.YdbFiles = uChart.UDccChartData.Value.CompileResult;
                byte[] salt = uChart.UDccChartData.Value.RetrieveChartEncryptionData().Salt;
                foreach (string ydbFilename in protectedChart.YdbFiles.Keys)
                {
                    byte[] ydbBytes = protectedChart.YdbFiles[ydbFilename];
                    byte[] xoredYdbBytes = ydbBytes;

                    // Files whose upper-cased name ends with ACTIVATE.YDB are written unchanged;
                    // all others are XOR-encoded with the chart's salt.
                    if (!ydbFilename.ToUpper().EndsWith("ACTIVATE.YDB"))
                    {
                        xoredYdbBytes = InternalModelUtilities.EncodeByteArrayWithXor(ydbBytes, salt);
                    }

                    string ydbFilePath = Path.Combine(m_TempFolderPath, ydbFilename);
                    Directory.CreateDirectory(Path.GetDirectoryName(ydbFilePath));
                    System.IO.File.WriteAllBytes(ydbFilePath, xoredYdbBytes);
                }
            }
        }

        /// <summary>
        /// Copies the NVRAM block hashes into a set when present; otherwise NVRamHashes is left as
        /// it was.
        /// </summary>
        private void WriteNVRamBlockHashData(UChart uChart, KnowHowProtectedChart protectedChart)
        {
            if (uChart.UDccChartData.HasValue)
            {
                if (uChart.UDccChartData.Value.NVRamBlockHashes != null)
                {
                    protectedChart.NVRamHashes = uChart.UDccChartData.Value.NVRamBlockHashes.ToHashSet();
                }
            }
        }
    }
}
