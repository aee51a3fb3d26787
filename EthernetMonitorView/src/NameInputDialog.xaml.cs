/*
 * Checks the edited name when OK is pressed and closes only for a valid one. Callers read
 * OkPressed and NewServerName afterwards, and both stay at their defaults after Cancel or closing
 * the window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EthernetMonitorView
{
  /// <summary>
  /// Asks for a new device server name; OK takes a name that is not empty and not used by
  /// another device.
  /// </summary>
  public partial class NameInputDialog : Window
  {
    private readonly string _oldName;
    private readonly IEnumerable<sCPS> _devices;

    public bool OkPressed = false;

    public string NewServerName { get; private set; }

    public NameInputDialog(string oldName, IEnumerable<sCPS> devices)
    {
      InitializeComponent();
      _oldName = oldName;
      _devices = devices;
      tbName.Text = oldName;
      tbName.Focus();
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
      var name = tbName.Text.Trim();
      // Text fields are 32 bytes with a closing NUL, so at most 31 characters fit. A name of only
      // spaces is empty after Trim.
      if (name.Length == 0 || name.Length >= MemoryConversion.TextSize)
      {
        tbError.Text = "Enter a name of 1 to " + (MemoryConversion.TextSize - 1) + " characters.";
        return;
      }
      // Keeping the old name skips the duplicate check. Comparison is ordinal and case-sensitive,
      // so "Lab" and "lab" count as different.
      if (!name.Equals(_oldName) && _devices.Any(d => name.Equals(d.m_chServerName)))
      {
        tbError.Text = "This name is already used.";
        return;
      }
      NewServerName = name;
      OkPressed = true;
      Close();
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
