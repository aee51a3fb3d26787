/*
 * Lays out linked objects on a grid of columns and rows, then converts that grid into page-aware
 * pixel positions. SubnetManager wraps each IArrangeObject in an ArrangeObject that carries its
 * input index and its resolved source and sink links. It then keeps splitting one connected group
 * (a Subnet) off the working list until the list is empty. Each Subnet places objects in columns
 * by following sources that have a lower index, puts each object in the first free row of its
 * column, and records the widest object per column and the tallest per row. Subnets are stacked
 * down the page: the running y coordinate is passed by reference from one Subnet to the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// One connected group of objects; each group is arranged as a unit below the group before it.
    /// </summary>
    internal sealed class Subnet
    {
        /// <summary>
        /// Objects in the order the walk reached them; m_Occupied maps a column to the rows already
        /// taken in it.
        /// </summary>
        private List<ArrangeObject> m_Objects;
        private List<ArrangeObject> m_StartObjects;
        private Dictionary<int, List<int>> m_Occupied;
        /// <summary>
        /// Column widths and row heights are keyed by grid index and only ever raised to the
        /// largest object placed there.
        /// </summary>
        private Dictionary<int, int> m_ColumnWidths;
        private Dictionary<int, int> m_RowHeights;

        /// <summary>
        /// Moves the group reachable from the first list element out of the shared list. Because
        /// each call removes at least that element, the loop in CreateSubnets ends.
        /// </summary>
        public Subnet(List<ArrangeObject> arrangeObjects)
        {
            m_Objects = new List<ArrangeObject>();
            m_Occupied = new Dictionary<int, List<int>>();
            m_ColumnWidths = new Dictionary<int, int>();
            m_RowHeights = new Dictionary<int, int>();
            ArrangeObject start = arrangeObjects[0];
            AddObject(start, arrangeObjects, 0);
            AddSources(start, arrangeObjects);
            AddSinks(start, arrangeObjects);
            FindStartObjects();
        }

        #region Internal Members

        /// <summary>
        /// Start objects are placed in column 0 on consecutive free rows, then every other object
        /// gets its cell, and finally the cells become pixel locations. yStart comes back as the y
        /// position after this group.
        /// </summary>
        internal void Arrange(ref int yStart, IArrangeInformation arrangeInformation)
        {
            int yStart1 = 0;
            foreach (ArrangeObject arrangeObject in m_StartObjects)
            {
                AdjustObjectPosition(arrangeObject, 0, ref yStart1);
                // The reference parameter already points at the row that was actually claimed, so
                // adding one sends the next start object to the row below it.
                yStart1 = yStart1 + 1;
            }
            foreach (ArrangeObject arrangeObject in m_Objects)
            {
                CalculatePosition(arrangeObject);
            }
            SetControlLocations(arrangeInformation, ref yStart);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks depth-first in both directions. An object is only taken while it is still in the
        /// shared list, and AddObject removes it, so each object joins once and cycles end.
        /// </summary>
        private void AddSources(ArrangeObject start, List<ArrangeObject> arrangeObjects)
        {
            int iIndex;
            foreach (ArrangeObject ao in start.Sources)
            {
                iIndex = arrangeObjects.IndexOf(ao);
                if (iIndex >= 0)
                {
                    AddObject(ao, arrangeObjects, iIndex);
                    AddSources(ao, arrangeObjects);
                    AddSinks(ao, arrangeObjects);
                }
            }
        }

        private void AddSinks(ArrangeObject start, List<ArrangeObject> arrangeObjects)
        {
            int iIndex;
            foreach (ArrangeObject ao in start.Sinks)
            {
                iIndex = arrangeObjects.IndexOf(ao);
                if (iIndex >= 0)
                {
                    AddObject(ao, arrangeObjects, iIndex);
                    AddSources(ao, arrangeObjects);
                    AddSinks(ao, arrangeObjects);
                }
            }
        }

        /// <summary>
        /// Removes by position when the index is known and by reference otherwise, so the object
        /// cannot be found again by later walks.
        /// </summary>
        private void AddObject(ArrangeObject arrangeObject, List<ArrangeObject> arrangeObjects, int index)
        {
            m_Objects.Add(arrangeObject);
            if(index < 0)
                arrangeObjects.Remove(arrangeObject);
            else
                arrangeObjects.RemoveAt(index);
        }

        private void FindStartObjects()
        {
            m_StartObjects = new List<ArrangeObject>();
            foreach (ArrangeObject ao in m_Objects)
            {
                FindStartObjects(ao);
            }
        }

        /// <summary>
        /// An object becomes a start object when none of its sources has a lower index. The
        /// recursion only goes to lower indices, so it always ends, and Contains prevents
        /// duplicates.
        /// </summary>
        private void FindStartObjects(ArrangeObject start)
        {
            bool noSinks = true;
            foreach (ArrangeObject ao in start.Sources)
            {
                if (ao.Index < start.Index)
                {
                    FindStartObjects(ao);
                    noSinks = false;
                }
            }
            if (noSinks && !m_StartObjects.Contains(start))
            {
                m_StartObjects.Add(start);
            }
        }

        /// <summary>
        /// A non-negative XPosition means the object is already placed. Every object without an
        /// earlier source was put in column 0 as a start object, so any object reaching the loop
        /// has at least one earlier source.
        /// </summary>
        private void CalculatePosition(ArrangeObject act)
        {
            int iYPos = -1;
            int iXPos = act.XPosition;
            if (iXPos >= 0)
                return;
            foreach (ArrangeObject sink in act.Sources)
            {
                if (sink.Index < act.Index)
                {
                    if (sink.XPosition < 0)
                        CalculatePosition(sink);
                    // The column is one past the rightmost earlier source. Example: sources in
                    // columns 0 and 2 put the object in column 3.
                    if (iXPos < sink.XPosition + 1)
                        iXPos = sink.XPosition + 1;
                    // The search for a free row starts at the row of the first earlier source.
                    if (iYPos < 0)
                        iYPos = sink.YPosition;
                }
            }
            AdjustObjectPosition(act, iXPos, ref iYPos);
        }

        /// <summary>
        /// Claims the first free row at or below yPos in column xPos and returns that row through
        /// the reference parameter. Example: if column 1 already holds rows 0 and 1, a request for
        /// row 0 gets row 2.
        /// </summary>
        private void AdjustObjectPosition(ArrangeObject obj, int xPos, ref int yPos)
        {
            //mehrere Controls parallel in Spalte?
            List<int> Liste;
            if (!m_Occupied.TryGetValue(xPos, out Liste))
            {
                Liste = new List<int>();
                m_Occupied.Add(xPos, Liste);
            }

            while (Liste.Contains(yPos))
                yPos++;
            Liste.Add(yPos);
            // Positions only grow, so an object first marked at -1 takes the claimed cell.
            if (obj.XPosition < xPos)
                obj.XPosition = xPos;
            if (obj.YPosition < yPos)
                obj.YPosition = yPos;
            int Width;
            int Width1 = obj.Object.Bounds.Width;
            if (m_ColumnWidths.TryGetValue(xPos, out Width))
            {
                if (Width1 > Width)
                {
                    // Removing and adding again replaces the stored width with the larger one.
                    m_ColumnWidths.Remove(xPos);
                    m_ColumnWidths.Add(xPos, Width1);
                }
            }
            else
                m_ColumnWidths.Add(xPos, Width1);
            int Height;
            int Height1 = obj.Object.Bounds.Height;
            if (m_RowHeights.TryGetValue(yPos, out Height))
            {
                if (Height1 > Height)
                {
                    m_RowHeights.Remove(yPos);
                    m_RowHeights.Add(yPos, Height1);
                }
            }
            else
                m_RowHeights.Add(yPos, Height1);
        }

        /// <summary>
        /// Turns grid indices into pixel starts. A column that would cross the right edge of the
        /// current page starts on the next page after the margin, and a row that would cross the
        /// bottom of the page starts on the next page. yPos carries the running height in and out.
        /// </summary>
        private void SetControlLocations(IArrangeInformation arrangeInformation, ref int yPos)
        {
            List<int> columnStarts;
            List<int> rowStarts;

            int xPos = arrangeInformation.MarginWidth + SubnetManager.ColumnMarginSpacing + 3;
            int maxX = arrangeInformation.PageSize.Width - arrangeInformation.MarginWidth;
            // for vertical spacing of the start values of the next subnet.
            int maxY = ((yPos / arrangeInformation.PageSize.Height) + 1) * arrangeInformation.PageSize.Height;

            columnStarts = new List<int>();
            rowStarts = new List<int>();
            // Column indices are read from 0 to Count-1, so the keys recorded in
            // AdjustObjectPosition are looked up by index.
            for (int x = 0; x < m_ColumnWidths.Count; x++)
            {
                if (xPos + m_ColumnWidths[x] > maxX)
                {
                    xPos = maxX + 2 * arrangeInformation.MarginWidth + SubnetManager.ColumnMarginSpacing + 3;
                    maxX = maxX + arrangeInformation.PageSize.Width;
                }
                columnStarts.Add(xPos);
                xPos = xPos + m_ColumnWidths[x] + SubnetManager.ColumnHorizontalSpacing;
            }

            for (int y = 0; y < m_RowHeights.Count; y++)
            {
                if (yPos + m_RowHeights[y] > maxY)
                {
                    yPos = maxY + SubnetManager.ArrangeObjectVerticalSpacing;
                    maxY = maxY + arrangeInformation.PageSize.Height;
                }
                rowStarts.Add(yPos);
                yPos = yPos + m_RowHeights[y] + SubnetManager.ArrangeObjectVerticalSpacing;
            }

            // The page counts reached here can only raise the totals stored in arrangeInformation,
            // never lower them.
            int columns = xPos / arrangeInformation.PageSize.Width + 1;
            int rows = yPos / arrangeInformation.PageSize.Height + 1;
            if (arrangeInformation.Rows < rows)
                arrangeInformation.Rows = rows;
            if (arrangeInformation.Columns < columns)
                arrangeInformation.Columns = columns;
            foreach(ArrangeObject ao in m_Objects)
            {
                // Each object takes the pixel start of its column and of its row.
                ao.Object.SetLocation(new Point(columnStarts[ao.XPosition], rowStarts[ao.YPosition]));
            }
        }

        #endregion
    }

    /// <summary>
    /// A graph node that wraps one arranged object together with its input index and its links; the
    /// index decides which sources count as earlier.
    /// </summary>
    internal class ArrangeObject
    {
        private IArrangeObject m_Object;
        private int m_Index;
        private int m_XPosition;
        private int m_YPosition;
        private List<ArrangeObject> m_Sinks;
        private List<ArrangeObject> m_Sources;

        public IArrangeObject Object
        {
            get
            {
                return m_Object;
            }
        }

        public int Index
        {
            get
            {
                return m_Index;
            }
        }

        public int XPosition
        {
            get
            {
                return m_XPosition;
            }
            set
            {
                m_XPosition = value;
            }
        }

        public int YPosition
        {
            get
            {
                return m_YPosition;
            }
            set
            {
                m_YPosition = value;
            }
        }

        internal List<ArrangeObject> Sinks
        {
            get
            {
                return m_Sinks;
            }
            set
            {
                m_Sinks = value;
            }
        }

        internal List<ArrangeObject> Sources
        {
            get
            {
                return m_Sources;
            }
            set
            {
                m_Sources = value;
            }
        }

        public ArrangeObject(IArrangeObject obj, int index)
        {
            m_Object = obj;
            m_Index = index;
            m_Sinks = new List<ArrangeObject>();
            m_Sources = new List<ArrangeObject>();
            // -1 marks an object whose column and row are not assigned yet.
            m_XPosition = -1;
            m_YPosition = -1;
        }
    }

    internal sealed class SubnetManager
    {
        internal const int SubnetVerticalSpacing = 5;
        internal const int NetworkTopSpacing = 2;
        internal const int ColumnMarginSpacing = 2;
        internal const int ColumnHorizontalSpacing = 4;
        internal const int ArrangeObjectVerticalSpacing = 2;

        #region Fields

        private List<Subnet> m_Subnets;

        #endregion

        #region Constructors
        
        public SubnetManager() { }

        #endregion
 
        #region Internal Members

        /// <summary>
        /// Builds the node graph, splits it into groups, and arranges the groups one below another
        /// starting at NetworkTopSpacing. The result stays at the OK value set at the start.
        /// </summary>
        internal IEsResult Arrange(IList<IArrangeObject> arrangeIf, IArrangeInformation arrangeInformation)
        {
            int yStart = SubnetManager.NetworkTopSpacing;
            EsResult result = EsResult.OK;
            m_Subnets = new List<Subnet>();

            List<ArrangeObject> arrangeObjects = CreateObjectList(arrangeIf);
            CreateSubnets(arrangeObjects);
            foreach (Subnet subnet in m_Subnets)
            {
                subnet.Arrange(ref yStart, arrangeInformation);
                yStart = yStart + SubnetVerticalSpacing;
            }
            return result;
        }

        #endregion

        #region Private Methods

        private void CreateSubnets(List<ArrangeObject> arrangeObjects)
        {
            // Each new Subnet removes its objects from the list, so this loop runs until every
            // object belongs to a group.
            while (arrangeObjects.Count > 0)
            {
                Subnet subnet = new Subnet(arrangeObjects);
                m_Subnets.Add(subnet);
            }
        }

        /// <summary>
        /// Each new node is matched, by reference equality of the wrapped objects, only against
        /// nodes already created, including itself. Every match is recorded on both sides, so
        /// Sources and Sinks mirror each other.
        /// </summary>
        private List<ArrangeObject> CreateObjectList(IList<IArrangeObject> arrangeControls)
        {
            ArrangeObject arrangeObject;
            List<ArrangeObject> arrangeObjects;

            int iIndex = 0;
            arrangeObjects = new List<ArrangeObject>();
            foreach (IArrangeObject ao in arrangeControls)
            {
                arrangeObject = new ArrangeObject(ao, iIndex++);
                arrangeObjects.Add(arrangeObject);
                foreach (IArrangeObject ao2 in ao.Sinks)
                {
                    foreach (ArrangeObject ao3 in arrangeObjects)
                    {
                        if (ao2 == ao3.Object)
                        {
                            ao3.Sources.Add(arrangeObject);
                            arrangeObject.Sinks.Add(ao3);
                        }
                    }
                }
                foreach (IArrangeObject ao2 in ao.Sources)
                {
                    foreach (ArrangeObject ao3 in arrangeObjects)
                    {
                        if (ao2 == ao3.Object)
                        {
                            ao3.Sinks.Add(arrangeObject);
                            arrangeObject.Sources.Add(ao3);
                        }
                    }
                }
            }
            return arrangeObjects;
        }
        #endregion
    }
}
