using System.Windows;

namespace EthernetMonitorView
{
  /// <summary>
  /// Shown once, when the router with auto connect is found for the first time.
  /// </summary>
  public partial class ShutdownWindow : Window
  {
    public ShutdownWindow()
    {
      InitializeComponent();
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
