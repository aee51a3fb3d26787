/*
 * Builds the default layout description of a sub-chart block for the function chart editor and
 * returns it as a newly created WEElementData on each call. Four flags read from the options list
 * decide the block width, an extra tooltip entry and two optional header boxes. The header then
 * receives text and edit fields, an icon, a separator line, two triangle markers, a button and an
 * online-only label. Below it, the child area is split into equal input and output columns. A
 * single router entry covers both the header and the child area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.XPath;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    internal partial class WEElementFactory : IDisposable
    {
        protected partial class DefaultTypes
        {
            /// <summary>
            /// Reads only four option strings and ignores any other entries; a repeated entry
            /// changes nothing. The list must not be null, because the first Contains call would
            /// throw. Every call allocates its own data, lists and formats, so a caller may change
            /// the result without affecting later blocks.
            /// </summary>
            public static WEElementData GetSubChart(IList<string> options)
            {
                WEElementData aux = new WEElementData();
                // These locals are reassigned before each use, so every object added below is a
                // separate new instance. Adding one of them twice without creating a new object
                // would put the same reference into the list twice.
                ChildPosition ChildPos;
                WEElementInternalData WEI;
                WEElementRouterData Router;
                WEElementSpecificColor Specific;

                // The flags are matched as whole strings through the list's own Contains. For
                // example, "ShowTask" would not turn on "ShowTasks".
                bool bShowDataTypes = options.Contains("ShowDataTypes");
                bool bShowRunSeq = options.Contains("ShowRunSequence");
                bool bShowTasks = options.Contains("ShowTasks");
                bool bShowTaskName = options.Contains("ShowTaskNames");

                aux.ServiceName = "";

                // Showing data types widens the default block from 16 to 20 units; the height of 3
                // is the same in both cases.
                if (bShowDataTypes)
                {
                    aux.Size = new Size(20, 3);
                }
                else
                {
                    aux.Size = new Size(16, 3);
                }

                // Only horizontal resizing is allowed further down, so in practice this minimum
                // limits the width, which cannot go below 3.
                aux.MinSize = new Size(3, 3);
                // The last of the four values is ChildrenSize, unlike the first three, so that
                // value follows the children rather than the stored value.
                aux.SetValues = new WEElementSetValues(SetValue.UseDBValue, SetValue.UseDBValue, SetValue.UseDBValue, SetValue.ChildrenSize);
                aux.Selectable = true;
                aux.SelectionColor = CfcGlobals.SelectionFrameColor;
                aux.SelectionLineSize = 2;
                aux.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                aux.AutoplaceLineSize = 1;
                aux.Deletable = true;
                aux.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                aux.Movable = true;
                aux.MultiSelectionFlag = 1L;
                aux.Name = "Block";
                aux.ParentPosition = "";
                aux.ConnectingPoint = WEElement.ConnectingPoint.None;
                aux.SpecialBehaviour = SpecialBehaviour.OpenObject;

                #region TooltipAdapters
                // The adapters are kept in this order. The task entry sits between type and
                // comment only when ShowTasks is set, giving 7 entries instead of 6.
                aux.TooltipAdapters = new List<TooltipAdapterData>();
                aux.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                aux.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                if (bShowTasks)
                {
                    aux.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));                    
                }
                aux.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                aux.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                aux.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
                aux.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));
                #endregion

                #region Header
                aux.Header = new WEElementHeaderData();
                // A height of 3 is reused twice: the child area starts at 3, and the separator
                // line takes its y coordinate from this height.
                aux.Header.Bounds = new Rectangle(0, 0, -1, 3);
                aux.Header.NormalColor = CfcGlobals.BlockHeaderColor;
                aux.Header.SelColor = CfcGlobals.BlockHeaderColor;
                // A capacity of 7 is only an initial size. With both optional boxes the header
                // gets 11 objects, and without them it gets 9.
                aux.Header.InternalObjects = new List<WEElementInternalData>(7);

                // Add Task 
                if (bShowTaskName)
                {
                    // This task label is read-only and takes its text from the ControlFlow.Task
                    // attribute. It shares the run-sequence colors, border and top-right docking
                    // with the position box below.
                    WEI = new WEElementInternalData(InternalType.StaticText);
                    WEI.Attribute = "ControlFlow.Task";
                    WEI.Name = "TaskName";
                    WEI.Rect = new Rectangle(0, 0, -1, 1);
                    WEI.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                    WEI.BorderStyle = BorderStyle.RoundRectangle;
                    WEI.BackColor = CfcGlobals.RunSequenceColor;
                    WEI.ForeColor = CommonGlobals.TextColor;
                    WEI.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    WEI.FontSize = 8;
                    WEI.MinFontSize = 6;
                    WEI.Format = new StringFormat();
                    WEI.Format.Alignment = StringAlignment.Center;
                    WEI.DockStyle = DockStyle.AddTopRight;
                    aux.Header.InternalObjects.Add(WEI);
                }

                if (bShowRunSeq)
                {
                    // The inner bShowRunSeq test is always true here, so the offset depends only
                    // on the task label. With ShowTaskNames set, x becomes -1, otherwise it is 0.
                    int iOffsetX = bShowRunSeq && bShowTaskName ? -1 : 0;

                    // This editable run-sequence box is 3 units wide and 1 unit high and is bound
                    // to ControlFlow.Position.
                    WEI = new WEElementInternalData(InternalType.EditBox);
                    WEI.Attribute = "ControlFlow.Position";
                    WEI.Name = "ControlFlowPosition";
                    WEI.Rect = new Rectangle(iOffsetX, 0, 3, 1);

                    // InsertPointer colors
                    Specific = new WEElementSpecificBackColor();
                    // Two specific layouts share the name "InsertPointer": one replaces the back
                    // color and the other the fore color when that state applies.
                    Specific.Name = "InsertPointer";
                    Specific.Color = CfcGlobals.RunSequenceActColor;
                    WEI.SpecificLayouts.Add(Specific);
                    Specific = new WEElementSpecificForeColor();
                    Specific.Name = "InsertPointer";
                    Specific.Color = CfcGlobals.SelectedTextColor;
                    WEI.SpecificLayouts.Add(Specific);
                    WEI.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                    WEI.BorderStyle = BorderStyle.RoundRectangle;
                    WEI.BackColor = CfcGlobals.RunSequenceColor;
                    WEI.ForeColor = CommonGlobals.TextColor;
                    WEI.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    WEI.FontSize = 8;
                    WEI.MinFontSize = 6;
                    WEI.Format = new StringFormat();
                    WEI.Format.Alignment = StringAlignment.Center;
                    WEI.DockStyle = DockStyle.AddTopRight;

                    aux.Header.InternalObjects.Add(WEI);
                }

                // Name, comment and type all start at x = 3, right of the 3-wide icon. They use
                // rows 0, 2 and 1, so the order in which they are added does not match their
                // vertical order.
                WEI = new WEElementInternalData(InternalType.EditBox);
                WEI.Attribute = "FunctionCharts.Name";
                WEI.Name = "Name";
                // The name is visible in the same three display modes as the optional header
                // boxes, both offline and online.
                WEI.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                WEI.BackColor = Color.Transparent;
                WEI.ForeColor = CommonGlobals.TextColor;
                WEI.FontName = CfcGlobals.FontNameStdBlockAttribute;
                WEI.FontSize = 8;
                WEI.MinFontSize = 6;
                WEI.Format = new StringFormat();
                WEI.Format.Alignment = StringAlignment.Near;
                WEI.Rect = new Rectangle(3, 0, 1, 1);
                WEI.DockStyle = DockStyle.FillFromLeft;
                aux.Header.InternalObjects.Add(WEI);

                // The comment shares the name's font, alignment and fill-from-left docking, but is
                // placed on row 2.
                WEI = new WEElementInternalData(InternalType.EditBox);
                WEI.Attribute = "FunctionCharts.Comment";
                WEI.Name = "Comment";
                WEI.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                WEI.BackColor = Color.Transparent;
                WEI.ForeColor = CommonGlobals.TextColor;
                WEI.FontName = CfcGlobals.FontNameStdBlockAttribute;
                WEI.FontSize = 8;
                WEI.MinFontSize = 6;
                WEI.Format = new StringFormat();
                WEI.Format.Alignment = StringAlignment.Near;
                WEI.Rect = new Rectangle(3, 2, 1, 1);
                WEI.DockStyle = DockStyle.FillFromLeft;
                aux.Header.InternalObjects.Add(WEI);

                // The type is static text with a larger font of 10 that may shrink down to 5,
                // while the fields around it use 8 and 6.
                WEI = new WEElementInternalData(InternalType.StaticText);
                WEI.Attribute = "FunctionCharts.Type";
                WEI.Name = "Type";
                WEI.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                WEI.BackColor = Color.Transparent;
                WEI.ForeColor = CommonGlobals.TextColor;
                WEI.FontName = CfcGlobals.FontNameStdBlockAttribute;
                WEI.FontSize = 10;
                WEI.MinFontSize = 5;
                WEI.Format = new StringFormat();
                WEI.Format.Alignment = StringAlignment.Near;
                WEI.Rect = new Rectangle(3, 1, 1, 1);
                WEI.DockStyle = DockStyle.FillFromLeft;
                aux.Header.InternalObjects.Add(WEI);

                // The icon covers the 3 × 2 corner at the origin, has no docking and appears in
                // every display mode.
                WEI = new WEElementInternalData(InternalType.Bitmap);
                WEI.Attribute = "Icon";
                WEI.Name = "Icon";
                WEI.BorderStyle = BorderStyle.Rectangle;
                WEI.DisplayModeOffline = WEElement.DisplayModes.All;
                WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                WEI.BackColor = Color.Empty;
                WEI.ForeColor = Color.Empty;
                WEI.Rect = new Rectangle(0, 0, 3, 2);
                WEI.DockStyle = DockStyle.None;
                aux.Header.InternalObjects.Add(WEI);

                // The separator runs from (0, 3) to (-1, 3) and is docked to the bottom. Both y
                // values come from the header height, so changing the header bounds moves this
                // line too.
                WEI = new WEElementInternalData(InternalType.Line);
                WEI.Name = "Separator";
                WEI.DisplayModeOffline = WEElement.DisplayModes.All;
                WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                WEI.BackColor = CfcGlobals.ParaSeparatorColor;
                WEI.ForeColor = CfcGlobals.ParaSeparatorColor;
                WEI.DockStyle = DockStyle.Bottom;
                WEI.Line = new PointF[2];
                WEI.Line[0] = new PointF(0, aux.Header.Bounds.Height);
                WEI.Line[1] = new PointF(-1, aux.Header.Bounds.Height);
                WEI.LineWidth = 1;
                aux.Header.InternalObjects.Add(WEI);

                // hide input triangle parts
                WEI = new WEElementInternalData(InternalType.Polygon);
                WEI.Attribute = "FunctionCharts.InvisibleBlockParts";
                WEI.Name = "InvisibleBlockPartsIn";
                WEI.DisplayModeOffline = WEElement.DisplayModes.All;
                WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                WEI.BackColor = Color.Transparent;
                WEI.ForeColor = Color.Transparent;
                WEI.Line = new PointF[3];
                WEI.Line[0] = new PointF(50, 0);
                WEI.Line[1] = new PointF(15, 50);
                WEI.Line[2] = new PointF(85, 50);
                WEI.Rect = new RectangleF(0, 0, 1, 1);
                WEI.DockStyle = DockStyle.AddBottomLeft;

                // Under InvisibleInputs only the fore color changes, while
                // InvisibleInputConnections sets both fore and back color, all to the same
                // invisible-parameter color.
                Specific = new WEElementSpecificForeColor();
                Specific.Name = "InvisibleInputs";
                Specific.Color = CfcGlobals.InvisibleParasColor;
                WEI.SpecificLayouts.Add(Specific);

                Specific = new WEElementSpecificForeColor();
                Specific.Name = "InvisibleInputConnections";
                Specific.Color = CfcGlobals.InvisibleParasColor;
                WEI.SpecificLayouts.Add(Specific);

                Specific = new WEElementSpecificBackColor();
                Specific.Name = "InvisibleInputConnections";
                Specific.Color = CfcGlobals.InvisibleParasColor;
                WEI.SpecificLayouts.Add(Specific);

                aux.Header.InternalObjects.Add(WEI);

                // hide output triangle parts
                WEI = new WEElementInternalData(InternalType.Polygon);
                WEI.Attribute = "FunctionCharts.InvisibleBlockParts";
                WEI.Name = "InvisibleBlockPartsOut";
                WEI.DisplayModeOffline = WEElement.DisplayModes.All;
                WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                WEI.BackColor = Color.Transparent;
                WEI.ForeColor = Color.Transparent;
                WEI.Line = new PointF[3];
                WEI.Line[0] = new PointF(50, 0);
                WEI.Line[1] = new PointF(15, 50);
                WEI.Line[2] = new PointF(85, 50);
                WEI.Rect = new RectangleF(0, 0, 1, 1);
                WEI.DockStyle = DockStyle.AddBottomRight;

                Specific = new WEElementSpecificForeColor();
                Specific.Name = "InvisibleOutputs";
                Specific.Color = CfcGlobals.InvisibleParasColor;
                WEI.SpecificLayouts.Add(Specific);

                Specific = new WEElementSpecificForeColor();
                Specific.Name = "InvisibleOutputConnections";
                Specific.Color = CfcGlobals.InvisibleParasColor;
                WEI.SpecificLayouts.Add(Specific);

                Specific = new WEElementSpecificBackColor();
                Specific.Name = "InvisibleOutputConnections";
                Specific.Color = CfcGlobals.InvisibleParasColor;
                WEI.SpecificLayouts.Add(Specific);

                aux.Header.InternalObjects.Add(WEI);

                // AddConnector Button 
                WEI = new WEElementInternalData(InternalType.Button);
                WEI.Attribute = "FunctionCharts.AddConnector";
                WEI.Name = "AddConnector";
                WEI.DisplayModeOffline = WEElement.DisplayModes.All;
                WEI.DisplayModeOnline = WEI.DisplayModeOffline;
                WEI.BackColor = Color.Black;
                WEI.ForeColor = Color.Transparent;
                WEI.DockStyle = DockStyle.AddBottomLeft;
                WEI.Rect = new RectangleF(0, 0, 1, 1);
                aux.Header.InternalObjects.Add(WEI);

                // BlockEnable 
                WEI = new WEElementInternalData(InternalType.StaticText);
                WEI.Attribute = "FunctionCharts.BlockEnable";
                WEI.Name = "BlockEnable";
                WEI.DisplayModeOffline = WEElement.DisplayModes.None;
                WEI.DisplayModeOnline = WEElement.DisplayModes.All;
                WEI.BackColor = Color.Transparent;
                WEI.ForeColor = Color.Transparent;
                WEI.Format = new StringFormat();
                WEI.Format.Alignment = StringAlignment.Near;
                WEI.Rect = new RectangleF(0, 0, 1, 1);
                WEI.DockStyle = DockStyle.AddLeftTop;

                // Under InvisibleOutputs it is drawn black on green, and under
                // InvisibleOutputConnections yellow on red.
                Specific = new WEElementSpecificForeColor();
                Specific.Name = "InvisibleOutputs";
                Specific.Color = Color.Black;
                WEI.SpecificLayouts.Add(Specific);

                Specific = new WEElementSpecificBackColor();
                Specific.Name = "InvisibleOutputs";
                Specific.Color = Color.Green;
                WEI.SpecificLayouts.Add(Specific);

                Specific = new WEElementSpecificForeColor();
                Specific.Name = "InvisibleOutputConnections";
                Specific.Color = Color.Yellow;
                WEI.SpecificLayouts.Add(Specific);

                Specific = new WEElementSpecificBackColor();
                Specific.Name = "InvisibleOutputConnections";
                Specific.Color = Color.Red;
                WEI.SpecificLayouts.Add(Specific);

                aux.Header.InternalObjects.Add(WEI);
                #endregion

                #region Child area and Router
                // The child area starts at 3, matching the header height, so children are laid out
                // from the top directly below the separator.
                aux.ChildArea = new WEElementChildAreaData();
                aux.ChildArea.Start = 3;
                aux.ChildArea.NormalColor = CfcGlobals.BlockColor;
                aux.ChildArea.SelColor = CfcGlobals.BlockColor;
                aux.ChildArea.Alignment = ChildAlign.FromTop;
                aux.ChildArea.ChildPositions = new ChildPositions();

                // Each of the two child positions gets a proportional size of 50, so inputs and
                // outputs share the child area equally by name.
                ChildPos = new ChildPosition();
                ChildPos.ProportionalSize = 50;
                ChildPos.Name = "Input";
                aux.ChildArea.ChildPositions.Add(ChildPos);

                ChildPos = new ChildPosition();
                ChildPos.ProportionalSize = 50;
                ChildPos.Name = "Output";
                aux.ChildArea.ChildPositions.Add(ChildPos);

                // The array holds exactly one router. Its BlockArea routing refers to the header
                // and child area by the names "Header" and "ChildArea".
                aux.RouterData = new WEElementRouterData[1];

                Router = new WEElementRouterData();
                Router.RoutingType = ElementArea.RoutingTypes.BlockArea;
                Router.Elements = new List<string>();
                Router.Elements.Add("Header");
                Router.Elements.Add("ChildArea");
                aux.RouterData[0] = Router;
                #endregion
                // The caller receives the fully built description. Nothing in this method keeps a
                // reference to it after returning.
                return aux;
            }
        }
    }
}
