/*
 * Code-behind for a user control that only loads its markup.
 */
namespace PlcSim.Compact.View;

using System.Windows.Controls;

public partial class SiemensLogo : UserControl
{
    public SiemensLogo()
    {
        this.InitializeComponent();
    }
}
