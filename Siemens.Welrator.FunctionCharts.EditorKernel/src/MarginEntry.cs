/*
 * Draws and drives one row of a left or right page margin that stands for connections leaving the
 * page. The entry keeps each added connection together with that connection's connector on the
 * entry's margin side. On the first connection it builds its layout objects: a name picker, an
 * optional address text and, in two-line margins, a comment edit box. SetRectangles must have run
 * before AddConnection, because the layout reads RasterSize and m_ConnectorRect2. Painting, hit
 * tests, hover, connect mode, drag and drop, keyboard input and attribute access all work from
 * these lists and rectangles, and attribute calls go to the first connector. FreeEntry takes out
 * connections and removes and disposes the entry once the last one is gone.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Test;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Entry of a margin showing a connection leaving the page.
    /// </summary>
    internal class MarginEntry : WEControl, ILayoutObjectContainer, ISelectableObject
    {
        /// <summary>
        /// Row index of the entry. GetConnectionPoint takes it modulo the page height, and TestName
        /// and DrawableCustomsObject put it in their names.
        /// </summary>
        private int m_Index;                            // Index of entry
        /// <summary>
        /// Set once in the constructor. Overflow entries are one raster unit narrower, use the
        /// overflow colours and never start or show the margin resize drag bar.
        /// </summary>
        private bool m_OverflowEntry;                   // true if it's an entry in overflow list
        /// <summary>
        /// Set through SetHoverConnection while the mouse is over the small connection rectangle.
        /// DrawEntry then swaps the connection background, but only when the entry is not selected.
        /// </summary>
        private bool m_HoverConnection;
        /// <summary>
        /// True while the mouse is over a connector rectangle. It changes the text background brush
        /// in DrawEntry. OnMouseMove, OnMouseLeave and SelectionChanged reset it.
        /// </summary>
        private bool m_HoverEntry;

        /// <summary>
        /// Parallel to m_Connectors: index i in both lists refers to the same connection. FreeEntry
        /// relies on this when it removes both with one RemoveAt index.
        /// </summary>
        private List<Connection> m_Connections;        // List of contained connections
        /// <summary>
        /// Holds the connector on this entry's margin side for each connection, taken in
        /// AddConnection. Dispose and FreeEntry dispose these connectors.
        /// </summary>
        private List<IELConnector> m_Connectors;        // List of contained connectors

        /// <summary>
        /// Text area of the first row, in control-local pixels. GetMarginArea reports it as
        /// MarginArea.Connector.
        /// </summary>
        private Rectangle m_ConnectorRect1;
        /// <summary>
        /// Second-row text area. It has zero size for single-line margins, so a width of 0 is the
        /// test AddConnection and DrawEntry use for the second line.
        /// </summary>
        private Rectangle m_ConnectorRect2;
        /// <summary>
        /// Narrow strip three raster units wide at the page-side end of the row. A click here
        /// selects the connections themselves instead of the entry.
        /// </summary>
        private Rectangle m_ConnectionRect;

        /// <summary>
        /// Filled only by AddConnection and in a fixed order: picker, then the optional address
        /// text, then the optional comment box. TestName depends on the picker coming first.
        /// </summary>
        private List<LayoutObject> m_LayoutObjects;     // List of all attached Layout objects

        /// <summary>
        /// True while connect mode or a drag offers a Link effect over this entry. It overrides
        /// every other text background in DrawEntry and is cleared on mouse or drag leave.
        /// </summary>
        private bool m_ConnectEnable;
        /// <summary>
        /// Icon of the first connector. Read it through the Image property, which drops it when it
        /// turns out invalid.
        /// </summary>
        private IImageObject m_Image;

        /// <summary>
        /// Last layout input hit by a click. F2 and typed keys are sent to its input control.
        /// </summary>
        private LayoutInput m_SelectedLayoutInput;

        /// <summary>
        /// Token returned by ShowOnlineValue when the mouse enters in online mode. It is handed
        /// back to HideOnlineValue on leave.
        /// </summary>
        private object m_OnlineObject;
        /// <summary>
        /// Preferred address column width in raster units. AddConnection caps it to the room left
        /// beside the name and drops the column when fewer than MinMarginAdrSize units remain.
        /// </summary>
        private const int MarginAdrSize = 35;
        private const int MinMarginAdrSize = 2;

        /// <summary>
        /// Result of GetMarginArea. Undef covers points outside all three rectangles.
        /// </summary>
        public enum MarginArea
        {
            Undef,
            Connector,
            Connection
        }

        /// <summary>
        /// Null when the control's parent is not a Margin. Most members dereference it without a
        /// check, so an entry must always be placed in a Margin.
        /// </summary>
        private Margin Parent
        {
            get { return base.Parent as Margin; }
        }

        public CfcGlobals.MarginPosition MarginPosition
        {
            get { return Parent.Position; }
        }

        /// <summary>
        /// Collects the logical object of every contained connection, in list order, for the layout
        /// container interface.
        /// </summary>
        IEL[] ILayoutObjectContainer.BLObjects
        {
            get
            {
                IEL[] res = new IEL[m_Connections.Count];
                int i = 0;
                foreach (Connection connection in m_Connections)
                {
                    res[i++] = connection.LogObject;
                }
                return res;
            }
        }
        #region Public interface

        /// <summary>
        /// Return true if it's an entry in the overflow list
        /// </summary>
        public bool IsOverflowEntry
        {
            get { return m_OverflowEntry; }
        }

        /// <summary>
        /// Set the corresponding Connection object for this entry.
        /// </summary>
        /// <param name="connection">Corresponding Connection object</param>
        public void AddConnection(Connection connection)
        {
            // Every added connection is listened to. FreeEntry and Dispose remove the same handler
            // again.
            m_Connections.Add(connection);
            connection.LogObject.ObjectChanged += new EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);

            LayoutObject layoutObjectConnectionPicker;
            // A left-margin entry keeps the connector that GetLeftConnectorForMargin returns, a
            // right-margin entry the one from GetRightConnectorForMargin. It is stored at the same
            // index as the connection.
            IELConnector connector = (MarginPosition == CfcGlobals.MarginPosition.Left) ? connection.LogObject.GetLeftConnectorForMargin() : connection.LogObject.GetRightConnectorForMargin();
            m_Connectors.Add(connector);
            // If this:
            // - is the first entry (the entry won't be deleted after removal of a connection)
            // - contains exactly one connection (it's not an entry containing
            //   a connection and a dragged connection)      

            if (m_Connections.Count == 1)
            {
                // Only the first connector's changes are subscribed to. LogObject_ObjectChanged
                // reads FirstConnector, so changes to later connectors refresh nothing.
                connector.ObjectChanged += new EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);
                // Runs before any layout object is added in this call. Its effect here is to pass
                // the entry's visibility to the new first connector and to invalidate the control.
                VisibilityChanged(false);

                layoutObjectConnectionPicker = new LayoutObjectPickerBox(GetMarginTextData(MarginPosition == CfcGlobals.MarginPosition.Left));

                layoutObjectConnectionPicker.PostCreate(this);
                m_LayoutObjects.Add(layoutObjectConnectionPicker);

                // Width arithmetic, all in raster units, keeping three units for the connection
                // strip. With Width 20 and a name dock width of 10: 20-10-3=7, which is below 35,
                // so the address gets 7 units. With Width 12: 12-10-3=-1, clamped to 0, so no
                // address column is made.
                int marginNameWidth = layoutObjectConnectionPicker.GetDockWidth();
                int marginAdrWidth = MarginAdrSize;
                if (RasterSize.Width - marginNameWidth - 3 < marginAdrWidth)
                {
                    marginAdrWidth = RasterSize.Width - marginNameWidth - 3;
                }
                if (marginAdrWidth < 0)
                {
                    marginAdrWidth = 0;
                }
                if (MarginPosition == CfcGlobals.MarginPosition.Left)
                {
                    // The left margin puts the address at the outer left and the name after it,
                    // ending three units before the page-side strip. In the Width 20 example the
                    // picker gets (7,0,10,1).
                    layoutObjectConnectionPicker.RasterRectangle = new Rectangle(marginAdrWidth, 0, RasterSize.Width - (marginAdrWidth > 0 ? marginAdrWidth : 0) - 3, 1);
                }
                else
                {
                    // The right margin keeps the first three units for the connection strip, and
                    // the picker spans from there to the outer edge whatever the address width.
                    layoutObjectConnectionPicker.RasterRectangle = new Rectangle(3, 0, RasterSize.Width - 3, 1);
                }

                // A column of 0 or 1 unit is too narrow and is left out; MinMarginAdrSize is 2.
                if (marginAdrWidth >= MinMarginAdrSize)
                {
                    layoutObjectConnectionPicker = new LayoutStaticText(GetMarginAdrData());
                    layoutObjectConnectionPicker.PostCreate(this);
                    if (MarginPosition == CfcGlobals.MarginPosition.Left)
                    {
                        // The address sits at the outer edge: from x=0 in a left margin, and
                        // ending at RasterSize.Width in a right margin.
                        layoutObjectConnectionPicker.RasterRectangle = new Rectangle(0, 0, marginAdrWidth, 1);
                    }
                    else
                    {
                        layoutObjectConnectionPicker.RasterRectangle = new Rectangle(RasterSize.Width - marginAdrWidth, 0, marginAdrWidth, 1);
                    }
                    m_LayoutObjects.Add(layoutObjectConnectionPicker);
                }

                // m_ConnectorRect2 is non-empty only when SetRectangles found a two-line margin.
                // The comment box then spans the full second raster row.
                if (m_ConnectorRect2.Width > 0)
                { // second line in margin?
                    layoutObjectConnectionPicker = new LayoutEditBox(GetMarginCommentData());
                    layoutObjectConnectionPicker.PostCreate(this);
                    layoutObjectConnectionPicker.RasterRectangle = new Rectangle(0, 1, RasterSize.Width, 1);
                    m_LayoutObjects.Add(layoutObjectConnectionPicker);
                }
                // Fetched once per entry. DrawEntry draws it in the connection strip through
                // DrawImage.
                m_Image = connector.GetImage("Icon");
            }
        }

        /// <summary>
        /// Return index of this entry.
        /// </summary>
        public int Index
        {
            get { return m_Index; }
        }

        /// <summary>
        /// Return connection list.
        /// </summary>
        public IList<Connection> Connections
        {
            get { return m_Connections; }
        }

        Size ILayoutObjectContainer.FrameSize
        {
            get { return Size; }
        }

        /// <summary>
        /// Return the first contained connection 
        /// </summary>
        public Connection Connection
        {
            // Always the connection at index 0. TestName, HasProperties and OnDoubleClick use it
            // as "the" connection of the entry.
            get
            {
                // margin entries without connectors are visible
                if (m_Connections.Count <= 0)
                {
                    return null;
                }
                return m_Connections[0];
            }
        }

        /// <summary>
        /// Connector paired with the first connection. The attribute, property, BLObject and help
        /// members all delegate to it.
        /// </summary>
        public IELConnector FirstConnector
        {
            get
            {
                // margin entries without connectors are visible
                if (m_Connectors.Count <= 0)
                {
                    return null;
                }
                return m_Connectors[0];
            }
        }

        /// <summary>
        /// Text of the first connection whose ConnectorNumber is positive. An empty string means no
        /// connection has one. DrawEntry runs the same search before painting the number.
        /// </summary>
        public string ConnectorText
        {
            get
            {
                string result = "";
                foreach (Connection connection in m_Connections)
                {
                    if (connection.ConnectorNumber > 0)
                    {
                        result = connection.ConnectorText;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Our name is unique and therefore should be different from all other
        /// names in the entire chart. Since there can be multiple editors open
        /// for one diagram and hence multiple instances of the same margin element.
        /// Resulting names can be very long.
        /// </summary>
        public string TestName
        {
            // Example result: "MarginElement-3-L-O-5 {MotorOn}" for page 3, left margin, overflow
            // entry, index 5, picker text MotorOn. An entry without connections gives
            // "{EmptyMarginEntry}".
            get
            {
                string name;
                Margin margin = Parent;

                name = "MarginElement-";
                name += margin.Page.ToString() + "-";
                if (MarginPosition == CfcGlobals.MarginPosition.Left)
                {
                    name += "L-";
                }
                else
                {
                    name += "R-";
                }
                if (IsOverflowEntry)
                {
                    name += "O-";
                }
                name += Index.ToString();
                name += " {";
                if (Connection == null)
                {
                    name += "EmptyMarginEntry";
                }
                else
                {
                    string addRef = "";
                    // The foreach casts every visited element to LayoutInput. The loop stops at
                    // the first picker box, and AddConnection always adds the picker first, so its
                    // text is what normally ends up in the name.
                    foreach (LayoutInput layoutObject in m_LayoutObjects)
                    {
                        addRef = layoutObject.Text;
                        if (layoutObject is LayoutObjectPickerBox)
                        {   // Hierarchy or Local Picker?
                            break;
                        }
                    }
                    name += addRef;
                }
                name += "}";
                return name;
            }
        }

        /// <summary>
        /// Image of the connector, or null if it is not valid.
        /// </summary>
        protected IImageObject Image
        {
            // Checks the image lazily. A height below 1, or an ArgumentException from reading
            // Size, sets m_Image to null for good, so every later call returns null.
            get
            {
                if (m_Image != null)
                {
                    try
                    {
                        if (m_Image.Size.Height < 1)
                        {
                            m_Image = null;
                        }
                    }
                    catch (ArgumentException)
                    {
                        // m_Image is null or disposed
                        m_Image = null;
                    }
                }
                return m_Image;
            }
        }

        /// <summary>
        /// Every connected margin entry is connectable
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        public override System.Drawing.Rectangle SelectionRectangle
        {
            // Selection frame and autoplace bounds are both the full control rectangle in parent
            // coordinates.
            get { return new Rectangle(Location, Size); }
        }

        public override System.Drawing.Color SelectedColor
        {
            get { return CfcGlobals.SelMarginConnectorColor; }
        }

        internal int ConnectionNumber
        {
            // Unlike ConnectorText, this also accepts ConnectorNumber 0. It returns the first
            // non-negative number, or -1 when there is none or the list is empty.
            get 
            {
                int number = -1;
                foreach (Connection connection in m_Connections)
                {
                    if (connection.ConnectorNumber >= 0)
                    {
                        number = connection.ConnectorNumber;
                        break;
                    }
                }
                return number;
            }
        }
        #endregion Public interface

        /// <summary>
        /// Constructor. Since all MarginEntrys are located in a fixed distance to
        /// the margin borders (3 pixels to the right or left border) their location
        /// and size are not checked when calling SetLocationAndSize.
        /// </summary>
        /// <param name="parent">Parent margin object</param>
        /// <param name="editor">Container editor object</param>
        /// <param name="index">Index of entry</param>
        /// <param name="overflowEntry">True if entry belongs to the overflow list</param>
        public MarginEntry(Margin parent, WiringEditor editor, int index, bool overflowEntry)
            : base(editor)
        {
            // Links to the margin without updating the parent. The layout work runs later in
            // PostCreate and AddConnection.
            this.SetParentWithoutUpdate(parent);
            m_Index = index;
            this.m_Selectable = true;
            m_OverflowEntry = overflowEntry;

            // The capacities expect one connection and two layout objects. The lists still grow
            // when a second connection or the comment box is added.
            m_Connections = new List<Connection>(1);
            m_Connectors = new List<IELConnector>(1);
            this.m_LayoutObjects = new List<LayoutObject>(2);
        }

        /// <summary>
        /// Post creation setup.
        /// </summary>
        /// <param name="x">x - location</param>
        /// <param name="y">y - location</param>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        public void PostCreate(int x, int y, int width, int height)
        {
            // Base setup comes first. SetLocationAndSize then computes the rectangles that
            // AddConnection reads, and only after that does the entry become visible.
            this.PostCreate();
            SetLocationAndSize(x, y, width, height);
            Visible = true;
        }

        public override void Dispose()
        {
            // Clears each connection's back reference before detaching, so no connection keeps
            // pointing at a disposed entry.
            foreach (Connection connection in m_Connections)
            {
                connection.MarginEntry = null;
                connection.LogObject.ObjectChanged -= new EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);
            }
            // Connectors belong to the entry and are disposed here, as FreeEntry does for a single
            // one.
            foreach (IELConnector iConnector in m_Connectors)
            {
                iConnector.ObjectChanged -= new EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);
                iConnector.Dispose();
            }
            // Goes through the Image property first, so an image already found invalid is set to
            // null instead of being disposed again.
            if (this.Image != null)
            {
                m_Image.Dispose();
            }
            m_Image = null;

            // Removes the entry from the editor selection so the handler holds no disposed object.
            if (m_ParentEditor.SelectionHandler.Contains(this))
            {
                m_ParentEditor.SelectionHandler.Remove(this, false);
            }
            foreach (LayoutObject layoutObject in m_LayoutObjects)
            {
                layoutObject.Dispose();
            }
            m_LayoutObjects.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Updates the selection state of the entry and its input controls.
        /// A click onto the connection area selects the contained connections instead.
        /// </summary>
        /// <param name="mouseDown">Mouse position in editor coordinates</param>
        /// <param name="keys">Pressed modifier keys</param>
        protected override void SelectionChanged(Point mouseDown, Keys keys)
        {
            // Entries without connections ignore selection changes completely.
            if (m_Connections.Count == 0)
            {
                return;
            }
            if (Selected)
            {
                m_HoverEntry = false;
                Point localPoint = mouseDown;
                // mouseDown is in editor coordinates. Moving it by EditorLocation gives the
                // control-local point that the rectangles and layout hit tests expect.
                localPoint.Offset(-EditorLocation.X, -EditorLocation.Y);
                MarginArea area = GetMarginArea(localPoint);
                // A click in the connection strip passes the selection on to the connections.
                // Their margin-side end is marked, the editor selection is replaced unless the add
                // modifier is held, and the entry itself becomes unselected.
                if (area == MarginArea.Connection)
                {
                    List<ISelectableObject> list = new List<ISelectableObject>();
                    if (MarginPosition == CfcGlobals.MarginPosition.Left)
                    {
                        foreach (Connection connection in m_Connections)
                        {
                            connection.SelectEnd(Connection.HitTestResult.LeftConnector);
                        }
                    }
                    else
                    {
                        foreach (Connection connection in m_Connections)
                        {
                            connection.SelectEnd(Connection.HitTestResult.RightConnector);
                        }
                    }
                    foreach (Connection connection in m_Connections)
                    {
                        list.Add(connection);
                    }
                    if (!ParentEditor.SelectionHandler.AddModifierPressed(keys))
                    {
                        ParentEditor.SelectionHandler.ClearSelection();
                    }
                    ParentEditor.SelectionHandler.AddRange(list);
                    // Clears the field, not the Selected property, so SelectionChanged is not run
                    // again for this deselection.
                    m_Selected = false;
                    m_SelectedLayoutInput = null;
                    return;
                }
                foreach (LayoutObject layoutObject in m_LayoutObjects)
                {
                    LayoutInput layoutInput = layoutObject as LayoutInput;
                    if (layoutInput != null)
                    {
                        bool hit = layoutInput.HitTest(localPoint);
                        if (hit)
                        {
                            m_SelectedLayoutInput = layoutInput;
                            // A second click on an input that is already selected opens its input
                            // control. The first click only marks it selected and remembers it for
                            // F2 and key presses.
                            if (layoutInput.Selected)
                            {
                                layoutInput.Selected = false;
                                SetInputControl(layoutInput);
                            }
                            else
                            {
                                layoutInput.Selected = true;
                            }
                        }
                        else
                        {
                            // Every input that the click did not hit becomes unselected, so at
                            // most the hit inputs remain selected.
                            layoutInput.Selected = hit;
                        }
                    }
                }
            }
            else
            {
                // When the entry loses selection, all of its layout objects lose it too.
                foreach (LayoutObject layoutObject in m_LayoutObjects)
                {
                    layoutObject.Selected = false;
                }
            }
        }

        /// <summary>
        /// Sets location and size in raster units. Overflow entries are one raster
        /// unit narrower (and shifted by one unit in the right margin).
        /// </summary>
        private void SetLocationAndSize(int x, int y, int width, int height)
        {
            // Example for an overflow entry in the right margin: x=2 and width=10 become x=3 and
            // width=9, so the entry sits one unit further in. In the left margin only the width
            // shrinks.
            if (m_OverflowEntry)
            {
                if (MarginPosition == CfcGlobals.MarginPosition.Right)
                {
                    x++;
                }
                width--;
            }
            m_RasterLocation = new Point(x, y);
            m_RasterSize = new Size(width, height);
            // Screen geometry has to be updated before SetRectangles, which converts from
            // RasterSize.
            SetScreenLocationAndSize();
            SetRectangles();
        }

        /// <summary>
        /// Helper method for resizing a margin. When a margin is resized all its
        /// entries must recalculate their sizes.
        /// If this ia a left margin we are free to define all its entries with in the
        /// given range of left and right.
        /// If this is a right margin, we have to cut width, since all the entries have more space
        /// for connectornumbers on the right side. Except the overflow entries.
        /// </summary>
        internal void UpdateSize(int left, int right)
        {
            // Determine the new size
            int x = (int)Raster.ScreenXToRaster(X);
            // The raster position is recomputed from the current pixel location, so resizing keeps
            // the entry where it is.
            int y = (int)Raster.ScreenYToRaster(Y);
            int width;
            // A margin passes one width for left-margin entries and one for right-margin entries.
            // SetLocationAndSize still takes one unit off for overflow entries.
            if (MarginPosition == CfcGlobals.MarginPosition.Right)
            {
                width = right;
            }
            else
            {
                width = left;
            }
            // Height is converted from the current pixel height.
            int height = (int)Raster.ScreenXToRaster(Height);
            SetLocationAndSize(x, y, width, height);
        }

        #region Private implementation

        // Sets the rectangles for the connection point and the connector.
        // Only the connector can be selected by the user. Both connector
        // rectangles (first and second line) are adjacent parts of the connector.

        private void SetRectangles()
        {
            // Three raster units for the connection strip, the same reserve AddConnection leaves
            // beside the picker.
            int connRectWidth = 3;
            if (MarginPosition == CfcGlobals.MarginPosition.Left)
            {
                // Left margin
                // Create ConnectorRect
                m_ConnectorRect1 = Raster.RasterToScreen(new Rectangle(0, 0, RasterSize.Width - connRectWidth, 1));
                // Moving down 1 pixel and taking 1 pixel off the height for two-line margins, or 2
                // for single-line ones, leaves a gap to the rows around it.
                m_ConnectorRect1.Y += 1;
                if (ParentEditor.LogObject.TwoLineMargin)
                {
                    m_ConnectorRect1.Height -= 1;
                    // The second row spans the full width less 2 pixels at the page side, where it
                    // joins the connection strip.
                    m_ConnectorRect2 = Raster.RasterToScreen(new Rectangle(0, 1, RasterSize.Width, 1));
                    m_ConnectorRect2.Width -= 2;
                    m_ConnectorRect2.Height -= 1;
                }
                else
                {
                    m_ConnectorRect1.Height -= 2;
                    m_ConnectorRect2 = new Rectangle(0, 0, 0, 0);
                }
                // Compute size of small connections Rect
                connRectWidth = (int)Raster.RasterXToScreen(connRectWidth);
                // The strip starts where the first connector rectangle ends and is 2 pixels
                // narrower than three raster units. If three units convert to 30 pixels, the strip
                // is 28 pixels wide.
                m_ConnectionRect = new Rectangle(m_ConnectorRect1.Right, m_ConnectorRect1.Top, connRectWidth - 2, m_ConnectorRect1.Height);
            }
            else
            {
                // Right margin
                // Create ConnectorRect
                m_ConnectorRect1 = Raster.RasterToScreen(new Rectangle(connRectWidth, 0, RasterSize.Width - connRectWidth, 1));
                m_ConnectorRect1.Y += 1;
                if (ParentEditor.LogObject.TwoLineMargin)
                {
                    m_ConnectorRect1.Height -= 1;
                    m_ConnectorRect2 = Raster.RasterToScreen(new Rectangle(0, 1, RasterSize.Width, 1));
                    // Moved 2 pixels in from the page side, keeping the same 2-pixel gap as in the
                    // left margin.
                    m_ConnectorRect2.X += 2;
                    m_ConnectorRect2.Width -= 2;
                    m_ConnectorRect2.Height -= 1;
                }
                else
                {
                    m_ConnectorRect1.Height -= 2;
                    m_ConnectorRect2 = new Rectangle(0, 0, 0, 0);
                }
                // Compute size of small connections Rect
                connRectWidth = (int)Raster.RasterXToScreen(connRectWidth);
                m_ConnectionRect = new Rectangle(2, m_ConnectorRect1.Top, connRectWidth - 2, m_ConnectorRect1.Height);
            }
        }


        /// <summary>
        /// Update connection information when the connection gets deleted.
        /// If this was the only connection entry the entry will be deleted as well.
        /// This will happen either if the corresponding connection object is
        /// externally deleted or the user cancelled a drag action.
        /// </summary>
        /// <param name="connection">Deleted connection object</param>
        public void FreeEntry(Connection connection)
        {
            // Remove the deleted connection
            int i = m_Connections.IndexOf(connection);
            // An unknown connection changes nothing in the lists, but the emptiness check below
            // still runs. An entry that is already empty is removed anyway.
            if (i >= 0)
            {
                // Connection DEL: unregister from connection delete event
                connection.LogObject.ObjectChanged -= new EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);
                // The connector at the same index, by the parallel-list rule, is unsubscribed and
                // disposed.
                IELConnector iofc = m_Connectors[i];
                // Connector.VLDEL: unregister from connector delete event/dispose
                iofc.ObjectChanged -= new EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);
                iofc.Dispose();
                // Connection DEL: Take out of list of connections
                m_Connections.RemoveAt(i);
                m_Connectors.RemoveAt(i);
            }
            // If the connections list is empty now, the entry must be deleted as well
            if (m_Connections.Count > 0)
            {
                return;
            }

            // Clearing the whole selection when a selected entry disappears keeps the handler from
            // holding a disposed entry.
            if (Selected)
            {
                ParentEditor.SelectionHandler.ClearSelection();
            }
            // The entry removes itself from whichever list of the parent margin owns it, then
            // disposes itself. Callers must not use the entry after the last connection is freed.
            if (m_OverflowEntry)
            {
                Parent.OverflowEntries.Remove(this);
            }
            else
            {
                Parent.Entries.Remove(this);
            }
            this.Dispose();
        }

        /// <summary>
        /// Return the connection point for this entry.
        /// The connection point defines the end of the connection
        /// line drawn from the connector
        /// </summary>
        /// <returns>Connection point</returns>
        public Point GetConnectionPoint()
        {
            Point returnValue = Parent.EditorLocation;
            Point offset;
            int x;
            if (MarginPosition == CfcGlobals.MarginPosition.Left)
            {
                // The x value is the margin's page-side border: its full raster width in a left
                // margin, 0 in a right margin.
                x = Parent.RasterSize.Width;
            }
            else
            {
                x = 0;
            }
            // Example: index 27 with PageHeight 25 gives row 2, which becomes row 4 in a two-line
            // margin because each entry takes two raster rows.
            int y = m_Index % ParentEditor.LogObject.PageHeight;
            if (ParentEditor.LogObject.TwoLineMargin)
            {
                y *= 2;
            }
            offset = new Point(x, y);
            // The raster point is converted with the additional arguments 0 and 1/2 and then
            // offset from the margin's editor location.
            returnValue.Offset(Raster.RasterToScreen(offset, 0f, 1.0f/2));
            return returnValue;
        }

        /// <summary>
        /// Show the page if the user has clicked onto the entry
        /// </summary>
        public void ShowPage()
        {
            Parent.SetPage(this);
        }

        public void SetHoverConnection(bool val, bool updateConnection)
        {
            // Does nothing when the state does not change. Callers may call it on every mouse
            // move, and connection repaints happen only on a real change.
            if (m_HoverConnection != val)
            {
                m_HoverConnection = val;
                // False updates only the entry's flag and leaves the connections alone.
                if (updateConnection)
                {
                    foreach (Connection connection in m_Connections)
                    {
                        connection.SetHoverConnection(val);
                    }
                }
            }
        }
        #endregion

        #region Overrides
        protected override void OnPaint(IGraphics graphics)
        {
            DrawEntry(graphics);
        }

        protected override void OnPaintFinally(IGraphics graphics)
        {
            if (this.Selected)
            {
                // A 2-pixel frame in the selection colour drawn over the whole entry after the
                // normal painting.
                IPen pen = graphics.GetPen(CfcGlobals.SelectionFrameColor, 2.0f);
                Rectangle rect = new Rectangle(0, 0, Width, Height);
                graphics.DrawRectangle(pen, rect);
                pen.Dispose();
            }
        }

        protected override void OnPaintDraging(IGraphics graphics)
        {
            // A drag paints the same appearance as normal painting.
            DrawEntry(graphics);
        }

        private void DrawEntry(IGraphics graphics)
        {
            IBrush brTextBk = null;
            IBrush brConnectionConnectorBk;
            IBrush brConnectorText = null;
            IPen penConnectorBorder = null;

            Rectangle rect;
            IFont fontItemName = null;
            IFont fontConnection = null;
            StringFormat strFormatConnection = null;
            StringFormat strFormatText = null;
            // Empty entries paint nothing at all, not even a background.
            if (m_Connections.Count == 0)
            {
                return;
            }
            // The highlight follows the first connection's selection state, not the entry's. When
            // the strip is clicked the connections are selected and the entry is not.
            bool selected = (m_Connections[0]).Selected;
            fontItemName = graphics.GetFont(CfcGlobals.GetMarginEntryFont(), m_ParentEditor.GetZoom());
            // Define the text formatter to be centered alignment both vertically and horizontally
            fontConnection = graphics.GetFont(CfcGlobals.GetConnectorFont(), m_ParentEditor.GetZoom());
            strFormatConnection = new StringFormat();
            if (MarginPosition == CfcGlobals.MarginPosition.Left)
            {
                // Far alignment in the left margin pushes text toward the page, Near alignment in
                // the right margin does the same from the other side.
                strFormatConnection.Alignment = StringAlignment.Far;
            }
            else
            {
                strFormatConnection.Alignment = StringAlignment.Near;
            }
            strFormatText = new StringFormat();
            strFormatText.Alignment = StringAlignment.Center;
            strFormatText.LineAlignment = StringAlignment.Center;

            // Now, choose the color corresponding to the state
            if (m_OverflowEntry)
            {
                brTextBk = graphics.GetBrush(CfcGlobals.OverflowMarginTextColor);
                brConnectionConnectorBk = graphics.GetBrush(CfcGlobals.OverflowMarginConnectorBkColor);
                penConnectorBorder = graphics.GetPen(CfcGlobals.OverflowMarginConnectorColor, 1.0f);
            }
            else
            {
                // Default color
                brTextBk = graphics.GetBrush(CfcGlobals.MarginTextColor);
                brConnectionConnectorBk = graphics.GetBrush(CfcGlobals.MarginConnectorBkColor);
                penConnectorBorder = graphics.GetPen(CfcGlobals.MarginConnectorColor, 1.0f);
            }
            if (selected)
            {
                if (brConnectionConnectorBk != null)
                {
                    brConnectionConnectorBk.Dispose();
                }
                brConnectionConnectorBk = graphics.GetBrush(CfcGlobals.SelMarginConnectorColor);
                brConnectorText = graphics.GetBrush(CfcGlobals.SelectedTextColor);
            }
            else
            {
                brConnectorText = graphics.GetBrush(CommonGlobals.TextColor);
                if (m_HoverConnection)
                {
                    if (brConnectionConnectorBk != null)
                    {
                        brConnectionConnectorBk.Dispose();
                    }
                    brConnectionConnectorBk = graphics.GetBrush(CfcGlobals.ConnectionConnectorHoverColor);
                }
            }
            if (m_HoverEntry)
            {
                if (brTextBk != null)
                {
                    brTextBk.Dispose();
                }
                brTextBk = graphics.GetBrush(CommonGlobals.MouseHoverColor);
            }
            if (m_ConnectEnable)
            {
                if (brTextBk != null)
                {
                    brTextBk.Dispose();
                }
                brTextBk = graphics.GetBrush(CfcGlobals.ConnectEnableColor);
            }
            // Painting order: strip background, connector number over a faded icon or the icon
            // alone, strip border, text rectangles, then the layout objects on top.
            rect = m_ConnectionRect;
            graphics.FillRectangle(brConnectionConnectorBk, rect);

            // If this is a connection not a connector
            String connectorText = "";
            foreach (Connection connection in m_Connections)
            {
                if (connection.ConnectorNumber > 0)
                {
                    connectorText = connection.ConnectorText;
                    break;
                }
            }
            if (fontConnection != null && connectorText.Length > 0)
            {
                // When a number is shown, the icon is drawn at 15% opacity so the number stays
                // readable.
                if (this.Image != null)
                {
                    DrawImage(graphics, rect, true);
                }
                // Draw connection info "##"
                graphics.DrawString(connectorText, fontConnection, brConnectorText, rect, strFormatText);
            }
            else if (this.Image != null)
            {
                // Nor connector either a connectoin with a number, maybe its any object without a reference
                DrawImage(graphics, rect, false);
            }

            // Draw small border around the connection
            if (penConnectorBorder != null)
            {
                // The width and height shrink by one so the 1-pixel border falls inside the strip.
                rect.Width -= 1;
                rect.Height -= 1;
                graphics.DrawRectangle(penConnectorBorder, rect);
            }

            // Draw Connector
            rect = m_ConnectorRect1;
            graphics.FillRectangle(brTextBk, rect);
            if (m_ConnectorRect2.Width > 0)
            {       // second line?
                rect = m_ConnectorRect2;
                graphics.FillRectangle(brTextBk, rect);
            }

            // Paint all children which are of type of ControlObject
            foreach (LayoutObject layoutObject in m_LayoutObjects)
            {
                // Each layout object is given the whole entry in pixels and places itself by its
                // own RasterRectangle.
                rect = Raster.RasterToScreen(new Rectangle(new Point(0, 0), RasterSize));
                layoutObject.DoDraw(graphics, WEElement.DisplayModes.Normal, rect, true);
            }
            // All pens, brushes and fonts fetched above are disposed here, including the ones
            // replaced during brush selection, which were disposed at the moment they were
            // swapped.
            if (penConnectorBorder != null)
            {
                penConnectorBorder.Dispose();
            }
            if (brConnectionConnectorBk != null)
            {
                brConnectionConnectorBk.Dispose();
            }
            if (brTextBk != null)
            {
                brTextBk.Dispose();
            }
            if (fontItemName != null)
            {
                fontItemName.Dispose();
            }
            if (fontConnection != null)
            {
                fontConnection.Dispose();
            }
            if (brConnectorText != null)
            {
                brConnectorText.Dispose();
            }
        }

        /// <summary>
        /// Image-Drawing part for drawing UDT-Connector-Images
        /// aligned in the center of the given rectangle
        /// </summary>
        /// <param name="graphics">Graphics object for drawing</param>
        /// <param name="rect">The restricted rectangle area were the images are to be drawn</param>
        /// <param name="makeTransparent">True to draw the image mostly transparent</param>
        private void DrawImage(IGraphics graphics, Rectangle rect, bool makeTransparent)
        {
            // Targets below 5 pixels in either direction draw nothing.
            if ((rect.Width < 5) || (rect.Height < 5))
            {
                return;
            }
            // Resizes only when both width and height differ from the target. An image that
            // already matches one side is kept and centred.
            if (Image.Size.Height != rect.Height)
            {
                if (Image.Size.Width != rect.Width)
                {
                    m_Image.Resize(rect.Size);
                }
            }
            if (Image.Size.Width != rect.Width)
            {
                // Example: a 28-pixel-wide target and a 16-pixel image move the rectangle right by
                // (28-16)/2=6 and shrink it to 16.
                rect.X += (rect.Width - Image.Size.Width) / 2;
                rect.Width = Image.Size.Width;
            }
            // Move image to the vertical center of the margin
            if (Image.Size.Height != rect.Height)
            {
                rect.Y += (rect.Height - Image.Size.Height) / 2;
                rect.Height = Image.Size.Height;
            }
            // we want the connection connector to get a white background
            ImageAttributes imgAttr = new ImageAttributes();
            // Colour keying makes pixels between RGB 200 and 255 transparent, so light image
            // background lets the strip colour show through.
            imgAttr.SetColorKey(Color.FromArgb(200, 200, 200), Color.FromArgb(255, 255, 255));
            if (makeTransparent)
            {
                ColorMatrix colormatrix = new ColorMatrix();
                // Matrix33 scales the alpha channel, so 0.15 draws the image at 15% of its
                // opacity.
                colormatrix.Matrix33 = 0.15f;
                imgAttr.SetColorMatrix(colormatrix);
            }
            graphics.DrawImage(Image, rect,
                                0, 0, Image.Size.Width, Image.Size.Height,
                                GraphicsUnit.Pixel, imgAttr);
            return;
        }

        /// <summary>
        /// This operation is called when the VisbilityState changes
        /// we need to update since this state if affected by the selection
        /// of the control object
        /// </summary>
        /// <param name="updateState">True if state changed</param>
        public override void VisibilityChanged(bool updateState)
        {
            // The raster rectangle is saved before SetVisible and written back afterwards, so the
            // layout placed by AddConnection is kept.
            foreach (LayoutObject layoutObject in m_LayoutObjects)
            {
                Rectangle rect = layoutObject.RasterRectangle;
                layoutObject.SetVisible(Visible, updateState);
                layoutObject.RasterRectangle = rect;
            }
            // The first connector follows the entry's visibility. No other connector gets this
            // call.
            if (this.FirstConnector != null)
            {
                this.FirstConnector.VisibilityChanged(Visible);
            }
            base.VisibilityChanged(updateState);
            // Must free updated areas
            Invalidate(false);
        }


        /// <summary>
        /// Get the area corresponding to the coordinates
        /// </summary>
        /// <param name="screenPoint">Coordinates to test</param>
        /// <returns>Area description</returns>
        private MarginArea GetMarginArea(Point screenPoint)
        {
            // Expects control-local pixels. The connection strip is tested first, so it wins where
            // it touches a connector rectangle.
            MarginArea area = MarginArea.Undef;
            if (m_ConnectionRect.Contains(screenPoint))
            {
                area = MarginArea.Connection;
            }
            else if (m_ConnectorRect1.Contains(screenPoint))
            {
                area = MarginArea.Connector;
            }
            else if (m_ConnectorRect2.Contains(screenPoint))
            {
                area = MarginArea.Connector;
            }
            return area;
        }

        /// <summary>
        /// Show context menu of the parent editor. Uses its Connector
        /// as a context information (as if the connector is selected).
        /// </summary>
        private void ShowContextMenu(Point point)
        {
            // A selected entry opens the menu without a context object, an unselected one with the
            // first connector.
            if (Selected)
            {
                ParentEditor.ShowContextMenu(point, (IEL)null);
            }
            else
            {
                ParentEditor.ShowContextMenu(point, FirstConnector);
            }
        }

        internal string MarginText(int index)
        {
            // Index 1 gives "Name - Address", with the address added only when non-empty, and
            // gives an empty string when there is no name. Index 2 gives the comment. Any other
            // index gives "".
            string result = "";
            object obj;
            switch (index)
            {
                case 1:
                    // tooltipInfo = Name - Address
                    obj = GetAttribute("FunctionCharts.Name");
                    if (obj != null)
                    {
                        result = obj.ToString();
                        obj = GetAttribute("FunctionCharts.Address");
                        if (obj != null)
                        {
                            string addr = obj.ToString();
                            if (addr.Length > 0)
                            {
                                result += " - " + addr;
                            }
                        }
                    }
                    break;
                case 2:
                    // tooltipInfo = CommentBlock
                    obj = GetAttribute("FunctionCharts.CommentInstanceOrType");
                    if (obj != null)
                    {
                        result = obj.ToString();
                    }
                    break;
            }
            return result;
        }

        public override bool RequestToolTipInfo(IESPTooltip tooltip, Point location)
        {
            // Online mode shows no tooltip. OnMouseEnter shows the online value there instead.
            if (ParentEditor.Online)
            {
                return false;
            }

            // Example result: "M1 - Q2.0 - BOOL - Motor on". The type and comment are appended
            // only when present, and the comment only when not empty.
            tooltip.TooltipText = MarginText(1);
            object obj = GetAttribute("FunctionCharts.Type");
            if (obj != null)
            {
                tooltip.TooltipText += " - " + obj.ToString();
            }
            obj = GetAttribute("FunctionCharts.CommentInstanceOrType");
            if (obj != null)
            {
                if (obj.ToString() != "")
                {
                    tooltip.TooltipText += " - " + obj.ToString();
                }
            }
            tooltip.CascadedText = "";
            // Returning true only for non-empty text keeps the tooltip closed when no attributes
            // exist.
            return tooltip.TooltipText.Length > 0;
        }

        private IEsInputControl SetInputControl(LayoutInput layoutInput)
        {
            // All contained connectors are passed, so an edit made through the input control
            // reaches every connection of the entry.
            return SetInputControl(layoutInput, this.m_Connectors);
        }

        public bool ContainsConnector(IELConnector connector)
        {
            bool contains = false;
            // Compares against each connection's current end connector on this margin side, not
            // against the stored m_Connectors. The argument must not be null, because Equals is
            // called on it.
            foreach (Connection connection in m_Connections)
            {
                IELConnector iofc;
                if (MarginPosition == CfcGlobals.MarginPosition.Left)
                {
                    iofc = connection.LeftConnector;
                }
                else
                {
                    iofc = connection.RightConnector;
                }

                if (connector.Equals(iofc))
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }
        #endregion Private implementation

        public void SetVisible(bool show)
        {
            // Rectangles are recomputed each time the entry is shown, so a change between one-line
            // and two-line margins while hidden is picked up.
            Visible = show;
            if (Visible)
            {
                SetRectangles();
            }
        }

        public override Rectangle GetAutoplaceBounds()
        {
            return new Rectangle(this.Location, this.Size);
        }

        protected override System.Drawing.Region GetControlTooltipRectangle(ref IList<System.Drawing.Rectangle> rectangles)
        {
            // Scales the control rectangle by the editor zoom. At zoom 1.5, location (10,20) and
            // size (40,10) become (15,30,60,15).
            System.Drawing.Rectangle rect = new Rectangle(this.Location, this.Size);
            float zoom = ParentEditor.GetZoom();
            rect.X = (int)(rect.X * zoom);
            rect.Y = (int)(rect.Y * zoom);
            rect.Width = (int)(rect.Width * zoom);
            rect.Height = (int)(rect.Height * zoom);
            return new System.Drawing.Region(rect);
        }
        #region ISelectableObject Members

        public bool Connectable
        {
            get { return false; }
        }

        /// <summary>
        /// The first connector is the business object of the entry, so selection, connect and paste
        /// actions work on it.
        /// </summary>
        public IEL BLObject
        {
            get
            {
                return FirstConnector;
            }
        }

        string ISelectableObject.Type
        {
            get { return "Connector"; }
        }

        public void RefreshObject()
        {
            this.Invalidate();
        }

        public HelpItem GetHelpInfo()
        {
            return HelpItem.Margin;
        }

        SelectionHandler.DragAction ISelectableObject.GetDragAction(Point point, Keys keys)
        {
            return SelectionHandler.DragAction.None;
        }

        #endregion


        #region ILayoutObjectContainer-Members

        public WiringEditor ParentEditor
        {
            get { return base.ParentEditor; }
        }

        public int NameIsVisible
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public bool UpdateOuterLayoutObjects()
        {
            return false;
        }

        public void GetForcing(out bool forcingEnabled, out bool forcingActive)
        {
            forcingEnabled = false;
            forcingActive = false;
        }
        #endregion

        #region IELConnector-Members

        public bool CanConnect()
        {
            return false;
        }


        public object GetAttribute(string name)
        {
            IEL ioi = FirstConnector;
            // Returns null when there is no first connector. The final true argument goes to the
            // connector's GetAttribute unchanged.
            return ioi == null ? null : ioi.GetAttribute<object>(name, true);
        }

        public void SetAttribute(string name, object value)
        {
            IELConnector ioi = FirstConnector;
            if (ioi != null)
                ioi.SetAttribute(name, value);
        }

        public string[] GetAttributeExtensions(string name)
        {
            IELConnector ioi = FirstConnector;
            return ioi == null ? null : ioi.GetAttributeExtensions(name);
        }

        public AttributeProperties GetAttributeProperties(string name)
        {
            IELConnector ioi = FirstConnector;
            if (ioi == null)
                return AttributeProperties.None;
            return ioi.GetAttributeProperties(name);
        }

        public bool ValidateAttribute(string name, object value, ref ValidationInfo validation)
        {
            IELConnector ioi = FirstConnector;
            if (ioi == null)
                return false;
            return ioi.ValidateAttribute(name, value, ref validation);
        }

        public void GetCommandInfo(string command, out CommandInfo commandInfo)
        {
            // Unlike the other delegating members this one has no null check, so it needs an entry
            // that has a connector.
            FirstConnector.GetCommandInfo(command, out commandInfo);
        }

        #endregion

        public bool HasProperties
        {
            get
            {
                IELConnector ioi = FirstConnector;
                // A missing or deleted first connector means no properties. Otherwise the
                // connector's properties count first, then those of the first connection's logical
                // object.
                if (ioi == null || ioi.IsDeleted)
                {
                    return false;
                }
                if (ioi.HasProperties)
                {
                    return true;
                }
                if (m_Connections[0].LogObject == null)
                {
                    return false;
                }
                return m_Connections[0].LogObject.HasProperties;
            }
        }

        #region IOEChartObject-Members
        public Point GetReferenceLocation()
        {
            return this.EditorRasterLocation;
        }

        public Color GetParentBackColor()
        {
            return Parent.BackColor;
        }

        public IImageObject GetImage(string attributeName)
        {
            return null;
        }

        public void Invalidate(Region reg)
        {
        }

        public void Invalidate(Region reg, bool invalidateChildren)
        {
        }

        public void LayoutChanged(LayoutObject.ChangedItem changes, LayoutObject.LayoutObjectPosition position)
        {
        }

        #endregion

        #region other-Members

        public CommonGlobals.SfcContactType GetSfcContactTypes()
        {
            return CommonGlobals.SfcContactType.None;
        }

        public IList<string> GetSfcContacts()
        {
            return null;
        }

        #endregion

        #region Event handling

        private void LogObject_ObjectChanged(object sender, ELModificationsEventArgs e)
        {
            // Events that arrive after the first connector was removed or deleted are ignored.
            IELConnector ioi = FirstConnector;
            if (ioi == null || ioi.IsDeleted)
                return;
            foreach (LayoutObject inLayout in m_LayoutObjects)
            {
                // Each layout object re-reads its attribute, so renamed names, addresses or
                // comments appear after the repaint.
                inLayout.Update();
            }
            Invalidate();
            WiringEditor we;
            if ((we = m_ParentEditor as WiringEditor) != null)
            {
                // Invalidating the router lets connection lines be routed again after the margin
                // entry changed.
                we.Router.Invalidate();
            }
        }

        protected override void OnMouseDown(ExtendedMouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Connect mode takes the click before anything else. Holding Control passes false
                // as the second argument to Connect.
                if (m_ConnectEnable && ParentEditor.ConnectModeEnabled)
                {
                    ParentEditor.Connect(BLObject as IELConnector,
                                               e.Keys != Keys.Control);
                    return;
                }
                else if (m_OverflowEntry == false)
                {
                    // A left click within 5 pixels of the page-side edge of a non-overflow entry
                    // starts a margin resize drag bar instead of selecting.
                    if ((MarginPosition == CfcGlobals.MarginPosition.Left && e.X > this.Size.Width - 5)
                        || (MarginPosition == CfcGlobals.MarginPosition.Right && e.X < (5)))
                    {
                        Parent.InitialCreateDragBar();
                        return;
                    }
                }
            }
            if (e.Button != System.Windows.Forms.MouseButtons.None)
            {
                if (Selected)
                {
                    Point downPoint = e.Location;
                    // Check if mouse is over a connector click on it
                    MarginArea area = GetMarginArea(downPoint);
                    // A hit on the connection strip marks the margin-side end of every connection
                    // and marks the event as handled.
                    if (area == MarginArea.Connection)
                    {
                        List<ISelectableObject> list = new List<ISelectableObject>();
                        if (MarginPosition == CfcGlobals.MarginPosition.Left)
                        {
                            foreach (Connection connection in m_Connections)
                            {
                                connection.SelectEnd(Connection.HitTestResult.LeftConnector);
                            }
                        }
                        else
                        {
                            foreach (Connection connection in m_Connections)
                            {
                                connection.SelectEnd(Connection.HitTestResult.RightConnector);
                            }
                        }
                        foreach (Connection connection in m_Connections)
                        {
                            list.Add(connection);
                        }
                        e.Handled = true;
                    }
                    else
                    {
                        Point mouseDown = e.Location;

                        foreach (LayoutObject layoutObject in m_LayoutObjects)
                        {
                            LayoutInput layoutInput = layoutObject as LayoutInput;
                            if (layoutInput != null)
                            {
                                bool hit = layoutInput.HitTest(mouseDown);
                                // Only a left click toggles an input. A second click on an already
                                // selected input opens its input control. Other buttons only
                                // update the hit state.
                                if (hit && e.Button == System.Windows.Forms.MouseButtons.Left)
                                {
                                    if (layoutInput.Selected)
                                    {
                                        layoutInput.Selected = false;
                                        SetInputControl(layoutInput);
                                    }
                                    else
                                    {
                                        m_SelectedLayoutInput = layoutInput;
                                        layoutInput.Selected = true;
                                    }
                                }
                                else
                                {
                                    layoutInput.Selected = hit;
                                }
                            }
                        }
                        e.Handled = true;
                    }
                }
                // The right button opens the context menu in every case, at the click translated
                // into editor coordinates.
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    ShowContextMenu(new Point(EditorLocation.X + e.X, EditorLocation.Y + e.Y));
                }
            }
        }

        protected override void OnMouseMove(ExtendedMouseEventArgs e)
        {
            Point loc;
            bool handeld = false;
            base.OnMouseMove(e);
            // While a resize drag bar exists, every move goes to the margin to move the bar, and
            // hover handling is skipped.
            if (this.Parent.DragBar != null)
            {
                this.Parent.InitialMoveDragBar(e.Location);
                handeld = true;
            }
            // The resize cursor appears only with no button pressed, on non-overflow entries, and
            // only when the margin side may be resized. It shows within 5 pixels of the page-side
            // edge.
            if (!handeld && m_OverflowEntry == false && e.Button == MouseButtons.None)
            {
                if (MarginPosition == CfcGlobals.MarginPosition.Left)
                {
                    if (CfcGlobals.CanModifyMarginSizeLeft())
                    {
                        if (e.X > this.Size.Width - 5 || this.Parent.DragBar != null)
                        {
                            this.Parent.SetCursor(EsCursors.SizeWE);
                            handeld = true;
                        }
                        else
                        {
                            this.Parent.SetCursor(EsCursors.Arrow);
                        }
                    }
                    else
                    {
                        this.Parent.SetCursor(EsCursors.Arrow);
                    }
                }
                else
                {
                    if (CfcGlobals.CanModifyMarginSizeRight())
                    {
                        if (e.X < 5 || this.Parent.DragBar != null)
                        {
                            this.Parent.SetCursor(EsCursors.SizeWE);
                            handeld = true;
                        }
                        else
                        {
                            this.Parent.SetCursor(EsCursors.Arrow);
                        }
                    }
                    else
                    {
                        this.Parent.SetCursor(EsCursors.Arrow);
                    }
                }
            }
            if (!handeld)
            {
                loc = e.Location;
                loc.X -= this.EditorLocation.X;
                loc.Y -= this.EditorLocation.Y;
                // Once a hover-enabled layout object is under the mouse, handeld is true and every
                // later object in the list loses its hover, so at most one object shows hover.
                foreach (LayoutObject lObj in m_LayoutObjects)
                {
                    if (handeld)
                    {
                        lObj.MouseHover = false;
                    }
                    else
                    {
                        if (lObj.HitTest(loc))
                        {
                            if (lObj.MouseHoverEnabled)
                            {
                                lObj.MouseHover = true;
                                handeld = true;
                            }
                        }
                        else
                        {
                            lObj.MouseHover = false;
                        }
                    }
                }
            }
            // A handled move, such as a resize cursor or a layout hover, clears the entry's own
            // hover highlights.
            if (handeld)
            {
                if (m_HoverEntry || m_HoverConnection)
                {
                    SetHoverConnection(false, true);
                    m_HoverEntry = false;
                }
            }
            else
            {
                // Repaints only when the hover area changes. Undef leaves the flags as they are
                // until OnMouseLeave.
                switch (GetMarginArea(e.Location))
                {
                    case MarginArea.Connector:
                        if (!m_HoverEntry)
                        {
                            SetHoverConnection(false, true);
                            m_HoverEntry = true;
                            Refresh();
                        }
                        break;
                    case MarginArea.Connection:
                        if (!m_HoverConnection)
                        {
                            m_HoverEntry = false;
                            SetHoverConnection(true, true);
                            Refresh();
                        }
                        break;
                }
            }
        }

        protected override void OnMouseUp(ExtendedMouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing the mouse ends a running resize drag at the release point.
            if (this.Parent.DragBar != null)
            {
                this.Parent.InitialRemoveDragBar(e.Location);
            }
        }

        protected override void OnMouseEnter(ExtendedMouseEventArgs e)
        {
            base.OnMouseEnter(e);
            if (ParentEditor.Online)
            {
                Point editorLocation;
                if (Parent != null)
                {
                    // The editor rectangle is built from the parent margin's editor location plus
                    // this control's location, and the online value is shown for the first
                    // connector.
                    editorLocation = new Point(Parent.EditorLocation.X + Location.X, Parent.EditorLocation.Y + Location.Y);
                }
                else
                {
                    editorLocation = EditorLocation;
                }
                Rectangle editorRect = new Rectangle(editorLocation, Size);
                m_OnlineObject = ParentEditor.App.ShowOnlineValue(FirstConnector, editorRect);
            }
            if (ParentEditor.ConnectModeEnabled)
            {
                IDataObject dataObject = ParentEditor.GetConnectDataObject();
                if (dataObject != null)
                {
                    // In connect mode a synthetic drag with Link allowed asks the editor whether
                    // this entry's connector would take the pending connection. The highlight
                    // turns on only for a Link result.
                    ExtendedDragEventArgs args = new ExtendedDragEventArgs(e.X, e.Y,
                        DragDropEffects.Link,
                        dataObject, DragDropEffects.None, 0,
                        Keys.None);
                    args.Effect = ParentEditor.GetPasteEffects(BLObject, args);
                    if (!m_ConnectEnable && args.Effect == DragDropEffects.Link)
                    {
                        m_ConnectEnable = true;
                        ParentEditor.Refresh();
                    }
                }
            }
        }

        protected override void OnMouseLeave(ExtendedMouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Hides the online value shown by OnMouseEnter.
            if (m_OnlineObject != null)
            {
                ParentEditor.App.HideOnlineValue(m_OnlineObject);
            }
            foreach (LayoutObject lObj in m_LayoutObjects)
            {
                lObj.MouseHover = false;
            }
            this.Parent.SetCursor(EsCursors.Arrow);
            // Resets the hover and connect flags, and repaints only if one of them was set, so
            // leaving an idle entry does not repaint.
            if (m_HoverEntry || m_HoverConnection || m_ConnectEnable)
            {
                SetHoverConnection(false, true);
                m_HoverEntry = false;
                m_ConnectEnable = false;
                Refresh();
            }
        }

        protected override void OnDoubleClick(ExtendedMouseEventArgs e)
        {
            base.OnDoubleClick(e);
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Check if mouse is over a connector connection, then show the page
                MarginArea area = GetMarginArea(e.Location);
                switch (area)
                {
                    // Double-clicking the connector text jumps to the target of the first
                    // connector.
                    case MarginArea.Connector:
                        ParentEditor.GotoConnectionTarget(FirstConnector);
                        e.Handled = true;
                        break;
                    case MarginArea.Connection:
                        // Goto opposite margin
                        IELConnector ioc = (MarginPosition == CfcGlobals.MarginPosition.Left ?
                            Connection?.RightConnector :
                            Connection?.LeftConnector);
                        ParentEditor.GotoObject(ioc);
                        e.Handled = true;
                        break;
                }
            }
        }

        protected override void OnDragEnter(ExtendedDragEventArgs e)
        {
            base.OnDragEnter(e);
            // OnDragOver computes the drag effect, and the connect highlight turns on only for a
            // Link effect.
            OnDragOver(e);
            if (e.Effect == DragDropEffects.Link && m_ConnectEnable == false)
            {
                m_ConnectEnable = true;
                Refresh();
            }
        }

        protected override void OnDragOver(ExtendedDragEventArgs e)
        {
            System.Drawing.Point[] points = null;
            IELDiagram dia;
            string str;

            base.OnDragOver(e);
            // The effect starts as None and stays None unless the data carries a drag-connection
            // position, line points and this editor's own diagram.
            e.Effect = DragDropEffects.None;

            dia = e.Data.GetData(CommonGlobals.ClipboardFormatChart) as IELDiagram;
            str = e.Data.GetData(CommonGlobals.ClipboardLinePoints) as string;
            object obj = e.Data.GetData(CommonGlobals.ClipboardDragConnectionPosition);
            if (obj is string)
            {
                CfcGlobals.DragConnectionPosition dcp = (CfcGlobals.DragConnectionPosition)Enum.Parse(typeof(CfcGlobals.DragConnectionPosition), obj.ToString());
            }
            else
            {
                return;
            }

            if (str != null)
            {
                if (ParentEditor.LogObject.Equals(dia))
                {
                    // The line points are a semicolon-separated count followed by x;y pairs. For
                    // example, "2;10;20;30;40" gives (10,20) and (30,40). A string without pairs
                    // gives the single point (0,0).
                    string[] strA = str.Split(';');
                    if (strA != null && strA.Length > 1)
                    {
                        points = new System.Drawing.Point[Convert.ToInt32(strA[0])];
                        int i = 0;
                        int k = 1;
                        while (i < points.Length)
                        {
                            points[i] = new Point(Convert.ToInt32(strA[k]), Convert.ToInt32(strA[k + 1]));
                            i++;
                            k += 2;
                        }
                    }
                    if (points == null)
                    {
                        points = new Point[1];
                        points[0] = new Point(0, 0);
                    }
                    // The editor shows the dragged connection lines at the mouse, and the first
                    // connector decides the allowed paste effect.
                    ParentEditor.DragOverConnections(e.Location, points, dia);
                    e.Effect = ParentEditor.GetPasteEffects(FirstConnector, e);
                }
                return;
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            if (m_ConnectEnable)
            {
                m_ConnectEnable = false;
                Refresh();
            }
        }

        protected override void OnDragDrop(ExtendedDragEventArgs e)
        {
            ParentEditor.SetCursor(EsCursors.Wait);
            try
            {
                // Drops are taken only from the same diagram. Data from other diagrams is ignored
                // and the effect is left unchanged.
                object obj = e.Data.GetData(CommonGlobals.ClipboardFormatChart) as IELDiagram;
                IELDiagram dia = obj as IELDiagram;
                if (dia != null && dia == ParentEditor.LogObject)
                {
                    CfcGlobals.DragConnectionPosition dcp;
                    switch (Parent.Position)
                    {
                        case CfcGlobals.MarginPosition.Left:
                            dcp = CfcGlobals.DragConnectionPosition.LeftMargin;
                            break;
                        case CfcGlobals.MarginPosition.Right:
                            dcp = CfcGlobals.DragConnectionPosition.RightMargin;
                            break;
                        default:
                            dcp = CfcGlobals.DragConnectionPosition.None;
                            break;
                    }
                    // The paste position tells the paste whether the drop landed in the left or
                    // the right margin.
                    e.Data.SetData(CommonGlobals.ClipboardPasteConnectionPosition, dcp);
                    ParentEditor.ChildDragLeave();
                    // The paste runs against the first connector after the editor's child drag
                    // state is cleared. The effect is then set to None and the drag is ended on
                    // this control.
                    ParentEditor.Paste(FirstConnector, e);
                    DoDragLeave(e);
                    e.Effect = DragDropEffects.None;
                }
            }
            finally
            {
                // The wait cursor is reset in finally, so a failing paste does not leave it set.
                ParentEditor.ResetCursor();
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            if (key == Keys.F2)
            {
                // Activate input control
                if (m_SelectedLayoutInput != null)
                {
                    // F2 opens editing on the remembered layout input. Nothing happens when no
                    // input was clicked before.
                    SetInputControl(m_SelectedLayoutInput)?.Init();
                }
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            int val = e.KeyChar;
            // Escape is left to the base handling. Every other key goes to the remembered input's
            // control, which may then start editing with it.
            if (val == 27)  // Escape
            {
                base.OnKeyPress(e);
                return;
            }
            if (m_SelectedLayoutInput != null)
            {
                SetInputControl(m_SelectedLayoutInput)?.OnExternalKeyDown(e);
            }
        }
        #endregion Events

        private WEElementFactory.WEElementInternalData GetMarginTextData(bool isSource)
        {
            // Data for the name picker bound to the name attribute. Both branches of the source
            // check set the same values.
            WEElementFactory.WEElementInternalData elemData =
                new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.ObjectPicker);

            elemData.Attribute = "FunctionCharts.Name";
            elemData.Name = "OperandPickerHeader";
            elemData.DisplayModeOffline = WEElement.DisplayModes.All;
            elemData.DisplayModeOnline = elemData.DisplayModeOffline;
            if (isSource)
            {
                //margin "names" are not editable, therefore no border
                elemData.SelLineWidth = 3;
                elemData.BackColor = Color.Transparent;
            }
            else
            {
                //margin "names" are not editable, therefore no border
                elemData.SelLineWidth = 3;
                elemData.BackColor = Color.Transparent;
            }
            elemData.ForeColor = CommonGlobals.TextColor;
            elemData.FontName = CfcGlobals.FontNameStdParaAttribute;
            elemData.FontSize = 8;
            elemData.MinFontSize = 4;
            elemData.MinEditSize = new Size(10, 1);
            elemData.Format = new StringFormat();
            if (MarginPosition == CfcGlobals.MarginPosition.Right)
            {
                // The name fills from the page side and is aligned toward the page in both
                // margins: Near in the right margin, Far in the left.
                elemData.DockStyle = WEElementFactory.DockStyle.FillFromLeft;
                elemData.Format.Alignment = StringAlignment.Near;
            }
            else
            {
                elemData.DockStyle = WEElementFactory.DockStyle.FillFromRight;
                elemData.Format.Alignment = StringAlignment.Far;
            }
            // Width -1 leaves the width to docking. AddConnection sets the real raster rectangle
            // afterwards.
            elemData.Rect = new Rectangle(0, 0, -1, 1);
            elemData.Validate = true;
            return elemData;
        }

        private WEElementFactory.WEElementInternalData GetMarginAdrData()
        {
            // Data for the read-only address text. Its Far/Near alignment faces the outer edge,
            // the opposite of the name.
            WEElementFactory.WEElementInternalData elemData =
                new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);

            elemData.Attribute = "FunctionCharts.Address";
            elemData.DisplayModeOffline = WEElement.DisplayModes.All;
            elemData.DisplayModeOnline = elemData.DisplayModeOffline;
            // Color of attribute field
            elemData.BackColor = Color.Transparent;
            elemData.ForeColor = CommonGlobals.OperandPartitionTextColor;
            elemData.FontName = CfcGlobals.FontNameStdParaAttribute;
            elemData.FontSize = 8;
            elemData.MinFontSize = 4;
            elemData.DockStyle = WEElementFactory.DockStyle.None;
            elemData.Format = new StringFormat();
            if (MarginPosition == CfcGlobals.MarginPosition.Right)
            {
                elemData.Format.Alignment = StringAlignment.Far;
            }
            else
            {
                elemData.Format.Alignment = StringAlignment.Near;
            }
            // The default 9-unit width is replaced in AddConnection by the computed address width.
            elemData.Rect = new Rectangle(0, 0, 9, 1);

            elemData.MinEditSize = new Size(10, 1);
            elemData.Validate = true;
            return elemData;
        }

        private WEElementFactory.WEElementInternalData GetMarginCommentData()
        {
            // Data for the second-row comment box bound to the instance or type comment attribute,
            // filling from the left.
            WEElementFactory.WEElementInternalData elemData =
                new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.EditBox);

            elemData.Attribute = "FunctionCharts.CommentInstanceOrType";
            elemData.DisplayModeOffline = WEElement.DisplayModes.All;
            elemData.DisplayModeOnline = elemData.DisplayModeOffline;
            {
                //margin comments are not editable, therefore no border
                elemData.SelLineWidth = 3;
                elemData.BackColor = Color.Transparent;
            }
            elemData.ForeColor = CommonGlobals.TextColor;
            elemData.FontName = CfcGlobals.FontNameStdParaAttribute;
            elemData.FontSize = 8;
            elemData.MinFontSize = 4;
            elemData.DockStyle = WEElementFactory.DockStyle.FillFromLeft;
            elemData.Format = new StringFormat();
            if (MarginPosition == CfcGlobals.MarginPosition.Right)
            {
                elemData.Format.Alignment = StringAlignment.Near;
            }
            else
            {
                elemData.Format.Alignment = StringAlignment.Far;
            }
            elemData.Rect = new Rectangle(0, 0, 1, 1);
            //margin comments are not editable, therefore no MinEditSize
            elemData.Validate = true;
            return elemData;
        }

        public override ITestObject GetAccessibleObject()
        {
            return new TestMarginEntry(ParentEditor, this);
        }

        protected override object DrawableCustomsObject
        {
            get
            {
                // overriden the default implementation
                Margin margin = Parent;

                // Same key as the front part of TestName, without the braces, for example
                // "MarginElement-3-R-5". It is used to look up this entry's graphics attributes in
                // the diagram.
                string name = "MarginElement-";
                name += margin.Page.ToString() + "-";
                if (MarginPosition == CfcGlobals.MarginPosition.Left)
                {
                    name += "L-";
                }
                else
                {
                    name += "R-";
                }
                if (IsOverflowEntry)
                {
                    name += "O-";
                }
                name += Index.ToString();
                return ParentEditor.LogObject.GetGraphicsAttributes(name);
            }
        }

        /// <summary>
        /// Returns number of margin input controls.
        /// </summary>
        /// <returns>Returns the number of margin input controls</returns>
        internal int GetInputControlCount()
        {
            // Counts only layout inputs that are neither hidden nor ignored.
            // GetInternalAccessibleObject uses the same filter, so its indices match this count.
            int count = 0;
            foreach (LayoutObject layoutObject in m_LayoutObjects)
            {
                if (layoutObject is LayoutInput && !layoutObject.Hide
                    && !layoutObject.Ignore)
                {

                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Gets the accessible test object for the block entry's Aml element.
        /// </summary>
        /// <param name="index">Index of the input control.</param>
        /// <returns>The test object for the element within the block entry.</returns>
        internal ITestObject GetInternalAccessibleObject(int index)
        {
            // Returns null when the index is at or past the count. The element rectangle is
            // converted to pixels and shifted to editor coordinates for the test object.
            int i = 0;
            TestWEInternalInput result = null;
            foreach (LayoutObject layoutObject in m_LayoutObjects)
            {
                LayoutInput layoutInput = layoutObject as LayoutInput;
                if (layoutInput != null
                    && layoutObject.Hide == false
                    && layoutObject.Ignore == false)
                {
                    if (i == index)
                    {
                        Rectangle element = Raster.RasterToScreen(layoutObject.RasterRectangle);
                        element.Offset(EditorLocation);
                        result = new TestWEInternalInput(ParentEditor, layoutInput, element);
                        break;
                    }
                    i++;
                }
            }
            return result;
        }
    }
}
