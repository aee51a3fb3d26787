/*
 * Keeps a diagram's axis controls in the base list and also files each axis into side lists (left,
 * right, top, bottom) and flat vertical and horizontal lists. AddAxis puts one axis into these
 * lists and applies its font and size. It can shrink the other orientation so the plot keeps its
 * size, then EqualAxisSizes gives all axes of one orientation the same length. SortContainer
 * rebuilds the side and flat lists from the base list whenever they are out of order or hold a
 * misplaced axis. The SetMinMax methods turn a pixel range into new value ranges on every axis of
 * one orientation. The grid methods read gridline positions from the central vertical axes and the
 * first horizontal axis.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    internal class ContainerAxisControls : List<AxisControl>, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Flat lists of every vertical (left and right) and every horizontal (top and bottom)
        /// axis, in the order they were filed; EqualAxisSizes and the SetMinMax methods work on
        /// these.
        /// </summary>
        private List<AxisControl> m_listVerticalAxis = new List<AxisControl>();
        private List<AxisControl> m_listHorizontalAxis = new List<AxisControl>();

        /// <summary>
        /// Each entry is a list holding exactly one axis in the shown code; the comparators and
        /// GetCentralVerticalAxis use only element [0].
        /// </summary>
        private List<List<AxisControl>> m_listBottomAxis = new List<List<AxisControl>>();
        private List<List<AxisControl>> m_listTopAxis = new List<List<AxisControl>>();
        private List<List<AxisControl>> m_listLeftAxis = new List<List<AxisControl>>();
        private List<List<AxisControl>> m_listRightAxis = new List<List<AxisControl>>();
        private Font m_font;
        /// <summary>
        /// Set to true by AddAxis and SortContainer as soon as at least one vertical and one
        /// horizontal axis are both filed.
        /// </summary>
        private bool m_layout;

        /// <summary>
        /// Pixel offsets readable by callers; the Y offset is added to both ends of the pixel range
        /// in SetMinMaxVerticalAxis.
        /// </summary>
        private int m_xLayoutOffset;
        private int m_yLayoutOffset;

        #endregion

        #region Properties

        public List<List<AxisControl>> ListBottomAxis
        {
            get { return this.m_listBottomAxis; }
        }
        public List<List<AxisControl>> ListLeftAxis
        {
            get { return this.m_listLeftAxis; }
        }
        public List<List<AxisControl>> ListRightAxis
        {
            get { return this.m_listRightAxis; }
        }
        public List<AxisControl> ListVerticalAxis
        {
            get { return this.m_listVerticalAxis; }
        }
        public List<AxisControl> ListHorizontalAxis
        {
            get { return this.m_listHorizontalAxis; }
        }
        public Font Font
        {
            // The value is cloned, so the caller keeps ownership of the font it passes in, and
            // Dispose releases only the container's copy.
            set { this.m_font = (Font)value.Clone(); }
        }

        public int YLayoutOffset
        {
            get { return this.m_yLayoutOffset; }
        }
        
        public int XLayoutOffset
        {
            get { return this.m_xLayoutOffset; }
        }
        public bool Layout
        {
            get { return this.m_layout; }
        }

        #endregion

        enum CentralAxisType
        {
            Data,
            Time,
            Digital
        };

        #region Constructors

        public ContainerAxisControls()
        {
            this.m_font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        }


        public ContainerAxisControls(Font font)
        {
            if (this.m_font != null)
                this.m_font.Dispose();

            this.m_font = (Font)font.Clone();
        }

        /// <summary>
        /// Releases the container's font and sets it to null, so AddAxis must not run after this.
        /// </summary>
        public void Dispose()
        {
            this.m_font.Dispose();
            this.m_font = null;
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Files the axis by its Position, gives it font and size, and with keepDiagramSize
        /// shortens the opposite orientation by the new axis's thickness. It finishes by equalizing
        /// sizes, so it is the usual entry point for adding axes rather than Add.
        /// </summary>
        public void AddAxis(AxisControl axis, bool keepDiagramSize)
        {
            // An axis whose ID is already present is ignored, so the first axis added with a given
            // ID is kept.
            if (this.GetAxis(axis.ID) != null)
            {
                return;
            }

            // The axis is wrapped in its own one-element list so that the side lists can be sorted
            // by the position of element [0].
            List<AxisControl> tmpList = new List<AxisControl>();
            tmpList.Add(axis);

            switch (axis.Position)
            {
                case Positioning.Right:
                    this.m_listRightAxis.Add(tmpList);
                    this.m_listVerticalAxis.Add(axis);
                    if (this.m_listHorizontalAxis.Count > 0)
                    {
                        this.m_layout = true;
                    }
                    break;
                case Positioning.Left:
                    this.m_listLeftAxis.Add(tmpList);
                    this.m_listVerticalAxis.Add(axis);
                    if (this.m_listHorizontalAxis.Count > 0)
                    {
                        this.m_layout = true;
                    }
                    break;
                case Positioning.Bottom:
                    this.m_listBottomAxis.Add(tmpList);
                    this.m_listHorizontalAxis.Add(axis);
                    if (this.m_listVerticalAxis.Count > 0)
                    {
                        this.m_layout = true;
                    }
                    break;
                case Positioning.Top:
                    this.m_listTopAxis.Add(tmpList);
                    this.m_listHorizontalAxis.Add(axis);
                    if (this.m_listVerticalAxis.Count > 0)
                    {
                        this.m_layout = true;
                    }
                    break;
            }

            // All axes first receive the container font; only non-digital axes are then sized from
            // it.
            axis.Font = this.m_font;

            this.Add(axis);

            // Exact type check, so a subclass of DigitalAxisControl takes the else branch and is
            // sized like any other axis.
            if (axis.GetType() == typeof(DigitalAxisControl))
            {
                Font tmpFont = new Font(this.m_font.FontFamily, 8F);
                axis.Font = tmpFont;
            }
            else
            {
                axis.Size = axis.CalculateSize(this.m_font);
            }

            // For example, horizontal axes 400 px wide plus a new 50 px wide left axis become 350
            // px wide, so the total width stays the same.
            if (keepDiagramSize)
            {
                switch (axis.Position)
                {
                    case Positioning.Right:                    
                    case Positioning.Left:
                        foreach (AxisControl h in m_listHorizontalAxis)
                        {                            
                            h.Width = h.Width - axis.Width;                                 
                        }
                        break;

                    case Positioning.Top:
                    case Positioning.Bottom:
                        foreach (AxisControl v in m_listVerticalAxis)
                        {
                            v.Height = v.Height - axis.Height;
                        }
                        break;
                }
            }

            // Runs after any shrinking so that all horizontal axes end with one common width and
            // all vertical axes with one common height.
            EqualAxisSizes();            
        }

        /// <summary>
        /// Returns true only if the lists were rebuilt. The intended order is left axes by falling
        /// X, right axes by rising X and bottom axes by rising Y.
        /// </summary>
        public bool SortContainer()
        {
            bool checkSort = false;

            // CompareAxisListByXLocation returns 1 when the first X is smaller, so a positive
            // result means two left axes are in rising X order and the list needs sorting.
            for (int i = 0; i < m_listLeftAxis.Count - 1; i++)
            {
                if (CompareAxisListByXLocation(m_listLeftAxis[i], m_listLeftAxis[i + 1]) > 0)
                {
                    checkSort = true;                    
                    break;
                }                
            }

            // A negative result means a right axis lies further right than the next one, which
            // breaks the rising X order.
            for (int i = 0; i < m_listRightAxis.Count - 1; i++)
            {
                if (CompareAxisListByXLocation(m_listRightAxis[i], m_listRightAxis[i + 1]) < 0)
                {                                        
                    checkSort = true;                                        
                    break;
                }                
            }

            // A negative result means a bottom axis lies lower than the next one, which breaks the
            // rising Y order.
            for (int i = 0; i < m_listBottomAxis.Count - 1; i++)
            {
                if (CompareAxisListByYLocation(m_listBottomAxis[i], m_listBottomAxis[i + 1]) < 0)
                {                                        
                    checkSort = true;                                        
                    break;
                }                
            }
            // An axis whose Position changed since it was filed also forces a rebuild.
            foreach (List<AxisControl> l in m_listLeftAxis)
                foreach (AxisControl a in l)
                {
                    if (a.Position == Positioning.Right || a.Position == Positioning.Bottom)
                    {
                        checkSort = true;
                        break;
                    }
                }

            foreach (List<AxisControl> l in m_listRightAxis)
                foreach (AxisControl a in l)
                {
                    if (a.Position == Positioning.Left || a.Position == Positioning.Bottom)
                    {
                        checkSort = true;
                        break;
                    }
                }
            
            if (checkSort)
            {
                this.m_listRightAxis.Clear();
                this.m_listLeftAxis.Clear();
                this.m_listBottomAxis.Clear();
                this.m_listTopAxis.Clear();

                this.m_listVerticalAxis.Clear();
                this.m_listHorizontalAxis.Clear();

                
                EqualAxisSizes();

                // Refills all lists from the base list in its insertion order, using each axis's
                // current Position.
                foreach (AxisControl axis in this)
                {
                    List<AxisControl> tmpList = new List<AxisControl>();
                    tmpList.Add(axis);
                    switch (axis.Position)
                    {
                        case Positioning.Right:
                            this.m_listRightAxis.Add(tmpList);
                            this.m_listVerticalAxis.Add(axis);
                            if (this.m_listHorizontalAxis.Count > 0)
                            {
                                this.m_layout = true;
                            }
                            break;
                        case Positioning.Left:
                            this.m_listLeftAxis.Add(tmpList);
                            this.m_listVerticalAxis.Add(axis);
                            if (this.m_listHorizontalAxis.Count > 0)
                            {
                                this.m_layout = true;
                            }
                            break;
                        case Positioning.Bottom:
                            this.m_listBottomAxis.Add(tmpList);
                            this.m_listHorizontalAxis.Add(axis);
                            if (this.m_listVerticalAxis.Count > 0)
                            {
                                this.m_layout = true;
                            }
                            break;
                        case Positioning.Top:
                            this.m_listTopAxis.Add(tmpList);
                            this.m_listHorizontalAxis.Add(axis);
                            if (this.m_listVerticalAxis.Count > 0)
                            {
                                this.m_layout = true;
                            }
                            break;
                    }
                }

                EqualAxisSizes();

                // The comparator sorts by falling X, so left axes at X 10 and 60 become [60, 10].
                // For right and bottom, Reverse turns this into rising X and rising Y.
                this.m_listLeftAxis.Sort(CompareAxisListByXLocation);
                this.m_listRightAxis.Sort(CompareAxisListByXLocation);
                this.m_listRightAxis.Reverse();

                this.m_listBottomAxis.Sort(CompareAxisListByYLocation);
                this.m_listBottomAxis.Reverse();
            }
            
            return checkSort;
        }

        #region Layout methods
        /// <summary>
        /// Each pixel bound is moved by the axis's own LegendBuffer before conversion. For example,
        /// minPixel 100 with LegendBuffer 40 is read at pixel 140.
        /// </summary>
        public void SetMinMaxHorizontalAxis(int minPixel, int maxPixel)
        {
            m_listHorizontalAxis.ForEach(delegate(AxisControl axis)
            {
                int xMin = minPixel + axis.LegendBuffer;
                int xMax = maxPixel + axis.LegendBuffer;

                // Exact type check. Date-time axes convert pixels to DateTime values and also
                // refresh their label range; every other type uses the numeric conversion.
                if (axis.GetType() == typeof(DateTimeAxisControl))
                {
                    DateTime min = (axis as DateTimeAxisControl).GetDateTimeValueAtPosition(xMin);
                    DateTime max = (axis as DateTimeAxisControl).GetDateTimeValueAtPosition(xMax);

                    //set affected horizontal axises
                    (axis as DateTimeAxisControl).SetMinMaxValue(min, max);
                    (axis as DateTimeAxisControl).zoom_setLabelAxisRange();
                }                
                else
                {
                    double min = axis.GetValueAtPosition(xMin);
                    double max = axis.GetValueAtPosition(xMax);

                    //set affected horizontal axises
                    axis.SetMinMaxValue(min, max);                    
                }                
            });
        }

        /// <summary>
        /// The same Y offset is applied to all vertical axes. Date-time and digital axes are called
        /// through their own types; all others go through the AxisControl methods.
        /// </summary>
        public void SetMinMaxVerticalAxis(int minPixel, int maxPixel)
        {
            float l_yMin = minPixel + m_yLayoutOffset;
            float l_yMax = maxPixel + m_yLayoutOffset;

            m_listVerticalAxis.ForEach(delegate(AxisControl axis)
            {
                if (axis.GetType() == typeof(DateTimeAxisControl))
                {
                    DateTime min = (axis as DateTimeAxisControl).GetDateTimeValueAtPosition(l_yMin);
                    DateTime max = (axis as DateTimeAxisControl).GetDateTimeValueAtPosition(l_yMax);

                    //set affected vertical axises
                    (axis as DateTimeAxisControl).SetMinMaxValue(min, max);
                }
                else if (axis.GetType() == typeof(DigitalAxisControl))
                {
                    double min = (axis as DigitalAxisControl).GetValueAtPosition(l_yMin);
                    double max = (axis as DigitalAxisControl).GetValueAtPosition(l_yMax);

                    //set affected vertical axises
                    (axis as DigitalAxisControl).SetMinMaxValue(min, max);
                }
                else
                {
                    double min = axis.GetValueAtPosition(l_yMin);
                    double max = axis.GetValueAtPosition(l_yMax);

                    //set affected vertical axises
                    axis.SetMinMaxValue(min, max);
                }
            });
        }
    

        #endregion

        /// <summary>
        /// Returns the first left axis list, or else the first right one. It requires at least one
        /// vertical axis, because indexing an empty right list throws ArgumentOutOfRangeException.
        /// </summary>
        public List<AxisControl> GetCentralVerticalAxis()
        {
            if (m_listLeftAxis.Count > 0)
                return m_listLeftAxis[0];
            else
                return m_listRightAxis[0];
        }

        /// <summary>
        /// The first horizontal axis in filing order counts as the main X axis; null if there is
        /// none.
        /// </summary>
        public AxisControl GetMainXAxis()
        {
            if (m_listHorizontalAxis != null && m_listHorizontalAxis.Count > 0)
                return m_listHorizontalAxis[0];

            return null;
        }
        /// <summary>
        /// Joins the grid positions of the axes in the central vertical list; this relies on the
        /// same precondition as GetCentralVerticalAxis.
        /// </summary>
        public List<float> CalculateHorizontalGridValues()
        {
            List<float> gridValues = new List<float>();
            List<AxisControl> verticalAxis = GetCentralVerticalAxis();

            foreach (AxisControl axis in verticalAxis)
            {
                gridValues.AddRange(axis.GetGrid());
            }


            return gridValues;
        }

        /// <summary>
        /// Needs at least one horizontal axis, because indexing an empty list throws.
        /// </summary>
        public List<float> CalculateVerticalGridValues()
        {
            return m_listHorizontalAxis[0].GetGrid();
        }

        /// <summary>
        /// Equalize the width of horizontal axises.
        /// Equalize the height of vertical axises.
        /// </summary>
        public void EqualAxisSizes()
        {
            Int32 width = -1;
            Int32 height = -1;

            //Equalize the width of horizontal axises.
            m_listHorizontalAxis.ForEach(delegate(AxisControl axis)
            {
                width = Math.Max(width, axis.Width);
            });
            m_listHorizontalAxis.ForEach(delegate(AxisControl axis)
            {
                axis.Width = width;
            });

            //Equalize the height of vertical axises.
            width = -1;
            height = -1;
            m_listVerticalAxis.ForEach(delegate(AxisControl axis)
            {
                height = Math.Max(height, axis.Height);
            });
            m_listVerticalAxis.ForEach(delegate(AxisControl axis)
            {
                axis.Height = height;
            });
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Reversed order: returns 1 when a1 lies left of a2, so List.Sort puts larger X first.
        /// </summary>
        private static int CompareAxisListByXLocation(List<AxisControl> a1, List<AxisControl> a2)
        {
            if (a1[0].Location.X < a2[0].Location.X)
                return 1;
            else if (a1[0].Location.X == a2[0].Location.X)
                return 0;
            return -1;
        }

        /// <summary>
        /// Reversed order as well: a1 higher on screen (smaller Y) than a2 returns 1, so List.Sort
        /// puts larger Y first.
        /// </summary>
        private static int CompareAxisListByYLocation(List<AxisControl> a1, List<AxisControl> a2)
        {
            if (a1[0].Location.Y < a2[0].Location.Y)
                return 1;
            else if (a1[0].Location.Y == a2[0].Location.Y)
                return 0;
            
            return -1;
        }

        #endregion

        /// <summary>
        /// Linear search of the base list by exact ID; returns null when no axis matches.
        /// </summary>
        internal AxisControl GetAxis(string xAxisID)
        {
            foreach (AxisControl a in this)
            {
                if (a.ID == xAxisID)
                {
                    return a;
                }
            }
            return null;
        }

    }
}
