/*
 * Checks whether a testcase may start executing: the testcase must have no parser errors, and its
 * scoped PLC must exist, be supported and be offline. HandlePrecondition runs both checks on every
 * call and returns true only if both pass, combining their statuses. Failures are published into
 * the test result view under one testcase message cell. That cell is created lazily by whichever
 * check fails first and shared with the other. A separate license check asks a component loaded
 * through the DLC manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.Base.UIL.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency
{
    /// <summary>
    /// Class to check the preconditions for starting a Testexecution
    /// </summary>
    internal class PreconditionCheck
    {
        /// <summary>
        /// Supplies the supported PLCs and their online state.
        /// </summary>
        private readonly ITargetUiDataProvider m_SplUiDataProvider;
        /// <summary>
        /// Set on each HandlePrecondition call; the private checks use it, so they rely on that
        /// call having run first.
        /// </summary>
        private ITestsuiteFeedbackProvider m_TestResultTab;
        /// <summary>
        /// Reset on each HandlePrecondition call so a run gets at most one testcase cell beneath
        /// the application test cell.
        /// </summary>
        private IMessageCell m_TestcaseMessageCell;

        /// <summary>
        /// Only updated when the scoped PLC exists, is not deleted and is supported; otherwise it
        /// keeps its previous value.
        /// </summary>
        internal bool IsOnline { get; private set; }

        internal PreconditionCheck(ITargetUiDataProvider splUiDataProvider)
        {
            // A null provider is reported as InvalidDataException, not ArgumentNullException.
            if (splUiDataProvider == null)
            {
                throw new InvalidDataException("SPL-UI Configuration not available");
            }
           
            m_SplUiDataProvider = splUiDataProvider;
        }

        /// <summary>
        /// Evaluate and publish different precondition results
        /// </summary>
        /// <param name="plLogic">The <see cref="ApplicationTestLogic"/> corresponding to opened  <see cref="PersistableApplicationTestStructure"/></param>
        /// <returns>Returns true if there is no error</returns>
        internal bool HandlePrecondition(ApplicationTestLogic plLogic, ITestsuiteFeedbackProvider testResultTab, IMessageCell applicationTestCell, ref IProgress preconditionProgress, out TestcaseExecutionStatus testcaseStatus)
        {
            if(plLogic == null)
                throw new ArgumentNullException("plLogic");
            if (testResultTab == null)
                throw new ArgumentNullException("testResultTab");
            if(applicationTestCell == null)
                throw new ArgumentNullException("applicationTestCell");

            m_TestResultTab = testResultTab;
            testcaseStatus = TestcaseExecutionStatus.None;
            // The progress text names the testcase; cancellation is checked only after this
            // update.
            preconditionProgress.Update(new UpdateParameters
            {
                Text = string.Format(Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.Editor.Progress_ConsistencyCheck_Specific, plLogic.TestcaseBrowsable.GetService<IDomainObject>().Name)
            });

            if (preconditionProgress.IsCancelRequested)
            {
                // The status is set to Aborted before the exception leaves the method.
                testcaseStatus = TestcaseExecutionStatus.Aborted;
                throw new OperationCanceledException();
            }
            m_TestcaseMessageCell = null;// Logging publishing order is based on function call so, intentionally doing Logging inside individual methods
            TestcaseExecutionStatus testcaseErrorCheckStatus;
            // Both checks run without short-circuiting, so both failures can be published, and
            // their call order sets the order of messages under the testcase cell.
            bool isTestcaseErrorFree = IsTestcaseErrorFree(plLogic, applicationTestCell, out testcaseErrorCheckStatus);
            TestcaseExecutionStatus isOfflineAndPlcValidCheckStatus;
            bool isExecutionPossible = IsPlcValidAndOffline(plLogic.TestcaseBrowsable, applicationTestCell,out isOfflineAndPlcValidCheckStatus);
            // Statuses are merged with a bitwise OR, e.g. CompileTimeError | EmptyScope when both
            // checks fail.
            testcaseStatus = testcaseErrorCheckStatus | isOfflineAndPlcValidCheckStatus;
            return isTestcaseErrorFree && isExecutionPossible;
        }

        internal bool IsTestsuiteLicenseAvailable(IDlcManager dlcManager)
        {
            if(dlcManager == null)
                throw new ArgumentNullException("dlcManager");

            //We need to pass the dlcManager as TestsuiteLogicManger will be too early for resolving ToolProvider as DummyProjectImage's resolver is not TIA Project one
            return ((ILicenseChecker)dlcManager.Load("Testsuite.LicenseChecker")).HasValidLicense();  
        }

        private bool IsTestcaseErrorFree(ApplicationTestLogic logicInstance, IMessageCell applicationTestCell, out TestcaseExecutionStatus testcaseStatus)
        {
            // With zero parser errors nothing is published and the status is Valid.
            if (logicInstance.ParserResult.ErrorMessages.Count == 0)
            {
                testcaseStatus = TestcaseExecutionStatus.Valid;
                return true;
            }

            if(m_TestcaseMessageCell == null)
                m_TestcaseMessageCell = PublishTestcaseMessageCell(logicInstance.TestcaseBrowsable, applicationTestCell);

            // Pushes all parser errors under the shared testcase cell, creating that cell first if
            // the other check has not.
            logicInstance.PushErrorMessages(PublishContext.NONE, m_TestcaseMessageCell, m_TestResultTab.FeedbackContext);
            testcaseStatus = TestcaseExecutionStatus.CompileTimeError;
            return false;
        }

        /// <summary>
        /// A missing, deleted or unsupported scoped PLC gives EmptyScope, an online one gives
        /// ScopeIsOnline, and only an offline, valid PLC returns true with nothing published.
        /// </summary>
        private bool IsPlcValidAndOffline(IBrowsable testcaseBrowsable, IMessageCell applicationTestCell, out TestcaseExecutionStatus testcaseStatus)
        {
            if(testcaseBrowsable == null)
                throw new ArgumentNullException("testcaseBrowsable");

            var testcaseBrowsableUtility = new TestcaseBrowsableUtility();
            // The null-conditional yields null when no scope object exists, which leads to the
            // EmptyScope branch.
            IBrowsable scopedPlcBrowsable = testcaseBrowsableUtility.GetScopeDO(testcaseBrowsable)?.TargetLink as IBrowsable;
            if (scopedPlcBrowsable != null && !scopedPlcBrowsable.IsDeleted && IsPlcValid(testcaseBrowsable, testcaseBrowsableUtility.GetScopedPlcName(scopedPlcBrowsable)))
            {
                // Only the scoped PLC is asked about, not the other targets.
                IsOnline = m_SplUiDataProvider.IsAnyTargetOnline(new List<IBrowsable> { scopedPlcBrowsable });
                if (!IsOnline)
                {
                    testcaseStatus = TestcaseExecutionStatus.Valid;
                    return true;
                }
                testcaseStatus = TestcaseExecutionStatus.ScopeIsOnline;
            }
            else
            {
                testcaseStatus = TestcaseExecutionStatus.EmptyScope;
            }

            if(m_TestcaseMessageCell == null)
                m_TestcaseMessageCell = PublishTestcaseMessageCell(testcaseBrowsable, applicationTestCell);
           
            // Publishes the error for the status decided above under the testcase cell.
            LogPreConditionError(testcaseStatus);
            return false;
        }

        private void LogPreConditionError(TestcaseExecutionStatus testcaseStatus)
        {
            //switchcase logs error message on Test Result View w.r.t TestcaseExecutionStatus which is called from PreconditionCheck
            switch (testcaseStatus)
            {
                case TestcaseExecutionStatus.EmptyScope:
                    m_TestResultTab.LogMessage("Error_Text_MessageCell", null, 
                        m_TestcaseMessageCell, new object[] {new MultiLanguageString("Testcase_EmptyScope", 
                            typeof(FeedbackWindow))});
                    break;
                case TestcaseExecutionStatus.ScopeIsOnline:
                    m_TestResultTab.LogMessage("Error_Text_MessageCell", null, 
                        m_TestcaseMessageCell, new object[] {new MultiLanguageString("Testcase_ScopeIsOnline", 
                            typeof(FeedbackWindow))});
                    break;
            }
        }

        /// <summary>
        /// Function to publish MessageCell for Testcase
        /// </summary>
        /// <param name="testcaseBrowsable"> <see cref="IBrowsable"/>browsable instance </param>
        /// <param name="applicationTestCell">Parent message cell <see cref="IMessageCell"/></param>
        /// <returns>Testcase message cell representing a Testcase Message <see cref="IMessageCell"/></returns>
        private IMessageCell PublishTestcaseMessageCell(IBrowsable testcaseBrowsable, IMessageCell applicationTestCell)
        {
            var testcaseDomainObject = testcaseBrowsable.GetService<IDomainObject>();
            var name = testcaseDomainObject.Name;
            // The navigator opens the testcase in its editor and carries the testcase name.
            var locationNavigator = LocationNavigatorUtility.GetLocationNavigator(
                testcaseBrowsable,
                "Application.EditObject",
                null, //ParameterDictionary,
                name);

            // Logged with an empty-string argument under the application test cell; the returned
            // cell becomes the parent of later precondition errors.
            return m_TestResultTab.LogMessage("Text_MessageCell", locationNavigator, applicationTestCell, new object[] { string.Empty });
        }

        private bool IsPlcValid(IBrowsable testcaseBrowsable, string plcName)
        {
            // Looks up the supported PLCs under the testcase's parent browsable.
            var targetFinderScope = m_SplUiDataProvider.GetAllSupportedPlc(testcaseBrowsable.GetService<ParentBrowsable>().Parent);
            // targetFinderScope is null
            if (targetFinderScope == null)
                return false;

            // checking whether a supported PLC has the scoped PLC name
            bool isResult = targetFinderScope.Cast<IBrowsable>()
                .Select(device => device.GetService<IPropertyContainer>())
                .Select(propertyContainer => propertyContainer["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString())
                .Any(deviceName => deviceName == plcName);
            // Any has already finished enumerating, so the scope can be disposed before the result
            // is returned.
            targetFinderScope.Dispose();
            return isResult;
        }

    }
}
