/*
 * Two static builders describe how the editor draws and handles an input parameter of a chart
 * element. Each call returns a new WEElementData and shares no state with other calls.
 * GetChildInParameter reads three option flags and builds a one-row header. It adds internal
 * objects in a fixed order: optional type text, level bitmap, name or comment text, separator,
 * pin, optional unit box, then value box. It finishes with two router entries.
 * GetInvisibleStructInParameter builds a zero-height element with an empty header and a child area
 * with a single "Input" position, so nested children give it its content.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Provides support and syntax for models used in graphical elements.
    /// </summary>
    internal partial class WEElementFactory : System.IDisposable
    {
        /// <summary>
        /// Defines the internally built default element types.
        /// </summary>
        protected partial class DefaultTypes
        {
            /// <summary>
            /// Creates an ordered list of elements for element aggregation instance ChildPara.
            /// </summary>
            /// <param name="options">Configuration options to control which elements are aggregated or how internal layout is applied.</param>
            /// <returns>An WEElementFactory.WEElementData instance to be used in the WEElementFactory.</returns>
            public static WEElementData GetChildInParameter(IList<string> options)
            {
                // These locals are reused. iED and wSC are given a new instance before each object
                // or layout is filled in and added, so every list entry is a separate object even
                // though one variable holds them in turn.
                WEElementData wED;
                WEElementInternalData iED;
                WEElementSpecificColor wSC;
                WEElementRouterData rED;

                // The flags are exact string matches against the caller's list, so a missing or
                // differently spelled entry leaves the feature off. A null list throws here,
                // before anything is built.
                bool showTypeData = options.Contains("ShowDataTypes");
                bool showUnitData = options.Contains("ShowUnits");
                bool showParaComments = options.Contains("ShowParameterComments");

                wED = new WEElementData();
                wED.ServiceName = "";
                // The element is one row high, and the header bounds and every internal rect below
                // also use a height of 1. The width of 8 matches the x offset of the type text
                // added under showTypeData.
                wED.Size = new Size(8, 1);
                // GetInvisibleStructInParameter passes the same four SetValue arguments, so both
                // parameter variants share this setting.
                wED.SetValues = new WEElementSetValues(
                    SetValue.ValueSet,
                    SetValue.ValueSet,
                    SetValue.Fill,
                    SetValue.ValueSet);

                wED.Selectable = true;
                wED.SelectionColor = CfcGlobals.SelectionFrameColor;
                wED.SelectionLineSize = 2;
                wED.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                wED.AutoplaceLineSize = 1;
                // GetInvisibleStructInParameter uses the same Name and ParentPosition. "Input" is
                // also the name of the single ChildPosition that method creates.
                wED.Name = "InPara";
                wED.ParentPosition = "Input";
                wED.MultiSelectionFlag = 0;
                wED.ConnectingPoint = WEElement.ConnectingPoint.CenterLeft;
                wED.SpecialBehaviour = SpecialBehaviour.None;
                // The parameter cannot be deleted, resized or moved on its own, but CanDrag stays
                // true, so drag handling still applies to it.
                wED.Deletable = false;
                wED.Resizeable = BaseControl.ResizeableFlags.None;
                wED.Movable = false;
                wED.CanDrag = true;
                // Adapters are added in this order, and the "NewLine" entries split them into
                // groups: path, type and comment; value and unit; section type; target tooltip.
                // GetInvisibleStructInParameter adds the same ten entries in the same order.
                wED.TooltipAdapters = new List<TooltipAdapterData>();
                wED.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Path"));
                wED.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                wED.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                wED.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                wED.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                wED.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                wED.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                wED.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                wED.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                wED.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));

                wED.Header = new WEElementHeaderData();
                // The header covers the single row. Its transparent colors mean that only the
                // internal objects added below show.
                wED.Header.Bounds = new Rectangle(0, 0, -1, 1);
                wED.Header.NormalColor = Color.Transparent;
                wED.Header.SelColor = Color.Transparent;
                // This string matches the Name of the value combo box added last. Renaming that
                // object without changing this string breaks the link between them.
                wED.Header.InternalObjectToSelectWithControl = "Value";
                // The capacity of 5 is only a starting size. With no flags set, five objects are
                // added (level, name/comment, separator, pin, value). With ShowDataTypes and
                // ShowUnits both set there are seven, and the list grows.
                wED.Header.InternalObjects = new List<WEElementInternalData>(5);

                // Type text exists only when "ShowDataTypes" was passed. It is docked Right and
                // uses its own data-type color and an italic style, which sets it apart from the
                // name text.
                if (showTypeData)
                {
                    iED = new WEElementInternalData(InternalType.StaticText);
                    iED.Attribute = "FunctionCharts.Type";
                    iED.Name = "Type";
                    iED.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                             WEElement.DisplayModes.Connected |
                                             WEElement.DisplayModes.ConnectedInvalid;
                    // Online visibility copies the offline flags, so the text shows in the same
                    // modes whether or not the editor is online.
                    iED.DisplayModeOnline = iED.DisplayModeOffline;

                    iED.BackColor = Color.Transparent;
                    iED.ForeColor = CfcGlobals.DataTypeTextColor;
                    iED.FontName = CfcGlobals.FontNameStdParaAttribute;
                    iED.FontSize = 8;
                    iED.MinFontSize = 4;
                    iED.FontStyle = FontStyle.Italic;
                    iED.Cut = 2;
                    iED.Format = new StringFormat();
                    iED.Format.Alignment = StringAlignment.Near;
                    iED.Rect = new Rectangle(8, 0, 2, 1);
                    iED.DockStyle = DockStyle.Right;
                    wED.Header.InternalObjects.Add(iED);
                }

                // The level bitmap is always added. Unlike the other objects, it is docked LeftTop
                // against the Frame reference rather than the default.
                iED = new WEElementInternalData(InternalType.Bitmap);
                iED.Attribute = "FunctionCharts.Editor.Level.Left";
                iED.Name = "Level";
                iED.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                         WEElement.DisplayModes.Connected |
                                         WEElement.DisplayModes.ConnectedInvalid;
                iED.DisplayModeOnline = iED.DisplayModeOffline;
                iED.Rect = new Rectangle(0, 0, -1, 1);
                iED.DockStyle = DockStyle.LeftTop;
                iED.DockReference = DockReference.Frame;
                wED.Header.InternalObjects.Add(iED);

                // One text object serves either purpose. Without "ShowParameterComments" it shows
                // the name attribute and is named "Name". With it, it shows the
                // comment-or-type-or-name attribute and is named "Comment". Code that looks this
                // object up by name must handle both names.
                iED = new WEElementInternalData(InternalType.StaticText);
                if (!showParaComments)
                {
                    iED.Attribute = "FunctionCharts.Name";
                    iED.Name = "Name";
                }
                else
                {
                    iED.Attribute = "FunctionCharts.CommentInstanceOrTypeOrName";
                    iED.Name = "Comment";
                }

                iED.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                         WEElement.DisplayModes.Connected |
                                         WEElement.DisplayModes.ConnectedInvalid;
                iED.DisplayModeOnline = iED.DisplayModeOffline;
                iED.BackColor = Color.Transparent;
                iED.ForeColor = CommonGlobals.TextColor;
                iED.FontName = CfcGlobals.FontNameStdParaAttribute;
                iED.FontSize = 8;
                iED.MinFontSize = 4;
                iED.Format = new StringFormat();
                iED.Format.Alignment = StringAlignment.Near;
                // FillFromLeft docking, together with the type text docked Right and the pin and
                // boxes added with AddLeftTop, decides how the row is split among these objects.
                iED.Rect = new Rectangle(-1, 0, 1, 1);
                iED.DockStyle = DockStyle.FillFromLeft;
                wED.Header.InternalObjects.Add(iED);

                // The separator is the only object visible in all display modes. Its line runs
                // from (0,1) to (-1,1), the same x values as the -1 width used in the header
                // bounds, and it is docked to the bottom of the row.
                iED = new WEElementInternalData(InternalType.Line);
                iED.Name = "Separator";
                iED.DisplayModeOffline = WEElement.DisplayModes.All;
                iED.DisplayModeOnline = iED.DisplayModeOffline;
                iED.ForeColor = CfcGlobals.ParaSeparatorColor;
                iED.BackColor = Color.Transparent;
                iED.LineWidth = 1;
                iED.Line = new PointF[2];
                iED.DockStyle = DockStyle.Bottom;
                iED.Line[0] = new PointF(0f, 1f);
                iED.Line[1] = new PointF(-1f, 1f);
                iED.Rect = new RectangleF(0f, 0f, -1f, 1f);
                wED.Header.InternalObjects.Add(iED);

                // The pin's line endpoints use a 0..100 scale, (0,50) to (100,50), which is a
                // horizontal line at the middle height. The separator uses 0..1 coordinates
                // instead.
                iED = new WEElementInternalData(InternalType.Pin);
                iED.Name = "Pin";
                iED.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                         WEElement.DisplayModes.Connected |
                                         WEElement.DisplayModes.ConnectedInvalid;
                iED.DisplayModeOnline = iED.DisplayModeOffline;
                iED.ForeColor = CfcGlobals.ConnectionLineColor;
                iED.BackColor = CfcGlobals.ConnectionLineColor;
                iED.SelLineWidth = 3;
                // SelectWithParent is true and SelLineWidth is 3, so the pin is tied to the parent
                // element's selection and is drawn with a wider line when selected.
                iED.SelectWithParent = true;
                iED.DockStyle = DockStyle.AddLeftTop;
                iED.Line = new PointF[2];
                iED.Line[0] = new PointF(0f, 50f);
                iED.Line[1] = new PointF(100f, 50f);
                iED.Rect = new RectangleF(0f, 0f, 1f, 1f);
                wED.Header.InternalObjects.Add(iED);

                // The unit box exists only when "ShowUnits" was passed. Offline it leaves out the
                // Connected mode, but online it includes it.
                if (showUnitData)
                {
                    iED = new WEElementInternalData(InternalType.ComboBox);
                    iED.Attribute = "FunctionCharts.UnitFirstMember";
                    iED.Name = "Unit";
                    iED.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                             WEElement.DisplayModes.ConnectedInvalid;
                    iED.DisplayModeOnline = WEElement.DisplayModes.Normal |
                                            WEElement.DisplayModes.Connected |
                                            WEElement.DisplayModes.ConnectedInvalid;
                    iED.BackColor = Color.Transparent;
                    iED.ForeColor = CfcGlobals.StandardParaValueColor;
                    // The unit box takes its fore color with ValueSet. The value box below uses
                    // UseDBValue, so the two boxes get their text color in different ways.
                    iED.ForeColorSet = WEElementFactory.SetValue.ValueSet;
                    iED.FontName = CfcGlobals.FontNameStdParaAttribute;
                    iED.FontSize = 8;
                    iED.MinFontSize = 4;
                    iED.Format = new StringFormat();
                    iED.Format.Alignment = StringAlignment.Far;
                    iED.Rect = new Rectangle(0, 0, -1, 1);
                    iED.DockStyle = DockStyle.AddLeftTop;
                    iED.Validate = true;

                    // Specific layouts are named entries, one per color change. "FromType" and
                    // "ForTestAndFromType" switch to the type value color. "Connected" makes the
                    // text transparent.
                    wSC = new WEElementSpecificForeColor();
                    wSC.Name = "FromType";
                    wSC.Color = CfcGlobals.TypeParaValueColor;
                    iED.SpecificLayouts.Add(wSC);

                    wSC = new WEElementSpecificForeColor();
                    wSC.Name = "ForTestAndFromType";
                    wSC.Color = CfcGlobals.TypeParaValueColor;
                    iED.SpecificLayouts.Add(wSC);

                    wSC = new WEElementSpecificForeColor();
                    wSC.Name = "Connected";
                    wSC.Color = Color.Transparent;
                    iED.SpecificLayouts.Add(wSC);

                    // The back color entries for "ForTest" and "ForTestAndFromType" use
                    // Color.Empty rather than a real color. "ForTestAndFromType" therefore has
                    // both a fore color entry and a back color entry.
                    WEElementSpecificBackColor wSC2;
                    wSC2 = new WEElementSpecificBackColor();
                    wSC2.Name = "ForTest";
                    wSC2.Color = Color.Empty;
                    iED.SpecificLayouts.Add(wSC2);

                    wSC2 = new WEElementSpecificBackColor();
                    wSC2.Name = "ForTestAndFromType";
                    wSC2.Color = Color.Empty;
                    iED.SpecificLayouts.Add(wSC2);

                    wED.Header.InternalObjects.Add(iED);
                }

                // The value box is always added, and always last, after the optional unit box. It
                // has the same offline/online mode split as the unit box, plus a MaxSize of 12 by
                // 1 that limits how far it can grow.
                iED = new WEElementInternalData(InternalType.ComboBox);
                iED.Attribute = "FunctionCharts.ValueFirstMember";
                iED.Name = "Value";
                iED.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                         WEElement.DisplayModes.ConnectedInvalid;
                iED.DisplayModeOnline = WEElement.DisplayModes.Normal |
                                        WEElement.DisplayModes.Connected |
                                        WEElement.DisplayModes.ConnectedInvalid;
                iED.BackColor = Color.Transparent;
                iED.ForeColor = CfcGlobals.StandardParaValueColor;
                iED.ForeColorSet = WEElementFactory.SetValue.UseDBValue;
                iED.FontName = CfcGlobals.FontNameStdParaAttribute;
                iED.FontSize = 8;
                iED.MinFontSize = 4;
                iED.Format = new StringFormat();
                iED.Format.Alignment = StringAlignment.Far;
                iED.Rect = new Rectangle(0, 0, -1, 1);
                iED.MaxSize = new SizeF(12f, 1f);
                iED.DockStyle = DockStyle.AddLeftTop;
                iED.Validate = true;

                // The online states "Online", "OnlineError" and "OnlineWarning" each get two
                // entries: the same online fore color, and a state-specific back color. "FromType"
                // changes only the fore color.
                wSC = new WEElementSpecificForeColor();
                wSC.Name = "FromType";
                wSC.Color = CfcGlobals.TypeParaValueColor;
                iED.SpecificLayouts.Add(wSC);

                wSC = new WEElementSpecificForeColor();
                wSC.Name = "Online";
                wSC.Color = CfcGlobals.OnlineParaValueColor;
                iED.SpecificLayouts.Add(wSC);

                WEElementSpecificBackColor wSC3;
                wSC3 = new WEElementSpecificBackColor();
                wSC3.Name = "Online";
                wSC3.Color = CfcGlobals.OnlineBackParaValueColor;
                iED.SpecificLayouts.Add(wSC3);

                wSC = new WEElementSpecificForeColor();
                wSC.Name = "OnlineError";
                wSC.Color = CfcGlobals.OnlineParaValueColor;
                iED.SpecificLayouts.Add(wSC);

                wSC3 = new WEElementSpecificBackColor();
                wSC3.Name = "OnlineError";
                wSC3.Color = CfcGlobals.OnlineBackErrorParaValueColor;
                iED.SpecificLayouts.Add(wSC3);

                wSC = new WEElementSpecificForeColor();
                wSC.Name = "OnlineWarning";
                wSC.Color = CfcGlobals.OnlineParaValueColor;
                iED.SpecificLayouts.Add(wSC);

                wSC3 = new WEElementSpecificBackColor();
                wSC3.Name = "OnlineWarning";
                wSC3.Color = CfcGlobals.OnlineBackWarningParaValueColor;
                iED.SpecificLayouts.Add(wSC3);

                // The forcing states change only the back color, with separate colors for forcing
                // enabled and forcing active.
                wSC3 = new WEElementSpecificBackColor();
                wSC3.Name = "ForcingEnabled";
                wSC3.Color = CfcGlobals.ForcingEnabledBackColor;
                iED.SpecificLayouts.Add(wSC3);

                wSC3 = new WEElementSpecificBackColor();
                wSC3.Name = "ForcingActive";
                wSC3.Color = CfcGlobals.ForcingActiveBackColor;
                iED.SpecificLayouts.Add(wSC3);

                wED.Header.InternalObjects.Add(iED);


                // A null child area means this parameter holds no nested children. This is the
                // main difference from GetInvisibleStructInParameter, which sets up an "Input"
                // child area.
                wED.ChildArea = null;

                // There are two router entries. Index 0 routes InArea over "Header". Index 1
                // routes as Parameter over the list built below.
                wED.RouterData = new WEElementRouterData[2];

                rED = new WEElementRouterData();
                rED.RoutingType = ElementArea.RoutingTypes.InArea;
                rED.Elements = new List<string>();
                rED.Elements.Add("Header");
                wED.RouterData[0] = rED;

                rED = new WEElementRouterData();
                rED.RoutingType = ElementArea.RoutingTypes.Parameter;
                rED.Elements = new List<string>();
                // The unit and value entries are listed by their Attribute strings, while the pin
                // is listed by its Name, "Pin". The unit attribute is listed whether or not
                // showUnitData added a unit box.
                rED.Elements.Add("FunctionCharts.UnitFirstMember");
                rED.Elements.Add("FunctionCharts.ValueFirstMember");
                rED.Elements.Add("Pin");
                wED.RouterData[1] = rED;

                return wED;
            }

            /// <summary>
            /// Creates an ordered list of elements for element UDT instance ChildPara (as unrolled UDT instance).
            /// </summary>
            /// <param name="options">Configuration options to control which elements are aggregated or how internal layout is applied.</param>
            /// <returns>An WEElementFactory.WEElementData instance to be used in the WEElementFactory.</returns>
            public static WEElementFactory.WEElementData GetInvisibleStructInParameter(IList<string> options)
            {
                // This builder sets the same selection, tooltip, drag and naming values as
                // GetChildInParameter, but its header holds no drawn objects. Its own size comes
                // from its child area.
                WEElementFactory.WEElementData elementData = new WEElementFactory.WEElementData();
                options.Contains("ShowDataTypes");
                options.Contains("ShowUnits");
                elementData.ServiceName = "";
                // The height of 0 matches the header bounds height of 0 below. The element takes
                // up no row of its own, unlike the one-row GetChildInParameter element.
                elementData.Size = new System.Drawing.Size(-1, 0);
                elementData.SetValues = new WEElementFactory.WEElementSetValues(WEElementFactory.SetValue.ValueSet, WEElementFactory.SetValue.ValueSet, WEElementFactory.SetValue.Fill, WEElementFactory.SetValue.ValueSet);
                elementData.Selectable = true;
                elementData.SelectionColor = Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.CfcGlobals.SelectionFrameColor;
                elementData.SelectionLineSize = 2;
                elementData.AutoplaceColor = Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.CfcGlobals.AutoplaceFrameColor;
                elementData.AutoplaceLineSize = 1;
                elementData.Name = "InPara";
                elementData.ParentPosition = "Input";
                elementData.MultiSelectionFlag = 0L;
                elementData.ConnectingPoint = WEElement.ConnectingPoint.CenterLeft;
                elementData.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;
                elementData.Deletable = false;
                elementData.Resizeable = BaseControl.ResizeableFlags.None;
                elementData.Movable = false;
                elementData.CanDrag = true;
                elementData.TooltipAdapters = new List<TooltipAdapterData>();
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("FunctionCharts.Path"));
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("FunctionCharts.Type"));
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("NewLine"));
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("NewLine"));
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("FunctionCharts.SectionType"));
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("NewLine"));
                elementData.TooltipAdapters.Add(new Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.TooltipAdapterData("Target.ObjectTooltip"));
                // The header gets an empty object list and no colors, so it draws nothing. The
                // "Value" selection name refers to the object name used by GetChildInParameter,
                // because this list stays empty.
                elementData.Header = new WEElementFactory.WEElementHeaderData();
                elementData.Header.Bounds = new System.Drawing.Rectangle(0, 0, -1, 0);
                elementData.Header.InternalObjectToSelectWithControl = "Value";
                elementData.Header.InternalObjects = new List<WEElementFactory.WEElementInternalData>();
                // The child area starts at 0 and has transparent colors, so only the children
                // placed in it show. They are stacked from the top.
                elementData.ChildArea = new WEElementFactory.WEElementChildAreaData();
                elementData.ChildArea.Start = 0;
                elementData.ChildArea.NormalColor = System.Drawing.Color.Transparent;
                elementData.ChildArea.SelColor = System.Drawing.Color.Transparent;
                elementData.ChildArea.Alignment = WEElementFactory.ChildAlign.FromTop;
                elementData.ChildArea.ChildPositions = new WEElementFactory.ChildPositions();
                // The child area has one position, named "Input", with a ProportionalSize of 100.
                // It is the only entry in ChildPositions, so no other position shares the area.
                WEElementFactory.ChildPosition childPosition = new WEElementFactory.ChildPosition();
                childPosition.ProportionalSize = 100;
                childPosition.Name = "Input";
                elementData.ChildArea.ChildPositions.Add(childPosition);
                return elementData;
            }
        }
    }
}
