using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    /// <summary>
    /// Drive unit in the internal model. Equality and hashing use only Name, Guid and
    /// IsControlUnit, so two drive objects with different ids, devices, type names or charts can
    /// still be equal.
    /// </summary>
    internal class DriveObject : InternalObjectBase, IDriveObject, ICloneable, IEquatable<DriveObject>
    {
        #region Fields and Interactions

        internal static readonly bool IsControlUnitTrue = true;
        internal static readonly bool IsControlUnitFalse = false;

        private ChartContainer m_ChartContainer;

        internal ChartContainer ChartContainer
        {
            get
            {
                // The getter never returns null: a container that was never set, or was set to
                // null, is replaced by a new empty one on first read.
                if (m_ChartContainer == null)
                {
                    m_ChartContainer = new ChartContainer();
                }
                return m_ChartContainer;
            }
            set
            {
                m_ChartContainer = value;
            }
        }

        internal bool IsControlUnit { get; set; }

        internal Device Device { get; }

        internal ushort DriveObjectId { get; set; }

        public string TypeName { get; set; }

        #endregion


        internal DriveObject(ushort id, Device device)
        {
            DriveObjectId = id;
            Device = device;
        }

        /// <summary>
        /// For ids computed as int (the classic reader's drive roles); an id outside 0..65535 throws
        /// OverflowException.
        /// </summary>
        internal DriveObject(int id, Device device)
            : this(checked((ushort)id), device)
        {
        }

        /// <inheritdoc />
        TSoughtImplementation ILayeredLogic<IDriveObject>.PeelAs<TSoughtImplementation>()
        {
            // Returns default, which is null for reference types, when this object does not
            // implement the requested type.
            if (this is TSoughtImplementation soughtImplementation)
            {
                return soughtImplementation;
            }
            return default;
        }

        /// <inheritdoc />
        ushort IDriveObject.DriveObjectId => DriveObjectId;

        /// <inheritdoc />
        /// <remarks>The internal model keeps one id per drive object; the target's id is the same number.</remarks>
        ushort IDriveObject.SysDoId => DriveObjectId;

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // The clone holds the same Device and ChartContainer references, so charts are shared
            // with the original. IsControlUnit and TypeName are copied to the clone.
            var newObject = new DriveObject(DriveObjectId, Device)
            {
                Name = Name,
                Guid = Guid,
                ChartContainer = ChartContainer,
                IsControlUnit = IsControlUnit,
                TypeName = TypeName
            };

            return newObject;
        }

        public override int GetHashCode()
        {
            // Hashes the same three fields that Equals compares, so equal drive objects get equal
            // hashes.
            return HashCodeHelper.GetXor(new List<object> { Name, Guid, IsControlUnit });
        }

        public bool Equals(DriveObject? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (!Equals(Name, other.Name))
            {
                return false;
            }
            if (!Equals(Guid, other.Guid))
            {
                return false;
            }
            if (!Equals(IsControlUnit, other.IsControlUnit))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            return obj is DriveObject driveObject && Equals(driveObject);
        }
    }
}
