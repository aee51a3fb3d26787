using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    /// <summary>
    /// Provides helping methods to copy DCC engineering objects.
    /// </summary>
    internal static class CopyHandlerHelper
    {
        /// <summary>
        /// Resolves 'CONNECT_R_TO_PARAMETER' relations from the old drive object to the new drive object.
        /// </summary>
        /// <param name="workingContext">WOK working context</param>
        /// <param name="externalVariable">The external variable connected to the copied 'CONNECT_R_TO_PARAMETER' assignment into a new drive object</param>
        internal static void CreateDccBicoAssignmentsOnOtherDO(IWorkingContext workingContext, UExternalVariable externalVariable)
        {
            // Each source assignment is read as a connection whose sink is a block pin. One BICO
            // assignment is created per assignment, and an external variable without source
            // assignments creates nothing.
            foreach (IDomainObject sourceAssignment in externalVariable.ConnectedSourceAssignments)
            {
                UConnection connection = new UConnection(sourceAssignment);
                UBlockPin sinkPin = new UBlockPin(connection.SinkExpression);

                // The handler is fetched per device of the sink pin's drive object, so sinks on
                // different devices each go through their own handler. ParameterNumber.Value is
                // read without a check, so every sink pin must carry a parameter number.
                BicoHandler.GetHandler(workingContext, sinkPin.UChart.DriveObject.Device).CreateDccBicoAssignmentOnOtherDO(externalVariable.ReferencedParameter, sinkPin.UChart.DriveObject.CoreObject,
                          new DccParameterIdentifier(sinkPin.ParameterNumber.Value, DccParameterIdentifier.HeaderType.NoHeader));
            }
        }

        /// <summary>
        /// Resolves symbolical Chart-ids and subchart references on the destination charts..
        /// </summary>
        /// <param name="workingContext">WOK working context</param>
        /// <param name="destinationRootChart">Destination root chart container.</param>
        /// <param name="sourceRootChart">Source root chart container.</param>
        /// <param name="parameterChangeNotifier">Notifier object that aggregates parameter changes.</param>
        /// <param name="updateProgress">Callback action to update the progress on the gui.</param>
        /// <returns>Returns the ok result or an esresult containing the error.</returns>
        internal static IEsResult CopyRootChart(IWorkingContext workingContext,
                                                UChart destinationRootChart,
                                                UChart sourceRootChart,
                                                ParameterChangeNotifier parameterChangeNotifier,
                                                Action updateProgress)
        {
            // The chart id is set first. If that fails, the method returns before the GUID, the
            // DCC part, the runtime group or the time-slice settings are touched.
            ChartIdHandler chartIdHandler = new ChartIdHandler(destinationRootChart.ResourceObject);
            IEsResult result = chartIdHandler.SetChartId(destinationRootChart.Program);
            if (!result.IsOK)
            {
                return result;
            }

            // DCC rootchart(ChartGuid) is strictly unique and not shared among objects.
            destinationRootChart.ChartGuid = Guid.NewGuid();

            // Any return code other than Ok is reported as OperationNotSupported, and the detail
            // of the command result is not passed on.
            ICommand chartPart = CreateDriveObjectDccPartExecutor.CreateDriveObjectDccPart(destinationRootChart, workingContext,true);
            if (chartPart.CommandResult.ReturnCode != CommandReturnCodes.Ok)
            {
                return new SinamicsResult(SinamicsResultCode.OperationNotSupported);
            }

            // The group is keyed by the root chart's name. CopySubchart uses the same key through
            // URootChart.Name, so subcharts join this group.
            URuntimeGroup runtimeGroup = URuntimeGroup.GetOrCreateRuntimeGroup(destinationRootChart, destinationRootChart.Name);
            IEsResult addTaskResult = runtimeGroup.AddTask();
            if (!addTaskResult.IsOK)
            {
                return addTaskResult;
            }

            // Time-slice settings belong to the drive object. The notifier is passed so that
            // parameter changes made here are gathered with the rest of the copy.
            RtgTimeSliceSettings rtgTimeSlice = RtgTimeSliceSettings.GetOrCreate(destinationRootChart.DriveObject.CoreObject, workingContext);
            rtgTimeSlice.OnChartCopyCreated(destinationRootChart, sourceRootChart, parameterChangeNotifier);

            // Progress is reported once per root chart, and only after every step above has
            // succeeded.
            if (updateProgress != null)
            {
                updateProgress();
            }

            // This is still the chart-id result, which is OK at this point.
            return result;
        }

        /// <summary>
        /// Copies all blocks of a dictionary.
        /// </summary>
        /// <param name="wokWorkingContext">WOK working context</param>
        /// <param name="destinationAndSourceBlocks">Dictionary with destination to source blocks.</param>
        /// <param name="updateProgress">Callback action to update the progress on the gui.</param>
        /// <returns>Returns the ok result or an esresult containing the error.</returns>
        internal static IEsResult CopyBlocks(IWorkingContext wokWorkingContext, IDictionary<UBlock, UBlock> destinationAndSourceBlocks, Action updateProgress)
        {
            // An empty dictionary returns Ok without creating anything.
            IEsResult result = SinamicsResult.Ok;

            foreach (KeyValuePair<UBlock, UBlock> destinationAndSourceBlock in destinationAndSourceBlocks)
            {
                // Only the destination block (the key) is used. The first failing OnCreate stops
                // the loop, and blocks already created stay as they are.
                result = destinationAndSourceBlock.Key.OnCreate(wokWorkingContext);
                if (!result.IsOK)
                {
                    return result;
                }

                if (updateProgress != null)
                {
                    updateProgress();
                }
            }

            return result;
        }

        /// <summary>
        /// Copies all subcharts of a dictionary (excluding rootcharts!).
        /// </summary>
        /// <param name="destToSourceCharts">Dictionary with destination to source charts. Rootcharts will be ignored.</param>
        /// <param name="updateProgress">Callback action to update the progress on the gui.</param>
        /// <returns>Returns the ok result or an esresult containing the error.</returns>
        internal static IEsResult CopySubcharts(IDictionary<UChart, UChart> destToSourceCharts, Action updateProgress)
        {
            IEsResult result = SinamicsResult.Ok;

            foreach (KeyValuePair<UChart, UChart> keyElement in destToSourceCharts)
            {
                // Root charts are not handled here; CopyRootChart takes care of them.
                if (keyElement.Key.IsRootChart)
                {
                    continue;           //rootcharts need to be ignored.
                }

                // The first failing subchart stops the loop and its result is returned.
                result = CopySubchart(keyElement.Key, updateProgress);
                if (!result.IsOK)
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes external variable and all links of a variable without calling own pin delete hooks.
        /// </summary>
        /// <param name="domainObject">Domain object to be deleted.</param>
        internal static void DeleteExternalVariableWithoutHook(IDomainObject domainObject)
        {
            // IsTextualReference is set on the wrapper before Delete, so the flag is already in
            // place when the delete runs.
            UExternalVariable externalVariable = new UExternalVariable(domainObject)
            {
                IsTextualReference = true,
            };

            externalVariable.DomainObject.Delete();
        }

        /// <summary>
        /// Actualizes/Creates a parameter silently.
        /// </summary>
        /// <param name="workingContext">WOK working context</param>
        /// <param name="pin">The pin that needs an actualized parameter.</param>
        /// <param name="paramMgr">The parameter manager to create and actualize parameters.</param>
        /// <param name="parameterChangeNotifier">Notifier object that aggregates parameter changes.</param>
        internal static void ActualiseOrCreateParameterSilently(IWorkingContext workingContext, UBlockPin pin, ParameterManager paramMgr, ParameterChangeNotifier parameterChangeNotifier)
        {
            // Value is read without a check, so a definition must exist for the pin on its drive
            // object.
            ParameterDefinition parameterDefinition = ParameterHandler.GetInstance(workingContext, pin.DriveObject.CoreObject).GetParameterDefinition(pin, workingContext).Value;
            // The parameter is named after the root chart, and the value comes from the pin
            // through GetSinamicsValue.
            paramMgr.ActualizeParameter(pin.URootChart.Name, parameterDefinition, ParameterHandler.GetSinamicsValue(pin), NotificationMode.Silent);

            // Silent updates raise no notification of their own, so the notifier is told once that
            // changes happened.
            parameterChangeNotifier.ParametersHaveBeenChangedSilently();
        }

        /// <summary>
        /// Actualizes or creates a parameter for a pin.
        /// </summary>
        /// <param name="destinationPin">The destination pin.</param>
        /// <param name="paramMgr">The parameter manager.</param>
        internal static void ActualizeOrCreateParameter(UBlockPin destinationPin, ParameterManager paramMgr)
        {
            // The working context comes from the pin's own domain object, not from a caller, so
            // the definition is resolved where the destination pin lives.
            var destinationWorkingContext = destinationPin.DomainObject.GetWorkingContext();
            ParameterDefinition parameterDefinition = ParameterHandler.GetInstance(destinationWorkingContext, destinationPin.DriveObject.CoreObject).GetParameterDefinition(destinationPin, destinationWorkingContext).Value;
            object valueToApply = destinationPin.Parameter.Value;

            // The value is taken from the pin's Parameter, and the default notification mode of
            // ActualizeParameter applies, unlike the silent variant above.
            paramMgr.ActualizeParameter(destinationPin.URootChart.Name, parameterDefinition, valueToApply);
        }

        /// <summary>
        /// Indexes block types by their name.
        /// </summary>
        /// <param name="destBlockTypes">List of block types.</param>
        /// <returns>Dictionary with index of blocktypes by their name.</returns>
        internal static Dictionary<string, IDomainObject> IndexBlockTypesByName(IEnumerable<IDomainObject> destBlockTypes)
        {
            Dictionary<string, IDomainObject> result = new Dictionary<string, IDomainObject>();

            foreach (IDomainObject destBlockType in destBlockTypes)
            {
                // Dictionary.Add throws ArgumentException on a duplicate name and
                // ArgumentNullException on a null name, so block type names must be unique and
                // set.
                result.Add(destBlockType.Name, destBlockType);
            }

            return result;
        }

        /// <summary>
        /// Removes global connections from the destination charts that were created by copying.
        /// </summary>
        /// <param name="workingContext">WOK working context</param>
        /// <param name="destToSourceCharts">Dictionary with destination to source charts.</param>
        /// <param name="copyType">The copy event which is triggered</param>
        internal static void RemoveGlobalConnectionsFromDestinationCharts(
            IWorkingContext workingContext,
            IDictionary<UChart, UChart> destToSourceCharts,
            CopyType copyType
            )
        {
            // Every external variable on a destination chart that refers to a global connection is
            // deleted, whatever the copy type.
            foreach (KeyValuePair<UChart, UChart> destinationAndSourceChart in destToSourceCharts)
            {
                foreach (UExternalVariable externalVariable in destinationAndSourceChart.Key.ExternalVariables)
                {
                    if (externalVariable.ReferencedParameter.IsGlobalConnection)
                    {
                        // Only root chart copies send feedback, with one message per connection
                        // partner. This happens before the delete, while the partners can still be
                        // listed.
                        if (copyType == CopyType.RootChartCopy)
                        {
                            foreach (IConnectableObject destinationPinIcon in externalVariable.GetConnectionPartners())
                            {
                                StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionNotCreatedLong(workingContext, destinationPinIcon, externalVariable.DisplayText);
                            }
                        }

                        DeleteExternalVariableWithoutHook(externalVariable.DomainObject);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the subcharts (excluding rootcharts!).
        /// </summary>
        /// <param name="destinationChart">Destination chart container.</param>
        /// <param name="updateProgress">Callback action to update the progress on the gui.</param>
        /// <returns>Returns the ok result or an esresult containing the error.</returns>
        private static IEsResult CopySubchart(UChart destinationChart, Action updateProgress)
        {
            // Create runtime group. (We have to get Or Create the URuntimeGroup from root chart )
            IEsResult result = URuntimeGroup.GetOrCreateRuntimeGroup(destinationChart, destinationChart.URootChart.Name).AddTask();
            if (updateProgress != null)
            {
                updateProgress();
            }

            // This is the result of AddTask, so a failure there stops CopySubcharts.
            return result;
        }
    }
}
