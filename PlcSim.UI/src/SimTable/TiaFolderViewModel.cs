/*
 * Mirrors a model Folder tree as a tree of view models for a WPF TreeView. Build wraps a folder's
 * tables and recurses into its subfolders through AddChild, which also links each child back to
 * its parent. Each node carries selection and expansion state for the view. AllTables flattens the
 * tables of a subtree for the browser's grid. The icon depends on the folder's kind and on its
 * parent's kind. IconExtension converts the stored resource icons into WPF image sources.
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
using System.Windows.Media.Imaging;
using PlcSim.Pribevex.Model;
using PlcSim.UI.Common;
using FolderType = PlcSim.Pribevex.Model.FolderType;
using Table = PlcSim.Pribevex.Model.Table;
using TableType = PlcSim.Pribevex.Model.TableType;

namespace PlcSim.UI.SimTable
{
    /// <summary>
    /// ViewModel for an object (folder or project) in TIA which can contain tables.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public class TiaFolderViewModel: INotifyPropertyChanged
    {
        /// <summary>
        /// Kind is fixed at construction and drives both IsSelectable and Icon.
        /// </summary>
        private readonly FolderType Kind;
        public ReadOnlyObservableCollection<TiaFolderViewModel> Folders { get; }
        public ReadOnlyObservableCollection<TiaTableViewModel> Tables { get; }

        /// <summary>
        /// Backing store for Folders. Only AddChild writes to it, and the read-only wrapper passes
        /// its change notifications on to bindings.
        /// </summary>
        private readonly ObservableCollection<TiaFolderViewModel> MutableFolders;
        private bool isSelected = false;
        /// <summary>
        /// Nodes start expanded unless a caller collapses them.
        /// </summary>
        private bool isExpanded = true;
        private TiaFolderViewModel parent;
        private string name;

        #region Constructors
        private TiaFolderViewModel(Folder tiaFolder, IEnumerable<TiaTableViewModel> tables)
        {
            Name = tiaFolder.Name;
            // A null table sequence is treated as empty.
            tables = tables ?? new List<TiaTableViewModel>();

            // The tables are copied once and no reference to this collection is kept, so a
            // folder's table list is fixed after construction.
            var tablesCollection = new ObservableCollection<TiaTableViewModel>(tables);
            this.Tables = new ReadOnlyObservableCollection<TiaTableViewModel>(tablesCollection);

            this.MutableFolders = new ObservableCollection<TiaFolderViewModel>();
            this.Folders = new ReadOnlyObservableCollection<TiaFolderViewModel>(MutableFolders);
            Kind = tiaFolder.Kind;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="TiaFolderViewModel"/> class.
        /// </summary>
        /// <param name="f">The folder this will represent.</param>
        /// <returns>
        /// The newly created instance of the <see cref="TiaFolderViewModel"/> class.
        /// </returns>
        public static TiaFolderViewModel Build(Folder f)
        {
            // The Select is lazy and is enumerated once, when the constructor copies it, so each
            // table gets exactly one view model.
            var tables = f.Tables.Select(t => new TiaTableViewModel(t));

            var c = new TiaFolderViewModel(f, tables);
            foreach (var folder in f.Folders)
            {
                // Recursion depth follows the depth of the model folder tree.
                c.AddChild(folder);
            }

            return c;
        }
        private void AddChild(Folder childFolder)
        {
            var child = Build(childFolder);
            // Parent is set before the child joins the collection, so the child's Icon already
            // reflects its parent when the view first shows it.
            child.Parent = this;
            MutableFolders.Add(child);
        }


        #endregion

        #region IsSelected
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Assigning the same value raises no notification.
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                // Assigning the same value raises no notification.
                if (isExpanded == value)
                {
                    return;
                }

                isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }
        #endregion

        #region Parent
        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public TiaFolderViewModel Parent
        {
            get { return parent; }
            set
            {
                if (Equals(parent, value))
                {
                    return;
                }

                parent = value;
                // Icon is raised because it is computed from the parent's Kind.
                OnPropertyChanged(nameof(Icon));
                OnPropertyChanged(nameof(Parent));
            }
        }
        #endregion
        #region Children
        /// <summary>
        /// Gets all Tables that are contained in this or one of its child sites.
        /// </summary>
        public IEnumerable<TiaTableViewModel> AllTables
        {
            get
            {
                // A Project folder yields nothing, not even its subfolders' tables. For example,
                // the designer's second project gives 0 tables while its PLC_1 folder gives 7.
                if (!IsSelectable)
                {
                    yield break;
                }

                foreach (var table in Tables)
                {
                    yield return table;
                }

                // Tables come depth-first: a folder's own tables first, then each subfolder's in
                // collection order.
                var childTables = Folders.SelectMany(g => g.AllTables);
                foreach (var table in childTables)
                {
                    yield return table;
                }
            }
        }

        public bool IsSelectable => Kind != FolderType.Project;

        #region Name

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        /// <value>
        /// The name of the item.
        /// </value>
        public string Name
        {
            get => name;
            set
            {
                // The comparison is ordinal, so names that differ only in case count as a change.
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }

                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        #endregion
        #region Icon

        public ImageSource Icon
        {
            get
            {
                // At a root, Parent is null. The lifted comparison with null is false, so a root
                // never takes the group icon here.
                FolderType? parentFolderType = Parent?.Kind;
                if (parentFolderType == Kind)
                {
                    // A folder nested in a folder of the same kind shows as a group. For example,
                    // "My Custom Group_1" of kind ForceOrWatchTablesSite under a
                    // ForceOrWatchTablesSite folder gets the group icon, not the watch/force icon.
                    return Icons.Group;
                }

                switch (Kind)
                {
                    case FolderType.Project:
                        return Icons.Project;
                    case FolderType.Device:
                        return Icons.Device;
                    case FolderType.ForceOrWatchTablesSite:
                        return Icons.WatchForce;
                    case FolderType.TagTable:
                        return Icons.Tag;
                    case FolderType.Group:
                        return Icons.Group;
                    default:
                        // An unlisted kind throws when the icon is read, not when the node is
                        // built.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// The folder icons are converted once and shared by all folder view models.
        /// </summary>
        private static class Icons
        {
            public static readonly ImageSource Project = Resources.ICO_PE_Project.ToImageSource();
            public static readonly ImageSource Device = Resources.ICO_PE_DeviceFolder.ToImageSource();
            public static readonly ImageSource WatchForce = Resources.ICO_PE_WatchTablesFolder.ToImageSource();
            public static readonly ImageSource Tag = Resources.ICO_PE_TagListFolder.ToImageSource();
            public static readonly ImageSource Group = Resources.ICO_PE_GroupFolder.ToImageSource();

        }
        #endregion
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace PlcSim.UI.Common
{
    #region Extensions

    public static class IconExtension
    {
        public static ImageSource ToImageSource(this System.Drawing.Icon icon)
        {
            // Int32Rect.Empty takes the whole icon image, and the empty size options keep its own
            // size.
            return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,
                Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
        }
    }
    #endregion
}
