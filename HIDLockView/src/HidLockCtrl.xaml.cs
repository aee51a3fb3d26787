using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ControlCenterInterfaces;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.Win32;


namespace HIDLockView
{
    [Export(typeof(IControlCenterUserControl))]
    public class HidLockCtrl : UserControl, IControlCenterUserControl, IDisposable, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector
    {
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public bool NoGui
        {
            get { return false; }
        }

        public bool IsNeeded
        {
            get
            {
                var LGTouch = Common.IsDevicePresent(new[]
                {
                                "USB\\\\VID_03EB&PID_6F01&MI_00",
                                "USB\\\\VID_03EB&PID_2F01&MI_00",
                                "USB\\\\VID_03EB&PID_2F02&MI_00",
                                "USB\\\\VID_03EB&PID_2F03&MI_00",
                                "USB\\\\VID_03EB&PID_2F04&MI_00",
                                "USB\\\\VID_03EB&PID_2F06&MI_00"
                }, 2);
                if(LGTouch)
                {
                    var path = Common.GetWorkingDir("Interlock") + @"HidLock.exe";
                    var pathCounter = Common.GetWorkingDir("Interlock") + @"HidLockCounter.exe";
                    RegistryKey regkey = null;

                    string registryValue;
                    try
                    {
                        regkey = Common.GetRunKey(true, false);
                        registryValue = regkey.GetValueNames().FirstOrDefault(x => x.Equals("HidLock"));
                        if(registryValue != null)
                        {
                            return LGTouch;
                        }
                    }
                    catch(Exception)
                    {
                        // ignored
                    }
                    try
                    {
                        regkey = Common.GetRunKey(false, true);
                        registryValue = regkey.GetValueNames().FirstOrDefault(x => x.Equals("HidLock"));
                        if(registryValue != null)
                        {
                            return LGTouch;
                        }
                    }
                    catch(Exception)
                    {
                        // ignored
                    }
                    regkey.SetValue("HidLock", path);
                    regkey.SetValue("HidLockCounter", pathCounter);
                }
                return LGTouch;
            }
            set { }
        }

        public string DisplayName
        {
            get { return Lan.Strings.Interlock; }
        }

        public event FehlertextHandler FehlertextHandlerFunktion;

        public event ErrorLogHandler ErrorLogHandlerFunktion;

        public static readonly DependencyProperty WaitTimeProperty = DependencyProperty.Register("WaitTime", typeof(int), typeof(HidLockCtrl), new PropertyMetadata(InterlockKonfig.Get.WaitTime));

        public int WaitTime
        {
            get { return (int)GetValue(WaitTimeProperty); }
            set { SetValue(WaitTimeProperty, value); }
        }

        public bool LockActive
        {
            get { return InterlockKonfig.Get.LockConfig != 0; }
            set
            {
                InterlockKonfig.Get.LockConfig = value ? 1 : 0;
                InterlockKonfig.Save();
                if(_instance == null)
                {
                    return;
                }
                DisplayLockActive = value;
                _instance.SetzeFehler("", MessageType.Information, () => {
                    _instance.SetLockConfig(InterlockKonfig.Get.LockConfig);
                    _instance.SetzeFehler("", MessageType.Information, () => {
                        Thread.Sleep(3000);
                    });
                    OnPropertyChanged("DisplayLockAvailable");
                });
            }
        }

        public static readonly DependencyProperty ShowLockProperty = DependencyProperty.Register("DisplayLockActive", typeof(bool), typeof(HidLockCtrl), new PropertyMetadata(false, (o, args) => {
            if(_instance == null)
            {
                return;
            }
            var processPath = $"{Common.GetWorkingDir("Interlock")}HidLockCounter.exe";

            if((bool)args.NewValue && !Process.GetProcessesByName("HidLockCounter").Any())
            {
                try
                {
                    Process.Start(processPath);
                }
                catch(Exception ex) when (ex is FileNotFoundException || ex is Win32Exception)
                {
                    _instance.SetzeFehler("File not found. Please check installation.", MessageType.Error);
                    _instance.DisplayLockActive = false;
                }
            }
            LockDisplayKonfig.Get.IsActive = (bool)args.NewValue;
            LockDisplayKonfig.Save();
        }));

        public bool DisplayLockActive
        {
            get { return (bool)GetValue(ShowLockProperty); }
            set { SetValue(ShowLockProperty, value); }
        }

        private bool _displayLockAvailable;

        public bool DisplayLockAvailable
        {
            get { return _displayLockAvailable && LockActive; }
            set
            {
                _displayLockAvailable = value;
                OnPropertyChanged("DisplayLockAvailable");
            }
        }

