/*
 * Imports rules from a file into the ruleset of the first selected object. Execution requires at
 * least one command object and shows an open dialog whose starting folder comes from the same
 * settings key the export handlers use. The chosen folder is stored before importing. The import
 * itself goes through ImportRulesDisplayHandler bound to the session, and its status becomes the
 * command result. Undo is declared as UndoWithOutExecute, and all three description texts come
 * from one Import_Undo resource string.
 */
using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Resources.Guid;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.ImportExport;
using SettingsService = Siemens.Automation.CommonServices.SettingsService;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Matched only with the exact "TestSuite.Ruleset.ImportRules" casing.
    /// </summary>
    class ImportRules : BaseCommandHandler
    {
        #region Protected 

        /// <summary>
        /// Check if Import rules command is responsible
        /// </summary>
        /// <param name="command"></param>
        /// <returns>true/false</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            if (null == command.CommandID)
            {
                throw new ArgumentException("CommandID");
            }
            return command.CommandID == "TestSuite.Ruleset.ImportRules";
        }

        /// <summary>
        /// update the command Ui
        /// </summary>
        /// <param name="command"></param>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            if (null == updateUi)
            {
                throw new ArgumentNullException("updateUi");
            }

            updateUi.Enabled = OnIsResponsible(command);
            return true;
        }

        /// <summary>
        /// execute the command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }

            if (null == command.CommandObjects)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            // An empty selection throws instead of returning a result, because
            // ExecuteImportCommand reads element zero.
            if (0 == command.CommandObjects.Count)
            {
                throw new ArgumentException("CommandObjects count is 0");
            }

            IImportExportPayload importPayload;

            /// step a) - Display OpenXMLDialog
            if (DisplayOpenDialog(command.WorkingContext.DlcManager, out importPayload) == false)
            {
                // Cancel maps to Canceled here, whereas the export handlers report a cancelled
                // dialog as Failed.
                return new CommandResult(CommandReturnCodes.Canceled);
            }
            /// Now we are clear to continue with the import operation

             return ExecuteImportCommand(command, importPayload);
             
        }

        protected override void OnGetDescription(ICommand command, out Automation.Basics.MultiLanguageString simpleDescription, out Automation.Basics.MultiLanguageString detailedDescription, out Automation.Basics.MultiLanguageString tooltipText)
        {
            var resourceName = typeof(ExportImportResource).Assembly.ManifestModule.Name;
            var typeName = typeof(ExportImportResource).FullName;
            // The resource is identified by the manifest module name of the assembly holding
            // ExportImportResource plus that type's full name; the same instance fills all three
            // out parameters.
            simpleDescription = detailedDescription = tooltipText = new Automation.Basics.MultiLanguageString("Import_Undo", resourceName, typeName, new object[0]);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // Fixed for every command; the command is not even checked for null.
            return TargetUndoBehavior.UndoWithOutExecute;
        }

        /// <summary>
        /// Returns false when the dialog is cancelled, leaving importPayload set but unused by the
        /// caller. On confirm, the first chosen file's directory is saved before any import runs,
        /// so the folder is remembered even if the import later fails.
        /// </summary>
        private bool DisplayOpenDialog(IDlcManager dlcManager, out IImportExportPayload importPayload)
        {
            /// Get settings service
            var settingsService = (ISettingsService)dlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
            var importExportUtility = new ImportExportUtility();
            // Shares the DataExportStorageLocation key with both export handlers, so import and
            // export open in the same last used folder.
            importPayload = importExportUtility.GetPayloadWithInitialSettings(ImportExportDialogModes.RuleSetImport, 
                settingsService, "General/Application/DataExportStorageLocation");

            /// Show import dialog which returns the file list
            var importExportDialog = new ImportExportDialog();
            if (importExportDialog.ShowOpenDialog(importPayload, false) == false)
            {
                return false;
            }

            /// Store last selected path to settings...
            var fileName = importPayload.FilePath.FirstOrDefault();
            importExportUtility.UpdatePathInSettings(settingsService, importPayload.InitialDirectory, Path.GetDirectoryName(fileName), "General/Application/DataExportStorageLocation");
            return true;
        }

        /// <summary>
        /// Executes the import command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="importPayload"></param>
        /// <returns></returns>
        private CommandResult ExecuteImportCommand(ICommand command, IImportExportPayload importPayload)
        {
            /// Get RuleSet Browsable
            var ruleset = (command.CommandObjects[0] as IBrowsable).GetRulesetBrowsable();

            /// import style xml as child rule set for browsable RuleSet
            var importRulesDisplayHandler = new ImportRulesDisplayHandler(StyleguideManager.GetSessionInstance(command.WorkingContext));
            // The selected object is reduced to its ruleset browsable, which becomes the import
            // target; ImportXML's return value is wrapped directly as the command result.
            return new CommandResult(importRulesDisplayHandler.ImportXML(ruleset, importPayload));
        }


        #endregion
    }
}
