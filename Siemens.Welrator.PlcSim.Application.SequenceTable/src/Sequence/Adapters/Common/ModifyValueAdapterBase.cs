/*
 * Serves as the base for property adapters that edit a value on a core object and react to change
 * notices published for that object's parent. SubscribeToExternalEvents registers the adapter with
 * the parent's ModelChange logic, and UnsubscribeFromExternalEvents disposes that registration.
 * Incoming notices go to OnNext. It ignores every notice once the object is deleted. Otherwise it
 * routes write notices that touch the IAddress attribute set to AddressChanged. Read notices about
 * FormatSelection or about an attribute the subclass marks relevant raise a property-changed
 * update.
 */
namespace Siemens.Welrator.PlcSim.Sequence.Adapters.Common
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using global::Siemens.Automation.Basics.DataBinding;
    using global::Siemens.Automation.ObjectFrame.Notification;
    using global::Siemens.Welrator.PlcSim.Common;
    using global::Siemens.Welrator.PlcSim.Common.BusinessLogic;
    using global::Siemens.Welrator.PlcSim.Common.PropertyAdapters;

    public abstract class ModifyValueAdapterBase : ModelPropertyAdapterBase, IPropertyAdapter
    {
        #region --- Interface IPropertyAdapter ---

        public abstract bool Browsable { get; }

        public abstract bool Enable { get; }

        public abstract string PropertyName { get; }

        public object PropertyOwner
        {
            get
            {
                return CoreObject;
            }
        }

        public abstract object PropertyValue { get; set; }

        public abstract bool ReadOnly { get; }

        public abstract TypeConverter TypeConverter { get; }

        public abstract object TypeEditor { get; }

        #endregion

        public abstract void SetValueWithoutCommand(object value);

        public abstract Type PropertyType { get; }

        /// <summary>
        /// Only Write and Read notices are handled; any other notification type falls through the
        /// switch without effect.
        /// </summary>
        public override void OnNext(ModelChange.Notice notice)
        {
            if (CoreObject.IsDeleted)
            {
                return;
            }

            switch (notice.NotificationType)
            {
                case NotificationType.Write:
                    this.OnWrite(notice);
                    break;
                case NotificationType.Read:
                    this.OnRead(notice);
                    break;
            }
        }

        private void OnRead(ModelChange.Notice notice)
        {
            // A deletion read notice raises no update, even if it lists attributes.
            if (notice.ChangeType == ModelChangeTypes.Deleted)
            {
                return;
            }

            // FormatSelection refreshes the adapter regardless of what IsAttributeChangeRelevant
            // returns for it.
            if (this.GetChangedAttributes(notice)
                .Any(a => a.AttributeName == "FormatSelection" || this.IsAttributeChangeRelevant(a)))
            {
                this.FirePropertyChanged(this, new PropertyAdapterUpdateEventArgs());
            }
        }

        private void OnWrite(ModelChange.Notice notice)
        {
            // This matches on the attribute set name rather than the single attribute name, so any
            // attribute in the IAddress set triggers AddressChanged.
            if (this.GetChangedAttributes(notice).Any(a => a.AttributeSetInfo.Name == "IAddress"))
            {
                this.AddressChanged();
            }
        }

        private System.Collections.Generic.IEnumerable<IAttributeChange> GetChangedAttributes(ModelChange.Notice notice)
        {
            IModelChanges changes = notice.Changes;
            // Changes recorded on this object take precedence; the parent's changes are used only
            // when none are found for this object's id.
            return (changes.GetObjectChanges(this.CoreObject.Id) ?? changes.GetObjectChanges(this.CoreObject.GetParent().Id)).GetChangedAttributes();
        }

        /// <summary>
        /// Starts as DisposeWrapper.NoOp instead of null, so UnsubscribeFromExternalEvents can call
        /// Dispose even when subscribing was skipped because the object was already deleted.
        /// </summary>
        private IDisposable TableChangeSubscription = DisposeWrapper.NoOp;

        protected abstract bool IsAttributeChangeRelevant(IAttributeChange a);

        protected override void SubscribeToExternalEvents()
        {
            if (this.CoreObject.IsDeleted)
            {
                return;
            }

            // The subscription targets the parent's change logic, which is why
            // GetChangedAttributes also falls back to the parent's id.
            ModelChange changeBl = ModelChange.GetBl(this.CoreObject.GetParent());
            this.TableChangeSubscription = changeBl.Subscribe(this);

            base.SubscribeToExternalEvents();
        }

        protected override void UnsubscribeFromExternalEvents()
        {
            this.TableChangeSubscription.Dispose();

            base.UnsubscribeFromExternalEvents();
        }

        protected abstract void AddressChanged();

        protected abstract void ActionChanged();
    }
}
