/*
 * Property adapters for the sequence table. There are localized captions for the Value and
 * Frequency columns and a read-only clock that formats the playback's execution time. There are
 * also a row frequency unit adapter that writes straight into the row attributes, an address
 * adapter that rebinds its validator whenever it is moved to another row, and a comment adapter.
 * The clock adapter subscribes to the playback controller when it is constructed and stays
 * subscribed until Detach is called. The row adapters read through CoreObject, so it must be set
 * before their values are read.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Sequence.Validators;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
    public class ValuePropertyName : IPropertyLocalization
    {
        /// <summary>
        /// Loaded once per type and shared by every instance.
        /// </summary>
        private static readonly MultiLanguageString Name = MultiLanguage.Load(() => ValuePropertyNameResources.Name);

        public MultiLanguageString GetAttributeName(ITypeDescriptorContext typeContext) => Name;
    }

    public class FrequencyPropertyName : IPropertyLocalization
    {
        /// <summary>
        /// Built from the "Frequency" key of the same resource type that supplies the Value
        /// caption.
        /// </summary>
        private static readonly MultiLanguageString Name = new MultiLanguageString("Frequency", typeof(ValuePropertyNameResources));

        public MultiLanguageString GetAttributeName(ITypeDescriptorContext typeContext) => Name;
    }

    /// <summary>
    /// The running time of the playing sequence, read-only, in the table's time format; it changes as the
    /// playback's execution time does, on the UI thread.
    /// </summary>
    internal class SequenceClockAdapter : IPropertyAdapter
    {
        private readonly PlaybackController Playback;
        private readonly SequenceTimeFormatBl TimeFormat;
        /// <summary>
        /// The handler is kept in a field so that Detach removes the same delegate instance that
        /// was added; removing a new lambda would leave the subscription in place.
        /// </summary>
        private readonly PropertyChangedEventHandler OnPlaybackPropertyChanged;

        public SequenceClockAdapter(string propertyName, PlaybackController playback, SequenceTimeFormatBl timeFormat, ISynchronizeInvoke uiThread)
        {
            PropertyName = propertyName;
            Playback = playback;
            TimeFormat = timeFormat;
            OnPlaybackPropertyChanged = (sender, args) =>
            {
                // Only ExecutionTime changes refresh the clock; all other playback properties are
                // ignored.
                if (args.PropertyName != nameof(PlaybackController.ExecutionTime))
                {
                    return;
                }
                Action changed = () => PropertyChanged(this, new PropertyAdapterUpdateEventArgs(true, false));
                if (uiThread != null && uiThread.InvokeRequired)
                {
                    // BeginInvoke posts asynchronously, so the clock refreshes after the
                    // playback's notification has returned.
                    uiThread.BeginInvoke(changed, null);
                }
                else
                {
                    changed();
                }
            };
            // From here on the playback controller holds a reference to this adapter until Detach
            // runs.
            Playback.PropertyChanged += OnPlaybackPropertyChanged;
        }

        /// <summary>
        /// Detaches from playback when the sequence view closes.
        /// </summary>
        public void Detach()
        {
            Playback.PropertyChanged -= OnPlaybackPropertyChanged;
        }

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };

        public object PropertyValue
        {
            get
            {
                // The cast drops the fractional milliseconds, so 1500.7 ms becomes 1500. The value
                // is wrapped in a non-core row so that the shared time converter can format it.
                var row = new SequenceRowNonCoreObject((int)Playback.ExecutionTime.Time.TotalMilliseconds, true, null);
                // With no time format object, the enum's default value is used.
                return TimeFormatConverter.FromSequenceTimeToString(row, TimeFormat?.Format ?? default(Sequence.Model.SequenceTimeFormats));
            }
            set { }
        }

        public void SetValueWithoutCommand(object value) { }
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
        public string PropertyName { get; }
        public bool Browsable => true;
        public bool Enable => true;
        public bool ReadOnly => true;
        public object PropertyOwner => Playback;
        public Type PropertyType => typeof(string);
        public TypeConverter TypeConverter => null;
        public object TypeEditor => null;
    }

    /// <summary>
    /// A row's frequency unit (ISequenceRow.Unit), shown with the row's frequency unit converter.
    /// </summary>
    internal class FrequencyUnitAdapter : IPropertyAdapter
    {
        public ICoreObject CoreObject { get; set; }

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };

        public object PropertyValue
        {
            // The unit is read from the row on every access, and a null CoreObject throws here.
            get => CoreObject.GetAttributes<ISequenceRow>().Unit;
            // Assigning PropertyValue takes the same direct path as SetValueWithoutCommand.
            set => SetValueWithoutCommand(value);
        }

        public void SetValueWithoutCommand(object value)
        {
            // The value must unbox as a UnitType, or the cast throws before anything is written.
            CoreObject.GetAttributes<ISequenceRow>().Unit = (UnitType)value;
            PropertyChanged(this, new PropertyAdapterUpdateEventArgs(false, false));
        }

        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
        public string PropertyName => "FrequencyUnit";
        public bool Browsable => true;
        public bool Enable => true;
        public bool ReadOnly => false;
        public object PropertyOwner => CoreObject;
        public Type PropertyType => typeof(UnitType);
        /// <summary>
        /// The converter is looked up on the current row on each read, so it follows CoreObject
        /// changes.
        /// </summary>
        public TypeConverter TypeConverter => CoreObject.GetBl<TypeConverter>("PlcSim.Sequence.TypeConverters.FrequencyUnit");
        public object TypeEditor => null;
    }

    /// <summary>
    /// A row's address; the validator also checks the address against the other rows of the table.
    /// </summary>
    internal class SequenceAddressAdapter : Common.SequenceAddressAdapterBase
    {
        private readonly SequenceAddressValidator AddressValidator;

        public SequenceAddressAdapter(UndoDescription undoDescription, SequenceRowIdentity rowIdentity, SequenceAddressValidator validator, SimTable.Adapters.AddressPropertyName propertyName, VariableService.AddressTypeConverter addressConverter)
            : base(undoDescription, rowIdentity, validator, propertyName)
        {
            // The validator is kept with its concrete type so it can be pointed at each new row.
            AddressValidator = validator;
            TypeConverter = addressConverter;
        }

        public override ICoreObject CoreObject
        {
            get => base.CoreObject;
            set
            {
                base.CoreObject = value;
                // This runs after the base setter, so the validator checks the address against the
                // newly bound row.
                AddressValidator.SetRow(CoreObject);
            }
        }

        public override TypeConverter TypeConverter { get; }
        public override string PropertyName => "Address";

        /// <summary>
        /// Hides the base GetBl so that callers get the adapter back already typed.
        /// </summary>
        public static new SequenceAddressAdapter GetBl(ICoreObject co) => co.GetBl<SequenceAddressAdapter>("PlcSim.Sequence.Adapter.Address");
    }

    /// <summary>
    /// Empty body; SimpleBlFactory supplies the creation of SequenceAddressAdapter.
    /// </summary>
    [UsedImplicitly]
    internal class SequenceAddressAdapterBlFactory : SimpleBlFactory<SequenceAddressAdapter>
    {
    }

    /// <summary>
    /// A sequence row's comment; the row is named in the undo text by its sequence identity.
    /// </summary>
    public class SequenceCommentAdapter : CommentAdapter
    {
        /// <summary>
        /// Passes every argument through to CommentAdapter unchanged.
        /// </summary>
        public SequenceCommentAdapter(ObjectFrameTransaction inTransaction, CommentPropertyName propertyName, UndoDescription undoDescription, SequenceRowIdentity rowName)
            : base(inTransaction, propertyName, undoDescription, rowName)
        {
        }
    }
}
