/*
 * Builds the default layout description for a function chart block as one WEElementData object.
 * GetBlock reads four option strings, sets the block's size, editing flags and tooltip list, and
 * then fills the header with internal objects. These are the optional task name and run sequence
 * fields, the name, comment and type texts, the icon, a separator line, two triangle markers, an
 * add-connector button and an enabled indicator. It then sets up a child area split into Input and
 * Output positions and a single router entry covering header and child area. Nothing is cached
 * between calls; the only values read from outside are the CfcGlobals and CommonGlobals colours
 * and font name.
 */
namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

    internal partial class WEElementFactory : IDisposable
    {
        protected partial class DefaultTypes
        {
            /// <summary>
            /// Returns a newly built description on every call, so callers may change the result
            /// without affecting later blocks. The options list must not be null, because Contains
            /// is called on it straight away. Four option strings are recognised, and any other
            /// entries are ignored. Each optional header object is added only when its flag is set,
            /// so the header holds nine internal objects with no options and eleven with both
            /// ShowTaskNames and ShowRunSequence.
            /// </summary>
            public static WEElementData GetBlock(System.Collections.Generic.IList<string> options)
            {
                WEElementData elementData = new WEElementData();
                // Each flag is true only when the list reports that it contains that string.
                // Matching follows the list's own Contains, so spelling must agree with these
                // literals.
                bool showDataTypes = options.Contains("ShowDataTypes");
                bool showRunSequence = options.Contains("ShowRunSequence");
                bool showTask = options.Contains("ShowTasks");
                // ShowTasks and ShowTaskNames are independent. The first adds the task tooltip
                // entry, and the second adds the task name text to the header. Either can be set
                // without the other.
                bool showTaskName = options.Contains("ShowTaskNames");

                elementData.ServiceName = "";

                // Size
                if (showDataTypes)
                {
                    // Showing data types widens the default block from 16 to 20. The height stays
                    // 3 in both cases, which matches the header bounds height below.
                    elementData.Size = new Size(20, 3);
                }
                else
                {
                    elementData.Size = new Size(16, 3);
                }

                // Because resizing is limited to the horizontal direction further down, in
                // practice only the minimum width of 3 can be reached through resizing.
                elementData.MinSize = new Size(3, 3);

                // SetValues
                elementData.SetValues = new WEElementSetValues(
                    WEElementFactory.SetValue.UseDBValue,
                    WEElementFactory.SetValue.UseDBValue,
                    WEElementFactory.SetValue.UseDBValue,
                    WEElementFactory.SetValue.ChildrenSize);

                // Selectable
                elementData.Selectable = true;

                // SelectionColor
                elementData.SelectionColor = CfcGlobals.SelectionFrameColor;

                // SelectionLine
                elementData.SelectionLineSize = 2;

                // AutoplaceColor
                elementData.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;

                // AutoplaceLine
                elementData.AutoplaceLineSize = 1;

                // Deletable
                elementData.Deletable = true;

                // Resizeable
                elementData.Resizeable = BaseControl.ResizeableFlags.Horizontal;

                // Movable
                elementData.Movable = true;

                // MultiSelection
                elementData.MultiSelectionFlag = 1;

                // Name
                elementData.Name = "Block";

                // ParentPosition
                elementData.ParentPosition = string.Empty;

                // ConnectingPoint
                elementData.ConnectingPoint = WEElement.ConnectingPoint.None;

                // SpecialBehaviour
                elementData.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;

                // TooltipAdapters
                elementData.TooltipAdapters = new List<TooltipAdapterData>();

                // Tooltip entries are kept in list order. With ShowTasks set the order is Name,
                // Type, Task, comment, NewLine, specific help, general help; without it the Task
                // entry is simply missing and the others keep their relative order.
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));

                // This only affects the tooltip; the header text for the task is controlled
                // separately by showTaskName.
                if (showTask)
                {
                    elementData.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));
                }

                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                // The NewLine entry sits between the comment entry and the two help entries,
                // dividing the identifying entries from the help entries.
                elementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
                elementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));

                // Basic block header
                elementData.Header = new WEElementFactory.WEElementHeaderData();

                // Header Bounds
                elementData.Header.Bounds = new Rectangle(0, 0, -1, 3);

                // Header NormalColor
                elementData.Header.NormalColor = CfcGlobals.BlockHeaderColor;

                // Header SelColor
                elementData.Header.SelColor = CfcGlobals.BlockHeaderColor;

                // The capacity of 7 is only the list's starting size. List<T> grows on Add, so the
                // nine to eleven objects added below all fit.
                elementData.Header.InternalObjects = new List<WEElementInternalData>(7);

                // Task name (optional)
                if (showTaskName)
                {
                    // The task name is built as StaticText, whereas the run sequence entry below
                    // is an EditBox. Both read the attribute "ControlFlow.Task" family of values
                    // through their Attribute strings.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.StaticText);

                    // Attribute
                    internalData.Attribute = "ControlFlow.Task";

                    // Name
                    internalData.Name = "TaskName";

                    // Rectangle
                    internalData.Rect = new Rectangle(0, 0, -1, 1);

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    // Copying the offline flags means the task name appears in the same display
                    // modes whether online or offline. Changing the offline line alone therefore
                    // changes both.
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BorderStyle
                    internalData.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;

                    // BackColor
                    internalData.BackColor = CfcGlobals.RunSequenceColor;

                    // ForeColor
                    internalData.ForeColor = CommonGlobals.TextColor;

                    // Font
                    internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    // The 8 and 6 pair is shared by the task name, run sequence, name, comment and
                    // enabled texts. Only the Type text uses a different pair.
                    internalData.FontSize = 8;
                    internalData.MinFontSize = 6;

                    // StringFormat
                    internalData.Format = new StringFormat();
                    // Centred text fits a small boxed field such as this one. The three texts at
                    // column 3 use Near alignment instead.
                    internalData.Format.Alignment = StringAlignment.Center;

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.AddTopRight;

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // Run Sequence (optional)
                if (showRunSequence)
                {
                    // Inside this block showRunSequence is always true, so the x of the rectangle
                    // depends only on showTaskName. With both options set, x is -1. With only
                    // ShowRunSequence set, x is 0. Both this entry and the task name dock
                    // AddTopRight, and the task name is added first when present.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.EditBox);

                    // Attribute
                    internalData.Attribute = "ControlFlow.Position";

                    // Name
                    internalData.Name = "ControlFlowPosition";

                    // Rectangle
                    internalData.Rect = new Rectangle(showRunSequence && showTaskName ? -1 : 0, 0, 3, 1);

                    // Two layouts share the name "InsertPointer": one replaces the back colour
                    // with RunSequenceActColor and the other replaces the fore colour with
                    // SelectedTextColor. Both colours are therefore tied to the same name.
                    WEElementSpecificColor specificLayout;
                    specificLayout = new WEElementSpecificBackColor();
                    specificLayout.Name = "InsertPointer";
                    specificLayout.Color = CfcGlobals.RunSequenceActColor;
                    internalData.SpecificLayouts.Add(specificLayout);

                    specificLayout = new WEElementSpecificForeColor();
                    specificLayout.Name = "InsertPointer";
                    specificLayout.Color = CfcGlobals.SelectedTextColor;
                    internalData.SpecificLayouts.Add(specificLayout);

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    // The same display modes as the task name apply online and offline.
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BorderStyle
                    internalData.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;

                    // BackColor
                    internalData.BackColor = CfcGlobals.RunSequenceColor;

                    // ForeColor
                    internalData.ForeColor = CommonGlobals.TextColor;

                    // Font
                    internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    internalData.FontSize = 8;
                    internalData.MinFontSize = 6;

                    // StringFormat
                    internalData.Format = new StringFormat();
                    // The run sequence number is centred in its field, just like the task name.
                    internalData.Format.Alignment = StringAlignment.Center;

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.AddTopRight;

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // Name
                {
                    // The name is an editable box at column 3, row 0. Its rectangle width of 1 is
                    // a starting value, with FillFromLeft docking applied to it.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.EditBox);

                    // Attribute
                    internalData.Attribute = "FunctionCharts.Name";

                    // Name
                    internalData.Name = "Name";

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BackColor
                    internalData.BackColor = Color.Transparent;

                    // ForeColor
                    internalData.ForeColor = CommonGlobals.TextColor;

                    // Font
                    internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    internalData.FontSize = 8;
                    internalData.MinFontSize = 6;

                    // StringFormat
                    internalData.Format = new StringFormat();
                    // Near alignment keeps the name, comment and type texts starting at the same
                    // left edge next to the icon.
                    internalData.Format.Alignment = StringAlignment.Near;

                    // Rectangle
                    internalData.Rect = new Rectangle(3, 0, 1, 1);

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.FillFromLeft;

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // Comment
                {
                    // The comment uses row 2 at column 3, below the type text in row 1. It is
                    // added to the list before the type, so list order does not follow row order.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.EditBox);

                    // Attribute
                    internalData.Attribute = "FunctionCharts.CommentInstanceOrType";

                    // Name
                    internalData.Name = "Comment";

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BackColor
                    internalData.BackColor = Color.Transparent;

                    // ForeColor
                    internalData.ForeColor = CommonGlobals.TextColor;

                    // Font
                    internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    internalData.FontSize = 8;
                    internalData.MinFontSize = 6;

                    // StringFormat
                    internalData.Format = new StringFormat();
                    internalData.Format.Alignment = StringAlignment.Near;

                    // Rectangle
                    internalData.Rect = new Rectangle(3, 2, 1, 1);

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.FillFromLeft;

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // Type
                {
                    // The type text is the only header text with font size 10 and minimum 5. It is
                    // also static, so unlike the name and comment it is not an edit box.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.StaticText);

                    // Attribute
                    internalData.Attribute = "FunctionCharts.Type";

                    // Name
                    internalData.Name = "Type";

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BackColor
                    internalData.BackColor = Color.Transparent;

                    // ForeColor
                    internalData.ForeColor = CommonGlobals.TextColor;

                    // Font
                    internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    // A larger starting size and a lower minimum than the other texts, 10 and 5
                    // against 8 and 6, leave this text more room to shrink.
                    internalData.FontSize = 10;
                    internalData.MinFontSize = 5;

                    // StringFormat
                    internalData.Format = new StringFormat();
                    internalData.Format.Alignment = StringAlignment.Near;

                    // Rectangle
                    internalData.Rect = new Rectangle(3, 1, 1, 1);

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.FillFromLeft;

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // Symbol
                {
                    // The icon takes the rectangle (0,0,3,2), covering columns 0 to 2 of rows 0
                    // and 1. This is why the name, comment and type texts start at x = 3. With
                    // DockStyle None its placement comes only from this rectangle.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.Bitmap);

                    // Attribute
                    internalData.Attribute = "Icon";

                    // Name
                    internalData.Name = "Icon";

                    // BorderStyle
                    internalData.BorderStyle = WEElementFactory.BorderStyle.Rectangle;

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                    // Unlike the texts, the icon uses DisplayModes.All, and the online setting
                    // copies it.
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BackColor
                    internalData.BackColor = Color.Empty;

                    // ForeColor
                    internalData.ForeColor = Color.Empty;

                    // Rectangle
                    internalData.Rect = new Rectangle(0, 0, 3, 2);

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.None;

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // Separator Line
                {
                    // The separator is a Line object with no Attribute set, so it reads no block
                    // value. It is drawn with ParaSeparatorColor on both colour slots.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.Line);

                    // Name
                    internalData.Name = "Separator";

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BackColor
                    internalData.BackColor = CfcGlobals.ParaSeparatorColor;

                    // ForeColor
                    internalData.ForeColor = CfcGlobals.ParaSeparatorColor;

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.Bottom;

                    // Line
                    internalData.Line = new PointF[2];
                    // The line's y of 3 equals the header bounds height and ChildArea.Start, so it
                    // runs along the border between header and child area.
                    internalData.Line[0] = new PointF(0, 3);
                    // The end x of -1 is the same value used for the header bounds width and the
                    // task name width.
                    internalData.Line[1] = new PointF(-1, 3);

                    // A width of 1 keeps the separator the same thickness as the autoplace frame
                    // line set earlier.
                    internalData.LineWidth = 1;

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // Invisible block parts polygon on the input side
                {
                    // This marker and the output one below share the attribute
                    // "FunctionCharts.InvisibleBlockParts". They differ only in name, docking side
                    // and the names of their specific layouts.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.Polygon);

                    // Attribute
                    internalData.Attribute = "FunctionCharts.InvisibleBlockParts";

                    // Name
                    internalData.Name = "InvisibleBlockPartsIn";

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                    // The marker is present in all display modes. Its colours start as Transparent
                    // and change only through the specific layouts below.
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BackColor
                    internalData.BackColor = Color.Transparent;

                    // ForeColor
                    internalData.ForeColor = Color.Transparent;

                    // Line
                    internalData.Line = new PointF[3];
                    // The three points (50,0), (15,50) and (85,50) form a triangle with its apex
                    // at top centre. The output marker uses exactly the same points, placed in a 1
                    // by 1 rectangle.
                    internalData.Line[0] = new PointF(50, 0);
                    internalData.Line[1] = new PointF(15, 50);
                    internalData.Line[2] = new PointF(85, 50);

                    // Rectangle
                    internalData.Rect = new RectangleF(0, 0, 1, 1);

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.AddBottomLeft;

                    // SpecificColor
                    WEElementSpecificColor specificLayout;
                    // Three named layouts switch the transparent marker to InvisibleParasColor.
                    // "InvisibleInputs" changes only the fore colour. "InvisibleInputConnections"
                    // changes both fore and back colours, giving a filled triangle rather than an
                    // outline under that name.
                    specificLayout = new WEElementSpecificForeColor();
                    specificLayout.Name = "InvisibleInputs";
                    specificLayout.Color = CfcGlobals.InvisibleParasColor;
                    internalData.SpecificLayouts.Add(specificLayout);

                    specificLayout = new WEElementSpecificForeColor();
                    specificLayout.Name = "InvisibleInputConnections";
                    specificLayout.Color = CfcGlobals.InvisibleParasColor;
                    internalData.SpecificLayouts.Add(specificLayout);

                    specificLayout = new WEElementSpecificBackColor();
                    specificLayout.Name = "InvisibleInputConnections";
                    specificLayout.Color = CfcGlobals.InvisibleParasColor;
                    internalData.SpecificLayouts.Add(specificLayout);

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // Invisible block parts polygon on the output side
                {
                    // This mirrors the input-side marker, docked AddBottomRight instead of
                    // AddBottomLeft, with layout names for outputs.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.Polygon);

                    // Attribute
                    internalData.Attribute = "FunctionCharts.InvisibleBlockParts";

                    // Name
                    internalData.Name = "InvisibleBlockPartsOut";

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                    // As on the input side, the marker keeps all display modes, and its
                    // transparent colours become visible only through a matching layout name.
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BackColor
                    internalData.BackColor = Color.Transparent;

                    // ForeColor
                    internalData.ForeColor = Color.Transparent;

                    // Line
                    internalData.Line = new PointF[3];
                    // The points are identical to the input marker, so any change to the triangle
                    // shape has to be made in both places.
                    internalData.Line[0] = new PointF(50, 0);
                    internalData.Line[1] = new PointF(15, 50);
                    internalData.Line[2] = new PointF(85, 50);

                    // Rectangle
                    internalData.Rect = new RectangleF(0, 0, 1, 1);

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.AddBottomRight;

                    // SpecificColor
                    WEElementSpecificColor specificLayout;
                    // "InvisibleOutputs" sets only the fore colour, while
                    // "InvisibleOutputConnections" sets fore and back colours to the same value.
                    specificLayout = new WEElementSpecificForeColor();
                    specificLayout.Name = "InvisibleOutputs";
                    specificLayout.Color = CfcGlobals.InvisibleParasColor;
                    internalData.SpecificLayouts.Add(specificLayout);

                    specificLayout = new WEElementSpecificForeColor();
                    specificLayout.Name = "InvisibleOutputConnections";
                    specificLayout.Color = CfcGlobals.InvisibleParasColor;
                    internalData.SpecificLayouts.Add(specificLayout);

                    specificLayout = new WEElementSpecificBackColor();
                    specificLayout.Name = "InvisibleOutputConnections";
                    specificLayout.Color = CfcGlobals.InvisibleParasColor;
                    internalData.SpecificLayouts.Add(specificLayout);

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // ButtonAddConnector
                {
                    // The add-connector button docks AddBottomLeft, the same as the input-side
                    // triangle. It is added after that triangle in the header list.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.Button);

                    // Attribute
                    internalData.Attribute = "FunctionCharts.AddConnector";

                    // Name
                    internalData.Name = "AddConnector";

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                    // The button is present in every display mode, online and offline alike.
                    internalData.DisplayModeOnline = internalData.DisplayModeOffline;

                    // BackColor
                    internalData.BackColor = Color.Black;

                    // ForeColor
                    internalData.ForeColor = Color.Transparent;

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.AddBottomLeft;

                    // Rectangle
                    internalData.Rect = new RectangleF(0, 0, 1, 1);

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // Block enabled indicator text
                {
                    // The enabled indicator is fully transparent by default. It only shows through
                    // its "Unknown" and "Disabled" layouts.
                    WEElementInternalData internalData = new WEElementInternalData(WEElementFactory.InternalType.StaticText);

                    // Attribute
                    internalData.Attribute = "FunctionCharts.BlockEnabled";

                    // Name
                    internalData.Name = "BlockEnabled";

                    // DisplayMode
                    internalData.DisplayModeOffline = WEElement.DisplayModes.All;
                    // Assigned directly instead of copying the offline value, but it is the same
                    // DisplayModes.All, so both states match.
                    internalData.DisplayModeOnline = WEElement.DisplayModes.All;

                    // BackColor
                    internalData.BackColor = Color.Transparent;

                    // ForeColor
                    internalData.ForeColor = Color.Transparent;

                    // Font
                    internalData.FontName = CfcGlobals.FontNameStdBlockAttribute;

                    // StringFormat
                    internalData.Format = new StringFormat();
                    internalData.Format.Alignment = StringAlignment.Center;

                    // Rectangle
                    internalData.Rect = new RectangleF(0, 0, 1, 1);

                    // DockStyle
                    internalData.DockStyle = WEElementFactory.DockStyle.AddLeftTop;
                    // Font size and minimum are set after DockStyle here. They use the same 8 and
                    // 6 pair as the other small header texts.
                    internalData.FontSize = 8;
                    internalData.MinFontSize = 6;

                    // SpecificLayout
                    WEElementSpecificColor specificLayout;
                    // Under the name "Unknown" the indicator shows black text on yellow.
                    specificLayout = new WEElementSpecificForeColor();
                    specificLayout.Name = "Unknown";
                    specificLayout.Color = Color.Black;
                    internalData.SpecificLayouts.Add(specificLayout);

                    specificLayout = new WEElementSpecificBackColor();
                    specificLayout.Name = "Unknown";
                    specificLayout.Color = Color.Yellow;
                    internalData.SpecificLayouts.Add(specificLayout);

                    // Under the name "Disabled" the indicator shows yellow text on red. Both
                    // colours are set, because the defaults are transparent.
                    specificLayout = new WEElementSpecificForeColor();
                    specificLayout.Name = "Disabled";
                    specificLayout.Color = Color.Yellow;
                    internalData.SpecificLayouts.Add(specificLayout);

                    specificLayout = new WEElementSpecificBackColor();
                    specificLayout.Name = "Disabled";
                    specificLayout.Color = Color.Red;
                    internalData.SpecificLayouts.Add(specificLayout);

                    // Add to header structure
                    elementData.Header.InternalObjects.Add(internalData);
                }

                // ChildArea
                elementData.ChildArea = new WEElementChildAreaData();

                // Start
                elementData.ChildArea.Start = 3;

                // NormalColor
                elementData.ChildArea.NormalColor = CfcGlobals.BlockColor;

                // SelColor
                elementData.ChildArea.SelColor = CfcGlobals.BlockColor;

                // Alignment
                elementData.ChildArea.Alignment = WEElementFactory.ChildAlign.FromTop;

                // ChildPositions
                elementData.ChildArea.ChildPositions = new WEElementFactory.ChildPositions();

                // The child area gets two positions, Input and Output, each with ProportionalSize
                // 50. Together they total 100, with neither side given a larger share.
                WEElementFactory.ChildPosition child;

                // ChildPosition Input
                child = new WEElementFactory.ChildPosition();
                // Both positions carry the same value. Changing one number alone makes the two
                // sides unequal.
                child.ProportionalSize = 50;
                // The names "Input" and "Output" are the keys for the two positions, listed Input
                // first.
                child.Name = "Input";
                elementData.ChildArea.ChildPositions.Add(child);

                // ChildPosition Output
                child = new WEElementFactory.ChildPosition();
                child.ProportionalSize = 50;
                child.Name = "Output";
                elementData.ChildArea.ChildPositions.Add(child);

                 // RouterData
                elementData.RouterData = new WEElementRouterData[1];
                // The router array is sized to exactly one entry, which is filled before return.
                WEElementRouterData routerData1;

                routerData1 = new WEElementRouterData();

                // Block area
                routerData1.RoutingType = ElementArea.RoutingTypes.BlockArea;
                // The entry lists the two parts "Header" and "ChildArea" as strings, and its
                // routing type is BlockArea.
                routerData1.Elements = new List<string>();
                routerData1.Elements.Add("Header");
                routerData1.Elements.Add("ChildArea");

                elementData.RouterData[0] = routerData1;

                // The returned object holds new lists and StringFormat instances created in this
                // call. Colours are copied in, since Color is a value type.
                return elementData;
            }
        }
    }
}
