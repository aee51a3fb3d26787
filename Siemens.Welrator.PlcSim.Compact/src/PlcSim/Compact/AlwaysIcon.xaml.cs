using System.Windows;
using System.Windows.Controls;

namespace PlcSim.Compact
{
    /// <summary>
    /// Interaction logic for AlwaysIcon.xaml
    /// </summary>
    public partial class AlwaysIcon : UserControl
    {
        /// <summary>
        /// The XAML declares no content, so this control shows nothing.
        /// </summary>
        public AlwaysIcon()
        {
            InitializeComponent();
        }
    }
}
