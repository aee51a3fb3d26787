/*
 * Represents a drive parameter in the internal model. Its value, default and limits are kept as
 * strings in CFC storage format and converted to managed values on demand through the IParameter
 * members. The data type string drives every conversion: before each read or write it is mapped to
 * an ACX type, then to a DCC type, then back to an ACX type. Pins and interfaces that publish the
 * parameter are held in a set, and the first one that set yields serves as the associated pin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using AcxDataType = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.acxdatatype;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class Parameter : InternalObjectBase, IParameter
    {
        #region Fields and Interactions

        internal string DefaultValue { get; set; }

        internal string ParameterText { get; set; }

        internal string DisplayType { get; set; }

        internal string DataType { get; set; }

        internal string Unit { get; set; }

        internal bool IsVirtual { get; set; }

        /// <inheritdoc />
        public IPin AssociatedPin => PublishedPinsAndInterfaces.FirstOrDefault() as Pin;

        /// <summary>
        /// Set of partners publishing this parameter. Membership follows ConnectablePartner
        /// equality, which for pins is their connection string, so two pin objects with the same
        /// connection string count once. AssociatedPin takes whichever element the set enumerates
        /// first, and yields null when the set is empty or that element is not a Pin.
        /// </summary>
        internal HashSet<ConnectablePartner> PublishedPinsAndInterfaces { get; } = new HashSet<ConnectablePartner>();

        /// <inheritdoc />
        public ushort ParameterNumber { get; set; }
        /// <inheritdoc />
        public bool IsBico { get; set; }
        /// <inheritdoc />
        public bool IsInput { get; set; }

        internal string Min { get; set; }
        /// <inheritdoc />
        /// <remarks>Responsibility of this call is to provide the MinValue in a default managed type</remarks>
        public object MinValue
        {
            get
            {
                // Resolves the ACX type from IParameter.DataType and parses Min with it. MaxValue,
                // IParameter.Value and IParameter.DefaultValue use the same pattern.
                AcxDataType acxDataType = DataTypeHelper.GetAcxDataType((this as IParameter).DataType);
                return DataTypeHelper.ConvertToValueType(acxDataType, Min);
            }
            set
            {
                // The string is formatted for the data type at the time of the call, so DataType
                // should be set before any of the value setters.
                Min = DataTypeHelper.GetCFCStringStorageFormat(value, (this as IParameter).DataType);
            }
        }

        internal string Max { get; set; }

        /// <inheritdoc />
        /// <remarks>Responsibility of this call is to provide the MaxValue in a default managed type</remarks>
        public object MaxValue
        {
            get
            {
                AcxDataType acxDataType = DataTypeHelper.GetAcxDataType((this as IParameter).DataType);
                object value = DataTypeHelper.ConvertToValueType(acxDataType, Max);

                return value;
            }
            set
            {
                Max = DataTypeHelper.GetCFCStringStorageFormat(value, (this as IParameter).DataType);
            }
        }
        /// <inheritdoc />
        DccDataType IParameter.DataType => DataTypeHelper.GetDccDataType(StringToDataTypeValueConverter.StringToAcxDataType(DataType));

        /// <summary>
        /// Raw value string, compared as stored by Equals; reading IParameter.Value converts it
        /// anew each time.
        /// </summary>
        internal string Value { get; set; }

        object IParameter.Value
        {
            get
            {
                AcxDataType acxDataType = DataTypeHelper.GetAcxDataType((this as IParameter).DataType);
                return DataTypeHelper.ConvertToValueType(acxDataType, Value);
            }
            set
            {
                Value = DataTypeHelper.GetCFCStringStorageFormat(value, (this as IParameter).DataType);
            }
        }

        object IParameter.DefaultValue
        {
            get
            {
                AcxDataType acxDataType = DataTypeHelper.GetAcxDataType((this as IParameter).DataType);
                return DataTypeHelper.ConvertToValueType(acxDataType, DefaultValue);
            }
            set
            {
                DefaultValue = DataTypeHelper.GetCFCStringStorageFormat(value, (this as IParameter).DataType);
            }
        }

        #endregion

        /// <summary>
        /// Compares number, raw strings, flags and the publishing set, with the set comparison
        /// delegated to AreListElementsEqual. The strings are compared as stored, so values that
        /// are equal as numbers but formatted differently count as different.
        /// </summary>
        public bool Equals(Parameter? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (!Equals(ParameterNumber, other.ParameterNumber))
            {
                return false;
            }
            if (!Equals(Value, other.Value))
            {
                return false;
            }
            if (!Equals(IsBico, other.IsBico))
            {
                return false;
            }
            if (!Equals(IsInput, other.IsInput))
            {
                return false;
            }
            if (!Equals(DefaultValue, other.DefaultValue))
            {
                return false;
            }
            if (!Equals(ParameterText, other.ParameterText))
            {
                return false;
            }
            if (!Equals(DisplayType, other.DisplayType))
            {
                return false;
            }
            if (!Equals(DataType, other.DataType))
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
            if (!Equals(Unit, other.Unit))
            {
                return false;
            }
            if (!Equals(IsVirtual, other.IsVirtual))
            {
                return false;
            }
            if (!InternalModelUtilities.AreListElementsEqual(PublishedPinsAndInterfaces, other.PublishedPinsAndInterfaces))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Built from the number, the string fields and a combined code of the publishing partners.
        /// The flags are left out, so parameters that differ only in IsBico, IsInput or IsVirtual
        /// share a code.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
            {
                ParameterNumber,
                DefaultValue,
                ParameterText,
                DisplayType,
                DataType,
                Min,
                Max,
                Unit,
                Value,
                DisplayType,
                HashCodeHelper.GetXor(PublishedPinsAndInterfaces.ToList<object>())
            });
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            return obj is Parameter parameter && Equals(parameter);
        }
    }
}
