using System;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame.Attributes;
using Siemens.Welrator.PlcSim.Common.BusinessLogic;
using Siemens.Automation.ObjectFrame;
using Notification = Siemens.Automation.ObjectFrame.Notification;
using Notice = Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange.Notice;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters.V15
{
    /// <summary>
    /// Base adapter for one named attribute of an ICoreObject. Reading goes through the subclass's
    /// GetPropertyValue, and writing goes through its SetValueWithoutCommand. While handlers are
    /// attached, it subscribes to the object's ModelChange notices. HandleChange lets through only
    /// notices that change properties of an existing object and list this attribute for this
    /// object's Id. For those it calls FirePropertyChanged, which CommonPropertyAdapter passes on
    /// to its message consolidator.
    /// </summary>
    public abstract class CommonModelPropertyAdapter<T> : CommonPropertyAdapter, IPropertyAdapter
    {
        private readonly string AttributeName;
        private readonly ICoreObject CoreObject;
        private readonly ReflectionServiceContainer Services;

        private ModelChange Notifications;
        private IDisposable Subscription;

        protected CommonModelPropertyAdapter(ICoreObject coreObject, string attributeName)
        {
            CoreObject = coreObject;
            AttributeName = attributeName;
            // GetService is answered by a ReflectionServiceContainer wrapped around this adapter.
            Services = new ReflectionServiceContainer(this);
        }

        public object GetService(Type serviceType)
        {
            return Services.GetService(serviceType);
        }

        public abstract void SetValueWithoutCommand(object value);

        public object PropertyValue
        {
            get => GetPropertyValue();
            set => SetValueWithoutCommand(value);
        }

        public abstract TypeConverter TypeConverter { get; }

        public virtual object TypeEditor { get; }

        public virtual bool Browsable { get; } = true;

        public virtual bool Enable { get; } = true;

        public virtual bool ReadOnly { get; }

        /// <summary>
        /// The model attribute name doubles as the name shown in the UI.
        /// </summary>
        public virtual string PropertyName => AttributeName;

        public virtual object PropertyOwner { get; }

        public abstract Type PropertyType { get; }

        protected abstract object GetPropertyValue();

        protected override void SubscribeToExternalEvents()
        {
            // The business logic object is looked up once and reused. Each resubscription makes a
            // new Subscription that replaces the old one.
            Notifications = Notifications ?? ModelChange.GetBl(CoreObject);
            Subscription = Notifications.Subscribe(HandleChange);
        }

        protected override void UnsubscribeFromExternalEvents()
        {
            Subscription.Dispose();
        }

        private void HandleChange(Notice notice)
        {
            if (notice.NotificationType != Notification.NotificationType.ObjectPropertiesChanged)
            {
                return;
            }

            if (notice.ChangeType != Notification.ModelChangeTypes.ModificationToExistingObject)
            {
                return;
            }

            // For example, a change of attributes "A" and "B" on this object fires the event when
            // AttributeName is "B". The same change on another object's Id does not.
            if (notice.Changes.GetObjectChanges(CoreObject.Id).GetChangedAttributes().Select(a => a.AttributeName).Contains(AttributeName))
            {
                FirePropertyChanged();
            }
        }
    }
}
