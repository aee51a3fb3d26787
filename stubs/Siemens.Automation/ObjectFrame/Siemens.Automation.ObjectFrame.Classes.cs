// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): parameter, value and event classes of the core object model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObject
    {
        public static readonly TypeId TypeId = new TypeId(1);
        public static readonly RelationId Children = new RelationId(73729);
        public static readonly RelationId Parent = new RelationId(73730);
        public static readonly RelationId Target = new RelationId(73731);
        public static readonly RelationId Environment = new RelationId(73740);
    }

    public partial class AttributeValueInfo
    {
        public AttributeValueInfo(IAttributeSetInfo attributeSet, string attributeName, object value)
        {
            AttributeSet = attributeSet;
            AttributeName = attributeName;
            Value = value;
        }

        public IAttributeSetInfo AttributeSet { get; }
        public string AttributeName { get; }
        public object Value { get; }
    }

    public partial class AttributeInfo : IAttributeInfo
    {
        public AttributeInfo(IAttributeSetInfo attributeSet, int index, string name)
        {
            AttributeSet = attributeSet;
            Index = index;
            Name = name;
        }

        public IAttributeSetInfo AttributeSet { get; }
        public int Index { get; }
        public string Name { get; }
        // what an unset attribute reads as: its type's default (a value type's zero, else null)
        public object DefaultValue { get; set; }
    }

    public partial class ApplicationBlock
    {
        public ApplicationBlock(global::Siemens.Automation.Basics.IWorkingContext workingContext) { WorkingContext = workingContext; }
        public global::Siemens.Automation.Basics.IWorkingContext WorkingContext { get; }
        public event EventHandler ToolbarUpdateRequested;
        public void UpdateToolbar() { ToolbarUpdateRequested?.Invoke(this, EventArgs.Empty); }
    }

    public partial class CreateParams : ICreateParams
    {
        public bool Transient { get; set; }
        public bool MakeUnique { get; set; }
        public RelationId ChildRelationId { get; set; }
        public Guid Guid { get; set; }
        public IDictionary Initializer { get; set; }
        object ICreateParams.Initializer => Initializer;
    }

    public partial class LoadParams
    {
        public bool ReturnDeletedObjects { get; set; }
    }

    public partial class CopyParams : ICopyParams
    {
        private readonly List<KeyValuePair<ICoreObject, RelationId>> m_Sources = new List<KeyValuePair<ICoreObject, RelationId>>();

        public CopyParams(ICoreObject targetParent) { TargetParent = targetParent; }

        public ICoreObject TargetParent { get; }
        public global::Siemens.Automation.ObjectFrame.Meta.Action Action { get; set; } = global::Siemens.Automation.ObjectFrame.Meta.Action.Copy;
        public bool CopyTransientObjects { get; set; }
        public object CustomHandleObject { get; set; }
        public ICopyMoveConflictResolver ConflictResolver { get; set; }
        public CoreCopyLookupContainer CopyLookupContainer { get; private set; } = new CoreCopyLookupContainer();
        public int Count => m_Sources.Count;
        public IList<KeyValuePair<ICoreObject, RelationId>> Sources => m_Sources;

        public void Add(ICoreObject source, RelationId relation) => m_Sources.Add(new KeyValuePair<ICoreObject, RelationId>(source, relation));
        public void Add(ICoreObject source, IRelationInfo relation) => Add(source, relation.Id);
        public void Add(IEnumerable<ICoreObject> sources, RelationId relation) { foreach (var source in sources) Add(source, relation); }
        public void SetCopyLookupContainer(CoreCopyLookupContainer container) => CopyLookupContainer = container;
    }

    // Remembers, for each registered source, the copy made of it.
    public partial class CoreCopyLookupContainer
    {
        private readonly Dictionary<ICoreObject, ICoreObject> m_Copies = new Dictionary<ICoreObject, ICoreObject>();
        public void RegisterSource(ICoreObject source) { if (!m_Copies.ContainsKey(source)) m_Copies.Add(source, null); }
        public bool IsRegistered(ICoreObject source) => m_Copies.ContainsKey(source);
        public void SetCopy(ICoreObject source, ICoreObject copy) => m_Copies[source] = copy;
        public ICoreObject GetCopy(ICoreObject source) => m_Copies.TryGetValue(source, out var copy) ? copy : null;
    }

    public partial interface ICopyMoveConflictResolver
    {
        void ResolveConflicts(ConflictObjectInfoCollection conflictInfos);
    }

    public partial class ConflictObjectInfo
    {
        public ConflictObjectInfo(ObjectId conflictObjectId) { ConflictObjectID = conflictObjectId; }
        public ObjectId ConflictObjectID { get; }
        public ConflictResolution ConflictResolution { get; set; }
    }

    public partial class ConflictObjectInfoCollection : List<ConflictObjectInfo> { }

    // The platform's default resolver: every conflict gets the resolution it was made with.
    public partial class CopyMoveConflictResolver : ICopyMoveConflictResolver
    {
        private readonly ConflictResolution m_Resolution;

        public CopyMoveConflictResolver(ICoreContext context) : this(context, ConflictResolution.AddWithNewName) { }

        public CopyMoveConflictResolver(ICoreContext context, ConflictResolution resolution)
        {
            Context = context;
            m_Resolution = resolution;
        }

        public ICoreContext Context { get; }

        public void ResolveConflicts(ConflictObjectInfoCollection conflictInfos)
        {
            foreach (var info in conflictInfos) info.ConflictResolution = m_Resolution;
        }
    }

    public partial class CopyMoveException : Exception
    {
        public CopyMoveException() { }
        public CopyMoveException(string message) : base(message) { }
        public CopyMoveException(string message, object result) : base(message) { Result = result; }
        public object Result { get; }
    }

    public partial class CreateInstanceException : Exception { public CreateInstanceException(string message) : base(message) { } }
    public partial class InconsistentDataException : Exception { public InconsistentDataException(string message) : base(message) { } }

    public partial class CoreArrayInt16 : List<short> { public CoreArrayInt16(int capacity) : base(capacity) { } }

    public partial class CoreArrayInt32
    {
        public CoreArrayInt32() { }
        public CoreArrayInt32(int capacity) : base(capacity) { }
    }

    public partial class CoreArrayInt64 : List<long>
    {
        public CoreArrayInt64() { }
        public CoreArrayInt64(int capacity) : base(capacity) { }
    }

    public partial class CoreArrayString
    {
        public CoreArrayString(int capacity) : base(capacity) { }
        public CoreArrayString(IEnumerable<string> items) : base(items) { }
    }

    // A binary attribute value held in memory.
    public partial class CoreBlob
    {
        private byte[] m_Data;

        public CoreBlob() { m_Data = new byte[0]; }
        public CoreBlob(byte[] data) { m_Data = (byte[])(data ?? new byte[0]).Clone(); }

        public long Length => m_Data.Length;
        public long MaxLength => int.MaxValue;
        public byte[] ReadToArray() => (byte[])m_Data.Clone();
        public void WriteFromArray(byte[] data) => m_Data = (byte[])data.Clone();
        public void SetLength(long length) => Array.Resize(ref m_Data, (int)length);
        public Stream GetStream() => GetStream(BlobMode.Read, FileAccess.Read);

        public Stream GetStream(BlobMode mode, FileAccess access)
        {
            if (access == FileAccess.Read) return new MemoryStream(m_Data, false);
            return new BlobStream(this, mode == BlobMode.Create ? new byte[0] : m_Data);
        }

        private sealed class BlobStream : MemoryStream
        {
            private readonly CoreBlob m_Owner;
            public BlobStream(CoreBlob owner, byte[] data) { m_Owner = owner; Write(data, 0, data.Length); Position = 0; }
            // the blob keeps what is written, whether or not the writer disposes the stream
            public override void Write(byte[] buffer, int offset, int count) { base.Write(buffer, offset, count); m_Owner.m_Data = ToArray(); }
            public override void WriteByte(byte value) { base.WriteByte(value); m_Owner.m_Data = ToArray(); }
            public override void SetLength(long value) { base.SetLength(value); m_Owner.m_Data = ToArray(); }
        }
    }

    // A multilingual text attribute: one text per culture, plus a default text.
    public partial class CoreTextAttribute
    {
        private readonly Dictionary<CultureInfo, string> m_Texts = new Dictionary<CultureInfo, string>();

        public string DefaultText { get; set; }
        public string Category { get; set; }

        public static CoreTextAttribute CreateInstance(ICoreContext context, string category) => new CoreTextAttribute { Category = category };

        public string GetText(CultureInfo culture) => culture != null && m_Texts.TryGetValue(culture, out var text) ? text : DefaultText;
        public void SetText(CultureInfo culture, string text) => m_Texts[culture] = text;
        public CultureInfo[] GetAllCultures() => m_Texts.Keys.ToArray();
        public string GetCategory(ICoreObject referenceObject) => Category;
        public bool IsEmpty() => m_Texts.Values.All(string.IsNullOrEmpty);
        public bool IsEmpty(CultureInfo culture) => culture == null ? IsEmpty() : string.IsNullOrEmpty(GetText(culture));

        public void ResetToDefault(CultureInfo culture)
        {
            if (culture == null) m_Texts.Clear();
            else m_Texts.Remove(culture);
        }
    }

    public partial class CoreObjectCollectionEventArgs
    {
        public CoreObjectCollectionEventArgs(CollectionEventReason reason, ICoreObject obj, int oldPosition, int newPosition)
        {
            Reason = reason;
            Object = obj;
            OldPosition = oldPosition;
            NewPosition = newPosition;
        }

        public CollectionEventReason Reason { get; }
        public ICoreObject Object { get; }
        public int OldPosition { get; }
        public int NewPosition { get; }
    }

    public enum CollectionEventReason { Added, Removed, Moved, Reset }

    public partial class CoreObjectSelection
    {
        public CoreObjectSelection(ICoreObject selectedObject) { SelectedObject = selectedObject; }
        public ICoreObject SelectedObject { get; }
    }

    public partial class EditEventArgs { public bool ContinueOperation { get; set; } = true; }

    public partial class FormattedString
    {
        public FormattedString(string text) { Text = text; }
        public string Text { get; }
        public override string ToString() => Text;
    }

    public partial class ObjectChangedEventArgs
    {
        public ObjectChangedEventArgs(ICoreObject obj, IAttributeSetInfo attributeSet, string attribute, object oldValue)
        {
            Object = obj;
            AttributeSet = attributeSet;
            Attribute = attribute;
            OldValue = oldValue;
        }

        public ICoreObject Object { get; }
        public IAttributeSetInfo AttributeSet { get; }
        public string Attribute { get; }
        public object OldValue { get; }
    }

    public partial class CloseProjectParams { public bool Silent { get; set; } }
    public partial class SaveProjectParams { public bool Silent { get; set; } }

    public partial class OpenProjectParams
    {
        public OpenProjectParams(string projectFile) { ProjectFile = projectFile; }
        public string ProjectFile { get; }
        public bool Silent { get; set; }
    }

    public partial class PackageSignatureAttribute
    {
        public PackageSignatureAttribute(string packageName, string packageVersion, string packageSignature)
        {
            PackageName = packageName;
            PackageVersion = packageVersion;
            PackageSignature = packageSignature;
        }

        public string PackageName { get; }
        public string PackageVersion { get; }
        public string PackageSignature { get; }
    }

    public partial class PackageVersion : IComparable<PackageVersion>
    {
        // A package version has as many numbered parts as it is written with ("2.0.0.0.0").
        private readonly int[] m_Parts;
        public PackageVersion(string version) { m_Parts = version.Split('.').Select(int.Parse).ToArray(); }
        public int CompareTo(PackageVersion other) => other is null ? 1 : m_Parts.Zip(other.m_Parts, (a, b) => a.CompareTo(b)).Concat(new[] { m_Parts.Length.CompareTo(other.m_Parts.Length) }).FirstOrDefault(c => c != 0);
        public override bool Equals(object obj) => obj is PackageVersion other && CompareTo(other) == 0;
        public override int GetHashCode() => ToString().GetHashCode();
        public override string ToString() => string.Join(".", m_Parts);
        public static bool operator >(PackageVersion left, PackageVersion right) => Comparer<PackageVersion>.Default.Compare(left, right) > 0;
        public static bool operator <(PackageVersion left, PackageVersion right) => Comparer<PackageVersion>.Default.Compare(left, right) < 0;
    }

    public partial class PortalViewNotificationEventArgs
    {
        public PortalViewNotificationEventArgs(PortalNotification notification, object notifyObject)
        {
            CurrentPortalNotification = notification;
            NotifyObject = notifyObject;
        }

        public PortalNotification CurrentPortalNotification { get; }
        public object NotifyObject { get; }
    }

    public partial class PositionableData
    {
        public System.Drawing.Point Location { get; set; }
        public System.Drawing.Size Size { get; set; }
    }

    public partial class RegisterUndoSupportParams
    {
        public RegisterUndoSupportParams(string description, string undoText, string commandId, object commandObjects)
        {
            Description = description;
            UndoText = undoText;
            CommandId = commandId;
            CommandObjects = commandObjects;
        }

        public string Description { get; }
        public string UndoText { get; }
        public string CommandId { get; }
        public object CommandObjects { get; }
        public object CommandArguments { get; set; }
    }

    public partial class TraceSampleReaderSettings { public bool TreatGapsAsNaN { get; set; } }

    public partial interface ITraceSampleProvider
    {
        ITraceSampleReader CreateReader(long from, long to, TraceSampleReaderSettings settings);
    }

    public partial interface ITraceSampleReader : IDisposable
    {
        bool Read();
        long GetRelativeSampleTimeStamp();
        object GetValue(int signalIndex);
    }

    public partial interface ISignal { string Address { get; } }

    public partial class SpeedySplitter : System.Windows.Forms.Splitter
    {
        public SplitterStyle Style { get; set; }
        public int MinimumPosition { get; set; }
        public int MaximumPosition { get; set; }
        public bool IsTwoStopPosition { get; set; }
    }

    public enum OamIeNodeInfo { LocalHost, Remote }
    public enum OamNodeType { Station, Device }
    public enum OamProtocolType { PlcSim, Ethernet }

    public partial interface IConfigBase { object GetValue(string name); }

    public static partial class DeviceData
    {
        public static readonly TypeId TypeId = new TypeId(2);
        public static readonly string FullName = "Siemens.Automation.ObjectFrame.DeviceData";
        public static readonly RelationId DeviceItems = new RelationId(2001);
        public static readonly RelationId LogicalElements = new RelationId(2002);
    }

    public static partial class DeviceItemData
    {
        public static readonly string FullName = "Siemens.Automation.ObjectFrame.DeviceItemData";
    }

    public static partial class HWObjectData
    {
        public static readonly RelationId DeviceItems = DeviceData.DeviceItems;
    }

    public static partial class NodeData
    {
        public static partial class InRelations
        {
            public static readonly RelationId DeviceItemNodes = new RelationId(2003);
        }
    }

    public static partial class ProjectData
    {
        public static readonly RelationId Devices = new RelationId(1001);
        public static readonly RelationId Folders = new RelationId(1002);
    }

    public partial class DeviceKnowHowProtectionStateHandler
    {
        private System.Action<bool> m_Changed;
        public DeviceKnowHowProtectionStateHandler(ICoreObject device) { Device = device; }
        public ICoreObject Device { get; }
        public static bool? IsDeviceKnowHowProtected(ICoreObject device) => (device?.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes)?.Protection is ProtectionMode mode ? mode == ProtectionMode.KnowHowProtectionOn : (bool?)null;
        public void RegisterForKnowHowProtectionStateChanged(System.Action<bool> changed) => m_Changed = changed;
        public void UnregisterForKnowHowProtectionStateChanged() => m_Changed = null;
        public void PerformOnKnowHowProtectionChanged() => m_Changed?.Invoke(IsDeviceKnowHowProtected(Device) == true);
    }

    public partial class DeviceWriteProtectionStateHandler
    {
        private System.Action<bool> m_Changed;
        public DeviceWriteProtectionStateHandler(ICoreObject device) { Device = device; }
        public ICoreObject Device { get; }
        public static bool? IsDeviceWriteProtected(ICoreObject device) => (device?.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes)?.Protection is ProtectionMode mode ? mode == ProtectionMode.Password : (bool?)null;
        public void RegisterForWriteProtectionStateChanged(System.Action<bool> changed) => m_Changed = changed;
        public void UnregisterForWriteProtectionStateChanged() => m_Changed = null;
        public void PerformOnWriteProtectionChanged() => m_Changed?.Invoke(IsDeviceWriteProtected(Device) == true);
    }

    // Updates the usages of one library version to another; each usage goes through UpdateUsage, and the
    // batch succeeds when no usage was refused.
    public partial class UpdateUsagesBatch : IBatch<global::Siemens.Automation.CommonServices.Library.IInstanceObject>
    {
        public UpdateUsagesBatch(global::Siemens.Automation.CommonServices.Library.IVersionObject source, global::Siemens.Automation.CommonServices.Library.IVersionObject target,
            IEnumerable<global::Siemens.Automation.CommonServices.Library.IInstanceObject> usagesToUpdate, global::Siemens.Automation.Basics.MultilingualText description)
        {
            Source = source;
            Target = target;
            UsagesToUpdate = usagesToUpdate;
            Description = description;
        }

        public global::Siemens.Automation.CommonServices.Library.IVersionObject Source { get; }
        public global::Siemens.Automation.CommonServices.Library.IVersionObject Target { get; }
        public IEnumerable<global::Siemens.Automation.CommonServices.Library.IInstanceObject> UsagesToUpdate { get; }
        public global::Siemens.Automation.Basics.MultilingualText Description { get; }

        public bool Execute<TProgress, TLogger>() where TProgress : global::Siemens.Automation.CommonServices.ProgressService.IBatchProgress, new() where TLogger : IBatchLogger, new()
        {
            var logger = new TLogger();
            var progress = new TProgress();
            bool updatedAll = true;
            try
            {
                foreach (var usage in UsagesToUpdate)
                {
                    updatedAll &= UpdateUsage(usage, logger) != null;
                }
            }
            finally
            {
                (progress as IDisposable)?.Dispose();
            }
            logger.WriteLog();
            return updatedAll;
        }

        protected virtual global::Siemens.Automation.CommonServices.Library.IInstanceObject UpdateUsage(global::Siemens.Automation.CommonServices.Library.IInstanceObject instance, IBatchLogger logger)
        {
            instance.ChangeVersionConnection(Target);
            return instance;
        }
    }

    public partial interface IBatch<T>
    {
        bool Execute<TProgress, TLogger>() where TProgress : global::Siemens.Automation.CommonServices.ProgressService.IBatchProgress, new() where TLogger : IBatchLogger, new();
    }

    public partial interface IBatchLogger
    {
        global::Siemens.Automation.Basics.MultilingualText LogTitle { get; }
        void AddMessage(IBatchLogMessage message);
        IEnumerable<IBatchLogMessage> GetMessages();
        IEnumerable<IBatchLogger> GetChildLoggers();
        IBatchLogger GetNewChildLogger(global::Siemens.Automation.Basics.MultilingualText childLogTitle);
        void WriteLog();
    }

    // The logic object of a library version: its type, its number (from the version attributes), the instances
    // connected to it and the batch that moves instances to another version.
    public partial class ByRefVersionLogicObject : global::Siemens.Automation.CommonServices.Library.IVersionObject, IByRefVersionObject,
        global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject
    {
        public ByRefVersionLogicObject(ICoreObject coreObject) { CoreObject = coreObject; }

        public ICoreObject CoreObject { get; set; }

        public global::Siemens.Automation.CommonServices.Library.ITypeObject GetTypeObject()
            => CoreObject.GetParent()?.GetService<global::Siemens.Automation.CommonServices.Library.ITypeObject>();

        public global::Siemens.Automation.CommonServices.Library.LibraryVersion GetVersionNumber()
        {
            var version = (CoreObject.GetAttributeSet(typeof(global::Siemens.Automation.CommonServices.Library.IVersionInfo), false) as global::Siemens.Automation.CommonServices.Library.IVersionInfo)?.Version;
            return version == null ? null : new global::Siemens.Automation.CommonServices.Library.LibraryVersion(version.Major, version.Minor, version.Build);
        }

        public bool HasInstancesInProject() => GetInstancesInside(null).Any();

        // The instances connected to this version, below the container (in whatever context it lies) when one is given.
        public IEnumerable<global::Siemens.Automation.CommonServices.Library.IInstanceObject> GetInstancesInside(global::Siemens.Automation.Basics.Browsing.IBrowsable container)
        {
            var scope = container as ICoreObject;
            var context = CoreObject.Persistence?.ProjectContext as CoreContext;
            if (context == null) yield break;
            foreach (ICoreObject coreObject in scope != null ? ((CoreObject)scope).Descendants() : context.LiveObjects)
            {
                var instance = coreObject.GetService<global::Siemens.Automation.CommonServices.Library.IInstanceObject>();
                if (instance != null && instance.TryGetVersion(out var version) && Equals(version, this))
                {
                    yield return instance;
                }
            }
        }

        public IBatch<global::Siemens.Automation.CommonServices.Library.IInstanceObject> GetUpdateBatch(global::Siemens.Automation.CommonServices.Library.IVersionObject targetVersion,
            IList<global::Siemens.Automation.CommonServices.Library.IInstanceObject> instances)
            => CreateUpdateBatch(targetVersion, instances, null);

        // the type's default version already: nothing to do
        public void SetAsDefaultVersion()
        {
            if (GetTypeObject() is global::Siemens.Automation.CommonServices.Library.ITypeObject type && type.TryGetDefaultVersion(out var current) && current.CoreObject == CoreObject) return;
            (GetTypeObject() as global::Siemens.Automation.CommonServices.Library.Support.Type.ByRefTypeLogicObject)?.SetDefaultVersion(this);
            PerformPostSetAsDefaultOperation();
        }

        protected virtual IBatch<global::Siemens.Automation.CommonServices.Library.IInstanceObject> CreateUpdateBatch(global::Siemens.Automation.CommonServices.Library.IVersionObject target,
            IEnumerable<global::Siemens.Automation.CommonServices.Library.IInstanceObject> usages, global::Siemens.Automation.Basics.MultilingualText description)
            => new UpdateUsagesBatch(this, target, usages, description);

        protected virtual void PerformPostSetAsDefaultOperation() { }
    }

    // Business logic factories of library types, versions and instances: the logic object they make for a core
    // object is set as its business logic under the factory's cookie.
    public abstract partial class ByRefTypeLogicFactory : global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObjectFactory
    {
        public global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            var logic = CreateTypeLogic(coreObject);
            coreObject.SetBusinessLogic(serviceCookie, logic);
            return logic as global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject;
        }

        protected abstract IByRefTypeObject CreateTypeLogic(ICoreObject coreObject);
    }

    public abstract partial class ByRefVersionLogicFactory : global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObjectFactory
    {
        public global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            var logic = CreateVersionLogic(coreObject);
            coreObject.SetBusinessLogic(serviceCookie, logic);
            return logic as global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject;
        }

        protected abstract IByRefVersionObject CreateVersionLogic(ICoreObject coreObject);
    }

    public abstract partial class ByRefInstanceLogicFactory : global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObjectFactory
    {
        public global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            var logic = CreateInstanceLogic(coreObject);
            coreObject.SetBusinessLogic(serviceCookie, logic);
            if (coreObject is CoreObject owner && logic is global::Siemens.Automation.CommonServices.Library.IInstanceObject instance)
            {
                foreach (var service in GetAdditionalServices(instance)) owner.AddService(service.Key, service.Value);
            }
            return logic as global::Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicObject;
        }

        protected abstract IByRefInstanceObject CreateInstanceLogic(ICoreObject coreObject);

        protected virtual Dictionary<Type, object> GetAdditionalServices(global::Siemens.Automation.CommonServices.Library.IInstanceObject instance)
            => new Dictionary<Type, object> { { typeof(global::Siemens.Automation.CommonServices.Library.IInstanceObject), instance } };
    }

    // Creates the core object of a new library type (ByRefTypeCreatorBase) or the content of a new version (ByRefVersionCreator).
    public abstract partial class ByRefTypeCreatorBase : global::Siemens.Automation.CommonServices.Library.Support.Type.ITypeCreator
    {
        public ICoreObject CreateType(ICoreContext context, ICoreObject targetCoreObject, ICreateParams createParams) => CreateTypeCoreObject(context, targetCoreObject, createParams);
        protected abstract ICoreObject CreateTypeCoreObject(ICoreContext context, ICoreObject targetCoreObject, ICreateParams createParams);
    }

    public abstract partial class ByRefVersionCreator : global::Siemens.Automation.CommonServices.Library.IVersionCreator
    {
        public ICoreObject CreateVersion(ICoreObject typeCoreObject, ICoreContext context, ICreateParams createParams)
        {
            var version = CreateVersionCoreObject(typeCoreObject, context, createParams);
            CreateContent(version);
            return version;
        }

        protected abstract ICoreObject CreateVersionCoreObject(ICoreObject parent, ICoreContext context, ICreateParams createParams);
        protected abstract void CreateContent(ICoreObject versionCoreObject);
    }

    public partial interface IMonitoringModeService
    {
        bool IsChartMonitoringActivated(object chart);
    }

    public partial interface ICoreExpandoAttributes { string Family { get; set; } }
    public partial interface ICoreLibMasterCopyAttributes { string SharedRawData { get; set; } }
    public partial interface ILoadObject { string LoadType { get; set; } }
}

namespace Siemens.Automation.ObjectFrame
{
    // A collection made of other collections, one after the other, in the order they were added.
    public partial class CoreObjectCollectionContainer : CoreObjectCollection, ICoreObjectCollectionContainer
    {
        private readonly List<ICoreObjectCollection> m_Collections = new List<ICoreObjectCollection>();

        public ICollection<ICoreObjectCollection> ContainedCollections => m_Collections;
        public void Add(ICoreObjectCollection collection) => Insert(m_Collections.Count, collection);
        public void Remove(ICoreObjectCollection collection) { if (m_Collections.Remove(collection)) Refill(); }

        public void Insert(int index, ICoreObjectCollection collection)
        {
            m_Collections.Insert(index, collection);
            Refill();
        }

        private void Refill()
        {
            Clear();
            foreach (var collection in m_Collections)
            {
                foreach (var item in collection) base.Add(item);
            }
        }
    }
}
