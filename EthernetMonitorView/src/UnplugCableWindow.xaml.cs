using System.Windows;

namespace EthernetMonitorView
{
  /// <summary>
  /// Shown after the network card got its default address, while the device server is waited for.
  /// </summary>
  public partial class UnplugCableWindow : Window
  {
    public UnplugCableWindow()
    {
      InitializeComponent();
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
