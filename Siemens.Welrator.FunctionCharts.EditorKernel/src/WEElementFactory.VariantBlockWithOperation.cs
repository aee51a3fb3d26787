#if LESSVISUALS
#else
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Collections;
using System.Xml.Serialization;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    #region Factory

    /// <summary>
    /// Factory to create default element structures
    /// </summary>
    internal partial class WEElementFactory : IDisposable
    {
        #region DefaultTypes

        /// <summary>
        /// provides the default element definitions
        /// </summary>
        
        protected partial class DefaultTypes
        {
			/// <summary>
            /// Returns the default element for a variant block
            /// </summary>
            /// <returns>Element Data</returns>
            public static WEElementData GetVariantBlockWithOperation(IList<string> options)
            {
                WEElementData retVal = new WEElementData();

                bool showDataTypes = options.Contains("ShowDataTypes"); 
                bool showRunSequence = options.Contains("ShowRunSequence");
                bool showTasks = options.Contains("ShowTasks");
                bool showTaskNames = options.Contains("ShowTaskNames");
                retVal.ServiceName = "";
                // size with extension for datatypes is 20, without it is 16
                if (showDataTypes)
                {
                    retVal.Size = new Size(20, 4);
                }
                else
                {
                    retVal.Size = new Size(16, 4);
                }
                retVal.MinSize = new Size(3, 4);
                retVal.SetValues = new WEElementSetValues(WEElementFactory.SetValue.UseDBValue,
                                                          WEElementFactory.SetValue.UseDBValue,
                                                          WEElementFactory.SetValue.UseDBValue,
                                                          WEElementFactory.SetValue.ChildrenSize);

                retVal.Selectable = true;
                retVal.SelectionColor = CfcGlobals.SelectionFrameColor;
                retVal.SelectionLineSize = 2;
                retVal.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                retVal.AutoplaceLineSize = 1;
                retVal.Deletable = true;
                retVal.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                retVal.Movable = true;
                retVal.MultiSelectionFlag = 1L;

                retVal.Name = "Block";
                retVal.ParentPosition = "";
                retVal.ConnectingPoint = WEElement.ConnectingPoint.None;
                retVal.SpecialBehaviour = SpecialBehaviour.None;
                retVal.TooltipAdapters = new List<TooltipAdapterData>();
                retVal.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                retVal.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                if (showTasks)
                {
                    retVal.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));
                }
                retVal.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                retVal.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                retVal.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
                retVal.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));

                retVal.Header = new WEElementHeaderData();
                retVal.Header.Bounds = new Rectangle(0, 0, -1, 4);
                retVal.Header.NormalColor = CfcGlobals.BlockHeaderColor;
                retVal.Header.SelColor = CfcGlobals.BlockHeaderColor;

                // create header default entries
                retVal.Header.InternalObjects = new List<WEElementInternalData>(7);

                // Task Name Name
                if (showTaskNames)
                {
                    WEElementInternalData e = new WEElementInternalData(InternalType.StaticText);
                    e.Attribute = "ControlFlow.Task";
                    e.Name = "TaskName";
                    e.Rect = new Rectangle(0, 0, -1, 1);
                    e.DisplayModeOffline = WEElement.DisplayModes.Normal 
                                         | WEElement.DisplayModes.Connected 
                                         | WEElement.DisplayModes.ConnectedInvalid;
                    e.DisplayModeOnline = e.DisplayModeOffline;
                    e.BorderStyle = BorderStyle.RoundRectangle;
                    e.BackColor = CfcGlobals.RunSequenceColor;
                    e.ForeColor = CommonGlobals.TextColor;
                    e.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    e.FontSize = 8;
                    e.MinFontSize = 6;

                    e.Format = new StringFormat();
                    e.Format.Alignment = StringAlignment.Center;
                    e.DockStyle = DockStyle.AddTopRight;

                    retVal.Header.InternalObjects.Add(e);
                }

                // Sequence Entry
                if (showRunSequence)
                {
                    int i = (showRunSequence && showTaskNames) ? -1 : 0;

                    WEElementInternalData e = new WEElementInternalData(InternalType.EditBox);
                    e.Attribute = "ControlFlow.Position";
                    e.Name = "ControlFlowPosition";
                    e.Rect = new Rectangle(i, 0, 3, 1);

                    // specific backcolor: mark opened popup
                    WEElementSpecificBackColor specBC = new WEElementSpecificBackColor();
                    specBC.Name = "InsertPointer";
                    specBC.Color = CfcGlobals.RunSequenceActColor;
                    e.SpecificLayouts.Add(specBC);

                    // specific forecolor: mark opened popup
                    WEElementSpecificForeColor specFC = new WEElementSpecificForeColor();
                    specFC.Name = "InsertPointer";
                    specFC.Color = CfcGlobals.SelectedTextColor;
                    e.SpecificLayouts.Add(specFC);

                    e.DisplayModeOffline = WEElement.DisplayModes.Normal | 
                                           WEElement.DisplayModes.Connected | 
                                           WEElement.DisplayModes.ConnectedInvalid;
                    e.DisplayModeOnline = e.DisplayModeOffline;
                    e.BorderStyle = BorderStyle.RoundRectangle;
                    e.BackColor = CfcGlobals.RunSequenceColor;
                    e.ForeColor = CommonGlobals.TextColor;
                    e.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    e.FontSize = 8;
                    e.MinFontSize = 6;

                    e.Format = new StringFormat();
                    e.Format.Alignment = StringAlignment.Center;
                    e.DockStyle = DockStyle.AddTopRight;

                    retVal.Header.InternalObjects.Add(e);
                }

                // instance name
                {
                    WEElementInternalData e = new WEElementInternalData(InternalType.EditBox);
                    e.Attribute = "FunctionCharts.Name";
                    e.Name = "Name";
                    e.DisplayModeOffline = WEElement.DisplayModes.Normal | 
                                           WEElement.DisplayModes.Connected | 
                                           WEElement.DisplayModes.ConnectedInvalid;
                    e.DisplayModeOnline = e.DisplayModeOffline;
                    e.BackColor = Color.Transparent;
                    e.ForeColor = CommonGlobals.TextColor;
                    e.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    e.FontSize = 8;
                    e.MinFontSize = 6;

                    e.Format = new StringFormat();
                    e.Format.Alignment = StringAlignment.Near;
                    e.Rect = new Rectangle(3, 0, 1, 1);
                    e.DockStyle = DockStyle.FillFromLeft;

                    retVal.Header.InternalObjects.Add(e);
                }

                // comment
                {
                    WEElementInternalData e = new WEElementInternalData(InternalType.EditBox);
                    e.Attribute = "FunctionCharts.CommentInstanceOrType";
                    e.Name = "Comment";
                    e.DisplayModeOffline = WEElement.DisplayModes.Normal | 
                                           WEElement.DisplayModes.Connected | 
                                           WEElement.DisplayModes.ConnectedInvalid;
                    e.DisplayModeOnline = e.DisplayModeOffline;
                    e.BackColor = Color.Transparent;
                    e.ForeColor = CommonGlobals.TextColor;
                    e.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    e.FontSize = 8;
                    e.MinFontSize = 6;

                    e.Format = new StringFormat();
                    e.Format.Alignment = StringAlignment.Near;
                    e.Rect = new Rectangle(3, 2, 1, 1);
                    e.DockStyle = DockStyle.FillFromLeft;

                    retVal.Header.InternalObjects.Add(e);
                }

                // Block Type
                {
                    WEElementInternalData e = new WEElementInternalData(InternalType.StaticText);

                    e.Attribute = "FunctionCharts.Type";
                    e.Name = "Type";
                    e.DisplayModeOffline = WEElement.DisplayModes.Normal | 
                                           WEElement.DisplayModes.Connected | 
                                           WEElement.DisplayModes.ConnectedInvalid;
                    e.DisplayModeOnline = e.DisplayModeOffline;
                    e.BackColor = Color.Transparent;
                    e.ForeColor = CommonGlobals.TextColor;
                    e.FontName = CfcGlobals.FontNameStdBlockAttribute;

                    e.FontSize = 10;
                    e.MinFontSize = 5;

                    e.Format = new StringFormat();
                    e.Format.Alignment = StringAlignment.Near;
                    e.Rect = new Rectangle(3, 1, 1, 1);
                    e.DockStyle = DockStyle.FillFromLeft;

                    retVal.Header.InternalObjects.Add(e);
                }

                // Icon
                {
                    WEElementInternalData e = new WEElementInternalData(InternalType.Bitmap);
                    e.Attribute = "Icon";
                    e.Name = "Icon";
                    e.BorderStyle = BorderStyle.Rectangle;
                    e.DisplayModeOffline = WEElement.DisplayModes.All;
                    e.DisplayModeOnline = e.DisplayModeOffline;
                    e.BackColor = Color.Empty;
                    e.ForeColor = Color.Empty;
                    e.Rect = new Rectangle(0, 0, 3, 2);
                    e.DockStyle = DockStyle.None;

                    retVal.Header.InternalObjects.Add(e);
                }

                {
                    // Operation parameter entry
                    WEElementInternalData l = new WEElementInternalData(InternalType.ComboBox);
                    l.ComboBoxStyle = ComboBoxStyle.DropDownList;
                    l.Attribute = "Target.Operation";
                    l.Name = "Operation";
                    l.DisplayModeOffline = WEElement.DisplayModes.Normal | 
                                           WEElement.DisplayModes.Connected | 
                                           WEElement.DisplayModes.ConnectedInvalid;
                    l.DisplayModeOnline = l.DisplayModeOffline; 
                    l.BackColor = Color.Transparent;
                    l.ForeColor = CommonGlobals.TextColor;
                    l.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    l.FontSize = 8;
                    l.MinFontSize = 5;
                    l.Format = new StringFormat();
                    l.Format.Alignment = StringAlignment.Center;
                    l.Rect = new Rectangle(0, 3, 1, 1);
                    l.DockStyle = DockStyle.FillFromLeft;

                    retVal.Header.InternalObjects.Add(l);
                }

                // Separator
                {
                    WEElementInternalData e = new WEElementInternalData(InternalType.Line);
                    e.Name = "Separator";
                    e.DisplayModeOffline = WEElement.DisplayModes.All;
                    e.DisplayModeOnline = e.DisplayModeOffline; 
                    e.BackColor = CfcGlobals.ParaSeparatorColor;
                    e.ForeColor = CfcGlobals.ParaSeparatorColor;
                    e.DockStyle = DockStyle.Bottom;
                    e.Line = new PointF[2];
                    e.Line[0] = new PointF(0, 4);
                    e.Line[1] = new PointF(-1, 4);
                    e.LineWidth = 1;
                    retVal.Header.InternalObjects.Add(e);
                }

                // Shape of invisible data areas
                {
                    WEElementInternalData e = new WEElementInternalData(InternalType.Polygon);
                    e.Attribute = "FunctionCharts.InvisibleBlockParts";
                    e.Name = "InvisibleBlockPartsIn";
                    e.DisplayModeOffline = WEElement.DisplayModes.All;
                    e.DisplayModeOnline = e.DisplayModeOffline;
                    e.BackColor = Color.Transparent;
                    e.ForeColor = Color.Transparent;
                    /* line definition: 
                     *   first point: center point of shape (consider pen size of element!),
                     *   the other points define the shape by connecting each other in the defined order
                     *   Bezier curves are supported
                     */
                    e.Line = new PointF[3];
                    e.Line[0] = new PointF(50, 0);
                    e.Line[1] = new PointF(15, 50);
                    e.Line[2] = new PointF(85, 50);
                    e.Rect = new RectangleF(0, 0, 1, 1);
                    e.DockStyle = DockStyle.AddBottomLeft;
                    
                    // define specific forecolors for invisible parameters
                    WEElementSpecificForeColor specFC = new WEElementSpecificForeColor();
                    specFC.Name = "InvisibleInputs";
                    specFC.Color = CfcGlobals.InvisibleParasColor;
                    e.SpecificLayouts.Add(specFC);
                    // define dta connection forecolor for invisible parameters: could be easier...
                    specFC = new WEElementSpecificForeColor();
                    specFC.Name = "InvisibleInputConnections";
                    specFC.Color = CfcGlobals.InvisibleParasColor;
                    e.SpecificLayouts.Add(specFC);
                    // define signal connection backcolor for invisible parameters: could be easier...
                    WEElementSpecificBackColor specBC = new WEElementSpecificBackColor();
                    specBC.Name = "InvisibleInputConnections";
                    specBC.Color = CfcGlobals.InvisibleParasColor;
                    e.SpecificLayouts.Add(specBC);
                    retVal.Header.InternalObjects.Add(e);



                    // output related

                    e = new WEElementInternalData(InternalType.Polygon);
                    e.Attribute = "FunctionCharts.InvisibleBlockParts";
                    e.Name = "InvisibleBlockPartsOut";
                    e.DisplayModeOffline = WEElement.DisplayModes.All;
                    e.DisplayModeOnline = e.DisplayModeOffline;
                    e.BackColor = Color.Transparent;
                    e.ForeColor = Color.Transparent;
                    /* line definition: 
                     *   first point: center point of shape (consider pen size of element!),
                     *   the other points define the shape by connecting each other in the defined order
                     *   Bezier curves are supported
                     */
                    e.Line = new PointF[3];
                    e.Line[0] = new PointF(50, 0);
                    e.Line[1] = new PointF(15, 50);
                    e.Line[2] = new PointF(85, 50);
                    e.Rect = new RectangleF(0, 0, 1, 1);
                    e.DockStyle = DockStyle.AddBottomRight;
                    // define specific forecolors for invisible parameters
                    specFC = new WEElementSpecificForeColor();
                    specFC.Name = "InvisibleOutputs";
                    specFC.Color = CfcGlobals.InvisibleParasColor;
                    e.SpecificLayouts.Add(specFC);
                    // define dta connection forecolor for invisible parameters: could be easier...
                    specFC = new WEElementSpecificForeColor();
                    specFC.Name = "InvisibleOutputConnections";
                    specFC.Color = CfcGlobals.InvisibleParasColor;
                    e.SpecificLayouts.Add(specFC);
                    // define signal connection backcolor for invisible parameters: could be easier...
                    specBC = new WEElementSpecificBackColor();
                    specBC.Name = "InvisibleOutputConnections";
                    specBC.Color = CfcGlobals.InvisibleParasColor;
                    e.SpecificLayouts.Add(specBC);
                    retVal.Header.InternalObjects.Add(e);
                }

                // Adding add connector button
                {
                    WEElementInternalData e = new WEElementInternalData(InternalType.Button);
                    e.Attribute = "FunctionCharts.AddConnector";
                    e.Name = "AddConnector";
                    e.DisplayModeOffline = WEElement.DisplayModes.All;
                    e.DisplayModeOnline = e.DisplayModeOffline;
                    e.BackColor = Color.Black;
                    e.ForeColor = Color.Transparent;
                    e.DockStyle = DockStyle.AddBottomLeft;
                    e.Rect = new RectangleF(0, 0, 1, 1);
                    retVal.Header.InternalObjects.Add(e);
                }
				
				// Block Enabled Info  
                {
                    WEElementInternalData e = new WEElementInternalData(InternalType.StaticText);
                    e.Attribute = "FunctionCharts.BlockEnabled";
                    e.Name = "BlockEnabled";
                    e.DisplayModeOffline = WEElement.DisplayModes.All;
                    e.DisplayModeOnline = WEElement.DisplayModes.All;
                    e.BackColor = Color.Transparent;
                    e.ForeColor = Color.Transparent;
                    e.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    e.Format = new StringFormat();
                    e.Format.Alignment = StringAlignment.Center;
                    e.Rect = new RectangleF(0, 0, 1, 1);
                    e.DockStyle = DockStyle.AddLeftTop;
                    e.FontSize = 8;
                    e.MinFontSize = 6;

                    // overfiew/ Symbol colors
                    WEElementSpecificForeColor specFC = new WEElementSpecificForeColor();
                    specFC.Name = "Unknown";
                    specFC.Color = Color.Black;
                    e.SpecificLayouts.Add(specFC);

                    WEElementSpecificBackColor specBC = new WEElementSpecificBackColor();
                    specBC.Name = "Unknown";
                    specBC.Color = Color.Yellow;
                    e.SpecificLayouts.Add(specBC);
  
                    // Text colors
                    specFC = new WEElementSpecificForeColor();
                    specFC.Name = "Disabled";
                    specFC.Color = Color.Yellow;
                    e.SpecificLayouts.Add(specFC);

                    specBC = new WEElementSpecificBackColor();
                    specBC.Name = "Disabled";
                    specBC.Color = Color.Red;
                    e.SpecificLayouts.Add(specBC);

            
                    retVal.Header.InternalObjects.Add(e);
                }


                // Create child area
                retVal.ChildArea = new WEElementChildAreaData();
                retVal.ChildArea.Start = 4;
                retVal.ChildArea.NormalColor = CfcGlobals.BlockColor;
                retVal.ChildArea.SelColor = CfcGlobals.BlockColor;
                retVal.ChildArea.Alignment = ChildAlign.FromTop;
                retVal.ChildArea.ChildPositions = new ChildPositions();
                retVal.ChildArea.ChildPositions.Add(new ChildPosition());
                retVal.ChildArea.ChildPositions[0].ProportionalSize = 50;
                retVal.ChildArea.ChildPositions[0].Name = "Input";
                retVal.ChildArea.ChildPositions.Add(new ChildPosition());
                retVal.ChildArea.ChildPositions[1].ProportionalSize = 50;
                retVal.ChildArea.ChildPositions[1].Name = "Output";

                // Create router for an element
                retVal.RouterData = new WEElementRouterData[1];
                WEElementRouterData router = new WEElementRouterData();
                router.RoutingType = ElementArea.RoutingTypes.BlockArea;
                router.Elements = new List<string>();
                router.Elements.Add("Header");
                router.Elements.Add("ChildArea");
                retVal.RouterData[0] = router;

                return retVal;
            }
        }

        #endregion
    }

    #endregion
}
#endif
