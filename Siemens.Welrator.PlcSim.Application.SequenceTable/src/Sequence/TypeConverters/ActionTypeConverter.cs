/*
 * Maps sequence-row action types to localized text and back for property editing, and narrows the
 * drop-down of offered actions to what fits the row. The object framework creates the converter
 * through SequenceActionConverterBlFactory or GetBl. Assigning CoreObject caches the row's
 * ISequenceRow attributes, and GetStandardValues reads that cached row, so CoreObject must be set
 * before the list is requested. ConvertTo turns an ActionType into culture-specific text, and
 * ConvertFrom maps a MultiLanguageString back to its ActionType through the reverse table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.Common.Sequence;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using System.Linq;

namespace Siemens.Welrator.PlcSim.Sequence.TypeConverters
{
    /// <summary>
    /// Empty factory whose base class supplies the creation of ActionTypeConverter instances for
    /// the object framework.
    /// </summary>
    [UsedImplicitly]
    class SequenceActionConverterBlFactory : SimpleBlFactory<ActionTypeConverter>
    {
    }
    class ActionTypeConverter : TypeConverter, IBusinessLogicObject
    {
        #region properties
        /// <summary>
        /// Forward table from each of the seven action types to its resource text;
        /// GetStandardValues takes its candidate list from these keys, so an action missing here is
        /// never offered.
        /// </summary>
        protected static Dictionary<ActionType, MultiLanguageString> FormatToString = new Dictionary<ActionType, MultiLanguageString>
        {
            { ActionType.Set_to_Frequency, Resource.Set_to_Frequency },
            { ActionType.Set_to_Value, Resource.Set_to_Value },
            { ActionType.Stop_Sequence, Resource.Stop_Sequence },
            { ActionType.Continuous_Sequence, Resource.Continuous_Sequence },
            { ActionType.Start_Sequence, Resource.Start_Sequence },
            { ActionType.Repeat_Sequence, Resource.Repeat_Sequence},
            { ActionType.Trigger_Condition, Resource.Trigger_Condition }
        };

        /// <summary>
        /// Reverse of FormatToString, keyed by the resource string; both tables must list the same
        /// seven pairs for a round trip to give back the starting value.
        /// </summary>
        protected static Dictionary<MultiLanguageString, ActionType> StringToFormat = new Dictionary<MultiLanguageString, ActionType>
        {
            { Resource.Set_to_Frequency,  ActionType.Set_to_Frequency},
            { Resource.Set_to_Value, ActionType.Set_to_Value },
            { Resource.Stop_Sequence, ActionType.Stop_Sequence},
            { Resource.Continuous_Sequence, ActionType.Continuous_Sequence },
            { Resource.Start_Sequence, ActionType.Start_Sequence },
            { Resource.Repeat_Sequence, ActionType.Repeat_Sequence },
            { Resource.Trigger_Condition, ActionType.Trigger_Condition }
        };
        private ICoreObject _CoreObject;
        private ISequenceRow Row;
        #endregion Properties

        public ICoreObject CoreObject { 
            get { 
                return _CoreObject; 
            } 
            set { 
                _CoreObject = value; 
                // Row is set only here, so GetStandardValues depends on this setter having run.
                Row = CoreObject.GetAttributes<ISequenceRow>();
            } 
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(MultiLanguageString);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Rebuilds the reverse table from Resource on every call before the lookup.
            StringToFormat = new Dictionary<MultiLanguageString, ActionType>
            {
                { Resource.Set_to_Frequency,  ActionType.Set_to_Frequency},
                { Resource.Set_to_Value, ActionType.Set_to_Value },
                { Resource.Stop_Sequence, ActionType.Stop_Sequence},
                { Resource.Continuous_Sequence, ActionType.Continuous_Sequence },
                { Resource.Start_Sequence, ActionType.Start_Sequence },
                { Resource.Repeat_Sequence, ActionType.Repeat_Sequence },
                { Resource.Trigger_Condition, ActionType.Trigger_Condition }
            };
            // A value that is not one of the seven resource strings throws KeyNotFoundException,
            // and a value of another type throws InvalidCastException.
            return StringToFormat[(MultiLanguageString)value];
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            FormatToString = new Dictionary<ActionType, MultiLanguageString>
            {
                { ActionType.Set_to_Frequency, Resource.Set_to_Frequency },
                { ActionType.Set_to_Value, Resource.Set_to_Value },
                { ActionType.Stop_Sequence, Resource.Stop_Sequence },
                { ActionType.Continuous_Sequence, Resource.Continuous_Sequence },
                { ActionType.Start_Sequence, Resource.Start_Sequence },
                { ActionType.Repeat_Sequence, Resource.Repeat_Sequence},
                { ActionType.Trigger_Condition, Resource.Trigger_Condition }
            };
            // The resource text is rendered for the given culture; an ActionType outside the table
            // throws KeyNotFoundException.
            return FormatToString[(ActionType)value].ToString(culture);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the editor show the list built by GetStandardValues.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Starts from all seven actions and removes the ones that do not fit this row's kind.
            var keys = FormatToString.Keys.ToList();;
            // An end row keeps only Stop_Sequence, Continuous_Sequence and Repeat_Sequence.
            if (Row.Action.IsEndRow()) {
                keys.Remove(ActionType.Set_to_Frequency);
                keys.Remove(ActionType.Set_to_Value);
                keys.Remove(ActionType.Start_Sequence);
                keys.Remove(ActionType.Trigger_Condition);
                return new StandardValuesCollection(keys);
            }
            // A start row keeps only Start_Sequence and Trigger_Condition.
            if (Row.Action.IsStartRow()) {
                keys.Remove(ActionType.Set_to_Frequency);
                keys.Remove(ActionType.Set_to_Value);
                keys.Remove(ActionType.Continuous_Sequence);
                keys.Remove(ActionType.Stop_Sequence);
                keys.Remove(ActionType.Repeat_Sequence);
                return new StandardValuesCollection(keys);
            }

            // Any other row keeps only Set_to_Value and Set_to_Frequency after the removals below.
            var address = CoreObject.GetAttributeSet(typeof(IAddress)) as IAddress;
            keys.Remove(ActionType.Stop_Sequence);
            keys.Remove(ActionType.Continuous_Sequence);
            keys.Remove(ActionType.Start_Sequence);
            keys.Remove(ActionType.Repeat_Sequence);
            keys.Remove(ActionType.Trigger_Condition);
            // Without an IAddress attribute set, both value actions stay offered.
            if(address == null) {
                return new StandardValuesCollection(keys);
            }
            // SetFrequency is kept only for a single output bit.
            var isBeginningBitOfOutput = address.BitWidth == 1 && address.Area == Area.Output;
            if(!isBeginningBitOfOutput) {
                keys.Remove(ActionType.Set_to_Frequency);
            }

            return new StandardValuesCollection(keys);
        }
        public static ActionTypeConverter GetBl(ICoreObject row) {
            // A null row gives null; otherwise the framework returns the converter registered
            // under this key.
            return row?.GetBl<ActionTypeConverter>("PlcSim.Sequence.TypeConverters.Action");
        }
    }
}
