/*
 * Mutable value type holding page settings for arranging: margin width, page size, and the number
 * of page rows and columns. Being a struct it is copied on assignment, so a method that must
 * return changes, such as ArrangeObjects, receives it by ref.
 */
using System.Drawing;


namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Auxiliary class to control the layout of the printing of function charts
    /// </summary>
    public struct WiringEditorArrangeInformation
    {
        /// <summary>
        /// A default instance has all fields zero, e.g. Rows 0, Columns 0 and a 0x0 PageSize; no
        /// property checks the values it stores.
        /// </summary>
        int m_MarginWidth;
        Size m_PageSize;
        int m_Rows;
        int m_Columns;

        public int MarginWidth
        {
            get
            {
                return m_MarginWidth;
            }
            set
            {
                 m_MarginWidth = value;
            }
        }

        public Size PageSize
        {
            get
            {
                return m_PageSize;
            }
            set
            {
                m_PageSize = value;
            }
        }

        public int Rows
        {
            get
            {
                return m_Rows;
            }
            set
            {
                m_Rows = value;
            }
        }

        public int Columns
        {
            get
            {
                return m_Columns;
            }
            set
            {
                m_Columns = value;
            }
        }
    }
}
