/*
 * Small LED row made of a 16x16 lamp picture beside a caption, colored from a LedViewModel. The
 * lamp bitmap is drawn once during construction, and again on every view model property change
 * once the window handle exists.
 */
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.Common.UI;
using Siemens.Welrator.PlcSim.Common.Util;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UserControl = Siemens.Automation.UI.Controls.UserControl;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{

    public class OperatorPanelLed
        : UserControl
    {
        private readonly LedViewModel ViewModel;
        private readonly Siemens.Automation.UI.Controls.Label Label = new Siemens.Automation.UI.Controls.Label();
        private readonly PictureBox Lamp = new PictureBox();

        public OperatorPanelLed(LedViewModel viewModel)
        {
            ViewModel = viewModel;
            HandleCreated += OnHandleCreated;

            InitializeComponent();
        }

        /// <summary>
        /// Subscribing only after the handle is created means BeginInvoke in OnColorChanged always
        /// has a handle to post to. The direct call then draws whatever color is current at that
        /// moment.
        /// </summary>
        private void OnHandleCreated(object sender, System.EventArgs e)
        {
            ViewModel.PropertyChanged += OnColorChanged;
            OnColorChanged(null, null);
        }
        public override System.Drawing.Font Font
        {
            get { return Label.Font; }
            set { Label.Font = value; }
        }

        private void OnColorChanged(object sender, PropertyChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.Action(RedrawPictureBox));
                return;
            }
            RedrawPictureBox();

        }

        private void RedrawPictureBox()
        {
            Lamp.Image = CreateBmpImage();
        }

        private Image CreateBmpImage()
        {
            // Draws a 16x16 white square and fills the inner 14x14 area from (1,1) with the LED
            // color, leaving a one-pixel white frame.
            var bmp = new Bitmap(16, 16);
            using (var gra = Graphics.FromImage(bmp))
            {
                gra.FillRectangle(Brushes.White, 0, 0, 16, 16);
                var color = new SolidBrush(ViewModel.CurrentColor.Color.AsDrawingColor());
                gra.FillRectangle(color, 1, 1, 14, 14);
                return bmp;
            }
        }

        /// <summary>
        /// The label starts 22 pixels from the left, just past the 16-pixel lamp, so the control is
        /// 22 + 80 = 102 by 16 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            var labelOffset = 22;
            var labelWidth = 80;

            Size = new Size(labelOffset + labelWidth, 16);

            Lamp.Size = new Size(16, 16);
            Lamp.TabIndex = 2;
            Lamp.TabStop = false;

            // 
            // Label
            // 
            Label.AutoSize = true;
            Label.Size = new Size(labelWidth, 16);
            Label.Location = new Point(labelOffset, 0);
            Label.Text = ViewModel.Label;
            RedrawPictureBox();

            Controls.Add(Label);
            Controls.Add(Lamp);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
