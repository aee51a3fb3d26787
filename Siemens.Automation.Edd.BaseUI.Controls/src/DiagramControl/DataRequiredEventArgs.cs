using System;
using System.Collections.Generic;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// DataRequiredEventArgs is used for the DataRequired event in ContainerCurveDiagramItem
    /// </summary>
    public class DataRequiredEventArgs : EventArgs
    {
        private string m_axisID;
        private object m_axisTag;
        private double m_xMin, m_xMax;
        DateTime m_xMinTime, m_xMaxTime;
        private int m_maxDatapoints;
        private List<string> m_listCurveID = new List<string>();
        #region Constructors
        /// <summary>
        /// xAxis must not be null, because its ID is read at once. Which range fields are filled
        /// depends on the exact axis type. The others keep their defaults: 0 or default(DateTime).
        /// </summary>
        public DataRequiredEventArgs(AxisControl xAxis, int maxDatapoints, List<string> curveID)
        {
            m_maxDatapoints = maxDatapoints;

            m_axisID = xAxis.ID;
            m_axisTag = xAxis.Tag;

            // This is an exact type match, so a class derived from DateTimeAxisControl takes the
            // numeric branch below.
            if (xAxis.GetType() == typeof(DateTimeAxisControl))
            {
                m_xMinTime = (xAxis as DateTimeAxisControl).MinValue;
                m_xMaxTime = (xAxis as DateTimeAxisControl).MaxValue;
            }
            else if (xAxis.GetType() == typeof(DigitalAxisControl))
            {
                // Digital axes do not use any min or max values so it's not necessary to set them.
            }
            else
            {
                // Numeric axes fill only XMin and XMax, so XMinTime and XMaxTime stay at
                // default(DateTime).
                m_xMin = xAxis.MinValue;
                m_xMax = xAxis.MaxValue;
            }
            // The caller's list is kept by reference, not copied, so later changes to it show in
            // ListCurveID. Null leaves an empty list.
            if (curveID != null)
            {
                m_listCurveID = curveID;
            }
        }

        /// <summary>
        /// Constructor without the curveItem
        /// </summary>
        public DataRequiredEventArgs(string axisID, DateTime xmin, DateTime xmax, int maxDatapoints_, List<string> curveID_)
        {
            // This is the time-range variant. AxisTag stays null and XMin and XMax stay 0.
            m_maxDatapoints = maxDatapoints_;
            m_axisID = axisID;
            m_xMinTime = xmin;
            m_xMaxTime = xmax;

            if (curveID_ != null)
            {
                m_listCurveID = curveID_;
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// ID from the DateTimeAxisControl
        /// </summary>
        public string AxisID
        {
            get
            {
                return m_axisID;
            }
        }

        /// <summary>
        /// Tag of the x-axis.
        /// If no tag is coupled with the xAXis to which the curve is connected The m_axisTag will be empty,
        /// </summary>
        public object AxisTag
        {
            get
            {
                return m_axisTag;
            }
        }
        
        /// <summary>
        /// Minimum value of the x-axis
        /// </summary>
        public double XMin
        {
            get
            {
                return m_xMin;
            }
        }

        /// <summary>
        /// Maximum value of the x-axis
        /// </summary>
        public double XMax
        {
            get
            {
                return m_xMax;
            }
        }

        /// <summary>
        /// Minimum value of the x-axis
        /// </summary>
        public DateTime XMinTime
        {
            get
            {
                return m_xMinTime;
            }
        }

        /// <summary>
        /// Maximum value of the x-axis
        /// </summary>
        public DateTime XMaxTime
        {
            get
            {
                return m_xMaxTime;
            }
        }

        /// <summary>
        /// Maximum datapoints that the curve can handle
        /// </summary>
        public int MaxDatapoints
        {
            get
            {
                return m_maxDatapoints;
            }
        }

        /// <summary>
        /// List of ID for the requested curves
        /// </summary>
        public List<string> ListCurveID
        {
            get
            {
                return m_listCurveID;
            }
        }
        #endregion
    }
}
