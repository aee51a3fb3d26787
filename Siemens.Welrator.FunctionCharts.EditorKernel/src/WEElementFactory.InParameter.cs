/*
 * Builds the layout description for an input-parameter element of a function chart: one static
 * method fills a new WEElementData with outer element settings, a tooltip adapter list, a header
 * holding its internal drawing objects, and two router entries. The options list decides which
 * optional parts are built. "ShowDataTypes" adds a type text, "ShowUnits" adds a unit combo box,
 * and "ShowParameterComments" binds the main text to a comment attribute instead of the name.
 * Internal objects are appended to the header in a fixed order: optional type text, name or
 * comment text, separator line, pin, optional unit combo box, then value combo box. Each call
 * builds and returns a fresh object, and no state is shared between calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	/// <summary>
	/// Type definition for the construction of standard Function Charts elements.
	/// </summary>
	internal partial class WEElementFactory:
		System.IDisposable
	{
        #region Nested Types
		/// <summary>
		/// Definition of the standard parameters.
		/// </summary>
		protected partial class DefaultTypes
		{
			/// <summary>
			/// returns the standard input parameter.
			/// </summary>
			/// <param name="options">Options whether values or also types should be displayed.</param>
			/// <returns>The Type definition.</returns>
			public static WEElementData GetInParameter(IList<string> options)
			{
				// initialisation 
				WEElementData we = new WEElementData();
				// These three locals are reused. Each one is reassigned to a newly constructed
				// object before it is configured and added, so no settings carry over from the
				// previous internal object.
				WEElementInternalData weid; 
				WEElementSpecificColor wesc; 
				WEElementRouterData werd; 

				// as this is a complicated element, define some variables, so that the layout can adapt easier to options  
				bool showTypes = options.Contains("ShowDataTypes"); 
				// options must not be null, because Contains is called on it directly. For a
				// List<string>, matching is exact and case-sensitive, so an option spelled with
				// different casing has no effect.
				bool showUnits = options.Contains("ShowUnits");
                bool showComment = options.Contains("ShowParameterComments");

				// outer parameters of the element
				we.ServiceName 							= "";
				we.Size 								= new Size(8, 1);
				we.SetValues 							= new WEElementSetValues(SetValue.ValueSet, SetValue.ValueSet, SetValue.Fill, SetValue.ValueSet);
				
				we.Selectable 							= true;
				we.SelectionColor 						= CfcGlobals.SelectionFrameColor;
				we.SelectionLineSize 					= 2;
				we.AutoplaceColor   					= CfcGlobals.AutoplaceFrameColor;
				we.AutoplaceLineSize 					= 1;
				we.Name 								= "InPara";
				we.ParentPosition 						= "Input";
				we.MultiSelectionFlag				    = 0;
				we.ConnectingPoint 						= WEElement.ConnectingPoint.CenterLeft;

				we.SpecialBehaviour 					= SpecialBehaviour.None;
				// The element cannot be deleted, resized or moved by itself, but CanDrag stays
				// true, so dragging is still permitted.
				we.Deletable 							= false;
				we.Resizeable 							= BaseControl.ResizeableFlags.None;
				we.Movable                              = false;
				we.CanDrag								= true;
				// The list must exist before the Add calls below, which fill it in display order.
				we.TooltipAdapters						= new List<TooltipAdapterData>();

				// tooltip contents
				we.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
				we.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
				we.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
				// "NewLine" entries split the tooltip into groups: name, type and comment; then
				// value and unit; then section type; then the target's own tooltip.
				we.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
				we.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.ValueFirstMember"));
				we.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.UnitFirstMember"));
				we.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
				we.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SectionType"));
				we.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
				we.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));

				// the headerdata, always containing the rectangle with all the type informations 
				we.Header = new WEElementHeaderData();
				// A width of -1 is also used by the separator and by both combo boxes, so all of
				// them share the same convention for their horizontal extent.
				we.Header.Bounds = new Rectangle(0, 0, -1, 1);
				we.Header.NormalColor = Color.Transparent;
				we.Header.SelColor = Color.Transparent;
				// This string must match the Name "Value" given to the value combo box further
				// down. Renaming either one without the other breaks the link.
				we.Header.InternalObjectToSelectWithControl	= "Value";				

				// definition of interior objects to the header
				we.Header.InternalObjects = new List<WEElementInternalData>(4);

				// text for the type, if data types are to be shown
				if (showTypes)
				{
					// The type text is added only when data types are shown. Because it is added
					// first, its presence shifts the list position of every later object, so code
					// that finds objects by index sees different results depending on the options.
					// Looking them up by Name avoids this.
					weid 									= new WEElementInternalData(InternalType.StaticText);
					weid.Attribute 							= "FunctionCharts.Type";
					weid.Name 								= "Type";
					weid.DisplayModeOffline				    = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
					weid.DisplayModeOnline 					= weid.DisplayModeOffline;
					weid.BackColor 							= System.Drawing.Color.Transparent;
					weid.ForeColor 							= CfcGlobals.DataTypeTextColor;
					weid.FontName 							= CfcGlobals.FontNameStdParaAttribute;
					weid.FontSize 							= 8;
					weid.MinFontSize 						= 4;
					weid.FontStyle							= FontStyle.Italic;
					weid.Cut								= 2;
					weid.Format								= new StringFormat();
					weid.Format.Alignment 					= StringAlignment.Near;
					// The text starts at x 8, which equals the element width set in Size, and it
					// is docked to the right.
					weid.Rect 								= new Rectangle(8, 0, 2, 1);
					weid.DockStyle 							= DockStyle.Right;
					we.Header.InternalObjects.Add(weid);
				}

				// text for the name, will be always visible
                weid = new WEElementInternalData(InternalType.StaticText);
                // When comments are shown, this text binds to
                // "FunctionCharts.CommentInstanceOrTypeOrName" and is named "Comment". A lookup by
                // the name "Name" then finds nothing.
                if (!showComment)
                {
                    weid.Attribute = "FunctionCharts.Name";
                    weid.Name = "Name";
                }
                else
                {
                    weid.Attribute = "FunctionCharts.CommentInstanceOrTypeOrName";
                    weid.Name = "Comment";
                }
				weid.DisplayModeOffline				        = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
				weid.DisplayModeOnline					    = weid.DisplayModeOffline;
				weid.BackColor							    = System.Drawing.Color.Transparent;
				weid.ForeColor							    = CommonGlobals.TextColor;
				weid.FontName							    = CfcGlobals.FontNameStdParaAttribute;
				weid.FontSize							    = 8;
				weid.MinFontSize 						    = 4;
				weid.Format								    = new StringFormat();
				weid.Format.Alignment				        = StringAlignment.Near;
				weid.Rect								    = new Rectangle(0, 0, 1, 1);
				weid.DockStyle							    = DockStyle.FillFromLeft;
				we.Header.InternalObjects.Add(weid);

				// separator line, needed to separate typeline from valuefields of inputs/ouputs
				weid									    = new WEElementInternalData(InternalType.Line);
				weid.Name								    = "Separator";
				weid.DisplayModeOffline					    = WEElement.DisplayModes.All;
				weid.DisplayModeOnline					    = weid.DisplayModeOffline;
				weid.ForeColor							    = CfcGlobals.ParaSeparatorColor;
				weid.BackColor							    = Color.Transparent;
				weid.LineWidth							    = 1;
				weid.Line								    = new PointF[2];
				weid.DockStyle							    = DockStyle.Bottom;
				// Both points sit at y 1, so the line runs along the bottom edge. The -1 end point
				// matches the -1 width of the rectangle below.
				weid.Line[0]							    = new PointF(0, 1);
				weid.Line[1]							    = new PointF(-1, 1);
				weid.Rect								    = new RectangleF(0, 0, -1, 1);				
				we.Header.InternalObjects.Add(weid);
				
				// pinline for connecting with other elements
				weid									    = new WEElementInternalData(InternalType.Pin);
				weid.Name								    = "Pin";
				weid.DisplayModeOffline					    = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
				weid.DisplayModeOnline					    = weid.DisplayModeOffline;
				weid.ForeColor							    = CfcGlobals.ConnectionLineColor;
				weid.BackColor							    = CfcGlobals.ConnectionLineColor;
				weid.SelLineWidth						    = 3;
				// The pin is selected together with its parent element, and it uses the wider
				// SelLineWidth of 3 when highlighted.
				weid.SelectWithParent					    = true;
				weid.DockStyle							    = DockStyle.AddLeftTop;
				weid.Line								    = new PointF[2];
				// The pin stroke runs horizontally from x 0 to x 100 at y 50. These values are on
				// a different scale from the one-unit coordinates of the separator line.
				weid.Line[0]							    = new PointF(0, 50);
				weid.Line[1]							    = new PointF(100, 50);
				weid.Rect								    = new RectangleF(0, 0, 1, 1);
				we.Header.InternalObjects.Add(weid);

				// combobox for the display of the unit, if units are to be shown
                if (showUnits)
                {
                    weid = new WEElementInternalData(InternalType.ComboBox);
                    weid.Attribute = "FunctionCharts.UnitFirstMember";
                    weid.Name = "Unit";
                    // The offline mode leaves out Connected, while the online mode includes it. So
                    // offline, a connected parameter does not show its unit field.
                    weid.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.ConnectedInvalid;
                    weid.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    weid.BackColor = Color.Transparent;
                    weid.ForeColor = CfcGlobals.StandardParaValueColor;
                    // The unit uses ValueSet for its fore color, whereas the value combo box below
                    // uses UseDBValue.
                    weid.ForeColorSet = SetValue.ValueSet;
                    weid.FontName = CfcGlobals.FontNameStdParaAttribute;
                    weid.FontSize = 8;
                    weid.MinFontSize = 4;
                    weid.Format = new StringFormat();
                    weid.Format.Alignment = StringAlignment.Far;
                    weid.Rect = new Rectangle(0, 0, -1, 1);
                    weid.DockStyle = DockStyle.AddLeftTop;
                    weid.Validate = true;

                    // Specific layouts are keyed by name. "FromType" and "ForTestAndFromType"
                    // switch the text to the type-value color.
                    wesc = new WEElementSpecificForeColor();
                    wesc.Name = "FromType";
                    wesc.Color = CfcGlobals.TypeParaValueColor;
                    weid.SpecificLayouts.Add(wesc);

                    wesc = new WEElementSpecificForeColor();
                    wesc.Name = "ForTestAndFromType";
                    wesc.Color = CfcGlobals.TypeParaValueColor;
                    weid.SpecificLayouts.Add(wesc);

                    // For "Connected", the unit text is made transparent.
                    wesc = new WEElementSpecificForeColor();
                    wesc.Name = "Connected";
                    wesc.Color = Color.Transparent;
                    weid.SpecificLayouts.Add(wesc);

                    // The "ForTest" and "ForTestAndFromType" back colors are set to Color.Empty
                    // rather than to a real color. "ForTestAndFromType" appears once as a fore
                    // color and once as a back color.
                    wesc = new WEElementSpecificBackColor();
                    wesc.Name = "ForTest";
                    wesc.Color = Color.Empty;
                    weid.SpecificLayouts.Add(wesc);

                    wesc = new WEElementSpecificBackColor();
                    wesc.Name = "ForTestAndFromType";
                    wesc.Color = Color.Empty;
                    weid.SpecificLayouts.Add(wesc);

                    we.Header.InternalObjects.Add(weid);
                }

                // value-combobox, the most important part, defines the layout of the value-field 
                weid										= new WEElementInternalData(InternalType.ComboBox);
				weid.Attribute 								= "FunctionCharts.ValueFirstMember";
                weid.Name = "Value";
				// As with the unit, Connected is missing only from the offline modes, so the value
				// field is drawn online but not offline when the parameter is connected.
				weid.DisplayModeOffline				        = WEElement.DisplayModes.Normal | WEElement.DisplayModes.ConnectedInvalid;
				weid.DisplayModeOnline				        = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
				weid.BackColor						        = Color.Transparent;
				weid.ForeColor						        = CfcGlobals.StandardParaValueColor;
				weid.ForeColorSet					        = SetValue.UseDBValue;
				weid.FontName						        = CfcGlobals.FontNameStdParaAttribute;
				weid.FontSize						        = 8;
				weid.MinFontSize 						    = 4;
				weid.Format							        = new StringFormat();
				weid.Format.Alignment				        = StringAlignment.Far;
				weid.Rect							        = new Rectangle(0, 0, -1, 1);
				// The width is capped at 12, which is wider than the element width of 8 set in
				// Size.
				weid.MaxSize							    = new SizeF(12, 1);
				weid.DockStyle 						        = DockStyle.AddLeftTop;
				weid.Validate						        = true;
			
				wesc 										= new WEElementSpecificForeColor();
				wesc.Name 									= "FromType";
				wesc.Color 									= CfcGlobals.TypeParaValueColor;
				weid.SpecificLayouts.Add(wesc);

				// "Online", "OnlineError" and "OnlineWarning" each get a pair of entries. All
				// three share the same fore color and differ only in back color.
				wesc 										= new WEElementSpecificForeColor();
				wesc.Name 									= "Online";
				wesc.Color 									= CfcGlobals.OnlineParaValueColor;
				weid.SpecificLayouts.Add(wesc);

				wesc 										= new WEElementSpecificBackColor();
				wesc.Name 									= "Online";
                wesc.Color                                  = CfcGlobals.OnlineBackParaValueColor;
				weid.SpecificLayouts.Add(wesc);

				wesc 										= new WEElementSpecificForeColor();
				wesc.Name 									= "OnlineError";
				wesc.Color 									= CfcGlobals.OnlineParaValueColor;
				weid.SpecificLayouts.Add(wesc);

				wesc 										= new WEElementSpecificBackColor();
				wesc.Name 									= "OnlineError";
                wesc.Color = CfcGlobals.OnlineBackErrorParaValueColor;
                weid.SpecificLayouts.Add(wesc);

				wesc 										= new WEElementSpecificForeColor();
				wesc.Name 									= "OnlineWarning";
				wesc.Color 									= CfcGlobals.OnlineParaValueColor;
				weid.SpecificLayouts.Add(wesc);

				wesc 										= new WEElementSpecificBackColor();
				wesc.Name 									= "OnlineWarning";
                wesc.Color = CfcGlobals.OnlineBackWarningParaValueColor;
				weid.SpecificLayouts.Add(wesc);

				// The two forcing states change only the background, so the text keeps whichever
				// fore color its other state gives it.
				wesc 										= new WEElementSpecificBackColor();
                wesc.Name = "ForcingEnabled";
				wesc.Color 									= CfcGlobals.ForcingEnabledBackColor;	
				weid.SpecificLayouts.Add(wesc);

				wesc 										= new WEElementSpecificBackColor();
				wesc.Name 									= "ForcingActive";
                wesc.Color = CfcGlobals.ForcingActiveBackColor;
				weid.SpecificLayouts.Add(wesc);

				we.Header.InternalObjects.Add(weid);

				// no need for child area since no childs are given fro this type -> network elements have childelements
				we.ChildArea = null;

                // routing data, addressing what will be routed where - above in Header, here is the child area 
				we.RouterData 								= new WEElementRouterData[2];

				// header will always dock to top
				werd										= new WEElementRouterData();
				werd.RoutingType							= ElementArea.RoutingTypes.InArea;
				werd.Elements 								= new List<string>();
				// The first router entry routes the header inside its own area.
				werd.Elements.Add("Header");
				we.RouterData[0]							= werd;

				// the child elements will be routet to the values. Their order in the list implies also the order of priorities 
				// -> order units, values, pin, for example 
				werd										= new WEElementRouterData();
				werd.RoutingType							= ElementArea.RoutingTypes.Parameter;
				werd.Elements 								= new List<string>();
				// These strings are the Attribute values of the unit and value combo boxes, and
				// "Pin" is the pin's Name. The unit entry is listed even when units are not shown,
				// in which case no object in the header carries that attribute.
				werd.Elements.Add("FunctionCharts.UnitFirstMember");
				werd.Elements.Add("FunctionCharts.ValueFirstMember");
				werd.Elements.Add("Pin");
				we.RouterData[1]							= werd;
				
				// The caller receives a new, fully built WEElementData. Nothing in it is cached or
				// shared by this method.
				return we;
			}
		}
		#endregion
	}
}
