namespace Siemens.Welrator.Testsuite.Common.Services.Notification
{
    /// <summary>
    /// Operations can be performed by Publisher
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Notification when a storage object is added to storage scope
        /// </summary>
        StorageObjectCreated,

        /// <summary>
        /// Notification when a storage object is removed from the storage scope
        /// </summary>
        StorageObjectDeleted,

        /// <summary>
        /// Notification when a storage object is updated
        /// </summary>
        StorageObjectUpdated,

        /// <summary>
        /// Notification when a storage scope is updated
        /// </summary>
        StorageScopeModified,

        /// <summary>
        /// Notification when a domain object is created
        /// </summary>
        DomainObjectCreated,

        /// <summary>
        /// Notification when a domain object is deleted
        /// </summary>
        DomainObjectDeleted,

        // The names the storage publishes under (after a model change, an undo or a redo), the data access layer
        // subscribes to, and the domain layer publishes and the browsables subscribe to.
        Added = StorageObjectCreated,
        CreateTestcase = StorageObjectCreated,
        Deleted = StorageObjectDeleted,
        DeleteTestcase = StorageObjectDeleted,
        AttributeUpdated = StorageObjectUpdated,
        UpdateTestcaseAttribute = StorageObjectUpdated,
        LinkUpdated = StorageScopeModified,
        UpdateTestcaseScope = StorageScopeModified,
        DataObjectCreated = DomainObjectCreated,
        UndoCreate = DomainObjectCreated,
        DataObjectDeleted = DomainObjectDeleted,
        UndoDelete = DomainObjectDeleted
    }
}
