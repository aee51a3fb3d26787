/*
 * Code-behind that passes the view model to the view and copies the folder chosen in the tree and
 * the rows chosen in the grid into that view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PlcSim.UI.SimTable
{
    /// <summary>
    /// Interaction logic for TiaBrowser.xaml
    /// </summary>
    public partial class TiaBrowser : UserControl
    {
        private readonly TiaBrowserViewModel ViewModel;

        public TiaBrowser(TiaBrowserViewModel viewModel)
        {
            this.ViewModel = viewModel;
            // The view model becomes the binding source before the XAML content is built.
            this.DataContext = viewModel;

            InitializeComponent();
        }

        private void UpdateFolderSelection(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // The cast expects every tree node to be a TiaFolderViewModel; a null NewValue passes
            // through as null.
            TiaFolderViewModel folder = (TiaFolderViewModel) e.NewValue;
            ViewModel.SelectedFolder = folder;
        }

        private void UpdateTableSelection(object sender, SelectionChangedEventArgs e)
        {
            // ToList builds a new list each time, so the reference comparison in the setter always
            // sees a change and raises a notification.
            ViewModel.SelectedTables = BrowsingGrid.SelectedItems.Cast<TiaTableViewModel>().ToList();
        }
    }
}
