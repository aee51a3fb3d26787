/*
 * Describes one pin of a block type: its name, data type, direction, default, limits and flags. It
 * is filled by a deserializer or from a DcbPin of a block library. The data type is kept as a
 * string and parsed case-insensitively into an IEC type. That IEC type yields the DCC type used to
 * convert the default and limit strings into managed values. Pin instances look these objects up
 * by name and read their typed facts from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using AcxDataType = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.acxdatatype;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class PinType : InternalObjectBase, IEquatable<PinType>, IPinType
    {
        #region Fields and Interfaces

        private string m_Unit;

        private InternalObjectBase m_Parent;

        #region InternalObjectBase

        /// <inheritdoc/>
        [Browsable(false)]
        new public string Name { get => base.Name; set => base.Name = value; }

        #endregion

        /// <summary>
        /// Data type name as text. It must name an IecDataType member, matched ignoring case, for
        /// the typed properties to work; anything else falls back to the enum's default.
        /// </summary>
        internal string DataType { get; set; }

        /// <summary>
        /// Parse string DataType string value to IecDataType enum value.
        /// </summary>
        internal IecDataType IecDataType
        {
            get
            {
                // Enum.TryParse also accepts numeric text, so such strings parse as well; a null
                // or unknown string gives default(IecDataType).
                if (Enum.TryParse(DataType, true, out IecDataType result))
                {
                    return result;
                }

                return default;
            }
        }

        /// <summary>
        /// Never returns null: a null backing value is replaced by an empty string on the first
        /// read.
        /// </summary>
        internal string Unit
        {
            get
            {
                if (m_Unit == null)
                {
                    m_Unit = string.Empty;
                }

                return m_Unit;
            }
            set
            {
                m_Unit = value;
            }
        }

        internal bool IsInvisible { get; set; }

        internal bool ForTest { get; set; }

        internal string Min { get; set; }

        internal string Max { get; set; }

        internal string Default { get; set; }

        internal string Direction { get; set; }

        internal string InputCount { get; set; }

        internal bool IsGeneric { get; set; }

        internal string Comment { get; set; }

        /// <summary>
        /// Untyped back reference to the owner; it is not part of equality or hashing.
        /// </summary>
        internal InternalObjectBase Parent
        {
            get
            {
                return m_Parent;
            }
            set
            {
                m_Parent = value;
            }
        }

        /// <inheritdoc />
        public object DefaultValue
        {
            get
            {
                // Each typed getter goes through IPinType.DataType to pick the ACX type and parses
                // the stored string on every read. Default, Min and Max themselves stay unchanged.
                AcxDataType acxDataType = DataTypeHelper.GetAcxDataType((this as IPinType).DataType);
                return DataTypeHelper.ConvertToValueType(acxDataType, Default);
            }
        }

        /// <inheritdoc />
        public object MinValue
        {
            get
            {
                AcxDataType acxDataType = DataTypeHelper.GetAcxDataType((this as IPinType).DataType);
                return DataTypeHelper.ConvertToValueType(acxDataType, Min);
            }
        }

        /// <inheritdoc />
        public object MaxValue
        {
            get
            {
                AcxDataType acxDataType = DataTypeHelper.GetAcxDataType((this as IPinType).DataType);
                return DataTypeHelper.ConvertToValueType(acxDataType, Max);
            }
        }

        DccDataType IPinType.DataType => DataTypeHelper.ConvertToDcc(IecDataType);

        #endregion

        /// <summary>
        /// Ctor. for deserializer
        /// </summary>
        public PinType()
        {
        }

        /// <summary>
        /// Takes the effective type name as Name and renders the DCC type as text. Direction
        /// becomes "Input" or "Output", which Pin.IsSink tests. Limits, unit, comment and every
        /// flag other than IsGeneric are left unset.
        /// </summary>
        public PinType(DcbPin pinTypeInfo)
        {
            Name = pinTypeInfo.EffectiveTypeName;
            DataType = DataTypeHelper.ConvertToString(pinTypeInfo.DccDataType);
            Direction = pinTypeInfo.Input ? "Input" : "Output";
            IsGeneric = pinTypeInfo.IsGeneric;
            Default = pinTypeInfo.DefaultValue;
        }

        /// <summary>
        /// Compares name, Guid, data type, limits, default, direction, input count, flags and
        /// comment. Unit, IsInvisible and Parent are ignored, so pin types that differ only in
        /// those are equal.
        /// </summary>
        public bool Equals(PinType? other)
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
            if (!Equals(DataType, other.DataType))
            {
                return false;
            }
            if (!Equals(ForTest, other.ForTest))
            {
                return false;
            }
            if (!Equals(Min, other.Min))
            {
                return false;
            }
            if (!Equals(Max, other.Max))
            {
                return false;
            }
            if (!Equals(Default, other.Default))
            {
                return false;
            }
            if (!Equals(Direction, other.Direction))
            {
                return false;
            }
            if (!Equals(InputCount, other.InputCount))
            {
                return false;
            }
            if (!Equals(IsGeneric, other.IsGeneric))
            {
                return false;
            }
            if (!Equals(Comment, other.Comment))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses exactly the fields Equals compares, so equal pin types always give equal codes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
            {
                Name,
                Guid,
                DataType,
                Min,
                Max,
                Default,
                Direction,
                Comment,
                InputCount,
                IsGeneric,
                ForTest
            });
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            return obj is PinType pinType && Equals(pinType);
        }
    }
}
