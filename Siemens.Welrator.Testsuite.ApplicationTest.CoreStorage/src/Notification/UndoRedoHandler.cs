/*
 * Forwards model changes on one core object to the notification broker of a test instance. The
 * constructor reads the object's context, its parent and the persistence INotificationService,
 * then subscribes one handler per change type: attribute update, link update, creation and
 * deletion. Each handler passes its own stored subscription id to GetChangedObjects, so it sees
 * only the objects of its change type. For each such object it builds a payload and publishes it
 * to the broker found by m_InstanceId. Dispose removes the four subscriptions again.
 */
using System;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Model;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Data;
using NotificationType = Siemens.Automation.ObjectFrame.Notification.NotificationType;

namespace Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Notification
{
    internal class UndoRedoHandler
    {
        private NotificationId                            m_CreateNotificationId;
        private NotificationId                            m_DeleteNotificationId;
        private NotificationId                            m_AttributeUpdateNotificationId;
        private NotificationId                            m_LinkUpdateNotificationId;
        private ICoreContext                              m_CoreContext;
        private INotificationService                      m_TestcaseNotification;
        private string                                    m_InstanceId;
        /// <summary>
        /// Parent captured once at construction; DeleteHandler wraps this object instead of looking
        /// up the deleted object, whereas CreateHandler asks each created object for its own
        /// parent.
        /// </summary>
        private ICoreObject                               m_ParentCoreObject;

        /// <summary>
        /// coreObject is checked before instanceId, so when both are null the exception names
        /// coreObject; an empty instanceId is accepted here.
        /// </summary>
        internal UndoRedoHandler(string instanceId, ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException(nameof(coreObject));
            }

            if (instanceId == null)
            {
                throw new ArgumentNullException(nameof(instanceId));
            }

            m_InstanceId = instanceId;

            m_CoreContext               = coreObject.Context;

            m_ParentCoreObject          = coreObject.GetParent();

            m_TestcaseNotification      = coreObject.Persistence.GetService<INotificationService>();

            // The returned ids are kept for two uses: unsubscribing in Dispose and selecting this
            // subscription's objects inside each handler.
            m_AttributeUpdateNotificationId = m_TestcaseNotification.SubscribeNotification(
                    NotificationType.NotifyChanged,
                    ModelChangeTypes.AttributeUpdated,
                    coreObject,
                    UpdateAttributeHandler);

            m_LinkUpdateNotificationId = m_TestcaseNotification.SubscribeNotification(
                    NotificationType.NotifyChanged,
                    ModelChangeTypes.ObjectLinkUpdated,
                    coreObject,
                    UpdateLinkHandler);

            m_CreateNotificationId      = m_TestcaseNotification.SubscribeNotification(
                    NotificationType.NotifyChanged,
                    ModelChangeTypes.ObjectCreated,
                    coreObject,
                    CreateHandler);

            m_DeleteNotificationId      = m_TestcaseNotification.SubscribeNotification(
                    NotificationType.NotifyChanged,
                    ModelChangeTypes.ObjectDeleted,
                    coreObject,
                    DeleteHandler);
        }

        /// <summary>
        /// The class does not implement IDisposable, so callers must invoke this method themselves
        /// to stop the four handlers from publishing.
        /// </summary>
        internal void Dispose()
        {
            m_TestcaseNotification.UnsubscribeNotification(m_CreateNotificationId);
            m_TestcaseNotification.UnsubscribeNotification(m_DeleteNotificationId);
            m_TestcaseNotification.UnsubscribeNotification(m_AttributeUpdateNotificationId);
            m_TestcaseNotification.UnsubscribeNotification(m_LinkUpdateNotificationId);
        }

        /// <summary>
        /// Publishes one AttributeUpdated message per changed object, carrying only the changed
        /// attributes it recognises, with values read from the object as it is now rather than
        /// taken from the change record.
        /// </summary>
        private void UpdateAttributeHandler(
            NotificationType notificationtype,
            ModelChangeTypes modelChangeTypes,
            IModelChanges modelChanges)
        {
            foreach (ObjectId changedObjectId in modelChanges.GetChangedObjects(m_AttributeUpdateNotificationId))
            {
                var changedObject = modelChanges.GetObjectChanges(changedObjectId);
                var coreObject = m_CoreContext.LookupInstance(changedObjectId);
                // The broker is looked up again on every object, so messages go to whichever
                // broker is active for the instance at that moment.
                var broker = Common.Services.Notification.Broker.GetActiveInstance(m_InstanceId);
                Dictionary<string, string> properties = new Dictionary<string, string>();

                // Name comes from the core attribute set; the other three recognised attributes
                // come from the expando set and are turned into strings.
                var coreAttributes = (ICoreAttributes)coreObject.GetAttributeSet(typeof(ICoreAttributes));
                var attributeSetExpando = (IGenericAttributeSet)coreObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));

