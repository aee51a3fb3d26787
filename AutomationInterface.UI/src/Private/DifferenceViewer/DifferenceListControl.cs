using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;
using Siemens.AutomationInterface.UI.Properties;
using System.Collections.Generic;
using System.Resources;

namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    /// <summary>
    /// Control that is used to display the object- and the attribute list.
    /// </summary>
    public partial class DifferenceListControl : UserControl, IDifferenceListControl
    {
        /// <summary>
        /// Stored configuration of the column widths and the splitter position
        /// </summary>
        private Settings m_Settings;

        /// <summary>
        /// Returns the parent control as <see cref="DifferenceViewerControl"/>
        /// </summary>
        private DifferenceViewerControl ParentView
        {
            get
            {
                // Returns null unless the direct parent is a DifferenceViewerControl.
                // GetColorAndStatusText reads colours through this, so the lists must only be
                // filled while hosted there.
                return Parent as DifferenceViewerControl;
            }
        }

        #region Constructor, Destructor

        /// <summary>
        /// Create instance
        /// </summary>
        public DifferenceListControl()
        {
            InitializeComponent();

            // Read the stored configuration
            this.m_Settings = new Settings();

            string keyName;

            // The width of the columns in the attribute list
            int count = 0;
            // Widths are keyed by column position (AttributeListCol0, AttributeListCol1, ...).
            // Reordering columns therefore swaps stored widths, and the designer width is the
            // fallback when nothing is stored.
            foreach (ColumnHeader colh in this.m_AttrList.Columns)
            {
                keyName = "AttributeListCol" + count.ToString();
                colh.Width = (int)this.m_Settings.GetValue(keyName, colh.Width);
                count++;
            }

            // The width of the columns in the object list
            count = 0;
            // The object list uses ObjectListCol0 to ObjectListCol2, keyed by position like the
            // attribute list.
            foreach (ColumnHeader colh in this.m_ObjList.Columns)
            {
                keyName = "ObjectListCol" + count.ToString();
                colh.Width = (int)this.m_Settings.GetValue(keyName, colh.Width);
                count++;
            }

            // And the position of the internal splitter.
            this.splitter1.SplitPosition = (int)this.m_Settings.GetValue("ListSeparator", splitter1.SplitPosition);
        }

        /// <summary>
        /// Clean up any resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Gets the real control instance.
        /// </summary>
        /// <value>The real control.</value>
        public Control Control
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Update AttributeList and ObjectList
        /// </summary>
        public void DisplayNode(DifferenceTreeItem actItem, IAutomationWorkingContext workingContext,
                                IList<DifferenceAttributes> diffAttrs, IList<DifferenceTreeNodeAttributes> diffNodeAttrs)
        {
            // The order of these six strings must match the indexes used in GetColorAndStatusText.
            string[] strStatus = new string[6];
            // The strings are read from the DifferenceViewer resources, not this control's own, on
            // every call.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager((typeof(Siemens.AutomationInterface.UI.Private.DifferenceViewer.DifferenceViewer)));

            // String for the current language version
            strStatus[0] = resources.GetString("StatusIdentical");
            strStatus[1] = resources.GetString("StatusIdenticalCo");
            strStatus[2] = resources.GetString("StatusDifferent");
            strStatus[3] = resources.GetString("StatusDifferentCo");
            strStatus[4] = resources.GetString("StatusOnlyA");
            strStatus[5] = resources.GetString("StatusOnlyB");

            // First update attributelist
            UpdateAttrList(actItem, workingContext, diffAttrs, strStatus);

            // Then update objectlist
            UpdateObjList(actItem, workingContext, diffNodeAttrs, strStatus);
        }

        #region ISettingsProvider Members

        /// <summary>
        /// Save settings for the columns
        /// </summary>
        public void SaveSettings()
        {
            int count = 0;
            string keyName;

            // The width of the columns in the attribute list
            foreach (ColumnHeader colh in m_AttrList.Columns)
            {
                // These keys must match those read in the constructor, or saved widths are never
                // restored.
                keyName = "AttributeListCol" + count.ToString();
                this.m_Settings.SetValue(keyName, colh.Width);
                count++;
            }

            // The width of the columns in the object list
            count = 0;
            foreach (ColumnHeader colh in m_ObjList.Columns)
            {
                keyName = "ObjectListCol" + count.ToString();
                this.m_Settings.SetValue(keyName, colh.Width);
                count++;
            }

            // And the position of the internal splitter.
            this.m_Settings.SetValue("ListSeparator", this.splitter1.SplitPosition);
        }
        #endregion

        /// <summary>
        /// Update Attribute-Listview
        /// </summary>
        /// <param name="actItem">Current item</param>
        /// <param name="workingContext">Working context</param>
        /// <param name="diffAttrs">Atributes which differ</param>
        /// <param name="strStatus">Localized strings for difference states</param>
        private void UpdateAttrList(DifferenceTreeItem actItem, IAutomationWorkingContext workingContext, IList<DifferenceAttributes> diffAttrs, string[] strStatus)
        {
            ListViewItem lvi;

            string strColor = "";
            // The list is rebuilt from scratch on each call. An empty diffAttrs leaves it empty,
            // and diffAttrs must not be null.
            this.m_AttrList.Items.Clear();

            // Add Attributes
            foreach (DifferenceAttributes diffAttr in diffAttrs)
            {
                lvi = this.m_AttrList.Items.Add(diffAttr.AttrName);
                // With this false, each sub-item keeps its own colour instead of inheriting the
                // item style.
                lvi.UseItemStyleForSubItems = false;

                // This must run before the sub-items are added, because they copy lvi.ForeColor
                // when created.
                strColor = GetColorAndStatusText(strStatus, lvi, diffAttr.Status);

                lvi.SubItems.Add(diffAttr.ValueA, lvi.ForeColor, lvi.BackColor, lvi.Font);
                lvi.SubItems.Add(diffAttr.ValueB, lvi.ForeColor, lvi.BackColor, lvi.Font);
                // The last column holds the localized status text.
                lvi.SubItems.Add(strColor, lvi.ForeColor, lvi.BackColor, lvi.Font);
            }	
        }

        /// <summary>
        /// Update Object-Listview
        /// </summary>
        /// <param name="actItem">Current item</param>
        /// <param name="workingContext">Working context</param>
        /// <param name="diffAttrs">Atributes which differ</param>
        /// <param name="strStatus">Localized strings for difference states</param>
        private void UpdateObjList(DifferenceTreeItem actItem, IAutomationWorkingContext workingContext, IList<DifferenceTreeNodeAttributes> diffAttrs, string[] strStatus)
        {
            ListViewItem lvi;

            string strColor = "";
            this.m_ObjList.Items.Clear();

            // Add Attributes if item is not <null>
            if (actItem != null)
            {
                foreach (DifferenceTreeNodeAttributes diffAttr in diffAttrs)
                {
                    lvi = this.m_ObjList.Items.Add(diffAttr.ObjectName);
                    lvi.UseItemStyleForSubItems = false;

                    strColor = GetColorAndStatusText(strStatus, lvi, diffAttr.Status);

                    lvi.SubItems.Add(diffAttr.ObjectTypeName, lvi.ForeColor, lvi.BackColor, lvi.Font);
                    lvi.SubItems.Add(strColor, lvi.ForeColor, lvi.BackColor, lvi.Font);
                }
            }
        }

        /// <summary>
        /// Sets the Color for the different status
        /// </summary>
        /// <param name="strStatus">Strings that represent a difference state</param>
        /// <param name="item">Listitem that has to be colored</param>
        /// <param name="status">Status of the Listitem</param>
        private string GetColorAndStatusText(string[] strStatus, ListViewItem item, DifferenceStatus status)
        {
            string strColor = "";

            // A status without a case leaves the default colour and yields an empty status text.
            switch (status)
            {
                // Identical
                case DifferenceStatus.Identical:
                    item.ForeColor = this.ParentView.TextColorIdentical;
                    strColor = strStatus[0];
                    break;
                // Identical with Co-Flag
                case DifferenceStatus.IdenticalWithCoFlag:
                    item.ForeColor = this.ParentView.TextColorIdenticalWithCoFlag;
                    strColor = strStatus[1];
                    break;
                // Different
                case DifferenceStatus.Different:
                    item.ForeColor = this.ParentView.TextColorDiff;
                    strColor = strStatus[2];
                    break;
                // Different with Co-Flag
                case DifferenceStatus.DifferentWithCoFlag:
                    item.ForeColor = this.ParentView.TextColorDiffWithCoFlag;
                    strColor = strStatus[3];
                    break;
                // Only A
                case DifferenceStatus.OnlyA:
                    item.ForeColor = this.ParentView.TextColorA;
                    strColor = strStatus[4];
                    break;
                // Only B
                case DifferenceStatus.OnlyB:
                    item.ForeColor = this.ParentView.TextColorB;
                    strColor = strStatus[5];
                    break;
            }
            return strColor;
        }
    }
}
