/*
 * A WPF user control, exported through MEF, that lists the local network adapters and the devices
 * reported by the native EMApiConnection library, and lets the user change the network settings of
 * either. The adapter list is rebuilt by ReadNics at construction and on every network-change
 * event, with _syncEvent serialising those rebuilds. The device list is pushed in by the native
 * library through ETHDataCallback after the Loaded handler calls Start. Most commands hand their
 * work to the host as an action attached to an info message through SetzeFehler. They change
 * devices through the native SetParameter, AddServer and similar calls, and change adapters
 * through WMI and the registry. DialogOpen pauses the device callback while an edit dialog is
 * open, and _configureEvent lets DefaultNicIpFunction wait for the next device update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ControlCenterInterfaces;
using DeviceInformation;
using EthernetMonitorView.Lan;
using Microsoft.Win32;
using ManagementClass = System.Management.ManagementClass;
using ManagementObject = System.Management.ManagementObject;
using ManagementObjectCollection = System.Management.ManagementObjectCollection;
using ManagementBaseObject = System.Management.ManagementBaseObject;

namespace EthernetMonitorView
{
	[Export(typeof (IControlCenterUserControl))]
	public partial class EthernetMonitorCtrl : UserControl, IControlCenterUserControl, IDisposable, INotifyPropertyChanged
	{
		private Task ETHDataTask;

		/// <summary>
		/// Backs NicsVisible; it starts Visible and NicsVisibleCommand toggles it.
		/// </summary>
		public static readonly DependencyProperty NicsVisibleProperty = DependencyProperty.Register("NicsVisible", typeof(Visibility), typeof(EthernetMonitorCtrl), new PropertyMetadata(Visibility.Visible));
		public static readonly DependencyProperty EmsVisibleProperty = DependencyProperty.Register("EmsVisible", typeof(Visibility), typeof(EthernetMonitorCtrl), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Backs NoNicsVisibility; ReadNics sets it Visible while the list is empty and Collapsed
		/// once at least one adapter has been added.
		/// </summary>
		public static readonly DependencyProperty NoNicsVisibilityProperty = DependencyProperty.Register("NoNicsVisibility", typeof(Visibility), typeof(EthernetMonitorCtrl), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Set while a name or IP dialog is open; ETHDataCallback sleeps in 500 ms steps until it
		/// is cleared, so the device list is not replaced under an open dialog.
		/// </summary>
		private bool DialogOpen = false;

		/// <summary>
		/// Signalled at the start of every ETHDataCallback call; DefaultNicIpFunction resets and
		/// waits on it to block until the next device update arrives.
		/// </summary>
		private AutoResetEvent _configureEvent = new AutoResetEvent(true);
		/// <summary>
		/// Serialises ReadNics between the constructor task and the network-change handlers; it
		/// starts signalled so the first caller passes straight through.
		/// </summary>
		private readonly AutoResetEvent _syncEvent = new AutoResetEvent(true);
		private readonly BackgroundWorker _dataBgw = new BackgroundWorker();

		public event FehlertextHandler FehlertextHandlerFunktion;

		public event ErrorLogHandler ErrorLogHandlerFunktion;


		/// <summary>
		/// Forwards the text, its type and an optional action to the subscribed host handler; with
		/// no subscriber, both the message and the action are dropped.
		/// </summary>
		public void SetzeFehler(string fehlertext, MessageType type, Action action = null)
		{
			if (FehlertextHandlerFunktion != null) FehlertextHandlerFunktion(fehlertext, type, action);
		}

		/// <summary>
		/// Passes the exception on with a null second argument; with no subscriber, the exception
		/// is ignored.
		/// </summary>
		public void SchreibeErrorLog(Exception exception)
		{
			if (ErrorLogHandlerFunktion != null) ErrorLogHandlerFunktion(exception, null);
		}

		/// <summary>
		/// Limits the native Start call to the first successful Loaded event; later Loaded events
		/// only recheck the service.
		/// </summary>
		private bool _alreadyLoaded = false;

		public EthernetMonitorCtrl()
		{
			// Unless the session shows every control or IsNeeded finds the device, the constructor
			// returns before creating commands, collections or the visual tree, so the control
			// stays empty.
			if (!Session.Instance.ShowAll && !IsNeeded)
				return;
			ConnectCommand = new RelayCommand(ConnectServer);
			AddServerCommand = new RelayCommand(AddServerFunction);
			ChangeNameCommand = new RelayCommand(ChangeNameFunction);
			DHCPCommand = new RelayCommand(DHCPFunction);
			StaticCommand = new RelayCommand(StaticFunction);
			ChangeIPCommand = new RelayCommand(ChangeIPFunction);
			ChangeNicIpCommand = new RelayCommand(ChangeNicIpFunction);
			DhcpNicCommand = new RelayCommand(DhcpNicFunction);
			StaticNicCommand = new RelayCommand(StaticNicFunction);
			DefaultNicIpCommand = new RelayCommand(DefaultNicIpFunction);
			OpenSettingsCommand = new RelayCommand(o => Process.Start("control.exe", " netconnections"));
			// Visibility.Visible has the numeric value 0, so Visible becomes Collapsed and any
			// other value becomes Visible again; the next line works the same way.
			NicsVisibleCommand = new RelayCommand(o => NicsVisible = (byte)NicsVisible == 0 ? Visibility.Collapsed : Visibility.Visible);
			EmsVisibleCommand = new RelayCommand(o => EmsVisible = (byte)EmsVisible == 0 ? Visibility.Collapsed : Visibility.Visible);

			// Both collections exist before InitializeComponent and before the first ReadNics,
			// which only clears and refills them.
			AllDevices = new ObservableCollection<sCPS>();
			AllNics = new ObservableCollection<NicInfoContainer>();

			InitializeComponent();

			// Both network-change handlers reload the adapter list on the thread that raises the
			// event, and they log exceptions instead of letting them escape that thread.
			NetworkChange.NetworkAvailabilityChanged += (sender, args) =>
			{
				try
				{
					ReadNics();
				}
				catch (Exception e)
				{
					SchreibeErrorLog(e);
				}
			};

			NetworkChange.NetworkAddressChanged += (sender, args) =>
			{
				try
				{
					ReadNics();
				}
				catch (Exception e)
				{
					SchreibeErrorLog(e);
				}
			};

			// The first adapter read runs off the UI thread; ReadNics marshals its own collection
			// changes through the Dispatcher.
			Task.Factory.StartNew(ReadNics);
		}

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The handler is copied to a local, so an unsubscribe between the null check and the call
		/// cannot leave it null; a null name tells WPF that all properties changed.
		/// </summary>
		protected void OnPropertyChanged(string name = null)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new PropertyChangedEventArgs(name));
		}
		#endregion
		#region DoGetVector

		/// <summary>
		/// The native side passes a pointer to count packed device records that span len bytes in
		/// total.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void GetVectorCallback(IntPtr devices, int count, int len);

		private const string dllName = "EMApiConnection.dll";

		[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Start(GetVectorCallback cb);

		[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern int Stop();

		/// <summary>
		/// This shares its name with the instance ConnectServer(object) command handler; calls with
		/// a uint MAC argument resolve to this native entry point.
		/// </summary>
		[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern uint ConnectServer(uint mac);

		[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern uint DisconnectServer(uint mac);

		[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern uint AddServer(StringBuilder name, int nameLen);

		[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern uint DeleteServer(StringBuilder name, int nameLen);

		/// <summary>
		/// Every caller passes the device's current IP text first, then the name to set, the IP and
		/// subnet as packed uint values, and the DHCP flag.
		/// </summary>
		[DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
		public static extern uint SetParameter(StringBuilder newIPString, StringBuilder name, uint newIP, uint newSubnet, bool DHCP);

		/// <summary>
		/// This static reference keeps the delegate given to Start reachable for the garbage
		/// collector while native code may still call it.
		/// </summary>
		private static GetVectorCallback EMApiConnectionCallback;

		#endregion

		/// <summary>
		/// Clears AllNics and shows the no-adapters hint on the UI thread, queries the adapters,
		/// then adds them and hides the hint if any were found; the finally block releases
		/// _syncEvent even when the query throws.
		/// </summary>
		private void ReadNics()
		{
			_syncEvent.WaitOne();
			_syncEvent.Reset();
			try
			{

			Dispatcher.Invoke(() =>
			{
				AllNics.Clear();
				NoNicsVisibility = Visibility.Visible;
				OnPropertyChanged("AllNics");
			});

			// The adapter query runs on the calling thread, outside Dispatcher.Invoke, so the UI
			// thread is not held during the scan.
			var nics = DeviceInfo.GetAllNics(true);

			Dispatcher.Invoke(() =>
			{
				foreach (var nic in nics)
				{
					AllNics.Add(nic);
				}
				if (AllNics.Count != 0) NoNicsVisibility = Visibility.Collapsed;
				OnPropertyChanged("AllNics");
			});

			}
			finally
			{
				_syncEvent.Set();
			}
		}

		//###############################################################################################
		//#####################							Properties						#####################
		//###############################################################################################

		#region Properties
		public string DisplayName
		{
			get { return Strings.emconfig; }
		}

		public bool NoGui
		{
			get
			{
				return false;
			}
		}

		public ObservableCollection<NicInfoContainer> AllNics { get; set; }

		public ObservableCollection<sCPS> AllDevices { get; set; }


		public RelayCommand ConnectCommand { get; set; }

		public RelayCommand AddServerCommand { get; set; }

		public RelayCommand ChangeNameCommand { get; set; }

		public RelayCommand DHCPCommand { get; set; }

		public RelayCommand StaticCommand { get; set; }

		public RelayCommand ChangeIPCommand { get; set; }


		public RelayCommand ChangeNicIpCommand { get; set; }

		public RelayCommand DhcpNicCommand { get; set; }

		public RelayCommand StaticNicCommand { get; set; }

		public RelayCommand DefaultNicIpCommand { get; set; }

		public RelayCommand OpenSettingsCommand { get; set; }


		public RelayCommand NicsVisibleCommand { get; set; }

		public RelayCommand EmsVisibleCommand { get; set; }

		public Visibility NicsVisible
		{
			get { return (Visibility)GetValue(NicsVisibleProperty); }
			set { SetValue(NicsVisibleProperty, value); }
		}

		public Visibility EmsVisible
		{
			get { return (Visibility)GetValue(EmsVisibleProperty); }
			set { SetValue(EmsVisibleProperty, value); }
		}

		public Visibility NoNicsVisibility
		{
			get { return (Visibility)GetValue(NoNicsVisibilityProperty); }
			set { SetValue(NoNicsVisibilityProperty, value); }
		}

        #endregion

        #region Interfaces

		public bool IsNeeded
		{
			// The device check runs on every read; the setter ignores any assigned value.
			get { return Common.IsDevicePresent(new[] { @"root\NUS_Bus" }, 1); }
			set { }
		}

		/// <summary>
		/// Only the native library is stopped; _alreadyLoaded stays true, so a later Loaded event
		/// does not call Start again.
		/// </summary>
		public void Unload()
		{
			Stop();
		}

        #endregion

		//###############################################################################################
		//#####################							Callbacks						#####################
		//###############################################################################################
		#region Callbacks

		private void EthernetMonitorCtrl_OnLoaded(object sender, RoutedEventArgs e)
		{
			// When no process with the service's name is running, this tries to start the service
			// and waits up to 2 s for StartPending. Any start or timeout exception is only logged,
			// and the process check is then repeated before the user gets an error.
			var processes = Process.GetProcessesByName("EMConfigService");

			if (processes.Length == 0)
			{
				ServiceController service = new ServiceController("EMConfigService");

				try
				{
					TimeSpan timeout = TimeSpan.FromMilliseconds(2000);

					service.Start();
					service.WaitForStatus(ServiceControllerStatus.StartPending, timeout);
				}
			    catch (Exception ex)
			    {
			        SchreibeErrorLog(ex);
			    }
                
				processes = Process.GetProcessesByName("EMConfigService");

				if(processes.Length == 0)
					SetzeFehler(Strings.serviceNotStarted, MessageType.Error);
			}


			// The service check above runs on every Loaded event; everything after this point runs
			// only until Start has succeeded once.
			if (_alreadyLoaded) return;
			try
			{
				// The delegate is stored in the static field before being handed to native code,
				// so it stays alive after this method returns.
				EMApiConnectionCallback = ETHDataCallback;
				// The return value of Start is not checked; if the call throws, for example
				// because the DLL cannot be loaded, _alreadyLoaded stays false and the next Loaded
				// event tries again.
				Start(EMApiConnectionCallback);
				_alreadyLoaded = true;
				Session.Instance.ETHLoaded = true;
			}
			catch (Exception ex)
			{
				SetzeFehler(ex.Message, MessageType.Error);
				SchreibeErrorLog(ex);
			}
		}

		/// <summary>
		/// Called from native code. Every change to AllDevices is marshalled with
		/// Dispatcher.Invoke, and the method blocks its caller while DialogOpen is set.
		/// </summary>
		private void ETHDataCallback(IntPtr devices, int count, int len)
		{
            sCPS[] tmpArray;
            // The event is signalled before any processing, so a waiter in DefaultNicIpFunction
            // wakes as soon as a callback begins, before AllDevices holds the new data.
            _configureEvent.Set();
            while (DialogOpen) Thread.Sleep(500);
            // A count of zero clears the device list, and no buffer is read.
            if (count == 0)
            {
                Dispatcher.Invoke(() =>
                {
                    AllDevices.Clear();
                    OnPropertyChanged("AllDevices");
                });
            }
            else
            {
                tmpArray = new sCPS[count];
                byte[] array = new byte[len];
                // The native buffer is copied once, and records are decoded from fixed-size slots:
                // record i starts at i times MemoryConversion.RecordSize, so record 2 starts at
                // twice the record size.
                Marshal.Copy(devices, array, 0, len);
                int currentIndex = 0;
                for (int i = 0; i < count; ++i)
                {
                    // A record that fails to convert is reported and keeps the array's default
                    // value in its slot; currentIndex advances only after a successful conversion.
                    try
                    {
                        MemoryConversion.ConvertFromMemory(array, currentIndex, out tmpArray[i]);

                        currentIndex += MemoryConversion.RecordSize;
                    }
                    catch (Exception ex)
                    {
                        SetzeFehler(Strings.readDeviceDataError, MessageType.Error);
                        SchreibeErrorLog(ex);
                    }

                }
                Dispatcher.Invoke(() =>
                {
                    ObservableCollection<sCPS> tmpCol = new ObservableCollection<sCPS>();
                    foreach (var device in tmpArray)
                    {
                        tmpCol.Add(device);
                    }

                    // Assigning a new collection and raising AllDevices lets bindings swap the
                    // whole list at once.
                    AllDevices = tmpCol;
                    OnPropertyChanged("AllDevices");


                    foreach (var t in tmpArray)
                    {
                        bool found = false;

                        // Records are matched by m_chServerName; a match is removed and the new
                        // record is appended at the end.
                        foreach (var allDevice in AllDevices)
                        {
                            if (!allDevice.m_chServerName.Equals(t.m_chServerName)) continue;

                            AllDevices.Remove(allDevice);
                            AllDevices.Add(t);
                            found = true;
                            // Breaking right after changing AllDevices matters: continuing the
                            // foreach over a modified ObservableCollection would throw.
                            break;
                        }

                        if (!found)
                            AllDevices.Add(t);
                    }

                    // Stale entries are first collected in a separate list and removed afterwards,
                    // because removing inside the foreach over AllDevices would throw.
                    List<sCPS> removeList = new List<sCPS>();
                    foreach (var device in AllDevices)
                    {

                        if (tmpArray.Count(x => x.m_chServerName.Equals(device.m_chServerName)) == 0)
                            removeList.Add(device);
                    }

                    foreach (var device in removeList)
                    {
                        AllDevices.Remove(device);
                    }
                });

                // This is a one-time check. It fires when a device whose IP equals the configured
                // default network prefix with "200" appended as text also has AutoConnect set to
                // "On".
                if (PCCKonfig.Get.FirstIfpEth)
                {
                    bool isRouter = AllDevices.Any(x => x.IP.Equals(PCCKonfig.Get.EthernetDefaultNetwork + "200") && "On".Equals(x.AutoConnect));

                    if (isRouter)
                    {
                        // The flag is cleared and saved before the dialog opens, so the shutdown
                        // window appears only once.
                        PCCKonfig.Get.FirstIfpEth = false;
                        PCCKonfig.Save();

                        Dispatcher.Invoke(() =>
                        {
                            ShutdownWindow win = new ShutdownWindow();

                            var parentWindow = Window.GetWindow(this);
                            // Centres the window on the parent: a parent at Left 100 with Width
                            // 800 and a window of Width 300 gives 100 + 400 - 150 = 350.
                            win.Left = parentWindow.Left + parentWindow.Width / 2 - win.Width / 2;
                            win.Top = parentWindow.Top + parentWindow.Height / 2 - win.Height / 2;

                            win.ShowDialog();
                        });
                    }
                }
            }
        }

		/// <summary>
		/// Reads the Serverlist value under HKLM, going through Wow6432Node when the process is
		/// 64-bit, and splits it on ';'. The result is true only for an exact, case-sensitive
		/// match: "A;B" matches "B" but not "b". A missing key or value, or a registry error, gives
		/// false.
		/// </summary>
		public static bool IsAutoConnectSet(string serverName)
		{
			object val;
		    string[] list;


			try
			{
				var suffix = Environment.Is64BitProcess ? @"Wow6432Node\" : string.Empty;
				var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + suffix + @"Siemens\EMConfig\EMConfig\Settings");

				if (key == null) return false;

				val = key.GetValue("Serverlist");

				if (val == null) return false;
			}
			catch
			{
				return false;
			}

			list = (val as string).Split(';');

			return list.Contains(serverName);
		}

		#endregion
		#region Aktionen

		/// <summary>
		/// Anything other than an sCPS is ignored. The connect or disconnect runs only when the
		/// host invokes the action attached to the info message.
		/// </summary>
		private void ConnectServer(object param)
		{
			try
			{
				if (!(param is sCPS)) return;
				sCPS tmpCPS = (sCPS) param;

				Action conAction = () =>
				{
					try
					{
						// When the user cancels, execution falls through to the next check, which
						// does nothing because IsConnected is still 1.
						if (1 == tmpCPS.IsConnected)
						{
							MessageBoxResult result = MessageBox.Show(Strings.sureDisconnect, "", MessageBoxButton.OKCancel);
							if (result == MessageBoxResult.OK)
							{
								DisconnectServer(tmpCPS.m_unMACAddress);
								return;
							}
						}

						// Only switch on when off, not the other way around
						if (tmpCPS.IsConnected == 0)
							ConnectServer(tmpCPS.m_unMACAddress);
					}
					catch (Exception ex)
					{
						SetzeFehler(ex.Message, MessageType.Error);
						SchreibeErrorLog(ex);
					}
				};


				SetzeFehler(Strings.makeChanges, MessageType.Info, conAction);

			}
			catch (Exception ex)
			{
				SchreibeErrorLog(ex);
			}
		}

		/// <summary>
		/// Toggles auto-connect: a device whose AutoConnect is not "On" is added through AddServer,
		/// and one that is "On" is removed through DeleteServer. The length passed is the name's
		/// character count.
		/// </summary>
		private void AddServerFunction(object param)
		{
			if (!(param is sCPS)) return;
			sCPS tmpCPS = (sCPS) param;

			StringBuilder nameBuilder = new StringBuilder();
			nameBuilder.Append(tmpCPS.m_chServerName);

			// AutoConnect is captured when the command fires, not when the host later runs the
			// action.
			string val = tmpCPS.AutoConnect;

			SetzeFehler(Strings.makeChanges, MessageType.Info, () =>
			{
				try
				{
					if (!val.Equals("On"))
					{
						Common.DebugOut("Add Server " + tmpCPS.m_chServerName + " " + val, TraceLevel.Verbose);
						uint ret = AddServer(nameBuilder, nameBuilder.Length);
						Common.DebugOut("Return: " + ret, TraceLevel.Verbose);
					}
					else
					{
						Common.DebugOut("Delete Server " + tmpCPS.m_chServerName + " " + val, TraceLevel.Verbose);
						uint ret = DeleteServer(nameBuilder, nameBuilder.Length);
						Common.DebugOut("Return: " + ret, TraceLevel.Verbose);
					}
				}
				catch (Exception ex)
				{
					SetzeFehler(Strings.autoconnectError, MessageType.Warning);
					SchreibeErrorLog(ex);
				}
				// After a 500 ms pause, the device is looked up by name, removed and reinserted at
				// the same index, so the list raises collection changes and redraws that row. If
				// the name is no longer present, Insert at index -1 throws, and the empty catch
				// ignores it.
				Thread.Sleep(500);
				Dispatcher.Invoke(() =>
				{
					try
					{

						tmpCPS = AllDevices.FirstOrDefault(item => item.m_chServerName.Equals(tmpCPS.m_chServerName));

						int index = AllDevices.IndexOf(tmpCPS);

						AllDevices.Remove(tmpCPS);
						OnPropertyChanged("AllDevices");

						AllDevices.Insert(index, tmpCPS);
						OnPropertyChanged("AllDevices");

					}
					catch (Exception)
					{
					}

				});
			});
		}

		private void ChangeNameFunction(object param)
		{
			if (!(param is sCPS)) return;

			// DialogOpen is set only after the type check, and it is cleared once ShowDialog
			// returns, even though the rename runs later through the host.
			DialogOpen = true;

			sCPS tmpCPS = (sCPS) param;

			NameInputDialog diag = new NameInputDialog(tmpCPS.m_chServerName, AllDevices);

			var parentWindow = Window.GetWindow(this);
			diag.Left = parentWindow.Left + parentWindow.Width / 2 - diag.Width / 2;
			diag.Top = parentWindow.Top + parentWindow.Height / 2 - diag.Height / 2;

			diag.ShowDialog();

			if (diag.OkPressed)
			{
				SetzeFehler(Strings.makeChanges, MessageType.Info, () =>
				{
					// Keeps the device's current IP, subnet and DHCP flag, where any nonzero
					// m_bDHCP counts as true, and sends only the new name.
					SetParameter(new StringBuilder(tmpCPS.IP), new StringBuilder(diag.NewServerName), tmpCPS.m_unIPAddress, tmpCPS.m_unSubNet, tmpCPS.m_bDHCP != 0);
				});
			}

			DialogOpen = false;
		}

		private void ChangeIPFunction(object param)
		{
			if (!(param is sCPS)) return;
			DialogOpen = true;

			sCPS tmpCPS = (sCPS) param;

			// The old IP text is captured before the dialog, so SetParameter still names the
			// address the device has now, while the uint fields carry the new values.
			StringBuilder oldIP = new StringBuilder(tmpCPS.IP);

			IPInputDialog diag = new IPInputDialog();
			var parentWindow = Window.GetWindow(this);
			diag.Left = parentWindow.Left + parentWindow.Width / 2 - diag.Width / 2;
			diag.Top = parentWindow.Top + parentWindow.Height / 2 - diag.Height / 2;
			diag.tbIP.IP = tmpCPS.m_unIPAddress;
			diag.tbSubnet.IP = tmpCPS.m_unSubNet;

			diag.ShowDialog();

			if (diag.OkPressed)
			{
				tmpCPS.m_unIPAddress = diag.tbIP.IP;
				tmpCPS.m_unSubNet = diag.tbSubnet.IP;
				SetzeFehler(Strings.makeChanges, MessageType.Info, () =>
				{
					SetParameter(oldIP, new StringBuilder(tmpCPS.m_chServerName), tmpCPS.m_unIPAddress, tmpCPS.m_unSubNet, tmpCPS.m_bDHCP != 0);
				});
			}

			DialogOpen = false;
		}

		/// <summary>
		/// Returns true at once for an administrator. Otherwise, on OK it relaunches the entry
		/// assembly with the runas verb and a select argument naming this control, then kills the
		/// current process. A Cancel, or a Win32Exception such as a declined elevation prompt,
		/// returns false.
		/// </summary>
		private static bool GetAdmin()
		{
			var identity = WindowsIdentity.GetCurrent();
			WindowsPrincipal principal = new WindowsPrincipal(identity);

			bool hasAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);

			if (hasAdmin) return true;

			MessageBoxResult dialogRes = MessageBox.Show(
				@"This task requieres the application to have elevated permissions." + Environment.NewLine + @"Restart under different credentials?", 
				"Change ip settings",
				MessageBoxButton.OKCancel,
				MessageBoxImage.Warning);

			if (MessageBoxResult.Cancel == dialogRes)
				return false;

			var strCommandParameters = Assembly.GetEntryAssembly().Location;

			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.Verb = "runas";
			startInfo.FileName = strCommandParameters;

			startInfo.Arguments = " " + "select EthernetMonitorView.EthernetMonitorCtrl";
			try
			{
				Process.Start(startInfo);
				Process.GetCurrentProcess().Kill();
			}
			catch(Win32Exception)
			{
			}


			return false;
		}


		/// <summary>
		/// Finds the WMI adapter configuration whose Index matches nicInfo.Index. DHCP is checked
		/// before Static, so when both flags are set on a non-DHCP adapter, DHCP wins. The method
		/// returns false when no index matches, or when neither branch applies, for example DHCP
		/// requested on an adapter that already uses it while Static is false.
		/// </summary>
		private bool ConfigureNicSettings(NicInfoContainer nicInfo)
		{
			ManagementClass manager = new ManagementClass("Win32_NetworkAdapterConfiguration");
			ManagementObjectCollection configurations = manager.GetInstances();


			foreach (ManagementObject configuration in configurations)
			{
				var inst = configuration["Index"];

				int index = int.Parse(inst.ToString());
				if (index != nicInfo.Index)
					continue;

				// Setting Ip
				var ipEnabled = configuration["DHCPEnabled"];

				// If user wants to enable dhcp on an already dynamic nic, skip it
				if (nicInfo.DHCP && !(bool)ipEnabled)
				{
					try
					{
						// The EnableDHCP return code is not inspected; only an exception counts as
						// failure here.
						configuration.InvokeMethod("EnableDHCP", null);
						return true;
					}
					catch (Exception ex)
					{
						SchreibeErrorLog(ex);
						return false;
					}
				}

				if (nicInfo.Static)
				{
					try
					{
						// Change the active coniguration
						var newConfig = configuration.GetMethodParameters("EnableStatic");
						newConfig["IPAddress"] = new[] {nicInfo.IpAdress};
						newConfig["SubnetMask"] = new[] {nicInfo.Subnet};
						var ret = configuration.InvokeMethod("EnableStatic", newConfig, null);
						// 0 and 1 (reboot required) are success codes; anything else is a failure.
						if (ret != null && Convert.ToUInt32(ret["ReturnValue"]) > 1)
							return false;

						// Also change the saved configuration
						var path = @"SYSTEM\CurrentControlSet\services\Tcpip\Parameters\Interfaces\" + nicInfo.GUID;
						// Writes the same address and mask under the adapter's GUID as
						// REG_MULTI_SZ. A missing key skips the write but still returns true.
						var key = Registry.LocalMachine.OpenSubKey(path, true);
						if (key != null)
						{
							key.SetValue("IPAddress", new[] { nicInfo.IpAdress }, RegistryValueKind.MultiString);
							key.SetValue("SubnetMask", new[] { nicInfo.Subnet }, RegistryValueKind.MultiString);
						}
						
						return true;
					}
					catch (Exception ex)
					{
						SchreibeErrorLog(ex);
						return false;
					}
				}

			}

			return false;
		}


		/// <summary>
		/// Each member selects the Win32_NetworkAdapter method of the same name that SetNicState
		/// invokes.
		/// </summary>
		private enum NicState
		{
			Active,
			Inactive,
			Reset
		}

		/// <summary>
		/// Compares indexes as text; if several adapters match, the last one wins, and if none
		/// matches, the method returns without doing anything.
		/// </summary>
		private void SetNicState(int index, NicState state)
		{
			ManagementClass manager = new ManagementClass("Win32_NetworkAdapter");
			ManagementObjectCollection adapters = manager.GetInstances();
			ManagementObject adapter = null;
			foreach (ManagementBaseObject managementBaseObject in adapters)
			{
				var inst = managementBaseObject.GetPropertyValue("Index");
				if (index.ToString().Equals(inst.ToString()))
					adapter = (ManagementObject) managementBaseObject;
			}

			if (adapter == null) return;


			uint ret = 0;
			switch (state)
			{
				case NicState.Active:
					ret = (uint) adapter.InvokeMethod("Enable", null);
					break;
				case NicState.Inactive:
					ret = (uint) adapter.InvokeMethod("Disable", null);
					break;
				case NicState.Reset:
					ret = (uint) adapter.InvokeMethod("Reset", null);
					break;
			}
		}

		/// <summary>
		/// Switches the adapter to DHCP, then disables and re-enables it, pausing 1 s after each
		/// step, so the method takes at least 3 s. The result of ConfigureNicSettings is not
		/// checked.
		/// </summary>
		private void ResetNic(NicInfoContainer nic)
		{
			// Dhcp on selected nic
			nic.DHCP = true;
			ConfigureNicSettings(nic);

			Thread.Sleep(1000);

			// Restart selected nic
			SetNicState(nic.Index, NicState.Inactive);

			Thread.Sleep(1000);

			SetNicState(nic.Index, NicState.Active);

			Thread.Sleep(1000);
		}

		/// <summary>
		/// Needs admin rights, an adapter parameter and a confirmed InitialStartupWindow. The
		/// queued action picks a free address on the default network, sets the adapter to it
		/// statically, then waits until no device remains at the prefix plus "2".
		/// </summary>
		private void DefaultNicIpFunction(object param)
		{
			try
			{
				if (!GetAdmin()) return;

				if (!(param is NicInfoContainer)) return;
				NicInfoContainer tmpNic = (NicInfoContainer) param;

				InitialStartupWindow diag = new InitialStartupWindow();
				var parentWindow = Window.GetWindow(this);
				diag.Left = parentWindow.Left + parentWindow.Width / 2 - diag.Width / 2;
				diag.Top = parentWindow.Top + parentWindow.Height / 2 - diag.Height / 2;
				diag.ShowDialog();

				if (!diag.OK) return;


				SetzeFehler(Strings.makeChanges, MessageType.Info, () =>
				{
					try
					{
						// Find free Ip
						bool ok = false;
						ManagementClass manager = new ManagementClass("Win32_NetworkAdapterConfiguration");

						String freeIp = null;
						// The counter is incremented before use, so candidates run from the prefix
						// plus 3 to the prefix plus 30; reaching 31 throws
						// NetworkInformationException, which is reported as noFreeIP.
						int counter = 2;
						do
						{
							bool used = false;

							++counter;

							if (30 < counter)
								throw new NetworkInformationException();

							freeIp = PCCKonfig.Get.EthernetDefaultNetwork + counter;

							var adapters = manager.GetInstances();
							foreach (ManagementBaseObject adapter in adapters)
							{
								// Check for registered ips
								var ip = adapter["IPAddress"];
								if (ip != null)
								{
									foreach (string str in (string[]) ip)
									{
										if (freeIp.Equals(str))
											used = true;
									}
								}

							}

							// Check for unregistered ips
							if (used) continue;


							Ping pingsender = new Ping();
							string address = freeIp;

							try
							{
								// A candidate counts as taken if it answers within 500 ms; any
								// ping exception counts as free.
								PingReply reply = pingsender.Send(address, 500);
								if (reply.Status == IPStatus.Success)
								{
									continue;
								}
							}
							catch
							{

							}

							ok = true;

						} while (!ok);


						// Configure nic to static default ip
						tmpNic.Static = true;
						tmpNic.IpAdress = freeIp;
						tmpNic.Subnet = "255.255.255.0";


						if (!ConfigureNicSettings(tmpNic))
							SetzeFehler(Strings.changesFailed, MessageType.Error);
						else
						{
							// Check if there are more than 1 ips on the nic
							// If there are more than one, then reset the nic
							var adapters = manager.GetInstances();
							ManagementObject target = null;
							foreach (ManagementBaseObject adapter in adapters)
							{
								var inst = adapter.GetPropertyValue("Index");
								if (tmpNic.Index.ToString().Equals(inst.ToString()))
									target = (ManagementObject) adapter;
							}

							int multiple = 0;
							if (target != null)
							{
								var ip = target["IPAddress"];
								if (ip != null)
								{
									// Counts every address WMI lists on the chosen adapter; more
									// than one leads to a reset, which returns the adapter to
									// DHCP.
									multiple += ((string[]) ip).Count();
								}
							}

							// More than one ip (probebly normal ip and link-local-ip)
							if (1 < multiple)
							{
								SetzeFehler(Strings.nicReset, MessageType.Warning);
								ResetNic(tmpNic);
							}


							// Second confiugration attempt
							tmpNic.Static = true;
							tmpNic.IpAdress = freeIp;
							tmpNic.Subnet = "255.255.255.0";
							if (!ConfigureNicSettings(tmpNic))
							{
								SetzeFehler(Strings.changesFailed, MessageType.Error);
								return;
							}


							Thread.Sleep(3000);

							Dispatcher.Invoke(() =>
							{
								UnplugCableWindow win = new UnplugCableWindow();

								win.Left = parentWindow.Left + parentWindow.Width / 2 - win.Width / 2;
								win.Top = parentWindow.Top + parentWindow.Height / 2 - win.Height / 2;

								win.Show();
							});


							Thread.Sleep(10000);


							bool defaultDeviceFound = false;
							// AllDevices belongs to the UI thread, so the check is done inside
							// Dispatcher.Invoke.
							Dispatcher.Invoke(() => { defaultDeviceFound = AllDevices.Any(x => x.IP.Equals(PCCKonfig.Get.EthernetDefaultNetwork + "2")); });

							while (defaultDeviceFound)
							{
								SetzeFehler(Strings.waitForCurrentData, MessageType.Info);

								// Resetting first discards any signal left by an earlier callback,
								// so each pass waits for a callback that starts after this point.
								_configureEvent.Reset();
								_configureEvent.WaitOne();

								Dispatcher.Invoke(() => { defaultDeviceFound = AllDevices.Any(x => x.IP.Equals(PCCKonfig.Get.EthernetDefaultNetwork + "2")); });
							}


							SetzeFehler(Strings.startupComplete, MessageType.Info);
							SetzeFehler(Strings.lanAvailableNow, MessageType.Info);
						}

						ReadNics();
					}
					catch (NetworkInformationException)
					{
						SetzeFehler(Strings.noFreeIP, MessageType.Warning);
						return;
					}
					catch (Exception ex)
					{
						SchreibeErrorLog(ex);
					}
				});
			}
			catch (Exception ex)
			{
				SchreibeErrorLog(ex);
				SetzeFehler(Strings.unexpectedError, MessageType.Error);

			}
		}

		/// <summary>
		/// Converts the adapter's dotted IP and subnet to packed uint values for the dialog, then
		/// converts them back on OK. Both strings must have four dot-separated decimal parts.
		/// </summary>
		private void ChangeNicIpFunction(object param)
		{
			if (!GetAdmin()) return;

			if (!(param is NicInfoContainer)) return;
			DialogOpen = true;

			NicInfoContainer tmpNic = (NicInfoContainer) param;


			string[] ip = tmpNic.IpAdress.Split('.');
			uint uip = (uint) (int.Parse(ip[0])*256*256*256 + int.Parse(ip[1])*256*256 + int.Parse(ip[2])*256 +
			                   int.Parse(ip[3]));

			string[] sn = tmpNic.Subnet.Split('.');
			uint usn = (uint) (int.Parse(sn[0])*256*256*256 + int.Parse(sn[1])*256*256 + int.Parse(sn[2])*256 +
			                   int.Parse(sn[3]));


			IPInputDialog diag = new IPInputDialog();
			var parentWindow = Window.GetWindow(this);
			diag.Left = parentWindow.Left + parentWindow.Width / 2 - diag.Width / 2;
			diag.Top = parentWindow.Top + parentWindow.Height / 2 - diag.Height / 2;
			diag.tbIP.IP = uip;
			diag.tbSubnet.IP = usn;

			diag.ShowDialog();

			if (diag.OkPressed)
			{
				// Unpacks highest byte first: 3232235530 divided by 2^24 is 192; divided by 2^16
				// it is 49320, and & 255 gives 168; divided by 256 it is 12625920, and & 255 gives
				// 0; & 255 of the value itself gives 10.
				string tIp = (diag.tbIP.IP/256/256/256).ToString();
				string tIp2 = (diag.tbIP.IP/256/256 & 255).ToString();
				string tIp3 = (diag.tbIP.IP/256 & 255).ToString();
				string tIp4 = (diag.tbIP.IP & 255).ToString();
				tmpNic.IpAdress = tIp + "." + tIp2 + "." + tIp3 + "." + tIp4;

				tIp = (diag.tbSubnet.IP/256/256/256).ToString();
				tIp2 = (diag.tbSubnet.IP/256/256 & 255).ToString();
				tIp3 = (diag.tbSubnet.IP/256 & 255).ToString();
				tIp4 = (diag.tbSubnet.IP & 255).ToString();
				tmpNic.Subnet = tIp + "." + tIp2 + "." + tIp3 + "." + tIp4;

				tmpNic.Static = true;

				SetzeFehler(Strings.makeChanges, MessageType.Info, () =>
				{
					// The adapter list is reloaded whether or not the change worked, after a 3 s
					// wait when it did.
					if (!ConfigureNicSettings(tmpNic))
						SetzeFehler(Strings.changesFailed, MessageType.Error);
					else
						Thread.Sleep(3000);
					ReadNics();
				});
			}

			DialogOpen = false;
		}

		private void DhcpNicFunction(object param)
		{
			// Without admin rights, only the adapter list is reloaded, on a background task.
			if(!GetAdmin())
			{
				Task.Factory.StartNew(ReadNics);
				return;
			}

			if (!(param is NicInfoContainer)) return;
			NicInfoContainer tmpNic = (NicInfoContainer) param;

			tmpNic.DHCP = true;

			SetzeFehler(Strings.makeChanges, MessageType.Info, () =>
			{
				try
				{
					if (!ConfigureNicSettings(tmpNic))
						SetzeFehler(Strings.changesFailed, MessageType.Error);
					else
						Thread.Sleep(3000);

					ReadNics();
				}
				catch (Exception ex)
				{
					SchreibeErrorLog(ex);
				}
			});
		}

		private void StaticNicFunction(object param)
		{
			if(!GetAdmin())
			{
				Task.Factory.StartNew(ReadNics);
				return;
			}

			if (!(param is NicInfoContainer)) return;
			NicInfoContainer tmpNic = (NicInfoContainer) param;


			// Static is applied with the address and subnet the container already holds; the list
			// is reloaded only on success, without a pause.
			tmpNic.Static = true;
			SetzeFehler(Strings.makeChanges, MessageType.Info, () =>
			{
				try
				{
					if (!ConfigureNicSettings(tmpNic))
						SetzeFehler(Strings.changesFailed, MessageType.Error);
					else
						ReadNics();
				}
				catch (Exception ex)
				{
					SchreibeErrorLog(ex);
				}
			});
		}


		private void DHCPFunction(object param)
		{
			if (!(param is sCPS)) return;
			sCPS tmpCPS = (sCPS) param;
			SetzeFehler(Strings.makeChanges, MessageType.Info, () =>
			{
				// Sends the device's current IP, name, address and subnet with DHCP turned on;
				// StaticFunction below sends the same values with DHCP turned off.
				SetParameter(new StringBuilder(tmpCPS.IP), new StringBuilder(tmpCPS.m_chServerName), tmpCPS.m_unIPAddress, tmpCPS.m_unSubNet, true);
			});
		}

		private void StaticFunction(object param)
		{
			if (!(param is sCPS)) return;
			sCPS tmpCPS = (sCPS) param;

			SetzeFehler(Strings.makeChanges, MessageType.Info, () =>
			{
				SetParameter(new StringBuilder(tmpCPS.IP), new StringBuilder(tmpCPS.m_chServerName), tmpCPS.m_unIPAddress, tmpCPS.m_unSubNet, false);
			});
		}

		#endregion

		/// <summary>
		/// Releases nothing; the native library is stopped through Unload instead.
		/// </summary>
		public void Dispose() {}
    }
}
