// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Notification (outside host).
namespace Siemens.Automation.ObjectFrame.Notification
{
    public partial interface IAttributeChange { }
    public partial interface IModelChanges { }
    public partial interface INotificationService { }
    [System.Flags]
    public enum ModelChangeTypes { All = 1 << 0, Attribute = 1 << 1, AttributeChanged = 1 << 2, AttributeSetDeleted = 1 << 3, AttributeSetInstanciated = 1 << 4, AttributeSetUninstanciated = 1 << 5, AttributeSetUninstanciating = 1 << 6, AttributeSetValue = 1 << 7, AttributeSetValueChanged = 1 << 8, AttributeUpdated = 1 << 9, AttributesChanged = 1 << 10, CompositionIndex = 1 << 11, CompositionType = 1 << 12, CoreObject = 1 << 13, Create = 1 << 14, Data = 1 << 15, Delete = 1 << 16, Deleted = 1 << 17, EndDelete = 1 << 18, GenericHierarchy = 1 << 19, Link = 1 << 20, LinkAdded = 1 << 21, LinkChanged = 1 << 22, LinkRemoved = 1 << 23, LinksChanged = 1 << 24, Member_Change = 1 << 25, ObjectAttributeChanged = 1 << 26, ObjectCreated = 1 << 27, ObjectCreation = 1 << 28, ObjectDeleted = 1 << 29, ObjectLinkUpdated = 1 << 30, ObjectsChanged = 1 << 31, ObjectsDeleted = 1 << 32, Properties = 1 << 33, Reference = 1 << 34, Relation = 1 << 35, Renamed = 1 << 36, StructureChanged = 1 << 37, SubLinkChange = 1 << 38, Update = 1 << 39, Value = 1 << 40, Write = 1 << 41 }
    public delegate void ModelChangedNotificationHandler(global::Siemens.Automation.ObjectFrame.Notification.NotificationType arg1, global::Siemens.Automation.ObjectFrame.Notification.ModelChangeTypes arg2, global::Siemens.Automation.ObjectFrame.Notification.IModelChanges arg3);
    public partial class NotificationId { }
    public partial class NotificationSuppressor { }
    [System.Flags]
    public enum NotificationType { AfterModelChanged = 1 << 0, AmlDataChanged = 1 << 1, Backtransaction = 1 << 2, Change = 1 << 3, Changed = 1 << 4, DatabaseModified = 1 << 5, Debug = 1 << 6, DeleteExecuted = 1 << 7, Direct = 1 << 8, DirectDispatch = 1 << 9, Error = 1 << 10, FileReset = 1 << 11, Info = 1 << 12, Information = 1 << 13, Instance = 1 << 14, MarkForDelete = 1 << 15, MergeEnd = 1 << 16, MergeStart = 1 << 17, Model = 1 << 18, ModelChanged = 1 << 19, Modified = 1 << 20, None = 0, Notification = 1 << 21, NotifyChanged = 1 << 22, Object = 1 << 23, Persistence = 1 << 24, PostModelChanged = 1 << 25, Read = 1 << 26, UndoRedo = 1 << 27, Update = 1 << 28, UpdateBL = 1 << 29, UpdateModel = 1 << 30, UpdateModelData = 1 << 31, Warning = 1 << 32, Write = 1 << 33, WriteModel = 1 << 34 }
}
