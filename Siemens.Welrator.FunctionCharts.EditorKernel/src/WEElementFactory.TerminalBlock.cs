/*
 * Builds the default layout template for a parameter terminal block in the function chart editor,
 * returned as a new WEElementData on each call. GetTerminalBlock reads three display flags from
 * the chart options and uses them to set the block width and to decide which header items to add.
 * It then sets selection, move, delete and tooltip behaviour, and fills the header with its
 * internal objects in a fixed order. Finally it adds a child area with Input and Output slots and
 * one router entry spanning header and child area. No state is kept between calls, so the result
 * depends only on which option strings are present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using static Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.CommonGlobals;
using static Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.CfcGlobals;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal partial class WEElementFactory : IDisposable
	{
		#region class DefaultTypes

		/// <summary>
		/// Defines how which property is a used value
		/// </summary>
		protected partial class DefaultTypes
		{
			/// <summary>
			/// Get definition of the standard properties for a parameter terminal block
			/// </summary>
			/// <param name="options">Display options of the chart</param>
			/// <returns>Data structure according to Position into data base</returns>
			public static WEElementData GetTerminalBlock( IList<string> options )
			{
				var data = new WEElementData();
				// Each flag is on only when its exact string is an entry of options; options must
				// not be null, since Contains is called on it directly.
				var showDataTypes = options.Contains( "ShowDataTypes" );
				bool showRunSequence = options.Contains( "ShowRunSequence" );
				bool showTaskNames = options.Contains( "ShowTaskNames" );

				data.ServiceName = "" ;
				// Showing data types widens the default block from 8 to 12 units; the height stays
				// one unit either way.
				if( showDataTypes )
					data.Size = new Size( 12, 1 );
				else
					data.Size = new Size( 8, 1 );
				// This is the lower bound when the user resizes; only width can change, see
				// Resizeable below.
				data.MinSize = new Size( 3, 1 );
				// Three of the set values come from the stored database values and the fourth is
				// derived from the size of the children, so the child rows drive that dimension
				// rather than the stored data.
				data.SetValues = new WEElementSetValues( SetValue.UseDBValue, SetValue.UseDBValue, SetValue.UseDBValue, SetValue.ChildrenSize );
				data.Selectable = true;
				data.SelectionColor = SelectionFrameColor;
				data.SelectionLineSize = 2;
				data.AutoplaceColor = AutoplaceFrameColor;
				data.AutoplaceLineSize = 1;
				data.Deletable = true;
				// Only horizontal resizing is allowed, which fits the child-driven value set
				// above.
				data.Resizeable = BaseControl.ResizeableFlags.Horizontal;
				data.Movable = true;
				data.MultiSelectionFlag = 1;
				data.Name = "Block";
				data.ParentPosition = "";
				data.ConnectingPoint = WEElement.ConnectingPoint.None;
				data.SpecialBehaviour = SpecialBehaviour.None;
				
				// Adapters are kept in list order; the "NewLine" entry separates the name, type
				// and comment group from the two help entries.
				data.TooltipAdapters = new List<Interfaces.TooltipAdapterData>();
				data.TooltipAdapters.Add( new Interfaces.TooltipAdapterData ( "FunctionCharts.Name" ) );
				data.TooltipAdapters.Add( new Interfaces.TooltipAdapterData ( "FunctionCharts.Type" ) );
				data.TooltipAdapters.Add( new Interfaces.TooltipAdapterData ( "FunctionCharts.CommentInstanceOrType" ) );
				data.TooltipAdapters.Add( new Interfaces.TooltipAdapterData ( "NewLine" ) );
				data.TooltipAdapters.Add( new Interfaces.TooltipAdapterData ( "FunctionCharts.SpecificHelp" ) );
				data.TooltipAdapters.Add( new Interfaces.TooltipAdapterData ( "FunctionCharts.GeneralHelp" ) );

				data.Header = new WEElementHeaderData();
				// The header is one row high; its normal and selected colours are the same, so
				// selection does not recolour it.
				data.Header.Bounds = new Rectangle ( 0, 0, -1, 1 );
				data.Header.NormalColor = BlockHeaderColor;
				data.Header.SelColor = BlockHeaderColor;

				//
				// Header internals
				//
				var internObj = new List<WEElementInternalData>( 4 );
				data.Header.InternalObjects = internObj;
				WEElementInternalData internData;
				WEElementSpecificColor spez;
				// The task label is added only with ShowTaskNames and docks with AddTopRight, so
				// it sits at the top right of the header.
				if( showTaskNames )
				{
					internData = new WEElementInternalData( InternalType.StaticText );
					internData.Attribute = "ControlFlow.Task";
					internData.Name = "TaskName";
					internData.Rect = new Rectangle( 0, 0, -1, 1 );
					internData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
					internData.DisplayModeOnline = internData.DisplayModeOffline;
					internData.BorderStyle = BorderStyle.RoundRectangle;
					internData.BackColor = RunSequenceColor;
					internData.ForeColor = TextColor;
					internData.FontName = FontNameStdBlockAttribute;
					internData.FontSize = 8;
					internData.MinFontSize = 6;
					internData.Format = new StringFormat();
					internData.Format.Alignment = StringAlignment.Center;
					internData.DockStyle = DockStyle.AddTopRight;
					internObj.Add( internData );
				}
				if( showRunSequence )
				{
					// width only 3 because width of the header will be increase by dockstyle addright
					int internWidth = ( showRunSequence && showTaskNames ) ? -1 : 0; 
					internData = new WEElementInternalData( InternalType.EditBox );
					internData.Attribute = "ControlFlow.Position";
					internData.Name = "ControlFlowPosition";
					internData.Rect = new Rectangle( internWidth, 0, 3, 1 );
					// The back and fore colour both carry the name "InsertPointer", so when that
					// layout is active the box changes background and text colour together.
					spez = new WEElementSpecificBackColor();
					spez.Name = "InsertPointer";
					spez.Color = RunSequenceActColor;
					internData.SpecificLayouts.Add( spez );
					WEElementSpecificForeColor spez2 = new WEElementSpecificForeColor();
					spez2.Name = "InsertPointer";
					spez2.Color = SelectedTextColor;
					internData.SpecificLayouts.Add( spez2 );
					internData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
					internData.DisplayModeOnline = internData.DisplayModeOffline;
					internData.BorderStyle = BorderStyle.RoundRectangle;
					internData.BackColor = RunSequenceColor;
					internData.ForeColor = TextColor;
					internData.FontName = FontNameStdBlockAttribute;
					internData.FontSize = 8;
					internData.MinFontSize = 6;
					internData.Format = new StringFormat();
					internData.Format.Alignment = StringAlignment.Center;
					internData.DockStyle = DockStyle.AddTopRight;
					internObj.Add( internData );
				}
				// The type text uses FillFromLeft to take the header space the docked items leave.
				// Its minimum font size of 5 lets it shrink one step further than the other header
				// texts.
				internData = new WEElementInternalData( InternalType.StaticText );
				internData.Attribute = "FunctionCharts.Type";
				internData.Name = "Type";
				internData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
				internData.DisplayModeOnline = internData.DisplayModeOffline;
				internData.BackColor = Color.Transparent;
				internData.ForeColor = TextColor;
				internData.FontName = FontNameStdBlockAttribute;
				internData.FontSize = 8;
				internData.MinFontSize = 5;
				internData.Format = new StringFormat();
				internData.Format.Alignment = StringAlignment.Center;
				internData.Rect = new Rectangle( 0, 0, 1, 1 );
				internData.DockStyle = DockStyle.FillFromLeft;
				internObj.Add( internData );
				// Separator runs from x 0 to x -1 at y 3 and is docked at the bottom; it is shown
				// in all display modes.
				internData = new WEElementInternalData( InternalType.Line );
				internData.Name = "Separator";
				internData.DisplayModeOffline = WEElement.DisplayModes.All;
				internData.DisplayModeOnline = internData.DisplayModeOffline;
				internData.BackColor = ParaSeparatorColor;
				internData.ForeColor = ParaSeparatorColor;
				internData.DockStyle = DockStyle.Bottom;
				internData.Line = new PointF[2];
				internData.Line[0] = new PointF ( 0f, 3f );
				internData.Line[1] = new PointF ( -1f, 3f );
				internData.LineWidth = 1;
				internObj.Add( internData );
				// Left _/\
				internData = new WEElementInternalData( InternalType.Polygon );
				internData.Attribute = "FunctionCharts.InvisibleBlockParts";
				internData.Name = "InvisibleBlockPartsIn";
				internData.DisplayModeOffline = WEElement.DisplayModes.All;
				internData.DisplayModeOnline = internData.DisplayModeOffline;
				internData.BackColor = Color.Transparent;
				internData.ForeColor = Color.Transparent;
				internData.Line = new PointF[3];
				internData.Line[0] = new PointF ( 50f, 0f );
				internData.Line[1] = new PointF ( 15f, 50f );
				internData.Line[2] = new PointF ( 85f, 50f );
				internData.Rect = new RectangleF ( 0f, 0f, 1f, 1f );
				internData.DockStyle = DockStyle.AddBottomLeft;
				// "InvisibleInputs" colours only the outline, while "InvisibleInputConnections"
				// colours both outline and fill, so the two states can be told apart.
				WEElementSpecificForeColor spezFrame = new WEElementSpecificForeColor();
				spezFrame.Name = "InvisibleInputs";
				spezFrame.Color = InvisibleParasColor;
				internData.SpecificLayouts.Add( spezFrame );

				WEElementSpecificForeColor spezLine = new WEElementSpecificForeColor();
				spezLine.Name = "InvisibleInputConnections";
				spezLine.Color = InvisibleParasColor;
				internData.SpecificLayouts.Add( spezLine );

				WEElementSpecificBackColor spezFill = new WEElementSpecificBackColor();
				spezFill.Name = "InvisibleInputConnections";
				spezFill.Color = InvisibleParasColor;
				internData.SpecificLayouts.Add( spezFill );

				internObj.Add( internData );
				// Right _/\
				internData = new WEElementInternalData( InternalType.Polygon );
				internData.Attribute = "FunctionCharts.InvisibleBlockParts";
				internData.Name = "InvisibleBlockPartsOut";
				internData.DisplayModeOffline = WEElement.DisplayModes.All;
				internData.DisplayModeOnline = internData.DisplayModeOffline;
				internData.BackColor = Color.Transparent;
				internData.ForeColor = Color.Transparent;
				internData.Line = new PointF[3];
				internData.Line[0] = new PointF ( 50f, 0f );
				internData.Line[1] = new PointF ( 15f, 50f );
				internData.Line[2] = new PointF ( 85f, 50f );
				internData.Rect = new RectangleF ( 0f, 0f, 1f, 1f );
				internData.DockStyle = DockStyle.AddBottomRight;

				spezFrame = new WEElementSpecificForeColor();
				spezFrame.Name = "InvisibleOutputs";
				spezFrame.Color = InvisibleParasColor;
				internData.SpecificLayouts.Add( spezFrame );

				spezLine = new WEElementSpecificForeColor();
				spezLine.Name = "InvisibleOutputConnections";
				spezLine.Color = InvisibleParasColor;
				internData.SpecificLayouts.Add( spezLine );

				spezFill = new WEElementSpecificBackColor();
				spezFill.Name = "InvisibleOutputConnections";
				spezFill.Color = InvisibleParasColor;
				internData.SpecificLayouts.Add( spezFill );

				internObj.Add( internData );
				// The add-connector button is docked bottom left like the input marker; its fore
				// colour is transparent over a black background.
				internData = new WEElementInternalData( InternalType.Button );
				internData.Attribute = "FunctionCharts.AddConnector";
				internData.Name = "AddConnector";
				internData.DisplayModeOffline = WEElement.DisplayModes.All;
				internData.DisplayModeOnline = internData.DisplayModeOffline;
				internData.BackColor = Color.Black;
				internData.ForeColor = Color.Transparent;
				internData.DockStyle = DockStyle.AddBottomLeft;
				internData.Rect = new RectangleF ( 0f, 0f, 1f, 1f );
				internObj.Add( internData );
				// Fore and back colour are transparent, so the enabled indicator is invisible
				// unless a named layout applies.
				internData = new WEElementInternalData( InternalType.StaticText );
				internData.Attribute = "FunctionCharts.BlockEnabled";
				internData.Name = "BlockEnabled";
				internData.DisplayModeOffline = WEElement.DisplayModes.All;
				internData.DisplayModeOnline = WEElement.DisplayModes.All;
				internData.BackColor = Color.Transparent;
				internData.ForeColor = Color.Transparent;
				internData.FontName = FontNameStdBlockAttribute;
				internData.Format = new StringFormat();
				internData.Format.Alignment = StringAlignment.Center;
				internData.Rect = new RectangleF( 0f, 0f, 1f, 1f );
				internData.DockStyle = DockStyle.AddLeftTop;
				internData.FontSize = 8;
				internData.MinFontSize = 6;

				// "Unknown" shows black text on yellow, and "Disabled" below shows yellow text on
				// red.
				spez = new WEElementSpecificForeColor();
				spez.Name = "Unknown";
				spez.Color = Color.Black;
				internData.SpecificLayouts.Add( spez );
				spez = new WEElementSpecificBackColor();
				spez.Name = "Unknown";
				spez.Color = Color.Yellow;
				internData.SpecificLayouts.Add( spez );

				spez = new WEElementSpecificForeColor();
				spez.Name = "Disabled";
				spez.Color = Color.Yellow;
				internData.SpecificLayouts.Add( spez );
				spez = new WEElementSpecificBackColor();
				spez.Name = "Disabled";
				spez.Color = Color.Red;
				internData.SpecificLayouts.Add( spez );

				internObj.Add( internData );

				//
				// child area
				//
				data.ChildArea = new WEElementChildAreaData();
				// Start is 1, matching the one-row height given to the header bounds.
				data.ChildArea. Start = 1;
				data.ChildArea.Alignment = ChildAlign.FromTop;
				data.ChildArea.NormalColor = BlockColor;
				data.ChildArea.SelColor = BlockColor;

				// Input takes the whole proportional share (100) and Output none (0); the order of
				// Add gives the slot order from the top.
				data.ChildArea.ChildPositions = new ChildPositions();
				ChildPosition childPos;
				childPos = new ChildPosition();
				childPos.ProportionalSize = 100;
				childPos.Name = "Input";
				data.ChildArea.ChildPositions.Add( childPos );
				childPos = new ChildPosition();
				childPos.ProportionalSize = 0;
				childPos.Name = "Output";
				data.ChildArea.ChildPositions.Add( childPos );

				// The single router entry uses the block-area routing type over the parts named
				// "Header" and "ChildArea", the two areas built above.
				data.RouterData = new WEElementRouterData[1];
				var routerData = new WEElementRouterData();
				routerData.RoutingType = ElementArea.RoutingTypes.BlockArea;
				routerData.Elements = new List<string>();
				routerData.Elements.Add( "Header" );
				routerData.Elements.Add( "ChildArea" );
				data.RouterData[0] = routerData;
				return data;
			}
		}
		#endregion
	}
}
