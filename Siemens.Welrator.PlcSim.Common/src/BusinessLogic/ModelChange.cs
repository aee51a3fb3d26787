using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Welrator.PlcSim.Common.BusinessLogic
{
    /// <summary>
    /// The model changes of one core object (and of the objects it aggregates) as a stream of notices. The platform's
    /// notifications are subscribed while the stream has observers.
    /// </summary>
    public class ModelChange : Observable<ModelChange.Notice>, IBusinessLogicObject
    {
        public const string Id = "PlcSim.Common.BusinessLogic.ModelChange";

        /// <summary>
        /// The notification types the observers tell apart.
        /// </summary>
        private static readonly NotificationType[] NotificationTypes =
        {
            NotificationType.Write, NotificationType.Read, NotificationType.Modified, NotificationType.ObjectPropertiesChanged
        };

        private readonly List<NotificationId> Subscriptions = new List<NotificationId>();

        public ICoreObject CoreObject { get; set; }

        /// <summary>
        /// The change stream of the object, made on first use and kept with the object.
        /// </summary>
        public static ModelChange GetBl(ICoreObject coreObject)
        {
            var connector = (IBusinessLogicConnector)coreObject;
            var bl = connector.GetBusinessLogic(Id) as ModelChange;
            if (bl == null)
            {
                bl = new ModelChange { CoreObject = coreObject };
                connector.SetBusinessLogic(Id, bl);
            }
            return bl;
        }

        protected override void Subscribe()
        {
            INotificationService service = CoreObject.Persistence.GetNotificationService();
            foreach (NotificationType type in NotificationTypes)
            {
                Subscriptions.Add(service.SubscribeNotification(type, ModelChangeTypes.All, CoreObject,
                    (notificationType, changeType, changes) => Notify(new Notice(notificationType, changeType, changes))));
            }
        }

        protected override void Unsubscribe()
        {
            INotificationService service = CoreObject.Persistence.GetNotificationService();
            Subscriptions.ForEach(service.UnsubscribeNotification);
            Subscriptions.Clear();
        }

        public class Notice
        {
            public Notice(NotificationType notificationType, ModelChangeTypes changeType, IModelChanges changes)
            {
                NotificationType = notificationType;
                ChangeType = changeType;
                Changes = changes;
            }

            public NotificationType NotificationType { get; }

            public ModelChangeTypes ChangeType { get; }

            public IModelChanges Changes { get; }
        }
    }
}

namespace Siemens.Welrator.PlcSim.Common.BusinessLogic
{
    /// <summary>An object's change notices (ModelChange.Id).</summary>
    [Annotations.UsedImplicitly]
    public class ModelChangeBlFactory : SimpleBlFactory<ModelChange>
    {
    }
}
