/*
 * Abstract base for the relation bars: a UserControl holding the full range, the visible window
 * and the thumb rectangle r in client coordinates. Setting the range or the window calls the
 * virtual calculate, which derived bars override to lay out r and the grips. While a drag is in
 * progress these setters skip the layout so the dragged position is not overwritten, and mouse-up
 * redoes it. OnPaint draws the track frame, the filled thumb and, when enabled, the grip lines.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    #region -> Public classes

    /// <summary>
    /// represents the abstract RelationBar
    /// </summary>
    internal abstract class RelationBar : UserControl
    {

        #region -> Memebres

        /// <summary>
        /// End points of the three grip lines: p1x is the centre line, and p2x and p3x lie 2 pixels
        /// to either side.
        /// </summary>
        protected Point grab_p21;
        protected Point grab_p22;
        protected Point grab_p31;
        protected Point grab_p32;

        protected PointF grab_p11 = Point.Empty,
        grab_p12 = Point.Empty;

        /// <summary>
        /// Thumb rectangle, shared with OnPaint and the mouse handlers. A zero width or height
        /// suppresses drawing and grip placement.
        /// </summary>
        protected Rectangle r = new Rectangle(0, 0, 10, 10);

        protected Color color1 = Color.FromArgb(255, 217, 217, 217);
        protected Color color2 = Color.FromArgb(255, 217, 217, 217);
        protected LinearGradientBrush gradientBrush;
        protected double m_minValue;
        protected double m_maxValue;
        protected float m_MinVisible;
        protected float m_MaxVisible;

        /// <summary>
        /// True from a press on the thumb until mouse-up.
        /// </summary>
        protected bool m_isDragged;

        /// <summary>
        /// Distance from the thumb's leading edge to the point where it was grabbed.
        /// </summary>
        protected int m_MouseDragPoint;

        /// <summary>
        /// Gets or sets the minimal value, which represents the RelationBar
        /// </summary>
        public double MinValue
        {
            get
            {
                return m_minValue;
            }
            set
            {
                // During a drag the new range is stored but not laid out; the next mouse-up does
                // the layout.
                if (m_isDragged == false)
                {
                    m_minValue = value;
                    calculate();
                }
                else
                {
                    m_minValue = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the maximal value, which represents the RelationBar
        /// </summary>
        public double MaxValue
        {
            get
            {
                return m_maxValue;
            }
            set
            {
                if (m_isDragged == false)
                {
                    m_maxValue = value;
                    calculate();
                }
                else
                {
                    m_maxValue = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the visible area
        /// </summary>
        public float MinVisible
        {
            get { return m_MinVisible; }
            set
            {
                // During a drag a new visible bound is dropped, not stored.
                if (m_isDragged == false)
                {
                    m_MinVisible = value;
                    calculate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the visible area
        /// </summary>
        public float MaxVisible
        {
            get { return m_MaxVisible; }
            set
            {
                if (m_isDragged == false)
                {
                    m_MaxVisible = value;
                    calculate();
                }
            }
        }
        
        #endregion
        #region -> Function calls

        public RelationBar()
        {
			BackColor = Color.FromArgb(255, 175, 175, 175);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends any drag and lays the thumb out again from the stored values, which also
            // applies range changes that arrived during the drag.
            m_isDragged = false;
            calculate();
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // This local rectangle is the track frame, inset 1 pixel; the field this.r is the
            // thumb.
            Rectangle r = this.ClientRectangle;
            r.Inflate(-1, -1);

            e.Graphics.DrawRectangle(SystemPens.ControlDark, r);

            if (this.r.Width <= 0 || this.r.Height <= 0)
                return;

            e.Graphics.FillRectangle(gradientBrush, this.r);
            e.Graphics.DrawRectangle(new Pen(color2), this.r);
            if (this.Enabled)
            {
                e.Graphics.DrawLine(SystemPens.ControlDark, grab_p11, grab_p12);
                e.Graphics.DrawLine(SystemPens.ControlDark, grab_p21, grab_p22);
                e.Graphics.DrawLine(SystemPens.ControlDark, grab_p31, grab_p32);
            }
        }

        /// <summary>
        /// The base does no layout; derived bars place r and the grips here.
        /// </summary>
        protected virtual void calculate()
        {

        }

        #endregion
    }
    #endregion
}
