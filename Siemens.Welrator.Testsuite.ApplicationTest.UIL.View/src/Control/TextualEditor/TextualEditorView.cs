using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.UI.Controls.WindowlessFramework;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session;
using Siemens.Welrator.Testsuite.Base.UIL.Component.ToolTip;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense.SessionInfo;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Control.TextualEditor
{
    /// <summary>
    /// View for the testcase editor 
    /// </summary>
    internal class TextualEditorView : AbstractViewDlc<System.Windows.Forms.Control>, IWorkingContextProvider, ISelectionAspects
    {
        #region Constants
        /// <summary>
        /// Testcase object with the information about the
        /// testcase which is to be edited.
        /// </summary>
        private ITestcaseDO m_TestcaseDO;

        /// <summary>
        /// Visible grid control
        /// </summary>
        private DrawTools m_DrawTools;

        /// <summary>
        /// The host element containing the testcase editor
        /// </summary>
        private HostElement m_HostElement;
        private ICommandTarget m_CommandTarget;
        private Testcase m_TestcaseBrowsable;
        /// <summary>
        /// Key under which the caret position is stored in both undo and view-close session data.
        /// Store and lookup must use the same key, or a restore finds nothing.
        /// </summary>
        internal static string s_Cursor = "Cursor";
        #endregion
        #region FIELDS
        #region Fields
        /// <summary>
        /// Setting Service
        /// </summary>
        private ISettingsService m_SettingsService;

        /// <summary>
        /// Textual Control View
        /// </summary>
        private ViewControl m_ViewControl;
        #endregion
       
        /// <summary>
        /// The container control
        /// </summary>
        private TextualControlContainer m_TextualContainer;

        /// <summary>
        /// Extender for the tooltip shown in the editor
        /// </summary>
        private TooltipExtender m_ToolTipExtender;
        /// <summary>
        /// ATF Specific provider
        /// </summary>
        private ITargetDataProvider m_TargetDataProvider;

        /// <summary>
        /// Directive selected for intellisense session
        /// </summary>
        private IntellisenseSessionInfoSupport m_IntellisenseSessionInfoSupport;

        #endregion

        #region Events

        /// <summary>
        /// Notification when autoscrolling is in action and its position is changed
        /// </summary>
        public event AutoScrollEventHandler AutoScrollPositionChanged;

        #endregion

        #region Protected overrides

        #region AbstractViewDlc

        /// <summary>
        /// Create the declaration control
        /// </summary>
        /// <returns>Created declaration control</returns>
        protected override System.Windows.Forms.Control CreateViewControl()
        {
            // Fails before any control is built, so a missing target configuration never leaves a
            // half-created view behind.
            m_TargetDataProvider = TargetRepository.GetTargetRepoInstance.GetDataProvider(Welrator.Testsuite.Common.Services.TargetProvider.ProductSupport.ApplicationTest);
            if (m_TargetDataProvider == null)
            {
                throw new InvalidOperationException("Target configuration not available");
            }

            m_TextualContainer = new TextualControlContainer();

            // Same attach, post-attach and create-logic sequence as in LogicResolverSupport.
            // SetPayload must have run first, because m_TestcaseBrowsable and m_TestcaseDO are
            // used here without null checks.
            m_ViewControl = new ViewControl(m_TestcaseBrowsable, m_TargetDataProvider);
            m_ViewControl.Attach(WorkingContext);
            m_ViewControl.PostAttach();
            m_ViewControl.CreateLogic();

            m_HostElement = new HostElement
            {
                Location = Point.Empty,
                Dock = DockStyle.Fill,
                AllowDrop = true
            };
            
            // Set by a view-close restore and applied here when the view is rebuilt.
            // default(Point) means nothing was stored, so a saved caret at exactly (0,0) is not
            // re-applied.
            if (m_PositionTobeRestored != default(Point))
            {
                SetCaretPosition(m_PositionTobeRestored);
            }
            m_HostElement.AddToContainer(m_TextualContainer);
            m_HostElement.ChildUIElements.Add(m_ViewControl);
            m_ViewControl.InitView();

            m_TextualContainer.HelpRequested += TextualContainer_HelpRequested;

            //Create a tooltip extender for xml tooltip 
            m_ToolTipExtender = new TooltipExtender();

            //Initialize the declaration view
            InitializeTextualControl(m_HostElement);

            // Needs m_HostElement, so it must stay after the host element is created.
            InitializeIntellisenseSessionInfoSupport();
            //Set the initial state as per settings
            m_ViewControl.ReadOnly = m_TestcaseDO.IsReadOnly;
            
            //Request update for property changed event from TestcaseBL 
            m_TestcaseDO.PropertyChanged += TestcaseDO_PropertyChanged;
            // Deleting the testcase closes this editor. The subscription is removed again in
            // Dispose.
            m_TestcaseBrowsable.OnDeleted += TestcaseBrowsable_OnDeleted;
            // The container is the returned control. The view control is reached through
            // m_HostElement, which was added to this container.
            return m_TextualContainer;
        }

        private void TestcaseBrowsable_OnDeleted()
        {
            ViewFrame.Close();
        }

        
        /// <summary>
        /// This function synchronizes the editor name with testcase name.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Event Arguments</param>
        private void TestcaseDO_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //If the name property is not modified then return
            if (e.ModifiedAttributes.Contains("Name") == false)
            {
                // Only a change of the name attribute touches the caption. Other property changes
                // are ignored here.
                return;
            }

            //Get the view name from sender
            var obj = (ITestcaseDO)sender;

            //Update the name if modified
            SetTestcaseEditorName(obj.Name);
        }

        /// <summary>
        /// Handles TextualControlContainer.HelpRequested event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="hlpevent">Event arguments.</param>
        private void TextualContainer_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The same help topic is shown wherever the caret is.
            m_ToolTipExtender.HandleF1Help("oh-hlp:TestSuiteOLH_/002");
        }

        /// <summary>
        /// Called after <see cref="Siemens.Automation.Basics.IDlc"/> has been attached.
        /// </summary>
        public override void PostAttach()
        {
            // DrawTools is built with this field in CreateViewControl, so it only receives the
            // settings service if PostAttach has already run.
            m_SettingsService = (ISettingsService)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
        }

        /// <summary>
        /// Rejects null with ArgumentNullException and any payload that is not a Testcase with
        /// ArgumentException. The domain object is taken from the browsable itself.
        /// </summary>
        public override void SetPayload(object payload)
        {
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }
            m_TestcaseBrowsable = payload as Testcase;
            if(m_TestcaseBrowsable == null)
            {
                throw new ArgumentException("payload is not a of type Testcase");
            }
            m_TestcaseDO = m_TestcaseBrowsable.GetService<ITestcaseDO>();
        }
        protected override object GetService(System.Type serviceType)
        {
            if (serviceType == typeof(ICommandTarget))
            {
                // Created on first request and reused afterwards, so the dispatcher keeps the
                // m_ViewControl value of that first request.
                return m_CommandTarget ?? (m_CommandTarget = new EditorCommandDispatcher(m_ViewControl, m_TestcaseBrowsable));
            }
            else if (serviceType == typeof(IWorkingContext))
            {
                return WorkingContext;
            }
            else if (serviceType == typeof(IView))
            {
                return this;
            }
            else if (serviceType == typeof(ILocalSelectionProvider))
            {
                // The id is ignored. See Enquire for the fallback when no view control exists.
                return Enquire(string.Empty);
            }
            else if (serviceType == typeof(ViewControl) || serviceType == typeof(PLITextView))
            {
                // Both service types are answered with the same view control instance.
                return m_ViewControl;
            }
            else if (serviceType == typeof(ISelectionAspects))
            {
                return this;
            }
            else
            {

                return base.GetService(serviceType);
            }
        }

        /// <summary>
        /// Initialize intellisense session
        /// </summary>
        private void InitializeIntellisenseSessionInfoSupport()
        {
            m_IntellisenseSessionInfoSupport = new IntellisenseSessionInfoSupport();
            IAutoCompletionWindowSettings settings = GetDisplaySetting();
            m_IntellisenseSessionInfoSupport.Configure(m_HostElement, settings);
        }

        /// <summary>
        /// Gets the display settings from session manager
        /// </summary>
        /// <returns>Display setting reference</returns>
        private IAutoCompletionWindowSettings GetDisplaySetting()
        {
            // Yields null when DisplaySettings is null or holds no such setting, and Configure
            // then receives null.
            return ApplicationTestManager.GetSessionMangerInstance.DisplaySettings ?.GetSetting("AutoCompletionDialog", (IAutoCompletionWindowSettings)null);
        }

        /// <summary>
        /// Sets the testcase editor name.
        /// </summary>
        /// <param name="testcaseName">Name of the testcase.</param>
        private void SetTestcaseEditorName(string testcaseName)
        {
            // Null, empty or whitespace-only names, for example "  ", leave the caption as it is.
            if (string.IsNullOrEmpty(testcaseName?.Trim()))
            {
                return;
            }

            var editorFrame = ViewFrame.GetService<IEditorFrame>();
            if (editorFrame == null)
            {
                return;
            }
            // Skips the update when the caption, rendered in the current UI culture, already
            // equals the name.
            if (editorFrame.Caption.ToString(CultureInfo.CurrentUICulture) == testcaseName)
            {
                return;
            }
            // Caption and short caption are kept identical.
            editorFrame.Caption = testcaseName;
            editorFrame.ShortCaption = testcaseName;
        }

        /// <summary>
        /// Initializes the testcase editor
        /// </summary>
        /// <param name="hostElement">The host element.</param>
        private void InitializeTextualControl(HostElement hostElement)
        {
            //Create the specified grid layer
            CreateDeclarationDrawTools();

            //Register a command to the size changed event of DeclarationControl
            m_TextualContainer.SizeChanged += HandleDeclarationControlSizeChanged;
            m_TextualContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            hostElement.AutoScrollPositionChanged += TextualControl_AutoScrollPositionChanged;
            // Sets the initial caption. Later renames arrive through TestcaseDO_PropertyChanged.
            SetTestcaseEditorName(m_TestcaseDO.Name);
        }

        /// <summary>
        /// Create the grid layer to draw the grid
        /// </summary>
        private void CreateDeclarationDrawTools()
        {
            m_DrawTools = new DrawTools(m_ViewControl, m_SettingsService);
        }

        /// <summary>
        /// Handles the size changed event of the DeclarationControl
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Parameters of the event</param>
        private void HandleDeclarationControlSizeChanged(object sender, EventArgs e)
        {
            // SizeChanged can arrive before the host element exists or after Dispose has cleared
            // it.
            if (m_HostElement == null)
            {
                return;
            }
            
            // Auto-scroll is switched on at the first resize and never switched off here.
            if (!m_HostElement.AutoScroll)
            {
                m_HostElement.AutoScroll = true;
            }

            // Set size for the Declaration control which fills out entire DeclarationControl
            m_ViewControl.Size = m_TextualContainer.Size;
        }
        /// <summary>
        /// Re-raised with the original sender so subscribers see the host element as source.
        /// </summary>
        private void TextualControl_AutoScrollPositionChanged(object sender, AutoScrollEventArgs e)
        {
            AutoScrollPositionChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Set caret position and make it visible
        /// </summary>
        /// <param name="point">Caret position</param>
        private void SetCaretPosition(Point point)
        {
            // The selection is cleared and the control focused before the caret moves. The visible
            // area is then scrolled to the new caret.
            m_ViewControl.SelectionHandler.HasSelection = false;
            m_ViewControl.Focus();
            m_ViewControl.CaretHandler.CaretPositionRC = point;
            m_ViewControl.CaretHandler.MoveVisibleAreaToCaret();
        }

        /// <summary>
        /// Dispose all objects
        /// </summary>
        /// <param name="disposing">Whether to finalize or dispose resources</param>
        protected override void Dispose(bool disposing)
        {
            // Managed members are released only on an explicit dispose. base.Dispose runs in both
            // cases.
            if (disposing)
            {
                #region Dispose drawtool 
                if (m_DrawTools != null)
                {
                    m_DrawTools.Dispose();
                    m_DrawTools = null;
                }
                #endregion
                #region Dispose Host Element
                // m_ViewControl is only cleared, not disposed on its own. It was added as a child
                // element of m_HostElement, which is disposed here.
                if (m_ViewControl != null && m_HostElement != null)
                {
                    m_HostElement.AutoScrollPositionChanged -= TextualControl_AutoScrollPositionChanged;
                    m_HostElement.Dispose();
                    m_ViewControl = null;
                    m_HostElement = null;
                }
                #endregion
                #region Dispose Declaration Control
                if (m_TextualContainer != null)
                {
                    m_TextualContainer.SizeChanged -= HandleDeclarationControlSizeChanged;
                    //Unsubscribe events if only the object is created properly
                    if (Control != null)
                    {
                        m_TextualContainer.HelpRequested -= TextualContainer_HelpRequested;
                        m_TestcaseDO.PropertyChanged -= TestcaseDO_PropertyChanged;
                        m_TestcaseBrowsable.OnDeleted -= TestcaseBrowsable_OnDeleted;
                    }
                    m_TextualContainer.Dispose();

                    m_TextualContainer = null;
                }
                #endregion
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the state of the session.
        /// </summary>
        /// <returns></returns>
        protected override object OnGetSessionState(SessionReason sessionReason)
        {
            // Undo keeps the live caret position, while view-close keeps the last parsed position.
            // Any other reason returns null, so nothing is saved for it.
            switch (sessionReason)
            {
                case SessionReason.Undo:
                    var undoData = new SessionDataUndo();
                    undoData.StoreValue(s_Cursor, m_ViewControl.CaretPositionRC);
                    return undoData;
                case SessionReason.ViewClose:
                    var viewCloseData = new SessionDataViewClose();
                    viewCloseData.StoreValue(s_Cursor, m_ViewControl.LastParsedPosition);
                    return viewCloseData;
                default:
                    //Die Session sollte nicht gespeichert werden
                    return null;
            }
        }

        /// <summary>
        /// Sets the state of the session data.
        /// </summary>
        /// <param name="session"></param>
        protected override void OnRestoreSessionState(object session, SessionReason sessionReason)
        {
            // Reasons other than undo and view-close are ignored on restore.
            switch(sessionReason)
            {
                case SessionReason.Undo:
                    RestoreSessionOnUndo(session);
                    break;
                case SessionReason.ViewClose:
                    RestoreSessionOnViewClose(session);
                    break;
            }
        }

        /// <summary>
        /// Only records the position. It is applied when CreateViewControl runs again.
        /// </summary>
        private void RestoreSessionOnViewClose(object session)
        {
            if (session == null)
            {
                return;
            }
            // Casting throws InvalidCastException if the session object is not view-close data.
            if (((SessionDataViewClose)session).TryGetValue(s_Cursor, out Point data))
            {
                m_PositionTobeRestored = data;
            }
        }
        private Point m_PositionTobeRestored;
        /// <summary>
        /// An undo restore is dropped entirely while the view is hidden. In that case
        /// IsUndoRedoAction is left unchanged too.
        /// </summary>
        private void RestoreSessionOnUndo(object session)
        {
            if (session == null)
            {
                return;
            }
            SessionDataUndo sessionDataUndo = (SessionDataUndo)session;
            if (!Visible)
            {
                return;
            }
            ApplySessionState(sessionDataUndo);
            // Reset only after the caret was applied, so the flag covers the caret move.
            m_ViewControl.TestLogic.IsUndoRedoAction = false;
        }

        private void ApplySessionState(SessionDataUndo sessionDataUndo)
        {
            if(sessionDataUndo.TryGetValue(s_Cursor, out Point data))
            {
                SetCaretPosition(data);
            }

        }

        #region Base Class 

        /// <summary>
        /// Gets the local selection provider of the editor
        /// </summary>
        /// <returns>Local selection provider</returns>
        public ILocalSelectionProvider Enquire(string id)
        {
            // A fallback selection of just the testcase is built on every call. It is returned
            // only when there is no view control or it has no selection provider.
            var fallback = new LocalSelectionProvider();
            fallback.SetSelection(m_TestcaseBrowsable, m_TestcaseBrowsable, new[] { m_TestcaseBrowsable });
            return m_ViewControl?.LocalSelectionProvider ?? fallback;
            
        }


        #endregion

        #endregion

        /// <summary>
        /// Stored values must be serializable too for this to hold. Point is serializable.
        /// </summary>
        [Serializable]


        abstract class SessionDataBase
        {
            /// <summary>
            /// Keys use the default string comparer, so they are case-sensitive.
            /// </summary>
            readonly System.Collections.Generic.Dictionary<string, object> m_Settings = new System.Collections.Generic.Dictionary< string, object>();
            public bool TryGetValue<TValue>(string key, out TValue value)
            {
                if (m_Settings.TryGetValue(key, out object val))
                {
                    // The cast throws InvalidCastException when the stored type differs. An
                    // unboxed Point needs exactly Point.
                    value = (TValue)val;
                    return true;
                }

                // A missing key yields default(TValue) and false, never an exception.
                value = default(TValue);
                return false;
            }

            public void StoreValue(string key, object value)
            {
                // Storing an existing key overwrites it.
                m_Settings[key] = value;
            }
        }

        /// <summary>
        /// Separate types let OnRestoreSessionState cast by reason. Undo data restores with the
        /// caret, view-close data with the parsed position.
        /// </summary>
        [Serializable]
        class SessionDataUndo : SessionDataBase
        {

        }

        [Serializable]
        class SessionDataViewClose : SessionDataBase
        {

        }

        #endregion Protected overrides

    }
}
