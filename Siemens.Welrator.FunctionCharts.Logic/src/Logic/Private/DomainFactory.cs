/*
 * Maps core and micro persistence objects to domain business-logic objects, and is loaded once per
 * working context. PostAttach loads the related services and then builds four lookup tables from
 * the static DomainImplementationTable entries. CreateBusinessLogicObject builds domain objects
 * for core objects through the core type table. The static Map overloads dispatch any object to a
 * core or micro path: core objects are read from their business-logic connector, while micro
 * objects are created on demand and cached by MicroObjectId. The same instance also resolves
 * common object ids and clipboard descriptions, and handles deletion of organizational units.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private {
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices.ClipboardService;
    using Siemens.Automation.CommonServices.CommonObjectIdService;
    using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
    using Siemens.Automation.MicroFrame;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using Siemens.Automation.ObjectFrame.Conversion;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Welrator.FunctionCharts.CoreModel;
    using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
    using Siemens.Welrator.FunctionCharts.Logic.Common;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
    using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;
    using Siemens.Welrator.FunctionCharts.Logic.Transactions;
    using Siemens.Welrator.FunctionCharts.SystemServices;

    internal sealed class DomainFactory : AbstractDlcBase, System.IDisposable, IBusinessLogicObjectFactory, ITextBrowsableFactory, IDeletingHook, ICoreHook,
        IStrongCommonObjectIdResolver, IObjectResolver, IDataObjectAccessFrame {
        #region state
        /// <summary>
        /// Created in the constructor, so the cache exists before PostAttach runs;
        /// Map(IMicroObject) fills it keyed by MicroObjectId.
        /// </summary>
        private readonly DomainCache m_Cache;
        /// <summary>
        /// These service fields stay null until PostAttach runs, and the public properties below
        /// return them without any check.
        /// </summary>
        private TargetBroker m_TargetBroker;
        private FunctionChartsFrame m_Frame;
        private OperationMonitor m_Monitor;
        private IReplacementTracker m_ReplacementTracker;
        private ITransactionBuffer m_TransactionBuffer;
        private DisplayDataBuffer m_DisplayDataBuffer;
        private ICommonObjectIdCustomizer m_CoidCustomizer;
        /// <summary>
        /// Keyed by implementing CLR type and holding the core or micro implementation;
        /// m_BuilderTable maps the same types to a BuilderImplementation that wraps it.
        /// </summary>
        private Dictionary<System.Type, DomainImplementation> m_ImplementationTable;
        private Dictionary<System.Type, DomainImplementation> m_BuilderTable;
        /// <summary>
        /// Holds only entries with a valid type id, so GetImplementation(TypeId) and
        /// GetImplementation(MicroTypeId) return null for unregistered or invalid ids.
        /// </summary>
        private Dictionary<TypeId, DomainImplementation> m_CoreTypeTable;
        private Dictionary<MicroTypeId, DomainImplementation> m_MicroTypeTable;
        /// <summary>
        /// Loaded only when a project conversion is active at attach time; otherwise it stays null
        /// and CreateBusinessLogicObject skips its conversion check.
        /// </summary>
        private IConvertStates m_ConvertStates;

        /// <summary>
        /// Private, so other code obtains the instance through Load rather than constructing it.
        /// </summary>
        private DomainFactory() { m_Cache = new DomainCache(); }
        #endregion

        #region AbstractDlcBase
        /// <summary>
        ///     Dispose must dispose all child DLCs if not done by ObjectFrame (DlcManager.RegisterAttachable(child) ).
        ///     ObjectFrame does not dispose DLCs registered via WorkingContext.PersistentWorkspaceContext.
        /// </summary>
        public void Dispose() => m_Cache.Dispose();

        /// <summary>
        /// BuildTables runs last, after the services are loaded and before any lookup, because the
        /// lookup tables are null until it runs.
        /// </summary>
        public override void PostAttach() {
            var corePersistence = Tools.LoadCorePersistence(WorkingContext);
            if (corePersistence.IsProjectConversionActive) {
                m_ConvertStates = Tools.LoadDlc<IConvertStates>(WorkingContext, "Siemens.Automation.ObjectFrame.ConvertStates");
            }
            
            // load child dlcs
            m_TargetBroker = TargetBroker.Load(WorkingContext);
            m_Frame = FunctionChartsFrame.Load(WorkingContext);
            m_Monitor = OperationMonitor.Load(WorkingContext);
            m_ReplacementTracker = WorkingContext.DlcResolver.Get<IReplacementTracker>();
            m_TransactionBuffer = WorkingContext.DlcResolver.Get<ITransactionBuffer>();
            m_DisplayDataBuffer = new DisplayDataBuffer();
            // TryGet leaves m_CoidCustomizer null when no customizer is registered, and
            // CoidCustomizer then returns null as well.
            WorkingContext.DlcResolver.TryGet<ICommonObjectIdCustomizer>(out m_CoidCustomizer);

            // now build the tables
            BuildTables();
        }

        /// <summary>
        /// Detach only disposes the cache; the loaded services and lookup tables are left in place.
        /// </summary>
        public override void Detach() => Dispose();
        #endregion

        #region IBusinessLogicObjectFactory
        /// <summary>
        /// Looks up the implementation by core TypeId, creates an empty domain object and fills it
        /// from the core object. An unregistered type or invalid data yields null rather than an
        /// exception.
        /// </summary>
        IBusinessLogicObject IBusinessLogicObjectFactory.CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie) {
            /* No task creation (causes recursion and deadlocks) to apply the data object model conversions. Throw an exception if Data Objects are not converted yet. Convert Steps
             * have to be adpated in CoreModel (SwType and File Information Step) */
            if (m_ConvertStates != null && !m_ConvertStates.IsFinished("FunctionCharts.InternalModel")) {
                throw new System.InvalidOperationException("Object has not been converted. Wait until the convert step 'FunctionCharts.DomainObjects' is finished.");
            }
            DomainImplementation implementation = GetImplementation(coreObject.GetObjectType().Id);
            if (implementation == null) {
                return null;
            }
            var domainObject = implementation.CreateDomainObject();
            domainObject.ApplyData(implementation, coreObject);
            // Validity is checked after ApplyData, so a core object whose data cannot be applied
            // produces no business-logic object at all.
            if (!domainObject.HasValidData()) {
                return null;
            }
            return domainObject;
        }
        #endregion

        #region ITextBrowsableFactory
        /// <summary>
        /// Each call returns a new CommentBrowsable over the given attribute; nothing is cached
        /// here.
        /// </summary>
        IBrowsable ITextBrowsableFactory.CreateTextBrowsable(ICoreObject referenceObject, AttributeSetId attributeSetId, string attributeName, string[] hierarchyLayers) => new CommentBrowsable(referenceObject, attributeSetId, attributeName, hierarchyLayers);
        #endregion

        #region IDeletingHook
        /// <summary>
        /// The core object is converted to its micro view before the watch values are removed,
        /// because TrendWatchHelper works on micro objects.
        /// </summary>
        void IDeletingHook.OnDeleting(ICoreObject objectToDelete, IDeleteContext deleteContext) {
            // currently we use this only for organizational units (which may delete graph elements)
            if (!Tools.IsTypeOf(objectToDelete, OrgUnitBaseData.TypeId)) {
                return;
            }

            // remove watch values if the OUs are deleted
            TrendWatchHelper.DeleteWatchValuesOfOrgUnit(DataHelper.ToMicroObject(objectToDelete));
        }
        #endregion

        #region IStrongCommonObjectIdResolver
        /// <summary>
        /// The parent is mapped without throwing. If it maps to no DomainObject, null is returned
        /// and the subtype byte is never read. Otherwise the byte selects the subtype, and the rest
        /// of the reader is left for the domain object to interpret.
        /// </summary>
        object IStrongCommonObjectIdResolver.Resolve(ICommonObjectIdReader reader, object parent) {
            // root object is strongly resolved
            DomainObject domainObject = Map<DomainObject>(parent, false);
            if (domainObject == null) {
                return null;
            }
            byte subtypeId = reader.ReadByte();
            return domainObject.ResolveCommonObjectId(reader, subtypeId);
        }
        #endregion

        /// <summary>
        /// Only sources that are DomainClipboardFormattable resolve, to their wrapped object; any
        /// other formattable yields null.
        /// </summary>
        object IObjectResolver.ResolveObject(IWorkingContext workingContext, IClipboardFormattable sourceObject,
            IClipboardTypeDescriptor clipboardType) {
            var domainClipboardFormattable = sourceObject as DomainClipboardFormattable;
            return domainClipboardFormattable == null ? null : domainClipboardFormattable.Object;
        }

        /// <summary>
        /// Reads the element text as a common object id string. A string that fails to parse, or an
        /// id the service cannot resolve, yields null.
        /// </summary>
        object IObjectResolver.ResolveObject(IWorkingContext workingContext, XmlReader objectDescription,
            IClipboardTypeDescriptor clipboardType) {
            string strCoId = objectDescription.ReadElementContentAsString();
            CommonObjectId coId = default(CommonObjectId);
            if (CommonObjectId.TryParse(strCoId, ref coId)) {
                ICommonObjectIdService coIdService = Tools.LoadCommonObjectIdService(WorkingContext);
                object resolved;
                if (coIdService.TryResolveCommonObjectId(coId, out resolved)) {
                    return resolved;
                }
            }
            return null;
        }

        #region IDataObjectAccessFrame
        /// <summary>
        /// Reverse lookup by linear scan. It yields every core TypeId whose implementation carries
        /// the given domain type id, so several core types may share one domain type. The sequence
        /// is lazy and evaluated only when enumerated.
        /// </summary>
        IEnumerable<TypeId> IDataObjectAccessFrame.GetCoreObjectTypeIds(int domainTypeId) => m_CoreTypeTable.Where(entry => entry.Value.DomainType.Id == domainTypeId).Select(entry => entry.Key);

        /// <summary>
        /// Same reverse scan over the micro type table, yielding the MicroTypeIds registered for
        /// the domain type id.
        /// </summary>
        IEnumerable<MicroTypeId> IDataObjectAccessFrame.GetMicroObjectTypeIds(int domainTypeId) => m_MicroTypeTable.Where(entry => entry.Value.DomainType.Id == domainTypeId).Select(entry => entry.Key);
        #endregion
        #region private stuff

        /// <summary>
        /// Fills all four tables in one pass over the entries. Each entry gets one object
        /// implementation (micro or core, chosen by IsMicro) and one builder implementation
        /// wrapping it. Duplicate keys overwrite earlier entries, because the indexer is used
        /// instead of Add.
        /// </summary>
        private void BuildTables() {
            var metaService = DomainMetaService.Load(WorkingContext);

            var entries = DomainImplementationTable.GetEntries();

            m_ImplementationTable = new Dictionary<System.Type, DomainImplementation>(entries.Length);
            m_BuilderTable = new Dictionary<System.Type, DomainImplementation>(entries.Length);
            m_CoreTypeTable = new Dictionary<TypeId, DomainImplementation>(entries.Length);
            m_MicroTypeTable = new Dictionary<MicroTypeId, DomainImplementation>(entries.Length);

            foreach (var entry in entries) {
                // create implementation
                var domainTypeInfo = metaService.GetObjectType(entry.DomainTypeId);

                DomainImplementation objectImplementation;
                if (entry.IsMicro) {
                    objectImplementation = new MicroImplementation(this, entry.ImplementingType, domainTypeInfo, entry.MicroTypeId, entry.SupportsModificationTracking);
                    // An entry with an invalid type id is still reachable by implementing type,
                    // just not by micro or core type id.
                    if (entry.MicroTypeId != MicroTypeId.InvalidId) {
                        m_MicroTypeTable[entry.MicroTypeId] = objectImplementation;
                    }
                } else {
                    objectImplementation = new CoreImplementation(this, entry.ImplementingType, domainTypeInfo, entry.CoreTypeId, entry.SupportsModificationTracking);
                    if (entry.CoreTypeId != TypeId.InvalidId) {
                        m_CoreTypeTable[entry.CoreTypeId] = objectImplementation;
                    }
                }
                m_ImplementationTable[entry.ImplementingType] = objectImplementation;

                // For an entry with implementing type X, GetImplementation(X) returns the object
                // implementation, while GetBuilderImplementation(X) returns this wrapper around
                // it.
                DomainImplementation builderImplementation = new BuilderImplementation(this, entry.ImplementingType, domainTypeInfo, objectImplementation);
                m_BuilderTable[entry.ImplementingType] = builderImplementation;
            }
        }

        /// <summary>
        /// First reads the business logic stored on the core object's connector under the key that
        /// SetBusinessLogic writes. If nothing is stored and the object is the environment root, a
        /// new Environment is created on every call and is not stored. Any other case returns null.
        /// </summary>
        private static object Map(ICoreObject coreObject) {
            object businessLogic = null;
            var connector = coreObject as IBusinessLogicConnector;
            if (connector != null) {
                businessLogic = connector.GetBusinessLogic("Siemens.Welrator.FunctionCharts.Logic.DomainFactory");
            }
            if ((businessLogic == null) && Environment.IsRoot(coreObject)) {
                IWorkingContext workingContext = Tools.GetWorkingContext(coreObject);
                DomainFactory factory = Load(workingContext);
                businessLogic = new Environment(factory, coreObject.Context);
            }
            return businessLogic;
        }

        /// <summary>
        /// Checks the cache first, then creates the object from the micro type table, validates it
        /// and caches it. Unregistered or invalid objects return null and are not cached, so they
        /// are rebuilt and checked again on each call.
        /// </summary>
        private static object Map(IMicroObject microObject) {
            if (microObject == null) {
                return null;
            }
            // The factory is loaded from the micro object's own working context, so each context
            // uses its own cache and tables.
            IWorkingContext workingContext = Tools.GetWorkingContext((System.IServiceProvider)microObject);
            DomainFactory factory = Load(workingContext);
            MicroObjectId microObjectId = microObject.Id;
            DomainObject domainObject = factory.Cache.Lookup(microObjectId);
            if (domainObject != null) {
                return domainObject;
            }
            DomainImplementation implementation = factory.GetImplementation(microObject.GetObjectType().Id);
            if (implementation == null) {
                return null;
            }
            domainObject = implementation.CreateDomainObject();
            domainObject.ApplyData(implementation, microObject);
            if (!domainObject.HasValidData()) {
                return null;
            }
            factory.Cache.Add(microObjectId, domainObject);
            return domainObject;
        }
        #endregion

        #region static stuff
        /// <summary>
        ///     Gets the 'DomainFactory' DLC from the given <paramref name="workingContext" />.
        /// </summary>
        public static DomainFactory Load(IWorkingContext workingContext) {
            // The temporary DLC id is looked up once and kept in a static field that is shared by
            // all working contexts; -1 means it has not been looked up yet.
            if (s_DlcId == -1) {
                s_DlcId = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Welrator.FunctionCharts.Logic.DomainFactory");
            }
            return Tools.LoadDlcId<DomainFactory>(workingContext, s_DlcId);
        }

        private static int s_DlcId = -1;

        /// <summary>
        ///     Maps the given core object to the corresponding business logic object and returns it.
        /// </summary>
        /// <typeparam name="T">
        ///     Type containing the mapped business logic object.<see cref="Environment" /> must be used, if
        ///     <paramref name="coreObject" />is the environment root object.
        /// </typeparam>
        /// <param name="coreObject">The core object which the business logic object has to be returned.</param>
        /// <param name="throwOnError">true to throw an exception if the core object could not be mapped, false otherwise.</param>
        public static T Map<T>(ICoreObject coreObject, bool throwOnError = true) where T : class {
            // Tries the connector and environment-root mapping first. If that fails and the core
            // type hosts micro objects, the matching micro object is mapped through the cached
            // micro path instead.
            object obj = Map(coreObject);
            if ((obj == null) && (coreObject != null)) {
                // check for micro object (e.g. OptionBag)
                IMicroContext microContext = Tools.LoadMicroContext(coreObject.Persistence.WorkingContext);
                if (microContext.Meta.GetHostType(coreObject.GetObjectType().Id) != null) {
                    IMicroObject microObject = microContext.GetMicroObject(coreObject);
                    obj = Map(microObject);
                }
            }
            var domainObject = obj as T;
            // The result is checked against T, so a mapping to the wrong type counts as a failure.
            // With throwOnError false, both cases return null.
            if ((domainObject == null) && throwOnError) {
                throw new FunctionChartException($"Could not map object '{coreObject}' to BL object of type '{typeof(T).FullName}'");
            }
            return domainObject;
        }

        /// <summary>
        ///     Maps the given micro object to the corresponding business logic object and returns it.
        /// </summary>
        /// <typeparam name="T">Type containing the mapped business logic object.</typeparam>
        /// <param name="microObject">The micro object which the business logic object has to be returned.</param>
        /// <param name="throwOnError">true to throw an exception if the core object could not be mapped, false otherwise.</param>
        public static T Map<T>(IMicroObject microObject, bool throwOnError = true) where T : class {
            // If the micro object cannot be mapped but is a host, its host core object is tried
            // through the private core mapping only. That path has no micro fallback, so the two
            // paths cannot call each other in a loop.
            object obj = Map(microObject);
            if ((obj == null) && (microObject != null)) {
                if (microObject.IsHost) {
                    obj = Map(microObject.Host);
                }
            }
            var domainObject = obj as T;
            if ((domainObject == null) && throwOnError) {
                throw new FunctionChartException($"Could not map object '{microObject}' to BL object of type '{typeof(T).FullName}'");
            }
            return domainObject;
        }

        /// <summary>
        /// An object that is already a T is returned unchanged, and core and micro objects go to
        /// their own overloads. Otherwise an IDomainContext, found directly or as a service, is
        /// replaced by its ModelRepresentation and mapped again. A null obj throws
        /// ArgumentNullException unless throwOnError is false.
        /// </summary>
        public static T Map<T>(object obj, bool throwOnError = true) where T : class {
            if (obj == null) {
                if (throwOnError) {
                    throw new System.ArgumentNullException("obj");
                }
                return default(T);
            }
            if (obj is T) {
                return (T)obj;
            }
            if (obj is ICoreObject) {
                return Map<T>((ICoreObject)obj, throwOnError);
            }
            if (obj is IMicroObject) {
                return Map<T>((IMicroObject)obj, throwOnError);
            }
            // try remapping IModelRepresentation
            var dc = obj as IDomainContext ?? Tools.GetService<IDomainContext>(obj);
            if (dc != null) {
                var d = dc.ModelRepresentation;
                // Stops the recursion when the model representation is the object itself; without
                // this check such an object would recurse forever.
                if (d != obj) {
                    return Map<T>(d, throwOnError);
                }
            }
            if (throwOnError) {
                throw new FunctionChartException($"Could not map object '{obj}' to BL object of type '{typeof(T).FullName}'");
            }
            return default(T);
        }

        /// <summary>
        /// Reapplies data to the dependent object using the implementation for the dependent's own
        /// runtime type, taken from the master's factory. A null dependent does nothing, and data
        /// is passed through as is, even when null.
        /// </summary>
        public static void SyncDependentObject(DomainObject master, DomainObject dependentObject, object data = null) {
            if (dependentObject != null) {
                void CopyData(DomainObject dom) {
                    System.Type implementingType = dom.GetType();
                    // If the master uses a builder implementation, the dependent gets the builder
                    // implementation for its type as well. Either lookup throws when the type is
                    // not registered.
                    DomainImplementation implementation = (master.Implementation is BuilderImplementation)
                        ? master.Factory.GetBuilderImplementation(implementingType)
                        : master.Factory.GetImplementation(implementingType);
                    dom.ApplyData(implementation, data);
                }

                CopyData(dependentObject);
            }
        }

        /// <summary>
        /// Stores blObject under the key that Map(ICoreObject) reads, so later Map calls return it.
        /// The cast throws InvalidCastException when the core object is not an
        /// IBusinessLogicConnector.
        /// </summary>
        public static void SetBusinessLogic(ICoreObject coreObject, DomainObject blObject) {
            var coreConnector = (IBusinessLogicConnector)coreObject;
            coreConnector.SetBusinessLogic("Siemens.Welrator.FunctionCharts.Logic.DomainFactory", blObject);
        }
        #endregion

        public TargetBroker TargetBroker => m_TargetBroker;

        public FunctionChartsFrame Frame => m_Frame;

        public OperationMonitor Monitor => m_Monitor;

        public DomainCache Cache => m_Cache;

        public IReplacementTracker ReplacementTracker => m_ReplacementTracker;

        public ITransactionBuffer TransactionBuffer => m_TransactionBuffer;

        public DisplayDataBuffer DisplayDataBuffer => m_DisplayDataBuffer;

        /// <summary>
        /// Also null when no customizer was registered when the factory was attached.
        /// </summary>
        public ICommonObjectIdCustomizer CoidCustomizer =>
            // The customizer has special code for projects. Don't use it in the navigator mode.
            !Configuration.NavigatorMode ? m_CoidCustomizer : null;

        /// <summary>
        /// Throws for an unregistered type, whereas the TypeId and MicroTypeId overloads return
        /// null, which CreateBusinessLogicObject and Map rely on to skip unknown types.
        /// </summary>
        public DomainImplementation GetImplementation(System.Type implementingType) {
            var impl = Tools.GetValue(m_ImplementationTable, implementingType);
            if (impl == null) {
                throw new FunctionChartException($"{implementingType.FullName} is not registered as implementation type");
            }
            return impl;
        }

        /// <summary>
        /// Same contract as GetImplementation(Type), but it returns the builder wrapper registered
        /// for the type.
        /// </summary>
        public DomainImplementation GetBuilderImplementation(System.Type implementingType) {
            var impl = Tools.GetValue(m_BuilderTable, implementingType);
            if (impl == null) {
                throw new FunctionChartException($"{implementingType.FullName} is not registered as implementation type");
            }
            return impl;
        }

        public DomainImplementation GetImplementation(TypeId coreTypeId) => Tools.GetValue(m_CoreTypeTable, coreTypeId);

        public DomainImplementation GetImplementation(MicroTypeId microTypeId) => Tools.GetValue(m_MicroTypeTable, microTypeId);
    }
}
