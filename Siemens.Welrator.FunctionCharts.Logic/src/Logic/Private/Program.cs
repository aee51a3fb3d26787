/*
 * Defines the abstract program domain object, whose concrete variants carry a CFC or SFC body and
 * can nest inside other programs. Builder picks the variant from the body type and the target
 * features, and it limits nesting depth before the object is persisted. The nested attribute and
 * relation classes map domain ids onto core attributes and links. Task assignment, deletion and
 * clipboard collection all recurse through nested programs. State is shared through m_ChartLogic,
 * which GetBodyService creates lazily and OnAccess reads for the lock state, and through
 * m_NotificationId, which the environment-change subscribe and unsubscribe pair stores and clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.ES.Attributes;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Each instance passes a fresh IOVarDeclaration to the base, together with the declarations
    /// and body its subclass supplies.
    /// </summary>
    internal abstract class Program : OrganizationUnitMain, IProgram, IFolderAssociation, IAccessProtection, IEnvironmentChangeProvider
    {
        #region Definitions

        #region Builder
        /// <summary>
        /// Creates a program under a parent and keeps the inclusion statement, so the
        /// AssociatedStatement relation can be resolved while the object is still being built.
        /// </summary>
        public sealed class Builder : OrgUnitBuilder
        {
            /// <summary>
            /// Returned for AssociatedStatement lookups made through this builder; it holds
            /// whatever the caller passed, including null.
            /// </summary>
            readonly DomainObject m_Inclusion;
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId, DomainObject inclusion)
              : base(objectParams, parent, aggregationId)
            {
                m_Inclusion = inclusion;
            }

            /// <summary>
            /// Outside a Declarations parent, only bodyType 10 passes, and only when the target has
            /// CanNestPrograms; for example, bodyType 11 there returns OperationNotSupported before
            /// the switch. Under Declarations, 10 creates ProgramCfc even without target meta,
            /// while 11 still needs SupportsSfc.
            /// </summary>
            protected override IEsResult CreateDomainObject(int bodyType, out OrganizationUnit domainObject)
            {
                domainObject = null;
                TargetMeta targetMeta = Parent.GetTargetMeta();

                if (!(Parent is Declarations))
                {
                    if (bodyType != 10 || targetMeta == null || (targetMeta.Features & TargetFeatures.CanNestPrograms) == 0)
                        return EsResult.OperationNotSupported;
                }

                // Both builder flags are set before the switch runs, so they are already set when
                // an unknown bodyType returns InvalidArgument; m_InsertEn is true only for targets
                // with CodeBlockConversion2.
                m_InsertEn = targetMeta != null && ((targetMeta.Features & TargetFeatures.CodeBlockConversion2) != 0);
                m_HooksForChildren = true;

                switch (bodyType)
                {
                    case 10:
                        domainObject = new ProgramCfc();
                        // A null result signals success, matching the 11 branch below.
                        return null;
                    case 11:
                        if (targetMeta == null || (targetMeta.Features & TargetFeatures.SupportsSfc) == 0)
                            return EsResult.OperationNotSupported;
                        domainObject = new ProgramSfc();
                        return null;
                    default:
                        return EsResult.InvalidArgument("Invalid Body type");
                }
            }

            /// <summary>
            /// GetNestingLevel counts the enclosing programs, so levels 0 to 7 reach the base, and
            /// a program with 8 or more enclosing programs fails with NestingDepthExceeded,
            /// carrying 8.
            /// </summary>
            protected override IEsResult PrePersist()
            {
                Program program = (Program)DomainObject;
                if (program.GetNestingLevel() >= 8)
                    return new EsResult(ResultCode.NestingDepthExceeded, 8);
                return base.PrePersist();
            }

            /// <summary>
            /// Lets the new object find its inclusion statement through the builder before any core
            /// link exists; every other relation goes to the base builder.
            /// </summary>
            public override DomainObject GetLinkedObject(DomainObject obj, int relationId)
            {
                if (relationId == DomainObjectIds.Program.Relations.AssociatedStatement)
                    return m_Inclusion;
                return base.GetLinkedObject(obj, relationId);
            }
        }
        #endregion

        #region NameAttribute
        [Implements(DomainObjectIds.Program.Attributes.Name)]
        public sealed class NameAttribute : NameAttributeBase
        {
            public override AccessArea Area { get { return AccessArea.CompileUnit; } }

            /// <summary>
            /// The name service returns a unique value in the scope of the resource, or of the
            /// target when no resource is found. An Ok value is released at once, so the name is
            /// only proposed and not reserved. When the service yields no string, the preset is
            /// returned unchanged.
            /// </summary>
            public string SuggestName(ICoreObject target, ITargetMeta targetMeta, int bodyTypeId)
            {
                IWorkingContext workingContext = Tools.GetWorkingContext(target);
                INameService ns = Tools.LoadNameService(workingContext);
                ICoreContext context = target.Context;

                // The second argument of FindInTarget is false; a null result makes the target
                // itself the uniqueness scope.
                ICoreObject name = Resource.FindInTarget(target, false) ?? target;
                IObjectTypeInfo objectType = context.Meta.GetObjectType(ProgramData2.TypeId);
                IAttributeInfo attrInfo = context.Meta.GetAttributeSet(typeof(ICoreAttributes).FullName).Attributes["Name"];

                string newName = GetPreset(targetMeta, bodyTypeId);

                // The preset is the starting candidate; the service may return it or a variant
                // that differs from existing names.
                NameServiceResult nsr = ns.GetUniqueValue(context, name, objectType, attrInfo, newName, null, null);
                if (nsr.Return == NameServiceReturn.Ok)
                    ns.ReleaseValue(context, name, objectType, attrInfo, nsr.Value, null, null);

                return nsr.Value as string ?? newName;
            }

            /// <summary>
            /// The name is trimmed first, so surrounding spaces do not matter for uniqueness, and
            /// the trimmed value is the one reported in the error. A null name is passed through as
            /// null.
            /// </summary>
            public IEsResult ValidateName(ICoreObject target, string name)
            {
                if (name != null)
                    name = name.Trim();

                IWorkingContext workingContext = Tools.GetWorkingContext(target);
                INameService ns = Tools.LoadNameService(workingContext);
                ICoreContext context = target.Context;
                ICoreObject oResource = Resource.FindInTarget(target, false) ?? target;
                IObjectTypeInfo objectType = context.Meta.GetObjectType(ProgramData2.TypeId);
                IAttributeInfo attrInfo = context.Meta.GetAttributeSet(typeof(ICoreAttributes).FullName).Attributes["Name"];
                // TRefBehaviour.OnlyOne is requested; any return other than Ok is reported as
                // RootElementAlreadyExists, whatever the cause.
                NameServiceResult nsRes = (NameServiceResult)ns.IsUniqueValue(context, oResource, objectType, attrInfo, name, false, null, null, TRefBehaviour.OnlyOne);
                if (nsRes.Return != NameServiceReturn.Ok)
                    return new EsResult(ResultCode.RootElementAlreadyExists, name);
                return EsResult.OK;
            }

            /// <summary>
            /// A parent with a non-empty name yields that name plus "_1", so parent "Main" gives
            /// "Main_1". Otherwise the preset comes from the target's string resources for the
            /// linked body type.
            /// </summary>
            protected override string GetPreset(AttributeContext context)
            {
                IDomainObject parent = context.Object.Parent;
                if (parent != null)
                {
                    string parentName = parent.Name;
                    if (!string.IsNullOrEmpty(parentName))
                        return parentName + "_1";
                }

                TargetMeta targetMeta = context.Object.Factory.TargetBroker.GetTargetMeta(context.Object);
                IDomainObject body = context.Object.GetLinkedObject(DomainObjectIds.Program.Relations.Body);
                // With no linked body the type id is 0, which selects the CFC resource, because
                // only 11 selects SFC.
                return GetPreset(targetMeta, body?.GetObjectType().Id ?? 0);
            }

            /// <summary>
            /// bodyTypeId 11 looks up "NameNewProgramSfc" and any other id looks up
            /// "NameNewProgramCfc"; "Chart_1" is used when there is no target meta or the resource
            /// is missing.
            /// </summary>
            static string GetPreset(ITargetMeta targetMeta, int bodyTypeId)
            {
                if (targetMeta != null)
                {
                    MultiLanguageString presetText = targetMeta.GetStringResource(bodyTypeId == 11 ? "NameNewProgramSfc" : "NameNewProgramCfc");
                    if (presetText != null)
                        return presetText.ToString();
                }
                return "Chart_1";
            }

            /// <summary>
            /// Reads and writes the core Name attribute through ICoreAttributes.
            /// </summary>
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), "Name");
            }
        }
        #endregion

        #region CommentAttribute
        [Implements(DomainObjectIds.Program.Attributes.Comment)]
        sealed class CommentAttribute : CommentAttributeBase
        {
            public override AccessArea Area { get { return AccessArea.CompileUnit; } }
        }
        #endregion

        #region CommentDictionaryAttribute
        [Implements(DomainObjectIds.Program.Attributes.CommentDictionary)]
        sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
        {
            public override AccessArea Area { get { return AccessArea.CompileUnit; } }
            /// <summary>
            /// The core Comment attribute stores text, and the two DataHelper delegates convert
            /// between it and multilingual values in each direction.
            /// </summary>
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), "Comment",
                  DataHelper.MultilingualValueToCoreTextAttribute, DataHelper.CoreTextAttributeToMultilingualValue);
            }
        }
        #endregion

        /// <summary>
        /// One no-value attribute implementation serves both ids.
        /// </summary>
        [Implements(5003)]
        [Implements(5004)]
        sealed class NoValueAttribute : DomainAttributeNoValue
        {
        }

        /// <summary>
        /// Defaults to Unknown and accepts only values from Unknown through Region. The value is
        /// stored in the core Kind attribute as a byte and cast back to OrgUnitKind on read.
        /// </summary>
        [Implements(DomainObjectIds.Program.Attributes.OrgUnitKind)]
        sealed class OrgUnitKindAttribute : DomainAttribute
        {
            public override object DefaultValue
            {
                get { return OrgUnitKind.Unknown; }
            }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                return this.InitValueInRange<OrgUnitKind>(context, value, OrgUnitKind.Unknown, OrgUnitKind.Region);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(IOrganizationUnitAttributes), "Kind",
                  v => (byte)(OrgUnitKind)v, v => (OrgUnitKind)(byte)v);
            }
        }

        #region FeatureAttribute

        #region OptimizableAttribute
        /// <summary>
        /// Its value exists only on targets with OptimizedCodeGen, and it is not limited to
        /// top-level programs. The default is true, but GetValue yields null where the feature is
        /// missing.
        /// </summary>
        [Implements(DomainObjectIds.Program.Attributes.Optimizable)]
        sealed class OptimizableAttribute : FeatureAttribute<bool>
        {
            public OptimizableAttribute()
              : base(TargetFeatures.OptimizedCodeGen, false)
            { }

            public override object DefaultValue
            {
                get { return true; }
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(IProgramAttributes), "Optimizable");
            }
        }
        #endregion

        #region ReductionAttribute
        /// <summary>
        /// Topped with true, so it has no value for programs whose parent is a Cfc, nor on targets
        /// without ScanCycleGen.
        /// </summary>
        [Implements(DomainObjectIds.Program.Attributes.Reduction)]
        sealed class ReductionAttribute : FeatureAttribute<int>
        {
            public ReductionAttribute()
              : base(TargetFeatures.ScanCycleGen, true)
            { }

            public override AccessArea Area { get { return AccessArea.CompileUnit; } }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(IProgramAttributes), "Reduction");
            }
        }
        #endregion

        #region PhaseAttribute
        [Implements(DomainObjectIds.Program.Attributes.Phase)]
        sealed class PhaseAttribute : FeatureAttribute<int>
        {
            public PhaseAttribute()
              : base(TargetFeatures.ScanCycleGen, true)
            { }

            public override AccessArea Area { get { return AccessArea.CompileUnit; } }

            /// <summary>
            /// The valid phase range is derived from Reduction, so Reduction is the one dependency
            /// returned.
            /// </summary>
            public override int[] DependsOn()
            {
                return new int[] { DomainObjectIds.Program.Attributes.Reduction };
            }


            /// <summary>
            /// An explicit phase is checked against the effective reduction. A null value in Adjust
            /// mode instead reads the stored phase and clamps it. For example, with reduction 4,
            /// stored phase 6 becomes 3, and stored phase 2 returns OK unchanged. An explicit phase
            /// of 4 with reduction 4 yields ValueOutOfRange for 0 to 3.
            /// </summary>
            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                if (context.ViolatesNoValue(value) && HasNoValue(context.Object))
                    return EsResult.ElementHasNoValue;

                if (value != null)
                {
                    int phase = (int)value;
                    int reduction = (int)context.GetEffectiveValue(DomainObjectIds.Program.Attributes.Reduction);
                    if (!InRange(reduction, phase))
                        return new EsResult(ResultCode.ValueOutOfRange, 0, reduction - 1);
                }
                else if (context.Mode == AttributeMode.Adjust)
                {
                    // Adjust mode keeps the stored phase when the reduction still allows it, so
                    // only values that became invalid change.
                    int phase = (int)DataAccess.ReadValue(context.Object);
                    int reduction = (int)context.GetEffectiveValue(DomainObjectIds.Program.Attributes.Reduction);
                    if (InRange(reduction, phase)) // Nothing to do.
                        return EsResult.OK;

                    value = reduction - 1;
                }

                // A null value outside Adjust mode reaches SetValue unchanged.
                return SetValue(context, value);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(IProgramAttributes), "Phase");
            }

            /// <summary>
            /// A reduction of 0 or less accepts every phase, even a negative one. Otherwise the
            /// phase must satisfy 0 &lt;= phase &lt; reduction, so reduction 3 accepts 0, 1 and 2.
            /// </summary>
            static bool InRange(int reduction, int phase)
            {
                return (reduction <= 0) || ((phase >= 0) && (phase < reduction));
            }
        }

        /// <summary>
        /// Base for attributes that exist only when the target has a given feature. Reads report
        /// null where the feature is unavailable, and writes that violate the no-value rule are
        /// rejected with ElementHasNoValue.
        /// </summary>
        abstract class FeatureAttribute<T> : DomainAttribute
        {
            /// <summary>
            /// A feature flag tested against the target's Features bit set.
            /// </summary>
            readonly TargetFeatures m_Feature;
            /// <summary>
            /// When true, programs whose parent is a Cfc also count as having no value.
            /// </summary>
            readonly bool m_TopOnly;

            public FeatureAttribute(TargetFeatures feature, bool topOnly)
            {
                m_Feature = feature;
                m_TopOnly = topOnly;
            }

            public override object GetValue(DomainObject obj)
            {
                if (HasNoValue(obj))
                    return null;

                return base.GetValue(obj);
            }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                if (context.ViolatesNoValue(value) && HasNoValue(context.Object))
                    return EsResult.ElementHasNoValue;

                return this.SetValue<T>(context, value);
            }

            /// <summary>
            /// True when there is no target meta, when the feature bit is clear, or when the
            /// attribute is top-only and the parent is of type Cfc.
            /// </summary>
            protected bool HasNoValue(DomainObject provider)
            {
                TargetMeta targetMeta = provider.Factory.TargetBroker.GetTargetMeta(provider);
                return targetMeta == null ||
                       (targetMeta.Features & m_Feature) == 0 ||
                       (m_TopOnly && provider.Parent.IsTypeOf((int)DomainClassName.Cfc));
            }
        }
        #endregion

        #endregion

        #region Relations

        [Implements(DomainObjectIds.Program.Relations.AssociatedTask)]
        sealed class AssociatedTaskRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreRelationAccess(ProgramData2.Task);
            }
        }

        [Implements(DomainObjectIds.Program.Relations.AdditionalTasks)]
        sealed class AdditionalTasksRelation : DomainRelation
        {
            /// <summary>
            /// Yields null for an object without a core object. Otherwise it yields a collection
            /// that reaches each linked task through the TaskSubstitutes entries and their Task
            /// link.
            /// </summary>
            public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
            {
                if (obj.CoreObject == null)
                    return null;
                return new IndirectDomainCollection(obj, ProgramData2.TaskSubstitutes, TaskSubstituteData.Task, kind);
            }
        }

        [Implements(DomainObjectIds.Program.Relations.AssociatedStatement)]
        sealed class AssociatedStatementRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreRelationAccess(ProgramData2.Statement);
            }
        }

        [Implements(DomainObjectIds.Program.Relations.NestedPrograms)]
        sealed class NestedProgramsRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreRelationAccess(ProgramData2.NestedPrograms);
            }
        }
        #endregion

        #region DomainObject definitions
        /// <summary>
        /// A dependent-type key that ResolveCommonObjectId turns into a PNVProgram for this
        /// program.
        /// </summary>
        public const byte CommonObjectId_PNVProgram = 0x80;
        #endregion

        #endregion

        /// <summary>
        /// Null until GetBodyService first asks for IChartLogic or IChartAccessControl; OnAccess
        /// reads its LockState.
        /// </summary>
        ChartLogicProgram m_ChartLogic;

        /// <summary>
        /// Yields in a fixed order: external variables, the main task, substitute tasks, the body's
        /// objects, every nested program's objects (recursively), and finally the statement's core
        /// object. The method is an iterator, so nothing is read until enumeration, and the using
        /// blocks dispose their collections when enumeration finishes or is stopped.
        /// </summary>
        public override IEnumerable GetRelatedClipboardObjects()
        {
            // TryGetLinkedObjects may yield null here, which simply skips this group.
            using (ICoreObjectCollection extVariables = CoreObject.TryGetLinkedObjects(ProgramData2.ExternalVariables, GetLinkedObjectsFlags.DeletedRights))
            {
                if (extVariables != null)
                {
                    foreach (ICoreObject o in extVariables)
                        yield return o;
                }
            }

            ICoreObject task = Program.GetTask(CoreObject);
            if (task != null)
                yield return task;

            foreach (ICoreObject o in TaskSubstitute.GetTasks(CoreObject, ProgramData2.TaskSubstitutes))
                yield return o;

            if (Body != null)
            {
                foreach (object childObject in Body.GetRelatedClipboardObjects())
                    yield return childObject;
            }

            using (IDomainObjectCollection nestedPrograms = GetLinkedObjects(DomainObjectIds.Program.Relations.NestedPrograms))
            {
                // Each nested program repeats this whole sequence, so the result covers the entire
                // nesting subtree.
                foreach (Program program in nestedPrograms)
                {
                    foreach (object o in program.GetRelatedClipboardObjects())
                        yield return o;
                }
            }

            ICoreObject definitionData = CoreObject.GetLinkedObject(ProgramData2.Statement);
            if (definitionData != null)
                yield return definitionData;
        }

        protected Program(VarDeclaration varDeclaration, ExternalVarDeclaration externalVarDeclaration, Body body)
            : base(new IOVarDeclaration(), varDeclaration, externalVarDeclaration, body)
        {
        }

        /// <summary>
        /// Only the dependent type CommonObjectId_PNVProgram is resolved here; all other types go
        /// to the base.
        /// </summary>
        public override object ResolveCommonObjectId(ICommonObjectIdReader reader, byte dependentType)
        {
            switch (dependentType)
            {
                case CommonObjectId_PNVProgram:
                    return PNVProgram.Create(this);
            }

            return base.ResolveCommonObjectId(reader, dependentType);
        }

        /// <summary>
        /// Base links come first, then nested programs add theirs recursively, and this program's
        /// own statement is added last. As a result, statements of deeper programs enter the set
        /// before those of their parents.
        /// </summary>
        public override void CollectLinksToDelete(ICollection<DomainObject> objectsToDelete)
        {
            base.CollectLinksToDelete(objectsToDelete);

            foreach (Program nestedProgram in DomainObjectTools.EnumerateLinkedObjects(this, DomainObjectIds.Program.Relations.NestedPrograms))
            {
                nestedProgram.CollectLinksToDelete(objectsToDelete);
            }

            var inclusion = GetStatement();
            objectsToDelete.Add(inclusion);
        }

        /// <summary>
        /// Cleanup is scheduled for the main task and every substitute task before the nested
        /// programs are prepared. The first nested failure is returned without calling the base,
        /// and the cleanups already scheduled stay scheduled.
        /// </summary>
        public override IEsResult PrepareDelete(DeleteSet deleteSet)
        {
            ICoreObject task = GetTask(CoreObject);
            if (task != null)
            {
                var dTask = DomainFactory.Map<Task>(task, true);
                dTask.ScheduleCleanUp();
            }

            foreach (ICoreObject taskSubstitute in TaskSubstitute.GetTasks(CoreObject, ProgramData2.TaskSubstitutes))
            {
                var dTask = DomainFactory.Map<Task>(taskSubstitute, true);
                dTask.ScheduleCleanUp();
            }

            using (IDomainObjectCollection programs = GetLinkedObjects(DomainObjectIds.Program.Relations.NestedPrograms))
            {
                foreach (Program program in programs)
                {
                    IEsResult r = program.PrepareDelete(deleteSet);
                    if (!r.IsOK)
                        return r;
                }
            }

            return base.PrepareDelete(deleteSet);
        }

        /// <summary>
        /// A Cfc child is not built directly: its parameters are wrapped in StatementParams and
        /// built as a ProgramInclusion inside the body, under the CfcInclusion aggregation. The
        /// result is null when the body is not a Cfc. Other types go to the base.
        /// </summary>
        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            int id = objectParams.TypeId;
            switch ((DomainClassName)id)
            {
                case DomainClassName.Cfc:
                    Cfc cfc = Body as Cfc;
                    if (cfc == null)
                        return null;

                    StatementParams sp = new StatementParams();
                    sp.AssociatedObject = objectParams;

                    return new ProgramInclusion.Builder(sp, cfc, (int)DomainClassName.CfcInclusion);
            }
            return base.GetChildBuilder(objectParams);
        }

        #region IAccessProtection

        /// <summary>
        /// Access is checked on this program and then on every enclosing program, because the
        /// features of a program are its own plus those of all its ancestors. Once the lock state
        /// is Unlocked, protection is not checked again further up, but IsConstant is still checked
        /// at every level. The lock state of each level comes from that program's chart logic, and it
        /// reads as Unknown until GetBodyService has created that chart logic.
        /// </summary>
        public override IEsResult OnAccess(AccessArea area, bool forWrite)
        {
            Program program = this;
            // When the parent is not a Program, the loop never runs, and ExternalVariable access
            // returns OK.
            if (area == AccessArea.ExternalVariable)
                program = Parent as Program; // Since we call the parents for the relevant ExtVar.

            // Our feature sets are our own + all ancestors'.
            bool unlocked = false;

            while (program != null)
            {
                ICoreObject coreObject = program.CoreObject;
                if (coreObject != null)
                {
                    ICoreAttributes attr = Tools.GetCoreAttributes(coreObject);

                    if (!unlocked)
                    {
                        // Without chart logic the lock state reads Unknown, so only the Protection
                        // attribute decides at that level.
                        LockState lockState = (program.m_ChartLogic != null) ? program.m_ChartLogic.LockState : LockState.Unknown;
                        // An Unlocked level turns off protection checks for all its ancestors,
                        // although their IsConstant is still checked for writes.
                        if (lockState == LockState.Unlocked)
                            unlocked = true;
                        else if (lockState == LockState.Locked || attr.Protection != ProtectionMode.None)
                        {
                            IEsResult rc = new EsResult(ResultCode.PasswordProtected);
                            if (area != AccessArea.ApplicationInteraction)
                                return rc;
                            return EsResult.ElementIsReadOnly; // EXIT: Programmatical access.
                        }
                    }

                    if (forWrite && attr.IsConstant)  // IsConstant can never be overriden.
                        return EsResult.ElementIsReadOnly;
                }

                program = program.Parent as Program;
            }
            return EsResult.OK;
        }

        /// <summary>
        /// Anonymous objects compare by their property values, so the key matches for the same
        /// program and area, and the edit hook runs once per buffered transaction. Monitor edits
        /// skip the target hook. A hook failure returns before the key is stored, so a later call
        /// runs the hook again.
        /// </summary>
        public override IEsResult OnEdit(AccessArea area, object targetSystemData)
        {
            var stateInfo = new { Program = this, Area = area };
            if (Factory.TransactionBuffer.Contains(stateInfo))
                return EsResult.OK; // Processed already, e.g. for an accompanying monitoring operation.

            if (area != AccessArea.Monitor)
            {
                TargetModule targetSystem = (TargetModule)GetTargetSystem();
                IEsResult er = targetSystem.OnExecuteEdit(new EditHookContext(this, area, targetSystemData));
                if (!EsResultHelper.IsNullOrOK(er))
                    return er;
            }

            // Stored only after the hook succeeds, together with the timestamp update.
            Factory.TransactionBuffer.SetValue(stateInfo, null);
            UpdateTimestamp();
            return EsResult.OK;
        }

        /// <summary>
        /// The returned id is kept for DisableEnvironmentChangedEvent; without a notification
        /// service the id is left unchanged.
        /// </summary>
        protected override void EnableEnvironmentChangedEvent()
        {
            INotificationService notificationService = Tools.GetNotificationService(GetContextCoreObject().Persistence);
            if (notificationService != null)
            {
                m_NotificationId = notificationService.SubscribeNotification(
                   NotificationType.ModelChanged, ModelChangeTypes.Attribute, CoreObject,
                   OnObjectChanged);
            }
        }

        /// <summary>
        /// The id is reset even when the service can no longer be obtained, so a second call does
        /// nothing.
        /// </summary>
        protected override void DisableEnvironmentChangedEvent()
        {
            if (m_NotificationId != NotificationId.InvalidId)
            {
                INotificationService notificationService = Tools.GetNotificationService(GetContextCoreObject().Persistence);
                if (notificationService != null)
                    notificationService.UnsubscribeNotification(m_NotificationId);

                m_NotificationId = NotificationId.InvalidId;
            }
        }

        /// <summary>
        /// Only IsConstant and Protection trigger the event; these are the attributes OnAccess
        /// reads. The method returns after the first match, so one notification raises the event at
        /// most once.
        /// </summary>
        void OnObjectChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            IObjectChanges objectChanges = modelChanges.GetObjectChanges(CoreObject.Id);
            if (objectChanges != null)
            {
                foreach (IAttributeChange ac in objectChanges.GetChangedAttributes())
                {
                    switch (ac.AttributeName)
                    {
                        case "IsConstant":
                        case "Protection":
                            OnEnvironmentChanged();
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Compared with NotificationId.InvalidId to tell whether a subscription is outstanding.
        /// </summary>
        NotificationId m_NotificationId;

        #endregion

        /// <summary>
        /// Sets the associated task.
        /// </summary>
        public IEsResult SetAssociatedTask(object task, HookCallContext callContext)
        {
            // A null task clears the assignment. Any other value is resolved with CreateNew and
            // RejectIncompatible, and a resolution failure is returned before anything changes.
            Task typedTask = null;
            if (task != null)
            {
                IEsResult er = Task.ResolveArgument(this, task, ResolutionMode.CreateNew | ResolutionMode.RejectIncompatible, callContext, out typedTask);
                if (!er.IsOK)
                    return er;
            }

            return SetAssociatedTask(typedTask, callContext);
        }

        /// <summary>
        /// Sets the associated task.
        /// </summary>
        public IEsResult SetAssociatedTask(Task task, HookCallContext callContext)
        {
            // Assigning the task that is already linked returns OK without running hooks.
            // Otherwise the hook is prepared and the program touched before any link changes, so
            // either failure leaves the links as they were. The old link is then removed and its
            // task scheduled for cleanup, the new link is added, and the statement's MainTaskMode
            // is updated before the hook executes.
            ICoreObject newTask = task?.CoreObject;
            ICoreObject oldTask = Program.GetTask(CoreObject);
            if (newTask == oldTask)
                return EsResult.OK;

            Task oldTask2 = DomainFactory.Map<Task>(oldTask, false);

            TargetProxy ts = GetTargetSystem();
            TaskHookContext hcontext = new TaskHookContext(this, null)
            {
                TaskRemoved = true,
                OldTask = oldTask2,
                TaskAdded = true,
                NewTask = task,
            };

            IEsResult r = hcontext.PrepareHook(ts, callContext, false);
            if (!r.IsOK)
                return r;

            r = this.Touch(AccessArea.ExternalVariable, null);
            if (!r.IsOK)
                return r;

            if (oldTask2 != null)
            {
                CoreObject.RemoveLinks(ProgramData2.Task);
                oldTask2.ScheduleCleanUp();
            }

            if (task != null)
                CoreObject.AddLink(ProgramData2.Task, newTask);

            ProgramInclusion programInclusion = GetStatement();
            // A non-null task makes the mode UserDefined; clearing the task returns it to
            // Automatic.
            if (programInclusion != null)
                programInclusion.WriteValue(DomainObjectIds.ProgramInclusion.Attributes.MainTaskMode, task != null ? MainTaskMode.UserDefined : MainTaskMode.Automatic);

            return hcontext.ExecuteHook();
        }

        /// <summary>
        /// Gets the statement that represents the program.
        /// </summary>
        public ProgramInclusion GetStatement()
        {
            // Yields null when the linked statement is missing or is not a ProgramInclusion.
            return GetLinkedObject(DomainObjectIds.Program.Relations.AssociatedStatement) as ProgramInclusion;
        }

        /// <summary>
        /// Gets the nesting level of this program, i.e. the number of layers of enclosing programs.
        /// </summary>
        public int GetNestingLevel()
        {
            // Counts only consecutive Program ancestors. A program inside a program inside
            // Declarations gives 1, and a top-level program gives 0.
            int level = 0;
            DomainObject parent = Parent;
            while (parent is Program)
            {
                ++level;
                parent = parent.Parent;
            }
            return level;
        }

        #region ChartLogic support

        /// <summary>
        /// Returns the ChartLogic instance.
        /// Chart Editor Shell expects the service to support IChartLogic and IChartAccessControl
        /// </summary>
        /// <param name="serviceType">application service type</param>
        /// <returns>object implementing the service or null</returns>
        public object GetBodyService(Type serviceType)
        {
            // Both interfaces share one lazily created instance, and that instance is the one
            // OnAccess reads for the lock state.
            if (serviceType == typeof(IChartLogic) || serviceType == typeof(IChartAccessControl))
            {
                if (m_ChartLogic == null)
                    m_ChartLogic = new ChartLogicProgram(this);
                return m_ChartLogic;
            }
            if (serviceType == typeof(IAccessProtection))
            {
                return this;
            }
            return null;
        }

        #endregion



        public static ICoreObject GetTask(ICoreObject program)
        {
            return program.GetLinkedObject(ProgramData2.Task);
        }

        public static ICoreObject GetParentProgram(ICoreObject program)
        {
            return program.GetLinkedObject(ProgramData2.ParentProgram);
        }

        #region DomainObject

        /// <summary>
        /// IPositionable resolves to the inclusion statement rather than to the program itself. The
        /// clipboard source permits copy and move.
        /// </summary>
        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPositionable))
                return GetStatement();
            if (serviceType == typeof(IClipboardSource))
                return new DomainClipboardSource(this, System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move);
            return base.GetService(serviceType);
        }

        #endregion

        #region IProgram

        /// <summary>
        /// A write check, then a TaskHookContext with no task changes set is prepared and executed,
        /// so this only asks the hooks whether a change would be allowed.
        /// </summary>
        IEsResult IProgram.CanChangeTask()
        {
            IEsResult r = WriteCheck(AccessArea.ExternalVariable);
            if (!r.IsOK)
                return r;
            TargetProxy ts = GetTargetSystem();
            TaskHookContext hcontext = new TaskHookContext(this, null);
            r = hcontext.PrepareHook(ts, HookCallContext.ToolSets, true);
            if (!r.IsOK)
                return r;
            return hcontext.ExecuteHook();
        }

        /// <summary>
        /// The change runs inside a write context that commits on success and aborts on failure.
        /// </summary>
        IEsResult IProgram.SetAssociatedTask(object task)
        {
            IEsResult r = WriteCheck(AccessArea.ExternalVariable);
            if (!r.IsOK)
                return r;
            using (var writeContext = Monitor.EnterWriteContext(OperationConstraints.None, args: (this, task)))
            {
                r = SetAssociatedTask(task, HookCallContext.ToolSets);
                return writeContext.CommitOrAbort(r);
            }
        }

        IProgram IProgram.GetParentProgram()
        {
            return Parent as Program;
        }

        bool IProgram.IsNestedProgram()
        {
            return (Parent is Program);
        }

        /// <summary>
        /// Runs the replacer with true and discards the created object; ReplaceWith below runs it
        /// with false inside a write context.
        /// </summary>
        IEsResult IProgram.CanReplaceWith(IDomainObject sourceProgram)
        {
            IDomainObject dummy;
            return ProgramReplacer.Execute(true, this, sourceProgram, out dummy);
        }

        ICreationResult IProgram.ReplaceWith(IDomainObject sourceProgram, out IList<IEsResult> results)
        {
            using (var writeContext = Monitor.EnterWriteContext(OperationConstraints.None, args: (this, sourceProgram)))
            {
                IDomainObject createdObject;
                IEsResult er = ProgramReplacer.Execute(false, this, sourceProgram, out createdObject);

                var r = er as IAggregateResult;
                // Only an aggregate result is expanded into the list. A single result, including a
                // failure, leaves the list empty and is carried only in the creation result.
                results = r != null ? new List<IEsResult>(r) : new IEsResult[0];

                ICreationResult cr = new CreationResult(createdObject, er);
                return writeContext.CommitOrAbort(cr);
            }
        }
        #endregion

        #region IFolderAssociation
        /// <summary>
        /// A path exists only on targets without DoesNotNeedSystemBlockFolder, and it is the folder
        /// path of the proxy core object's parent. Any other case yields an empty path.
        /// </summary>
        IEnumerable<string> IFolderAssociation.GetFolderPath()
        {
            TargetMeta targetMeta = GetTargetMeta();
            if (targetMeta != null && (targetMeta.Features & TargetFeatures.DoesNotNeedSystemBlockFolder) == 0)
            {
                ICoreObject folder = ((IBrowsingMaster)this).ProxyCoreObject?.GetParent();
                if (folder != null)
                    return FolderHelper.GetPath(folder);
            }
            return new string[0];
        }

        /// <summary>
        /// Uses the same feature condition as GetFolderPath. It fetches the system folder and the
        /// folder for the validated path, passing true to both, then moves the proxy container
        /// there.
        /// </summary>
        void IFolderAssociation.MoveTo(IEnumerable<string> folderPath)
        {
            TargetMeta targetMeta = GetTargetMeta();
            if (targetMeta != null && (targetMeta.Features & TargetFeatures.DoesNotNeedSystemBlockFolder) == 0)
            {
                ICoreObject programContainer = ((IBrowsingMaster)this).ProxyCoreObject;
                if (programContainer != null)
                {
                    var systemFolder = FolderHelper.GetSystemFolder(CoreObject, true);
                    var folder = FolderHelper.GetFolder(systemFolder, FolderHelper.ValidatePath(folderPath), true);
                    FolderHelper.MoveToFolder(programContainer, folder);
                }
            }
        }
        #endregion

        #region IAccessProtection
        public bool IsProtected()
        {
            var attr = Tools.GetCoreAttributes(CoreObject);
            return attr.Protection != ProtectionMode.None;
        }

        /// <summary>
        /// Returns the stored password hash, with id read from the expando PasswordId attribute;
        /// both are null when the program is unprotected.
        /// </summary>
        public string GetProtection(out string id)
        {
            var attr = Tools.GetCoreAttributes(CoreObject);
            if (attr.Protection == ProtectionMode.None)
            {
                id = null;
                return null;
            }

            IGenericAttributeSet set = Tools.GetGenericAttributeSet<ICoreExpandoAttributes>(CoreObject);
            id = set.GetAttribute("PasswordId") as string;
            return attr.Password;
        }

        /// <summary>
        /// A write check runs first. Targets flagged ProtectionNotSupported then reject the
        /// operation, while a missing target meta allows it.
        /// </summary>
        public IEsResult CanSetProtection()
        {
            IEsResult r = WriteCheck(AccessArea.ExternalVariable);
            if (!r.IsOK)
                return r;

            var targetMeta = GetTargetMeta();
            if ((targetMeta != null) && (targetMeta.Features & TargetFeatures.ProtectionNotSupported) != 0)
                return EsResult.OperationNotSupported;

            return EsResult.OK;
        }

        /// <summary>
        /// A null or empty hash removes protection and clears the password and id. Any other hash
        /// sets Password mode with that hash and stores an empty id as null. The write check and
        /// the touch both run before any attribute is written.
        /// </summary>
        public IEsResult SetProtection(string hash, string id)
        {
            using (var writeContext = Monitor.EnterWriteContext(OperationConstraints.None, args: this))
            {
                IEsResult r = CanSetProtection();
                if (!r.IsOK)
                    return writeContext.Abort(r);

                if (!ProtectionHelper.IsValidHashString(hash))
                    return EsResult.InvalidArgument("Invalid hash");

                r = Touch(AccessArea.ExternalVariable, null);
                if (!r.IsOK)
                    return writeContext.Abort(r);

                var attr = Tools.GetCoreAttributes(CoreObject);
                var set = Tools.GetGenericAttributeSet<ICoreExpandoAttributes>(CoreObject);
                if (string.IsNullOrEmpty(hash))
                {
                    attr.Protection = ProtectionMode.None;
                    attr.Password = null;
                    set.SetAttribute("PasswordId", null);
                }
                else
                {
                    attr.Protection = ProtectionMode.Password;
                    attr.Password = hash;
                    set.SetAttribute("PasswordId", string.IsNullOrEmpty(id) ? null : id);
                }

                writeContext.Commit();
                return EsResult.OK;
            }
        }
        #endregion

        #region FrameApplication support

        /// <summary>
        /// For "Application.ShowPropertiesDialog" the original command object is kept; every other
        /// command id goes to the base.
        /// </summary>
        public override object ReplaceCommandObject(object originalCommandObject, string commandId, NameObjectCollection arguments)
        {
            if (commandId == "Application.ShowPropertiesDialog")
                return originalCommandObject;

            return base.ReplaceCommandObject(originalCommandObject, commandId, arguments);
        }

        #endregion
    }
}
