/*
 * Pastes copied DCC statements (subcharts, blocks and their published pins) into a destination and
 * then reconnects their parameters. The constructor takes source and destination drive objects
 * from the first entry of the context's domain object map and builds copy resolution logic for
 * that pair. DoCopy runs fixed steps inside one progress scope: collect defined parameter numbers,
 * copy subcharts and blocks, create parameters for published pins, copy know-how protected
 * parameters, resolve BICO pin references, link output external variables, then finish know-how
 * protected connections. The first failing step ends the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ICoreObject = Siemens.Automation.ObjectFrame.ICoreObject;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    class StatementCopyHandler : ICopyHandler, IDccCopyProgress
    {
        private readonly IDccCopyHookContext m_DccCopyHookContext;
        private readonly ICopyResolutionLogic m_CopyResolutionLogic;
        private readonly IParameterStateModifier m_ParameterStateModifier;

        public IProgress Progress { get; set; }
        public bool ProgressEnabled => m_DccCopyHookContext.CopyHookContext.ProgressEnabled;
        /// <summary>
        /// Zero-based step counter shared by every UpdateProgress call.
        /// </summary>
        private int UpdateProgressStep { get; set; }

        public StatementCopyHandler(IDccCopyHookContext dccCopyHookContext)
        {
            // Only the first entry of DestToSourceDomainObjectMap is read, with Value as source
            // and Key as destination; First throws on an empty map, so at least one entry is
            // required.
            m_DccCopyHookContext = dccCopyHookContext;
            
            //get the building blocks for CopyResolutionLogic
            ICoreObject sourceDriveObject =
                Utilities.MapToCoreObject(m_DccCopyHookContext.DestToSourceDomainObjectMap.First(m => true)
                    .Value).GetDriveObject();
            ICoreObject destinationDriveObject =
                Utilities.MapToCoreObject(m_DccCopyHookContext.DestToSourceDomainObjectMap.First(m => true)
                    .Key).GetDriveObject();
            // The service provider is built for the source drive object and supplies the wrappers,
            // decorators, copy resolution logic and parameter state modifier used below.
            var blServiceProvider =
                TargetSystemResolver.HackInBLServiceProvider(m_DccCopyHookContext.WorkingContext,
                    ()=> sourceDriveObject);
            var esObjectWrapperFactory = blServiceProvider.GetService<IESObjectWrapperFactory>();
            var dccObjectBlFactory = blServiceProvider.GetService<IDccObjectBLFactory>();
            // The source is wrapped as a generic DCC object and cast to IDriveObject, while the
            // destination goes through the drive-object-specific create and decorate calls.
            IDriveObject sourceDo = esObjectWrapperFactory.CreateDccObject(sourceDriveObject) as IDriveObject;
            sourceDo = dccObjectBlFactory.DecorateObject(sourceDo) as IDriveObject;
            IDriveObject destinationDo = esObjectWrapperFactory.CreateDriveObject(destinationDriveObject);
            destinationDo = dccObjectBlFactory.DecorateDriveObject(destinationDo);
            m_CopyResolutionLogic = blServiceProvider.CreateCopyResolutionLogic(sourceDo, destinationDo);
            m_ParameterStateModifier = blServiceProvider.GetService<IParameterStateModifier>();
        }

        /// <summary>
        /// Counts the steps the copy reports: one per copied block, two per copied parameter
        /// number, two per copied chart, plus the share the know-how protection handler declares.
        /// For example 3 blocks, 2 parameter numbers and 1 chart give 3 + 4 + 2 = 9 steps before
        /// that share.
        /// </summary>
        public int InitializeProgressStepCount()
        {
            // Resetting here makes each new progress scope start again at step 0.
            UpdateProgressStep = 0;
            int totalSteps = m_DccCopyHookContext.DestToSourceUBlocks.Count +
                              m_DccCopyHookContext.CopiedParameterNumbers.Count * 2 +
                              m_DccCopyHookContext.DestToSourceCharts.Count * 2;
            // add steps for the copy of the PDH which takes none or some
            if (m_DccCopyHookContext.ChartKhpCopyHandler != null)
            {
                totalSteps += m_DccCopyHookContext.ChartKhpCopyHandler.GetTotalProgressSteps();
            }
            return totalSteps;
        }

        public IProgress InitializeProgress()
        {
            int totalSteps= InitializeProgressStepCount();

            // The counter is reset even when progress is disabled; the null returned then is
            // tolerated by UpdateProgress and by the using block in DoCopy.
            return !ProgressEnabled ? null : ProgressServiceAccess.GetFromWorkingContext(m_DccCopyHookContext.WorkingContext)
                                                 .BeginProgress(new BeginProgressParameters { Steps = totalSteps });
        }

        public void UpdateProgress()
        {
            // Post-increment reports the current step and then advances, so the first update
            // reports step 0.
            Progress?.Update(new UpdateParameters { Step = UpdateProgressStep++ });
        }

        public IEsResult DoCopy()
        {
            IEsResult result;
            // Progress is assigned in the using header, so it is disposed on every early return as
            // well as at the normal end.
            using (Progress = InitializeProgress())
            {
                // The defined parameter set is shared by later steps: parameter creation adds to
                // it and BICO pin resolution reads it.
                var alreadyDefinedParameterNumbers = GetDefinedDccParameterSetIfNecessary(out result);
                if (!result.IsOK)
                {
                    return result;
                }

                result = CopyHandlerHelper.CopySubcharts(m_DccCopyHookContext.DestToSourceCharts,UpdateProgress);
                if (!result.IsOK)
                {
                    return result;
                }

                result = CopyHandlerHelper.CopyBlocks(m_DccCopyHookContext.WorkingContext, m_DccCopyHookContext.DestToSourceUBlocks, UpdateProgress);
                if (!result.IsOK)
                {
                    return result;
                }


                // Published pin parameters are created only after subcharts and blocks are copied;
                // each failing step returns its result at once and skips all later ones.
                result = CopyPublishedPins(alreadyDefinedParameterNumbers, m_DccCopyHookContext.ParameterChangeNotifier);
                if (!result.IsOK)
                {
                    return result;
                }

                // Copy know how protected charts parameters
                result = m_DccCopyHookContext.ChartKhpCopyHandler?.CopyProtectedChartsParameters();
                if (result != null && !result.IsOK)
                {
                    return result;
                }
                
                ResolveBicoPinPinReferences(alreadyDefinedParameterNumbers);

                result = CreateExternalVariablesOnOutputPartnerSideWithoutFeedback();
                if (!result.IsOK)
                {
                    return result;
                }

                // Fix up the remaining KHP references that could not be resolved immediately
                m_DccCopyHookContext.ChartKhpCopyHandler?.ResolveProtectedConnections();

                // Handle the other charts referenced by the KHP charts
                if (m_DccCopyHookContext.ChartKhpCopyHandler != null)
                {
                    // With a know-how protection handler its result for additional charts becomes
                    // the copy's result; otherwise the external variable step's result is
                    // returned.
                    result = m_DccCopyHookContext.ChartKhpCopyHandler.HandleAdditionalKnowHowProtectedCharts(
                        m_DccCopyHookContext.CopyHookContext, m_DccCopyHookContext.DestToSourceDomainObjectMap);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns an empty set and OK when no charts or blocks are copied. Otherwise the numbers
        /// come from the container of the first destination chart, and a null collection becomes
        /// OperationNotSupported, on which DoCopy stops before using the set.
        /// </summary>
        private DccParameterNumberSet GetDefinedDccParameterSetIfNecessary(out IEsResult result)
        {
            result = SinamicsResult.Ok;
            DccParameterNumberSet definedDccParams = new DccParameterNumberSet();
            bool hasCharts= m_DccCopyHookContext.DestToSourceCharts.Any();
            bool hasBlocks = m_DccCopyHookContext.DestToSourceUBlocks.Any();
            if (hasCharts || hasBlocks)
            {
                definedDccParams =
                    m_DccCopyHookContext.FirstDestinationUChart.UChartContainer.CollectDefinedParams(
                        m_DccCopyHookContext.WorkingContext);
                // if definedDccParams==null Error logging happens already in CollectDefinedParams(...)
                if (definedDccParams == null)
                {
                    result = SinamicsResult.OperationNotSupported;
                }
            }

            return definedDccParams;
        }
        
        /// <summary>
        /// By this point the set also holds the numbers created for copied published pins.
        /// </summary>
        private void ResolveBicoPinPinReferences(DccParameterNumberSet alreadyDefinedDccParams)
        {
            var bicoPinPinConnResolver = new BicoPinPinConnectionResolver(m_DccCopyHookContext.WorkingContext, m_DccCopyHookContext.DestToSourcePublishedPins, UpdateProgress);
            bicoPinPinConnResolver.ResolveBicoPinPinReferencesForBlockOrSubchartCopy(alreadyDefinedDccParams);
        }

        /// <summary>
        /// Create the parameters for the destination pins that own the ParameterNumbers.
        /// Restore the external logic for the source publish pin on the destination side, if one is there
        /// </summary>
        private IEsResult CopyPublishedPins(DccParameterNumberSet definedDccParameters, ParameterChangeNotifier parameterChangeNotifier)
        {
            IEsResult result = SinamicsResult.Ok;
            // No copied parameter numbers means nothing is created, notified or resolved.
            if (m_DccCopyHookContext.CopiedParameterNumbers == null ||
                !m_DccCopyHookContext.CopiedParameterNumbers.Any())
            {
                return result;
            }


            ICoreObject driveObject = m_DccCopyHookContext.FirstDestinationUChart.DriveObject.CoreObject;
            
            // One manager for the destination drive object serves every CreateDccParameter call
            // and hands out replacement numbers on conflicts.
            ParameterManager parameterManager = new ParameterManager(m_DccCopyHookContext.WorkingContext, driveObject);

            var overwrittenParams =
                new List<KeyValuePair<ushort, UBlockPin>>();

            // Pins whose number is still free are created first so they keep it; pins whose number
            // is already defined are deferred and renumbered afterwards. For example, with 5000
            // defined and 5001 free, the pin numbered 5001 is created here and the one numbered
            // 5000 in the second loop.
            foreach (KeyValuePair<ushort, UBlockPin> keyValuePair in m_DccCopyHookContext.CopiedParameterNumbers)
            {
                if (definedDccParameters.Contains(keyValuePair.Key))
                {
                    overwrittenParams.Add(keyValuePair);
                }
                else
                {
                    result = CreateDccParameter(keyValuePair.Value, definedDccParameters, parameterChangeNotifier,
                        parameterManager);
                    if (!result.IsOK)
                    {
                        return result;
                    }
                }
            }

            foreach (KeyValuePair<ushort, UBlockPin> keyValuePair in overwrittenParams)
            {
                result = CreateDccParameter(keyValuePair.Value, definedDccParameters, parameterChangeNotifier, parameterManager);
                if (!result.IsOK)
                {
                    return result;
                }
            }

            // Parameter clients are notified once, after all parameters exist, rather than per
            // pin.
            parameterChangeNotifier?.NotifyParameterClientsIfNecessary();

            // restore the source published pins external logic
            // and resolve the value field references to external variables (no Feedbacks)
            foreach (var keyValuePair in m_DccCopyHookContext.CopiedParameterNumbers)
            {
                // External BICO connections are restored for every copied pin from its source pin,
                // including unpublished pins that CreateDccParameter skipped.
                UBlockPin destinationPin = keyValuePair.Value;
                UBlockPin sourcePin = m_DccCopyHookContext.DestToSourcePublishedPins[destinationPin];
                m_CopyResolutionLogic.ResolveExternalBicoConnections(destinationPin,sourcePin);
            }

            return result;
        }

        /// <summary>
        /// Creates or updates the parameter of one published destination pin; unpublished pins
        /// return OK without a progress step. A number already in the set is replaced by the
        /// manager's next free number and an info message with old and new numbers is shown at the
        /// pin; zero from the manager means none is free and yields an error.
        /// </summary>
        private IEsResult CreateDccParameter(UBlockPin destinationPin, DccParameterNumberSet alreadyDefinedParams, ParameterChangeNotifier parameterChangeNotifier, ParameterManager parameterManager)
        {
            IEsResult result = SinamicsResult.Ok;
            if (!(destinationPin.IsPublished))
            {
                return result;
            }
            UInt16 paramNr = destinationPin.ParameterNumber.Value;

            if (alreadyDefinedParams.Contains(paramNr))
            {
                UInt16 overrideParamNr = parameterManager.GetNextFreeParameterNumber();
                if (overrideParamNr != 0)
                {
                    destinationPin.SetTargetAttribute("ParameterNumber", overrideParamNr);
                    ILocationNavigator locationNav = Utilities.LoadFunctionChartsFrame(m_DccCopyHookContext.WorkingContext)
                                                              .GetLocationNavigator(destinationPin.VariableMember, null, null);
                    FeedbackMessageHandler.ShowSingleMessage(m_DccCopyHookContext.WorkingContext,
                        SinamicsResultCode.Info_ParameterNumberChanged,
                        new string[] {destinationPin.Block.Name + "." + destinationPin.Name,
                        paramNr.ToString(), overrideParamNr.ToString()}, locationNavigator: locationNav);
                }
                else
                {
                    // there was a conflicting parameter but no more parameternumber could be determined
                    return new SinamicsResult(SinamicsResultCode.Error_NoMoreFreeParameterNumberInDriveObject);
                }
            }

            // If the source pin was connected but the copy is not, the source's restore value is
            // written to the destination, converted for the destination parameter's data type.
            UBlockPin sourcePin = m_DccCopyHookContext.DestToSourcePublishedPins[destinationPin];
            if (sourcePin.IsConnectedToSource && !destinationPin.IsConnectedToSource)
            {
                object valueToRestore = m_ParameterStateModifier.GetValueToRestore(sourcePin);
                string stringValue =
                    ValueConverter.ConvertToString(destinationPin.Parameter.DataType, valueToRestore,
                        (destinationPin.PinIecTypeInfo), m_DccCopyHookContext.WorkingContext);
                destinationPin.SetValueWithoutHook(stringValue); //the value is changed but not the state and not the operation history.
            }
            CopyHandlerHelper.ActualiseOrCreateParameterSilently(m_DccCopyHookContext.WorkingContext, destinationPin, parameterManager,
                parameterChangeNotifier);
            // The pin's current number is recorded so later pins sharing it are treated as
            // conflicts.
            alreadyDefinedParams.Add(destinationPin.ParameterNumber.Value);
            UpdateProgress();
            return result;
        }

        /// <summary>
        /// For each copied chart, links its output external variables to their partners. A
        /// non-textual DCC BICO global connection on the chart's own drive object gets BICO
        /// assignments created on the other drive object. Otherwise the partner pin is looked up by
        /// parameter number on the referenced drive object of the same device, and a missing drive
        /// object or pin skips the variable. One step per chart; the first failed connection ends
        /// the method.
        /// </summary>
        private IEsResult CreateExternalVariablesOnOutputPartnerSideWithoutFeedback()
        {
            foreach (var destinationUChartToSourceUChartEntry in m_DccCopyHookContext.DestToSourceCharts)
            {
                UChart copiedChart = destinationUChartToSourceUChartEntry.Key;
                foreach (var variable in copiedChart.ExternalVariables)
                {
                    if (variable.IsInput)
                    {
                        continue;
                    }
                    if (!variable.IsTextualReference &&
                        variable.ReferencedParameter.IsDccBicoParameter &&
                        variable.ReferencedParameter.IsGlobalConnection &&
                        variable.ReferencedParameter.DriveObjectId == copiedChart.DriveObject.DriveObjectId)
                    {
                        CopyHandlerHelper.CreateDccBicoAssignmentsOnOtherDO(m_DccCopyHookContext.WorkingContext, variable);
                        continue;
                    }
                    UDevice targetUDevice = new UDevice(copiedChart.DriveObject.Device);

                    UDriveObject targetUDriveObject = targetUDevice.GetDriveObjectById(
                        variable.ReferencedParameter.DriveObjectId);
                    if (targetUDriveObject == null)
                    {
                        continue;
                    }

                    IDomainObject partner = ParameterHandler.GetInstance(m_DccCopyHookContext.WorkingContext, targetUDriveObject.CoreObject)
                        .GetPinByParameterNumber(
                            variable.ReferencedParameter.ParameterIdentifier.ParameterNumber, true);
                    if (partner == null)
                    {
                        continue;
                    }
                    IEsResult result = ConnectPartnerPinToExternalVariables(partner, variable);
                    if (!result.IsOK)
                    {
                        return result;
                    }
                }
                UpdateProgress();
            }
            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Stops at the first failed connection; an external variable without source assignments
        /// yields OK.
        /// </summary>
        private IEsResult ConnectPartnerPinToExternalVariables(IDomainObject partnerPinDomainObject, UExternalVariable externalVariable)
        {
            IEsResult result = SinamicsResult.Ok;
            foreach (IDomainObject connectionDomainObject in externalVariable.ConnectedSourceAssignments)
            {
                result = ConnectPartnerPinToExternalVariable(partnerPinDomainObject, connectionDomainObject);
                if (!result.IsOK)
                {
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Builds a textual BICO reference to the sink pin of the connection from its drive object
        /// id, parameter number and possible connection type. An external variable for it is
        /// fetched or created on the partner pin, the pin's textual connection to that parameter is
        /// removed, and the variable is assigned to the pin, whose result is returned.
        /// </summary>
        private IEsResult ConnectPartnerPinToExternalVariable(IDomainObject partnerPinDomainObject, IDomainObject connectionDomainObject)
        {
            UConnection connection = new UConnection(connectionDomainObject);
            UBlockPin externalVariablePartner = new UBlockPin(connection.SinkExpression);
            BicoParameterReference textualReference =
                new BicoParameterReference(
                    externalVariablePartner.Block.UChart.DriveObject.DriveObjectId,
                    new DccParameterIdentifier(externalVariablePartner.ParameterNumber.Value),
                    externalVariablePartner.PossibleBicoConnectionType.Value,
                    true);
            UBlockPin partnerPin = new UBlockPin(partnerPinDomainObject);
            IDomainObject newVariable = UExternalVariable.GetOrCreateExternalVariable(m_DccCopyHookContext.WorkingContext, partnerPin, textualReference);
            partnerPin.DeleteTextualConnection(new UExternalVariable(newVariable).ReferencedParameter);
            return ((IVariable)partnerPinDomainObject).Assign(newVariable);
        }

        private bool IsAdditionalBicoConnectionInfoRestorationNecessary(UBlockPin sourcePin)
        {
            if (!sourcePin.IsInput)
            {
                return false;
            }
            if (sourcePin.ConnectedExternalVariables.Any())
            {
                return true;
            }
            if (sourcePin.ConnectedPins.FirstOrDefault()?.UChart.Equals(sourcePin.UChart) == true)
            {
                return true;
            }

            return false;
        }

    }
}
