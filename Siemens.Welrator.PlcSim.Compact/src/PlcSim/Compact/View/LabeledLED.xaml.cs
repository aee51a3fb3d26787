/*
 * Code-behind for a XAML user control; the constructor only loads its markup.
 */
namespace PlcSim.Compact.View
{
    using System.Windows.Controls;

    public partial class LabeledLed : UserControl
    {
        public LabeledLed()
        {
            this.InitializeComponent();
        }
    }
}