        public static readonly DependencyProperty ActiveDeviceProperty = DependencyProperty.Register("ActiveDevice", typeof(string), typeof(HidLockCtrl), new PropertyMetadata(string.Empty));

        public string ActiveDevice
        {
            get { return (string)GetValue(ActiveDeviceProperty); }
            set { SetValue(ActiveDeviceProperty, value); }
        }

        public ObservableCollection<ApiTouchDevice> AllDevices { get; set; }

        public void SetzeFehler(string fehlertext, MessageType type, Action action = null)
        {
            if(FehlertextHandlerFunktion != null)
            {
                FehlertextHandlerFunktion(fehlertext, type, action);
            }
        }

        public void SchreibeErrorLog(Exception exception)
        {
            if(ErrorLogHandlerFunktion != null)
            {
                ErrorLogHandlerFunktion(exception, null);
            }
            else
            {
                Errorlog.WriteException(exception);
            }
        }

        private bool threadRunning;
        private static HidLockCtrl _instance = null;

        private bool _contentLoaded;

        public void Unload()
        {
            threadRunning = false;
        }

        public RelayCommand ResetValuesCommand { get; set; }

        private void ResetValuesFunction(object obj)
        {
            InterlockKonfig.Get.CustomNames.Clear();
            InterlockKonfig.Get.ImagePaths.Clear();
            AllDevices.Clear();
            LockDisplayKonfig.Get.WindowPositions.Clear();
            LockDisplayKonfig.Save();
        }

        public HidLockCtrl()
        {
            if(!Session.Instance.ShowAll && !IsNeeded)
            {
                return;
            }
            try
            {
                ResetValuesCommand = new RelayCommand(ResetValuesFunction, null);
                DisplayLockActive = LockDisplayKonfig.Get.IsActive;

                var lockCounterExe = new FileInfo(Common.GetWorkingDir("Interlock") + "HidLockCounter.exe");

                DisplayLockAvailable = lockCounterExe.Exists;
                if(DisplayLockActive && !Process.GetProcessesByName("HidLockCounter").Any() && DisplayLockAvailable)
                {// start counter window in case it was active at last session
                    Process.Start(lockCounterExe.FullName);
                }
                AllDevices = new ObservableCollection<ApiTouchDevice>();
                InitializeComponent();

                threadRunning = true;
                Task.Factory.StartNew(() => {
                    var interlockKey = Common.GetAppRegistryKey(true, false, "InterLock");
                    while(threadRunning)
                    {
                        Thread.Sleep(1000);
                        try
                        {
                            Dispatcher.Invoke(() => {
                                ActiveDevice = Convert.ToString(interlockKey.GetValue("CurrentlyActiveDevice"));
                            });

                            var subKeyNames = interlockKey.GetSubKeyNames();
                            foreach(var subKeyName in subKeyNames)
                            {
                                if(!AllDevices.Any(x => x.DeviceID.Equals(subKeyName)))
                                {
                                    Dispatcher.Invoke(() => {
                                        var device = new ApiTouchDevice(subKeyName);
                                        if(string.IsNullOrEmpty(device.FriendlyName))
                                        {
                                            var geratIndizes = InterlockKonfig.Get.CustomNames.Where(x => x.Value.StartsWith("Touch "));
                                            var newIndex = 1;
                                            foreach(var obj in geratIndizes)
                                            {
                                                try
                                                {
                                                    int geratIndex = Convert.ToInt32(obj.Value.Remove(0, 6));
                                                    if(geratIndex >= newIndex)
                                                    {
                                                        newIndex = geratIndex + 1;
                                                    }
                                                }
                                                catch(Exception)
                                                {
                                                    // ignored
                                                }
                                            }
                                            device.FriendlyName = "Touch " + newIndex;
                                        }

                                        AllDevices.Add(device);
                                    });
                                }
                            }
                            foreach(var device in AllDevices.ToList())
                            {
                                if(interlockKey.OpenSubKey(device.DeviceID) == null)
                                {
                                    Dispatcher.Invoke(() => {
                                        AllDevices.Remove(device);
                                    });
                                }

                                Dispatcher.Invoke(() => {
                                    device.IsActiveNow = device.DeviceID.Equals(ActiveDevice) || device.FriendlyName.Equals(ActiveDevice);
                                });
                            }
                        }
                        catch(Exception ex)
                        {
                            Common.DebugOut("Active device Thread in HidLockView", TraceLevel.Error);
                            Errorlog.WriteException(ex);
                        }
                    }
                });
            }
            catch(Exception e)
            {
                Common.DebugOut("HidLockView Constructor", TraceLevel.Error);
                SchreibeErrorLog(e);
            }
            _instance = this;
        }

