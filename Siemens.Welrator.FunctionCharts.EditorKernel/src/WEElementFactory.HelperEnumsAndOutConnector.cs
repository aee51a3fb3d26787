using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	/// <summary>
	///     This class creates WEElements out of xml-DBs or provides default values for Subcharts
	///     Therefore it has a nested class DefaultTypes which holds static information for the
	///     default WEElementData
	/// </summary>
	internal partial class WEElementFactory : IDisposable
	{
		#region helper enums

		/// <summary>
		///     This enumerator defines the different types of embeded controls
		///     for a WEElement
		/// </summary>
		public enum InternalType
		{
			/// <summary>
			///     uninitialized internal control
			/// </summary>
			Undef,

			/// <summary>
			///     internal bitmap
			/// </summary>
			Bitmap,

			/// <summary>
			///     internal animated control
			/// </summary>
			AnimatedControl,

			/// <summary>
			///     internal picture
			/// </summary>
			Picture,

			/// <summary>
			///     internal static text
			/// </summary>
			StaticText,

			/// <summary>
			///     internal edit box
			/// </summary>
			EditBox,

			/// <summary>
			///     internal combo box
			/// </summary>
			ComboBox,

			/// <summary>
			///     internal point picker
			/// </summary>
			ObjectPicker,

			/// <summary>
			///     internal comment box
			/// </summary>
			CommentBox,

			/// <summary>
			///     internal rectangle
			/// </summary>
			Rectangle,

			/// <summary>
			///     internal ellipse
			/// </summary>
			Ellipse,

			/// <summary>
			///     internal polygon
			/// </summary>
			Polygon,

			/// <summary>
			///     internal line
			/// </summary>
			Line,

			/// <summary>
			///     internal pin
			/// </summary>
			Pin,

			/// <summary>
			///     internal button
			/// </summary>
			Button,

			Block,

			Chart,

			Addon,

			Comment
		} //end enum InternalType

		/// <summary>
		///     This enumerator defines the borderstyles for the "frame" of a WEElement
		/// </summary>
		public enum BorderStyle
		{
			/// <summary>
			///     no border, means do not use frame for this element
			/// </summary>
			None,

			/// <summary>
			///     sharp border
			/// </summary>
			Rectangle,

			/// <summary>
			///     round border
			/// </summary>
			RoundRectangle,

			/// <summary>
			///     ellipse (this is elliptical and not round)
			/// </summary>
			Ellipse
		} //end enum BorderStyle

		/// <summary>
		///     This enumerator defines special behaviours for WEElements
		/// </summary>
		public enum SpecialBehaviour
		{
			/// <summary>
			///     no special behaviour
			/// </summary>
			None,

			/// <summary>
			///     automatic assignment of router object to Elements, which have a <see cref="WEElement.UseMargin" />-property with
			///     the value true
			/// </summary>
			MarginType,

			/// <summary>
			///     open command for WEElement is an open for the linked object of the WEElement
			/// </summary>
			OpenObject,

			/// <summary>
			///     open command for ConnectPoint/Pin is an open for the linked object of the WEElement or the Target-definition for a
			///     Pin/ConnectPoint
			/// </summary>
			OpenTarget
		} //end enum SpecialBehaviour

		/// <summary>
		///     This enumerator defines special DB values of any WEElement
		/// </summary>
		public enum SetValue
		{
			/// <summary>
			///     use the values set by the WEElement-object
			/// </summary>
			ValueSet = 0,

			/// <summary>
			///     use the values from DB
			/// </summary>
			UseDBValue = 1,

			/// <summary>
			///     use the minimal values needed to enclose children
			/// </summary>
			ChildrenSize = 2,

			/// <summary>
			///     fill the available area
			/// </summary>
			Fill = 3
		} //end enum SetValue

		/// <summary>
		///     This Enumerator defines special Layout values of any WEElement
		/// </summary>
		public enum SpecificLayoutType
		{
			/// <summary>
			///     use this type for setting the backcolor
			/// </summary>
			BackColor = 0,

			/// <summary>
			///     use this type for setting the forecolor
			/// </summary>
			ForeColor = 1,

			/// <summary>
			///     use this type for setting the TextStyle
			/// </summary>
			TextStyle = 2
		} //end enum SpecificLayoutType

		/// <summary>
		///     This Enumerator defines alignments of the children areas
		/// </summary>
		public enum ChildAlign
		{
			/// <summary>
			///     no alignment
			/// </summary>
			None = 0,

			/// <summary>
			///     move from top to bottom
			/// </summary>
			FromTop = 1,

			/// <summary>
			///     move from left to right
			/// </summary>
			FromLeft = 2
		} //end enum ChildAlign

		/// <summary>
		///     This Enumerator defines the DockStyles
		/// </summary>
		public enum DockStyle
		{
			/// <summary>
			///     no docking
			/// </summary>
			None = 0,

			/// <summary>
			///     Left
			/// </summary>
			Left = 1,

			/// <summary>
			///     Right
			/// </summary>
			Right = 2,

			/// <summary>
			///     Top
			/// </summary>
			Top = 3,

			/// <summary>
			///     Bottom
			/// </summary>
			Bottom = 4,

			/// <summary>
			///     LeftTopDock
			/// </summary>
			LeftTop = 5,

			/// <summary>
			///     LeftCenterDock
			/// </summary>
			LeftCenter = 6,

			/// <summary>
			///     LeftBottomDock
			/// </summary>
			LeftBottom = 7,

			/// <summary>
			///     RightTopDock
			/// </summary>
			RightTop = 8,

			/// <summary>
			///     RightCenterDock
			/// </summary>
			RightCenter = 9,

			/// <summary>
			///     RightBottomDock
			/// </summary>
			RightBottom = 10,

			/// <summary>
			///     TopCenterDock
			/// </summary>
			TopCenter = 11,

			/// <summary>
			///     BottomCenterDock
			/// </summary>
			BottomCenter = 12,

			/// <summary>
			///     CenterDock
			/// </summary>
			Center = 13,

			/// <summary>
			///     use the child area
			/// </summary>
			Fill = 14,

			/// <summary>
			///     use the child area and move fixed element to the last position
			/// </summary>
			FillFromLeft = 15,

			/// <summary>
			///     use the child area and move fixed element to the first position
			/// </summary>
			FillFromRight = 16,

			/// <summary>
			///     use the child area but leave out the first line
			/// </summary>
			FillFromTop = 17,

			/// <summary>
			///     use the child area but leave out the last line
			/// </summary>
			FillFromBottom = 18,

			/// <summary>
			///     move the fixed element to the last position
			/// </summary>
			PositionFromLeft = 19,

			/// <summary>
			///     move the fixed element to the first position
			/// </summary>
			PositionFromRight = 20,

			/// <summary>
			///     move the fixed element to the first line
			/// </summary>
			PositionFromTop = 21,

			/// <summary>
			///     move the fixed element to the last line
			/// </summary>
			PositionFromBottom = 22,

			/// <summary>
			///     moves the element by one inside the other elements on the left side ( starting from the top )
			/// </summary>
			AddLeftTop = 23,

			/// <summary>
			///     moves the element by one inside the other elements on the left side ( starting from the center )
			/// </summary>
			AddLeftCenter = 24,

			/// <summary>
			///     moves the element by one inside the other elements on the left side ( starting from the bottom )
			/// </summary>
			AddLeftBottom = 25,

			/// <summary>
			///     moves the element by one inside the other elements on the right side ( starting from the top )
			/// </summary>
			AddRightTop = 26,

			/// <summary>
			///     moves the element by one inside the other elements on the right side ( starting from the center )
			/// </summary>
			AddRightCenter = 27,

			/// <summary>
			///     moves the element by one inside the other elements on the right side ( starting from the bottom )
			/// </summary>
			AddRightBottom = 28,

			/// <summary>
			///     moves the element by one inside the other elements at the top ( starting from the left )
			/// </summary>
			AddTopLeft = 29,

			/// <summary>
			///     moves the element by one inside the other elements on the top ( starting from the center )
			/// </summary>
			AddTopCenter = 30,

			/// <summary>
			///     moves the element by one inside the other elements on the top ( starting from the right )
			/// </summary>
			AddTopRight = 31,

			/// <summary>
			///     moves the element by one inside the other elements on the bottom ( starting from the left )
			/// </summary>
			AddBottomLeft = 32,

			/// <summary>
			///     moves the element by one inside the other elements on the bottom ( starting from the center )
			/// </summary>
			AddBottomCenter = 33,

			/// <summary>
			///     moves the element by one inside the other elements on the bottom ( starting from the right )
			/// </summary>
			AddBottomRight = 34,

			/// <summary>
			///     moves the element by one inside the other elements on the top left corner
			/// </summary>
			AddTopLeftCorner = 35,

			/// <summary>
			///     moves the element by one inside the other elements on the top right corner
			/// </summary>
			AddTopRightCorner = 36,

			/// <summary>
			///     moves the element by one inside the other elements on the bottom left corner
			/// </summary>
			AddBottomLeftCorner = 37,

			/// <summary>
			///     moves the element by one inside the other elements on the bottom right corner
			/// </summary>
			AddBottomRightCorner = 38,

			MiddleLeft = 39,

			MiddleRight = 40

		} //end enum DockStyle

		/// <summary>
		///     This Enumerator defines the possible destinations for the DockStyles
		/// </summary>
		public enum DockReference
		{
			/// <summary>
			///     undefined
			/// </summary>
			None = 0,

			/// <summary>
			///     frame of WEElement
			/// </summary>
			Frame,

			/// <summary>
			///     header of WEElement
			/// </summary>
			Header,

			/// <summary>
			///     children area of WEElement
			/// </summary>
			ChildrenArea
		} //end enum DockReference

		#endregion

		#region default types
		///<summary>
		/// class used to provide default types for logic and instance view
		///</summary>
		protected partial class DefaultTypes
		{
			#region connector types
			/// <summary>
			///     This method returns the default WEElementData config for an output connector.
			/// </summary>
			/// <param name="options">List of string parameter for configuring the default value.</param>
			/// <returns>default WEElementData of the Outconnector</returns>
			public static WEElementData GetOutConnector(IList<string> options)
			{
				// Output connector default: a one-line element with only a header, connected on
				// its right side and routed through the left margin. GetOutOperand repeats most of
				// these values, so a change meant for both must be made in both.
				WEElementData data = new WEElementData();
				data.ServiceName = "";
				// Height is 1 in both Size and MinSize, and only horizontal resizing is allowed
				// below, so only the width can change, from 16 down to 5.
				data.Size = new Size(16, 1);
				data.MinSize = new Size(5, 1);
				// Arguments are positional in the order Size, Auto, Border, Layout. The first
				// three are taken from the DB, and the layout uses the values set here.
				data.SetValues = new WEElementSetValues(
					SetValue.UseDBValue,                               // Size
					SetValue.UseDBValue,                               // Auto
					SetValue.UseDBValue,								// Boder
					SetValue.ValueSet									// Layout
					);

				data.Selectable = true;
				data.SelectionColor = CfcGlobals.SelectionFrameColor;
				data.SelectionLineSize = 2;
				data.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
				data.AutoplaceLineSize = 1;
				// The output operand uses the same name, so this name alone does not tell the two
				// apart.
				data.Name = "RConnect";
				data.ParentPosition = "";
				data.MultiSelectionFlag = 1;     //ConnectPoint has no multiselection but needs AND/OR interpretation of drag operations

				// Connections attach at the centre of the right edge, paired with the left routing
				// margin below; GetLoupeResult uses the mirror pair.
				data.ConnectingPoint = WEElement.ConnectingPoint.CenterRight;
				// MarginType assigns a router object automatically to elements whose UseMargin is
				// true. The router entry below sets UseMargin, so the two settings must stay
				// together.
				data.SpecialBehaviour = SpecialBehaviour.MarginType;
				data.Deletable = false;
				data.Resizeable = BaseControl.ResizeableFlags.Horizontal;
				data.Movable = true;

				// Tooltip entries name attributes of the element; the NewLine entry sits between
				// the element's own values and the target's tooltip.
				data.TooltipAdapters = new List<TooltipAdapterData>();
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Address"));
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
				data.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
				data.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));

				//header
				data.Header = new WEElementHeaderData();
				// Height 1 matches the element height of 1 set above.
				data.Header.Bounds = new Rectangle(0, 0, -1, 1);
				// Normal and selection colours are equal, so the header does not change colour
				// when selected; selection shows only through the selection frame.
				data.Header.NormalColor = CfcGlobals.BlockColor;
				data.Header.SelColor = CfcGlobals.BlockColor;
				// The capacity matches the two header objects added below, the name and the
				// address.
				data.Header.InternalObjects = new List<WEElementInternalData>(2);
				WEElementInternalData InternalData;

				//header - name
				InternalData = new WEElementInternalData(InternalType.ObjectPicker);
				InternalData.Attribute = "FunctionCharts.Name";
				InternalData.Name = "OperandPickerHeader";
				// Shown only in the Normal, Connected and ConnectedInvalid modes; online uses the
				// same set as offline.
				InternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
				InternalData.DisplayModeOnline = InternalData.DisplayModeOffline;
				InternalData.BackColor = Color.Transparent;
				InternalData.ForeColor = CommonGlobals.TextColor;
				InternalData.FontName = CfcGlobals.FontNameStdParaAttribute;
				InternalData.FontSize = 8;
				InternalData.MinFontSize = 4;
				// The name is placed first from the right and drawn right-aligned. The address
				// below fills the rest of the line from the left, so the name stays on the side of
				// the right-hand connecting point.
				InternalData.DockStyle = DockStyle.PositionFromRight;
				InternalData.Format = new StringFormat();
				InternalData.Format.Alignment = StringAlignment.Far;
				InternalData.Rect = new RectangleF(-1, 0, -1, 1);
				// Only the picker gets a minimum edit size, since it is the only editable header
				// object here; the address is static text.
				InternalData.MinEditSize = new Size(10, 1);
				InternalData.Validate = true; //by default always "true"
											  //add data to header
				data.Header.InternalObjects.Add(InternalData);




				//header - address
				InternalData = new WEElementInternalData(InternalType.StaticText);
				InternalData.Attribute = "FunctionCharts.Address";
				InternalData.Name = "Address";
				InternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
				InternalData.DisplayModeOnline = InternalData.DisplayModeOffline;
				InternalData.BackColor = Color.Transparent;
				InternalData.ForeColor = CommonGlobals.OperandPartitionTextColor;
				InternalData.FontName = CfcGlobals.FontNameStdParaAttribute;
				InternalData.FontSize = 8;
				InternalData.MinFontSize = 4;
				InternalData.DockStyle = DockStyle.FillFromLeft;
				InternalData.Format = new StringFormat();
				InternalData.Format.Alignment = StringAlignment.Near;
				InternalData.Rect = new RectangleF(-1, 0, -1, 1);
				InternalData.Validate = false; //by default always "false"
											   //add data to header
				data.Header.InternalObjects.Add(InternalData);


				//set data for childarea
				data.ChildArea = null;

				//routerdata
				data.RouterData = new WEElementRouterData[1];
				// Only the header is routed, because this element has no child area.
				WEElementRouterData THA = new WEElementRouterData();
				// Left margin, paired with the CenterRight connecting point above.
				THA.RoutingType = ElementArea.RoutingTypes.FreeMarginLeft;
				// Must stay true for the MarginType behaviour set above to assign a router object.
				THA.UseMargin = true;
				THA.Elements = new List<string>();
				THA.Elements.Add("Header");
				data.RouterData[0] = THA;

				//return data
				return data;
			}
			/// <summary>
			///     This method returns the default WEElementData config for an output operand.
			/// </summary>
			/// <param name="options">List of string parameter for configuring the default value.</param>
			/// <returns>default WEElementData of the Outoperand</returns>
			public static WEElementFactory.WEElementData GetOutOperand(IList<string> options)
			{
				// Output operand default: the same as the output connector except for a minimum
				// width of 8 instead of 5 and two arrow polygons in the header.
				WEElementData data = new WEElementData();
				data.ServiceName = "";
				data.Size = new Size(16, 1);
				data.MinSize = new Size(8, 1);
				data.SetValues = new WEElementSetValues(
					SetValue.UseDBValue,                               // Size
					SetValue.UseDBValue,                               // Auto
					SetValue.UseDBValue,                               // Border
					SetValue.ValueSet                                   // Layout
					);

				data.Selectable = true;
				data.SelectionColor = CfcGlobals.SelectionFrameColor;
				data.SelectionLineSize = 2;
				data.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
				data.AutoplaceLineSize = 1;
				data.Name = "RConnect";
				data.ParentPosition = "";
				data.MultiSelectionFlag = 1;     //ConnectPoint has no multiselection but needs AND/OR interpretation of drag operations

				data.ConnectingPoint = WEElement.ConnectingPoint.CenterRight;
				data.SpecialBehaviour = SpecialBehaviour.MarginType;
				data.Deletable = false;
				data.Resizeable = BaseControl.ResizeableFlags.Horizontal;
				data.Movable = true;

				data.TooltipAdapters = new List<TooltipAdapterData>();
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Address"));
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
				data.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
				data.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));

				//header
				data.Header = new WEElementHeaderData();
				data.Header.Bounds = new Rectangle(0, 0, -1, 1);
				data.Header.NormalColor = CfcGlobals.BlockColor;
				data.Header.SelColor = CfcGlobals.BlockColor;
				data.Header.InternalObjects = new List<WEElementInternalData>(5);
				WEElementInternalData InternalData;

				//header - arrow1
				InternalData = new WEElementInternalData(InternalType.Polygon);
				InternalData.Name = "Arrow1";
				// The arrows are shown in every display mode, unlike the text objects, which are
				// limited to three modes.
				InternalData.DisplayModeOffline = WEElement.DisplayModes.All;
				InternalData.DisplayModeOnline = InternalData.DisplayModeOffline;
				InternalData.BackColor = CfcGlobals.ControlBackColor;
				InternalData.ForeColor = Color.Transparent;
				// Points (0,0), (100,50) and (100,0) form the upper triangle. Arrow2 forms the
				// lower one from (0,100), (100,50) and (100,100). Both are filled with the control
				// back colour and meet at (100,50), leaving the wedge (0,0), (100,50), (0,100)
				// unpainted, which reads as an arrow pointing right.
				InternalData.Line = new PointF[3];
				InternalData.Line[0] = new PointF(0, 0);
				InternalData.Line[1] = new PointF(100, 50);
				InternalData.Line[2] = new PointF(100, 0);
				InternalData.DockStyle = DockStyle.Right;
				InternalData.Rect = new RectangleF(-1, 0, 1, 1);
				//add data to header
				data.Header.InternalObjects.Add(InternalData);

				//header - arrow2
				InternalData = new WEElementInternalData(InternalType.Polygon);
				InternalData.Name = "Arrow2";
				InternalData.DisplayModeOffline = WEElement.DisplayModes.All;
				InternalData.DisplayModeOnline = InternalData.DisplayModeOffline;
				InternalData.BackColor = CfcGlobals.ControlBackColor;
				InternalData.ForeColor = Color.Transparent;
				InternalData.Line = new PointF[3];
				InternalData.Line[0] = new PointF(0, 100);
				InternalData.Line[1] = new PointF(100, 50);
				InternalData.Line[2] = new PointF(100, 100);
				// This uses the same dock style and rect as Arrow1, so both halves share one cell
				// and meet at their common point (100,50); change both together.
				InternalData.DockStyle = DockStyle.Right;
				InternalData.Rect = new RectangleF(-1, 0, 1, 1);
				//add data to header
				data.Header.InternalObjects.Add(InternalData);




				//header - name
				InternalData = new WEElementInternalData(InternalType.ObjectPicker);
				InternalData.Attribute = "FunctionCharts.Name";
				InternalData.Name = "OperandPickerHeader";
				InternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
				InternalData.DisplayModeOnline = InternalData.DisplayModeOffline;
				InternalData.BackColor = Color.Transparent;
				InternalData.ForeColor = CommonGlobals.TextColor;										// Forecolor
				InternalData.FontName = CfcGlobals.FontNameStdParaAttribute;
				InternalData.FontSize = 8;
				InternalData.MinFontSize = 4;
				InternalData.DockStyle = DockStyle.PositionFromRight;
				InternalData.Format = new StringFormat();
				InternalData.Format.Alignment = StringAlignment.Far;
				InternalData.Rect = new RectangleF(-1, 0, -1, 1);
				InternalData.MinEditSize = new Size(10, 1);
				InternalData.Validate = true; //by default always "true"
											  //add data to header
				data.Header.InternalObjects.Add(InternalData);

				//header - address
				InternalData = new WEElementInternalData(InternalType.StaticText);
				InternalData.Attribute = "FunctionCharts.Address";
				InternalData.Name = "Address";
				InternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
				InternalData.DisplayModeOnline = InternalData.DisplayModeOffline;
				InternalData.BackColor = Color.Transparent;
				InternalData.ForeColor = CommonGlobals.OperandPartitionTextColor;
				InternalData.FontName = CfcGlobals.FontNameStdParaAttribute;
				InternalData.FontSize = 8;
				InternalData.MinFontSize = 4;
				InternalData.DockStyle = DockStyle.FillFromLeft;
				InternalData.Format = new StringFormat();
				InternalData.Format.Alignment = StringAlignment.Near;
				InternalData.Rect = new RectangleF(-1, 0, -1, 1);
				InternalData.Validate = false; //by default always "false"
											   //add data to header
				data.Header.InternalObjects.Add(InternalData);


				//set data for childarea
				data.ChildArea = null;

				//routerdata
				data.RouterData = new WEElementRouterData[1];
				WEElementRouterData THA = new WEElementRouterData();
				THA.RoutingType = ElementArea.RoutingTypes.FreeMarginLeft;
				THA.UseMargin = true;
				THA.Elements = new List<string>();
				THA.Elements.Add("Header");
				data.RouterData[0] = THA;

				//return data
				return data;
			}

			/// <summary>
			///     This method returns the default WEElementData config for a SFC LoupeResult.
			/// </summary>
			/// <param name="options">List of string parameter for configuring the default value.</param>
			/// <returns>default WEElementData of the LoupeResult</returns>
			public static WEElementFactory.WEElementData GetLoupeResult(IList<string> options)
			{
				// Loupe result default: a one-line element whose single header text fills the
				// whole line. It connects on the left and, unlike the output elements, can be
				// dragged.
				WEElementData data = new WEElementData();
				data.ServiceName = "";
				// Width starts at 6 and can shrink to 3; height stays at 1 because only horizontal
				// resizing is allowed.
				data.Size = new Size(6, 1);
				data.MinSize = new Size(3, 1);
				data.SetValues = new WEElementSetValues(
					SetValue.UseDBValue,                               // Size
					SetValue.UseDBValue,                               // Auto
					SetValue.UseDBValue,								// Boder
					SetValue.ValueSet									// Layout
					);

				data.Selectable = true;
				data.SelectionColor = CfcGlobals.SelectionFrameColor;
				data.SelectionLineSize = 2;
				data.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
				data.AutoplaceLineSize = 1;
				data.Name = "LoupeResult";
				data.ParentPosition = "";
				data.MultiSelectionFlag = 1;     //ConnectPoint has no multiselection but needs AND/OR interpretation of drag operations

				// Left side, paired with the FreeMarginRight routing below; the output connector
				// and operand use the mirror pair.
				data.ConnectingPoint = WEElement.ConnectingPoint.CenterLeft;
				data.SpecialBehaviour = SpecialBehaviour.MarginType;
				data.Deletable = false;
				data.Resizeable = BaseControl.ResizeableFlags.Horizontal;
				data.Movable = true;
				data.CanDrag = true;  //LoupeResult can be dragged 

				data.TooltipAdapters = new List<TooltipAdapterData>();
				// Unlike the output elements, the comment here comes from FunctionCharts.Comment
				// and sits on its own line between two NewLine entries.
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Address"));
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
				data.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
				data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Comment"));
				data.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
				data.TooltipAdapters.Add(new TooltipAdapterData("Target.ObjectTooltip"));

				//header
				data.Header = new WEElementHeaderData();
				data.Header.Bounds = new Rectangle(0, 0, -1, 1);
				data.Header.NormalColor = CfcGlobals.BlockColor;
				data.Header.SelColor = CfcGlobals.BlockColor;
				data.Header.InternalObjects = new List<WEElementInternalData>(2);
				WEElementInternalData InternalData;

				//header - ResultText
				InternalData = new WEElementInternalData(InternalType.StaticText);
				// Shows the Name attribute as static text rather than as an editable picker.
				InternalData.Attribute = "FunctionCharts.Name";
				InternalData.Name = "ResultText";
				InternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
				InternalData.DisplayModeOnline = InternalData.DisplayModeOffline;
				InternalData.BackColor = Color.Transparent;
				InternalData.ForeColor = CommonGlobals.TextColor;										// Forecolor
				InternalData.FontName = CfcGlobals.FontNameStdParaAttribute;
				InternalData.FontSize = 8;
				InternalData.MinFontSize = 4;
				// Fill takes the whole header, as this is the only header object.
				InternalData.DockStyle = DockStyle.Fill;
				InternalData.Format = new StringFormat();
				InternalData.Format.Alignment = StringAlignment.Near;
				InternalData.Rect = new RectangleF(-1, 0, -1, 1);
				InternalData.Validate = true; //by default always "true"
											  //add data to header
				data.Header.InternalObjects.Add(InternalData);

				
				//set data for childarea
				data.ChildArea = null;

				//routerdata
				data.RouterData = new WEElementRouterData[1];
				WEElementRouterData THA = new WEElementRouterData();
				// Right margin, paired with the CenterLeft connecting point above.
				THA.RoutingType = ElementArea.RoutingTypes.FreeMarginRight;
				THA.UseMargin = true;
				THA.Elements = new List<string>();
				THA.Elements.Add("Header");
				data.RouterData[0] = THA;

				//return data
				return data;
			}
			#endregion
			/// <summary>
			///     This method returns the default WEElementData config for a type given.
			/// </summary>
			/// <param name="defType">String of allowed default WEElementData name.</param>
			/// <param name="options">List of string parameter for configuring the default value.</param>
			/// <returns>default WEElementData of the type</returns>
			public static WEElementFactory.WEElementData GetDescription(string defType, IList<string> options)
			{
				
				// The match is exact and case-sensitive, so a type name that differs only in case,
				// or has surrounding spaces, falls through to the null result.
				switch (defType)
				{
					// The text block is the only default built without the options list.
					case "TextBlock":
						return GetTextBlock();
					case "SubChart":
						return GetSubChart(options);
					case "Block":
						return GetBlock(options);
					case "MediumBlock":
						return GetMediumBlock(options);
					case "TerminalBlock":
						return GetTerminalBlock(options);
					case "InTerminal":
						return GetInTerminal(options);
					case "OutTerminal":
						return GetOutTerminal(options);
					case "MultiTypeBlock":
						return GetMultiTypeBlock(options);
					case "VariantBlockWithOperation":
						return GetVariantBlockWithOperation(options);
					case "VariantBlock1TypeWithOperation":
						return GetVariantBlock1TypeWithOperation(options);
					case "VariantBlock2TypesWithOperation":
						return GetVariantBlock2TypesWithOperation(options);
					case "VariantBlock1Type":
						return GetVariantBlock1Type(options);
					case "VariantBlock2Types":
						return GetVariantBlock2Types(options);
					case "NarrowMediumBlock":
						return GetNarrowMediumBlock(options);
					case "SmallBlock":
						return GetSmallBlock(options);
					case "InParameter":
						return GetInParameter(options);
					case "ChildInParameter":
						return GetChildInParameter(options);
					case "StructInParameter":
						return GetStructInParameter(options);
					case "InvisibleStructInParameter":
						return GetInvisibleStructInParameter(options);
					case "ChildStructInParameter":
						return GetChildStructInParameter(options);
					case "InvisibleChildStructInParameter":
						return GetInvisibleChildStructInParameter(options);
					case "OutParameter":
						return GetOutParameter(options);
					case "ChildOutParameter":
						return GetChildOutParameter(options);
					case "StructOutParameter":
						return GetStructOutParameter(options);
					case "InvisibleStructOutParameter":
						return GetInvisibleStructOutParameter(options);
					case "ChildStructOutParameter":
						return GetChildStructOutParameter(options);
					case "InvisibleChildStructOutParameter":
						return GetInvisibleChildStructOutParameter(options);
					case "InConnector":
						return GetInConnector(options);
					case "InOperand":
						return GetInOperand(options);
					case "OutConnector":
						return GetOutConnector(options);
					case "OutOperand":
						return GetOutOperand(options);
					case "LoupeResult":
						return GetLoupeResult(options);
				}

				// Reached for any unknown name and also for a null defType, since a switch on a
				// null string matches no case; callers must handle null.
				return null; //no default available
			}
		}
		#endregion


	} //end class
}
