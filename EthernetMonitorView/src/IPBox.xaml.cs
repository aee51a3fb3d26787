/*
 * A WPF control for entering an IPv4 address in four octet text boxes. Key handlers accept only
 * digits, keep each octet at 255 or below, and move focus to the next box when an octet is
 * complete or a period is typed. The IP and IPInverted properties convert between the boxes and a
 * 32-bit value, in opposite byte orders. IpAddress builds a System.Net.IPAddress from the inverted
 * value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EthernetMonitorView
{
  /// <summary>
  /// Interaction logic for IPBox.xaml
  /// </summary>
  public partial class IPBox : UserControl
  {
    /// <summary>
    /// Registers an int-typed FontSize with a default of 18, which the FontSize property below
    /// reads and writes.
    /// </summary>
    public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(int), typeof(IPBox),
        new UIPropertyMetadata(18));

    public uint IP
    {
      get
      {
        int o1 = oct1.Text.Length == 0 ? 0 : Convert.ToInt32(oct1.Text);
        int o2 = oct2.Text.Length == 0 ? 0 : Convert.ToInt32(oct2.Text);
        int o3 = oct3.Text.Length == 0 ? 0 : Convert.ToInt32(oct3.Text);
        int o4 = oct4.Text.Length == 0 ? 0 : Convert.ToInt32(oct4.Text);
        // The arithmetic runs in int and wraps past int.MaxValue when the first octet is above
        // 127; in an unchecked context the uint cast keeps the intended bits.
        return (uint)(o1 * 256 * 256 * 256 + o2 * 256 * 256 + o3 * 256 + o4);
      }
      set
      {
        // Integer division shifts the wanted byte down and & 0xff keeps only that byte, because /
        // binds tighter than &.
        oct1.Text = ( value / 256/256/256).ToString();
        oct2.Text = ( value / 256/256 & 0xff ).ToString();
        oct3.Text = ( value / 256 & 0xff).ToString();
        oct4.Text = ( value & 0xff ).ToString();
      }
    }

    public uint IPInverted
    {
      get
      {
        int o1 = oct1.Text.Length == 0 ? 0 : Convert.ToInt32(oct1.Text);
        int o2 = oct2.Text.Length == 0 ? 0 : Convert.ToInt32(oct2.Text);
        int o3 = oct3.Text.Length == 0 ? 0 : Convert.ToInt32(oct3.Text);
        int o4 = oct4.Text.Length == 0 ? 0 : Convert.ToInt32(oct4.Text);
        return (uint)(o4 * 256 * 256 * 256 + o3 * 256 * 256 + o2 * 256 + o1);
      }
      set
      {
        oct4.Text = (value / 256 / 256 / 256).ToString();
        oct3.Text = (value / 256 / 256 & 0xff).ToString();
        oct2.Text = (value / 256 & 0xff).ToString();
        oct1.Text = ( value & 0xff ).ToString();
      }
    }


    public int FontSize
    {
      get
      {
        return (int)GetValue(FontSizeProperty);
      }
      set
      {
        SetValue(FontSizeProperty, value);
      }
    }

    

    public System.Net.IPAddress IpAddress
    {
      get
      {
        // IPAddress(long) takes the first octet from the low byte, which is why the inverted value
        // is passed here.
        return new System.Net.IPAddress(IPInverted);
      }
    }



    public IPBox()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Maps top-row and numeric-pad digit keys to 0-9; every other key gives -1, which the key
    /// handlers treat as not a digit.
    /// </summary>
    private static int GetNumborFromKey(Key k)
    {
      switch (k)
      {
        case Key.D0:
            return 0;
        case Key.D1:
            return 1;
        case Key.D2:
            return 2;
        case Key.D3:
            return 3;
        case Key.D4:
            return 4;
        case Key.D5:
            return 5;
        case Key.D6:
            return 6;
        case Key.D7:
            return 7;
        case Key.D8:
            return 8;
        case Key.D9:
            return 9;

        case Key.NumPad0:
            return 0;
        case Key.NumPad1:
            return 1;
        case Key.NumPad2:
            return 2;
        case Key.NumPad3:
            return 3;
        case Key.NumPad4:
            return 4;
        case Key.NumPad5:
            return 5;
        case Key.NumPad6:
            return 6;
        case Key.NumPad7:
            return 7;
        case Key.NumPad8:
            return 8;
        case Key.NumPad9:
            return 9;

        default:
            return -1;
      }
    }

    private void oct1_KeyDown(object sender, KeyEventArgs e)
    {
      // Return, Backspace and Tab keep their default TextBox behaviour. Every other key is marked
      // handled, so the TextBox never inserts it and only text built below is accepted.
      if ((e.Key!=Key.Return) & (e.Key != Key.Back) & (e.Key != Key.Tab))
      {
        e.Handled = true;
        // A period jumps to the next octet; GetNumborFromKey then returns -1 for it, so nothing
        // else happens.
        if (e.Key == Key.OemPeriod)
          oct2.Focus();

        int digit = GetNumborFromKey(e.Key);
        
        if (-1 == digit)
          return;
        string digits;

        // When the whole text is selected, as after GotFocus, the digit replaces it; otherwise the
        // digit is appended at the end, whatever the caret position.
        if (oct1.SelectedText.Equals(oct1.Text))
          digits = digit.ToString();
        else
          digits = oct1.Text + digit.ToString();
        int octet = Convert.ToInt32(digits);
        // A digit that would push the octet past 255 is dropped, and the box keeps its text.
        if (octet > 255)
          return;
        oct1.Text = digits;
        oct1.SelectionStart = digits.Length;
        // Advances to the next box once the octet has three digits, or at 26 or more, since any
        // further digit would reach at least 260. Typing 2 then 6 moves on, while 25 waits for a
        // third digit.
        if (digits.Length==3 || octet >= 26)
          oct2.Focus();
      }
    }

    private void oct2_KeyDown(object sender, KeyEventArgs e)
    {
      if ((e.Key != Key.Return) & (e.Key != Key.Back) & (e.Key != Key.Tab))
      {
        e.Handled = true;
        if (e.Key == Key.OemPeriod)
          oct3.Focus();
        int digit = GetNumborFromKey(e.Key);
        if (-1 == digit)
          return;
        string digits;

        if (oct2.SelectedText.Equals(oct2.Text))
          digits = digit.ToString();
        else
          digits = oct2.Text + digit.ToString();
        
        int octet = Convert.ToInt32(digits);
        if (octet > 255)
          return;
        oct2.Text = digits;
        oct2.SelectionStart = digits.Length;
        if (digits.Length == 3 || octet >= 26)
          oct3.Focus();
      }

    }

    private void oct3_KeyDown(object sender, KeyEventArgs e)
    {
      if ((e.Key != Key.Return) & (e.Key != Key.Back) & (e.Key != Key.Tab))
      {
        e.Handled = true;
        if (e.Key == Key.OemPeriod)
          oct4.Focus();

        int digit = GetNumborFromKey(e.Key);
        if (-1 == digit)
          return;
        string digits;

        if (oct3.SelectedText.Equals(oct3.Text))
          digits = digit.ToString();
        else
          digits = oct3.Text + digit.ToString();
        
        int octet = Convert.ToInt32(digits);

        if (octet > 255)
          return;
        oct3.Text = digits;
        oct3.SelectionStart = digits.Length;
        if (digits.Length == 3 || octet >= 26)
          oct4.Focus();


      }

    }

    private void oct4_KeyDown(object sender, KeyEventArgs e)
    {
      if ((e.Key != Key.Return) & (e.Key != Key.Back) & (e.Key != Key.Tab))
      {
        e.Handled = true;

        // The last octet has no next box, so a period is simply swallowed.
        if (e.Key == Key.OemPeriod)
          return;

        int digit = GetNumborFromKey(e.Key);
        if (-1 == digit)
          return;
        string digits;

        if (oct4.SelectedText.Equals(oct4.Text))
          digits = digit.ToString();
        else
          digits = oct4.Text + digit.ToString();
        
        int octet = Convert.ToInt32(digits);

        if (octet > 255)
          return;
        oct4.Text = digits;
        oct4.SelectionStart = digits.Length;
      }

    }

    /// <summary>
    /// Any mouse press in the control sends focus to the first octet, where GotFocus selects its
    /// text.
    /// </summary>
    private void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      oct1.Focus();
    }

    /// <summary>
    /// Selects all text of the TextBox that raised the event, so the next digit replaces the octet
    /// instead of being appended.
    /// </summary>
    private void oct1_GotFocus(object sender, RoutedEventArgs e)
    {
      (sender as TextBox).SelectAll();
    }


  }
}
