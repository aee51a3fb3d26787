/*
 * Defines the domain object for a chart that holds statements (invocations and program
 * inclusions), IO assignments, text blocks and partitions, and maps each relation index in the
 * table below to a core or micro relation through nested relation classes. Page-layout attributes
 * are stored on the core object and take their presets from the settings service. The copy hooks
 * fix IO assignments, statement order and text blocks after a copy. MaintainConsistency filters
 * change triggers and schedules this object as a maintenance job. Execute then makes sure a
 * partition exists, sorts the partitions by name and, on a Dependencies trigger, moves statements
 * and text blocks whose partition id is unknown into the first partition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.SystemServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.MicroFrame;

/*
 * The following objects are used by RelationAttributes defined here:
 *
 * Index ObjectType
 * --------------------------------------------------------------------------------
 *  503  Statement (multiple)
 *  504  IOAssignment (multiple)
 * 10501 IOAssignmentAsSource (multiple)
 * 10502 IOAssignmentAsSink (multiple)
 * 10503 TextBlock (multiple)
 * 10504 InsertPosition
 * 10505 CfcPartition (multiple)
 */

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Acts as its own consistency maintainer and maintenance job, so the monitor calls back into
    /// this object to repair partitions after changes.
    /// </summary>
    internal sealed class Cfc : WiringChart, IConsistencyMaintainer, IMaintenanceJob
    {
        #region Cross Persistence Methods

        /// <summary>
        /// A lazy iterator, so the linked-object collection is opened only when enumeration starts
        /// and is disposed by the using block when enumeration ends or the enumerator is disposed.
        /// </summary>
        public override IEnumerable GetRelatedClipboardObjects()
        {
            // This is the home of invocations in the Statements relation.
            // These invocations are copied as well and might be changed by
            // type update later on. isObjectListPostProcessed = true to
            // ensure that the corresponding target objects have been copied.

            IObjectTypeInfo typeInvocation = CoreObject.Context.Meta.GetObjectType(CoreModel.InvocationData.TypeId);

            // The type filter returns only objects of the invocation type from the Statements
            // relation, and the post-processing flag is passed as the existing comment requires.
            using (var invocations = CoreObject.TryGetLinkedObjects(StatementParentData.Statements, new[] { typeInvocation }, GetLinkedObjectsFlags.IsObjectListPostProcessed))
            {
                // A null result means there is nothing to add, so the sequence is empty.
                if (invocations != null)
                {
                    foreach (var invocation in invocations)
                    {
                        // Each yielded object is the invocation's type organization unit, that is,
                        // the block the invocation refers to, so the clipboard carries it along
                        // with the chart.
                        yield return
                            invocation.GetLinkedObject(
                                CoreModel.InvocationData.TypeOrganizationUnit,
                                GetLinkedObjectsFlags.RequiredTarget);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the base copy first, so that the copied relations exist before they are adjusted
        /// here. The IO-assignment steps run only when the target is an ES component, and the
        /// text-block step runs only for a copy across persistence scope.
        /// </summary>
        public override void OnCopy(ICoreObject sourceObject, ICopyContext copyContext)
        {
            // Everything below works on links that the base copy has already created on
            // CoreObject.
            base.OnCopy(sourceObject, copyContext);

            if (copyContext.TargetParent.Context.EnvironmentType == EnvironmentType.ESComponent)
            {
                // only link assignments attached to program relation, not to me
                
                if (copyContext.IsShellObject(CoreObject))
                {
                    // A shell copy must not keep the assignments that were copied into this
                    // chart's own IOAssignments relation, so they are deleted before the statement
                    // order is restored from the source.
                    IOAssignment.DeleteInHook(
                        this.MicroObject,
                        WiringChartData.Relations.IOAssignments);
                    // Gives the copied Statements relation the same order that the source chart
                    // has.
                    CopyHelper.FixObjectOrder(
                        sourceObject,
                        CoreObject,
                        StatementParentData.Statements,
                        copyContext
                        );
                }

                // assignment has been created pointing to *target* implementation of my *source*:
                Siemens.Automation.MicroFrame.IMicroObject source = DataHelper.ToMicroObject(sourceObject);

                // now redirect the association to our target implementation:
                IOAssignment.CopyInHook(
                    source,
                    WiringChartData.Relations.IOAssignmentsAsSink,
                    copyContext
                    );
            }

            if (copyContext.OperationScope == Scope.Persistence)
            {
                // The 'as' cast yields null when the custom handle object is not a
                // DomainCopyContext, and that null is passed on to the text-block copy as it
                // stands.
                DomainCopyContext context = copyContext.CustomHandleObject as DomainCopyContext;
                TextBlock.OnCopyCrossPersistence(sourceObject, CoreObject, WiringChartData.Relations.TextBlocks, context);
            }

        }

        #endregion

        /// <summary>
        /// No state is set up here; all data lives on the underlying core and micro objects.
        /// </summary>
        public Cfc()
        {
        }

        #region Static Methods

        /// <summary>
        /// True only for objects of the Cfc type. StatementsRelation.GetInsertIndex checks this
        /// before it reads the InsertPosition link.
        /// </summary>
        public static bool SupportsInsertPosition(ICoreObject chart)
        {
            return chart.IsTypeOf(CfcData.TypeId);
        }

        /// <summary>
        /// Reads the one statement that is linked through the InsertPosition relation.
        /// </summary>
        public static ICoreObject GetInsertPosition(ICoreObject chart)
        {
            return chart.GetLinkedObject(CfcData.InsertPosition, GetLinkedObjectsFlags.RequiredTarget);
        }

        /// <summary>
        /// Removing every link first keeps at most one insert position, and passing a null
        /// statement just clears it.
        /// </summary>
        public static void SetInsertPosition(ICoreObject chart, ICoreObject statement)
        {
            chart.RemoveLinks(CfcData.InsertPosition);

            if (statement != null)
            {
                chart.AddLink(CfcData.InsertPosition, statement);
            }
        }

        #endregion Static Methods

        #region Overrides

        /// <summary>
        /// Chart properties are exposed through a program-CFC container that is built from the
        /// parent and this chart.
        /// </summary>
        protected override IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerProgramCfc(Parent, this);
        }

        /// <summary>
        /// Only partitions can be found by id. Any other requested type list gives null, and so
        /// does an id that is neither a string nor a byte.
        /// </summary>
        protected override IDomainObject LookupChild(int[] typeIds, object id)
        {
            // Cfc can host a CfcPartition only.

            if ((typeIds == null) || (Array.IndexOf(typeIds, DomainObjectIds.CfcPartition.Type) >= 0))
            {
                Condition searchCondition = null;

                string name = id as string;

                // A string id is matched against the partition name, trimmed and ignoring case;
                // for example, " Main " finds a partition named "main".
                if (name != null)
                {
                    searchCondition = new ValueCondition(
                        DomainObjectIds.CfcPartition.Attributes.Name,
                        Comparison.EqualIgnoreCase,
                        name.Trim());
                }
                else if (id is byte)
                {
                    // A byte id is matched exactly against the partition Id attribute. A boxed int
                    // of the same value is not a byte, so it takes neither branch.
                    searchCondition = new ValueCondition(
                        DomainObjectIds.CfcPartition.Attributes.Id,
                        Comparison.Equal,
                        id);
                }

                if (searchCondition != null)
                {
                    // Searches relation index 10505, the partitions, and returns the first match.
                    IDomainObject child = DomainObjectTools.GetFirstLinkedObject(
                        this,
                        10505,
                        searchCondition);

                    if (child != null)
                    {
                        return child;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Chooses the builder and the relation index that a new child of the given type is stored
        /// under: partitions go under 10505, all three assignment kinds under 504, text blocks
        /// under 10503, and every statement kind under 503.
        /// </summary>
        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            switch (objectParams.TypeId)
            {
                case DomainObjectIds.CfcPartition.Type:
                    {
                        return new CfcPartition.Builder(objectParams, this, 10505);
                    }
                case DomainObjectIds.IOAssignment.Type:
                case DomainObjectIds.InputAssignment.Type:
                case DomainObjectIds.OutputAssignment.Type:
                    {
                        return new IOAssignment.Builder(objectParams, this, 504);
                    }
                case DomainObjectIds.TextBlock.Type:
                    {
                        return new TextBlock.Builder(objectParams, this, 10503);
                    }
                case DomainObjectIds.Statement.Type:
                    {
                        // A generic statement becomes a program inclusion only when its params
                        // carry an associated Program. In every other case, including params that
                        // are not StatementParams, it becomes an invocation.
                        StatementParams sParams = objectParams as StatementParams;
                        if (sParams != null &&
                            sParams.AssociatedObject != null &&
                            sParams.AssociatedObject.TypeId == DomainObjectIds.Program.Type)
                        {
                            return new ProgramInclusion.Builder(objectParams, this, 503);
                        }
                        return new Invocation.Builder(objectParams, this, 503);
                    }
                case DomainObjectIds.Invocation.Type:
                case DomainObjectIds.FbInvocation.Type:
                    {
                        return new Invocation.Builder(objectParams, this, 503);
                    }
                case DomainObjectIds.ProgramInclusion.Type:
                    {
                        return new ProgramInclusion.Builder(objectParams, this, 503);
                    }
            }

            // Types not handled here are left to the wiring-chart base class.
            return base.GetChildBuilder(objectParams);
        }

        /// <summary>
        /// Resolves a partition id to the partition object that serves as the editor diagram, and
        /// returns null when no partition has that id.
        /// </summary>
        public override IWiringEditorDiagram GetWiringEditorDiagram(object partitionId)
        {
            if (partitionId == null)
            {
                // default (first) partition
                IMicroObject partition = MicroObject.GetLinkedObject(MicroModel.ProgramCfcData.Relations.Partitions, 0);
                // If the chart has no partition yet, the lookup at index 0 finds nothing, and that
                // result is passed to the mapper unchanged.
                return DomainFactory.Map<CfcPartition>(partition, false);
            }
            else
            {
                using (IMicroObjectCollection partitions = MicroObject.GetLinkedObjects(MicroModel.ProgramCfcData.Relations.Partitions))
                {
                    foreach (IMicroObject partition in partitions)
                    {
                        // Equals on boxed values also compares the runtime types, so the id must
                        // have the same type as the stored Id attribute to match.
                        if (partitionId.Equals(partition.GetAttribute(CfcPartitionData.Attributes.Id)))
                        {
                            return DomainFactory.Map<CfcPartition>(partition, false);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Turns a null id into the first partition's id and returns a known id unchanged. Both of
        /// these cases return early and start no maintenance.
        /// </summary>
        public override object PreparePartitionId(object partitionId)
        {
            if (partitionId == null)
            {
                IMicroObject partition = MicroObject.GetLinkedObject(MicroModel.ProgramCfcData.Relations.Partitions, 0);
                // With no partition at all, control falls through to the maintenance trigger, and
                // the null id is returned.
                if (partition != null)
                {
                    return partition.GetAttribute(CfcPartitionData.Attributes.Id);
                }
            }
            else
            {
                using (IMicroObjectCollection partitions = MicroObject.GetLinkedObjects(MicroModel.ProgramCfcData.Relations.Partitions))
                {
                    foreach (IMicroObject partition in partitions)
                    {
                        if (partitionId.Equals(partition.GetAttribute(CfcPartitionData.Attributes.Id)))
                        {
                            return partitionId;
                        }
                    }
                }
            }

            // Run DependencyMaintainer to fix elements if anything may have changed
            Monitor.TriggerMaintenanceJob(this, MaintenanceTriggers.Dependencies);

            // Reached only for a null id with no partition or for an id that no partition has. The
            // Dependencies job then moves elements that carry the unknown id into the first
            // partition.
            return partitionId;
        }

        /// <summary>
        /// Requests for editor interfaces are answered by the first partition rather than the chart
        /// itself. The parent program's body services come next, and the base class comes last.
        /// </summary>
        public override object GetService(System.Type serviceType)
        {
            if (serviceType == typeof(IWiringEditorBase) ||
                serviceType == typeof(IWiringEditorObject) ||
                serviceType == typeof(IWiringEditorDiagram))
            {
                return DomainObjectTools.GetFirstLinkedObject(this, 10505);
            }
            Program program = Parent as Program;
            if (program != null)
            {
                // A null service from the program is not final; the base class is still asked.
                object service = program.GetBodyService(serviceType);
                if (service != null)
                {
                    return service;
                }
            }
            return base.GetService(serviceType);
        }
        #endregion Overrides

        #region IConsistencyMaintainer Members

        /// <summary>
        /// Only Create, CreateChild, DeleteChild and Dependencies are passed on to the job. For
        /// example, CreateChild|Dependencies with only an IO assignment involved leaves just
        /// Dependencies.
        /// </summary>
        void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects)
        {
            if (involvedObjects != null)
            {
                // never trigger due to changes to IOAssignments:
                if (!involvedObjects.Any(obj => obj is CfcPartition))
                {
                    // With no CfcPartition among the involved objects, CreateChild and DeleteChild are
                    // cleared. A change that affects only other children, such as IO assignments,
                    // then starts no job for them. When involvedObjects is null, nothing is
                    // cleared.
                    triggers &= ~(MaintenanceTriggers.CreateChild | MaintenanceTriggers.DeleteChild);
                }
            }

            Monitor.TriggerMaintenanceJob(this,
                triggers &
                    (MaintenanceTriggers.Create |
                     MaintenanceTriggers.CreateChild |
                     MaintenanceTriggers.DeleteChild |
                     MaintenanceTriggers.Dependencies));
        }

        #endregion IConsistencyMaintainer Members

        #region IMaintenanceJob Members

        /// <summary>
        /// Lets the monitor run this job later, after the triggering change, instead of at once.
        /// </summary>
        bool IMaintenanceJob.Deferrable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The chart itself is the only object that this job reports and repairs.
        /// </summary>
        IEnumerable<object> IMaintenanceJob.GetInconsistentObjects()
        {
            return new[] { this };
        }

        /// <summary>
        /// Repairs partitions first and then, on a Dependencies trigger, partition elements. The
        /// first failing result is returned and the steps after it are skipped.
        /// </summary>
        IEsResult IMaintenanceJob.Execute(object args)
        {
            if (IsDeleted)
            {
                // don't execute if the parent object has been marked as deleted.
                // This happens in situations where the parent object of this cfc
                // gets deleted brutally during the life of the actual transaction.
                // Especially, the DROP-action in SM56 leads to this situation.
                return FunctionCharts.Logic.Common.EsResult.OK;
            }

            // Must run before MaintainPartitionElements, which reads the partition at index 0 and
            // needs at least one to exist.
            IEsResult result = MaintainPartitions();

            if (!result.IsOK)
            {
                return result;
            }

            // args must be a boxed MaintenanceTriggers value. Unboxing anything else throws, and
            // so does unboxing null.
            MaintenanceTriggers triggers = (MaintenanceTriggers)args;

            if ((triggers & MaintenanceTriggers.Dependencies) != 0)
            {
                result = MaintainPartitionElements();
                if (!result.IsOK)
                {
                    return result;
                }
            }

            return FunctionCharts.Logic.Common.EsResult.OK;
        }

        /// <summary>
        /// Ensures that a partition exists and that the partitions are kept in name order.
        /// </summary>
        IEsResult MaintainPartitions()
        {
            using (IMicroObjectCollection partitons = MicroObject.GetLinkedObjects(MicroModel.ProgramCfcData.Relations.Partitions))
            {
                // With no partitions, one default partition is created in monitoring context, and
                // the result of that creation becomes the job result.
                if (partitons.Count == 0)
                {
                    // Always ensure at least one partition object:
                    DomainCreator creator = new DomainCreator(false, HookCallContext.Monitoring);
                    ObjectParams objectParams = new ObjectParams(DomainObjectIds.CfcPartition.Type);
                    return creator.CreateInstance(this, objectParams);
                }
                else if (partitons.Count > 1)
                {
                    // The sorted list orders the names ignoring case, and its values are the
                    // original positions in that name order.
                    SortedList<string, int> names = new SortedList<string,int>(partitons.Count, StringComparer.OrdinalIgnoreCase);

                    for (int i = 0; i < partitons.Count; i++)
                    {
                        string name = (string)partitons[i].GetAttribute(CfcPartitionData.Attributes.Name);
                        // For example, partitions named "B", "a", "C" at positions 0, 1 and 2 give
                        // the values 1, 0, 2.
                        names.Add(name, i);
                    }

                    // Rearranges relation 10505 so that the partitions follow the sorted position
                    // list.
                    return ChangeSequence(
                        10505,
                        names.Values,
                        0,
                        true,
                        HookCallContext.Monitoring);
                }
            }

            // A single partition needs neither creation nor sorting.
            return FunctionCharts.Logic.Common.EsResult.OK;
        }

        /// <summary>
        /// Moves every statement and text block whose partition id is missing or unknown to the
        /// first partition. All changes go through one merge write context.
        /// </summary>
        IEsResult MaintainPartitionElements()
        {
            using (OperationMonitor.WriteContext writeContext = Monitor.EnterWriteContext(OperationConstraints.Merge))
            {
                IMicroObject cfcParent = MicroObject;
                // Execute has already run MaintainPartitions, so a partition exists at index 0
                // here.
                IMicroObject partition = cfcParent.GetLinkedObject(MicroModel.ProgramCfcData.Relations.Partitions, 0);
                object defautPartitionId = partition.GetAttribute(CfcPartitionData.Attributes.Id);

                // Collects the byte ids of all existing partitions, to test each element's
                // partition id against.
                BitSet usedIds = DataHelper.GetUsedByteIds(cfcParent, MicroModel.ProgramCfcData.Relations.Partitions, CfcPartitionData.Attributes.Id);

                // Covers the Statements relation (503) and the TextBlocks relation (10503); IO
                // assignments are not checked.
                foreach (DomainObject thisRef in this.EnumerateLinkedObjects(503)
                    .Concat(this.EnumerateLinkedObjects(10503)))
                {
                    object usedId = thisRef.GetAttribute(DomainObjectIds.Common.Attributes.PartitionId);
                    // The byte cast unboxes the stored attribute, so it must be held as a byte.
                    // For example, with partition ids {0, 3} an element with id 5 or null gets the
                    // first partition's id.
                    if (usedId == null || !usedIds.Contains((byte)usedId))
                    {
                        IEsResult result = AttributeBuffer.ValidateAndCommitValue(
                            thisRef,
                            AttributeMode.Set,
                            HookCallContext.Monitoring,
                            DomainObjectIds.Common.Attributes.PartitionId,
                            defautPartitionId);

                        if (!result.IsOK)
                        {
                            // A single failed assignment aborts the whole write context, so none
                            // of the reassignments made so far are kept.
                            return writeContext.Abort(result);
                        }
                    }
                }

                // The commit is reached only after every element has been checked or reassigned.
                writeContext.Commit();
            }

            return FunctionCharts.Logic.Common.EsResult.OK;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Reads a typed setting from the settings service of the object's target meta, in the
        /// object's working context.
        /// </summary>
        private static T GetSetting<T>(DomainObject obj, string setting)
        {
            var service = obj.GetTargetMeta().GetSettingsService(obj.WorkingContext);
            return service.GetValue<T>(setting);
        }

        #endregion

        /// <summary>
        /// Backs the PageSize attribute with the core "PageSize" property. The two conversions cast
        /// between the PageSize enum and the int that the core stores.
        /// </summary>
        [Implements(DomainObjectIds.Cfc.Attributes.PageSize)]
        private sealed class PageSizeAttribute : PageSizeAttributeBase
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return
                    new CoreAttributeAccess(
                        workingContext,
                        typeof(ICfcAttributes),
                        "PageSize",
                        v => (int)(PageSize)v,
                        v => (PageSize)(int)v);
            }

            protected override object GetPreset(DomainObject obj)
            {
                // The setting holds the page size as a name. The switch on it is exact and
                // case-sensitive, and an unknown name or null gives no preset.
                string size = GetSetting<string>(obj, SettingsServiceConstants.General.PageSize);
                switch (size)
                {
                    case "A5":
                        return PageSize.A5;
                    case "A4":
                        return PageSize.A4;
                    case "A3":
                        return PageSize.A3;
                    case "Letter":
                        return PageSize.Letter;
                    case "Legal":
                        return PageSize.Legal;
                    case "Executive":
                        return PageSize.Executive;
                    case "Statement":
                        return PageSize.Statement;
                }
                return null;
            }
        }

        /// <summary>
        /// Rows is stored without conversion, and its preset is the Rows setting as an int.
        /// </summary>
        [Implements(DomainObjectIds.Cfc.Attributes.Rows)]
        private sealed class RowsAttribute : RowsAttributeBase
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return
                    new CoreAttributeAccess(
                        workingContext,
                        typeof(ICfcAttributes),
                        "Rows");
            }

            protected override object GetPreset(DomainObject obj)
            {
                return GetSetting<int>(obj, SettingsServiceConstants.General.Rows);
            }
        }

        /// <summary>
        /// Columns works like Rows but reads the Columns setting.
        /// </summary>
        [Implements(DomainObjectIds.Cfc.Attributes.Columns)]
        private sealed class ColumnsAttribute : ColumnsAttributeBase
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return
                    new CoreAttributeAccess(
                        workingContext,
                        typeof(ICfcAttributes),
                        "Columns");
            }
            protected override object GetPreset(DomainObject obj)
            {
                return GetSetting<int>(obj, SettingsServiceConstants.General.Columns);
            }
        }

        /// <summary>
        /// Backs MarginMode with the core "MarginMode" property and converts between the enum and
        /// its stored int.
        /// </summary>
        [Implements(DomainObjectIds.Cfc.Attributes.MarginMode)]
        private sealed class MarginModeAttribute : MarginModeAttributeBase
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return
                    new CoreAttributeAccess(
                        workingContext,
                        typeof(ICfcAttributes),
                        "MarginMode",
                        v => (int)(MarginMode)v,
                        v => (MarginMode)(int)v);
            }

            protected override object GetPreset(DomainObject obj)
            {
                int mode = GetSetting<int>(obj, SettingsServiceConstants.General.MarginMode);
                // The setting stores the mode as 0, 1 or 2. Any other value gives no preset.
                switch (mode)
                {
                    case 0:
                        return MarginMode.Automatic;
                    case 1:
                        return MarginMode.Normal;
                    case 2:
                        return MarginMode.Narrow;
                }
                return null;
            }
        }

        /// <summary>
        /// MarginSize is stored without conversion, and its preset is the MarginSize setting as an
        /// int.
        /// </summary>
        [Implements(DomainObjectIds.Cfc.Attributes.MarginSize)]
        private sealed class MarginSizeAttribute : MarginSizeAttributeBase
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return
                    new CoreAttributeAccess(
                        workingContext,
                        typeof(ICfcAttributes),
                        "MarginSize");
            }
            protected override object GetPreset(DomainObject obj)
            {
                return GetSetting<int>(obj, SettingsServiceConstants.General.MarginSize);
            }
        }

        /// <summary>
        /// MarginLines is stored without conversion, and its preset comes from a boolean setting.
        /// </summary>
        [Implements(DomainObjectIds.Cfc.Attributes.MarginLines)]
        private sealed class MarginLinesAttribute : MarginLinesAttributeBase
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return
                    new CoreAttributeAccess(
                        workingContext,
                        typeof(ICfcAttributes),
                        "MarginLines");
            }
            protected override object GetPreset(DomainObject obj)
            {
                bool value = GetSetting<bool>(obj, SettingsServiceConstants.General.TwoLineMargin);
                // A two-line margin setting gives 2 lines; otherwise the margin has 1 line.
                return value ? 2 : 1;
            }
        }

        #region Relations

        /// <summary>
        /// Statements relation, index 503. Its SequenceId is the same index, and new statements go
        /// right after the chart's insert position.
        /// </summary>
        [Implements(503)]
        private sealed class StatementsRelation : DomainRelation
        {
            public override int SequenceId
            {
                get
                {
                    return 503;
                }
            }

            public override int GetInsertIndex(DomainObject obj, IDomainObjectCollection collection, IDomainObject newObject)
            {
                ICoreObject parent = obj.CoreObject;

                if (SupportsInsertPosition(parent))
                {
                    Statement refStatement = DomainFactory.Map<Statement>(GetInsertPosition(parent), false);

                    if (refStatement != null)
                    {
                        // For example, if the insert-position statement is at index 2, the new
                        // statement is inserted at index 3.
                        return collection.IndexOf(refStatement) + 1;
                    }
                }

                // Without an insert position, -1 is returned and the relation's default insert
                // index is used.
                return -1;
            }

            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // Statements are stored in the core Statements relation together with the
                // micro-model Statements relation.
                return new CoreRelationAccess(CfcData.Statements, MicroModel.ProgramCfcData.Relations.Statements, 0);
            }
        }

        /// <summary>
        /// IO assignments relation, index 504, stored in the wiring chart's micro relation.
        /// </summary>
        [Implements(504)]
        private sealed class IOAssignmentsRelation : DomainRelation
        {
            public override void PersistInstance(DomainObject child, DomainImplementation childImplementation, int index, object instanceId)
            {
                // The base class persists the instance first, and only then is the child marked as
                // new, for the reason given below.
                base.PersistInstance(child, childImplementation, index, instanceId);

                // When a cfc gets copied inside the same es then an instance of
                // the cfc only gets an parent object when that instance relates
                // to a parent. An ioassignment end can cause such a relationship.
                // So an instance of an copied cfc can relate to an ioassignmnent
                // without relating to a parent. The new ioassignment that gets
                // created will therefor not be initialized if we don't mark the
                // instance as new.
                DomainHelper.MarkAsNewObject(child);
            }

            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroRelationAccess(WiringChartData.Relations.IOAssignments);
            }
        }

        /// <summary>
        /// The source-side IO assignments relation (10501), read straight from the micro model.
        /// </summary>
        [Implements(10501)]
        private sealed class IOAssignmentsAsSourceRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroRelationAccess(WiringChartData.Relations.IOAssignmentsAsSource);
            }
        }

        /// <summary>
        /// The sink-side IO assignments relation (10502). OnCopy redirects this relation to the
        /// copy target.
        /// </summary>
        [Implements(10502)]
        private sealed class IOAssignmentsAsSinkRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroRelationAccess(WiringChartData.Relations.IOAssignmentsAsSink);
            }
        }

        /// <summary>
        /// Text blocks relation, index 10503; MaintainPartitionElements also checks these elements.
        /// </summary>
        [Implements(10503)]
        private sealed class TextBlocksRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroRelationAccess(WiringChartData.Relations.TextBlocks);
            }
        }

        /// <summary>
        /// Holds the single statement link that SetInsertPosition writes and GetInsertIndex reads.
        /// </summary>
        [Implements(10504)]
        private sealed class InsertPositionRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreRelationAccess(CfcData.InsertPosition);
            }
        }

        /// <summary>
        /// Partitions relation, index 10505. Its SequenceId lets MaintainPartitions reorder it
        /// through ChangeSequence.
        /// </summary>
        [Implements(10505)]
        private sealed class PartitionsRelation : DomainRelation
        {
            public override int SequenceId
            {
                get
                {
                    return 10505;
                }
            }
            public override IEsResult CanInsert(DomainObject obj, IEnumerable<IDomainObject> preview, int count)
            {
                // An insert is refused only when count is greater than the limit; a count equal to
                // the limit is allowed. The error carries the limit value.
                if (count > AdvancedServices.Limits.PartitionsPerCfc)
                {
                    return new FunctionCharts.Logic.Common.EsResult(ResultCode.ErrorPartitionsMaxCount, AdvancedServices.Limits.PartitionsPerCfc);
                }
                return FunctionCharts.Logic.Common.EsResult.OK;
            }

            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new MicroRelationAccess(MicroModel.ProgramCfcData.Relations.Partitions);
            }
        }
        #endregion Relations
    }
}
