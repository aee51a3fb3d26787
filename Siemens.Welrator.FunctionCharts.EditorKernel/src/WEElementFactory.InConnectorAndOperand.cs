/*
 * Builds the default layout descriptions for three kinds of chart element: an input connector, an
 * input operand and an output parameter row of a child structure. Each static method of the nested
 * DefaultTypes class creates a new WEElementData, fills in its general flags and frame colors, an
 * ordered list of tooltip adapters, a header holding an ordered list of internal objects, a child
 * area, and a one-entry router array, then returns it. Only GetChildStructOutParameter reads the
 * options list; three option strings decide which header items it adds and what its name slot
 * shows. The methods keep no state of their own; most colors and font names come from CfcGlobals
 * and CommonGlobals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

    /// <summary>
    /// 		An instance of the WEElementFactory allows to create
    ///     pre-configured WEElements.
    /// </summary>
    internal partial class WEElementFactory : IDisposable
    {
        #region Default types
        protected partial class DefaultTypes
        {
            /// <summary>
            /// Returns a one-row connector element whose header has two items: an operand name
            /// picker on the left and a static address text filling from the right. Each call
            /// allocates new objects, so a caller may change the returned data without affecting
            /// later results. Compared with GetInOperand, it has a smaller MinSize, no arrow
            /// polygons and a picker at x -1 rather than 1, and it leaves CanDrag at whatever
            /// WEElementData starts with.
            /// </summary>
            public static WEElementData GetInConnector(IList<string> options)
            {
                // create standard operand which contains multiple predefined internal types
                WEElementData customElement = new WEElementData();

                // general
                customElement.ServiceName = "";
                // Size and MinSize both have height 1, and Resizeable below is Horizontal only, so
                // only the width can change: it starts at 16 and has a lower bound of 5.
                customElement.Size = new Size(16, 1);
                customElement.MinSize = new Size(5, 1);
                // The first three set values are UseDBValue and only the fourth is ValueSet;
                // GetChildStructOutParameter passes ValueSet, ValueSet, Fill, ValueSet instead.
                customElement.SetValues = new WEElementSetValues(SetValue.UseDBValue,
                    SetValue.UseDBValue, SetValue.UseDBValue, SetValue.ValueSet);

                // The selection frame and the autoplace frame use the shared global colors, with
                // line sizes 2 and 1; all three methods use the same values.
                customElement.Selectable = true;
                customElement.SelectionColor = CfcGlobals.SelectionFrameColor;
                customElement.SelectionLineSize = 2;
                customElement.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                customElement.AutoplaceLineSize = 1;

                // GetInOperand uses this same Name string, so the Name alone does not distinguish
                // the two element kinds.
                customElement.Name = "LConnect";
                customElement.ParentPosition = "";
                customElement.MultiSelectionFlag = 0x1;
                customElement.ConnectingPoint = WEElement.ConnectingPoint.CenterLeft;
                customElement.SpecialBehaviour = SpecialBehaviour.MarginType;

                // The element cannot be deleted, but it can be moved and stretched horizontally
                // within the MinSize set above.
                customElement.Deletable = false;
                customElement.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                customElement.Movable = true;
                // The list keeps insertion order, so the adapters are stored as name, address,
                // type, comment, a NewLine entry, then the target's own tooltip. GetInOperand
                // builds the identical sequence.
                customElement.TooltipAdapters = new List<TooltipAdapterData>();


                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Address"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));

                // header
                customElement.Header = new WEElementHeaderData();

                // The header starts at 0,0 with height 1 and -1 in the width slot; the same -1
                // marker appears in the rectangles of the internal objects below.
                customElement.Header.Bounds = new Rectangle(0, 0, -1, 1);
                customElement.Header.NormalColor = CfcGlobals.BlockColor;
                // NormalColor and SelColor are the same BlockColor value, so selecting the element
                // does not change the header color.
                customElement.Header.SelColor = CfcGlobals.BlockColor;
                // Capacity 2 matches the two items added below: the picker at index 0 and the
                // address at index 1.
                customElement.Header.InternalObjects = new List<WEElementInternalData>(2);

                // operand picker
                WEElementInternalData internalData = new WEElementInternalData(InternalType.ObjectPicker);
                // The picker is bound to the FunctionCharts.Name attribute and has Validate set.
                // Its MinEditSize width of 10 is larger than the element's MinSize width of 5.
                internalData.Attribute = "FunctionCharts.Name";
                internalData.Name = "OperandPickerHeader";
                // Shown in the Normal, Connected and ConnectedInvalid modes. The next line copies
                // this value into the online mode, so it must come after this assignment.
                internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = Color.Transparent;
                // FontSize 8 with MinFontSize 4 sets the range for this text; every text item in
                // this file uses the same pair.
                internalData.ForeColor = CommonGlobals.TextColor;
                internalData.FontName = CfcGlobals.FontNameStdParaAttribute;
                internalData.FontSize = 8;
                internalData.MinFontSize = 4;
                // Docks by position from the left with Near alignment, while the address below
                // fills from the right with Far alignment. The name text therefore starts at its
                // left edge and the address text ends at its right edge.
                internalData.DockStyle = DockStyle.PositionFromLeft;
                // Each item gets its own StringFormat, so setting Alignment on one item does not
                // change another item's format.
                internalData.Format = new StringFormat();
                internalData.Format.Alignment = StringAlignment.Near;
                // Uses -1 in the x and width slots; GetInOperand places its picker at x 1 instead,
                // after the arrows.
                internalData.Rect = new Rectangle(-1, 0, -1, 1);
                internalData.MinEditSize = new Size(10, 1);
                internalData.Validate = true;

                customElement.Header.InternalObjects.Add(internalData);

                // operand address
                internalData = new WEElementInternalData(InternalType.StaticText);
                // The address is StaticText bound to FunctionCharts.Address, with Validate false,
                // unlike the picker.
                internalData.Attribute = "FunctionCharts.Address";
                internalData.Name = "Address";
                internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = Color.Transparent;
                // Drawn in OperandPartitionTextColor rather than the picker's TextColor.
                internalData.ForeColor = CommonGlobals.OperandPartitionTextColor;
                internalData.FontName = CfcGlobals.FontNameStdParaAttribute;
                internalData.FontSize = 8;
                internalData.MinFontSize = 4;
                internalData.DockStyle = DockStyle.FillFromRight;
                internalData.Format = new StringFormat();
                internalData.Format.Alignment = StringAlignment.Far;
                internalData.Rect = new Rectangle(-1, 0, -1, 1);
                internalData.Validate = false;

                customElement.Header.InternalObjects.Add(internalData);

                // finished header creation

                // no sub elements
                customElement.ChildArea = null;

                // router data
                customElement.RouterData = new WEElementRouterData[1];
                // The single router entry sits in a one-element array. It covers only the element
                // named Header, uses FreeMarginRight and has UseMargin set.
                WEElementRouterData routerDataH = new WEElementRouterData();
                routerDataH.RoutingType = ElementArea.RoutingTypes.FreeMarginRight;
                routerDataH.UseMargin = true;
                routerDataH.Elements = new List<string>();
                routerDataH.Elements.Add("Header");
                customElement.RouterData[0] = routerDataH;

                return customElement;
            }
            
            /// <summary>
            /// Returns the input operand element. It is built like GetInConnector but has two arrow
            /// polygons at the left of the header and CanDrag enabled. The header therefore holds
            /// four items, in this order: Arrow1, Arrow2, the name picker and the address.
            /// </summary>
            public static WEElementFactory.WEElementData GetInOperand(IList<string> options)
            {
                // create standard operand which contains multiple predefined internal types
                WEElementData customElement = new WEElementData();

                // general
                customElement.ServiceName = "";
                customElement.Size = new Size(16, 1);
                // MinSize width is 8 here, against 5 for the connector; the height stays fixed at
                // 1 as in the connector.
                customElement.MinSize = new Size(8, 1);
                customElement.SetValues = new WEElementSetValues(SetValue.UseDBValue,
                    SetValue.UseDBValue, SetValue.UseDBValue, SetValue.ValueSet);

                customElement.Selectable = true;
                customElement.SelectionColor = CfcGlobals.SelectionFrameColor;
                customElement.SelectionLineSize = 2;
                customElement.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                customElement.AutoplaceLineSize = 1;

                customElement.Name = "LConnect";
                customElement.ParentPosition = "";
                customElement.MultiSelectionFlag = 0x1;
                customElement.ConnectingPoint = WEElement.ConnectingPoint.CenterLeft;
                customElement.SpecialBehaviour = SpecialBehaviour.MarginType;

                customElement.Deletable = false;
                customElement.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                customElement.Movable = true;
                // CanDrag is set to true here, while GetInConnector does not assign it.
                customElement.CanDrag = true;
                customElement.TooltipAdapters = new List<TooltipAdapterData>();


                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Address"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));

                // header
                customElement.Header = new WEElementHeaderData();

                customElement.Header.Bounds = new Rectangle(0, 0, -1, 1);
                customElement.Header.NormalColor = CfcGlobals.BlockColor;
                customElement.Header.SelColor = CfcGlobals.BlockColor;
                // The list keeps insertion order, so indices 0 to 3 hold Arrow1, Arrow2, the
                // picker and the address.
                customElement.Header.InternalObjects = new List<WEElementInternalData>(5);

                // arrows
                WEElementInternalData internalData = new WEElementInternalData(InternalType.Polygon);
                // Arrow1 is a polygon in a 0 to 1 coordinate space with corners (0,0), (0,0.5) and
                // (1,0). It covers the upper half of the left edge and reaches x 1 along the top
                // edge.
                internalData.Name = "Arrow1";
                // DisplayModes.All applies to the arrows in every mode, unlike the text items,
                // which list only Normal, Connected and ConnectedInvalid.
                internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                // The fill is ControlBackColor and ForeColor is Transparent, so only the fill
                // carries a visible color.
                internalData.BackColor = CfcGlobals.ControlBackColor;
                internalData.ForeColor = Color.Transparent;
                internalData.Line = new PointF[3]; ;
                internalData.Line[0] = new PointF(0,0);
                internalData.Line[1] = new PointF(0, 0.5f);
                internalData.Line[2] = new PointF(1, 0);
                customElement.Header.InternalObjects.Add(internalData);

                internalData = new WEElementInternalData(InternalType.Polygon);
                // Arrow2 mirrors Arrow1 about y 0.5, with corners (0,1), (0,0.5) and (1,1). The
                // two triangles meet at (0,0.5) on the left edge; one reaches the top edge and the
                // other reaches the bottom edge.
                internalData.Name = "Arrow2";
                internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = CfcGlobals.ControlBackColor;
                internalData.ForeColor = Color.Transparent;
                internalData.Line = new PointF[3]; ;
                internalData.Line[0] = new PointF(0, 1);
                internalData.Line[1] = new PointF(0,0.5f);
                internalData.Line[2] = new PointF(1, 1);
                customElement.Header.InternalObjects.Add(internalData);

                // right part
                // name
                internalData = new WEElementInternalData(InternalType.ObjectPicker);
                internalData.Attribute = "FunctionCharts.Name";
                internalData.Name = "OperandPickerHeader";
                internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = Color.Transparent;
                internalData.ForeColor = CommonGlobals.TextColor;
                internalData.FontName = CfcGlobals.FontNameStdParaAttribute;
                internalData.FontSize = 8;
                internalData.MinFontSize = 4;
                internalData.DockStyle = DockStyle.PositionFromLeft;
                internalData.Format = new StringFormat();
                internalData.Format.Alignment = StringAlignment.Near;
                // Starts at x 1, where both arrow triangles end on the x axis, so the name begins
                // after them; the connector version uses x -1 here.
                internalData.Rect = new Rectangle(1, 0, -1, 1);
                internalData.MinEditSize = new Size(10, 1);
                internalData.Validate = true;

                customElement.Header.InternalObjects.Add(internalData);

                // address
                internalData = new WEElementInternalData(InternalType.StaticText);
                // This is the same static address item as in GetInConnector, with x -1,
                // FillFromRight docking and Far alignment.
                internalData.Attribute = "FunctionCharts.Address";
                internalData.Name = "Address";
                internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = Color.Transparent;
                internalData.ForeColor = CommonGlobals.OperandPartitionTextColor;
                internalData.FontName = CfcGlobals.FontNameStdParaAttribute;
                internalData.FontSize = 8;
                internalData.MinFontSize = 4;
                internalData.DockStyle = DockStyle.FillFromRight;
                internalData.Format = new StringFormat();
                internalData.Format.Alignment = StringAlignment.Far;
                internalData.Rect = new Rectangle(-1, 0, -1, 1);
                internalData.Validate = false;

                customElement.Header.InternalObjects.Add(internalData);

                // no subelements and no parameters
                customElement.ChildArea = null;

                // router data
                customElement.RouterData = new WEElementRouterData[1];
                // This is the same single router entry as in the connector: FreeMarginRight on
                // Header, with UseMargin set.
                WEElementRouterData routerDataH = new WEElementRouterData();
                routerDataH.RoutingType = ElementArea.RoutingTypes.FreeMarginRight;
                routerDataH.UseMargin = true;
                routerDataH.Elements = new List<string>();
                routerDataH.Elements.Add("Header");
                customElement.RouterData[0] = routerDataH;

                return customElement;
            }
            
            /// <summary>
            /// Returns an output parameter row of a child structure. The options list must not be
            /// null, because Contains is called on it straight away; an empty list gives the
            /// smallest header. Three option strings decide the header items, and the element gets
            /// a child area with one position named Output.
            /// </summary>
            public static WEElementFactory.WEElementData GetChildStructOutParameter(IList<string> options)
            {
                // create standard parameter which contains multiple predefined internal types
                WEElementFactory.WEElementData customElement = new WEElementFactory.WEElementData();

                // With a List<string>, Contains matches whole strings exactly and
                // case-sensitively. Each flag is therefore set only by an exact entry such as
                // "ShowDataTypes"; duplicate entries change nothing, and unknown strings are
                // ignored.
                bool showDataType = options.Contains("ShowDataTypes");
                bool showUnit = options.Contains("ShowUnits");
                bool showParameterComment = options.Contains("ShowParameterComments");

                // general
                customElement.ServiceName = "";
                // Size is 8 by 1 and no MinSize is set. Resizeable is None and Movable is false,
                // unlike the input elements.
                customElement.Size = new Size(8, 1);
                // Unlike the operand and connector, none of the set values here is UseDBValue; the
                // third is Fill and the others are ValueSet.
                customElement.SetValues = new WEElementSetValues(SetValue.ValueSet,
                    SetValue.ValueSet, SetValue.Fill, SetValue.ValueSet);
                customElement.Selectable = true;
                customElement.SelectionColor = CfcGlobals.SelectionFrameColor;
                customElement.SelectionLineSize = 2;
                customElement.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                customElement.AutoplaceLineSize = 1;
                // ParentPosition is the string "Output", the same name as the single child
                // position this element defines further down.
                customElement.Name = "OutPara";
                customElement.ParentPosition = "Output";
                // MultiSelectionFlag is 0 here, against 0x1 in the operand and connector.
                customElement.MultiSelectionFlag = 0;
                // Connects at the center right, on the side where the pin docks with AddRightTop;
                // the operand and connector connect at the center left.
                customElement.ConnectingPoint = WEElement.ConnectingPoint.CenterRight;
                customElement.SpecialBehaviour = SpecialBehaviour.None;

                customElement.Deletable = false;
                customElement.Resizeable = BaseControl.ResizeableFlags.None;
                customElement.Movable = false;
                customElement.CanDrag = true;
                // This list starts with the path instead of the name and address. It adds the
                // first member's value and unit and the section type, and NewLine entries separate
                // the groups, giving ten adapters in all.
                customElement.TooltipAdapters = new List<TooltipAdapterData>();


                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Path"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                customElement.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));
                

                // header
                customElement.Header = new WEElementHeaderData();

                customElement.Header.Bounds = new Rectangle(0, 0, -1, 1);
                // The header is transparent in both the normal and the selected state, unlike the
                // operand and connector headers, which use BlockColor.
                customElement.Header.NormalColor = Color.Transparent;
                customElement.Header.SelColor = Color.Transparent;
                // Capacity 7 is the largest possible count. With both ShowDataTypes and ShowUnits,
                // the header gets Type, Level, name or comment, Separator, Pin, Value and Unit;
                // with neither flag it gets five items. The optional Type item shifts the indices
                // after it: Level is at index 1 when the type is shown and at index 0 otherwise.
                customElement.Header.InternalObjects = new List<WEElementInternalData>(7);

                // Right data type
                if (showDataType)
                {
                    // Added only when ShowDataTypes is present: the data type as italic static
                    // text, right-aligned in a rectangle 2 wide and docked Left.
                    WEElementInternalData internalData = new WEElementInternalData(InternalType.StaticText);
                    internalData.Attribute = "FunctionCharts.Type";
                    internalData.Name = "Type";
                    internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                    internalData.BackColor = Color.Transparent;
                    internalData.ForeColor = CfcGlobals.DataTypeTextColor;
                    internalData.FontName = CfcGlobals.FontNameStdParaAttribute;
                    internalData.FontSize = 8;
                    internalData.MinFontSize = 4;
                    internalData.FontStyle = FontStyle.Italic;
                    internalData.Cut = 2;
                    internalData.Format = new StringFormat();
                    internalData.Format.Alignment = StringAlignment.Far;
                    internalData.Rect = new Rectangle(0, 0, 2, 1);
                    internalData.DockStyle = DockStyle.Left;

                    customElement.Header.InternalObjects.Add(internalData);
                }

                // Level
                WEElementInternalData level = new WEElementInternalData(InternalType.Bitmap);
                // Level is a bitmap bound to the FunctionCharts.Editor.Level.Right attribute. It
                // docks RightTop against the Frame and is added whatever the options are.
                level.Attribute = "FunctionCharts.Editor.Level.Right";
                level.Name = "Level";
                level.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                level.DisplayModeOnline = level.DisplayModeOffline;
                level.Rect = new Rectangle(0, 0, -1, 1);
                level.DockStyle = DockStyle.RightTop;
                level.DockReference = DockReference.Frame;

                customElement.Header.InternalObjects.Add(level);

                // name or comment
                WEElementInternalData internalData2 = new WEElementInternalData(InternalType.StaticText);
                // ShowParameterComments changes both Attribute and Name. Without it, the item is
                // named Name and shows FunctionCharts.Name; with it, the item is named Comment and
                // shows CommentInstanceOrTypeOrName. For example, options
                // {"ShowParameterComments"} gives an item named Comment, so any lookup by name
                // must handle both strings.
                if (!showParameterComment)
                {
                    internalData2.Attribute = "FunctionCharts.Name";
                    internalData2.Name = "Name";
                }
                else
                {
                    internalData2.Attribute = "FunctionCharts.CommentInstanceOrTypeOrName";
                    internalData2.Name = "Comment";
                }
                internalData2.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                internalData2.DisplayModeOnline = internalData2.DisplayModeOffline;
                internalData2.BackColor = Color.Transparent;
                // The text is plain black rather than a global color. It is right-aligned, fills
                // from the left and docks against the frame.
                internalData2.ForeColor = Color.Black;
                internalData2.FontName = CfcGlobals.FontNameStdParaAttribute;
                internalData2.FontSize = 8;
                internalData2.MinFontSize = 4;
                internalData2.Format = new StringFormat();
                internalData2.Format.Alignment = StringAlignment.Far;
                internalData2.Rect = new Rectangle(-1, 0, 1, 1);
                internalData2.DockStyle = DockStyle.FillFromLeft;
                internalData2.DockReference = DockReference.Frame;

                customElement.Header.InternalObjects.Add(internalData2);

                // Separator
                WEElementInternalData separator = new WEElementInternalData(InternalType.Line);
                // The separator is a line from (0,1) to (-1,1), along y 1 with -1 as the end x,
                // docked Bottom. Its color is in BackColor, and ForeColor is transparent.
                separator.Name = "Separator";
                separator.DisplayModeOffline = WEElement.DisplayModes.All;
                separator.DisplayModeOnline = separator.DisplayModeOffline;
                separator.ForeColor = Color.Transparent;
                separator.BackColor = CfcGlobals.ParaSeparatorColor;
                separator.DockStyle = DockStyle.Bottom;
                separator.Line = new PointF[2];
                separator.Line[0] = new PointF(0, 1);
                separator.Line[1] = new PointF(-1, 1);

                customElement.Header.InternalObjects.Add(separator);


                // Pin
                WEElementInternalData pin = new WEElementInternalData(InternalType.Pin);
                // The pin line runs from (0,50) to (100,50) on a 0 to 100 scale, which is half way
                // up, inside a 1 by 1 RectangleF.
                pin.Name = "Pin";
                pin.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                pin.DisplayModeOnline = pin.DisplayModeOffline;
                pin.ForeColor = CfcGlobals.ConnectionLineColor;
                pin.BackColor = CfcGlobals.ConnectionLineColor;
                // Fore and back colors are both ConnectionLineColor. SelLineWidth 3 is one more
                // than the element's SelectionLineSize of 2, and SelectWithParent is set.
                pin.SelLineWidth = 3;
                pin.SelectWithParent = true;
                // Pin, value and unit all use AddRightTop docking; the Add calls fix their order
                // in InternalObjects as pin, then value, then unit.
                pin.DockStyle = DockStyle.AddRightTop;
                pin.Line = new PointF[2];
                pin.Line[0] = new PointF(0, 50);
                pin.Line[1] = new PointF(100, 50);
                pin.Rect = new RectangleF(0, 0, 1, 1);

                customElement.Header.InternalObjects.Add(pin);

                // value
                WEElementInternalData combo = new WEElementInternalData(InternalType.ComboBox);

                // The value combo is bound to FunctionCharts.ValueFirstMember. Its offline mode is
                // None, while its online mode lists Normal, Connected and ConnectedInvalid, so it
                // is set up to appear only online.
                combo.Attribute = "FunctionCharts.ValueFirstMember";
                combo.Name = "Value";
                combo.DisplayModeOffline = WEElement.DisplayModes.None;
                combo.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected |
                                                 WEElement.DisplayModes.ConnectedInvalid;
                // Both base colors are transparent; the only concrete colors for this combo are in
                // the named specific layouts added below.
                combo.BackColor = Color.Transparent;
                combo.ForeColor = Color.Transparent;
                combo.FontName = CfcGlobals.FontNameStdParaAttribute;
                combo.FontSize = 8;
                combo.MinFontSize = 4;
                combo.Format = new StringFormat();
                combo.Format.Alignment = StringAlignment.Near;
                combo.Rect = new Rectangle(0, 0, -1, 1);
                combo.MaxSize = new SizeF(12, 1); // only for sizing
                combo.DockStyle = DockStyle.AddRightTop; // show on right side at the top
                combo.Validate = true;

                // Add specific layouts
                WEElementSpecificForeColor foreColorOnline = new WEElementSpecificForeColor();
                // Online, OnlineError and OnlineWarning each get a fore color and a back color.
                // All three fore colors are OnlineParaValueColor, so only the back color sets the
                // error and warning states apart from plain Online.
                foreColorOnline.Name = "Online";
                foreColorOnline.Color = CfcGlobals.OnlineParaValueColor;
                combo.SpecificLayouts.Add(foreColorOnline);
                WEElementSpecificBackColor backColorOnline = new WEElementSpecificBackColor();
                backColorOnline.Name = "Online";
                backColorOnline.Color = CfcGlobals.OnlineBackParaValueColor;
                combo.SpecificLayouts.Add(backColorOnline);

                WEElementSpecificForeColor foreColorOnlineError = new WEElementSpecificForeColor();
                foreColorOnlineError.Name = "OnlineError";
                foreColorOnlineError.Color = CfcGlobals.OnlineParaValueColor;
                combo.SpecificLayouts.Add(foreColorOnlineError);
                WEElementSpecificBackColor backColorOnlineError = new WEElementSpecificBackColor();
                backColorOnlineError.Name = "OnlineError";
                backColorOnlineError.Color = CfcGlobals.OnlineBackErrorParaValueColor;
                combo.SpecificLayouts.Add(backColorOnlineError);

                WEElementSpecificForeColor foreColorOnlineWarning = new WEElementSpecificForeColor();
                foreColorOnlineWarning.Name = "OnlineWarning";
                foreColorOnlineWarning.Color = CfcGlobals.OnlineParaValueColor;
                combo.SpecificLayouts.Add(foreColorOnlineWarning);
                WEElementSpecificBackColor backColorOnlineWarning = new WEElementSpecificBackColor();
                backColorOnlineWarning.Name = "OnlineWarning";
                backColorOnlineWarning.Color = CfcGlobals.OnlineBackWarningParaValueColor;
                combo.SpecificLayouts.Add(backColorOnlineWarning);

                // The forcing states set only a back color each, ForcingEnabledBackColor and
                // ForcingActiveBackColor.
                WEElementSpecificBackColor backColorForcingEnabled = new WEElementSpecificBackColor();
                backColorForcingEnabled.Name = "ForcingEnabled";
                backColorForcingEnabled.Color = CfcGlobals.ForcingEnabledBackColor;
                combo.SpecificLayouts.Add(backColorForcingEnabled);
                WEElementSpecificBackColor backColorForcingActive = new WEElementSpecificBackColor();
                backColorForcingActive.Name = "ForcingActive";
                backColorForcingActive.Color = CfcGlobals.ForcingActiveBackColor;
                combo.SpecificLayouts.Add(backColorForcingActive);

                customElement.Header.InternalObjects.Add(combo);

                // Added only with ShowUnits. The unit combo comes after the value combo, so when
                // present it is the last header item.
                if (showUnit)
                {
                    // unit
                    WEElementInternalData units = new WEElementInternalData(InternalType.ComboBox);

                    // The unit combo is bound to FunctionCharts.UnitFirstMember and uses the same
                    // offline None and online modes as the value combo. It is right-aligned,
                    // whereas the value combo is left-aligned.
                    units.Attribute = "FunctionCharts.UnitFirstMember";
                    units.Name = "Unit";
                    units.DisplayModeOffline = WEElement.DisplayModes.None;
                    units.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected |
                                                 WEElement.DisplayModes.ConnectedInvalid;
                    units.BackColor = Color.Transparent;
                    units.ForeColor = Color.Transparent;
                    units.ForeColorSet = SetValue.ValueSet; // set it when we know it
                    units.FontName = CfcGlobals.FontNameStdParaAttribute;
                    units.FontSize = 8;
                    units.MinFontSize = 4;
                    units.Format = new StringFormat();
                    units.Format.Alignment = StringAlignment.Far;
                    units.Rect = new Rectangle(0, 0, -1, 1);
                    units.DockStyle = DockStyle.AddRightTop; // show on right side at the top
                    units.Validate = true;

                    // Add specific layouts
                    WEElementSpecificForeColor foreColorForTest = new WEElementSpecificForeColor();
                    // ForTest and ForTestAndFromType differ only in fore color:
                    // StandardParaValueColor against TypeParaValueColor. Their back colors are
                    // both Color.Empty.
                    foreColorForTest.Name = "ForTest";
                    foreColorForTest.Color = CfcGlobals.StandardParaValueColor;
                    units.SpecificLayouts.Add(foreColorForTest);
                    WEElementSpecificForeColor foreColorForTestAndFromType = new WEElementSpecificForeColor();
                    foreColorForTestAndFromType.Name = "ForTestAndFromType";
                    foreColorForTestAndFromType.Color = CfcGlobals.TypeParaValueColor;
                    units.SpecificLayouts.Add(foreColorForTestAndFromType);

                    // use default color for test mode
                    WEElementSpecificBackColor backColorForTestMode = new WEElementSpecificBackColor();
                    backColorForTestMode.Name = "ForTest";
                    backColorForTestMode.Color = System.Drawing.Color.Empty;
                    units.SpecificLayouts.Add(backColorForTestMode);
                    WEElementSpecificBackColor backColorForTestModeAndFromType = new WEElementSpecificBackColor();
                    backColorForTestModeAndFromType.Name = "ForTestAndFromType";
                    backColorForTestModeAndFromType.Color = System.Drawing.Color.Empty;
                    units.SpecificLayouts.Add(backColorForTestModeAndFromType);

                    customElement.Header.InternalObjects.Add(units);
                }

                // finished creating

                customElement.ChildArea = new WEElementChildAreaData();
                // The child area starts at 1, which matches the header height of 1. Its normal and
                // selected colors are transparent, and children are aligned from the top.
                customElement.ChildArea.Start = 1;
                customElement.ChildArea.NormalColor = Color.Transparent;
                customElement.ChildArea.SelColor =Color.Transparent;
                customElement.ChildArea.Alignment = ChildAlign.FromTop;
                customElement.ChildArea.ChildPositions = new ChildPositions();

                // insert subarea child positions
                ChildPosition pos = new ChildPosition();
                // Output is the only child position and has ProportionalSize 100. Its name matches
                // this element's own ParentPosition.
                pos.ProportionalSize = 100;
                pos.Name = "Output";
                customElement.ChildArea.ChildPositions.Add(pos);

                // router data
                customElement.RouterData = new WEElementRouterData[1];
                // Routes with OutArea on Header only. UseMargin is not set here, so it keeps the
                // WEElementRouterData default, unlike the FreeMarginRight entries of the input
                // elements.
                WEElementRouterData routerDataH = new WEElementRouterData();
                routerDataH.RoutingType = ElementArea.RoutingTypes.OutArea;
                routerDataH.Elements = new List<string>();
                routerDataH.Elements.Add("Header");
                customElement.RouterData[0] = routerDataH;

                return customElement;
            }
        }
        #endregion
    }
}
