using System;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session;
using Siemens.Welrator.Testsuite.Common.Licensing;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense.SessionInfo
{
    /// <summary>
    /// Represents the intellisense session information support.
    /// </summary>
    internal class IntellisenseSessionInfoSupport : IIntellisenseSessionInfoSupport
    {
        #region fields

        /// <summary>
        /// The <see cref="IAutoCompletionSessionInfoSupport"/> instance.
        /// </summary>
        private IAutoCompletionSessionInfoSupport m_Support;

        /// <summary>
        /// The session information.
        /// </summary>
        private static AutoCompletionSessionInfo m_SessionInfo;

        /// <summary>
        /// The intellisense window settings.
        /// </summary>
        private IAutoCompletionWindowSettings m_Settings;

        #endregion

        #region methods

        /// <summary>
        /// Sets the auto-completion session informaion support.
        /// </summary>
        /// <param name="value">The new value.</param>
        private void SetSupport(IAutoCompletionSessionInfoSupport value)
        {
            // Attaching the same instance again would subscribe the handlers twice, so an
            // unchanged support is skipped.
            if (ReferenceEquals(m_Support, value))
            {
                return;
            }

            // Handlers come off the old support before the field is replaced; otherwise they would
            // stay subscribed and keep firing for it.
            if (m_Support != null)
            {
                DetachSupport();
            }

            m_Support = value;

            // With null this only clears, which is how CleanUp detaches.
            AttachSupport();
        }

        /// <summary>
        /// Attachs the specified <see cref="IAutoCompletionSessionInfoSupport"/>.
        /// </summary>
        private void AttachSupport()
        {
            if (m_Support == null)
            {
                return;
            }

            m_Support.AutoCompletionControlOpening += Support_AutoCompletionControlOpening;
            m_Support.AutoCompletionControlClosing += Support_AutoCompletionControlClosing;
        }

        /// <summary>
        /// Detachs the specified <see cref="IAutoCompletionSessionInfoSupport"/>.
        /// </summary>
        private void DetachSupport()
        {
            if (m_Support == null)
            {
                return;
            }

            m_Support.AutoCompletionControlOpening -= Support_AutoCompletionControlOpening;
            m_Support.AutoCompletionControlClosing -= Support_AutoCompletionControlClosing;
        }

        #endregion

        #region IAutoCompletionSessionInfoSupport implementation

        /// <summary>
        /// Event handler for AutoCompletionControlClosing event of the Source property.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the event.</param>
        private void Support_AutoCompletionControlClosing(Object sender, EventArgs e)
        {
            // Gets called when the Intellisense Window is closed

            m_Support.RetreiveSessionInfo(sender, ref m_SessionInfo);

            // The session info is static, so the window size captured on closing is shared by
            // every instance; settings, when configured, also receive it.
            m_Settings?.StoreSettings(m_SessionInfo);
        }

        /// <summary>
        /// Event handler for AutoCompletionControlOpening event of the Source property.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the event.</param>
        private void Support_AutoCompletionControlOpening(Object sender, EventArgs e)
        {
            // Gets called when the Intellisense Window is opened

            if (m_SessionInfo != null && m_SessionInfo.AutoCompletionInfo.Width > 0 && m_SessionInfo.AutoCompletionInfo.Height > 0)
            {
                // The stored size is applied only when width and height are both positive; before
                // any window has closed, the window opens with its default size.
                m_Settings?.LoadSettings(m_SessionInfo);

                // Settings load into the session info before it is handed to the window, so their
                // values take part in what is applied.
                m_Support.LoadSessionInfo(sender, ref m_SessionInfo);

                return;
            }
        }

        #endregion

        #region IIntellisenseSessionInfoSupport implementation

        /// <summary>
        /// Configures the support.
        /// </summary>
        /// <param name="support">The IAutoCompletionSessionInfoSupport instance.</param>
        /// <param name="settings">The null value or the settings instance.</param>
        public void Configure(IAutoCompletionSessionInfoSupport support, IAutoCompletionWindowSettings settings = null)
        {
            // Null is rejected here; removing the support goes through CleanUp.
            if (support == null)
            {
                throw new ArgumentNullException("support");
            }

            SetSupport(support);

            // Each call replaces the settings; null means nothing is stored or loaded beyond the
            // static session info.
            m_Settings = settings;
        }

        /// <summary>
        /// Cleans up the support.
        /// </summary>
        public void CleanUp()
        {
            SetSupport(null);
        }

        #endregion
    }
}
