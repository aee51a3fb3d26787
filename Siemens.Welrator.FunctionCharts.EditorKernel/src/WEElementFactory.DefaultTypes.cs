/*
 * Builds the display description for one child input-parameter row of a structured parameter in a
 * function chart editor. The row is a fixed 8-by-1 element that cannot be moved, resized or
 * deleted, and it attaches to its parent at the "Input" position. Three option strings from the
 * caller decide whether the row includes a data-type text, a unit combo box, and comment text in
 * place of the parameter name. The method fills a header list of drawable internal objects in a
 * fixed order, adds one child position and two router rows, and returns a new WEElementData on
 * each call.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Definition of WEElements 
    /// </summary>
    internal partial class WEElementFactory : IDisposable
    {
        ///<summary>
        /// Provides the standard types of WEElementData for CFC elements.
        ///</summary>
        protected partial class DefaultTypes
        {

            /// <summary>
            /// Definition of a structured input parameter WEElementData
            /// </summary>
            public static WEElementData GetChildStructInParameter(IList<string> options)
            {
  
                // elementData is the only result; every step below writes into it. The three
                // locals after it are scratch variables that are reassigned for each internal
                // object, specific layout, child position and router row, so none of them keeps a
                // value between steps.
                WEElementData elementData = new WEElementData();
                // data type
                WEElementInternalData _data;
                // value layout specification
                WEElementSpecificColor _specificLayoutBackColor;
                // data definition of the header router
                WEElementRouterData _routerData;
                // child position
                ChildPosition _childPosition;

                // The options are matched as exact strings with Contains, so an entry that differs
                // in spelling or case leaves its feature off. An empty list gives name text with
                // no data type and no unit cell. A null list throws here, before any setting is
                // made.
                bool showDataTypes      = options.Contains("ShowDataTypes");
                bool showUnits          = options.Contains("ShowUnits");
                bool showParameterComments  = options.Contains("ShowParameterComments");

                // service name for system behaviors (mostly unused)
                elementData.ServiceName = "";
                // size
                elementData.Size = new Size(8, 1);
                // set values
                elementData.SetValues = new WEElementSetValues(
                    SetValue.ValueSet,  //location
                    SetValue.ValueSet,  //size
                    SetValue.Fill,       //selectionColor (and line width)
                    SetValue.ValueSet   //dockStyle
                    );
                //selectable
                elementData.Selectable = true;
                //selection color
                elementData.SelectionColor = CfcGlobals.SelectionFrameColor;
                //selection line size
                elementData.SelectionLineSize = 2;
                //autoplace color
                elementData.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                //autoplace line size
                elementData.AutoplaceLineSize = 1;

                // name
                elementData.Name = "InPara";
                // parent position: Input
                elementData.ParentPosition = "Input";

                // multiSelectionFlag (no multi selection)
                elementData.MultiSelectionFlag = 0;
                // connectingPoint (CenterLeft)
                elementData.ConnectingPoint = WEElement.ConnectingPoint.CenterLeft;
                // specialBehaviour
                elementData.SpecialBehaviour = SpecialBehaviour.None;
                // deletable
                elementData.Deletable = false;
                // resizeable (none)
                elementData.Resizeable = BaseControl.ResizeableFlags.None;
                // movable
                elementData.Movable = false;
                // can drag
                elementData.CanDrag = true;

                // tooltip adapters
                elementData.TooltipAdapters = new List<TooltipAdapterData>();
                // full name
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Path"));
                // type
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                // comment 
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                // linebreak
                elementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                // Value
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                // Unit
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                // linebreak
                elementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                // Section
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                // The adapters are stored in the order they are added, and the "NewLine" entries
                // split them into groups. The last group holds only the "Target.ObjectTooltip"
                // adapter, after the section type.
                elementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));

                // header area
                elementData.Header = new WEElementHeaderData();
                // bounds
                elementData.Header.Bounds = new Rectangle(0, 0, -1, 1);
                // normal color
                elementData.Header.NormalColor = Color.Transparent;
                // selected color
                elementData.Header.SelColor = Color.Transparent;
                // object to select with control
                elementData.Header.InternalObjectToSelectWithControl = "Value";
                // internal objects
                elementData.Header.InternalObjects = new List<WEElementInternalData>(5);

                // data type (field header, as last element)
                if (showDataTypes)
                {
                    // The data-type text is the first object added to the header list, but it
                    // docks on the right, as the comment above it says. Its Rect starts at x 8,
                    // which equals the element width from Size(8, 1), and it is 2 wide and 1 high.
                    _data = new WEElementInternalData(InternalType.StaticText);
                    _data.Attribute = "FunctionCharts.Type";
                    _data.Name = "Type";
                    _data.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    _data.DisplayModeOnline = _data.DisplayModeOffline;
                    _data.BackColor = Color.Transparent;
                    _data.ForeColor = CfcGlobals.DataTypeTextColor;
                    _data.FontName = CfcGlobals.FontNameStdParaAttribute;
                    _data.FontSize = 8;
                    _data.MinFontSize = 4;
                    _data.FontStyle = FontStyle.Italic;
                    _data.Cut = 2;
                    _data.Format = new StringFormat();
                    _data.Format.Alignment = StringAlignment.Near;
                    _data.Rect = new Rectangle(8, 0, 2, 1); //Right value
                    _data.DockStyle = DockStyle.Right;
                    elementData.Header.InternalObjects.Add(_data);
                }

                // structured icon
                _data = new WEElementInternalData(InternalType.Bitmap);
                // The level bitmap docks at LeftTop against the Frame reference. The other header
                // objects set no DockReference. Its Rect uses the same -1 width as the header
                // Bounds.
                _data.Attribute = "FunctionCharts.Editor.Level.Left";
                _data.Name = "Level";
                _data.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                _data.DisplayModeOnline = _data.DisplayModeOffline;
                _data.Rect = new Rectangle(0, 0, -1, 1); // Left value
                _data.DockStyle = DockStyle.LeftTop;
                _data.DockReference = DockReference.Frame;
                elementData.Header.InternalObjects.Add(_data);

                // name or comment
                _data = new WEElementInternalData(InternalType.StaticText);
                // Turning on ShowParameterComments changes the bound attribute and also the object
                // Name, so any lookup of this text object by Name finds "Comment" in that mode and
                // "Name" otherwise.
                if ( ! showParameterComments)
                {
                    _data.Attribute = "FunctionCharts.Name";
                    _data.Name = "Name";
                }
                else
                {
                    _data.Attribute = "FunctionCharts.CommentInstanceOrTypeOrName";
                    _data.Name = "Comment";
                }
                // The text is shown in Normal, Connected and ConnectedInvalid modes, both offline
                // and online, because the online value is copied from the offline one.
                _data.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                _data.DisplayModeOnline = _data.DisplayModeOffline;
                _data.BackColor = Color.Transparent;
                _data.ForeColor = CommonGlobals.TextColor;
                _data.FontName = CfcGlobals.FontNameStdParaAttribute;
                _data.FontSize = 8;
                _data.MinFontSize = 4;
                _data.Format = new StringFormat();
                _data.Format.Alignment = StringAlignment.Near;
                _data.Rect = new Rectangle(-1, 0, 1, 1); // Fill, left from "Right"
                _data.DockStyle = DockStyle.FillFromLeft;
                elementData.Header.InternalObjects.Add(_data);

                // separator
                _data = new WEElementInternalData(InternalType.Line);
                // The separator uses DisplayModes.All, so it is drawn in every mode. Most other
                // header objects list only Normal, Connected and ConnectedInvalid.
                _data.Name = "Separator";
                _data.DisplayModeOffline = WEElement.DisplayModes.All;
                _data.DisplayModeOnline = _data.DisplayModeOffline;
                _data.ForeColor = CfcGlobals.ParaSeparatorColor;
                _data.BackColor = Color.Transparent;
                _data.LineWidth = 1;
                _data.Line = new PointF[2];
                _data.DockStyle = DockStyle.Bottom;
                // The line runs from (0, 1) to (-1, 1), docked at the Bottom. Its end x of -1
                // matches the -1 width of its Rect.
                _data.Line[0] = new PointF(0, 1);
                _data.Line[1] = new PointF(-1, 1);
                _data.Rect = new RectangleF(0, 0, -1, 1);
                elementData.Header.InternalObjects.Add(_data);

                // input connection pin
                _data = new WEElementInternalData(InternalType.Pin);
                // The pin draws a horizontal stroke from (0, 50) to (100, 50) inside a 1-by-1
                // Rect. Its fore and back colours both use the connection-line colour, and its
                // selected line width is 3.
                _data.Name = "Pin";
                _data.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                _data.DisplayModeOnline = _data.DisplayModeOffline;
                _data.ForeColor = CfcGlobals.ConnectionLineColor;
                _data.BackColor = CfcGlobals.ConnectionLineColor;
                _data.SelLineWidth = 3;
                // SelectWithParent ties the pin's selection to the element rather than letting the
                // pin be selected on its own.
                _data.SelectWithParent = true;
                // The pin, the unit cell and the value cell all dock with AddLeftTop. They are
                // added in that order, so list order sets their order.
                _data.DockStyle = DockStyle.AddLeftTop;
                _data.Line = new PointF[2];
                _data.Line[0] = new PointF(0, 50);
                _data.Line[1] = new PointF(100, 50);
                _data.Rect = new RectangleF(0, 0, 1, 1);
                elementData.Header.InternalObjects.Add(_data);

                // unit cell
                if (showUnits)
                {
                    // The unit cell is added only when ShowUnits is set. Offline it is shown only
                    // in Normal and ConnectedInvalid modes; online it is also shown in Connected
                    // mode, like the value cell.
                    _data = new WEElementInternalData(InternalType.ComboBox);
                    _data.Attribute = "FunctionCharts.UnitFirstMember";
                    _data.Name = "Unit";
                    _data.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.ConnectedInvalid;
                    _data.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    _data.BackColor = Color.Transparent;
                    _data.ForeColor = CfcGlobals.StandardParaValueColor;
                    // ForeColorSet is ValueSet here, while the value cell below uses UseDBValue.
                    _data.ForeColorSet = SetValue.ValueSet;
                    _data.FontName = CfcGlobals.FontNameStdParaAttribute;
                    _data.FontSize = 8;
                    _data.MinFontSize = 4;
                    _data.Format = new StringFormat();
                    _data.Format.Alignment = StringAlignment.Far;
                    _data.Rect = new Rectangle(0, 0, -1, 1);
                    _data.DockStyle = DockStyle.AddLeftTop;
                    _data.Validate = true;
                    // specific layouts
                    //  - from type
                    _specificLayoutBackColor = new WEElementSpecificForeColor();
                    // Specific layouts are identified by Name. The unit cell gets three
                    // fore-colour entries (FromType, ForTestAndFromType, Connected) and two
                    // back-colour entries (ForTest, ForTestAndFromType). One name can therefore
                    // appear once as a fore colour and once as a back colour. The
                    // WEElementSpecificColor local holds both fore and back instances.
                    _specificLayoutBackColor.Name = "FromType";
                    _specificLayoutBackColor.Color = CfcGlobals.TypeParaValueColor;
                    _data.SpecificLayouts.Add(_specificLayoutBackColor);
                    //  - for test and from type
                    _specificLayoutBackColor = new WEElementSpecificForeColor();
                    _specificLayoutBackColor.Name = "ForTestAndFromType";
                    _specificLayoutBackColor.Color = CfcGlobals.TypeParaValueColor;
                    _data.SpecificLayouts.Add(_specificLayoutBackColor);
                    //  - connected 
                    _specificLayoutBackColor = new WEElementSpecificForeColor();
                    // Connected sets the unit text fore colour to Transparent.
                    _specificLayoutBackColor.Name = "Connected";
                    _specificLayoutBackColor.Color = Color.Transparent;
                    _data.SpecificLayouts.Add(_specificLayoutBackColor);
                    //  - for test
                    _specificLayoutBackColor = new WEElementSpecificBackColor();
                    // ForTest and ForTestAndFromType back colours use Color.Empty, which
                    // System.Drawing treats as a separate value from Color.Transparent.
                    _specificLayoutBackColor.Name = "ForTest";
                    _specificLayoutBackColor.Color = Color.Empty;
                    _data.SpecificLayouts.Add(_specificLayoutBackColor);
                    //  - for test and from type
                    _specificLayoutBackColor = new WEElementSpecificBackColor();
                    _specificLayoutBackColor.Name = "ForTestAndFromType";
                    _specificLayoutBackColor.Color = Color.Empty;
                    _data.SpecificLayouts.Add(_specificLayoutBackColor);
                    elementData.Header.InternalObjects.Add(_data);

                }

                // value cell
                _data = new WEElementInternalData(InternalType.ComboBox);
                // The value cell is always added and is always the last header object, whatever
                // options are given.
                _data.Attribute = "FunctionCharts.ValueFirstMember";
                // The Name "Value" must stay equal to Header.InternalObjectToSelectWithControl set
                // above, which refers to this object by that string.
                _data.Name = "Value";
                _data.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.ConnectedInvalid;
                _data.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                _data.BackColor = Color.Transparent;
                _data.ForeColor = CfcGlobals.StandardParaValueColor;
                // UseDBValue sets where this cell's fore colour comes from. The unit cell uses
                // ValueSet instead.
                _data.ForeColorSet = SetValue.UseDBValue;
                _data.FontName = CfcGlobals.FontNameStdParaAttribute;
                _data.FontSize = 8;
                _data.MinFontSize = 4;
                _data.Format = new StringFormat();
                _data.Format.Alignment = StringAlignment.Far;
                _data.Rect = new Rectangle(0, 0, -1, 1);
                // MaxSize caps this cell at 12 by 1, which is wider than the element's own width
                // of 8.
                _data.MaxSize = new SizeF(12, 1);
                _data.DockStyle = DockStyle.AddLeftTop;
                _data.Validate = true;
                // specific layouts
                //  - from type
                _specificLayoutBackColor = new WEElementSpecificForeColor();
                // FromType sets only a fore colour. Each online state (Online, OnlineError,
                // OnlineWarning) gets a pair of entries under the same name. The fore colour is
                // always OnlineParaValueColor, and the back colour differs by state.
                _specificLayoutBackColor.Name = "FromType";
                _specificLayoutBackColor.Color = CfcGlobals.TypeParaValueColor;
                _data.SpecificLayouts.Add(_specificLayoutBackColor);
                //  - online
                _specificLayoutBackColor = new WEElementSpecificForeColor();
                _specificLayoutBackColor.Name = "Online";
                _specificLayoutBackColor.Color = CfcGlobals.OnlineParaValueColor;
                _data.SpecificLayouts.Add(_specificLayoutBackColor);
                //  - online
                _specificLayoutBackColor = new WEElementSpecificBackColor();
                _specificLayoutBackColor.Name = "Online";
                _specificLayoutBackColor.Color = CfcGlobals.OnlineBackParaValueColor;
                _data.SpecificLayouts.Add(_specificLayoutBackColor);
                //  - error
                _specificLayoutBackColor = new WEElementSpecificForeColor();
                _specificLayoutBackColor.Name = "OnlineError";
                _specificLayoutBackColor.Color = CfcGlobals.OnlineParaValueColor;
                _data.SpecificLayouts.Add(_specificLayoutBackColor);
                //  - error
                _specificLayoutBackColor = new WEElementSpecificBackColor();
                _specificLayoutBackColor.Name = "OnlineError";
                _specificLayoutBackColor.Color = CfcGlobals.OnlineBackErrorParaValueColor;
                _data.SpecificLayouts.Add(_specificLayoutBackColor);
                //  - warning
                _specificLayoutBackColor = new WEElementSpecificForeColor();
                _specificLayoutBackColor.Name = "OnlineWarning";
                _specificLayoutBackColor.Color = CfcGlobals.OnlineParaValueColor;
                _data.SpecificLayouts.Add(_specificLayoutBackColor);
                //  - warning
                _specificLayoutBackColor = new WEElementSpecificBackColor();
                _specificLayoutBackColor.Name = "OnlineWarning";
                _specificLayoutBackColor.Color = CfcGlobals.OnlineBackWarningParaValueColor;
                _data.SpecificLayouts.Add(_specificLayoutBackColor);
                //  - force enabled
                _specificLayoutBackColor = new WEElementSpecificBackColor();
                // ForcingEnabled and ForcingActive set only back colours, so the fore colour in
                // those layouts comes from the other settings of this cell.
                _specificLayoutBackColor.Name = "ForcingEnabled";
                _specificLayoutBackColor.Color = CfcGlobals.ForcingEnabledBackColor;
                _data.SpecificLayouts.Add(_specificLayoutBackColor);
                //  - force active
                _specificLayoutBackColor = new WEElementSpecificBackColor();
                _specificLayoutBackColor.Name = "ForcingActive";
                _specificLayoutBackColor.Color = CfcGlobals.ForcingActiveBackColor;
                _data.SpecificLayouts.Add(_specificLayoutBackColor);
                // The header list ends with five to seven objects. With no options it holds Level,
                // Name, Separator, Pin and Value, which fills the initial capacity of 5. With both
                // ShowDataTypes and ShowUnits it holds Type, Level, Name, Separator, Pin, Unit and
                // Value, which is 7 objects, and the list grows past its capacity.
                elementData.Header.InternalObjects.Add(_data);

                // child area
                elementData.ChildArea = new WEElementChildAreaData();
                // start
                elementData.ChildArea.Start = 1;
                // normal color
                elementData.ChildArea.NormalColor = Color.Transparent;
                // selected color
                elementData.ChildArea.SelColor = Color.Transparent;
                // alignment
                elementData.ChildArea.Alignment = ChildAlign.FromTop;
                // child positions
                elementData.ChildArea.ChildPositions = new ChildPositions();
                // The child area has a single position that takes the full proportional size of
                // 100. Its name "Input" equals the ParentPosition this element declares for
                // itself.
                _childPosition = new ChildPosition();
                _childPosition.ProportionalSize = 100;
                _childPosition.Name = "Input";
                elementData.ChildArea.ChildPositions.Add(_childPosition);

                // router data (header and child area)
                elementData.RouterData = new WEElementRouterData[2];
                // _row 1
                _routerData = new WEElementRouterData();
                // The two rows fill the two-slot RouterData array exactly, so adding a row means
                // resizing the array. Row 0 routes within the area named "Header".
                _routerData.RoutingType = ElementArea.RoutingTypes.InArea;
                _routerData.Elements = new List<string>();
                _routerData.Elements.Add("Header");
                elementData.RouterData[0] = _routerData;
                // _row 2
                _routerData = new WEElementRouterData();
                // The Parameter row mixes two attribute strings with the internal object name
                // "Pin". The unit attribute is listed even when ShowUnits leaves the unit cell out
                // of the header.
                _routerData.RoutingType = ElementArea.RoutingTypes.Parameter;
                _routerData.Elements = new List<string>();
                _routerData.Elements.Add("FunctionCharts.UnitFirstMember");
                _routerData.Elements.Add("FunctionCharts.ValueFirstMember");
                _routerData.Elements.Add("Pin");
                elementData.RouterData[1] = _routerData;

                // Each call builds new lists, StringFormat objects and layouts, so callers can
                // change the returned data without affecting data returned by other calls.
                return elementData;

            }
        }

    }
}
