/*
 * Models a free text annotation placed on a chart, with its grid cell, position, size, layout and
 * optional partition number. Position and TextLayout are created lazily, so reading them never
 * yields null. Cloning and equality refer to the chart only through the chart reference and its
 * ChartId.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class TextBlock : InternalObjectBase, IEquatable<TextBlock>
    {
        #region Fields and Interfaces

        internal string Text { get; set; }

        /// <summary>
        /// Null when no partition is set. Equals treats null and a value as different, and compares
        /// the values only when both are present.
        /// </summary>
        internal byte? ChartPartitionNumber { get; set; }

        internal byte PartitionId { get; set; }

        internal int Column { get; set; }

        internal int Row { get; set; }

        internal Chart? Chart { get; set; }

        private Position? m_Position;

        /// <summary>
        /// A fresh Position is created on the first read when none was assigned, and it is kept
        /// from then on.
        /// </summary>
        internal Position Position
        {
            get
            {
                if (m_Position == null)
                {
                    m_Position = new Position();
                }
                return m_Position;
            }
            set
            {
                m_Position = value;
            }
        }

        internal Size Size { get; set; }

        private TextLayout? m_TextLayout;
        internal TextLayout TextLayout
        {
            get
            {
                if (m_TextLayout == null)
                {
                    m_TextLayout = new TextLayout();
                }
                return m_TextLayout;
            }
            set
            {
                m_TextLayout = value;
            }
        }

        internal ushort Id { get; set; }

        #endregion

        /// <summary>
        /// Position is cloned and Size is a value copy, but Chart and any existing TextLayout
        /// object are shared with the original, so layout changes show in both. Id, PartitionId,
        /// Name and Guid keep their defaults in the clone.
        /// </summary>
        public TextBlock Clone()
        {
            var clone = new TextBlock()
            {
                Chart = Chart,
                ChartPartitionNumber = ChartPartitionNumber,
                Column = Column,
                Position = (Position)Position.Clone(),
                Row = Row,
                Size = new Size(Size.Width, Size.Height),
                Text = Text,
                m_TextLayout = m_TextLayout
            };

            return clone;
        }


        /// <summary>
        /// The chart is compared by ChartId rather than by reference, so blocks on charts with
        /// equal ids can match. Id, PartitionId, Name and Guid take no part in the comparison.
        /// </summary>
        public bool Equals(TextBlock other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (!Equals(Text, other.Text))
            {
                return false;
            }
            if (!Equals(Column, other.Column))
            {
                return false;
            }
            if (!Equals(Row, other.Row))
            {
                return false;
            }
            if (!Equals(Position, other.Position))
            {
                return false;
            }
            if (!Equals(TextLayout, other.TextLayout))
            {
                return false;
            }
            if (!Equals(Size, other.Size))
            {
                return false;
            }
            if (!Equals(Chart.ChartId, other.Chart.ChartId))
            {
                return false;
            }

            if (ChartPartitionNumber.HasValue != other.ChartPartitionNumber.HasValue)
            {
                return false;
            }

            if (ChartPartitionNumber.HasValue)
            {
                if (ChartPartitionNumber.Value != other.ChartPartitionNumber.Value)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Draws on the fields Equals compares except ChartPartitionNumber, so equal text blocks
        /// give equal codes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
            {
                Text,
                Column,
                Row,
                TextLayout,
                Position,
                Size,
                Chart.ChartId
            });
        }


        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            return obj is TextBlock textBlock && Equals(textBlock);
        }
    }
}
