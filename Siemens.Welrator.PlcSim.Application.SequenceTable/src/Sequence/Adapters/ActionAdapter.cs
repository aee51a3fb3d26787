/*
 * Exposes a sequence row's action as a bindable property. Reads come from the row's stored action,
 * except that an end row reports Repeat_Sequence or Stop_Sequence from the parent's playback
 * repeat flag. Writes go through an undoable transaction that calls SetValueWithoutCommand.
 * Switching a row between frequency and value actions also rewrites its format, unit and stored
 * value inside a core-object transaction. Model write notifications that touch the "Action"
 * attribute are re-raised as property-changed events, and ActionPropertyName supplies the
 * localized name used in undo text.
 */
namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
    using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
    using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
    using Siemens.Welrator.PlcSim.Common;
    using static Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange;
    using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
    using Siemens.Welrator.PlcSim.Sequence.TypeConverters;

    internal class ActionAdapter : ModelPropertyAdapterBase, IPropertyAdapter, IServiceProvider
    {
        /// <summary>
        /// These four services come from the constructor and are used only by the PropertyValue
        /// setter to build the undoable command and its text.
        /// </summary>
        private readonly ObjectFrameTransaction InTransaction;
        private readonly IPropertyLocalization Localization;
        private readonly SequenceRowIdentity RowIdentity;
        private readonly UndoDescription UndoDescription;

        public bool Enable { get; } = true;

        public ActionAdapter(ObjectFrameTransaction inTransaction, SequenceRowIdentity rowIdentity, ActionPropertyName localization, UndoDescription undoDescription)
        {
            this.InTransaction = inTransaction;
            this.RowIdentity = rowIdentity;
            this.Localization = localization;
            this.UndoDescription = undoDescription;
        }

        /// <summary>
        /// Looked up from CoreObject on every access, so CoreObject must be assigned before any
        /// member that reads the row is used.
        /// </summary>
        private ISequenceRow SequenceRow => this.CoreObject.GetAttributes<ISequenceRow>();

        /// <summary>
        /// This property and SequenceRow.Action read and write the same attribute.
        /// </summary>
        private ActionType ActionType
        {
            get => this.SequenceRow.Action;
            set => this.SequenceRow.Action = value;
        }

        public override ICoreObject CoreObject { get; set; }

        /// <summary>
        /// Resolved from CoreObject on each call; the setter also hands it to UndoDescription to
        /// format the new value.
        /// </summary>
        public TypeConverter TypeConverter => ActionTypeConverter.GetBl(this.CoreObject);

        public bool Browsable { get; }

        public object TypeEditor { get; }

        public bool ReadOnly { get; }

        public string PropertyName => "Action";

        public object PropertyOwner => this.CoreObject;

        public Type PropertyType => typeof(ActionType);

        public object PropertyValue
        {
            get => this.ReadActionType();
            set
            {
                // Row name and localized property name are captured before the transaction, and
                // the undo-text delegate uses these captured values.
                var rowName = this.RowIdentity.Get(this.CoreObject);
                var propertyName = this.Localization.GetAttributeName(new PETypeDescriptorContext(null, this));
                var commandArgs = new NameObjectCollection();
                // This entry marks the command as not needing input validation.
                commandArgs.Add("RequiresInputValidation", "false");
                // The first delegate is the undoable action itself; the second builds the undo
                // text from row name, property name, new value and converter.
                this.InTransaction.CanUndo(
                    () => this.SetValueWithoutCommand(value),
                    c => this.UndoDescription.Get(rowName.String, propertyName, value, this.TypeConverter),
                    " ",
                    null,
                    commandArgs);
            }
        }

        /// <summary>
        /// An end row never reports its stored action directly. For example, a row stored as
        /// Continuous_Sequence reads as Repeat_Sequence when the parent's PlaybackController has
        /// IsRepeating set, and as Stop_Sequence otherwise.
        /// </summary>
        private ActionType ReadActionType()
        {
            if (this.IsEndRow())
            {
                return PlaybackController.GetBl(this.CoreObject.GetParent()).IsRepeating ? ActionType.Repeat_Sequence : ActionType.Stop_Sequence;
            }

            return this.SequenceRow.Action;
        }

        /// <summary>
        /// A row whose address cannot carry a frequency is forced back to a value action. For
        /// example, Set_to_Frequency on a non-peripheral input becomes Set_to_Value, which then
        /// runs SwitchToValueRow.
        /// </summary>
        public void RevertToValueRowIfNeeded()
        {
            var address = this.CoreObject.GetAttributes<IAddress>();
            if (this.SequenceRow.Action != ActionType.Set_to_Value && !SupportsFrequencyAction(address))
            {
                this.SetValueWithoutCommand(ActionType.Set_to_Value);
            }
        }

        /// <summary>
        /// Frequency is allowed only when the address is an input, peripheral and a bit address,
        /// all three together.
        /// </summary>
        private static bool SupportsFrequencyAction(IAddress address)
        {
            return address.IsInput() && address.IsPeripheral && address.IsBitAddress();
        }

        /// <summary>
        /// Stop, continuous and repeat sequence actions mark the row that ends the sequence.
        /// </summary>
        private bool IsEndRow()
        {
            return this.ActionType == ActionType.Stop_Sequence || this.ActionType == ActionType.Continuous_Sequence || this.ActionType == ActionType.Repeat_Sequence;
        }

        /// <summary>
        /// The value must be a boxed ActionType, otherwise the cast throws. For an end row, only
        /// the action is stored. For other rows, an unchanged action is a no-op; a changed one is
        /// stored and the row layout is rewritten in a transaction on the core object.
        /// </summary>
        public void SetValueWithoutCommand(object value)
        {
            var actionType = (ActionType)value;
            if (this.IsEndRow())
            {
                this.ActionType = actionType;
                return;
            }

            if (this.SequenceRow.Action == actionType)
            {
                return;
            }

            this.ActionType = this.SequenceRow.Action = actionType;
            this.CoreObject.InTransaction(this.SwitchRowType);
        }

        /// <summary>
        /// Only frequency and value actions change the row layout; any other action leaves format,
        /// unit and value as they were.
        /// </summary>
        private void SwitchRowType()
        {
            if (this.ActionType == ActionType.Set_to_Frequency)
            {
                this.SwitchToFrequencyRow();
            }

            if (this.ActionType == ActionType.Set_to_Value)
            {
                this.SwitchToValueRow();
            }
        }

        /// <summary>
        /// For a bit address, the format is set to Unsigned through the format adapter's
        /// PropertyValue. The unit becomes NA, and the value becomes a four-byte zero blob taken
        /// from a new ValueConcrete.
        /// </summary>
        private void SwitchToValueRow()
        {
            var address = SequenceAddressAdapter.GetBl(this.CoreObject).PropertyValue as IAddress;
            if (address.IsBitAddress())
            {
                SequenceFormat.GetBl(this.CoreObject).PropertyValue = Format.Unsigned;
            }

            this.CoreObject.GetAttributes<ISequenceRow>().Unit = UnitType.NA;
            this.SetValue(new ValueConcrete { Value = new CoreBlob(new byte[4]) });
        }

        /// <summary>
        /// Only Value and InvalidInput are copied onto the row's own IImmediateModify attributes;
        /// newValue itself is not attached to the row.
        /// </summary>
        private void SetValue(IImmediateModify newValue)
        {
            var value = this.CoreObject.GetAttributes<IImmediateModify>();
            value.Value = newValue.Value;
            value.InvalidInput = newValue.InvalidInput;
        }

        /// <summary>
        /// A frequency row gets Boolean format (set without an undo command), the unit Hz, and the
        /// value the frequency converter produces from the text "1".
        /// </summary>
        private void SwitchToFrequencyRow()
        {
            SequenceFormat.GetBl(this.CoreObject).SetValueWithoutCommand(Format.Boolean);
            this.CoreObject.GetAttributes<ISequenceRow>().Unit = UnitType.Hz;
            this.SetValue(Ioc.Resolve<FrequencyConverter>().ConvertFromString("1") as IImmediateModify);
        }

        /// <summary>
        /// Fetches the adapter registered on the core object under this key.
        /// </summary>
        public static ActionAdapter GetBl(ICoreObject coreObject)
        {
            return coreObject.GetBl<ActionAdapter>("PlcSim.Sequence.Adapter.Action");
        }

        /// <summary>
        /// Notices for a deleted row are ignored, and only write notifications are examined.
        /// </summary>
        public override void OnNext(Notice notice)
        {
            if (this.CoreObject.IsDeleted)
            {
                return;
            }

            if (notice.NotificationType == Siemens.Automation.ObjectFrame.Notification.NotificationType.Write)
            {
                this.OnRead(notice);
            }
        }

        /// <summary>
        /// Despite its name, this handles write notices; it raises a change only when an attribute
        /// change names "Action".
        /// </summary>
        private void OnRead(Notice notice)
        {
            if (!notice.ChangeType.HasFlag(Siemens.Automation.ObjectFrame.Notification.ModelChangeTypes.AttributesChanged))
            {
                return;
            }

            if (this.GetChangedAttributes(notice).Any(a => a.AttributeName == "Action"))
            {
                this.FirePropertyChanged(this, new PropertyAdapterUpdateEventArgs());
            }
        }

        /// <summary>
        /// Changes recorded for the row itself are preferred; when the row has none, the parent's
        /// attribute changes are checked instead.
        /// </summary>
        private IEnumerable<Siemens.Automation.ObjectFrame.Notification.IAttributeChange> GetChangedAttributes(Notice notice)
        {
            var objectChanges = notice.Changes;
            return (objectChanges.GetObjectChanges(this.CoreObject.Id) ?? objectChanges.GetObjectChanges(this.CoreObject.GetParent().Id)).GetChangedAttributes();
        }
    }

    /// <summary>
    /// Supplies one localized "Action" name, loaded once, and returns it whatever the type context
    /// is. The constructor registers the instance through RegisterSingleton.
    /// </summary>
    internal class ActionPropertyName : IPropertyLocalization
    {
        private static readonly MultiLanguageString Name = MultiLanguage.Load(() => ActionPropertyNameResources.Name);

        public ActionPropertyName()
        {
            this.RegisterSingleton();
        }

        public MultiLanguageString GetAttributeName(ITypeDescriptorContext typeContext)
        {
            return Name;
        }
    }
}
