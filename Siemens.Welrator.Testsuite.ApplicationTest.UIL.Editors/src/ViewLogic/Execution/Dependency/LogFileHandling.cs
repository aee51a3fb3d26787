/*
 * Builds a tree of log entries for one testcase run: an application test root, a testcase entry
 * under it, one entry per executed step under the testcase, and one entry per assert result under
 * its step. The constructor creates the logger and publishes the first two levels. Each
 * UpdateLogFile call adds entries under the current parents, and PublishSummary writes a
 * root-level closing message, closes the logger and detaches from it, so it must come last. When
 * the logger raises OnLogFileFull, the handler re-logs the chain of parents of the last logged
 * entry and swaps in the new testcase and step entries, so later calls attach to the re-published
 * parents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.PersistentLogging;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.Services;
using Siemens.Welrator.Testsuite.Base.Services.Public;
using FeedbackService = Siemens.Automation.CommonServices.FeedbackService;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency
{
    /// <summary>   
    /// This class has logic for creating and updating log file entries       
    /// </summary>
    internal class LogFileHandling
    {
        /// <summary>
        /// Created in the constructor; its OnLogFileFull subscription lasts until PublishSummary
        /// runs Dispose.
        /// </summary>
        private readonly ITestsuiteLogger m_TestsuiteLogger;
        /// <summary>
        /// Parent of every step entry and of plain error messages; replaced by the file-full
        /// handler and cleared by Dispose.
        /// </summary>
        private ILogEntry m_TestcaseEntry;
        /// <summary>
        /// Parent of the assert results of the current step; after a rollover it may point at the
        /// testcase entry instead of a step.
        /// </summary>
        private ILogEntry m_StepEntry;
        private readonly IBrowsable m_TestcaseBrowsable;
        /// <summary>
        /// Read afresh from the domain object on every access, so it needs m_TestcaseBrowsable
        /// assigned first.
        /// </summary>
        private string TestcaseName
        {
            get
            {
                return m_TestcaseBrowsable.GetService<IDomainObject>().Name;
            }
        }
        /// <summary>
        /// Each access resolves the scope object's TargetLink as a browsable and asks a new utility
        /// instance for its scoped PLC name.
        /// </summary>
        private string PlcName
        {
            get
            {
                TestcaseBrowsableUtility testUtil = new TestcaseBrowsableUtility();
                IBrowsable plcImageRef = testUtil.GetScopeDO(m_TestcaseBrowsable).TargetLink as IBrowsable;
                return testUtil.GetScopedPlcName(plcImageRef);
            }
        }

        /// <summary>
        /// Module file name of the assembly holding FeedbackWindow; paired with FeedbackWindow's
        /// full type name to locate resource-based texts.
        /// </summary>
        private readonly string FeedbackResourceAssembly = typeof(FeedbackWindow).Assembly.ManifestModule.Name;

        internal LogFileHandling(IBrowsable testcaseBrowsable, IDlcManager dlcManager)
        {
            if (testcaseBrowsable == null)
                throw new ArgumentNullException("testcaseBrowsable");

            if (dlcManager == null)
                throw new ArgumentNullException("dlcManager");

            // Must precede the next line, because TestcaseName reads this field.
            m_TestcaseBrowsable = testcaseBrowsable;
            m_TestsuiteLogger = new TestsuiteLogger(TestcaseName, dlcManager);
            // Subscribed before the first entries are logged, so a file that fills during
            // construction is still handled.
            m_TestsuiteLogger.OnLogFileFull += TestsuiteLogger_OnLogFileFull;

            // For a testcase "TC1" scoped to "PLC_1", the second entry reads "TC1: PLC_1" and sits
            // under the root entry.
            ILogEntry testApplicationEntry = PublishApplicationTestEntry(m_TestsuiteLogger);
            m_TestcaseEntry = PublishTestcaseEntry(testApplicationEntry, testcaseBrowsable, TestcaseName, PlcName, m_TestsuiteLogger);
        }

        /// <summary>
        /// Publishes one step entry under the testcase entry, then one child entry per assert
        /// result; an empty step name is rejected with an ArgumentNullException naming
        /// stepLogResult.
        /// </summary>
        internal void UpdateLogFile(LogResult stepLogResult, StepExecutionResult stepExecutionResult)
        {
            // Validating the mandatory object
            if (string.IsNullOrEmpty(stepLogResult.StepName))
                throw new ArgumentNullException("stepLogResult");

            // Kept in a field rather than a local because the file-full handler may replace it
            // mid-loop; each iteration rereads it, so later asserts attach to the replacement.
            m_StepEntry = PublishStepEntry(stepLogResult, stepExecutionResult);

            //log element with step names in the log file
            foreach (AssertResult assertResult in stepLogResult.AssertResults)
            {
                MultilingualText assertResultMlText = GetMultilingualTextForAssertResult(assertResult);
                ILocationNavigator assertResultLocNavigator = assertResult.LocationNavigator;
                // Only AssertStatus.Success yields a success outcome; every other status is logged
                // as an error.
                FeedbackService.NotificationType notificationType = assertResult.AssertStatus == AssertStatus.Success
                    ? FeedbackService.NotificationType.OutcomeSuccessful
                    : FeedbackService.NotificationType.Error;

                // The text is the PLC member name, a colon, then the resource text, e.g.
                // "Motor.Speed: ...".
                m_TestsuiteLogger.Log(m_StepEntry, notificationType, assertResult.PlcMemberName + ": " + assertResultMlText, null, assertResultLocNavigator);
            }
        }

        /// <summary>
        /// Placeholder order is the actual value, then each expected value, then the assert type
        /// name; with two expected values the array is {actual, expected1, expected2, type}.
        /// </summary>
        private MultilingualText GetMultilingualTextForAssertResult(AssertResult assertResult)
        {
            List<MultilingualText> placeHolders = new List<MultilingualText>() { assertResult.ActualValue };
            placeHolders.AddRange(assertResult.ExpectedValue.Select(x => (MultilingualText)x));
            placeHolders.Add(assertResult.AssertType.ToString());

            string feedbackResources = typeof(FeedbackWindow).ToString();
            return MultilingualTextFactory.CreateResourceBased(assertResult.FeedbackMessageId, FeedbackResourceAssembly, feedbackResources, placeHolders.ToArray());
        }

        /// <summary>
        /// A null list throws ArgumentNullException and any null element throws ArgumentException
        /// before anything is logged; an empty list logs nothing.
        /// </summary>
        internal void UpdateLogFile(List<MultilingualText> logMessages)
        {
            if (logMessages == null)
                throw new ArgumentNullException("logMessages");
            if (logMessages.Contains(null))
                throw new ArgumentException("Collection has NULL entries");

            foreach (MultilingualText logMessage in logMessages)
            {
                // Each message becomes an error entry directly under the testcase entry, with no
                // navigator.
                m_TestsuiteLogger.Log(m_TestcaseEntry, FeedbackService.NotificationType.Error, logMessage, null, null);
            }
        }

        /// <summary>
        /// Logs a root-level error when aborted, otherwise a root-level information message, then
        /// ends the run.
        /// </summary>
        internal void PublishSummary(bool aborted = false)
        {
            var feedbackResources = typeof(FeedbackWindow).ToString();
            if (aborted)
            {
                var executionAborted = MultilingualTextFactory.CreateResourceBased(  
                    "Testcase_Execution_Aborted",
                    FeedbackResourceAssembly,
                    feedbackResources);
                m_TestsuiteLogger.Log(null, FeedbackService.NotificationType.Error, executionAborted, null, null);
            }
            else
            {
                var executionFinished = MultilingualTextFactory.CreateResourceBased(
                    "Information_Execution_Completed", 
                    FeedbackResourceAssembly,
                    feedbackResources);
                m_TestsuiteLogger.Log(null, FeedbackService.NotificationType.Information, executionFinished, null, null);
            }
            // The handler stays attached during the closing message above, so a rollover at that
            // point is still handled; Dispose afterwards clears both parents.
            m_TestsuiteLogger.Close();
            Dispose();
        }

        /// <summary>
        /// Publishes a message cell with navigation for the testcase
        /// </summary>
        /// <param name="testcaseBrowsable">the testcase browsable</param>
        /// <param name="testcaseName">the testcase name</param>
        /// <param name="scopedPlcName">scoped PLC name</param>
        /// <returns>returns the log entry published for the testcase</returns>
        private ILogEntry PublishTestcaseEntry(ILogEntry applicationTestEntry, IBrowsable testcaseBrowsable, string testcaseName, string scopedPlcName, ITestsuiteLogger testsuiteLogger)
        {
            // Navigator that opens the testcase in its editor, with no parameters.
            ILocationNavigator testcaseNavigator = LocationNavigatorUtility.GetLocationNavigator(
                testcaseBrowsable,
                "Application.EditObject",
                null, //ParameterDictionary
                string.Empty);

            return  testsuiteLogger.Log(applicationTestEntry, FeedbackService.NotificationType.OutcomeSuccessful,
                                                    testcaseName + ": " + scopedPlcName, null, testcaseNavigator);
        }

        private ILogEntry PublishStepEntry(LogResult stepLogResult, StepExecutionResult stepExecutionResult)
        {
            // The Goto.LineNumber parameter makes navigation jump to the step's line in the
            // testcase editor.
            ILocationNavigator stepResultNaivigator = LocationNavigatorUtility.GetLocationNavigator(
                m_TestcaseBrowsable,
                "Application.EditObject",
                new NameObjectCollection() { { "Goto.LineNumber", stepLogResult.StepLineNumber } }, //ParameterDictionary
                string.Empty);

            ExecutionUtility executionUtility = new ExecutionUtility();
            MultilingualText stepStatusMlText = executionUtility.GetStepStatusMlText(stepExecutionResult);

            // A ConditionalStepError is logged as a warning, anything else as a success outcome;
            // the text is "StepName: status".
            return m_TestsuiteLogger.Log(m_TestcaseEntry, stepExecutionResult.ConditionalExecStatus == ConditionalExecutionStatus.ConditionalStepError
                                                                                        ? FeedbackService.NotificationType.Warning
                                                                                        : FeedbackService.NotificationType.OutcomeSuccessful,
                                            stepLogResult.StepName + ": " + stepStatusMlText, null, stepResultNaivigator);
        }

        private ILogEntry PublishApplicationTestEntry(ITestsuiteLogger testsuiteLogger)
        {
            MultilingualText applicationTestMlText = MultilingualTextFactory.CreateResourceBased(
                    "ApplicationTest",
                    FeedbackResourceAssembly,
                    typeof(FeedbackWindow).ToString());

            // A null parent places this entry at the root of the log.
            return testsuiteLogger.Log(null, FeedbackService.NotificationType.OutcomeSuccessful, applicationTestMlText, null, null);
        }

        /// <summary>
        /// Method called when the log file is full, it will close the old log and start a new one.
        /// </summary>
        /// <param name="sender">Instance of the testsuite logger that invoked the event</param>
        private void TestsuiteLogger_OnLogFileFull(object sender)
        {
            // Walking from the last logged entry up through ParentMessage pushes leaf first, so
            // pops return the chain root first. Only text, rendered in the current UI culture, and
            // navigators are kept.
            Stack<KeyValuePair<string, ILocationNavigator>> NavigableMessages = new Stack<KeyValuePair<string, ILocationNavigator>>();
            TestsuiteLogger testsuiteLogger = (TestsuiteLogger)sender;
            // Collect all parent messages of the last logged entry
            IMessageCell msgCell = testsuiteLogger.LastLoggedEntry;
            while (msgCell != null)
            {
                NavigableMessages.Push(new KeyValuePair<string, ILocationNavigator>(msgCell.Text.ToString(CultureInfo.CurrentUICulture), msgCell.LocationNavigator));
                msgCell = msgCell.ParentMessage;
            }

            // A step that already passed was published in the previous log file, so it is skipped
            KeyValuePair<string, ILocationNavigator> applicationTestEntry = NavigableMessages.Pop();
            // The first pop is the top of the chain, re-logged with no parent.
            ILogEntry dependentMessageLE = testsuiteLogger.Log(null, FeedbackService.NotificationType.OutcomeSuccessful, applicationTestEntry.Key, null, applicationTestEntry.Value);

            // A root-level entry, such as the execution finished message, stands alone.
            if (NavigableMessages.Count < 1)
                return;

            KeyValuePair<string, ILocationNavigator> testcaseEntry = NavigableMessages.Pop();
            // The second pop is the testcase level, re-logged under the new root; updating the
            // field makes later steps and messages attach to it.
            m_TestcaseEntry = testsuiteLogger.Log(dependentMessageLE, FeedbackService.NotificationType.OutcomeSuccessful, testcaseEntry.Key, null, testcaseEntry.Value);

            if (NavigableMessages.Count < 1  )
                return;
            // The third level from the root is treated as the step; deeper cells, such as the
            // assert last logged, stay on the stack and are not re-published.
            KeyValuePair<string, ILocationNavigator> stepEntry = NavigableMessages.Pop();
            // A step whose status text ends with the pass status is not repeated: its further results
            // go under the testcase entry of the new log. Any other step is re-published so its
            // further results still have a parent in the new log.
            if (stepEntry.Key.EndsWith(FeedbackWindow.Status_Pass))
            {
                m_StepEntry = m_TestcaseEntry;
                return;
            }
            // Re-logged as a success outcome whatever its original type, since only its text and
            // navigator were kept.
            m_StepEntry = testsuiteLogger.Log(m_TestcaseEntry, FeedbackService.NotificationType.OutcomeSuccessful,
                                                            stepEntry.Key, null, stepEntry.Value);
        }

        /// <summary>
        /// Clears both parent entries and unsubscribes from the logger; reached only from
        /// PublishSummary.
        /// </summary>
        private void Dispose()
        {
            m_TestcaseEntry = null;
            m_StepEntry = null;
            m_TestsuiteLogger.OnLogFileFull -= TestsuiteLogger_OnLogFileFull;
        }
    }
}
