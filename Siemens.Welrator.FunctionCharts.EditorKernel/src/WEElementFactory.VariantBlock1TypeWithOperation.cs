/*
 * Builds and returns a fresh WEElementData describing a variant block that has Type1 and Operation
 * drop-down selections, driven by flags looked up in the caller's options list. The flags change
 * only the default width, one tooltip entry and two optional header badges; everything else is
 * fixed. The header is laid out on a grid five rows high: an icon and three text fields at the
 * top, the two combo boxes in rows 3 and 4, and a separator at y = 5 where the child area starts.
 * Below the header the child area splits into equal Input and Output slots, and a single router
 * entry covers header and child area. Colors and fonts are read from CfcGlobals and CommonGlobals;
 * the method keeps no state between calls.
 */
using System;
using System.Drawing;
using System.Collections;


using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal partial class WEElementFactory : IDisposable
	{
		protected partial class DefaultTypes
		{
			// variant block with operation selection
			static public WEElementFactory.WEElementData GetVariantBlock1TypeWithOperation(System.Collections.Generic.IList<string> options)
			{
				// A new object is built on every call, so callers never share or mutate each
				// other's type data.
				WEElementData currentType = new WEElementData();
				// Each flag is an exact string match against the caller's list; an empty list
				// leaves all four flags false, and a null list throws on the first Contains call.
				// ShowDataTypes only changes the default size below, ShowTasks only adds a tooltip
				// entry, and ShowRunSequence and ShowTaskNames each add a header badge.
				bool showDataTypes = options.Contains("ShowDataTypes");
				bool showRunSequence = options.Contains("ShowRunSequence");
				bool showTasks = options.Contains("ShowTasks");
				bool showTaskNames = options.Contains("ShowTaskNames");

				// an dieser Stelle
				// 1. WEElement füllen

				currentType.ServiceName = "";
				// Showing data types widens the default block by 4 units (20 instead of 16); the
				// height stays 5, matching the header height.
				if (showDataTypes)
				{
					currentType.Size = new Size(20, 5);
				}
				else
				{
					currentType.Size = new Size(16, 5);
				}

				// Height 5 here equals the header height and the child area start, so the block
				// can never shrink below its header.
				currentType.MinSize = new Size(3, 5);

				// The first three values are taken from the stored data, and the fourth is derived
				// from the children's size.
				currentType.SetValues = new WEElementSetValues(WEElementFactory.SetValue.UseDBValue,
					WEElementFactory.SetValue.UseDBValue,
					WEElementFactory.SetValue.UseDBValue,
					WEElementFactory.SetValue.ChildrenSize);

				currentType.Selectable = true;
				currentType.SelectionColor = CfcGlobals.SelectionFrameColor;
				currentType.SelectionLineSize = 2;
				currentType.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
				currentType.AutoplaceLineSize = 1;
				currentType.Deletable = true;
				// Only horizontal resizing is allowed, so MinSize's width of 3 is the limit the
				// user can drag down to, while the height comes from the header and children.
				currentType.Resizeable = BaseControl.ResizeableFlags.Horizontal;
				currentType.Movable = true;
				currentType.MultiSelectionFlag = 1L;

				currentType.Name = "Block";
				currentType.ParentPosition = ""; // für Root Einstiegspunkt
				currentType.ConnectingPoint = WEElement.ConnectingPoint.None;
				currentType.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;

				// Entries are kept in display order: Name, Type, the optional Task entry, comment,
				// a NewLine marker, then two help entries. So the list has 7 entries with
				// ShowTasks and 6 without; the Task entry sits third when present.
				currentType.TooltipAdapters = new System.Collections.Generic.List<TooltipAdapterData>();
				currentType.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
				currentType.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
				if (showTasks)
				{
					currentType.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));
				}
				currentType.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
				currentType.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
				currentType.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
				currentType.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));

				currentType.Header = new WEElementFactory.WEElementHeaderData();
				// The height of 5 rows holds the icon and text rows 0 to 2 plus the combo rows 3
				// and 4; the width of -1 also appears in the task-name rect and in the separator's
				// end point.
				currentType.Header.Bounds = new Rectangle(0, 0, -1, 5);
				currentType.Header.NormalColor = CfcGlobals.BlockHeaderColor;
				currentType.Header.SelColor = CfcGlobals.BlockHeaderColor;

				// Interne Objekte
				currentType.Header.InternalObjects = new System.Collections.Generic.List<WEElementInternalData>(7);

				// These three locals are reused for every object. Each one is replaced with a new
				// instance before it is filled, so objects already added to the list are not
				// changed afterwards. Between 11 and 13 objects are added, which is more than the
				// initial capacity of 7, so the list grows as needed.
				WEElementFactory.WEElementInternalData internalType;
				WEElementFactory.WEElementSpecificForeColor wEElementSpecificForeColor;
				WEElementFactory.WEElementSpecificBackColor wEElementSpecificBackColor;

				// task name
				if (showTaskNames)
				{
					// Added only with ShowTaskNames. It is added before the run-sequence box, and
					// both dock with AddTopRight.
					internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);
					internalType.Attribute = "ControlFlow.Task";
					internalType.Name = "TaskName";
					internalType.Rect = new RectangleF(0, 0, -1, 1);
					internalType.DisplayModeOffline = WEElement.DisplayModes.Normal |
						WEElement.DisplayModes.Connected |
						WEElement.DisplayModes.ConnectedInvalid;
					// Online display uses the same modes as offline, here and for every other
					// internal object in this method.
					internalType.DisplayModeOnline = internalType.DisplayModeOffline;
					internalType.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;
					internalType.BackColor = CfcGlobals.RunSequenceColor;
					internalType.ForeColor = CommonGlobals.TextColor;
					internalType.FontName = CfcGlobals.FontNameStdBlockAttribute;
					internalType.FontSize = 8;
					internalType.MinFontSize = 6;
					internalType.Format = new StringFormat();
					internalType.Format.Alignment = StringAlignment.Center;
					internalType.DockStyle = DockStyle.AddTopRight;
					currentType.Header.InternalObjects.Add(internalType);
				}

				// run sequence position
				if (showRunSequence)
				{
					// Inside this branch showRunSequence is always true, so the column depends
					// only on showTaskNames. With both flags set it is -1; with only
					// ShowRunSequence it is 0.
					int positionColumn = showRunSequence & showTaskNames ? -1 : 0;
					internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.EditBox);
					internalType.Attribute = "ControlFlow.Position";
					internalType.Name = "ControlFlowPosition";
					// The box is 3 units wide and one row high, starting at the column chosen
					// above.
					internalType.Rect = new RectangleF(positionColumn, 0, 3, 1);
					wEElementSpecificBackColor = new WEElementFactory.WEElementSpecificBackColor();
					// The fore and back layouts share the name InsertPointer, so when that layout
					// is selected the box gets RunSequenceActColor behind SelectedTextColor
					// instead of its normal colors.
					wEElementSpecificBackColor.Name = "InsertPointer";
					wEElementSpecificBackColor.Color = CfcGlobals.RunSequenceActColor;
					internalType.SpecificLayouts.Add(wEElementSpecificBackColor);
					wEElementSpecificForeColor = new WEElementFactory.WEElementSpecificForeColor();
					wEElementSpecificForeColor.Name = "InsertPointer";
					wEElementSpecificForeColor.Color = CfcGlobals.SelectedTextColor;
					internalType.SpecificLayouts.Add(wEElementSpecificForeColor);
					internalType.DisplayModeOffline = WEElement.DisplayModes.Normal |
						WEElement.DisplayModes.Connected |
						WEElement.DisplayModes.ConnectedInvalid;
					internalType.DisplayModeOnline = internalType.DisplayModeOffline;
					internalType.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;
					internalType.BackColor = CfcGlobals.RunSequenceColor;
					internalType.ForeColor = CommonGlobals.TextColor;
					internalType.FontName = CfcGlobals.FontNameStdBlockAttribute;
					internalType.FontSize = 8;
					internalType.MinFontSize = 6;
					internalType.Format = new StringFormat();
					internalType.Format.Alignment = StringAlignment.Center;
					internalType.DockStyle = DockStyle.AddTopRight;
					currentType.Header.InternalObjects.Add(internalType);
				}

				// name
				internalType = new WEElementInternalData(WEElementFactory.InternalType.EditBox);
				// Name, Type and Comment all start at column 3, to the right of the 3 by 2 icon at
				// the origin. They fill rows 0, 2 and 1 respectively, which is why the list order
				// Name, Comment, Type does not match the row order.
				internalType.Attribute = "FunctionCharts.Name";
				internalType.Name = "Name";
				internalType.DisplayModeOffline = WEElement.DisplayModes.Normal |
													WEElement.DisplayModes.Connected |
													WEElement.DisplayModes.ConnectedInvalid;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = Color.Transparent;
				internalType.ForeColor = CommonGlobals.TextColor;
				internalType.FontName = CfcGlobals.FontNameStdBlockAttribute;
				internalType.FontSize = 8;
				internalType.MinFontSize = 6;
				internalType.Format = new StringFormat();
				internalType.Format.Alignment = StringAlignment.Near;
				// The rect puts the Name field at column 3, row 0. It fills from the left, so the
				// field extends across the rest of that row.
				internalType.Rect = new RectangleF(3, 0, 1, 1);
				internalType.DockStyle = DockStyle.FillFromLeft;
				currentType.Header.InternalObjects.Add(internalType);

				//comment
				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.EditBox);
				// Comment is placed in row 2, under the Type row, even though it is added before
				// Type.
				internalType.Attribute = "FunctionCharts.CommentInstanceOrType";
				internalType.Name = "Comment";
				internalType.DisplayModeOffline = WEElement.DisplayModes.Normal |
												WEElement.DisplayModes.Connected |
												WEElement.DisplayModes.ConnectedInvalid;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = Color.Transparent;
				internalType.ForeColor = CommonGlobals.TextColor;
				internalType.FontName = CfcGlobals.FontNameStdBlockAttribute;
				internalType.FontSize = 8;
				internalType.MinFontSize = 6;
				internalType.Format = new StringFormat();
				internalType.Format.Alignment = StringAlignment.Near;
				internalType.Rect = new RectangleF(3, 2, 1, 1);
				internalType.DockStyle = DockStyle.FillFromLeft;
				currentType.Header.InternalObjects.Add(internalType);

				// type
				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);
				// Type is read-only static text, unlike the editable Name and Comment boxes. It is
				// drawn at size 10 and may shrink to 5, whereas the others use 8 and 6.
				internalType.Attribute = "FunctionCharts.Type";
				internalType.Name = "Type";
				internalType.DisplayModeOffline = WEElement.DisplayModes.Normal |
					WEElement.DisplayModes.Connected |
					WEElement.DisplayModes.ConnectedInvalid;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = Color.Transparent;
				internalType.ForeColor = CommonGlobals.TextColor;
				internalType.FontName = CfcGlobals.FontNameStdBlockAttribute;
				internalType.FontSize = 10;
				internalType.MinFontSize = 5;
				internalType.Format = new StringFormat();
				internalType.Format.Alignment = StringAlignment.Near;
				internalType.Rect = new RectangleF(3, 1, 1, 1);
				internalType.DockStyle = DockStyle.FillFromLeft;
				currentType.Header.InternalObjects.Add(internalType);

				// icon bitmap
				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Bitmap);
				internalType.Attribute = "Icon";
				internalType.Name = "Icon";
				internalType.BorderStyle = WEElementFactory.BorderStyle.Rectangle;
				// The icon, separator, invisible-part markers, connector button and enable badge
				// are shown in all display modes; the text fields and combos use only the three
				// listed modes.
				internalType.DisplayModeOffline = WEElement.DisplayModes.All;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = Color.Empty;
				internalType.ForeColor = Color.Empty;
				// The icon covers columns 0 to 2 and rows 0 to 1, which is why the text fields
				// start at column 3.
				internalType.Rect = new RectangleF(0, 0, 3, 2);
				internalType.DockStyle = DockStyle.None;
				currentType.Header.InternalObjects.Add(internalType);

				// combo box Type1
				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.ComboBox);
				// DropDownList restricts the Windows Forms combo box to the items in its list;
				// free text cannot be typed.
				internalType.ComboBoxStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				internalType.Attribute = "Target.Type1";
				internalType.Name = "Type1";
				internalType.DisplayModeOffline = WEElement.DisplayModes.Normal |
					WEElement.DisplayModes.Connected |
					WEElement.DisplayModes.ConnectedInvalid;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = Color.Transparent;
				internalType.ForeColor = CommonGlobals.TextColor;
				internalType.FontName = CfcGlobals.FontNameStdBlockAttribute;
				internalType.FontSize = 8;
				internalType.MinFontSize = 5;
				internalType.Format = new StringFormat();
				internalType.Format.Alignment = StringAlignment.Center;
				// Type1 occupies row 3 and Operation row 4, both starting at column 0, so the
				// selectors span the width under the icon and text rows.
				internalType.Rect = new RectangleF(0, 3, 1, 1);
				internalType.DockStyle = DockStyle.FillFromLeft;
				currentType.Header.InternalObjects.Add(internalType);

				// combo box Operation
				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.ComboBox);
				internalType.ComboBoxStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				internalType.Attribute = "Target.Operation";
				internalType.Name = "Operation";
				internalType.DisplayModeOffline = WEElement.DisplayModes.Normal |
					WEElement.DisplayModes.Connected |
					WEElement.DisplayModes.ConnectedInvalid;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = Color.Transparent;
				internalType.ForeColor = CommonGlobals.TextColor;
				internalType.FontName = CfcGlobals.FontNameStdBlockAttribute;
				internalType.FontSize = 8;
				internalType.MinFontSize = 5;
				internalType.Format = new StringFormat();
				internalType.Format.Alignment = StringAlignment.Center;
				internalType.Rect = new RectangleF(0, 4, 1, 1);
				internalType.DockStyle = DockStyle.FillFromLeft;
				currentType.Header.InternalObjects.Add(internalType);

				// Parameter separator line
				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Line);
				internalType.Name = "Separator";
				internalType.DisplayModeOffline = WEElement.DisplayModes.All;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = CfcGlobals.ParaSeparatorColor;
				internalType.ForeColor = CfcGlobals.ParaSeparatorColor;
				internalType.DockStyle = DockStyle.Bottom;
				// The line runs from (0, 5) to (-1, 5). Its y of 5 equals the header height and
				// ChildArea.Start, so it separates the header from the parameter area.
				internalType.Line = new PointF[2];
				internalType.Line[0] = new PointF(0, 5);
				internalType.Line[1] = new PointF(-1, 5);
				internalType.LineWidth = 1;
				currentType.Header.InternalObjects.Add(internalType);

				//Parameter interconnection arrow
				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Polygon);
				// The In and Out markers share this attribute and the same triangle points,
				// (50,0), (15,50) and (85,50), symmetric about x = 50. They differ only in docking
				// side and in the names of their specific layouts.
				internalType.Attribute = "FunctionCharts.InvisibleBlockParts";
				internalType.Name = "InvisibleBlockPartsIn";
				internalType.DisplayModeOffline = WEElement.DisplayModes.All;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = Color.Transparent;
				// Both colors are transparent by default. The marker only becomes visible when one
				// of the named layouts below applies InvisibleParasColor.
				internalType.ForeColor = Color.Transparent;
				internalType.Line = new PointF[3];
				internalType.Line[0] = new PointF(50, 0);
				internalType.Line[1] = new PointF(15, 50);
				internalType.Line[2] = new PointF(85, 50);
				internalType.Rect = new RectangleF(0, 0, 1, 1);
				internalType.DockStyle = DockStyle.AddBottomLeft;
				// specific layouts invisible inputs
				wEElementSpecificForeColor = new WEElementFactory.WEElementSpecificForeColor();
				wEElementSpecificForeColor.Name = "InvisibleInputs";
				wEElementSpecificForeColor.Color = CfcGlobals.InvisibleParasColor;
				internalType.SpecificLayouts.Add(wEElementSpecificForeColor);
				// specific layouts invisible input connections - fore color
				wEElementSpecificForeColor = new WEElementFactory.WEElementSpecificForeColor();
				wEElementSpecificForeColor.Name = "InvisibleInputConnections";
				wEElementSpecificForeColor.Color = CfcGlobals.InvisibleParasColor;
				internalType.SpecificLayouts.Add(wEElementSpecificForeColor);
				// specific layouts invisible input connections - back color
				wEElementSpecificBackColor = new WEElementFactory.WEElementSpecificBackColor();
				wEElementSpecificBackColor.Name = "InvisibleInputConnections";
				wEElementSpecificBackColor.Color = CfcGlobals.InvisibleParasColor;
				// The connections layout sets both fore and back color, while InvisibleInputs sets
				// only the fore color, so the two cases render differently.
				internalType.SpecificLayouts.Add(wEElementSpecificBackColor);
				currentType.Header.InternalObjects.Add(internalType);

				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Polygon);
				internalType.Attribute = "FunctionCharts.InvisibleBlockParts";
				internalType.Name = "InvisibleBlockPartsOut";
				internalType.DisplayModeOffline = WEElement.DisplayModes.All;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = Color.Transparent;
				internalType.ForeColor = Color.Transparent;
				internalType.Line = new PointF[3];
				internalType.Line[0] = new PointF(50, 0);
				internalType.Line[1] = new PointF(15, 50);
				internalType.Line[2] = new PointF(85, 50);
				internalType.Rect = new RectangleF(0, 0, 1, 1);
				// The Out marker mirrors the In marker but docks AddBottomRight and responds to
				// the output layout names.
				internalType.DockStyle = DockStyle.AddBottomRight;
				// specific layouts invisible outputs
				wEElementSpecificForeColor = new WEElementFactory.WEElementSpecificForeColor();
				wEElementSpecificForeColor.Name = "InvisibleOutputs";
				wEElementSpecificForeColor.Color = CfcGlobals.InvisibleParasColor;
				internalType.SpecificLayouts.Add(wEElementSpecificForeColor);
				// specific layouts invisible output connections - fore color
				wEElementSpecificForeColor = new WEElementFactory.WEElementSpecificForeColor();
				wEElementSpecificForeColor.Name = "InvisibleOutputConnections";
				wEElementSpecificForeColor.Color = CfcGlobals.InvisibleParasColor;
				internalType.SpecificLayouts.Add(wEElementSpecificForeColor);
				// specific layouts invisible output connections - back color
				wEElementSpecificBackColor = new WEElementFactory.WEElementSpecificBackColor();
				wEElementSpecificBackColor.Name = "InvisibleOutputConnections";
				wEElementSpecificBackColor.Color = CfcGlobals.InvisibleParasColor;
				internalType.SpecificLayouts.Add(wEElementSpecificBackColor);
				currentType.Header.InternalObjects.Add(internalType);

				// add connector addin
				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Button);
				// The button docks AddBottomLeft, the same side as InvisibleBlockPartsIn.
				internalType.Attribute = "FunctionCharts.AddConnector";
				internalType.Name = "AddConnector";
				internalType.DisplayModeOffline = WEElement.DisplayModes.All;
				internalType.DisplayModeOnline = internalType.DisplayModeOffline;
				internalType.BackColor = Color.Black;
				internalType.ForeColor = System.Drawing.Color.Transparent;
				internalType.DockStyle = DockStyle.AddBottomLeft;
				internalType.Rect = new RectangleF(0, 0, 1, 1);
				currentType.Header.InternalObjects.Add(internalType);

				// Blockenable
				internalType = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);
				internalType.Attribute = "FunctionCharts.BlockEnabled";
				internalType.Name = "BlockEnabled";
				internalType.DisplayModeOffline = WEElement.DisplayModes.All;
				internalType.DisplayModeOnline = WEElement.DisplayModes.All;

				internalType.BackColor = Color.Transparent;
				// Transparent by default, so the badge is visible only under one of the named
				// layouts below.
				internalType.ForeColor = Color.Transparent;

				internalType.FontName = CfcGlobals.FontNameStdBlockAttribute;
				internalType.Format = new StringFormat();
				internalType.Format.Alignment = StringAlignment.Center;
				internalType.Rect = new RectangleF(0, 0, 1, 1);
				internalType.DockStyle = DockStyle.AddLeftTop;
				internalType.FontSize = 8;
				internalType.MinFontSize = 6;

				wEElementSpecificForeColor = new WEElementFactory.WEElementSpecificForeColor();
				wEElementSpecificForeColor.Name = "Unknown";
				// Unknown shows black on yellow and Disabled shows yellow on red; each name sets a
				// fore and back color as a pair.
				wEElementSpecificForeColor.Color = Color.Black;
				internalType.SpecificLayouts.Add(wEElementSpecificForeColor);
				wEElementSpecificBackColor = new WEElementFactory.WEElementSpecificBackColor();
				wEElementSpecificBackColor.Name = "Unknown";
				wEElementSpecificBackColor.Color = Color.Yellow;
				internalType.SpecificLayouts.Add(wEElementSpecificBackColor);
				wEElementSpecificForeColor = new WEElementFactory.WEElementSpecificForeColor();
				wEElementSpecificForeColor.Name = "Disabled";
				wEElementSpecificForeColor.Color = Color.Yellow;
				internalType.SpecificLayouts.Add(wEElementSpecificForeColor);
				wEElementSpecificBackColor = new WEElementFactory.WEElementSpecificBackColor();
				wEElementSpecificBackColor.Name = "Disabled";
				wEElementSpecificBackColor.Color = Color.Red;
				internalType.SpecificLayouts.Add(wEElementSpecificBackColor);

				currentType.Header.InternalObjects.Add(internalType);

				// get child area type
				currentType.ChildArea = new WEElementFactory.WEElementChildAreaData();
				// The child area starts at 5, directly under the five-row header and the separator
				// line.
				currentType.ChildArea.Start = 5;
				currentType.ChildArea.NormalColor = CfcGlobals.BlockColor;
				currentType.ChildArea.SelColor = CfcGlobals.BlockColor;
				currentType.ChildArea.Alignment = WEElementFactory.ChildAlign.FromTop;
				currentType.ChildArea.ChildPositions = new WEElementFactory.ChildPositions();
				// position "Input"
				var childPosition1 = new ChildPosition();
				// The two positions split the child area evenly, 50 plus 50, with Input added
				// before Output.
				childPosition1.ProportionalSize = 50;
				childPosition1.Name = "Input";
				currentType.ChildArea.ChildPositions.Add(childPosition1);
				// position "Output"
				childPosition1 = new ChildPosition();
				childPosition1.ProportionalSize = 50;
				childPosition1.Name = "Output";
				currentType.ChildArea.ChildPositions.Add(childPosition1);

				// router type
				currentType.RouterData = new WEElementFactory.WEElementRouterData[1];
				var routerType = new WEElementFactory.WEElementRouterData();
				// A single router entry of type BlockArea lists the Header and ChildArea by name,
				// so routing covers the whole block body.
				routerType.RoutingType = ElementArea.RoutingTypes.BlockArea;
				routerType.Elements = new System.Collections.Generic.List<string>();
				routerType.Elements.Add("Header");
				routerType.Elements.Add("ChildArea");
				currentType.RouterData[0] = routerType;

				// 3. typ erstellen und returnen
				return currentType;
			}
		}
	}
}
