/*
 * Switches know-how protection on or off for a group of charts on one drive object, with the
 * direction fixed at construction by whether protection was active before the toggle. To activate,
 * it exports all selected charts as one blob, encrypts it with the supplied password and hands the
 * same encryption data to each chart's persistency service. It then deletes the charts' content
 * and sets their protection flag. To deactivate, it takes the encrypted blob from whichever
 * selected chart still holds it, decrypts it, clears the flag, re-imports the charts and cleans up
 * the persisted data. CheckPrerequisites can widen the chart map during deactivation, so it has to
 * run before ChangeProtectionState for those extra charts to be processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Progress;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Progress;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.Crypto;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using DccToolUtilities = Siemens.MC.Drives.Dcc.Common.Tools.Utilities;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
    internal class ChartKnowHowProtector
    {
        private readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// One persistency service per chart; this map is the working set for every later step, and
        /// deactivation checks may add charts to it.
        /// </summary>
        private readonly Dictionary<UChart, ChartKhpPersistencyService>
            m_SelectedUChartToPersistencyServiceMap;

        private readonly bool m_IsChartKhpActiveBeforeToggle;
        private readonly bool m_Silent;
        private readonly DccProgressBoxFactory m_DccProgressBoxFactory;
        private readonly UDriveObject m_UDriveObject;
        private readonly IUndoBreaker m_UndoBreaker;

        /// <summary>
        /// Set and cleared only by the delayed background task in ChangeProtectionState; being
        /// non-null means the dialog is open.
        /// </summary>
        private IDccProgressFeedback m_ProgressBox;
        /// <summary>
        /// Held for the whole toggle because both encryption during activation and decryption
        /// during deactivation read it.
        /// </summary>
        private SecurePassword m_SuppliedPassword;
        private EncryptionInformation m_EncryptedData;

        public ChartKnowHowProtector(IWorkingContext workingContext, List<UChart> selectedUCharts,
            bool isChartKhpActiveBeforeToggle, bool silent = false)
        {
            // Must be assigned before the mapping call below, because each persistency service is
            // built with this context.
            m_WorkingContext = workingContext;
            m_SelectedUChartToPersistencyServiceMap = MapChartsToPersistencyServices(selectedUCharts);
            // The drive object is taken from the first mapped chart, so an empty chart list makes
            // First throw; duplicate charts make the dictionary Add throw during mapping.
            m_UDriveObject = m_SelectedUChartToPersistencyServiceMap.First().Key.DriveObject;
            m_IsChartKhpActiveBeforeToggle = isChartKhpActiveBeforeToggle;
            m_Silent = silent;
            m_DccProgressBoxFactory = new DccProgressBoxFactory(silent);
            m_UndoBreaker = new NestedCommandUndoBreaker();
        }

        /// <summary>
        /// Runs the toggle with user feedback and returns false only when a
        /// ChartKnowHowProtectionException was caught; any other exception propagates to the
        /// caller.
        /// </summary>
        internal bool ChangeProtectionState(SecurePassword suppliedPassword)
        {
            m_SuppliedPassword = suppliedPassword;
            var success = true;

            var protectionReady = false;
            ChartKnowHowProtectionException protectionException = null;
            // The progress box is shown only if the work takes longer than two seconds. After that
            // delay the task opens it, refreshes it every 200 ms until protectionReady is set, and
            // then closes it and nulls the field. Quick runs never show a dialog.
            _ = Task.Delay(2000).ContinueWith(_ =>
            {
                if (!protectionReady)
                {
                    m_ProgressBox = m_DccProgressBoxFactory.CreateDccProgressBox(
                        DccProgressBoxType.ChartKnowHowProtector,
                        string.Empty);
                    m_ProgressBox.Show();
                    while (!protectionReady)
                    {
                        Thread.Sleep(200);
                        m_ProgressBox.Update();
                    }

                    m_ProgressBox.Close();
                    m_ProgressBox = null;
                }
            });
            FeedbackMessageHandler.ShowSingleMessage(m_WorkingContext,
                SinamicsResultCode.ChartKhp_Info_Started, new string[0], null);
            try
            {
                ExecuteKhpProcess();
            }
            catch (ChartKnowHowProtectionException e)
            {
                protectionException = e;
                success = false;
            }
            finally
            {
                // Set in finally so the polling loop also ends when an exception other than the
                // caught one escapes.
                protectionReady = true;
            }

            // Before reporting an error, the main thread waits until the progress task has closed
            // the dialog, so the error message is not shown while the box is still open.
            if (protectionException != null)
            {
                while (m_ProgressBox != null)
                {
                    Thread.Sleep(200);
                }

                FeedbackMessageHandler.ShowGroupMessage(m_WorkingContext,
                    protectionException.SinamicsResultCode, protectionException.GetArguments(), null);
            }
            else
            {
                FeedbackMessageHandler.ShowSingleMessage(m_WorkingContext,
                    SinamicsResultCode.ChartKhp_Info_Finished, new string[0], null);
            }

            return success;
        }

        /// <summary>
        /// Shows the start message, then runs the direction-specific checks; a failed check is
        /// reported as a group message and returns false instead of throwing.
        /// </summary>
        internal bool CheckPrerequisites()
        {
            FeedbackMessageHandler.ShowSingleMessage(m_WorkingContext,
                SinamicsResultCode.ChartKhp_Info_PreliminaryChecksPerformed, new string[0], null);
            try
            {
                PerformPreliminaryChecks();
            }
            catch (ChartKnowHowProtectionException dccChartException)
            {
                FeedbackMessageHandler.ShowGroupMessage(m_WorkingContext,
                    dccChartException.SinamicsResultCode, dccChartException.GetArguments(), null);
                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chooses the direction from the state captured at construction, without the progress box
        /// and messages that ChangeProtectionState adds.
        /// </summary>
        internal void ExecuteKhpProcess()
        {
            if (m_IsChartKhpActiveBeforeToggle)
            {
                ProcessProtectionDeactivation();
            }
            else
            {
                ProcessProtectionActivation();
            }
        }

        private void ProcessProtectionActivation()
        {
            var editorExtensionsService =
                DccToolUtilities.LoadService<IDccEditorExtensionService>(m_WorkingContext);

            // The export and the encryption happen once for the whole group, so every chart stores
            // the same EncryptionInformation and any one of them can later restore all of them.
            m_EncryptedData = ExportAndEncryptAllSelectedCharts();

            // "foreach" loops have to handle chart-by-chart processing since no KHP
            // sub-routine handles charts in bulk.
            foreach (var pair in m_SelectedUChartToPersistencyServiceMap)
            {
                var uChart = pair.Key;
                var persistencyService = pair.Value;

                persistencyService.EncryptionInformation = m_EncryptedData;
                var multiLanguageText =
                    new MultiLanguageString(string.Format(
                        ChartKhpResources.ProgressDialog_ChartKhpDetailedText,
                        uChart.Name));
                // The box may not exist yet, or may already be gone, because the delayed task
                // creates and clears it.
                if (m_ProgressBox != null)
                {
                    m_ProgressBox.MultiLanguageProgressText = multiLanguageText;
                }

                ProcessProtectionActivationOfChart(persistencyService);
                editorExtensionsService.CloseEditor(uChart);
            }

            // Content is deleted only after every chart's data has been persisted; a failure
            // earlier in the loop leaves all charts' content in place.
            DeleteKhpChartsContent(m_SelectedUChartToPersistencyServiceMap.Keys);

            FlipCfcChartProtectionStates(m_SelectedUChartToPersistencyServiceMap.Keys, true);
            // Undo is broken after the flags change, followed by a pin-structure notification for
            // the drive object.
            BreakUndo();
            NotifyTrace();
        }

        /// <summary>
        /// For each chart, collects its text blocks and statements into one set and deletes them
        /// including target-system data. A missing frame or a failed delete aborts with an error
        /// naming that chart. Block addresses of the chart's program are then reinitialised.
        /// </summary>
        private void DeleteKhpChartsContent(IEnumerable<UChart> uCharts)
        {
            foreach (var uChart in uCharts)
            {
                var functionChartsFrame =
                DccToolUtilities.LoadFunctionChartsFrame(m_WorkingContext);

                var elementsContainedInChart = new HashSet<IDomainObject>();
                elementsContainedInChart.UnionWith(uChart.TextBlocks);
                elementsContainedInChart.UnionWith(uChart.Statements);

                var deletionParams
                    = new DeletionParams { TargetSystemData = true };

                if (functionChartsFrame is null
                    || !functionChartsFrame.Delete(elementsContainedInChart,
                        deletionParams).IsOK)
                {
                    throw new ChartKnowHowProtectionException(
                        SinamicsResultCode.ChartKhp_Error_ExportSelectedCharts, uChart.Name);
                }

                var blockAddressHandler = new BlockAddressHandler(uChart.Program);
                blockAddressHandler.InitBlockAddresses();
            }
        }

        private void ProcessProtectionDeactivation()
        {
            // Retrieval and decryption come before any model change, so a missing blob or a failed
            // decryption leaves the charts untouched.
            var encryptedChartsDataBytes = RetrieveExportDataFromPersistence();
            var chartData = DecryptExportedZip(encryptedChartsDataBytes);

            var paramManager = new ParameterManagerOfKhpChartsForDeactivation(
                m_SelectedUChartToPersistencyServiceMap.Values);
            paramManager.PrepareKhpChartGroupForDeactivation();

            // The protection flag is cleared before import, and the import result decides what
            // follows.
            FlipCfcChartProtectionStates(m_SelectedUChartToPersistencyServiceMap.Keys, false);

            var exportImportUtility = new ChartKhpExportImportUtility(m_WorkingContext,
                m_SelectedUChartToPersistencyServiceMap.Keys);
            var importResult = exportImportUtility.ImportCharts(chartData);
            // On import failure the flag is set back to protected, and the error carries the
            // numeric result code as a string argument.
            if (!importResult.IsOK)
            {
                FlipCfcChartProtectionStates(m_SelectedUChartToPersistencyServiceMap.Keys, true);
                throw new ChartKnowHowProtectionException(SinamicsResultCode.ChartKhp_Error_ImportSelectedCharts,
                    ((int)importResult.SinamicsResultCode).ToString());
            }

            // Persisted KHP data is removed only after a successful import, and parameters and
            // BiCo are restored last.
            CleanupPersistencyForKhpCharts();
            paramManager.RestoreParameterAndBico();
            BreakUndo();
            NotifyTrace();
        }

        /// <summary>
        /// Null or empty export data skips encryption, leaving the out value null and the result
        /// false; otherwise success means the returned information reports that it holds encrypted
        /// data.
        /// </summary>
        private bool EncryptChart(byte[] exportDataBytes, SecurePassword suppliedPassword,
            out EncryptionInformation chartEncryptionInfo)
        {
            chartEncryptionInfo = null;
            if (exportDataBytes != null && exportDataBytes.Length != 0)
            {
                chartEncryptionInfo = EncryptionInformation.EncryptData(exportDataBytes, suppliedPassword);
            }

            return chartEncryptionInfo != null && chartEncryptionInfo.HoldsEncryptedData;
        }

        /// <summary>
        /// Returns true when the chart group reports any disallowed connections, which are passed
        /// back through the out list.
        /// </summary>
        private bool AreThereConnectionsOutboundTheSelectedCharts(out List<IConnectableObject> offendingPins)
        {
            var chartGroupOperations =
                new ChartGroupOperations(m_SelectedUChartToPersistencyServiceMap.Keys, false);
            offendingPins = chartGroupOperations.FindDisallowedConnections();
            return offendingPins.Any();
        }

        /// <summary>
        /// Called only with a non-empty list. The first message names the root chart of the first
        /// offending pin. Then each pin gets its own message, with its path joined by the CFC
        /// element separator and a navigator to its domain object.
        /// </summary>
        private void DisplayUserFriendlyDisallowedPinErrors(List<IConnectableObject> offendingPins)
        {
            FeedbackMessageHandler.ShowGroupMessage(m_WorkingContext,
                SinamicsResultCode.ChartKhp_Error_OutboundConnectionsToUnselectedCharts,
                new[] { offendingPins[0].UChart.URootChart.Name }, null);

            foreach (var offendingPin in offendingPins)
            {
                FeedbackMessageHandler.ShowGroupMessage(m_WorkingContext,
                    SinamicsResultCode.ChartKhp_Error_DisallowedConnectionOnPin,
                    new[] { string.Join(InternalModelConstants.s_CfcElementSeparator.ToString(), offendingPin.Path) },
                    DccToolUtilities.GetLocationNavigator(m_WorkingContext, offendingPin.DomainObject));
            }
        }

        /// <summary>
        /// A null or empty decryption result is turned into a decryption-failed error, so callers
        /// never receive empty data.
        /// </summary>
        private byte[] DecryptExportedZip(EncryptionInformation encryptedChartsData)
        {
            var exportDataBytes = encryptedChartsData.DecryptData(m_SuppliedPassword);
            if (exportDataBytes == null
                || exportDataBytes.Length < 1)
            {
                throw new ChartKnowHowProtectionException(SinamicsResultCode.ChartKhp_Error_DecryptionFailed);
            }

            return exportDataBytes;
        }

        private void PerformPreliminaryChecks()
        {
            if (m_IsChartKhpActiveBeforeToggle)
            {
                PerformDeactivationPreliminaryChecks();
            }
            else
            {
                PerformActivationPreliminaryChecks();
            }
        }

        /// <summary>
        /// Activation is refused when any selected chart connects to charts outside the selection;
        /// the details are reported before throwing.
        /// </summary>
        private void PerformActivationPreliminaryChecks()
        {
            List<IConnectableObject> offendingPins;
            if (AreThereConnectionsOutboundTheSelectedCharts(out offendingPins))
            {
                DisplayUserFriendlyDisallowedPinErrors(offendingPins);
                throw new ChartKnowHowProtectionException();
            }
        }

        private void PerformDeactivationPreliminaryChecks()
        {
            var chartGroupOperations = new ChartGroupOperations(m_SelectedUChartToPersistencyServiceMap.Keys, false);
            // A null unselected list means the inconsistency can't be fixed by widening the
            // selection, so it is reported as charts protected with different passwords or
            // sessions.
            if (chartGroupOperations.CheckEncryptionIDInconsistencies(out IEnumerable<UChart> unselectedCharts))
            {
                if (unselectedCharts is null)
                {
                    throw new ChartKnowHowProtectionException(
                        SinamicsResultCode.ChartKhp_Error_MultipleChartsEncryptedWithDifferentPasswordsOrSessions);
                }

                var dr = MessageBox.Show(ChartKhpResources.WarningDialog_UnselectedAutoDeactivate_MessageHeader,
                    ChartKhpResources.WarningDialog_UnselectedAutoDeactivate_MessageBody,
                    ChartKhpResources.WarningDialog_UnselectedAutoDeactivate_Caption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);

                // Answering Yes adds the listed unselected charts, each with a new persistency
                // service, to the working map so they are deactivated too; answering No aborts
                // with a code-less exception.
                if (dr.MessageBoxDialogResult == MessageBoxDialogResult.Yes)
                {
                    var unselectedPersistencyServices = MapChartsToPersistencyServices(unselectedCharts.ToList());
                    m_SelectedUChartToPersistencyServiceMap.AddAllElements(unselectedPersistencyServices);
                }
                else
                {
                    throw new ChartKnowHowProtectionException();
                }
            }
        }

        /// <summary>
        /// Sets or clears the flag chart by chart. Exceptions accepted by the filter become a
        /// SetCfcFlag error naming the chart, and others propagate. Charts processed before a
        /// failure keep their new state.
        /// </summary>
        private void FlipCfcChartProtectionStates(IEnumerable<UChart> uCharts, bool activateProtection)
        {
            foreach (var uChart in uCharts)
            {
                try
                {
                    uChart.SetChartKnowHowProtection(activateProtection);
                }
                catch (Exception dccUnnExc)
                    when (Siemens.MC.Drives.Dcc.Common.Utilities.ExceptionHandlerForSQ.IsException(dccUnnExc))
                {
                    throw new ChartKnowHowProtectionException(SinamicsResultCode.ChartKhp_Error_SetCfcFlag,
                        uChart.Name);
                }
            }
        }

        private EncryptionInformation ExportAndEncryptAllSelectedCharts()
        {
            byte[] unencryptedExportData;
            var exportImportUtility = new ChartKhpExportImportUtility(m_WorkingContext,
                m_SelectedUChartToPersistencyServiceMap.Keys);
            // The export covers all selected charts together, and a failed export is reported with
            // its numeric result code as the argument.
            var exportResult = exportImportUtility.ExportCharts(out unencryptedExportData);
            
            if (!exportResult.IsOK)
            {
                throw new ChartKnowHowProtectionException(SinamicsResultCode.ChartKhp_Error_ExportSelectedCharts,
                    ((int)exportResult.SinamicsResultCode).ToString());
            }

            EncryptionInformation chartEncryptionInfo;
            if (!EncryptChart(unencryptedExportData, m_SuppliedPassword, out chartEncryptionInfo))
            {
                throw new ChartKnowHowProtectionException(SinamicsResultCode.ChartKhp_Error_EncryptSelectedCharts);
            }

            // The plaintext export buffer is purged once the encrypted copy exists.
            DccToolUtilities.PurgeSensitiveDataFromMemory(unencryptedExportData);
            return chartEncryptionInfo;
        }

        /// <summary>
        /// Creates one persistency service per chart in list order, using the working context.
        /// </summary>
        private Dictionary<UChart, ChartKhpPersistencyService> MapChartsToPersistencyServices(
            List<UChart> selectedUCharts)
        {
            var selectedUChartToPersistencyServiceMap = new Dictionary<UChart, ChartKhpPersistencyService>();
            foreach (var uChart in selectedUCharts)
            {
                var persistencyService = new ChartKhpPersistencyService(m_WorkingContext, uChart);
                selectedUChartToPersistencyServiceMap.Add(uChart, persistencyService);
            }

            return selectedUChartToPersistencyServiceMap;
        }

        private EncryptionInformation RetrieveExportDataFromPersistence()
        {
            var encryptedChartsData = FindValidEncryptionInfoInPersistence();
            if (encryptedChartsData is null)
            {
                throw new ChartKnowHowProtectionException(
                    SinamicsResultCode.ChartKhp_Error_UnableToRetrieveEncryptedChartData);
            }

            return encryptedChartsData;
        }

        /// <summary>
        /// Walks the persistency services in dictionary order and returns the first encryption
        /// information that holds data, or null when none does; activation stores the same blob on
        /// every chart, so any one of them is enough.
        /// </summary>
        private EncryptionInformation FindValidEncryptionInfoInPersistence()
        {
            EncryptionInformation encryptedChartsData = null;
            foreach (var persistencyService in m_SelectedUChartToPersistencyServiceMap.Values)
            {
                var encryptionInformation = persistencyService.RetrieveEncryptedChartData();
                if (encryptionInformation.HoldsEncryptedData)
                {
                    encryptedChartsData = encryptionInformation;
                    break;
                }
            }

            return encryptedChartsData;
        }

        /// <summary>
        /// Persists libraries, descriptions, encrypted data and NVRAM block hashes in that order,
        /// then compiles the chart and persists the result.
        /// </summary>
        private void ProcessProtectionActivationOfChart(ChartKhpPersistencyService khpPersistencyService)
        {
            khpPersistencyService.PersistLibraries();
            khpPersistencyService.PersistDescriptions();
            khpPersistencyService.PersistEncryptedChartData();
            khpPersistencyService.PersistNVRamBlockHashes();
            khpPersistencyService.CompileChartAndPersist();
        }

        private void BreakUndo()
        {
            m_UndoBreaker.BreakUndo(m_WorkingContext);
        }

        private void NotifyTrace()
        {
            NotificationPublisher.FirePinStructureChangeNotification(m_WorkingContext, m_UDriveObject.CoreObject);
        }

        /// <summary>
        /// Asks every service in the working map, including charts added during the checks, to
        /// clear its persisted KHP data.
        /// </summary>
        private void CleanupPersistencyForKhpCharts()
        {
            foreach (var khpPersistencyService in m_SelectedUChartToPersistencyServiceMap.Values)
            {
                khpPersistencyService.CleanUpPersistence();
            }
        }
    }
}
