/*
 * Builds the layout description for a compact function-chart block from a list of option strings.
 * GetSmallBlock creates a fresh WEElementData on each call and reads four flags from the options.
 * It sets size and editing behaviour, and builds a tooltip list. It then fills a header with
 * internal objects: an optional task-name label, an optional run-sequence edit box, the icon, two
 * marker triangles, an add-connector button and an enabled-state label. Last, it adds a child area
 * split into Input and Output halves and one router entry covering header and child area.
 */
using System;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Internal handling for CfcBlockElements
    /// </summary>
    internal partial class WEElementFactory : IDisposable
    {
        protected partial class DefaultTypes
        {


            /// <summary>
            /// Returns a new, independent element description, so callers may change it freely. A
            /// null options list throws on the first Contains call. Strings not checked below are
            /// ignored.
            /// </summary>
            public static WEElementData GetSmallBlock(IList<string> options)
            {
                WEElementData data = new WEElementData();

                // Each flag is true only when the list holds that exact string, so order and
                // repeated entries make no difference.
                bool showDataTypes = options.Contains("ShowDataTypes");
                bool showRunSequence = options.Contains("ShowRunSequence");
                bool showTasks = options.Contains("ShowTasks");
                bool showTaskNames = options.Contains("ShowTaskNames");

                data.ServiceName = "";
                // With data types shown the block starts 6 wide instead of 3, for example 6x2
                // versus 3x2. Size and MinSize stay equal, so the start size is also the smallest
                // allowed.
                if (showDataTypes)
                {
                    data.Size = new Size(6, 2);
                    data.MinSize = new Size(6, 2);
                }
                else
                {
                    data.Size = new Size(3, 2);
                    data.MinSize = new Size(3, 2);
                }
                // The first three values take the stored database value and the fourth follows the
                // size of the children.
                data.SetValues = new WEElementSetValues(WEElementFactory.SetValue.UseDBValue,
                                                        WEElementFactory.SetValue.UseDBValue,
                                                        WEElementFactory.SetValue.UseDBValue,
                                                        WEElementFactory.SetValue.ChildrenSize);

                data.Selectable = true;
                data.SelectionColor = CfcGlobals.SelectionFrameColor;
                data.SelectionLineSize = 2;
                data.AutoplaceColor = CfcGlobals.AutoplaceFrameColor;
                data.AutoplaceLineSize = 1;
                data.Deletable = true;
                // Only the width can be changed by the user; the height comes from the header and
                // the child area.
                data.Resizeable = BaseControl.ResizeableFlags.Horizontal;
                data.Movable = true;
                data.MultiSelectionFlag = 1L;
                data.Name = "Block";
                data.ParentPosition = "";
                data.ConnectingPoint = WEElement.ConnectingPoint.None;
                data.SpecialBehaviour = WEElementFactory.SpecialBehaviour.None;

                data.TooltipAdapters = new List<TooltipAdapterData>();
                // Tooltip entries show in list order: name, type, then the task only when
                // ShowTasks is set, so the list holds 6 or 7 entries.
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Name"));
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.Type"));
                if (showTasks)
                {
                    data.TooltipAdapters.Add(new TooltipAdapterData("ControlFlow.Task"));
                }
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.CommentInstanceOrType"));
                data.TooltipAdapters.Add(new TooltipAdapterData("NewLine"));
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.SpecificHelp"));
                data.TooltipAdapters.Add(new TooltipAdapterData("FunctionCharts.GeneralHelp"));

                // Header
                data.Header = new WEElementHeaderData();
                // The header is 2 high, the same as the block's starting height.
                data.Header.Bounds = new Rectangle(0, 0, -1, 2);
                data.Header.NormalColor = CfcGlobals.BlockColor;
                data.Header.SelColor = CfcGlobals.BlockColor;
                // The capacity of 3 is only a starting size: five to seven objects are added below
                // depending on the flags, and the list grows as needed.
                data.Header.InternalObjects = new List<WEElementInternalData>(3);
                // The task-name label is added first so it comes before the run-sequence box in
                // the header's object list, and both use the same AddTopRight docking.
                if (showTaskNames)
                {
                    // The static text shows the value of the ControlFlow.Task attribute in a
                    // rounded frame, one unit high.
                    WEElementInternalData intData = new WEElementInternalData(InternalType.StaticText);
                    intData.Attribute = "ControlFlow.Task";
                    intData.Name = "TaskName";
                    intData.Rect = new Rectangle(0, 0, -1, 1);
                    // The label is drawn offline and online in the Normal, Connected and
                    // ConnectedInvalid modes only.
                    intData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    intData.DisplayModeOnline = intData.DisplayModeOffline;
                    intData.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;
                    intData.BackColor = CfcGlobals.RunSequenceColor;
                    intData.ForeColor = CommonGlobals.TextColor;
                    intData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    intData.FontSize = 8;
                    // The font size may shrink from 8 down to 6 to fit the text.
                    intData.MinFontSize = 6;
                    intData.Format = new StringFormat();
                    intData.Format.Alignment = StringAlignment.Center;
                    intData.DockStyle = WEElementFactory.DockStyle.AddTopRight;

                    data.Header.InternalObjects.Add(intData);
                }

                if (showRunSequence)
                {
                    // Inside this branch showRunSequence is already true, so only showTaskNames
                    // decides: with task names xPos is -1, without them 0.
                    int xPos = (showRunSequence && showTaskNames) ? -1 : 0;

                    // insert pointer
                    WEElementInternalData intData = new WEElementInternalData(InternalType.EditBox);
                    intData.Attribute = "ControlFlow.Position";
                    intData.Name = "ControlFlowPosition";
                    intData.Rect = new Rectangle(xPos, 0, 3, 1);

                    // set color of insert pointer as edit cursor - special behaviour
                    WEElementSpecificBackColor specBackColor = new WEElementSpecificBackColor();
                    specBackColor.Name = "InsertPointer";
                    specBackColor.Color = CfcGlobals.RunSequenceActColor;
                    intData.SpecificLayouts.Add(specBackColor);

                    // set color of insert pointer as edit cursor - special behaviour
                    WEElementSpecificForeColor specForeColor = new WEElementSpecificForeColor();
                    specForeColor.Name = "InsertPointer";
                    specForeColor.Color = CfcGlobals.SelectedTextColor;
                    intData.SpecificLayouts.Add(specForeColor);


                    // Apart from the attribute, the rectangle and the InsertPointer colours, the
                    // box is styled like the task-name label.
                    intData.DisplayModeOffline = WEElement.DisplayModes.Normal | WEElement.DisplayModes.Connected | WEElement.DisplayModes.ConnectedInvalid;
                    intData.DisplayModeOnline = intData.DisplayModeOffline;
                    intData.BorderStyle = WEElementFactory.BorderStyle.RoundRectangle;
                    intData.BackColor = CfcGlobals.RunSequenceColor;
                    intData.ForeColor = CommonGlobals.TextColor;
                    intData.FontName = CfcGlobals.FontNameStdBlockAttribute;
                    intData.FontSize = 8;
                    intData.MinFontSize = 6;
                    intData.Format = new StringFormat();
                    intData.Format.Alignment = StringAlignment.Center;
                    intData.DockStyle = WEElementFactory.DockStyle.AddTopRight;

                    data.Header.InternalObjects.Add(intData);
                }

                // block symbol
                WEElementInternalData bitmap = new WEElementInternalData(InternalType.Bitmap);
                bitmap.Attribute = "Icon";
                bitmap.Name = "Icon";
                bitmap.BorderStyle = WEElementFactory.BorderStyle.Rectangle;
                bitmap.DisplayModeOffline = WEElement.DisplayModes.All;
                bitmap.DisplayModeOnline = bitmap.DisplayModeOffline;
                bitmap.BackColor = Color.Empty;
                bitmap.ForeColor = Color.Empty;
                bitmap.Rect = new Rectangle(0, 0, 3, 2);
                bitmap.DockStyle = WEElementFactory.DockStyle.TopCenter;
                data.Header.InternalObjects.Add(bitmap);

                // Triangle marker for hidden input parts. Its points (50,0), (15,50) and (85,50)
                // give an apex at top centre over a base halfway down. It is transparent by
                // default, so it only shows through the named layouts below.
                WEElementInternalData polygon = new WEElementInternalData(InternalType.Polygon);
                polygon.Attribute = "FunctionCharts.InvisibleBlockParts";
                polygon.Name = "InvisibleBlockPartsIn";
                polygon.DisplayModeOffline = WEElement.DisplayModes.All;
                polygon.DisplayModeOnline = polygon.DisplayModeOffline;
                polygon.BackColor = Color.Transparent;
                polygon.ForeColor = Color.Transparent;
                polygon.Line = new PointF[3];
                polygon.Line[0] = new PointF((float)50, (float)0);
                polygon.Line[1] = new PointF((float)15, (float)50);
                polygon.Line[2] = new PointF((float)85, (float)50);
                polygon.Rect = new RectangleF((float)0, (float)0, (float)1, (float)1);
                polygon.DockStyle = WEElementFactory.DockStyle.AddBottomLeft;

                // InvisibleInputs sets only the outline colour, while InvisibleInputConnections
                // sets outline and fill, so the two states can be told apart.
                WEElementSpecificForeColor specif1 = new WEElementSpecificForeColor();
                specif1.Name = "InvisibleInputs";
                specif1.Color = CfcGlobals.InvisibleParasColor;
                polygon.SpecificLayouts.Add(specif1);

                WEElementSpecificForeColor specif = new WEElementSpecificForeColor();
                specif.Name = "InvisibleInputConnections";
                specif.Color = CfcGlobals.InvisibleParasColor;
                polygon.SpecificLayouts.Add(specif);

                WEElementSpecificBackColor specib = new WEElementSpecificBackColor();
                specib.Name = "InvisibleInputConnections";
                specib.Color = CfcGlobals.InvisibleParasColor;
                polygon.SpecificLayouts.Add(specib);

                data.Header.InternalObjects.Add(polygon);

                // The variable is reused; the first triangle is already in the header list, so
                // this creates a second, separate object for the output side.
                polygon = new WEElementInternalData(InternalType.Polygon);
                polygon.Attribute = "FunctionCharts.InvisibleBlockParts";
                polygon.Name = "InvisibleBlockPartsOut";
                polygon.DisplayModeOffline = WEElement.DisplayModes.All;
                polygon.DisplayModeOnline = polygon.DisplayModeOffline;
                polygon.BackColor = Color.Transparent;
                polygon.ForeColor = Color.Transparent;
                polygon.Line = new PointF[3];
                polygon.Line[0] = new PointF((float)50, (float)0);
                polygon.Line[1] = new PointF((float)15, (float)50);
                polygon.Line[2] = new PointF((float)85, (float)50);
                polygon.Rect = new RectangleF((float)0, (float)0, (float)1, (float)1);
                // Same shape and colours as the input marker, docked bottom right instead of
                // bottom left.
                polygon.DockStyle = WEElementFactory.DockStyle.AddBottomRight;

                // The output marker uses the same outline-only versus outline-and-fill scheme,
                // keyed to the output state names.
                specif = new WEElementSpecificForeColor();
                specif.Name = "InvisibleOutputs";
                specif.Color = CfcGlobals.InvisibleParasColor;
                polygon.SpecificLayouts.Add(specif);

                specif = new WEElementSpecificForeColor();
                specif.Name = "InvisibleOutputConnections";
                specif.Color = CfcGlobals.InvisibleParasColor;
                polygon.SpecificLayouts.Add(specif);

                specib = new WEElementSpecificBackColor();
                specib.Name = "InvisibleOutputConnections";
                specib.Color = CfcGlobals.InvisibleParasColor;
                polygon.SpecificLayouts.Add(specib);

                data.Header.InternalObjects.Add(polygon);

                // add connector
                WEElementInternalData invisibleButton = new WEElementInternalData(InternalType.Button);
                invisibleButton.Attribute = "FunctionCharts.AddConnector";
                invisibleButton.Name = "AddConnector";
                invisibleButton.DisplayModeOffline = WEElement.DisplayModes.All;
                invisibleButton.DisplayModeOnline = invisibleButton.DisplayModeOffline;
                invisibleButton.BackColor = Color.Black;
                invisibleButton.ForeColor = Color.Transparent;
                invisibleButton.DockStyle = WEElementFactory.DockStyle.AddBottomCenter;
                invisibleButton.Rect = new RectangleF((float)0, (float)0, (float)1, (float)1);
                data.Header.InternalObjects.Add(invisibleButton);

                // block disabled symbol
                WEElementInternalData blkDisabled = new WEElementInternalData(InternalType.StaticText);
                blkDisabled.Attribute = "FunctionCharts.BlockEnabled";
                blkDisabled.Name = "BlockEnabled";
                blkDisabled.DisplayModeOffline = WEElement.DisplayModes.All;
                blkDisabled.DisplayModeOnline = WEElement.DisplayModes.All;
                blkDisabled.BackColor = Color.Transparent;
                blkDisabled.ForeColor = Color.Transparent;
                blkDisabled.FontName = CfcGlobals.FontNameStdBlockAttribute;
                blkDisabled.Format = new StringFormat();
                blkDisabled.Format.Alignment = StringAlignment.Center;
                blkDisabled.Rect = new RectangleF(0, 0, 1, 1);
                blkDisabled.DockStyle = WEElementFactory.DockStyle.AddTopLeftCorner;
                blkDisabled.FontSize = 8;
                blkDisabled.MinFontSize = 6;

                // The Unknown state shows black on yellow, the Disabled state yellow on red; any
                // other state keeps the transparent defaults.
                WEElementSpecificForeColor foreSpecUnknown = new WEElementSpecificForeColor();
                foreSpecUnknown.Name = "Unknown";
                foreSpecUnknown.Color = Color.Black;
                blkDisabled.SpecificLayouts.Add(foreSpecUnknown);
                WEElementSpecificBackColor backSpecUnknown = new WEElementSpecificBackColor();
                backSpecUnknown.Name = "Unknown";
                backSpecUnknown.Color = Color.Yellow;
                blkDisabled.SpecificLayouts.Add(backSpecUnknown);
                WEElementSpecificForeColor foreSpecDisabled = new WEElementSpecificForeColor();
                foreSpecDisabled.Name = "Disabled";
                foreSpecDisabled.Color = Color.Yellow;
                blkDisabled.SpecificLayouts.Add(foreSpecDisabled);
                WEElementSpecificBackColor backSpecDisabled = new WEElementSpecificBackColor();
                backSpecDisabled.Name = "Disabled";
                backSpecDisabled.Color = Color.Red;
                blkDisabled.SpecificLayouts.Add(backSpecDisabled);

                data.Header.InternalObjects.Add(blkDisabled);


                // ChildArea
                data.ChildArea = new WEElementChildAreaData();
                // Children are stacked from the top, starting at offset 0 under the header, in the
                // block colour whether selected or not.
                data.ChildArea.Start = 0;
                data.ChildArea.Alignment = ChildAlign.FromTop;
                data.ChildArea.NormalColor = CfcGlobals.BlockColor;
                data.ChildArea.SelColor = CfcGlobals.BlockColor;
                data.ChildArea.ChildPositions = new ChildPositions();
                ChildPosition position;
                position = new ChildPosition();
                // Input and Output each take a proportional size of 50, so the child area is split
                // into two equal parts in that order.
                position.ProportionalSize = 50;
                position.Name = "Input";
                data.ChildArea.ChildPositions.Add(position);
                position = new ChildPosition();
                position.ProportionalSize = 50;
                position.Name = "Output";
                data.ChildArea.ChildPositions.Add(position);

                // RouterData
                data.RouterData = new WEElementRouterData[1];
                WEElementRouterData routerData = new WEElementRouterData();
                routerData.RoutingType = ElementArea.RoutingTypes.BlockArea;
                routerData.Elements = new List<string>();
                routerData.Elements.Add("Header");
                routerData.Elements.Add("ChildArea");
                data.RouterData[0] = routerData;

                return data;
            }
        }

    }
}
