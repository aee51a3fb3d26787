/*
 * MicroContext is the working-context service that manages micro objects, which live inside host
 * core objects and are addressed by a host plus a LocalObjectId. PostAttach loads the core
 * persistence, builds the meta info and live pool from it, and sets up a name service over a
 * thread-synchronized scope pool; it must run before any other member is used. Most IMicroContext
 * entry points first call CheckState, check arguments for null and check that host objects belong
 * to this persistence, then hand the work to Host, MicroObject, the copy and delete agents, or
 * subscriptions activated on the live pool. Detach disposes the scope pool and marks the context
 * closed, after which checked calls throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Synchronizer;
using Siemens.Automation.AutomationTool.ProjectManagement;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.Domain;
using Siemens.Automation.MicroFrame.NameService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Mutation;
using Action = System.Action;

namespace Siemens.Automation.MicroFrame
{
   /// <summary>
   /// Besides IMicroContext, the class acts as a service provider, as a resolver that turns common
   /// object IDs into micro objects, and as the factory that creates a Host business logic object
   /// for core objects of host types.
   /// </summary>
   internal sealed class MicroContext : AbstractDlcBase, IMicroContext, IServiceProvider, IWorkingContextProvider, IStrongCommonObjectIdResolver, IBusinessLogicObjectFactory
   {
      /// <summary>
      /// Also used as the key when GetHost looks for the Host business logic slot on a core object
      /// type.
      /// </summary>
      public const string DlcId = "Siemens.Automation.MicroFrame.MicroContext";

      /// <summary>
      /// Set in PostAttach; CheckContext(ICoreObject) compares a core object's persistence with
      /// this reference.
      /// </summary>
      ICorePersistence m_Persistence;
      MetaInfo m_Meta;
      LivePool m_LivePool;
      MicroNameService m_NameService;
      ScopePool m_NameServicePool;
      /// <summary>
      /// Set only by Detach; read by CheckState and UnsubscribeNotification.
      /// </summary>
      bool m_Closed;

      /// <summary>
      /// Private, so instances are not created with new from outside the class; all fields stay
      /// null until PostAttach runs.
      /// </summary>
      MicroContext()
      {
      }

      public override string ToString()
      {
         return string.Format("MicroContext(Persistence={0})", m_Persistence);
      }

      public MetaInfo Meta { get { return m_Meta; } }

      public bool IsOpen { get { return !m_Closed; } }

      public LivePool LivePool { get { return m_LivePool; } }

      public MicroNameService NameService { get { return m_NameService; } }

      /// <summary>
      /// Resolves the Host for a core object in two steps: first it reuses the Host already
      /// attached under DlcId, then it falls back to the meta info and builds a new Host. With
      /// throwOnError false, a non-host object yields null instead of an ArgumentException.
      /// </summary>
      public Host GetHost(ICoreObject coreObject, bool throwOnError = true)
      {
         IObjectTypeInfo objectType = coreObject.GetObjectType();

         // Retrieve host if already attached to Host type MicroFrame DLC
         int index = objectType.BusinessLogicInfos.GetIndex(DlcId);
         // A non-negative index means the type has a business logic slot for this DLC; a null
         // entry in that slot is reported as "not a host type", and the meta info is not
         // consulted.
         if (index >= 0)
         {
            Host host = (Host)((IBusinessLogicConnector)coreObject).GetBusinessLogic(index);
            if (host == null && throwOnError)
            {
               throw new ArgumentException(
                  string.Format("CoreObject type '{0}' is not a host type", objectType.FullName));
            }
            return host;
         }

         // Check whether type of coreObject is a host type
         HostTypeInfo hostType = m_Meta.GetHostType(objectType.Id);
         if (hostType == null)
         {
            if (throwOnError)
            {
               throw new ArgumentException(
                  string.Format("CoreObject type '{0}' is not a host type", objectType.FullName));
            }
            return null;
         }

         // Create new host
         return new Host(coreObject, hostType);
      }

      /// <summary>
      /// Compares references, so only this exact context instance passes.
      /// </summary>
      public void CheckContext(IMicroContext context)
      {
         if (context != this)
         {
            throw new ArgumentException("Objects belong to a different persistence");
         }
      }

      /// <summary>
      /// Compares the persistence references, so a core object loaded through another persistence
      /// is rejected even if it describes the same data.
      /// </summary>
      public void CheckContext(ICoreObject coreObject)
      {
         if (coreObject.Persistence != m_Persistence)
         {
            throw new ArgumentException("Objects belong to a different persistence");
         }
      }

      #region AbstractDlcBase

      /// <summary>
      /// Order matters: MetaInfo and LivePool both take the persistence, so it is loaded first, and
      /// meta info is loaded before anything else can resolve types through it.
      /// </summary>
      public override void PostAttach()
      {
         // Load meta info
         m_Persistence = (ICorePersistence)WorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence", true);
         m_Meta = new MetaInfo(this, m_Persistence.Meta);
         m_Meta.Load();

         // Create live pool
         m_LivePool = new LivePool(this, m_Persistence);

         // Create name service pool
         ISynchronizer synchronizer = (ISynchronizer)WorkingContext.DlcManager.Load("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer", true);
         m_NameServicePool = new ScopePool(synchronizer);
         m_NameService = new MicroNameService(m_NameServicePool);
      }

      /// <summary>
      /// Fields set in PostAttach stay assigned; only the scope pool is disposed and the closed
      /// flag blocks further checked calls.
      /// </summary>
      public override void Detach()
      {
         m_NameServicePool.Dispose();
         m_Closed = true;
      }

      #endregion

      #region IServiceProvider

      /// <summary>
      /// Answers only for IWorkingContextProvider and IMicroContext, returning this context; any
      /// other type yields null.
      /// </summary>
      public object GetService(Type serviceType)
      {
         if (serviceType == typeof(IWorkingContextProvider))
         {
            return this;
         }
         if (serviceType == typeof(IMicroContext))
         {
            return this;
         }
         return null;
      }

      #endregion

      #region IMicroContext

      IMicroMetaInfo IMicroContext.Meta { get { return m_Meta; } }

      IMicroNameService IMicroContext.NameService { get { return m_NameService; } }

      bool IMicroContext.IsOpen { get { return IsOpen; } }

      ICorePersistence IMicroContext.Persistence { get { return m_Persistence; } }

      IMicroObject IMicroContext.GetMicroObject(ICoreObject host)
      {
         CheckState();
         Tools.CheckNonNull(host, "host");
         CheckContext(host);
         return GetHost(host, true).GetMicroObject();
      }

      /// <summary>
      /// Unlike LookupInstance, the host is looked up with ReturnDeletedObjects set, so a deleted
      /// host still produces a MicroObject, and the local part is not checked for deletion.
      /// </summary>
      IMicroObject IMicroContext.GetMicroObject(MicroObjectId id)
      {
         CheckState();
         ICoreObject coreObject = m_Persistence.ProjectContext.LookupInstance(
            id.HostId,
            new LoadParams() { ReturnDeletedObjects = true });
         if (coreObject == null)
         {
            return null;
         }
         return new MicroObject(GetHost(coreObject, true), id.LocalId);
      }

      IMicroObject IMicroContext.GetMicroObject(ICoreObject host, LocalObjectId localId)
      {
         CheckState();
         Tools.CheckNonNull(host, "host");
         CheckContext(host);
         // The invalid local ID is rejected here because it names no micro object inside the host.
         if (localId == LocalObjectId.InvalidId)
         {
            throw new ArgumentException("Invalid ID");
         }
         return new MicroObject(GetHost(host, true), localId);
      }

      IMicroObject IMicroContext.LookupInstance(MicroObjectId id)
      {
         CheckState();
         ICoreObject coreObject = m_Persistence.ProjectContext.LookupInstance(id.HostId);
         if (coreObject == null)
         {
            return null;
         }
         return LookupInstance(coreObject, id.LocalId);
      }

      IMicroObject IMicroContext.LookupInstance(ICoreObject host, LocalObjectId localId)
      {
         CheckState();
         Tools.CheckNonNull(host, "host");
         CheckContext(host);
         return LookupInstance(host, localId);
      }

      /// <summary>
      /// Maps a core attribute on a host back to the micro object element it stores; returns null
      /// when nothing matches.
      /// </summary>
      IMicroObjectElementInfo IMicroContext.LookupInstanceElement(
         ICoreObject host, AttributeSetId coreAttributeSetId, string coreAttributeName, string[] coreHierarchyLayers)
      {
         CheckState();
         Tools.CheckNonNull(host, "host");
         Tools.CheckNonNull(coreAttributeName, "coreAttributeName");
         CheckContext(host);
         return LookupInstanceElement(host, coreAttributeSetId, coreAttributeName, coreHierarchyLayers);
      }

      /// <summary>
      /// The shorter CreateInstance overloads pass no instance ID, index -1 and no initializer to
      /// the private CreateInstance.
      /// </summary>
      IMicroObject IMicroContext.CreateInstance(IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId)
      {
         return CreateInstance(parent, relationId, typeId, null, -1, null);
      }

      IMicroObject IMicroContext.CreateInstance(
         IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId, int index)
      {
         return CreateInstance(parent, relationId, typeId, null, index, null);
      }

      IMicroObject IMicroContext.CreateInstance(
         IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId, int index, Action<IMicroObject> initializer)
      {
         return CreateInstance(parent, relationId, typeId, null, index, initializer);
      }

      IMicroObject IMicroContext.CreateInstance(
         IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId, object instanceId, int index, Action<IMicroObject> initializer)
      {
         return CreateInstance(parent, relationId, typeId, instanceId, index, initializer);
      }

      /// <summary>
      /// Only MicroObject-based relations are accepted, and the child type must declare support for
      /// virtual instances; the index and count are passed on unchanged to the parent.
      /// </summary>
      IMicroObject[] IMicroContext.CreateVirtualInstances(
         IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId, int index, int count)
      {
         CheckState();
         MicroObject microObject = Tools.ToImplNonNull(parent, "parent");

         // Validate relation ID
         RelationInfo relation = CheckMicroRelation(microObject, relationId);

         // Obtain MicroObject-based type info
         KeyValuePair<LocalTypeId, TypeInfo> typeKv = microObject.Host.HostType.ResolveObjectTypeId(typeId);
         if (!typeKv.Value.SupportsVirtualInstances)
         {
            throw new InvalidOperationException(
               string.Format("Type '{0}' does not support virtual instances", typeKv.Value.FullName));
         }

         // Special case for virtual instances:
         // Generate LocalObjectId with correct type and 32-bit identifier
         LocalObjectId localId = new LocalObjectId(typeKv.Key.Bits, 0);

         // Create instances
         return microObject.CreateVirtualInstances(relation, typeKv.Value, localId, index, count);
      }

      /// <summary>
      /// Like CreateVirtualInstances, this rejects CoreObject-based relations through
      /// CheckMicroRelation before handing index and count to the parent.
      /// </summary>
      void IMicroContext.RemoveInstances(
         IMicroObject parent, MicroRelationId relationId, int index, int count)
      {
         CheckState();
         MicroObject microObject = Tools.ToImplNonNull(parent, "parent");

         // Validate relation ID
         RelationInfo relation = CheckMicroRelation(microObject, relationId);

         microObject.RemoveInstances(relation, index, count);
      }

      /// <summary>
      /// The parent is optional: when it is null or ToImpl yields null, relationId is not checked
      /// and a null relation is passed to ActivateInstance.
      /// </summary>
      void IMicroContext.ActivateInstance(
         IMicroObject instance, IMicroObject parent, MicroRelationId relationId)
      {
         CheckState();
         MicroObject microObject = Tools.ToImplNonNull(instance, "instance");

         MicroObject parentMicroObject = Tools.ToImpl(parent);
         RelationInfo relation = (parentMicroObject != null) ? CheckMicroRelation(parentMicroObject, relationId) : null;
         microObject.ActivateInstance(parentMicroObject, relation);
      }

      /// <summary>
      /// After the agent runs, every source of every job is registered in the lookup container and
      /// paired with the copy the agent produced for it, so callers can read the source-to-copy
      /// mapping from copyParams afterwards.
      /// </summary>
      void IMicroContext.CopyObjects(MicroCopyParams copyParams)
      {
         CheckState();
         Tools.CheckNonNull(copyParams, "copyParams");

         // Execute deep copy agent
         CopyAgent copyAgent = new CopyAgent(this, copyParams);
         copyAgent.Run();

         // A container supplied by the caller is reused and extended; one is created only when
         // none was given.
         if (copyParams.CopyLookupContainer == null)
         {
            copyParams.CopyLookupContainer = new MicroCopyLookupContainer();
         }
         foreach (MicroCopyParams.Job job in copyParams.Jobs)
         {
            copyParams.CopyLookupContainer.RegisterSources(job.Sources);
         }
         // The source references are copied into an array first, so the loop does not enumerate
         // the container's collection while SetCopy writes into the same container.
         GlobalRef[] sourceRefs = new GlobalRef[copyParams.CopyLookupContainer.SourceRefs.Count];
         copyParams.CopyLookupContainer.SourceRefs.CopyTo(sourceRefs, 0);
        
         foreach (GlobalRef sourceRef in sourceRefs)
         {
            copyParams.CopyLookupContainer.SetCopy(sourceRef, copyAgent.GetCopy(sourceRef));
         }
      }

      /// <summary>
      /// The CopyObjects overloads default to target index -1 and aggregationOnly false before
      /// calling the private CopyObjects.
      /// </summary>
      IMicroObject[] IMicroContext.CopyObjects(
         IEnumerable<IMicroObject> sourceObjects, IMicroObject targetParent, MicroRelationId targetRelationId)
      {
         return CopyObjects(sourceObjects, targetParent, targetRelationId, -1, false);
      }

      IMicroObject[] IMicroContext.CopyObjects(
         IEnumerable<IMicroObject> sourceObjects, IMicroObject targetParent, MicroRelationId targetRelationId, int targetIndex)
      {
         return CopyObjects(sourceObjects, targetParent, targetRelationId, targetIndex, false);
      }

      IMicroObject[] IMicroContext.CopyObjects(
         IEnumerable<IMicroObject> sourceObjects, IMicroObject targetParent, MicroRelationId targetRelationId, int targetIndex, bool aggregationOnly)
      {
         return CopyObjects(sourceObjects, targetParent, targetRelationId, targetIndex, aggregationOnly);
      }

      /// <summary>
      /// Entries for which ToImpl yields null are skipped; all accepted objects are added first and
      /// the agent runs once over the whole set.
      /// </summary>
      void IMicroContext.DeleteObjects(IEnumerable<IMicroObject> microObjects)
      {
         CheckState();
         Tools.CheckNonNull(microObjects, "microObjects");
         DeleteAgent deleteAgent = new DeleteAgent(this);
         foreach (IMicroObject compatibleMicroObject in microObjects)
         {
            MicroObject microObject = Tools.ToImpl(compatibleMicroObject);
            if (microObject != null)
            {
               deleteAgent.Add(microObject);
            }
         }
         deleteAgent.Run();
      }

      /// <summary>
      /// The collection starts empty and is bound to this context.
      /// </summary>
      IMicroObjectCollection IMicroContext.CreateMicroObjectCollection()
      {
         CheckState();
         return new TransientSnapshotCollection(this, new List<IMicroObject>());
      }

      /// <summary>
      /// Does not call CheckState. Commit runs only if the action returns normally; if it throws,
      /// the using block disposes the operation without committing.
      /// </summary>
      void IMicroContext.CompoundOperation(Action action)
      {
         Tools.CheckNonNull(action, "action");
         using (LivePool.Operation operation = new LivePool.Operation(LivePool))
         {
            action();
            operation.Commit();
         }
      }

      /// <summary>
      /// Subscribes to changes of a single micro object, identified by its global reference.
      /// </summary>
      MicroNotificationId IMicroContext.SubscribeNotification(
         MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, IMicroObject microObject, MicroNotificationHandler handler)
      {
         CheckState();
         MicroObject microObjectImpl = Tools.ToImplNonNull(microObject, "microObject");
         CheckContext(microObjectImpl.Host.CoreObject);
         Tools.CheckNonNull(handler, "handler");

         InstanceSubscription subscription = new InstanceSubscription(notificationType, changesOfInterest, handler, new GlobalRef[] { microObjectImpl.GlobalRef });
         subscription.Activate(m_LivePool);

         return new MicroNotificationId(subscription);
      }

      /// <summary>
      /// Null entries are skipped and duplicate references collapse in the HashSet; if nothing
      /// remains, no subscription is created and an ID without a subscription is returned.
      /// </summary>
      MicroNotificationId IMicroContext.SubscribeNotification(
         MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, IEnumerable<IMicroObject> microObjects, MicroNotificationHandler handler)
      {
         CheckState();
         Tools.CheckNonNull(microObjects, "microObjects");
         Tools.CheckNonNull(handler, "handler");

         HashSet<GlobalRef> globalRefs = new HashSet<GlobalRef>();
         foreach (IMicroObject microObject in microObjects)
         {
            if (microObject != null)
            {
               MicroObject microObjectImpl = Tools.ToImpl(microObject);
               CheckContext(microObjectImpl.Host.CoreObject);
               globalRefs.Add(microObjectImpl.GlobalRef);
            }
         }
         if (globalRefs.Count == 0)
         {
            return new MicroNotificationId();
         }

         InstanceSubscription subscription = new InstanceSubscription(notificationType, changesOfInterest, handler, globalRefs.ToArray());
         subscription.Activate(m_LivePool);

         return new MicroNotificationId(subscription);
      }

      /// <summary>
      /// The host is paired with LocalObjectId.InvalidId, so the subscription targets the host
      /// itself rather than one micro object inside it.
      /// </summary>
      MicroNotificationId IMicroContext.SubscribeNotification(
         MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, ICoreObject host, MicroNotificationHandler handler)
      {
         CheckState();
         Tools.CheckNonNull(host, "host");
         CheckContext(host);
         Tools.CheckNonNull(handler, "handler");

         InstanceSubscription subscription = new InstanceSubscription(notificationType, changesOfInterest, handler, new GlobalRef[] { new GlobalRef(host, LocalObjectId.InvalidId) });
         subscription.Activate(m_LivePool);

         return new MicroNotificationId(subscription);
      }

      /// <summary>
      /// Every type ID must be a host type; one bad entry throws before anything is activated, even
      /// if earlier entries were valid. An empty input returns MicroNotificationId.InvalidId.
      /// </summary>
      MicroNotificationId IMicroContext.SubscribeNotification(MicroNotificationType notificationType, MicroChangeTypes changesOfInterest, IEnumerable<TypeId> hostTypeIds, MicroNotificationHandler handler)
      {
         CheckState();
         Tools.CheckNonNull(hostTypeIds, "hostTypeIds");
         Tools.CheckNonNull(handler, "handler");

         HashSet<TypeId> types = new HashSet<TypeId>();
         foreach (TypeId hostTypeId in hostTypeIds)
         {
            if (m_Meta.GetHostType(hostTypeId) == null)
            {
               throw new ArgumentException(
                  string.Format("CoreObject type '{0}' is not a host type", hostTypeId.ToString()));
            }
            types.Add(hostTypeId);
         }
         if (types.Count == 0)
         {
            return MicroNotificationId.InvalidId;
         }

         TypeSubscription subscription = new TypeSubscription(notificationType, changesOfInterest, handler, types.ToArray());
         subscription.Activate(m_LivePool);

         return new MicroNotificationId(subscription);
      }

      /// <summary>
      /// Does nothing once the context is closed or when the ID carries no subscription, and it
      /// does not call CheckState.
      /// </summary>
      void IMicroContext.UnsubscribeNotification(MicroNotificationId notificationId)
      {
         if (!m_Closed && notificationId.Subscription != null)
         {
            notificationId.Subscription.Deactivate(m_LivePool);
         }
      }

      #endregion

      #region IStrongCommonObjectIdResolver

      /// <summary>
      /// Reads only the local object ID from the reader; the host comes from parent, which must be
      /// an ICoreObject. A non-host parent throws, because the lookup uses throwOnError true.
      /// </summary>
      object IStrongCommonObjectIdResolver.Resolve(ICommonObjectIdReader reader, object parent)
      {
         LocalObjectId localId = LocalObjectId.ReadFromCommonObjectId(reader);
         return LookupInstance((ICoreObject)parent, localId);
      }

      #endregion

      #region IBusinessLogicObjectFactory

      /// <summary>
      /// Returns null for core objects whose type is not a host type, so only host types get a Host
      /// business logic object.
      /// </summary>
      IBusinessLogicObject IBusinessLogicObjectFactory.CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
      {
         Tools.CheckNonNull(coreObject, "coreObject");
         HostTypeInfo hostType = m_Meta.GetHostType(coreObject.GetObjectType().Id);
         if (hostType == null)
         {
            return null;
         }
         return new Host(coreObject, hostType);
      }

      #endregion

      #region Helpers

      /// <summary>
      /// Called at the start of most IMicroContext members; CompoundOperation and
      /// UnsubscribeNotification do not call it.
      /// </summary>
      void CheckState()
      {
         if (m_Closed)
         {
            throw new ObjectDisposedException("IMicroContext");
         }
      }

      /// <summary>
      /// Returns null when the host cannot be resolved (only possible with throwOnError false) or
      /// when the object is deleted and its type does not support virtual instances; virtual
      /// instances are returned even when IsDeleted is true.
      /// </summary>
      MicroObject LookupInstance(ICoreObject coreObject, LocalObjectId id, bool throwOnError = true)
      {
         Host host = GetHost(coreObject, throwOnError);
         if (host == null)
         {
            return null;
         }
         MicroObject microObject = new MicroObject(host, id);
         if (!microObject.Type.SupportsVirtualInstances && microObject.IsDeleted)
         {
            return null;
         }
         return microObject;
      }

      IMicroObjectElementInfo LookupInstanceElement(
         ICoreObject host, AttributeSetId coreAttributeSetId, string coreAttributeName, string[] coreHierarchyLayers)
      {
         // Attribute data: the expando name is decoded into an object ID, an element ID and an
         // optional element key.
         if (coreAttributeSetId == m_Meta.AttributeDataInfo.Id)
         {
            Encoder.ElementDescriptor descriptor = Encoder.DecodeExpando(coreAttributeName);
            MicroObject microObject = LookupInstance(host, descriptor.ObjectId, throwOnError: false);
            if (microObject != null)
            {
               // The layer comes from the element key if present, otherwise from the first core
               // hierarchy layer, otherwise null; e.g. with no element key and layers {"x","y"},
               // the layer is "x".
               string hierarchyLayer =
                  (descriptor.ElementKey != null)
                  ? descriptor.ElementKey
                  : ((coreHierarchyLayers != null && coreHierarchyLayers.Length > 0)
                     ? coreHierarchyLayers[0]
                     : null);
               // Element ID 0 means a single attribute whose ID is decoded from the layer; any
               // other element ID names an attribute set, and the layer is kept with it.
               if (descriptor.ElementId == 0)
               {
                  int attributeId = Encoder.DecodeElementKey(hierarchyLayer);
                  AttributeInfo attributeInfo = microObject.Type.GetAttribute(new MicroAttributeId(attributeId));
                  if (attributeInfo != null)
                  {
                     return new MicroObjectElementInfo(microObject, attributeInfo);
                  }
               }
               else
               {
                  AttributeSetInfo attributeSet = microObject.Type.GetAttributeSet(new MicroAttributeSetId(descriptor.ElementId));
                  if (attributeSet != null)
                  {
                     return new MicroObjectElementInfo(microObject, attributeSet, hierarchyLayer);
                  }
               }
            }
         }
         else if (coreAttributeSetId == m_Meta.RelationDataInfo.Id)
         {
            Encoder.ElementDescriptor descriptor = Encoder.DecodeExpando(coreAttributeName);
            MicroObject microObject = LookupInstance(host, descriptor.ObjectId, throwOnError: false);
            if (microObject != null)
            {
               if (descriptor.ElementId == 0)
               {
                  return new MicroObjectElementInfo(microObject);
               }
               RelationInfo relation = microObject.Type.GetRelation(new MicroRelationId(descriptor.ElementId));
               if (relation != null)
               {
                  return new MicroObjectElementInfo(microObject, relation);
               }
            }
         }
         // Reached for any other attribute set, or when the object, attribute, attribute set or
         // relation cannot be resolved.
         return null;
      }

      /// <summary>
      /// Creates a child under parent in two ways, depending on whether the resolved relation is
      /// backed by a core relation (new core object) or is MicroObject-based (new local object
      /// inside the same host).
      /// </summary>
      IMicroObject CreateInstance(IMicroObject parent, MicroRelationId relationId, MicroTypeId typeId, object instanceId, int index, Action<IMicroObject> initializer)
      {
         CheckState();
         MicroObject microObject = Tools.ToImplNonNull(parent, "parent");

         // Validate relation ID
         RelationInfo relation = microObject.Type.ResolveRelationId(relationId);

         // CoreObject path: the child type must be a host type, and an explicit instance ID, if
         // given, must be a Guid used for the new core object.
         if (relation.CoreRelation != null)
         {
            // CoreObject-based relation => lookup CoreObject-based child type
            IHostTypeInfo hostType = Meta.ResolveObjectTypeId(typeId) as IHostTypeInfo;
            if (hostType == null)
            {
               throw new ArgumentException("A CoreObject-based relation requires a CoreObject-based child type");
            }

            // instanceId must be of type Guid
            CreateParams createParams = new CreateParams();
            if (instanceId != null)
            {
               if (!(instanceId is Guid))
               {
                  throw new ArgumentException("A CoreObject-based relation requires an instance ID of type Guid");
               }
               createParams.Guid = (Guid)instanceId;
            }

            // Create instance
            using (LivePool.Operation livePoolOperation = new LivePool.Operation(LivePool))
            {
               IMicroObject coreObject = CoreHelper.CreateInstance(microObject.Host, relation.CoreRelation, hostType.CoreObjectType, createParams, index);
               if (initializer != null)
               {
                  initializer(coreObject);
               }
               livePoolOperation.Commit();
               return coreObject;
            }
         }
         else
         {
            // MicroObject-based relation => lookup MicroObject-based child type
            KeyValuePair<LocalTypeId, TypeInfo> typeKv = microObject.Host.HostType.ResolveObjectTypeId(typeId);

            // instanceId must be of type LocalObjectId
            LocalObjectId localId;
            // The explicit-ID check comes first, so an instance ID of the wrong type for a type
            // without explicit IDs raises InvalidOperationException, not ArgumentException.
            if (instanceId != null)
            {
               // Verify that type supports explicit IDs
               if (!typeKv.Value.SupportsExplicitIds)
               {
                  throw new InvalidOperationException(
                     string.Format("Type '{0}' does not support explicit IDs", typeKv.Value.FullName));
               }
               if (!(instanceId is LocalObjectId))
               {
                  throw new ArgumentException("A MicroObject-based relation requires an instance ID of type LocalObjectId");
               }
               localId = (LocalObjectId)instanceId;

               // verify that type id of given ID is compatible
               if (localId.TypeId != typeKv.Key)
               {
                  throw new ArgumentException("Type ID and instance ID are incompatible");
               }
            }
            else
            {
               // generate LocalObjectId with correct type and 32-bit sequence number
               localId = new LocalObjectId(typeKv.Key.Bits, 0);
            }

            // Create instance
            microObject.CheckDeleted();
            return microObject.CreateInstance(relation, typeKv.Value, localId, index, initializer);
         }
      }

      /// <summary>
      /// Returns one slot per input entry, in input order; slots stay null for null entries or
      /// entries that are not MicroObject. E.g. input {a, null, b} gives length 3 and result {copy
      /// of a, null, copy of b}.
      /// </summary>
      IMicroObject[] CopyObjects(
         IEnumerable<IMicroObject> sourceObjects, IMicroObject targetParent, MicroRelationId targetRelationId, int targetIndex, bool aggregationOnly)
      {
         CheckState();
         MicroCopyParams copyParams = new MicroCopyParams(targetParent, targetRelationId, targetIndex) { AggregationOnly = aggregationOnly };
         Tools.CheckNonNull(sourceObjects, "sourceObjects");
         int length = 0;
         // length counts every entry, including nulls, so result positions line up with input
         // positions.
         foreach (IMicroObject sourceObject in sourceObjects)
         {
            if (sourceObject != null)
            {
               copyParams.AddSource(sourceObject);
            }
            ++length;
         }

         // Execute deep copy agent
         CopyAgent copyAgent = new CopyAgent(this, copyParams);
         copyAgent.Run();

         // Get result objects in order of input objects
         IMicroObject[] copies = new IMicroObject[length];
         int index = 0;
         // sourceObjects is enumerated a second time, so the result lines up with the input only
         // if the sequence yields the same items in the same order both times.
         foreach (IMicroObject sourceObject in sourceObjects)
         {
            MicroObject sourceObjectImpl = sourceObject as MicroObject;
            if (sourceObjectImpl != null)
            {
               GlobalRef copy = copyAgent.GetCopy(sourceObjectImpl.GlobalRef);
               // The copy's global reference is resolved through the source object's host.
               copies[index] = sourceObjectImpl.Host.ResolveGlobalRef(copy);
            }
            // return null for uninterpretable source objects
            ++index;
         }
         return copies;
      }

      /// <summary>
      /// Resolves the relation on the parent's type and rejects CoreObject-based relations; used by
      /// CreateVirtualInstances, RemoveInstances and ActivateInstance.
      /// </summary>
      static RelationInfo CheckMicroRelation(MicroObject parent, MicroRelationId relationId)
      {
         RelationInfo relation = parent.Type.ResolveRelationId(relationId);
         if (relation.CoreRelation != null)
         {
            throw new ArgumentException("Not supported with CoreObject-based relations");
         }
         return relation;
      }

      #endregion
   }
}
