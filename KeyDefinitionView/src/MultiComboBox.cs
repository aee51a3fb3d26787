/*
 * A ListBox with multiple selection whose chosen strings are mirrored in SelectedItemsList both
 * ways: a user's selection writes the list, and a new list or new items reselect the matching
 * items. Both directions run under _updating, so one change does not echo back into the other.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace KeyDefinitionView
{
    /// <summary>
    /// A list of strings of which several can be chosen; SelectedItemsList holds the chosen ones
    /// (a new list on every change, so a bound list property sees the change).
    /// </summary>
    public class MultiComboBox : ListBox
    {
        public static readonly DependencyProperty SelectedItemsListProperty =
            DependencyProperty.Register("SelectedItemsList", typeof(List<string>), typeof(MultiComboBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((MultiComboBox)d).SelectFromList()));

        /// <summary>
        /// Set while one direction syncs, since SelectedItems.Clear and Add raise
        /// OnSelectionChanged, and setting the list fires the property callback.
        /// </summary>
        private bool _updating;

        public MultiComboBox()
        {
            SelectionMode = SelectionMode.Multiple;
            MaxHeight = 200;
        }

        public List<string> SelectedItemsList
        {
            get { return (List<string>)GetValue(SelectedItemsListProperty); }
            set { SetValue(SelectedItemsListProperty, value); }
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            SelectFromList();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (_updating)
                return;
            _updating = true;
            // A new list each time, so a two-way binding sees a changed reference.
            SelectedItemsList = SelectedItems.Cast<string>().ToList();
            _updating = false;
        }

        private void SelectFromList()
        {
            if (_updating)
                return;
            _updating = true;
            SelectedItems.Clear();
            if (SelectedItemsList != null)
            {
                // Strings in the list that are not among the items are ignored, and a null list
                // leaves nothing selected.
                foreach (var item in Items.OfType<string>().Where(SelectedItemsList.Contains))
                {
                    SelectedItems.Add(item);
                }
            }
            _updating = false;
        }
    }
}
