using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WaitCursorService;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.ScopeSelector
{
    /// <summary>
    /// View for setting the OPC address and the optional test scope folder path for the select system test case.
    /// </summary>
    internal sealed class ScopeSelectorView : AbstractViewDlc<ScopeSelectorDialog>
    {
        /// <summary>
        /// Compared with the pressed button's ButtonType; every other button is treated like
        /// Cancel.
        /// </summary>
        private const string OkButtonType = "OK";
        private ScopeSelectorDialog m_ScopeSelectorDialog;
        private IBrowsable m_SystemTestcase;
        private IDialogFrame m_dialogFrame;
        private ISessionInformation m_SessionInformation;

        /// <summary>
        /// Gets called if the user wants to start the above builded view.
        /// All necessary changes (such as UI elements) should be made here.
        /// This method should be called once.
        /// </summary>
        protected override ScopeSelectorDialog CreateViewControl()
        {
            m_dialogFrame = ((IServiceProvider)ViewFrame).GetService(typeof(IDialogFrame)) as IDialogFrame;
            // GetInitialValues reads m_SystemTestcase, so SetPayload must have run before the view
            // control is created.
            m_ScopeSelectorDialog = new ScopeSelectorDialog(GetInitialValues());

            m_dialogFrame.ButtonPressed += OnOkCancelButtonClick;
            return m_ScopeSelectorDialog;
        }

        /// <summary>
        /// Releases the resources used by the view.
        /// </summary>
        /// <param name="disposing">Indicates whether Dispose is being called delibaretly.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The null checks cover disposal before CreateViewControl ran. The finally block
                // ensures base disposal still happens if disposing the dialog throws.
                if (m_dialogFrame != null)
                {
                    m_dialogFrame.ButtonPressed -= OnOkCancelButtonClick;
                }

                if (m_ScopeSelectorDialog != null)
                {
                    m_ScopeSelectorDialog.Dispose();
                    m_ScopeSelectorDialog = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// This function is called from the <see cref="Automation.FrameApplication.WindowManager.ViewFrame"/>
        /// to provide view related extentions.
        /// </summary>
        /// <param name="serviceType">Service type</param>
        /// <returns>Returns the service object converted into an object of type ILocalSelectionProvider</returns>
        protected override object GetService(Type serviceType)
        {
            if (serviceType == typeof(ILocalSelectionProvider))
            {
                var selectionProvider = new LocalSelectionProvider();
                // Before the control is created, or after disposal, null is passed in place of the
                // adapters.
                selectionProvider.SetSelectedComponents(m_ScopeSelectorDialog?.GetPropertyAdapters());

                return selectionProvider;
            }

            return base.GetService(serviceType);
        }

        /// <summary>
        /// Gets called by the ViewManager for setting up the payload, as selected in the IBrowsable.
        /// View will use the entities referred by the Payload
        /// </summary>
        /// <param name="payload">The payload to set.</param>
        public override void SetPayload(object payload)
        {
            m_SystemTestcase = payload as IBrowsable;
            base.SetPayload(payload);
        }

        private void OnOkCancelButtonClick(object sender, DialogFrameButtonEventArgs e)
        {
            // This is built before the button type is checked, so it also runs on Cancel and needs
            // the test case to be present.
            ScopeData scopeData = m_ScopeSelectorDialog.GetScopeData(GetSystemTestcaseDo().Id);

            bool isOkButton = e.DialogFrameButton.ButtonType.Equals(OkButtonType);
            // Only OK with an actual change continues; an unchanged OK or any other button does
            // nothing.
            bool isScopeDetailsChanged = isOkButton && IsScopeDetailsChanged(scopeData);
            if (!isOkButton || !isScopeDetailsChanged)
            {
                return;
            }

            var workingCtx = m_SystemTestcase.GetService<IWorkingContext>();
            m_SessionInformation = SessionManager.GetSessionMangerInstance.GetSessionInstance(workingCtx);

            // The test case refresh is issued under the wait cursor service, before the scope is
            // saved.
            WaitCursorServiceAccess
                .LoadFromWorkingContext(workingCtx)
                .ExecutePossiblyLongRunningAction(() => RefreshServerInterfaces(new[] { scopeData }.ToList()));

            new SaveScope().SaveScopeDetails(m_SystemTestcase, scopeData, m_SessionInformation);
        }

        private void RefreshServerInterfaces(System.Collections.Generic.List<ScopeData> listScopeData)
        {
            new RefreshTestcaseLogic().ExecuteWorkflow(
                m_SessionInformation,
                new[] { m_SystemTestcase }.ToList(),
                listScopeData);
        }

        /// <summary>
        /// Only the first execution scope of the test case is edited. First throws if the test case
        /// has none.
        /// </summary>
        private ScopeData GetInitialValues()
        {
            var scopeDo = GetScopeDo();
            return new ScopeData(
                GetSystemTestcaseDo().Id,
                scopeDo.OpcuaAddress,
                scopeDo.TargetFolderPath,
                scopeDo.ServerInterfaceType);
        }

        private bool IsScopeDetailsChanged(ScopeData scopeData)
        {
            var scopeDo = GetScopeDo();
            // Compared as plain strings against the stored values. Because the dialog rebuilds the
            // prefix and trims the folder path, a stored path with trailing spaces counts as
            // changed.
            return scopeData.OpcuaAddress != scopeDo.OpcuaAddress ||
                   scopeData.TargetLocation != scopeDo.TargetFolderPath ||
                   scopeData.ServerInterfaceType != scopeDo.ServerInterfaceType;
        }

        private ISystemTestScopeDO GetScopeDo()
        {
            return GetSystemTestcaseDo().ExecutionScope.First();
        }

        private ISystemTestcaseDO GetSystemTestcaseDo()
        {
            return m_SystemTestcase.GetService<ISystemTestcaseDO>();
        }
    }
}
