using System;
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// Implementation for global variables of CFC editor.
  /// </summary>
  public class CfcGlobals : CommonGlobals
  {
    // Raster values
    static int m_RasterX = 10;
    /// <summary>
    /// Grid cells default to 10 by 14 pixels. Every conversion in Raster reads these values at call
    /// time, so geometry converted before SetRaster no longer matches geometry converted after it.
    /// </summary>
    static int m_RasterY = 14;
    /// <summary>
    /// Returned by GetRoutingSuppressTime until SetRoutingSuppressTime replaces it; the setter
    /// stores any value as given.
    /// </summary>
    static int m_RoutingSuppressTime = 100;

    /// <summary>
    /// Each permission is one bit, tested by one of the CanModify methods. All is -1, so every bit
    /// is set and every check passes, including any flag added later; None clears them all.
    /// </summary>
    [Flags]
    enum ModifyFlags
    {
      Rows = 1,
      Columns = 2,
      PageSize = 4,
      MarginSize = 8,
      MarginMode = 16,
      MarginComment = 32,

      None = 0,
      All = -1,
    }

    /// <summary>
    /// Returned by GetMaxNumberOfPages; SetMaxPages replaces it without a range check.
    /// </summary>
    static int m_MaxNumberOfPages = 20;
    /// <summary>
    /// Until SetModification runs, every layout change is permitted.
    /// </summary>
    static ModifyFlags m_ModifyFlags = ModifyFlags.All;

    /// <summary>
    /// Neither of these follows SetRaster; both keep their values when the grid size changes.
    /// </summary>
    internal static Size ConnectorObjectPickerSize { get; set; } = new Size(100, 14);
    /// <summary>
    /// Stored negated relative to what SetAutoplaceInflate receives, so this default equals the
    /// result of SetAutoplaceInflate(new Point(4, 2)).
    /// </summary>
    internal static Point AutoplaceInflate { get; set; } = new Point(-4, -2);

    /// <summary> Get the bool state for basic modification: Rows </summary>
    public static bool CanModifyRows()
    {
      return (m_ModifyFlags & ModifyFlags.Rows) != 0;
    }

    /// <summary> Get the bool state for basic modification: Columns </summary>
    public static bool CanModifyColumns()
    {
      return (m_ModifyFlags & ModifyFlags.Columns) != 0;
    }

    /// <summary> Get the bool state for basic modification: PageSize </summary>
    public static bool CanModifyPageSize()
    {
      return (m_ModifyFlags & ModifyFlags.PageSize) != 0;
    }

    /// <summary> Get the bool state for basic modification: left Margin Size</summary>
    public static bool CanModifyMarginSizeLeft()
    {
      // Left and right margin size share the MarginSize bit, so they are always permitted or
      // refused together.
      return (m_ModifyFlags & ModifyFlags.MarginSize) != 0;
    }

    /// <summary> Get the bool state for basic modification: right Margin Size</summary>
    public static bool CanModifyMarginSizeRight()
    {
      // Same bit as the left margin check.
      return (m_ModifyFlags & ModifyFlags.MarginSize) != 0;
    }

    /// <summary> Get the bool state for basic modification: Margin Mode </summary>
    public static bool CanModifyMarginMode()
    {
      return (m_ModifyFlags & ModifyFlags.MarginMode) != 0;
    }

    /// <summary> Get the bool state for basic modification: 2 line Margin Comment </summary>
    public static bool CanModifyTwoLineMargin()
    {
      // Tests the MarginComment bit, which is set by the marginComment argument of
      // SetModification.
      return (m_ModifyFlags & ModifyFlags.MarginComment) != 0;
    }

    /// <summary> Get the maximum number of pages </summary>
    public static int GetMaxNumberOfPages()
    {
      return m_MaxNumberOfPages;
    }

    /// <summary> Margin overflow definition </summary>
    public struct MarginOverflowEntry
    {
      /// <summary> Margin overflow text for arrow </summary>
      public string ConnectorText { get; set; }
      /// <summary> Margin overflow text </summary>
      public string MarginText1 { get; set; }
      /// <summary> Margin overflow text </summary>
      public string MarginText2 { get; set; }
    }

    /// <summary> Definition of the vertical connectors </summary>
    public enum Position
    {
      Top = 0,
      Bottom = 1,
      Left = 2,
      Right = 3
    };

    /// <summary> Definition of the horizontal connector position </summary>
    public enum ConnectionPosition
    {
      /// <summary>
      /// None is 0, so a field of this type that was never assigned reads as None.
      /// </summary>
      None = 0,
      Right = 1,
      Left = 2
    }

    /// <summary> Definition of the position and side of a dragged connection </summary>
    public enum DragConnectionPosition
    {
      /// <summary>
      /// None is implicitly 0 and is therefore the default value; inserting a member before it
      /// would shift the numbers of all later members.
      /// </summary>
      None,
      Right,
      Left,
      RightMargin,
      LeftMargin,
    }

    /// <summary> Definition of the margin positions </summary>
    public enum MarginPosition
    {
      /// <summary> Margin line is still undefined </summary>
      Undef = 0,
      /// <summary> Lower possible margin mark </summary>
      Left = 1,
      /// <summary> Higher possible margin mark </summary>
      Right = 2
    }

    /// <summary> Definition of the margin modes </summary>
    public enum MarginMode
    {
      /// <summary>
      /// WithMargins is 0, so it is the value of a MarginMode field that was never assigned.
      /// </summary>
      WithMargins = 0,
      FloatingMargins = 1,
      WithoutMargins = 2
    }

    #region global display properties

    /// <summary> Show run sequence </summary>
    public const string DisplayOptionShowRunSequence = "ShowRunSequence";
    /// <summary> Show datatype of block paras </summary>
    public const string DisplayOptionShowDataTypes = "ShowDataTypes";
    /// <summary> Show unit </summary>
    public const string DisplayOptionShowUnits = "ShowUnits";
    /// <summary> Show tasks </summary>
    public const string DisplayOptionShowTasks = "ShowTasks";
    /// <summary> Show parameter comments </summary>
    public const string DisplayOptionShowParameterComments = "ShowParameterComments";
    /// <summary> Show task names </summary>
    public const string DisplayOptionShowTaskNames = "ShowTaskNames";

    #endregion global display properties

    #region localized strings

    /// <summary> Tooltip for invalid connection </summary>
    public const string ResourceTooltipInvalidConnection = "TooltipInvalidConnection";
    /// <summary> Cascaded Tooltip for invalid connection </summary>
    public const string ResourceCascadedTipInvalidConnection = "CascadedTipInvalidConnection";
    /// <summary> Tooltip for sfc contacts </summary>
    public const string ResourceTooltipSfcContacts = "TooltipSfcContacts";

    #endregion localized string

    #region Definition of fix values

    /// <summary> Height of block line in raster </summary>
    public const int CFC_BLOCK_SELLINE = 2;
    /// <summary> Height of param row in raster </summary>
    public const int CFC_PARAM_SELLINE = 2;
    /// <summary> Position accuracy for mouse on the margin drag bar </summary>
    internal const int MarginDragSizeWidth = 5;
    /// <summary> Width of drag bar painting </summary>
    internal const int MarginDragbarSize = 2;
    /// <summary> Minimum width of the Edit Box </summary>
    internal const int MinEditBoxWidth = 80;
    /// <summary> Font size of the page number </summary>
    internal const int PageNumberFontSize = 80;
    /// <summary> Font size of the page number in the BirdEye</summary>
    internal const int PageNumberBirdEyeFontSize = 200;
    /// <summary> Length of connection in rasters when the connection end point may be moved </summary>
    internal const int ActiveConnectionLength = 60;
    /// <summary> Height of the arrow on the end point of an offpage connection </summary>
    internal const int ActiveConnectionArrow = 5;

    #endregion Definition of fix values

    #region Definition of basic drawing colors

    /// <summary>
    /// Static initializers run from top to bottom. A colour built from another field must therefore
    /// stay below that field; moving it above would make it read Color.Empty.
    /// </summary>
    static Color SelectionLasso = Color.Blue;
    static Color CreateLasso = Color.Gray;
    static Color PageLine = Color.Black;
    static Color RasterLine = Color.LightGray;
    /// <summary>
    /// Alpha 127 of 255 makes the highlight about half transparent.
    /// </summary>
    static Color DataFlowHighlightBoth = Color.FromArgb(127, 0, 255, 255);
    /// <summary>
    /// Color is a struct, so Left and Right copy the value once. SetDataflowHighlightColor replaces
    /// only these two, and DataFlowBothColor always keeps the value above.
    /// </summary>
    static Color DataFlowHighlightLeft = DataFlowHighlightBoth;
    static Color DataFlowHighlightRight = DataFlowHighlightBoth;
    static Color MarginEntry = Color.FromArgb(223, 224, 232);
    /// <summary>
    /// Same RGB as MarginEntry at alpha 50 of 255, about 20 percent opaque. SetMarginColors sets it
    /// independently, so it does not follow a new entry colour.
    /// </summary>
    static Color MarginEmpty = Color.FromArgb(50, MarginEntry);
    static Color MarginOverflow = Color.FromArgb(223, 224, 232);
    static Color MarginOverflowEmpty = Color.FromArgb(50, MarginOverflow);
    static Color FullMarginBack = Color.FromArgb(123, 124, 132);
    static Color PartialMarginBack = Color.Transparent;
    static Color SelectedMargin = Color.Blue;
    static Color MarginSliderTrack = Color.Gray;
    static Color MarginSliderFix = Color.Gray;
    /// <summary>
    /// Copied from the default margin entry colour. A later SetMarginColors call leaves blocks
    /// unchanged; only SetBlockColors changes this value.
    /// </summary>
    static Color Block = MarginEntry;
    static Color BlockHeader = Color.FromArgb(202, 204, 217);
    static Color ControlBack = Color.FromArgb(223, 224, 232);
    /// <summary>
    /// A copy of the default block colour, not a link to it; SetBlockColors sets the text block
    /// background separately.
    /// </summary>
    static Color TextBlockBk = Block;
    static Color RunSequence = Color.Green;
    /// <summary>
    /// LightGreen at alpha 224, mostly opaque.
    /// </summary>
    static Color RunSequenceAct = Color.FromArgb(224, Color.LightGreen);
    static Color StandardParaValue = Color.DarkBlue;
    static Color TypeParaValue = Color.FromArgb(176, 176, 176);
    static Color OnlineParaValue = Color.Black;
    static Color OnlineBackParaValue = Color.Orange;
    static Color OnlineBackErrorParaValue = Color.Red;
    static Color OnlineBackWarningParaValue = Color.Yellow;
    static Color DataTypeText = Color.Blue;
    static Color ParaSeparator = Color.White;
    /// <summary>
    /// SetSelectionColors also assigns Hover, which is declared outside this class and is read by
    /// ConnectionConnectorHoverColor.
    /// </summary>
    static Color Selection = Color.Blue;
    static Color SelectedText = Color.White;
    static Color SelectionFrame = Color.Blue;
    static Color LightHover = Color.LightBlue;
    static Color HoverLine = Color.LightBlue;
    /// <summary>
    /// Also the base of MarginDragOverColor, which reapplies alpha 128 on every read. A new drag
    /// colour from SetDragColors therefore carries over to the margin highlight at half
    /// transparency.
    /// </summary>
    static Color Draging = Color.LightGray;
    static Color DragConnection = Color.Blue;
    static Color ResizeRect = Color.Gray;
    static Color ResizeBack = Color.White;
    /// <summary>
    /// Shared by ConnectionNormalColor and ConnectionLinkColor. The deleted, selected and both
    /// online colours likewise each serve a connection and its host-page line, so one
    /// SetConnectionColors call changes both.
    /// </summary>
    static Color ConnectionNormal = Color.Black;
    static Color ConnectionDeleted = Color.Gray;
    static Color ConnectionSelected = Color.Blue;
    static Color ConnectionOnlineTrue = Color.FromArgb(0, 255, 0);
    static Color ConnectionOnlineFalse = Color.Blue;
    static Color ConnectEnable = Color.LawnGreen;
    static Color ConnectEnableGlobal = Color.YellowGreen;
    /// <summary>
    /// Read by both MarginConnectorBkColor and ConnectionConnectorColor. ConnectionMarginOverBk and
    /// ConnectionSelectedBk are each shared in the same way between a margin property and a
    /// connector property.
    /// </summary>
    static Color ConnectionConnectorBk = Color.LightYellow;
    static Color ConnectionMarginOverBk = Color.PaleGoldenrod;
    static Color ConnectionSelectedBk = Color.Blue;
    /// <summary>
    /// Fallback of GetConnectionLineColor. None of the setters here changes it; only a per-layout
    /// map can override it.
    /// </summary>
    static Color ConnectionLine = Color.Black;
    static Color CutConnectionLine = Color.Orange;
    static Color EditorBackground = Color.White;
    static Color NavigateMargin = Color.Goldenrod;
    static Color AutoplaceFrame = Color.Aquamarine;

    /// <summary>
    /// LightGray at alpha 50, mostly transparent.
    /// </summary>
    static Color PageNumber = Color.FromArgb(50, Color.LightGray);
    static Color InvisibleParas = Color.Green;
    /// <summary>
    /// The forcing colours come in a translucent (alpha 128) and an opaque variant of the same hue.
    /// None of the setters here changes them, nor ActiveConnector, Overlap, InvisibleParas,
    /// CutConnectionLine, RasterLine or PageLine.
    /// </summary>
    static Color ForcingEnabled = Color.FromArgb(128, Color.DarkKhaki);
    static Color ForcingActive = Color.FromArgb(128, Color.Cyan);
    static Color ForcingEnabledBack = Color.DarkKhaki;
    static Color ForcingActiveBack = Color.Cyan;
    static Color ActiveConnector = Color.HotPink;

    /// <summary>
    /// Light red at alpha 128.
    /// </summary>
    static Color Overlap = Color.FromArgb(128, 255, 128, 128);

    #region External properties

    /// <summary> Block color </summary>
    public static Color BlockColor { get { return Block; } }

    /// <summary> Block header color </summary>
    public static Color BlockHeaderColor { get { return BlockHeader; } }

    /// <summary> Color for standard parameter values </summary>
    public static Color StandardParaValueColor { get { return StandardParaValue; } }

    /// <summary> Color for type parameter values </summary>
    public static Color TypeParaValueColor { get { return TypeParaValue; } }

    /// <summary> Color for parameter values in online mode </summary>
    public static Color OnlineParaValueColor { get { return OnlineParaValue; } }

    /// <summary> Back color for parameter values in online mode </summary>
    public static Color OnlineBackParaValueColor { get { return OnlineBackParaValue; } }

    /// <summary> Back color for erroneous parameter values in online mode </summary>
    public static Color OnlineBackErrorParaValueColor { get { return OnlineBackErrorParaValue; } }

    /// <summary> Back color for parameter values with warning in online mode </summary>
    public static Color OnlineBackWarningParaValueColor { get { return OnlineBackWarningParaValue; } }

    /// <summary> Selection Lasso visualization </summary>
    public static Color SelectionLassoColor { get { return SelectionLasso; } }

    /// <summary> Creation Lasso visualization </summary>
    public static Color CreateLassoColor { get { return CreateLasso; } }

    /// <summary> Page line color </summary>
    public static Color PageLineColor { get { return PageLine; } }

    /// <summary> Raster line color </summary>
    internal static Color RasterLineColor { get { return RasterLine; } }

    /// <summary> Left highlight color for upper dataflow highlights </summary>
    public static Color DataFlowLeftColor { get { return DataFlowHighlightLeft; } }

    /// <summary> Right highlight color for upper dataflow highlights </summary>
    public static Color DataFlowRightColor { get { return DataFlowHighlightRight; } }

    /// <summary> Bidirectional highlight color for upper dataflow highlights </summary>
    public static Color DataFlowBothColor { get { return DataFlowHighlightBoth; } }

    /// <summary> Color to draw the margin entry text </summary>
    public static Color MarginTextColor { get { return MarginEntry; } }

    /// <summary> Connector color for connection ends on the margin </summary>
    public static Color MarginConnectorBkColor { get { return ConnectionConnectorBk; } }

    /// <summary> Connector text color for connection ends on the margin </summary>
    public static Color MarginConnectorColor { get { return MarginEntry; } }

    /// <summary> Margin entry text color for overflow text </summary>
    public static Color OverflowMarginTextColor { get { return MarginOverflow; } }

    /// <summary> Overflow margin connector background color </summary>
    public static Color OverflowMarginConnectorBkColor { get { return ConnectionMarginOverBk; } }

    /// <summary> Overflow margin connector text color </summary>
    public static Color OverflowMarginConnectorColor { get { return MarginOverflow; } }

    /// <summary> Color to draw the selected margin entry text </summary>
    public static Color SelMarginTextColor { get { return SelectedMargin; } }

    /// <summary> Connector color for margin entries of selected connections</summary>
    public static Color SelMarginConnectorColor { get { return ConnectionSelectedBk; } }

    /// <summary> Color to draw the margin lines</summary>
    public static Color MarginSliderColor { get { return MarginSliderFix; } }

    /// <summary> Stroke for the margin lines </summary>
    public static int MarginSliderStroke { get { return 2; } }

    /// <summary> Color to draw the margin track slider </summary>
    public static Color MarginTrackSliderColor { get { return MarginSliderTrack; } }

    /// <summary> Empty text rect back color </summary>
    public static Color MarginEmptyColor { get { return MarginEmpty; } }

    /// <summary> Margin overflow empty text rect back color </summary>
    public static Color OverflowMarginEmptyColor { get { return MarginOverflowEmpty; } }

    /// <summary> Error color for invalid margin position </summary>
    public static Color MarginErrorColor { get { return ErrorBackColor; } }

    /// <summary> Color for full visible margin background </summary>
    public static Color FullMarginBackColor { get { return FullMarginBack; } }

    /// <summary> Color for partial visible margin background </summary>
    public static Color PartialMarginBackColor { get { return PartialMarginBack; } }

    /// <summary> Color for highlighting dragging connections on the margin </summary>
    public static Color MarginDragOverColor { get { return Color.FromArgb(128, Draging); } }

    /// <summary> Color for untargeted, selected margin lines</summary>
    public static Color NavigateMarginColor { get { return NavigateMargin; } }

    /// <summary> Body color for possible drag connections inside the host page </summary>
    public static Color ConnectionNormalColor { get { return ConnectionNormal; } }

    /// <summary> Color of deleted invisible connections </summary>
    public static Color ConnectionDeletedColor { get { return ConnectionDeleted; } }

    /// <summary> Color of selected connections or segments </summary>
    public static Color ConnectionSelectedColor { get { return ConnectionSelected; } }

    /// <summary>Stroke for selected connections </summary>
    public static int ConnectionSelectedStroke { get { return 2; } }

    /// <summary> Color of connections with status "true" in online mode </summary>
    public static Color ConnectionOnlTrueColor { get { return ConnectionOnlineTrue; } }

    /// <summary>Stroke of connections with status "true" in online mode </summary>
    public static int ConnectionOnlTrueStroke { get { return 2; } }

    /// <summary> Color of connections with status "false" in online mode </summary>
    public static Color ConnectionOnlFalseColor { get { return ConnectionOnlineFalse; } }

    /// <summary>Stroke of connections with status "false" in online mode </summary>
    public static int ConnectionOnlFalseStroke { get { return 2; } }

    /// <summary>Dash of connections with status "false" in online mode </summary>
    public static System.Drawing.Drawing2D.DashStyle ConnectionOnlFalseDash { get { return System.Drawing.Drawing2D.DashStyle.Dash; } }

    /// <summary>Stroke of the hover selected connection when inside an object </summary>
    public static int ConnectionHoverStroke { get { return 3; } }

    /// <summary> Body color of locked connection block in a host page </summary>
    public static Color ConnectionConnectorColor { get { return ConnectionConnectorBk; } }

    /// <summary> Back color of a connector if it is highlighted due to margin mark over </summary>
    public static Color ConnectionConnectorMarginOverColor { get { return ConnectionMarginOverBk; } }

    /// <summary> Back color of a connector if its connection is selected (global selected) </summary>
    public static Color ConnectionConnectorSelectedColor { get { return ConnectionSelectedBk; } }

    /// <summary> Color of the line in the host page </summary>
    public static Color ConnectionLinkColor { get { return ConnectionNormal; } }

    /// <summary> Color of the line in the host page </summary>
    public static Color ConnectionDeletedLinkColor { get { return ConnectionDeleted; } }

    /// <summary> Color of the line in the host page </summary>
    public static Color ConnectionOnlTrueLinkColor { get { return ConnectionOnlineTrue; } }

    /// <summary> Color of the line in the host page </summary>
    public static Color ConnectionOnlFalseLinkColor { get { return ConnectionOnlineFalse; } }

    /// <summary> Color of the line in the host page </summary>
    public static Color ConnectionSelectedLinkColor { get { return ConnectionSelected; } }

    /// <summary>Color for unauthorized connections</summary>
    public static Color ConnectionErrorColor { get { return ErrorBackColor; } }

    /// <summary> Color for connecting possibilities at the DragLine </summary>
    public static Color DragingColor { get { return Draging; } }

    /// <summary> Select color for object resize </summary>
    public static Color ResizeRectColor { get { return ResizeRect; } }

    /// <summary> Background color for object resize </summary>
    public static Color ResizeBackColor { get { return ResizeBack; } }

    /// <summary> Color of the page number </summary>
    public static Color PageNumberColor { get { return PageNumber; } }

    /// <summary> Editor background color </summary>
    public static Color EditorBackgroundColor { get { return EditorBackground; } }

    /// <summary> Default connection line color </summary>
    public static Color ConnectionLineColor { get { return ConnectionLine; } }

    /// <summary> Color of cut connection lines </summary>
    public static Color CutConnectionLineColor { get { return CutConnectionLine; } }

    /// <summary> Color for selected drag segments</summary>
    public static Color DragConnectionLineColor { get { return DragConnection; } }

    /// <summary>Stroke for selected drag segments </summary>
    public static int DragConnectionLineStroke { get { return 2; } }

    /// <summary> Color for selected/highlighted objects </summary>
    public static Color SelectionColor { get { return Selection; } }

    /// <summary> Color for text on selected/highlighted objects </summary>
    public static Color SelectedTextColor { get { return SelectedText; } }

    /// <summary> Color for selected connect margin</summary>
    public static Color ConnectEnableColor { get { return ConnectEnable; } }

    /// <summary>  Color for selected global connect margin</summary>
    public static Color ConnectEnableGlobalColor { get { return ConnectEnableGlobal; } }

    /// <summary> Color for selected/highlighted objects </summary>
    public static Color SelectionFrameColor { get { return SelectionFrame; } }
    
    /// <summary> Autoplace selection frame </summary>
    public static Color AutoplaceFrameColor { get { return AutoplaceFrame; } }
      
    /// <summary> Color for controls with color ControlBack like spacebox, textblock</summary>
    public static Color ControlBackColor { get { return ControlBack; } }

    /// <summary> Color for parameter font </summary>
    public static Color DataTypeTextColor { get { return DataTypeText; } }

    /// <summary> Color for paramter separator </summary>
    public static Color ParaSeparatorColor { get { return ParaSeparator; } }

    /// <summary> Color for textblock control</summary>
    public static Color TextBlockBkColor { get { return TextBlockBk; } }

    /// <summary> Color for a line drawn at hover </summary>
    public static Color ConnectionHoverColor { get { return HoverLine; } }

    /// <summary> Color for a connector drawn at hover </summary>
    public static Color ConnectionConnectorHoverColor { get { return Hover; } }

    /// <summary> Color for a connection during dragging where connect is allowed </summary>
    public static Color ConnectionDragHoverColor { get { return LightHover; } }

    /// <summary> Color of the run sequence background </summary>
    public static Color RunSequenceColor { get { return RunSequence; } }

    /// <summary> Color of the run sequence activated background </summary>
    public static Color RunSequenceActColor { get { return RunSequenceAct; } }

    /// <summary> Color of invisible paras </summary>
    public static Color InvisibleParasColor { get { return InvisibleParas; } }

    /// <summary> Color of forcing enabled background </summary>
    public static Color ForcingEnabledColor { get { return ForcingEnabled; } }

    /// <summary> Color of forcing activated background </summary>
    public static Color ForcingActiveColor { get { return ForcingActive; } }

    /// <summary> Color of forcing enabled background </summary>
    public static Color ForcingEnabledBackColor { get { return ForcingEnabledBack; } }

    /// <summary> Color of forcing activated background </summary>
    public static Color ForcingActiveBackColor { get { return ForcingActiveBack; } }

    /// <summary> Color of active connector </summary>
    public static Color ActiveConnectorColor { get { return ActiveConnector; } }

    /// <summary> Background color of overlap check markers </summary>
    public static Color OverlapColor { get { return Overlap; } }

    /// <summary>
    /// Null until SetConnectionLineColors supplies a map; passing null there returns every layout
    /// to the default line colour.
    /// </summary>
    static IDictionary<string, Color> s_ConnectionLines = null;
    internal static Color GetConnectionLineColor(string layout)
    {
      // Falls back both when there is no map and when the layout is not in it. Matching follows
      // whatever key comparer the supplied dictionary uses.
      if (s_ConnectionLines != null && s_ConnectionLines.TryGetValue(layout, out var color)) return color;
      return ConnectionLineColor;
    }

    #endregion External properties

    #endregion basic drawing colors

    #region External properties

    /// <summary>
    /// One name serves block and parameter attributes, page numbers, margin entries and connectors,
    /// so SetDefaultFont changes all of them.
    /// </summary>
    static string s_DefaultFont = "Arial";

    public static string FontNameStdBlockAttribute { get { return s_DefaultFont; } }

    public static string FontNameStdParaAttribute { get { return s_DefaultFont; } }

    /// <summary> Font Name for page number</summary>
    internal static string GetPageNumberFontName()
    {
      return s_DefaultFont;
    }

    /// <summary> Font Size for page number</summary>
    internal static int GetPageNumberFontSize()
    {
      return PageNumberFontSize;
    }

    internal static int GetPageNumberBirdEyeFontSize()
    {
      return PageNumberBirdEyeFontSize;
    }

    internal static FontInformation GetMarginEntryFont()
    {
      // A new instance is built on each call, so it picks up the current default font. Margin
      // entries use size 8 and connectors size 7.
      return new FontInformation(s_DefaultFont, 8, (int)FontStyle.Regular);
    }

    internal static FontInformation GetConnectorFont()
    {
      return new FontInformation(s_DefaultFont, 7, (int)FontStyle.Regular);
    }

    internal static int RasterX { get { return m_RasterX; } }

    internal static int RasterY { get { return m_RasterY; } }

    internal static int GetRoutingSuppressTime()
    {
      return m_RoutingSuppressTime;
    }

    static string m_TifPrefix = "CFCEditor.";
    /// <summary>
    /// SetTifPrefix stores the value exactly as given.
    /// </summary>
    public static string TifPrefix { get { return m_TifPrefix; } }

    #endregion External properties

    #region Definition of dynamical properties

    /// <summary>
    /// Define the raster properties for the drawing area.
    /// </summary>
    /// <param name="x"> Width of raster in pixel </param>
    /// <param name="y"> Height of raster in pixel </param>
    public static void SetRaster(int x, int y)
    {
      // Both must be positive, because Raster divides screen values by them. They are stored
      // without a check.
      m_RasterX = x;
      m_RasterY = y;
    }

    /// <summary>
    /// Define the maximum number of pages.
    /// </summary>
    /// <param name="maxPages"> Maximum number </param>
    public static void SetMaxPages(int maxPages)
    {
      m_MaxNumberOfPages = maxPages;
    }

    /// <summary>
    /// Disables layout alteration functions like changing the rows and columns.
    /// </summary>
    public static void SetModification(bool rows, bool columns, bool pageSize, bool marginSize, bool marginMode, bool marginComment)
    {
      // Starting from None makes each call replace the whole permission set. Any argument passed
      // false refuses that change, even if an earlier call permitted it.
      m_ModifyFlags = ModifyFlags.None;
      if (rows)
        m_ModifyFlags |= ModifyFlags.Rows;
      if (columns)
        m_ModifyFlags |= ModifyFlags.Columns;
      if (pageSize)
        m_ModifyFlags |= ModifyFlags.PageSize;
      if (marginSize)
        m_ModifyFlags |= ModifyFlags.MarginSize;
      if (marginMode)
        m_ModifyFlags |= ModifyFlags.MarginMode;
      if (marginComment)
        m_ModifyFlags |= ModifyFlags.MarginComment;
    }

    public static void SetRoutingSuppressTime(int ms)
    {
      m_RoutingSuppressTime = ms;
    }

    /// <summary>
    /// Define the Lasso background color for selection and creation of new objects
    /// </summary>
    /// <param name="selection"> Color for selecting shapes</param>
    /// <param name="create"> Color for creation of shapes</param>
    public static void SetLassoColors(Color selection, Color create)
    {
      SelectionLasso = selection;
      CreateLasso = create;
    }

    /// <summary>
    /// Set the two colors for the data flow highlight indicating the ways of highlighting
    /// </summary>
    /// <param name="left"> Left highlight </param>
    /// <param name="right"> Right highlight color </param>
    public static void SetDataflowHighlightColor(Color left, Color right)
    {
      // Only the one-directional colours change; DataFlowBothColor keeps its initial value.
      DataFlowHighlightLeft = left;
      DataFlowHighlightRight = right;
    }

    /// <summary>
    /// Set the colors for the margins
    /// </summary>
    /// <param name="entry"> Color for entry text </param>
    /// <param name="empty"> Entry text color when empty </param>
    /// <param name="overflow"> Entry overflow text color</param>
    /// <param name="overflowEmpty"> Entry text color when empty</param>
    /// <param name="fullBack"> Background color, when margin is completely visible </param>
    /// <param name="partialBack"> Background color, when margin is partially visible </param>
    /// <param name="selection"> Color for selected margin (ExecuteNodes..) </param>
    /// <param name="sliderFix"> Color for the slider, when in MarginTrackMode.Fix </param>
    /// <param name="sliderTrack"> Color for the slider, when in MarginTrackmode.Track </param>
    public static void SetMarginColors(Color entry, Color empty,
                                       Color overflow, Color overflowEmpty,
                                       Color fullBack, Color partialBack,
                                       Color selection,
                                       Color sliderFix,
                                       Color sliderTrack)
    {
      // Block, TextBlockBk and the two empty colours were copied from the defaults at type
      // initialization and do not follow these values. Entry drives both MarginTextColor and
      // MarginConnectorColor, and overflow drives both the overflow text and the overflow
      // connector text.
      MarginEntry = entry;
      MarginEmpty = empty;
      MarginOverflow = overflow;
      MarginOverflowEmpty = overflowEmpty;
      FullMarginBack = fullBack;
      PartialMarginBack = partialBack;
      SelectedMargin = selection;
      MarginSliderTrack = sliderTrack;
      MarginSliderFix = sliderFix;
    }

    /// <summary>
    /// Set the colors for the blocks
    /// </summary>
    /// <param name="block"> Color for blocks</param>
    /// <param name="blockHeader"> Color for block headers </param>
    /// <param name="controlBack"> Color for left/top control elements </param>
    /// <param name="textBlockBack"> Background color for text block</param>
    /// <param name="runSequence"> Background color for run sequence digit</param>
    /// <param name="runSequenceAct"> Background color for run sequence digit with actual call of block</param>
    public static void SetBlockColors(Color block, Color blockHeader, Color controlBack, Color textBlockBack, Color runSequence, Color runSequenceAct)
    {
      Block = block;
      BlockHeader = blockHeader;
      ControlBack = controlBack;
      TextBlockBk = textBlockBack;
      RunSequence = runSequence;
      RunSequenceAct = runSequenceAct;
    }

    /// <summary>
    /// Set the colors for the paras
    /// </summary>
    /// <param name="standard"> Color for standard parameters</param>
    /// <param name="type"> Color for type parameters </param>
    /// <param name="onlineText"> Color for parameters in online mode (to indicate constancy)</param>
    /// <param name="onlineBack"> Color for parameters in online mode (to indicate constancy)</param>
    /// <param name="onlineBackError"> Color for parameters in online mode (to indicate constancy)</param>
    /// <param name="onlineBackWarning"> Color for parameters in online mode (to indicate constancy)</param>
    /// <param name="typeText"> Color for parameter type texts</param>
    /// <param name="paraSeparator"> Back color of parameters</param>
    public static void SetParaColors(Color standard, Color type, Color onlineText, Color onlineBack, Color onlineBackError, Color onlineBackWarning, Color typeText, Color paraSeparator)
    {
      StandardParaValue = standard;
      TypeParaValue = type;
      OnlineParaValue = onlineText;
      OnlineBackParaValue = onlineBack;
      OnlineBackErrorParaValue = onlineBackError;
      OnlineBackWarningParaValue = onlineBackWarning;
      DataTypeText = typeText;
      ParaSeparator = paraSeparator;
    }

    /// <summary>
    /// Set the colors for the selections
    /// </summary>
    /// <param name="selection"> Color for marked selections</param>
    /// <param name="selectedText"> Color for text on marked selections </param>
    /// <param name="hover"> Color for Hover indication </param>
    /// <param name="lightHover"> Color for light Hover indication </param>
    /// <param name="hoverLine"> Color for Hover line indication </param>
    /// <param name="selectionFrame"> Color for Selection area </param>
    public static void SetSelectionColors(Color selection, Color selectedText, Color hover, Color lightHover, Color hoverLine, Color selectionFrame)
    {
      Selection = selection;
      SelectedText = selectedText;
      // Hover is declared outside this class; ConnectionConnectorHoverColor reads it.
      Hover = hover;
      LightHover = lightHover;
      HoverLine = hoverLine;
      SelectionFrame = selectionFrame;
    }

    /// <summary>
    /// Set the colors for the dragging
    /// </summary>
    /// <param name="draging"> Color for drag indication </param>
    /// <param name="dragConnection"> Color for drag connection </param>
    /// <param name="resizeRect"> Color for resizing object </param>
    /// <param name="resizeBack"> Back color for resizing object </param>
    public static void SetDragColors(Color draging, Color dragConnection, Color resizeRect, Color resizeBack)
    {
      // Also changes MarginDragOverColor, which is derived from this colour at alpha 128.
      Draging = draging;
      DragConnection = dragConnection;
      ResizeRect = resizeRect;
      ResizeBack = resizeBack;
    }

    /// <summary>
    /// Set the colors for the connections
    /// </summary>
    /// <param name="normal">Normal connection color </param>
    /// <param name="deleted">Deleted connection color </param>
    /// <param name="selected">Selected connection color </param>
    /// <param name="onlTrue">Online true connection color </param>
    /// <param name="onlFalse">Online false connection color </param>
    /// <param name="enabled">Enabled connection color </param>
    /// <param name="globalEnabled">Global enabled connection color </param>
    /// <param name="connectorBack">Connector background color </param>
    /// <param name="marginOverBack">Margin over connector background color </param>
    /// <param name="selectedBack">Selected connector background color </param>
    public static void SetConnectionColors(Color normal, Color deleted, Color selected, Color onlTrue, Color onlFalse, Color enabled, Color globalEnabled,
                                          Color connectorBack, Color marginOverBack, Color selectedBack)
    {
      // Each line colour also drives the matching host-page link colour, and the three backgrounds
      // also colour the margin connectors. The default ConnectionLineColor is not set here.
      ConnectionNormal = normal;
      ConnectionDeleted = deleted;
      ConnectionSelected = selected;
      ConnectionOnlineTrue = onlTrue;
      ConnectionOnlineFalse = onlFalse;
      ConnectEnable = enabled;
      ConnectEnableGlobal = globalEnabled;
      ConnectionConnectorBk = connectorBack;
      ConnectionMarginOverBk = marginOverBack;
      ConnectionSelectedBk = selectedBack;
    }

    /// <summary>
    /// Set the background color for the editor
    /// </summary>
    /// <param name="editorBack">Editor background color </param>
    /// <param name="navigateMargin">Navigation margin color</param>
    /// <param name="autoplaceFrame">Autoplace frame color</param>
    public static void SetEditorColors(Color editorBack, Color navigateMargin, Color autoplaceFrame)
    {
      EditorBackground = editorBack;
      NavigateMargin = navigateMargin;
      AutoplaceFrame = autoplaceFrame;
    }

    /// <summary>
    /// Sets the default font name which is used for a lot of the smaller texts in the editor.
    /// </summary>
    /// <param name="fontName"> The name to use </param>
    public static void SetDefaultFont(string fontName)
    {
      // Stored as given; every font getter returns the new name from its next call on.
      s_DefaultFont = fontName;
    }

    /// <summary>
    /// If set, the given colors will be used as connection line color depending on the layout
    /// </summary>
    /// <param name="colors"> Map from layout name to line color </param>
    public static void SetConnectionLineColors(IDictionary<string, Color> colors)
    {
      // The map itself is kept, not a copy, so later edits to it by the caller change the line
      // colours. Passing null restores the default colour for every layout.
      s_ConnectionLines = colors;
    }

    /// <summary>
    /// Sets the inflate of the pink selection area of the autoplace block
    /// </summary>
    /// <param name="pt"> Point for inflating </param>
    public static void SetAutoplaceInflate(Point pt)
    {
      // Negated on storage: passing (4, 2) stores (-4, -2).
      AutoplaceInflate = new Point(-pt.X, -pt.Y);
    }

    /// <summary>
    /// Sets the prefix for all tooltip text ids
    /// </summary>
    /// <param name="prefix"> The prefix to set </param>
    public static void SetTifPrefix(string prefix)
    {
      m_TifPrefix = prefix;
    }

    #endregion Definition of dynamical properties
  }
}
