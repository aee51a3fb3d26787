// Stand-in for the MahApps.Metro WPF window styles (not served here): the plain WPF base classes under MahApps' names.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }

    public class MetroAnimatedSingleRowTabControl : TabControl
    {
    }

    public class TransitioningContentControl : ContentControl
    {
    }
}
