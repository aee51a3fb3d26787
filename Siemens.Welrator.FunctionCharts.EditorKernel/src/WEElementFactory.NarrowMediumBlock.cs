/*
 * Builds a new layout description for a narrow block element, driven by a list of option strings.
 * GetNarrowMediumBlock allocates one WEElementData and sets its size, selection, editing and
 * tooltip settings. It then fills the header with an ordered list of internal objects, where the
 * options decide whether a task label and a run-sequence box come first. Next it adds a child area
 * split into an input half and an output half, and finally a single router entry. Nothing is
 * cached between calls: each call creates its own lists, StringFormat objects and layout entries.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    ///     Factory for creation of SE Elements
    /// </summary>
    internal partial class WEElementFactory : IDisposable
    {
        #region DefaultTypes

        /// <summary>
        ///     Builds structs of all predefined types
        /// </summary>
        protected partial class DefaultTypes
        {
            /// <summary>
            ///     Returns a block with data types, connection names and child areas
            /// </summary>
            /// <param name="options">Options for Layout</param>
            /// <returns>Created data layout structure </returns>
            public static WEElementData GetNarrowMediumBlock(IList<string> options)
            {
                WEElementData elementData = new WEElementData();
                // The four flags come from exact, case-sensitive Contains lookups, so unrecognised
                // or misspelled options are simply ignored; a null options list throws when
                // Contains is called on it. Note that showRunSequenceName is driven by "ShowTasks"
                // and only affects the tooltip, while the header task label is driven by
                // "ShowTaskNames".
                bool showDataTypes = options.Contains("ShowDataTypes");
                bool showRunSequence = options.Contains("ShowRunSequence");
                bool showRunSequenceName = options.Contains("ShowTasks");
                bool showTaskNames = options.Contains("ShowTaskNames");

                elementData.ServiceName = "";

                // Data types need a wider default block: with "ShowDataTypes" the size is 10 by 1,
                // otherwise 6 by 1; the height stays 1 either way.
                if (showDataTypes == true)
                {
                    elementData.Size = new Size(10, 1);
                }
                else
                {
                    elementData.Size = new Size(6, 1);
                }
                // Because Resizeable below allows only horizontal resizing, this minimum in
                // practice limits how narrow the block can be dragged, down to a width of 3.
                elementData.MinSize = new Size(3, 1);

                // The first three values come from the stored database value, while the fourth is
                // taken from the size of the children.
                elementData.SetValues = new WEElementSetValues(SetValue.UseDBValue, SetValue.UseDBValue, SetValue.UseDBValue, SetValue.ChildrenSize);
                // The remaining flags make the block selectable, deletable, movable and
                // horizontally resizable, with a 2-wide selection frame and a 1-wide autoplace
                // frame.
                elementData.Selectable = true;
                elementData.SelectionColor = CfcGlobals.SelectionFrameColor;
                elementData.SelectionLineSize = 2;
                elementData.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                elementData.AutoplaceLineSize = 1;
                elementData.Deletable = true;
                elementData.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                elementData.Movable = true;
                elementData.MultiSelectionFlag = 1;
                elementData.Name = "Block";
                elementData.ParentPosition = "";
                elementData.ConnectingPoint = WEElement.ConnectingPoint.None;
                elementData.SpecialBehaviour = SpecialBehaviour.None;

                // The tooltip order is Name, Type, the optional Task, the instance-or-type
                // comment, a line break, then specific and general help. That gives seven entries
                // with "ShowTasks" and six without it.
                elementData.TooltipAdapters = new List<TooltipAdapterData>();
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                if (showRunSequenceName == true)
                {
                    elementData.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));
                }
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));

                elementData.Header = new WEElementHeaderData();
                // The header's Bounds and the task label's Rect both use the same width of -1.
                elementData.Header.Bounds = new Rectangle(0, 0, -1, 1);
                elementData.Header.NormalColor = CfcGlobals.BlockHeaderColor;
                elementData.Header.SelColor = CfcGlobals.BlockHeaderColor;
                // The capacity of 4 is only an initial size hint. With both "ShowTaskNames" and
                // "ShowRunSequence" set, the header receives 8 objects: 2 optional ones and 6 that
                // are always added. The list grows as needed.
                elementData.Header.InternalObjects = new List<WEElementInternalData>(4);

                // These two locals are reused for every object. Each object must be added to its
                // list before the variable is reassigned, or the earlier object is lost.
                WEElementInternalData dummyInternalData;
                WEElementSpecificLayout dummySpecificLayout;

                // The task label is added before the run-sequence box, so when both options are on
                // it comes first in InternalObjects.
                if (showTaskNames == true)
                {
                    dummyInternalData = new WEElementInternalData(InternalType.StaticText);
                    dummyInternalData.Attribute = "ControlFlow.Task";
                    dummyInternalData.Name = "TaskName";
                    dummyInternalData.Rect = new Rectangle(0, 0, -1, 1);
                    dummyInternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    dummyInternalData.DisplayModeOnline = dummyInternalData.DisplayModeOffline;
                    dummyInternalData.BorderStyle = BorderStyle.RoundRectangle;
                    dummyInternalData.BackColor = CfcGlobals.RunSequenceColor;
                    dummyInternalData.ForeColor = CommonGlobals.TextColor;
                    dummyInternalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    dummyInternalData.FontSize = 8;
                    dummyInternalData.MinFontSize = 6;
                    dummyInternalData.Format = new StringFormat();
                    dummyInternalData.Format.Alignment = StringAlignment.Center;
                    dummyInternalData.DockStyle = DockStyle.AddTopRight;

                    elementData.Header.InternalObjects.Add(dummyInternalData);
                }

                if (showRunSequence == true)
                {
                    // This branch only runs when showRunSequence is true, so the expression
                    // reduces to showTaskNames. For example, with "ShowTaskNames" also set the box
                    // starts at x = -1; without it, it starts at x = 0.
                    int startPosition = ((showRunSequence & showTaskNames) == true) ? -1 : 0;

                    dummyInternalData = new WEElementInternalData(InternalType.EditBox);
                    dummyInternalData.Attribute = "ControlFlow.Position";
                    dummyInternalData.Name = "ControlFlowPosition";
                    // The run-sequence box is an editable field bound to "ControlFlow.Position", 3
                    // wide and 1 high.
                    dummyInternalData.Rect = new Rectangle(startPosition, 0, 3, 1);

                    // Two specific layouts share the name "InsertPointer": one replaces the back
                    // color with RunSequenceActColor and the other replaces the fore color with
                    // SelectedTextColor. The default colors set below remain in place otherwise.
                    dummySpecificLayout = new WEElementSpecificBackColor();
                    dummySpecificLayout.Name = "InsertPointer";
                    ((WEElementSpecificBackColor)dummySpecificLayout).Color = CfcGlobals.RunSequenceActColor;
                    dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);
                    dummySpecificLayout = new WEElementSpecificForeColor();
                    dummySpecificLayout.Name = "InsertPointer";
                    ((WEElementSpecificForeColor)dummySpecificLayout).Color = CfcGlobals.SelectedTextColor;
                    dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);

                    // Both this box and the task label are shown in the Normal, Connected and
                    // ConnectedInvalid modes, with the same set used offline and online.
                    dummyInternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    dummyInternalData.DisplayModeOnline = dummyInternalData.DisplayModeOffline;
                    dummyInternalData.BorderStyle = BorderStyle.RoundRectangle;
                    dummyInternalData.BackColor = CfcGlobals.RunSequenceColor;
                    dummyInternalData.ForeColor = CommonGlobals.TextColor;
                    dummyInternalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    dummyInternalData.FontSize = 8;
                    dummyInternalData.MinFontSize = 6;
                    dummyInternalData.Format = new StringFormat();
                    dummyInternalData.Format.Alignment = StringAlignment.Center;
                    dummyInternalData.DockStyle = DockStyle.AddTopRight;

                    elementData.Header.InternalObjects.Add(dummyInternalData);
                }

                // The type text is always present and docked with FillFromLeft. Its MinFontSize of
                // 5 is one below the 6 used by the other text objects.
                dummyInternalData = new WEElementInternalData(InternalType.StaticText);
                dummyInternalData.Attribute = "FunctionCharts.Type";
                dummyInternalData.Name = "Type";
                dummyInternalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                dummyInternalData.DisplayModeOnline = dummyInternalData.DisplayModeOffline;
                dummyInternalData.BackColor = Color.Transparent;
                dummyInternalData.ForeColor = CommonGlobals.TextColor;
                dummyInternalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                dummyInternalData.FontSize = 8;
                dummyInternalData.MinFontSize = 5;
                dummyInternalData.Format = new StringFormat();
                dummyInternalData.Format.Alignment = StringAlignment.Center;
                dummyInternalData.Rect = new Rectangle(0, 0, 1, 1);
                dummyInternalData.DockStyle = DockStyle.FillFromLeft;

                elementData.Header.InternalObjects.Add(dummyInternalData);

                // The separator is a 1-wide line from (0, 3) to (-1, 3), docked at the bottom, and
                // uses ParaSeparatorColor for both colors.
                dummyInternalData = new WEElementInternalData(InternalType.Line);
                dummyInternalData.Name = "Separator";
                dummyInternalData.DisplayModeOffline = WEElement.DisplayModes.All;
                dummyInternalData.DisplayModeOnline = dummyInternalData.DisplayModeOffline;
                dummyInternalData.BackColor = CfcGlobals.ParaSeparatorColor;
                dummyInternalData.ForeColor = CfcGlobals.ParaSeparatorColor;
                dummyInternalData.DockStyle = DockStyle.Bottom;
                dummyInternalData.Line = new PointF[2];
                dummyInternalData.Line[0] = new PointF(0.0f, 3);
                dummyInternalData.Line[1] = new PointF(-1.0f, 3);
                dummyInternalData.LineWidth = 1;
                elementData.Header.InternalObjects.Add(dummyInternalData);

                // Both fore and back colors default to transparent, so the named specific layouts
                // below are the only place this triangle gets a visible color. The triangle is
                // built from the points (50, 0), (15, 50) and (85, 50).
                dummyInternalData = new WEElementInternalData(InternalType.Polygon);
                dummyInternalData.Attribute = "FunctionCharts.InvisibleBlockParts";
                dummyInternalData.Name = "InvisibleBlockPartsIn";
                dummyInternalData.DisplayModeOffline = WEElement.DisplayModes.All;
                dummyInternalData.DisplayModeOnline = dummyInternalData.DisplayModeOffline;
                dummyInternalData.BackColor = Color.Transparent;
                dummyInternalData.ForeColor = Color.Transparent;
                dummyInternalData.Line = new PointF[3];
                dummyInternalData.Line[0] = new PointF(50.0f, 0f);
                dummyInternalData.Line[1] = new PointF(15.0f, 50f);
                dummyInternalData.Line[2] = new PointF(85.0f, 50f);
                dummyInternalData.Rect = new RectangleF(0.0f, 0.0f, 1.0f, 1.0f);
                dummyInternalData.DockStyle = DockStyle.AddBottomLeft;

                // The "InvisibleInputs" layout sets only the fore color.
                // "InvisibleInputConnections" sets both fore and back, all to InvisibleParasColor.
                dummySpecificLayout = new WEElementSpecificForeColor();
                dummySpecificLayout.Name = "InvisibleInputs";
                ((WEElementSpecificForeColor)dummySpecificLayout).Color = CfcGlobals.InvisibleParasColor;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);
                dummySpecificLayout = new WEElementSpecificForeColor();
                dummySpecificLayout.Name = "InvisibleInputConnections";
                ((WEElementSpecificForeColor)dummySpecificLayout).Color = CfcGlobals.InvisibleParasColor;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);
                dummySpecificLayout = new WEElementSpecificBackColor();
                dummySpecificLayout.Name = "InvisibleInputConnections";
                ((WEElementSpecificBackColor)dummySpecificLayout).Color = CfcGlobals.InvisibleParasColor;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);

                elementData.Header.InternalObjects.Add(dummyInternalData);

                // This mirrors the input triangle with the same attribute and points. Only the
                // name, the AddBottomRight docking and the layout names, which refer to outputs,
                // differ.
                dummyInternalData = new WEElementInternalData(InternalType.Polygon);
                dummyInternalData.Attribute = "FunctionCharts.InvisibleBlockParts";
                dummyInternalData.Name = "InvisibleBlockPartsOut";
                dummyInternalData.DisplayModeOffline = WEElement.DisplayModes.All;
                dummyInternalData.DisplayModeOnline = dummyInternalData.DisplayModeOffline;
                dummyInternalData.BackColor = Color.Transparent;
                dummyInternalData.ForeColor = Color.Transparent;
                dummyInternalData.Line = new PointF[3];
                dummyInternalData.Line[0] = new PointF(50.0f, 0f);
                dummyInternalData.Line[1] = new PointF(15.0f, 50f);
                dummyInternalData.Line[2] = new PointF(85.0f, 50f);
                dummyInternalData.Rect = new RectangleF(0.0f, 0.0f, 1.0f, 1.0f);
                dummyInternalData.DockStyle = DockStyle.AddBottomRight;

                dummySpecificLayout = new WEElementSpecificForeColor();
                dummySpecificLayout.Name = "InvisibleOutputs";
                ((WEElementSpecificForeColor)dummySpecificLayout).Color = CfcGlobals.InvisibleParasColor;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);
                dummySpecificLayout = new WEElementSpecificForeColor();
                dummySpecificLayout.Name = "InvisibleOutputConnections";
                ((WEElementSpecificForeColor)dummySpecificLayout).Color = CfcGlobals.InvisibleParasColor;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);
                dummySpecificLayout = new WEElementSpecificBackColor();
                dummySpecificLayout.Name = "InvisibleOutputConnections";
                ((WEElementSpecificBackColor)dummySpecificLayout).Color = CfcGlobals.InvisibleParasColor;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);

                elementData.Header.InternalObjects.Add(dummyInternalData);


                // The connector button is docked with AddBottomLeft, the same docking as the input
                // triangle, and is added to the list after it.
                dummyInternalData = new WEElementInternalData(InternalType.Button);
                dummyInternalData.Attribute = "FunctionCharts.AddConnector";
                dummyInternalData.Name = "AddConnector";
                dummyInternalData.DisplayModeOffline = WEElement.DisplayModes.All;
                dummyInternalData.DisplayModeOnline = dummyInternalData.DisplayModeOffline;
                dummyInternalData.BackColor = Color.Black;
                dummyInternalData.ForeColor = Color.Transparent;
                dummyInternalData.DockStyle = DockStyle.AddBottomLeft;
                dummyInternalData.Rect = new RectangleF(0.0f, 0.0f, 1.0f, 1.0f);
                elementData.Header.InternalObjects.Add(dummyInternalData);

                // The enabled-state text is transparent by default and gains colors only through
                // its specific layouts. "Unknown" gives black on yellow and "Disabled" gives
                // yellow on red.
                dummyInternalData = new WEElementInternalData(InternalType.StaticText);
                dummyInternalData.Attribute = "FunctionCharts.BlockEnabled";
                dummyInternalData.Name = "BlockEnabled";
                dummyInternalData.DisplayModeOffline = WEElement.DisplayModes.All;
                // Unlike the other objects, the online display mode is set directly to All rather
                // than copied from the offline value; the result is the same.
                dummyInternalData.DisplayModeOnline = WEElement.DisplayModes.All;
                dummyInternalData.BackColor = Color.Transparent;
                dummyInternalData.ForeColor = Color.Transparent;
                dummyInternalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                dummyInternalData.Format = new StringFormat();
                dummyInternalData.Format.Alignment = StringAlignment.Center;
                dummyInternalData.Rect = new RectangleF(0.0f, 0.0f, 1.0f, 1.0f);
                dummyInternalData.DockStyle = DockStyle.AddLeftTop;
                dummyInternalData.FontSize = 8;
                dummyInternalData.MinFontSize = 6;
                dummySpecificLayout = new WEElementSpecificForeColor();
                dummySpecificLayout.Name = "Unknown";
                ((WEElementSpecificForeColor)dummySpecificLayout).Color = Color.Black;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);
                dummySpecificLayout = new WEElementSpecificBackColor();
                dummySpecificLayout.Name = "Unknown";
                ((WEElementSpecificBackColor)dummySpecificLayout).Color = Color.Yellow;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);
                dummySpecificLayout = new WEElementSpecificForeColor();
                dummySpecificLayout.Name = "Disabled";
                ((WEElementSpecificForeColor)dummySpecificLayout).Color = Color.Yellow;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);
                dummySpecificLayout = new WEElementSpecificBackColor();
                dummySpecificLayout.Name = "Disabled";
                ((WEElementSpecificBackColor)dummySpecificLayout).Color = Color.Red;
                dummyInternalData.SpecificLayouts.Add(dummySpecificLayout);
                elementData.Header.InternalObjects.Add(dummyInternalData);

                // The child area's Start of 1 equals the height of 1 given in the header's Bounds,
                // and children are aligned from the top.
                elementData.ChildArea = new WEElementChildAreaData();
                elementData.ChildArea.Start = 1;
                elementData.ChildArea.Alignment = ChildAlign.FromTop;
                elementData.ChildArea.NormalColor = CfcGlobals.BlockColor;
                elementData.ChildArea.SelColor = CfcGlobals.BlockColor;
                elementData.ChildArea.ChildPositions = new ChildPositions();
                
                ChildPosition childPosition;
                // The two child positions each take a proportional size of 50, which together sum
                // to 100. They are named "Input" and "Output" in that order.
                childPosition = new ChildPosition();
                childPosition.ProportionalSize = 50;
                childPosition.Name = "Input";
                elementData.ChildArea.ChildPositions.Add(childPosition);

                childPosition = new ChildPosition();
                childPosition.ProportionalSize = 50;
                childPosition.Name = "Output";
                elementData.ChildArea.ChildPositions.Add(childPosition);

                // One router entry of type BlockArea is created. It lists the "Header" and
                // "ChildArea" parts by name.
                elementData.RouterData = new WEElementRouterData[1];
                WEElementRouterData routerData;

                routerData = new WEElementRouterData();
				routerData.RoutingType = ElementArea.RoutingTypes.BlockArea;
                routerData.Elements = new List<string>();
                routerData.Elements.Add("Header");
                routerData.Elements.Add("ChildArea");
                elementData.RouterData[0] = routerData;

                return elementData;
            }    
        }   

        #endregion DefaultTypes
    }
}
