using System.Windows;
using System.Windows.Controls;
using ControlCenterInterfaces;

namespace QuickActionCtrl
{
    /// <summary>
    /// Window with the sorted, enabled quick actions of this session side by side.
    /// </summary>
    public partial class QuickActionBar : Window
    {
        public QuickActionBar()
        {
            InitializeComponent();
        }

        public void ReloadQuickActions()
        {
            QuickActionPanel.Children.Clear();
            foreach (IQuickAction quickAction in Session.Instance.SortedQuickActions)
            {
                var element = quickAction as UIElement;
                if (element == null)
                    continue;
                // A control can stand in one panel only.
                var parent = LogicalTreeHelper.GetParent(element) as Panel;
                if (parent != null)
                    parent.Children.Remove(element);
                QuickActionPanel.Children.Add(element);
            }
        }
    }
}
