/*
 * Declares the enumerations shared by the diagram control: axis kinds, value and curve categories,
 * chart kinds, marker and point styles, scale modes, access handling, size extensions, positions
 * and drag modes.
 */
namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    internal enum AxisType
    {
        Data,
        Time,
        Digital
    }

    public enum ValueItemType
    {
        Data,
        LowLowLimit,
        LowLimit,
        HighLimit,
        HighHighLimit,
        Transparent,
        KeyPoint
    }

    public enum ChartType
    {
        Strip,
        Scope,
        Sweep,
        Static
    }

    public enum MarkerStyle
    {
        None,
        First,
        Last,
        All
    }

    public enum PointStyle
    {
        None,
        Circle,
        Triangle,
        Quatrat,
        XSymbol,
        Plus,
        VerticalLine,
        HorizontalLine,
        /// <summary>
        /// LastType is the final member, so its integer value (8) equals the number of styles
        /// declared before it.
        /// </summary>
        LastType
    }

    public enum CurveType
    {
        Data,
        Limit,
        Transparent,
        KeyPoints
    }

    public enum Mode
    {
        Linear = 0,
        Logarithmic = 1,
    }

    public enum Handling
    {
        Read = 0,
        Write = 1,
        ReadWrite = 2
    }

    public enum Extension
    {
        /// <summary>
        /// The values are explicit and not contiguous, so casting a member to int gives the listed
        /// number (for example, Medium gives 8), not its position in the list.
        /// </summary>
        None = 0,
        ExtremeSmall = 2,
        VerySmall = 4,
        Small = 5,
        Medium = 8,
        Large = 12,
        VeryLarge = 20,
        ExtremeLarge = 30,
    }

    public enum Positioning
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3
    }

    internal enum CurveAreaDragMode
    {
        /// <summary>
        /// Empty is 0, so an uninitialized field of this type starts as Empty.
        /// </summary>
        Empty = 0,
        RulerDragging = 1,
        PointsDragging = 2,
        ZoomboxDragging = 3,
        SelectionboxDragging = 4
    }
}
