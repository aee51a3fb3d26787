/*
 * Builds the menu state for exporting DCC charts to a ".dcc" file chosen by the user, and runs
 * that export. UpdateCommandUI looks at the first selected object and moves from a chart up to its
 * chart container. It enables the entry only when that container's drive object passes the
 * offline-DCC device check and the container holds at least one chart. Execute copies the
 * selection, asks the user to accept extra know-how-protected dependencies, prompts for a path,
 * then hands everything to DccChartExporter. Cancelling either prompt ends with Success and
 * nothing written; only an exporter result that is not OK gives Failed.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.UI.Controls;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    class ChartExportExecutor : CommandExecutorBase
    {
        /// <summary>
        /// Compared with GetObjectType().Id of the selected domain object to tell a single chart
        /// apart from a chart container.
        /// </summary>
        private const int ChartTypeId = 6;

        /// <summary>
        /// Set at the start of each Execute and handed out by TryGetDescription; it stays null
        /// until Execute has run once.
        /// </summary>
        private MultiLanguageString m_UndoText;

        /// <summary>
        /// Returns the same value it writes to updateUI.Enabled, so a disabled entry also reports
        /// the update as unhandled. GetDomainObject reads CommandObjects[0], so the selection must
        /// hold at least one object.
        /// </summary>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            Argument.VerifyNotNull(command, "command");
            Argument.VerifyNotNull(updateUI, "updateUI");

            var workingContext = command.WorkingContext;
            var selectedDomainObject = GetDomainObject(command);

            var enabled = false;
            if (selectedDomainObject != null)
            {
                var domainObjectForMenu = selectedDomainObject;
                // Plural text is the default. A chart selection switches to the singular text, and
                // the device and chart-count checks then run on the chart's container rather than
                // on the chart itself.
                updateUI.Text = new MultiLanguageString(Resources.Menu_ExportTiaDccXmlCharts);
                if (selectedDomainObject.GetObjectType().Id == ChartTypeId)
                {
                    updateUI.Text = new MultiLanguageString(Resources.Menu_ExportTiaDccXmlChart);
                    domainObjectForMenu = NavigationChartContainer.GetChartContainer(workingContext, selectedDomainObject);
                }
                var container = new UChartContainer(domainObjectForMenu);
                enabled = UDevice.IsDeviceOfflineSinamicsSupportingDcc(container.DriveObject.CoreObject);
                // A container with zero charts disables the entry even when the device check
                // passed.
                if (enabled && container.NumberOfCharts == 0)
                {
                    enabled = false;
                }
            }
            updateUI.Enabled = enabled;
            return enabled;
        }

        /// <summary>
        /// Each early exit returns Success: an empty selection, a declined dependency warning and a
        /// cancelled file dialog all end the command without exporting and without reporting an
        /// error.
        /// </summary>
        public override CommandResult Execute(ICommand command)
        {
            m_UndoText = new MultiLanguageString(Resources.UndoText_ImportDccClassicChart);
            Argument.VerifyNotNull(command, "command");
            var result = new CommandResult(command.CommandResult);
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                result.ReturnCode = CommandReturnCodes.Success;
                return result;
            }
            // Copies the command objects into a new list, so charts appended later by
            // AddExtraCommandObjects extend this copy and not command.CommandObjects.
            IList<object> objectsToExport = GetObjectsToExport(command.CommandObjects);
            // May grow objectsToExport, and it runs before PromptUserForPath, so the filename
            // suggestion sees the grown list. Example: one selected chart plus one dependency
            // gives two objects, so the multiple-chart default name is offered instead of the
            // chart's name.
            if (!AreKhpChartDependenciesAcknowledgedIfAny(objectsToExport))
            {
                result.ReturnCode = CommandReturnCodes.Success;
                return result;
            }
            var path = PromptUserForPath(objectsToExport);
            if (path == null)
            {
                result.ReturnCode = CommandReturnCodes.Success;
                return result;
            }
            // The exporter receives the possibly extended list. Only a non-OK result changes the
            // return code, to Failed; otherwise the code copied from command.CommandResult is
            // returned unchanged.
            var chartExportResult = DccChartExporter.Export(command.WorkingContext, path, objectsToExport, ExportOptions.None);
            if (!chartExportResult.IsOK)
            {
                result.ReturnCode = CommandReturnCodes.Failed;
            }
            return result;
        }

        /// <summary>
        /// Plain copy of the non-generic IList into a List&lt;object&gt;, keeping the order and
        /// including any null entries or duplicates.
        /// </summary>
        private IList<object> GetObjectsToExport(IList commandObjects)
        {
            var objects = new List<object>();
            foreach (var commandObject in commandObjects)
            {
                objects.Add(commandObject);
            }
            return objects;
        }
        
        /// <summary>
        /// Reports the text stored by the last Execute as the simple description; the detailed
        /// description and tooltip are always null, and the method always returns true.
        /// </summary>
        public override bool TryGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = m_UndoText;
            detailedDescription = null;
            tooltipText = null;
            return true;
        }

        /// <summary>
        /// Opens a <see cref="SaveFileDialog"/> for the user to select an export path.
        /// </summary>
        /// <param name="objectsToExport">The list of objects to export. If only a single chart is on this list, then the default name will equal the name of that chart. Otherwise, the default name will be <see cref="ExportResource.Export_MultipleChartExportDefaultName"/>.</param>
        /// <returns>The path selected by the user or <code>null</code> if the user cancels.</returns>
        private string PromptUserForPath(IList<object> objectsToExport)
        {
            var suggestedFilename = SuggestExportFilename(objectsToExport);
            var saveFileDialog = new SaveFileDialog()
            {
                Title = ExportResource.Export_FileDialog_Title,
                AddExtension = true,
                Filter = ExportResource.Export_FileDialog_Filter,
                FileName = suggestedFilename,
                RestoreDirectory = true
            };
            var dialogResult = saveFileDialog.ShowDialog();

            // Cancel or any other non-OK dialog result gives null, which Execute treats as a stop
            // without error.
            var chosenPath = (dialogResult == DialogResult.OK) ? saveFileDialog.FileName : null;
            // Appends ".dcc" whenever the chosen name does not already end in it, even if another
            // extension is present: "Speed" becomes "Speed.dcc" and "Speed.xml" becomes
            // "Speed.xml.dcc", while "Speed.DCC" is kept as is.
            if (chosenPath != null && !IsValidDccFileExtension(chosenPath))
            {
                chosenPath += ".dcc";
            }
            return chosenPath;
        }
        /// <summary>
        /// Compares the last extension, including its dot, ignoring case; a path without an
        /// extension yields an empty string and so false.
        /// </summary>
        private static bool IsValidDccFileExtension(string path)
        {
            return String.Equals(Path.GetExtension(path), ".dcc", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Suggests the name of the file to export to based on the provided list of objects to export.
        /// </summary>
        /// <param name="objectsToExport">The list of objects to export.</param>
        /// <returns>The name of a single chart if only a single chart is provided. Otherwise, <see cref="ExportResource.Export_MultipleChartExportDefaultName"/>.</returns>
        private static string SuggestExportFilename(IList<object> objectsToExport)
        {
            // Only a one-element list can produce a chart-based name. A null or empty name for
            // that object also falls back to the multiple-chart default.
            if (objectsToExport.Count == 1)
            {
                var enclosingObject = NavigationHelper.TryMapCommandObjectToResourceOrRootChart(objectsToExport[0]);
                if (!String.IsNullOrEmpty(enclosingObject.Name))
                {
                    return enclosingObject.Name;
                }
            }
            return ExportResource.Export_MultipleChartExportDefaultName;
        }

        /// <summary>
        /// Gets the domain object of the first command object.
        /// </summary>
        /// <param name="command">The command to query.</param>
        /// <returns>The domain object of the first command object.</returns>
        private static IDomainObject GetDomainObject(ICommand command)
        {
            // Requires at least one command object. Only the first is mapped, so any further
            // selected objects do not influence the menu state.
            var firstObject = command.CommandObjects[0];
            return NavigationHelper.TryMapCommandObjectToResourceOrRootChart(firstObject);
        }

        /// <summary>
        /// Returns false only when the user cancels the warning. With no root charts, or no extra
        /// charts to add, it returns true without showing a dialog.
        /// </summary>
        private bool AreKhpChartDependenciesAcknowledgedIfAny(IList<object> objectsToExport)
        {
            var rootCharts = NavigationHelper.TryMapCommandObjectsToRootCharts(objectsToExport);
            if (!rootCharts.Any())
            {
                return true;
            }
            // Wraps each root chart in a UChart and passes them as a set to ChartGroupOperations;
            // CheckEncryptionIDInconsistenciesOutside then yields the additional charts the export
            // will take along.
            var chartGroupOperations = new ChartGroupOperations(rootCharts.Select(c => new UChart(c)).ToHashSet(), true);
            // Exporting a khp chart will also export its dependencies.
            var extraChartsForExport = chartGroupOperations.CheckEncryptionIDInconsistenciesOutside();
            if (extraChartsForExport.Any())
            {
                var result = Siemens.Automation.UI.Controls.MessageBox.Show(
                    ChartKhpResources.WarningDialog_UnselectedAutoExport_MessageHeader,
                    ChartKhpResources.WarningDialog_UnselectedAutoExport_MessageBody,
                    ChartKhpResources.WarningDialog_UnselectedAutoExport_Caption,
                    Siemens.Automation.UI.Controls.MessageBoxButtons.OKCancel, Siemens.Automation.UI.Controls.MessageBoxIcon.Warning);
                // OK appends the extra charts to the export list and continues. Any other answer
                // returns false, which Execute turns into Success without exporting.
                if (result.MessageBoxDialogResult == MessageBoxDialogResult.OK)
                {
                    AddExtraCommandObjects(objectsToExport, extraChartsForExport);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the Program of each extra chart and skips entries already present according to
        /// Contains, so a dependency that was also selected is not listed twice.
        /// </summary>
        private static void AddExtraCommandObjects(IList<object> objectsToExport, IEnumerable<UChart> extraChartsForExport)
        {
            foreach (var extraChart in extraChartsForExport.Select(c => c.Program))
            {
                if (!objectsToExport.Contains(extraChart))
                {
                    objectsToExport.Add(extraChart);
                }
            }
        }
    }
}
