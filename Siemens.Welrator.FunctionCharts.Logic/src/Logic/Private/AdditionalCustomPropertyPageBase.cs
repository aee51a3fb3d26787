using System;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.PropertyEditor;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Customization;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Class that implemented the common rules that every custom property page controls should based.
    ///  The user control in the class does not support multiple selection, only support for a single selection.
    /// </summary>
    internal class AdditionalCustomPropertyPageBase : AbstractTextViewDlc<Control>, IPropertyPageTab
    {
        /// <summary>
        /// Prefix for the settings key. The control name is appended, so each target control stores
        /// its own active-tab value.
        /// </summary>
        private string m_SettingsEntryAcvtiveTab;

        /// <summary>
        /// Structure about the custom tab information, the user can use the TabId to defined the sequence of the custom property tabs in the property view.
        /// </summary>
        private int m_TabId;

        /// <summary>
        /// Member to save the initialized target system control object
        /// </summary>
        private Control      m_UserControl;
        /// <summary>
        /// Host panel, created in the constructor and returned as the view control. The target
        /// system's control is added into it later.
        /// </summary>
        private Siemens.Automation.UI.Controls.Panel m_Panel;
        private PropertyViewData m_CurrentPropertyViewData;
        private PropertyPageInfo m_PropertyPageInfo;
        /// <summary>
        /// One-shot timer that closes this tab when the target system has no page for it.
        /// </summary>
        private Timer m_CloseTimer;
        /// <summary>
        /// Never null. Until the first update it holds a null selection provider and a null
        /// context, so callers check SourceObjectSelectionProvider.
        /// </summary>
        private PropertyViewData CurrentPropertyViewData
        {
            get
            {
                if (m_CurrentPropertyViewData == null)
                {
                    m_CurrentPropertyViewData = new PropertyViewData(null, null);
                }

                return m_CurrentPropertyViewData;
            }
        }

        private Siemens.Automation.CommonServices.SettingsService.ISettingsService m_SettingsService;
        /// <summary>
        /// Loaded from WorkingContext on first use and cached after that.
        /// </summary>
        private Siemens.Automation.CommonServices.SettingsService.ISettingsService SettingsService
        {
            get
            {
                if (m_SettingsService == null)
                {
                    m_SettingsService = Common.Tools.LoadSettingsService(WorkingContext);
                }

                return m_SettingsService;
            }
        }

        /// <summary>
        /// Constructs a new property view tab
        /// </summary>
        /// <param name="tabId"></param>
        /// <param name="settingsEntryAcvtiveTab"></param>
        public AdditionalCustomPropertyPageBase(int tabId, string settingsEntryAcvtiveTab)
            : base(false)
        {
            m_TabId = tabId;
            m_SettingsEntryAcvtiveTab = settingsEntryAcvtiveTab;

            m_Panel = new Siemens.Automation.UI.Controls.Panel();

            // panel
            m_Panel.SuspendLayout();

            m_Panel.Dock = DockStyle.Fill;
            m_Panel.Location = new System.Drawing.Point(0, 0);
            // This is only an initial size; Dock Fill resizes the panel to its host.
            m_Panel.Size = new System.Drawing.Size(800, 600);
            m_Panel.TabIndex = 0;
            // The name is unique per tab; for example, tab id 3 gives "panel_3".
            m_Panel.Name = "panel_" + tabId.ToString();
            m_Panel.ResumeLayout(false);
        }

        /// <summary>
        /// Dispose source of WelratorCharts custom property page
        /// Attention children control should sealed
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // Disposing the timer stops a pending close from firing on a disposed page.
                    if (m_CloseTimer != null)
                    {
                        m_CloseTimer.Dispose();
                        m_CloseTimer = null;
                    }

                    if (m_UserControl != null)
                    {
                        m_UserControl.Dispose();
                        m_UserControl = null;
                    }

                    if (m_Panel != null)
                    {
                        // The user control was already disposed above. Clearing the panel first
                        // keeps panel disposal from reaching its children again.
                        m_Panel.Controls.Clear();
                        m_Panel.Dispose();
                        m_Panel = null;
                    }

                    if (m_PropertyPageInfo != null)
                    {
                        // A service provider that is a DLC is unloaded here, so the target's page
                        // does not outlive this tab.
                        if (m_PropertyPageInfo.ServiceProvider is IDlc dlc)
                        {
                            WorkingContext.DlcManager.Unload(dlc);
                        }

                        m_PropertyPageInfo = null;
                    }
                }
            }
            finally
            {
                // The finally block makes sure base disposal still runs if unloading throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Update the property view based on the selection data
        /// </summary>
        /// <param name="selectionProvider"><see cref="ISelectionProvider"/></param>
        /// <param name="workingContext"><see cref="IWorkingContext"/></param>
        public void UpdatePropertyPage(ISelectionProvider selectionProvider, IWorkingContext workingContext)
        {
            // The selection is cached on every call, because CreateViewControl and
            // OnVisibleChanged read it later.
            m_CurrentPropertyViewData = new PropertyViewData(selectionProvider, workingContext);
            if (m_UserControl != null)
            { 
                // If we have already initialized the user control before, just use abstracted 
                // batch command to read property value.
                if (m_UserControl is IPropertyPageTab customPropertyPage)
                {
                    customPropertyPage.UpdatePropertyPage(selectionProvider, workingContext);
                }
            }
            else
            {
                // Initialize UserControl Dynamically based on a TargetSystem
                m_PropertyPageInfo = GetTargetSystemControl(selectionProvider);
                if (m_PropertyPageInfo == null ||
                    m_PropertyPageInfo.Control == null)
                {
                    // Tab for no or not supporting target systems 
                    // Will be closed since invisible tabs are no hitests
                    m_CloseTimer = new Timer {Interval = 1};
                    m_CloseTimer.Tick += OnCloseTimer_Tick;
                    m_CloseTimer.Start();
                    return;
                }

                if (m_PropertyPageInfo.Title != null && m_PropertyPageInfo.Title.IsValid)
                {
                    ViewFrame.ShortCaption = m_PropertyPageInfo.Title;
                }

                // The stored value is the tab id that was visible when the session was saved, or
                // 0. Only a stored value equal to this tab's id activates this frame.
                int activeTabNumber = GetSettingActiveTab(m_PropertyPageInfo.Control.Name);
                if (activeTabNumber == m_TabId)
                {
                    ViewFrame.Activate(true);
                }
            }
        }

        /// <summary>
        /// Runs once: the timer is unsubscribed and disposed before the outer frame is closed. Each
        /// frame level is null-checked because the view may already be gone.
        /// </summary>
        private void OnCloseTimer_Tick(object sender, EventArgs e)
        {
            if (m_CloseTimer != null)
            {
                m_CloseTimer.Tick -= OnCloseTimer_Tick;
                m_CloseTimer.Dispose();
                m_CloseTimer = null;
            }
            if (ViewFrame != null && ViewFrame.View != null && ViewFrame.View.ViewFrame != null)
            {
                ViewFrame.View.ViewFrame.Close();
            }
        }

        #region AbstractDynamicTargetControl

        /// <summary>
        /// Create control
        /// </summary>
        /// <returns>instance of <see cref="Control"/></returns>
        protected override Control CreateViewControl()
        {
            // If there is no selection yet, or the frame is hidden, the empty panel is returned
            // and the target control is added later in OnVisibleChanged.
            if (CurrentPropertyViewData.SourceObjectSelectionProvider != null &&
                ViewFrame.Visible)
            {
                // Show user control
                SetDataObject(CurrentPropertyViewData.SourceObjectSelectionProvider, CurrentPropertyViewData.WorkingContext);

                // Update view
                UpdatePropertyPage(CurrentPropertyViewData.SourceObjectSelectionProvider, CurrentPropertyViewData.WorkingContext);
            }

            return m_Panel;
        }

        /// <summary>
        /// Show control
        /// </summary>
        protected override void OnVisibleChanged()
        {
            // Control != null means the panel was already created, so the target control can be
            // placed into it.
            if (Visible && CurrentPropertyViewData.SourceObjectSelectionProvider != null && Control != null)
            {
                // Show user control
                SetDataObject(CurrentPropertyViewData.SourceObjectSelectionProvider, CurrentPropertyViewData.WorkingContext);
            }

            base.OnVisibleChanged();
        }

        /// <summary>
        /// Overridden close to execute close commands on user control
        /// </summary>
        public override void Close()
        {
            // Execute close only when UserControl exists
            if (m_UserControl is IView userControlView)
            {
                userControlView.Close();
            }
            base.Close();
        }

        /// <inheritdoc />
        protected override object OnGetSessionState(SessionReason sessionReason)
        {
            if (m_UserControl != null)
            {
                // m_UserControl was initialized
                var currentActiveTab = Visible ? m_TabId : 0;
                SetSettingActiveTab(m_UserControl.Name, currentActiveTab);

                // Delegate session handling to the user control (if supported)
                if (m_UserControl is IViewSessionState userControlViewSessionState)
                {
                    return userControlViewSessionState.GetSession(sessionReason);
                }
            }

            return null;
        }

        /// <inheritdoc />
        protected override void OnRestoreSessionState(object session, SessionReason sessionReason)
        {
            if (m_UserControl != null)
            {
                // m_UserControl was initialized

                // Delegate session handling to the user control (if supported)
                if (m_UserControl is IViewSessionState userControlViewSessionState)
                {
                    userControlViewSessionState.RestoreSession(session, sessionReason);
                }
            }
        }

        /// <summary>
        /// Get service
        /// </summary>
        /// <param name="serviceType">Requested service type</param>
        /// <returns> Instance of the service (if supported)</returns>
        protected override object GetService(Type serviceType)
        {
            if (serviceType == typeof(ISelectionProvider) ||
                serviceType == typeof(ILocalSelectionProvider))
            {
                // Served from cached data, so this is null before the first update.
                return CurrentPropertyViewData.SourceObjectSelectionProvider;
            }
            else if (serviceType == typeof(ICommandTarget))
            {
                // Commands are routed to the target page's service provider when there is one;
                // otherwise the base handles them.
                IServiceProvider serviceProvider = m_PropertyPageInfo?.ServiceProvider;
                if (serviceProvider != null)
                {
                    return serviceProvider.GetService(serviceType);
                }
            }

            return base.GetService(serviceType);
        }

        private int GetSettingActiveTab(string controlName)
        {
            int activeTab = 0;
            string settingsEntry = m_SettingsEntryAcvtiveTab + controlName;
            if (SettingsService.SettingExists(settingsEntry) == true)
            {
                activeTab = SettingsService.GetValue<int>(settingsEntry);
            }
            return activeTab;
        }

        private void SetSettingActiveTab(string controlName, int value)
        {
            string settingsEntry = m_SettingsEntryAcvtiveTab + controlName;
            if (SettingsService.SettingExists(settingsEntry) == false)
            {
                // The setting is created from the int template when missing. Existence is checked
                // again, so the value is written only if creation succeeded.
                SettingsService.CreateSetting(settingsEntry, "FunctionCharts/Logic/IntTemplate");
            }
            if (SettingsService.SettingExists(settingsEntry) == true)
            {
                SettingsService.SetValue<int>(settingsEntry, value);
            }
        }

        #endregion AbstractDynamicTargetControl

        #region Private Methods

        ///<summary>
        /// Set the property page target control in which dynamically loaded target 
        ///  sytem control, and read its property values
        /// </summary>
        /// <param name="sourceObject">
        /// Current selected object on the active document
        /// </param>
        /// <param name="workingContext">Current working context</param>
        private void SetDataObject(
          ISelectionProvider sourceObject, IWorkingContext workingContext)
        {
            if (sourceObject != null)
            {
                InitializeTargetSystem(sourceObject);
            }

            if (m_UserControl != null)
            {
                // Use abstracted batch command to read property value
                if (m_UserControl is IPropertyPageTab customPropertyPage)
                {
                    customPropertyPage.UpdatePropertyPage(sourceObject, workingContext);
                }
                else
                {
                    // For controls that do not implement IPropertyPageTab: if the selection has a
                    // Target.AttachedAlarms value, the alarm editor shows its instances without
                    // input validation.
                    IPropertyContainer propertyContainerP = Common.Tools.GetPropertyContainer(sourceObject.PrimarySelection);

                    IPropertyAdapter attachedAlarmsProperty = propertyContainerP["Target.AttachedAlarms"];
                    if (attachedAlarmsProperty != null)
                    {
                        object currentItem = attachedAlarmsProperty.PropertyValue;
                        if (currentItem != null)
                        {
                            ICommandProcessor commandProcessor = Common.Tools.LoadCommandProcessor(workingContext);
                            ICommand cmd = commandProcessor.CreateCommand(@"AlarmEditor.DisplayInstances");
                            cmd.Arguments.Add("RequiresInputValidation", "False");

                            cmd.CommandObjects = new System.Collections.ArrayList(1);
                            cmd.CommandObjects.Add(currentItem);
                            commandProcessor.Execute(cmd);
                        }
                    }
                }
            }
        }

        private PropertyPageInfo GetTargetSystemControl(ISelectionProvider selectionProvider)
        {
            IDomainObject domainObjectOrg = selectionProvider.PrimarySelection.MapToDomainObject();
            if (domainObjectOrg != null)
            {
                TargetBroker targetBroker = TargetBroker.Load(CurrentPropertyViewData.WorkingContext);
                // Uses the cached provider, not the parameter. This relies on UpdatePropertyPage
                // having cached the same provider before calling here.
                TargetSystem system = targetBroker.GetTargetSystem(CurrentPropertyViewData.SourceObjectSelectionProvider.PrimarySelection);
                if (system.GetService<IPropertyPageExtension>() is IPropertyPageExtension customizationService)
                {
                    // The extension receives the host panel and the view frame, so its control can
                    // be built for this tab.
                    return customizationService.GetAdditionalCustomPropertyPage(
                      domainObjectOrg, m_TabId, m_Panel,
                      CurrentPropertyViewData.WorkingContext, ViewFrame,
                      selectionProvider);
                }
            }

            return null;
        }

        private void InitializeTargetSystem(ISelectionProvider selectionProvider)
        {
            if (m_PropertyPageInfo != null &&
                m_PropertyPageInfo.Control != null)
            {
                m_UserControl = m_PropertyPageInfo.Control;

                // ViewFrame is assigned before Control is read, because reading Control is what
                // creates the alarm view's control.
                if (String.Equals(ViewFrame.ViewId, @"Siemens.Welrator.AlarmServices.Gui.AlarmInstances"))
                {
                    if (m_UserControl is IView alarmInstanceView)
                    {
                        alarmInstanceView.ViewFrame = ViewFrame;
                        var control = alarmInstanceView.Control; // Initializes
                    }
                }

                // The control fills the panel, so it follows the panel's size.
                m_Panel.Controls.Add(m_UserControl);
                m_UserControl.Dock = DockStyle.Fill;
            }
        }
        #endregion

        #region Nested types

        /// <summary>
        /// Holds the selection and context from the last update so the page can be built when it
        /// becomes visible.
        /// </summary>
        private class PropertyViewData
        {
            private IWorkingContext m_WorkingContext;
            private ISelectionProvider m_SourceObjectSelectionProvider;

            public ISelectionProvider SourceObjectSelectionProvider
            {
                get { return m_SourceObjectSelectionProvider; }
                private set { m_SourceObjectSelectionProvider = value; }
            }

            public IWorkingContext WorkingContext
            {
                get { return m_WorkingContext; }
                private set { m_WorkingContext = value; }
            }

            // This class wraps the cached data which is used during the show-up of 
            // custom property page. 
            public PropertyViewData(ISelectionProvider sourceObject, IWorkingContext workingContext)
            {
                SourceObjectSelectionProvider = sourceObject;
                WorkingContext = workingContext;
            }
        }
        #endregion
    }
}
