using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Parser;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Automation.Basics.Goto;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement
{
    /// <summary>
    /// Provides methods for publishing error, warning and informational messages.<br/>
    /// To get feedback push the error message from the syntax tree to the active message list (see <see cref="PublishResult.PushErrorMessages" />)
    /// and then use <see cref="FeedbackManagement.PublishResult.PublishApplicationTestMessageCell" /> to add a corresponding message cell for testcase.<br/>
    /// </summary>
    internal static class PublishResult
    {
        #region internal methods
        /// <summary>
        /// Publishes the application test message cell to TestingResult tab.<br/>  
        /// </summary>
        /// <param name="testResultTab">The test result tab.</param>
        /// <param name="applicationTestBrowsable">The application test browsable.</param>
        /// <returns>
        /// The created message cell.
        /// </returns>
        internal static IMessageCell PublishApplicationTestMessageCell(ITestsuiteFeedbackProvider testResultTab, IBrowsable applicationTestBrowsable)
        {
            // The location text is the "ApplicationTest" resource, resolved from the resources of
            // the FeedbackWindow assembly and type.
            MultilingualText applicationTestMessageCell = MultilingualTextFactory.CreateResourceBased(
                "ApplicationTest", typeof(FeedbackWindow).Assembly.ManifestModule.Name, typeof(FeedbackWindow).ToString());
            // A null browsable gives a navigator with no command objects, so no object is attached
            // to the "Application.EditObject" command.
            var applicationTestNavigator = StandardLocationNavigator.Create(
                new StandardLocationNavigatorData { CommandId = "Application.EditObject", 
                    CommandObjects = applicationTestBrowsable == null ? null : new[]{ applicationTestBrowsable },
                    CommandArguments = null, 
                    LocationText = applicationTestMessageCell });
            // The cell is logged with no parent cell and a single empty-string argument for the
            // "Text_MessageCell" resource.
            return testResultTab.LogMessage("Text_MessageCell", applicationTestNavigator, null, string.Empty);
        }
        
        /// <summary>
        /// Pushes syntax or semantic error and warning messages to 'Active Message Tab' or 'TestResult' tab
        /// based on <paramref name="pushToTab"/> parameter.<br/>
        /// This method generates syntax error or warning messages (if any) based on the result of the expression
        /// and pushes it to the corresponding tab.
        /// </summary>
        /// <param name="plLogic">PL logic.</param>
        /// <param name="pushToTab">Tab to which message should be pushed.</param>
        /// <param name="parentMessageCell">Parent message cell.</param>
        /// <param name="feedbackContext">Feedback Context.</param>
        /// <exception cref="System.ArgumentNullException">plLogic is null.</exception>
        internal static void PushErrorMessages(this IPLLogic plLogic, PublishContext pushToTab, IMessageCell parentMessageCell = null, IFeedbackContext feedbackContext = null)
        {
            if (plLogic == null)
            {
                throw new ArgumentNullException("plLogic");
            }
            TreeResult treeResult = new TreeResult(plLogic);
            // Any other PublishContext publishes nothing. The tree result is still built before
            // the switch.
            switch (pushToTab)
            {
                case PublishContext.ActiveMessageCellContext:
                    CreateTestResultFeedbackService(treeResult, parentMessageCell, feedbackContext);
                    break;
                case PublishContext.SyntaxResults:
                    CreateSyntaxFeedbackService(plLogic, treeResult);
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Creates the test result feedback service.
        /// </summary>
        /// <param name="treeResult">The tree result.</param>
        /// <param name="testcaseMessageCell">The testcase message cell.</param>
        /// <param name="feedbackContext">The feedback context.</param>
        private static void CreateTestResultFeedbackService(ITreeResult treeResult,
            IMessageCell testcaseMessageCell, IFeedbackContext feedbackContext)
        {
            // For ActiveMessageCellContext the optional feedbackContext is required. Without it
            // this throws before any message is logged.
            if (feedbackContext == null)
            {
                throw new ArgumentNullException("feedbackContext");
            }
            
            List<ErrorMessage> errorMessages = treeResult.ParserResult.ErrorMessages;
            
            // With no parser errors nothing is logged here, and no child cells are added under the
            // testcase cell.
            if (errorMessages.Count <= 0)
            {
                return;
            }

            foreach (ErrorMessage errorMessage in errorMessages)
            {
                // Every error becomes a child of the testcase message cell, in parser order.
                AddTo(treeResult.TestcaseBrowsable, errorMessage, feedbackContext, null, testcaseMessageCell);
            }
        }
        
        /// <summary>
        /// Creates the parsing results feedback service.
        /// </summary>
        /// <param name="plLogic">PL logic.</param>
        /// <param name="treeResult">The tree result.</param>
        private static void CreateSyntaxFeedbackService(IPLLogic plLogic, ITreeResult treeResult)
        {
            // The cast throws InvalidCastException unless plLogic is an ApplicationTestLogic,
            // because the context for syntax results comes only from that type.
            IFeedbackContext errorContext = ((ApplicationTestLogic)plLogic).FeedbackContext;
            // The message list is reset before the empty check, so a run that finds no errors
            // still removes the entries from the previous run.
            errorContext.InitActiveMessageList();
            
            List<ErrorMessage> errorMessages = treeResult.ParserResult.ErrorMessages;
            
            if (errorMessages.Count <= 0)
            {
                return;
            }
            
            foreach (ErrorMessage errorMessage in errorMessages)
            {
                AddTo(treeResult.TestcaseBrowsable, errorMessage, errorContext, null, null);
            }
        }
        #endregion internal methods
        
        #region Private Methods
        /// <summary>
        /// Adds to Parsing result.
        /// </summary>
        /// <param name="testcaseBrowsable"> testcaseBrowsable</param>
        /// <param name="errorMessage">Error message which needs to be pushed to error tab.</param>
        /// <param name="feedbackContext">The feedback context.</param>
        /// <param name="locationNavigator">The location navigator.</param>
        /// <param name="parentCell">The parent cell.</param>
        /// <exception cref="System.ArgumentNullException">
        /// errorMessage
        /// or
        /// feedbackContext
        /// </exception>
        private static void AddTo(IBrowsable testcaseBrowsable, ErrorMessage errorMessage, IFeedbackContext feedbackContext,
            ILocationNavigator locationNavigator = null, IMessageCell parentCell = null)
        {
            if (errorMessage == null)
            {
                throw new ArgumentNullException("errorMessage");
            }
            if (feedbackContext == null)
            {
                throw new ArgumentNullException("feedbackContext");
            }

            if (locationNavigator == null)
            {
                // Callers in this class always pass null, so a new navigator is built for every
                // message. It is also stored on the message, which lets the message lead back to
                // its error node in the testcase.
                locationNavigator = errorMessage.LocationNavigator = new ErrorLocationNavigator(testcaseBrowsable, errorMessage.ErrorNode, null);
            }

            // The message is shown in both the message list and the working view. After logging,
            // the error node is marked with the CheckError class.
            AddTo(errorMessage, feedbackContext, DisplayStrategy.AddToMessageList | DisplayStrategy.VisualizeInWorkingView, locationNavigator, parentCell);
            
            ((PLINode)errorMessage.ErrorNode).AddErrorClass(PLIErrorClass.CheckError);
        } // AddTo(...)

        /// <summary>
        /// Adds to Parsing result.
        /// </summary>
        /// <param name="errorMessage">Error message which needs to be pushed to error tab</param>
        /// <param name="feedbackContext">Feedback context</param>
        /// <param name="overrideStrategy">Display strategy</param>
        /// <param name="locationNavigator">Location navigator</param>
        /// <param name="parentCell">Parent cell</param>
        /// <exception cref="System.ArgumentNullException">locationNavigator</exception>
        private static void AddTo(ErrorMessage errorMessage, IFeedbackContext feedbackContext,
            DisplayStrategy overrideStrategy, ILocationNavigator locationNavigator, IMessageCell parentCell = null)
        {
            // This overload has no fallback, so each caller must supply a navigator before the
            // message is logged.
            if (locationNavigator == null)
            {
                throw new ArgumentNullException("locationNavigator");
            }

            feedbackContext.Log("Testsuite.ApplicationTest.FeedbackMessage", errorMessage.MessageId, overrideStrategy, new MessageCellParameters(locationNavigator, errorMessage.AdditionalText), null, parentCell);
        }
        #endregion Private Methods
    } // End of PublishResult
} // End of Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement
