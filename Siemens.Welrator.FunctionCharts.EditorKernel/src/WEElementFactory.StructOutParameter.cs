/*
 * Builds the layout descriptions (WEElementData) for the output parameter rows of a function chart
 * element, as three static factory methods on the nested DefaultTypes class. Each call creates a
 * new object graph from the option strings passed in, so the methods hand out no shared instances
 * of their own. GetStructOutParameter assembles the visible row: a one-high header holding a name
 * or comment text, a separator line, a pin, a value combo box and optional type and unit fields,
 * plus a single child position named "Output" and one routing entry. The two invisible variants
 * return identical data: a zero-height header with no internal objects, keeping the same
 * selection, tooltip and child-area settings as the visible row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    partial class WEElementFactory : IDisposable
    {
        // Protected WEElement structures used internal -----------------------------------------
        #region Protected WEElement structures used internal

        // Default Types
        protected partial class DefaultTypes
        {
            // No ShowDataTypes
            public static WEElementData GetInvisibleStructOutParameter(IList<string> options)
            {
                // Builds the invisible form of the row, with no header content, zero height and
                // the child area starting at 0. Contains is called on options, so passing null
                // throws before any field is set.
                WEElementData NewElement = new WEElementData();
                bool ShowDataTypes     = options.Contains("ShowDataTypes");
                bool ShowUnits         = options.Contains("ShowUnits");
                // General Values
                NewElement.ServiceName          = "";
                // Height 0 matches Header.Bounds height 0 and ChildArea.Start 0 below. The visible
                // variant uses 1 in all three places, so these values are kept in step within each
                // factory.
                NewElement.Size                 = new Size(-1, 0);
                // The third of the four flags is Fill and the other three are ValueSet. All three
                // factories in this file pass this same combination.
                NewElement.SetValues            = new WEElementSetValues(SetValue.ValueSet, SetValue.ValueSet, SetValue.Fill, SetValue.ValueSet);
                NewElement.Selectable           = true;
                // Selection and autoplace frames take their colors from CfcGlobals and are drawn
                // with line widths 2 and 1.
                NewElement.SelectionColor       = CfcGlobals.SelectionFrameColor;
                NewElement.SelectionLineSize    = 2;
                NewElement.AutoplaceColor       = CfcGlobals.AutoplaceFrameColor;
                NewElement.AutoplaceLineSize    = 1;
                // Properties
                NewElement.Name                 = "OutPara";
                // "Output" is also the name given to the single child position further down.
                NewElement.ParentPosition       = "Output";
                NewElement.MultiSelectionFlag   = 0;
                NewElement.ConnectingPoint      = WEElement.ConnectingPoint.CenterRight;
                NewElement.SpecialBehaviour     = SpecialBehaviour.None;
                // Deletable, Resizeable and Movable are all switched off, while CanDrag is left
                // true.
                NewElement.Deletable            = false;
                NewElement.Resizeable           = BaseControl.ResizeableFlags.None;
                NewElement.Movable              = false;
                NewElement.CanDrag              = true;
                // Tooltips
                NewElement.TooltipAdapters      = new List<TooltipAdapterData>();
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));
                // Header
                NewElement.Header                      = new WEElementHeaderData();
                // Width -1 is the same as the element's Size width, and height 0 is the same as
                // its Size height.
                NewElement.Header.Bounds               = new Rectangle(0, 0, -1, 0);
                // This list stays empty. The invisible row has no header objects, whereas the
                // visible row adds four to six.
                NewElement.Header.InternalObjects      = new List<WEElementInternalData>();
                // ChildArea
                NewElement.ChildArea                   = new WEElementChildAreaData();
                // Start is kept equal to the header height: 0 here, and 1 in
                // GetStructOutParameter.
                NewElement.ChildArea.Start             = 0;
                NewElement.ChildArea.NormalColor       = System.Drawing.Color.Transparent;
                NewElement.ChildArea.SelColor          = System.Drawing.Color.Transparent;
                NewElement.ChildArea.Alignment         = ChildAlign.FromTop;
                NewElement.ChildArea.ChildPositions    = new ChildPositions();
                // ChildPositions gets only this one entry, named "Output", with ProportionalSize
                // 100.
                ChildPosition Child                    = new ChildPosition();
                Child.ProportionalSize                 = 100;
                Child.Name                             = "Output";
                NewElement.ChildArea.ChildPositions.Add(Child);
                return NewElement;
            }


            /// <summary>
            /// Builds the visible output row from three option flags. ShowDataTypes adds a type
            /// text docked left, ShowUnits adds a unit combo box, and ShowParameterComments swaps
            /// the name text for a comment text. Contains is called on options, so options must not
            /// be null.
            /// </summary>
            public static WEElementData GetStructOutParameter(IList<string> options)
            {
                WEElementData NewElement = new WEElementData();
                bool ShowDataTypes     = options.Contains("ShowDataTypes");
                bool ShowUnits         = options.Contains("ShowUnits");
                bool ShowParComments   = options.Contains("ShowParameterComments");
                // General Values
                NewElement.ServiceName          = "";
                // Eight by one. The header below is also one high, and ChildArea.Start is set to
                // that same height of 1.
                NewElement.Size                 = new Size(8, 1);
                NewElement.SetValues            = new WEElementSetValues(SetValue.ValueSet, SetValue.ValueSet, SetValue.Fill, SetValue.ValueSet);
                NewElement.Selectable           = true;
                NewElement.SelectionColor       = CfcGlobals.SelectionFrameColor;
                NewElement.SelectionLineSize    = 2;
                NewElement.AutoplaceColor       = CfcGlobals.AutoplaceFrameColor;
                NewElement.AutoplaceLineSize    = 1;
                // Properties
                NewElement.Name                 = "OutPara";
                NewElement.ParentPosition       = "Output";
                NewElement.MultiSelectionFlag   = 0;
                NewElement.ConnectingPoint      = WEElement.ConnectingPoint.CenterRight;
                NewElement.SpecialBehaviour     = SpecialBehaviour.None;
                NewElement.Deletable            = false;
                NewElement.Resizeable           = BaseControl.ResizeableFlags.None;
                NewElement.Movable              = false;
                NewElement.CanDrag              = true;
                // Tooltips
                NewElement.TooltipAdapters      = new List<TooltipAdapterData>();
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));
                // Header
                NewElement.Header                      = new WEElementHeaderData();
                // Width -1 follows the pattern of the invisible variants. Height 1 equals the
                // element height and ChildArea.Start.
                NewElement.Header.Bounds               = new Rectangle(0, 0, -1, 1);
                NewElement.Header.NormalColor          = Color.Transparent;
                NewElement.Header.SelColor             = Color.Transparent;
                // Capacity 6 is the most objects this method adds: type, name or comment,
                // separator, pin, value and unit. With neither ShowDataTypes nor ShowUnits, only
                // four are added.
                NewElement.Header.InternalObjects      = new List<WEElementInternalData>(6);
                // Type
                if (ShowDataTypes == true)
                {
                    // The type text is added first. Rect width 2 and Cut 2 use the same number. It
                    // is italic, uses DataTypeTextColor and is right aligned through
                    // StringAlignment.Far.
                    WEElementInternalData Internal         = new WEElementInternalData(InternalType.StaticText);
                    Internal.Attribute                     = "FunctionCharts.Type";
                    Internal.Name                          = "Type";
                    Internal.DisplayModeOffline            = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    // The online flags are copied from the offline ones, so the type text is shown
                    // in the same three modes in both.
                    Internal.DisplayModeOnline             = Internal.DisplayModeOffline;
                    Internal.BackColor                     = Color.Transparent;
                    Internal.ForeColor                     = CfcGlobals.DataTypeTextColor;
                    Internal.FontName                      = CfcGlobals.FontNameStdParaAttribute;
                    Internal.FontSize                      = 8;
                    Internal.MinFontSize                   = 4;
                    Internal.FontStyle                     = System.Drawing.FontStyle.Italic;
                    Internal.Cut                           = 2;
                    Internal.Format                        = new StringFormat();
                    Internal.Format.Alignment              = StringAlignment.Far;
                    Internal.Rect                          = new Rectangle(0, 0, 2, 1);
                    Internal.DockStyle                     = WEElementFactory.DockStyle.Left;
                    NewElement.Header.InternalObjects.Add(Internal);
                }
                // Name / Comment
                WEElementInternalData NameCom          = new WEElementInternalData(InternalType.StaticText);
                // With ShowParameterComments this object is named "Comment" rather than "Name", so
                // anything that finds header objects by name has to allow for both.
                if (!ShowParComments)
                {
                    NameCom.Attribute                      = "FunctionCharts.Name";
                    NameCom.Name                           = "Name";
                }
                else
                {
                    NameCom.Attribute                      = "FunctionCharts.CommentInstanceOrTypeOrName";
                    NameCom.Name                           = "Comment";
                }
                NameCom.DisplayModeOffline             = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                NameCom.DisplayModeOnline              = NameCom.DisplayModeOffline;
                NameCom.BackColor                      = Color.Transparent;
                NameCom.ForeColor                      = Color.Black;
                NameCom.FontName                       = CfcGlobals.FontNameStdParaAttribute;
                NameCom.FontSize                       = 8;
                NameCom.MinFontSize                    = 4;
                NameCom.Format                         = new StringFormat();
                NameCom.Format.Alignment               = StringAlignment.Far;
                // This is the only object in the file that sets a DockReference, here Frame,
                // together with DockStyle FillFromLeft. The text is right aligned like the type
                // text.
                NameCom.Rect                           = new Rectangle(-1, 0, 1, 1);
                NameCom.DockStyle                      = WEElementFactory.DockStyle.FillFromLeft;
                NameCom.DockReference                  = WEElementFactory.DockReference.Frame;
                NewElement.Header.InternalObjects.Add(NameCom);
                // Separator
                WEElementInternalData Separator        = new WEElementInternalData(InternalType.Line);
                Separator.Name                         = "Separator";
                Separator.DisplayModeOffline           = WEElement.DisplayModes.All;
                Separator.DisplayModeOnline            = Separator.DisplayModeOffline;
                Separator.ForeColor                    = Color.Transparent;
                Separator.BackColor                    = CfcGlobals.ParaSeparatorColor;
                Separator.DockStyle                    = WEElementFactory.DockStyle.Bottom;
                Separator.Line                         = new PointF[2];
                Separator.Line[0]                      = new PointF(0, 1);
                Separator.Line[1]                      = new PointF(-1, 1);
                NewElement.Header.InternalObjects.Add(Separator);
                // Pin Rendering right
                WEElementInternalData PinRendering     = new WEElementInternalData(InternalType.Pin);
                PinRendering.Name                      = "Pin";
                PinRendering.DisplayModeOffline        = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                PinRendering.DisplayModeOnline         = PinRendering.DisplayModeOffline;
                PinRendering.ForeColor                 = CfcGlobals.ConnectionLineColor;
                PinRendering.BackColor                 = CfcGlobals.ConnectionLineColor;
                PinRendering.SelLineWidth              = 3;
                PinRendering.SelectWithParent          = true;
                // Pin, value and unit all dock with AddRightTop and are added to the list in that
                // order.
                PinRendering.DockStyle                 = WEElementFactory.DockStyle.AddRightTop;
                PinRendering.Line                      = new PointF[2];
                PinRendering.Line[0]                   = new PointF(0, 50);
                PinRendering.Line[1]                   = new PointF(100, 50);
                PinRendering.Rect                      = new RectangleF(0, 0, 1, 1);
                NewElement.Header.InternalObjects.Add(PinRendering);
                // Value
                WEElementInternalData Value            = new WEElementInternalData(InternalType.ComboBox);
                Value.Attribute                        = "FunctionCharts.ValueFirstMember";
                Value.Name                             = "Value";
                Value.DisplayModeOffline               = WEElement.DisplayModes.None;
                Value.DisplayModeOnline                = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                Value.BackColor                        = Color.Transparent;
                Value.ForeColor                        = Color.Transparent;
                Value.FontName                         = CfcGlobals.FontNameStdParaAttribute;
                Value.FontSize                         = 8;
                Value.MinFontSize                      = 4;
                Value.Format                           = new StringFormat();
                Value.Format.Alignment                 = StringAlignment.Near;
                Value.Rect                             = new Rectangle(0, 0, -1, 1);
                Value.MaxSize                          = new SizeF(12, 1);
                Value.DockStyle                        = WEElementFactory.DockStyle.AddRightTop;
                // not the name "Online" should be here the constant _Factory._WEElementSpecificLayout.States.Online,
                // but we can't use it in this constant, so we use just "Online"
                Value.Validate                         = true;
                // Specific layouts are keyed by state name strings, and eight are added to the
                // value in total. Online, OnlineError and OnlineWarning each get a fore and back
                // pair whose fore color is always OnlineParaValueColor, so only the background
                // differs. ForcingEnabled and ForcingActive set a background only.
                WEElementSpecificForeColor SpecForeC   = new WEElementSpecificForeColor();
                SpecForeC.Name                         = "Online";
                SpecForeC.Color                        = CfcGlobals.OnlineParaValueColor;
                Value.SpecificLayouts.Add(SpecForeC);
                WEElementSpecificBackColor SpecBackC   = new WEElementSpecificBackColor();
                SpecBackC.Name                         = "Online";
                SpecBackC.Color                        = CfcGlobals.OnlineBackParaValueColor;
                Value.SpecificLayouts.Add(SpecBackC);
                // SpecForeC and SpecBackC are given a new object before each reuse, so every added
                // layout is a separate instance rather than one object changed after being added.
                SpecForeC                              = new WEElementSpecificForeColor();
                SpecForeC.Name                         = "OnlineError";
                SpecForeC.Color                        = CfcGlobals.OnlineParaValueColor;
                Value.SpecificLayouts.Add(SpecForeC);
                SpecBackC                              = new WEElementSpecificBackColor();
                SpecBackC.Name                         = "OnlineError";
                SpecBackC.Color                        = CfcGlobals.OnlineBackErrorParaValueColor;
                Value.SpecificLayouts.Add(SpecBackC);
                SpecForeC                              = new WEElementSpecificForeColor();
                SpecForeC.Name                         = "OnlineWarning";
                SpecForeC.Color                        = CfcGlobals.OnlineParaValueColor;
                Value.SpecificLayouts.Add(SpecForeC);
                SpecBackC                              = new WEElementSpecificBackColor();
                SpecBackC.Name                         = "OnlineWarning";
                SpecBackC.Color                        = CfcGlobals.OnlineBackWarningParaValueColor;
                Value.SpecificLayouts.Add(SpecBackC);
                SpecBackC                              = new WEElementSpecificBackColor();
                SpecBackC.Name                         = "ForcingEnabled";
                SpecBackC.Color                        = CfcGlobals.ForcingEnabledBackColor;
                Value.SpecificLayouts.Add(SpecBackC);
                SpecBackC                              = new WEElementSpecificBackColor();
                SpecBackC.Name                         = "ForcingActive";
                SpecBackC.Color                        = CfcGlobals.ForcingActiveBackColor;
                Value.SpecificLayouts.Add(SpecBackC);
                NewElement.Header.InternalObjects.Add(Value);
                // Unit
                if (ShowUnits == true)
                {
                    // The unit combo box copies the value box's display modes, so it is also
                    // hidden offline. Unlike the value box, it is right aligned, has no MaxSize
                    // and sets ForeColorSet to ValueSet.
                    WEElementInternalData Unit             = new WEElementInternalData(InternalType.ComboBox);
                    Unit.Attribute                         = "FunctionCharts.UnitFirstMember";
                    Unit.Name                              = "Unit";
                    Unit.DisplayModeOffline                = WEElement.DisplayModes.None;
                    Unit.DisplayModeOnline                 = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    Unit.BackColor                         = Color.Transparent;
                    Unit.ForeColor                         = Color.Transparent;
                    Unit.ForeColorSet                      = SetValue.ValueSet;
                    Unit.FontName                          = CfcGlobals.FontNameStdParaAttribute;
                    Unit.FontSize                          = 8;
                    Unit.MinFontSize                       = 4;
                    Unit.Format                            = new StringFormat();
                    Unit.Format.Alignment                  = StringAlignment.Far;
                    Unit.Rect                              = new Rectangle(0, 0, -1, 1);
                    Unit.DockStyle                         = WEElementFactory.DockStyle.AddRightTop;
                    Unit.Validate                          = true;
                    // The unit uses the state names ForTest and ForTestAndFromType instead of the
                    // online and forcing names, with four entries. The fore colors differ
                    // (StandardParaValueColor and TypeParaValueColor), and both back colors are
                    // Color.Empty.
                    WEElementSpecificForeColor SpecForeD   = new WEElementSpecificForeColor();
                    SpecForeD.Name                         = "ForTest";
                    SpecForeD.Color                        = CfcGlobals.StandardParaValueColor;
                    Unit.SpecificLayouts.Add(SpecForeD);
                    SpecForeD                              = new WEElementSpecificForeColor();
                    SpecForeD.Name                         = "ForTestAndFromType";
                    SpecForeD.Color                        = CfcGlobals.TypeParaValueColor;
                    Unit.SpecificLayouts.Add(SpecForeD);
                    WEElementSpecificBackColor SpecBackD   = new WEElementSpecificBackColor();
                    SpecBackD.Name                         = "ForTest";
                    SpecBackD.Color                        = Color.Empty;
                    Unit.SpecificLayouts.Add(SpecBackD);
                    SpecBackD                              = new WEElementSpecificBackColor();
                    SpecBackD.Name                         = "ForTestAndFromType";
                    SpecBackD.Color                        = Color.Empty;
                    Unit.SpecificLayouts.Add(SpecBackD);
                    NewElement.Header.InternalObjects.Add(Unit);
                }
                // ChildArea
                NewElement.ChildArea                   = new WEElementChildAreaData();
                // Start 1 equals the header height of 1 set above.
                NewElement.ChildArea.Start             = 1;
                NewElement.ChildArea.NormalColor       = System.Drawing.Color.Transparent;
                NewElement.ChildArea.SelColor          = System.Drawing.Color.Transparent;
                NewElement.ChildArea.Alignment         = ChildAlign.FromTop;
                NewElement.ChildArea.ChildPositions    = new ChildPositions();
                // This is the same single "Output" child position with ProportionalSize 100 that
                // the invisible variants use.
                ChildPosition Child                    = new ChildPosition();
                Child.ProportionalSize                 = 100;
                Child.Name                             = "Output";
                NewElement.ChildArea.ChildPositions.Add(Child);
                // RouterData
                NewElement.RouterData                  = new WEElementRouterData[1];
                WEElementRouterData Router             = new WEElementRouterData();
                Router.RoutingType                     = ElementArea.RoutingTypes.OutArea;
                Router.Elements                        = new List<string>();
                Router.Elements.Add("Header");
                NewElement.RouterData[0]               = Router;
                Router                                 = new WEElementRouterData();
                return NewElement;
            }


            /// <summary>
            /// Returns the same data as GetInvisibleStructOutParameter, field for field, with no
            /// header objects and no routing entry. Contains is called on options, so options must
            /// not be null.
            /// </summary>
            public static WEElementData GetInvisibleChildStructOutParameter(IList<string> options)
            {
                WEElementData NewElement = new WEElementData();
                bool ShowDataTypes     = options.Contains("ShowDataTypes");
                bool ShowUnits         = options.Contains("ShowUnits");
                // General Values
                NewElement.ServiceName          = "";
                // The size of -1 by 0 and the header height of 0 match the other invisible
                // factory.
                NewElement.Size                 = new Size(-1, 0);
                NewElement.SetValues            = new WEElementSetValues(SetValue.ValueSet, SetValue.ValueSet, SetValue.Fill, SetValue.ValueSet);
                NewElement.Selectable           = true;
                NewElement.SelectionColor       = CfcGlobals.SelectionFrameColor;
                NewElement.SelectionLineSize    = 2;
                NewElement.AutoplaceColor       = CfcGlobals.AutoplaceFrameColor;
                NewElement.AutoplaceLineSize    = 1;
                // Properties
                NewElement.Name                 = "OutPara";
                NewElement.ParentPosition       = "Output";
                NewElement.MultiSelectionFlag   = 0;
                NewElement.ConnectingPoint      = WEElement.ConnectingPoint.CenterRight;
                NewElement.SpecialBehaviour     = SpecialBehaviour.None;
                NewElement.Deletable            = false;
                NewElement.Resizeable           = BaseControl.ResizeableFlags.None;
                NewElement.Movable              = false;
                NewElement.CanDrag              = true;
                // Tooltips
                NewElement.TooltipAdapters      = new List<TooltipAdapterData>();
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                NewElement.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));
                // Header
                NewElement.Header                      = new WEElementHeaderData();
                // The zero header height here pairs with ChildArea.Start 0 below, as in the other
                // invisible factory.
                NewElement.Header.Bounds               = new Rectangle(0, 0, -1, 0);
                NewElement.Header.InternalObjects      = new List<WEElementInternalData>();
                // ChildArea
                NewElement.ChildArea                   = new WEElementChildAreaData();
                // Start 0 equals the header height.
                NewElement.ChildArea.Start             = 0;
                NewElement.ChildArea.NormalColor       = System.Drawing.Color.Transparent;
                NewElement.ChildArea.SelColor          = System.Drawing.Color.Transparent;
                NewElement.ChildArea.Alignment         = ChildAlign.FromTop;
                NewElement.ChildArea.ChildPositions    = new ChildPositions();
                // There is one child position, named "Output", matching this element's
                // ParentPosition.
                ChildPosition Child                    = new ChildPosition();
                Child.ProportionalSize                 = 100;
                Child.Name                             = "Output";
                NewElement.ChildArea.ChildPositions.Add(Child);
                return NewElement;
            }
        }

#endregion // Protected WEElement structures used internal
    }
}
