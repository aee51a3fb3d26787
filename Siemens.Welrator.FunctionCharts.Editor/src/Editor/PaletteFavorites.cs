using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.FormattedText.Model;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Utils;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using static Siemens.Welrator.FunctionCharts.Editor.PaletteFavorites;
using Control = System.Windows.Forms.Control;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	/// <summary>
	/// Favorites palette of one target: an ImageListControl whose items are persisted as catalog
	/// ids in the settings service and kept in step with other palettes of the same target.
	/// </summary>
	internal class PaletteFavorites : Interfaces.PaletteBase
	{
		#region Member fields

		private ImageListControl m_ImageList = null;
		private ITargetMeta m_Meta = null;     // Meta information of chart
		private string m_TargetName;
		private Editor.Interfaces.ICatalogCollection m_CatalogCollection;
		private Automation.CommonServices.SettingsService.ISettingsService m_SettingsService;

		/// <summary>
		/// Array order is menu order; the entry with empty ids is the separator.
		/// </summary>
		private static readonly MenuItem[] s_MenuItems = new MenuItem[] {
			new MenuItem("MenuCopyFavoriteItemEntry", "FunctionCharts.CopyItem", Shortcut.CtrlC, Keys.C, Keys.Control),
			new MenuItem("MenuInsertFavoriteItemEntry", "FunctionCharts.InsertItem", Shortcut.CtrlV, Keys.V, Keys.Control),
			new MenuItem("", "", Shortcut.None, Keys.None, Keys.None),
			new MenuItem("MenuRemoveFavoriteItemEntry", "FunctionCharts.RemoveItem", Shortcut.Del, Keys.Delete, Keys.None) };

		protected struct MenuItem
		{
			private string TextId;
			public string CommandId;
			public bool IsChecked;
			public Shortcut ShortcutKey;
			public Keys ShortcutKeyKey;
			public Keys ShortcutKeyModifier;
			public MultiLanguageString Text
			{
				get
				{
					// An empty text id yields null, which ShowContextMenu treats as a separator.
					if (TextId.Length > 0)
					{
						return new MultiLanguageString(TextId, typeof(EsEditor));
					}
					return null;
				}
			}
			public MenuItem(string textId, string commandId,
				Shortcut shortcut, Keys key, Keys modifier)
			{
				TextId = textId;
				CommandId = commandId;
				IsChecked = false;
				ShortcutKey = shortcut;
				ShortcutKeyKey = key;
				ShortcutKeyModifier = modifier;
			}
		}

		#endregion

		#region Properties

		public string Target
		{
			get
			{
				return m_TargetName;
			}
		}

		protected Automation.CommonServices.SettingsService.ISettingsService SettingsService
		{
			get
			{
				if (m_SettingsService == null)
				{
					// Loaded on first use and cached.
					m_SettingsService = Logic.Common.Tools.LoadSettingsService(WorkingContext);
				}
				return m_SettingsService;
			}
		}

		#endregion

		#region Constructor, destructor,...

		public PaletteFavorites()
		{
			m_CatalogCollection = null;
			m_SettingsService = null;
		}

		//-------------------------------------------
		protected void InitializeComponent()
		{
			UserControl.SuspendLayout();
			this.UserControl.Name = "PaletteFavorites";
			this.UserControl.Size = new System.Drawing.Size(192, 240);
			UserControl.ResumeLayout(false);
		}
		//-------------------------------------------
		protected override void Dispose(bool disposing)
		{
			// Unregistered first, so a WriteItems in another palette of the same target no longer
			// calls ReadItems on this one while it is torn down.
			PaletteFavorites.StaticObject.RemoveFavoritesPalette(this);

			if (m_CatalogCollection != null)
			{
				m_CatalogCollection.Dispose();
			}
			base.Dispose(disposing);

			if (this.UserControl != null)
			{
				this.UserControl.Layout -= new System.Windows.Forms.LayoutEventHandler(UserControl_Layout);
			}

			if (m_ImageList != null)
			{
				m_ImageList.DragEnter -= new DragEventHandler(ImageList_DragEnter);
				m_ImageList.DragDrop -= new DragEventHandler(ImageList_DragDrop);
				m_ImageList.BeginDrag -= new ImageListControl.BeginDragEvent(ImageList_BeginDrag);
				m_ImageList.MouseDown -= new MouseEventHandler(ImageList_MouseDown);
				m_ImageList.Dispose();
				m_ImageList = null;
			}
		}
		#endregion

		//-------------------------------------------
		protected override Siemens.Automation.UI.Controls.UserControl CreateViewControl(bool isVisible)
		{
			this.UserControl = new Siemens.Automation.UI.Controls.UserControl();
			this.InitializeComponent();
			return this.UserControl;
		}
		//-------------------------------------------
		private void UserControl_Layout(object sender, System.Windows.Forms.LayoutEventArgs levent)
		{
			if (m_ImageList != null)
			{
				m_ImageList.ChangeLayout();
			}
		}
		//-------------------------------------------

		// When pressed within the palette control.
		protected void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			foreach (MenuItem menuItem in s_MenuItems)
			{
				if (e.KeyCode == menuItem.ShortcutKeyKey)
				{
					// Keys.None as modifier accepts the key with any modifiers; otherwise any
					// pressed combination containing the modifier matches, so Ctrl+Shift+C copies
					// as well.
					if (menuItem.ShortcutKeyModifier == Keys.None
						|| (menuItem.ShortcutKeyModifier & e.Modifiers) != 0)
					{
						// A throwaway action item carries the command id, so a shortcut runs the
						// same path as the context menu.
						DefaultActionItem actionItem = new DefaultActionItem("Dummy");
						actionItem.CommandID = menuItem.CommandId;
						ActionItem_Click(actionItem, new EventArgs());
						break;
					}
				}
			}

			switch (e.KeyCode)
			{
				case Keys.Return:
					// Enter places the selected block, after any matching shortcut has run.
					if (m_ImageList.SelectedItem != null)
					{
						m_ImageList.CreateBlockInstance(((ImageListItem)m_ImageList.SelectedItem).Entry);
					}
					break;
				default:
					break;
			}
		}

		//-------------------------------------------
		// Start the initialize the palette
		protected override bool Init()
		{
			// Without an editor nothing is created and false is returned.
			if (Editor == null)
				return false;

			// enable auto scrolling
			UserControl.AutoScroll = true;

			// List of image and desription
			m_ImageList = new PaletteFavorites.ImageListControl(this);
			m_ImageList.Dock = DockStyle.None;
			m_ImageList.Location = new Point(0, 0);
			m_ImageList.Size = new Size(50, 60);
			m_ImageList.AllowDrop = true;

			// Adding raises OnParentChanged, which replaces this placeholder size with the palette
			// size.
			UserControl.Controls.Add(m_ImageList);

			// DragDrop events (NOT register the drag event at the ImageList)
			m_ImageList.DragEnter += new DragEventHandler(this.ImageList_DragEnter);
			m_ImageList.DragDrop += new DragEventHandler(this.ImageList_DragDrop);
			m_ImageList.BeginDrag += new PaletteFavorites.ImageListControl.BeginDragEvent(ImageList_BeginDrag);
			m_ImageList.MouseDown += this.ImageList_MouseDown;

			UserControl.AccessibleName = "FCPTCFavorites";
			UserControl.AccessibleRole = AccessibleRole.Graphic;
			UserControl.AccessibleDescription = "#AD.ESP:FCPFavorites";

			UserControl.Layout += new LayoutEventHandler(UserControl_Layout);

			CfcEditor cfcEditor = ((EsEditor)Editor).View as CfcEditor;

			// Get infos about the current target
			m_Meta = base.Editor.ChartLogic.GetTargetMeta();
			// m_ImageList and m_Meta must exist before ReadItems, which fills the list from this
			// target's settings.
			m_TargetName = m_Meta.Name;

			// read the f-blocks which are shown in the FC palette 'favorites'
			ReadItems();

			// inform the list manager about us
			PaletteFavorites.StaticObject.AddFavoritesPalette(this);

			return true;
		}

		protected override void ChartDeleted()
		{
			if (m_ImageList != null)
			{
				// The field is cleared before the handlers are detached and the control disposed,
				// so a Layout event in between finds null and skips ChangeLayout.
				var imageList = m_ImageList;
				m_ImageList = null;
				imageList.DragEnter -= new DragEventHandler(ImageList_DragEnter);
				imageList.DragDrop -= new DragEventHandler(ImageList_DragDrop);
				imageList.BeginDrag -= new ImageListControl.BeginDragEvent(ImageList_BeginDrag);
				imageList.MouseDown -= new MouseEventHandler(ImageList_MouseDown);
				imageList.Dispose();
			}
			PaletteFavorites.StaticObject.RemoveFavoritesPalette(this);
			base.ChartDeleted();
		}

		// write all f-block (identified with their Id) as string array to the settings store
		public void WriteItems()
		{
			// write items ids to settings
			string[] ids = new string[m_ImageList.Items.Count];
			for (int i = 0; i < m_ImageList.Items.Count; i++)
			{
				ids[i] = m_ImageList.Items[i].Identifier;
			}

			// store the settings in the settings service
			string settingsName = GetSettingsName(m_Meta);
			// GetSettingsName only returns a key that already exists; for a target without one in
			// its whole base chain nothing is stored, yet the other palettes still reread.
			if (!string.IsNullOrEmpty(settingsName))
			{
				// When the key came from a base target, this writes the base's list, which every
				// target falling back to it reads.
				SettingsService.SetValue(settingsName, ids);
			}

			// inform all other favorites views about the change
			StaticObject.ReadAllFavoritesPalettes(this);
		}

		private string GetSettingsName(Logic.Interfaces.ITargetMeta meta)
		{
			// id is FunctionCharts/Editor/Cfc/PaletteFavoritesEntries/<target name>
			var settingId = $"FunctionCharts/Editor/Cfc/PaletteFavoritesEntries/{meta.Name}";
			// This target's key is tried first, then BaseMeta recursively; the first existing key
			// wins and null means none in the chain.
			if (SettingsService.SettingExists(settingId))
			{
				return settingId;
			}

			// if no settings are found test if the current target has a base
			// and look for the settings of the base target
			if (meta.BaseMeta != null)
			{
				return GetSettingsName(meta.BaseMeta);
			}
			return null;
		}

		// go through the settings service and read all f-blocks (identified with their Id) and add them to the image list
		public void ReadItems()
		{
			// Cleared first, so a missing key or a null value leaves the list empty.
			m_ImageList.Items.Clear();
			var settingsName = GetSettingsName(m_Meta);

			if (!string.IsNullOrEmpty(settingsName))
			{
				// now get the string array of the identifiers of the f-blocks from the settings service 
				string[] ids = SettingsService.GetValue<string[]>(settingsName) as string[];
				if(ids != null)
				{
					// and add to the image list
					foreach (string identifier in ids)
					{
						// Empty identifiers and ids no longer found in the catalog are dropped,
						// and the next WriteItems stores the list without them.
						if(identifier.Length > 0)
						{
							var catalogEntry = GetCatalogEntry(identifier);
							if (catalogEntry != null)
							{
								var item = new PaletteFavorites.ImageListItem(catalogEntry, m_ImageList);
								// -1 appends in stored order; a duplicate id keeps its first
								// position.
								AddItem(item, -1);
							}
						}
					}
					m_ImageList.ChangeLayout();
				}
			}
		}

		// adds the item to the image list at position dropIndex
		internal void AddItem(PaletteFavorites.ImageListItem item, int dropIndex)
		{
			// An identifier already in the list is never added twice; its current index is reused
			// and only moved. A dropIndex of -1 leaves a new item appended and an existing one
			// where it is.
			int fromIndex = -1;

			// if the item already exists get its index
			bool found = false;
			for (int i = 0; i < m_ImageList.Items.Count; i++)
			{
				if (m_ImageList.Items[i].Identifier == item.Identifier)
				{
					found = true;
					fromIndex = i;
					break;
				}
			}
			// Add the item
			if (!found)
			{
				m_ImageList.Items.Add(item);
				fromIndex = m_ImageList.Items.Count - 1;
			}

			// Move the item: if is in the index already then move, else append
			if (dropIndex >= 0 && fromIndex >= 0)
			{
				// Move through removing and inserting
				if (fromIndex > dropIndex)
				{
					// Moving backward needs no correction, because the removed slot lies after
					// dropIndex. Example: A,B,C,D with D dropped at 1 gives A,D,B,C.
					m_ImageList.Items.RemoveAt(fromIndex);
					m_ImageList.Items.Insert(dropIndex, item);
					fromIndex = dropIndex;
				}
				else if (fromIndex < dropIndex)
				{
					// When the item moves forward, removing it first shifts every later item one
					// place left, so it is inserted at dropIndex - 1. A drop index past the end,
					// as GetIndexFromPosition returns for an empty cell, is clamped to Count so
					// the item lands last. Example: A,B,C,D with A dropped at 3 gives B,C,A,D.
					if (dropIndex > m_ImageList.Items.Count)
					{
						dropIndex = m_ImageList.Items.Count;
					}
					m_ImageList.Items.RemoveAt(fromIndex);
					m_ImageList.Items.Insert(dropIndex - 1, item);
					fromIndex = dropIndex - 1;
				}
			}

			// The added or moved item becomes the selection, so a following Delete or Ctrl+C acts
			// on it.
			m_ImageList.SelectedIndex = fromIndex;
			m_ImageList.Invalidate();
		}
		//-------------------------------------------
		protected void ShowContextMenu(Point location)
		{
			ContextMenuEventArgs args;
			IContextMenu contextMenu;
			IBarItem barItem;
			MultiLanguageString text;
			ICommand command;
			ICommandUIUpdate updateInfo;
			IEsCommandProcessor eCmdProc;
			// Starts true so a separator is never the first entry.
			bool lastWasSeparator = true;

			location = UserControl.PointToScreen(location);
			// consider scrolling!
			location.Offset(UserControl.AutoScrollPosition);

			args = new ContextMenuEventArgs();
			args.Location = location;

			eCmdProc = Editor.CommandProcessor;

			ContextMenuHelper.InitializeContextMenu();
			contextMenu = ContextMenuHelper.GetContextMenuBar();

			for (int i = 0; i < s_MenuItems.Length; i++)
			{
				text = s_MenuItems[i].Text;
				if( (text != null) && (text.ToString().Length > 0) )
				{
					barItem = contextMenu.BarItemBuilder.CreateLabel(new DefaultActionItem(text));
					barItem.ActionItem.CommandID = s_MenuItems[i].CommandId;
					barItem.ActionItem.ShortcutKeys = s_MenuItems[i].ShortcutKey;
					barItem.ActionItem.Click += ActionItem_Click;

					switch (s_MenuItems[i].CommandId)
					{
						case "FunctionCharts.CopyItem":
						case "FunctionCharts.RemoveItem":
							// Enabled only if an item is selected
							barItem.ActionItem.Checked = false;
							// Both act on the selection, which OnMouseDown sets on the right click
							// before this menu opens.
							barItem.ActionItem.Enabled = m_ImageList.SelectedIndex >= 0;
							break;
						case "FunctionCharts.InsertItem":
							// Enabled only if the clipboard holds a matching entry
							barItem.ActionItem.Checked = false;
							barItem.ActionItem.Enabled = CanInsertFromClipboard();
							break;
						default:
							// check the rest of the menu entries with the command processor
							if (barItem.ActionItem.CommandID != null)
							{
								command = eCmdProc.CreateCommand(s_MenuItems[i].CommandId, 0, 0);
								command.CommandObjects = null;
								updateInfo = eCmdProc.UpdateUI(command);
								if (updateInfo == null)
								{
									barItem.ActionItem.Checked = false;
									barItem.ActionItem.Enabled = false;
									break; // case is executed
								}
								barItem.ActionItem.Checked = updateInfo.Checked;
								barItem.ActionItem.Enabled = updateInfo.Enabled;
							}
							break;
					}

					// Disabled entries are left out rather than shown greyed.
					if (barItem.ActionItem.Enabled)
					{
						contextMenu.Add(barItem);
						lastWasSeparator = false;
					}

				}
				else if (!lastWasSeparator)
				{
					// A separator follows only an enabled entry, so adjacent separators collapse.
					barItem = contextMenu.BarItemBuilder.CreateSeparator();
					contextMenu.Add(barItem);
					lastWasSeparator = true;
				}
			}
			// Drops a trailing separator. Example: with only Copy enabled the menu is Copy alone.
			if (lastWasSeparator && (contextMenu.Count > 0))
			{
				contextMenu.RemoveAt(contextMenu.Count - 1);
			}

			args.PEControl = UserControl;
			args.ContextMenu = contextMenu;
			ContextMenuHelper.ShowContextMenu(args);
		}

		// the context menu item was clicked 
		private void ActionItem_Click(object sender, EventArgs e)
		{
			DefaultActionItem item = sender as DefaultActionItem;
			string commandId = item.CommandID as string;
			if(commandId == null)
			{
				return;
			}

			switch (commandId)
			{
				case "FunctionCharts.RemoveItem":
					m_ImageList.RemoveItem(m_ImageList.SelectedIndex);
					break;
				case "FunctionCharts.CopyItem":
					CopyItem(this.m_ImageList.SelectedItem);
					break;
				case "FunctionCharts.InsertItem":
					InsertItemFromClipboard();
					break;
				default:
				{
					// Execute the existing commands
					ICommand command = null;
					// Any other id goes to the editor command processor; a result other than
					// Success is reported in a message box.
					command = 
						base.Editor.CommandProcessor.SendCommand(
							base.Editor.CommandProcessor.CreateCommand(item.CommandID.ToString(), 0, 0));
					if( command.CommandResult.ReturnCode != CommandReturnCodes.Success )
					{
						Siemens.Automation.UI.Controls.MessageBox.Show("Command not executed: " + item.CommandID.ToString());
					}
					break;
				}
			}
		}

		private void CopyItem(PaletteFavorites.ImageListItem item)
		{
			if (item == null)
			{
				return;
			}

			IClipboardSource source;
			IFormatterCache fmtCache;
			IDataObject dataObject = new DataObject();
			string identifier = item.Identifier;

			IClipboardService clipboard = WorkingContext.GetService("Siemens.Automation.CommonServices.ClipboardService.Clipboard") as IClipboardService;

			if (identifier != null)
			{
				// The entry is looked up again by id; an id no longer in the catalog copies
				// nothing.
				ICatalogEntry catalogEntry = GetCatalogEntry(identifier);
				if (catalogEntry != null)
				{
					CreateClipboardSource(catalogEntry, out source, out fmtCache);
					if (source != null)
					{
						source.ProvideCopyData(fmtCache, true);
					}
					// Without a formatter cache an empty DataObject is still placed on the
					// clipboard.
					if (fmtCache == null)
					{
						dataObject = new DataObject();
					}
					else
					{
						dataObject = fmtCache.Detach();
					}
					clipboard.SetClipboardData(dataObject);
				}
			}
		}

		private void InsertItemFromClipboard()
		{
			IClipboardService clipboard = WorkingContext.GetService("Siemens.Automation.CommonServices.ClipboardService.Clipboard") as IClipboardService;

			IDataObject dObject = clipboard.GetClipboardData();

			// where to drop
			var dropLocation = System.Windows.Forms.Control.MousePosition;
			dropLocation = UserControl.PointToClient(dropLocation);

			// The identifier starts with the target name, remove it
			string identifier = dObject.GetData("Identifier") as string;
			// Only identifiers of this palette's target are accepted; Substring skips the target
			// name plus the dot, leaving the catalog id.
			if (identifier != null && identifier.StartsWith(m_TargetName))
			{
				// get the id without the target name
				identifier = identifier.Substring(m_TargetName.Length + 1);
				var item = GetCatalogEntry(identifier);
				if(item != null)
				{
					var dropIndex = m_ImageList.GetIndexFromPosition(dropLocation.X, dropLocation.Y, false);
					var cloned = new ImageListItem(item, m_ImageList);
					AddItem(cloned, dropIndex);

					// now can be written because position can be determined successful
					WriteItems();

					m_ImageList.ChangeLayout();
				}
			}
		}

		// we can only paste if the clipboard holds an identifier that starts with our target name
		private bool CanInsertFromClipboard()
		{
			IClipboardService clipboard = WorkingContext.GetService("Siemens.Automation.CommonServices.ClipboardService.Clipboard") as IClipboardService;

			IDataObject dObject = clipboard.GetClipboardData();
			string identifier = dObject.GetData("Identifier") as string;
			return identifier != null && identifier.StartsWith(m_TargetName);
		}

		private void CreateClipboardSource(
			Editor.Interfaces.ICatalogEntry entry,
			out IClipboardSource source,
			out IFormatterCache fmtCache)
		{
			IClipboardService clipboard;
			Operation operation = Operation.Copy;

			clipboard = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ClipboardService.Clipboard") as IClipboardService;

			fmtCache = clipboard.CreateFormatterCache(operation);

			// The entry must implement IServiceProvider for this cast; a null source means it
			// offers no clipboard data.
			source = ((IServiceProvider)entry).GetService(typeof(IClipboardSource)) as IClipboardSource;
		}
		#region Methods
		// --------------------------------------------------------------------
		/// <summary>
		/// returns the catalog entry with the given id or null
		/// </summary>
		private Editor.Interfaces.ICatalogEntry GetCatalogEntry(string id)
		{
			// The catalog is fetched once and kept; Dispose disposes it.
			if (m_CatalogCollection == null)
			{
				m_CatalogCollection = Editor.ChartLogic.GetCatalog();
			}

			return FindCatalogEntry(m_CatalogCollection, id);
		}

		// finds the Id in the subentries of the entryies recursively
		private static ICatalogEntry FindCatalogEntry(ICollection<ICatalogEntry> entries, string id)
		{
			// Depth-first: an entry is checked before its children, and the first match in catalog
			// order wins.
			foreach (ICatalogEntry entry in entries)
			{
				if (entry.Id == id)
				{
					return entry;
				}

				ICollection<ICatalogEntry> children = entry.GetSubEntries();
				if (children != null)
				{
					ICatalogEntry result = FindCatalogEntry(children, id);
					if (result != null)
					{
						return result;
					}
				}
			}
			return null;
		}
		#endregion

		#region Event handler ImageList
		/// <summary>
		/// User have pressed a mouse button over the ImageList control
		/// Handle the right click to display the context menu
		/// </summary>
		private void ImageList_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				//Display the context menu
				ShowContextMenu(e.Location);
			}

		}
		//--------------
		private void ImageList_BeginDrag(object sender, BeginDragEventArgs e)
		{
			// Stays None when nothing is selected or the entry offers no clipboard source.
			e.Effects = DragDropEffects.None;

			if (m_ImageList.SelectedItem != null)
			{
				Editor.Interfaces.ICatalogEntry item = ((PaletteFavorites.ImageListItem)m_ImageList.SelectedItem).Entry;
				if (item != null)
				{
					IClipboardSource source;
					IFormatterCache fmtCache;
					CreateClipboardSource(item, out source, out fmtCache);
					if (source != null)
					{
						e.Effects = source.DoBeginDrag(fmtCache);
					}
					e.DataObject = fmtCache.Detach();
					if (e.DataObject != null)
					{
						// Format read back by DragEnter, DragDrop and paste: target name, a dot,
						// then the entry id.
						e.DataObject.SetData("Identifier", item.TargetName + "." + item.Id);
					}
				}
			}
		}

		/// <summary>
		/// Drop a drag&drop (from catalog to the favorites test bock palette box)
		/// </summary>
		private void ImageList_DragDrop(object sender, DragEventArgs e)
		{
			string identifier = e.Data.GetData("Identifier") as string;
			if (identifier != null && identifier.StartsWith(m_TargetName))
			{
				// get the id without the target name
				identifier = identifier.Substring(m_TargetName.Length + 1);
				var item = GetCatalogEntry(identifier);
				if(item != null)
				{
					// DragEventArgs coordinates are in screen space.
					var dropLocation = UserControl.PointToClient(new Point(e.X, e.Y));

					var dropIndex = m_ImageList.GetIndexFromPosition(dropLocation.X, dropLocation.Y, false);
					var cloned = new ImageListItem(item, m_ImageList);
					AddItem(cloned, dropIndex);

					// now can be written because position can be determined successful
					WriteItems();

					m_ImageList.ChangeLayout();
				}
			}
		}
		/// <summary>
		/// Enter the drag&drop region
		/// </summary>
		private void ImageList_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			string identifier = e.Data.GetData("Identifier") as string;
			// Only Copy is offered, and only for identifiers of this target; anything else refuses
			// the drop.
			if (identifier != null && identifier.StartsWith(m_TargetName))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}
		#endregion
		/// <summary>
		/// Grid of 40 by 40 cells that paints, hit-tests and starts drags for the favorites; the
		/// palette handles data and persistence.
		/// </summary>
		internal class ImageListControl : Siemens.Automation.UI.Controls.UserControl
		{
			#region Constant

			// size of the container (width & height)
			private const int ITEM_WIDTH = 40;
			private const int ITEM_HEIGHT = 40;
			// size of the description (width & height)
			private const int TEXT_WIDTH = 36;
			private const int TEXT_HEIGHT = 12;
			// size of the icon (width & height)
			private const int IMAGE_WIDTH = 16;
			private const int IMAGE_HEIGHT = 16;

			// border between two item in pixel
			private const int BORDER = 2;

			#endregion

			#region enums

			/// <summary>
			/// Eventhandler for notification before the dragging a block from the favorites
			/// </summary>
			public delegate void BeginDragEvent(object sender, BeginDragEventArgs e);
			public event BeginDragEvent BeginDrag = null;
			/// <summary>
			/// Eventhandler for notification after the dragging a block from the favorites
			/// </summary>
			public delegate void FinishDragEvent(object sender, FinishDragEventArgs e);
			/// <summary>
			/// Eventhandler for notification after the dragging a block from the favorites
			/// </summary>
			public event FinishDragEvent FinishDrag = null;


			#endregion

			#region Member fields

			private System.Collections.Generic.List<ImageListItem> m_Items;
			private int m_SelectedIndex;
			/// <summary>
			/// The icon of the item where the cursor pointed last
			/// </summary>
			private int m_HoverIndex;
			/// <summary>
			/// Is there an dragging active
			/// </summary>
			private bool m_Dragging;
			/// <summary>
			/// Where the mouse was down
			/// </summary>
			private System.Drawing.Point m_MouseDownPosition;
			/// <summary>
			/// The palette this image list lives, as it has no parent member and one is needed
			/// </summary>
			private PaletteFavorites m_ParentPalette;
			/// <summary>
			/// Tooltip handling
			/// </summary>
			private ToolTipInfo m_ToolTip;
			/// <summary>
			/// Tooltip Provider to load the help if the tool tip is removed
			/// </summary>
			private ITipInfoProvider m_TipInfoProvider;

			#endregion

			#region Properties

			/// <summary>
			/// Return the palette this control belongs to
			/// </summary>
			public PaletteFavorites ParentPalette
			{
				get { return m_ParentPalette; }
			}
			/// <summary>
			/// Size of one item
			/// </summary>
			protected int ItemWidth
			{
				get { return ITEM_WIDTH; }
			}
			/// <summary>
			/// Size of one item
			/// </summary>
			protected int ItemHeight
			{
				get { return ITEM_HEIGHT; }
			}

			/// <summary>
			/// Returns the selected index
			/// </summary>
			public int SelectedIndex
			{
				get { return m_SelectedIndex; }
				set { m_SelectedIndex = value; }
			}

			/// <summary>
			/// Returns the single selected item
			/// </summary>
			public ImageListItem SelectedItem
			{
				get
				{
					if (m_SelectedIndex >= 0 &&
						m_SelectedIndex < m_Items.Count)
					{
						return m_Items[m_SelectedIndex];
					}
					else
					{
						return null;
					}
				}
			}

			/// <summary>
			/// Return the list containing all list view items
			/// </summary>
			public System.Collections.Generic.List<ImageListItem> Items
			{
				get { return m_Items; }
			}

			#endregion

			#region Constructors, Destructors

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="parent">The parent control in important for the tooltip</param>
			public ImageListControl(PaletteFavorites parent)
			{
				m_SelectedIndex = -1;
				m_HoverIndex = -1;
				m_ParentPalette = parent;
				m_Dragging = false;
				this.BackColor = WEColorSettings.FavoritesImageListColor;

				m_Items = new System.Collections.Generic.List<ImageListItem>();

				m_TipInfoProvider = TipInfoProviderFactory.Create();
				m_ToolTip = new ToolTipInfo();

				// only required in CS, as vb does not use the IToolTipNotifications interface
				m_TipInfoProvider.Register(m_ToolTip);

				// registers the events for the tooltip
				m_ToolTip.ToolTipInfoRequest += new EventHandler<ToolTipInfoEventArgs>(ToolTip_ToolTipInfoRequest);
				m_ToolTip.AutoConnect(this);

			}
			/// <summary>
			/// Destructor
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				// Each item holds a subscription on its catalog entry; disposing removes it so
				// entries no longer refresh this control.
				foreach(ImageListItem item in m_Items)
				{
					item.Dispose();
				}

				m_ToolTip.ToolTipInfoRequest -= new EventHandler<ToolTipInfoEventArgs>(ToolTip_ToolTipInfoRequest);

				m_TipInfoProvider.Unregister(m_ToolTip);
				((IDisposable)m_TipInfoProvider).Dispose();

				base.Dispose(disposing);
			}
			#endregion

			#region Paint
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);

				Rectangle rectIcon, rectText, rectItem;
				Font textFont;
				Brush textBrush;
				int posX;
				Brush backBrush, itemBrush, hoverBrush;
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				textFont = new Font(EsConstants.FontNamePaletteFavorites, 6.0f);
				textBrush = new SolidBrush(WEColorSettings.FavoritesTextColor);
				itemBrush = new SolidBrush(WEColorSettings.FavoriteItemBackColor);
				hoverBrush = new SolidBrush(WEColorSettings.MouseHoverColor);
				Pen selectedPen = new Pen(WEColorSettings.FavoritesSelectionColor);

				// The 16 pixel icon starts at 12, centring it in the 40 pixel cell (12 + 16 + 12);
				// the text row sits at 40 - 12 - 2 = 26, and the background is the 36 by 36 square
				// inside a 2 pixel border.
				rectIcon = new Rectangle(TEXT_HEIGHT, BORDER, IMAGE_WIDTH, IMAGE_HEIGHT);
				rectText = new Rectangle(BORDER, ITEM_HEIGHT - TEXT_HEIGHT - BORDER, TEXT_WIDTH, TEXT_HEIGHT);
				rectItem = new Rectangle(BORDER, BORDER, TEXT_WIDTH, TEXT_WIDTH);
				posX = ITEM_WIDTH;
				// Items flow row-major from the left; posX is the right edge of the next cell, and
				// the row wraps once that would pass the width. Example: width 120 fits 3 cells,
				// matching the column count of GetIndexFromPosition and StartDrag.
				foreach (ImageListItem item in m_Items)
				{
					if (m_Items.IndexOf(item) == m_HoverIndex)
					{
						backBrush = hoverBrush;
					}
					else
					{
						backBrush = itemBrush;
					}
					item.Draw(e.Graphics, rectIcon, rectText, rectItem, textFont, textBrush, backBrush, sf);
					// The selection frame is drawn only while focused, which is why OnGotFocus and
					// OnLostFocus repaint.
					if (Focused && m_Items.IndexOf(item) == m_SelectedIndex)
					{
						e.Graphics.DrawRectangle(selectedPen, rectItem);
					}
					rectIcon.X += ITEM_WIDTH;
					rectText.X += ITEM_WIDTH;
					rectItem.X += ITEM_WIDTH;
					posX += ITEM_WIDTH;
					if (posX > Size.Width)
					{
						rectIcon.X = TEXT_HEIGHT;
						rectText.X = BORDER;
						rectItem.X = BORDER;
						rectIcon.Y += ITEM_HEIGHT;
						rectText.Y += ITEM_HEIGHT;
						rectItem.Y += ITEM_HEIGHT;
						posX = ITEM_WIDTH;
					}
				}

				textFont.Dispose();
				textBrush.Dispose();
				itemBrush.Dispose();
				hoverBrush.Dispose();
				selectedPen.Dispose();
			}
			#endregion

			#region Mouse
			// when dragging is possible starts the dragging operation
			protected override void OnMouseMove(MouseEventArgs e)
			{
				// if already dragging don't interfere please
				if (m_Dragging)
				{
					return;
				}
				// Dragging, but don't drag when not really moved
				if (e.Button == MouseButtons.Left && m_MouseDownPosition.X >= 0
					&& e.Location != m_MouseDownPosition)
				{
					// A drag starts on the first move with the left button held after pressing on
					// an item; the position check keeps a click without movement from dragging.
					StartDrag(e);
				}
				else
				{
					// look what icon we are over
					int index = GetIndexFromPosition(e.X, e.Y, true);
					// Tooltip and hover highlight update only when the cell under the cursor
					// changes; borders count as no cell.
					if (m_HoverIndex != index)
					{
						m_HoverIndex = index;
						if (m_ToolTip.ToolTipDisplayed && m_HoverIndex != -1)
						{
							m_ToolTip.HideToolTip(this);
						}
						m_ToolTip.ShowToolTip(this);
						this.Refresh();
					}
				}
				base.OnMouseMove(e);
			}
			/// <summary>
			/// Select icon at the position of the mouse click
			/// and remember the position for drag and drop
			/// </summary>
			protected override void OnMouseDown(MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left ||	e.Button == MouseButtons.Right)
				{
					// Right clicks select too, so the context menu acts on the clicked item.
					m_SelectedIndex = GetIndexFromPosition(e.X, e.Y, true);
					if (SelectedItem != null)
					{
						m_MouseDownPosition = e.Location;
						Invalidate(); // necessary when the mouse button was releaed outside the visible area.
					}
					else
					{
						// (-1, -1) marks a press on no item, which OnMouseMove reads to refuse a
						// drag.
						m_MouseDownPosition = new Point(-1, -1); // remove drag and drop
						m_SelectedIndex = -1;
						this.Refresh();
					}
				}

				base.OnMouseDown(e);
			}
			#endregion

			#region Keys

			protected override void OnGotFocus(EventArgs e)
			{
				if (m_SelectedIndex >= 0)
				{
					this.Refresh();
				}
				base.OnGotFocus(e);
			}

			protected override void OnLostFocus(EventArgs e)
			{
				if (m_SelectedIndex >= 0)
				{
					this.Refresh();
				}
				base.OnLostFocus(e);
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				if (m_HoverIndex >= 0)
				{
					m_HoverIndex = -1;
					this.Refresh();
				}
				base.OnMouseLeave(e);
			}

			// when pressed key in the palette control
			protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
			{
				m_ParentPalette.OnKeyUp(e);
			}
			#endregion

			// the user doulbe clicked in the palette
			protected override void OnDoubleClick(EventArgs e)
			{
				if (SelectedItem != null)
				{
					// create block instance
					CreateBlockInstance(((ImageListItem)SelectedItem).Entry);
				}

				base.OnDoubleClick(e);
			}

			public void CreateBlockInstance(Editor.Interfaces.ICatalogEntry catalogEntry)
			{
				if (catalogEntry != null)
				{
					PaletteFavorites palette = ParentPalette;
					PaletteInstructionsBase.InstanceCreater.CreateInstance(catalogEntry, palette.Control, palette.Editor);
				}
			}

			// recalculates the visible size of the palette
			protected override void OnParentChanged(EventArgs e)
			{
				base.OnParentChanged(e);
				if( this.ParentPalette != null)
				{
					// Sizes the list to the whole palette until ChangeLayout runs.
					Size = ParentPalette.UserControl.Size;
				}
			}

			public void RemoveItem(int index)
			{
				PaletteFavorites favorites = m_ParentPalette;
				// Out-of-range indexes, including -1 for no selection, are ignored; otherwise the
				// shortened list is saved at once.
				if ((index < 0) || (index >= Items.Count))
				{
					return;
				}
				Items.RemoveAt(index);
				this.Invalidate();
				favorites.WriteItems();
				ChangeLayout();
			}

			// Used for determining the index (1..n) of an item that was dropped.
			public int GetIndexFromPosition(int x, int y, bool inItemOnly)
			{
				// Returns a zero-based, row-major index. Example: width 120 gives 3 columns of 40,
				// so x 85, y 50 is column 2, row 1, index 5. The index may lie past the last item
				// when the cell is empty; a column or row that does not fit fully yields -1.
				int maxCols, col, row;

				int result = -1;

				maxCols = this.Size.Width / this.ItemWidth;
				col = x / this.ItemWidth;
				row = y / this.ItemHeight;

				if ((col + 1) * this.ItemWidth <= this.Size.Width)
				{
					if ((row + 1) * this.ItemHeight <= this.Size.Height)
					{
						result = col + (row * maxCols);
					}
				}
				// Don't drag if double click etc. inner border.
				if (inItemOnly && result >= 0)
				{
					// With inItemOnly, points within BORDER pixels of a cell edge count as no
					// item, e.g. x 81 lies 1 pixel into the third column and gives -1. Drops pass
					// false, so there the whole cell counts.
					var itemStartX = col * ITEM_WIDTH;
					var itemStartY = row * ITEM_HEIGHT;
					if (x - itemStartX <= BORDER || ITEM_WIDTH + itemStartX - x <= BORDER)
					{
						result = -1;
					}
					else if(y - itemStartY <= BORDER || ITEM_HEIGHT + itemStartY - y <= BORDER)
					{
						result = -1;
					}
				}
				return result;
			}

			// Set the layout of the image list. It depends on the size of the parent window.
			public void ChangeLayout()
			{
				// Example: a 192 by 240 palette with a 17 pixel scrollbar gives width 173 and 4
				// columns; 9 items give (2 + 1) * 40 = 120, always one row more than the full
				// rows. That is below 240, so height becomes 238 and the scrollbar width is given
				// back, as nothing scrolls.
				int vertScrollbarWidth = SystemInformation.VerticalScrollBarWidth; ;
				int parentWidth = this.ParentPalette.UserControl.Size.Width;
				int width = parentWidth;

				// Subtract two because of borders
				width -= vertScrollbarWidth + 2;
				if (width < ItemWidth)
				{
					width = ItemWidth;
				}
				int maxCols = width / ItemWidth;
				if (maxCols < 1)
				{
					maxCols = 1;
				}
				int height = ((m_Items.Count / maxCols) + 1) * ItemHeight;

				if(height < this.ParentPalette.UserControl.Size.Height)
				{
					height = this.ParentPalette.UserControl.Size.Height - 2;
					width += vertScrollbarWidth;
				}

				// UserControl_Layout calls back here when this control is resized, so the size is
				// set only on a change to keep the two from re-triggering each other.
				if (Size.Width != width || height != Size.Height)
				{
					Size = new Size(width, height);
				}
			}

			#region DragDrop
			protected void OnBeginDrag(BeginDragEventArgs e)
			{
				if (BeginDrag != null)
				{
					BeginDrag(this, e);
				}
			}

			protected void OnFinishDrag(FinishDragEventArgs e)
			{
				if (FinishDrag != null)
				{
					FinishDrag(this, e);
				}
			}

			private void StartDrag(MouseEventArgs e)
			{
				if (!m_Dragging)
				{
					if (0 <= m_SelectedIndex && m_SelectedIndex < m_Items.Count)
					{
						BeginDragEventArgs beginDragArgs;
						DragDropEffects dragResult;
						// Row and column follow the same row-major layout as OnPaint, so the drag
						// image is cut from the selected cell and imageOffset keeps the cursor at
						// the same point on it.
						int maxCols = Size.Width / this.ItemWidth;
						int row = m_SelectedIndex / maxCols;
						int col = m_SelectedIndex % maxCols;
						Image image;
						Rectangle imageBounds = new Rectangle(this.ItemWidth * col + BORDER, this.ItemHeight * row + BORDER,
							ITEM_WIDTH - BORDER, ITEM_HEIGHT - BORDER);
						DragImage dragImage;
						Point imageOffset = new Point(e.X - (col * ITEM_WIDTH), e.Y - (row * ITEM_HEIGHT));

						//Show drag image. ListBox has no drag image, use grid instead
						image = ImageFactory.FromControl(this, imageBounds);

						dragImage = new DragImage();
						beginDragArgs = new BeginDragEventArgs();
						beginDragArgs.MousePosition = e.Location;
						// BeginDrag handlers fill DataObject and Effects; the palette's handler
						// leaves Effects at None when it cannot provide data.
						OnBeginDrag(beginDragArgs);
						dragImage.BeginDrag(beginDragArgs.DataObject, image, imageOffset);

						//Initialize Drag&Drop Operation
						dragResult = DoDragDrop(beginDragArgs.DataObject, beginDragArgs.Effects);

						//Realese ressources
						dragImage.FinishDrag();
						dragImage.Dispose();

						OnFinishDrag(new FinishDragEventArgs(dragResult));
					}
				}
			}

			private void StopDrag()
			{
				m_Dragging = false;
			}
			#endregion // DragDrop
			/// <summary>
			/// User wants to see a tooltip
			/// </summary>
			/// <param name="sender"></param>
			/// <param name="e"></param>
			private void ToolTip_ToolTipInfoRequest(object sender, ToolTipInfoEventArgs e)
			{
				e.Cancel = true;
				m_ToolTip.ToolTipStandardText = "";
				m_ToolTip.CascadedTipInfo = null;
				e.ToolTipText = "";

				// Only the first request for a position shows a tip; other reasons keep it
				// cancelled with empty text.
				if (e.Reason != ToolTipReason.Initial)
				{
					return;
				}

				if (GetTooltipInfo())
				{
					e.Cancel = false;
					e.ToolTipText = m_ToolTip.ToolTipStandardText;
					e.FixedFormattedTipInfo = m_ToolTip.CascadedTipInfo;
				}
			}

			/// <summary>
			/// loads the xml tooltip and sets the text or the xml tooltip
			/// </summary>
			/// <returns></returns>
			public bool GetTooltipInfo()
			{
				ImageListItem moInfo = null;
				string sMOName = null;
				var hashStreams = new System.Collections.Generic.Dictionary<string, System.IO.Stream>();

				if (m_HoverIndex < 0 || m_HoverIndex >= m_Items.Count)
				{
					return false;
				}
				moInfo = m_Items[m_HoverIndex] as ImageListItem;

				if (moInfo == null)
				{
					return false;
				}

				// HelpReference wins over HelpId; with neither, the entry's plain tooltip text is
				// used.
				string helpReference = moInfo.Entry.HelpReference ?? moInfo.Entry.HelpId;
				if (!string.IsNullOrEmpty(helpReference))
				{
					m_TipInfoProvider.Resolve(helpReference, null, ref sMOName, ref hashStreams);
					if (!string.IsNullOrEmpty(sMOName))
					{
						m_ToolTip.ToolTipStandardText = moInfo.Entry.ToolTipText;
						// With streams the resolved value is parsed as a cascading XML tip; an
						// XmlException leaves only the plain text.
						if (hashStreams != null)
						{
							try
							{
								var tip = XmlSerializableExtensions.CreateFromXml<CascadingToolTip>(sMOName);
								m_ToolTip.CascadedTipInfo = TipInfoFactory.CreateTipInfo(tip, hashStreams);
							}
							catch (System.Xml.XmlException)
							{
								// ignoring: not a valid xmlTooltip, maybe plain text
							}
						}
						else
						{
							m_ToolTip.CascadedTipInfo = TipInfoFactory.CreateTipInfo(sMOName);
						}
					}
					else
					{
						m_ToolTip.ToolTipStandardText = moInfo.Entry.ToolTipText;
					}
				}
				else
				{
					m_ToolTip.ToolTipStandardText = moInfo.Entry.ToolTipText;
				}
				// True whenever the hover index is valid, even if the tooltip text is empty.
				return true;
			}

			/// <summary>
			/// returns the bounds of the item at the given index
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			private Rectangle GetItemRectangle(int index)
			{
				int x, y;
				int cols;
				// Same grid as OnPaint, without the border offset. Example: width 120 and index 5
				// give column 2, row 1, so x 80 and y 40.
				cols = this.Size.Width / ItemWidth;
				x = index % cols * ITEM_WIDTH;
				y = index / cols * ITEM_HEIGHT;

				return new Rectangle(x, y, TEXT_WIDTH, TEXT_WIDTH);
			}

			public Rectangle GetItemRectangle(PaletteFavorites.ImageListItem item)
			{
				// An item not in the list gets this 10 by 10 rectangle at the origin.
				Rectangle rc = new Rectangle(0,0,10,10);

				for(int i = 0 ; i < m_Items.Count ; i++)
				{
					if( m_Items[i] == item)
					{
						rc = GetItemRectangle(i);
						break;
					}
				}
				return rc;
			}

			protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
			{
				return new MSAAFavoritesImageList(this);
			}
		}

		/// <summary>
		/// Represents one symbol and its description in the ImageList
		/// </summary>
		internal class ImageListItem : IDisposable
		{
			#region Member fields
			/// <summary>
			/// enh. catalog entry with the tag 'Icon' referencing the icon
			/// </summary>
			private Editor.Interfaces.ICatalogEntry m_Entry;
			private ImageListControl m_Parent;
			#endregion

			// --------------------------------------------------------------------
			/// <summary>
			///     Constructor of object <see cref="ImageListItem" />.
			/// </summary>
			/// <param name="entry"></param>
			public ImageListItem(Editor.Interfaces.ICatalogEntry entry, ImageListControl parent)
			{
				m_Entry = entry;
				m_Parent = parent;
				// The subscription lasts until Dispose, which ImageListControl.Dispose calls for
				// every item still in the list.
				m_Entry.EntryChangedEvent += Entry_EntryChangedEvent;
			}
			/// <summary>
			/// Destructor
			/// </summary>
			#region IDisposable Members

			public void Dispose()
			{
				m_Entry.EntryChangedEvent -= Entry_EntryChangedEvent;
			}
			#endregion

			#region EventHandler

			private void Entry_EntryChangedEvent(object sender, EventArgs e)
			{
				m_Parent.Refresh();
			}
			#endregion // EventHandler

			#region Properties

			public string Identifier
			{
				get { return m_Entry.Id; }
			}

			public Editor.Interfaces.ICatalogEntry Entry
			{
				get { return m_Entry; }
			}

			#endregion

			#region Methods
			/// <summary>
			/// exists in this form as an entry in the array list will be cast to string so we need explicitly a ToString method
			/// </summary>
			public override string ToString()
			{
				return m_Entry.Name.ToString();
			}
			// --------------------------------------------------------------------
			/// <summary>
			///     Draw the symbol and text in the ImageList. This method draws one
			///     descript + icon after another separated by a certain border.
			///     When the ImageList is sized smaller than the full length of all
			///     items they will be wrapped.
			/// </summary>
			/// <param name="graphics"></param>
			/// <param name="rectIcon"></param>
			/// <param name="rectText"></param>
			/// <param name="rectItem"></param>
			/// <param name="font"></param>
			/// <param name="brush"></param>
			/// <param name="sf"></param>
			public void Draw(System.Drawing.Graphics graphics,
				System.Drawing.Rectangle rectIcon, System.Drawing.Rectangle rectText, System.Drawing.Rectangle rectItem,
				System.Drawing.Font font, System.Drawing.Brush brush, System.Drawing.Brush backBrush, System.Drawing.StringFormat fmt)
			{
				graphics.FillRectangle(backBrush, rectItem);
				graphics.DrawImage((Image)m_Entry.Icon.Bitmap(new Size(16, 16)), rectIcon);
				graphics.DrawString(m_Entry.Name.ToString(), font, brush, rectText, new StringFormat(fmt));
			}
			#endregion
		}

		// utility class to provide a efficient singleton for management of the different FC palettes
		// e.g. one for TC and one for extern and legacy targets esp. CTs
		static class StaticObject
		{

			// Methoden zum Veraendern der Liste

			// Method to add a palette to the list
			public static void AddFavoritesPalette(PaletteFavorites item)
			{
				// Init adds each palette and Dispose removes it; the static list is shared by
				// every palette in the process.
				m_Favorites.Add(item);
			}
			// Method to remove a palette from the list
			public static void RemoveFavoritesPalette(PaletteFavorites item)
			{
				m_Favorites.Remove(item);
			}

			// tell all open FC palettes to reread their favorites
			public static void ReadAllFavoritesPalettes(PaletteFavorites item)
			{
				// reread the palette for the same target
				foreach (var palette in m_Favorites)
				{
					// Palettes are matched by target name; the caller is skipped, as it already
					// shows the new list.
					if (palette.Target == item.Target && palette != item)
					{
						palette.ReadItems();
					}
				}
			}

			// The static member fields

			// The list with the FC palletes
			private static System.Collections.Generic.List<PaletteFavorites> m_Favorites = new System.Collections.Generic.List<PaletteFavorites>();
		}

	}
}
