/*
 * Checks and runs style-guide rulesets against target objects, and writes the results both to a
 * tree of feedback-window message cells and to a hierarchical log file. A caller sets up the root
 * feedback cell and progress, can check rule configurations with ValidateRuleSets, can test
 * whether any scope target is online, and then calls ExecuteRuleSet. ExecuteRuleSet walks
 * rulesets, then enabled rules, then scope targets and their child members, and runs one workflow
 * per member. Per-rule state lives in fields because the workflow's StepExecuted handler and the
 * log-file-full handler read and update that same state while execution is under way. This state
 * covers the current rule, target, counters, parent cells and log entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.PersistentLogging;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.Services;
using Siemens.Welrator.Testsuite.Base.Services.Public;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.Execution;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.DataTypes;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.WorkflowHandler;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.Utilities;
using Siemens.Welrator.Testsuite.Common.SplInjection.Resources;
using FeedbackStyleguide = Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback;
using ResourceCommonObjectSelector = Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.StyleguideConfig;


namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHanldingLogic
{
    /// <summary>
    /// RunRulesetHandler class handles the Run Ruleset Handling.
    /// </summary>
    internal class RunRulesetHandler
    {
        /// <summary>
        /// Error count of the feedback provider at the last log-file close. CloseLogFile subtracts
        /// it from the current total so that only the errors added by one ruleset are reported,
        /// then moves it forward. ExecuteRuleSet resets it to zero before the first ruleset.
        /// </summary>
        private int m_ActualErrorCount;
        /// <summary>
        /// Warning baseline, kept with the same scheme as m_ActualErrorCount.
        /// </summary>
        private int m_ActualWarningCount;
        /// <summary>
        /// Members checked by the current rule, counting both passes and violations. It is reset
        /// before each rule and raised both in ExecuteRuleSet and in
        /// RunRulesetWorkflow_StepExecuted.
        /// </summary>
        private int m_ValidatedElementsCount;
        /// <summary>
        /// Members that violated the current rule. Together with m_ValidatedElementsCount it feeds
        /// CalculateViolationPercentage for the rule summary.
        /// </summary>
        private int m_ViolatedElementsCount;
        /// <summary>
        /// Rule being executed. It is set before any workflow run so that
        /// RunRulesetWorkflow_StepExecuted and LogRuleExecutionResults can read its attributes and
        /// name.
        /// </summary>
        private IRuleDO m_RuleDo;
        /// <summary>
        /// Row browsable of the current rule inside its ruleset, used to build grid navigators that
        /// select that rule row.
        /// </summary>
        private IBrowsable m_RuleBrowsable;
        /// <summary>
        /// Member currently handed to the workflow. The StepExecuted handler builds its navigators
        /// from it, so it must be set before Execute is called.
        /// </summary>
        private IBrowsable m_Target;
        /// <summary>
        /// Top feedback cell, created by SetupRootStyleguideMessageCell. Ruleset cells in both
        /// ValidateRuleSets and ExecuteRuleSet are parented to it, and GetExecutionResult returns
        /// it.
        /// </summary>
        private IMessageCell m_StyleguideRootCell;
        /// <summary>
        /// Feedback cell of the current rule. Its text is replaced by the percentage summary once
        /// all members of the rule have run.
        /// </summary>
        private IMessageCell m_RuleCell;
        /// <summary>
        /// Log-file entry of the current ruleset, the parent of every rule entry. The log-file-full
        /// handler replaces it with the copy written into the fresh file.
        /// </summary>
        private ILogEntry m_RuleSetLogEntry;
        /// <summary>
        /// Root entry of the log for the current ruleset, logged with no parent at the start of
        /// each ruleset.
        /// </summary>
        private ILogEntry m_StyleguideRootLogEntry;
        private ILogEntry m_RuleLogEntry;
        /// <summary>
        /// Feedback cell under the rule cell that collects one child message per violating member.
        /// </summary>
        private IMessageCell m_ElementsWithViolationCell;
        /// <summary>
        /// Log-file counterpart of the violation cell, written by LogRuleExecutionResults and
        /// rebuilt by the log-file-full handler.
        /// </summary>
        private ILogEntry m_ElementsWithViolationLogEntry;
        /// <summary>
        /// Sibling of the violation cell that collects one child message per member that passed.
        /// </summary>
        private IMessageCell m_ElementsWithOutViolationCell;
        private ILogEntry m_ElementsWithOutViolationLogEntry;
        /// <summary>
        /// Buffer of per-member outcomes for the current rule. A new list is created for each
        /// enabled rule. LogRuleExecutionResults writes it in one pass, so the rule's summary entry
        /// comes before its member entries in the file.
        /// </summary>
        private List<ScopeViolationDetails> m_scopeViolationDetails;
        /// <summary>
        /// Turns error data into description parts for both log and feedback messages. One instance
        /// serves the whole handler.
        /// </summary>
        private RuleExecutionHelper m_Executionhelper;
        /// <summary>
        /// Supplies the child objects of scope targets, the online check, and the UI objects used
        /// for tag-table navigation.
        /// </summary>
        private readonly ITargetUiDataProvider m_SplUiProvider;
        private ITestsuiteLogger m_FileLogger;
        private ITestsuiteFeedbackProvider m_InspectorWindowLogger;
        private ErrorMessageConstruction m_ErrorMesageUtility = new ErrorMessageConstruction();

        /// <summary>
        /// RunRulesetHandler Constructor.
        /// </summary>
        /// <param name="fileLogger">Object of TestsuiteLogger.</param>
        /// <param name="feedbackProvider">Object of TestsuiteFeedbackProvider.</param>
        public RunRulesetHandler(ITestsuiteLogger fileLogger, ITestsuiteFeedbackProvider feedbackProvider, ITargetUiDataProvider dataProvider)
        {
            this.m_SplUiProvider = dataProvider;
            this.m_FileLogger = fileLogger;
            this.m_InspectorWindowLogger = feedbackProvider;
            // The helper is created once here and reused by GetLogErrorMessage and
            // GetFeedbackErrorMessage for every violation.
            this.m_Executionhelper = new RuleExecutionHelper();
        }

        /// <summary>
        /// Validate the ruleset Instance List.
        /// </summary> 
        /// <param name="ruleSetBrowsables">>List of ruleset instance.</param>                       
        /// <returns>List of invalidated ruleset instance.</returns>
        internal IList<string> ValidateRuleSets(List<IBrowsable> ruleSetBrowsables, IWorkingContext workignContext, IBrowsable styleguideFolderBrowsable)
        {
            // Names of rulesets that have at least one invalid enabled rule. A ruleset is added
            // once per invalid rule, so a ruleset with two invalid rules appears twice.
            List<string> invalidRuleSetInstanceList = new List<string>();
            IWorkflowManager workflowManager = StyleguideManager.GetSessionInstance(workignContext).WorkflowManager;
            List<TestsuiteInformation> elements = new List<TestsuiteInformation>();
            // The configuration-check workflow is looked up once and reused for every rule of
            // every ruleset.
            IWorkflow checkConsistency = workflowManager.GetWorkflow("Testsuite.Styleguide.ValidateConfiguration");
            bool logRulesetCell = false;
            IMessageCell validateParentMessage = null;

            // Perform the addend attribute validation for the rules in the selected ruleset instances.
            foreach (IBrowsable ruleSetBrowsable in ruleSetBrowsables)
            {
                // Reset for each ruleset, so the ruleset's feedback cell is created only when its
                // first invalid rule is found. Rulesets without findings get no cell at all.
                logRulesetCell = true;
                IRulesetDO rulesetDO = ruleSetBrowsable.GetService<IRulesetDO>();
                DataConverters dataConverters = new DataConverters();

                // iterate the rule collection to validate the addend attribute.
                foreach (IRuleDO rule in ruleSetBrowsable.GetService<IRulesetDO>().Rules)
                {
                    // check whether the current rule is enabled and executable.
                    if (Convert.ToBoolean(rule.Attributes["Enabled"]))
                    {
                        // The rule's attributes are copied and Name and AdditionalProperties are
                        // then added. Dictionary.Add throws ArgumentException if the attributes
                        // already contain either key.
                        Dictionary<string, object> ruleConfigDic = new Dictionary<string, object>();
                        foreach (var item in rule.Attributes)
                        {
                            ruleConfigDic.Add(item.Key, item.Value);
                        }
                        ruleConfigDic.Add("Name", rule.Name);
                        ruleConfigDic.Add("AdditionalProperties", dataConverters.GetAdditionalPropertyDicFromRuleDO(rule));
                        // The list is reused, so it is cleared to pass exactly one rule
                        // configuration per workflow call.
                        elements.Clear();
                        elements.Add(new TestsuiteInformation
                        {
                            Data = new Dictionary<string, object>
                                    {    
                                        { "RuleConfiguration", ruleConfigDic}                                       
                                    }
                        });

                        // Runs the check against the style-guide folder with this single
                        // configuration. The result is read as a ValidationResult holding lists of
                        // invalid property keys and invalid attribute keys.
                        ValidationResult result = checkConsistency.Execute(new PlatformWrapper(styleguideFolderBrowsable), elements, false).Result as ValidationResult;

                        List<string> invalidProperties = result.InvalidProperties as List<string>;
                        // Invalid attribute keys are appended to the invalid property keys, so one
                        // combined list decides whether the rule is reported.
                        invalidProperties.AddRange(result.InvalidAttributeProperties as List<string>);
                        if (invalidProperties.Count > 0)
                        {
                            invalidRuleSetInstanceList.Add(rulesetDO.Name);

                            // Keys are mapped to their display labels. Keys without a mapping are
                            // dropped, so the joined text can list fewer names than the workflow
                            // returned.
                            invalidProperties = GetValueFromKey(invalidProperties);

                            // Log the "Ruleset" root message cell once.
                            if (logRulesetCell)
                            {
                                // The ruleset cell navigates to the ruleset editor and is parented
                                // to m_StyleguideRootCell. SetupRootStyleguideMessageCell must
                                // therefore run first; otherwise the parent passed here is null.
                                validateParentMessage = this.m_InspectorWindowLogger.FeedbackContext.Log("FeedbackStyleguide",
                                                      "RootStyleguide",
                                                      DisplayStrategy.Message,
                                                      new MessageCellParameters(GetLocationNavigator(ruleSetBrowsable, rulesetDO.Name, "Application.EditObject")),
                                                      null,
                                                      this.m_StyleguideRootCell);
                                logRulesetCell = false;
                            }

                            // Finds the rule's row browsable by matching rule ids. First throws
                            // InvalidOperationException if no child of the ruleset carries this
                            // rule's id.
                            IBrowsable browsableToSelect = ruleSetBrowsable.GetService<IBrowsableCollection>().Cast<IBrowsable>().First(rule1 => rule1.GetService<IRuleDO>().Id == rule.Id);

                            // The navigator selects the rule's row in the ruleset grid through its
                            // Name column, so clicking the message opens the rule.
                            var locationNavigator = LocationNavigatorUtility.GetBrowsableGridLocationNavigator(
                                                    ruleSetBrowsable,
                                                    "Name",
                                                    browsableToSelect?.ToString(),
                                                    rule.Name,
                                                    browsableToSelect);

                            // One child cell per invalid rule, with the display labels joined by
                            // ", " as the last message parameter, for example a Name label and an
                            // Operator label shown as one comma-separated text.
                            this.m_InspectorWindowLogger.FeedbackContext.Log("FeedbackStyleguide",
                                                      "InvalidRule",
                                                      DisplayStrategy.Message,
                                                      new MessageCellParameters(locationNavigator, string.Empty, false, string.Join(", ", invalidProperties)),
                                                      null,
                                                      validateParentMessage);
                        }
                    }
                }
            }

            return invalidRuleSetInstanceList;
        }

        /// <summary>
        /// Gets the invalid attribute values to be logged as feedback.
        /// </summary>
        /// <param name="keyList">List of invalid key.</param>
        /// <returns>List of values.</returns>
        internal List<string> GetValueFromKey(List<string> keyList)
        {
            List<string> validatedKeyList = new List<string>();

            // Maps each key to its localized editor label and keeps the input order. Duplicate
            // keys give duplicate labels, and unknown keys add nothing. For example, the keys
            // "Name", "Foo", "Operator" yield two labels, for Name and Operator. An empty input
            // gives an empty list.
            foreach (string key in keyList)
            {
                switch (key)
                {
                    case "Name":
                        validatedKeyList.Add(EditorResource.Name);
                        break;
                    case "Category":
                        validatedKeyList.Add(EditorResource.Category);
                        break;
                    case "ViolationCondition":
                        validatedKeyList.Add(EditorResource.ViolationCondition);
                        break;
                    case "Value":
                        validatedKeyList.Add(EditorResource.Value);
                        break;
                    case "Property":
                        validatedKeyList.Add(EditorResource.Property);
                        break;
                    case "Target":
                        validatedKeyList.Add(EditorResource.Target);
                        break;
                    case "ObjectSelector":
                        validatedKeyList.Add(EditorResource.ObjectSelector);
                        break;
                    case "Casing":
                        validatedKeyList.Add(EditorResource.Casing);
                        break;
                    case "Context":
                        validatedKeyList.Add(EditorResource.Context);
                        break;
                    case "MatchType":
                        validatedKeyList.Add(EditorResource.MatchType);
                        break;
                    case "AdditionalProperty":
                        validatedKeyList.Add(EditorResource.AdditionalProperty);
                        break;
                    case "Operator":
                        validatedKeyList.Add(EditorResource.Operator);
                        break;
                }
            }

            return validatedKeyList;
        }

        /// <summary>
        /// Execute the selected ruleset instance collection.
        /// </summary> 
        /// <param name="rulesetCollection">List of ruleset instance.</param>
        /// <param name="progress">Instance of progress window.</param>                        
        /// <param name="progressStep">progress step variable</param>       
        /// <returns>Is Execution finished.</returns>
        internal bool ExecuteRuleSet(List<IBrowsable> rulesetCollection, IProgress progress, int progressStep, IInteractiveWorkflow runRuleSetWorkflow,IBrowsable styleguideBrowsable,IWorkingContext workingContext)
        {
            // Subscribes before any workflow run so that step results reach
            // RunRulesetWorkflow_StepExecuted, which feeds the same counters, cells and buffer as
            // this loop.
            runRuleSetWorkflow.StepExecuted += this.RunRulesetWorkflow_StepExecuted;
            DataConverters dataConverters = new DataConverters();
            // Reused list that holds exactly one element per workflow call; it is cleared before
            // each member.
            List<TestsuiteInformation> elements = new List<TestsuiteInformation>();
            // Reused for each scope: it is cleared and refilled with the children of that scope's
            // target.
            List<IBrowsable> targetMembers = new List<IBrowsable>();
            // Baselines start at zero, so the first CloseLogFile reports every error and warning
            // the feedback provider has counted so far.
            m_ActualErrorCount = 0;
            m_ActualWarningCount = 0;
            foreach (IBrowsable ruleSetBrowsable in rulesetCollection)
            {
                IRulesetDO rulesetDO = ruleSetBrowsable.GetService<IRulesetDO>();
                IBrowsable currentRuleSetBrowsable = ruleSetBrowsable;
                // Points the file logger at this ruleset's name and attaches the log-file-full
                // handler. CloseLogFile closes the log and detaches the handler after the
                // ruleset's rules have run.
                this.InitialiseFileLogProvider(rulesetDO.Name, workingContext.DlcManager);

                // progressStep is a value parameter, so PreRulesetExecution advances only this
                // method's copy. The step rises by one per ruleset and by one more per rule,
                // whether or not the rule is enabled.
                progress.Update(this.PreRulesetExecution(ref progressStep, rulesetDO.Name));

                MultilingualText rootMessage = MultilingualTextFactory.CreateResourceBased("Styleguide", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
              "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback");
                // Each ruleset's log starts with a root entry that navigates to the style-guide
                // folder editor. Later ruleset entries are parented to it.
                this.m_StyleguideRootLogEntry = this.m_FileLogger.Log(null, NotificationType.Info, rootMessage, null, GetLocationNavigator(styleguideBrowsable, string.Empty, "Application.EditObject"));
                // Stays true until the first enabled rule of this ruleset is reached. Rulesets
                // whose rules are all disabled get neither a feedback cell nor a ruleset log
                // entry.
                bool flagRootStyleguide = true;
                IMessageCell validateParentMessage = null;

                // iterate the rule collection to execute that rules.
                foreach (IRuleDO rule in ruleSetBrowsable.GetService<IRulesetDO>().Rules)
                {
                    // Counters are reset per rule, so a summary never mixes members of different
                    // rules.
                    this.m_ViolatedElementsCount = 0;
                    this.m_ValidatedElementsCount = 0;
                    progress.Update(this.PreRulesetExecution(ref progressStep, rulesetDO.Name));
                    this.m_RuleDo = rule;

                    // Same lookup by rule id as in ValidateRuleSets. First throws if the ruleset
                    // has no row for the rule, even for a disabled rule, because the lookup runs
                    // before the Enabled check.
                    IBrowsable ruleBrowsable = ruleSetBrowsable.GetService<IBrowsableCollection>().Cast<IBrowsable>().First(rule1 => rule1.GetService<IRuleDO>().Id == rule.Id);
                    this.m_RuleBrowsable = ruleBrowsable;

                    // check whether the current rule is enabled and executable.
                    if (Convert.ToBoolean(this.m_RuleDo.Attributes["Enabled"]))
                    {
                        // Log the "Ruleset" root message cell once.
                        if (flagRootStyleguide)
                        {
                            // The ruleset cell is parented to the root cell. The returned cell
                            // becomes the parent of every rule cell of this ruleset.
                            validateParentMessage = this.m_InspectorWindowLogger.FeedbackContext.Log("FeedbackStyleguide",
                                                  "RootStyleguide",
                                                  DisplayStrategy.Message,
                                                  new MessageCellParameters(GetLocationNavigator(ruleSetBrowsable, rulesetDO.Name, "Application.EditObject")),
                                                  null,
                                                  this.m_StyleguideRootCell);

                            // The matching ruleset entry in the log file, placed under this
                            // ruleset's root log entry. Both navigate to the ruleset editor.
                            this.m_RuleSetLogEntry = this.m_FileLogger.Log(
                                this.m_StyleguideRootLogEntry,
                                NotificationType.Info,
                                rulesetDO.Name,
                                null,
                                GetLocationNavigator(ruleSetBrowsable, rulesetDO.Name, "Application.EditObject"));

                            flagRootStyleguide = false;
                        }

                        // The rule cell and its two child cells, for violating and passing
                        // members, are created before any member runs. Both the member loop below
                        // and the StepExecuted handler log into them.
                        var locationNavigator = LocationNavigatorUtility.GetBrowsableGridLocationNavigator(ruleSetBrowsable, "Name", this.m_RuleBrowsable?.ToString(), m_RuleDo.Name, this.m_RuleBrowsable);

                        // Log rule message cell
                        this.m_RuleCell = this.m_InspectorWindowLogger.FeedbackContext.Log(
                                                "FeedbackStyleguide",
                                                "RuleInformation",
                                                DisplayStrategy.Message,
                                                new MessageCellParameters(locationNavigator),
                                                null,
                                                validateParentMessage);

                        // Log "ElementsWithViolation" Message cell.
                        this.m_ElementsWithViolationCell = this.m_InspectorWindowLogger.FeedbackContext.Log(
                                                "FeedbackStyleguide",
                                                "RootStyleguide",
                                                DisplayStrategy.Message,
                                                new MessageCellParameters(
                                                GetLocationNavigator(styleguideBrowsable, MultilingualTextFactory.CreateResourceBased("ElementsWithViolation", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                                                                                                                                               "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback"), "Application.EditObject")),
                                                null,
                                                this.m_RuleCell);

                        // Log "ElementsWithoutViolation" Message cell.
                        this.m_ElementsWithOutViolationCell = this.m_InspectorWindowLogger.FeedbackContext.Log(
                                                "FeedbackStyleguide",
                                                "RootStyleguide",
                                                DisplayStrategy.Message,
                                                new MessageCellParameters(
                                                GetLocationNavigator(styleguideBrowsable, MultilingualTextFactory.CreateResourceBased("ElementsWithoutViolation", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                                                                                                                                               "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback"), "Application.EditObject")),
                                                null,
                                                this.m_RuleCell);
                        // A new buffer for each enabled rule. Both this loop and
                        // RunRulesetWorkflow_StepExecuted append to it, and
                        // LogRuleExecutionResults writes it out once the rule has finished.
                        this.m_scopeViolationDetails = new List<ScopeViolationDetails>();
                        // Evaluate the ruleset scope.
                        foreach (IScopeDO scope in rulesetDO.ExecutionScope)
                        {
                            // Get the child objects of the target link.
                            targetMembers.Clear();
                            // The scope target's children are picked by the rule's ObjectSelector
                            // attribute. The TargetLink cast throws InvalidCastException if the
                            // link is not a browsable.
                            targetMembers.AddRange(m_SplUiProvider.GetChildrenObjects(new List<IBrowsable> { (IBrowsable)scope.TargetLink }, this.m_RuleDo.Attributes["ObjectSelector"]));

                            foreach (var member in targetMembers)
                            {
                                // Progress is refreshed per member on the same step number: the
                                // bar does not advance, and only the detail text names the
                                // ruleset.
                                var progressParameters = new UpdateParameters()
                                {
                                    Step = progressStep,
                                    Text = GetResoureString("ProgressCoreText"),
                                    DetailedText = string.Format(GetResoureString("Executing"), rulesetDO.Name),
                                };
                                progress.Update(progressParameters);

                                // Abort if user requests to
                                if (progress.IsCancelRequested)
                                {
                                    // On cancel, the outcomes gathered so far for the current rule
                                    // are written with an empty summary, the aborted status is
                                    // logged and the file logger is closed. Returning false tells
                                    // the caller that execution did not finish.
                                    this.LogRuleExecutionResults(m_scopeViolationDetails, m_RuleSetLogEntry, string.Empty, m_RuleBrowsable, styleguideBrowsable);
                                    this.LogAbortionStatus();
                                    return false;
                                }

                                // Set before Execute, because the StepExecuted handler builds its
                                // navigators from the current member.
                                m_Target = member;
                                elements.Clear();

                                // The configuration is rebuilt for each member from the rule's
                                // attributes plus Name and AdditionalProperties. A duplicate key
                                // makes Dictionary.Add throw.
                                Dictionary<string, object> ruleConfigDic = new Dictionary<string, object>();
                                foreach (var item in this.m_RuleDo.Attributes)
                                {
                                    ruleConfigDic.Add(item.Key, item.Value);
                                }
                                ruleConfigDic.Add("Name", rule.Name);
                                ruleConfigDic.Add("AdditionalProperties", dataConverters.GetAdditionalPropertyDicFromRuleDO(rule));
                                elements.Add(new TestsuiteInformation
                                {
                                    Data = new Dictionary<string, object>
                                    {    
                                        { "RuleConfiguration", ruleConfigDic},
                                        { "TargetElement", new PlatformWrapper(member) }
                                    }
                                });
                                
                                // The workflow runs in the context of the ruleset's parent,
                                // wrapped for the platform. The single element carries both the
                                // rule configuration and the wrapped member.
                                IWorkflowResult workflowResult = runRuleSetWorkflow.Execute(new PlatformWrapper(ruleSetBrowsable.GetService<ParentBrowsable>().Parent), elements, false);
                                // The result dictionary must hold TargetPath, TargetName,
                                // Property, ErrorData and ErrorCode for a failure, and TargetPath
                                // for a success. A missing key throws when it is read.
                                IDictionary<String,object> executionResults = workflowResult.Result.As<IDictionary<string, object>>();
                                
                                // Only Failure and Success are counted and logged. Any other
                                // status leaves the counters, cells and buffer unchanged for this
                                // member.
                                if (workflowResult.Status == Status.Failure)
                                {
                                    NotificationType msgType;
                                    string msgId;

                                    // A Category of "Error" gives an error message. Any other
                                    // value, including null, gives a warning.
                                    if (this.m_RuleDo.Attributes["Category"] == "Error")
                                    {
                                        msgType = NotificationType.Error;
                                        msgId = "ErrorExecutionResult";
                                    }
                                    else
                                    {
                                        msgType = NotificationType.Warning;
                                        msgId = "WarningExecutionResult";
                                    }
                                    // A violation counts as both violated and validated. For
                                    // example, 2 failures and 3 successes give 2 of 5, which is 40
                                    // percent.
                                    this.m_ViolatedElementsCount++;
                                    this.m_ValidatedElementsCount++;
                               
                                    // Log to the Error/Warning message cell with member as Navigation parameter.
                                    var memberLocationNavigator = this.GetRuleTypeLocationNavigator(executionResults["TargetPath"].ToString(),
                                                                                                     this.m_RuleDo.Attributes["Type"],
                                                                                                     member,
                                                                                                     executionResults["Property"].ToString());

                                    // The feedback message shows the member name and a localized
                                    // error description under the violation cell. The navigator
                                    // from GetRuleTypeLocationNavigator points at the property for
                                    // MetaDataRule rules and at the member for all other rule
                                    // types.
                                    this.m_InspectorWindowLogger.FeedbackContext.Log("FeedbackStyleguide",
                                                                                     msgId,
                                                                                     DisplayStrategy.Message,
                                                                                     new MessageCellParameters(memberLocationNavigator, string.Empty, false,
                                                                                                               executionResults["TargetName"], GetFeedbackErrorMessage(executionResults)),
                                                                                     null,
                                                                                     this.m_ElementsWithViolationCell);
                                    // The log-file copy uses the log variant of the error text and
                                    // the same navigator. It is written only later, by
                                    // LogRuleExecutionResults.
                                    this.m_scopeViolationDetails.Add(new ScopeViolationDetails
                                    {
                                        Type = msgType,
                                        ExecutionState = Status.Failure,
                                        Message = MultilingualTextFactory.CreateResourceBased("LogFileErrorExecutionResult", "Siemens.Welrator.Testsuite.Styleguide.Common.dll", "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback", 
                                              executionResults["TargetPath"].ToString(),
                                              executionResults["TargetName"].ToString(), GetLogErrorMessage(executionResults)),
                                        Location = memberLocationNavigator
                                    });
                                }
                                else if (workflowResult.Status == Status.Success)
                                {
                                    // A passing member raises only the validated count, which
                                    // lowers the violation percentage.
                                    this.m_ValidatedElementsCount++;

                                    // Log to the ElementsWithoutViolation message cell with member as Navigation parameter.
                                    this.m_InspectorWindowLogger.FeedbackContext.Log(
                                                            "FeedbackStyleguide",
                                                            "SuccessfulExecution",
                                                            DisplayStrategy.Message,
                                                            new MessageCellParameters(
                                                                                      GetLocationNavigator(member, executionResults["TargetPath"].ToString(), "Application.GotoNavigation"),
                                                                                      string.Empty, false),
                                                            null,
                                                            this.m_ElementsWithOutViolationCell);
                                    // The log-file success entry is labeled with the
                                    // RootStyleguide resource text, while the feedback cell above
                                    // uses the target path as its label.
                                    this.m_scopeViolationDetails.Add(new ScopeViolationDetails
                                    {
                                        ExecutionState = Status.Success,
                                        Type = NotificationType.Info,
                                        Message = MultilingualTextFactory.CreateResourceBased("LogFileSuccessfulExecution", "Siemens.Welrator.Testsuite.Styleguide.Common.dll", "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback", executionResults["TargetPath"].ToString()),
                                        Location = GetLocationNavigator(member, GetResoureString("RootStyleguide"), "Application.GotoNavigation")
                                    });
                                }
                            }
                        }

                        // Worked values: 1 violation out of 3 validated gives 33.33, and a rule
                        // whose scopes yielded no members gives 0 rather than dividing by zero.
                        var percentage = this.CalculateViolationPercentage(this.m_ViolatedElementsCount, this.m_ValidatedElementsCount);
                        // The object-selector name is resolved through the resource type
                        // configured for the common object selector, which gives the label used in
                        // the log-file summary.
                        var ruleMessage = MultilingualTextFactory.CreateResourceBased(this.m_RuleDo.Attributes["ObjectSelector"], ResourceCommonObjectSelector.Instance.ConfigObjects["CommonObjectSelector"].ResourceType);
                        var violationPercentage = MultilingualTextFactory.CreateResourceBased("RuleSummary", "Siemens.Welrator.Testsuite.Styleguide.Common.dll", "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback",
                        ruleMessage,
                        this.m_ViolatedElementsCount.ToString(), 
                        this.m_ValidatedElementsCount.ToString(), 
                        percentage.ToString());

                        // Logging Rule execution results to the feedback file.
                        this.LogRuleExecutionResults(this.m_scopeViolationDetails, this.m_RuleSetLogEntry, violationPercentage, currentRuleSetBrowsable, styleguideBrowsable);

                        // The feedback summary repeats the log-file summary's numbers, but as a
                        // MultiLanguageString whose selector label comes from SplResources.
                        MultiLanguageString objectSelector = new MultiLanguageString(
                                             this.m_RuleDo.Attributes["ObjectSelector"], typeof(SplResources));

                        MultiLanguageString message = new MultiLanguageString("RuleSummary", typeof(FeedbackStyleguide),
                      objectSelector,
                      this.m_ViolatedElementsCount.ToString(),
                      this.m_ValidatedElementsCount.ToString(),
                      percentage.ToString());
                        // Replaces the rule cell's text with the percentage message now that all
                        // scopes of this rule are done.
                        this.UpdateMessageCell(this.m_RuleCell, message);
                    }
                }

                // The log file is closed only for rulesets that have rules. CloseLogFile also
                // writes the errors and warnings added by this ruleset.
                if (rulesetDO.Rules.Count != 0)
                {
                    this.CloseLogFile();
                }
            }

            // Detaching keeps later workflow runs away from this handler and the per-rule fields
            // it updates.
            runRuleSetWorkflow.StepExecuted -= this.RunRulesetWorkflow_StepExecuted;
            // true means every ruleset ran through without a cancel request.
            return true;
        }

        /// <summary>
        /// Gives the root styleguide entry message cell.
        /// </summary>        
        /// <returns>Summary message type IMessageCell.</returns>
        internal IMessageCell GetExecutionResult()
        {
            // Returns null until SetupRootStyleguideMessageCell has run.
            return this.m_StyleguideRootCell;
        }

        /// <summary>
        /// Update the association with the scope objects.
        /// </summary>
        /// <param name="rulesetBrowsables">Ruleset browsable instance.</param>                       
        internal void RefreshRulesetScope(List<IBrowsable> rulesetBrowsables, IWorkingContext workingContext)
        {
            // One scope handler refreshes every ruleset in turn against the session's style-guide
            // manager, passing true to RefreshScope.
            RulesetScopeHandler scopeHandler = new RulesetScopeHandler();
            foreach (IBrowsable rulesetBrowsable in rulesetBrowsables)
            {
                scopeHandler.RefreshScope(rulesetBrowsable, true,
                                          StyleguideManager.GetSessionInstance(workingContext));
            }
        }

        /// <summary>
        /// Checks whether the scope target objects are online.
        /// </summary>  
        /// <param name="ruleSetCollection">>List of ruleset instance.</param>
        /// <returns>Is target online.</returns>
        internal bool CheckScopeOnlineState(List<IBrowsable> ruleSetCollection)
        {
            // Scopes from all rulesets are pooled and deduplicated with Distinct, which uses the
            // scopes' default equality. A scope object shared by two rulesets is therefore checked
            // only once.
            List<IScopeDO> scopeCollection = new List<IScopeDO>();
            List<IBrowsable> scopeBrowsables = new List<IBrowsable>();

            // Get unique scopes from the set of rulesets.
            foreach (IBrowsable ruleSetBrowsable in ruleSetCollection)
            {
                scopeCollection.AddRange(ruleSetBrowsable.GetService<IRulesetDO>().ExecutionScope);
            }

            scopeCollection = scopeCollection.Distinct().ToList();

            foreach (IScopeDO scope in scopeCollection)
            {
                // Each TargetLink is cast to a browsable; a link of another type throws
                // InvalidCastException.
                scopeBrowsables.Add((IBrowsable)scope.TargetLink);
            }

            // The provider decides whether at least one of the collected targets is online. An
            // empty list is passed to it unchanged.
            return m_SplUiProvider.IsAnyTargetOnline(scopeBrowsables);
        }

        #region internal Methods

        /// <summary>
        /// Gets the ruleset browsables for the selected objects.
        /// </summary>
        /// <param name="commandObjects">Collection of workflow objects.</param>
        /// <param name="workingContext">reference to a working context.</param>
        /// <returns>Collection of ruleset browsables.</returns>
        internal List<IBrowsable> GetRulesetCollection(IList commandObjects, IWorkingContext workingContext)
        {
            List<IBrowsable> ruleSetBrowsableCollection = new List<IBrowsable>();

            // The selection is read in order. A ruleset is added and the loop continues. A
            // style-guide folder returns all of its children at once. Any other object adds its
            // owning ruleset, if there is one, and ends the method.
            foreach (IBrowsable browsable in commandObjects)
            {
                // Check the selected object is of type StyleguideFolder or is child elements.
                if (browsable.GetBrowsableType().TypeName == "Siemens.Automation.DomainModel.FolderData.StyleguideFolder" ||
                    browsable.GetBrowsableType().TypeName == "Siemens.Welrator.Testsuite.StyleguideVirtualFolder")
                {
                    // The generic browser is resolved from the working context and set to the
                    // project navigator view each time a folder is met, so children are listed as
                    // that view shows them.
                    IGenericBrowser genericBrowser = workingContext.DlcResolver.Get<IGenericBrowser>();
                    genericBrowser.InitBrowser("ProjectNavigator");
                    IBrowsableCollection childrenRuleSetFolderBrowsables = genericBrowser.GetChildren(browsable);

                    // The children are added as they come; rulesets collected before the folder
                    // stay in the list.
                    ruleSetBrowsableCollection.AddRange(childrenRuleSetFolderBrowsables.Cast<IBrowsable>());
                    return ruleSetBrowsableCollection;
                }
                else
                // Check whether the browsable is of the type ruleset else get the ruleset to the corresponding browsable object.
                if (browsable.GetBrowsableType().TypeName == "Styleguide.Browsable.Ruleset")
                {
                    ruleSetBrowsableCollection.Add(browsable);
                }
                else
                {
                    // For any other object the ruleset that contains it is looked up, and nothing
                    // is added if there is none. The lookup runs a second time to add its result.
                    var ruleSetBrowsable = RulesetBrowsableUtility.GetRulesetBrowsable(browsable);
                    if (ruleSetBrowsable != null)
                    {
                        ruleSetBrowsableCollection.Add(RulesetBrowsableUtility.GetRulesetBrowsable(browsable));
                    }

                    // Returns after this first non-ruleset object, so later entries in the
                    // selection are not examined.
                    return ruleSetBrowsableCollection;
                }
            }

            return ruleSetBrowsableCollection;
        }

        /// <summary>
        /// Set initial Setup for Feedback Window
        /// </summary>
        /// <param name="progress">progress of the executionng</param>
        /// <param name="progressStep">progress step variable</param>
        internal void InitialFeedBackWindowSetup(IProgress progress, ref int progressStep)
        {
            // Sets the summary text and the progress detail to the consistency-check text. The
            // caller's current step is used without being advanced, even though it is passed by
            // reference.
            var validationMessage = MultilingualTextFactory.CreateResourceBased("CheckingConsistency",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                   "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback");
            this.m_InspectorWindowLogger.SetSummeryText(validationMessage);

            var progressParameters = new UpdateParameters()
            {
                Step = progressStep,
                Text = GetResoureString("ProgressCoreText"),
                DetailedText = GetResoureString("CheckingConsistency"),
            };

            progress.Update(progressParameters);
        }

        /// <summary>
        /// Initialize FileLogger
        /// </summary>
        /// <param name="fileName">Name of the rulset</param>
        /// <param name="dlcManager">DlcManager instance</param>
        private void InitialiseFileLogProvider(string fileName, IDlcManager dlcManager)
        {
            // BrowsableName names the log after the ruleset. The handler attached here is removed
            // by CloseLogFile or LogAbortionStatus. A C# event calls a handler once per
            // subscription, so an unpaired call would run the full-file handler twice.
            this.m_FileLogger.BrowsableName = fileName;
            this.m_FileLogger.IDlcManager = dlcManager;
            this.m_FileLogger.OnLogFileFull += TestsuiteLogger_OnLogFileFull;
        }

        /// <summary>
        /// Updates the progresswindow, log the ruleset and rule caption.
        /// </summary>
        /// <param name="progressStep">progress step variable</param>
        /// <param name="rulesetName">Name of the ruleset</param>
        /// <returns>UpdateParameters instance with updated step</returns>
        private UpdateParameters PreRulesetExecution(ref int progressStep, string rulesetName)
        {
            // Increments the caller's variable through ref, and the returned parameters carry the
            // new step.
            progressStep++;

            var executionMessage = MultilingualTextFactory.CreateResourceBased("Executing", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback", rulesetName);

            // The summary text shows the Executing resource filled with the ruleset name, and the
            // progress detail below formats the same resource with string.Format.
            this.m_InspectorWindowLogger.SetSummeryText(executionMessage);

            var updateParameters = new UpdateParameters()
            {
                Step = progressStep,
                Text = this.GetResoureString("ProgressCoreText"),
                DetailedText = string.Format(this.GetResoureString("Executing"), rulesetName),
            };

            return updateParameters;
        }

        /// <summary>
        /// Gets the pre conition results based on which the execution is done or terminated.
        /// </summary>
        internal void SetPreConditionFinishedResults()
        {
            // Sets the summary to the precondition text and logs a single top-level PreCondition
            // cell with no navigator.
            var precondition = MultilingualTextFactory.CreateResourceBased("PreCondition", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback");
            this.m_InspectorWindowLogger.SetSummeryText(precondition);

            this.m_InspectorWindowLogger.FeedbackContext.Log(
                                        "FeedbackStyleguide",
                                        "PreCondition",
                                        DisplayStrategy.Message,
                                new MessageCellParameters(null, string.Empty, false));
        }

        /// <summary>
        /// Updates the summary message with respect to the relative states.
        /// </summary>
        /// <param name="message">current logged message</param>
        /// <param name="messageString">multi language string</param>
        private void UpdateMessageCell(IMessageCell message, MultiLanguageString messageString)
        {
            // The alternate message PercentageMessage takes the summary string as its only
            // core-text parameter, so the cell's text changes from rule information to the
            // percentage summary.
            NotificationUpdateParameters updateParameter = new NotificationUpdateParameters()
            {
                AlternateMessageName = "PercentageMessage",
                CoreTextParams = new object[] { messageString }
            };

            this.m_InspectorWindowLogger.FeedbackContext.ActiveMessageList.Update(
                                       message,
                                       updateParameter);
        }

        /// <summary>
        /// Logs the rule execution results to the feedback log file.
        /// </summary>
        /// <param name="scopeViolationDetails">details of the violation results</param>
        /// <param name="ruleSetLogEntry">ruleset name</param>
        /// <param name="violationPercentage">violation percentage</param>
        /// <param name="rulesetBrowsable">ruleset Browsable</param>
        private void LogRuleExecutionResults(List<ScopeViolationDetails> scopeViolationDetails, ILogEntry ruleSetLogEntry, MultilingualText violationPercentage, IBrowsable rulesetBrowsable, IBrowsable styleguideFolderBrowsable)
        {

            // The navigator is built from m_RuleBrowsable and m_RuleDo, so this must run while
            // those fields still refer to the rule whose outcomes are being written.
            var locationNavigator = LocationNavigatorUtility.GetBrowsableGridLocationNavigator(rulesetBrowsable, "Name", this.m_RuleBrowsable?.ToString(), m_RuleDo.Name, this.m_RuleBrowsable);

            // The rule entry's text is the rule name, a space and the summary text. On cancel the
            // summary is empty, so only the name and a trailing space are written.
            this.m_RuleLogEntry = this.m_FileLogger.Log(ruleSetLogEntry, NotificationType.Info, this.m_RuleDo.Name + " " + violationPercentage, null, locationNavigator);

            var message = MultilingualTextFactory.CreateResourceBased("ElementsWithViolation", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback");
            // Both grouping entries are written under every rule, even when one of the groups
            // stays empty.
            this.m_ElementsWithViolationLogEntry = this.m_FileLogger.Log(this.m_RuleLogEntry, NotificationType.Info, message, null, GetLocationNavigator(styleguideFolderBrowsable, GetResoureString("ElementsWithViolation"), "Application.EditObject"));
            
            message = MultilingualTextFactory.CreateResourceBased("ElementsWithoutViolation", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback");
            this.m_ElementsWithOutViolationLogEntry = this.m_FileLogger.Log(this.m_RuleLogEntry, NotificationType.Info, message, null, GetLocationNavigator(styleguideFolderBrowsable, GetResoureString("ElementsWithoutViolation"), "Application.EditObject"));

            // Buffered outcomes are written in the order the members ran, each under the group
            // that matches its state. Outcomes with any other state are not written.
            foreach (ScopeViolationDetails scopeViolationDetail in scopeViolationDetails)
            {
                if (scopeViolationDetail.ExecutionState == Status.Success)
                {
                    this.m_FileLogger.Log(this.m_ElementsWithOutViolationLogEntry,
                                          scopeViolationDetail.Type,
                                          scopeViolationDetail.Message, null, scopeViolationDetail.Location);
                }
                else if (scopeViolationDetail.ExecutionState == Status.Failure)
                {
                    this.m_FileLogger.Log(this.m_ElementsWithViolationLogEntry,
                                          scopeViolationDetail.Type,
                                          scopeViolationDetail.Message, null, scopeViolationDetail.Location);
                }
            }
        }

        /// <summary>
        /// Logs the execution aborted states to Feedback Window and Log file.
        /// </summary>
        private void LogAbortionStatus()
        {
            // The counts in the aborted message are the feedback provider's totals for the whole
            // run, not for the current ruleset.
            MultilingualText abortedMessage = MultilingualTextFactory.CreateResourceBased("ExecutionAborted", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback", this.m_InspectorWindowLogger.ErrorCount.ToString(), this.m_InspectorWindowLogger.WarningCount.ToString());
            this.m_InspectorWindowLogger.SetSummeryText(abortedMessage);

            this.m_InspectorWindowLogger.FeedbackContext.Log(
                                                          "FeedbackStyleguide",
                                                          "ExecutionAborted",
                                                          DisplayStrategy.Message,
                                                        new MessageCellParameters(null, string.Empty, false,
this.m_InspectorWindowLogger.ErrorCount, this.m_InspectorWindowLogger.WarningCount));

            MultilingualText message = MultilingualTextFactory.CreateResourceBased("ExecutionAborted", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback");
            // An error-level entry at the log root, followed by closing the file and detaching the
            // full-file handler, so this entry is the last one in the log.
            this.m_FileLogger.Log(null, NotificationType.Error, message, null, null);
            this.m_FileLogger.Close();
            this.m_FileLogger.OnLogFileFull -= TestsuiteLogger_OnLogFileFull;
        }

        /// <summary>
        /// Close the Log File
        /// </summary>
        private void CloseLogFile()
        {
            if (this.m_FileLogger != null)
            {
                // Worked example: with a baseline of 3 and a provider total of 7, the finished
                // message reports 4. The baseline then becomes 7, so the next ruleset counts from
                // there.
                this.m_ActualErrorCount = this.m_InspectorWindowLogger.ErrorCount - this.m_ActualErrorCount;
                this.m_ActualWarningCount = this.m_InspectorWindowLogger.WarningCount - this.m_ActualWarningCount;

                MultilingualText message = MultilingualTextFactory.CreateResourceBased("ExecutionFinished", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback", this.m_ActualErrorCount.ToString(), this.m_ActualWarningCount.ToString());

                // The finished message is written at Debug level at the log root before the file
                // is closed.
                this.m_FileLogger.Log(null, NotificationType.Debug, message, null, null);
                this.m_FileLogger.Close();

                this.m_FileLogger.OnLogFileFull -= TestsuiteLogger_OnLogFileFull;
                // Moves the baselines forward to the current totals for the next ruleset's delta.
                this.m_ActualErrorCount = this.m_InspectorWindowLogger.ErrorCount;
                this.m_ActualWarningCount = this.m_InspectorWindowLogger.WarningCount;
            }
        }

        /// <summary>
        /// Logs the execution finished states to Feedback Window.
        /// </summary>
        internal void LogExecutionFinishedResults()
        {
            // Totals for the whole run, unlike the per-ruleset numbers that CloseLogFile writes
            // into each log.
            var precondition = MultilingualTextFactory.CreateResourceBased("ExecutionFinished", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback", this.m_InspectorWindowLogger.ErrorCount.ToString(), this.m_InspectorWindowLogger.WarningCount.ToString());
            this.m_InspectorWindowLogger.SetSummeryText(precondition);

            this.m_InspectorWindowLogger.FeedbackContext.Log(
                                                         "FeedbackStyleguide",
                                                         "ExecutionFinished",
                                                         DisplayStrategy.Message,
                                                       new MessageCellParameters(null, string.Empty, false,
this.m_InspectorWindowLogger.ErrorCount, this.m_InspectorWindowLogger.WarningCount));
        }

        /// <summary>
        /// Initial setup to Root styleguide folder.
        /// </summary>
        internal void SetupRootStyleguideMessageCell(IBrowsable styleguideBrowsable)
        {
            // Must run before ValidateRuleSets or ExecuteRuleSet so that ruleset cells have a
            // parent. The root cell navigates to the style-guide folder editor.
            var styleGuideFolder = MultilingualTextFactory.CreateResourceBased("Styleguide", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback");

            // Get top root Message cell.
            this.m_StyleguideRootCell = this.m_InspectorWindowLogger.FeedbackContext.Log(
                                        "FeedbackStyleguide",
                                        "RootStyleguide",
                                        DisplayStrategy.Message,
                                new MessageCellParameters(GetLocationNavigator(styleguideBrowsable, styleGuideFolder, "Application.EditObject")));
        }

        /// <summary>
        /// Get LocationNavigator to commandId and selectedBrowsable and selectedMultilingualText
        /// </summary>
        /// <param name="commandId">commandId to navigated on click</param>
        /// <param name="selectedBrowsable">Browsable to be navigated on click.</param>
        /// <param name="selectedMultilingualText">multilinguel text instance</param>
        /// <returns>locationNavigator instance</returns>
        private ILocationNavigator GetLocationNavigator(IBrowsable selectedBrowsable, MultilingualText selectedMultilingualText, string commandId = "Application.EditObject")
        {
            // Passes null as the third argument, and by default navigation opens the editor of the
            // given browsable.
            return LocationNavigatorUtility.GetLocationNavigator(selectedBrowsable, commandId, null, selectedMultilingualText);
        }


        /// <summary>
        /// Gets the beginprogress parameters
        /// </summary>
        /// <param name="stepCount">total number of steps need to be completed</param>
        /// <param name="canCancel">Cancel state</param>
        /// <returns>BeginProgressParameters instance with updated step</returns>
        internal BeginProgressParameters GetBeginProgressParameters(int stepCount, bool canCancel)
        {
            // Determined progress with the given step count. The step value is advanced once per
            // ruleset and once per rule by PreRulesetExecution, so the count should leave room for
            // those steps.
            return new BeginProgressParameters
            {
                Cancelable = canCancel,
                ProgressType = ProgressType.Determined,
                Steps = stepCount,
                Text = GetResoureString("ProgressCoreText"),
                Caption = GetResoureString("ProgressHeaderText"),
                DetailedText = GetResoureString("CheckingConsistency"),
            };
        }


        /// <summary>
        /// Gets the navigation locations using rule type
        /// </summary>
        /// <param name="targetPath">Target path</param>
        /// <param name="ruleType">Rule Type MetaData rule or others</param>
        /// <param name="target">Target object</param>
        /// <param name="propertyName">Property name of the rule</param>
        private ILocationNavigator GetRuleTypeLocationNavigator(string targetPath, string ruleType, IBrowsable target, string propertyName)
        {
            ILocationNavigator locationNavigator;
            // Only the type "MetaDataRule" navigates to the violated property. Every other rule
            // type navigates to the member itself, labeled with the target path.
            if (ruleType == "MetaDataRule")
            {
                locationNavigator = LocationNavigatorUtility.GetPropertyLocationNavigator(targetPath,target,propertyName,m_SplUiProvider);
            }
            else
            {
                locationNavigator = GetLocationNavigator(target, targetPath, "Application.GotoNavigation");
            }

            return locationNavigator;
        }

        /// <summary>
        /// Gives the multilanguagestring of error message using resultDictionary 
        /// </summary>
        /// <param name="resultDictionary">dictionary with error data and error code</param>
        /// <returns>multi language messages</returns>
        private MultilingualText GetLogErrorMessage(IDictionary<string, object> resultDictionary)
        {
            // The casts throw InvalidCastException if the result holds other types. This follows
            // the same steps as GetFeedbackErrorMessage but produces MultilingualText for the log
            // file instead of a MultiLanguageString for the feedback window.
            ErrorData errorData = (ErrorData)resultDictionary["ErrorData"];
            ExecutionErrorCode errorCode = (ExecutionErrorCode)resultDictionary["ErrorCode"];

            List<MultilingualText> messageData = m_Executionhelper.GetErrorDescriptionDataForLog(errorData.RuleAttributes, errorData.ObjectSelector,errorData.Property);

            return m_ErrorMesageUtility.GetLogErrorMessage(errorCode, messageData);
        }

        /// <summary>
        /// Gives the multilanguagestring of error message using resultDictionary 
        /// </summary>
        /// <param name="resultDictionary">dictionary with error data  and error code.</param>
        /// <returns>multi language message</returns>
        private MultiLanguageString GetFeedbackErrorMessage(IDictionary<string, object> resultDictionary)
        {
            // Same parsing as GetLogErrorMessage, with the feedback variants of the description
            // data and message.
            ErrorData errorData = (ErrorData)resultDictionary["ErrorData"];
            ExecutionErrorCode errorCode = (ExecutionErrorCode)resultDictionary["ErrorCode"];

            List<MultiLanguageString> messageData = m_Executionhelper.GetErrorDescriptionDataForFeedback(errorData.RuleAttributes, errorData.ObjectSelector,errorData.Property);

            return m_ErrorMesageUtility.GetFeedbackErrorMessage(errorCode, messageData);
        }

        /// <summary>
        /// Get Resource String
        /// </summary>
        /// <param name="resourceText">Resource Text</param>
        /// <returns>resource text</returns>
        internal string GetResoureString(string resourceText)
        {
            // Reads a RulesetFeedback resource and renders it with the invariant culture. These
            // strings serve as progress texts and as format strings, where {0}-style placeholders
            // are filled by string.Format.
            return new MultiLanguageString(resourceText, "Siemens.Welrator.Testsuite.Styleguide.Common.dll", "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback", null).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// sgets the perecentage value
        /// </summary>
        /// <param name="violatedElementsCount">number of violats</param>
        /// <param name="validatedElementsCount">total number of available execution</param>
        /// <returns>percentage violation</returns>
        private float CalculateViolationPercentage(int violatedElementsCount, int validatedElementsCount)
        {
            // Works in decimal so that rounding to two places is exact before the value is
            // converted to float. For example, 2 of 3 gives 66.67.
            decimal percentageResult = 0;
            decimal violationsAvailable = validatedElementsCount;
            decimal violationsNumber = violatedElementsCount;

            if (validatedElementsCount != 0)
            {
                percentageResult = Math.Round((violationsNumber / violationsAvailable) * 100, 2);
            }

            return (float)percentageResult;
        }
        #endregion

        /// <summary>
        /// Log the existing message on the file log provider according to the size of the log file.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        private void TestsuiteLogger_OnLogFileFull(object sender)
        {
            // Runs when the file logger reports a full log and rewrites the open header chain into
            // the new file. Casting the sender throws InvalidCastException unless it is a
            // TestsuiteLogger.
            Stack<KeyValuePair<string, ILocationNavigator>> messageStack = new Stack<KeyValuePair<string, ILocationNavigator>>();
            TestsuiteLogger fileLogger = (TestsuiteLogger)sender;

            // Walks from the last logged entry up through its parents to the root, pushing each
            // entry's text in the current UI culture along with its navigator.
            for (IMessageCell item = fileLogger.LastLoggedEntry; item != null; item = item.ParentMessage)
            {
                messageStack.Push(new KeyValuePair<string, ILocationNavigator>(item.Text.ToString(CultureInfo.CurrentUICulture), item.LocationNavigator));
            }

            // A stack pushed from the last entry upward pops the root first, so the header chain
            // is recreated top-down in the new file. Below a root-level entry, the ruleset and rule
            // levels must exist; Pop on an empty Stack throws InvalidOperationException.
            KeyValuePair<string, ILocationNavigator> header = messageStack.Pop();
            // The root header is rewritten with no parent, as at the start of a ruleset.
            ILogEntry rootStyleguideLogEntry = fileLogger.Log(null, NotificationType.Info, header.Key, null, header.Value);
            // A root-level entry, such as the execution finished message, stands alone.
            if (messageStack.Count < 1)
            {
                return;
            }

            header = messageStack.Pop();
            // Reassigned so that rule entries written later by LogRuleExecutionResults land inside
            // the new file.
            this.m_RuleSetLogEntry = fileLogger.Log(rootStyleguideLogEntry, NotificationType.Info, header.Key, null, header.Value);

            header = messageStack.Pop();
            // The rule header is reassigned for the same reason; the grouping entries below attach
            // to it.
            this.m_RuleLogEntry = fileLogger.Log(this.m_RuleSetLogEntry, NotificationType.Info, header.Key, null, header.Value);

            // return if the no scope message is still under rule.
            if (messageStack.Count < 1)
            {
                return;
            }

            // The fourth level is the grouping entry under the rule, or a root-level message that
            // ends the chain.
            header = messageStack.Pop();
            MultilingualText message;

            // Avoid logging the Execution Finished message cell.
            if (header.Key.EndsWith(FeedbackStyleguide.ExecutionFinished))
            {
                return;
            }

            // Log "Elements with Violation status" message cell.
            message = MultilingualTextFactory.CreateResourceBased("ElementsWithViolation", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback");
            // Both grouping entries reuse the navigator of the fourth-level entry, and the fields
            // are reassigned so that buffered outcomes go into the new file.
            this.m_ElementsWithViolationLogEntry = fileLogger.Log(this.m_RuleLogEntry, NotificationType.Info, message, null, header.Value);

            // Log "ElementsWithoutViolation" message cell.
            message = MultilingualTextFactory.CreateResourceBased("ElementsWithoutViolation", "Siemens.Welrator.Testsuite.Styleguide.Common.dll",
                    "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback");
            this.m_ElementsWithOutViolationLogEntry = fileLogger.Log(this.m_RuleLogEntry, NotificationType.Info, message, null, header.Value);
        }

     
        #region Rulset Scope Object

        /// <summary>
        /// Event handler for the workflow step executed event.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void RunRulesetWorkflow_StepExecuted(object sender, WfStepResultEventArg e)
        {
            // Raised by the workflow that ExecuteRuleSet subscribed to. It reads m_RuleDo,
            // m_Target, the two group cells and the outcome buffer that ExecuteRuleSet set for the
            // current rule and member.
            IWorkflowResult workflowResult = e.WorkflowResult;
            IDictionary<string, object> executionResults = workflowResult.Result.As<IDictionary<string, object>>();
            ILocationNavigator memberLocationNavigator;
            // The navigator label joins path and name with " - ", for example a folder path, then
            // " - ", then a member name.
            string navigationText = executionResults["TargetPath"].ToString() + " - " + executionResults["TargetName"].ToString();
            // Tag-table selectors navigate through a UI object looked up by MemberId and open its
            // editor. Other selectors select the MemberId row of the target's grid through the
            // Name column.
            if((m_RuleDo.Attributes["ObjectSelector"] == "PLCTagTable_Constants")||
               (m_RuleDo.Attributes["ObjectSelector"] == "PLCTagTable_Tags") )
            {

                memberLocationNavigator = LocationNavigatorUtility.GetLocationNavigator(this.m_SplUiProvider.GetTiaUiObject(m_Target, executionResults["MemberId"].ToString(), m_RuleDo.Attributes["ObjectSelector"]).BrowsableObject, "Application.EditObject", null, navigationText);
            }
            else
            {
                 memberLocationNavigator = LocationNavigatorUtility.GetGridLocationNavigator(m_Target, navigationText, executionResults["MemberId"].ToString(), "Name");
            }
            NotificationType msgType;
            string msgId;
            // Check whether the current rule type is Error or warning
            if (this.m_RuleDo.Attributes["Category"] == "Error")
            {
                // Same category rule as in ExecuteRuleSet: "Error" maps to error, and anything
                // else maps to warning.
                msgType = NotificationType.Error;
                msgId = "ErrorExecutionResult";
            }
            else
            {
                msgType = NotificationType.Warning;
                msgId = "WarningExecutionResult";
            }

            // Check whether the execution is sucess or violation
            if (workflowResult.Status == Status.Failure)
            {
                // These counters are shared with ExecuteRuleSet, so step results enter the same
                // rule summary and percentage.
                this.m_ViolatedElementsCount++;
                this.m_ValidatedElementsCount++;

                this.m_InspectorWindowLogger.FeedbackContext.Log("FeedbackStyleguide",
                                                                        msgId,
                                                                        DisplayStrategy.Message,
                                                                        new MessageCellParameters(memberLocationNavigator, string.Empty, false,
                                                                                                  executionResults["TargetName"], GetFeedbackErrorMessage(executionResults)),
                                                                        null,
                                                                        this.m_ElementsWithViolationCell);

                // The buffered failure entry uses the log-file text and the navigator built above,
                // and LogRuleExecutionResults writes it into the violation group.
                this.m_scopeViolationDetails.Add(new ScopeViolationDetails
                {
                    ExecutionState = Status.Failure,
                    Type = msgType,
                    Message = MultilingualTextFactory.CreateResourceBased("LogFileErrorExecutionResult", "Siemens.Welrator.Testsuite.Styleguide.Common.dll", "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback", executionResults["TargetPath"].ToString(),
                                                  executionResults["TargetName"].ToString(), GetLogErrorMessage(executionResults)),
                    Location = memberLocationNavigator
                });
            }
            else if (workflowResult.Status == Status.Success)
            {
                this.m_ValidatedElementsCount++;

                // Unlike the success message in ExecuteRuleSet, this one passes both TargetPath
                // and TargetName as parameters, together with the member-level navigator.
                this.m_InspectorWindowLogger.FeedbackContext.Log("FeedbackStyleguide",
                                                                        "SuccessfulExecution",
                                                                        DisplayStrategy.Message,
                                                                        new MessageCellParameters(memberLocationNavigator, string.Empty, false, executionResults["TargetPath"], executionResults["TargetName"]),
                                                                        null,
                                                                        this.m_ElementsWithOutViolationCell);

                // LogFileSuccessfulMemberExecution takes both path and name, and the log entry
                // reuses the navigator from the feedback cell.
                this.m_scopeViolationDetails.Add(new ScopeViolationDetails
                {
                    ExecutionState = Status.Success,
                    Type = NotificationType.Info,
                    Message = MultilingualTextFactory.CreateResourceBased("LogFileSuccessfulMemberExecution", "Siemens.Welrator.Testsuite.Styleguide.Common.dll", "Siemens.Welrator.Testsuite.Styleguide.Common.RulesetFeedback", executionResults["TargetPath"].ToString(),
                                                  executionResults["TargetName"].ToString()),
                    Location = memberLocationNavigator
                });
            }
        }
        #endregion
    }
}
