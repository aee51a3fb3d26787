/*
 * Runs setup with only a progress bar and a status line, showing no wizard pages. When the form is
 * shown, a synchronous prerequisite check runs first, then the asynchronous environment analysis
 * starts. When the analysis completes successfully, an execution engine is created, initialized
 * and started; when the engine completes, the form settles on whether to reboot and closes. The
 * handlers share m_CurrentStep, which names the running step in status text and error captions,
 * and m_ReturnCode, which becomes the process exit code. Programmatic closes must set
 * m_ClosingAllowed first, or FormClosing cancels them. Progress is split so that analysis fills
 * 0–20 of the bar and execution fills 20–100.
 */
using System;
using System.Timers;
using System.Windows.Forms;

using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Exec;
using Siemens.Automation.Setup.Sia.Gui.Helper;
using Siemens.Automation.Setup.Sia.Gui.Helper.Win7Taskbar;

namespace Siemens.Automation.Setup.Sia.Gui
{
    public partial class frmSilent : Form
    {
        /// <summary>
        /// FormClosing cancels every close while this is false, so each handler that ends the run
        /// sets it immediately before calling Close().
        /// </summary>
        private bool m_ClosingAllowed = false;
        private String m_CurrentStep = null;
        /// <summary>
        /// Copied to Environment.ExitCode when a permitted close goes through.
        /// </summary>
        private InstallerError m_ReturnCode;
        /// <summary>
        /// Guards every error and reboot message box; the constructor sets it to false.
        /// </summary>
        private bool m_MessageBoxesAllowed = false;
        /// <summary>
        /// When true, VisibleChanged hides the form and its taskbar button whenever the form
        /// becomes visible.
        /// </summary>
        private bool m_bCompleteSilentMode = false;
        /// <summary>
        /// Cleared once the execution engine has started and set again when execution reaches the
        /// ExecuteSetupUnit step; while it is false, the user's close request is cancelled without
        /// a prompt.
        /// </summary>
        private bool m_CloseBoxEnabled = true;

        public frmSilent(bool completeSilent)
        {
            InitializeComponent();
            if (completeSilent)
                this.m_bCompleteSilentMode = completeSilent;
            this.m_MessageBoxesAllowed = false;
        }

        private void frmSilent_Load(object sender, EventArgs e)
        {
            // These handlers are attached on Load, not in the designer code.
            this.KeyUp += new KeyEventHandler(frmSilent_KeyUp);
            this.FormClosing += new FormClosingEventHandler(frmSilent_FormClosing);
        }
    
