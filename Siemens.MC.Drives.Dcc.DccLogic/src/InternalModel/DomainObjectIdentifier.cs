using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel
{
    /// <summary>
    /// Provides an identification of chart domain objects.
    /// Each chart domain object is identified by a unique ID.
    /// This ID is determinded by a sequence of below attributes
    /// </summary>
    internal abstract class DomainObjectIdentifier : IEquatable<DomainObjectIdentifier>
    {
        /// <summary>
        /// Return the sequence of ruling parent ids of the chart entity, i.e. each derived class
        /// will build here the sequence of its ruling parent ids.
        /// Example: A chart entity may be in chart A and in a subchart B of that chart.
        /// Then the sequence of ruling parent ids is ( A.Id, B.Id ).
        /// </summary>
        public abstract List<ushort> GetIdSequence();

        /// <summary>
        /// Returns the chart identifier
        /// </summary>
        public abstract ChartIdentifier GetChartIdentifier();

        /// <summary>
        /// Returns the drive object ID on where this chart and its children belongs to
        /// </summary>
        /// <returns> the drive object ID</returns>
        public ushort GetDriveObjectId()
        {
            return GetChartIdentifier().DriveObjectId;
        }

        #region Implement IEquatable

        /// <summary>
        /// Two identifiers are equal only when they share the concrete type and have equal id
        /// sequences. A TextblockIdentifier and a ChartStatementIdentifier that both yield (5, 3)
        /// are not equal.
        /// </summary>
        public bool Equals(DomainObjectIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            // Each call must return a new list, because derived classes append to the list their
            // parent returns.
            return GetIdSequence().SequenceEqual(other.GetIdSequence());
        }

        #endregion //Implement IEquatable
    }

}