                foreach (var attribute in changedObject.GetChangedAttributes())
                {
                    switch (attribute.AttributeName)
                    {
                        case "Name":
                            properties.Add("Name", coreAttributes.Name);
                            break;

                        case "TestcaseData":
                            properties.Add("TestcaseData",
                                attributeSetExpando.GetAttribute("TestcaseData").ToString());
                            break;

                        case "MetaInfo":
                            properties.Add("MetaInfo",
                                attributeSetExpando.GetAttribute("MetaInfo").ToString());
                            break;

                        case "ApplicationInternalInfo":
                            properties.Add("ApplicationInternalInfo",
                                attributeSetExpando.GetAttribute("ApplicationInternalInfo").ToString());
                            break;

                        // Any other attribute name is left out of the message.
                        default:
                            break;
                    }
                }

                // ID is added after the loop, so every message has it; e.g. when only an
                // unrecognised attribute changed, the payload is just {ID: object id}.
                properties.Add("ID", changedObjectId.ToString());

                broker.Publish(new NotificationArgs(properties), Common.Services.Notification.NotificationType.AttributeUpdated);
            }
        }

        /// <summary>
        /// For each source object whose links changed, collects the targets of its
        /// ExecutionScopeRelation as ScopeStorageData and sends them all as one LinkUpdated message
        /// per source.
        /// </summary>
        private void UpdateLinkHandler(
            NotificationType notificationtype,
            ModelChangeTypes modelChangeTypes,
            IModelChanges modelChanges)
        {
            foreach (ObjectId changedObjectId in modelChanges.GetChangedObjects(m_LinkUpdateNotificationId))
            {
                var sourceObject = m_CoreContext.LookupInstance(changedObjectId);
                var broker = Common.Services.Notification.Broker.GetActiveInstance(m_InstanceId);

                List<Base.CoreStorage.Data.Internal.IBaseScopeStorageData> externalPlatformStorageDataList = new List<Base.CoreStorage.Data.Internal.IBaseScopeStorageData>();
                ICoreObjectCollection targetObjects = sourceObject.GetLinkedObjects(TestsuiteData.ExecutionScopeRelation);
                if (targetObjects != null && targetObjects.Count > 0)
                {
                    foreach (ICoreObject targetObject in targetObjects)
                    {
                        // Every entry holds the target's id, name and object, and records the
                        // source's id as ParentId, which tells subscribers which source the list
                        // belongs to.
                        externalPlatformStorageDataList.Add(new ScopeStorageData(
                            targetObject.Id.ToString(),
                            targetObject.GetName(),
                            targetObject,
                            sourceObject.Id.ToString()));
                    }
                }
                else
                {
                    // With no linked targets the list still holds one entry, with empty Id and
                    // Name and a null Target, so subscribers still receive the source id and learn
                    // that it now has no scope.
                    externalPlatformStorageDataList.Add(new ScopeStorageData(
                        string.Empty,
                        string.Empty,
                        null,
                        sourceObject.Id.ToString()));
                }
                broker.Publish(new NotificationArgs(externalPlatformStorageDataList), Common.Services.Notification.NotificationType.LinkUpdated);
            }
        }

        private void DeleteHandler(
            NotificationType notificationtype,
            ModelChangeTypes modelchangetypes,
            IModelChanges modelChanges)
        {
            // One Deleted message per deleted id, pairing a wrapper of the captured parent with
            // the id string.
            foreach (ObjectId changedObjectId in modelChanges.GetChangedObjects(m_DeleteNotificationId))
            {
                var broker = Common.Services.Notification.Broker.GetActiveInstance(m_InstanceId);
                var platformWrapper = new Common.Entity.PlatformWrapper(m_ParentCoreObject);
                broker.Publish(new NotificationArgs(platformWrapper, changedObjectId.ToString()), Common.Services.Notification.NotificationType.Deleted);
            }
        }

        private void CreateHandler(
            NotificationType notificationtype,
            ModelChangeTypes modelchangetypes,
            IModelChanges modelChanges)
        {
            // Each created object is looked up, converted to storage data and published as Added,
            // together with a wrapper of the parent it has now.
            foreach (ObjectId changedObjectId in modelChanges.GetChangedObjects((m_CreateNotificationId)))
            {
                var changedCoreObject = m_CoreContext.LookupInstance(changedObjectId);
                var changedStorageData = ConvertUtility.ConvertCoreObjectToStorageData(changedCoreObject);
                var broker = Common.Services.Notification.Broker.GetActiveInstance(m_InstanceId);
                var platformWrapper = new Common.Entity.PlatformWrapper(changedCoreObject.GetParent());

                broker.Publish(new NotificationArgs(platformWrapper, changedStorageData), Common.Services.Notification.NotificationType.Added);
            }
        }
    }
}
