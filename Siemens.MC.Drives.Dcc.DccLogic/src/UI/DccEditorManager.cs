/*
 * Tracks one open chart editor. It holds the working context, the edited domain object and the
 * view frame, owns an online-context banner manager, and subscribes to the DCC settings service so
 * that a settings change refreshes the chart display. Dispose undoes this setup in order: it first
 * calls the delegate given at construction so the owner can drop the manager, then removes the
 * settings handler and disposes the banner manager.
 */
using System;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState;

namespace Siemens.MC.Drives.Dcc.DccLogic.UI
{
    internal sealed class DccEditorManager : IDisposable
    {
        private readonly IWorkingContext m_WorkingContext;
        private readonly Siemens.Welrator.ES.Interfaces.IDomainObject m_DomainObject;
        private readonly IViewFrame m_ViewFrame;
        /// <summary>
        /// Called with this instance from Dispose, at most once because of m_IsDisposed;
        /// DccEditorExtensionService passes a callback that removes the manager from its list of
        /// open editors.
        /// </summary>
        private readonly Action<DccEditorManager> m_DisposeDelegate;
        private bool m_IsDisposed;

        private OnlineContextBannerManager OnlineContextBannerManager { get; set; }

        internal Siemens.Welrator.ES.Interfaces.IDomainObject DomainObject
        {
            get { return m_DomainObject; }
        }

        public DccEditorManager(IWorkingContext workingContext, IBrowsable editedObject, IViewFrame viewFrame, Action<DccEditorManager> disposeDelegate)
        {
            m_WorkingContext = workingContext;
            // Null when the edited object is not a domain object; SettingsOnSettingsChanged then
            // skips the refresh.
            m_DomainObject = editedObject as Siemens.Welrator.ES.Interfaces.IDomainObject;
            m_ViewFrame = viewFrame;
            m_DisposeDelegate = disposeDelegate;
            OnlineContextBannerManager = new OnlineContextBannerManager(m_WorkingContext, editedObject, viewFrame);

            var settingsService = Utilities.LoadService<IDccSettingsService>(workingContext);
            // The handler is removed again in Dispose, which loads the service anew from the same
            // working context.
            settingsService.SettingsChanged += SettingsOnSettingsChanged;
        }

        public void CloseEditor()
        {
            // Closing goes through the view frame's IEditorFrame service; if the frame offers none
            // or is already closed, nothing happens.
            var editorFrame = (IEditorFrame) m_ViewFrame.GetService(typeof (IEditorFrame));
            if (editorFrame != null && !editorFrame.IsClosed)
            {
                editorFrame.Close();
            }
        }

        /// <summary>
        /// Disposes the object and calls given <see cref="m_DisposeDelegate">delegate  </see>.
        /// </summary>
        /// <param name="disposing"> Is a boolean that must be <c> true</c> if you call thid method directly or in the destructor.</param>
        private void Dispose(bool disposing)
        {
            // Guards against repeated Dispose calls so the delegate, the unsubscribe and the
            // banner disposal each run only once.
            if (!m_IsDisposed)
            {
                if (disposing)
                {
                    m_DisposeDelegate(this);
                    var settingsService = Utilities.LoadService<IDccSettingsService>(m_WorkingContext);
                    settingsService.SettingsChanged -= SettingsOnSettingsChanged;
                    OnlineContextBannerManager.Dispose();
                    OnlineContextBannerManager = null;
                }

                m_IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Redraws the edited chart through the function charts frame's display control service
        /// whenever the DCC settings change.
        /// </summary>
        private void SettingsOnSettingsChanged(object sender, EventArgs e)
        {
            if (m_DomainObject != null)
            {
                var session = Utilities.LoadFunctionChartsFrame(m_WorkingContext);
                session.DisplayControlService.Refresh(m_DomainObject);
            }
        }
    }
}
