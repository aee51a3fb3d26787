// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host).
namespace Siemens.Automation.ObjectFrame
{
    public partial class ApplicationBlock { }
    public partial class AttributeAccessCode { }
    public partial class AttributeValueInfo { }
    public enum BlobMode { Append, Create, Open, Read, ReadWrite, Write }
    public partial class BusyCursor : System.IDisposable { public void Dispose() { } }
    public partial class ByRefInstanceLogicFactory { }
    public partial class ByRefTypeCreatorBase { }
    public partial class ByRefTypeLogicFactory { }
    public partial class ByRefVersionCreator { }
    public partial class ByRefVersionLogicFactory { }
    public partial class ByRefVersionLogicObject { }
    public partial class CloseProjectParams { }
    public delegate void CollectionChangedEventHandler(object sender, global::Siemens.Automation.ObjectFrame.Events.CoreObjectCollectionChangedEventArgs e);
    public enum CollectionFlag { Default, NoTransaction, None, Recursive, Strict }
    public enum CompileReturnValue { Error, Successful }
    public partial class ConflictObjectInfoCollection { }
    public enum ConflictResolution { AddWithNewName, AddWithoutNewName, Exclude, Ignore, MakeCopyOfSourceObject, Skip }
    public partial class CopyMoveConflictResolver { }
    public partial class CopyMoveException : System.Exception { }
    public partial class CopyParams { }
    public partial class CoreArray { }
    public partial class CoreArrayBoolean { }
    public partial class CoreArrayByte { }
    public partial class CoreArrayCoreBlob { }
    public partial class CoreArrayCoreXmlBlob { }
    public partial class CoreArrayDateTime { }
    public partial class CoreArrayDecimal { }
    public partial class CoreArrayDouble { }
    public partial class CoreArrayFloat { }
    public partial class CoreArrayGuid { }
    public partial class CoreArrayInt16 { }
    public partial class CoreArrayInt32 : System.Collections.Generic.List<int> { }
    public partial class CoreArrayInt64 { }
    public partial class CoreArrayString : System.Collections.Generic.List<string> { }
    public partial class CoreBlob { }
    public partial class CoreCopyLookupContainer { }
    public partial class CoreMap : System.Collections.Hashtable { }
    public partial class CoreObject { }
    public partial class CoreObjectCollectionEventArgs : System.EventArgs { }
    public partial class CoreObjectSelection { }
    public partial class CoreTextAttribute { }
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true)]
    public partial class CoreTypeAttribute : System.Attribute {
        public string ID { get; set; }
    }
    public partial class CoreXmlBlob { }
    public partial class CreateInstanceException : System.Exception { }
    public partial class CreateParams { }
    public partial class DescendantIterator { }
    public static partial class DeviceData { }
    public partial class DeviceKnowHowProtectionStateHandler { }
    public partial class DeviceWriteProtectionStateHandler { }
    // A chart (the program, type 6: a program's nested chart is made from a child of this type; a program whose parent is one is
    // nested) and its inclusion in its parent's CFC body (the statements relation, 503, the builder's aggregation).
    public enum DomainClassName { Cfc = 6, CfcInclusion = 503 }
    public partial class EditEventArgs : System.EventArgs { }
    public partial class Element { }
    public partial class ElementId { }
    // The hardware environment is where its targets' charts are edited: 044 creates a chart container only on a target of a
    // writable Hardware context and accepts changes to the charts only in a writable Edit context; their targets go online
    // from it (044's online proxy asks the online service only for a target of a Prototype context).
    public enum EnvironmentType { ESComponent, Edit, Editor, MasterProject, Offline, Project, Target, Hardware = Edit, Working = Edit, Design = Edit, Prototype = Edit }
    public partial class FormattedString { }
    public partial class FunctionForSQ {
        [System.AttributeUsage(System.AttributeTargets.All)]
        public partial class FunctionShouldNotBeTooLongAttribute : System.Attribute { public int LimitMethodLength { get; set; } }
    }
    [System.Flags]
    public enum GetLinkedObjectsFlags : long { ApplyOrder = 1L << 0, Assert = 1L << 1, ConsiderBrowseOrder = 1L << 2, ConsiderFolders = 1L << 3, ConsiderNonPersistedObjects = 1L << 4, ConsiderNonPersistedRelations = 1L << 5, Default = 1L << 6, DeletedRights = 1L << 7, DontCheckAggregatedLinks = 1L << 8, Effective = 1L << 9, EnableReverseEvents = 1L << 10, EverySuperType = 1L << 11, EveryVersion = 1L << 12, ExcludeDeleted = 1L << 13, ExcludeInHierarchy = 1L << 14, ExcludeInheritedObjects = 1L << 15, Extend = 1L << 16, IgnoreDeleted = 1L << 17, IgnoreEsaPins = 1L << 18, IgnoreModification = 1L << 19, IncludeAggregation = 1L << 20, IncludeChildren = 1L << 21, IncludeDeleted = 1L << 22, IncludeSubClassProperties = 1L << 23, Inverse = 1L << 24, IsObjectListPostProcessed = 1L << 25, KeepCoordinatorsAlive = 1L << 26, KeyValue = 1L << 27, LinksInRootDomainOnly = 1L << 28, LoadFromDatabaseOnly = 1L << 29, NeglectImplicitlyClosed = 1L << 30, None = 0, Recursive = 1L << 31, Rename = 1L << 32, RequiredTarget = 1L << 33, SearchForward = 1L << 34, Undefined = 1L << 35, UndeletedObjects = 1L << 36, WaitUntilLinksAreLoaded = 1L << 37, WorkingVersion = 1L << 38 }
    public partial class GlobalRef { }
    public partial interface IAttributeInfo { }
    public partial interface IAttributeSet { }
    public partial interface IAttributes { }
    public partial interface IBatch<T> { }
    public partial interface IBatchLogMessage { }
    public partial interface IBatchLogger { }
    public partial interface IByRefInstanceObject { }
    public partial interface IByRefTypeObject { }
    public partial interface IByRefVersionObject { }
    public partial interface ICanCopyHook { }
    public partial interface ICanDeleteHook { }
    public partial interface ICanMoveHook { }
    public partial interface ICommonCopy { }
    public partial interface ICommonPaste { }
    public partial interface ICompile { }
    public partial interface ICompileCommonData { }
    public partial interface ICompileData { }
    public partial interface ICompileLoadTypeService { }
    public partial interface IConfigBase { }
    public partial interface IConnectionService { }
    public partial interface IConvertInfo { }
    public partial interface IConvertInstanceHook { }
    public partial interface IConvertPhaseHook { }
    public partial interface IConvertStates { }
    public partial interface ICopyContext { }
    public partial interface ICopyHook { }
    public partial interface ICopyMoveConflictResolver { }
    public partial interface ICopyParams { }
    public partial interface ICoreAttributes { }
    public partial interface ICoreContext { }
    public partial interface ICoreExpandoAttributes : global::Siemens.Automation.ObjectFrame.IAttributeSet { }
    public partial interface ICoreFrame { }
    public partial interface ICoreHook { }
    public partial interface ICoreLibMasterCopyAttributes : global::Siemens.Automation.ObjectFrame.IAttributeSet { }
    public partial interface ICoreLibObjectAttributes { }
    public partial interface ICoreObject { }
    public partial interface ICoreObjectCollection : System.Collections.Generic.IEnumerable<global::Siemens.Automation.ObjectFrame.ICoreObject>, System.IDisposable { }
    public partial interface ICoreObjectCollectionContainer { }
    public partial interface ICoreObjectPaste { }
    public partial interface ICorePersistence { }
    public partial interface ICoreText { }
    public partial interface ICoreTextDataAccess { }
    public partial interface ICreateHook { }
    public partial interface ICreateParams { }
    public partial interface ICreationLogic { }
    public partial interface ICultureManager { }
    public partial interface ICultureManagerReadEvents { }
    public partial interface IDeleteContext { }
    public partial interface IDeleteHook { }
    public partial interface IDeletingHook { }
    public partial interface IDeletionLogic { }
    public partial interface IDimension { }
    public partial interface IDocObjectBox { }
    public partial interface IDownloadReturnValue { }
    public partial interface IEditLogic { }
    public partial interface IEthernetDiscoverNode { }
    public partial interface IExtraAttributes : global::Siemens.Automation.ObjectFrame.IAttributeSet { }
    public partial interface IFindExtensionDlc { }
    public partial interface IFindExtensionSupport { }
    public partial interface IFixedIndexCollection { }
    public partial interface IFixedIndexCollectionMergeSupport { }
    public partial interface IFixedIndexLinkChange { }
    public partial interface IGenericAttributeSet : global::Siemens.Automation.ObjectFrame.IAttributeSet { }
    public partial interface IGenericAttributeSetEnumerator { }
    public partial interface IInitializeHook { }
    public partial interface IInitializeParams { }
    public partial interface ILegitimationService { }
    public partial interface ILibraryVersionData { }
    public partial interface ILinkChange { }
    public partial interface ILoad { }
    public partial interface ILoadObject : global::Siemens.Automation.ObjectFrame.IAttributeSet { }
    public partial interface ILoadSetting { }
    public partial interface ILoadSettingCheck { }
    public partial interface ILoadSettingPassword { }
    public partial interface ILoadSettingSelection { }
    public partial interface ILoadSettingService { }
    public partial interface ILocalStorageAttributes { }
    public partial interface ILogicObject { }
    public partial interface IMode { }
    public partial interface IMonitoringModeService { }
    public partial interface IMoveHook { }
    public partial interface IOamIdentification { }
    public partial interface IObjectChangedHook { }
    public partial interface IObjectChanges { }
    public partial interface IObjectClassifier { }
    public partial interface IOnlineChangeGatekeeper { }
    public partial interface IPackageContainer { }
    public partial interface IPackageContainerService { }
    public partial interface IPackageContainerSupport { }
    public partial interface IPlcHeaderData { }
    public partial interface IPossibleConflictsDetector { }
    public partial interface IPossibleConflictsDetectorService { }
    public partial interface IQueryExpression { }
    public partial interface IRejectMasterCopyByObjectSupport { }
    public partial interface IRejectMasterCopyByTypeSupport { }
    public partial interface IRelations { }
    public partial interface ISignalContainer { }
    public partial interface ISignalContainerFactory { }
    public partial interface ISplSwUnitCodeElement { }
    public partial interface ITagService { }
    public partial interface ITargetAttributes : global::Siemens.Automation.ObjectFrame.IAttributeSet { }
    public partial interface ITextBrowsableFactory { }
    public partial interface IToolWindowManager { }
    public partial interface ITraceSampleProvider { }
    public partial interface ITransparentTextProxy { }
    public partial class InconsistentDataException : System.Exception { }
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true)]
    public partial class InjectAttribute : System.Attribute { }
    public delegate bool LoadExternalLegitimationCallback(global::Siemens.Automation.OnlineAccess.OnlineInterface.IConnection connection, global::Siemens.Automation.ObjectFrame.NeededProtectionLevel neededProtectionLevel);
    public partial class LoadParams { }
    public partial class LoadUserException : System.Exception { }
    public partial class NeededProtectionLevel { }
    public partial class NotExpression { }
    public enum ObjectAttributes { DataType, Name, Source, Target }
    public partial class ObjectChangedEventArgs : System.EventArgs { }
    public partial struct ObjectId { }
    public partial class ObjectReferenceExpression { }
    public partial class OpenProjectParams { }
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true)]
    public partial class PackageSignatureAttribute : System.Attribute { }
    public partial class PackageVersion { }
    public enum PortalNotification { CreateFCChart, CreateFCChartAndOpen, Finish }
    public partial class PortalViewNotificationEventArgs : System.EventArgs { }
    public partial class PositionableData { }
    public static partial class ProjectData { }
    /// <summary>
    /// In this stub KnowHowProtectionOff and None are the same value, so either compares equal to
    /// the other.
    /// </summary>
    public enum ProtectionMode { None, KnowHowProtectionOff = None, KnowHowProtectionOn, Password, Standard, StandardWithCommentsAndLabels } // an unprotected object has None (know-how protection off)
    public partial class RegisterUndoSupportParams { }
    public enum Responsibility { None }
    public enum RowExpandMode { None }
    public partial class SaveProjectParams { }
    public partial class SpeedySplitter { }
    public enum SplitterStyle { ThreeD, TopBottomSingleArrow }
    public partial class TraceSampleReaderSettings { }
    public partial class UnitData { }
    public partial class UnresolvableIdException : System.Exception { }
    public partial class UpdateUsagesBatch { }
}
