using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Common.Services.Notification.Internal;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Storage.Data;
using Siemens.Welrator.Testsuite.Model;
using System;
using System.Collections.Generic;
using NotificationType = Siemens.Welrator.Testsuite.Common.Services.Notification.NotificationType;
using ModelNotificationType = Siemens.Automation.ObjectFrame.Notification.NotificationType;

namespace Siemens.Welrator.Testsuite.Styleguide.Storage.Notification
{
    /// <summary>
    /// Handles the Undo/Redo operations related to Ruleset
    /// </summary>
    internal class UndoRedoHandler
    {
        /// <summary>
        /// Subscription ids are kept so Dispose can unsubscribe. Each handler also uses its own id
        /// to pick out the objects that belong to its subscription.
        /// </summary>
        NotificationId m_CreateNotificationId; // to hold Notification Id for create related operation
        NotificationId m_DeleteNotificationId; // to hold Notification Id for delete related operation
        NotificationId m_UpdateNotificationId;// to hold Notification Id for update related operation
        NotificationId m_LinkUpdateNotificationId;// to hold Notification Id for link update related operation
        ICoreContext m_CoreContext;// CoreContext for Gived instance ObjectFrame
        INotificationService m_RulesetNotification;// Notification Service
		
		/// <summary>
        /// InstanceId of the selected ruleset
        /// </summary>
        string m_InstanceId;

        /// <summary>
        /// Constructor of UndoRedoHandler class
        /// </summary>
        /// <param name="instanceId">instance Id</param>
        /// <param name="coreObject">core object</param>
        internal UndoRedoHandler(string instanceId, ICoreObject coreObject)
        {
            if (String.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException("instanceId");
            }

            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }

            m_InstanceId = instanceId;
            m_CoreContext = coreObject.Context;
            // The notification service comes from the core object's persistence, so all four
            // subscriptions live on that persistence.
            m_RulesetNotification = (INotificationService)(coreObject.Persistence.GetService<INotificationService>());
            // All four subscriptions are of type UndoRedo, so only changes made by undo or redo
            // reach these handlers.
            m_UpdateNotificationId = m_RulesetNotification.SubscribeNotification(ModelNotificationType.UndoRedo, ModelChangeTypes.AttributeChanged, coreObject, new ModelChangedNotificationHandler(UpdateAttributeHandler));
            m_DeleteNotificationId = m_RulesetNotification.SubscribeNotification(ModelNotificationType.UndoRedo, ModelChangeTypes.ObjectDeleted, coreObject, new ModelChangedNotificationHandler(DeleteHandler));
            m_CreateNotificationId = m_RulesetNotification.SubscribeNotification(ModelNotificationType.UndoRedo, ModelChangeTypes.ObjectCreated, coreObject, new ModelChangedNotificationHandler(CreateHandler));
            // Added and removed links share one subscription and one handler.
            m_LinkUpdateNotificationId = m_RulesetNotification.SubscribeNotification(ModelNotificationType.UndoRedo, ModelChangeTypes.LinkAdded | ModelChangeTypes.LinkRemoved, coreObject, new ModelChangedNotificationHandler(UpdateLinkHandler));
        }

        /// <summary>
        /// UnSubscribes a notification service
        /// </summary>
        internal void Dispose()
        {
            // Until Dispose is called, the handlers stay registered and keep publishing to the
            // broker of this instance id.
            m_RulesetNotification.UnsubscribeNotification(m_DeleteNotificationId);
            m_RulesetNotification.UnsubscribeNotification(m_CreateNotificationId);
            m_RulesetNotification.UnsubscribeNotification(m_UpdateNotificationId);
            m_RulesetNotification.UnsubscribeNotification(m_LinkUpdateNotificationId);
        }

        /// <summary>
        /// Handles the Update Notification related to Attributes changes
        /// </summary>
        /// <param name="notificationtype">notification type that has led to the call to this method</param>
        /// <param name="modelChangeTypes">model changes that has led to the call to this method</param>
        /// <param name="modelChanges">Provides the model changes</param>
        private void UpdateAttributeHandler(ModelNotificationType notificationtype, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            foreach (ObjectId instanceId in modelChanges.GetChangedObjects(m_UpdateNotificationId))
            {
                IObjectChanges objectChanges = modelChanges.GetObjectChanges(instanceId);
                ICoreObject rulesetObject = m_CoreContext.LookupInstance(instanceId);

                //collect the update attribute details
                IBroker updatebroker = Common.Services.Notification.Broker.GetActiveInstance(m_InstanceId);
                Dictionary<string, object> updatedAttribute = new Dictionary<string, object>();
                ICoreAttributes coreAttribute = (ICoreAttributes)rulesetObject.GetAttributeSet(typeof(ICoreAttributes));
                IGenericAttributeSet attribCollection = (IGenericAttributeSet)rulesetObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));
                // Values are read from the object's current state, which is after the undo or
                // redo. Changed attributes other than the six listed are ignored.
                foreach (IAttributeChange change in objectChanges.GetChangedAttributes())
                {
                    switch (change.AttributeName)
                    {
                        case "Name":
                            {
                                updatedAttribute.Add("Name", coreAttribute.Name);
                                break;
                            }
                        case "Author":
                            {
                                updatedAttribute.Add("Author", coreAttribute.Author);
                                break;
                            }
                        case "Comment":
                            {
                                // Only the default-language text of the comment is sent.
                                updatedAttribute.Add("Comment", coreAttribute.Comment.DefaultText);
                                break;
                            }
                        case "Version":
                            {
                                updatedAttribute.Add("Version", coreAttribute.Version);
                                break;
                            }
                        case "MetaInfo":
                            {
                                updatedAttribute.Add("MetaInfo", attribCollection.GetAttribute("MetaInfo").ToString());
                                break;
                            }
                        case "Rules":
                            {
                                // Rules are sent as an XElement, in the same form as in
                                // ConvertUtility. An empty blob gives an empty Ruleset element.
                                var rules = ConvertUtility.GetRuleDetails(attribCollection.GetAttribute("Rules") as Automation.ObjectFrame.CoreBlob);
                                updatedAttribute.Add("Rules", rules);
                                break;
                            }
                    }
                }

