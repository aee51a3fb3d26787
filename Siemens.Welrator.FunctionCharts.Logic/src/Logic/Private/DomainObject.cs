using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using TargetMeta = Siemens.Welrator.FunctionCharts.Logic.Private.TargetMeta;
using TargetProxy = Siemens.Welrator.FunctionCharts.Logic.Private.TargetProxy;
using TargetSystem = Siemens.Welrator.FunctionCharts.Logic.Interfaces.TargetSystem;
using Tools = Siemens.Welrator.FunctionCharts.Logic.Common.Tools;

namespace Siemens.Welrator.FunctionCharts.Logic.Private {
   /// <summary>
   /// Base class for domain objects.
   /// </summary>
   [DebuggerTypeProxy(typeof(DomainObjectDebugView))]
   internal abstract class DomainObject
      : ICanCopyHook, ICoreHook, ICanMoveHook, ICopyHook
      , IEquatable<DomainObject>
      , IServiceProvider, IWorkingContextProvider, ICoreTargetProvider, IStrongCommonObjectIdSupport, IBusinessLogicObject
      , IDomainObject, IDomainObjectInternal, IDataObjectAccess, ISequenceControl, IBrowsable, IReplaceCommandObject {

      /// <summary>
      /// Common object id type for identifying the object in the frame.
      /// </summary>
      public const byte CommonObjectId_Direct = 0;

      /// <summary>
      /// The owner of this wrapper.
      /// </summary>
      public DomainImplementation Implementation { get { return m_Implementation; } }
      /// <summary>
      /// Type of this domain object.
      /// </summary>
      public DomainObjectType DomainType { get { return m_Implementation.DomainType; } }
      /// <summary>
      /// Domain factory containing this domain object. ATTENTION: May initiate lazy initializations.
      /// </summary>
      public DomainFactory Factory { get { return m_Implementation.Factory; } }
      /// <summary>
      /// Meta data service, shortcut for "<c>DomainType.Meta</c>".
      /// </summary>
      public DomainMetaService Meta { get { return DomainType.Meta; } }
      /// <summary>
      /// Framework interface, shortcut for "<c>Factory.Frame</c>".
      /// </summary>
      public FunctionChartsFrame Frame { get { return Factory.Frame; } }
      /// <summary>
      /// Operation monitor of the domain, shortcut for "<c>Factory.Monitor</c>". ATTENTION: May initiate lazy initializations.
      /// </summary>
      public OperationMonitor Monitor { get { return Factory.Monitor; } }

      /// <summary>
      /// Raw data object referenced by this wrapper object. ATTENTION: May initiate lazy initializations.
      /// </summary>
      public object RawData { get { return m_RawData; } }
      /// <summary>
      /// Core object refererenced by the raw data of this wrapper object, or <c>null</c> if the raw data is no referencable core object. ATTENTION: May initiate lazy initializations.
      /// </summary>
      public ICoreObject CoreObject { get { return DataHelper.ToCoreObject(GetData(false)); } }
      /// <summary>
      /// Micro object referenced by this wrapper object, or <c>null</c> if the raw data is no referencable micro object. ATTENTION: May initiate lazy initializations.
      /// </summary>
      public IMicroObject MicroObject { get { return DataHelper.ToMicroObject(GetData(false)); } }

      /// <summary>
      /// Cached parent object.
      /// </summary>
      public DomainObject Parent {
         get {
            if (m_Parent == null) {
               // A null parent is not cached, so root objects ask the implementation again on
               // every access. ApplyParent can preset the value.
               m_Parent = ProvideParent();
            }
            return m_Parent;
         }
      }

      /// <summary>
      /// Dynamic property system of this business logic object. Is composed on demand.
      /// </summary>
      public IPropertyContainer PropertyContainer {
         get {
            if (m_PropertyContainer == null) {
               // A null container is not cached either. With the default CreatePropertyContainer,
               // every access calls it again.
               m_PropertyContainer = CreatePropertyContainer();
            }
            return m_PropertyContainer;
         }
      }


      #region Construction

      /// <summary>
      /// Constructor.
      /// </summary>
      protected DomainObject() {
      }

      #endregion


      #region Clipboard and copy hooks

      /// <summary>
      /// Object which is put to the clipboard when this object is selected.
      /// </summary>
      public virtual DomainObject GetSelectedClipboardObject() { return this; }
      /// <summary>
      /// Further objects which accompany this object on the clipboard.
      /// </summary>
      public virtual IEnumerable GetRelatedClipboardObjects() { return new object[0]; }
      /// <summary>
      /// Can this object be copied as root into the given environment?
      /// </summary>
      public virtual bool CanCopyAsRoot(EnvironmentType environment) { return false; }
      /// <summary>
      /// Can this object be moved as root into the given environment?
      /// </summary>
      public virtual bool CanMoveAsRoot(EnvironmentType environment) { return false; }
      /// <summary>
      /// Called when the object has been copied.
      /// </summary>
      public virtual void OnCopy(ICoreObject sourceObject, ICopyContext copyContext) { }

      /// <summary>
      /// Only the environment of the target object decides whether a copy is allowed; action,
      /// source and copy context are ignored.
      /// </summary>
      bool ICanCopyHook.OnCanCopy(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext) {
         return CanCopyAsRoot(targetObject.Context.EnvironmentType);
      }
      /// <summary>
      /// For a move, the environment comes from the target parent in the copy context, not from the
      /// moved object.
      /// </summary>
      bool ICanMoveHook.OnCanMove(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject moveObject, ICopyContext copyContext) {
         return CanMoveAsRoot(copyContext.TargetParent.Context.EnvironmentType);
      }
      void ICopyHook.OnCopy(Siemens.Automation.ObjectFrame.Meta.Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext) {
         OnCopy(sourceObject, copyContext);
      }

      #endregion


      #region Overridings of Object and DomainObject

      public override string ToString() {
         return DomainType.Name + m_Implementation.GetDebugTag() +
            "(" + DomainHelper.GetInternalName(this) + ")";
      }

      /// <summary>
      /// This method is sealed, since overriding might break too many implicit assumptions.
      /// </summary>
      public sealed override bool Equals(object obj) { return Equals(obj as DomainObject); }
      /// <summary>
      /// OV for Equatable with dedicated type
      /// </summary>
      public virtual bool Equals(DomainObject other) {
         // Objects with null raw data are never equal, not even to themselves. Different domain
         // types are never equal, even when they share raw data.
         return
            other != null
            && DomainType.Id == other.DomainType.Id
            && m_RawData != null
            && m_RawData.Equals(other.m_RawData);
      }

      /// <summary>
      /// Equal objects share the type id and have equal raw data, so this hash agrees with Equals.
      /// Null raw data contributes zero.
      /// </summary>
      public override int GetHashCode() { return DomainType.Id ^ (m_RawData != null ? m_RawData.GetHashCode() : 0); }

      /// <summary>
      /// Is the containment hierarchy of this object totally deleted?
      /// </summary>
      public virtual bool IsDeleted {
         get {
            try {
               // An ObjectDisposedException from the implementation is treated as deletion.
               return m_Implementation.IsDeleted(this);
            } catch (ObjectDisposedException) {
               return true; // obj. does not exist anymore in the object frame
            }
         }
      }

      #endregion


      #region Managing raw data

      /// <summary>
      /// Connect an instance wrapper with its raw data.
      /// </summary>
      public virtual void ApplyData(DomainImplementation implementation, object data) {
         // Only the implementation and the raw data are replaced. A cached parent, property
         // container and event source stay as they were.
         m_Implementation = implementation;
         m_RawData = data;
      }

      /// <summary>
      /// Returns the data raw object, which might need to be cloned if it is not in write mode. <paramref name="forWrite"/> expresses whether the caller later wants to write to the value. If it is <c>false</c>, the framework might grant read access even to non-persistent objects.
      /// </summary>
      public virtual object GetData(bool forWrite = false) { return m_RawData; }
      /// <summary>
      /// Returns true if and only if the data raw object is not <c>null</c>.
      /// </summary>
      public virtual bool HasValidData() { return m_RawData != null; }
      /// <summary>
      /// Return the event source of this domain object's data object.
      /// </summary>
      public virtual DataEventSource GetDataEventSource() { return m_Implementation.GetDataEventSource(); }

      #endregion


      #region ICoreObject domain logic

      public virtual byte CommonObjectIdType { get { return CommonObjectId_Direct; } }
      /// <summary>
      /// A factory customizer may substitute the object used as the id base. Without a customizer,
      /// or when it returns null, the raw data itself is used.
      /// </summary>
      public virtual object GetCommonObjectIdBase() { return Factory.CoidCustomizer?.ReplaceCommonObject(m_RawData) ?? m_RawData; }
      public virtual object ResolveCommonObjectId(ICommonObjectIdReader reader, byte dependentType) {
         // Only the direct id type resolves to this object. A subclass that returns another
         // CommonObjectIdType must also override this method, or resolution yields null.
         if (dependentType == CommonObjectId_Direct) return this;
         return null;
      }

      #endregion


      #region Extended logic

      /// <summary>
      /// Return the topmost core object, which is either the representative itself or a structure document.
      /// </summary>
      /// <returns></returns>
      public virtual ICoreObject GetContextCoreObject() { return m_Implementation.GetContextCoreObject(this); }

      /// <summary>
      /// Obtain an identification of all objects representing one of these objects (complete copies, links and linkable references); every core representative is based on the same actual core object; the id ignores the role of the object as root of object cuts within the cut.
      /// </summary>
      public virtual DomainMergeId GetMergeId() { return m_Implementation.GetMergeId(this); }

      /// <summary>
      /// <para>
      /// Given the object from which the caller tries to navigate further and the type id of the expected object(s) (or <c>-1</c> if indifferent), suggest the navigation destination for this relation.
      /// </para><para>
      /// Normally, the caller should try direct navigation and only call this method if that failed. If direct navigation succeeds, the result should be the same as of this method, but the method must be robust for test cases where the relation is broken and direct navigation therefore fails.
      /// </para>
      /// </summary>
      public virtual DomainObject ResolveLinkTarget(DomainObject linkSource, int targetTypeId) { return this; }
      /// <summary>
      /// Return a browser context for the navigation target.
      /// </summary>
      public virtual IDomainContext GetNavigatorDestination(object contextObject) {
         return new DomainContext(this, null, null, null);
      }

      /// <summary>
      /// Return a domain object builder which may create and decorate new child objects of certain kinds. This is the programmatical analogon to the creation wizard. This method may return <c>null</c>, meaning that no construction is suported.
      /// </summary>
      public virtual DomainBuilder GetChildBuilder(Interfaces.ObjectParams objectParams) { return null; }

      /// <summary>
      /// Can this object and the objects it contains be deleted? This method does not check deep consistency, e.g. if the object is still used by the implementation.
      /// </summary>
      public virtual bool IsDeleteEnabled() { return false; }
      /// <summary>
      /// See the interface <see cref="Siemens.Welrator.FunctionCharts.Logic.Interfaces.Implementation.CollectLinksToDelete"/>.
      /// </summary>
      public virtual void CollectLinksToDelete(ICollection<DomainObject> objectsToDelete) { }
      /// <summary>
      /// See the interface <see cref="Siemens.Welrator.FunctionCharts.Logic.Interfaces.Implementation.PrepareDelete"/>.
      /// </summary>
      public virtual IEsResult PrepareDelete(DeleteSet deleteSet) { return EsResult.OK; }
      /// <summary>
      /// See the interface <see cref="Siemens.Welrator.FunctionCharts.Logic.Interfaces.Implementation.ExecuteDelete"/>.
      /// </summary>
      public virtual void ExecuteDelete() { m_Implementation.DeleteInstance(this); }

      /// <summary>
      /// Determine the parent object through the implementation.
      /// </summary>
      protected virtual DomainObject ProvideParent() { return m_Implementation.GetParent(this)?.ResolveLinkTarget(this, -1); }
      /// <summary>
      /// Compose the dynamic property system; by default there is none.
      /// </summary>
      protected virtual IPropertyContainer CreatePropertyContainer() { return null; }
      /// <summary>
      /// Look up a child object by type and id; by default there is none.
      /// </summary>
      protected virtual IDomainObject LookupChild(int[] typeIds, object id) { return null; }
      /// <summary>
      /// Return the browsable objects of the given relation; by default there are none.
      /// </summary>
      protected virtual IBrowsableCollection GetRelatedBrowsables(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior) { return null; }

      /// <summary>
      /// Set the cached parent object.
      /// </summary>
      public void ApplyParent(DomainObject parent) { m_Parent = parent; }



      /// <summary>
      /// Determine an access area and consider the represented targets to request the area's rights.
      /// </summary>
      public IEsResult WriteCheck(AccessArea area) {
         // The skip constraint is tested first, so when it is set even deleted or read-only
         // objects pass.
         if (Monitor.HasConstraints(OperationConstraints.SkipAccessCheck)) // 'edit' happens e.g. when moving objects within the parent matrix to improve the navigation structure
            return EsResult.OK;
         if (IsDeleted)
            return new EsResult(ResultCode.OperationFailed); // catch obscure access to strongly referenced pseudo objects
         if (m_Implementation.IsReadOnly(this))
            return EsResult.ElementIsReadOnly;
         ICoreObject contextCoreObject = GetContextCoreObject();
         if (contextCoreObject == null)
            return EsResult.ElementIsReadOnly; // catch edit attempts on copies of libraries
         ICoreContext context = contextCoreObject.Context;
         // Changes are accepted only in a writable context of the Edit environment.
         if (context.IsReadOnly || context.EnvironmentType != EnvironmentType.Edit)
            return EsResult.ElementIsReadOnly;

         // Find throws InconsistentDataException when no IRepresentative is on the parent chain.
         // Every writable object must therefore be one or have one above it.
         IRepresentative representative = Find<IRepresentative>();
         return representative.OnAccess(area, true);
      }

      /// <summary>
      /// Prepare an edit operation, which involves content checking including hook processing. There are multiple reasons for rejection 
      /// </summary>
      public IEsResult Touch(AccessArea area, object targetSystemData = null) {
         // With SkipEditCheck the edit hook is bypassed, but the monitor is still touched.
         if (!Monitor.HasConstraints(OperationConstraints.SkipEditCheck)) {
            IRepresentative representative = Find<IRepresentative>();
            IEsResult result = representative.OnEdit(area, targetSystemData);
            if (!result.IsOK) {
               return result;
            }
         }
         Monitor.Touch();
         return EsResult.OK;
      }



      /// <summary>
      /// Returns the representative for this object, either <em>this</em> or the next one on the parent path.
      /// </summary>
      public DomainObject GetRepresentative() {
         DomainObject result = this;
         // Unlike Find, this returns null instead of throwing when no representative exists.
         while (result != null && !(result is IRepresentative))
            result = result.Parent;
         return result;
      }

      /// <summary>
      /// Find the first parent matching the given type.
      /// </summary>
      public T Find<T>(bool throwOnError = true) where T : class {
         // The search starts with this object itself. With throwOnError false, a missing match
         // gives null.
         var look = this;
         do {
            T hit = look as T;
            if (hit != null)
               return hit;
            look = look.Parent;
         } while (look != null);
         if (throwOnError)
            throw new InconsistentDataException(string.Format("No parent object of type '{0}' found", typeof(T).Name));
         else
            return null;
      }



      /// <summary>
      /// Query the target meta data, which structurally describe the targeted core object model. This method consults the context where the instance has been found.
      /// </summary>
      public TargetMeta GetTargetMeta() { return Factory.TargetBroker.GetTargetMeta(GetCoreTarget()); }
      /// <summary>
      /// Return the target system proxy through which targeted data is read and written. This method consults the context where the instance has been found.
      /// </summary>
      public TargetProxy GetTargetSystem() { return Factory.TargetBroker.GetTargetSystem(GetCoreTarget(), null); }

      #endregion


      #region Data access boilerplate

      /// <summary>
      /// Support diagnostic variables.
      /// </summary>
      public object ReadValue(int attributeId) {
         var attribute = m_Implementation.GetAttribute(attributeId);
         // An unknown attribute, or one without data access, reads as null.
         return attribute?.DataAccess?.ReadValue(this);
      }
      /// <summary>
      /// Support diagnostic variables.
      /// </summary>
      public void WriteValue(int attributeId, object value) {
         DomainAttribute attribute = m_Implementation.GetAttribute(attributeId);

         attribute.DataAccess.WriteValue(this, value);
      }


      public object GetAttribute(int attributeId) {
         DomainAttribute attribute = m_Implementation.GetAttribute(attributeId);
         // An unknown attribute gives null.
         if (attribute == null) return null;

         return attribute.GetValue(this);
      }
      public IEsResult SetAttribute(bool checkOnly, int attributeId, object value, HookCallContext callContext, object targetSystemData) {
         // No write context is opened here. The IDomainObject implementations wrap this call in
         // one and commit or abort it on the returned result.
         var buffer = new AttributeBuffer(this, AttributeMode.Set, checkOnly, 1);
         if (callContext != HookCallContext.NoHooks)
            buffer.RecordHooks(GetTargetSystem(), callContext);

         IEsResult result = buffer.ValidateValue(attributeId, value);
         IEsResult checkResult = WriteCheck(buffer.Area);
         int attributeErrorSeverity = result.GetErrorSignificance();
         int checkErrorSeverity = checkResult.GetErrorSignificance();
         // Validation and the access check both run before either result is looked at, so the
         // caller gets the more severe one. The validation result wins only when it is strictly
         // more severe; on a tie, the access result is returned if its significance is above zero.
         // Example: validation 2 and access 2 return the access result, validation 3 and access 1
         // return the validation result. When both are zero, the validation result is dropped and
         // replaced by the hook preparation result.
         if (attributeErrorSeverity > checkErrorSeverity) {
            return result;
         }
         if (checkErrorSeverity > 0) {
            return checkResult;
         }

         // The hook is prepared even in check-only mode, so validation calls also report hook
         // rejections.
         result = buffer.PrepareHook(null, targetSystemData);
         if (!result.IsOK) {
            return result;
         }

         // In check-only mode, or when the buffer holds no values, nothing is touched or written.
         // ExecuteHook still runs in both cases.
         if (!checkOnly && buffer.Count > 0) {
            // Touch runs before CommitValues so that an edit hook can reject the change before any
            // value is written.
            checkResult = Touch(buffer.Area, targetSystemData);
            if (!checkResult.IsOK) {
               return checkResult;
            }
            result = buffer.CommitValues();
            if (!result.IsOK) {
               return result;
            }
         }

         return buffer.ExecuteHook();
      }
      public IEsResult SetAttributes(bool checkOnly, IDictionary<int, object> attributes, HookCallContext callContext, object targetSystemData) {
         // A null dictionary gives a buffer sized zero. The remaining steps follow SetAttribute
         // exactly.
         var buffer = new AttributeBuffer(this, AttributeMode.Set, checkOnly, (attributes != null) ? attributes.Count : 0);
         if (callContext != HookCallContext.NoHooks)
            buffer.RecordHooks(GetTargetSystem(), callContext);

         IEsResult result = buffer.ValidateValues(attributes);
         IEsResult checkResult = WriteCheck(buffer.Area);
         int attributeErrorSeverity = result.GetErrorSignificance();
         int checkErrorSeverity = checkResult.GetErrorSignificance();
         if (attributeErrorSeverity > checkErrorSeverity) {
            return result;
         }
         if (checkErrorSeverity > 0) {
            return checkResult;
         }

         result = buffer.PrepareHook(null, targetSystemData);
         if (!result.IsOK) {
            return result;
         }

         if (!checkOnly && buffer.Count > 0) {
            checkResult = Touch(buffer.Area, targetSystemData);
            if (!checkResult.IsOK) {
               return checkResult;
            }
            result = buffer.CommitValues();
            if (!result.IsOK) {
               return result;
            }
         }

         return buffer.ExecuteHook();
      }


      /// <summary>
      /// Support direct access to relations.
      /// </summary>
      public DomainObject GetLinkedObject(int relationId) {
         // This relation is answered from Parent without consulting the implementation.
         if (relationId == 501) return Parent; // parent relation

         DomainRelation relation = m_Implementation.GetRelation(relationId);
         if (relation == null) return null;

         // Only single-valued relations are allowed here. An unknown relation gives null, but a
         // known one with another cardinality throws.
         if (relation.Cardinality != 1) throw DomainHelper.NewCardinalityOneException(relation.Name);

         return relation.GetLinkedObject(this);
      }


      /// <summary>
      /// Support direct access to relations.
      /// </summary>
      public IDomainObjectCollection GetLinkedObjects(int relationId, DomainCollectionParams collectionParams = null) {
         if (relationId == 501) { // parent relation
            // For the parent relation, a missing parent yields null rather than an empty
            // collection. Unknown relations also yield null.
            if (Parent == null) return null;
            return new FixedDomainCollection((IDomainObject)Parent, DomainCollectionWizard.NoFilter(collectionParams));
         }
         DomainRelation relation = m_Implementation.GetRelation(relationId);
         if (relation == null) return null;

         var collectionKind = DomainCollectionWizard.GetKind(collectionParams);
         DomainCollection result = relation.GetLinkedObjects(this, collectionKind);
         if (result != null) return DomainCollectionWizard.Initialize(result, this, relation.TargetTypeId, collectionParams);

         // incomplete domain implementation: no dedicated collection instance provided by 'relation'
         if (relation.Cardinality == 1) {
            DomainObject targetObject = relation.GetLinkedObject(this);
            if (targetObject != null) return new FixedDomainCollection((IDomainObject)targetObject, DomainCollectionWizard.NoFilter(collectionParams));
         }
         // A relation that offers neither a collection nor a linked object yields an empty
         // collection of the requested kind, not null.
         return FixedDomainCollection.GetEmptyCollection(collectionKind);
      }


      /// <summary>
      /// Support direct access to relations.
      /// </summary>
      public int InsertLink(int relationId, DomainObject linkTarget, int index = -1) {
         DomainRelation relation = m_Implementation.GetRelation(relationId);

         return relation.InsertLink(this, linkTarget, index);
      }
      /// <summary>
      /// Support direct access to relations.
      /// </summary>
      public void RemoveLinks(int relationId) {
         DomainRelation relation = m_Implementation.GetRelation(relationId);

         relation.RemoveLinks(this);
      }


      /// <summary>
      /// Test if a planned reordering operation within a collection may succeed, including hook processing.
      /// </summary>
      public IEsResult CanChangeSequence(int relationId, HookCallContext callContext) {
         DomainRelation relation = m_Implementation.GetRelation(relationId);
         // Relations without a positive SequenceId cannot be reordered.
         if (relation == null || relation.SequenceId <= 0)
            return EsResult.OperationNotSupported;

         IEsResult result = WriteCheck(relation.Area);
         if (!result.IsOK) return result;

         TargetProxy targetSystem = GetTargetSystem();

         var hookContext = new SequenceHookContext(this, relation.SequenceId, -1, -1);
         result = hookContext.PrepareHook(targetSystem, callContext, true);
         if (!result.IsOK)
            return result;

         return hookContext.ExecuteHook();
      }
      /// <summary>
      /// Reorder a collection along a sequence reference, including hook processing. A new linear order of the collection elements is determined by the old indices and a destination which may be logically before or after the old order, but its effect is not calculated.<para/>
      /// Suppose the old order is [a,b,c,d] and [1,3] would be applied to <paramref name="fromIndices"/>. Then [1,3] is the old element order in the output and the new one inside the hook context. The destination may be before 'a', range 'a' to 'd' or after 'd'. Furthermore, there are two kinds of destination semantics applicable: positions in [a,d] in old order and editing positions.
      /// </summary>
      public IEsResult ChangeSequence(int relationId, IList<int> fromIndices, int toIndex, bool toEffective, HookCallContext callContext) {
         DomainRelation relation = m_Implementation.GetRelation(relationId);
         if (relation == null || relation.SequenceId <= 0)
            return EsResult.OperationNotSupported;

         IEsResult result = WriteCheck(relation.Area);
         if (!result.IsOK) return result;

         // With null fromIndices, nothing is reordered and OK is returned once the write check has
         // passed.
         if (fromIndices != null) {
            CollectionRearrangeInfo rearrange;
            // The collection is disposed before the hooks run. Only its count and the previewed
            // order feed the insert check.
            using (var collection = GetLinkedObjects(relationId)) {
               rearrange = CollectionTools.CalculateRearrange(((ICollection<IDomainObject>)collection).Count, fromIndices, toIndex, toEffective, false);
               // A rearrangement without effect returns OK only if it still has a valid
               // destination; otherwise it is reported as unsupported.
               if (rearrange.NoEffect) {
                  return (rearrange.DestinationIndex >= 0) ? EsResult.OK : EsResult.OperationNotSupported;
               }

               result = relation.CanInsert(this, CollectionTools.PreviewRearrange((IList<IDomainObject>)collection, rearrange), ((ICollection<IDomainObject>)collection).Count);
               if (!result.IsOK)
                  return result;
            }

            TargetProxy targetSystem = GetTargetSystem();

            // The hook receives the computed destination index and the number of moved elements.
            // CanChangeSequence passes -1 for both.
            var hookContext = new SequenceHookContext(this, relation.SequenceId, rearrange.DestinationIndex, fromIndices.Count);
            result = hookContext.PrepareHook(targetSystem, callContext, false);
            if (!result.IsOK)
               return result;

            // in this case we can give immediate feedback if the sequence is accessible, otherwise we fall back on exception based method for safety
            using (OperationMonitor.WriteContext operation = Monitor.EnterWriteContext(args: new object[] { this, relationId })) {
               result = Touch(relation.Area, null);
               if (!result.IsOK) {
                  return operation.Abort(result);
               }

               // The links are rearranged before ExecuteHook runs, so a failing hook aborts the
               // write context after the data has been changed.
               relation.DataAccess.RearrangeLinks(this, fromIndices, toIndex, toEffective);

               result = hookContext.ExecuteHook();
               if (!result.IsOK) {
                  return operation.Abort(result);
               }

               (this as IConsistencyMaintainer)?.MaintainConsistency(MaintenanceTriggers.ChangeSequence, null);

               // Consistency maintenance runs only after the hook has succeeded, and only for
               // objects implementing IConsistencyMaintainer. The commit follows it.
               operation.Commit();
            }
         }

         return EsResult.OK;
      }

      #endregion


      #region IServiceProvider not overridable

      /// <summary>
      /// By default responds on <c>ICoreObject</c>. Override this method for more services.
      /// </summary>
      public virtual object GetService(Type serviceType) {
         if (serviceType == typeof(ICoreObject)) return CoreObject;
         if (serviceType == typeof(IWorkingContextProvider)) return this;
         if (serviceType == typeof(IStrongCommonObjectIdSupport)) return this;
         if (serviceType == typeof(IBrowsable)) return this;
         if (serviceType == typeof(IPropertyContainer)) return PropertyContainer;
         if (serviceType == typeof(IDomainObject)) return this;

         if (serviceType == typeof(TargetSystem)) return GetTargetSystem(); // provide at least the system target
         if (serviceType == typeof(ITargetMeta)) return GetTargetMeta();
         // A new provider is created on every request, as is the clipboard source below.
         if (serviceType == typeof(DomainDeleteProvider)) return new DefaultDomainDeleteProvider(this);
         if (serviceType == typeof(IReplaceCommandObject)) return this;
         if (serviceType == typeof(ITextBrowsableFactory)) return Factory;

         if (serviceType == typeof(IClipboardSource)) return new DomainClipboardSource(this, DragDropEffects.None, null);
         if (serviceType == typeof(IClipboardTarget)) return Tools.LoadDlc<IClipboardTarget>(WorkingContext, "Siemens.Welrator.FunctionCharts.Logic.DefaultClipboardTarget");
         if (serviceType == typeof(IClipboardFormattable)) {
            ICoreObject core = CoreObject;
            // Without a core object, a domain-level formattable is built from the full type name.
            // Otherwise the core object's own service answers.
            if (core == null) return new DomainClipboardFormattable(this, DomainType.FullName);
            return core.GetCoreService(serviceType);
         }

         return null;
      }

      #endregion

      #region IWorkingContextProvider/ICoreTargetProvider/IStrongCommonObjectIdSupport not overridable

      /// <summary>
      /// This is evaluated on every access and is not cached.
      /// </summary>
      public IWorkingContext WorkingContext { get { return Tools.GetWorkingContext(GetContextCoreObject()); } }

      public virtual ICoreObject GetCoreTarget() { return GetContextCoreObject().GetTarget(); }

      string IStrongCommonObjectIdSupport.ResolverDlcId { get { return "Siemens.Welrator.FunctionCharts.Logic.DomainFactory"; } }

      /// <summary>
      /// Delegates call to specialized write method.
      /// </summary>
      object IStrongCommonObjectIdSupport.WriteId(object commonObject, ICommonObjectIdWriter writer) {
         // The id written here is the type byte followed by the returned base object.
         writer.WriteByte(CommonObjectIdType);
         return GetCommonObjectIdBase();
      }

      /// <summary>
      /// Relative ids are not supported; only WriteId produces ids.
      /// </summary>
      object IStrongCommonObjectIdSupport.WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, object baseObject) { throw new NotSupportedException(); }

