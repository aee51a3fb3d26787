/*
 * Base for palette views that work beside a function chart editor: a derived class builds its
 * control in CreateViewControl(bool) and does its setup in Init, which runs only while the view
 * frame is visible, at creation or on a later visibility change, and is retried on each change
 * until it returns true. The editor is found lazily by searching the child frames of the enclosing
 * editor page frame for a view implementing IEsEditor; its ChartDeleted event is then forwarded to
 * the virtual ChartDeleted hook. Dispose unsubscribes, drops the editor and disposes the control.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UI.Controls;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    public abstract class PaletteBase : AbstractTextViewDlc<UserControl>
    {
        private IEsEditor m_Editor = null;
        private UserControl m_control = null;
        private bool m_Initialized = false;
        /// <summary>
        /// Set first in Dispose so the Editor getter no longer searches for or subscribes to an
        /// editor afterwards.
        /// </summary>
        private bool m_Disposed = false;
        
        protected abstract bool Init();
        protected abstract UserControl CreateViewControl(bool isVisible);

        /// <summary>
        /// Searches and caches on first use; while no editor is found it returns null and searches
        /// again on the next access, and it subscribes only when the field goes from null to an
        /// editor.
        /// </summary>
        protected IEsEditor Editor
        {
            get
            {
                if (m_Editor == null && !m_Disposed)
                {
                    m_Editor = GetActiveEditor();
                    if (m_Editor != null)
                    {
                        m_Editor.ChartDeleted += new EventHandler<EventArgs>(Editor_ChartDeleted);
                    }
                }
                return m_Editor;
            }
        }

        public UserControl UserControl
        {
            get
            {
                return m_control;
            }
            set
            {
                m_control = value;
            }
        }

        /// <summary>
        /// Setting this back to false makes Init run again on the next change to visible.
        /// </summary>
        public bool Initialized
        {
            get
            {
                return m_Initialized;
            }
            set
            {
                m_Initialized = value;
            }
        }

        protected PaletteBase()
            : base()
        {
        }

        /// <summary>
        /// Each unsubscribe passes a new delegate over the same method, which matches the one added
        /// in the Editor getter since equal target and method compare equal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            m_Disposed = true;
            if (m_Editor != null)
            {
                m_Editor.ChartDeleted -= new EventHandler<EventArgs>(Editor_ChartDeleted);
                m_Editor = null;
            }
            if (m_control != null)
            {
                m_control.Dispose();
                m_control = null;
            }
            // must be called as last statement of this method
            base.Dispose(disposing);
        }

        /// <summary>
        /// With no view frame the palette counts as hidden, Init is deferred and Initialized stays
        /// false until OnVisibleChanged sees the frame visible.
        /// </summary>
        protected override UserControl CreateViewControl()
        {
            bool isVisible = false;
            if (this.ViewFrame != null)
            {
                isVisible = this.ViewFrame.Visible;
            }
            this.UserControl = this.CreateViewControl(isVisible);
            if (isVisible)
            {
                this.Initialized = this.Init();
            }
            return this.UserControl;
        }

        /// <summary>
        /// A visibility change before the control exists is ignored here, because CreateViewControl
        /// checks visibility itself when it runs.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            if (this.UserControl != null)    // controls are already created?
            {
                if (this.ViewFrame.Visible)
                {
                    if (!this.Initialized)   // initialization not yet performed?
                    {
                        this.Initialized = this.Init();
                    }
                }
            }
            base.OnVisibleChanged();
        }


        /// <summary>
        /// Called from the editor's ChartDeleted event; the base does nothing.
        /// </summary>
        protected virtual void ChartDeleted()
        {
        }
        /// <summary>
        /// Goes through the Editor getter, so it may start the editor search; returns null when
        /// there is no editor, the editor is no IServiceProvider, or it offers no IClipboardTarget.
        /// </summary>
        public IClipboardTarget GetClipboardTarget()
        {
            IServiceProvider editor = Editor as IServiceProvider;
            if (editor != null)
            {
                return editor.GetService(typeof(IClipboardTarget)) as IClipboardTarget;
            }
            return null;
        }

        /// <summary>
        /// Returns the first child view, in the order GetChildFramesRecursive yields them, that
        /// implements IEsEditor; null when there is no view frame, no editor page frame, or no
        /// match.
        /// </summary>
        private IEsEditor GetActiveEditor()
        {
            if (this.ViewFrame != null)
            {
                IEditorPageFrame editorPageFrame = this.ViewFrame.GetService(typeof(IEditorPageFrame)) as IEditorPageFrame;
                if (editorPageFrame != null)
                {
                    IEnumerable<IViewFrame> childFrames = editorPageFrame.GetChildFramesRecursive<IViewFrame>();
                    if (childFrames != null)
                    {
                        foreach (IViewFrame childFrame in childFrames)
                        {
                            IView view = childFrame.View;
                            if (view is IEsEditor)
                            {
                                return view as IEsEditor;
                            }
                        }
                    }
                }
            }
            return null;
        }

        private void Editor_ChartDeleted(object sender, EventArgs e)
        {
            this.ChartDeleted();
        }
    }
}
