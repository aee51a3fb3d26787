/*
 * Switches know-how protection on or off for a group of DCC charts through one password dialog.
 * AggregateSelectedUCharts turns the selection into UCharts: either every selected chart, or every
 * root chart of one selected chart folder. Execute requires all these charts to share the same
 * protection state and reads that state from the first chart to choose between removing and
 * defining a password. It checks prerequisites through ChartKnowHowProtector before showing the
 * dialog, then applies the change with the entered password. A refusal, cancellation or failed
 * step returns Error, except an unusable selection, which returns NotSupported.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    class ChartKnowHowProtectionExecutor : NoTamperCommandExecutor
    {
        /// <summary>
        /// Compared with GetObjectType().Id to send a selection into the chart branch or the
        /// chart-container branch of AggregateSelectedUCharts.
        /// </summary>
        private const int ChartTypeId = 6;
        private const int ChartContainerTypeId = 1;

        /// <summary>
        /// Gets the state of the menu entry.
        /// </summary>
        /// <param name="command">The command to forward.</param>
        /// <param name="updateUI">A UI update structure.</param>
        /// <param name="firstDomainObject">A domain object, that should not be modified.</param>
        /// <returns>Whether the update of the UI has been handled.</returns>
        protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI, IDomainObject firstDomainObject)
        {
            ArgumentForSQ.VerifyNotNull(command, "command");
            ArgumentForSQ.VerifyNotNull(updateUI, "updateUI");

            var workingContext = command.WorkingContext;

            var enabled = false;

            var selectedUCharts = AggregateSelectedUCharts(command);
            if (selectedUCharts == null || selectedUCharts.Count == 0)
            {
                return false;
            }

            if (firstDomainObject != null)
            {
                updateUI.Text = new MultiLanguageString(Resources.Menu_EnableDccKnowHowProtection);

                var domainObjectForMenu = firstDomainObject;
                if (firstDomainObject.GetObjectType().Id == ChartTypeId)
                {
                    // For a chart, the device and chart-count checks run on its chart container.
                    domainObjectForMenu = NavigationChartContainer.GetChartContainer(workingContext, firstDomainObject);
                }
                var container = new UChartContainer(domainObjectForMenu);
                // The charts' current protection state plays no part here; it is checked in
                // Execute.
                enabled = UDevice.IsDeviceOfflineSinamicsSupportingDcc(container.DriveObject.CoreObject) && container.NumberOfCharts > 0;
            }

            updateUI.Enabled = enabled;
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <returns>The result of the command.</returns>
        public override CommandResult Execute(ICommand command)
        {
            ArgumentForSQ.VerifyNotNull(command, "command");

            var selectedUCharts = AggregateSelectedUCharts(command);
            // A null result (mixed or unsupported selection) and an empty one both give
            // NotSupported without any message.
            if (selectedUCharts == null || selectedUCharts.Count < 1)
            {
                command.CommandResult = new CommandResult(CommandReturnCodes.NotSupported);
                return command.CommandResult;
            }

            // Mixed states, such as one protected and one unprotected chart, are rejected with a
            // feedback message, because the action chosen below comes from the first chart alone.
            if (!IsSelectionConsistent(selectedUCharts))
            {
                FeedbackMessageHandler.ShowSingleMessage(command.WorkingContext, SinamicsResultCode.ChartKhp_Error_InconsistentSelection, new string[0], null);
                command.CommandResult = new CommandResult(CommandReturnCodes.Error);
                return command.CommandResult;
            }

            // After the consistency check, the first chart's state stands for all of them: true
            // means the action removes protection, false means it defines it.
            var isKnowHowProtectionActive = selectedUCharts[0].IsChartKnowHowProtected;
            var protector = new ChartKnowHowProtector(command.WorkingContext, selectedUCharts, isKnowHowProtectionActive, false);
            // Prerequisites are checked before the dialog, so no password is requested when they
            // already fail.
            if (!protector.CheckPrerequisites())
            {
                command.CommandResult = new CommandResult(CommandReturnCodes.Error);
                return command.CommandResult;
            }

            var response = DisplayPasswordDialog(command.WorkingContext, isKnowHowProtectionActive);
            // Anything other than Okay, such as a cancelled dialog, ends with Error rather than
            // Success.
            if (response.Result != ChartKhpDialogResult.Okay)
            {
                command.CommandResult = new CommandResult(CommandReturnCodes.Error);
                return command.CommandResult;
            }

            // The dialog's property value is cast to SecurePassword and disposed by the using
            // block once ChangeProtectionState returns, on both the failure and the success path.
            using (var securePassword = (SecurePassword)response.PasswordPropertyAdapter.PropertyValue)
            {
                if (!protector.ChangeProtectionState(securePassword))
                {
                    command.CommandResult = new CommandResult(CommandReturnCodes.Error);
                    return command.CommandResult;
                }
                command.CommandResult = new CommandResult(CommandReturnCodes.Success);
                return command.CommandResult;
            }
        }
        /// <summary>
        /// Callers tell three results apart. An empty list means the first object maps to nothing,
        /// null means a chart selection contains a non-chart or the first object is neither a chart
        /// nor a chart folder, and a filled list means success. Reads CommandObjects[0], so the
        /// selection must not be empty.
        /// </summary>
        private List<UChart> AggregateSelectedUCharts(ICommand command)
        {
            var selectedCharts = new List<UChart>();

            // All selected objects should be of the same type.
            var firstObject = command.CommandObjects[0];
            var firstDomainObject = NavigationHelper.TryMapCommandObjectToResourceOrRootChart(firstObject);
            if (firstDomainObject == null)
            {
                return selectedCharts;
            }

            // If the first selected object is a chart, then all objects should be charts.
            if (firstDomainObject.GetObjectType().Id == ChartTypeId)
            {
                foreach (var selectedObject in command.CommandObjects)
                {
                    var chartDomainObject = NavigationHelper.TryMapCommandObjectToRootChart(selectedObject);
                    if(chartDomainObject == null)
                    {
                        // A single object that does not map to a root chart discards the whole
                        // selection.
                        return null;
                    }
                    var chart = new UChart(chartDomainObject);
                    selectedCharts.Add(chart);
                }
            }

            // If the first selected object is a chart folder, then only this one should be selected.
            else if (firstDomainObject.GetObjectType().Id == ChartContainerTypeId)
            {
                // Further selected objects are ignored in this branch; only the first folder's
                // root charts are taken.
                var chartContainer = new UChartContainer(firstDomainObject);
                selectedCharts.AddRange(chartContainer.RootUCharts);
            }

            else
            {
                return null;
            }

            return selectedCharts;
        }

        /// <summary>
        /// Takes the first chart's state as reference through a nullable flag and fails on the
        /// first chart that differs; an empty list counts as consistent.
        /// </summary>
        private bool IsSelectionConsistent(List<UChart> selectedUCharts)
        {
            bool? chartsAreProtected = null;
            foreach (var chart in selectedUCharts)
            {
                if (chartsAreProtected == null)
                {
                    chartsAreProtected = chart.IsChartKnowHowProtected;
                }
                else if (chartsAreProtected != chart.IsChartKnowHowProtected)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Active protection leads to the remove-password dialog, otherwise to the define-password
        /// dialog; Execute inspects the returned response in both cases.
        /// </summary>
        private ChartKhpDialogResponse DisplayPasswordDialog(Siemens.Automation.Basics.IWorkingContext workingContext, bool isKnowHowProtectionActive)
        {
            IChartKhpDialogService dialogService = new ChartKhpDialogService(workingContext);
            if (isKnowHowProtectionActive)
            {
                return dialogService.ShowRemovePasswordDialog();
            }
            else
            {
                return dialogService.ShowDefinePasswordDialog();
            }
        }
    }
}
