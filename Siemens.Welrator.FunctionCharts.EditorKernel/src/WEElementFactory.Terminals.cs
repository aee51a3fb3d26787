/*
 * Builds layout definitions (WEElementData) for an input terminal, an output terminal and a
 * variant of the medium block. Each Get method creates a fresh definition on every call. It reads
 * only constant colours and font names from CfcGlobals and CommonGlobals, so calls share no state
 * and can come in any order. The two terminal builders set element-level flags, a tooltip adapter
 * list and a header made of an ordered list of internal objects, then add router data. The
 * "ShowDataTypes" and "ShowUnits" entries in the options list decide whether a type text and a
 * unit combo box are added. GetMultiTypeBlock takes GetMediumBlock's definition and swaps its
 * first "Type" object in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Collections;
using static Siemens.Welrator.FunctionCharts.EditorKernel.WEElement;
using static Siemens.Welrator.FunctionCharts.EditorKernel.BaseControl;

namespace Siemens.Welrator.FunctionCharts.EditorKernel {
    internal partial class WEElementFactory : IDisposable {
        protected partial class DefaultTypes {
            /// <summary>
            /// Returns the input-side terminal definition: connecting point on the left, an
            /// optional type text, a comment text, a separator line, a pin, an optional unit combo
            /// box and a value combo box, in that list order. With neither option set the header
            /// holds 4 objects; with both set it holds 6.
            /// </summary>
            public static WEElementFactory.WEElementData GetInTerminal(IList<string> options) {
                var elDefinition = new WEElementData();
                // Only exact entries "ShowDataTypes" and "ShowUnits" in the options list have any
                // effect, and all other entries are ignored. A null list throws
                // NullReferenceException here, because Contains is called on it.
                var showDatatype = options.Contains("ShowDataTypes");
                var showUnit = options.Contains("ShowUnits");
              
                elDefinition.ServiceName = "";
                elDefinition.Size = new Size(8, 1);
                // Of the four SetValues entries, the third is Fill and the rest are ValueSet;
                // GetOutTerminal passes the same four.
                elDefinition.SetValues = new WEElementSetValues(SetValue.ValueSet, SetValue.ValueSet, SetValue.Fill, SetValue.ValueSet);
                elDefinition.Selectable = true;
                elDefinition.SelectionColor = CfcGlobals.SelectionFrameColor;
                elDefinition.SelectionLineSize = 2;
                elDefinition.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                elDefinition.AutoplaceLineSize = 1;
                elDefinition.Name = "InTerminal";
                // ParentPosition "Input" and the left connecting point are the two element-level
                // settings that differ from GetOutTerminal, along with Name.
                elDefinition.ParentPosition = "Input";
                elDefinition.MultiSelectionFlag = 0;
                elDefinition.ConnectingPoint = ConnectingPoint.CenterLeft;
                elDefinition.SpecialBehaviour = SpecialBehaviour.None;
                // The element can't be deleted, resized or moved, but CanDrag is still true, so a
                // drag can begin from it even though it stays in place.
                elDefinition.Deletable = false;
                elDefinition.Resizeable = BaseControl.ResizeableFlags.None;
                elDefinition.Movable = false;
                elDefinition.CanDrag = true;
                // Adapters are kept in list order. The "NewLine" entries split them into four
                // groups: name/type/comment, value/unit, section type, then the target object's
                // own tooltip. GetOutTerminal builds an identical list.
                elDefinition.TooltipAdapters = new List<TooltipAdapterData>();
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));
                elDefinition.Header = new WEElementHeaderData();
                // The header uses -1 as its width; the separator, value and unit rects below use
                // the same -1 width value.
                elDefinition.Header.Bounds = new Rectangle(0, 0, -1, 1);
                elDefinition.Header.NormalColor = Color.Transparent;
                elDefinition.Header.SelColor = Color.Transparent;
                // This string must match the Name of the value combo box added further down
                // ("Value"); renaming that object without changing this leaves the selection link
                // pointing at nothing. GetOutTerminal does not set it.
                elDefinition.Header.InternalObjectToSelectWithControl = "Value";
                // The 4 is only the starting capacity. The list grows to 5 or 6 entries when one
                // or both options are on.
                elDefinition.Header.InternalObjects = new List<WEElementInternalData>(4);

                // When present, the type text is the first entry, so every later object's index
                // moves up by one.
                if(showDatatype) {
                    //type
                    WEElementInternalData first = new WEElementInternalData(WEElementFactory.InternalType.StaticText);
                    first.Attribute = "FunctionCharts.Type";
                    first.Name = "Type";
                    first.DisplayModeOffline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                    first.DisplayModeOnline = first.DisplayModeOffline;
                    first.BackColor = Color.Transparent;
                    first.ForeColor = CfcGlobals.DataTypeTextColor;
                    first.FontName = CfcGlobals.FontNameStdParaAttribute;
                    first.FontSize = 8;
                    first.MinFontSize = 4;
                    first.FontStyle = FontStyle.Italic;
                    first.Cut = 2;
                    first.Format = new StringFormat();
                    first.Format.Alignment = StringAlignment.Near;
                    // Placed at x 8 with width 2 and docked Right, with Near alignment. The output
                    // terminal mirrors this with x 0, DockStyle.Left and Far alignment.
                    first.Rect = new Rectangle(8, 0, 2, 1);
                    first.DockStyle = DockStyle.Right;
                    elDefinition.Header.InternalObjects.Add(first);
                }

                //comment
                WEElementInternalData comment = new WEElementInternalData(WEElementFactory.InternalType.StaticText);
                // The displayed comment binds to "CommentInstanceOrTypeOrName", while the tooltip
                // list above uses "CommentInstanceOrType"; the two keys differ, so changing one
                // leaves the other as it is.
                comment.Attribute = "FunctionCharts.CommentInstanceOrTypeOrName";
                comment.Name = "Comment";
                comment.DisplayModeOffline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                comment.DisplayModeOnline = comment.DisplayModeOffline;
                comment.BackColor = Color.Transparent;
                comment.ForeColor = CommonGlobals.TextColor;
                comment.FontName = CfcGlobals.FontNameStdParaAttribute;
                comment.FontSize = 8;
                comment.MinFontSize = 4;
                comment.Format = new StringFormat();
                comment.Format.Alignment = StringAlignment.Near;
                comment.Rect = new Rectangle(0, 0, 1, 1);
                // The comment text is the only object docked FillFromLeft in this header, and it
                // has no MaxSize.
                comment.DockStyle = DockStyle.FillFromLeft;
                elDefinition.Header.InternalObjects.Add(comment);

                //separate line
                WEElementInternalData seperator = new WEElementInternalData(InternalType.Line);
                seperator.Name = "Separator";
                // DisplayModes.All makes the separator show in every mode, unlike the other
                // objects, which list their modes one by one.
                seperator.DisplayModeOffline = DisplayModes.All;
                seperator.DisplayModeOnline = seperator.DisplayModeOffline;
                // Here the line takes its colour from ForeColor with a transparent BackColor.
                // GetOutTerminal sets the same pair the other way round and gives its separator no
                // Rect.
                seperator.ForeColor = CfcGlobals.ParaSeparatorColor;
                seperator.BackColor = Color.Transparent;
                seperator.LineWidth = 1;
                seperator.Line = new System.Drawing.PointF[2];
                seperator.DockStyle = DockStyle.Bottom;
                seperator.Line[0] = new PointF(0f, 1f);
                seperator.Line[1] = new PointF(-1f, 1f);
                seperator.Rect = new System.Drawing.RectangleF(0f, 0f, -1f, 1f);
                elDefinition.Header.InternalObjects.Add(seperator);

                //pin
                WEElementInternalData pin = new WEElementInternalData(InternalType.Pin);
                pin.Name = "Pin";
                pin.DisplayModeOffline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                pin.DisplayModeOnline = pin.DisplayModeOffline;
                pin.ForeColor = CfcGlobals.ConnectionLineColor;
                pin.BackColor = CfcGlobals.ConnectionLineColor;
                pin.SelLineWidth = 3;
                pin.SelectWithParent = true;
                // AddLeftTop here against AddRightTop in GetOutTerminal is what puts the pin on
                // the opposite side of each terminal.
                pin.DockStyle = DockStyle.AddLeftTop;
                pin.Line = new System.Drawing.PointF[2];
                pin.Line[0] = new PointF(0f, 50f);
                pin.Line[1] = new PointF(100f, 50f);
                pin.Rect = new System.Drawing.RectangleF(0f, 0f, 1f, 1f);
                elDefinition.Header.InternalObjects.Add(pin);

                // The unit combo box sits between the pin and the value combo box in list order.
                // In GetOutTerminal the value comes first and the unit follows it.
                if (showUnit) {
                    //unit
                    WEElementInternalData third = new WEElementInternalData(WEElementFactory.InternalType.ComboBox);
                    third.Attribute = "FunctionCharts.UnitFirstMember";
                    third.Name = "Unit";
                    // The offline mask leaves out Connected while the online mask includes it, so
                    // a connected terminal hides the unit only offline.
                    third.DisplayModeOffline = DisplayModes.Normal | DisplayModes.ConnectedInvalid;
                    third.DisplayModeOnline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                    third.BackColor = Color.Transparent;
                    third.ForeColor = CfcGlobals.StandardParaValueColor;
                    // ForeColorSet is ValueSet for the unit, whereas the value combo box below
                    // uses UseDBValue.
                    third.ForeColorSet = SetValue.ValueSet;
                    third.FontName = CfcGlobals.FontNameStdParaAttribute;
                    third.FontSize = 8;
                    third.MinFontSize = 4;
                    third.Format = new StringFormat();
                    third.Format.Alignment = StringAlignment.Far;
                    third.Rect = new Rectangle(0, 0, -1, 1);
                    third.DockStyle = DockStyle.AddLeftTop;
                    third.Validate = true;

                    // Specific layouts are keyed by Name. The same name, such as
                    // "ForTestAndFromType", can appear once as a fore colour and once as a back
                    // colour, because they are separate entry types.
                    WEElementSpecificForeColor fctFromType = new WEElementSpecificForeColor();
                    fctFromType.Name = "FromType";
                    fctFromType.Color = CfcGlobals.TypeParaValueColor;
                    third.SpecificLayouts.Add(fctFromType);

                    WEElementSpecificForeColor fctForTestFromType = new WEElementSpecificForeColor();
                    fctForTestFromType.Name = "ForTestAndFromType";
                    fctForTestFromType.Color = CfcGlobals.TypeParaValueColor;
                    third.SpecificLayouts.Add(fctForTestFromType);

                    // Under the "Connected" layout the unit's fore colour becomes
                    // Color.Transparent.
                    WEElementSpecificForeColor fctConnected = new WEElementSpecificForeColor();
                    fctConnected.Name = "Connected";
                    fctConnected.Color = Color.Transparent;
                    third.SpecificLayouts.Add(fctConnected);

                    // Color.Empty is the default Color value (IsEmpty is true), which is not the
                    // same as Color.Transparent used elsewhere in this file.
                    WEElementSpecificBackColor fctForeTest = new WEElementSpecificBackColor();
                    fctForeTest.Name = "ForTest";
                    fctForeTest.Color = Color.Empty;
                    third.SpecificLayouts.Add(fctForeTest);

                    WEElementSpecificBackColor fctForTestAndFromType = new WEElementSpecificBackColor();
                    fctForTestAndFromType.Name = "ForTestAndFromType";
                    fctForTestAndFromType.Color = Color.Empty;
                    third.SpecificLayouts.Add(fctForTestAndFromType);

                    elDefinition.Header.InternalObjects.Add(third);
                }

                //value
                WEElementInternalData value = new WEElementInternalData(WEElementFactory.InternalType.ComboBox);
                value.Attribute = "FunctionCharts.ValueFirstMember";
                value.Name = "Value";
                // As with the unit, the Connected mode appears only in the online mask.
                value.DisplayModeOffline = DisplayModes.Normal | DisplayModes.ConnectedInvalid;
                value.DisplayModeOnline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                value.BackColor = Color.Transparent;
                value.ForeColor = CfcGlobals.StandardParaValueColor;
                value.ForeColorSet = SetValue.UseDBValue;
                value.FontName = CfcGlobals.FontNameStdParaAttribute;
                value.FontSize = 8;
                value.MinFontSize = 4;
                value.Format = new StringFormat();
                value.Format.Alignment = StringAlignment.Far;
                value.Rect = new Rectangle(0, 0, -1, 1);
                value.MaxSize = new SizeF(12f, 1f);
                value.DockStyle = DockStyle.AddLeftTop;
                value.Validate = true;

                // The value carries nine specific layouts. "FromType" sets a fore colour,
                // "Online", "OnlineError" and "OnlineWarning" each set a fore and a back colour,
                // and the two forcing layouts set only a back colour.
                WEElementSpecificForeColor valueFromType = new WEElementSpecificForeColor();
                valueFromType.Name = "FromType";
                valueFromType.Color = CfcGlobals.TypeParaValueColor;
                value.SpecificLayouts.Add(valueFromType);

                // All three online states use OnlineParaValueColor for text. Only their back
                // colours tell normal, error and warning apart.
                WEElementSpecificForeColor valueOnlineFore = new WEElementSpecificForeColor();
                valueOnlineFore.Name = "Online";
                valueOnlineFore.Color = CfcGlobals.OnlineParaValueColor;
                value.SpecificLayouts.Add(valueOnlineFore);

                WEElementSpecificBackColor valueOnlineBack = new WEElementSpecificBackColor();
                valueOnlineBack.Name = "Online";
                valueOnlineBack.Color = CfcGlobals.OnlineBackParaValueColor;
                value.SpecificLayouts.Add(valueOnlineBack);

                WEElementSpecificForeColor valueOnlineErrorFore = new WEElementSpecificForeColor();
                valueOnlineErrorFore.Name = "OnlineError";
                valueOnlineErrorFore.Color = CfcGlobals.OnlineParaValueColor;
                value.SpecificLayouts.Add(valueOnlineErrorFore);

                WEElementSpecificBackColor valueOnlineErrorBack = new WEElementSpecificBackColor();
                valueOnlineErrorBack.Name = "OnlineError";
                valueOnlineErrorBack.Color = CfcGlobals.OnlineBackErrorParaValueColor;
                value.SpecificLayouts.Add(valueOnlineErrorBack);

                WEElementSpecificForeColor valueOnlineWarningFore = new WEElementSpecificForeColor();
                valueOnlineWarningFore.Name = "OnlineWarning";
                valueOnlineWarningFore.Color = CfcGlobals.OnlineParaValueColor;
                value.SpecificLayouts.Add(valueOnlineWarningFore);

                WEElementSpecificBackColor valueOnlineWarningBack = new WEElementSpecificBackColor();
                valueOnlineWarningBack.Name = "OnlineWarning";
                valueOnlineWarningBack.Color = CfcGlobals.OnlineBackWarningParaValueColor;
                value.SpecificLayouts.Add(valueOnlineWarningBack);

                // The forcing layouts change only the back colour; the fore colour stays as set by
                // ForeColorSet and the other layouts.
                WEElementSpecificBackColor valueForcingEnabled = new WEElementSpecificBackColor();
                valueForcingEnabled.Name = "ForcingEnabled";
                valueForcingEnabled.Color = CfcGlobals.ForcingEnabledBackColor;
                value.SpecificLayouts.Add(valueForcingEnabled);

                WEElementSpecificBackColor valueForcingActive = new WEElementSpecificBackColor();
                valueForcingActive.Name = "ForcingActive";
                valueForcingActive.Color = CfcGlobals.ForcingActiveBackColor;
                value.SpecificLayouts.Add(valueForcingActive);

                elDefinition.Header.InternalObjects.Add(value);

                // A terminal has no child area; its whole content is the header.
                elDefinition.ChildArea = null;
                // The array length must equal the number of entries filled below. A longer array
                // would leave null slots, and a shorter one throws IndexOutOfRangeException on the
                // second assignment.
                elDefinition.RouterData = new WEElementRouterData[2];
                WEElementRouterData routerDataHeader = new WEElementRouterData();
                // The first entry routes the "Header" area as InArea. GetOutTerminal uses OutArea
                // for the same slot.
                routerDataHeader.RoutingType = ElementArea.RoutingTypes.InArea;
                routerDataHeader.Elements = new List<string>();
                routerDataHeader.Elements.Add("Header");
                elDefinition.RouterData[0] = routerDataHeader;
                WEElementRouterData routerDataParameter = new WEElementRouterData();
                routerDataParameter.RoutingType = ElementArea.RoutingTypes.Parameter;
                routerDataParameter.Elements = new List<string>();
                // The Parameter entry mixes two attribute keys with the pin's object name. The
                // unit attribute is listed whether or not the unit combo box was added.
                routerDataParameter.Elements.Add("FunctionCharts.UnitFirstMember");
                routerDataParameter.Elements.Add("FunctionCharts.ValueFirstMember");
                routerDataParameter.Elements.Add("Pin");
                elDefinition.RouterData[1] = routerDataParameter;

                return elDefinition;
            }
            
            /// <summary>
            /// Returns the output-side mirror of GetInTerminal, with the connecting point on the
            /// right. It has no comment text, and the value combo box is placed before the optional
            /// unit. With neither option set it has 3 header objects (separator, pin, value); with
            /// both set it has 5.
            /// </summary>
            public static WEElementFactory.WEElementData GetOutTerminal(IList<string> options) {

                var elDefinition = new WEElementData();
                var showDatatype = options.Contains("ShowDataTypes");
                var showUnit = options.Contains("ShowUnits");

                elDefinition.ServiceName = "";
                elDefinition.Size = new Size(8, 1);
                elDefinition.SetValues = new WEElementSetValues(SetValue.ValueSet, SetValue.ValueSet, SetValue.Fill, SetValue.ValueSet);
                elDefinition.Selectable = true;
                elDefinition.SelectionColor = CfcGlobals.SelectionFrameColor;
                elDefinition.SelectionLineSize = 2;
                elDefinition.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                elDefinition.AutoplaceLineSize = 1;
                elDefinition.Name = "OutTerminal";
                elDefinition.ParentPosition = "Output";
                elDefinition.MultiSelectionFlag = 0;
                elDefinition.ConnectingPoint = ConnectingPoint.CenterRight;
                elDefinition.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;
                elDefinition.Deletable = false;
                elDefinition.Resizeable = BaseControl.ResizeableFlags.None;
                elDefinition.Movable = false;
                elDefinition.CanDrag = true;
                elDefinition.TooltipAdapters = new List<TooltipAdapterData>();
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elDefinition.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));
                elDefinition.Header = new WEElementHeaderData();
                elDefinition.Header.Bounds = new Rectangle(0, 0, -1, 1);
                elDefinition.Header.NormalColor = Color.Transparent;
                elDefinition.Header.SelColor = Color.Transparent;
                // No InternalObjectToSelectWithControl is set here, unlike the input terminal.
                elDefinition.Header.InternalObjects = new List<WEElementInternalData>(4);

                // When present, the type text is the first entry, docked Left with Far alignment
                // at x 0 and width 2, mirroring the input terminal's right-docked type.
                if (showDatatype) {
                    WEElementInternalData datatype = new WEElementInternalData(WEElementFactory.InternalType.StaticText);

                    datatype.Attribute = "FunctionCharts.Type";
                    datatype.Name = "Type";
                    datatype.DisplayModeOffline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                    datatype.DisplayModeOnline = datatype.DisplayModeOffline;
                    datatype.BackColor = Color.Transparent;
                    datatype.ForeColor = CfcGlobals.DataTypeTextColor;
                    datatype.FontName = CfcGlobals.FontNameStdParaAttribute;
                    datatype.FontSize = 8;
                    datatype.MinFontSize = 4;
                    datatype.FontStyle = FontStyle.Italic;
                    datatype.Cut = 2;
                    datatype.Format = new StringFormat();
                    datatype.Format.Alignment = StringAlignment.Far;
                    datatype.Rect = new Rectangle(0, 0, 2, 1);
                    datatype.DockStyle = DockStyle.Left;
                    elDefinition.Header.InternalObjects.Add(datatype);
                }

                //separate line
                WEElementInternalData seperator = new WEElementInternalData(InternalType.Line);
                seperator.Name = "Separator";
                seperator.DisplayModeOffline = DisplayModes.All;
                seperator.DisplayModeOnline = seperator.DisplayModeOffline;
                seperator.ForeColor = Color.Transparent;
                seperator.BackColor = CfcGlobals.ParaSeparatorColor;
                seperator.DockStyle = DockStyle.Bottom;
                seperator.Line = new System.Drawing.PointF[2];
                seperator.Line[0] = new PointF(0f, 1f);
                seperator.Line[1] = new PointF(-1f, 1f);
                elDefinition.Header.InternalObjects.Add(seperator);

                //pin
                WEElementInternalData pin = new WEElementInternalData(InternalType.Pin);
                pin.Name = "Pin";
                pin.DisplayModeOffline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                pin.DisplayModeOnline = pin.DisplayModeOffline;
                pin.ForeColor = CfcGlobals.ConnectionLineColor;
                pin.BackColor = CfcGlobals.ConnectionLineColor;
                pin.SelLineWidth = 3;
                pin.SelectWithParent = true;
                // AddRightTop is also used by the value and unit objects below, so all three share
                // the right side.
                pin.DockStyle = DockStyle.AddRightTop;
                pin.Line = new System.Drawing.PointF[2];
                pin.Line[0] = new PointF(0f, 50f);
                pin.Line[1] = new PointF(100f, 50f);
                pin.Rect = new System.Drawing.RectangleF(0f, 0f, 1f, 1f);
                elDefinition.Header.InternalObjects.Add(pin);

                //value
                WEElementInternalData value = new WEElementInternalData(WEElementFactory.InternalType.ComboBox);
                value.Attribute = "FunctionCharts.ValueFirstMember";
                value.Name = "Value";
                // DisplayModes.None offline means the value shows only in online modes. Its
                // ForeColor is also transparent, so the visible text colour comes from the
                // "Online" layouts.
                value.DisplayModeOffline = DisplayModes.None;
                value.DisplayModeOnline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                value.BackColor = Color.Transparent;
                value.ForeColor = Color.Transparent;
                value.FontName = CfcGlobals.FontNameStdParaAttribute;
                value.FontSize = 8;
                value.MinFontSize = 4;
                value.Format = new StringFormat();
                // Near alignment here, against Far on the input terminal's value.
                value.Format.Alignment = StringAlignment.Near;
                value.Rect = new Rectangle(0, 0, -1, 1);
                value.MaxSize = new SizeF(12f, 1f);
                value.DockStyle = DockStyle.AddRightTop;
                value.Validate = true;

                // These are the same online and forcing layouts as on the input terminal's value,
                // minus "FromType".
                WEElementSpecificForeColor valueOnlineFore = new WEElementSpecificForeColor();
                valueOnlineFore.Name = "Online";
                valueOnlineFore.Color = CfcGlobals.OnlineParaValueColor;
                value.SpecificLayouts.Add(valueOnlineFore);

                WEElementSpecificBackColor valueOnlineBack = new WEElementSpecificBackColor();
                valueOnlineBack.Name = "Online";
                valueOnlineBack.Color = CfcGlobals.OnlineBackParaValueColor;
                value.SpecificLayouts.Add(valueOnlineBack);

                WEElementSpecificForeColor valueOnlineErrorFore = new WEElementSpecificForeColor();
                valueOnlineErrorFore.Name = "OnlineError";
                valueOnlineErrorFore.Color = CfcGlobals.OnlineParaValueColor;
                value.SpecificLayouts.Add(valueOnlineErrorFore);

                WEElementSpecificBackColor valueOnlineErrorBack = new WEElementSpecificBackColor();
                valueOnlineErrorBack.Name = "OnlineError";
                valueOnlineErrorBack.Color = CfcGlobals.OnlineBackErrorParaValueColor;
                value.SpecificLayouts.Add(valueOnlineErrorBack);

                WEElementSpecificForeColor valueOnlineWarningFore = new WEElementSpecificForeColor();
                valueOnlineWarningFore.Name = "OnlineWarning";
                valueOnlineWarningFore.Color = CfcGlobals.OnlineParaValueColor;
                value.SpecificLayouts.Add(valueOnlineWarningFore);

                WEElementSpecificBackColor valueOnlineWarningBack = new WEElementSpecificBackColor();
                valueOnlineWarningBack.Name = "OnlineWarning";
                valueOnlineWarningBack.Color = CfcGlobals.OnlineBackWarningParaValueColor;
                value.SpecificLayouts.Add(valueOnlineWarningBack);

                WEElementSpecificBackColor valueForcingEnabled = new WEElementSpecificBackColor();
                valueForcingEnabled.Name = "ForcingEnabled";
                valueForcingEnabled.Color = CfcGlobals.ForcingEnabledBackColor;
                value.SpecificLayouts.Add(valueForcingEnabled);

                WEElementSpecificBackColor valueForcingActive = new WEElementSpecificBackColor();
                valueForcingActive.Name = "ForcingActive";
                valueForcingActive.Color = CfcGlobals.ForcingActiveBackColor;
                value.SpecificLayouts.Add(valueForcingActive);

                elDefinition.Header.InternalObjects.Add(value);

                // When ShowUnits is set, the unit is added last, after the value.
                if (showUnit) {
                    //unit
                    WEElementInternalData unit = new WEElementInternalData(WEElementFactory.InternalType.ComboBox);
                    unit.Attribute = "FunctionCharts.UnitFirstMember";
                    unit.Name = "Unit";
                    // Like the value, the unit is hidden offline (DisplayModes.None) and has a
                    // transparent ForeColor, which the layouts below override.
                    unit.DisplayModeOffline = DisplayModes.None;

                    unit.DisplayModeOnline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                    unit.BackColor = Color.Transparent;
                    unit.ForeColor = Color.Transparent;
                    unit.ForeColorSet = SetValue.ValueSet;
                    unit.FontName = CfcGlobals.FontNameStdParaAttribute;
                    unit.FontSize = 8;
                    unit.MinFontSize = 4;
                    unit.Format = new StringFormat();
                    unit.Format.Alignment = StringAlignment.Far;
                    unit.Rect = new Rectangle(0, 0, -1, 1);
                    unit.DockStyle = DockStyle.AddRightTop;
                    unit.Validate = true;

                    // The unit has two fore colours, for "ForTest" and "ForTestAndFromType", and
                    // two back colours under the same names set to Color.Empty.
                    WEElementSpecificForeColor fctForTest = new WEElementSpecificForeColor();
                    fctForTest.Name = "ForTest";
                    fctForTest.Color = CfcGlobals.StandardParaValueColor;
                    unit.SpecificLayouts.Add(fctForTest);

                    WEElementSpecificForeColor fctForTestAndFromType = new WEElementSpecificForeColor();
                    fctForTestAndFromType.Name = "ForTestAndFromType";
                    fctForTestAndFromType.Color = CfcGlobals.TypeParaValueColor;
                    unit.SpecificLayouts.Add(fctForTestAndFromType);

                    WEElementSpecificBackColor fctForeTest = new WEElementSpecificBackColor();
                    fctForeTest.Name = "ForTest";
                    fctForeTest.Color = Color.Empty;
                    unit.SpecificLayouts.Add(fctForeTest);

                    WEElementSpecificBackColor fctBackForTestAndFromType = new WEElementSpecificBackColor();
                    fctBackForTestAndFromType.Name = "ForTestAndFromType";
                    fctBackForTestAndFromType.Color = Color.Empty;
                    unit.SpecificLayouts.Add(fctBackForTestAndFromType);

                    elDefinition.Header.InternalObjects.Add(unit);
                }

                elDefinition.ChildArea = null;
                // Only one router entry, an OutArea on "Header". The output terminal has no
                // Parameter routing entry.
                elDefinition.RouterData = new WEElementRouterData[1];
                WEElementRouterData routerDataHeader = new WEElementRouterData();
                routerDataHeader.RoutingType = ElementArea.RoutingTypes.OutArea;
                routerDataHeader.Elements = new List<string>();
                routerDataHeader.Elements.Add("Header");
                elDefinition.RouterData[0] = routerDataHeader;

                return elDefinition;
            }
            /// <summary>
            /// Takes GetMediumBlock's definition and replaces its first header object named "Type"
            /// with a combo box bound to "Target.LDTType". The object keeps its index, so the list
            /// count and the order of the other objects stay the same. For example, with "Type" at
            /// index 2, the loop checks indexes 0, 1 and 2, removes and inserts at 2, and sets
            /// remove to false; i then becomes 3 and the loop ends. If no object has that exact,
            /// case-sensitive name, the definition comes back unchanged.
            /// </summary>
            public static WEElementFactory.WEElementData GetMultiTypeBlock(IList<string> options) {
                WEElementFactory.WEElementData def = GetMediumBlock(options);

                bool remove = true;
                int i = 0;
                // The remove flag stops the scan after the first match, so any later "Type"
                // entries are left as they are.
                while(remove && (i < def.Header.InternalObjects.Count)) {
                    WEElementFactory.WEElementInternalData statText = def.Header.InternalObjects[i];
                    if(statText.Name == "Type") {
                        // RemoveAt followed by Insert at the same i keeps the list order. Adding
                        // instead would move the new object to the end.
                        def.Header.InternalObjects.RemoveAt(i);
                        WEElementInternalData first = new WEElementInternalData(WEElementFactory.InternalType.ComboBox);
                        first.Attribute = "Target.LDTType";
                        first.Name = "Type";
                        first.DisplayModeOffline = DisplayModes.Normal | DisplayModes.Connected | DisplayModes.ConnectedInvalid;
                        first.DisplayModeOnline = first.DisplayModeOffline;
                        first.BackColor = Color.Transparent;
                        first.ForeColor = CommonGlobals.TextColor;
                        // The replacement uses the block font (FontNameStdBlockAttribute) with a
                        // minimum size of 5 and centred text, where the terminal texts use the
                        // parameter font with a minimum of 4.
                        first.FontName = CfcGlobals.FontNameStdBlockAttribute;
                        first.FontSize = 8;
                        first.MinFontSize = 5;
                        first.Format = new StringFormat();
                        first.Format.Alignment = StringAlignment.Center;
                        first.Rect = new Rectangle(0, 0, 1, 1);
                        first.DockStyle = DockStyle.FillFromLeft;
                        def.Header.InternalObjects.Insert(i, first);
                        remove = false;
                    }
                    // i still increments after a replacement, but the loop ends anyway because
                    // remove is now false.
                    i++;
                }

                return def;
            }

        }
    }
}
