/*
 * Drives the setup wizard's user interface. It creates one install control per form type, keeps it
 * for reuse, shows it in the main form and reacts to the messages the main form raises. MainForm
 * must be set and Initiate must run first: Initiate subscribes to the main form's messages, starts
 * the installer from the command line and loads the localized resources that ShowForm and the
 * message handler read later. Showing the Billboards form for the first time creates the execution
 * engine, whose step, progress and completion events drive the progress display. Flags for
 * maintenance mode, reboot and language choice are set by messages and read back when later forms
 * are built. The finish screen combines engine step results, log error and warning counts and the
 * last result into its display flags and the process exit code.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;

using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Core.Msi;
using Siemens.Automation.Setup.Core.Msi.Interop;

using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Exec;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Engine.Param;
using Siemens.Automation.Setup.Sia.Engine.Prop;
using Siemens.Automation.Setup.Sia.Engine.Environ;
using Siemens.Automation.Setup.Sia.Engine.Prereq;

using Siemens.Automation.Setup.Sia.Gui;
using Siemens.Automation.Setup.Sia.Gui.Controls;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using Siemens.Automation.Setup.Sia.Gui.Helper.Win7Taskbar;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;

using Siemens.Automation.Setup.Sia.Engine.AddOn;

using MaintenanceMode = Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance.MaintenanceMode;
using ProductLanguage = Siemens.Automation.Setup.Sia.Engine.Prod.ProductLanguage;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Acts as the single coordinator between the main form, the installer state and the execution
    /// engine. It also implements IGuiBase and logs through the MessageSender base class.
    /// </summary>
    class Controller : MessageSender, IGuiBase
    {
        #region Singleton

        /// <summary>
        /// The one shared controller. It is created lazily by Instance and kept for the whole run,
        /// so every cached form and flag below lives as long as the process.
        /// </summary>
        static private Controller aClass;

        /// <summary>
        /// Returns the shared controller and creates it on the first call. Every later call returns
        /// the same object, so callers in different parts of the wizard see the same cached
        /// controls and maintenance, reboot and language state.
        /// </summary>
        static public Controller Instance()
        {
            if (aClass == null)
            {
                aClass = new Controller();
            }
            return aClass;
        }

        #endregion

        #region DataMembers

        // a dictionary containing all created installation controls
        readonly private Dictionary<FormTypes, BaseInstallCtrl> m_InstallationCtrls = new Dictionary<FormTypes, BaseInstallCtrl>();

        /// <summary>
        /// Latched to true once the engine reaches a step at or after ExecuteConfiguration and
        /// never cleared here. Every ProgressState built from engine events carries it, so the
        /// progress display can tell the configuration phase from the modification phase.
        /// </summary>
        private bool m_bSystemConfigurationReached;

        // reference to the main form of the setup
        private frmMain m_MainForm;

        /// <summary>
        /// Localized strings loaded by InitializeRessource. It stays null until Initiate has loaded
        /// resources successfully, and both ShowForm and the navigation handling read it without
        /// checking.
        /// </summary>
        private Ressources m_Resources;

        /// <summary>
        /// Built on the first visit of the DisplayEula form. It is adjusted, not rebuilt, when the
        /// setup language differs from the language it was filled with.
        /// </summary>
        private EulaList m_EulaList;

        /// <summary>
        /// Written by Maintenance messages and by the normalization in ShowForm. It is read when
        /// the Overview, Billboards and Finish controls are built and when the Next button is
        /// labelled for a Skip message.
        /// </summary>
        private MaintenanceMode m_eMaintenanceMode;
        /// <summary>
        /// Set by a Maintenance message and consumed by the next Next or Previous navigation away
        /// from the Maintenance form. The chosen mode is therefore applied to the installer once
        /// per change, not on every navigation.
        /// </summary>
        private bool m_bMaintenanceModeChangedByCheckbox;

        /// <summary>
        /// Becomes true the first time the operating system's UI language is preselected on the
        /// ProductLanguage form. That preselection therefore happens at most once per run.
        /// </summary>
        private bool m_bProductLanguagesCheckedByInit;
        /// <summary>
        /// Set when the user toggles a product language. From then on, ShowForm no longer resets
        /// the language requests on the ProductLanguage form, so the user's choices survive going
        /// back and forth.
        /// </summary>
        private bool m_bProductLanguagesChangedByCheckBox;

        /// <summary>
        /// Starts as true so the setup language is preselected on the first visit of the
        /// ProductLanguage form. It is set again whenever the setup language changes and cleared
        /// after the preselection has run.
        /// </summary>
        private bool m_bSetupLanguagesChangedByCheckBox = true;

        /// <summary>
        /// Stays null until the Billboards form is first shown. The finish screen treats null as a
        /// sign that the engine never ran and then writes the session summary and exit code itself.
        /// </summary>
        private ExecutionEngine m_ExecutionEngine;

        /// <summary>
        /// Created in Initiate unless one was already supplied through the ErrorInfo property. It
        /// is handed to the CheckPrerequisites control on each visit.
        /// </summary>
        private ErrorInfo m_ErrorInfo = null;

        /// <summary>
        /// Set from the user's choice in a Reboot message, and forced to RebootAction.Force by the
        /// finish screen analysis when a restart is required.
        /// </summary>
        private RebootAction m_eReboot;

        /// <summary>
        /// Recorded at the start of every message. Because of this, ShowForm can check, while
        /// building the ProductLanguage form, whether the user arrived there through Next
        /// navigation.
        /// </summary>
        private GuiCommunicationEventArgs m_LastGuiCommunicationEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Must be assigned before Initiate runs, because Initiate subscribes to this form's
        /// GuiCommunicationOccured event and every handler here dereferences it.
        /// </summary>
        public frmMain MainForm
        {
            get { return m_MainForm; }
            set { m_MainForm = value; }
        }

        /// <summary>
        /// Re-raised only for Navigation messages that pass every check in
        /// On_GuiCommunicationOccured. A break in that case (prerequisites still failing, a
        /// compatibility error, or the user answering No) keeps the message from being forwarded,
        /// so the workflow does not move on.
        /// </summary>
        public event EventHandler<GuiCommunicationEventArgs> GuiCommunicationOccured;

        /// <summary>
        /// Runs when the engine finishes. It re-shows the billboards and moves them to their last
        /// picture. The completed state, at 100 percent and marked as done, is applied last,
        /// because ShowForm itself sets a plain progress state for the form and would otherwise
        /// replace it.
        /// </summary>
        private void m_ExecutionEngine_ExecutionCompleted(object sender, OperationCompletedEventArgs<InstallerResult> e)
        {
            ProgressState oProgressState = new ProgressState(FormTypes.Billboards, 100, m_bSystemConfigurationReached);
            oProgressState.InstallationIsDone = true;
            oProgressState.Visible = true;

            ShowForm(FormTypes.Billboards);

            //get the billboard control and move the pictures away
            BaseInstallCtrl oCtrl = null;
            // The Billboards entry always exists here, since the engine is only created when
            // ShowForm adds it. The cast holds because ShowForm is the only place that stores a
            // control under this key.
            if (m_InstallationCtrls.TryGetValue(FormTypes.Billboards, out oCtrl) == true)
            {
                Siemens.Automation.Setup.Sia.Gui.Controls.Install.Billboards oBillboards = (Siemens.Automation.Setup.Sia.Gui.Controls.Install.Billboards)oCtrl;
                oBillboards.SetLastBillboard();
            }

            m_MainForm.SetProgress(oProgressState);
        }

        /// <summary>
        /// Before each engine step, latches the configuration flag. The comparison relies on the
        /// StepArt enum order: ExecuteConfiguration itself and every later step count as
        /// configuration.
        /// </summary>
        private void m_ExecutionEngine_ExecutionBeforeStep(object sender, SiaEventArgs<ExecutionStep> e)
        {
            StepArt stepArt = e.Argument.Step;

            if (stepArt >= StepArt.ExecuteConfiguration)//StepArt_ExecuteConfiguration
            {
                m_bSystemConfigurationReached = true;
            }

            stepArt = e.Argument.Step;
            // Reaching InstallFinished brings the billboards back, for example after the
            // running-processes or license-transfer form has replaced them during execution.
            if (stepArt == StepArt.InstallFinished)//StepArt_InstallFinished
            {
                ShowForm(FormTypes.Billboards);
            }
        }

        /// <summary>
        /// Forwards each engine progress report to the main form. The action text of the event is
        /// shown in the remaining-minutes slot.
        /// </summary>
        private void m_ExecutionEngine_ExecutionProgress(object sender, OperationProgressEventArgs e)
        {
            ProgressState oProgressState = new ProgressState(FormTypes.Billboards, e.Progress, m_bSystemConfigurationReached);
            oProgressState.Visible = true;
            oProgressState.RemainingMinutesString = e.Action;
            m_MainForm.SetProgress(oProgressState);
        }

        /// <summary>
        /// Mirrors a product language's selection state into the ProductLanguage form's checkbox.
        /// Because &amp;&amp; binds tighter than ||, the box is checked when the language is
        /// already requested and the new action is anything but DoNothing, or when the new action
        /// is Require or Install. For example, state RequestToInstall with new action DoNothing
        /// gives an unchecked box.
        /// </summary>
        private void oLanguage_SelectionStateChanged(object sender, SelectionStateChangedEventArgs e)
        {
            ProductLanguage oLanguage = (ProductLanguage)sender;

            bool bChecked = false;

            if (e.State == SelectionState.RequestToInstall && e.NewAction != SelectionAction.DoNothing ||
                e.NewAction == SelectionAction.Require ||
                e.NewAction == SelectionAction.Install)
            {
                bChecked = true;
            }

            //search ProductLanguage control and set the right checkbox to checked if it is necessary

            BaseInstallCtrl oCtrl = null;
            // If the ProductLanguage form has not been created yet, there is no checkbox to update
            // and the change is ignored.
            if (m_InstallationCtrls.TryGetValue(FormTypes.ProductLanguage, out oCtrl) == true)
            {
                Controls.Install.ProductLanguage oProductLanguget = (Controls.Install.ProductLanguage)oCtrl;
                oProductLanguget.SetLanguageChecked(oLanguage.Id, bChecked);
            }
        }

        /// <summary>
        /// Central handler for every message from the main form and from the engine's
        /// user-interaction callback. The message is stored first, so any ShowForm call made during
        /// handling sees the current navigation direction. The two add-on notifiers carry the
        /// message for the save-record cases and are disposed after the switch for every message
        /// type.
        /// </summary>
        private void On_GuiCommunicationOccured(Object sender, GuiCommunicationEventArgs e)
        {
            SetContext("On_GuiCommunicationOccured()");

            RaiseLogMessage(LogMessageSeverity.Debug, "Message recieved: " + e.ToString());
            m_LastGuiCommunicationEvent = e;

            BaseInstallCtrl oCtrl = null;

            AddOnNotifier notifier = new AddOnNotifier(InstallerAction.AddOnGui, null, (Object)e);
            AddOnFormNotifier formNotifier = new AddOnFormNotifier(InstallerAction.AddOnGui, null, (Object)e);

            //forward message to other listeners
            switch (e.Type)
            {
                // Locks the current form's controls first so the user cannot change anything while
                // the navigation is processed. Then come the special cases for Quit, Retry,
                // Maintenance, ProductSelection and SaveRecordMode. A break inside them stops the
                // message from being forwarded.
                case GuiCommunicationEventArgs.EventType.Navigation:

                    // disable UI ctrls to prevent any user intervention on current form
                    BusinessLogic oLogic = BusinessLogic.Instance();
                    FormTypes oActCtrlType = oLogic.GetCurrentWorkflowNode();
                    m_InstallationCtrls.TryGetValue(oActCtrlType, out oCtrl);
                    if (oCtrl != null)
                    {
                        oCtrl.LockUserControls(true);
                    }

                    // Quitting from the finish screen launches the software updater. The Quit
                    // message is still forwarded afterwards.
                    if (e.NavDirection == NavigationDirection.Quit)
                    {
                        BusinessLogic oBusinessLogic = BusinessLogic.Instance();
                        FormTypes oActFCtrlType = oBusinessLogic.GetCurrentWorkflowNode();

                        if (oActFCtrlType == FormTypes.FinishScreen)
                        {
                            m_InstallationCtrls.TryGetValue(FormTypes.FinishScreen, out oCtrl);

                            if (oCtrl != null)
                            {
                                // finish screen
                                ((IFinishControl)oCtrl).LaunchSoftwareUpdater();
                            }
                        }
                    }
                    // Retry on the prerequisites form runs the analysis again. If an info or
                    // warning result remains, the form is shown again and nothing is forwarded.
                    // Otherwise the direction becomes Next, so the forwarded message advances the
                    // workflow; the Next block below only acts on ProductSelection, so it does
                    // nothing here.
                    if (oActCtrlType == FormTypes.CheckPrerequisites)
                    {
                        if (e.NavDirection == NavigationDirection.Retry)
                        {
                            InstallerResult result2 = Installer.StartPrerequisitesAnalyse();
                            if (result2.IsInfo || result2.IsWarning)
                            {
                                ShowForm(FormTypes.CheckPrerequisites);
                                break;
                            }

                            e.NavDirection = NavigationDirection.Next;
                            // otherwise just continue with the installation
                        }
                    }

                    // Applies the chosen maintenance mode to the installer only if the user
                    // changed it since the last navigation. Both Next and Previous clear the flag,
                    // so going back and forth without a new choice does not reset feature requests
                    // again.
                    if (oActCtrlType == FormTypes.Maintenance)
                    {
                        if (m_bMaintenanceModeChangedByCheckbox)
                        {
                            if (e.NavDirection == NavigationDirection.Next ||
                                 e.NavDirection == NavigationDirection.Previous)
                            {
                                m_bMaintenanceModeChangedByCheckbox = false;
                                switch (m_eMaintenanceMode)
                                {
                                    // Modify clears the command-line properties and resets every
                                    // feature request of every product to DoNothing, so the
                                    // feature choices on later forms start from an empty request
                                    // state.
                                    case MaintenanceMode.Modify:
                                        {
                                            Installer.ProductEnvironment.InstallationMode = ProductEnvironment.InstallMode.Modify;
                                            Installer.CommandLine.Properties.Clear();
                                            foreach (Product prod in Installer.ProductEnvironment.Products)
                                            {
                                                ProductFeature.SetMassRequest(SelectionAction.DoNothing, new List<ProductFeature>(prod.Features));
                                            }
                                            break;
                                        }
                                    // Repair clears the command-line properties, adds the
                                    // Reinstall property with the value ALL, resets feature
                                    // requests and refreshes install states. Languages that are
                                    // installed or mandatory are requested for install; all others
                                    // are set to DoNothing.
                                    case MaintenanceMode.Repair:
                                        {
                                            Installer.ProductEnvironment.InstallationMode = ProductEnvironment.InstallMode.Repair;
                                            Installer.CommandLine.Properties.Clear();
                                            Installer.CommandLine.Properties.Add(WellKnownProductProperty.Reinstall.FriendlyName, "ALL");
                                            foreach (Product prod in Installer.ProductEnvironment.Products)
                                            {
                                                ProductFeature.SetMassRequest(SelectionAction.DoNothing, new List<ProductFeature>(prod.Features));
                                                prod.RefreshInstallState();
                                            }
                                            // set all installed language to reinstall
                                            foreach (ProductLanguage language in Installer.ProductLanguages)
                                            {
                                                if (language.VersionInstalled != null || language.MustBeInstalled == true)
                                                {
                                                    language.SetRequest(SelectionAction.Install);
                                                }
                                                else
                                                {
                                                    language.SetRequest(SelectionAction.DoNothing);
                                                }
                                            }
                                            break;
                                        }
                                    // Remove clears the properties, resets feature requests and
                                    // refreshes install states, then adds the Remove property with
                                    // the value ALL and refreshes the install states again so they
                                    // reflect that property.
                                    case MaintenanceMode.Remove:
                                        {
                                            Installer.ProductEnvironment.InstallationMode = ProductEnvironment.InstallMode.Uninstall;
                                            Installer.CommandLine.Properties.Clear();
                                            foreach (Product prod in Installer.ProductEnvironment.Products)
                                            {
                                                ProductFeature.SetMassRequest(SelectionAction.DoNothing, new List<ProductFeature>(prod.Features));
                                                prod.RefreshInstallState();
                                            }
                                            Installer.CommandLine.Properties.Add(WellKnownProductProperty.Remove.FriendlyName, "ALL");
                                            // There is no reason any more to switch all features off...
                                            foreach (Product prod in Installer.ProductEnvironment.Products)
                                            {
                                                prod.RefreshInstallState();
                                            }
                                            // set all installed language to remove
                                            foreach (ProductLanguage language in Installer.ProductLanguages)
                                            {
                                                if (language.VersionInstalled != null || language.MustBeInstalled == true)
                                                {
                                                    language.SetRequest(SelectionAction.Install);
                                                }
                                                else
                                                {
                                                    language.SetRequest(SelectionAction.DoNothing);
                                                }
                                            }
                                            break;
                                        }
                                }
                            }
                        }
                    }

                    // Leaving ProductSelection with Next runs the product compatibility check,
                    // except in record mode, showing a wait cursor while it runs.
                    if (e.NavDirection == NavigationDirection.Next)
                    {
                        BusinessLogic oLogic2 = BusinessLogic.Instance();
                        FormTypes oActCtrlType2 = oLogic2.GetCurrentWorkflowNode();
                        if (oActCtrlType2 == FormTypes.ProductSelection)
                        {
                            if (!Installer.CommandLine.RecordMode)
                            {
                                Cursor.Current = Cursors.WaitCursor;
                                CustomWorker.CompatibilityResult compatibilityResult = Installer.CheckProductCompatibility();
                                Cursor.Current = Cursors.Default;

                                // The caption defaults to the localized compatibility-warning
                                // title and is replaced by the check's own title when that title
                                // is non-empty.
                                String sCaption = m_Resources.GetRessource(Ressources.RessourceID.CompatibilityWarningTitle);
                                if (!string.IsNullOrEmpty(compatibilityResult.Title))
                                {
                                    sCaption = compatibilityResult.Title;
                                }

                                // An error keeps the user on ProductSelection: the navigation
                                // behaviour of that form is applied again and the break prevents
                                // forwarding.
                                if (compatibilityResult.IsError)
                                {
                                    // show error message and stay in productSelection
                                    MessageBox.Show(compatibilityResult.ErrorText, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    m_MainForm.SetNavigationBehaviour(oLogic2.GetNavigationBehavior(oActCtrlType2, m_Resources));
                                    break;
                                }

                                // A warning asks the user whether to continue. Yes falls through
                                // to forwarding; No re-applies ProductSelection's navigation and
                                // stays on it.
                                if (compatibilityResult.IsWarning)
                                {
                                    String sQuestion = compatibilityResult.WarningText + System.Environment.NewLine + System.Environment.NewLine;
                                    sQuestion += m_Resources.GetRessource(Ressources.RessourceID.WouldYouLikeToContinueSetup);

                                    DialogResult result = MessageBox.Show(sQuestion, sCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                                    if (result == DialogResult.No)
                                    {
                                        m_MainForm.SetNavigationBehaviour(oLogic2.GetNavigationBehavior(oActCtrlType2, m_Resources));
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Going back from SaveRecordMode resets its dialog state to BeforeSave, so the
                    // form starts from the pre-save state when it is reached again.
                    if (e.NavDirection == NavigationDirection.Previous)
                    {
                        BusinessLogic oLogic2 = BusinessLogic.Instance();
                        FormTypes oActCtrlType2 = oLogic2.GetCurrentWorkflowNode();
                        if (oActCtrlType2 == FormTypes.SaveRecordMode)
                        {
                            // the save record mode needs special handling when going back to the previous ui form
                            // the dialog state needs to be changed to BeforeSave
                            m_InstallationCtrls.TryGetValue(FormTypes.SaveRecordMode, out oCtrl);
                            if (oCtrl != null)
                            {
                                // the CurrentDialogState has to be changed indirectly, because since the SaveRecordMode form is not visible
                                // the direct fuction SetSaveRecordModeDialogState within MainForm will crash on Invoke
                                ((SaveRecordMode)oCtrl).CurrentDialogState = SaveRecordMode.SaveRecordModeDialogState.BeforeSave;
                            }
                        }
                    }

                    //if nothing returns, forward the message
                    if (GuiCommunicationOccured != null)
                    {
                        GuiCommunicationOccured(this, e);
                    }
                    break;
                // Switches the active resource language, stores the new id in the installer and
                // arms the preselection of that language for the next ProductLanguage visit. The
                // skin is applied again so every visible text is redrawn in the new language.
                case GuiCommunicationEventArgs.EventType.SetupLanguageChanged:
                    int nSetupLanguageId = (int)e.CommunicationObject;
                    m_Resources.SetActualLanguageResource(nSetupLanguageId);
                    Installer.SetupLanguageId = nSetupLanguageId;
                    m_bSetupLanguagesChangedByCheckBox = true;
                    // Change Skin to actual Language
                    m_MainForm.ApplySkin(m_Resources);
                    break;
                // Toggles the request of the product language whose id arrives in the message,
                // looked up by its string form. The flag set here stops ShowForm from overwriting
                // the user's language choices on later visits.
                case GuiCommunicationEventArgs.EventType.ProductLanguageChanged:
                    int nProductLanguageId = (int)e.CommunicationObject;
                    ProductLanguage selectedLanguage = Installer.ProductLanguages.Get(nProductLanguageId.ToString());
                    selectedLanguage.ToggleRequest();
                    m_bProductLanguagesChangedByCheckBox = true;
                    break;
                // The new install directory arrives as the message object and is stored as its
                // string form.
                case GuiCommunicationEventArgs.EventType.InstallDirChanged:
                    Installer.InstallDir = e.CommunicationObject.ToString();
                    break;

                // Only records the chosen mode and marks it as changed. It is applied to the
                // installer on the next Next or Previous navigation from the Maintenance form.
                case GuiCommunicationEventArgs.EventType.Maintenance:
                    this.m_eMaintenanceMode = e.MaintenanceMode;
                    this.m_bMaintenanceModeChangedByCheckbox = true;
                    break;

                // Next stays enabled only while every EULA is accepted; a denial disables it
                // again.
                case GuiCommunicationEventArgs.EventType.AllEulasAccepted:
                    m_MainForm.m_Navigation.ButtonNextEnabled = true;
                    break;

                case GuiCommunicationEventArgs.EventType.EulaDenied:
                    m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    break;

                // Next is enabled when the acceptance flag in the message is set and disabled
                // otherwise.
                case GuiCommunicationEventArgs.EventType.SeConAccepted:
                    if (e.AcceptSecon)
                    {
                        // Next has to be enabled
                        m_MainForm.m_Navigation.ButtonNextEnabled = true;
                    }
                    else
                    {
                        // Next has to be disabled
                        m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    }
                    break;

                // Raised from the engine's user-interaction callback. Navigation is locked and the
                // running-processes form is shown with a synthetic result whose error message is
                // the process list text, which ShowForm copies into the form.
                case GuiCommunicationEventArgs.EventType.RunnigProcesses:
                    // set navigation buttons for configuration
                    m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                    m_MainForm.m_Navigation.ButtonPreviousEnabled = false;
                    // Show running processes
                    ShowForm(FormTypes.RunningProcesses, new InstallerResult(
                        InstallerAction.Inspect,
                        InstallerError.RunningProcessesPresent,
                        String.Format("{0}", e.CommunicationObject)
                        ));
                    break;

                // Shows the license-transfer form with its error flag cleared. The cast relies on
                // ShowForm having just created and cached that control.
                case GuiCommunicationEventArgs.EventType.TransferLicense:
                    // set navigation buttons for configuration
                    m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                    m_MainForm.m_Navigation.ButtonPreviousEnabled = false;
                    // Show license transfer
                    ShowForm(FormTypes.LicenseTransfer);

                    m_InstallationCtrls.TryGetValue(FormTypes.LicenseTransfer, out oCtrl);
                    LicenseTransfer oLicTrans = (LicenseTransfer)oCtrl;

                    // No Error with the transfer
                    oLicTrans.TransferError = false;
                    break;

                // Same as TransferLicense, except that the form is told the transfer failed.
                case GuiCommunicationEventArgs.EventType.TransferLicenseFailed:
                    // set navigation buttons for configuration
                    m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                    m_MainForm.m_Navigation.ButtonPreviousEnabled = false;
                    // Show license transfer
                    ShowForm(FormTypes.LicenseTransfer);
                    m_InstallationCtrls.TryGetValue(FormTypes.LicenseTransfer, out oCtrl);
                    LicenseTransfer oLicTrans2 = (LicenseTransfer)oCtrl;

                    // Error with the transfer
                    oLicTrans2.TransferError = true;
                    break;

                // Prepares the navigation for the save-record form: Save, Previous and Quit are
                // enabled, everything else is disabled. The form is shown only if it has already
                // been created.
                case GuiCommunicationEventArgs.EventType.SaveRecordInit:
                    m_MainForm.m_Navigation.ButtonHelpEnabled = false;
                    m_MainForm.m_Navigation.ButtonPreviousEnabled = true;
                    m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    m_MainForm.m_Navigation.ButtonRebootEnabled = false;
                    m_MainForm.m_Navigation.ButtonSaveEnabled = true;
                    m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                    m_MainForm.m_Navigation.ButtonQuitEnabled = true;
                    m_InstallationCtrls.TryGetValue(FormTypes.SaveRecordMode, out oCtrl);
                    if (oCtrl != null)
                    {
                        // the CurrentDialogState has to be changed indirectly, because since the SaveRecordMode form is not visible
                        // the direct fuction SetSaveRecordModeDialogState within MainForm will crash on Invoke
                        ((SaveRecordMode)oCtrl).CurrentDialogState = SaveRecordMode.SaveRecordModeDialogState.BeforeSave;
                        ShowForm(FormTypes.SaveRecordMode);
                    }
                    break;

                // Saves the record configuration at once, without showing the form. Save stays
                // disabled, unlike in the SaveRecordInit case.
                case GuiCommunicationEventArgs.EventType.SaveRecordForced:

                    m_MainForm.m_Navigation.ButtonHelpEnabled = false;
                    m_MainForm.m_Navigation.ButtonPreviousEnabled = true;
                    m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    m_MainForm.m_Navigation.ButtonRebootEnabled = false;
                    m_MainForm.m_Navigation.ButtonSaveEnabled = false;
                    m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                    m_MainForm.m_Navigation.ButtonQuitEnabled = true;
                    m_InstallationCtrls.TryGetValue(FormTypes.SaveRecordMode, out oCtrl);
                    if (oCtrl != null)
                    {
                        // execute force silent record process
                        ((SaveRecordMode)oCtrl).SaveRecordConfiguration();
                    }
                    break;

                case GuiCommunicationEventArgs.EventType.SaveRecordButton:
                    m_MainForm.m_Navigation.ButtonSaveEnabled = (bool)e.CommunicationObject;
                    break;

                // Cancel is hidden in both branches. A checked reboot box offers only the Reboot
                // button, an unchecked one only Quit. The requested reboot behaviour is stored and
                // logged.
                case GuiCommunicationEventArgs.EventType.Reboot:
                    if (e.RebootChecked)
                    {
                        m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                        m_MainForm.m_Navigation.ButtonCancelVisible = false;
                        m_MainForm.m_Navigation.ButtonQuitEnabled = false;
                        m_MainForm.m_Navigation.ButtonQuitVisible = false;
                        m_MainForm.m_Navigation.ButtonRebootEnabled = true;
                        m_MainForm.m_Navigation.ButtonRebootVisible = true;
                    }
                    else
                    {
                        m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                        m_MainForm.m_Navigation.ButtonCancelVisible = false;

                        m_MainForm.m_Navigation.ButtonQuitEnabled = true;
                        m_MainForm.m_Navigation.ButtonQuitVisible = true;

                        m_MainForm.m_Navigation.ButtonRebootEnabled = false;
                        m_MainForm.m_Navigation.ButtonRebootVisible = false;
                    }
                    m_MainForm.Show();

                    Reboot = e.RebootMode;
                    MessageSender.RaiseLogMessage(this.ToString(),
                        LogMessageSeverity.Debug,
                        String.Format("Set Reboot behavior to {0}", Reboot.ToString()),
                        "EventType.Reboot",
                        "On_GuiCommunicationOccured");
                    break;

                // The message object is the new enabled state of the Next button.
                case GuiCommunicationEventArgs.EventType.ChangeMaintenance:
                    m_MainForm.m_Navigation.ButtonNextEnabled = (bool)e.CommunicationObject;
                    break;

                // The message object is the new enabled state of the Previous button.
                case GuiCommunicationEventArgs.EventType.EnableBackButton:
                    m_MainForm.m_Navigation.ButtonPreviousEnabled = (bool)e.CommunicationObject;
                    break;

                // Answers the running-processes or license-transfer form. For a license retry the
                // error is reset and the engine property LicenseTransferSilent is set to "1". For
                // running processes the billboards return if they exist. Cancel then cancels the
                // engine; any other direction restarts it with StartAsync(true).
                case GuiCommunicationEventArgs.EventType.Retry:
                    // disable inactive buttons
                    m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                    m_MainForm.m_Navigation.ButtonPreviousEnabled = false;

                    // Check wich Form
                    FormTypes oFormType = (FormTypes)e.CommunicationObject;
                    ShowForm(oFormType);

                    if (oFormType == FormTypes.LicenseTransfer)
                    {
                        m_InstallationCtrls.TryGetValue(FormTypes.LicenseTransfer, out oCtrl);
                        LicenseTransfer oLicTrans3 = (LicenseTransfer)oCtrl;

                        // Reset the Error...
                        oLicTrans3.TransferError = false;
                        m_ExecutionEngine.Properties.SetPropertyValue("LicenseTransferSilent", "1");
                    }
                    else if (oFormType == FormTypes.RunningProcesses)
                    {
                        m_InstallationCtrls.TryGetValue(FormTypes.Billboards, out oCtrl);
                        if (oCtrl != null)
                        {
                            ShowForm(FormTypes.Billboards);
                        }
                    }

                    // restart the Installer only if the running processes should be stopped - "Cancel"
                    // not to start next state analysis unnecessary, and choosing of "Cancel" should not lead to continuing of setup
                    if (e.NavDirection == NavigationDirection.Cancel)
                    {
                        m_ExecutionEngine.CancelAsync();
                    }
                    else
                    {
                        m_ExecutionEngine.StartAsync(true);
                    }

                    break;

                // Labels the Next button according to the maintenance mode, with a bold font for
                // the four known modes, then returns to the billboards and restarts the engine
                // with StartAsync(false).
                case GuiCommunicationEventArgs.EventType.Skip:
                    // Set navigation button properties
                    m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    m_MainForm.m_Navigation.ButtonNextVisible = true;
                    m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                    m_MainForm.m_Navigation.ButtonCancelVisible = true;
                    m_MainForm.m_Navigation.ButtonPreviousEnabled = false;
                    m_MainForm.m_Navigation.ButtonPreviousVisible = true;

                    switch (MaintenanceMode)
                    {
                        case MaintenanceMode.Modify:
                            m_MainForm.m_Navigation.ButtonNextText = m_Resources.GetRessource(Ressources.RessourceID.ButtonNextModify);
                            m_MainForm.m_Navigation.ButtonFontSetBold(NavigationButton.Next);
                            break;
                        case MaintenanceMode.Remove:
                            m_MainForm.m_Navigation.ButtonNextText = m_Resources.GetRessource(Ressources.RessourceID.ButtonNextUninstall);
                            m_MainForm.m_Navigation.ButtonFontSetBold(NavigationButton.Next);
                            break;
                        case MaintenanceMode.Repair:
                            m_MainForm.m_Navigation.ButtonNextText = m_Resources.GetRessource(Ressources.RessourceID.ButtonNextRepair);
                            m_MainForm.m_Navigation.ButtonFontSetBold(NavigationButton.Next);
                            break;
                        case MaintenanceMode.undef:
                            m_MainForm.m_Navigation.ButtonNextText = m_Resources.GetRessource(Ressources.RessourceID.ButtonNextInstall);
                            m_MainForm.m_Navigation.ButtonFontSetBold(NavigationButton.Next);
                            break;
                        default:
                            m_MainForm.m_Navigation.ButtonNextText = m_Resources.GetRessource(Ressources.RessourceID.Button_Next);
                            break;
                    }
                    ShowForm(FormTypes.Billboards);
                    m_ExecutionEngine.StartAsync(false);

                    break;

                // Like a license retry, but the engine property LicenseTransferSilent is set to
                // "0" before the engine is restarted with StartAsync(true).
                case GuiCommunicationEventArgs.EventType.ManualTransfer:
                    // disable inactive buttons
                    m_MainForm.m_Navigation.ButtonNextEnabled = false;
                    m_MainForm.m_Navigation.ButtonCancelEnabled = false;
                    m_MainForm.m_Navigation.ButtonPreviousEnabled = false;

                    // Check wich Form
                    FormTypes oFormType2 = (FormTypes)e.CommunicationObject;
                    ShowForm(oFormType2);

                    if (oFormType2 == FormTypes.LicenseTransfer)
                    {
                        m_InstallationCtrls.TryGetValue(FormTypes.LicenseTransfer, out oCtrl);
                        LicenseTransfer oLicTrans4 = (LicenseTransfer)oCtrl;

                        // Reset the Error...
                        oLicTrans4.TransferError = false;
                    }

                    // switch to execution of state analysis
                    m_ExecutionEngine.Properties.SetPropertyValue("LicenseTransferSilent", "0");
                    m_ExecutionEngine.StartAsync(true);

                    break;

                // Only acts when the message names the SaveRecordMode form. Both add-on notifiers
                // receive the SaveSuccess state and then the record file path, in that order,
                // before the form is shown again.
                case GuiCommunicationEventArgs.EventType.SaveRecordSuccessfull:
                    m_MainForm.m_Navigation.ButtonSaveEnabled = false;
                    oFormType = (FormTypes)e.CommunicationObject;
                    if (oFormType == FormTypes.SaveRecordMode)
                    {
                        m_InstallationCtrls.TryGetValue(FormTypes.SaveRecordMode, out oCtrl);
                        SaveRecordMode oSaveRecordMode = (SaveRecordMode)oCtrl;
                        oSaveRecordMode.CurrentDialogState = SaveRecordMode.SaveRecordModeDialogState.SaveSuccess;
                        // update the save record mode add-on and notify about save success
                        notifier.SendNotification(SaveRecordMode.SaveRecordModeDialogState.SaveSuccess);
                        notifier.SendNotification(Installer.RecordPlayFile.Path);
                        // update the save record mode form add-on and notify about save success
                        formNotifier.SendNotification(SaveRecordMode.SaveRecordModeDialogState.SaveSuccess);
                        formNotifier.SendNotification(Installer.RecordPlayFile.Path);
                        ShowForm(FormTypes.SaveRecordMode);
                    }
                    break;

                // Both add-on notifiers receive only the SaveFail state, with no file path, before
                // the form is shown again.
                case GuiCommunicationEventArgs.EventType.SaveRecordFailed:
                    m_MainForm.m_Navigation.ButtonSaveEnabled = false;
                    oFormType = (FormTypes)e.CommunicationObject;
                    if (oFormType == FormTypes.SaveRecordMode)
                    {
                        m_InstallationCtrls.TryGetValue(FormTypes.SaveRecordMode, out oCtrl);
                        SaveRecordMode oSaveRecordMode = (SaveRecordMode)oCtrl;
                        oSaveRecordMode.CurrentDialogState = SaveRecordMode.SaveRecordModeDialogState.SaveFail;
                        // update the save record mode add-on and notify about save failed
                        notifier.SendNotification(SaveRecordMode.SaveRecordModeDialogState.SaveFail);
                        // update the save record mode form add-on and notify about save failed
                        formNotifier.SendNotification(SaveRecordMode.SaveRecordModeDialogState.SaveFail);
                        ShowForm(FormTypes.SaveRecordMode);
                    }
                    break;
            }
            notifier.Dispose();
            formNotifier.Dispose();
            RestoreContext();
        }

        #endregion

        #region Messages

        #region GuiBase Members
        /// <summary>
        /// Prepares the controller and returns the first failing result. The message subscription
        /// comes before InitInstaller, and resources are loaded only if installer initialization
        /// did not fail; in that case the resource result is returned. Any exception becomes an
        /// InstallFailure result, which is also added to the installer's child results.
        /// </summary>
        internal InstallerResult Initiate()
        {
            InstallerResult result = null;

            try
            {
                SetContext("Initiate()");

                // Initiate CommandLine
                string[] sCommandLine = Environment.GetCommandLineArgs();

                // An ErrorInfo assigned through the property before this call is kept.
                if (m_ErrorInfo == null)
                {
                    m_ErrorInfo = new ErrorInfo();
                }

                m_MainForm.GuiCommunicationOccured += new EventHandler<GuiCommunicationEventArgs>(On_GuiCommunicationOccured);

                result = Installer.InitInstaller(sCommandLine);

                this.LogMessageEvent += LogFile.GetInstance().WriteLogMessage;

                RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Init installer finished with Message: {0}",
                                result.Result.ToString()));

                if (!result.Failed)
                {
                    result = InitializeRessource();

                    RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Init Ressources finished with Message: {0}",
                                    result.Result.ToString()));
                }

                // The add-on forms are collected whenever no exception occurred, even if installer
                // or resource initialization reported a failure.
                AddOnFormCollector.Initialize();
            }
            catch (Exception ex)
            {
                RaiseLogMessage(ex);

                result = new InstallerResult(InstallerAction.Initialize, InstallerError.InstallFailure, ex.Message);

                Installer.Result.ChildResults.Add(result);
            }

            RestoreContext();

            return result;
        }


        /// <summary>
        /// Gets or creates the control for a form type, refreshes it with current installer state,
        /// then places it in the main form with skin, navigation buttons and progress. The return
        /// value stays Success unless this call starts the engine, in which case it is the engine's
        /// initialization result.
        /// </summary>
        internal InstallerResult ShowForm(FormTypes eFormType, InstallerResult oLastResult)
        {
            SetContext("ShowForm()");

            InstallerResult rv = new InstallerResult(InstallerAction.Initialize, InstallerError.Success);

            BaseInstallCtrl oInstallCtrl = null;
            bool bStartEngine = false;

            RaiseLogMessage("Form: " + eFormType.ToString());

            // These notifiers carry the form type and are only disposed at the end; no
            // notification is sent from here.
            AddOnNotifier notifier = new AddOnNotifier(InstallerAction.AddOnPersist, null, (Object)eFormType);
            AddOnFormNotifier formNotifier = new AddOnFormNotifier(InstallerAction.AddOnPersist, null, (Object)eFormType);

            m_MainForm.SuspendLayout();
            Cursor.Current = Cursors.WaitCursor;

            switch (eFormType)
            {
                // The language list is built once, when the control is created.
                case FormTypes.SetupLanguage:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new SetupLanguage();
                        SetupLanguage oSetupLanguage1 = (SetupLanguage)oInstallCtrl;
                        oSetupLanguage1.CreateLanguageList();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }
                    break;

                // The error info is handed over on every visit, not just on creation.
                case FormTypes.CheckPrerequisites: // CheckDialogues
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new CheckPrerequisites();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }
                    CheckPrerequisites oCheckDialogues = (CheckPrerequisites)oInstallCtrl;
                    oCheckDialogues.InitErrorInfo(m_ErrorInfo);
                    break;

                // Normalizes the maintenance mode before the form is initialized. Undef becomes
                // Modify, Modify becomes Repair when modify is not allowed, and Modify or Repair
                // become Remove when neither is allowed. Example: undef, with both modes
                // disallowed, goes undef, Modify, Repair, Remove.
                case FormTypes.Maintenance:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new Maintenance();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }
                    Maintenance oMaintenance = (Maintenance)oInstallCtrl;
                    if (MaintenanceMode == MaintenanceMode.undef)
                    {
                        MaintenanceMode = MaintenanceMode.Modify;
                    }
                    if (Installer.ModifyModeAllowed == false && MaintenanceMode == MaintenanceMode.Modify)
                    {
                        MaintenanceMode = MaintenanceMode.Repair;
                    }

                    if (Installer.RepairModeAllowed == false && Installer.ModifyModeAllowed == false)
                    {
                        if (MaintenanceMode == MaintenanceMode.Modify || MaintenanceMode == MaintenanceMode.Repair)
                        {
                            MaintenanceMode = MaintenanceMode.Remove;
                        }
                    }
                    oMaintenance.Initialize(MaintenanceMode);
                    break;
                // The language list is filled once, at creation. Preselection runs only outside
                // maintenance, when the last message was a Next navigation and the user has not
                // toggled a language. It clears all unlocked requests, then requests the setup
                // language (once per setup-language change) and the operating system's UI language
                // (once per run), skipping locked ones.
                case FormTypes.ProductLanguage:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new Controls.Install.ProductLanguage();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);

                        //fill list before IsMaintenanceMode is called
                        Controls.Install.ProductLanguage oProductLanguage = (Controls.Install.ProductLanguage)oInstallCtrl;
                        oProductLanguage.FillLanguageList();
                    }

                    if (Installer.ProductEnvironment != null && // When command line /x is used...
                        Installer.ProductEnvironment.IsMaintenanceMode == false &&
                        m_LastGuiCommunicationEvent != null &&
                        m_LastGuiCommunicationEvent.NavDirection == NavigationDirection.Next &&
                        m_bProductLanguagesChangedByCheckBox == false)
                    {
                        foreach (ProductLanguage oProdLang in Installer.ProductLanguages)
                        {
                            if (oProdLang.IntendsToBeInstalled() &&
                                oProdLang.IsLocked == false)
                            {
                                oProdLang.SetRequest(SelectionAction.DoNothing);
                            }
                        }
                        //mark language of setup language to install
                        String sLid = Installer.SetupLanguageId.ToString();
                        if (m_bSetupLanguagesChangedByCheckBox == true &&
                            Installer.ProductLanguages.Contains(sLid) == true)
                        {
                            m_bSetupLanguagesChangedByCheckBox = false;
                            ProductLanguage language = Installer.ProductLanguages[sLid];
                            if (language.IntendsToBeInstalled() == false &&
                                language.IsLocked == false)
                            {
                                language.SetRequest(SelectionAction.Install);
                            }
                        }

                        //mark language of operating systemlanguage to install
                        String sOSLid = Installer.OperatingSystem.LcidUserUi.ToString();
                        if (m_bProductLanguagesCheckedByInit == false &&
                            Installer.ProductLanguages.Contains(sOSLid) == true)
                        {
                            m_bProductLanguagesCheckedByInit = true;
                            ProductLanguage language = Installer.ProductLanguages[sOSLid];
                            if (language.IntendsToBeInstalled() == false &&
                                language.IsLocked == false)
                            {
                                language.SetRequest(SelectionAction.Install);
                            }
                        }
                    }

                    break;
                // Install states are refreshed and the product list is rebuilt on every visit, so
                // changes made on earlier forms, such as the maintenance mode, show up.
                case FormTypes.ProductSelection:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new ProductSelection();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }

                    foreach (Product prod in Installer.ProductEnvironment.Products)
                    {
                        prod.RefreshInstallState();
                    }
                    ProductSelection oProductSelection = (ProductSelection)oInstallCtrl;
                    oProductSelection.CreateProductList();
                    break;
                // The EULA texts follow the current setup language. The list is built once and
                // adjusted when the language changed since it was filled, while the control keeps
                // the dictionary it got at creation and only refreshes its list view.
                case FormTypes.DisplayEula: // DisplayEula
                    if (m_EulaList == null)
                    {
                        m_EulaList = new EulaList();
                        m_EulaList.FillEulaListDictionary(Installer.Parameterization.SiaIniInstance, Installer.SetupLanguageId);
                    }
                    RaiseLogMessage(LogMessageSeverity.Info, "m_EulaList.Count: " + m_EulaList.GetDictionary().ToString(), "");
                    if (m_EulaList.GetCurrLanguage() != Installer.SetupLanguageId)
                    {
                        m_EulaList.AdjustDictToNewLanguage(Installer.Parameterization.SiaIniInstance, Installer.SetupLanguageId);
                    }

                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new DisplayEula(m_EulaList.GetDictionary());
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }
                    DisplayEula oDisplayEula = (DisplayEula)oInstallCtrl;
                    oDisplayEula.RefreshListView(true);
                    break;

                // The mode is passed again on every visit, since it can change on the Maintenance
                // form after this control was created.
                case FormTypes.Overview: // Overview
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new Overview(MaintenanceMode);
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }
                    Overview oOverview = (Overview)oInstallCtrl;
                    oOverview.MaintenanceMode = MaintenanceMode;
                    break;

                // Only the first creation arms the engine start. Later visits just place the
                // existing control again, so returning to the billboards never starts a second
                // engine.
                case FormTypes.Billboards:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new Billboards(MaintenanceMode);
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);

                        // start action at first access, once the page is in place (below)
                        bStartEngine = true;
                    }
                    break;

                case FormTypes.FinishScreen:
                    {
                        /** *********** INIT FINISH DIALOG **************/
                        if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                        {
                            oInstallCtrl = new Finish(MaintenanceMode);
                            m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                        }

                        // FinishType is combined as flags, starting from Success. Each check below
                        // adds flags, and only the error path clears Success.
                        Finish.FinishType etFinishType = Finish.FinishType.Success;

                        // check if last result is set.
                        if (oLastResult == null)
                        {
                            oLastResult = Installer.Result;
                        }

                        // Without an engine, the summary, exit code and end of the log are written
                        // here, since no engine run did so.
                        if (m_ExecutionEngine == null)
                        {
                            // If execution engine us null then a fatal error occured execution of engine was not even possible, so that the variable
                            // could be set - but this is not the true reason for the the problem.

                            RaiseLogMessage(LogMessageSeverity.StartSection, "START Session SUMMARY");
                            Installer.Result.PrintOutSummary();
                            RaiseLogMessage(LogMessageSeverity.EndSection, "END Session SUMMARY");

                            int iExitCodeForResult = InstallerResult.GetExitCode(Installer.Result);
                            Environment.ExitCode = iExitCodeForResult;
                            RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Setting ExitCode to: {0} - {1}", Environment.ExitCode, iExitCodeForResult));

                            LogFile.GetInstance().InstallationFinished();
                        }


                        RaiseLogMessage(LogMessageSeverity.StartSection, "START analyzing the kind of Finish Screen");

                        // sum up all things to show in the finish screen
                        if (LogFile.GetInstance().Errors > 0)
                        {
                            RaiseLogMessage(LogMessageSeverity.Debug, "There are some errors in the log file. Probably red cross will be displayed in the finish dialog");
                        }
                        if (oLastResult != null)
                        {
                            if (oLastResult.Failed)
                            {
                                RaiseLogMessage(LogMessageSeverity.Debug, "Last Result is not null and Failed. Probably red cross will be displayed in the finish dialog");
                                RaiseLogMessage(LogMessageSeverity.StartSection, "START Last Result SUMMARY");
                                oLastResult.PrintOutSummary();
                                RaiseLogMessage(LogMessageSeverity.EndSection, "END Last Result SUMMARY");
                            }
                        }


                        // Outside unattended mode, a running-processes step that ran but failed
                        // means the user cancelled. The exit code becomes CustomExit, Cancel is
                        // added and the rest of the analysis is skipped.
                        bool bCancelledByRunningProcesses = false;
                        if (m_ExecutionEngine != null)
                        {
                            if (!Installer.CommandLine.UnattendedMode)
                            {
                                bool stepRunningProcesses = false;
                                bool stepRunningProcessesResult = false;
                                m_ExecutionEngine.IsInstallStepSucceeded(StepArt.Configure_RunningProcesses, out stepRunningProcesses, out stepRunningProcessesResult);

                                if (stepRunningProcesses == true && stepRunningProcessesResult == false)
                                {
                                    System.Environment.ExitCode = (int)InstallerError.CustomExit;
                                    RaiseLogMessage(LogMessageSeverity.Debug, "Check for running processes was done, but finally failed. User has cancelled the installation.");
                                    RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Setting ExitCode to USER EXIT: {0} - {1}",
                                        Environment.ExitCode, InstallerError.CustomExit));
                                    etFinishType |= Finish.FinishType.Cancel;
                                    bCancelledByRunningProcesses = true;
                                }
                            }
                        }

                        if (!bCancelledByRunningProcesses)
                        {
                            InstallerResult lastRestartResult = null;
                            lastRestartResult = Installer.Result.FindResult(InstallerAction.RestartManager);
                            bool bRebootRequested = false;
                            bool bLicenseStepSucceed = false;
                            bool bLicenseStepSucceedWithoutErrors = false;

                            // A restart requested by the restart manager adds RebootRequested and
                            // Restart and forces the reboot. Error is added on top when the log
                            // has errors or the last result failed; Success is not cleared on this
                            // path.
                            if (lastRestartResult != null && lastRestartResult.Result == InstallerError.RestartRequested)
                            {
                                etFinishType |= Finish.FinishType.RebootRequested;
                                // Set the force restart flag...
                                etFinishType |= Finish.FinishType.Restart;

                                // Also set the Force Restart flag, so in case of no-restart in finish screen
                                // the computer will perform an immediate reboot
                                RaiseLogMessage("Immediate reboot requested. Setting flags for Reboot Request in the finish screen");

                                Reboot = RebootAction.Force;

                                if (LogFile.GetInstance().Errors > 0 || (oLastResult != null && oLastResult.Failed))
                                {
                                    RaiseLogMessage("Additionally setting Error flag for the finish screen");
                                    etFinishType |= Finish.FinishType.Error;
                                }
                            }
                            else
                            {
                                // These queries only run when the engine exists; otherwise no
                                // reboot request and no license step are assumed.
                                if (m_ExecutionEngine != null)
                                {
                                    // Check for a reboot request.
                                    bRebootRequested = m_ExecutionEngine.IsRebootRequested();
                                    // check if license step was successful
                                    m_ExecutionEngine.IsInstallStepSucceeded(StepArt.LicenseTransferSend, out bLicenseStepSucceed, out bLicenseStepSucceedWithoutErrors);
                                }

                                // A license step that ran adds License, and LicenseError as well
                                // when the step had errors.
                                if (bLicenseStepSucceed == true)
                                {
                                    RaiseLogMessage("License step has been done - message about results will be shown.");
                                    etFinishType |= Finish.FinishType.License;

                                    if (!bLicenseStepSucceedWithoutErrors)
                                    {
                                        RaiseLogMessage("License step has been done with problems.");
                                        etFinishType |= Finish.FinishType.LicenseError;
                                    }
                                }

                                // check if user aborted setup with exit code 1602 to avoid result 'failed' during rollback
                                if (oLastResult != null && oLastResult.Result == InstallerError.CustomExit)
                                {
                                    System.Environment.ExitCode = (int)InstallerError.CustomExit;
                                    RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Setting ExitCode to USER EXIT: {0} - {1}", Environment.ExitCode,
                                                                                           InstallerError.CustomExit));
                                    etFinishType |= Finish.FinishType.Cancel;
                                }
                                else
                                {
                                    // to get the correct state if product later is repaired we have to know if there was an error
                                    if (LogFile.GetInstance().Errors > 0 || (oLastResult != null && oLastResult.Failed))
                                    {
                                        RaiseLogMessage("Errors in log or in last result - setting red cross");
                                        etFinishType |= Finish.FinishType.Error;
                                        // ... sign with a red cross
                                        etFinishType &= ~Finish.FinishType.Success;
                                    }
                                    // Warnings add Warning independently of Error. Two warnings
                                    // and no errors give Success and Warning.
                                    if (LogFile.GetInstance().Warnings > 0)
                                    {
                                        RaiseLogMessage("Some warnings in the log - setting flag for warning");
                                        // Indicate that a warning happened to ensure that also the setup itself
                                        // gets a warning code
                                        etFinishType |= Finish.FinishType.Warning;
                                    }

                                    // check if a restart is required to ensure the correct message
                                    if ((oLastResult != null && InstallerResult.ClassifyResult(oLastResult).IsSet(InstallerResultClass.ExecutionOutOfSequence)) ||
                                        bRebootRequested == true)
                                    {
                                        RaiseLogMessage("Reboot is requested - setting flag for restart and force");
                                        etFinishType |= Finish.FinishType.Restart;
                                        Reboot = RebootAction.Force;
                                    }
                                    RaiseLogMessage(LogMessageSeverity.EndSection, "END analyzing the kind of Finish Screen");
                                }
                            }
                        }

                        Finish oFinish = (Finish)oInstallCtrl;
                        oFinish.ShownFinishCtrls = etFinishType;
                        oFinish.LogFileLocation = LogFile.GetInstance().FullPath;
                        // The summary log path is only handed over when the engine ran.
                        if (m_ExecutionEngine != null)
                        {
                            oFinish.LogSummaryFileLocation = Installer.SummaryLogPath;
                        }

                        if (m_ExecutionEngine != null)
                        {
                            // Each failed step marks the progress tree. Steps ordered before
                            // ExecuteConfiguration count as modification failures and all later
                            // steps as configuration failures.
                            List<StepArt> listOfFailedSteps = m_ExecutionEngine.GetListOfFailedSteps();

                            foreach (StepArt failedStep in listOfFailedSteps)
                            {
                                if (failedStep < StepArt.ExecuteConfiguration)
                                {
                                    m_MainForm.SetProgressState(ProgressTree.ProgressFailState.FailStateModification);
                                }
                                else
                                {
                                    m_MainForm.SetProgressState(ProgressTree.ProgressFailState.FailStateConfiguration);
                                }
                            }
                        }
                    }
                    break;

                // Console and silent screens run their own form with Application.Run, which
                // returns only when that form closes. No control is stored, so nothing is placed
                // in the main form.
                case FormTypes.ConsoleScreen:
                case FormTypes.SilentScreen:
                    {
                        frmSilent oSilence = new frmSilent(eFormType == FormTypes.SilentScreen);
                        Application.Run(oSilence);
                        break;
                    }
                // The SeCon control is initialized only once, when it is created.
                case FormTypes.SeCon:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new SeCon();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);

                        SeCon BaseSeCon = (SeCon)oInstallCtrl;
                        BaseSeCon.Initialize();
                    }
                    break;
                // The process list comes from the error message of the last result. A call without
                // a result, such as one made for a Retry message, keeps the list already shown.
                case FormTypes.RunningProcesses:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new RunningProcesses();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }
                    RunningProcesses oRunningProcesses = (RunningProcesses)oInstallCtrl;
                    if (oLastResult != null)
                    {
                        oRunningProcesses.ProcessList = oLastResult.ErrorMessage;
                    }
                    break;
                case FormTypes.LicenseTransfer:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new Controls.Install.LicenseTransfer();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }
                    break;
                case FormTypes.ARPMode:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new ARPMode();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }
                    // The product list is rebuilt on every visit.
                    ARPMode oARPMode = (ARPMode)oInstallCtrl;
                    oARPMode.CreateProductList();
                    break;
                case FormTypes.SaveRecordMode:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        oInstallCtrl = new SaveRecordMode();
                        m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                    }
                    break;

                // Add-on forms are not created here. They are looked up among the loaded add-ons
                // by form name and cached. If no add-on matches, the control stays null and
                // nothing is shown.
                case FormTypes.CustomAddOn:
                case FormTypes.CustomAddOn_A:
                case FormTypes.CustomAddOn_B:
                case FormTypes.CustomAddOn_C:
                case FormTypes.CustomAddOn_D:
                case FormTypes.CustomAddOn_E:
                case FormTypes.CustomAddOn_F:
                case FormTypes.CustomAddOn_G:
                case FormTypes.CustomAddOn_H:
                case FormTypes.CustomAddOn_I:
                    if (!m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl))
                    {
                        foreach (BaseInstallCtrl oActInstallCtrl in AddOnFormCollector.LoadedAddOns)
                        {
                            FormTypes eActFormType = oActInstallCtrl.GetFormName();
                            if (eFormType == eActFormType)
                            {
                                oInstallCtrl = oActInstallCtrl;
                                if (!m_InstallationCtrls.ContainsKey(eFormType))
                                {
                                    m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                                }
                                break;
                            }
                        }
                    }
                    break;

                default:
                    break;
            }

            // DoEvents processes pending messages before the new control is placed. The skin,
            // navigation behaviour and progress are set from the form type before the control is
            // added to the panel and the layout resumes.
            if (oInstallCtrl != null)
            {
                Application.DoEvents();
                RaiseLogMessage(LogMessageSeverity.Dialog, "");
                RaiseLogMessage(LogMessageSeverity.Dialog, String.Format("Show dialog: {0} ", oInstallCtrl.GetType().Name));
                RaiseLogMessage(LogMessageSeverity.Dialog, "");

                m_MainForm.SetInstallCtrl(oInstallCtrl);

                m_MainForm.ApplySkin(m_Resources);
                m_MainForm.SetNavigationBehaviour(BusinessLogic.Instance().GetNavigationBehavior(eFormType, m_Resources));

                ProgressState oProgressState = new ProgressState(eFormType);
                m_MainForm.SetProgress(oProgressState);

                m_MainForm.AddInstallCtrToPanel(oInstallCtrl);

                m_MainForm.ResumeLayout();
                Cursor.Current = Cursors.Default;

                // set the focus for the main form so TAB-key is possible before clicking the mouse on the UI
                m_MainForm.SetFocusOnNavigationPanel();
            }
            // The engine starts once its page is in place: its events, the completion included, can
            // come at once, and the DoEvents above would handle them before this page is placed.
            if (bStartEngine)
                rv = ExecuteInstallationAsync(rv);
            notifier.Dispose();
            formNotifier.Dispose();

            return rv;
        }

        /// <summary>
        /// Creates a new engine and subscribes the step, completion and progress handlers before
        /// initializing and starting it, so no event is missed. The user-interaction handler is
        /// only attached in interactive runs. The engine starts only when initialization returns
        /// Success, and that result is passed back to ShowForm's caller.
        /// </summary>
        private InstallerResult ExecuteInstallationAsync(InstallerResult rv)
        {
            m_ExecutionEngine = new ExecutionEngine();
            m_ExecutionEngine.ExecutionBeforeStep += new EventHandler<SiaEventArgs<ExecutionStep>>(
                                                                        m_ExecutionEngine_ExecutionBeforeStep);
            m_ExecutionEngine.ExecutionCompleted += new EventHandler<OperationCompletedEventArgs<InstallerResult>>(
                                                                        m_ExecutionEngine_ExecutionCompleted);
            m_ExecutionEngine.ExecutionProgress += new EventHandler<OperationProgressEventArgs>(
                                                                        m_ExecutionEngine_ExecutionProgress);

            if (Installer.CommandLine.PlayMode == false && Installer.CommandLine.UnattendedMode == false)
            {
                m_ExecutionEngine.ExecutionNeedUserInteraction += new EventHandler<UserInteractionEventArgs>(m_ExecutionEngine_ExecutionNeedUserInteraction);
            }

            rv = m_ExecutionEngine.Initialize(Installer.ProductEnvironment);
            RaiseLogMessage(LogMessageSeverity.Debug, String.Format("Init the execution engine finished with Message: {0}",
                            rv.Result.ToString()));
            if (rv.Result == InstallerError.Success)
            {
                m_ExecutionEngine.StartAsync();
            }

            return rv;
        }

        /// <summary>
        /// Handles the engine's request for user input. Running processes and a failed license
        /// transfer are turned into messages and handled directly by On_GuiCommunicationOccured;
        /// the license case passes the engine's event itself as the message object. The answer is
        /// always NoAnswer.
        /// </summary>
        private void m_ExecutionEngine_ExecutionNeedUserInteraction(object sender, UserInteractionEventArgs e)
        {
            RaiseLogMessage(LogMessageSeverity.Debug, "ExecutionNeedUserInteraction, ContextStep: "
                                                            + e.ContextStep.Step.ToString(), "");

            if (e.ContextStep.Step == StepArt.Configure_RunningProcesses ||
                e.ContextStep.Step == StepArt.LicenseTransferSend)
            {
                GuiCommunicationEventArgs oArgs = new GuiCommunicationEventArgs();
                if (e.ContextStep.Step == StepArt.LicenseTransferSend)
                {
                    oArgs.Type = GuiCommunicationEventArgs.EventType.TransferLicenseFailed;
                }

                if (e.ContextStep.Step == StepArt.Configure_RunningProcesses)
                {
                    oArgs.Type = GuiCommunicationEventArgs.EventType.RunnigProcesses;
                    oArgs.CommunicationObject = e.StateObject;
                }
                else
                {
                    oArgs.CommunicationObject = e;
                }
                On_GuiCommunicationOccured(this, oArgs);
            }

            e.Answer = UserInteractionAnswer.NoAnswer;

            // On Windows 7 or later, the taskbar button's progress shows as paused while input is
            // awaited, provided the main form has a window handle.
            if (MainForm != null &&
                MainForm.Handle != IntPtr.Zero &&
                Windows7Taskbar.Windows7OrGreater == true)
            {
                Windows7Taskbar.SetProgressState(MainForm.Handle, ThumbnailProgressState.Paused);
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Returns false when there is no product environment. Otherwise it returns the
        /// environment's maintenance flag and logs the current mode when that flag is true.
        /// </summary>
        public bool IsMaintenanceMode()
        {
            bool bResult = false;
            if (Installer.ProductEnvironment != null) // When command line /x is used...
            {
                bResult = Installer.ProductEnvironment.IsMaintenanceMode;
                if (bResult == true)
                {
                    RaiseLogMessage(LogMessageSeverity.Debug, "This is MaintenanceMode (" + MaintenanceMode.ToString() + ")", "");
                }
            }
            return bResult;
        }

        /// <summary>
        /// Shows a form without a last result. The finish screen then falls back to the installer's
        /// overall result.
        /// </summary>
        internal InstallerResult ShowForm(FormTypes eFormType)
        {
            return ShowForm(eFormType, null);
        }

        /// <summary>
        /// Loads the localized resources. The result is added to the installer's child results
        /// before it is filled, so failures set on it later show up there too. Primary files are
        /// read from the first place that succeeds. Every optional directory must succeed as well,
        /// or the result fails. A failure is logged as an emergency and, unless unattended, shown
        /// in a message box.
        /// </summary>
        private InstallerResult InitializeRessource()
        {
            SetContext("InitializeRessource()");

            InstallerResult result = new InstallerResult(InstallerAction.Initialize, InstallerError.Success);

            Installer.Result.ChildResults.Add(result);

            try
            {
                m_Resources = Ressources.GetInstance();
                m_Resources.RessourcesDirectory = Installer.SiaEnvironment.ResourcesDir;
                m_Resources.RessourcesDirectoryFallBack = Installer.SiaEnvironment.ExecutableDir;

                bool bRead = false;

                if (Installer.CommandLine.ARPMode)
                {
                    // In this case try "localization" directory
                    bRead = m_Resources.ReadULFFiles();
                }

                // Look for an atached dll AFTER we look in "localization" to make sure
                // that no wrong resources are used
                string sExecutableDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                // Reached in every mode except an ARP run whose first read succeeded.
                if (!bRead)
                {
                    bRead = m_Resources.ReadULFFiles(sExecutableDir);
                }

                // The default location is tried last, after the executable's directory.
                if (!bRead)
                {
                    bRead = m_Resources.ReadULFFiles();
                }

                if (!bRead)
                {
                    result.SetInstallerResult(InstallerError.InitializationOfResourcesFailed, "Initialization of resources failed.");
                }

                // Each optional directory is read even after the primary read failed. Any single
                // failure marks the whole result as failed.
                foreach (String aResourceDir in Installer.SiaEnvironment.ResourcesDirOptional)
                {
                    if (m_Resources.ReadULFFiles(aResourceDir) == false)
                    {
                        result.SetInstallerResult(InstallerError.InitializationOfResourcesFailed, "Initialization of one additional resource failed.");
                    }
                }

                // The language is activated only after every file has been read, so strings from
                // the optional directories are included.
                m_Resources.SetActualLanguageResource(Installer.SetupLanguageId);
            }
            catch (Exception ex)
            {
                result.SetInstallerResult(InstallerError.InitializationOfResourcesFailed, "Couldn't initialize resources: " + ex.Message);
            }

            if (result.Failed)
            {
                RaiseLogMessage(LogMessageSeverity.Emergency, result.ErrorMessage);

                if (!Installer.CommandLine.UnattendedMode)
                {
                    MessageBox.Show("Setup failed!" + System.Environment.NewLine +
                                   "Error message:" + System.Environment.NewLine + result.ErrorMessage,
                                   Installer.SetupCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            RestoreContext();

            return result;
        }

        /// <summary>
        /// Returns the entries of the skip-dialog section of the parameter ini file, or null when
        /// no parameterization or ini instance exists.
        /// </summary>
        internal List<String> GetWorkflowSkippedItems()
        {
            List<String> oSkippedItems = null;
            if (Installer.Parameterization != null &&
                Installer.Parameterization.SiaIniInstance != null)
            {
                SiaIni oSiaIni = (SiaIni)Installer.Parameterization.SiaIniInstance;
                oSkippedItems = oSiaIni.ReadSection(SiaIni.Definition.SkipDialog.Empty.SectionName);
            }

            return oSkippedItems;
        }

        /// <summary>
        /// Picks the workflow by precedence: UI level none, then basic, record, play, ARP,
        /// maintenance, and standard install otherwise. For example, a basic UI level in record
        /// mode gives ConsoleInstall. A detected interrupted installation overrides all of these:
        /// silent gives SilentInstall, unattended gives ConsoleInstall, anything else gives
        /// ResumeInstall.
        /// </summary>
        internal WorkflowEnum GetWorkflowType()
        {
            WorkflowEnum eWorkflowType = WorkflowEnum.undef;
            if (Installer.CommandLine.UiLevel == INSTALLUILEVEL.INSTALLUILEVEL_NONE)
            {
                eWorkflowType = WorkflowEnum.SilentInstall;
            }
            else if (Installer.CommandLine.UiLevel == INSTALLUILEVEL.INSTALLUILEVEL_BASIC)
            {
                eWorkflowType = WorkflowEnum.ConsoleInstall;
            }
            else if (Installer.CommandLine.RecordMode == true)
            {
                eWorkflowType = WorkflowEnum.RecordInstall;
            }
            else if (Installer.CommandLine.PlayMode == true)
            {
                eWorkflowType = WorkflowEnum.PlayInstall;
            }
            else if (Installer.CommandLine.ARPMode)
            {
                RaiseLogMessage(LogMessageSeverity.Debug, "This is ARPMode (" + MaintenanceMode.ToString() + ")", "");
                eWorkflowType = WorkflowEnum.ArpInstall;
            }
            else if (IsMaintenanceMode() == true)
            {
                eWorkflowType = WorkflowEnum.Maintenance;
            }
            else
            {
                eWorkflowType = WorkflowEnum.StandardInstall;
            }

            InterruptedInstallation oInterruptedInstallation = Installer.InterruptedInstallation;
            if (oInterruptedInstallation != null && oInterruptedInstallation.InterruptedInstallationDetected)
            {
                if (oInterruptedInstallation.IsSilent)
                {
                    eWorkflowType = WorkflowEnum.SilentInstall;
                }
                else if (oInterruptedInstallation.IsUnattended)
                {
                    eWorkflowType = WorkflowEnum.ConsoleInstall;
                }
                else
                {
                    eWorkflowType = WorkflowEnum.ResumeInstall;
                }
            }

            return eWorkflowType;
        }

        /// <summary>
        /// Decides whether the workflow shows a form. The check relies on the add-on form types
        /// being contiguous from CustomAddOn to CustomAddOn_I, and it caches any add-on it finds. A
        /// type without a control counts as visible. Otherwise the control must report itself
        /// visible and be a built-in form, or the product version number must be zero or less, or
        /// an add-on named in the visibility list must have the same form name.
        /// </summary>
        public bool CheckVisibility(FormTypes eFormType)
        {
            bool m_bVisible = true;
            BaseInstallCtrl oInstallCtrl = null;
            m_InstallationCtrls.TryGetValue(eFormType, out oInstallCtrl);
            if (oInstallCtrl == null && eFormType >= FormTypes.CustomAddOn && eFormType <= FormTypes.CustomAddOn_I)
            {
                foreach (BaseInstallCtrl oActInstallCtrl in AddOnFormCollector.LoadedAddOns)
                {
                    FormTypes eActFormType = oActInstallCtrl.GetFormName();
                    if (eFormType == eActFormType)
                    {
                        oInstallCtrl = oActInstallCtrl;
                        if (!m_InstallationCtrls.ContainsKey(eFormType))
                        {
                            m_InstallationCtrls.Add(eFormType, oInstallCtrl);
                        }
                        break;
                    }
                }
            }
            m_bVisible = (oInstallCtrl == null ||
                              (oInstallCtrl.IsFormVisible() &&
                                (oInstallCtrl.GetFormName() < FormTypes.CustomAddOn ||
                                    Installer.ProductEnvironment.ProductVersionNumber <= 0.0 ||
                                    Installer.ProductEnvironment.AddonVisibilityList.Exists(x => AddOnFormCollector.LoadedAddOnDLLNames[x].GetFormName() == oInstallCtrl.GetFormName()))));
            return m_bVisible;
        }

        #region Properties

        /// <summary>
        /// Backed by the field that Maintenance messages and the ShowForm normalization write.
        /// </summary>
        public MaintenanceMode MaintenanceMode
        {
            get { return this.m_eMaintenanceMode; }
            set { this.m_eMaintenanceMode = value; }
        }

        /// <summary>
        /// Read by the code that acts on the reboot choice; written here from Reboot messages and
        /// the finish screen analysis.
        /// </summary>
        public RebootAction Reboot
        {
            get { return this.m_eReboot; }
            set { this.m_eReboot = value; }
        }

        /// <summary>
        /// Allows an error info object to be supplied before Initiate, which then keeps it instead
        /// of creating a new one.
        /// </summary>
        public ErrorInfo ErrorInfo
        {
            get { return this.m_ErrorInfo; }
            set { this.m_ErrorInfo = value; }
        }
        #endregion

    }
}
