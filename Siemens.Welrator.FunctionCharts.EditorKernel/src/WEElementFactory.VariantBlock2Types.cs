/*
 * Builds and returns one fully populated WEElementData describing a resizable block element: its
 * size, selection and autoplace frames, tooltip sources, a header filled with internal display
 * objects, a child area split into two equal slots, and routing data. The four recognised option
 * strings are read once into flags at the start, and those flags alone decide the default width,
 * whether a task tooltip is added and whether the task name and run sequence boxes appear in the
 * header. Every other value is fixed or read from CfcGlobals and CommonGlobals. Each call creates
 * new objects throughout, so callers never share header items between returned descriptions.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    internal partial class WEElementFactory : IDisposable
    {
        protected partial class DefaultTypes
        {
            /// <summary>
            /// Options are looked up by exact string through the list's own Contains, so a name
            /// that is absent leaves its feature off, and a repeated name acts the same as a single
            /// one. A null list throws as soon as the first Contains call runs. The result is built
            /// in a fixed order (top level settings, tooltips, header objects, child area, router
            /// data), and that order is the order in which items land in each list.
            /// </summary>
            public static WEElementFactory.WEElementData GetVariantBlock2Types(IList<string> options)
            {
                WEElementFactory.WEElementData data = new WEElementFactory.WEElementData();
                // All four flags are computed before anything is built, because showTaskNames is
                // read again inside the run sequence branch to choose that box's horizontal
                // offset.
                bool showDataTypes = options.Contains("ShowDataTypes");
                bool showRunSequence = options.Contains("ShowRunSequence");
                bool showTasks = options.Contains("ShowTasks");
                bool showTaskNames = options.Contains("ShowTaskNames");
                data.ServiceName = "";
                // The ShowDataTypes option changes only the default width: 20 when it is set,
                // otherwise 0x10, which is 16. The height of 5 is the same in both cases and
                // matches the header height and the child area start set further down.
                if (showDataTypes)
                {
                    data.Size = new Size(20, 5);
                }
                else
                {
                    data.Size = new Size(0x10, 5);
                }
                // The minimum width of 3 equals the width of the Icon bitmap's rectangle in the
                // header, and the minimum height of 5 equals the header height.
                data.MinSize = new Size(3, 5);
                data.SetValues = new WEElementFactory.WEElementSetValues(WEElementFactory.SetValue.UseDBValue, WEElementFactory.SetValue.UseDBValue, WEElementFactory.SetValue.UseDBValue, WEElementFactory.SetValue.ChildrenSize);
                data.Selectable = true;
                data.SelectionColor = CfcGlobals.SelectionFrameColor;
                data.SelectionLineSize = 2;
                data.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                data.AutoplaceLineSize = 1;
                data.Deletable = true;
                // Only horizontal resizing is allowed. This fits the header, whose rows are fixed
                // at y positions 0 to 4 inside a height of 5.
                data.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                data.Movable = true;
                data.MultiSelectionFlag = 1L;
                data.Name = "Block";
                data.ParentPosition = "";
                data.ConnectingPoint = WEElement.ConnectingPoint.None;
                data.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;
                // Tooltip sources are appended in display order. With ShowTasks the list has 7
                // entries (Name, Type, Task, Comment, NewLine, SpecificHelp, GeneralHelp); without
                // it the Task entry is left out and 6 remain.
                data.TooltipAdapters = new List<TooltipAdapterData>();
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                if (showTasks)
                {
                    data.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));
                }
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                // This NewLine entry sits between the name, type, task and comment sources and the
                // two help sources, so they are kept apart in the stored sequence.
                data.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));
                data.Header = new WEElementFactory.WEElementHeaderData();
                // The header is 5 units tall, starting at the origin. The width value is stored
                // exactly as given and is not computed here.
                data.Header.Bounds = new Rectangle(0, 0, -1, 5);
                data.Header.NormalColor = CfcGlobals.BlockHeaderColor;
                data.Header.SelColor = CfcGlobals.BlockHeaderColor;
                // Seven is only the starting capacity; the list grows as needed. Eleven objects
                // are always added, and the two optional ones bring the total to 12 or 13.
                data.Header.InternalObjects = new List<WEElementFactory.WEElementInternalData>(7);
                // The task name box is added first so it comes before the run sequence box in the
                // list. Both use the AddTopRight dock, so their relative order in the list
                // matters.
                if (showTaskNames)
                {
                    WEElementFactory.WEElementInternalData item = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);
                    item.Attribute = "ControlFlow.Task";
                    item.Name = "TaskName";
                    item.Rect = new Rectangle(0, 0, -1, 1);
                    // Normal, Connected and ConnectedInvalid are combined with a bitwise OR, and
                    // the same set is used offline and online. The other text and edit items in
                    // the header repeat this pattern.
                    item.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    item.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    item.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;
                    item.BackColor = CfcGlobals.RunSequenceColor;
                    item.ForeColor = CommonGlobals.TextColor;
                    item.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    item.FontSize = 8;
                    item.MinFontSize = 6;
                    // Each text item gets its own new StringFormat, so setting the alignment here
                    // never changes the format of any other header object.
                    item.Format = new StringFormat();
                    item.Format.Alignment = StringAlignment.Center;
                    item.DockStyle = WEElementFactory.DockStyle.AddTopRight;
                    data.Header.InternalObjects.Add(item);
                }
                if (showRunSequence)
                {
                    // The run sequence box's x offset depends on whether the task name box exists.
                    // For example, with ShowRunSequence and ShowTaskNames both set, num is -1 and
                    // the rectangle is (-1, 0, 3, 1); with only ShowRunSequence it is (0, 0, 3,
                    // 1).
                    int num = 0;
                    if (showTaskNames)
                    {
                        num = -1;
                    }
                    WEElementFactory.WEElementInternalData data3 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.EditBox);
                    data3.Attribute = "ControlFlow.Position";
                    data3.Name = "ControlFlowPosition";
                    data3.Rect = new Rectangle(num, 0, 3, 1);
                    // Two specific layouts are registered under the same name, InsertPointer: one
                    // replaces the back color and one replaces the fore color. The entries are
                    // told apart by their type, not by their name.
                    WEElementFactory.WEElementSpecificBackColor insertBackColor = new WEElementFactory.WEElementSpecificBackColor();
                    insertBackColor.Name = "InsertPointer";
                    insertBackColor.Color = CfcGlobals.RunSequenceActColor;
                    data3.SpecificLayouts.Add(insertBackColor);
                    WEElementFactory.WEElementSpecificForeColor insertForeColor = new WEElementFactory.WEElementSpecificForeColor();
                    insertForeColor.Name = "InsertPointer";
                    insertForeColor.Color = CfcGlobals.SelectedTextColor;
                    data3.SpecificLayouts.Add(insertForeColor);
                    data3.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    data3.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    data3.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;
                    data3.BackColor = CfcGlobals.RunSequenceColor;
                    data3.ForeColor = CommonGlobals.TextColor;
                    data3.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    data3.FontSize = 8;
                    data3.MinFontSize = 6;
                    data3.Format = new StringFormat();
                    data3.Format.Alignment = StringAlignment.Center;
                    data3.DockStyle = WEElementFactory.DockStyle.AddTopRight;
                    data.Header.InternalObjects.Add(data3);
                }
                // data4 is reused for every fixed header object that follows. A new instance is
                // created before each reassignment, so objects already added to the list keep
                // their own settings.
                WEElementFactory.WEElementInternalData data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.EditBox);
                data4.Attribute = "FunctionCharts.Name";
                data4.Name = "Name";
                data4.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.BackColor = Color.Transparent;
                data4.ForeColor = CommonGlobals.TextColor;
                data4.FontName = CfcGlobals.FontNameStdBlockAttribute;
                data4.FontSize = 8;
                data4.MinFontSize = 6;
                data4.Format = new StringFormat();
                data4.Format.Alignment = StringAlignment.Near;
                // Name, Type and Comment all start at x 3, just right of the Icon bitmap, which
                // covers columns 0 to 2. Name, Type and Comment take rows 0, 1 and 2, while the
                // Icon spans rows 0 and 1.
                data4.Rect = new Rectangle(3, 0, 1, 1);
                data4.DockStyle = WEElementFactory.DockStyle.FillFromLeft;
                data.Header.InternalObjects.Add(data4);
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.EditBox);
                data4.Attribute = "FunctionCharts.CommentInstanceOrType";
                data4.Name = "Comment";
                data4.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.BackColor = Color.Transparent;
                data4.ForeColor = CommonGlobals.TextColor;
                data4.FontName = CfcGlobals.FontNameStdBlockAttribute;
                data4.FontSize = 8;
                data4.MinFontSize = 6;
                data4.Format = new StringFormat();
                data4.Format.Alignment = StringAlignment.Near;
                data4.Rect = new Rectangle(3, 2, 1, 1);
                data4.DockStyle = WEElementFactory.DockStyle.FillFromLeft;
                data.Header.InternalObjects.Add(data4);
                // The Type item is the only text item here with font size 10 and a minimum of 5.
                // It is static text rather than an edit box, and it sits in row 1 between Name and
                // Comment.
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);
                data4.Attribute = "FunctionCharts.Type";
                data4.Name = "Type";
                data4.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.BackColor = Color.Transparent;
                data4.ForeColor = CommonGlobals.TextColor;
                data4.FontName = CfcGlobals.FontNameStdBlockAttribute;
                data4.FontSize = 10;
                data4.MinFontSize = 5;
                data4.Format = new StringFormat();
                data4.Format.Alignment = StringAlignment.Near;
                data4.Rect = new Rectangle(3, 1, 1, 1);
                data4.DockStyle = WEElementFactory.DockStyle.FillFromLeft;
                data.Header.InternalObjects.Add(data4);
                // The icon bitmap is shown in every display mode. Its colors are Color.Empty
                // instead of a real color, and its dock style is None, so its rectangle (0, 0, 3,
                // 2) is stored as given.
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Bitmap);
                data4.Attribute = "Icon";
                data4.Name = "Icon";
                data4.BorderStyle = WEElementFactory.BorderStyle.Rectangle;
                data4.DisplayModeOffline = WEElement.DisplayModes.All;
                data4.DisplayModeOnline = WEElement.DisplayModes.All;
                data4.BackColor = Color.Empty;
                data4.ForeColor = Color.Empty;
                data4.Rect = new Rectangle(0, 0, 3, 2);
                data4.DockStyle = WEElementFactory.DockStyle.None;
                data.Header.InternalObjects.Add(data4);
                // Type1 and Type2 are DropDown combo boxes. In WinForms this style lets the user
                // type into the text part as well as choose from the list. They occupy rows 3 and
                // 4 starting at column 0, below the icon.
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.ComboBox);
                data4.ComboBoxStyle = ComboBoxStyle.DropDown;
                data4.Attribute = "Target.Type1";
                data4.Name = "Type1";
                data4.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.BackColor = Color.Transparent;
                data4.ForeColor = CommonGlobals.TextColor;
                data4.FontName = CfcGlobals.FontNameStdBlockAttribute;
                data4.FontSize = 8;
                data4.MinFontSize = 5;
                data4.Format = new StringFormat();
                data4.Format.Alignment = StringAlignment.Center;
                data4.Rect = new Rectangle(0, 3, 1, 1);
                data4.DockStyle = WEElementFactory.DockStyle.FillFromLeft;
                data.Header.InternalObjects.Add(data4);
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.ComboBox);
                data4.ComboBoxStyle = ComboBoxStyle.DropDown;
                data4.Attribute = "Target.Type2";
                data4.Name = "Type2";
                data4.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.DisplayModeOnline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                data4.BackColor = Color.Transparent;
                data4.ForeColor = CommonGlobals.TextColor;
                data4.FontName = CfcGlobals.FontNameStdBlockAttribute;
                data4.FontSize = 8;
                data4.MinFontSize = 5;
                data4.Format = new StringFormat();
                data4.Format.Alignment = StringAlignment.Center;
                data4.Rect = new Rectangle(0, 4, 1, 1);
                data4.DockStyle = WEElementFactory.DockStyle.FillFromLeft;
                data.Header.InternalObjects.Add(data4);
                // The separator is a two-point line at y 5, the header's bottom edge and the start
                // of the child area. Its second point reuses the x value of -1 that also appears
                // in the header bounds width.
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Line);
                data4.Name = "Separator";
                data4.DisplayModeOffline = WEElement.DisplayModes.All;
                data4.DisplayModeOnline = WEElement.DisplayModes.All;
                data4.BackColor = CfcGlobals.ParaSeparatorColor;
                data4.ForeColor = CfcGlobals.ParaSeparatorColor;
                data4.DockStyle = WEElementFactory.DockStyle.Bottom;
                data4.Line = new PointF[2];
                data4.Line[0] = new PointF(0f, 5f);
                data4.Line[1] = new PointF(-1f, 5f);
                data4.LineWidth = 1;
                data.Header.InternalObjects.Add(data4);
                // The inputs and outputs markers share one attribute and use the same triangle:
                // apex at (50, 0), base from (15, 50) to (85, 50), symmetric about x 50. They
                // differ only in dock side (bottom left or bottom right) and in which named
                // layouts they carry.
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Polygon);
                data4.Attribute = "FunctionCharts.InvisibleBlockParts";
                data4.Name = "InvisibleBlockPartsIn";
                data4.DisplayModeOffline = WEElement.DisplayModes.All;
                data4.DisplayModeOnline = WEElement.DisplayModes.All;
                // With both colors transparent, the triangle is drawn invisibly by default. It
                // only gets a color when one of the specific layouts named below applies, and
                // those layouts swap in InvisibleParasColor.
                data4.BackColor = Color.Transparent;
                data4.ForeColor = Color.Transparent;
                data4.Line = new PointF[3];
                data4.Line[0] = new PointF(50f, 0f);
                data4.Line[1] = new PointF(15f, 50f);
                data4.Line[2] = new PointF(85f, 50f);
                data4.Rect = new RectangleF(0f, 0f, 1f, 1f);
                data4.DockStyle = WEElementFactory.DockStyle.AddBottomLeft;
                // InvisibleInputs changes only the outline color. InvisibleInputConnections
                // changes both the fore and back colors, so the two cases can be told apart
                // visually.
                WEElementFactory.WEElementSpecificForeColor layout = new WEElementFactory.WEElementSpecificForeColor();
                layout.Name = "InvisibleInputs";
                layout.Color = CfcGlobals.InvisibleParasColor;
                data4.SpecificLayouts.Add(layout);
                // Reassigning layout and backColor after each Add is safe, because each one is
                // given a new instance first, and the entry already in SpecificLayouts stays as it
                // was.
                layout = new WEElementFactory.WEElementSpecificForeColor();
                layout.Name = "InvisibleInputConnections";
                layout.Color = CfcGlobals.InvisibleParasColor;
                data4.SpecificLayouts.Add(layout);
                WEElementFactory.WEElementSpecificBackColor backColor = new WEElementFactory.WEElementSpecificBackColor();
                backColor.Name = "InvisibleInputConnections";
                backColor.Color = CfcGlobals.InvisibleParasColor;
                data4.SpecificLayouts.Add(backColor);
                data.Header.InternalObjects.Add(data4);
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Polygon);
                data4.Attribute = "FunctionCharts.InvisibleBlockParts";
                data4.Name = "InvisibleBlockPartsOut";
                data4.DisplayModeOffline = WEElement.DisplayModes.All;
                data4.DisplayModeOnline = WEElement.DisplayModes.All;
                data4.BackColor = Color.Transparent;
                data4.ForeColor = Color.Transparent;
                data4.Line = new PointF[3];
                data4.Line[0] = new PointF(50f, 0f);
                data4.Line[1] = new PointF(15f, 50f);
                data4.Line[2] = new PointF(85f, 50f);
                data4.Rect = new RectangleF(0f, 0f, 1f, 1f);
                data4.DockStyle = WEElementFactory.DockStyle.AddBottomRight;
                layout = new WEElementFactory.WEElementSpecificForeColor();
                layout.Name = "InvisibleOutputs";
                layout.Color = CfcGlobals.InvisibleParasColor;
                data4.SpecificLayouts.Add(layout);
                layout = new WEElementFactory.WEElementSpecificForeColor();
                layout.Name = "InvisibleOutputConnections";
                layout.Color = CfcGlobals.InvisibleParasColor;
                data4.SpecificLayouts.Add(layout);
                backColor = new WEElementFactory.WEElementSpecificBackColor();
                backColor.Name = "InvisibleOutputConnections";
                backColor.Color = CfcGlobals.InvisibleParasColor;
                data4.SpecificLayouts.Add(backColor);
                data.Header.InternalObjects.Add(data4);
                // The AddConnector button has a black back color and a transparent fore color. It
                // shares the AddBottomLeft dock with the inputs marker, which was added to the
                // list just before it.
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.Button);
                data4.Attribute = "FunctionCharts.AddConnector";
                data4.Name = "AddConnector";
                data4.DisplayModeOffline = WEElement.DisplayModes.All;
                data4.DisplayModeOnline = WEElement.DisplayModes.All;
                data4.BackColor = Color.Black;
                data4.ForeColor = Color.Transparent;
                data4.DockStyle = WEElementFactory.DockStyle.AddBottomLeft;
                data4.Rect = new RectangleF(0f, 0f, 1f, 1f);
                data.Header.InternalObjects.Add(data4);
                // BlockEnabled is transparent in its default state. Under the Unknown layout it
                // shows black text on yellow; under Disabled it shows yellow text on red.
                data4 = new WEElementFactory.WEElementInternalData(WEElementFactory.InternalType.StaticText);
                data4.Attribute = "FunctionCharts.BlockEnabled";
                data4.Name = "BlockEnabled";
                data4.DisplayModeOffline = WEElement.DisplayModes.All;
                data4.DisplayModeOnline = WEElement.DisplayModes.All;
                data4.BackColor = Color.Transparent;
                data4.ForeColor = Color.Transparent;
                data4.FontName = CfcGlobals.FontNameStdBlockAttribute;
                data4.Format = new StringFormat();
                data4.Format.Alignment = StringAlignment.Center;
                data4.Rect = new RectangleF(0f, 0f, 1f, 1f);
                data4.DockStyle = WEElementFactory.DockStyle.AddLeftTop;
                data4.FontSize = 8;
                data4.MinFontSize = 6;
                layout = new WEElementFactory.WEElementSpecificForeColor();
                layout.Name = "Unknown";
                layout.Color = Color.Black;
                data4.SpecificLayouts.Add(layout);
                backColor = new WEElementFactory.WEElementSpecificBackColor();
                backColor.Name = "Unknown";
                backColor.Color = Color.Yellow;
                data4.SpecificLayouts.Add(backColor);
                layout = new WEElementFactory.WEElementSpecificForeColor();
                layout.Name = "Disabled";
                layout.Color = Color.Yellow;
                data4.SpecificLayouts.Add(layout);
                backColor = new WEElementFactory.WEElementSpecificBackColor();
                backColor.Name = "Disabled";
                backColor.Color = Color.Red;
                data4.SpecificLayouts.Add(backColor);
                data.Header.InternalObjects.Add(data4);
                // The child area starts at 5, right below the 5-unit header, so child rows never
                // overlap the header objects.
                data.ChildArea = new WEElementFactory.WEElementChildAreaData();
                data.ChildArea.Start = 5;
                data.ChildArea.NormalColor = CfcGlobals.BlockColor;
                data.ChildArea.SelColor = CfcGlobals.BlockColor;
                data.ChildArea.Alignment = WEElementFactory.ChildAlign.FromTop;
                data.ChildArea.ChildPositions = new WEElementFactory.ChildPositions();
                // Two child slots with a proportional size of 50 each split the child area evenly
                // between Input and Output. For a width of 20 that comes to 10 units each,
                // assuming the area is divided by these weights.
                WEElementFactory.ChildPosition position = new WEElementFactory.ChildPosition();
                position.ProportionalSize = 50;
                position.Name = "Input";
                data.ChildArea.ChildPositions.Add(position);
                position = new WEElementFactory.ChildPosition();
                position.ProportionalSize = 50;
                position.Name = "Output";
                data.ChildArea.ChildPositions.Add(position);
                // One router entry is allocated, and the array is filled by index. It lists the
                // two parts of this element, Header and ChildArea, under the BlockArea routing
                // type.
                data.RouterData = new WEElementFactory.WEElementRouterData[1];
                WEElementFactory.WEElementRouterData data5 = new WEElementFactory.WEElementRouterData();
                data5.RoutingType = ElementArea.RoutingTypes.BlockArea;
                data5.Elements = new List<string>();
                data5.Elements.Add("Header");
                data5.Elements.Add("ChildArea");
                data.RouterData[0] = data5;
                return data;
            }
        }
    }
}
