/*
 * Holds a chart's page layout: page size, grid of columns and rows, margin settings, and a
 * byte-keyed map of partition names. Equality and the hash code use the same six layout values.
 * Partitions and Parent are not part of either, so layouts that differ only in those two compare
 * equal.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class ChartLayout : InternalObjectBase, IEquatable<ChartLayout>
    {
        private readonly Dictionary<byte, string> m_Partitions = new Dictionary<byte, string>();

        private InternalObjectBase m_Parent;

        #region Properties

        /// <summary>
        /// Never returns null. The first read with no parent assigned creates and stores an empty
        /// InternalObjectBase. Assigning null makes the next read create a new one.
        /// </summary>
        internal InternalObjectBase Parent
        {
            get
            {
                if (null == m_Parent) m_Parent = new InternalObjectBase();
                return m_Parent;
            }

            set { m_Parent = value; }
        }

        public PageSize PageSize { get; set; }

        internal int Columns { get; set; }

        internal int Rows { get; set; }

        /// <summary>
        /// Exposes the live dictionary, so callers add or remove partitions directly. The instance
        /// itself cannot be replaced.
        /// </summary>
        internal Dictionary<byte, string> Partitions { get { return m_Partitions; } }

        internal MarginMode MarginMode { get; set; }

        internal int MarginSize { get; set; }

        internal int MarginLines { get; set; }
        #endregion

        /// <summary>
        /// Combines the same six values that Equals compares, so equal layouts produce equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
            {
                Columns,
                Rows,
                MarginSize,
                MarginLines,
                PageSize,
                MarginMode                
            });
        }

        /// <summary>
        /// Compares the values one at a time through object.Equals, which boxes the ints and enums.
        /// It stops at the first difference.
        /// </summary>
        public bool Equals(ChartLayout other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (!Equals(PageSize, other.PageSize))
                return false;
            if (!Equals(Columns, other.Columns))
                return false;
            if (!Equals(Rows, other.Rows))
                return false;
            if (!Equals(MarginMode, other.MarginMode))
                return false;
            if (!Equals(MarginSize, other.MarginSize))
                return false;
            if (!Equals(MarginLines, other.MarginLines))
                return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            ChartLayout o = obj as ChartLayout;

            if (o == null)
            {
                return false;
            }

            return Equals(o);
        }
        
    }
}
