namespace Siemens.Welrator.PlcSim.SimTable.Adapters.Common
{
    using System;
    using System.ComponentModel;

    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame.Notification;
    using Siemens.Automation.ObjectFrame;

    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.BusinessLogic;
    using static Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange;
    using Siemens.Welrator.PlcSim.Common.PropertyAdapters;

    using Siemens.Welrator.PlcSim.SimTable.TypeConverters;

    using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;

    /// <summary>
    /// Base class for all value related adapters.
    /// </summary>
    public abstract class ModifyAdapterBase : ModelPropertyAdapterBase, IPropertyAdapter, IServiceProvider
    {
        /// <summary>
        /// This field takes information about the change subscription based on a disposable object.
        /// </summary>
        private IDisposable TableChangeSubscription = DisposeWrapper.NoOp;

        /// <summary>
        /// Getting or setting the value after using data binding on a property adapter.
        /// </summary>
        public abstract object PropertyValue { get; set; }

        /// <summary>
        /// Gets the specific name of any property adapter.
        /// </summary>
        public abstract string PropertyName { get; }

        /// <summary>
        /// Gets the specific type of any property adapter.
        /// </summary>
        public abstract Type PropertyType { get; }

        /// <summary>
        /// Setting the value without a specific command.
        /// </summary>
        /// <param name="value">A generic parameter used as an argument for several purposes.</param>
        public abstract void SetValueWithoutCommand(object value);

        /// <summary>
        /// Finding out whether an attribute change is relevant in context of an address property adapter.
        /// </summary>
        /// <param name="a">An abstract interface dealing with an attribute change.</param>
        protected abstract bool IsAttributeChangeRelevant(IAttributeChange a);

        /// <summary>
        /// Direct delegation to the address changed function.
        /// </summary>
        protected abstract void AddressChanged();

        /// <summary>
        /// Gets the type converter.
        /// </summary>
        public virtual TypeConverter TypeConverter
        {
            get
            {
                // The converter is resolved per row from the core object on each access.
                return ValueConverterRedesign.GetBl(CoreObject);
            }
        }

        /// <summary>
        /// Gets the value of the type editor.
        /// </summary>
        public object TypeEditor => null;

        /// <summary>
        /// Gets the value of browsable as part of a property adapter.
        /// </summary>
        public bool Browsable => true;

        /// <summary>
        /// Gets the value based on the enable property.
        /// </summary>
        public virtual bool Enable => true;

        /// <summary>
        /// Gets the value of the owner from any property adapter at the core object level.
        /// </summary>
        public object PropertyOwner => null;

        /// <summary>
        /// Gets or sets the value of the read only property obtained from a property adapter.
        /// </summary>
        /// <value>
        /// <c>true</c> if read only property is enabled; otherwise, <c>false</c>.
        /// </value>
        public virtual bool ReadOnly
        {
            get
            {
                var coreObject = this.CoreObject;
                var address = coreObject.GetAttributes<IAddress>();

                if (address.Area == Area.Input)
                {
                    return false;
                }
                if (address.Area == Area.Output
                    && address.IsPeripheral)
                {
                    return true;
                }

                var table = GetTable(coreObject);
                return table == null
                    || table.GetAttributes<ISimTable>().MemoryOperationsEnabled;
            }
        }

        /// <summary>
        /// An event handler for dealing with a specific notice through a modified address.
        /// </summary>
        /// <param name="notice">The specification of the notice to be handled.</param>
        public override void OnNext(Notice notice)
        {
            // A deleted row has no model state left to refresh.
            if (this.CoreObject.IsDeleted)
            {
                return;
            }

            if (notice.NotificationType != NotificationType.Modified)
            {
                return;
            }

            // HasFlag is the same test as the mask check in the address adapter.
            if (!notice.ChangeType.HasFlag(ModelChangeTypes.Attribute))
            {
                return;
            }

            var changes = notice.Changes;

            var rowChanges = changes.GetObjectChanges(this.CoreObject.Id);

            if (rowChanges == null)
            {
                // NOTE: The PlcSim.Table creates objects.
                //       If we delete a row, only the creation is reverted, but we get a address change, too.
                //       The following works around the problem.
                rowChanges = changes.GetObjectChanges(GetTable(this.CoreObject).Id);
            }

            var attributes = rowChanges.GetChangedAttributes();
            var isCreated = rowChanges.IsCreated;
            var changed = false;
            foreach (var attr in attributes)
            {
                // An IAddress change is treated like a creation, so AddressChanged runs both for
                // new rows and for edited addresses.
                if (attr.AttributeSetInfo.Name == nameof(IAddress))
                {
                    isCreated = true;
                }
                // MemoryOperationsEnabled is included because ReadOnly depends on it.
                if (attr.AttributeName == nameof(IFormattableRow.FormatSelection) ||
                    attr.AttributeName == nameof(ISimTable.MemoryOperationsEnabled) ||
                    this.IsAttributeChangeRelevant(attr))
                {
                    changed = true;
                }
            }
            // AddressChanged runs before the event is raised, so a derived class can update its
            // state before listeners read the value again.
            if (isCreated)
            {
                this.AddressChanged();
            }
            if (changed)
            {
                this.FirePropertyChanged(this, new PropertyAdapterUpdateEventArgs());
            }
        }

        /// <summary>
        /// Getting the simulation table.
        /// </summary>
        /// <param name="row">A generic object specification addressing a specific row.</param>
        /// <returns>The value for the simulation table or NULL.</returns>
        private static ICoreObject GetTable(ICoreObject row)
        {
            // Walks up the parents until one carries the ISimTable attribute set. It returns null
            // when no ancestor has it.
            var parent = row.GetParent();
            if (parent == null)
            {
                return null;
            }

            var table = parent.GetAttributeSet(typeof(ISimTable), false);
            if (table == null)
            {
                return GetTable(parent);
            }

            return parent;
        }

        /// <summary>
        /// Subscription to external events.
        /// </summary>
        protected override void SubscribeToExternalEvents()
        {
            // A deleted row is not subscribed. TableChangeSubscription then keeps its no-op value
            // for the later Dispose.
            if (this.CoreObject.IsDeleted)
            {
                return;
            }

            // The subscription to the table is made in addition to the base subscriptions, so
            // table-level changes such as MemoryOperationsEnabled reach OnNext.
            var bl = ModelChange.GetBl(GetTable(this.CoreObject));
            this.TableChangeSubscription = bl.Subscribe(this);

            base.SubscribeToExternalEvents();
        }

        /// <summary>
        /// Unsubscribing from external events.
        /// </summary>
        protected override void UnsubscribeFromExternalEvents()
        {
            // This works even when subscribing was skipped, because the field starts as
            // DisposeWrapper.NoOp.
            this.TableChangeSubscription.Dispose();

            base.UnsubscribeFromExternalEvents();
        }
    }
}
