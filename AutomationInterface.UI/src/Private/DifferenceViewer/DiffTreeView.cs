using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using System.ComponentModel;

namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
    /// <summary>
    /// TreeView for the Difference Viewer.
    /// </summary>
    /// <remarks>
    /// This <see cref="TreeView"/> has one additional feature,
    /// the "StatusImage".
    /// This image is drawn after the standard node image
    /// (<see cref="TreeView.ImageList"/>).
    /// The "StatusImage" depends on the "StatusImageIndex" set in the
    /// data of the nodes.
    /// All indexes have to be in the mumeric range in the 
    /// <see cref="StatusImageList"/> of the treeview.
    /// </remarks>
    public class DiffTreeView : TreeView
    {

        /// <summary>
        /// Distance between the lines in a tree
        /// </summary>
        private const int LineDistance = 30;

        /// <summary>
        /// This container is created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Contains the images for the "StatusImage"
        /// </summary>
        private ImageList m_StatusImageList;

        /// <summary>
        /// Imagelist that contains the images for the
        /// "NodeStatusImage"
        /// </summary>
        public ImageList StatusImageList
        {
            get
            {
                return m_StatusImageList;
            }
            set
            {
                // ImageList must be set first, otherwise this throws ArgumentException. The check
                // is on ImageList, not on the new value, so assigning null is refused too while
                // ImageList is unset.
                if (ImageList == null)
                {
                    throw new ArgumentException("AITreeView: StatusImageList can only be set, if ImageList is already set");
                }
                m_StatusImageList = value;
            }
        }

        /// <summary>
        /// Create Instance.
        /// </summary>
        public DiffTreeView()
            : base()
        {
            // This must run first because it creates the components container that Dispose
            // releases.
            InitializeComponent();

            // No status image list is set initially
            m_StatusImageList = null;

            // Sets all node drawing to owner drawing
            DrawMode = TreeViewDrawMode.OwnerDrawAll;

            // Adds event handlers
            DrawNode += new DrawTreeNodeEventHandler(Tree_DrawNode);
            // Expanding or collapsing shifts every row below, and the owner-drawn lines and
            // plus/minus boxes of other nodes change, so the whole control is repainted.
            AfterExpand += new TreeViewEventHandler(Tree_StateChanged);
            AfterCollapse += new TreeViewEventHandler(Tree_StateChanged);
            this.MouseDown += new MouseEventHandler(Tree_MouseDown);
        }

        /// <summary>
        /// Destroys the treeview.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Removing a handler that is no longer attached does nothing, so this is harmless on
            // repeated Dispose calls.
            DrawNode -= new DrawTreeNodeEventHandler(Tree_DrawNode);
            AfterExpand -= new TreeViewEventHandler(Tree_StateChanged);
            AfterCollapse -= new TreeViewEventHandler(Tree_StateChanged);
            this.MouseDown -= new MouseEventHandler(Tree_MouseDown);
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Handler Called when the Tree state changed (open, close)
        /// </summary>
        /// <param name="sender">Sender of the Event</param>
        /// <param name="e">Eventarguments</param>
        private void Tree_StateChanged(object sender, TreeViewEventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Event handler, called when a mousedown event appeared
        /// </summary>
        /// <remarks>
        /// The Click-event is only sent, when the text of the node or the node images was clicked. To see the
        /// status icon or to select a node by clicking on any free space to the right of the text, we need
        /// this additional event handler</remarks>
        /// <param name="sender">Sender of the mouseevent</param>
        /// <param name="e">Eventargs with details of the event</param>
        private void Tree_MouseDown(object sender, MouseEventArgs e)
        {
            // GetNodeAt finds the node in the clicked row. The rectangle test below limits
            // selection to the status image, node image and text areas.
            TreeNode tn= base.GetNodeAt(e.Location.X, e.Location.Y);

            // if no node was selected return
            if (tn == null)
                return;

            // get ractangles which are assigned to node images
            Rectangle statusImageR;
            Rectangle nodeImageR;
            Rectangle nodeTextR;
            // These are the same rectangles used for painting, so the clickable areas match what
            // is drawn.
            this.GetRectangles(tn, out statusImageR, out nodeImageR, out nodeTextR);

            // If a node was clicked select this node
            if (statusImageR.Contains(e.Location) || nodeImageR.Contains(e.Location) ||
                nodeTextR.Contains(e.Location))
            {
                // Old node has to be redrawn to be deselected
                if ( this.SelectedNode != null)
                    this.Invalidate(new Rectangle(0, this.SelectedNode.Bounds.Y,
                                                    this.Width, this.SelectedNode.Bounds.Height));

                // Both the old and new rows are invalidated around this assignment so the
                // selection highlight moves without waiting for a full repaint.
                this.SelectedNode = tn;

                // New Node has to be redrawn
                if ( this.SelectedNode != null)
                    this.Invalidate(new Rectangle(0, this.SelectedNode.Bounds.Y,
                                                    this.Width, this.SelectedNode.Bounds.Height));

                // and the event gets lost, means is not forwarded
                // so we have to redraw the whole tree to get valid screen
                this.Invalidate();
            }
        }

        /// <summary>
        /// Event handler called when a node should be redrawn
        /// </summary>
        /// <param name="sender">Readrawing of a node was triggered by this sender</param>
        /// <param name="e">Eventargs with information
        /// about the node which should be drawn</param>
        private void Tree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // We draw the whole node from new, first we determine
            // the area assigned to the status image (only visible if
            // valid imagelist exists), the image image itself and the
            // area for the node text and the info from left to right.
            // The string containing the infos left to the status image
            // is not drawn anymore
            if (e.Node.Bounds.IsEmpty)
                return;

            Rectangle statusImageR;
            Rectangle nodeImageR;
            Rectangle nodeTextR;

            // The rectangles come from GetRectangles so drawing and mouse hit-testing stay in
            // step.
            this.GetRectangles(e.Node, out statusImageR, out nodeImageR, out nodeTextR);

            // Draw the background for the text and the node image
            Brush textBrush;
            bool disposeTextBrush = false;
            // A selected node always uses the system inactive-caption colours. System brushes are
            // shared and must not be disposed, which is why disposeTextBrush stays false here.
            if (e.Node.IsSelected)
            {
                e.Graphics.FillRectangle(SystemBrushes.InactiveCaption, nodeTextR);
                textBrush = SystemBrushes.InactiveCaptionText;
            }
            else
            {
                Brush backBrush = new SolidBrush(e.Node.BackColor);
                e.Graphics.FillRectangle(backBrush, nodeTextR);
                backBrush.Dispose();
                textBrush = new SolidBrush(e.Node.ForeColor);
                disposeTextBrush = true;
            }

            // calculate origin for lines connecting nodes
            Pen blackDottedPen = new Pen(Color.Black);

            // The line origin sits LineDistance (30) px left of the text bounds and vertically
            // centred. For example, Bounds at X=100, Y=40 with height 16 gives an origin of (70,
            // 48).
            int lineOriginX = e.Node.Bounds.X - LineDistance;
            int lineOriginY = e.Node.Bounds.Y + (e.Bounds.Height / 2);

            if (this.ShowLines)
            {
                blackDottedPen.DashStyle = DashStyle.Dot;

                // Draw dotted vertical line connecting nodes
                if (e.Node.LastNode != null)
                {
                    // The vertical line is drawn only when the last child has bounds and the next
                    // visible node is not the next sibling, that is, while this node's children
                    // are showing.
                    if (!e.Node.LastNode.Bounds.IsEmpty && e.Node.NextNode != e.Node.NextVisibleNode)
                    {
                        e.Graphics.DrawLine(blackDottedPen,
                                            lineOriginX,
                                            lineOriginY,
                                            lineOriginX,
                                            e.Node.LastNode.Bounds.Y + (e.Node.LastNode.Bounds.Height / 2)
                                            );
                    }
                }

                // Draw dotted horizontal line connecting nodes
                if (e.Node.PrevVisibleNode != null)
                {
                    // The first visible node gets no horizontal stub. For the others the stub runs
                    // Indent px left of the origin; with an origin at 70 and Indent 19, it runs
                    // from 51 to 70.
                    e.Graphics.DrawLine(blackDottedPen,
                                        lineOriginX - this.Indent,
                                        lineOriginY,
                                        lineOriginX,
                                        lineOriginY);
                }

                // The plus/minus box below is drawn with a solid pen.
                blackDottedPen.DashStyle = DashStyle.Solid;
            }

            // The 8×8 box is centred on the line origin and filled with the tree's back colour to
            // cover the dotted lines underneath. With an origin at 70, the box spans 66 to 74.
            if (this.ShowPlusMinus && e.Node.Nodes.Count > 0)
            {
                Brush grayBackBrush = new SolidBrush(this.BackColor);
                e.Graphics.FillRectangle(grayBackBrush, lineOriginX-4, lineOriginY-4, 8, 8);

                grayBackBrush.Dispose();

                e.Graphics.DrawRectangle(blackDottedPen, lineOriginX-4, lineOriginY-4, 8, 8);

                // Draw minus
                e.Graphics.DrawLine(blackDottedPen, lineOriginX - 2, lineOriginY, lineOriginX + 2, lineOriginY);

                // Draw vertical plus line
                if (!e.Node.IsExpanded)
                {
                    // This bar appears only for a collapsed node, turning the minus into a plus.
                    e.Graphics.DrawLine(blackDottedPen, lineOriginX, lineOriginY - 2, lineOriginX, lineOriginY + 2);
                }
            }

            blackDottedPen.Dispose();

            // Draw the status image
            int imageIndex = 0;
            // Only DiffTreeNode carries status indexes. When a status list is set, any other node
            // type ends drawing at this point.
            if (m_StatusImageList != null)
            {
                DiffTreeNode tn = e.Node as DiffTreeNode;
                if (tn == null)
                {
                    return;
                }

                if (tn.IsSelected)
                {
                    imageIndex = tn.SelectedStatusImageIndex;
                }
                else
                {
                    imageIndex = tn.StatusImageIndex;
                }

                // A negative index means no status image. A non-negative index must be below the
                // status list's image count.
                if (imageIndex >= 0)
                {
                    e.Graphics.DrawImage(m_StatusImageList.Images[imageIndex], statusImageR.Location);
                }
            }

            // Draw the node image
            if (e.Node.IsSelected)
            {
                imageIndex = e.Node.SelectedImageIndex;
            }
            else
            {
                imageIndex = e.Node.ImageIndex;
            }

            // A negative index skips the node image.
            if (imageIndex >= 0)
            {
                e.Graphics.DrawImage(this.ImageList.Images[imageIndex], nodeImageR.Location);
            }

            // Draw the text (root label)
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near; //Horizontal
            format.LineAlignment = StringAlignment.Center; //Vertical
            // A fresh font is created for every node draw and disposed at the end. The node's and
            // tree's Font properties are not used for the text.
            Font nameFont = new Font("System", 8);
            e.Graphics.DrawString(e.Node.Text,
                                nameFont,
                                textBrush,
                                nodeTextR,
                                format);

            // Only the brush created in this method is disposed; the system brush is shared.
            if (disposeTextBrush)
            {
                textBrush.Dispose();
            }
            nameFont.Dispose();
            format.Dispose();
        }

        private void GetRectangles (System.Windows.Forms.TreeNode node, out Rectangle statusImageRect, out Rectangle nodeImageRect, out Rectangle nodeTextRect)
        {
            // The text area is the node bounds widened by 5 px.
            nodeTextRect = node.Bounds;
            nodeTextRect.Width += 5;

            // Calculate the position when a nodeimage exists
            if (this.ImageList != null)
            {
                // The node image sits directly left of the bounds, so the text keeps its X. For
                // example, Bounds.X 100 and image width 16 give an image at 84 and text at 100.
                nodeImageRect = node.Bounds;
                nodeImageRect.Width = this.ImageList.ImageSize.Width;
                nodeImageRect.X -= nodeImageRect.Width;
                nodeTextRect.X = nodeImageRect.Right;
            }
            else
            {
                nodeImageRect = new Rectangle();
            }

            // Calculate the position when a status nodeimage exists
            // Always in the row with the node icon
            if (this.m_StatusImageList != null)
            {
                statusImageRect = node.Bounds;
                // The status area is 1.5 times the status image width and also starts left of the
                // bounds. The node image and text are then pushed right: with X 100 and width 16,
                // status spans 76 to 100, the image 100 to 116, and the text starts at 116.
                statusImageRect.Width = (3 * this.m_StatusImageList.ImageSize.Width) / 2;
                statusImageRect.X -= statusImageRect.Width;
                nodeImageRect.X = statusImageRect.Right;
                nodeTextRect.X = nodeImageRect.Right;
            }
            else
            {
                // An empty rectangle contains no point, so a click never matches it.
                statusImageRect = new Rectangle();
            }
        }
    }
}
