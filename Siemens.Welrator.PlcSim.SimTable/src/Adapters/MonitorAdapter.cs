/*
 * Shows the live process value at a row's address and writes new values to it. While the address
 * is valid and the row visible, a ProcessVariables subscription delivers byte arrays. Each one
 * replaces the blob in a single shared ValueConcrete and asks the UI to refresh, and an
 * AutoResetEvent throttles these requests so at most one is pending. Refreshes are dropped while
 * the row is being edited, and ResumeFromEdit sends one catch-up refresh. Writes bypass undo and
 * go straight to ModifyValueSetter. The subscription is rebuilt on address changes, Hide/Show and
 * event subscription, and disposed on unsubscription.
 */
using System;
using System.Threading;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.SimTable;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.SimTable.Adapters.Common;
using Siemens.Welrator.PlcSim.SimTable.BusinessLogic;
using Siemens.Welrator.PlcSim.SimTable.TypeConverters;
using Siemens.Welrator.PlcSim.SimTable.Validators;
using Siemens.Welrator.PlcSim.VariableService;

namespace Siemens.Welrator.PlcSim.SimTable.Adapters
{
    public class MonitorAdapter : ModifyAdapterBase
    {
        public MonitorAdapter(
            UiUpdateScheduler uiUpdateScheduler,
            ModifyValueSetter writer,
            ProcessVariables processVariables)
        {
            UiUpdateScheduler = uiUpdateScheduler;
            Writer = writer;
            ProcessVariables = processVariables;
        }

        /// <summary>
        /// The same instance is always returned by the getter and mutated by HandleResult, so
        /// readers see the latest bytes.
        /// </summary>
        private readonly ValueConcrete Value = new ValueConcrete();
        /// <summary>
        /// Starts visible, so the first subscription is made as soon as the address is valid.
        /// </summary>
        private bool IsVisible = true;

        public override object PropertyValue
        {
            get => Value;
            // Assignment writes directly to the process, with no transaction and no undo entry.
            set => SetValueWithoutCommand(value);
        }

        public override string PropertyName => "Monitor";

        public override Type PropertyType => typeof(IModify);

        public override void SetValueWithoutCommand(object value)
        {
            IAddress address = CoreObject.GetAttributes<IAddress>();
            // The cast assumes the incoming value is a ValueConcrete.
            ValueConcrete valueConcrete = (ValueConcrete)value;

            if (!address.AddressIsValid || !string.IsNullOrEmpty(valueConcrete.InvalidInput))
            {
                // bad value can cause address exception - don't reset VariableWriter,
                // leaving old value in place
                return;
            }
            Address variableAddress = GetVariableAddress(address);
            // The value blob is copied to a byte array and written at the address from
            // GetVariableAddress, which subclasses can narrow.
            byte[] variableValue = valueConcrete.Value.ReadToArray();
            Writer.SetValue(variableAddress, variableValue);
        }

        public override object GetService(Type serviceType)
        {
            // Hands out the shared modify-value validator for any type it is an instance of, and
            // defers all other types to the base.
            if (serviceType.IsInstanceOfType(ModifyValueValidator.Instance))
            {
                return ModifyValueValidator.Instance;
            }
            return base.GetService(serviceType);
        }

        protected override bool IsAttributeChangeRelevant(Automation.ObjectFrame.Notification.IAttributeChange a)
        {
            return a.AttributeSetInfo.Name == nameof(IAddress);
        }

        /// <summary>
        /// A new address means the old subscription no longer matches, so it is rebuilt.
        /// </summary>
        protected override void AddressChanged()
        {
            UpdateSubscription();
        }

        public static MonitorAdapter GetBl(ICoreObject coreObject)
        {
            return coreObject.GetBl<MonitorAdapter>("PlcSim.SimTable.Adapter.Monitor");
        }