      #endregion

      #region IBusinessLogicObject not overridable

      /// <summary>
      /// See <see cref="IBusinessLogicObject.CoreObject"/>.
      /// </summary>
      ICoreObject IBusinessLogicObject.CoreObject { get { return Tools.MapToCoreObject(GetData(false)); } set { throw new NotSupportedException(); } }

      #endregion


      #region IDomainObject not overridable

      /// <summary>
      /// A missing or non-string attribute gives an empty name, never null.
      /// </summary>
      public string Name { get { return GetAttribute(1) as string ?? string.Empty; } }

      bool IDomainObject.IsDeleted { get { return IsDeleted; } }
      event EventHandler<DomainObjectChangedEventArgs> IDomainObject.ObjectChangedEvent {
         add {
            // Data tracking is switched on or off only when the listener collection reports true
            // on add or remove, not on every subscription.
            if (m_ObjectChanged.AddListener(value)) {
               EnableEvent();
            }
         }
         remove {
            if (m_ObjectChanged.RemoveListener(value)) {
               try {
                  DisableEvent();
               } catch (ObjectDisposedException) {
                  // sometimes happens at application shutdown after releasing the broker but before this event handler is removed
               }
            }
         }
      }

      IDomainObjectType IDomainObject.GetObjectType() { return DomainType; }
      object IDomainObject.GetAttribute(int attributeId) { return GetAttribute(attributeId); }
      IEsResult IDomainObject.ValidateValue(int attributeId, object value) { return SetAttribute(true, attributeId, value, HookCallContext.CalleeRecordsSource, null); }
      IEsResult IDomainObject.ValidateValue(int attributeId, object value, object targetSystemData) { return SetAttribute(true, attributeId, value, HookCallContext.CalleeRecordsSource, targetSystemData); }
      IEsResult IDomainObject.SetAttribute(int attributeId, object value) {
         using (var operation = Monitor.EnterWriteContext(args: new object[] { this, attributeId, value })) {
            var result = SetAttribute(false, attributeId, value, HookCallContext.CalleeRecordsSource, null);
            return operation.CommitOrAbort(result);
         }
      }
      IEsResult IDomainObject.SetAttribute(int attributeId, object value, object targetSystemData) {
         using (var operation = Monitor.EnterWriteContext(args: new object[] { this, attributeId, value, targetSystemData })) {
            var result = SetAttribute(false, attributeId, value, HookCallContext.CalleeRecordsSource, targetSystemData);
            return operation.CommitOrAbort(result);
         }
      }
      IEsResult IDomainObject.ValidateValues(IDictionary<int, object> attributes) { return SetAttributes(true, attributes, HookCallContext.CalleeRecordsSource, null); }
      IEsResult IDomainObject.ValidateValues(IDictionary<int, object> attributes, object targetSystemData) { return SetAttributes(true, attributes, HookCallContext.CalleeRecordsSource, targetSystemData); }
      IEsResult IDomainObject.SetAttributes(IDictionary<int, object> attributes) {
         using (var operation = Monitor.EnterWriteContext(args: new object[] { this, attributes })) {
            var result = SetAttributes(false, attributes, HookCallContext.CalleeRecordsSource, null);
            return operation.CommitOrAbort(result);
         }
      }
      IEsResult IDomainObject.SetAttributes(IDictionary<int, object> attributes, object targetSystemData) {
         using (var operation = Monitor.EnterWriteContext(args: new object[] { this, attributes, targetSystemData })) {
            var result = SetAttributes(false, attributes, HookCallContext.CalleeRecordsSource, targetSystemData);
            return operation.CommitOrAbort(result);
         }
      }

