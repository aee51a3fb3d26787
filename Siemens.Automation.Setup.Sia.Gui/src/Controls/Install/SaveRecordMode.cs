/*
 * Collects the reboot and error behavior for a recorded installation plus a target file path, and
 * writes them to the record file held by Installer.RecordPlayFile. ApplyResources fills in
 * localized texts and, only in the BeforeSave state, resets the options to their defaults;
 * AlignControls then stacks the controls vertically from their measured heights. Every path edit
 * or option change restarts one shared timer, whose tick validates the path and reports the result
 * to the host through a SaveRecordButton event. SaveRecordConfiguration copies the selections into
 * the record file, writes it, and reports success, failure or a stay on this page as further
 * events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Prop;
using Siemens.Automation.Setup.Sia.Gui.Environ;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    public partial class SaveRecordMode : BaseInstallCtrl
    {
        /// <summary>
        /// The state selects the status icon and text shown by ApplyResources; only BeforeSave also
        /// resets the option defaults.
        /// </summary>
        public enum SaveRecordModeDialogState
        {
            BeforeSave,
            SaveSuccess,
            SaveFail
        }

        /// <summary>
        /// Set to BeforeSave in the constructor and read on every ApplyResources call.
        /// </summary>
        public SaveRecordModeDialogState CurrentDialogState;
        /// <summary>
        /// Debounces path validation; its Tag holds the TextBox whose text the next tick checks.
        /// </summary>
        Timer m_TimerTbxLocationSavePath;

        /// <summary>
        /// Used whenever the location text yields no file name part, and for the initial path.
        /// </summary>
        const string c_defaultRecordFileName = "autoinstall.rec";
        string m_DirectoryChooseDialogCaption;
        /// <summary>
        /// Remembers the file name so that choosing a new folder in Browse keeps it.
        /// </summary>
        string m_lastUsedRecordFileName = c_defaultRecordFileName;

        public SaveRecordMode()
        {
            InitializeComponent();
            CurrentDialogState = SaveRecordModeDialogState.BeforeSave;
            m_TimerTbxLocationSavePath = new Timer();
            // Waiting one double-click time means validation runs only after typing pauses, not on
            // every keystroke.
            m_TimerTbxLocationSavePath.Interval = SystemInformation.DoubleClickTime;
            m_TimerTbxLocationSavePath.Tick += new EventHandler(m_TimerTbxLocationSavePath_Tick);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog oFolderBrowserDialog;

            try
            {
                // The file name part is taken from the current text, e.g. "C:\Rec\my.rec" gives
                // "my.rec"; an empty text or one ending in a separator gives an empty name and
                // falls back to the default.
                m_lastUsedRecordFileName = System.IO.Path.GetFileName(m_tbxLocation.Text);
                if (string.IsNullOrEmpty(m_lastUsedRecordFileName))
                {
                    m_lastUsedRecordFileName = c_defaultRecordFileName;
                }
                oFolderBrowserDialog = new FolderBrowserDialog();
                oFolderBrowserDialog.ShowNewFolderButton = true;
                // Only OK replaces the path; setting Text fires TextChanged, so the new path is
                // validated through the timer.
                if (oFolderBrowserDialog.ShowDialog(ParentForm) == DialogResult.OK)
                {
                    m_tbxLocation.Text = (System.IO.Path.Combine(oFolderBrowserDialog.SelectedPath, m_lastUsedRecordFileName));
                }
            }
            catch (Exception exc)
            {
                // Failures are logged as warnings and not rethrown, so the page stays open.
                MessageSender.RaiseLogMessage(this.GetType().Name, LogMessageSeverity.Warning,
                    "Exception while opening FolderBrowserDialog : " + exc.ToString(), "", "btnBrowse_Click()");
            }
        }

        public override void ApplyResources(Ressources oResources)
        {
            m_nCurrentLanguage = oResources.GetActualLanguageID();
            FontInformation fontInformation = oResources.GetFontInformation();
           

            CaptionFont = fontInformation.HeaderFont;
            CaptionText = oResources.GetRessource(Ressources.RessourceID.RecordFinishTitle);
            m_pictInfo.BackgroundImage = Properties.Resources.ICO_PE_InfoInformation;
            m_lblRecordDescription.Text = oResources.GetRessource(Ressources.RessourceID.RecordFinishDescription);
            m_lblRebootCase.Text = oResources.GetRessource(Ressources.RessourceID.RecordRebootCaseTitle);
            m_lblRebootCase.Font = fontInformation.SubHeaderFont;

            m_optRebootAuto.Text = oResources.GetRessource(Ressources.RessourceID.RecordRebootCaseAuto);
            m_optRebootSuppress.Text = oResources.GetRessource(Ressources.RessourceID.RecordRebootCaseSuppress);
            m_lbnRebootSuppressNote.Text = oResources.GetRessource(Ressources.RessourceID.RecordRebootCaseSuppressNote);
            m_optRebootUser.Text = oResources.GetRessource(Ressources.RessourceID.RecordRebootCaseUser);
            // These tags are the exact strings GetOnRebootValue returns and
            // SaveRecordConfiguration stores as OnRebootValue.
            m_optRebootAuto.Tag = "Auto";
            m_optRebootSuppress.Tag = "Suppress";
            m_optRebootUser.Tag = "User";
            // Defaults are forced only before a save, so calling ApplyResources again in the other
            // states keeps the user's selection.
            if (CurrentDialogState == SaveRecordModeDialogState.BeforeSave)
            {
                m_optRebootSuppress.Checked = true;
                m_optRebootAuto.Checked = false;
                m_optRebootUser.Checked = false;
            }

            m_lblErrorCase.Text = oResources.GetRessource(Ressources.RessourceID.RecordErrorCaseTitle);
            m_lblErrorCase.Font = fontInformation.SubHeaderFont;
            m_checkBoxErrorBehavior.Text = oResources.GetRessource(Ressources.RessourceID.RecordErrorCaseUser);
            if (CurrentDialogState == SaveRecordModeDialogState.BeforeSave)
            {
                // Checked maps to "User" in GetOnErrorValue, so the default records that the error
                // dialog is shown to the user.
                m_checkBoxErrorBehavior.Checked = true;
            }

            // Each state has its own icon and message; a state outside these three would leave the
            // previous icon and text.
            if (CurrentDialogState == SaveRecordModeDialogState.BeforeSave)
            {
                m_picSaveWarning.BackgroundImage = Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoInformation;
                m_lblSaveState.Text = oResources.GetRessource(Ressources.RessourceID.RecordFinishStateNotSaved);
            }
            else if(CurrentDialogState == SaveRecordModeDialogState.SaveSuccess)
            {
                m_picSaveWarning.BackgroundImage = Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoSuccess;
                m_lblSaveState.Text = oResources.GetRessource(Ressources.RessourceID.RecordFinishStateSaved);
            }
            else if (CurrentDialogState == SaveRecordModeDialogState.SaveFail)
            {
                m_picSaveWarning.BackgroundImage = Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoError;
                m_lblSaveState.Text = oResources.GetRessource(Ressources.RessourceID.RecordFinishStateError);
            }
            
            m_lblFilename.Text = oResources.GetRessource(Ressources.RessourceID.RecordFinishFilename);
            m_btnBrowse.Text = oResources.GetRessource(Ressources.RessourceID.RecordFinishBrowse);
            //set the default value for the textbox only if nothing else was filled in
            if (string.IsNullOrEmpty(m_tbxLocation.Text))
            {
                // The default path is the personal folder joined with the default file name; an
                // existing entry is never overwritten.
                m_tbxLocation.Text = (System.IO.Path.Combine(Installer.GlobalProperties[WellKnownProperty.PersonalFolder.FriendlyName].Value, c_defaultRecordFileName));
            }

            int m_UiLanguageInt = m_nCurrentLanguage;
            // The folder dialog caption is localized with the OS UI language number parsed from
            // the global property rather than with the page's own language.
            int.TryParse(Installer.GlobalProperties[WellKnownProperty.OsLanguageUi.FriendlyName].Value, out m_UiLanguageInt);
            m_DirectoryChooseDialogCaption = oResources.GetRessourceLocalized(Environ.Ressources.RessourceID.SearchFolder_Title2, m_UiLanguageInt);
            // The base call comes after all texts are set.
            base.ApplyResources(oResources);
        }

        public override void AlignControls()
        {
            // Columns used below: 36 for icons, 84 for labels, 108 for options and 123 for the
            // indented note.
            int iLeft = 84;
            int iCurrentOffset = 0;

            base.AlignControls();
            #region record description with info icon
            if (m_pictInfo != null && m_lblRecordDescription != null)
            {
                int pictHeight = m_pictInfo.Height;
                int labelHeight = m_lblRecordDescription.Height;
                int maxHeight = pictHeight > labelHeight ? pictHeight : labelHeight;
                iLeft = 36;
                m_pictInfo.Location = new Point(iLeft, iCurrentOffset);
                iLeft = 84;
                if (pictHeight > labelHeight)
                {
                    // The label is centered against a taller icon, e.g. icon 32 and label 15 give
                    // an offset of 8 (integer division of 17).
                    iCurrentOffset += ((pictHeight - labelHeight) / 2);
                }
                m_lblRecordDescription.Location = new Point(iLeft, iCurrentOffset);
                // The next row starts 12 pixels below the taller of icon and label, measured from
                // the icon's top: 0 + 32 + 12 = 44 in the example above.
                iCurrentOffset = m_pictInfo.Location.Y + maxHeight + 12;
            }
            iLeft = 84;
            #endregion

            //reboot settings
            m_lblRebootCase.Location = new Point(iLeft, iCurrentOffset);
            iLeft = 108;
            // A 6 pixel gap separates each section heading from its first option.
            iCurrentOffset += m_lblRebootCase.Height + 6;
            m_optRebootSuppress.Location = new Point(iLeft, iCurrentOffset);
            iCurrentOffset += m_optRebootSuppress.Height;
            // The note sits 15 pixels to the right of the suppress option it belongs to, directly
            // beneath it.
            iLeft = 108 + 15;
            m_lbnRebootSuppressNote.Location = new Point(iLeft, iCurrentOffset);
            iCurrentOffset += m_lbnRebootSuppressNote.Height;
            iLeft = 108;
            m_optRebootAuto.Location = new Point(iLeft, iCurrentOffset);
            iCurrentOffset += m_optRebootAuto.Height;
            m_optRebootUser.Location = new Point(iLeft, iCurrentOffset);
            iCurrentOffset += m_optRebootUser.Height + 12;


            //error behaviour:
            iLeft = 84;
            m_lblErrorCase.Location = new Point(iLeft, iCurrentOffset);
            iLeft = 108;
            iCurrentOffset += m_lblErrorCase.Height + 6;
            m_checkBoxErrorBehavior.Location = new Point(iLeft, iCurrentOffset);
            iCurrentOffset += m_checkBoxErrorBehavior.Height + 12;


            #region save status with info icon
            if (m_picSaveWarning != null && m_lblSaveState != null)
            {
                // The status row is never placed higher than 270, so a short option list still
                // leaves it at the same lower position.
                if (iCurrentOffset < 270)
                {
                    iCurrentOffset = 270;
                }
                int pictHeight = m_picSaveWarning.Height;
                int labelHeight = m_lblSaveState.Height;
                int maxHeight = pictHeight > labelHeight ? pictHeight : labelHeight;
                iLeft = 36;
                m_picSaveWarning.Location = new Point(iLeft, iCurrentOffset);
                iLeft = 84;
                if (pictHeight > labelHeight)
                {
                    iCurrentOffset += ((pictHeight - labelHeight) / 2);
                }
                m_lblSaveState.Location = new Point(iLeft, iCurrentOffset);
                // A 22 pixel gap separates the status row from the filename label.
                iCurrentOffset = m_picSaveWarning.Location.Y + maxHeight + 22;
            }
            #endregion
            // The filename row starts at 320 or lower.
            if (iCurrentOffset < 320)
                iCurrentOffset = 320;
            
            // iLeft comes from the preceding block: 84 when the status row was placed, otherwise
            // still 108 from the error option.
            m_lblFilename.Location = new Point(iLeft, iCurrentOffset);
            iCurrentOffset += m_lblFilename.Height;
            m_tbxLocation.Location = new Point(iLeft, iCurrentOffset);
            // The Browse button sits immediately right of the text box, on the same top edge.
            iLeft = m_tbxLocation.Location.X + m_tbxLocation.Width;
            m_btnBrowse.Location = new Point(iLeft, iCurrentOffset);           
        }


        public override FormTypes GetFormName()
        {
            return FormTypes.SaveRecordMode;
        }

        /// <summary>
        /// Does nothing and raises no event when the location is empty.
        /// </summary>
        public void SaveRecordConfiguration()
        {
            if (!String.IsNullOrEmpty(m_tbxLocation.Text))
            {
                //set reboot attribute:
                Installer.RecordPlayFile.OnErrorValue = GetOnErrorValue();
                // The selections and refreshConfiguration are applied before the path is set and
                // the file is written, so the written file contains them.
                Installer.RecordPlayFile.OnRebootValue = GetOnRebootValue();
                Installer.RecordPlayFile.refreshConfiguration(); //set defaults for new startstep and product selection

                Installer.RecordPlayFile.Path = m_tbxLocation.Text;
                // The last backslash-separated segment is used only for the overwrite prompt, e.g.
                // "C:\Rec\a.rec" gives "a.rec".
                string[] pathSegments = Installer.RecordPlayFile.Path.Split('\\');
                string justFilename;
                if (pathSegments.Length != 0)
                {
                    justFilename = pathSegments[pathSegments.Length - 1];
                }
                else
                {
                    justFilename = "";
                }

                // An existing file needs confirmation; answering No raises SaveRecordInit to stay
                // on this page and returns without writing.
                if (System.IO.File.Exists(m_tbxLocation.Text))
                {
                    Ressources ressources = Ressources.GetInstance();
                    DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(justFilename + ressources.GetRessource(Ressources.RessourceID.RecordFileAlreadyExist),
                        ressources.GetRessource(Ressources.RessourceID.RecordFileConfirmSave), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.No)
                    {
                        //stay in this menu
                        GuiCommunicationEventArgs oGuiCommunicationEventArgs = new GuiCommunicationEventArgs();
                        oGuiCommunicationEventArgs.Type = GuiCommunicationEventArgs.EventType.SaveRecordInit;
                        oGuiCommunicationEventArgs.CommunicationObject = FormTypes.SaveRecordMode;
                        OnGuiCommunicationOccured(null, oGuiCommunicationEventArgs);
                        return;
                    }
                }

                //Set Path-Property and write IniFile:
                if (Installer.RecordPlayFile.WriteFile(m_tbxLocation.Text, true))
                {
                    GuiCommunicationEventArgs oGuiCommunicationEventArgs = new GuiCommunicationEventArgs();
                    oGuiCommunicationEventArgs.Type = GuiCommunicationEventArgs.EventType.SaveRecordSuccessfull;
                    oGuiCommunicationEventArgs.CommunicationObject = FormTypes.SaveRecordMode;
                    // WriteFile's boolean result alone selects the SaveRecordSuccessfull or
                    // SaveRecordFailed event.
                    OnGuiCommunicationOccured(null, oGuiCommunicationEventArgs);
                }
                else
                {
                    GuiCommunicationEventArgs oGuiCommunicationEventArgs = new GuiCommunicationEventArgs();
                    oGuiCommunicationEventArgs.Type = GuiCommunicationEventArgs.EventType.SaveRecordFailed;
                    oGuiCommunicationEventArgs.CommunicationObject = FormTypes.SaveRecordMode;
                    OnGuiCommunicationOccured(null, oGuiCommunicationEventArgs);
                }
            }
        }


        /// <summary>
        /// Returns the Tag of the first checked radio button found in the panel's Controls order
        /// ("Suppress", "Auto" or "User"), or an empty string when none is checked.
        /// </summary>
        public string GetOnRebootValue()
        {
            foreach (Control oControl in m_panContent.Controls)
            {
                RadioButton oCurrenChkBx = oControl as RadioButton;
                if (oCurrenChkBx != null)
                {
                    if (oCurrenChkBx.Checked)
                        return oCurrenChkBx.Tag.ToString();
                }
            }

            return string.Empty;
        }
        
        /// <summary>
        /// Maps the error check box to "User" when checked and "Suppress" when unchecked.
        /// </summary>
        public string GetOnErrorValue()
        {
            string selectedValue = "Suppress";
            if (m_checkBoxErrorBehavior.Checked)
            {
                selectedValue = "User";
            }
            return selectedValue;
        }
        
        #region Event handler...
        private void m_TimerTbxLocationSavePath_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each restart of the timer produce a single validation.
            m_TimerTbxLocationSavePath.Stop();
            bool bIsNewLocation = false;
            bool bIsValid = false;
            // The Tag was set by the TextChanged or CheckedChanged handler that started the timer.
            TextBox oTextBox = (TextBox)m_TimerTbxLocationSavePath.Tag;
            if (oTextBox != null)
            {
                try
                {
                    //if file name contains extention, is is correct
                    string fileName = System.IO.Path.GetFileName(oTextBox.Text);
                    // A name without a dot fails at once, e.g. "C:\Rec\record" is invalid while
                    // "C:\Rec\autoinstall.rec" goes on to the directory checks.
                    if (!String.IsNullOrEmpty(fileName) && fileName.Contains("."))
                    {
                        //directory must exist 
                        if (Installer.IsSaveDirValidUNC(oTextBox.Text))
                        {
                            bIsValid = true;
                        }//UNC names could be not resolved, so try other procedure:
                        else if (Installer.IsInstallDirValid(oTextBox.Text, true, true))
                        {
                            bIsValid = true;
                        }
                    }
                } catch (Exception) {
                    bIsValid = false;
                }


                if (bIsValid)
                {
                    m_tbxLocation.ForeColor = SystemColors.ControlText;
                    m_tbxLocation.BackColor = SystemColors.Window;
                    bIsNewLocation = true;

                }
                else
                {
                    // Invalid non-empty text turns red; empty text instead gets a LightCoral
                    // background.
                    if (oTextBox.Text.Length > 0)
                    {
                        m_tbxLocation.ForeColor = Color.Red;
                        m_tbxLocation.BackColor = SystemColors.Window;
                    }
                    else
                    {
                        m_tbxLocation.BackColor = Color.LightCoral;
                    }
                    bIsNewLocation = false;
                }
            }

            // Raised after every tick, valid or not, carrying the validity flag so the host learns
            // the current result.
            GuiCommunicationEventArgs oGuiCommunicationEventArgs = new GuiCommunicationEventArgs();
            oGuiCommunicationEventArgs.Type = GuiCommunicationEventArgs.EventType.SaveRecordButton;
            oGuiCommunicationEventArgs.CommunicationObject = bIsNewLocation;
            OnGuiCommunicationOccured(null, oGuiCommunicationEventArgs);

        }

        private void m_tbxLocationSavePath_TextChanged(object sender, EventArgs e)
        {
            // Stop then Start resets the countdown, so keystrokes closer together than the
            // interval lead to one validation after the last.
            m_TimerTbxLocationSavePath.Stop();
            m_TimerTbxLocationSavePath.Tag = (TextBox)sender;
            m_TimerTbxLocationSavePath.Start();
        }

        private void m_OnGuiBehavior_CheckedChanged(object sender, EventArgs e)
        {
            //use timer to check data and set cursor to the playbutton
            //if the focus is in one of the checkboxes, the Enter key is damned.
            m_TimerTbxLocationSavePath.Stop();
            //use the location textbox (sharing the change handling)
            m_TimerTbxLocationSavePath.Tag = m_tbxLocation;
            m_TimerTbxLocationSavePath.Start();
        }

        private void oCurrenChkBx_TabStopChanged(object sender, EventArgs e)
        {
            // Each time TabStop is cleared it is set back to true, so every reboot option stays
            // reachable with the Tab key.
            RadioButton oCurrenChkBx = (RadioButton)sender;
            if (!oCurrenChkBx.TabStop)
            {
                oCurrenChkBx.TabStop = true;
            }

        }
        #endregion


    }
}
