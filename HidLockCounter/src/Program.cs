/*
 * Waits for global lock and unlock events and, on each lock, shows one overlay window per monitor
 * with either a custom image or the active device name. The overlay hides again when the
 * configured wait time runs out or an unlock is signalled. Main claims a single-instance mutex,
 * attaches to or creates the two named events, starts a task that watches for unlock, and runs the
 * WPF application. A polling worker (bgw2) reads the registry, rebuilds windows when the monitor
 * count changes, names new devices and handles lock signals. A countdown worker (bgw) shares
 * RemainingMilliseconds with that handler. Window and image work goes through the dispatcher
 * captured in Main.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ControlCenterInterfaces;
using Microsoft.Win32;
using Screen = System.Windows.Forms.Screen;

namespace HidLockCounter
{
    class Program
    {
        /// <summary>
        /// Named mutex for single-instance detection; Main tests ownership with a zero-timeout wait
        /// and releases it after app.Run returns.
        /// </summary>
        static Mutex mutex = new Mutex(true, "{C06443A0-8223-4300-B844-EF8A37AD3663}");
        /// <summary>
        /// bgw runs the hide countdown; bgw2 runs the registry and lock polling loop.
        /// </summary>
        static BackgroundWorker bgw = new BackgroundWorker();
        static BackgroundWorker bgw2 = new BackgroundWorker();

        /// <summary>
        /// Manual-reset events, so each waiter resets them after a successful wait; Main replaces
        /// these unnamed placeholders with handles to the global named events.
        /// </summary>
        static EventWaitHandle areLock = new EventWaitHandle(false, EventResetMode.ManualReset);
        static EventWaitHandle areUnlock = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// One MainWindow per screen, rebuilt by LoadWindows and iterated by SetVisible.
        /// </summary>
        static List<MainWindow> windows = new List<MainWindow>();
        /// <summary>
        /// Keys are upper-cased device keys, matching the upper-cased lookup in SetVisible.
        /// </summary>
        static Dictionary<string, BitmapImage> customImages = new Dictionary<string, BitmapImage>();

        /// <summary>
        /// Set by the config-loaded handler and cleared at the end of LoadPics; the polling loop
        /// and SetVisible reload images when it is set.
        /// </summary>
        static bool NewPics = false;

        static Application app;
        static Dispatcher disp;

        /// <summary>
        /// Bindable holder for progress, remaining seconds and active device name, defaulting to 0,
        /// 0 and empty.
        /// </summary>
        public class CounterData : DependencyObject
        {
            public static readonly DependencyProperty CurrentProgressProperty = DependencyProperty.Register("CurrentProgress", typeof(int), typeof(CounterData), new PropertyMetadata(0));
            public static readonly DependencyProperty RemainingSecondsProperty = DependencyProperty.Register("RemainingSeconds", typeof(int), typeof(CounterData), new PropertyMetadata(0));
            public static readonly DependencyProperty CurrentlyActiveProperty = DependencyProperty.Register("CurrentlyActive", typeof(string), typeof(CounterData), new PropertyMetadata(String.Empty));

            public int CurrentProgress
            {
                get { return (int)GetValue(CurrentProgressProperty); }
                set { SetValue(CurrentProgressProperty, value); }
            }
            public int RemainingSeconds
            {
                get { return (int)GetValue(RemainingSecondsProperty); }
                set { SetValue(RemainingSecondsProperty, value); }
            }
            public string CurrentlyActive
            {
                get { return (string)GetValue(CurrentlyActiveProperty); }
                set { SetValue(CurrentlyActiveProperty, value); }
            }

        }

        /// <summary>
        /// Access-right flags for OpenEvent; several members share a value because they apply to
        /// different kernel object types, and only EVENT_ALL_ACCESS is used here.
        /// </summary>
        [Flags]
        public enum SyncObjectAccess : uint
        {
            DELETE = 0x00010000,

            READ_CONTROL = 0x00020000,

            WRITE_DAC = 0x00040000,

            WRITE_OWNER = 0x00080000,

            SYNCHRONIZE = 0x00100000,

            EVENT_ALL_ACCESS = 0x001F0003,

            EVENT_MODIFY_STATE = 0x00000002,

            MUTEX_ALL_ACCESS = 0x001F0001,

            MUTEX_MODIFY_STATE = 0x00000001,

            SEMAPHORE_ALL_ACCESS = 0x001F0003,

            SEMAPHORE_MODIFY_STATE = 0x00000002,

            TIMER_ALL_ACCESS = 0x001F0003,

            TIMER_MODIFY_STATE = 0x00000002,

            TIMER_QUERY_STATE = 0x00000001

        }
        /// <summary>
        /// Returns a zero handle when the named event does not exist or cannot be opened, which
        /// Main uses to decide whether to create it.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true)]
        static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        /// <summary>
        /// Countdown in milliseconds: set to the full wait by the lock handler and decremented by
        /// bgw; CurrentWaitTime keeps the full wait for the current lock.
        /// </summary>
        public static long RemainingMilliseconds { get; set; }
        public static long CurrentWaitTime { get; set; }

        /// <summary>
        /// Returns the folder two levels above the assembly's folder, with a trailing backslash, or
        /// empty if a level is missing; e.g. C:\A\B\C\x.exe gives C:\A\.
        /// </summary>
        public static string GetWorkingDir()
        {
            var assemblyFile = new FileInfo(Assembly.GetAssembly(typeof(CounterData)).Location);
            if (!assemblyFile.Directory.Exists) return String.Empty;
            if (!assemblyFile.Directory.Parent.Exists) return String.Empty;
            if (!assemblyFile.Directory.Parent.Parent.Exists) return String.Empty;
            string wdir = assemblyFile.Directory.Parent.Parent.FullName;
            if (!wdir.EndsWith("\\")) wdir += "\\";
            return wdir;
        }

        /// <summary>
        /// Rebuilds the image cache from config, skipping empty paths, missing files and images
        /// that fail to load (null); callers run it through disp.Invoke so the images belong to the
        /// UI dispatcher.
        /// </summary>
        static void LoadPics()
        {
            customImages.Clear();
            foreach (var keyValuePair in InterlockKonfig.Get.ImagePaths)
            {
                if (String.IsNullOrEmpty(keyValuePair.Value))
                    continue;

                var fi = new FileInfo(keyValuePair.Value);
                if (!fi.Exists)
                {
                    continue;
                }
                var bi = Common.LoadBitmapImage(keyValuePair.Value);
                if (bi == null)
                {
                    continue;
                }

                // Keys differing only in case collapse to one entry, the later one winning.
                customImages[keyValuePair.Key.ToUpper()] = bi;
            }
            NewPics = false;
        }

        [STAThread]
        public static void Main()
        {
            // Delay app start of LockCounter for 30 seconds
            Thread.Sleep(30000);

            // Zero timeout returns false at once when another process owns the mutex, so a second
            // instance exits.
            if (!mutex.WaitOne(TimeSpan.Zero, true))
            {
                return;
            }

            // Attaches to the global lock event if another process already created it; otherwise
            // the else branch creates it.
            var areLockPtr = OpenEvent((uint)SyncObjectAccess.EVENT_ALL_ACCESS, false, @"Global\LockEvent_{499E1FEB-0114-4262-AA14-0A00F7EAC630}");
            if (IntPtr.Zero != areLockPtr)
            {
                areLock.Close();
                GC.ReRegisterForFinalize(areLock);
                areLock.Handle = areLockPtr;
                // Clears any signal left from before this process started, so a stale lock does
                // not show the overlay at once.
                areLock.Reset();
            }
            else
            {
                // Created non-signalled when OpenEvent found no existing event.
                areLock = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\LockEvent_{499E1FEB-0114-4262-AA14-0A00F7EAC630}");
            }

            var areUnlockPtr = OpenEvent((uint)SyncObjectAccess.EVENT_ALL_ACCESS, false, @"Global\UnLockEvent_{76DD7D32-1B26-4C63-B0A7-DD905AF50AAE}");
            if (IntPtr.Zero != areUnlockPtr)
            {
                areUnlock.Close();
                GC.ReRegisterForFinalize(areUnlock);
                areUnlock.Handle = areUnlockPtr;
                areUnlock.Reset();
            }
            else
            {
                areUnlock = new EventWaitHandle(false, EventResetMode.ManualReset, @"Global\UnLockEvent_{76DD7D32-1B26-4C63-B0A7-DD905AF50AAE}");
            }

            // Main-thread dispatcher, used by workers to run LoadPics and LoadWindows on the
            // thread that owns the windows.
            disp = Dispatcher.CurrentDispatcher;

            InterlockKonfig.KonfigLoaded += InterlockKonfig_KonfigLoaded;

            // Polls the unlock event every 100 ms forever; on a signal it resets it and hides all
            // windows.
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    if (!areUnlock.WaitOne(100)) continue;
                    areUnlock.Reset();
                    SetVisible(false);
                }
            });

            // Subtracts the time elapsed since the previous pass about every 100 ms; once
            // RemainingMilliseconds is -500 or lower it hides the windows and ends, so a 5 s wait
            // hides after about 5.5 s and the worker can be restarted on the next lock.
            bgw.DoWork += (sender, e) =>
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();

                while (true)
                {
                    RemainingMilliseconds -= sw.ElapsedMilliseconds;
                    sw.Restart();
                    if (!(-500 < RemainingMilliseconds))
                    {
                        SetVisible(false);
                        return;
                    }

                    Thread.Sleep(100);
                }
            };

            // Created before bgw2 starts; work bgw2 queues with disp.Invoke runs only once app.Run
            // pumps the dispatcher.
            app = new Application();

            bgw2.DoWork += Bgw2_DoWork;
            bgw2.RunWorkerAsync();



            // First window of the application, so it becomes Application.Current.MainWindow, whose
            // DPI transform LoadWindows reads; it stays hidden and minimized.
            Window1 window = new Window1 { Visibility = Visibility.Hidden, WindowState = WindowState.Minimized };
            window.Show();

            // Blocks until the application shuts down; the mutex is released afterwards.
            app.Run();

            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Only flags the reload; images are rebuilt on the next poll or SetVisible call.
        /// </summary>
        private static void InterlockKonfig_KonfigLoaded()
        {
            NewPics = true;
        }


        /// <summary>
        /// Opens the key read-only, creating it if it does not yet exist.
        /// </summary>
        private static RegistryKey GetInterLocKey()
        {
            return Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Siemens\IpcConfigurationCenter\InterLock\") ??
                   Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Siemens\IpcConfigurationCenter\InterLock\");
        }

        /// <summary>
        /// Loads images once, then loops: retries the registry key, rebuilds windows on monitor
        /// changes, reloads flagged images, names new devices, then waits up to 1 s for a lock
        /// signal.
        /// </summary>
        private static void Bgw2_DoWork(object sender, DoWorkEventArgs e)
        {
            var interlockKey = GetInterLocKey();
            disp.Invoke(LoadPics);
            int cWin = 0;

            while (true)
            {
                while (interlockKey == null)
                {
                    interlockKey = GetInterLocKey();

                    System.Threading.Thread.Sleep(100);
                }

                // cWin starts at 0, so the first pass builds the windows; later passes rebuild
                // when the saved position count or the screen count differs from the last screen
                // count.
                if (LockDisplayKonfig.Get.WindowPositions.Count != cWin || Screen.AllScreens.Length != cWin)
                {
                    cWin = Screen.AllScreens.Length;
                    try
                    {
                        disp.Invoke(LoadWindows);
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }
                }

                if (NewPics)
                    disp.Invoke(LoadPics);

                // Each subkey is a device; one without a custom name gets "Touch n", n being one
                // above the highest number after the six-character "Touch " prefix, with
                // non-numeric suffixes ignored. Example: "Touch 1", "Touch 3", "Touch x" give
                // "Touch 4".
                foreach(var sk in interlockKey.GetSubKeyNames())
                {
                        if (!InterlockKonfig.Get.CustomNames.Any(x => x.Key.Equals(sk)))
                        {
                            var si = InterlockKonfig.Get.CustomNames.Where(x => x.Value.StartsWith("Touch "));
                            int i = 1;
                            foreach (var sz in si)
                            {
                                try
                                {
                                    var ni = Convert.ToInt32(sz.Value.Remove(0, 6));
                                    if (ni >= i) 
                                        i = ni + 1;
                                }
                                catch (Exception)
                                {
                                }
                            }
                            InterlockKonfig.Get.CustomNames[sk] = $"Touch {i}";
                            InterlockKonfig.Save();
                            // check if sk is in custom names if it is not add with default name
                        }
                }

                // The 1 s timeout keeps monitor checks and device naming running while no lock
                // arrives.
                if (!areLock.WaitOne(1000))
                    continue;

                // Reset before handling, since the event is manual-reset.
                areLock.Reset();

                // With the display inactive the lock is consumed but nothing is shown.
                if (!LockDisplayKonfig.Get.IsActive)
                    continue;

                int cnt = (interlockKey.GetSubKeyNames() ?? new string[0]).Length;
                // WaitTime is in seconds; 10 becomes 10000 ms.
                long ms = InterlockKonfig.Get.WaitTime * 1000;
                RemainingMilliseconds = ms;
                CurrentWaitTime = ms;

                // A missing registry value becomes an empty string, which then matches only a
                // custom name that is itself empty.
                var deviceName = (interlockKey.GetValue("CurrentlyActiveDevice") ?? "").ToString();
                // The device name is matched against custom names. If two keys carry that same
                // name, the first one is used.
                var kv = InterlockKonfig.Get.CustomNames.FirstOrDefault(x => x.Value.Equals(deviceName));
                // With no matching name FirstOrDefault yields a default pair whose Key is null,
                // and the lock is skipped.
                var key = kv.Key;
                if (key == null)
                    continue;

                // The key selects the custom image; the name is shown when no image exists.
                SetVisible(true, key, deviceName);

                    // A countdown already running picks up the new RemainingMilliseconds, so a
                    // repeated lock extends the display instead of starting a second worker.
                    if (!bgw.IsBusy) bgw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Closes and discards existing windows, then creates one hidden MainWindow per screen,
        /// numbered from 1 to match WindowIndex and the saved positions.
        /// </summary>
        static void LoadWindows()
        {
            foreach (var mainWindow in windows)
            {
                mainWindow.Close();
            }

            windows.Clear();

            var hwndsrc = PresentationSource.FromVisual(Application.Current.MainWindow);
            var matrix = hwndsrc.CompositionTarget.TransformToDevice;

            // Horizontal device scale, e.g. 1.5 at 144 DPI, applied to both axes.
            var dpiFactor = matrix.M11;


            Common.DebugOut($"HidLockCounter: {Screen.AllScreens.Length} Monitors found", System.Diagnostics.TraceLevel.Verbose);
            for (int i = 1; i <= Screen.AllScreens.Length; i++)
            {
                var screen = Screen.AllScreens[i - 1];
                {

                    var resolution = screen.WorkingArea;
                    Common.DebugOut($"Screen {i} with {resolution.Width}x{resolution.Height}", System.Diagnostics.TraceLevel.Verbose);

                    double x;
                    double y;

                    var lmk = LockDisplayKonfig.Get;
                    lmk.GetWindowPosition(i, out x, out y);
                    lmk.UpdateWindowPositions();


                    var win = new MainWindow
                    {
                        Visibility = Visibility.Hidden,
                        WindowIndex = i,
                        Topmost = false
                    };
                    windows.Add(win);

                    win.Show();

                    // The saved x is the window's right edge in device pixels: x 1920, scale 1.5
                    // and Width 200 give Left 1080, the inverse of what MainWindow saves.
                    win.Left = x / dpiFactor - win.Width;
                    win.Top = y / dpiFactor;

                    
                }
            }



        }

        /// <summary>
        /// Runs on each window's dispatcher: hides it, or shows it topmost with the custom image
        /// for the upper-cased device key, or with the device name when no image exists.
        /// </summary>
        static void SetVisible(bool visible, string deviceId = "", string deviceName = "")
        {
            if (NewPics)
                disp.Invoke(LoadPics);

            foreach (var mainWindow in windows)
            {
                try
                {
                    mainWindow.Dispatcher.Invoke(() =>
                    {
                        BitmapImage customImage = null;
                        customImages.TryGetValue(deviceId.ToUpper(), out customImage);


                        mainWindow.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
                        mainWindow.Topmost = visible;
                        if (!visible) return;

                        if (customImage != null)
                        {
                            try
                            {
                                mainWindow.CustomContent.Source = customImage;
                                // An image smaller than the max bounds in both dimensions is shown
                                // at natural size (300x200 within 800x600); otherwise NaN sizes
                                // with Uniform stretch scale it to fit.
                                if (customImage.Height < mainWindow.CustomContent.MaxHeight && customImage.Width < mainWindow.CustomContent.MaxWidth)
                                {
                                    mainWindow.CustomContent.Height = customImage.Height;
                                    mainWindow.CustomContent.Width = customImage.Width;
                                    mainWindow.CustomContent.Stretch = Stretch.None;
                                }
                                else
                                {
                                    mainWindow.CustomContent.Height = double.NaN;
                                    mainWindow.CustomContent.Width = double.NaN;
                                    mainWindow.CustomContent.Stretch = Stretch.Uniform;
                                }
                                mainWindow.DefaultContent.Visibility = Visibility.Hidden;
                                mainWindow.CustomContent.Visibility = Visibility.Visible;
                            }
                            catch (Exception e)
                            {
                                Errorlog.WriteException(e);
                            }

                        }
                        else
                        {
                            mainWindow.CurrentlyActive = deviceName;
                            mainWindow.DefaultContent.Visibility = Visibility.Visible;
                            mainWindow.CustomContent.Visibility = Visibility.Hidden;
                        }
                    });
                }
                catch (Exception e)
                {
                    // A failure on one window is logged to the console and the loop continues with
                    // the others.
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
