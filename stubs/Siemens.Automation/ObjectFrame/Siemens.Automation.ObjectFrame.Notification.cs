// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Notification (outside host).
namespace Siemens.Automation.ObjectFrame.Notification
{
    public partial interface IAttributeChange { }
    public partial interface IModelChanges { }
    public partial interface INotificationService { }
    public delegate void ModelChangedNotificationHandler(global::Siemens.Automation.ObjectFrame.Notification.NotificationType notificationType, global::Siemens.Automation.ObjectFrame.Notification.ModelChangeTypes changeTypes, global::Siemens.Automation.ObjectFrame.Notification.IModelChanges modelChanges);
    public partial class NotificationSuppressor { }
}
