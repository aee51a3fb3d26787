/*
 * Watches the object-frame database for changes to DCB libraries and block types, and turns them
 * into four events: a library was installed, a library was uninstalled, types became used under a
 * device, and types stopped being used under a device. The constructor loads the core persistence
 * and records each existing block type container's main non-programmable target in a map. It then
 * subscribes six DatabaseModified notifications and keeps each NotificationId, so every handler
 * can pick its own changed objects out of the shared IModelChanges, and Release can later
 * unsubscribe them. Creation handlers add to the map and deletion handlers read from it. Affected
 * targets are collected in hash sets, so a target appears only once per raised event.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Filter;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.ObjectFrame.Notification;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Built from a working context whose DlcManager must be able to load the core persistence.
    /// Subscriptions stay active until Release is called.
    /// </summary>
    internal class DcbExtLibUsageChangeWatcher : IDcbExtLibUsageChangeWatcher
    {
        /// <summary>
        /// Keyed by the ObjectId of a block type container. Filled by the constructor scan and by
        /// container-create notifications, and read when a container-delete notification arrives. A
        /// deleted container can no longer report its target, so the map is the only way to recall
        /// it. Entries are only ever added here.
        /// </summary>
        private readonly Dictionary<ObjectId, UMainNonProgramableTarget> m_DcbBlockTypeContainerIdToMainNonProgMap = new Dictionary<ObjectId, UMainNonProgramableTarget>();

        #region Public Events
        public event EventHandler DcbExtLibInstalledEvent;
        public event EventHandler DcbExtLibUninstalledEvent;
        /// <summary>
        /// For both usage events, the event args carry the set of main non-programmable targets
        /// whose type usage changed. Each is raised only when that set is non-empty.
        /// </summary>
        public event EventHandler<SomeDcbExtLibTypeUseChangedEventArgs> SomeDcbExtLibTypeGotUsedEvent;
        public event EventHandler<SomeDcbExtLibTypeUseChangedEventArgs> SomeDcbExtLibTypeGotUnusedEvent;
        #endregion Public Events

        #region Ctor
        /// <summary>
        /// Creates an object of type 'DcbExtLibUsageChangeWatcher' with the given parameters.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        internal DcbExtLibUsageChangeWatcher(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
            // The persistence must be loaded first, because both the relation scan and every
            // notification lookup go through it.
            m_Persistence = (ICorePersistence)m_WorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence");
            // Existing relations are learned before subscribing, so containers that already exist
            // at construction time are known when their deletion is later notified.
            LearnDcbBlockTypeContainerToDeviceRelations();
            SubscribeForObjectFrameNotifications();
        }

        /// <summary>
        /// Retrieves every UDcbBlockContainer present under every device in the ES
        /// and remembers the UDcbBlockContainer to UMainNonProgramableTarget relation
        /// into the map 'm_DcbBlockTypeContainerIdToMainNonProgMap'.
        /// It is necessary to do this as upon deletion of UDcbBlockTypeContainer we
        /// want to 'recall' to what DCB there was attached.
        /// </summary>
        private void LearnDcbBlockTypeContainerToDeviceRelations()
        {
            // DERIVED selects objects of the container type and of any type derived from it.
            IQueryExpression dcbBlkTypeContainerQuery = m_Persistence.CreateQuery("SELECT OBJECTS FROM DERIVED(" + DcbBlockTypeContainerData.FullName + ")");
            // The collection is disposed as soon as the scan finishes.
            using (ICoreObjectCollection blkContainers = m_Persistence.ProjectContext.GetCoreObjectCollection(dcbBlkTypeContainerQuery, CollectionFlag.Strict))
            {
                foreach (ICoreObject el in blkContainers)
                {
                    UDcbBlockTypeContainer blkTypeContainer = new UDcbBlockTypeContainer(el);
                    RememberBlockContainer(blkTypeContainer);
                }
            }
        }

        /// <summary>
        /// Remembers the UDcbBlockContainer to UMainNonProgramableTarget relation
        /// into the map 'm_DcbBlockTypeContainerIdToMainNonProgMap'.
        /// </summary>
        /// <param name="blockTypeContainer"></param>
        private void RememberBlockContainer(UDcbBlockTypeContainer blockTypeContainer)
        {
            // A container without a main non-programmable target is not stored, because there
            // would be nothing to recall on its deletion.
            UMainNonProgramableTarget mnptOfDcbBlockContainer = blockTypeContainer.MainNonProgramableTarget;
            if (mnptOfDcbBlockContainer == null)
            {
                return;
            }
            ObjectId dcbBlkTypeContainerId = blockTypeContainer.CoreObject.Id;
            // The first sighting of an id adds it. A repeat, for example the constructor scan
            // followed by a create notification for the same container, must resolve to an equal
            // target, which Member.VerifyTrue checks.
            if (! m_DcbBlockTypeContainerIdToMainNonProgMap.TryGetValue(dcbBlkTypeContainerId, out UMainNonProgramableTarget foundMnpt))
            {
                m_DcbBlockTypeContainerIdToMainNonProgMap.Add(dcbBlkTypeContainerId, mnptOfDcbBlockContainer);
            }
            else
            {
                Member.VerifyTrue(mnptOfDcbBlockContainer.Equals(foundMnpt), "Different objects");
            }
        }
        #endregion Ctor

        #region IDcbExtLibUsageChangeWatcher Members
        /// <summary>
        /// Releases the resources of the watcher.
        /// </summary>
        public void Release()
        {
            // Only ends the subscriptions. The map and any event handlers attached by callers are
            // left as they are.
            UnsubscribeFromObjectFrameNotifications();
        }
        #endregion IDcbExtLibUsageChangeWatcher Members

        #region GetNotificationService
        /// <summary>
        /// Gets the notification service instance.
        /// </summary>
        /// <returns>The notification service instance.</returns>
        private INotificationService GetNotificationService()
        {
            // Loads the same persistence as the constructor, but cast to IServiceProvider so the
            // notification service can be requested. A null result is handled by the caller.
            IServiceProvider persistence = (IServiceProvider)m_WorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence");

            return (INotificationService)persistence.GetService(typeof(INotificationService));
        }
        #endregion GetNotificationService

        #region SubscribeForObjectFrameNotifications

        /// <summary>
        /// Registers to the object frame notification mechanism if it
        /// is not already installed.
        /// </summary>
        private void SubscribeForObjectFrameNotifications()
        {
            // The guard makes subscription idempotent: once a service is stored, a repeated call
            // does not subscribe a second time.
            if ( m_NotificationService != null)
            {
                return; // it is installed already
            }

            m_NotificationService = GetNotificationService();
            // Without a service nothing is subscribed and every notification id keeps its default
            // value. Release then does nothing either, because it checks the same field.
            if (m_NotificationService == null)
            {
                return;
            }

            // Each call stores its NotificationId in a field. Handlers pass that id to
            // GetChangedObjects to pick their own objects out of the shared change set.
            SubscribeForDcbExtLibImportedOrUsed();
            SubscribeForDcbExtLibUnimported();
            SubscribeForDcbTypeUsageRevokedUnderADevice();
            SubscribeForDcbTypeContainerCreated();
            SubscribeForDcbTypeContainerDeleted();
            SubscribeForDcbTypeUpdated();
        }

        private void SubscribeForDcbExtLibImportedOrUsed()
        {
            // A single subscription covers the creation of both library versions and block
            // instances. RetrieveImportOrUsedChanges later tells them apart by type.
            m_DcbExtLibImportedOrUsedNotifId = m_NotificationService.SubscribeNotification(
                                                NotificationType.DatabaseModified,
                                                ModelChangeTypes.Create,
                                                new[] { DcbLibraryVersionObjectData.TypeId, DcbBlockInstanceObjectData.TypeId },
                                                OnDcbExtLibImportedOrUsed);
        }

        private void SubscribeForDcbTypeUsageRevokedUnderADevice()
        {
            // Feeds OnBlockTypeNotUsedAnymoreOrLibUninstalled, which keeps only changes to the
            // DcbBlockTypes relation of a container.
            m_BlockTypeUsedRevokedNotifId = m_NotificationService.SubscribeNotification(
                                                NotificationType.DatabaseModified,
                                                ModelChangeTypes.SubLinkChange,         // For a reason yet to be investigated 'BlockTypes'(a subRelation) is not 'seen' under this nofificationType, however 'SubLink' is the same hence this filter
                                                DcbBlockTypeContainerData.TypeId,
                                                OnBlockTypeNotUsedAnymoreOrLibUninstalled);
        }

        private void SubscribeForDcbExtLibUnimported()
        {
            // Deleting library version objects leads to OnDcbExtLibUnimported, and this id is also
            // used by RetrieveIfLibIsUninstalled.
            m_DcbExtLibUnimportedNotifId = m_NotificationService.SubscribeNotification(
                                                NotificationType.DatabaseModified,
                                                ModelChangeTypes.Delete,
                                                DcbLibraryVersionObjectData.TypeId,
                                                OnDcbExtLibUnimported);
        }

        private void SubscribeForDcbTypeContainerCreated()
        {
            // New containers are added to the map so that their later deletion can be traced back
            // to a device.
            m_DcbBlockContainerCreatedNotifId = m_NotificationService.SubscribeNotification(
                                                    NotificationType.DatabaseModified,
                                                    ModelChangeTypes.Create,
                                                    DcbBlockTypeContainerData.TypeId,
                                                    OnDcbBlockTypeContainerCreated);
        }

        private void SubscribeForDcbTypeUpdated()
        {
            // Link changes on block instances, filtered in RetrieveBlockContainerOfUpdateChanges
            // down to the IsInstanceOf relation.
            m_DcbBlockTypeLinkAddedNotifId = m_NotificationService.SubscribeNotification(
                                                NotificationType.DatabaseModified,
                                                ModelChangeTypes.Link,
                                                DcbBlockInstanceObjectData.TypeId,
                                                OnDcbBlockTypeLinkAdded);
        }
        #endregion SubscribeForObjectFrameNotifications

        #region UnsubscribeFromObjectFrameNotifications

        /// <summary>
        /// Unregisters from the object frame notification mechanism.
        /// </summary>
        private void UnsubscribeFromObjectFrameNotifications()
        {
            // One unsubscribe call for each of the six ids stored during subscription.
            if (m_NotificationService != null)
            {
                m_NotificationService.UnsubscribeNotification(m_DcbExtLibImportedOrUsedNotifId);
                m_NotificationService.UnsubscribeNotification(m_BlockTypeUsedRevokedNotifId);
                m_NotificationService.UnsubscribeNotification(m_DcbExtLibUnimportedNotifId);
                m_NotificationService.UnsubscribeNotification(m_DcbBlockContainerCreatedNotifId);
                m_NotificationService.UnsubscribeNotification(m_DcbBlockContainerDeletedNotifId);
                m_NotificationService.UnsubscribeNotification(m_DcbBlockTypeLinkAddedNotifId);
            }
        }
        private void SubscribeForDcbTypeContainerDeleted()
        {
            // Deletions are resolved to targets through the map, because the deleted container
            // itself cannot be queried.
            m_DcbBlockContainerDeletedNotifId = m_NotificationService.SubscribeNotification(
                                                        NotificationType.DatabaseModified,
                                                        ModelChangeTypes.Delete,
                                                        DcbBlockTypeContainerData.TypeId,
                                                        OnDcbBlockTypeContainerDeleted);
        }
        #endregion UnsubscribeFromObjectFrameNotifications

        #region Notification Callback Handlers...
        private void OnDcbBlockTypeContainerCreated(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // The enumerable is lazy, so lookups happen while this loop pulls it.
            IEnumerable<UDcbBlockTypeContainer> blkContainerCreatedChanges = RetrieveChangesForTypeContinerCreated(modelChanges);
            foreach (UDcbBlockTypeContainer newlyCreatedBlkTypCont in blkContainerCreatedChanges)
            {
                RememberBlockContainer(newlyCreatedBlkTypCont);
            }
        }

        private void OnDcbBlockTypeContainerDeleted(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // Targets are recalled from the map, and any target that is already deleted itself is
            // dropped. The hash set merges several containers of one device that are deleted in
            // the same change set.
            HashSet<UMainNonProgramableTarget> mnptList = RetrieveMptsWhereTypeContainerDeleted(modelChanges)
                                                            .Where(mnpt => !mnpt.IsDeleted)
                                                            .ToHashSet();
            HandleBlockTypeNotUsedOrLibUninstalled(mnptList, modelChanges);
        }

        private void OnDcbExtLibImportedOrUsed(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // Splits the created objects into library versions and block instances, so one change
            // set can raise both events.
            RetrieveImportOrUsedChanges(modelChanges, out HashSet<ICoreObject> importedLibs, out HashSet<ICoreObject> dcbTypesUsed);

            // Raised once per change set, however many libraries were created in it.
            if (importedLibs.Count > 0)
            {
                FireSomeLibWasInstalled();
            }

            if (dcbTypesUsed.Count > 0)
            {
                // The new block instances are mapped to devices through their parent containers
                // before the event is raised.
                FireNewTypesUsedUnderDevice(dcbTypesUsed);
            }
        }

        private void OnBlockTypeNotUsedAnymoreOrLibUninstalled(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // Only containers whose DcbBlockTypes links changed are kept. Their targets are then
            // gathered, dropping nulls and duplicates.
            IEnumerable<UDcbBlockTypeContainer> blockTypeNotUsedAnymoreChanges = RetrieveBlockTypeNotUsedAnymoreChanges(modelChanges);
            HashSet<UMainNonProgramableTarget> mnptList = GetMnptList(blockTypeNotUsedAnymoreChanges);
            HandleBlockTypeNotUsedOrLibUninstalled(mnptList, modelChanges);
        }

        private void OnDcbBlockTypeLinkAdded(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // Each block instance whose IsInstanceOf link changed is mapped to its parent
            // container.
            IEnumerable<UDcbBlockTypeContainer> blockContainerChanged = RetrieveBlockContainerOfUpdateChanges(modelChanges);
            HashSet<UMainNonProgramableTarget> mnptList = GetMnptList(blockContainerChanged);
            // A block instance re-linked to another type is reported through the Unused event with
            // its device's target, followed by the same uninstall check.
            HandleBlockTypeNotUsedOrLibUninstalled(mnptList, modelChanges);
        }

        private void OnDcbExtLibUnimported(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            // When block type changes are present, the uninstall event is left to the handlers
            // that call HandleBlockTypeNotUsedOrLibUninstalled, which check their own change set
            // for library deletions.
            if (!AnyBlockTypeUsageChange(modelChanges)) // No block types changes in same commit imply that all blocks were removed due to library uninstallation
            {
                FiresSomeLibIsUninstalled();
            }
        }

        private static HashSet<UMainNonProgramableTarget> GetMnptList(IEnumerable<UDcbBlockTypeContainer> blockContainerChanged)
        {
            // Containers without a target are dropped, and the set keeps one entry per target.
            return blockContainerChanged
                    .Select(blkCtr => blkCtr.MainNonProgramableTarget)
                    .Where(mnpt => mnpt != null)
                    .ToHashSet();
        }

        private void HandleBlockTypeNotUsedOrLibUninstalled(HashSet<UMainNonProgramableTarget> mnptList, IModelChanges modelChanges)
        {
            // The Unused event is raised before the uninstall event, so listeners see the usage
            // change first.
            if (mnptList.Count > 0)
            {
                FireSomeTypesAreNotUsedAnyMore(mnptList);
            }

            // Asks the same change set whether library versions were deleted, using the id of the
            // library-delete subscription.
            if (RetrieveIfLibIsUninstalled(modelChanges))
            {
                FiresSomeLibIsUninstalled();
            }
        }
        #endregion Notification Callback Handlers...

        #region Special Handlings

        /// <summary>
        ///  OnDcbExtLibUnimported (LibUninstall command under LibMgr)
        ///   --> SolutionContext removes all types from all MNPT BUT this is not notified of any notification in C#, therefore there is no enough information
        /// => So Step 1) Check if there are no changes in blocks == > That means LibUninstall
        /// </summary>
        /// <param name="modelChanges">changes with more info</param>
        private bool AnyBlockTypeUsageChange(IModelChanges modelChanges)
        {
            // Link changes are checked first. Deleted containers are examined only when no link
            // change is found. Both enumerations are lazy and stop at the first match.
            bool result = RetrieveBlockTypeNotUsedAnymoreChanges(modelChanges).Any();
            if (result)
            {
                return result;
            }

            result = RetrieveMptsWhereTypeContainerDeleted(modelChanges).Any();

            return result;
        }
        #endregion

        #region Retrieve information from Model Changes
        private void RetrieveImportOrUsedChanges(
            IModelChanges modelChanges,
            out HashSet<ICoreObject> importedLibs,
            out HashSet<ICoreObject> dcbTypesUsed)
        {
            dcbTypesUsed = new HashSet<ICoreObject>();
            importedLibs = new HashSet<ICoreObject>();
            // Only objects reported under this subscription's id are returned.
            IEnumerable<ObjectId> changedObjects = modelChanges.GetChangedObjects(m_DcbExtLibImportedOrUsedNotifId);

            foreach (ObjectId objId in changedObjects)
            {
                // The project context is tried first, then the library context. An object found in
                // neither is skipped.
                ICoreObject obj = m_Persistence.ProjectContext.LookupInstance(objId);
                if (obj == null)
                {
                    obj = m_Persistence.LibraryContext.LookupInstance(objId);
                }

                if (obj == null)
                {
                    continue;
                }

                // The block instance check comes first. Objects of neither type are ignored.
                if (obj.IsTypeOf(typeof(DcbBlockInstanceObjectData)))
                {
                    dcbTypesUsed.Add(obj);
                }
                else if (obj.IsTypeOf(typeof(DcbLibraryVersionObjectData)))
                {
                    importedLibs.Add(obj);
                }
            }
        }

        private bool RetrieveIfLibIsUninstalled(IModelChanges modelChanges)
        {
            IEnumerable<ObjectId> changedObjects = modelChanges.GetChangedObjects(m_DcbExtLibUnimportedNotifId);
            // A null or empty result means the change set holds no library deletions.
            return changedObjects != null && changedObjects.Any();
        }

        private IEnumerable<UDcbBlockTypeContainer> RetrieveChangesForTypeContinerCreated(IModelChanges modelChanges)
        {
            IEnumerable<ObjectId> changedObjects = modelChanges.GetChangedObjects(m_DcbBlockContainerCreatedNotifId);
            foreach (ObjectId changedObjectId in changedObjects)
            {
                IObjectChanges objectChanges = modelChanges.GetObjectChanges(changedObjectId);
                // Only objects that the change set marks as created are used. Other changes under
                // the same id are skipped.
                if (!objectChanges.IsCreated)
                {
                    continue;
                }

                // Looked up in the project context only. Ids that do not resolve produce nothing.
                ICoreObject dcbBlkTypCont = m_Persistence.ProjectContext.LookupInstance(changedObjectId);
                if (dcbBlkTypCont != null)
                {
                    yield return new UDcbBlockTypeContainer(dcbBlkTypCont);
                }
            }
        }

        private IEnumerable<UMainNonProgramableTarget> RetrieveMptsWhereTypeContainerDeleted(IModelChanges modelChanges)
        {
            IEnumerable<ObjectId> deletedBlkTypContChanges = modelChanges.GetChangedObjects(m_DcbBlockContainerDeletedNotifId);

            foreach (ObjectId changedObjectId in deletedBlkTypContChanges)
            {
                IObjectChanges objectChanges = modelChanges.GetObjectChanges(changedObjectId);
                // Only real deletions are taken. Other changes reported under the delete
                // subscription are skipped.
                if (!objectChanges.IsDeleted)
                {
                    continue;
                }

                // Ids that were never remembered, because they had no target, give null and are
                // not yielded.
                UMainNonProgramableTarget mnptOfDcbBlockContainer = RetrieveRememberedMainNonProgOfDcbBlockContainer(changedObjectId);
                // non programmable devices, for instance HART devices, do not have blocks, so that item will be null
                if (mnptOfDcbBlockContainer != null)
                {
                    yield return mnptOfDcbBlockContainer;
                }
            }
        }

        private UMainNonProgramableTarget RetrieveRememberedMainNonProgOfDcbBlockContainer(ObjectId changedObjectId)
        {
            if (m_DcbBlockTypeContainerIdToMainNonProgMap.TryGetValue(changedObjectId, out UMainNonProgramableTarget mnpt))
            {
                return mnpt;
            }

            return null;
        }

        private IEnumerable<UDcbBlockTypeContainer> RetrieveBlockTypeNotUsedAnymoreChanges(IModelChanges modelChanges)
        {
            IEnumerable<ObjectId> changedObjects = modelChanges.GetChangedObjects(m_BlockTypeUsedRevokedNotifId);

            foreach (ObjectId changedObjectId in changedObjects)
            {
                IObjectChanges objectChanges = modelChanges.GetObjectChanges(changedObjectId);
                // Objects without link changes cannot have had their block type links altered.
                if (!objectChanges.IsLinksChanged)
                {
                    continue;
                }

                ICoreObject changedObj = m_Persistence.ProjectContext.LookupInstance(changedObjectId);
                // Rejects unresolved objects and objects that are not containers.
                if (changedObj == null || !changedObj.IsTypeOf(typeof(DcbBlockTypeContainerData)))
                {
                    continue;
                }

                // Only changes on the DcbBlockTypes relation count. Other link changes on the
                // container are ignored.
                bool linkToBlockTypeChanged = objectChanges.GetChangedLinks().Any(linkChange => linkChange.Relation.Id == DcbBlockTypeContainerData.DcbBlockTypes.Id);
                if (!linkToBlockTypeChanged)
                {
                    continue;
                }

                yield return new UDcbBlockTypeContainer(changedObj);
            }
        }

        /// <summary>
        /// Treats the parent of each block instance as its block type container and returns the
        /// distinct main non-programmable targets found.
        /// </summary>
        private static HashSet<UMainNonProgramableTarget> RetrieveNonProgrammableTargetsFromDcbTypes(IEnumerable<ICoreObject> typeUsages)
        {
            HashSet<UMainNonProgramableTarget> nonProgTargetList = new HashSet<UMainNonProgramableTarget>();
            foreach (ICoreObject typeUsage in typeUsages)
            {
                // An instance without a parent is skipped.
                ICoreObject dcbBlockTypeContainer = typeUsage.GetParent();
                if (dcbBlockTypeContainer == null)
                {
                    continue;
                }

                UDcbBlockTypeContainer blockTypeContainer = new UDcbBlockTypeContainer(dcbBlockTypeContainer);

                // Instances whose container has no target add nothing. For example, two instances
                // under one device add one entry.
                UMainNonProgramableTarget nonProgTarget = blockTypeContainer.MainNonProgramableTarget;
                if (nonProgTarget != null)
                {
                    nonProgTargetList.Add(nonProgTarget);
                }
            }

            return nonProgTargetList;
        }

        private IEnumerable<UDcbBlockTypeContainer> RetrieveBlockContainerOfUpdateChanges(IModelChanges modelChanges)
        {
            IEnumerable<ObjectId> changedObjects = modelChanges.GetChangedObjects(m_DcbBlockTypeLinkAddedNotifId);

            foreach (ObjectId changedObjectId in changedObjects)
            {
                IObjectChanges objectChanges = modelChanges.GetObjectChanges(changedObjectId);
                if (!objectChanges.IsLinksChanged)
                {
                    continue;
                }

                ICoreObject changedObj = m_Persistence.ProjectContext.LookupInstance(changedObjectId);
                // Rejects unresolved objects and objects that are not block instances.
                if (changedObj == null || !changedObj.IsTypeOf(typeof(DcbBlockInstanceObjectData)))
                {
                    continue;
                }

                // Only a change to the IsInstanceOf relation, meaning the type link of the
                // instance, counts.
                bool linkToBlockTypeChanged = objectChanges.GetChangedLinks().Any(linkChange => linkChange.Relation.Id == DcbBlockInstanceObjectData.IsInstanceOf.Id);
                if (!linkToBlockTypeChanged)
                {
                    continue;
                }

                // The parent of the instance is wrapped as its block type container.
                yield return new UDcbBlockTypeContainer(changedObj.GetParent());
            }
        }
        #endregion Retrieve information from Model Changes

        #region Fire Observable Events

        private void FireSomeLibWasInstalled()
        {
            // The null-conditional call raises the event only when there are subscribers.
            DcbExtLibInstalledEvent?.Invoke(this, EventArgs.Empty);
        }

        private void FiresSomeLibIsUninstalled()
        {
            DcbExtLibUninstalledEvent?.Invoke(this, EventArgs.Empty);
        }

        private void FireNewTypesUsedUnderDevice(HashSet<ICoreObject> dcbTypesUsed)
        {
            HashSet<UMainNonProgramableTarget> mnptList = RetrieveNonProgrammableTargetsFromDcbTypes(dcbTypesUsed);
            // No event is raised when none of the new instances resolves to a target.
            if (mnptList.Any())
            {
                SomeDcbExtLibTypeUseChangedEventArgs args = new SomeDcbExtLibTypeUseChangedEventArgs(mnptList);
                SomeDcbExtLibTypeGotUsedEvent?.Invoke(this, args);
            }
        }

        private void FireSomeTypesAreNotUsedAnyMore(HashSet<UMainNonProgramableTarget> mnptList)
        {
            // Guards a direct caller that passes an empty set. The handler path already checks the
            // count.
            if (mnptList.Any())
            {
                SomeDcbExtLibTypeUseChangedEventArgs args = new SomeDcbExtLibTypeUseChangedEventArgs(mnptList);
                SomeDcbExtLibTypeGotUnusedEvent?.Invoke(this, args);
            }
        }
        #endregion Fire Observable Events

        #region Members

        /// <summary>
        /// The notification service.
        /// </summary>
        private INotificationService m_NotificationService;

        /// <summary>
        /// The notification ID for 'DCB Library is used or import' change in DB.
        /// </summary>
        private NotificationId m_DcbExtLibImportedOrUsedNotifId;

        /// <summary>
        /// The notification ID for 'NotUsedAnymore' notification.
        /// </summary>
        private NotificationId m_BlockTypeUsedRevokedNotifId;

        /// <summary>
        /// The notification ID for 'DCB Library was uninstalled' change in DB.
        /// </summary>
        private NotificationId m_DcbExtLibUnimportedNotifId;

        /// <summary>
        /// The notification ID for 'BlockTypeContainerCreated' notification.
        /// </summary>
        private NotificationId m_DcbBlockContainerCreatedNotifId;

        /// <summary>
        /// The notification ID for 'BlockTypeContainerDeleted' notification.
        /// </summary>
        private NotificationId m_DcbBlockContainerDeletedNotifId;

        /// <summary>
        /// The notification ID for 'DCB Update' change in DB.
        /// </summary>
        private NotificationId m_DcbBlockTypeLinkAddedNotifId;

        /// <summary>
        /// The core persistence object instance.
        /// </summary>
        private readonly ICorePersistence m_Persistence;

        /// <summary>
        /// Kept to reach DlcManager again when the notification service is requested.
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;
        #endregion Members
    }
}
