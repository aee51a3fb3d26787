using System;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// This EventArgs is for raising and handling the AxisrangeChanged-event.
    /// </summary>
    public class AxisRangeChangedEventArgs: EventArgs
    {
        #region -> Private Members

        /// <summary>
        /// Held by value. The setter lets a handler change the range that later handlers and the
        /// raiser read from this same args object.
        /// </summary>
        private TimeSpan m_axisRange;
        #endregion

        #region -> Public properties

        /// <summary>
        /// Returns or sets the new AxisRange
        /// </summary>
        /// <value> This contains the new AxisRange </value>
        public TimeSpan AxisRange
        {
            get { return m_axisRange; }
            set { m_axisRange = value; }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="AxisRange">This initializes the EventArgs with the new AxisRange</param>
        public AxisRangeChangedEventArgs(TimeSpan AxisRange)
        {
            m_axisRange = AxisRange;
        }
    }
}
