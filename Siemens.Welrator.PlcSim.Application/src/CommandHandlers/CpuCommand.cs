/*
 * Hosts the CPU commands of the simulator toolbar (power toggle, memory reset and family
 * selection) and ties the simulated CPU's power state to the project life cycle. The constructor
 * registers the commands, and the public ICommandTarget members dispatch them through the
 * aggregator. After Attach stores the working context, PostAttach hooks the project events. Before
 * a project opens, the CPU is powered off, and any saved file without the current extension marks
 * the runtime data for deletion. After it opens, that data is deleted if marked or otherwise used
 * to power the CPU on; on close, the CPU is powered off and its persistence cleared. Full view
 * state changes are marshalled to the UI thread to refresh the toolbar.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using Unity;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.BusinessLogic.Persistence;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.Basics.Exceptions;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.Application.Application;
using PlcSim.Interproc;

namespace Siemens.Welrator.PlcSim.Application.CommandHandlers
{
	[UsedImplicitly]
	public class CpuCommand : IDlc, IServiceProvider, ICommandTarget
	{
		/// <summary>
		/// Looks up each command by the name it was registered under in the constructor, and every
		/// public ICommandTarget member below forwards to it.
		/// </summary>
		protected readonly CommandTargetAggregator Commands =
			new CommandTargetAggregator();

		private readonly ToolbarFamilySelector ToolbarFamilySelector;

		private readonly FullViewService FullView;

		private readonly ISynchronizeInvoke Synch;

		private readonly ApplicationToolbar Toolbar;

		private readonly IFeedbackService FeedbackService;

		private readonly Compact Compact;

		private readonly FullViewLog Log;

		private readonly CurrentProject Project;

		private readonly RuntimePersistenceConstants RuntimePersistence;

		private readonly CurrentFamily CurrentFam;

		private OperatingModeController OpModeController;

        public CpuCommand()
        {
            var dlcManager = Ioc.Container.Resolve<IDlcManager>();

            // Each target pairs an execute handler with a UI-update handler, and all three report
            // NotReversible so they stay out of undo.
            Commands.Add(new CommandTarget("CpuCommand.TogglePower",
                TogglePower, TogglePower_UiEnabled, c => TargetUndoBehavior.NotReversible));

            Commands.Add(new CommandTarget("CpuCommand.Mres",
                TriggerMRes, TriggerMRes_UiEnabled, c => TargetUndoBehavior.NotReversible));

            Commands.Add(new CommandTarget("CpuCommand.ChangeFamily",
                ChangeFamily, TryInitializeDropDown, c => TargetUndoBehavior.NotReversible));

            // These handlers forward cycle time, cycle type and UI language changes from the
            // singleton managers to the current Compact instance.
            CycleTimeManager.Instance.CycleTimeValueChanged += CycleTimeChanged;
            CycleTimeManager.Instance.CycleTypeChanged += CycleTypeChanged;
            UiLanguageManager.Instance.UiLanguageChanged += UiLangChanged;
            Toolbar = Ioc.Resolve<ApplicationToolbar>();
            Synch = Ioc.Resolve<ISynchronizeInvoke>();
            
            FullView = Ioc.Container.Resolve<FullViewService>();
            // The handler uses only Synch and Toolbar, which are assigned just above, so an event
            // raised right after subscribing can still be handled.
            FullView.PropertyChanged += OnFullViewPropertyChanged;
            CurrentFam = Ioc.Resolve<CurrentFamily>();
            ToolbarFamilySelector = Ioc.Container.Resolve<ToolbarFamilySelector>();
            Compact = Ioc.Resolve<Compact>();
            OpModeController = Ioc.Resolve<OperatingModeController>();
            Log = Ioc.Resolve<FullViewLog>();
            Project = Ioc.Resolve<CurrentProject>();
            RuntimePersistence = Ioc.Resolve<RuntimePersistenceConstants>();            
            var cpuFamilyResources = Ioc.Container.Resolve<CpuFamilyResources>();
            cpuFamilyResources.Initialize(
                Resources.CpuNamePoweredOff,
                Resources.ID_ClearPersistenceWarningTitle,
                Resources.ID_ClearPersistenceWarningLine1,
                Resources.ID_ClearPersistenceWarningLine2);
            
            // The service is loaded by name, and the as-cast leaves the field null if the loaded
            // object is not an IFeedbackService; DisplayPowerOnError reads this field.
            FeedbackService = dlcManager.Load("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService;
        }
		
		public PreDetachResults CanUnload { get; }

		public string ClassName =>
			GetType().FullName;

		public IWorkingContext WorkingContext { get; protected set; }

		private void CycleTimeChanged(object sender, EventArgs e)
		{
			Compact.Current.UpdateCycleTime(CycleTimeManager.Instance.CycleTime);
		}

		private void CycleTypeChanged(object sender, EventArgs e)
		{
			Compact.Current.UpdateCycleType(CycleTimeManager.Instance.CycleType);
		}

		private void UiLangChanged(object sender, EventArgs e)
		{
			Compact.Current.ChangeUserInterfaceCulture(UiLanguageManager.Instance.UiLanguage);
		}

		/// <summary>
		/// Runs on the Opening event, before ProjectOpened; the flag set here is consumed and reset
		/// by InitializeProjectState.
		/// </summary>
		private void PrepareForProjectOpen(object sender, CancelEventArgs e)
		{
			if (ProjectRequiresUpgrade(e))
			{
				var fv = Ioc.Container.Resolve<FullViewService>();
				fv.DeletePersistenceAfterProjectUpgrade = true;
				WarnUserAboutPersistenceDeletion();
			}

			PowerOffCpuAndWait();
		}

		private bool ProjectRequiresUpgrade(CancelEventArgs e)
		{
			const string currentVersionFileExtension = ".sim17";

			// This is an exact type comparison, so a subclass of CancelPathEventArgs does not
			// match and yields false.
			if (e.GetType() == typeof(CancelPathEventArgs))
			{
				var c = (CancelPathEventArgs) e;
				if (c.Path != "")
				{
					// For example, a folder holding a.sim16 and b.sim17 matches both, not all end
					// in .sim17, so an upgrade is reported; a folder with no match makes All
					// return true, so no upgrade.
					var allFilesUpToDate = Directory.GetFiles(c.Path, "*.sim*")
						.All(fname => fname.EndsWith(currentVersionFileExtension));
					return !allFilesUpToDate;
				}
			}

			return false;
		}

		private void WarnUserAboutPersistenceDeletion()
		{
			var message = Resources.ID_ProjectUpgradeNote;
			var caption = Resources.ID_ProjectUpgradeNoteTitle;
			var link = "";

			MessageBox.Show(message, link, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void PowerOffCpuAndWait()
		{
			// The event starts signalled when the CPU is already off, so the wait returns at once;
			// the handler is subscribed before PowerOff so a change raised during that call is not
			// missed.
			var powerIsOff = new ManualResetEvent(!FullView.CpuIsPoweredOn);

			PropertyChangedEventHandler onPropertyChanged =
				(sender, args) =>
				{
					if (args.PropertyName == "CpuIsPoweredOn" && !FullView.CpuIsPoweredOn)
					{
						powerIsOff.Set();
					}
				};
			FullView.PropertyChanged += onPropertyChanged;

			using (Log.Method("", "PowerOffCpuAndWait"))
			{
				try
				{
					if (FullView.CpuIsPoweredOn)
						Compact.Current.PowerOff();
				}
				catch (Exception e)
				{
					Log.Exception(e, "PowerOffCpuAndWait");
					throw;
				}
			}

			// Let the state change event state the expected state.
			powerIsOff.WaitOne(30000);

            // Stop listening for next CPU power state change event
            FullView.PropertyChanged -= onPropertyChanged;
		}

		private void CloseProject(object sender, EventArgs e)
		{
			using (Log.Method("", "CloseProject"))
			{
				try
				{
					// Power-off finishes, or its wait times out, before persistence is cleared.
					PowerOffCpuAndWait();
					Compact.Current.ClearPersistence();
				}
				catch (System.ServiceModel.CommunicationObjectFaultedException ex)
				{
					Log.Exception(ex, "CloseProject");
				}
			}
		}

		private void OnFullViewPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			// Events may arrive on a worker thread; the call is re-queued on the UI thread and
			// re-enters this method, where InvokeRequired is then false.
			if (Synch.InvokeRequired)
			{
				Synch.BeginInvoke(new Action(() =>
				{
					OnFullViewPropertyChanged(sender, args);
				}), null);
				return;
			}

			// Only these three properties affect the toolbar; any other property name is ignored.
			switch (args.PropertyName)
			{
				case "FullViewIsVisible":
					Toolbar.Refresh();
					break;
				case "CpuIsPoweredOn":
					Toolbar.Refresh();
					break;
				case "CompactIsBusy":
					Toolbar.Refresh();
					break;
			}
		}

		private void InitializeProjectState(object sender, EventArgs e)
		{
			// Starts at Ok, so when no saved program exists or PowerOn throws, no error box is
			// shown.
			var res = PowerOnResult.PowerOn_Ok;

			var dlcManager = Ioc.Container.Resolve<IDlcManager>();
			if (WorkingContext == null)
			{
				return;
			}

			var procman = WorkingContext.DlcResolver.Get<IPrimaryProjectManager>();
			var directory = RuntimePersistence.GetFullDirectoryPath(procman.PrimaryProject.DirectoryPath);
			var plcProgramPath = Path.Combine(directory, RuntimePersistence.RuntimeDir);

			// PrepareForProjectOpen sets this flag when an upgrade is detected; clearing it here
			// limits the deletion to one per open.
			if (FullView.DeletePersistenceAfterProjectUpgrade)
			{
				if (Directory.Exists(plcProgramPath))
					Directory.Delete(plcProgramPath, true);

				FullView.DeletePersistenceAfterProjectUpgrade = false;
			}

			var cpuIsReady = new ManualResetEvent(false);
			// Power-on runs on its own thread while the calling thread waits up to 10 seconds on
			// cpuIsReady.
			var t = new Thread(() =>
			{
				try
				{
					// Only a runtime directory that contains at least one subdirectory counts as a
					// saved program; otherwise the CPU stays off.
					if (Directory.Exists(plcProgramPath) && Directory.GetDirectories(plcProgramPath).Length > 0)
						res = PowerOn(plcProgramPath, CurrentFam.Current);
				}
				catch (Exception ex)
				{
					Log.Exception(ex, "InitializeProjectState");
				}

				// Signalled after an exception too, so the waiting thread is released without
				// running to its timeout.
				cpuIsReady.Set();
			});

			t.Start();
			cpuIsReady.WaitOne(10000);

			// Report error if power on was unsuccessful
			if (res != PowerOnResult.PowerOn_Ok)
			{
				// The service is loaded again by name here, not taken from the FeedbackService
				// field, and its default context hosts the error box for the failed result.
				var fs = (IFeedbackService) dlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
				MainFeedback.DisplayErrorBox(MainFeedback.GetFeedbackId(res), fs.DefaultContext);
			}
		}

		private PowerOnResult PowerOn(string persistence, Family fam)
		{
			// Every listed family reaches the same PowerOnImplementation; any other value throws
			// ArgumentOutOfRangeException.
			switch (fam)
			{
				case Family.WELRATOR_S7_1200:
					return PowerOn1200(persistence);
				case Family.WELRATOR_S7_1500:
					return PowerOn1500(persistence);
				case Family.WELRATOR_S7_1500_V2:
					return PowerOn1500RH(persistence);
				case Family.WELRATOR_ET200_CPU_SP:
					return PowerOnET200(persistence);
				case Family.WELRATOR_ET200_CPU_PRO:
					return PowerOnET200pro(persistence);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private PowerOnResult PowerOn1200(string persistence)
		{
			return PowerOnImplementation(persistence);
		}

		private PowerOnResult PowerOn1500(string persistence)
		{
			return PowerOnImplementation(persistence);
		}

		private PowerOnResult PowerOn1500RH(string persistence)
		{
			return PowerOnImplementation(persistence);
		}

		private PowerOnResult PowerOnET200(string persistence)
		{
			return PowerOnImplementation(persistence);
		}

		private PowerOnResult PowerOnET200pro(string persistence)
		{
			return PowerOnImplementation(persistence);
		}

		private PowerOnResult PowerOnImplementation(string persistence)
		{
			// The log scope wraps the call, and an exception is logged and then rethrown to the
			// caller.
			using (Log.Method(" [savedPlcPersistenceLocation] " + persistence, "PowerOnImplementation"))
			{
				try
				{
					return Compact.Current.PowerOn(persistence);
				}
				catch (Exception e)
				{
					Log.Exception(e, "PowerOnImplementation");
					throw;
				}
			}
		}
		
		private CommandResult TogglePower(ICommand command)
		{
			// While the simulator is busy, the command does nothing and reports Ok;
			// TogglePower_UiEnabled also disables the button in that state.
			if (FullView.CompactIsBusy)
			{
				return new CommandResult(CommandReturnCodes.Ok);
			}

			if (FullView.CpuIsPoweredOn)
			{
				PowerOffCpuAndWait();
			}
			else
			{
				PowerOn();
			}

			return command.CommandResult = new CommandResult(CommandReturnCodes.Ok);
		}

		private CommandResult TriggerMRes(ICommand arg)
		{
			OpModeController.ResetMemory();
			return new CommandResult(CommandReturnCodes.Ok);
		}

		private void PowerOn()
		{
			var fam = CurrentFam.Current;
			// An empty persistence path powers on without a saved program location, unlike
			// InitializeProjectState, which passes the runtime directory.
			var res = PowerOn("", fam);
			if (res != PowerOnResult.PowerOn_Ok)
			{
				// The error box is queued on the UI thread through Synch, and this method returns
				// without waiting for it.
				Synch.BeginInvoke(new Action(() =>
				{
					DisplayPowerOnError(res);
				}), null);
			}
		}

		private void DisplayPowerOnError(PowerOnResult result)
		{
			MainFeedback.DisplayErrorBox(MainFeedback.GetFeedbackId(result), FeedbackService.DefaultContext);
		}

		private CommandResult ChangeFamily(ICommand command)
		{
			return command.CommandResult =
				new CommandResult(CommandReturnCodes.Ok);
		}

		private bool TryInitializeDropDown(ICommand command, ICommandUIUpdate updateUI)
		{
			// The direct cast throws InvalidCastException if the update object does not also
			// implement ICommandUIUpdateData.
			var upd = (ICommandUIUpdateData)updateUI;
			ToolbarFamilySelector.TryInitialize(upd);
			updateUI.Enabled = true;
			return true;
		}

		private bool TogglePower_UiEnabled(ICommand command,ICommandUIUpdate updateUI)
		{
			// While busy, the button shows the clock icon and is disabled; otherwise its icon
			// follows the power state.
			if (FullView.CompactIsBusy)
			{
				updateUI.Icon = Resources.ICO_HMI_GraTbClock;
				updateUI.Enabled = false;
			}
			else
			{
				updateUI.Icon = FullView.CpuIsPoweredOn 
					? Resources.ICO_PLCSIM_Tbon 
					: Resources.ICO_PLCSIM_Tboff;
				updateUI.Enabled = true;
			}

			return true;
		}

		private bool TriggerMRes_UiEnabled(ICommand arg1, ICommandUIUpdate arg2)
		{
			return true;
		}

		public string CreateMacro(ICommand command)
		{
			return Commands.CreateMacro(command);
		}

		public CommandResult Execute(ICommand command)
		{
			return Commands.Execute(command);
		}

		public void GetDescription(ICommand command, out MultiLanguageString simpleDescription,
			out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
		{
			Commands.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
		}

		public TargetUndoBehavior GetUndoBehavior(ICommand command)
		{
			return Commands.GetUndoBehavior(command);
		}

		public bool IsResponsible(ICommand command)
		{
			return Commands.IsResponsible(command);
		}

		public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
		{
			return Commands.UpdateCommandUI(command, updateUI);
		}

		/// <summary>
		/// Must run before PostAttach, which reads WorkingContext to resolve the project managers.
		/// </summary>
		public virtual bool Attach(IWorkingContext workingContext)
		{
			WorkingContext = workingContext;
			return true;
		}

		public virtual void PostAttach()
		{
			// At run time, Opening leads to PrepareForProjectOpen, ProjectOpened to
			// InitializeProjectState, and ProjectClosed to CloseProject.
			var procman = WorkingContext.DlcResolver.Get<IPrimaryProjectManager>();

			procman.ProjectClosed += CloseProject;
			procman.ProjectOpened += InitializeProjectState;

			var tiaProjectManager = WorkingContext.DlcResolver.Get<ITiaProjectManager>();
			tiaProjectManager.Opening += PrepareForProjectOpen;
		}

		public void PreDetach()
		{
		}

		public void Detach()
		{
		}

		public IDlc Clone(IWorkingContext workingContext)
		{
			return null;
		}

		/// <summary>
		/// Gets the interface or service object of the specified type.
		/// </summary>
		/// <param name="serviceType"> An object that specifies the type of service object to get. </param>
		/// <returns>A service object of type <paramref name="serviceType"/>.
		/// -or-
		/// null if there is no service object of type <paramref name="serviceType"/>.
		/// </returns>
		public virtual object GetService(System.Type serviceType)
		{
			// For example, typeof(ICommandTarget) returns this instance, while typeof(string)
			// returns null.
			if (!serviceType.IsInstanceOfType(this)) return null;
			return this;
		}
	}
}
