/*
 * Horizontal bar whose thumb rectangle shows which part of the range MinValue..MaxValue is
 * visible. calculate sizes and places the thumb from the range and the visible window, and
 * setGrabPoints puts three grip lines at its centre. Dragging the thumb moves it within the track,
 * derives a new MinVisible with the span unchanged, and raises RelationBarMovedEvent with the new
 * minimum and maximum.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// represents the horizontal RelationBar
    /// </summary>
    internal class HRelationBar : RelationBar
    {
        #region -> Public Eventhadlers

        /// <summary>
        /// Represents the Eventhandler
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l12"></param>
        public delegate void RelationBarMoved(float l1, float l12);
        /// <summary>
        /// Represents the Eventhandler
        /// </summary>
        public event RelationBarMoved RelationBarMovedEvent;
        
        #endregion

        #region -> Function calls

        public HRelationBar()
        {
            // The brush is built from the initial 10x10 rectangle with a 90 degree gradient angle,
            // and it is not rebuilt when the thumb moves.
            gradientBrush = new LinearGradientBrush(r, color1, color2, 90f);
        }

        protected override void calculate()
        {
            // A zero or NaN range cannot be scaled, so a fixed rectangle is used instead.
            float diff = (float)m_maxValue - (float)m_minValue;
            if ((diff == 0) || (float.IsNaN(diff)))
            {
                this.r = new Rectangle(2, 2, Math.Max(1, Height - 5), Math.Max(1, Width - 5));
                if (r.Width <= 0 || r.Height <= 0)
                    return;
                this.setGrabPoints();
                return;
            }
            // Example: range 0..100, visible 20..70 and Width 103 give percentage 0.5 and width
            // max(10, 0.5 * 100 - 5) = 45.
            float percentage = (m_MaxVisible - m_MinVisible) / diff;
            float maxWidth = this.Width - 3;

            float width = Math.Max(10, percentage * maxWidth - 5);
            // minVal is how far the range reaches below zero, and 0 for a range starting at or
            // above zero. The left edge is capped at maxWidth - width so the thumb stays inside
            // the track.
            float minVal = Math.Min((float)m_minValue, 0) * -1;
            float centimal = ((minVal / diff) * (m_MaxVisible - m_MinVisible)) + 2;

            this.r = new Rectangle((int)Math.Min(maxWidth - width, centimal), 2, (int)width, Math.Max(1, Height - 5));
            if (r.Width <= 0 || r.Height <= 0)
                return;
            this.setGrabPoints();

        }

        /// <summary>
        /// Grips are centred on the thumb at offsets 0, -2 and +2 pixels, each inset 1 pixel from
        /// the top and bottom.
        /// </summary>
        protected void setGrabPoints()
        {
            this.grab_p11.X = (float)(this.r.Left + (this.r.Width / 2));
            this.grab_p11.Y = (float)(this.r.Top + 1);
            this.grab_p12.X = (float)(this.r.Left + (this.r.Width / 2));
            this.grab_p12.Y = (float)(this.r.Bottom - 1);
            this.grab_p21.X = this.r.Left + (this.r.Width / 2) - 2;
            this.grab_p21.Y = this.r.Top + 1;
            this.grab_p22.X = this.r.Left + (this.r.Width / 2) - 2;
            this.grab_p22.Y = this.r.Bottom - 1;
            this.grab_p31.X = this.r.Left + (this.r.Width / 2) + 2;
            this.grab_p31.Y = this.r.Top + 1;
            this.grab_p32.X = this.r.Left + (this.r.Width / 2) + 2;
            this.grab_p32.Y = this.r.Bottom - 1;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_isDragged = false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A press outside the thumb's horizontal span does not start a drag. The stored grab
            // offset keeps the thumb from jumping to the cursor.
            if (e.X < r.Left || e.X > r.Right)
                return;
            m_isDragged = true;
            m_MouseDragPoint = e.X - r.Left;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_isDragged == true)
            {
                // Moves that would put the thumb left of x = 2 or past Width - 3 are ignored, as
                // is any move while the range is NaN.
                if (e.X - m_MouseDragPoint < 2 || e.X - m_MouseDragPoint + r.Width > this.Width - 3)
                    return;
                if (Double.IsNaN(m_minValue) || Double.IsNaN(m_maxValue))
                    return;
                r.Location = new Point(e.X - m_MouseDragPoint, r.Top);
                if (r.Width <= 0 || r.Height <= 0)
                    return;
                this.setGrabPoints();
                float diff = (float)m_maxValue - (float)m_minValue;
                float maxWidth = this.Width - 4;
                float oldMin = m_MinVisible;
                float oldMax = m_MaxVisible;
                // Maps the pixel offset back to a value. For range 0..100, Width 104 and left edge
                // 52, MinVisible = 100 / 100 * 50 + 0 = 50, and MaxVisible keeps the old span.
                this.m_MinVisible = (diff / maxWidth) * (r.Left - 2) - (float)m_minValue * -1;
                this.m_MaxVisible = m_MinVisible + (oldMax - oldMin);
                if (RelationBarMovedEvent != null)
                    RelationBarMovedEvent(m_MinVisible, m_MaxVisible);
                Invalidate();
            }
        }


        #endregion
    }
}
