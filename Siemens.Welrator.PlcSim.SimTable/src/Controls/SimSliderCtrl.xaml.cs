using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Siemens.Welrator.PlcSim.SimTable.Views;

namespace Siemens.Welrator.PlcSim.SimTable.Controls
{
    public partial class SimSliderCtrl : INotifyPropertyChanged
    {
        /// <summary>
        /// A Windows Forms timer ticks on the thread that runs the message loop, so the value it
        /// reports during a drag is read on the UI thread.
        /// </summary>
        private readonly System.Windows.Forms.Timer DragUpdateTimer;
        private double _SliderPos;
        private double _UserEnteredValue;
        public bool IsDragging;

        /// <summary>
        /// Constructor
        /// </summary>
        public SimSliderCtrl()
        {
            InitializeComponent();

            Background = new SolidColorBrush(Color.FromRgb(195, 195, 195));

            // While dragging, the value is reported at most every 100 ms rather than on every
            // mouse move.
            DragUpdateTimer = new System.Windows.Forms.Timer() { Interval = 100 };
            DragUpdateTimer.Tick += new EventHandler(OnDragTimerTick);
         }

        /// <summary>
        /// enable/disable slider
        /// </summary>
        public bool Enabled
        {
            get => Slider.IsEnabled;
            set => Slider.IsEnabled = value;
        }

        /// <summary>
        /// CurrentValue of slider, i.e. it contains the not yet confirmed value if changed via drag
        /// </summary>
        public double SliderPosition
        {
            // PropertyChanged is raised on every set, even when the value is unchanged.
            get => _SliderPos;
            set
            {
                _SliderPos = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SliderPosition"));
            }
        }

        /// <summary>
        /// Minimum of the slider
        /// </summary>
        public double Minimum
        {
            get => Slider.Minimum;
            set => Slider.Minimum = value;
        }

        /// <summary>
        /// Maximum of the slider
        /// </summary>
        public double Maximum
        {
            get => Slider.Maximum;
            set => Slider.Maximum = value;
        }

        /// <summary>
        /// value of slider. it is only set after user has done a confirmation, e.g. via tab-key
        /// </summary>
        public double UserEnteredValue
        {
            get => _UserEnteredValue;
            private set
            {
                // UserChangedValue fires only on a real change. The timer's repeated reads of the
                // same position raise nothing.
                if (_UserEnteredValue != value)
                {
                    _UserEnteredValue = value;
                    UserChangedValue?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Must be there when PropertyChanged is used
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// this is public event triggered after user has entered an value. it is only set after user has done a confirmation, e.g. via tab-key
        /// </summary>
        public event EventHandler UserChangedValue;

        private void Slider_KeyDown(object sender, KeyEventArgs e)
        {
            // Mark key events as handled here due to binding. Otherwise popup menu does not work if slider has focus
            e.Handled = true;
        }

        private void Slider_OnDragStarted(object sender, DragStartedEventArgs e)
        {
            IsDragging = true;
            DragUpdateTimer.Start();
        }

        /// <summary>
        /// The timer stops first so no tick follows the final value. IsDragging is cleared only
        /// afterwards, so handlers of this last event still see true.
        /// </summary>
        private void Slider_OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            DragUpdateTimer.Stop();
            UserEnteredValue = Slider.Value;
            IsDragging = false;
        }

        private void OnDragTimerTick(object sender, EventArgs e)
        {
            UserEnteredValue = Slider.Value;
        }
    }
}
