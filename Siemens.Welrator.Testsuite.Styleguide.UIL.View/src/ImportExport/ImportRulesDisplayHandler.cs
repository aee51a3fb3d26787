/*
 * Runs a rule import from an XML file and reports the outcome to the user. ImportXML passes the
 * ruleset, the first payload path and the session to ImportRuleHandler, which returns a
 * dictionary. The dictionary's "ResultData", "ErrorCode" and "ErrorData" entries then pick which
 * messages are shown. ShowRuleBrowsable runs first and stores the "PropertyStatus" flag in
 * m_PropertyStatus, which DisplayPropertyResult reads later in the same import. Every message goes
 * through the lazily loaded FeedbackContext, either as a titled message box, a log line, or both.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.ImportExport
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
    using Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.Common;
    using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHanldingLogic;

    /// <summary>
    /// Its defined for to update the Importrule UI.
    /// </summary>
    internal class ImportRulesDisplayHandler
    {
        /// <summary>
        /// The m_ factory instance.
        /// </summary>
        private readonly SessionInformation m_FactoryInstance;

        /// <summary>
        /// The m_ feedback context.
        /// </summary>
        private IFeedbackContext m_FeedbackContext;

        /// <summary>
        /// The m_Property status.
        /// </summary>
        private bool m_PropertyStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportRulesDisplayHandler"/> class.
        /// </summary>
        /// <param name="sessionInformation">Session Info</param>
        /// <exception cref="ArgumentNullException"> Throws in argument null exception when session not find</exception>
        public ImportRulesDisplayHandler(SessionInformation sessionInformation)
        {
            // A null session is rejected here, so later members can dereference m_FactoryInstance
            // without checking it.
            this.m_FactoryInstance = sessionInformation ?? throw new ArgumentNullException(nameof(sessionInformation));
        }

        /// <summary>
        /// Gets or sets the feedback context.
        /// </summary>
        /// <value>The feedback context.</value>
        internal IFeedbackContext FeedbackContext
        {
            // Loads the context on first use and caches it, so later reads reuse the same instance
            // unless the setter replaces it.
            get
            {
                if (this.m_FeedbackContext == null)
                {
                    // Without a workflow manager nothing is cached and null is returned, so each
                    // later read tries the load again.
                    if (this.m_FactoryInstance.WorkflowManager == null)
                    {
                        return null;
                    }

                    // The service is loaded by name through the DLC manager; a null result passes
                    // through the cast, and the null-conditional leaves the field null so the next
                    // read retries.
                    var service = (IFeedbackService)this.m_FactoryInstance.ViewWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
                    this.m_FeedbackContext = service?.DefaultContext;
                }

                return this.m_FeedbackContext;
            }

            // Assigning a context here skips the lazy load entirely.
            set => this.m_FeedbackContext = value;
        }

        /// <summary>
        /// The import ruleXML.
        /// </summary>
        /// <param name="ruleset">The ruleset.</param>
        /// <param name="payLoad">The pay load.</param>
        /// <returns>The command return codes.</returns>
        internal CommandReturnCodes ImportXML(IBrowsable ruleset, IImportExportPayload payLoad)
        {
            // Call WF class with import functionality
            var workflowResult = new ImportRuleHandler().ImportRuleDataFromXml(ruleset, payLoad.FilePath.FirstOrDefault(), this.m_FactoryInstance);
            // Runs before the error checks and outside the try block, so m_PropertyStatus is set
            // before DisplayPropertyResult may read it. Exceptions from this call or from the
            // import call above are not turned into Cancel. When "ResultData" is absent, the flag
            // keeps any value from an earlier import on this instance.
            this.ShowRuleBrowsable(workflowResult,  ruleset);
            // Only the NoImportRuleFound, MultipleEntries, MultipleRule and InvalidRuleset
            // branches clear this flag. The InvalidPath branch shows its messages but still leads
            // to Ok.
            var returnValue = true;
            try
            {
                // A missing "ErrorCode" key or a value of another type throws here, and none of
                // the catch clauses below handle those exceptions.
                var importResultCodes = (List<ExportImportErrorCode>)workflowResult.As<IDictionary<string, object>>()["ErrorCode"];
                // The codes are tested in a fixed priority order and only the first match is
                // reported. For example, a list holding both MultipleEntries and InvalidPath
                // yields only the read-error message. An empty list goes to the
                // invalid-configuration display instead.
                if (importResultCodes.Count != 0)
                {
                    // This code fails the command without showing any message from this handler.
                    if (importResultCodes.Contains(ExportImportErrorCode.NoImportRuleFound))
                    {
                        returnValue = false;
                    }
                    else if (importResultCodes.Contains(ExportImportErrorCode.MultipleEntries))
                    {
                        returnValue = false;

                        this.ShowResult(
                            ExportImportResource.Title_ImportFailed,
                            "ExportImport_READ_ERROR");
                    }
                    else if (importResultCodes.Contains(ExportImportErrorCode.MultipleRule))
                    {
                        returnValue = false;

                        // The failure message appears in a message box and the multiple-entry
                        // detail appears only in the log.
                        this.ShowResultWithDetailInfo(
                            ExportImportResource.Title_Import,
                            "Import_FAILED_MULTIPLE_ENTRY",
                            "ExportImport_MULTIPLE_ENTRY");
                    }
                    else if (importResultCodes.Contains(ExportImportErrorCode.InvalidRuleset))
                    {
                        returnValue = false;

                        // Shows per-rule configuration errors if "ErrorData" exists; otherwise it
                        // shows a generic read error.
                        this.DisplayReadErrorResult(workflowResult);
                    }
                    else if (importResultCodes.Contains(ExportImportErrorCode.InvalidPath))
                    {
                        this.ShowResultWithDetailInfo(
                            ExportImportResource.Title_Import,
                            "Import_FAILED_PATH_ERROR",
                            "Detail_PATH_ERROR");
                    }
                    else
                    {
                        // Shows the result for import on AS property mismatch level
                        this.DisplayImportResultWithPropertyStatus(workflowResult);
                    }
                }
                else
                {
                    // Shows the Invalid Configuration entry result
                    this.DisplayInvalidConfigurationResult(workflowResult);
                }

                // Maps the flag to the command result; the catch clauses below map file-access
                // exceptions to Cancel.
                return returnValue ? CommandReturnCodes.Ok : CommandReturnCodes.Failed;
            }
            catch (UnauthorizedAccessException)
            {
                return CommandReturnCodes.Cancel;
            }
            catch (DirectoryNotFoundException)
            {
                // DirectoryNotFoundException derives from IOException, so this clause has to stay
                // ahead of the IOException clause to compile.
                return CommandReturnCodes.Cancel;
            }
            catch (IOException)
            {
                return CommandReturnCodes.Cancel;
            }
            catch (NotSupportedException)
            {
                return CommandReturnCodes.Cancel;
            }
        }

        /// <summary>
        /// The import result with property status.
        /// </summary>
        /// <param name="workflowResult">The workflow result.</param>
        private void DisplayImportResultWithPropertyStatus(IDictionary<string, object> workflowResult)
        {
            // When error data exists, per-rule attribute messages replace the completion summary.
            if (workflowResult.ContainsKey("ErrorData"))
            {
                var attributesAtrributeFiltersErrors = (List<ExportImportErrorResult>)workflowResult.As<IDictionary<string, object>>()["ErrorData"];

                this.DisplayRuleAttributesAtrributeFiltersError(attributesAtrributeFiltersErrors);
                // Returning here keeps DisplayPropertyResult from also showing a completion
                // message.
                return;
            }

            this.DisplayPropertyResult();
        }

        /// <summary>
        /// The display property result.
        /// </summary>
        private void DisplayPropertyResult()
        {
            // A false status, including the default when no "PropertyStatus" entry was read, gives
            // the warning variant.
            if (!this.m_PropertyStatus)
            {
                this.ShowResult(
                    ExportImportResource.Import_With_Warning,
                    "ImportCompleted_WithWarnings");
            }
            else
            {
                this.ShowResult(
                    ExportImportResource.Import_Completed,
                    "ImportCompleted");
            }
        }

        /// <summary>
        /// The display read error result.
        /// </summary>
        /// <param name="workflowResult">The workflow result.</param>
        private void DisplayReadErrorResult(IDictionary<string, object> workflowResult)
        {
            if (workflowResult.ContainsKey("ErrorData"))
            {
                var errorRuleSetList = (List<ExportImportErrorResult>)workflowResult.As<IDictionary<string, object>>()["ErrorData"];

                // One titled message box announces the warnings, then each rule adds a log line
                // below it.
                this.ShowResultMessageBox(
                    ExportImportResource.Import_With_Warning,
                    "ImportCompletedWithWarnings");

                foreach (var rule in errorRuleSetList)
                {
                    // The rule's attribute errors are joined with commas using each element's
                    // string form, and the rule name and this text fill the message arguments.
                    this.ShowResultWithArguments(
                        rule.ErrorRule,
                        string.Join(",", rule.RuleAttributesError),
                        "ExportImport_INVALID_CONFIGURATION");
                }
            }
            else
            {
                this.ShowResult(
                    ExportImportResource.Title_ImportFailed,
                    "ExportImport_READ_ERROR");
            }
        }

        #region Import View Wiring
        /// <summary>
        /// Invalid configuration result.
        /// </summary>
        /// <param name="workflowResult">Workflow result</param>
        private void DisplayInvalidConfigurationResult(IDictionary<string, object> workflowResult)
        {
            // Used when the error code list is empty; without error data, it shows a read error
            // rather than a completion message.
            if (workflowResult.ContainsKey("ErrorData"))
            {
                var attributesAtrributeFiltersErrors = (List<ExportImportErrorResult>)workflowResult.As<IDictionary<string, object>>()["ErrorData"];

                this.DisplayRuleAttributesAtrributeFiltersError(attributesAtrributeFiltersErrors);
            }
            else
            {
                this.ShowResult(
                    ExportImportResource.Title_ImportFailed,
                    "ExportImport_READ_ERROR");
            }
        }

        /// <summary>
        /// Shows the attributes atrribute filters error.
        /// </summary>
        /// <param name="errorList">The error list.</param>
        private void DisplayRuleAttributesAtrributeFiltersError(List<ExportImportErrorResult> errorList)
        {
            // The warning path is taken only if at least one entry has attribute or filter errors.
            // For example, two entries with both lists empty lead to the plain "ImportCompleted"
            // message.
            if (errorList.Count != 0 && errorList.Any(item => item.RuleAttributesError.Count != 0 || item.RuleAttributesFilterError.Count != 0))
            {
                this.ShowResultMessageBox(
                    ExportImportResource.Import_With_Warning,
                    "ImportCompletedWithWarnings");

                foreach (var errorRuleSetList in errorList)
                {
                    foreach (var ruleAttributesError in errorRuleSetList.RuleAttributesError)
                    {
                        // Only MismatchedAttribute and AttributeMissing produce a line; other
                        // codes in this list are skipped. Attribute names such as A and B are
                        // joined as "A,B".
                        if (ruleAttributesError.ExportImportErrorCode == ExportImportErrorCode.MismatchedAttribute)
                        {
                            this.ShowResultWithArguments(
                                errorRuleSetList.ErrorRule,
                                string.Join(",", ruleAttributesError.AttributesName),
                                "ExportImport_INVALID_CONFIGURATION");
                        }
                        else if (ruleAttributesError.ExportImportErrorCode == ExportImportErrorCode.AttributeMissing)
                        {
                            this.ShowResultWithArguments(
                                errorRuleSetList.ErrorRule,
                                string.Join(",", ruleAttributesError.AttributesName),
                                "MISSING_ATTRIBUTE");
                        }
                    }

                    foreach (var attributeFilterError in errorRuleSetList.RuleAttributesFilterError)
                    {
                        // Only InvalidAttributeFilter entries are reported from the filter error
                        // list.
                        if (attributeFilterError.ExportImportErrorCode == ExportImportErrorCode.InvalidAttributeFilter)
                        {
                            this.ShowResultWithArguments(
                                errorRuleSetList.ErrorRule,
                                string.Join(",", attributeFilterError.AttributesName),
                                "ATTRIBUTE_MISSING_INVALID");
                        }
                    }
                }
            }
            else
            {
                this.ShowResult(
                    ExportImportResource.Import_Completed,
                    "ImportCompleted");
            }
        }

        /// <summary>
        /// The show result.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="messageId">The message id.</param>
        private void ShowResult(string title, string messageId)
        {
            // The current title is saved so it can be restored. The new title applies only to the
            // message box, and the second log call repeats the same message under the restored
            // title without bringing the view to front.
            MultiLanguageString getTitle = this.FeedbackContext.TitleMultiLanguageString;
            this.FeedbackContext.TitleMultiLanguageString = title;

            this.FeedbackContext.Log("FeedbackStyleguide", messageId, DisplayStrategy.MsgBoxIfActive);

            this.FeedbackContext.TitleMultiLanguageString = getTitle;
            this.FeedbackContext.Log("FeedbackStyleguide", messageId, DisplayStrategy.WriteWithoutBringToFront);
        }

        /// <summary>
        /// The show result with detail info.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="messageId">The message id.</param>
        /// <param name="detailId">The detail id.</param>
        private void ShowResultWithDetailInfo(string title, string messageId, string detailId)
        {
            // Same title swap as ShowResult, but the log line carries the detail message id
            // instead of repeating the main one.
            MultiLanguageString getTitle = this.FeedbackContext.TitleMultiLanguageString;
            this.FeedbackContext.TitleMultiLanguageString = title;

            this.FeedbackContext.Log("FeedbackStyleguide", messageId, DisplayStrategy.MsgBoxIfActive);

            this.FeedbackContext.TitleMultiLanguageString = getTitle;
            this.FeedbackContext.Log("FeedbackStyleguide", detailId, DisplayStrategy.WriteWithoutBringToFront);
        }

        /// <summary>
        /// Shows the result in a message box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="messageId">The message id.</param>
        private void ShowResultMessageBox(string title, string messageId)
        {
            // Shows only the message box with a temporary title, adding no log line; callers
            // follow it with ShowResultWithArguments lines.
            MultiLanguageString getTitle = this.FeedbackContext.TitleMultiLanguageString;
            this.FeedbackContext.TitleMultiLanguageString = title;

            this.FeedbackContext.Log("FeedbackStyleguide", messageId, DisplayStrategy.MsgBoxIfActive);
            this.FeedbackContext.TitleMultiLanguageString = getTitle;
        }

        /// <summary>
        /// Shows the result with arguments.
        /// </summary>
        /// <param name="ruleName">The rule name.</param>
        /// <param name="ruleAttribute">The rule attribute.</param>
        /// <param name="messageId"> The message ID.</param>
        private void ShowResultWithArguments(string ruleName, string ruleAttribute, string messageId)
        {
            // Writes only a log line; the rule name and attribute text are passed as the two
            // message arguments.
            this.FeedbackContext.Log("FeedbackStyleguide", messageId, DisplayStrategy.WriteWithoutBringToFront, new MessageCellParameters(null, string.Empty, false, new object[] { ruleName, ruleAttribute }));
        }
        #endregion

        /// <summary>
        /// The show rule browsable.
        /// </summary>
        /// <param name="workflowResult">The workflow result.</param>
        /// <param name="ruleset">The ruleset.</param>
        private void ShowRuleBrowsable(IDictionary<string, object> workflowResult, IBrowsable ruleset)
        {
            // Without "ResultData" nothing happens here and m_PropertyStatus is left unchanged.
            if (workflowResult.ContainsKey("ResultData"))
            {
                var result = (IDictionary<string, object>)workflowResult.As<IDictionary<string, object>>()["ResultData"];

                // The cast throws if the ruleset's collection service is not a RuleCollection.
                var rulesetBrowsable = (RuleCollection)ruleset.GetService<IBrowsableCollection>();

                var ruleCollection = new List<IRuleDO>();

                // All entries are scanned, but only "PropertyStatus" is read; its value must be a
                // bool or the cast throws.
                foreach (var rule in result)
                {
                    if (rule.Key == "PropertyStatus")
                    {
                        this.m_PropertyStatus = (bool)rule.Value;
                    }
                }

                rulesetBrowsable.Add(ruleCollection, ruleset);
            }
        }
    }
}
