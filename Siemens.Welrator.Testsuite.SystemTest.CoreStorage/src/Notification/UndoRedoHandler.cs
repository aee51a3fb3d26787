/*
 * Relays model changes on one core object, reported as back-transaction notifications, to the
 * broker that is active for a given instance id. The constructor captures the object's parent, its
 * context and its notification service, then subscribes three handlers; Dispose removes those
 * three subscriptions. Each handler walks the changed object ids for its own subscription,
 * rebuilds the data through ConvertUtility or the object's attribute sets, and publishes
 * NotificationArgs with the matching NotificationType. The broker is looked up again for every
 * changed object rather than stored.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.CoreStorage.Notification
{
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Automation.ObjectFrame;
    using Automation.ObjectFrame.Notification;
    using Base.CoreStorage.Data.Internal;
    using Siemens.Automation.Basics.Extensions;
    using Model;
    using Siemens.Welrator.Testsuite.Common.Services.Notification;
    using Siemens.Welrator.Testsuite.Common.Services.Notification.Internal;
    using System;
    using System.Collections.Generic;
    using NotificationType = Siemens.Welrator.Testsuite.Common.Services.Notification.NotificationType;

    /// <summary>
    /// Handler to register the Create, Delete and Attribute Update Notifications for Undo Redo 
    /// </summary>
    internal class UndoRedoHandler
    {
        #region Members

        /// <summary>
        /// These ids serve twice: Dispose unsubscribes them, and each handler passes its own id to
        /// GetChangedObjects so it reads only the changes of its own type.
        /// </summary>
        private NotificationId m_CreateNotificationId;
        private NotificationId m_DeleteNotificationId;
        private NotificationId m_AttributeUpdateNotificationId;
        private ICoreContext m_CoreContext = null;
        private INotificationService m_TestcaseNotification = null;
        private string m_InstanceId;
        /// <summary>
        /// DeleteHandler publishes against this stored parent instead of looking up the deleted
        /// object.
        /// </summary>
        private ICoreObject m_ParentCoreObject = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the UndoRedoHandler class.
        /// </summary>
        /// <param name="instanceId">Instance id</param>
        /// <param name="coreObject">Core Object</param>
        internal UndoRedoHandler(string instanceId, ICoreObject coreObject)
        {
            // Both arguments are checked before anything is subscribed, so a thrown exception
            // leaves no subscription behind.
            if (null == coreObject)
            {
                throw new ArgumentNullException("coreObject");
            }
            if (instanceId == null)
            {
                throw new ArgumentNullException("instanceId");
            }
            // These fields are set before the subscriptions, so every handler reads state that is
            // already initialised.
            this.m_InstanceId = instanceId;
            this.m_ParentCoreObject = coreObject.GetParent();
            this.m_CoreContext = coreObject.Context;
            this.m_TestcaseNotification = coreObject.Persistence.GetService<INotificationService>();
            // Each subscription is limited to coreObject and to back-transaction notifications;
            // the returned id is kept for filtering and for Dispose.
            this.m_AttributeUpdateNotificationId = this.m_TestcaseNotification.SubscribeNotification(Automation.ObjectFrame.Notification.NotificationType.Backtransaction, ModelChangeTypes.ObjectAttributeChanged, coreObject, this.UpdateAttributeHandler);
            this.m_CreateNotificationId = this.m_TestcaseNotification.SubscribeNotification(Automation.ObjectFrame.Notification.NotificationType.Backtransaction, ModelChangeTypes.ObjectCreated, coreObject, this.CreateHandler);
            this.m_DeleteNotificationId = this.m_TestcaseNotification.SubscribeNotification(Automation.ObjectFrame.Notification.NotificationType.Backtransaction, ModelChangeTypes.ObjectDeleted, coreObject, this.DeleteHandler);
        }

        #endregion 

        #region Internal Methods

        /// <summary>
        /// Unsubscribe Notification
        /// </summary>
        internal void Dispose()
        {
            // Unsubscribing the three stored ids is the only cleanup this class does.
            this.m_TestcaseNotification.UnsubscribeNotification(this.m_CreateNotificationId);
            this.m_TestcaseNotification.UnsubscribeNotification(this.m_DeleteNotificationId);
            this.m_TestcaseNotification.UnsubscribeNotification(this.m_AttributeUpdateNotificationId);
        }

        #endregion 

        #region Private Methods

        /// <summary>
        /// DeleteHandler method
        /// </summary>
        /// <param name="notificationType">Notification Type</param>
        /// <param name="modelChangeTypes">Model Change Type</param>
        /// <param name="modelChanges">Model Changes</param>
        private void DeleteHandler(Automation.ObjectFrame.Notification.NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            foreach (ObjectId objectId in modelChanges.GetChangedObjects(this.m_DeleteNotificationId))
            {
                // The broker is resolved on each iteration by instance id, so the handler
                // publishes to whichever broker is active at that moment.
                IBroker currentBroker = Broker.GetActiveInstance(this.m_InstanceId);
                IPlatformWrapper platformWrapper = new PlatformWrapper(this.m_ParentCoreObject);
                // A deleted object is published only as its id string, wrapped with the parent
                // captured at construction.
                currentBroker.Publish(new NotificationArgs(platformWrapper, objectId.ToString()), NotificationType.StorageObjectDeleted);
            }
        }


        /// <summary>
        /// CreateHandler method
        /// </summary>
        /// <param name="notificationType">Notification Type</param>
        /// <param name="modelChangeTypes">Model Change Type</param>
        /// <param name="modelChanges">Model Changes</param>
        private void CreateHandler(Automation.ObjectFrame.Notification.NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            foreach (ObjectId objectId in modelChanges.GetChangedObjects(this.m_CreateNotificationId))

            {
                // The created object is looked up in the context and converted to IStorageData, so
                // subscribers get the restored data and not just its id.
                ICoreObject parentCoreObject = this.m_CoreContext.LookupInstance(objectId);
                ConvertUtility convertUtility = new ConvertUtility();
                IStorageData restoredTestData = convertUtility.ConvertCoreObjectToStorageData(parentCoreObject);
                IBroker currentBroker = Broker.GetActiveInstance(this.m_InstanceId);
                // The wrapper uses the created object's own parent, unlike DeleteHandler, which
                // uses the stored parent.
                IPlatformWrapper platformWrapper = new PlatformWrapper(parentCoreObject.GetParent());
                currentBroker.Publish(new NotificationArgs(platformWrapper,restoredTestData),NotificationType.StorageObjectCreated);
            }
        }

        /// <summary>
        /// UpdateAttributeHandler method
        /// </summary>
        /// <param name="notificationType">Notification Type</param>
        /// <param name="modelChangeTypes">Model Change Type</param>
        /// <param name="modelChanges">Model Changes</param>
        private void UpdateAttributeHandler(Automation.ObjectFrame.Notification.NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // One StorageObjectUpdated message is sent per changed object, collecting all of that
            // object's changed attributes.
            foreach (ObjectId objectId in modelChanges.GetChangedObjects(this.m_AttributeUpdateNotificationId))

            {
                IObjectChanges changedObjects = modelChanges.GetObjectChanges(objectId);
                ICoreObject parentCoreObject = this.m_CoreContext.LookupInstance(objectId);
                IBroker currentBroker = Broker.GetActiveInstance(this.m_InstanceId);
                Dictionary<string, string> changedAttributes = new Dictionary<string, string>();
                // Both attribute sets are fetched once per object: Name comes from the core
                // attributes, the others from the expando set via GetAttribute and ToString.
                ICoreAttributes coreAttributes = (ICoreAttributes)parentCoreObject.GetAttributeSet(typeof(ICoreAttributes));
                IGenericAttributeSet genericAttribute = (IGenericAttributeSet)parentCoreObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));
                foreach (IAttributeChange changedAttribute in changedObjects.GetChangedAttributes())
                {
                    // Example: if Name and MetaInfo changed, the dictionary ends up with Name,
                    // MetaInfo and ID. Attribute names without a case are skipped, and Add throws
                    // if the same name is reported twice.
                    switch (changedAttribute.AttributeName)
                    {
                        case "Name":
                            changedAttributes.Add("Name", coreAttributes.Name);
                                break;
                        case "TestcaseData":
                                changedAttributes.Add("TestcaseData", genericAttribute.GetAttribute("TestcaseData").ToString());
                                break;
                        case "MetaInfo":
                                changedAttributes.Add("MetaInfo", genericAttribute.GetAttribute("MetaInfo").ToString());
                                break;
                        case "ApplicationInternalInfo":
                                changedAttributes.Add("ApplicationInternalInfo", genericAttribute.GetAttribute("ApplicationInternalInfo").ToString());
                                break;
                        case "ExecutionInfo":
                                // ExecutionInfo is not added to the dictionary; it is parsed into
                                // scope storage data tagged with the object's id and published at
                                // once as a separate StorageScopeModified message, before the
                                // update message.
                                string executionInfo = genericAttribute.GetAttribute("ExecutionInfo").ToString();
                                ConvertUtility convertUtility = new ConvertUtility();
                                List<IBaseScopeStorageData> scopeData = convertUtility.GetScopeStorageData(executionInfo, parentCoreObject.Id.ToString());
                                currentBroker.Publish(new NotificationArgs(scopeData), NotificationType.StorageScopeModified);
                                break;
                    }
                }
                // ID is added after the loop so every update carries it; no case adds an ID key,
                // so Add cannot clash here.
                changedAttributes.Add("ID",objectId.ToString());
                // This is sent even when no listed attribute changed; for example, a change to
                // ExecutionInfo alone yields a dictionary holding only ID.
                currentBroker.Publish(new NotificationArgs(changedAttributes), NotificationType.StorageObjectUpdated);
            }
        }
        #endregion 
    }
}
