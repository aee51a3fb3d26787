/*
 * Represents one wire of a graphical wiring editor between two elements, or between an element and
 * a page margin, and keeps its routed path in raster units. Routing code pushes results in through
 * UpdateLine and the router interface setters. UpdateLine then rebuilds the point list, the drag
 * handles at both ends, the margin registration and the connector number. Draw, HitTest,
 * IntersectsWith, the tooltip builder and the bounding-rectangle helpers read that state
 * afterwards, so they reflect the last UpdateLine call. The logical object's change event runs
 * UpdateConnection, which maps the online value to a line style and repaints the editor. Selection
 * is copied to OtherPart. Dispose undoes the margin, selection and event registrations that
 * construction and routing set up.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Drawing;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    #region Connection

    /// <summary>
    /// Each instance takes an id from the static counter, and that id names its drawing objects:
    /// "L"+id for the wire and "LH"+id for the drag hover layer. A connection is drawn in one of
    /// three forms: as a polyline, as a pair of numbered connector stubs, or as a margin overflow
    /// stub. Which form is used depends on m_DrawType.
    /// </summary>
    class Connection : IRouterConnection, ISelectableObject, IDrawable, IDisposable
    {
        /// <summary>
        /// Screen-pixel thickness of the hover frame that DrawHoverRectangle lays over each drawn
        /// segment. Half of it, 3 pixels, is the offset on each side of the segment.
        /// </summary>
        const int MaxClickOffset = 6;

        /// <summary>
        /// Width in raster units of a connector stub. The literal 3 used in HitTest, IntersectsWith
        /// and GetContainingRectangle has the same value, so changing this constant alone does not
        /// move those hit areas.
        /// </summary>
        public const int ConnectorXSize = 3;
        public const int ConnectorYSize = 1;                          //Height of ConnectionContainer as connector

        #region DrawType

        //specifies, how the connection will be drawn
        public enum DrawType
        {
            /// <summary>
            /// In UpdateLine and Draw, Error stores and draws nothing, Line uses m_Line, and
            /// Connector and MarginOverflow draw numbered stubs. Any other value reaches a default
            /// branch that asserts in debug builds.
            /// </summary>
            Error,
            Line,
            Connector,
            MarginOverflow,
            /// <summary>
            /// Init, ElementNotConnectable and ObjectMoved set this value. UpdateLine also forces
            /// it when an attached element has lost its connectable bit in m_ConnectableFlag.
            /// </summary>
            Invalid,                //redraw flag, must be determined
            Unknown,
            DirectOrthogonal,
            DirectOptimized
        }

        #endregion

        #region ConnectorType

        //specifies the type and direction of an connection
        public enum ConnectorType
        {
            /// <summary>
            /// The constructors assign the end types. Para is an end on an ordinary element,
            /// Connector is an element that reports IsFreeConnector, and Margin is an end with no
            /// element at the page border. Undef is not assigned in this class.
            /// </summary>
            Undef,
            Para,
            Margin,
            Connector
        }

        #endregion

        #region ConnectorSide

        //specifies an connection-side, i.e. for dragging
        public enum ConnectorSide
        {
            None,
            First,
            Second
        }

        #endregion

        #region ElementsConnectable

        //bit flags (info, for which elements of the connection a connection is already connected)
        [Flags]
        enum ElementsConnectable
        {
            /// <summary>
            /// Both is Right | Left. ElementNotConnectable clears single bits, and only Init sets
            /// the flags back to Both.
            /// </summary>
            None = 0,
            Right = 1,
            Left = 2,
            Both = 3
        }

        #endregion

        #region HitTestResult

        /// <summary>
        /// HitTest returns Connection for a point on a segment and upgrades it to DragLeft or
        /// DragRight inside a drag area. It returns LeftConnector or RightConnector inside a stub.
        /// SelectEnd turns these values into a selected end.
        /// </summary>
        public enum HitTestResult
        {
            NoHit,
            Connection,
            LeftConnector,
            RightConnector,
            DragRight,
            DragLeft
        }

        #endregion

        #region LineType

        public enum LineType
        {
            /// <summary>
            /// UpdateConnection picks the value from LogObject.OnlineValue: null gives Normal,
            /// false gives OnlineFalse and true gives OnlineTrue. Draw then chooses the pen from it
            /// when the wire is neither deleted, selected nor hovered.
            /// </summary>
            Normal,
            OnlineTrue,
            OnlineFalse
        }
        #endregion


        /// <summary>
        /// The routed polyline in raster coordinates, ordered from the left end to the right end.
        /// It is empty until UpdateLine receives a Line type. Draw takes the two outer positions
        /// from the controls' connection points and uses only the interior points of this array.
        /// </summary>
        private Point[] m_Line;

        private bool m_Selected;
        private DrawType m_DrawType;

        /// <summary>
        /// Init sets this to an empty PointF. Draw applies it only when it is not empty: it adds
        /// the Y part to both end points, and the full raster-to-screen converted offset to each
        /// interior point.
        /// </summary>
        private PointF m_Offset;

        /// <summary>
        /// While this is true, Draw returns at once unless it is called for a drag copy. This way
        /// the wire is painted only at its dragged position.
        /// </summary>
        private bool m_ConnectorDraging;

        //Ret control, from which the connection starts
        private WEElement m_RightParaCtrl;
        //Ret control, to which the connection leads
        private WEElement m_LeftParaCtrl;

        /// <summary>
        /// The two-element constructor stores its first control as m_LeftParaCtrl and its second as
        /// m_RightParaCtrl. This flag records which of them can still be connected.
        /// </summary>
        private ElementsConnectable m_ConnectableFlag;

        private ConnectorType m_RightType;
        private ConnectorType m_LeftType;

        /// <summary>
        /// Raster points where other wires branch off this one. The router adds them through
        /// IRouterConnection.LinkConnector, without duplicates, and ResetLinkConnections clears
        /// them. Draw paints each one as a 6-pixel dot.
        /// </summary>
        private List<Point> m_LinkConnectors;
        /// <summary>
        /// Small raster rectangles that start a drag of the left or right end. UpdateLine clears
        /// and rebuilds them. HitTest checks the left list before the right one, so the left list
        /// wins where the two overlap.
        /// </summary>
        private List<Rectangle> m_LeftDragAreas;
        private List<Rectangle> m_RightDragAreas;

        private CfcGlobals.ConnectionPosition m_SelectedEnd;
        /// <summary>
        /// Assigned from outside through MarginEntry. When it is set, Select and GetGotoTarget show
        /// its page, GetConnectionNumber may take its number, and Dispose frees it.
        /// </summary>
        private MarginEntry m_MarginEntry;
        /// <summary>
        /// Changed through the MouseHover setter or SetHoverConnection. Both of them repaint only
        /// when the value actually changes.
        /// </summary>
        private HitTestResult m_MouseHover;

        private Color m_LineColor;

        /// <summary>
        /// Set to null by Dispose. Draw checks for that and returns. LeftConnector, RightConnector
        /// and most other members dereference it directly.
        /// </summary>
        private IELConnection m_LogObject;

        private ConnectionArray m_Array;
        /// <summary>
        /// A partner Connection. Select copies the selected flag onto it, and SelectionRectangle
        /// includes its bounds.
        /// </summary>
        private Connection m_OtherPart;

        /// <summary>
        /// -1 means that no number is assigned. UpdateLine resets it to -1 and GetConnectionNumber
        /// fills it. Draw, HitTest and UpdateTooltipRectangles handle the stub forms only when the
        /// number is greater than 0.
        /// </summary>
        private int m_ConnectionNumber;                                     //if connection is connector, this is the number


        private WiringEditor.DataFlowDirection m_DataFlowDirection;

        private LineType m_LineType;

        /// <summary>
        /// Tracks whether the change-event handler is currently attached. VisibilityChanged
        /// compares against it, so it adds or removes the handler only on a real change.
        /// </summary>
        private bool m_Visible;
        private bool m_IsDraging;

        /// <summary>
        /// s_NextId is shared by all instances. Each constructor takes its current value and then
        /// increments it, so ids count up from 0 in construction order.
        /// </summary>
        private int m_Id;
        private static int s_NextId;

        /// <summary>
        /// True for any direction other than None. Draw then paints a 4-pixel pen under the wire,
        /// in the colour for Right, Left or any other direction.
        /// </summary>
        public bool IsInActDataFlow
        {
            get
            {
                return m_DataFlowDirection != WiringEditor.DataFlowDirection.None;
            }
        }

        public WiringEditor.DataFlowDirection DataFlowDirection
        {
            get
            {
                return m_DataFlowDirection;
            }
            set
            {
                m_DataFlowDirection = value;
            }
        }

        public Connection.HitTestResult MouseHover
        {
            get
            {
                return m_MouseHover;
            }
            set
            {
                // Acting only on a change avoids repeated repaints while the mouse moves over the
                // same part. The margin entry is told true for every value except NoHit.
                if (m_MouseHover != value)
                {
                    m_MouseHover = value;
                    if (m_MarginEntry != null)
                    {
                        m_MarginEntry.SetHoverConnection(value != Connection.HitTestResult.NoHit, false);
                    }
                    Invalidate();
                }
            }
        }

        public int ConnectorNumber
        {
            get
            {
                return m_ConnectionNumber;
            }
            set
            {
                m_ConnectionNumber = value;
            }
        }

        /// <summary>
        /// Formats the raw number, so an unnumbered connection shows "-1".
        /// </summary>
        public String ConnectorText
        {
            get
            {
                return m_ConnectionNumber.ToString();
            }
        }
        public IELConnection LogObject
        {
            get
            {
                return m_LogObject;
            }
        }

        /// <summary>
        /// Read-only here. Select changes the flag, and so does a partner's Select, which writes
        /// this field directly.
        /// </summary>
        public bool Selected
        {
            get
            {
                return m_Selected;
            }

        }
        /// <summary>
        /// When selecting, shows the margin page of this connection and of its partner. When
        /// deselecting, clears the selected end. The partner's flag is copied from this one in both
        /// cases, and the editor is refreshed once at the end.
        /// </summary>
        public void Select(bool selected, Point mouseDown, Keys keys)
        {
            m_Selected = selected;
            if (m_Selected)
            {
                if (m_MarginEntry != null)
                {
                    m_MarginEntry.ShowPage();
                }
                if (m_OtherPart != null)
                {
                    if (m_OtherPart.m_MarginEntry != null)
                    {
                        m_OtherPart.m_MarginEntry.ShowPage();
                    }
                }
            }
            else
            {
                m_SelectedEnd = CfcGlobals.ConnectionPosition.None;
            }
            if (m_OtherPart != null)
            {
                // Writes the partner's field instead of calling its Select. This avoids calling
                // back and forth between the two, and leaves the partner's selected end as it was.
                m_OtherPart.m_Selected = m_Selected;
            }
            m_Array.Editor.Refresh();
        }

        public Point[] Line
        {
            get
            {
                return m_Line;
            }
        }

        public WEElement LeftPara
        {
            get
            {
                return m_LeftParaCtrl;
            }
        }
        public WEElement RightPara
        {
            get
            {
                return m_RightParaCtrl;
            }
        }

        public ConnectorType LeftType
        {
            get
            {
                return m_LeftType;
            }
        }
        public ConnectorType RightType
        {
            get
            {
                return m_RightType;
            }
        }
        /// <summary>
        /// With a right margin end this returns the last line point, and with a left margin end it
        /// returns the first. Otherwise it asserts and returns (-1,-1). UpdateLine reads it only
        /// when m_Line has at least two points, because an empty array would make the index
        /// negative.
        /// </summary>
        public Point MarginPosition
        {
            get
            {
                if (m_RightType == ConnectorType.Margin)
                {
                    return m_Line[m_Line.Length - 1];
                }
                else if (m_LeftType == ConnectorType.Margin)
                {
                    return m_Line[0];
                }
                else
                {
                    Debug.Assert(false);
                }
                return new Point(-1, -1);
            }
        }
        /// <summary>
        /// Reads through LogObject, so it cannot be used after Dispose has set the logical object
        /// to null.
        /// </summary>
        public IELConnector LeftConnector
        {
            get
            {
                return LogObject.GetLeftConnector();
            }
        }
        /// <summary>
        /// UpdateLine and AddDragArea call CanConnect on this value only after their own IsDeleted
        /// checks have passed. Because of that, the null returned here is never dereferenced on
        /// those paths.
        /// </summary>
        public IELConnector RightConnector
        {
            get
            {
                if (LogObject.IsDeleted)
                {
                    //happens when other part of connector has been deleted
                    return null;
                }
                return LogObject.GetRightConnector();
            }
        }

        public CfcGlobals.ConnectionPosition SelectedEnd
        {
            get
            {
                return m_SelectedEnd;
            }
            set
            {
                m_SelectedEnd = value;
            }
        }

        public DrawType Type
        {
            get
            {
                return m_DrawType;
            }
        }

        public WiringEditor Editor
        {
            get
            {
                return m_Array.Editor;
            }
        }
        public Connection OtherPart
        {
            get
            {
                return m_OtherPart;
            }
            set
            {
                m_OtherPart = value;
            }
        }

        public MarginEntry MarginEntry
        {
            get
            {
                return m_MarginEntry;
            }
            set
            {
                m_MarginEntry = value;
            }
        }

        /// <summary>
        /// Joins this connection's raster bounds with the partner's. Example: own (2,3,4,1) and
        /// partner (10,8,3,1) give left 2, right 13, top 3 and bottom 9, which is (2,3,11,6).
        /// </summary>
        public Rectangle SelectionRectangle
        {
            get
            {

                Rectangle retVal = GetBoundingRasterRect();

                if (m_OtherPart != null)
                {
                    Rectangle otherPartSelection = m_OtherPart.GetBoundingRasterRect();

                    int left, right, top, bottom;

                    if (otherPartSelection.Left < retVal.Left)
                        left = otherPartSelection.Left;
                    else
                        left = retVal.Left;

                    if (otherPartSelection.Right > retVal.Right)
                        right = otherPartSelection.Right;
                    else
                        right = retVal.Right;

                    if (otherPartSelection.Top < retVal.Top)
                        top = otherPartSelection.Top;
                    else
                        top = retVal.Top;

                    if (otherPartSelection.Bottom > retVal.Bottom)
                        bottom = otherPartSelection.Bottom;
                    else
                        bottom = retVal.Bottom;

                    retVal = new Rectangle(left, top, right - left, bottom - top);
                }
                return retVal;
            }
        }
        public bool ConnectorDraging
        {
            set
            {
                m_ConnectorDraging = value;
            }
        }

        public Color SelectedColor
        {
            get
            {
                return CfcGlobals.ConnectionSelectedColor;
            }
        }

        bool IDrawable.Movable
        {
            get
            {
                return false;
            }
        }
        bool IDrawable.Selectable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The union from SelectionRectangle converted to screen coordinates. Because of this, the
        /// selection frame covers both parts of a split connection.
        /// </summary>
        Rectangle IDrawable.Bounds
        {
            get
            {
                return Raster.RasterToScreen(this.SelectionRectangle);
            }
        }

        public int Id
        {
            get
            {
                return m_Id;
            }
        }
        /// <summary>
        /// Matches the object keys that Draw ("L") and DrawDragHover ("LH") pass to BeginObject.
        /// For example, id 7 gives "LH7" while hovered and "L7" otherwise.
        /// </summary>
        public string CtrlId
        {
            get
            {
                if (this.MouseHover != Connection.HitTestResult.NoHit)
                {
                    return "LH" + m_Id.ToString();
                }
                else
                {
                    return "L" + m_Id.ToString();
                }
            }
        }
        #region "construction"

        /// <summary>
        /// Builds a wire between two elements and registers it with each of them through
        /// AddConnection. Each end's type comes from IsFreeConnector. The constructor then
        /// subscribes to the logical object's change event and derives the initial line style.
        /// </summary>
        public Connection(IELConnection logObject, ConnectionArray array, WEElement ctrl1, WEElement ctrl2)
        {
            m_Id = s_NextId++;
            m_LogObject = logObject;
            m_Array = array;
            m_Visible = true;
            m_LineType = LineType.Normal;
            m_DataFlowDirection = WiringEditor.DataFlowDirection.None;

            // m_LogObject must be assigned before this call, because Init calls SetLineColor,
            // which reads the logical object's layout.
            Init();

            m_LeftParaCtrl = ctrl1;
            m_LeftParaCtrl.AddConnection(this);
            m_RightParaCtrl = ctrl2;
            m_RightParaCtrl.AddConnection(this);

            if (m_LeftParaCtrl.IsFreeConnector())
            {
                m_LeftType = ConnectorType.Connector;
            }
            else
            {
                m_LeftType = ConnectorType.Para;
            }
            if (m_RightParaCtrl.IsFreeConnector())
            {
                m_RightType = ConnectorType.Connector;
            }
            else
            {
                m_RightType = ConnectorType.Para;
            }
            this.SelectedEnd = CfcGlobals.ConnectionPosition.None;

            // This subscription is paired with the removal in Dispose and in VisibilityChanged.
            // m_Visible starts as true, so a later VisibilityChanged(true) does nothing.
            m_LogObject.ConnectionChangedEvent += new EventHandler<EventArgs>(LogObject_ConnectionChangedEvent);

            // Sets m_LineType from the online value and invalidates the editor. It needs m_Array,
            // which is assigned above.
            UpdateConnection();
        }

        /// <summary>
        /// Builds a wire from one element to a page margin. Right puts the element at the left end
        /// with a Margin right end, and any other value mirrors that. The element-less end keeps a
        /// null control. m_LineType is not set here before UpdateConnection, which assigns it for
        /// every OnlineValue.
        /// </summary>
        public Connection(IELConnection logObject, ConnectionArray array, WEElement ctrl, CfcGlobals.MarginPosition marginPos)
        {
            m_Id = s_NextId++;
            m_LogObject = logObject;
            m_Array = array;
            m_Visible = true;
            m_DataFlowDirection = WiringEditor.DataFlowDirection.None;

            Init();

            // Only the element side registers itself with AddConnection. The margin side is
            // registered later, when UpdateLine calls Margins.SetElement or SetOverflowElement.
            if (marginPos == CfcGlobals.MarginPosition.Right)
            {
                m_LeftParaCtrl = ctrl;
                m_LeftParaCtrl.AddConnection(this);
                m_RightParaCtrl = null;
                m_LeftType = ConnectorType.Para;
                m_RightType = ConnectorType.Margin;
            }
            else
            {
                m_RightParaCtrl = ctrl;
                m_RightParaCtrl.AddConnection(this);
                m_LeftParaCtrl = null;
                m_LeftType = ConnectorType.Margin;
                m_RightType = ConnectorType.Para;
            }

            m_LogObject.ConnectionChangedEvent += new EventHandler<EventArgs>(LogObject_ConnectionChangedEvent);

            UpdateConnection();
        }

        /// <summary>
        /// Resets the routing and display state: empty line, number -1, draw type Invalid, new link
        /// and drag lists, no margin entry and no partner. It also refreshes the line colour. Ends,
        /// id and logical object are left as they are.
        /// </summary>
        public void Init()
        {
            m_ConnectorDraging = false;
            m_ConnectableFlag = ElementsConnectable.Both;

            m_Offset = new PointF();
            m_Selected = false;

            m_Line = new Point[0];
            m_ConnectionNumber = -1;
            m_DrawType = DrawType.Invalid;

            m_LinkConnectors = new List<Point>();
            m_MarginEntry = null;
            m_OtherPart = null;

            m_LeftDragAreas = new List<Rectangle>(1);
            m_RightDragAreas = new List<Rectangle>(1);

            SetLineColor();

        }

        /// <summary>
        /// The colour depends only on the layout's DefaultType, so it is read once here. Draw
        /// reuses the stored colour for normal and hover pens.
        /// </summary>
        private void SetLineColor()
        {
            IELObjectLayout layout = m_LogObject.GetLayout();
            m_LineColor = CfcGlobals.GetConnectionLineColor(layout.DefaultType);
        }

        #endregion

        #region DeleteObject

        /// <summary>
        /// Unregisters in a fixed order: first the selection entry, then the margin entry, then
        /// raises RouterConnectionRemoved so router listeners can drop their references, then
        /// detaches the handler, and last disposes the logical object. After this, Draw returns at
        /// once because LogObject is null.
        /// </summary>
        public void Dispose()
        {
            if (m_Selected)
            {
                m_Array.Editor.SelectionHandler.Remove(this, false);
            }
            if (m_MarginEntry != null)
            {
                m_MarginEntry.FreeEntry(this);
            }

            OnRemove();

            // A newly created delegate can be used for removal, because delegates compare equal
            // when their target and method are the same.
            m_LogObject.ConnectionChangedEvent -= new EventHandler<EventArgs>(LogObject_ConnectionChangedEvent);
            m_LogObject.Dispose();
            m_LogObject = null;
        }

        /// <summary>
        /// Detaches from each control that still has a logical object and passes updateControl on.
        /// Both end references are cleared, even when a control was skipped.
        /// </summary>
        public void Remove(bool updateControl)
        {
            if (m_LeftParaCtrl != null && m_LeftParaCtrl.LogObject != null)
            {
                m_LeftParaCtrl.RemoveConnection(this, updateControl);
            }
            if (m_RightParaCtrl != null && m_RightParaCtrl.LogObject != null)
            {
                m_RightParaCtrl.RemoveConnection(this, updateControl);
            }
            m_LeftParaCtrl = null;
            m_RightParaCtrl = null;
        }

        #endregion


        #region IRouterConnection

        IRouterControl IRouterConnection.LeftPara
        {
            get
            {
                return m_LeftParaCtrl;
            }
        }
        IRouterControl IRouterConnection.RightPara
        {
            get
            {
                return m_RightParaCtrl;
            }
        }

        ConnectorType IRouterConnection.LeftType
        {
            get
            {
                return m_LeftType;
            }
        }
        ConnectorType IRouterConnection.RightType
        {
            get
            {
                return m_RightType;
            }
        }

        /// <summary>
        /// Ignored for a deleted logical object. A point is stored once, and a drag area is added
        /// only after a line exists, because AddDragArea searches m_Line for the point's segment.
        /// </summary>
        Point IRouterConnection.LinkConnector
        {
            set
            {
                if (m_LogObject.IsDeleted)
                    return;

                if (!m_LinkConnectors.Contains(value))
                {
                    m_LinkConnectors.Add(value);
                }
                if (m_Line.Length != 0)
                {
                    AddDragArea(value);
                }
            }
        }
        /// <summary>
        /// Returns the live list, so callers see later additions and clears.
        /// </summary>
        IList<Point> IRouterConnection.LinkConnectors
        {
            get
            {
                return m_LinkConnectors;
            }
        }

        /// <summary>
        /// Raised only from Dispose, through OnRemove.
        /// </summary>
        public event EventHandler<EventArgs> RouterConnectionRemoved;
        private void OnRemove()
        {
            if (RouterConnectionRemoved != null)
                RouterConnectionRemoved(this, new EventArgs());
        }

        // Update the line according to drawtype
        public void UpdateLine(Point[] line, int lineLength, DrawType drawType)
        {
            // clear old line information
            m_Line = new Point[0];
            // The line and the number are cleared before the deleted check, so a deleted
            // connection ends up with an empty line and no number. The Connector and
            // MarginOverflow branches below assign a number again.
            m_ConnectionNumber = -1;

            // Returning here keeps the old drag areas and the stored draw type.
            if (m_LogObject.IsDeleted)
            {
                return;
            }

            m_LeftDragAreas.Clear();
            m_RightDragAreas.Clear();

            // The connectable check runs only when a different type is requested than the one
            // stored. If an attached end has lost its bit, the stored type becomes Invalid. The
            // end controls are notified only if the stored type really changed.
            if (m_DrawType != drawType)
            {
                DrawType lastDrawType = m_DrawType;
                // drawing not possible
                if ((m_RightParaCtrl != null && (m_ConnectableFlag & ElementsConnectable.Right) == 0)
                    || (m_LeftParaCtrl != null && (m_ConnectableFlag & ElementsConnectable.Left) == 0))
                {
                    m_DrawType = DrawType.Invalid;
                }
                else
                {
                    m_DrawType = drawType;
                }

                if (lastDrawType != m_DrawType)
                {
                    if (m_LeftParaCtrl != null)
                    {
                        m_LeftParaCtrl.ConnectionTypeChanged(lastDrawType, m_DrawType);
                    }
                    if (m_RightParaCtrl != null)
                    {
                        m_RightParaCtrl.ConnectionTypeChanged(lastDrawType, m_DrawType);
                    }
                }
            }
            // The switch uses the requested drawType, not m_DrawType. Because of this, points and
            // margin positions are still stored when the stored type has been forced to Invalid.
            switch (drawType)
            {
                case DrawType.Line:
                    // Copies only the first lineLength points, so the caller's array may be longer
                    // than the route but not shorter.
                    m_Line = new Point[lineLength];
                    for (int i = 0; i < lineLength; i++)
                    {
                        m_Line[i] = line[i];
                    }
                    if (m_Line.Length > 1)
                    {
                        if (m_LeftType == ConnectorType.Margin)
                        {
                            m_Array.Editor.Margins.SetElement(this, CfcGlobals.MarginPosition.Left, this.MarginPosition);
                        }
                        if (m_RightType == ConnectorType.Margin)
                        {
                            m_Array.Editor.Margins.SetElement(this, CfcGlobals.MarginPosition.Right, this.MarginPosition);
                        }
                    }
                    // Left-end handles are added when the right connector accepts another
                    // connection. With at least four points and a first horizontal step under 3
                    // units, the handle moves onto the following vertical segment. Example:
                    // (10,5),(11,5),(11,2),(20,2) gives 1<3, and 2<5 gives the handle (11,4,1,1).
                    if (this.RightConnector.CanConnect(null, m_LogObject, true))
                    {
                        if (m_Line.Length > 3 && (m_Line[1].X - m_Line[0].X) < 3)
                        {
                            // skip Interconnection
                            if (m_Line[2].Y < m_Line[1].Y)
                            {
                                m_LeftDragAreas.Add(new Rectangle(m_Line[1].X, m_Line[1].Y - 1, 1, 1));
                            }
                            else
                            {
                                m_LeftDragAreas.Add(new Rectangle(m_Line[1].X, m_Line[1].Y + 1, 1, 1));
                            }
                        }
                        else
                        {
                            // The default left handle is two cells wide and starts at the last
                            // cell of the stub. Example: a first point x=10 gives columns 12 and
                            // 13.
                            m_LeftDragAreas.Add(new Rectangle(m_Line[0].X + Connection.ConnectorXSize - 1, m_Line[0].Y, 2, 1));
                        }
                    }
                    if (this.LeftConnector.CanConnect(null, m_LogObject, true))
                    {
                        // Mirrors the left-end rule at the right end. It is gated by the left
                        // connector's CanConnect, and it checks the last step and the third point
                        // from the end.
                        if (m_Line.Length > 3
                            && (m_Line[m_Line.Length - 1].X - m_Line[m_Line.Length - 2].X) < 3)
                        {
                            // skip Interconnection
                            if (m_Line[m_Line.Length - 3].Y < m_Line[m_Line.Length - 2].Y)
                            {
                                m_RightDragAreas.Add(new Rectangle(m_Line[m_Line.Length - 2].X, m_Line[m_Line.Length - 2].Y - 1, 1, 1));
                            }
                            else
                            {
                                m_RightDragAreas.Add(new Rectangle(m_Line[m_Line.Length - 2].X, m_Line[m_Line.Length - 2].Y + 1, 1, 1));
                            }
                        }
                        else
                        {
                            // The default right handle starts ConnectorXSize units before the last
                            // point. Example: a last x=30 gives a 2-wide handle over columns 27
                            // and 28.
                            m_RightDragAreas.Add(new Rectangle(m_Line[m_Line.Length - 1].X - Connection.ConnectorXSize, m_Line[m_Line.Length - 1].Y, 2, 1));
                        }
                    }
                    // Link connector handles are appended after the end handles, so HitTest also
                    // finds them through the left list.
                    if (m_LinkConnectors.Count > 0)
                    {
                        UpdateDragAreas();
                    }
                    break;
                // The margin position is taken from line[0] of the argument, because m_Line stays
                // empty for this type. The caller must therefore pass at least one point.
                case DrawType.Connector:
                    if (m_LeftType == ConnectorType.Margin)
                    {
                        m_Array.Editor.Margins.SetElement(this, CfcGlobals.MarginPosition.Left, line[0]);
                    }
                    if (m_RightType == ConnectorType.Margin)
                    {
                        m_Array.Editor.Margins.SetElement(this, CfcGlobals.MarginPosition.Right, line[0]);
                    }

                    GetConnectionNumber();
                    break;
                // Registers the margin end against the raster location of the element at the
                // opposite end. The margin constructor always sets that control, which is why it
                // is dereferenced without a check.
                case DrawType.MarginOverflow:
                    if (m_LeftType == ConnectorType.Margin)
                    {
                        m_Array.Editor.Margins.SetOverflowElement(this, CfcGlobals.MarginPosition.Left, m_RightParaCtrl.EditorRasterLocation);
                    }
                    if (m_RightType == ConnectorType.Margin)
                    {
                        m_Array.Editor.Margins.SetOverflowElement(this, CfcGlobals.MarginPosition.Right, m_LeftParaCtrl.EditorRasterLocation);
                    }
                    GetConnectionNumber();
                    break;
                // No line, no number and no drag areas, so Draw and HitTest ignore the connection.
                case DrawType.Error:
                    break;
                default:
                    Debug.Assert(false);
                    break;
            }
        }

        /// <summary>
        /// Adds a 1x1 handle on the link point plus one neighbouring cell along the wire. At a
        /// vertex, the neighbour points toward the next vertex. Inside a segment, it points in the
        /// direction of travel. Example: line (0,0),(5,0),(5,8) with link (5,3) matches the
        /// vertical segment at i=2, and 0&lt;3&lt;8 adds (5,4,1,1).
        /// </summary>
        private void AddDragArea(Point linkConnector)
        {
            if (this.RightConnector.CanConnect(null, m_LogObject, true))
            {
                m_LeftDragAreas.Add(new Rectangle(linkConnector, new Size(1, 1)));
                for (int i = 1; i < m_Line.Length; i++)
                {
                    // The i < Length-1 test keeps m_Line[i+1] in range. A link on the last vertex
                    // therefore falls through to the segment tests and may add only its centre
                    // cell.
                    if (m_Line[i].Equals(linkConnector) && i < m_Line.Length - 1)
                    {
                        if (m_Line[i + 1].Y > m_Line[i].Y)
                        {
                            m_LeftDragAreas.Add(new Rectangle(linkConnector.X, linkConnector.Y + 1, 1, 1));
                        }
                        else if (m_Line[i + 1].Y < m_Line[i].Y)
                        {
                            m_LeftDragAreas.Add(new Rectangle(linkConnector.X, linkConnector.Y - 1, 1, 1));
                        }
                        else if (m_Line[i + 1].X > m_Line[i].X)
                        {
                            m_LeftDragAreas.Add(new Rectangle(linkConnector.X + 1, linkConnector.Y, 1, 1));
                        }
                        else
                        {
                            m_LeftDragAreas.Add(new Rectangle(linkConnector.X - 1, linkConnector.Y, 1, 1));
                        }
                        break;
                    }
                    else if (m_Line[i - 1].X == linkConnector.X && m_Line[i].X == linkConnector.X)
                    {
                        if (m_Line[i - 1].Y < linkConnector.Y && m_Line[i].Y > linkConnector.Y)
                        {
                            m_LeftDragAreas.Add(new Rectangle(linkConnector.X, linkConnector.Y + 1, 1, 1));
                            break;
                        }
                        else if (m_Line[i - 1].Y > linkConnector.Y && m_Line[i].Y < linkConnector.Y)
                        {
                            m_LeftDragAreas.Add(new Rectangle(linkConnector.X, linkConnector.Y - 1, 1, 1));
                            break;
                        }
                    }
                    else if (m_Line[i - 1].Y == linkConnector.Y && m_Line[i].Y == linkConnector.Y)
                    {
                        if (m_Line[i - 1].X < linkConnector.X && m_Line[i].X > linkConnector.X)
                        {
                            m_LeftDragAreas.Add(new Rectangle(linkConnector.X + 1, linkConnector.Y, 1, 1));
                            break;
                        }
                        else if (m_Line[i - 1].X > linkConnector.X && m_Line[i].X < linkConnector.X)
                        {
                            m_LeftDragAreas.Add(new Rectangle(linkConnector.X - 1, linkConnector.Y, 1, 1));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called from UpdateLine after the drag lists were cleared, so each link point gets fresh
        /// handles for the new route.
        /// </summary>
        private void UpdateDragAreas()
        {
            foreach (Point point in m_LinkConnectors)
            {
                AddDragArea(point);
            }
        }


        /// <summary>
        /// Clears only the points. Handles built from them stay until the next UpdateLine clears
        /// the drag lists.
        /// </summary>
        internal void ResetLinkConnections()
        {
            m_LinkConnectors.Clear();
        }
        /// <summary>
        /// The right end is compared first, then the left end, and the draw type becomes Invalid.
        /// Because of that, the next UpdateLine request for any other type enters the type check,
        /// where the cleared bit keeps the stored type Invalid.
        /// </summary>
        internal void ElementNotConnectable(WEElement elem)
        {
            if (Object.Equals(m_RightParaCtrl, elem))
            {
                m_ConnectableFlag &= ~ElementsConnectable.Right;
            }
            else if (Object.Equals(m_LeftParaCtrl, elem))
            {
                m_ConnectableFlag &= ~ElementsConnectable.Left;
            }
            m_DrawType = DrawType.Invalid;
        }
        #endregion

        object IDrawable.CustomObjects
        {
            get
            {
                return this.LogObject.GetGraphicsAttributes(null);
            }
        }

        #region ISelectableObject
        bool ISelectableObject.Selectable
        {
            get
            {
                return true;
            }
        }

        bool ISelectableObject.Deletable
        {
            get
            {
                return true;
            }
        }

        bool ISelectableObject.Connectable
        {
            get
            {
                return false;
            }
        }

        bool ISelectableObject.Movable
        {
            get
            {
                return false;
            }
        }

        bool ISelectableObject.CanDrag
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The combination flag that the selection code uses to decide which object kinds may be
        /// selected together with this one.
        /// </summary>
        long ISelectableObject.MultiSelectionCombination
        {
            get
            {
                return WEElement.MSFlagConnection;
            }
        }
        IEL ISelectableObject.BLObject
        {
            get
            {
                return m_LogObject;
            }
        }

        string ISelectableObject.Type
        {
            get
            {
                return "Connection";
            }
        }
        public bool IsDraging
        {
            get
            {
                return m_IsDraging;
            }
            set
            {
                m_IsDraging = value;
            }
        }

        /// <summary>
        /// Invalidates the editor reached through the left control, or through the right control if
        /// the left one is missing. When both are null, nothing is repainted.
        /// </summary>
        void ISelectableObject.RefreshObject()
        {
            WiringEditor editor = null;
            if (m_LeftParaCtrl != null)
            {
                editor = m_LeftParaCtrl.ParentEditor;
            }
            else if (m_RightParaCtrl != null)
            {
                editor = m_RightParaCtrl.ParentEditor;
            }
            if (editor != null)
            {
                editor.Invalidate();
            }
        }


        public HelpItem GetHelpInfo()
        {
            return HelpItem.Connection;
        }
        SelectionHandler.DragAction ISelectableObject.GetDragAction(System.Drawing.Point point, Keys keys)
        {
            return SelectionHandler.DragAction.None;
        }

        /// <summary>
        /// Splices newPoints in after line[index], then removes each middle point that lies on a
        /// straight run with its neighbours, restarting the scan after every removal. Example:
        /// (0,0),(4,0),(4,6) with index 0 and [(2,0)] first becomes four points, then (2,0) is
        /// dropped. Identical neighbours count as collinear too. index must be below line.Length.
        /// </summary>
        private static List<Point> InsertLine(Point[] line, int index, Point[] newPoints)
        {
            List<Point> tmpList = new List<Point>();
            for (int i = 0; i <= index; i++)
            {
                tmpList.Add(line[i]);
            }
            for (int i = 0; i < newPoints.Length; i++)
            {
                tmpList.Add(newPoints[i]);
            }
            for (int i = index + 1; i < line.Length; i++)
            {
                tmpList.Add(line[i]);
            }

            for (int i = 1; i < (tmpList.Count - 1); i++)
            {
                if (tmpList[i - 1].X == tmpList[i + 1].X)
                {
                    if (tmpList[i - 1].X == tmpList[i].X)
                    {
                        tmpList.RemoveAt(i);
                        // Setting i to 0 lets the loop's increment restart the scan at 1. Every
                        // new triple of neighbours is then checked after the list has shrunk.
                        i = 0;
                        continue;
                    }
                }
                if (tmpList[i - 1].Y == tmpList[i + 1].Y)
                {
                    if (tmpList[i - 1].Y == tmpList[i].Y)
                    {
                        tmpList.RemoveAt(i);
                        i = 0;
                    }
                }
            }
            return tmpList;
        }
        #endregion

        /// <summary>
        /// Unlike the MouseHover setter, this does not notify the margin entry. When turning hover
        /// on, it changes only NoHit, so an existing drag-handle hover value is kept.
        /// </summary>
        internal void SetHoverConnection(bool val)
        {
            if (val)
            {
                if (m_MouseHover == HitTestResult.NoHit)
                {
                    m_MouseHover = HitTestResult.Connection;
                    Invalidate();
                }
            }
            else
            {
                if (m_MouseHover != HitTestResult.NoHit)
                {
                    m_MouseHover = HitTestResult.NoHit;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Works in screen coordinates and lets a click on one stub jump to its partner end. It
        /// applies only to Connector and MarginOverflow types. A connection with a margin entry
        /// always jumps to that entry and shows its page.
        /// </summary>
        public bool GetGotoTarget(Point point, out Point targetPoint)
        {

            Point connectorPosition;
            bool targetFound = false;
            targetPoint = new Point(0, 0);
            int xBorder = (int)Raster.RasterXToScreen(Connection.ConnectorXSize);
            // The vertical tolerance is half a stub height and the horizontal tolerance is one
            // stub width. Example: if 3 units were 30 pixels and 1 unit 10 pixels, a left point
            // (100,50) would accept a click (120,53), because 45≤53≤55 and 100≤120≤130.
            int midWidth = (int)Math.Floor(Raster.RasterYToScreen(Connection.ConnectorYSize) / 2);



            if (this.m_DrawType != Connection.DrawType.Connector
             && this.m_DrawType != Connection.DrawType.MarginOverflow)
            {
                return false;
            }

            if (m_MarginEntry != null)
            {
                targetPoint = m_MarginEntry.GetConnectionPoint();
                m_MarginEntry.ShowPage();
                return true;
            }

            // Without a left control, the test uses targetPoint's initial (0,0) as the left stub
            // position.
            if (LeftPara == null)
            {
                connectorPosition = targetPoint;
            }
            else
            {
                connectorPosition = this.LeftPara.GetConnectionPoint();
            }
            // A hit on the left stub returns the right end's connection point, or the left point
            // itself when there is no right control.
            if (connectorPosition.Y >= point.Y - midWidth
                && connectorPosition.Y <= point.Y + midWidth
                && point.X >= connectorPosition.X
                && point.X <= connectorPosition.X + xBorder)
            {
                if (this.RightPara == null)
                {
                    targetPoint = connectorPosition;
                }
                else
                {
                    targetPoint = this.RightPara.GetConnectionPoint();
                }
                targetFound = true;
            }
            // The right stub is tried only when the left one missed. Its tolerance band extends to
            // the left of the connection point, where the stub is drawn.
            if (!targetFound)
            {
                if (RightPara == null)
                {
                    connectorPosition = targetPoint;
                }
                else
                {
                    connectorPosition = this.RightPara.GetConnectionPoint();
                }
                if (connectorPosition.Y >= point.Y - midWidth
                    && connectorPosition.Y <= point.Y + midWidth
                    && point.X <= connectorPosition.X
                    && point.X >= connectorPosition.X - xBorder)
                {
                    if (this.LeftPara == null)
                    {
                        targetPoint = connectorPosition;
                    }
                    else
                    {
                        targetPoint = this.LeftPara.GetConnectionPoint();
                    }
                    targetFound = true;
                }
            }
            return targetFound;
        }

        // selects end of the connection,
        // returns true if an end has been selected
        public bool SelectEnd(HitTestResult htResult)
        {
            // Both the stub hit and the drag-handle hit of one end select that end. Any other
            // result clears the selection and returns false.
            switch (htResult)
            {
                case HitTestResult.LeftConnector:
                case HitTestResult.DragLeft:
                    m_SelectedEnd = CfcGlobals.ConnectionPosition.Left;
                    break;
                case HitTestResult.RightConnector:
                case HitTestResult.DragRight:
                    m_SelectedEnd = CfcGlobals.ConnectionPosition.Right;
                    break;
                default:
                    m_SelectedEnd = CfcGlobals.ConnectionPosition.None;
                    break;
            }
            return this.SelectedEnd != CfcGlobals.ConnectionPosition.None;
        }

        /// <summary>
        /// Returns the fixed end that stays in place while the given end is dragged. Dragging Left
        /// yields the right control's point or the margin entry point, and dragging Right yields
        /// the left one's. The result is true for Left or Right even when source stays (0,0), and
        /// false for any other position.
        /// </summary>
        public bool GetDragSourcePosition(Margin leftMargin, Margin rightMargin, CfcGlobals.ConnectionPosition position, out Point source)
        {
            bool retVal = false;
            source = new Point(0, 0);

            if (position == CfcGlobals.ConnectionPosition.Left)
            {
                if (m_RightParaCtrl == null)
                {
                    if (m_MarginEntry != null)
                    {
                        source = m_MarginEntry.GetConnectionPoint();
                    }
                }
                else
                {
                    source = m_RightParaCtrl.GetConnectionPoint();
                }
                retVal = true;
            }
            if (position == CfcGlobals.ConnectionPosition.Right)
            {
                if (m_LeftParaCtrl == null)
                {
                    if (m_MarginEntry != null)
                    {
                        source = m_MarginEntry.GetConnectionPoint();
                    }
                }
                else
                {
                    source = m_LeftParaCtrl.GetConnectionPoint();
                }
                retVal = true;
            }
            if (retVal == false)
            {
                return false;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the connector at the opposite end from the dragged one, and null for any
        /// position other than Left or Right.
        /// </summary>
        public IELConnector GetDragPartnerConnector(CfcGlobals.ConnectionPosition position)
        {
            IELConnector retVal = null;

            switch (position)
            {
                case CfcGlobals.ConnectionPosition.Right:
                    retVal = LeftConnector;
                    break;
                case CfcGlobals.ConnectionPosition.Left:
                    retVal = RightConnector;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the connector at the same end as the dragged one, and null for any position
        /// other than Left or Right.
        /// </summary>
        public IELConnector GetDraggingConnector(CfcGlobals.ConnectionPosition position)
        {
            IELConnector retVal = null;

            switch (position)
            {
                case CfcGlobals.ConnectionPosition.Right:
                    retVal = RightConnector;
                    break;
                case CfcGlobals.ConnectionPosition.Left:
                    retVal = LeftConnector;
                    break;
            }
            return retVal;
        }

        public void Draw(IGraphics graphics, bool deletedConnections, bool dragCopy)
        {
            // Define fonts, brushes, pens
            IFont font = null;
            IBrush textBrush = null;
            IPen dragPen = null;
            IPen normalLinePen = null;
            IPen dataflowPen = null;
            IPen hoverPen = null;
            IBrush hoverBrush = null;
            IPen connectorPen = null;
            IBrush connectorBrush = null;
            IBrush backBrush = null;
            Point point;
            Point tmpPoint;
            Rectangle leftNegation;
            Rectangle rightNegation;

            StringFormat fmt;
            int halfWidth;
            int halfHeight;
            float deltaY = 0.0f;
            float deltaX = 0.0f;

            // A disposed connection draws nothing. This check and the drag check come before
            // BeginObject, so every BeginObject below is matched by the EndObject at the end.
            if (this.LogObject == null)
            {
                return;
            }

            if (m_ConnectorDraging && dragCopy == false)
            {
                // connector dragged
                return;
            }
            graphics.BeginObject("L" + m_Id.ToString(), this, true);

            // Deleted wires are drawn shifted by 0.4 raster units in X and 0.3 in Y, so they
            // appear beside a live wire at the same place.
            if (deletedConnections)
            {
                deltaY = 0.3f;
                deltaX = 0.4f;
            }
            // The screen size of half a raster cell, used to centre the 6-pixel link dots in their
            // cells.
            halfWidth = (int)Raster.RasterXToScreen(0.5F);
            halfHeight = (int)Raster.RasterYToScreen(0.5F);
            backBrush = graphics.GetBrush(m_Array.Editor.BackColor);

            if (IsInActDataFlow)
            {
                switch (DataFlowDirection)
                {
                    case WiringEditor.DataFlowDirection.Right:
                        dataflowPen = graphics.GetPen(CfcGlobals.DataFlowRightColor, 4.0f);
                        break;
                    case WiringEditor.DataFlowDirection.Left:
                        dataflowPen = graphics.GetPen(CfcGlobals.DataFlowLeftColor, 4.0f);
                        break;
                    default:
                        dataflowPen = graphics.GetPen(CfcGlobals.DataFlowBothColor, 4.0f);
                        break;
                }
            }
            switch (m_DrawType)
            {
                // Pen priority is deleted, then selected, then hovered, then the online state.
                // Only the hover case adds the 3-pixel hover pen, drawn under the line.
                case DrawType.Line:
                    if (m_Line.Length != 0)
                    {
                        normalLinePen = graphics.GetPen(m_LineColor, 1.0f);
                        if (deletedConnections)
                        {
                            dragPen = graphics.GetPen(CfcGlobals.ConnectionDeletedColor, 1.0f);
                            hoverBrush = graphics.GetBrush(CfcGlobals.ConnectionDeletedLinkColor);

                        }
                        else if (Selected)
                        {
                            dragPen = graphics.GetPen(CfcGlobals.ConnectionSelectedColor, 2.0f);
                            hoverBrush = graphics.GetBrush(CfcGlobals.ConnectionSelectedLinkColor);
                        }
                        else if (m_MouseHover != Connection.HitTestResult.NoHit)
                        {
                            dragPen = graphics.GetPen(m_LineColor, 1.0f);
                            hoverBrush = graphics.GetBrush(CfcGlobals.ConnectionLinkColor);
                            hoverPen = graphics.GetPen(CfcGlobals.ConnectionHoverColor, 3.0f);
                        }
                        else
                        {
                            if (m_LineType == LineType.OnlineTrue)
                            {
                                dragPen = graphics.GetPen(CfcGlobals.ConnectionOnlTrueColor, 2.0f);
                                hoverBrush = graphics.GetBrush(CfcGlobals.ConnectionOnlTrueLinkColor);
                            }
                            else if (m_LineType == LineType.OnlineFalse)
                            {
                                // The online-false pen is dashed and uses the stroke width from
                                // CfcGlobals, unlike the solid 1- and 2-pixel pens of the other
                                // states.
                                dragPen = graphics.GetPen(CfcGlobals.ConnectionOnlFalseColor, CfcGlobals.ConnectionOnlFalseStroke, CfcGlobals.ConnectionOnlFalseDash);
                                hoverBrush = graphics.GetBrush(CfcGlobals.ConnectionOnlFalseLinkColor);
                            }
                            else
                            {
                                dragPen = graphics.GetPen(m_LineColor, 1.0f);
                                hoverBrush = graphics.GetBrush(CfcGlobals.ConnectionLinkColor);
                            }
                        }
                        // First point
                        if (m_LeftType == ConnectorType.Margin)
                        {
                            // An overflow margin entry draws no line, and neither does a missing
                            // entry, which also asserts. The break leaves the whole switch, so
                            // DrawHoverNodes is skipped in these cases.
                            if (m_MarginEntry != null)
                            {
                                if (m_MarginEntry.IsOverflowEntry)
                                {
                                    // No line from entry to entry
                                    break;
                                }
                                point = m_MarginEntry.GetConnectionPoint();
                            }
                            else
                            {
                                Debug.Assert(false);
                                break;
                            }
                        }
                        else
                        {
                            // The end positions come from the controls in screen coordinates, not
                            // from m_Line[0]. The wire therefore stays attached to the element
                            // even while the element moves.
                            point = m_LeftParaCtrl.GetConnectionPoint();
                        }
                        if (m_Offset.IsEmpty == false)
                        {
                            point.Y += (int)Raster.RasterYToScreen(m_Offset.Y);
                        }
                        // The negation circle is 6 pixels and centred on the end point, and it
                        // sits inside the element's side. It is drawn only for Para ends.
                        if (m_LogObject.LeftNegation && m_LeftType == ConnectorType.Para)
                        {
                            leftNegation = new Rectangle(point.X, point.Y - 3, 6, 6);
                        }
                        else
                        {
                            leftNegation = new Rectangle();
                        }
                        // The deleted-wire shift is applied after the negation rectangle is fixed,
                        // so the circle stays at the real end.
                        point.Y += (int)Raster.RasterYToScreen(deltaY);
                        // Connect to end point
                        for (int i = 1; i < m_Line.Length - 1; i++)
                        {
                            // Du Rasterpunkt umrechnen, da Versatz fein
                            tmpPoint = Raster.RasterToScreen(m_Line[i], 0.5f + deltaX, 0.5f + deltaY);
                            // Interior raster points are converted to cell centres, with an offset
                            // of 0.5 plus the deleted shift. With only two route points this loop
                            // does not run, and one segment joins the two ends.
                            if (m_Offset.IsEmpty == false)
                            {
                                PointF offsetPosition = Raster.RasterToScreen(m_Offset);
                                tmpPoint.Offset((int)offsetPosition.X, (int)offsetPosition.Y);
                            }
                            if (dataflowPen != null)
                            {
                                graphics.DrawLine(dataflowPen, point, tmpPoint);
                            }
                            if (hoverPen != null)
                            {
                                graphics.DrawLine(hoverPen, point, tmpPoint);
                            }
                            // Drawn after the data-flow and hover pens, so the wire lies on top of
                            // both. Each segment also gets a hover frame.
                            graphics.DrawLine(dragPen, point, tmpPoint);
                            // if in routing mode, draw the clickARea if necessary
                            DrawHoverRectangle(graphics, point, tmpPoint);
                            point = tmpPoint;
                        }
                        if (m_RightType == ConnectorType.Margin)
                        {
                            if (m_MarginEntry != null)
                            {
                                if (m_MarginEntry.IsOverflowEntry)
                                {
                                    break;
                                }
                                tmpPoint = m_MarginEntry.GetConnectionPoint();
                            }
                            else
                            {
                                Debug.Assert(false);
                                break;
                            }
                        }
                        else
                        {
                            // The right end comes from the right control, just as the left end
                            // comes from the left control.
                            tmpPoint = m_RightParaCtrl.GetConnectionPoint();
                        }
                        if (m_Offset.IsEmpty == false)
                        {
                            tmpPoint.Y += (int)Raster.RasterYToScreen(m_Offset.Y);
                        }

                        // This circle lies to the left of the end point, so it sits inside the
                        // element on the right side.
                        if (m_LogObject.RightNegation && m_RightType == ConnectorType.Para)
                        {
                            rightNegation = new Rectangle(tmpPoint.X - 6, tmpPoint.Y - 3, 6, 6);
                        }
                        else
                        {
                            rightNegation = new Rectangle();
                        }
                        tmpPoint.Y += (int)Raster.RasterYToScreen(deltaY);
                        if (dataflowPen != null)
                        {
                            graphics.DrawLine(dataflowPen, point, tmpPoint);
                        }
                        if (hoverPen != null)
                        {
                            graphics.DrawLine(hoverPen, point, tmpPoint);
                        }
                        graphics.DrawLine(dragPen, point, tmpPoint);
                        // if in routing mode, draw the clickARea if necessary
                        DrawHoverRectangle(graphics, point, tmpPoint);
                        // Each dot's top-left corner is the cell origin plus half a cell minus 3
                        // pixels. Example: halfWidth 5 gives an offset of 2 for a dot of width 6.
                        if (m_LinkConnectors != null)
                        {
                            // Toute les point de connexion
                            foreach (Point connection in m_LinkConnectors)
                            {
                                tmpPoint = Raster.RasterToScreen(new Point(connection.X, connection.Y));
                                tmpPoint.Offset(halfWidth - 3, halfHeight - 3);
                                // draw a filled circle at the linkconnector
                                graphics.FillEllipse(hoverBrush, tmpPoint.X, tmpPoint.Y, 6, 6);
                            }
                        }
                        // A zero width marks an end without negation. The background fill covers
                        // the wire before the circle is outlined.
                        if (leftNegation != null && leftNegation.Width != 0)
                        {
                            graphics.FillEllipse(backBrush, leftNegation);
                            graphics.DrawEllipse(normalLinePen, leftNegation);
                        }
                        if (rightNegation != null && rightNegation.Width != 0)
                        {
                            graphics.FillEllipse(backBrush, rightNegation);
                            graphics.DrawEllipse(normalLinePen, rightNegation);
                        }
                    }
                    // Registers the drag handles as hover frames. When m_Line is empty, the drag
                    // lists are empty too, so nothing is added.
                    DrawHoverNodes(graphics);
                    break;
                case DrawType.Connector:
                case DrawType.MarginOverflow:
                    // Stubs are drawn only once a number is assigned. An unnumbered connector or
                    // overflow wire draws nothing.
                    if (m_ConnectionNumber > 0)
                    {
                        if (Selected)
                        {
                            dragPen = graphics.GetPen(CfcGlobals.ConnectionSelectedColor, 2.0f);
                            connectorPen = graphics.GetPen(CfcGlobals.ConnectionSelectedColor, 2.0f);
                            connectorBrush = graphics.GetBrush(CfcGlobals.ConnectionConnectorSelectedColor);
                            textBrush = graphics.GetBrush(CfcGlobals.SelectedTextColor);
                        }
                        else if (m_MouseHover != Connection.HitTestResult.NoHit)
                        {
                            dragPen = graphics.GetPen(m_LineColor, 1.0f);
                            connectorPen = graphics.GetPen(CfcGlobals.ConnectionNormalColor, 1.0f);
                            connectorBrush = graphics.GetBrush(CfcGlobals.ConnectionConnectorHoverColor);
                            textBrush = graphics.GetBrush(CommonGlobals.TextColor);
                        }
                        else
                        {
                            dragPen = graphics.GetPen(m_LineColor, 1.0f);
                            connectorPen = graphics.GetPen(CfcGlobals.ConnectionNormalColor, 1.0f);
                            if (m_DrawType == DrawType.Connector)
                            {
                                connectorBrush = graphics.GetBrush(CfcGlobals.ConnectionConnectorColor);
                            }
                            else
                            {
                                connectorBrush = graphics.GetBrush(CfcGlobals.ConnectionConnectorMarginOverColor);
                            }
                            textBrush = graphics.GetBrush(CommonGlobals.TextColor);
                        }
                        // The connector font is scaled by the editor zoom.
                        font = graphics.GetFont(CfcGlobals.GetConnectorFont(), m_Array.Editor.GetZoom());
                        fmt = new StringFormat();
                        fmt.Alignment = StringAlignment.Near;
                        fmt.LineAlignment = StringAlignment.Near;
                        switch (m_LeftType)
                        {
                            case ConnectorType.Para:
                            case ConnectorType.Connector:
                                {
                                    Rectangle rect;
                                    // The left stub starts at the control's connector location.
                                    // The right stub below is moved left by ConnectorXSize so that
                                    // it ends at its location.
                                    point = m_LeftParaCtrl.GetConnectorEditorLocation();
                                    rect = new Rectangle(Raster.RasterToScreen(point),
                                                             Raster.RasterToScreen(new Size(ConnectorXSize, ConnectorYSize)));
                                    if (dataflowPen == null)
                                    {
                                        DrawConnector(CfcGlobals.MarginPosition.Left, rect, graphics, font, textBrush, fmt, dragPen, connectorPen, connectorBrush, backBrush);
                                    }
                                    else
                                    {
                                        // During data flow, the 4-pixel data-flow pen replaces the
                                        // stub outline pen.
                                        DrawConnector(CfcGlobals.MarginPosition.Left, rect, graphics, font, textBrush, fmt, dragPen, dataflowPen, connectorBrush, backBrush);
                                    }
                                }
                                break;
                        }
                        switch (m_RightType)
                        {
                            case ConnectorType.Para:
                            case ConnectorType.Connector:
                                {
                                    Rectangle rect;
                                    point = m_RightParaCtrl.GetConnectorEditorLocation();
                                    point.X -= ConnectorXSize;
                                    rect = new Rectangle(Raster.RasterToScreen(point),
                                                             Raster.RasterToScreen(new Size(ConnectorXSize, ConnectorYSize)));
                                    if (dataflowPen == null)
                                    {
                                        DrawConnector(CfcGlobals.MarginPosition.Right, rect, graphics, font, textBrush, fmt, dragPen, connectorPen, connectorBrush, backBrush);
                                    }
                                    else
                                    {
                                        DrawConnector(CfcGlobals.MarginPosition.Right, rect, graphics, font, textBrush, fmt, dragPen, dataflowPen, connectorBrush, backBrush);
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case DrawType.Error:
                    break;
                default:
                    Debug.Assert(false);
                    break;
            }
            // Each resource is created only in some branches, so only the non-null ones are
            // disposed.
            if (font != null)
            {
                font.Dispose();
            }
            if (textBrush != null)
            {
                textBrush.Dispose();
            }
            if (dragPen != null)
            {
                dragPen.Dispose();
            }
            if (normalLinePen != null)
            {
                normalLinePen.Dispose();
            }
            if (hoverBrush != null)
            {
                hoverBrush.Dispose();
            }
            if (dataflowPen != null)
            {
                dataflowPen.Dispose();
            }
            if (connectorPen != null)
            {
                connectorPen.Dispose();
            }
            if (connectorBrush != null)
            {
                connectorBrush.Dispose();
            }
            if (backBrush != null)
            {
                backBrush.Dispose();
            }
            if (hoverPen != null)
            {
                hoverPen.Dispose();
            }
            graphics.EndObject("L" + m_Id.ToString(), this);
        }

        /// <summary>
        /// Drag handles are converted from raster to screen coordinates. Left handles are
        /// registered before right ones.
        /// </summary>
        private void DrawHoverNodes(IGraphics graphics)
        {
            foreach (Rectangle rect in m_LeftDragAreas)
            {
                graphics.SetHoverFrame(Raster.RasterToScreen(rect), true, false);
            }
            foreach (Rectangle rect in m_RightDragAreas)
            {
                graphics.SetHoverFrame(Raster.RasterToScreen(rect), true, false);
            }
        }


        /// <summary>
        /// Works in screen coordinates. A vertical segment gets a 6-pixel band shortened by 3
        /// pixels at each end, and any other segment is treated as horizontal and lengthened by 3
        /// on each side. Example: (100,40)-(100,100) gives (97,43,6,54), and (40,20)-(100,20) gives
        /// (37,17,66,6).
        /// </summary>
        private static void DrawHoverRectangle(IGraphics graphics, Point pt1, Point pt2)
        {
            Rectangle clickRect;
            if (pt1.X == pt2.X)
            {
                // orthogonal
                if (pt1.Y < pt2.Y)
                {
                    clickRect = new Rectangle(pt1.X - MaxClickOffset / 2,
                                                  pt1.Y + MaxClickOffset / 2,
                                                  MaxClickOffset,
                                                  pt2.Y - pt1.Y - MaxClickOffset);
                }
                else
                {
                    clickRect = new Rectangle(pt1.X - MaxClickOffset / 2,
                                                  pt2.Y + MaxClickOffset / 2,
                                                  MaxClickOffset,
                                                  pt1.Y - pt2.Y - MaxClickOffset);
                }
            }
            else
            {
                // horizontal
                clickRect = new Rectangle(Math.Min(pt1.X, pt2.X) - MaxClickOffset / 2,
                                              pt1.Y - MaxClickOffset / 2,
                                              Math.Abs(pt2.X - pt1.X) + MaxClickOffset,
                                              MaxClickOffset);
            }
            graphics.SetHoverFrame(clickRect, true, false);
        }

        //draws the hover part of the connection element
        public void DrawDragHover(IGraphics graphics)
        {
            IBrush hoverBrush = null;
            // Uses a separate "LH" object from the main wire. Drag handles are filled and outlined
            // in white only for a Line-type wire that is currently hovered.
            graphics.BeginObject("LH" + m_Id.ToString(), this, false);

            Rectangle hoverRect;

            switch (m_DrawType)
            {
                case DrawType.Line:
                    if (m_Line.Length != 0)
                    {
                        if (m_MouseHover != Connection.HitTestResult.NoHit)
                        {
                            IPen hoverPen = graphics.GetPen(Color.White, 1.0f);
                            hoverBrush = graphics.GetBrush(CfcGlobals.ConnectionDragHoverColor);
                            foreach (Rectangle rect in m_RightDragAreas)
                            {
                                hoverRect = Raster.RasterToScreen(rect);
                                graphics.FillRectangle(hoverBrush, hoverRect);
                                graphics.DrawRectangle(hoverPen, hoverRect);
                            }
                            foreach (Rectangle rect in m_LeftDragAreas)
                            {
                                hoverRect = Raster.RasterToScreen(rect);
                                graphics.FillRectangle(hoverBrush, hoverRect);
                                graphics.DrawRectangle(hoverPen, hoverRect);
                            }
                            hoverPen.Dispose();
                        }
                    }
                    break;
            }

            if (hoverBrush != null)
            {
                hoverBrush.Dispose();
            }
            graphics.EndObject("LH" + m_Id.ToString(), this);
        }
        /// <summary>
        /// Draws one stub in screen coordinates as a pentagon: a body covering two thirds of rect
        /// and a tip one sixth wide. The wire end joins the tip. Example: width 30 on the left side
        /// gives a body at x+10, 20 wide, with the tip at x+5 and a line from x to x+5. On the
        /// right side the body is at x, 20 wide, with the tip at x+25.
        /// </summary>
        private void DrawConnector(CfcGlobals.MarginPosition side,
                                    Rectangle rect,
                                    IGraphics graphics,
                                    IFont font, IBrush textBrush,
                                    StringFormat fmt,
                                    IPen linePen,
                                    IPen connectorPen,
                                    IBrush connectorBrush,
                                    IBrush backBrush)
        {
            string Label;
            Size LabelSize;
            Point LabelPosition;

            int tipSize = rect.Width / 6;
            Point tip;
            Point line;
            Point[] points = new Point[5];
            Rectangle bounds;

            if (side == CfcGlobals.MarginPosition.Left)
            {
                bounds = new Rectangle(rect.X + rect.Width / 3,
                                           rect.Y,
                                           2 * rect.Width / 3,
                                           rect.Height);
                line = new Point(rect.Left, rect.Top + rect.Height / 2);
                tip = new Point(bounds.Left - tipSize,
                    rect.Top + rect.Height / 2);
                points[0] = new Point(bounds.Left, bounds.Top);
                points[1] = new Point(bounds.Right, bounds.Top);
                points[2] = new Point(bounds.Right, bounds.Bottom);
                points[3] = new Point(bounds.Left, bounds.Bottom);
                points[4] = tip;
            }
            else
            {
                bounds = new Rectangle(rect.X,
                                           rect.Y,
                                           2 * rect.Width / 3,
                                           rect.Height);

                tip = new Point(bounds.Right + tipSize,
                    rect.Top + rect.Height / 2);
                line = new Point(rect.Right,
                                 rect.Top + rect.Height / 2);
                points[0] = new Point(bounds.Left, bounds.Top);
                points[1] = new Point(bounds.Right, bounds.Top);
                points[2] = tip;
                points[3] = new Point(bounds.Right, bounds.Bottom);
                points[4] = new Point(bounds.Left, bounds.Bottom);
            }
            graphics.FillPolygon(connectorBrush, points);
            graphics.DrawPolygon(connectorPen, points);
            graphics.DrawLine(linePen, line, tip);
            if (font != null)
            {
                LabelPosition = bounds.Location;
                Label = m_ConnectionNumber.ToString();
                LabelSize = graphics.MeasureString(Label, font);
                // The number is shown only if its measured width, less 5 pixels, fits the body.
                // Otherwise "..." is drawn. The alignment change alters the caller's StringFormat,
                // so the second stub inherits centring.
                LabelSize.Width -= 5;
                if (LabelSize.Width > bounds.Width)
                {
                    Label = "...";
                }
                fmt.Alignment = StringAlignment.Center;
                fmt.LineAlignment = StringAlignment.Center;
                graphics.DrawString(Label, font, textBrush, new RectangleF(LabelPosition, bounds.Size), fmt);
            }
        }
        /// <summary>
        /// return the center of the connection for dragging a connection
        /// </summary>
        /// <returns></returns>
        public Point GetCenter()
        {
            // Returns a raster point. For a non-line wire it is the left control's location, or
            // the right control's when the left one is missing. For a line it is the midpoint of
            // segment Length/2-1. Example: five points give segment 1-2, and a two-point line
            // gives segment 0-1. A line needs at least two points.
            if (m_DrawType != DrawType.Line)
            {
                if (m_LeftParaCtrl != null)
                {
                    return m_LeftParaCtrl.EditorRasterLocation;
                }
                else
                {
                    return m_RightParaCtrl.EditorRasterLocation;
                }
            }
            else
            {
                int center;
                if (m_Line.Length > 2)
                {
                    center = (m_Line.Length / 2) - 1;
                }
                else
                {
                    center = 0;
                }
                return new Point(m_Line[center].X + ((m_Line[center + 1].X - m_Line[center].X) / 2), m_Line[center].Y + ((m_Line[center + 1].Y - m_Line[center].Y) / 2));
            }
        }

        /// <summary>
        /// Returns a raster rectangle. For a line it is the first segment box that holds the point.
        /// For stubs it is the left or the right stub. If nothing holds the point, a 5x1 rectangle
        /// at the point is returned.
        /// </summary>
        public Rectangle GetContainingRectangle(Point rasterPoint)
        {
            Rectangle retVal;
            bool found = false;

            retVal = new Rectangle(-1, -1, -1, -1);
            switch (m_DrawType)
            {
                case DrawType.Line:
                    for (int i = 0; i < Line.Length - 1; i++)
                    {
                        retVal = GetLineRect(i);
                        if (retVal.Contains(rasterPoint))
                        {
                            found = true;
                            break;
                        }
                    }
                    break;
                case Connection.DrawType.Connector:
                case Connection.DrawType.MarginOverflow:
                    //in margin, the size of the (MarginPositon(+1)) rectangle 
                    //is taking into account by the margin class and not here
                    //so the connection number kan expand the size of the margin
                    switch (m_LeftType)
                    {
                        case ConnectorType.Para:
                        case ConnectorType.Connector:
                            retVal = new Rectangle(m_LeftParaCtrl.GetConnectorEditorLocation(), new Size(3, 1));
                            if (retVal.Contains(rasterPoint))
                            {
                                found = true;
                            }
                            break;
                    }
                    if (found == false)
                    {
                        switch (m_RightType)
                        {
                            case ConnectorType.Para:
                            case ConnectorType.Connector:
                                retVal = new Rectangle(m_RightParaCtrl.GetConnectorEditorLocation(), new Size(3, 1));
                                retVal.X -= 3;
                                if (retVal.Contains(rasterPoint))
                                {
                                    found = true;
                                }
                                break;
                        }
                    }
                    break;
            }

            if (found == false)
            {
                retVal = new Rectangle(rasterPoint, new Size(5, 1));
            }

            return retVal;
        }

        //This function returns the rectangle of the segment with index from
        //Line array as a raster value.
        public Rectangle GetLineRect(int index)
        {
            // Example: (10,5)-(10,9) as a middle segment starts at x 11. Then 10<11 moves xStart
            // to 10, yEnd becomes 9 and then 10, which gives (10,5,1,5). The first segment
            // (10,5)-(20,5) of a longer line gives (11,5,10,1) after xEnd++.
            int xStart;
            int yStart;
            int xEnd;
            int yEnd;

            xStart = Line[index].X;
            yStart = Line[index].Y;

            //implicite border of 1 grid unit
            xStart++;

            xEnd = xStart;
            yEnd = yStart;

            if (Line[index + 1].X < xStart)
            {
                xStart = Line[index + 1].X;
            }
            else
            {
                xEnd = Line[index + 1].X;
            }
            if (Line[index + 1].Y < yStart)
            {
                yStart = Line[index + 1].Y;
            }
            else
            {
                yEnd = Line[index + 1].Y;
            }
            // For lines of three or more points, the first box is widened one unit to the right
            // and the last box one unit to the left.
            if ((Line.Length > 2))
            {
                //automatic line from interconnection parameters
                if (index == 0)
                {
                    xEnd++;
                }
                else if (index == Line.Length - 2)
                {
                    xStart--;
                }
            }

            yEnd++;

            return new Rectangle(xStart, yStart, xEnd - xStart, yEnd - yStart);
        }

        /// <summary>
        /// Takes a raster rectangle. A line intersects when any segment passes LineInRectangle. A
        /// stub intersects when its top or bottom edge does, with the same 3x1 size as HitTest.
        /// </summary>
        public bool IntersectsWith(Rectangle rectangle)
        {
            bool intersection = false;

            switch (m_DrawType)
            {
                case DrawType.Line:
                    for (int i = 0; i < (m_Line.Length - 1); i++)
                    {
                        if (LineInRectangle(m_Line[i].X, m_Line[i].Y, m_Line[i + 1].X, m_Line[i + 1].Y, rectangle))
                        {
                            intersection = true;
                            break;
                        }
                    }
                    break;
                case Connection.DrawType.Connector:
                case Connection.DrawType.MarginOverflow:
                    Point p;
                    Rectangle r;
                    switch (m_LeftType)
                    {
                        case ConnectorType.Para:
                        case ConnectorType.Connector:
                            p = m_LeftParaCtrl.GetConnectorEditorLocation();
                            r = new Rectangle(p, new Size(3, 1));
                            if (LineInRectangle(r.Left, r.Top, r.Right, r.Top, rectangle) || LineInRectangle(r.Left, r.Bottom, r.Right, r.Bottom, rectangle))
                            {
                                intersection = true;
                            }
                            break;
                    }
                    switch (m_RightType)
                    {
                        case ConnectorType.Para:
                        case ConnectorType.Connector:
                            p = m_RightParaCtrl.GetConnectorEditorLocation();
                            p.X -= 3;
                            r = new Rectangle(p, new Size(3, 1));
                            if (LineInRectangle(r.Left, r.Top, r.Right, r.Top, rectangle) || LineInRectangle(r.Left, r.Bottom, r.Right, r.Bottom, rectangle))
                            {
                                intersection = true;
                            }

                            break;
                    }

                    break;
            }
            return intersection;
        }

        /// <summary>
        /// Rejects only when both end points lie beyond the same side. A touching edge counts as a
        /// hit, because the comparisons are strict. For a horizontal or vertical segment this is an
        /// exact overlap test, and for a slanted one it tests the bounding box.
        /// </summary>
        private bool LineInRectangle(float x1, float y1, float x2, float y2, Rectangle rectangle)
        {
            //To check, wether the line from x1,y1 to x2,y2 collides with the
            //rectangle in rectangle.
            //This is done no matter in which direction the line runs.
            if ((x1 < rectangle.Left) && (x2 < rectangle.Left))
            {
                return false;
            }
            if ((x1 > rectangle.Right) && (x2 > rectangle.Right))
            {
                return false;
            }
            if ((y1 < rectangle.Top) && (y2 < rectangle.Top))
            {
                return false;
            }
            if ((y1 > rectangle.Bottom) && (y2 > rectangle.Bottom))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// generates a list of rectangles that contain the text of a connection
        /// used for tooltips
        /// 
        /// For a line, its the rectangle for each Segment
        /// for connectors and margincconnectors, its the position of the connector label
        /// </summary>
        public void UpdateTooltipRectangles(ref IList<Rectangle> rects)
        {
            // Rectangles are appended, so the caller must clear the list. Each raster rectangle is
            // converted to screen coordinates and then multiplied by the zoom.
            Point start;
            Point end;
            int x;
            int y;
            int width;
            int height;
            float zoom = this.m_Array.Editor.GetZoom();
            Rectangle scaled;

            switch (m_DrawType)
            {
                case DrawType.Line:
                    {
                        if (m_Line.Length == 0)
                            break;
                        // The first point is moved one unit right, as in GetLineRect. Example:
                        // (10,5),(20,5),(20,9) gives (11,5,9,1), then (20,5,1,4). Here width holds
                        // the vertical extent and height the horizontal one, and they are passed
                        // in that order.
                        start = m_Line[0];
                        start.X += 1;
                        for (int i = 1; i < m_Line.Length; i++)
                        {
                            end = m_Line[i];
                            if (start.X == end.X)
                            {
                                //parallel to y axis
                                x = start.X;
                                height = 1;
                                if (start.Y < end.Y)
                                {
                                    y = start.Y;
                                    width = end.Y - start.Y;
                                }
                                else
                                {
                                    y = end.Y + 1;
                                    width = start.Y - end.Y;
                                }
                            }
                            else
                            {
                                //parallel to x axis
                                y = start.Y;
                                width = 1;
                                if (start.X < end.X)
                                {
                                    x = start.X;
                                    height = end.X - start.X;
                                }
                                else
                                {
                                    x = end.X + 1;
                                    height = start.X - end.X;
                                }
                            }
                            scaled = Raster.RasterToScreen(new Rectangle(x, y, height, width));
                            scaled.X = (int)(scaled.X * zoom);
                            scaled.Y = (int)(scaled.Y * zoom);
                            scaled.Width = (int)(scaled.Width * zoom);
                            scaled.Height = (int)(scaled.Height * zoom);
                            rects.Add(scaled);
                            start = end;
                        }
                    }
                    break;
                case Connection.DrawType.MarginOverflow:
                case Connection.DrawType.Connector:
                    // Only numbered stubs get tooltip areas. The right stub is moved left by
                    // ConnectorXSize, as in Draw.
                    if (this.m_ConnectionNumber > 0)
                    {
                        switch (m_LeftType)
                        {
                            case ConnectorType.Para:
                            case ConnectorType.Connector:
                                start = m_LeftParaCtrl.GetConnectorEditorLocation();
                                scaled = Raster.RasterToScreen(new Rectangle(start, new Size(ConnectorXSize, ConnectorYSize)));
                                scaled.X = (int)(scaled.X * zoom);
                                scaled.Y = (int)(scaled.Y * zoom);
                                scaled.Width = (int)(scaled.Width * zoom);
                                scaled.Height = (int)(scaled.Height * zoom);
                                rects.Add(scaled);
                                break;
                        }
                        switch (m_RightType)
                        {
                            case ConnectorType.Para:
                            case ConnectorType.Connector:
                                start = m_RightParaCtrl.GetConnectorEditorLocation();
                                start.X -= ConnectorXSize;
                                scaled = Raster.RasterToScreen(new Rectangle(start, new Size(ConnectorXSize, ConnectorYSize)));
                                scaled.X = (int)(scaled.X * zoom);
                                scaled.Y = (int)(scaled.Y * zoom);
                                scaled.Width = (int)(scaled.Width * zoom);
                                scaled.Height = (int)(scaled.Height * zoom);
                                rects.Add(scaled);
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Takes a raster position. A point on a segment is a hit when it matches the segment's
        /// start X within its Y range, or its start Y within its X range. The hit is then upgraded
        /// if the point lies in a drag area.
        /// </summary>
        public HitTestResult HitTest(Point position)
        {
            int xPos = position.X;
            int yPos = position.Y;
            Point section;
            Rectangle rec;

            HitTestResult retVal = Connection.HitTestResult.NoHit;

            switch (m_DrawType)
            {
                case DrawType.Line:
                    {
                        // This break leaves the whole switch, so an empty line also skips the
                        // drag-area check.
                        if (m_Line.Length == 0)
                            break;
                        Point actPoint;
                        Point oldPoint;

                        oldPoint = m_Line[0];
                        for (int i = 1; i < m_Line.Length; i++)
                        {
                            actPoint = m_Line[i];

                            if (xPos == oldPoint.X)
                            {
                                if ((oldPoint.Y > actPoint.Y))
                                {
                                    if ((yPos <= oldPoint.Y) && (yPos >= actPoint.Y))
                                    {
                                        retVal = HitTestResult.Connection;
                                        break;
                                    }
                                }
                                else
                                {
                                    if ((yPos >= oldPoint.Y) && (yPos <= actPoint.Y))
                                    {
                                        retVal = HitTestResult.Connection;
                                        break;
                                    }
                                }
                            }

                            if (yPos == oldPoint.Y)
                            {
                                if ((oldPoint.X > actPoint.X))
                                {
                                    if ((xPos <= oldPoint.X) && (xPos >= actPoint.X))
                                    {
                                        retVal = HitTestResult.Connection;
                                        break;
                                    }
                                }
                                else
                                {
                                    if ((xPos >= oldPoint.X) && (xPos <= actPoint.X))
                                    {
                                        retVal = HitTestResult.Connection;
                                        break;
                                    }
                                }
                            }
                            oldPoint = actPoint;
                        }
                    }
                    if (retVal == HitTestResult.Connection)
                    {
                        foreach (Rectangle rect in m_LeftDragAreas)
                        {
                            if (rect.Contains(position))
                            {
                                retVal = HitTestResult.DragLeft;
                                break;
                            }
                        }
                        if (retVal == HitTestResult.Connection)
                        {
                            foreach (Rectangle rect in m_RightDragAreas)
                            {
                                if (rect.Contains(position))
                                {
                                    retVal = HitTestResult.DragRight;
                                    break;
                                }
                            }
                        }
                    }
                    break;
                case Connection.DrawType.Connector:
                case Connection.DrawType.MarginOverflow:
                    // Stub areas are half-open, 3 units wide and 1 unit tall. Example: a right
                    // location (40,7) gives x 37 to 39 on row 7. The right stub is tested after
                    // the left one, so it wins where both match.
                    if (m_ConnectionNumber > 0)
                    {
                        switch (m_LeftType)
                        {
                            case ConnectorType.Para:
                            case ConnectorType.Connector:
                                section = m_LeftParaCtrl.GetConnectorEditorLocation();
                                rec = new Rectangle(section, new Size(3, 1));
                                if (rec.Left <= xPos && rec.Right > xPos &&
                                    rec.Top <= yPos && rec.Bottom > yPos)
                                {
                                    retVal = HitTestResult.LeftConnector;
                                }
                                break;
                        }
                        switch (m_RightType)
                        {
                            case ConnectorType.Para:
                            case ConnectorType.Connector:
                                section = m_RightParaCtrl.GetConnectorEditorLocation();
                                section.X -= 3;
                                rec = new Rectangle(section, new Size(3, 1));
                                if (rec.Left <= xPos && rec.Right > xPos &&
                                    rec.Top <= yPos && rec.Bottom > yPos)
                                {
                                    retVal = HitTestResult.RightConnector;
                                }
                                break;
                        }
                    }
                    break;
            }
            return retVal;
        }


        /// <summary>
        /// A margin-only connection takes its margin entry's number if that is 1 or more. Otherwise
        /// it takes the array's next number, which is read again if the value is still below 1. An
        /// element connection takes the left control's number if that is 1 or more, and otherwise
        /// the array's next number.
        /// </summary>
        private void GetConnectionNumber()
        {
            m_ConnectionNumber = -1;
            if (m_LeftParaCtrl == null)
            {
                if (this.MarginEntry != null)
                {
                    if (this.MarginEntry.ConnectionNumber < 1)
                    {
                        m_ConnectionNumber = m_Array.NextConnectionNumber;
                    }
                    else
                    {
                        m_ConnectionNumber = this.MarginEntry.ConnectionNumber;
                    }
                }
                if (m_ConnectionNumber < 1)
                {
                    m_ConnectionNumber = m_Array.NextConnectionNumber;
                }
            }
            else
            {
                if (m_LeftParaCtrl.ConnectionNumber < 1)
                {
                    m_ConnectionNumber = m_Array.NextConnectionNumber;
                }
                else
                {
                    m_ConnectionNumber = m_LeftParaCtrl.ConnectionNumber;
                }
            }
        }

        private void Invalidate()
        {
            m_Array.Editor.Invalidate();
        }

        /// <summary>
        /// Attaches the handler when the connection becomes visible and detaches it when it becomes
        /// hidden, acting only on a real change. This keeps the subscription in step with
        /// m_Visible, then refreshes the line style.
        /// </summary>
        internal void VisibilityChanged(bool visible)
        {
            if (m_Visible == visible)
            {
                return;
            }
            if (visible)
            {
                m_LogObject.ConnectionChangedEvent += new EventHandler<EventArgs>(LogObject_ConnectionChangedEvent);
            }
            else
            {
                m_LogObject.ConnectionChangedEvent -= new EventHandler<EventArgs>(LogObject_ConnectionChangedEvent);
            }
            m_Visible = visible;
            this.UpdateConnection();
        }

        public ITestObject GetAccessibleObject()
        {
            return new Test.TestConnection(m_Array.Editor, this);
        }

        public Rectangle GetBoundingRectangle()
        {
            return Raster.RasterToScreen(this.GetBoundingRasterRect());
        }

        /// <summary>
        /// Returns raster bounds. For lines of three or more points, the box starts one unit right
        /// of the first point and one unit tall. Interior points add one column and the last point
        /// adds none. Example: (10,5),(15,5),(15,9),(20,9) gives (11,5,9,5).
        /// </summary>
        public Rectangle GetBoundingRasterRect()
        {
            Point topLeft;
            Point bottomRight;

            switch (m_DrawType)
            {
                case DrawType.Line:
                    if (Line.Length > 2)
                    {
                        topLeft = Line[0];
                        topLeft.X = topLeft.X + 1;

                        bottomRight = topLeft;
                        bottomRight.Y = bottomRight.Y + 1;
                        for (int i = 1; i < Line.Length; i++)
                        {
                            if (topLeft.X > Line[i].X)
                            {
                                topLeft.X = Line[i].X;
                            }
                            else if (bottomRight.X <= Line[i].X)
                            {
                                if (i == Line.Length - 1)
                                {
                                    bottomRight.X = Line[i].X;
                                }
                                else
                                {
                                    bottomRight.X = Line[i].X + 1;
                                }
                            }
                            if (topLeft.Y > Line[i].Y)
                            {
                                topLeft.Y = Line[i].Y;
                            }
                            else if (bottomRight.Y <= Line[i].Y)
                            {
                                bottomRight.Y = Line[i].Y + 1;
                            }
                        }
                    }
                    else if (Line.Length > 1)
                    {
                        // use interconnect reachable area for selection
                        topLeft = Line[0];
                        topLeft.X = topLeft.X + 1;
                        bottomRight = Line[1];
                        bottomRight.Y = bottomRight.Y + 1;
                    }
                    else
                    {
                        // A line without points gives an empty rectangle at the origin.
                        topLeft = new Point(0, 0);
                        bottomRight = new Point(0, 0);
                    }
                    break;
                // The box joins the two stubs, built from the controls' connector locations. A
                // margin end copies the other stub, shifted by one stub width. Swapped corners are
                // reordered and widened by one stub. Example: left (30,10) and right (5,20) give
                // (2,10,31,11).
                case DrawType.MarginOverflow:
                case DrawType.Connector:
                    // use connectors for selection
                    topLeft = new Point(0, 0);
                    bottomRight = new Point(0, 0);
                    if (m_LeftParaCtrl != null)
                    {
                        topLeft = m_LeftParaCtrl.GetConnectorEditorLocation();
                    }
                    if (m_RightParaCtrl != null)
                    {
                        bottomRight = m_RightParaCtrl.GetConnectorEditorLocation();
                    }
                    if (m_LeftType == ConnectorType.Margin)
                    {
                        topLeft = bottomRight;
                        topLeft.Offset(-(ConnectorXSize), 0);
                    }
                    switch (m_RightType)
                    {
                        case ConnectorType.Para:
                        case ConnectorType.Connector:
                            bottomRight.Y += ConnectorYSize;
                            break;
                        case ConnectorType.Margin:
                            bottomRight = topLeft;
                            bottomRight.Offset(ConnectorXSize, ConnectorYSize);
                            break;
                    }
                    if (topLeft.X > bottomRight.X)
                    {
                        int tmp = topLeft.X;
                        topLeft.X = bottomRight.X - ConnectorXSize;
                        bottomRight.X = tmp + ConnectorXSize;
                    }
                    if (topLeft.Y > bottomRight.Y)
                    {
                        int tmp = topLeft.Y;
                        topLeft.Y = bottomRight.Y - ConnectorYSize;
                        bottomRight.Y = tmp + ConnectorYSize;
                    }
                    break;
                // Any other type gives an empty rectangle at the origin, so SelectionRectangle
                // still yields a valid value.
                default:
                    topLeft = new Point(0, 0);
                    bottomRight = new Point(0, 0);
                    break;
            }
            return new Rectangle(topLeft.X,
                                 topLeft.Y,
                                 bottomRight.X - topLeft.X,
                                 bottomRight.Y - topLeft.Y);
        }

        private void LogObject_ConnectionChangedEvent(object sender, EventArgs e)
        {
            UpdateConnection();
        }

        private void UpdateConnection()
        {
            // The switch on a nullable bool covers all three states, so m_LineType is always
            // assigned before the repaint.
            switch (LogObject.OnlineValue)
            {
                case null:
                    m_LineType = LineType.Normal;
                    break;
                case false:
                    m_LineType = LineType.OnlineFalse;
                    break;
                case true:
                    m_LineType = LineType.OnlineTrue;
                    break;
            }
            m_Array.Editor.Invalidate();
        }

        /// <summary>
        /// Sets the draw type to Invalid without touching the line. The next UpdateLine with any
        /// valid type therefore runs its type-change check.
        /// </summary>
        private void ObjectMoved(object sender, EventArgs e)
        {
            m_DrawType = DrawType.Invalid;
        }
    }
    #endregion
}
