/*
 * Two static builders each return a new WEElementData that describes a structured input parameter
 * for the function chart editor: one with a visible one-row header, and one whose header is empty.
 * Each call reads flags from the caller's options list by membership test, then fills in the
 * element settings, the tooltip adapter list, the header's internal objects, a child area with one
 * "Input" slot and, in the visible variant, two router entries. Colors and font names are read
 * from CfcGlobals and CommonGlobals at call time, so a later change there affects only elements
 * built afterwards. No state is kept between calls, and the two methods do not depend on each
 * other or on call order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;


namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    internal partial class WEElementFactory : IDisposable
    {
        protected partial class DefaultTypes
        {
            #region structured in-parameter
            /// <summary>
            /// Builds the visible variant. The options list must not be null, because the first
            /// step calls Contains on it. The header gets between five and seven internal objects.
            /// With no options, the list is Level, Name, Separator, Pin and Value. With
            /// ShowDataTypes and ShowUnits both set, Type comes first and Unit sits between Pin and
            /// Value, which gives seven.
            /// </summary>
            public static WEElementData GetStructInParameter(IList<string> options)
            {
                WEElementData wEElementData = new WEElementData();

                // These three locals are reused for every internal object, layout and router
                // entry. Each new object is added to its owning list or array before the variable
                // is reassigned, so earlier objects are kept.
                WEElementInternalData wEElementInternalData;
                WEElementSpecificColor wEElementLayout;
                WEElementRouterData wEElementRouterData;

                // Each flag is true only if the options list holds that exact entry. An empty list
                // gives the plain layout: no data type text, no unit combo, and the name shown
                // instead of the comment.
                Boolean showDataTypes = options.Contains("ShowDataTypes");
                Boolean showUnits = options.Contains("ShowUnits");
                Boolean showComments = options.Contains("ShowParameterComments");

                #region wEElementData
                wEElementData.ServiceName = "";
                wEElementData.Size = new Size(8, 1);

                // The four SetValue entries are passed by position, so their order has to match
                // the WEElementSetValues constructor's parameter order.
                wEElementData.SetValues = new WEElementSetValues(
                    WEElementFactory.SetValue.ValueSet,
                    WEElementFactory.SetValue.ValueSet,
                    WEElementFactory.SetValue.Fill,
                    WEElementFactory.SetValue.ValueSet);
                wEElementData.Selectable = true;
                wEElementData.SelectionColor = CfcGlobals.SelectionFrameColor;
                wEElementData.SelectionLineSize = 2;
                wEElementData.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                wEElementData.AutoplaceLineSize = 1;
                // The element name "InPara" and the parent position "Input" are the same in both
                // builders. "Input" is also the name of the single ChildPosition that each builder
                // adds to its child area, so renaming one side means checking the other.
                wEElementData.Name = "InPara";
                wEElementData.ParentPosition = "Input";
                wEElementData.MultiSelectionFlag = 0;
                wEElementData.ConnectingPoint = WEElement.ConnectingPoint.CenterLeft;
                wEElementData.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;
                // The element cannot be deleted, moved or resized. CanDrag is still set to true
                // below, so drag support is configured separately from Movable.
                wEElementData.Deletable = false;
                wEElementData.Resizeable = BaseControl.ResizeableFlags.None;
                wEElementData.Movable = false;
                wEElementData.CanDrag = true;

                // The tooltip adapters are kept in the order they are added: name, type and
                // comment, then value and unit, then section type, and finally the target's object
                // tooltip. The "NewLine" entries separate these groups, so moving an entry across
                // a "NewLine" moves it into a different group.
                wEElementData.TooltipAdapters = new List<TooltipAdapterData>();
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));
                #endregion

                #region header
                // The header is created first and then used through a local alias. All later
                // header settings change the same object that wEElementData.Header refers to.
                wEElementData.Header = new WEElementHeaderData();
                WEElementHeaderData wEElementHeaderData = wEElementData.Header;

                wEElementHeaderData.Bounds = new Rectangle(0, 0, -1, 1);
                wEElementHeaderData.NormalColor = System.Drawing.Color.Transparent;
                wEElementHeaderData.SelColor = System.Drawing.Color.Transparent;
                // This string refers to the internal object named "Value", which is added last
                // below. If that object is renamed, this string has to change with it.
                wEElementHeaderData.InternalObjectToSelectWithControl = "Value";

                // The 5 is only the starting capacity. With both optional objects the list holds
                // seven entries and simply grows.
                wEElementHeaderData.InternalObjects = new List<WEElementInternalData>(5);

                // data type at the right border
                if (showDataTypes)
                {
                    // The data type text exists only when ShowDataTypes is set. Because it is
                    // added first, it comes before Level in the header list, and it is docked to
                    // the right at x 8.
                    wEElementInternalData = new WEElementInternalData(InternalType.StaticText);
                    wEElementInternalData.Attribute = "FunctionCharts.Type";
                    wEElementInternalData.Name = "Type";
                    wEElementInternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    // The online display modes copy the offline flags just set, so this object
                    // looks the same online and offline.
                    wEElementInternalData.DisplayModeOnline = wEElementInternalData.DisplayModeOffline;
                    wEElementInternalData.BackColor = Color.Transparent;
                    wEElementInternalData.ForeColor = CfcGlobals.DataTypeTextColor;
                    wEElementInternalData.FontName = CfcGlobals.FontNameStdParaAttribute;
                    wEElementInternalData.FontSize = 8;
                    wEElementInternalData.MinFontSize = 4;
                    wEElementInternalData.FontStyle = FontStyle.Italic;
                    wEElementInternalData.Cut = 2;
                    wEElementInternalData.Format = new StringFormat();
                    wEElementInternalData.Format.Alignment = StringAlignment.Near;
                    wEElementInternalData.Rect = new Rectangle(8, 0, 2, 1);
                    wEElementInternalData.DockStyle = WEElementFactory.DockStyle.Right;
                    wEElementHeaderData.InternalObjects.Add(wEElementInternalData);
                }

                // level at the left border
                wEElementInternalData = new WEElementInternalData(InternalType.Bitmap);
                // The level bitmap is the only header object here that sets a DockReference,
                // Frame. The others keep the default reference.
                wEElementInternalData.Attribute = "FunctionCharts.Editor.Level.Left";
                wEElementInternalData.Name = "Level";
                wEElementInternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                wEElementInternalData.DisplayModeOnline = wEElementInternalData.DisplayModeOffline;
                wEElementInternalData.Rect = new Rectangle(0, 0, -1, 1);
                wEElementInternalData.DockStyle = WEElementFactory.DockStyle.LeftTop;
                wEElementInternalData.DockReference = WEElementFactory.DockReference.Frame;
                wEElementHeaderData.InternalObjects.Add(wEElementInternalData);

                // name text in the middle, fills the part between level and pin
                wEElementInternalData = new WEElementInternalData(InternalType.StaticText);
                // The option changes both the bound attribute and the object's Name, "Name" or
                // "Comment". Any lookup of this object by name must handle both values.
                if (!showComments)
                {
                    wEElementInternalData.Attribute = "FunctionCharts.Name";
                    wEElementInternalData.Name = "Name";
                }
                else
                {
                    wEElementInternalData.Attribute = "FunctionCharts.CommentInstanceOrTypeOrName";
                    wEElementInternalData.Name = "Comment";
                }
                wEElementInternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                wEElementInternalData.DisplayModeOnline = wEElementInternalData.DisplayModeOffline;
                wEElementInternalData.BackColor = Color.Transparent;
                // The name text takes its color from CommonGlobals. The other header objects read
                // their colors from CfcGlobals.
                wEElementInternalData.ForeColor = Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.CommonGlobals.TextColor;
                wEElementInternalData.FontName = CfcGlobals.FontNameStdParaAttribute;
                wEElementInternalData.FontSize = 8;
                wEElementInternalData.MinFontSize = 4;
                wEElementInternalData.Format = new StringFormat();
                wEElementInternalData.Format.Alignment = StringAlignment.Near;
                // The name text uses DockStyle FillFromLeft, while the pin, unit and value use
                // AddLeftTop. This is the only object here set to fill.
                wEElementInternalData.Rect = new Rectangle(-1, 0, 1, 1);
                wEElementInternalData.DockStyle = WEElementFactory.DockStyle.FillFromLeft;
                wEElementHeaderData.InternalObjects.Add(wEElementInternalData);

                // separator/line at the bottom
                wEElementInternalData = new WEElementInternalData(InternalType.Line);
                wEElementInternalData.Name = "Separator";
                // The separator is the only header object shown in DisplayModes.All. The others
                // are limited to Normal, Connected and ConnectedInvalid, or to a subset of those.
                wEElementInternalData.DisplayModeOffline = WEElement.DisplayModes.All;
                wEElementInternalData.DisplayModeOnline = wEElementInternalData.DisplayModeOffline;
                wEElementInternalData.ForeColor = CfcGlobals.ParaSeparatorColor;
                wEElementInternalData.BackColor = Color.Transparent;
                wEElementInternalData.LineWidth = 1;
                // The two-point array has to exist before both indexes are written. The points run
                // from (0, 1) to (-1, 1), and the Rect uses the same -1 width as the header
                // bounds.
                wEElementInternalData.Line = new PointF[2];
                wEElementInternalData.DockStyle = WEElementFactory.DockStyle.Bottom;
                wEElementInternalData.Line[0] = new PointF(0, 1);
                wEElementInternalData.Line[1] = new PointF(-1, 1);
                wEElementInternalData.Rect = new RectangleF(0, 0, -1, 1);
                wEElementHeaderData.InternalObjects.Add(wEElementInternalData);

                // pin at the inner left border
                wEElementInternalData = new WEElementInternalData(InternalType.Pin);
                // The pin draws a horizontal line from x 0 to x 100 at y 50, with a selection
                // width of 3. SelectWithParent ties its selection to the element's own selection.
                wEElementInternalData.Name = "Pin";
                wEElementInternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                wEElementInternalData.DisplayModeOnline = wEElementInternalData.DisplayModeOffline;
                wEElementInternalData.ForeColor = CfcGlobals.ConnectionLineColor;
                wEElementInternalData.BackColor = CfcGlobals.ConnectionLineColor;
                wEElementInternalData.SelLineWidth = 3;
                wEElementInternalData.SelectWithParent = true;
                wEElementInternalData.DockStyle = WEElementFactory.DockStyle.AddLeftTop;
                wEElementInternalData.Line = new PointF[2];
                wEElementInternalData.Line[0] = new PointF(0, 50);
                wEElementInternalData.Line[1] = new PointF(100, 50);
                wEElementInternalData.Rect = new RectangleF(0, 0, 1, 1);
                wEElementHeaderData.InternalObjects.Add(wEElementInternalData);

                // The unit combo exists only when ShowUnits is set. It is added after Pin and
                // before Value, so with AddLeftTop docking it is placed between those two objects.
                if (showUnits)
                {
                    // unit behind the value/pin, left of the right border
                    wEElementInternalData = new WEElementInternalData(InternalType.ComboBox);
                    wEElementInternalData.Attribute = "FunctionCharts.UnitFirstMember";
                    wEElementInternalData.Name = "Unit";
                    // Offline, the unit is not shown in Connected mode. Online, Connected is added
                    // to the flags, so the unit still shows there.
                    wEElementInternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.ConnectedInvalid;
                    wEElementInternalData.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    wEElementInternalData.BackColor = Color.Transparent;
                    wEElementInternalData.ForeColor = CfcGlobals.StandardParaValueColor;
                    // The unit's ForeColorSet is ValueSet, while the value combo below uses
                    // UseDBValue. The two combos therefore take their foreground color from
                    // different sources.
                    wEElementInternalData.ForeColorSet = WEElementFactory.SetValue.ValueSet;
                    wEElementInternalData.FontName = CfcGlobals.FontNameStdParaAttribute;
                    wEElementInternalData.FontSize = 8;
                    wEElementInternalData.MinFontSize = 4;
                    wEElementInternalData.Format = new StringFormat();
                    wEElementInternalData.Format.Alignment = StringAlignment.Far;
                    wEElementInternalData.Rect = new Rectangle(0, 0, -1, 1);
                    wEElementInternalData.DockStyle = WEElementFactory.DockStyle.AddLeftTop;
                    wEElementInternalData.Validate = true;

                    // The local is typed as WEElementSpecificColor, so it can hold both the
                    // fore-color and back-color subclasses. "ForTestAndFromType" appears twice,
                    // once as a fore color and once as a back color, which is allowed because they
                    // are different layout kinds.
                    wEElementLayout = new WEElementSpecificForeColor();
                    wEElementLayout.Name = "FromType";
                    wEElementLayout.Color = CfcGlobals.TypeParaValueColor;
                    wEElementInternalData.SpecificLayouts.Add(wEElementLayout);
                    wEElementLayout = new WEElementSpecificForeColor();
                    wEElementLayout.Name = "ForTestAndFromType";
                    wEElementLayout.Color = CfcGlobals.TypeParaValueColor;
                    wEElementInternalData.SpecificLayouts.Add(wEElementLayout);
                    wEElementLayout = new WEElementSpecificForeColor();
                    // In the "Connected" layout the unit text is drawn transparent.
                    wEElementLayout.Name = "Connected";
                    wEElementLayout.Color = Color.Transparent;
                    wEElementInternalData.SpecificLayouts.Add(wEElementLayout);
                    // Both "ForTest" back-color layouts use Color.Empty rather than
                    // Color.Transparent. The two are different Color values.
                    wEElementLayout = new WEElementSpecificBackColor();
                    wEElementLayout.Name = "ForTest";
                    wEElementLayout.Color = Color.Empty;
                    wEElementInternalData.SpecificLayouts.Add(wEElementLayout);
                    wEElementLayout = new WEElementSpecificBackColor();
                    wEElementLayout.Name = "ForTestAndFromType";
                    wEElementLayout.Color = Color.Empty;
                    wEElementInternalData.SpecificLayouts.Add(wEElementLayout);

                    wEElementHeaderData.InternalObjects.Add(wEElementInternalData);
                }

                // value on the left of the right border
                wEElementInternalData = new WEElementInternalData(InternalType.ComboBox);
                // The value combo is always added and is always the last header object. Its Name
                // "Value" is the target of InternalObjectToSelectWithControl.
                wEElementInternalData.Attribute = "FunctionCharts.ValueFirstMember";
                wEElementInternalData.Name = "Value";
                // The value uses the same display-mode split as the unit: offline it is hidden
                // when Connected, online it is shown there.
                wEElementInternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.ConnectedInvalid;
                wEElementInternalData.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                wEElementInternalData.BackColor = Color.Transparent;
                wEElementInternalData.ForeColor = CfcGlobals.StandardParaValueColor;
                wEElementInternalData.ForeColorSet = WEElementFactory.SetValue.UseDBValue;
                wEElementInternalData.FontName = CfcGlobals.FontNameStdParaAttribute;
                wEElementInternalData.FontSize = 8;
                wEElementInternalData.MinFontSize = 4;
                wEElementInternalData.Format = new StringFormat();
                wEElementInternalData.Format.Alignment = StringAlignment.Far;
                wEElementInternalData.Rect = new Rectangle(0, 0, -1, 1);
                // MaxSize caps the value at 12 by 1, while the unit has no cap.
                wEElementInternalData.MaxSize = new SizeF(12f, 1f);
                wEElementInternalData.DockStyle = WEElementFactory.DockStyle.AddLeftTop;
                wEElementInternalData.Validate = true;

                wEElementLayout = new WEElementSpecificForeColor();
                wEElementLayout.Name = "FromType";
                wEElementLayout.Color = CfcGlobals.TypeParaValueColor;
                wEElementInternalData.SpecificLayouts.Add(wEElementLayout);

                // The three online states "Online", "OnlineError" and "OnlineWarning" all use
                // OnlineParaValueColor for the foreground. Each state pairs that with its own back
                // color, so only the background tells them apart.
                wEElementLayout = new WEElementSpecificForeColor();
                wEElementLayout.Name = "Online";
                wEElementLayout.Color = CfcGlobals.OnlineParaValueColor;
                wEElementInternalData.SpecificLayouts.Add(wEElementLayout);
                wEElementLayout = new WEElementSpecificBackColor();
                wEElementLayout.Name = "Online";
                wEElementLayout.Color = CfcGlobals.OnlineBackParaValueColor;
                wEElementInternalData.SpecificLayouts.Add(wEElementLayout);

                wEElementLayout = new WEElementSpecificForeColor();
                wEElementLayout.Name = "OnlineError";
                wEElementLayout.Color = CfcGlobals.OnlineParaValueColor;
                wEElementInternalData.SpecificLayouts.Add(wEElementLayout);
                wEElementLayout = new WEElementSpecificBackColor();
                wEElementLayout.Name = "OnlineError";
                wEElementLayout.Color = CfcGlobals.OnlineBackErrorParaValueColor;
                wEElementInternalData.SpecificLayouts.Add(wEElementLayout);

                wEElementLayout = new WEElementSpecificForeColor();
                wEElementLayout.Name = "OnlineWarning";
                wEElementLayout.Color = CfcGlobals.OnlineParaValueColor;
                wEElementInternalData.SpecificLayouts.Add(wEElementLayout);
                wEElementLayout = new WEElementSpecificBackColor();
                wEElementLayout.Name = "OnlineWarning";
                wEElementLayout.Color = CfcGlobals.OnlineBackWarningParaValueColor;
                wEElementInternalData.SpecificLayouts.Add(wEElementLayout);

                // The two forcing states set only a back color. The value's foreground in those
                // states is left to its other settings.
                wEElementLayout = new WEElementSpecificBackColor();
                wEElementLayout.Name = "ForcingEnabled";
                wEElementLayout.Color = CfcGlobals.ForcingEnabledBackColor;
                wEElementInternalData.SpecificLayouts.Add(wEElementLayout);
                wEElementLayout = new WEElementSpecificBackColor();
                wEElementLayout.Name = "ForcingActive";
                wEElementLayout.Color = CfcGlobals.ForcingActiveBackColor;
                wEElementInternalData.SpecificLayouts.Add(wEElementLayout);

                wEElementHeaderData.InternalObjects.Add(wEElementInternalData);
                #endregion

                #region child area
                // The child area starts at 1 here and at 0 in the invisible variant. This matches
                // the header bounds height in each builder, 1 and 0.
                wEElementData.ChildArea = new WEElementChildAreaData();
                WEElementChildAreaData wEElementChildAreaData = wEElementData.ChildArea;

                wEElementChildAreaData.Start = 1;
                wEElementChildAreaData.NormalColor = Color.Transparent;
                wEElementChildAreaData.SelColor = Color.Transparent;

                wEElementChildAreaData.Alignment = WEElementFactory.ChildAlign.FromTop;
                wEElementChildAreaData.ChildPositions = new WEElementFactory.ChildPositions();

                // There is a single child slot, "Input", with ProportionalSize 100. It has the
                // same name as the ParentPosition that both builders give their elements.
                ChildPosition childPosition = new ChildPosition();
                childPosition.ProportionalSize = 100;
                childPosition.Name = "Input";
                wEElementChildAreaData.ChildPositions.Add(childPosition);
                #endregion

                #region router
                // The router array has exactly two slots, and both are filled below. Adding a
                // routing entry means enlarging this array.
                wEElementData.RouterData = new WEElementRouterData[2];

                wEElementRouterData = new WEElementRouterData();
                // The first router entry uses InArea routing over the "Header" area.
                wEElementRouterData.RoutingType = ElementArea.RoutingTypes.InArea;
                wEElementRouterData.Elements = new List<string>();
                wEElementRouterData.Elements.Add("Header");
                wEElementData.RouterData[0] = wEElementRouterData;

                wEElementRouterData = new WEElementRouterData();
                // The Parameter routing entry lists the unit and value attribute names together
                // with the "Pin" object name. The list is the same whether or not the unit combo
                // was added.
                wEElementRouterData.RoutingType = ElementArea.RoutingTypes.Parameter;
                wEElementRouterData.Elements = new List<string>();
                wEElementRouterData.Elements.Add("FunctionCharts.UnitFirstMember");
                wEElementRouterData.Elements.Add("FunctionCharts.ValueFirstMember");
                wEElementRouterData.Elements.Add("Pin");
                wEElementData.RouterData[1] = wEElementRouterData;
                #endregion

                // Each call returns a newly built object, so the caller can change it without
                // affecting elements built by other calls.
                return wEElementData;
            }
            #endregion

            #region invisible child structured in-parameter

            /// <summary>
            /// Builds the variant with an empty header. Its element settings and tooltip list are
            /// the same as in GetStructInParameter, but the size is -1 by 0, the header has no
            /// internal objects and no colors, the child area starts at 0, and no router data is
            /// assigned. As in the visible variant, options must not be null.
            /// </summary>
            public static WEElementData GetInvisibleChildStructInParameter(IList<string> options)
            {
                WEElementData wEElementData = new WEElementData();
                Boolean showDataTypes = options.Contains("ShowDataTypes");
                Boolean showUnits = options.Contains("ShowUnits");


                #region wEElementData
                wEElementData.ServiceName = "";
                // The size is -1 by 0, where the visible variant uses 8 by 1.
                wEElementData.Size = new Size(-1, 0);

                wEElementData.SetValues = new WEElementSetValues(
                    WEElementFactory.SetValue.ValueSet,
                    WEElementFactory.SetValue.ValueSet,
                    WEElementFactory.SetValue.Fill,
                    WEElementFactory.SetValue.ValueSet);
                wEElementData.Selectable = true;
                wEElementData.SelectionColor = CfcGlobals.SelectionFrameColor;
                wEElementData.SelectionLineSize = 2;
                wEElementData.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                wEElementData.AutoplaceLineSize = 1;
                // The name and parent position are the same as in the visible variant, so both
                // kinds fill the same "Input" slot.
                wEElementData.Name = "InPara";
                wEElementData.ParentPosition = "Input";
                wEElementData.MultiSelectionFlag = 0;
                wEElementData.ConnectingPoint = WEElement.ConnectingPoint.CenterLeft;
                wEElementData.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;
                wEElementData.Deletable = false;
                wEElementData.Resizeable = BaseControl.ResizeableFlags.None;
                wEElementData.Movable = false;
                wEElementData.CanDrag = true;

                // This tooltip list is the same as the visible variant's, group for group. Any
                // change to one list has to be made to both by hand.
                wEElementData.TooltipAdapters = new List<TooltipAdapterData>();
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                wEElementData.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));
                #endregion

                #region header
                wEElementData.Header = new WEElementHeaderData();
                WEElementHeaderData wEElementHeaderData = wEElementData.Header;

                // The header bounds have height 0 instead of 1. The header colors are not set
                // here, unlike in the visible variant.
                wEElementHeaderData.Bounds = new Rectangle(0, 0, -1, 0);
                wEElementHeaderData.InternalObjectToSelectWithControl = "Value";

                // The internal object list is created empty rather than left null, so code that
                // enumerates it finds nothing and does not fail.
                wEElementHeaderData.InternalObjects = new List<WEElementInternalData>();
                #endregion

                #region child area
                wEElementData.ChildArea = new WEElementChildAreaData();
                WEElementChildAreaData wEElementChildAreaData = wEElementData.ChildArea;

                // Start is 0 because this header has no height, so children begin at the top of
                // the element.
                wEElementChildAreaData.Start = 0;
                wEElementChildAreaData.NormalColor = Color.Transparent;
                wEElementChildAreaData.SelColor = Color.Transparent;

                wEElementChildAreaData.Alignment = WEElementFactory.ChildAlign.FromTop;
                wEElementChildAreaData.ChildPositions = new WEElementFactory.ChildPositions();

                // This is the same single "Input" slot, with ProportionalSize 100, as in the
                // visible variant.
                ChildPosition childPosition = new ChildPosition();
                childPosition.ProportionalSize = 100;
                childPosition.Name = "Input";
                wEElementChildAreaData.ChildPositions.Add(childPosition);
                #endregion

                // RouterData is never assigned in this builder, so it keeps whatever value
                // WEElementData gives it by default.
                return wEElementData;
            }
            #endregion
        }
    }
}
