/*
 * Builds a fresh default layout description for a variant block. Its header carries an icon, name,
 * type, comment, two type combo boxes and an operation combo box, and its body holds input and
 * output child areas. The caller passes a list of option strings, and four of them switch optional
 * parts on: a wider size, run-sequence and task-name boxes, and a task tooltip. The method fills
 * one WEElementData from top to bottom: element flags, tooltip adapters, header objects, the child
 * area and finally the routing data. Every call builds a new object graph, and no static state is
 * written.
 */
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Containts all functions to create or read a block from database
    /// or to save it to database.
    /// </summary>
    internal partial class WEElementFactory : IDisposable
    {

        /// <summary>
        /// Only a container for the static default element maps
        /// </summary>
        protected partial class DefaultTypes
        {
            /// <summary>
            /// Creates a variant block map
            /// with Type Column
            /// Type, Type1, Type2 and operation combobox and ControlFlow.Position
            /// </summary>
            /// <param name="options">Additional options for block layout (e.g. task parameters)</param>
            public static WEElementData GetVariantBlock2TypesWithOperation(IList<string> options)
            {
                // Every setting below is written onto this one new instance, which is returned at
                // the end, so a change made to one result does not reach the result of another
                // call.
                WEElementData weElementData = new WEElementData();

                // Each flag is a membership test on the options list. A null list throws here
                // before anything is built, an empty list gives the plain layout with all four
                // features off, and repeated entries change nothing. This method ignores any other
                // strings in the list.
                bool hasDataTypes = options.Contains("ShowDataTypes");
                bool hasRunSequence = options.Contains("ShowRunSequence");
                bool hasTasks = options.Contains("ShowTasks");
                bool hasTaskNames = options.Contains("ShowTaskNames");

                weElementData.ServiceName = "";
                // Only the width depends on the data-type option: 20 units with "ShowDataTypes",
                // 16 without. The height is 6 in both cases.
                if (hasDataTypes)
                {
                    weElementData.Size = new Size(20, 6);
                }
                else
                {
                    weElementData.Size = new Size(16, 6);
                }
                // The minimum width of 3 equals the width of the icon placed at x 0 to 2. The
                // minimum height of 6 matches the six header rows used below.
                weElementData.MinSize = new Size(3, 6);
                // Three parts are taken from stored database values, and the fourth comes from the
                // children's size rather than from the database.
                weElementData.SetValues = new WEElementSetValues(SetValue.UseDBValue, SetValue.UseDBValue, SetValue.UseDBValue, SetValue.ChildrenSize);
                weElementData.Selectable = true;
                // The selection frame is drawn 2 wide and the autoplace frame 1 wide, each in its
                // own global color.
                weElementData.SelectionColor = CfcGlobals.SelectionFrameColor;
                weElementData.SelectionLineSize = 2;
                weElementData.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                weElementData.AutoplaceLineSize = 1;
                weElementData.Deletable = true;
                // Only horizontal resizing is allowed; the height comes from the size settings
                // above.
                weElementData.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                weElementData.Movable = true;
                weElementData.MultiSelectionFlag = WEElement.MSFlagBlock;
                weElementData.Name = "Block";
                weElementData.ParentPosition = "";
                weElementData.ConnectingPoint = WEElement.ConnectingPoint.None;
                weElementData.SpecialBehaviour = SpecialBehaviour.None;
                // Adapters are kept in insertion order: name, type, the optional task, comment, a
                // "NewLine" entry, then specific and general help. With "ShowTasks" there are
                // seven entries, without it six.
                weElementData.TooltipAdapters = new List<TooltipAdapterData>();
                weElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                weElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                // The task tooltip sits between type and comment only when "ShowTasks" is present.
                // It does not depend on "ShowTaskNames", which controls the visible header box.
                if (hasTasks)
                {
                    weElementData.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));
                }
                weElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                weElementData.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                weElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
                weElementData.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));

                //Block Header
                weElementData.Header = new WEElementHeaderData();
                // The header is six units high, covering rows 0 to 5. It ends where the child area
                // starts (Start = 6) and where the separator line is drawn at y 6. The width of -1
                // is the same value the separator uses for its end point.
                weElementData.Header.Bounds = new Rectangle(0, 0, -1, 6);
                weElementData.Header.NormalColor = CfcGlobals.BlockHeaderColor;
                weElementData.Header.SelColor = CfcGlobals.BlockHeaderColor;
                // The 7 is only an initial capacity, and the list grows as needed. Twelve objects
                // are always added, plus up to two optional ones, giving twelve to fourteen
                // entries.
                weElementData.Header.InternalObjects = new List<WEElementInternalData>(7);

                //Header: Task name
                //only if task names are activated
                WEElementInternalData IntData;
                // These locals are reused for every header object. Each is assigned a new instance
                // only after the previous one has been added to a list, so no two header entries
                // share an object.
                WEElementSpecificForeColor SpecForeColor;
                WEElementSpecificBackColor SpecBackColor;
                // The task-name box is read-only static text bound to the task attribute, one row
                // high. It is added before the run-sequence box, and both use AddTopRight docking,
                // so their relative placement depends on this add order together with the
                // run-sequence offset.
                if (hasTaskNames)
                {
                    IntData = new WEElementInternalData(InternalType.StaticText);
                    IntData.Attribute = "ControlFlow.Task";
                    IntData.Name = "TaskName";
                    IntData.Rect = new Rectangle(0, 0, -1, 1);
                    IntData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                    IntData.BorderStyle = BorderStyle.RoundRectangle;
                    IntData.BackColor = CfcGlobals.RunSequenceColor;
                    IntData.ForeColor = CommonGlobals.TextColor;
                    IntData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    IntData.FontSize = 8;
                    IntData.MinFontSize = 6;
                    IntData.Format = new StringFormat();
                    IntData.Format.Alignment = StringAlignment.Center;
                    IntData.DockStyle = DockStyle.AddTopRight;
                    weElementData.Header.InternalObjects.Add(IntData);
                }

                //Header: Run sequence group
                //only if enabled
                if (hasRunSequence)
                {
                    //If task names exist, then shuffle the run sequence display so it is to the left of the task name
                    int taskOffset = hasRunSequence && hasTaskNames ? -1 : 0;

                    // taskOffset, computed just above, is -1 when task names are also shown and 0
                    // otherwise. It is the X of this 3-wide, 1-high editable position box, so with
                    // run sequence alone the box starts at x 0.
                    IntData = new WEElementInternalData(InternalType.EditBox);
                    IntData.Attribute = "ControlFlow.Position";
                    IntData.Name = "ControlFlowPosition";
                    IntData.Rect = new Rectangle(taskOffset, 0, 3, 1);

                    // Both overrides share the name "InsertPointer", one for the background and
                    // one for the text. When that named layout applies, they replace the normal
                    // run-sequence colors with RunSequenceActColor and SelectedTextColor.
                    SpecBackColor = new WEElementSpecificBackColor();
                    SpecBackColor.Name = "InsertPointer";
                    SpecBackColor.Color = CfcGlobals.RunSequenceActColor;
                    IntData.SpecificLayouts.Add(SpecBackColor);

                    SpecForeColor = new WEElementSpecificForeColor();
                    SpecForeColor.Name = "InsertPointer";
                    SpecForeColor.Color = CfcGlobals.SelectedTextColor;
                    IntData.SpecificLayouts.Add(SpecForeColor);


                    // This box is shown in normal, connected and connected-invalid modes only,
                    // offline and online alike. The icon, separator, connector areas and
                    // BlockEnabled use All instead.
                    IntData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                    IntData.BorderStyle = BorderStyle.RoundRectangle;
                    IntData.BackColor = CfcGlobals.RunSequenceColor;
                    IntData.ForeColor = CommonGlobals.TextColor;
                    IntData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    IntData.FontSize = 8;
                    IntData.MinFontSize = 6;
                    IntData.Format = new StringFormat();
                    IntData.Format.Alignment = StringAlignment.Center;
                    IntData.DockStyle = DockStyle.AddTopRight;
                    weElementData.Header.InternalObjects.Add(IntData);
                }

                //Header: Name
                IntData = new WEElementInternalData(InternalType.EditBox);
                // Name is an editable box bound to the instance name. It is left-aligned on a
                // transparent background, so the header color shows through.
                IntData.Attribute = "FunctionCharts.Name";
                IntData.Name = "Name";
                IntData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Transparent;
                IntData.ForeColor = CommonGlobals.TextColor;
                IntData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                IntData.FontSize = 8;
                IntData.MinFontSize = 6;
                IntData.Format = new StringFormat();
                IntData.Format.Alignment = StringAlignment.Near;
                // Name, Type and Comment all start at x 3, right of the 3-wide icon, and take rows
                // 0, 1 and 2. The combo boxes below continue on rows 3, 4 and 5, filling the
                // six-row header.
                IntData.Rect = new Rectangle(3, 0, 1, 1);
                IntData.DockStyle = DockStyle.FillFromLeft;
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: Comment
                IntData = new WEElementInternalData(InternalType.EditBox);
                // Comment is editable, uses the same font settings as Name, and is placed on row 2
                // below the type line.
                IntData.Attribute = "FunctionCharts.CommentInstanceOrType";
                IntData.Name = "Comment";
                IntData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Transparent;
                IntData.ForeColor = CommonGlobals.TextColor;
                IntData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                IntData.FontSize = 8;
                IntData.MinFontSize = 6;
                IntData.Format = new StringFormat();
                IntData.Format.Alignment = StringAlignment.Near;
                IntData.Rect = new Rectangle(3, 2, 1, 1);
                IntData.DockStyle = DockStyle.FillFromLeft;
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: Type
                IntData = new WEElementInternalData(InternalType.StaticText);
                // Type is read-only static text. It is the only header text with font size 10 and
                // minimum 5, larger than the 8-point name and comment.
                IntData.Attribute = "FunctionCharts.Type";
                IntData.Name = "Type";
                IntData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Transparent;
                IntData.ForeColor = CommonGlobals.TextColor;
                IntData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                IntData.FontSize = 10;
                IntData.MinFontSize = 5;
                IntData.Format = new StringFormat();
                IntData.Format.Alignment = StringAlignment.Near;
                IntData.Rect = new Rectangle(3, 1, 1, 1);
                IntData.DockStyle = DockStyle.FillFromLeft;
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: Icon
                IntData = new WEElementInternalData(InternalType.Bitmap);
                // The icon bitmap occupies x 0 to 2 on rows 0 to 1. It is the only header object
                // here with DockStyle.None.
                IntData.Attribute = "Icon";
                IntData.Name = "Icon";
                IntData.BorderStyle = BorderStyle.Rectangle;
                IntData.DisplayModeOffline = WEElement.DisplayModes.All;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Empty;
                IntData.ForeColor = Color.Empty;
                IntData.Rect = new Rectangle(0, 0, 3, 2);
                IntData.DockStyle = DockStyle.None;
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: Type1
                IntData = new WEElementInternalData(InternalType.ComboBox);
                // Type1 and Type2 use DropDown style, which in Windows Forms lets the user type
                // text as well as pick from the list. They start at x 0 beneath the icon, on rows
                // 3 and 4.
                IntData.ComboBoxStyle = ComboBoxStyle.DropDown;
                IntData.Attribute = "Target.Type1";
                IntData.Name = "Type1";
                IntData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Transparent;
                IntData.ForeColor = CommonGlobals.TextColor;
                IntData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                IntData.FontSize = 8;
                IntData.MinFontSize = 5;
                IntData.Format = new StringFormat();
                IntData.Format.Alignment = StringAlignment.Center;
                IntData.Rect = new Rectangle(0, 3, 1, 1);
                IntData.DockStyle = DockStyle.FillFromLeft;
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: Type2
                IntData = new WEElementInternalData(InternalType.ComboBox);
                IntData.ComboBoxStyle = ComboBoxStyle.DropDown;
                IntData.Attribute = "Target.Type2";
                IntData.Name = "Type2";
                IntData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Transparent;
                IntData.ForeColor = CommonGlobals.TextColor;
                IntData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                IntData.FontSize = 8;
                IntData.MinFontSize = 5;
                IntData.Format = new StringFormat();
                IntData.Format.Alignment = StringAlignment.Center;
                IntData.Rect = new Rectangle(0, 4, 1, 1);
                IntData.DockStyle = DockStyle.FillFromLeft;
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: Operation
                IntData = new WEElementInternalData(InternalType.ComboBox);
                // Operation uses DropDownList, so only listed entries can be chosen, unlike the
                // free-text type boxes. It sits on row 5, the last header row.
                IntData.ComboBoxStyle = ComboBoxStyle.DropDownList;
                IntData.Attribute = "Target.Operation";
                IntData.Name = "Operation";
                IntData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Transparent;
                IntData.ForeColor = CommonGlobals.TextColor;
                IntData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                IntData.FontSize = 8;
                IntData.MinFontSize = 5;
                IntData.Format = new StringFormat();
                IntData.Format.Alignment = StringAlignment.Center;
                IntData.Rect = new Rectangle(0, 5, 1, 1);
                IntData.DockStyle = DockStyle.FillFromLeft;
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: Separator
                IntData = new WEElementInternalData(InternalType.Line);
                // The separator runs horizontally at y 6, from x 0 to the same -1 value used as
                // the header width. It is docked to the bottom of the header, on the boundary
                // where the child area starts.
                IntData.Name = "Separator";
                IntData.DisplayModeOffline = WEElement.DisplayModes.All;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = CfcGlobals.ParaSeparatorColor;
                IntData.ForeColor = CfcGlobals.ParaSeparatorColor;
                IntData.DockStyle = DockStyle.Bottom;
                IntData.Line = new PointF[2];
                IntData.Line[0] = new PointF(0, 6);
                IntData.Line[1] = new PointF(-1, 6);
                IntData.LineWidth = 1;
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: Design area for connectors
                IntData = new WEElementInternalData(InternalType.Polygon);
                // This is the input-side connector area: a triangle given by three points, with
                // its apex at (50, 0) and its base from (15, 50) to (85, 50), docked
                // AddBottomLeft. Its own colors are transparent, so InvisibleParasColor from the
                // "InvisibleInputs" and "InvisibleInputConnections" layouts is the only visible
                // color it carries.
                IntData.Attribute = "FunctionCharts.InvisibleBlockParts";
                IntData.Name = "InvisibleBlockPartsIn";
                IntData.DisplayModeOffline = WEElement.DisplayModes.All;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Transparent;
                IntData.ForeColor = Color.Transparent;
                IntData.Line = new PointF[3];
                IntData.Line[0] = new PointF(50, 0);
                IntData.Line[1] = new PointF(15, 50);
                IntData.Line[2] = new PointF(85, 50);
                IntData.Rect = new RectangleF(0, 0, 1, 1);
                IntData.DockStyle = DockStyle.AddBottomLeft;
                SpecForeColor = new WEElementSpecificForeColor();
                SpecForeColor.Name = "InvisibleInputs";
                SpecForeColor.Color = CfcGlobals.InvisibleParasColor;
                IntData.SpecificLayouts.Add(SpecForeColor);
                SpecForeColor = new WEElementSpecificForeColor();
                SpecForeColor.Name = "InvisibleInputConnections";
                SpecForeColor.Color = CfcGlobals.InvisibleParasColor;
                IntData.SpecificLayouts.Add(SpecForeColor);
                SpecBackColor = new WEElementSpecificBackColor();
                SpecBackColor.Name = "InvisibleInputConnections";
                SpecBackColor.Color = CfcGlobals.InvisibleParasColor;
                IntData.SpecificLayouts.Add(SpecBackColor);
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: Design area for connectors
                IntData = new WEElementInternalData(InternalType.Polygon);
                // This is the output-side twin of the previous polygon, with the same attribute,
                // points and base colors. It differs only in its name, its AddBottomRight docking
                // and its output-named layouts, so a change to the shape has to be made in both
                // places to keep the two sides alike.
                IntData.Attribute = "FunctionCharts.InvisibleBlockParts";
                IntData.Name = "InvisibleBlockPartsOut";
                IntData.DisplayModeOffline = WEElement.DisplayModes.All;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Transparent;
                IntData.ForeColor = Color.Transparent;
                IntData.Line = new PointF[3];
                IntData.Line[0] = new PointF(50, 0);
                IntData.Line[1] = new PointF(15, 50);
                IntData.Line[2] = new PointF(85, 50);
                IntData.Rect = new RectangleF(0, 0, 1, 1);
                IntData.DockStyle = DockStyle.AddBottomRight;
                SpecForeColor = new WEElementSpecificForeColor();
                SpecForeColor.Name = "InvisibleOutputs";
                SpecForeColor.Color = CfcGlobals.InvisibleParasColor;
                IntData.SpecificLayouts.Add(SpecForeColor);
                SpecForeColor = new WEElementSpecificForeColor();
                SpecForeColor.Name = "InvisibleOutputConnections";
                SpecForeColor.Color = CfcGlobals.InvisibleParasColor;
                IntData.SpecificLayouts.Add(SpecForeColor);
                SpecBackColor = new WEElementSpecificBackColor();
                SpecBackColor.Name = "InvisibleOutputConnections";
                SpecBackColor.Color = CfcGlobals.InvisibleParasColor;
                IntData.SpecificLayouts.Add(SpecBackColor);
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: AddConnector
                IntData = new WEElementInternalData(InternalType.Button);
                // The AddConnector button shares AddBottomLeft docking with the input triangle
                // added before it. It is the only header object here with a black background, and
                // its fore color is transparent.
                IntData.Attribute = "FunctionCharts.AddConnector";
                IntData.Name = "AddConnector";
                IntData.DisplayModeOffline = WEElement.DisplayModes.All;
                IntData.DisplayModeOnline = IntData.DisplayModeOffline;
                IntData.BackColor = Color.Black;
                IntData.ForeColor = Color.Transparent;
                IntData.DockStyle = DockStyle.AddBottomLeft;
                IntData.Rect = new RectangleF(0, 0, 1, 1);
                weElementData.Header.InternalObjects.Add(IntData);

                //Header: BlockEnabled
                IntData = new WEElementInternalData(InternalType.StaticText);
                // BlockEnabled is transparent in its default state and gets visible colors only
                // through the "Unknown" and "Disabled" layouts below. Every display mode, online
                // and offline, includes it. The online mode is set to All directly instead of
                // being copied, which gives the same value as offline.
                IntData.Attribute = "FunctionCharts.BlockEnabled";
                IntData.Name = "BlockEnabled";
                IntData.DisplayModeOffline = WEElement.DisplayModes.All;
                IntData.DisplayModeOnline = WEElement.DisplayModes.All;
                IntData.BackColor = Color.Transparent;
                IntData.ForeColor = Color.Transparent;
                IntData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                IntData.Format = new StringFormat();
                IntData.Format.Alignment = StringAlignment.Center;
                IntData.Rect = new RectangleF(0, 0, 1, 1);
                IntData.DockStyle = DockStyle.AddLeftTop;
                IntData.FontSize = 8;
                IntData.MinFontSize = 6;
                //When not set the block shows black on a yellow background
                //until the state is known

                SpecForeColor = new WEElementSpecificForeColor();
                SpecForeColor.Name = "Unknown";
                SpecForeColor.Color = Color.Black;
                IntData.SpecificLayouts.Add(SpecForeColor);

                SpecBackColor = new WEElementSpecificBackColor();
                SpecBackColor.Name = "Unknown";
                SpecBackColor.Color = Color.Yellow;
                IntData.SpecificLayouts.Add(SpecBackColor);

                //The disabled state shows yellow on a red background 
                //in order to highlight the disabled state
                SpecForeColor = new WEElementSpecificForeColor();
                SpecForeColor.Name = "Disabled";
                SpecForeColor.Color = Color.Yellow;
                IntData.SpecificLayouts.Add(SpecForeColor);

                SpecBackColor = new WEElementSpecificBackColor();
                SpecBackColor.Name = "Disabled";
                SpecBackColor.Color = Color.Red;
                IntData.SpecificLayouts.Add(SpecBackColor);

                // This is the last header object. With both optional boxes the header list now
                // holds fourteen entries, without them twelve.
                weElementData.Header.InternalObjects.Add(IntData);

                //Block child area
                weElementData.ChildArea = new WEElementChildAreaData();
                // The child area starts at 6, directly under the six-row header and the separator,
                // and stacks its children from the top.
                weElementData.ChildArea.Start = 6;
                weElementData.ChildArea.NormalColor = CfcGlobals.BlockColor;
                weElementData.ChildArea.SelColor = CfcGlobals.BlockColor;
                weElementData.ChildArea.Alignment = ChildAlign.FromTop;
                weElementData.ChildArea.ChildPositions = new ChildPositions();
                ChildPosition ChildInfo;
                ChildInfo = new ChildPosition();
                // The two child positions, "Input" and "Output", each get a proportional size of
                // 50, so together they split 100 evenly.
                ChildInfo.ProportionalSize = 50;
                ChildInfo.Name = "Input";
                weElementData.ChildArea.ChildPositions.Add(ChildInfo);
                ChildInfo = new ChildPosition();
                ChildInfo.ProportionalSize = 50;
                ChildInfo.Name = "Output";
                weElementData.ChildArea.ChildPositions.Add(ChildInfo);

                // The array has length 1, matching the single BlockArea entry stored at index 0,
                // which names both "Header" and "ChildArea".
                weElementData.RouterData = new WEElementRouterData[1];
                WEElementRouterData rdata;
                rdata = new WEElementRouterData();
                rdata.RoutingType = ElementArea.RoutingTypes.BlockArea;
                rdata.Elements = new List<string>();
                rdata.Elements.Add("Header");
                rdata.Elements.Add("ChildArea");
                weElementData.RouterData[0] = rdata;

                // The returned object is fully populated. Which optional parts it has depends only
                // on the four option flags read at the start.
                return weElementData;
            }
        }
    }
}
