/*
 * A user control that lists installable items in a DataGridView, one row per item. SetItems builds
 * a DataTable whose column names match the DataPropertyName values the designer gives the grid
 * columns, plus an "Item" column holding the item object itself. SetRowFields fills each row from
 * its item and is the single place that writes row cells, called on load, on refresh, after a
 * version edit and when an item raises SelectionStateChanged. Edits to the Installed or Available
 * cells are parsed and written back to the SetupUnit, which then raises InstallStateChanged.
 * Selection changes and right clicks on rows are passed on as SelectedItemChanged and
 * ItemContextMenu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Gui.Properties;
using Siemens.Automation.Setup.Core;

namespace Siemens.Automation.Setup.Gui.Controls
{
    public partial class GridInstallableItems : UserControl
    {
        #region Events

        /// <summary>
        /// is used to inform users of control that something happened
        /// check in event args what type the affected item has.
        /// </summary>
        public event EventHandler InstallStateChanged;

        /// <summary>
        /// User changed selection in grid
        /// </summary>
        public event EventHandler<SiaEventArgs<InstallableItem>> SelectedItemChanged;

        /// <summary>
        /// right click extra context menu 
        /// </summary>
        public event EventHandler<SiaEventArgs<InstallableItem>> ItemContextMenu;

        #endregion Events

        #region Properties

        /// <summary>
        /// Images keyed by NodeIconMode names, built once by the constructor; SetRowFields looks
        /// images up with the key TreeLogic.GetStateImageKey returns, so this list must be filled
        /// before any row is written.
        /// </summary>
        ImageList m_ImageList;
        #endregion Properties

        #region Init/Destructor/helpers

        /// <summary>
        /// Rewrites every bound row from its item; when no DataTable is bound (SetItems never
        /// called, or called with null) nothing happens.
        /// </summary>
        public void RefreshAllItemStates()
        {
            DataTable dt = this.ctlGrid.DataSource as DataTable;
            if( dt != null )
            {
                foreach( DataRow r in dt.Rows )
                {
                    SetRowFields( GetInstallableItem( r ), r );
                }
            }
        }
        public void ClearHighlight()
        {
            // An empty list matches no row, so every row falls back to the grid's default back
            // colour.
            SetHighlightedItems( new List<InstallableItem>() );
        }

        /// <param name="items">will be highlighted, the rest will be reset to standard</param>
        public void SetHighlightedItems(List<InstallableItem> items)
        {
            // Back colour is set per grid row, not per table row. Membership uses List.Contains,
            // so items are matched by Equals; matches get the pale red 255,229,229, all others are
            // reset.
            foreach( DataGridViewRow r in this.ctlGrid.Rows )
            {
                DataRowView drv = r.DataBoundItem as DataRowView;
                InstallableItem item = drv["Item"] as InstallableItem;
                if( items.Contains( item ) )
                {
                    r.DefaultCellStyle.BackColor = Color.FromArgb( 0xFF, 229, 229 );
                }
                else
                {
                    r.DefaultCellStyle.BackColor = this.ctlGrid.DefaultCellStyle.BackColor;
                }
            }
        }

        public void ClearSelection()
        {
            // Clears both the grid selection and any highlight colour.
            this.ctlGrid.ClearSelection();
            ClearHighlight();
        }
        public GridInstallableItems()
        {
            InitializeComponent();
            // With generation off only the designer's columns are shown, so the "Item" column in
            // the table stays hidden.
            ctlGrid.AutoGenerateColumns = false;
            ctlGrid.CellValueChanged += new DataGridViewCellEventHandler( ctlGrid_CellValueChanged );
            ctlGrid.SelectionChanged += new EventHandler( ctlGrid_SelectionChanged );
            ctlGrid.CellFormatting += new DataGridViewCellFormattingEventHandler( ctlGrid_CellFormatting );
            // Must run before SetItems or RefreshAllItemStates, because SetRowFields reads
            // m_ImageList.
            FillImageLists();
        }

        /// <summary>
        /// Runs for each cell being painted; every cell of a row whose item is a
        /// SetupUnitFromMsiCache is drawn in italic blue, other rows keep the grid's style.
        /// </summary>
        void ctlGrid_CellFormatting( object sender, DataGridViewCellFormattingEventArgs e )
        {
            DataRow r = GetDataItem( e.RowIndex );
            if( r != null )
            {
                InstallableItem item = r["Item"] as InstallableItem;
                if( item != null && (item is SetupUnitFromMsiCache) )
                {
                    e.CellStyle.Font = new Font( e.CellStyle.Font, FontStyle.Italic );
                    e.CellStyle.ForeColor = Color.Blue;
                }
            }
        }
        void FillImageLists()
        {
            m_ImageList = new ImageList();
            m_ImageList.Images.Add( NodeIconMode.NoInstall.ToString(), Resources.Treeview_Nothing );
            m_ImageList.Images.Add( NodeIconMode.Install.ToString(), Resources.Treeview_Drive_Install );
            m_ImageList.Images.Add( NodeIconMode.AlreadyInstalled.ToString(), Resources.Treeview_Drive_Installed );
            m_ImageList.Images.Add( NodeIconMode.NotInstalled.ToString(), Resources.Treeview_NotInstalled );
            m_ImageList.Images.Add( NodeIconMode.Error.ToString(), Resources.Treeview_Triangel );
            // DeInstallRecursive and Update share the same image.
            m_ImageList.Images.Add( NodeIconMode.DeInstallRecursive.ToString(), Resources.Treeview_Change );
            m_ImageList.Images.Add( NodeIconMode.DeInstall.ToString(), Resources.Treeview_Drive_DeInstall );
            m_ImageList.Images.Add( NodeIconMode.Update.ToString(), Resources.Treeview_Change );
            m_ImageList.Images.Add( NodeIconMode.Folder.ToString(), Resources.Treeview_Folder_Close );
            m_ImageList.Images.Add( NodeIconMode.Lowerversion.ToString(), Resources.Treeview_Drive_Installed_Older );
            m_ImageList.Images.Add( NodeIconMode.HigherVersion.ToString(), Resources.Treeview_Drive_Installed_Newer );
        }
        /// <summary>
        /// MultiSelect is off, so the first selected row is the only one. When the selection
        /// becomes empty no event is raised; the item passed may be null if the row is not bound to
        /// a DataRowView.
        /// </summary>
        void ctlGrid_SelectionChanged( object sender, EventArgs e )
        {
            if( ctlGrid.SelectedRows != null && ctlGrid.SelectedRows.Count > 0 )
            {
                InstallableItem item = GetInstallableItem( ctlGrid.SelectedRows[0].Index );
                if( SelectedItemChanged != null )
                {
                    SelectedItemChanged( this, new SiaEventArgs<InstallableItem>( item ) );
                }
            }
        }
        /// <summary>
        /// Only Installed and Available react here; they are the two grid columns the designer
        /// leaves editable. Negative indices (header cells) are ignored.
        /// </summary>
        void ctlGrid_CellValueChanged( object sender, DataGridViewCellEventArgs e )
        {
            if( e.RowIndex > -1 && e.ColumnIndex > -1 )
            {
                string name = ctlGrid.Columns[e.ColumnIndex].DataPropertyName;
                if( string.Compare( name, "Installed", StringComparison.OrdinalIgnoreCase ) == 0
                    || string.Compare( name, "Available", StringComparison.OrdinalIgnoreCase ) == 0 )
                {
                    DataRow r = GetDataItem( e.RowIndex );
                    InstallableItem item = GetInstallableItem( r );
                    SetupUnit unit = item as SetupUnit;
                    if( unit != null )
                    {
                        // DBNull formats as an empty string, so a cleared cell leads to a null
                        // version.
                        string res = String.Format( "{0}", r[name] );
                        CVersion v = null;
                        if( !String.IsNullOrEmpty( res ) && CVersion.IsValidVersionString( res ) )
                        {
                            v = new CVersion( res );
                            // An empty text, an invalid version string or a value equal to
                            // CVersion.Zero all leave v null, which clears the version on the
                            // unit.
                            if( v == CVersion.Zero )
                            {
                                v = null;
                            }
                        }
                        if( string.Compare( name, "Installed", StringComparison.OrdinalIgnoreCase ) == 0 )
                        {
                            unit.SetVersionInstalled( v );
                        }
                        else
                        {
                            unit.SetVersionAvailable( v );
                        }
                        if( InstallStateChanged != null )
                        {
                            // The unit, not this control, is passed as sender.
                            InstallStateChanged( unit, new EventArgs() );

                        }
                    }
                    // Rewrites the row from the item, so the cell ends up showing the item's
                    // version as stored; for items that are not a SetupUnit nothing was written
                    // back and the typed value is replaced by the item's own value.
                    SetRowFields( item, r );

                }
            }
        }

        /// <summary>
        /// Returns null for a negative row index or a row not bound to a DataRowView.
        /// </summary>
        InstallableItem GetInstallableItem(int row)
        {
            DataRow r = GetDataItem( row );
            if( r != null )
            {
                return GetInstallableItem( r );
            }
            return null;
        }
        InstallableItem GetInstallableItem(DataRow r)
        {
            // Expects a non-null row; the "as" cast yields null when the cell holds DBNull or some
            // other type.
            return r["Item"] as InstallableItem;
        }

        /// <summary>
        /// Maps a grid row index to its DataRow through DataBoundItem, so the result does not
        /// depend on the grid's row order matching the table's.
        /// </summary>
        DataRow GetDataItem(int row)
        {
            if( row > -1 )
            {
                
                DataRowView drv = ctlGrid.Rows[row].DataBoundItem as DataRowView;
                if( drv != null )
                {
                    return drv.Row;
                }
            }
            return null;
        }
        #endregion Init/Destructor/helpers

        public void SetItems(InstallableItemList items, string title)
        {
            lblTitle.Text = title;
            // Detaching first means a null list leaves the grid empty with only the new title
            // shown.
            ctlGrid.DataSource = null;
            if( items != null )
            {
                DataTable db = new DataTable( "InstallableItems" );
                db.Columns.Add( new DataColumn( "State", typeof( Image ) ) );
                db.Columns.Add( new DataColumn( "Request", typeof( Image ) ) );
                db.Columns.Add( new DataColumn( "Action", typeof( Image ) ) );
                db.Columns.Add( new DataColumn( "InUse", typeof( bool ) ) );
                db.Columns.Add( new DataColumn( "Name", typeof( string ) ) );
                db.Columns.Add( new DataColumn( "Installed", typeof( string ) ) );
                db.Columns.Add( new DataColumn( "Available", typeof( string ) ) );
                db.Columns.Add( new DataColumn( "Item", typeof( InstallableItem ) ) );
                db.Columns.Add( new DataColumn( "SetupClass", typeof( string ) ) );
                // Rows appear in the order items.Keys enumerates them; each item is also
                // subscribed so later state changes refresh its row.
                foreach( string key in items.Keys )
                {
                    InstallableItem item = items[key];

                    DataRow r = db.NewRow();
                    // Passing the key makes the key the row's Name; later refreshes use the
                    // overload without a name.
                    SetRowFields( item, r, key );
                    db.Rows.Add( r );
                    item.SelectionStateChanged += new EventHandler<SelectionStateChangedEventArgs>( OnItemStateChanged );
                }

                ctlGrid.DataSource = db;
            }
        }
        /// <summary>
        /// Without a name the Name cell keeps its value, except for a SetupUnit whose MsiSetup is
        /// an MsiSetup, where it is overwritten with the MSI's Name, or DisplayName when Name is
        /// empty.
        /// </summary>
        void SetRowFields(InstallableItem item, DataRow r)
        {
            SetRowFields( item, r, null );
        }
        void SetRowFields(InstallableItem item, DataRow r, string name)
        {
            // The three image cells map the item's install state, request and action to images
            // through their state keys.
            r["State"] = m_ImageList.Images[TreeLogic.GetStateImageKey( item.InstallState )];
            r["Request"] = m_ImageList.Images[TreeLogic.GetStateImageKey( item.Request )];
            r["Action"] = m_ImageList.Images[TreeLogic.GetStateImageKey( item.Action )];
            if( !String.IsNullOrEmpty( name ) )
            {
                r["Name"] = name;
            }
            else
            {
                SetupUnit su = item as SetupUnit;
                if( su != null )
                {
                    MsiSetup msi = su.MsiSetup as MsiSetup;
                    if( msi != null )
                    {
                        if( String.IsNullOrEmpty( msi.Name ) )
                        {
                            r["Name"] = msi.DisplayName;
                        }
                        else
                        {
                            r["Name"] = msi.Name;
                        }
                    }

                }
            }
            if( item.VersionInstalled != null )
            {
                r["Installed"] = item.VersionInstalled.ToString();
            }
            else
            {
                // A null version is stored as DBNull so the cell shows empty, which the edit
                // handler in turn reads back as no version.
                r["Installed"] = DBNull.Value;
            }
            if( item.VersionAvailable != null )
            {
                r["Available"] = item.VersionAvailable.ToString();
            }
            else
            {
                r["Available"] = DBNull.Value;
            }
            r["InUse"] = item.IsInUse();
            r["Item"] = item;
            SetupUnit setup = item as SetupUnit;
            if( setup != null )
            {
                // For items that are not a SetupUnit the SetupClass cell is left unchanged, which
                // is DBNull on a new row.
                r["SetupClass"] = setup.SetupClass.ToString();
            }
        }

        /// <summary>
        /// Finds the sender's row by reference comparison of the "Item" cell, rewrites the first
        /// match and stops; senders that are not an InstallableItem are ignored.
        /// </summary>
        void OnItemStateChanged(object sender, SelectionStateChangedEventArgs e)
        {
            InstallableItem item = sender as InstallableItem;
            if( item != null && ctlGrid.DataSource != null )
            {
                DataTable db = ctlGrid.DataSource as DataTable;
                foreach( DataRow r in db.Rows )
                {
                    if( r["Item"] == item )
                    {
                        SetRowFields( item, r );
                        return;
                    }
                }
            }
        }

        private void ctlGrid_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if( e.Button == MouseButtons.Right && e.RowIndex > -1 )
            {
                // Right-clicking a data row selects it first, which can raise SelectedItemChanged
                // through the selection handler before ItemContextMenu; header clicks with index
                // -1 are ignored.
                ctlGrid.Rows[e.RowIndex].Selected = true;
                InstallableItem item = GetInstallableItem( e.RowIndex );
                if( item != null && ItemContextMenu != null )
                {
                    ItemContextMenu( this, new SiaEventArgs<InstallableItem>( item ) );
                }
            }
        }
    }
}
