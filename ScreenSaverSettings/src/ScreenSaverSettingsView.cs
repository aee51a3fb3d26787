/*
 * Provides a WPF settings page, exported through MEF as IControlCenterUserControl, that turns one
 * screensaver file (scrPfad) on or off and edits its brightness, blank-screen, wake-up and
 * monitor-off options kept in a BrightnessCtrl key under HKEY_CURRENT_USER. Two BackgroundWorker
 * loops keep the page in step with the registry: each reads its values, registers a one-shot
 * change notification on its key, then blocks until that key changes or Unload signals its cancel
 * event. SSActive is a dependency property set on the UI thread, and its change callback rewrites
 * the Desktop screensaver values. The four plain properties write their registry value on every
 * set before raising PropertyChanged. Messages go to the host through FehlertextHandlerFunktion,
 * and exceptions go through ErrorLogHandlerFunktion or a local error log.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ScreenSaverSettings.Lan;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using ControlCenterInterfaces;
using System.ComponentModel.Composition;
using System.Windows.Threading;

#endregion

namespace ScreenSaverSettings
{
    /// <summary>
    /// Interaction logic for ScreenSaverSettingsView.xaml
    /// </summary>
    /// 
    [Export(typeof(IControlCenterUserControl))]
    public partial class ScreenSaverSettingsView : UserControl, IControlCenterUserControl, IDisposable, INotifyPropertyChanged
    {

        /// <summary>
        /// Timeout for WaitForMultipleObjects, so each watcher loop blocks until one of its two
        /// events is signaled.
        /// </summary>
        private const int INFINITE = -1;
        /// <summary>
        /// Predefined registry root handle value; the watcher loops cast it to int unchecked and
        /// wrap it in an IntPtr to pass it to RegOpenKey.
        /// </summary>
        private const long HKEY_CURRENT_USER = 0x80000001;
        private const long HKEY_LOCAL_MACHINE = 0x80000002;
        /// <summary>
        /// Notify filter for RegNotifyChangeKeyValue: signal when any value in the watched key or
        /// its subkeys is written.
        /// </summary>
        private const long REG_NOTIFY_CHANGE_LAST_SET = (0x00000004);
        /// <summary>
        /// SystemParametersInfo action codes for the screensaver on/off switch and its timeout;
        /// SPIF_SENDCHANGE broadcasts the change to running windows.
        /// </summary>
        private const int SPI_SETSCREENSAVEACTIVE = 17;
        private const int SPI_SETSCREENSAVETIMEOUT = 15;
        private const int SPIF_SENDCHANGE = 0x0002;

        #region SystemParametersInfo
        /// <summary>
        /// Used only by SetCurrentScreenSaver and SetNoScreenSaver, after they have written the
        /// matching Desktop registry value, so the running session picks up the change.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SystemParametersInfo(int uiAction, int uiParam, IntPtr pvParam, int fWinIni);
        #endregion

        #region Dll Imports
        /// <summary>
        /// Win32 event and registry-notification calls behind the two watcher loops and Unload.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr CreateEvent(IntPtr eventAttributes, bool manualReset, bool initialState, string name);
        [DllImport("advapi32.dll")]
        private static extern IntPtr RegOpenKey(IntPtr key, string subKey, out IntPtr resultSubKey);
        [DllImport("advapi32.dll")]
        private static extern long RegNotifyChangeKeyValue(IntPtr key, bool watchSubTree, int notifyFilter, IntPtr regEvent, bool async);
        [DllImport("kernel32.dll")]
        private static extern long WaitForSingleObject(IntPtr handle, int timeOut);
        [DllImport("kernel32.dll")]
        private static extern int WaitForMultipleObjects(uint nCount, IntPtr[] lpHandles, bool fWaitAll, int dwMilliseconds);
        [DllImport("kernel32.dll")]
        private static extern bool SetEvent(IntPtr hEvent);
        [DllImport("kernel32.dll")]
        private static extern IntPtr CloseHandle(IntPtr handle);
        #endregion

        #region Policies 
        /// <summary>
        /// Bound from the XAML; they are only created when the constructor gets past its early
        /// return.
        /// </summary>
        public RelayCommand OpenScreensaverSettingsCommand { get; set; }
        public RelayCommand BrightnessUpCommand { get; set; }
        public RelayCommand BrightnessDownCommand { get; set; }
        #endregion
        /// <summary>
        /// Builds the commands, loads the XAML and starts both watcher loops, unless the page is
        /// neither forced by the session nor needed.
        /// </summary>
        public ScreenSaverSettingsView()

        {

            // On this early return no events, commands, XAML or workers exist, so the control
            // stays empty.
            if (!ControlCenterInterfaces.Session.Instance.ShowAll && !IsNeeded) return;
            // Set before the workers start, because each DoWork loop exits as soon as it finds
            // isRunning false.
            isRunning = true;


            // Auto-reset, initially unsignaled events that only Unload signals; because they are
            // named, a second CreateEvent with the same name in the same session opens the
            // existing kernel event instead of a new one.
            cancelActiveEvent = CreateEvent(IntPtr.Zero, false, false, "CancelScreenSaverActiveEvent");
            cancelValuesEvent = CreateEvent(IntPtr.Zero, false, false, "CancelScreenSaverValuesEvent");
            // Steps by 10 but stops at 100: from 95 the step is 100 - 95 = 5, giving 100; from 50
            // it gives 60. The predicate is true only below 100, and each assignment goes through
            // the BrightnessValue setter and so into the registry.
            BrightnessUpCommand = new RelayCommand((o) => { BrightnessValue = BrightnessValue + (BrightnessValue > 90 ? 100 - BrightnessValue : 10); }, (o) => BrightnessValue < 100);
            // Steps down by 10 but not below 0: from 7 the step is 7, giving 0; from 50 it gives
            // 40. The predicate is true only above 0.
            BrightnessDownCommand = new RelayCommand((o) => { BrightnessValue = BrightnessValue - (BrightnessValue < 10 ? BrightnessValue : 10); }, (o) => BrightnessValue > 0);
            try
            {
                OpenScreensaverSettingsCommand = new RelayCommand(
                    (o) =>
                    {
                        // Sends an empty tooltip message with an action that waits one second and
                        // then opens the screensaver tab of the Display control panel; whether and
                        // when that action runs is up to the host handler.
                        SetzeFehler("", MessageType.TOOLTIP, () =>
                        {
                            Thread.Sleep(1000);
                            System.Diagnostics.Process.Start("control.exe", " desk.cpl,,1");
                        }
                                );
                    }
                    );

                // Must come before the visibility change below, because the named XAML element
                // TransparentScreensaverSetting is only assigned inside InitializeComponent.
                this.InitializeComponent();
                
                //deactivate for versions newer than win7
                if (Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >1))
                {
                    TransparentScreensaverSetting.Visibility = Visibility.Collapsed;
                }

                // Each key path is set before its worker starts, because DoWork passes it to
                // RegOpenKey on the worker thread.
                activeScreensaverKey = "Control Panel\\Desktop";
                bgwActive.DoWork += new DoWorkEventHandler(bgwActive_DoWork);
                bgwActive.RunWorkerAsync();
                screensaverValuesKey = "Software\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl";
                bgwValues.DoWork += new DoWorkEventHandler(bgwValues_DoWork);
                bgwValues.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // An exception here can leave one or both workers unstarted; it is handed to the
                // host log or the local error log.
                SchreibeErrorLog(ex);
            }
        }



        public string DisplayName
        {
            // Localized name the host shows for this page.
            get { return Lan.Strings.screensaver; }
        }

        /// <summary>
        /// True when the screensaver file exists at scrPfad or in SysWOW64. The setter ignores its
        /// value, so this is always read from disk.
        /// </summary>
        public bool IsNeeded
        {
            get
            {
                FileInfo fileInfo1 = new FileInfo(scrPfad);

                if (fileInfo1.Exists)
                    return true;



                FileInfo fileInfo2 = new FileInfo(@"C:\Windows\SysWOW64\IPCScreenSaver.scr");
                if (fileInfo2.Exists)
                    return true;

                return false;
            }
            // Ignores assignments; the value always comes from the file checks above.
            set { }
        }

        public bool NoGui
        {
            get { return false; }
        }

        /// <summary>
        /// The first worker watches the Desktop key for SSActive; the second watches the
        /// BrightnessCtrl key for the four option properties.
        /// </summary>
        BackgroundWorker bgwActive = new BackgroundWorker();
        BackgroundWorker bgwValues = new BackgroundWorker();
        /// <summary>
        /// Filled in by the constructor and signaled by Unload to end the matching loop's wait.
        /// </summary>
        IntPtr cancelActiveEvent = IntPtr.Zero;
        IntPtr cancelValuesEvent = IntPtr.Zero;

        string activeScreensaverKey;
        string screensaverValuesKey;
        /// <summary>
        /// Short 8.3 form of scrPfad, so a SCRNSAVE.EXE value stored in that form still counts as
        /// this screensaver.
        /// </summary>
        private static readonly string scrPfadAlt = @"C:\Windows\System32\IPCSCR~1.SCR";
        private static readonly string scrPfad = @"C:\Windows\System32\IPCScreenSaver.scr";

        #region IControlCenterUserControl Members

        /// <summary>
		/// Sendet an die ControlCenterView eine Errormeldung, die in der Statusbar angezeigt wird.
		/// </summary>
        /// <param name="fehlertext">Die anzuzeigende Fehlermeldung</param>
        /// <param name="type">Die Art der Meldung, bestimmt Icon und Farbe</param>
        public void SetzeFehler(string fehlertext, MessageType type, Action action = null)
        {
            // With no subscriber the message and any action are dropped. The handler runs on the
            // calling thread, which is a worker thread when the call comes from a registry read in
            // bgwValues_DoWork.
            if (FehlertextHandlerFunktion != null)
                FehlertextHandlerFunktion(fehlertext, type, action);
        }

        public event FehlertextHandler FehlertextHandlerFunktion;

        /// <summary>
        /// Falls back to the local error log when the host has not subscribed.
        /// </summary>
        public void SchreibeErrorLog(Exception exception)
        {
            if (ErrorLogHandlerFunktion != null)
                ErrorLogHandlerFunktion(exception, null);
            else
                Errorlog.WriteException(exception);
        }
        public event ErrorLogHandler ErrorLogHandlerFunktion;


        /// <summary>
        /// Clears isRunning first and only then signals both events, so each woken loop sees false
        /// and exits instead of waiting again.
        /// </summary>
        public void Unload()
        {
            isRunning = false;
            SetEvent(cancelActiveEvent);
            SetEvent(cancelValuesEvent);

        }
        #endregion

        /// <summary>
        /// Each pass sets SSActive from the current Desktop value, then waits for the next change
        /// to that key or for Unload.
        /// </summary>
        private void bgwActive_DoWork(object sender, DoWorkEventArgs e)
        {
            while (isRunning)
            {
                try
                {
                    // Reads SCRNSAVE.EXE up to twice and compares it to both path forms, ignoring
                    // case; a missing value returns null and so counts as not active.
                    if (scrPfad.Equals(ReadCurrentScreenSaver(), StringComparison.InvariantCultureIgnoreCase) || scrPfadAlt.Equals(ReadCurrentScreenSaver(), StringComparison.InvariantCultureIgnoreCase))
                        Dispatcher.Invoke(new Action(() =>
                        {
                            SSActive = true;
                        }));
                    else
                        Dispatcher.Invoke(new Action(() =>
                        {
                            SSActive = false;
                        }));
                }
                catch (Exception)
                {
                }

                IntPtr hKey = IntPtr.Zero; IntPtr regEvent; IntPtr[] events;

                // A fresh unnamed auto-reset event per pass, closed once the wait returns.
                regEvent = CreateEvent(IntPtr.Zero, false, false, null);

                // Opens the Desktop key relative to HKEY_CURRENT_USER, using the unchecked int
                // cast of the root value.
                RegOpenKey(new IntPtr(unchecked((int)HKEY_CURRENT_USER)), activeScreensaverKey, out hKey);

                // A change notification fires only once, so it is registered again on each pass,
                // watching the subtree for written values. The wait returns on the first of the
                // change event or the cancel event, then the per-pass event is closed and the loop
                // checks isRunning.
                RegNotifyChangeKeyValue(hKey, true, (int)REG_NOTIFY_CHANGE_LAST_SET, regEvent, true); events = new IntPtr[] { regEvent, cancelActiveEvent }; WaitForMultipleObjects((uint)events.Length, events, false, INFINITE); CloseHandle(regEvent);
            }

        }

        /// <summary>
        /// Same pattern as bgwActive_DoWork for the BrightnessCtrl key, but the properties are
        /// assigned directly on the worker thread.
        /// </summary>
        private void bgwValues_DoWork(object sender, DoWorkEventArgs e)
        {
            while (isRunning)
            {

                // Brightness is read first because its write path is the only one that creates the
                // BrightnessCtrl key; the other three readers and writers give up when the key is
                // missing. Each setter writes its value back, and this happens before the
                // notification below is registered, so it cannot wake this pass's wait.
                BrightnessValue = ReadBrightnessFromRegsitry();
                BlankScreen = ReadBlankscreenFromRegsitry();
                WakeUpBright = ReadWakeUpBrightFromRegistry();
                MonitorOff = ReadMonitorOffFromRegsitry();

                IntPtr hKey = IntPtr.Zero; IntPtr regEvent; IntPtr[] events;

                regEvent = CreateEvent(IntPtr.Zero, false, false, null);

                RegOpenKey(new IntPtr(unchecked((int)HKEY_CURRENT_USER)), screensaverValuesKey, out hKey);

                // Registered after the reads, so only later writes to the key end the wait.
                RegNotifyChangeKeyValue(hKey, true, (int)REG_NOTIFY_CHANGE_LAST_SET, regEvent, true); 
                events = new IntPtr[] { regEvent, cancelValuesEvent }; 
                WaitForMultipleObjects((uint)events.Length, events, false, INFINITE); 
                CloseHandle(regEvent);
            }
        }


        /// <summary>
        /// Was ist der aktuell eingestellte Screensaver?
        /// </summary>
        /// <returns></returns>
        private static string ReadCurrentScreenSaver()
        {
            // Returns an empty string when the Desktop key is missing, and null when SCRNSAVE.EXE
            // is missing or is not a string.
            RegistryKey hkcu = Registry.CurrentUser;
            RegistryKey ssKey = hkcu.OpenSubKey("Control Panel\\Desktop", true);
            if (ssKey == null)
                return string.Empty;
            Object key = ssKey.GetValue("SCRNSAVE.EXE");
            return key as string;
        }
        /// <summary>
        /// Setze den aktuellen Screensaver.
        /// </summary>
        private static void SetCurrentScreenSaver()
        {
            try
            {
                IntPtr systemParametersInfoResult = IntPtr.Zero;
                RegistryKey hkcu = Registry.CurrentUser;
                RegistryKey ssKey = hkcu.OpenSubKey("Control Panel\\Desktop", true);
                if (ssKey == null)
                    return;

                // Replaces whatever screensaver was selected before.
                ssKey.SetValue("SCRNSAVE.EXE", scrPfad, RegistryValueKind.String);

                Object ss1 = ssKey.GetValue("ScreenSaveTimeOut");
                if (ss1 == null)
                {
                    // The default timeout is written only when none is stored;
                    // SPI_SETSCREENSAVETIMEOUT takes the value in seconds, here 60.
                    ssKey.SetValue("ScreenSaveTimeOut", @"60", RegistryValueKind.String);
                    SystemParametersInfo(SPI_SETSCREENSAVETIMEOUT, 60, systemParametersInfoResult, SPIF_SENDCHANGE);
                }

                Object ss2 = ssKey.GetValue("ScreenSaverIsSecure");
                if (ss2 == null)
                    ssKey.SetValue("ScreenSaverIsSecure", @"0", RegistryValueKind.String);

                Object ss3 = ssKey.GetValue("ScreenSaveActive");
                // Equals against the string "1" is false for anything but that exact string, so a
                // DWORD 1 or any other text is rewritten as the string "1".
                if (ss3 == null || !@"1".Equals(ss3))
                {
                    ssKey.SetValue("ScreenSaveActive", @"1", RegistryValueKind.String);
                    SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 1, systemParametersInfoResult, SPIF_SENDCHANGE);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Deaktiviere den Screensaver.
        /// </summary>
        private static void SetNoScreenSaver()
        {
            RegistryKey hkcu = Registry.CurrentUser;
            RegistryKey ssKey = hkcu.OpenSubKey("Control Panel\\Desktop", true);

            if (ssKey == null)
                return;
            // If SCRNSAVE.EXE is absent, DeleteValue throws, the catch swallows it, and
            // ScreenSaveActive is left as it was.
            try
            {
                // Entferne Referenz auf screensaver
                ssKey.DeleteValue("SCRNSAVE.EXE");

                // Setze screensaver Aktiv auf 0
                Object ssActive = ssKey.GetValue("ScreenSaveActive");
                if (ssActive != null)
                {
                    ssKey.SetValue("ScreenSaveActive", @"0", RegistryValueKind.String);
                    IntPtr systemParametersInfoResult = IntPtr.Zero;
                    SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 0, systemParametersInfoResult, SPIF_SENDCHANGE);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lese aus der Registry den eingestellten Wert für die Backlight.
        /// </summary>
        /// <returns></returns>
        private bool ReadMonitorOffFromRegsitry(bool recall = false)
        {
            try
            {
                RegistryKey hklm = Registry.CurrentUser;
                RegistryKey regKey = hklm.OpenSubKey("SOFTWARE\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl", true);
                if (regKey == null)
                {
                    // The second pass turns a still-missing key into a SecurityException, which
                    // ends up as the no-rights message and false.
                    if (recall)
                        throw new System.Security.SecurityException();
                    return ReadMonitorOffFromRegsitry(true);
                }
                object key = regKey.GetValue("MonitorOff");

                if (key == null)
                {
                    if (recall)
                        throw new Exception();
                    // Writes the default 0 and reads again with recall left false, so a successful
                    // write leads to a normal read.
                    WritMonitorOffToRegsitry(false);

                    return ReadMonitorOffFromRegsitry();

                }

                // Only a DWORD unboxes to int here; a value of another type throws
                // InvalidCastException, which the general catch turns into a message and false.
                return (int)key == 1;
            }
            catch (System.Security.SecurityException)
            {
                SetzeFehler(Strings.no_right_for_reading_from_registry, MessageType.INFORMATION);
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                SetzeFehler(Strings.no_right_for_reading_from_registry, MessageType.INFORMATION);
                return false;
            }
            catch (Exception)
            {
                SetzeFehler(Strings.error_reading_blankscreen, MessageType.INFORMATION);
                return false;
            }
        }

        /// <summary>
        /// Mache einen Schreibzugriff auf die Registry, und stelle den Wert für das Backlight ein.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool WritMonitorOffToRegsitry(bool value)
        {
            // Returns false when the key is missing or access is denied. Other exceptions show
            // their message and still reach the final return true.
            try
            {
                RegistryKey hklm = Registry.CurrentUser;

                RegistryKey ipcKey = hklm.OpenSubKey("SOFTWARE\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl", true);

                if (ipcKey == null)
                {
                    return false;
                }
                // Stored as DWORD 1 or 0, the shape the reader's int cast expects.
                ipcKey.SetValue("MonitorOff", (value ? 1 : 0), RegistryValueKind.DWord);

            }
            catch (System.Security.SecurityException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                return false;
            }
            catch (Exception exc)
            {
                SetzeFehler(exc.Message, MessageType.INFORMATION);
            }
            return true;
        }

        /// <summary>
        /// Same write pattern as WritMonitorOffToRegsitry, for BlankScreen.
        /// </summary>
        private bool WriteBlankScreenToRegistry(bool value)
        {
            try
            {


                RegistryKey hklm = Registry.CurrentUser;

                RegistryKey ipcKey = hklm.OpenSubKey("SOFTWARE\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl", true);

                if (ipcKey == null)
                {
                    return false;
                }
                ipcKey.SetValue("BlankScreen", (value ? 1 : 0), RegistryValueKind.DWord);

            }
            catch (System.Security.SecurityException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                return false;
            }
            catch (Exception exc)
            {
                SetzeFehler(exc.Message, MessageType.INFORMATION);
            }
            return true;
        }

        /// <summary>
        /// Same read-and-default pattern as ReadMonitorOffFromRegsitry, for BlankScreen.
        /// </summary>
        private bool ReadBlankscreenFromRegsitry(bool recall = false)
        {
            try
            {
                RegistryKey hklm = Registry.CurrentUser;
                RegistryKey regKey = hklm.OpenSubKey("SOFTWARE\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl", true);
                if (regKey == null)
                {
                    if (recall)
                        throw new System.Security.SecurityException();
                    return ReadBlankscreenFromRegsitry(true);
                }

                Object key = regKey.GetValue("BlankScreen");

                if (key == null)
                {
                    if (recall)
                        throw new Exception();
                    WriteBlankScreenToRegistry(false);

                    return ReadBlankscreenFromRegsitry();

                }

                return (int)key == 1;

            }
            catch (System.Security.SecurityException)
            {
                SetzeFehler(Strings.no_right_for_reading_from_registry, MessageType.INFORMATION);
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                SetzeFehler(Strings.no_right_for_reading_from_registry, MessageType.INFORMATION);
                return false;
            }
            catch (Exception)
            {
                SetzeFehler(Strings.error_reading_blankscreen, MessageType.INFORMATION);
                return false;
            }

        }

        /// <summary>
        /// Lese aus der Registry den eingestellten Wert für die Backlight.
        /// </summary>
        /// <returns></returns>
        private int ReadBrightnessFromRegsitry(bool recall = false)
        {
            // Returns the stored ScreensaverBrightness, or 50 on any failure after showing a
            // message.
            try
            {
                RegistryKey hklm = Registry.CurrentUser;

                RegistryKey regKey = hklm.OpenSubKey("SOFTWARE\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl", true);
                if (regKey == null)
                {
                    if (recall)
                        throw new System.Security.SecurityException();
                    else
                    {
                        // A missing key is created by writing a brightness of 5; the second read
                        // then returns 5, or turns a still-missing key into a SecurityException.
                        WriteBrightnessToRegistry(5); return ReadBrightnessFromRegsitry(true);
                    }
                }

                Object key = regKey.GetValue("ScreensaverBrightness");

                // Unlike the boolean readers, a missing value is not written back; it ends in the
                // generic message and the fallback 50.
                if (key == null)
                    throw new Exception();


                return (int)key;
            }
            catch (System.Security.SecurityException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                // 50 matches the initial value of _brightnessValue. This path shows the
                // writing-rights message, not the reading one.
                return 50;
            }
            catch (System.UnauthorizedAccessException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                return 50;
            }
            catch (Exception)
            {
                SetzeFehler(Strings.error_reading_brightness, MessageType.INFORMATION);
                return 50;
            }
        }

        /// <summary>
        /// Mache einen Schreibzugriff auf die Registry, und stelle den Wert für das Backlight ein.
        /// </summary>
        /// <param name="brightness"></param>
        /// <returns></returns>
        private bool WriteBrightnessToRegistry(int brightness)
        {
            // The only writer that creates the BrightnessCtrl key when it is missing; CreateSubKey
            // also creates any missing parent keys.
            try
            {
                RegistryKey hklm = Registry.CurrentUser;

                RegistryKey ipcKey = hklm.OpenSubKey("SOFTWARE\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl", true);

                if (ipcKey == null)
                {
                    ipcKey = hklm.CreateSubKey("SOFTWARE\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl");
                    if (ipcKey == null)
                        return false;
                }
                ipcKey.SetValue("ScreensaverBrightness", brightness, RegistryValueKind.DWord);

            }
            catch (System.Security.SecurityException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                return false;
            }
            catch (Exception exc)
            {
                SetzeFehler(exc.Message, MessageType.INFORMATION);
            }
            return true;
        }

        /// <summary>
        /// Same write pattern as WritMonitorOffToRegsitry, for WakeUpBright.
        /// </summary>
        private bool WriteWakeUpBrightToRegistry(bool value)
        {
            try
            {


                RegistryKey hklm = Registry.CurrentUser;

                RegistryKey ipcKey = hklm.OpenSubKey("SOFTWARE\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl", true);

                if (ipcKey == null)
                {
                    return false;
                }
                ipcKey.SetValue("WakeUpBright", (value ? 1 : 0), RegistryValueKind.DWord);

            }
            catch (System.Security.SecurityException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                SetzeFehler(Strings.no_right_for_writing_in_registry, MessageType.INFORMATION);
                return false;
            }
            catch (Exception exc)
            {
                SetzeFehler(exc.Message, MessageType.INFORMATION);
            }
            return true;
        }

        /// <summary>
        /// Same read-and-default pattern as the other boolean readers, for WakeUpBright; its
        /// generic error uses the blank-screen message text.
        /// </summary>
        public bool ReadWakeUpBrightFromRegistry(bool recall = false)
        {
            try
            {
                RegistryKey hklm = Registry.CurrentUser;
                RegistryKey regKey = hklm.OpenSubKey("SOFTWARE\\Siemens\\IpcConfigurationCenter\\BrightnessCtrl", true);
                if (regKey == null)
                {
                    if (recall)
                        throw new System.Security.SecurityException();
                    return ReadWakeUpBrightFromRegistry(true);
                }

                Object key = regKey.GetValue("WakeUpBright");

                if (key == null)
                {
                    if (recall)
                        throw new Exception();
                    WriteWakeUpBrightToRegistry(false);
                    return ReadWakeUpBrightFromRegistry(false);

                }

                return (int)key == 1;

            }
            catch (System.Security.SecurityException)
            {
                SetzeFehler(Strings.no_right_for_reading_from_registry, MessageType.INFORMATION);
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                SetzeFehler(Strings.no_right_for_reading_from_registry, MessageType.INFORMATION);
                return false;
            }
            catch (Exception)
            {
                SetzeFehler(Strings.error_reading_blankscreen, MessageType.INFORMATION);
                return false;
            }

        }

        /// <summary>
        /// Releases nothing; stopping the watcher loops happens in Unload.
        /// </summary>
        public void Dispose()
        {

        }

        #region INotifying

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null name is the usual signal that all properties changed; the four option setters
        /// always pass their own name.
        /// </summary>
        private void OnPropertyChanged(string name = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Unlike the other properties this is a dependency property, so a changed value also runs
        /// SSActiveChanged.
        /// </summary>
        public bool SSActive
        {
            get { return (bool)GetValue(SSActiveProperty); }
            set { SetValue(SSActiveProperty, value); }
        }

        /// <summary>
        /// This runs on the UI thread for every real change of SSActive, whether set by the UI or
        /// by the Desktop watcher, and rewrites the Desktop key to match; another screensaver
        /// that is already selected is left in place.
        /// </summary>
        private static void SSActiveChanged(DependencyObject dp, DependencyPropertyChangedEventArgs args)
        {
            // Only a boxed true turns the screensaver on; any other value takes the else branch.
            if (args.NewValue as bool? == true)
            {
                SetCurrentScreenSaver();
            }
            else
            {
                string current = ReadCurrentScreenSaver();
                // An empty or null SCRNSAVE.EXE also clears the values, so ScreenSaveActive gets
                // reset to 0 even when nothing is selected.
                if (string.IsNullOrEmpty(current) || scrPfad.Equals(current, StringComparison.InvariantCultureIgnoreCase) || scrPfadAlt.Equals(current, StringComparison.InvariantCultureIgnoreCase))
                    SetNoScreenSaver();
            }
        }

        /// <summary>
        /// Each of the four option setters writes the registry first, then the field, then raises
        /// PropertyChanged, whether the value comes from the UI, the commands or the watcher.
        /// </summary>
        public bool MonitorOff
        {
            get { return _monitorOff; }
            set
            {
                WritMonitorOffToRegsitry(value);
                _monitorOff = value;
                OnPropertyChanged("MonitorOff");
            }
        }

        public bool BlankScreen
        {
            get { return _blankscreen; }
            set
            {
                WriteBlankScreenToRegistry(value);
                _blankscreen = value;
                OnPropertyChanged("BlankScreen");
            }
        }

        public bool WakeUpBright
        {
            get { return _wakeUpBright; }
            set
            {
                WriteWakeUpBrightToRegistry(value);
                _wakeUpBright = value;
                OnPropertyChanged("WakeUpBright");
            }
        }

        /// <summary>
        /// No range check here; the 0 to 100 range is kept only by the two brightness commands.
        /// </summary>
        public int BrightnessValue
        {
            get { return _brightnessValue; }
            set
            {
                WriteBrightnessToRegistry(value);
                _brightnessValue = value;
                OnPropertyChanged("BrightnessValue");
            }
        }
        #endregion

        #region fields

        /// <summary>
        /// The <see cref="SSActive" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty SSActiveProperty =
            DependencyProperty.Register("SSActive", typeof(bool),
            typeof(ScreenSaverSettingsView),
            new PropertyMetadata(false, SSActiveChanged));



        /// <summary>
        /// Set by the constructor and cleared by Unload; both watcher loops run only while it is
        /// true.
        /// </summary>
        private bool isRunning;
        private bool _monitorOff;
        private bool _blankscreen;
        private bool _wakeUpBright;
        /// <summary>
        /// Shown until the first registry read, and the same value the brightness reader falls back
        /// to.
        /// </summary>
        private int _brightnessValue = 50;

        #endregion

    }
}
