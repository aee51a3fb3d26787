/*
 * Holds a sequence table's playback at its start until a trigger condition on a process variable
 * holds. Setting SequenceTable hooks the playback controller. When playback prepares to play,
 * Start moves to the synchronizing thread and, if the first row is a trigger condition, subscribes
 * to the trigger address. Each value update is converted and compared against the trigger operand,
 * and the wait flag becomes the negated result. The subscription ends when the playback state
 * drops to 0, or on Dispose.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence;
using Siemens.Welrator.PlcSim.Sequence.Controls.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger;
using Siemens.Welrator.PlcSim.VariableService;
using Address = Siemens.Welrator.PlcSim.BL.VariableService.Address;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    public class SequenceTriggerMonitor : IDisposable
    {
        private readonly ISynchronizeInvoke Synchonize;

        private long AddressBitWidth;
        private ITriggerComparator Comparator;
        private string ComparisonOperand;
        private PlaybackController Playback;
        private ICoreObject SequenceCoreObject;
        private Format TagFormat;
        private SequenceTriggerBl TriggerBl;
        private IValueConverter ValueConverter;
        private IDisposable VariableSubscription;
        private readonly TriggerComparison TriggerComparison = new TriggerComparison();
        private ProcessVariables ProcessVariables;

        public SequenceTriggerMonitor(ISynchronizeInvoke synchonize, ProcessVariables processVariables)
        {
            this.Synchonize = synchonize;
            ProcessVariables = processVariables;
        }

        /// <summary>
        /// Must be set before playback starts, because Start, Dispose and the value handler all use
        /// the objects gathered here. Waiting is switched on at once.
        /// </summary>
        public ICoreObject SequenceTable
        {
            set
            {
                SequenceCoreObject = value;
                Playback = PlaybackController.GetBl(SequenceCoreObject);
                Playback.ShouldWaitForTrigger = true;
                Playback.PrepareForPlay += Start;
                Playback.PropertyChanged += OnPlaybackStateChanged;
                ValueConverter = SequenceCoreObject.GetDlc<IValueConverter>("PlcSim.Sequence.ValueConverter");
                TriggerBl = SequenceTriggerBl.GetBl(SequenceCoreObject);
            }
        }

        public void Dispose()
        {
            VariableSubscription?.Dispose();
            Playback.PrepareForPlay -= Start;
        }

        private void OnPlaybackStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SequenceState" && Playback.SequenceState == 0)
            {
                VariableSubscription?.Dispose();
                VariableSubscription = null;
            }
        }

        private void Start()
        {
            // Waiting is re-armed on every start, before any thread switch, so playback holds
            // until the first row is examined.
            Playback.ShouldWaitForTrigger = true;
            // Calls from other threads are posted asynchronously to the synchronizing thread and
            // this call returns. The posted call sets the flag again.
            if (Synchonize.InvokeRequired)
            {
                Synchonize.BeginInvoke(new Action(Start), null);
                return;
            }

            var firstRowAction = SequenceTriggerBusinessLogic.GetFirstRow(SequenceCoreObject).GetAttributes<ISequenceRow>()
                .Action;
            // Without a leading trigger-condition row, playback proceeds immediately.
            if (firstRowAction != ActionType.Trigger_Condition)
            {
                Playback.ShouldWaitForTrigger = false;
                return;
            }

            BeginMonitoring();
        }

        private void BeginMonitoring()
        {
            ComparisonOperand = TriggerBl.GetTriggerValue();
            TagFormat = TriggerBl.GetTriggerValueFormat();
            var comparisonType = TriggerBl.GetComparisonType();
            // Non-boolean comparison types get " Value" appended before the comparer is looked up.
            if (!SequenceTriggerBusinessLogic.IsBooleanTrigger(comparisonType))
            {
                comparisonType += " Value";
            }
            Comparator = TriggerComparison?.GetComparer(comparisonType);

            var address = new Address(TriggerBl.GetAddress());
            // The bit width is kept so each update is converted at the size of the address.
            AddressBitWidth = address.BitWidth;
            ProcessVariables.Subscribe(address, OnTriggerValueChanged);
            // Wrapping the unsubscribe in a disposable lets a state change and Dispose end it the
            // same way. A non-null value also marks monitoring as active.
            VariableSubscription = new DisposeWrapper(() => ProcessVariables.Unsubscribe(address, OnTriggerValueChanged));
        }

        private void OnTriggerValueChanged(byte[] bytes)
        {
            // Updates that arrive after the subscription was cleared are ignored.
            if (VariableSubscription == null)
            {
                return;
            }

            // Hexadecimal triggers are converted as hexadecimal; every other format is converted
            // as unsigned.
            var format = TagFormat == Format.Hexadecimal ? Format.Hexadecimal : Format.Unsigned;
            var converted = ValueConverter.ConvertTo(bytes, AddressBitWidth, format);
            var result = Comparator.Compare(converted, ComparisonOperand);
            // A true comparison releases playback, and a later false one makes it wait again.
            Playback.ShouldWaitForTrigger = !result;
        }
    }
}
