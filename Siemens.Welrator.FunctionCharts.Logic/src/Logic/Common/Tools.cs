/*
 * Static helpers, many of them extension methods, that connect function-chart logic to the
 * object-frame core model. They read attribute sets, walk parent chains, and create, look up and
 * delete core objects. They also map arbitrary objects to core or domain objects by trying a
 * direct cast, then a business-logic wrapper, then an IServiceProvider lookup. Target resolution
 * builds on that mapping: the input becomes a core object, its target is read directly or asked of
 * a target broker, and it is then checked against an optional target system name. Services come
 * from a working context's DLC manager, and each loader caches the DLC's temporary id in a static
 * field that starts at -1 and is filled on first use. The remaining helpers cover small array,
 * list, dictionary and equality chores, plus XML loading with DTD processing prohibited.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.ObjectModelling;
using Siemens.Automation.Basics.UI;
using Siemens.Automation.AdvancedProtection;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.DomainServices.Interfaces;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.UserProjectManagement.BL;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.Diagnostics.Client;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public static partial class Tools
    {


        #region DLC support

        /// <summary>
        /// Returns the exception rather than throwing it, so callers write throw
        /// Tools.NewCollectionReadOnlyException() and their read-only collections share one
        /// exception type and message.
        /// </summary>
        public static NotSupportedException NewCollectionReadOnlyException()
        {
            return new NotSupportedException("The collection is read-only");
        }

        /// <summary>
        /// Turns a failed command into an OperationAbortedException so an outer command can unwind.
        /// A null processor or a null command also aborts.
        /// </summary>
        public static void AbortIfCommandFailed(ICommandProcessor commandProcessor, ICommand command)
        {
            if (commandProcessor == null)
            {
                throw new Siemens.Welrator.FunctionCharts.Logic.Interfaces.OperationAbortedException();
            }
            if (command == null)
            {
                throw new Siemens.Welrator.FunctionCharts.Logic.Interfaces.OperationAbortedException();
            }
            // Failure means the ReturnCode bits selected by OutOfBand differ from Success. It only
            // aborts while the processor is running a command or multi-command; a failed result
            // outside such execution returns without throwing.
            if ((command.CommandResult.ReturnCode & CommandReturnCodes.OutOfBand) != CommandReturnCodes.Success && (commandProcessor.IsCommandBeingExecuted || commandProcessor.IsMultiCommandBeingExecuted))
            {
                throw new Siemens.Welrator.FunctionCharts.Logic.Interfaces.OperationAbortedException("Nested command failed: " + command.CommandID);
            }
        }

        #endregion

        #region Object Frame delegation

        /// <summary>
        /// Looks the set up through the non-generic GetAttributeSet and casts it. A null object
        /// throws ArgumentNullException instead of a NullReferenceException.
        /// </summary>
        public static ICoreAttributes GetCoreAttributes(this ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            return (ICoreAttributes)coreObject.GetAttributeSet(typeof(ICoreAttributes));
        }

        /// <summary>
        /// throwOnError governs both the null-object case and the lookup itself. With false, a null
        /// object or a missing set yields null, because casting a null reference to T is null.
        /// </summary>
        public static T GetAttributeSet<T>(this ICoreObject coreObject, bool throwOnError) where T : class, IAttributeSet
        {
            if (coreObject == null)
            {
                if (throwOnError)
                {
                    throw new ArgumentNullException("coreObject");
                }
                else
                {
                    return null;
                }
            }
            return (T)coreObject.GetAttributeSet(typeof(T), throwOnError);
        }

        /// <summary>
        /// Strict variant: a null object or a missing set throws.
        /// </summary>
        public static T GetAttributeSet<T>(this ICoreObject coreObject) where T : class, IAttributeSet
        {
            return coreObject.GetAttributeSet<T>(true);
        }

        /// <summary>
        /// Same lookup as GetAttributeSet&lt;T&gt;, but the result is cast to IGenericAttributeSet
        /// rather than to T, for callers that need untyped attribute access.
        /// </summary>
        public static IGenericAttributeSet GetGenericAttributeSet<T>(this ICoreObject coreObject, bool throwOnError) where T : class, IAttributeSet
        {
            if (coreObject == null)
            {
                if (throwOnError)
                {
                    throw new ArgumentNullException("coreObject");
                }
                else
                {
                    return null;
                }
            }
            return (IGenericAttributeSet)coreObject.GetAttributeSet(typeof(T), throwOnError);
        }

        public static IGenericAttributeSet GetGenericAttributeSet<T>(this ICoreObject coreObject) where T : class, IAttributeSet
        {
            return coreObject.GetGenericAttributeSet<T>(true);
        }

        /// <summary>
        /// Null-tolerant type test. It resolves the TypeId through the object's own context meta,
        /// so the type is looked up in the same context as the object.
        /// </summary>
        public static bool IsTypeOf(this ICoreObject coreObject, TypeId coreTypeId)
        {
            return coreObject != null && coreObject.IsTypeOf(coreObject.Context.Meta.GetObjectType(coreTypeId));
        }

        /// <summary>
        /// Walks up GetParent until an object of the given type is found. When includeStartObject
        /// is false, the first pass moves to the parent before any test, and then the flag is set
        /// to true so later passes test. Example: for chain A(type X) -&gt; B -&gt; C(type X),
        /// false returns C and true returns A.
        /// </summary>
        public static ICoreObject FindParent(ICoreObject coreObject, TypeId coreTypeId, bool includeStartObject = false, bool throwOnError = false)
        {
            if (coreObject == null)
            {
                if (throwOnError)
                {
                    throw new ArgumentNullException("coreObject");
                }
                else
                {
                    return null;
                }
            }
            IObjectTypeInfo coreType = coreObject.Context.Meta.GetObjectType(coreTypeId);
            // The loop condition reads the flag as "testing has started": while it is false the
            // body runs unconditionally, so the start object is skipped.
            while (includeStartObject == false || !coreObject.IsTypeOf(coreType))
            {
                coreObject = coreObject.GetParent();
                if (coreObject == null)
                {
                    if (throwOnError)
                    {
                        // The root was reached without a match, so there is no ancestor of that
                        // type.
                        throw new InconsistentDataException(string.Format("No parent object of type '{0}' found", coreType.FullName));
                    }
                    else
                    {
                        return null;
                    }
                }
                // After the first step upward every further object must be tested, including the
                // parent just reached.
                includeStartObject = true;
            }
            return coreObject;
        }

        /// <summary>
        /// Walks upward from coreObject itself, so an object counts as aggregated in itself. The
        /// walk stops at the root or at the first object of stopTypeInfo, and that object is not
        /// compared. A null stopTypeInfo walks to the root.
        /// </summary>
        public static bool IsAggregated(this ICoreObject coreObject, ICoreObject ancestor, IObjectTypeInfo stopTypeInfo)
        {
            for (; coreObject != null && (stopTypeInfo == null || !coreObject.IsTypeOf(stopTypeInfo)); coreObject = coreObject.GetParent())
            {
                if (coreObject.Equals(ancestor))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates a child under parent in one call, with the relation given in the params. A
        /// caller-supplied CreateParams is modified: ChildRelationId is overwritten. Default params
        /// have MakeUnique set to false.
        /// </summary>
        public static ICoreObject CreateCoreObject(this ICoreObject parent, RelationId relationId, TypeId childTypeId, CreateParams createParams)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            if (createParams == null)
            {
                createParams = new CreateParams();
                createParams.MakeUnique = false;
            }
            // The relation goes through the params because CreateInstance receives the parent
            // directly and uses it to attach the child.
            createParams.ChildRelationId = relationId;
            ICoreContext coreContext = parent.Context;
            IObjectTypeInfo childType = coreContext.Meta.GetObjectType(childTypeId);
            return coreContext.CreateInstance(childType, parent, createParams);
        }

        public static ICoreObject CreateCoreObject(this ICoreObject parent, RelationId relationId, TypeId childTypeId)
        {
            return CreateCoreObject(parent, relationId, childTypeId, null);
        }

        /// <summary>
        /// Indexed variant. A negative index falls back to the overload that lets CreateInstance
        /// attach the child. Otherwise the child is created with no parent and then inserted at the
        /// index with InsertLink.
        /// </summary>
        public static ICoreObject CreateCoreObject(ICoreObject parent, RelationId relationId, TypeId childTypeId, int index, CreateParams createParams)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            if (index < 0)
            {
                return CreateCoreObject(parent, relationId, childTypeId, createParams);
            }
            if (createParams == null)
            {
                createParams = new CreateParams();
                createParams.MakeUnique = false;
            }
            // The child is created detached here, so its Transient flag is set from the parent
            // rather than from the link. ChildRelationId is left untouched because InsertLink
            // supplies the relation.
            createParams.Transient = parent.IsTransient;
            ICoreContext coreContext = parent.Context;
            IObjectTypeInfo childType = coreContext.Meta.GetObjectType(childTypeId);
            ICoreObject child = coreContext.CreateInstance(childType, null, createParams);
            parent.InsertLink(relationId, child, index);
            return child;
        }

        /// <summary>
        /// Deletes only live objects. Null objects and objects already deleting or deleted are
        /// skipped, so repeated calls during a cascading delete do not call Delete again.
        /// </summary>
        public static void DeleteCoreObject(ICoreObject coreObject)
        {
            if (coreObject != null && !coreObject.IsDeleting && !coreObject.IsDeleted)
            {
                coreObject.Delete();
            }
        }

        /// <summary>
        /// Builds an object query that iterates descendants of the given types under coreObject.
        /// The query is optionally filtered by attribute == value. When attributeSet is null,
        /// attribute and value are ignored and every descendant of those types is returned.
        /// </summary>
        public static ICoreObjectCollection GetDescendants(ICoreObject coreObject, TypeId[] descendantTypes, System.Type attributeSet, string attribute, object value, CollectionFlag collectionFlag)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            ICoreContext coreContext = coreObject.Context;
            IObjectTypeInfo[] itemTypes = GetObjectTypeInfos(coreContext.Meta, descendantTypes);
            DescendantIterator iterator = new DescendantIterator(itemTypes, coreContext);
            FilterCondition whereCondition = null;
            if (attributeSet != null)
            {
                // The attribute reference is bound to the iterator, so the comparison is evaluated
                // per visited descendant, not on coreObject.
                EqualExpression filter = new EqualExpression(new AttributeReferenceExpression(coreContext, attributeSet, attribute, iterator), new ConstantExpression(value));
                whereCondition = new FilterCondition(coreContext, filter);
            }
            IQueryExpression query = coreContext.CreateObjectQuery(new ObjectReferenceExpression(iterator), iterator, whereCondition, null);
            // The root array makes coreObject the start of the descendant iteration.
            return coreContext.GetCoreObjectCollection(query, new ICoreObject[] { coreObject }, collectionFlag);
        }

        /// <summary>
        /// Counts links with LoadFromDatabaseOnly. A null result from TryGetLinkedObjects counts as
        /// zero, and the collection is disposed after counting.
        /// </summary>
        public static int GetLinkedObjectCount(this ICoreObject coreObject, RelationId relationId)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            using (ICoreObjectCollection links = coreObject.TryGetLinkedObjects(relationId, GetLinkedObjectsFlags.LoadFromDatabaseOnly))
            {
                return links != null ? links.Count : 0;
            }
        }

        /// <summary>
        /// Finds the single object in scope whose named attribute equals value, through the name
        /// service. String values are trimmed first, so "  Motor1 " is looked up as "Motor1". No
        /// match gives null, one match returns it, and more than one throws.
        /// </summary>
        public static ICoreObject LookupObject(ICoreObject scopeObject, TypeId[] typeIds, string attributeSet, string attributeName, object value)
        {
            if (scopeObject == null)
            {
                throw new ArgumentNullException("scopeObject");
            }
            if (value is string)
            {
                value = ((string)value).Trim();
            }
            INameService nameService = LoadNameService(GetWorkingContext(scopeObject));
            ICoreContext coreContext = scopeObject.Context;
            // The attribute set is resolved by its name and the attribute by name within it, both
            // in the scope object's context.
            IAttributeInfo attribute = coreContext.Meta.GetAttributeSet(attributeSet).Attributes[attributeName];
            IObjectTypeInfo[] coreTypes = GetObjectTypeInfos(coreContext.Meta, typeIds);
            ICoreObject[] coreObjects = nameService.Lookup(coreContext, scopeObject, attribute, value, coreTypes);
            switch (coreObjects.Length)
            {
                case 0:
                    return null;
                case 1:
                    return coreObjects[0];
                default:
                    throw new InvalidOperationException("More than one object matches the query");
            }
        }

        /// <summary>
        /// Same cardinality rule as LookupObject: no object gives null, one returns it, and several
        /// objects sharing the GUID throw with the GUID and project path in the message.
        /// </summary>
        public static ICoreObject LookupInstanceByGuid(ICorePersistence persistence, Guid guid)
        {
            if (persistence == null)
            {
                throw new ArgumentNullException("persistence");
            }
            var objects = persistence.ProjectContext.LookupInstanceByGuid(guid);
            switch (objects.Length)
            {
                case 0:
                    return null;
                case 1:
                    return objects[0];
                default:
                    throw new InvalidOperationException(string.Format("Ambiguous CoreObject GUID '{0}' in persistence '{1}'", guid, persistence.ProjectPath));
            }
        }

        /// <summary>
        /// Converts ids to type infos in the same order. A null id array yields null, not an empty
        /// array, so callers such as GetDescendants pass null through unchanged.
        /// </summary>
        public static IObjectTypeInfo[] GetObjectTypeInfos(IMetaInfo meta, TypeId[] typeIds)
        {
            if (meta == null)
            {
                throw new ArgumentNullException("meta");
            }
            IObjectTypeInfo[] types = null;
            if (typeIds != null)
            {
                types = new IObjectTypeInfo[typeIds.Length];
                for (int i = 0; i < typeIds.Length; ++i)
                {
                    types[i] = meta.GetObjectType(typeIds[i]);
                }
            }
            return types;
        }

        /// <summary>
        /// A closed or null persistence gives null instead of a service. Otherwise the service
        /// comes from the persistence's IServiceProvider, and is null if it does not implement that
        /// interface.
        /// </summary>
        public static INotificationService GetNotificationService(ICorePersistence corePersistence)
        {
            if (corePersistence == null || !corePersistence.IsOpen)
            {
                return null;
            }
            return GetService<INotificationService>(corePersistence);
        }

        #endregion

        #region Target support

        /// <summary>
        /// Resolves the target of a core object. A directly attached target is checked against
        /// targetSystemName and may be dropped. Only when no target is attached and the object is a
        /// DeviceData is the target broker asked for its best target. The result is then returned
        /// or, if null with throwOnError, turned into an exception.
        /// </summary>
        public static ICoreObject GetTarget(ICoreObject coreObject, bool throwOnError, string targetSystemName)
        {
            if (coreObject == null)
            {
                if (throwOnError)
                {
                    throw new ArgumentNullException("coreObject");
                }
                else
                {
                    return null;
                }
            }
            ICoreObject target = coreObject.GetTarget();
            if (target != null)
            {
                // ValidateTarget may set target to null; the else-if means a rejected direct
                // target does not fall through to the broker.
                ValidateTarget(ref target, targetSystemName);
            }
            else if (coreObject.IsTypeOf(DeviceData.TypeId))
            {
                Welrator.FunctionCharts.Logic.Private.TargetBroker targetBroker = Welrator.FunctionCharts.Logic.Private.TargetBroker.Load(GetWorkingContext(coreObject));
                target = targetBroker.GetBestTarget(coreObject, targetSystemName);
            }
            if (target == null && throwOnError)
            {
                throw NewNoTargetException(coreObject);
            }
            return target;
        }

        public static ICoreObject GetTarget(ICoreObject coreObject, bool throwOnError)
        {
            return GetTarget(coreObject, throwOnError, null);
        }

        public static ICoreObject GetTarget(ICoreObject coreObject)
        {
            return GetTarget(coreObject, true, null);
        }

        /// <summary>
        /// Resolution order for arbitrary objects: an ICoreTargetProvider answers directly.
        /// Otherwise the object is mapped to a core object, and for an IDomainContext its
        /// ModelRepresentation and then its ModelParent are tried. The core-object overload
        /// finishes the job.
        /// </summary>
        public static ICoreObject GetTarget(object obj, bool throwOnError = true, string targetSystemName = null)
        {
            if (obj == null)
            {
                if (throwOnError)
                {
                    throw new ArgumentNullException("obj");
                }
                else
                {
                    return null;
                }
            }
            ICoreTargetProvider provider = obj as ICoreTargetProvider;
            if (provider != null)
            {
                ICoreObject provided = provider.GetCoreTarget();
                // A provided target is checked against targetSystemName just like a directly
                // attached one.
                ValidateTarget(ref provided, targetSystemName);
                if (provided == null && throwOnError)
                {
                    throw NewNoTargetException(obj);
                }
                return provided;
            }
            ICoreObject coreObject = MapToCoreObject(obj);
            if (coreObject == null)
            {
                IDomainContext context = obj as IDomainContext;
                if (context != null)
                {
                    coreObject = MapToCoreObject(context.ModelRepresentation);
                    if (coreObject == null)
                    {
                        coreObject = MapToCoreObject(context.ModelParent);
                    }
                }
                // With throwOnError false a null core object goes on to the core overload, which
                // returns null for it.
                if (coreObject == null && throwOnError)
                {
                    throw NewNoTargetException(obj);
                }
            }
            // coreObject is typed ICoreObject here, so this calls the core overload, not this one
            // recursively.
            return GetTarget(coreObject, throwOnError, targetSystemName);
        }

        public static ICoreObject GetTarget(this object obj, bool throwOnError)
        {
            return GetTarget(obj, throwOnError, null);
        }

        public static ICoreObject GetTarget(this object obj)
        {
            return GetTarget(obj, true, null);
        }

        /// <summary>
        /// With throwOnError true GetTarget throws rather than returning null. The null check
        /// therefore only matters for the non-throwing path.
        /// </summary>
        public static ICoreObject GetResource(object modelObject, bool throwOnError)
        {
            ICoreObject target = GetTarget(modelObject, throwOnError);
            if (target == null)
            {
                return null;
            }
            return Private.Resource.FindInTarget(target, throwOnError);
        }

        /// <summary>
        /// No-op when no system name is requested. Otherwise the broker decides, and a target it
        /// rejects is cleared through the ref parameter so the caller sees null.
        /// </summary>
        private static void ValidateTarget(ref ICoreObject target, string targetSystemName)
        {
            if (targetSystemName != null && target != null)
            {
                Private.TargetBroker targetBroker = Private.TargetBroker.Load(GetWorkingContext(target));
                if (!targetBroker.IsValidTargetSystem(target, targetSystemName))
                {
                    target = null;
                }
            }
        }

        /// <summary>
        /// The message embeds the object's ToString() text to identify what had no target.
        /// </summary>
        private static FunctionChartException NewNoTargetException(object obj)
        {
            return new FunctionChartException(string.Format("Cannot access target of '{0}'", obj));
        }

        #endregion

        #region Model support

        /// <summary>
        /// Tries three routes in order: the object is already a core object, it is a business-logic
        /// object wrapping one, or it provides one as a service. Null or an object matching none of
        /// these gives null.
        /// </summary>
        public static ICoreObject MapToCoreObject(this object obj)
        {
            ICoreObject coreObject = obj as ICoreObject;
            if (coreObject != null)
            {
                return coreObject;
            }
            IBusinessLogicObject businessLogicObject = obj as IBusinessLogicObject;
            if (businessLogicObject != null)
            {
                return businessLogicObject.CoreObject;
            }
            return GetService<ICoreObject>(obj);
        }

        /// <summary>
        /// The domain factory mapping is tried first; an IServiceProvider on the core object is the
        /// fallback.
        /// </summary>
        public static IDomainObject MapToDomainObject(this ICoreObject coreObject)
        {
            IDomainObject domainObject = Private.DomainFactory.Map<IDomainObject>(coreObject, false);
            if (domainObject != null)
            {
                return domainObject;
            }
            return GetService<IDomainObject>(coreObject);
        }

        /// <summary>
        /// Micro objects are mapped only through the domain factory; there is no service fallback.
        /// </summary>
        public static IDomainObject MapToDomainObject(this IMicroObject microObject)
        {
            return Private.DomainFactory.Map<IDomainObject>(microObject, false);
        }

        /// <summary>
        /// Same factory-then-service order as the core-object overload, for inputs of any type.
        /// </summary>
        public static IDomainObject MapToDomainObject(this object obj)
        {
            return Private.DomainFactory.Map<IDomainObject>(obj, false) ?? GetService<IDomainObject>(obj);
        }

        /// <summary>
        /// Maps to a domain object, follows ResolveLinkTarget for typeId, and accepts the result
        /// only if its DomainType is of typeId. A mapping that is not a Private.DomainObject, or
        /// one of the wrong type, gives null.
        /// </summary>
        public static IDomainObject MapToDomainObject(object obj, int typeId)
        {
            Private.DomainObject domainObject = (Private.DomainFactory.Map<Private.DomainObject>(obj, false) ?? GetService<IDomainObject>(obj) as Private.DomainObject);
            domainObject = (domainObject != null ? domainObject.ResolveLinkTarget(domainObject, typeId) : null);
            if (domainObject == null || !domainObject.DomainType.IsTypeOf(typeId))
            {
                return null;
            }
            return domainObject;
        }

        /// <summary>
        /// Only objects of Private.DomainObject type have a factory to ask. Any other input, or a
        /// null one, gives null through the null-conditional.
        /// </summary>
        public static IDomainObject GetReplacement(IDomainObject domainObject)
        {
            return (domainObject as Private.DomainObject)?.Factory.ReplacementTracker.GetReplacement(domainObject) as IDomainObject;
        }

        /// <summary>
        /// For a domain context, the mapped ModelParent itself is returned, not its representative.
        /// For other objects, or when that mapping fails, the object's own domain mapping is asked
        /// for its representative.
        /// </summary>
        public static IDomainObject GetContextRepresentative(this object obj)
        {
            IDomainContext context = obj as IDomainContext;
            if (context != null)
            {
                IDomainObject model = MapToDomainObject((object)context.ModelParent);
                if (model != null)
                {
                    return model;
                }
            }
            IDomainObject model2 = MapToDomainObject(obj);
            if (model2 != null)
            {
                return model2.GetRepresentative();
            }
            return null;
        }

        #endregion

        #region Service support

        /// <summary>
        /// Loads a DLC by string id and requires it to implement T. A DLC of the wrong type throws
        /// EnvironmentException naming the id and the expected interface.
        /// </summary>
        public static T LoadDlc<T>(this IWorkingContext workingContext, string serviceId) where T : class
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            T t = workingContext.DlcManager.Load(serviceId, true) as T;
            if (t == null)
            {
                throw new EnvironmentException(string.Format("DLC '{0}' does not implement '{1}'", serviceId, typeof(T).FullName));
            }
            return t;
        }

        /// <summary>
        /// Same as LoadDlc but by numeric id, which the cached-id loaders below pass in.
        /// </summary>
        public static T LoadDlcId<T>(IWorkingContext workingContext, int dlcId) where T : class
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            T t = workingContext.DlcManager.Load(dlcId, true) as T;
            if (t == null)
            {
                throw new EnvironmentException(string.Format("DLC id '{0}' does not implement '{1}'", dlcId, typeof(T).FullName));
            }
            return t;
        }

        /// <summary>
        /// Each loader below resolves its DLC's temporary id on first call and stores it in a
        /// static field. Later calls, from any working context, skip the lookup and load by the
        /// cached id.
        /// </summary>
        public static ICorePersistence LoadCorePersistence(IWorkingContext workingContext)
        {
            if (s_IdCorePersistence == -1)
            {
                s_IdCorePersistence = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.ObjectFrame.CorePersistence");
            }
            return LoadDlcId<ICorePersistence>(workingContext, s_IdCorePersistence);
        }

        public static ICoreContext LoadCoreContext(this IWorkingContext workingContext)
        {
            if (s_IdCoreContext == -1)
            {
                s_IdCoreContext = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.ObjectFrame.CoreContext");
            }
            return LoadDlcId<ICoreContext>(workingContext, s_IdCoreContext);
        }

        public static ICommandProcessor LoadCommandProcessor(IWorkingContext workingContext)
        {
            if (s_IdCommandProcessor == -1)
            {
                s_IdCommandProcessor = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.CommonServices.CommandProcessor");
            }
            return LoadDlcId<ICommandProcessor>(workingContext, s_IdCommandProcessor);
        }

        public static INameService LoadNameService(IWorkingContext workingContext)
        {
            if (s_IdNameService == -1)
            {
                s_IdNameService = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.ObjectFrame.NameService");
            }
            return LoadDlcId<INameService>(workingContext, s_IdNameService);
        }

        public static IFolderService LoadFolderService(this IWorkingContext workingContext)
        {
            if (s_IdFolderService == -1)
            {
                s_IdFolderService = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.DomainServices.FolderService");
            }
            return LoadDlcId<IFolderService>(workingContext, s_IdFolderService);
        }

        public static ITagService LoadTagService(IWorkingContext workingContext)
        {
            if (s_IdTagService == -1)
            {
                s_IdTagService = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.DomainServices.TagService");
            }
            return LoadDlcId<ITagService>(workingContext, s_IdTagService);
        }

        public static ISettingsService LoadSettingsService(IWorkingContext workingContext)
        {
            if (s_IdSettingsService == -1)
            {
                s_IdSettingsService = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.CommonServices.SettingsService");
            }
            return LoadDlcId<ISettingsService>(workingContext, s_IdSettingsService);
        }

        public static IFeedbackService LoadFeedbackService(IWorkingContext workingContext)
        {
            if (s_IdFeedbackService == -1)
            {
                s_IdFeedbackService = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.CommonServices.FeedbackService");
            }
            return LoadDlcId<IFeedbackService>(workingContext, s_IdFeedbackService);
        }

        public static ICommonObjectIdService LoadCommonObjectIdService(this IWorkingContext workingContext)
        {
            if (s_IdCommonObjectIdService == -1)
            {
                s_IdCommonObjectIdService = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.CommonServices.CommonObjectIdService");
            }
            return LoadDlcId<ICommonObjectIdService>(workingContext, s_IdCommonObjectIdService);
        }

        /// <summary>
        /// The function-charts frame has its own loader in Private.FunctionChartsFrame, so no id is
        /// cached here.
        /// </summary>
        public static IFunctionChartsFrame LoadFunctionChartsFrame(IWorkingContext workingContext)
        {
            return Private.FunctionChartsFrame.Load(workingContext);
        }

        /// <summary>
        /// Delegates to the broker's own Load, the same one that GetTarget and ValidateTarget use.
        /// </summary>
        public static ITargetBroker LoadTargetBroker(IWorkingContext workingContext)
        {
            return Welrator.FunctionCharts.Logic.Private.TargetBroker.Load(workingContext);
        }

        public static IMicroContext LoadMicroContext(this IWorkingContext workingContext)
        {
            if (s_IdMicroContext == -1)
            {
                s_IdMicroContext = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.MicroFrame.MicroContext");
            }
            return LoadDlcId<IMicroContext>(workingContext, s_IdMicroContext);
        }

        #endregion

        #region Framework support

        /// <summary>
        /// Null-safe service lookup. A service of the wrong type is turned into null by the as-cast
        /// rather than failing.
        /// </summary>
        public static T GetService<T>(IServiceProvider obj) where T : class
        {
            return (obj != null) ? obj.GetService(typeof(T)) as T : null;
        }

        /// <summary>
        /// Objects that are not IServiceProvider yield null, which the mapping helpers rely on as
        /// their last fallback.
        /// </summary>
        public static T GetService<T>(this object obj) where T : class
        {
            return GetService<T>(obj as IServiceProvider);
        }

        /// <summary>
        /// Prefers an IWorkingContextProvider service and falls back to the provider being a DLC
        /// itself. A null provider passes both checks as null and ends in the throw or null branch.
        /// </summary>
        public static IWorkingContext GetWorkingContext(IServiceProvider serviceProvider, bool throwOnError)
        {
            IWorkingContextProvider provider = GetService<IWorkingContextProvider>(serviceProvider);
            if (provider != null)
            {
                return provider.WorkingContext;
            }
            IDlc dlc = serviceProvider as IDlc;
            if (dlc != null)
            {
                return dlc.WorkingContext;
            }
            if (throwOnError)
            {
                throw new FunctionChartException("Could not get working context");
            }
            return null;
        }

        public static IWorkingContext GetWorkingContext(this IServiceProvider serviceProvider)
        {
            return GetWorkingContext(serviceProvider, true);
        }

        /// <summary>
        /// Assumes the core context is a DLC. The cast throws InvalidCastException if it is not.
        /// </summary>
        public static IWorkingContext GetWorkingContext(this ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            return ((IDlc)coreObject.Context).WorkingContext;
        }

        /// <summary>
        /// A container offered as a service wins over the object itself implementing
        /// IPropertyContainer.
        /// </summary>
        public static IPropertyContainer GetPropertyContainer(this object obj)
        {
            IPropertyContainer container = GetService<IPropertyContainer>(obj);
            if (container != null)
            {
                return container;
            }
            return obj as IPropertyContainer;
        }

        /// <summary>
        /// Returns null for a null container or an unknown property name, which cannot be told
        /// apart from a property whose value is null.
        /// </summary>
        public static object GetPropertyValue(IPropertyContainer container, string name)
        {
            if (container != null)
            {
                IPropertyAdapter adapter = container[name];
                if (adapter != null)
                {
                    return adapter.PropertyValue;
                }
            }
            return null;
        }

        #endregion

        #region Misc

        /// <summary>
        /// Value types get their zeroed instance, for example typeof(int) gives a boxed 0. String
        /// gets string.Empty, while other reference types and a null type get null.
        /// </summary>
        public static object GetDefaultValue(Type type)
        {
            if (type == null)
            {
                return null;
            }
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type == typeof(string))
            {
                return string.Empty;
            }
            return null;
        }

        /// <summary>
        /// Null becomes string.Empty so callers always receive a string.
        /// </summary>
        public static string ConvertToString(object input)
        {
            if (input == null)
            {
                return string.Empty;
            }
            return input.ToString();
        }

        /// <summary>
        /// Strings and multi-language strings convert; any other input, such as a boxed int 5,
        /// becomes an empty MultiLanguageString, not "5".
        /// </summary>
        public static MultiLanguageString ConvertToMLS(object input)
        {
            MultiLanguageString mls = input as MultiLanguageString;
            if (mls != null)
            {
                return mls;
            }
            else
            {
                return new MultiLanguageString(input as string ?? string.Empty);
            }
        }

        /// <summary>
        /// Always returns a new array of the given length. For [1,2,3,4] with index 1 and length 2
        /// it returns [2,3]. A null source with length 3 gives three default elements, and
        /// out-of-range bounds throw from Array.Copy.
        /// </summary>
        public static T[] ArraySlice<T>(this T[] array, int index, int length)
        {
            T[] slice = new T[length];
            if ((array != null) && (length > 0))
            {
                Array.Copy(array, index, slice, 0, length);
            }
            return slice;
        }

        /// <summary>
        /// Grows by exactly one element per call, copying the whole array each time. A null array
        /// becomes a one-element array holding item.
        /// </summary>
        public static void AddToArray<T>(ref T[] array, T item)
        {
            int length = (array != null) ? array.Length : 0;
            Array.Resize(ref array, length + 1);
            array[length] = item;
        }

        /// <summary>
        /// Creates the list lazily, so fields can stay null until their first item.
        /// </summary>
        public static void AddToList<T>(ref List<T> list, T item)
        {
            if (list == null)
            {
                list = new List<T>();
            }
            list.Add(item);
        }

        public static bool IsNullOrEmpty<T>(this IList<T> list)
        {
            return list == null || list.Count == 0;
        }

        /// <summary>
        /// Returns default(TValue) for a null dictionary or a missing key, the same as for a key
        /// stored with a default value.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary == null)
            {
                return default(TValue);
            }
            TValue value;
            dictionary.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Same behaviour for the interface type; the separate overload gives Dictionary&lt;,&gt;
        /// callers an exact match.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary == null)
            {
                return default(TValue);
            }
            TValue value;
            dictionary.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Order-sensitive, element-wise comparison. Two null lists are equal, null never equals
        /// non-null, and elements go through Tools.Equals so null elements compare without
        /// throwing.
        /// </summary>
        public static bool ListsEqual<T>(IList<T> list1, IList<T> list2) where T : IEquatable<T>
        {
            if (list1 == null)
            {
                return list2 == null;
            }
            if (list2 == null || list1.Count != list2.Count)
            {
                return false;
            }
            for (int i = 0; i < list1.Count; i++)
            {
                if (!Tools.Equals(list1[i], list2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Order-independent: with equal counts and unique keys, finding every dict1 key in dict2
        /// with an equal value means both hold the same pairs.
        /// </summary>
        public static bool DictionariesEqual<K, V>(IDictionary<K, V> dict1, IDictionary<K, V> dict2) where V : IEquatable<V>
        {
            if (dict1 == null)
            {
                return dict2 == null;
            }
            if (dict2 == null || dict1.Count != dict2.Count)
            {
                return false;
            }
            foreach (var entry in dict1)
            {
                V value2;
                if (!dict2.TryGetValue(entry.Key, out value2) || !Tools.Equals(entry.Value, value2))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Null-safe IEquatable comparison. For value types value1 == null is always false, so the
        /// call goes straight to Equals.
        /// </summary>
        public static bool Equals<T>(T value1, T value2) where T : IEquatable<T>
        {
            if (value1 == null)
            {
                return value2 == null;
            }
            return value1.Equals(value2);
        }

        /// <summary>
        /// DtdProcessing.Prohibit makes loading throw XmlException if the input declares a DTD. The
        /// null resolver keeps external resources from being fetched. Disposing the reader leaves
        /// the stream open, because XmlReaderSettings.CloseInput defaults to false.
        /// </summary>
        public static XmlDocument OpenSafeXmlDocument(Stream stream)
        {
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            }))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                return doc;
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Cached DLC temporary ids, -1 until the matching loader's first lookup. Being static,
        /// each value is shared by every working context in the process.
        /// </summary>
        static int s_IdCorePersistence = -1;
        static int s_IdCoreContext = -1;
        static int s_IdCommandProcessor = -1;
        static int s_IdNameService = -1;
        static int s_IdFolderService = -1;
        static int s_IdTagService = -1;
        static int s_IdSettingsService = -1;
        static int s_IdFeedbackService = -1;
        static int s_IdCommonObjectIdService = -1;
        static int s_IdMicroContext = -1;

        #endregion
    }
}
