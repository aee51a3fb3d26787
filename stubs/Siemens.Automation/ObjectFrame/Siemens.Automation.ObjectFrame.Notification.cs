// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Notification (outside host).
namespace Siemens.Automation.ObjectFrame.Notification
{
    public partial interface IAttributeChange { }
    public partial interface IModelChanges { }
    public partial interface INotificationService { }
    public delegate void ModelChangedNotificationHandler(global::Siemens.Automation.ObjectFrame.Notification.NotificationType arg1, global::Siemens.Automation.ObjectFrame.Notification.ModelChangeTypes arg2, global::Siemens.Automation.ObjectFrame.Notification.IModelChanges arg3);
    public partial class NotificationSuppressor { }
}
