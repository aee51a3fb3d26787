#region Using directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
#endregion

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Diagram ruler
    /// </summary>
    internal abstract class Ruler : IDisposable
    {
        #region Vars
        /// <summary>
        /// Indicates whether or not the The Ruler is visible
        /// </summary>
        private bool m_enabled;

        /// <summary>
        /// Last state
        /// </summary>
        protected bool m_lastActive;

        /// <summary>
        /// Is true if the ruler is active (not the same as m_lastActive). Needed to set the last ruler inactive if you start to click on another one
        /// </summary>
        private bool m_rulerMove;

        /// <summary>
        /// Position of the ruler in the diagramm (x- / y-coordinate)
        /// </summary>
        protected float m_position;

        /// <summary>
        /// The color of the ruler
        /// </summary>
        protected Pen m_ruler_pen;

        /// <summary>
        /// The color of the active ruler
        /// </summary>
        protected Pen m_ruler_pen_active;

        /// <summary>
        /// same rectangle as the token_rectangle, but their organization is different
        /// </summary>
        protected Rectangle m_handle_rectangle;

        /// <summary>
        /// The string that contains the x-values of all curves the ruler touches
        /// </summary>
        protected CurveValue m_positionString = new CurveValue("", "", new PointF(0.0f, 0.0f), false);

        /// <summary>
        /// A list that contains the the string, including the value and the position, of all curves the ruler touches
        /// </summary>
        protected List<CurveValue> m_listCurveStrings = new List<CurveValue>();

        /// <summary>
        /// The color of the rectangle ruler handle
        /// </summary>
        protected Pen m_handle_pen = new Pen(SystemColors.ControlDark, 2.0f);

        #endregion vars
        #region Delegates

        protected UserControl m_curveArea;

        protected ContainerCurveDiagramItem m_contCurves;

        protected ContainerAxisControls m_contAxis;
        #endregion Delegates

        #region Constructors
        /// <summary>
        /// Creates an instance for the class ruler
        /// </summary>
        /// <param name="contAxis">Container of axes with diagram configuration</param>
        /// <param name="curveArea">Matrix of the diagram</param>
        /// <param name="position">position of the Ruler</param>
        public Ruler(ContainerAxisControls contAxis, UserControl curveArea, ContainerCurveDiagramItem contCurves, int position)
        {
            // position is the starting x (VRuler) or y (HRuler) in curve-area pixels and is taken
            // without range checks. The Position setters later accept only 1 to size - 2.
            m_contAxis = contAxis;
            m_curveArea = curveArea;
            m_contCurves = contCurves;
            m_position = position;

            // Both pens are derived from the curve area's ForeColor at construction. The active
            // pen uses alpha 130 instead of 80, so it looks stronger. Later ForeColor changes do
            // not reach these pens.
            m_ruler_pen = new Pen(Color.FromArgb(80, m_curveArea.ForeColor), 2f);
            m_ruler_pen_active = new Pen(Color.FromArgb(130, m_curveArea.ForeColor), 2f);
        }
        #endregion Constructors
        #region Properties
        /// <summary>
        /// position of the Ruler (sets and returns by the HRuler and
        /// the VRuler object the corresponding X / Y-coordinate of the mouse position)
        /// </summary>
        public abstract PointF Position { get; set; }

        /// <summary>
        /// True if this ruler is active (not visible)
        /// </summary>
        public bool RulerMove
        {
            get
            {
                return m_rulerMove;
            }
            set
            {
                m_rulerMove = value;
            }
        }

        /// <summary>
        /// True if this ruler last activ
        /// </summary>
        public bool LastActive
        {
            get
            {
                return m_lastActive;
            }
            set
            {
                m_lastActive = value;
            }
        }

        /// <summary>
        /// True if this ruler is visible
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                m_enabled = value;
            }
        }

        /// <summary>
        /// True if ruler is standing on park position.
        /// </summary>
        public bool InParkPosition
        {
            get
            {
                // Any position below 2 pixels counts as parked. The setters reject values below 1,
                // so a drag can still reach 1 to 2 and park. A position of 0 only comes from the
                // constructor.
                if (m_position < 2.0f)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion Properties
        #region Functions
        public void Dispose()
        {
            // Disposing any ruler clears ActiveRulerString on every curve, not only the text this
            // ruler wrote.
            foreach (CurveDiagramItem curve in m_contCurves)
            {
                curve.ActiveRulerString = "";
            }
            if (m_handle_pen != null)
            {
                m_handle_pen.Dispose();
                m_handle_pen = null;
            }

            if (m_ruler_pen != null)
            {
                m_ruler_pen.Dispose();
                m_ruler_pen = null;
            }

            if (m_ruler_pen_active != null)
            {
                m_ruler_pen_active.Dispose();
                m_ruler_pen_active = null;
            }
        }
        /// <summary>
        /// Draw the diagram ruler
        /// </summary>
        /// <param name="g">Graphics object</param>
        public abstract void Print(Graphics g);
        /// <summary>
        /// Returns true ,if position of the mouse inside the
        /// corresponding Ruler
        /// </summary>
        public abstract bool IsTouched(Point mousePosition);

        /// <summary>
        /// Create a new vertical or horizontal Ruler
        /// </summary>
        public abstract Ruler Clone();
        #endregion Funktionen
    }

    /// <summary>
    /// horizontal Ruler
    /// </summary>
    internal class HRuler : Ruler
    {
        public HRuler(ContainerAxisControls contAxis, UserControl curveArea,ContainerCurveDiagramItem contCurves, int position) : base(contAxis, curveArea, contCurves, position)
        {
            // The handle is a 7 x 7 square at the left edge, around the ruler's y-position.
            m_handle_rectangle = new Rectangle(new Point(0, (int)(m_position - 5)), new Size(7, 7));
        }

        #region Functions
        /// <summary>
        /// Sets the y-position
        /// </summary>
        public override PointF Position
        {
            // Y-Pos = mouseposition.Y
            get
            {
                return new PointF(0, m_position);
            }
            // mouseposition.Y = Y-Pos
            set
            {
                // Values closer than 1 pixel to the top or 2 pixels to the bottom are ignored, and
                // the ruler keeps its old position. With Height 300, y must lie in 1 to 298.
                if (value.Y > m_curveArea.Height - 2 || value.Y < 1)
                {
                    return;
                }

                m_position = value.Y;
                // The handle spans position - 4 to position + 3, so it sits roughly centred on the
                // ruler.
                m_handle_rectangle = new Rectangle(new Point(0, (int)(m_position - 4)), new Size(7, 7));
                // After a move the old curve values no longer apply. With an empty list, Print
                // draws no labels.
                m_listCurveStrings.Clear();
                m_listCurveStrings = new List<CurveValue>();
            }
        }

        /// <summary>
        /// Returns true ,if position of the mouse inside ruler
        /// </summary>
        public override bool IsTouched(Point mousePosition)
        {
            // This is a strict 5-pixel band. At position 100, integer mouse y values 96 to 104
            // hit, while 95 and 105 do not.
            if (mousePosition.Y < m_position + 5 && mousePosition.Y > m_position - 5)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Create a new ruler of this kind
        /// </summary>
        public override Ruler Clone()
        {
            // The copy keeps the same axes, area and curves. Its position is truncated to int
            // (42.7 becomes 42), and its active and move flags start false.
            return new HRuler(this.m_contAxis, this.m_curveArea, this.m_contCurves, (int)this.m_position);
        }
        /// <summary>
        /// Draw the diagram ruler
        /// </summary>
        /// <param name="g">Graphics object</param>
        public override void Print(Graphics g)
        {
            if (m_lastActive)
            {
                // Two parallel lines at position - 2 and position + 1 mark the ruler. The handle
                // is gold when the ruler was last active and white otherwise.
                g.DrawLine(m_ruler_pen_active,new PointF(0, m_position-2),new PointF(m_curveArea.Width, m_position-2));
                g.DrawLine(m_ruler_pen_active, new PointF(0, m_position +1), new PointF(m_curveArea.Width, m_position +1));
                g.FillRectangle(Brushes.Goldenrod, m_handle_rectangle);
                g.DrawRectangle(m_handle_pen, m_handle_rectangle);
            }
            else
            {
                g.DrawLine(m_ruler_pen, new PointF(0, m_position - 2), new PointF(m_curveArea.Width, m_position - 2));
                g.DrawLine(m_ruler_pen, new PointF(0, m_position + 1), new PointF(m_curveArea.Width, m_position + 1));
                g.FillRectangle(Brushes.White, m_handle_rectangle);
                g.DrawRectangle(m_handle_pen, m_handle_rectangle);
            }
            // Labels are skipped near the park position (5 pixels or less) and for entries whose y
            // is NaN.
            if (m_listCurveStrings.Count > 0 && m_position > 5)
            {
                foreach (CurveValue cs in m_listCurveStrings)
                {
                    if (!double.IsNaN(cs.Location.Y))
                    {
                        // A backdrop in the background colour with alpha 150, sized to the
                        // measured text, keeps the label readable over curves and grid.
                        g.FillRectangle(new SolidBrush(Color.FromArgb(150, m_curveArea.BackColor)), new RectangleF(cs.Location, TextRenderer.MeasureText(cs.XValueString, m_curveArea.Font)));
                        // Values that fall on an actual data point are underlined.
                        if (cs.IsDataPoint)
                        {
                            g.DrawString(cs.XValueString, new Font(m_curveArea.Font, FontStyle.Underline), new SolidBrush(m_curveArea.ForeColor), cs.Location);
                        }
                        else
                        {
                            g.DrawString(cs.XValueString, m_curveArea.Font, new SolidBrush(m_curveArea.ForeColor), cs.Location);
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// vertical ruler
    /// </summary>
    internal class VRuler : Ruler
    {
        /// <summary>
        /// Create a instance of the class ruler
        /// </summary>
        /// <param name="contAxis">Container of axes with diagram configuration</param>
        /// <param name="curveArea">Matrix of the diagram</param>
        /// <param name="position">position of the Ruler</param>
        public VRuler(ContainerAxisControls contAxis, UserControl curveArea, ContainerCurveDiagramItem contCurves, int position) : base(contAxis, curveArea, contCurves, position)
        {
            // The handle is a 7 x 7 square at the top edge, around the ruler's x-position.
            m_handle_rectangle = new Rectangle(new Point((int)(m_position - 5), 0), new Size(7, 7));
        }

        #region Functions
        /// <summary>
        /// Returns true ,if position of the mouse inside ruler
        /// </summary>
        public override bool IsTouched(Point mousePosition)
        {
            // Same strict 5-pixel band as HRuler, applied to the x-coordinate.
            if (mousePosition.X < m_position + 5 && mousePosition.X > m_position - 5)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Create a new ruler of this kind
        /// </summary>
        public override Ruler Clone()
        {
            return new VRuler(this.m_contAxis, this.m_curveArea, this.m_contCurves, (int)this.m_position);
        }
        /// <summary>
        /// Draw the ruler 
        /// </summary>
        /// <param name="g">Graphics</param>
        public override void Print(Graphics g)
        {
            if (m_lastActive)
            {
                g.DrawLine(m_ruler_pen_active, new PointF(m_position - 2, 0), new PointF(m_position - 2, m_curveArea.Height));
                g.DrawLine(m_ruler_pen_active, new PointF(m_position + 1, 0), new PointF(m_position + 1, m_curveArea.Height));
                g.FillRectangle(Brushes.Goldenrod, m_handle_rectangle);
                g.DrawRectangle(new Pen(SystemColors.ControlDark, 2.0f), m_handle_rectangle);
            }
            else
            {
                g.DrawLine(m_ruler_pen, new PointF(m_position - 2, 0), new PointF(m_position - 2, m_curveArea.Height));
                g.DrawLine(m_ruler_pen, new PointF(m_position + 1, 0), new PointF(m_position + 1, m_curveArea.Height));
                g.FillRectangle(Brushes.White, m_handle_rectangle);
                g.DrawRectangle(m_handle_pen, m_handle_rectangle);
            }
            // Print the string which contains the x-value of the ruler in the lower right corner.
            if (m_position > 5)
            {
                // The axis value label at the bottom is only drawn once the ruler has left the
                // park range.
                g.DrawString(m_positionString.XValueString, m_curveArea.Font, new SolidBrush(m_curveArea.ForeColor), m_positionString.Location);
            }

            // Labels are drawn from a copy of the list, so clearing or refilling
            // m_listCurveStrings does not alter the set being enumerated here.
            List<CurveValue> temp_m_listCurveStrings = new List<CurveValue>();
            if (m_listCurveStrings.Count > 0 && m_position > 5)
            {
                temp_m_listCurveStrings.AddRange(m_listCurveStrings);
                lock (temp_m_listCurveStrings)
                {
                    foreach (CurveValue cs in temp_m_listCurveStrings)
                    {
                        // Entries with a NaN or infinite y have no drawable location and are
                        // skipped.
                        if (!double.IsNaN(cs.Location.Y) && !float.IsInfinity(cs.Location.Y) )
                        {
                            g.FillRectangle(new SolidBrush(Color.FromArgb(150, m_curveArea.BackColor)), new RectangleF(cs.Location, TextRenderer.MeasureText(cs.XValueString, m_curveArea.Font)));
                            if (cs.IsDataPoint)
                            {
                                g.DrawString(cs.XValueString, new Font(m_curveArea.Font, FontStyle.Underline), new SolidBrush(m_curveArea.ForeColor), cs.Location);
                            }
                            else
                            {
                                g.DrawString(cs.XValueString, m_curveArea.Font, new SolidBrush(m_curveArea.ForeColor), cs.Location);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Sets the x-position
        /// </summary>
        public override PointF Position
        {
            // X-Pos = mouseposition.X
            get
            {
                return new PointF(m_position, 0);
            }
            // mouseposition.X = X-Pos and sets the ruler values
            set
            {
                // Only x from 1 to Width - 2 is accepted. Any other value leaves position, handle
                // and labels unchanged.
                if (value.X > m_curveArea.Width - 2 || value.X < 1)
                {
                    return;
                }

                m_position = value.X;
                m_handle_rectangle = new Rectangle(new Point((int)(m_position - 4), 0), new Size(7, 7));

                // Without a main x-axis the position and handle still move, but the value labels
                // keep their previous contents.
                AxisControl mainXAxis = m_contAxis.GetMainXAxis();
                if (mainXAxis == null)
                {
                    return;
                }

                // This is an exact type match, as in DataRequiredEventArgs. The lookup position is
                // the ruler x plus the axis's LegendBuffer.
                if (mainXAxis.GetType() == typeof(DateTimeAxisControl))
                {
                    m_positionString.XValueString = ((m_contAxis.GetMainXAxis()) as DateTimeAxisControl)
                        .GetDateTimeValueAtPosition(m_position + m_contAxis.GetMainXAxis().LegendBuffer).ToString();
                }
                else
                {
                    // Numeric values get three decimals, so 12.5 becomes "12.500". The current
                    // culture decides the decimal sign.
                    m_positionString.XValueString = m_contAxis.GetMainXAxis()
                        .GetValueAtPosition(m_position + m_contAxis.GetMainXAxis().LegendBuffer).ToString("0.000");
                }

                // The bottom label sits 1 pixel right of the ruler and one font height plus 2
                // pixels above the lower edge.
                m_positionString.Location = new PointF(m_position + 1, m_curveArea.Height - m_curveArea.Font.Height - 2);

                SizeF size = TextRenderer.MeasureText(m_positionString.XValueString, m_curveArea.Font);
                // If the label would cross the right edge, it moves to the left side of the ruler.
                if (m_positionString.Location.X + size.Width > m_curveArea.Width)
                {
                    // Location is a field of a class instance, so this changes the stored label in
                    // place.
                    m_positionString.Location.X -= size.Width;
                }

                // Filled by CurveValueAt_X through ref. The code below relies on a true result
                // having appended that curve's entry as the last element.
                List<CurveValue> curveStrings = new List<CurveValue>();

                foreach (CurveDiagramItem curve in m_contCurves)
                {
                    // Hidden curves get no label, and their ActiveRulerString is left as it is.
                    if (curve.ItemVisibel)
                    {
                        if (curve.CurveValueAt_X(m_position, ref curveStrings))
                        {
                            // Only the last active ruler writes the curve's status text, as "Y: X"
                            // from the entry just added.
                            if (LastActive)
                            {
                                curve.ActiveRulerString = curveStrings[curveStrings.Count - 1].YValueString + ": " + curveStrings[curveStrings.Count - 1].XValueString;
                            }
                        }
                        else
                        {
                            // A miss clears the status text, again only for the last active ruler.
                            if(LastActive)
                            {
                                curve.ActiveRulerString = "";
                            }
                        }
                    }
                }

                foreach (CurveValue cs in curveStrings)
                {
                    size = TextRenderer.MeasureText(cs.XValueString, m_curveArea.Font);
                    // Labels that would cross the right edge move left by their width and up one
                    // line.
                    if (cs.Location.X + size.Width > m_curveArea.Width)
                    {
                        cs.Location.X -= size.Width;
                        cs.Location.Y -= m_curveArea.Font.Height;
                    }

                }
                // The list is refilled in place, so the list object itself stays the same.
                m_listCurveStrings.Clear();
                m_listCurveStrings.AddRange(curveStrings);
            }
        }
    }
    #region CurveValue
    /// <summary>
    /// This struct contains the position of the ruler in the curve as well as the coresponding value
    /// This is needed to print the value at the ruler position starting from the correct position and not just the mousepos
    /// </summary>
    internal class CurveValue
    {
        /// <summary>
        /// These are public fields, not properties, because the rulers change Location.X and
        /// Location.Y in place. On a property of struct type that assignment would not compile.
        /// </summary>
        public string XValueString;
        public string YValueString;
        public PointF Location;
        public bool IsDataPoint;
        public int Index; // Index of the point with nonNAN value before the ruler position

        /// <summary>
        /// Index stays 0 with this constructor.
        /// </summary>
        public CurveValue(string v, string y, PointF l, bool d)
        {
            XValueString = v;
            YValueString = y;
            Location = l;
            IsDataPoint = d;
        }

        public CurveValue(string v, string y, PointF l, bool d, int i)
        {
            XValueString = v;
            YValueString = y;
            Location = l;
            IsDataPoint = d;
            Index = i;
        }
    }
    #endregion CurveValue
}
