// Stand-in for the engineering platform's Siemens.Automation.FrameApplication (outside host): frames, views and their services as the parts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.UI.Controls;

namespace Siemens.Automation.FrameApplication
{
    public partial class FrameApplicationException
    {
        public FrameApplicationException() { }
        public FrameApplicationException(string message) : base(message) { }
        public FrameApplicationException(string message, Exception innerException) : base(message, innerException) { }
    }

    public partial interface IFrame : IServiceProvider
    {
        Control FrameControl { get; }
        IFrame ParentFrame { get; }
        MultiLanguageString ShortCaption { get; set; }
        bool IsClosed { get; }
        event EventHandler Activated;
        event EventHandler Closed;
        void Activate(bool setFocus);
        void Close();
        T GetService<T>() where T : class;
    }

    public partial interface IViewFrame : IFrame
    {
        string ViewId { get; }
        IView View { get; }
        IWorkingContext WorkingContext { get; }
        bool Visible { get; }
        bool CanActivate { get; }
        event EventHandler VisibleChanged;
        event CancelEventHandler Closing;
    }

    public partial interface IEditorFrame : IFrame, IHierarchyFrame
    {
        MultiLanguageString Caption { get; set; }
        EditorState EditorState { get; set; }
        Icon Icon { get; set; }
    }

    public partial interface IEditorPageFrame : IFrame
    {
        IEnumerable<T> GetChildFramesRecursive<T>() where T : class;
    }

    public partial interface IFrameCreator
    {
        IFrame Show(string viewId, object payload);
    }

    // The editor snap-ins initialize a frame group through ISupportInitialize (BeginInit/EndInit).
    public partial interface IEditorFrameGroup : IFrameCreator, System.ComponentModel.ISupportInitialize
    {
        void Close();
        IEnumerable<T> GetFrames<T>() where T : class;
        T GetFrameForId<T>(string viewId) where T : class;
        void RegisterUndoSupport(RegisterUndoSupportParams undoSupportParams);
        void RegisterUndoSupport(string objectId, MultiLanguageString undoCaption, string commandId, IList commandObjects, IDictionary<string, string> customArguments);
    }

    public partial interface IViewManager
    {
        IEditorFrameGroup CreateEditorFrameGroup();
        IFrameCreator CreateFrameGroup(IFrame parentFrame);
        IViewManager GetViewManagerForOnlineReadonlyAwareEditorsV14Hack();
    }

    public partial interface IView : IServiceProvider
    {
        IViewFrame ViewFrame { get; set; }
        Control Control { get; }
        bool CanClose();
        void Close();
        void SetDomainLogic(IViewDomainLogic domainLogic);
        void SetPayload(object payload);
    }

    public partial interface IViewDomainLogic
    {
        void SetView(IView view);
    }

    public partial interface IMenuService
    {
        IContextMenu CreateContextMenu(string menuId, IList contextObjects, NameObjectCollection arguments = null);
        IContextMenu CreateContextMenu(IViewFrame viewFrame, IList contextObjects, NameObjectCollection arguments = null);
    }

    public partial interface ITaskCardService
    {
        void SwitchToPalette(string paletteId);
    }

    public partial interface ICommandUIUpdateData
    {
        IPropertyContainer PropertyContainer { get; set; }
        string PropertyName { get; set; }
    }

    public static partial class ViewUpdateOptions
    {
        public const int None = 0;
        public const int ActiveView = 1;
    }
}

namespace Siemens.Automation.FrameApplication.WindowManager
{
    public partial interface IViewSessionState
    {
        object GetSession(SessionReason sessionReason);
        void RestoreSession(object session, SessionReason sessionReason);
    }
}

namespace Siemens.Automation.FrameApplication.ViewManager
{
    // A view DLC: builds its control on first use, follows the visibility of the frame it is shown in and
    // hands session state and services to the overrides of the concrete view.
    public abstract partial class AbstractViewDlc<T> : IViewSessionState, IDisposable where T : Control
    {
        private T m_Control;
        private IViewFrame m_ViewFrame;
        private IViewDomainLogic m_DomainLogic;
        private bool m_Visible;

        public IWorkingContext WorkingContext { get; private set; }
        public virtual string ClassName { get { return GetType().FullName; } }
        public virtual PreDetachResults CanUnload { get { return PreDetachResults.ResultOk; } }

        public virtual bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public virtual void PostAttach() { }
        public virtual void PreDetach() { }

        public virtual void Detach()
        {
            Dispose();
            WorkingContext = null;
        }

        public virtual IDlc Clone(IWorkingContext workingContext)
        {
            return (IDlc)Activator.CreateInstance(GetType(), true);
        }

        public T Control
        {
            get
            {
                if (m_Control == null)
                {
                    m_Control = CreateViewControl();
                }
                return m_Control;
            }
        }

        Control IView.Control { get { return Control; } }

        protected abstract T CreateViewControl();

        public IViewFrame ViewFrame
        {
            get { return m_ViewFrame; }
            set
            {
                IViewFrame previous = m_ViewFrame;
                if (previous == value)
                {
                    return;
                }
                if (previous != null)
                {
                    previous.VisibleChanged -= OnFrameVisibleChanged;
                }
                m_ViewFrame = value;
                if (value != null)
                {
                    value.VisibleChanged += OnFrameVisibleChanged;
                }
                OnViewFrameChanged(value, previous);
                SetVisible(value != null && value.Visible);
            }
        }

        public bool Visible { get { return m_Visible; } }

        protected IViewDomainLogic DomainLogic { get { return m_DomainLogic; } }

        private void OnFrameVisibleChanged(object sender, EventArgs e)
        {
            SetVisible(m_ViewFrame != null && m_ViewFrame.Visible);
        }

        private void SetVisible(bool visible)
        {
            if (m_Visible != visible)
            {
                m_Visible = visible;
                OnVisibleChanged();
            }
        }

        protected virtual void OnViewFrameChanged(IViewFrame currentViewFrame, IViewFrame previousViewFrame) { }
        protected virtual void OnVisibleChanged() { }
        protected virtual void OnUICultureChanged() { }
        protected virtual void OnDomainLogicChanged(IViewDomainLogic currentDomainLogic, IViewDomainLogic previousDomainLogic) { }

        public void SetDomainLogic(IViewDomainLogic domainLogic)
        {
            IViewDomainLogic previous = m_DomainLogic;
            m_DomainLogic = domainLogic;
            OnDomainLogicChanged(domainLogic, previous);
        }

        public virtual void SetPayload(object payload) { }
        public virtual bool CanClose() { return true; }

        public virtual void Close()
        {
            ViewFrame = null;
        }

        protected virtual object GetService(Type serviceType)
        {
            return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
        }

        object IServiceProvider.GetService(Type serviceType) { return GetService(serviceType); }

        protected virtual object OnGetSessionState(SessionReason sessionReason) { return null; }
        protected virtual void OnRestoreSessionState(object session, SessionReason sessionReason) { }

        object IViewSessionState.GetSession(SessionReason sessionReason) { return OnGetSessionState(sessionReason); }
        void IViewSessionState.RestoreSession(object session, SessionReason sessionReason) { OnRestoreSessionState(session, sessionReason); }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && m_Control != null)
            {
                m_Control.Dispose();
                m_Control = null;
            }
        }
    }

    public abstract partial class AbstractTextViewDlc<T> where T : Control
    {
        protected AbstractTextViewDlc() : this(false) { }

        protected AbstractTextViewDlc(bool showsTextAreas)
        {
            ShowsTextAreas = showsTextAreas;
        }

        protected bool ShowsTextAreas { get; private set; }
    }
}
