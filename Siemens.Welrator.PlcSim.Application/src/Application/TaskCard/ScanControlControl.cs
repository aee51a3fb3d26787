/*
 * Lets the user choose how the simulated CPU scans: continuously, by running the startup OBs and
 * then pausing, or for a bounded number of scans or a bounded time. CPU state comes from FullView,
 * whose PropertyChanged events are moved onto the UI thread and decide which display mode
 * DetermineStateAndChangeDisplayIfNeeded picks. ChangeScanDisplayMode then shows or hides the
 * child controls for that mode. The Go button reads the duration through ParseDuration, keeps it
 * in Duration and passes it to the selected ScanUnits item. Progress events then refresh the
 * labels at most every 300 ms, and CPU state changes pause, resume or stop the active sequence
 * playback according to the settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.Settings;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.UI;
using PlcSim.Interproc;
using UserControl = Siemens.Automation.UI.Controls.UserControl;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    internal partial class ScanControlControl : UserControl
    {
        /// <summary>
        /// Windows API counter of milliseconds since system start, used here only to throttle label
        /// refreshes.
        /// </summary>
        [DllImport("kernel32")]
        private static extern ulong GetTickCount64();

        private readonly ApplicationSettings Settings;
        private readonly ISynchronizeInvoke Synchronize;
        /// <summary>
        /// Source of every CPU value read in this control; its PropertyChanged event drives all
        /// state updates.
        /// </summary>
        private readonly FullViewService FullView;
        /// <summary>
        /// Used only by RunStartupOBs, through its Current member, to request STOP and RUN and to
        /// freeze the scan.
        /// </summary>
        private readonly Compact Compact;
        private readonly SimulationNotConfiguredError NotConfiguredErrorMessage;



        /// <summary>
        /// Tick time of the last progress label refresh; UpdateScanStatusLabel compares it with the
        /// 300 ms interval.
        /// </summary>
        private ulong ScansRemainingLastUpdatedTime = GetTickCount64();
        /// <summary>
        /// Last accepted duration from the text box, 1 to 9999 in the selected unit, or 0 after a
        /// reset; used as the total in progress text and completion messages.
        /// </summary>
        private int Duration;
        /// <summary>
        /// Mode last applied by ChangeScanDisplayMode; compared against so an unforced update skips
        /// re-applying the same layout.
        /// </summary>
        private ScanDisplayMode CurrentDisplayMode;
        /// <summary>
        /// Set by RunStartupOBs just before RUN is requested; while it is true UpdateModeLabel
        /// wraps the label in the startup-OB text.
        /// </summary>
        private bool PausedAfterStartupOb;
        private bool CpuIsInErrorMode;
        /// <summary>
        /// Static, so it is shared by all instances and reassigned by each constructor; the static
        /// DoesPlcSimHaveProjectLoaded reads it.
        /// </summary>
        private static CurrentProject Project;
        /// <summary>
        /// Shows the completion message for counted scans and is cleared before each bounded run
        /// starts.
        /// </summary>
        private readonly ScanCompletionFeedback ScanFeedback;

        /// <summary>
        /// UI element presentations
        /// </summary>
        private enum ScanDisplayMode
        {
            mode0_none,
            mode1_ModeLabelWithDescription,
            mode2_ModeAndPause,
            /// <summary>
            /// Shown while a bounded run is in progress; switching to it refreshes the progress
            /// text first.
            /// </summary>
            mode2_RunningBoundedScan,
            mode3_Pause_Full,
            mode4_FullWithCombo,
            /// <summary>
            /// Shows every child control; the constructor applies it before the real state is
            /// worked out.
            /// </summary>
            mode5_All
        }
        
        /// <summary>
        /// FullView must be assigned before the combo selections below, because setting
        /// SelectedIndex raises the handlers wired in InitializeComponent, and those read FullView.
        /// </summary>
        public ScanControlControl(
            CurrentProject project,
            ISynchronizeInvoke synchronize,
            FullViewService fullView,
            ApplicationSettings settings,
            SimulationNotConfiguredError notConfiguredErrorMessage,
            ScanCompletionFeedback scanFeedback,
            Compact compact)
        {
            // Registers this instance as a singleton through UnitySingletonExtension.
            UnitySingletonExtension.RegisterSingleton(this);

            Settings = settings;
            Synchronize = synchronize;
            FullView = fullView;

            Project = project;

            NotConfiguredErrorMessage = notConfiguredErrorMessage;
            ScanFeedback = scanFeedback;
            Compact = compact;

            InitializeComponent();

            // Item order matters: index 0 is the continuous mode, which RUN transitions,
            // ResetScanControlDefaults and RunStartupOBs select by index.
            cboScanMode.Items.Add(Ioc.Resolve<ScanControlModeContinuous>());
            cboScanMode.Items.Add(Ioc.Resolve<ScanControlModeStartup>());
            cboScanMode.Items.Add(Ioc.Resolve<ScanControlModeDuration>());

            // Raises CboScanModeSelectedIndexChanged, which runs a forced display update against
            // the current FullView state.
            cboScanMode.SelectedIndex = 0;

            var images = new ImageList();
            images.Images.Add(Resources.ICO_Scan);
            images.Images.Add(Resources.ico_plcsim_timeformatmin1);
            images.Images.Add(Resources.ico_plcsim_timeformatms1);
            images.Images.Add(Resources.ico_plcsim_timeformatsec1);
            cboScanDurationUnits.ImageList = images;

            // Index 0 is the scan-count unit, so counted scans are the default; the other three
            // units are milliseconds, seconds and minutes.
            using (ComboBoxHelper.EnableResourceCaching(cboScanDurationUnits, out ComboBoxHelper helper))
            {
                helper.AddItem(Ioc.Resolve<ScanUnitsCount>(),
                    new ImageResource(Resources.SingleScan));
                helper.AddItem(Ioc.Resolve<ScanUnitsMilliseconds>(),
                    new ImageResource(ConvertToIcon(Resources.ico_plcsim_timeformatms1)));
                helper.AddItem(Ioc.Resolve<ScanUnitsSeconds>(),
                    new ImageResource(ConvertToIcon(Resources.ico_plcsim_timeformatsec1)));
                helper.AddItem(Ioc.Resolve<ScanUnitsMinutes>(),
                    new ImageResource(ConvertToIcon(Resources.ico_plcsim_timeformatmin1)));
            }

            cboScanDurationUnits.DisplayIcons = true;
            cboScanDurationUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            cboScanDurationUnits.FormattingEnabled = true;
            // Raises OnScanDurationUnitsChanged, which sets the unit suffix and rewrites the
            // duration box through ParseDuration.
            cboScanDurationUnits.SelectedIndex = 0;

            FullView.PropertyChanged += OnFullViewPropertyChanged;
            UiLanguageManager.Instance.UiLanguageChanged += OnLanguageChanged;

            var errorProvider = new Siemens.Automation.UI.Controls.ErrorProvider();
            Siemens.Automation.UI.Controls.ErrorProvider.RegisterErrorProvider(txtScanDuration, errorProvider);
            txtScanDuration.Text = "1";

            // Starts from the all-visible layout; the forced evaluation then picks the real mode,
            // and the reset selects continuous mode with a duration of 0.
            ChangeScanDisplayMode(ScanDisplayMode.mode5_All);
            DetermineStateAndChangeDisplayIfNeeded(true);
            ResetScanControlDefaults();
        }

        private void OnLanguageChanged(object sender, EventArgs args)
        {
            LanguageChanged();
        }

        /// <inheritdoc />
        protected override void OnLoad(EventArgs e)
        {
            // Unforced, so the layout is re-applied only if the state has moved since
            // construction; the labels are refreshed either way.
            DetermineStateAndChangeDisplayIfNeeded(false);

            base.OnLoad(e);
        }

        private void OnFullViewPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Events may arrive off the UI thread; the same handler is queued with the same
            // arguments on the UI thread, and the early return keeps controls from being touched
            // off-thread.
            if (Synchronize.InvokeRequired)
            {
                Synchronize.BeginInvoke((Action) (() => OnFullViewPropertyChanged(sender, args)), null);
                return;
            }

            switch (args.PropertyName)
            {
                // RUN reselects continuous mode; STOP resets the inputs and may stop sequences;
                // HALT may pause sequences.
                case nameof(FullView.CpuOperatingMode):
                    DetermineStateAndChangeDisplayIfNeeded();
                    if (FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_RUN)
                    {
                        cboScanMode.SelectedIndex = 0;
                    }
                    else
                    {
                        if (FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_STOP)
                        {
                            ResetScanControlDefaults();
                            UpdateSequencesWhenStopped();
                        }
                        else if (FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_HALT)
                        {
                            UpdateSequencesWhenPauseStateChanges();
                        }
                    }

                    break;
                case nameof(FullView.CpuIsPoweredOn):
                    DetermineStateAndChangeDisplayIfNeeded();
                    if (FullView.CpuIsPoweredOn)
                    {
                        // Each power-on starts again from the defaults: continuous mode with a
                        // duration of 0.
                        ResetScanControlDefaults();
                    }

                    break;
                case nameof(FullView.CpuIsPaused):
                    DetermineStateAndChangeDisplayIfNeeded();
                    UpdateSequencesWhenPauseStateChanges();
                    break;
                // Progress events refresh only the text and do not re-evaluate the display mode.
                case nameof(FullView.ScanRemainingCount):
                    UpdateDisplayedNumberOfScans();
                    break;
                case nameof(FullView.ScanTimeRemainder):
                    UpdateDisplayedTimeOfScans();
                    break;
                // Start or end of a bounded run: re-evaluate the layout, update the sequence
                // state, and prefill the remaining amount.
                case nameof(FullView.IsBoundedScanRunning):
                    DetermineStateAndChangeDisplayIfNeeded();
                    UpdateSequencesWhenPauseStateChanges();
                    UpdateTextBoxNumberIfBoundedScan();
                    break;
            }
        }

        /// <summary>
        /// Acts only while the CPU is paused with no bounded run active. It then hides the count
        /// label and, if scans or time remain, writes the remainder in the selected unit into the
        /// box. Example: count units with 4 scans remaining gives the text "4".
        /// </summary>
        private void UpdateTextBoxNumberIfBoundedScan()
        {
            if (FullView.CpuIsPaused == false) return;
            if (FullView.IsBoundedScanRunning == true) return;
            lblScanCount.Text = "";
            lblScanCount.Visible = false;

            if (FullView.ScanRemainingCount > 0 || FullView.ScanTimeRemainder > TimeSpan.Zero)
            {
                ScanUnits units = (ScanUnits)cboScanDurationUnits.SelectedItem;
                string textCount = "0";
                if(units is ScanUnitsCount)
                {
                    textCount = FullView.ScanRemainingCount.ToString();
                }
                else
                {
                    // Every unit other than the scan count is handled as TemporalScanUnits, which
                    // converts the remaining TimeSpan into the selected unit.
                    TemporalScanUnits temporalUnits = units as TemporalScanUnits;
                    textCount = temporalUnits.GetRemainingTimeCount(FullView.ScanTimeRemainder).ToString();
                }
                txtScanDuration.Text = textCount;                
            }
        }

        /// <summary>
        /// Stops the active sequence only when a project is loaded, a controller is active, the CPU
        /// is in STOP and the StopRunningSequences setting is on.
        /// </summary>
        private void UpdateSequencesWhenStopped()
        {
            if (!DoesPlcSimHaveProjectLoaded())
                return;

            var playbackController = Ioc.Resolve<GlobalPlaybackController>();
            if (playbackController.ActiveController == null)
                return;

            bool cpuIsStopped = FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_STOP;
            bool stopRunningSequences = Settings.StopRunningSequences;
            if (cpuIsStopped && stopRunningSequences)
            {
                playbackController.ActiveController.Stop();
            }
        }

        private void UpdateSequencesWhenPauseStateChanges()
        {
            if (!DoesPlcSimHaveProjectLoaded())
                return;

            var playbackController = Ioc.Resolve<GlobalPlaybackController>();
            if (playbackController.ActiveController == null)
                return;

            CpuOperatingMode mode = FullView.CpuOperatingMode;
            // HALT counts as paused even when CpuIsPaused is false.
            bool cpuIsPaused = FullView.CpuIsPaused || mode == CpuOperatingMode.CPU_OPERATING_MODE_HALT;
            bool cpuIsInBoundedScanMode = FullView.IsBoundedScanRunning;
            // Paused with no bounded run: pause a playing sequence if the setting allows. In every
            // other case, including a bounded run while paused, Play is called whatever the
            // setting, so sequences advance during stepped scans.
            if (cpuIsPaused && !cpuIsInBoundedScanMode)
            {
                bool sequenceIsPlaying = playbackController.ActiveController.IsPlaying();
                bool pauseRunningSequences = Settings.PauseRunningSequences;
                if (sequenceIsPlaying && pauseRunningSequences)
                {
                    playbackController.ActiveController.Pause();
                }
            }
            else
            {
                playbackController.ActiveController.Play();
            }
        }

        private static bool DoesPlcSimHaveProjectLoaded()
        {
            return Project.HasProject;
        }

        /// <summary>
        /// Setting SelectedIndex raises the mode selection handler, so this also forces a display
        /// re-evaluation.
        /// </summary>
        private void ResetScanControlDefaults()
        {
            Duration = 0;
            cboScanMode.SelectedIndex = 0;
            txtScanDuration.Text = "0";
        }

        private void ResetPauseAfterStartup()
        {
            PausedAfterStartupOb = false;
        }

        /// <summary>
        /// Reapplies resource texts set at design time and the unit suffix of the selected unit,
        /// then forces an update so the mode label and prompt are rebuilt in the new language.
        /// </summary>
        private void LanguageChanged()
        {
            btnGo.Text = Resources.Scan_UI_Go;
            lblModeDescription.Text = Resources.Scan_Descr_RunInterval;

            //Combobox
            MultiLanguageStringListItem current =
                (MultiLanguageStringListItem) cboScanDurationUnits.SelectedItem;
            txtScanDuration.UnitText = (MultiLanguageString) current.UnitText.ToString();
            DetermineStateAndChangeDisplayIfNeeded(true);
        }

        /// <summary>
        /// Order of checks: powered off, HALT, ERROR or STARTUP gives mode1; RUN paused with a
        /// bounded run gives the bounded-run layout; RUN paused without one gives the combo layout
        /// with the pause label; RUN not paused gives mode2_ModeAndPause; any other mode, such as
        /// STOP, gives the combo layout. forceUpdate re-applies the layout even when the mode is
        /// unchanged, which the combo layout needs because its contents depend on the selected scan
        /// mode.
        /// </summary>
        private void DetermineStateAndChangeDisplayIfNeeded(bool forceUpdate = false)
        {
            bool isErrorState = !FullView.CpuIsPoweredOn;
            bool isRunState = FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_RUN;
            bool isHaltState = FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_HALT;
            bool isErrorMode = FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_ERROR || FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_STARTUP;
            bool isPaused = FullView.CpuIsPaused;
            // False only during a bounded run in RUN with power on, so the count label is visible
            // only then.
            bool isContinuing = !FullView.IsBoundedScanRunning || isErrorState || !isRunState;

            lblScanCount.Visible = !isContinuing;

            // The startup-OB flag lasts only while the CPU stays paused in RUN; leaving RUN or
            // resuming clears it.
            if (PausedAfterStartupOb)
            {
                if (!isRunState || (isRunState && !isPaused))
                {
                    ResetPauseAfterStartup();
                }
            }

            if (isHaltState || isErrorMode || isErrorState)
            {
                // In particular errorState can occur within other $mode1_ModeLabelWith... states, so called first

                // Determine the desired mode label
                if (isErrorState)
                {
                    UpdateModeLabel(Resources.Scan_ModeStatePoweredOff);
                    lblScanSelectionPrompt.Text = Resources.Scan_Descr_CpuIsPoweredOff;
                }
                else if (isHaltState)
                {
                    UpdateModeLabel(Resources.Scan_ModeStateHalt);
                    lblScanSelectionPrompt.Text = Resources.Scan_Descr_ScanModeNotPossible;
                }
                else
                {
                    UpdateModeLabel(Resources.ID_ERROR);
                    lblScanSelectionPrompt.Text = Resources.Scan_Descr_ScanModeNotPossible;
                }

                if (CurrentDisplayMode != ScanDisplayMode.mode1_ModeLabelWithDescription || forceUpdate)
                {
                    ChangeScanDisplayMode(ScanDisplayMode.mode1_ModeLabelWithDescription);
                }
            }
            // In run mode
            else if (isRunState)
            {
                if (isPaused)
                {
                    if (FullView.IsBoundedScanRunning)
                    {
                        if (CurrentDisplayMode != ScanDisplayMode.mode2_RunningBoundedScan)
                        {
                            ChangeScanDisplayMode(ScanDisplayMode.mode2_RunningBoundedScan);
                        }

                        UpdateModeLabel(Resources.Scan_ModeStateRun);
                    }
                    else
                    {
                        if (CurrentDisplayMode != ScanDisplayMode.mode3_Pause_Full || forceUpdate)
                        {
                            ChangeScanDisplayMode(ScanDisplayMode.mode4_FullWithCombo);
                            UpdateModeLabel(Resources.Scan_State_Pause);
                        }
                    }
                }
                else
                {
                    if (isPaused == false)
                    {
                        lblScanSelectionPrompt.Text = Resources.Scan_Prompt_EnableScanControl;
                    }

                    if (CurrentDisplayMode != ScanDisplayMode.mode2_ModeAndPause || forceUpdate)
                    {
                        ChangeScanDisplayMode(ScanDisplayMode.mode2_ModeAndPause);
                    }

                    UpdateModeLabel(Resources.Scan_ModeStateRun);
                }
            }
            else
            {
                // Any other operating mode, such as STOP, offers the scan mode combo.
                if (CurrentDisplayMode != ScanDisplayMode.mode4_FullWithCombo || forceUpdate)
                {
                    ChangeScanDisplayMode(ScanDisplayMode.mode4_FullWithCombo);
                }

                UpdateModeLabel(Resources.Scan_ModeStateStop);
            }
        }

        /// <summary>
        /// Sets the visibility of each child for the requested mode and records it in
        /// CurrentDisplayMode.
        /// </summary>
        private void ChangeScanDisplayMode(ScanDisplayMode newMode)
        {
            switch (newMode)
            {
                case ScanDisplayMode.mode0_none:
                    lblCpuScanRunPaused.Visible = false;
                    PauseResumePanel.Visible = false;
                    lblModeDescription.Visible = false;
                    txtScanDuration.Visible = false;
                    cboScanDurationUnits.Visible = false;
                    btnGo.Visible = false;
                    cboScanMode.Visible = false;
                    lblScanSelectionPrompt.Visible = false;

                    break;
                case ScanDisplayMode.mode1_ModeLabelWithDescription:
                    lblCpuScanRunPaused.Visible = true;
                    PauseResumePanel.Visible = false;
                    lblModeDescription.Visible = false;
                    txtScanDuration.Visible = false;
                    cboScanDurationUnits.Visible = false;
                    btnGo.Visible = false;
                    cboScanMode.Visible = false;
                    lblScanSelectionPrompt.Visible = true;

                    break;
                case ScanDisplayMode.mode2_RunningBoundedScan:
                    // A positive time remainder means a time-based run, so the time text is shown;
                    // otherwise the count text is.
                    if (FullView.ScanTimeRemainder > TimeSpan.Zero)
                    {
                        UpdateDisplayedTimeOfScans();
                    }
                    else
                    {
                        UpdateDisplayedNumberOfScans();
                    }

                    lblCpuScanRunPaused.Visible = true;
                    PauseResumePanel.Visible = true;
                    lblModeDescription.Visible = false;
                    txtScanDuration.Visible = false;
                    cboScanDurationUnits.Visible = false;
                    btnGo.Visible = false;
                    cboScanMode.Visible = false;
                    lblScanSelectionPrompt.Visible = false;

                    break;
                case ScanDisplayMode.mode2_ModeAndPause:
                    lblCpuScanRunPaused.Visible = true;
                    PauseResumePanel.Visible = true;
                    lblModeDescription.Visible = false;
                    txtScanDuration.Visible = false;
                    cboScanDurationUnits.Visible = false;
                    btnGo.Visible = false;
                    cboScanMode.Visible = false;

                    lblScanSelectionPrompt.Visible = true;


                    break;
                case ScanDisplayMode.mode3_Pause_Full:
                    lblCpuScanRunPaused.Visible = true;

                    cboScanMode.Visible = false;

                    PauseResumePanel.Visible = true;
                    lblModeDescription.Visible = true;

                    txtScanDuration.Visible = true;
                    cboScanDurationUnits.Visible = true;
                    btnGo.Visible = true;

                    lblScanSelectionPrompt.Visible = false;
                    break;
                // In this layout the visible inputs follow the selected scan mode: continuous
                // shows no Go button, startup shows only Go, and duration shows the text box,
                // units, Go and the description.
                case ScanDisplayMode.mode4_FullWithCombo:

                    lblCpuScanRunPaused.Visible = true;
                    PauseResumePanel.Visible = false;
                    lblScanSelectionPrompt.Visible = true;
                    lblScanSelectionPrompt.Text = Resources.Scan_Prompt_SelectAnOption;

                    cboScanMode.Visible = true;
                    if (cboScanMode.SelectedItem is ScanControlModeContinuous)
                    {
                        lblModeDescription.Visible = false;
                        btnGo.Visible = false;
                        txtScanDuration.Visible = false;
                        cboScanDurationUnits.Visible = false;
                    }
                    else if (cboScanMode.SelectedItem is ScanControlModeStartup)
                    {
                        lblModeDescription.Visible = false;
                        btnGo.Visible = true;
                        txtScanDuration.Visible = false;
                        cboScanDurationUnits.Visible = false;
                    }
                    else if (cboScanMode.SelectedItem is ScanControlModeDuration)
                    {
                        lblModeDescription.Visible = true;
                        btnGo.Visible = true;
                        txtScanDuration.Visible = true;
                        cboScanDurationUnits.Visible = true;

                        lblModeDescription.Text = Resources.Scan_Descr_RunInterval;
                    }

                    break;
                case ScanDisplayMode.mode5_All:
                    lblCpuScanRunPaused.Visible = true;
                    PauseResumePanel.Visible = true;
                    lblModeDescription.Visible = true;
                    txtScanDuration.Visible = true;
                    cboScanDurationUnits.Visible = true;
                    btnGo.Visible = true;
                    cboScanMode.Visible = true;
                    lblScanSelectionPrompt.Visible = true;
                    break;
            }

            CurrentDisplayMode = newMode;
        }

        /// <summary>
        /// Formats the state name into Scan_ModeLabel, then wraps the result in the startup-OB
        /// format while PausedAfterStartupOb is set.
        /// </summary>
        private void UpdateModeLabel(string newMode)
        {
            string modeDescrString =
                string.Format(Resources.Scan_ModeLabel, newMode).ToString();
            string lblScanModeLabelString = "";

            lblScanModeLabelString = modeDescrString;
            if (PausedAfterStartupOb)
            {
                lblScanModeLabelString = string.Format(Resources.Scan_ModeAfterRunningStartupOBs, lblScanModeLabelString);
            }

            lblCpuScanRunPaused.Text = lblScanModeLabelString;
        }

        private void UpdateDisplayedTimeOfScans()
        {
            UpdateDisplayedScans(true);
        }

        private void UpdateDisplayedNumberOfScans()
        {
            UpdateDisplayedScans(false);
        }

        /// <summary>
        /// isInTimeMode tells which FullView property changed. When both remainders are zero the
        /// run is complete: count mode reports through ScanFeedback and time mode through the
        /// selected unit, both with Duration. Otherwise the progress label is updated.
        /// </summary>
        private void UpdateDisplayedScans(bool isInTimeMode)
        {
            if (FullView.ScanRemainingCount == 0 && FullView.ScanTimeRemainder == TimeSpan.Zero)
            {
                if (isInTimeMode == false)
                {
                    ScanFeedback.DisplayCountedScanCompletion(Duration);
                }
                else
                {
                    ((ScanUnits)cboScanDurationUnits.SelectedItem).DisplayCompletionMessage(Duration);
                }
            }
            else
            {
                UpdateScanStatusLabel(isInTimeMode);
            }
        }

        /// <summary>
        /// Does nothing without a bounded run in progress.
        /// </summary>
        private void UpdateScanStatusLabel(bool isInTimeMode)
        {
            if (!FullView.IsBoundedScanRunning)
                return;
            
            const int updateIntervalMilliseconds = 300;
            ulong nextScheduledUpdate = ScansRemainingLastUpdatedTime + updateIntervalMilliseconds;
            ulong now = GetTickCount64();

            // the scan completion message take priority over the scan position indicators,
            // are wait for the expiry of the update interval before refreshing them.
            if (now < nextScheduledUpdate && Duration - FullView.ScanRemainingCount != 0)
            {
                return;
            }

            ScansRemainingLastUpdatedTime = now;

            string modeDescrString =
                string.Format(Resources.Scan_ModeLabel, Resources.Scan_ModeStateRun).ToString();
            string scanStatusString = "";
            if (isInTimeMode)
            {
                object selectedItem = cboScanDurationUnits.SelectedItem;
                ScanUnits scanUnits =
                    (ScanUnits) selectedItem;
                string strDuration = scanUnits.ToString();
                string strRunningScans = "";
                
                // With the count unit the text shows completed scans; temporal units show the
                // remaining time formatted in that unit. The unit's ToString supplies the total
                // part.
                if (selectedItem is ScanUnitsCount scanCount)
                {
                    strRunningScans = (Duration - FullView.ScanRemainingCount).ToString();
                }

                if (selectedItem is TemporalScanUnits temporalScanUnits)
                {
                    strRunningScans = temporalScanUnits.GetFormattedString(FullView.ScanTimeRemainder);
                }

                scanStatusString =
                    string.Format(Resources.Scan_CurrentOfTotalTimeScans,
                            strRunningScans,
                        strDuration)
                        .ToString();
            }
            else
            {
                // Completed = Duration - remaining; for example Duration 10 with 3 remaining
                // passes 7 and 10 to the format.
                int tDuration = Duration;
                long tCurrent = Duration - FullView.ScanRemainingCount;
                scanStatusString =
                    string.Format(Resources.Scan_CurrentOfTotalScans, tCurrent, tDuration)
                        .ToString();
            }

            lblCpuScanRunPaused.Text = modeDescrString;
            lblScanCount.Text = scanStatusString;
        }


        /// <summary>
        /// Wraps the bitmap's HICON in an Icon through Icon.FromHandle so the unit combo can show
        /// it.
        /// </summary>
        public Icon ConvertToIcon(Bitmap bmp)
        {
            return Icon.FromHandle(bmp.GetHicon());
        }


        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The cast assumes every unit item is a MultiLanguageStringListItem. ParseDuration keeps
        /// the text if it is 1 to 9999 and otherwise writes "0"; for example "12" stays and ""
        /// becomes "0".
        /// </summary>
        private void OnScanDurationUnitsChanged(object sender, EventArgs e)
        {
            MultiLanguageStringListItem current =
                (MultiLanguageStringListItem) cboScanDurationUnits.SelectedItem;
            txtScanDuration.UnitText = (MultiLanguageString) current.UnitText.ToString();
            txtScanDuration.Text = ParseDuration().ToString();
        }

        /// <summary>
        /// Backspace is always allowed, and any other key that is neither a control character nor a
        /// digit is rejected. Digits and other control characters are rejected once the box holds 4
        /// characters, matching the 9999 limit in ParseDuration.
        /// </summary>
        private void IntervalTextChanged(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char) Keys.Back)
            {
                e.Handled = false;
                return;
            }

            if ((!char.IsControl(e.KeyChar)) && (!char.IsDigit(e.KeyChar)))
            {
                e.Handled = true;
            }
            else
            {
                if (txtScanDuration.TextLength >= 4)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Does nothing for continuous mode; for an unconfigured CPU it only shows the error.
        /// </summary>
        private void OnGoClicked(object sender, EventArgs e)
        {
            if (!FullView.CpuIsConfigured)
            {
                NotConfiguredErrorMessage.Show();
                return;
            }

            if (cboScanMode.SelectedItem is ScanControlModeStartup)
            {
                RunStartupOBs();
            }
            else if (cboScanMode.SelectedItem is ScanControlModeDuration)
            {
                ResetPauseAfterStartup();
                // Sets the last refresh to just before the click, so the first progress throttle
                // is measured from this run.
                ScansRemainingLastUpdatedTime = GetTickCount64() - 1;
                int duration = ParseDuration();
                // Zero, empty, non-numeric and over-limit input all parse to 0 and start no run.
                if (duration <= 0)
                {
                    txtScanDuration.Text = "0";
                    return;
                }

                ScanFeedback.ClearMessageText();

                Duration = duration;
                ((ScanUnits)cboScanDurationUnits.SelectedItem).ScanFor(Duration);
            }
        }

        /// <summary>
        /// Tests once, then up to 10 more times 50 ms apart, so it waits about 500 ms at most; the
        /// result of a final test is returned. It blocks the calling thread, which is the UI thread
        /// when called from Go.
        /// </summary>
        private bool WaitFor(Func<bool> predicate)
        {
            // we only have 10 times to test, each time we wait for 50ms
            int iterationCountLeft = 10;

            while (!predicate.Invoke() && iterationCountLeft-- > 0)
            {
                Thread.Sleep(50);
            }

            return predicate.Invoke();
        }

        /// <summary>
        /// Requests STOP and returns silently if FullView does not report STOP in time. Otherwise
        /// it freezes the scan, sets the startup flag before requesting RUN so the label shows the
        /// startup text once RUN arrives paused, then selects continuous mode.
        /// </summary>
        private void RunStartupOBs()
        {
            Compact.Current.RequestCpuStopMode();
            var hasReachedStopMode = WaitFor(() => FullView.CpuOperatingMode == CpuOperatingMode.CPU_OPERATING_MODE_STOP);

            if (!hasReachedStopMode)
            {
                return;
            }

            Compact.Current.FreezeScan();
            Thread.Sleep(50);
            PausedAfterStartupOb = true;
            Compact.Current.RequestCpuRunMode();
            cboScanMode.SelectedIndex = 0;
        }

        /// <summary>
        /// Trims and converts the text; only values 1 to 9999 are returned. Zero, negative and
        /// over-limit numbers give 0, and conversion exceptions are swallowed to 0. Examples: " 250
        /// " gives 250; "10000" gives 0.
        /// </summary>
        private int ParseDuration()
        {
            try
            {
                int duration = Convert.ToInt32(txtScanDuration.Text.Trim());
                const int limit = 9999;

                if (duration > 0 && duration <= limit)
                {
                    return duration;
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// Forced because the combo layout's visible inputs depend on the selected item even when
        /// the display mode stays the same.
        /// </summary>
        private void CboScanModeSelectedIndexChanged(object sender, EventArgs e)
        {
            DetermineStateAndChangeDisplayIfNeeded(true);
        }
    }
}
