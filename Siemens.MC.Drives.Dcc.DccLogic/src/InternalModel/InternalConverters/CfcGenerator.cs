/*
 * Turns a parsed import model of a chart container into domain objects under the chart container
 * of one drive object, through the Process overrides of InternalObjectProcessor. Execute sets the
 * order: the container, then its libraries and block types, a snapshot of defined parameter
 * numbers, each plain or KHP chart with its interfaces, blocks, pins and text blocks, then
 * parameters in two passes, connections and finally runtime group time slices. Each step stores
 * the created domain object or descriptor in the model object's Context, and later steps read
 * those contexts, so the order cannot be changed freely. The import process kind decides whether
 * BICO connections are restored, whether parameters are renumbered and whether existing charts are
 * reused. Hard failures are raised as XmlImportException, while connections that cannot be made
 * are reported through the feedback helper instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Upload;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.NVRamCollisionHandling;
using Siemens.MC.Drives.Dcc.DccLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.Crypto;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using static Siemens.MC.Drives.Dcc.DccLogic.Tools.ValidateArgument;
using Siemens.Welrator.DocObjects;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

using IWorkingContext = Siemens.Automation.Basics.IWorkingContext;
using VariableParams = Siemens.Welrator.FunctionCharts.Logic.Interfaces.VariableParams;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters
{
	/// <summary>
	/// A CfcGenerator can be used to add the content of an xml file to an AX framework.
	/// </summary>
	internal class CfcGenerator : InternalObjectProcessor
	{
		/// <summary>
		/// Context handed to every service, handler, converter and parameter manager lookup in this
		/// class.
		/// </summary>
		private readonly IWorkingContext m_WorkingContext;
		/// <summary>
		/// Wrapper of the target drive object; its device is where BICO handlers, NVRAM hashes and
		/// drive objects looked up by id are resolved.
		/// </summary>
		private readonly UDriveObject m_DriveObject;
		/// <summary>
		/// Selects process-specific behavior: upload kinds and KnowHowProtectionDeactivation skip
		/// BICO restoration, KnowHowProtectionDeactivation also keeps parameter numbers and reuses
		/// existing charts, and ClassicUpload skips the not-created feedback check for external
		/// connections.
		/// </summary>
		private readonly ImportProcess m_ImportProcess;
		/// <summary>
		/// Only the RenameOnConflict flag is read, to skip the chart name collision check.
		/// </summary>
		private readonly ImportConfiguration m_ImportConfiguration;
		/// <summary>
		/// Assigned by Execute before anything else; the KHP helpers read its context and drive
		/// object, so they only work after Execute has set it.
		/// </summary>
		private ChartContainer m_ChartContainer;
		/// <summary>
		/// Builds the parameter description holders for KHP parameters; created in the constructor
		/// from the component factory loaded for the drive object.
		/// </summary>
		private readonly IParameterDescriptionFactory m_ParameterDescriptionFactory;
		/// <summary>
		/// Collects parameter publications made while parameters are processed; Execute asks it to
		/// notify clients once after all parameters are done.
		/// </summary>
		private readonly ParameterChangeNotifier m_ParameterChangeNotifier;
		private readonly IFeedbackMessageHelper m_FeedbackMessageHelper;
		/// <summary>
		/// Used to build and set KHP BICO connections and to read the current source of a sink
		/// parameter on another drive object.
		/// </summary>
		private readonly IDccBicoServerAdapter m_BicoServer;
		/// <summary>
		/// Converts pins into fixed BICO parameters when the import marks a published pin as BICO
		/// but the created pin is not.
		/// </summary>
		private readonly IBicoConnectionCreator m_BicoConnectionCreator;
		/// <summary>
		/// Wraps the domain objects of published parameter pins as UBlockPin in Process(Parameter).
		/// </summary>
		private readonly CompoundFactory m_ObjectFactory;
		/// <summary>
		/// Set when a textual external variable had to be created in a non-upload import; checked
		/// at the end of CreateConnections to send one grouped missed-partner message.
		/// </summary>
		private bool m_IsRequiredMissedConnectionPartnerMessage;
		/// <summary>
		/// Parameter numbers defined in the chart container before any chart of this import is
		/// processed; Execute uses it to order parameter processing and SetParameters rejects KHP
		/// parameters found in it.
		/// </summary>
		private DccParameterNumberSet m_AlreadyDefinedParameterNumbers;
		/// <summary>
		/// Filled lazily on the first KHP chart with the hashes of all retain block infos of the
		/// device, then grown by each imported KHP chart so that two charts of the same import also
		/// collide.
		/// </summary>
		private HashSet<string> m_AllNVRamBlockHashesOfDevice;
		/// <summary>
		/// This event is intended for the ChartImporter client that will handle the BicoStubBlock.
		/// </summary>
		public event EventHandler<ConnectionEventArgs> GlobalPinPinReferenceResolvedToBico;
		/// <summary>
		/// Maps an original parameter number to the number it received on the device; only entries
		/// where the two differ are added.
		/// </summary>
		private readonly Dictionary<ushort, ushort> m_RemappedParameters = new Dictionary<ushort, ushort>();

		/// <summary>
		/// Initializes a new instance of the <see cref="CfcGenerator"/> class.
		/// </summary>
		public CfcGenerator(IWorkingContext workingContext, ICoreObject driveObject, ImportProcess process, ImportConfiguration importConfiguration, IFeedbackMessageHelper feedbackOutput)
		{
			m_WorkingContext = workingContext;
			m_DriveObject = new UDriveObject(driveObject);
			m_ImportProcess = process;
			m_ImportConfiguration = importConfiguration;
			// The loaded factory is cast explicitly, so a factory of another type throws
			// InvalidCastException before any import work starts.
			m_ParameterDescriptionFactory = new ParameterDescriptionFactoryWrapper(((ISdrComponentFactory)ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(workingContext, driveObject)).CreateParameterDescriptionFactory());
			m_ParameterChangeNotifier = new ParameterChangeNotifier(workingContext, m_DriveObject);
			m_FeedbackMessageHelper = feedbackOutput;
			m_BicoServer = Utilities.GetDriveObjectService<IDccBicoServerAdapter>(driveObject, m_WorkingContext);
			// The service provider receives the device through a lambda that reads m_DriveObject,
			// which is why m_DriveObject is assigned above; the compound factory and the BICO
			// connection creator both come from this provider.
			var hackInBLServiceProvider = TargetSystemResolver.HackInBLServiceProvider(m_WorkingContext, () => m_DriveObject.Device);
			m_ObjectFactory = hackInBLServiceProvider.GetService<CompoundFactory>();
			m_BicoConnectionCreator = hackInBLServiceProvider.CreateBicoConnectionCreator(m_DriveObject);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CfcGenerator"/> class.
		/// No external actions will be required. The user will not get any informative messages.
		/// </summary>
		public CfcGenerator(IWorkingContext workingContext, ICoreObject driveObject, ImportProcess process, ImportConfiguration importConfiguration)
			: this(workingContext, driveObject, process, importConfiguration, new FeedbackMessageHelper(workingContext))
		{ }

		/// <summary>
		/// Lets callers read the renumbering performed by Process(Parameter) once Execute has
		/// finished.
		/// </summary>
		internal Dictionary<ushort, ushort> RemappedParameters { get { return m_RemappedParameters; } }

		/// <summary>
		/// True for PlusUpload, ClassicUpload and KnowHowProtectionDeactivation; then BICO
		/// connections are not recreated except for global pin references, and BICO pins are
		/// converted without an override value.
		/// </summary>
		private bool ShouldSkipBicoRestoration
		{
			get { return m_ImportProcess == ImportProcess.PlusUpload || m_ImportProcess == ImportProcess.KnowHowProtectionDeactivation || m_ImportProcess == ImportProcess.ClassicUpload; }
		}

		/// <summary>
		/// Adds a chart to the AX?
		/// </summary>
		protected override void Process(Chart chart)
		{
			// The container context must already be the domain object set by
			// Process(ChartContainer); the name and wrapper are validated before anything is
			// created.
			UChartContainer uChartContainer = new UChartContainer(chart.ChartContainer.Context as IDomainObject);
			string chartName = chart.Name;

			ValidateArgumentObject.IsNotNull(uChartContainer);
			ValidateArgumentObject.IsNotNull(chartName);

			// Creation is skipped when the chart reports an associated domain object; during KHP
			// deactivation Execute attaches existing charts to their contexts before this runs.
			if (!chart.HasAssociatedDomainObject)
			{
				CreateChartDomainObject(chart, uChartContainer);
			}

			UChart uChart = new UChart(chart.Context as IDomainObject);
			// Only nested charts get a location, partition and size on their chart statement; the
			// location is taken from the imported position.
			if (!chart.IsRootChart)
			{
				Point sizeOfChart = new Point(chart.Position.XPosition, chart.Position.YPosition);
				uChart.ChartStatement.SetAttribute(DomainObjectIds.ProgramInclusion.Attributes.Location, sizeOfChart);
				uChart.PartitionId = chart.PartitionId;
				uChart.ChartStatement.SetAttribute(DomainObjectIds.ProgramInclusion.Attributes.Size, chart.Size);
			}

			// Applies rows, columns, page and margin settings first; a true result means the sheet
			// count was rejected and the partitioner must rearrange the chart once all elements
			// exist.
			bool layoutDidHaveToBeAdjusted = PartitionConversionNecessary(chart, uChart);

			// Partitions are created in ascending key order, e.g. keys 2, 0, 1 are handled as 0,
			// 1, 2, and GetOrCreate keeps partitions that already exist.
			foreach (KeyValuePair<byte, string> partition in chart.ChartLayout.Partitions.OrderBy(p => p.Key))
			{
				UChartPartition.GetOrCreatePartition(uChart, partition.Key, partition.Value);
			}

			// Chart interfaces are created here, before blocks and nested charts;
			// ProcessChartStatements handles only blocks and nested charts.
			foreach (ChartInterface chartInterface in chart.Interfaces.Values)
			{
				Process(chartInterface);
			}

			ProcessChartStatements(chart);

			// A textblock can be placed over blocks.
			// That is why all blocks must exist before textblocks can be created.
			foreach (TextBlock textBlock in chart.ListOfTextBlock)
			{
				Process(textBlock);
			}

			// It may be that resizing elements is necessary. Therefore all statements have to exist.
			if (layoutDidHaveToBeAdjusted)
			{
				// Runs only when the first layout attempt failed with SheetCountOutOfRange;
				// converts the program to the imported column and row count after blocks, nested
				// charts and text blocks exist.
				ICfcPartitioner cfcPartitioner = Utilities.LoadService<ICfcPartitioner>(m_WorkingContext);
				cfcPartitioner.ConvertImportedChart(uChart.Program, chart.ChartLayout.Columns, chart.ChartLayout.Rows);
			}
		}

		/// <summary>
		/// Adds a chart to the AX?
		/// </summary>
		protected override void Process(KnowHowProtectedChart protectedChart)
		{
			UChartContainer uChartContainer = new UChartContainer(protectedChart.ChartContainer.Context as IDomainObject);
			string chartName = protectedChart.Name;

			ValidateArgumentObject.IsNotNull(uChartContainer);
			ValidateArgumentObject.IsNotNull(chartName);

			// Unlike a plain chart, a KHP chart's domain object is always created, with no check
			// for an existing one.
			CreateChartDomainObject(protectedChart, uChartContainer);

			UChart uChart = new UChart(protectedChart.Context as IDomainObject);

			foreach (KeyValuePair<byte, string> partition in protectedChart.ChartLayout.Partitions.OrderBy(p => p.Key))
			{
				UChartPartition.GetOrCreatePartition(uChart, partition.Key, partition.Value);
			}

			// Each extension library is resolved by Process(Library), which stores its descriptor
			// in the library context; SetLibraries later reads those contexts, so this loop must
			// run first.
			foreach (Library libraryOfChart in protectedChart.UsedExtensionLibraries)
			{
				if (IsStandardLibrary(libraryOfChart))
				{
					// KHP is about coexistence provisioning, thus do the standardlibrary check here
					VerifyStandardLibVersionConsistency(uChartContainer, libraryOfChart);
				}

				Process(libraryOfChart);
			}

			// Marks the chart protected, then persists libraries, encryption data, compiled files,
			// NVRAM hashes and parameters on the chart's data link; an NVRAM or parameter
			// collision throws after the earlier data was already written.
			uChart.SetChartKnowHowProtection(true);
			SetLibraries(uChart, protectedChart);
			SetEncryptionData(uChart, protectedChart);
			SetYdbFiles(uChart, protectedChart);
			CheckAndSetNVRamBlockHashInfo(uChart, protectedChart);
			SetParameters(uChart, protectedChart);
		}

		/// <summary>
		/// Checks if a pin can be instantiated or if a generic pin exists.
		/// If this is the case the Domain-object for this pin-object is saved as context-member
		/// </summary>
		protected override void Process(Pin pin)
		{
			// Requires that Process(Block) created the block and PreparePinsInBlock put the named
			// pin's domain object, possibly null, into pin.Context.
			UBlock uBlock = new UBlock(pin.Block.Context as IDomainObject);
			string pinName = pin.Name;
			IDomainObject domainObjectOfPin = pin.Context as IDomainObject;

			// A pin not found by name is treated as a generic pin: the block is widened to its
			// maximal generic pin count and the lookup is repeated, e.g. a block created with two
			// generic inputs and a maximum of eight is widened to eight; if the pin still does not
			// exist the import fails.
			if (domainObjectOfPin == null)
			{
				uint numberOfMaximalGenericPins = uBlock.NumberOfMaximalGenericPins;
				uBlock.NumberofInputPins = numberOfMaximalGenericPins;
				domainObjectOfPin = uBlock.GetPinByName(pinName);
			}
			if (domainObjectOfPin == null)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_PinNotExists);
			}

			// Values are written before the comment and flags; a value that cannot be parsed
			// aborts the import here.
			SetNonDefaultPinValues(domainObjectOfPin, pin);

			string comment = pin.Comment;
			domainObjectOfPin.SetAttribute(DomainObjectIds.VariableMember.Attributes.Comment, comment);

			// The invisible flag is written in both directions, so the imported visibility always
			// wins over the pin's current setting; ForTest below is only ever set to true, never
			// cleared.
			if (pin.IsInvisible == true)
			{
				if (!domainObjectOfPin.SetAttribute(DomainObjectIds.VariableMember.Attributes.Invisible, true).IsOK)
				{
					throw new XmlImportException(SinamicsResultCode.Import_Error_SetInvisible);
				}
			}
			else
			{
				if (!domainObjectOfPin.SetAttribute(DomainObjectIds.VariableMember.Attributes.Invisible, false).IsOK)
				{
					throw new XmlImportException(SinamicsResultCode.Import_Error_SetInvisible);
				}
			}

			if (pin.IsForTest)
			{
				if (!domainObjectOfPin.SetAttribute(DomainObjectIds.VariableMember.Attributes.ForTest, true).IsOK)
				{
					throw new XmlImportException(SinamicsResultCode.Import_Error_SetTest);
				}
			}

			// A null or empty unit leaves the pin's unit untouched; a rejected unit aborts the
			// import.
			string unit = pin.Unit;
			if (!string.IsNullOrEmpty(unit))
			{
				if (!domainObjectOfPin.SetAttribute(DomainObjectIds.VariableMember.Attributes.Unit, unit).IsOK)
				{
					throw new XmlImportException(SinamicsResultCode.Import_Error_UnitName);
				}
			}

			// Stores the resolved domain object, which Process(Connection), IsConnectable and
			// IsBicoConnection later wrap as UBlockPin.
			pin.Context = domainObjectOfPin;
		}

		protected override void Process(KnowHowProtectedParameter parameter)
		{
			// Converts the textual data type and display type, then the default, min and max
			// strings into comparable values of that data type before the description holder is
			// built.
			var dataType = StringToDataTypeValueConverter.StringToAcxDataType(parameter.DataType);
			var displayType = StringToDataTypeValueConverter.StringToAcxDisplayType(parameter.DisplayType);
			var defaultValue = DataTypeHelper.GetComparableAcxValue(dataType, parameter.DefaultValue);
			var minValue = DataTypeHelper.GetComparableAcxValue(dataType, parameter.Min);
			var maxValue = DataTypeHelper.GetComparableAcxValue(dataType, parameter.Max);

			var parameterDescription = m_ParameterDescriptionFactory.CreateDccParameterDescriptionHolder(
				parameter.ParameterNumber,
				parameter.ParameterText,
				dataType,
				displayType,
				parameter.AcxDecimalPlaces,
				parameter.IsInput,
				parameter.BicoInputType,
				parameter.BicoOutputFlags,
				defaultValue,
				minValue,
				maxValue,
				parameter.UsedBitsMask);

			parameterDescription.UnitText = parameter.Unit;
			parameterDescription.Tracable = parameter.Traceable;
			parameterDescription.DriveAccessLevel = parameter.DriveAccesLevel;

			// The holder is read back by SetParameters, which casts this context to
			// DccParameterDescriptionHolder.
			parameter.Context = parameterDescription;
		}

		/// <summary>
		/// Connects two pins with each other.
		/// </summary>
		protected override void Process(Connection connection)
		{
			// In upload and KHP deactivation imports a BICO connection is dropped unless one end
			// is a global pin reference external variable.
			if (this.ShouldSkipBicoRestoration && IsBicoConnection(connection) && !IsGlobalPinReference(connection))
			{
				return;
			}

			// Non-textual pin-to-pin connections are assigned directly between the two pin
			// expressions; CreateConnectableObjectsConnection returns its result without throwing,
			// so an assignment that CanAssign rejects leaves the pins unconnected.
			if (connection.From is Pin && connection.To is Pin)
			{
				if (!connection.IsTextual)
				{
					Pin pinFrom = connection.From as Pin;
					Pin pinTo = connection.To as Pin;
					UBlockPin uBlockPinFrom = new UBlockPin(pinFrom.Context as IDomainObject);
					UBlockPin uBlockPinTo = new UBlockPin(pinTo.Context as IDomainObject);
					CreateConnectableObjectsConnection(uBlockPinFrom, uBlockPinTo);
				}
				else
				{
					// Textual pin-to-pin connections first get the pin outside the owning chart
					// replaced by a user-defined external variable, then follow the external
					// variable path of CreateConnection.
					PreprocessPinPinTextualConnection(connection);
					CreateConnection(connection);
				}
			}
			else
			{
				CreateConnection(connection);
			}
		}

		protected override void Process(RunTimeGroupSetting runTimeGroupSetting)
		{
			// The chart whose runtime group parameter number matches the setting supplies the
			// program that is assigned to the time slice.
			var timeSliceId = runTimeGroupSetting.AssignedTimeSliceId;
			var chartContainer = runTimeGroupSetting.ChartContainer;
			var uChartContainer = new UChartContainer(chartContainer.Context as IDomainObject);
			var timeSliceSettings = RtgTimeSliceSettings.GetOrCreate(uChartContainer.DriveObject.CoreObject, m_WorkingContext);
			// Takes the first chart with a matching runtime group parameter number from the
			// container's chart map.
			var rtgChart = chartContainer.ChartNameToChartMap.Values.FirstOrDefault(x => x.RuntimeGroupParameterNumber == runTimeGroupSetting.ParameterNumber);
			var program = new UChart(rtgChart.Context as IDomainObject).Program;

			// An unknown time slice id produces a warning message with the drive object and chart
			// name instead of an exception.
			if (!timeSliceSettings.SetExecutionTimeSliceOfRuntimeGroup(program, timeSliceId))
			{
				m_FeedbackMessageHelper.SendFeedbackGroupMessageTimesliceSettingDoesNotExist(
					timeSliceId.ToString(),
					m_DriveObject.Name,
					rtgChart.Name,
					((short)SinamicsResultCode.Warning_TimesliceSettingDoesNotExist).ToString());
			}
		}

		protected override void Process(Parameter parameter)
		{
			// The imported number is kept for comparison; except during KHP deactivation an
			// already defined number is replaced by the next free one, e.g. imported 1005 becomes
			// 1010 when 1005 exists and 1010 is the next free number.
			var originalParameterNumber = parameter.ParameterNumber;
			if (m_ImportProcess != ImportProcess.KnowHowProtectionDeactivation)
			{
				parameter.ParameterNumber = CalculateParameterNumber(parameter.ParameterNumber);
			}

			// Every published partner must be a pin; a chart interface or external variable here
			// aborts the import.
			foreach (ConnectablePartner partner in parameter.PublishedPinsAndInterfaces)
			{
				var internalPin = partner as Pin;
				if (internalPin == null)
				{
					// In ImportCheckUtilities an ParameterData also needs to have an assigned Pin
					throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
				}

				UBlockPin uBlockPin = m_ObjectFactory.CreatePin(internalPin.Context as IDomainObject).PeelAs<UBlockPin>();
				// An unpublished pin gets the imported value written without hooks and is
				// published under the possibly new number; an already published pin is only
				// renumbered when its number differs from the imported one.
				if (!uBlockPin.IsPublished)
				{
					AddRemappedParameterAndSendMessage(parameter, originalParameterNumber, internalPin);
					uBlockPin.SetValueWithoutHook(internalPin.PinValue);
					ParameterHandler.GetInstance(m_WorkingContext, uBlockPin.DriveObject.CoreObject, false).Publish(m_WorkingContext, uBlockPin, parameter.ParameterNumber, parameter.ParameterText, true, m_ParameterChangeNotifier);
				}
				else if (originalParameterNumber != uBlockPin.ParameterNumber)
				{
					AddRemappedParameterAndSendMessage(parameter, originalParameterNumber, internalPin);
					uBlockPin.ModifyParameter(m_WorkingContext, SinamicsTargetAttributes.s_ParameterNumber, parameter.ParameterNumber, true);
				}

				// A pin that is BICO in the import but not on the created block becomes a fixed
				// BICO parameter; only outside upload and KHP deactivation does an input pin
				// receive the imported value as override.
				if (internalPin.IsBico && !uBlockPin.IsBico)
				{
					if (this.ShouldSkipBicoRestoration)
					{
						m_BicoConnectionCreator.ChangeToFixedBicoParameter(uBlockPin, syncToSdr: true, syncToSdrSilently: true);
					}
					else
					{
						CreateBicoParameterAndSetToImportValueOrDefault(uBlockPin, parameter);
					}
				}
				else if (uBlockPin.IsSimpleInputParameter)
				{
					// Min and max are applied only to simple input parameters that were not
					// converted to BICO.
					SetParameterMinAndMaxValue(internalPin, uBlockPin);
				}
			}
		}

		protected override void Process(Block block)
		{
			// The parent chart's context is set by ProcessChartStatements right before this call.
			UChart uChart = new UChart(block.ParentChart.Context as IDomainObject);
			string blockName = block.Name;

			ushort blockAddress = block.BlockAddress;
			string blockComment = block.Comment;
			VariableParams variableParams = new VariableParams();
			variableParams[DomainObjectIds.VariableRoot.Attributes.Name] = blockName;
			// A block without its own comment takes the comment of its block type.
			if (blockComment != null)
			{
				variableParams[DomainObjectIds.VariableRoot.Attributes.Comment] = blockComment;
			}
			else
			{
				variableParams[DomainObjectIds.VariableRoot.Attributes.Comment] = block.BlockType.Comment;
			}
			// The block type context is the domain object set by Process(BlockType) while
			// libraries were processed, so libraries must be processed before any chart.
			variableParams.TypeObject = block.BlockType.Context as IDomainObject;
			StatementParams statementParams = new StatementParams();
			statementParams.VariableRoot = variableParams;
			if (statementParams.VariableRoot.TargetAttributes == null)
			{
				statementParams.VariableRoot.TargetAttributes = new Dictionary<string, object>();
			}
			// The imported block address travels as a target attribute so the created block keeps
			// the same address.
			statementParams.VariableRoot.TargetAttributes.Add(SinamicsTargetAttributes.s_VariableRootBlockAddress, blockAddress);

			// Upload and KHP deactivation imports suppress automatic publishing for the whole
			// block; other imports check predefined parameter numbers of the pin types, which can
			// exclude single numbers from automatic publishing or abort the import.
			if (this.ShouldSkipBicoRestoration)
			{
				EschewAutomaticPublishing(statementParams);
			}
			else
			{
				CheckPinTypesForPredefinedParameterNumberCollisions(block, variableParams.TypeObject, statementParams);
			}

			ICreationResult creationResult = uChart.CfcBody.CreateChild(statementParams);

			if (!creationResult.IsOK)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_BlockCreation);
			}

			IDomainObject createdBlockObject = creationResult.Object;
			// CreateChild may return an invocation object; in that case the block used from here
			// on is the variable linked to it.
			if (createdBlockObject.GetObjectType().Id == DomainObjectIds.FbInvocation.Type)
			{
				createdBlockObject = createdBlockObject.GetLinkedObject(DomainObjectIds.FbInvocation.Relations.AssociatedVariable);
			}

			UBlock uBlock = new UBlock(createdBlockObject);
			uBlock.Position = new Point(block.Position.XPosition, block.Position.YPosition);
			uBlock.PartitionId = block.PartitionId;

			// A zero width or height keeps the default size of the created block.
			if (block.Size.Width != 0 && block.Size.Height != 0)
			{
				uBlock.Size = new Size(block.Size.Width, block.Size.Height);
			}

			// An explicit GenericCount wins; otherwise the number of imported pins with a generic
			// pin type is used, e.g. three such pins give three input pins.
			if (block.HasGeneric)
			{
				if (block.GenericCount != 0)
				{
					uBlock.NumberofInputPins = (uint)block.GenericCount;
				}
				else
				{
					uBlock.NumberofInputPins = (uint)block.MapOfPin.Count(t => t.Value.PinType.IsGeneric);
				}
			}

			// The block context must be set before the pins are prepared and processed.
			block.Context = createdBlockObject;

			// All pin contexts are looked up first; Process(Pin) then resolves missing generic
			// pins and applies values, comments and flags.
			PreparePinsInBlock(uBlock, block);

			foreach (Pin pin in block.MapOfPin.Values)
			{
				Process(pin);
			}
		}

		protected override void Process(Library library)
		{
			// The standard library always maps to the drive object's standard library descriptor
			// without a version check here; KHP charts check its version separately in
			// VerifyStandardLibVersionConsistency.
			if (IsStandardLibrary(library))
			{
				var stdLib = StandardDcbLibraryProvider.GetStandardLibrary(m_WorkingContext, new UDriveObject(m_DriveObject.CoreObject));
				library.Context = stdLib.Library.OaDescriptor;
			}
			else
			{
				// Check Library Availibilty & Version
				// for KHP and "normal" chartimport
				//
				if (library.Name.StartsWith("TP"))
				{
					// name of libraries may have TP as prefix, remove
					library.Name = library.Name.Substring(2);
				}

				// The descriptor uses the name after the TP prefix is removed, e.g. TPAbc becomes
				// Abc, together with the GUID and all version parts.
				DccOaApplicationDescriptor searchedDescriptor = new DccOaApplicationDescriptor(
					library.OaName, library.Name, library.Guid,
					library.MajorVersion, library.MinorVersion, library.ServicePackVersion,
					library.HotfixVersion, library.InterfaceVersion);

				// Availability is judged for the whole device; the same version or a higher minor
				// version is accepted, any other outcome throws.
				LibraryAvailability libraryAvailability = LibraryAvailabilityChecker.DetermineExtensionLibraryAvailability(m_DriveObject.UDevice, searchedDescriptor, out DccOaApplicationDescriptor firstAvailLibDesc, true);
				switch (libraryAvailability)
				{
					case LibraryAvailability.AvailableWithSameVersion:
					case LibraryAvailability.AvailableWithHigherMinorVersion:
						{
							library.Context = firstAvailLibDesc;
							// The first available library descriptor becomes the library context,
							// and the loaded library must support the device or its failure result
							// is thrown.
							DcbLibrary dcbLibraryToCheck = ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(m_DriveObject.CoreObject, firstAvailLibDesc);
							SinamicsResult importable = LibraryHelpers.AssertIsDeviceSupportedByLibrary(m_WorkingContext, m_DriveObject.UDevice, dcbLibraryToCheck);
							if (!importable.IsOK)
							{
								throw new XmlImportException(importable);
							}
							break;
						}
					case LibraryAvailability.CannotBeUsed:
						{
							// With a null ShortName the full three-part version is reported,
							// otherwise only major and minor with an unknown service pack; the
							// library name of the descriptor is reported either way.
							if (library.ShortName == null)
							{
								throw new XmlImportException(SinamicsResultCode.Import_Error_DcbTypeDifferentVersionAlreadyUsed, searchedDescriptor.LibraryName,
									LibraryHelpers.GetFormattedVersionString(library.MajorVersion, library.MinorVersion, library.ServicePackVersion),
									LibraryHelpers.GetFormattedVersionString(firstAvailLibDesc.MajorVersion, firstAvailLibDesc.MinorVersion, firstAvailLibDesc.ServicePackVersion));
							}
							else
							{
								throw new XmlImportException(SinamicsResultCode.Import_Error_DcbTypeDifferentVersionAlreadyUsed, searchedDescriptor.LibraryName,
									LibraryHelpers.GetFormattedVersionStringWithUnknownSP(library.MajorVersion, library.MinorVersion),
									LibraryHelpers.GetFormattedVersionString(firstAvailLibDesc.MajorVersion, firstAvailLibDesc.MinorVersion, firstAvailLibDesc.ServicePackVersion));
							}
						}
					case LibraryAvailability.NotAvailable:
					default:
						// Same version format choice as above, but the reported name is ShortName
						// when present and the stripped Name otherwise.
						if (library.ShortName == null)
						{
							throw new XmlImportException(SinamicsResultCode.Import_Error_NotSupportedLibrary, library.Name,
								LibraryHelpers.GetFormattedVersionString(library.MajorVersion, library.MinorVersion, library.ServicePackVersion));
						}
						else
						{
							throw new XmlImportException(SinamicsResultCode.Import_Error_NotSupportedLibrary, library.ShortName,
								LibraryHelpers.GetFormattedVersionStringWithUnknownSP(library.MajorVersion, library.MinorVersion));
						}
				}
			}

			// Block types without a library get the current one; only types whose library context
			// is a DccOaApplicationDescriptor are created, because Process(BlockType) casts that
			// context.
			foreach (BlockType blockType in library.MapOfBlockType.Values)
			{
				if (blockType.Library == null)
				{
					blockType.Library = library;
				}
				//prefetching of blocktypes is important for block creation later on
				if (blockType.Library.Context is DccOaApplicationDescriptor)
				{
					Process(blockType);
				}
			}
		}

		/// <summary>
		/// Creates a chart container.
		/// </summary>
		protected override void Process(ChartContainer chartContainer)
		{
			// A null container aborts with the same-name error code before any domain object is
			// touched.
			if (chartContainer == null)
			{
				throw new XmlImportException(Siemens.MC.Drives.Dcc.DccLogic.Common.SinamicsResultCode.Import_Error_ContainsChartWithSameName);
			}

			// The drive object's chart container is fetched or created and becomes the context
			// that all charts, block types and connections read later.
			IDomainObject cfcChartContainer = NavigationChartContainer.GetOrCreateChartContainer(m_WorkingContext, m_DriveObject.CoreObject);
			chartContainer.Context = cfcChartContainer;

			// KHP deactivation and RenameOnConflict both skip the name collision check;
			// deactivation reuses the existing charts of the same name.
			if (m_ImportProcess == ImportProcess.KnowHowProtectionDeactivation)
			{
				return;
			}

			if (m_ImportConfiguration.HasFlag(ImportConfiguration.RenameOnConflict))
			{
				// The user has explicitly allowed duplicate chart names.
				return;
			}

			CheckChartNameCollision(chartContainer, cfcChartContainer);
		}

		protected override void Process(BlockType blockType)
		{
			IDomainObject chartContainerContext = blockType.ChartContainer.Context as IDomainObject;
			// The direct cast requires the library context to be a DccOaApplicationDescriptor and
			// throws otherwise.
			DccOaApplicationDescriptor usedLib = (DccOaApplicationDescriptor)blockType.Library.Context;

			UChartContainer uChartContainer = new UChartContainer(chartContainerContext);
			UBlockType uBlockType;
			// Gets an existing block type of this name and library in the container or creates it;
			// a failed result aborts with the type name.
			var createDocumentResult = UBlockType.GetOrCreate(m_WorkingContext, uChartContainer, blockType.Name, usedLib, out uBlockType);
			if (!createDocumentResult.IsOK)
			{
				throw new XmlImportException(SinamicsResultCode.Error_BlockTypeCreation, blockType.Name);
			}
			blockType.Context = uBlockType.DomainObject;
			// containing an "internal" pin for generic purposes.
			var genericPin = uBlockType.GenericPin;

			// GenericPinName is recorded only when the block type has a generic pin.
			if (genericPin != null)
			{
				blockType.GenericPinName = genericPin.Name;
			}
		}

		protected override void Process(TextBlock textBlock)
		{
			// Builds creation parameters from position, size, partition and the full text layout;
			// position and size are stored under numeric keys, all other values under named text
			// block attributes.
			Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams objParams = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams(35);
			objParams.TargetAttributes = new Dictionary<string, object>();

			Point points = new Point();
			points.X = textBlock.Position.XPosition;
			points.Y = textBlock.Position.YPosition;
			Size size = new Size();
			size.Height = textBlock.Size.Height;
			size.Width = textBlock.Size.Width;

			objParams[18] = points;
			objParams[DomainObjectIds.TextBlock.Attributes.PartitionId] = textBlock.PartitionId;
			objParams[19] = size;

			objParams[DomainObjectIds.TextBlock.Attributes.Font] = textBlock.TextLayout.Font;
			objParams[DomainObjectIds.TextBlock.Attributes.FontSize] = textBlock.TextLayout.FontSize;
			objParams[DomainObjectIds.TextBlock.Attributes.TextColor] = textBlock.TextLayout.TextColor;
			objParams[DomainObjectIds.TextBlock.Attributes.BackColor] = textBlock.TextLayout.BackColor;
			objParams[DomainObjectIds.TextBlock.Attributes.LineColor] = textBlock.TextLayout.LineColor;
			objParams[DomainObjectIds.TextBlock.Attributes.LineWidth] = textBlock.TextLayout.LineWidth;
			objParams[DomainObjectIds.TextBlock.Attributes.Alignment] = textBlock.TextLayout.Alignment;
			objParams[DomainObjectIds.TextBlock.Attributes.AutoWrap] = textBlock.TextLayout.AutoWrap;
			objParams[DomainObjectIds.TextBlock.Attributes.Background] = textBlock.TextLayout.Background;
			objParams[DomainObjectIds.TextBlock.Attributes.Wallpaper] = textBlock.TextLayout.Wallpaper;
			objParams[DomainObjectIds.TextBlock.Attributes.WallpaperGamma] = textBlock.TextLayout.WallpaperGamma;

			objParams[DomainObjectIds.TextBlock.Attributes.Comment] = textBlock.Text;
			// The imported text block id is kept as a target attribute of the created text block.
			objParams.TargetAttributes[SinamicsTargetAttributes.s_TextblockId] = textBlock.Id;

			// Text blocks are created on the chart body after all blocks, because Process(Chart)
			// processes them last.
			UChart chart = new UChart(textBlock.Chart.Context as IDomainObject);
			if (!chart.CfcBody.CreateChild(objParams).IsOK)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_TextblockCreation);
			}
		}

		protected override void Process(PinType pinType)
		{
			// Pin types are never processed on their own by this class; reaching this override
			// throws NotSupportedException.
			throw new NotSupportedException();
		}

		protected override void Process(ChartInterface chartInterface)
		{
			// The chart must already have its domain object, so interfaces are processed from
			// Process(Chart); a null result aborts with the interface name and the chart's
			// connection string.
			UChart uChart = new UChart(chartInterface.Chart.Context as IDomainObject);
			IDomainObject chartInterfaceDomainObject = uChart.CreateChartInterface(chartInterface.GetObjectParams());

			if (chartInterfaceDomainObject == null)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_InterfaceCreation, chartInterface.Name, chartInterface.Chart.TiaConnectionString);
			}

			chartInterface.Context = chartInterfaceDomainObject;
		}

		internal void Execute(ChartContainer chartContainer)
		{
			// Entry point; each step below reads contexts or state set by the steps before it, so
			// they run in this fixed order.
			m_ChartContainer = chartContainer;
			Process(m_ChartContainer);

			// Libraries are processed before charts so that block types exist and carry contexts
			// when blocks are created.
			foreach (Library library in m_ChartContainer.MapOfUsedLibrary.Values)
			{
				Process(library);
			}
			var uChartContainer = new UChartContainer(m_ChartContainer.Context as IDomainObject);
			// Snapshot of parameter numbers defined before any chart of this import is created.
			m_AlreadyDefinedParameterNumbers = uChartContainer.CollectDefinedParams(m_WorkingContext);

			// During KHP deactivation the existing charts of the same names are attached as
			// contexts, so Process(Chart) reuses them instead of creating new ones.
			if (m_ImportProcess == ImportProcess.KnowHowProtectionDeactivation)
			{
				foreach (var charts in m_ChartContainer.ChartNameToChartMap.Values)
				{
					IDomainObject existingChart = uChartContainer.GetChartByName(charts.Name);
					charts.Context = existingChart;
				}
			}

			foreach (Chart chart in m_ChartContainer.ChartNameToChartMap.Values)
			{
				// Each chart is dispatched by its runtime type: plain charts take the layout and
				// statement path, KHP charts the protected path.
				if (!(chart is KnowHowProtectedChart protectedChart))
				{
					Process(chart);
				}
				else
				{
					Process(protectedChart);
				}
			}

			// If the ID of an PUBLISED_PARAMETER is not already defined, then the parameter is to be set to this Id.
			// Otherwise a new PUBLISED_PARAMETER with a new unique Id will be created.
			// To avoid wrong behavior when the NAMED_PARAMETER_LOCAL is published, the PUBLISED_PARAMETER need to be set first.
			var unpublishedParameter = new List<Parameter>();
			// Parameters whose numbers are still free are processed first and keep them; colliding
			// ones follow, e.g. with 1000 defined and imports 1000 and 1001, 1001 goes first and
			// 1000 then receives a free number.
			foreach (Parameter parameter in m_ChartContainer.MapOfUsedParameter.Values)
			{
				if (m_AlreadyDefinedParameterNumbers.Contains(parameter.ParameterNumber))
				{
					unpublishedParameter.Add(parameter);
					continue;
				}
				Process(parameter);
			}
			foreach (Parameter parameter in unpublishedParameter)
			{
				Process(parameter);
			}
			// Parameter clients are notified once after all publications rather than after each
			// parameter.
			m_ParameterChangeNotifier.NotifyParameterClientsIfNecessary();

			// Creates the Cfc-connections between blocks.
			// The HashSet has the variables, which shall be connected.
			CreateConnections(m_ChartContainer.ConnectionSet);

			// Connections of KHP charts are held on each chart and created after the
			// container-level connections.
			var khpCharts = m_ChartContainer.ChartNameToChartMap.Values.OfType<KnowHowProtectedChart>();
			foreach (var khpChart in khpCharts)
			{
				CreateConnections(khpChart.Connections);
			}

			// create the necessary timeslices for the imported runtimegroups. Timeslice-Id , chart
			if (m_ImportProcess != ImportProcess.KnowHowProtectionDeactivation)
			{
				// Skipped during KHP deactivation; each runtime group setting assigns its chart's
				// program to the configured time slice.
				foreach (var rtg in m_ChartContainer.MapOfUsedRunTimeGroupSetting.Values)
				{
					Process(rtg);
				}
			}
		}

		private void CreateConnections(HashSet<Connection> connections)
		{
			// Special case needs to be handled last.
			// The case of a textual connection between two pins shall be resolved at last,
			// so that a real connection can be ensured.
			List<Connection> textualPinPinConnections = new List<Connection>();
			List<Connection> onlyTextualConnections = new List<Connection>();
			// Connections ending at a pin or chart interface are processed immediately; other
			// textual ones go to the second pass, all remaining ones to the third.
			foreach (Connection connection in connections)
			{
				if (connection.To is Pin || connection.To is ChartInterface)
				{
					Process(connection);
				}
				else if (connection.IsTextual)
				{
					textualPinPinConnections.Add(connection);
				}
				else
				{
					onlyTextualConnections.Add(connection);
				}
			}

			foreach (Connection connection in textualPinPinConnections)
			{
				Process(connection);
			}

			foreach (Connection connection in onlyTextualConnections)
			{
				Process(connection);
			}

			// One grouped message covers every textual external variable that was created for a
			// missing partner.
			if (m_IsRequiredMissedConnectionPartnerMessage)
			{
				m_FeedbackMessageHelper.SendFeedbackGroupMessageMissedConnectionPartnerLong();
			}
		}

		private bool CreateDccDccConnection(IDomainObject connectionPartner, UDriveObject localDriveObject, Chart chart, ExternalVariable externalVariable, bool isDriveLocalPinConnection)
		{
			// Searches the local drive object, or the whole device for global references, for the
			// partner path of the external variable; more than one match aborts, none returns
			// false so the caller continues with BICO or textual handling.
			var foundConnectionPartnersWithExternalVariable = SearchForOtherParty(chart, externalVariable.PathToConnectableObject, localDriveObject, isDriveLocalPinConnection, (IExpression)connectionPartner);

			if (foundConnectionPartnersWithExternalVariable.Count > 1)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_ResolveNotUniquePinPinConnection);
			}
			else if (foundConnectionPartnersWithExternalVariable.Count == 1)
			{
				IConnectableObject otherPartner = foundConnectionPartnersWithExternalVariable[0].Item1;
				var externalVarOfOtherPartner = foundConnectionPartnersWithExternalVariable[0].Item2;
				// A partner found through a textual external variable first loses that assignment,
				// since the direct connection replaces it.
				if (externalVarOfOtherPartner != null)
				{
					var externalAssignment = externalVarOfOtherPartner.Value.GetConnectedAssignment(otherPartner);
					externalAssignment.Delete();
				}
				// On the same drive object a plain assignment is made between pin or interface;
				// across drive objects only pins are allowed and a BICO connection is created
				// unless BICO restoration is skipped.
				if (otherPartner.UChart.DriveObject.DriveObjectId == localDriveObject.DriveObjectId)
				{
					IConnectableObject connectableConnectionPartner = null;
					if (connectionPartner.GetObjectType().Id == DomainObjectIds.VariableMember.Type)
					{
						connectableConnectionPartner = new UBlockPin(connectionPartner);
					}
					else if (connectionPartner.GetObjectType().Id == DomainObjectIds.IOVariable.Type)
					{
						connectableConnectionPartner = new UChartInterface(connectionPartner);
					}
					else
					{
						// Can't happen, because it's ensured in CreateConnection Method.
						throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
					}
					CreateConnectableObjectsConnection(connectableConnectionPartner, otherPartner);
				}
				else
				{
					if (otherPartner is UBlockPin == false)
					{
						throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
					}
					if (!this.ShouldSkipBicoRestoration)
					{
						CreateBicoBicoConnection(connectionPartner, localDriveObject, otherPartner as UBlockPin);
					}

					UBlockPin uBlockPin = new UBlockPin(connectionPartner);
					UBlockPin pinOfOtherPartner = otherPartner as UBlockPin;
					// The event pair is ordered by the local pin's direction: a local input is
					// passed first, otherwise the remote pin is.
					UBlockPin sourcePin = uBlockPin.IsInput ? uBlockPin : pinOfOtherPartner;
					UBlockPin sinkPin = uBlockPin.IsInput ? pinOfOtherPartner : uBlockPin;

					// Raised even when BICO restoration is skipped, so a subscriber can handle the
					// resolved global reference itself.
					GlobalPinPinReferenceResolvedToBico?.Invoke(this, new ConnectionEventArgs(sourcePin, sinkPin));
				}

				return true;
			}
			return false;
		}

		private void CreateBicoBicoConnection(IDomainObject localConnectionPartner, UDriveObject localDriveObject, UBlockPin uBlockPin)
		{
			// Only block pins can take part; a chart interface as local partner aborts the import.
			if (localConnectionPartner.GetObjectType().Id != DomainObjectIds.VariableMember.Type)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
			}
			UBlockPin sourceUPin, uSinkPin;
			BicoHandler bicoHandler;
			// If the remote pin is not an output it becomes the sink and the local pin the source,
			// otherwise the reverse; the handler always comes from the source pin's device.
			if (!uBlockPin.IsOutput)
			{
				sourceUPin = new UBlockPin(localConnectionPartner);
				bicoHandler = BicoHandler.GetHandler(m_WorkingContext, localDriveObject.Device);
				uSinkPin = uBlockPin;
			}
			else
			{
				sourceUPin = uBlockPin;
				bicoHandler = BicoHandler.GetHandler(m_WorkingContext, uBlockPin.DriveObject.Device);
				uSinkPin = new UBlockPin(localConnectionPartner);
			}
			// The sink references the source by drive object id, parameter number and its possible
			// BICO connection type; both values are nullable and .Value throws
			// InvalidOperationException when the source pin has none.
			bicoHandler.CreateBicoConnection(uSinkPin.VariableMember, new BicoParameterReference(sourceUPin.DriveObject.DriveObjectId,
				new DccParameterIdentifier(sourceUPin.ParameterNumber.Value, DccParameterIdentifier.HeaderType.ParameterNumberfileIndex), sourceUPin.PossibleBicoConnectionType.Value,
				true), forceSync: false);
		}

		private string GetConnectionPartnerName(Chart chart, IDomainObject connectionPartner)
		{
			// Builds the textual path a textual external variable carries: chart, block and pin
			// for pins, chart and name for interfaces; other object types return an empty string.
			string connectionPartnerName = string.Empty;
			if (connectionPartner.IsTypeOf(DomainObjectIds.VariableMember.Type))
			{
				UBlockPin uBlockPin = new UBlockPin(connectionPartner);
				connectionPartnerName = string.Format(InternalModelConstants.s_TextualPathToPinFormat, chart.TiaConnectionString, uBlockPin.Block.Name, uBlockPin.Name);
			}
			else if (connectionPartner.IsTypeOf(DomainObjectIds.IOVariable.Type))
			{
				connectionPartnerName = string.Format(InternalModelConstants.s_TextualPathToChartInterfaceFormat, chart.TiaConnectionString, connectionPartner.Name);
			}

			return connectionPartnerName;
		}

		private IEsResult CreateConnectableObjectsConnection(IConnectableObject partner1, IConnectableObject partner2)
		{
			// connectionFrom is partner2 when partner1 is an input, else partner1; CanAssign is
			// checked first and a failing result is returned without throwing.
			IExpression connectionFrom = partner1.IsInput ? partner2.IExpression : partner1.IExpression;
			IExpression connectionTo = partner1.IsInput ? partner1.IExpression : partner2.IExpression;
			ICreationResult assignmentResult = connectionFrom.CanAssign(connectionTo);
			if (assignmentResult.IsOK)
			{
				assignmentResult = connectionFrom.Assign(connectionTo);
			}

			return assignmentResult;
		}

		private List<Tuple<IConnectableObject, UExternalVariable?>> SearchForOtherParty(Chart chart, List<string> pathToConnectableObject, UDriveObject localDriveObject, bool isDriveObjectLocalConnection, IExpression connectionObject)
		{
			var foundConnectionPartnersWithExternalVariable = new List<Tuple<IConnectableObject, UExternalVariable?>>();
			// The textual name is computed before the path check because it is compared with
			// external variable names below.
			string textualConnection = this.GetConnectionPartnerName(chart, connectionObject);

			// A null path yields no candidates, so CreateDccDccConnection returns false.
			if (pathToConnectableObject == null)
			{
				return foundConnectionPartnersWithExternalVariable;
			}

			// The local drive object is searched first, followed by the device's other drive
			// objects when the reference is global.
			var priorityDriveObjectList = this.GetPriorityDriveObjectList(localDriveObject, isDriveObjectLocalConnection);

			foreach (UDriveObject driveObject in priorityDriveObjectList)
			{
				IConnectableObject otherPartner = InternalModelUtilities.FindUConnectablePartner(m_WorkingContext, driveObject, pathToConnectableObject);
				if (otherPartner == null)
				{
					continue;
				}

				// A partner without external variables is a candidate only if the local expression
				// can be assigned to it; a partner with external variables counts once for each
				// textual one named exactly like the local partner's path, e.g. matches on two
				// drive objects give two candidates and make the caller throw.
				var allExternalVarsOfParnter = otherPartner.ConnectedExternalVariables;
				if (!allExternalVarsOfParnter.Any())
				{
					if (connectionObject.CanAssign(otherPartner.IExpression).IsOK)
					{
						foundConnectionPartnersWithExternalVariable.Add(new Tuple<IConnectableObject, UExternalVariable?>(otherPartner, null));
					}
					continue;
				}

				foreach (UExternalVariable externalVarOfOtherPartner in allExternalVarsOfParnter)
				{
					if (externalVarOfOtherPartner.Name.Equals(textualConnection) && externalVarOfOtherPartner.IsTextualReference)
					{
						foundConnectionPartnersWithExternalVariable.Add(new Tuple<IConnectableObject, UExternalVariable?>(otherPartner, externalVarOfOtherPartner));
					}
				}
			}
			return foundConnectionPartnersWithExternalVariable;
		}

		private List<UDriveObject> GetPriorityDriveObjectList(UDriveObject localDriveObject, bool collectLocalObjectOnly)
		{
			// The local drive object is always first; for global references the device's other
			// drive objects follow after the local one is removed from that list.
			var driveObjectList = new List<UDriveObject> { localDriveObject };

			if (collectLocalObjectOnly == false)
			{
				var otherDrivesOfDevice = localDriveObject.UDevice.DriveObjects;
				otherDrivesOfDevice.Remove(localDriveObject);
				driveObjectList.AddRange(otherDrivesOfDevice);
			}
			return driveObjectList;
		}

		/// <summary>
		/// Creates a connection for the given partners.
		/// </summary>
		private void CreateConnection(Connection connection)
		{
			ConnectablePartner partner1 = connection.From;
			ConnectablePartner partner2 = connection.To;

			// Block pins that are not connectable abort; external variables and chart interfaces
			// always pass this check.
			if (!IsConnectable(partner1) || !IsConnectable(partner2))
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
			}

			ExternalVariable externalVariable1 = partner1 as ExternalVariable;
			ExternalVariable externalVariable2 = partner2 as ExternalVariable;

			// Two external variables form a KHP BICO pair, one external variable links a pin or
			// interface to something outside the chart, and none means a plain connection between
			// the two contexts.
			if (externalVariable1 != null && externalVariable2 != null)
			{
				HandleDoubleExtvarConnection(externalVariable1, externalVariable2);
				return;
			}

			if (externalVariable1 != null || externalVariable2 != null)
			{
				// In upload and KHP deactivation imports only global pin references are resolved;
				// other external links are dropped silently.
				if (this.ShouldSkipBicoRestoration && !IsGlobalPinReference(connection))
				{
					return;
				}

				// The partner that is not the external variable is the local one.
				var localConnectionPartner = (externalVariable1 != null ? partner2 : partner1);
				var externalVariable = externalVariable1 ?? externalVariable2;

				CreateExternalVariableConnection(localConnectionPartner, externalVariable);
			}
			else
			{
				IExpression expressionPartner1 = partner1.Context as IExpression;
				IExpression expressionPartner2 = partner2.Context as IExpression;

				CreateCfcConnection(expressionPartner1, expressionPartner2);
			}
		}

		private void HandleDoubleExtvarConnection(ExternalVariable fromExternal, ExternalVariable toExternal)
		{
			// At least one side must be a KhpBicoReference; any other pair of external variables
			// is illegal.
			if (fromExternal.PartnerType != ExternalVariable.ExternalVariableType.KhpBicoReference &&
				toExternal.PartnerType != ExternalVariable.ExternalVariableType.KhpBicoReference)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
			}

			if (this.ShouldSkipBicoRestoration)
			{
				return;
			}

			HandleKhpConnection(fromExternal, toExternal);
		}

		private void HandleKhpConnection(ExternalVariable fromExternal, ExternalVariable toExternal)
		{
			// A local pair is set to the chart container's drive object and connected with To as
			// sink and From as source; a pair reaching another drive object is not created, the
			// remote sink is reset and a message names both sides.
			if (IsLocalKhpBicoConnection(fromExternal, toExternal))
			{
				ChangeDOIDOfConnectionToLocalDOID(fromExternal, toExternal);
				CreateKhpBicoConnection(toExternal, fromExternal);
			}
			else
			{
				ResetParameterWithGlobalConnection(toExternal);
				m_FeedbackMessageHelper.SendFeedbackGroupMessageConnectionNotCreatedLong(toExternal.DisplayText, fromExternal.DisplayText);
			}
		}

		private void ChangeDOIDOfConnectionToLocalDOID(ExternalVariable fromExternal, ExternalVariable toExternal)
		{
			// Both sides get the drive object id of the drive object that owns the chart
			// container.
			var localDoId = new UChartContainer(m_ChartContainer.Context as IDomainObject).DriveObject.DriveObjectId;
			fromExternal.Bico.DriveObjectId = localDoId;
			toExternal.Bico.DriveObjectId = localDoId;
		}

		private void ResetParameterWithGlobalConnection(ExternalVariable toExternal)
		{
			UDriveObject localDriveObject = new UChartContainer(m_ChartContainer.Context as IDomainObject).DriveObject;
			UDevice device = localDriveObject.UDevice;
			// A remote drive object that cannot be found means there is nothing to reset.
			UDriveObject otherDriveObject = device.GetDriveObjectById(toExternal.BicoParameterReference.DriveObjectId, localDriveObject);

			if (otherDriveObject == null)
			{
				return;
			}

			BicoHandler bicoHandler = BicoHandler.GetHandler(m_WorkingContext, m_DriveObject.Device);
			bicoHandler.ResetBicoSink(otherDriveObject.CoreObject, toExternal.BicoParameterReference.ParameterIdentifier);
		}

		private bool IsLocalKhpBicoConnection(ExternalVariable partner1External, ExternalVariable partner2External)
		{
			// Local when both ids equal the container's drive object, both are NoDevNumber, or one
			// is the container's id and the other NoDevNumber; e.g. on drive object 3 the pairs
			// (3,3), (NoDevNumber,3) and (3,NoDevNumber) are local, (3,5) is not.
			return m_ChartContainer.DriveObject.DriveObjectId == partner1External.DriveObjectId && m_ChartContainer.DriveObject.DriveObjectId == partner2External.DriveObjectId
				|| (partner2External.DriveObjectId == Siemens.Welrator.HwCpuInterface.Constants.NoDevNumber && partner1External.DriveObjectId == Siemens.Welrator.HwCpuInterface.Constants.NoDevNumber)
				|| (partner2External.DriveObjectId == m_ChartContainer.DriveObject.DriveObjectId && partner1External.DriveObjectId == Siemens.Welrator.HwCpuInterface.Constants.NoDevNumber)
				|| (partner2External.DriveObjectId == Siemens.Welrator.HwCpuInterface.Constants.NoDevNumber && partner1External.DriveObjectId == m_ChartContainer.DriveObject.DriveObjectId);
		}

		private void CreateKhpBicoConnection(ExternalVariable sinkExternalVariable, ExternalVariable sourceExternalVariable)
		{
			var device = m_DriveObject.UDevice;
			// Both the sink and the source drive object must exist on the device, otherwise the
			// connection is illegal.
			UDriveObject sinkDriveObject = device.GetDriveObjectById(sinkExternalVariable.DriveObjectId, null);
			if (sinkDriveObject == null)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
			}
			UDriveObject srcDriveObject = device.GetDriveObjectById(sourceExternalVariable.DriveObjectId, null);
			if (srcDriveObject == null)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
			}
			DccParameterReference sinkReference = m_BicoServer.DccBicoReferenceFactory.CreateBicoSinkReference(sinkDriveObject.CoreObject, sinkExternalVariable.BicoParameterReference.ParameterIdentifier);
			DccBicoSourceReference sourceReference = m_BicoServer.DccBicoReferenceFactory.CreateBicoSourceReference(srcDriveObject.CoreObject, sourceExternalVariable.BicoParameterReference.ParameterIdentifier);
			// When either reference cannot be built, one missed-partner message is sent and no
			// connection is set.
			if (sinkReference == null || sourceReference == null)
			{
				m_FeedbackMessageHelper.SendFeedbackSingleMessageMissedConnectionPartnerLong(true);
				return;
			}
			m_BicoServer.SetConnection(sinkReference, sourceReference);
		}

		private void CreateExternalVariableConnection(ConnectablePartner pinOrInterface, ExternalVariable externalVariable)
		{
			// Tries in turn: a direct DCC-to-DCC connection for pin, global pin and chart
			// interface references; a local external variable for BICO-connectable pins; the
			// not-created feedback; and last a textual external variable that waits for its
			// partner.
			IConnectableObject uConnectablePartner = ConnectableFactory.CreateConnectableObject(pinOrInterface.Context as IDomainObject);
			UDriveObject localDriveObject = uConnectablePartner.UChart.UChartContainer.DriveObject;

			if (externalVariable.PartnerType == ExternalVariable.ExternalVariableType.PinReference
				|| externalVariable.PartnerType == ExternalVariable.ExternalVariableType.GlobalPinReference
				|| externalVariable.PartnerType == ExternalVariable.ExternalVariableType.ChartInterface)
			{
				// Only GlobalPinReference searches the other drive objects of the device.
				var isDriveLocalPinConnection = externalVariable.PartnerType != ExternalVariable.ExternalVariableType.GlobalPinReference;
				if (this.CreateDccDccConnection(uConnectablePartner.DomainObject, localDriveObject, pinOrInterface.Chart, externalVariable, isDriveLocalPinConnection))
				{
					return;
				}
			}

			// For a BICO-connectable pin a non-local reference is never connected; an output pin
			// first resets a remote sink that still points at it, then a not-created message is
			// sent.
			if (uConnectablePartner is UBlockPin uBlockPin && ParameterHandler.AreBicoConnectable(m_WorkingContext, uBlockPin, externalVariable.BicoParameterReference))
			{
				if (!externalVariable.IsLocalReference)
				{
					if (uBlockPin.IsOutput)
					{
						this.ResetSinkInputParamOfExtvarOnOtherDOIfItBicoReferencesTheSourcePin(uBlockPin, externalVariable);
					}
					m_FeedbackMessageHelper.SendFeedbackGroupMessageConnectionNotCreatedLong(uBlockPin, externalVariable.DisplayText);
					return;
				}

				// For local references, existing sink externals referring to the same parameter
				// are removed first; the returned texts describe what was withdrawn, and null
				// means nothing to report.
				var changedParamValueText = RemoveExternalConnectionsAndPrepareFeedback(uBlockPin, externalVariable);

				// Create a new external variable
				string localExtVarName = UExternalVariable.BuildExternalVarNameForParameter(m_WorkingContext, uConnectablePartner.UChart, externalVariable.BicoParameterReference);
				// The external variable is named from the chart and the parameter reference and is
				// fetched or created with overwrite enabled.
				IDomainObject createdExternalVariableObject = UExternalVariable.GetOrCreateExternalVariable(m_WorkingContext, uConnectablePartner, externalVariable.BicoParameterReference, localExtVarName, null, true);
				UExternalVariable createdExternalVariable = new UExternalVariable(createdExternalVariableObject);
				var connectedSinkAssignments = createdExternalVariable.ConnectedSinkAssignments;
				// The first existing sink assignment is passed as old partner so that
				// CreateCfcConnectionNew can replace it when a plain assignment is rejected.
				var connectedCfcSink = connectedSinkAssignments != null ? connectedSinkAssignments.FirstOrDefault() : null;
				// On success a change message is sent only when something was withdrawn; on
				// failure control falls through to the feedback and textual steps.
				if (this.CreateCfcConnectionNew(uConnectablePartner.IExpression, (IExpression)createdExternalVariableObject, connectedCfcSink).IsOK)
				{
					if (changedParamValueText != null && changedParamValueText.Any())
					{
						m_FeedbackMessageHelper.SendFeedbackGroupMessageConnectionChangedLong(uConnectablePartner, createdExternalVariable.DisplayText, changedParamValueText);
					}
					return;
				}
			}

			// The target drive object can't be ensured for a classic upload.
			if (m_ImportProcess != ImportProcess.ClassicUpload)
			{
				// Outputs always get a not-created message and stop here; inputs stop only for
				// non-local references.
				if (this.CheckAndSendFeedbackForNotCreatedExternalConnection(uConnectablePartner, externalVariable))
				{
					return;
				}
			}

			// Textual connections shall only be created when the user knows that the object does not exist and creates it at a later point of time
			IDomainObject textualExternalVariable = UExternalVariable.GetOrCreateExternalVariable(m_WorkingContext, uConnectablePartner, externalVariable.BicoParameterReference, externalVariable.ConnectionString, null, overwrite: false);
			// Marking it textual lets a later import find it by name in SearchForOtherParty and
			// replace it with a real connection.
			UExternalVariable uTextualExternalVariable = new UExternalVariable(textualExternalVariable);
			uTextualExternalVariable.IsTextualReference = true;
			// The imported parameter text is copied only when the referenced parameter does not
			// exist or the external variable has no text yet, and only if the import supplies one.
			if (ParameterHandler.GetParameterObject(uConnectablePartner.UChart.UChartContainer, externalVariable.BicoParameterReference, m_WorkingContext) == null ||
				string.IsNullOrEmpty(uTextualExternalVariable.ParameterText))
			{
				if (!string.IsNullOrEmpty(externalVariable.ParameterText))
				{
					uTextualExternalVariable.ParameterText = externalVariable.ParameterText;
				}
			}
			var createConnectionResult = ((IExpression)uConnectablePartner.DomainObject).Assign(textualExternalVariable);

			// Upload imports never raise the grouped missed-partner message.
			if (m_ImportProcess != ImportProcess.PlusUpload && m_ImportProcess != ImportProcess.ClassicUpload)
				m_IsRequiredMissedConnectionPartnerMessage = true;

			// A failed assignment aborts the import after the external variable was created and
			// the flag set.
			if (!createConnectionResult.IsOK)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_DccImportException);
			}
		}

		private void ResetSinkInputParamOfExtvarOnOtherDOIfItBicoReferencesTheSourcePin(UBlockPin sourcePin, ExternalVariable sinkExternalVar)
		{
			// Looks up the sink parameter on the other drive object and resets it only when its
			// current source is valid, not fixed and equal to this pin's parameter identifier;
			// every other case returns without change.
			var doId = sinkExternalVar.BicoParameterReference.DriveObjectId;
			var device = m_DriveObject.UDevice;
			var driveObject = device.GetDriveObjectById(doId, null);
			if (driveObject == null)
				return;

			var coreObject = driveObject.CoreObject;
			var sinkParamIdentififer = sinkExternalVar.BicoParameterReference.ParameterIdentifier;
			var connectionInfo = m_BicoServer.GetBicoConnectionOnSinkParam(driveObject, sinkParamIdentififer);
			if (connectionInfo == null)
				return;

			if (!connectionInfo.SourceReference.IsValid)
				return;

			if (connectionInfo.SourceReference.IsFixed)
				return;

			var sourceParamIdentifier = connectionInfo.SourceReference.DccParameterReference.DccParameterIdentifier;
			var pinParameterIdentifier = sourcePin.ParameterIdentifier;

			if (sourceParamIdentifier.Equals(pinParameterIdentifier))
			{
				var bicoHandler = BicoHandler.GetHandler(m_WorkingContext, m_DriveObject.Device);
				bicoHandler.ResetBicoSink(coreObject, sinkExternalVar.BicoParameterReference.ParameterIdentifier);
			}
		}

		private bool CheckAndSendFeedbackForNotCreatedExternalConnection(IConnectableObject uConnectablePartner, ExternalVariable externalVariable)
		{
			// Returns true when a message was sent and the caller must stop; false lets an input
			// with a local reference continue to the textual external variable.
			if (uConnectablePartner.IsOutput == true)
			{
				// The FeedbackMessage is only send the first time.
				m_FeedbackMessageHelper.SendFeedbackGroupMessageConnectionNotCreatedLong(uConnectablePartner, externalVariable.DisplayText);
				return true;
			}
			else
			{
				if (externalVariable.IsLocalReference == false)
				{
					m_FeedbackMessageHelper.SendFeedbackGroupMessageConnectionNotCreatedLong(uConnectablePartner, externalVariable.DisplayText);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Creates a Connection between two IExpressions.
		/// </summary>
		private void CreateCfcConnection(IExpression connectionPartner, IExpression otherConnectionPartner)
		{
			// Unlike CreateConnectableObjectsConnection, null contexts or a rejected assignment
			// throw here.
			if (connectionPartner == null || otherConnectionPartner == null)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
			}

			if (connectionPartner.CanAssign(otherConnectionPartner).IsOK)
			{
				connectionPartner.Assign(otherConnectionPartner);
			}
			else
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
			}
		}

		private bool IsConnectable(ConnectablePartner connectionPartner)
		{
			// Only block pins carry a connectability flag; every other partner type counts as
			// connectable.
			if (connectionPartner is Pin)
			{
				UBlockPin uBlockPin = new UBlockPin(connectionPartner.Context as IDomainObject);
				return uBlockPin.IsConnectable;
			}
			return true;
		}

		private void PreprocessPinPinTextualConnection(Connection connection)
		{
			var fromPin = connection.From as Pin;
			var toPin = connection.To as Pin;
			// Only for textual connections owned by a chart: the pin outside that chart is
			// replaced by a user-defined external variable carrying its connection string, e.g.
			// when the From pin's block lies in this chart, From stays and To becomes the
			// external.
			if (connection.IsTextual && connection.Parent is Chart)
			{
				ExternalVariable userDefExtVar = new ExternalVariable();
				userDefExtVar.PartnerType = ExternalVariable.ExternalVariableType.UserDefined;
				var chart = connection.Parent as Chart;
				if (fromPin.Block.ParentChart.Equals(chart))
				{
					userDefExtVar.UserDefinedExternal = toPin.ConnectionString;
					connection.To = userDefExtVar; // otherwise textual conection will be connected internal, and conntype is ignored
				}
				else
				{
					userDefExtVar.UserDefinedExternal = fromPin.ConnectionString;
					connection.From = userDefExtVar;
				}
			}
		}

		private void ChangeOrRemoveTextualConnectionPartner(ushort pinParameterNumber, BicoParameterReference bicoParameterReference, UDriveObject localDriveObject, bool delete)
		{
			if (bicoParameterReference.IsDccBicoParameter == false)
			{
				return;
			}

			UDriveObject remoteDriveObject = localDriveObject.UDevice.GetDriveObjectById(bicoParameterReference.DriveObjectId, null);
			if (remoteDriveObject == null)
			{
				// Target Drive object was deleted, nothing to unconnect
				return;
			}

			ICoreObject coreObject = remoteDriveObject.CoreObject;

			var referencedPin = ParameterHandler.GetInstance(m_WorkingContext, coreObject, false).GetPinByParameterNumber(bicoParameterReference.ParameterIdentifier.ParameterNumber,
				true);

			if (referencedPin != null)
			{
				UBlockPin uPin = new UBlockPin(referencedPin);

				foreach (UExternalVariable externalVariable in uPin.ConnectedExternalVariables)
				{
					// the references external var can only be another pin, because bico connections are not derived through two or more external vars of interconnected patches (sequential connections)
					{
						if (externalVariable.ReferencedParameter.DriveObjectId == localDriveObject.DriveObjectId && externalVariable.ReferencedParameter.ParameterIdentifier.ParameterNumber == pinParameterNumber)
						{
							if (delete)
							{
								externalVariable.GetConnectedAssignment(uPin).Delete();
							}
							else
							{
								UExternalVariable extVar = new UExternalVariable(externalVariable.DomainObject);
								extVar.IsTextualReference = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Current Block.Context = DO of block
		/// only Pin of Block with pin.Context DO available.
		/// </summary>
		private void PreparePinsInBlock(UBlock uBlock, Block block)
		{
			// Each imported pin gets the domain object found by name, or null for a pin that does
			// not exist yet; Process(Pin) handles the null case.
			foreach (Pin pin in block.MapOfPin.Values)
			{
				var pinContext = uBlock.GetPinByName(pin.Name);
				pin.Context = pinContext;
			}
		}

		private void ProcessChartStatements(Chart chart)
		{
			// all ChartInterfaces were already processed on chart level
			// we leave out the interfaces here because of potential future sorting option for elements
			foreach (Statement baseofStatement in chart.OrderedStatements.Values)
			{
				// Statements run in the chart's stored order; blocks get this chart's context as
				// parent context, nested charts are linked to this chart and container and
				// processed recursively through Process(Chart).
				var block = baseofStatement as Block;
				var chartElement = baseofStatement as Chart;
				if (block != null)
				{
					block.ParentChart.Context = chart.Context;
					Process(block);
				}
				else if (chartElement != null)
				{
					chartElement.ChartContainer = chart.ChartContainer;
					chartElement.ParentChart = chart;
					Process(chartElement);
				}
			}
		}

		/// <summary>
		/// Calculates the parameter Number in order to avoid a collision with existing Parameters on the device.
		/// </summary>
		private UInt16 CalculateParameterNumber(UInt16 parameterNumber)
		{
			// A free number is requested only when the given one is already defined on the drive
			// object; zero from GetNextFreeParameterNumber means none is left and aborts the
			// import.
			ParameterManager parameterManager = new ParameterManager(m_WorkingContext, m_DriveObject.CoreObject);
			if (parameterManager.IsParameterAlreadyDefined(parameterNumber))
			{
				parameterNumber = parameterManager.GetNextFreeParameterNumber();
				if (parameterNumber == 0)
				{
					throw new XmlImportException(SinamicsResultCode.Error_NoMoreFreeParameterNumberInDriveObject);
				}
			}
			return parameterNumber;
		}

		private void SetParameterMinAndMaxValue(Pin internalPin, UBlockPin uBlockPin)
		{
			if (uBlockPin.IsInput == false)
			{
				// Ignore Mix and max values, if the pin is a output
				return;
			}
			// Null or empty strings leave the existing limits unchanged.
			if (!string.IsNullOrEmpty(internalPin.Min))
			{
				uBlockPin.SetAssignedParamMinValue(m_WorkingContext, internalPin.Min);
			}

			if (!string.IsNullOrEmpty(internalPin.Max))
			{
				uBlockPin.SetAssignedParamMaxValue(m_WorkingContext, internalPin.Max);
			}
		}

		private void CreateBicoParameterAndSetToImportValueOrDefault(UBlockPin uBlockPin, Parameter parameter)
		{
			// Only inputs get an override value, converted from the imported parameter value to
			// the parameter's data type; outputs pass null.
			ValueType overrideValue = null;
			if (uBlockPin.IsInput == true)
			{
				overrideValue = DataTypeHelper.ConvertToValueType(uBlockPin.Parameter.DataType.GetAcxDataType(true), parameter.Value);
			}
			m_BicoConnectionCreator.ChangeToFixedBicoParameter(uBlockPin, true, true, overrideValue);
		}

		private void CreateChartDomainObject(Chart chart, UChartContainer uChartContainer)
		{
			IDomainObject chartParent;
			// Root charts go into the container's declarations, nested charts under the parent
			// chart's domain object, which must already have been created.
			if (chart.IsRootChart)
			{
				chartParent = uChartContainer.Declarations;
			}
			else
			{
				chartParent = chart.ParentChart.Context as IDomainObject;
			}

			if (chartParent == null)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_ChartCreation);
			}

			ICoreObject destinationFolder = null;
			// Only root charts with a non-empty group path are placed into a folder, which is
			// created on demand.
			if (chart.IsRootChart && chart.GroupPathFromChartContainer != null && chart.GroupPathFromChartContainer.Count > 0)
			{
				destinationFolder = uChartContainer.ProxyData.GetOrCreateFolder(m_WorkingContext, chart.GroupPathFromChartContainer);
			}
			var createDocumentResult = UChart.CreateChart(chartParent, chart.Name, chart.Comment, chart.Author, chart.Version, destinationFolder);

			if (!createDocumentResult.IsOK)
			{
				// ff chart-names are unique, then there can be only one rtg with same number within the project
				const SinamicsResultCode rtg_in_orgdata_exist_in_proj = (SinamicsResultCode)4214;
				// This one result code is rethrown with the same-name error code as its argument;
				// every other failure becomes a generic chart creation error.
				if (createDocumentResult.Code == (int)rtg_in_orgdata_exist_in_proj)
				{
					throw new XmlImportException(rtg_in_orgdata_exist_in_proj, ((int)SinamicsResultCode.Import_Error_ContainsChartWithSameName).ToString());
				}
				throw new XmlImportException(SinamicsResultCode.Import_Error_ChartCreation);
			}
			chart.Context = createDocumentResult.Object;
		}

		private static bool PartitionConversionNecessary(Chart chart, UChart uChart)
		{
			int rows = chart.ChartLayout.Rows;
			int columns = chart.ChartLayout.Columns;
			PageSize pageSize = chart.ChartLayout.PageSize;
			MarginMode marginMode = chart.ChartLayout.MarginMode;
			int marginSize = chart.ChartLayout.MarginSize;
			int marginLines = chart.ChartLayout.MarginLines;
			// All six layout attributes are set in one call.
			IEsResult result = uChart.CfcBody.SetAttributes(new Dictionary<int, object>
			{
				{  DomainObjectIds.Cfc.Attributes.Rows, rows },
				{  DomainObjectIds.Cfc.Attributes.Columns, columns },
				{  DomainObjectIds.Cfc.Attributes.PageSize,  pageSize },
				{  DomainObjectIds.Cfc.Attributes.MarginMode,  marginMode },
				{  DomainObjectIds.Cfc.Attributes.MarginSize,  marginSize },
				{  DomainObjectIds.Cfc.Attributes.MarginLines, marginLines }
			});

			var layoutDidHaveToBeAdjusted = false;
			// If the sheet count is out of range, rows and columns are dropped and only page and
			// margin settings are retried, and the method returns true so the partitioner adapts
			// the chart later; any remaining failure throws.
			if (result.Code == (int)ResultCode.SheetCountOutOfRange)
			{
				layoutDidHaveToBeAdjusted = true;
				result = uChart.CfcBody.SetAttributes(new Dictionary<int, object>
				{
					{  DomainObjectIds.Cfc.Attributes.PageSize,  pageSize },
					{  DomainObjectIds.Cfc.Attributes.MarginMode,  marginMode },
					{  DomainObjectIds.Cfc.Attributes.MarginSize,  marginSize },
					{  DomainObjectIds.Cfc.Attributes.MarginLines, marginLines }
				});
			}
			if (!result.IsOK)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_LayoutSettings);
			}
			return layoutDidHaveToBeAdjusted;
		}

		/// <summary>
		/// The Chart name shal be unique on Chart container level.
		/// </summary>
		private void CheckChartNameCollision(ChartContainer chartContainer, IDomainObject cfcChartContainer)
		{
			UChartContainer uChartContainer = new UChartContainer(cfcChartContainer);
			// Any existing program whose name is also a key of the import's chart map aborts the
			// whole import.
			foreach (IDomainObject chart in uChartContainer.Programs)
			{
				UChart uChart = new UChart(chart);
				if (chartContainer.ChartNameToChartMap.ContainsKey(uChart.Name))
				{
					throw new XmlImportException(Siemens.MC.Drives.Dcc.DccLogic.Common.SinamicsResultCode.Import_Error_ContainsChartWithSameName);
				}
			}
		}

		private Dictionary<object, HashSet<string>> RemoveExternalConnectionsAndPrepareFeedback(UBlockPin uBlockPin, ExternalVariable localExternalVariable)
		{
			// Callers must pass a local reference; the check fails otherwise.
			ArgumentForSQ.VerifyTrue(localExternalVariable.IsLocalReference, "Local external is not a local reference");
			Dictionary<object, HashSet<string>> changedParamValueText = new Dictionary<object, HashSet<string>>();

			var uChartContainer = uBlockPin.UChart.UChartContainer;
			// Only output pins need cleanup; for inputs an empty dictionary is returned, which the
			// caller treats as nothing to report.
			if (uBlockPin.IsOutput)
			{
				// This case is relevant for existing pins to be able to remove existing bico connections, which will be in conflict with the counter sinks on the other dev objs
				bool validExternalDeleted = false;
				var bicoParamRef = localExternalVariable.BicoParameterReference;
				// DCC parameter numbers return null before any change, so only other referenced
				// parameters are cleaned up.
				var sourceParam = bicoParamRef.ParameterIdentifier;
				// graph: parameters w or w/o parameter number/id
				if (ParameterHandler.IsDccParameterNumber(sourceParam.ParameterNumber))
					return null;

				ushort localDoId = uChartContainer.DriveObject.DriveObjectId;
				// Sink externals referring to the parameter are deleted from every root chart
				// except the pin's own, and their partner texts are recorded per chart.
				foreach (var chart in uChartContainer.RootUCharts)
				{
					if (!chart.Equals(uBlockPin.UChart))
					{
						HashSet<string> withdrawnSinks = DeleteAllSinkExternalsOfChartReferringToTheGivenParameter(chart, localDoId, sourceParam, ref validExternalDeleted);
						changedParamValueText[chart] = withdrawnSinks;
					}
				}
				// If no non-textual external was deleted, the parameter itself may still be a
				// connected BICO sink; it is reset and its previous source text recorded under the
				// drive object key, while a missing or non-sink parameter returns null.
				if (!validExternalDeleted)
				{
					var parameterManager = new ParameterManager(m_WorkingContext, m_DriveObject.CoreObject);
					var param = parameterManager.GetParameter(sourceParam);
					if (param == null || !param.DccParameterDescription.IsBicoSink)
						return null;

					string theSinkPinText = ParameterHandler.GetConnectedSourceText(m_DriveObject.CoreObject, sourceParam);
					var bicoHandler = BicoHandler.GetHandler(m_WorkingContext, m_DriveObject.Device);
					bicoHandler.ResetBicoSink(m_DriveObject.CoreObject, sourceParam);
					changedParamValueText[m_DriveObject] = new HashSet<string> { theSinkPinText };
				}
			}
			return changedParamValueText;
		}

		private static HashSet<string> DeleteAllSinkExternalsOfChartReferringToTheGivenParameter(UChart uChart, ushort sinkDoId, DccParameterIdentifier sinkParam, ref bool validExternalDeleted)
		{
			HashSet<string> sourceConnectionPartnerText = new HashSet<string>();
			// Visits all external variables recursively; each BICO sink referring to the given
			// drive object and parameter is deleted after collecting partner texts, e.g. p1234 for
			// an input pin with parameter 1234 and r1234 for an output.
			foreach (UExternalVariable uExternalVariable in uChart.ExternalVariablesRecursive)
			{
				if (uExternalVariable.IsBicoSink && uExternalVariable.IsReferringTo(sinkDoId, sinkParam))
				{
					foreach (IConnectableObject connectionPartner in uExternalVariable.GetConnectionPartners())
					{
						string connectionPartnerText;
						if (connectionPartner is UBlockPin existingPin)
						{
							connectionPartnerText = (connectionPartner.IsInput ? 'p' : 'r') + existingPin.ParameterNumber.Value.ToString();
						}
						else
						{
							ArgumentForSQ.VerifyTrue(false, "Must be unreachable, external variables can only be connected to pins.");
							connectionPartnerText = FeedbackMessageTextFormatter.CreateIConnectableObjectText(connectionPartner, false);
						}
						if (!sourceConnectionPartnerText.Contains(connectionPartnerText))
						{
							sourceConnectionPartnerText.Add(connectionPartnerText);
						}
					}
					// Only non-textual externals set the flag; it is passed by reference so the
					// caller sees it across all charts.
					if (!uExternalVariable.IsTextualReference)
					{
						// Missed partners exist, when there is no external assigned.
						validExternalDeleted = true;
					}
					uExternalVariable.DomainObject.Delete();
				}
			}
			return sourceConnectionPartnerText;
		}

		private IEsResult CreateCfcConnectionNew(IExpression connectionPartner, IExpression otherConnectionPartner, IDomainObject oldConnectionPartner = null)
		{
			if (connectionPartner == null || otherConnectionPartner == null)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
			}

			// If a direct assignment is rejected but an old partner is given, the assignment is
			// made replacing that partner; the result is returned rather than thrown.
			if (connectionPartner.CanAssign(otherConnectionPartner).IsOK)
			{
				return connectionPartner.Assign(otherConnectionPartner);
			}
			else if (oldConnectionPartner != null)
			{
				// This case is used to change a connection, which is overwritten by external var
				return connectionPartner.Assign(otherConnectionPartner, oldConnectionPartner, null);
			}
			else
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_IllegalConnection);
			}
		}

		private void CheckPinTypesForPredefinedParameterNumberCollisions(Block block, IDomainObject blockTypeDomainObject, StatementParams statementParams)
		{
			var blockType = new UBlockType(blockTypeDomainObject);
			var pinTypes = blockType.IOVariables;
			// For each pin type whose comment defines a parameter, the first imported pin of that
			// type decides: a different imported number excludes the predefined number from
			// automatic publishing, e.g. comment 1020 and pin 1030 skip 1020; otherwise the
			// predefined parameter must be publishable or its failure is thrown.
			foreach (IDomainObject pinTypeDO in pinTypes)
			{
				var pin_Type = new UBlockPinType(pinTypeDO);
				var pinTypeCommentHandler = new PinTypeCommentHandler(pin_Type);
				if (pinTypeCommentHandler.IsParameterDefined)
				{
					foreach (Pin pin in block.Pins)
					{
						if (pin.PinType.Name.Equals(pin_Type.Name))
						{
							// check if parameternumber in the drive-side pincomment is changed and therefore conflicts with customer one (which is always unique)
							if (pin.Parameter != null && pin.Parameter.ParameterNumber != pinTypeCommentHandler.ParameterNumber)
							{
								// In order to avoid conflicts, which could happen because of published pins using parameters in the pincomment,
								//  the automatic publish process of the AX framework is disabled for these pins.
								if (statementParams.VariableRoot.TargetSystemData == null)
								{
									// The target system data is created on demand and then
									// collects every predefined number to skip for this block.
									statementParams.VariableRoot.TargetSystemData = new DccTargetSystemData();
								}
								((DccTargetSystemData)statementParams.VariableRoot.TargetSystemData).SkipAutomaticPublishParameters.Add(pinTypeCommentHandler.ParameterNumber);
								break;
							}

							SinamicsResult sinamicsResult = pinTypeCommentHandler.CheckIfPredefinedParameterPublishable(m_WorkingContext);
							if (sinamicsResult.IsOK)
								break;

							throw new XmlImportException(sinamicsResult);
						}
					}
				}
			}
		}

		// actually the DCC does this already, but at the current state not in the right context (aka not on device level, e.g. by XRTY_DELDEV)
		private void EschewAutomaticPublishing(StatementParams statementParams)
		{
			// Creates the target system data on demand and sets the flag that suppresses automatic
			// publishing for the whole block.
			if (statementParams.VariableRoot.TargetSystemData == null)
			{
				statementParams.VariableRoot.TargetSystemData = new DccTargetSystemData();
			}
			((DccTargetSystemData)statementParams.VariableRoot.TargetSystemData).EschewAutomaticPublishing = true;
		}

		private void AddRemappedParameterAndSendMessage(Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects.Parameter parameter, ushort originalParameterNumber, Pin publishedPin)
		{
			// Only real renumberings are recorded and reported, e.g. 1005 to 1010 adds the pair
			// while 1005 to 1005 does nothing.
			if (originalParameterNumber != parameter.ParameterNumber)
			{
				m_RemappedParameters.Add(originalParameterNumber, parameter.ParameterNumber);
				m_FeedbackMessageHelper.SendFeedbackGroupMessageParameterCreateOrChange(parameter, originalParameterNumber, publishedPin);
			}
		}

		private void SetParameters(UChart uChart, KnowHowProtectedChart protectedChart)
		{
			// Sorted by parameter number, so the persisted descriptions come out in ascending
			// order.
			var isTargetSystemParameterDescription = new SortedDictionary<ushort, DccParameterDescriptionHolder>();
			var pm = new ParameterManager(m_WorkingContext, m_DriveObject.CoreObject);
			foreach (KnowHowProtectedParameter knowHowProtectedParameter in protectedChart.MapOfUsedParameters.Values)
			{
				// KHP parameter numbers are kept as imported and never renumbered, so any
				// collision aborts with the number and the chart name.
				var parameterNumber = knowHowProtectedParameter.ParameterNumber;

				// Allow to import the same chart twice - but prohibit import of different charts requiring the same parameters
				if (protectedChart.ChartContainer.MapOfUsedParameter.ContainsKey(parameterNumber) ||
					m_AlreadyDefinedParameterNumbers.Contains(parameterNumber))
				{
					throw new XmlImportException(SinamicsResultCode.ChartKhp_Error_ParameterNumberCollision, parameterNumber.ToString(), protectedChart.Name);
				}

				// For the parameters of the KHP chart: The default values are set as import value, which will be set to drive
				Process(knowHowProtectedParameter);
				// The holder stored by Process(KnowHowProtectedParameter) is recorded, and the
				// parameter is created on the drive object with the imported value and without
				// notification.
				var isTargetSystemParam = (DccParameterDescriptionHolder)knowHowProtectedParameter.Context;
				isTargetSystemParameterDescription.Add(knowHowProtectedParameter.ParameterNumber, isTargetSystemParam);
				var isTargetSystemParamValue = DataTypeHelper.GetComparableAcxValue(isTargetSystemParam.DataType, knowHowProtectedParameter.Value);
				pm.CreateDccParameter(uChart.Name, new ParameterDefinition(isTargetSystemParam), isTargetSystemParamValue, NotificationMode.IgnoreNotification);
			}

			// All descriptions are persisted at once on the chart's data link after every
			// parameter was created.
			var chartData = uChart.GetOrCreateUDccChartDataLink();
			chartData.PersistParameterDescriptions(isTargetSystemParameterDescription);
		}

		private void SetYdbFiles(UChart uChart, KnowHowProtectedChart protectedChart)
		{
			// The compiled files are stored with their paths rewritten to the new chart directory.
			UDccChartData dccChartData = UDccChartData.GetOrCreateLinkedObject(uChart);
			var ydbFiles = ReplaceDccChartDirNameOfYdbFiles(protectedChart, uChart);
			dccChartData.CompileResult = ydbFiles;
		}

		private IDictionary<string, byte[]> ReplaceDccChartDirNameOfYdbFiles(KnowHowProtectedChart protectedChart, UChart uChart)
		{
			var updatedYdbFiles = new Dictionary<string, byte[]>();
			// The old directory name comes from the source drive object id and chart id, the new
			// one from the target; the byte casts keep only the low eight bits of each id.
			var oldDccChartDir = new DccChartDirNameOnSinamics((byte)protectedChart.ChartContainer.DriveObject.DriveObjectId, (byte)protectedChart.ChartId);
			var newDccChartDir = new DccChartDirNameOnSinamics((byte)uChart.DriveObject.DriveObjectId, uChart.RootChartId);

			foreach (var file in protectedChart.YdbFiles)
			{
				// Every occurrence of the old directory name inside a file key is replaced; the
				// file contents are kept as they are.
				string newChartDirName = file.Key.Replace(oldDccChartDir.DirectoryName, newDccChartDir.DirectoryName);
				updatedYdbFiles.Add(newChartDirName, file.Value);
			}

			return updatedYdbFiles;
		}

		private void SetEncryptionData(UChart uChart, KnowHowProtectedChart protectedChart)
		{
			// EncryptionID must be a GUID string, otherwise Guid.Parse throws FormatException; the
			// chart binary is included only when the chart holds encrypted data, else null is
			// persisted together with salt, IV and tag.
			var encryptionId = Guid.Parse(protectedChart.EncryptionID);
			var salt = protectedChart.Salt;
			var iv = protectedChart.InitializationVector;
			var authenticationTag = protectedChart.AuthenticationTag;
			byte[] chartData = null;
			if (protectedChart.HoldsEncryptedData)
			{
				chartData = protectedChart.BinaryFileContent.Value;
			}

			var encryptionInfo = new EncryptionInformation(chartData, salt, iv, authenticationTag, encryptionId);
			UDccChartData uDccChartData = uChart.GetOrCreateUDccChartDataLink();
			uDccChartData.PersistChartEncryptionData(encryptionInfo);
		}

		private void SetLibraries(UChart uChart, KnowHowProtectedChart protectedChart)
		{
			var usedExtensionLibraries = new List<DccOaApplicationDescriptor>();
			UDccChartData uDccChartData = UDccChartData.GetOrCreateLinkedObject(uChart);
			// Collects the descriptors that Process(Library) stored on each used extension
			// library, in the chart's order.
			foreach (Library lib in protectedChart.UsedExtensionLibraries)
			{
				var library = lib.Context as DccOaApplicationDescriptor;
				usedExtensionLibraries.Add(library);
			}
			uDccChartData.PersistLibraryInformation(usedExtensionLibraries);
		}

		private void CheckAndSetNVRamBlockHashInfo(UChart uChart, KnowHowProtectedChart protectedChart)
		{
			// Built only once per generator, on the first KHP chart processed.
			if (m_AllNVRamBlockHashesOfDevice == null)
			{
				m_AllNVRamBlockHashesOfDevice = BlockInstanceNameInfoBase.EnumerateRetainBlockInfosUnderDevice(
					m_WorkingContext, uChart.DriveObject.UDevice).Select(x => x.GetHash()).ToHashSet();
			}
			var hashesToBeApended = protectedChart.NVRamHashes;

			// Any overlap with hashes already on the device or from earlier KHP charts of this
			// import aborts, e.g. a chart with hashes {a, b} fails if a is already present.
			if (m_AllNVRamBlockHashesOfDevice.Overlaps(hashesToBeApended))
			{
				throw new XmlImportException(SinamicsResultCode.ChartKhp_Error_NVRamBlockPreventsSameDeviceChartImport);
			}

			// Added to the shared set so that a later KHP chart of the same import is checked
			// against these hashes too.
			m_AllNVRamBlockHashesOfDevice.UnionWith(hashesToBeApended);

			UDccChartData dccChartData = UDccChartData.GetOrCreateLinkedObject(uChart);
			dccChartData.NVRamBlockHashes = hashesToBeApended;
		}

		/// <summary>
		/// Sets the imported pin value to the pin.
		/// If a connection value overrides the constant or the default value, then the value will not be set.
		/// Boolean pin Valuse are represented with the words "True" and "False",
		/// because Bit and Boolean values are used to configure parameters in binary form.
		/// </summary>
		private void SetNonDefaultPinValues(IDomainObject pinDomainObject, Pin internalPin)
		{
			UBlockPin uBlockPin = new UBlockPin(pinDomainObject);

			// Without an imported default, an unpublished pin's value is parsed with the pin's IEC
			// type and written only if it differs from the pin type's default, e.g. default 0 and
			// value 5 is written; an unparsable value aborts with the pin path and value.
			if (internalPin.Default == null)
			{
				// also does an absolute change in pin type-level for values that are the same as the type default (historically, unknown, like this, to minimize risks)
				if (!internalPin.IsPublished)
				{
					if (ValueConverter.ConvertFromString(m_WorkingContext, uBlockPin.PinIecTypeInfo, internalPin.PinValue, out object objectValue).IsOK)
					{
						if ((objectValue as IComparable).CompareTo(uBlockPin.PinType.DefaultValue) != 0)
						{
							uBlockPin.ActualValue = internalPin.PinValue;
						}
					}
					else
						throw new XmlImportException(SinamicsResultCode.Import_Error_XmlParseError, string.Format("{0}: \"{1}\"", string.Join("/", uBlockPin.Path.ToArray()), internalPin.PinValue));
				}
			}
			else if (internalPin.Default != internalPin.PinValue)
			{
				// With an imported default, the value is written whenever it differs from that
				// default, without parsing either.
				uBlockPin.ActualValue = internalPin.PinValue;
			}
		}

		private bool IsBicoConnection(Connection connection)
		{
			// Decided by the target: a pin target counts when its created pin is BICO, an external
			// variable target counts whenever the source is a pin, anything else is not BICO.
			var toPartner = connection.To;

			if (toPartner is Pin toPin)
			{
				var toUPin = new UBlockPin(toPin.Context as IDomainObject);
				return toUPin.IsBico;
			}
			else if (toPartner is ExternalVariable toExternal)
			{
				return connection.From is Pin;
			}

			return false;
		}

		private bool IsGlobalPinReference(Connection connection)
		{
			// When From is an external variable only From is inspected; To is checked only when
			// From is not an external variable.
			if (connection.From is ExternalVariable fromExternal)
			{
				if (fromExternal.PartnerType == ExternalVariable.ExternalVariableType.GlobalPinReference)
				{
					return true;
				}
			}
			else if (connection.To is ExternalVariable toExternal)
			{
				if (toExternal.PartnerType == ExternalVariable.ExternalVariableType.GlobalPinReference)
				{
					return true;
				}
			}
			return false;
		}

		private bool IsStandardLibrary(Library library)
		{
			// A library counts as standard only when its type compares equal to "Standard".
			return library.LibraryType.CompareTo("Standard") == 0;
		}

		private void VerifyStandardLibVersionConsistency(UChartContainer uChartContainer, Library library)
		{
			var guidToCompare = library.Guid;
			// The null-conditional chain yields null when the container, catalog, standard library
			// or descriptor is missing.
			var standardLibDescriptor = uChartContainer?.DcbTypeCatalog?.StandardLibrary?.OaDescriptor;

			if (standardLibDescriptor == null)
			{
				// If this is the case, then the chart container is just about to be initialized, i.e. the standard library will be used
				return;
			}

			Guid existingStdLibGuid = standardLibDescriptor.Guid;
			// Only the GUIDs are compared; a mismatch reports both versions as three-part version
			// strings under a fixed library label.
			if (guidToCompare != existingStdLibGuid)
			{
				throw new XmlImportException(SinamicsResultCode.Import_Error_DcbTypeDifferentVersionAlreadyUsed,
					"DCBLIB", new Version(library.MajorVersion, library.MinorVersion, library.ServicePackVersion).ToString(),
					new Version(standardLibDescriptor.MajorVersion, standardLibDescriptor.MinorVersion, standardLibDescriptor.ServicePackVersion).ToString());
			}
		}
	}
}
