/*
 * Shows a catalog of instruction entries as a tree inside a palette view, and lets the user drag,
 * copy, double-click or press Return to place an entry in the chart editor. CreateViewControl
 * makes the UserControl and runs InitializeComponent, which builds the InstructionTree. Init then
 * gets the catalog through the abstract GetCatalogEntries and hands it to the tree, so the view
 * has to exist before Init runs. The tree makes one node per entry, keeps the entry in the node's
 * Tag, and listens to entry and collection change events to refresh a node or rebuild the whole
 * tree. Drag and copy both use CreateClipboardSource, and instance creation goes from the editor's
 * command processor to its view.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Xml;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

using Siemens.Automation.UI.Controls;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.TrendControl;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Automation.UI.Theming;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.FormattedText.Model;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    using TreeView = Siemens.Automation.UI.Controls.TreeView;
    using TreeNode = Siemens.Automation.UI.Controls.TreeNode;
    using TreeNodeCollection = Siemens.Automation.UI.Controls.TreeNodeCollection;
    /// <summary>
    /// Summary description for PaletteInstructionsBase.
    /// </summary>
    internal abstract class PaletteInstructionsBase : PaletteBase
    {
        /// <summary>
        /// Created in InitializeComponent; Init calls SetDiagram on it directly, so
        /// CreateViewControl must have run first.
        /// </summary>
        private InstructionTree m_Tree;
        /// <summary>
        /// Kept once fetched, so GetCatalogEntries is not asked again while it is non-null; the
        /// palette disposes it in Dispose.
        /// </summary>
        private ICatalogCollection m_CatalogEntries = null;

        /// <summary>
        /// Label whose properties come from the resource entry named "Caption"; disposed and
        /// cleared in Dispose.
        /// </summary>
        private Siemens.Automation.UI.Controls.Label Caption;

        /// <summary>
        /// Table of context-menu commands. Each entry becomes one menu label, or a separator when
        /// TextId is empty, and OnKeyUp also compares it with released keys. It holds a single
        /// entry: Copy on Ctrl+C.
        /// </summary>
        static private readonly MenuItem[] s_MenuItems = new MenuItem[]{
            new MenuItem("CopyInstructionItemEntry",			TreeViewContextMenuCommandId.Copy,			System.Windows.Forms.Shortcut.CtrlC,	System.Windows.Forms.Keys.C,	System.Windows.Forms.Keys.Control)
        };


        /// <summary>
        /// One context-menu command. The shortcut is stored twice: as a Shortcut for the menu item,
        /// and as key plus modifier for the manual matching in OnKeyUp.
        /// </summary>
        protected struct MenuItem
        {
            /// <summary>
            /// Resource name looked up against the PaletteInstructionsBase type; an empty string
            /// makes the menu builder emit a separator instead of a label.
            /// </summary>
            public string TextId;
            public TreeViewContextMenuCommandId CommandId;
            public bool IsChecked;
            public Shortcut ShortcutKey;
            /// <summary>
            /// Key and modifier that OnKeyUp compares with KeyEventArgs.KeyCode and
            /// KeyEventArgs.Modifiers.
            /// </summary>
            public System.Windows.Forms.Keys ShortcutKeyKey;
            public System.Windows.Forms.Keys ShortcutKeyModifier;

            public MenuItem(string textId, TreeViewContextMenuCommandId commandId, Shortcut shortcut, System.Windows.Forms.Keys key, System.Windows.Forms.Keys modifier)
            {
                this.TextId = textId;
                this.CommandId = commandId;
                this.IsChecked = false;
                this.ShortcutKey = shortcut;
                this.ShortcutKeyKey = key;
                this.ShortcutKeyModifier = modifier;
            }
        };

		#region Child classes

		/// <summary>
		/// Tree view that mirrors the catalog. Every node created here carries its ICatalogEntry in
		/// Tag, and each handler reads the entry back from Tag to act on it.
		/// </summary>
		private class InstructionTree : TreeView
		{
			/// <summary>
			/// Registered with this tree in the constructor and used to turn an entry's help id or
			/// link into formatted flyover content; unregistered and disposed in Dispose.
			/// </summary>
			private ITipInfoProvider m_HelpInfoProvider;

            /// <summary>
            /// Catalog shown in the tree; assigned once by SetDiagram and set back to null in
            /// Dispose after its events are removed.
            /// </summary>
            private ICatalogCollection m_Entries;
            /// <summary>
            /// Owning palette, used to reach the working context for the clipboard service and the
            /// editor and UserControl for instance creation.
            /// </summary>
            private PaletteInstructionsBase m_palette;

			public InstructionTree(PaletteInstructionsBase palette)
			{
                m_palette = palette;
				//
				// Set member variables
				//
				AllowDrop = true;
				                
				Dock = System.Windows.Forms.DockStyle.Fill;
				Location = new System.Drawing.Point(0, 0);
				Name = "m_Tree";
				RightToLeft = System.Windows.Forms.RightToLeft.No;
				Size = new System.Drawing.Size(296, 328);
				TabIndex = 0;
				// Each entry icon is appended to this list, and node styles refer to icons by
				// their index in it.
				ImageList = new ImageList();
				ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
                ShowFullText = true;
                ShowObjectIcons = true;
				AllowMultiSelect = false; //has to be disabled for Drag&Drop;
                DisabledBackColor = WEColorSettings.InstructionsDisabledBackColor;
                BackColor = WEColorSettings.InstructionsBackColor;
                SeparatorLineColor = WEColorSettings.InstructionsSeparatorLineColor;

        		//
				// Register event handlers
				//
				BeginDrag += new TreeViewBeginDragEventHandler(InstructionTree_BeginDrag);
				FinishDrag += new TreeViewFinishDragEventHandler(InstructionTree_FinishDrag);
                ToolTipInfoRequest += new EventHandler<TreeViewToolTipInfoEventArgs>(InstructionTree_ToolTipInfoRequest);
                ContextMenuItemsEdit += new ContextMenuEventHandler(InstructionTree_ContextMenuItemsEdit);

                m_HelpInfoProvider = TipInfoProviderFactory.Create();
                m_HelpInfoProvider.Register(this);
			}

			/// <summary>
			/// Removes the handlers added in the constructor. When a catalog is attached, it also
			/// removes the per-entry and collection handlers, so those objects stop calling into a
			/// disposed tree.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				BeginDrag -= new TreeViewBeginDragEventHandler(InstructionTree_BeginDrag);
				FinishDrag -= new TreeViewFinishDragEventHandler(InstructionTree_FinishDrag);

				if (null != m_Entries)
				{
					// Runs while Nodes still holds the tagged entries, before m_Entries is
					// cleared.
					UnregisterCatalogEntryEvents(Nodes);
					m_Entries.CollectionChangedEvent -= new EventHandler<EventArgs>(EntriesChangedEvent);
					m_Entries = null;
				}

                ToolTipInfoRequest -= new EventHandler<TreeViewToolTipInfoEventArgs>(InstructionTree_ToolTipInfoRequest);
                ContextMenuItemsEdit -= new ContextMenuEventHandler(InstructionTree_ContextMenuItemsEdit);

                if (m_HelpInfoProvider != null)
                {
                    m_HelpInfoProvider.Unregister(this);
                }
                if (m_HelpInfoProvider != null) m_HelpInfoProvider.Dispose();

				base.Dispose(disposing);
			}

			/// <summary>
			/// Walks the whole node tree depth first and removes Entry_EntryChangedEvent from each
			/// tagged entry. A node without a catalog entry in Tag is skipped, but its children are
			/// still visited.
			/// </summary>
			private void UnregisterCatalogEntryEvents(TreeNodeCollection nodes)
			{
				foreach (TreeNode node in nodes)
				{
					ICatalogEntry entry = node.Tag as ICatalogEntry;
					if (entry != null)
					{
						entry.EntryChangedEvent -= new EventHandler<EventArgs>(Entry_EntryChangedEvent);			
					}
					UnregisterCatalogEntryEvents(node.Nodes);
				}
			}

            /// <summary>
            /// Effects start at None, so a drag over empty space or over a node without an entry
            /// carries no effect. The entry's clipboard source decides the allowed effects. The
            /// detached data object also gets an "Identifier" value of TargetName + "." + Id; for
            /// example, target "Lib" and id "Add" give "Lib.Add".
            /// </summary>
            private void InstructionTree_BeginDrag(object sender, BeginDragEventArgs e)
            {
                e.Effects = System.Windows.Forms.DragDropEffects.None;

                TreeNode treeNode = GetNodeAt(e.MousePosition);
                if (treeNode != null)
                {
                    ICatalogEntry catalogEntry = treeNode.Tag as ICatalogEntry;
                    if (catalogEntry != null)
                    {
                        IClipboardSource clipSource;
                        IFormatterCache clipFormatterCache;

                        CreateClipboardSource(catalogEntry, out clipSource, out clipFormatterCache);

                        if (clipSource != null)
                        {
                            e.Effects = clipSource.DoBeginDrag(clipFormatterCache);
                        }

                        // Detach runs whether or not a clipboard source exists, so a data object
                        // may still be set while Effects stays None.
                        e.DataObject = clipFormatterCache.Detach();

                        if (e.DataObject != null)
                        {
                            string identifier = catalogEntry.TargetName + "." + catalogEntry.Id;

                            e.DataObject.SetData("Identifier", identifier);
                        }
                    }
                }
            }

            /// <summary>
            /// Loads the clipboard service by name through the palette's DlcManager and asks it for
            /// a formatter cache built with a default Operation. The source is whatever the entry
            /// returns for IClipboardSource, so it is null when the entry offers none.
            /// </summary>
            private void CreateClipboardSource(ICatalogEntry entry, out IClipboardSource source, out IFormatterCache fmtCache)
            {
                Operation operation = default(Operation);

                IClipboardService clipboard = m_palette.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ClipboardService.Clipboard") as IClipboardService;

                fmtCache = clipboard.CreateFormatterCache(operation);
                source = entry.GetService(typeof(IClipboardSource)) as IClipboardSource;
            }

            private void InstructionTree_FinishDrag(object sender, FinishDragEventArgs e)
            {
            }

            /// <summary>
            /// Gets the tool tip or the flyover help of a tree node.
            /// </summary>
            /// <param name="sender">Not used</param>
            /// <param name="e">TreeViewToolTipInfoEventArgs for tree node the tool tip or help describing should be retrieved.</param>
            private void InstructionTree_ToolTipInfoRequest(object sender, TreeViewToolTipInfoEventArgs e)
			{
                // When a cancel is needed, display only a tool tip; else display a flyover help
                e.Cancel = true;
                // Both outputs are cleared first so a node without an entry shows neither text nor
                // formatted help; for such nodes Cancel stays true.
                e.ToolTipText = ""; ;
                e.FixedFormattedTipInfo = null;
                ICatalogEntry catalogEntry = e.TreeNode.Tag as ICatalogEntry;
				if (null != catalogEntry)
				{
                    e.ToolTipText = catalogEntry.ToolTipText;
                    // HelpReference wins whenever it is non-null; HelpId is used only when
                    // HelpReference is null. An empty HelpReference is not replaced and so skips
                    // formatted help.
                    string helpIdOrLink = catalogEntry.HelpReference ?? catalogEntry.HelpId;
                    if (String.IsNullOrEmpty(helpIdOrLink) == false)
                    {
                        string formatToolTipText = null;
                        Dictionary<string, System.IO.Stream> images = new Dictionary<string, System.IO.Stream>();
                        // Resolve fills the formatted text and can replace or null the image
                        // dictionary, since both are passed by ref.
                        m_HelpInfoProvider.Resolve(helpIdOrLink, null, ref formatToolTipText, ref images);
                        if (String.IsNullOrEmpty(formatToolTipText) == false)
                        {
                            // With images, the text is parsed as CascadingToolTip XML and combined
                            // with them; if parsing throws XmlException, only the plain
                            // ToolTipText remains. Without images, the raw text goes to the
                            // factory as it is.
                            if (images != null)
                            {
                                try
                                {
                                    CascadingToolTip tipInfo = XmlSerializableExtensions.CreateFromXml<CascadingToolTip>(formatToolTipText);
                                    e.FixedFormattedTipInfo = TipInfoFactory.CreateTipInfo(tipInfo, images);
                                }
                                catch (XmlException)
                                {
                                    // no valid xml format
                                }
                            }
                            else
                            {
                                e.FixedFormattedTipInfo = TipInfoFactory.CreateTipInfo(formatToolTipText);
                            }
                        }
                    }
                    // Cancel is cleared for every node that has an entry, even when no formatted
                    // help was found.
                    e.Cancel = false;
				}
			}

			/// <summary>
			/// Attaches the catalog only once: a null argument, or any call after the first, is
			/// ignored, so the first catalog cannot be replaced. The collection handler is added
			/// after the first fill, and later rebuilds read m_Entries.
			/// </summary>
			public void SetDiagram(ICatalogCollection entries)
			{
				if (null == m_Entries && null != entries)
				{
					m_Entries = entries;
                    
					InsertChildren(m_Entries, Nodes);	
                    m_Entries.CollectionChangedEvent += new EventHandler<EventArgs>(EntriesChangedEvent);            
				}
				
			}

			/// <summary>
			/// Adds one node per entry under parentNode and recurses into sub-entries. A non-null
			/// result from GetSubEntries makes a folder, even when it is empty; null makes a leaf,
			/// and the recursive call returns at once. An icon is appended at index
			/// ImageList.Images.Count, and every icon slot of the style points to it; with 3 images
			/// already present, the new icon gets index 3. Each entry is subscribed to
			/// EntryChangedEvent, which UnregisterCatalogEntryEvents later removes.
			/// </summary>
			protected void InsertChildren(ICollection<ICatalogEntry> entries, TreeNodeCollection parentNode)
			{
                if (entries != null)
                {
                    TreeNode treeNode;
                    int imageIndex = 0;
                    TreeViewNodeType treeNodeType;
                    Theme theme = ThemeManager.Instance.GetTheme();
                    foreach (ICatalogEntry entry in entries)
                    {
                        ICollection<ICatalogEntry> subEntries = entry.GetSubEntries();

                        if (subEntries != null)
                        {
                            // entry is a folder
                            treeNodeType = TreeViewNodeType.Folder;
                        }
                        else
                        {
                            // entry is a leaf
                            treeNodeType = TreeViewNodeType.Leaf;
                        }

                        treeNode = new TreeNode(entry.Name, treeNodeType);
                        treeNode.Tag = entry;

                        if (entry.Icon != null)
                        {
                            imageIndex = ImageList.Images.Count;
                            ImageList.Images.Add(entry.Icon.Bitmap());
                            treeNode.Style = new StyleInfo
                            {
                                BackColor = theme.Color.Navigator,
                                FontColor = theme.Color.Font,
                                Font = theme.Font.Default,
                                ObjectIconIndex = imageIndex,
                                DisabledExtraIconIndex = imageIndex,
                                DisabledFirstOverlayIconIndex = imageIndex,
                                DisabledFolderClosedIconIndex = imageIndex,
                                DisabledFolderOpenedIconIndex = imageIndex,
                                DisabledObjectIconIndex = imageIndex,
                                DisabledSecondOverlayIconIndex = imageIndex,
                                DisabledStatusIconIndex = imageIndex,
                                ExtraIconIndex = imageIndex,
                                FirstOverlayIconIndex = imageIndex,
                                FolderClosedIconIndex = imageIndex,
                                FolderOpenedIconIndex = imageIndex,
                                SecondOverlayIconIndex = imageIndex,
                                StatusIconIndex = imageIndex
                            };
                        }

                        parentNode.Add(treeNode);

                        entry.EntryChangedEvent += new EventHandler<EventArgs>(Entry_EntryChangedEvent);

                        InsertChildren(subEntries, treeNode.Nodes);
                    }
                }
			}
			
			/// <summary>
			/// Refreshes the node of a changed entry: the text is set from Name, and when the entry
			/// has an icon, a 16x16 bitmap is appended with a fresh style. Each such change adds
			/// one image to the list. A sender that is not a catalog entry, or not found in the
			/// tree, is ignored.
			/// </summary>
			private void Entry_EntryChangedEvent(object sender, EventArgs e)
			{
				ICatalogEntry entry = sender as ICatalogEntry;
				if (null == entry)
				{
					return;
				}

				TreeNode treeNode = FindTreeNode(entry, Nodes);
				if (null != treeNode)
				{
					treeNode.MultiLanguageText = entry.Name;

					if (entry.Icon != null)
					{
                        Theme theme = ThemeManager.Instance.GetTheme();
                        int imageIndex = ImageList.Images.Count;
                        ImageList.Images.Add(entry.Icon.Bitmap(new Size(16, 16)));
                        treeNode.Style = new StyleInfo
                        {
                            BackColor = theme.Color.Navigator,
                            FontColor = theme.Color.Font,
                            Font = theme.Font.Default,
                            ObjectIconIndex = imageIndex,
                            DisabledExtraIconIndex = imageIndex,
                            DisabledFirstOverlayIconIndex = imageIndex,
                            DisabledFolderClosedIconIndex = imageIndex,
                            DisabledFolderOpenedIconIndex = imageIndex,
                            DisabledObjectIconIndex = imageIndex,
                            DisabledSecondOverlayIconIndex = imageIndex,
                            DisabledStatusIconIndex = imageIndex,
                            ExtraIconIndex = imageIndex,
                            FirstOverlayIconIndex = imageIndex,
                            FolderClosedIconIndex = imageIndex,
                            FolderOpenedIconIndex = imageIndex,
                            SecondOverlayIconIndex = imageIndex,
                            StatusIconIndex = imageIndex
                        };
					}
				}
			}

			/// <summary>
			/// Depth-first search that compares the entry with each node's Tag through Equals. It
			/// returns the first match in tree order, or null when none matches; a match at a node
			/// ends the search before its children are checked.
			/// </summary>
			private TreeNode FindTreeNode(ICatalogEntry entry, TreeNodeCollection collection)
			{
				TreeNode foundNode = null;
				foreach (TreeNode node in collection)
				{
					if (entry.Equals(node.Tag))
					{
						foundNode = node;
						break;
					}

					if (0 < node.Nodes.Count)
					{
						foundNode = FindTreeNode(entry, node.Nodes);
						if (null != foundNode)
						{
							break;
						}
					}
				}

				return foundNode;
			}
		

			/// <summary>
			/// Rebuilds the tree when the catalog collection changes. It records which nodes are
			/// expanded, removes the entry handlers, clears the nodes, refills them from m_Entries,
			/// and re-expands nodes whose texts match. Layout stays suspended for the whole
			/// rebuild.
			/// </summary>
			private void EntriesChangedEvent(object sender, EventArgs e)
			{
                SuspendLayout();

                TreeNodes opennodes = new TreeNodes(null);
                GetOpenNodes(ref opennodes);

				// Must run before Clear; afterwards the old nodes, and with them their entries,
				// can no longer be reached.
				UnregisterCatalogEntryEvents(Nodes);
				Nodes.Clear();
				InsertChildren(m_Entries, Nodes);

                OpenNodes(opennodes, Nodes);

                ResumeLayout();
			}			

			/// <summary>
			///  This collection can be used to open all nodes with the
			///  same names in a modified tree.
			///  </summary>
			private struct TreeNodes 
			{
				/// <summary>
				/// Text of the saved node, or empty for the root record whose Node is null. Only
				/// this text is used to find the node again after a rebuild.
				/// </summary>
				public string Text;
				public TreeNode Node;
				/// <summary>
				/// Expanded children, each recorded with its own expanded children.
				/// </summary>
				public List<TreeNodes> Subnodes;

				public TreeNodes(TreeNode node) 
				{
					this.Node = node;
					if (node == null) 
					{
						this.Text = "";
					}
					else 
					{
						this.Text = node.Text;
					}
					Subnodes = new List<TreeNodes>();
				}
			}

			/** 
			 *  Gets all open nodes
			 */
			private void GetOpenNodes(ref TreeNodes nodes) 
			{
				// A null Node marks the root record, so the top-level Nodes collection is scanned.
				// Collapsed nodes are not recorded and their children are not visited, so an
				// expanded node under a collapsed parent is not restored.
				TreeNodeCollection coll;

				if (nodes.Node == null) 
				{
					coll = Nodes;
				}
				else 
				{
					coll = nodes.Node.Nodes;
				}

				foreach (TreeNode node in coll) 
				{
					if (node.IsExpanded) 
					{
						TreeNodes n = new TreeNodes(node);
						// n is a struct, so it is filled through ref before being added; the child
						// list it holds is the same list in both copies.
						GetOpenNodes(ref n);
						nodes.Subnodes.Add(n);
					}
				}
			}

			/** 
			 *  Opens all nodes
			 */
			private void OpenNodes(TreeNodes nodes, TreeNodeCollection treeNodes) 
			{
				// Matches saved records to the new nodes by text, level by level. Every node with
				// a matching text is expanded, so two siblings with the same name both open. Saved
				// texts with no matching node are skipped.
				foreach (TreeNodes n in nodes.Subnodes) 
				{
					foreach (TreeNode node in treeNodes) 
					{
						if (node.Text == n.Text) 
						{
							node.Expand();
							OpenNodes(n, node.Nodes);
						}
					}
				}
			}		
       
	


            /// <summary>
            /// The menu is always cleared and stays empty when the cursor is over no node.
            /// Otherwise each table entry with text becomes a label only when CheckEntry accepts
            /// the node's entry, and an entry with empty text becomes a separator.
            /// </summary>
            private void InstructionTree_ContextMenuItemsEdit(object sender,
                ContextMenuEventArgs contextMenuEventArgs)
            {
                if (contextMenuEventArgs == null)
                {
                    return;
                }

                // The event location is converted from screen to client coordinates before hit
                // testing.
                TreeNode treeNode = GetNodeAt(PointToClient(contextMenuEventArgs.Location));

                contextMenuEventArgs.ContextMenu.Clear();

                //
                // Add custom menu entries
                //
                if (null == treeNode)
                {
                    return;
                }


                IBarItem barItem;

                for (int i = 0; i < PaletteInstructionsBase.s_MenuItems.Length; ++i)
                {
                    if (PaletteInstructionsBase.s_MenuItems[i].TextId.Length > 0)
                    {
                        ICatalogEntry entry = treeNode.Tag as ICatalogEntry;

                        // Commands the entry cannot perform are left out of the menu.
                        if (!CheckEntry(s_MenuItems[i], entry))
                        {
                            continue;
                        }

                        MultiLanguageString text = new MultiLanguageString(PaletteInstructionsBase.s_MenuItems[i].TextId, typeof(PaletteInstructionsBase));

                        IActionItem actionItem = new DefaultActionItem(text);
                        actionItem.CommandID = PaletteInstructionsBase.s_MenuItems[i].CommandId;
                        actionItem.ShortcutKeys = PaletteInstructionsBase.s_MenuItems[i].ShortcutKey;
                        // The click goes to ActionItem_Click, which acts on SelectedNode rather
                        // than on the node found under the cursor here.
                        actionItem.Click += new CommandEventHandler(this.ActionItem_Click);

                        barItem = contextMenuEventArgs.ContextMenu.BarItemBuilder.CreateLabel(actionItem);
                    }
                    else
                    {
                        barItem = contextMenuEventArgs.ContextMenu.BarItemBuilder.CreateSeparator();
                    }

                    contextMenuEventArgs.ContextMenu.Add(barItem);
                }
            }

            /// <summary>
            /// Only Copy is recognised, and it is allowed when the entry provides an
            /// IClipboardSource. Any other command id returns false and is therefore not shown.
            /// </summary>
            private bool CheckEntry(MenuItem menuItem, ICatalogEntry entry)
            {
                bool rc = false;

                switch (menuItem.CommandId)
                {
                    case TreeViewContextMenuCommandId.Copy:
                        rc = entry.GetService(typeof(IClipboardSource)) is IClipboardSource;
                        break;
                    default:
                        break;
                }
                return rc;
            }
            
            /// <summary>
            /// Runs a command from a menu click or from OnKeyUp. For Copy, the selected entry's
            /// clipboard source fills a formatter cache. The detached data object gets the same
            /// "Identifier" value as a drag and is then put on the clipboard. Nothing happens when
            /// no node is selected, the entry has no clipboard source, or no data object results.
            /// </summary>
            private void ActionItem_Click(object sender, System.EventArgs e)
            {
                DefaultActionItem actionItem = sender as DefaultActionItem;

                if ( actionItem.CommandID is TreeViewContextMenuCommandId)
                {
                    TreeViewContextMenuCommandId commandId = ((TreeViewContextMenuCommandId)actionItem.CommandID);

                    switch (commandId)
                    {
                        case TreeViewContextMenuCommandId.Copy:
                            
                            // Here the clipboard service comes from the working context as a
                            // service container, while CreateClipboardSource loads it through
                            // DlcManager.
                            IPlatformServiceContainer serviceContainer = (IPlatformServiceContainer)m_palette.WorkingContext;

                            IClipboardService clipboard = serviceContainer.GetService("Siemens.Automation.CommonServices.ClipboardService.Clipboard") as IClipboardService;

                            ICatalogEntry catalogEntry = this.SelectedNode != null ? this.SelectedNode.Tag as ICatalogEntry : null;

                            if (catalogEntry != null)
                            {
                                IClipboardSource clipSource = null;
                                IFormatterCache clipFormatterCache = null;

                                CreateClipboardSource(catalogEntry, out clipSource, out clipFormatterCache);

                                if ( clipSource != null && clipFormatterCache != null)
                                {
                                    //
                                    // Transfer "Copy" request to clip source
                                    //
                                    clipSource.ProvideCopyData(clipFormatterCache, true);

                                    //
                                    // Get data object from formatter cache
                                    //
                                    IDataObject dataObject = clipFormatterCache.Detach();

                                    //
                                    // If data could be copied to object
                                    //
                                    if (dataObject != null)
                                    {

                                        //
                                        // Add any meta information
                                        //
                                        string identifier = catalogEntry.TargetName + "." + catalogEntry.Id;

                                        dataObject.SetData("Identifier", identifier);

                                        //
                                        // Put data object onto clipboard
                                        //
                                        clipboard.SetClipboardData(dataObject);
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            /// <summary>
            /// Double-clicking a node creates an instance of its entry; CreateBlockInstance ignores
            /// folders and nodes without an entry. The base handler runs afterwards in every case.
            /// </summary>
            protected override void OnDoubleClick(EventArgs e)
            {
                System.Drawing.Point location = ((System.Windows.Forms.MouseEventArgs)(object)e).Location;

                TreeNode treeNode = GetNodeAt(location);

                if ((null != treeNode))
                {
                    CreateBlockInstance(treeNode.Tag as ICatalogEntry);
                }

                base.OnDoubleClick(e);
            }

            /// <summary>
            /// Compares the released key with each table entry. A match runs when the entry needs
            /// no modifier, or when its modifier shares any bit with the pressed modifiers. It runs
            /// through ActionItem_Click with a new action item that carries only the command id.
            /// For Ctrl+C, KeyCode is Keys.C and Modifiers contains Control, so Copy runs and the
            /// loop stops.
            /// </summary>
            protected override void OnKeyUp(KeyEventArgs e)
            {
                //
                // Go thru available menu commands...
                //
                for (int i = 0; i < s_MenuItems.Length; ++i)
                {
                    //
                    // ... find the one requested
                    //
                    if (e.KeyCode == s_MenuItems[i].ShortcutKeyKey)
                    {
                        if (s_MenuItems[i].ShortcutKeyModifier == System.Windows.Forms.Keys.None ||
                            (s_MenuItems[i].ShortcutKeyModifier & e.Modifiers) != 0)
                        {

                            //
                            // ... and initiate the command
                            //
                            DefaultActionItem actionItem = new DefaultActionItem("Dummy");
                            actionItem.CommandID = s_MenuItems[i].CommandId;

                            ActionItem_Click(actionItem, new System.EventArgs());
                            break;
                        }
                    }
                }

                // Return is handled after the table loop and does not depend on it; it places the
                // selected node's entry.
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.Return:
                        if (this.SelectedNode != null)
                            CreateBlockInstance(this.SelectedNode.Tag as ICatalogEntry);
                        break;
                }
                base.OnKeyUp(e);
            }

            /// <summary>
            /// Only leaves create instances: a null entry, or one whose GetSubEntries is non-null,
            /// is ignored.
            /// </summary>
            public void CreateBlockInstance(ICatalogEntry catalogEntry)
            {
                if (catalogEntry != null && catalogEntry.GetSubEntries() == null)
                {
                    InstanceCreater.CreateInstance(catalogEntry, m_palette.UserControl, m_palette.Editor);
                }
            }
        }

	    /// <summary>
	    /// Goes from the editor to its command processor as EsCommandProcessor, then to that
	    /// processor's Editor, then to its View as CfcEditor, and asks that view to create a
	    /// control from the entry. If any step is null or of another type, the method ends without
	    /// doing anything.
	    /// </summary>
	    public static class InstanceCreater
        {
            public static void CreateInstance(ICatalogEntry entry, Control parent, IEsEditor editor)
            {
                if (editor != null)
                {
                    EsCommandProcessor esCommandProcessor;

                    esCommandProcessor = editor.CommandProcessor as EsCommandProcessor;

                    if (esCommandProcessor != null )
                    {
                        EsEditor esEditor;

                        esEditor = esCommandProcessor.Editor;

                        if (esEditor != null)
                        {
                            CfcEditor cfcEditor;

                            cfcEditor = esEditor.View as CfcEditor;

                            if (cfcEditor != null)
                            {
                                cfcEditor.CreateControlFromClipboardSource(entry);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        public PaletteInstructionsBase()
		{
        }

        /// <summary>
        /// Creates the tree and adds it to UserControl, which CreateViewControl must already have
        /// set. Derived palettes override this method, create their own caption, and then call this
        /// base version.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(PaletteInstructionsBase));

            Caption = new Siemens.Automation.UI.Controls.Label();

            resourceManager.ApplyResources(this.Caption, "Caption");

            this.UserControl.SuspendLayout();

            this.m_Tree = new InstructionTree(this);

            this.UserControl.Controls.Add(this.m_Tree);

            this.UserControl.Name = "PaletteInstructionsBase";

            this.UserControl.Size = new System.Drawing.Size(296, 328);

            this.UserControl.ResumeLayout(false);
        }
        /// <summary>
        /// Disposes the caption, the tree and the catalog, and the finally block makes sure the
        /// base Dispose runs even if one of these throws. The tree is disposed first, and its
        /// Dispose removes the catalog handlers before the catalog itself is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
            try
            {
				// Dispose all managed resources.
				if (null != this.Caption)
				{
					this.Caption.Dispose();
					this.Caption = null;
				}

                if (m_Tree != null)
                {
                    m_Tree.Dispose();
                    m_Tree = null;
                }
                if (m_CatalogEntries != null)
                {
                    m_CatalogEntries.Dispose();
                    m_CatalogEntries = null;
                }
            }
            finally
            {
                // Call parent's Dispose
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// UserControl is assigned before InitializeComponent because that method adds the tree to
        /// it.
        /// </summary>
        protected override Siemens.Automation.UI.Controls.UserControl CreateViewControl(bool isVisible)
        {
            base.UserControl = new Siemens.Automation.UI.Controls.UserControl();

            InitializeComponent();

            return base.UserControl;
        }

        /// <summary>
        /// Supplies the catalog to display. Init calls it whenever no catalog is stored, so a null
        /// result leads to another call on the next Init.
        /// </summary>
        protected abstract ICatalogCollection GetCatalogEntries();

        /// <summary>
        /// Returns false while no editor is attached. Otherwise it fetches the catalog if none is
        /// stored and passes it to the tree. Since SetDiagram ignores later calls, repeated Init
        /// calls keep showing the first catalog.
        /// </summary>
        protected override bool Init()
        {
            //
            // Do nothing, if no editor has been attached yet
            //
            if (this.Editor == null)
            {
                return false;
            }

            //
            // Determine catalog entries to be displayed
            //
            if (m_CatalogEntries == null)
            {
                m_CatalogEntries = GetCatalogEntries();
            }

            //
            // Display entries
            //
            m_Tree.SetDiagram(m_CatalogEntries);

            return true;
        }
    }
}