      ICustomAttributeSet IDomainObject.GetCustomAttributeSet(int attributeSetId) {
         // An unsupported attribute set gives null without asking the implementation.
         if (!DomainType.SupportsAttributeSet(attributeSetId)) {
            return null;
         }
         return m_Implementation.GetAttributeSet(this, attributeSetId);
      }

      IDomainObject IDomainObject.GetParent() { return Parent; }
      IDomainObject IDomainObject.GetRepresentative() { return GetRepresentative(); }
      IDomainObject IDomainObject.GetLinkedObject(int relationId) { return GetLinkedObject(relationId); }
      IDomainObjectCollection IDomainObject.GetLinkedObjects(int relationId) { return GetLinkedObjects(relationId, null); }
      IDomainObjectCollection IDomainObject.GetLinkedObjects(int relationId, DomainCollectionParams collectionParams) { return GetLinkedObjects(relationId, collectionParams); }

      IDomainObject IDomainObject.LookupChild(int[] typeIds, object id) { return LookupChild(typeIds, id); }

      ICreationResult IDomainObject.CanCreateChild(Interfaces.ObjectParams initializer) {
         // Unlike CreateChild, no write context is opened here. The creator gets true where
         // CreateChild passes false.
         var creator = new DomainCreator(true, HookCallContext.CalleeRecordsSource);
         IEsResult result = creator.CreateInstance(this, initializer);

         // A null initializer yields a result without a created object.
         return new CreationResult(initializer?.CreatedObject, result);
      }
      ICreationResult IDomainObject.CreateChild(Interfaces.ObjectParams initializer) {
         using (var operation = Monitor.EnterWriteContext(args: this)) {
            var creator = new DomainCreator(false, HookCallContext.CalleeRecordsSource);
            IEsResult result = creator.CreateInstance(this, initializer);
            operation.CommitOrAbort(result);

            // The operation is committed or aborted first. The created object in the initializer
            // is then swapped through the replacement tracker before it is returned.
            DomainCreator.ReplaceCreatedObject(Factory.ReplacementTracker, initializer);

            return new CreationResult(initializer?.CreatedObject, result);
         }
      }
      IEsResult IDomainObject.CanCreateChildren(IEnumerable<Interfaces.ObjectParams> initializers) {
         var creator = new DomainCreator(true, HookCallContext.CalleeRecordsSource);
         return creator.CreateInstances(this, initializers);
      }
      IEsResult IDomainObject.CreateChildren(IEnumerable<Interfaces.ObjectParams> initializers) {
         using (var operation = Monitor.EnterWriteContext(args: this)) {
            var creator = new DomainCreator(false, HookCallContext.CalleeRecordsSource);
            IEsResult result = creator.CreateInstances(this, initializers);
            operation.CommitOrAbort(result);

            // As in CreateChild, replacement runs after the operation has been committed or
            // aborted.
            DomainCreator.ReplaceCreatedObjects(Factory.ReplacementTracker, initializers);

            return result;
         }
      }

