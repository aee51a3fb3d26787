/*
 * Represents one member of a variable as a parameter record stored under its parent's micro
 * object. Type-level data such as data type, bounds, subrange, default flags and name come from a
 * linked IOVariable, and only instance overrides are stored locally. ApplyData binds an instance
 * to its IOVariable and member number, either from the constructor or by mapping the parent's
 * ParameterInfo back to an I/O index. Builder adds numbered instances to extensible I/Os and keeps
 * the parent's instance count in step. Forcing state climbs the parent chain as cumulative Forcing
 * and ForcingActive flags, and reference changes clear values and forcing down the member tree.
 * The nested attribute classes decide, per attribute id, whether a value comes from the
 * IOVariable, the parameter record or both, while MergeId and ForcingSettingsList address members
 * by their chain of child indices.
 */
using System.Collections.Generic;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private {
/// <summary>
/// Acts as its own type info, type member info and wiring connector, so GetTypeInfo, the explicit
/// IIecTypeMemberInfo.GetTypeInfo and GetService for the wiring editor interfaces all return this
/// same instance.
/// </summary>
internal sealed class VariableMember : Variable,IIecTypeInfo,IIecTypeMemberInfo,IWiringEditorConnector {
/// <summary>
/// Attribute ids are shared between ReadValue/WriteValue calls here and the Implements attributes
/// on the nested classes, so changing one value moves every use of that attribute at once.
/// </summary>
const int NameAttributeId=1;
const int CommentAttributeId=3;
const int DataTypeAttributeId=9;
const int DataTypeBoundsAttributeId=10;
const int SectionTypeAttributeId=11;
const int ValueAttributeId=12;
const int UnitAttributeId=13;
const int InvisibleAttributeId=14;
const int ForTestAttributeId=15;
const int VariableFlagsAttributeId=20;
const int DataTypeSubrangeAttributeId=21;
const int DataTypeDisplayNameAttributeId=22;
const int FirstNumberAttributeId=23003;
const int DeclaredDataTypeAttributeId=23004;
const int ForcingEnabledAttributeId=15001;
const int ForcingActiveAttributeId=15002;
const int ForceValueAttributeId=15003;
const int DisabledAttributeId=27001;
/// <summary>
/// Relation ids follow the same rule: the nested relation classes register under these values and
/// the methods above look members up through them.
/// </summary>
const int MembersRelationId=502;
const int PersistedMembersRelationId=505;
const int IOAssignmentsAsSourceRelationId=15501;
const int IOAssignmentsAsSinkRelationId=15502;
const int HardReferencesRelationId=15503;
const int TypeObjectRelationId=25501;
const int TypeIOVariableRelationId=27501;
/// <summary>
/// Type-level object for this member; it stays null until the constructor or ApplyData sets it, and
/// HasValidData reports false while it is null.
/// </summary>
IOVariable m_IOVariable;
/// <summary>
/// Instance number within an extensible I/O; 0 marks the plain member, whose name IsValueInherited
/// and NameAttribute take unchanged from the IOVariable.
/// </summary>
int m_Number;
/// <summary>
/// A member counts as deleted when its host is deleted or when it is no longer linked in the
/// parent's Parameters relation; without micro data the base decision is used.
/// </summary>
public override bool IsDeleted {
get{
IMicroObject microData=(RawData as IMicroObject);
if(microData==(null))
return base.IsDeleted;
if(microData.Host.IsDeleted)
return true;
// IndexOfLink gives a negative result once the link is gone, which marks the member deleted even
// while its micro object still exists.
IMicroObject microParent=(DataHelper .ToMicroObject (Parent .RawData));
return (microParent.IndexOfLink (ParameterParentData .Relations.Parameters,microData)<0);}}
/// <summary>
/// Leaves m_IOVariable unset, so ApplyData must derive it from the parent's parameter info.
/// </summary>
public VariableMember (){}

/// <summary>
/// Used by Builder, which already knows the IOVariable and number; ApplyData then skips the
/// ParameterInfo lookup.
/// </summary>
public VariableMember (IOVariable ioVariable,int number)
{
	m_IOVariable=ioVariable;
	m_Number=number;
}
public override void ApplyData (DomainImplementation implementation,object data) {
// Passing null and -1 lets the four-argument overload find both the parent and the parameter index
// on its own.
ApplyData (implementation,data,(null),-(1));}

/// <summary>
/// When the IOVariable is not yet known, the parent comes from the micro parent or from
/// domainParent, its type micro object supplies the IOVariables, and ParameterInfo maps this
/// parameter's position to an I/O index and member number. A missing mapped parent or type object
/// makes the method return without applying the parent or the data.
/// </summary>
public void ApplyData (DomainImplementation implementation,object data,DomainObject domainParent,int parameterIndex){
if(m_IOVariable==(null)){
IMicroObject microData=(IMicroObject)data;
IMicroObject microParent;
if(domainParent==(null)){
microParent=microData .GetParent ();
domainParent=(DomainFactory .Map <DomainObject >(microParent));
if(domainParent==(null))
return;
// ResolveLinkTarget receives this object and the value 25 as they stand; its result serves as the
// parent from here on.
domainParent=(domainParent .ResolveLinkTarget (this,25));}
else
microParent=(DataHelper .ToMicroObject (domainParent .RawData));
IMicroObject microTypeData=((Variable )domainParent).GetTypeMicroObject ();
if(microTypeData==(null))
return;
// A negative index means the caller did not know the position, so it is looked up in the parent's
// Parameters links.
if(parameterIndex<(0))
parameterIndex=microParent .IndexOfLink (ParameterParentData .Relations.Parameters,microData);
ParameterInfo info=ParameterInfo .Read (microParent);
// CalcIOIndex also fills m_Number through the out parameter, so the member number is set here
// without a separate assignment.
int ioIndex=info .CalcIOIndex (parameterIndex,out m_Number);
IMicroObject microIOObject=microTypeData .GetLinkedObject (IOVariableParentData .Relations.IOVariables,ioIndex);
m_IOVariable=(DomainFactory .Map <IOVariable >(microIOObject,true));}
// domainParent is still null only when the IOVariable was already known and the caller passed no
// parent; then the current parent is kept.
if(!(domainParent==(null)))
ApplyParent (domainParent);
// A null implementation is replaced by the one the parent's factory provides for this concrete
// type.
base.ApplyData ((implementation ?? Parent.Factory.GetImplementation (GetType ())),data);}
/// <summary>
/// Reads return null for a deleted instance, while writes first reactivate a deleted instance under
/// the parent's Parameters relation, so writing to a removed member brings its record back.
/// </summary>
public override object GetData (bool forWrite) {
IMicroObject microData=(RawData as IMicroObject);
if(microData==(null))
return RawData;
if(forWrite){
if(microData .IsDeleted){
// The parent's data is fetched for write first, so the parent itself is active before this
// instance is attached to it again.
IMicroObject microParent=(DataHelper .ToMicroObject (Parent .GetData (true)));
microParent.Context.ActivateInstance (microData,microParent,ParameterParentData .Relations.Parameters);}
return microData;}
else
if(!(microData .IsDeleted))
return microData;
return null;}
public override bool HasValidData () {
return !(m_IOVariable==(null));}
public override Siemens.Automation.ObjectFrame.ICoreObject GetContextCoreObject () {
return Parent .GetContextCoreObject ();}
/// <summary>
/// The merge id combines the owning invocation's id with child indices; see MergeId.Create.
/// </summary>
public override DomainMergeId GetMergeId () {
return (MergeId.Create (this));}
/// <summary>
/// When this member holds forcing, clearing the parent's cumulative flags and the organization
/// unit's flag is deferred until after the delete, when this member no longer counts among the
/// parent's persisted members. The organization unit is captured now, before the delete runs.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult PrepareDelete (DeleteSet deleteSet) {
if(ContainsForcing ()){
OrganizationUnit orgUnit=(GetRepresentative () as OrganizationUnit);
deleteSet .OnPostDelete (delegate (){
VariableMember variableParent=(Parent as VariableMember);
if(variableParent!=(null)){
variableParent .WriteCumulativeFlag (false,VariableFlags .Forcing );
variableParent .WriteCumulativeFlag (false,VariableFlags .ForcingActive );}
if(orgUnit!=(null))
OrganizationUnit .TryResetForcingFlag (orgUnit .MicroObject);});}
// Trend watch values of this member are removed in every case, not only when forcing is present.
Siemens.Welrator.FunctionCharts.Logic.Common.TrendWatchHelper.DeleteWatchValuesOfVariable (MicroObject);
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.OK;}
/// <summary>
/// Decrements the instance count stored for this member's I/O in the parent's ParameterInfo before
/// the base delete; for example an extensible I/O with 3 instances drops to 2. An empty
/// ParameterInfo or an I/O without an entry leaves the counts untouched.
/// </summary>
public override void ExecuteDelete () {
IMicroObject parentData=(Parent .MicroObject);
ParameterInfo info=(ParameterInfo .Read (parentData));
if(!(info .IsEmpty ())){
int ioIndex=(m_IOVariable .GetIOIndex ());
int entryIndex=(info .FindEntry (ioIndex));
if(entryIndex>=(0)){
int oldCount=(info .GetInstanceCount (entryIndex));
info .SetInstanceCount (entryIndex,(oldCount-(1)));
info .Write (parentData);}}
base.ExecuteDelete ();}
public override Siemens.Welrator.FunctionCharts.Logic.Interfaces.IIecTypeInfo GetTypeInfo () {
return this;}
/// <summary>
/// A sink assignment from a partner that is not a SymbolicReference resets the stored value, and
/// forcing is always checked. Outside merge operations, a generic declared type combined with a
/// partner offering a valid non-generic type schedules an overload selection job for the enclosing
/// VariableRoot.
/// </summary>
public override void OnReferenceAdding (RefTypes type,Expression partner) {
OnReferenceChange ((((type==(RefTypes.SinkAssignment ))&&(!((partner is SymbolicReference)))))?true:false,true,true);
if(!(Monitor .HasConstraints (OperationConstraints .Merge))){
// The type is read from the IOVariable, so the check uses the type declaration rather than any
// instance override.
TypeDef oldType=(TypeDef .Lookup (m_IOVariable .ReadValue (DataTypeAttributeId)));
if(oldType.IsGeneric){
TypeDef newType=(TypeDef .Lookup ((object)Tools.GetService <IIecTypeInfo >(((System.IServiceProvider )partner))));
if((newType.IsValid)&&(!(newType.IsGeneric)))
Monitor .ScheduleMaintenanceJob (new Private.Replace.OverloadSelectionJob (Parent.Find<VariableRoot>(true)),null);}}}
/// <summary>
/// Removing a reference never resets the value but does clear forcing. Outside merges, an overload
/// selection job is scheduled when the declared type is not VOID and differs from the current data
/// type.
/// </summary>
public override void OnReferenceRemoved (RefTypes type,bool hooksEnabled) {
OnReferenceChange (false,true,hooksEnabled);
if(!(Monitor .HasConstraints (OperationConstraints .Merge))){
IecDataType oldType=((IecDataType )m_IOVariable .ReadValue (DeclaredDataTypeAttributeId));
if(((int)(oldType))!=((int)(IecDataType .VOID)))
if(!(oldType.Equals (m_IOVariable .ReadValue (DataTypeAttributeId))))
Monitor .ScheduleMaintenanceJob (new Private.Replace.OverloadSelectionJob (Parent.Find<VariableRoot>(true)),null);}}
/// <summary>
/// Records the enabled forcing settings of this member and its whole member tree, with index paths
/// relative to this member. Returns null when none are found, otherwise a delegate that reapplies
/// them to an object with the same member layout.
/// </summary>
public override System.Func<Siemens.Welrator.ES.Interfaces.IDomainObject,Siemens.Welrator.ES.ErrorHandling.IEsResult> SaveReferenceRelatedState (RefTypes
type) {
ForcingSettingsList fsList=(new ForcingSettingsList ());
fsList .Save (this,new System.Collections.Generic.List <int >());
if(fsList.Count==(0))
return null;
return (new System.Func <Siemens.Welrator.ES.Interfaces.IDomainObject ,Siemens.Welrator.ES.ErrorHandling.IEsResult >(fsList.Restore));}
/// <summary>
/// Invisible members have no positionable when visibility counts; otherwise the statement of the
/// enclosing VariableRoot stands in for them.
/// </summary>
public override IPositionable GetAssociatedPositionable (RefTypes type,bool respectVisibility) {
if((respectVisibility)&&(((bool)(GetAttribute (InvisibleAttributeId))))){
return null;}
return (Parent.Find<VariableRoot>(true).Statement);}
public override IMicroObject GetTypeMicroObject () {
return m_IOVariable.MicroObject;}
/// <summary>
/// Follows the type relation to the IOVariable and returns that object's members, or null when no
/// IOVariable is linked.
/// </summary>
public override Siemens.Welrator.ES.Interfaces.IDomainObjectCollection GetIOVariables (Siemens.Welrator.ES.Interfaces.DomainCollectionParams
collectionParams) {
DomainObject varIO=(GetLinkedObject (TypeIOVariableRelationId));
return varIO?.GetLinkedObjects (MembersRelationId,collectionParams);}
protected override Siemens.Automation.Basics.DataBinding.IPropertyContainer CreatePropertyContainer () {
return (new PropertyContainerVariableMember (this));}
/// <summary>
/// Subscribes to its own changes, to every VariableMember ancestor up to the first parent of
/// another type, and to its IOVariable. m_IOVariable must be set before events are enabled because
/// it is dereferenced here.
/// </summary>
protected override void EnableEvent () {
base .EnableEvent ();
AddDataEventListener (new DataEventSource .Callback (OnDataChanged));
VariableMember curElement=(this);
while((curElement=(curElement .Parent as VariableMember))!=(null)){
curElement.AddDataEventListener (new DataEventSource .Callback (OnParentDataChanged));}
m_IOVariable .AddDataEventListener (new DataEventSource .Callback (OnIOVariableDataChanged));}
/// <summary>
/// Removes the same listeners using new delegate instances, which compare equal to the added ones
/// because they wrap the same method and target.
/// </summary>
protected override void DisableEvent () {
RemoveDataEventListener (new DataEventSource .Callback (OnDataChanged));
VariableMember curElement=(this);
while((curElement=(curElement .Parent as VariableMember))!=(null)){
curElement.RemoveDataEventListener (new DataEventSource .Callback (OnParentDataChanged));}
m_IOVariable .RemoveDataEventListener (new DataEventSource .Callback (OnIOVariableDataChanged));
base .DisableEvent ();}
/// <summary>
/// Converts the stored value text from the old data type to the new one after touching the
/// parameter data for write, clears unit and test flag when the new type has none, and turns
/// forcing off. A failed Touch is returned as is with both out values null; without a micro object
/// nothing changes and OK is returned.
/// </summary>
public Siemens.Welrator.ES.ErrorHandling.IEsResult AdjustAttributes (IIecTypeInfo oldTypeInfo,IIecTypeInfo newTypeInfo,out string oldValue,out string newValue) {
oldValue=(null);
newValue=(null);
IMicroObject micro=(MicroObject);
if(!(micro==(null))){
Siemens.Welrator.ES.ErrorHandling.IEsResult result=(Touch (Siemens.Welrator.FunctionCharts.Targets.AccessArea .ParameterDataRW ,null));
if(!(result.IsOK)){
return result;}
oldValue=((string)(micro .GetAttribute (ParameterData .Attributes.Value)));
// A null old value means no instance override exists, so newValue stays null and nothing is
// written.
if(oldValue!=(null)){
newValue=(ValueFormatter .ConvertValue (oldTypeInfo.DataType,oldValue,newTypeInfo.DataType,newTypeInfo
.GetBounds (),newTypeInfo .GetSubrange ()));
micro .SetAttribute (ParameterData .Attributes.Value,newValue);}
if(!(TypeDef .HasUnit (newTypeInfo.DataType)))
micro .SetAttribute (ParameterData .Attributes.Unit,(null));
if(!(TypeDef .HasValue (newTypeInfo.DataType)))
micro .SetAttribute (ParameterData .Attributes.ForTest,(null));
// Forcing is switched off on every type change, whether or not a value was converted.
DisableForcing ();}
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.OK;}
/// <summary>
/// Example: ioName "IN", number 3 and firstNumber 1 give "IN3", while firstNumber 0 gives "IN2".
/// The invariant culture keeps the digits independent of the user's locale.
/// </summary>
public static string GenerateName (string ioName,int number,int firstNumber) {
return ioName+((number+firstNumber-(1)).ToString (System.Globalization.CultureInfo.InvariantCulture));}
/// <summary>
/// Wiring editor interfaces resolve to this object, tooltip and clipboard sources are created on
/// each request, and every other type falls through to the base.
/// </summary>
public override object GetService (System.Type serviceType) {
if((serviceType==(typeof (IWiringEditorBase )))||
(serviceType==(typeof (IWiringEditorObject )))||
(serviceType==(typeof (IWiringEditorConnector ))))return this;
else
if(serviceType==(typeof (IEsVariableTooltipItem )))return EsVariableTooltipItem .Create (this,GetRepresentative (),false);
else
if(serviceType==(typeof (Siemens.Automation.CommonServices.ClipboardService.IClipboardSource)))
return (new DomainClipboardSource (this,(System.Windows.Forms.DragDropEffects.Copy|System.Windows.Forms.DragDropEffects.Link),(null)));
return base .GetService (serviceType);}
public Siemens.Welrator.FunctionCharts.Logic.Interfaces.IecDataType DataType {
get{return (m_IOVariable .DataType);}}
/// <summary>
/// A display name stored on the instance overrides the one from the IOVariable.
/// </summary>
public string DisplayName {
get{
string dpname=((string)(ReadValue (DataTypeDisplayNameAttributeId)));
if(dpname==(null))
dpname=(m_IOVariable.DisplayName );
return dpname;}}
public System.Collections.Generic.IList <string >GetSubrange () {
return m_IOVariable .GetSubrange ();}
public System.Collections.Generic.IList <int >GetBounds () {
return m_IOVariable .GetBounds ();}
/// <summary>
/// The members are copied into an array, so the collection can be disposed before the method
/// returns.
/// </summary>
System.Collections.Generic.IList <IIecTypeMemberInfo >IIecTypeInfo .GetMembers () {
using(Siemens.Welrator.ES.Interfaces.IDomainObjectCollection members=GetLinkedObjects (MembersRelationId,null)){
VariableMember[] parameters=(new VariableMember [members.Count]);
members .CopyTo (parameters,0);
return parameters;}}
string IIecTypeMemberInfo .Name {
get{return Name;}}
IIecTypeInfo IIecTypeMemberInfo .GetTypeInfo () {
return this;}
public IOVariable IOVariable {
get{return m_IOVariable;}}
public int Number {
get{return m_Number;}}
/// <summary>
/// Name is inherited only for member 0, because numbered members receive generated names. Locally
/// overridable attributes are inherited while no override is stored, type attributes including ids
/// 16 and 17 are always inherited, and any other id reports false.
/// </summary>
public override bool IsValueInherited (int attributeId) {
switch(attributeId){
case NameAttributeId:
return (m_Number==(0));
case ValueAttributeId:
case UnitAttributeId:
case InvisibleAttributeId:
case ForTestAttributeId:
case VariableFlagsAttributeId:
case DataTypeDisplayNameAttributeId:
return (ReadValue (attributeId)==(null));
case DataTypeAttributeId:
case DataTypeBoundsAttributeId:
case SectionTypeAttributeId:
case 16:
case 17:
case DataTypeSubrangeAttributeId:
return true;}
return false;}
bool IWiringEditorBase .IsDeleted {
get{return IsDeleted;}}
WiringEditorObjectType IWiringEditorBase .ObjectType {
get{
if(ConnectorHelper .IsSource (this))
return WiringEditorObjectType .Source;
// Source or sink is decided by ConnectorHelper from this member, not from a stored value.
return WiringEditorObjectType .Sink;}}string IWiringEditorBase .MsaaName {
get{return Name;}}
string IWiringEditorBase .MsaaValue {
get{return (System.String .Empty);}}
IWiringEditorBase IWiringEditorBase .GetParent () {
return (Parent as IWiringEditorBase);}
IWiringEditorDiagram IWiringEditorBase .GetDiagram () {
return ((IWiringEditorBase)Parent.Find<VariableRoot>(true)).GetDiagram ();}
object IWiringEditorBase .GetSelectionObject () {
return (new DomainContext (this,GetRepresentative (),"DataFlow",(null)));}
Siemens.Automation.CommonServices.ILocationNavigator IWiringEditorBase .GetLocationNavigator () {
return (Frame .GetLocationNavigator (this,null,"DataFlow"));}
/// <summary>
/// The default layout type comes from the IOVariable's flags and this member's invisibility. A
/// layout property on the container, if present, supplies name, description and type while keeping
/// that default.
/// </summary>
IWiringEditorLayout IWiringEditorBase .GetLayout () {
VariableFlags ioFlags=((VariableFlags )(m_IOVariable .GetAttribute (VariableFlagsAttributeId)));
bool varInvisible=((bool)(GetAttribute (InvisibleAttributeId)));
string defaultLayoutType=(WiringEditorIOFilter .GetLayoutDefaultType (ioFlags,varInvisible));
ObjectLayout invObjLayout=(PropertyContainer ["FunctionCharts.Layout"]?.PropertyValue as ObjectLayout);
if(invObjLayout==(null))
return (new WiringEditorLayout (defaultLayoutType));
return (new WiringEditorLayout (invObjLayout .LayoutName,defaultLayoutType,invObjLayout .Description,invObjLayout
.LayoutType));}
/// <summary>
/// Location and size are fixed at -1,-1 and the setters discard their values, so this member
/// carries no position of its own.
/// </summary>
System.Drawing.Point IWiringEditorObject .DisplayLocation {
get{return (new System.Drawing.Point (-(1),-(1)));}set{}}
System.Drawing.Size IWiringEditorObject .DisplaySize {
get{return (new System.Drawing.Size (-(1),-(1)));}set{}}
bool IWiringEditorObject .SelectAfterAdd {
get{return (false);}}
/// <summary>
/// Only an unfiltered request (filterType 0) returns children, limited to the views that pass
/// WiringEditorIOFilter.Condition.
/// </summary>
IWiringEditorCollection IWiringEditorObject .GetChildren (WiringEditorObjectType filterType) {
if(filterType!=0)
return null;
Siemens.Welrator.ES.Interfaces.IDomainObjectCollection collection=(GetLinkedObjects (MembersRelationId,(new Siemens.Welrator.ES.Interfaces.DomainCollectionParams (Siemens.Welrator.ES.Interfaces.DomainCollectionKind .Views,(new WiringEditorIOFilter.Condition ()))
)));
return (new WiringEditorCollection (collection,(new System.Converter <Siemens.Welrator.ES.Interfaces.IDomainObject ,IWiringEditorBase >(WiringEditorCollection.DirectConverter
))));}
bool IWiringEditorConnector .CanConnect (IWiringEditorConnector target,IWiringEditorConnection connection,bool replace) {
return (WiringEditorConnection .CanCreate (this,target,connection,replace));}
bool IWiringEditorConnector .Connect (IWiringEditorConnector target,IWiringEditorConnection connection,bool replace) {
return (WiringEditorConnection .Create (this,target,connection,replace));}
System.Collections.Generic.IEnumerable <IWiringEditorConnection >IWiringEditorConnector .GetConnections () {
bool varIsSource=(ConnectorHelper .IsSource (this));
return (WiringEditorConnection .NewAdaptedConnections (this,varIsSource));}
/// <summary>
/// Local lookups return this member; remote-only lookups get null.
/// </summary>
object IWiringEditorConnector .GetTargetObject (bool remoteOnly) {
if(!(remoteOnly))
return (this);
return null;}
/// <summary>
/// Inverts the boolean property; a missing property or a non-boolean value leaves it unchanged.
/// </summary>
void IWiringEditorConnector .ToggleTestMode () {
Siemens.Automation.Basics.DataBinding.IPropertyAdapter propAdapter=((PropertyContainer) ["FunctionCharts.ForTestFirstMember"]);
if((propAdapter!=(null))){
object propValue=(propAdapter .PropertyValue);
if(propValue is bool)
propAdapter.PropertyValue =(!((bool)(propValue)));}}
/// <summary>
/// True only when target metadata exists, the LD connection-by-text feature bit is set and this
/// member is a sink rather than a source.
/// </summary>
bool IWiringEditorConnector .SupportsTextualConnections () {
TargetMeta targetMeta=(GetTargetMeta ());
return (!(targetMeta==(null)))&&((((long)(targetMeta .Features))&((long)(TargetFeatures .LDConnectionByText 
))) !=(((long)(0))))&&(!(ConnectorHelper .IsSource (this)));}
/// <summary>
/// Walks down the member tree, taking the child at each index in turn. Example: indices [2,0] take
/// the third member, then its first member. An index past the end returns null, and an empty list
/// returns the starting variable.
/// </summary>
static Variable ResolveParameterIndices (Variable variable,System.Collections.Generic.IList <int >parameterIndices) {
for(int i=(0);i<(parameterIndices.Count);++i){
using(Siemens.Welrator.ES.Interfaces.IDomainObjectCollection children=(variable.GetLinkedObjects (MembersRelationId,null))){
int childIndex=(parameterIndices [i]);
if(childIndex>=(children.Count))
return null;
variable=((Variable )(children [childIndex]));}}
return variable;}
/// <summary>
/// Reads only the locally stored flags, so the IOVariable's defaults do not count; a null override
/// means no forcing.
/// </summary>
bool ContainsForcing () {
object defaultFlags=(ReadValue (VariableFlagsAttributeId));
return !(defaultFlags==(null))&&((((VariableFlags )(defaultFlags)) & VariableFlags.Forcing )!=(0));}
/// <summary>
/// Clears enabled state, active state and force value, recomputes both cumulative flags up the
/// parent chain, then tells the organization unit that the forced expression is gone.
/// </summary>
void DisableForcing () {
WriteValue (ForcingEnabledAttributeId,false);
WriteCumulativeFlag (false,VariableFlags .Forcing );
WriteValue (ForcingActiveAttributeId,null);
WriteCumulativeFlag (false,VariableFlags .ForcingActive );
WriteValue (ForceValueAttributeId,null);
OrganizationUnit .OnForcedExpressionRemoved (MicroObject);}
/// <summary>
/// Recurses into persisted members with the same settings. checkForcing is turned off when this
/// member lacks the Forcing flag; since that flag is cumulative, no member below can force, and the
/// recursion then continues only if resetValue is true.
/// </summary>
void OnReferenceChange (bool resetValue,bool checkForcing,bool hooksEnabled) {
if(resetValue)
WriteValue (ValueAttributeId,(null));
if(checkForcing){
if(ContainsForcing ()){
if((true.Equals (ReadValue (ForcingEnabledAttributeId)))){
DisableForcing ();
// The implicit change of ForcingEnabled is reported through an AttributeJob only when hooks are
// enabled.
if(hooksEnabled){
(new AttributeJob (this,ForcingEnabledAttributeId)).ImplicitChange ();}}}
else
checkForcing=(false);}
if((resetValue )||(checkForcing))
using(Siemens.Welrator.ES.Interfaces.IDomainObjectCollection children=(GetLinkedObjects (PersistedMembersRelationId,null))){
foreach(VariableMember child in children){
child.OnReferenceChange (resetValue,checkForcing,hooksEnabled);}}}
/// <summary>
/// Collects the hints for the scheduled event: every non-default attribute when the object was
/// created, the value attribute and id 504 when references changed, and the members relation when
/// members changed.
/// </summary>
void OnDataChanged (Siemens.Welrator.ES.Interfaces.IDomainObject obj,DataEventSource.Reasons reasons,System.Collections.Generic.IEnumerable
<Siemens.Welrator.ES.Interfaces.DomainAttributeEventArgs >attributeChanges,System.Collections.Generic.IEnumerable <int >linkChanges) {
System.Collections.Generic.List<Siemens.Welrator.ES.Interfaces.DomainAttributeEventArgs>newHints=GetScheduledHints ();
if((reasons& DataEventSource.Reasons.ObjectCreated)!=0)
DomainHelper .AddAttributeHintsForNonDefaultValues (newHints,this);
if(HaveReferencesChanged (reasons,linkChanges)){
DomainHelper .AddAttributeHint (newHints,new Siemens.Welrator.ES.Interfaces.DomainAttributeEventArgs
(ValueAttributeId));
DomainHelper .AddAttributeHint (newHints,new Siemens.Welrator.ES.Interfaces.DomainAttributeEventArgs
(504));}
if(Expression .HaveMembersChanged (reasons,linkChanges))
DomainHelper .AddAttributeHint (newHints,new Siemens.Welrator.ES.Interfaces.DomainAttributeEventArgs
(MembersRelationId));
ScheduleEvent (newHints);}
/// <summary>
/// An ancestor being deleted or changing its references can change this member's value, because
/// ValueAttribute hides the value while a parent is a source-assignment target.
/// </summary>
void OnParentDataChanged (Siemens.Welrator.ES.Interfaces.IDomainObject obj,DataEventSource.Reasons reasons,System.Collections.Generic.IEnumerable
<Siemens.Welrator.ES.Interfaces.DomainAttributeEventArgs >attributeChanges,System.Collections.Generic.IEnumerable <int >linkChanges) {
if(((((reasons )& DataEventSource.Reasons.ObjectDeleted)) !=0)||(((VariableMember )(obj)).HaveReferencesChanged
(reasons,linkChanges))){
System.Collections.Generic.List<Siemens.Welrator.ES.Interfaces.DomainAttributeEventArgs>newHints=GetScheduledHints ();
DomainHelper .AddAttributeHint (newHints,new Siemens.Welrator.ES.Interfaces.DomainAttributeEventArgs
(ValueAttributeId));
ScheduleEvent (newHints);}}
/// <summary>
/// Any attribute change on the IOVariable schedules an event without specific hints.
/// </summary>
void OnIOVariableDataChanged (Siemens.Welrator.ES.Interfaces.IDomainObject obj,DataEventSource.Reasons reasons,System.Collections.Generic.IEnumerable
<Siemens.Welrator.ES.Interfaces.DomainAttributeEventArgs >attributeChanges,System.Collections.Generic.IEnumerable <int >linkChanges) {
if(((((reasons )& DataEventSource.Reasons.AttributeChanged)) !=0))
ScheduleEvent (null);}
/// <summary>
/// Casts to VariableMember, so callers must pass members only.
/// </summary>
static object GetIOValue (DomainObject varMember,int attributeId) {
return ((VariableMember )(varMember)).IOVariable .GetAttribute (attributeId);}
/// <summary>
/// Uses only the IOVariable's flags; a local flags override is not considered.
/// </summary>
static bool IsArrayMember (DomainObject varMember) {
VariableFlags flags=((VariableFlags )(GetIOValue (varMember,VariableFlagsAttributeId)));
return ((flags & VariableFlags .Field ) !=0);}
/// <summary>
/// Sets the flag when asked or when any persisted child still has it, writes only when the stored
/// flags change, and then repeats the step on the parent. Example: clearing Forcing on a member
/// whose sibling still forces leaves the parent's flag set, because the parent's HasMemberWithFlag
/// finds that sibling.
/// </summary>
void WriteCumulativeFlag (bool value,VariableFlags flag) {
value=(value || HasMemberWithFlag (flag));
object defaultFlagsValue=(ReadValue (VariableFlagsAttributeId));
VariableFlags defaults=((defaultFlagsValue !=(null))?((VariableFlags )(defaultFlagsValue)):VariableFlags
.None );
VariableFlags newFlags=(defaults&(~flag));
if(value)
newFlags |=flag;
// An unchanged level ends the walk, so ancestors are touched only when this member's stored flags
// actually change; flags that become zero are stored as null.
if(!(newFlags==defaults)){
WriteValue (VariableFlagsAttributeId,((newFlags!=(0))?((object)(newFlags)):null));
VariableMember variableParent=(Parent as VariableMember);
if(!(variableParent==(null)))
variableParent.WriteCumulativeFlag (value,flag);}}
/// <summary>
/// Checks direct persisted children only; deeper members count because WriteCumulativeFlag has
/// already folded each child's descendants into that child's own flags.
/// </summary>
bool HasMemberWithFlag (VariableFlags flag) {
using(Siemens.Welrator.ES.Interfaces.IDomainObjectCollection children=(GetLinkedObjects (PersistedMembersRelationId,null))){
foreach(VariableMember child in children){
object childFlags=(child.ReadValue (VariableFlagsAttributeId));
if(!(childFlags==(null)))
if((((VariableFlags )(childFlags)) & flag)!=(VariableFlags .None))
return true;}}
return false;}
/// <summary>
/// Creates a numbered instance of an extensible I/O: the domain object is built with the known
/// IOVariable and number, PersistInstance records the new count and inserts the parameter record,
/// and PostPersist builds the child parameters.
/// </summary>
public sealed class Builder : DomainBuilder {
readonly Private .IOVariable m_IOVariable;
readonly int m_Number;
public Builder (Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams objectParams,DomainObject parent,Private.IOVariable
ioVariable,int number):base (objectParams,parent,0,AttributeMode.Init )
{
m_IOVariable=ioVariable;
m_Number=number;
}
public override Siemens.Welrator.ES.ErrorHandling.IEsResult CreateDomainObject (CreateHookContext
hookContext) {
return InitDomainObject ((new VariableMember (m_IOVariable,m_Number)),hookContext);}
protected override void PersistInstance (DomainImplementation implementation,object instanceId) {
IMicroObject parentData=(DataHelper .ToMicroObject (Parent .GetData (true)));
ParameterInfo info=(ParameterInfo .Read (parentData));
int ioIndex=(m_IOVariable .GetIOIndex ());
int entryIndex=(info .FindEntry (ioIndex));
// Numbers must follow the last one: with an instance count of 2 only number 3 is accepted, and an
// I/O without an entry is rejected too.
if((entryIndex<(0))||(!(m_Number==((info .GetInstanceCount (entryIndex))+(1))))){
throw (new System.InvalidOperationException ("VariableMembers can only be added to extensible I/Os"
));}
// The count is updated in info before CalcParameterIndex runs on the same object, so the index
// already accounts for the new instance.
info .SetInstanceCount (entryIndex,m_Number);
info .Write (parentData);
int parameterIndex=(info .CalcParameterIndex (ioIndex,m_Number));
// A negative index means the stored ParameterInfo does not match the I/O layout.
if(parameterIndex<(0)){
throw (new Siemens.Automation.Basics.DataCorruptedException ("Invalid ParameterInfo at "+parentData
));}
IMicroObject parameterData=(parentData.Context .CreateInstance (parentData,ParameterParentData .Relations.Parameters,ParameterData
.TypeId,parameterIndex));
// ApplyData finds m_IOVariable already set by the constructor, so it skips the ParameterInfo
// lookup.
this .DomainObject.ApplyData(implementation,parameterData);}
protected override Siemens.Welrator.ES.ErrorHandling.IEsResult PostPersist () {
// Runs once the new member's micro object exists, creating child parameters from the IOVariable
// beneath it.
Variable.CreateParameters (this.DomainObject.MicroObject,m_IOVariable.MicroObject);
return base .PostPersist ();}
}
/// <summary>
/// Identifies a member by the merge id of its first non-member ancestor plus the child index at
/// each level below it.
/// </summary>
sealed class MergeId : DomainMergeId {
readonly DomainMergeId m_InvocationId;
readonly System.Collections.Generic.List <int >m_ParameterIndices;
MergeId (DomainMergeId invocationId,System.Collections.Generic.List <int >parameterIndices){
m_InvocationId=invocationId;
m_ParameterIndices=parameterIndices;}
/// <summary>
/// Builds the path upward, inserting each index at the front so the list reads from the top down.
/// Example: a member that is child 1 of child 4 of the root gives [4,1].
/// </summary>
public static MergeId Create(DomainObject variable){
var parameterIndices=new System.Collections.Generic.List<int>();
for(;variable is VariableMember;variable=variable.Parent){
using(Siemens.Welrator.ES.Interfaces.IDomainObjectCollection parentChildren=(variable.Parent.GetLinkedObjects
(MembersRelationId,null))){
int myIndex=(parentChildren.IndexOf (variable));
parameterIndices.Insert (0,myIndex);}}
return (new MergeId (variable.GetMergeId (),parameterIndices));}
public override bool Equals(object obj){
MergeId domainMergeId=(obj as MergeId);
return (domainMergeId!=(null))&&(domainMergeId.m_InvocationId .Equals (m_InvocationId))&&(Siemens.Welrator.FunctionCharts.Logic.Common.Tools.ListsEqual <int >(domainMergeId.m_ParameterIndices,m_ParameterIndices));}
/// <summary>
/// Folds each index into the invocation hash with factor 17; example: hash h with [4,1] gives
/// (h*17+4)*17+1.
/// </summary>
public override int GetHashCode () {
int hash=m_InvocationId.GetHashCode ();
for(int i=(0);i<m_ParameterIndices.Count;++i){
hash=(((hash)*(17))+(m_ParameterIndices [i]));}
return hash;}
/// <summary>
/// Resolves only when the top id leads to an Invocation, and then applies the path starting from
/// that invocation's VariableRoot.
/// </summary>
public override DomainObject Resolve(Siemens.Automation.ObjectFrame.ICorePersistence persistence){
Invocation parent=((m_InvocationId .Resolve (persistence)) as Invocation);
if(parent==(null))
return null;
return VariableMember.ResolveParameterIndices (parent.VariableRoot,m_ParameterIndices);}
}
/// <summary>
/// Snapshot of enabled forcing settings keyed by index path; Save fills it and Restore reapplies
/// it.
/// </summary>
class ForcingSettingsList : System.Collections.Generic.List <ForcingSettings >{
/// <summary>
/// Runs depth-first over Members, using parameterIndices as a shared stack: each child index is
/// pushed before the recursion and removed afterwards, and ToArray copies the current path into
/// each entry. Members without the Forcing flag are skipped together with their subtrees.
/// </summary>
public void Save (VariableMember member,System.Collections.Generic.List <int >parameterIndices) {
if(member.ContainsForcing ()){
if((true.Equals (member.ReadValue (ForcingEnabledAttributeId)))){
Add (new ForcingSettings {ParameterIndices=(parameterIndices.ToArray ()),Active=(member.ReadValue
(ForcingActiveAttributeId)),Value=(member.ReadValue (ForceValueAttributeId))}
);}
using(Siemens.Welrator.ES.Interfaces.IDomainObjectCollection children=(member.GetLinkedObjects (MembersRelationId,null))){
int idx=(parameterIndices.Count);
for(int i=(0);i<(children.Count);++i){
parameterIndices.Add (i);
Save (((VariableMember )(children [i])),parameterIndices);
parameterIndices.RemoveAt (idx);}}}}
/// <summary>
/// Entries whose path no longer resolves are skipped. The last failing SetAttributes result is
/// returned, or null when all succeed or destination is not a Variable.
/// </summary>
public Siemens.Welrator.ES.ErrorHandling.IEsResult Restore (Siemens.Welrator.ES.Interfaces.IDomainObject
destination) {
Siemens.Welrator.ES.ErrorHandling.IEsResult errorResult=(null);
Variable variable=(destination as Variable);
if(variable!=(null)){
foreach(ForcingSettings entry in this){
Siemens.Welrator.ES.Interfaces.IDomainObject child=(VariableMember.ResolveParameterIndices (variable,entry.ParameterIndices));
if(child!=(null)){
Siemens.Welrator.ES.ErrorHandling.IEsResult result=(child.SetAttributes (new DictionaryList <int,object >(3){
{ForcingEnabledAttributeId,true},
{ForcingActiveAttributeId,entry.Active},
{ForceValueAttributeId,entry.Value}}));
if(!(result.IsOK))
errorResult=result;}}}
return errorResult;}
}
class ForcingSettings {
public int [] ParameterIndices;
public object Active;
public object Value;
}
/// <summary>
/// Values come only from the IOVariable, so data type, section type and ids 16 and 17 have no
/// instance override.
/// </summary>
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (DataTypeAttributeId)]
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (SectionTypeAttributeId)]
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (16)]
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (17)]
class TypeOnlyAttribute : DomainAttribute {
public override object GetValue(DomainObject obj) {
return (VariableMember.GetIOValue(obj,Id));}
}
/// <summary>
/// A value stored through DataAccess takes precedence, and a null falls back to the IOVariable's
/// value.
/// </summary>
abstract class TypeBasedAttribute : DomainAttribute {
public override object DefaultValue {get {return (null);}}
public override object GetValue(DomainObject obj) {
return (DataAccess.ReadValue(obj) ?? VariableMember.GetIOValue(obj,Id));}
}
/// <summary>
/// Numbered members get a name built from the IOVariable's name, the member number and the
/// IOVariable's first number, while member 0 keeps the IOVariable's name.
/// </summary>
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (NameAttributeId)]
sealed class NameAttribute : DomainAttribute {
public override object GetValue (DomainObject obj) {
object name=(VariableMember.GetIOValue (obj,Id));
var varMember=((VariableMember )(obj));
if(varMember.Number>(0)){
IOVariable varIO=(varMember.IOVariable);
int firstNumber=((int)(varIO.ReadValue (FirstNumberAttributeId)));
name=(VariableMember.GenerateName (((string )(name)),varMember.Number,firstNumber));}
return name;}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (CommentAttributeId)]
sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase {
/// <summary>
/// An empty comment is rejected only for array members.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
if((context.ViolatesNoValue (value))&&(VariableMember.IsArrayMember (context.Object)))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
return base.ValidateValue (context,value);}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess(workingContext,ParameterData.TypeId,ParameterData.Attributes.Comment,DataHelper.MultilingualValueToCoreTextAttribute,DataHelper.CoreTextAttributeToMultilingualValue
));}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (DataTypeBoundsAttributeId)]
sealed class DataTypeBoundsAttribute : VariableMember.TypeOnlyAttribute {
/// <summary>
/// Compares element by element, so equal bounds held in different list instances count as equal.
/// </summary>
public override bool ValuesEqual (object value1,object value2) {
return (Siemens.Welrator.FunctionCharts.Logic.Common.Tools.ListsEqual <int >(((System.Collections.Generic.IList
<int >)(value1)),((System.Collections.Generic.IList <int >)(value2))));}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (DataTypeSubrangeAttributeId)]
sealed class DataTypeSubrangeAttribute : VariableMember.TypeOnlyAttribute {
public override bool ValuesEqual (object value1,object value2) {
return (Siemens.Welrator.FunctionCharts.Logic.Common.Tools.ListsEqual <string >(((System.Collections.Generic.IList
<string >)(value1)),((System.Collections.Generic.IList <string >)(value2))));}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (DataTypeDisplayNameAttributeId)]
sealed class DataTypeDisplayNameAttribute : VariableMember.TypeBasedAttribute {
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
return SetStringValue (context,value,128);}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess (workingContext,ParameterData.TypeId,ParameterData.Attributes.TypeName,null,null)
);}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (ValueAttributeId)]
sealed class ValueAttribute : VariableMember.TypeBasedAttribute {
/// <summary>
/// The value reads as null while the member, a parent or a member below is the target of a source
/// assignment.
/// </summary>
public override object GetValue(DomainObject obj) {
VariableMember member=(obj as VariableMember);
if(member!=(null))
if(member.IsReferenced(RefTypes.SourceAssignment,RefTargets.Self | RefTargets.Parents | RefTargets.Members))
return null;
return base.GetValue(obj);}
/// <summary>
/// Non-parameterizable types and source-assigned members accept only an empty value, stored as
/// null. Otherwise an empty value is rejected for array members and cleared for the rest, while
/// non-empty text is preformatted for the data type and normalized against bounds and subrange
/// before it is stored.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
string strValue=((string )(value));
IecDataType dataType=(((IecDataType )(context.GetEffectiveValue (DataTypeAttributeId))));
TypeDef typeDef=(TypeDef .Lookup (dataType));
if(!(typeDef.IsParameterizable)||
((VariableMember)(context.Object)).IsReferenced (RefTypes.SourceAssignment,RefTargets.Self | RefTargets.Parents | RefTargets.Members))
{
if(context.ViolatesNoValue (strValue,""))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
return SetValue(context,null);}
if((context.ViolatesNoValue (strValue,""))&&(VariableMember.IsArrayMember (context.Object)))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
if(string.IsNullOrEmpty (strValue))
return SetValue (context,null);
Siemens.Welrator.ES.ErrorHandling.IEsResult result=(ValueFormatter .PreformatValue (dataType,context.Object,ref strValue));
if(!(EsResultHelper .IsNullOrOK (result)))
return result;
IList <int >bounds=((IList <int >)(context.GetEffectiveValue (DataTypeBoundsAttributeId)));
IList <string >subrange=((IList <string >)(context.GetEffectiveValue (DataTypeSubrangeAttributeId)));
result=(typeDef.NormalizeValue (strValue,bounds,subrange,out strValue));
if(!(result.IsOK))
return result;
return SetValue (context,strValue);}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess (workingContext,ParameterData.TypeId,ParameterData.Attributes.Value,null,null)
);}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (UnitAttributeId)]
sealed class UnitAttribute : VariableMember.TypeBasedAttribute {
/// <summary>
/// When ViolatesNoValue holds, types without a unit and array members return ElementHasNoValue;
/// otherwise the value goes through SetStringValue with 128.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
if(context.ViolatesNoValue (value)){
if((!(TypeDef .HasUnit (((VariableMember
)(context.Object)).IOVariable.DataType)))||(VariableMember.IsArrayMember (context.Object)))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
}
return SetStringValue (context,value,128);}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess (workingContext,ParameterData.TypeId,ParameterData.Attributes.Unit,null,null)
);}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (InvisibleAttributeId)]
sealed class InvisibleAttribute : VariableMember.TypeBasedAttribute {
/// <summary>
/// Array members return ElementIsReadOnly when ViolatesReadOnly holds.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
if((context.ViolatesReadOnly (value))&&(VariableMember.IsArrayMember (context.Object)))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementIsReadOnly;
return (SetValue <bool>(context,value));}
/// <summary>
/// Connectors are updated only after a successful commit in Set mode.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult CommitValue (AttributeContext context,object value) {
Siemens.Welrator.ES.ErrorHandling.IEsResult result=(base.CommitValue (context,value));
if(EsResultHelper.IsNullOrOK (result))
if((context.Mode ==AttributeMode.Set ))
ConnectorHelper.UpdateConnectors (context.Object);
return result;}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess (workingContext,ParameterData.TypeId,ParameterData.Attributes.Invisible,null,null)
);}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (ForTestAttributeId)]
sealed class ForTestAttribute : VariableMember.TypeBasedAttribute {
/// <summary>
/// When ViolatesNoValue holds, types without a value and array members return ElementHasNoValue.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
if(context.ViolatesNoValue (value)){
if((!(TypeDef .HasValue (((VariableMember )(context.Object)).IOVariable.DataType)))||
(VariableMember.IsArrayMember (context.Object )))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
}
return (SetValue <bool>(context,value));}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess (workingContext,ParameterData.TypeId,ParameterData.Attributes.ForTest,null,null)
);}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (VariableFlagsAttributeId)]
sealed class VariableFlagsAttribute : VariableMember.TypeBasedAttribute {
/// <summary>
/// Combines the IOVariable's defaults with the stored override by OR, so an override can add flags
/// but never remove default ones. Example: default Field plus stored Forcing yields Field|Forcing.
/// </summary>
public override object GetValue(DomainObject obj) {
object defaultValue=(VariableMember.GetIOValue(obj,Id));
object overrideValue=(DataAccess.ReadValue(obj));
if(overrideValue==(null))
return defaultValue;
return (((VariableFlags )(defaultValue)) | ((VariableFlags )(overrideValue)));}
public override Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportInfo GetExportInfo (DomainObject obj) {
return (new Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportInfo (Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportQuality
.RuntimeDefault));}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
// Flags are converted to and from the stored bit form by DataHelper.
return (new MicroAttributeAccess (workingContext,ParameterData.TypeId,ParameterData.Attributes.Flags,DataHelper.VariableFlagsToBits,DataHelper.BitsToVariableFlags
));}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (DisabledAttributeId)]
sealed class DisabledAttribute : DomainAttribute {
/// <summary>
/// ElementHasNoValue is returned when ViolatesNoValue holds, unless the member sits directly under
/// VariableRoot.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
if((context.ViolatesNoValue (value))&&(!((context.Object .Parent is VariableRoot)))){
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;}
return (SetValue <bool>(context,value));}
/// <summary>
/// Only members directly under VariableRoot use the base export info; all others export as
/// RuntimeDefault.
/// </summary>
public override Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportInfo GetExportInfo (DomainObject obj) {
if(!((obj.Parent is VariableRoot)))
return (new Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportInfo (Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportQuality
.RuntimeDefault));
return base .GetExportInfo (obj);}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess(workingContext,ParameterData.TypeId,ParameterData.Attributes.Disabled,null,null)
);}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (ForcingEnabledAttributeId)]
sealed class ForcingEnabledAttribute : DomainAttribute {
/// <summary>
/// Revalidated whenever data type or section type changes.
/// </summary>
public override int [] DependsOn () {
return (new int []{DataTypeAttributeId,SectionTypeAttributeId});}
/// <summary>
/// When ViolatesNoValue&lt;bool&gt; with false holds, ElementHasNoValue is returned for array
/// members, for targets lacking the feature mask that matches the section's direction, and for
/// non-parameterizable types.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
if(context.ViolatesNoValue<bool>(value,false)){
if(VariableMember.IsArrayMember (context.Object))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
SectionType secType=((SectionType )(context.GetEffectiveValue (SectionTypeAttributeId)));
// One of two fixed feature masks is chosen, depending on whether the section type is a source.
TargetFeatures requiredTargetFeatures=((TargetFeatures )((ConnectorHelper .IsSource (secType))?(0x0020000L):(0x0000800L)));
TargetMeta targetMeta=(context.Object.Factory .TargetBroker .GetTargetMeta (context.Object));
if((targetMeta==(null))||(((targetMeta.Features)&(requiredTargetFeatures))==0))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
IecDataType dataType=(((IecDataType )(context.GetEffectiveValue (DataTypeAttributeId))));
TypeDef typeDef=(TypeDef .Lookup (dataType));
if(!(typeDef.IsParameterizable))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;}
return (SetValue <bool>(context,value));}
/// <summary>
/// Enabling sets the cumulative Forcing flag up the chain and registers the forced expression,
/// using write access so the instance is active. Disabling clears the flag only where no persisted
/// child still forces and unregisters the expression. Returns null on success.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult CommitValue (AttributeContext context,object value) {
Siemens.Welrator.ES.ErrorHandling.IEsResult result=(base.CommitValue (context,value));
if(!(EsResultHelper .IsNullOrOK (result)))
return result;
VariableMember member=((VariableMember )(context.Object));
if((true.Equals (value))){
member.WriteCumulativeFlag (true,VariableFlags.Forcing );
OrganizationUnit.OnForcedExpressionAdded (DataHelper .ToMicroObject (member.GetData (true)
));}
else{
member.WriteCumulativeFlag (false,VariableFlags .Forcing );
OrganizationUnit.OnForcedExpressionRemoved (member.MicroObject);}
return null;}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess(workingContext,ParameterData.TypeId,ParameterData.Attributes.ForcingEnabled,null,null)
);}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (ForcingActiveAttributeId)]
sealed class ForcingActiveAttribute : DomainAttribute {
/// <summary>
/// Revalidated whenever ForcingEnabled changes.
/// </summary>
public override int [] DependsOn () {
return (new int []{ForcingEnabledAttributeId});}
/// <summary>
/// When ViolatesNoValue&lt;bool&gt; with false holds, ElementHasNoValue is returned unless forcing
/// is enabled and the member is referenced as a sink assignment somewhere.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
if(context.ViolatesNoValue<bool>(value,false)){
if(!((bool)(context.GetEffectiveValue (ForcingEnabledAttributeId)))
||!((((VariableMember )(context.Object)).IsReferenced (RefTypes .SinkAssignment ,RefTargets .All)))){
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;}
}
return (SetValue <bool>(context,value));}
public override Siemens.Welrator.ES.ErrorHandling.IEsResult CommitValue (AttributeContext context,object value) {
Siemens.Welrator.ES.ErrorHandling.IEsResult result=(base.CommitValue (context,value));
if(!EsResultHelper.IsNullOrOK (result))
return result;
VariableMember member=((VariableMember )(context.Object));
// true.Equals treats null and non-bool values as false.
member.WriteCumulativeFlag ((true.Equals (value)),VariableFlags .ForcingActive );
return null;}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess(workingContext,ParameterData.TypeId,ParameterData.Attributes.ForcingActive,null,null)
);}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (ForceValueAttributeId)]
sealed class ForceValueAttribute : DomainAttribute {
/// <summary>
/// Revalidated when forcing state, data type, bounds or subrange change.
/// </summary>
public override int [] DependsOn () {
return (new int []{ForcingEnabledAttributeId,DataTypeAttributeId,
DataTypeBoundsAttributeId,DataTypeSubrangeAttributeId});}
/// <summary>
/// Without enabled forcing plus a sink assignment on the member, a parent or a member below, only
/// an empty value is accepted and stored as null. In Adjust mode the stored text is converted from
/// the member's DataType to the effective data type; a conversion is written only when it differs,
/// and a null conversion falls through to normal formatting of the incoming value.
/// </summary>
public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue (AttributeContext context,object value) {
string strValue=((string )(value));
if(!(((bool)(context.GetEffectiveValue (ForcingEnabledAttributeId)))&&
(((VariableMember )(context.Object)).IsReferenced
(RefTypes.SinkAssignment,RefTargets.Self | RefTargets.Parents | RefTargets.Members))))
{ if(context.ViolatesNoValue (strValue,""))
return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
return (SetValue (context,null));}
IecDataType dataType=(((IecDataType )(context.GetEffectiveValue (DataTypeAttributeId))));
IList <int >bounds=((IList <int >)(context.GetEffectiveValue (DataTypeBoundsAttributeId)));
IList <string >subrange=((IList <string >)(context.GetEffectiveValue (DataTypeSubrangeAttributeId)));
if(context.Mode ==AttributeMode.Adjust){
string oldValue=((string )(DataAccess.ReadValue (context.Object)));
strValue=(ValueFormatter.ConvertValue (((VariableMember )(context.Object)).DataType,oldValue,dataType,bounds,subrange
));
if(!(strValue==(null))){
if(!(oldValue==(strValue)))
return (SetValue (context,strValue));
return null;}}
Siemens.Welrator.ES.ErrorHandling.IEsResult result=(ValueFormatter.PreformatValue (dataType,context.Object,ref strValue));
if(!(EsResultHelper .IsNullOrOK (result)))
return result;
TypeDef typeDef=(TypeDef.Lookup (dataType));
result=(typeDef.NormalizeValue (strValue,bounds,subrange,out strValue));
if(!(result.IsOK))
return result;
return (SetValue (context,strValue));}
public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroAttributeAccess(workingContext,ParameterData.TypeId,ParameterData.Attributes.ForceValue,null,null));}
}
/// <summary>
/// These three relations map directly onto the corresponding ExpressionData relations of the micro
/// object.
/// </summary>
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (IOAssignmentsAsSourceRelationId)]
sealed class IOAssignmentsAsSourceRelation : DomainRelation {
public override RelationDataAccess CreateDataAccess (Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroRelationAccess (ExpressionData .Relations.IOAssignmentsAsSource ,0,true));}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (IOAssignmentsAsSinkRelationId)]
sealed class IOAssignmentsAsSinkRelation : DomainRelation {
public override RelationDataAccess CreateDataAccess (Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroRelationAccess (ExpressionData .Relations.IOAssignmentsAsSink ,0,true));}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (HardReferencesRelationId)]
sealed class HardReferencesRelation : DomainRelation {
public override RelationDataAccess CreateDataAccess (Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroRelationAccess (ExpressionData .Relations.HardReferences ,0,true));}
}
/// <summary>
/// Members come from a ParameterCollection over the IOVariable's micro object; the final false sets
/// it apart from PersistedMembersRelation, which passes true and also has micro-level access to
/// Parameters.
/// </summary>
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (MembersRelationId)]
sealed class MembersRelation : DomainRelation {
public override DomainCollection GetLinkedObjects (DomainObject obj,Siemens.Welrator.ES.Interfaces.DomainCollectionKind kind) {
return (ParameterCollection.Create (obj,((VariableMember )(obj)).IOVariable .MicroObject,kind,false));}
}
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (PersistedMembersRelationId)]
sealed class PersistedMembersRelation : DomainRelation {
public override DomainCollection GetLinkedObjects (DomainObject obj,Siemens.Welrator.ES.Interfaces.DomainCollectionKind kind) {
return (ParameterCollection.Create (obj,((VariableMember )(obj)).IOVariable .MicroObject,kind,true));}
public override RelationDataAccess CreateDataAccess (Siemens.Automation.Basics.IWorkingContext workingContext) {
return (new MicroRelationAccess (ParameterParentData .Relations.Parameters ,0,true));}
}
/// <summary>
/// Returns the IOVariable directly rather than a stored link.
/// </summary>
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (TypeObjectRelationId)]
class TypeObjectRelation : DomainRelation {
public override DomainObject GetLinkedObject (DomainObject obj) {
return (((VariableMember )(obj)).IOVariable );}
}
/// <summary>
/// Registered as an alias of TypeObjectRelationId, so both ids lead to the same IOVariable.
/// </summary>
[Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements (TypeIOVariableRelationId)]
sealed class TypeIOVariableRelation : TypeObjectRelation {
public override int IsAliasOf {get {return (TypeObjectRelationId);}}
}
}
}
