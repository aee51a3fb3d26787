using System;
using System.Collections.Generic;using System.Text;
using System.Drawing;
using System.Xml;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	/// <summary>
	///     class including all methods needed for the instance increading process of xml
	/// </summary>
	internal sealed class BlockLayoutParser : LayoutParser
	{
		#region construction

		/// <summary>
		///     constructor of LayoutParser
		/// </summary>
		/// <param name="reader">a reference to the readerobject used</param>
		/// <param name="options"> standard generic list for providing additional independent infos at runtime</param>
		public BlockLayoutParser(
			LayoutReader reader,
			IList<string> options
		)
			: base(reader, options)
		{
		} //end constructor

		#endregion construction

		#region properties

		#endregion

		#region public methods

		/// <summary>
		///     This method pre-initializes <see cref="WEElementFactory.WEElementData" /> objects with standard values.
		/// </summary>
		/// <remarks>
		/// We consider these data the Layout-Default-values.
		/// </remarks>
		/// <returns>Default values packed in WEElementData</returns>
		protected override WEElementFactory.WEElementData InitData()
		{
			// The base defaults are taken first and then overwritten, so any field not set here
			// keeps the base value.
			WEElementFactory.WEElementData data;

			data = base.InitData();
			data.CanDrag = false;
			data.MinSize = new Size(3, 3);
			// Layout uses ChildrenSize, so a block takes the minimal size that encloses its
			// children, unlike the connector defaults, which use ValueSet.
			data.SetValues = new WEElementFactory.WEElementSetValues(
				WEElementFactory.SetValue.UseDBValue,                               // Size
				WEElementFactory.SetValue.UseDBValue,                               // Auto
				WEElementFactory.SetValue.UseDBValue,                               // Border
				WEElementFactory.SetValue.ChildrenSize                              // Layout
				);
			data.Selectable = true;
			data.SelectionColor = CfcGlobals.SelectionFrameColor;
			data.SelectionLineSize = 2;
			data.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
			data.AutoplaceLineSize = 1;
			data.Deletable = true;
			// Must agree with GetInitialResizeFlags, which also returns Horizontal.
			data.Resizeable = BaseControl.ResizeableFlags.Horizontal;
			data.Movable = true;
			data.MultiSelectionFlag = 1;
			data.Name = "Block";
			data.ParentPosition = "";
			// The block itself has no connecting point and no special behaviour.
			data.ConnectingPoint = WEElement.ConnectingPoint.None;
			data.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;
			data.TooltipAdapters = new List<TooltipAdapterData>();
			data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
			data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
			data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
			data.TooltipAdapters.Add(new TooltipAdapterData(NODE_NEWLINE));
			data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
			data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));
			data.RouterData = new WEElementFactory.WEElementRouterData[1];
			WEElementFactory.WEElementRouterData BlockRouter = new WEElementFactory.WEElementRouterData();
			// One BlockArea router covers both the header and the child area.
			BlockRouter.RoutingType = ElementArea.RoutingTypes.BlockArea;

			BlockRouter.Elements = new List<string>();
			BlockRouter.Elements.Add(NODE_HEADER);
			BlockRouter.Elements.Add("ChildArea");

			data.RouterData[0] = BlockRouter;

			return data;
		} //end method InitData

		/// <summary>
		///     This method reads the header out of the XmlNode given to all parameters of WEElementFactory.WEElementData
		///     given.
		/// </summary>
		/// <param name="node">XmlNode containing the block layout header to be read</param>
		/// <param name="data">reference to WEElementFactory.WEElementData object to be read/overwritten</param>
		/// <param name="read">WEElementFactory.ReadNodes object defining which nodes were read</param>
		/// <returns>true on success</returns>
		protected override bool InitHeader(XmlNode node, ref WEElementFactory.WEElementData data, out LayoutIO.ReadNodes read)
		{
			//try to keep the default implementation

			if (base.InitHeader(node, ref data, out read))
			{
				//overwrite some stuff
				data.Header.NormalColor = CfcGlobals.BlockHeaderColor;
				// Header colours are forced to the block header colour whatever the node holds.
				// Both flags are added to read so these values count as read.
				data.Header.SelColor = CfcGlobals.BlockHeaderColor;
				read = read
					   | LayoutIO.ReadNodes.NormalColor
					   | LayoutIO.ReadNodes.SelectionColor;

				return true;
			} //end if

			// On failure, data and read are left as the base call set them.
			return false;
		} //end method InitHeader

		/// <summary>
		///     This method reads the header out of the XmlNode given to all parameters of WEElementFactory.WEElementData
		///     given.
		/// </summary>
		/// <param name="node">XmlNode containing the block layout header to be read</param>
		/// <param name="data">reference to WEElementFactory.WEElementData object to be read/overwritten</param>
		/// <param name="read">WEElementFactory.ReadNodes object defining which nodes were read</param>
		/// <returns>true on success</returns>
		protected override bool InitChildrenArea(XmlNode node, ref WEElementFactory.WEElementData data, out LayoutIO.ReadNodes read)
		{
			//try to keep the default implementation

			if (base.InitChildrenArea(node, ref data, out read))
			{
				//overwrite some stuff
				data.ChildArea.NormalColor = CfcGlobals.BlockColor;
				data.ChildArea.SelColor = CfcGlobals.BlockColor;
				// Children are arranged from top to bottom.
				data.ChildArea.Alignment = WEElementFactory.ChildAlign.FromTop;

				//overwrite positions
				data.ChildArea.ChildPositions = new WEElementFactory.ChildPositions();
				WEElementFactory.ChildPosition NewChildPosition = new WEElementFactory.ChildPosition();
				NewChildPosition.ProportionalSize = 50; //50 Automatic children arrangement elements
				NewChildPosition.Name = "Input";
				data.ChildArea.ChildPositions.Add(NewChildPosition);
				NewChildPosition = new WEElementFactory.ChildPosition();
				NewChildPosition.ProportionalSize = 50; //50 Automatic children arrangement elements
				NewChildPosition.Name = "Output";
				data.ChildArea.ChildPositions.Add(NewChildPosition);


				// Assigned rather than OR-ed as in InitHeader, so any flag set by the base call is
				// dropped and only these four are reported.
				read = LayoutIO.ReadNodes.NormalColor
					   | LayoutIO.ReadNodes.SelectionColor
					   | LayoutIO.ReadNodes.Bounds
					   | LayoutIO.ReadNodes.Alignment;

				return true;
			} //end if

			return false;
		} //end method InitChildrenArea

		protected override BaseControl.ResizeableFlags GetInitialResizeFlags()
		{
			return BaseControl.ResizeableFlags.Horizontal; // BLOCKS are by default horizontal resizable
		}

		#endregion public methods

		#region static strings

		/// <summary>
		///     Name of Schema which must be included to the xml-BlockLayout document for the BlockLayout parser
		/// </summary>
		public const string BlockLayoutSchemaFileV0100 = "Siemens-Welrator-FunctionCharts-BlockLayout-v1.0.xsd";

		/// <summary>
		///     Namespace of Schema which must be included to the xml-BlockLayout document for the BlockLayout parser
		/// </summary>
		public const string BlockLayoutNamespaceV0100 = "http://schemas.example/Welrator/FunctionCharts/2009/Editor/BlockLayout";

		// increadse of scheme versions needed for implicit linkage of VariantBlocks (2.0)
		/// <summary>
		///     Name of Schema which must be included to the xml-BlockLayout document for the BlockLayout parser
		/// </summary>
		public const string BlockLayoutSchemaFileV0200 = "Siemens-Welrator-FunctionCharts-BlockLayout-v2.0.xsd";

		/// <summary>
		///     Namespace of Schema which must be included to the xml-BlockLayout document for the BlockLayout parser
		/// </summary>
		public const string BlockLayoutNamespaceV0200 = "http://schemas.example/Welrator/FunctionCharts/2017/Editor/BlockLayout";

		#endregion static strings
	} //end class BlockLayoutParser
}