      IEsResult IDomainObject.CanDelete() {
         // Both CanDelete and Delete pass this object alone, as a one-element set, through the
         // frame.
         return Frame.CanDelete(new[] { this }, false, HookCallContext.CalleeRecordsSource, null);
      }
      public IEsResult Delete() {
         return Frame.Delete(new[] { this }, false, HookCallContext.CalleeRecordsSource, null);
      }

      #endregion


      #region IDataObjectAccess completion

      public bool IsAccessible(AccessArea area) {
         // This is the same skip as in WriteCheck. Here OnAccess is asked with false, where
         // WriteCheck passes true.
         if (Monitor.HasConstraints(OperationConstraints.SkipAccessCheck)) {
            return true;
         }
         IRepresentative representative = Find<IRepresentative>();
         return representative.OnAccess(area, false).IsOK;
      }
      /// <summary>
      /// Support interface methods which work on the data raw object.
      /// </summary>
      public void AddDataEventListener(DataEventSource.Callback callback) {
         // A null m_EventSource means tracking has not been enabled yet. When no event source is
         // available, the callback is dropped without notice, and the next call tries again.
         if (m_EventSource == null) {
            // performing the full enable check is expensive, therefore we hoist the once done m_EventSource
            m_EventSource = GetDataEventSource();
            if (m_EventSource == null)
               return; // object settles at this super-class level
            m_EventSource.Enable(this);
         }

         m_EventSource.AddListener(callback);
      }
      /// <summary>
      /// Support interface methods which work on the data raw object.
      /// </summary>
      public void RemoveDataEventListener(DataEventSource.Callback callback) {
         // When RemoveListener reports true, the source is disabled and forgotten, so a later
         // AddDataEventListener enables it anew.
         if (m_EventSource != null && m_EventSource.RemoveListener(callback)) {
            m_EventSource.Disable();

            m_EventSource = null;
         }
      }

