using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    /// <summary>
    /// Node for the DiffTreeView
    /// </summary>
    /// <remarks>
    /// Two special images can be associated with such a node.
    /// The images are contained in a "DiffImagelist" which is
    /// owned by the parent treeview, all nodes access the same image list.
    /// The "StatusImage" is drawn right of the normal nodeimage.
    /// The "StatusImage" depends on the "FileStatusPropertiy" for the file
    /// represented by the node.
    ///</remarks>
    public class DiffTreeNode : TreeNode
    {
        /// <summary>
        /// Index of the "NodeStatusImage" in the DiffImageList
        /// </summary>
        private int m_StatusImageIndex;
        /// <summary>
        /// Index of the "NodeStatusImage" in the DiffImageList
        /// for a selected node.
        /// </summary>
        private int m_SelectedStatusImageIndex;

        /// <summary>
        /// Index of the "NodeStatusImage" in the DiffImageList
        /// </summary>
        public int StatusImageIndex
        {
            // There is no range check here. The value indexes the owning tree's StatusImageList
            // when the node is drawn, and a negative value means no status image is drawn.
            get { return m_StatusImageIndex; }
            // The field defaults to 0, so a node built without status indexes shows the first
            // image of the status list, not none.
            set { m_StatusImageIndex = value; }
        }

        /// <summary>
        /// Index of the "NodeStatusImage" in the DiffImageList
        /// for a selected node.
        /// </summary>
        public int SelectedStatusImageIndex
        {
            // This index is used instead of StatusImageIndex while the node is selected, so both
            // must be set for the icon to stay the same on selection.
            get { return m_SelectedStatusImageIndex; }
            set { m_SelectedStatusImageIndex = value; }
        }

        /// <summary>
        /// Create Instance.
        /// </summary>
        public DiffTreeNode() : base()
        {
        }

        /// <summary>
        /// Create Instance.
        /// </summary>
        /// <param name="text">Text of the Node</param>
        public DiffTreeNode(string text) : base(text) { }

        /// <summary>
        /// Erstellt Instance.
        /// </summary>
        /// <param name="serializationInfo"><see cref="SerializationInfo"/>.</param>
        /// <param name="context"><see cref="StreamingContext"/>.</param>
        protected DiffTreeNode(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context) { }

        /// <summary>
        /// Create Instance.
        /// </summary>
        /// <param name="text">Text of the Node</param>
        /// <param name="children">Subnodes</param>
        public DiffTreeNode(string text, TreeNode[] children) : base(text, children) { }

        /// <summary>
        /// Create Instance.
        /// </summary>
        /// <param name="text">Text of the Node</param>
        /// <param name="imageIndex">Index of the image in the standard imagelist</param>
        /// <param name="selectedImageIndex">Index of the image in the standard imagelist
        /// when the node is selected</param>
        public DiffTreeNode(string text, int imageIndex, int selectedImageIndex)
            : base(text, imageIndex, selectedImageIndex)
        {
        }

        /// <summary>
        /// Create Instance.
        /// </summary>
        /// <param name="text">Text of the Node</param>
        /// <param name="imageIndex">Index of the image in the standard imagelist</param>
        /// <param name="selectedImageIndex">Index of the image in the standard imagelist
        /// when the node is selected</param>
        /// <param name="children">Subnodes</param>
        public DiffTreeNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children)
            : base(text, imageIndex, selectedImageIndex, children)
        {
        }

        /// <summary>
        /// Erstellt Instance.
        /// </summary>
        /// <param name="text">Text of the Node</param>
        /// <param name="imageIndex">Index of the image in the standard imagelist</param>
        /// <param name="selectedImageIndex">Index of the image in the standard imagelist
        /// when the node is selected</param>
        /// <param name="statusImageIndex">Index of the "NodeStatusImage" in the DiffImageList</param>
        /// <param name="selectedStatusImageIndex">Index of the "NodeStatusImage" in the DiffImageList
        /// for a selected node.</param>
        public DiffTreeNode(string text, int imageIndex, int selectedImageIndex,
            int statusImageIndex, int selectedStatusImageIndex)
            : base(text, imageIndex, selectedImageIndex)
        {
            // Only the two constructors taking status indexes set them. All other constructors
            // leave both at 0.
            m_StatusImageIndex = statusImageIndex;
            m_SelectedStatusImageIndex = selectedStatusImageIndex;
        }

        /// <summary>
        /// Create Instance.
        /// </summary>
        /// <param name="text">Text of the Node</param>
        /// <param name="imageIndex">Index of the image in the standard imagelist</param>
        /// <param name="selectedImageIndex">Index of the image in the standard imagelist
        /// when the node is selected</param>
        /// <param name="statusImageIndex">Index of the "NodeStatusImage" in the DiffImageList</param>
        /// <param name="selectedStatusImageIndex">Index of the "NodeStatusImage" in the DiffImageList
        /// for a selected node.</param>
        /// <param name="children">Subnodes</param>
        public DiffTreeNode(string text, int imageIndex, int selectedImageIndex,
            int statusImageIndex, int selectedStatusImageIndex, TreeNode[] children)
            : base(text, imageIndex, selectedImageIndex, children)
        {
            // This is the same assignment as the constructor without children. The children are
            // attached by the base constructor before these fields are set.
            m_StatusImageIndex = statusImageIndex;
            m_SelectedStatusImageIndex = selectedStatusImageIndex;
        }

    }
}
