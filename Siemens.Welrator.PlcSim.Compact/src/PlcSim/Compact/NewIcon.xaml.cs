/*
 * Code-behind for a XAML user control; the constructor only loads its markup.
 */
namespace PlcSim.Compact
{
    using System.Windows.Controls;

    public partial class NewIcon : UserControl
    {
        public NewIcon()
        {
            this.InitializeComponent();
        }
    }
}
