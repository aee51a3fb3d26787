/*
 * Drives the setup wizard. It initializes the install controller and a workflow graph of form
 * types. It then either runs a silent or console form, or shows a splash screen while
 * prerequisites and environment are analysed and afterwards shows the main window modally.
 * Navigation events from the controller go to one handler, which walks the graph with a workflow
 * decision, skips invisible nodes, keeps visited nodes on a stack for Previous, and asks the
 * controller to show the chosen form. Initialize must succeed before StartInstall, because both
 * rely on the workflow and resources it creates. GetNavigationBehavior turns the current form and
 * error state into button visibility, enablement and text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Prop;
using Siemens.Automation.Setup.Sia.Engine.Environ;
using Siemens.Automation.Setup.Sia.Gui.Controls;
using Siemens.Automation.Setup.Sia.Gui.Helper;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using static Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance;
using Siemens.Automation.Setup.Sia.Engine.Prod;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Derives from MessageSender, which supplies the SetContext, RaiseLogMessage and
    /// RestoreContext calls that bracket most methods here.
    /// </summary>
    public class BusinessLogic : MessageSender
    {
        #region Private Members
        /// <summary>
        /// Shared instance returned by Instance(). The public constructor still allows separate
        /// instances that do not use it.
        /// </summary>
        private static BusinessLogic aClass;

        /// <summary>
        /// Workflow type read from the controller in Initialize. An undef value there makes
        /// initialization fail. GetNavigationBehavior also reads it to force the Uninstall text for
        /// the ArpInstall workflow.
        /// </summary>
        private WorkflowEnum m_eWorkflow;

        /// <summary>
        /// Form type currently shown. Undef means either that no form has been shown yet, so the
        /// next Next starts at StartNode, or that the wizard is closing.
        /// </summary>
        private FormTypes m_CurrentFormType = FormTypes.undef;

        private Controller m_InstallController = Controller.Instance();

        private Workflow m_Workflow;

        /// <summary>
        /// Nodes left by Next, popped by Previous. Only the node that was current when Next was
        /// pressed is pushed. Nodes skipped as invisible, or skipped by the prerequisites and
        /// security checks, never enter the stack.
        /// </summary>
        private Stack<GraphNode<FormTypes>> m_FormStack = new Stack<GraphNode<FormTypes>>();

        private Ressources m_Resources;

        /// <summary>
        /// Non-null only while Install shows the splash. InitInstallerAsync wires the splash to
        /// environment analysis events only when this is set.
        /// </summary>
        private frmSplashScreen m_SplashForm = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the shared instance on the first call and returns the same object afterwards.
        /// </summary>
        public static BusinessLogic Instance()
        {
            if (aClass == null)
            {
                aClass = new BusinessLogic();
            }
            return aClass;
        }

        public BusinessLogic()
        {

        }
        #endregion

        #region Public Methodes

        /// <summary>
        /// Returns true only when Initiate did not fail and the workflow type is not undef. On
        /// failure m_Workflow stays null, and StartInstall checks for that before showing the main
        /// form.
        /// </summary>
        public bool Initialize()
        {
            SetContext("Initialize()");
            bool bInitialized = false;

            m_InstallController.MainForm = new frmMain();
            InstallerResult initResult = m_InstallController.Initiate();
            // Subscribed before the failure check, so log messages reach the log file even when
            // Initiate failed.
            this.LogMessageEvent += LogFile.GetInstance().WriteLogMessage;


            if (!initResult.Failed)
            {

                // Subscribed only on success. Without this handler, navigation requests from the
                // forms would never move the wizard.
                m_InstallController.GuiCommunicationOccured += new EventHandler<GuiCommunicationEventArgs>(m_InstallController_GuiCommunicationOccured);
                m_eWorkflow = m_InstallController.GetWorkflowType();

                List<string> WorkflowSkippedItems = m_InstallController.GetWorkflowSkippedItems();
                // Loaded add-on dialogs and the skipped items are handed to the Workflow
                // constructor, which builds the graph from them.
                List<BaseInstallCtrl> CustomDialogs = AddOnFormCollector.LoadedAddOns;

                if (m_eWorkflow == WorkflowEnum.undef)
                {
                    RaiseLogMessage(LogMessageSeverity.High, "Workflow type not set!");
                }
                else
                {
                    bInitialized = true;
                    m_Workflow = new Workflow(m_eWorkflow, WorkflowSkippedItems, CustomDialogs);
                    m_Resources = Ressources.GetInstance();

                    // Guarantees a non-null ErrorInfo, because the navigation handler and
                    // GetNavigationBehavior call its methods without null checks.
                    if (m_InstallController.ErrorInfo == null)
					{
						m_InstallController.ErrorInfo = new ErrorInfo();
					}
				}

            }

            RestoreContext();

            return bInitialized;
        }

        /// <summary>
        /// Install returns true after a silent or console run has finished, and then nothing more
        /// happens here. Otherwise the main window is fitted to the screen and shown modally, and
        /// the reboot request is handled afterwards.
        /// </summary>
        public void StartInstall()
        {
            SetContext("StartInstall()");
            bool installWithFlatWindows = false;

            installWithFlatWindows = Install();

            if (!installWithFlatWindows)
            {
                if (m_Workflow != null && m_InstallController.MainForm != null)
                {
					// Shrinks the window to the primary working area and makes it sizable.
					// Example: a 1200-pixel-wide form on a 1024-pixel-wide working area becomes
					// 1024 pixels wide.
					if (Screen.PrimaryScreen.WorkingArea.Width < m_InstallController.MainForm.Width)
					{
						m_InstallController.MainForm.Width = Screen.PrimaryScreen.WorkingArea.Width;
						m_InstallController.MainForm.Width = Screen.PrimaryScreen.WorkingArea.Width;
						m_InstallController.MainForm.FormBorderStyle = FormBorderStyle.Sizable;
						RaiseLogMessage(LogMessageSeverity.VeryLow, "", "Set MainWindows Width to " + m_InstallController.MainForm.Width.ToString() + " in working area width " + Screen.PrimaryScreen.WorkingArea.Width);
					}

					if (Screen.PrimaryScreen.WorkingArea.Height < m_InstallController.MainForm.Height)
					{
						// Working areas of 600 pixels height or less also lose the header, in
						// addition to the height clamp.
						if (Screen.PrimaryScreen.WorkingArea.Height <= 600)
						{
							m_InstallController.MainForm.HideHeader();
						}

						m_InstallController.MainForm.Height = Screen.PrimaryScreen.WorkingArea.Height;
						m_InstallController.MainForm.Height = Screen.PrimaryScreen.WorkingArea.Height;
						m_InstallController.MainForm.FormBorderStyle = FormBorderStyle.Sizable;
						RaiseLogMessage(LogMessageSeverity.VeryLow, "Set MainWindows Height to " + m_InstallController.MainForm.Height.ToString() + " in working area height " + Screen.PrimaryScreen.WorkingArea.Height);

					}
                    // Blocks until the main form closes through Quit, an automatic close on the
                    // finish screen, or the prerequisites path. Only then is the reboot request
                    // evaluated.
                    m_InstallController.MainForm.ShowDialog();

                    //Handle reboot
                    if (m_InstallController.Reboot == RebootAction.Reboot)
                    {
                        // In basic UI level a reboot happens only for Auto or Undefined reboot
                        // behavior. In other UI levels every behavior except Supress reboots.
                        if (Installer.CommandLine.UiLevel == Siemens.Automation.Setup.Core.Msi.Interop.INSTALLUILEVEL.INSTALLUILEVEL_BASIC)
                        {
							if (Installer.RebootBehavior == RebootBehavior.Auto || Installer.RebootBehavior == RebootBehavior.Undefined)
                            {
                                RaiseLogMessage(LogMessageSeverity.VeryLow, "System reboot will be made. User answered 'Yes' or REBOOT property is set to 'Auto'");
                                Installer.SystemReboot(false);
                            }
                            else
                            {
                                RaiseLogMessage(LogMessageSeverity.VeryLow, "System reboot is supressed due default bahavior in mode /qb or due command line parameter (REBOOT=Supress)");
                            }
                        }
                        else
                        {
							if (Installer.RebootBehavior != RebootBehavior.Supress)
                            {
                                RaiseLogMessage(LogMessageSeverity.VeryLow, "System reboot will be made. User answered 'Yes' or REBOOT property is set to 'Auto'");
                                Installer.SystemReboot(false);
                            }
                            else
                            {
                                RaiseLogMessage(LogMessageSeverity.VeryLow, "System reboot is supressed from command line parameter (REBOOT=Supress)");
                            }

						}
					}
				}
			}
			RestoreContext();
		}
		#endregion // Public Methodes

#region Private Methodes

		/// <summary>
		/// Only Navigation events are handled. When the workflow's Next collection is empty, the
		/// handler just resyncs m_CurrentFormType with the current node. Each direction updates the
		/// current node and form type, then usually asks the controller to show a form.
		/// </summary>
		private void m_InstallController_GuiCommunicationOccured(object sender, GuiCommunicationEventArgs e)
		{
			SetContext("GuiCommunicationOccured()");
			RaiseLogMessage(String.Format("Message recieved: {0} ({1})", e.Type, e.NavDirection));
			if (e.Type == GuiCommunicationEventArgs.EventType.Navigation)
			{
				if (m_Workflow.Next.Count > 0)
				{
					switch (e.NavDirection)
					{
						case NavigationDirection.Next:
							// The decision carries the workflow type and maintenance mode, so that
							// GetNext can choose the matching branch.
							WorkflowDecision oDicision = new WorkflowDecision();
							oDicision.WorkflowType = m_InstallController.GetWorkflowType();
							oDicision.WorkflowEventType = m_InstallController.MaintenanceMode;


							#region Update Addon Dialog List
							// Leaving product selection rebuilds the add-on visibility list before
							// the next node is chosen and its visibility is checked.
							if (m_CurrentFormType == FormTypes.ProductSelection)
							{
								UpdateAddOnFormAvailablelist();
							}
							#endregion

							// The first Next starts at StartNode without pushing anything. Later
							// Next calls push the current node so that Previous can return to it.
							if (m_CurrentFormType != FormTypes.undef)
							{
								m_FormStack.Push(m_Workflow.CurrentNode);
								m_Workflow.CurrentNode = m_Workflow.GetNext(oDicision);
							}
							else
							{
								m_Workflow.CurrentNode = m_Workflow.StartNode;
							}

							// Advances past every node that CheckVisibility rejects.
							m_Workflow.CurrentNode = GetNextVisibleNode(oDicision);

							// The prerequisites page reruns the analysis. If ErrorInfo reports
							// nothing, the page is skipped. If it reports findings, the page is
							// either skipped, shown, or the main form is closed, depending on the
							// mode and OnError.
							if (m_Workflow.CurrentNode.Value == FormTypes.CheckPrerequisites)
							{

								InstallerResult result = Installer.StartPrerequisitesAnalyse();

								// Any error, warning, old-language-pack upgrade warning or info
								// finding sends the flow into the decision below.
								if (m_InstallController.ErrorInfo.IsError() ||
									m_InstallController.ErrorInfo.IsWarning() ||
									m_InstallController.ErrorInfo.IsWarningUpdrageWhileOldLangPacks() ||
									m_InstallController.ErrorInfo.IsInfo())
								{
									//We are in silent installation
									if (Installer.CommandLine.RecordMode ||
									(Installer.CommandLine.UnattendedMode && Installer.CommandLine.UiLevel != Siemens.Automation.Setup.Core.Msi.Interop.INSTALLUILEVEL.INSTALLUILEVEL_BASIC) ||
									(Installer.CommandLine.UnattendedMode && !(m_InstallController.ErrorInfo.IsError())) ||
									(m_InstallController.ErrorInfo.IsWarningUpdrageWhileOldLangPacks() && !Installer.ProductEnvironment.IsUpgradeMode && !m_InstallController.ErrorInfo.IsError() && !m_InstallController.ErrorInfo.IsWarning()) ||
									(Installer.CommandLine.PlayMode && !m_InstallController.ErrorInfo.IsError() && !m_InstallController.ErrorInfo.IsWarning()) ||
									(Installer.InterruptedInstallation.InterruptedInstallationDetected && !m_InstallController.ErrorInfo.IsError()))
									{
										// The page is skipped in any of these cases: record mode;
										// unattended mode outside basic UI; unattended mode
										// without an error; only the old-language-pack warning
										// outside upgrade mode; play mode without error or
										// warning; or an interrupted installation without error.
										m_Workflow.CurrentNode = m_Workflow.GetNext(oDicision);
									}
									else
									{
										// When true, the current node moves past the page, but the
										// OnError evaluation below still runs.
										if (m_InstallController.ErrorInfo.HideDialogIfWarningProductInitOccured())
										{
											m_Workflow.CurrentNode = m_Workflow.GetNext(oDicision);
										}

										bool playmodeAborted = false;
										string onErrorProperty = string.Empty;

										if (Installer.GlobalProperties.Contains(WellKnownProperty.Onerror.FriendlyName))
										{
											onErrorProperty = Installer.GlobalProperties[WellKnownProperty.Onerror.FriendlyName].Value;
										}

										// In basic UI, only OnError=User keeps the page. In other
										// UI levels, anything except Suppress or Auto keeps it.
										// Example: basic UI with no OnError set gives an empty
										// string, which is not "User", so the main form is closed.
										// Non-basic UI with no OnError set keeps the page.
										if (Installer.CommandLine.UiLevel == Core.Msi.Interop.INSTALLUILEVEL.INSTALLUILEVEL_BASIC)
										{
											if (String.Compare(onErrorProperty, "User", StringComparison.OrdinalIgnoreCase) == 0)
											{
												playmodeAborted = true;
											}
										}
										else
										{
											if (String.Compare(onErrorProperty, "Suppress", StringComparison.OrdinalIgnoreCase) != 0 && 
												String.Compare(onErrorProperty, "Auto", StringComparison.OrdinalIgnoreCase) != 0)
											{
												playmodeAborted = true;
											}
										}

										// Break leaves the switch before any form is shown and
										// before the finish-screen checks run.
										if (!playmodeAborted)
										{
											m_CurrentFormType = FormTypes.undef;

											// move here because next call will start Program.InstallApplication because of invokerequired=true
											m_InstallController.MainForm.Close();
											m_InstallController.MainForm = null;
											break;
										}
									}
								}
								else
								{
									m_Workflow.CurrentNode = m_Workflow.GetNext(oDicision);
								}
							}

							// The security page is skipped when no security changes are needed.
							// The node GetNext returns is then used directly, without a visibility
							// check.
							if (m_Workflow.CurrentNode.Value == FormTypes.SeCon)
							{
								if (!Installer.SecurityEnvironment.NeedSecurityChanges())
								{
									m_Workflow.CurrentNode = m_Workflow.GetNext(oDicision);
								}
							}

							m_CurrentFormType = m_Workflow.CurrentNode.Value;

							// Only a defined form type is shown. When the event carries an error,
							// the form receives a SYSINIT_EXCEPTION result built from the error
							// text.
							if (m_CurrentFormType != FormTypes.undef)
							{
								if (e.Error == null)
								{
									m_InstallController.ShowForm(m_CurrentFormType);
								}
								else
								{
									InstallerResult result = new InstallerResult(InstallerAction.Install, InstallerError.SYSINIT_EXCEPTION, e.Error.GetErrorText(m_Resources));
									m_InstallController.ShowForm(m_CurrentFormType, result);
								}
							}
							//	Check Playmode:
							//	IF ANY error Occured AFTER the INIT_PRODUCTS
							//	AND OnError is set to Take Action THEN
							//		abort playmode
							if (m_CurrentFormType == FormTypes.FinishScreen && (Installer.CommandLine.PlayMode || Installer.CommandLine.UnattendedMode))
							{
								// In play or unattended mode, the finish screen closes the main
								// form by itself unless a reboot is due or OnError asks for user
								// attention after an error. Example: basic UI with Undefined
								// reboot behavior and no error gives no playmodeReboot, so the
								// form closes. StartInstall then reboots, because it accepts
								// Undefined in basic UI.
								bool playmodeReboot = false;
								bool playmodeAborted = false;
								string onErrorProperty = string.Empty;

								if (Installer.GlobalProperties.Contains(WellKnownProperty.Onerror.FriendlyName))
								{
									onErrorProperty = Installer.GlobalProperties[WellKnownProperty.Onerror.FriendlyName].Value;
								}
								RebootBehavior rebootBehavior = Installer.RebootBehavior;

								if (m_InstallController.Reboot == RebootAction.Reboot)
								{
									if (Installer.CommandLine.UiLevel == Core.Msi.Interop.INSTALLUILEVEL.INSTALLUILEVEL_BASIC)
									{
										if (rebootBehavior == RebootBehavior.Auto)
										{
											playmodeReboot = true;
										}
									}
									else
									{
										// Outside basic UI, reboot behaviors of both Supress and
										// Undefined stop the finish screen from staying open for a
										// reboot.
										if ((rebootBehavior != RebootBehavior.Supress) && (rebootBehavior != RebootBehavior.Undefined))
										{
											playmodeReboot = true;
										}
									}
								}

								// OnError matters only when ErrorInfo holds an error, and it uses
								// the same rules as the prerequisites branch.
								if (m_InstallController.ErrorInfo.IsError())
								{
									if (Installer.CommandLine.UiLevel == Core.Msi.Interop.INSTALLUILEVEL.INSTALLUILEVEL_BASIC)
									{
										if (String.Compare(onErrorProperty, "User", StringComparison.OrdinalIgnoreCase) == 0)
										{
											playmodeAborted = true;
										}
									}
									else
									{
										if (String.Compare(onErrorProperty, "Suppress", StringComparison.OrdinalIgnoreCase) != 0 &&
											String.Compare(onErrorProperty, "Auto", StringComparison.OrdinalIgnoreCase) != 0)
										{
											playmodeAborted = true;
										}
									}
								}

								if (!playmodeReboot && !playmodeAborted)
								{
									m_CurrentFormType = FormTypes.undef;
									m_InstallController.MainForm.Close();
								}
							}
							break;

						// Pops one node. If that node is the prerequisites page or is no longer
						// visible, one more node is popped, if any are left. With an empty stack
						// the form type stays undef and nothing is shown. A splash screen node is
						// never shown again.
						case NavigationDirection.Previous:
							m_CurrentFormType = FormTypes.undef;

							if (m_FormStack.Count > 0)
							{
								m_Workflow.CurrentNode = m_FormStack.Pop();
								m_CurrentFormType = m_Workflow.CurrentNode.Value;

								if (m_CurrentFormType == FormTypes.CheckPrerequisites || !m_InstallController.CheckVisibility(m_Workflow.CurrentNode.Value))
								{
									if (m_FormStack.Count > 0)
									{
										m_Workflow.CurrentNode = m_FormStack.Pop();
										m_CurrentFormType = m_Workflow.CurrentNode.Value;
									}
								}
							}

							if (m_CurrentFormType != FormTypes.undef && m_CurrentFormType != FormTypes.SplashScreen)
							{
								m_InstallController.ShowForm(m_CurrentFormType);
							}
							break;

						// Cancel jumps to the finish node and shows it with either
						// CANCELED_BY_USER or a SYSINIT_EXCEPTION result. When already on the
						// finish screen, it only clears the form type without showing anything.
						case NavigationDirection.Cancel:
							if (m_CurrentFormType != FormTypes.FinishScreen)
							{
								m_Workflow.CurrentNode = m_Workflow.FinishNode;
								m_CurrentFormType = m_Workflow.FinishNode.Value;

								InstallerResult result;
								if (e.Error != null)
								{
									result = new InstallerResult(InstallerAction.Install, InstallerError.SYSINIT_EXCEPTION, e.Error.GetErrorText(m_Resources));
								}
								else
								{
									result = new InstallerResult(InstallerAction.Install, InstallerError.CANCELED_BY_USER);
								}
								m_InstallController.ShowForm(m_CurrentFormType, result);
							}
							else
							{
								m_Workflow.CurrentNode = m_Workflow.FinishNode;
								m_CurrentFormType = FormTypes.undef;
							}
							break;

						// Closing the main form ends the modal ShowDialog in StartInstall, which
						// then evaluates the reboot request.
						case NavigationDirection.Quit:
							m_CurrentFormType = FormTypes.undef;
							m_InstallController.MainForm.Close();
							break;
					}
				}
				else
				{
					m_CurrentFormType = m_Workflow.CurrentNode.Value;
				}
				RestoreContext();
			}
		}


		/// <summary>
		/// Rebuilds the add-on visibility list. It starts from the always-visible list, then adds
		/// every add-on related to each feature from FindNotRemoveActionalbleFeature, skipping
		/// duplicates. Example: always-visible ["A"] plus a feature mapped to ["A","B"] gives
		/// ["A","B"].
		/// </summary>
		private void UpdateAddOnFormAvailablelist()
		{
			Installer.ProductEnvironment.AddonVisibilityList = new List<string>();
			Installer.ProductEnvironment.AddonVisibilityList.AddRange(Installer.ProductEnvironment.AddonAlwaysVisibilityList);

			IEnumerable<ProductFeature> lstFeature = Installer.ProductEnvironment.FindNotRemoveActionalbleFeature();
			foreach (ProductFeature feature in lstFeature)
			{
				List<string> crList = new List<string>();
				if (Installer.ProductEnvironment.FeatureAddonRelation.TryGetValue(feature.Name, out crList))
				{
					foreach (string cr in crList)
					{
						if (Installer.ProductEnvironment.AddonVisibilityList.Contains(cr) == false)
						{
							Installer.ProductEnvironment.AddonVisibilityList.Add(cr);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the current node if it is visible. Otherwise it advances with GetNext and
		/// recurses, leaving m_Workflow.CurrentNode on the node it returns. It returns null once
		/// the current node is null.
		/// </summary>
		private GraphNode<FormTypes> GetNextVisibleNode(WorkflowDecision decision)
		{
			if (m_Workflow.CurrentNode == null)
			{
				return null;
			}

			if (m_InstallController.CheckVisibility(m_Workflow.CurrentNode.Value))
			{
				return m_Workflow.CurrentNode;
			}
			else
			{
				m_Workflow.CurrentNode = m_Workflow.GetNext(decision);
				return GetNextVisibleNode(decision);
			}
		}

		/// <summary>
		/// Returns true only when the start node is a silent or console screen. For any other start
		/// node it shows the splash while the analyses run, aligns the language resources, then
		/// sends itself a Next event to show the first form. It returns false so that StartInstall
		/// shows the main window.
		/// </summary>
		private Boolean Install()
		{
			SetContext("Install()");
			InstallerResult initResult = new InstallerResult(InstallerAction.Install, InstallerError.Success);
			FormTypes startFormType = FormTypes.undef;

			if (m_Workflow != null && m_Workflow.StartNode != null)
			{
				startFormType = m_Workflow.StartNode.Value;
			}

			if (startFormType == FormTypes.SilentScreen || startFormType == FormTypes.ConsoleScreen)
			{
				RaiseLogMessage(LogMessageSeverity.VeryLow, String.Format("{0} mode, use silent screen", startFormType));

				// True selects the silent screen, false the console screen. Application.Run runs
				// its own message loop until that form closes.
				frmSilent frmSilentScreen = new frmSilent(startFormType == FormTypes.SilentScreen);// silent and console screen

				Application.Run(frmSilentScreen);

				// this is the first form reached in Playmode, so there is no reason to 
				// check once again whether an abort has been requested, since this is
				// something we already know.
				RaiseLogMessage(LogMessageSeverity.VeryLow, String.Format("{0} mode is complete", startFormType));
				RestoreContext();
				return true; //silent mode was started -> return quiet
			}
			else
			{
				RaiseLogMessage(LogMessageSeverity.VeryLow, String.Format("Startdard case, use splashscreen"));
				m_SplashForm = new frmSplashScreen();
				m_SplashForm.ApplySkin(m_Resources);

				//Start Preprequistes and Environment analyse
				initResult = InitInstallerAsync();

				// The splash is shown only when the analysis result did not fail.
				if (!initResult.Failed)
				{
					m_SplashForm.ShowDialog();
					m_SplashForm = null;
				}

				// Resources switch to Installer.SetupLanguageId when they differ, before the first
				// wizard form is built.
				if (m_Resources.GetActualLanguageID() != Installer.SetupLanguageId)
				{
					m_Resources.SetActualLanguageResource(Installer.SetupLanguageId);
				}

				// The context is restored before the synthesized event, because the handler sets
				// and restores its own context.
				RestoreContext();

				GuiCommunicationEventArgs oEventArgs = new GuiCommunicationEventArgs();
				oEventArgs.Type = GuiCommunicationEventArgs.EventType.Navigation;
				oEventArgs.NavDirection = NavigationDirection.Next;
				m_InstallController_GuiCommunicationOccured(this, oEventArgs);
			}

			return false;
		}


		/// <summary>
		/// Runs the prerequisites analysis and logs a summary for info, warning or failed results.
		/// Environment analysis starts only when the splash exists and no cancelling install-source
		/// result failed. Returns the environment result when that analysis ran, otherwise the
		/// prerequisites result.
		/// </summary>
		public InstallerResult InitInstallerAsync()
		{
			InstallerResult analyseResult = Installer.StartPrerequisitesAnalyse();
			RaiseLogMessage(LogMessageSeverity.VeryLow, String.Format("Prerequisites analyse finished with Message: {0}", analyseResult));
			if (analyseResult.IsInfo || analyseResult.IsWarning || analyseResult.Failed)
			{
				analyseResult.PrintOutSummary();
			}

			//Cancelation: Only start the environment analyst, if there is NO archieve and NO instsrv error!!!
			bool cancel = false;

			// Template results. Each action and code pair is looked up with FindResult, and the
			// first match that Failed cancels the environment analysis.
			List<InstallerResult> cancelationList = new List<InstallerResult>();
			cancelationList.Add(new InstallerResult(InstallerAction.PrereqAnalyseOnly, InstallerError.INSTSRC_NOT_FOUND));
			cancelationList.Add(new InstallerResult(InstallerAction.PrereqAnalyseOnly, InstallerError.INSTSRC_NO_PROD_LANGUAGE));
			cancelationList.Add(new InstallerResult(InstallerAction.PrereqAnalyseOnly, InstallerError.INSTSRC_INCONSISTENT_WITH_INSTSRV));

			foreach (InstallerResult cancelR in cancelationList)
			{
				InstallerResult canceledResult = analyseResult.FindResult(cancelR.Action, cancelR.Result);

				if (canceledResult != null)
				{
					if (canceledResult.Failed)
					{
						cancel = true;
						break;
					}
				}
			}


			if (!cancel && m_SplashForm != null)
			{
				// The splash receives environment progress and completion events, so it can report
				// progress and react when the analysis completes.
				Installer.EnvironmentAnalyseCompleted += new EventHandler<OperationCompletedEventArgs<AnalyserCompletedResult>>(m_SplashForm.EnvironmentAnalyseCompleted);
				Installer.EnvironmentAnalyseProgress += new EventHandler<OperationProgressEventArgs>(m_SplashForm.EnvironmentAnalyseProgress);

				analyseResult = Installer.StartEnvironmentAnalyseAsync();

				RaiseLogMessage(LogMessageSeverity.VeryLow, String.Format("Environment analyse finished with Message: {0}", analyseResult.Result.ToString()));
			}

			return analyseResult;
		}


		/// <summary>
		/// Returns undef when there is no workflow or no current node.
		/// </summary>
		public FormTypes GetCurrentWorkflowNode()
		{
			FormTypes result = FormTypes.undef;

			if (m_Workflow != null)
			{
				if (m_Workflow.CurrentNode != null)
				{
					result = m_Workflow.CurrentNode.Value;
				}
			}

			return result;
		}


		/// <summary>
		/// Builds a fresh NavigationState with the default Next text, then sets flags per form
		/// type. Flags a case does not set keep NavigationState's defaults, and unlisted form types
		/// get only the Next text. Several cases cast the main form's active control to the control
		/// type they expect.
		/// </summary>
		public NavigationState GetNavigationBehavior(FormTypes eFormType, Ressources oResources)
		{
			SetContext("GetNavigationBehavior()");
			NavigationState result = new NavigationState();

			result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.Button_Next);

			BaseInstallCtrl activeUserCtrl = m_InstallController.MainForm.m_InstallCtrl;

			RaiseLogMessage(string.Format("Form: {0}", eFormType));

			switch (eFormType)
			{
				case FormTypes.SetupLanguage:
					result.ButtonNextVisible = true;
					result.ButtonNextEnable = true;
					result.ButtonCancelEnable = true;
					result.ButtonCancelVisible = true;
					break;

				case FormTypes.CheckPrerequisites:
					// With an error, Next is hidden while Cancel and Previous stay. The later
					// checks refine this.
					if (m_InstallController.ErrorInfo.IsError())
					{
						result.ButtonNextVisible = false;
						result.ButtonNextEnable = false;
						result.ButtonCancelEnable = true;
						result.ButtonCancelVisible = true;
						result.ButtonQuitVisible = false;
						result.ButtonQuitEnable = false;
						result.ButtonPreviousEnable = true;
						result.ButtonPreviousVisible = true;
						result.ButtonRetryEnable = false;
						result.ButtonRetryVisible = false;
					}
					else
					{
						result.ButtonNextVisible = true;
						result.ButtonNextEnable = true;
						result.ButtonCancelEnable = true;
						result.ButtonCancelVisible = true;
						result.ButtonPreviousEnable = true;
						result.ButtonPreviousVisible = true;
					}

					// Retry replaces Next only when there is no error.
					if (m_InstallController.ErrorInfo.IsRetry() && !m_InstallController.ErrorInfo.IsError())
					{
						result.ButtonNextEnable = false;
						result.ButtonNextVisible = false;
						result.ButtonRetryEnable = true;
						result.ButtonRetryVisible = true;
					}

					// Placed after the retry check so that it wins. Example: retry and an ASU
					// installation both reported without error leaves neither Next nor Retry
					// visible.
					if (m_InstallController.ErrorInfo.IsASUInstallationRunning() && !m_InstallController.ErrorInfo.IsError())
					{
						result.ButtonNextEnable = false;
						result.ButtonNextVisible = false;
						result.ButtonRetryEnable = false;
						result.ButtonRetryVisible = false;
					}

					// Play mode, basic UI or an interrupted installation removes Previous from the
					// prerequisites page.
					if (Installer.CommandLine.PlayMode ||
						Installer.CommandLine.UiLevel == Siemens.Automation.Setup.Core.Msi.Interop.INSTALLUILEVEL.INSTALLUILEVEL_BASIC ||
						Installer.InterruptedInstallation.InterruptedInstallationDetected)
					{
						result.ButtonPreviousEnable = false;
						result.ButtonPreviousVisible = false;
					}
					break;

				case FormTypes.Maintenance:
						result.ButtonNextVisible = true;
						result.ButtonNextEnable = true;
						result.ButtonCancelEnable = true;
						result.ButtonCancelVisible = true;
						result.ButtonPreviousEnable = true;
						result.ButtonPreviousVisible = true;
					break;

				case FormTypes.ProductLanguage:
					result.ButtonNextVisible = true;
					result.ButtonNextEnable = true;
					result.ButtonCancelEnable = true;
					result.ButtonCancelVisible = true;
					result.ButtonPreviousEnable = true;
					result.ButtonPreviousVisible = true;
					break;

				case FormTypes.ProductSelection:
					result.ButtonNextVisible = true;
					result.ButtonNextEnable = ProductSelection.NextButtonCanBeEnabled();
					result.ButtonCancelEnable = true;
					result.ButtonCancelVisible = true;
					result.ButtonPreviousEnable = true;
					result.ButtonPreviousVisible = true;
					break;

				case FormTypes.ARPMode:
					result.ButtonNextVisible = true;
					result.ButtonNextEnable = true;

					// Overrides the true set above, so Next depends on the product selection
					// state.
					result.ButtonNextEnable = ProductSelection.NextButtonCanBeEnabled();
					result.ButtonCancelVisible = true;
					result.ButtonCancelEnable = true;
					result.ButtonPreviousEnable = true;
					result.ButtonPreviousVisible = true;
					break;

				case FormTypes.Overview:
					result.ButtonNextVisible = true;
					result.ButtonNextEnable = true;
					result.ButtonCancelEnable = true;
					result.ButtonCancelVisible = true;
					result.ButtonPreviousEnable = true;
					result.ButtonPreviousVisible = true;


					// The Next text follows the maintenance mode. Undef gets a bold Install label,
					// except in record mode, which keeps a plain Next.
					switch (m_InstallController.MaintenanceMode)
					{
						case MaintenanceMode.Modify:
							result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextModify);
							result.ButtonNextFontBold = true;
							break;
						case MaintenanceMode.Remove:
							result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextUninstall);
							result.ButtonNextFontBold = true;
							break;
						case MaintenanceMode.Repair:
							result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextRepair);
							result.ButtonNextFontBold = true;
							break;
						case MaintenanceMode.undef:
							if (Installer.CommandLine.RecordMode)
							{
								result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.Button_Next);
								result.ButtonNextFontBold = false;
							}
							else
							{
								result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextInstall);
								result.ButtonNextFontBold = true;
							}
							break;
						default:
							result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.Button_Next);
							break;
					}

					// The ArpInstall workflow always shows Uninstall, whatever the maintenance
					// mode.
					if ( m_eWorkflow == WorkflowEnum.ArpInstall)
					{
						result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextUninstall);
						result.ButtonNextFontBold = true;
					}
					break;

				case FormTypes.DisplayEula:
					result.ButtonNextVisible = true;
					result.ButtonNextEnable = false;
					result.ButtonCancelEnable = true;
					result.ButtonCancelVisible = true;
					result.ButtonPreviousEnable = true;
					result.ButtonPreviousVisible = true;

					// Next starts disabled and is enabled only once the active DisplayEula control
					// reports that all EULAs are accepted.
					if (activeUserCtrl != null)
					{
						DisplayEula ctrl = (DisplayEula)activeUserCtrl;

						if (ctrl.CheckForAllEulasAccepted())
						{
							result.ButtonNextEnable = true;
						}
					}
					break;

				case FormTypes.SeCon:
					result.ButtonNextVisible = true;
					result.ButtonNextEnable = false;
					result.ButtonCancelEnable = true;
					result.ButtonCancelVisible = true;
					result.ButtonPreviousEnable = true;
					result.ButtonPreviousVisible = true;

					if (activeUserCtrl != null)
					{
						SeCon ctrl = (SeCon)activeUserCtrl;

						// Next is enabled only when the active SeCon control reports acceptance.
						if (ctrl.GetAcceptState())
						{
							result.ButtonNextEnable = true;
						}
					}
					break;

				// All three buttons are visible but disabled. The Next text follows the same
				// maintenance-mode rules as Overview, without the record-mode case.
				case FormTypes.Billboards:
					result.ButtonNextEnable = false;
					result.ButtonNextVisible = true;
					result.ButtonCancelEnable = false;
					result.ButtonCancelVisible = true;
					result.ButtonPreviousEnable = false;
					result.ButtonPreviousVisible = true;

					switch (m_InstallController.MaintenanceMode)
					{
						case MaintenanceMode.Modify:
							result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextModify);
							result.ButtonNextFontBold = true;
							break;
						case MaintenanceMode.Remove:
							result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextUninstall);
							result.ButtonNextFontBold = true;
							break;
						case MaintenanceMode.Repair:
							result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextRepair);
							result.ButtonNextFontBold = true;
							break;
						case MaintenanceMode.undef:
							result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextInstall);
							result.ButtonNextFontBold = true;
							break;
						default:
							result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.Button_Next);
							break;
					}

					if (m_eWorkflow == WorkflowEnum.ArpInstall)
					{
						result.ButtonNextText = oResources.GetRessource(Ressources.RessourceID.ButtonNextUninstall);
						result.ButtonNextFontBold = true;
					}
					break;

				case FormTypes.FinishScreen:
					result.ButtonQuitVisible = true;
					result.ButtonQuitEnable = true;

					if (activeUserCtrl != null)
					{
						Finish ctrl = (Finish)activeUserCtrl;

						// Bitwise test on the shown finish controls. When Restart is among them,
						// Reboot is the only button left.
						if ((ctrl.ShownFinishCtrls & Finish.FinishType.Restart) == Finish.FinishType.Restart)
						{
							result.ButtonCancelEnable = false;
							result.ButtonCancelVisible = false;
							result.ButtonQuitEnable = false;
							result.ButtonQuitVisible = false;
							result.ButtonRebootEnable = true;
							result.ButtonRebootVisible = true;
						}
					}
					break;

				case FormTypes.SaveRecordMode:
						result.ButtonHelpVisible = false;
						result.ButtonHelpVisible = false;
						result.ButtonPreviousEnable = true;
						result.ButtonPreviousVisible = true;
						result.ButtonSaveVisible = true;
						result.ButtonNextVisible = false;
						result.ButtonNextEnable = false;
						result.ButtonQuitVisible = true;
						result.ButtonQuitEnable = true;
						result.ButtonCancelVisible = false;
						result.ButtonCancelEnable = false;
						result.ButtonRebootVisible = false;
						result.ButtonRebootEnable = false;

					if (activeUserCtrl != null)
					{
						SaveRecordMode ctrl = (SaveRecordMode)activeUserCtrl;

						// Save stays disabled after saving. It is enabled only while the control
						// is in the BeforeSave state.
						if (ctrl.CurrentDialogState == SaveRecordMode.SaveRecordModeDialogState.BeforeSave)
						{
							result.ButtonSaveEnable = true;
						}
					}
					break;

				// Every add-on form starts with all buttons hidden. A null or empty list from the
				// control shows Next, Previous and Cancel. Otherwise only the listed buttons
				// appear. Example: [Next, Cancel] leaves Previous hidden. Without an active
				// control, everything stays hidden.
				case FormTypes.CustomAddOn_A:
				case FormTypes.CustomAddOn_B:
				case FormTypes.CustomAddOn_C:
				case FormTypes.CustomAddOn_D:
				case FormTypes.CustomAddOn_E:
				case FormTypes.CustomAddOn_F:
				case FormTypes.CustomAddOn_G:
				case FormTypes.CustomAddOn_H:
				case FormTypes.CustomAddOn_I:
				case FormTypes.CustomAddOn:
					result.ButtonHelpVisible = false;
					result.ButtonHelpVisible = false;
					result.ButtonPreviousEnable = false;
					result.ButtonPreviousVisible = false;
					result.ButtonSaveVisible = false;
					result.ButtonNextVisible = false;
					result.ButtonNextEnable = false;
					result.ButtonQuitVisible = false;
					result.ButtonQuitEnable = false;
					result.ButtonCancelVisible = false;
					result.ButtonCancelEnable = false;
					result.ButtonRebootVisible = false;
					result.ButtonRebootEnable = false;

					BaseInstallCtrl controlForCurrentForm = activeUserCtrl;

					if (controlForCurrentForm != null)
					{
						List<NavigationButton> buttonsForCurrentForm = controlForCurrentForm.GetActiveButtons();

						if (buttonsForCurrentForm == null || (buttonsForCurrentForm != null && buttonsForCurrentForm.Count < 1))
						{
							result.ButtonNextVisible = true;
							result.ButtonNextEnable = true;

							result.ButtonPreviousVisible = true;
							result.ButtonPreviousEnable = true;

							result.ButtonCancelVisible = true;
							result.ButtonCancelEnable = true;

						}
						else
						{
							foreach (NavigationButton button in buttonsForCurrentForm)
							{
								switch (button)
								{
									case NavigationButton.Next:
										result.ButtonNextVisible = true;
										result.ButtonNextEnable = true;
										break;
									case NavigationButton.Prev:
										result.ButtonPreviousVisible = true;
										result.ButtonPreviousEnable = true;
										break;
									case NavigationButton.Cancel:
										result.ButtonCancelVisible = true;
										result.ButtonCancelEnable = true;
										break;
								}

							}
						}
					}

					break;
			}
			return result;
		}
		#endregion //Private Methodes
	}
}
