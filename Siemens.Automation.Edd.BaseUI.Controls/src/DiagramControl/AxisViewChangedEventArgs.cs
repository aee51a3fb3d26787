/*
 * Carries a new visible range of an axis, given by its left and right ends, plus an optional
 * caller tag, to handlers of an axis view change. Two internal fields travel with it: a pixel
 * offset that stays NaN unless the four-argument constructor sets it, and an update-now flag that
 * no constructor sets, so it starts false.
 */
using System;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>Event args.</summary>
    public class AxisViewChangedEventArgs : EventArgs
    {
        private double m_viewMin;
        private double m_viewMax;
        private object m_tag;
        internal double PixelOffset = double.NaN;
        internal bool UpdateNow;

        /// <summary>The left end of the view.</summary>
        public double ViewMin
        {
            get
            {
                return m_viewMin;
            }
            set
            {
                m_viewMin = value;
            }
        }

        /// <summary>The right end of the view.</summary>
        public double ViewMax
        {
            get
            {
                return m_viewMax;
            }
            set
            {
                m_viewMax = value;
            }
        }

        /// <summary>User tag.</summary>
        public object Tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                m_tag = value;
            }
        }

        public AxisViewChangedEventArgs(double min, double max)
        {
            m_viewMin = min;
            m_viewMax = max;
        }

        /// <summary>
        /// The tag is stored as given, and PixelOffset keeps its NaN value; only the overload below
        /// replaces it.
        /// </summary>
        public AxisViewChangedEventArgs(double min, double max, object tag)
        {
            m_viewMin = min;
            m_viewMax = max;
            m_tag = tag;
        }

        public AxisViewChangedEventArgs(double min, double max, object tag, double pixeloffset)
        {
            m_viewMin = min;
            m_viewMax = max;
            m_tag = tag;
            this.PixelOffset = pixeloffset;
        }
    }
}
