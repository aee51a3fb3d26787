/*
 * Backs the table browser. It holds the root folder trees, the chosen folder and the tables chosen
 * in the grid. Choosing a folder recomputes Tables and clears SelectedTables, so the grid never
 * keeps rows from an earlier folder. A designer-only subclass fills in two sample projects.
 * TiaTableViewModel wraps a model Table and gives it a display name and an icon for its kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using PlcSim.Pribevex.Model;
using PlcSim.UI.Common;
using Folder = PlcSim.Pribevex.Model.Folder;
using FolderType = PlcSim.Pribevex.Model.FolderType;

namespace PlcSim.UI.SimTable
{
    public class TiaBrowserViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Root nodes of the folder tree, one per project; the designer subclass adds to it, and no
        /// other shown code does.
        /// </summary>
        public ObservableCollection<TiaFolderViewModel> ImportSources { get; } =
            new ObservableCollection<TiaFolderViewModel>();

        #region SelectedNode
        private TiaFolderViewModel selectedFolder;

        public TiaFolderViewModel SelectedFolder
        {
            get => selectedFolder;
            set
            {
                // TiaFolderViewModel does not override Equals, so this compares references.
                if (Equals(selectedFolder, value))
                {
                    return;
                }

                selectedFolder = value;

                // Tables is raised before SelectedTables is cleared and before SelectedFolder is
                // raised, so listeners of SelectedFolder already see the new tables and an empty
                // selection.
                OnPropertyChanged(nameof(Tables));
                OnSelectedFolderChanged();
                OnPropertyChanged(nameof(SelectedFolder));
            }
        }
        #endregion

        #region Tables
        /// <summary>
        /// Recomputed on every read from the folder's flattened AllTables. It is null when no
        /// folder is chosen and empty for a Project folder. For example, the designer's "Watch and
        /// force tables" folder gives 1 + 2 × 2 = 5 entries.
        /// </summary>
        public List<TiaTableViewModel> Tables =>
            SelectedFolder?.AllTables.ToList();
        #endregion
        #region SelectedTables

        private List<TiaTableViewModel> tables;

        public List<TiaTableViewModel> SelectedTables
        {
            get => tables;
            set
            {
                // This is a reference comparison on the list, so setting null while it is already
                // null raises nothing.
                if (Equals(SelectedTables, value))
                {
                    return;
                }

                tables = value;
                OnPropertyChanged(nameof(SelectedTables));
            }
        }
        #endregion

        #region Event Handling

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Clearing the selection here triggers its own SelectedTables notification.
        /// </summary>
        private void OnSelectedFolderChanged() => SelectedTables = null;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

    /// <summary>
    /// Sample data for the XAML designer: two project trees, with the second project's first folder
    /// selected.
    /// </summary>
    public class TiaBrowserViewModelDesignerData : TiaBrowserViewModel
    {
        public TiaBrowserViewModelDesignerData()
        {
            // First project: Project, then device PLC_1, then a tag-table folder that holds two
            // tag tables.
            Folder project1 = F("Project1", FolderType.Project, new List<Table>(), new[]
            {
                F("PLC_1", FolderType.Device, new List<Table>(), new[]
                {
                    F("PLC tags", FolderType.TagTable, new[]
                    {
                        T("Default tag table", TableType.TagTable),
                        T("Tag Table_1", TableType.TagTable)
                    }, new List<Folder>())
                })
            });

            // The second project adds a watch/force folder with one table. Enumerable.Range(1, 2)
            // adds two same-kind subfolders, each with one watch table and one force table.
            Folder project2 = F("Project2", FolderType.Project, new List<Table>(), new[]
            {
                F("PLC_1", FolderType.Device, new List<Table>(), new[]
                {
                    F("PLC tags", FolderType.TagTable, new[]
                    {
                        T("Default tag table", TableType.TagTable),
                        T("Some more tags", TableType.TagTable)
                    }, new List<Folder>()),
                    F("Watch and force tables", FolderType.ForceOrWatchTablesSite, new[]
                    {
                        T("Watch Table_1", TableType.WatchTable)
                    },
                        Enumerable.Range(1, 2).Select(n =>
                            F($"My Custom Group_{n} this is a really long name for designing", FolderType.ForceOrWatchTablesSite,
                                new[]
                                {
                                    T("A watch table", TableType.WatchTable),
                                    T("Force table", TableType.ForceTable)
                                }, new List<Folder>()

                            )).ToList())
                })
            });

            TiaFolderViewModel p1Folder = TiaFolderViewModel.Build(project1);
            // Folders default to expanded, so the first project is collapsed on purpose to show
            // both states.
            p1Folder.IsExpanded = false;
            ImportSources.Add(p1Folder);

            TiaFolderViewModel p2Folders = TiaFolderViewModel.Build(project2);
            ImportSources.Add(p2Folders);
            // Folders[0] of the second project is its PLC_1 device folder. Selecting it lists 2
            // tag tables plus 5 watch/force tables, giving 7 tables in all.
            var group1Folder = p2Folders.Folders[0];
            // IsSelected and SelectedFolder are not linked in the shown code, so both are set
            // here.
            group1Folder.IsSelected = true;
            SelectedFolder = group1Folder;

        }

        private Table T(string name, TableType kind)
        {
            return new Table
            {
                Name = name,
                Kind = kind
            };
        }

        /// <summary>
        /// Builds a model folder and appends the given tables and subfolders to its existing
        /// collections.
        /// </summary>
        private Folder F(string name, FolderType t, IEnumerable<Table> tables, IEnumerable<Folder> folders)
        {
            Folder folder = new Folder
            {
                Name = name,
                Kind = t
            };
            folder.Tables.AddRange(tables);
            folder.Folders.AddRange(folders);
            return folder;
        }
    }


    /// <summary>
    ///     ViewModel for an Table that can be used to populate a UI tree view.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public class TiaTableViewModel : INotifyPropertyChanged
    {
        public readonly Table Table;

        /// <summary>
        /// The icons are converted once and shared by every table view model.
        /// </summary>
        private static readonly ImageSource WatchTableIcon = Resources.ICO_PE_WatchTable.ToImageSource();
        private static readonly ImageSource ForceTableIcon = Resources.ICO_PE_ForceTable.ToImageSource();
        private static readonly ImageSource TagTableIcon = Resources.ICO_PE_TagList.ToImageSource();

        public TiaTableViewModel(Table table)
        {
            Table = table;
            Name = Table.Name;
            // Kinds outside these three cases leave Icon null.
            switch (table.Kind)
            {
                case TableType.WatchTable:
                    Icon = WatchTableIcon;
                    break;
                case TableType.ForceTable:
                    Icon = ForceTableIcon;
                    break;
                case TableType.TagTable:
                    Icon = TagTableIcon;
                    break;
            }
        }

        /// <summary>
        /// This constructor sets no Table, so the Table field stays null for such entries.
        /// </summary>
        internal TiaTableViewModel(string name, ImageSource icon)
        {
            this.Name = name;
            this.Icon = icon;
        }

        public string Name { get; }
        public ImageSource Icon { get; }

        #region Event Handling

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