      public AttributeExportInfo GetAttributeExportInfo(int attributeId) {
         DomainAttribute attribute = m_Implementation.GetAttribute(attributeId);
         // An unknown attribute gives default export info.
         if (attribute == null) return default(AttributeExportInfo);

         return attribute.GetExportInfo(this);
      }

      ICoreObject IDataObjectAccess.GetCoreObject() { return CoreObject; }
      IMicroObject IDataObjectAccess.GetMicroObject() { return MicroObject; }
      IDomainMergeId IDataObjectAccess.GetMergeId() { return GetMergeId(); }
      void IDataObjectAccess.MakePersistent() {
         using (var operation = Monitor.EnterWriteContext(args: this)) {
            // The returned data is not used; the point is to request writable data inside a
            // committed write context.
            GetData(true);
            operation.Commit();
         }
      }

      #endregion


      #region ISequenceControl

      public IEsResult CanChangeSequence(int relationId) { return CanChangeSequence(relationId, HookCallContext.CalleeRecordsSource); }
      public IEsResult ChangeSequence(int relationId, IList<int> fromIndices, int toIndex, bool toEffective) { return ChangeSequence(relationId, fromIndices, toIndex, toEffective, HookCallContext.CalleeRecordsSource); }

      #endregion


      #region IBrowsable