                // ID is always added, so a notification is published even when none of the listed
                // attributes changed.
                updatedAttribute.Add("ID", instanceId.ToString());
                //Sending notification to client
                updatebroker.Publish(new NotificationArgs(updatedAttribute), NotificationType.StorageObjectUpdated);
            }
        }
        /// <summary>
        /// Handles the Update Notification related to linked objects
        /// </summary>
        /// <param name="notificationtype">notification type that has led to the call to this method</param>
        /// <param name="modelChangeTypes">model changes that has led to the call to this method</param>
        /// <param name="modelChanges">Provides the model changes</param>
        private void UpdateLinkHandler(ModelNotificationType notificationtype, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            foreach (ObjectId instanceId in modelChanges.GetChangedObjects(m_LinkUpdateNotificationId))
            {
                ICoreObject rulesetObject = m_CoreContext.LookupInstance(instanceId);
                IBroker updateBroker = Broker.GetActiveInstance(m_InstanceId);

                // To collect the instance of scope linked with ruleset
                List<IBaseScopeStorageData> updatedAttrib = new List<IBaseScopeStorageData>();
                // The scope list is rebuilt from the current links, so clients receive the full
                // set rather than a difference.
                ICoreObjectCollection scopeObjectList = rulesetObject.GetLinkedObjects(TestsuiteData.ExecutionScopeRelation);

                // To filter out the case for empty scope link for ruleset
                if (scopeObjectList != null && scopeObjectList.Count > 0)
                {
                    foreach (ICoreObject splCoreObject in scopeObjectList)
                    {
                        var scopeStorageData = new ScopeStorageData(splCoreObject.Id.ToString(), splCoreObject.GetName(), splCoreObject, rulesetObject.Id.ToString());
                        updatedAttrib.Add(scopeStorageData as IBaseScopeStorageData);
                    }
                }
                else
                {
                    // With no linked scope, the nearest ancestor of type ProjectData is reported
                    // as the single scope. The walk has no other exit, so the ruleset is expected
                    // to have such an ancestor.
                    ICoreObject splCoreObject = rulesetObject.GetParent();
                    while (true)
                    {
                        if (splCoreObject.GetObjectType().FullName == "Siemens.Automation.DomainModel.ProjectData")
                        {
                            break;
                        }

                        splCoreObject = splCoreObject.GetParent();
                    }

                    // As in ConvertUtility, the scope's parent id is the ruleset id.
                    var scopeStorageData = new ScopeStorageData(splCoreObject.Id.ToString(), splCoreObject.GetName(), splCoreObject, rulesetObject.Id.ToString());
                    updatedAttrib.Add(scopeStorageData as IBaseScopeStorageData);
                }
                //Sending notification to client
                updateBroker.Publish(new NotificationArgs(updatedAttrib), NotificationType.StorageScopeModified);
            }
        }

        /// <summary>
        /// Handles the creation of ruleset related notification
        /// </summary>
        /// <param name="notificationtype">notification type that has led to the call to this method</param>
        /// <param name="modelchangetypes">model changes that has led to the call to this method</param>
        /// <param name="modelChanges">Provides the model changes</param>
        private void CreateHandler(ModelNotificationType notificationtype, ModelChangeTypes modelchangetypes, IModelChanges modelChanges)
        {
            foreach (ObjectId instanceId in modelChanges.GetChangedObjects(m_CreateNotificationId))
            {
                // Only the id string is published for a created ruleset.
                Common.Services.Notification.Broker.GetActiveInstance(m_InstanceId).Publish(new NotificationArgs(instanceId.ToString()), NotificationType.StorageObjectCreated);
            }
        }

        /// <summary>
        /// Handles the deletion of ruleset related notification
        /// </summary>
        /// <param name="notificationtype">notification type that has led to the call to this method</param>
        /// <param name="modelchangetypes">model changes that has led to the call to this method</param>
        /// <param name="modelChanges">Provides the model changes</param>
        private void DeleteHandler(ModelNotificationType notificationtype, ModelChangeTypes modelchangetypes, IModelChanges modelChanges)
        {
            foreach (ObjectId instanceId in modelChanges.GetChangedObjects(m_DeleteNotificationId))
            {
                ICoreObject coreObject = m_CoreContext.LookupInstance(instanceId);
                // Deletion publishes the full storage data together with the wrapped parent, so
                // clients get both the content and the location of the ruleset.
                IStorageData storageData = ConvertUtility.ConvertCoreObjectToStorageData(coreObject);
                IBroker broker = Broker.GetActiveInstance(m_InstanceId);
                PlatformWrapper platformWrapperData = new PlatformWrapper(coreObject.GetParent());
                broker.Publish(new NotificationArgs(platformWrapperData as IPlatformWrapper, storageData), NotificationType.StorageObjectDeleted);
            }
        }
    }
}