        /// <summary>
        /// Ctrl+Alt+Shift+L opens the log file, and Ctrl+Alt+Shift+D opens the log directory.
        /// </summary>
        private void frmSilent_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Alt == true) && (e.Control == true) && (e.Shift == true))
            {
                if (e.KeyCode == Keys.L)
                {
                    Core.LogFile.ShowLogfile();
                }
                else if (e.KeyCode == Keys.D)
                {
                    Core.LogFile.ShowLogDirectory();
                }
            }
        }

        /// <summary>
        /// A close that was not allowed is cancelled. It goes through only if the form is visible,
        /// the close box is enabled and the user answers Yes; the exit code is then set to the MSI
        /// user-exit code rather than to m_ReturnCode.
        /// </summary>
        private void frmSilent_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_ClosingAllowed)
            {
                e.Cancel = true;

                if (Visible && m_CloseBoxEnabled && (MessageBox.Show("Do you really wan't to cancel setup?", "Cancel", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                {
                    e.Cancel = false;

                    MessageSender.RaiseLogMessage("Sia.Console", LogMessageSeverity.Information, "User cancelled setup", "", "AskForCancel()");
                    Environment.ExitCode = (int)Siemens.Automation.Setup.Core.Msi.Interop.ErrorCodes.ERROR_INSTALL_USEREXIT;
                }
            }
            else
            {
                Environment.ExitCode = (int)m_ReturnCode;
            }
        }

        private InstallerResult StartInstall()
        {
            // Step 1: Checks, if installation can be done
            m_CurrentStep = "Prerequisites analyse";

            this.Text = "SETUP - " + Installer.SiaEnvironment.BundleTitle;

            lblAction.Text = "Starting prerequisites analyze...";

            // The prerequisite check runs synchronously; the environment analysis starts only if
            // this check did not fail.
            InstallerResult result = Installer.StartPrerequisitesAnalyse();
            if (!result.Failed)
            {
                // Step 2: Analyse the environment
                Installer.EnvironmentAnalyseCompleted += new EventHandler<OperationCompletedEventArgs<Engine.Environ.AnalyserCompletedResult>>(Installer_EnvironmentAnalyseCompleted);
                Installer.EnvironmentAnalyseProgress += new EventHandler<OperationProgressEventArgs>(Installer_EnvironmentAnalyseProgress);

                m_CurrentStep = "Environment Analyse";
                lblAction.Text = "Starting environment analyze...";
                // Both handlers are attached before the start, so that completion and progress
                // events reach this form. From here on, control continues in
                // Installer_EnvironmentAnalyseCompleted.
                result = Installer.StartEnvironmentAnalyseAsync();
            }

            if (result.Failed)
            {
                if (Visible && m_MessageBoxesAllowed)
                    MessageBox.Show(result.ErrorMessage, m_CurrentStep + " failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return result;
        }

        /// <summary>
        /// Reduces the analysis outcome to one error code. An exception gives the returned result's
        /// code, or General when there is no returned value. A cancellation gives UserCancelled. A
        /// failed result gives its worst sub-result. Only Success goes on to execution.
        /// </summary>
        private void Installer_EnvironmentAnalyseCompleted(object sender, OperationCompletedEventArgs<Engine.Environ.AnalyserCompletedResult> e)
        {
            InstallerError result = InstallerError.Success;
            string errorMessage = null;

            if (e.Error != null)
            {
                if (e.ReturnValue != null)
                    result = e.ReturnValue.Result.Result;
                else
                    result = InstallerError.General;

                errorMessage = e.Error.Message;
            }
            else if (e.Cancelled)
            {
                result = InstallerError.UserCancelled;
                errorMessage = "User cancelled operation";
            }
            else
            {
                InstallerResult tempResult = e.ReturnValue.Result;
                if (tempResult.Failed)
                {
                    tempResult = InstallerResult.GetWorstResult(tempResult);
                    result = tempResult.Result;
                    errorMessage = tempResult.ErrorMessage;
                }
            }

            if (result == InstallerError.Success)
            {
                m_CurrentStep = "Initialization of execution engine";
                ExecutionEngine execEngine = new ExecutionEngine();
                execEngine.ExecutionStarted += new EventHandler(engine_ExecutionStarted);
                execEngine.ExecutionBeforeStep += new EventHandler<SiaEventArgs<ExecutionStep>>(engine_ExecutionBeforeStep);
                execEngine.ExecutionAfterStep += new EventHandler<SiaEventArgs<ExecutionStep>>(engine_ExecutionAfterStep);
                execEngine.ExecutionCompleted += new EventHandler<OperationCompletedEventArgs<InstallerResult>>(engine_ExecutionCompleted);
                execEngine.ExecutionProgress += new EventHandler<OperationProgressEventArgs>(engine_ExecutionProgress);

                lblAction.Text = "Initializing setup execution...";

                InstallerResult instResult = execEngine.Initialize(
                    Installer.ProductEnvironment
                    );

                if (!instResult.Failed)
                {
                    lblAction.Text = "Starting setup execution...";

                    m_CurrentStep = "Setup execution";
                    instResult = execEngine.StartAsync();
                }

                // result and errorMessage are replaced by the engine's init or start outcome, so
                // if that outcome carries no message, the form stays open and waits for
                // engine_ExecutionCompleted.
                result = instResult.Result;
                errorMessage = instResult.ErrorMessage;

                // Close Box now...
                if (!instResult.Failed && Visible)
                {
                    // The close box is disabled once the engine has started asynchronously;
                    // engine_ExecutionBeforeStep enables it again at the ExecuteSetupUnit step.
                    m_CloseBoxEnabled = false;
                    Siemens.Automation.Setup.Core.Tools.General.EnableFormCloseButton(Handle, false);
                }

                if (instResult.Failed && Visible && m_MessageBoxesAllowed)
                    MessageBox.Show(instResult.ErrorMessage, m_CurrentStep + " failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            m_ReturnCode = result;
            // Any error message, from the analysis or the engine, ends the run here, and
            // m_ReturnCode becomes the exit code.
            if (!String.IsNullOrEmpty(errorMessage))
            {
                if (m_MessageBoxesAllowed)
                    MessageBox.Show(errorMessage, "Execution failed", MessageBoxButtons.OK, MessageBoxIcon.Error);

                m_ClosingAllowed = true;
                Close();
            }
        }

        private void engine_ExecutionAfterStep(object sender, SiaEventArgs<ExecutionStep> e)
        {
            lblAction.Text = e.Argument.ToString() + ": completed";
        }

        private void engine_ExecutionBeforeStep(object sender, SiaEventArgs<ExecutionStep> e)
        {
            // Names the step for status text; for setup-unit steps, the unit's action in upper
            // case is used instead of the step kind.
            m_CurrentStep = e.Argument.Step.ToString();

            ExecutionStepSetupUnit stepSetupUnit = e.Argument as ExecutionStepSetupUnit;
            if (stepSetupUnit != null)
                m_CurrentStep = stepSetupUnit.SetupUnit.Action.ToString().ToUpperInvariant();

            lblAction.Text = "Starting " + e.Argument.ToString();

            // Close-Box wieder erlauben, wenn die Executionstufe die ausführbaren Schritte erreicht hat
            if (e.Argument.Step == StepArt.ExecuteSetupUnit)
            {
                if (this.Visible)
                {
                    m_CloseBoxEnabled = true;
                    Siemens.Automation.Setup.Core.Tools.General.EnableFormCloseButton(this.Handle, true);
                }
            }
        }

        private void engine_ExecutionStarted(object sender, EventArgs e)
        {
            lblAction.Text = "Starting setup execution...";
        }

        /// <summary>
        /// Decides on a reboot and then closes. A reboot is needed if the result is classed as
        /// Reboot or if a Reboot action result was recorded. Force reboots at once, Auto and Prompt
        /// lead to the ask branch, and Supress does nothing. In the ask branch, UI level NONE
        /// reboots, otherwise the user is asked when message boxes are allowed, and otherwise the
        /// machine reboots. For example, with Prompt and message boxes off, the final else sets
        /// reboot to true.
        /// </summary>
        private void engine_ExecutionCompleted(object sender, OperationCompletedEventArgs<InstallerResult> e)
        {
            bool reboot = false;
            bool ask = false;

            if (e.Error != null)
            {
                if (m_MessageBoxesAllowed)
                    MessageBox.Show(e.Error.Message, "Error during setup execution", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (e.Cancelled)
            {
                if (m_MessageBoxesAllowed)
                    MessageBox.Show("Setup execution has been cancelled", "Setup execution", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                bool isRebootRequired = InstallerResult.ClassifyResult(e.ReturnValue).IsSet(InstallerResultClass.Reboot);

                MessageSender.RaiseLogMessage("Sia.Console", LogMessageSeverity.Debug, "Reboot requested at the end of installation: " + isRebootRequired.ToString(), "", "CheckForReboot()");

                InstallerResult rebootResult = Siemens.Automation.Setup.Sia.Engine.Installer.Result.FindResult(InstallerAction.Reboot);
                isRebootRequired |= (rebootResult != null);

                MessageSender.RaiseLogMessage("Sia.Console", LogMessageSeverity.Debug, "Reboot requested in the middle of installation: " + (rebootResult != null).ToString(), "", "CheckForReboot()");

                if (isRebootRequired)
                {
                    switch (Siemens.Automation.Setup.Sia.Engine.Installer.RebootBehavior)
                    {
                        case Siemens.Automation.Setup.Sia.Engine.RebootBehavior.Auto:
                        case Siemens.Automation.Setup.Sia.Engine.RebootBehavior.Prompt:
                            MessageSender.RaiseLogMessage("Sia.Console", LogMessageSeverity.Verbose, "Ask user for reboot due REBOOT properties", "", "CheckForReboot()");
                            ask = isRebootRequired;
                            break;

                        case Siemens.Automation.Setup.Sia.Engine.RebootBehavior.Supress:
                            MessageSender.RaiseLogMessage("Sia.Console", LogMessageSeverity.Verbose, "Suppress reboot due to REBOOT=Supress property", "", "CheckForReboot()");
                            break;

                        case RebootBehavior.Force:
                            MessageSender.RaiseLogMessage("Sia.Console", LogMessageSeverity.Verbose, "System reboot will be made without asking user: REBOOT=Auto", "", "CheckForReboot()");
                            reboot = true;
                            break;
                    }
                }
            }
            if (!reboot && ask)
            {
                if (Siemens.Automation.Setup.Sia.Engine.Installer.CommandLine.UiLevel == Core.Msi.Interop.INSTALLUILEVEL.INSTALLUILEVEL_NONE)
                {
                    MessageSender.RaiseLogMessage("Sia.Console", LogMessageSeverity.Verbose, "System reboot will be made without asking user: UILevel=NONE", "", "CheckForReboot()");
                    reboot = true;
                }

                else if (m_MessageBoxesAllowed)
                {
                    if (MessageBox.Show("A reboot is necessary. Do you want to reboot the computer now?", "Reboot necessary", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        MessageSender.RaiseLogMessage("Sia.Console", LogMessageSeverity.Verbose, "System reboot will be made. User answered 'Yes'", "", "CheckForReboot()");
                        reboot = true;
                    }
                }
                else
                    reboot = true;
            }

            if (reboot)
                Installer.SystemReboot(false);

            // The exit code comes from the installer's overall result, not from e, so error and
            // cancel outcomes also go through GetExitCode.
            m_ReturnCode = (InstallerError)InstallerResult.GetExitCode(Siemens.Automation.Setup.Sia.Engine.Installer.Result);
            m_ClosingAllowed = true;
            Close();
        }

        private void engine_ExecutionProgress(object sender, OperationProgressEventArgs e)
        {
            // Execution maps to 20–100 of the bar; 50% execution progress gives 20 + 50 × 0.8 =
            // 60.
            ShowProgress(e.Progress, 20, 100);

            lblAction.Text = m_CurrentStep + ": " + e.Action;
        }

        private void Installer_EnvironmentAnalyseProgress(object sender, OperationProgressEventArgs e)
        {
            // Environment analysis maps to 0–20 of the bar; 50% analysis progress gives 0 + 50 ×
            // 0.2 = 10.
            ShowProgress(e.Progress, 0, 20);

            lblAction.Text = m_CurrentStep + ": " + e.Action;
        }

        /// <summary>
        /// Clamps percent to 0–100, scales it into the range from wholeProgressMin to
        /// wholeProgressMax, and then scales that onto the bar; the bar keeps its default range of
        /// 0–100, so the last factor is 1.0.
        /// </summary>
        private void ShowProgress(int percent, int wholeProgressMin, int wholeProgressMax)
        {
            if (percent < 0)
                percent = 0;

            if (percent > 100)
                percent = 100;

            double partToPercent = 100.0 / (ctlProgress.Maximum - ctlProgress.Minimum);
            double partFromPercent = (wholeProgressMax - wholeProgressMin) / 100.0;

            ctlProgress.Value = (int)((wholeProgressMin + (percent * partFromPercent)) * partToPercent);

            // On Windows 7 and later, the taskbar button shows the same value as the bar.
            if(Windows7Taskbar.Windows7OrGreater)
            {
                IntPtr handle = Handle;

                Windows7Taskbar.SetProgressState(handle, ThumbnailProgressState.Normal);
                Windows7Taskbar.SetProgressValue(handle, (ulong)ctlProgress.Value, (ulong)ctlProgress.Maximum);
            }
        }

        /// <summary>
        /// The install starts from Shown, so the form is already visible for the Visible checks
        /// that guard prompts and close-box changes. A start that fails closes the form right away
        /// with the converted exit code.
        /// </summary>
        private void frmSilent_Shown(object sender, EventArgs e)
        {
            InstallerResult result = StartInstall();
            if (result.Failed)
            {
                m_ReturnCode = (InstallerError)InstallerResult.GetExitCode(result);
                m_ClosingAllowed = true;
                Close();
            }
        }

        private void frmSilent_VisibleChanged(object sender, EventArgs e)
        {
            // dont want to alt-tab to uninstall.
            if (this.m_bCompleteSilentMode && this.Visible)
            {
                // Hiding the form raises VisibleChanged again, but Visible is then false, so this
                // branch does not repeat.
                SetVisibleCore(false);
                ShowInTaskbar = false;
            }
        }
    }
}
