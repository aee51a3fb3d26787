/*
 * Draws curves against value and time axes in a Windows Forms control, and lets the user zoom,
 * scroll, measure with rulers, edit points and move a curve in or out of a CSV file. Axes and
 * curves go into two shared containers, m_contAxis and m_contCurve, through AddAxis and AddCurve.
 * SetLayout then builds a fresh panel that places the axes around the curve area and two relation
 * bars, and the curve area's Paint handler draws everything from those containers. New data
 * arrives through UpdateCurveData and SetNewCurveValue, and the control asks the host for more
 * through DataRequired when the view of a time axis changes. Mouse input runs through
 * m_curveAreaDragMode: MouseDown or LookForRuler picks a mode, MouseMove acts on it, and MouseUp
 * finishes it and resets it to Empty.
 */
namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    using Siemens.Automation.Edd.BaseUI.Controls.SubControls;
    using Siemens.Automation.Edd.BaseUI.Controls.ConfigurationInterface;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.Windows.Forms;

    public class CurveDiagramControl : DiagramControl
    {
        /// <summary>
        /// Rulers the user has placed. LookForRuler adds to this list from the two edge rulers or
        /// by cloning, and ruler dragging and Alt-click remove from it. Paint draws each ruler, and
        /// the legend shows ruler readouts instead of last values whenever the list is not empty.
        /// </summary>
        private List<Ruler> m_rulerList;

        /// <summary>
        /// Builds the full control with curve colors and help text. chartType is only remembered as
        /// the requested mode; it takes effect once a DateTime x axis becomes the timer axis in
        /// AddTimerAxis.
        /// </summary>
        public CurveDiagramControl(string titel, List<Color> dataColors, Font font, ChartType chartType, string help) : base(titel, dataColors, font, help)
        {
            this.InitializeComponent(chartType);
        }

        /// <summary>
        /// Creates an instance through the parameterless constructor, so it starts with no title,
        /// colors, font or help, and it requests Strip mode.
        /// </summary>
        public static CurveDiagramControl CurveDiagramControlFactory()
        {
            return new CurveDiagramControl();

        }

        /// <summary>
        /// Same as the full constructor, but with an empty color list and empty help text.
        /// </summary>
        public CurveDiagramControl(string titel, Font font, ChartType chartType) : base(titel, new List<Color>(), font, "")
        {
            this.InitializeComponent(chartType);
        }

        /// <summary>
        /// Parameterless constructor with a null font. Strip is requested, but it only becomes
        /// active once a DateTime axis is added as the timer axis.
        /// </summary>
        public CurveDiagramControl() : base("", new List<Color>(), null, "")
        {
            this.InitializeComponent(ChartType.Strip);
        }

        /// <summary>
        /// Tooltip of the curve area. CurveAreaToolTip_ToolTipInfoRequest fills its text on demand,
        /// and MouseMove overwrites it while the pointer is over a ruler or an edit point.
        /// </summary>
        private ExtendedToolTip m_CurveAreaToolTip = new ExtendedToolTip();
        /// <summary>
        /// Holds every axis of the diagram. Layout, zooming, linking and the relation bars all
        /// iterate over its horizontal and vertical lists.
        /// </summary>
        private ContainerAxisControls m_contAxis;
        /// <summary>
        /// Holds every curve. Painting, tooltips, legend sizing and the min/max lookups used to fit
        /// axes all go through it.
        /// </summary>
        private ContainerCurveDiagramItem m_contCurve;
        /// <summary>
        /// First DateTime x axis that AddCurveToContainer sees while the chart is not Static. It
        /// carries the split time for Sweep mode, and its view changes trigger DataRequired. Strip,
        /// Scope and Sweep only take full effect while it is set.
        /// </summary>
        private DateTimeAxisControl m_timerAxis;
        /// <summary>
        /// Earliest moment at which the next throttled data request may go out.
        /// CurveDiagramControl_TimerAxisViewChanged moves it 20 seconds ahead after each request.
        /// </summary>
        private DateTime m_timeToUpdate = DateTime.UtcNow.ToLocalTime();
        /// <summary>
        /// Zoom box helper. ZoomAllowed is switched off in Sweep mode and while a ruler is dragged,
        /// and the mouse handlers feed it start, move and end points.
        /// </summary>
        private Zoom m_zoom;
        /// <summary>
        /// Scroll-like bars beside the curve area. SetVerhaeltnisAnzeige gives them the visible
        /// pixel span and the full data span. Moving a bar calls
        /// setHorizontalAxisfromVerhaeltnisEvent or setVerticalAxisfromVerhaeltnisEvent to shift
        /// the axes.
        /// </summary>
        private HRelationBar m_verhaeltnis_horizontal;
        private VRelationBar m_verhaeltnis_vertical;
        /// <summary>
        /// Raised by Get_NewData and OnDataRequired to ask the host for curve data, but only when a
        /// timer axis, a subscriber and at least one curve exist.
        /// </summary>
        internal event DataRequiredEventHandler DataRequired;
        private Grid m_grid;
        private CurveAreaControl m_curveAreaControl;
        private PrintDocument m_printDocument;
        /// <summary>
        /// Legend box in curve-area pixels; SetLegend sizes it and the Paint handler fills it.
        /// </summary>
        private Rectangle m_LegendRectangle;
        /// <summary>
        /// Brush for legend text in the board fore color. BoardForeColor replaces it and Dispose
        /// releases it.
        /// </summary>
        private SolidBrush m_foreColorBrush;
        /// <summary>
        /// Modifier flags set by the curve area's KeyDown and cleared by its KeyUp. The mouse
        /// handlers read them; for example, Strg together with Space turns left and right clicks
        /// into zoom in and zoom out.
        /// </summary>
        private bool m_keyStrgPressed;
        private bool m_keyAltPressed;
        private bool m_keySpacePressed;
        private bool m_keyShiftPressed;
        /// <summary>
        /// Edge rulers that are never placed themselves. MouseMove enables them while the pointer
        /// is 2 to 4 pixels from the left or top edge, and LookForRuler then creates a new ruler in
        /// m_rulerList instead.
        /// </summary>
        private VRuler m_firstRuler_vertical;
        private HRuler m_firstRuler_horizontal;
        /// <summary>
        /// When false, rulers are neither drawn nor hit-tested, and a mouse press goes straight to
        /// selection or zoom handling.
        /// </summary>
        private bool m_rulersEnabled;
        /// <summary>
        /// Whether Paint draws the legend; kept in step with the legend item of the View menu.
        /// </summary>
        private bool m_hasLegend;
        /// <summary>
        /// Selects the layout that uses a split container whose second panel is the edit area.
        /// Changing it rebuilds the control through InitializeComponent.
        /// </summary>
        private bool m_hasEditComponent;
        /// <summary>
        /// Indices into m_editPoints of the selected edit points. Point dragging moves every listed
        /// index, and Paint rings these points in red.
        /// </summary>
        private List<int> m_editDragPoints = new List<int>();
        /// <summary>
        /// Other edit points found within 1.5 pixels of the dragged point during a single-point
        /// drag; Paint draws dashed guide lines through them. Both lists are cleared for every
        /// dragged point.
        /// </summary>
        private List<PointF> m_editSameXPoints = new List<PointF>();
        private List<PointF> m_editSameYPoints = new List<PointF>();
        /// <summary>
        /// Smallest and largest numeric x value received so far. Starting at the infinities makes
        /// the first Math.Min and Math.Max take the data value. SetVerhaeltnisAnzeige treats a last
        /// value still at negative infinity as meaning no numeric data has arrived yet.
        /// </summary>
        private double m_firstValue = double.PositiveInfinity;
        private double m_lastValue = double.NegativeInfinity;
        private ToolStripMenuItem m_toolStripMenuChart = new ToolStripMenuItem();
        private ToolStripMenuItem m_toolStripMenuGraph = new ToolStripMenuItem();
        private ToolStripMenuItem m_toolStripMenuGraphEditCurve = new ToolStripMenuItem();
        private ToolStripMenuItem m_toolStripMenuZoom = new ToolStripMenuItem();
        private ToolStripMenuItem m_toolStripMenuRuler = new ToolStripMenuItem();
        /// <summary>
        /// Mode in effect. Only the ChartType setter and AddCurveToContainer change it;
        /// AddCurveToContainer forces Static when a non-DateTime x axis arrives before any timer
        /// axis.
        /// </summary>
        private ChartType m_chartType;
        /// <summary>
        /// Mode requested by the constructor; AddTimerAxis applies it once a timer axis exists.
        /// </summary>
        private ChartType m_userChartType = ChartType.Static;
        /// <summary>
        /// Drag state shared by the mouse handlers: MouseDown and LookForRuler choose it, MouseMove
        /// acts on it, and MouseUp resets it to Empty.
        /// </summary>
        private CurveAreaDragMode m_curveAreaDragMode;

        /// <summary>
        /// Raised through OnCurveEdited when the curve manager selection moves away from a curve,
        /// and carries that previous curve.
        /// </summary>
        internal event CurveEditedEventHandler CurveEdited;

        /// <summary>
        /// Turning rulers on or off also ticks the View menu item, so the setter needs the toolbar
        /// built by ToolBar_InitEditElements. The item's CheckStateChanged handler then writes the
        /// same value back and repaints.
        /// </summary>
        public bool RulersEnabled
        {
            get
            {
                return this.m_rulersEnabled;
            }
            set
            {
                this.m_rulersEnabled = value;
                m_rulerSwitch.Checked = m_rulersEnabled;
                m_curveAreaControl.Invalidate();
            }
        }

        /// <summary>
        /// Setting this reruns InitializeComponent, which creates new axis and curve containers, so
        /// it has to happen before any axis or curve is added. The rebuild passes Static as the
        /// requested chart mode.
        /// </summary>
        public bool HasEditComponent
        {
            get
            {
                return this.m_hasEditComponent;
            }
            set
            {
                this.m_hasEditComponent = value;
                this.InitializeComponent(ChartType.Static);
            }
        }

        /// <summary>
        /// Mirrors the value into the View menu item, which also needs the toolbar built, and
        /// repaints the curve area.
        /// </summary>
        public bool HasLegend
        {
            get
            {
                return this.m_hasLegend;
            }
            set
            {
                this.m_hasLegend = value;
                m_legendSwitch.Checked = m_hasLegend;
                m_curveAreaControl.Invalidate();
            }
        }

        /// <summary>
        /// Switching it on relays out the control at once; AddAxis also relays out for each new
        /// axis while it stays on.
        /// </summary>
        public bool DynamicLayout
        {
            get
            {
                return this.m_dynamicLayout;
            }
            set
            {
                this.m_dynamicLayout = value;
                if (value)
                {
                    this.SetLayout();
                }
            }
        }

        /// <summary>
        /// Colors the curve area and rebuilds the legend text brush. The old brush is disposed
        /// first, so each color change releases the previous GDI object.
        /// </summary>
        public Color BoardForeColor
        {
            get
            {
                return this.m_curveAreaControl.ForeColor;
            }
            set
            {
                this.m_curveAreaControl.ForeColor = value;
                if (this.m_foreColorBrush != null)
                {
                    this.m_foreColorBrush.Dispose();
                }
                this.m_foreColorBrush = new SolidBrush(value);
            }
        }

        /// <summary>
        /// Sets the curve area background. This fires its BackColorChanged handler, which colors
        /// the monotony direction button from the outer control's BackColor.
        /// </summary>
        public Color BoardBackColor
        {
            get
            {
                return this.m_curveAreaControl.BackColor;
            }
            set
            {
                this.m_curveAreaControl.BackColor = value;
            }
        }

        /// <summary>
        /// Enables the relation bars only in Static mode and the horizontal zoom buttons in every
        /// mode except Sweep, and sets the split time of the timer axis. Strip is accepted only
        /// when a timer axis exists; without one the call leaves m_chartType unchanged, which is
        /// what happens to the ChartType = Strip in InitializeComponent. The combo box selection is
        /// synced at the end.
        /// </summary>
        public ChartType ChartType
        {
            get
            {
                return this.m_chartType;
            }
            set
            {
                switch (value)
                {
                    // Sweep fixes the view: zoom is forbidden and the split time becomes now. From
                    // that split time, Paint shades the part of the curve area to the right of the
                    // timer axis minimum.
                    case ChartType.Sweep:
                        this.m_chartType = value;
                        m_verhaeltnis_horizontal.Enabled = false;
                        m_verhaeltnis_vertical.Enabled = false;
                        m_zoom_out_h.Enabled = false;
                        m_zoom_in_h.Enabled = false;

                        if (this.m_timerAxis != null)
                        {
                            this.m_zoom.ZoomAllowed = false;
                            this.m_timerAxis.SplitTime = DateTime.UtcNow.ToLocalTime();
                            this.m_timerAxis.ChartType = ChartType.Sweep;
                        }
                        break;
                    // Static needs no timer axis. The split time is reset to the default DateTime
                    // and zoom is allowed again.
                    case ChartType.Static:
                        this.m_chartType = value;
                        m_verhaeltnis_horizontal.Enabled = true;
                        m_verhaeltnis_vertical.Enabled = true;
                        m_zoom_out_h.Enabled = true;
                        m_zoom_in_h.Enabled = true;

                        if (this.m_timerAxis != null)
                        {
                            this.m_timerAxis.SplitTime = new DateTime();
                            this.m_timerAxis.ChartType = ChartType.Static;
                        }
                        this.m_zoom.ZoomAllowed = true;
                        this.m_curveAreaControl.Invalidate();
                        break;
                    // Every change in this branch sits inside the timer axis check, so without a
                    // timer axis Strip is ignored entirely.
                    case ChartType.Strip:
                        if (this.m_timerAxis != null)
                        {
                            this.m_chartType = value;
                            m_verhaeltnis_horizontal.Enabled = false;
                            m_verhaeltnis_vertical.Enabled = false;
                            m_zoom_out_h.Enabled = true;
                            m_zoom_in_h.Enabled = true;
                            this.m_timerAxis.SplitTime = new DateTime();
                            this.m_timerAxis.ChartType = ChartType.Strip;
                            this.m_zoom.ZoomAllowed = true;
                        }
                        break;
                    // Scope stores the mode even without a timer axis, but only touches the axis
                    // and zoom state when one exists.
                    case ChartType.Scope:
                        this.m_chartType = value;
                        m_verhaeltnis_horizontal.Enabled = false;
                        m_verhaeltnis_vertical.Enabled = false;
                        m_zoom_out_h.Enabled = true;
                        m_zoom_in_h.Enabled = true;
                        if (this.m_timerAxis != null)
                        {
                            this.m_timerAxis.SplitTime = new DateTime();
                            this.m_timerAxis.ChartType = ChartType.Scope;
                            this.m_zoom.ZoomAllowed = true;
                        }
                        break;
                    // Any other value only resets the split time and allows zooming; m_chartType
                    // stays as it was.
                    default:
                        if (this.m_timerAxis != null)
                        {
                            this.m_timerAxis.SplitTime = new DateTime();
                        }
                        this.m_zoom.ZoomAllowed = true;
                        break;

                }
                // FindString returns -1 for modes that are not yet in the list, because Strip,
                // Scope and Sweep are only added by AddTimerAxis. Setting SelectedIndex can raise
                // the combo box handler, which calls this setter again with the same mode.
                if (m_chartModeChooser != null)
                {
                    int num = m_chartModeChooser.ComboBox.FindString(m_chartType.ToString());
                    if(num > -1) m_chartModeChooser.ComboBox.SelectedIndex =
                        m_chartModeChooser.ComboBox.FindString(m_chartType.ToString());
                }
            }
        }

        /// <summary>
        /// CurveAreaControl_Init must run first, because the brush, the ChartType setter, the grid,
        /// the zoom and the rulers all use the curve area or the relation bars. ChartType = Strip
        /// runs before m_zoom exists and does no harm, because the Strip branch touches nothing
        /// without a timer axis. The containers are created before the toolbar, whose handlers
        /// iterate them. The layout comes last: a split container when m_hasEditComponent is set,
        /// otherwise a view area that is laid out at once.
        /// </summary>
        private void InitializeComponent(ChartType chartType)
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.CurveAreaControl_Init();

            this.m_hasLegend = true;
            this.m_rulersEnabled = true;
            this.m_foreColorBrush = new SolidBrush(this.m_curveAreaControl.ForeColor);
            this.m_userChartType = chartType;
            this.ChartType = ChartType.Strip;

            // Zum Unterdrücken des Contextmenüs bei Klick auf die x- bzw. y-Achse
            if (this.ContextMenuStrip != null)
            {
                this.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_cancelOpening);
            }


            // Axis
            this.m_contAxis = new ContainerAxisControls(this.Font);

            // Curves
            this.m_contCurve = new ContainerCurveDiagramItem();

            // Grid
            this.m_grid = new Grid(this.m_contAxis, this.m_curveAreaControl);
            // Zoom
            this.m_zoom = new Zoom(this.m_contAxis, this.m_curveAreaControl);
            // Rulers
            this.m_rulerList = new List<Ruler>();
            this.m_firstRuler_vertical = new VRuler(this.m_contAxis, this.m_curveAreaControl, this.m_contCurve, 5);
            this.m_firstRuler_horizontal = new HRuler(this.m_contAxis, this.m_curveAreaControl, this.m_contCurve, 5);

            if (this.m_toolBarEnabled)
            {
                this.ToolBar_InitRegularElements();

            }

            if (this.m_hasEditComponent)
            {
                this.InitSplitContainer();
                this.Controls.Add(m_splitControlPanel);
            }
            else
            {
                this.InitCurveDiagramViewArea();
                this.SetLayout();
            }

            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "CurveDiagramControl";
        }


        /// <summary>
        /// Placeholder panel. SetLayoutOfViewArea replaces it with a newly built panel on every
        /// layout pass, so axes are parented to this panel only until the first SetLayout.
        /// </summary>
        private void InitCurveDiagramViewArea()
        {
            m_CurveDiagramViewArea = new Panel();
            m_CurveDiagramViewArea.BackColor = Color.Goldenrod;
            m_CurveDiagramViewArea.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Fills the second split panel. It is sized from Panel2, so m_splitControlPanel must exist
        /// first.
        /// </summary>
        private void InitCurveDiagramEditArea()
        {
            m_CurveDiagramEditArea = new Panel();
            m_CurveDiagramEditArea.Size = m_splitControlPanel.Panel2.Size;
            m_CurveDiagramEditArea.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Creates the split container and the view and edit panels. ToolBar_InitEditElements
        /// disabled the table switch because no split container existed yet, so it is enabled and
        /// ticked here. SetLayout then places the view area in the first panel.
        /// </summary>
        private void InitSplitContainer()
        {
            m_splitControlPanel = new SplitContainer();
            if (m_tableSwitch != null)
            {
                m_tableSwitch.Enabled = true;
                m_tableSwitch.Checked = true;
            }



            this.InitCurveDiagramViewArea();
            this.InitCurveDiagramEditArea();

            this.m_splitControlPanel.Panel2.Controls.Add(this.m_CurveDiagramEditArea);

            this.SetLayout();

            this.m_splitControlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// Split layout used when m_hasEditComponent is set: the view area goes in Panel1 and the
        /// edit area in Panel2.
        /// </summary>
        private SplitContainer m_splitControlPanel;
        private Panel m_CurveDiagramViewArea;
        private Panel m_CurveDiagramEditArea;
        /// <summary>
        /// Curve chosen in the curve manager. Export, axis linking and point editing act on it, and
        /// CurveManager_SelectedIndexChanged replaces it.
        /// </summary>
        private CurveDiagramItem m_editCurve;
        /// <summary>
        /// Pixel positions of the edit curve's points. A non-null list means edit mode: new data
        /// for that curve is blocked, Get_NewData is suppressed, and the mouse handlers switch to
        /// point hit-testing.
        /// </summary>
        private List<PointF> m_editPoints;
        /// <summary>
        /// Last mouse point of a point drag. MouseMove measures each step from it, and after a
        /// single-point drag resets it to the snapped point.
        /// </summary>
        private PointF m_editStartDragPoint;
        /// <summary>
        /// Selection box in curve-area pixels. Its location is the mouse-down point, and MouseMove
        /// sets its size, which becomes negative when dragging up or left.
        /// </summary>
        private Rectangle m_editSelectPointsRectangle;
        /// <summary>
        /// Tree of y-axis nodes, optional group nodes and curve nodes. Its first node is the
        /// deselect entry, and each curve node is named by its curve ID and tagged with the curve.
        /// </summary>
        private TriStateTreeView m_curveManager;
        /// <summary>
        /// Monotony option for point dragging; the matching direction button is only created with
        /// the edit component.
        /// </summary>
        private CheckBox m_monotonCheck;
        private SwitchButton m_monotounousUpDown;
        private ToolStripButton m_buttonSave;
        private ToolStripButton m_buttonOpen;
        private ToolStripDropDownButton m_linkManagerButton;
        private ToolStripDropDown l_linkManagerDropDown;
        private ToolStripDropDownButton m_curveManagerButton;
        /// <summary>
        /// Chart mode selector. It starts with Static only, and AddTimerAxis adds the other three
        /// modes.
        /// </summary>
        private ToolStripComboBox m_chartModeChooser;
        private LinkAxesControl linkAxisDialog;
        private PrintInformationForm enterInfoDialog;
        private ToolStripMenuItem m_rulerSwitch;
        private ToolStripMenuItem m_switchMenu;
        private ToolStripMenuItem m_legendSwitch;
        private ToolStripMenuItem m_tableSwitch;
        private ToolStripMenuItem m_markerSwitch;
        private ToolStripButton m_zoom_in_h;
        private ToolStripButton m_zoom_out_h;
        /// <summary>
        /// Time span used for the horizontal relation bar when a timer axis exists, and for
        /// OnDataRequired. m_lastTime advances with incoming DateTime data.
        /// </summary>
        private DateTime firstTime;
        private DateTime m_lastTime;

        /// <summary>
        /// Adds an axis and lets the container resize the diagram.
        /// </summary>
        public void AddAxis(AxisControl axis)
        {
            AddAxis(axis, false);
        }

        /// <summary>
        /// Registers the axis, parents it to the current view area, and hooks its size and view
        /// changes so that curves are recalculated and rulers refreshed. With dynamic layout the
        /// whole view is rebuilt. The link button is created with the toolbar and is enabled once
        /// there are at least two horizontal axes.
        /// </summary>
        public void AddAxis(AxisControl axis, bool keepDiagramSize)
        {
            this.m_contAxis.AddAxis(axis, keepDiagramSize);
            this.m_CurveDiagramViewArea.Controls.Add(axis);
            axis.SizeChanged += new EventHandler(this.AxisControl_SizeChanged);
            axis.AxisViewChanged += new AxisControl.AxisViewChangedEventHandler(this.CurveDiagramControl_AxisViewChanged);

            if (this.m_dynamicLayout)
            {
                this.SetLayout();
                this.Invalidate();
                this.m_curveAreaControl.Invalidate();
            }

            if (this.m_contAxis.ListHorizontalAxis.Count > 1)
            {
                m_linkManagerButton.Enabled = true;
            }


        }

        /// <summary>
        /// An axis already registered under the same ID wins over the passed instance, so callers
        /// may pass fresh axis objects with known IDs. Unknown axes are added without keeping the
        /// diagram size, y axis first.
        /// </summary>
        public void AddCurve(CurveDiagramItem curve, AxisControl xAxis, AxisControl yAxis)
        {
            AxisControl temp = this.m_contAxis.GetAxis(yAxis.ID);
            if (temp == null)
            {
                this.AddAxis(yAxis, false);
            }
            else
            {
                yAxis = temp;
            }

            temp = this.m_contAxis.GetAxis(xAxis.ID);
            if (temp == null)
            {
                this.AddAxis(xAxis, false);
            }
            else
            {
                xAxis = temp;
            }


            this.AddCurveToContainer(curve, xAxis, yAxis);
        }

        /// <summary>
        /// Both axes must already be registered; an unknown ID is only written to the trace before
        /// the curve is handed on.
        /// </summary>
        public void AddCurve(CurveDiagramItem curve, string xAxisID, string yAxisID)
        {

            AxisControl axisX = this.m_contAxis.GetAxis(xAxisID);
            AxisControl axisY = this.m_contAxis.GetAxis(yAxisID);

            if (axisX == null)
                System.Diagnostics.Trace.WriteLine("CurveDiagramControl.dll - Method AddCurve: Axis with ID '" + xAxisID + "' is unknown!");
            if (axisY == null)
                System.Diagnostics.Trace.WriteLine("CurveDiagramControl.dll - Method AddCurve: Axis with ID '" + yAxisID + "' is unknown!");

            this.AddCurveToContainer(curve, axisX, axisY);
        }

        /// <summary>
        /// Hands the samples to the curve container without a max array and with flag 0. It then
        /// moves m_lastTime forward if the last element is later, treating the last element as the
        /// newest. With m_lastTime at 10:00, an array ending at 10:05 moves it to 10:05, while one
        /// ending at 09:59 leaves it. An empty array only refreshes the relation bars.
        /// </summary>
        public void UpdateCurveData(string curveId, DateTime[] arrayX, double[] arrayY)
        {
            this.m_contCurve.UpdateCurveData(curveId, arrayX, arrayY, null, 0);
            if (arrayX.Length > 0 && DateTime.Compare(arrayX[arrayX.Length - 1], m_lastTime) > 0)
                this.m_lastTime = arrayX[arrayX.Length - 1];
            SetVerhaeltnisAnzeige();
        }

        /// <summary>
        /// The y array is passed as both the min and the max array, and only the largest x value is
        /// tracked, not the smallest.
        /// </summary>
        public void UpdateCurveData(string curveId, double[] arrayX, double[] arrayY)
        {
            this.m_contCurve.UpdateCurveData(curveId, arrayX, arrayY, arrayY, 0);
            if (arrayX.Length > 0)
                this.m_lastValue = Math.Max(arrayX[arrayX.Length - 1], m_lastValue);
            SetVerhaeltnisAnzeige();
        }


        /// <summary>
        /// Min/max overload. The flag is passed to the container, and the curve area repaints,
        /// unlike in the two plain overloads. A null or empty x array leaves m_lastTime alone.
        /// </summary>
        public void UpdateCurveData(string curveId, DateTime[] arrayX, DateTime[] arrayYMin, DateTime[] arrayYMax, int flag)
        {
            this.m_contCurve.UpdateCurveData(curveId, arrayX, arrayYMin, arrayYMax, flag);
            if (arrayX != null && arrayX.Length > 0 && DateTime.Compare(arrayX[arrayX.Length - 1], m_lastTime) > 0)
                this.m_lastTime = arrayX[arrayX.Length - 1];
            SetVerhaeltnisAnzeige();
            this.m_curveAreaControl.Invalidate();
        }

        public void UpdateCurveData(string curveId, DateTime[] arrayX, double[] arrayYMin, double[] arrayYMax, int flag)
        {

            this.m_contCurve.UpdateCurveData(curveId, arrayX, arrayYMin, arrayYMax, flag);
            if (arrayX != null && arrayX.Length > 0 && DateTime.Compare(arrayX[arrayX.Length - 1], m_lastTime) > 0)
                this.m_lastTime = arrayX[arrayX.Length - 1];
            SetVerhaeltnisAnzeige();
            this.m_curveAreaControl.Invalidate();
        }

        /// <summary>
        /// For numeric x, the first element is checked as a new minimum and the last as a new
        /// maximum. With both still at the infinities, x = {2, 5, 9} gives 2 and 9; a later {1, 4}
        /// gives 1 and keeps 9.
        /// </summary>
        public void UpdateCurveData(string curveId, double[] arrayX, DateTime[] arrayYMin, DateTime[] arrayYMax, int flag)
        {
            this.m_contCurve.UpdateCurveData(curveId, arrayX, arrayYMin, arrayYMax, flag);
            if (arrayX != null && arrayX.Length > 0)
            {
                m_firstValue = Math.Min(arrayX[0], m_firstValue);
                m_lastValue = Math.Max(arrayX[arrayX.Length - 1], m_lastValue);
            }
            SetVerhaeltnisAnzeige();
            this.m_curveAreaControl.Invalidate();
        }

        /// <summary>
        /// Same bookkeeping as the overload above, for double y min/max arrays.
        /// </summary>
        public void UpdateCurveData(string curveId, double[] arrayX, double[] arrayYMin, double[] arrayYMax, int flag)
        {
            this.m_contCurve.UpdateCurveData(curveId, arrayX, arrayYMin, arrayYMax, flag);
            if (arrayX != null && arrayX.Length > 0)
            {
                m_firstValue = Math.Min(arrayX[0], m_firstValue);
                m_lastValue = Math.Max(arrayX[arrayX.Length - 1], m_lastValue);
            }
            SetVerhaeltnisAnzeige();
            this.m_curveAreaControl.Invalidate();
        }

        /// <summary>
        /// Appends one live sample. The sample is dropped, with a trace message, when the curve is
        /// unknown or is being edited. m_lastTime takes the sample time even if it is earlier than
        /// before. In Scope and Static mode every ruler reassigns its own position so its readout
        /// picks up the new point, and the curve area repaints.
        /// </summary>
        public void SetNewCurveValue(string curveID, DateTime xValue, double yValue)
        {
            if (this.m_contCurve.GetCurve(curveID) == null)
            {
                System.Diagnostics.Trace.WriteLine("SetNewCurveValue: " + curveID + " doesn't exist!");
                return;
            }

            if (this.m_editCurve != null && this.m_editPoints != null && this.m_editCurve.Id == curveID)
            {
                System.Diagnostics.Trace.WriteLine("Während dem Editieren werden keine Kurvenpunkte für die Kurven angenommen");
                return;
            }

            this.m_contCurve.GetCurve(curveID).AddDataPoint(xValue, yValue);
            this.m_lastTime = xValue;
            if (m_chartType == ChartType.Scope || m_chartType == ChartType.Static)
            {
                foreach (Ruler r in m_rulerList)
                    r.Position = r.Position;
                m_curveAreaControl.Invalidate();
            }
            SetVerhaeltnisAnzeige();
        }

        /// <summary>
        /// DateTime-y version of the overload above, with the same checks and refresh.
        /// </summary>
        public void SetNewCurveValue(string curveID, DateTime xValue, DateTime yValue)
        {
            if (this.m_contCurve.GetCurve(curveID) == null)
            {
                System.Diagnostics.Trace.WriteLine("SetNewCurveValue: " + curveID + " doesn't exist!");
                return;
            }

            if (this.m_editCurve != null && this.m_editPoints != null && this.m_editCurve.Id == curveID)
            {
                System.Diagnostics.Trace.WriteLine("While editing the curve, new curvepoints aren't accepted");
                return;
            }

            this.m_contCurve.GetCurve(curveID).AddDataPoint(xValue, yValue);
            this.m_lastTime = xValue;
            if (m_chartType == ChartType.Scope || m_chartType == ChartType.Static)
            {
                foreach (Ruler r in m_rulerList)
                    r.Position = r.Position;
                m_curveAreaControl.Invalidate();
            }
            SetVerhaeltnisAnzeige();
        }

        /// <summary>
        /// Point budget reported in DataRequired: one point per 4 pixels of curve-area width, so an
        /// 800-pixel area gives 200.
        /// </summary>
        public int MaxDataPoints
        {
            get
            {
                return this.CalculateMaxData();
            }
        }

        /// <summary>
        /// Gives the caller the curve container m_contCurve as a list.
        /// </summary>
        public List<CurveDiagramItem> GetAllCurves()
        {
            return m_contCurve;
        }


        /// <summary>
        /// Asks for new data described by the timer axis itself. Edit mode suppresses the request
        /// so the edited curve is not overwritten.
        /// </summary>
        private void Get_NewData()
        {
            if (this.m_editPoints != null)
            {
                return;
            }

            if (this.m_timerAxis != null && this.DataRequired != null && this.m_contCurve.Count > 0)
            {
                this.DataRequired.Invoke(this, new DataRequiredEventArgs(this.m_timerAxis, this.CalculateMaxData(), this.m_timerAxis.CurveIds));
            }
        }

        /// <summary>
        /// Asks for the explicit span from firstTime to m_lastTime on the timer axis. Unlike
        /// Get_NewData it is not blocked in edit mode; SaveCurve, axis linking and the double-click
        /// fit call it before using the data.
        /// </summary>
        private void OnDataRequired()
        {
            if (this.m_timerAxis != null && DataRequired != null && m_contCurve.Count > 0)
            {
                this.DataRequired.Invoke(this, new DataRequiredEventArgs(m_timerAxis.ID, firstTime, m_lastTime, this.CalculateMaxData(), m_timerAxis.CurveIds));
            }

        }

        /// <summary>
        /// Exports the selected curve as lines of the form x;y, after OnDataRequired lets the host
        /// supply the full span. DateTime x is written as short date, long time, a comma and the
        /// unpadded millisecond count, which ImportCurve reads back by splitting on that comma: 5
        /// ms is written as ,5 and read back as 5 ms. Pairs stop at the shorter list, and a curve
        /// whose x is neither DateTime nor double gives an empty file.
        /// </summary>
        private void SaveCurve()
        {
            if (this.m_editCurve == null)
            {
                return;
            }

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Comma Seperated Values|*.csv";
            dialog.Title = ResourceStrings.STRING_SAVE_CVS;
            if (dialog.ShowDialog() == DialogResult.OK)
            {

                List<string> curveIDs = new List<string>();
                curveIDs.Add(m_editCurve.Id);

                this.OnDataRequired();

                System.IO.StreamWriter file = new System.IO.StreamWriter(dialog.FileName, false);
                if (m_editCurve.XAxisType == typeof(DateTime))
                {




                    // Y is read as doubles in both branches. The machine's culture settings decide
                    // the date, time and number text.
                    List<DateTime> listX = m_editCurve.GetXDateTimeValues();
                    List<double> listY = m_editCurve.GetYDoubleValues();

                    for (int i = 0; i < listX.Count && i < listY.Count; i++)
                    {
                        file.Write(listX[i].ToShortDateString() + " " + listX[i].ToLongTimeString() + "," + listX[i].Millisecond);
                        file.Write(";");
                        file.Write(listY[i]);
                        file.Write(file.NewLine);
                    }
                }
                else if (m_editCurve.XAxisType == typeof(double))
                {


                    List<double> listX = m_editCurve.GetXDoubleValues();
                    List<double> listY = m_editCurve.GetYDoubleValues();

                    for (int i = 0; i < listX.Count && i < listY.Count; i++)
                    {
                        file.Write(listX[i]);
                        file.Write(";");
                        file.Write(listY[i]);
                        file.Write(file.NewLine);
                    }
                }

                file.Close();
            }

        }

        /// <summary>
        /// Imports a CSV file as a new curve named after the file. The first line decides the x and
        /// y types and creates matching axes; later lines are parsed with those types. Values that
        /// fail to parse are skipped, so the x and y lists can end up with different lengths. Any
        /// line that does not split into exactly two fields shows an error and stops the import.
        /// Curves whose values are all 0 and 1 may become bit curves, and the result is added and
        /// selected for editing.
        /// </summary>
        private void ImportCurve()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Comma Seperated Values|*.csv";
                dialog.Title = ResourceStrings.STRING_OPEN_CVS;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    using (System.IO.StreamReader myReader = new System.IO.StreamReader(dialog.FileName))
                    {
                        try
                        {
                            CurveDiagramItem newCurve = new CurveDiagramItem();
                            string line;
                            List<double> xValuesDouble = new List<double>();
                            List<DateTime> xValuesTime = new List<DateTime>();
                            List<double> yValuesDouble = new List<double>();
                            List<DateTime> yValuesTime = new List<DateTime>();
                            AxisControl currentAxisX = new AxisControl();
                            AxisControl currentAxisY = new AxisControl();

                            #region First Line
                            if ((line = myReader.ReadLine()) != null)
                            {
                                string[] temparray = line.Split(';');
                                // The name is the part of the last path segment before its first
                                // dot: dir\run.1.csv gives run. It is used for the curve ID and
                                // label, and with _x and _y appended for the axis IDs.
                                string[] name = dialog.FileName.Split('\\');
                                string fileName = name[name.Length - 1].Split('.')[0];

                                newCurve = new CurveDiagramItem(fileName, fileName, Color.Black);
                                newCurve.Tag = 0;
                                if (temparray.Length != 2)
                                {
                                    MessageBox.Show(ResourceStrings.ERROR_FILE_READIN);
                                    return;
                                }

                                double transform;
                                // x is tried as a number first, and otherwise as a date with
                                // optional milliseconds after a comma, matching what SaveCurve
                                // writes. If x parses as neither, no x axis is set on the curve.
                                if (double.TryParse(temparray[0], out transform))
                                {
                                    xValuesDouble.Add(transform);
                                    currentAxisX = new AxisControl(fileName + "_x", Positioning.Bottom, fileName);
                                    newCurve.SetXAxis(currentAxisX);
                                }
                                else
                                {
                                    string[] dates = temparray[0].Split(',');
                                    DateTime transformDate;

                                    if (DateTime.TryParse(dates[0], out transformDate))
                                    {
                                        double transformMS = 0;
                                        if (dates.Length == 2)
                                        {
                                            if (double.TryParse(dates[1], out transformMS))
                                                transformDate = transformDate.AddMilliseconds(transformMS);
                                        }

                                        xValuesTime.Add(transformDate);
                                        currentAxisX = new DateTimeAxisControl(fileName + "_x", Positioning.Bottom, fileName);
                                        newCurve.SetXAxis(currentAxisX);
                                    }
                                }
                                DateTime transformDate2;
                                // y is tried as a number, then as a date. The chosen type decides
                                // which lists the following lines fill.
                                if (double.TryParse(temparray[1], out transform))
                                {
                                    yValuesDouble.Add(transform);
                                    currentAxisY = new AxisControl(fileName + "_y", Positioning.Right, fileName);
                                    newCurve.SetYAxis(currentAxisY);
                                }
                                else if (DateTime.TryParse(temparray[1], out transformDate2))
                                {
                                    yValuesTime.Add(transformDate2);
                                    currentAxisY = new DateTimeAxisControl(fileName + "_y", Positioning.Right, fileName);
                                    newCurve.SetYAxis(currentAxisY);
                                }
                            }
                            #endregion

                            #region next lines
                            // Remaining lines: each value is parsed only with the type chosen on
                            // the first line.
                            while ((line = myReader.ReadLine()) != null)
                            {
                                string[] temparray = line.Split(';');
                                if (temparray.Length != 2)
                                {
                                    MessageBox.Show(ResourceStrings.ERROR_FILE_READIN);
                                    return;
                                }

                                try
                                {
                                    if (newCurve.XAxisType == typeof(double))
                                    {
                                        double transform;
                                        if (double.TryParse(temparray[0], out transform))
                                            xValuesDouble.Add(transform);
                                    }
                                    else if (newCurve.XAxisType == typeof(DateTime))
                                    {
                                        string[] dates = temparray[0].Split(',');
                                        DateTime transformDate;

                                        if (DateTime.TryParse(dates[0], out transformDate))
                                        {

                                            double transformMS = 0;
                                            if (dates.Length == 2)
                                            {
                                                if (double.TryParse(dates[1], out transformMS))
                                                    transformDate = transformDate.AddMilliseconds(transformMS);
                                            }

                                            xValuesTime.Add(transformDate);
                                        }
                                    }

                                    if (newCurve.YAxisType == typeof(double))
                                    {
                                        double transform;
                                        if (double.TryParse(temparray[1], out transform))
                                            yValuesDouble.Add(transform);
                                    }
                                    else if (newCurve.YAxisType == typeof(DateTime))
                                    {
                                        DateTime transformDate;
                                        if (DateTime.TryParse(temparray[1], out transformDate))
                                            yValuesTime.Add(transformDate);
                                    }
                                }
                                catch (ArgumentException)
                                {
                                }

                            }
                            #endregion

                            #region bit curve settings

                            // Bit detection. The loop stops at the first value other than 0 or 1,
                            // so reaching the end means every value is 0 or 1: {0, 1, 1, 0}
                            // reaches the end, while {0, 2} stops at index 1. An empty y list also
                            // reaches the end. Only then is the user asked.
                            if (newCurve.YAxisType == typeof(double))
                            {
                                int i = 0;
                                for (; i < yValuesDouble.Count; i++)
                                {
                                    if (yValuesDouble[i] != 0 && yValuesDouble[i] != 1)
                                    {
                                        break;
                                    }
                                }

                                if (i == yValuesDouble.Count && MessageBox.Show(ResourceStrings.QUESTION_BIT_AXIS, ResourceStrings.STRING_QUESTION, MessageBoxButtons.YesNo) == DialogResult.Yes)
                                {


                                    DigitalAxisControl axis = null;

                                    // An open digital axis is shared: its bit count grows by one
                                    // and the new curve takes the new highest bit, so an axis with
                                    // 3 bits becomes 4 and the curve gets bit 3. Without an open
                                    // one, a new 1-bit digital axis is made with the ID and
                                    // position of the y axis.
                                    foreach (AxisControl single in m_contAxis)
                                    {
                                        if (single is DigitalAxisControl && (single as DigitalAxisControl).IsOpen)
                                        {
                                            axis = single as DigitalAxisControl;
                                            axis.Bits++;
                                            break;
                                        }
                                    }

                                    if (axis == null)
                                    {

                                        axis = new DigitalAxisControl(currentAxisY.ID, currentAxisY.Position, "", true, "", Extension.Medium, 1, newCurve.Label);
                                        axis.IsOpen = true;
                                    }

                                    // The plain curve is replaced by a digital curve with the same
                                    // ID, label and color. It keeps the x axis and names its bit
                                    // after the curve label.
                                    DigitalCurveDiagramItem newDiaCurve = new DigitalCurveDiagramItem(newCurve.Id, newCurve.Label, newCurve.Color, ValueItemType.Data, newCurve.Emphasis, PointStyle.Plus, "");

                                    newDiaCurve.SetXAxis(newCurve.XAxis);
                                    currentAxisY = axis;
                                    axis.setBitLabels(newCurve.Label, axis.Bits - 1);
                                    newDiaCurve.SetYAxis(currentAxisY);
                                    newDiaCurve.Bit = axis.Bits - 1;

                                    newCurve = newDiaCurve;




                                }
                            }
                            #endregion

                            // With no curves yet, the imported curve uses the existing central
                            // vertical axis and main x axis when their types match, instead of its
                            // own new axes. GetCentralVerticalAxis is indexed at 0, so at least
                            // one such axis is expected.
                            if (m_contCurve.Count == 0)
                            {
                                if (m_contAxis.GetCentralVerticalAxis()[0].GetType() == currentAxisY.GetType())
                                    currentAxisY = m_contAxis.GetCentralVerticalAxis()[0];
                                if (m_contAxis.GetMainXAxis().GetType() == currentAxisX.GetType())
                                    currentAxisX = m_contAxis.GetMainXAxis();
                            }

                            // Numeric x: data and the y range are only set for numeric y. The x
                            // range is taken from the curve, and the first and last x values feed
                            // m_firstValue and m_lastValue.
                            if (newCurve.XAxisType == typeof(double))
                            {
                                if (newCurve.YAxisType == typeof(double))
                                {
                                    newCurve.UpdateCurveData(xValuesDouble.ToArray(), yValuesDouble.ToArray(), yValuesDouble.ToArray(), 0);
                                    currentAxisY.MinValue = newCurve.FindYMin();
                                    currentAxisY.MaxValue = newCurve.FindYMax();
                                }

                                currentAxisX.MinValue = newCurve.FindXMin();
                                currentAxisX.MaxValue = newCurve.FindXMax();

                                m_firstValue = Math.Min(xValuesDouble.ToArray()[0], m_firstValue);
                                m_lastValue = Math.Max(xValuesDouble.ToArray()[xValuesDouble.ToArray().Length - 1], m_lastValue);
                            }
                            else if (newCurve.XAxisType == typeof(DateTime))
                            {
                                // DateTime x: data is pushed for double or bool y. The curve
                                // reports its x extremes as numbers, which are turned back into
                                // DateTime as tick counts.
                                if (newCurve.YAxisType == typeof(double) || newCurve.YAxisType == typeof(bool))
                                {
                                    newCurve.UpdateCurveData(xValuesTime.ToArray(), yValuesDouble.ToArray(), yValuesDouble.ToArray(), 0);
                                    currentAxisY.MinValue = newCurve.FindYMin();
                                    currentAxisY.MaxValue = newCurve.FindYMax();

                                }
                                (currentAxisX as DateTimeAxisControl).MinValue = new DateTime(Convert.ToInt64((newCurve.FindXMin())));
                                (currentAxisX as DateTimeAxisControl).MaxValue = new DateTime(Convert.ToInt64(newCurve.FindXMax()));
                            }


                            // AddAxis keeps the diagram size. AddCurve then resolves both axes by
                            // ID, so a reused main axis is found under its existing ID.
                            AddAxis(currentAxisX, true);
                            AddAxis(currentAxisY, true);
                            AddCurve(newCurve, currentAxisX, currentAxisY);

                            // The imported curve becomes the edit curve. Its tree node is found by
                            // ID across all levels and selected, and the selection handler is run
                            // with it to update buttons and panels. CalculateCurve then builds the
                            // drawing data.
                            m_editCurve = newCurve;

                            this.m_curveManager.SelectedNode = m_curveManager.Nodes.Find(m_editCurve.Id, true)[0];
                            CurveManager_SelectedIndexChanged(m_curveManager, new TreeViewEventArgs(m_curveManager.Nodes.Find(m_editCurve.Id, true)[0]));
                            newCurve.CalculateCurve();
                            this.m_curveAreaControl.Invalidate();
                        }
                        catch (ArgumentException difException)
                        {
                            System.Diagnostics.Trace.WriteLine(difException);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the curve ID on both axes, which is how axis size and view changes find the
        /// curves to recalculate. The first DateTime x axis becomes the timer axis unless the chart
        /// is Static. A non-DateTime x axis that arrives before any timer axis forces Static
        /// directly, bypassing the setter and its UI updates. The curve then goes into the
        /// container, the curve manager tree and the legend size.
        /// </summary>
        private void AddCurveToContainer(CurveDiagramItem curve, AxisControl xAxis, AxisControl yAxis)
        {

            xAxis.CurveIds.Add(curve.Id);
            yAxis.CurveIds.Add(curve.Id);

            if (m_chartType != ChartType.Static && xAxis.GetType() == typeof(DateTimeAxisControl) && m_timerAxis == null)
            {
                this.AddTimerAxis((DateTimeAxisControl)xAxis);
            }
            else if (m_chartType != ChartType.Static && xAxis.GetType() != typeof(DateTimeAxisControl) && m_timerAxis == null)
                this.m_chartType = ChartType.Static;

            this.m_contCurve.AddCurve(curve, xAxis, yAxis);
            // tree struct for curvemanagement
            if (m_curveManager != null)
            {
                // One top-level node per y axis, keyed by axis ID and shared by all curves on that
                // axis; a new node uses the blank image at index 0.
                TriStateTreeNode y;
                // Knoten für y-Achse erstellen oder hinzufügen
                if (m_curveManager.Nodes.ContainsKey(yAxis.ID))
                {
                    y = m_curveManager.Nodes.Find(yAxis.ID, false)[0] as TriStateTreeNode;
                }
                else
                {
                    y = new TriStateTreeNode(yAxis.Label, false);
                    y.ToolTipText = yAxis.Help;
                    y.Name = yAxis.ID;
                    y.CheckState = CheckState.Checked;
                    y.ImageIndex = 0;
                    m_curveManager.Nodes.Add(y);
                }

                // Knoten für Kurve anlegen
                TriStateTreeNode x = new TriStateTreeNode(curve.Label, true);

                x.ToolTipText = curve.Help;
                x.CheckState = CheckState.Checked;
                // Each curve appends its marker image, so its node points at the last image in the
                // list.
                m_curveManager.ImageList.Images.Add(curve.MarkerImage);
                x.ImageIndex = m_curveManager.ImageList.Images.Count - 1;
                x.SelectedImageIndex = m_curveManager.ImageList.Images.Count - 1;
                x.Tag = curve;
                x.Name = curve.Id;


                // Kurve hinzufügen
                if (curve.Id.Contains("#"))
                {
                    string[] temp = curve.Id.Split('#');
                    if (y.Nodes.ContainsKey(temp[0]))
                    {
                        y.Nodes.Find(temp[0], true)[0].Nodes.Add(x);
                    }
                    else
                    {
                        TriStateTreeNode b = new TriStateTreeNode(temp[0], true);
                        b.CheckState = System.Windows.Forms.CheckState.Checked;
                        b.Name = temp[0];
                        y.Nodes.Add(b);
                        b.Nodes.Add(x);

                    }
                }
                else
                {
                    y.Nodes.Add(x);
                }



                // Vergrößerung der Treeview
                int height = this.m_curveManager.Nodes.Count * this.m_curveManager.ItemHeight;
                int width = Math.Max(this.m_curveManager.Width, TextRenderer.MeasureText(curve.Label, this.Font).Width + 100);

                this.m_curveManager.Size = new Size(width, height);

                using (Bitmap colorSymbol = new Bitmap(this.m_curveManagerButton.Width, this.m_curveManagerButton.Height))
                {
                    using (Graphics g = Graphics.FromImage(colorSymbol))
                    {

                        g.FillRectangle(Brushes.White, new Rectangle(1, 2, colorSymbol.Width - 13, colorSymbol.Height - 3));
                        g.DrawRectangle(Pens.White, new Rectangle(0, 1, colorSymbol.Width - 1, colorSymbol.Height - 2));
                    }
                }
            }

            // The legend size depends on the number and labels of analog curves, so it is
            // recomputed after each add.
            SetLegend();
        }

        #region Layout-Anpassung

        /// <summary>
        /// Makes the axis the timer axis and applies the requested mode. The mode is set twice: the
        /// first call runs before Strip, Scope and Sweep are in the combo box, so it cannot select
        /// them there; the second runs after they are added and syncs the selection. Sweep also
        /// starts its split at the current time. The combo box exists only when the toolbar was
        /// built.
        /// </summary>
        private void AddTimerAxis(DateTimeAxisControl chartTimeAxis)
        {

            m_timerAxis = chartTimeAxis;
            this.ChartType = m_userChartType;
            m_timerAxis.ChartType = m_chartType;
            chartTimeAxis.AxisViewChanged += new AxisControl.AxisViewChangedEventHandler(this.CurveDiagramControl_TimerAxisViewChanged);
            if (m_chartType == ChartType.Sweep)
            {
                this.m_timerAxis.SplitTime = DateTime.UtcNow.ToLocalTime();
            }

            m_chartModeChooser.ComboBox.Items.Add(ChartType.Strip);
            m_chartModeChooser.ComboBox.Items.Add(ChartType.Scope);
            m_chartModeChooser.ComboBox.Items.Add(ChartType.Sweep);

            this.ChartType = m_userChartType;




        }

        /// <summary>
        /// Integer division drops the remainder, so a 403-pixel area gives 100.
        /// </summary>
        private int CalculateMaxData()
        {
            return m_curveAreaControl.Width / 4;
        }

        /// <summary>
        /// Links the following axis to the leading one for the link dialog; axes of different types
        /// are ignored. Each axis starts at its own first data value, and both get the leading
        /// axis' range. For numeric axes, leading data from 10 with range 50 shows 10 to 60, and
        /// following data from 100 shows 100 to 150. DateTime links switch to Static and store the
        /// start offset between the two axes as MoveTimerDifference.
        /// </summary>
        private void Delegate_Link_Axes(object sender, AxisControl leadingAxis, AxisControl followingAxis)
        {
            if (leadingAxis.GetType() != followingAxis.GetType())
                return;

            this.OnDataRequired();

            if (leadingAxis.GetType() == typeof(DateTimeAxisControl))
            {
                this.ChartType = ChartType.Static;
                (leadingAxis as DateTimeAxisControl).SetMinValue(m_contCurve.FindMin(leadingAxis.ID));
                (leadingAxis as DateTimeAxisControl).MaxValue = (leadingAxis as DateTimeAxisControl).MinValue + (leadingAxis as DateTimeAxisControl).AxisRange;

                (followingAxis as DateTimeAxisControl).SetMinValue(m_contCurve.FindMin(followingAxis.ID));
                (followingAxis as DateTimeAxisControl).MaxValue = (followingAxis as DateTimeAxisControl).MinValue + (leadingAxis as DateTimeAxisControl).AxisRange;

                (followingAxis as DateTimeAxisControl).MoveTimerDifference = (followingAxis as DateTimeAxisControl).MinValue - (leadingAxis as DateTimeAxisControl).MinValue;

            }

            else
            {
                leadingAxis.MinValue = m_contCurve.FindMin(leadingAxis.ID);
                leadingAxis.MaxValue = leadingAxis.MinValue + leadingAxis.AxisRange;

                followingAxis.MinValue = m_contCurve.FindMin(followingAxis.ID);
                followingAxis.MaxValue = followingAxis.MinValue + leadingAxis.AxisRange;
            }

            leadingAxis.LinkedAxis = followingAxis;
        }

        /// <summary>
        /// Feeds the relation bars in curve-area pixels. The visible span is the area itself, and
        /// the total span is the union of that with the data's pixel extent. With height 300 and
        /// data from pixel -40 to 280, the vertical bar shows 0..300 visible out of -40..300.
        /// Returns early until both bars exist.
        /// </summary>
        internal void SetVerhaeltnisAnzeige()
        {
            if (m_verhaeltnis_horizontal == null || m_verhaeltnis_vertical == null) return;
            m_verhaeltnis_vertical.MinVisible = 0;
            m_verhaeltnis_vertical.MaxVisible = m_curveAreaControl.Height;
            m_verhaeltnis_vertical.MinValue = Math.Min(0.0d, m_contCurve.FindYPixelMin());
            m_verhaeltnis_vertical.MaxValue = Math.Max(m_verhaeltnis_vertical.MaxVisible, m_contCurve.FindYPixelMax());

            m_verhaeltnis_horizontal.MinVisible = 0;
            m_verhaeltnis_horizontal.MaxVisible = m_curveAreaControl.Width;
            if (m_timerAxis != null)
            {
                // Timer axis positions include its legend buffer, so the buffer is subtracted to
                // get curve-area pixels. firstTime is set to the current time the first time this
                // finds it at its default value.
                m_verhaeltnis_horizontal.MinValue = Math.Min(0f, m_timerAxis.GetPositionAtValue(this.firstTime) - m_timerAxis.LegendBuffer);
                m_verhaeltnis_horizontal.MaxValue = Math.Max(m_verhaeltnis_horizontal.MaxVisible, m_timerAxis.GetPositionAtValue(this.m_lastTime) - m_timerAxis.LegendBuffer);
                if (firstTime == new DateTime())
                {
                    this.firstTime = DateTime.UtcNow.ToLocalTime();
                }
            }
            else
            {
                // Without a timer axis, the left end is the smallest data start over all
                // horizontal axes and is never above 0. NaN from axes without data falls back to
                // 0.
                m_verhaeltnis_horizontal.MinValue = 0.0d;
                foreach (AxisControl single in this.m_contAxis.ListHorizontalAxis)
                {
                    m_verhaeltnis_horizontal.MinValue = Math.Min(m_verhaeltnis_horizontal.MinValue, single.GetPositionAtValue(this.m_contCurve.FindMin(single.ID)) - single.LegendBuffer);
                }
                if (double.IsNaN(m_verhaeltnis_horizontal.MinValue))
                {
                    m_verhaeltnis_horizontal.MinValue = 0.0d;
                }
                // The right end is only measured after numeric x data has arrived; until then it
                // equals the visible width.
                if (!double.IsNegativeInfinity(m_lastValue))
                {
                    m_verhaeltnis_horizontal.MaxValue = m_verhaeltnis_horizontal.MaxVisible;
                    foreach (AxisControl single in this.m_contAxis.ListHorizontalAxis)
                    {
                        m_verhaeltnis_horizontal.MaxValue = Math.Max(m_verhaeltnis_horizontal.MaxValue, single.GetPositionAtValue(this.m_contCurve.FindMax(single.ID)) - single.LegendBuffer);
                    }

                    System.Diagnostics.Trace.WriteLine("MaxValue: " + m_verhaeltnis_horizontal.MaxValue);
                    System.Diagnostics.Trace.WriteLine("MaxVisible: " + m_verhaeltnis_horizontal.MaxVisible);
                    System.Diagnostics.Trace.WriteLine("Width der Fläche: " + m_curveAreaControl.Width);
                    System.Diagnostics.Trace.WriteLine("-----------------------------------------------------");
                }
                else
                {
                    m_verhaeltnis_horizontal.MaxValue = m_verhaeltnis_horizontal.MaxVisible;
                }
            }

            m_verhaeltnis_vertical.Invalidate();
            m_verhaeltnis_horizontal.Invalidate();
        }

        /// <summary>
        /// Converts the pixel span chosen on the vertical bar into values for every vertical axis.
        /// The legend buffer is added because axis positions are offset by it relative to the curve
        /// area.
        /// </summary>
        internal void setVerticalAxisfromVerhaeltnisEvent(float minVisible, float maxVisible)
        {
            foreach (AxisControl axis in this.m_contAxis.ListVerticalAxis)
            {
                axis.SetMinMaxValue(axis.GetValueAtPosition(minVisible + axis.LegendBuffer), axis.GetValueAtPosition(maxVisible + axis.LegendBuffer));
            }
        }

        /// <summary>
        /// Horizontal version of the method above. After moving the axes it requests data for the
        /// new span.
        /// </summary>
        internal void setHorizontalAxisfromVerhaeltnisEvent(float minVisible, float maxVisible)
        {
            foreach (AxisControl axis in this.m_contAxis.ListHorizontalAxis)
            {
                axis.SetMinMaxValue(axis.GetValueAtPosition(minVisible + axis.LegendBuffer), axis.GetValueAtPosition(maxVisible + axis.LegendBuffer));
            }
            this.Get_NewData();
        }

        /// <summary>
        /// Rebuilds the view only when the axis container reports that layout is enabled. The view
        /// area is taken out of its parent before SetLayoutOfViewArea replaces it, then re-added
        /// with the control resized to fit. The edit variant gives the split container the view
        /// size plus 250 pixels for the edit panel. Both variants place the content below the title
        /// and the toolbar.
        /// </summary>
        private void SetLayout()
        {

            if (m_contAxis.Layout)
            {
                if (m_hasEditComponent)
                {
                    this.SuspendLayout();
                    m_splitControlPanel.SuspendLayout();

                    // remove m_curveDiagramViewArea from controls hierachie before resizing it
                    this.m_splitControlPanel.Panel1.Controls.Remove(m_CurveDiagramViewArea);



                    m_splitControlPanel.Panel2.SizeChanged += SplitControlPanel_SplitterMoved;


                    this.Controls.Remove(m_CurveDiagramViewArea);

                    // set layout
                    this.SetLayoutOfViewArea();


                    // adjust size
                    m_splitControlPanel.Panel1MinSize = m_CurveDiagramViewArea.Width;
                    // Minimum and client size are the view area plus a 250-pixel edit panel, so a
                    // 600x400 view gives 850x400.
                    m_splitControlPanel.MinimumSize = m_CurveDiagramViewArea.Size + new Size(250, 0);
                    m_splitControlPanel.ClientSize = m_CurveDiagramViewArea.Size + new Size(250, 0);



                    // The splitter is moved to 100 and then to the view width, so the first panel
                    // ends exactly at the view area.
                    m_splitControlPanel.SplitterDistance = 100;
                    m_splitControlPanel.SplitterDistance = m_CurveDiagramViewArea.Width;
                    m_splitControlPanel.SplitterMoved += SplitControlPanel_SplitterMoved;


                    // add m_curveDiagramViewArea to controls hierachie
                    this.m_splitControlPanel.Panel1.Controls.Add(m_CurveDiagramViewArea);
                    this.ClientSize = m_splitControlPanel.Size + new Size(0, TitelLabel.Height + m_toolBar.Height);
                    m_splitControlPanel.Location = new Point(0, TitelLabel.Height + m_toolBar.Height);
                    m_splitControlPanel.ResumeLayout(false);
                    this.ResumeLayout(false);
                }
                else
                {
                    this.SuspendLayout();
                    this.Controls.Remove(m_CurveDiagramViewArea);

                    // set layout
                    this.SetLayoutOfViewArea();

                    // adjust size
                    this.MinimumSize = m_CurveDiagramViewArea.Size + new Size(0, TitelLabel.Height + m_toolBar.Height);
                    // The control's minimum and client size become the view area plus the title
                    // and toolbar heights, so it cannot shrink below the axis layout.
                    this.ClientSize = m_CurveDiagramViewArea.Size + new Size(0, TitelLabel.Height + m_toolBar.Height);

                    // adjust location
                    m_CurveDiagramViewArea.Location = new Point(0, TitelLabel.Height + m_toolBar.Height);

                    this.Controls.Add(m_CurveDiagramViewArea);
                    this.ResumeLayout(false);
                }
            }
        }

        /// <summary>
        /// Builds a new panel and places all axes, the curve area and both relation bars on it.
        /// Left columns come first, the curve area to their right, the vertical bar on its right
        /// edge, then the right axes, and the bottom axes below the horizontal bar. The caller
        /// re-adds the new panel. At least one vertical and one horizontal axis must exist, since
        /// the first of each is indexed.
        /// </summary>
        private void SetLayoutOfViewArea()
        {
            int left = 0, bottom = 0;
            if (this.m_CurveDiagramViewArea != null)
            {
                m_CurveDiagramViewArea = null;
            }

            // add new Controls
            Panel viewArea = new Panel();
            viewArea.SuspendLayout();

            #region calculate Layout
            // Width estimate from the first axis of each column. With no left axes the main x
            // axis' legend buffer stands in, and with no right axes half of it minus 10. These
            // sums only size the panel.
            foreach (List<AxisControl> single in m_contAxis.ListLeftAxis)
            {
                left += single[0].Width;
            }
            if (m_contAxis.ListLeftAxis.Count == 0)
            {
                left += m_contAxis.GetMainXAxis().LegendBuffer;
            }

            foreach (List<AxisControl> single in m_contAxis.ListRightAxis)
            {
                left += single[0].Width;
            }
            if (m_contAxis.ListRightAxis.Count == 0)
            {
                left += m_contAxis.GetMainXAxis().LegendBuffer / 2 - 10;
            }

            foreach (AxisControl single in m_contAxis.ListHorizontalAxis)
            {
                bottom += single.Height;
            }

            viewArea.Controls.Add(m_verhaeltnis_horizontal);
            viewArea.Controls.Add(m_verhaeltnis_vertical);



            float legendWidth = 0;
            DateTime timeNow = DateTime.UtcNow.ToLocalTime();
            // Sample text of two full timestamps, matching the legend readout. It is added to each
            // analog label to find the width the legend needs; digital curves are not measured.
            string strTmp = string.Format("{0:G}", timeNow) + ",   " + timeNow.Millisecond.ToString("0") + " : " + string.Format("{0:G}", timeNow) + ",   " + timeNow.Millisecond.ToString("0");
            foreach (CurveDiagramItem curve in m_contCurve)
            {
                if (!(curve is DigitalCurveDiagramItem))
                    legendWidth = Math.Max(TextRenderer.MeasureText(curve.Label + strTmp, this.Font).Width, legendWidth);
            }


            int height;

            if (m_contAxis.ListLeftAxis.Count > 0)
            {
                // The curve area height is the first left column's height minus a legend buffer at
                // top and bottom, assuming equal axis heights: two axes of 200 pixels with buffer
                // 15 give 370. Without left axes the first right column is used.
                height = m_contAxis.ListLeftAxis[0][0].Height * m_contAxis.ListLeftAxis[0].Count - m_contAxis.ListLeftAxis[0][0].LegendBuffer * 2;

            }
            else
            {
                height = m_contAxis.ListRightAxis[0][0].Height * m_contAxis.ListRightAxis[0].Count - m_contAxis.ListRightAxis[0][0].LegendBuffer * 2;
            }


            // The width is the first horizontal axis minus its buffer on both sides, or the legend
            // width if larger; an axis of 600 with buffer 20 gives 560.
            m_curveAreaControl.Size = new Size((int)Math.Max(legendWidth, (m_contAxis.ListHorizontalAxis[0].Size.Width - 2 * m_contAxis.ListHorizontalAxis[0].LegendBuffer)), height);


            m_verhaeltnis_horizontal.Height = 10;
            m_verhaeltnis_horizontal.Width = m_curveAreaControl.Width;

            m_verhaeltnis_vertical.Height = m_curveAreaControl.Height;
            m_verhaeltnis_vertical.Width = 10;


            viewArea.ClientSize = new Size(left + m_curveAreaControl.Width + m_verhaeltnis_vertical.Width, bottom + m_curveAreaControl.Height + m_verhaeltnis_horizontal.Height);
            viewArea.Controls.Add(m_curveAreaControl);
            m_curveAreaControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            #endregion

            #region Layout setting
            int actLeft = 0, actTop = 0;
            // Left columns are placed from the last list entry to the first, so the first entry
            // ends next to the curve area. Axes in one column stack downwards, and each column
            // moves x on by the width of its first axis.
            for (int i = m_contAxis.ListLeftAxis.Count - 1; i > -1; i--)
            {
                for (int j = 0; j < m_contAxis.ListLeftAxis[i].Count; j++)
                {
                    m_contAxis.ListLeftAxis[i][j].Location = new Point(actLeft, actTop);
                    m_contAxis.ListLeftAxis[i][j].Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                    viewArea.Controls.Add(m_contAxis.ListLeftAxis[i][j]);
                    actTop += m_contAxis.ListLeftAxis[i][j].Height;
                }
                actTop = 0;
                actLeft += m_contAxis.ListLeftAxis[i][0].Width;
            }

            // The curve area starts after the left columns and is moved down by the first vertical
            // axis' buffer, so that curve-area pixels plus the buffer equal axis positions, as the
            // conversions elsewhere assume. The bars overlap its right and bottom edges by one
            // pixel.
            m_curveAreaControl.Location = new Point(actLeft, m_contAxis.ListVerticalAxis[0].LegendBuffer);
            m_verhaeltnis_horizontal.Location = new Point(m_curveAreaControl.Left, m_curveAreaControl.Bottom - 1);
            m_verhaeltnis_vertical.Location = new Point(m_curveAreaControl.Right - 1, m_curveAreaControl.Top);

            actLeft = m_verhaeltnis_vertical.Right;

            m_verhaeltnis_horizontal.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_verhaeltnis_vertical.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;



            // Right axes all start at the top and follow each other to the right of the vertical
            // bar.
            foreach (List<AxisControl> single in m_contAxis.ListRightAxis)
            {
                for (int j = 0; j < single.Count; j++)
                {
                    single[j].Location = new Point(actLeft, 0);
                    viewArea.Controls.Add(single[j]);
                    actLeft += single[j].Width;
                    single[j].Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
                }
            }



            // Called here because it needs the final curve-area size.
            this.SetVerhaeltnisAnzeige();

            actTop = m_verhaeltnis_horizontal.Bottom;
            foreach (List<AxisControl> single in m_contAxis.ListBottomAxis)
            {
                for (int j = 0; j < single.Count; j++)
                {
                    // Bottom axes span the curve area plus a buffer on each side and start one
                    // buffer to its left, so their scale matches the curve area. They stack below
                    // the horizontal bar.
                    single[j].Width = m_curveAreaControl.Width + 2 * single[j].LegendBuffer;
                    viewArea.Controls.Add(single[j]);
                    single[j].Location = new Point(m_curveAreaControl.Location.X - single[j].LegendBuffer, actTop);
                    single[j].Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    actTop += single[j].Height;
                }

            }

            // The new panel becomes the view area and accepts axis drags, which the DragOver and
            // DragDrop handlers process.
            this.m_CurveDiagramViewArea = viewArea;
            viewArea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            viewArea.ResumeLayout(false);
            #endregion

            // drag and drop axis
            viewArea.AllowDrop = true;
            viewArea.DragOver += this.CurveDiagramControl_DragOver;
            viewArea.DragDrop += this.CurveDiagramControl_DragDrop;
        }

        #endregion

        #region Legend

        /// <summary>
        /// Sizes the legend box at (7, 7). The width is the widest analog label plus the timestamp
        /// sample and 10 pixels, capped at the curve-area width. The height is 1.3 font heights per
        /// analog curve plus 5, the same row step that Paint uses; three curves with a 13-pixel
        /// font give 55.
        /// </summary>
        private void SetLegend()
        {
            int tempWidth = 0;
            int curves = 0;
            DateTime timeNow = DateTime.UtcNow.ToLocalTime();
            string strTmp = string.Format("{0:G}", timeNow) + ",   " + timeNow.Millisecond.ToString("0") + " : " + string.Format("{0:G}", timeNow) + ",   " + timeNow.Millisecond.ToString("0");

            foreach (CurveDiagramItem single in m_contCurve)
            {
                if (!(single is DigitalCurveDiagramItem))
                {
                    tempWidth = Math.Max(TextRenderer.MeasureText(single.Label + strTmp, this.Font).Width + 10, tempWidth);
                    curves++;
                }
            }

            m_LegendRectangle = new Rectangle(7, 7, Math.Min(m_curveAreaControl.Width, tempWidth), (int)((curves * this.Font.Height * 1.3f) + 5));
        }

        #endregion

        #region Events

        /// <summary>
        /// Creates the double-buffered curve area, its tooltip and both relation bars, and wires
        /// their events. It runs first in InitializeComponent, before the containers exist, so its
        /// handlers depend on events arriving only after construction.
        /// </summary>
        private void CurveAreaControl_Init()
        {
            m_curveAreaControl = new CurveAreaControl();
            m_curveAreaControl.AccessibleRole = AccessibleRole.Client;
            m_curveAreaControl.AccessibleName = "CurveAreaControl";
            m_curveAreaControl.SetDoubleBuffered();
            m_curveAreaControl.BackColor = Color.White;
            m_curveAreaControl.ForeColor = Color.Black;
            m_CurveAreaToolTip.SetToolTip(m_curveAreaControl);
            m_CurveAreaToolTip.ToolTipInfoRequest += this.CurveAreaToolTip_ToolTipInfoRequest;
            m_curveAreaControl.AccessibleDescription = "Area where the curves are drawn";

            m_verhaeltnis_horizontal = new HRelationBar();
            m_verhaeltnis_horizontal.RelationBarMovedEvent += this.setHorizontalAxisfromVerhaeltnisEvent;
            m_verhaeltnis_horizontal.SizeChanged += this.EH_verhaeltnis_horizontal_SizeChanged;

            m_verhaeltnis_vertical = new VRelationBar();
            m_verhaeltnis_vertical.RelationBarMovedEvent += this.setVerticalAxisfromVerhaeltnisEvent;
            // Ruft EH_verhaeltnis_vertical_SizeChanged beim Verändern der Größe der VerhaeltnisAnzeige auf
            m_verhaeltnis_vertical.SizeChanged += this.EH_verhaeltnis_vertical_SizeChanged;


            // addEventHandler
            m_curveAreaControl.KeyDown += this.EH_CurveAreaControl_KeyDown;
            m_curveAreaControl.KeyUp += this.EH_CurveAreaControl_KeyUp;
            m_curveAreaControl.MouseWheel += this.EH_CurveAreaControl_MouseWheel;
            m_curveAreaControl.Paint += this.EH_CurveAreaControl_Paint;
            m_curveAreaControl.BackColorChanged += this.EH_CurveAreaControl_BackColorChanged;
            m_curveAreaControl.MouseDown += this.EH_CurveAreaControl_MouseDown;
            m_curveAreaControl.MouseMove += this.EH_CurveAreaControl_MouseMove;
            m_curveAreaControl.MouseUp += this.EH_CurveAreaControl_MouseUp;
            m_curveAreaControl.MouseDoubleClick += this.EH_CurveAreaControl_MouseDoubleClick;
        }

        /// <summary>
        /// Refreshes the bar ranges when the vertical bar is resized.
        /// </summary>
        private void EH_verhaeltnis_vertical_SizeChanged(object sender, EventArgs e)
        {
            this.SetVerhaeltnisAnzeige();
        }

        /// <summary>
        /// Finds the first curve with a value under the pointer's x whose y lies within 6 pixels of
        /// the pointer. An infinite y counts as a hit at any height. That curve's label and help
        /// become the tooltip text. The value list is reused and cleared per curve, and with no hit
        /// the text is emptied.
        /// </summary>
        internal void CurveAreaToolTip_ToolTipInfoRequest(object sender, ExtendedToolTip.ToolTipInfoEventArgs e)
        {
            bool foundCurve = false;
            List<CurveValue> curveValues = new List<CurveValue>();

            foreach (CurveDiagramItem curve in m_contCurve)
            {

                if (curve.CurveValueAt_X(e.X, ref curveValues))
                {
                    for (int i = 0; i < curveValues.Count; i++)
                    {
                        if (float.IsInfinity(curveValues[i].Location.Y) ||
                            Math.Abs(curveValues[i].Location.Y - e.Y) < 6)
                        {
                            m_CurveAreaToolTip.Text = curve.Label;
                            m_CurveAreaToolTip.CascadingText = curve.Help;
                            foundCurve = true;
                            break;
                        }
                    }
                    curveValues.Clear();
                }
                if (foundCurve)
                    break;
            }

            if (!foundCurve)
            {
                m_CurveAreaToolTip.Text = "";
            }
        }

        /// <summary>
        /// EventHandler für SizeChanged Event
        /// Setzt die Verhältnisanzeige neu
        /// </summary>
        protected void EH_verhaeltnis_horizontal_SizeChanged(object sender, EventArgs e)
        {
            this.SetVerhaeltnisAnzeige();
        }

        /// <summary>
        /// Event wird aufgerufen, wenn eine bestimmte Taste in der CurveAreaControl gedrückt wird, setzt AltPressed oder StrgPressed
        /// </summary>
        internal void EH_CurveAreaControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Key codes are matched by value, and each sets one flag. Only the mouse handlers read
            // the flags, so pressing a key alone changes nothing on screen.
            switch (e.KeyValue)
            {
                case 17:
                    this.m_keyStrgPressed = true;
                    break;
                case 18:
                    this.m_keyAltPressed = true;
                    break;
                case 32:
                    this.m_keySpacePressed = true;
                    break;
                case 16:
                    this.m_keyShiftPressed = true;
                    break;
                case 86:
                    if (this.m_keyStrgPressed)
                    {
                        string date = Clipboard.GetText();
                    }
                    break;
                case 46:
                default:
                    break;

            }
        }

        internal void EH_CurveAreaControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                case 17:
                    this.m_keyStrgPressed = false;
                    break;
                case 18:
                    this.m_keyAltPressed = false;
                    break;
                case 16:
                    this.m_keyShiftPressed = false;
                    break;
                case 32:
                    this.m_keySpacePressed = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Wheel up zooms in and wheel down zooms out. The test requires Alt alone: with Alt the
        /// horizontal axes zoom, and with any other modifier combination the vertical ones do.
        /// </summary>
        internal void EH_CurveAreaControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (Keys.Alt == ModifierKeys)
            {
                if (e.Delta > 0)
                {
                    foreach (AxisControl axis in this.m_contAxis.ListHorizontalAxis)
                    {
                        axis.ZoomIn();
                    }
                }
                else
                {
                    foreach (AxisControl axis in this.m_contAxis.ListHorizontalAxis)
                    {
                        axis.ZoomOut();
                    }
                }
            }
            else
            {
                if (e.Delta > 0)
                {
                    foreach (AxisControl axis in this.m_contAxis.ListVerticalAxis)
                    {
                        axis.ZoomIn();
                    }
                }
                else
                {
                    foreach (AxisControl axis in this.m_contAxis.ListVerticalAxis)
                    {
                        axis.ZoomOut();
                    }
                }
            }
        }

        /// <summary>
        /// Finishes the drag. A pending zoom box is applied and fresh data requested; ruler
        /// dragging stops, and zoom is allowed again except in Sweep; the selection box is cleared.
        /// Outside edit mode, the selection case returns before the mode reset. Afterwards all
        /// rulers refresh their readouts and the curve area repaints.
        /// </summary>
        internal void EH_CurveAreaControl_MouseUp(object sender, MouseEventArgs e)
        {
            switch (this.m_curveAreaDragMode)
            {
                case CurveAreaDragMode.ZoomboxDragging:
                    {
                        if (this.m_zoom.IsZoomIn || this.m_zoom.IsZoomOut)
                        {
                            this.m_zoom.SetZoomEnd(new PointF(e.X, e.Y));
                            this.Get_NewData();
                        }
                        break;
                    }
                case CurveAreaDragMode.RulerDragging:
                    {
                        if (m_rulersEnabled == true)
                        {
                            foreach (Ruler r in m_rulerList)
                            {
                                r.RulerMove = false;
                            }
                            if (this.ChartType != ChartType.Sweep)
                                this.m_zoom.ZoomAllowed = true;
                        }
                        break;
                    }
                case CurveAreaDragMode.SelectionboxDragging:
                    if (this.m_editPoints == null)
                    {
                        return;
                    }
                    m_editSelectPointsRectangle = Rectangle.Empty;
                    break;
            }
            this.m_curveAreaDragMode = CurveAreaDragMode.Empty;

            // Rulers mit LastPointString aktuallisieren.
            foreach (Ruler r in m_rulerList)
                r.Position = r.Position;

            this.m_curveAreaControl.Invalidate();
        }

        /// <summary>
        /// Fits the axes to the data; Strg with Space is ignored because those clicks zoom. Without
        /// Alt, the vertical axes take the pixel extent of all curves. Because pixel y grows
        /// downward, the value at the largest pixel becomes the minimum. With Alt, each vertical
        /// axis gets its own band. The horizontal axes follow the same rule: Alt stacks bands,
        /// otherwise each axis fits its data exactly.
        /// </summary>
        internal void EH_CurveAreaControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.m_keyStrgPressed && this.m_keySpacePressed)
            {
                return;
            }


            // Defaultzooming
            int height = this.Height / m_contAxis.ListVerticalAxis.Count;

            int max = m_contAxis.ListVerticalAxis.Count;
            int i = 0;
            this.OnDataRequired();
            if (Keys.Alt != ModifierKeys)
            {
                double maxVal = m_contCurve.FindYPixelMax();
                double minVal = m_contCurve.FindYPixelMin();

                foreach (AxisControl axis in m_contAxis.ListVerticalAxis)
                {
                    axis.SetMinMaxValue(axis.GetValueAtPosition((float)maxVal + axis.LegendBuffer), axis.GetValueAtPosition((float)minVal + axis.LegendBuffer));
                }
            }
            else
            {
                foreach (AxisControl singleAxis in m_contAxis.ListVerticalAxis)
                {
                    double max2 = m_contCurve.FindMax(singleAxis.ID);
                    double min = m_contCurve.FindMin(singleAxis.ID);
                    if (!double.IsNaN(max2) && !double.IsNaN(min))
                    {

                        if (Keys.Alt == ModifierKeys)
                        {
                            // Flat data is widened by 10 % of the value plus 20 on each side, so
                            // 50 to 50 becomes 25 to 75.
                            if (max2 == min)
                            {
                                max2 = max2 + min * 0.1 + 20;
                                min = min - min * 0.1 - 20;
                            }

                            // Alt stacking: with n axes, axis i shows its data in band i from the
                            // top. For two axes, axis 0 with data 0..80 gets range 100 and limits
                            // -100..80, so its data fills the upper half. Axis 1 with data 10..30
                            // gets range 40 and limits 10..70, so its data fills the lower half.
                            double range = (max2 - (min)) + 20;
                            double newMax = max2 + range * i;
                            double newMin = min - range * (max - (i + 1));
                            singleAxis.SetMinMaxValue(newMin, newMax);
                        }
                        else
                        {
                            singleAxis.SetMinMaxValue(min - Math.Max(1, min / 3), max2 + Math.Max(1, max2 / 3));
                        }


                    }
                    i++;
                }
            }


            height = this.Width / m_contAxis.ListHorizontalAxis.Count;
            max = m_contAxis.ListHorizontalAxis.Count;
            i = 0;

            // Axes without data return NaN here and keep their range.
            foreach (AxisControl singleAxis in m_contAxis.ListHorizontalAxis)
            {
                double max2 = m_contCurve.FindMax(singleAxis.ID);
                double min = m_contCurve.FindMin(singleAxis.ID);

                // Test ob Min/ Max nicht bestimmt werden konnte
                if (!double.IsNaN(max2) && !double.IsNaN(min))
                {

                    if (Keys.Alt == ModifierKeys)
                    {
                        if (max2 == min)
                        {
                            max2 = max2 + min * 0.1 + 20;
                            min = min - min * 0.1 - 20;
                        }

                        double range = (max2 - (min)) + 20;
                        double newMax = max2 + range * i;
                        double newMin = min - range * (max - (i + 1));
                        singleAxis.SetMinMaxValue(newMin, newMax);
                    }
                    else
                    {
                        singleAxis.SetMinMaxValue(min, max2);
                    }


                }
                i++;
            }
        }

        /// <summary>
        /// Acts on the current drag mode; in Empty mode it only updates hover feedback.
        /// </summary>
        internal void EH_CurveAreaControl_MouseMove(object sender, MouseEventArgs e)
        {
            switch (this.m_curveAreaDragMode)
            {
                #region case Empty
                case CurveAreaDragMode.Empty:
                    if (this.m_rulersEnabled == true)
                    {
                        this.Cursor = Cursors.Default;
                        // The 2 to 4 pixel strip along the left or top edge arms the matching edge
                        // ruler, which LookForRuler turns into a new ruler on the next mouse
                        // press.
                        if (e.X < 5 && e.X > 1)
                        {
                            this.Cursor = Cursors.Hand;
                            m_firstRuler_vertical.Enabled = true;
                            m_CurveAreaToolTip.Text = "Ruler";
                            m_CurveAreaToolTip.CascadingText = "";

                        }
                        else
                            m_firstRuler_vertical.Enabled = false;

                        if (e.Y < 5 && e.Y > 1)
                        {
                            this.Cursor = Cursors.Hand;
                            m_firstRuler_horizontal.Enabled = true;
                            m_CurveAreaToolTip.Text = ResourceStrings.STRING_RULER;
                            m_CurveAreaToolTip.CascadingText = "";
                        }
                        else
                            m_firstRuler_horizontal.Enabled = false;

                        // Each ruler is enabled only while the pointer touches it, so only touched
                        // rulers react to the next mouse press.
                        foreach (Ruler r in m_rulerList)
                        {
                            if (r.IsTouched(e.Location))
                            {
                                this.Cursor = Cursors.Hand;
                                r.Enabled = true;
                                m_CurveAreaToolTip.Text = ResourceStrings.STRING_RULER;
                                m_CurveAreaToolTip.CascadingText = "";
                            }
                            else
                                r.Enabled = false;
                        }
                    }


                    // Edit-mode hover over the edit curve. Within 6 pixels of a curve value, the
                    // cursor shows a hand on a data point and a cross on the line between points;
                    // elsewhere it shows an arrow. It only runs when no ruler has set the cursor.
                    if (this.m_editPoints != null && this.Cursor == Cursors.Default && this.m_editCurve != null && m_editCurve.ItemVisibel)
                    {
                        List<CurveValue> curveValues = new List<CurveValue>();
                        if (this.m_editCurve.CurveValueAt_X(e.X, ref curveValues))
                        {
                            for (int i = 0; i < curveValues.Count; i++)
                            {
                                if (Math.Abs(curveValues[i].Location.Y - e.Y) < 6)
                                {
                                    if (curveValues[i].IsDataPoint)
                                    {
                                        this.Cursor = Cursors.Hand;
                                        m_CurveAreaToolTip.Text = ResourceStrings.TOOLTIP_DATAPOINT;
                                    }
                                    else
                                        this.Cursor = Cursors.Cross;

                                    break;
                                }
                                else
                                    this.Cursor = Cursors.Arrow;
                            }

                        }
                    }
                    break;
                #endregion
                #region case SelectionboxDragging
                case CurveAreaDragMode.SelectionboxDragging:
                    if (this.m_editPoints == null)
                    {
                        this.m_curveAreaDragMode = CurveAreaDragMode.Empty;
                        break;
                    }
                    // The size is measured from the anchor set on mouse down and becomes negative
                    // when dragging up or left.
                    m_editSelectPointsRectangle.Size = new Size(e.X - m_editSelectPointsRectangle.X, e.Y - m_editSelectPointsRectangle.Y);

                    m_curveAreaControl.Invalidate();
                    break;
                #endregion
                #region case RulerDragging
                case CurveAreaDragMode.RulerDragging:
                    if (m_rulersEnabled == true)
                    {
                        foreach (Ruler r in m_rulerList)
                        {
                            if (r.RulerMove)
                            {
                                // Only the first moving ruler follows the mouse. A ruler in park
                                // position is disposed and removed, and the break below leaves the
                                // loop before the changed list is enumerated again. Zooming stays
                                // off until MouseUp.
                                if (r.InParkPosition)
                                {
                                    r.Dispose();
                                    m_rulerList.Remove(r);
                                }
                                r.Position = (PointF)e.Location;

                                m_curveAreaControl.Invalidate();
                                this.m_zoom.ZoomAllowed = false;
                                break;
                            }
                        }
                    }
                    break;
                #endregion
                #region case ZoomboxDragging
                case CurveAreaDragMode.ZoomboxDragging:
                    if (this.m_zoom.ZoomAllowed)
                    {
                        this.m_zoom.SetZoomMove(new PointF(e.X, e.Y));

                        this.m_curveAreaControl.Invalidate();
                    }
                    break;
                #endregion
                #region case PointsDragging
                case CurveAreaDragMode.PointsDragging:
                    if (this.m_editCurve == null)
                    {
                        this.m_curveAreaDragMode = CurveAreaDragMode.Empty;
                        break;
                    }

                    // Steps under 2 pixels in both directions are ignored and keep the start
                    // point, so slow movement adds up until it passes the threshold.
                    PointF drag = new PointF(e.X - this.m_editStartDragPoint.X, e.Y - this.m_editStartDragPoint.Y);
                    if (Math.Abs(drag.X) < 2 && Math.Abs(drag.Y) < 2)
                    {
                        break;
                    }
                    this.m_editStartDragPoint = new PointF(e.X, e.Y);
                    foreach (int i in this.m_editDragPoints)
                    {
                        this.m_editSameXPoints.Clear();
                        this.m_editSameYPoints.Clear();
                        // Each selected point moves by the step, but only along the axes whose
                        // handling is not Fixed.
                        if (this.m_editCurve.HandlingXValues != ValueItem.HandlingType.Fixed)
                        {
                            this.m_editPoints[i] = new PointF(this.m_editPoints[i].X + drag.X, this.m_editPoints[i].Y);
                        }
                        if (this.m_editCurve.HandlingYValues != ValueItem.HandlingType.Fixed)
                        {
                            this.m_editPoints[i] = new PointF(this.m_editPoints[i].X, this.m_editPoints[i].Y + drag.Y);
                        }
                        // Single-point drags also keep monotony, snap to other points and snap to
                        // grid lines, in that order.
                        if (this.m_editDragPoints.Count == 1)
                        {
                            // Screen y grows downward. With monotony up, a point may not sink
                            // below its left neighbour nor rise above its right one: with the left
                            // neighbour at y 100, a point dragged to 120 is held at 100. Monotony
                            // down mirrors this.
                            if (this.m_monotonCheck.Checked && this.m_monotounousUpDown.Checked == true)
                            {
                                if (i > 0 && this.m_editPoints[i].Y > this.m_editPoints[i - 1].Y)
                                {
                                    this.m_editPoints[i] = new PointF(this.m_editPoints[i].X, this.m_editPoints[i - 1].Y);
                                }
                                else if (i < this.m_editPoints.Count - 1 && this.m_editPoints[i].Y < this.m_editPoints[i + 1].Y)
                                {
                                    this.m_editPoints[i] = new PointF(this.m_editPoints[i].X, this.m_editPoints[i + 1].Y);
                                }
                            }
                            if (this.m_monotonCheck.Checked && this.m_monotounousUpDown.Checked == false)
                            {
                                if (i > 0 && this.m_editPoints[i].Y < this.m_editPoints[i - 1].Y)
                                {
                                    this.m_editPoints[i] = new PointF(this.m_editPoints[i].X, this.m_editPoints[i - 1].Y);
                                }
                                else if (i < this.m_editPoints.Count - 1 && this.m_editPoints[i].Y > this.m_editPoints[i + 1].Y)
                                {
                                    this.m_editPoints[i] = new PointF(this.m_editPoints[i].X, this.m_editPoints[i + 1].Y);
                                }
                            }
                            // Any other point within 1.5 pixels in y or x pulls the dragged point
                            // onto its line and is remembered for the dashed guides. With several
                            // matches, the last one wins.
                            for (int j = 0; j < this.m_editPoints.Count; j++)
                            {
                                if (j != i && Math.Abs(this.m_editPoints[i].Y - this.m_editPoints[j].Y) < 1.5f)
                                {
                                    this.m_editSameYPoints.Add(this.m_editPoints[j]);
                                    this.m_editPoints[i] = new PointF(this.m_editPoints[i].X, this.m_editPoints[j].Y);
                                }
                                if (j != i && Math.Abs(this.m_editPoints[i].X - this.m_editPoints[j].X) < 1.5f)
                                {
                                    this.m_editSameXPoints.Add(this.m_editPoints[j]);
                                    this.m_editPoints[i] = new PointF(this.m_editPoints[j].X, this.m_editPoints[i].Y);
                                }
                            }
                            // Grid lines within 5 pixels pull the point onto them, so a line at
                            // 200 catches a point at 203.5. The grid snap comes last, so it
                            // overrides point snapping.
                            float[] current = this.m_editCurve.XAxis.GetGrid().ToArray();
                            for (int k = 0; k < current.Length; k++)
                            {
                                float g = current[k];
                                if (Math.Abs(this.m_editPoints[i].X - g) < 5f)
                                {
                                    this.m_editPoints[i] = new PointF(g, this.m_editPoints[i].Y);
                                }
                            }
                            float[] current2 = this.m_editCurve.YAxis.GetGrid().ToArray();
                            for (int k = 0; k < current2.Length; k++)
                            {
                                float g = current2[k];
                                if (Math.Abs(this.m_editPoints[i].Y - g) < 5f)
                                {
                                    this.m_editPoints[i] = new PointF(this.m_editPoints[i].X, g);
                                }
                            }
                            // The next step is measured from the snapped position, not from the
                            // raw mouse point.
                            this.m_editStartDragPoint = new PointF(this.m_editPoints[i].X, this.m_editPoints[i].Y);
                        }
                    }
                    this.m_curveAreaControl.Invalidate();
                    break;
                    #endregion
            }
        }

        /// <summary>
        /// EventHandler für MouseDown Event
        /// Setzt die Zoom position in ToZoomPoints und aktiviert Zoommodus
        /// Prüft ob Rulers gefasst werden koennen.
        /// Im Editmodus koennen Punkte selektiert werden
        /// </summary>
        protected void EH_CurveAreaControl_MouseDown(object sender, MouseEventArgs e)
        {
            // With Strg and Space held, a right click zooms every axis out and a left click zooms
            // every axis in. Any other button is ignored.
            if (e.Button == MouseButtons.Right && this.m_keyStrgPressed && this.m_keySpacePressed)
            {
                foreach (AxisControl axis in this.m_contAxis)
                {
                    axis.ZoomOut();
                }
                return;
            }

            // no further needed for right click
            if (e.Button != MouseButtons.Left)
                return;
            if (this.m_keyStrgPressed && this.m_keySpacePressed)
            {
                foreach (AxisControl axis in this.m_contAxis)
                {
                    axis.ZoomIn();
                }
                return;
            }

            // Edit mode: the click is tested against the edit curve's values under the pointer,
            // with a tolerance of 6 pixels in y.
            if (this.m_editPoints != null)
            {
                bool hitDataPoint = false;
                bool hitRelationPoint = false;
                int index = -1;
                List<CurveValue> curveValues = new List<CurveValue>();
                double xAxisValue = this.m_editCurve.XAxis.GetValueAtPosition(e.X + this.m_editCurve.XAxis.LegendBuffer);
                if (this.m_editCurve.CurveValueAt_X(e.X, ref curveValues))
                {
                    for (int i = 0; i < curveValues.Count; i++)
                    {
                        if (Math.Abs(curveValues[i].Location.Y - e.Y) < 6)
                        {
                            if (curveValues[i].IsDataPoint)
                            {
                                this.Cursor = Cursors.Hand;
                                hitDataPoint = true;
                                index = i;
                                break;
                            }
                            else
                            {
                                this.Cursor = Cursors.Cross;
                                hitRelationPoint = true;
                                index = i;
                                break;
                            }                            
                        }
                        else
                            this.Cursor = Cursors.Arrow;
                    }

                    // A click near no value clears the selection.
                    if (this.Cursor == Cursors.Arrow)
                    {
                        this.m_editDragPoints.Clear();
                    }
                }

                // A hit on a data point starts a point drag from the mouse position. Without Strg
                // or Shift the previous selection is dropped, and with Alt the drag mode stays
                // Empty.
                if (hitDataPoint == true)
                {
                    if (!this.m_keyStrgPressed && !this.m_keyShiftPressed)
                        this.m_editDragPoints.Clear();

                    // Selecten von mehreren Punkten
                    if (this.m_keyShiftPressed)
                    {

                        int pos = -1;
                        for (int i = 0; i < m_editDragPoints.Count; i++)
                        {
                            if (m_editDragPoints[i] < curveValues[index].Index && m_editDragPoints[i] > pos)
                                pos = m_editDragPoints[i];
                        }
                    }


                    this.m_editStartDragPoint = new PointF(e.X, e.Y);
                    this.m_curveAreaDragMode = CurveAreaDragMode.PointsDragging;
                    if (this.m_keyAltPressed)
                    {
                        this.m_curveAreaDragMode = CurveAreaDragMode.Empty;
                    }
                    this.m_curveAreaControl.Invalidate();

                    return;
                }

                // Strg inserts points. On the line between points, the new point takes the line's
                // own y at the pointer's x and is passed the hit value's Index. Elsewhere the
                // point goes at the mouse position with no index. Values are converted through the
                // axes with the legend buffer added, using DateTime conversion where the axis type
                // is DateTime. Either way, a point drag begins with an empty selection.
                if (this.m_keyStrgPressed)
                {
                    if (hitRelationPoint)
                    {
                        if (this.m_editCurve.XAxisType == typeof(DateTime))
                        {
                            if (this.m_editCurve.YAxisType == typeof(DateTime))
                            {
                                this.m_editCurve.AddDataPoint((this.m_editCurve.XAxis as DateTimeAxisControl).GetDateTimeValueAtPosition(e.X + this.m_editCurve.XAxis.LegendBuffer),
                                                              (this.m_editCurve.YAxis as DateTimeAxisControl).GetDateTimeValueAtPosition(curveValues[index].Location.Y + this.m_editCurve.YAxis.LegendBuffer),
                                                              curveValues[index].Index);
                            }
                            else if (this.m_editCurve.YAxisType == typeof(double))
                            {

                                this.m_editCurve.AddDataPoint((this.m_editCurve.XAxis as DateTimeAxisControl).GetDateTimeValueAtPosition(e.X + this.m_editCurve.XAxis.LegendBuffer),
                                                              this.m_editCurve.YAxis.GetValueAtPosition(curveValues[index].Location.Y + this.m_editCurve.YAxis.LegendBuffer),
                                                              curveValues[index].Index);
                            }
                        }
                        else if (this.m_editCurve.YAxisType == typeof(DateTime))
                        {
                            this.m_editCurve.AddDataPoint(this.m_editCurve.XAxis.GetValueAtPosition(e.X + this.m_editCurve.XAxis.LegendBuffer),
                                                          (this.m_editCurve.YAxis as DateTimeAxisControl).GetDateTimeValueAtPosition(curveValues[index].Location.Y + this.m_editCurve.YAxis.LegendBuffer),
                                                          curveValues[index].Index);
                        }
                        else if (this.m_editCurve.YAxisType == typeof(double))
                        {
                            this.m_editCurve.AddDataPoint(this.m_editCurve.XAxis.GetValueAtPosition(e.X + this.m_editCurve.XAxis.LegendBuffer),
                                                          this.m_editCurve.YAxis.GetValueAtPosition(curveValues[index].Location.Y + this.m_editCurve.YAxis.LegendBuffer),
                                                          curveValues[index].Index);
                        }
                        this.m_editDragPoints.Clear(); ;
                        this.m_editStartDragPoint = new PointF(e.X, e.Y);
                        this.m_curveAreaDragMode = CurveAreaDragMode.PointsDragging;
                    }
                    else
                    {
                        if (this.m_editCurve.XAxisType == typeof(DateTime))
                        {
                            if (this.m_editCurve.YAxisType == typeof(DateTime))
                            {
                                this.m_editCurve.AddDataPoint((this.m_editCurve.XAxis as DateTimeAxisControl).GetDateTimeValueAtPosition(e.X + this.m_editCurve.XAxis.LegendBuffer),
                                                              (this.m_editCurve.YAxis as DateTimeAxisControl).GetDateTimeValueAtPosition(e.Y + this.m_editCurve.YAxis.LegendBuffer));
                            }
                            else if (this.m_editCurve.YAxisType == typeof(double))
                            {

                                this.m_editCurve.AddDataPoint((this.m_editCurve.XAxis as DateTimeAxisControl).GetDateTimeValueAtPosition(e.X + this.m_editCurve.XAxis.LegendBuffer),
                                                              this.m_editCurve.YAxis.GetValueAtPosition(e.Y + this.m_editCurve.YAxis.LegendBuffer));
                            }
                        }
                        else if (this.m_editCurve.YAxisType == typeof(DateTime))
                        {
                            this.m_editCurve.AddDataPoint(this.m_editCurve.XAxis.GetValueAtPosition(e.X + this.m_editCurve.XAxis.LegendBuffer),
                                                          (this.m_editCurve.YAxis as DateTimeAxisControl).GetDateTimeValueAtPosition(e.Y + this.m_editCurve.YAxis.LegendBuffer));
                        }
                        else if (this.m_editCurve.YAxisType == typeof(double))
                        {
                            this.m_editCurve.AddDataPoint(this.m_editCurve.XAxis.GetValueAtPosition(e.X + this.m_editCurve.XAxis.LegendBuffer),
                                                          this.m_editCurve.YAxis.GetValueAtPosition(e.Y + this.m_editCurve.YAxis.LegendBuffer));
                        }
                        this.m_editDragPoints.Clear(); ;
                        this.m_editStartDragPoint = new PointF(e.X, e.Y);
                        this.m_curveAreaDragMode = CurveAreaDragMode.PointsDragging;
                    }
                    this.m_curveAreaControl.Invalidate();

                    return;
                }
                else
                {
                    // Edit mode without Strg: rulers first, then the selection box.
                    LookForRuler(e);
                    return;
                }
            }

            LookForRuler(e);
        }

        /// <summary>
        /// Handles a press that is not a point edit. An armed edge ruler spawns a new enabled
        /// ruler, which the loop below picks up at once, so pressing on the edge both creates and
        /// drags a ruler. The first enabled ruler in the list is handled and each case breaks right
        /// after changing the list; LastActive marks the ruler being dragged.
        /// </summary>
        private void LookForRuler(MouseEventArgs e)
        {
            if (this.m_rulersEnabled == true)
            {

                if (m_firstRuler_vertical != null && m_firstRuler_vertical.Enabled)
                {
                    Ruler r2 = new VRuler(m_contAxis, m_curveAreaControl, m_contCurve, 5);
                    r2.Enabled = true;
                    m_rulerList.Add(r2);
                    m_firstRuler_vertical.Enabled = false;

                }

                if (m_firstRuler_horizontal != null && m_firstRuler_horizontal.Enabled)
                {
                    Ruler r2 = new HRuler(m_contAxis, m_curveAreaControl, m_contCurve, 5);
                    r2.Enabled = true;
                    m_rulerList.Add(r2);
                    m_firstRuler_horizontal.Enabled = false;
                }

                if (m_rulerList != null)
                    foreach (Ruler r in m_rulerList)
                    {
                        if (r.Enabled)
                        {
                            // Strg duplicates the touched ruler; only the clone moves, and the
                            // original stays in place.
                            if (m_keyStrgPressed)
                            {
                                Ruler r2 = r.Clone();
                                r2.RulerMove = true;
                                foreach (Ruler r3 in m_rulerList)
                                {
                                    r3.LastActive = false;
                                }
                                r2.LastActive = true;
                                m_rulerList.Add(r2);
                                this.m_curveAreaDragMode = CurveAreaDragMode.RulerDragging;
                                break;
                            }
                            // Alt deletes the touched ruler and restores the default cursor.
                            if (m_keyAltPressed)
                            {
                                m_rulerList.Remove(r);
                                r.Dispose();
                                this.Cursor = Cursors.Default;
                                break;
                            }
                            r.RulerMove = true;
                            foreach (Ruler r2 in m_rulerList)
                            {
                                r2.LastActive = false;
                            }
                            r.LastActive = true;
                            this.m_curveAreaDragMode = CurveAreaDragMode.RulerDragging;
                            break;
                        }
                    }
                m_curveAreaControl.Invalidate();
            }

            // Without a ruler drag, edit mode starts a selection box unless Shift is held.
            // Otherwise a zoom box starts when zoom is allowed and no zoom is pending, and the
            // mode is set to zoom dragging either way.
            if (this.m_curveAreaDragMode != CurveAreaDragMode.RulerDragging)
            {
                if (this.m_editPoints != null && !this.m_keyShiftPressed)
                {
                    m_editSelectPointsRectangle.Location = e.Location;

                    this.m_curveAreaDragMode = CurveAreaDragMode.SelectionboxDragging;
                    return;
                }
                if (this.m_zoom != null && m_zoom.ZoomAllowed && !this.m_zoom.IsZoomIn && !this.m_zoom.IsZoomOut)
                {
                    this.m_zoom.SetZoomStart(new Point(e.X, e.Y));
                }
                m_curveAreaControl.Invalidate();
                this.m_curveAreaDragMode = CurveAreaDragMode.ZoomboxDragging;
            }
        }


        /// <summary>
        /// EventHandler für BackColorChanged event
        /// </summary>
        protected void EH_CurveAreaControl_BackColorChanged(object sender, EventArgs e)
        {
            // Runs only after the edit toolbar has created the direction button. A transparent
            // control background is replaced by white for the button's border and checked color.
            if (m_monotounousUpDown == null)
            {
                return;
            }
            if (this.BackColor == Color.Transparent)
            {
                m_monotounousUpDown.FlatAppearance.BorderColor = Color.White;
                m_monotounousUpDown.FlatAppearance.CheckedBackColor = Color.White;
            }
            else
            {
                m_monotounousUpDown.FlatAppearance.BorderColor = this.BackColor;
                m_monotounousUpDown.FlatAppearance.CheckedBackColor = this.BackColor;
            }
        }

        // TAG: Paint
        private void EH_CurveAreaControl_Paint(object sender, PaintEventArgs e)
        {
            // Draw order: background, border, grid, pending zoom box, curves with antialiasing,
            // rulers, edit points with selection and snap guides, the Sweep overlay, and the
            // legend on top. The border uses the outer control's client rectangle.
            e.Graphics.Clear(((UserControl)sender).BackColor);
            // draw Border
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);

            // draw grid
            this.m_grid.Print(e.Graphics);
            // The zoom box is only drawn while zoom is allowed and a zoom in or out is pending.
            if (this.m_zoom.ZoomAllowed)
            {
                if (this.m_zoom.IsZoomIn || this.m_zoom.IsZoomOut)
                {
                    this.m_zoom.Print(e.Graphics);
                }
            }
            // draw curve
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            m_contCurve.Print(e.Graphics);

            e.Graphics.SmoothingMode = SmoothingMode.Default;

            // draw rulers
            if (this.m_rulersEnabled == true)
            {
                m_firstRuler_vertical.Print(e.Graphics);
                m_firstRuler_horizontal.Print(e.Graphics);
                foreach (Ruler r in m_rulerList)
                    r.Print(e.Graphics);
            }

            // draw points for editing
            if (this.m_editPoints != null && this.m_editCurve != null && m_editCurve.ItemVisibel)
            {
                // Edit points are black dots of radius 2.4. Selected points get a black ring of
                // radius 3.2 with a red centre, and snap partners a ring with a goldenrod centre
                // plus a dashed line across the whole area. Points with NaN y are skipped, and
                // selection indices beyond the list are only traced.
                float pointBaseSize = 2.4f;
                float selectSize = 3.2f;

                foreach (PointF point in this.m_editPoints)
                {
                    if (!float.IsNaN(point.Y))
                        e.Graphics.FillEllipse(Brushes.Black, point.X - pointBaseSize, point.Y - pointBaseSize, 2 * pointBaseSize, 2 * pointBaseSize);
                }

                foreach (int dragPointIndex in this.m_editDragPoints)
                {
                    if (dragPointIndex < m_editPoints.Count)
                    {
                        PointF dragPoint = m_editPoints[dragPointIndex];
                        if (!float.IsNaN(dragPoint.Y))
                        {
                            e.Graphics.FillEllipse(Brushes.Black, dragPoint.X - selectSize, dragPoint.Y - selectSize, 2 * selectSize, 2 * selectSize);
                            e.Graphics.FillEllipse(Brushes.Red, dragPoint.X - pointBaseSize, dragPoint.Y - pointBaseSize, 2 * pointBaseSize, 2 * pointBaseSize);
                        }

                    }
                    else
                        System.Diagnostics.Trace.WriteLine("Selection Error!");
                }

                using (Pen highLightPen = new Pen(Color.Black, 0.5f))
                {

                    highLightPen.DashPattern = new float[] { 1, 2, 1, 2 };
                    foreach (PointF samePoint in this.m_editSameYPoints)
                    {
                        if (!float.IsNaN(samePoint.Y))
                        {
                            e.Graphics.DrawLine(highLightPen, new PointF(0, samePoint.Y), new PointF(m_curveAreaControl.Width, samePoint.Y));
                            e.Graphics.FillEllipse(Brushes.Black, samePoint.X - selectSize, samePoint.Y - selectSize, 2 * selectSize, 2 * selectSize);
                            e.Graphics.FillEllipse(Brushes.Goldenrod, samePoint.X - pointBaseSize, samePoint.Y - pointBaseSize, 2 * pointBaseSize, 2 * pointBaseSize);
                        }
                    }

                    foreach (PointF samePoint in this.m_editSameXPoints)
                    {
                        if (!float.IsNaN(samePoint.X))
                        {
                            e.Graphics.DrawLine(highLightPen, new PointF(samePoint.X, 0), new PointF(samePoint.X, m_curveAreaControl.Height));
                            e.Graphics.FillEllipse(Brushes.Black, samePoint.X - selectSize, samePoint.Y - selectSize, 2 * selectSize, 2 * selectSize);
                            e.Graphics.FillEllipse(Brushes.Goldenrod, samePoint.X - pointBaseSize, samePoint.Y - pointBaseSize, 2 * pointBaseSize, 2 * pointBaseSize);
                        }
                    }
                    // The selection rectangle is only drawn while it is being dragged.
                    if (this.m_curveAreaDragMode == CurveAreaDragMode.SelectionboxDragging)
                        e.Graphics.DrawRectangle(Pens.Red, m_editSelectPointsRectangle);
                }
            }

            // Sweep overlay: translucent green from the timer axis minimum, converted to
            // curve-area pixels, to the right edge, with a green line at its start.
            if (m_chartType == ChartType.Sweep && m_timerAxis != null)
            {
                int pos = (int)m_timerAxis.GetPositionAtValue(m_timerAxis.MinValue) - m_timerAxis.LegendBuffer;
                Point point = new Point(pos, m_curveAreaControl.Top);
                PointF pointF = new PointF(pos, m_curveAreaControl.Bottom);
                Rectangle forcastRectangle = new Rectangle(point, new Size(m_curveAreaControl.Right - pos, m_curveAreaControl.Height));

                using (SolidBrush transparentGreenBrush = new SolidBrush(Color.FromArgb(30, Color.Green)))
                {
                    e.Graphics.FillRectangle(transparentGreenBrush, forcastRectangle);
                }
                using (Pen dashedGreenPen = new Pen(Color.Green, 1.5f))
                {
                    e.Graphics.DrawLine(dashedGreenPen, point, pointF);
                }
            }



            #region Legende zeichnen

            // Legend on a background of the board color at alpha 200. Each analog curve gets a row
            // with a marker and text: the last value while no rulers exist, the active ruler
            // reading otherwise. Hidden curves stay listed, with text and marker at alpha 50 and a
            // light gray outline. Rows advance by 1.3 font heights, matching SetLegend.
            if (this.m_hasLegend)
            {
                using (SolidBrush transBrush = new SolidBrush(Color.FromArgb(200, (m_curveAreaControl.BackColor))))
                {
                    e.Graphics.FillRectangle(transBrush, m_LegendRectangle);
                }

                // The marker centre sits 10 pixels in from the legend's left edge, and the text
                // starts 17 pixels in.
                PointF current = new PointF(m_LegendRectangle.Location.X + 10, m_LegendRectangle.Location.Y + this.Font.Height / 2 + 4);
                PointF temp = new PointF(m_LegendRectangle.Location.X + 17, m_LegendRectangle.Location.Y + 5);

                foreach (CurveDiagramItem single in m_contCurve)
                {
                    if (m_rulerList.Count == 0)
                    {
                        if (single.ItemVisibel && !(single is DigitalCurveDiagramItem))
                        {
                            e.Graphics.DrawString(single.Label + ":   " + single.LastPointString, this.Font, m_foreColorBrush, temp);
                            e.Graphics.FillPath(single.MarkerBrush, single.MarkerBase.GetPointPath(current));
                            e.Graphics.DrawPath(Pens.Black, single.MarkerBase.GetPointPath(current));

                            temp.Y += 1.3f * this.Font.Height;
                            current.Y += 1.3f * this.Font.Height;
                        }
                        else if (!(single is DigitalCurveDiagramItem))
                        {

                            using (SolidBrush mySolidBrush = new SolidBrush(Color.FromArgb(50, this.m_curveAreaControl.ForeColor)))
                            {
                                e.Graphics.DrawString(single.Label + ":   " + single.LastPointString, this.Font, mySolidBrush, temp);
                            }
                            using (SolidBrush transBrush = new SolidBrush(Color.FromArgb(50, single.Color)))
                            {
                                e.Graphics.FillPath(transBrush, single.MarkerBase.GetPointPath(current));
                            }
                            e.Graphics.DrawPath(Pens.LightGray, single.MarkerBase.GetPointPath(current));

                            temp.Y += 1.3f * this.Font.Height;
                            current.Y += 1.3f * this.Font.Height;
                        }
                    }
                    else
                    {
                        if (single.ItemVisibel && !(single is DigitalCurveDiagramItem))
                        {
                            e.Graphics.DrawString(single.Label + ":   " + single.ActiveRulerString, this.Font, m_foreColorBrush, temp);
                            e.Graphics.FillPath(single.MarkerBrush, single.MarkerBase.GetPointPath(current));
                            e.Graphics.DrawPath(Pens.Black, single.MarkerBase.GetPointPath(current));

                            temp.Y += 1.3f * this.Font.Height;
                            current.Y += 1.3f * this.Font.Height;
                        }
                        else if (!(single is DigitalCurveDiagramItem))
                        {
                            using (SolidBrush mySolidBrush = new SolidBrush(Color.FromArgb(50, this.m_curveAreaControl.ForeColor)))
                            {
                                e.Graphics.DrawString(single.Label + ":   " + single.ActiveRulerString, this.Font, mySolidBrush, temp);
                            }
                            using (SolidBrush transBrush = new SolidBrush(Color.FromArgb(50, single.Color)))
                            {
                                e.Graphics.FillPath(transBrush, single.MarkerBase.GetPointPath(current));
                            }
                            e.Graphics.DrawPath(Pens.LightGray, single.MarkerBase.GetPointPath(current));

                            temp.Y += 1.3f * this.Font.Height;
                            current.Y += 1.3f * this.Font.Height;
                        }
                    }

                }
            }
            #endregion
        }

        #endregion

        #region Toolbar

        /// <summary>
        /// Adds the editing group to the toolbar: the curve manager drop-down, the monotony
        /// controls when the edit component is on, the export and import buttons, and the View menu
        /// with legend, ruler, table and marker switches.
        /// </summary>
        private void ToolBar_InitEditElements()
        {
            #region Separator
            // departing from standard components with a new group
            m_toolBar.CanOverflow = true;
            m_toolBar.Items.Add(new ToolStripSeparator());
            m_toolBar.ShowItemToolTips = true;
            #endregion

            #region curve select ComboBox
            this.m_curveManagerButton = new ToolStripDropDownButton();
            m_curveManagerButton.AccessibleRole = AccessibleRole.MenuItem;
            m_curveManagerButton.AccessibleName = "CurveDiagramControl.CurveManagerButton";
            m_curveManagerButton.AccessibleDescription = "Button to open CurveManager";
            m_curveManagerButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m_curveManagerButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            m_curveManagerButton.Width = 130;
            m_curveManagerButton.Text = ResourceStrings.TOOLBAR_SELECT_CURVE;

            // transparent image to change size of button
            Bitmap colorSymbol = new Bitmap(m_curveManagerButton.Width, m_curveManagerButton.Height);
            Graphics g = Graphics.FromImage(colorSymbol);
            g.FillRectangle(Brushes.White, new Rectangle(1, 2, colorSymbol.Width - 13, colorSymbol.Height - 3));
            g.DrawRectangle(Pens.White, new Rectangle(0, 1, colorSymbol.Width - 1, colorSymbol.Height - 2));
            m_curveManagerButton.BackgroundImage = colorSymbol;
            m_curveManagerButton.AutoSize = false;
            // create dropdown
            ToolStripDropDown dd = new ToolStripDropDown();
            m_curveManagerButton.DropDown = dd;

            // n-layer ComboBox
            this.m_curveManager = new TriStateTreeView();
            m_curveManager.AccessibleRole = AccessibleRole.ComboBox;
            m_curveManager.AccessibleName = "CurveDiagramControl.CurveManager";
            m_curveManager.AccessibleDescription = "ComboBox to select Curve";
            m_curveManager.StylePE();
            m_curveManager.Font = this.Font;

            // if a curve is changed in the tree
            m_curveManager.AfterCheck += CurveManager_AfterCheck;
            m_curveManager.AfterSelect += CurveManager_SelectedIndexChanged;
            // Image 0 is a blank 1x1 bitmap used by y-axis nodes; curve markers are appended after
            // it.
            m_curveManager.ImageList = new ImageList();
            m_curveManager.ImageList.Images.Add(new Bitmap(1, 1));
            m_curveManager.StateImageList = new ImageList();
            m_curveManager.StateImageList.Images.Add(Resource.ICO_PE_gTbImport);
            m_curveManager.StateImageList.Images.Add(Resource.ICO_PE_gTbExport);

            // deselect node in ListManager
            Image image = new Bitmap(16, 16);
            Graphics graphics = Graphics.FromImage(image);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawEllipse(Pens.BlueViolet, 1, 1, 14, 14);
            graphics.DrawLine(Pens.BlueViolet, 3, 3, 13, 13);
            // The first tree node is the deselect entry, which CurveManager_SelectedIndexChanged
            // recognises as Nodes[0].
            TriStateTreeNode item = new TriStateTreeNode(ResourceStrings.STRING_DESELECT, false);
            m_curveManager.Nodes.Add(item);
            graphics.Dispose();

            // resize dropdown if expanded
            dd.Opening += CurveManager_Opening;
            // insert comboBox to dropdown
            ToolStripControlHost cmh = new ToolStripControlHost(m_curveManager);
            cmh.AccessibleRole = AccessibleRole.MenuItem;
            cmh.AccessibleName = "CurveDiagramControl.CurveManagerHost";
            cmh.AccessibleDescription = "Host for CurveManager";
            dd.Items.Add(cmh);

            m_toolBar.Items.Add(m_curveManagerButton);
            #endregion

            #region monoton Up-/Down-Button
            m_monotonCheck = new CheckBox();
            m_monotonCheck.Enabled = false;
            m_monotonCheck.Text = ResourceStrings.CAPTION_TOOLBAR_MONOTONE;
            m_monotonCheck.CheckedChanged += EH_monotonCheck_CheckedChanged;
            // The monotony box always exists. It is hosted on the toolbar, and the direction
            // button is created, only when the edit component is on.
            if (this.m_hasEditComponent)
            {
                m_toolBar.Items.Add(new ToolStripSeparator());
                ToolStripControlHost ctm = new ToolStripControlHost(m_monotonCheck);
                ctm.AccessibleRole = AccessibleRole.MenuItem;
                ctm.AccessibleName = "CurveDiagramControl.CheckMonoton";
                ctm.AccessibleDescription = "Input Points are kept monoton";
                ctm.ToolTipText = ResourceStrings.TOOLTIP_INPUT_MONOTONE;
                ctm.AutoToolTip = false;
                m_toolBar.Items.Add(ctm);

                m_monotounousUpDown = new SwitchButton();
                m_monotounousUpDown.ImageON = Resource.monotoneUp;
                m_monotounousUpDown.ImageOFF = Resource.monotonousDown;
                m_monotounousUpDown.FlatStyle = FlatStyle.Flat;
                m_monotounousUpDown.Enabled = false;
                m_monotounousUpDown.FlatAppearance.BorderColor = m_toolBar.BackColor;
                m_monotounousUpDown.Size = new Size(16, 16);
                ToolStripControlHost ctm2 = new ToolStripControlHost(m_monotounousUpDown);
                m_toolBar.Items.Add(ctm2);

                m_toolBar.Items.Add(new ToolStripSeparator());
            }
            #endregion

            #region saveButton
            m_buttonSave = new ToolStripButton();
            m_buttonSave.ToolTipText = ResourceStrings.TOOLTIP_EXPORTBUTTON;
            m_buttonSave.Image = Resource.ICO_PE_gTbExport.ToBitmap();
            m_buttonSave.Click += this.ToolBar_ButtonSave_Click;
            m_buttonSave.Overflow = ToolStripItemOverflow.AsNeeded;
            // Export stays disabled until a curve is selected in the curve manager.
            m_buttonSave.Enabled = false;
            m_toolBar.Items.Add(m_buttonSave);
            m_buttonSave.AutoToolTip = false;
            m_buttonSave.AccessibleName = "CurveDiagramControl.Curve.Export";
            m_buttonSave.AccessibleRole = AccessibleRole.PushButton;
            m_buttonSave.AccessibleDescription = "Opens Export Dialog";

            #endregion

            #region openButton
            m_buttonOpen = new ToolStripButton();
            m_buttonOpen.ToolTipText = ResourceStrings.TOOLTIP_IMPORTBUTTON;
            m_buttonOpen.AutoToolTip = false;
            m_buttonOpen.Image = Resource.ICO_PE_gTbImport.ToBitmap();
            m_buttonOpen.Overflow = ToolStripItemOverflow.AsNeeded;
            m_buttonOpen.Click += this.ToolBar_ButtonOpen_Click;
            m_toolBar.Items.Add(m_buttonOpen);
            m_buttonOpen.AccessibleRole = AccessibleRole.PushButton;
            m_buttonOpen.AccessibleName = "CurveDiagramControl.Curve.Import";
            m_buttonOpen.AccessibleDescription = "Opens Import Dialog";
            #endregion

            m_toolBar.Items.Add(new ToolStripSeparator());

            #region View Menu
            m_switchMenu = new ToolStripMenuItem();
            m_curveManager.AccessibleRole = AccessibleRole.ComboBox;
            m_curveManager.AccessibleName = "CurveDiagramControl.View";
            m_curveManager.AccessibleDescription = "ComboBox to select View";

            m_switchMenu.Text = ResourceStrings.CAPTION_TOOLBAR_VIEW;
            m_switchMenu.ToolTipText = ResourceStrings.TOOLTIP_VIEW;
            m_switchMenu.AutoToolTip = false;

            m_legendSwitch = new ToolStripMenuItem();
            m_switchMenu.DropDownItems.Add(m_legendSwitch);
            m_legendSwitch.Text = ResourceStrings.STRING_LEGEND;
            // The legend handler is subscribed after Checked is set, so nothing runs here. The
            // ruler item below subscribes first, so setting its Checked runs its handler once.
            m_legendSwitch.Checked = true;
            m_legendSwitch.CheckOnClick = true;
            m_legendSwitch.CheckStateChanged += EH_legendSwitch_CheckStateChanged;



            m_rulerSwitch = new ToolStripMenuItem();
            m_switchMenu.DropDownItems.Add(m_rulerSwitch);
            m_rulerSwitch.CheckStateChanged += EH_rulerSwitch_CheckStateChanged;
            m_rulerSwitch.Text = ResourceStrings.STRING_RULER;
            m_rulerSwitch.Checked = true;
            m_rulerSwitch.CheckOnClick = true;



            m_tableSwitch = new ToolStripMenuItem();
            m_switchMenu.DropDownItems.Add(m_tableSwitch);
            m_tableSwitch.Text = ResourceStrings.CAPTION_SHOW_TABLE;
            m_tableSwitch.Checked = true;
            m_tableSwitch.CheckOnClick = true;
            // Without a split container the table switch is disabled and unticked;
            // InitSplitContainer enables it again.
            if (m_splitControlPanel == null)
            {
                m_tableSwitch.Enabled = false;
                m_tableSwitch.Checked = false;
            }
            m_tableSwitch.Click += EH_tableSwitch_Click;



            m_markerSwitch = new ToolStripMenuItem();
            m_switchMenu.DropDownItems.Add(m_markerSwitch);
            m_markerSwitch.Text = ResourceStrings.CAPTION_TOOLBAR_MARKERS;
            m_markerSwitch.Checked = true;
            m_markerSwitch.CheckOnClick = true;
            m_markerSwitch.Click += EH_markerSwitch_Click;


            m_switchMenu.Overflow = ToolStripItemOverflow.AsNeeded;
            m_toolBar.Items.Add(m_switchMenu);
            #endregion

            g.Dispose();

        }

        /// <summary>
        /// Menu changes write straight to the field, so the RulersEnabled setter is not involved.
        /// </summary>
        private void EH_rulerSwitch_CheckStateChanged(object sender, EventArgs e)
        {
            this.m_rulersEnabled = m_rulerSwitch.Checked;
            this.m_curveAreaControl.Invalidate();
        }

        /// <summary>
        /// Ticked shows the first marker of each curve, unticked shows none. Each curve is
        /// recalculated so the change is visible.
        /// </summary>
        private void EH_markerSwitch_Click(object sender, EventArgs e)
        {
            if (m_markerSwitch.Checked)
            {
                foreach (CurveDiagramItem single in m_contCurve)
                {
                    single.MarkerStyle = MarkerStyle.First;
                    single.CalculateCurve();
                }

            }
            else
            {
                foreach (CurveDiagramItem single in m_contCurve)
                {
                    single.MarkerStyle = MarkerStyle.None;
                    single.CalculateCurve();
                }
            }
            this.m_curveAreaControl.Invalidate();
        }

        /// <summary>
        /// Unticking collapses the edit panel; nothing happens without a split container.
        /// </summary>
        private void EH_tableSwitch_Click(object sender, EventArgs e)
        {
            if (this.m_splitControlPanel != null)
            {
                this.m_splitControlPanel.Panel2Collapsed = !m_tableSwitch.Checked;
            }
        }

        private void EH_legendSwitch_CheckStateChanged(object sender, EventArgs e)
        {
            this.m_hasLegend = m_legendSwitch.Checked;
            this.m_curveAreaControl.Invalidate();
        }

        /// <summary>
        /// The direction button only exists with the edit component, and it is usable only while
        /// monotony is on.
        /// </summary>
        private void EH_monotonCheck_CheckedChanged(object sender, EventArgs e)
        {
            m_monotounousUpDown.Enabled = m_monotonCheck.Checked;
        }

        /// <summary>
        /// Rebuilds the regular toolbar from scratch: horizontal and vertical zoom buttons, the
        /// chart mode combo box, the editing group, the axis link drop-down and the print button.
        /// It must run before AddTimerAxis, AddAxis and the RulersEnabled and HasLegend setters,
        /// which use these items.
        /// </summary>
        private void ToolBar_InitRegularElements()
        {
            this.m_toolBar.Items.Clear();

            #region zoomButtons
            this.m_zoom_in_h = new ToolStripButton();

            m_zoom_in_h.AccessibleRole = AccessibleRole.MenuItem;
            m_zoom_in_h.AccessibleName = "CurveDiagramControl.Toolbar.ZoomInHorizontal";
            m_zoom_in_h.AccessibleDescription = "Horizontal Zooming";
            m_zoom_in_h.ToolTipText = ResourceStrings.TOOLTIP_HORIZONTALZOOMIN;
            m_zoom_in_h.AutoToolTip = false;
            m_zoom_in_h.Image = Resource.ICO_PE_TbZoomInHorizontal.ToBitmap();
            m_zoom_in_h.ImageTransparentColor = Color.White;
            m_zoom_in_h.Click += EH_zoom_in_h_Click;

            ToolStripButton m_zoom_in_v = new ToolStripButton();
            m_zoom_in_v.AccessibleRole = AccessibleRole.MenuItem;
            m_zoom_in_v.AccessibleName = "CurveDiagramControl.Toolbar.ZoomInVertical";
            m_zoom_in_v.AccessibleDescription = "Vertical Zooming";
            m_zoom_in_v.ToolTipText = ResourceStrings.TOOLTIP_VERTICALZOOMIN;
            m_zoom_in_v.AutoToolTip = false;
            m_zoom_in_v.Image = Resource.ICO_PE_TbZoomInVertical.ToBitmap();
            m_zoom_in_v.ImageTransparentColor = System.Drawing.Color.White;
            m_zoom_in_v.Click += EH_zoom_in_v_Click;

            m_zoom_out_h = new ToolStripButton();
            m_zoom_out_h.AccessibleRole = AccessibleRole.MenuItem;
            m_zoom_out_h.AccessibleName = "CurveDiagramControl.Toolbar.ZoomOutHorizontal";
            m_zoom_out_h.AccessibleDescription = "Horizontal Zooming";
            m_zoom_out_h.ToolTipText = ResourceStrings.TOOLTIP_HORIZONTALZOOMOUT;
            m_zoom_out_h.AutoToolTip = false;
            m_zoom_out_h.Image = Resource.ICO_PE_TbZoomOutHorizontal.ToBitmap();
            m_zoom_out_h.Click += EH_zoom_out_h_Click;

            ToolStripButton m_zoom_out_v = new ToolStripButton();
            m_zoom_out_v.AccessibleRole = AccessibleRole.MenuItem;
            m_zoom_out_v.AccessibleName = "CurveDiagramControl.Toolbar.ZoomOutVertical";
            m_zoom_out_v.AccessibleDescription = "Vertical Zooming";
            m_zoom_out_v.ToolTipText = ResourceStrings.TOOLTIP_VERTICALZOOMOUT;
            m_zoom_out_v.AutoToolTip = false;
            m_zoom_out_v.Image = Resource.ICO_PE_TbZoomOutVertical.ToBitmap();
            m_zoom_out_v.Click += EH_zoom_out_v_Click;

            m_zoom_out_h.ImageTransparentColor = System.Drawing.Color.White;

            this.m_toolBar.Items.AddRange(new ToolStripItem[]{

                m_zoom_in_h,
                m_zoom_out_h,
                new ToolStripSeparator(),
                m_zoom_in_v,
                m_zoom_out_v,
                new ToolStripSeparator()
            });
            #endregion

            #region All First Last None

            // Generate ToolStripMenu-Items
            ToolStripLabel myAll = new ToolStripLabel(ResourceStrings.STRING_ALL);
            // The marker labels set the style on every curve without recalculating it.
            myAll.Click += (a, z) =>
            {
                foreach (CurveDiagramItem single in m_contCurve)
                {
                    single.MarkerStyle = MarkerStyle.All;
                }

            };
            ToolStripLabel myFirst = new ToolStripLabel(ResourceStrings.STRING_FIRST);
            myFirst.Click += (a, z) =>
            {
                foreach (CurveDiagramItem single in m_contCurve)
                {
                    single.MarkerStyle = MarkerStyle.First;
                }

            };
            ToolStripLabel myLast = new ToolStripLabel(ResourceStrings.STRING_LAST);
            myLast.Click += (a, z) =>
            {
                foreach (CurveDiagramItem single in m_contCurve)
                {
                    single.MarkerStyle = MarkerStyle.Last;
                }

            };
            ToolStripLabel myNone = new ToolStripLabel(ResourceStrings.STRING_NONE);
            myNone.Click += (a, z) =>
            {
                foreach (CurveDiagramItem single in m_contCurve)
                {
                    single.MarkerStyle = MarkerStyle.None;
                }

            };
            #endregion

            #region Chart mode combobox

            // Chart mode combo box; selections go through EH_ComboBox_SelectedIndexChanged to the
            // ChartType setter.
            this.m_chartModeChooser = new ToolStripComboBox();
            m_chartModeChooser.AccessibleRole = AccessibleRole.MenuItem;
            m_chartModeChooser.AccessibleName = "CurveDiagramControl.Toolbar.ChartModeChooser";
            m_chartModeChooser.AccessibleDescription = "Combobox to choose ChartMode";
            m_chartModeChooser.ToolTipText = ResourceStrings.CAPTION_TOOLBAR_CHARTMODE;
            m_chartModeChooser.AutoToolTip = false;
            m_chartModeChooser.Font = this.Font;
            m_chartModeChooser.ComboBox.Items.Add(ChartType.Static); // strip, scope and sweep mode are added as the 
            m_chartModeChooser.ComboBox.SelectedIndex = 0;           // timer axis is added.
            m_chartModeChooser.ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_chartModeChooser.ComboBox.SelectedIndexChanged += this.EH_ComboBox_SelectedIndexChanged;
            m_toolBar.Items.Add(m_chartModeChooser);

            #endregion

            #region backgroundColor
            ToolStripDropDownButton bgColorGroup = new ToolStripDropDownButton(ResourceStrings.STRING_BACKCOLOR);
            ToolStripDropDown dd = new ToolStripDropDown();
            bgColorGroup.DropDown = dd;
            bgColorGroup.DropDownDirection = ToolStripDropDownDirection.BelowRight;
            bgColorGroup.ShowDropDownArrow = true;
            bgColorGroup.DropDownDirection = ToolStripDropDownDirection.Left;
            bgColorGroup.ShowDropDownArrow = false;

            ToolStripButton bgColorBlack = new ToolStripButton(ResourceStrings.COLOR_BLACK);
            bgColorBlack.BackColor = Color.Black;
            bgColorBlack.ForeColor = Color.White;
            bgColorBlack.Click += this.EH_Toolbar_colorButtonClick;
            ToolStripButton bgColorWhite = new ToolStripButton(ResourceStrings.COLOR_WHITE);
            bgColorWhite.BackColor = Color.White;
            bgColorWhite.ForeColor = Color.Black;
            bgColorWhite.Click += this.EH_Toolbar_colorButtonClick;
            ToolStripButton bgColorGreen = new ToolStripButton(ResourceStrings.COLOR_GREEN);
            bgColorGreen.BackColor = Color.DarkOliveGreen;
            bgColorGreen.ForeColor = Color.White;
            bgColorGreen.Click += this.EH_Toolbar_colorButtonClick;

            dd.Items.AddRange(new ToolStripItem[] { bgColorBlack, bgColorWhite, bgColorGreen });
            #endregion

            #region markerGroup
            ToolStripSplitButton markerGroup = new ToolStripSplitButton(ResourceStrings.STRING_MARKER);
            markerGroup.DropDownItems.AddRange(new ToolStripItem[] { myAll, myFirst, myLast, myNone });
            #endregion


            this.m_toolBar.FontChanged += ToolBar_FontChanged;

            this.ToolBar_InitEditElements();

            #region LinkAxis

            this.m_linkManagerButton = new ToolStripDropDownButton();
            m_linkManagerButton.Enabled = false;
            m_linkManagerButton.AccessibleRole = AccessibleRole.MenuItem;
            m_linkManagerButton.AccessibleName = "CurveDiagramControl.CurveManagerButton";
            m_linkManagerButton.AccessibleDescription = "Button to open CurveManager";
            m_linkManagerButton.ToolTipText = ResourceStrings.TOOLTIP_BUTTON_LINK;
            m_linkManagerButton.AutoToolTip = false;
            m_linkManagerButton.Text = ResourceStrings.STRING_LINKAXES;
            this.l_linkManagerDropDown = new ToolStripDropDown();
            m_linkManagerButton.DropDown = l_linkManagerDropDown;
            m_toolBar.Items.Add(m_linkManagerButton);

            // The link dialog starts without axes. EH_LinkManagerDropDown_Opening fills them in
            // each time the drop-down opens, and the dialog calls Delegate_Link_Axes.
            linkAxisDialog = new LinkAxesControl(null, null, Delegate_Link_Axes);
            ToolStripControlHost l_tempLinkMenu = new ToolStripControlHost(linkAxisDialog);
            l_tempLinkMenu.AccessibleRole = AccessibleRole.MenuItem;
            l_tempLinkMenu.AccessibleName = "CurveDiagramControl.CurveManagerHost";
            l_tempLinkMenu.AccessibleDescription = "Host for AxesLinkDialog";
            this.l_linkManagerDropDown.Items.Add(l_tempLinkMenu);

            this.l_linkManagerDropDown.Opening += EH_LinkManagerDropDown_Opening;

            // Print document whose page EH_printDocument_PrintPage draws.
            m_printDocument = new PrintDocument();
            m_printDocument.DocumentName = "CurveDiagramControl";
            enterInfoDialog = new PrintInformationForm();
            m_printDocument.PrintPage += EH_printDocument_PrintPage;
            ToolStripButton buttonPrint = new ToolStripButton(ResourceStrings.STRING_PRINT);
            buttonPrint.AccessibleRole = AccessibleRole.MenuItem;
            buttonPrint.AccessibleName = "CurveDiagramControl.Toolbar.Print";
            buttonPrint.AccessibleDescription = "Print current viewport";
            buttonPrint.ToolTipText = ResourceStrings.TOOLTIP_PRINT;
            buttonPrint.AutoToolTip = false;
            buttonPrint.Click += EH_PrintButton_Click;
            m_toolBar.Items.Add(buttonPrint);
            #endregion
        }

        /// <summary>
        /// The items are ChartType values, so the selected item casts back directly. Focus returns
        /// to the curve area so its key handlers keep receiving keys.
        /// </summary>
        private void EH_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ChartType = (ChartType)m_chartModeChooser.ComboBox.SelectedItem;
            m_curveAreaControl.Focus();
        }

        /// <summary>
        /// Linking is offered only when the edit curve uses an x axis other than the main one; the
        /// main x axis leads and the edit curve's axis follows. Otherwise the drop-down closes as
        /// soon as it opens.
        /// </summary>
        private void EH_LinkManagerDropDown_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_editCurve != null && m_contAxis.GetMainXAxis() != m_editCurve.XAxis)
            {
                linkAxisDialog.LeadingAxis = m_contAxis.GetMainXAxis();
                linkAxisDialog.FollowingAxis = m_editCurve.XAxis;
            }
            else
                this.l_linkManagerDropDown.Close();
        }

        /// <summary>
        /// Shows the optional info dialog, then the print dialog, then a preview. The page is
        /// printed only when the preview also returns OK.
        /// </summary>
        private void EH_PrintButton_Click(object sender, EventArgs e)
        {
            if (enterInfoDialog.AllowShow)
                enterInfoDialog.ShowDialog();
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = m_printDocument;
                if (dialog.ShowDialog() == DialogResult.OK)
                {


                    using (PrintPreviewDialog previewDialog = new PrintPreviewDialog())
                    {
                        previewDialog.Document = m_printDocument;


                        if (previewDialog.ShowDialog() == DialogResult.OK)
                            m_printDocument.Print();
                    }
                }
            }
        }

        /// <summary>
        /// Renders the current view area into a bitmap and scales it to the margin width, keeping
        /// its aspect ratio, so 800x400 at a 600-pixel margin width becomes 600x300. The current
        /// time goes above it and the info text below it, and a 2-pixel border frames the chart.
        /// </summary>
        private void EH_printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Bitmap image = new Bitmap(m_CurveDiagramViewArea.Width, m_CurveDiagramViewArea.Height))
            {
                m_CurveDiagramViewArea.DrawToBitmap(image, new Rectangle(0, 0, image.Width, image.Height));
                GraphicsUnit gu = GraphicsUnit.Pixel;
                double ratio = (double)e.MarginBounds.Width / (double)image.Width;

                Rectangle relateivChartRec = new Rectangle(e.MarginBounds.Location, new Size(e.MarginBounds.Width, (int)(image.Height * ratio)));

                e.Graphics.DrawImage(image, relateivChartRec, image.GetBounds(ref gu), gu);

                using (Font myFont = new Font(this.Font.FontFamily, 10, FontStyle.Underline))
                    e.Graphics.DrawString(DateTime.UtcNow.ToLocalTime().ToString(), myFont, Brushes.Black, new Point(e.MarginBounds.Left, e.MarginBounds.Top - 20));

                using (Font myFont = new Font(this.Font.FontFamily, 10))
                    e.Graphics.DrawString(enterInfoDialog.InfoText, myFont, Brushes.Black, new PointF(e.MarginBounds.Left, (float)(e.MarginBounds.Top + image.Height * ratio + 5)));

                using (Pen borderPen = new Pen(Color.Black, 2))
                {

                    e.Graphics.DrawRectangle(borderPen, relateivChartRec);
                }
            }
        }

        /// <summary>
        /// Toolbar zoom buttons: each one zooms all vertical or all horizontal axes in or out by
        /// one step.
        /// </summary>
        private void EH_zoom_in_v_Click(object sender, EventArgs e)
        {
            foreach (AxisControl axis in this.m_contAxis.ListVerticalAxis)
            {
                axis.ZoomIn();
            }
        }

        private void EH_zoom_in_h_Click(object sender, EventArgs e)
        {
            foreach (AxisControl axis in this.m_contAxis.ListHorizontalAxis)
            {
                axis.ZoomIn();
            }
        }

        private void EH_zoom_out_v_Click(object sender, EventArgs e)
        {
            foreach (AxisControl axis in this.m_contAxis.ListVerticalAxis)
            {
                axis.ZoomOut();
            }
        }

        private void EH_zoom_out_h_Click(object sender, EventArgs e)
        {
            foreach (AxisControl axis in this.m_contAxis.ListHorizontalAxis)
            {
                axis.ZoomOut();
            }
        }

        private void ToolBar_ButtonSave_Click(object sender, EventArgs e)
        {
            this.SaveCurve();
        }

        private void ToolBar_ButtonOpen_Click(object sender, EventArgs e)
        {
            this.ImportCurve();
        }

        /// <summary>
        /// Applies the control's font, not the toolbar's, to every toolbar item and to the curve
        /// manager.
        /// </summary>
        private void ToolBar_FontChanged(object sender, EventArgs e)
        {
            foreach (ToolStripItem item in this.m_toolBar.Items)
            {
                item.Font = this.Font;
            }

            if (this.m_curveManager != null)
            {
                this.m_curveManager.Font = this.Font;
            }
        }

        /// <summary>
        /// Takes both colors from the clicked button, so black, white and green each come with
        /// their own text color for the legend.
        /// </summary>
        private void EH_Toolbar_colorButtonClick(object sender, EventArgs e)
        {
            ToolStripButton colorButton = (sender as ToolStripButton);
            BoardBackColor = colorButton.BackColor;
            BoardForeColor = colorButton.ForeColor;
        }

        /// <summary>
        /// Strg with Space on the outer control zooms every axis in; Modifiers must be exactly
        /// Control.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space && e.Modifiers == Keys.Control)
            {
                foreach (AxisControl axis in this.m_contAxis)
                {
                    axis.ZoomIn();
                }
            }
        }

        /// <summary>
        /// Keeps axes and layout in step with the font. The null check skips the work while the
        /// containers are not built yet. Otherwise each axis gets the font, the container equalizes
        /// axis sizes, and layout and legend are rebuilt.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.m_default_font = this.Font;
            if (m_contAxis != null && m_contCurve != null)
            {
                this.m_contAxis.Font = this.Font;
                foreach (AxisControl axis in m_contAxis)
                {
                    axis.Font = this.Font;
                }
                this.m_contAxis.EqualAxisSizes();
                this.SetLayout();
                this.SetLegend();
            }

        }

        #endregion

        protected override void UpdateColors()
        {
        }

        /// <summary>
        /// Releases the helpers the control owns: edge rulers, axis container, grid, zoom, legend
        /// brush, the curve manager button's background image and every placed ruler. It then
        /// empties the curve container before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.m_firstRuler_vertical != null)
            {
                this.m_firstRuler_vertical.Dispose();
                this.m_firstRuler_vertical = null;
            }
            if (this.m_firstRuler_horizontal != null)
            {
                this.m_firstRuler_horizontal.Dispose();
                this.m_firstRuler_horizontal = null;
            }
            if (this.m_contAxis != null)
            {
                this.m_contAxis.Dispose();
                this.m_contAxis = null;
            }
            if (this.m_grid != null)
            {
                this.m_grid.Dispose();
                this.m_grid = null;
            }
            if (this.m_zoom != null)
            {
                this.m_zoom.Dispose();
                this.m_zoom = null;
            }

            if (this.m_foreColorBrush != null)
            {
                this.m_foreColorBrush.Dispose();
                this.m_foreColorBrush = null;
            }
            if (m_curveManagerButton.BackgroundImage != null)
            {
                m_curveManagerButton.BackgroundImage.Dispose();
                m_curveManagerButton.BackgroundImage = null;
            }

            if (this.m_rulerList != null)
            {
                foreach (Ruler r in this.m_rulerList)
                {
                    r.Dispose();
                }
                this.m_rulerList.Clear();
                this.m_rulerList = null;

            }

            if (this.m_contCurve != null)
            {
                this.m_contCurve.Clear();
                this.m_contCurve = null;
            }

            base.Dispose(disposing);
        }

        #region curveManager


        /// <summary>
        /// Handles a new selection in the curve manager. A node that is not a curve passes the
        /// selection to its first child; as a TreeView selection this runs the handler again for
        /// that child before the outer call continues. The deselect node disables export and
        /// monotony. The previous edit curve is reported through CurveEdited, then the curve named
        /// by the selected node becomes the edit curve. With an edit area, the selection and edit
        /// points are dropped, the panel cleared, the chart set to Static for a curve, and the
        /// table collapsed.
        /// </summary>
        private void CurveManager_SelectedIndexChanged(object sender, TreeViewEventArgs e)
        {
            m_curveManagerButton.DropDown.Close();

            // prevent hierachie
            if (!(e.Node.Tag is CurveDiagramItem))
            {
                if (e.Node.FirstNode != null)
                {
                    m_curveManager.SelectedNode = e.Node.FirstNode;
                }
                if (e.Node.Equals(m_curveManager.Nodes[0]))
                {
                    m_buttonSave.Enabled = false;
                    m_monotonCheck.Enabled = false;
                }
            }
            // change mangaer image
            m_curveManagerButton.Text = m_curveManager.SelectedNode.Text;
            if (this.m_editCurve != null)
            {
                this.OnCurveEdited(new CurveEditedEventArgs(m_editCurve));
            }
            this.m_editCurve = this.m_contCurve.GetCurve(m_curveManager.SelectedNode.Name);
            // if curve is underlying curve
            if (this.m_editCurve != null)
            {
                this.m_buttonSave.Enabled = true;
                // Monotony is offered only when at least one of the curve's dimensions is not
                // Fixed.
                if (this.m_editCurve.HandlingXValues != ValueItem.HandlingType.Fixed || this.m_editCurve.HandlingYValues != ValueItem.HandlingType.Fixed)
                    this.m_monotonCheck.Enabled = true;
                else
                    this.m_monotonCheck.Enabled = false;
                m_curveManagerButton.Image = this.m_editCurve.MarkerImage;

            }
            // if curve ist no longer there
            else
            {
                // Without a curve, the node's own image is shown when its index is above 0, since
                // image 0 is the blank one.
                if (e.Node.SelectedImageIndex > 0 && e.Node.SelectedImageIndex < m_curveManager.ImageList.Images.Count)
                {
                    m_curveManagerButton.Image = m_curveManager.ImageList.Images[e.Node.SelectedImageIndex];
                }
                else
                {
                    m_curveManagerButton.Image = null;
                }
                m_editPoints = null;
            }


            // if EditComponent existing
            if (m_CurveDiagramEditArea != null)
            {
                m_editDragPoints.Clear();
                this.m_editPoints = null;
                m_CurveDiagramEditArea.Controls.Clear();
                if (m_editCurve != null)
                {
                    this.ChartType = ChartType.Static;
                }

                if (m_editPoints == null && m_splitControlPanel != null)
                {
                    m_splitControlPanel.Panel2Collapsed = true;
                    m_tableSwitch.Checked = false;
                }

                this.m_curveAreaControl.Invalidate();
            }
        }

        protected virtual void OnCurveEdited(CurveEditedEventArgs curveEditedEventArgs)
        {
            if (this.CurveEdited != null)
            {
                this.CurveEdited.Invoke(this, curveEditedEventArgs);
            }
        }



        /// <summary>
        /// Sizes the tree to hold every node at all levels plus 5 pixels, and the drop-down 5
        /// pixels larger; 6 nodes of height 16 give 101. The tree is then fully expanded.
        /// </summary>
        private void CurveManager_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // resize cueve manager to fit all nodes
            m_curveManager.Height = m_curveManager.ItemHeight * m_curveManager.GetNodeCount(true) + 5;
            (sender as ToolStripDropDown).Size = new Size(m_curveManager.Size.Width + 5, m_curveManager.Size.Height + 5);

            m_curveManager.ExpandAll();
        }


        /// <summary>
        /// Checking a curve node toggles that curve's visibility, and any check change repaints.
        /// </summary>
        private void CurveManager_AfterCheck(object sender, TreeViewEventArgs e)
        {

            if (e.Node.Tag is CurveDiagramItem)
            {
                (e.Node.Tag as CurveDiagramItem).ItemVisibel = e.Node.Checked;
                m_curveManagerButton.DropDown.Close();
            }
            this.m_curveAreaControl.Invalidate();
        }
        #endregion

        #region Events
        /// <summary>
        /// A drop re-sorts the axes and rebuilds the layout.
        /// </summary>
        private void CurveDiagramControl_DragDrop(object sender, DragEventArgs e)
        {
            m_contAxis.SortContainer();
            this.SetLayout();
        }

        /// <summary>
        /// Accepts only axis drags, probing each axis type by its own data format. The axis follows
        /// the mouse, offset by the point where it was grabbed and by the toolbar height. Crossing
        /// the middle of the curve area moves a left axis to the right side or the reverse; with a
        /// 600-pixel area, a left axis dragged to x 350 becomes a right axis. Otherwise the layout
        /// is only rebuilt when SortContainer reports a new order.
        /// </summary>
        private void CurveDiagramControl_DragOver(object sender, DragEventArgs e)
        {
            bool isAxis = e.Data.GetDataPresent(typeof(AxisControl));
            AxisControl axis = e.Data.GetData(typeof(AxisControl)) as AxisControl;
            if (!isAxis)
            {
                isAxis = e.Data.GetDataPresent(typeof(DateTimeAxisControl));
                axis = e.Data.GetData(typeof(DateTimeAxisControl)) as DateTimeAxisControl;
            }
            if (!isAxis)
            {
                isAxis = e.Data.GetDataPresent(typeof(DigitalAxisControl));
                axis = e.Data.GetData(typeof(DigitalAxisControl)) as DigitalAxisControl;
            }
            if (!isAxis)
            {
                isAxis = e.Data.GetDataPresent(typeof(TimeSpanAxisControl));
                axis = e.Data.GetData(typeof(TimeSpanAxisControl)) as TimeSpanAxisControl;
            }



            if (!isAxis)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            e.Effect = DragDropEffects.Move;

            // calculate new location in pixels
            Point mousePoint = this.PointToClient(Control.MousePosition);
            Point originPoint = axis.m_startDragPoint;
            mousePoint.Offset(-originPoint.X, -originPoint.Y);

            if (m_toolBar != null)
            {
                mousePoint.Offset(0, -m_toolBar.Height);
            }

            axis.Location = mousePoint;

            if (axis.Location.X > m_curveAreaControl.Width / 2 && axis.Position == Positioning.Left)
            {
                axis.Position = Positioning.Right;
                m_contAxis.SortContainer();
                this.SetLayout();
                axis.BringToFront();
            }
            else if (axis.Location.X < m_curveAreaControl.Width / 2 && axis.Position == Positioning.Right)
            {
                axis.Position = Positioning.Left;
                m_contAxis.SortContainer();
                this.SetLayout();
                axis.BringToFront();
            }
            else if (m_contAxis.SortContainer())
            {
                this.SetLayout();
                axis.BringToFront();
            }
        }

        /// <summary>
        /// Limits data requests from the timer axis to one per 20 seconds, unless the event asks
        /// for an immediate update.
        /// </summary>
        private void CurveDiagramControl_TimerAxisViewChanged(object sender, AxisViewChangedEventArgs e)
        {

            if (e.UpdateNow || m_timeToUpdate < System.DateTime.UtcNow.ToLocalTime())
            {
                this.Get_NewData();
                m_timeToUpdate = DateTime.UtcNow.ToLocalTime().Add(new System.TimeSpan(0, 0, 20));
            }
        }

        /// <summary>
        /// Updates the curves on the axis that changed. DateTime axes that report a pixel offset
        /// only shift their curves by the opposite offset. Other changes recalculate each curve's
        /// line, full or reduced according to its flag, and use the edit curve instance when the ID
        /// matches. Rulers, curve area and relation bars then refresh.
        /// </summary>
        private void CurveDiagramControl_AxisViewChanged(object sender, AxisViewChangedEventArgs e)
        {
            if (m_contCurve.Count == 0)
            {
                m_curveAreaControl.Invalidate();
                return;
            }

            if (sender.GetType() == typeof(DateTimeAxisControl) && !Double.IsNaN(e.PixelOffset))
            {
                // Shifting by the negated offset moves the already computed points instead of
                // recalculating them.
                foreach (string temp in (sender as AxisControl).CurveIds)
                {
                    CurveDiagramItem curve = m_contCurve.GetCurve(temp);
                    curve.ShiftCurve(-e.PixelOffset);
                }
            }
            else
            {
                foreach (string temp in (sender as AxisControl).CurveIds)
                {
                    CurveDiagramItem curve;

                    if (this.m_editCurve != null && this.m_editCurve.Id == temp)
                        curve = m_editCurve;
                    else
                        curve = m_contCurve.GetCurve(temp);

                    if (curve.Flag == drawFlags.normal)
                        curve.CalculateCurveLine();
                    else
                        curve.calculateReducedCurveLine();
                }
            }

            // Reassigning each ruler its own position makes it recompute its readout against the
            // moved axis.
            foreach (Ruler r in m_rulerList)
                r.Position = r.Position;

            m_curveAreaControl.Invalidate();
            this.SetVerhaeltnisAnzeige();
        }

        /// <summary>
        /// A resized axis recalculates its curves the same way and refreshes the rulers and the
        /// curve area.
        /// </summary>
        internal void AxisControl_SizeChanged(object sender, EventArgs e)
        {
            foreach (string temp in (sender as AxisControl).CurveIds)
            {
                CurveDiagramItem curve = m_contCurve.GetCurve(temp);
                if (curve.Flag == drawFlags.normal)
                    curve.CalculateCurveLine();
                else
                    curve.calculateReducedCurveLine();
            }

            foreach (Ruler r in m_rulerList)
                r.Position = r.Position;

            m_curveAreaControl.Invalidate();
        }

        #endregion

        #region Context Menu

        private void SplitControlPanel_SplitterMoved(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Cancels the context menu whenever the pointer is inside any axis; the screen position is
        /// converted into each axis' client coordinates for the test.
        /// </summary>
        private void contextMenuStrip_cancelOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // if no right mouse event on an axis - prevent contextmenu

            // mousepos in this control
            System.Drawing.Point mousePosition = Control.MousePosition;
            foreach (AxisControl axis in this.m_contAxis)
            {
                // mouse in the axis, so prevent contextmenu
                System.Drawing.Point relPoint = axis.PointToClient(mousePosition);
                if (axis.ClientRectangle.Contains(relPoint))
                    e.Cancel = true;
            }
        }

        private void m_Generator_CurveGenerated(object sender, EventArgs e)
        {
            this.m_curveAreaControl.Invalidate();
        }
        #endregion

        /// <summary>
        /// Curve area surface. SetDoubleBuffered exposes the protected DoubleBuffered property so
        /// that double-buffered painting can be switched on from outside.
        /// </summary>
        private sealed class CurveAreaControl : UserControl
        {

            public void SetDoubleBuffered()
            {
                this.DoubleBuffered = true;
            }
        }

        /// <summary>
        /// Delegates for the CurveEdited and DataRequired events.
        /// </summary>
        internal delegate void CurveEditedEventHandler(object sender, CurveEditedEventArgs e);
        internal delegate void DataRequiredEventHandler(object sender, DataRequiredEventArgs e);


    }
}
