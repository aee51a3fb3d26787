/*
 * Turns a trigger typed as text into stored trigger data for the sequence table that owns a given
 * row. Write splits the text, and StoreTrigger checks the operator and resolves the tag. The
 * trigger converter then builds an InputTriggerData, the table's trigger logic stores it, and the
 * row refresh callback runs. The converter, trigger logic and refresh callback are bound once in
 * the constructor from the row's table.
 */
using System;
using System.Globalization;

using Siemens.Automation.ObjectFrame;

using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger;
using Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.Controls.InputTriggerControl.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.Sequence.TypeConverters;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic
{
    internal sealed class TriggerDataWriter
    {
        private readonly SequenceTriggerBl TriggerBl;
        private readonly SequenceTriggerBusinessLogic TriggerBusinessLogic;
        private readonly Action<int> RefreshRow;
        private readonly global::Siemens.Welrator.PlcSim.Sequence.TypeConverters.TriggerConverter TriggerConverter;

        public TriggerDataWriter(ICoreObject coreObject)
        {
            CoreObject = coreObject;
            var table = SequenceGridRowBase.GetTableFromRow(CoreObject);

            TriggerBl = SequenceTriggerBl.GetBl(table);
            TriggerBusinessLogic = new SequenceTriggerBusinessLogic(table);

            TriggerConverter = new global::Siemens.Welrator.PlcSim.Sequence.TypeConverters.TriggerConverter(CoreObject);
            var domainGridRows = SequenceRows.GetBl(table);
            // Only the row list's refresh method is kept, as a delegate; StoreTrigger invokes it
            // after each stored trigger.
            RefreshRow = domainGridRows.RefreshRow;
        }

        private ICoreObject CoreObject { get; }

        public InputTriggerData TriggerData { get; private set; }

        public void Write(object value)
        {
            if (!IsString(value))
            {
                return;
            }

            var triggerString = value as string;

            if (string.IsNullOrEmpty(triggerString))
            {
                return;
            }

            // Exactly three space-separated parts are accepted: "Start = TRUE" gives tag "Start",
            // operator "=" and value "TRUE". "Start =TRUE", or a tag name containing a space,
            // gives another count and the text is ignored.
            var triggerComponents = triggerString.Split(' ');
            if (triggerComponents.Length != 3)
            {
                return;
            }

            var tag = triggerComponents[0];
            var triggerEvent = triggerComponents[1];
            var triggerValue = triggerComponents[2];
            StoreTrigger(tag, triggerEvent, triggerValue);
        }

        public void SetInputTriggerData(InputTriggerData triggerData)
        {
            TriggerData = new InputTriggerData(triggerData);
        }

        private static bool IsString(object value)
        {
            return value is string;
        }

        private void StoreTrigger(string tag, string triggerEvent, string value)
        {
            // The parsed operator is only a gate; the raw operator text is what goes into
            // InputTrigger.
            var parsedTriggerEvent = SequenceTriggerBusinessLogic.ParseOperation(triggerEvent);
            if (string.IsNullOrEmpty(parsedTriggerEvent))
            {
                return;
            }

            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            var autoCompleteSoluion = TriggerBusinessLogic.GetTagInfo(tag);
            if (autoCompleteSoluion == null)
            {
                return;
            }

            var inputtrigger = new InputTrigger(autoCompleteSoluion, value, triggerEvent);
            // TriggerData is replaced before storing, so it holds the latest converted trigger
            // even when no trigger logic is available to store it.
            TriggerData = CreateTriggerData(inputtrigger);
            StoreTriggerData();
            RefreshRow?.Invoke(0);
        }

        private void StoreTriggerData()
        {
            if (TriggerBl == null)
            {
                return;
            }

            if (TriggerData == null)
            {
                return;
            }

            Action helperAction = () =>
            {
                TriggerBl.Set(TriggerData);
            };
            helperAction();
        }

        private InputTriggerData CreateTriggerData(InputTrigger inputTrigger)
        {
            // A converter result that is not InputTriggerData becomes null, and StoreTriggerData
            // then skips storing.
            return TriggerConverter.ConvertFrom(null, CultureInfo.CurrentCulture, inputTrigger) as InputTriggerData;
        }
    }
}
