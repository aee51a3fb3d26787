using System;
using System.Collections.Generic;
using Siemens.Automation.MicroFrame.NameService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Action = System.Action;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Provides a context for operations on the micro frame model.
    /// </summary>
    public interface IMicroContext
    {
        /// <summary>
        /// Gets the meta information about micro types.
        /// </summary>
        IMicroMetaInfo Meta { get; }

        /// <summary>
        /// Gets the name service.
        /// </summary>
        IMicroNameService NameService { get; }

        /// <summary>
        /// Gets a value indicating whether the context is open for access.
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// Gets the Core persistence layer.
        /// </summary>
        ICorePersistence Persistence { get; }

        /// <summary>
        /// Returns the <see cref="IMicroObject"/> associated with the specified host.
        /// </summary>
        IMicroObject GetMicroObject(ICoreObject host);

        /// <summary>
        /// Returns the <see cref="IMicroObject"/> identified by the specified id.
        /// </summary>
        IMicroObject GetMicroObject(MicroObjectId id);

        /// <summary>
        /// Returns the <see cref="IMicroObject"/> determined by the specified host and local id.
        /// </summary>
        IMicroObject GetMicroObject(ICoreObject host, LocalObjectId localId);

        /// <summary>
        /// Looks up the instance for the specified objectId.
        /// Typically used to access a runtime-controlled instance of a model object if the corresponding Id is known.
        /// </summary>
        IMicroObject LookupInstance(MicroObjectId id);

        /// <summary>
        /// Looks up the instance for the specified hostId and localObjectId.
        /// Typically used to access a runtime-controlled instance of a model object if the corresponding Ids are known.
        /// </summary>
        IMicroObject LookupInstance(ICoreObject host, LocalObjectId localId);

        /// <summary>
        /// Looks up the micro object element for the specified core attribute.
        /// </summary>
        IMicroObjectElementInfo LookupInstanceElement(ICoreObject host, AttributeSetId coreAttributeSetId, string coreAttributeName, string[] coreHierarchyLayers);

        /// <summary>
        /// Creates a new instance of micro object.
        /// </summary>
        /// <param name="parent">The parent of the new instance.</param>
        /// <param name="relationId">The relation between the parent And the new instance.</param>
        /// <param name="typeId">The type of the new instance.</param>
        /// <returns>The new instance.</returns>
        IMicroObject CreateInstance(IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId);

        /// <summary>
        /// Creates a new instance of a micro object.
        /// </summary>
        /// <param name="parent">The parent of the new instance.</param>
        /// <param name="relationId">The relation between the parent And the new instance.</param>
        /// <param name="typeId">The type of the new instance.</param>
        /// <param name="index">Index of the new instance within the relation, if it is a collection relation.</param>
        /// <returns>The new instance.</returns>
        IMicroObject CreateInstance(IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId, int index);

        /// <summary>
        /// Creates a new instance of a micro object.
        /// </summary>
        /// <param name="parent">The parent of the new instance.</param>
        /// <param name="relationId">The relation between the parent And the new instance.</param>
        /// <param name="typeId">The type of the new instance.</param>
        /// <param name="index">Index of the new instance within the relation, if it is a collection relation.</param>
        /// <param name="initializer">Delegate for the initialization of the new instance.</param>
        /// <returns>The new instance.</returns>
        IMicroObject CreateInstance(IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId, int index, Action<IMicroObject> initializer);

        /// <summary>
        /// Creates a new instance of a micro object.
        /// </summary>
        /// <param name="parent">The parent the new instance.</param>
        /// <param name="relationId">The relation between the parent and the new instance.</param>
        /// <param name="typeId">The type of the new instance.</param>
        /// <param name="instanceId">The Id for the new instance.</param>
        /// <param name="index">Index of the new instance within the relation, if it is a collection relation.</param>
        /// <param name="initializer">Delegate for the initialization of the new instance.</param>
        /// <returns>The new instance.</returns>
        IMicroObject CreateInstance(IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId, object instanceId, int index, Action<IMicroObject> initializer);

        /// <summary>
        /// Creates a number of virtual instances.
        /// </summary>
        /// <param name="parent">The parent the new instances.</param>
        /// <param name="relationId">The relation between the parent and the new instances.</param>
        /// <param name="typeId">The type of the new instances.</param>
        /// <param name="index">The starting index for the new instances.</param>
        /// <param name="count">The number of instances to create.</param>
        /// <returns>The new instances.</returns>
        IMicroObject[] CreateVirtualInstances(IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId, int index, int count);

        /// <summary>
        /// Removes (deletes) some instances.
        /// </summary>
        /// <param name="parent">The parent of the instances to remove.</param>
        /// <param name="relationId">The relation of the parent and the instances to remove.</param>
        /// <param name="index">Starting index of the instances to remove.</param>
        /// <param name="count">Number of instances to remove.</param>
        void RemoveInstances(IMicroObject parent, MicroRelationId relationId, int index, int count);

        /// <summary>
        /// Activates the specified instance below the specified parent.
        /// </summary>
        /// <param name="instance">The instance to process.</param>
        /// <param name="parent">The parent of the new instance.</param>
        /// <param name="relationId">The relation between the parent and the new instances.</param>
        void ActivateInstance(IMicroObject instance, IMicroObject parent, MicroRelationId relationId);

        /// <summary>
        /// Copies objects according to specified copy parameters to a target destination.
        /// </summary>
        void CopyObjects(MicroCopyParams copyParams);

        /// <summary>
        /// Copies objects from a source destination to a target destination.
        /// </summary>
        /// <param name="sourceObjects">Source objects to be copied.</param>
        /// <param name="targetParent">Parent object of the new destination objects.</param>
        /// <param name="targetRelationId">Relation between the parent and the new objects.</param>
        /// <returns>Array of newly created objects.</returns>
        IMicroObject[] CopyObjects(IEnumerable<IMicroObject> sourceObjects, IMicroObject targetParent, MicroRelationId targetRelationId);

        /// <summary>
        /// Copies objects from a source destination to a target destination.
        /// </summary>
        /// <param name="sourceObjects">Source objects to be copied.</param>
        /// <param name="targetParent">Parent object of the new destination objects.</param>
        /// <param name="targetRelationId">Relation between the parent and the new objects.</param>
        /// <param name="targetIndex">Index of the new objects within the relation, if it is a collection relation.</param>
        /// <returns>Array of newly created objects.</returns>
        IMicroObject[] CopyObjects(IEnumerable<IMicroObject> sourceObjects, IMicroObject targetParent, MicroRelationId targetRelationId, int targetIndex);

        /// <summary>
        /// Copies objects from a source destination to a target destination.
        /// </summary>
        /// <param name="sourceObjects">Source objects to be copied.</param>
        /// <param name="targetParent">Parent object of the new destination objects.</param>
        /// <param name="targetRelationId">Relation between the parent and the new objects.</param>
        /// <param name="targetIndex">Index of the new objects within the relation, if it is a collection relation.</param>
        /// <param name="aggregationOnly">Determines if only aggregation relations or only aggregation and composition relations are to be copied.</param>
        /// <returns>Array of newly created objects.</returns>
        IMicroObject[] CopyObjects(IEnumerable<IMicroObject> sourceObjects, IMicroObject targetParent, MicroRelationId targetRelationId, int targetIndex, bool aggregationOnly);

        /// <summary>
        /// Deletes a sequence of objects.
        /// </summary>
        void DeleteObjects(IEnumerable<IMicroObject> microObjects);

        /// <summary>
        /// Create an empty <see cref="IMicroObjectCollection"/>.
        /// </summary>
        IMicroObjectCollection CreateMicroObjectCollection();

        /// <summary>
        /// Opens a compound operation.
        /// </summary>
        void CompoundOperation(Action action);

        /// <summary>
        /// Subscribes for notifications for a single micro object.
        /// </summary>
        MicroNotificationId SubscribeNotification(MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, IMicroObject microObject, MicroNotificationHandler handler);

        /// <summary>
        /// Subscribes for notifications for a a collection of micro objects.
        /// </summary>
        MicroNotificationId SubscribeNotification(MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, IEnumerable<IMicroObject> microObjects, MicroNotificationHandler handler);

        /// <summary>
        /// Subscribes for notifications for a host object.
        /// </summary>
        MicroNotificationId SubscribeNotification(MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, ICoreObject host, MicroNotificationHandler handler);

        /// <summary>
        /// Subscribes for notifications for a collection of host types.
        /// </summary>
        MicroNotificationId SubscribeNotification(MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, IEnumerable<TypeId> hostTypeIds, MicroNotificationHandler handler);

        /// <summary>
        /// Unsubscribes an existing notification subscription.
        /// </summary>
        void UnsubscribeNotification(MicroNotificationId notificationId);
    }
}
