/*
 * A window whose OK and Cancel buttons both close it, with OkPressed recording whether OK was
 * used. Its subnet IPBox is moved later in the tab order.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace EthernetMonitorView
{
  /// <summary>
  /// Interaction logic for IPInputDialog.xaml
  /// </summary>
  public partial class IPInputDialog : Window
  {
    public bool OkPressed = false;

    public IPInputDialog()
    {
      InitializeComponent();
      // Each octet's TabIndex rises by 4, so tabbing reaches the subnet fields after fields with
      // lower indices.
      this.tbSubnet.oct1.TabIndex += 4;
      this.tbSubnet.oct2.TabIndex += 4;
      this.tbSubnet.oct3.TabIndex += 4;
      this.tbSubnet.oct4.TabIndex += 4;
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      this.OkPressed = true;
      this.Close();
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }


  }
}
