using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.CommonServices.StandardOperation;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.MC.Drives.Acx.UI.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    internal class RootChartCopyHandler : ICopyHandler, IDccCopyProgress
    {
        private bool _mIsRequiredMissedConnectionPartnerMessage;
        private readonly IDccCopyHookContext m_DccCopyHookContext;
        private readonly ICopyResolutionLogic m_CopyResolutionLogic;
        private readonly IParameterStateModifier m_ParameterStateModifier;
        public IProgress Progress { get; set; }
        public bool ProgressEnabled => m_DccCopyHookContext.CopyHookContext.ProgressEnabled;
        private int UpdateProgressStep { get; set; }

        public RootChartCopyHandler(IDccCopyHookContext dccCopyHookContext)
        {
            m_DccCopyHookContext = dccCopyHookContext;

            // Both drive objects come from the first map entry: Value is the source and Key the
            // destination. An empty map makes First() throw.
            ICoreObject sourceDriveObject =
                DccDeviceNavigation.GetDriveObject(
                    m_DccCopyHookContext.DestToSourceDomainObjectMap.First().Value.MapToCoreObject());
            ICoreObject destDriveObject =
                DccDeviceNavigation.GetDriveObject(
                    m_DccCopyHookContext.DestToSourceDomainObjectMap.First().Key.MapToCoreObject());
            // The service provider is resolved for the source drive object. It supplies every
            // service this handler uses.
            var businessLogicServiceProviderQuarantine = TargetSystemResolver.HackInBLServiceProvider.Invoke(m_DccCopyHookContext.WorkingContext, () => sourceDriveObject);
            
            var esObjectWrapperFactory = businessLogicServiceProviderQuarantine.GetService<IESObjectWrapperFactory>();

            var objectBlFactory = businessLogicServiceProviderQuarantine.GetService<IDccObjectBLFactory>();
            
            
            IDriveObject sourceDriveObjectModul = esObjectWrapperFactory.CreateDriveObject(sourceDriveObject);
            // Each wrapper is decorated before use, so the resolution logic receives the decorated
            // drive objects.
            sourceDriveObjectModul = objectBlFactory.DecorateDriveObject(sourceDriveObjectModul);

            IDriveObject destDriveObjectModul = esObjectWrapperFactory.CreateDriveObject(destDriveObject);
            destDriveObjectModul = objectBlFactory.DecorateDriveObject(destDriveObjectModul);

            m_CopyResolutionLogic = businessLogicServiceProviderQuarantine.CreateCopyResolutionLogic(sourceDriveObjectModul, destDriveObjectModul);
            m_ParameterStateModifier = businessLogicServiceProviderQuarantine.GetService<IParameterStateModifier>();
        }

        public int InitializeProgressStepCount()
        {
            UpdateProgressStep = 0;

            // Each UpdateProgress caller adds to this step budget. Example: 3 blocks, 4 copied
            // parameters and 2 charts give 3 + 4*2 + 2*2 + 4 = 19 steps, plus the
            // know-how-protected share.
            int progressSteps = m_DccCopyHookContext.DestToSourceUBlocks.Count
                                + m_DccCopyHookContext.CopiedParameterNumbers.Count * 2
                                + m_DccCopyHookContext.DestToSourceCharts.Count * 2;
            if (m_DccCopyHookContext.ChartKhpCopyHandler != null)
            {
                progressSteps += m_DccCopyHookContext.ChartKhpCopyHandler.GetTotalProgressSteps();
            }

            progressSteps += m_DccCopyHookContext.CopiedParameterNumbers.Count;
            return progressSteps;
        }

        public IProgress InitializeProgress()
        {
            int progressSteps = InitializeProgressStepCount();

            if (ProgressEnabled == false)
            {
                return null;
            }
            var beginProgressParameters = new BeginProgressParameters
            {
                Steps = progressSteps
            };
            return ProgressServiceAccess.GetFromWorkingContext(m_DccCopyHookContext.WorkingContext).BeginProgress(beginProgressParameters);
        }

        public void UpdateProgress()
        {
            // The step is post-incremented, so the first update reports step 0. With no progress,
            // the counter still advances.
            Progress?.Update(new UpdateParameters { Step = UpdateProgressStep++ });
        }

		public IEsResult DoCopy()
		{
			IEsResult esResult;
			// InitializeProgress returns null when progress is disabled; the using block accepts
			// that, and Progress?.Update then does nothing. Every early return disposes the
			// progress.
			using (Progress = InitializeProgress())
			{
				// Stays empty when there are no charts or blocks to copy, so every copied number
				// is then taken as unused.
				var dccParameters = new DccParameterNumberSet();
				if (m_DccCopyHookContext.DestToSourceCharts.Any() || m_DccCopyHookContext.DestToSourceUBlocks.Any())
				{
					dccParameters = m_DccCopyHookContext.FirstDestinationUChart.UChartContainer.CollectDefinedParams(m_DccCopyHookContext.WorkingContext);
					// A null result from collecting the defined parameters ends the copy as not
					// supported.
					if (dccParameters == null)
					{
						return SinamicsResult.OperationNotSupported;
					}
				}

				// Charts are copied before blocks, and both come before the published pins, so the
				// pins' parameters are created on blocks that already exist.
				esResult = CopyCharts(m_DccCopyHookContext.ParameterChangeNotifier);
				if (esResult.IsOK == false)
				{
					return esResult;
				}

				esResult = CopyHandlerHelper.CopyBlocks(m_DccCopyHookContext.WorkingContext,
					m_DccCopyHookContext.DestToSourceUBlocks, UpdateProgress);

				if (esResult.IsOK == false)
				{
					return esResult;
				}

				ChartKhpCopyHandler khpCopyHandler = m_DccCopyHookContext.ChartKhpCopyHandler;
				if (khpCopyHandler != null)
				{
					esResult = khpCopyHandler.CopyProtectedChartsParameters();
					if (esResult.IsOK == false)
					{
						return esResult;
					}
				}


				esResult = CopyPublishedPins(dccParameters, m_DccCopyHookContext.ParameterChangeNotifier);
				if (esResult.IsOK == false)
				{
					return esResult;
				}

				// Pin-to-pin bico references and non-global output connections are resolved only
				// after the parameters exist.
				ResolveBicoPinPinReferences();
				TryResolveOutputBicoPinNonGlobalConnectionsBasedOnChartContent();

				// Must be after the parameters creation, because if there are void bico connections, the bico parameter 
				// must exist to set the created local connection for it.
				esResult = CreateExternalVariablesOnOutputPartnerAndSetFeadbackMessageFlag();
				if (esResult.IsOK == false)
				{
					return esResult;
				}
				khpCopyHandler?.RemoveCopyMark();
				khpCopyHandler?.ResolveProtectedConnections();
				// Global connections are removed only after all connection resolution above has
				// run.
				CopyHandlerHelper.RemoveGlobalConnectionsFromDestinationCharts(m_DccCopyHookContext.WorkingContext,
					m_DccCopyHookContext.DestToSourceCharts, CopyType.RootChartCopy);

				bool hasParameterMissingKhpChartCopied = khpCopyHandler?.ParameterMissingOnDestination ?? false;

				// A single combined message is sent for missed partners from this handler and from
				// the know-how-protected charts.
				if (_mIsRequiredMissedConnectionPartnerMessage || hasParameterMissingKhpChartCopied)
				{
					StaticFeedbackMessageHelper.SendFeedbackSingleMessageMissedConnectionPartnerLong(m_DccCopyHookContext.WorkingContext, _mIsRequiredMissedConnectionPartnerMessage || hasParameterMissingKhpChartCopied);
				}

				if (khpCopyHandler != null)
				{
					esResult = khpCopyHandler.HandleAdditionalKnowHowProtectedCharts(m_DccCopyHookContext.CopyHookContext,
						m_DccCopyHookContext.DestToSourceDomainObjectMap);
				}
			}

			return esResult;
		}

        private void ResolveBicoPinPinReferences()
        {
            var bicoPinPinConnectionResolver = new BicoPinPinConnectionResolver(
                m_DccCopyHookContext.WorkingContext, 
                m_DccCopyHookContext.DestToSourcePublishedPins,
                UpdateProgress);

            bicoPinPinConnectionResolver.ResolveBicoPinPinReferencesForChartCopy();
        }

        /// <summary>
        /// Copy a group of bico inputs and outputs from one drive object to another.
        /// </summary>
        /// <param name="definedDccParameters">collection of defined parameters in chart</param>
        /// <param name="parameterChangeNotifier">ParameterChangeNotifier</param>
        /// <returns>True if all connections are successfully created
        /// False if there are connections that couldn't be created</returns>
        private IEsResult CopyPublishedPins(DccParameterNumberSet definedDccParameters, ParameterChangeNotifier parameterChangeNotifier)
        {
            IEsResult esResult = SinamicsResult.Ok;

            if (m_DccCopyHookContext.CopiedParameterNumbers == null ||
                !m_DccCopyHookContext.CopiedParameterNumbers.Any())
            {
                //if the chart has no copied bicos then nothing to do here
                return esResult;
            }

            ICoreObject destinationDriveObject = m_DccCopyHookContext.FirstDestinationUChart.DriveObject.CoreObject;
            var destinationDriveParameterManager = new ParameterManagement.ParameterManager(m_DccCopyHookContext.WorkingContext, destinationDriveObject);

            var pinsAlreadyDefinedThroughSlaveParameters = new List<KeyValuePair<ushort, UBlockPin>>();

            // Numbers already defined on the destination are deferred to the second loop; all
            // other pins are created at once in the order given.
            foreach (KeyValuePair<ushort, UBlockPin> pair in m_DccCopyHookContext.CopiedParameterNumbers)
            {
                if (definedDccParameters.Contains(pair.Key))
                {
                    pinsAlreadyDefinedThroughSlaveParameters.Add(pair);
                    continue;
                }

                esResult = CreateDccParameter(pair.Value, definedDccParameters, parameterChangeNotifier,
                    destinationDriveParameterManager);
                if (!esResult.IsOK)
                {
                    return esResult;
                }
            }

            // Pins whose number was already defined are created only after every non-clashing pin
            // has its parameter, so a clashing pin picks its free number after the others have
            // claimed theirs.
            foreach (KeyValuePair<ushort, UBlockPin> pair in pinsAlreadyDefinedThroughSlaveParameters)
            {
                esResult = CreateDccParameter(pair.Value, definedDccParameters, parameterChangeNotifier,
                    destinationDriveParameterManager);
                if (!esResult.IsOK)
                {
                    return esResult;
                }
            }

            // Clients are notified once for all created parameters instead of once per pin.
            parameterChangeNotifier?.NotifyParameterClientsIfNecessary();

            // Runs after the batched notification, once every pin has its final parameter number.
            // The indexer throws if a pin has no source entry.
            foreach (KeyValuePair<ushort, UBlockPin> pair in m_DccCopyHookContext.CopiedParameterNumbers)
            {
                UBlockPin destPin = pair.Value;
                UBlockPin sourcePin = m_DccCopyHookContext.DestToSourcePublishedPins[destPin];
                m_CopyResolutionLogic.ResolveExternalBicoConnections(destPin, sourcePin, true);
            }

            return esResult;
        }

        /// <summary>
        /// Copy of root and sub charts
        /// </summary>
        /// <param name="parameterChangeNotifier">ParameterChangeNotifier that should be used on the ParameterManager calls; use this parameter do save copy time</param>
        /// <returns>Returns true if the charts are copied in the target charts successfully
        /// Returns false if the copy is not successful</returns>
        private IEsResult CopyCharts(ParameterChangeNotifier parameterChangeNotifier)
        {
            IEsResult esResult = SinamicsResult.Ok;

            foreach (UChart destinationChart in m_DccCopyHookContext.DestinationChartsSortedByChartId.Values)
            {
                if (m_DccCopyHookContext.DestToSourceCharts.ContainsKey(destinationChart))
                {
                    UChart sourceChart = m_DccCopyHookContext.DestToSourceCharts[destinationChart];
                    esResult = CopyHandlerHelper.CopyRootChart(m_DccCopyHookContext.WorkingContext,
                        destinationChart, sourceChart,
                        parameterChangeNotifier, UpdateProgress);
                    if (!esResult.IsOK)
                        return esResult;
                }
                else if (m_DccCopyHookContext.ChartKhpCopyHandler != null)
                {
                     // Destination charts with no source entry go to the know-how-protected
                     // handler, which may return null; null counts as success.
                     esResult =m_DccCopyHookContext.ChartKhpCopyHandler.CopyProtectedChart(destinationChart,
                        CopyHandlerHelper.CopyRootChart, parameterChangeNotifier);
                    if(esResult != null && !esResult.IsOK)
                        return esResult;
                }
            }

            if(esResult != null && ! esResult.IsOK) return esResult;
            return CopyHandlerHelper.CopySubcharts(m_DccCopyHookContext.DestToSourceCharts, UpdateProgress);
        }

        /// <summary>
        /// Sets all connections of worked pins to assigned parameter numbers of mapped pins to source
        /// Creates parameter number if it doesn't exist.
        /// </summary>
        /// <param name="destinationPin">Pin on destination to set parameter assignments on</param>
        /// <param name="alreadyDefinedParams">collection of parameter numbers already defined on the destination object</param>
        /// <param name="parameterChangeNotifier"></param>
        /// <param name="parameterManager"></param>
        /// <returns>Returns true if mapping of connection is successful and a single UpdateProgress() call is performed
        /// Returns false if a source pin parameter connection cannot be mapped to a created parameter number on destination</returns>
        private IEsResult CreateDccParameter(UBlockPin destinationPin, DccParameterNumberSet alreadyDefinedParams, ParameterChangeNotifier parameterChangeNotifier, ParameterManagement.ParameterManager parameterManager)
        {
            var esResult = SinamicsResult.Ok;

            // Unpublished pins have no parameter, so they are skipped without a progress step.
            if (!destinationPin.IsPublished)
            {
                //I know it can be wrong if Pin is not published, So I return immidiatly
                return esResult;
            }

            // The cast keeps only the low 16 bits, matching the ushort keys of the defined
            // parameter set.
            var parameterNumber = (ushort)destinationPin.ParameterNumber;

            // Handling of parameter number conflict:
            // --- Currently the target parameter will be created with overwritten unused parameter number.
            if (alreadyDefinedParams.Contains(parameterNumber))
            {
                // Zero means the drive object has no free number left, and the copy aborts with an
                // error. Otherwise the pin is renumbered and the user is told the old and new
                // numbers.
                ushort freeParameterNumber = parameterManager.GetNextFreeParameterNumber();
                if (freeParameterNumber != 0)
                {
                    destinationPin.SetTargetAttribute(nameof(destinationPin.ParameterNumber), freeParameterNumber);
                    var locationNavigator = m_DccCopyHookContext.WorkingContext.LoadFunctionChartsFrame().GetLocationNavigator(destinationPin.VariableMember, null, null);
                    FeedbackMessageHandler.ShowSingleMessage(
                        m_DccCopyHookContext.WorkingContext,
                        SinamicsResultCode.Info_ParameterNumberChanged,
                        new[] { destinationPin.Block.Name + "." + destinationPin.Name, parameterNumber.ToString(), freeParameterNumber.ToString() },
                        locationNavigator);
                }
                else
                {
                    return new SinamicsResult(SinamicsResultCode.Error_NoMoreFreeParameterNumberInDriveObject);
                }
            }

            var sourcePin = m_DccCopyHookContext.DestToSourcePublishedPins[destinationPin];
            // When the source pin is connected but the destination is not, the destination gets
            // the source's restore value as text before its parameter is created.
            if (sourcePin.IsConnectedToSource && !destinationPin.IsConnectedToSource)
            {
                var valueToRestore = m_ParameterStateModifier.GetValueToRestore(sourcePin);
                var stringValue = ValueConverter.ConvertToString(destinationPin.Parameter.DataType, valueToRestore, destinationPin.PinIecTypeInfo, m_DccCopyHookContext.WorkingContext);
                destinationPin.SetValueWithoutHook(stringValue);
            }

            //this creates the parameter
            CopyHandlerHelper.ActualiseOrCreateParameterSilently(m_DccCopyHookContext.WorkingContext, destinationPin, parameterManager, parameterChangeNotifier);

            // The final number, original or reassigned, joins the defined set so a later pin with
            // the same number is treated as a clash.
            alreadyDefinedParams.Add((ushort)destinationPin.ParameterNumber);
            UpdateProgress();

            return esResult;
        }

        /// <summary>
        /// Resolves all external Bicos which are ReferencedParameter is not a global connection.
        /// If exists any TextualReference, Try to Resolve it and if we are not successful, send a feedback message to the user.
        /// Resolve other non Resolved connections and make them internal and then rebuild them.
        /// </summary>
        private void TryResolveOutputBicoPinNonGlobalConnectionsBasedOnChartContent()
        {
            var usedParameters = new HashSet<BicoParameterReference>();
            var outputTextualRefs = new List<KeyValuePair<UBlockPin, UExternalVariable>>();
            foreach (UBlockPin destValue in m_DccCopyHookContext.CopiedParameterNumbers.Values)
            {
                // Only output bico pins are processed here, and only they advance the progress.
                if (destValue.IsInput || (destValue.IsBico == false)) 
                    continue;
                
                foreach (UExternalVariable externalVariable in destValue.ConnectedExternalVariables)
                {
                    // Global connections are left to the later passes in DoCopy.
                    if (externalVariable.ReferencedParameter.IsGlobalConnection)
                        continue;
                    
                    if (externalVariable.IsTextualReference)
                    {
                        outputTextualRefs.Add(new KeyValuePair<UBlockPin, UExternalVariable>(destValue, externalVariable));
                        continue;
                    }

                    ValidateNonTextualConnections(externalVariable, destValue, usedParameters);
                }

                UpdateProgress();
            }

            // Textual references run only after every non-textual connection has claimed its
            // parameter in usedParameters. A textual output therefore loses to a non-textual one
            // that uses the same parameter.
            foreach (var outputTextualRef in outputTextualRefs)
            {
                UBlockPin destValue = outputTextualRef.Key;
                UExternalVariable externalVariable = outputTextualRef.Value;
                TryToCloseTextualOutputConnectionAndOverwrite(externalVariable, destValue, usedParameters);
            }
        }

        private void ValidateNonTextualConnections(UExternalVariable extVar, UBlockPin pin, HashSet<BicoParameterReference> usedParameters)
        {
            bool reverse = ParameterHandler.AreBicoConnectable(m_DccCopyHookContext.WorkingContext, pin,
                extVar.ReferencedParameter);

            // A connection is rebuilt when an earlier pin already uses this parameter or when the
            // pin and parameter are not bico-connectable.
            bool rebuildConnection = usedParameters.Contains(extVar.ReferencedParameter) || !reverse;

            if (rebuildConnection)
                RebuildConnection(extVar, pin);

            // The parameter is marked as used even after a rebuild, so every later pin that
            // references it is rebuilt too.
            usedParameters.Add(extVar.ReferencedParameter);
        }

        /// <summary>
        /// To close textual output, we should check, (if connectedPinInput parameter is Moved or copied), this point identifies,
        /// the input referenced parameter can be overwritten or not,
        ///
        /// 1. Using this Input referenced parameter as an output,
        /// 1.1 If it is not overwritten and the paramenter is used, We cannot extend it, to avoid conflict,
        /// so we remove external variable immediately and then, send a feedback to user.
        /// We do it to prevent these conflicts:
        /// --- Parameter has found but it is REEDONLY by user so we cannot overwrite it, 
        /// --- Parameter has found but we cannot overwrite because  HMI=3(writable, right to overwrite), 
        /// --- Parameter has found but it has not AllowBicoValue flag, and etc...
        /// 
        /// 1.2 Overwrite on textual output ,
        /// 1.3 If it is not overwritten then then check further,
        /// 
        /// 2. Output does not exist ,
        /// 2.1 Parameter needs to be Created, so that we can overwrite it as output textual,
        /// 2.2  If it is not overwritten then,
        /// 
        /// 3. Created parameter is incompatible with Output Pin,
        /// 3.1 Parameter can be overwritten by inputs,(and this case is not considered yet.)
        /// 3.2 Parameter cannot be overwritten by inputs, so we remove external variable immediately and then, send a feedback to user.
        /// </summary>
        /// <param name="inputExtVar"></param>
        /// <param name="outputPin"></param>
        /// <param name="usedParameters"></param>
        private void TryToCloseTextualOutputConnectionAndOverwrite(UExternalVariable inputExtVar, UBlockPin outputPin, HashSet<BicoParameterReference> usedParameters)
        {
            // A parameter already used by another output cannot also take this textual output, so
            // the assignment is deleted and the user is told.
            if (usedParameters.Contains(inputExtVar.ReferencedParameter))
            {
                StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionNotCreatedLong(m_DccCopyHookContext.WorkingContext, outputPin, inputExtVar.DisplayText);
                inputExtVar.GetConnectedAssignment(outputPin).Delete();
            }
            else if (ResolveTextualOutputReference(m_DccCopyHookContext.WorkingContext, inputExtVar, outputPin))
            {
                usedParameters.Add(inputExtVar.ReferencedParameter);
            }
            else
            {
                StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionNotCreatedLong(m_DccCopyHookContext.WorkingContext, outputPin, inputExtVar.DisplayText);
            }
        }

        /// <summary>
        /// This method works for output pins not for input pins
        /// </summary>
        /// <param name="workingContext">Working context</param>
        /// <param name="inputExtVar">Source parameter carrying textual reference.</param>
        /// <param name="outputPin">Pin to resolve textual reference for.</param>
        /// <returns>true, if parameter does exist and could be determined.</returns>
        private bool ResolveTextualOutputReference(IWorkingContext workingContext, UExternalVariable inputExtVar, UBlockPin outputPin)
        {
            // Only output pins are handled; an input pin or a fixed reference throws instead of
            // returning false.
            if (outputPin.IsInput)
            {
                throw new InvalidOperationException("input pin not supported");
            }

            BicoParameterReference reference = inputExtVar.ReferencedParameter;
            if (reference.IsFixed)
            {
                throw new InvalidOperationException("notfixed");
            }

            ArgumentForSQ.VerifyTrue(!reference.IsGlobalConnection, inputExtVar.Name + " is a local reference");
            ArgumentForSQ.VerifyTrue(inputExtVar.IsInput, inputExtVar.Name + " is an input reference");
            ArgumentForSQ.VerifyTrue(inputExtVar.IsTextualReference, inputExtVar.Name + " is a textual reference");

            UDriveObject rDrv;
            IDccParameter referencedParameter = BicoReferenceResolver.GetReferencedParameter(workingContext, reference, outputPin.DriveObject, out rDrv);
            // When the referenced parameter cannot be found, the assignment is deleted and false
            // is returned. The caller then sends the feedback message.
            if (referencedParameter == null)
            {
                inputExtVar.GetConnectedAssignment(outputPin).Delete();
                return false;
            }

            inputExtVar.ParameterText = referencedParameter.DccParameterDescription.ParameterDescription;
            if (BicoHandler.CheckBicoCompatibility(outputPin, referencedParameter.DccParameterDescription))
            {
                if (inputExtVar.IsTextualReference)
                {
                    // With several connections, only this pin is detached and gets its own
                    // external variable; the shared one stays textual for the other partners.
                    if (inputExtVar.HasMultipleConnection)
                    {
                        inputExtVar.GetConnectedAssignment(outputPin).Delete();
                        IDomainObject newExtVar = UExternalVariable.GetOrCreateExternalVariable(workingContext,
                            outputPin, reference, inputExtVar.NameWithoutTextualConnectionMarker, inputExtVar.ParameterText, true);
                        if (!((IExpression)outputPin.DomainObject).Assign(newExtVar).IsOK)
                        {
                            return false;
                        }
                        inputExtVar = new UExternalVariable(newExtVar);
                    }
                    else
                    {
                        inputExtVar.IsTextualReference = false;
                    }
                }

                DccParameterIdentifier parameterIdentifier = reference.ParameterIdentifier;

                ArgumentForSQ.VerifyTrue(referencedParameter != null, "If this fails, the CommantAssert reasoning is wrong, revert changeset");

                // The connected source text is read before the reset, so the feedback message can
                // still name the connection that is replaced.
                var connectedSourceText = ParameterHandler.GetConnectedSourceText(rDrv.CoreObject, parameterIdentifier);

                var paramManager = new ParameterManagement.ParameterManager(workingContext, rDrv.CoreObject);
                // The referenced parameter is reset before the new bico connection is created on
                // it.
                paramManager.ResetParameterValue(new DccBicoAddress(rDrv.DriveObjectId, parameterIdentifier));
                StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionChangedLong(m_DccCopyHookContext.WorkingContext, outputPin, inputExtVar.DisplayText, new Dictionary<object, HashSet<string>>() { { outputPin, new HashSet<string>() { connectedSourceText } } });
                BicoHandler.GetHandler(
                    workingContext,
                    rDrv.Device
                ).CreateBicoConnectionWithoutSync(outputPin, reference);
                return true;
            }
            else
            {
                // A global reference is compared against the pin address built with no drive
                // object id, and a local one against the address built with the resolved drive
                // object id.
                DccBicoAddress destBicoAddress = reference.IsGlobalConnection
                    ? outputPin.GetBicoAddress(null)
                    : outputPin.GetBicoAddress(rDrv.DriveObjectId);

                // should be ok, because we checked that parameter has global connection
                if (referencedParameter.Value.Equals(destBicoAddress.RawAddress))
                {
                    inputExtVar.IsTextualReference = false;
                    UExternalVariable mirrorExtVar;
                    if (reference.IsDccBicoParameter &&
                        inputExtVar.GetBicoReferencedPin(workingContext, rDrv).ConnectedExternalVariables.TryGetOnlyElement(out mirrorExtVar))
                    {
                        mirrorExtVar.IsTextualReference = false;
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the member variable to true if in Chart exists at least an output textual variable which does not
        /// reference a global bico on the output drive (global output bico exists only on hardware objects no on copy objects) 
        /// </summary>
        /// <param name="extVar">outputExternalVariable on the source object</param>
        private void SetRequiredMissedConnectionPartnerMessage(UExternalVariable extVar)
        {
            // Only textual outputs set the flag. Nothing in this class resets it, so once set it
            // stays set for the rest of the copy.
            if (!extVar.IsTextualReference || extVar.IsInput)
                return;

            _mIsRequiredMissedConnectionPartnerMessage = true;
        }

        private IEsResult RebuildConnection(UExternalVariable externalVariable, UBlockPin uBlockPin)
        {
            // Input variables are left untouched and reported as OK.
            if (externalVariable.IsInput)
            {
                return SinamicsResult.Ok;
            }

            // The pin is marked invalid while its old assignment is deleted and the new external
            // variable is created, and marked valid again before it is assigned.
            uBlockPin.IsValid = false;
            externalVariable.GetConnectedAssignment(uBlockPin).Delete();
            IDomainObject newExtVar = UExternalVariable.GetOrCreateExternalVariable(m_DccCopyHookContext.WorkingContext, uBlockPin, externalVariable.ReferencedParameter, externalVariable.NameWithoutTextualConnectionMarker, externalVariable.ParameterText, true);
            uBlockPin.IsValid = true;
            var newExprExternalVar = (IExpression)newExtVar;
            return ((IExpression)uBlockPin.DomainObject).Assign(newExprExternalVar);
        }
		private IEsResult CreateExternalVariablesOnOutputPartnerAndSetFeadbackMessageFlag()
		{
			foreach (KeyValuePair<UChart, UChart> pair in m_DccCopyHookContext.DestToSourceCharts)
			{
				UChart sourceChart = pair.Key;

				foreach (UExternalVariable destExternalVariale in sourceChart.ExternalVariables)
				{
					// Only non-textual outputs that reference a DCC bico parameter through a
					// global connection are handled.
					if (destExternalVariale.IsInput || destExternalVariale.IsTextualReference ||
						!destExternalVariale.ReferencedParameter.IsDccBicoParameter ||
						destExternalVariale.ReferencedParameter.IsGlobalConnection == false)
					{
						continue;
					}

					// Assignments on the other drive object are created only when the referenced
					// parameter belongs to this chart's own drive object.
					if (destExternalVariale.ReferencedParameter.DriveObjectId == sourceChart.DriveObject.DriveObjectId)
					{
						CopyHandlerHelper.CreateDccBicoAssignmentsOnOtherDO(m_DccCopyHookContext.WorkingContext, destExternalVariale);
					}

					// check if partner is missing in target, if yes send the feedback message.
					SetRequiredMissedConnectionPartnerMessage(destExternalVariale);
				}

				// One progress step per chart, including charts with no matching variables.
				UpdateProgress();
			}

			return SinamicsResult.Ok;

		}

        
    }
}
