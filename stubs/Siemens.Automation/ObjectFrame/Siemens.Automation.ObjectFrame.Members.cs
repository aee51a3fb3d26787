// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): members of the core object model as the parts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>
    /// Declares the object-model enums, interfaces and two small parameter classes with signatures
    /// only, so none of them holds state or logic. The exception is ObjectId, which wraps a long
    /// and compares, orders and hashes by that value. ObjectId.Null is the id 0. The string
    /// TryParse reads an invariant-culture integer, and on failure it sets Null and returns false.
    /// The byte TryParse accepts exactly eight bytes, read with BitConverter in the machine's byte
    /// order, so it round-trips ToByteArray on the same machine. On any other length it returns
    /// false and leaves the ref argument unchanged.
    /// </summary>
    public enum GenericInterfaceMode { AttributeSet, Aware, BestSupported, Instance, Original, Write }
    public enum GenericAccessMode { Direct, Read, ReadOnly, ReadWrite }
    public enum Scope { SamePersistence, CrossPersistence, Persistence }
    public enum LoadSettingCheckState { Unchecked, Checked, Indeterminate }

    public partial struct ObjectId : IEquatable<ObjectId>, IComparable<ObjectId>
    {
        public static readonly ObjectId Null = new ObjectId(0);
        public ObjectId(long value) { Value = value; }
        public long Value { get; }
        public bool Equals(ObjectId other) => Value == other.Value;
        public override bool Equals(object obj) => obj is ObjectId other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
        public int CompareTo(ObjectId other) => Value.CompareTo(other.Value);
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
        public byte[] ToByteArray() => BitConverter.GetBytes(Value);
        public static bool operator ==(ObjectId left, ObjectId right) => left.Equals(right);
        public static bool operator !=(ObjectId left, ObjectId right) => !left.Equals(right);

        public static bool TryParse(string text, out ObjectId id)
        {
            bool ok = long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value);
            id = ok ? new ObjectId(value) : Null;
            return ok;
        }

        public static bool TryParse(byte[] bytes, ref ObjectId id)
        {
            if (bytes == null || bytes.Length != sizeof(long)) return false;
            id = new ObjectId(BitConverter.ToInt64(bytes, 0));
            return true;
        }
    }

    public partial interface IAttributeSet
    {
        ICoreObject CoreObject { get; }
    }

    public partial interface ICoreAttributes : IAttributeSet
    {
        string Name { get; set; }
        string Subtype { get; set; }
        string Author { get; set; }
        string Version { get; set; }
        CoreTextAttribute Comment { get; set; }
        ProtectionMode Protection { get; set; }
        string Password { get; set; }
        DateTime CreationTime { get; set; }
        bool IsConstant { get; }
        bool IsUndeletable { get; }
        ICoreObject Parent { get; }
    }

    public partial interface IGenericAttributeSet
    {
        int AttributeCount { get; }
        ICollection Names { get; }
        object GetAttribute(string name);
        object GetAttribute(int index);
        void SetAttribute(string name, object value);
        void SetAttribute(int index, object value);
        void ResetToDefaultValues();
        IGenericAttributeSetEnumerator GetEnumerator();
    }

    public partial interface IGenericAttributeSetEnumerator
    {
        string Name { get; }
        object Value { get; }
        bool MoveNext();
    }

    public partial interface IAttributeInfo
    {
        IAttributeSetInfo AttributeSet { get; }
        int Index { get; }
        string Name { get; }
    }

    public partial interface ICoreObject : global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicConnector
    {
        ObjectId Id { get; }
        Guid Guid { get; }
        ICoreContext Context { get; }
        ICorePersistence Persistence { get; }
        global::Siemens.Automation.Basics.IWorkingContext WorkingContext { get; }
        bool IsDeleted { get; }
        bool IsDeleting { get; }
        bool IsReadOnly { get; }
        bool IsTRef { get; }
        bool IsTransient { get; }
        bool IsValid { get; }
        event EventHandler<ObjectChangedEventArgs> ObjectChangedEvent;
        event EventHandler<global::Siemens.Automation.ObjectFrame.Events.CoreObjectEventArgs> ObjectDeletedEvent;
        IObjectTypeInfo GetObjectType();
        bool IsTypeOf(TypeId typeId);
        bool IsTypeOf(IObjectTypeInfo typeInfo);
        bool IsTypeOf(string fullName);
        bool IsTypeOf(Type type);
        ICoreObject GetParent();
        ICoreObject GetTarget();
        ICoreObject GetRoot(string typeName);
        IAttributeSet GetAttributeSet(Type attributeSetType);
        IAttributeSet GetAttributeSet(Type attributeSetType, bool throwOnError);
        IAttributeSet GetAttributeSet(IAttributeSetInfo attributeSetInfo, GenericInterfaceMode interfaceMode);
        IAttributeSet GetAttributeSet(IAttributeSetInfo attributeSetInfo, GenericInterfaceMode interfaceMode, GenericAccessMode accessMode);
        void SetAttributes(params AttributeValueInfo[] values);
        ICoreObject GetLinkedObject(RelationId relation);
        ICoreObject GetLinkedObject(RelationId relation, GetLinkedObjectsFlags flags);
        ICoreObject GetLinkedObject(string relation);
        ICoreObject GetLinkedObject(string relation, GetLinkedObjectsFlags flags);
        ICoreObjectCollection GetLinkedObjects(RelationId relation);
        ICoreObjectCollection GetLinkedObjects(RelationId relation, GetLinkedObjectsFlags flags);
        ICoreObjectCollection GetLinkedObjects(string relation);
        ICoreObjectCollection GetLinkedObjects(string relation, GetLinkedObjectsFlags flags);
        ICoreObjectCollection GetLinkedObjects(RelationId relation, IObjectTypeInfo type);
        ICoreObjectCollection GetLinkedObjects(RelationId relation, IObjectTypeInfo type, GetLinkedObjectsFlags flags);
        ICoreObjectCollection GetLinkedObjects(RelationId relation, IObjectTypeInfo[] types, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(RelationId relation, IObjectTypeInfo[] types, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(string relation);
        ICoreObjectCollection TryGetLinkedObjects(RelationId relation, GetLinkedObjectsFlags flags);
        ICoreObjectCollection TryGetLinkedObjects(string relation, GetLinkedObjectsFlags flags);
        int AddLink(RelationId relation, ICoreObject target);
        int AddLink(string relation, ICoreObject target);
        void AddLinks(RelationId relation, ICoreObject[] targets);
        int InsertLink(RelationId relation, ICoreObject target, int index);
        int InsertLink(string relation, ICoreObject target, int index);
        void RemoveLink(RelationId relation, ICoreObject target);
        void RemoveLink(string relation, ICoreObject target);
        void RemoveLinks(RelationId relation);
        void RemoveLinks(string relation);
        void RemoveLinks(RelationId relation, ICoreObject[] targets);
        void Delete();
        object GetService(Type serviceType);
        T GetService<T>() where T : class;
        T AccessService<T>() where T : class;
        object GetCoreService(Type serviceType);
        T GetLogicObject<T>() where T : class;
    }

    public partial interface ICoreObjectCollection : global::Siemens.Automation.ObjectFrame.Events.ICoreObjectCollectionEvents
    {
        int Count { get; }
        bool IsReadOnly { get; }
        ICoreObject this[int index] { get; set; }
        ICoreObject GetAt(int index);
        ObjectId GetIdAt(int index);
        int IndexOf(ICoreObject item);
        bool Contains(ICoreObject item);
        void Add(ICoreObject item);
        void Insert(int index, ICoreObject item);
        void Remove(ICoreObject item);
        void RemoveAt(int index);
        void RemoveRange(ICoreObject[] items);
        void Clear();
    }

    public partial interface ICoreObjectCollectionContainer : ICoreObjectCollection
    {
        ICollection<ICoreObjectCollection> ContainedCollections { get; }
        void Add(ICoreObjectCollection collection);
        void Insert(int index, ICoreObjectCollection collection);
        void Remove(ICoreObjectCollection collection);
    }

    public partial interface ICoreContext
    {
        IMetaInfo Meta { get; }
        ICorePersistence Persistence { get; }
        EnvironmentType EnvironmentType { get; }
        ICoreObject EnvironmentRootObject { get; }
        System.Security.Principal.IIdentity Owner { get; }
        CultureInfo DefaultLanguage { get; }
        bool IsOpen { get; }
        bool IsReadOnly { get; }
        IEnumerable<ICoreObject> RootObjects { get; }
        ICoreObject CreateInstance(IObjectTypeInfo type, ICoreObject parent, ICreateParams createParams);
        ICoreObject CreateInstance(IObjectTypeInfo type, ICoreObject parent);
        void DeleteObjects(ICoreObject[] objects);
        ICoreObject LookupInstance(ObjectId id);
        ICoreObject LookupInstance(ObjectId id, LoadParams loadParams);
        ICoreObject[] LookupInstanceByGuid(Guid guid);
        ICoreObject[][] LookupInstancesByGuid(Guid[] guids);
        void MoveObjects(ICoreObject[] objects, ICoreObject targetParent);
        ICoreObjectCollectionContainer GetCoreObjectCollectionContainer();
        IQueryExpression CreateQuery(string query);
        IQueryExpression CreateObjectQuery(ObjectReferenceExpression select, global::Siemens.Automation.ObjectFrame.Filter.TypeIterator iterator, global::Siemens.Automation.ObjectFrame.Filter.FilterCondition where, object orderBy);
        ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query);
        ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, CollectionFlag flag);
        ICoreObjectCollection GetCoreObjectCollection(IQueryExpression query, ICoreObject[] scope, CollectionFlag flag);
        ICoreObject[] CopyObjects(ICopyParams copyParams);
        ICoreObject[] CopyObjects(ICoreObject[] sources, ICoreObject targetParent);
        ICoreObject[] CopyObjectsAggregationOnly(ICopyParams copyParams);
    }

    public partial interface ICorePersistence : IServiceProvider
    {
        IMetaInfo Meta { get; }
        ICoreContext ProjectContext { get; }
        ICoreContext LibraryContext { get; }
        string ProjectPath { get; }
        bool IsOpen { get; }
        bool IsReadOnly { get; }
        ICoreObject[] RootObjects { get; }
        global::Siemens.Automation.Basics.IWorkingContext WorkingContext { get; }
        T GetService<T>() where T : class;
        INotificationService GetNotificationService();
        IQueryExpression CreateQuery(string query);
        ICoreObjectCollection CreateCoreObjectCollection();
        IQueryExpression CreateValueQuery(global::Siemens.Automation.ObjectFrame.Filter.FilterExpression[] values, global::Siemens.Automation.ObjectFrame.Filter.TypeIterator iterator,
            global::Siemens.Automation.ObjectFrame.Filter.FilterCondition where, object orderBy);
    }

    public partial interface IQueryExpression { }

    public partial interface ICoreText : ICoreObject { }

    public partial interface ICreateParams
    {
        bool Transient { get; set; }
        bool MakeUnique { get; set; }
        RelationId ChildRelationId { get; set; }
        Guid Guid { get; set; }
        object Initializer { get; }
    }

    public partial interface ICopyParams
    {
        void Add(ICoreObject source, RelationId relation);
    }

    public partial interface ICopyContext
    {
        global::Siemens.Automation.ObjectFrame.Meta.Action Action { get; }
        object CustomHandleObject { get; }
        ICoreObject TargetParent { get; }
        Scope OperationScope { get; }
        ICoreObject GetCopy(ICoreObject source);
        bool IsCopyObject(ICoreObject coreObject);
        bool IsShellObject(ICoreObject coreObject);
        bool IsSourceObject(ICoreObject coreObject);
    }

    public partial interface IDeleteContext
    {
        bool IsDeleteObject(ICoreObject coreObject);
    }

    public partial interface ICopyHook { void OnCopy(global::Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext); }
    public partial interface IMoveHook { void OnMove(global::Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject moveObject, ICopyContext copyContext); }
    public partial interface ICanCopyHook { bool OnCanCopy(global::Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext); }
    public partial interface ICanMoveHook { bool OnCanMove(global::Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject moveObject, ICopyContext copyContext); }
    public partial interface ICanDeleteHook { bool OnCanDelete(ICoreObject objectToDelete, IDeleteContext deleteContext); }
    public partial interface IDeleteHook { void OnDelete(ICoreObject deletedObject, IDeleteContext deleteContext); }
    public partial interface IDeletingHook { void OnDeleting(ICoreObject objectToDelete, IDeleteContext deleteContext); }
    public partial interface ICreateHook { void OnCreate(ICoreObject createdObject, object customInitializer); }
    public partial interface IConvertPhaseHook { bool OnConvert(IConvertInfo conversionInfo); }
    public partial interface ICreationLogic { void Execute(IObjectTypeInfo objectType, IReadOnlyCollection<ICoreObject> sourceObjects, ICoreObject sourceParent, global::Siemens.Automation.Multiuser.Merging.MergeContext context); }
    public partial interface IDeletionLogic { void Execute(IObjectTypeInfo objectType, IReadOnlyCollection<ICoreObject> targetObjects, global::Siemens.Automation.Multiuser.Merging.MergeContext context); }

    public partial interface IRejectMasterCopyByTypeSupport
    {
        bool RejectUpdateUi(IEnumerable<string> sourceObjectTypes);
        bool RejectExecute(IEnumerable<string> sourceObjectTypes, out global::Siemens.Automation.Basics.MultilingualText rejectionRationale);
    }

    public partial interface ITextBrowsableFactory
    {
        global::Siemens.Automation.Basics.Browsing.IBrowsable CreateTextBrowsable(ICoreObject referenceObject, AttributeSetId attributeSetId, string attributeName, string[] hierarchyLayers);
    }

    public partial interface IConvertInfo
    {
        int GetAlreadyPassedHookCycle(ICoreObject coreObject);
        IConvertStates GetConvertStates();
        Version GetOldVersion(IObjectTypeInfo objectType);
        Version GetNewVersion(IObjectTypeInfo objectType);
        void Output(MessageType messageType, global::Siemens.Automation.Basics.MultiLanguageString message);
    }

    public enum MessageType { Error, Warning, Information }

    public partial interface IConvertStates
    {
        int SetAvailable(string name);
        void SetFinished(int cookie);
        bool IsFinished(string name);
    }

    public partial interface IObjectChanges
    {
        bool IsCreated { get; }
        bool IsDeleted { get; }
        bool IsAttributesChanged { get; }
        bool IsLinksChanged { get; }
        bool IsFixedIndexLinksPositionChanged { get; }
        IEnumerable<IAttributeChange> GetChangedAttributes();
        IEnumerable<ILinkChange> GetChangedLinks();
        IEnumerable<IFixedIndexLinkChange> GetChangedFixedIndexLinks();
    }

    public partial interface ILinkChange
    {
        IRelationInfo Relation { get; }
        ICoreObject LinkDestination { get; }
        bool IsAdded { get; }
        bool IsRemoved { get; }
    }

    public partial interface IFixedIndexLinkChange
    {
        IRelationInfo Relation { get; }
        int FixedIndex { get; }
        int OldFixedIndex { get; }
    }

    public partial interface ICommonCopy
    {
        bool CanCopy(global::Siemens.Automation.CommonServices.ICommand command);
        bool AddObjects(global::Siemens.Automation.CommonServices.ICommand command);
        bool CopyToClipboard();
    }

    public partial interface ICommonPaste : IDisposable
    {
        bool CanPaste(global::Siemens.Automation.CommonServices.ICommand command);
        bool Paste(ICoreObject target, IList<global::Siemens.Automation.CommonServices.ClipboardService.IClipboardFormattable> objects);
    }

    public partial interface ICoreObjectPaste : IDisposable
    {
        bool CanPaste(global::Siemens.Automation.CommonServices.ICommand command);
    }

    public partial interface ICompileData { ICoreObject CompileBase { get; } }

    public partial interface ICompileLoadTypeService
    {
        bool RegisterLoadType4Download(ICoreObject controller, string loadType);
        bool UnRegisterLoadType4Download(ICoreObject controller, string loadType);
    }

    public partial interface ICoreTextDataAccess { CultureInfo[] GetAllCultures(); }
    public partial interface ICultureManager { IEnumerable<CultureInfo> GetUsedCultures(); }
    public partial interface ICultureManagerReadEvents { event EventHandler EditingCultureChangedEvent; }


    public partial interface IDimension
    {
        int LowerBound { get; }
        int UpperBound { get; }
    }

    public partial interface IDocObjectBox
    {
        bool HasSectionTitle { get; set; }
        string SectionTitle { get; set; }
    }

    public partial interface IDownloadReturnValue { int DownloadErrorCount { get; } }

    public partial interface ILoad
    {
        ILoadSettingService PrepareDownload(ICoreObject objectToDownload, global::Siemens.Automation.Basics.NameObjectCollection commandArguments);
        ILoadSettingService Download();
        IDownloadReturnValue FinishDownload();
        void Cancel();
    }

    public partial interface ILoadSettingService
    {
        bool Enabled { get; }
        IEnumerable<ILoadSetting> GetLoadHandicapSettings();
    }

    public partial interface ILoadSetting { bool IsLoadHandicap { get; } }
    public partial interface ILoadSettingCheck : ILoadSetting { LoadSettingCheckState CheckState { get; set; } }
    public partial interface ILoadSettingPassword : ILoadSetting { void Legitimate(global::Siemens.Automation.DomainServices.SecurePassword password); }

    public partial interface ILoadSettingSelection : ILoadSetting
    {
        int MaximumSelection { get; }
        void Choose(int index);
    }

    public partial interface IPlcHeaderData { string HeaderFamily { get; } }
    public partial interface IOamIdentification : IAttributeSet { string OamName { get; } }
    public partial interface IMode { OamProtocolType OamProtocolType { get; } }

    public partial interface IToolWindowManager { IGlobalToolWindowService GetGlobalToolWindowService(); }
    public partial interface IGlobalToolWindowService { IEnumerable<IToolWindow> FindToolWindows(string name, Responsibility responsibility); }
    public partial interface IToolWindow { void Activate(bool setFocus); }

    public partial interface ILogicObject { ICoreObject CoreObject { get; } }

    public partial interface IEthernetDiscoverNode
    {
        OamIeNodeInfo NodeInfo { get; }
        IpStationParameters IpStationParams { get; }
    }

    public partial class IpStationParameters
    {
        public IpParameter LocalIpParam { get; set; }
    }

    public partial class IpParameter
    {
        public System.Net.IPAddress InternetProtocolAddress { get; set; }
    }

    public partial interface IFixedIndexCollection { int[] Reorganize(); }
    public partial interface IFixedIndexCollectionMergeSupport { int AddNull(); }

    public partial interface IPackageContainer { PackageVersion Version { get; } }

    public partial interface IPackageContainerService
    {
        IPackageContainer GetPackageContainer(string name, PackageVersion version);
        ICollection<IPackageContainer> GetPackageContainers(string name);
        bool PackageContainerExists(string name, PackageVersion version);
    }

    public partial interface IPackageContainerSupport { void Add(IPackageContainer container); }

    public partial interface IPossibleConflictsDetector { ConflictObjectInfoCollection FindConflicts(ICoreObject source, ICoreObject target); }
    public partial interface IPossibleConflictsDetectorService { IPossibleConflictsDetector CreateNewDetectorForAction(global::Siemens.Automation.ObjectFrame.Meta.Action action); }

    public partial interface ISignalContainer
    {
        ITraceSampleProvider SampleProvider { get; }
        IEnumerable<ISignal> Signals { get; }
    }

    public partial interface ISignal
    {
        int SignalId { get; }
        string Name { get; }
    }

    public partial interface ISignalContainerFactory
    {
        ISignalContainer CreateSignalContainer(System.IO.Stream stream, string name, global::Siemens.Automation.Basics.MultiLanguageString description, ICoreContext context);
    }

    public partial interface ITraceSampleProvider { bool TryGetSignalIndex(int signalId, out int signalIndex); }
}