      IBrowsableTypeInfo IBrowsable.GetBrowsableType() {
         TargetMeta targetMeta = GetTargetMeta();
         // Without target meta, the plain domain type is returned and the cache is left as it is.
         if (targetMeta == null) {
            return DomainType;
         }

         IBrowsableTypeInfo currentType = DomainType.CachedBrowsableType;
         // The browsable type is cached on the DomainType, so all objects of that type share it.
         // It is reused only while its type name ends with "." plus the current target meta name,
         // compared ordinally. For a target named "X", a cached "A.X" is kept, while "A.Y" is
         // rebuilt and overwrites the cache.
         if (currentType == null || !currentType.TypeName.EndsWith("." + targetMeta.Name, StringComparison.Ordinal)) {
            currentType = CommonBrowsableTypeInfo.CreateParallelTargetSystemHierarchy(this, DomainType);
            DomainType.CachedBrowsableType = currentType;
         }
         return currentType;
      }

      IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior) {
         // Only queries for exactly one relation are passed on. Null or several names give null.
         if (relationNames == null || relationNames.Length != 1) {
            return null;
         }
         return GetRelatedBrowsables(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
      }

      bool IBrowsable.IsLink { get { return false; } }

      bool IBrowsable.SupportsMultiRelationQuery { get { return false; } }

      #endregion


      #region IReplaceCommandObject
      public virtual object ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments) {
         switch (commandId) {
            case "Application.GoOnline":
            case "Application.GoOffline":
            case "OnlineService.GoOnline":
            case "OnlineService.GoOffline":
            case "Hwcn.Diagnostic.StartCpu":
            case "Hwcn.Diagnostic.StopCpu": {
                  // Online and CPU commands go to the hardware target when one is found; otherwise
                  // the command object stays unchanged.
                  var hardware = Tools.GetTarget(this, false);
                  return (hardware != null) ? hardware : originalCommandObject;
               }
            case "Application.ShowProperties":
               return originalCommandObject;
            case "Application.ShowPropertiesDialog":
               return string.Empty; // don't show properties dialog for hidden FC concepts, but don't replace the command as a whole
            default:
               // All other commands are offered to the target system proxy. A null proxy or a null
               // answer keeps the original object.
               object replacedObject = GetTargetSystem()?.ReplaceCommandObject(originalCommandObject, commandId, arguments);
               return replacedObject ?? originalCommandObject;
         }
      }
      #endregion


      #region Internals

      /// <summary>
      /// Return storage for data event hints if an event is scheduled.
      /// </summary>
      protected List<DomainAttributeEventArgs> GetScheduledHints() {
         // If an event is already scheduled, its hint list is returned. New hints are then
         // appended to the list the monitor already holds instead of starting a new one.
         if (Monitor.GetScheduledEvent(InvokeEvent, out List<DomainAttributeEventArgs> attributeHints)) { // event is already scheduled?
            return attributeHints;
         }
         return new List<DomainAttributeEventArgs>();
      }
      /// <summary>
      /// Schedule the invoke event callback for the current domain operation.
      /// </summary>
      protected void ScheduleEvent(List<DomainAttributeEventArgs> hints) {
         if (hints != null) {
            if (hints.Count == 0) return;
            // More than 20 hints are replaced by null, which is the same argument scheduled for a
            // deleted object. Exactly 20 hints are still passed one by one. An empty list
            // schedules nothing, while null always schedules.
            if (hints.Count > 20) hints = null; // optimize to full invalidation
         }
         Monitor.ScheduleEvent(InvokeEvent, hints);
      }


      /// <summary>
      /// The data event of the domain implementation is handled by analyzing the reasons and scheduling the suitable hint.
      /// </summary>
      private void OnDataChanged(IDomainObject obj, DataEventSource.Reasons reasons, IEnumerable<DomainAttributeEventArgs> attributeChanges, IEnumerable<int> linkChanges) {
         // A deletion schedules the null argument and ignores any attribute changes reported with
         // it. Only deletion and attribute-change reasons lead to an event here.
         if ((reasons & DataEventSource.Reasons.ObjectDeleted) != 0) {
            ScheduleEvent(null);
            return;
         }
         if ((reasons & DataEventSource.Reasons.AttributeChanged) != 0) {
            // object specific 'modify', no debounce
            var hints = GetScheduledHints();
            foreach (var change in attributeChanges) {
               DomainHelper.AddAttributeAndDependentHints(hints, change, m_Implementation);
            }
            ScheduleEvent(hints);
         }
      }

      /// <summary>
      /// Event callback from infrastructure to send out the event for this domain object. The argument attamptes to control event granularity and data (see ES DCOM documentation):
      /// <para/><c>null</c> : a <c>Delete</c> event is requested,
      /// <para/>an empty list : no event at all, but there can still be cases that the event is sent upon return of this method, e.g. if the framework has already scheduled an event for this domain object (e.g. as a result of a structure change on the parent),
      /// <para/>a nonempty list of per-attribute invalidations : the invalidations are shipped with the <c>Modify</c> event.
      /// </summary>
      private void InvokeEvent(object data) {
         EventHandler<DomainObjectChangedEventArgs> listeners = m_ObjectChanged.GetListeners();
         if (listeners != null) {
            // Null data sends the delete form, carrying the replacement registered for this
            // object, if any. Data that is not a hint list arrives as null hints.
            if (data == null) {
               IDomainObject replacement = Factory.ReplacementTracker.GetReplacement(this) as IDomainObject;
               listeners(this, new DomainObjectChangedEventArgs(this, replacement));
            } else {
               var hints = data as List<DomainAttributeEventArgs>;
               listeners(this, new DomainObjectChangedEventArgs(this, hints));
            }
         }
      }

      /// <summary>
      /// If the event has listeners (subscription triggered), then incremental event tracking can be initialized.
      /// </summary>
      protected virtual void EnableEvent() {
         AddDataEventListener(OnDataChanged);
      }
      /// <summary>
      /// If the event does not have listeners and is therefore not enabled anymore, then incremental event tracking can be closed down.
      /// </summary>
      protected virtual void DisableEvent() {
         RemoveDataEventListener(OnDataChanged);
      }

      #endregion


      #region Attributes

      [DomainMeta.Implements(2)]
      private sealed class CommentAttribute : CommentAttributeBase {}

      #endregion


      #region Data members

      private DomainObject m_Parent;
      private DomainImplementation m_Implementation;
      private object m_RawData;
      private DataEventSource m_EventSource;
      private TrackedEvent<DomainObjectChangedEventArgs> m_ObjectChanged;
      private IPropertyContainer m_PropertyContainer;

      #endregion
   }
}
