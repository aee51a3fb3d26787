using System.Windows;

namespace EthernetMonitorView
{
  /// <summary>
  /// Confirms giving a network card the default static address; only OK sets OK.
  /// </summary>
  public partial class InitialStartupWindow : Window
  {
    public bool OK { get; private set; }

    public InitialStartupWindow()
    {
      InitializeComponent();
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      OK = true;
      Close();
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
