/*
 * Builds the layout descriptions for output parameters of a function chart element: one for a
 * top-level output and one for a child output. Each static method reads three option flags from
 * the supplied list and fills a new WEElementData with fixed size, selection, drag and tooltip
 * settings. It then appends the header sub-objects in a fixed order and attaches one router entry
 * that routes the "Header" area as an output area. The two methods share no state, and every call
 * allocates fresh data objects, so a caller can change one result without touching another. The
 * child variant differs mainly in its path tooltip, an extra right-docked level bitmap and a name
 * field placed against the frame.
 */
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// A factory that create WEElements.
    /// Instances of WEElements will be created in the singleton instance of this class
    /// from data pools with layout data for elements
    /// </summary>
    internal partial class WEElementFactory : IDisposable
    {
        #region DefaultTypes

        /// <summary>
        /// Containes the type definitions from which WEElements will be created
        /// </summary>
        protected partial class DefaultTypes
        {
#region Parameters

            /// <summary>
            /// Returns the element data for a out para with default options
            /// </summary>
            /// <param name="options"></param>
            /// <returns></returns>
            public static WEElementData GetOutParameter(IList<string> options)
            {
                // Produces one output-parameter layout from scratch on each call. The option list
                // is searched for three exact strings, other entries have no effect, and a null
                // list throws on the first Contains call. Header sub-objects are appended in this
                // order: optional type text, name or comment text, separator line, pin, value box,
                // optional unit box. The header therefore holds four to six entries depending on
                // the flags.
                WEElementData d;

                WEElementInternalData id;
                WEElementSpecificColor sd;
                WEElementRouterData routerData;

                // Each flag switches one optional part. Data types add the type text and shift the
                // name to the right, units add the unit box, and parameter comments swap the name
                // text for a comment text in the same slot.
                bool showDataTypes = options.Contains("ShowDataTypes");
                bool showUnits = options.Contains("ShowUnits");
                bool showParameterComments = options.Contains("ShowParameterComments");


                // A new data object per call keeps elements built from this layout independent of
                // each other.
                d = new WEElementData();
                d.ServiceName = "";

                // Eight units wide and one unit high; the header bounds below are also one unit
                // high, so the header fills the element's height.
                d.Size = new System.Drawing.Size(8, 1);
                d.SetValues = new WEElementSetValues(SetValue.ValueSet, SetValue.ValueSet, SetValue.Fill, SetValue.ValueSet);

                // Selection draws a 2-wide frame and autoplace a 1-wide frame, each in its own
                // color taken from the shared CfcGlobals settings.
                d.Selectable = true;
                d.SelectionColor = CfcGlobals.SelectionFrameColor;
                d.SelectionLineSize = 2;
                d.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                d.AutoplaceLineSize = 1;

                // These two identifiers are plain strings with no check against any list, so a
                // spelling change here is not caught when this method runs.
                d.Name = "OutPara";
                d.ParentPosition = "Output";
                d.MultiSelectionFlag = 0;
          
                // Connections attach at the center of the right edge, on the same side as the pin
                // that is appended later with a right-hand dock style.
                d.ConnectingPoint = WEElement.ConnectingPoint.CenterRight;
                d.SpecialBehaviour = SpecialBehaviour.None;

                // The parameter cannot be deleted, resized or moved by itself, yet CanDrag stays
                // true, so dragging is still allowed while moving is not.
                d.Deletable = false;
                d.Resizeable = BaseControl.ResizeableFlags.None;

                d.Movable = false;
                d.CanDrag = true;
                
                // Tooltip entries are kept in list order. "NewLine" entries sit between the
                // groups: name, type and comment first, then value and unit, then section type,
                // then the target's own tooltip.
                d.TooltipAdapters = new List<Interfaces.TooltipAdapterData>();
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.Name"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.Type"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("NewLine"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("NewLine"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.SectionType"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("NewLine"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("Target.ObjectTooltip"));

                #region Header

                // The header is transparent both normally and when selected, so all visible
                // content in it comes from its sub-objects.
                d.Header = new WEElementHeaderData();

                d.Header.Bounds = new System.Drawing.Rectangle(0, 0, -1, 1);
                d.Header.NormalColor = System.Drawing.Color.Transparent;
                d.Header.SelColor = System.Drawing.Color.Transparent;

                d.Header.InternalObjects = new System.Collections.Generic.List<WEElementInternalData>(4);

                #region type (exception)
                // The type text exists only with "ShowDataTypes". It is an italic 8-point text in
                // the data type color that may shrink to 4 points, 2 units wide at x 0 and docked
                // to the left.
                if (showDataTypes)
                {
                    id = new WEElementInternalData(InternalType.StaticText);
                    id.Attribute = "FunctionCharts.Type";
                    id.Name = "Type";
                    // Shown in the normal, connected and connected-invalid modes; the online mask
                    // gets the same value.
                    id.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                            WEElement.DisplayModes.Connected |
                                            WEElement.DisplayModes.ConnectedInvalid;
                    // The mask is an enum value, so this copies it, and a later change to one mask
                    // would leave the other unchanged.
                    id.DisplayModeOnline = id.DisplayModeOffline;
                    id.BackColor = System.Drawing.Color.Transparent;
                    id.ForeColor = CfcGlobals.DataTypeTextColor;
                    id.FontName = CfcGlobals.FontNameStdParaAttribute;
                    id.FontSize = 8;
                    id.MinFontSize = 4;
                    id.FontStyle = System.Drawing.FontStyle.Italic;
                    id.Cut = 2;
                    // Each text gets its own StringFormat instance, so setting the alignment here
                    // changes no other sub-object. Far alignment places the text at the right end
                    // in left-to-right layout.
                    id.Format = new System.Drawing.StringFormat();
                    id.Format.Alignment = System.Drawing.StringAlignment.Far;
                    id.Rect = new System.Drawing.Rectangle(0, 0, 2, 1);
                    id.DockStyle = DockStyle.Left;
                    d.Header.InternalObjects.Add(id);
                }
                #endregion

                #region name
                // This slot shows either the name or, with "ShowParameterComments", the comment
                // attribute. Its Name switches to "Comment" as well, so the sub-object is
                // registered under a different name in the two cases.
                id = new WEElementInternalData(InternalType.StaticText);
                if (!showParameterComments)
                {
                    id.Attribute = "FunctionCharts.Name";
                    id.Name = "Name";
                }
                else
                {
                    id.Attribute = "FunctionCharts.CommentInstanceOrTypeOrName";
                    id.Name = "Comment";
                }
                // Same three display modes as the type text, offline and online, in black 8-point
                // text aligned to the far side.
                id.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                        WEElement.DisplayModes.Connected |
                                        WEElement.DisplayModes.ConnectedInvalid;
                id.DisplayModeOnline = id.DisplayModeOffline;
                id.BackColor = System.Drawing.Color.Transparent;
                id.ForeColor = System.Drawing.Color.Black;
                id.FontName = CfcGlobals.FontNameStdParaAttribute;
                id.FontSize = 8;
                id.MinFontSize = 4;
                id.Format = new System.Drawing.StringFormat();
                id.Format.Alignment = System.Drawing.StringAlignment.Far;
                // The type text covers x 0 to 2, so the name starts at x 2 when it is present and
                // at x 0 otherwise. Example: options {"ShowDataTypes"} give Type at (0,0,2,1) and
                // Name at (2,0,1,1); an empty list gives Name at (0,0,1,1) and no Type entry.
                if (showDataTypes)
                {
                    id.Rect = new System.Drawing.Rectangle(2, 0, 1, 1);
                }
                else
                {
                    id.Rect = new System.Drawing.Rectangle(0, 0, 1, 1);
                }
                id.DockStyle = DockStyle.FillFromLeft;
                d.Header.InternalObjects.Add(id);
                #endregion

                #region Separator
                // The separator line is docked at the bottom and shown in all display modes. Its
                // foreground is transparent while its back color uses the separator color.
                id = new WEElementInternalData(InternalType.Line);
                id.Name = "Separator";
                id.DisplayModeOffline = WEElement.DisplayModes.All;
                id.DisplayModeOnline = WEElement.DisplayModes.All;
                id.ForeColor = System.Drawing.Color.Transparent;
                id.BackColor = CfcGlobals.ParaSeparatorColor;
                id.DockStyle = DockStyle.Bottom;
                // Two points from (0,1) to (-1,1) form one horizontal segment on y 1.
                id.Line = new System.Drawing.PointF[2];
                id.Line[0] = new System.Drawing.PointF(0, 1);
                id.Line[1] = new System.Drawing.PointF(-1, 1);
                d.Header.InternalObjects.Add(id);
                #endregion

                #region pin
                // The pin uses the connection line color for both fore and back. It selects
                // together with its parent and uses a 3-wide line when selected.
                id = new WEElementInternalData(InternalType.Pin); // LINE
                id.Name = "Pin";
                id.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                        WEElement.DisplayModes.Connected |
                                        WEElement.DisplayModes.ConnectedInvalid;
                id.DisplayModeOnline = id.DisplayModeOffline;
                id.ForeColor = CfcGlobals.ConnectionLineColor;
                id.BackColor = CfcGlobals.ConnectionLineColor;
                id.SelLineWidth = 3;
                id.SelectWithParent = true;
                id.DockStyle = DockStyle.AddRightTop;
                id.Line = new System.Drawing.PointF[2];
                // A horizontal segment at y 50, running from x 0 to x 100.
                id.Line[0] = new System.Drawing.PointF(0, 50);
                id.Line[1] = new System.Drawing.PointF(100, 50);
                id.Rect = new System.Drawing.RectangleF(0, 0, 1, 1);  // absolute, width min width 1
                d.Header.InternalObjects.Add(id);
                #endregion

                #region value
                // The value box is hidden in every offline mode and shown online in the normal,
                // connected and connected-invalid modes. Its base colors are transparent, so the
                // visible online colors come from the specific layouts added below.
                id = new WEElementInternalData(InternalType.ComboBox); //COMBOBOX
                id.Attribute = "FunctionCharts.ValueFirstMember";
                id.Name = "Value";
                id.DisplayModeOffline = WEElement.DisplayModes.None;
                id.DisplayModeOnline = WEElement.DisplayModes.Normal |
                                       WEElement.DisplayModes.Connected |
                                       WEElement.DisplayModes.ConnectedInvalid;
                id.BackColor = System.Drawing.Color.Transparent;
                id.ForeColor = System.Drawing.Color.Transparent;
                id.FontName = CfcGlobals.FontNameStdParaAttribute;
                id.FontSize = 8;
                id.MinFontSize = 4;
                id.Format = new System.Drawing.StringFormat();
                id.Format.Alignment = System.Drawing.StringAlignment.Near;
                // MaxSize caps the box at 12 by 1, while the starting Rect keeps the header's
                // height of 1.
                id.Rect = new System.Drawing.Rectangle(0, 0, -1, 1);
                id.MaxSize = new System.Drawing.SizeF(12, 1);
                id.DockStyle = DockStyle.AddRightTop;

                id.Validate = true;

                // A new color object is created before each assignment, so every named layout in
                // the list is a separate instance and not one object changed over and over.
                // Online, OnlineError and OnlineWarning share the same foreground color and differ
                // only in background.
                sd = new WEElementSpecificForeColor();
                sd.Name = "Online";
                sd.Color = CfcGlobals.OnlineParaValueColor;
                id.SpecificLayouts.Add(sd);
                sd = new WEElementSpecificBackColor();
                sd.Name = "Online";
                sd.Color = CfcGlobals.OnlineBackParaValueColor;
                id.SpecificLayouts.Add(sd);

                sd = new WEElementSpecificForeColor();
                sd.Name = "OnlineError";
                sd.Color = CfcGlobals.OnlineParaValueColor;
                id.SpecificLayouts.Add(sd);
                sd = new WEElementSpecificBackColor();
                sd.Name = "OnlineError";
                sd.Color = CfcGlobals.OnlineBackErrorParaValueColor;
                id.SpecificLayouts.Add(sd);

                sd = new WEElementSpecificForeColor();
                sd.Name = "OnlineWarning";
                sd.Color = CfcGlobals.OnlineParaValueColor;
                id.SpecificLayouts.Add(sd);
                sd = new WEElementSpecificBackColor();
                sd.Name = "OnlineWarning";
                sd.Color = CfcGlobals.OnlineBackWarningParaValueColor;
                id.SpecificLayouts.Add(sd);

                // The two forcing states set only a background color, so no foreground entry is
                // added under these names.
                sd = new WEElementSpecificBackColor();
                sd.Name = "ForcingEnabled";
                sd.Color = CfcGlobals.ForcingEnabledBackColor;
                id.SpecificLayouts.Add(sd);

                sd = new WEElementSpecificBackColor();
                sd.Name = "ForcingActive";
                sd.Color = CfcGlobals.ForcingActiveBackColor;
                id.SpecificLayouts.Add(sd);
                // The pin, value and unit all use AddRightTop docking and are appended in that
                // order, so reordering these Add calls changes the order in which they reach the
                // header list.
                d.Header.InternalObjects.Add(id);
                #endregion

                #region unit (exception)
                // The unit box exists only with "ShowUnits". Like the value box it is hidden
                // offline, but it also sets ForeColorSet and uses the "ForTest" and
                // "ForTestAndFromType" layouts instead of the online ones.
                if (showUnits)
                {
                    id = new WEElementInternalData(InternalType.ComboBox); //COMBOBOX
                    id.Attribute = "FunctionCharts.UnitFirstMember";
                    id.Name = "Unit";
                    id.DisplayModeOffline = WEElement.DisplayModes.None;
                    id.DisplayModeOnline = WEElement.DisplayModes.Normal |
                                           WEElement.DisplayModes.Connected |
                                           WEElement.DisplayModes.ConnectedInvalid;
                    id.BackColor = System.Drawing.Color.Transparent;
                    id.ForeColor = System.Drawing.Color.Transparent;
                    id.ForeColorSet = SetValue.ValueSet;
                    id.FontName = CfcGlobals.FontNameStdParaAttribute;
                    id.FontSize = 8;
                    id.MinFontSize = 4;
                    id.Format = new System.Drawing.StringFormat();
                    // Unlike the value box, which is aligned to the near side, the unit text is
                    // aligned to the far side.
                    id.Format.Alignment = System.Drawing.StringAlignment.Far; //Right 
                    id.Rect = new System.Drawing.Rectangle(0, 0, -1, 1);
                    id.DockStyle = DockStyle.AddRightTop;

                    id.Validate = true;

                    // The two foreground variants use the standard and the type parameter value
                    // colors, while both background variants below are Color.Empty.
                    sd = new WEElementSpecificForeColor();
                    sd.Name = "ForTest";
                    sd.Color = CfcGlobals.StandardParaValueColor;
                    id.SpecificLayouts.Add(sd);
                    sd = new WEElementSpecificForeColor();
                    sd.Name = "ForTestAndFromType";
                    sd.Color = CfcGlobals.TypeParaValueColor;
                    id.SpecificLayouts.Add(sd);

                    sd = new WEElementSpecificBackColor();
                    sd.Name = "ForTest";
                    sd.Color = System.Drawing.Color.Empty;
                    id.SpecificLayouts.Add(sd);
                    sd = new WEElementSpecificBackColor();
                    sd.Name = "ForTestAndFromType";
                    sd.Color = System.Drawing.Color.Empty;
                    id.SpecificLayouts.Add(sd);
                    d.Header.InternalObjects.Add(id);
                }
                #endregion
                #endregion
                // No child area is set, so the element consists only of its header row.
                d.ChildArea = null;

                // The single router entry routes the area named "Header" as an output area. It
                // matches the header built above, so renaming the header area would require
                // changing this string too.
                d.RouterData = new WEElementRouterData[1];

                routerData = new WEElementRouterData();
                routerData.RoutingType = ElementArea.RoutingTypes.OutArea;
                routerData.Elements = new List<String>();
                routerData.Elements.Add("Header");
                d.RouterData[0] = routerData;

                routerData = new WEElementRouterData();

                // The caller receives the fully built layout; nothing about it is cached here.
                return d;
            }
            /// <summary>
            /// returns the element data for a child para with default options
            /// </summary>
            /// <param name="options"></param>
            /// <returns></returns>
            public static WEElementData GetChildOutParameter(IList<string> options)
            {
                // Builds the layout for an output parameter nested below another parameter, in the
                // same steps as GetOutParameter and with the same option flags and null-list
                // behavior. Header order here is: optional type text, level bitmap, name or
                // comment text, separator, pin, value box, optional unit box, giving five to seven
                // entries.
                WEElementData d;

                WEElementInternalData id;
                WEElementSpecificColor sd;
                WEElementRouterData routerData;

                bool showDataTypes = options.Contains("ShowDataTypes");
                bool showUnits = options.Contains("ShowUnits");
                bool showParameterComments = options.Contains("ShowParameterComments");


                // Size, selection, autoplace and drag settings below match the top-level output
                // parameter, so both kinds of output behave the same when selected or dragged.
                d = new WEElementData();

                d.ServiceName = "";
                d.Size = new System.Drawing.Size(8, 1);
                d.SetValues = new WEElementSetValues(SetValue.ValueSet, SetValue.ValueSet, SetValue.Fill, SetValue.ValueSet);

                d.Selectable = true;
                d.SelectionColor = CfcGlobals.SelectionFrameColor;
                d.SelectionLineSize = 2;
                d.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                d.AutoplaceLineSize = 1;

                d.Name = "OutPara";
                d.ParentPosition = "Output";
                d.MultiSelectionFlag = 0;

                d.ConnectingPoint = WEElement.ConnectingPoint.CenterRight;
                d.SpecialBehaviour = SpecialBehaviour.None;

                d.Deletable = false;
                d.Resizeable = BaseControl.ResizeableFlags.None;
                d.Movable = false;

                d.CanDrag = true;
                
                d.TooltipAdapters = new List<Interfaces.TooltipAdapterData>();
                // The first tooltip entry shows the path instead of the name; the rest of the list
                // matches the top-level output parameter.
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.Path"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.Type"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("NewLine"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("NewLine"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("FunctionCharts.SectionType"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("NewLine"));
                d.TooltipAdapters.Add(new Interfaces.TooltipAdapterData("Target.ObjectTooltip"));

                #region Header

                d.Header = new WEElementHeaderData();

                d.Header.Bounds = new System.Drawing.Rectangle(0, 0, -1, 1);
                d.Header.NormalColor = System.Drawing.Color.Transparent;
                d.Header.SelColor = System.Drawing.Color.Transparent;

                d.Header.InternalObjects = new System.Collections.Generic.List<WEElementInternalData>(6);

                #region type (exception)
                // Same optional type text as the top-level output: 2 units wide at x 0, docked
                // left, shown only with "ShowDataTypes".
                if (showDataTypes)
                {
                    id = new WEElementInternalData(InternalType.StaticText);
                    id.Attribute = "FunctionCharts.Type";
                    id.Name = "Type";
                    id.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                            WEElement.DisplayModes.Connected |
                                            WEElement.DisplayModes.ConnectedInvalid;
                    id.DisplayModeOnline = id.DisplayModeOffline;
                    id.BackColor = System.Drawing.Color.Transparent;
                    id.ForeColor = CfcGlobals.DataTypeTextColor;
                    id.FontName = CfcGlobals.FontNameStdParaAttribute;
                    id.FontSize = 8;
                    id.MinFontSize = 4;
                    id.FontStyle = System.Drawing.FontStyle.Italic;
                    id.Cut = 2;
                    id.Format = new System.Drawing.StringFormat();
                    id.Format.Alignment = System.Drawing.StringAlignment.Far;
                    id.Rect = new System.Drawing.Rectangle(0, 0, 2, 1);
                    id.DockStyle = DockStyle.Left;
                    d.Header.InternalObjects.Add(id);
                }
                #endregion

                #region level
                // The level bitmap is read from the "FunctionCharts.Editor.Level.Right" attribute
                // and docked at the top right against the frame, not against the other
                // sub-objects. It sets no colors or fonts, since it is a bitmap and not a text.
                id = new WEElementInternalData(InternalType.Bitmap);
                id.Attribute = "FunctionCharts.Editor.Level.Right";
                id.Name = "Level";
                id.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                        WEElement.DisplayModes.Connected |
                                        WEElement.DisplayModes.ConnectedInvalid;
                id.DisplayModeOnline = id.DisplayModeOffline;
                id.Rect = new System.Drawing.Rectangle(0, 0, -1, 1);
                id.DockStyle = DockStyle.RightTop;
                id.DockReference = DockReference.Frame;
                d.Header.InternalObjects.Add(id);
                #endregion

                #region name
                // The name or comment switch works as in the top-level output, including the
                // change of the sub-object's Name to "Comment".
                id = new WEElementInternalData(InternalType.StaticText);
                if (!showParameterComments)
                {
                    id.Attribute = "FunctionCharts.Name";
                    id.Name = "Name";
                }
                else
                {
                    id.Attribute = "FunctionCharts.CommentInstanceOrTypeOrName";
                    id.Name = "Comment";
                }
                id.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                        WEElement.DisplayModes.Connected |
                                        WEElement.DisplayModes.ConnectedInvalid;
                id.DisplayModeOnline = id.DisplayModeOffline;
                id.BackColor = System.Drawing.Color.Transparent;
                id.ForeColor = System.Drawing.Color.Black;
                id.FontName = CfcGlobals.FontNameStdParaAttribute;
                id.FontSize = 8;
                id.MinFontSize = 4;
                id.Format = new System.Drawing.StringFormat();
                id.Format.Alignment = System.Drawing.StringAlignment.Far;
                // Unlike the top-level output, the name position here does not depend on the type
                // text and is placed against the frame. Example: with "ShowDataTypes" the type
                // text is still at (0,0,2,1), while the name stays at (-1,0,1,1).
                id.Rect = new System.Drawing.Rectangle(-1, 0, 1, 1);
                id.DockStyle = DockStyle.FillFromLeft;
                id.DockReference = DockReference.Frame;
                d.Header.InternalObjects.Add(id);
                #endregion

                #region Separator
                // The separator line matches the top-level output: bottom-docked, visible in all
                // modes and drawn from (0,1) to (-1,1).
                id = new WEElementInternalData(InternalType.Line);
                id.Name = "Separator";
                id.DisplayModeOffline = WEElement.DisplayModes.All;
                id.DisplayModeOnline = WEElement.DisplayModes.All;
                id.ForeColor = System.Drawing.Color.Transparent;
                id.BackColor = CfcGlobals.ParaSeparatorColor;
                id.DockStyle = DockStyle.Bottom;
                id.Line = new System.Drawing.PointF[2];
                id.Line[0] = new System.Drawing.PointF(0, 1);
                id.Line[1] = new System.Drawing.PointF(-1, 1);
                d.Header.InternalObjects.Add(id);
                #endregion

                #region pin
                // The pin matches the top-level output: connection line colors, selected with the
                // parent, and a horizontal segment at y 50.
                id = new WEElementInternalData(InternalType.Pin); // LINE
                id.Name = "Pin";
                id.DisplayModeOffline = WEElement.DisplayModes.Normal |
                                        WEElement.DisplayModes.Connected |
                                        WEElement.DisplayModes.ConnectedInvalid;
                id.DisplayModeOnline = id.DisplayModeOffline;
                id.ForeColor = CfcGlobals.ConnectionLineColor;
                id.BackColor = CfcGlobals.ConnectionLineColor;
                id.SelLineWidth = 3;
                id.SelectWithParent = true;
                id.DockStyle = DockStyle.AddRightTop;
                id.Line = new System.Drawing.PointF[2];
                id.Line[0] = new System.Drawing.PointF(0, 50);
                id.Line[1] = new System.Drawing.PointF(100, 50);
                id.Rect = new System.Drawing.RectangleF(0, 0, 1, 1);  // absolute, width min width 1
                d.Header.InternalObjects.Add(id);
                #endregion

                #region value (exception)
                // The value box matches the top-level output: hidden offline, transparent base
                // colors, at most 12 by 1, with online and forcing color variants.
                id = new WEElementInternalData(InternalType.ComboBox); //COMBOBOX
                id.Attribute = "FunctionCharts.ValueFirstMember";
                id.Name = "Value";
                id.DisplayModeOffline = WEElement.DisplayModes.None;
                id.DisplayModeOnline = WEElement.DisplayModes.Normal |
                                       WEElement.DisplayModes.Connected |
                                       WEElement.DisplayModes.ConnectedInvalid;
                id.BackColor = System.Drawing.Color.Transparent;
                id.ForeColor = System.Drawing.Color.Transparent;
                id.FontName = CfcGlobals.FontNameStdParaAttribute;
                id.FontSize = 8;
                id.MinFontSize = 4;
                id.Format = new System.Drawing.StringFormat();
                id.Format.Alignment = System.Drawing.StringAlignment.Near;

                id.Rect = new System.Drawing.Rectangle(0, 0, -1, 1);
                id.MaxSize = new System.Drawing.SizeF(12, 1);
                id.DockStyle = DockStyle.AddRightTop;

                id.Validate = true;

                // A fresh color object is created for every named variant so the list never holds
                // the same instance twice.
                sd = new WEElementSpecificForeColor();
                sd.Name = "Online";
                sd.Color = CfcGlobals.OnlineParaValueColor;
                id.SpecificLayouts.Add(sd);
                sd = new WEElementSpecificBackColor();
                sd.Name = "Online";
                sd.Color = CfcGlobals.OnlineBackParaValueColor;
                id.SpecificLayouts.Add(sd);

                sd = new WEElementSpecificForeColor();
                sd.Name = "OnlineError";
                sd.Color = CfcGlobals.OnlineParaValueColor;
                id.SpecificLayouts.Add(sd);
                sd = new WEElementSpecificBackColor();
                sd.Name = "OnlineError";
                sd.Color = CfcGlobals.OnlineBackErrorParaValueColor;
                id.SpecificLayouts.Add(sd);

                sd = new WEElementSpecificForeColor();
                sd.Name = "OnlineWarning";
                sd.Color = CfcGlobals.OnlineParaValueColor;
                id.SpecificLayouts.Add(sd);
                sd = new WEElementSpecificBackColor();
                sd.Name = "OnlineWarning";
                sd.Color = CfcGlobals.OnlineBackWarningParaValueColor;
                id.SpecificLayouts.Add(sd);

                sd = new WEElementSpecificBackColor();
                sd.Name = "ForcingEnabled";
                sd.Color = CfcGlobals.ForcingEnabledBackColor;
                id.SpecificLayouts.Add(sd);

                sd = new WEElementSpecificBackColor();
                sd.Name = "ForcingActive";
                sd.Color = CfcGlobals.ForcingActiveBackColor;
                id.SpecificLayouts.Add(sd);
                d.Header.InternalObjects.Add(id);
                #endregion

                #region unit (exception)
                if (showUnits)
                {
                    // The unit box, added only with "ShowUnits", matches the top-level output,
                    // including the far-side alignment and the two test color variants.
                    id = new WEElementInternalData(InternalType.ComboBox); //COMBOBOX
                    id.Attribute = "FunctionCharts.UnitFirstMember";
                    id.Name = "Unit";
                    id.DisplayModeOffline = WEElement.DisplayModes.None;
                    id.DisplayModeOnline = WEElement.DisplayModes.Normal |
                                           WEElement.DisplayModes.Connected |
                                           WEElement.DisplayModes.ConnectedInvalid;
                    id.BackColor = System.Drawing.Color.Transparent;
                    id.ForeColor = System.Drawing.Color.Transparent;
                    id.ForeColorSet = SetValue.ValueSet;
                    id.FontName = CfcGlobals.FontNameStdParaAttribute;
                    id.FontSize = 8;
                    id.MinFontSize = 4;
                    id.Format = new System.Drawing.StringFormat();
                    id.Format.Alignment = System.Drawing.StringAlignment.Far; //Right 
                    id.Rect = new System.Drawing.Rectangle(0, 0, -1, 1);
                    id.DockStyle = DockStyle.AddRightTop;

                    id.Validate = true;

                    sd = new WEElementSpecificForeColor();
                    sd.Name = "ForTest";
                    sd.Color = CfcGlobals.StandardParaValueColor;
                    id.SpecificLayouts.Add(sd);
                    sd = new WEElementSpecificForeColor();
                    sd.Name = "ForTestAndFromType";
                    sd.Color = CfcGlobals.TypeParaValueColor;
                    id.SpecificLayouts.Add(sd);

                    sd = new WEElementSpecificBackColor();
                    sd.Name = "ForTest";
                    sd.Color = System.Drawing.Color.Empty;
                    id.SpecificLayouts.Add(sd);
                    sd = new WEElementSpecificBackColor();
                    sd.Name = "ForTestAndFromType";
                    sd.Color = System.Drawing.Color.Empty;
                    id.SpecificLayouts.Add(sd);
                    d.Header.InternalObjects.Add(id);
                }
                #endregion
                #endregion

                #region Childs (exception)
                // The nested parameter has no child area of its own either, so it is also a single
                // header row.
                d.ChildArea = null;
                #endregion

                // Routing matches the top-level output: one output-area entry for the "Header"
                // area.
                d.RouterData = new WEElementRouterData[1];

                routerData = new WEElementRouterData();
                routerData.RoutingType = ElementArea.RoutingTypes.OutArea;
                routerData.Elements = new List<String>();
                routerData.Elements.Add("Header");
                d.RouterData[0] = routerData;

                routerData = new WEElementRouterData();
                // Returns the new layout; every call builds separate objects, so layouts from
                // earlier calls stay unchanged.
                return d;

            }

#endregion
        }
        #endregion
    }
}
