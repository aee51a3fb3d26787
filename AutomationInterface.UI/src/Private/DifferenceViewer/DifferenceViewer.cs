/*
 * Shows the differences between two automation objects as a tree inside a ToolStripContainer, with
 * a navigation and import toolbar and two info bars naming objects A and B. The constructor builds
 * the container and toolbars and looks up the difference service. Show then creates the viewer
 * control, hooks its events, places the toolbars and loads both objects, which fills
 * m_WorkingContext; every later service call passes that context back. Loading, navigation and
 * import calls go through the service, and the results go to the control, after which
 * UpdateToolbar re-enables commands. The toolbar's dock side and offset are saved to Settings
 * whenever it moves and are read back when the toolbars are placed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;

namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
	/// <summary>
	/// Ties an IDifferenceViewerService to a viewer control, which is created by Show and not by
	/// the constructor; Load, Update and navigation calls rely on the state Show sets up.
	/// </summary>
	internal class DifferenceViewer : IDifferenceViewer, IDisposable
	{
		#region Members

        /// <summary>
        /// Stays null until Show creates it; LoadFirstObject, LoadSecondObject and Update return
        /// ERROR_FAIL while it is null.
        /// </summary>
        private IDifferenceViewerControl m_ViewerControl;

		private IDifferenceViewerService m_Service;
		/// <summary>
		/// Filled by the service in Show through an out parameter and handed back on every service
		/// call afterwards.
		/// </summary>
		private IAutomationWorkingContext m_WorkingContext;

		private ToolStripContainer m_Container;

		private Toolbar m_DefaultToolBar;
		private InfoBar m_InfoBar1;
		private InfoBar m_InfoBar2;

		// Settings
		private Settings m_Settings;

		#endregion

		#region Constructor

		/// <summary>
		/// The container is fully set up here, but the viewer control and the toolbar placement are
		/// added later, in Show.
		/// </summary>
		public DifferenceViewer() {
			UIServiceProvider serviceProvider = new UIServiceProvider();

			// Settings
			m_Settings = new Settings();

			// Initialize member
			m_Service = serviceProvider.GetService(typeof(IDifferenceViewerService)) as IDifferenceViewerService;
			m_WorkingContext = null;
			m_ViewerControl = null;

			m_Container = new System.Windows.Forms.ToolStripContainer();
			m_DefaultToolBar = new DefaultToolbar();
			m_InfoBar1 = new InfoBar();
			m_InfoBar2 = new InfoBar();
			
			// Layout is suspended so the property changes below apply as one batch when
			// ResumeLayout runs.
			m_Container.SuspendLayout();

			// container
			m_Container.Location = new System.Drawing.Point(0, 30);
			m_Container.Size = new System.Drawing.Size(200, 100);
			m_Container.Dock = System.Windows.Forms.DockStyle.Fill;
			m_Container.Name = "Container";
			m_Container.TabIndex = 1;

			m_Container.ResumeLayout(false);

			// The location handler saves the toolbar's dock side and offset each time the user
			// moves it.
			m_DefaultToolBar.ItemClicked += new EventHandler<Toolbar.ToolBarEventArgs>(ToolBar_ItemClicked);
			m_DefaultToolBar.ToolStrip.LocationChanged += new EventHandler(ToolBar_LocationChanged);

			// container is disposed (could be closed somewhere else), we also have to dispose the viewer (because than it is no longer reffered here
			m_Container.Disposed += new EventHandler(Container_Disposed);
		}

		/// <summary>
		/// The handler is removed before Dispose runs, so the nested m_Container.Dispose() call
		/// inside Dispose cannot come back through this handler again.
		/// </summary>
		private void Container_Disposed(object sender, EventArgs e) {
			// Clean up
			m_Container.Disposed -= new EventHandler(Container_Disposed);
			Dispose();
		}
		
		/// <summary>
		/// Each field is checked for null and then set to null, so a second call skips what was
		/// already released; the viewer control's handlers are removed, but the control itself is
		/// left alone.
		/// </summary>
		public void Dispose() {
			if (m_DefaultToolBar != null) {
				m_DefaultToolBar.ItemClicked -= new EventHandler<Toolbar.ToolBarEventArgs>(ToolBar_ItemClicked);
				m_DefaultToolBar.ToolStrip.LocationChanged -= new EventHandler(ToolBar_LocationChanged);
			}

			// Remove handler
			if (m_ViewerControl != null) {
			    m_ViewerControl.TreeSelectionChanged -= new EventHandler<TreeNodeSelectionEventArgs>(ViewerControl_TreeSelectionChanged);
                m_ViewerControl.RequestTreeExpandInfo -= new EventHandler<TreeNodeExpandInfoEventArgs>(ViewerControl_RequestTreeExpandInfo);
				m_ViewerControl.Closing -= new EventHandler(ViewerControl_Closing);
			}

			// Clean up
			if (m_DefaultToolBar != null) m_DefaultToolBar.Dispose();
			m_DefaultToolBar = null;

			if (m_Container != null) m_Container.Dispose();
			m_Container = null;

			if (m_InfoBar1 != null) m_InfoBar1.Dispose();
			m_InfoBar1 = null;

			if (m_InfoBar2 != null) m_InfoBar2.Dispose();
			m_InfoBar2 = null;
		}
		#endregion

		#region IDifferenceViewer Implementation

		public event EventHandler Closing;

		public Control Control {
			get { return m_Container; }
		}

		/// <summary>
		/// Returns ERROR_FAIL only when no service was found; otherwise it builds the viewer and
		/// returns the code from LoadObjects, and the root is shown only on SUCCESS.
		/// </summary>
		public ResultCode Show(ViewerInfo viewerInfo, AutomationObjectReference referenceA, AutomationObjectReference referenceB, DataExchangeModel dataExchangeModel, int filter, bool canImport) {
			if (m_Service == null) return ResultCode.ERROR_FAIL;

			// With no viewerInfo, or no control class in it, the built-in DifferenceViewerControl
			// is used.
			if (viewerInfo == null || viewerInfo.ControlClass == null)
			{
				// Create a default viwer
				m_ViewerControl = new DifferenceViewerControl();
			}
			else
			{
				// Create a viewer from the given viewerInfo
				if (viewerInfo.ControlClass.Assembly == null)
					viewerInfo.ControlClass.Assembly = System.Reflection.Assembly.LoadFile(viewerInfo.ControlClass.AssemblyName);

				m_ViewerControl = viewerInfo.ControlClass.Assembly.CreateInstance(viewerInfo.ControlClass.ClassName) as IDifferenceViewerControl;
			}
		    m_ViewerControl.ViewerInfo = viewerInfo;

			m_ViewerControl.TreeSelectionChanged += new EventHandler<TreeNodeSelectionEventArgs>(ViewerControl_TreeSelectionChanged);
			m_ViewerControl.RequestTreeExpandInfo += new EventHandler<TreeNodeExpandInfoEventArgs>(ViewerControl_RequestTreeExpandInfo);
			m_ViewerControl.Closing += new EventHandler(ViewerControl_Closing);

			m_ViewerControl.Control.Dock = DockStyle.Fill;
			// The control fills the content panel, and the toolbars sit in the container's edge
			// panels around it.
			m_Container.ContentPanel.Controls.Add(m_ViewerControl.Control);

			// Add the toolbars
			AddToolbars();

            DifferenceTreeNodeAttributes diffAttr;
			// Both objects are loaded in one call; the resulting working context is kept in
			// m_WorkingContext for all later calls.
			ResultCode resultCode = m_Service.LoadObjects(referenceA, referenceB, dataExchangeModel, filter, false, out m_WorkingContext, out diffAttr);
			if (resultCode == ResultCode.SUCCESS)
			{
				DisplayRootNode(diffAttr);
			}

			return resultCode;
		}

		/// <summary>
		/// Replaces object A inside the existing working context and redraws the root on success;
		/// it needs Show to have run first.
		/// </summary>
		public ResultCode LoadFirstObject(AutomationObjectReference reference, DataExchangeModel dataExchangeModel, int filter, bool canImport) {
			if (m_Service == null || m_ViewerControl == null || m_Container == null)
			{
				return ResultCode.ERROR_FAIL;
			}

            DifferenceTreeNodeAttributes diffAttr;

            ResultCode resultCode = m_Service.LoadFirstObject(m_WorkingContext, reference, dataExchangeModel, filter, out diffAttr);
			if (resultCode == ResultCode.SUCCESS)
			{
				DisplayRootNode(diffAttr);
			}

			return resultCode;
		}

		public ResultCode LoadSecondObject(AutomationObjectReference reference, DataExchangeModel dataExchangeModel, int filter, bool canImport) {
			if (m_Service == null || m_ViewerControl == null || m_Container == null)
			{
				return ResultCode.ERROR_FAIL;
			}

            DifferenceTreeNodeAttributes diffAttr;
			ResultCode resultCode = m_Service.LoadSecondObject(m_WorkingContext, reference, dataExchangeModel, filter, out diffAttr);
			if (resultCode == ResultCode.SUCCESS)
			{
				DisplayRootNode(diffAttr);
			}

			return resultCode;
		}

		/// <summary>
		/// Reloads both objects with the given filter and redraws the root only if the reload
		/// succeeds.
		/// </summary>
		public ResultCode Update(int filter) {
			if (m_Service == null || m_ViewerControl == null || m_Container == null)
			{
				return ResultCode.ERROR_FAIL;
			}

			DifferenceTreeNodeAttributes diffAttr;
			ResultCode resultCode = m_Service.ReloadObjects(m_WorkingContext, filter, out diffAttr);
			if (resultCode == ResultCode.SUCCESS)
			{
				DisplayRootNode(diffAttr);
			}
			return resultCode;
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Records the panel the toolbar sits in and its offset along that panel, X for top or
		/// bottom and Y for left or right. Example: a toolbar at (120, 3) in the left panel is
		/// saved as "Left" and 3; if its parent is not a panel of a ToolStripContainer, it is saved
		/// as "Bottom" with its X.
		/// </summary>
		private void ToolBar_LocationChanged(object sender, EventArgs e)
		{
			String defaultDock = "Bottom";
			int defaultPosition = m_DefaultToolBar.ToolStrip.Location.X;

			ToolStripPanel panel = m_DefaultToolBar.ToolStrip.Parent as ToolStripPanel;
			if (panel != null)
			{
				ToolStripContainer cont = panel.Parent as ToolStripContainer;
				if (cont != null)
				{
					if (panel == cont.TopToolStripPanel)
					{
						defaultDock = "Top";
					}
					else if (panel == cont.LeftToolStripPanel)
					{
						defaultDock = "Left";
						defaultPosition = m_DefaultToolBar.ToolStrip.Location.Y;
					}
					else if (panel == cont.RightToolStripPanel)
					{
						defaultDock = "Right";
						defaultPosition = m_DefaultToolBar.ToolStrip.Location.Y;
					}
				}
			}

			m_Settings.SetValue("DefaultToolbarDock", defaultDock);
			m_Settings.SetValue("DefaultToolbarPosition", defaultPosition);
		}

		/// <summary>
		/// Continue and ActDifference are accepted but do nothing; the import commands ignore the
		/// result and leave the toolbar as it was.
		/// </summary>
		private void ToolBar_ItemClicked(object sender, Toolbar.ToolBarEventArgs e)
		{
			switch (e.Command) {
				case Toolbar.Commands.Close:
					// Disposing the container raises its Disposed event, which leads to
					// Container_Disposed and then to disposing this viewer.
					m_Container.Dispose();
					break;
				case Toolbar.Commands.LastDifference:
					SelectLastDifference();
					break;
				case Toolbar.Commands.PrevDifference:
					SelectPreviousDifference();
					break;
				case Toolbar.Commands.NextDifference:
					SelectNextDifference();
					break;
				case Toolbar.Commands.FirstDifference:
					SelectFirstDifference();
					break;
				case Toolbar.Commands.Continue:
				case Toolbar.Commands.ActDifference:
					break;
				case Toolbar.Commands.BToA:
					// The last argument chooses the direction: false copies B to A and true copies
					// A to B, both with ImportMode.OnlyNew, no saving and no suppression of
					// deletions.
					Import(false, "", ImportMode.OnlyNew, false, false);
					break;
				case Toolbar.Commands.AToB:
					Import(false, "", ImportMode.OnlyNew, false, true);
					break;
			}
		}

		private void ViewerControl_Closing(object sender, EventArgs e)
		{
			// Passes on the control's own sender, not this viewer.
			if (Closing != null) Closing(sender, e);
		}

		/// <summary>
		/// Fills the children synchronously into the event args; the service's result code is not
		/// checked, so e.ChildAttrs gets whatever the out parameter holds.
		/// </summary>
		private void ViewerControl_RequestTreeExpandInfo(object sender, TreeNodeExpandInfoEventArgs e)
		{
			IList<DifferenceTreeNodeAttributes> childAttrs;
			m_Service.ExpandTreeNode(m_WorkingContext, e.Node, out childAttrs);

			e.ChildAttrs = childAttrs;
		}

		/// <summary>
		/// The control always receives lists, never null ones: an empty selection or a failing
		/// service call gives empty lists, so the detail view is cleared instead of showing stale
		/// data.
		/// </summary>
		private void ViewerControl_TreeSelectionChanged(object sender, TreeNodeSelectionEventArgs e)
		{
            IList<DifferenceAttributes> attributes;
            IList<DifferenceTreeNodeAttributes> treeAttributes;

			if (e.NewSelection == null) {
				attributes = new List<DifferenceAttributes>();
			    treeAttributes = new List<DifferenceTreeNodeAttributes>();
			} else {
			    if (m_Service.GetAttributes(m_WorkingContext, e.NewSelection, out attributes) != ResultCode.SUCCESS) {
                    attributes = new List<DifferenceAttributes>();
			    }

			    if (m_Service.ExpandTreeNode(m_WorkingContext, e.NewSelection, out treeAttributes) != ResultCode.SUCCESS) {
			        treeAttributes = new List<DifferenceTreeNodeAttributes>();
			    }
			}

			m_ViewerControl.DisplayNodeInList(m_WorkingContext, e.NewSelection, attributes, treeAttributes);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Inserts and expands the root, both through the control and on the WinForms TreeNode when
		/// it is one, then selects it by a one-item path built from its index. UpdateToolbar comes
		/// last because it reads the current selection to judge whether Next and Previous are
		/// possible.
		/// </summary>
		private void DisplayRootNode(DifferenceTreeNodeAttributes diffAttr)
		{
			AITreeNode rootNode = m_ViewerControl.InsertRootNode(m_WorkingContext, diffAttr);
			m_ViewerControl.ExpandTreeNode(rootNode);

			TreeNode treeNode = rootNode.TreeNode as TreeNode;
			if (treeNode != null) treeNode.Expand();

			IList<DifferenceTreeItem> rootSelection = new List<DifferenceTreeItem>();
			rootSelection.Add(new DifferenceTreeItem(diffAttr.Index));
			m_ViewerControl.ShowTreeNode(rootSelection);

			UpdateToolbar();
		}

		#endregion

		#region Navigation and Import

		/// <summary>
		/// The service's result code is ignored, and whatever path it returns is passed straight to
		/// ShowTreeNode.
		/// </summary>
		public void SelectFirstDifference()
		{
            IList<DifferenceTreeItem> actSel;
            m_Service.GetFirstDifference(m_WorkingContext, out actSel);
			m_ViewerControl.ShowTreeNode(actSel);

			// Update the steps
			UpdateToolbar();
		}

		public void SelectLastDifference()
		{
            IList<DifferenceTreeItem> actSel;
            m_Service.GetLastDifference(m_WorkingContext, out actSel);
			m_ViewerControl.ShowTreeNode(actSel);

			// Update the steps
			UpdateToolbar();
		}

		/// <summary>
		/// The search starts from the control's current selection, which may be null when nothing
		/// is selected.
		/// </summary>
		public void SelectNextDifference()
		{
            DifferenceTreeItem selection = null;
            selection = m_ViewerControl.GetTreeSelection();
			IList<DifferenceTreeItem> actSel;

            m_Service.GetNextDifference(m_WorkingContext, selection, out actSel);
			m_ViewerControl.ShowTreeNode(actSel);

			// Update the steps
			UpdateToolbar();
		}

		public void SelectPreviousDifference()
		{
            IList<DifferenceTreeItem> actSel;
            DifferenceTreeItem selection = null;
            selection = m_ViewerControl.GetTreeSelection();
            m_Service.GetPreviousDifference(m_WorkingContext, selection, out actSel);
			m_ViewerControl.ShowTreeNode(actSel);

			// Update the steps
			UpdateToolbar();
		}

		/// <summary>
		/// A non-empty fileName is used directly; otherwise a save dialog with default extension
		/// "xml" is shown. A cancelled dialog leaves ERROR_CANCELLED, so the method returns false.
		/// </summary>
		public bool Export(string fileName, bool exportFirstObj) {
            SaveFileDialog fileBrowserDlg = new SaveFileDialog();
            ResultCode resultCode = ResultCode.ERROR_CANCELLED;
            fileBrowserDlg.DefaultExt = "xml";

			if (!String.IsNullOrEmpty(fileName))
				resultCode = m_Service.Export(m_WorkingContext, fileName, exportFirstObj);
			else if (fileBrowserDlg.ShowDialog() == DialogResult.OK)
				resultCode = m_Service.Export(m_WorkingContext, fileBrowserDlg.FileName, exportFirstObj);

			return (resultCode == ResultCode.SUCCESS);
		}

		public bool CanImport(bool importFirstToSecond) {
			return m_Service.ImportCheck(m_WorkingContext, importFirstToSecond) == ResultCode.SUCCESS;
		}

		public bool Import(bool saveTarget, string saveDir, ImportMode mode, bool suppressDeletion, bool importFirstToSecond) {
            return m_Service.Import(m_WorkingContext, saveTarget, saveDir, mode, suppressDeletion, importFirstToSecond) == ResultCode.SUCCESS;
		}

		/// <summary>
		/// Returns false when nothing is selected, without asking the service.
		/// </summary>
		public bool CanGoto() {
            DifferenceTreeItem item = m_ViewerControl.GetTreeSelection();
			if (item == null) return false;

			return m_Service.GotoCheck(m_WorkingContext, item) == ResultCode.SUCCESS;
		}

		public void Goto() {
            DifferenceTreeItem item = m_ViewerControl.GetTreeSelection();
			if (item == null) return;

			m_Service.Goto(m_WorkingContext, item);
		}

		/// <summary>
		/// Unlike Update, this reloads with filter 0 and does not select the root or expand the
		/// WinForms node; it returns quietly if the reload fails.
		/// </summary>
		public void Recalculate() {
			// Reload
            DifferenceTreeNodeAttributes diffAttr;
			if (m_Service.ReloadObjects(m_WorkingContext, 0, out diffAttr) != ResultCode.SUCCESS)
				// could not reload compare object
				return;

			// Add top level node
			AITreeNode rootNode = m_ViewerControl.InsertRootNode(m_WorkingContext, diffAttr);
			m_ViewerControl.ExpandTreeNode(rootNode);

			UpdateToolbar();
		}

		#endregion

		#region Toolbar

		/// <summary>
		/// Reads the saved dock side and offset. A position that is -1 or not an int leaves the
		/// panel's own placement in place. An unknown dock string falls back to the bottom panel; a
		/// value that is not a string leaves the toolbar unplaced. Example: "Left" with 40 puts it
		/// in the left panel at Y = 40.
		/// </summary>
		private void AddToolbars()
		{
			object o;
			int defaultPosition = -1;

			// Settings
			o = m_Settings.GetValue("DefaultToolbarPosition", -1);
			if (o is int) defaultPosition = (int)o;

			// Init Toolbars
			o = m_Settings.GetValue("DefaultToolbarDock", "Bottom");
			if (o is string) {
				switch ((string)o) {
					case "Top":
						m_Container.TopToolStripPanel.Controls.Add(m_DefaultToolBar.ToolStrip);
						if (defaultPosition >= 0)
							m_DefaultToolBar.ToolStrip.Location = new Point(defaultPosition, m_DefaultToolBar.ToolStrip.Location.Y);
						break;
					case "Right":
						m_Container.RightToolStripPanel.Controls.Add(m_DefaultToolBar.ToolStrip);
						if (defaultPosition >= 0)
							m_DefaultToolBar.ToolStrip.Location = new Point(m_DefaultToolBar.ToolStrip.Location.X, defaultPosition);
						break;
					case "Left":
						m_Container.LeftToolStripPanel.Controls.Add(m_DefaultToolBar.ToolStrip);
						if (defaultPosition >= 0)
							m_DefaultToolBar.ToolStrip.Location = new Point(m_DefaultToolBar.ToolStrip.Location.X, defaultPosition);
						break;
					default:
						m_Container.BottomToolStripPanel.Controls.Add(m_DefaultToolBar.ToolStrip);
						if (defaultPosition >= 0)
							m_DefaultToolBar.ToolStrip.Location = new Point(defaultPosition, m_DefaultToolBar.ToolStrip.Location.Y);
						break;
				}
			}

			// Info bars A and B take rows 0 and 1 of the top panel, no matter where the default
			// toolbar is docked.
			m_Container.TopToolStripPanel.Join(m_InfoBar1.ToolStrip, 0);
			m_Container.TopToolStripPanel.Join(m_InfoBar2.ToolStrip, 1);
		}

		/// <summary>
		/// Runs each navigation and import query only to test it, throwing away the returned paths,
		/// and enables each command only on SUCCESS. The info bars are then relabelled with the
		/// names the service returns for objects A and B.
		/// </summary>
		private void UpdateToolbar()
		{
			ResultCode resultCode;
            IList<DifferenceTreeItem> selection;
            DifferenceTreeItem actSel = null;

			actSel = m_ViewerControl.GetTreeSelection();

			// Last Difference
			resultCode = m_Service.GetLastDifference(m_WorkingContext, out selection);
			m_DefaultToolBar.EnableItem(Toolbar.Commands.LastDifference, (resultCode == ResultCode.SUCCESS));

			// Next Diff
			resultCode = m_Service.GetNextDifference(m_WorkingContext, actSel, out selection);
			m_DefaultToolBar.EnableItem(Toolbar.Commands.NextDifference, (resultCode == ResultCode.SUCCESS));

			// Prev Diff
			resultCode = m_Service.GetPreviousDifference(m_WorkingContext, actSel, out selection);
			m_DefaultToolBar.EnableItem(Toolbar.Commands.PrevDifference, (resultCode == ResultCode.SUCCESS));

			// First Diff
			resultCode = m_Service.GetFirstDifference(m_WorkingContext, out selection);
			m_DefaultToolBar.EnableItem(Toolbar.Commands.FirstDifference, (resultCode == ResultCode.SUCCESS));

			// Import objects from A to B
			resultCode = m_Service.ImportCheck(m_WorkingContext, true);
			m_DefaultToolBar.EnableItem(Toolbar.Commands.AToB, (resultCode == ResultCode.SUCCESS));

			// Import objects from B to A
			resultCode = m_Service.ImportCheck(m_WorkingContext, false);
			m_DefaultToolBar.EnableItem(Toolbar.Commands.BToA, (resultCode == ResultCode.SUCCESS));

            string compleName;

			m_Service.GetFirstObjectsCompleteName(m_WorkingContext, out compleName);
			m_InfoBar1.SetText("A: " + compleName);

			m_Service.GetSecondObjectsCompleteName(m_WorkingContext, out compleName);
			m_InfoBar2.SetText("B: " + compleName);
		}

		#endregion
	}
}
