/*
 * Holds one curve's samples for a diagram and turns them into drawable paths. Samples live in
 * parallel lists: x is double or DateTime, y is double or DateTime, and a second "max" y list
 * supplies the upper edge of a band. AddDataPoint, DeleteDataPoint and UpdateCurveData lock the
 * lists, change them and call CalculateCurve. CalculateCurve picks a builder by m_flag, the x axis
 * type and SplitTime; each builder snapshots the lists, converts values to axis positions and
 * refills m_curveOutline, m_dataPoints and m_markerPoints. Print then copies those lists and draws
 * Line, dashed NaN and filled Area paths, while CurveValueAt_X walks the raw lists to answer ruler
 * queries at a pixel column. SetXAxis and SetYAxis set the type fields that steer most branches,
 * so they come before any data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Diagnostics;
using Siemens.Automation.Edd.BaseUI.Controls.DiagramControl;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
  /// <summary>
  /// The curve-diagram item used to display curves out of x- and y-values.
  /// </summary>
  [Serializable]
  public class CurveDiagramItem : DiagramItem, IDeserializationCallback, IDisposable
  {
    #region Subclass CurveGraphicsPath

    /// <summary>
    /// One drawable piece of the curve: a point array plus a type that tells PrintCurveOutline how
    /// to draw it. Line uses m_linePen, NaN uses the dashed m_nanPen, and Area is stroked with
    /// m_linePen and filled with m_areaBrush. The constructor stores the caller's array reference
    /// without copying it, so shifting a path also changes that array.
    /// </summary>
    internal class CurveGraphicsPath
    {
      /// <summary>
      /// In the builders, NaN paths bridge a run of samples whose y is NaN, and Area paths are
      /// closed polygons of the reduced lower/upper band.
      /// </summary>
      public enum LineGraphicsPathType
      {
        /// <summary>
        /// Defines a regular line
        /// </summary>
        Line,

        /// <summary>
        /// Defines a dashed line
        /// </summary>
        NaN,

        /// <summary>
        /// Defines a filled line
        /// </summary>
        Area
      }

      /// <summary>
      /// Stays null after the parameterless constructor. Only the two-argument constructor fills
      /// it, and that is the form the builders add to m_curveOutline.
      /// </summary>
      protected PointF[] m_LinePath;
      /// <summary>
      /// Get the path of the line
      /// </summary>
      public PointF[] Path
      {
        get { return m_LinePath; }
      }

      protected LineGraphicsPathType m_LineType;
      /// <summary>
      /// Get the type of the line
      /// </summary>
      public LineGraphicsPathType LineType
      {
        get { return m_LineType; }
      }

      /// <summary>
      /// parameterless constructor
      /// </summary>
      public CurveGraphicsPath()
      {
      }

      /// <summary>
      /// setting the values as given
      /// </summary>
      /// <param name="pointArray">array of points for the line</param>
      /// <param name="type">the type of the line</param>
      public CurveGraphicsPath( PointF[] pointArray, LineGraphicsPathType type )
      {
        m_LinePath = pointArray;
        m_LineType = type;
      }

      /// <summary>
      /// Move a line
      /// </summary>
      /// <param name="pixel">shifting steps</param>
      public void shiftCurveLinePath( double pixel )
      {
        // Writes straight into the array elements, which works because array elements of a struct
        // type are variables. ShiftCurve has to replace List<PointF> entries instead. Example: X
        // values 10 and 20 shifted by -3 become 7 and 17; Y is untouched.
        for ( int i = 0 ; i < m_LinePath.Length ; i++ )
          m_LinePath[ i ].X += (float) pixel;
      }

      //--------------------------------------------------------------------------------
      /// <summary>
      /// Find minimum of line path
      /// </summary>
      /// <returns>minimum</returns>
      public double FindMinimum()
      {
        // An empty path yields positive infinity, so FindYPixelMin's smaller-than comparison
        // passes over it. Example: paths with minima +inf and 12 give 12.
        if ( m_LinePath.Length == 0 )
          return double.PositiveInfinity;

        // Seeds with the first Y; the loop then visits that point again, which cannot change the
        // result. Values are pixel positions, not data values.
        double minimum = m_LinePath[ 0 ].Y;
        foreach ( PointF p in m_LinePath )
        {
          if ( p.Y < minimum )
            minimum = p.Y;
        }
        return minimum;
      }

      //--------------------------------------------------------------------------------
      /// <summary>
      /// Find maximum of line path
      /// </summary>
      /// <returns>maximum</returns>
      public double FindMaximum()
      {
        // Negative infinity for an empty path lets FindYPixelMax ignore it in the same way.
        if ( m_LinePath.Length == 0 )
          return double.NegativeInfinity;

        double maximum = m_LinePath[ 0 ].Y;
        foreach ( PointF p in m_LinePath )
        {
          if ( p.Y > maximum )
            maximum = p.Y;
        }
        return maximum;
      }
    }

    #endregion

    #region Fields

    #region serializable fields

    /// <summary>
    /// When either handling is Read, AddDataPoint leaves the lists unchanged (though it still sets
    /// m_hasValues and recalculates) and DeleteDataPoint returns at once.
    /// </summary>
    private Handling m_handlingXValues = Handling.ReadWrite;
    private Handling m_handlingYValues = Handling.ReadWrite;


    /// <summary>
    /// Print returns without drawing anything while this is false.
    /// </summary>
    internal bool m_isVisibel = true;
    /// <summary>
    /// With m_flag 0, Print draws the outline only when this is true. The ruler lookups also need
    /// it before they interpolate between two samples; when it is false, only hits within 5 pixels
    /// of a sample are reported.
    /// </summary>
    internal bool m_lineVisible = true;

    /// <summary>
    /// InitCurve raises this to 2.5 for emphasized items before InitDrawingTools builds the pens
    /// from it. A later change must go through the LineWidth setter so the pens are rebuilt.
    /// </summary>
    internal float m_lineWidth = 1.5f;

    /// <summary>
    /// The axes are not serialized. After OnDeserialization they stay null until SetXAxis and
    /// SetYAxis are called again, and CalculateCurveLine returns early while either is null.
    /// </summary>
    [NonSerialized]
    internal AxisControl m_xAxis;

    [NonSerialized]
    internal AxisControl m_yAxis;

    /// <summary>
    /// SetXAxis sets this: DateTime for a DateTimeAxisControl, double for a plain AxisControl. Any
    /// other axis class leaves the previous value, null on a fresh item.
    /// </summary>
    internal Type m_xAxisType; //!< the type of x values
    /// <summary>
    /// SetYAxis also maps DigitalAxisControl to bool. The builders and ruler lookups branch only on
    /// double and DateTime.
    /// </summary>
    internal Type m_yAxisType; //!< the type of y values
    /// <summary>
    /// InitCurve sets -1. The AddDataPoint overloads treat any value of 0 or less as unlimited; a
    /// positive value drops new points once the x list holds that many.
    /// </summary>
    internal int m_capacity; //!< the maximum number of data points displayed
    /// <summary>
    /// Read by SetMarkers: All marks every data point, First one point near the start, Last the
    /// final point. Any other value leaves no markers.
    /// </summary>
    internal MarkerStyle m_markersVisible;

    bool m_isIntegerX; //!< true if x-axis is an integer
    bool m_isIntegerY; //!< true if y-axis is an integer

    /// <summary>
    /// Created on first use by the MarkerBase getter and disposed and replaced by InitCurve, so the
    /// marker shape and size follow the item type.
    /// </summary>
    [NonSerialized]
    internal PointBase m_markerBase; //!< PointBase for different displayed markers

    /// <summary>
    /// UpdateConstantXValues sets this to true, and only the IsConstantXValue setter clears it
    /// again. While it is true, CalculateGraphLine draws vertical lines and CurveValueAt_X reports
    /// a single x value.
    /// </summary>
    bool m_isConstantXValue = false;
    bool m_isConstantYValue = false;


    internal object m_tag;

    #endregion serializable fields

    #region not-serializable fields

    /// <summary>
    /// Rebuilt by InitDrawingTools and the LineWidth setter and set to null by Dispose.
    /// PrintCurveOutline returns without drawing while it is null.
    /// </summary>
    [NonSerialized]
    internal Pen m_linePen;

    [NonSerialized]
    internal SolidBrush m_markerBrush;

    /// <summary>
    /// Dashed pen for NaN paths. Its pattern of 1 unit on and 2 off, repeated, is set in both
    /// InitDrawingTools and LineWidth, so the two places must change together.
    /// </summary>
    [NonSerialized]
    internal Pen m_nanPen;
    /// <summary>
    /// Same color as the line at alpha 50 of 255, so filled bands stay translucent over the grid
    /// and other curves.
    /// </summary>
    [NonSerialized]
    internal SolidBrush m_areaBrush;

    /// <summary>
    /// The builders rebuild this while CalculateCurve holds its lock, and PrintCurveOutline copies
    /// it under the same lock. ShiftCurve moves its points without that lock.
    /// </summary>
    [NonSerialized]
    internal List<CurveGraphicsPath> m_curveOutline = new List<CurveGraphicsPath>(); //!< stores the drawable lines of the curve

    /// <summary>
    /// Filled by SetMarkers. PrintMarker enumerates it and catches the InvalidOperationException
    /// that List&lt;T&gt; raises when the list changes during enumeration.
    /// </summary>
    [NonSerialized]
    private List<PointF> m_markerPoints = new List<PointF>();
    /// <summary>
    /// Sample positions after LegendBuffer and m_yOffset are subtracted. PrintDataPoints draws
    /// these as dots, and SetMarkers picks marker positions from them.
    /// </summary>
    [NonSerialized]
    internal List<PointF> m_dataPoints = new List<PointF>(); //!< stores the data points to be drawn

    /// <summary>
    /// Some AddDataPoint overloads append the new sample's position here before calling
    /// CalculateCurve. Every builder clears it again after its axis check (the sweep-reduced one
    /// after its m_hasValues check), so it is usually empty by the time Print copies it.
    /// </summary>
    [NonSerialized]
    internal List<PointF> m_newDataPoints = new List<PointF>();

    /// <summary>
    /// Cache for the MarkerImage property. InitCurve drops the reference so the next read draws the
    /// current marker.
    /// </summary>
    internal System.Drawing.Image m_markerImage;

    /// <summary>
    /// Only one of the two x lists is filled, chosen by the axis type. Count and the ruler lookups
    /// read the matching one. Each list object also serves as its own lock.
    /// </summary>
    internal List<double> m_x_DoubleValues = new List<double>();
    internal List<DateTime> m_x_DateTimeValues = new List<DateTime>();

    /// <summary>
    /// Index i of a y list pairs with index i of the x list. Adds, inserts and deletes touch all
    /// three lists together to keep that pairing.
    /// </summary>
    internal List<double> m_y_DoubleValues = new List<double>();
    internal List<DateTime> m_y_DateTimeValues = new List<DateTime>();

    /// <summary>
    /// Second y value per sample. AddDataPoint copies y into it, and UpdateCurveData fills it from
    /// valueY2. The reduced builders use the plain y list as the lower edge and this one as the
    /// upper edge of the band, and FindYMax reads it.
    /// </summary>
    internal List<double> m_y_DoubleMaxValues = new List<double>();
    internal List<DateTime> m_y_DateTimeMaxValues = new List<DateTime>();

    /// <summary>
    /// Copied from the y axis LegendBuffer in SetYAxis and subtracted from every y position the
    /// builders compute. The ruler code subtracts the axis LegendBuffer directly instead.
    /// </summary>
    internal int m_yOffset;

    /// <summary>
    /// Text for the most recently added sample, set by the DateTime/DateTime, DateTime/double,
    /// double/DateTime and double/double AddDataPoint overloads and by the DateTime/double
    /// UpdateCurveData.
    /// </summary>
    [NonSerialized]
    internal string m_lastPointString;

    [NonSerialized]
    internal string m_activeRulerString;

    /// <summary>
    /// While false, every builder leaves the outline empty. DeleteDataPoint resets it when the last
    /// sample goes, and Clear resets it unconditionally.
    /// </summary>
    internal bool m_hasValues = false;

    internal bool m_needsUpdate = false;

    /// <summary>
    /// 0 draws the plain line from each sample. Any other value draws the reduced min/max band on a
    /// DateTime x axis. 3
    /// also makes every ruler lookup return false. UpdateCurveData sets it.
    /// </summary>
    internal int m_flag = 0;

    #endregion not-serializable fields

    #endregion Fields

    #region Properties

    #region Property XAxis

    internal AxisControl XAxis
    {
      get { return m_xAxis; }
    }

    #endregion

    #region Property YAxis

    internal AxisControl YAxis
    {
      get { return m_yAxis; }
    }

    #endregion

    #region Property Connected

    /// <summary>
    /// Changing this does not rebuild the paths. Print and the ruler lookups read the field
    /// directly on their next call.
    /// </summary>
    public bool LineVisible
    {
      get { return m_lineVisible; }
      set { m_lineVisible = value; }
    }

    #endregion Property Connected

    #region Property MarkerFirst
    /// <summary>
    /// Takes effect only when a builder next calls SetMarkers. calculateReducedCurveLine empties
    /// the markers without calling SetMarkers.
    /// </summary>
    public MarkerStyle MarkerStyle
    {
      set { m_markersVisible = value; }
      get { return m_markersVisible; }
    }

    #endregion Property MarkerFirst

    #region Property Visible
    /// <summary>
    /// Gets or sets if the item is visible.
    /// </summary>
    public bool ItemVisibel
    {
      get { return m_isVisibel; }
      set { m_isVisibel = value; }
    }

    #endregion Property Visible

    #region flag

    /// <summary>
    /// Read-only from outside. Only the UpdateCurveData overloads and the two UpdateConstant
    /// methods write m_flag.
    /// </summary>
    internal int Flag
    {
      get { return m_flag; }
    }

    #endregion flag

    #region Property HandlingXValues

    public Handling HandlingXValues
    {
      get { return m_handlingXValues; }
      set { m_handlingXValues = value; }
    }

    #endregion Property Writeable

    #region Property HandlingYValues

    public Handling HandlingYValues
    {
      get { return m_handlingYValues; }
      set { m_handlingYValues = value; }
    }

    #endregion Property Writeable

    #region Property LineWidth

    /// <summary>
    ///  Gets and sets the line width.
    /// </summary>
    public float LineWidth
    {
      get { return m_lineWidth; }
      // Disposes both old pens before building new ones from m_color and the new width. The area
      // brush and marker brush are left alone, and no recalculation is needed because paths are
      // stored as positions.
      set
      {
        m_lineWidth = value;
        if ( m_linePen != null )
          m_linePen.Dispose();
        m_linePen = new Pen( m_color, m_lineWidth );
        if ( m_nanPen != null )
          m_nanPen.Dispose();
        m_nanPen = new Pen( m_color, m_lineWidth );
        m_nanPen.DashStyle = DashStyle.Custom;
        m_nanPen.DashPattern = new float[] { 1.0f, 2.0f, 1.0f, 2.0f };
      }
    }

    #endregion Property LineWidth

    #region Property Marker

    //--------------------------------------------------------------------------------
    /// <summary>
    /// Gets an image of the marker.
    /// The size of the image is 16x16.
    /// </summary>
    public Image MarkerImage
    {
      // Built once on first read: a 16x16 white bitmap with the marker path centered at (8,8),
      // filled with MarkerBrush and outlined in black. The Graphics is disposed here, while the
      // bitmap stays cached until InitCurve drops it or Dispose releases it.
      get
      {
        if ( m_markerImage == null )
        {
          m_markerImage = new Bitmap( 16, 16 );
          Graphics graphics = Graphics.FromImage( m_markerImage );
          graphics.Clear( Color.White );
          graphics.SmoothingMode = SmoothingMode.AntiAlias;
          // GetPointPath is asked twice, once for the fill and once for the outline, both at the
          // same center.
          graphics.FillPath( MarkerBrush, MarkerBase.GetPointPath( new PointF( 8.0f, 8.0f ) ) );
          graphics.DrawPath( Pens.Black, MarkerBase.GetPointPath( new PointF( 8.0f, 8.0f ) ) );
          graphics.Dispose();
        }
        return m_markerImage;
      }
    }

    #endregion Property Marker

    #region Property XAxisType

    internal Type XAxisType
    {
      get { return m_xAxisType; }
    }

    #endregion Property XAxisType

    #region Property IsIntegerX

    public bool IsIntegerX
    {
      get { return m_isIntegerX; }
      set { m_isIntegerX = value; }
    }

    #endregion Property IsIntegerX

    #region Property IsConstantYValue

    /// <summary>
    /// The setter only flips the flag. It neither touches the lists nor recalculates the curve.
    /// </summary>
    public bool IsConstantYValue
    {
      get { return m_isConstantYValue; }
      set { m_isConstantYValue = value; }
    }

    #endregion Property IsConstantYValue

    #region Property IsConstantXValue

    public bool IsConstantXValue
    {
      get { return m_isConstantXValue; }
      set { m_isConstantXValue = value; }
    }

    #endregion Property IsConstantXValue

    #region Property IsIntegerY

    public bool IsIntegerY
    {
      get { return m_isIntegerY; }
      set { m_isIntegerY = value; }
    }

    #endregion Property IsIntegerY

    #region Property LastPointString

    internal string LastPointString
    {
      get { return m_lastPointString; }
    }

    #endregion Property LastPointString

    #region Property ActiveRulerString

    internal string ActiveRulerString
    {
      set { m_activeRulerString = value; }
      get { return m_activeRulerString; }
    }

    #endregion Property ActiveRulerString

    #region Property Count
    /// <summary>
    /// Returns the number of x-values.
    /// </summary>
    internal int Count
    {
      get
      {
        // Chooses the list by XAxisType. Any type other than DateTime, including null before
        // SetXAxis, counts the double list.
        if ( XAxisType == typeof( System.DateTime ) )
          return m_x_DateTimeValues.Count;
        else
          return m_x_DoubleValues.Count;
      }
    }
    #endregion Property Count

    #region Property MarkerBrush

    public SolidBrush MarkerBrush
    {
      // Created on first read from m_color. InitDrawingTools assigns a fresh brush through the
      // setter each time it runs.
      get
      {
        if ( m_markerBrush == null )
        {
          m_markerBrush = new SolidBrush( m_color );
        }
        return m_markerBrush;
      }
      set
      {
        m_markerBrush = value;
      }
    }
    #endregion Property MarkerBrush

    #region Property Capacity

    public int Capacity
    {
      get { return m_capacity; }
      // Values below the current Count are ignored, so the capacity cannot drop under the points
      // already stored. Example: with 5 points, setting 3 keeps the old value and setting 8 is
      // accepted. With no points, setting -1 is ignored because -1 < 0.
      set
      {
        if ( value < Count )
          return;
        m_capacity = value;
      }
    }

    #endregion Property Capacity
    #region Property YAxisType

    internal Type YAxisType
    {
      get { return m_yAxisType; }
    }

    #endregion Property YAxisType

    #region Property Tag
    /// <summary>
    /// Gets or sets the tag object.
    /// </summary>
    public object Tag
    {
      get { return m_tag; }
      set { m_tag = value; }
    }

    #endregion Property Tag

    #region Property MarkerBase

    internal PointBase MarkerBase
    {
      // Created on demand from m_color with the default point style. InitCurve and
      // OnDeserialization replace it through the setter.
      get
      {
        if ( m_markerBase == null )
        {
          m_markerBase = new PointBase( m_color );
        }
        return m_markerBase;
      }
      set { m_markerBase = value; }
    }

    #endregion Property MarkerBase

    #endregion Properties

    #region Constructor
    /// <summary>
    /// Default constructor. Initializes the item with the following default values:
    /// CurveItem, curve style ConnectedCurve, black line color, 1.5f line width,
    /// No tag
    /// </summary>
    public CurveDiagramItem()
    {
      // The item fields come from the base class defaults, so the switch in InitCurve runs on
      // whatever m_type those defaults give.
      InitCurve( PointStyle.Circle );
    }

    #endregion Constructor

    #region CurveDiagramItem


    #region CurveDiagramItem

    /// <summary>
    /// Gets and sets the ItemType to "Data".
    /// </summary>
    /// <param name="id">Id of the CurveItem.</param>
    /// <param name="label">Label of the CurveItem.</param>
    /// <param name="lineColor">Color of the CurveItem.</param>
    public CurveDiagramItem( string id, string label, Color lineColor )
      : this( id, label, lineColor, ValueItemType.Data, false, PointStyle.Circle, "" )
    {
    }

    /// <summary>
    /// Constructor with additional information
    /// </summary>
    /// <param name="id"></param>
    /// <param name="label"></param>
    /// <param name="lineColor"></param>
    /// <param name="type">Type of the Curve</param>
    /// <param name="emphasis"></param>
    /// <param name="pointStyle">Point type of the point symbol</param>
    /// <param name="help"></param>
    public CurveDiagramItem( string id, string label, Color lineColor, ValueItemType type, bool emphasis, PointStyle pointStyle, string help )
      : base( id, label, lineColor, type, emphasis, help )
    {
      // Runs after the base constructor, so InitCurve already sees the given color, type and
      // emphasis.
      InitCurve( pointStyle );
    }

    #endregion CurveDiagramItem

    #endregion Constructor

    #region Dispose

    /// <summary>
    /// Declared with new, so a call through a variable typed as the base class binds to the base
    /// member. Because IDisposable is listed again on this class, a call through IDisposable maps
    /// to this method.
    /// </summary>
    public new void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// Each resource is disposed and then nulled, so calling Dispose a second time does nothing.
    /// Nothing is released when disposing is false.
    /// </summary>
    protected new void Dispose( bool disposing )
    {
      if ( disposing )
      {
        // dispose managed resources
        if ( m_linePen != null )
        {
          m_linePen.Dispose();
          m_linePen = null;
        }
        if ( m_nanPen != null )
        {
          m_nanPen.Dispose();
          m_nanPen = null;
        }
        if ( m_areaBrush != null )
        {
          m_areaBrush.Dispose();
          m_areaBrush = null;
        }
        if ( m_markerBrush != null )
        {
          m_markerBrush.Dispose();
          m_markerBrush = null;
        }
        if ( m_markerImage != null )
        {
          m_markerImage.Dispose();
          m_markerImage = null;
        }
        if ( m_markerBase != null )
        {
          m_markerBase.Dispose();
          m_markerBase = null;
        }
      }
    }

    #endregion

    #region Init

    /// <summary>
    /// Inits the curve.
    /// </summary>
    /// <param name="id">Id of the curve.</param>
    /// <param name="label">Label of the curve.</param>
    /// <param name="lineColor">Color of the curve.</param>
    public void Init( string id, string label, Color lineColor )
    {
      // Only the base state changes here. Pens, brushes and marker keep their old color until
      // InitCurve or InitDrawingTools runs.
      base.Init( id, label, lineColor );
    }

    /// <summary>
    /// init with additional information
    /// </summary>
    /// <param name="id"></param>
    /// <param name="label"></param>
    /// <param name="lineColor"></param>
    /// <param name="type"></param>
    /// <param name="emphasis"></param>
    /// <param name="pointStyle"></param>
    /// <param name="help"></param>
    public void Init( string id, string label, Color lineColor, ValueItemType type, bool emphasis, PointStyle pointStyle, string help )
    {
      // The base init must run first, because InitCurve reads m_type, m_color and m_emphasis to
      // choose the marker and line width.
      Init( id, label, lineColor, type, emphasis, help );
      InitCurve( pointStyle );
    }

    /// <summary>
    /// Common init function for all constructors.
    /// </summary>
    private void InitCurve( PointStyle pointStyle )
    {
      // initialize marker structs
      if ( m_markerBase != null )
        m_markerBase.Dispose();

      // The old marker is disposed first, then the new one takes the requested style. The switch
      // below may overwrite that style according to m_type.
      MarkerBase = new PointBase( m_color, pointStyle );
      // Re-initializing clears any capacity limit set earlier.
      m_capacity = -1;
      // Data gets 10x10 circles with a first-point marker. Transparent gets 6x6 squares, no line
      // and a first-point marker. KeyPoint gets 8x8 X symbols and no line, and keeps its marker
      // style. Other types keep the style passed in.
      switch ( m_type )
      {
        case ValueItemType.Data:
          MarkerBase.SetPoint( m_color, PointStyle.Circle, new Size( 10, 10 ) );
          MarkerStyle = MarkerStyle.First;
          break;

        case ValueItemType.Transparent:
          MarkerBase.SetPoint( m_color, PointStyle.Quatrat, new Size( 6, 6 ) );
          LineVisible = false;
          MarkerStyle = MarkerStyle.First;
          break;

        case ValueItemType.KeyPoint:
          MarkerBase.SetPoint( m_color, PointStyle.XSymbol, new Size( 8, 8 ) );
          this.LineVisible = false;
          break;
      }

      // Only raises the width. No other path lowers it back, so re-initializing a formerly
      // emphasized item as plain keeps 2.5.
      if ( m_emphasis )
        m_lineWidth = 2.5f;

      // initialize drawing tools
      InitDrawingTools();

      // Dropping the cached picture makes MarkerImage redraw it from the new marker on its next
      // read.
      if ( m_markerImage != null )
        m_markerImage = null;

      // Limit types get no marker symbol, size 8x8 and a first-point marker style. Their line
      // visibility is left unchanged.
      if ( ( m_type == ValueItemType.HighHighLimit ) ||
        ( m_type == ValueItemType.HighLimit ) ||
        ( m_type == ValueItemType.LowLowLimit ) ||
        ( m_type == ValueItemType.LowLimit ) )
      {
        MarkerBase.SetPoint( m_color, PointStyle.None, new Size( 8, 8 ) );
        MarkerStyle = MarkerStyle.First;
      }

    }

    /// <summary>
    /// Creates all four drawing tools from the current m_color and m_lineWidth. It runs from
    /// InitCurve and OnDeserialization, and the fields it assigns replace any earlier tools.
    /// </summary>
    internal void InitDrawingTools()
    {
      #region drawing tools

      m_linePen = new Pen( m_color, m_lineWidth );
      MarkerBrush = new SolidBrush( m_color );
      m_nanPen = new Pen( m_color, m_lineWidth );
      m_nanPen.DashStyle = DashStyle.Custom;
      m_nanPen.DashPattern = new float[] { 1.0f, 2.0f, 1.0f, 2.0f };
      // Alpha 50 of 255 keeps the band fill see-through.
      m_areaBrush = new SolidBrush( Color.FromArgb( 50, m_color ) );
      #endregion
    }

    #endregion Init

    #region Properties

    #region Axis Functions
    /// <summary>
    /// The exact-type comparisons mean an AxisControl subclass other than DateTimeAxisControl
    /// leaves m_xAxisType unchanged. A null axis throws at GetType.
    /// </summary>
    public void SetXAxis( AxisControl xAxis )
    {
      m_xAxis = xAxis;

      if ( m_xAxis.GetType() == typeof( DateTimeAxisControl ) )
        m_xAxisType = typeof( DateTime );
      else if ( m_xAxis.GetType() == typeof( AxisControl ) )
        m_xAxisType = typeof( double );
    }

    public void SetYAxis( AxisControl yAxis )
    {
      m_yAxis = yAxis;

      if ( m_yAxis.GetType() == typeof( DateTimeAxisControl ) )
        m_yAxisType = typeof( DateTime );
      else if ( m_yAxis.GetType() == typeof( AxisControl ) )
        m_yAxisType = typeof( double );
      else if ( m_yAxis.GetType() == typeof( DigitalAxisControl ) )
        m_yAxisType = typeof( bool );

      // The offset is copied once; a later change to the axis LegendBuffer takes effect only after
      // SetYAxis runs again.
      m_yOffset = m_yAxis.LegendBuffer;
    }

    #endregion AxisControl Functions

    #endregion Properties

    #region Public methods

    #region DeleteDataPoint

    /// <summary>
    /// Removes sample index from the x list and from the paired y and max lists chosen by the axis
    /// types. An index at or past Count is ignored, while a negative index makes RemoveAt throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public virtual void DeleteDataPoint( int index )
    {
      if ( m_handlingXValues == Handling.Read | m_handlingYValues == Handling.Read )
        return;
      if ( XAxisType == typeof( Double ) )
      {
        if ( index >= m_x_DoubleValues.Count )
          return;

        // Locks nest x list first, then y, then max, the same nesting the AddDataPoint overloads
        // use.
        lock ( m_x_DoubleValues )
        {
          if ( YAxisType == typeof( Double ) )
          {
            lock ( m_y_DoubleValues )
              lock ( m_y_DoubleMaxValues )
              {
                m_x_DoubleValues.RemoveAt( index );
                m_y_DoubleValues.RemoveAt( index );
                m_y_DoubleMaxValues.RemoveAt( index );
              }
          }
          else if ( YAxisType == typeof( DateTime ) )
          {
            lock ( m_y_DateTimeValues )
              lock ( m_y_DateTimeMaxValues )
              {
                m_x_DoubleValues.RemoveAt( index );
                m_y_DateTimeValues.RemoveAt( index );
                m_y_DateTimeMaxValues.RemoveAt( index );
              }
          }
        }
        // Once the last sample is gone, m_hasValues goes false so the builders draw an empty
        // curve.
        if ( m_x_DoubleValues.Count == 0 )
          m_hasValues = false;
      }
      else if ( XAxisType == typeof( DateTime ) )
      {
        if ( index >= m_x_DateTimeValues.Count )
          return;
        lock ( m_x_DateTimeValues )
        {
          if ( YAxisType == typeof( Double ) )
          {
            lock ( m_y_DoubleValues )
              lock ( m_y_DoubleMaxValues )
              {
                m_x_DateTimeValues.RemoveAt( index );
                m_y_DoubleValues.RemoveAt( index );
                m_y_DoubleMaxValues.RemoveAt( index );
              }
          }
          else if ( YAxisType == typeof( DateTime ) )
          {
            lock ( m_y_DateTimeValues )
              lock ( m_y_DateTimeMaxValues )
              {
                m_x_DateTimeValues.RemoveAt( index );
                m_y_DateTimeValues.RemoveAt( index );
                m_y_DateTimeMaxValues.RemoveAt( index );
              }
          }
        }
        if ( m_x_DateTimeValues.Count == 0 )
          m_hasValues = false;
      }
      CalculateCurve();
    }
    #endregion DeleteDataValue

    #region AddDataPoint
    /// <summary>
    /// Accepted only while under capacity and with a DateTimeAxisControl x axis; the y axis type is
    /// not checked here. The pair goes into x, y and max, its position goes to m_newDataPoints, and
    /// CalculateCurve then rebuilds the whole outline.
    /// </summary>
    public virtual void AddDataPoint( DateTime xValue, double yValue )
    {
      // Capacity is compared before any lock is taken, against the DateTime x list.
      if ( m_capacity > 0 && m_x_DateTimeValues.Count >= m_capacity )
        return;

      if ( m_xAxis.GetType() != typeof( DateTimeAxisControl ) )
        return;

      // Set even if the Read handling below stops the add.
      m_hasValues = true;

      lock ( m_x_DateTimeValues )
        lock ( m_y_DoubleValues )
          lock ( m_y_DoubleMaxValues )
          {
            if ( m_handlingXValues != Handling.Read && m_handlingYValues != Handling.Read )
            {
              m_x_DateTimeValues.Add( xValue );
              m_y_DoubleValues.Add( yValue );
              m_y_DoubleMaxValues.Add( yValue );
            }
          }

      // Same conversion the builders use, axis position minus LegendBuffer for x and minus
      // m_yOffset for y, so the new point lines up with the rebuilt outline.
      float valueX = ( m_xAxis as DateTimeAxisControl ).GetPositionAtValue( xValue ) - m_xAxis.LegendBuffer;
      float valueY = m_yAxis.GetPositionAtValue( yValue ) - m_yOffset;

      // General date/time text, then a comma and the milliseconds, then the y value with at most
      // three decimals. Example: 250 ms and y 1.23456 end in ",250 : 1.235".
      m_lastPointString = String.Format( "{0:G}", xValue ) + "," + xValue.Millisecond.ToString( "0" ) + " : " + String.Format( "{0:0.###}", yValue );
      m_newDataPoints.Add( new PointF( valueX, valueY ) );

      CalculateCurve();
    }

    /// <summary>
    /// Both axes must be DateTimeAxisControl; otherwise the pair is dropped without any change.
    /// </summary>
    public virtual void AddDataPoint( DateTime xValue, DateTime yValue )
    {
      if ( m_capacity > 0 && m_x_DateTimeValues.Count >= m_capacity )
        return;
      if ( m_xAxis.GetType() != typeof( DateTimeAxisControl ) )
        return;
      if ( m_yAxis.GetType() != typeof( DateTimeAxisControl ) )
        return;

      m_hasValues = true;

      lock ( m_x_DateTimeValues )
        lock ( m_y_DateTimeValues )
          lock ( m_y_DateTimeMaxValues )
          {
            if ( ( m_handlingXValues != Handling.Read ) && ( m_handlingYValues != Handling.Read ) )
            {
              m_x_DateTimeValues.Add( xValue );
              m_y_DateTimeValues.Add( yValue );
              m_y_DateTimeMaxValues.Add( yValue );
            }
          }

      float valueX = ( m_xAxis as DateTimeAxisControl ).GetPositionAtValue( xValue ) - m_xAxis.LegendBuffer;
      float valueY = ( m_yAxis as DateTimeAxisControl ).GetPositionAtValue( yValue ) - m_yOffset;

      m_lastPointString = String.Format( "{0:G}", xValue ) + "," + xValue.Millisecond.ToString( "0" ) + " : " + String.Format( "{0:G}", yValue ) + "," + yValue.Millisecond.ToString( "0" );
      m_newDataPoints.Add( new PointF( valueX, valueY ) );

      CalculateCurve();
    }


    /// <summary>
    /// Only the y axis is checked; x is converted through the plain AxisControl overload.
    /// </summary>
    public virtual void AddDataPoint( double xValue, DateTime yValue )
    {
      if ( m_capacity > 0 && m_x_DoubleValues.Count >= m_capacity )
        return;
      if ( m_yAxis.GetType() != typeof( DateTimeAxisControl ) )
        return;

      m_hasValues = true;

      lock ( m_x_DoubleValues )
        lock ( m_y_DateTimeValues )
          lock ( m_y_DateTimeMaxValues )
          {
            if ( m_handlingXValues != Handling.Read && m_handlingYValues != Handling.Read )
            {
              m_x_DoubleValues.Add( xValue );
              m_y_DateTimeValues.Add( yValue );
              m_y_DateTimeMaxValues.Add( yValue );
            }
          }

      float valueX = ( m_xAxis.GetPositionAtValue( xValue ) ) - m_xAxis.LegendBuffer;
      float valueY = ( m_yAxis as DateTimeAxisControl ).GetPositionAtValue( yValue ) - m_yOffset;

      m_lastPointString = String.Format( "{0:0.###}", xValue ) + " : " + String.Format( "{0:G}", yValue );
      m_newDataPoints.Add( new PointF( valueX, valueY ) );

      CalculateCurve();
    }

    /// <summary>
    /// No axis checks. The last point string is updated, but no position is added to
    /// m_newDataPoints in this overload.
    /// </summary>
    public virtual void AddDataPoint( double xValue, double yValue )
    {
      if ( m_capacity > 0 && m_x_DoubleValues.Count >= m_capacity )
        return;

      m_hasValues = true;

      lock ( m_x_DoubleValues )
        lock ( m_y_DoubleValues )
          lock ( m_y_DoubleMaxValues )
          {
            if ( m_handlingXValues != Handling.Read && m_handlingYValues != Handling.Read )
            {
              m_x_DoubleValues.Add( xValue );
              m_y_DoubleValues.Add( yValue );
              m_y_DoubleMaxValues.Add( yValue );
            }
          }

      float valueX = ( m_xAxis.GetPositionAtValue( xValue ) ) - m_xAxis.LegendBuffer;
      float valueY = ( m_yAxis.GetPositionAtValue( yValue ) ) - m_yOffset;

      m_lastPointString = String.Format( "{0:0.###}", xValue ) + " : " + String.Format( "{0:0.###}", yValue );

      CalculateCurve();
    }

    //Add methods to insert a point in at a specific position of the array 

    public virtual void AddDataPoint( double xValue, double yValue, int index )
    {
      // Inserts at index in all three lists, shifting later samples up by one. index equal to
      // Count appends, while a larger or negative index makes List.Insert throw. No axis checks
      // are made and the last point string is not updated.
      if ( m_capacity > 0 && m_x_DoubleValues.Count >= m_capacity )
        return;

      m_hasValues = true;

      lock ( m_x_DoubleValues )
        lock ( m_y_DoubleValues )
          lock ( m_y_DoubleMaxValues )
          {
            if ( m_handlingXValues != Handling.Read && m_handlingYValues != Handling.Read )
            {
              m_x_DoubleValues.Insert( index, xValue );
              m_y_DoubleValues.Insert( index, yValue );
              m_y_DoubleMaxValues.Insert( index, yValue );
            }
          }

      CalculateCurve();
    }

    /// <summary>
    /// Same insert scheme as the double/double form, using the DateTime x list for both the
    /// capacity check and the insert.
    /// </summary>
    public virtual void AddDataPoint( DateTime xValue, double yValue, int index )
    {
      if ( m_capacity > 0 && m_x_DateTimeValues.Count >= m_capacity )
        return;

      m_hasValues = true;

      lock ( m_x_DateTimeValues )
        lock ( m_y_DoubleValues )
          lock ( m_y_DoubleMaxValues )
          {
            if ( m_handlingXValues != Handling.Read && m_handlingYValues != Handling.Read )
            {
              m_x_DateTimeValues.Insert( index, xValue );
              m_y_DoubleValues.Insert( index, yValue );
              m_y_DoubleMaxValues.Insert( index, yValue );
            }
          }

      CalculateCurve();
    }

    /// <summary>
    /// Inserts into the DateTime x, y and max lists. No check is made that either axis is a
    /// DateTimeAxisControl.
    /// </summary>
    public virtual void AddDataPoint( DateTime xValue, DateTime yValue, int index )
    {
      if ( m_capacity > 0 && m_x_DateTimeValues.Count >= m_capacity )
        return;

      m_hasValues = true;

      lock ( m_x_DateTimeValues )
        lock ( m_y_DateTimeValues )
          lock ( m_y_DateTimeMaxValues )
          {
            if ( m_handlingXValues != Handling.Read && m_handlingYValues != Handling.Read )
            {
              m_x_DateTimeValues.Insert( index, xValue );
              m_y_DateTimeValues.Insert( index, yValue );
              m_y_DateTimeMaxValues.Insert( index, yValue );
            }
          }

      CalculateCurve();
    }


    /// <summary>
    /// Inserts into the double x list and the DateTime y and max lists, with the capacity measured
    /// on the double x list.
    /// </summary>
    public virtual void AddDataPoint( double xValue, DateTime yValue, int index )
    {
      if ( m_capacity > 0 && m_x_DoubleValues.Count >= m_capacity )
        return;

      m_hasValues = true;

      lock ( m_x_DoubleValues )
        lock ( m_y_DateTimeValues )
          lock ( m_y_DateTimeMaxValues )
          {
            if ( m_handlingXValues != Handling.Read && m_handlingYValues != Handling.Read )
            {
              m_x_DoubleValues.Insert( index, xValue );
              m_y_DateTimeValues.Insert( index, yValue );
              m_y_DateTimeMaxValues.Insert( index, yValue );
            }
          }

      CalculateCurve();
    }

    #endregion AddDataPoint

    #region ShiftCurve
    /// <summary>
    /// Moves the already computed paths, dots and markers sideways by pixel without recomputing
    /// from the values. List entries are replaced with new PointF values because indexing a
    /// List&lt;PointF&gt; returns a copy.
    /// </summary>
    internal void ShiftCurve( double pixel )
    {
      foreach ( CurveGraphicsPath path in m_curveOutline )
        path.shiftCurveLinePath( pixel );

      for ( int i = 0 ; i < m_dataPoints.Count ; i++ )
        m_dataPoints[ i ] = new PointF( m_dataPoints[ i ].X + (float) pixel, m_dataPoints[ i ].Y );

      for ( int i = 0 ; i < m_markerPoints.Count ; i++ )
        m_markerPoints[ i ] = new PointF( m_markerPoints[ i ].X + (float) pixel, m_markerPoints[ i ].Y );
      // Writes a trace line on every shift.
      Trace.WriteLine( "Nur shiften, mit " + pixel.ToString() );
    }
    #endregion

    #region Clear

    /// <summary>
    /// Only the double-valued lists are emptied; the DateTime lists keep their contents. No
    /// recalculation runs here, so the old outline stays until the next CalculateCurve, which then
    /// draws nothing because m_hasValues is false.
    /// </summary>
    internal virtual void Clear()
    {
      lock ( m_x_DoubleValues )
        lock ( m_y_DoubleValues )
          lock ( m_y_DoubleMaxValues )
          {
            m_x_DoubleValues.Clear();
            m_y_DoubleValues.Clear();
            m_y_DoubleMaxValues.Clear();
          }
      m_hasValues = false;
    }

    #endregion Clear

    #region Statistical Calculations

    /// <summary>
    /// Ruler entry point. It appends CurveValue entries for where this curve meets the vertical
    /// line at pixelOfInterest and returns true if it found any. Reduced drawing answers false,
    /// constant-value curves are handled first, and the rest go to one of four walkers chosen by
    /// the axis types.
    /// </summary>
    internal virtual bool CurveValueAt_X( float pixelOfInterest, ref List<CurveValue> intersectionPoints )
    {
      if ( m_flag == drawFlags.reduced )
        return false;

      if ( IsConstantYValue )
      {
        // A constant-y curve is a horizontal line, so any column hits it at the value's y
        // position.
        if ( m_y_DoubleValues.Count == 1 )
        {
          float positionY = YAxis.GetPositionAtValue( m_y_DoubleValues[ 0 ] ) - YAxis.LegendBuffer;
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", m_y_DoubleValues[ 0 ] ), "", new PointF( pixelOfInterest, positionY ), true, 0 ) ) );
          return true;
        }
        else if ( m_y_DateTimeValues.Count == 1 )
        {
          float positionY = ( YAxis as DateTimeAxisControl ).GetPositionAtValue( m_y_DateTimeValues[ 0 ] ) - YAxis.LegendBuffer;
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", m_y_DateTimeValues[ 0 ] ), "", new PointF( pixelOfInterest, positionY ), true, 0 ) ) );
          return true;
        }
      }
      if ( IsConstantXValue )
      {
        if ( m_x_DoubleValues.Count == 1 )
        {
          float positionX = XAxis.GetPositionAtValue( m_x_DoubleValues[ 0 ] ) - XAxis.LegendBuffer;
          // 5-pixel tolerance. Example: a line at 100 and a ruler at 103.5 differ by 3.5, which is
          // a hit; a ruler at 105 differs by exactly 5 and misses.
          if ( Math.Abs( positionX - pixelOfInterest ) < 5f )
          {
            // The Y of the reported point is positive infinity, not a position on the line.
            intersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", m_x_DoubleValues[ 0 ] ), "", new PointF( pixelOfInterest, float.PositiveInfinity ), true, 0 ) ) );
            return true;
          }
          else
            return false;
        }
        else if ( m_x_DateTimeValues.Count == 1 )
        {
          float positionX = ( XAxis as DateTimeAxisControl ).GetPositionAtValue( m_x_DateTimeValues[ 0 ] ) - XAxis.LegendBuffer;
          if ( Math.Abs( positionX - pixelOfInterest ) < 5f )
          {
            intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", m_x_DateTimeValues[ 0 ] ), "", new PointF( pixelOfInterest, float.PositiveInfinity ), true, 0 ) ) );
            return true;
          }
          else
            return false;
        }
      }

      // With both x lists empty there is nothing to intersect.
      if ( m_x_DateTimeValues.Count == 0 && m_x_DoubleValues.Count == 0 )
        return false;

      if ( XAxisType == typeof( Double ) )
      {
        if ( YAxisType == typeof( Double ) )
        {
          return CurveValueAt_double_double( pixelOfInterest, XAxis, m_x_DoubleValues, YAxis, m_y_DoubleValues, ref intersectionPoints );
        }
        else if ( YAxisType == typeof( DateTime ) )
        {
          return CurveValueAt_double_datetime( pixelOfInterest, XAxis, m_x_DoubleValues, ( YAxis as DateTimeAxisControl ), m_y_DateTimeValues, ref intersectionPoints );
        }
      }
      else if ( XAxisType == typeof( DateTime ) )
      {
        if ( YAxisType == typeof( Double ) )
        {
          return CurveValueAt_datetime_double( pixelOfInterest, ( XAxis as DateTimeAxisControl ), m_x_DateTimeValues, YAxis, m_y_DoubleValues, ref intersectionPoints );
        }
        else if ( YAxisType == typeof( DateTime ) )
        {
          return CurveValueAt_datetime_datetime( pixelOfInterest, ( XAxis as DateTimeAxisControl ), m_x_DateTimeValues, ( YAxis as DateTimeAxisControl ), m_y_DateTimeValues, ref intersectionPoints );
        }
      }

      return false;
    }


    /// <summary>
    /// Converts the pixel back to an x value, then walks each adjacent sample pair. A sample within
    /// 5 pixels is reported exactly, with the flag true and its index. A pair that strictly
    /// straddles the x value is linearly interpolated when the line is visible, with the flag
    /// false. Entries collect in a temporary list and reach the caller only when at least one was
    /// found.
    /// </summary>
    internal bool CurveValueAt_double_double( float pixelOfInterest, AxisControl axis1, List<double> values1, AxisControl axis2, List<double> values2, ref List<CurveValue> intersectionPoints )
    {
      if ( m_flag == drawFlags.reduced )
        return false;
      if ( values1.Count == 0 )
        return false;
      if ( values2.Count == 0 )
        return false;


      float positionX1 = 0f;
      float positionX2 = 0f;
      float positionY1 = 0f;
      float positionY2 = 0f;

      int i = 0;

      // LegendBuffer is added back because every stored position has it subtracted.
      double valueOfInterest = axis1.GetValueAtPosition( pixelOfInterest + axis1.LegendBuffer );
      if ( values1.Count == 1 )
      {
        // With a single sample there are no segments, so only the 5-pixel hit test applies.
        positionX1 = axis1.GetPositionAtValue( values1[ 0 ] ) - axis1.LegendBuffer;
        positionY1 = axis2.GetPositionAtValue( values2[ 0 ] ) - axis2.LegendBuffer;
        if ( Math.Abs( positionX1 - pixelOfInterest ) < 5f )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", values2[ 0 ] ), String.Format( "{0:0.###}", values1[ 0 ] ), new PointF( pixelOfInterest, positionY1 ), true, 0 ) ) );
          return true;
        }
        return false;
      }


      List<CurveValue> tempIntersectionPoints = new List<CurveValue>();
      // Starting at 1 lets each pass treat samples i-1 and i as one segment.
      i = 1;

      for ( ; i < values1.Count; i++ )
      {
        #region An referenceValuePosition ist eine nach der anderen und vergleiche mit Patameter pixelOfInterrest

        positionX1 = 0f;
        positionX2 = 0f;
        positionY1 = 0f;
        positionY2 = 0f;

        positionX1 = axis1.GetPositionAtValue( values1[ i - 1 ] ) - axis1.LegendBuffer;
        positionX2 = axis1.GetPositionAtValue( values1[ i ] ) - axis1.LegendBuffer;


        // After reporting the left sample, the loop steps one segment forward and recomputes both
        // positions before it tests the right end.
        if ( Math.Abs( positionX1 - pixelOfInterest ) < 5f )
        {
          tempIntersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", values2[ i - 1 ] ), String.Format( "{0:0.###}", values1[ i - 1 ] ), new PointF( pixelOfInterest, axis2.GetPositionAtValue( values2[ i - 1 ] ) - axis2.LegendBuffer ), true, i - 1 ) ) );
          if ( i < values2.Count - 1 )
          {
            i++;
            positionX1 = axis1.GetPositionAtValue( values1[ i - 1 ] ) - axis1.LegendBuffer;
            positionX2 = axis1.GetPositionAtValue( values1[ i ] ) - axis1.LegendBuffer;
          }
        }
        // A right-end hit moves i on one more, so with the loop's own increment the next pass does
        // not start at this same sample and report it again as a left end.
        if ( Math.Abs( positionX2 - pixelOfInterest ) < 5f )
        {
          tempIntersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", values2[ i ] ), String.Format( "{0:0.###}", values1[ i ] ), new PointF( pixelOfInterest, axis2.GetPositionAtValue( values2[ i ] ) - axis2.LegendBuffer ), true, i ) ) );
          if ( i < values2.Count - 1 )
            i++;
        }
        else if ( ( ( values1[ i - 1 ] < valueOfInterest ) && ( values1[ i ] > valueOfInterest ) ) ||
            ( ( values1[ i - 1 ] > valueOfInterest ) && ( values1[ i ] < valueOfInterest ) ) )
        {

          // Interpolates in pixel space. Example: ends at (100,50) and (120,90) and a ruler at 110
          // give slope 2, offset 10 and y 70, which the y axis then turns back into a value.
          if ( m_lineVisible )
          {
            float temp = positionX2 - positionX1;
            positionY1 = axis2.GetPositionAtValue( values2[ i - 1 ] ) - axis2.LegendBuffer;
            positionY2 = axis2.GetPositionAtValue( values2[ i ] ) - axis2.LegendBuffer;
            float diray = ( positionY2 - positionY1 ) / ( positionX2 - positionX1 );

            float pixelAblage = pixelOfInterest - positionX1;
            float locatey = diray * pixelAblage + positionY1;

            double valueOfVerticalLocater = axis2.GetValueAtPosition( locatey );

            // The false flag marks this value as interpolated, not a stored sample.
            tempIntersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", valueOfVerticalLocater ), String.Format( "{0:0.###}", valueOfInterest ), new PointF( pixelOfInterest, locatey ), false, i ) ) );
          }
        }
        #endregion
      }

      // The loop never tests the last sample as a left end, so it gets its own 5-pixel check here.
      if ( Math.Abs( axis1.GetPositionAtValue( values1[ values1.Count - 1 ] ) - axis1.LegendBuffer - pixelOfInterest ) < 5f )
      {
        tempIntersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", values2[ values2.Count - 1 ] ), String.Format( "{0:0.###}", values1[ values2.Count - 1 ] ), new PointF( pixelOfInterest, axis2.GetPositionAtValue( values2[ values2.Count - 1 ] ) - axis2.LegendBuffer ), true, values2.Count - 1 ) ) );
      }

      // Without a hit the caller's list stays untouched.
      if ( tempIntersectionPoints.Count == 0 )
        return false;
      if ( i == 0 )
        return false;

      // Ausgabe:
      intersectionPoints.AddRange( tempIntersectionPoints );
      return true;
    }

    /// <summary>
    /// Same walk as CurveValueAt_double_double with a DateTime x axis, except that entries go
    /// straight into intersectionPoints. It has no separate check for the last sample.
    /// </summary>
    internal bool CurveValueAt_datetime_double( float pixelOfInterest, DateTimeAxisControl axis1, List<DateTime> values1, AxisControl axis2, List<double> values2, ref List<CurveValue> intersectionPoints )
    {
      if ( m_flag == drawFlags.reduced )
        return false;
      if ( values1.Count == 0 )
        return false;

      float positionX1 = 0f;
      float positionX2 = 0f;
      float positionY1 = 0f;
      float positionY2 = 0f;

      int i = 0;

      // Converts the ruler column to a DateTime on the x axis; the straddle test compares DateTime
      // values.
      DateTime valueOfInterest = axis1.GetDateTimeValueAtPosition( pixelOfInterest + axis1.LegendBuffer );
      if ( values1.Count == 1 )
      {
        positionX1 = axis1.GetPositionAtValue( values1[ 0 ] ) - axis1.LegendBuffer;
        positionY1 = axis2.GetPositionAtValue( values2[ 0 ] ) - axis2.LegendBuffer;
        if ( Math.Abs( positionX1 - pixelOfInterest ) < 5f )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", values2[ 0 ] ), String.Format( "{0:G}", values1[ 0 ] ), new PointF( pixelOfInterest, positionY1 ), true, 0 ) ) );
          return true;
        }
        return false;
      }

      i = 1;

      for ( ; i < values1.Count; i++ )
      {
        #region An referenceValuePosition ist eine nach der anderen und vergleiche mit Patameter pixelOfInterrest

        positionX1 = 0f;
        positionX2 = 0f;
        positionY1 = 0f;
        positionY2 = 0f;

        positionX1 = axis1.GetPositionAtValue( values1[ i - 1 ] ) - axis1.LegendBuffer;
        positionX2 = axis1.GetPositionAtValue( values1[ i ] ) - axis1.LegendBuffer;

        if ( Math.Abs( positionX1 - pixelOfInterest ) < 5f )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", values2[ i - 1 ] ), String.Format( "{0:G}", values1[ i - 1 ] ), new PointF( pixelOfInterest, axis2.GetPositionAtValue( values2[ i - 1 ] ) - axis2.LegendBuffer ), true, i - 1 ) ) );
          if ( i < values1.Count - 1 )
          {
            i++;
            positionX1 = axis1.GetPositionAtValue( values1[ i - 1 ] ) - axis1.LegendBuffer;
            positionX2 = axis1.GetPositionAtValue( values1[ i ] ) - axis1.LegendBuffer;
          }
        }
        if ( Math.Abs( positionX2 - pixelOfInterest ) < 5f )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", values2[ i ] ), String.Format( "{0:G}", values1[ i ] ), new PointF( pixelOfInterest, axis2.GetPositionAtValue( values2[ i ] ) - axis2.LegendBuffer ), true, i ) ) );
          // Unlike the double form, this increment runs without a bounds check; the loop condition
          // then ends the walk when i passes the end.
          i++;
        }
        else if ( ( ( values1[ i - 1 ] < valueOfInterest ) && ( values1[ i ] > valueOfInterest ) ) ||
            ( ( values1[ i - 1 ] > valueOfInterest ) && ( values1[ i ] < valueOfInterest ) ) )
        {

          if ( m_lineVisible )
          {
            float temp = positionX2 - positionX1;
            positionY1 = axis2.GetPositionAtValue( values2[ i - 1 ] ) - axis2.LegendBuffer;
            positionY2 = axis2.GetPositionAtValue( values2[ i ] ) - axis2.LegendBuffer;
            float diray = ( positionY2 - positionY1 ) / ( positionX2 - positionX1 );

            float pixelAblage = pixelOfInterest - positionX1;
            float locatey = diray * pixelAblage + positionY1;

            double valueOfVerticalLocater = axis2.GetValueAtPosition( locatey );

            intersectionPoints.Add( ( new CurveValue( String.Format( "{0:0.###}", valueOfVerticalLocater ), String.Format( "{0:G}", valueOfInterest ), new PointF( pixelOfInterest, locatey ), false, i ) ) );
          }
        }
        #endregion
      }

      if ( intersectionPoints.Count == 0 )
        return false;
      if ( i == 0 )
        return false;

      return true;
    }

    //------------------------------------------------------------------------

    internal bool CurveValueAt_double_datetime( float pixelOfInterest, AxisControl axis1, List<double> values1, DateTimeAxisControl axis2, List<DateTime> values2, ref List<CurveValue> intersectionPoints )
    {
      if ( m_flag == drawFlags.reduced )
        return false;
      if ( values1.Count == 0 )
        return false;

      float positionX1 = 0f;
      float positionX2 = 0f;
      float positionY1 = 0f;
      float positionY2 = 0f;

      int i = 0;

      double valueOfInterest = axis1.GetValueAtPosition( pixelOfInterest + axis1.LegendBuffer );
      if ( values1.Count == 1 )
      {
        positionX1 = axis1.GetPositionAtValue( values1[ 0 ] ) - axis1.LegendBuffer;
        positionY1 = axis2.GetPositionAtValue( values2[ 0 ] ) - axis2.LegendBuffer;
        if ( Math.Abs( positionX1 - pixelOfInterest ) < 5f )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", values2[ 0 ] ), String.Format( "{0:0.###}", values1[ 0 ] ), new PointF( pixelOfInterest, positionY1 ), true, 0 ) ) );
          return true;
        }
        return false;
      }

      i = 1;

      for ( ; i < values1.Count; i++ )
      {
        #region An referenceValuePosition ist eine nach der anderen und vergleiche mit Patameter pixelOfInterrest

        positionX1 = 0f;
        positionX2 = 0f;
        positionY1 = 0f;
        positionY2 = 0f;

        positionX1 = axis1.GetPositionAtValue( values1[ i - 1 ] ) - axis1.LegendBuffer;
        positionX2 = axis1.GetPositionAtValue( values1[ i ] ) - axis1.LegendBuffer;

        if ( Math.Abs( positionX1 - pixelOfInterest ) < 5f && i == 1 )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", values2[ i - 1 ] ), String.Format( "{0:0.###}", values1[ i - 1 ] ), new PointF( pixelOfInterest, axis2.GetPositionAtValue( values2[ i - 1 ] ) - axis2.LegendBuffer ), true, i - 1 ) ) );
        }
        if ( Math.Abs( positionX2 - pixelOfInterest ) < 5f )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", values2[ i ] ), String.Format( "{0:0.###}", values1[ i ] ), new PointF( pixelOfInterest, axis2.GetPositionAtValue( values2[ i ] ) - axis2.LegendBuffer ), true, i ) ) );
        }
        else if ( ( ( values1[ i - 1 ] < valueOfInterest ) && ( values1[ i ] > valueOfInterest ) ) ||
            ( ( values1[ i - 1 ] > valueOfInterest ) && ( values1[ i ] < valueOfInterest ) ) )
        {

          if ( m_lineVisible )
          {
            float temp = positionX2 - positionX1;
            positionY1 = axis2.GetPositionAtValue( values2[ i - 1 ] ) - axis2.LegendBuffer;
            positionY2 = axis2.GetPositionAtValue( values2[ i ] ) - axis2.LegendBuffer;
            float diray = ( positionY2 - positionY1 ) / ( positionX2 - positionX1 );

            float pixelAblage = pixelOfInterest - positionX1;
            float locatey = diray * pixelAblage + positionY1;

            // The interpolated y position is turned back into a DateTime on the y axis.
            DateTime valueOfVerticalLocater = axis2.GetDateTimeValueAtPosition( locatey );

            intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", valueOfVerticalLocater ), String.Format( "{0:0.###}", valueOfInterest ), new PointF( pixelOfInterest, locatey ), false, i ) ) );
          }
        }
        #endregion
      }

      if ( intersectionPoints.Count == 0 )
        return false;
      if ( i == 0 )
        return false;

      return true;
    }

    //------------------------------------------------------------------------

    internal bool CurveValueAt_datetime_datetime( float pixelOfInterest, DateTimeAxisControl axis1, List<DateTime> values1, DateTimeAxisControl axis2, List<DateTime> values2, ref List<CurveValue> intersectionPoints )
    {
      if ( m_flag == drawFlags.reduced )
        return false;
      if ( values1.Count == 0 )
        return false;

      float positionX1 = 0f;
      float positionX2 = 0f;
      float positionY1 = 0f;
      float positionY2 = 0f;

      int i = 0;

      DateTime valueOfInterest = axis1.GetDateTimeValueAtPosition( pixelOfInterest + axis1.LegendBuffer );
      if ( values1.Count == 1 )
      {
        positionX1 = axis1.GetPositionAtValue( values1[ 0 ] ) - axis1.LegendBuffer;
        positionY1 = axis2.GetPositionAtValue( values2[ 0 ] ) - axis2.LegendBuffer;
        if ( Math.Abs( positionX1 - pixelOfInterest ) < 5f )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", values2[ 0 ] ), String.Format( "{0:G}", values1[ 0 ] ), new PointF( pixelOfInterest, positionY1 ), true, 0 ) ) );
          return true;
        }
        return false;
      }

      i = 1;

      for ( ; i < values1.Count; i++ )
      {
        #region An referenceValuePosition ist eine nach der anderen und vergleiche mit Patameter pixelOfInterrest

        positionX1 = 0f;
        positionX2 = 0f;
        positionY1 = 0f;
        positionY2 = 0f;

        positionX1 = axis1.GetPositionAtValue( values1[ i - 1 ] ) - axis1.LegendBuffer;
        positionX2 = axis1.GetPositionAtValue( values1[ i ] ) - axis1.LegendBuffer;

        if ( Math.Abs( positionX1 - pixelOfInterest ) < 5f && i == 1 )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", values2[ i - 1 ] ), String.Format( "{0:G}", values1[ i - 1 ] ), new PointF( pixelOfInterest, axis2.GetPositionAtValue( values2[ i - 1 ] ) - axis2.LegendBuffer ), true, i - 1 ) ) );
        }
        if ( Math.Abs( positionX2 - pixelOfInterest ) < 5f )
        {
          intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", values2[ i ] ), String.Format( "{0:G}", values1[ i ] ), new PointF( pixelOfInterest, axis2.GetPositionAtValue( values2[ i ] ) - axis2.LegendBuffer ), true, i ) ) );
        }
        else if ( ( ( values1[ i - 1 ] < valueOfInterest ) && ( values1[ i ] > valueOfInterest ) ) ||
            ( ( values1[ i - 1 ] > valueOfInterest ) && ( values1[ i ] < valueOfInterest ) ) )
        {

          if ( m_lineVisible )
          {
            float temp = positionX2 - positionX1;
            positionY1 = axis2.GetPositionAtValue( values2[ i - 1 ] ) - axis2.LegendBuffer;
            positionY2 = axis2.GetPositionAtValue( values2[ i ] ) - axis2.LegendBuffer;
            float diray = ( positionY2 - positionY1 ) / ( positionX2 - positionX1 );

            float pixelAblage = pixelOfInterest - positionX1;
            float locatey = diray * pixelAblage + positionY1;

            DateTime valueOfVerticalLocater = axis2.GetDateTimeValueAtPosition( locatey );

            intersectionPoints.Add( ( new CurveValue( String.Format( "{0:G}", valueOfVerticalLocater ), String.Format( "{0:G}", valueOfInterest ), new PointF( pixelOfInterest, locatey ), false, i ) ) );
          }
        }
        #endregion
      }

      if ( intersectionPoints.Count == 0 )
        return false;
      if ( i == 0 )
        return false;

      return true;
    }

    #endregion

    #region Calculation of the Curve

    /// <summary>
    /// m_flag 0 draws a line through each sample. Any other value draws the reduced min/max band
    /// on a DateTime x axis.
    /// </summary>
    internal virtual void CalculateCurve()
    {
      // Holding the outline lock for the whole rebuild keeps PrintCurveOutline from copying a
      // half-built list.
      lock ( m_curveOutline )
      {
        if ( m_flag == drawFlags.normal )
          CalculateCurveLine();
        else
          calculateReducedCurveLine();
      }
    }

    /// <summary>
    /// Chooses the normal builder. A DateTime x axis with SplitTime 0 uses the strip scope builder,
    /// any other SplitTime the sweep builder, and every other x type the plain graph builder.
    /// </summary>
    internal virtual void CalculateCurveLine()
    {
      // in order to avoid null-pointer exceptions get "out" in case of missing axis
      if ( m_xAxis == null || m_yAxis == null )
        return;

      if ( XAxisType == typeof( DateTime ) )
      {
        // SplitTime.Ticks being 0 is the only test that separates the two DateTime modes.
        if ( ( m_xAxis as DateTimeAxisControl ).SplitTime.Ticks == 0 )
          CalculateCurveLineStripScope();
        else
          CalculateCurveLineSweep();
      }

      else
        CalculateGraphLine();
    }

    /// <summary>
    /// Builds the line for a double x axis. It snapshots the lists, skips NaN x, and lets a NaN y
    /// end the current Line run; the next real sample opens a dashed NaN bridge from the last point
    /// before the gap. The constant-value modes instead draw one straight line per value.
    /// </summary>
    internal void CalculateGraphLine()
    {
      bool nan = false;

      // All three output lists are cleared before the m_hasValues check, so an item without values
      // draws nothing.
      m_dataPoints.Clear();
      m_newDataPoints.Clear();
      m_curveOutline.Clear();

      if ( !m_hasValues )
        return;

      #region get X-Values

      CurveGraphicsPath path = new CurveGraphicsPath();
      List<PointF> curveLine = new List<PointF>();
      PointF tempPoint;
      double[] xValuesCopy;

      lock ( m_x_DoubleValues )
      {
        // The loop below works on this array, not on the live list.
        xValuesCopy = new double[ m_x_DoubleValues.Count ];
        m_x_DoubleValues.CopyTo( xValuesCopy );
      }

      #endregion get X-Values

      #region get Y-Values

      // y values are boxed into object so one loop serves double and DateTime y; the y axis
      // receives them as object.
      object[] yValuesCopy = new object[ 0 ];

      if ( YAxisType == typeof( Double ) )
      {
        yValuesCopy = new object[ m_y_DoubleValues.Count ];
        for ( int i = 0 ; i < m_y_DoubleValues.Count ; i++ )
          yValuesCopy[ i ] = m_y_DoubleValues[ i ];
      }
      else if ( YAxisType == typeof( DateTime ) )
      {
        yValuesCopy = new object[ m_y_DateTimeValues.Count ];
        for ( int i = 0 ; i < m_y_DateTimeValues.Count ; i++ )
          yValuesCopy[ i ] = m_y_DateTimeValues[ i ];
      }

      #endregion get Y-Values

      #region eventuell .. Linien

      // Constant x: each value becomes a vertical segment from y 1 down to one pixel above the y
      // axis minimum. Example: x at 40 and the minimum at 300 give (40,1) to (40,299).
      if ( m_isConstantXValue )
      {
        if ( yValuesCopy.Length != 0 )
          return;
        for ( int i = 0 ; i < xValuesCopy.Length ; i++ )
        {
          float pixelX = m_xAxis.GetPositionAtValue( xValuesCopy[ i ] ) - m_xAxis.LegendBuffer;
          float pixelY = m_yAxis.GetPositionAtValue( m_yAxis.MinValue ) - m_yOffset;

          tempPoint = new PointF( pixelX, 1 );
          curveLine.Add( tempPoint );

          tempPoint = new PointF( pixelX, pixelY - 1 );
          curveLine.Add( tempPoint );

          path = new CurveGraphicsPath( curveLine.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
          m_curveOutline.Add( path );
          path = null;

          // SetMarkers(PointF) clears first, so after the loop only the last line's marker
          // remains, placed two marker heights from the top.
          SetMarkers( new PointF( pixelX, MarkerBase.Size.Height * 2 ) );
          curveLine.Clear();
        }
        return;
      }
      else if ( m_isConstantYValue )
      {
        // Constant y: each value becomes a horizontal segment from x 1 to one pixel short of the x
        // axis maximum.
        if ( xValuesCopy.Length != 0 )
          return;

        for ( int i = 0 ; i < yValuesCopy.Length ; i++ )
        {
          float pixelX = m_xAxis.GetPositionAtValue( m_xAxis.MaxValue ) - m_xAxis.LegendBuffer;
          float pixelY = m_yAxis.GetPositionAtValue( yValuesCopy[ i ] ) - m_yOffset;

          tempPoint = new PointF( 1, pixelY );
          curveLine.Add( tempPoint );

          tempPoint = new PointF( pixelX - 1, pixelY );
          curveLine.Add( tempPoint );

          path = new CurveGraphicsPath( curveLine.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
          m_curveOutline.Add( path );
          path = null;

          SetMarkers( new PointF( MarkerBase.Size.Width * 2, pixelY ) );
          curveLine.Clear();
        }
        return;
      }
      #endregion


      #region eigentlich CalculateCurveLine
      // loop through value pairs
      for ( int i = 0 ; i < xValuesCopy.Length && i < yValuesCopy.Length ; i++ )
      {
        // A NaN x is skipped without marking a gap, so the line joins its neighbours straight
        // across.
        if ( double.IsNaN( xValuesCopy[ i ] ) )
          continue;
        // Boxed double NaN equals double.NaN under Double.Equals, while a boxed DateTime never
        // does, so DateTime y values never open a gap.
        if ( yValuesCopy[ i ].Equals( double.NaN ) )
        {
          nan = true;
          continue;
        }


        // calculate pixel values for both x and y values
        float pixelX = m_xAxis.GetPositionAtValue( xValuesCopy[ i ] ) - m_xAxis.LegendBuffer;
        float pixelY = m_yAxis.GetPositionAtValue( yValuesCopy[ i ] ) - m_yOffset;
        // Clamps positions to -1e6..1e7 so extreme values stay within a range GDI+ can draw.
        // Example: 5e8 becomes 1e7.
        if ( pixelY < -1000000f )
          pixelY = -1000000f;
        if ( pixelY > 10000000f )
          pixelY = 10000000f;
        if ( pixelX < -1000000f )
          pixelX = -1000000f;
        if ( pixelX > 10000000f )
          pixelX = 10000000f;

        // create new point and add it to the list of points
        tempPoint = new PointF( pixelX, pixelY );

        // Example: samples A, B, NaN, C give Line [A,B], NaN [B,C], and a new run that starts at
        // C.
        if ( nan )
        {
          nan = false;
          if ( curveLine.Count > 0 )
          {
            PointF[] nantemp = new PointF[ 2 ];
            nantemp[ 0 ] = curveLine[ curveLine.Count - 1 ];
            nantemp[ 1 ] = tempPoint;

            // A run of one point is not kept as a Line because Graphics.DrawLines needs at least
            // two points.
            if ( curveLine.Count > 1 )
            {
              path = new CurveGraphicsPath( curveLine.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
              m_curveOutline.Add( path );
              path = null;
            }

            curveLine.Clear();
            CurveGraphicsPath nanPath = new CurveGraphicsPath( nantemp, CurveGraphicsPath.LineGraphicsPathType.NaN );
            m_curveOutline.Add( nanPath );
            nanPath = null;
          }
        }

        curveLine.Add( tempPoint );

        m_dataPoints.Add( tempPoint );
      }

      // Emits the run still open after the last sample.
      if ( curveLine.Count > 1 )
      {
        path = new CurveGraphicsPath( curveLine.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
        m_curveOutline.Add( path );
      }

      path = null;
      #endregion eigentlich CalculateCurveLine

      SetMarkers();
    }

    /// <summary>
    /// Reduced band for a sweep display, where SplitTime is set. Lower values run forward and upper
    /// values are walked back, so each run between gaps closes as one Area polygon. Crossing
    /// SplitTime ends the current polygon at SplitTime minus 1 ms, using the crossing sample
    /// shifted one AxisRange right, and starts a new one at SplitTime plus 1 ms from the previous
    /// sample shifted one AxisRange left.
    /// </summary>
    internal void CalculateCurveLineSweepReduced()
    {
      #region Abbruchsbedingungen:
      if ( !m_hasValues )
        return;

      #endregion

      DateTime[] xValuesCopy;

      object[] lowerValues = new object[ 0 ];
      object[] upperValues = new object[ 0 ];

      // Re-locking the same objects inside is allowed because Monitor locks are reentrant for the
      // owning thread.
      lock ( m_x_DateTimeValues )
        lock ( m_y_DoubleValues )
          lock ( m_y_DoubleMaxValues )
          {
            xValuesCopy = new DateTime[ m_x_DateTimeValues.Count ];
            m_x_DateTimeValues.CopyTo( xValuesCopy );

            if ( YAxisType == typeof( Double ) )
            {
              lock ( m_y_DoubleValues )
              {
                lowerValues = new object[ m_y_DoubleValues.Count ];
                for ( int i = 0 ; i < m_y_DoubleValues.Count ; i++ )
                  lowerValues[ i ] = m_y_DoubleValues[ i ];
              }
              lock ( m_y_DoubleMaxValues )
              {
                upperValues = new object[ m_y_DoubleMaxValues.Count ];
                for ( int i = 0 ; i < m_y_DoubleMaxValues.Count ; i++ )
                  upperValues[ i ] = m_y_DoubleMaxValues[ i ];
              }
            }
            else if ( YAxisType == typeof( DateTime ) )
            {
              lock ( m_y_DateTimeValues )
              {
                lowerValues = new object[ m_y_DateTimeValues.Count ];
                for ( int i = 0 ; i < m_y_DateTimeValues.Count ; i++ )
                  lowerValues[ i ] = m_y_DateTimeValues[ i ];
              }
              lock ( m_y_DateTimeMaxValues )
              {
                upperValues = new object[ m_y_DateTimeMaxValues.Count ];
                for ( int i = 0 ; i < m_y_DateTimeMaxValues.Count ; i++ )
                  upperValues[ i ] = m_y_DateTimeMaxValues[ i ];
              }
            }
          }

      DateTimeAxisControl xAxis = m_xAxis as DateTimeAxisControl;
      CurveGraphicsPath path = new CurveGraphicsPath();
      List<PointF> area = new List<PointF>();
      PointF tempPoint;
      PointF areaPoint;

      bool nan = false;
      bool above = false;
      bool beforeShift = true;
      bool isFirst = true;
      DateTime min = xAxis.MinValue;

      m_dataPoints.Clear();
      m_curveOutline.Clear();
      m_newDataPoints.Clear();

      #region Sonderfälle
      // Fewer than two samples leave the outline empty.
      if ( xValuesCopy.Length < 2 )
        return;



      // begin1 becomes the first sample at or after the axis MinValue; if every sample is earlier,
      // nothing is drawn.
      int begin1 = 0;
      while ( ( begin1 < xValuesCopy.Length ) && ( xValuesCopy[ begin1 ] < min ) )
        begin1++;
      if ( begin1 > xValuesCopy.Length - 1 )
        return;

      int altOdNeu = begin1 - 1;

      int begin2 = begin1;

      // altOdNeu walks back over NaN lower values but stops at index 1 without testing index 0;
      // begin2 walks forward. Either walk sets nan.
      while ( ( altOdNeu > 0 ) && lowerValues[ altOdNeu ].Equals( double.NaN ) )
      {
        altOdNeu--;
        nan = true;
      }
      while ( ( begin2 < lowerValues.Length - 1 ) && lowerValues[ begin2 ].Equals( double.NaN ) )
      {
        begin2++;
        nan = true;
      }
      #endregion

      // Draws the entry segment from the last sample before MinValue to the first visible one,
      // provided both ends have values.
      if ( ( begin1 > 0 ) && ( !lowerValues[ altOdNeu ].Equals( double.NaN ) ) && ( !lowerValues[ begin2 ].Equals( double.NaN ) ) )
      {
        // The old sample lies before SplitTime and the new one after, so the new one is drawn one
        // AxisRange further right and the segment is clipped to start at MinValue.
        if ( xValuesCopy[ begin2 ] > xAxis.SplitTime && xValuesCopy[ altOdNeu ] < xAxis.SplitTime )
        {
          float positionX = xAxis.GetPositionAtValue( xValuesCopy[ altOdNeu ] ) - m_xAxis.LegendBuffer;
          float positionY = m_yAxis.GetPositionAtValue( lowerValues[ altOdNeu ] ) - m_yOffset;
          if ( positionY < -1000000f )
            positionY = -1000000f;
          if ( positionY > 10000000f )
            positionY = 10000000f;
          if ( positionX < -1000000f )
            positionX = -1000000f;
          if ( positionX > 10000000f )
            positionX = 10000000f;
          PointF pointAlt = new PointF( positionX, positionY );

          positionX = xAxis.GetPositionAtValue( xValuesCopy[ begin2 ].Add( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
          positionY = m_yAxis.GetPositionAtValue( lowerValues[ begin2 ] ) - m_yOffset;
          PointF pointNeu = new PointF( positionX, positionY );

          // TrimLine slides pointAlt along the segment to the MinValue column and keeps pointNeu
          // where it is.
          TrimLine( ref pointAlt, ref pointNeu, xAxis.GetPositionAtValue( min ) - m_xAxis.LegendBuffer, pointNeu.X );
          area.Add( pointAlt );
          area.Add( pointNeu );

          beforeShift = false;

          // With a gap, the entry becomes a dashed outline: lower old, lower new, upper new, upper
          // old.
          if ( nan )
          {
            positionY = m_yAxis.GetPositionAtValue( upperValues[ begin2 ] ) - m_yOffset;
            PointF tempPoint2 = new PointF( pointNeu.X, positionY );

            area.Add( tempPoint2 );

            positionY = m_yAxis.GetPositionAtValue( upperValues[ altOdNeu ] ) - m_yOffset;
            PointF pointAlt2 = new PointF( positionX, positionY );

            TrimLine( ref pointAlt2, ref tempPoint2, xAxis.GetPositionAtValue( min ) - m_xAxis.LegendBuffer, tempPoint2.X );
            area.Add( pointAlt2 );

            if ( area.Count > 1 )
            {
              path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.NaN );
              m_curveOutline.Add( path );
              path = null;

              isFirst = false;
            }
            area.Clear();
          }
        }
        else if ( xValuesCopy[ begin2 ] < xAxis.SplitTime && xValuesCopy[ altOdNeu ] < xAxis.SplitTime )
        {
          float positionX = xAxis.GetPositionAtValue( xValuesCopy[ altOdNeu ] ) - m_xAxis.LegendBuffer;
          float positionY = m_yAxis.GetPositionAtValue( lowerValues[ altOdNeu ] ) - m_yOffset;
          PointF pointAlt = new PointF( positionX, positionY );

          positionX = xAxis.GetPositionAtValue( xValuesCopy[ begin2 ] ) - m_xAxis.LegendBuffer;
          positionY = m_yAxis.GetPositionAtValue( lowerValues[ begin2 ] ) - m_yOffset;
          PointF pointNeu = new PointF( positionX, positionY );

          TrimLine( ref pointAlt, ref pointNeu, xAxis.GetPositionAtValue( min ) - m_xAxis.LegendBuffer, pointNeu.X );
          area.Add( pointAlt );
          area.Add( pointNeu );

          m_dataPoints.Add( pointNeu );

          if ( nan )
          {
            positionY = m_yAxis.GetPositionAtValue( upperValues[ begin2 ] ) - m_yOffset;
            PointF tempPoint2 = new PointF( pointNeu.X, positionY );
            area.Add( tempPoint2 );

            positionX = xAxis.GetPositionAtValue( xValuesCopy[ altOdNeu ] ) - m_xAxis.LegendBuffer;
            positionY = m_yAxis.GetPositionAtValue( upperValues[ altOdNeu ] ) - m_yOffset;
            PointF pointAlt2 = new PointF( positionX, positionY );

            TrimLine( ref pointAlt2, ref tempPoint2, xAxis.GetPositionAtValue( min ) - m_xAxis.LegendBuffer, pointNeu.X );
            area.Add( pointAlt2 );

            if ( area.Count > 1 )
            {
              path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.NaN );
              m_curveOutline.Add( path );
              path = null;

              isFirst = false;
            }
            area.Clear();
            nan = false;

          }
          else
            begin2++;
        }
        else
        {
          Trace.WriteLine( "Seltener Fall: (xValuesCopy[begin1] > xAxis.SplitTime)" );
        }
      }
      else if ( begin1 == 0 )
        if ( xValuesCopy[ begin1 ] > xAxis.SplitTime )
          above = true;

      // Index in area where the upper points of an open gap begin; area[arealStart - 1] is then
      // the last lower point before the gap.
      int arealStart = -1;

      begin1 = begin2;

      for ( ; begin1 < xValuesCopy.Length; begin1++ )
      {
        DateTime tempValueX = xValuesCopy[ begin1 ];

        if ( !lowerValues[ begin1 ].Equals( double.NaN ) )
        {
          float positionX = xAxis.GetPositionAtValue( xValuesCopy[ begin1 ] ) - m_xAxis.LegendBuffer;
          float positionY = m_yAxis.GetPositionAtValue( lowerValues[ begin1 ] ) - m_yOffset;
          if ( positionY < -1000000f )
            positionY = -1000000f;
          if ( positionY > 10000000f )
            positionY = 10000000f;
          if ( positionX < -1000000f )
            positionX = -1000000f;
          if ( positionX > 10000000f )
            positionX = 10000000f;
          tempPoint = new PointF( positionX, positionY );

          // Closing a gap: the finished polygon is emitted as Area, and a five-point dashed
          // outline joins the two sides in the order last lower, first upper, new upper, new
          // lower, last lower.
          if ( nan && ( tempValueX < xAxis.SplitTime || above ) )
          {
            nan = false;
            if ( area.Count > 0 )
            {
              PointF[] nantemp = new PointF[ 5 ];
              nantemp[ 0 ] = area[ arealStart - 1 ];
              nantemp[ 1 ] = area[ arealStart ];
              nantemp[ 3 ] = tempPoint;
              positionY = m_yAxis.GetPositionAtValue( upperValues[ begin1 ] ) - m_yOffset;
              if ( positionY < -1000000f )
                positionY = -1000000f;
              if ( positionY > 10000000f )
                positionY = 10000000f;
              PointF tempPoint2 = new PointF( positionX, positionY );

              nantemp[ 2 ] = tempPoint2;
              nantemp[ 4 ] = area[ arealStart - 1 ];



              if ( area.Count > 1 )
              {
                path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Area );
                m_curveOutline.Add( path );
                path = null;

                isFirst = false;

                // A data point is put on the line from area[0] toward area[Count/2], at the middle
                // x. Example: (10,50) and (30,70) give (20,60).
                PointF temp0 = area[ 0 ];
                PointF temp1 = area[ area.Count / 2 ];
                TrimLine( ref temp0, ref temp1, temp0.X, ( temp1.X + temp0.X ) / 2 );
                m_dataPoints.Add( temp1 );
              }
              area.Clear();

              CurveGraphicsPath nanPath = new CurveGraphicsPath( nantemp, CurveGraphicsPath.LineGraphicsPathType.NaN );
              m_curveOutline.Add( nanPath );
              nanPath = null;

              isFirst = false;
            }
          }

          // First sample past SplitTime: the current polygon must end at the split and a new one
          // begin after it.
          if ( tempValueX > xAxis.SplitTime && !above )
          {

            above = true;
            PointF prePoint;

            // With nothing collected yet, the left reference is the sample before the view,
            // shifted one AxisRange left.
            if ( area.Count == 0 )
            {
              float positionX2 = xAxis.GetPositionAtValue( xValuesCopy[ altOdNeu ].Subtract( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
              float positionY2 = m_yAxis.GetPositionAtValue( lowerValues[ altOdNeu ] ) - m_yOffset;
              if ( positionY2 < -1000000f )
                positionY2 = -1000000f;
              if ( positionY2 > 10000000f )
                positionY2 = 10000000f;
              if ( positionX2 < -1000000f )
                positionX2 = -1000000f;
              if ( positionX2 > 10000000f )
                positionX2 = 10000000f;
              prePoint = new PointF( positionX2, positionY2 );
            }
            else
              prePoint = area[ area.Count - 1 ];

            // The split was not crossed at entry, so the current band is closed here against the
            // right edge.
            if ( beforeShift )
            {
              positionX = xAxis.GetPositionAtValue( tempValueX.Add( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
              PointF verBufferX = new PointF( positionX, tempPoint.Y );

              TrimLine( ref prePoint, ref verBufferX, prePoint.X, xAxis.GetPositionAtValue( xAxis.SplitTime.AddMilliseconds( -1 ) ) - m_xAxis.LegendBuffer );

              if ( nan )
              {
                PointF[] nantemp = new PointF[ 2 ];
                nantemp[ 0 ] = area[ arealStart - 1 ];
                nantemp[ 1 ] = verBufferX;


                if ( area.Count > 1 )
                {
                  path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Area );
                  m_curveOutline.Add( path );
                  path = null;

                  isFirst = false;
                }
                area.Clear();

                CurveGraphicsPath nanPath = new CurveGraphicsPath( nantemp, CurveGraphicsPath.LineGraphicsPathType.NaN );
                m_curveOutline.Add( nanPath );
                nanPath = null;

                isFirst = false;
              }
              else
              {
                // Appends the clipped right end, then the upper value for that end, then the upper
                // values walked back, so the band closes on area[0].
                area.Add( verBufferX );

                int arealEnd = area.Count - 1;
                positionY = m_yAxis.GetPositionAtValue( upperValues[ begin1 ] ) - m_yOffset;
                if ( positionY < -1000000f )
                  positionY = -1000000f;
                if ( positionY > 10000000f )
                  positionY = 10000000f;
                if ( positionX < -1000000f )
                  positionX = -1000000f;
                if ( positionX > 10000000f )
                  positionX = 10000000f;
                PointF above1 = new PointF( positionX, positionY );

                float positionY2 = m_yAxis.GetPositionAtValue( upperValues[ begin1 - 1 ] ) - m_yOffset;
                if ( positionY2 < -1000000f )
                  positionY2 = -1000000f;
                if ( positionY2 > 10000000f )
                  positionY2 = 10000000f;
                if ( prePoint.X < -1000000f )
                  prePoint.X = -1000000f;
                if ( prePoint.X > 10000000f )
                  prePoint.X = 10000000f;
                PointF above2 = new PointF( prePoint.X, positionY2 );
                TrimLine( ref above2, ref above1, above2.X, xAxis.GetPositionAtValue( xAxis.SplitTime.AddMilliseconds( -1 ) ) - m_xAxis.LegendBuffer );
                area.Add( above1 );
                area.Add( above2 );
                // i walks the upper values backward from two samples before the crossing, and i2
                // supplies the matching x from the lower points already in area.
                int i = begin1 - 2;
                int i2 = arealEnd - 2;

                for ( ; i > begin1 - arealEnd; i-- )
                {
                  positionY = m_yAxis.GetPositionAtValue( upperValues[ i ] ) - m_yOffset;
                  if ( positionY < -1000000f )
                    positionY = -1000000f;
                  if ( positionY > 10000000f )
                    positionY = 10000000f;
                  areaPoint = new PointF( area[ i2 ].X, positionY );

                  area.Add( areaPoint );

                  i2--;
                }
                // If an earlier sample remains, its upper point is clipped to area[0]'s x before
                // the polygon closes.
                if ( i > -1 )
                {
                  positionY = m_yAxis.GetPositionAtValue( upperValues[ i ] ) - m_yOffset;
                  if ( positionY < -1000000f )
                    positionY = -1000000f;
                  if ( positionY > 10000000f )
                    positionY = 10000000f;
                  positionX = xAxis.GetPositionAtValue( xValuesCopy[ i ] ) - m_xAxis.LegendBuffer;
                  PointF noLongerTempPoint = new PointF( positionX, positionY );

                  PointF temp = area[ area.Count - 1 ];
                  TrimLine( ref noLongerTempPoint, ref temp, area[ 0 ].X, temp.X );

                  area.Add( noLongerTempPoint );
                  area.Add( area[ 0 ] );
                }
                if ( area.Count > 1 )
                {
                  path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Area );
                  m_curveOutline.Add( path );
                  path = null;
                }
                isFirst = false;
              }
            }
            else if ( area.Count > 1 )
            {
              path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Area );
              m_curveOutline.Add( path );
              path = null;

              isFirst = false;
            }

            area.Clear();
            // Starts the polygon after the split from the previous real sample, shifted one
            // AxisRange left and clipped at SplitTime plus 1 ms, joined to the current sample.
            if ( begin1 > 0 )
            {
              if ( nan )
              {
                nan = false;
                int t;
                // Steps back over NaN lower values to the last sample that has one.
                for ( t = begin1 - 1; lowerValues[ t ].Equals( double.NaN ); t-- ) ;

                positionX = xAxis.GetPositionAtValue( xValuesCopy[ t ].Subtract( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
                PointF peakpointend1 = new PointF( positionX, prePoint.Y );

                TrimLine( ref peakpointend1, ref tempPoint, xAxis.GetPositionAtValue( xAxis.SplitTime.AddMilliseconds( 1 ) ) - m_xAxis.LegendBuffer, tempPoint.X );
                area.Add( peakpointend1 );
                area.Add( tempPoint );

                if ( area.Count > 1 )
                {
                  CurveGraphicsPath nanPath = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.NaN );
                  m_curveOutline.Add( nanPath );
                  nanPath = null;
                }
                isFirst = false;
                area.Clear();
                area.Add( tempPoint );
              }
              else
              {
                positionX = xAxis.GetPositionAtValue( xValuesCopy[ begin1 - 1 ].Subtract( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
                PointF peakpointend1 = new PointF( positionX, prePoint.Y );
                TrimLine( ref peakpointend1, ref tempPoint, xAxis.GetPositionAtValue( xAxis.SplitTime.AddMilliseconds( 1 ) ) - m_xAxis.LegendBuffer, tempPoint.X );
                area.Add( peakpointend1 );
                area.Add( tempPoint );
              }
            }
          }
          else
            area.Add( tempPoint );
        }
        else if ( !nan )
        {
          // Opening a gap: the upper values of the current run are appended backward, pairing each
          // lower point's x with the upper value of the same sample. The polygon is held back
          // until the gap closes.
          nan = true;
          arealStart = area.Count;
          int j = area.Count - 1;
          PointF verBufferX = new PointF( 0, 0 );
          for ( int temp = begin1 - 1; j > -1 && temp > -1; j--, temp-- )
          {
            float positionY = m_yAxis.GetPositionAtValue( upperValues[ temp ] ) - m_yOffset;
            // Only the first polygon's leftmost upper point is clipped to the MinValue column, so
            // the band starts flush with the left edge.
            if ( ( j == 0 ) && ( isFirst ) )
            {
              PointF po = new PointF( verBufferX.X, verBufferX.Y );
              float positionX = xAxis.GetPositionAtValue( xValuesCopy[ temp ] ) - m_xAxis.LegendBuffer;

              verBufferX = new PointF( positionX, positionY );
              if ( verBufferX.X < xAxis.GetPositionAtValue( min ) - m_xAxis.LegendBuffer )
                TrimLine( ref verBufferX, ref po, xAxis.GetPositionAtValue( min ) - m_xAxis.LegendBuffer, po.X );
            }
            else
              verBufferX = new PointF( area[ j ].X, positionY );
            area.Add( verBufferX );
          }

          if ( area.Count > 0 )
            area.Add( area[ 0 ] );
        }

      }

      // No gap is open at the end, so the trailing run is closed the same way: upper values
      // appended backward, then area[0].
      if ( !nan )
      {
        int j = area.Count;
        int temp = begin1 - 1;
        int verBufferX = j - 1;

        for ( ; temp > begin1 - j - 1; temp-- )
        {
          float positionY = m_yAxis.GetPositionAtValue( upperValues[ temp ] ) - m_yOffset;
          if ( positionY < -1000000f )
            positionY = -1000000f;
          if ( positionY > 10000000f )
            positionY = 10000000f;
          areaPoint = new PointF( area[ verBufferX ].X, positionY );

          area.Add( areaPoint );

          verBufferX--;
        }

        if ( area.Count > 0 )
          area.Add( area[ 0 ] );

      }

      // Emits the final band, if it has at least two points.
      if ( area.Count > 1 )
      {
        path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Area );
        m_curveOutline.Add( path );
      }

      path = null;
      isFirst = false;

      SetMarkers();
    }

    /// <summary>
    /// Sweep display with a single y line. Its entry handling and SplitTime crossing follow
    /// CalculateCurveLineSweepReduced, but each run is a Line and each gap a two-point dashed NaN
    /// bridge.
    /// </summary>
    internal virtual void CalculateCurveLineSweep()
    {
      m_dataPoints.Clear();
      m_newDataPoints.Clear();
      m_curveOutline.Clear();

      if ( !m_hasValues )
        return;

      #region get Y-Values

      DateTime[] xValuesCopy;
      object[] yValuesCopy = new object[ 0 ];

      if ( YAxisType == typeof( Double ) )
      {
        lock ( m_y_DoubleValues )
        {
          yValuesCopy = new object[ m_y_DoubleValues.Count ];
          for ( int i = 0 ; i < m_y_DoubleValues.Count ; i++ )
            yValuesCopy[ i ] = m_y_DoubleValues[ i ];
        }
      }
      else if ( YAxisType == typeof( DateTime ) )
      {
        lock ( m_y_DateTimeValues )
        {
          yValuesCopy = new object[ m_y_DateTimeValues.Count ];
          for ( int i = 0 ; i < m_y_DateTimeValues.Count ; i++ )
            yValuesCopy[ i ] = m_y_DateTimeValues[ i ];
        }
      }

      #endregion

      #region get X-Values

      lock ( m_x_DateTimeValues )
      {
        xValuesCopy = new DateTime[ m_x_DateTimeValues.Count ];
        m_x_DateTimeValues.CopyTo( xValuesCopy );
      }

      #endregion

      DateTimeAxisControl xAxis = m_xAxis as DateTimeAxisControl;
      CurveGraphicsPath path = new CurveGraphicsPath();
      List<PointF> area = new List<PointF>();
      PointF tempPoint;

      bool nan = false;
      bool above = false;
      bool beforeShift = true;
      DateTime min = xAxis.MinValue;

      #region Sonderfälle
      // Fewer than two samples produce no line.
      if ( xValuesCopy.Length < 2 )
        return;

      int begin1 = 0;
      while ( ( begin1 < xValuesCopy.Length ) && ( xValuesCopy[ begin1 ] < min ) )
        begin1++;
      if ( begin1 > xValuesCopy.Length - 1 )
        return;

      int altOdNeu = begin1 - 1;
      int begin2 = begin1;

      // Same NaN walks as the reduced sweep: altOdNeu back to the last real sample before the
      // view, begin2 forward to the first real one inside it.
      while ( ( altOdNeu > 0 ) && yValuesCopy[ altOdNeu ].Equals( double.NaN ) )
      {
        altOdNeu--;
        nan = true;
      }
      while ( ( begin2 < yValuesCopy.Length - 1 ) && yValuesCopy[ begin2 ].Equals( double.NaN ) )
      {
        begin2++;
        nan = true;
      }
      #endregion
      if ( ( begin1 > 0 ) && ( !yValuesCopy[ altOdNeu ].Equals( double.NaN ) ) && !yValuesCopy[ begin2 ].Equals( double.NaN ) )
      {
        // Entry across the split: the old sample joins the new one shifted one AxisRange right,
        // clipped to start at MinValue.
        if ( xValuesCopy[ begin2 ] > xAxis.SplitTime && xValuesCopy[ altOdNeu ] < xAxis.SplitTime )
        {
          float positionX = xAxis.GetPositionAtValue( xValuesCopy[ altOdNeu ] ) - m_xAxis.LegendBuffer;
          float positionY = m_yAxis.GetPositionAtValue( yValuesCopy[ altOdNeu ] ) - m_yOffset;
          if ( positionY < -1000000f )
            positionY = -1000000f;
          if ( positionY > 10000000f )
            positionY = 10000000f;
          if ( positionX < -1000000f )
            positionX = -1000000f;
          if ( positionX > 10000000f )
            positionX = 10000000f;
          PointF PointAlt = new PointF( positionX, positionY );

          positionX = xAxis.GetPositionAtValue( xValuesCopy[ begin2 ].Add( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
          positionY = m_yAxis.GetPositionAtValue( yValuesCopy[ begin2 ] ) - m_yOffset;
          PointF PointNeu = new PointF( positionX, positionY );

          TrimLine( ref PointAlt, ref PointNeu, xAxis.GetPositionAtValue( min ) - m_xAxis.LegendBuffer, PointNeu.X );
          area.Add( PointAlt );
          area.Add( PointNeu );

          beforeShift = false;

          // If NaN samples lay between them, that entry segment is drawn dashed.
          if ( nan )
          {
            if ( area.Count > 1 )
            {
              path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.NaN );
              m_curveOutline.Add( path );
              path = null;
            }
            area.Clear();
          }
        }
        else if ( xValuesCopy[ begin2 ] < xAxis.SplitTime && xValuesCopy[ altOdNeu ] < xAxis.SplitTime )
        {
          float positionX = xAxis.GetPositionAtValue( xValuesCopy[ altOdNeu ] ) - m_xAxis.LegendBuffer;
          float positionY = m_yAxis.GetPositionAtValue( yValuesCopy[ altOdNeu ] ) - m_yOffset;
          PointF PointAlt = new PointF( positionX, positionY );

          positionX = xAxis.GetPositionAtValue( xValuesCopy[ begin2 ] ) - m_xAxis.LegendBuffer;
          positionY = m_yAxis.GetPositionAtValue( yValuesCopy[ begin2 ] ) - m_yOffset;
          PointF PointNeu = new PointF( positionX, positionY );

          TrimLine( ref PointAlt, ref PointNeu, xAxis.GetPositionAtValue( min ) - m_xAxis.LegendBuffer, PointNeu.X );
          area.Add( PointAlt );
          area.Add( PointNeu );

          m_dataPoints.Add( PointNeu );

          if ( nan )
          {
            if ( area.Count > 1 )
            {
              path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.NaN );
              m_curveOutline.Add( path );
              path = null;
            }
            area.Clear();

            nan = false;
          }
          else
            begin2++;
        }
        else
        {
          Trace.WriteLine( "Seltener Fall: (xValuesCopy[begin1] > xAxis.SplitTime)" );
        }
      }
      else if ( begin1 == 0 )
        if ( xValuesCopy[ begin1 ] > xAxis.SplitTime )
          above = true;

      begin1 = begin2;

      for ( ; begin1 < xValuesCopy.Length; begin1++ )
      {
        DateTime tempValueX = xValuesCopy[ begin1 ];

        if ( !( yValuesCopy[ begin1 ].Equals( double.NaN ) ) )
        {
          float positionX = xAxis.GetPositionAtValue( xValuesCopy[ begin1 ] ) - m_xAxis.LegendBuffer;
          float positionY = m_yAxis.GetPositionAtValue( yValuesCopy[ begin1 ] ) - m_yOffset;
          if ( positionY < -1000000f )
            positionY = -1000000f;
          if ( positionY > 10000000f )
            positionY = 10000000f;
          if ( positionX < -1000000f )
            positionX = -1000000f;
          if ( positionX > 10000000f )
            positionX = 10000000f;
          tempPoint = new PointF( positionX, positionY );

          // A gap ends before the split, or above it: the finished run is emitted and a dashed
          // bridge joins its last point to this one.
          if ( nan && ( tempValueX < xAxis.SplitTime || above ) )
          {
            nan = false;
            if ( area.Count > 0 )
            {
              PointF[] nantemp = new PointF[ 2 ];
              nantemp[ 0 ] = area[ area.Count - 1 ];
              nantemp[ 1 ] = tempPoint;

              if ( area.Count > 1 )
              {
                path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
                m_curveOutline.Add( path );
                path = null;
              }
              area.Clear();

              CurveGraphicsPath nanPath = new CurveGraphicsPath( nantemp, CurveGraphicsPath.LineGraphicsPathType.NaN );
              m_curveOutline.Add( nanPath );
              nanPath = null;
            }
          }
          // First sample past SplitTime. Example: with the old run ending at its right edge, the
          // current sample shifted one AxisRange right is clipped back to SplitTime minus 1 ms to
          // finish that run. The new run starts from the previous sample shifted one AxisRange
          // left, clipped to SplitTime plus 1 ms.
          if ( tempValueX > xAxis.SplitTime && !above )
          {
            above = true;
            PointF prePoint;
            if ( area.Count == 0 )
            {
              float positionX2 = xAxis.GetPositionAtValue( xValuesCopy[ altOdNeu ].Subtract( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
              float positionY2 = m_yAxis.GetPositionAtValue( yValuesCopy[ altOdNeu ] ) - m_yOffset;
              if ( positionY2 < -1000000f )
                positionY2 = -1000000f;
              if ( positionY2 > 10000000f )
                positionY2 = 10000000f;
              if ( positionX2 < -1000000f )
                positionX2 = -1000000f;
              if ( positionX2 > 10000000f )
                positionX2 = 10000000f;
              prePoint = new PointF( positionX2, positionY2 );
            }
            else
              prePoint = area[ area.Count - 1 ];
            if ( beforeShift )
            {
              positionX = xAxis.GetPositionAtValue( tempValueX.Add( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
              PointF verBufferX = new PointF( positionX, tempPoint.Y );

              TrimLine( ref prePoint, ref verBufferX, prePoint.X, xAxis.GetPositionAtValue( xAxis.SplitTime.AddMilliseconds( -1 ) ) - m_xAxis.LegendBuffer );

              if ( nan )
              {
                PointF[] nantemp = new PointF[ 2 ];
                nantemp[ 0 ] = area[ area.Count - 1 ];
                nantemp[ 1 ] = verBufferX;

                if ( area.Count > 1 )
                {
                  path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
                  m_curveOutline.Add( path );
                  path = null;
                }
                area.Clear();

                CurveGraphicsPath nanPath = new CurveGraphicsPath( nantemp, CurveGraphicsPath.LineGraphicsPathType.NaN );
                m_curveOutline.Add( nanPath );
                nanPath = null;
              }
              else
              {
                area.Add( verBufferX );
                if ( area.Count > 1 )
                {
                  path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
                  m_curveOutline.Add( path );
                  path = null;
                }
              }
            }
            else if ( area.Count > 1 )
            {
              path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
              m_curveOutline.Add( path );
              path = null;
            }
            area.Clear();
            if ( begin1 > 0 )
            {
              if ( nan )
              {
                nan = false;

                int t;
                // Steps back over NaN y values to the last real sample.
                for ( t = begin1 - 1; yValuesCopy[ t ].Equals( double.NaN ); t-- ) ;

                positionX = xAxis.GetPositionAtValue( xValuesCopy[ t ].Subtract( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
                PointF peakpointend1 = new PointF( positionX, prePoint.Y );
                TrimLine( ref peakpointend1, ref tempPoint, xAxis.GetPositionAtValue( xAxis.SplitTime.AddMilliseconds( 1 ) ) - m_xAxis.LegendBuffer, tempPoint.X );
                area.Add( peakpointend1 );
                area.Add( tempPoint );

                if ( area.Count > 1 )
                {
                  CurveGraphicsPath nanPath = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.NaN );
                  m_curveOutline.Add( nanPath );
                  nanPath = null;
                }
                area.Clear();
                area.Add( tempPoint );
                m_dataPoints.Add( tempPoint );
              }
              else
              {
                positionX = xAxis.GetPositionAtValue( xValuesCopy[ begin1 - 1 ].Subtract( xAxis.AxisRange ) ) - m_xAxis.LegendBuffer;
                PointF peakpointend1 = new PointF( positionX, prePoint.Y );
                TrimLine( ref peakpointend1, ref tempPoint, xAxis.GetPositionAtValue( xAxis.SplitTime.AddMilliseconds( 1 ) ) - m_xAxis.LegendBuffer, tempPoint.X );
                area.Add( peakpointend1 );
                area.Add( tempPoint );
                m_dataPoints.Add( tempPoint );
              }
            }
          }
          else
          {
            // Normal case: the point extends the current run and gets a dot.
            area.Add( tempPoint );
            m_dataPoints.Add( tempPoint );
          }
        }
        else
          nan = true;
      }
      // Emits the run still open after the loop.
      if ( area.Count > 1 )
      {
        path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
        m_curveOutline.Add( path );
      }
      path = null;

      SetMarkers();
    }

    /// <summary>
    /// Strip scope line for a DateTime x axis without SplitTime. It follows CalculateGraphLine's
    /// NaN handling, but does not test x for NaN and has no constant-value modes.
    /// </summary>
    internal virtual void CalculateCurveLineStripScope()
    {
      CurveGraphicsPath path = new CurveGraphicsPath();
      List<PointF> curveLine = new List<PointF>();
      PointF tempPoint;
      bool nan = false;

      m_dataPoints.Clear();
      m_newDataPoints.Clear();
      m_curveOutline.Clear();

      if ( !m_hasValues )
        return;

      #region get Y-Values

      object[] yValuesCopy = new object[ 0 ];

      if ( YAxisType == typeof( Double ) )
      {
        lock ( m_y_DoubleValues )
        {
          yValuesCopy = new object[ m_y_DoubleValues.Count ];
          for ( int i = 0 ; i < m_y_DoubleValues.Count ; i++ )
            yValuesCopy[ i ] = m_y_DoubleValues[ i ];
        }
      }
      else if ( YAxisType == typeof( DateTime ) )
      {
        lock ( m_y_DateTimeValues )
        {
          yValuesCopy = new object[ m_y_DateTimeValues.Count ];
          for ( int i = 0 ; i < m_y_DateTimeValues.Count ; i++ )
            yValuesCopy[ i ] = m_y_DateTimeValues[ i ];
        }
      }
      #endregion get Y-Values

      #region get X-Values
      DateTime[] xValuesCopy;

      lock ( m_x_DateTimeValues )
      {
        xValuesCopy = new DateTime[ m_x_DateTimeValues.Count ];
        try
        {
          // If CopyTo throws ArgumentException, the method logs it and returns with the outline
          // already cleared.
          m_x_DateTimeValues.CopyTo( xValuesCopy );
        }
        catch ( ArgumentException e )
        {
          Trace.WriteLine( e.Message + " - lock{} malfunction!" );
          return;
        }
      }

      #endregion

      // loop through value pairs

      for ( int i = 0 ; i < xValuesCopy.Length && i < yValuesCopy.Length ; i++ )
      {
        DateTime tempValueX = xValuesCopy[ i ];

        // The boxed NaN test matches only double y values.
        if ( !( yValuesCopy[ i ].Equals( double.NaN ) ) )
        {

          //calculate pixel values for both x and y values
          float pixelX = ( m_xAxis as DateTimeAxisControl ).GetPositionAtValue( xValuesCopy[ i ] ) - m_xAxis.LegendBuffer;
          float pixelY = m_yAxis.GetPositionAtValue( yValuesCopy[ i ] ) - m_yOffset;
          if ( pixelY < -1000000f )
            pixelY = -1000000f;
          if ( pixelY > 10000000f )
            pixelY = 10000000f;
          if ( pixelX < -1000000f )
            pixelX = -1000000f;
          if ( pixelX > 10000000f )
            pixelX = 10000000f;

          // create new point and add it to the list of points
          tempPoint = new PointF( pixelX, pixelY );

          if ( nan )
          {
            nan = false;
            if ( curveLine.Count > 0 )
            {
              PointF[] nantemp = new PointF[ 2 ];
              nantemp[ 0 ] = curveLine[ curveLine.Count - 1 ];
              nantemp[ 1 ] = tempPoint;

              if ( curveLine.Count > 1 )
              {
                path = new CurveGraphicsPath( curveLine.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
                m_curveOutline.Add( path );
                path = null;
              }

              curveLine.Clear();
              CurveGraphicsPath nanPath = new CurveGraphicsPath( nantemp, CurveGraphicsPath.LineGraphicsPathType.NaN );
              m_curveOutline.Add( nanPath );
              nanPath = null;
            }
          }

          curveLine.Add( tempPoint );

          m_dataPoints.Add( tempPoint );
        }
        else
          nan = true;
      }

      if ( curveLine.Count > 1 )
      {
        path = new CurveGraphicsPath( curveLine.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Line );
        m_curveOutline.Add( path );
      }

      path = null;

      // Markers are chosen from the data points just built.
      SetMarkers();
    }

    /// <summary>
    /// Reduced drawing for strip display. Without a DateTimeAxisControl as x axis the plain line
    /// is drawn instead. Lower values run forward and upper values are walked back, so each run between gaps
    /// becomes one closed Area polygon. Example: lower points at x 10, 20, 30 give 10L, 20L, 30L,
    /// 30U, 20U, 10U, 10L.
    /// </summary>
    internal virtual void calculateReducedCurveLine()
    {
      #region spezielle Anfaragen
      if ( !( m_xAxis is DateTimeAxisControl ) )
      {
        CalculateCurveLine();
        return;
      }
      // A nonzero SplitTime means a sweep display, which has its own reduced builder.
      if ( ( m_xAxis as DateTimeAxisControl ).SplitTime.Ticks != 0 )
      {
        CalculateCurveLineSweepReduced();
        return;
      }
      #endregion

      #region Abbruchsbedingungen:
      if ( !m_hasValues )
        return;

      #endregion

      #region Abrufen der Werte aus den Listen:

      DateTime[] tempListX;
      object[] tempListY1 = new object[ 0 ];
      object[] tempListY2 = new object[ 0 ];

      // Snapshots x, lower and upper values so the polygon build runs on stable arrays.
      lock ( m_x_DateTimeValues )
        lock ( m_y_DoubleValues )
          lock ( m_y_DoubleMaxValues )
          {
            tempListX = new DateTime[ m_x_DateTimeValues.Count ];
            m_x_DateTimeValues.CopyTo( tempListX );

            if ( YAxisType == typeof( double ) )
            {
              lock ( m_y_DoubleValues )
              {
                tempListY1 = new object[ m_y_DoubleValues.Count ];
                for ( int i = 0 ; i < m_y_DoubleValues.Count ; i++ )
                  tempListY1[ i ] = m_y_DoubleValues[ i ];
              }
              lock ( m_y_DoubleMaxValues )
              {
                tempListY2 = new object[ m_y_DoubleMaxValues.Count ];
                for ( int j = 0 ; j < m_y_DoubleMaxValues.Count ; j++ )
                  tempListY2[ j ] = m_y_DoubleMaxValues[ j ];
              }
            }
            else if ( YAxisType == typeof( DateTime ) )
            {
              lock ( m_y_DateTimeValues )
              {
                tempListY1 = new object[ m_y_DateTimeValues.Count ];
                for ( int i = 0 ; i < m_y_DateTimeValues.Count ; i++ )
                  tempListY1[ i ] = m_y_DateTimeValues[ i ];
              }
              lock ( m_y_DateTimeMaxValues )
              {
                tempListY2 = new object[ m_y_DateTimeMaxValues.Count ];
                for ( int j = 0 ; j < m_y_DateTimeMaxValues.Count ; j++ )
                  tempListY2[ j ] = m_y_DateTimeMaxValues[ j ];
              }
            }
          }
      #endregion

      CurveGraphicsPath path = new CurveGraphicsPath();
      List<PointF> area = new List<PointF>();
      PointF tempPoint;
      bool nan = false;

      m_dataPoints.Clear();
      m_newDataPoints.Clear();
      m_curveOutline.Clear();
      m_markerPoints.Clear();

      // Index in area where the upper points of the open gap start; -1 until the first gap.
      int nanCount = -1;

      #region FORSCHLEIFE

      // loop through value pairs

      for ( int i = 0 ; i < tempListY2.Length; i++ )
      {
        // The loop bound is the upper list's length and the lower list shares its index.
        // UpdateCurveData resets m_flag to 0 when the lengths differ, so reduced mode runs with
        // equal lengths.
        if ( !tempListY1[ i ].Equals( double.NaN ) )
        {
          //calculate pixel values for both x and y values
          float pixelX = ( m_xAxis as DateTimeAxisControl ).GetPositionAtValue( tempListX[ i ] ) - m_xAxis.LegendBuffer;
          float pixelY = m_yAxis.GetPositionAtValue( tempListY1[ i ] ) - m_yOffset;
          if ( pixelY < -1000000f )
            pixelY = -1000000f;
          if ( pixelY > 10000000f )
            pixelY = 10000000f;
          if ( pixelX < -1000000f )
            pixelX = -1000000f;
          if ( pixelX > 10000000f )
            pixelX = 10000000f;
          tempPoint = new PointF( pixelX, pixelY );

          // Closing a gap emits the finished Area, then a five-point dashed outline: last lower,
          // first upper, new upper, new lower, last lower.
          if ( nan )
          {
            nan = false;
            if ( area.Count > 0 )
            {
              PointF[] nantemp = new PointF[ 5 ];
              nantemp[ 0 ] = area[ nanCount - 1 ];
              nantemp[ 1 ] = area[ nanCount ];
              nantemp[ 3 ] = tempPoint;
              pixelY = m_yAxis.GetPositionAtValue( tempListY2[ i ] ) - m_yOffset;
              if ( pixelY < -1000000f )
                pixelY = -1000000f;
              if ( pixelY > 10000000f )
                pixelY = 10000000f;
              if ( pixelX < -1000000f )
                pixelX = -1000000f;
              if ( pixelX > 10000000f )
                pixelX = 10000000f;
              PointF tempPoint2 = new PointF( pixelX, pixelY );
              nantemp[ 2 ] = tempPoint2;
              nantemp[ 4 ] = area[ nanCount - 1 ];

              if ( area.Count > 1 )
              {
                path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Area );
                m_curveOutline.Add( path );
                path = null;
              }
              area.Clear();
              CurveGraphicsPath nanPath = new CurveGraphicsPath( nantemp, CurveGraphicsPath.LineGraphicsPathType.NaN );
              m_curveOutline.Add( nanPath );
              nanPath = null;
            }
          }

          area.Add( tempPoint );
        }
        else if ( !nan )
        {
          nan = true;
          nanCount = area.Count;
          // Opening a gap walks back from the last area point and from sample i-1 together.
          // Example: area 10L, 20L with i = 3 appends 20U and 10U, then 10L to close.
          for ( int j = area.Count - 1, k = i - 1; j > -1 && k > -1; j--, k-- )
          {
            float pixelY2 = m_yAxis.GetPositionAtValue( tempListY2[ k ] ) - m_yOffset;
            PointF tempP2 = new PointF( area[ j ].X, pixelY2 );
            area.Add( tempP2 );
          }
          if ( area.Count > 0 )
            area.Add( area[ 0 ] );
        }
      }

      if ( !nan )
      {
        // Trailing run: f walks the upper values back from the last sample and i from the last
        // area point down to 1. Example: 10L, 20L, 30L gain 30U and 20U, then 10L closes, so
        // area[0] gets no upper partner.
        int f = tempListY2.Length - 1;
        int i = area.Count - 1;
        while ( i > 0 )
        {
          //d.h. Markerliste ist noch zu füllen.
          float pixelY2 = m_yAxis.GetPositionAtValue( tempListY2[ f ] ) - m_yOffset;
          PointF tempP2 = new PointF( area[ i ].X, pixelY2 );
          area.Add( tempP2 );
          i--;
          f--;
        }
        if ( area.Count > 0 )
          area.Add( area[ 0 ] );
      }

      if ( area.Count > 1 )
      {
        path = new CurveGraphicsPath( area.ToArray(), CurveGraphicsPath.LineGraphicsPathType.Area );
        m_curveOutline.Add( path );
      }

      path = null;

      #endregion FORSCHLEIFE

      #region Markers

      // A sample gets a dot only where lower and upper are equal; example: 5 and 5 gives a dot,
      // while 5 and 7 gives none. m_markerPoints stays empty here because SetMarkers is not
      // called.
      for ( int i = 0 ; i < tempListY1.Length ; i++ )
      {
        if ( tempListY1[ i ].Equals( tempListY2[ i ] ) )
        {
          //d.h. Markerliste ist noch zu füllen.
          float pixelX = ( m_xAxis as DateTimeAxisControl ).GetPositionAtValue( tempListX[ i ] ) - m_xAxis.LegendBuffer;
          float pixelY = m_yAxis.GetPositionAtValue( tempListY2[ i ] ) - m_yOffset;
          m_dataPoints.Add( new PointF( pixelX, pixelY ) );
        }
      }
      #endregion
    }

    #endregion Calculation of the Curve

    #endregion Public methods

    #region protected methods

    /// <summary>
    /// Replaces a double-x, DateTime-y curve with the given arrays. Old samples whose x lies beyond
    /// the new last x are kept and appended after the new block. Example: old x 1..10 and new x
    /// 1..6 give 1..6 from the arrays, then the old 7..10. A null valueY2 reuses valueY1.
    /// </summary>
    internal void UpdateCurveData( double[] valueX, DateTime[] valueY1, DateTime[] valueY2, int flag )
    {
      #region Validity of the given parameters
      if ( valueX == null || valueY1 == null )
        return;

      if ( valueY2 == null )
        valueY2 = valueY1;

      if ( valueX.Length == 0 || valueY1.Length == 0 )
        return;

      if ( valueX.Length != valueY1.Length )
      {
        Trace.WriteLine( "UpdateCurveData: Die Anzahl der X- und Y- Werte ist unterschiedlich." );
        return;
      }
      #endregion

      m_flag = flag;

      // Reduced drawing needs one upper value per lower value, so mismatched lengths fall back to
      // normal drawing.
      if ( m_flag > 0 && valueY1.Length != valueY2.Length )
        m_flag = 0;
      m_hasValues = true;

      lock ( m_x_DoubleValues )
        lock ( m_y_DateTimeValues )
          lock ( m_y_DateTimeMaxValues )
          {
            #region wieder etwas in die Listen einskopieren

            // löschen der eventuellen NaNs, deren X-Wert zukünftig von den ersten X-Werden überholt wird.
            // das geschieht dadurch, dasz jeweils die letzten Werden der CurveValues ungeprüft bleiben und daraus nur
            // die Listen der x-Werden ermittelt werden können. Somit werden alle Werte gelöschte.
            int originalList = Math.Min( m_x_DoubleValues.Count - 1, m_y_DateTimeValues.Count - 1 );
            int deleteList = valueX.Length - 1;
            List<double> memoryX = new List<double>();
            List<DateTime> memoryY = new List<DateTime>();

            bool memory = false;
            // Collects the old tail from the end backward while its x exceeds the new last x,
            // inserting at 0 to keep the order.
            while ( originalList > -1 && m_x_DoubleValues[ originalList ] > valueX[ deleteList ] )
            {
              memoryX.Insert( 0, m_x_DoubleValues[ originalList ] );
              memoryY.Insert( 0, m_y_DateTimeValues[ originalList ] );
              originalList--;
              memory = true;
            }


            // The lists are refilled from the arrays, so the locked objects stay in use.
            m_x_DoubleValues.Clear();
            m_x_DoubleValues.AddRange( valueX );
            m_y_DateTimeValues.Clear();
            m_y_DateTimeValues.AddRange( valueY1 );
            m_y_DateTimeMaxValues.Clear();
            m_y_DateTimeMaxValues.AddRange( valueY2 );

            if ( memory )
            {
              m_x_DoubleValues.AddRange( memoryX );
              m_y_DateTimeValues.AddRange( memoryY );
              // The kept samples get the same value for lower and upper.
              m_y_DateTimeMaxValues.AddRange( memoryY );
            }
            #endregion
          }
      CalculateCurve();
    }

    /// <summary>
    /// Same replace-and-keep-tail scheme for DateTime on both axes. The kept tail is appended
    /// unconditionally; an empty tail adds nothing.
    /// </summary>
    internal void UpdateCurveData( DateTime[] valueX, DateTime[] valueY1, DateTime[] valueY2, int flag )
    {
      #region Validity of the given parameters
      if ( valueX == null || valueY1 == null )
        return;

      if ( valueY2 == null )
        valueY2 = valueY1;

      if ( valueX.Length == 0 || valueY1.Length == 0 )
        return;

      if ( valueX.Length != valueY1.Length )
      {
        Trace.WriteLine( "UpdateCurveData: Die Anzahl der X- und Y- Werte ist unterschiedlich." );
        return;
      }
      #endregion

      m_flag = flag;

      if ( m_flag > 0 && valueY1.Length != valueY2.Length )
        m_flag = 0;
      m_hasValues = true;

      lock ( m_x_DateTimeValues )
        lock ( m_y_DateTimeValues )
          lock ( m_y_DateTimeMaxValues )
          {
            #region wieder etwas in die Listen einskopieren

            // löschen der eventuellen NaNs, deren X-Wert zukünftig von den ersten X-Werden überholt wird.
            // das geschieht dadurch, dasz jeweils die letzten Werden der CurveValues ungeprüft bleiben und daraus nur
            // die Listen der x-Werden ermittelt werden können. Somit werden alle Werte gelöschte.
            int originalList = Math.Min( m_x_DateTimeValues.Count - 1, m_y_DateTimeValues.Count - 1 );
            int deleteList = valueX.Length - 1;
            List<DateTime> memoryX = new List<DateTime>();
            List<DateTime> memoryY = new List<DateTime>();
            while ( originalList > -1 && m_x_DateTimeValues[ originalList ] > valueX[ deleteList ] )
            {
              memoryX.Insert( 0, m_x_DateTimeValues[ originalList ] );
              memoryY.Insert( 0, m_y_DateTimeValues[ originalList ] );
              originalList--;
            }

            m_x_DateTimeValues.Clear();
            m_x_DateTimeValues.AddRange( valueX );
            m_y_DateTimeValues.Clear();
            m_y_DateTimeValues.AddRange( valueY1 );
            m_y_DateTimeMaxValues.Clear();
            m_y_DateTimeMaxValues.AddRange( valueY2 );

            m_x_DateTimeValues.AddRange( memoryX );
            m_y_DateTimeValues.AddRange( memoryY );
            m_y_DateTimeMaxValues.AddRange( memoryY );
            #endregion
          }
      CalculateCurve();
    }

    /// <summary>
    /// Same scheme for a DateTime x and double y. It also sets the last point text from the final
    /// new sample.
    /// </summary>
    internal void UpdateCurveData( DateTime[] valueX, double[] valueY1, double[] valueY2, int flag )
    {
      #region Validity of the given parameters
      if ( valueX == null || valueY1 == null )
        return;

      if ( valueY2 == null )
        valueY2 = valueY1;

      if ( valueX.Length == 0 || valueY1.Length == 0 )
        return;

      if ( valueX.Length != valueY1.Length )
      {
        Trace.WriteLine( "UpdateCurveData: Die Anzahl der X- und Y- Werte ist unterschiedlich." );
        return;
      }
      #endregion

      m_flag = flag;

      if ( m_flag > 0 && valueY1.Length != valueY2.Length )
        m_flag = 0;
      m_hasValues = true;

      lock ( m_x_DateTimeValues )
        lock ( m_y_DoubleValues )
          lock ( m_y_DoubleMaxValues )
          {
            #region wieder etwas in die Listen einskopieren

            // löschen der eventuellen NaNs, deren X-Wert zukünftig von den ersten X-Werden überholt wird.
            // das geschieht dadurch, dasz jeweils die letzten Werden der CurveValues ungeprüft bleiben und daraus nur
            // die Listen der x-Werden ermittelt werden können. Somit werden alle Werte gelöschte.
            int originalList = Math.Min( m_x_DateTimeValues.Count - 1, m_y_DoubleValues.Count - 1 );
            int deleteList = valueX.Length - 1;
            List<DateTime> memoryX = new List<DateTime>();
            List<double> memoryY = new List<double>();
            while ( originalList > -1 && m_x_DateTimeValues[ originalList ] > valueX[ deleteList ] )
            {
              memoryX.Insert( 0, m_x_DateTimeValues[ originalList ] );
              memoryY.Insert( 0, m_y_DoubleValues[ originalList ] );
              originalList--;
            }
            m_x_DateTimeValues.Clear();
            m_x_DateTimeValues.AddRange( valueX );
            m_y_DoubleValues.Clear();
            m_y_DoubleValues.AddRange( valueY1 );
            m_y_DoubleMaxValues.Clear();
            m_y_DoubleMaxValues.AddRange( valueY2 );

            m_x_DateTimeValues.AddRange( memoryX );
            m_y_DoubleValues.AddRange( memoryY );
            m_y_DoubleMaxValues.AddRange( memoryY );
            #endregion
          }

      // berechnen eines m_lastPointString für die capacity - Option
      DateTime x = valueX[ valueX.Length - 1 ];
      double y = valueY1[ valueY1.Length - 1 ];

      // Same format as AddDataPoint. Example: 250 ms and y 2.5 end in ",250 : 2.5".
      m_lastPointString = String.Format( "{0:G}", x ) + "," + x.Millisecond.ToString( "0" ) + " : " + String.Format( "{0:0.###}", y );
      CalculateCurve();
    }

    /// <summary>
    /// Update the curve data with new x and y values.
    /// </summary>
    internal void UpdateCurveData( double[] valueX, double[] valueY1, double[] valueY2, int flag )
    {
      #region Validity of the given parameters
      // With both arrays null nothing changes. A null x switches to constant-y mode and a null y
      // to constant-x mode, before any length checks.
      if ( valueX == null && valueY1 == null )
        return;

      if ( valueX == null )
      {
        UpdateConstantYValues( valueY1 );
        return;
      }

      if ( valueY1 == null )
      {
        UpdateConstantXValues( valueX );
        return;
      }

      if ( valueX.Length == 0 || valueY1.Length == 0 )
        return;

      if ( valueX.Length != valueY1.Length )
      {
        Trace.WriteLine( "UpdateCurveData: Die Anzahl der X- und Y- Werte ist unterschiedlich." );
        return;
      }
      #endregion

      m_flag = flag;

      if ( valueY2 == null )
        valueY2 = valueY1;

      if ( m_flag > 0 && valueY1.Length != valueY2.Length )
        m_flag = 0;

      lock ( m_x_DoubleValues )
        lock ( m_y_DoubleValues )
          lock ( m_y_DoubleMaxValues )
          {
            #region wieder etwas in die Listen einskopieren

            // löschen der eventuellen NaNs, deren X-Wert zukünftig von den ersten X-Werden überholt wird.
            // das geschieht dadurch, dasz jeweils die letzten Werden der CurveValues ungeprüft bleiben und daraus nur
            // die Listen der x-Werden ermittelt werden können. Somit werden alle Werte gelöschte.
            List<double> memoryX = new List<double>();
            List<double> memoryY = new List<double>();
            bool memory = false;
            // The tail search needs at least one old sample.
            if ( m_x_DoubleValues.Count > 0 )
            {
              int originalList = m_x_DoubleValues.Count - 1;
              int deleteList = valueX.Length - 1;
              while ( originalList > -1 && m_x_DoubleValues[ originalList ] > valueX[ deleteList ] )
              {
                memoryX.Insert( 0, m_x_DoubleValues[ originalList ] );
                memoryY.Insert( 0, m_y_DoubleValues[ originalList ] );
                originalList--;
                memory = true;
              }
            }
            m_x_DoubleValues.Clear();
            m_x_DoubleValues.AddRange( valueX );
            m_y_DoubleValues.Clear();
            m_y_DoubleValues.AddRange( valueY1 );
            m_y_DoubleMaxValues.Clear();
            m_y_DoubleMaxValues.AddRange( valueY2 );

            if ( memory )
            {
              m_x_DoubleValues.AddRange( memoryX );
              m_y_DoubleValues.AddRange( memoryY );
              m_y_DoubleMaxValues.AddRange( memoryY );
            }
            #endregion
          }
      // Unlike the other overloads, m_hasValues is set only after the lists are refilled.
      m_hasValues = true;
      CalculateCurve();
    }
    #endregion

    /// <summary>
    /// Update the curve data with new x values.
    /// </summary>
    protected void UpdateConstantXValues( double[] ValueX )
    {
      // Replaces only the double x list and forces normal drawing with the constant-x flag on.
      lock ( m_x_DoubleValues )
      {
        m_x_DoubleValues.Clear();
        m_x_DoubleValues.AddRange( ValueX );
      }
      m_flag = 0;
      m_hasValues = true;
      m_isConstantXValue = true;
      CalculateCurve();
    }

    /// <summary>
    /// Sets the markers to their correct value.
    /// </summary>
    protected void SetMarkers()
    {
      // Markers are cleared first, so an empty data point list leaves none.
      m_markerPoints.Clear();
      if ( m_dataPoints.Count == 0 )
        return;

      MarkerStyle a = m_markersVisible;
      switch ( a )
      {
        case MarkerStyle.All:
          m_markerPoints.AddRange( m_dataPoints );
          break;

        // Example: X values -5, 3, 8, 12 skip to 3, and since index 2 is below Count-1 the marker
        // moves on once more to 8. With X values 2, 5, 9 the marker ends at 5.
        case MarkerStyle.First:
          m_markerPoints.Add( m_dataPoints[ 0 ] );

          int temp = 1;
          while ( m_markerPoints[ 0 ].X < 0 && temp < m_dataPoints.Count )
            m_markerPoints[ 0 ] = m_dataPoints[ temp++ ];

          if ( temp < m_dataPoints.Count - 1 )
            m_markerPoints[ 0 ] = m_dataPoints[ temp++ ];
          break;

        case MarkerStyle.Last:
          m_markerPoints.Add( m_dataPoints[ m_dataPoints.Count - 1 ] );
          break;
      }
    }

    /// <summary>
    /// Replaces all markers with this one point.
    /// </summary>
    protected void SetMarkers( PointF marker )
    {
      m_markerPoints.Clear();
      m_markerPoints.Add( marker );
    }

    /// <summary>
    /// Update the curve data with new y values.
    /// </summary>
    protected void UpdateConstantYValues( double[] ValueY )
    {
      // Replaces only the double y list and forces normal drawing with the constant-y flag on.
      lock ( m_y_DoubleValues )
      {
        m_y_DoubleValues.Clear();
        m_y_DoubleValues.AddRange( ValueY );
      }
      m_flag = 0;
      m_hasValues = true;
      m_isConstantYValue = true;
      CalculateCurve();
    }

    #region TrimLine
    /// <summary>
    /// Slides both ends along the line through p1 and p2 to x = min and x = max, extrapolating
    /// where needed. If p2 is less than one pixel right of p1, both points stay unchanged and the
    /// result is false. Example: (0,0) and (10,20) trimmed to 5..15 give (5,10) and (15,30).
    /// </summary>
    protected bool TrimLine( ref PointF p1, ref PointF p2, float min, float max )
    {
      // if line is vertical don't do anything
      float deltaX = p2.X - p1.X;
      if ( deltaX < 1 )
        return false;

      // calculate the slope of the line
      float m = ( p2.Y - p1.Y ) / deltaX;

      // calulate the distances of the line ends
      float dx1 = min - p1.X;
      float dx2 = max - p1.X;

      // update the y-coordinates of the points
      float y1 = m * dx1 + p1.Y;
      float y2 = m * dx2 + p1.Y;

      // update the points for both ends of the line
      p1 = new PointF( min, y1 );
      p2 = new PointF( max, y2 );
      return true;
    }
    #endregion TrimLine

    /// <summary>
    /// Returns the values of the curves at the i index;
    /// the type depends on the xaxis
    /// </summary>
    /// <param name="i">position index.</param>
    /// <returns>a distinct object or 'null', if the index is invalid</returns>
    public object GetXValue( int i )
    {
      // Returns a boxed value, or null when i is past the end. A null XAxisType reads the DateTime
      // list here, while Count reads the double list in that case.
      if ( XAxisType == typeof( Double ) )
      {
        if ( m_x_DoubleValues.Count > i )
          return m_x_DoubleValues[ i ];
      }
      else
      {
        if ( m_x_DateTimeValues.Count > i )
          return m_x_DateTimeValues[ i ];
      }
      return null;
    }

    /// <summary>
    /// Returns the values of the curves at the i index;
    /// the type depends on the xaxis
    /// </summary>
    /// <param name="i">position index.</param>
    /// <returns>a distinct object or 'null', if the index is invalid</returns>
    public object GetYValue( int i )
    {
      // A y axis type other than double, including bool or null, reads the DateTime list.
      if ( YAxisType == typeof( Double ) )
      {
        if ( m_y_DoubleValues.Count > i )
          return m_y_DoubleValues[ i ];
      }
      else
      {
        if ( m_y_DateTimeValues.Count > i )
          return m_y_DateTimeValues[ i ];
      }
      return null;
    }

    internal List<double> GetXDoubleValues()
    {
      // Returns the live list, not a copy, so a caller's changes show up at the next
      // CalculateCurve.
      return m_x_DoubleValues;
    }

    internal List<DateTime> GetXDateTimeValues()
    {
      return m_x_DateTimeValues;
    }

    internal List<double> GetYDoubleValues()
    {
      return m_y_DoubleValues;
    }

    #region Print
    /// <summary>
    /// Prints the curve with a specified System.Drawing.Graphics
    /// </summary>
    /// <param name="g">System.Drawing.Graphics on which the curve will be printed.</param>
    internal void Print( Graphics g )
    {
      // Nothing is drawn while the item is hidden.
      if ( !m_isVisibel )
        return;
      // With m_flag 0, LineVisible decides whether the outline is drawn. Any other flag draws dots
      // and outline regardless. Markers are drawn in every visible case.
      if ( m_flag == 0 && m_dataPoints != null )
      {
        PrintDataPoints( g );
        if ( m_lineVisible )
          PrintCurveOutline( g );

      }
      else if ( m_flag != 0 )
      {
        PrintDataPoints( g );
        PrintCurveOutline( g );
      }

      PrintMarker( g );
    }

    private void PrintMarker( Graphics g )
    {
      try
      {
        // If the list changes during the loop, enumeration throws InvalidOperationException, which
        // is only traced.
        lock ( m_markerPoints )
          foreach ( PointF p in m_markerPoints )
          {
            GraphicsPath gPath = MarkerBase.GetPointPath( p );
            if ( gPath != null )
            {
              g.FillPath( MarkerBrush, gPath );
              g.DrawPath( Pens.Black, gPath );
            }
          }
      }
      catch ( System.InvalidOperationException e )
      {
        Trace.WriteLine( "schon wieder" + e.Message );
      }
    }

    /// <summary>
    /// Draws dots from snapshots of m_dataPoints and m_newDataPoints. KeyPoint items get X crosses
    /// spanning 6 pixels (10 when emphasized); other items get circles 4 pixels wide (6 when
    /// emphasized). Points with NaN Y are skipped.
    /// </summary>
    private void PrintDataPoints( Graphics g )
    {
      List<PointF> tempData = new List<PointF>();

      lock ( m_dataPoints )
        tempData.AddRange( m_dataPoints );

      List<PointF> tempNewData = new List<PointF>();
      lock ( m_newDataPoints )
        tempNewData.AddRange( m_newDataPoints );

      try
      {
        #region pixelY of the markers itself

        // KeyPoint crosses use m_linePen, so their color and width follow the line.
        if ( ValueItemType == ValueItemType.KeyPoint )
        {
          int pixelY;
          if ( m_emphasis )
            pixelY = 5;
          else
            pixelY = 3;

          foreach ( PointF p in tempData )
            if ( !float.IsNaN( p.Y ) )
            {
              g.DrawLine( m_linePen, new PointF( p.X - pixelY, p.Y - pixelY ), new PointF( p.X + pixelY, p.Y + pixelY ) );
              g.DrawLine( m_linePen, new PointF( p.X - pixelY, p.Y + pixelY ), new PointF( p.X + pixelY, p.Y - pixelY ) );
            }

          foreach ( PointF p in tempNewData )
            if ( !float.IsNaN( p.Y ) )
            {
              g.DrawLine( m_linePen, new PointF( p.X - pixelY, p.Y - pixelY ), new PointF( p.X + pixelY, p.Y + pixelY ) );
              g.DrawLine( m_linePen, new PointF( p.X - pixelY, p.Y + pixelY ), new PointF( p.X + pixelY, p.Y - pixelY ) );
            }

        }
        else
        {
          int pixelY;

          if ( m_emphasis )
            pixelY = 3;
          else
            pixelY = 2;
          foreach ( PointF p in tempData )
          {
            // we need to test for double.NaN because of the drawing methods
            // they dont know what to do if we add double.NaNs to the path zB.
            if ( !float.IsNaN( p.Y ) )
              g.FillEllipse( MarkerBase.Brush, p.X - pixelY, p.Y - pixelY, 2 * pixelY, 2 * pixelY );
          }
          foreach ( PointF p in tempNewData )
          {
            if ( !float.IsNaN( p.Y ) )
              g.FillEllipse( MarkerBase.Brush, p.X - pixelY, p.Y - pixelY, 2 * pixelY, 2 * pixelY );
          }
        }
        #endregion
      }
      catch ( ArgumentException e )
      {
        Trace.WriteLine( e.Message );
      }
    }

    private void PrintCurveOutline( Graphics g )
    {
      if ( m_linePen == null )
        return;

      CurveGraphicsPath[] tempCurve;

      // make a separate copy of the curve so we can release it quickly
      lock ( m_curveOutline )
      {
        // Drawing works on a copy so the outline lock is held only for CopyTo.
        tempCurve = new CurveGraphicsPath[ m_curveOutline.Count ];
        m_curveOutline.CopyTo( tempCurve );
      }

      foreach ( CurveGraphicsPath path in tempCurve )
      {
        if ( path.LineType == CurveGraphicsPath.LineGraphicsPathType.Line )
          g.DrawLines( m_linePen, path.Path );
        else if ( path.LineType == CurveGraphicsPath.LineGraphicsPathType.NaN )
          g.DrawLines( m_nanPen, path.Path );
        else if ( path.LineType == CurveGraphicsPath.LineGraphicsPathType.Area )
        {
          // Area paths are stroked first and then filled with the translucent brush.
          g.DrawLines( m_linePen, path.Path );
          g.FillPolygon( m_areaBrush, path.Path );
        }
      }
    }
    #endregion Print

    #region Update y extrema
    /// <summary>
    /// Find minimum of underlying list and returns it
    /// </summary>
    /// <returns>minimum</returns>
    internal double FindYMin()
    {
      // Searches whichever y list is non-empty; DateTime values are compared and returned as
      // Ticks. With both lists non-empty the result is 0. A leading NaN is replaced by the next
      // value and later NaNs fail every comparison. Example: NaN, 4, 2 gives 2.
      if ( m_y_DoubleValues.Count == 0 && m_y_DateTimeValues.Count == 0 )
        return double.PositiveInfinity;

      double min = 0;
      if ( m_y_DoubleValues.Count == 0 && m_y_DateTimeValues.Count != 0 )
      {
        DateTime dtMin = m_y_DateTimeValues[ 0 ];
        m_y_DateTimeValues.ForEach( delegate( DateTime dt )
        {
          if ( dt < dtMin )
            dtMin = dt;
        } );

        min = dtMin.Ticks;
      }

      if ( m_y_DoubleValues.Count != 0 && m_y_DateTimeValues.Count == 0 )
      {
        min = m_y_DoubleValues[ 0 ];
        m_y_DoubleValues.ForEach( delegate( double d )
        {
          if ( double.IsNaN( min ) )
            min = d;
          if ( d < min )
            min = d;
        } );
      }
      return min;
    }

    /// <summary>
    /// Find maximum of underlying list and returns it
    /// </summary>
    /// <returns>maximum</returns>
    internal double FindYMax()
    {
      // Searches the max lists, the upper edge of the band, in the same way as FindYMin. Example:
      // 3, NaN, 7 gives 7.
      if ( m_y_DoubleMaxValues.Count == 0 && m_y_DateTimeMaxValues.Count == 0 )
        return double.NegativeInfinity;

      double max = 0;
      if ( m_y_DoubleMaxValues.Count == 0 && m_y_DateTimeMaxValues.Count != 0 )
      {
        DateTime dtMax = m_y_DateTimeMaxValues[ 0 ];
        m_y_DateTimeMaxValues.ForEach( delegate( DateTime dt )
        {
          if ( dt > dtMax )
            dtMax = dt;
        } );

        max = dtMax.Ticks;
      }

      if ( m_y_DoubleMaxValues.Count != 0 && m_y_DateTimeMaxValues.Count == 0 )
      {
        max = m_y_DoubleMaxValues[ 0 ];
        m_y_DoubleMaxValues.ForEach( delegate( double d )
        {
          if ( double.IsNaN( max ) )
            max = d;
          if ( d > max )
            max = d;
        } );
      }
      return max;
    }

    /// <summary>
    /// Smallest pixel Y over all outline paths; empty paths report +infinity and drop out.
    /// </summary>
    internal double FindYPixelMin()
    {
      if ( m_curveOutline.Count == 0 )
        return double.PositiveInfinity;
      double minimum = m_curveOutline[ 0 ].FindMinimum();
      for ( int i = 1; i < m_curveOutline.Count; i++ )
      {
        double temp = m_curveOutline[ i ].FindMinimum();
        if ( temp < minimum )
          minimum = temp;
      }
      return minimum;
    }

    /// <summary>
    /// Largest pixel Y over all outline paths; an empty outline gives negative infinity.
    /// </summary>
    internal double FindYPixelMax()
    {
      if ( m_curveOutline.Count == 0 )
        return double.NegativeInfinity;
      double maximum = m_curveOutline[ 0 ].FindMaximum();
      for ( int i = 1; i < m_curveOutline.Count; i++ )
      {
        double temp = m_curveOutline[ i ].FindMaximum();
        if ( temp > maximum )
          maximum = temp;
      }
      return maximum;
    }
    #endregion

    #region Update x extrema
    /// <summary>
    /// Same list choice and NaN handling as FindYMax, over the x lists. With both lists non-empty
    /// the result is 0.
    /// </summary>
    internal double FindXMax()
    {
      if ( m_x_DoubleValues.Count == 0 && m_x_DateTimeValues.Count == 0 )
        return double.NegativeInfinity;

      double max = 0;

      if ( m_x_DoubleValues.Count == 0 && m_x_DateTimeValues.Count != 0 )
      {
        DateTime maxDT = m_x_DateTimeValues[ 0 ];
        m_x_DateTimeValues.ForEach( delegate( DateTime dt )
        {
          if ( dt > maxDT )
            maxDT = dt;
        } );

        max = maxDT.Ticks;
      }

      if ( m_x_DoubleValues.Count != 0 && m_x_DateTimeValues.Count == 0 )
      {
        max = m_x_DoubleValues[ 0 ];
        m_x_DoubleValues.ForEach( delegate( double d )
        {
          if ( double.IsNaN( max ) )
            max = d;
          if ( d > max )
            max = d;
        } );
      }

      return max;
    }

    /// <summary>
    /// With both x lists non-empty this returns +infinity, while FindXMax returns 0 in that case.
    /// </summary>
    internal double FindXMin()
    {
      if ( m_x_DoubleValues.Count == 0 && m_x_DateTimeValues.Count == 0 )
        return double.PositiveInfinity;
      if ( m_x_DoubleValues.Count != 0 && m_x_DateTimeValues.Count != 0 )
        return double.PositiveInfinity;

      double min = 0;
      if ( m_x_DoubleValues.Count == 0 && m_x_DateTimeValues.Count != 0 )
      {
        DateTime minDT = m_x_DateTimeValues[ 0 ];
        m_x_DateTimeValues.ForEach( delegate( DateTime dt )
        {
          if ( dt < minDT )
            minDT = dt;
        } );

        min = minDT.Ticks;
      }

      if ( m_x_DoubleValues.Count != 0 && m_x_DateTimeValues.Count == 0 )
      {
        min = m_x_DoubleValues[ 0 ];
        m_x_DoubleValues.ForEach( delegate( double d )
        {
          if ( double.IsNaN( min ) )
            min = d;
          if ( d < min )
            min = d;
        } );
      }
      return min;
    }
    #endregion

    #region IDeserializationCallback

    /// <summary>
    /// Rebuilds every non-serialized object: pens, brushes, the marker, and empty point lists. The
    /// marker is recreated with the default style, and the axes stay null until SetXAxis and
    /// SetYAxis are called.
    /// </summary>
    public new void OnDeserialization( object sender )
    {
      InitDrawingTools();
      MarkerBase = new PointBase( m_color );
      m_curveOutline = new List<CurveGraphicsPath>();
      m_dataPoints = new List<PointF>();
      m_markerPoints = new List<PointF>();
      m_newDataPoints = new List<PointF>();

    }

    #endregion

    #region Enums

    /// <summary>
    /// Enum for the different types of curves.
    /// </summary>
    internal enum CurveDiagramItemType
    {
      /// <summary>
      /// Names the four x/y pairings that the CurveValueAt_ methods cover; the code in this class
      /// chooses by XAxisType and YAxisType.
      /// </summary>
      DataData,
      DataTime,
      TimeData,
      TimeTime
    }
    #endregion

  }
}
