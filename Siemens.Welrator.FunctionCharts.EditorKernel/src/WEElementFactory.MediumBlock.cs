/*
 * Builds, on every call, a new layout description for a medium-sized function chart block, driven
 * by a list of option strings. Four flags are read from the options first. They set the default
 * width, add a task entry to the tooltip, and add up to two header items for the task name and the
 * run sequence position. The method then fills in a fixed header with a type caption, a separator
 * line, two triangle markers, a connector button and an enabled-state caption. It adds a child
 * area split evenly into named input and output slots, and a single routing entry that covers the
 * header and the child area. The method only reads shared colour and font settings from the global
 * classes and changes nothing outside the object it returns.
 */
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    internal partial class WEElementFactory : IDisposable
    {
        protected partial class DefaultTypes
        {
            /// <summary>
            /// Each flag is on only when its exact string is in options, and any other strings are
            /// ignored. A null list throws on the first Contains call, so callers must pass at
            /// least an empty list, which gives the plain layout with neither optional header item.
            /// </summary>
            public static WEElementFactory.WEElementData GetMediumBlock(IList<string> options)
            {
                WEElementFactory.WEElementData elementData = new WEElementFactory.WEElementData();
                // ShowDataTypes affects only the default width below and nothing else in the
                // layout.
                bool showDataTypes = options.Contains("ShowDataTypes");
                // These four locals are reused for every header item, colour entry and slot, and
                // each is assigned a new instance before it is filled. Because of that, objects
                // already added to a list are never changed afterwards.
                WEElementFactory.ChildPosition childPosition;
                WEElementFactory.WEElementInternalData internalData;
                WEElementFactory.WEElementRouterData routerData;
                WEElementFactory.WEElementSpecificColor specificColor;
                bool showRunSequence = options.Contains("ShowRunSequence");
                bool showTasks = options.Contains("ShowTasks");
                bool showTaskNames = options.Contains("ShowTaskNames");
                elementData.ServiceName = "";
                // With ShowDataTypes the default size is 12 by 1 units, otherwise 8 by 1, so the
                // extra width is meant to hold the data type text.
                elementData.Size = (showDataTypes ? new System.Drawing.Size(12, 1) : new System.Drawing.Size(8, 1));
                // The block can be narrowed to 3 units but no lower, and the Resizeable flag below
                // allows only horizontal resizing.
                elementData.MinSize = new System.Drawing.Size(3, 1);
                // Three of the four values are taken from the stored database value and the last
                // from the size of the children, so the height is driven by the child area rather
                // than by the user.
                elementData.SetValues = new WEElementFactory.WEElementSetValues(WEElementFactory.SetValue.UseDBValue, WEElementFactory.SetValue.UseDBValue, WEElementFactory.SetValue.UseDBValue, WEElementFactory.SetValue.ChildrenSize);
                elementData.Selectable = true;
                elementData.SelectionColor = CfcGlobals.SelectionFrameColor;
                elementData.SelectionLineSize = 2;
                elementData.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                elementData.AutoplaceLineSize = 1;
                elementData.Deletable = true;
                elementData.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                elementData.Movable = true;
                elementData.MultiSelectionFlag = 1L;
                elementData.Name = "Block";
                elementData.ParentPosition = "";
                elementData.ConnectingPoint = WEElement.ConnectingPoint.None;
                elementData.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;
                // Tooltip sections appear in the order added: name, type, the optional task, the
                // comment, a line break, then the specific and general help. The task entry is
                // inserted only when ShowTasks is set, so it always sits between the type and the
                // comment.
                elementData.TooltipAdapters = new List<TooltipAdapterData>();
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                if (showTasks)
                {
                    elementData.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));
                }
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));
                elementData.Header = new WEElementFactory.WEElementHeaderData();
                elementData.Header.Bounds = new Rectangle(0, 0, -1, 1);
                elementData.Header.NormalColor = CfcGlobals.BlockHeaderColor;
                elementData.Header.SelColor = CfcGlobals.BlockHeaderColor;
                // The initial capacity of 4 is only a starting size. Six items are always added,
                // and eight when both ShowTaskNames and ShowRunSequence are set, so the list grows
                // as needed.
                elementData.Header.InternalObjects = new List<WEElementFactory.WEElementInternalData>(4);
                // The task name is read-only text bound to the same task attribute as the tooltip
                // entry. It is docked AddTopRight and uses the run sequence background colour, so
                // it matches the position box next to it.
                if (showTaskNames)
                {
                    internalData = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);
                    internalData.Attribute = "ControlFlow.Task";
                    internalData.Name = "TaskName";
                    internalData.Rect = new Rectangle(0, 0, -1, 1);
                    internalData.DisplayModeOffline = (WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid);
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                    internalData.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;
                    internalData.BackColor = CfcGlobals.RunSequenceColor;
                    internalData.ForeColor = CommonGlobals.TextColor;
                    internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    internalData.FontSize = 8;
                    internalData.MinFontSize = 6;
                    internalData.Format = new StringFormat();
                    internalData.Format.Alignment = StringAlignment.Center;
                    internalData.DockStyle = WEElementFactory.DockStyle.AddTopRight;
                    elementData.Header.InternalObjects.Add(internalData);
                }
                // The run sequence position is an editable box bound to the control flow position.
                // It is added after the task name, so when both are present the task name comes
                // first in the header list.
                if (showRunSequence)
                {
                    // Inside this branch showRunSequence is always true, so the X offset depends
                    // only on showTaskNames. With task names shown it is -1 (for example Rect
                    // becomes (-1, 0, 3, 1)); without them it is 0.
                    int positionX = (showRunSequence && showTaskNames) ? (-1) : 0;
                    internalData = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.EditBox);
                    internalData.Attribute = "ControlFlow.Position";
                    internalData.Name = "ControlFlowPosition";
                    internalData.Rect = new Rectangle(positionX, 0, 3, 1);
                    // Two layout entries share the name InsertPointer, one for the back colour and
                    // one for the fore colour. Both colours are therefore tied to that one state
                    // name and should be changed together.
                    specificColor = new WEElementFactory.WEElementSpecificBackColor();
                    specificColor.Name = "InsertPointer";
                    specificColor.Color = CfcGlobals.RunSequenceActColor;
                    internalData.SpecificLayouts.Add(specificColor);
                    specificColor = new WEElementFactory.WEElementSpecificForeColor();
                    specificColor.Name = "InsertPointer";
                    specificColor.Color = CfcGlobals.SelectedTextColor;
                    internalData.SpecificLayouts.Add(specificColor);
                    internalData.DisplayModeOffline = (WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid);
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                    internalData.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;
                    internalData.BackColor = CfcGlobals.RunSequenceColor;
                    internalData.ForeColor = CommonGlobals.TextColor;
                    internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    internalData.FontSize = 8;
                    internalData.MinFontSize = 6;
                    internalData.Format = new StringFormat();
                    internalData.Format.Alignment = StringAlignment.Center;
                    internalData.DockStyle = WEElementFactory.DockStyle.AddTopRight;
                    elementData.Header.InternalObjects.Add(internalData);
                }
                // The type caption is docked FillFromLeft and has a transparent background. It may
                // shrink to font size 5, one step lower than the other header texts, so long type
                // names fit in narrow blocks.
                internalData = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);
                internalData.Attribute = "FunctionCharts.Type";
                internalData.Name = "Type";
                internalData.DisplayModeOffline = (WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid);
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = Color.Transparent;
                internalData.ForeColor = CommonGlobals.TextColor;
                internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                internalData.FontSize = 8;
                internalData.MinFontSize = 5;
                internalData.Format = new StringFormat();
                internalData.Format.Alignment = StringAlignment.Center;
                internalData.Rect = new Rectangle(0, 0, 1, 1);
                internalData.DockStyle = WEElementFactory.DockStyle.FillFromLeft;
                elementData.Header.InternalObjects.Add(internalData);
                // The separator is shown in every display mode and docked to the bottom of the
                // header. Both end points have Y = 3, and the second point has X = -1 like the
                // other -1 sizes in this layout.
                internalData = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Line);
                internalData.Name = "Separator";
                internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = CfcGlobals.ParaSeparatorColor;
                internalData.ForeColor = CfcGlobals.ParaSeparatorColor;
                internalData.DockStyle = WEElementFactory.DockStyle.Bottom;
                internalData.Line = new System.Drawing.PointF[2];
                internalData.Line[0] = new System.Drawing.PointF(0f, 3f);
                internalData.Line[1] = new System.Drawing.PointF(-1f, 3f);
                internalData.LineWidth = 1;
                elementData.Header.InternalObjects.Add(internalData);
                // This triangle and the next one have the same three points (50,0), (15,50),
                // (85,50) and are bound to the same attribute. They differ only in name, in
                // docking side and in the names of their colour entries.
                internalData = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Polygon);
                internalData.Attribute = "FunctionCharts.InvisibleBlockParts";
                internalData.Name = "InvisibleBlockPartsIn";
                internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = Color.Transparent;
                // Both base colours are transparent, so the marker stays hidden unless one of the
                // named layouts below supplies InvisibleParasColor.
                internalData.ForeColor = Color.Transparent;
                internalData.Line = new System.Drawing.PointF[3];
                internalData.Line[0] = new PointF(50f, 0f);
                internalData.Line[1] = new PointF(15f, 50f);
                internalData.Line[2] = new PointF(85f, 50f);
                internalData.Rect = new RectangleF(0f, 0f, 1f, 1f);
                // This marker and the AddConnector button are both docked AddBottomLeft, and this
                // one is added to the list first.
                internalData.DockStyle = WEElementFactory.DockStyle.AddBottomLeft;
                specificColor = new WEElementFactory.WEElementSpecificForeColor();
                // The input marker reacts to InvisibleInputs with a fore colour only, and to
                // InvisibleInputConnections with both fore and back colours.
                specificColor.Name = "InvisibleInputs";
                specificColor.Color = CfcGlobals.InvisibleParasColor;
                internalData.SpecificLayouts.Add(specificColor);
                specificColor = new WEElementFactory.WEElementSpecificForeColor();
                specificColor.Name = "InvisibleInputConnections";
                specificColor.Color = CfcGlobals.InvisibleParasColor;
                internalData.SpecificLayouts.Add(specificColor);
                specificColor = new WEElementFactory.WEElementSpecificBackColor();
                specificColor.Name = "InvisibleInputConnections";
                specificColor.Color = CfcGlobals.InvisibleParasColor;
                internalData.SpecificLayouts.Add(specificColor);
                elementData.Header.InternalObjects.Add(internalData);
                internalData = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Polygon);
                internalData.Attribute = "FunctionCharts.InvisibleBlockParts";
                internalData.Name = "InvisibleBlockPartsOut";
                internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = Color.Transparent;
                internalData.ForeColor = Color.Transparent;
                internalData.Line = new System.Drawing.PointF[3];
                internalData.Line[0] = new PointF(50f, 0f);
                internalData.Line[1] = new PointF(15f, 50f);
                internalData.Line[2] = new PointF(85f, 50f);
                internalData.Rect = new RectangleF(0f, 0f, 1f, 1f);
                // The output marker docks at the bottom right, mirroring the input marker at the
                // bottom left.
                internalData.DockStyle = WEElementFactory.DockStyle.AddBottomRight;
                specificColor = new WEElementFactory.WEElementSpecificForeColor();
                // Its colour entries repeat the input pattern with the Output names: one fore
                // colour for InvisibleOutputs, and fore plus back for InvisibleOutputConnections.
                specificColor.Name = "InvisibleOutputs";
                specificColor.Color = CfcGlobals.InvisibleParasColor;
                internalData.SpecificLayouts.Add(specificColor);
                specificColor = new WEElementFactory.WEElementSpecificForeColor();
                specificColor.Name = "InvisibleOutputConnections";
                specificColor.Color = CfcGlobals.InvisibleParasColor;
                internalData.SpecificLayouts.Add(specificColor);
                specificColor = new WEElementFactory.WEElementSpecificBackColor();
                specificColor.Name = "InvisibleOutputConnections";
                specificColor.Color = CfcGlobals.InvisibleParasColor;
                internalData.SpecificLayouts.Add(specificColor);
                elementData.Header.InternalObjects.Add(internalData);
                // The connector button is bound to the AddConnector attribute and shows in every
                // display mode. It has a black back colour and a transparent fore colour, and it
                // has no named colour entries.
                internalData = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Button);
                internalData.Attribute = "FunctionCharts.AddConnector";
                internalData.Name = "AddConnector";
                internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                internalData.DisplayModeOnline = internalData.DisplayModeOffline;
                internalData.BackColor = Color.Black;
                internalData.ForeColor = Color.Transparent;
                internalData.DockStyle = WEElementFactory.DockStyle.AddBottomLeft;
                internalData.Rect = new RectangleF(0f, 0f, 1f, 1f);
                elementData.Header.InternalObjects.Add(internalData);
                // The enabled-state caption is transparent on both colours by default, so it
                // becomes visible only through the two named layouts below. It is docked
                // AddLeftTop, unlike the other header items.
                internalData = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);
                internalData.Attribute = "FunctionCharts.BlockEnabled";
                internalData.Name = "BlockEnabled";
                internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                internalData.DisplayModeOnline = WEElement.DisplayModes.All;
                internalData.BackColor = Color.Transparent;
                internalData.ForeColor = Color.Transparent;
                internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                internalData.Format = new StringFormat();
                internalData.Format.Alignment = StringAlignment.Center;
                internalData.Rect = new RectangleF(0f, 0f, 1f, 1f);
                internalData.DockStyle = WEElementFactory.DockStyle.AddLeftTop;
                internalData.FontSize = 8;
                internalData.MinFontSize = 6;
                specificColor = new WEElementFactory.WEElementSpecificForeColor();
                // Under the name Unknown the caption is drawn black on yellow.
                specificColor.Name = "Unknown";
                specificColor.Color = Color.Black;
                internalData.SpecificLayouts.Add(specificColor);
                specificColor = new WEElementFactory.WEElementSpecificBackColor();
                specificColor.Name = "Unknown";
                specificColor.Color = Color.Yellow;
                internalData.SpecificLayouts.Add(specificColor);
                specificColor = new WEElementFactory.WEElementSpecificForeColor();
                // Under the name Disabled it is drawn yellow on red. The fore and back entries for
                // each name must stay paired, or one colour would remain transparent.
                specificColor.Name = "Disabled";
                specificColor.Color = Color.Yellow;
                internalData.SpecificLayouts.Add(specificColor);
                specificColor = new WEElementFactory.WEElementSpecificBackColor();
                specificColor.Name = "Disabled";
                specificColor.Color = Color.Red;
                internalData.SpecificLayouts.Add(specificColor);
                elementData.Header.InternalObjects.Add(internalData);
                // The child area starts at 1, which matches the header height of 1 set in its
                // bounds, and children are aligned from the top. It uses the block colour for both
                // the normal and the selected state.
                elementData.ChildArea = new WEElementFactory.WEElementChildAreaData();
                elementData.ChildArea.Start = 1;
                elementData.ChildArea.Alignment = WEElementFactory.ChildAlign.FromTop;
                elementData.ChildArea.NormalColor = CfcGlobals.BlockColor;
                elementData.ChildArea.SelColor = CfcGlobals.BlockColor;
                elementData.ChildArea.ChildPositions = new WEElementFactory.ChildPositions();
                // The two slots split the child area 50 and 50, so inputs and outputs each get
                // half. Their names Input and Output are how children are assigned to a slot.
                childPosition = new WEElementFactory.ChildPosition();
                childPosition.ProportionalSize = 50;
                childPosition.Name = "Input";
                elementData.ChildArea.ChildPositions.Add(childPosition);
                childPosition = new WEElementFactory.ChildPosition();
                childPosition.ProportionalSize = 50;
                childPosition.Name = "Output";
                elementData.ChildArea.ChildPositions.Add(childPosition);
                // Exactly one routing entry is created, of the BlockArea type. It lists the header
                // and the child area by their names Header and ChildArea, so both parts count for
                // routing.
                elementData.RouterData = new WEElementFactory.WEElementRouterData[1];
                routerData = new WEElementFactory.WEElementRouterData();
                routerData.RoutingType = ElementArea.RoutingTypes.BlockArea;
                routerData.Elements = new List<string>();
                routerData.Elements.Add("Header");
                routerData.Elements.Add("ChildArea");
                elementData.RouterData[0] = routerData;
                // A new object is returned on every call, so callers can change their copy without
                // affecting later blocks built by this method.
                return elementData;
            }
        }
    }
}
