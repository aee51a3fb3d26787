using System.Windows;

namespace HidLockCounter
{
    /// <summary>
    /// Hidden first window of the program: it becomes Application.MainWindow, the window whose
    /// screen DPI the notice windows are placed by.
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
        }
    }
}
