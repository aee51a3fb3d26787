using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Siemens.Automation.Setup.Sia.Gui.Properties;
using Siemens.Automation.Setup.Sia.Gui.Environ;
using System.IO;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine;
namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
    /// <summary>
    /// Folder picker over the install drives. Folders load lazily: each node gets a "*" placeholder
    /// child so it shows an expander, and the first expand swaps it for the real subfolders.
    /// </summary>
    public class ControlTreeviewFolder : System.Windows.Forms.UserControl
	{
        string m_ShowDir;
        bool m_ShowSystemFolder;
        public delegate void SelectionChangedEventHandler(TreeNode ActiveNode, string SelectedNode, string FullPath);
        public event SelectionChangedEventHandler SelectionChanged;
        public ControlTreeviewFolder()
            : base()
        {
            InitializeComponent();
            FillImageList();
        }

        public void ApplyResources(Ressources oResources )
		{
            this.TreeView1.Font = oResources.GetFontInformation().ContentFont ;
		}

		public void ShowAllLocalDrives()
		{
			this.TreeView1.Nodes.Clear();
			try
			{
               
				TreeNode objItem = null;
                foreach (DriveInfo objDrive in Installer.InstallDrives)
				{
					objItem = new TreeNode();
					objItem.ImageIndex = 2;
					objItem.SelectedImageIndex = 2;
					// The drive name ends in its root backslash, e.g. "C:\". With the tree's
					// separator, a subfolder's FullPath becomes "C:\\Windows", which later code
					// reduces to "C:\Windows".
					objItem.Text = objDrive.Name;
					objItem.Tag = objDrive.Name;
					this.TreeView1.Nodes.Add(objItem);
					objItem.Nodes.Add("*");
				}
			}
			catch (Exception excThrown)
			{
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, excThrown.Message, "ControlTreeviewFolder", "ShowAllLocalDrives");
			}
		}//ShowAllLocalDrives

		public string ShowDir
        {
            set
            {
                // Navigation happens at once, on the nodes present at that moment.
                this.m_ShowDir = value;
				NavigateToDir();
            }
        }

        public bool ShowSystemFolder
        {
            set
            {
                // This is read only when a folder's children load. It must be set before nodes are
                // expanded, and folders already loaded keep their content.
                this.m_ShowSystemFolder = value;
            }
        }
        
		#region FillImageList()
		/// <summary>
		/// Befuellen des Picture-Arrays.
		/// </summary>
		private void FillImageList()
		{
			try
			{
                // Keys are added in order, so the indices are 0 closed folder, 1 open folder, 2
                // drive and 3 new folder. Every ImageIndex in this control relies on that order.
                this.ImageList1.Images.Add("0", Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Folder_Close);
                this.ImageList1.Images.Add("1", Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Folder_Open);
                this.ImageList1.Images.Add("2", Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Drive);
                this.ImageList1.Images.Add("3", Siemens.Automation.Setup.Sia.Gui.Properties.Resources.Treeview_Folder_New);
			}
			catch (Exception excThrown)
			{
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, excThrown.Message, "ControlTreeviewFolder", "FillImageList");
			}
		}//FillImageList

		#endregion FillImageList()

		#region FindNode()
		/// <summary>
		/// Die Collection ParentNodes nach dem Text durchsuchen und den entsprechen des Treenode zurueckgeben.
		/// </summary>
		/// <param name="ParentNodes">Die zu durchsuchende Collection.</param>
		/// <param name="Text">Der zu suchende Text.</param>
		/// <returns>Im Erfolgsfall der gesuchte Treenode. In allen anderen Faellen null</returns>
		private TreeNode FindNode(TreeNodeCollection ParentNodes, string Text)
		{
			try
			{
                
				TreeNode oNode = null;

				foreach (TreeNode oParentNode in ParentNodes)
				{
					// The comparison is case-insensitive on the visible text. The first match
					// wins, and null means no match.
					if (String.Compare(oParentNode.Text, Text, true) == 0)
					{
						oNode = oParentNode;
						break;
					}
				}

				return oNode;
			}
			catch (Exception excThrown)
			{
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, excThrown.Message, "ControlTreeviewFolder", "FindNode");
				return null;
			}
		}//FindNode

		#endregion FindNode()

		#region GetFolders()

		/// <summary>
		/// Abfragen der Ordnerliste zu einem Node.
		/// </summary>
		/// <param name="ParentNode">Der Node zu dem die Ordnerliste abgefragt wird.</param>
		private void GetFolders(TreeNode ParentNode)
		{
			DirectoryInfo objParentDir = new DirectoryInfo(ParentNode.FullPath + @"\");
			bool blnShow = false;

			try
			{
				foreach (DirectoryInfo objSubDir in objParentDir.GetDirectories())
				{
					TreeNode objSubNode = new TreeNode();

					if (((objSubDir.Attributes & FileAttributes.System) == FileAttributes.System)
						|| ((objSubDir.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden))
					{
                        blnShow = m_ShowSystemFolder;                        
					}
					else
					{
						blnShow = true;
					}

					if (blnShow)
					{
						objSubNode.Text = objSubDir.Name;
						objSubNode.ImageIndex = 0;
						objSubNode.SelectedImageIndex = 0;
						ParentNode.Nodes.Add(objSubNode);
						// Every folder gets the placeholder, so even an empty one shows an
						// expander until it is opened.
						objSubNode.Nodes.Add("*");
					}
				}
			}
			catch (Exception excThrown)
			{
				// Only a drive root such as "C:\" has a FullPath of length 3, so its failure is
				// reported as a drive that is not ready.
				if (ParentNode.FullPath.Length == 3)
				{
                    MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, "Drive " + ParentNode.FullPath + " is not ready." + Environment.NewLine + excThrown.Message, "ControlTreeviewFolder", "FindNode");
				}//if
				else
				{
                    MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, "Cannot view files for: " + ParentNode.FullPath.Replace(@"\\", @"\") + "." + Environment.NewLine + "Access to the path is denied." + Environment.NewLine + excThrown.Message, "ControlTreeviewFolder", "FindNode");
				}//else
			}//catch (Exception excThrown)
		}//GetFolders

		#endregion GetFolders()

		#region NavigateToDir()

		private void NavigateToDir()
		{
			try
			{
				string[] strPathArray = null;
				TreeNode objNode = null;
				TreeNodeCollection colParentNodes = null;
				TreeNodeDirectoryVirtual objTreeNode = null;
				TreeNode objFoundNodeFulfillingCriteriaTypings = null;

				if (m_ShowDir.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
				{
					// letztes Symbol entfernen (Zero based)
                    m_ShowDir = m_ShowDir.Substring(0, m_ShowDir.Length - 1);
				}//if

                //
                // At the end of this method, the treeview shows the last existing folder of the path.
                // 
				strPathArray = m_ShowDir.Split(new char[] { '\\' }); // "Aufsplitten des uebergebenen Pfads in einzelnen Ordnernamen.
				// Example: "C:\Program Files\App\" loses its trailing backslash and splits into
				// "C:", "Program Files" and "App". Below, "C:" becomes "C:\" to match the drive
				// node text.
				colParentNodes = TreeView1.Nodes;
                // Searching at the drives througout the whole directories-path given as the parameter.
				foreach (String n in strPathArray)
				{
					// Der letze Pfadteil bezeichnet den anzuzeigenden Pfad (Dir). Daher muss der erste Pfadteil
					// Evntl. ein Laufwerksbuchstabe sein?
					string strFindPath = n;
                    // The first folder after the drive-character holds a ":", hence in order to be recognized this ":" must be extended
                    // by a "\" followed by the path's name.
					if (strFindPath.IndexOf(@":", StringComparison.OrdinalIgnoreCase) != -1)
					{
						strFindPath += @"\";
					}//if

					// Den Treenode mit der gegebenen Beschriftung suchen
					objNode = FindNode(colParentNodes, strFindPath);
					if (objNode == null)
					{
						// Nicht gefunden. Neuen Treenode anhÃ¤ngen.
						objTreeNode = new TreeNodeDirectoryVirtual();
						objTreeNode.Text = strFindPath;
						// A segment missing from the tree is appended as a virtual node, and the
						// later segments go beneath it. A top-level segment has no parent, so a
						// drive not in the tree ends in the logged exception with nothing
						// selected.
						colParentNodes.Add(objTreeNode);

						// Ein Sonderfall kann nun dann zustande kommen, wenn der Parent-Node aufgeklappt ist.
						// In diesem Falle wurde dieser Node bereits ausgelesen und zeigt nun keine Subnodes auf,
						// die ueber neue Ordner Auskunft geben, welche gerade erst angelegt wurden.
						// In essence: this expands the parent node whose name was given by the user in the path when triggering the directory-creation.
                        objTreeNode.Parent.Expand();

						colParentNodes = objTreeNode.Nodes;
						objFoundNodeFulfillingCriteriaTypings = objTreeNode;
					}//if
					else
					{
						// Expanding first fills the children through BeforeExpand. Without it, the
						// next segment would be searched only among the "*" placeholder.
						objNode.Expand();
						colParentNodes = objNode.Nodes;
						// this path is expandeable hence - inform the next loop-iteration that it exists
						objFoundNodeFulfillingCriteriaTypings = objNode;
					}//else

				}//foreach

				// Selecting raises AfterSelect, which reports the last segment's node, found or
				// virtual, through SelectionChanged.
				if (objFoundNodeFulfillingCriteriaTypings != null)
				{
                    // now: if there is a last existing folder, show the whole treeview-content down to the needed path.
					TreeView1.SelectedNode = objFoundNodeFulfillingCriteriaTypings;
				}//if
			}
			catch (Exception excThrown)
			{
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, excThrown.Message, "ControlTreeviewFolder", "NavigateToDir");
			}//catch (Exception excThrown)
		}//NavigateToDir

		#endregion NavigateToDir()

		#region TreeView1_AfterSelect
		private void TreeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				string fullpath = TreeView1.SelectedNode.FullPath.Replace(@"\\", @"\");
				if (null != SelectionChanged)
					SelectionChanged(TreeView1.SelectedNode, TreeView1.SelectedNode.Text, fullpath);
			}
			catch (Exception excThrown)
			{
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, excThrown.Message, "ControlTreeviewFolder", "TreeView1_AfterSelect");
			}//catch (Exception excThrown)

		}//TreeView1_AfterSelect

		#endregion

		#region TreeView1_BeforeCollapse()
		private void TreeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			try
			{
				// IndexOf returns -1 when ":\" is absent, so the sum is 0 only for folder nodes.
				// Drive nodes keep their icon.
				if ((e.Node.Text.IndexOf(@":\", 0, StringComparison.OrdinalIgnoreCase) + 1) != 0)
				{
					// Hierbei handelt es sich um einen Laufwerksbuchstaben und somit um keinen Ordner.
					return;
				}

				try
				{
					// A top-level folder node has no Parent. The exception is caught below, and
					// the node gets the drive icon.
					if ((e.Node.Parent.IsExpanded) == true)
					{
						e.Node.ImageIndex = 0;
						e.Node.SelectedImageIndex = 0;
					}//if
					else
					{
						e.Node.ImageIndex = 2;
						e.Node.SelectedImageIndex = 2;
					}//else

				}
				catch
				{
					e.Node.ImageIndex = 2;
					e.Node.SelectedImageIndex = 2;
				}
			}
			catch (Exception excThrown)
			{
                MessageSender.RaiseLogMessage(this.ToString(), LogMessageSeverity.Error, excThrown.Message, "ControlTreeviewFolder", "TreeView1_BeforeCollapse");
			}//catch

		}//TreeView1_BeforeCollapse()
		#endregion

		#region TreeView1_BeforeExpand()
		private void TreeView1_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			try
			{
				// The placeholder is removed before loading, so the children are fetched only
				// once. Failures are shown in a message box, not logged.
				if (e.Node.Nodes[0].Text == "*")
				{
					e.Node.Nodes[0].Remove();
					GetFolders(e.Node);
				}//if
			}//try
			catch (Exception excThrown)
			{
				MessageBox.Show("Unable to expand " + e.Node.FullPath + ":" + excThrown.ToString());
			}//catch

			if (e.Node.GetNodeCount(false) > 0)
			{
				if ((e.Node.Text.IndexOf(@":\", 0, StringComparison.OrdinalIgnoreCase) + 1) != 0)
				{
					// Hierbei handelt es sich um einen Laufwerksbuchstaben und somit um keinen Ordner.
					return;
				}

				try
				{
					// Nodes showing image 3 keep it. A folder still without children after loading
					// keeps its icon.
					if ((e.Node.Parent.IsExpanded == true) & (e.Node.ImageIndex != 3))
					{
						e.Node.ImageIndex = 1;
						e.Node.SelectedImageIndex = 1;
					}//if
					else if (e.Node.ImageIndex != 3)
					{
						e.Node.ImageIndex = 2;
						e.Node.SelectedImageIndex = 2;
					}//else

				}
				catch
				{
					e.Node.ImageIndex = 2;
					e.Node.SelectedImageIndex = 2;
				}
			}//if

		}//TreeView1_BeforeExpand()
		#endregion

        /// <summary>
        /// Image 0, the closed folder, is the default for nodes that set no index of their own.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TreeView1 = new System.Windows.Forms.TreeView();
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // TreeView1
            // 
            this.TreeView1.BackColor = System.Drawing.Color.White;
            this.TreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeView1.ForeColor = ModulSiaSkin.StandardForeColor;
            this.TreeView1.HideSelection = false;
            this.TreeView1.HotTracking = true;
            this.TreeView1.ImageIndex = 0;
            this.TreeView1.ImageList = this.ImageList1;
            this.TreeView1.Location = new System.Drawing.Point(0, 0);
            this.TreeView1.Name = "TreeView1";
            this.TreeView1.SelectedImageIndex = 0;
            this.TreeView1.ShowLines = false;
            this.TreeView1.Size = new System.Drawing.Size(284, 357);
            this.TreeView1.TabIndex = 1;
            // 
            // ImageList1
            // 
            this.ImageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ImageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ControlTreeviewFolder
            // 
            this.Controls.Add(this.TreeView1);
            this.Name = "ControlTreeviewFolder";
            this.Size = new System.Drawing.Size(284, 357);
            this.ResumeLayout(false);

            this.TreeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeView1_AfterSelect);
            this.TreeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.TreeView1_BeforeCollapse);
            this.TreeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.TreeView1_BeforeExpand);
        }

        internal System.Windows.Forms.ImageList ImageList1;
        internal System.Windows.Forms.TreeView TreeView1;

        private System.ComponentModel.IContainer components;

	}//ControlTreeviewFolder
}//Controls
