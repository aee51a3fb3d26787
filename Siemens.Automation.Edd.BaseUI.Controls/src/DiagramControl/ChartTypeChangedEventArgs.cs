using System;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// This EventArgs is for raising and handling the ChartTypeChanged-event.
    /// </summary>
    public class ChartTypeChangedEventArgs: EventArgs
    {
        #region -> Private Members

        /// <summary>
        /// ChartType can be set, so a handler can change the value that later handlers and the
        /// raiser read from this same args object.
        /// </summary>
        private ChartType m_chartType;
        #endregion

        #region -> Public properties

        /// <summary>
        /// Returns the new ChartType
        /// </summary>
        /// <value> This contains the new ChartType </value>
        public ChartType ChartType
        {
            get { return m_chartType; }
            set { m_chartType = value; }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newChartType">This initializes the new ChartType</param>
        public ChartTypeChangedEventArgs(ChartType newChartType)
        {
            m_chartType = newChartType;
        }
    }
}
