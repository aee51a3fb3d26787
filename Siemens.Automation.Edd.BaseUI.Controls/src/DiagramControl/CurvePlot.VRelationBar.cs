/*
 * Vertical counterpart of HRelationBar. The thumb runs along the height, with its top and bottom
 * following MinVisible and MaxVisible in proportion to the range. Dragging it moves the visible
 * window with the span unchanged and raises RelationBarMovedEvent; mouse-up handling comes from
 * RelationBar.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// represents the vertical RelationBar
    /// </summary>
    internal class VRelationBar : RelationBar
    {
        #region -> Public Eventhadlers

        /// <summary>
        /// Represents the Eventhandler
        /// </summary>
        /// <param name="minVisible"></param>
        /// <param name="maxVisible"></param>
        public delegate void RelationBarMoved(float minVisible, float maxVisible);
        /// <summary>
        /// Represents the Eventhandler
        /// </summary>
        public event RelationBarMoved RelationBarMovedEvent;

        #endregion

        #region -> Function calls

        public VRelationBar()
        {
            gradientBrush = new LinearGradientBrush(r, color1, color2, 0f);
        }

        protected override void calculate()
        {
            // Example: Height 106, range 0..100 and visible 20..70 give max 100, top min(23, 93) =
            // 23 and bottom max(73, 33) = 73. The caps keep the thumb at least 10 pixels tall and
            // inside the track, and a zero range uses the fixed span 0..10.
            float max = this.Height - 6;
            float minSize = 10;
            float delta = (float)m_maxValue - (float)m_minValue;
            float diff = m_MaxVisible - m_MinVisible;
            float percentage = max / delta * diff;

            float startbegin, end;

            if (delta != 0)
            {
                startbegin = Math.Min((float)(MinVisible - MinValue) / delta * max + 3, max + 3 - minSize);
                end = Math.Max((float)(MaxVisible - MinValue) / delta * max + 3, startbegin + minSize);
            }
            else
            {
                startbegin = 0;
                end = 10;
            }

            this.r = Rectangle.FromLTRB(2, (int)startbegin, Width - 3, (int)end);
            if (r.Width <= 0 || r.Height <= 0)
                return;
            this.setGrabPoints();
        }
        /// <summary>
        /// Grips are horizontal lines at the thumb's vertical centre and 2 pixels above and below
        /// it, inset 1 pixel from each side.
        /// </summary>
        protected void setGrabPoints()
        {
            grab_p11.Y = (float)(r.Top + (r.Height / 2));
            grab_p11.X = (float)(r.Left + 1);

            grab_p12.Y = (float)(r.Top + (r.Height / 2));
            grab_p12.X = (float)(r.Right - 1);

            grab_p21.Y = r.Top + (r.Height / 2) - 2;
            grab_p21.X = r.Left + 1;

            grab_p22.Y = r.Top + (r.Height / 2) - 2;
            grab_p22.X = r.Right - 1;

            grab_p31.Y = r.Top + (r.Height / 2) + 2;
            grab_p31.X = r.Left + 1;

            grab_p32.Y = r.Top + (r.Height / 2) + 2;
            grab_p32.X = r.Right - 1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a press within the thumb's vertical span starts a drag.
            if (e.Y < r.Top || e.Y > r.Bottom)
                return;
            m_isDragged = true;
            m_MouseDragPoint = e.Y - r.Top;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_isDragged == true)
            {
                // Moves that would bring the top to 2 or less, or the bottom to Height - 2 or
                // more, are ignored.
                if (e.Y - m_MouseDragPoint <= 2 || e.Y - m_MouseDragPoint + r.Height >= this.Height - 2)
                    return;
                r.Location = new Point(r.Left, e.Y - m_MouseDragPoint);
                if (r.Width <= 0 || r.Height <= 0)
                    return;
                this.setGrabPoints();
                float diff = (float)m_maxValue - (float)m_minValue;
                float maxWidth = this.Height - 4;
                float oldMin = m_MinVisible;
                float oldMax = m_MaxVisible;
                // Uses the same mapping as the horizontal bar, along Height - 4 pixels. The event
                // is raised with the new maximum as its first argument and the new minimum as its
                // second.
                this.m_MinVisible = (diff / maxWidth) * (r.Top - 2) - (float)m_minValue * -1;
                this.m_MaxVisible = m_MinVisible + (oldMax - oldMin);
                if (RelationBarMovedEvent != null)
                    RelationBarMovedEvent(m_MaxVisible, m_MinVisible);
                Invalidate();
            }
        }
        #endregion
    }
}
