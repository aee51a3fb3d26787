using System;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using System.Drawing;
using Siemens.Automation.Setup.Core.Tools;
using Siemens.Automation.Setup.Core;

namespace Siemens.Automation.Setup.Sia.Gui
{
    public partial class DialogNewDir : Form
    {
        /// <summary>
        /// Handler type for ReturnDirName; it receives the text of the NewDir box unchanged.
        /// </summary>
        public delegate void ReturnDirNameEventHandler(string DirName);

        /// <summary>
        /// Raised only from the OK click, with non-empty text, before the dialog closes, so the
        /// owner has the name by the time ShowDialog returns.
        /// </summary>
        public event ReturnDirNameEventHandler ReturnDirName;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogNewDir"/> class.
        /// </summary>
        public DialogNewDir(string ActualNodeName)
        {
            // Controls are created here, so the handler wiring below must come after this call.
            InitializeComponent();

            // Click and TextChanged handlers are wired here, not in the designer file, so the
            // designer constructor below runs without them.
            this.Cancel_Button.Click += new System.EventHandler(Cancel_Button_Click);
            this.OK_Button.Click += new System.EventHandler(OK_Button_Click);
            NewDir.TextChanged += new EventHandler(NewDir_TextChanged);

            try
            {
                // OK starts disabled and only NewDir_TextChanged can enable it, so the dialog
                // cannot be confirmed before something is typed.
                OK_Button.Enabled = false;
                ParentDir.Text = ActualNodeName;
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the dialog is still returned to the caller.
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, ex.Message, "DialogNewDir", "New");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogNewDir"/> class for the designer.
        /// </summary>
        internal DialogNewDir()
        {
            // Designer-only: no handlers are attached, so OK and text validation do nothing here.
            InitializeComponent();
        }

        #endregion

        #region ApplyResources

        /// <summary>
        /// Applies the resources.
        /// </summary>
        /// <param name="oResources">The o resources.</param>
        public void ApplyResources(Environ.Ressources oResources)
        {
            this.Font = oResources.GetFontInformation().ContentFont;
            // Same resource as the label, but with '&' removed: in a label it marks a mnemonic,
            // while a window caption would show it literally.
            this.Text = oResources.GetRessource(Environ.Ressources.RessourceID.SearchFolder_NewFolder).Replace("&", "");
            this.lblNewDir.Text = oResources.GetRessource(Environ.Ressources.RessourceID.SearchFolder_NewFolder);
            this.lblParentNode.Text = oResources.GetRessource(Environ.Ressources.RessourceID.SearchFolder_CurrentFolder);
            OK_Button.Text = oResources.GetRessource(Environ.Ressources.RessourceID.ButtonOK);
            Cancel_Button.Text = oResources.GetRessource(Environ.Ressources.RessourceID.Button_Cancel);
        }
        #endregion

        #region CANCEL Button

        /// <summary>
        /// Handles the Click event of the Cancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Cancel_Button_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, ex.Message, "DialogNewDir", "Cancel_Button_Click");
            }
        }

        #endregion

        #region OK Button
        /// <summary>
        /// Handles the Click event of the OK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OK_Button_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Empty text leaves the dialog open even if OK is enabled, because the text check
                // does not reject an empty string by itself.
                if (!string.IsNullOrEmpty(NewDir.Text))
                {
                    DialogResult = DialogResult.OK;
                    if (ReturnDirName != null)
                    {
                        // Raised before Close so the subscriber stores the name while the result
                        // is already OK.
                        ReturnDirName(NewDir.Text);
                    }
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, ex.Message, "DialogNewDir", "OK_Button_Click");
            }
        }
        #endregion

        /// <summary>
        /// Handles the TextChanged event of the NewDir control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void NewDir_TextChanged(object sender, EventArgs e)
        {
            string strText = NewDir.Text;

            bool valid = PathTools.IsValidFileName(strText);
            // The '%' rule applies only to names that already pass the file-name check; for
            // example "data%1" is rejected.
            if (valid && !string.IsNullOrEmpty(strText))
            {
                valid = !strText.Contains("%");
            }

            // OK state and text colour follow every keystroke; red marks a rejected name.
            if (valid)
            {
                OK_Button.Enabled = true;
                NewDir.ForeColor = SystemColors.ControlText;
            }
            else
            {
                OK_Button.Enabled = false;
                NewDir.ForeColor = Color.Red;
            }
        }
    }
}
