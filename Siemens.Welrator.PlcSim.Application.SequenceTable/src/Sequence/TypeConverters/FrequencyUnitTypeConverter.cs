/*
 * Converts between frequency unit values and their display text for a sequence row, and limits the
 * units offered according to the row's action. Two fixed tables map Hz to "Hz" and NA to an empty
 * string; ConvertTo uses the forward table and ConvertFrom the reverse one. GetStandardValues
 * reads the row's action through CoreObject, so CoreObject must be assigned before the list is
 * requested. Hz is offered only when the action is Set_to_Frequency.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common;
using System.ComponentModel;
using System.Globalization;
using System;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Automation.ObjectFrame.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Sequence.TypeConverters
{
    [UsedImplicitly]
    class FrequencyUnitConverterBlFactory : SimpleBlFactory<FrequencyUnitTypeConverter>
    {
    }

    class FrequencyUnitTypeConverter : TypeConverter, IBusinessLogicObject
    {
        #region properties
        /// <summary>
        /// The keys of this table are also the candidate list in GetStandardValues, so both tables
        /// must be kept in step.
        /// </summary>
        private static readonly Dictionary<UnitType, string> FormatToString = new Dictionary<UnitType, string>
        {
            { UnitType.Hz, "Hz" },
            { UnitType.NA, "" }
        };

        private static readonly Dictionary<string, UnitType> StringToFormat = new Dictionary<string, UnitType>
        {
            { "Hz",  UnitType.Hz},
            { "",  UnitType.NA}
        };

        private ICoreObject _CoreObject;

        #endregion Properties

        /// <summary>
        /// Reads the core object's ISequenceRow on each access instead of caching it.
        /// </summary>
        private ActionType ActionType
        {
            get
            {
                var row = CoreObject.GetAttributes<ISequenceRow>();
                return row.Action;
            }
        }

        public ICoreObject CoreObject
        {
            get
            {
                return _CoreObject;
            }

            set
            {
                _CoreObject = value;
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A value of another type throws InvalidCastException.
            var stringValue = (string)value;
            if (stringValue == null)
            {
                return "";
            }
            // Known text returns its UnitType; null or unknown text, such as "kHz", returns an
            // empty string instead.
            return StringToFormat.ContainsKey(stringValue) ? StringToFormat[(string)value] : "";
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A UnitType missing from the table throws KeyNotFoundException.
            return FormatToString[(UnitType)value];
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // For example, a Set_to_Value row is offered only NA, while a Set_to_Frequency row is
            // offered Hz and NA.
            var isSetFrequency = (ActionType.Set_to_Frequency == ActionType);
            var keys = new List<UnitType>(FormatToString.Keys);
            if (!isSetFrequency)
            {
                keys.Remove(UnitType.Hz);
            }
            return new TypeConverter.StandardValuesCollection(keys);
        }

        public static FrequencyUnitTypeConverter GetBl(ICoreObject row)
        {
            // A null row gives null; otherwise the converter registered under this key is fetched.
            return row?.GetBl<FrequencyUnitTypeConverter>("PlcSim.Sequence.TypeConverters.FrequencyUnit");
        }
    }
}
