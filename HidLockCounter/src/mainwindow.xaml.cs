/*
 * Overlay window for one monitor that the user can drag with the left mouse button and that
 * remembers its position. Each location change starts a background worker or restarts its
 * stopwatch, so the position is saved only after the window has stayed still for about a second.
 * It saves the right edge and top in device pixels under its WindowIndex, matching how Program
 * places windows.
 */
using ControlCenterInterfaces;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace HidLockCounter
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Device name displayed when no custom image exists; set by SetVisible.
        /// </summary>
        public static readonly DependencyProperty CurrentlyActiveProperty =
          DependencyProperty.Register("CurrentlyActive", typeof(string), typeof(MainWindow), new PropertyMetadata(String.Empty));
        public string CurrentlyActive
        {
            get { return (string)GetValue(CurrentlyActiveProperty); }
            set { SetValue(CurrentlyActiveProperty, value); }
        }

        /// <summary>
        /// 1-based screen number assigned by LoadWindows and used as the key for the saved
        /// position.
        /// </summary>
        public int WindowIndex { get; set; }
        BackgroundWorker bgw { get; set; }
        Stopwatch sw { get; set; }
        public MainWindow()
        {
            try
            {
                InitializeComponent();

                bgw = new BackgroundWorker();
                bgw.DoWork += Bgw_DoWork;
                sw = new Stopwatch();
            }
            catch (Exception ex)
            {
                Common.DebugOut("Exception in MainWindow of HidLockCounter.exe", System.Diagnostics.TraceLevel.Error);
                Errorlog.WriteException(ex);
            }
        }

        /// <summary>
        /// Sleeps until the stopwatch shows a full second without a restart from
        /// Window_LocationChanged, then reads the DPI scale and position on the UI thread and saves
        /// them.
        /// </summary>
        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            sw.Restart();

            while (sw.ElapsedMilliseconds < 1000) System.Threading.Thread.Sleep(1000);

            sw.Stop();

            // Stays 1 when the DPI lookup fails, for example with no presentation source; that
            // exception is swallowed.
            double dpiFactor = 1;

            Dispatcher.Invoke(new Action(() => {

                try
                {

                    var source = PresentationSource.FromVisual(this);
                    var target = source.CompositionTarget;
                    var matrix = target.TransformToDevice;

                    dpiFactor = matrix.M11;

                }
                catch (Exception)
                {

                }

                }));

            try
            {
                double left = 0;
                double top = 0;

                Dispatcher.Invoke(new Action(() => {

                    // Right edge scaled to device pixels: Left 1080, Width 200, scale 1.5 give
                    // 1920.
                    left = (Left + Width) * dpiFactor;
                    top = Top * dpiFactor;

                }));

                LockDisplayKonfig.Get.SetWindowPosition("the device name is not necessary here", WindowIndex, left, top);
            }
            catch (Exception ex)
            {
                Errorlog.WriteException(ex);
            }
        }

        /// <summary>
        /// DragMove throws when the left button is no longer pressed; exceptions here are ignored.
        /// </summary>
        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == MouseButton.Left)
                    DragMove();
            }
            catch
            {
            }
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Show() makes the window visible, so it is hidden again on load until SetVisible
            // shows it.
            Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Also fires when LoadWindows sets Left and Top, so the initial placement is saved as
        /// well.
        /// </summary>
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                if (bgw.IsBusy)
                    sw.Restart();
                else
                    bgw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Errorlog.WriteException(ex);
            }
        }
    }
}
