/*
 * Saves the state of the auto-completion window when it closes and restores it when it opens
 * again, by handling the opening and closing events of the configured support object. Configure
 * attaches to a support object and an optional settings store; CleanUp detaches it. The saved
 * state sits in a static field, so all instances share it.
 */
using System;

using Siemens.Automation.UI.Controls;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session;


namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense.SessionInfo
{
    internal class IntellisenseSessionInfoSupport : IIntellisenseSessionInfoSupport
    {
        private static AutoCompletionSessionInfo m_SessionInfo;
        private IAutoCompletionSessionInfoSupport m_Support;
        private IAutoCompletionWindowSettings m_Settings;

        #region private helper methods

        private void SetSupport(IAutoCompletionSessionInfoSupport value)
        {
            // Returning early on the same instance keeps the handlers from being added twice. The
            // old support is detached before it is replaced, and passing null only detaches.
            if (m_Support == value)
            {
                return;
            }

            if (m_Support != null)
            {
                DetachSupport();
            }

            m_Support = value;

            AttachSupport();
        }

        private void AttachSupport()
        {
            if (m_Support == null)
                return;

            m_Support.AutoCompletionControlOpening += Support_AutoCompletionControlOpening;
            m_Support.AutoCompletionControlClosing += Support_AutoCompletionControlClosing;
        }


        private void DetachSupport()
        {
            if (m_Support == null)
                return;

            m_Support.AutoCompletionControlOpening -= Support_AutoCompletionControlOpening;
            m_Support.AutoCompletionControlClosing -= Support_AutoCompletionControlClosing;
        }

        private void Support_AutoCompletionControlClosing(object sender, EventArgs e)
        {
            // Fills the shared session info from the closing control, then hands it to the
            // settings store when one is configured.
            m_Support.RetreiveSessionInfo(sender, ref m_SessionInfo);

            if (m_Settings == null)
                return;
            m_Settings.StoreSettings(m_SessionInfo);
        }

        private void Support_AutoCompletionControlOpening(object sender, EventArgs e)
        {
            // Nothing is restored before a first close has stored a size, or when the stored width
            // or height is zero or less.
            if (m_SessionInfo == null || m_SessionInfo.AutoCompletionInfo.Width <= 0 || m_SessionInfo.AutoCompletionInfo.Height <= 0)
            {
                return;
            }

            // Settings are loaded into the session info before it is applied, so stored settings
            // become part of what the control receives.
            if (m_Settings != null)
                m_Settings.LoadSettings(m_SessionInfo);

            m_Support.LoadSessionInfo(sender, ref m_SessionInfo);
        }

        #endregion private helper methods

        #region IIntellisenseSessionInfoSupport Members
        
        public void Configure(IAutoCompletionSessionInfoSupport support, IAutoCompletionWindowSettings settings = null)
        {
            if (support == null)
                throw new ArgumentNullException("support");

            SetSupport(support);

            m_Settings = settings;

        }

        
        public void CleanUp()
        {
            SetSupport(null);
        }
        #endregion IIntellisenseSessionInfoSupport Members
    }
}
