using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using ControlCenterInterfaces;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;

namespace QuickAction.Actions
{
    /// <summary>
    ///     Interaction logic for QuickActionScreenshot.xaml
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(IQuickAction))]
    public partial class QuickActionScreenshot : System.Windows.Controls.UserControl, IQuickAction
    {
        #region IQuickAction Interface properties
        public bool IsNeeded
        {
            get { return true; }
            set { }
        }

        public RelayCommand CustomActionCommand { get; set; }

        public bool QuickActionState { get; set; }

        #endregion
        
        public QuickActionScreenshot()
        {
            InitializeComponent();

            QuickActionState = false;
            CustomActionCommand = new RelayCommand(Action, null);
            QuickActionButton.ActionCommand = CustomActionCommand;
        }
        
        public string DisplayName
        {
            get { return "Screenshot"; }
        }

        private void TakeScreenshot()
        {
            // Take the screenshot
            string strpopuptext;
            try
            {
                // The bitmap matches the primary screen's size in pixels, so other monitors are
                // not captured.
                var bmpScreenshot = new Bitmap(Forms.Screen.PrimaryScreen.Bounds.Width,
                    Forms.Screen.PrimaryScreen.Bounds.Height, PixelFormat.Format32bppArgb);

                // The Graphics object draws into bmpScreenshot; CopyFromScreen fills it starting
                // at 0,0.
                var gfxScreenshot = Graphics.FromImage(bmpScreenshot);

                // The copy starts at the primary screen's Bounds.X and Bounds.Y, its position on
                // the desktop, which need not be 0,0.
                gfxScreenshot.CopyFromScreen(Forms.Screen.PrimaryScreen.Bounds.X,
                    Forms.Screen.PrimaryScreen.Bounds.Y,
                    0,
                    0,
                    Forms.Screen.PrimaryScreen.Bounds.Size,
                    Drawing.CopyPixelOperation.SourceCopy);

                // Save the screenshot to the screenshots folder under the user's pictures
                string strfile = DateTime.Now.ToString("yyyyMMddHHmmss");
                // The stamp has one-second resolution, e.g. 20240102030405 gives
                // Screenshot_20240102030405.png; a second capture in the same second reuses the
                // name.
                string strfilename = "Screenshot_" + strfile + ".png";
                string strfilepath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) +
                                     @"\ICC_Screenshots";
                // Creates ICC_Screenshots under Pictures; it does nothing if the folder already
                // exists, so it is safe to call on every capture.
                Directory.CreateDirectory(strfilepath);
                bmpScreenshot.Save(strfilepath + @"\" + strfilename, ImageFormat.Png);
                strpopuptext = "Screenshot saved: " + strfilepath + @"\" + strfilename;
            }
            catch (Exception ex)
            {
                // Any failure (capture, folder or save) gives the same text; the detail goes only
                // to the verbose debug output.
                strpopuptext = "Screenshot failed";
                Common.DebugOut("Screenshot Exception: " + ex, System.Diagnostics.TraceLevel.Verbose);
            }

            // Wait for things to stabilise before showing the popup
            System.Threading.Thread.Sleep(500);

            // Show the results of the screenshot
            Dispatcher.Invoke((System.Action) (() =>
            {
                // This runs on a worker task, so the popup and button must be updated through the
                // Dispatcher. QAEnabled is set back only here, so every path through
                // TakeScreenshot must reach this point.
                popuptext.Text = strpopuptext;
                ScreenshotPopUp.IsOpen = true;

                QuickActionButton.QAEnabled = true;
            }));
        }

        /// <summary>
        /// Returns right away; the capture runs on a pool thread and re-enables the button when it
        /// finishes.
        /// </summary>
        public void Action(object o)
        {
            // Exit this function if the button's action is already in progress
            if (QuickActionButton.ActionState) return;

            // Disable the Quick Action button until the screenshot is done to prevent repeated clicks
            QuickActionButton.QAEnabled = false;

            // Create a Task to handle the screenshot so we don't block up the UI Thread
            Task.Factory.StartNew(TakeScreenshot);
        }

        /// <summary>
        ///     These can throw exceptions during shutdown, don't bother with them
        /// </summary>
        public void Unload()
        {
        }

        /// <summary>
        /// Any mouse-up on the popup dismisses it.
        /// </summary>
        private void ScreenshotPopUp_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            ScreenshotPopUp.IsOpen = false;
        }
    }
}
