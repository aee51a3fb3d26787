using Siemens.Automation.Edd.BaseUI.Controls.SubControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Summary description for AxisControl.
    /// </summary>
    public class AxisControl : UserControl
    {
        #region -- region for treeview implementation --
        internal List<string> CurveIds = new List<string>();//list of curve ids that are displayed with this Axis
        #endregion

        #region -- instance counter --
        /// <summary>
        /// Counts instances made by the parameterless constructor. Its current value forms the
        /// default id and label, and it is raised only after the chained constructor has run, so
        /// the first such axis is named with 0.
        /// </summary>
        internal static int static_InstanceCount { get; set; }
        #endregion

        //variables for the MinMax box
        protected internal bool m_axisUpToDate = false;

        #region -- constants -- 
        /// <summary>
        /// basis catch shorter values than 0 and 1 in logarithmic mode
        /// </summary>
        internal const int basis10 = 10;
        /// <summary>
        /// Parameter for calculating the y coordinate for legends for value labels 
        /// </summary>
        internal const int two = 2;
        #endregion

        #region -- enumerations --
        /// <summary>
        /// sets the Zoomingdirection which means which value(s) will stay constant when zooming
        /// </summary>
        internal enum Zooming
        {
            /// <summary>the MinValue stays where it is</summary>
            MinFixed = 0,
            /// <summary>the MaxValue stays where it is</summary>
            MaxFixed = 1,
            /// <summary>Min and Max value get scrolled</summary>
            Scroll = 2,
            /// <summary>Max and Min are locked</summary>
            Empty = 3
        }
        #endregion

        //enumeration for indicating whether Zooming in, out or Scrolling
        #region -- Data variables --
        #region variables for the whole control - 'global' variables
        internal string m_id;
        /// <summary>
        /// Title text. Wherever the title is drawn it is followed by two spaces and m_constantUnit.
        /// </summary>
        internal string m_label;
        /// <summary>
        /// Span m_max - m_min as of the last CalculateAxisParameters run that got past its early
        /// returns, in stored units (decades in logarithmic mode). ZoomIn and ZoomOut step by a
        /// tenth of it.
        /// </summary>
        internal double m_axisRange;
        /// <summary>
        /// Axis range and its hard limits. In logarithmic mode all four hold base-10 exponents, so
        /// a range of 1 to 1000 is stored as 0 and 3, and the getters of MinValue, MaxValue,
        /// MinExtreme and MaxExtreme raise them back with Math.Pow(10, x). In linear mode the
        /// limits start at the full double range.
        /// </summary>
        internal double m_minExtreme, m_maxExtreme, m_min = -1, m_max = 1;

        /// <summary>
        /// Tooltip text. InitControl copies it into m_tooltip once, so later changes through Help
        /// or Init do not reach the tooltip.
        /// </summary>
        internal string m_help;
        internal string m_constantUnit;
        /// <summary>
        /// Range given to the constructor, kept in the caller's units before any conversion to
        /// exponents. A double click restores it through SetMinMaxValue.
        /// </summary>
        internal double m_rangeMin;
        internal double m_rangeMax;
        #endregion

        #region Parameters for Design
        //parameters for the design of the axis in general

        internal Positioning m_position;

        internal Font m_defaultFont;
        /// <summary>
        /// Bold copy of the control font. AxisControl_FontChanged rebuilds it and Dispose releases
        /// it.
        /// </summary>
        internal Font m_Font_Bold;
        #endregion

        #region -- Mode variables
        /// <summary>
        /// Linear or logarithmic. Decides whether m_min, m_max and the limits are exponents and
        /// which branch every calculation, label and formatting routine takes.
        /// </summary>
        internal Mode m_mode;
        /// <summary>
        /// Pixel offsets of ticks measured from the start of the value range (position minus
        /// LegendBuffer). It holds major ticks in both modes and minor ticks only in logarithmic
        /// mode. Each label calculation replaces it and GetGrid hands it out.
        /// </summary>
        internal List<float> m_grid = new List<float>();
        #endregion

        #region variables for zooming implementation
        /// <summary>
        /// Zoom kind of the drag in progress. Empty means no drag, and while it is anything else
        /// the Paint handler draws nothing.
        /// </summary>
        internal Zooming m_zoomingMode = Zooming.Empty;
        /// <summary>
        /// Zoom kind that a plain left-button drag uses, derived from the two lock buttons. Neither
        /// locked scrolls, one locked keeps that end fixed, and both locked gives Empty, which
        /// blocks the drag.
        /// </summary>
        internal Zooming m_standardZoomMode = Zooming.Scroll;
        /// <summary>
        /// Index into m_incrementsArray of the current major tick spacing. It persists between
        /// recalculations, so each search in CalculateAxisParameters starts from the last chosen
        /// spacing. In the linear table 9 selects 0.25.
        /// </summary>
        internal int m_increaseIndex = 9;
        #endregion

        //variables for the design of the axis
        internal Pen m_littleLegendPen = new Pen(SystemColors.ControlDark);
        /// <summary>
        /// Pen for major ticks and the end marks of vertical axes. The minor tick pen above is
        /// built with the same colour.
        /// </summary>
        internal Pen m_legendPen = new Pen(SystemColors.ControlDark);
        internal Brush m_stringBrush = new SolidBrush(Color.Black);

        /// <summary>
        /// When false the title is skipped. Value labels are still drawn.
        /// </summary>
        internal bool m_labelOnOff;

        //Axis Controls
        internal Extension m_extension;

        /// <summary>
        /// Lock buttons for the two ends. A checked lock makes the MinValue or MaxValue setter
        /// ignore assignments, makes SetMinMaxValue keep that end, disables the matching value box
        /// and feeds m_standardZoomMode.
        /// </summary>
        internal SwitchButton m_lockMin, m_lockMax;

        /// <summary>
        /// Editable min and max boxes, created as NeueTextBox and used as TextBox. Enter or loss of
        /// focus parses the text and assigns MinValue or MaxValue, and those setters write the
        /// accepted or kept value back into the box.
        /// </summary>
        internal Control m_MinValueTextBox, m_MaxValueTextBox;

        /// <summary>
        /// Shows m_help, plus a cascading line with the two limits as stored, which are exponents
        /// in logarithmic mode.
        /// </summary>
        internal ExtendedToolTip m_tooltip;

        /// <summary>
        /// Another axis that receives this axis's mouse down, move and up events, so a drag on one
        /// zooms both. Each axis reads the coordinates against its own client area.
        /// </summary>
        internal AxisControl m_linkedAxis;
        #endregion

        #region -- zoom implementation --
        /// <summary>
        /// Preview counterparts of the calculation fields further down. zoomCalculateAxisParameters
        /// fills them during a drag and zoomPaint and zoomPaintVertical read them, so the committed
        /// values stay as they are until the mouse is released.
        /// </summary>
        internal double m_zoomIncreaseValue;
        internal double m_zoomBeginValue;
        internal double m_zoomEndValue;
        internal double m_zoomValuePerPixel;
        internal double m_zoomPixelPerLittleTick;
        internal double m_zoomPixelPerTick;
        internal double m_zoomPixelPerUnit;
        /// <summary>
        /// Client point of the press that started the drag, reset to PointF.Empty on release. Every
        /// move is computed from this point, so the change applied is the total since the press and
        /// not a sum of small steps.
        /// </summary>
        internal PointF m_zoomStart;
        /// <summary>
        /// Latest pointer position during a drag.
        /// </summary>
        internal PointF m_zoomPosition;
        /// <summary>
        /// Set through ZoomEnabled. When true, OnMouseDown still handles focus and the linked axis
        /// but returns before choosing a zoom mode.
        /// </summary>
        internal bool m_zoomDisabled;
        #endregion

        #region -- AxisCalculation variables --
        //variables for zooming in
        internal double[] m_incrementsArray;

        //helperarray to keep track of all ticks between two unit-ticks depending on the track chosen, necessary to calculate the position of the smaller lines
        internal int[] m_sectionTicks;

        //parameter for grid, zoom, calculating
        internal double m_increaseValue;
        /// <summary>
        /// These are multiples of m_increaseValue inside the range, chosen by
        /// CalculateBeginEndValue so that their labels are not clipped at the ends.
        /// </summary>
        internal double m_beginValue, m_endValue; //first and last Value to draw

        //variables for calculating position on the axis
        internal int m_legendBuffer;
        /// <summary>
        /// Legend buffer as computed by CalculateDesign for horizontal axes.
        /// </summary>
        internal double m_minimalLegendBuffer;
        /// <summary>
        /// Inverse of m_pixelPerUnit, used by private_getValueAtPosition. A range of 0..10 over 200
        /// pixels gives 0.05.
        /// </summary>
        internal double m_valuePerPixel;
        /// <summary>
        /// Distance between minor ticks: pixels per major tick divided by the section tick count
        /// plus one.
        /// </summary>
        internal double m_pixelPerLittleTick;
        /// <summary>
        /// Pixel distance between two major ticks, spacing times pixels per unit.
        /// </summary>
        internal double m_pixelPerTick;
        /// <summary>
        /// Pixels per stored unit, which is one decade in logarithmic mode.
        /// </summary>
        internal double m_pixelPerUnit;
        //variables for drawing the axis
        internal List<PointF> m_legendPositionArray;
        /// <summary>
        /// Major tick segments. Together with the minor tick segments, the label strings and their
        /// anchor points they are rebuilt by the label routines. The Paint handler draws them only
        /// when all four lists exist, and it pairs strings with anchor points by index.
        /// </summary>
        internal List<UnitLine> m_linesBigUnits;
        internal List<UnitLine> m_linesLittleUnits;

        /// <summary>
        /// Layout coordinates across the axis, set by CalculateDesign. Labels anchor at
        /// m_legendPosition, major ticks run from m_ticBeginPosition to m_ticEndPosition, and minor
        /// ticks run to m_littleTicEndPosition. m_titlePosition is the title offset across the
        /// axis.
        /// </summary>
        internal float m_legendPosition, m_ticBeginPosition, m_ticEndPosition, m_titlePosition, m_littleTicEndPosition;
        /// <summary>
        /// Width is the major tick length, half the font height. Minor ticks use half of that.
        /// </summary>
        internal Size m_tickSize;

        internal List<string> m_legendStrings;

        /// <summary>
        /// Client point where a drag-and-drop of the whole axis began, recorded while Space is
        /// held.
        /// </summary>
        internal Point m_startDragPoint;

        /// <summary>
        /// Component container. Dispose releases it when disposing.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region -- overridden events --
        /// <summary>
        /// Signature of AxisViewChanged.
        /// </summary>
        internal delegate void AxisViewChangedEventHandler(object sender, AxisViewChangedEventArgs e);
        /// <summary>
        /// Raised with the new range in stored units (exponents in logarithmic mode) and the
        /// parent's Tag, after MinValue, MaxValue or SetMinMaxValue changes the range, and only
        /// while the control has a parent.
        /// </summary>
        internal virtual event AxisViewChangedEventHandler AxisViewChanged;
        #endregion

        #region -- Properties --
        /// <summary>
        /// Gets/sets whether the axis is displayed linear or logarithmic
        /// </summary>
        public Mode AxisMode
        {
            get { return m_mode; }
            set
            {
                // The range is already in the units of the current mode, so setting that mode
                // again changes nothing.
                if (value == m_mode)
                    return;
                // The mode is stored before the range is reapplied, so SetMinMaxValue below
                // already works in the new mode and converts the old-unit range through it.
                m_mode = value;
                // A minimum of zero or below has no logarithm. In that case the switch is undone,
                // the mode stays linear and nothing else changes.
                if (m_mode == Mode.Logarithmic)
                {
                    //reccomended values that the User chooses best depending on size of the axis
                    if (m_min <= 0)
                    {
                        Trace.WriteLine("CurveDiagramControl.dll AxisControl.AxisMode: negative values can't be displayed in logarithmic mode. Axis is displayed linear");
                        m_mode = Mode.Linear;
                        return;
                    }
                    // Log table in decades per major tick; at index 1 a major tick falls on every
                    // decade. The section tick table is left all zero, and the label routines
                    // place logarithmic minor ticks by decade instead of reading it.
                    m_incrementsArray = new double[] { 1, 2, 5, 10, 20, 50, 100, 250, 500, 2500, 1000, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2000000 };
                    m_increaseIndex = 0;
                    m_sectionTicks = new int[20];
                    m_increaseIndex = 1;

                    // m_min and m_max are still linear values here. SetMinMaxValue takes their
                    // Log10, so 10..1000 becomes 1..3.
                    this.SetMinMaxValue(m_min, m_max);
                }
                else
                {
                    //array for auto-calculating the tick- position on the screen
                    InitLinearIncrementArray();
                    // Index 9 starts the next spacing search at 0.25.
                    m_increaseIndex = 9;

                    // m_min and m_max are exponents here. Raising them back turns 0..3 into
                    // 1..1000, which SetMinMaxValue stores unchanged now that the mode is linear.
                    this.SetMinMaxValue(Math.Pow(10, m_min), Math.Pow(10, m_max));
                }
                this.Invalidate();
            }
        }

        internal int LegendBuffer
        {
            get
            {
                // Pixel margin at each end of the axis before the value range starts. Horizontal
                // axes size it from label widths, while vertical axes set it to 0 in
                // CalculateDesign.
                return m_legendBuffer;
            }
        }

        public double AxisRange
        {
            get
            {
                // In stored units, so decades in logarithmic mode.
                return m_axisRange;
            }
        }
        public bool LabelOnOff
        {
            get
            {
                return m_labelOnOff;
            }
            set
            {
                m_labelOnOff = value;
            }
        }

        internal float PixelPerUnit
        {
            get { return (float)m_pixelPerUnit; }
            // Overwrites the scale directly. The next CalculateAxisParameters run recomputes it
            // from the range and the axis length.
            set { m_pixelPerUnit = value; }
        }
        //public property for zoomdisabling
        /// <summary>
        /// Gets/sets whether the Diagram can be zoomed or not (when you dont need it or you want to program it yourself
        /// </summary>
        public bool ZoomEnabled
        {
            get { return !m_zoomDisabled; }
            // Stored inverted in m_zoomDisabled, which OnMouseDown tests.
            set { m_zoomDisabled = !value; }
        }
        /// <summary>
        /// The unit which will be used during the zoomprocess
        /// </summary>
        public string ConstantUnit
        {
            get { return m_constantUnit; }
            // Text drawn after the label in the title.
            set { m_constantUnit = value; }
        }

        /// <summary>
        /// Gets/sets the position of the control. possible values are Positioning.Left, Top, Bottom, Right - Changing the position has no virtual effect if the control is outside of the parent
        /// </summary>
        public Positioning Position
        {
            get { return m_position; }
            set
            {
                m_position = value;
                // Lays out ticks, value boxes and locks for the new edge. The tick lists are only
                // rebuilt on the next size or range change.
                CalculateDesign();
            }
        }

        /// <summary>
        /// Isnt implemented for the Control
        /// </summary>
        public BorderStyle BorderStyle
        {
            // Always reports None. There is no setter.
            get { return BorderStyle.None; }
        }

        /// <summary>
        /// Returns/Sets the value of the ID for the control
        /// </summary>
        public string ID
        {
            set { m_id = value; }
            get { return m_id; }
        }
        /// <summary>
        /// Returns/Sets the value of the Label of the control
        /// </summary>
        public string Label
        {
            set { m_label = value; }
            get { return m_label; }
        }
        /// <summary>
        /// Gets/Sets the feasible minimum-value
        /// </summary>
        public double MinValue
        {
            get
            {
                // Reads back in the caller's units, so a stored exponent of 2 is returned as 100.
                if (m_mode == Mode.Logarithmic)
                    return Math.Pow(10, m_min);
                else
                    return m_min;
            }
            set
            {
                // A locked minimum ignores every assignment, including those from the value box,
                // Init and MinExtreme.
                if (m_lockMin.Checked)
                    return;
                if (m_mode == Mode.Logarithmic)
                {
                    // Stored as an exponent. Negative input gives NaN and falls back to
                    // m_minExtreme. Zero gives negative infinity, which the clamp below raises to
                    // m_minExtreme.
                    value = Math.Log10(value);
                    if (double.IsNaN(value))
                        value = m_minExtreme;
                }
                // A minimum at or above the current maximum is refused and the box shows the
                // stored minimum again. On a 0..10 axis, entering 12 leaves 0 in place and the box
                // reads 0.000.
                if (value >= m_max)
                {
                    m_MinValueTextBox.Text = FormatValue(m_min);
                    return;
                }
                // Values below the lower limit are raised to it.
                if (value < m_minExtreme)
                    value = m_minExtreme;

                m_min = value;
                m_MinValueTextBox.Text = FormatValue(m_min);

                // The axis length excludes the legend buffer at both ends. It is the width for
                // horizontal axes and the height for vertical ones.
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    this.CalculateAxisParameters(this.Width - 2 * m_legendBuffer);
                }
                else if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    this.CalculateAxisParameters(this.Height - 2 * m_legendBuffer);
                }
                if (this.Parent != null)
                {
                    // The event carries the parent's Tag, so it is only raised when there is a
                    // parent.
                    this.OnAxisViewChanged(new AxisViewChangedEventArgs(m_min, m_max, this.Parent.Tag));
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Overridden function to handle changes of the Axis View
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAxisViewChanged(AxisViewChangedEventArgs e)
        {
            // Calls the subscribers, if any. Derived classes can override this to act before or
            // instead of raising the event.
            if (AxisViewChanged != null)
                AxisViewChanged(this, e);
        }

        /// <summary>
        /// Gets/Sets the feasible maximum-value
        /// </summary>
        public double MaxValue
        {
            get
            {
                if (m_mode == Mode.Logarithmic)
                    return Math.Pow(10, m_max);
                else
                    return m_max;
            }
            set
            {
                // Mirror of the MinValue setter for the upper end. A locked maximum ignores every
                // assignment.
                if (m_lockMax.Checked)
                    return;
                if (m_mode == Mode.Logarithmic)
                {
                    // Negative input gives NaN and falls back to m_maxExtreme, the highest allowed
                    // exponent.
                    value = Math.Log10(value);
                    if (double.IsNaN(value))
                        value = m_maxExtreme;
                }
                // A maximum not above the current minimum is refused, and the box shows the stored
                // maximum again.
                if (value <= m_min)//value doesnt stand for m_max (either new or old)
                {
                    m_MaxValueTextBox.Text = FormatValue(m_max);
                    return;
                }
                // Values above the upper limit are lowered to it.
                if (value > m_maxExtreme)
                    value = m_maxExtreme;
                m_max = value;
                m_MaxValueTextBox.Text = FormatValue(m_max);

                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    this.CalculateAxisParameters(this.Width - 2 * m_legendBuffer);
                }
                else if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    this.CalculateAxisParameters(this.Height - 2 * m_legendBuffer);
                }
                if (this.Parent != null)
                {
                    this.OnAxisViewChanged(new AxisViewChangedEventArgs(m_min, m_max, this.Parent.Tag));
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// returns the linked axis
        /// </summary>
        public AxisControl LinkedAxis
        {
            get
            {
                return m_linkedAxis;
            }
            set
            {
                // Only this axis forwards events to the target. The target's own link is left as
                // it is.
                m_linkedAxis = value;
            }
        }

        /// <summary>
        /// Gets/Sets an extreme for lowering the min-value below the current one.
        /// NOTE: do this before filling in data because MaxExtreme might be bigger than the drawn measured values which displaces the axis
        /// </summary>
        public double MinExtreme
        {
            get
            {
                if (m_mode == Mode.Logarithmic)
                    return Math.Pow(10, m_minExtreme);
                else
                    return m_minExtreme;
            }
            set
            {                // check if values inside valid range
                // The comparison is in the caller's units through the MaxExtreme getter. A lower
                // limit above the upper limit is ignored.
                if (value > MaxExtreme)
                    return;
                // check if current range is inside valid range
                if (value > MinValue)
                {
                    // check if range became invalid
                    if (value > MaxValue)
                        MaxValue = (value + MaxExtreme) / 2;
                    // If the current minimum lies below the new limit it is pulled up to it. When
                    // even the maximum lies below the limit, the maximum first moves to the
                    // midpoint between the limit and MaxExtreme. On a linear 0..10 axis with
                    // MaxExtreme 100, setting 20 moves the maximum to 60 and then the minimum to
                    // 20.
                    MinValue = value;
                }
                if (m_mode == Mode.Logarithmic)
                {
                    value = Math.Log10(value);
                    if (double.IsNegativeInfinity(value))
                    {
                        // Log10(0) is negative infinity. Such a limit is traced and replaced by
                        // the exponent -3, that is 0.001.
                        Trace.WriteLine(this.ID + ": Please insert MinExtreme > 0");
                        value = -3;
                    }
                }
                // Stored as an exponent in logarithmic mode, like m_min.
                m_minExtreme = value;
            }
        }

        /// <summary>
        /// Gets/Sets an extreme for increasing the max-value over the current one.
        /// NOTE: do this before filling in data because MaxExtreme might be bigger than the drawn measured values which displaces the axis
        /// </summary>
        public double MaxExtreme
        {
            get
            {
                if (m_mode == Mode.Logarithmic)
                    return Math.Pow(10, m_maxExtreme);
                else
                    return m_maxExtreme;
            }

            set
            {
                // check if values inside valid range
                if (value < MinExtreme)
                    return;
                // check if current range is inside valid range
                if (value < MaxValue)
                {
                    // check if range became invalid
                    if (value < MinValue)
                        MinValue = (value + MinExtreme) / 2;
                    // Mirror of MinExtreme. An upper limit below the current maximum pulls the
                    // maximum down to it. When even the minimum lies above the limit, the minimum
                    // first moves to the midpoint between the limit and MinExtreme.
                    MaxValue = value;
                }
                if (m_mode == Mode.Logarithmic)
                {
                    // Stored as an exponent in logarithmic mode.
                    value = Math.Log10(value);
                }
                m_maxExtreme = value;
            }
        }

        /// <summary>
        /// Gets/Sets the help string to display as a pop up
        /// </summary>
        public String Help
        {
            get { return m_help; }
            set { m_help = value; }
        }
        #endregion
        #region -- Constructors --
        /// <summary>
        /// Default-Constructor without any input-values
        /// </summary>
        public AxisControl()
            : this("AxisControl_" + static_InstanceCount.ToString(CultureInfo.InvariantCulture), Positioning.Left, "AxisControl_" + static_InstanceCount.ToString(CultureInfo.InvariantCulture), true, 0, 10, "", "", Extension.Medium, Mode.Linear)
        {
            // Raised only after the chained constructor has used the old count for both id and
            // label.
            static_InstanceCount++;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="position"></param>
        /// <param name="Label"></param>
        public AxisControl(string id, Positioning position, string Label)
            : this(id, position, Label, true, 0, 10, "", "", Extension.Medium, Mode.Linear)
        {
        }

        /// <summary>
        /// Constructor with ID, position, Label, min and max
        /// </summary>
        /// <param name="id"></param>
        /// <param name="position"></param>
        /// <param name="label"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public AxisControl(string id, Positioning position, string label, double min, double max)
            : this(id, position, label, true, min, max, "", "", Extension.Medium, Mode.Linear)
        {
        }

        /// <summary>
        /// Constructor including all possible parameters
        /// </summary>
        /// <param name="id"></param>
        /// <param name="position"></param>
        /// <param name="label"></param>
        /// <param name="displayLabel"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="unit"></param>
        /// <param name="help"></param>
        /// <param name="extension"></param>
        /// <param name="linear_logarithmic"></param>
        public AxisControl(string id, Positioning position, string label, bool displayLabel, double min, double max, string unit, string help, Extension extension, Mode linear_logarithmic)
        {
            m_id = id;
            m_label = label;
            m_min = min;
            m_max = max;
            // Saved before InitControl may turn m_min and m_max into exponents, so a double click
            // later restores the range exactly as given.
            m_rangeMin = m_min;
            m_rangeMax = m_max;
            m_help = help;
            m_position = position;
            m_constantUnit = unit;
            m_mode = linear_logarithmic;
            m_extension = extension;
            m_labelOnOff = displayLabel;
            // Built from the control font as it is at construction. AxisControl_FontChanged
            // replaces it when the font changes.
            m_Font_Bold = new Font(this.Font, FontStyle.Bold);

            // InitControl does the mode setup, child controls, layout and event wiring, and it
            // relies on every field above being set.
            InitControl();
        }

        /// <summary>
        /// inits the object with every necessary input-value
        /// </summary>
        /// <param name="id"></param>
        /// <param name="position"></param>
        /// <param name="label"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void Init(string id, Positioning position, string label, double min, double max)
        {
            // Position comes first so that the layout exists before the range setters recompute.
            // MinValue is applied while the old maximum still holds, so on a 0..10 axis, Init with
            // 20 and 30 refuses 20 and ends as 0..30.
            ID = id;
            Position = position;
            Label = label;
            MinValue = min;
            MaxValue = max;
        }

        /// <summary>
        /// inits the object with every necessary input-value
        /// </summary>
        /// <param name="id"></param>
        /// <param name="position"></param>
        /// <param name="label"></param>
        /// <param name="displayLabel"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="unit"></param>
        /// <param name="help"></param>
        /// <param name="linear_logarithmic"></param>
        public void Init(string id, Positioning position, string label, bool displayLabel, double min, double max, string unit, string help, Mode linear_logarithmic)
        {
            ID = id;
            Position = position;
            Label = label;
            LabelOnOff = displayLabel;
            MinValue = min;
            MaxValue = max;
            ConstantUnit = unit;
            // Writes the field directly. The tooltip text set in InitControl is not refreshed.
            m_help = help;
            // The mode is switched last. Min and max are therefore taken in the units of the
            // current mode and then converted by the AxisMode setter, which keeps the axis linear
            // when the minimum is not positive.
            AxisMode = linear_logarithmic;
        }

        //standard method to initialize a control (already run in the constructor, no need to call again)

        /// <summary>
        /// inits the object with every necessary input-value (already included in the generic Constructor
        /// </summary>
        protected void InitControl()
        {

            //init accessibility
            AccessibleRole = AccessibleRole.Window;
            // Accessibility names identify the axis and, below, its child controls.
            AccessibleName = "DiagramControl.AxisControl";
            AccessibleDescription = "AxisControl";
            // Double buffering applies to the regular Paint output. The drag previews draw
            // straight through CreateGraphics instead.
            this.DoubleBuffered = true;

            //initialization dependent on the mode to calculate the ticks ang grids right
            if (Double.IsNaN(m_min) || Double.IsNaN(m_max))
            {
                // A NaN bound makes the constructor range unusable, so the axis starts at -1..1.
                m_min = -1;
                m_max = +1;
            }
            if (m_mode == Mode.Logarithmic)
            {
                //reccomended values that the User chooses best depending on size of the axis
                if (m_min <= 0 || m_max <= 0)
                {
                    // A non-positive bound has no logarithm. The axis falls back to linear, and
                    // the Linear block below then initialises it.
                    m_mode = Mode.Linear;
                }
                else
                {
                    // From here on m_min and m_max are exponents, for example 1..1000 becomes
                    // 0..3.
                    m_min = Math.Log10(m_min);
                    m_max = Math.Log10(m_max);
                    // Decades per major tick; indices 0 and 1 both mean one decade. The search
                    // starts at index 0.
                    m_incrementsArray = new double[] { 1, 1, 2, 5, 10, 20, 50, 100, 250, 500, 1000, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2000000 };
                    m_increaseIndex = 0;
                    m_sectionTicks = new int[19];

                    // Limits as exponents: values from 10^-3 up to 10^200.
                    m_maxExtreme = 200;
                    m_minExtreme = -3;
                }
            }
            if (m_mode == Mode.Linear)
            {
                //array for auto-calculating the tick- position on the screen
                InitLinearIncrementArray();
                //reccomended values that the User chooses best depending on size of the axis
                m_maxExtreme = double.MaxValue;
                // The full double range, so clamping has no effect until MinExtreme or MaxExtreme
                // narrow it.
                m_minExtreme = double.MinValue;
            }
            m_tooltip = new ExtendedToolTip();

            //set a tooltip on the control
            m_tooltip.SetToolTip(this);
            m_tooltip.Text = m_help;
            // Shows the limits as stored, which are exponents in logarithmic mode.
            m_tooltip.CascadingText = m_minExtreme.ToString(CultureInfo.InvariantCulture) + " - " + m_maxExtreme.ToString(CultureInfo.InvariantCulture);

            // Order matters. CalculateDesign positions and sizes the lock buttons and value boxes,
            // so both must exist first.
            InitLocks();

            InitValueBoxes();

            CalculateDesign();

            // Handlers are attached last, so the setup above does not trigger them. The font,
            // size, paint and back colour handlers all read the child controls.
            this.FontChanged += new EventHandler(this.AxisControl_FontChanged);
            this.SizeChanged += new EventHandler(this.AxisControl_SizeChanged);
            this.Paint += new PaintEventHandler(this.AxisControl_Paint);
            this.BackColorChanged += new EventHandler(this.AxisControl_BackcolorChanged);

            // Mouse down is handled by the OnMouseDown override. Move and up go through these
            // handlers, which a linking axis also calls directly with its own event data.
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AxisControl_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AxisControl_MouseMove);

        }

        //standard method to initialization switch buttons
        /// <summary>
        /// inits only the locks
        /// </summary>
        protected virtual void InitLocks()
        {
            m_lockMax = new SwitchButton();
            m_lockMax.AccessibleRole = AccessibleRole.CheckButton;
            m_lockMax.AccessibleName = "DiagramControl.AxisControl.LockMax";
            m_lockMax.AccessibleDescription = "Switchbutton to Lock the Maximum";
            // Both icons are scaled to 16x16 and disposed when the block ends. ToBitmap returns
            // new bitmaps, so the buttons keep their images.
            using (Icon unlocked = new Icon(Resource.unlocked_active, new Size(16, 16)))
            {
                using (Icon locked = new Icon(Resource.locked_active, new Size(16, 16)))
                {
                    m_lockMax.ImageON = locked.ToBitmap();
                    m_lockMax.ImageOFF = unlocked.ToBitmap();
                    m_lockMax.Cursor = Cursors.Arrow;
                    // The border blends into the back colour, and a transparent back colour is
                    // treated as white.
                    if (this.BackColor == Color.Transparent)
                        m_lockMax.FlatAppearance.BorderColor = Color.White;
                    else
                        m_lockMax.FlatAppearance.BorderColor = this.BackColor;
                    m_lockMax.FlatAppearance.CheckedBackColor = this.BackColor;
                    // Fixed highlight colour while the pointer is over the button.
                    m_lockMax.FlatAppearance.MouseOverBackColor = Color.FromArgb(184, 191, 211);

                    // Hovering shows a dark border. Leaving restores the border that matches the
                    // background.
                    m_lockMax.MouseEnter += delegate(object sender, EventArgs e)
                    {
                        m_lockMax.FlatAppearance.BorderColor = SystemColors.ControlDark;
                    };
                    m_lockMax.MouseLeave += delegate(object sender, EventArgs e)
                    {
                        if (this.BackColor == Color.Transparent)
                            m_lockMax.FlatAppearance.BorderColor = Color.White;
                        else
                            m_lockMax.FlatAppearance.BorderColor = this.BackColor;
                    };
                    m_lockMax.FlatStyle = FlatStyle.Flat;



                    // The min lock is built the same way inside the same icon scope, so it takes
                    // its own bitmaps from the same icons.
                    m_lockMin = new SwitchButton();
                    m_lockMin.AccessibleRole = AccessibleRole.CheckButton;
                    m_lockMin.AccessibleName = "DiagramControl.AxisControl.LockMin";
                    m_lockMin.AccessibleDescription = "Switchbutton to Lock the Minimum";
                    m_lockMin.ImageON = locked.ToBitmap();
                    m_lockMin.ImageOFF = unlocked.ToBitmap();
                    m_lockMin.Cursor = Cursors.Arrow;
                    if (this.BackColor == Color.Transparent)
                        m_lockMin.FlatAppearance.BorderColor = Color.White;
                    else
                        m_lockMin.FlatAppearance.BorderColor = this.BackColor;
                    m_lockMin.FlatAppearance.CheckedBackColor = this.BackColor;
                    m_lockMin.FlatAppearance.MouseOverBackColor = Color.FromArgb(184, 191, 211);

                    m_lockMin.FlatStyle = FlatStyle.Flat;

                    m_lockMin.MouseEnter += delegate(object sender, EventArgs e)
                    {
                        m_lockMin.FlatAppearance.BorderColor = SystemColors.ControlDark;
                    };
                    m_lockMin.MouseLeave += delegate(object sender, EventArgs e)
                    {
                        if (this.BackColor == Color.Transparent)
                            m_lockMin.FlatAppearance.BorderColor = Color.White;
                        else
                            m_lockMin.FlatAppearance.BorderColor = this.BackColor;
                    };
                }
            }

            // Both handlers derive the default drag mode from the pair of lock states. Neither
            // checked gives Scroll, only max gives MaxFixed, only min gives MinFixed, and both
            // give Empty.
            m_lockMax.CheckedChanged += delegate(object sender, EventArgs e)
            {
                if (m_lockMax.Checked == true)
                {
                    if (m_lockMin.Checked)
                        m_standardZoomMode = Zooming.Empty;
                    else
                        m_standardZoomMode = Zooming.MaxFixed;
                }
                else
                {
                    if (m_lockMin.Checked)
                        m_standardZoomMode = Zooming.MinFixed;
                    else
                        m_standardZoomMode = Zooming.Scroll;
                }

                // The matching value box accepts input only while its end is unlocked.
                m_MaxValueTextBox.Enabled = !m_lockMax.Checked;
                m_MaxValueTextBox.Focus();
            };
            m_lockMin.CheckedChanged += delegate(object sender, EventArgs e)
            {
                if (m_lockMin.Checked == true)
                {
                    if (m_lockMax.Checked)
                        m_standardZoomMode = Zooming.Empty;
                    else
                        m_standardZoomMode = Zooming.MinFixed;
                }
                else
                {
                    if (m_lockMax.Checked)
                        m_standardZoomMode = Zooming.MaxFixed;
                    else
                        m_standardZoomMode = Zooming.Scroll;
                }
                m_MinValueTextBox.Enabled = !m_lockMin.Checked;
                m_MinValueTextBox.Focus();
            };
            // The buttons are children of the axis. CalculateDesign places them, and for the Top
            // position removes them again.
            this.Controls.Add(m_lockMin);
            this.Controls.Add(m_lockMax);
        }

        //method to init value textboxes
        /// <summary>
        /// inits only the valueboxes
        /// </summary>
        protected virtual void InitValueBoxes()
        {
            m_MinValueTextBox = new NeueTextBox();
            m_MinValueTextBox.AccessibleRole = AccessibleRole.Client;
            m_MinValueTextBox.AccessibleName = "DiagramControl.AxisControl.Minimum";
            m_MinValueTextBox.AccessibleDescription = "TextBox to enter Minimum";
            m_MaxValueTextBox = new NeueTextBox();
            m_MaxValueTextBox.AccessibleRole = AccessibleRole.Client;
            m_MaxValueTextBox.AccessibleName = "DiagramControl.AxisControl.Maximum";
            m_MaxValueTextBox.AccessibleDescription = "TextBox to enter Maximum";
            // FormatValue turns stored exponents back into values in logarithmic mode, so the
            // boxes always display plain values.
            m_MinValueTextBox.Text = FormatValue(m_min);
            m_MaxValueTextBox.Text = FormatValue(m_max);


            (m_MinValueTextBox as TextBox).TextAlign = HorizontalAlignment.Right;
            (m_MaxValueTextBox as TextBox).TextAlign = HorizontalAlignment.Right;


            (m_MinValueTextBox as TextBox).LostFocus += delegate(object sender, EventArgs e)
            {
                double pippo;
                // Double.TryParse uses the current culture, as does FormatValue. Unparseable text
                // is replaced by the formatted MinValue.
                if (Double.TryParse(m_MinValueTextBox.Text, out pippo))
                    MinValue = pippo;
                else
                    m_MinValueTextBox.Text = FormatValue(MinValue);
            };
            // Same commit rule for the maximum box.
            m_MaxValueTextBox.LostFocus += delegate(object sender, EventArgs e)
            {
                double pippo;
                if (Double.TryParse(m_MaxValueTextBox.Text, out pippo))
                    MaxValue = pippo;
                else
                    m_MaxValueTextBox.Text = FormatValue(MaxValue);
            };
            // Enter commits immediately, the same way as losing focus.
            m_MinValueTextBox.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Return)
                {
                    double pippo;
                    if (Double.TryParse(m_MinValueTextBox.Text, out pippo))
                        MinValue = pippo;
                    else
                        m_MinValueTextBox.Text = FormatValue(MinValue);
                }
            };
            m_MaxValueTextBox.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Return)
                {
                    double pippo;
                    if (Double.TryParse(m_MaxValueTextBox.Text, out pippo))
                        MaxValue = pippo;
                    else
                        m_MaxValueTextBox.Text = FormatValue(MaxValue);
                }
            };
            (m_MinValueTextBox as TextBox).BorderStyle = BorderStyle.FixedSingle;
            (m_MaxValueTextBox as TextBox).BorderStyle = BorderStyle.FixedSingle;
            // The boxes are children of the axis. CalculateDesign positions them, or removes them
            // for a top axis.
            this.Controls.Add(m_MinValueTextBox);
            this.Controls.Add(m_MaxValueTextBox);
        }

        protected void InitLinearIncrementArray()
        {
            // Candidate major tick spacings in ascending order, from 0.00001 to 10000000.
            // CalculateAxisParameters walks up or down this table until labels fit. Spacings
            // beyond the last entry are reached only by repeated multiplication by 10.
            m_incrementsArray = new double[] { 0.00001, 0.0001, 0.001, 0.0025, 0.005, 0.01, 0.025, 0.05, 0.1, 0.25, 0.5, 1, 2, 5, 10, 20, 50, 100, 250, 500, 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2000000, 10000000 };

            // Parallel to the table above: for each spacing, the number of minor ticks between two
            // major ticks. Spacing 0.25 has 4 (one every 0.05) and spacing 2 has 1 (one every 1).
            // Both arrays are indexed with the same index and must keep the same length.
            m_sectionTicks = new int[] { 3, 3, 3, 4, 1, 3, 4, 1, 3, 4, 1, 3, 1, 1, 3, 4, 1, 3, 4, 1, 3, 4, 1, 3, 4, 1, 3, 4, 1, 3, 1, 3 };
        }

        #region -- Events --


        /// <summary>
        /// Eventhandler for the Gotfocus-event
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Eventhandler for the DoubleClick-event
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            // Restores the constructor range. Locks, limits and the 0.001 minimum span still apply
            // inside SetMinMaxValue.
            SetMinMaxValue(m_rangeMin, m_rangeMax);
            base.OnDoubleClick(e);
        }

        private void cms_Opening(object sender, CancelEventArgs e)
        {
            // Lets a context menu open unconditionally.
            e.Cancel = false;
        }

        #endregion

        /// <summary>
        /// Standard Event when the control is loaded initially to init fonts
        /// </summary>
        protected void AxisControl_ParentChanged(object sender, EventArgs e)
        {
            // Takes over the parent's font and back colour. Assigning them raises FontChanged and
            // BackColorChanged when they differ, which resize the axis and recolour the lock
            // buttons.
            if (this.Parent != null)
            {
                this.Font = this.Parent.Font;
                this.BackColor = this.Parent.BackColor;
            }
        }

        /// <summary>
        /// Standard Event which will be called after the backcolor is changed to setup the Switch-buttons right
        /// Events can be overwritten by the custom-controls
        /// </summary>
        protected virtual void AxisControl_BackcolorChanged(object sender, EventArgs e)
        {

            // Border and checked colour follow the back colour so that the flat lock buttons blend
            // in. A transparent background is painted as white.
            if (this.BackColor == Color.Transparent)
            {
                m_lockMax.FlatAppearance.BorderColor = Color.White;
                m_lockMin.FlatAppearance.BorderColor = Color.White;
                m_lockMax.FlatAppearance.CheckedBackColor = Color.White;
                m_lockMin.FlatAppearance.CheckedBackColor = Color.White;
            }
            else
            {
                m_lockMax.FlatAppearance.BorderColor = this.BackColor;
                m_lockMin.FlatAppearance.BorderColor = this.BackColor;
                m_lockMax.FlatAppearance.CheckedBackColor = this.BackColor;
                m_lockMin.FlatAppearance.CheckedBackColor = this.BackColor;
            }
        }

        /// <summary>
        /// Standard event to adjust to font-changes
        /// </summary>
        protected virtual void AxisControl_FontChanged(object sender, System.EventArgs e)
        {
            // The bold font follows the new base font.
            m_Font_Bold = new Font(this.Font, FontStyle.Bold);

            if (m_position == Positioning.Top)
            {
                // Horizontal axes reserve room at each end for a wide value label. With 8.888 as
                // the step, whole-number ends are measured one step inward, so a -1..1 axis
                // measures 7.888 and -7.888.
                m_legendBuffer = (int)this.CalculateMinimalLength(m_min, m_max, 8.888, this.Font);
            }
            if (m_position == Positioning.Bottom)
            {
                // The bottom axis title sits two font heights down, below the ticks and labels.
                m_titlePosition = this.Font.Height * 2;
                m_legendBuffer = (int)this.CalculateMinimalLength(m_min, m_max, 8.888, this.Font);

            }
            if (m_position == Positioning.Right)
            {
                // The right axis title sits beside the max box and its lock.
                m_titlePosition = this.m_MaxValueTextBox.Right - this.Font.Height + m_lockMax.Width / 2;
            }
            // Setting Size raises SizeChanged when the size really changes, which redoes the
            // layout and the tick lists.
            this.Size = this.CalculateSize(this.Font);
            this.Invalidate();
        }

        #endregion
        #region -- _Paint region --
        //Standard paint event which will be called every time the control has to be redrawn.

        /// <summary>
        /// Standard Event which will be called every time the control is drawn or invalidated. This Event calls functions to display the legends and control itself
        /// </summary>
        protected virtual void AxisControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The cached tick lists still describe the committed range during a drag, so painting
            // them would overwrite the preview that zoomPaint or zoomPaintVertical draws.
            if (m_zoomingMode != Zooming.Empty)
                return;
            System.Drawing.Drawing2D.Matrix direction = null;

            // Kept so that the rotation used for a vertical title can be undone before the ticks
            // are drawn, because the ticks are stored in unrotated client coordinates.
            direction = e.Graphics.Transform;

            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                #region drawlines outside legendbuffer

                if (m_position == Positioning.Left)
                {
                    // Vertical axes mark both ends of the value range with a line from the value
                    // box edge to the control edge.
                    e.Graphics.DrawLine(m_legendPen, new Point(m_MaxValueTextBox.Right, m_legendBuffer), new Point(Right, m_legendBuffer));
                    e.Graphics.DrawLine(m_legendPen, new Point(m_MinValueTextBox.Right, Height - m_legendBuffer - 1), new Point(Right, Height - m_legendBuffer - 1));
                }
                if (m_position == Positioning.Right)
                {
                    e.Graphics.DrawLine(m_legendPen, new Point(0, m_legendBuffer), new Point(m_MinValueTextBox.Left, m_legendBuffer));
                    e.Graphics.DrawLine(m_legendPen, new Point(0, Height - m_legendBuffer - 1), new Point(m_MaxValueTextBox.Left, Height - m_legendBuffer - 1));
                }
                #endregion

                using (System.Drawing.Drawing2D.Matrix newDir = new System.Drawing.Drawing2D.Matrix())
                {
                    // Translate followed by RotateAt(-90) maps a drawing point (x, y) to client
                    // (y, Height - x). Text then runs from bottom to top, x follows the axis and y
                    // becomes the distance from the left edge.
                    newDir.Translate(0, Height);
                    newDir.RotateAt(-90, new PointF(0, 0));
                    e.Graphics.Transform = newDir;
                }
            }

            using (StringFormat stringFormat = new StringFormat())
            {
                #region -- Label --

                if (m_labelOnOff == true)
                {
                    string constantlabel = m_label + "  " + m_constantUnit;
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;

                    if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    {
                        // On horizontal axes, short vertical lines at both ends of the value range
                        // reach down to the value boxes.
                        e.Graphics.DrawLine(SystemPens.ControlDark, new Point(m_legendBuffer, 0), new Point(m_legendBuffer, m_MinValueTextBox.Top));
                        e.Graphics.DrawLine(SystemPens.ControlDark, new Point(Width - m_legendBuffer - 1, 0), new Point(Width - m_legendBuffer - 1, m_MinValueTextBox.Top));
                        // The title is centred in the gap between the left box-and-lock group and
                        // the right one.
                        e.Graphics.DrawString(constantlabel, this.Font, m_stringBrush, new RectangleF(m_legendBuffer + m_lockMax.Width + m_MinValueTextBox.Width, m_titlePosition, Width - 2 * (m_legendBuffer + m_lockMax.Width + m_MinValueTextBox.Width), this.Font.Height), stringFormat);
                    }
                    else if (m_position == Positioning.Left || m_position == Positioning.Right)
                    {
                        // In rotated coordinates this rectangle spans the value range along the
                        // axis, so the title is centred on it.
                        e.Graphics.DrawString(constantlabel, this.Font, m_stringBrush, new RectangleF(m_legendBuffer, m_titlePosition, Height - 2 * m_legendBuffer, this.Font.Height), stringFormat);
                    }
                }
                #endregion

                #region -- Theme --

                stringFormat.LineAlignment = StringAlignment.Near;
                stringFormat.Alignment = StringAlignment.Center;
                // Vertical value labels are drawn unrotated and centred on their tick:
                // right-aligned against the ticks on a left axis, left-aligned on a right axis.
                if (m_position == Positioning.Left)//turn back transform
                {
                    e.Graphics.Transform = direction;
                    stringFormat.Alignment = StringAlignment.Far;
                    stringFormat.LineAlignment = StringAlignment.Center;
                }
                if (m_position == Positioning.Right)//turn back transform
                {
                    e.Graphics.Transform = direction;
                    stringFormat.Alignment = StringAlignment.Near;
                    stringFormat.LineAlignment = StringAlignment.Center;
                }
                #endregion

                #region -- Draw calculated lines and strings --

                // The four lists are filled together by the label routines and stay null until the
                // first successful calculation.
                if (m_linesLittleUnits != null && m_linesBigUnits != null && m_legendStrings != null && m_legendPositionArray != null)
                {
                    for (int i = 0; i < m_linesLittleUnits.Count; i++)
                    {
                        e.Graphics.DrawLine(m_littleLegendPen, m_linesLittleUnits[i].Begin, m_linesLittleUnits[i].End);
                    }
                    for (int j = 0; j < m_linesBigUnits.Count; j++)
                    {
                        e.Graphics.DrawLine(m_legendPen, m_linesBigUnits[j].Begin, m_linesBigUnits[j].End);
                    }
                    for (int k = 0; k < m_legendStrings.Count; k++)
                    {
                        // Label k belongs to anchor point k.
                        e.Graphics.DrawString(m_legendStrings[k], this.Font, m_stringBrush, (PointF)(m_legendPositionArray[k]), stringFormat);
                    }
                }
                #endregion
            }
        }

        //standard method when size of the control is changed
        /// <summary>
        /// Standard Event which will be called after the size is changed by the dev to calculate the legends etc
        /// </summary>
        protected virtual void AxisControl_SizeChanged(object sender, System.EventArgs e)
        {
            //when control is smaller than controls inside, the positions of the controls are changed
            CalculateDesign();

            // CalculateDesign must come first because the parameter run reads the legend buffer
            // and the value box height that it sets.
            CalculateAxisParameters();
            this.Invalidate();
        }



        //events for the zooming include only a couple of functions: Mouse-events
        /// <summary>
        /// Standard Event When MouseButton is pressed to declare zoomingmode
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // The high bit 0x8000 of GetAsyncKeyState means the key is down at this moment.
            // Holding Space turns the press into a drag-and-drop of the axis itself instead of a
            // zoom.
            short key_shift_pressed = GetAsyncKeyState(Keys.Space);

            if ((key_shift_pressed & 0x8000) != 0)
            {
                m_startDragPoint = PointToClient(Control.MousePosition);
                BringToFront();
                // The back colour value is shifted by 20 for the duration of DoDragDrop, which
                // returns only when the drop ends, and then shifted back. AxisControl_MouseUp also
                // resets it to the parent's colour.
                BackColor = Color.FromArgb(BackColor.ToArgb() + 20);
                AxisControl axis = this;
                DoDragDrop(axis, DragDropEffects.All);
                BackColor = Color.FromArgb(BackColor.ToArgb() - 20);
            }
            else
            {
                // The linked axis receives the same event data in this axis's coordinates.
                if (m_linkedAxis != null)
                    m_linkedAxis.OnMouseDown(e);
                // Moving focus between the boxes makes a focused box lose focus, and its LostFocus
                // handler commits any typed value before the drag begins.
                if (m_MinValueTextBox.Focused == true)
                    m_MaxValueTextBox.Focus();
                if (m_MaxValueTextBox.Focused == true)
                    m_MinValueTextBox.Focus();
                if (m_zoomDisabled == true)
                    return;
                if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    // Right button keeps the minimum, middle keeps the maximum, and left uses the
                    // lock-derived mode. Right and middle ignore the locks here, but a locked end
                    // still keeps its value when SetMinMaxValue commits.
                    if (MouseButtons == MouseButtons.Right)
                    {
                        m_zoomStart = (PointF)e.Location;
                        m_zoomPosition = (PointF)e.Location;
                        m_zoomingMode = Zooming.MinFixed;

                    }
                    if (MouseButtons == MouseButtons.Middle)
                    {
                        m_zoomStart = (PointF)e.Location;
                        m_zoomPosition = (PointF)e.Location;
                        m_zoomingMode = Zooming.MaxFixed;

                    }
                    if (MouseButtons == MouseButtons.Left)
                    {

                        m_zoomStart = (PointF)e.Location;
                        m_zoomPosition = (PointF)e.Location;
                        m_zoomingMode = m_standardZoomMode;
                    }
                    // With left and right held together the mode becomes the lock-derived one. The
                    // start point stays where the first button was pressed.
                    if (MouseButtons == (MouseButtons.Left | MouseButtons.Right))
                    {
                        m_zoomingMode = m_standardZoomMode;
                    }
                    // The cursor shows the chosen mode. No appears when the mode is Empty, for
                    // example when both ends are locked.
                    switch (m_zoomingMode)
                    {
                        case Zooming.MinFixed:
                            this.Cursor = Cursors.PanNorth;
                            break;
                        case Zooming.MaxFixed:
                            this.Cursor = Cursors.PanSouth;
                            break;
                        case Zooming.Scroll:
                            this.Cursor = Cursors.HSplit;
                            break;
                        case Zooming.Empty:
                            this.Cursor = Cursors.No;
                            break;
                    }
                }
                else
                {
                    if (MouseButtons == MouseButtons.Right)
                    {
                        m_zoomStart = (PointF)e.Location;
                        m_zoomPosition = (PointF)e.Location;
                        m_zoomingMode = Zooming.MinFixed;

                    }
                    if (MouseButtons == MouseButtons.Middle)
                    {
                        m_zoomStart = (PointF)e.Location;
                        m_zoomPosition = (PointF)e.Location;
                        m_zoomingMode = Zooming.MaxFixed;
                    }

                    if (MouseButtons == MouseButtons.Left)
                    {
                        m_zoomStart = (PointF)e.Location;
                        m_zoomPosition = (PointF)e.Location;
                        m_zoomingMode = m_standardZoomMode;
                    }
                    // On horizontal axes both buttons together always scroll. A locked end still
                    // holds when the result is committed.
                    if (MouseButtons == (MouseButtons.Left | MouseButtons.Right))
                    {
                        m_zoomingMode = Zooming.Scroll;
                    }
                    switch (m_zoomingMode)
                    {
                        case Zooming.MinFixed:
                            this.Cursor = Cursors.PanEast;
                            break;
                        case Zooming.MaxFixed:
                            this.Cursor = Cursors.PanWest;
                            break;
                        case Zooming.Scroll:
                            this.Cursor = Cursors.VSplit;
                            break;
                        case Zooming.Empty:
                            this.Cursor = Cursors.No;
                            break;
                    }
                }
            }
        }

        //same for mouse move

        /// <summary>
        /// Standard Event When the mouse position is changed whilst pressing/not pressing the mouse-button to display the things accordingly
        /// </summary>
        protected virtual void AxisControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (m_linkedAxis != null)
            {
                // The linked axis is updated first, with this axis's event data.
                m_linkedAxis.AxisControl_MouseMove(this, e);
            }

            #region -- moving without clicking
            // Without a pressed button only the cursor is updated, to show what a left drag would
            // do.
            if (e.Button == MouseButtons.None)
            {
                if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    switch (m_standardZoomMode)
                    {
                        case Zooming.MinFixed:
                            this.Cursor = Cursors.PanNorth;
                            break;
                        case Zooming.MaxFixed:
                            this.Cursor = Cursors.PanSouth;
                            break;
                        case Zooming.Scroll:
                            this.Cursor = Cursors.HSplit;
                            break;
                        case Zooming.Empty:
                            this.Cursor = Cursors.No;
                            break;
                    }
                }
                else
                {
                    switch (m_standardZoomMode)
                    {
                        case Zooming.MinFixed:
                            this.Cursor = Cursors.PanEast;
                            break;
                        case Zooming.MaxFixed:
                            this.Cursor = Cursors.PanWest;
                            break;
                        case Zooming.Scroll:
                            this.Cursor = Cursors.VSplit;
                            break;
                        case Zooming.Empty:
                            this.Cursor = Cursors.No;
                            break;
                    }

                }
                return;
            }
            #endregion -- moving without clicking

            double zoomStartValue = 0;
            double zoomEndValue = 0;

            // Pointer position used by the preview computations below.
            m_zoomPosition = (PointF)e.Location;

            if (m_zoomingMode == Zooming.Scroll)
            {
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    zoomStartValue = this.private_getValueAtPosition(m_zoomStart.X);
                    zoomEndValue = this.private_getValueAtPosition(m_zoomPosition.X);
                }
                else if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    zoomStartValue = this.private_getValueAtPosition(m_zoomStart.Y);
                    zoomEndValue = this.private_getValueAtPosition(m_zoomPosition.Y);
                }
                // Value under the press minus value under the pointer, both read with the
                // committed scale, so the content follows the pointer. On 0..10 with 0.05 per
                // pixel, dragging 40 pixels right gives -2 and a preview of -2..8.
                double deltaZoomValue = zoomStartValue - zoomEndValue;
                double zoomMin, zoomMax;


                // Near a limit the window is pinned to that limit and keeps its width. With
                // m_minExtreme 0, a shift of -2 on 1..11 yields 0..10.
                if (m_min + deltaZoomValue < m_minExtreme)
                {
                    zoomMin = m_minExtreme;
                    zoomMax = m_minExtreme + (m_max - m_min);
                }
                else if (m_max + deltaZoomValue > m_maxExtreme)
                {
                    zoomMax = m_maxExtreme;
                    zoomMin = m_maxExtreme - (m_max - m_min);
                }
                else
                {
                    zoomMin = m_min + deltaZoomValue;
                    zoomMax = m_max + deltaZoomValue;
                }

                // Only the boxes and the preview change. m_min and m_max stay as they are until
                // release.
                m_MaxValueTextBox.Text = FormatValue(zoomMax);
                m_MinValueTextBox.Text = FormatValue(zoomMin);

                if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    // Preview scale and ticks are computed on the zoom fields and drawn directly.
                    zoomCalculateAxisParameters(Height - 2 * m_legendBuffer, zoomMin, zoomMax);
                    zoomPaintVertical(zoomMin);
                }
                else
                {
                    zoomCalculateAxisParameters(Width - 2 * m_legendBuffer, zoomMin, zoomMax);
                    zoomPaint(zoomMin);
                }
                return;
            }
            else if (m_zoomingMode == Zooming.MaxFixed)
            {
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    // The value under the press follows the pointer while the maximum stays at the
                    // far end. On 0..10 across x 10..210 (Width 220), pressing at x 110 (value 5)
                    // and moving to x 160 gives 5 / 50 = 0.1 per pixel. The minimum becomes 5 -
                    // 0.1·150 = -10, so 5 now sits at x 160.
                    zoomStartValue = private_getValueAtPosition(m_zoomStart.X);

                    // Math.Max(1, ...) keeps the divisor positive when the pointer reaches or
                    // passes the right end.
                    double deltaPos = Math.Max(1, Width - m_zoomPosition.X - m_legendBuffer);
                    double deltaPosBegin = m_zoomPosition.X - m_legendBuffer;
                    double valueDifference = Math.Abs(m_max - zoomStartValue);
                    double valuePerPixel = valueDifference / deltaPos;

                    double zoomValueDifference = valuePerPixel * deltaPosBegin;
                    double zoomMin = zoomStartValue - zoomValueDifference;
                    // The preview never goes below the lower limit.
                    if (zoomMin < m_minExtreme)
                        zoomMin = m_minExtreme;
                    m_MinValueTextBox.Text = FormatValue(zoomMin);
                    zoomCalculateAxisParameters(Width - 2 * m_legendBuffer, zoomMin, m_max);
                    zoomPaint(zoomMin);
                }
                else
                {
                    if (m_position == Positioning.Left || m_position == Positioning.Right)
                    {
                        zoomStartValue = private_getValueAtPosition(m_zoomStart.Y);

                        // Vertical mirror with the maximum at the top. The pixels above the
                        // pointer set the value per pixel, and the pixels below it extend down to
                        // the new minimum. Both distances are kept at least 1.
                        double deltaPosBegin = Math.Max(1, m_zoomPosition.Y - m_legendBuffer);
                        double deltaPosEnd = Math.Max(1, Height - m_zoomPosition.Y - m_legendBuffer);
                        double valueDifference = Math.Abs(m_max - zoomStartValue);
                        double valuePerPixel = valueDifference / deltaPosBegin;

                        double zoomValueDifference = valuePerPixel * deltaPosEnd;
                        double zoomMin = zoomStartValue - zoomValueDifference;
                        if (zoomMin < m_minExtreme)
                            zoomMin = m_minExtreme;
                        m_MinValueTextBox.Text = FormatValue(zoomMin);
                        zoomCalculateAxisParameters(Height - 2 * m_legendBuffer, zoomMin, m_max);
                        zoomPaintVertical(zoomMin);
                    }
                }
                return;
            }
            else if (m_zoomingMode == Zooming.MinFixed)
            {
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {

                    // The minimum stays at the near end and the value under the press follows the
                    // pointer. On the axis above, pressing at x 110 (value 5) and moving to x 60
                    // gives 5 / 50 = 0.1 per pixel. The maximum becomes 5 + 0.1·150 = 20.
                    zoomStartValue = private_getValueAtPosition(m_zoomStart.X);
                    double deltaPosEnd = Width - m_zoomPosition.X - m_legendBuffer;
                    double deltaPosBegin = Math.Max(1, m_zoomPosition.X - m_legendBuffer);
                    double valueDifference = Math.Abs(m_min - zoomStartValue);
                    double valuePerPixel = valueDifference / deltaPosBegin;

                    double zoomValueDifference = valuePerPixel * deltaPosEnd;
                    double zoomMax = zoomStartValue + zoomValueDifference;
                    // The preview never goes above the upper limit.
                    if (zoomMax > m_maxExtreme)
                        zoomMax = m_maxExtreme;
                    m_MaxValueTextBox.Text = FormatValue(zoomMax);
                    zoomCalculateAxisParameters(Width - 2 * m_legendBuffer, m_min, zoomMax);
                    zoomPaint(m_min);
                }
                else
                {
                    if (m_position == Positioning.Left || m_position == Positioning.Right)
                    {
                        zoomStartValue = private_getValueAtPosition(m_zoomStart.Y);
                        // Vertical mirror. The pixels below the pointer, towards the minimum at
                        // the bottom, set the scale, and the pixels above extend it to the new
                        // maximum.
                        double deltaPosEnd = m_zoomPosition.Y - m_legendBuffer;
                        double deltaPosBegin = Math.Max(1, Height - m_zoomPosition.Y - m_legendBuffer);
                        double valueDifference = Math.Abs(m_min - zoomStartValue);
                        double valuePerPixel = valueDifference / deltaPosBegin;

                        double zoomValueDifference = valuePerPixel * deltaPosEnd;

                        double zoomMax = zoomStartValue + zoomValueDifference;
                        if (zoomMax > m_maxExtreme)
                            zoomMax = m_maxExtreme;
                        m_MaxValueTextBox.Text = FormatValue(zoomMax);
                        zoomCalculateAxisParameters(Height - 2 * m_legendBuffer, m_min, zoomMax);
                        zoomPaintVertical(m_min);
                    }
                }
                return;
            }
        }

        //same for mouse up

        /// <summary>
        /// Standard Event When MouseButton is released to declare zoomingmode and do the back calculation to the Value
        /// </summary>
        protected virtual void AxisControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Resets the back colour to the parent's, undoing the shift made around a
            // drag-and-drop of the axis.
            this.BackColor = this.Parent.BackColor;
            if (m_linkedAxis != null)
            {
                // The linked axis commits its own drag with this axis's event data.
                m_linkedAxis.AxisControl_MouseUp(this, e);
            }

            #region -- releasing without doing anything i assume--
            // No drag was active, for example both ends locked or zooming disabled. Only the start
            // point and the cursor are reset.
            if (m_zoomingMode == Zooming.Empty)
            {
                m_zoomStart = PointF.Empty;
                this.Cursor = Cursors.Default;
                return;
            }
            #endregion -- releasing without doing anything i assume--

            double zoomStartValue = 0;
            double zoomEndValue = 0;
            this.Cursor = Cursors.Default;
            if (m_zoomingMode == Zooming.Scroll)
            {
                // Same computation as the preview, now taken from the release point and applied.
                PointF zoomEnd = (PointF)e.Location;
                double deltaZoomValue = 0;
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    zoomStartValue = private_getValueAtPosition(m_zoomStart.X);
                    zoomEndValue = private_getValueAtPosition(zoomEnd.X);
                    deltaZoomValue = zoomStartValue - zoomEndValue;
                }
                else if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    zoomStartValue = private_getValueAtPosition(m_zoomStart.Y);
                    zoomEndValue = private_getValueAtPosition(zoomEnd.Y);
                    deltaZoomValue = zoomStartValue - zoomEndValue;
                }

                double zoomMin, zoomMax;


                if (m_min + deltaZoomValue < m_minExtreme)
                {
                    zoomMin = m_minExtreme;
                    zoomMax = m_minExtreme + (m_max - m_min);
                }
                else if (m_max + deltaZoomValue > m_maxExtreme)
                {
                    zoomMax = m_maxExtreme;
                    zoomMin = m_maxExtreme - (m_max - m_min);
                }
                else
                {
                    zoomMin = m_min + deltaZoomValue;
                    zoomMax = m_max + deltaZoomValue;
                }

                // SetMinMaxValue expects the caller's units, so logarithmic exponents are raised
                // back first and converted to exponents again inside it.
                if (this.AxisMode == Mode.Linear)
                    this.SetMinMaxValue(zoomMin, zoomMax);
                else if (this.AxisMode == Mode.Logarithmic)
                    this.SetMinMaxValue(Math.Pow(10, zoomMin), Math.Pow(10, zoomMax));
                m_zoomStart = PointF.Empty;
                // Ends the drag so that the Paint handler draws normally again.
                m_zoomingMode = Zooming.Empty;
                return;
            }
            else if (m_zoomingMode == Zooming.MaxFixed)
            {
                // Same scale rule as the MaxFixed preview, computed from the release point.
                PointF zoomPosition = (PointF)e.Location;
                double zoomValueDifference = 0;
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    zoomStartValue = private_getValueAtPosition(m_zoomStart.X);

                    double deltaPos = Math.Max(1, this.Width - zoomPosition.X - m_legendBuffer);
                    double deltaPosBegin = zoomPosition.X - m_legendBuffer;
                    double valueDifference = Math.Abs(m_max - zoomStartValue);
                    double valuePerPixel = valueDifference / deltaPos;

                    zoomValueDifference = valuePerPixel * deltaPosBegin;
                }
                else if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    zoomStartValue = private_getValueAtPosition(m_zoomStart.Y);

                    double deltaPosBegin = Math.Max(1, zoomPosition.Y - m_legendBuffer);
                    double deltaPosEnd = this.Height - zoomPosition.Y - m_legendBuffer;
                    double valueDifference = Math.Abs(m_max - zoomStartValue);
                    double valuePerPixel = valueDifference / deltaPosBegin;

                    zoomValueDifference = valuePerPixel * deltaPosEnd;

                }
                // The drag state is cleared before committing. By the time the paint queued by
                // SetMinMaxValue runs, the Paint handler draws normally.
                m_zoomStart = PointF.Empty;
                m_zoomingMode = Zooming.Empty;
                if (this.AxisMode == Mode.Linear)
                    this.SetMinMaxValue(zoomStartValue - zoomValueDifference, m_max);
                else if (this.AxisMode == Mode.Logarithmic)
                    this.SetMinMaxValue(Math.Pow(10, zoomStartValue - zoomValueDifference), Math.Pow(10, m_max));
                return;
            }
            else if (m_zoomingMode == Zooming.MinFixed)
            {
                double zoomValueDifference = 0;
                // Same scale rule as the MinFixed preview, computed from the release point.
                PointF zoomPosition = (PointF)e.Location;
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    zoomStartValue = private_getValueAtPosition(m_zoomStart.X);
                    zoomEndValue = private_getValueAtPosition(zoomPosition.X);
                    double deltaPosEnd = this.Width - zoomPosition.X - m_legendBuffer;
                    double deltaPosBegin = Math.Max(1, zoomPosition.X - m_legendBuffer);
                    double valueDifference = Math.Abs(m_min - zoomStartValue);
                    double valuePerPixel = valueDifference / deltaPosBegin;

                    zoomValueDifference = valuePerPixel * deltaPosEnd;
                }
                else if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    zoomStartValue = private_getValueAtPosition(m_zoomStart.Y);
                    zoomEndValue = private_getValueAtPosition(zoomPosition.Y);

                    double deltaPosEnd = zoomPosition.Y - m_legendBuffer;
                    double deltaPosBegin = Math.Max(1, this.Height - zoomPosition.Y - m_legendBuffer);
                    double valueDifference = Math.Abs(m_min - zoomStartValue);
                    double valuePerPixel = valueDifference / deltaPosBegin;

                    zoomValueDifference = valuePerPixel * deltaPosEnd;

                }
                m_zoomStart = PointF.Empty;
                m_zoomingMode = Zooming.Empty;
                if (this.AxisMode == Mode.Linear)
                    this.SetMinMaxValue(m_min, zoomStartValue + zoomValueDifference);
                else if (this.AxisMode == Mode.Logarithmic)
                    this.SetMinMaxValue(Math.Pow(10, m_min), Math.Pow(10, zoomStartValue + zoomValueDifference));
                return;
            }
        }

        private void zoomPaint(double temp_min) //paint function for the axis while zooming without invalidating the axis. This is separate from the normal paint function with its calculations, because it is faster because only the changable parts are redrawn and the scale is kept while scrolling
        {
            #region -- Graphics so the view doesnt get flickered while painting --
            using (Graphics g = this.CreateGraphics())
            {
                // The whole control is cleared and redrawn on every mouse move of a horizontal
                // drag.
                g.Clear(this.BackColor);
                if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    int direction = this.Height;
                    using (System.Drawing.Drawing2D.Matrix graphicMatrix = new System.Drawing.Drawing2D.Matrix())
                    {
                        System.Drawing.Drawing2D.Matrix graphicProps = g.Transform;
                        graphicMatrix.Translate(0, this.Height);
                        graphicMatrix.RotateAt(-90, new PointF(0, 0));
                        g.Transform = graphicMatrix;
                    }
                }
                #endregion
                using (StringFormat stringFormat = new StringFormat())
                {
                    #region -- Label --
                    if (m_labelOnOff == true)
                    {
                        string constantlabel = m_label + "  " + m_constantUnit;
                        stringFormat.Alignment = StringAlignment.Center;
                        stringFormat.LineAlignment = StringAlignment.Center;

                        g.DrawString(constantlabel, this.Font, m_stringBrush, new RectangleF(m_legendBuffer + m_lockMax.Width + this.m_MinValueTextBox.Width, m_titlePosition, Width - 2 * (m_legendBuffer + m_lockMax.Width + this.m_MinValueTextBox.Width), this.Font.Height), stringFormat);

                    }
                    #endregion

                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Near;
                    m_legendPositionArray = null;
                    m_legendPositionArray = new List<PointF>();
                    double beginTickValue = m_zoomBeginValue;
                    // Same mapping as private_getPositionAtValue but with the preview scale and
                    // the preview start temp_min: (value - temp_min)·pixels per unit + legend
                    // buffer.
                    double beginPosition = -1 * temp_min * m_zoomPixelPerUnit + m_legendBuffer + (m_zoomBeginValue) * m_zoomPixelPerUnit;
                    int i = 1;
                    // Minor ticks before the first labelled tick, stepping left until the legend
                    // buffer.
                    while ((beginPosition - i * m_zoomPixelPerLittleTick) > m_legendBuffer)
                    {
                        PointF Point_1 = new PointF((float)(beginPosition - i * m_zoomPixelPerLittleTick), m_ticBeginPosition);
                        PointF Point_2 = new PointF((float)(beginPosition - i * m_zoomPixelPerLittleTick), m_littleTicEndPosition);
                        g.DrawLine(m_littleLegendPen, Point_1, Point_2);
                        i++;
                    }
                    i = 1;
                    #region -- draw value labels --
                    int counter = 0;
                    // Each labelled tick draws its label and then minor ticks up to the next tick.
                    // After the last one, found by exact equality with m_zoomEndValue, minor ticks
                    // continue to the end of the axis.
                    while (beginTickValue <= m_zoomEndValue)
                    {
                        PointF Point_1 = new PointF((float)beginPosition, m_ticBeginPosition);
                        PointF Point_2 = new PointF((float)beginPosition, m_ticEndPosition);
                        g.DrawLine(m_legendPen, Point_1, Point_2);
                        string labelValue = FormatValue(beginTickValue);
                        g.DrawString(labelValue, this.Font, m_stringBrush, new PointF((float)beginPosition, (float)Math.Max(m_legendPosition, 0)), stringFormat);

                        //draw lots of littleticks
                        int counter2 = 1;
                        if (!beginTickValue.Equals(m_zoomEndValue))
                            while ((beginPosition + counter2 * m_zoomPixelPerLittleTick) < beginPosition + m_zoomPixelPerTick)
                            {
                                Point_1 = new PointF((float)(beginPosition + counter2 * m_zoomPixelPerLittleTick), m_ticBeginPosition);
                                Point_2 = new PointF((float)(beginPosition + counter2 * m_zoomPixelPerLittleTick), m_littleTicEndPosition);
                                g.DrawLine(m_littleLegendPen, Point_1, Point_2);
                                counter2++;
                            }
                        else
                            while (beginPosition + i * m_zoomPixelPerLittleTick < this.Width - m_legendBuffer)
                            {
                                Point_1 = new PointF((float)(beginPosition + i * m_zoomPixelPerLittleTick), m_ticBeginPosition);
                                Point_2 = new PointF((float)(beginPosition + i * m_zoomPixelPerLittleTick), m_littleTicEndPosition);
                                g.DrawLine(m_littleLegendPen, Point_1, Point_2);
                                i++;
                            }
                        beginTickValue += m_zoomIncreaseValue;
                        // The position is recomputed from the value at each step instead of being
                        // added up, so pixel errors do not build up.
                        beginPosition = -1 * temp_min * m_zoomPixelPerUnit + m_legendBuffer + beginTickValue * m_zoomPixelPerUnit;
                        counter++;
                    }
                    #endregion
                }
            }
        }

        #region -- same for vertical axis --
        private void zoomPaintVertical(double temp_min)
        {
            using (Graphics g = this.CreateGraphics())
            {

                g.Clear(this.BackColor);

                // End marks as in the regular Paint handler.
                if (m_position == Positioning.Left)
                {
                    g.DrawLine(m_legendPen, new Point(m_MaxValueTextBox.Right, m_legendBuffer), new Point(Right, m_legendBuffer));
                    g.DrawLine(m_legendPen, new Point(m_MinValueTextBox.Right, Height - m_legendBuffer - 1), new Point(Right, Height - m_legendBuffer - 1));
                }

                if (m_position == Positioning.Right)
                {
                    g.DrawLine(m_legendPen, new Point(0, m_legendBuffer), new Point(m_MinValueTextBox.Left, m_legendBuffer));
                    g.DrawLine(m_legendPen, new Point(0, Height - m_legendBuffer - 1), new Point(m_MaxValueTextBox.Left, Height - m_legendBuffer - 1));
                }

                using (StringFormat stringFormat = new StringFormat())
                {
                    {
                        #region -- draw tics numbers labels and label--

                        if (m_labelOnOff == true)
                        {
                            // The title is drawn through the same rotation as in
                            // AxisControl_Paint, and the transform is restored for the ticks.
                            using (System.Drawing.Drawing2D.Matrix newDir = new System.Drawing.Drawing2D.Matrix())
                            {
                                System.Drawing.Drawing2D.Matrix direction = null;

                                direction = g.Transform;
                                newDir.Translate(0, Height);
                                newDir.RotateAt(-90, new PointF(0, 0));
                                g.Transform = newDir;
                                string constantlabel;
                                constantlabel = m_label + "  " + m_constantUnit;
                                stringFormat.Alignment = StringAlignment.Center;
                                stringFormat.LineAlignment = StringAlignment.Center;
                                g.DrawString(constantlabel, this.Font, m_stringBrush, new RectangleF(m_legendBuffer, m_titlePosition, Height - 2 * m_legendBuffer, this.Font.Height), stringFormat);
                                g.Transform = direction;
                            }
                        }

                        double beginTickValue = m_zoomBeginValue;
                        // Vertical mapping: values grow upward from the bottom buffer, as in
                        // private_getPositionAtValue.
                        double beginPosition = Height - ((m_zoomBeginValue - temp_min) * m_zoomPixelPerUnit + m_legendBuffer);
                        int i = 1;
                        // Minor ticks below the first labelled tick, stepping down to the bottom
                        // buffer.
                        while ((beginPosition + i * m_zoomPixelPerLittleTick) < Height - m_legendBuffer)
                        {
                            PointF Point_1 = new PointF(m_ticBeginPosition, (float)(beginPosition + i * m_zoomPixelPerLittleTick));
                            PointF Point_2 = new PointF(m_littleTicEndPosition, (float)(beginPosition + i * m_zoomPixelPerLittleTick));
                            g.DrawLine(m_littleLegendPen, Point_1, Point_2);
                            i++;
                        }
                        i = 0;

                        // Labels are centred on their tick and aligned against the ticks on the
                        // side the axis faces.
                        stringFormat.LineAlignment = StringAlignment.Center;
                        if (m_position == Positioning.Left)
                            stringFormat.Alignment = StringAlignment.Far;
                        if (m_position == Positioning.Right)
                            stringFormat.Alignment = StringAlignment.Near;

                        while (beginTickValue <= m_zoomEndValue)
                        {
                            // Rounded to 6 decimals before it is labelled and compared with
                            // m_zoomEndValue.
                            beginTickValue = Math.Round(beginTickValue, 6);
                            PointF Point_1 = new PointF(m_ticBeginPosition, (float)beginPosition);
                            PointF Point_2 = new PointF(m_ticEndPosition, (float)beginPosition);
                            g.DrawLine(m_legendPen, Point_1, Point_2);
                            string labelValue = FormatValue(beginTickValue);
                            g.DrawString(labelValue, this.Font, m_stringBrush, new PointF((float)Math.Max(m_legendPosition, 0), (float)beginPosition), stringFormat);

                            //draw lots of littleticks
                            int counter2 = 1;
                            // Between labelled ticks the minor ticks go up to the next one. After
                            // the last, they go up to the top buffer.
                            if (beginTickValue != m_zoomEndValue)
                                while ((beginPosition - counter2 * m_zoomPixelPerLittleTick) > beginPosition - m_zoomPixelPerTick)
                                {
                                    Point_1 = new PointF(m_ticBeginPosition, (float)(beginPosition - counter2 * m_zoomPixelPerLittleTick));
                                    Point_2 = new PointF(m_littleTicEndPosition, (float)(beginPosition - counter2 * m_zoomPixelPerLittleTick));
                                    g.DrawLine(m_littleLegendPen, Point_1, Point_2);
                                    counter2++;
                                }
                            else
                                while ((beginPosition - counter2 * m_zoomPixelPerLittleTick) > m_legendBuffer)
                                {
                                    Point_1 = new PointF(m_ticBeginPosition, (float)(beginPosition - counter2 * m_zoomPixelPerLittleTick));
                                    Point_2 = new PointF(m_littleTicEndPosition, (float)(beginPosition - counter2 * m_zoomPixelPerLittleTick));
                                    g.DrawLine(m_littleLegendPen, Point_1, Point_2);
                                    counter2++;
                                }

                            beginTickValue += m_zoomIncreaseValue;
                            //calculate new position for next line
                            beginPosition = Height - ((beginTickValue - temp_min) * m_zoomPixelPerUnit + m_legendBuffer);

                            i++;
                        }
                        #endregion

                    }
                }
            }
        }
        //calculation of parameters wasnt necessary due to same values during zooming, lockstate and so

        private void zoomCalculateAxisParameters(double lengthInPixel, double min, double max)
        {
            #region -- if no range given, no calculation of parameters --
            // An empty or inverted range, or an axis shorter than 20 pixels, leaves the previous
            // preview values in place.
            if (max < min)
                return;
            else if (min.Equals(max))
                return;
            #endregion

            #region -- if control is too small , adjust it
            if (lengthInPixel < 20)
                return;
            #endregion

            double axisRange = max - min;

            //recommended width between little ticks

            double zoomUsedWidthPct = (double)Height / (double)(Font.Height * 2);

            //minimal width between unit ticks
            double zoomMinimalWidthPct = (double)Height / (double)(Font.Height * 3);

            //minimal value for indexers
            double zoomIncreaseValueTemp = axisRange / zoomUsedWidthPct;
            double zoomMinimalIncreaseValueTemp = axisRange / zoomMinimalWidthPct;

            // Works on a local index that starts at the committed spacing, so the preview never
            // changes m_increaseIndex. Otherwise it runs the same search as
            // CalculateAxisParameters on the zoom fields.
            int incIndex = m_increaseIndex;
            m_zoomIncreaseValue = m_incrementsArray[incIndex];
            int sectionTicks = m_sectionTicks[incIndex];


            m_zoomPixelPerUnit = lengthInPixel / axisRange;

            // Pixel distance between two major ticks at the current spacing.
            double zoomMinDiff = m_zoomIncreaseValue * m_zoomPixelPerUnit;
            #region -- calculate whether are more ticks at the beginningt of the line than at the end (because i m not sure if its gonna be in between the min and the max) --

            zoomCalculateBeginEndValue(min, max);
            // Room one label needs. Ticks three times that far apart count as too sparse.
            double zoomTempLength = CalculateMinimalLength(m_zoomBeginValue, m_zoomEndValue, m_zoomIncreaseValue, this.Font);
            double zoomMinDiffTemp = zoomTempLength * 3;

            #endregion

            //calculates whether the ticks are too far away or to close (up or down)
            if (zoomMinDiff < zoomTempLength)//ticks are too close
            {
                // Ticks too close for their labels: coarser spacings are tried until they fit.
                while (zoomMinDiff < zoomTempLength)
                {
                    if (incIndex < m_incrementsArray.Length - 1)
                    {
                        incIndex++;
                        m_zoomIncreaseValue = m_incrementsArray[incIndex];
                        sectionTicks = m_sectionTicks[incIndex];
                        m_zoomPixelPerUnit = lengthInPixel / axisRange;
                        zoomMinDiff = m_zoomPixelPerUnit * m_zoomIncreaseValue;
                        zoomCalculateBeginEndValue(min, max);
                        zoomTempLength = CalculateMinimalLength(m_zoomBeginValue, m_zoomEndValue, m_zoomIncreaseValue, this.Font);
                    }
                    else
                    {
                        // Past the end of the table the spacing is multiplied by 10 until ticks
                        // are at least three quarters of a label apart, with 3 minor ticks.
                        while (zoomMinDiff < zoomTempLength * 3 / 4)
                        {
                            m_zoomIncreaseValue *= basis10;
                            sectionTicks = 3;
                            m_zoomPixelPerUnit = lengthInPixel / axisRange;
                            zoomMinDiff = m_zoomPixelPerUnit * m_zoomIncreaseValue;
                            zoomCalculateBeginEndValue(min, max);
                            zoomTempLength = CalculateMinimalLength(m_zoomBeginValue, m_zoomEndValue, m_zoomIncreaseValue, this.Font);
                        }
                        break;
                    }
                }
            }//ticks are too far away
            else//recalculate to stop when one step back the result isnt minimal (i.e. step back would be a ticklength smaller)
            {
                // Ticks far apart: finer spacings are tried. After the first step the threshold
                // becomes the whole axis length. A step that makes labels collide is undone and
                // ends the loop by setting the threshold just above the gap.
                while (zoomMinDiff > zoomMinDiffTemp && incIndex > 1)
                {
                    try
                    {
                        incIndex--;
                        m_zoomIncreaseValue = m_incrementsArray[incIndex];
                        sectionTicks = m_sectionTicks[incIndex];
                        m_zoomPixelPerUnit = lengthInPixel / axisRange;
                        zoomMinDiffTemp = lengthInPixel;
                        zoomMinDiff = m_zoomPixelPerUnit * m_zoomIncreaseValue;
                        zoomTempLength = CalculateMinimalLength(m_zoomBeginValue, m_zoomEndValue, m_zoomIncreaseValue, this.Font);
                        zoomCalculateBeginEndValue(min, max);
                        if (zoomMinDiff < zoomTempLength)
                        {
                            incIndex++;
                            m_zoomIncreaseValue = m_incrementsArray[incIndex];
                            sectionTicks = m_sectionTicks[incIndex];
                            m_zoomPixelPerUnit = lengthInPixel / axisRange;
                            zoomMinDiff = m_zoomPixelPerUnit * m_zoomIncreaseValue;
                            zoomCalculateBeginEndValue(min, max);
                            zoomMinDiffTemp = zoomMinDiff + 1;
                        }
                    }
                    catch (ArgumentException)
                    {
                        Trace.WriteLine("CurveDiagramControl.dll AxisControl: Minimal resolution reached: " + FormatValue(incIndex));
                        incIndex++;
                        m_zoomIncreaseValue = m_incrementsArray[incIndex];
                        sectionTicks = m_sectionTicks[incIndex];
                        zoomMinDiffTemp = zoomMinDiff + 1;
                    }
                }

            }
            // Derived preview scale: value per pixel, pixels per major tick, and pixels per minor
            // tick (major gap divided by section count plus one).
            m_zoomValuePerPixel = axisRange / lengthInPixel;
            m_zoomPixelPerTick = m_zoomIncreaseValue * m_zoomPixelPerUnit;
            m_zoomPixelPerLittleTick = m_zoomPixelPerTick / (sectionTicks + 1);
            // The minor tick distance is capped at 1000 pixels.
            if (m_zoomPixelPerLittleTick > 1000)
                m_zoomPixelPerLittleTick = 1000;
        }

        private void zoomCalculateBeginEndValue(double min, double max)
        {
            // Preview version of CalculateBeginEndValue, using the zoom spacing and scale. The
            // loops pick the first and last labelled ticks the same way.
            double calculationValue = 0;
            double calculationIndex = 0;
            double buffer1 = 0;
            double buffer2 = m_legendBuffer * 3 + 1;
            double testBuffer = m_legendBuffer;

            calculationValue = min / m_zoomIncreaseValue;
            calculationIndex = Math.Ceiling(calculationValue);
            while ((buffer2 / 2) > testBuffer)
            {

                m_zoomBeginValue = calculationIndex * m_zoomIncreaseValue;

                if (testBuffer < 0)
                    break;
                buffer1 = m_zoomBeginValue - min;
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    testBuffer = buffer1 * m_zoomPixelPerUnit + m_legendBuffer;
                    buffer2 = TextRenderer.MeasureText(FormatValue(m_zoomBeginValue), this.Font).Width;
                }
                if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    testBuffer = buffer1 * m_zoomPixelPerUnit - m_MinValueTextBox.Height - 1;
                    buffer2 = this.Font.Height / 2;
                }
                calculationIndex++;
            }

            buffer2 = m_legendBuffer * 3 + 1;
            testBuffer = m_legendBuffer;

            calculationValue = max / m_zoomIncreaseValue;
            calculationIndex = Math.Floor(calculationValue);

            while ((buffer2 / 2) > testBuffer)
            {
                m_zoomEndValue = calculationIndex * m_zoomIncreaseValue;

                if (testBuffer < 0)
                    break;
                buffer1 = max - m_zoomEndValue;
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    testBuffer = buffer1 * m_zoomPixelPerUnit + m_legendBuffer;
                    buffer2 = TextRenderer.MeasureText(FormatValue(m_zoomEndValue), this.Font).Width;
                }
                if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    testBuffer = buffer1 * m_zoomPixelPerUnit - m_MinValueTextBox.Height - 1;
                    buffer2 = this.Font.Height / 2;
                }
                calculationIndex--;
            }
        }
        #endregion
        #endregion -- _Paint region --
        #region -- AxisCalculation region --
        //Functions for Axis drawing and reacting to min-max-change
        #region -- GetPositionAtValue region --
        /// <summary>
        /// If is used whenever another function wants to find out the pixel-position on the screen at a certain measured value of the data and decides depending on mode
        /// </summary>
        internal virtual float GetPositionAtValue(double value)
        {
            // NaN passes through so that callers can skip missing points.
            if (double.IsNaN(value))
                return float.NaN;

            if (m_mode == Mode.Logarithmic)
            {
                // Non-positive values have no logarithm. They are placed just outside the control,
                // at -1 on horizontal axes and at Height + 1 on vertical ones.
                if (value <= 0)
                {
                    if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    {
                        return -1;
                    }
                    else if (m_position == Positioning.Left || m_position == Positioning.Right)
                    {
                        return this.Height + 1;
                    }
                }
                // On a horizontal 1..1000 axis (exponents 0..3) spanning x 10..310, 100 gives
                // exponent 2 and x = 2·100 + 10 = 210.
                double logValue = Math.Log10(value);
                float privateValue = (float)private_getPositionAtValue(logValue);
                // A NaN result from the mapping is sent to the same off-control position.
                if (!float.IsNaN(privateValue))
                    return privateValue;
                else
                {
                    if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    {
                        return -1;
                    }
                    else if (m_position == Positioning.Left || m_position == Positioning.Right)
                    {
                        return this.Height + 1;
                    }
                }
            }
            // Linear values are mapped directly.
            return (float)this.private_getPositionAtValue(value);
        }
        //overload for dateTime
        internal virtual float GetPositionAtValue(object v)
        {
            if (v is DateTime)
                return (this as DateTimeAxisControl).GetPositionAtValue(Convert.ToDateTime(v));
            double value = Convert.ToDouble(v);
            if (double.IsNaN(value))
                return float.NaN;

            if (m_mode == Mode.Logarithmic)
            {
                if (value <= 0)
                {
                    if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    {
                        return -1;
                    }
                    else if (m_position == Positioning.Left || m_position == Positioning.Right)
                    {
                        return this.Height + 1;
                    }
                }
                double logValue = Math.Log10(value);
                float privateValue = (float)private_getPositionAtValue(logValue);
                if (!float.IsNaN(privateValue))
                    return privateValue;
                else
                {
                    if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                    {
                        return -1;
                    }
                    else if (m_position == Positioning.Left || m_position == Positioning.Right)
                    {
                        return this.Height + 1;
                    }
                }
            }
            return (float)this.private_getPositionAtValue(value);
        }

        /// <summary>
        /// is used whenever another function wants to find out the value of the measured data at some position on the screen
        /// </summary>
        internal virtual double GetValueAtPosition(float pixel)
        {
            // Result in stored units, an exponent in logarithmic mode.
            double value = this.private_getValueAtPosition(pixel);
            if (m_mode == Mode.Logarithmic)
            {
                // In logarithmic mode, exponents of zero or below yield -1. Others are raised
                // back, so 2 becomes 100.
                if (value <= 0)
                    return -1;
                return Math.Pow(10, value);
            }
            return value;
        }
        #endregion

        /// <summary>
        /// Function for calculating the necessary size of the control when the position property is changed
        /// </summary>
        internal virtual Size CalculateSize(Font font)
        {
            Size newSize;
            newSize = new Size();
            int BasicLength;

            #region -- Set minimal size of control depending on Extension (range to decide how many legends theere are) --
            // Minimum length grows by 40 pixels per step of the Extension value.
            BasicLength = (int)m_extension * 40;//basic size for design purposes

            #endregion

            #region -- Define size of control -> affects the whole legend layout
            if (m_position == Positioning.Top)
            {
                // Three text lines for title, labels and ticks. The width fits the title and both
                // legend buffers, or the minimum length if that is larger.
                newSize.Height = font.Height * 3;
                newSize.Width = Math.Max(TextRenderer.MeasureText(m_label + "   -   " + m_constantUnit, font).Width + 2 * m_legendBuffer, BasicLength);//max->ralative to user minimalization
            }
            if (m_position == Positioning.Bottom)
            {
                // Two text lines for ticks and labels plus a row for the boxes and locks. The
                // width fits the title, two value boxes measured with the sample string, 48 more
                // pixels and both legend buffers, or twice the minimum length.
                newSize.Height = font.Height * 2 + Math.Max(m_lockMax.Height, font.Height + 4);
                newSize.Width = Math.Max(TextRenderer.MeasureText(m_label + "   -   " + m_constantUnit, font).Width + 2 * TextRenderer.MeasureText("-8,88 E+88", this.Font).Width + 48 + 2 * m_legendBuffer, BasicLength * 2);//max->ralative to user minimalization
            }
            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                // Width fits a value box measured with the sample string plus the tick area and 24
                // pixels. Height is 1.7 times the title length, or the minimum length if larger.
                newSize.Width = TextRenderer.MeasureText("-8,88 E+88", this.Font).Width + font.Height / 2 + 24;//max->ralative to user minimalization
                newSize.Height = (int)Math.Max(TextRenderer.MeasureText(m_label + m_constantUnit, font).Width * 1.7, BasicLength);//max->ralative to user minimalization
            }
            #endregion

            return newSize;
        }

        /// <summary>
        /// Sets the default font
        /// </summary>
        public void SetDefaultFont(Font defaultFont)
        {
            // Only stores the font. Layout and painting use the control's Font.
            m_defaultFont = defaultFont;
        }

        /// <summary>
        /// Changes MinMaxValues depending on input and checks limits
        /// </summary>
        public virtual void SetMinMaxValue(double minValue, double maxValue)
        {
            // Takes the range in the caller's units. A NaN bound, or a range that is empty or
            // inverted, is ignored entirely.
            if ((Double.IsNaN(minValue)) || (Double.IsNaN(maxValue)))
                return;

            if (minValue >= maxValue)
                return;
            if (m_mode == Mode.Logarithmic)
            {
                // Converted to exponents. A negative input gives NaN, which the limit checks below
                // replace.
                maxValue = Math.Log10(maxValue);
                minValue = Math.Log10(minValue);
            }
            if (minValue < m_minExtreme || Double.IsNaN(minValue))
                minValue = m_minExtreme;
            if (maxValue > m_maxExtreme || Double.IsNaN(maxValue))
                maxValue = m_maxExtreme;
            // Spans under 0.001 are ignored. In logarithmic mode this is measured in exponents, so
            // 100..100.2 (about 0.0009 decades) is refused.
            if (maxValue - minValue < 0.001)
                return;
            // A locked end keeps its value while the other end still moves. With the minimum
            // locked on 0..10, a call with 2 and 20 gives 0..20.
            if (this.m_lockMax.Checked == false)
                m_max = maxValue;
            if (this.m_lockMin.Checked == false)
                m_min = minValue;

            if (m_position == Positioning.Top || m_position == Positioning.Bottom)
            {
                CalculateAxisParameters(Width - 2 * m_legendBuffer);
            }
            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                CalculateAxisParameters(Height - 2 * m_legendBuffer);
            }
            // The boxes show the stored values after locks and limits were applied.
            this.m_MinValueTextBox.Text = FormatValue(m_min);
            this.m_MaxValueTextBox.Text = FormatValue(m_max);
            if (this.Parent != null)
            {
                this.OnAxisViewChanged(new AxisViewChangedEventArgs(m_min, m_max, this.Parent.Tag));
            }
            this.Invalidate();
        }
        /// <summary>
        /// Sets Minimum Values
        /// </summary>
        public virtual void SetMinValue(double minValueTicks)
        {
            MinValue = minValueTicks;
        }
        /// <summary>
        /// sets maximum Values
        /// </summary>
        public virtual void SetMaxValue(double maxValueTicks)
        {
            MaxValue = maxValueTicks;
        }

        /// <summary>
        /// Zoom out implementation
        /// </summary>
        public virtual void ZoomOut()
        {
            if (m_mode == Mode.Logarithmic)
            {
                // Widens by a tenth of the current span at each end, so 0..10 becomes -1..11. In
                // logarithmic mode the span is in decades, so 1..1000 becomes about 0.5..2000.
                SetMinMaxValue(Math.Pow(10, m_min - (m_axisRange) / 10), Math.Pow(10, m_max + (m_axisRange) / 10));
            }
            else
            {
                SetMinMaxValue(m_min - (m_axisRange) / 10, m_max + (m_axisRange) / 10);
            }
        }

        /// <summary>
        /// Zoom in implementation
        /// </summary>
        public virtual void ZoomIn()
        {
            if (m_mode == Mode.Logarithmic)
            {
                // Narrows by a tenth of the span at each end, so 0..10 becomes 1..9. In
                // logarithmic mode 1..1000 becomes about 2..501.
                SetMinMaxValue(Math.Pow(10, m_min + (m_axisRange) / 10), Math.Pow(10, m_max - (m_axisRange) / 10));
            }
            else
            {
                SetMinMaxValue(m_min + (m_axisRange) / 10, m_max - (m_axisRange) / 10);
            }
        }

        internal List<float> GetGrid()
        {
            // Returns the list itself. The label routines replace it with a new list, so a list
            // fetched earlier keeps the old offsets.
            return m_grid;
        }

        //function for calculating pixels on the screen to a certain value
        //decides whether the axis is vertical or not.
        //When vertical-->start value is on the bottom, zero-value on the top
        //used to keep the functions below with standard values on the top
        /// <summary>
        /// Main calculation function
        /// </summary>
        protected double private_getPositionAtValue(double value)
        {
            if (m_position == Positioning.Top || m_position == Positioning.Bottom)
            {
                // Horizontal: values run left to right from the end of the legend buffer. With
                // 0..10 over 200 pixels and a buffer of 10, the value 5 maps to 5·20 + 10 = 110.
                return (value - m_min) * m_pixelPerUnit + m_legendBuffer;
            }
            else if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                // Vertical: the same distance is measured up from the bottom, so with Height 220
                // the value 10 maps to 220 - 210 = 10.
                return Height - ((value - m_min) * m_pixelPerUnit + m_legendBuffer);
            }
            return 0;
        }

        /// <summary>
        /// Main calculation function
        /// </summary>
        private double private_getValueAtPosition(float pixel)
        {
            double value = 0;
            if (m_position == Positioning.Top || m_position == Positioning.Bottom)
            {
                // Inverse of the mapping above using m_valuePerPixel. On that axis x 110 gives
                // (110 - 10)·0.05 + 0 = 5. Results are in stored units.
                value = (pixel - m_legendBuffer) * m_valuePerPixel + m_min;
            }
            else if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                // Vertical: the distance is counted up from the bottom edge.
                value = (this.Height - pixel - m_legendBuffer) * m_valuePerPixel + m_min;
            }
            return value;
        }
        #region -- Legendbuffer --
        /// <summary>
        /// helping-function-->when axis is on the left or right we cant use  CalculateMinimalLength because it uses other calculation for the length of the text.
        /// </summary>
        private int CalculateBestWidthForVerticalAxisAndLegendBuffer(Font font_)
        {
            // Adds up tick spacing for the range, one font height, a second font height when there
            // is no label, and the width of a sample value.
            int returnValue = (int)(this.CalculateMinimalLength(m_min, m_max, 8.888, font_) + font_.Height);
            if (string.IsNullOrEmpty(m_label))
                returnValue += font_.Height;
            returnValue += TextRenderer.MeasureText("-88,888", font_).Width;
            return returnValue;
        }
        /// <summary>
        /// calculates the first design when varied the position-property
        /// </summary>
        protected virtual void CalculateDesign()
        {
            // Major tick length is half the font height, so tick geometry follows the font.
            m_tickSize = new Size(Font.Height / 2, 2);

            if (m_position == Positioning.Top)
            {
                // A top axis shows no value boxes or lock buttons. They leave the control, but the
                // fields keep them, so their lock state still counts in SetMinMaxValue.
                Controls.Remove(m_MinValueTextBox);
                Controls.Remove(m_MaxValueTextBox);
                Controls.Remove(m_lockMax);
                Controls.Remove(m_lockMin);

                // Ticks rise from the bottom edge and labels sit above them. The title is at the
                // top.
                m_legendPosition = this.Height - m_tickSize.Width - this.Font.Height;
                m_ticBeginPosition = this.Height;
                m_ticEndPosition = this.Height - m_tickSize.Width;
                m_littleTicEndPosition = this.Height - m_tickSize.Width / 2;

                m_titlePosition = 0;

                // Margin at both ends sized from label width, so end labels are not clipped.
                m_legendBuffer = (int)this.CalculateMinimalLength(m_min, m_max, 8.888, this.Font);
                m_minimalLegendBuffer = m_legendBuffer;
            }
            if (m_position == Positioning.Bottom)
            {
                // Ticks hang from the top edge and labels sit below them.
                m_legendPosition = m_tickSize.Width;
                m_ticBeginPosition = 0;
                m_ticEndPosition = m_tickSize.Width;
                m_littleTicEndPosition = m_tickSize.Width / 2;
                m_titlePosition = this.Font.Height * 2;

                // The max box takes the lock button height so the row lines up.
                m_MaxValueTextBox.Height = m_lockMax.Height;

                // Both boxes are sized to a sample string.
                m_MinValueTextBox.Width = TextRenderer.MeasureText("-8,88 E+88", this.Font).Width;
                m_MaxValueTextBox.Width = TextRenderer.MeasureText("-8,88 E+88", this.Font).Width;

                m_legendBuffer = (int)this.CalculateMinimalLength(m_min, m_max, 8.888, this.Font);
                m_minimalLegendBuffer = m_legendBuffer;

                // Boxes and locks sit on one row 1.7 font heights down. The min box and then the
                // min lock start at the left buffer, and the max lock and then the max box end at
                // the right buffer.
                m_lockMin.Location = new Point(m_legendBuffer + m_MinValueTextBox.Width, (int)(Font.Height * 1.7));
                m_lockMin.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                m_MinValueTextBox.Location = new Point(m_legendBuffer, (int)(Font.Height * 1.7));
                m_MinValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

                m_lockMax.Location = new Point(Width - m_lockMax.Width - m_MaxValueTextBox.Width - m_legendBuffer, (int)(Font.Height * 1.7));
                m_lockMax.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                m_MaxValueTextBox.Location = new Point(Width - m_MaxValueTextBox.Width - m_legendBuffer, (int)(Font.Height * 1.7));
                m_MaxValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            }
            if (m_position == Positioning.Left)
            {
                // Ticks point left from the right edge, and labels sit just left of them.
                m_legendPosition = this.Width - m_tickSize.Width;
                m_ticBeginPosition = this.Width;
                m_ticEndPosition = this.Width - m_tickSize.Width;
                m_littleTicEndPosition = this.Width - m_tickSize.Width / 2;

                m_MaxValueTextBox.Height = m_lockMax.Height;

                m_MinValueTextBox.Width = TextRenderer.MeasureText("-8,88 E+88", this.Font).Width;
                m_MaxValueTextBox.Width = TextRenderer.MeasureText("-8,88 E+88", this.Font).Width;

                m_titlePosition = this.Font.Height * 0.5f;
                // Vertical axes use no legend buffer. The range ends touch the top and bottom
                // edges, next to the value boxes.
                m_legendBuffer = 0;

                // The max box sits at the top and the min box at the bottom, each just left of the
                // ticks with its lock further left. The title column ends up left of the max box.
                m_MaxValueTextBox.Location = new Point(this.Width - m_tickSize.Width - m_MaxValueTextBox.Width, m_legendBuffer);
                m_MaxValueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                m_lockMax.Location = new Point(m_MaxValueTextBox.Left - m_lockMax.Width, m_legendBuffer);
                m_lockMax.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                m_MinValueTextBox.Location = new Point(this.Width - m_tickSize.Width - m_MinValueTextBox.Width, this.Height - m_MinValueTextBox.Height - m_legendBuffer);
                m_MinValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                m_lockMin.Location = new Point(m_MinValueTextBox.Left - m_lockMax.Width, this.Height - m_lockMin.Height - m_legendBuffer);
                m_lockMin.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                m_titlePosition = m_MaxValueTextBox.Left - m_lockMax.Width / 2;
            }
            if (m_position == Positioning.Right)
            {
                // Mirror of the left axis: ticks point right from the left edge, boxes sit right
                // of the ticks and locks further right.
                m_legendPosition = m_tickSize.Width;
                m_ticBeginPosition = 0;
                m_ticEndPosition = m_tickSize.Width;
                m_littleTicEndPosition = m_tickSize.Width / 2;
                m_titlePosition = this.Width - this.Font.Height * 1.5f;

                m_MinValueTextBox.Width = TextRenderer.MeasureText("-8,88 E+88", this.Font).Width;
                m_MaxValueTextBox.Width = TextRenderer.MeasureText("-8,88 E+88", this.Font).Width;

                m_legendBuffer = 0;
                m_MaxValueTextBox.Location = new Point(m_tickSize.Width, m_legendBuffer);
                m_MaxValueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                m_lockMax.Location = new Point(m_MaxValueTextBox.Right, m_legendBuffer);
                m_lockMax.Anchor = AnchorStyles.Top | AnchorStyles.Right;

                m_MinValueTextBox.Location = new Point(m_tickSize.Width, this.Height - m_MinValueTextBox.Height - m_legendBuffer);
                m_MinValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                m_lockMin.Location = new Point(m_MinValueTextBox.Right, this.Height - m_lockMin.Height - m_legendBuffer);
                m_lockMin.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                // Places the title column to the right of the max box and its lock.
                m_titlePosition = m_MaxValueTextBox.Right - this.Font.Height + m_lockMax.Width / 2;
            }
        }
        #endregion
        #region -- Axis Design --
        /// <summary>
        /// Calculation function when min-max-value is changed depends on current axis size
        /// </summary>
        protected virtual void CalculateAxisParameters()
        {
            // Chooses the pixel length for the orientation, minus both legend buffers.
            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                CalculateAxisParameters(Height - 2 * m_legendBuffer);
            }
            else
            {
                CalculateAxisParameters(Width - 2 * m_legendBuffer);
            }
        }

        /// <summary>
        /// Calculation function when size of the axis is changed
        /// </summary>
        /// <param name="lengthInPixel">Definition of the pixellength for calculation</param>
        protected virtual void CalculateAxisParameters(double lengthInPixel)
        {
            #region -- if no range given, no calculation of parameters --
            // Nothing is recomputed for an empty or inverted range or an axis under 20 pixels, and
            // the previous tick lists stay.
            if (m_min >= m_max)
                return;
            #endregion

            #region -- if control is too small , adjust it
            if (lengthInPixel < 20)
                return;
            #endregion

            // Stored units, so decades in logarithmic mode.
            m_axisRange = m_max - m_min;

            //minimal value for indexers
            m_increaseValue = m_incrementsArray[m_increaseIndex];

            m_pixelPerUnit = lengthInPixel / m_axisRange;

            // Pixel distance between two major ticks at the current spacing.
            double minDiff = m_increaseValue * m_pixelPerUnit;
            #region -- calculate whether are more ticks at the beginningt of the line than at the end (because i m not sure if its gonna be in between the min and the max) --

            CalculateBeginEndValue();
            // Room one label needs: 1.2 times the wider end label on horizontal axes, two font
            // heights on vertical ones.
            double tempLength = CalculateMinimalLength(m_beginValue, m_endValue, m_increaseValue, this.Font);
            double minDiffTemp = tempLength * 3;

            #endregion
            int sectionTicks = m_sectionTicks[m_increaseIndex];

            //calculates whether the ticks are too far away or to close (up or down)
            if (minDiff < tempLength)//ticks are too close
            {
                // Ticks too close: step to coarser spacings until they fit. On a vertical axis
                // with font height 13 (26 pixels needed), range 0..10 over 200 pixels and a start
                // at index 9, spacing 0.25 gives 5 pixels, 0.5 gives 10, 1 gives 20 and 2 gives
                // 40, which fits.
                while (minDiff < tempLength)
                {
                    if (m_increaseIndex < m_incrementsArray.Length - 1)
                    {
                        m_increaseIndex++;
                        m_increaseValue = m_incrementsArray[m_increaseIndex];
                        sectionTicks = m_sectionTicks[m_increaseIndex];
                        m_pixelPerUnit = lengthInPixel / m_axisRange;
                        minDiff = m_pixelPerUnit * m_increaseValue;
                        CalculateBeginEndValue();
                        tempLength = CalculateMinimalLength(m_beginValue, m_endValue, m_increaseValue, this.Font);
                    }
                    else //scales back unit from 10 to 1 + add one zero because value is too big / small.. always conserves the scale
                    {
                        // Past the end of the table the spacing is multiplied by 10 until ticks
                        // are at least three quarters of a label apart, with 3 minor ticks.
                        // m_increaseIndex stays at the last entry.
                        while (minDiff < tempLength *3/4)
                        {
                            m_increaseValue *= basis10;
                            sectionTicks = 3;
                            m_pixelPerUnit = lengthInPixel / m_axisRange;
                            minDiff = m_pixelPerUnit * m_increaseValue;
                            CalculateBeginEndValue();
                            tempLength = CalculateMinimalLength(m_beginValue, m_endValue, m_increaseValue, this.Font);
                        }
                        break;
                    }
                }
            }//ticks are too far away
            else//recalculate to stop when one step back the result isnt minimal (i.e. step back would be a ticklength smaller)
            {
                // Ticks far apart: finer spacings are tried while the gap exceeds the threshold
                // and the index is above 1. From the first step on the threshold is the larger of
                // three label widths and a quarter of the axis. A step that makes labels collide
                // is undone, and setting the threshold just above the gap ends the loop.
                while (minDiff > minDiffTemp && m_increaseIndex > 1)
                {
                    try
                    {
                        m_increaseIndex--;
                        m_increaseValue = m_incrementsArray[m_increaseIndex];
                        sectionTicks = m_sectionTicks[m_increaseIndex];
                        m_pixelPerUnit = lengthInPixel / m_axisRange;
                        minDiffTemp = Math.Max(tempLength * 3, lengthInPixel/4);
                        minDiff = m_pixelPerUnit * m_increaseValue;
                        tempLength = CalculateMinimalLength(m_beginValue, m_endValue, m_increaseValue, this.Font);
                        CalculateBeginEndValue();
                        if (minDiff < tempLength)
                        {
                            m_increaseIndex++;
                            m_increaseValue = m_incrementsArray[m_increaseIndex];
                            sectionTicks = m_sectionTicks[m_increaseIndex];
                            m_pixelPerUnit = lengthInPixel / m_axisRange;
                            minDiff = m_pixelPerUnit * m_increaseValue;
                            CalculateBeginEndValue();
                            minDiffTemp = minDiff + 1;
                        }
                    }
                    catch (ArgumentException)
                    {
                        Trace.WriteLine("CurveDiagramControl.dll AxisControl: Minimal resolution reached: " + FormatValue(m_increaseValue));
                        m_increaseIndex++;
                        m_zoomIncreaseValue = m_incrementsArray[m_increaseIndex];
                        sectionTicks = m_sectionTicks[m_increaseIndex];
                        minDiffTemp = minDiff + 1;
                    }
                }

            }
            // Derived scale, used by the position and value mappings and by the label routines.
            m_valuePerPixel = m_axisRange / lengthInPixel;
            m_pixelPerTick = m_increaseValue * m_pixelPerUnit;
            // A 40 pixel major gap with one section tick puts a minor tick every 40 / 2 = 20
            // pixels.
            m_pixelPerLittleTick = m_pixelPerTick / (sectionTicks + 1);

            // Fills the tick and label lists for the orientation.
            if (m_position == Positioning.Left || m_position == Positioning.Right)
                CalculateAxisLabelsVertical();
            else
                CalculateAxisLabels();
        }

        /// <summary>
        /// calculates the value of the ticks to draw
        /// </summary>
        protected virtual void CalculateBeginEndValue()
        {
            //first search for the correct m_legendPosition= beginvalue  
            //calculation variables for the loops
            double calculationValue = 0;
            double calculationIndex = 0;
            double buffer1 = 0;
            double buffer2 = m_legendBuffer * 3 + 1;
            double testBuffer = m_legendBuffer;

            // Starts at the first multiple of the spacing at or above the minimum, for example
            // ceiling(-0.3 / 0.25)·0.25 = -0.25.
            calculationValue = m_min / m_increaseValue;
            calculationIndex = Math.Ceiling(calculationValue);
            // Each pass records a candidate and then measures it, and the loop moves on while the
            // candidate's label would be clipped. Horizontal axes test whether half the label is
            // wider than the tick's distance from the edge. Vertical axes test whether the tick
            // lies within half a font height above the min box. A negative distance ends the loop
            // right after the next candidate is recorded.
            while ((buffer2 / 2) > testBuffer)
            {
                m_beginValue = calculationIndex * m_increaseValue;

                if (testBuffer < 0)
                    break;
                buffer1 = m_beginValue - m_min;
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    // With 0..10, 20 pixels per unit, a buffer of 10, spacing 2 and 30 pixel
                    // labels, 0 sits 10 pixels from the edge, less than half its label. The next
                    // pass records 2, which sits at 50 and is kept.
                    testBuffer = buffer1 * m_pixelPerUnit + m_legendBuffer;
                    buffer2 = TextRenderer.MeasureText(FormatValue(m_beginValue), this.Font).Width;
                }
                if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    testBuffer = buffer1 * m_pixelPerUnit - m_MinValueTextBox.Height - 1;
                    buffer2 = this.Font.Height / 2;
                }
                calculationIndex++;
            }


            //same for the end
            buffer1 = 0;
            buffer2 = m_legendBuffer * 3 + 1;
            testBuffer = m_legendBuffer;

            // Same search downward from the last multiple at or below the maximum, measuring the
            // distance from the upper end.
            calculationValue = m_max / m_increaseValue;
            calculationIndex = Math.Floor(calculationValue);

            while ((buffer2 / 2) > testBuffer)
            {
                m_endValue = calculationIndex * m_increaseValue;

                if (testBuffer < 0)
                    break;
                buffer1 = m_max - m_endValue;
                if (m_position == Positioning.Top || m_position == Positioning.Bottom)
                {
                    testBuffer = buffer1 * m_pixelPerUnit + m_legendBuffer;
                    buffer2 = TextRenderer.MeasureText(FormatValue(m_endValue), this.Font).Width;
                }
                if (m_position == Positioning.Left || m_position == Positioning.Right)
                {
                    testBuffer = buffer1 * m_pixelPerUnit - m_MinValueTextBox.Height - 1;
                    buffer2 = this.Font.Height / 2;
                }
                calculationIndex--;
            }

        }

        private double CalculateMinimalLength(double beginValue, double endValue, double increaseValue, Font font)
        {
            double returnValue = 0;
            if (m_position == Positioning.Left || m_position == Positioning.Right)
            {
                // Vertical axes need two font heights between ticks, whatever the values.
                returnValue = font.Height * 2;
            }
            else
            {
                if (m_mode == Mode.Logarithmic)
                {
                    // Logarithmic: 1.2 times the wider of the two end labels.
                    returnValue = Math.Max(TextRenderer.MeasureText(FormatValue(Math.Pow(10, beginValue)), font).Width, TextRenderer.MeasureText(FormatValue(Math.Pow(10, endValue)), font).Width) * 1.2f;

                }
                else
                {
                    // Linear: a whole-number end is replaced by its neighbour one step inward
                    // before measuring, so begin 0 with spacing 2 measures the label of 2. The
                    // result is 1.2 times the wider label.
                    double nextBeginValue = Math.Floor(beginValue) == beginValue ? beginValue + increaseValue : beginValue;
                    double nextEndValue = Math.Floor(endValue) == endValue ? endValue - increaseValue : endValue;
                    returnValue = Math.Max(TextRenderer.MeasureText(FormatValue(nextBeginValue), font).Width, TextRenderer.MeasureText(FormatValue(nextEndValue), font).Width) * 1.2f;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// formatting a double-value as a value-label or a unit-label depending on its quantity
        /// </summary>
        protected string FormatValue(double value)
        {
            string val;
            // Stored exponents become values again, so callers pass stored units.
            if (m_mode == Mode.Logarithmic)
                value = Math.Pow(10, value);
            // Between -100000 and 100000 the value gets three fixed decimals, so 12.5 gives
            // 12.500. Beyond that it uses scientific form with up to four decimals, so 250000
            // gives 2.5 E+5. The current culture decides the decimal separator.
            if (value < 100000 && value > -100000)
            {
                val = value.ToString("0.000");
            }
            else
            {
                val = value.ToString("0.#### E+0");
            }
            return val;
        }

        /// <summary>
        /// initialization and calculation of the lines. The values are actually calculated (min lines a range of measured values) and then the algorithm creates the lines accordingly. If one wants a different way to gain more custom-control over the calculation, one has to rewrite this function.
        /// </summary>
        protected virtual int CalculateAxisLabels()
        {
            // All output lists are replaced with new ones rather than cleared.
            m_linesBigUnits = new List<UnitLine>();
            m_linesLittleUnits = new List<UnitLine>();
            m_legendStrings = new List<string>();
            m_legendPositionArray = new List<PointF>();
            m_grid = null;
            m_grid = new List<float>();

            double beginTickValue = m_beginValue;
            double beginPosition = private_getPositionAtValue(m_beginValue);

            PointF Point_1, Point_2;

            int smallUnitWithinIncrease = 1;

            if (m_mode == Mode.Logarithmic)
            {
                // Logarithmic with one decade per major tick: minor ticks left of the first tick
                // sit log10(9), log10(8), and so on of a decade below it. With 100 pixels per
                // decade, 9 lies about 4.6 pixels and 2 about 70 pixels to the left. log10(0) is
                // negative infinity, which ends the loop at the latest.
                if (m_increaseValue == 1)
                {
                    int logCounter = 9;
                    double assistValue = Math.Log10(logCounter);
                    double newPixelPos = beginPosition - (1 - assistValue) * m_pixelPerUnit;
                    while (newPixelPos > LegendBuffer)
                    {
                        Point_1 = new PointF((float)(newPixelPos), m_ticBeginPosition);
                        Point_2 = new PointF((float)(newPixelPos), m_littleTicEndPosition);

                        m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                        m_grid.Add((float)newPixelPos - LegendBuffer);

                        logCounter--;
                        assistValue = Math.Log10(logCounter);
                        newPixelPos = beginPosition - (1 - assistValue) * m_pixelPerUnit;
                    }
                }
                else
                {
                    // Several decades per major tick: a minor tick at each whole decade before the
                    // first tick, down to the legend buffer.
                    double temporaryValue = m_beginValue - 1;
                    double temporaryPosition = private_getPositionAtValue(temporaryValue);
                    while (temporaryPosition > LegendBuffer)
                    {
                        Point_1 = new PointF((float)(temporaryPosition), m_ticBeginPosition);
                        Point_2 = new PointF((float)(temporaryPosition), m_littleTicEndPosition);

                        m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                        m_grid.Add((float)temporaryPosition - LegendBuffer);

                        temporaryValue -= 1;
                        temporaryPosition = private_getPositionAtValue(temporaryValue);
                    }
                }
            }
            else
            {
                // Linear: minor ticks before the first major tick, one every m_pixelPerLittleTick
                // towards the left buffer.
                while (((beginPosition - smallUnitWithinIncrease * m_pixelPerLittleTick) > LegendBuffer) && m_mode == Mode.Linear)
                {
                    Point_1 = new PointF((float)(beginPosition - smallUnitWithinIncrease * m_pixelPerLittleTick), m_ticBeginPosition);
                    Point_2 = new PointF((float)(beginPosition - smallUnitWithinIncrease * m_pixelPerLittleTick), m_littleTicEndPosition);
                    m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                    smallUnitWithinIncrease++;
                }
            }

            while (beginTickValue <= m_endValue)
            {
                #region -- Ticks --
                // Rounded to 6 decimals before it is recorded, labelled and compared with
                // m_endValue.
                beginTickValue = Math.Round(beginTickValue, 6);
                // Grid offsets are relative to the start of the value range.
                m_grid.Add((float)beginPosition - LegendBuffer);

                m_linesBigUnits.Add(new UnitLine(new PointF((float)beginPosition, m_ticBeginPosition), new PointF((float)beginPosition, m_ticEndPosition)));
                m_legendPositionArray.Add(new PointF((float)beginPosition, (float)Math.Max(m_legendPosition, 0)));
                m_legendStrings.Add(FormatValue(beginTickValue));

                // A tick that is not the last gets minor ticks up to the next major tick. The last
                // tick instead gets minor ticks up to the end of the axis.
                if (beginTickValue != m_endValue)
                {
                    if (m_mode == Mode.Logarithmic)
                    {
                        if (m_increaseValue == 1)
                        {
                            // Minor ticks at log10(2) through log10(9) of a decade to the right,
                            // which is 2 to 9 times the tick's value. log10(10) reaches the next
                            // major tick and stops the loop.
                            int logCounter2 = 2;
                            double assistValue = Math.Log10(logCounter2);
                            double newPixelPos = beginPosition + assistValue * m_pixelPerUnit;
                            while (newPixelPos < beginPosition + m_pixelPerTick)
                            {
                                Point_1 = new PointF((float)(newPixelPos), m_ticBeginPosition);
                                Point_2 = new PointF((float)(newPixelPos), m_littleTicEndPosition);

                                m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                                m_grid.Add((float)newPixelPos - LegendBuffer);

                                logCounter2++;
                                assistValue = Math.Log10(logCounter2);
                                newPixelPos = beginPosition + assistValue * m_pixelPerUnit;
                            }
                        }
                        else
                        {
                            // Several decades per major tick: one minor tick per whole decade up
                            // to the next major tick.
                            double temporary1 = beginTickValue + 1;
                            double temporary2 = private_getPositionAtValue(temporary1);
                            while (temporary1 < beginTickValue + m_increaseValue)
                            {
                                Point_1 = new PointF((float)(temporary2), m_ticBeginPosition);
                                Point_2 = new PointF((float)(temporary2), m_littleTicEndPosition);

                                m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                                m_grid.Add((float)temporary2 - LegendBuffer);

                                temporary1 += 1;
                                temporary2 = private_getPositionAtValue(temporary1);
                            }
                        }
                    }
                    else
                    {
                        smallUnitWithinIncrease = 1;
                        // Linear: evenly spaced minor ticks short of the next major tick.
                        while ((beginPosition + smallUnitWithinIncrease * m_pixelPerLittleTick) < beginPosition + m_pixelPerTick)
                        {

                            Point_1 = new PointF((float)(beginPosition + smallUnitWithinIncrease * m_pixelPerLittleTick), m_ticBeginPosition);
                            Point_2 = new PointF((float)(beginPosition + smallUnitWithinIncrease * m_pixelPerLittleTick), m_littleTicEndPosition);
                            m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));

                            smallUnitWithinIncrease++;
                        }
                    }
                }
                else
                {
                    if (m_mode == Mode.Logarithmic)
                    {
                        if (m_increaseValue == 1)
                        {
                            double assistValue;
                            double newPixelPos;
                            // After the last decade tick, minor ticks for 2 to 9 times its value,
                            // stopping at the end of the axis.
                            for (int logCounter3 = 2; logCounter3 < basis10; logCounter3++)
                            {
                                assistValue = Math.Log10(logCounter3);
                                newPixelPos = beginPosition + assistValue * m_pixelPerUnit;
                                if (newPixelPos > this.Width - LegendBuffer)
                                    break;
                                Point_1 = new PointF((float)(newPixelPos), m_ticBeginPosition);
                                Point_2 = new PointF((float)(newPixelPos), m_littleTicEndPosition);

                                m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                                m_grid.Add((float)newPixelPos - LegendBuffer);
                            }
                        }
                        else
                        {
                            double temporary1 = beginTickValue + 1;
                            double temporary2 = private_getPositionAtValue(temporary1);
                            while (temporary1 < m_endValue)
                            {
                                Point_1 = new PointF((float)(temporary2), m_ticBeginPosition);
                                Point_2 = new PointF((float)(temporary2), m_littleTicEndPosition);

                                m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                                m_grid.Add((float)temporary2 - LegendBuffer);

                                temporary1 += 1;
                                temporary2 = private_getPositionAtValue(temporary1);
                            }
                        }
                    }
                    else
                    {
                        smallUnitWithinIncrease = 1;
                        // Linear: minor ticks after the last major tick continue to the end of the
                        // axis.
                        while ((beginPosition + smallUnitWithinIncrease * m_pixelPerLittleTick) < this.Width - LegendBuffer)
                        {
                            Point_1 = new PointF((float)(beginPosition + smallUnitWithinIncrease * m_pixelPerLittleTick), m_ticBeginPosition);
                            Point_2 = new PointF((float)(beginPosition + smallUnitWithinIncrease * m_pixelPerLittleTick), m_littleTicEndPosition);
                            m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));

                            smallUnitWithinIncrease++;
                        }
                    }
                }
                beginTickValue += m_increaseValue;
                // The position is recomputed from the value at each step, so pixel errors do not
                // build up.
                beginPosition = private_getPositionAtValue(beginTickValue);
                #endregion
            }
            // Number of labelled major ticks.
            return m_legendStrings.Count;
        }


        //same for vertical axis
        /// <summary>
        /// the same as the function before only for vertical calculation
        /// </summary>
        protected virtual int CalculateAxisLabelsVertical()
        {
            // Same structure as CalculateAxisLabels with the axis running upward. Ticks before the
            // first major tick go down toward the bottom buffer, and ticks between major ticks go
            // up.
            m_linesBigUnits = new List<UnitLine>();
            m_linesLittleUnits = new List<UnitLine>();
            m_legendStrings = new List<string>();
            m_legendPositionArray = new List<PointF>();
            m_grid = null;
            m_grid = new List<float>();

            double beginTickValue = m_beginValue;
            double beginPosition = private_getPositionAtValue(m_beginValue);

            PointF Point_1, Point_2;

            int smallUnitWithinIncrease = 1;

            if (m_mode == Mode.Logarithmic)
            {
                if (m_increaseValue == 1)
                {
                    int logCounter = 9;
                    double assistValue = Math.Log10(logCounter);
                    // Below the first tick means a larger y, so the offset is added.
                    double newPixelPos = beginPosition + (1 - assistValue) * m_pixelPerUnit;
                    while (newPixelPos < Height - LegendBuffer)
                    {
                        Point_1 = new PointF(m_ticBeginPosition, (float)(newPixelPos));
                        Point_2 = new PointF(m_littleTicEndPosition, (float)(newPixelPos));

                        m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                        m_grid.Add((float)newPixelPos - LegendBuffer);

                        logCounter--;
                        assistValue = Math.Log10(logCounter);
                        newPixelPos = beginPosition + (1 - assistValue) * m_pixelPerUnit;
                    }
                }
                else
                {

                    // Several decades per major tick: whole decades below the first tick, down to
                    // the bottom buffer.
                    double temporaryValue = m_beginValue - 1;
                    double temporaryPosition = private_getPositionAtValue(temporaryValue);
                    while (temporaryPosition < Height - LegendBuffer)
                    {
                        Point_1 = new PointF(m_ticBeginPosition, (float)(temporaryPosition));
                        Point_2 = new PointF(m_littleTicEndPosition, (float)(temporaryPosition));

                        m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                        m_grid.Add((float)temporaryPosition - LegendBuffer);

                        temporaryValue -= 1;
                        temporaryPosition = private_getPositionAtValue(temporaryValue);
                    }
                }
            }
            else
            {
                // Linear: minor ticks below the first major tick, down to the bottom buffer.
                while (((beginPosition + smallUnitWithinIncrease * m_pixelPerLittleTick) < Height - LegendBuffer))
                {
                    Point_1 = new PointF(m_ticBeginPosition, (float)(beginPosition + smallUnitWithinIncrease * m_pixelPerLittleTick));
                    Point_2 = new PointF(m_littleTicEndPosition, (float)(beginPosition + smallUnitWithinIncrease * m_pixelPerLittleTick));
                    m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                    smallUnitWithinIncrease++;
                }
                smallUnitWithinIncrease = 1;
            }





            while (beginTickValue <= m_endValue)
            {
                #region -- Ticks --
                // An infinite position ends the loop before anything is recorded.
                if (double.IsInfinity(beginPosition)) break;

                m_grid.Add((float)beginPosition - LegendBuffer);
                m_linesBigUnits.Add(new UnitLine(new PointF(m_ticBeginPosition, (float)beginPosition), new PointF(m_ticEndPosition, (float)beginPosition)));
                m_legendPositionArray.Add(new PointF((float)Math.Max(m_legendPosition, 0), (float)beginPosition));
                m_legendStrings.Add(FormatValue(beginTickValue));
                if (beginTickValue != m_endValue)
                {
                    if (m_mode == Mode.Logarithmic)
                    {
                        if (m_increaseValue == 1)
                        {
                            int logCounter2 = 2;
                            double assistValue = Math.Log10(logCounter2);
                            // Minor ticks at log10(2) through log10(9) of a decade above the tick,
                            // stopping at the next major tick.
                            double newPixelPos = beginPosition - assistValue * m_pixelPerUnit;
                            while (newPixelPos > beginPosition - m_pixelPerTick)
                            {
                                Point_1 = new PointF(m_ticBeginPosition, (float)(newPixelPos));
                                Point_2 = new PointF(m_littleTicEndPosition, (float)(newPixelPos));

                                m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                                m_grid.Add((float)newPixelPos - LegendBuffer);

                                logCounter2++;
                                assistValue = Math.Log10(logCounter2);
                                newPixelPos = beginPosition - assistValue * m_pixelPerUnit;
                            }
                        }
                        else
                        {
                            double temporary1 = beginTickValue + 1;
                            double temporary2 = private_getPositionAtValue(temporary1);
                            while (temporary1 < beginTickValue + m_increaseValue)
                            {
                                Point_1 = new PointF(m_ticBeginPosition, (float)(temporary2));
                                Point_2 = new PointF(m_littleTicEndPosition, (float)(temporary2));

                                m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                                m_grid.Add((float)temporary2 - LegendBuffer);

                                temporary1 += 1;
                                temporary2 = private_getPositionAtValue(temporary1);
                            }
                        }
                    }
                    else
                    {
                        smallUnitWithinIncrease = 1;
                        // Linear: evenly spaced minor ticks above the tick, short of the next
                        // major tick.
                        while ((beginPosition - smallUnitWithinIncrease * m_pixelPerLittleTick) > beginPosition - m_pixelPerTick)
                        {
                            Point_1 = new PointF(m_ticBeginPosition, (float)(beginPosition - smallUnitWithinIncrease * m_pixelPerLittleTick));
                            Point_2 = new PointF(m_littleTicEndPosition, (float)(beginPosition - smallUnitWithinIncrease * m_pixelPerLittleTick));
                            m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));

                            smallUnitWithinIncrease++;
                        }
                        smallUnitWithinIncrease = 1;
                    }
                }
                else
                {
                    if (m_mode == Mode.Logarithmic)
                    {
                        if (m_increaseValue == 1)
                        {
                            double assistValue;
                            double newPixelPos;
                            for (int logCounter3 = 2; logCounter3 < basis10; logCounter3++)
                            {
                                assistValue = Math.Log10(logCounter3);
                                newPixelPos = beginPosition - assistValue * m_pixelPerUnit;
                                // After the last decade tick, minor ticks stop at the top buffer.
                                if (newPixelPos < LegendBuffer)
                                    break;
                                Point_1 = new PointF(m_ticBeginPosition, (float)(newPixelPos));
                                Point_2 = new PointF(m_littleTicEndPosition, (float)(newPixelPos));

                                m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                                m_grid.Add((float)newPixelPos - LegendBuffer);
                            }
                        }
                        else
                        {
                            double temporary1 = beginTickValue + 1;
                            double temporary2 = private_getPositionAtValue(temporary1);
                            while (temporary1 < m_endValue)
                            {
                                Point_1 = new PointF(m_ticBeginPosition, (float)(temporary2));
                                Point_2 = new PointF(m_littleTicEndPosition, (float)(temporary2));

                                m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));
                                m_grid.Add((float)temporary2 - LegendBuffer);

                                temporary1 += 1;
                                temporary2 = private_getPositionAtValue(temporary1);
                            }
                        }
                    }
                    else
                    {
                        smallUnitWithinIncrease = 1;
                        // Linear: minor ticks after the last major tick continue up to the top
                        // buffer.
                        while (((beginPosition - smallUnitWithinIncrease * m_pixelPerLittleTick) > LegendBuffer))
                        {
                            Point_1 = new PointF(m_ticBeginPosition, (float)(beginPosition - smallUnitWithinIncrease * m_pixelPerLittleTick));
                            Point_2 = new PointF(m_littleTicEndPosition, (float)(beginPosition - smallUnitWithinIncrease * m_pixelPerLittleTick));
                            m_linesLittleUnits.Add(new UnitLine(Point_1, Point_2));

                            smallUnitWithinIncrease++;
                        }
                        smallUnitWithinIncrease = 1;
                    }
                }
                // For values below 1 with a spacing below 1, the sum is formed in decimal, so
                // steps such as 0.1 land on exact decimal values instead of adding up binary
                // rounding error.
                if (beginTickValue < 1 && m_increaseValue < 1)
                    beginTickValue = (double)((decimal)beginTickValue + (decimal)m_increaseValue);
                else
                    beginTickValue += m_increaseValue;
                // The position is recomputed from the value, as in the horizontal routine.
                beginPosition = private_getPositionAtValue(beginTickValue);
                #endregion
            }
            return m_legendStrings.Count;
        }
        #endregion
        #endregion
        #region -- data variables --

        /// <summary>
        /// Releases the resources of the control
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only when disposing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Each owned drawing object is disposed once and set to null, so a repeated call skips
            // it.
            if (m_Font_Bold != null)
            {
                m_Font_Bold.Dispose();
                m_Font_Bold = null;
            }
            if (m_legendPen != null)
            {
                m_legendPen.Dispose();
                m_legendPen = null;
            }
            if (m_littleLegendPen != null)
            {
                m_littleLegendPen.Dispose();
                m_littleLegendPen = null;
            }
            if (m_stringBrush != null)
            {
                m_stringBrush.Dispose();
                m_stringBrush = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: sets font autoscaling, the back colour and the name, and attaches
        /// AxisControl_Paint.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.Name = "AxisControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AxisControl_Paint);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One tick segment in client coordinates. The parameterless constructor marks the line as
        /// not defined, and the two-point constructor marks it as defined.
        /// </summary>
        internal class UnitLine
        {
            public PointF Begin;
            public PointF End;
            public bool isNotDefined;

            public UnitLine()
            {
                isNotDefined = true;
            }
            public UnitLine(PointF begin, PointF end)
            {
                isNotDefined = false;
                Begin = begin;
                End = end;

            }
        }



        /// <summary>
        /// Win32 call from User32.dll returning the asynchronous state of a virtual key as a short.
        /// OnMouseDown tests its high bit.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        [return: System.Runtime.InteropServices.MarshalAs(
          System.Runtime.InteropServices.UnmanagedType.I2)]
        protected static extern short GetAsyncKeyState(
          System.Windows.Forms.Keys vKey);
        #endregion
    }
}
