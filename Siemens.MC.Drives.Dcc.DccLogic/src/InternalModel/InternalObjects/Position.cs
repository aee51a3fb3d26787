/*
 * Holds a 2D integer position with value equality and a copying Clone. The parameterless
 * constructor marks the position as unset with -1 for both coordinates.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class Position : ICloneable, IEquatable<Position>
    {
        #region Properties

        internal int XPosition { get; set; }

        internal int YPosition { get; set; }
        #endregion

        #region ctor

        internal Position()
        {
            // -1 for both coordinates marks a position that has not been set.
            XPosition = -1;
            YPosition = -1;
        }

        internal Position(int xPos, int yPos)
        {
            XPosition = xPos;
            YPosition = yPos;
        }
        #endregion


        /// <summary>
        /// Returns a separate instance, so changing the copy leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            return new Position
                       {
                           XPosition = XPosition,
                           YPosition = YPosition
                       };
        }

        /// <summary>
        /// Uses the same two coordinates as Equals, so equal positions hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
            {
                XPosition,
                YPosition,              
            });
        }

        /// <summary>
        /// Equal when both coordinates match, including two unset positions at -1,-1.
        /// </summary>
        public bool Equals(Position other)
        {
            if (other == null)
            {
                return false;
            }
            if (!Equals(XPosition, other.XPosition))
                return false;
            if (!Equals(YPosition, other.YPosition))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            Position o = obj as Position;

            if (o == null)
            {
                return false;
            }

            return Equals(o);
        }
    }
}
