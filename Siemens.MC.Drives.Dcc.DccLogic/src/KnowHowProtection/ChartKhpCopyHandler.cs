/*
 * Copies know-how-protected charts from a source drive object to a destination drive object.
 * Callers first register each destination/source chart pair, which at once snapshots the source
 * chart's DCC parameter values under the destination chart's name. Later calls copy each chart
 * through a caller-supplied delegate and then carry over the encrypted source data, library and
 * parameter descriptions, and compile data rewritten for the destination ids. After that, the
 * snapshot is written as new destination parameters, and BICO connections to and from them are
 * rebuilt or reported as not created. Protected charts that were not selected can be collected,
 * copied in a second copy run that carries precomputed insertion indices, and then moved into
 * those positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
	/// <summary>
	/// All state is built up by RegisterProtectedChartForCopying. The checks, the copy steps and
	/// the parameter writing only act on charts that were registered before they run.
	/// </summary>
	internal class ChartKhpCopyHandler
	{
		#region Fields and Properties

		private readonly IWorkingContext m_WorkingContext;
		/// <summary>
		/// Maps each destination chart to its source chart. Dictionary.Add throws if the same
		/// destination chart is registered twice.
		/// </summary>
		private readonly Dictionary<UChart, UChart> m_ProtectedDestToSrcCharts;
		/// <summary>
		/// Outer key is the destination chart name. The inner map holds each parameter description
		/// with the value read from the source drive object at registration time. A chart with no
		/// DCC-numbered parameters gets no entry, so an empty map means there is nothing to write
		/// or resolve.
		/// </summary>
		private readonly Dictionary<string, Dictionary<DccParameterDescriptionHolder, object>> m_ProtectedChartsCopiedParameters;
		private readonly UDriveObject m_SourceUDriveObject;
		private readonly UDriveObject m_DestinationUDriveObject;
		private readonly ParameterManager m_SourceDoParameterManager;
		private readonly ParameterManager m_DestDoParameterManager;
		private readonly IDccBicoServerAdapter m_SourceBicoServerAdapter;
		/// <summary>
		/// May be null; every call goes through ?.Invoke.
		/// </summary>
		private readonly Action m_UpdateProgressDelegate;

		/// <summary>
		/// Starts empty, so HandleAdditionalKnowHowProtectedCharts copies nothing extra unless
		/// CollectUnselectedProtectedCharts found charts.
		/// </summary>
		private HashSet<UChart> m_OnlyUnselectedProtectedCharts;
		/// <summary>
		/// Set to true by PopulateSinksWithCopiedValues when a sink on the source drive object has
		/// no matching parameter on the destination. Nothing here resets it to false.
		/// </summary>
		public bool ParameterMissingOnDestination { get; private set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Only wraps both drive objects and creates their parameter managers. No chart or
		/// parameter is read until charts are registered.
		/// </summary>
		public ChartKhpCopyHandler(IWorkingContext workingContext, ICoreObject sourceDriveObjectCoreObject, ICoreObject destDriveObjectCoreObject, Action updateProgressDelegate)
		{
			m_WorkingContext = workingContext;
			m_SourceUDriveObject = new UDriveObject(sourceDriveObjectCoreObject);
			m_SourceDoParameterManager = new ParameterManager(workingContext, sourceDriveObjectCoreObject);
			m_SourceBicoServerAdapter = Utilities.GetDriveObjectService<IDccBicoServerAdapter>(sourceDriveObjectCoreObject, workingContext);
			m_DestinationUDriveObject = new UDriveObject(destDriveObjectCoreObject);
			m_DestDoParameterManager = new ParameterManager(workingContext, destDriveObjectCoreObject);

			m_ProtectedChartsCopiedParameters = new Dictionary<string, Dictionary<DccParameterDescriptionHolder, object>>();
			m_ProtectedDestToSrcCharts = new Dictionary<UChart, UChart>();
			m_UpdateProgressDelegate = updateProgressDelegate;
			ParameterMissingOnDestination = false;

			m_OnlyUnselectedProtectedCharts = new HashSet<UChart>();
		}

		#endregion

		/// <summary>
		/// The count is read live, so call this only after every chart is registered. For example,
		/// three registered charts give 6 steps.
		/// </summary>
		internal int GetTotalProgressSteps()
		{
			// first part consists of copying the charts + collecting parameters (=> number of protected charts)
			// second part consists of writing parameters on destination (1:1 to number of protected charts)
			return m_ProtectedDestToSrcCharts.Count * 2;
		}

		/// <summary>
		/// Only clears the IsCopying flag on registered destination charts; this class never sets
		/// it.
		/// </summary>
		internal void RemoveCopyMark()
		{
			foreach (UChart chart in m_ProtectedDestToSrcCharts.Keys)
			{
				chart.IsCopying = false;
			}
		}

		internal void RegisterProtectedChartForCopying(UChart destinationChart, UChart sourceChart)
		{
			// Dictionary.Add throws on a duplicate destination before any snapshot is taken, so a
			// chart's parameters are never collected twice.
			m_ProtectedDestToSrcCharts.Add(destinationChart, sourceChart);
			CollectDccParametersOfProtectedChart(destinationChart, sourceChart);
		}

		/// <summary>
		/// Charts that were not registered return OK untouched, so a caller can pass every copied
		/// chart. The delegate first copies the chart content, then the KHP data are laid over it.
		/// Progress advances only when both steps succeed; otherwise the first error is returned
		/// unchanged.
		/// </summary>
		internal IEsResult CopyProtectedChart(UChart protectedDestinationChart, Func<IWorkingContext, UChart, UChart, ParameterChangeNotifier, Action, IEsResult> copyRootChartDelegate, ParameterChangeNotifier parameterChangeNotifier)
		{
			if (!m_ProtectedDestToSrcCharts.ContainsKey(protectedDestinationChart))
			{
				return SinamicsResult.Ok;
			}

			UChart protectedSourceChart = m_ProtectedDestToSrcCharts[protectedDestinationChart];

			IEsResult copyResult = copyRootChartDelegate(m_WorkingContext, protectedDestinationChart, protectedSourceChart, parameterChangeNotifier, m_UpdateProgressDelegate);
			if (!copyResult.IsOK)
			{
				return copyResult;
			}

			// copy KHP relevant info (e.g. (ES path) substituted by text)
			copyResult = CopyKhpRelevantChartInfo(protectedDestinationChart, protectedSourceChart);

			if (!copyResult.IsOK)
			{
				return copyResult;
			}

			// if final call to Copy was succesful, increment one step, otherwise Keep original error
			m_UpdateProgressDelegate?.Invoke();

			return copyResult;
		}

		/// <summary>
		/// Rewrites the compile data of every registered pair to the destination chart and drive
		/// object ids. It stops at the first failure, and charts already updated stay updated.
		/// </summary>
		internal IEsResult UpdateProtectedChartsOnDriveObjectCopy()
		{
			IEsResult copyResult = SinamicsResult.Ok;

			foreach (KeyValuePair<UChart, UChart> kvp in m_ProtectedDestToSrcCharts)
			{
				UChart protectedDestinationChart = kvp.Key;
				UChart protectedSourceChart = kvp.Value;

				if (!UpdateCompileData(protectedDestinationChart, protectedSourceChart))
				{
					return new SinamicsResult(SinamicsResultCode.ChartKhp_Error_ChartUpdateFailedForNewContext);
				}
			}

			return copyResult;
		}

		/// <summary>
		/// Returns false only when the devices differ, both drive objects have a chart container,
		/// and their standard library GUIDs differ. A missing container on either side counts as a
		/// match.
		/// </summary>
		internal bool CheckMatchingDeviceStandardLibVersions()
		{
			// if target device is the same as the source device, both know the same versions of the Standard libraries
			if (m_DestinationUDriveObject.Device != m_SourceUDriveObject.Device)
			{
				UChartContainer sourceResource = m_SourceUDriveObject.GetUResource(m_WorkingContext);
				if (sourceResource != null)
				{
					UChartContainer destinationResource = m_DestinationUDriveObject.GetUResource(m_WorkingContext);
					if (destinationResource != null)
					{
						Guid sourceStdLibId = sourceResource.DcbTypeCatalog.StandardLibrary.OaDescriptor.Guid;
						Guid destinationStdLibId = destinationResource.DcbTypeCatalog.StandardLibrary.OaDescriptor.Guid;
						if (sourceStdLibId != destinationStdLibId)
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Creates each snapshotted parameter on the destination with its value and advances
		/// progress once per chart entry. If a parameter number already exists, an error naming the
		/// number and the chart is returned, and the parameters created before it stay. The finally
		/// block re-enables notifications on that early return as well.
		/// </summary>
		internal IEsResult CopyProtectedChartsParameters()
		{
			IEsResult copyResult = SinamicsResult.Ok;

			if (!m_ProtectedChartsCopiedParameters.Any())
			{
				return copyResult;
			}

			ICoreObject targetDevice = m_DestinationUDriveObject.UDevice.Device;

			// notifications are disabled during creation, so that creating many parameters is significantly faster
			ISdrNotificationController sdrNotificationController = Utilities.LoadService<ISdrNotificationController>(m_WorkingContext);
			sdrNotificationController.DisableNotificationsForDevice(targetDevice);
			try
			{
				foreach (KeyValuePair<string, Dictionary<DccParameterDescriptionHolder, object>> kvp in m_ProtectedChartsCopiedParameters)
				{
					foreach (KeyValuePair<DccParameterDescriptionHolder, object> parameterValuePair in kvp.Value)
					{
						DccParameterDescriptionHolder parameterDescriptionHolder = parameterValuePair.Key;
						ushort parameterNumber = parameterDescriptionHolder.ParameterNumber;
						object parameterValue = parameterValuePair.Value;
						if (m_DestDoParameterManager.IsParameterAlreadyDefined(parameterNumber))
						{
							return new SinamicsResult(SinamicsResultCode.ChartKhp_Error_ParameterExitsAlready, parameterNumber.ToString(), kvp.Key);
						}

						// BICO inputs connected to another drive object cannot be kept:
						// keep the parameter with its default value and display a feedback that it is not being connected anymore
						if (parameterDescriptionHolder.IsInput &&
						    parameterDescriptionHolder.BicoInputType != BicoInputType.Unknown)
						{
							// For a BICO input, the stored value is read as a packed BICO address,
							// so it must be boxed as uint or the cast throws. Addresses on the own
							// drive object and fixed values keep their stored value.
							DccBicoAddress connectedBicoAddress = new DccBicoAddress((uint) parameterValue);
							if (connectedBicoAddress.DriveObjectId != DccBicoAddress.DoSelf)
							{
								// it's indeed a connection (and not a constant)
								if (!connectedBicoAddress.IsFixed)
								{
									// display feedback and use the default value
									DisplayConnectionNotCreatedFeedbackMessage(parameterDescriptionHolder,
									                                           out IDccParameterDescription connectedParameterDescription);
									// The value is replaced by the default of the sink description
									// found from the source parameter manager.
									parameterValue = connectedParameterDescription.DefaultValue;
								}
							}
						}

						m_DestDoParameterManager.CreateDccParameter(kvp.Key, new ParameterDefinition(parameterDescriptionHolder), parameterValue);
					}

					m_UpdateProgressDelegate?.Invoke();
				}
			}
			finally
			{
				sdrNotificationController.ReenableNotificationsForDevice(targetDevice);
			}

			return copyResult;
		}

		/// <summary>
		/// Runs in three steps. It finds source-side sinks fed by protected outputs, copies their
		/// values onto the destination, and then connects the protected input parameters on the
		/// destination. The last step works on the snapshotted inputs, so those parameters are
		/// expected to exist on the destination already.
		/// </summary>
		internal void ResolveProtectedConnections()
		{
			if (!m_ProtectedChartsCopiedParameters.Any())
			{
				return;
			}

			// collect bico parameters that could be sinks (aka inputs) that are connected TOWARDS protected parameters
			HashSet<DccParameterIdentifier> sourceBicoParameterIdentifiers = GetSavedSourceBicoParameterIdentifiers();
			BicoConnectionsQuerier bicoConnectionsQuerier = new BicoConnectionsQuerier(m_SourceUDriveObject.Device);
			Dictionary<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> connectedSinks =
				bicoConnectionsQuerier.GetSinksConnectedTo(m_SourceUDriveObject.CoreObject, sourceBicoParameterIdentifiers);

			// collect candidates for copying
			List<IDccParameter> sinksToCopyOver = CollectSinksToCopy(connectedSinks);

			// copy over sinks
			PopulateSinksWithCopiedValues(sinksToCopyOver);

			// resolve connections on pins
			ResolveDccBicoConnectionsOnKhpSinks(m_DestinationUDriveObject.Device);
		}

		internal bool CollectUnselectedProtectedCharts(ICopyHookContext copyHookContext)
		{
			// The second copy run, started by CopyUnselectedProtectedCharts, carries insertion
			// indices in its target data. Returning false there stops the extra charts from being
			// collected again.
			DccTargetSystemData dccTargetSystemData = copyHookContext.TargetSystemData as DccTargetSystemData;
			// this check asserts that the copy process is not already the one copying the additional protected charts
			if (dccTargetSystemData!=null && dccTargetSystemData.AdditionalProtectedChartsToInsertionIndices != null)
			{
				return false;
			}

			// The check runs over the registered source charts only. The charts it returns are the
			// unselected ones that must be copied along with them.
			ChartGroupOperations chartGroupOperations = new ChartGroupOperations(m_ProtectedDestToSrcCharts.Values, true);
			HashSet< UChart>  charts = chartGroupOperations.CheckEncryptionIDInconsistenciesOutside();

			if (!charts.Any())
			{
				return false;
			}

			// The stored set is replaced only when the result is non-empty, so an empty result
			// keeps the previous set.
			m_OnlyUnselectedProtectedCharts = charts;
			return true;
		}

		/// <summary>
		/// Makes one of three choices. In the first run, with collected charts and no indices, it
		/// copies them. In the nested run, where indices are present, it moves the copied charts
		/// into place. In every other case it returns OK and does nothing.
		/// </summary>
		internal IEsResult HandleAdditionalKnowHowProtectedCharts(ICopyHookContext copyContext, IDictionary<IDomainObject, IDomainObject> destToSrcMap)
		{
			IEsResult result = SinamicsResult.Ok;
			DccTargetSystemData dccTargetSystemData = copyContext.TargetSystemData as DccTargetSystemData;

			if (dccTargetSystemData?.AdditionalProtectedChartsToInsertionIndices == null && m_OnlyUnselectedProtectedCharts.Any())
			{
				result = CopyUnselectedProtectedCharts(destToSrcMap);
			}
			else if (dccTargetSystemData?.AdditionalProtectedChartsToInsertionIndices != null)
			{
				result = MoveUnselectedProtectedChartsIntoPosition(dccTargetSystemData);
			}

			return result;
		}

		/// <summary>
		/// Returns true only when the user confirms with OK; any other answer means the automatic
		/// copy should not go ahead.
		/// </summary>
		internal bool ShowChartAutoCopyWarningDialog()
		{
			IFeedbackDialogServiceWrapper feedbackDialogService = FeedbackDialogServiceFactory.Create();
			return feedbackDialogService.DisplayMessageBox("MC-Drives-Dcc-Khp-FeedbackMessages",
			                                               "WarningDialog_UnselectedAutoCopy_MessageHeader",
			                                               ChartKhpResources.WarningDialog_UnselectedAutoCopy_Caption,
			                                               new MessageCellParameters(null), m_WorkingContext) ==
			       Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult.OK;
		}

		#region Private Methods

		/// <summary>
		/// On the same device this passes at once. Otherwise it takes the union of the libraries of
		/// all registered source charts, so each library is checked once, and returns the first
		/// unsupported result.
		/// </summary>
		internal IEsResult CheckDeviceSupportOfExtensionLibraries()
		{
			IEsResult copyResult = SinamicsResult.Ok;

			UDevice targetUDevice = m_DestinationUDriveObject.UDevice;
			if (m_SourceUDriveObject.Device.Equals(targetUDevice.Device))
			{
				return copyResult;
			}

			HashSet<DccOaApplicationDescriptor> allLibraries = new HashSet<DccOaApplicationDescriptor>();
			foreach (UChart kvp in m_ProtectedDestToSrcCharts.Values)
			{
				IReadOnlyDictionary<Guid, DccOaApplicationDescriptor> chartLibraries = kvp.GetChartsLibrariesInfo(true);
				allLibraries.UnionWith(chartLibraries.Values);
			}

			foreach (DccOaApplicationDescriptor oaApplicationDescriptor in allLibraries)
			{
				copyResult = LibraryHelpers.AssertIsDeviceSupportedByLibrary(m_WorkingContext, targetUDevice,
				                                                             new DcbLibrary(oaApplicationDescriptor));
				if (!copyResult.IsOK)
				{
					return copyResult;
				}
			}

			return copyResult;
		}

		/// <summary>
		/// Returns an error only when the source and destination are on the same device and at
		/// least one registered source chart has NVRAM block hashes. A copy to another device
		/// always passes this check.
		/// </summary>
		internal IEsResult CheckNVRamCollisions()
		{
			if (m_ProtectedDestToSrcCharts.Any(kvp =>
			{
				IEnumerable<string> nvramBlockHashes = kvp.Value.UDccChartData.Value.NVRamBlockHashes;
				return nvramBlockHashes != null && nvramBlockHashes.Any();
			}) && m_DestinationUDriveObject.Device.Equals(m_SourceUDriveObject.Device))
			{
				return new SinamicsResult(SinamicsResultCode.ChartKhp_Error_NVRamBlockPreventsSameDeviceChartCopy);
			}

			return SinamicsResult.Ok;
		}

		/// <summary>
		/// For each description with a DCC parameter number, only the value of the first non-header
		/// identifier is read from the source drive object. The inner map for the destination chart
		/// name is created on first use.
		/// </summary>
		private void CollectDccParametersOfProtectedChart(UChart destinationChart, UChart sourceChart)
		{
			foreach (KeyValuePair<ushort, DccParameterDescriptionHolder> kvp in sourceChart.GetParameterDescriptionProvider(m_WorkingContext).GetDescriptions())
			{
				ushort parameterNumber = kvp.Key;
				DccParameterDescriptionHolder parameterDescriptionHolder = kvp.Value;
				if (ParameterHandler.IsDccParameterNumber(parameterNumber))
				{
					foreach (DccParameterIdentifier paramIdentifier in DccParameterIdentifierHelper.BuildParameterIdentifiersForDccParameter(parameterDescriptionHolder))
					{
						// only the first non-header identifier is read
						if (!paramIdentifier.IsHeader)
						{
							IDccParameter parameter = m_SourceDoParameterManager.GetParameter(paramIdentifier);
							if (!m_ProtectedChartsCopiedParameters.ContainsKey(destinationChart.Name))
							{
								m_ProtectedChartsCopiedParameters.Add(destinationChart.Name, new Dictionary<DccParameterDescriptionHolder, object>());
							}

							m_ProtectedChartsCopiedParameters[destinationChart.Name].Add(parameterDescriptionHolder, parameter.Value);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Fails if the source has no chart data or uses an extension library that cannot be used
		/// on the destination device. Otherwise it copies the library and parameter descriptions,
		/// the encryption attributes and the compile data.
		/// </summary>
		private IEsResult CopyKhpRelevantChartInfo(UChart destinationChart, UChart sourceChart)
		{
			IEsResult copyResult = SinamicsResult.Ok;

			if (!sourceChart.UDccChartData.HasValue)
			{
				copyResult = new SinamicsResult(SinamicsResultCode.ChartKhp_Error_ChartUpdateFailedForNewContext);
				return copyResult;
			}

			if (IsExtensionLibWithDifferentVersionUsedOnDestination(destinationChart, sourceChart))
			{
				copyResult = new SinamicsResult(SinamicsResultCode.ChartKhp_Error_DifferentLibraryVersionOnTargetDevice);
				return copyResult;
			}

			UDccChartData sourceChartData = sourceChart.UDccChartData.Value;
			UDccChartData destChartData = destinationChart.GetOrCreateUDccChartDataLink();
			destChartData.DcbLibraries = sourceChartData.DcbLibraries;
			destChartData.DccParameterDescriptions = sourceChartData.DccParameterDescriptions;

			// The encryption ID, data, authentication tag, salt and initialization vector are
			// copied together and unchanged, so the stored data stays consistent with its own
			// encryption attributes.
			destChartData.ChartSourceDataAttributeSet.EncryptionID = sourceChartData.ChartSourceDataAttributeSet.EncryptionID;
			// for protected charts on the same context, we know that the encoding matches => copy without decoding & encoding
			destChartData.ChartSourceDataAttributeSet.Data = sourceChartData.ChartSourceDataAttributeSet.Data;
			destChartData.ChartSourceDataAttributeSet.AuthenticationTag = sourceChartData.ChartSourceDataAttributeSet.AuthenticationTag;
			destChartData.ChartSourceDataAttributeSet.Salt = sourceChartData.ChartSourceDataAttributeSet.Salt;
			destChartData.ChartSourceDataAttributeSet.InitializationVector = sourceChartData.ChartSourceDataAttributeSet.InitializationVector;

			// Both UpdateProtectedChartsOnDriveObjectCopy and this path use the same remap; here
			// it runs on the compile result just copied.
			if (!UpdateCompileData(destinationChart, sourceChart))
			{
				copyResult = new SinamicsResult(SinamicsResultCode.ChartKhp_Error_ChartUpdateFailedForNewContext);
			}

			return copyResult;
		}

		/// <summary>
		/// Handles each source sink in one of three ways. If it is missing on the destination, it
		/// sets the flag, reports feedback and skips it. If it is a DCC parameter whose pin exists
		/// on the destination, it turns textual references into regular ones and keeps the value.
		/// Otherwise it reports the overwrite and writes the source value to the same identifier.
		/// </summary>
		private void PopulateSinksWithCopiedValues(List<IDccParameter> sinksToCopyOver)
		{
			foreach (IDccParameter sourceParameter in sinksToCopyOver)
			{
				IDccParameter destinationParameter = m_DestDoParameterManager.GetParameter(sourceParameter.DccParameterIdentifier);
				if (destinationParameter == null)
				{
					ParameterMissingOnDestination = true;

					(UDriveObject _, IDccParameterDescription targetParameterDescription) =
						ParameterHandler.GetSourceParameterDescriptionSync(m_SourceUDriveObject, sourceParameter.DccParameterIdentifier);
					if (targetParameterDescription != null)
					{
						DisplayConnectionNotCreatedFeedbackMessage(targetParameterDescription, null, sourceParameter.DccParameterDescription);
					}

					continue;
				}

				if (ParameterHandler.IsDccParameterNumber(destinationParameter.DccParameterIdentifier.ParameterNumber))
				{
					IDomainObject destinationPin = ParameterHandler.GetInstance(m_WorkingContext, m_DestinationUDriveObject.CoreObject).GetPinByParameterNumber(destinationParameter.DccParameterIdentifier.ParameterNumber);
					if (destinationPin != null)
					{
						UBlockPin uBlockPin = new UBlockPin(destinationPin);
						foreach (UExternalVariable uExternalVariable in uBlockPin.ConnectedExternalVariables)
						{
							// text references are turned into regular references
							if (uExternalVariable.IsTextualReference)
							{
								// The initializer sets the flag through a new wrapper over the
								// same domain object; the wrapper itself is not kept.
								new UExternalVariable(uExternalVariable.DomainObject){IsTextualReference = false};
							}
						}

						continue;
					} // Pin already exists
				} // Parameter is on protected chart

				DisplayConnectionOverwrittenFeedbackMessage(destinationParameter.DccParameterDescription, destinationParameter, sourceParameter);

				m_DestDoParameterManager.ChangeParameterValue(new DccBicoAddress(m_DestinationUDriveObject.DriveObjectId, sourceParameter.DccParameterIdentifier), sourceParameter.Value);
			}
		}

		/// <summary>
		/// For each snapshotted BICO input with a DCC number, every non-header identifier is
		/// connected. The stored value is decoded as a BICO address, and only its parameter number
		/// is used to build a source reference on the destination drive object.
		/// </summary>
		private void ResolveDccBicoConnectionsOnKhpSinks(ICoreObject device)
		{
			BicoHandler bicoHandler = BicoHandler.GetHandler(m_WorkingContext, device);

			foreach (KeyValuePair<DccParameterDescriptionHolder, object> kvp in
				m_ProtectedChartsCopiedParameters.Values.SelectMany(x=>x))
			{
				if (!kvp.Key.IsInput)
				{
					continue;
				}

				if (kvp.Key.BicoInputType == BicoInputType.Unknown)
				{
					// definitely no scalars
					continue;
				}

				if (!ParameterHandler.IsDccParameterNumber(kvp.Key.ParameterNumber))
				{
					continue;
				}

				foreach (DccParameterIdentifier sinkParamIdentifier in DccParameterIdentifierHelper.BuildParameterIdentifiersForDccParameter(kvp.Key))
				{
					if (sinkParamIdentifier.IsHeader)
					{
						continue;
					}

					object value = kvp.Value;
					DccBicoAddress newValue = new DccBicoAddress((uint) value);

					// only connections to DCC parameters are resolved
					if (!ParameterHandler.IsDccParameterNumber(newValue.ParameterNumber))
					{
						continue;
					}

					// create silent BICO server (no event notification)
					IDccBicoServerAdapter bico = CreateSilentBicoServer(m_DestinationUDriveObject, device);

					DccBicoSourceReference bicoSourceReference = bico.DccBicoReferenceFactory.CreateBicoSourceReference(
						m_DestinationUDriveObject.CoreObject,
						new DccParameterIdentifier(newValue.ParameterNumber,
						                           DccParameterIdentifier.HeaderType.NoHeader));

					bicoHandler.ConnectionChanged(
						m_DestinationUDriveObject.CoreObject, sinkParamIdentifier,
						m_DestinationUDriveObject.CoreObject, bicoSourceReference);
				}
			}
		}

		/// <summary>
		/// Resolves the BICO adapter of the given drive object and wraps it with the notification
		/// controller and the device that SilentBicoServerAdapter is given.
		/// </summary>
		private IDccBicoServerAdapter CreateSilentBicoServer(UDriveObject anyDriveObj, ICoreObject deviceToToggle)
		{
			IDccBicoServerAdapter dccBicoServerAdapter = Utilities.LoadService<IDriveObjectServiceResolver>(m_WorkingContext)
			                                                      .GetDriveObjectAs<IDccBicoServerAdapter>(anyDriveObj.CoreObject);

			ISdrNotificationController sdrNotificationController = Utilities.LoadService<ISdrNotificationController>(m_WorkingContext);

			return new SilentBicoServerAdapter(dccBicoServerAdapter, sdrNotificationController, deviceToToggle);
		}

		/// <summary>
		/// Sinks on the source drive object are collected for copying. Sinks on any other drive
		/// object only produce one feedback message each. For example, an output feeding two sinks
		/// on the source and one elsewhere yields two sinks and one message.
		/// </summary>
		private List<IDccParameter> CollectSinksToCopy(
			Dictionary<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> connectedSinks)
		{
			List<IDccParameter> sinksToCopyOver = new List<IDccParameter>();
			foreach (KeyValuePair<DccParameterIdentifier, Dictionary<ICoreObject, List<IDccParameter>>> connections in connectedSinks)
			{
				DccParameterIdentifier sourceParamIdentifier = connections.Key;
				foreach (KeyValuePair<ICoreObject, List<IDccParameter>> deviceFoundConnectionsToSource in connections.Value)
				{
					ICoreObject driveObj = deviceFoundConnectionsToSource.Key;
					List<IDccParameter> foundSinkConnectedConnectedToSourceSink = deviceFoundConnectionsToSource.Value;

					// ReSharper disable once InvertIf
					if (driveObj != m_SourceUDriveObject.CoreObject)
					{
						// Emit feedback that sinks outside of the source drive object are not translatable towards destination
						IDccParameterDescription sourceParamDesc = m_SourceDoParameterManager.GetParameterDescription(sourceParamIdentifier);
						string sourceDriveObjectName = new UDriveObject(driveObj).Name;
						foreach (IDccParameter connectionFoundParamBehindExternalDevice in foundSinkConnectedConnectedToSourceSink)
						{
							DisplayConnectionNotCreatedFeedbackMessage(sourceParamDesc, sourceDriveObjectName, connectionFoundParamBehindExternalDevice.DccParameterDescription);
						}
						continue;
					}

					sinksToCopyOver.AddRange(foundSinkConnectedConnectedToSourceSink);
				}
			}

			return sinksToCopyOver;
		}

		/// <summary>
		/// Only outputs are kept: non-input descriptions whose BICO output flags are not No. Unlike
		/// the snapshot, which reads one identifier, every non-header identifier is added here.
		/// </summary>
		private HashSet<DccParameterIdentifier> GetSavedSourceBicoParameterIdentifiers()
		{
			// collect all BICO output parameters of the copied protected charts
			HashSet<DccParameterIdentifier> sourceBicoParameterIdentifiers = new HashSet<DccParameterIdentifier>();
			foreach (KeyValuePair<string, Dictionary<DccParameterDescriptionHolder, object>> kvp in m_ProtectedChartsCopiedParameters)
			{
				foreach (DccParameterDescriptionHolder parameterDescription in kvp.Value.Keys)
				{
					if (!parameterDescription.IsInput && parameterDescription.BicoOutputFlags != BicoOutputFlags.No)
					{
						foreach (DccParameterIdentifier paramIdentifier in DccParameterIdentifierHelper.BuildParameterIdentifiersForDccParameter(parameterDescription))
						{
							if (!paramIdentifier.IsHeader)
							{
								sourceBicoParameterIdentifiers.Add(paramIdentifier);
							}
						}
					}
				}
			}

			return sourceBicoParameterIdentifiers;
		}

		/// <summary>
		/// Returns false when the source has no chart data. Otherwise it copies the compile result
		/// and remaps ids through single-entry maps. For example, source root chart id 3 and
		/// destination id 5 give {3:5}, and the drive object ids are paired the same way as bytes.
		/// </summary>
		private bool UpdateCompileData(UChart destinationChart, UChart sourceChart)
		{
			if (!sourceChart.UDccChartData.HasValue)
			{
				return false;
			}

			UDccChartData sourceChartData = sourceChart.UDccChartData.Value;
			UDccChartData destChartData = destinationChart.GetOrCreateUDccChartDataLink();
			destChartData.CompileResult = sourceChartData.CompileResult;

			Dictionary<byte, byte> sourceToDestinationChartId =
				new Dictionary<byte, byte>
					{{ sourceChart.RootChartId, destinationChart.RootChartId }};

			Dictionary<byte, byte> sourceToDestinationDriveObjectId =
				new Dictionary<byte, byte>
					{{ (byte) m_SourceUDriveObject.DriveObjectId, (byte) m_DestinationUDriveObject.DriveObjectId }};

			return ChartKhpPersistencyService.ChangeChartAndDoIdInCompileData(destinationChart, sourceToDestinationChartId, sourceToDestinationDriveObjectId);
		}

		/// <summary>
		/// Skips the source's standard library and returns true as soon as any extension library is
		/// reported CannotBeUsed on the destination device. It reads the source chart data without
		/// checking it, so the caller must check it first.
		/// </summary>
		private bool IsExtensionLibWithDifferentVersionUsedOnDestination(UChart destinationChart, UChart sourceChart)
		{
			Guid stdLibIdSource = sourceChart.UChartContainer.DcbTypeCatalog.StandardLibrary.OaDescriptor.Guid;

			foreach (KeyValuePair<Guid, DcbLibraryData> kvp in sourceChart.UDccChartData.Value.DcbLibraries)
			{
				Guid libGuid = kvp.Key;
				DcbLibraryData libData = kvp.Value;

				if (libGuid.Equals(stdLibIdSource))
				{
					continue;
				}

				DccOaApplicationDescriptor descriptor = LibraryHelpers.GetDccOaApplicationDescriptor(libData, libGuid);
				LibraryAvailability libraryAvailability = LibraryAvailabilityChecker.DetermineExtensionLibraryAvailability(destinationChart.DriveObject.UDevice, descriptor, out DccOaApplicationDescriptor _, true);
				if (libraryAvailability == LibraryAvailability.CannotBeUsed)
				{
					return true;
				}
			}

			return false;
		}

		private void DisplayConnectionNotCreatedFeedbackMessage(IDccParameterDescription fromParamDesc, string toDriveObjectName, IDccParameterDescription toParamDesc)
		{
			StaticFeedbackMessageHelper.SendFeedbackSingleMessageKhpChartConnectionNotCreatedLong(m_WorkingContext, fromParamDesc, toDriveObjectName, toParamDesc);
		}

		private void DisplayConnectionOverwrittenFeedbackMessage(IDccParameterDescription overwrittenSinkParamDesc, IDccParameter parameterWithOldValue, IDccParameter parameterWithNewValue)
		{
			// in the BICO context, the sink is always the thing that changes
			StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionChangedLong(m_WorkingContext, overwrittenSinkParamDesc,
			                                                                           m_DestinationUDriveObject, parameterWithOldValue, m_SourceUDriveObject, parameterWithNewValue);
		}

		/// <summary>
		/// The sink description comes from the first non-header identifier. A message is sent only
		/// if a connected source description is found. The out value is assigned in every case, and
		/// CopyProtectedChartsParameters reads its DefaultValue.
		/// </summary>
		private void DisplayConnectionNotCreatedFeedbackMessage(DccParameterDescriptionHolder parameterDescriptionHolder, out IDccParameterDescription sinkParameterDescription)
		{
			DccParameterIdentifier sinkParamIdentifier = DccParameterIdentifierHelper.BuildParameterIdentifiersForDccParameter(parameterDescriptionHolder).FirstOrDefault(p => !p.IsHeader);
			sinkParameterDescription = m_SourceDoParameterManager.GetParameterDescription(sinkParamIdentifier);

			(UDriveObject driveObject, IDccParameterDescription sourceParameterDescription) = ParameterHandler.GetSourceParameterDescriptionSync(m_SourceUDriveObject, sinkParamIdentifier);

			if (sourceParameterDescription != null)
			{
				string sourceDriveObjectName = driveObject.Name;
				DisplayConnectionNotCreatedFeedbackMessage(sinkParameterDescription, sourceDriveObjectName, sourceParameterDescription);
			}
		}

		/// <summary>
		/// Starts a second copy of the unselected charts' programs into the destination, with index
		/// -1 and overwrite on conflict. Carrying the name-to-index map in the target data is what
		/// makes the nested hooks take the move branch instead of copying again.
		/// </summary>
		private IEsResult CopyUnselectedProtectedCharts(IDictionary<IDomainObject, IDomainObject> destToSrcMap)
		{
			IEsResult result;
			IDomainObject destinationDriveObject = m_DestinationUDriveObject.GetResourceData(m_WorkingContext);
			CopyMoveParams copyParams = new CopyMoveParams(m_OnlyUnselectedProtectedCharts.Select(uchart=>uchart.Program).ToList(),
			                                               destinationDriveObject, -1);

			// The charts already copied are the values of destToSrcMap that are charts, which
			// means the source side of this copy.
			IList<UChart> alreadyCopiedSourceCharts =
				destToSrcMap
					.Where(obj=>UChart.IsChart(obj.Value))
					.Select(kvp=>new UChart(kvp.Value))
					.ToList();

			Dictionary<string, int> nameToPosition = FindPositionsForUnselectedKhpCharts(alreadyCopiedSourceCharts);

			copyParams.TargetSystemData = new DccTargetSystemData {AdditionalProtectedChartsToInsertionIndices = nameToPosition};
		    copyParams.ConflictBehavior = CopyMoveConflictBehavior.Overwrite;
			result = Utilities.LoadFunctionChartsFrame(m_WorkingContext).Copy(copyParams);
			return result;
		}

		/// <summary>
		/// Walks the source root charts in order, starting at the destination count minus the
		/// charts already copied. For example, 5 destination charts and 2 copied give a start of 3.
		/// Source order A(copied), B(unselected), C, D(copied), E(unselected) then yields {B:4,
		/// E:6}.
		/// </summary>
		private Dictionary<string, int> FindPositionsForUnselectedKhpCharts(IList<UChart> alreadyCopiedSourceCharts)
		{
			UChartContainer sourceChartContainer = m_SourceUDriveObject.GetUResource(m_WorkingContext);
			UChartContainer destinationChartContainer = m_DestinationUDriveObject.GetUResource(m_WorkingContext);
			Dictionary<string, int>appropriateIndicesForCharts = new Dictionary<string, int>();
			// start at the position of the first already copied chart on the destination
			int destinationIndex = destinationChartContainer.NumberOfCharts - alreadyCopiedSourceCharts.Count;

			foreach (UChart currentSourceChart in sourceChartContainer.RootUCharts)
			{
				if (m_OnlyUnselectedProtectedCharts.Contains(currentSourceChart))
				{
					appropriateIndicesForCharts.Add(currentSourceChart.Name, destinationIndex);
					destinationIndex++;
				}
				else if (alreadyCopiedSourceCharts.Contains(currentSourceChart))
				{
					destinationIndex++;
				}
			}

			return appropriateIndicesForCharts;
		}

		/// <summary>
		/// Moves each named chart to its index in the order the map enumerates and stops at the
		/// first failed move. Charts moved before that failure keep their new position.
		/// </summary>
		private IEsResult MoveUnselectedProtectedChartsIntoPosition(DccTargetSystemData dccTargetSystem)
		{
			IEsResult result = SinamicsResult.Ok;

			IFunctionChartsFrame functionChartsFrame = Utilities.LoadFunctionChartsFrame(m_WorkingContext);
			UChartContainer destinationUChartContainer = m_DestinationUDriveObject.GetUResource(m_WorkingContext);
			foreach (KeyValuePair<string, int> pair in dccTargetSystem.AdditionalProtectedChartsToInsertionIndices)
			{
				string chartName = pair.Key;
				int chartInsertIndex = pair.Value;

				UChart existingUnselectedKhpChart = new UChart(destinationUChartContainer.GetChartByName(chartName));
				result = MoveChartIntoPosition(functionChartsFrame, existingUnselectedKhpChart, chartInsertIndex);
				if (!result.IsOK)
				{
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// The move stays within the chart's own container and only changes its position to
		/// insertIndex.
		/// </summary>
		private IEsResult MoveChartIntoPosition(IFunctionChartsFrame cfcFrame, UChart chartToBeMoved, int insertIndex)
		{
			CopyMoveParams moveParam = new CopyMoveParams(new List<IDomainObject> { chartToBeMoved.Program }, chartToBeMoved.UChartContainer.DomainObject, insertIndex);
			IEsResult result = cfcFrame.Move(moveParam);
			return result;
		}
		#endregion
	}
}
