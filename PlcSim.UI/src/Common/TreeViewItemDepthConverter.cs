/*
 * Counts how many TreeViewItem containers lie above an element in the visual tree. It walks parent
 * by parent and stops at the first TreeView or at the root. The element itself is never counted,
 * so a header element of a top-level item gives 1 and a header element of that item's child gives
 * 2. Only the forward direction is supported.
 */
namespace PlcSim.UI.Common
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// ValueConverter that counts how many <see cref="TreeViewItem"/> ancestors an element has
    /// below its <see cref="TreeView"/>.
    /// </summary>
    public class TreeViewItemDepthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var element = value as DependencyObject;
            // Non-visual input or null gives a depth of 0 rather than an error.
            if (element == null)
            {
                return 0;
            }

            int depth = 0;
            // The walk starts at the parent, so passing a TreeViewItem itself does not count that
            // item.
            DependencyObject current = VisualTreeHelper.GetParent(element);
            // Without a TreeView ancestor, the walk runs to the visual root and counts every item
            // found on the way.
            while (current != null && !(current is TreeView))
            {
                if (current is TreeViewItem)
                {
                    depth++;
                }

                current = VisualTreeHelper.GetParent(current);
            }

            return depth;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
