/*
 * Builds a container's layout objects from element data and places each one on an integer raster
 * by setting its RasterRectangle. Each object is sorted into an inside or an outside list by its
 * Position. PositionLayoutObjects then runs three passes in a fixed order. Fixed-dock inner
 * objects mark their cells in the shared m_Used grid, float-dock inner objects stretch into the
 * cells still free, and outer objects are stacked outward from the frame edges. The outer pass
 * also sets m_xMin, m_yMin, m_xMax and m_yMax, which Limits reports. AddLayoutObjects has to run
 * before positioning, because positioning reads the two lists it fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using static Siemens.Welrator.FunctionCharts.EditorKernel.WEElementFactory;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// The list itself holds every object created by AddLayoutObjects, and the inner and outer
    /// lists hold those same instances split by Position; disposal walks only the main list.
    /// </summary>
    internal class InternalLayoutObjects : List<LayoutObject>, IDisposable
    {
        #region INSTANCE VARIABLES
        // List of layoutobjects inside the main rectangle
        private List<LayoutObject> m_InnerLayoutObjects;

        // List of layoutobjects outside the main rectangle
        private List<LayoutObject> m_OuterLayoutObjects;

        // The container these layout objects belong to
        private ILayoutObjectContainer m_Container;

        // Frame rectangle
        private Rectangle m_Frame;

        // Header rectangle
        private Rectangle m_Header;

        // Body rectangle
        private Rectangle m_Body;

        // Flags if a rectangle on the raster is in use
        private bool[,] m_Used;

        // Minimum x value used
        private int m_xMin;

        // Minimum y value used
        private int m_yMin;

        // Maximum x value used
        private int m_xMax;

        // Maximum y value used
        private int m_yMax;

        #endregion INSTANCE VARIABLES

        #region CONSTRUCTION/DISPOSAL

        // Default Constructor
        //
        // container : container these layout objects belong to
        public InternalLayoutObjects(ILayoutObjectContainer container)
        {
            // The container is kept so that each object created later can receive it through
            // PostCreate.
            m_Container = container;

            // Both sub-lists exist from construction, so positioning can run over empty lists
            // before any object has been added.
            m_InnerLayoutObjects = new List<LayoutObject>();
            m_OuterLayoutObjects = new List<LayoutObject>();
        }

        // Dispose
        public void Dispose()
        {
            // The inner and outer lists are not walked here, because the objects AddLayoutObjects
            // puts in them are also in the main list and would otherwise be disposed a second
            // time.
            foreach (LayoutObject layoutObject in this)
            {
                layoutObject.Dispose();
            }
        }

        #endregion CONSTRUCTION/DISPOSAL

        #region PUBLIC FUNCTIONS

        // AddLayoutObjects
        // Fill the collection with the given internal data. Normally called immediately after construction
        internal void AddLayoutObjects(IList<WEElementInternalData> layoutObjects, string nameOfObjToSelect, out LayoutObject objToSelect)
        {
            // All three lists are emptied first, so a repeated call replaces the previous set
            // instead of appending to it; objToSelect stays null when no created object carries
            // the requested name.
            this.Clear();
            m_InnerLayoutObjects.Clear();
            m_OuterLayoutObjects.Clear();
            objToSelect = null;

            foreach (WEElementInternalData internalData in layoutObjects)
            {
                // Data whose type has no matching layout class yields null and is skipped, so it
                // appears in none of the lists.
                LayoutObject layoutObject = AddLayoutObject(internalData);
                if (layoutObject != null)
                {
                    this.Add(layoutObject);
                    // Any Position other than exactly Outside, including combined flag values,
                    // puts the object in the inner list.
                    if (layoutObject.Position == LayoutObject.LayoutObjectPosition.Outside)
                        m_OuterLayoutObjects.Add(layoutObject);
                    else
                        m_InnerLayoutObjects.Add(layoutObject);
                    // PostCreate runs only after the object is already in its lists, and it hands
                    // the object the owning container.
                    layoutObject.PostCreate(m_Container);
                    // The name is checked for each created object, so when several share the
                    // requested name the last one in input order is returned.
                    if (layoutObject.Name == nameOfObjToSelect)
                        objToSelect = layoutObject;
                }
            }
        }

        #endregion PUBLIC FUNCTIONS

        #region PROPERTIES

        // Limits
        // Rectangle that gathers all layoutobjects
        public Rectangle Limits { get { return new Rectangle(m_xMin, m_yMin, m_xMax - m_xMin, m_yMax - m_yMin); } }

        // InnerLayoutObjects
        // Returns all layoutobjects inside the main area
        internal List<LayoutObject> InnerLayoutObjects { get { return m_InnerLayoutObjects; } }

        // OuterLayoutObjects
        // Returns all layoutobjects outside the main area
        internal List<LayoutObject> OuterLayoutObjects { get { return m_OuterLayoutObjects; } }

        #endregion

        #region PRIVATE FUNCTIONS

        // AddLayoutObject
        // Create a layoutobject out of the given internal data and add it to the collection
        private LayoutObject AddLayoutObject(WEElementInternalData data)
        {
            LayoutObject layoutObject = null;

            // Each supported internal type maps to one layout class; any other type falls to
            // default and returns null, which AddLayoutObjects skips.
            switch (data.IntType)
            {
                case InternalType.Bitmap:
                    layoutObject = new LayoutImage(data);
                    break;
                case InternalType.Picture:
                    layoutObject = new LayoutPicture(data);
                    break;
                case InternalType.AnimatedControl:
                    layoutObject = new LayoutAnimatedControl(data);
                    break;
                case InternalType.Button:
                    layoutObject = new LayoutButton(data);
                    break;
                case InternalType.Rectangle:
                    layoutObject = new LayoutRectangle(data);
                    break;
                case InternalType.Ellipse:
                    layoutObject = new LayoutEllipse(data);
                    break;
                case InternalType.Polygon:
                    layoutObject = new LayoutPolygon(data);
                    break;
                case InternalType.Line:
                    layoutObject = new LayoutLine(data);
                    break;
                case InternalType.Pin:
                    layoutObject = new LayoutPin(data);
                    break;
                case InternalType.StaticText:
                    layoutObject = new LayoutStaticText(data);
                    break;
                case InternalType.EditBox:
                    layoutObject = new LayoutEditBox(data);
                    break;
                case InternalType.ComboBox:
                    layoutObject = new LayoutComboBox(data);
                    break;
                case InternalType.ObjectPicker:
                    layoutObject = new LayoutObjectPickerBox(data);
                    break;
                case InternalType.CommentBox:
                    layoutObject = new LayoutComment(data);
                    break;
                default:
                    break;
            }
            return layoutObject;
        }
        // PositionLayoutObjects
        // Moves the LayoutObjects to valid raster positions (integer values)
        internal void PositionLayoutObjects(
            Rectangle frame,
            Rectangle header,
            Rectangle body,
            LayoutObject.LayoutObjectPosition position)
        {
            // Copies are stored in the fields, and only the copies are shifted below; the caller's
            // rectangles are unaffected because Rectangle is a struct.
            m_Frame = frame;
            m_Header = header;
            m_Body = body;

            // Normalize the regions, so they all start from zero
            if (m_Frame.X != 0)
            {
                // Header and body are shifted by the frame offset so all three share the frame's
                // origin, which matches grid indices that start at zero; e.g. frame X 10, header X
                // 12 and body X 15 become 0, 2 and 5.
                m_Header.X -= m_Frame.X;
                m_Body.X -= m_Frame.X;
                m_Frame.X = 0;
            }

            if (m_Frame.Y != 0)
            {
                // Same shift on the vertical axis, so header and body Y values become offsets from
                // the frame top.
                m_Header.Y -= m_Frame.Y;
                m_Body.Y -= m_Frame.Y;
                m_Frame.Y = 0;
            }

            // These start as the frame bounds, but PositionOuterObjects always runs afterwards and
            // overwrites all four from its stacking counters.
            m_xMin = 0;
            m_yMin = 0;
            m_xMax = m_Frame.Width;
            m_yMax = m_Frame.Height;

            // The occupancy grid is built and the inner passes run only when the Inside flag is
            // set; otherwise m_Used keeps whatever an earlier call left, and only outer objects
            // are placed.
            if ((position & LayoutObject.LayoutObjectPosition.Inside) != 0)
            {
                // Create an array to flag the rectangles that are in use 
                m_Used = new bool[m_xMax, m_yMax];

                // The grid is indexed [x, y] with one cell per raster unit of the frame, e.g. a 20
                // by 8 frame gives 160 cells, and every cell starts free.
                for (int i = 0; i < m_xMax; i++)
                {
                    for (int j = 0; j < m_yMax; j++)
                    {
                        m_Used[i, j] = false;
                    }
                }

                // Fixed objects have to be placed first: they mark their cells as used, and the
                // float pass then stretches each float object only until it reaches such a cell.
                // Swapping the two calls would let float objects grow over space that fixed
                // objects claim afterwards.
                PositionInnerFixObjects();
                PositionInnerFloatObjects();
            }
            // Outer objects are placed whether the inner passes ran, finished or stopped early,
            // and this call also sets the bounds that Limits returns.
            PositionOuterObjects();
        }

        // PositionInnerFixObjects
        // Moves the LayoutObjects with a fixed position (left, top right, ...) to valid raster positions (integer values)
        private void PositionInnerFixObjects()
        {
            bool ok;
            Rectangle rr;
            rr = new Rectangle();
            // reference is reassigned for each object from its DockReference, and the frame is the
            // starting value.
            Rectangle reference = m_Frame;

            // Loop through the list of inner layout objects,
            // fix objects are placed at their howeve reserved positions
            // float objects are left and will be placed after the fix objecs are positioned
            foreach (LayoutObject obj in m_InnerLayoutObjects)
            {
                ok = true;

                // Determine reference rectangle
                switch (obj.DockReference)
                {
                    case DockReference.Frame:
                        reference = m_Frame;
                        break;

                    case DockReference.Header:
                        reference = m_Header;
                        break;

                    case DockReference.ChildrenArea:
                        reference = m_Body;
                        break;

                    // An object without a reference can only be placed when its DockStyle is None,
                    // since that style uses the object's own raster rectangle; any other style
                    // without a reference leaves the object unplaced and unblocked.
                    case DockReference.None:
                        if (obj.DockStyle != DockStyle.None)
                        {
                            ok = false;
                        }
                        break;
                }

                if (ok)
                {
                    switch (obj.DockStyle)
                    {
                        // Undocked objects keep their own raster rectangle, rounded outward to
                        // whole cells by Rectangle.Ceiling and then clamped to the grid.
                        case DockStyle.None:
                            // Position the object where it should be
                            rr = Rectangle.Ceiling(obj.RasterRectangle);

                            // A negative origin is moved to zero while width and height are kept,
                            // so this clamp shifts the rectangle rather than shrinking it.
                            if (rr.X < 0)
                            {
                                rr.X = 0;
                            }
                            if (rr.Y < 0)
                            {
                                rr.Y = 0;
                            }
                            // When the right edge reaches the grid width, the width is cut so the
                            // rectangle ends at the grid edge; e.g. grid width 20, X 15 and width
                            // 8 give width 5.
                            if (rr.Right >= m_Used.GetLength(0))
                            {
                                rr.Width = m_Used.GetLength(0) - rr.X;
                            }
                            // Here the height itself, not the bottom edge, is compared with the
                            // grid height; when it reaches that height it is cut to the rows
                            // remaining below rr.Y.
                            if (rr.Height >= m_Used.GetLength(1))
                            {
                                rr.Height = m_Used.GetLength(1) - rr.Y;
                            }
                            break;
                        // Left and Top copy the whole reference and replace only one dimension, so
                        // a Left object spans the full reference height and a Top object spans its
                        // full width.
                        case DockStyle.Left:
                            rr = reference;
                            rr.Width = obj.GetDockWidth();
                            break;
                        case DockStyle.LeftTop:
                            rr = reference;
                            rr.Width = obj.GetDockWidth();
                            rr.Height = obj.GetDockHeight();
                            break;
                        case DockStyle.LeftCenter:
                            // The spare height is halved with integer division to centre the
                            // object vertically; e.g. reference Y 0, height 10 and dock height 4
                            // give Y 3, and an odd remainder rounds toward the top.
                            rr = new Rectangle(reference.X, reference.Y + (reference.Height - obj.GetDockHeight()) / 2, obj.GetDockWidth(), obj.GetDockHeight());
                            break;
                        case DockStyle.LeftBottom:
                            rr = new Rectangle(reference.X, reference.Y + reference.Height - obj.GetDockHeight(), obj.GetDockWidth(), obj.GetDockHeight());
                            break;
                        case DockStyle.Right:
                            // The right-side styles align the object's right edge with the
                            // reference's right edge; e.g. reference X 0, width 20 and dock width
                            // 4 give X 16.
                            rr = new Rectangle(reference.X + reference.Width - obj.GetDockWidth(), reference.Y, obj.GetDockWidth(), reference.Height);
                            break;
                        case DockStyle.RightTop:
                            rr = new Rectangle(reference.X + reference.Width - obj.GetDockWidth(), reference.Y, obj.GetDockWidth(), obj.GetDockHeight());
                            break;
                        case DockStyle.RightCenter:
                            rr = new Rectangle(reference.X + reference.Width - obj.GetDockWidth(), reference.Y + (reference.Height - obj.GetDockHeight()) / 2, obj.GetDockWidth(), obj.GetDockHeight());
                            break;
                        case DockStyle.RightBottom:
                            rr = new Rectangle(reference.X + reference.Width - obj.GetDockWidth(), reference.Y + reference.Height - obj.GetDockHeight(), obj.GetDockWidth(), obj.GetDockHeight());
                            break;
                        case DockStyle.Top:
                            rr = reference;
                            rr.Height = obj.GetDockHeight();
                            break;
                        case DockStyle.TopCenter:
                            // A dock width larger than the frame width gets the full frame width
                            // from X 0 instead of a negative centred X; this test uses the frame
                            // even when the reference is the header or the body.
                            if (obj.GetDockWidth() > m_Frame.Width)
                            {
                                rr = new Rectangle(0, reference.Y, m_Frame.Width, obj.GetDockHeight());
                            }
                            else
                            {
                                // Centring example: reference X 2, width 20 and dock width 6 give
                                // X 2 + (20 - 6) / 2 = 9.
                                rr = new Rectangle(reference.X + (reference.Width - obj.GetDockWidth()) / 2, reference.Y, obj.GetDockWidth(), obj.GetDockHeight());
                            }
                            break;
                        case DockStyle.Bottom:
                            rr = new Rectangle(reference.X, reference.Y + reference.Height - obj.GetDockHeight(), reference.Width, obj.GetDockHeight());
                            break;
                        case DockStyle.BottomCenter:
                            if (obj.GetDockWidth() > m_Frame.Width)
                            {
                                rr = new Rectangle(0, reference.Y + reference.Height - obj.GetDockHeight(), m_Frame.Width, obj.GetDockHeight());
                            }
                            else
                            {
                                rr = new Rectangle(reference.X + (reference.Width - obj.GetDockWidth()) / 2, reference.Y + reference.Height - obj.GetDockHeight(), obj.GetDockWidth(), obj.GetDockHeight());
                            }
                            break;
                        case DockStyle.Center:
                            if (obj.GetDockWidth() > m_Frame.Width)
                            {
                                rr = new Rectangle(0, reference.Y + (reference.Height - obj.GetDockHeight()) / 2, m_Frame.Width, obj.GetDockHeight());
                            }
                            else
                            {
                                rr = new Rectangle(reference.X + (reference.Width - obj.GetDockWidth()) / 2, reference.Y + (reference.Height - obj.GetDockHeight()) / 2, obj.GetDockWidth(), obj.GetDockHeight());
                            }
                            break;
                        // Every float style and every outer style lands here and is skipped, which
                        // leaves float objects for PositionInnerFloatObjects to fit around the
                        // cells blocked in this pass.
                        default:
                            ok = false;
                            break;
                    }

                    // Found one: flag it and move it to the raster position
                    if (ok)
                    {
                        // Objects that may be overwritten still get their rectangle but leave
                        // their cells free, so later objects can take the same cells.
                        if (!obj.CanOverwrite)
                        {
                            BlockRectangle(rr);
                        }
                        obj.RasterRectangle = rr;
                    }
                }
            }
        }

        // PositionInnerFloatObjects
        // Moves the LayoutObjects with a floating position 
        // (stretch as far as possible until hitting an already positioned object) to valid raster positions (integer values)
        private void PositionInnerFloatObjects()
        {
            // ok is set only by the fill helpers, and a false result ends the whole pass, so it
            // never carries a stale false into a later object.
            bool ok = true;
            Rectangle rr;
            rr = new Rectangle();
            RectangleF start;
            bool found;
            Rectangle reference = m_Frame;

            // Loop through the list of inner layout objects,
            // fix objects are placed at their howeve reserved positions
            // float objects are left and will be placed after the fix objecs are positioned
            foreach (LayoutObject obj in m_InnerLayoutObjects)
            {
                found = true;

                // Determine reference rectangle
                switch (obj.DockReference)
                {
                    case DockReference.Frame:
                        reference = m_Frame;
                        break;

                    case DockReference.Header:
                        reference = m_Header;
                        break;

                    case DockReference.ChildrenArea:
                        reference = m_Body;
                        break;

                    case DockReference.None:
                        if (obj.DockStyle != DockStyle.None)
                        {
                            found = false;
                        }
                        break;
                }

                if (found)
                {
                    // The data rectangle supplies the start position and the size across the
                    // docking axis; the size along the docking axis is replaced in the switch.
                    start = (RectangleF)obj.DataRectangle;
                    found = true;
                    switch (obj.DockStyle)
                    {
                        case DockStyle.FillFromRight:
                            // A size of -1 tells the helper to take the whole free run; the
                            // Position styles pass the dock size instead, and the free run caps
                            // it.
                            start.Width = -1;
                            ok = FillFromRight(start, reference, ref rr);
                            break;
                        case DockStyle.PositionFromRight:
                            start.Width = obj.GetDockWidth();
                            ok = FillFromRight(start, reference, ref rr);
                            break;
                        case DockStyle.FillFromLeft:
                            start.Width = -1;
                            ok = FillFromLeft(start, reference, ref rr);
                            break;
                        case DockStyle.PositionFromLeft:
                            start.Width = obj.GetDockWidth();
                            ok = FillFromLeft(start, reference, ref rr);
                            break;
                        case DockStyle.FillFromTop:
                            start.Height = -1;
                            ok = FillFromTop(start, reference, ref rr);
                            break;
                        case DockStyle.PositionFromTop:
                            start.Height = obj.GetDockHeight();
                            ok = FillFromTop(start, reference, ref rr);
                            break;
                        case DockStyle.FillFromBottom:
                            start.Height = -1;
                            ok = FillFromBottom(start, reference, ref rr);
                            break;
                        case DockStyle.PositionFromBottom:
                            start.Height = obj.GetDockHeight();
                            ok = FillFromBottom(start, reference, ref rr);
                            break;
                        case DockStyle.Fill:
                            // Fill ignores the start rectangle and probes outward from the centre
                            // of the reference, and that helper returns true in every case.
                            ok = FindCenterRectangle(reference, ref rr);
                            break;

                        // Fixed styles that the previous pass placed end up here and are left as
                        // they are.
                        default:
                            found = false;
                            break;
                    }

                    // We couldn't find a free raster (maybe the frame was too small for all floating objects? try to position the outer objects anyway)
                    if (!ok)
                    {
                        // Returning skips the remaining inner objects in list order;
                        // PositionLayoutObjects still goes on to place the outer objects.
                        return;
                    }

                    // Flag it and move it to the raster position
                    if (found)
                    {
                        if (!obj.CanOverwrite)
                        {
                            BlockRectangle(rr);
                        }
                        obj.RasterRectangle = rr;
                    }
                }
            }
        }


        // PositionOuterObjects
        // Moves the LayoutObjects outside the main rectangle
        private void PositionOuterObjects()
        {
            Rectangle rect;

            // Each edge slot keeps its own stacking counter. Left and top counters start at 0 and
            // move negative, while right and bottom counters start at the frame width or height
            // and move positive, so objects sharing a slot line up outward from the frame.
            int xLeftTop = 0;
            int xLeftCenter = 0;
            int xLeftBottom = 0;

            int yTopLeft = 0;
            int yTopCenter = 0;
            int yTopRight = 0;

            int xRightTop = m_Frame.Size.Width;
            int xRightCenter = m_Frame.Size.Width;
            int xRightBottom = m_Frame.Size.Width;

            int yBottomLeft = m_Frame.Size.Height;
            int yBottomCenter = m_Frame.Size.Height;
            int yBottomRight = m_Frame.Size.Height;

            // Outer objects shall be placed outside the frame
            foreach (LayoutObject obj in m_OuterLayoutObjects)
            {
                // Ignored objects keep their current raster rectangle and advance no counter.
                if (!obj.Ignore)
                {
                    // The location starts from the data rectangle and the size from the current
                    // raster rectangle. Every dock style listed below overwrites both coordinates,
                    // while any other style keeps the data location.
                    rect = Rectangle.Ceiling(obj.DataRectangle); // Should be the right size
                    rect.Size = obj.RasterRectangle.Size;

                    switch (obj.DockStyle)
                    {
                        case DockStyle.AddLeftTop:
                            // Left slots subtract first and then place, so each object's right
                            // edge touches the one before it; e.g. widths 3 and then 2 give X -3
                            // and then X -5.
                            xLeftTop -= rect.Width;
                            rect.X = xLeftTop;
                            rect.Y = 0;
                            break;

                        case DockStyle.AddLeftCenter:
                            xLeftCenter -= rect.Width;
                            rect.X = xLeftCenter;
                            rect.Y = (m_Frame.Size.Height - rect.Height) / 2;
                            break;

                        case DockStyle.AddLeftBottom:
                            xLeftBottom -= rect.Width;
                            rect.X = xLeftBottom;
                            rect.Y = m_Frame.Size.Height - rect.Height;
                            break;

                        case DockStyle.AddRightTop:
                            // Right slots place first and then add; e.g. on a frame of width 20,
                            // widths 4 and then 3 give X 20 and then X 24.
                            rect.X = xRightTop;
                            xRightTop += rect.Width;
                            rect.Y = 0;
                            break;

                        case DockStyle.AddRightCenter:
                            rect.X = xRightCenter;
                            xRightCenter += rect.Width;
                            rect.Y = (m_Frame.Size.Height - rect.Height) / 2;
                            break;

                        case DockStyle.AddRightBottom:
                            rect.X = xRightBottom;
                            xRightBottom += rect.Width;
                            rect.Y = m_Frame.Size.Height - rect.Height;
                            break;

                        case DockStyle.AddTopLeft:
                            // Top slots subtract first, so each object's bottom edge touches the
                            // previous one, stacking upward from Y 0.
                            yTopLeft -= rect.Height;
                            rect.Y = yTopLeft;
                            rect.X = 0;
                            break;

                        case DockStyle.AddTopCenter:
                            yTopCenter -= rect.Height;
                            rect.Y = yTopCenter;
                            rect.X = (m_Frame.Size.Width - rect.Width) / 2;
                            break;

                        case DockStyle.AddTopRight:
                            yTopRight -= rect.Height;
                            rect.Y = yTopRight;
                            rect.X = m_Frame.Size.Width - rect.Width;
                            break;

                        case DockStyle.AddBottomLeft:
                            // Bottom slots place first at the current counter and then add,
                            // stacking downward from the frame height.
                            rect.Y = yBottomLeft;
                            yBottomLeft += rect.Height;
                            rect.X = 0;
                            break;

                        case DockStyle.AddBottomCenter:
                            rect.Y = yBottomCenter;
                            yBottomCenter += rect.Height;
                            rect.X = (m_Frame.Size.Width - rect.Width) / 2;
                            break;

                        case DockStyle.AddBottomRight:
                            rect.Y = yBottomRight;
                            yBottomRight += rect.Height;
                            rect.X = m_Frame.Size.Width - rect.Width;
                            break;

                        // Corner styles advance both counters of their corner, so a later side
                        // object in either slot stacks beyond the corner object; e.g. a 2 wide, 3
                        // high top-left corner object moves yTopLeft to -3 and xLeftTop to -2.
                        case DockStyle.AddTopLeftCorner:
                            yTopLeft -= rect.Height;
                            xLeftTop -= rect.Width;
                            rect.Y = yTopLeft;
                            rect.X = xLeftTop;
                            break;

                        // The top-right corner takes X from xRightTop before adding its width, and
                        // Y from yTopRight after subtracting its height, following the rules of
                        // the two slots it shares.
                        case DockStyle.AddTopRightCorner:
                            rect.X = xRightTop;
                            yTopRight -= rect.Height;
                            xRightTop += rect.Width;
                            rect.Y = yTopRight;
                            break;

                        case DockStyle.AddBottomLeftCorner:
                            rect.Y = yBottomLeft;
                            yBottomLeft += rect.Height;
                            xLeftBottom -= rect.Width;
                            rect.X = xLeftBottom;
                            break;

                        case DockStyle.AddBottomRightCorner:
                            rect.Y = yBottomRight;
                            rect.X = xRightBottom;
                            yBottomRight += rect.Height;
                            xRightBottom += rect.Width;
                            break;
                    }

                    obj.RasterRectangle = rect;
                }
            }

            // The extents are the farthest counters in each direction. With nothing stacked they
            // stay at 0 and the frame size, so Limits equals the frame. For example, left stacks
            // reaching -5 and right stacks reaching 24 on a 20-wide frame give Limits X -5 and
            // width 29.
            m_xMin = Math.Min(xLeftTop, xLeftBottom);
            m_xMin = Math.Min(xLeftCenter, m_xMin);

            m_xMax = Math.Max(xRightTop, xRightBottom);
            m_xMax = Math.Max(xRightCenter, m_xMax);

            m_yMin = Math.Min(yTopLeft, yTopRight);
            m_yMin = Math.Min(yTopCenter, m_yMin);

            m_yMax = Math.Max(yBottomLeft, yBottomRight);
            m_yMax = Math.Max(yBottomCenter, m_yMax);
        }

        // BlockRectangle
        // Flags the given rectangle as in use
        private void BlockRectangle(Rectangle rect)
        {
            // The origin is clamped before the far edges are trimmed, so width and height are
            // trimmed from the clamped origin and every index stays inside m_Used.
            if (rect.Left < 0)
            {
                rect.X = 0;
            }
            if (rect.Right > m_Used.GetLength(0))
            {
                rect.Width = m_Used.GetLength(0) - rect.Left;
            }
            if (rect.Top < 0)
            {
                rect.Y = 0;
            }
            if (rect.Bottom > m_Used.GetLength(1))
            {
                rect.Height = m_Used.GetLength(1) - rect.Top;
            }

            // Marks columns Left to Right - 1 and rows Top to Bottom - 1; an empty or negative
            // span marks nothing.
            for (int i = rect.Left; i < rect.Right; i++)
            {
                for (int j = rect.Top; j < rect.Bottom; j++)
                {
                    m_Used[i, j] = true;
                }
            }
        }

        #region Dock Algorithms
        // FillFromLeft
        // Returns the biggest rectangle that can be placed at the given startposition
        private bool FillFromLeft(RectangleF start, Rectangle refRect, ref Rectangle rectangle)
        {
            // Start coordinates are relative to refRect and are shifted into grid coordinates, and
            // the run can extend to the reference's right edge; a start width of -1 means take the
            // whole free run, and a positive width caps it.
            int left, right, upper, lower, width, height;
            bool end = false;

            //  Check the parameters of the input rectangle
            left = (int)start.X + refRect.X;
            right = refRect.X + refRect.Width;

            upper = (int)start.Y + refRect.Y;
            lower = (int)start.Bottom + refRect.Y;

            width = (int)start.Width;

            // A start row above the grid or a negative height makes the helper return false, which
            // stops the float pass.
            if (upper < 0 || start.Height < 0)
            {
                return false;
            }

            // Find a free space, if the start position itself is occupied
            if (left < 0)
            {
                // A negative start column means no column was given. left then defaults to the
                // right edge, which is an empty run, unless the scan from column 0 finds a column
                // whose checked rows are all free.
                left = right;
                height = upper;

                // Try to find a free space inside the frame
                for (int i = 0; i < right; i++)
                {
                    if (!m_Used[i, height])
                    {
                        // Found a free spot at the beginning of the rectangle, check the whole rectangle
                        bool flag = true;
                        for (int j = upper + 1; j < lower; j++)
                        {
                            if (m_Used[i, j])
                            {
                                height = j;
                                flag = false;
                                break;
                            }
                        }
                        // Rectangle is free at this position, continue
                        if (flag)
                        {
                            left = i;
                            break;
                        }
                    }
                }
            }

            // Walk right until hitting an edge
            for (int i = left; i < right && !end; i++)
            {
                // Each column from left is tested over rows upper to lower - 1, and the first
                // column with a used cell becomes the exclusive right end. For example, with
                // refRect X 0 and width 10, start X 2, Y 1, height 2, and column 6 used in row 2,
                // right becomes 6, so a fill gives width 4.
                for (int j = upper; j < lower; j++)
                {
                    if (m_Used[i, j])
                    {
                        // Hit an edge, end
                        right = i;
                        end = true;
                        break;
                    }
                }
            }

            // Select the biggest free rectangle that fits
            if (width > 0)
            {
                // A requested width larger than the free run is shrunk to it, so dock width 5 with
                // a run of 4 gives 4; a smaller width is kept, with the rectangle anchored at
                // left.
                if (right - left < width)
                {
                    width = right - left;
                }
            }
            else
            {
                width = right - left;
            }

            // The height is the start height unchanged, because only the horizontal extent is
            // searched.
            rectangle = new Rectangle(left, upper, width, (int)start.Height);
            return true;
        }

        // FillFromRight
        // Returns the biggest rectangle that can be placed at the given startposition
        private bool FillFromRight(RectangleF start, Rectangle refRect, ref Rectangle rectangle)
        {
            int left, right, upper, lower, width, height;
            bool end = false;

            //  Check the parameters of the input rectangle
            left = (int)start.X + refRect.X;
            // Here right is the left boundary of the search (refRect.X), and left is the start
            // column from which the walk moves leftward.
            right = refRect.X;

            upper = (int)start.Y + refRect.Y;
            lower = (int)start.Bottom + refRect.Y;

            width = (int)start.Width;

            if (upper < 0 || start.Height < 0)
            {
                return false;
            }

            // Find a free space, if the start position itself is occupied
            if (left < 0)
            {
                // Without a start column, left defaults to refRect.X, and the scan tests columns
                // from refRect.Width - 1 down to 0, taking the first whose checked cells are free.
                left = right;
                height = upper;

                // Try to find a free space inside the frame
                for (int i = refRect.Width - 1; i >= 0; i--)
                {
                    if (!m_Used[i, height])
                    {
                        // Found a free spot at the beginning of the rectangle, check the whole rectangle
                        bool flag = true;
                        for (int j = upper + 1; j < lower; j++)
                        {
                            if (m_Used[i, j])
                            {
                                height = j;
                                flag = false;
                                break;
                            }
                        }
                        // Rectangle is free at this position, continue
                        if (flag)
                        {
                            left = i;
                            break;
                        }
                    }
                }
            }

            // Walk left until hitting an edge
            for (int i = left; i >= right && !end; i--)
            {
                // Walking left from the start column, the first used cell sets right to the column
                // after it, so right is the inclusive left end of the free run.
                for (int j = upper; j < lower; j++)
                {
                    if (m_Used[i, j])
                    {
                        // Hit an edge, end
                        right = i + 1;
                        end = true;
                        break;
                    }
                }
            }


            // Select the biggest free rectangle that fits
            left++;
            // left has just been incremented to act as the exclusive end. For example, start X 7
            // with column 3 used gives right 4 and left 8, so a fill yields X 4, width 4, while a
            // dock width of 2 sets right to 6 and keeps the rectangle against the start column at
            // X 6.
            if (width > 0)
            {
                if (left - right < width)
                {
                    width = left - right;
                }
                else
                {
                    right = left - width;
                }
            }
            else
            {
                width = left - right;
            }

            rectangle = new Rectangle(right, upper, width, (int)start.Height);
            return true;
        }

        // FillFromTop
        // Returns the biggest rectangle that can be placed at the given startposition
        private bool FillFromTop(RectangleF start, Rectangle refRect, ref Rectangle rectangle)
        {
            int left, right, upper, lower, width, height;
            bool end = false;

            //  Check the parameters of the input rectangle
            left = (int)start.X + refRect.X;
            // The same search turned vertical: the columns left to right - 1 come from start, and
            // rows are walked from upper down to the reference bottom.
            right = (int)start.Right + refRect.X;
            upper = (int)start.Y + refRect.Y;
            lower = refRect.Y + refRect.Height;


            height = (int)start.Height;

            // A negative start column or a negative width makes the helper return false.
            if (left < 0 || start.Width < 0)
            {
                return false;
            }

            // Find a free space, if the start position itself is occupied
            if (upper < 0)
            {
                // Without a start row, upper defaults to the bottom boundary, which is an empty
                // run, unless the scan from row 0 finds a row whose checked cells are free; width
                // here holds the column tested first, not a width.
                upper = lower;
                width = left;

                // Try to find a free space inside the frame
                for (int i = 0; i < lower; i++)
                {
                    if (!m_Used[width, i])
                    {
                        // Found a free spot at the beginning of the rectangle, check the whole rectangle
                        bool flag = true;
                        for (int j = left + 1; j < right; j++)
                        {
                            if (m_Used[j, i])
                            {
                                width = j;
                                flag = false;
                                break;
                            }
                        }
                        // Rectangle is free at this position, continue
                        if (flag)
                        {
                            upper = i;
                            break;
                        }
                    }
                }
            }

            // Walk down until hitting an edge
            for (int i = upper; i < lower && !end; i++)
            {
                // The first row with a used cell in the column span becomes the exclusive bottom.
                // A height of -1 takes the whole run and a positive height is capped by it; e.g.
                // upper 2 with row 7 blocked allows at most 5 rows.
                for (int j = left; j < right; j++)
                {
                    if (m_Used[j, i])
                    {
                        // Hit an edge, end
                        lower = i;
                        end = true;
                        break;
                    }
                }
            }

            // Select the biggest free rectangle that fits
            if (height > 0)
            {
                if (lower - upper < height)
                {
                    height = lower - upper;
                }
            }
            else
            {
                height = lower - upper;
            }

            rectangle = new Rectangle(left, upper, (int)start.Width, height);
            return true;
        }

        // FillFromBottom
        // Returns the biggest rectangle that can be placed at the given startposition
        private bool FillFromBottom(RectangleF start, Rectangle refRect, ref Rectangle rectangle)
        {
            int left, right, upper, lower, width, height;
            bool end = false;

            //  Check the parameters of the input rectangle
            left = (int)start.X + refRect.X;
            right = (int)start.Right + refRect.X;

            upper = (int)start.Y + refRect.Y;
            // lower here is the top boundary (refRect.Y), and upper is the start row from which
            // the walk moves upward.
            lower = refRect.Y;

            height = (int)start.Height;

            if (left < 0 || start.Width < 0)
            {
                return false;
            }

            // Find a free space, if the start position itself is occupied
            if (upper < 0)
            {
                // Without a start row, the scan tests rows from refRect.Height - 1 up to 0 and
                // takes the first whose checked cells are free; otherwise upper stays at
                // refRect.Y.
                upper = lower;
                width = left;

                // Try to find a free space inside the frame
                for (int i = refRect.Height - 1; i >= 0; i--)
                {
                    if (!m_Used[width, i])
                    {
                        // Found a free spot at the beginning of the rectangle, check the whole rectangle
                        bool flag = true;
                        for (int j = left + 1; j < right; j++)
                        {
                            if (m_Used[j, i])
                            {
                                width = j;
                                flag = false;
                                break;
                            }
                        }
                        // Rectangle is free at this position, continue
                        if (flag)
                        {
                            upper = i;
                            break;
                        }
                    }
                }
            }

            // Walk up until hitting an edge
            for (int i = upper; i >= lower && !end; i--)
            {
                // The first used row sets lower to the row below it, which is the inclusive top of
                // the free run.
                for (int j = left; j < right; j++)
                {
                    if (m_Used[j, i])
                    {
                        // Hit an edge, end
                        lower = i + 1;
                        end = true;
                        break;
                    }
                }
            }


            // Select the biggest free rectangle that fits
            upper++;
            // upper has just been incremented to act as the exclusive end. A positive height no
            // larger than the run sets lower to upper - height, so the rectangle stays against the
            // start row; e.g. start Y 9 and height 3 give rows 7 to 9.
            if (height > 0)
            {
                if (upper - lower < height)
                {
                    height = upper - lower;
                }
                else
                {
                    lower = upper - height;
                }
            }
            else
            {
                height = upper - lower;
            }

            rectangle = new Rectangle(left, lower, (int)start.Width, height);
            return true;
        }

        // FindCenterRectangle
        // Returns the biggest rectangle in the center
        private bool FindCenterRectangle(Rectangle refRect, ref Rectangle rect)
        {
           // Only the row through midY and the column through midX are probed, each outward from
           // the centre. The result reaches the nearest used cell on those lines or the reference
           // edge, and cells off those two lines are not checked.
           int midX, midY;

            int left = refRect.Left;
            int right = refRect.Right;
            int top = refRect.Top;
            int bottom = refRect.Bottom;

            // For example, reference 0, 0, 10, 6 gives centre cell (5, 3); with column 2 used in
            // row 3 and nothing else on those lines, the result is X 3, Y 0, width 7, height 6.
            midX = (left + right) / 2;
            midY = (top + bottom) / 2;

     
            for (int i = midX; i >= refRect.Left; i--)
            {
                if (m_Used[i, midY])
                {
                    left = i + 1;
                    break;
                }
            }
            for (int i = midX; i < refRect.Right; i++)
            {
                if (m_Used[i, midY])
                {
                    right = i;
                    break;
                }
            }
            for (int i = midY; i >= refRect.Top; i--)
            {
                if (m_Used[midX, i])
                {
                    top = i + 1;
                    break;
                }
            }
            for (int i = midY; i < refRect.Bottom; i++)
            {
                if (m_Used[midX, i])
                {
                    bottom = i;
                    break;
                }
            }

            rect = new Rectangle(left, top, right - left, bottom - top);
            return true;
        }

        #endregion Dock Algorithms

        #endregion PRIVATE FUNCTIONS





    }
}
