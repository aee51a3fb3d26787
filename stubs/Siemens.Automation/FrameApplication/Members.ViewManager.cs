// Stand-in for the engineering platform's view manager (Siemens.Automation.FrameApplication, outside host): the DLC
// "Siemens.Automation.FrameApplication.ViewManager" shows the view DLC registered for a view id in a window of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.FrameApplication
{
    public partial class ViewManagerDlc : IDlc, IViewManager
    {
        public const string DlcId = "Siemens.Automation.FrameApplication.ViewManager";

        public IWorkingContext WorkingContext { get; private set; }
        // Views live in a view context: the manager's own, else one below it.
        private IWorkingContext ViewContext => WorkingContext == null || WorkingContext.IsViewContext ? WorkingContext
            : m_ViewContext ?? (m_ViewContext = new Basics.WorkingContext(WorkingContextEnvironment.Client, WorkingContext, WorkingContext));
        private IWorkingContext m_ViewContext;
        public string ClassName { get { return GetType().FullName; } }
        public PreDetachResults CanUnload { get { return PreDetachResults.ResultOk; } }
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { WorkingContext = null; }
        public IDlc Clone(IWorkingContext workingContext) { return new ViewManagerDlc(); }

        public IEditorFrameGroup CreateEditorFrameGroup() { return new FrameGroup(this, null); }
        public IFrameCreator CreateFrameGroup(IFrame parentFrame) { return new FrameGroup(this, parentFrame); }
        public IViewManager GetViewManagerForOnlineReadonlyAwareEditorsV14Hack() { return this; }

        // The frames shown together, with the undo support registered for them.
        private sealed class FrameGroup : IEditorFrameGroup
        {
            private readonly ViewManagerDlc m_Manager;
            private readonly IFrame m_Parent;
            private readonly List<HostedViewFrame> m_Frames = new List<HostedViewFrame>();
            private readonly List<object> m_UndoSupport = new List<object>();
            private bool m_Initializing;

            internal FrameGroup(ViewManagerDlc manager, IFrame parent)
            {
                m_Manager = manager;
                m_Parent = parent;
            }

            public void BeginInit() { m_Initializing = true; }

            public void EndInit()
            {
                m_Initializing = false;
                foreach (HostedViewFrame frame in m_Frames)
                {
                    frame.ShowWindow();
                }
            }

            public IFrame Show(string viewId, object payload)
            {
                IWorkingContext workingContext = m_Manager.ViewContext;
                var view = workingContext == null ? null : workingContext.DlcManager.Load(viewId) as IView;
                if (view == null)
                {
                    throw new FrameApplicationException("No view is registered for the id '" + viewId + "'.");
                }
                var frame = new HostedViewFrame(this, m_Parent, viewId, view, workingContext);
                m_Frames.Add(frame);
                view.ViewFrame = frame;
                view.SetPayload(payload);
                // The view shown last has the focus: commands no registered target takes go to it.
                var router = m_Manager.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandRouter") as global::Siemens.Automation.CommonServices.CommandRouter;
                if (router != null) router.FocusedComponent = view;
                if (!m_Initializing)
                {
                    frame.ShowWindow();
                }
                else
                {
                    // The frame's window opens with the frame; its view goes into it once the group is initialised. (Mapped
                    // only then, after the views' initialisation, the window took long enough for the timers a view armed
                    // there to come due together: Mono's timer loop skips the timer after one that stops itself, and the
                    // chart editor's first route could run before its blocks were placed.)
                    frame.FrameControl.Show();
                }
                return frame;
            }

            public void Close()
            {
                foreach (HostedViewFrame frame in m_Frames.ToList())
                {
                    frame.Close();
                }
            }

            internal void Remove(HostedViewFrame frame) { m_Frames.Remove(frame); }
            public IEnumerable<T> GetFrames<T>() where T : class { return m_Frames.OfType<T>().ToList(); }
            public T GetFrameForId<T>(string viewId) where T : class { return m_Frames.FirstOrDefault(f => f.ViewId == viewId) as T; }
            public void RegisterUndoSupport(RegisterUndoSupportParams undoSupportParams) { m_UndoSupport.Add(undoSupportParams); }

            public void RegisterUndoSupport(string objectId, MultiLanguageString undoCaption, string commandId, IList commandObjects, IDictionary<string, string> customArguments)
            {
                m_UndoSupport.Add(objectId);
            }
        }

        // A view in a window: the window's state is the frame's state, and the frame's services are the view's.
        private sealed class HostedViewFrame : IViewFrame, IEditorFrame
        {
            private readonly FrameGroup m_Group;
            private readonly Form m_Window;
            private MultiLanguageString m_Caption;
            private MultiLanguageString m_ShortCaption;

            internal HostedViewFrame(FrameGroup group, IFrame parent, string viewId, IView view, IWorkingContext workingContext)
            {
                m_Group = group;
                ParentFrame = parent;
                ViewId = viewId;
                View = view;
                WorkingContext = workingContext;
                m_Window = new Form { Text = viewId, Size = new Size(800, 600) };
                m_Window.FormClosing += (sender, e) => Closing?.Invoke(this, e);
                m_Window.FormClosed += (sender, e) => OnWindowClosed();
                m_Window.VisibleChanged += (sender, e) => VisibleChanged?.Invoke(this, EventArgs.Empty);
                m_Window.Activated += (sender, e) => Activated?.Invoke(this, EventArgs.Empty);
            }

            public string ViewId { get; private set; }
            public IView View { get; private set; }
            public IWorkingContext WorkingContext { get; private set; }
            public IFrame ParentFrame { get; private set; }
            public Control FrameControl { get { return m_Window; } }
            public bool IsClosed { get; private set; }
            public bool Visible { get { return !IsClosed && m_Window.Visible; } }
            public bool CanActivate { get { return !IsClosed; } }
            public EditorState EditorState { get; set; }
            public Icon Icon { get { return m_Window.Icon; } set { m_Window.Icon = value; } }
            public event EventHandler Activated;
            public event EventHandler Closed;
            public event EventHandler VisibleChanged;
            public event CancelEventHandler Closing;

            public MultiLanguageString Caption
            {
                get { return m_Caption ?? new MultiLanguageString(m_Window.Text); } // the window's text until a caption is set
                set { m_Caption = value; m_Window.Text = value == null ? ViewId : value.ToString(); }
            }

            public MultiLanguageString ShortCaption
            {
                get { return m_ShortCaption; }
                set { m_ShortCaption = value; }
            }

            internal void ShowWindow()
            {
                if (IsClosed || m_Window.Visible && View.Control?.Parent == m_Window)
                {
                    return;
                }
                Control control = View.Control;
                if (control != null && control.Parent != m_Window)
                {
                    control.Dock = DockStyle.Fill;
                    m_Window.Controls.Add(control);
                }
                m_Window.Show();
            }

            public void Activate(bool setFocus)
            {
                ShowWindow();
                m_Window.Activate();
                if (setFocus && View.Control != null)
                {
                    View.Control.Focus();
                }
            }

            public void Close()
            {
                if (!IsClosed && View.CanClose())
                {
                    m_Window.Close();
                    if (!m_Window.Visible)
                    {
                        OnWindowClosed();
                    }
                }
            }

            private void OnWindowClosed()
            {
                if (IsClosed)
                {
                    return;
                }
                IsClosed = true;
                View.Close();
                m_Group.Remove(this);
                Closed?.Invoke(this, EventArgs.Empty);
            }

            public object GetService(Type serviceType)
            {
                if (serviceType != null && serviceType.IsInstanceOfType(this))
                {
                    return this;
                }
                return View.GetService(serviceType);
            }

            public T GetService<T>() where T : class { return GetService(typeof(T)) as T; }
            public IEnumerable<T> GetChildFrames<T>() where T : class { return m_Group.GetFrames<T>().Where(f => !ReferenceEquals(f, this)).ToList(); }
        }
    }
}
