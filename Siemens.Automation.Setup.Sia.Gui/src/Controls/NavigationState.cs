using System.Windows.Forms;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    /// <summary>
    /// Holder for the enable and visible flags of the wizard buttons, plus the Next button's text
    /// and bold state. Setting a value only stores it; no control is changed here.
    /// </summary>
    public class NavigationState
    {
        /// <summary>
        /// Every flag starts false, so a new instance describes a wizard with all buttons hidden
        /// and disabled until a caller sets them.
        /// </summary>
        private bool m_bCancelEnable;
        private bool m_bCancelVisible;
        private bool m_bPreviousEnable;
        private bool m_bPreviousVisible;
        private bool m_bNextEnable;
        private bool m_bNextVisible;
        private bool m_bHelpEnable;
        private bool m_bHelpVisible;
        private bool m_bQuitEnable;
        private bool m_bQuitVisible;
        private bool m_bRebootEnable;
        private bool m_bRebootVisible;
        private bool m_bSaveEnable;
        private bool m_bSaveVisible;
        private bool m_bRetryEnable;
        private bool m_bRetryVisible;
        /// <summary>
        /// Starts false, so the Next button is in regular weight unless this is set.
        /// </summary>
        private bool m_ButtonNextFontBold;
        // <summary>
        // Get/Set the enable state of the cancel button
        // </summary>
        public bool ButtonCancelEnable
        {
            get { return m_bCancelEnable; }
            set { m_bCancelEnable = value; }
        }
        // <summary>
        // Get/Set the visible state of the cancel button
        // </summary>
        public bool ButtonCancelVisible
        {
            get { return m_bCancelVisible; }
            set { m_bCancelVisible = value; }
        }
        // <summary>
        // Get/Set the enable state of the previous button
        // </summary>
        public bool ButtonPreviousEnable
        {
            get { return m_bPreviousEnable; }
            set { m_bPreviousEnable = value; }
        }
        // <summary>
        // Get/Set the visible state of the previous button
        // </summary>
        public bool ButtonPreviousVisible
        {
            get { return m_bPreviousVisible; }
            set { m_bPreviousVisible = value; }
        }
        // <summary>
        // Get/Set the enable state of the next button
        // </summary>
        public bool ButtonNextEnable
        {
            get { return m_bNextEnable; }
            set { m_bNextEnable = value; }
        }
        // <summary>
        // Get/Set the visible state of the next button
        // </summary>
        public bool ButtonNextVisible
        {
            get { return m_bNextVisible; }
            set { m_bNextVisible = value; }
        }
        // <summary>
        // Get/Set the enable state of the help button
        // </summary>
        public bool ButtonHelpEnable
        {
            get { return m_bHelpEnable; }
            set { m_bHelpEnable = value; }
        }
        // <summary>
        // Get/Set the visible state of the help button
        // </summary>
        public bool ButtonHelpVisible
        {
            get { return m_bHelpVisible; }
            set { m_bHelpVisible = value; }
        }
        // <summary>
        // Get/Set the enable state of the quit button
        // </summary>
        public bool ButtonQuitEnable
        {
            get { return m_bQuitEnable; }
            set { m_bQuitEnable = value; }
        }
        // <summary>
        // Get/Set the visible state of the quit button
        // </summary>
        public bool ButtonQuitVisible
        {
            get { return m_bQuitVisible; }
            set { m_bQuitVisible = value; }
        }
        // <summary>
        // Get/Set the enable state of the reboot button
        // </summary>
        public bool ButtonRebootEnable
        {
            get { return m_bRebootEnable; }
            set { m_bRebootEnable = value; }
        }
        // <summary>
        // Get/Set the visible state of the reboot button
        // </summary>
        public bool ButtonRebootVisible
        {
            get { return m_bRebootVisible; }
            set { m_bRebootVisible = value; }
        }
        // <summary>
        // Get/Set the enable state of the save button
        // </summary>
        public bool ButtonSaveEnable
        {
            get { return m_bSaveEnable; }
            set { m_bSaveEnable = value; }
        }
        // <summary>
        // Get/Set the visible state of the save button
        // </summary>
        public bool ButtonSaveVisible
        {
            get { return m_bSaveVisible; }
            set { m_bSaveVisible = value; }
        }
        // <summary>
        // Get/Set the enable state of the retry button
        // </summary>
        public bool ButtonRetryEnable
        {
            get { return m_bRetryEnable; }
            set { m_bRetryEnable = value; }
        }
        // <summary>
        // Get/Set the visible state of the retry button
        // </summary>
        public bool ButtonRetryVisible
        {
            get { return m_bRetryVisible; }
            set { m_bRetryVisible = value; }
        }
        // <summary>
        // Get/Set the text of the next button
        // </summary>
        public string ButtonNextText
        {
            get { return m_ButtonNextText; }
            set { m_ButtonNextText = value; }
        }
        // <summary>
        // Get/Set whether the next button uses a bold font
        // </summary>
        public bool ButtonNextFontBold
        {
            get { return m_ButtonNextFontBold; }
            set { m_ButtonNextFontBold = value; }
        }

        /// <summary>
        /// Starts as an empty string rather than null. The setter stores any value unchanged, so
        /// null is possible once a caller assigns it.
        /// </summary>
        private string m_ButtonNextText = "";
    }
}
