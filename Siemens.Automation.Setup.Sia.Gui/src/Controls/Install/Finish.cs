/*
 * Shows the last page of the setup wizard, with result caption, icon, licence note, log links,
 * restart choice, optional error info text and an optional software update checkbox. The caller
 * sets the outcome flags through ShownFinishCtrls and the log paths, then ApplyResources picks the
 * texts for that flag set, and AlignControls drives UpdateControls to set the icon, choose visible
 * controls, stack them vertically and set the taskbar progress state. The error info box is filled
 * by ApplyResources and only shown by SetShownControls when that text is non-empty. An updater
 * object is loaded once in the constructor, and LaunchSoftwareUpdater starts it when the checkbox
 * is visible and checked.
 */
namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    using Siemens.Automation.TiaAdminLauncher;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Siemens.Automation.Setup.Core;
    using static Siemens.Automation.Setup.Sia.Engine.Installer;
    using Siemens.Automation.Setup.Sia.Engine.Param;
    using Siemens.Automation.Setup.Sia.Gui.Environ;
    using Siemens.Automation.Setup.Sia.Gui.Helper.Win7Taskbar;
    using Siemens.Automation.Setup.Sia.Gui.Properties;
    using Siemens.Automation.Setup.Sia.Gui.Controls;

    /// <summary>
    /// This is the control, which shows the finish page of the setup
    /// </summary>
    public class Finish : BaseInstallCtrl, IFinishControl
    {
        /// <summary>
        /// Null when the updater assembly could not be loaded; every use below checks for null
        /// first.
        /// </summary>
        private ISoftwareUpdater softwareUpdater = null;

        /// <summary>
        /// The shown finish controls
        /// </summary>
        [Flags]
        public enum FinishType
        {
            /// <summary>
            /// Each value is a single bit, so outcomes combine, e.g. Success | Restart |
            /// RebootRequested = 0x01 + 0x10 + 0x80 = 0x91; undef (zero) means no outcome set.
            /// </summary>
            undef = 0x00,                   //!< Undefined
            Success = 0x01,                 //!< Success
            Warning = 0x02,                 //!< Warning
            Error = 0x04,                   //!< Error
            Cancel = 0x08,                  //!< Cancel
            /// <summary>
            /// Restart alone makes the restart control visible; RebootRequested changes captions
            /// and icon, and shows the warning picture only when combined with Restart.
            /// </summary>
            Restart = 0x10,                 //!< Show restart message
            /// <summary>
            /// License can show the licence label even on a cancelled run; LicenseError is only
            /// read when License is also set.
            /// </summary>
            License = 0x20,                 //!< Show license transfer message
            LicenseError = 0x40,            //!< Show license transfer failed message
            RebootRequested = 0x80,         //!< A Reboot was requested
        }

        /// <summary>
        /// The finish type
        /// </summary>
        private FinishType m_eFinish = new FinishType();

        /// <summary>
        /// The maintenance mode
        /// </summary>
        private Maintenance.MaintenanceMode m_MaintenanceMode;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public Finish(Maintenance.MaintenanceMode MaintenanceMode)
        {
            // Must run before the event subscription below, because the child controls, including
            // m_Restart, are created here.
            InitializeComponent();
            // The updater is looked up once per page instance; a failed load leaves the field null
            // and hides the update checkbox.
            this.softwareUpdater = InitSoftwareUpdater();

            // Double buffering lets the page repaint off-screen, which reduces flicker while
            // controls are moved and shown.
            this.DoubleBuffered = true;

            // Subscribe the event
            m_Restart.GuiCommunicationOccured += this.OnGuiCommunicationOccured;

            // The maintenance mode decides later whether the licence label and the update checkbox
            // may appear.
            m_MaintenanceMode = MaintenanceMode;
        }

        /// <summary>
        /// Loads the TiaAdminLauncher assembly.
        /// </summary>
        /// <returns>An instance of the SoftwareUpdater class or null if the TiaAdminLauncher assembly cannot be loaded.</returns>
        private static ISoftwareUpdater InitSoftwareUpdater()
        {
            // Any exception from GetSoftwareUpdater is caught and logged at information level, so
            // the page works without the updater.
            MessageSender messageSender = new MessageSender(nameof(Finish));
            messageSender.SetContext("InitSoftwareUpdater()");

            try 
            { 
                return TiaAdminLauncher.GetSoftwareUpdater();
            }
            catch (Exception loadingException) 
            {
                messageSender.RaiseLogMessage(LogMessageSeverity.Information, "Could not load assembly TiaAdminLauncher: " + loadingException.Message);
            }

            return null;
        }
       
        /// <summary>
        /// Applies the ressources to the dialog
        /// </summary>
        /// <param name="oResources">The ressources</param>
        public override void ApplyResources(Ressources oResources)
        {
            // The whole body only runs when the language differs from the one last applied, so
            // flags should be set before the first call; a second call with the same language
            // changes no text.
            if (m_nCurrentLanguage != oResources.GetActualLanguageID())
            {
                // Retrieve font information
                FontInformation oFontInformation = oResources.GetFontInformation();

                // Set the caption font
                CaptionFont = oFontInformation.HeaderFont;

                // Applay font
                m_Restart.Font = oFontInformation.ContentFont;
                m_LicenceText.Font = oFontInformation.ContentFont;
                m_Log.Font = oFontInformation.ContentFont;
                this.m_cbLaunchSoftwareUpdater.Font = oFontInformation.ContentFont;
               
                // Set caption
                if ((m_eFinish & FinishType.RebootRequested) == FinishType.RebootRequested)
                {
                    // The restart control asks for an immediate reboot when a reboot was
                    // requested, otherwise it uses the normal reboot question.
                    m_Restart.Caption = oResources.GetRessource(Ressources.RessourceID.RebootImmediately_Request);
                }
                else
                {
                    m_Restart.Caption = oResources.GetRessource(Ressources.RessourceID.DoneSuccessFull_Reboot);
                }

                m_Restart.Yes = oResources.GetRessource(Ressources.RessourceID.DoneSuccessFull_RebootYes);
                m_Restart.No = oResources.GetRessource(Ressources.RessourceID.DoneSuccessFull_RebootNo);

                // set text for the software updater checkbox
                this.m_cbLaunchSoftwareUpdater.Text = oResources.GetRessource(Ressources.RessourceID.Overview_CheckForUpdates);

                // Search for the correct message and set it
                CaptionText = string.Empty;
                // Clearing here keeps the box empty for outcomes that do not load error info, so
                // SetShownControls hides it on success.
                m_richTextBoxErrorInfo.Clear();

                // Error
                if ((this.m_eFinish & FinishType.Error) == FinishType.Error)
                {
                    // Outcomes are checked in priority order Error, Warning, RebootRequested,
                    // Success; for Error | Warning only the error texts are used.
                    CaptionText = oResources.GetRessource(Ressources.RessourceID.DoneError_Title);
                    m_Log.TextUpper = oResources.GetRessource(Ressources.RessourceID.DoneError_Message);
                    m_lblErrorInfo.Text = oResources.GetRessource(Ressources.RessourceID.DoneError_MessageErrorInfo);

                    // Fills m_richTextBoxErrorInfo from the file named in the ini; its text later
                    // decides whether the error info controls are visible.
                    LoadErrorInfoFile(oResources.GetActualLanguageID());

                    // The error branch also sets the security message on the licence label, which
                    // the licence block below may replace.
                    m_LicenceText.Text = oResources.GetRessource(Ressources.RessourceID.DoneSuccess_SecurityMessage);
                }
                // Warning
                else if ((this.m_eFinish & FinishType.Warning) == FinishType.Warning)
                {
                    CaptionText = oResources.GetRessource(Ressources.RessourceID.DoneWarning_Title);
                    m_Log.TextUpper = oResources.GetRessource(Ressources.RessourceID.DoneWarning_Message);
                    m_lblErrorInfo.Text = oResources.GetRessource(Ressources.RessourceID.DoneError_MessageErrorInfo);

                    // Load the file containing the error info if present
                    LoadErrorInfoFile(oResources.GetActualLanguageID());
                }
                // Reboot requested
                else if ((this.m_eFinish & FinishType.RebootRequested) == FinishType.RebootRequested)
                {
                    // A bare reboot request leaves the caption empty, so the reboot title added
                    // below starts without a line break.
                    CaptionText = string.Empty;
                    m_Log.TextUpper = string.Empty;
                }
                // Success
                else if ((m_eFinish & FinishType.Success) == FinishType.Success)
                {
                    CaptionText = oResources.GetRessource(Ressources.RessourceID.DoneSuccess_Title);
                    m_Log.TextUpper = string.Empty;

                    // Use the security message as label
                    m_LicenceText.Text = oResources.GetRessource(Ressources.RessourceID.DoneSuccess_SecurityMessage);
                }

                // Overwrite with usercancel
                if ((this.m_eFinish & FinishType.Cancel) == FinishType.Cancel)
                {
                    // Cancel replaces any caption chosen above, e.g. Success | Cancel shows the
                    // cancel message instead of the success title.
                    CaptionText = oResources.GetRessource(Ressources.RessourceID.DoneUserCancel_Message);
                    m_Log.TextUpper = string.Empty;
                }

                // Overwrite with restart needed
                if ((m_eFinish & FinishType.RebootRequested) == FinishType.RebootRequested)
                {
                    // For Cancel | RebootRequested the caption becomes the cancel message, a line
                    // break, then the reboot title; Trim keeps a caption of only spaces from
                    // getting a leading line break.
                    if (CaptionText.Trim().Length > 0)
                    {
                        CaptionText += "\n";
                    }
                    CaptionText += oResources.GetRessource(Ressources.RessourceID.RebootImmediately_Title);
                    // The upper log text is cleared here even when Error or Warning had set it.
                    m_Log.TextUpper = string.Empty;
                }

                // Overwrite with license message
                if ((m_eFinish & FinishType.License) == FinishType.License)
                {
                    // Is the license transfer inactive ?
                    if (!Parameterization.LiceseTransferEnabled())
                    {
                        // A disabled licence transfer wins over LicenseError, so the skipped
                        // message shows even if the failure bit is set.
                        m_LicenceText.Text = oResources.GetRessource(Ressources.RessourceID.LicenseTransfer_Skipped);
                    }
                    else if ((m_eFinish & FinishType.LicenseError) == FinishType.LicenseError)
                    {
                        // Use the failed message as label
                        m_LicenceText.Text = oResources.GetRessource(Ressources.RessourceID.LicenseTransfer_Failed);
                    }
                    else
                    {
                        // Use the success message as label
                        m_LicenceText.Text = oResources.GetRessource(Ressources.RessourceID.LicenseTransfer_Success);
                    }
                }

                // The lower log text and both link texts are set for every outcome, whether or not
                // the log control ends up visible.
                m_Log.TextLower = oResources.GetRessource(Ressources.RessourceID.Done_LogFolderMessage);
                m_Log.ButtonShowLog = oResources.GetRessource(Ressources.RessourceID.DoneHyperlink_Show);
                m_Log.ButtonOpenDir = oResources.GetRessource(Ressources.RessourceID.DoneHyperlink_Open);

                // Stored only after all texts are set, so the next call with this language is
                // skipped by the check at the top.
                m_nCurrentLanguage = oResources.GetActualLanguageID();

                // Call the base class
                base.ApplyResources(oResources);
            }
        }

        /// <summary>
        /// Gets or sets the path of the log file
        /// </summary>
        public string LogFileLocation
        {
            get
            {
                // The path is not stored here; the log control holds it.
                return m_Log.LogFilePath;
            }

            set
            {
                m_Log.LogFilePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the path of the log summary file
        /// </summary>
        public string LogSummaryFileLocation
        {
            get
            {
                // Forwards to the log control, like LogFileLocation.
                return m_Log.LogSummaryFilePath;
            }

            set
            {
                m_Log.LogSummaryFilePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the shown finish controls
        /// </summary>
        public FinishType ShownFinishCtrls
        {
            get
            {
                // Returns the flags as last set; nothing here derives or changes them.
                return m_eFinish;
            }

            set
            {
                // Storing the flags does not refresh anything; layout follows on the next
                // AlignControls, texts only when ApplyResources sees a new language ID.
                m_eFinish = value;
            }
        }

        /// <summary>
        /// Loads the file containing the displayed error info
        /// </summary>
        /// <param name="iLCID">The language ID</param>
        /// <returns>TRUE if file found, FALSE otherwise</returns>
        private bool LoadErrorInfoFile(int iLCID)
        {
            bool bReturn = false;

            // Cleared first, so any failure below leaves the box empty and the error info controls
            // hidden.
            m_richTextBoxErrorInfo.Clear();

            // Generate name o file depending on current language
            string m_strFilePath = "";
            int iCurrentLang = m_Resources.GetActualLanguageID();
            // The relative path is read from the error info section keyed by the current resource
            // language, with a fallback described in ReadFilePathFromSiaIni.
            m_strFilePath = this.ReadFilePathFromSiaIni(SiaIni.Definition.ErrorInfo.Empty.SectionName, iCurrentLang);

            // Without a path or without an environment nothing is loaded and false is returned.
            if (!string.IsNullOrEmpty(m_strFilePath) && SiaEnvironment != null)
            {
                // The ini value is taken relative to the bundle directory.
                m_strFilePath = Path.Combine(SiaEnvironment.BundleDir, m_strFilePath);

                try
                {
                    // RichTextBox.LoadFile with only a path expects RTF content; a missing file or
                    // other format throws and is ignored by the empty catch.
                    m_richTextBoxErrorInfo.LoadFile(m_strFilePath);
                    // A file that loads but holds no text also counts as not found.
                    if (m_richTextBoxErrorInfo.Text.Length > 0)
                    {
                        bReturn = true;
                    }
                }
                catch
                {
                }
            }

            // False unless a file was loaded with some text.
            return bReturn;
        }

        /// <summary>
        /// According to the LCID the filepath in the sia.ini is read
        /// </summary>
        /// <param name="section">The relevant section in the sia.ini</param>
        /// <param name="nLanguageID">LCID of the current GUI language</param>
        /// <returns>The corresponding file path</returns>
        private string ReadFilePathFromSiaIni(string section, int nLanguageID)
        {
            // Return in case sia.ini could not be loaded
            if (Parameterization.SiaIniInstance == null)
            {
                // Callers treat an empty path as "no file".
                return string.Empty;
            }

            MessageSender messageSender = new MessageSender(nameof(Finish));
            messageSender.SetContext("ReadFilePathFromSiaIni()");

            string filePathFromSiaIni = string.Empty;
            try
            {
                // The key is the language ID as decimal text; a missing key yields the empty
                // default.
                filePathFromSiaIni = Parameterization.SiaIniInstance.ReadSectionValue<string>(section, nLanguageID.ToString(), string.Empty);

                if (string.IsNullOrEmpty(filePathFromSiaIni))
                {
                    messageSender.RaiseLogMessage(LogMessageSeverity.Information, string.Format("Getting path (from Sia.ini) for language {0} failed.", nLanguageID));
                    messageSender.RaiseLogMessage(LogMessageSeverity.Information, "Trying to get the english file path (language code 1033)");

                    // The fallback key 1033 is the one the log message above calls English.
                    filePathFromSiaIni = Parameterization.SiaIniInstance.ReadSectionValue<string>(section, "1033", string.Empty);
                    if (string.IsNullOrEmpty(filePathFromSiaIni))
                    {
                        messageSender.RaiseLogMessage(LogMessageSeverity.Information, "The path for the english file was not found too)");
                        // Both keys missing gives an empty path, which makes LoadErrorInfoFile
                        // load nothing.
                        return string.Empty;
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception is only logged; the value read before it was empty or null, so
                // callers check it with IsNullOrEmpty.
                messageSender.RaiseLogMessage(LogMessageSeverity.Information, exc);
            }

            return filePathFromSiaIni;
        }
        
        /// <summary>
        /// Checks if the input fields show the correct values
        /// </summary>
        private void UpdateControls()
        {
            // No FinishType is set -> can not update
            if (m_eFinish == FinishType.undef)
            {
                // With no outcome set, icon, visibility and positions stay as they are.
                return;
            }

            // Visibility must be set before positions, because UpdateControlPositions places only
            // visible controls.
            SetCaptionIcon();
            SetShownControls();
            UpdateControlPositions();

            // Update the progress bar on the taskbar
            Controller controller = Controller.Instance();
            IntPtr MainFormPtr = IntPtr.Zero;
            // Without a controller or main form the handle stays zero and the taskbar is left
            // alone.
            if (controller != null && controller.MainForm != null)
            {
                MainFormPtr = controller.MainForm.Handle;
            }
       
            // The taskbar progress is only touched on Windows 7 or later with a real window
            // handle.
            if (Windows7Taskbar.Windows7OrGreater && (MainFormPtr != IntPtr.Zero))
            {
                // Error
                if ((this.m_eFinish & FinishType.Error) == FinishType.Error)
                {
                    // Error shows the error progress state; every other outcome removes the
                    // progress display.
                    Windows7Taskbar.SetProgressState(MainFormPtr, ThumbnailProgressState.Error);
                }
                else
                {
                    Windows7Taskbar.SetProgressState(MainFormPtr, ThumbnailProgressState.NoProgress);
                }
            }
        }

        /// <summary>
        /// Refreshes the positions of the controls
        /// </summary>
        public override void AlignControls()
        {
            // Update controls
            UpdateControls();
        }

        /// <summary>
        /// Update all controls in this control
        /// </summary>
        private void UpdateControlPositions()
        {
            // Visible controls are stacked from the top at x 84 with 24 px gaps, e.g. a 15 px
            // licence label at 0 puts the log at 39 and the next control at 39 + 127 + 24 = 190
            // for a 127 px log.
            int nInputPos = 0;

            // License message 
            if (m_LicenceText.Visible)
            {
                m_LicenceText.Location = new Point(84, nInputPos);
                nInputPos += m_LicenceText.Height + 24;
            }

            // Logging
            if (m_Log.Visible)
            {
                m_Log.Location = new Point(84, nInputPos);
                // The log control arranges its children first so its Height is current before it
                // is added to the offset.
                m_Log.AlignControls();
                nInputPos += m_Log.Height + 24;
            }

            // Software Updater
            if (m_cbLaunchSoftwareUpdater.Visible)
            {
                m_cbLaunchSoftwareUpdater.Location = new Point(84, nInputPos);
                nInputPos += m_cbLaunchSoftwareUpdater.Height + 24;
            }

            // Restart
            if (m_Restart.Visible)
            {
                // The warning picture sits left of the restart control at the same height; its own
                // visibility is set separately in SetShownControls.
                m_picRebootWarning.Location = new Point(36, nInputPos);
                // As with the log, the restart control is aligned before its height is read.
                m_Restart.AlignControls();
                m_Restart.Location = new Point(84, nInputPos);
                nInputPos += m_Restart.Height + 24;                
            }            

            // error message
            if (m_lblErrorInfo.Visible)
            {
                m_lblErrorInfo.Location = new Point(84, nInputPos);
                // Only 6 px follow the error label so it stays close to the text box it titles.
                nInputPos += m_lblErrorInfo.Height + 6;
            }

            // error message
            if (m_richTextBoxErrorInfo.Visible)
            {
                m_richTextBoxErrorInfo.Location = new Point(84, nInputPos);
                // The error box fills the rest of the content panel with a 24 px bottom margin,
                // e.g. a 400 px panel with offset 250 gives a height of 126.
                m_richTextBoxErrorInfo.Height = m_panContent.Height - 24 - nInputPos;
                nInputPos += m_richTextBoxErrorInfo.Height + 24;
            }
        }

        /// <summary>
        /// Show only hyperlinks which are valid in context
        /// </summary>
        private void SetShownControls()
        {
            // Create a new message sender
            MessageSender messageSender = new MessageSender(nameof(Finish));
            messageSender.SetContext("SetShownControls()");

            // The controller supplies the workflow type used in the licence decision below.
            Controller controller = Controller.Instance();

            // Is restart
            if ((this.m_eFinish & FinishType.Restart) == FinishType.Restart)
            {
                // Only the Restart bit decides whether the restart question is shown.
                m_Restart.Visible = true;
            }
            else
            {
                m_Restart.Visible = false;
            }

            // Is reboot requested
            if (((this.m_eFinish & FinishType.Restart) == FinishType.Restart) && ((this.m_eFinish & FinishType.RebootRequested) == FinishType.RebootRequested))
            {
                // The warning picture needs both Restart and RebootRequested.
                m_picRebootWarning.Visible = true;
            }
            else
            {
                m_picRebootWarning.Visible = false;
            }

            // Is license message
            // Only show it in the following cases:
            // 1) User did not cancel the setup
            // 2) We are in ARP mode
            // 3) It is a maintenancy case
            if ((((this.m_eFinish & FinishType.Success) == FinishType.Success) || ((this.m_eFinish & FinishType.Error) == FinishType.Error))
                && ((this.m_eFinish & FinishType.Cancel) != FinishType.Cancel))
            {
                // On Success or Error without Cancel, the licence label shows only for an ARP
                // install with no maintenance mode, or for removal; e.g. Success in another
                // maintenance mode hides it even with License set.
                if (((this.m_MaintenanceMode == Maintenance.MaintenanceMode.undef) && (controller.GetWorkflowType() == WorkflowEnum.ArpInstall))
                    || (this.m_MaintenanceMode == Maintenance.MaintenanceMode.Remove))
                {
                    m_LicenceText.Visible = true;
                }
                else
                {
                    m_LicenceText.Visible = false;
                }
            }
            // License is always shown, e.g. because installation was cancelled
            else if ((this.m_eFinish & FinishType.License) == FinishType.License)
            {
                // Reached only when the first condition fails, e.g. Cancel | License or Warning |
                // License, where the License bit alone shows the label.
                m_LicenceText.Visible = true;
            }
            else
            {
                m_LicenceText.Visible = false;
            }

            // Is warning or error message visible
            if ((this.m_eFinish & FinishType.Warning) == FinishType.Warning
                || (this.m_eFinish & FinishType.Error) == FinishType.Error)
            {
                m_Log.Visible = true;
                // The error label and box appear only when ApplyResources loaded non-empty text
                // into the box.
                if (m_richTextBoxErrorInfo.Text.Length > 0)
                {
                    m_lblErrorInfo.Visible = true;
                    m_richTextBoxErrorInfo.Visible = true;
                }
                else
                {
                    m_lblErrorInfo.Visible = false;
                    m_richTextBoxErrorInfo.Visible = false;
                }
            }
            else
            {
                // Plain success, cancel or reboot outcomes hide the log links and the error info.
                m_Log.Visible = false;
                m_lblErrorInfo.Visible = false;
                m_richTextBoxErrorInfo.Visible = false;
            }

            // disable by default
            this.m_cbLaunchSoftwareUpdater.Visible = false;
            // Hidden first so a checkbox shown for an earlier flag set does not stay visible.
            if (this.ShowLaunchSoftwareUpdaterCheckbox())
            {
                this.m_cbLaunchSoftwareUpdater.Visible = true;
                messageSender.RaiseLogMessage(LogMessageSeverity.Debug, "Checkbox for launching SOftware Updater is enabled");
            }

            // Restores the context set at the start of this method.
            messageSender.RestoreContext();
        }
        
        /// <summary>
        /// Set the caption icon
        /// </summary>
        private void SetCaptionIcon()
        {
            // Error
            if ((m_eFinish & FinishType.Error) == FinishType.Error)
            {
                // The icon follows the same priority as the caption; with only License or Restart
                // set, no branch matches and the icon stays unchanged.
                m_picLeftUpperIcon.BackgroundImage = new Bitmap(Resources.ICO_PE_InfoError, new Size(48, 48));
            }
            // Warning
            else if ((m_eFinish & FinishType.Warning) == FinishType.Warning)
            {
                m_picLeftUpperIcon.BackgroundImage = new Bitmap(Resources.ICO_PE_InfoWarning, new Size(48, 48));
            }
            // Reboot needed
            else if ((m_eFinish & FinishType.RebootRequested) == FinishType.RebootRequested)
            {
                m_picLeftUpperIcon.BackgroundImage = new Bitmap(Resources.ICO_PE_SetupReboot, new Size(48, 48));
            }
            // Success or Cancel
            else if (((m_eFinish & FinishType.Success) == FinishType.Success) || ((m_eFinish & FinishType.Cancel) == FinishType.Cancel))
            {
                m_picLeftUpperIcon.BackgroundImage = new Bitmap(Resources.ICO_PE_InfoSuccess, new Size(48, 48));
            }
        }

        /// <summary>
        /// Indicates, if the check for software updates is allowed to run after th esetup
        /// </summary>
        /// <returns>true, if allowed, otherwise false</returns>
        private bool ShowLaunchSoftwareUpdaterCheckbox()
        {
            // The checkbox is offered only outside removal, outside ARP mode, on Success or
            // Warning, with no Cancel, Error, Restart or RebootRequested bit, and an available
            // updater.
            MessageSender messageSender = new MessageSender(nameof(Finish.ShowLaunchSoftwareUpdaterCheckbox));
            bool ShowLaunchSoftwareUpdaterCheckbox = false;

            // check for maintenance
            if (this.m_MaintenanceMode != Maintenance.MaintenanceMode.Remove)
            {
                // Check for ARP mode
                if (!CommandLine.ARPMode)
                {
                    // show on success or warning
                    if (((this.m_eFinish & FinishType.Success) == FinishType.Success) || ((this.m_eFinish & FinishType.Warning) == FinishType.Warning))
                    {
                        // Each bit compared with undef (zero) must be absent, e.g. Success |
                        // License passes while Success | Restart fails.
                        if (((this.m_eFinish & FinishType.Cancel) == FinishType.undef) && ((this.m_eFinish & FinishType.Error) == FinishType.undef)
                            && ((this.m_eFinish & FinishType.Restart) == FinishType.undef) && ((this.m_eFinish & FinishType.RebootRequested) == FinishType.undef))
                        {
                            // The updater must have loaded and report itself available.
                            if (this.softwareUpdater != null && this.softwareUpdater.IsSoftwareUpdaterAvailable())
                            {
                                messageSender.RaiseLogMessage(LogMessageSeverity.Debug, "ASU/AWB is installed");
                                ShowLaunchSoftwareUpdaterCheckbox = true;

                                // get from sia.ini if software updater should be available
                                if (Siemens.Automation.Setup.Sia.Engine.Installer.Parameterization != null && Parameterization.SiaIniInstance != null)
                                {
                                    // The ini setting DisableCheckForUpdates set to true hides the
                                    // checkbox; a missing key defaults to false and keeps it.
                                    ShowLaunchSoftwareUpdaterCheckbox = !(Parameterization.SiaIniInstance.ReadSectionValue<bool>(
                                        Siemens.Automation.Setup.Sia.Engine.Param.SiaIni.Definition.General.DisableCheckForUpdates, false));
                                }
                            }
                        }
                    }
                }
            }
            
            // False whenever any condition above fails.
            return ShowLaunchSoftwareUpdaterCheckbox;
        }

        /// <summary>
        /// Launch software updater
        /// </summary>
        /// <returns>Indication if ASU has been launched</returns>
        public bool LaunchSoftwareUpdater()
        {
            MessageSender messageSender = new MessageSender(nameof(LaunchSoftwareUpdater));
            bool success = true;

            // Launches only with a loaded updater and a visible, checked checkbox; the designer
            // starts the checkbox checked, so the user opts out by unchecking it.
            if (this.softwareUpdater != null && this.CheckIfLaunchIsRequired())
            {
                messageSender.RaiseLogMessage(LogMessageSeverity.Debug, "CheckBox to launch Software Updater is visible and checked");
                this.softwareUpdater.LaunchSoftwareUpdater();
            }

            return success;
        }

        /// <summary>
        /// Checks if the user does want to launch the Software Updater
        /// </summary>
        /// <returns>TRUE, in case the user wants to launch the SoftwareUpdater, FALSE otherwise</returns>
        private bool CheckIfLaunchIsRequired()
        {
            // Requiring visibility keeps a checked but hidden checkbox from starting the updater.
            if (this.m_cbLaunchSoftwareUpdater.Visible && this.m_cbLaunchSoftwareUpdater.Checked)
            {                
                return true;
            }
            else
            {
                return false;
            }
        }

        #region Windows Forms Designer stuff

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal and only if it was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The base class disposes the child controls and the window handle.
            base.Dispose(disposing);
        }

        private IContainer components;
        //***************************************************************************************
        #region Control Declarations

        /// <summary>
        /// Label;
        /// </summary>
        private Label m_LicenceText;

        /// <summary>
        /// The restart control
        /// </summary>
        private Restart m_Restart;

        /// <summary>
        /// The log control
        /// </summary>
        private Log m_Log;

        /// <summary>
        /// The picture which shows a warning
        /// </summary>
        private PictureBox m_picRebootWarning;

        /// <summary>
        /// Richtextbox, to show an embedded text file ( e.g. RFG )
        /// </summary>
        private Siemens.Automation.Setup.Sia.Gui.Controls.Helper.RichTextBoxEx m_richTextBoxErrorInfo;

        /// <summary>
        /// Label for error info
        /// </summary>
        private Label m_lblErrorInfo;

        /// <summary>
        /// This control contains the information about software updates
        /// </summary>
        private CheckBox m_cbLaunchSoftwareUpdater;

        #endregion //Control Declarations

        //***************************************************************************************

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_LicenceText = new System.Windows.Forms.Label();
            m_Log = new Log();
            m_Restart = new Restart();
            m_picRebootWarning = new System.Windows.Forms.PictureBox();
            m_richTextBoxErrorInfo = new Siemens.Automation.Setup.Sia.Gui.Controls.Helper.RichTextBoxEx();
            m_lblErrorInfo = new System.Windows.Forms.Label();
            m_cbLaunchSoftwareUpdater = new System.Windows.Forms.CheckBox();
            this.m_panContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).BeginInit();
            this.m_panCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picRebootWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // m_panContent
            // 
            this.m_panContent.Controls.Add(this.m_cbLaunchSoftwareUpdater);
            this.m_panContent.Controls.Add(this.m_lblErrorInfo);
            this.m_panContent.Controls.Add(this.m_richTextBoxErrorInfo);
            this.m_panContent.Controls.Add(this.m_picRebootWarning);
            this.m_panContent.Controls.Add(this.m_Restart);
            this.m_panContent.Controls.Add(this.m_Log);
            this.m_panContent.Controls.Add(this.m_LicenceText);
            // 
            // m_picLeftUpperIcon
            // 
            this.m_picLeftUpperIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            // 
            // m_LicenceText
            // 
            this.m_LicenceText.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_LicenceText.AutoSize = true;
            this.m_LicenceText.BackColor = System.Drawing.Color.Transparent;
            this.m_LicenceText.Location = new System.Drawing.Point(84, 19);
            this.m_LicenceText.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_LicenceText.Name = "m_LicenceText";
            this.m_LicenceText.Size = new System.Drawing.Size(62, 15);
            this.m_LicenceText.TabIndex = 1;
            this.m_LicenceText.Text = "Text_label";
            // 
            // m_Log
            // 
            this.m_Log.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_Log.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_Log.BackColor = System.Drawing.Color.Transparent;
            this.m_Log.ButtonOpenDir = "OpenLogDir";
            this.m_Log.ButtonShowLog = "ShowLog";
            this.m_Log.Location = new System.Drawing.Point(84, 48);
            this.m_Log.LogFilePath = "";
            this.m_Log.LogSummaryFilePath = "";
            this.m_Log.Name = "m_Log";
            this.m_Log.Size = new System.Drawing.Size(445, 127);
            this.m_Log.TabIndex = 2;
            this.m_Log.TextLower = "TextLower";
            this.m_Log.TextUpper = "TextUpper";
            // 
            // m_Restart
            // 
            this.m_Restart.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_Restart.BackColor = System.Drawing.Color.Transparent;
            this.m_Restart.Caption = "Caption";
            this.m_Restart.Location = new System.Drawing.Point(83, 220);
            this.m_Restart.Name = "m_Restart";
            this.m_Restart.No = "No";
            this.m_Restart.RestartNeeded = true;
            this.m_Restart.Size = new System.Drawing.Size(445, 80);
            this.m_Restart.TabIndex = 4;
            this.m_Restart.Yes = "Yes";
            // 
            // m_picRebootWarning
            // 
            this.m_picRebootWarning.BackgroundImage = global::Siemens.Automation.Setup.Sia.Gui.Properties.Resources.ICO_PE_InfoWarning;
            this.m_picRebootWarning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.m_picRebootWarning.Location = new System.Drawing.Point(36, 220);
            this.m_picRebootWarning.Name = "m_picRebootWarning";
            this.m_picRebootWarning.Size = new System.Drawing.Size(32, 32);
            this.m_picRebootWarning.TabIndex = 4;
            this.m_picRebootWarning.TabStop = false;
            // 
            // m_richTextBoxErrorInfo
            // 
            this.m_richTextBoxErrorInfo.BackColor = System.Drawing.Color.White;
            this.m_richTextBoxErrorInfo.DetectUrls = false;
            this.m_richTextBoxErrorInfo.Location = new System.Drawing.Point(84, 368);
            this.m_richTextBoxErrorInfo.MaxLength = 2048;
            this.m_richTextBoxErrorInfo.Name = "m_richTextBoxErrorInfo";
            this.m_richTextBoxErrorInfo.ReadOnly = true;
            this.m_richTextBoxErrorInfo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.m_richTextBoxErrorInfo.Size = new System.Drawing.Size(445, 80);
            this.m_richTextBoxErrorInfo.TabIndex = 5;
            this.m_richTextBoxErrorInfo.TabStop = false;
            this.m_richTextBoxErrorInfo.Text = "Text";
            // 
            // m_lblErrorInfo
            // 
            this.m_lblErrorInfo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_lblErrorInfo.AutoSize = true;
            this.m_lblErrorInfo.BackColor = System.Drawing.Color.Transparent;
            this.m_lblErrorInfo.Location = new System.Drawing.Point(80, 350);
            this.m_lblErrorInfo.MaximumSize = new System.Drawing.Size(445, 0);
            this.m_lblErrorInfo.Name = "m_lblErrorInfo";
            this.m_lblErrorInfo.Size = new System.Drawing.Size(62, 15);
            this.m_lblErrorInfo.TabIndex = 0;
            this.m_lblErrorInfo.Text = "Text_label";
            // 
            // m_cbLaunchSoftwareUpdater
            // 
            this.m_cbLaunchSoftwareUpdater.AutoSize = true;
            this.m_cbLaunchSoftwareUpdater.Checked = true;
            this.m_cbLaunchSoftwareUpdater.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_cbLaunchSoftwareUpdater.Location = new System.Drawing.Point(87, 142);
            this.m_cbLaunchSoftwareUpdater.Name = "m_cbLaunchUpdatesCheck";
            this.m_cbLaunchSoftwareUpdater.Size = new System.Drawing.Size(122, 19);
            this.m_cbLaunchSoftwareUpdater.TabIndex = 6;
            this.m_cbLaunchSoftwareUpdater.Text = "m_cbLaunchUpdatesCheck";
            this.m_cbLaunchSoftwareUpdater.UseVisualStyleBackColor = true;
            // 
            // Finish
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "Finish";
            this.m_panContent.ResumeLayout(false);
            this.m_panContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picLeftUpperIcon)).EndInit();
            this.m_panCaption.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_picRebootWarning)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion //Designer generated code

        #endregion //Windows Forms Designer stuff
        //***************************************************************************************
    }// END class Finish
}// END namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
