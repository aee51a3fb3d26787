/*
 * Code-behind for a button control that shows a text and a parameter, colours its text by enabled
 * state and ActionState, and can run a background countdown after being disabled. Setting
 * QAEnabled to false starts the countdown when DisableTimeout is positive; setting it to true ends
 * any running countdown early.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControlCenterInterfaces
{
    /// <summary>
    ///     Interaction logic for QuickActionButton.xaml
    /// </summary>
    public partial class QuickActionButton : UserControl
    {
        public static readonly DependencyProperty ActionStateProperty = DependencyProperty.Register("ActionState", typeof(bool), typeof(QuickActionButton));
        public static readonly DependencyProperty ActionCommandProperty = DependencyProperty.Register("ActionCommand", typeof(RelayCommand), typeof(QuickActionButton));
        private int TimoutCounter;

        public QuickActionButton()
        {
            InitializeComponent();
            QAText.Text = "";
            QAParameter.Text = "";
        }

        public bool ActionState
        {
            get { return (bool)GetValue(ActionStateProperty); }
            set
            {
                // Only assignments through this property recolour the text, because bindings write
                // the dependency property with SetValue and skip this setter. When enabled the
                // text is orange for true and black for false; when disabled it is gray.
                SetValue(ActionStateProperty, value);
                if (IsEnabled)
                    QAText.Foreground = value
                        ? (Brush)new BrushConverter().ConvertFrom("#FFF0A30A")
                        : Brushes.Black;
                else
                    QAText.Foreground = Brushes.Gray;
            }
        }

        public RelayCommand ActionCommand
        {
            get { return (RelayCommand)GetValue(ActionCommandProperty); }
            set { SetValue(ActionCommandProperty, value); }
        }

        public int DisableTimeout { get; set; }

        private void TimeoutThread()
        {
            // The count is in half-second steps, so DisableTimeout 5 gives 10 steps.
            // setQAButton(true) sets the counter to -1, which stops the loop, and the non-zero
            // value then skips the debug line.
            TimoutCounter = DisableTimeout * 2;
            for (; TimoutCounter > 0; TimoutCounter--)
            {
                Thread.Sleep(500);
            }
            if (TimoutCounter != 0)
                return;
            Common.DebugOut("Quick Action Timeout");
        }

        private void setQAButton(bool state)
        {
            IsEnabled = state;
            if (state)
                TimoutCounter = -1;
            else if (DisableTimeout > 0)
                Task.Factory.StartNew(TimeoutThread);
            // IsEnabled is set first so that this reset colours the text for the new state.
            ActionState = false;
        }

        public bool QAEnabled
        {
            get { return IsEnabled; }
            set { setQAButton(value); }
        }

        public string ButtonText
        {
            get { return QAText.Text; }
            set { QAText.Text = value; }
        }

        public string ButtonParameter
        {
            get { return QAParameter.Text; }
            set { QAParameter.Text = value; }
        }
    }
}
