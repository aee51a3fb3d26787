/*
 * Provides the wizard's bottom bar of eight buttons and turns each click into one
 * GuiCommunicationOccured event for the page logic. ApplyRessources fills in fonts and localized
 * texts when the language changes, and the public properties let callers show, enable or relabel
 * each button. All eight Click events go to Button_Click, which blocks re-entry, disables every
 * button and raises the event under a wait cursor. The buttons stay disabled afterwards, so
 * subscribers must re-enable the ones they want through the Enabled properties. On entering the
 * control, focus goes to Next, or to Quit when Save is shown but disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    public partial class Navigation : UserControl, IGuiBase
    {
        /// <summary>
        /// Language ID last applied by ApplyRessources; starting at -1 makes the first call apply
        /// fonts and texts for any other ID.
        /// </summary>
        protected int m_nCurrentLanguage = -1;

        #region construction

        public Navigation()
        {
            InitializeComponent();
        }

        public void ApplySkin()
        {
        }

        /// <summary>
        /// Reapplies fonts and texts only when the resources report a different language than last
        /// time, so repeated calls for the same language leave texts set through the Text
        /// properties in place. The control's own Font is set too, because ButtonFontSetBold,
        /// ButtonFontSetRegular and the Reboot and Save Enabled setters derive their fonts from it.
        /// </summary>
        internal void ApplyRessources(Ressources oResources)
        {
            if (m_nCurrentLanguage != oResources.GetActualLanguageID())
            {
                FontInformation oFontInfo = oResources.GetFontInformation();

                //Fonts
                Font = oFontInfo.ButtonLabelFont;
                m_btnCancel.Font = oFontInfo.ButtonLabelFont;
                m_btnHelp.Font = oFontInfo.ButtonLabelFont;
                m_btnNext.Font = oFontInfo.ButtonLabelFont;
                m_btnPrevious.Font = oFontInfo.ButtonLabelFont;
                m_btnQuit.Font = oFontInfo.ButtonLabelFont;
                m_btnReboot.Font = oFontInfo.ButtonLabelFont;
                m_btnSave.Font = oFontInfo.ButtonLabelFont;
                m_btnRetry.Font = oFontInfo.ButtonLabelFont;

                //Ressources
                m_btnCancel.Text   = oResources.GetRessource(Ressources.RessourceID.Button_Cancel);
                m_btnHelp.Text     = oResources.GetRessource(Ressources.RessourceID.Button_Help);
                m_btnNext.Text     = oResources.GetRessource(Ressources.RessourceID.Button_Next);
                m_btnPrevious.Text = oResources.GetRessource(Ressources.RessourceID.Button_Previous);
                m_btnQuit.Text     = oResources.GetRessource(Ressources.RessourceID.DoneSuccessFull_ButtonFinish);
                m_btnReboot.Text   = oResources.GetRessource(Ressources.RessourceID.DoneSuccessFull_ButtonReboot);
                m_btnSave.Text     = oResources.GetRessource(Ressources.RessourceID.RecordFinishSave);
                m_btnRetry.Text    = oResources.GetRessource(Ressources.RessourceID.Retry);

                // Stored last, after every font and text is set, so an exception above keeps the
                // old ID and the next call tries again.
                m_nCurrentLanguage = oResources.GetActualLanguageID();
            }
        }

        #region public services

        /// <summary>
        /// Gives the chosen button a bold copy of the control's current Font and returns true; it
        /// returns false and changes nothing when GetButtonInstance has no button for the value.
        /// </summary>
        public bool ButtonFontSetBold(NavigationButton eButton)
        {
            bool bRetVal = false;
            Button oButtonInstance = GetButtonInstance(eButton);

            if (oButtonInstance != null)
            {
                oButtonInstance.Font = new Font(Font, FontStyle.Bold);
                bRetVal = true;
            }

            return bRetVal;
        }

        /// <summary>
        /// Same as ButtonFontSetBold but uses a regular copy of the control's Font, which undoes a
        /// bold font set by that method or by the Reboot and Save Enabled setters.
        /// </summary>
        public bool ButtonFontSetRegular(NavigationButton eButton)
        {
            bool bRetVal = false;
            Button oButtonInstance = GetButtonInstance(eButton);

            if (oButtonInstance != null)
            {
                oButtonInstance.Font = new Font(Font, FontStyle.Regular);
                bRetVal = true;
            }

            return bRetVal;
        }
#endregion

        /// <summary>
        /// Maps each NavigationButton value to its button field; any value without a case gives
        /// null, which the font methods turn into a false result.
        /// </summary>
        private Button GetButtonInstance(NavigationButton eButton)
        {
            Button oRetVal = null;
            switch (eButton)
            {
                case NavigationButton.Cancel:
                    oRetVal = m_btnCancel;
                    break;
                case NavigationButton.Help:
                    oRetVal = m_btnHelp;
                    break;
                case NavigationButton.Next:
                    oRetVal = m_btnNext;
                    break;
                case NavigationButton.Prev:
                    oRetVal = m_btnPrevious;
                    break;
                case NavigationButton.Reboot:
                    oRetVal = m_btnReboot;
                    break;
                case NavigationButton.Save:
                    oRetVal = m_btnSave;
                    break;
                case NavigationButton.Quit:
                    oRetVal = m_btnQuit;
                    break;
                case NavigationButton.Retry:
                    oRetVal = m_btnRetry;
                    break;
                default:
                    oRetVal = null;
                    break;
            }

            return oRetVal;
        }

        #endregion
        #region gui properties
        /// <summary>
        /// Exposes the Next button itself so callers can use members beyond visibility, enabled
        /// state and text, as Navigation_Enter does with Focus.
        /// </summary>
        public Button ButtonNext
        {
            get { return m_btnNext; }
        }

        /// <summary>
        /// This and the following Visible, Enabled and Text properties pass straight through to
        /// their button; none of them updates m_nCurrentLanguage, so a later ApplyRessources for a
        /// new language overwrites any text set here.
        /// </summary>
        public bool ButtonNextVisible
        {
            get { return m_btnNext.Visible; }
            set { m_btnNext.Visible = value; }
        }

        public bool ButtonNextEnabled
        {
            get { return m_btnNext.Enabled; }
            set { m_btnNext.Enabled = value; }
        }

        public string ButtonNextText
        {
            get { return m_btnNext.Text; }
            set { m_btnNext.Text = value; }
        }

        public bool ButtonPreviousVisible
        {
            get { return m_btnPrevious.Visible; }
            set { m_btnPrevious.Visible = value; }
        }

        public bool ButtonPreviousEnabled
        {
            get { return m_btnPrevious.Enabled; }
            set { m_btnPrevious.Enabled = value; }
        }

        public string ButtonPreviousText
        {
            get { return m_btnPrevious.Text; }
            set { m_btnPrevious.Text = value; }
        }
        public bool ButtonCancelVisible
        {
            get { return m_btnCancel.Visible; }
            set { m_btnCancel.Visible = value; }
        }

        public bool ButtonCancelEnabled
        {
            get { return m_btnCancel.Enabled; }
            set { m_btnCancel.Enabled = value; }
        }

        public string ButtonCancelText
        {
            get { return m_btnCancel.Text; }
            set { m_btnCancel.Text = value; }
        }

        public bool ButtonQuitVisible
        {
            get { return m_btnQuit.Visible; }
            set { m_btnQuit.Visible = value; }
        }

        public bool ButtonQuitEnabled
        {
            get { return m_btnQuit.Enabled; }
            set { m_btnQuit.Enabled = value; }
        }

        public string ButtonQuitText
        {
            get { return m_btnQuit.Text; }
            set { m_btnQuit.Text = value; }
        }

        public bool ButtonRetryVisible
        {
            get { return m_btnRetry.Visible; }
            set { m_btnRetry.Visible = value; }
        }

        public bool ButtonRetryEnabled
        {
            get { return m_btnRetry.Enabled; }
            set { m_btnRetry.Enabled = value; }
        }

        public string ButtonRetryText
        {
            get { return m_btnRetry.Text; }
            set { m_btnRetry.Text = value; }
        }        
           
        public bool ButtonRebootVisible {
            get { return m_btnReboot.Visible; }
            set { m_btnReboot.Visible = value; }
        }

        /// <summary>
        /// Enabling also makes the Reboot button bold, based on the control's Font; disabling keeps
        /// whatever font the button had, so it stays bold until ButtonFontSetRegular is called.
        /// </summary>
        public bool ButtonRebootEnabled {
            get { return m_btnReboot.Enabled; }
            set { 
                m_btnReboot.Enabled = value;
                if (m_btnReboot.Enabled) {
                    m_btnReboot.Font = new Font(this.Font, FontStyle.Bold);
                }
            }
        }

        public string ButtonRebootText {
            get { return m_btnReboot.Text; }
            set { m_btnReboot.Text = value; }
        }

        public bool ButtonSaveVisible
        {
            get { return m_btnSave.Visible; }
            set { m_btnSave.Visible = value; }
        }

        /// <summary>
        /// Same rule as the Reboot button: enabling Save makes it bold, and disabling leaves its
        /// font unchanged.
        /// </summary>
        public bool ButtonSaveEnabled
        {
            get { return m_btnSave.Enabled; }
            set
            {
                m_btnSave.Enabled = value;
                if (m_btnSave.Enabled)
                {
                    m_btnSave.Font = new Font(this.Font, FontStyle.Bold);
                }
            }
        }

        public string ButtonSaveText
        {
            get { return m_btnSave.Text; }
            set { m_btnSave.Text = value; }
        }

        public bool ButtonHelpVisible
        {
            get { return m_btnHelp.Visible; }
            set { m_btnHelp.Visible = value; }
        }

        public bool ButtonHelpEnabled
        {
            get { return m_btnHelp.Enabled; }
            set { m_btnHelp.Enabled = value; }
        }

        public string ButtonHelpText
        {
            get { return m_btnHelp.Text; }
            set { m_btnHelp.Text = value; }
        }
#endregion

        #region events
        /// <summary>
        /// Raised once for each accepted click, carrying the navigation direction or the save
        /// request; the sender is the clicked button.
        /// </summary>
        public event EventHandler<GuiCommunicationEventArgs> GuiCommunicationOccured;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected void OnGuiCommunicationOccured(object sender, GuiCommunicationEventArgs e)
        {
            if (GuiCommunicationOccured != null)
                GuiCommunicationOccured(sender, e);
        }

        /// <summary>
        /// Set while a click is being handled, so a click that arrives again before the event
        /// handlers return is ignored.
        /// </summary>
        private bool bNavigationDisabled = false;
        /// <summary>
        /// The button is identified by comparing its Name with each field's Name, in the order
        /// Cancel, Quit, Reboot, Help, Next, Previous, Retry, Save. Reboot reports the same Quit
        /// direction as the Quit button. Save sets the direction to undef and changes the event
        /// type from Navigation to SaveRecordForced.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            if (bNavigationDisabled) return;
            bNavigationDisabled = true;
            Button oSenderButton = sender as Button;
            if (sender == null)
            {
                throw new Exception("Internal error in Navigation Ctrl: Expected Button type as sender");
            }

            GuiCommunicationEventArgs oGuiComArgs = new GuiCommunicationEventArgs();
            oGuiComArgs.Type = GuiCommunicationEventArgs.EventType.Navigation;

            if (oSenderButton.Name == m_btnCancel.Name)
            {
                oGuiComArgs.NavDirection = NavigationDirection.Cancel;
            }
            else if (oSenderButton.Name == m_btnQuit.Name)
            { 
                oGuiComArgs.NavDirection = NavigationDirection.Quit;
            }
            else if (oSenderButton.Name == m_btnReboot.Name)
            {
                oGuiComArgs.NavDirection = NavigationDirection.Quit;
            }
            else if (oSenderButton.Name == m_btnHelp.Name)
            {
                oGuiComArgs.NavDirection = NavigationDirection.Help;
            }
            else if (oSenderButton.Name == m_btnNext.Name)
            {
                oGuiComArgs.NavDirection = NavigationDirection.Next;
            }
            else if (oSenderButton.Name == m_btnPrevious.Name)
            {
                oGuiComArgs.NavDirection = NavigationDirection.Previous;
            }
            else if (oSenderButton.Name == m_btnRetry.Name)
            {
                oGuiComArgs.NavDirection = NavigationDirection.Retry;
            }
            else if (oSenderButton.Name == m_btnSave.Name)
            {
                oGuiComArgs.NavDirection = NavigationDirection.undef;
                oGuiComArgs.Type = GuiCommunicationEventArgs.EventType.SaveRecordForced;
            }
            else
            {
                return;
            }

            // All buttons are disabled before the event so none can be clicked while subscribers
            // act; nothing here enables them again, so subscribers set the Enabled properties for
            // the next state.
            m_btnCancel.Enabled = false;
            m_btnHelp.Enabled = false;
            m_btnNext.Enabled = false;
            m_btnPrevious.Enabled = false;
            m_btnQuit.Enabled = false;
            m_btnReboot.Enabled = false;
            m_btnSave.Enabled = false;
            m_btnRetry.Enabled = false;

            // The wait cursor covers only the synchronous run of the handlers; the default cursor
            // and the click guard are restored once every subscriber has returned.
            Cursor.Current = Cursors.WaitCursor;
            OnGuiCommunicationOccured(sender, oGuiComArgs);
            Cursor.Current = Cursors.Default;
            bNavigationDisabled = false;
        }
        #endregion

        /// <summary>
        /// Runs when focus enters the bar; if Next is disabled and the Save case does not apply,
        /// focus stays wherever WinForms placed it.
        /// </summary>
        private void Navigation_Enter(object sender, EventArgs e)
        {
            // try to give the focus to the next button
            if (ButtonNext.Enabled)
            {
                ButtonNext.Focus();
            }
            else if (this.ButtonSaveVisible && !ButtonSaveEnabled)
            {
                // Quit aspect Bug 4040
                m_btnQuit.Focus();
            }
        }
    }
}
