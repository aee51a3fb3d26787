/*
 * Declares the contracts of the function chart logic layer: enums for variable filters, flow
 * positions, editor layouts, hook modes and hook call contexts; interfaces for domain objects such
 * as programs, expressions, statements and resources; context objects handed to sequence, copy,
 * create, attribute, delete and type-resolution hooks; and services for paths, data types, online
 * data exchange and target systems. No method bodies exist here, so each interface fixes only
 * signatures, and many operations report through IEsResult or ICreationResult values rather than
 * plain booleans. Many operations come as a CanX query paired with an X action taking the same
 * arguments, and several enums give more than one name to a single value.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.SystemServices;
using Siemens.Welrator.FunctionCharts.Targets;
using System.IO;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using System.Security;
using Action = System.Action;

#region Enum

/// <summary>
/// Values are None 0, WithExternalObject 1 and WithoutExternalObject 2; the two aliases reuse 1 and
/// 2. A switch cannot list a name and its alias as separate case labels, and ToString on such a
/// value may return either name.
/// </summary>
public enum ExternalVariableFilter
{
  None,
  WithExternalObject,
  WithoutExternalObject,
  // The names the callers use: other names of the values above, and the further values they need.
  ExternalVariables = WithExternalObject,
  NotExternalVariables = WithoutExternalObject,
}

/// <summary>
/// Undefined is 0, so default(IOAssignmentOnlineState) and any unassigned field of this type read
/// as Undefined.
/// </summary>
public enum IOAssignmentOnlineState
{
  Undefined,
  Good,
  Bad
}

/// <summary>
/// Each member's SubIdentifier attribute gives the value type of that sub-address: Undefined is
/// typed string, every other member IOAssignmentOnlineState. The three AtSource members set
/// SourceContext = true and their AtSink partners do not, so online state, send error and receive
/// error each exist once for each end of an assignment.
/// </summary>
public enum IOAssignmentSubAddressIdentifier
{
  [SubIdentifier(typeof(string))]
  Undefined,
  [SubIdentifier(typeof(IOAssignmentOnlineState), SourceContext = true)]
  OnlineStateAtSource,
  [SubIdentifier(typeof(IOAssignmentOnlineState))]
  OnlineStateAtSink,
  [SubIdentifier(typeof(IOAssignmentOnlineState), SourceContext = true)]
  SendErrorAtSource,
  [SubIdentifier(typeof(IOAssignmentOnlineState))]
  SendErrorAtSink,
  [SubIdentifier(typeof(IOAssignmentOnlineState), SourceContext = true)]
  ReceiveErrorAtSource,
  [SubIdentifier(typeof(IOAssignmentOnlineState))]
  ReceiveErrorAtSink
}

/// <summary>
/// Implicit values run Undefined 0, Default 1, AtBeginning 2, AtEnd 3, AtEndOfCycle 4. After Normal
/// = Default the next implicit value would be 2, equal to AtBeginning, so Fixed is pinned to 5 to
/// stay distinct.
/// </summary>
public enum FlowPositioning
{
  Undefined,
  Default,
  AtBeginning,
  AtEnd,
  AtEndOfCycle,
  // The names the callers use: other names of the values above, and the further values they need.
  AtBegin = AtBeginning,
  AtStart = AtBeginning,
  Normal = Default,
  Fixed = 5,
}

/// <summary>
/// Invalid is 0 and is the default value; BuiltIn 1, FileName 2, XmlString 3. Without its explicit
/// number View would follow Default (1) and become 2, colliding with FileName; the explicit 4, 5
/// and 6 keep View, Invoke and Template distinct.
/// </summary>
public enum EditorLayoutType
{
  Invalid,
  BuiltIn,
  FileName,
  XmlString,
  // The names the callers use: other names of the values above, and the further values they need.
  Default = BuiltIn,
  View = 4,
  Invoke = 5,
  Template = 6,
}

#endregion
#region Interface

/// <summary>
/// Holds the assignment and both of its ends as they were when the snapshot was taken; Restore
/// takes the expression to assign and the partner and reports through ICreationResult.
/// IIOAssignment.CreateSnapshot is the member here that yields one.
/// </summary>
public interface IAssignmentSnapshot
{
  IDomainObject OriginalAssignment { get; }
  IDomainObject OriginalSource { get; }
  IDomainObject OriginalSink { get; }

  ICreationResult Restore(IDomainObject expressionToBeAssigned, object partner);
}

/// <summary>
/// Restore takes the external object to reconnect to; OutgoingRelationId identifies a relation by
/// integer id.
/// </summary>
public interface IExternalReference
{
  IDomainObject Source { get; }

  IDomainObject ExternalObject { get; }

  IDomainObject Copy { get; }

  int OutgoingRelationId { get; }

  IEsResult Restore(IDomainObject externalObject);
}

/// <summary>
/// Exposes a body together with the integer type id of that body, plus three separate declaration
/// objects, each as IDomainObject.
/// </summary>
public interface IOrganizationUnit : IDomainObject, IServiceProvider
{
  int BodyTypeId { get; }

  IDomainObject Body { get; }

  IDomainObject IOVarDeclaration { get; }

  IDomainObject VarDeclaration { get; }

  IDomainObject ExternalVarDeclaration { get; }

}

public interface IProgram : IOrganizationUnit, IDomainObject, IServiceProvider
{
  IEsResult CanChangeTask();

  IEsResult SetAssociatedTask(object task);

  IProgram GetParentProgram();

  bool IsNestedProgram();

  IEsResult CanReplaceWith(IDomainObject sourceProgram);
  /// <summary>
  /// Pairs with CanReplaceWith. Any implementation must assign the out list of per-item results
  /// before returning normally, so callers receive it alongside the ICreationResult.
  /// </summary>
  ICreationResult ReplaceWith(IDomainObject sourceProgram, out IList<IEsResult> results);
}

/// <summary>
/// Assign, AssignPath and AssignOperand each come with a Can query, and each exists as a short form
/// and as a long form that also takes the previous IO assignment and assignment parameters.
/// </summary>
public interface IExpression : IDomainObject, IServiceProvider
{
  ICreationResult CanAssign(object partner);

  /// <summary>
  /// Only this long overload defaults assignmentParams to null; the other five long overloads
  /// require it, even if the value passed is null. Defaults in interfaces are taken from the static
  /// type at the call site.
  /// </summary>
  ICreationResult CanAssign(object partner, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams = null);

  ICreationResult Assign(object partner);

  ICreationResult Assign(object partner, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams);

  ICreationResult CanAssignPath(LogicalPath logicalPath);

  ICreationResult CanAssignPath(LogicalPath logicalPath, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams);

  ICreationResult AssignPath(LogicalPath logicalPath);

  ICreationResult AssignPath(LogicalPath logicalPath, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams);

  ICreationResult CanAssignOperand(OperandDescriptor operandDescriptor);

  ICreationResult CanAssignOperand(OperandDescriptor operandDescriptor, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams);

  ICreationResult AssignOperand(OperandDescriptor operandDescriptor);

  ICreationResult AssignOperand(OperandDescriptor operandDescriptor, IDomainObject oldIOAssignment, IOAssignmentParams assignmentParams);

  IDomainObject FindAssignment(IDomainObject expression);

  bool IsWatched();
}

/// <summary>
/// Program lookup can be unfiltered or restricted by body type id; all collection getters take
/// DomainCollectionParams.
/// </summary>
public interface IResource : IDomainObject, IServiceProvider
{
  string TargetSystemName { get; }

  IDomainObject Declarations { get; }

  IDomainObjectCollection GetPrograms(DomainCollectionParams collectionParams);

  IDomainObjectCollection GetPrograms(int bodyTypeId, DomainCollectionParams collectionParams);

  IDomainObjectCollection GetBlockTypes(DomainCollectionParams collectionParams);

  IDomainObjectCollection GetForcedExpressions(DomainCollectionParams collectionParams);

  IDomainObjectCollection GetChartsWithSymbolicReferences(DomainCollectionParams collectionParams);

  /// <summary>
  /// The Obsolete attribute makes every call a compiler warning; the replacement has the same
  /// filter and parameter list.
  /// </summary>
  [Obsolete("Use GetExternalVariableAssignments")]
  IDomainObjectCollection GetExternalVariables(ExternalVariableFilter filter, DomainCollectionParams collectionParams);


  IDomainObjectCollection GetExternalVariableAssignments(ExternalVariableFilter filter, DomainCollectionParams collectionParams);

  IDomainObject GetBlockType(object type);

  ICreationResult ResolveBlockType(object type);
}



/// <summary>
/// GetPredecessor, GetSuccessor and GetIndex place a statement within an order of statements; the
/// task setters sit behind CanChangeTasks.
/// </summary>
public interface IStatement : IDomainObject, IServiceProvider
{
  IEsResult CanChangeTasks();

  IEsResult SetMainTask(MainTaskMode mode, object task);

  IEsResult AddToTask(object task);

  IEsResult RemoveFromTask(object task);

  bool IsInsertPosition();

  IEsResult CanSetAsInsertPosition();

  IEsResult SetAsInsertPosition();

  IStatement GetPredecessor();

  IStatement GetSuccessor();

  int GetIndex();
}

/// <summary>
/// CanSetTargetStep and SetTargetStep take the same step argument.
/// </summary>
public interface IJump : IDomainObject, IServiceProvider
{
  IEsResult CanSetTargetStep(IDomainObject targetStep);

  IEsResult SetTargetStep(IDomainObject targetStep);
}

public interface ILoupe : IDomainObject, IServiceProvider
{
  int AggregationId { get; }

}

public interface IIOAssignment : IDomainObject, IServiceProvider
{
  IAssignmentSnapshot CreateSnapshot();
}

/// <summary>
/// Both calls return a list of possible resolutions wrapped in IEsResult, the query and the action
/// having identical signatures.
/// </summary>
public interface ISymbolicReference : IExpression, IDomainObject, IServiceProvider
{
  IEsResult<IList<SymbolicReferenceResolution>> CanTryResolve();

  IEsResult<IList<SymbolicReferenceResolution>> TryResolve();
}

/// <summary>
/// ArrangeObjects receives the whole chart and reports success only as a bool.
/// </summary>
public interface IAutoplacer
{
  bool ArrangeObjects(IDomainObject chart);
}

/// <summary>
/// Sources and Sinks link arrange objects to each other, forming a graph; Bounds and Frame are
/// read-only, so position changes go through SetLocation.
/// </summary>
public interface IArrangeObject
{
  Rectangle Bounds { get; }

  Rectangle Frame { get; }

  IList<IArrangeObject> Sources { get; }

  IList<IArrangeObject> Sinks { get; }

  IDomainObject DomainObject { get; }

  bool BackgroundObject { get; }

  void SetLocation(Point location);
}

/// <summary>
/// Only Rows and Columns are settable; MarginWidth and PageSize are read-only.
/// </summary>
public interface IArrangeInformation
{
  int MarginWidth { get; }

  Size PageSize { get; }

  int Rows { get; set; }

  int Columns { get; set; }
}

#endregion

#region Hook Online Access

/// <summary>
/// Inherited by every hook context below, so a handler can reach the online target with or without
/// a context object.
/// </summary>
public interface IHookOnlineAccess
{
  OnlineTarget GetOnlineTarget();

  OnlineTarget GetOnlineTarget(object contextObject);
}
#endregion

#region Sequence Hook Interfaces

/// <summary>
/// Carries the object, the relation id, an index and a count for a sequence change.
/// </summary>
public interface ISequenceHookContext
  : IHookExecution<ISequenceHookContext>,
    IHookOnlineAccess
{
  HookCallContext CallContext { get; }

  IDomainObject Object { get; }

  int RelationId { get; }

  int Index { get; }

  int Count { get; }
}
#endregion

#region Move/Copy/Create Hook Interfaces

/// <summary>
/// Hands a copy hook its sources, copies and parents as lists, a string-keyed argument dictionary,
/// target-system and folder data as untyped objects, and whether progress reporting is enabled.
/// </summary>
public interface ICopyHookContext
  : IHookExecution<ICopyHookContext>,
    IHookObjectAccess,
    IHookOnlineAccess
{
  HookCallContext CallContext { get; }

  IDomainObject CommonParent { get; }

  int Count { get; }

  IList<IDomainObject> Sources { get; }

  IList<IDomainObject> Copies { get; }

  IList<IDomainObject> Parents { get; }

  IDictionary<string, object> Arguments { get; }

  object TargetSystemData { get; }

  object FolderParams { get; }

  bool ProgressEnabled { get; }
}

/// <summary>
/// Initializers holds the ObjectParams used for creation, next to the created objects and their
/// parents.
/// </summary>
public interface ICreateHookContext
  : IHookExecution<ICreateHookContext>,
    IHookObjectAccess,
    IHookOnlineAccess
{
  HookCallContext CallContext { get; }

  IDomainObject CommonParent { get; }

  int Count { get; }

  IList<ObjectParams> Initializers { get; }

  IList<IDomainObject> Objects { get; }

  IList<IDomainObject> Parents { get; }
}
#endregion

#region Attribute/Delete Hook Interfaces

/// <summary>
/// AdjustAttribute lets the handler set another attribute by integer id and reports through
/// IEsResult; Value is the incoming value.
/// </summary>
public interface IAttributeHookContext
  : IHookExecution<IAttributeHookContext>,
    IHookOnlineAccess
{
  HookCallContext CallContext { get; }

  IDomainObject Object { get; }

  int TypeId { get; }

  int AttributeId { get; }

  string CustomAttributeName { get; }

  object Value { get; }

  IDomainObject Source { get; }

  object TargetSystemData { get; }

  IEsResult AdjustAttribute(int attributeId, object value);
}

/// <summary>
/// Unlike the copy and create contexts, parents come as an IEnumerable of CommonParents.
/// Post-delete and cleanup work is registered as Action delegates; one cleanup overload also takes
/// an argument name and a key.
/// </summary>
public interface IDeleteHookContext
  : IHookExecution<IDeleteHookContext>,
    IHookObjectAccess,
    IHookOnlineAccess
{
  HookCallContext CallContext { get; }

  IEnumerable<IDomainObject> CommonParents { get; }

  int Count { get; }

  IList<IDomainObject> Objects { get; }

  IDictionary<string, object> Arguments { get; }

  object TargetSystemData { get; }

  object FolderParams { get; }

  bool ProgressEnabled { get; }

  void RegisterPostDelete(Action postDelete);

  void RegisterCleanup(Action cleanUpHandler);

  void RegisterCleanup(string argumentName, object key, Action cleanUpHandler);
}
#endregion

#region TypeResolution Hook Interfaces

/// <summary>
/// Pending items are fetched through GetPendingItems rather than held in a property.
/// </summary>
public interface IBlockTypeResolutionContext : IHookOnlineAccess
{
  HookCallContext CallContext { get; }

  IDomainObject Destination { get; }

  IDomainObject ContextObject { get; }

  IEnumerable<ResolutionItem> GetPendingItems();
}

/// <summary>
/// Operand, OperandType, ResolvedExpression and IsProcessed have setters, so a handler can write
/// its result back into the context.
/// </summary>
public interface IOperandResolutionContext : IHookOnlineAccess
{
  HookCallContext CallContext { get; }

  object Operand { get; set; }

  IDomainObject Destination { get; }

  IDomainObject AssignmentContext { get; }

  string OperandType { get; set; }

  IDomainObject ResolvedExpression { get; set; }

  bool IsProcessed { get; set; }

  IEnumerable<ResolutionItem> GetPendingItems();
}
#endregion

#region Browsing
/// <summary>
/// Same shape as ILinkableObject, except the settable core object is a proxy here and an external
/// object there.
/// </summary>
public interface IBrowsingMaster
{
  ICoreObject CoreObject { get; }

  RelationId RelationId { get; }

  RelationId InverseRelationId { get; }

  ICoreObject ProxyCoreObject { get; set; }
}

public interface ILinkableObject
{
  ICoreObject CoreObject { get; }

  RelationId RelationId { get; }

  RelationId InverseRelationId { get; }

  ICoreObject ExternalCoreObject { get; set; }
}

/// <summary>
/// Constant keys for domain properties, grouped by object kind. Several groups share the same
/// literal, such as FunctionCharts.Name and Icon, so a key alone does not show which kind it came
/// from. Being const, the strings are compiled into callers, which must be rebuilt if a value
/// changes.
/// </summary>
public static class DomainPropertyNames
{
  public static class ExternalVariable
  {
    public const string Name = "FunctionCharts.Name";
    public const string TypeInfo = "FunctionCharts.TypeInfo";
    public const string Address = "FunctionCharts.Address";
    public const string Comment = "FunctionCharts.Comment";
    public const string OperandType = "FunctionCharts.OperandType";
    public const string Icon = "Icon";
  }

  public static class IOVariable
  {
    public const string Name = "FunctionCharts.Name";
    public const string Icon = "Icon";
  }

  public static class OrganizationUnit
  {
    public const string Name = "FunctionCharts.Name";
    public const string Type = "FunctionCharts.Type";
    public const string SpecificHelp = "FunctionCharts.SpecificHelp";
    public const string Icon = "Icon";
  }

  public static class Program
  {
    public const string Name = "FunctionCharts.Name";
    public const string Type = "FunctionCharts.Type";
    public const string Layout = "FunctionCharts.Layout";
    public const string Icon = "Icon";
    public const string ExtraIcon = "ExtraIcon";
    public const string StatusIcon = "StatusIcon";
    public const string FooterText = "FunctionCharts.FooterText";
  }

  public static class Task
  {
    public const string Name = "FunctionCharts.Name";
    public const string Icon = "Icon";
  }

  public static class VariableMember
  {
    public const string Name = "FunctionCharts.Name";
    public const string Comment = "FunctionCharts.Comment";
    public const string Layout = "FunctionCharts.Layout";
    public const string Icon = "Icon";
    public const string ReferencingVariable = "FunctionCharts.ReferencingVariable";
  }

  public static class VariableRoot
  {
    public const string Comment = "FunctionCharts.Comment";
    public const string Layout = "FunctionCharts.Layout";
    public const string Icon = "Icon";
  }
}

#endregion

#region Online
/// <summary>
/// None 0, Check 1, Execute 2; four names alias Check and four alias Execute. ValidateAndGenerate,
/// TypeGroupCompare and Update carry explicit values 3, 4 and 5.
/// </summary>
public enum HookMode
{
  None,
  Check,
  Execute,
  // The names the callers use: other names of the values above, and the further values they need.
  CheckOnly = Check,
  QueryOnly = Check,
  Validate = Check,
  PRECHANGE = Check,
  Process = Execute,
  ExecuteHandler = Execute,
  NormalExecution = Execute,
  QueryAndExecute = Execute,
  ValidateAndGenerate = 3,
  TypeGroupCompare = 4,
  Update = 5,
}

/// <summary>
/// Implicit values run None 0 to Replace 11; the aliases map onto those, Unknown onto 0. New values
/// continue explicitly from Connector 12 to ChartInnerObjectRemoved 37, and NoHooking shares 21
/// with NoHooks.
/// </summary>
public enum HookCallContext
{
  None,
  Default,
  Move,
  TypeUpdate,
  Rewiring,
  Merge,
  Consistency,
  EntireTarget,
  DiscreteCheck,
  Initialization,
  Copy,
  Replace,
  // The names the callers use: other names of the values above, and the further values they need.
  Standard = Default,
  CalleeRecordsSource = Default,
  Cut = Move,
  Paste = Copy,
  CopyPaste = Copy,
  LocalCopy = Copy,
  MergeCopy = Merge,
  AimObjectMerge = Merge,
  EntireTargetDeletion = EntireTarget,
  Unknown = None,
  UpdateType = TypeUpdate,
  ReplaceBlockType = Replace,
  ConsistencyMaintenance = Consistency,
  Checking = DiscreteCheck,
  DiscreteUserRequest = DiscreteCheck,
  Connector = 12,
  Automatic = 13,
  UserRequest = 14,
  Internal = 15,
  Import = 16,
  Monitoring = 17,
  Api = 18,
  WriteToModel = 19,
  Command = 20,
  NoHooks = 21,
  NoHooking = NoHooks,
  PostInitialization = 22,
  External = 23,
  ToolSets = 24,
  InternalUse = 25,
  Client = 26,
  OriginMS = 27,
  ContractsTest = 28,
  Current = 29,
  DomainObject = 30,
  Offline = 31,
  Edit = 32,
  Exchange = 33,
  DesignTime = 34,
  CreateAutomark = 35,
  ConnectedWiringPinsRemoved = 36,
  ChartInnerObjectRemoved = 37,
}

/// <summary>
/// RegisterForOnline and UnregisterForOnline take the same resource target, client id and
/// notification target.
/// </summary>
public interface ICustomOnlineService
{
  bool IsAutoOnlineModeEnabled(ICoreObject resourceTarget);

  IEnumerable<ICoreObject> GetRelevantTargetsForOnline(ICoreObject resourceTarget);

  void RegisterForOnline(ICoreObject resourceTarget, string clientId, IOnlineNotification notificationTarget);

  void UnregisterForOnline(ICoreObject resourceTarget, string clientId, IOnlineNotification notificationTarget);

  TargetOnlineState GetOnlineState(ICoreObject target);
}

/// <summary>
/// Passwords arrive as SecureString; SetProtection pairs with CanSetProtection, and access is
/// granted or denied through calls without arguments.
/// </summary>
public interface IChartAccessControl
{
  string GetProtection();
  IEsResult CanSetProtection();
  IEsResult SetProtection(string protection);
  bool ValidatePassword(SecureString password);
  bool IsAccessGranted();
  void GrantAccess();
  void DenyAccess();
}

#endregion

/// <summary>
/// Callers read the member with GetMainMember and learn of changes through MainMemberChangedEvent.
/// </summary>
public interface IMainMemberProvider
{
  event EventHandler<EventArgs> MainMemberChangedEvent;
  IDomainObject GetMainMember();
}
#region Foldered object
/// <summary>
/// A folder path is a sequence of names, and MoveTo takes the same shape that GetFolderPath
/// returns.
/// </summary>
public interface IFolderAssociation
{
  IEnumerable<string> GetFolderPath();
  void MoveTo(IEnumerable<string> folderPath);
} 
#endregion

#region ES 1.7


/// <summary>
/// GetPath and GetPathAdapter each take no context, a domain object as context, or a browsing node
/// as context. ParsePath returns the resolved object inside IEsResult, and its relativeOnly flag
/// restricts what it accepts.
/// </summary>
public interface ILogicalPathService
{
    string GetPath(IDomainObject pathObject);

    string GetPath(IDomainObject pathObject, IDomainObject contextObject);

    string GetPath(IDomainObject pathObject, IBrowsable contextNode);

    IPropertyAdapter GetPathAdapter(IDomainObject pathObject);

    IPropertyAdapter GetPathAdapter(IDomainObject pathObject, IDomainObject contextObject);

    IPropertyAdapter GetPathAdapter(IDomainObject pathObject, IBrowsable contextNode);

    IEsResult<IDomainObject> ParsePath(string path, IDomainObject contextObject, bool relativeOnly);
    IEsResult<SplitPathInfo> SplitPath(string path);
    string EscapeName(string name);
    IEnumerable<IBrowsable> GetBrowsablePath(IDomainObject pathObject);
}
/// <summary>
/// Compare works on type infos or on expressions, optionally limited by TypeInfoAspects; string and
/// object values convert through NormalizeValue, ValueToObject and ValueToString.
/// </summary>
public interface IDataTypeTools
{
    IEsResult Compare(IIecTypeInfo typeInfo1, IIecTypeInfo typeInfo2);

    IEsResult Compare(IIecTypeInfo typeInfo1, IIecTypeInfo typeInfo2, TypeInfoAspects aspects);

    IEsResult Compare(IDomainObject expression1, IDomainObject expression2);

    IEsResult Compare(IDomainObject expression1, IDomainObject expression2, TypeInfoAspects aspects);

    IecDataTypeFlags Examine(IecDataType dataType);

    string GetName(IecDataType dataType);

    string GetName(IIecTypeInfo typeInfo);

    string GetName(IIecTypeInfo typeInfo, TypeInfoAspects aspects);

    IEsResult<string> NormalizeValue(IIecTypeInfo typeInfo, string input);

    IEsResult<object> ValueToObject(IecDataType dataType, string input);

    IEsResult<object> ValueToObject(IIecTypeInfo typeInfo, string input);

    string ValueToString(IecDataType dataType, object value);

    string ConvertIecToDisplayValue(IDomainObject expression, string iecValue);

    bool IsCompatible(IecDataType dataType, IecDataType genericDataType);
}


/// <summary>
/// GetMembers returns member infos whose GetTypeInfo returns IIecTypeInfo again, so structured
/// types nest to any depth.
/// </summary>
public interface IIecTypeInfo
{
    IecDataType DataType { get; }

    string DisplayName { get; }

    IList<string> GetSubrange();

    IList<int> GetBounds();

    IList<IIecTypeMemberInfo> GetMembers();
}
public interface IIecTypeMemberInfo
{
    string Name { get; }

    IIecTypeInfo GetTypeInfo();
}

#region Determine Icon Strip
#region Determine Icon Strip
/// <summary>
/// EventCycleId is exposed as an integer; Refresh takes a scope object.
/// </summary>
public interface IDisplayControlService
{
    int EventCycleId { get; }

    void Refresh(IDomainObject scope);

    void SuppressSelection(IDomainObject obj);
}



#endregion
/// <summary>
/// Property values are fetched by integer id and returned untyped; ObjectChangedEvent announces
/// changes.
/// </summary>
public interface IObjectInfo
{
    event EventHandler<EventArgs> ObjectChangedEvent;

    int TypeId { get; }

    object GetPropertyValue(int id);
}
#endregion

/// <summary>
/// Entry point that hands out the data type, path, display control and type update services and
/// offers resource creation, delete, copy and move, each with a Can query. Compound operations are
/// begun and committed by name.
/// </summary>
public interface IFunctionChartsFrame
{
    Version Version { get; }

    IDataTypeTools DataTypeTools { get; }

    ILogicalPathService LogicalPathService { get; }


    IDisplayControlService DisplayControlService { get; }

    ITypeUpdateService TypeUpdateService { get; }

    IDomainObject GetResource(object contextObject);

    ICreationResult CanCreateResource(object contextObject, string targetSystemName, ObjectParams objectParams);

    ICreationResult CreateResource(object contextObject, string targetSystemName, ObjectParams objectParams);

    IDomainObject MapToDomainObject(object obj);

    ICoreObject GetTarget(IDomainObject obj);

    ILocationNavigator GetLocationNavigator(object destination, object contextObject, string view = null);

    IEsResult CanDelete(IEnumerable objs);

    IEsResult CanDelete(IEnumerable objs, DeletionParams deletionParams);

    IEsResult Delete(IEnumerable objs);

    IEsResult Delete(IEnumerable objs, DeletionParams deletionParams);

    IEsResult CanCopy(CopyMoveParams copyMoveParams);

    IEsResult Copy(CopyMoveParams copyMoveParams);

    IEsResult CanMove(CopyMoveParams copyMoveParams);

    IEsResult Move(CopyMoveParams copyMoveParams);

    void BeginCompoundOperation(string name);

    void CommitCompoundOperation(string name);

    IEnumerable<object> GetSourcesForMasterCopy(IEnumerable<object> selection);

    void ProvideClipboardData(object selection, IFormatterCache formatterCache, bool byRef);

    IDomainObjectType GetObjectType(int typeId);
}

/// <summary>
/// GetSubItems returns a disposable collection of further display items, forming a tree.
/// </summary>
public interface IDisplayItem : IObjectInfo
{
    string Id { get; }

    IDisplayItemCollection GetSubItems();
}

/// <summary>
/// Being IDisposable, a collection obtained from GetSubItems is meant to be disposed by its caller.
/// </summary>
public interface IDisplayItemCollection :
   ICollection<IDisplayItem>,
   IEnumerable<IDisplayItem>,
   IEnumerable,
   IDisposable
{
    // This collection does not provide index based access, because it might change concurrently

    event EventHandler<EventArgs> CollectionChangedEvent;
}
#region Online Data Exchange

/// <summary>
/// DisplayString is the only member, so an address is otherwise opaque to callers.
/// </summary>
public interface IOnlineAddress
{
    string DisplayString { get; }
}

/// <summary>
/// Converts in both directions between a string target value and an object semantic value.
/// </summary>
public interface IOnlineValueConverter
{
    string ConvertToTargetValue(object semanticValue);

    object ConvertToSemanticValue(string targetValue);
}

/// <summary>
/// Extends IEsResult with the address read, the IEC value as a string, a timestamp and an integer
/// ValidTime.
/// </summary>
public interface IOnlineValueResult : IEsResult
{
    IOnlineAddress OnlineAddress { get; }

    string IecValue { get; }

    DateTime Timestamp { get; }

    int ValidTime { get; }
}

/// <summary>
/// Read takes no arguments, so the addresses it reads must be supplied through Add beforehand.
/// </summary>
public interface IOnlineSingleReader : IDisposable
{
    void Add(IOnlineAddress onlineAddress);

    IEnumerable<IOnlineValueResult> Read();
}

public interface IOnlineSingleWriter : IDisposable
{
    IOnlineValueResult WriteVariable(IOnlineAddress onlineAddress, string value);
}

/// <summary>
/// Addresses are added or removed, and Start takes the callback for updates; Modify and Stop take
/// no arguments.
/// </summary>
public interface IOnlineCyclicReader : IDisposable
{
    void Add(IOnlineAddress onlineAddress);

    void Remove(IOnlineAddress onlineAddress);

    void Start(OnlineValueCallback updateCallback);

    void Modify();

    void Stop();
}
#endregion

/// <summary>
/// BaseMeta links to another ITargetMeta and IsAbstract marks a meta, giving a chain of target
/// metas. Files, string resources and images are fetched by key or path.
/// </summary>
public interface ITargetMeta
{
    string Name { get; }
    bool IsAbstract { get; }

    ITargetMeta BaseMeta { get; }
    
    string Directory { get; }
    string SettingsPath { get; }
    IPackageContainer PackageContainer { get; }

    TargetFeatures Features { get; }

    string LoadableObjectType { get; }

    bool IsResponsible(IObjectTypeInfo targetTypeInfo, string targetSubtype);
    MultiLanguageString GetDisplayName();
    MultiLanguageString GetStringResource(string key);
    ImageResource GetImageResource(string key);
    Stream OpenFile(string subDirectory, string file);
    ITargetFileSet GetFileSet(string subDirectory, string filter);
    ICustomSettingsService GetSettingsService(IWorkingContext workingContext);
}
/// <summary>
/// Exposes file names as strings with a count, a membership test, an integer priority per file and
/// a Stream opener.
/// </summary>
public interface ITargetFileSet : IEnumerable<string>, IEnumerable, IDisposable
{
    int Count { get; }

    bool Contains(string file);

    int GetPriority(string file);

    Stream Open(string file);
}
/// <summary>
/// Target metas are found by system name or by context object; DetermineValidTargetSystems and
/// IsValidTargetSystem check a target against target systems.
/// </summary>
public interface ITargetBroker
{
    ITargetMeta GetTargetMeta(string targetSystemName);

    ITargetMeta GetTargetMeta(object contextObject);

    TargetSystem GetTargetSystem(ICoreObject target, string targetSystemName);

    TargetSystem GetTargetSystem(object contextObject);

    IList<ITargetMeta> DetermineValidTargetSystems(ICoreObject target);

    bool IsValidTargetSystem(ICoreObject target, string targetSystemName);

    TargetSystem LoadProjectScopeTargetSystem(string targetSystemName);
}

/// <summary>
/// Receives a target meta together with the configuration object to adjust.
/// </summary>
public interface ITargetMetaConfigurator
{
  void AdjustConfiguration(ITargetMeta targetMeta, TargetMetaConfiguration configuration);
}

/// <summary>
/// Builds a TargetSystem from a target meta and the core object of the target.
/// </summary>
public interface ITargetSystemFactory
{
  TargetSystem CreateTargetSystem(ITargetMeta targetMeta, ICoreObject target);
}

#endregion