        /// <summary>
        /// Rebuilds the process-variable subscription for the row's current address.
        /// </summary>
        private void UpdateSubscription()
        {
            // This must run before ListeningAddress is overwritten, because the dispose lambda
            // reads that field when it runs and would otherwise unsubscribe the new address.
            VariableSubscription?.Dispose();
            IAddress address = CoreObject.GetAttributes<IAddress>();
            // ListeningAddress is updated even when no subscription follows.
            ListeningAddress = GetVariableAddress(address);
            if (ShouldSubscribeToValueChanges(address))
            {
                ProcessVariables.Subscribe(ListeningAddress, HandleResult);
                VariableSubscription = new DisposeWrapper(() =>
                {
                    ProcessVariables.Unsubscribe(ListeningAddress, HandleResult);
                });
            }
        }

        /// <summary>
        /// Subclasses can add conditions; the base needs a valid address and a visible row.
        /// </summary>
        protected virtual bool ShouldSubscribeToValueChanges(IAddress address)
        {
            return address.AddressIsValid && IsVisible;
        }

        /// <summary>
        /// Returns early when already hidden, so the subscription is not torn down and rebuilt
        /// needlessly.
        /// </summary>
        public void Hide()
        {
            if (!IsVisible)
            {
                return;
            }
            IsVisible = false;
            UpdateSubscription();
        }
        public void Show()
        {
            if (IsVisible)
            {
                return;
            }
            IsVisible = true;
            UpdateSubscription();
        }
        public void PauseForEdit()
        {
            PausedWhileEditing = true;
        }
        /// <summary>
        /// Updates dropped during editing are covered by one refresh here, but only if a pause was
        /// actually set.
        /// </summary>
        public void ResumeFromEdit()
        {
            if (PausedWhileEditing)
            {
                FirePropertyChanged(this, new PropertyAdapterUpdateEventArgs(true, false));
            }
            PausedWhileEditing = false;
        }

        /// <summary>
        /// Requests a UI refresh unless the adapter is detached, editing is paused, or a refresh is
        /// already pending.
        /// </summary>
        private void TellUiToUpdate()
        {
            if (CoreObject == null)
            {
                return;
            }

            if (PausedWhileEditing)
            {
                return;
            }

            // WaitOne(0) tests and resets the event without blocking. If three results arrive
            // before the UI runs, the first schedules a refresh and the next two return here. The
            // refresh still shows the third value, because all three write into the same Value.
            if (!UiHasHandledLastUpdate.WaitOne(0))
            {
                return;
            }
            UiUpdateScheduler.Schedule(() =>
            {
                // The event is set again before firing, so a result arriving during the refresh
                // can schedule the next one.
                UiHasHandledLastUpdate.Set();
                FirePropertyChanged(this, new PropertyAdapterUpdateEventArgs(true, false));
            });
        }

        private void HandleResult(byte[] result)
        {
            // A new blob replaces the old one, and the shared ValueConcrete object is kept.
            Value.Value = new CoreBlob(result);
            TellUiToUpdate();
        }

        protected override void SubscribeToExternalEvents()
        {
            base.SubscribeToExternalEvents();
            // Subscribes to the process only while the adapter's own events are attached.
            UpdateSubscription();
        }

        protected override void UnsubscribeFromExternalEvents()
        {
            base.UnsubscribeFromExternalEvents();
            // Ends the process subscription when the adapter's events are detached.
            VariableSubscription?.Dispose();
        }

        /// <summary>
        /// Virtual so MonitorBitAdapter can narrow the address to a single bit; both reading and
        /// writing use it.
        /// </summary>
        protected virtual Address GetVariableAddress(IAddress address)
        {
            return new Address(address);
        }

        private Address ListeningAddress;
        private bool PausedWhileEditing;

        private IDisposable VariableSubscription;
        private readonly ProcessVariables ProcessVariables;
        /// <summary>
        /// Starts signaled, so the first incoming result can schedule a refresh.
        /// </summary>
        private readonly AutoResetEvent UiHasHandledLastUpdate = new AutoResetEvent(true);
        private readonly UiUpdateScheduler UiUpdateScheduler;
        private readonly ModifyValueSetter Writer;
    }
}
