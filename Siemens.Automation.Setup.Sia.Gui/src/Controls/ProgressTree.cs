/*
 * Shows setup progress as seven status rows, a caption, a remaining-time label and a progress bar,
 * and mirrors the bar on the Windows taskbar. Each assignment to TreeProgressState copies a
 * ProgressState snapshot onto the rows, applies any failure flags collected by AddErrorState, caps
 * the percentage and rebuilds the remaining-time text. ApplyRessources sets fonts and texts in
 * full only when the language ID changes. On later calls with the same language it only switches
 * the Install row between install and uninstall wording, based on the current workflow node and
 * maintenance mode. A failure flag becomes visible only at the next TreeProgressState assignment
 * after AddErrorState.
 */
using System;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Engine;
using Win7Taskbar = Siemens.Automation.Setup.Sia.Gui.Helper.Win7Taskbar;
using Siemens.Automation.Setup.Sia.Gui;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Gui.Controls;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;
using static Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance;
using Siemens.Automation.Setup.Sia.Gui.Helper;


namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    /// <summary>
    /// This class handles the progress tree displayed on the left side of the application.
    /// </summary>
    public partial class ProgressTree : UserControl
    {
        /// <summary>
        /// Failure states which mark progress items as failed.
        /// </summary>
        [Flags]
        public enum ProgressFailState : int
        {
            /// <summary>
            /// Values are distinct bits so several failures can be combined with OR and tested
            /// separately with AND.
            /// </summary>
            FailStateNone = 0,
            FailStateModification = 1,
            FailStateConfiguration = 2,
        }

        /// <summary>
        /// Starts at -1 so the first ApplyRessources call takes the full refresh path unless the
        /// resource set itself reports -1.
        /// </summary>
        private int m_nCurrentLanguage = -1;
        /// <summary>
        /// Last snapshot assigned through TreeProgressState; it stays null until the first non-null
        /// assignment.
        /// </summary>
        private ProgressState m_ProgressState;
        /// <summary>
        /// Set by ApplyRessources on a language change, or fetched lazily by the TreeProgressState
        /// setter if that runs first.
        /// </summary>
        private Environ.Ressources m_CurrentRes;
        private Controller m_InstallController = Controller.Instance();
        BusinessLogic m_BusinessLogic = BusinessLogic.Instance();
        /// <summary>
        /// Accumulates flags from AddErrorState; nothing here clears them, so they stay in force
        /// for every later update.
        /// </summary>
        private ProgressFailState m_FailState = ProgressFailState.FailStateNone;

	/// <summary>
        /// True once the workflow has reached the ARP mode.
        /// </summary>
        private bool isARPMode = false;

        /// <summary>
        /// Changes the progress state
        /// </summary>
        public ProgressState TreeProgressState
        {
            get { return m_ProgressState; }
            set
            {
                // A null assignment is ignored, and the rows keep the previous state.
                if (value != null)
                {
                    m_ProgressState = value;
                    // A set flag overrides the incoming value. For example, after
                    // AddErrorState(FailStateModification), every later snapshot shows Modify as
                    // Error, whatever the caller supplied.
                    if ((m_FailState & ProgressFailState.FailStateModification) == ProgressFailState.FailStateModification)
                        m_ProgressState.Modify = ProgressState.ProgState.Error;
                    if ((m_FailState & ProgressFailState.FailStateConfiguration) == ProgressFailState.FailStateConfiguration)
                        m_ProgressState.SystemConfig = ProgressState.ProgState.Error;
                    //Progressbar values range from 0 to 100. So set max. 100,too.
                    if (m_ProgressState.ProgressInPercent <= 100)
                        m_Progressbar.Value = m_ProgressState.ProgressInPercent;
                    else
                        m_Progressbar.Value = 100;
                    // Each row's status image takes the matching field of the snapshot.
                    m_prgItmGeneralSettings.Status = m_ProgressState.GeneralSettings;
                    m_prgItmConfiguration.Status = m_ProgressState.Configuration;
                    m_prgItmInstall.Status = m_ProgressState.Install;
                    m_prgItmOverview.Status = m_ProgressState.Overview;
                    m_prgItmModify.Status = m_ProgressState.Modify;
                    m_prgItmSystemConfig.Status = m_ProgressState.SystemConfig;
                    m_prgItmSummary.Status = m_ProgressState.Summary;
                    // The label and the bar both follow the same Visible flag of the snapshot.
                    m_lblProgress.Visible = m_ProgressState.Visible;

                    // Covers the case where a state arrives before ApplyRessources has supplied
                    // resources.
                    if (m_CurrentRes == null)
                        m_CurrentRes = Ressources.GetInstance();

                    //Update ETA
                    String sEtaText = m_CurrentRes.GetRessource(Ressources.RessourceID.Installation_Progress_Overall);
                    // Exactly 100 percent always shows the less-than-one-minute text. If the
                    // remaining time is missing or unparsable, the label keeps the
                    // overall-progress text set just above.
                    if (m_ProgressState.ProgressInPercent == 100) {
                        sEtaText = String.Format("{0} {1}", m_CurrentRes.GetRessource(Ressources.RessourceID.EtaTitle), m_CurrentRes.GetRessource(Ressources.RessourceID.EtaLessThanOneMinute));
                    } else {
                        float fRemainingMinutes;
                        // The cast truncates and then one is added. For example, "2.4" gives 2 + 1
                        // = 3 and the text "<title> 3 <minutes>", "0.5" gives 1 and the one-minute
                        // text, and a whole "3" gives 4.
                        if (!String.IsNullOrEmpty(m_ProgressState.RemainingMinutesString) &&
                            float.TryParse(m_ProgressState.RemainingMinutesString, out fRemainingMinutes)) {                        
                            //Ceil does not work hence we do a simple cast.
                            var iRoundUpRemainingMinutes = (int)fRemainingMinutes + 1;
                            if (iRoundUpRemainingMinutes == 1) {
                                sEtaText = String.Format("{0} {1}", m_CurrentRes.GetRessource(Ressources.RessourceID.EtaTitle), m_CurrentRes.GetRessource(Ressources.RessourceID.EtaOneMinute));
                            } else {
                                sEtaText = String.Format("{0} {1} {2}", m_CurrentRes.GetRessource(Ressources.RessourceID.EtaTitle), iRoundUpRemainingMinutes, m_CurrentRes.GetRessource(Ressources.RessourceID.EtaMinutes));
                            }
                        }
                    }
                    // The text is rebuilt on every update, even while the label is hidden, so it
                    // is current when it becomes visible.
                    m_lblProgress.Text = sEtaText;

                    //Update Progressbar
                    m_Progressbar.Visible = m_ProgressState.Visible;

                    // The taskbar is updated only while the bar is visible and the OS check
                    // reports Windows 7 or later.
                    if (m_Progressbar.Visible && (Win7Taskbar.Windows7Taskbar.Windows7OrGreater))
                    {
                        // Needs the control to be hosted on a form at this point, since the handle
                        // comes from ParentForm.
                        IntPtr hWindowHandle = ParentForm.Handle;
                        Win7Taskbar.Windows7Taskbar.SetProgressState(hWindowHandle, Win7Taskbar.ThumbnailProgressState.Normal);
                        // The already capped bar value and the bar's Maximum are passed. The
                        // designer leaves Maximum at the ProgressBar default of 100, so a value of
                        // 42 shows 42 of 100.
                        Win7Taskbar.Windows7Taskbar.SetProgressValue(hWindowHandle, (UInt64)m_Progressbar.Value, (UInt64)m_Progressbar.Maximum);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the installation progress value.
        /// </summary>
        public int ProgressValue
        {
            // Writes straight to the bar, without the capping at 100 or the taskbar update done by
            // TreeProgressState; ProgressBar rejects values outside Minimum..Maximum.
            get { return m_Progressbar.Value; }
            set { m_Progressbar.Value = value; }
        }

        /// <summary>
        /// This class inherits from a UserControl and is suitable for System.Windows.Forms.
        /// </summary>
        public ProgressTree()
        {
            // Builds the seven rows with their fixed indents and default texts before any
            // resources are applied.
            InitializeComponent();
        }
        
        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">True, if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the ressources(string-properties) to the GUI Objects.
        /// </summary>
        internal void ApplyRessources(Ressources oResources)
        {
            // The node is read on every call. Once ARPMode is seen, isARPMode stays true for the
            // life of the control.
            FormTypes currentNode = m_BusinessLogic.GetCurrentWorkflowNode();
            if(currentNode == FormTypes.ARPMode){
                isARPMode = true;
            }

            // Fonts and all texts are replaced only when the language ID differs from the last
            // applied one; otherwise only the Install row text is adjusted.
            if (m_nCurrentLanguage != oResources.GetActualLanguageID())
            {
                m_CurrentRes = oResources;
                //Set the new Fonts
                FontInformation oFI = oResources.GetFontInformation();

                // Top-level rows and Summary use the item font, while Overview, Modify and
                // SystemConfig use the sub-item font, matching their IsItemNotSubItem setting in
                // the designer.
                m_lblCaption.Font = oFI.ProgressHeaderFont;
                m_prgItmGeneralSettings.Font = oFI.ProgressItemFont;
                m_prgItmConfiguration.Font = oFI.ProgressItemFont;
                m_prgItmInstall.Font = oFI.ProgressItemFont;
                m_prgItmOverview.Font = oFI.ProgressSubItemFont;
                m_prgItmModify.Font = oFI.ProgressSubItemFont;
                m_prgItmSystemConfig.Font = oFI.ProgressSubItemFont;
                m_prgItmSummary.Font = oFI.ProgressItemFont;
                m_lblProgress.Font = oFI.ProgressLabelFont;

                //Apply new ressources
                m_lblProgress.Text = oResources.GetRessource(Ressources.RessourceID.Installation_Progress_Overall);
                // Default caption; the ini values below may rewrite part of it.
                m_lblCaption.Text = oResources.GetRessource(Ressources.RessourceID.ShortWelcome);

                //Allow customizing the standard welcome text by the ini file
                if((Siemens.Automation.Setup.Sia.Engine.Installer.Parameterization != null) && (Siemens.Automation.Setup.Sia.Engine.Installer.Parameterization.SiaIniInstance != null)){
                    
                    // Both values are read with a null default. The substitution runs only when
                    // the formatted value is non-empty.
                    var bundleTitleShort = Siemens.Automation.Setup.Sia.Engine.Installer.Parameterization.SiaIniInstance.ReadSectionValue<string>(Siemens.Automation.Setup.Sia.Engine.Param.SiaIni.Definition.General.BundleTitleShort, null);
                    var bundleTitleShortFormatted = Siemens.Automation.Setup.Sia.Engine.Installer.Parameterization.SiaIniInstance.ReadSectionValue<string>(Siemens.Automation.Setup.Sia.Engine.Param.SiaIni.Definition.General.BundleTitleShortFormatted, null);

                    if (!String.IsNullOrEmpty(bundleTitleShortFormatted)) {                        
                        // A literal backslash-n in the ini value becomes a real line break, then
                        // each occurrence of the short title in the caption is replaced. For
                        // example, "Foo\nBar" puts "Foo" and "Bar" on two lines.
                        bundleTitleShortFormatted = bundleTitleShortFormatted.Replace(@"\n", Environment.NewLine);
                        m_lblCaption.Text = m_lblCaption.Text.Replace(bundleTitleShort, bundleTitleShortFormatted);
                    }
                }

                m_prgItmGeneralSettings.Txt = oResources.GetRessource(Ressources.RessourceID.GeneralSettings);
                m_prgItmConfiguration.Txt = oResources.GetRessource(Ressources.RessourceID.Configuration);
				// An unattended run with a REMOVE property shows the uninstall title on the
				// Install row.
				if (Installer.CommandLine.UnattendedMode && Installer.CommandLine.Properties != null && Installer.CommandLine.Properties.ContainsKey("REMOVE")) {
                    m_prgItmInstall.Txt = oResources.GetRessource(Ressources.RessourceID.Installation_Uninstall_Title);
                    if (!String.IsNullOrEmpty(m_prgItmInstall.Txt))
                    {
                        // Drops the last character. The controller is switched to Remove only when
                        // the title is non-empty, so an empty title leaves the maintenance mode as
                        // it was.
                        m_prgItmInstall.Txt = m_prgItmInstall.Txt.Remove(m_prgItmInstall.Txt.Length - 1, 1);
                        m_InstallController.MaintenanceMode = MaintenanceMode.Remove;
                    }
                }else{
                    m_prgItmInstall.Txt = oResources.GetRessource(Ressources.RessourceID.Install);
                }
                m_prgItmOverview.Txt = oResources.GetRessource(Ressources.RessourceID.Overview);
                m_prgItmModify.Txt = oResources.GetRessource(Ressources.RessourceID.ModifySystem);
                m_prgItmSystemConfig.Txt = oResources.GetRessource(Ressources.RessourceID.SystemConfiguration);
                m_prgItmSummary.Txt = oResources.GetRessource(Ressources.RessourceID.Summary);

                // Stored after all texts are set, so the next call with the same language takes
                // the lighter branch below.
                m_nCurrentLanguage = oResources.GetActualLanguageID();
            }else{
                //Language is NOT changed so change "Install" to "Uninstall" if needed
                if (isARPMode && (currentNode != FormTypes.SetupLanguage)){
                    // In ARP mode every node except the language screen shows the uninstall
                    // wording.
                    m_prgItmInstall.Txt = oResources.GetRessource(Ressources.RessourceID.Installation_Uninstall_Title);
                    //- Remove the dot from "Uninstall" label in ProgressTree control
                    m_prgItmInstall.Txt = m_prgItmInstall.Txt.Remove(m_prgItmInstall.Txt.Length - 1, 1);
                }else{
                    // In Remove mode the uninstall wording appears only on Overview, Billboards
                    // and FinishScreen; other nodes revert to Install.
                    if((m_InstallController != null) && (m_InstallController.MaintenanceMode == MaintenanceMode.Remove)) {
                        if ((currentNode == FormTypes.Overview) || (currentNode == FormTypes.Billboards) || (currentNode == FormTypes.FinishScreen)) {
                            m_prgItmInstall.Txt = oResources.GetRessource(Ressources.RessourceID.Installation_Uninstall_Title);
                            //- Remove the dot from "Uninstall" label in ProgressTree control
                            m_prgItmInstall.Txt = m_prgItmInstall.Txt.Remove(m_prgItmInstall.Txt.Length - 1, 1);
                        }
                        else {
                            m_prgItmInstall.Txt = oResources.GetRessource(Ressources.RessourceID.Install);
                        }      
                    }else{
                        // Neither ARP mode nor Remove mode applies, so the row shows Install.
                        m_prgItmInstall.Txt = oResources.GetRessource(Ressources.RessourceID.Install);
                    } 
                }
            }
        }

        /// <summary>
        /// Adds the given failure state; it is applied to the items on the next
        /// progress state update.
        /// </summary>
        /// <param name="eProgressFailState"></param>
        public void AddErrorState(ProgressFailState eProgressFailState)
        {
            // Combined with OR, so earlier flags are kept; the rows show the change only at the
            // next TreeProgressState assignment.
            m_FailState |= eProgressFailState;
        }
    }
}
