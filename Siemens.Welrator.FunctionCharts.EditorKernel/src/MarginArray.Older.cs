/*
 * Keeps the margin controls placed on the editor in one list and passes editor events on to them.
 * Lookups, refreshes, size and visibility changes and draw-order updates go to each margin in list
 * order. Margins are added only through AddMargin. ClearList takes them out of the editor's
 * foreground controls, while Dispose disposes them.
 */
using System.Collections.Generic;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// This class handles the array of margins placed on the editor.
    /// Since the margin does not have to be on the same place as a chart this is not
    /// possible with controls
    /// </summary>
    internal class MarginArray
    {
        #region Fields

        /// <summary>
        /// Editor whose ForegroundControls collection ClearList removes the margins from.
        /// </summary>
        private readonly WiringEditor m_WiringEditor;
        /// <summary>
        /// Margins in the order AddMargin received them; every loop below visits them in this
        /// order.
        /// </summary>
        private readonly List<Margin> m_MarginList;

        #endregion Fields

        #region Constructors

        public MarginArray(WiringEditor wiringEditor)
        {
            m_WiringEditor = wiringEditor;
            m_MarginList = new List<Margin>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Asks the margins in list order and returns the first entry any of them reports for the
        /// connector; null when none holds it or the list is empty.
        /// </summary>
        public MarginEntry FindEntry(IELConnector entry)
        {
            foreach (Margin margin in m_MarginList)
            {
                MarginEntry retvalue = margin.FindEntry(entry);

                if (retvalue != null)
                {
                    return retvalue;
                }
            }

            return null;
        }

        public void ClearList()
        {
            foreach (Margin margin in m_MarginList)
            {
                // Only detaches each margin from the editor's foreground controls; the margins are
                // not disposed here, which Dispose does instead.
                m_WiringEditor.ForegroundControls.Remove(margin);
            }

            m_MarginList.Clear();
        }

        public void Refresh()
        {
            foreach (Margin margin in m_MarginList)
            {
                margin.Refresh();
            }
        }

        public void AddMargin(Margin margin)
        {
            m_MarginList.Add(margin);
        }

        public void SizeChanged(int leftMarginWidth, int rightMarginWidth)
        {
            foreach (Margin margin in m_MarginList)
            {
                margin.SizeChanged(leftMarginWidth, rightMarginWidth);
            }
        }

        public void VisibilityRectChanged(Rectangle rect)
        {
            foreach (Margin margin in m_MarginList)
            {
                margin.VisibilityRectChanged(rect);
            }
        }

        public void UpdateDrawOrder()
        {
            foreach (Margin margin in m_MarginList)
            {
                margin.UpdateDrawOrder();
            }
        }

        /// <summary>
        /// Both outputs start as null and stay null when no margin belongs to the page. Every
        /// margin of the page is visited, so a later match replaces an earlier one on the same
        /// side.
        /// </summary>
        public void GetMarginsOfPage(int page, out Margin leftMargin, out Margin rightMargin)
        {
            leftMargin = null;
            rightMargin = null;
            foreach (Margin margin in m_MarginList)
            {
                int marginPage = margin.GetPage();

                if (marginPage == page)
                {
                    // Any position other than Left is taken as the right margin.
                    if (margin.MarginPosition == CfcGlobals.MarginPosition.Left)
                    {
                        leftMargin = margin;
                    }
                    else
                    {
                        rightMargin = margin;
                    }
                }
            }
        }

        public IEnumerator<Margin> GetEnumerator()
        {
            return m_MarginList.GetEnumerator();
        }

        #endregion Methods

        #region IDisposable Members

        /// <summary>
        /// Disposes every margin and then empties the list; unlike ClearList it leaves the editor's
        /// foreground controls untouched.
        /// </summary>
        public void Dispose()
        {
            if (m_MarginList != null)
            {
                foreach (Margin margin in m_MarginList)
                {
                    margin.Dispose();
                }

                m_MarginList.Clear();
            }
        }

        #endregion IDisposable Members

        #region Properties

        public int Count
        {
            get
            {
                return m_MarginList.Count;
            }
        }

        #endregion Properties
    }
}
