/*
 * Binds a sequence grid cell to the trigger of the row's parent table. Reading builds trigger data
 * from the stored trigger and renders it as text. Writing accepts either ready trigger data or
 * free text; free text is split and validated by Parse, then SequenceTriggerBl stores the result
 * and PropertyChanged is raised. The trigger is looked up again on every access, never cached.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Sequence;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger;
using Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Validators;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    /// <summary>
    /// The start row's trigger cell ("Tag1 = TRUE", "Tag1 &gt; 5"). The trigger is stored on the
    /// table's linked "Trigger" object; text is split into tag, operation and value and checked
    /// by the trigger validator before it is stored.
    /// </summary>
    internal class TriggerAdapter : IPropertyAdapter
    {
        public ICoreObject CoreObject { get; set; }

        /// <summary>
        /// The trigger lives on the parent of the row held in CoreObject, so CoreObject must be set
        /// before any member that goes through Table.
        /// </summary>
        private ICoreObject Table => CoreObject.GetParent();

        /// <summary>
        /// Starting with an empty handler lets the adapter raise the event without a null check
        /// when nobody has subscribed.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };

        public object PropertyValue
        {
            get
            {
                var trigger = SequenceTriggerBl.GetBl(Table);
                // No trigger, or a trigger with no tag name, shows as an empty cell.
                return string.IsNullOrEmpty(trigger?.GetTagName()) ? string.Empty : GetData(trigger).CreateString();
            }
            set => SetValueWithoutCommand(value);
        }

        public void SetValueWithoutCommand(object value)
        {
            // A value that is neither InputTriggerData nor a string becomes null here, so Parse
            // returns null and nothing is stored or raised.
            var data = value as InputTriggerData ?? Parse(value as string);
            if (data == null)
            {
                return;
            }
            SequenceTriggerBl.GetBl(Table)?.Set(data);
            PropertyChanged(this, new PropertyAdapterUpdateEventArgs(false, false));
        }

        /// <summary>
        /// Both validity arguments are filled from IsTriggerValid.
        /// </summary>
        private static InputTriggerData GetData(SequenceTriggerBl trigger)
            => new InputTriggerData(trigger.GetAddress(), trigger.GetTagAddress(), trigger.GetTagName(), trigger.GetTriggerValue(), trigger.GetComparisonType(), trigger.IsTriggerValid(), trigger.IsTriggerValid());

        /// <summary>
        /// Null for text without a tag and an operation.
        /// </summary>
        private InputTriggerData Parse(string text)
        {
            // Splitting into at most two parts keeps everything after the first space together, so
            // "Tag1 > 5" gives "Tag1" and "> 5". "Tag1" alone or blank text gives fewer than two
            // parts and returns null.
            var parts = text?.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts == null || parts.Length < 2)
            {
                return null;
            }
            var tag = parts[0];
            var rest = parts[1].Trim();
            // If IsBooleanTrigger accepts the rest, all of it becomes the operation and the
            // comparison value is empty. Otherwise "> 5" gives operation ">", and the trimmed
            // remainder after it gives "5".
            var operation = SequenceTriggerBusinessLogic.IsBooleanTrigger(rest) ? rest : rest.Split(' ')[0];
            var comparisonValue = rest.Substring(operation.Length).Trim();
            var logic = new SequenceTriggerBusinessLogic(Table);
            var address = logic.GetValidAddress(tag);
            var isTagName = logic.IsValidTagName(tag);
            var valid = new TriggerValidator(CoreObject).CheckAndSetTrigger(text.Trim());
            // A valid tag name is stored with the address string of the tag found by that name,
            // which is null when none is found. Any other tag text is kept as the address text,
            // with no tag name.
            return new InputTriggerData(address, isTagName ? logic.FindTagByName(tag)?.AddressString : tag, isTagName ? tag : null, comparisonValue, operation, address != null, valid);
        }

        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
        public string PropertyName => "ActionParameter";
        public bool Browsable => true;
        public bool Enable => true;
        public bool ReadOnly => false;
        public object PropertyOwner => CoreObject;
        public Type PropertyType => typeof(string);
        public TypeConverter TypeConverter => null;
        public object TypeEditor
        {
            get
            {
                var trigger = SequenceTriggerBl.GetBl(Table);
                // A new editor is built on every read from the trigger's current data, and there
                // is none when the table has no trigger.
                return trigger == null ? null : new TriggerEditor(Table, GetData(trigger), null);
            }
        }
    }
}
