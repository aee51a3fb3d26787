using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency
{
    /// <summary>
    ///  Logs testcase execution in testcase result window
    /// </summary>
    internal class TestResultLogger
    {
        internal bool IsAssertFailed { get; private set; }

        private readonly ITestsuiteFeedbackProvider m_TestResultTab;

        private readonly string m_ResourceAssemblyName;
        private readonly string m_ResourceLocation;



        /// <summary>
        /// An instance of ITestsuiteFeedbackProvider
        /// </summary>
        /// <param name="testResultTab">contains an instance of ITestsuiteFeedbackProvider</param>
        internal TestResultLogger(ITestsuiteFeedbackProvider testResultTab)
        {
            if (testResultTab == null)
            {
                throw new ArgumentNullException("testResultTab");
            }
            m_TestResultTab = testResultTab;

            // Resource texts are looked up by the manifest module name of the assembly that holds
            // FeedbackWindow and by its full type name, so keys such as
            // "Testcase_Execution_InProgress" must be in that type's resources.
            m_ResourceAssemblyName = typeof(FeedbackWindow).Assembly.ManifestModule.Name;
            m_ResourceLocation = typeof(FeedbackWindow).ToString();
        }



        /// <summary>
        ///  Publish the messages after test execution completed
        /// </summary>
        /// <param name="folderBrowsable">browsable for the application test folder</param>
        /// <returns>a message cell instance containing test execution results for Application testsuite folder</returns>
        internal IMessageCell PublishApplicationTestMessageCell(IBrowsable folderBrowsable)
        {
            // The summary is set to in-progress before the folder cell is created, so the window
            // shows the run as active while the folder results are built.
            MultilingualText message = MultilingualTextFactory.CreateResourceBased("Testcase_Execution_InProgress", m_ResourceAssemblyName, m_ResourceLocation);
            m_TestResultTab.SetSummeryText(message);
            return Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement.PublishResult.PublishApplicationTestMessageCell(m_TestResultTab, folderBrowsable);
        }

        /// <summary>
        /// Publish the messages after test case is executed
        /// </summary>
        /// <param name="folderMessageCell">message cell contains details about messages for folder of application testsuites</param>
        /// <param name="testcaseBrowsable">browsable for testcase that is executed</param>
        /// <param name="scopedPlcName">scoped plc name</param>
        /// <returns>a message cell instance containing test execution results for testcase. null if publish message cell fail </returns>
        internal IMessageCell PublishTestcaseMessageCell(IMessageCell folderMessageCell, IBrowsable testcaseBrowsable, string scopedPlcName)
        {
            MultilingualText progressText = MultilingualTextFactory.CreateResourceBased("Testcase_Execution_InProgress", m_ResourceAssemblyName, m_ResourceLocation);
            m_TestResultTab.SetSummeryText(progressText);

            var testcaseName = testcaseBrowsable.GetService<IDomainObject>().Name;
            // The label adds the scoped PLC name after a colon, for example "Test1: PLC_1", so
            // runs of the same testcase against different PLCs can be told apart.
            var testcaseLocation = LocationNavigatorUtility.GetLocationNavigator(testcaseBrowsable,
                "Application.EditObject", null, (MultilingualText)(testcaseName + ": " + scopedPlcName));

            // An empty string is passed as the single message parameter of "Text_MessageCell"; the
            // location navigator carries the visible label.
            return m_TestResultTab.LogMessage("Text_MessageCell", testcaseLocation, folderMessageCell, string.Empty);
        }

        /// <summary>
        /// Publish the messages after test case is executed
        /// </summary>
        /// <param name="folderMessageCell">message cell contains details about messages for folder of application testsuites</param>
        /// <param name="testcaseBrowsable">browsable for testcase that is executed</param>
        /// <returns>a message cell instance containing test execution results for testcase. null if publish message cell fail </returns>
        internal IMessageCell PublishTestcaseMessageCell(IMessageCell folderMessageCell, IBrowsable testcaseBrowsable)
        {
            MultilingualText progressText = MultilingualTextFactory.CreateResourceBased("Testcase_Execution_InProgress", m_ResourceAssemblyName, m_ResourceLocation);
            m_TestResultTab.SetSummeryText(progressText);

            var testcaseName = testcaseBrowsable.GetService<IDomainObject>().Name;
            // Same as the overload above, except the label is the testcase name alone.
            var testcaseLocation = LocationNavigatorUtility.GetLocationNavigator(testcaseBrowsable, "Application.EditObject", null, (MultilingualText)testcaseName);

            return m_TestResultTab.LogMessage("Text_MessageCell", testcaseLocation, folderMessageCell, string.Empty);
        }



        /// <summary>
        /// Publish the step result message into the feedback manager
        /// </summary>
        /// <param name="parentCell">the parent cell of the step message</param>
        /// <param name="testcase">the testcase browsable of the testcase whose results are going to be published</param>
        /// <param name="stepNode">the text node of the step</param>
        /// <param name="pendingAssertMessagesToPublish">the assert messages which are waiting to be published</param>
        /// <param name="stepExecutionResult">the result of the execution of the step</param>
        internal void LogAssertResultsInTestResultWindow(IMessageCell parentCell, IBrowsable testcase, PLINode stepNode, List<AssertResult> pendingAssertMessagesToPublish, StepExecutionResult stepExecutionResult)
        {
            // The summary is reset for every step, so it keeps showing in-progress until a final
            // result replaces it.
            SetSummaryText();

            var executionUtility = new ExecutionUtility();
            ErrorLocationNavigator locationNavigator = new ErrorLocationNavigator(
                testcase, stepNode, (MultiLanguageString)stepNode.Text);
            var stepstatus = executionUtility.GetStepStatusMlString(stepExecutionResult);
            // A step skipped because its IF condition was false is logged as a warning. Every
            // other step result, pass or fail, uses the plain text cell.
            var stepResultCell = m_TestResultTab.LogMessage(
                stepExecutionResult.ConditionalExecStatus ==
                ConditionalExecutionStatus.NotExecutedDueToFalseIfCondition ? "Warning_Text_MessageCell" : "Text_MessageCell", locationNavigator, parentCell,stepstatus);
            //Print all all asserts of the current step in the order in which they are passed
            foreach (AssertResult result in pendingAssertMessagesToPublish)
            {
                // Parameters are ordered as actual value, then each expected value, then the
                // assert type. For a range check with minimum 0 and maximum 10 this gives {actual,
                // 0, 10, like}. The message text placeholders rely on this order.
                var paramList = new List<object> { result.ActualValue };
                // AddRange flattens the expected values, so a two-value range yields two separate
                // parameters instead of one array.
                paramList.AddRange(result.ExpectedValue);
                paramList.Add(result.AssertType);
                // Each assert is logged as a child of its step's result cell, never of the
                // testcase cell.
                m_TestResultTab.LogMessage(result.FeedbackMessageId, result.LocationNavigator, stepResultCell, paramList.ToArray());
            }
        }

        /// <summary>
        /// Sets the text in  the summary cell of the feedback manager to indicate the test execution in progress
        /// </summary>
        internal void SetSummaryText()
        {
            MultilingualText progressText = MultilingualTextFactory.CreateResourceBased("Testcase_Execution_InProgress", m_ResourceAssemblyName, m_ResourceLocation);
            m_TestResultTab.SetSummeryText(progressText);
        }

        /// <summary>
        /// Publish the message when the abort button is clicked
        /// <remarks>This is a dedicated feedback for the Application Testsuite browsable</remarks>
        /// </summary>
        /// <param name="singleExecution">true if the test case or machine execution is still pending</param>
        internal void PublishAbortMessage(bool singleExecution = true)
        {
            // When singleExecution is false, nothing is written: neither the summary nor the error
            // cell.
            if (singleExecution == false)
            {
                return;
            }

            MultilingualText progressText = MultilingualTextFactory.CreateResourceBased("Testcase_Execution_Aborted", m_ResourceAssemblyName, m_ResourceLocation);
            m_TestResultTab.SetSummeryText(progressText);
            // The abort error is logged with no location navigator and no parent cell, so it
            // appears at the top level of the window.
            m_TestResultTab.LogMessage("Error_Text_MessageCell", null, null, new MultiLanguageString("Testcase_Execution_Aborted", typeof(FeedbackWindow)));
        }
    }
}