        private void SetLockConfig(int value)
        {
            var active = false;
            Dispatcher.Invoke(() => {
                active = LockActive;
            });

            WritePipe(2, active ? 63 : 0);
        }

        private Task _waitTimeWrite = Task.FromResult(0);

        private void SetWaittime(int time)
        {
            WritePipe(1, time * 1000);
        }

        private byte[] getBytes(ConfigData str)
        {
            var size = Marshal.SizeOf(str);
            var arr = new byte[size];

            var ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(str, ptr, true);
            Marshal.Copy(ptr, arr, 0, size);
            Marshal.FreeHGlobal(ptr);
            return arr;
        }

        private void WritePipe(byte type, int value)
        {
            var pipe = NativeMethod.CreateFile("\\\\.\\pipe\\ConfigPipe" + "_{43A3EAFB-D37E-4416-8745-288284BD722D}",
                FileDesiredAccess.GENERIC_WRITE, FileShareMode.None, null, FileCreationDisposition.OPEN_EXISTING, 0, IntPtr.Zero);

            for(var i = 0; i < 10; i++)
            {
                if(pipe.IsInvalid == false)
                {
                    break;
                }
                if(9 == i)
                {
                    if(FehlertextHandlerFunktion != null)
                    {
                        FehlertextHandlerFunktion("Error while connecting to HidLock.exe. Make sure the program is running.", MessageType.Error, null);
                    }
                    return;
                }
                if(Process.GetProcessesByName("HidLock").Length == 0)
                {
                    var hidLockExe = new FileInfo(Common.GetWorkingDir("InterLock") + @"HidLock.exe");
                    if(!hidLockExe.Exists)
                    {
                        if(FehlertextHandlerFunktion != null)
                        {
                            FehlertextHandlerFunktion("HidLock.exe not found. Please repair installation.", MessageType.Error, null);
                        }
                        return;
                    }
                    try
                    {
                        Process.Start(hidLockExe.FullName);
                    }
                    catch(Exception e)
                    {
                        SchreibeErrorLog(e);
                    }
                    Thread.Sleep(1000);
                }
                Thread.Sleep(100);
                pipe = NativeMethod.CreateFile("\\\\.\\pipe\\ConfigPipe" + "_{43A3EAFB-D37E-4416-8745-288284BD722D}",
                    FileDesiredAccess.GENERIC_WRITE, FileShareMode.None, null, FileCreationDisposition.OPEN_EXISTING, 0, IntPtr.Zero);
            }

            var byteArray = getBytes(new ConfigData {
                cfgType = type,
                value = value
            });

            int numberOfBytesWritten;
            NativeMethod.WriteFile(pipe, byteArray, 8, out numberOfBytesWritten, IntPtr.Zero);
            pipe.Close();

            if(2 == type && value != 0)
            {
                foreach(var process in Process.GetProcessesByName("HidLock"))
                {
                    process.Kill();
                }
                Thread.Sleep(500);
                Process.Start(Common.GetWorkingDir("InterLock") + @"HidLock.exe", "StartNonDelayed");
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = (TextBox)sender;

            var str = tb.Text;
            int time;
            if(!Int32.TryParse(str, out time))
            {
                return;
            }
            if(time == 0)
            {
                time = 1;
            }
            if(300 < time)
            {
                time = 300;
            }

            // One write after the other, so the helper program ends with the last value typed.
            _waitTimeWrite = _waitTimeWrite.ContinueWith(t => SetWaittime(time), TaskScheduler.Default);

            InterlockKonfig.Get.WaitTime = time;
            InterlockKonfig.Save();
        }

        private void UIElement_OnKeyDown(object sender, KeyEventArgs e)
        {
            var box = (TextBox)sender;
            var expression = box.GetBindingExpression(TextBox.TextProperty);
            box.Tag = string.Empty;

            if(expression == null)
            {
                return;
            }

            if(e.Key != Key.Return)
            {
                return;
            }

            if(expression.ValidationError != null)
            {
                box.Tag = expression.ValidationError.ErrorContent;
            }
        }

        public void Dispose()
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated Code Part")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/HIDLockView;component/hidlockctrl.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\HidLockCtrl.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Generated Code Part")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 15 "..\..\..\HidLockCtrl.xaml"
            ((System.Windows.Controls.TextBox)(target)).TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.TextBox_TextChanged);
            
            #line default
            #line hidden
            
            #line 15 "..\..\..\HidLockCtrl.xaml"
            ((System.Windows.Controls.TextBox)(target)).KeyDown += new System.Windows.Input.KeyEventHandler(this.UIElement_OnKeyDown);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}
