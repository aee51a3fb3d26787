/*
 * Models a placed chart statement with author, comment, version and creation text, a position and
 * size, a sequence position and partition, and a link to its parent chart. It implements
 * IDccStatement through explicit members that read and write the Position object and expose
 * ParentChart as the interface chart.
 */
using System;
using System.Drawing;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class Statement : InternalObjectBase, IDccStatement
    {
        /// <summary>
        /// Starts as an unset position at -1,-1, so the interface coordinates can be read before
        /// any position is assigned.
        /// </summary>
        private Position m_Position = new Position();
        private Size m_Size;

        #region Properties
        internal string Author { get; set; }

        /// <summary>
        /// Comment
        /// </summary>
        public string Comment { get; set; }

        internal string Version { get; set; }

        internal string CreationDate { get; set; }

        public int LocalSequencePosition { get; set; }
        /// <summary>
        /// Position
        /// </summary>
        internal Position Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        /// <summary>
        /// Reads and writes the current Position instance, so assigning a new Position redirects
        /// these interface coordinates to it.
        /// </summary>
        int IDccStatement.PositionX
        {
            get { return this.Position.XPosition; }
            set { this.Position.XPosition = value; }
        }

        int IDccStatement.PositionY
        {
            get { return this.Position.YPosition; }
            set { this.Position.YPosition = value; }
        }

        public byte PartitionId { get; set; }

        /// <summary>
        /// Size
        /// </summary>
        internal Size Size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
        
        internal Chart ParentChart { get; set; }

        /// <summary>
        /// Interface callers reach the same chart object that ParentChart holds.
        /// </summary>
        IChart IDccStatement.Chart => ParentChart;

        /// <summary>
        /// Nullable, so null can mean no partition number was given, separate from the byte
        /// PartitionId.
        /// </summary>
        internal UInt16? ChartPartitionNumber { get; set; }

        #endregion
    }
}
