/*
 * Domain business logic for a FunctionCharts resource, the object stored in a target's
 * FunctionChartsResource2 relation. It owns a Declarations dependent object, created in the
 * constructor and synchronized in ApplyData, which serves as link target, common-object-id
 * dependent and owner of the program and block-type collections. Deletion passes through several
 * hooks: OnCanDelete and OnDeleting share one routine that deletes cross-target IO assignments and
 * runs an entire-target delete hook, ExecuteDelete removes the trend-watch system folder, and
 * OnDelete clears comment texts and environments once no resource is left. A nested Builder
 * creates and stamps the core object, and nested meta classes bind attributes and relations to
 * core or micro data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Private;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.Library.CoreDomain;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;
using Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed partial class Resource : DomainObject, IRepresentative, IEnvironmentChangeProvider, Siemens.Welrator.FunctionCharts.Logic.Interfaces.IResource, ILinkableObject, IBrowsingMaster, ICanDeleteHook, IDeletingHook, IDeleteHook
    {
        #region Non-domain members
        #region Dependent objects

        /// <summary>
        /// Dependent-type key for which ResolveCommonObjectId returns Declarations; any other key
        /// goes to the base class.
        /// </summary>
        public const Byte CommonObjectId_Declarations = 1;

        /// <summary>
        /// Created once per Resource and never replaced; ApplyData only synchronizes its data.
        /// </summary>
        private readonly Declarations m_Declarations;

        public Declarations Declarations
        {
            get { return m_Declarations; }
        }

        #endregion

        /// <summary>
        /// Set by OnCopyToProject when this resource's project copy is handled and read by other
        /// resources' copies to decide whether an assignment leading here can be restored; nothing
        /// in this class resets it.
        /// </summary>
        private Boolean m_CopyHandled;

        public Resource()
        {
            // Declarations gets this resource as its parent at construction, before any data is
            // applied to either.
            m_Declarations = new Declarations();
            m_Declarations.ApplyParent(this);
        }

        public override void ApplyData(DomainImplementation implementation, Object data)
        {
            base.ApplyData(implementation, data);
            // Base data is applied first, then the dependent Declarations is synchronized with the
            // same data object.
            DomainFactory.SyncDependentObject(this, m_Declarations, data);
        }

        public override Object ResolveCommonObjectId(ICommonObjectIdReader reader, Byte dependentType)
        {
            if (dependentType == CommonObjectId_Declarations)
                return Declarations;
            return base.ResolveCommonObjectId(reader, dependentType);
        }

        public override DomainObject ResolveLinkTarget(DomainObject linkSource, Int32 targetTypeId)
        {
            // Links of domain types 6, 7, 8 or 40 with no specific target type (-1), and any link
            // that asks for target type 4, resolve to Declarations; every other case goes to the
            // base class.
            switch (targetTypeId)
            {
                case -1:
                    switch (linkSource.DomainType.Id)
                    {
                        case 6:
                        case 7:
                        case 8:
                        case 40:
                            return Declarations;
                    }
                    break;

                case 4:
                    return Declarations;
            }
            return base.ResolveLinkTarget(linkSource, targetTypeId);
        }

        #endregion

        #region DomainObject members

        public override bool IsDeleteEnabled()
        {
            // Deletion is enabled exactly when a write check on the ForceValues area succeeds.
            return WriteCheck(AccessArea.ForceValues).IsOK;
        }

        public override void CollectLinksToDelete(ICollection<DomainObject> objectsToDelete)
        {
            // Every cross-target IO assignment touching this resource's core target is added as a
            // domain IOAssignment, so it is deleted together with the resource.
            var rowcoreResource = GetCoreTarget();
            foreach (var assignment in Environment.GetCrossTargetAssignments(Parent.MicroObject, rowcoreResource))
                objectsToDelete.Add(DomainFactory.Map<IOAssignment>(assignment, true));
        }

        public override void ExecuteDelete()
        {
            // The trend-watch system folder, when one exists, is deleted before the base deletion
            // runs.
            var resourceCore = TrendWatchHelper.GetSystemFolder(CoreObject, false);
            if (resourceCore != null)
                resourceCore.Delete();
            
            base.ExecuteDelete();
        }

        protected override DomainObject ProvideParent()
        {
            var coreResource = CoreObject;
            // A new Environment wrapper is built on the core context on each call; null when there
            // is no core object.
            return coreResource == null ? null : new Environment(Factory, coreResource.Context);
        }

        protected override IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerResource(this);
        }

        protected override IDomainObject LookupChild(Int32[] typeIds, Object id)
        {
            //it searches for any type of Task!
            var task = DomainFactory.Map<Task>(Task.Lookup(CoreObject, id as String), false);
            return task.IsTypeOf(typeIds) ? task : null;
        }

        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            // Maps each child type id to its builder and the relation it is created in; type ids
            // 30, 31 and 32 all use relation 504.
            switch (objectParams.TypeId)
            {
                case 2:
                    return new Task.Builder(objectParams, this, 1501);

                case 30:
                case 31:
                case 32:
                    return new IOAssignment.Builder(objectParams, this, 504);

                case 71:
                    return new WatchTable.Builder(objectParams, this, 1503);

                case 73:
                    return new TrendView.Builder(objectParams, this, 1504);

                default:
                    return base.GetChildBuilder(objectParams);
            }
        }
        
        protected override IBrowsableCollection GetRelatedBrowsables(String[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, String[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Only the first relation name is examined. ChartSequence needs target meta without
            // TriggeredEvents, Programs needs ForceValues access; any other name or an unmet
            // condition returns null.
            switch (relationNames[0])
            {
                case "BrowsingProxy":
                    return BrowsableHelper.GetRelatedCoreBrowsables(CoreObject, relationNames, filter, sorter, preloadAttributes, collectionBehavior);

                case "ChartSequence":
                    var meta = GetTargetMeta();
                    if (meta != null && (meta.Features & TargetFeatures.TriggeredEvents) == 0)
                    {
                        var browsable = new ChartSequenceBrowsable(this);
                        return BrowsableHelper.MakeCollection(browsable, collectionBehavior, filter, sorter);
                    }
                    break;

                case "Programs":
                    if (IsAccessible(AccessArea.ForceValues))
                    {
                        var declarations = Declarations;
                        const Int32 contentTypeId = 4502;
                        // Lazy browsing gets the fast read-only collection, any other behaviour
                        // the plain read-only one.
                        var kind = (collectionBehavior == BrowsableCollectionBehavior.Lazy)
                            ? DomainCollectionKind.FastReadOnly
                            : DomainCollectionKind.ReadOnly;

                        var browsable = BrowsableHelper.WrapDomainCollection(declarations.GetLinkedObjects(contentTypeId, kind));
                        return new WrappedBrowsableCollection(browsable, null, filter, sorter, WorkingContext);
                    }
                    break;
            }
            return null;
        }

        #endregion

        #region Public static API

        public static ICoreObject FindInTarget(ICoreObject target, Boolean throwOnError = true)
        {
            // With throwOnError false, a null target or a target without a resource gives null
            // instead of an InconsistentDataException.
            var resource = (target == null) ? null : target.GetLinkedObject(ResourceData2.InRelations.FunctionChartsResource2);
            if (resource == null && throwOnError)
                throw new InconsistentDataException(@"No FunctionCharts Resource found in target");
            return resource;
        }

        public static String GetAssignedTargetSystem(ICoreObject resource)
        {
            var targetName = Tools.GetAttributeSet<IResourceAttributes>(resource).TargetSystem;
            // An empty stored name is returned as null.
            return (targetName == String.Empty) ? null : targetName;
        }

        public static void AddHistory(ICoreObject resource, String operation)
        {
            // Appends one history entry built from the operation, the UTC day in yyyy-MM-dd form,
            // this assembly's version, and the version and signature of the CoreModel package
            // signature attribute, each of the last two being ? when that attribute is absent; for
            // operation Create the entry starts with OP=Create; DT=.
            var myAssembly = Assembly.GetExecutingAssembly();
            var attributes = myAssembly.GetCustomAttributes(typeof(PackageSignatureAttribute), false) as PackageSignatureAttribute[];
            var settingsAssemblyAttributes = (attributes == null)
                ? null
                : Array.Find(attributes, (s) => s.PackageName == "Siemens.Welrator.FunctionCharts.CoreModel");
            var settingsPackageVersion = (settingsAssemblyAttributes != null) ? settingsAssemblyAttributes.PackageVersion : "?";
            var settingsPackageSignature = (settingsAssemblyAttributes != null) ? settingsAssemblyAttributes.PackageSignature : "?";

            var timestampStr = DateTime.UtcNow.ToString("yyyy-MM-dd");
            var myAssemblyVersion = myAssembly.GetName().Version.ToString();

            var entry = String.Format("OP={0}; DT={1}; AV={2}; PV={3}; PS={4}", operation, timestampStr, myAssemblyVersion, settingsPackageVersion, settingsPackageSignature);
            var settings = Tools.GetAttributeSet<IResourceAttributes>(resource);
            var history = settings.History;
            // A missing history array is created first, and the array is written back to the
            // attributes after the add.
            if (history == null)
                history = new CoreArrayString(1);
            history.Add(entry);
            settings.History = history;
        }

        public IEsResult ResolveBlockType(bool checkOnly, IDomainObject contextObject, object type, out IDomainObject typeOrgUnit)
        {
            // typeOrgUnit is set only on success paths, so it stays null whenever a failure is
            // returned or thrown.
            typeOrgUnit = null;

            if (type == null)
                return EsResult.OperationNotSupported;

            // A domain object is taken as it is, provided it is a supported block type; no
            // target-system resolution happens for it.
            var orgUnit = type as IDomainObject;
            if (orgUnit != null)
            {
                if (!TypeManagementHelper.IsSupportedBlockType(orgUnit))
                    return EsResult.OperationNotSupported;
                typeOrgUnit = orgUnit;
                return EsResult.OK;
            }

            const ResolutionMode mode = ResolutionMode.ResolveAndAttach;  // Always resolve and create symbolic object instances

            var targetSystem = GetTargetSystem();
            var item = new ResolutionItem(type);
            var context = new BlockTypeResolutionContext(HookCallContext.WriteToModel, new[] { item }, m_Declarations, contextObject);
            // checkOnly switches the mode to Check; otherwise ResolveAndAttach is used, with
            // Declarations and contextObject as resolution context.
            var result = ((TargetModule)targetSystem).ResolveBlockTypes(checkOnly ? ResolutionMode.Check : mode, context);
            if (!result.IsNullOrOK())
                return result;
            if (item.IsProcessed)
            {
                // An item the target processed but could not resolve fails only outside checkOnly;
                // in check mode it returns OK with a null typeOrgUnit.
                if (item.ResolvedObject == null)
                {
                    if (!checkOnly)
                        return EsResult.OperationNotSupported;
                }
                else
                {
                    // A resolved object that is not a supported block type throws instead of
                    // returning a result.
                    if (!TypeManagementHelper.IsSupportedBlockType(item.ResolvedObject))
                        throw new FunctionChartException("ResolveBlockTypes: Resolved objects must be OrganizationUnit block types");
                    typeOrgUnit = item.ResolvedObject;
                }
            }
            else
            {
                // Fall back to resource specific conversion: --------------------------
                typeOrgUnit = DomainHelper.ResolveInputByName(type, m_Declarations, new[] { 7, 8 });
                if (typeOrgUnit == null)
                    return EsResult.OperationNotSupported;
            }

            return EsResult.OK;
        }
        #endregion

        #region Target consistency support

        private EventHandler<EventArgs> m_EnvironmentChanged;
        private OnlineTargetProxy m_OnlineProxy;

        /// <summary>
        /// Wiring to the online proxy and the display control happens only when
        /// EventHelper.AddListener returns true, and unwiring only when RemoveListener returns
        /// true, so other adds and removes just change the handler list.
        /// </summary>
        public event EventHandler<EventArgs> EnvironmentChangedEvent
        {
            add
            {
                if (EventHelper.AddListener(ref m_EnvironmentChanged, value))
                {
                    // The proxy is kept so the same instance is unsubscribed later; when it is
                    // null only the display control event is wired.
                    m_OnlineProxy = Factory.TargetBroker.GetOnlineTargetProxy(this);
                    if (m_OnlineProxy != null)
                        m_OnlineProxy.ConnectionStateChangedEvent += Environment_ChangedEvent;
                    Frame.DisplayControlInternal.EnvironmentChangedEvent += Environment_ChangedEvent;
                }
            }
            remove
            {
                if (EventHelper.RemoveListener(ref m_EnvironmentChanged, value))
                {
                    if (m_OnlineProxy != null)
                    {
                        m_OnlineProxy.ConnectionStateChangedEvent -= Environment_ChangedEvent;
                        m_OnlineProxy = null;
                    }
                    Frame.DisplayControlInternal.EnvironmentChangedEvent -= Environment_ChangedEvent;
                }
            }
        }

        public void OnEnvironmentChanged()
        {
            // Raises EnvironmentChangedEvent with this resource as sender; the proxy's
            // connection-state event and the display control's event both arrive here through
            // Environment_ChangedEvent.
            if (m_EnvironmentChanged != null)
                m_EnvironmentChanged(this, EventArgs.Empty);
        }

        private void Environment_ChangedEvent(Object sender, EventArgs e)
        {
            OnEnvironmentChanged();
        }

        #endregion

        #region Target editing support

        public IEsResult OnAccess(AccessArea area, bool forWrite)
        {
            // Every access area, for reading or writing, is granted.
            return EsResult.OK;
        }

        public IEsResult OnEdit(AccessArea area, object targetSystemData)
        {
            // Only ForceValues edits go to the target system's edit hook; other areas succeed
            // without action.
            if (area == AccessArea.ForceValues)
            {
                var targetSystem = GetTargetSystem();
                var context = new EditHookContext(this, area, targetSystemData);
                return ((TargetModule)targetSystem).OnExecuteEdit(context);
            }
            return EsResult.OK;
        }

        #endregion

        #region IResource implementation

        string IResource.TargetSystemName
        {
            get { return GetAssignedTargetSystem(CoreObject); }
        }

        IDomainObject IResource.Declarations
        {
            get { return Declarations; }
        }

        IDomainObjectCollection IResource.GetPrograms(DomainCollectionParams collectionParams)
        {
            // Programs are organization units of core type ProgramData2, collected with content
            // type id 6 and Declarations as owner.
            var meta = CoreObject.Context.Meta;
            var filter = new[]
            {
                meta.GetObjectType(ProgramData2.TypeId),
            };
            return GetOrgUnitCollection(filter, 6, collectionParams);
        }

        IDomainObjectCollection IResource.GetPrograms(Int32 bodyTypeId, DomainCollectionParams collectionParams)
        {
            // bodyTypeId selects the program core type; GetProgramCoreType throws
            // ArgumentException for ids other than 10 and 11.
            var meta = CoreObject.Context.Meta;
            var filter = new[]
            {
                GetProgramCoreType(meta, bodyTypeId),
            };
            return GetOrgUnitCollection(filter, 6, collectionParams);
        }

        IDomainObjectCollection IResource.GetBlockTypes(DomainCollectionParams collectionParams)
        {
            // Block types are function blocks and functions, collected with content type id 5.
            var meta = CoreObject.Context.Meta;
            var filter = new[]
            {
                meta.GetObjectType(FunctionBlockData2.TypeId),
                meta.GetObjectType(FunctionData2.TypeId),
            };
            return GetOrgUnitCollection(filter, 5, collectionParams);
        }

        IDomainObjectCollection IResource.GetForcedExpressions(DomainCollectionParams collectionParams)
        {
            var collectionKind = DomainCollectionWizard.GetKind(collectionParams);
            // Org-unit descendants whose ForcingEnabled attribute is true; read-only collections
            // are queried with NoTransaction.
            var coreCollection = Tools.GetDescendants(CoreObject, new[] { OrgUnitBaseData.TypeId }, typeof(IOrganizationUnitAttributes), "ForcingEnabled", (Boolean?)true, (collectionKind == DomainCollectionKind.ReadOnly) ? CollectionFlag.NoTransaction : CollectionFlag.None);
            var domainCollection = new ForcedExpressionCollection(this, coreCollection, collectionKind);
            return DomainCollectionWizard.Initialize (domainCollection, this, 15, collectionParams);
        }

        IDomainObjectCollection IResource.GetChartsWithSymbolicReferences(DomainCollectionParams collectionParams)
        {
            var collectionKind = DomainCollectionWizard.GetKind(collectionParams);
            // Same descendant query as GetForcedExpressions, filtered on HasSymbolicReferences
            // being true.
            var coreCollection = Tools.GetDescendants(CoreObject, new[] { OrgUnitBaseData.TypeId }, typeof(IOrganizationUnitAttributes), "HasSymbolicReferences", (Boolean?) true, (collectionKind == DomainCollectionKind.ReadOnly) ? CollectionFlag.NoTransaction : CollectionFlag.None);
            var domainCollection = new CoreDomainCollection(this, coreCollection, collectionKind, 0);
            return DomainCollectionWizard.Initialize(domainCollection, this, 5, collectionParams);
        }

        IDomainObjectCollection IResource.GetExternalVariables(ExternalVariableFilter filter, DomainCollectionParams collectionParams)
        {
            var collectionKind = DomainCollectionWizard.GetKind(collectionParams);

            var coreThis = CoreObject;
            var coreContext = coreThis.Context;
            
            // Query all external variables which are in the context of the resource ...
            var iterator = new DescendantIterator(new IObjectTypeInfo[]
            {
                coreContext.Meta.GetObjectType(ExternalVariableData2.TypeId),
            }, coreContext);

            FilterCondition condition = null;

            // ... and filter by ExternalVariableData.ExternalObject
            if (filter == ExternalVariableFilter.ExternalVariables || filter == ExternalVariableFilter.NotExternalVariables)
            {
                FilterExpression criterion = FunctionExpression.Create("HASLINKS", new FilterExpression[] { new ObjectReferenceExpression(iterator), new ConstantExpression(ExternalVariableData2.ExternalObject) });
                if (filter == ExternalVariableFilter.NotExternalVariables)
                    criterion = new NotExpression(criterion);
                condition = new FilterCondition(coreContext, criterion);
            }

            IQueryExpression query = coreContext.CreateObjectQuery(
                new ObjectReferenceExpression(iterator),
                iterator,
                condition,
                null);    // no SortCondition

            // This resource's core object is passed as the root of the query, which iterates
            // ExternalVariableData2 descendants.
            ICoreObjectCollection coreCollection = coreContext.GetCoreObjectCollection(query, new ICoreObject[] { coreThis }, (collectionKind == DomainCollectionKind.ReadOnly) ? CollectionFlag.NoTransaction : CollectionFlag.None);

            var domainCollection = new CoreDomainCollection(this, coreCollection, collectionKind, 0);
            return DomainCollectionWizard.Initialize(domainCollection, this, 21, collectionParams);
        }

        IDomainObjectCollection IResource.GetExternalVariableAssignments(ExternalVariableFilter filter, DomainCollectionParams collectionParams)
        {
            // Builds the same query as GetExternalVariables; only the collection class and content
            // type id 30 differ.
            var collectionKind = DomainCollectionWizard.GetKind(collectionParams);

            var coreThis = CoreObject;
            var coreContext = coreThis.Context;

            // Query all external variables which are in the context of the resource ...
            var iterator = new DescendantIterator(new IObjectTypeInfo[]
            {
                coreContext.Meta.GetObjectType(ExternalVariableData2.TypeId),
            }, coreContext);

            FilterCondition condition = null;

            // ... and filter by ExternalVariableData.ExternalObject
            if (filter == ExternalVariableFilter.ExternalVariables || filter == ExternalVariableFilter.NotExternalVariables)
            {
                FilterExpression criterion = FunctionExpression.Create("HASLINKS", new FilterExpression[] { new ObjectReferenceExpression(iterator), new ConstantExpression(ExternalVariableData2.ExternalObject) });
                if (filter == ExternalVariableFilter.NotExternalVariables)
                    criterion = new NotExpression(criterion);
                condition = new FilterCondition(coreContext, criterion);
            }

            IQueryExpression query = coreContext.CreateObjectQuery(
                new ObjectReferenceExpression(iterator),
                iterator,
                condition,
                null);    // no SortCondition

            ICoreObjectCollection coreCollection = coreContext.GetCoreObjectCollection(query, new ICoreObject[] { coreThis }, (collectionKind == DomainCollectionKind.ReadOnly) ? CollectionFlag.NoTransaction : CollectionFlag.None);

            var domainCollection = new ExtVarAssignmentsCollection(this, coreCollection, collectionKind);
            return DomainCollectionWizard.Initialize(domainCollection, this, 30, collectionParams);
        }

        IDomainObject IResource.GetBlockType(object type)
        {
            IDomainObject blockType;
            // Resolves in check-only mode, so nothing is attached; the result code is dropped and
            // null is returned when no block type is found.
            ResolveBlockType(true, this, type, out blockType);
            return blockType;
        }

        ICreationResult IResource.ResolveBlockType(object type)
        {
            // Resolves with attach inside a write context; CommitOrAbort receives both the
            // resolved object and the result.
            using (var monitor = Monitor.EnterWriteContext(OperationConstraints.None, args: (this, type)))
            {
                IDomainObject resultObject;
                IEsResult result = ResolveBlockType(false, this, type, out resultObject);
                return monitor.CommitOrAbort(new CreationResult(resultObject, result));
            }
        }

        #endregion

        #region ILinkableObject implementation

        ICoreObject ILinkableObject.CoreObject
        {
            get { return CoreObject; }
        }

        RelationId ILinkableObject.RelationId
        {
            get { return LinkableObjectData.ExternalObject; }
        }

        RelationId ILinkableObject.InverseRelationId
        {
            get { return LinkableObjectData.InRelations.LinkableObjects; }
        }

        ICoreObject ILinkableObject.ExternalCoreObject
        {
            get { return CoreObject?.GetLinkedObject(LinkableObjectData.ExternalObject); }
            // All ExternalObject links are removed and one is added unless value is null, so
            // assigning null clears the link; the getter returns null without a core object, but
            // the setter throws NotSupportedException.
            set
            {
                var coreObject = CoreObject;
                if (coreObject == null)
                    throw new NotSupportedException();

                coreObject.RemoveLinks(LinkableObjectData.ExternalObject);
                if (value != null)
                    coreObject.AddLink(LinkableObjectData.ExternalObject, value);
            }
        }

        #endregion

        #region IBrowsingMaster implementation

        ICoreObject IBrowsingMaster.CoreObject
        {
            get { return CoreObject; }
        }

        RelationId IBrowsingMaster.RelationId
        {
            get { return BrowsingMasterData.BrowsingProxy; }
        }

        RelationId IBrowsingMaster.InverseRelationId
        {
            get { return BrowsingMasterData.InRelations.BrowsingMaster; }
        }

        ICoreObject IBrowsingMaster.ProxyCoreObject
        {
            get { return CoreObject?.GetLinkedObject(BrowsingMasterData.BrowsingProxy); }
            // Same replacement rule for BrowsingProxy, with InvalidOperationException when there
            // is no core object.
            set
            {
                var coreObject = CoreObject ?? throw new InvalidOperationException();
                
                coreObject.RemoveLinks(BrowsingMasterData.BrowsingProxy);
                if (value != null)
                    coreObject.AddLink(BrowsingMasterData.BrowsingProxy, value);
            }
        }

        #endregion

        #region ICanDeleteHook implementation

        bool ICanDeleteHook.OnCanDelete(ICoreObject objectToDelete, IDeleteContext deleteContext)
        {
            // Runs the shared deletion routine in check-only mode and reports only whether it
            // succeeded.
            return OnDeleting(checkOnly: true, deleteContext: deleteContext).IsOK;
		}

		#endregion

        #region IDeletingHook implementation

        void IDeletingHook.OnDeleting(ICoreObject objectToDelete, IDeleteContext deleteContext)
        {
            // Runs the routine for real and turns any failure into OperationAbortedException,
            // which aborts the deletion.
            var result = OnDeleting(checkOnly: false, deleteContext: deleteContext);
            if (!result.IsOK)
            {
                var message = EsResultHelper.GetInternalMessage(WorkingContext, result);
                throw new OperationAbortedException(message, result);
            }
        }

        /// <summary>
        /// Acts only when this resource's core target is in a Project environment and is itself
        /// being deleted; otherwise returns OK. It checks or deletes the target's cross-target IO
        /// assignments, then runs an entire-target delete hook with this resource as top object and
        /// its Environment as top parent, returning at the first failure.
        /// </summary>
        private IEsResult OnDeleting(bool checkOnly, IDeleteContext deleteContext)
        {
            var thisCore = GetCoreTarget();
            if (thisCore != null && thisCore.Context.EnvironmentType == EnvironmentType.Project && deleteContext.IsDeleteObject(thisCore))
            {
                var assignments = Environment.GetCrossTargetAssignments(Parent.MicroObject, thisCore).Select((assignment) => DomainFactory.Map<IOAssignment>(assignment, true));
                var result = checkOnly ? Frame.CanDelete(assignments, true, HookCallContext.WriteToModel, null)
                                       : Frame.Delete(assignments, true, HookCallContext.WriteToModel, null);
                if (!result.IsOK)
                    return result;

                var targetSystem = GetTargetSystem();
                var deleteSet = new DeleteSet(new DeletionParams());
                deleteSet.TopObjects.Add(this);
                deleteSet.TopParents = new DomainObject[] {this.Parent};
                
                var esResult = deleteSet.PrepareHook(targetSystem, HookCallContext.EntireTarget, checkOnly);
                if (!esResult.IsOK)
                    return esResult;
                esResult = deleteSet.ExecuteHook();
                if (!esResult.IsOK)
                    return esResult;
            }
            return EsResult.OK;
        }

		#endregion

        #region IDeleteHook implementation

        void IDeleteHook.OnDelete(ICoreObject deletedObject, IDeleteContext deleteContext)
        {
            // Runs after each resource deletion; the cleanup does nothing while any resource
            // object remains in the context.
            TryCleanup(CoreObject.Context);
        }

		#endregion

		#region Helpers

		private IDomainObjectCollection GetOrgUnitCollection(IObjectTypeInfo[] filter, int contentTypeId, DomainCollectionParams collectionParams)
		{
		    var collectionKind = DomainCollectionWizard.GetKind(collectionParams);
		    // Reads ResourceData2.OrganizationUnits filtered by the given core types; a null core
		    // collection gives an empty collection of the requested kind.
		    var coreCollection = DataHelper.GetCoreObjectCollection(CoreObject, ResourceData2.OrganizationUnits, filter, collectionKind);
			if (coreCollection == null)
				return FixedDomainCollection.GetEmptyCollection(collectionKind);

		    // The collection is owned by Declarations, not by this resource.
		    var domainCollection = new CoreDomainCollection(m_Declarations, coreCollection, collectionKind, 0);
		    return DomainCollectionWizard.Initialize (domainCollection, m_Declarations, contentTypeId, collectionParams);
		}

	    private static IObjectTypeInfo GetProgramCoreType(IMetaInfo meta, Int32 bodyTypeId)
        {
            switch (bodyTypeId)
            {
                case 10:
                    return meta.GetObjectType(CoreModel.ProgramCfcData.TypeId);

                case 11:
                    return meta.GetObjectType(CoreModel.ProgramSfcData.TypeId);

                default:
                    throw new ArgumentException(String.Format("Invalid body type ID '{0}'", bodyTypeId));
            }
        }

		#region Cleanup helper

		private static void TryCleanup(ICoreContext context)
        {
            // Once no ResourceData2 object is left in the context, every comment text category and
            // core environment in it is deleted; all query collections are disposed by the using
            // blocks.
            using (var queryResult = QueryCoreObjects(context, ResourceData2.TypeId))
            {
                if (((System.Collections.ICollection)queryResult).Count == 0)
                {
                    using (var commentTextCollection = QueryCoreObjects(context, CommentTextCategory.TypeId))
                    {
                        context.DeleteObjects(commentTextCollection.ToArray());
                    }

                    using (var coreEnvironments = QueryCoreObjects(context, CoreModel.EnvironmentData.TypeId))
                    {
                        context.DeleteObjects(coreEnvironments.ToArray());
                    }
                }
            }
        }

        private static ICoreObjectCollection QueryCoreObjects(ICoreContext context, TypeId typeId)
        {
            // Queries every object of typeId in the whole context, with no filter, sort or root
            // objects; the caller disposes the collection.
            var objectType = context.Meta.GetObjectType(typeId);
            var iterator = new TypeIterator(objectType);
            var myQuery = context.CreateObjectQuery(new ObjectReferenceExpression(iterator), iterator, null, null);
            return context.GetCoreObjectCollection(myQuery, null, CollectionFlag.None);
        }

		#endregion		

		#endregion

        #region AssignmentRestoreInfo class

        /// <summary>
        /// Pairs a buffered assignment with the two copied expressions it must be restored between;
        /// filled inside the copy's write context and used after its commit.
        /// </summary>
        private sealed class AssignmentRestoreInfo
        {
            public Expression CopiedInExpression;
            public Expression CopiedOutExpression;
            public BufferedAssignment BufferedAssignment;
        }

        #endregion

        #region Builder class

        /// <summary>
        /// Creates a resource in m_CoreTarget: PrePersist fails when no target meta was given,
        /// PersistInstance creates and binds the core object, and PostPersist stamps it.
        /// </summary>
        public sealed class Builder : DomainBuilder
        {
            private readonly ICoreObject m_CoreTarget;
            private readonly ITargetMeta m_TargetMeta;

            public Builder(ObjectParams objectParams, DomainObject parent, ICoreObject coreTarget, ITargetMeta targetMeta)
                : base(objectParams, parent, 14501, AttributeMode.Init)
            {
                m_CoreTarget = coreTarget;
                m_TargetMeta = targetMeta;
            }

            public override IEsResult CreateDomainObject(CreateHookContext hookContext)
            {
                return InitDomainObject(new Resource(), hookContext);
            }

            protected override IEsResult PrePersist()
            {
                if (m_TargetMeta == null)
                    return EsResult.InvalidArgument("No target system specified");
                return base.PrePersist();
            }

            protected override void PersistInstance(DomainImplementation implementation, Object instanceId)
            {
                var createParams = DataHelper.GetCreateParams(instanceId);
                // The core resource goes into the target's FunctionChartsResource2 relation, the
                // one FindInTarget follows.
                var coreResource = Tools.CreateCoreObject(m_CoreTarget, ResourceData2.InRelations.FunctionChartsResource2, ResourceData2.TypeId, createParams);
                // The domain object is registered as business logic of the new core object and
                // then initialized from it.
                DomainFactory.SetBusinessLogic(coreResource, this.DomainObject);
                this.DomainObject.ApplyData(implementation, coreResource);
            }

            protected override IEsResult PostPersist()
            {
                var coreResource = this.DomainObject.CoreObject;
                // The target system name is stored and a Create history entry is added.
                Tools.GetAttributeSet<IResourceAttributes>(coreResource).TargetSystem = m_TargetMeta.Name;
                AddHistory(coreResource, "Create");
                // The package container is registered only for non-transient resources, and only
                // when both the service and the container exist.
                if (!coreResource.IsTransient)
                {
                    var packageSupport = Tools.GetService<IPackageContainerSupport>(coreResource);
                    var packageContainer = m_TargetMeta.PackageContainer;
                    if (packageSupport != null && packageContainer != null)
                        packageSupport.Add(packageContainer);
                }
                return base.PostPersist();
            }

            public override ICoreObject GetContextCoreObject()
            {
                return m_CoreTarget;
            }
        }

        #endregion

        #region Meta definition

        [Implements(3)]
        private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The comment is stored as a core text attribute and converted to and from
                // multilingual values.
                return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), "Comment", DataHelper.MultilingualValueToCoreTextAttribute, DataHelper.CoreTextAttributeToMultilingualValue);
            }
        }

        [Implements(5)]
        private sealed class AuthorAttribute : DomainAttribute
        {
            public override IEsResult ValidateValue(AttributeContext context, Object value)
            {
                // Author is validated as a string with a limit of 255.
                return SetStringValue(context, value, 255);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), "Author", null, null);
            }
        }

        [Implements(504)]
        private sealed class IOAssignmentsRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // IO assignments are read from micro data, whereas tasks come from core data.
                return new MicroRelationAccess(MicroModel.ResourceData.Relations.IOAssignments);
            }
        }

        [Implements(1501)]
        private sealed class TasksRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreRelationAccess(ResourceData2.Tasks);
            }
        }

        [Implements(1502)]
        private sealed class DeclarationsRelation : DomainRelation
        {
            public override DomainObject GetLinkedObject(DomainObject obj)
            {
                // Returns the in-memory Declarations object; no data access is created for this
                // relation.
                return ((Resource)obj).Declarations;
            }
        }

        [Implements(1503)]
        private sealed class WatchTablesRelation : DomainRelation
        {
            public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
            {
                // Watch tables are searched among all descendants of the resource's core parent,
                // not of the resource itself; read-only collections use NoTransaction.
                var coreCollection = Tools.GetDescendants(obj.CoreObject.GetParent(), new[] { WatchTableData.TypeId }, null, null, null, (kind == DomainCollectionKind.ReadOnly) ? CollectionFlag.NoTransaction : CollectionFlag.None);
                return new CoreDomainCollection(obj, coreCollection, kind, 0);
            }
        }

        [Implements(1504)]
        private sealed class TrendViewsRelation : DomainRelation
        {
            public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
            {
                // Trend views use the same parent-based descendant search as watch tables.
                var coreCollection = Tools.GetDescendants(obj.CoreObject.GetParent(), new[] { TrendViewData.TypeId }, null, null, null, (kind == DomainCollectionKind.ReadOnly) ? CollectionFlag.NoTransaction : CollectionFlag.None);
                return new CoreDomainCollection(obj, coreCollection, kind, 0);
            }
        }

        #endregion
    }
}
