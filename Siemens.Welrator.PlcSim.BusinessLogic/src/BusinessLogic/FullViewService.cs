/*
 * Receives CPU state callbacks through the IFull service contract and mirrors each one into a
 * property that observers can follow through PropertyChanged. Power and configuration changes
 * queue a reconnect of the OMS session on the UI thread, and the main form is disabled while the
 * connect runs. Project open, project close and application exit are issued as named command
 * processor commands, and each runs on the UI thread. Network addresses pushed through
 * SetNetworkAddress go into the shared DeviceAddress. UpdateConnection then reads the primary
 * address from it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PropertyChanged;
using PlcSim.Interproc;
using Family = PlcSim.Interproc.Family;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ProjectManager.Persistence;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.Settings;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Helpers;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using Unity;
using static Siemens.Welrator.PlcSim.Common.Ioc;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
	/// <summary>
	/// With ConcurrencyMode.Multiple and no synchronization context, callbacks can run at the same
	/// time on service threads rather than the UI thread. For that reason, every piece of UI work
	/// below is marshalled through UiThread.
	/// </summary>
	[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
	[ServiceBehavior(IncludeExceptionDetailInFaults = true, AutomaticSessionShutdown = false, Name = nameof(FullViewService))]
	public class FullViewService : IFull, INotifyPropertyChanged
	{
		private readonly DeviceAddress Address;
		private readonly SimLogger Log;
		private readonly CurrentProject Project;
		private readonly ApplicationSettings Settings;
		private readonly ISynchronizeInvoke UiThread;
		public bool DeletePersistenceAfterProjectUpgrade = false;
        private readonly OmsSession Oms;
        private readonly CurrentFamily Family;
        private readonly CpuName CpuName;
        /// <summary>
        /// Written by OpenProject and read later by AsyncOpenProject on a thread-pool task, so the
        /// path travels through this field instead of a parameter.
        /// </summary>
        private string ProjectLocationToOpenAtStart = "";


		public FullViewService(CurrentProject project, ISynchronizeInvoke synchronize, DeviceAddress address, ApplicationSettings settings, OmsSession oms, CurrentFamily family, CpuName cpuName)
		{
			this.RegisterSingleton();
			Project = project;
			UiThread = synchronize;
			Address = address;
			Settings = settings;
		    Oms = oms;
		    Family = family;
		    CpuName = cpuName;
		    Log = SimLog.GetClassLogger();
		}

	    public bool CpuIsConfigured { get; private set; }
		public bool CpuIsPoweredOn { get; private set; }
        public bool FullViewIsVisible { get; private set; } = true;
        public bool CompactIsBusy { get; private set; }
		public CpuOperatingMode CpuOperatingMode { get; private set; }
		public SequenceState SequenceState { get; private set; }
		public bool CpuIsPaused { get; private set; }
		public bool IsResettingMemory { get; private set; }
		public long ScanRemainingCount { get; private set; }
		public LedState LedRunStop { get; private set; }
		public LedState LedMaint { get; private set; }
		public LedState LedError { get; private set; }
		public bool IsBoundedScanRunning { get; private set; }
		public TimeSpan ScanTimeRemainder { get; private set; }

		public void ShowProjectView(bool show)
		{
			FullViewIsVisible = show;
		}

		void IFull.UpdateCpuOperatingMode(CpuOperatingMode mode)
		{
			CpuOperatingMode = mode;
		}

        void IFull.GoOffline()
        {
            Oms.Abort();
        }

        void IFull.CompactViewFamilyChanged(Family family)
        {
            Family.Update(family);
        }

		void IFull.UpdateBusyStatus(bool isBusy)
		{
			CompactIsBusy = isBusy;
		}

		void IFull.DisconnectAndTerminate()
		{
			// When the call arrives off the UI thread, Terminate is only queued and this method
			// returns before the exit command runs.
			if (UiThread.InvokeRequired)
			{
				UiThread.BeginInvoke((Action)Terminate, null);
				return;
			}

			Terminate();
		}

		private void Terminate()
		{
			try
			{
				// The exit command runs with the UI culture set from the configured GUI language.
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.GuiLanguage);
				ICommandProcessor commandProcessor = Ioc.Container.Resolve<IDlcManager>().Get<ICommandProcessor>();
				var cloud = commandProcessor.CreateCommand("Application.Exit");
				commandProcessor.Execute(cloud);
			}
			catch (Exception ex)
			{
				throw;
			}
		}

        /// <summary>
        /// The flag is set at once, but the reconnect is always posted with BeginInvoke, even when
        /// the caller is already on the UI thread.
        /// </summary>
        void IFull.PowerStateChanged(bool isPoweredOn)
		{
			CpuIsPoweredOn = isPoweredOn;
            UiThread.BeginInvoke((Action)UpdateConnection, null);
		}

	    void IFull.ConfiguredStateChanged(bool isConfigured)
		{
			CpuIsConfigured = isConfigured;
            UiThread.BeginInvoke((Action)UpdateConnection, null);
		}

		/// <summary>
		/// Any existing session is aborted first, and a new one is opened only when the CPU is both
		/// configured and powered on. For example, after a power-off callback the session is
		/// aborted and no reconnect follows.
		/// </summary>
		private void UpdateConnection()
		{
			string newAddress = Address.PrimaryAddress;
			// An address containing "---" is treated as having no valid primary address, and the
			// current session is left as it is.
			if (newAddress.Contains("---"))
			{
				return; // no valid primary ip address present
			}
		    Oms.Abort();
			if (CpuIsConfigured && CpuIsPoweredOn)
			{
			    // The using block re-enables the form even when Connect throws.
			    using (TemporarilyDisableUi())
			    {
			        try
			        {
			            Oms.Connect(newAddress);
			        }
			        catch (Exception ex)
			        {
			            throw;
			        }
			    }
			}
		}

        void IFull.NameChanged(string cpuName)
	    {
		    CpuName.Current = cpuName;
	    }

	    /// <summary>
	    /// Unlike the other callbacks, this one is public and is not an explicit IFull
	    /// implementation.
	    /// </summary>
	    public void CpuFrozenStateChanged(bool cpuIsFrozen)
	    {
		    CpuIsPaused = cpuIsFrozen;
	    }

		void IFull.UpdateRunStopLed(LedState state)
		{
			LedRunStop = state;
		}

		void IFull.UpdateMaintLed(LedState state)
		{
			LedMaint = state;
		}

		void IFull.UpdateErrorLed(LedState state)
		{
			LedError = state;
		}

		void IFull.ScanRemainderChanged(long scanRemainingCount)
		{
			ScanRemainingCount = scanRemainingCount;
		}

		void IFull.IsResettingMemory(bool isResettingMemory)
		{
			IsResettingMemory = isResettingMemory;
		}

		void IFull.UpdateSequenceState(SequenceState sequenceStateState)
		{
			SequenceState = sequenceStateState;
		}

		void IFull.BoundedScanRunningChanged(bool cpuStateIsBoundedScanRunning)
		{
			IsBoundedScanRunning = cpuStateIsBoundedScanRunning;
		}

		void IFull.ScanTimeRemainderChanged(TimeSpan cpuStateScanTimeRemainder)
		{
			ScanTimeRemainder = cpuStateScanTimeRemainder;
		}

		void IFull.SetNetworkAddress(System.Collections.Generic.Dictionary<int, string> addresses)
		{
			// Addresses are ordered by their integer key, so the lowest key becomes the primary
			// address. For example, {2:"b", 1:"a"} becomes ["a", "b"]. A null dictionary passes
			// null on, which DeviceAddress stores as an empty list.
			Address.AllAddresses = addresses == null ? (System.Collections.Generic.IEnumerable<string>)null : addresses.OrderBy((System.Collections.Generic.KeyValuePair<int, string> kvp) => kvp.Key).Select((System.Collections.Generic.KeyValuePair<int, string> kvp) => kvp.Value).ToList();
		}

		/// <summary>
		/// The null-conditional chain returns quietly when there is no working context, project
		/// manager or main persistence, meaning no project is open. Invoke is synchronous, so the
		/// caller waits until the close command has run on the UI thread.
		/// </summary>
		public void CloseProjectInFullView()
		{
			try
			{
				IDlcManager dlcManager = Ioc.Container.Resolve<IDlcManager>();
			    IWorkingContext workingContext = Project?.GetMainWorkingContext();
			    IPrimaryProjectManager primaryProjectManager = workingContext?.DlcResolver.Get<IPrimaryProjectManager>();
			    ITiaPersistence persistence = primaryProjectManager?.PrimaryProject?.MainPersistence;
				if (persistence == null)
					return;
                var ui = dlcManager.Get<ISynchronizeInvoke>();
                var cp = dlcManager.Get<ICommandProcessor>();
                var close = cp.CreateCommand("ProjectHandler.CloseProject");
				ui.Invoke((Action) (() =>
				{
                    cp.Execute(close);
				}), null);
			}
			catch (Exception ex)
			{
				throw;
			}
		}

        /// <summary>
        /// Returns at once. The thread-pool task then blocks on a synchronous Invoke until the open
        /// command has run on the UI thread.
        /// </summary>
        public void OpenProject(string projectLocation)
        {
            try
            {
                this.ProjectLocationToOpenAtStart = projectLocation;
                Task.Run(() => { AsyncOpenProject(); });
            }
            catch (Exception ex)
            {
                throw;
            }
        }

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Returns null when the process has no main window or when that window is not a WinForms
		/// Form.
		/// </summary>
		private static Form GetForm()
		{
			Process process = Process.GetCurrentProcess();
			return Control.FromHandle(process.MainWindowHandle) as Form;
		}

		/// <summary>
		/// Disables the main form and returns a disposable that re-enables it. When there is no
		/// form, it returns a no-op disposable, so callers can always wrap work in using.
		/// </summary>
		private IDisposable TemporarilyDisableUi()
		{
			Form form = GetForm();
			if (form == null)
			{
				return DisposeWrapper.NoOp;
			}
			form.Enabled = false;
			return new DisposeWrapper(() => form.Enabled = true);
		}

	    private void AsyncOpenProject()
	    {
	        UiThread.Invoke((Action) (() => { this.OpenProjectSynchronized(this.ProjectLocationToOpenAtStart); }), null);
	    }

        private void OpenProjectSynchronized(string projectLocation)
        {
            try
            {
	            ICommandProcessor commandProcessor = Ioc.Container.Resolve<IDlcManager>().Get<ICommandProcessor>();
	            var cloud = commandProcessor.CreateCommand("ProjectHandler.OpenProject");
	            cloud.Arguments["ProjectPath"] = projectLocation;
	            commandProcessor.Execute(cloud);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
	}
}
