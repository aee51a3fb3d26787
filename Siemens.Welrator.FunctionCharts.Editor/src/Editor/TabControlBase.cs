/*
 * Hosts one client view inside a panel, choosing that view from settings XML files that the
 * payload's target meta supplies. When the control is created, InitializeComponent reads the
 * highest-priority XML file in TabFolderName and takes the optional palette caption from its first
 * entry. It then builds a panel, with a title palette when a caption was found, and loads the
 * client view that each entry describes. Session state, services and the payload are forwarded to
 * that client view. Session state that arrives before the client view exists is kept in
 * StoredSessionState and replayed once the control is built. The payload must be set when the
 * control is created; otherwise TargetMeta is null, reading fails and an empty panel is returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Base class for Views/Tabs Object.
    /// </summary>
    internal class TabControlBase : AbstractTextViewDlc<System.Windows.Forms.Control>
    {
        #region Attributes

        /// <summary>
        /// The client view currently hosted in the panel; each entry that loads a view replaces it,
        /// and session state and service requests are delegated to it.
        /// </summary>
        internal Siemens.Automation.FrameApplication.IView m_ClientIView;

        /// <summary>
        /// The control shown in the tab.
        /// </summary>
        private Siemens.Automation.UI.Controls.Panel m_Panel;

        /// <summary>
        /// Title-bar.
        /// </summary>
        private Palette m_Palette;

        /// <summary>
        /// Actual payload of the view
        /// </summary>
        private object m_Payload = null;

        /// <summary>
        /// Folder in the target's file set that is searched for "*.xml" settings files; its
        /// "Controls" subfolder is handed to property page controls.
        /// </summary>
        private string m_TabFolderName = string.Empty;

        private string m_ControlsDirectoryPath;

        /// <summary>
        /// Default layout sizes in pixels. With a palette, the client view is placed at (1, 22) and
        /// sized 598 by 377 (600 - 2*1 wide, 400 - 21 - 2*1 high), then anchored on all sides so it
        /// grows with the panel.
        /// </summary>
        private static int s_Width = 600;
        private static int s_Height = 400;
        private static int s_PaletteHeight = 21;
        private static int s_GridMargin = 1;

        /// <summary>
        /// Set by InitializeComponent from the settings read; when false, CreateViewControl returns
        /// the empty panel and restores no session state.
        /// </summary>
        internal bool m_ReadXmlSuccesfull = true;

        /// <summary>
        /// The Help Id (URI format) of a certain view.
        /// </summary>
        private string m_HelpId = null;

        /// <summary>
        /// The target meta reference for the current view payload.
        /// </summary>
        private ITargetMeta m_TargetMeta = null;

        #endregion

        #region DataMembers
        /// <summary>
        /// The last known Session State of the TabControlBase
        /// </summary>
        public object StoredSessionState { get; set; }

        /// <summary>
        /// The folder from which the tab settings are read.
        /// </summary>
        public string TabFolderName
        {
            get { return m_TabFolderName; }
            set { m_TabFolderName = value; }
        }

        /// <summary>
        /// Set from the resource named in the first settings entry when the settings XML is read;
        /// null means no palette is created.
        /// </summary>
        public MultiLanguageString PaletteCaption { get; set; }

        internal bool UsePalette
        {
            get
            {
                return PaletteCaption != null;
            }
        }

        /// <summary>
        /// Gets the reference to the target meta system for the current view payload.
        /// </summary>
        internal ITargetMeta TargetMeta
        {
            // Resolved through the target broker on first access once a payload exists, then
            // cached; while there is no payload it stays null and is retried on the next access.
            get
            {
                if (m_TargetMeta == null && m_Payload != null)
                {
                    ITargetBroker targetBroker = Tools.LoadTargetBroker(WorkingContext);
                    m_TargetMeta = targetBroker.GetTargetMeta(m_Payload);
                }

                return m_TargetMeta;
            }
        }

        #endregion

        #region Construction
        public TabControlBase()
            : base(false)
        {
        }
        #endregion

        #region AbstractViewDlc implementations
        /// <summary>
        /// Create a view control and return it.  The views 
        /// session state will be restored after the control 
        /// is created.
        /// </summary>
        /// <returns>The view control</returns>
        protected override System.Windows.Forms.Control CreateViewControl()
        {
            // InitializeComponent reads the settings and loads the client view, which must exist
            // before a stored session can be handed to it.
            InitializeComponent();

            if (!m_ReadXmlSuccesfull)
            {
                return m_Panel;
            }

            // Session state that OnRestoreSessionState received before the client view existed is
            // replayed here and then cleared, so it is applied only once.
            if ( this.StoredSessionState != null )
            {
                this.OnRestoreSessionState( this.StoredSessionState, SessionReason.Reload );
                this.StoredSessionState = null;
            }

            return m_Panel;
        }

        /// <summary>
        /// Get the session state for our view.  Hand it off to our child 
        /// view.  If the child view doesn't support the IViewSessionState  
        /// interface, return null.
        /// </summary>
        /// <param name="sessionReason">why are we getting the session</param>
        /// <returns>The stored session state</returns>
        protected override object OnGetSessionState(SessionReason sessionReason)
        {
            // Only a client view that implements IViewSessionState supplies session state; in
            // every other case null is returned.
            if (m_ClientIView != null)
            {
                // Get the client views session state if we have one
                if (m_ClientIView is IViewSessionState)
                {
                    return (m_ClientIView as IViewSessionState).GetSession(sessionReason);
                }
            }

            return null;
        }

        /// <summary>
        /// Called when the view is restoring its session.
        /// </summary>
        /// <param name="session">The session being restored</param>
        /// <param name="sessionReason">why the session is being restored</param>
        protected override void OnRestoreSessionState(
            object session,
            SessionReason sessionReason)
        {
            // With no client view yet, a Reload session is kept in StoredSessionState for
            // CreateViewControl to apply; sessions for other reasons are dropped.
            if (m_ClientIView != null)
            {
                if (m_ClientIView is IViewSessionState)
                {
                    (m_ClientIView as IViewSessionState).RestoreSession(session, sessionReason);
                }
            }
            else if (sessionReason == SessionReason.Reload )
            {
                this.StoredSessionState = session ;
            }
        }

        /// <summary>
        /// Get a service from the IFrameSite interface object or 
        /// externally specified services.
        /// </summary>
        /// <param name="serviceType">Type of service to get</param>
        /// <returns>A reference to the service represented by the type or null if the service is not found</returns>
        protected override object GetService(Type serviceType)
        {
            // The client view's services take precedence; the base lookup is used when there is no
            // client view or when it returns null.
            if (m_ClientIView != null)
            {
                object service = m_ClientIView.GetService(serviceType);

                if (service != null)
                {
                    return m_ClientIView.GetService(serviceType);
                }
            }
            return base.GetService(serviceType);
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Builds a display name from two leading spaces, the target's Name property, and the name
        /// of the target's parent in parentheses, e.g. "  X (Y)" for target X under parent Y. Any
        /// part whose object, service provider or Name property is missing is left out, so with no
        /// target the result is just the two spaces.
        /// </summary>
        public static string GetResourceName(object payload)
        {
            string retval = "  ";

            ICoreObject target = Tools.GetTarget(payload, false);
            if (target != null)
            {
                ICoreObject module = target.GetParent();

                IServiceProvider isp = target as IServiceProvider;
                if (isp != null)
                {
                    IPropertyContainer pc = isp.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
                    IPropertyAdapter buttonNameProperty = pc["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"];
                    if (buttonNameProperty != null)
                    {
                        retval = retval + buttonNameProperty.PropertyValue.ToString();
                    }
                }

                isp = module as IServiceProvider;
                if (isp != null)
                {
                    IPropertyContainer pc = isp.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
                    IPropertyAdapter buttonNameProperty = pc["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"];
                    if (buttonNameProperty != null)
                    {
                        retval = retval + " (" + buttonNameProperty.PropertyValue.ToString() + ")";
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Context help handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        protected void Control_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The tip provider is disposed after each request; the event is marked handled only
            // when GetHelpInfo returns a non-empty id, and is otherwise left unhandled.
            using (ITipInfoProvider tips = TipInfoProviderFactory.Create())
            {
                string helpInfo;
                helpInfo = GetHelpInfo();
                if (helpInfo != null && helpInfo.Length > 0)
                {
                    tips.ShowContextHelp(helpInfo);
                    hlpevent.Handled = true;
                }
            }
        }

        /// <summary>
        /// Hook up controls to model.
        /// </summary>
        protected virtual void HookGlobalEvents()
        {
            // Called at the end of InitializeComponent, after the panel is built, so the panel's
            // help requests reach Control_HelpRequested.
            if (m_Panel != null)
            {
                m_Panel.HelpRequested += new HelpEventHandler(Control_HelpRequested);
            }
        }

        /// <summary>
        /// hook down controls from model.
        /// </summary>
        protected virtual void UnHookGlobalEvents() 
        {
            if (m_Panel != null)
            {
                base.Control.HelpRequested -= new HelpEventHandler(Control_HelpRequested);
            }
        }

        /// <summary>
        /// A BaseDlcEditor is initally created without payload. The payload is set here by the EditorInvoker 
        /// before or after the control is created and before the method Initialize is called.
        /// </summary>
        /// <param name="payload"></param>
        public override void SetPayload(object payload)
        {
            // The payload is only stored here. It reaches the client view, the target meta and the
            // property container when the control is built, so a payload set later does not reach
            // a client view that already exists.
            m_Payload = payload;
        }

        /// <summary>
        /// Returns the help id of the current view. If there is no help id of the view CfcFCP/5005 will return. 
        /// Overwrite this method in your client code and return an other help id in you want to have an own context
        /// related turn.
        /// </summary>
        /// <returns>Context help id (URI format), e.g. "oh-hlp:CfcFCP/5005"</returns>
        protected virtual string GetHelpInfo()
        {
            // m_HelpId comes from the last settings entry with a non-empty HelpId that loaded a
            // client view.
            if (m_HelpId != null)
            {
                return m_HelpId;
            }
            else
            {
                return "oh-hlp:CfcFCP/5005";
            }
        }
        
		#endregion
		
        #region IDisposable Members
		
        protected override void Dispose(bool disposing)
        {
            // Event handlers are unhooked before the panel is disposed; base.Dispose runs in
            // finally, so it still happens if releasing a child throws.
            try
            {
                if (disposing)
                {
                    this.UnHookGlobalEvents();
                    if (components != null)
                    {
                        this.components.Dispose();
                        this.components = null;
                    }
                    if (m_Palette != null)
                    {
                        m_Palette.Dispose();
                        m_Palette = null;
                    }
                    if (m_Panel != null)
                    {
                        m_Panel.Dispose();
                        m_Panel = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
		#endregion

	    private System.ComponentModel.IContainer components;

		#region Initialize Controls
        /// <summary>
        /// Reads settings into a fresh list and stops with an empty panel if that fails. Otherwise
        /// it adds the palette when a caption was read, docks the panel, and sets the palette up as
        /// a fixed, non-collapsible header at the top. Client views are then added between
        /// SuspendLayout and ResumeLayout, and the help event is hooked last. UsePalette depends on
        /// the PaletteCaption that reading sets, so reading must come first.
        /// </summary>
        private void InitializeComponent()
        {
            m_Panel = new Siemens.Automation.UI.Controls.Panel();

            IList<SettingsEntry> settingViews = new List<SettingsEntry>();

            m_ReadXmlSuccesfull = ReadProgramSettingsXML(this.WorkingContext, settingViews);
            
            if ( !m_ReadXmlSuccesfull)
            {
                return;
            }
			m_Panel.SuspendLayout();

			m_Panel.AutoScrollMinSize = new Size(0, 0);

            if (UsePalette)
            {
                m_Palette = new Siemens.Automation.UI.Controls.Palette();
                m_Panel.Controls.Add(m_Palette);
            }
			
			m_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Panel.Location = new System.Drawing.Point(0, 0);
            m_Panel.Name = "panel_TabControlBase";
            m_Panel.Size = new System.Drawing.Size(s_Width, s_Height);
            m_Panel.TabIndex = 0;

            if (UsePalette)
            {
                m_Palette.MultiLanguageCaption = this.PaletteCaption;
                m_Palette.ChildContainer = null;
                m_Palette.Collapsible = false;
                m_Palette.ContainerHeight = 0;
                m_Palette.Dock = System.Windows.Forms.DockStyle.Top;
                m_Palette.ExtraControl = null;
                m_Palette.FloatControl = null;
                m_Palette.HeaderHotSpot = true;
                m_Palette.Name = "palette_TabControlbase";
                m_Palette.Selectable = false;
                m_Palette.Size = new System.Drawing.Size(s_Width, s_PaletteHeight);
                m_Palette.StatusIcon = null;
                m_Palette.StatusText = "";
                m_Palette.TabIndex = 5;
            }

            AddViewControls(settingViews);

            m_Panel.ResumeLayout(false);

            HookGlobalEvents();
		}

        /// <summary>
        /// Among the "*.xml" files in TabFolderName, reads the config section of the one with the
        /// highest priority reported by the file set. Whenever a file beats every priority seen so
        /// far, the list is cleared and refilled: priorities 1, 3, 2 leave the list from the
        /// priority-3 file, and an equal priority keeps the earlier file. Files with a priority
        /// below 0 are never read. The result is that of the last file read, and false with no
        /// target meta or no file.
        /// </summary>
        public bool ReadProgramSettingsXML(IWorkingContext workingContext, IList<SettingsEntry> settingViews)
        {
            bool retValue = false;

            if (this.TargetMeta == null)
            {
                return retValue;
            }

            using (ITargetFileSet fileSet = this.TargetMeta.GetFileSet(this.TabFolderName, "*.xml"))
            {
                m_ControlsDirectoryPath = this.TabFolderName + @"\Controls";

                int selectedPrio = -1;
                foreach (string fileName in fileSet)
                {
                    int prio = fileSet.GetPriority(fileName);
                    if (prio > selectedPrio)
                    {
                        selectedPrio = prio;
                        settingViews.Clear();

                        ReadSettingsXmlFile xmlReader = new ReadSettingsXmlFile(fileSet, fileName);

                        retValue = xmlReader.ReadFromConfigSection(settingViews);

                        if (retValue)
                        {
                            // The palette caption is taken from the first entry of the file just
                            // read.
                            PaletteCaption = ReadCaptionFromResource(settingViews[0]);
                        }
                    }
                }

            }
            return retValue;
        }

        
        /// <summary>
        /// DomainGrid and unknown entries are skipped; ViewId, PropertyPage and PropertyViewControl
        /// entries each load a client view. With several such entries, each one replaces
        /// m_ClientIView while the earlier controls stay in the panel.
        /// </summary>
        private void AddViewControls(IList<SettingsEntry> settingViews)
        {
            for (int i = 0; i < settingViews.Count; i++)
            {
                SettingsEntry entry = settingViews[i];

                switch (entry.Key)
                {
                    case SettingsEntryId.DomainGrid:
                        {
                        }
                        break;
                    case SettingsEntryId.ViewId:
                        {
                            AddViewControl(entry);
                        }
                        break;
                    case SettingsEntryId.PropertyPage:
                        {
                            AddViewControl(entry);
                        }
                        break;
                    case SettingsEntryId.PropertyViewControl:
                        {
                            AddViewControl(entry);

                        }
                        break;
                    default:
                        {
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Loads a DLC view for a ViewId entry, or creates a property page control configured from
        /// the entry's layout and control, the target meta, the controls folder and the payload's
        /// property container. The flag passed is false for PropertyPage and true for
        /// PropertyViewControl. If no view results, m_ClientIView is left null and nothing is
        /// added.
        /// </summary>
        private void AddViewControl(SettingsEntry entry)
        {
            PropertyPageViewControl propPageViewControl;

            switch (entry.Key)
            {
                case SettingsEntryId.ViewId:
                    {
                        m_ClientIView = WorkingContext.DlcManager.Load(entry.ViewId, true) as Siemens.Automation.FrameApplication.IView;
                    }
                    break;
                case SettingsEntryId.PropertyPage:
                    {
                        propPageViewControl = new PropertyPageViewControl(false);
                        propPageViewControl.SetXmlAndPropertyContainer(entry.PropertyPageLayout, entry.DomainGridUserControl, this.TargetMeta, m_ControlsDirectoryPath, GetPropertyContainer(), this.WorkingContext);
                        m_ClientIView = propPageViewControl;
                    }
                    break;
                case SettingsEntryId.PropertyViewControl:
                    {
                        propPageViewControl = new PropertyPageViewControl(true);
                        propPageViewControl.SetXmlAndPropertyContainer(entry.PropertyPageLayout, entry.DomainGridUserControl, this.TargetMeta, m_ControlsDirectoryPath, GetPropertyContainer(), this.WorkingContext);
                        m_ClientIView = propPageViewControl;
                    }
                    break;
                case SettingsEntryId.DomainGrid:
                    {
                        return;
                    }
            }

            if(m_ClientIView == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(entry.HelpId))
            {
                m_HelpId = entry.HelpId;
            }

            // The control is added to the panel before the payload and frame are handed over; with
            // a palette, the layout below leaves the palette's strip at the top free.
            m_Panel.Controls.Add (m_ClientIView.Control);
            m_ClientIView.SetPayload(m_Payload);
            m_ClientIView.ViewFrame = ViewFrame;

            if (UsePalette)
            {
                m_ClientIView.Control.Location = new System.Drawing.Point(s_GridMargin, s_PaletteHeight + s_GridMargin);
                m_ClientIView.Control.Size = new System.Drawing.Size(s_Width-(2*s_GridMargin), s_Height - s_PaletteHeight - 2 * s_GridMargin);
                m_ClientIView.Control.Dock = DockStyle.None;
                m_ClientIView.Control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
            else
            {
                m_ClientIView.Control.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Turns a header containing "Resource." into a MultiLanguageString keyed by the text after
        /// the first dot, e.g. "Resource.TabCaption" gives "TabCaption", using the entry's resource
        /// assembly and namespace and GetResourceName(payload) as argument. It returns null, so no
        /// palette is shown, when "Resource." is absent, the first dot is at index 0, or the
        /// assembly or namespace is shorter than two characters.
        /// </summary>
        private MultiLanguageString ReadCaptionFromResource(SettingsEntry entry)
        {
            MultiLanguageString captionMl = null;
            if (entry.HeaderName != null && entry.HeaderName.Contains("Resource."))
            {
                int pointPos = entry.HeaderName.IndexOf(".");
                if (pointPos > 0)
                {
                    string resName = entry.HeaderName.Substring(pointPos + 1);
                    if (entry.ResourceAssembly != null && entry.ResourceNamespace != null && entry.ResourceAssembly.Length > 1 && entry.ResourceNamespace.Length > 1)
                    {
                        string targetName = GetResourceName(m_Payload);

                        captionMl = new MultiLanguageString(resName, entry.ResourceAssembly, entry.ResourceNamespace, targetName);
                    }
                }
            }

            return captionMl;
        }

        /// <summary>
        /// Returns null without a payload or a target system; otherwise asks the payload's target
        /// system for the property container of the payload mapped to a domain object.
        /// </summary>
        private IPropertyContainer GetPropertyContainer()
        {
            if (m_Payload == null)
            {
                return null;
            }

            ITargetBroker tb = Tools.LoadTargetBroker(WorkingContext);
            TargetSystem ts = tb.GetTargetSystem(m_Payload);

            if (ts == null)
            {
                return null;
            }
            Siemens.Welrator.ES.Interfaces.IDomainObject idm = Tools.MapToDomainObject(m_Payload);
            return ts.GetPropertyContainer(idm);
        }
		
        #endregion
    }

}
