/*
 * Publishes the parser error messages of an IPLLogic to a feedback context, either under a test
 * case message cell for the test result view or into the syntax message list. One lazily created
 * instance serves all callers and holds no state; PushErrorMessages wraps the logic in a
 * TreeResult and picks the path by PublishContext. Both paths log each error with the Activate
 * display strategy, attach a navigator built from the test case browsable and the error node, and
 * mark that node with the WrongXMLLayout error class. The syntax path first initialises the active
 * message list and may add a folder-path message.
 */
using System;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Parser;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Logbook;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;


namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement {

    public sealed class PublishResult {

        #region Singleton Implementation

        /// <summary>
        ///   Returns the singleton instance of this class.
        /// </summary>
        public static PublishResult GetInstance {
            get {
                return m_Instance.Value;
            }
        }

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the instance once, on first access, even when
        /// several threads ask for it at the same time.
        /// </summary>
        static readonly Lazy<PublishResult> m_Instance = new Lazy<PublishResult>(() => new PublishResult());


        /// <summary>
        /// Prevent this class from instantiation.
        /// </summary>
        PublishResult() {
        }

        #endregion

        #region Public interface

        public void PushErrorMessages(IPLLogic plLogic, PublishContext pushToTab, IMessageCell parentMessageCell = null, IFeedbackContext feedbackContext = null) {
            if (plLogic == null) {
                throw new ArgumentNullException("plLogic");
            }
            // The tree result is built before the switch, so it is created even for a context that
            // neither case handles; that context then publishes nothing.
            TreeResult treeResult = new TreeResult(plLogic);
            switch (pushToTab) {
                case PublishContext.Testresult:
                    CreateTestResultFeedbackService(treeResult, parentMessageCell, feedbackContext);
                    break;

                case PublishContext.Syntax:
                    CreateSyntaxFeedbackService(plLogic, treeResult);
                    break;                
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// The feedback context is required here, while the parent cell may be null; no navigator
        /// is passed, so AddTo creates one for each error.
        /// </summary>
        static void CreateTestResultFeedbackService(ITreeResult treeResult, IMessageCell testcaseMessageCell, IFeedbackContext feedbackContext) {
            if (feedbackContext == null) {
                throw new ArgumentNullException("feedbackContext");
            }
            var errors = treeResult.ParserResult.ErrorMessages;
            if (errors.Count <= 0) {
                return;
            }
            foreach (var error in errors) {
                AddTo(treeResult.TestcaseBrowsable, error, feedbackContext, null, testcaseMessageCell);
            }
        }

        static void CreateSyntaxFeedbackService(IPLLogic plLogic, ITreeResult treeResult) {
            // The syntax path uses the logic's own feedback context and needs plLogic to be an
            // ISystemTestLogic; any other implementation throws InvalidCastException.
            var feedbackService = ((ISystemTestLogic)plLogic).FeedbackContext;
            // The active message list is initialised before anything is logged, so the folder
            // message and the errors below all go into it.
            feedbackService.InitActiveMessageList();
            var errors = treeResult.ParserResult.ErrorMessages;
            // The folder check runs before the error count test, so its message can appear even
            // when the parser found no errors.
            DisplayDefaultFileInvalidMessageIfRequired(treeResult.TestcaseBrowsable, feedbackService);
            if (errors.Count <= 0) {
                return;
            }
            foreach (var error in errors) {
                AddTo(treeResult.TestcaseBrowsable, error, feedbackService);
            }
        }

        static void AddTo(IBrowsable testcaseBrowsable, ErrorMessage errorMessage, IFeedbackContext feedbackContext, ILocationNavigator locationNavigator = null, IMessageCell parentCell = null) {

            if (errorMessage == null) {
                throw new ArgumentNullException("errorMessage");
            }
            if (feedbackContext == null) {
                throw new ArgumentNullException("feedbackContext");
            }

            // Neither caller passes a navigator, so one is created for each error and also stored
            // on the error message.
            if (locationNavigator == null) {
                locationNavigator = errorMessage.LocationNavigator = new ErrorLocationNavigator(testcaseBrowsable, errorMessage.ErrorNode);
            }
            // The error node is marked only after the message is logged; it must be a PLINode, or
            // the cast throws.
            AddTo(errorMessage, feedbackContext, DisplayStrategy.Activate, locationNavigator, parentCell);
            ((PLINode)errorMessage.ErrorNode).AddErrorClass(PLIErrorClass.WrongXMLLayout);
        }

        /// <summary>
        /// Logs under the SystemTest feedback category with the message id as key. The navigator
        /// and the additional text travel in MessageCellParameters, and parentCell, when given, is
        /// passed as the parent cell.
        /// </summary>
        static void AddTo(ErrorMessage errorMessage, IFeedbackContext feedbackContext, DisplayStrategy overrideStrategy, ILocationNavigator locationNavigator, IMessageCell parentCell = null) {
            if (locationNavigator == null) {
                throw new ArgumentNullException("locationNavigator");
            }
            feedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", errorMessage.MessageId, overrideStrategy, new MessageCellParameters(locationNavigator, errorMessage.AdditionalText), null, parentCell);
        }

        /// <summary>
        /// If the first execution scope's target folder path is not valid, displays the folder path invalid message on the feedback window.
        /// </summary>
        /// <param name = "testcaseBrowsable">testcaseBrowsable</param>
        /// <param name = "feedbackContext">The message list of the feedback context on which to add the message.</param>
        static void DisplayDefaultFileInvalidMessageIfRequired(IBrowsable testcaseBrowsable, IFeedbackContext feedbackContext) {
            // A missing testcase service, a missing execution scope or an empty scope list all
            // yield null and skip the message; only the first scope is checked.
            var testScopeDO = testcaseBrowsable.GetService<ISystemTestcaseDO>()?.ExecutionScope?.FirstOrDefault();
            if (testScopeDO != null && !testScopeDO.IsTargetFolderPathValid) {
                feedbackContext.Log("Testsuite.SystemTest.FeedbackMessage", "SyntaxWindowFolderPathInvalidMessage", DisplayStrategy.Activate);
            }
        }

        #endregion
    }
}
