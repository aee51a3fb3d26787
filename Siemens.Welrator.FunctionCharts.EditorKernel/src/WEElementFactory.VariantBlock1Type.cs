/*
 * Builds the default description of one kind of block element for the chart editor and returns it.
 * Four option strings switch parts of the block on or off. The single static method reads those
 * flags first, then fills the element in a fixed sequence: overall size and editing behaviour,
 * tooltip adapters, a header that holds an ordered list of internal display objects, a child area
 * split into two proportional slots, and one router entry. Each call creates new objects and
 * writes no static state, so every caller gets data of its own that it can change. The options
 * list is the only input.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    #region WEElementFactory
    partial class WEElementFactory : IDisposable
    {
        protected partial class DefaultTypes
        {
            #region VariantBlock1
            /// <summary>
            /// Returns a newly built block description, and options must not be null because
            /// Contains is called on it directly. Only exact entries matter: "ShowDataTypes" widens
            /// the block, "ShowRunSequence" and "ShowTaskNames" add header boxes, and "ShowTasks"
            /// adds a tooltip entry. Unknown or repeated entries change nothing further. For
            /// example, options {"ShowRunSequence"} give a 16 by 4 block whose header holds the run
            /// sequence box at x 0 and no task name box.
            /// </summary>
            public static WEElementData GetVariantBlock1Type(IList<string> options)
            {
                WEElementData default_type = new WEElementData();

                // Options decide which parts of the block are shown.
                bool show_datatypes = options.Contains("ShowDataTypes");
                bool show_run_sequence = options.Contains("ShowRunSequence");
                // ShowTasks and ShowTaskNames both expose the same "ControlFlow.Task" attribute,
                // the first as a tooltip entry and the second as a header box. They are read
                // independently, so either, both or neither may apply.
                bool show_tasks = options.Contains("ShowTasks");
                bool show_taskNames = options.Contains("ShowTaskNames");

                // Service name
                default_type.ServiceName = "";

                // Size
                if (show_datatypes)
                {
                    // The data type option changes only this default width: 20 units with it and
                    // 16 without, with a height of 4 in both cases. The Type1 combo box further
                    // down is added whatever the options are.
                    default_type.Size = new Size(20, 4);
                }
                else
                {
                    default_type.Size = new Size(16, 4);
                }
                // The minimum height of 4 equals the default height and the header height. The
                // width may shrink to 3, which is the width of the icon and of the run sequence
                // box.
                default_type.MinSize = new Size(3, 4);
                // Four set-value modes are passed. The first three use UseDBValue and the fourth
                // uses ChildrenSize.
                default_type.SetValues = new WEElementSetValues(SetValue.UseDBValue, SetValue.UseDBValue, SetValue.UseDBValue, SetValue.ChildrenSize);
                default_type.Selectable = true;

                default_type.SelectionColor = CfcGlobals.SelectionFrameColor;
                default_type.SelectionLineSize = 2;

                default_type.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                default_type.AutoplaceLineSize = 1;

                default_type.Deletable = true;
                // Only the horizontal resize flag is given, which fits with a default and minimum
                // height that are both 4.
                default_type.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                default_type.Movable = true;

                default_type.MultiSelectionFlag = 1L;

                default_type.Name = "Block";

                default_type.ParentPosition = "";

                default_type.ConnectingPoint = WEElement.ConnectingPoint.None;

                default_type.SpecialBehaviour = SpecialBehaviour.None;
                // The list keeps the adapters in the order they are added: Name, Type, the
                // optional Task, the comment, a "NewLine" entry, then specific and general help.
                // With ShowTasks the list has seven entries, and without it six.
                default_type.TooltipAdapters = new List<TooltipAdapterData>();
                default_type.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                default_type.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));

                if (show_tasks)
                {
                    // The task entry goes between Type and the comment, so when present it comes
                    // before the "NewLine" entry along with the other identifying lines.
                    default_type.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));
                }

                default_type.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                default_type.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                default_type.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
                default_type.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));

                // Block Header
                default_type.Header = new WEElementHeaderData();
                // The header covers rows 0 to 3, so its height is 4. It uses the same -1 width
                // value that the task name box and the separator's end point use below.
                // ChildArea.Start, set to 4 later, begins where this header ends.
                default_type.Header.Bounds = new Rectangle(0, 0, -1, 4);
                default_type.Header.NormalColor = CfcGlobals.BlockHeaderColor;
                // Normal and selected header colors are the same. The selection frame color and
                // line size set earlier are separate settings.
                default_type.Header.SelColor = CfcGlobals.BlockHeaderColor;

                // Header Internal Objects
                default_type.Header.InternalObjects = new List<WEElementInternalData>(7);
                // These two locals are reused for every object below. Each step assigns a new
                // instance before setting its properties, so no object is changed again after it
                // has been added to the list.
                WEElementInternalData InternalObject;
                WEElementSpecificLayout specific_layout;

                // TaskName
                if (show_taskNames)
                {
                    // When present, the task name box is added before the run sequence box, and
                    // both use AddTopRight docking.
                    InternalObject = new WEElementInternalData(InternalType.StaticText);
                    InternalObject.Attribute = "ControlFlow.Task";
                    InternalObject.Name = "TaskName";
                    InternalObject.Rect = new Rectangle(0, 0, -1, 1);
                    // This box is shown offline and online only in the Normal, Connected and
                    // ConnectedInvalid modes. The icon, separator, polygons, button and enabled
                    // marker below use All instead.
                    InternalObject.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                    InternalObject.BorderStyle = BorderStyle.RoundRectangle;
                    InternalObject.BackColor = CfcGlobals.RunSequenceColor;
                    InternalObject.ForeColor = CommonGlobals.TextColor;

                    InternalObject.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    InternalObject.FontSize = 8;
                    InternalObject.MinFontSize = 6;

                    InternalObject.Format = new StringFormat();
                    InternalObject.Format.Alignment = StringAlignment.Center;

                    InternalObject.DockStyle = DockStyle.AddTopRight;

                    default_type.Header.InternalObjects.Add(InternalObject);
                }

                // RunSequencePosition
                if (show_run_sequence)
                {
                    // Inside this branch show_run_sequence is always true, so x depends only on
                    // show_taskNames. With both options x is -1; with the run sequence option
                    // alone it is 0. In the first case the task name box, also docked AddTopRight,
                    // was added just before.
                    int x = show_run_sequence && show_taskNames ? -1 : 0;
                    InternalObject = new WEElementInternalData(InternalType.EditBox);
                    InternalObject.Attribute = "ControlFlow.Position";
                    InternalObject.Name = "ControlFlowPosition";
                    InternalObject.Rect = new Rectangle(x, 0, 3, 1);
                    // Specific layouts are stored under a name and carry an alternative color for
                    // that name. Under "InsertPointer" this box uses RunSequenceActColor as its
                    // background in place of RunSequenceColor, and SelectedTextColor as its text
                    // color in place of TextColor.
                    specific_layout = new WEElementSpecificBackColor();
                    specific_layout.Name = "InsertPointer";
                    ((WEElementSpecificBackColor)specific_layout).Color = CfcGlobals.RunSequenceActColor;
                    InternalObject.SpecificLayouts.Add(specific_layout);

                    specific_layout = new WEElementSpecificForeColor();
                    specific_layout.Name = "InsertPointer";
                    ((WEElementSpecificForeColor)specific_layout).Color = CfcGlobals.SelectedTextColor;
                    InternalObject.SpecificLayouts.Add(specific_layout);
                    InternalObject.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                    InternalObject.BorderStyle = BorderStyle.RoundRectangle;
                    InternalObject.BackColor = CfcGlobals.RunSequenceColor;
                    InternalObject.ForeColor = CommonGlobals.TextColor;

                    InternalObject.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    InternalObject.FontSize = 8;
                    InternalObject.MinFontSize = 6;

                    InternalObject.Format = new StringFormat();
                    InternalObject.Format.Alignment = StringAlignment.Center;

                    InternalObject.DockStyle = DockStyle.AddTopRight;

                    default_type.Header.InternalObjects.Add(InternalObject);
                }

                // Name
                InternalObject = new WEElementInternalData(InternalType.EditBox);
                InternalObject.Attribute = "FunctionCharts.Name";
                InternalObject.Name = "Name";
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                // The transparent background lets the header color set above show through behind
                // the text.
                InternalObject.BackColor = Color.Transparent;
                InternalObject.ForeColor = CommonGlobals.TextColor;

                InternalObject.FontName = CfcGlobals.FontNameStdBlockAttribute;
                InternalObject.FontSize = 8;
                InternalObject.MinFontSize = 6;

                InternalObject.Format = new StringFormat();
                InternalObject.Format.Alignment = StringAlignment.Near;

                InternalObject.Rect = new Rectangle(3, 0, 1, 1);

                InternalObject.DockStyle = DockStyle.FillFromLeft;

                default_type.Header.InternalObjects.Add(InternalObject);

                // Comment
                InternalObject = new WEElementInternalData(InternalType.EditBox);
                InternalObject.Attribute = "FunctionCharts.CommentInstanceOrType";
                InternalObject.Name = "Comment";
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                InternalObject.BackColor = Color.Transparent;
                InternalObject.ForeColor = CommonGlobals.TextColor;

                InternalObject.FontName = CfcGlobals.FontNameStdBlockAttribute;
                InternalObject.FontSize = 8;
                InternalObject.MinFontSize = 6;

                InternalObject.Format = new StringFormat();
                InternalObject.Format.Alignment = StringAlignment.Near;

                InternalObject.Rect = new Rectangle(3, 2, 1, 1);

                InternalObject.DockStyle = DockStyle.FillFromLeft;

                default_type.Header.InternalObjects.Add(InternalObject);

                // Type
                InternalObject = new WEElementInternalData(InternalType.StaticText);
                InternalObject.Attribute = "FunctionCharts.Type";
                InternalObject.Name = "Type";
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                InternalObject.BackColor = Color.Transparent;
                InternalObject.ForeColor = CommonGlobals.TextColor;

                InternalObject.FontName = CfcGlobals.FontNameStdBlockAttribute;
                // Type uses font size 10 with a minimum of 5, larger than the size 8 used by the
                // other header texts.
                InternalObject.FontSize = 10;
                InternalObject.MinFontSize = 5;

                InternalObject.Format = new StringFormat();
                InternalObject.Format.Alignment = StringAlignment.Near;

                InternalObject.Rect = new Rectangle(3, 1, 1, 1);

                InternalObject.DockStyle = DockStyle.FillFromLeft;

                default_type.Header.InternalObjects.Add(InternalObject);

                // Icon
                InternalObject = new WEElementInternalData(InternalType.Bitmap);
                InternalObject.Attribute = "Icon";
                InternalObject.Name = "Icon";
                InternalObject.BorderStyle = BorderStyle.Rectangle;
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.All;
                InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                InternalObject.BackColor = Color.Empty;
                InternalObject.ForeColor = Color.Empty;

                InternalObject.Rect = new Rectangle(0, 0, 3, 2);

                InternalObject.DockStyle = DockStyle.None;

                default_type.Header.InternalObjects.Add(InternalObject);

                // Combobox DataType 1
                InternalObject = new WEElementInternalData(InternalType.ComboBox);
                // DropDownList lets the user pick only from the list's items, with no free text,
                // as WinForms defines that style. The box sits at x 0 on row 3, the last header
                // row.
                InternalObject.ComboBoxStyle = ComboBoxStyle.DropDownList;
                InternalObject.Attribute = "Target.Type1";
                InternalObject.Name = "Type1";
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                InternalObject.BackColor = Color.Transparent;
                InternalObject.ForeColor = CommonGlobals.TextColor;

                InternalObject.FontName = CfcGlobals.FontNameStdBlockAttribute;
                InternalObject.FontSize = 8;
                InternalObject.MinFontSize = 5;

                InternalObject.Format = new StringFormat();
                InternalObject.Format.Alignment = StringAlignment.Center;

                InternalObject.Rect = new Rectangle(0, 3, 1, 1);

                InternalObject.DockStyle = DockStyle.FillFromLeft;

                default_type.Header.InternalObjects.Add(InternalObject);

                // Block Header Separator
                InternalObject = new WEElementInternalData(InternalType.Line);
                InternalObject.Name = "Separator";
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.All;
                InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                InternalObject.BackColor = CfcGlobals.ParaSeparatorColor;
                InternalObject.ForeColor = CfcGlobals.ParaSeparatorColor;
                InternalObject.DockStyle = DockStyle.Bottom;
                InternalObject.Line = new PointF[2];
                InternalObject.Line[0] = new PointF(0, 4);
                InternalObject.Line[1] = new PointF(-1, 4);
                InternalObject.LineWidth = 1;
                default_type.Header.InternalObjects.Add(InternalObject);

                // Input
                InternalObject = new WEElementInternalData(InternalType.Polygon);
                InternalObject.Attribute = "FunctionCharts.InvisibleBlockParts";
                InternalObject.Name = "InvisibleBlockPartsIn";
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.All;
                InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                InternalObject.BackColor = Color.Transparent;
                InternalObject.ForeColor = Color.Transparent;
                InternalObject.Line = new PointF[3];
                InternalObject.Line[0] = new PointF(50f, 0f);
                InternalObject.Line[1] = new PointF(15f, 50f);
                InternalObject.Line[2] = new PointF(85f, 50f);
                InternalObject.Rect = new RectangleF(0, 0, 1, 1);
                InternalObject.DockStyle = DockStyle.AddBottomLeft;

                specific_layout = new WEElementSpecificForeColor();
                specific_layout.Name = "InvisibleInputs";
                ((WEElementSpecificForeColor)specific_layout).Color = CfcGlobals.InvisibleParasColor;
                InternalObject.SpecificLayouts.Add(specific_layout);

                // "InvisibleInputs" sets only the foreground color, while
                // "InvisibleInputConnections" sets both foreground and background. One color
                // therefore gives two different appearances.
                specific_layout = new WEElementSpecificForeColor();
                specific_layout.Name = "InvisibleInputConnections";
                ((WEElementSpecificForeColor)specific_layout).Color = CfcGlobals.InvisibleParasColor;
                InternalObject.SpecificLayouts.Add(specific_layout);

                specific_layout = new WEElementSpecificBackColor();
                specific_layout.Name = "InvisibleInputConnections";
                ((WEElementSpecificBackColor)specific_layout).Color = CfcGlobals.InvisibleParasColor;
                InternalObject.SpecificLayouts.Add(specific_layout);

                default_type.Header.InternalObjects.Add(InternalObject);

                // Output
                InternalObject = new WEElementInternalData(InternalType.Polygon);
                InternalObject.Attribute = "FunctionCharts.InvisibleBlockParts";
                InternalObject.Name = "InvisibleBlockPartsOut";
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.All;
                InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                InternalObject.BackColor = Color.Transparent;
                InternalObject.ForeColor = Color.Transparent;
                InternalObject.Line = new PointF[3];
                InternalObject.Line[0] = new PointF(50f, 0f);
                InternalObject.Line[1] = new PointF(15f, 50f);
                InternalObject.Line[2] = new PointF(85f, 50f);
                InternalObject.Rect = new RectangleF(0, 0, 1, 1);
                // This is the mirror of the input marker: the same triangle and layouts, docked
                // AddBottomRight, with names using Outputs in place of Inputs.
                InternalObject.DockStyle = DockStyle.AddBottomRight;

                specific_layout = new WEElementSpecificForeColor();
                specific_layout.Name = "InvisibleOutputs";
                ((WEElementSpecificForeColor)specific_layout).Color = CfcGlobals.InvisibleParasColor;
                InternalObject.SpecificLayouts.Add(specific_layout);

                specific_layout = new WEElementSpecificForeColor();
                specific_layout.Name = "InvisibleOutputConnections";
                ((WEElementSpecificForeColor)specific_layout).Color = CfcGlobals.InvisibleParasColor;
                InternalObject.SpecificLayouts.Add(specific_layout);

                specific_layout = new WEElementSpecificBackColor();
                specific_layout.Name = "InvisibleOutputConnections";
                ((WEElementSpecificBackColor)specific_layout).Color = CfcGlobals.InvisibleParasColor;
                InternalObject.SpecificLayouts.Add(specific_layout);

                default_type.Header.InternalObjects.Add(InternalObject);

                // Connector Button
                InternalObject = new WEElementInternalData(InternalType.Button);
                InternalObject.Attribute = "FunctionCharts.AddConnector";
                InternalObject.Name = "AddConnector";
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.All;
                InternalObject.DisplayModeOnline = InternalObject.DisplayModeOffline;
                InternalObject.BackColor = Color.Black;
                InternalObject.ForeColor = Color.Transparent;
                InternalObject.DockStyle = DockStyle.AddBottomLeft;
                InternalObject.Rect = new RectangleF(0, 0, 1, 1);
                default_type.Header.InternalObjects.Add(InternalObject);

                // Block is Disabled
                InternalObject = new WEElementInternalData(InternalType.StaticText);
                InternalObject.Attribute = "FunctionCharts.BlockEnabled";
                InternalObject.Name = "BlockEnabled";
                InternalObject.DisplayModeOffline = WEElement.DisplayModes.All;
                InternalObject.DisplayModeOnline = WEElement.DisplayModes.All;
                InternalObject.BackColor = Color.Transparent;
                InternalObject.ForeColor = Color.Transparent;
                InternalObject.FontName = CfcGlobals.FontNameStdBlockAttribute;
                InternalObject.Format = new StringFormat();
                InternalObject.Format.Alignment = StringAlignment.Center;
                InternalObject.Rect = new RectangleF(0, 0, 1, 1);
                InternalObject.DockStyle = DockStyle.AddLeftTop;
                InternalObject.FontSize = 8;
                InternalObject.MinFontSize = 6;

                // Resulting colors
                // Unknown -> black font on yellow background
                specific_layout = new WEElementSpecificForeColor();
                specific_layout.Name = "Unknown";
                ((WEElementSpecificForeColor)specific_layout).Color = Color.Black;
                InternalObject.SpecificLayouts.Add(specific_layout);

                specific_layout = new WEElementSpecificBackColor();
                specific_layout.Name = "Unknown";
                ((WEElementSpecificBackColor)specific_layout).Color = Color.Yellow;
                InternalObject.SpecificLayouts.Add(specific_layout);

                // Disabled -> yellow font on red background
                specific_layout = new WEElementSpecificForeColor();
                specific_layout.Name = "Disabled";
                ((WEElementSpecificForeColor)specific_layout).Color = Color.Yellow;
                InternalObject.SpecificLayouts.Add(specific_layout);

                specific_layout = new WEElementSpecificBackColor();
                specific_layout.Name = "Disabled";
                ((WEElementSpecificBackColor)specific_layout).Color = Color.Red;
                InternalObject.SpecificLayouts.Add(specific_layout);

                // The enabled marker is the last of the ten objects that are always added,
                // whatever the options.
                default_type.Header.InternalObjects.Add(InternalObject);

                // Child Area
                default_type.ChildArea = new WEElementChildAreaData();

                // The child area begins at 4, directly below the header and its separator line.
                // Children are placed from the top.
                default_type.ChildArea.Start = 4;

                // ChildArea Colors
                default_type.ChildArea.NormalColor = CfcGlobals.BlockColor;
                // As with the header, the child area has one color whether selected or not.
                default_type.ChildArea.SelColor = CfcGlobals.BlockColor;

                default_type.ChildArea.Alignment = ChildAlign.FromTop;

                default_type.ChildArea.ChildPositions = new ChildPositions();
                ChildPosition childPosition;

                // The "Input" and "Output" slots each get a proportional size of 50, a total of
                // 100, so the two have equal shares.
                childPosition = new ChildPosition();
                childPosition.ProportionalSize = 50;
                childPosition.Name = "Input";
                default_type.ChildArea.ChildPositions.Add(childPosition);

                childPosition = new ChildPosition();
                childPosition.ProportionalSize = 50;
                childPosition.Name = "Output";
                default_type.ChildArea.ChildPositions.Add(childPosition);

                // Router
                default_type.RouterData = new WEElementRouterData[1];
                WEElementRouterData routerData = new WEElementRouterData();
                routerData.RoutingType = ElementArea.RoutingTypes.BlockArea;
                routerData.Elements = new List<string>();
                routerData.Elements.Add("Header");
                routerData.Elements.Add("ChildArea");
                default_type.RouterData[0] = routerData;

                // The new object is not cached anywhere in this method, so changes a caller makes
                // to it stay with that caller.
                return default_type;
            }
            #endregion VariantBlock1
        }
    }
    #endregion
}
