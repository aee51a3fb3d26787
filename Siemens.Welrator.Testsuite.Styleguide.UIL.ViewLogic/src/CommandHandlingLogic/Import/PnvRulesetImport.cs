/*
 * Turns the progress events of the ruleset import workflow into a tree of General tab messages and
 * progress-window text for pnv files. The base handler runs the workflow, and because
 * GetWorkflowExtensionHandler returns this instance, its event handler stays attached to
 * PublishStatus for the length of the run. Each event either opens a file cell, passes one ruleset
 * through ordered validation checks and a status step, or closes the file with a summary picked
 * from per-file counters. Cells and counters are shared between events, so the code relies on the
 * order: file start, then for each ruleset InProgress, detail events and Finished or Failed, then
 * file finished.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.Data;
// the import messages are logged to the "FeedbackStyleguide" source, whose table is RulesetFeedback
using ExportImportResource = Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import
{
    /// <summary>
    /// Class to handle the pnv file import
    /// </summary>
    /// <seealso cref="ImportRulesetHandler" />
    internal class PnvRulesetImport : ImportRulesetHandler, IWorkflowExtensionHandler
    {
        #region Fields
        /// <summary>
        /// Statuses that stop a ruleset from loading at all; a hit counts toward
        /// m_ImportFailedCountInFile and ends the checks for that event.
        /// </summary>
        private readonly SchemaStatus[] PrimarySchemaError = { SchemaStatus.InvalidXmlFile, SchemaStatus.PnvSchemaValidationFailed };
        /// <summary>
        /// Statuses where the ruleset is still imported but marked with an error; a hit counts
        /// toward m_ImportedWithErrorCountInFile.
        /// </summary>
        private readonly SchemaStatus[] RulesetSchemaError = { SchemaStatus.RulesetSchemaValidationFailed, SchemaStatus.RulesetSchemaUnsupported, SchemaStatus.PartiallySupportedPropertyPath };
        /// <summary>
        /// Number of InProgress events seen since the last file start; FinalImportMessageId
        /// compares it with the failed count.
        /// </summary>
        private int m_RulesetCountInOneFile;
        private int m_ImportWarningCountInFile;
        /// <summary>
        /// Warnings for the current ruleset only; it is reset on each InProgress event, not in
        /// ResetCounter, and picks the ruleset's closing message.
        /// </summary>
        private int m_ImportWarningCountInRuleset;
        private int m_ImportFailedCountInFile;
        private int m_ImportedWithErrorCountInFile;
        /// <summary>
        /// Cell for the current file, created on StartImport under m_ParentCell; ruleset cells and
        /// the file's final message are logged below it.
        /// </summary>
        private IMessageCell m_FileCell;
        /// <summary>
        /// Parent for detail messages: set to m_FileCell on InProgress, replaced by a ruleset cell
        /// once the generating message is logged, and cleared after Finished or Failed.
        /// </summary>
        private IMessageCell m_RulesetCell;
        /// <summary>
        /// Root cell from InitializeGeneralTabLogging; every file cell hangs below it.
        /// </summary>
        private IMessageCell m_ParentCell;
        private IGeneralTabLogger m_GeneralTabLogger;
        private ILocationNavigator m_StyleguideLocationNavigator;
        private readonly IFeedbackService m_FeedbackService;
        /// <summary>
        /// Ensures the generating-ruleset message is logged at most once per ruleset; InProgress
        /// sets it back to false.
        /// </summary>
        private bool m_IsRulesetPublished;
        #endregion

        #region Constructor
        /// <summary>
        /// The feedback service is stored before InitializeGeneralTabLogger runs, because the
        /// logger is built from it; only session and progress are null-checked, by the base
        /// constructor.
        /// </summary>
        internal PnvRulesetImport(ISessionInformation session, IFeedbackService feedbackService, ProgressWindow progress)
            : base(session, progress)
        {
            m_FeedbackService = feedbackService;
            InitializeGeneralTabLogger();
        }
        #endregion

        #region Methods
        protected override IWorkflowExtensionHandler GetWorkflowExtensionHandler()
        {
            // Returning this makes the base ExecuteWorkflow subscribe this instance to
            // PublishStatus before Execute and unsubscribe after it, so every event reaches
            // ImportRulesetWorkflow_DisplayStatus.
            return this;
        }

        /// <summary>
        /// Method to import the rulesets from pnv Files.
        /// </summary>
        /// <param name="filePath">Files path of the pnv file to import.</param>
        /// <param name="parentBrowsable">Parent browsable of the imported ruleset.</param>
        /// <param name="extensionToBeValidated">Validates given file extension.</param>
        /// <param name="importedBrowsables">Imported browsables.</param>
        /// <returns> Returns true if the import ruleset is success otherwise false.</returns>
        public override bool ImportRuleset(IReadOnlyCollection<string> filePath, IBrowsable parentBrowsable, bool extensionToBeValidated, out List<IBrowsable> importedBrowsables)
        {
            // The base returns true only when the workflow status is Success; any other status,
            // including a run stopped through Abort, falls through to the abort log.
            if (base.ImportRuleset(filePath, parentBrowsable, extensionToBeValidated, out importedBrowsables))
            {
                return true;
            }

            m_GeneralTabLogger.LogAbortInformation();

            return false;
        }

        /// <summary>
        /// Register the given wotkflow object to feedback of the ruleset extension publish event.
        /// </summary>
        /// <param name="workflowExtension">Workflow extension object.</param>
        public void RegisterPublishResultEvent(IWorkflowExtension workflowExtension)
        {
            // A null extension is ignored, so no handler is attached.
            if (workflowExtension == null)
            {
                return;
            }
            // Register and Unregister must be paired; a second += without -= would attach the
            // handler twice and log each event twice.
            workflowExtension.PublishStatus += ImportRulesetWorkflow_DisplayStatus;
        }

        /// <summary>
        /// Unregister the given wotkflow object to feedback of the ruleset extension publish event.
        /// </summary>
        /// <param name="workflowExtension">Workflow extension object.</param>
        public void UnregisterPublishResultEvent(IWorkflowExtension workflowExtension)
        {
            if (workflowExtension == null)
            {
                return;
            }
            workflowExtension.PublishStatus -= ImportRulesetWorkflow_DisplayStatus;
        }

        /// <summary>
        /// Shows the status based on event arguments
        /// </summary>
        /// <param name="sender"> object of Ruleset Extension</param>
        /// <param name="e">Publish status</param>
        private void ImportRulesetWorkflow_DisplayStatus(object sender, WorkflowEventArgs e)
        {
            // ContinueProgress is called once per event; once the user cancels, later events log
            // nothing and the sending workflow is asked to abort instead.
            if (!ProgressWindow.IsCanceled(Progress.ContinueProgress()))
            {

                // The two type checks are separate, so each kind of event arguments is routed to
                // its own status method.
                if (e is RulesetImportEventArgs rulesetEventArgs)
                {
                    SetRulesetImportStatus(rulesetEventArgs);
                }

                if (e is FileImportEventArgs fileEventArgs)
                {
                    SetFileImportStatus(fileEventArgs);
                }
            }
            else
            {
                ((IWorkflowExtension)sender)?.Abort();
            }
        }

        /// <summary>
        /// Logs the final status of file import.
        /// </summary>
        private void SetFileImportStatus(FileImportEventArgs fileEventArgs)
        {
            switch (fileEventArgs.FileImportStatus)
            {
                // A new file resets both cells and the per-file counters, so nothing from the
                // previous file leaks into this file's summary.
                case FileImportStatus.StartImport:
                    {
                        m_FileCell = null;
                        m_RulesetCell = null;
                        ResetCounter();
                        Progress.ProgressCoreText = fileEventArgs.FileName;
                        // The file name is both the progress core text and the parameter of the
                        // file's cell message.
                        m_FileCell = m_GeneralTabLogger.Log(
                            m_ParentCell,
                            nameof(ExportImportResource.Text_MessageCell),
                            m_StyleguideLocationNavigator,
                            null,
                            fileEventArgs.FileName);
                        break;
                    }
                // The closing message is logged under the file cell; its id sums up the counters
                // gathered for this file.
                case FileImportStatus.Finished:
                    {
                        var final = FinalImportMessageId();
                        m_GeneralTabLogger.Log(m_FileCell, final, m_StyleguideLocationNavigator, null, string.Empty);
                        break;
                    }
            }
        }

        /// <summary>
        /// Logs the final status of the ruleset import
        /// </summary>
        private void SetRulesetImportStatus(RulesetImportEventArgs rulesetEventArgs)
        {
            // Validation runs before the status step, so detail messages are logged under the cell
            // as it stands before InProgress, Finished or Failed changes it.
            ValidateInformation(rulesetEventArgs);
            RulesetImportStatusHandling(rulesetEventArgs);
        }

        /// <summary>
        /// This method contains the checks performed on the imported information and logs the appropriate message.
        /// </summary>
        /// <param name="rulesetEventArgs">ruleset event informations</param>
        private void ValidateInformation(RulesetImportEventArgs rulesetEventArgs)
        {
            // A primary schema error ends the checks at once, before any generating message is
            // logged for the ruleset.
            if (PrimarySchemaValidation(rulesetEventArgs))
            {
                return;
            }

            // The generating message is logged only for events whose status is neither InProgress
            // nor Finished; together with m_IsRulesetPublished this gives one ruleset cell per
            // ruleset.
            if (rulesetEventArgs.RulesetImportStatus != RulesetImportStatus.InProgress &&
                rulesetEventArgs.RulesetImportStatus != RulesetImportStatus.Finished)
            {
                LogGeneratingRulesetInformation(rulesetEventArgs.RulesetName);
            }

            // The remaining checks form a chain: the first one that matches the schema status logs
            // its messages and stops the rest.
            if (RulesetSubSchemaValidation(rulesetEventArgs))
            {
                return;
            }

            if (RulesetPropertyValidation(rulesetEventArgs))
            {
                return;
            }

            if (RuleAttributeValidation(rulesetEventArgs))
            {
                return;
            }

            // Last check in the chain; it returns nothing, because nothing follows it.
            AdditionalPropertyAttributeValidation(rulesetEventArgs);
        }

        /// <summary>
        /// This method publish the ruleset on the basis of ruleset information.
        /// </summary>
        private void LogGeneratingRulesetInformation(string rulesetName)
        {
            if (m_IsRulesetPublished)
            {
                return;
            }

            // The new cell becomes the parent for the ruleset's later detail and closing messages;
            // the ruleset name is passed both as attribute and as message parameter.
            m_RulesetCell = m_GeneralTabLogger.Log(
                m_FileCell,
                nameof(ExportImportResource.Information_GeneratingRulesets),
                m_StyleguideLocationNavigator,
                new[] { rulesetName },
                rulesetName);

            m_IsRulesetPublished = true;
        }

        /// <summary>
        /// This method checks schema error in Pnv
        /// </summary>
        /// <param name="rulesetEventArgs">The ruleset event args.</param>
        /// <returns>
        /// return true or false
        /// </returns>
        private bool PrimarySchemaValidation(RulesetImportEventArgs rulesetEventArgs)
        {
            if (PrimarySchemaError.Contains(rulesetEventArgs.SchemaStatus))
            {
                // The default id covers PnvSchemaValidationFailed; only InvalidXmlFile switches to
                // the XML error message.
                var id = "RulesetXML_SCHEMA_ERROR";
                if (rulesetEventArgs.SchemaStatus == SchemaStatus.InvalidXmlFile)
                {
                    id = nameof(ExportImportResource.RulesetXMLError);
                }
                m_ImportFailedCountInFile++;
                // The line information from the event is the message parameter, so the log points
                // to the failing place in the file.
                m_GeneralTabLogger.Log(m_RulesetCell, id, m_StyleguideLocationNavigator, new[] { rulesetEventArgs.RulesetName }, rulesetEventArgs.LineInformation);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method checks the sub schema error on the basis of status.
        /// </summary>
        /// <param name="rulesetEventArgs">The ruleset event args.</param>
        /// <returns> returns true or false.</returns>
        private bool RulesetSubSchemaValidation(RulesetImportEventArgs rulesetEventArgs)
        {
            if (RulesetSchemaError.Contains(rulesetEventArgs.SchemaStatus))
            {
                // Two messages are logged: the schema error itself, then the note that the ruleset
                // was imported with an error.
                m_ImportedWithErrorCountInFile++;
                m_GeneralTabLogger.Log(m_RulesetCell, "RulesetXML_SCHEMA_ERROR", m_StyleguideLocationNavigator, new[] { rulesetEventArgs.RulesetName }, rulesetEventArgs.LineInformation);
                m_GeneralTabLogger.Log(m_RulesetCell, nameof(ExportImportResource.RulesetImportCompletedWithError), m_StyleguideLocationNavigator, new[] { rulesetEventArgs.RulesetName }, rulesetEventArgs.RulesetName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method checks the ruleset property error on the basis of status.
        /// </summary>
        /// <param name="rulesetEventArgs">The ruleset event args.</param>
        /// <returns> returns true or false.</returns>
        private bool RulesetPropertyValidation(RulesetImportEventArgs rulesetEventArgs)
        {
            if (rulesetEventArgs.SchemaStatus == SchemaStatus.RulesetPropertyErrors)
            {
                // One property-error event counts as one warning, even when both Author and
                // Version are listed and two messages are logged.
                m_ImportWarningCountInFile++;
                m_ImportWarningCountInRuleset++;
                // Each known attribute name in the list gets its own warning; other names in the
                // list log nothing here, though the warning is still counted.
                if (rulesetEventArgs.Attributes.Contains("Author"))
                {
                    m_GeneralTabLogger.Log(m_RulesetCell, nameof(ExportImportResource.Warning_InvalidConfiguration_Author), m_StyleguideLocationNavigator, new[] { rulesetEventArgs.RulesetName });
                }

                if (rulesetEventArgs.Attributes.Contains("Version"))
                {
                    m_GeneralTabLogger.Log(m_RulesetCell, nameof(ExportImportResource.Warning_InvalidConfiguration_Version), m_StyleguideLocationNavigator, new[] { rulesetEventArgs.RulesetName });
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// This method checks the rule attribute error with different status.
        /// </summary>
        /// <param name="rulesetEventArgs">The ruleset event args.</param>
        /// <returns> returns true or false.</returns>
        private bool RuleAttributeValidation(RulesetImportEventArgs rulesetEventArgs)
        {
            var attributes = string.Empty;
            switch (rulesetEventArgs.SchemaStatus)
            {
                case SchemaStatus.RulesetPartialLoad:
                    {
                        m_ImportWarningCountInFile++;
                        m_ImportWarningCountInRuleset++;
                        // Attribute names are joined with commas, e.g. A and B become "A,B", and
                        // passed with the rule name as message parameters.
                        attributes = string.Join(",", rulesetEventArgs.Attributes);
                        m_GeneralTabLogger.Log(
                            m_RulesetCell,
                            nameof(ExportImportResource.ExportImport_INVALID_CONFIGURATION),
                            m_StyleguideLocationNavigator,
                            new[] { rulesetEventArgs.RulesetName },
                            rulesetEventArgs.RuleName, attributes);

                        return true;
                    }

                // Same counting as the partial-load case, but logged as a missing attribute.
                case SchemaStatus.RuleAttributeActiveMissing:
                    {
                        m_ImportWarningCountInFile++;
                        m_ImportWarningCountInRuleset++;
                        attributes = string.Join(",", rulesetEventArgs.Attributes);
                        m_GeneralTabLogger.Log(
                            m_RulesetCell,
                            nameof(ExportImportResource.MISSING_ATTRIBUTE),
                            m_StyleguideLocationNavigator,
                            new[] { rulesetEventArgs.RulesetName },
                            rulesetEventArgs.RuleName, attributes);
                        return true;
                    }
            }

            // Any other status is left to AdditionalPropertyAttributeValidation.
            return false;
        }

        /// <summary>
        /// This method checks the additional property attribute error with status.
        /// </summary>
        /// <param name="rulesetEventArgs">The ruleset event args.</param>
        private void AdditionalPropertyAttributeValidation(RulesetImportEventArgs rulesetEventArgs)
        {
            var attributes = string.Empty;
            switch (rulesetEventArgs.SchemaStatus)
            {
                // Both property-type cases add one warning to the file and the ruleset counts;
                // they differ only in message id.
                case SchemaStatus.PropertyTypeMissingAttributeValueIsInvalid:
                    {
                        m_ImportWarningCountInFile++;
                        m_ImportWarningCountInRuleset++;
                        attributes = string.Join(",", rulesetEventArgs.Attributes);
                        m_GeneralTabLogger.Log(
                            m_RulesetCell,
                            nameof(ExportImportResource.ATTRIBUTE_MISSING_INVALID),
                            m_StyleguideLocationNavigator,
                            new[] { rulesetEventArgs.RulesetName },
                            rulesetEventArgs.RuleName, attributes);
                        break;
                    }

                case SchemaStatus.PropertyTypePropertyMissing:
                    {
                        m_ImportWarningCountInFile++;
                        m_ImportWarningCountInRuleset++;
                        attributes = string.Join(",", rulesetEventArgs.Attributes);
                        m_GeneralTabLogger.Log(
                            m_RulesetCell,
                            nameof(ExportImportResource.MISSING_ATTRIBUTE),
                            m_StyleguideLocationNavigator,
                            new[] { rulesetEventArgs.RulesetName },
                            rulesetEventArgs.RuleName,
                            attributes);
                        break;
                    }
            }
        }

        /// <summary>
        /// This method checks the status of ruleset import on the basis of returned rule status, e.g. finished,failed, InProgress
        /// </summary>
        /// <param name="rulesetEventArgs">ruleset event informations</param>
        private void RulesetImportStatusHandling(RulesetImportEventArgs rulesetEventArgs)
        {
            // Statuses other than these three change no cell and no counter here.
            switch (rulesetEventArgs.RulesetImportStatus)
            {
                case RulesetImportStatus.InProgress:
                    {
                        HandleWhenRulesetInProgress(rulesetEventArgs);
                        break;
                    }

                case RulesetImportStatus.Failed:
                    {
                        HandleWhenRulesetImportFailed(rulesetEventArgs);
                        break;
                    }

                case RulesetImportStatus.Finished:
                    {
                        HandleWhenRulesetImportFinished(rulesetEventArgs);
                        break;
                    }
            }
        }

        /// <summary>
        /// Handle RulesetImportStatus when ruleset is in progress
        /// </summary>
        /// <param name="rulesetEventArgs">ruleset event informations</param>
        private void HandleWhenRulesetInProgress(RulesetImportEventArgs rulesetEventArgs)
        {
            // A new ruleset starts: its warning count is cleared, it is counted for the file, and
            // its details go under the file cell until a ruleset cell is created.
            m_ImportWarningCountInRuleset = 0;
            m_RulesetCountInOneFile += 1;
            Progress.ProgressCoreText = rulesetEventArgs.FileName;
            // The progress text uses the same resource text as the generating message, formatted
            // with the current culture.
            Progress.ProgressText = string.Format(CultureInfo.CurrentCulture, RulesetFeedback.Information_GeneratingRulesets, rulesetEventArgs.RulesetName);
            m_IsRulesetPublished = false;
            m_RulesetCell = m_FileCell;
        }

        /// <summary>
        /// Handle RulesetImportStatus when ruleset import failed
        /// </summary>
        /// <param name="rulesetEventArgs">ruleset event informations</param>
        private void HandleWhenRulesetImportFailed(RulesetImportEventArgs rulesetEventArgs)
        {
            // Logged under the current ruleset cell, which is then cleared until the next
            // InProgress; this path does not touch m_ImportFailedCountInFile.
            m_GeneralTabLogger.Log(m_RulesetCell, nameof(ExportImportResource.RulesetImportFailed), m_StyleguideLocationNavigator, new[] { rulesetEventArgs.RulesetName }, rulesetEventArgs.RulesetName);
            m_RulesetCell = null;
        }

        /// <summary>
        /// Handle RulesetImportStatus when ruleset import finished
        /// </summary>
        /// <param name="rulesetEventArgs">ruleset event informations</param>
        private void HandleWhenRulesetImportFinished(RulesetImportEventArgs rulesetEventArgs)
        {
            // Any warning counted since this ruleset's InProgress picks the warnings message, e.g.
            // a count of 2 gives CompletedWithWarnings and 0 gives CompletedSuccessfully.
            var rulesetMessageId = m_ImportWarningCountInRuleset > 0 ?
                nameof(ExportImportResource.RulesetImportCompletedWithWarnings) :
                nameof(ExportImportResource.RulesetImportCompletedSuccessfully);

            m_GeneralTabLogger.Log(m_RulesetCell, rulesetMessageId, m_StyleguideLocationNavigator, new[] { rulesetEventArgs.RulesetName }, rulesetEventArgs.RulesetName);
            m_RulesetCell = null;
        }

        /// <summary>
        /// Reset the counters on import start
        /// </summary>
        private void ResetCounter()
        {
            // Called only on file start; the per-ruleset warning count is reset separately on
            // InProgress.
            m_RulesetCountInOneFile = 0;
            m_ImportFailedCountInFile = 0;
            m_ImportWarningCountInFile = 0;
            m_ImportedWithErrorCountInFile = 0;
        }

        /// <summary>
        /// Returns a string based on import result.
        /// </summary>
        private string FinalImportMessageId()
        {
            // Checks are in priority order: all failed, then any error, then any warning. E.g. 3
            // rulesets with 3 primary schema failures give FileImportFailed; 3 rulesets, 1
            // failure, no errors and 2 warnings give CompletedWithWarnings. A file with no
            // InProgress and no failure also matches here, since 0 equals 0.
            if (m_RulesetCountInOneFile.Equals(m_ImportFailedCountInFile))
            {
                return nameof(ExportImportResource.FileImportFailed);
            }

            if (m_ImportedWithErrorCountInFile > 0)
            {
                return nameof(ExportImportResource.FileImportCompletedWithError);
            }

            if (m_ImportWarningCountInFile > 0)
            {
                return nameof(ExportImportResource.FileImportCompletedWithWarnings);
            }

            return nameof(ExportImportResource.FileImportCompletedSuccessfully);
        }

        /// <summary>
        /// Initialize the general tab logging feature.
        /// </summary>
        private void InitializeGeneralTabLogger()
        {
            // The logger, the navigator and the root cell are created once per instance, so all
            // files imported by one run share one root cell.
            m_GeneralTabLogger = new GeneralTabLogger(m_FeedbackService);
            // The navigator opens the Styleguide location through the edit command and is attached
            // to every message logged by this class.
            m_StyleguideLocationNavigator = StandardLocationNavigator.Create(new StandardLocationNavigatorData
            {
                CommandId = "Application.EditObject",
                CommandArguments = null,
                LocationText = "Styleguide"
            });

            m_ParentCell = m_GeneralTabLogger.InitializeGeneralTabLogging(m_StyleguideLocationNavigator);
        }
        #endregion
    }
}
