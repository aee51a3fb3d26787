using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.BaseFrame.Core;
using Siemens.Automation.BaseFrame.Core.Diagnostics;
using Siemens.Automation.BaseFrame.ES;
using Siemens.Automation.BaseFrame.Exceptions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.ES.DataExchange;
using Siemens.Welrator.ES.Basic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Partitioning;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.Targets;
using IAdvancedDomainObject = Siemens.Welrator.ES.Introspection.IAdvancedDomainObject;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Encapsulates a simplified domain model of statements of any kind.
    /// </summary>
    internal abstract class Statement : DomainObject, IStatement, IPositionable
    {
        #region Constants

        /// <summary>
        /// These IDs bind the nested meta classes through Implements and are returned by the
        /// IPositionable members. Changing one changes which attribute both refer to.
        /// </summary>
        private const int LocationAttributeId = 18;
        private const int SizeAttributeId = 19;
        private const int PartitionIdAttributeId = 24;
        private const int MainTaskModeAttributeId = 36001;
        private const int AssociatedTasksRelationId = 36502;
        private const int StatementsRelationId = 503;

        #endregion

        #region Projections

        /// <summary>
        /// Provides access to the statement display location storage.
        /// </summary>
        public Point DisplayLocation
        {
            get { return Factory.DisplayDataBuffer.Retrieve(this, RawData).Location; }
            set { Factory.DisplayDataBuffer.Store(this, RawData).Location = value; }
        }

        /// <summary>
        /// Provides access to the statement display size storage.
        /// </summary>
        public Size DisplaySize
        {
            get { return Factory.DisplayDataBuffer.Retrieve(this, RawData).Size; }
            set { Factory.DisplayDataBuffer.Store(this, RawData).Size = value; }
        }

        #endregion

        #region Class DomainMeta.LocationAttribute

        [Implements(LocationAttributeId)]
        private sealed class LocationAttribute : DomainAttribute
        {
            #region Properties

            public override object DefaultValue
            {
                // An unset location reads as (-1, -1).
                get { return new Point(-1, -1); }
            }

            #endregion

            #region Public Methods

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                return SetValue<Point>(context, value);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof (IStatementAttributes), "Location", null, null);
            }

            #endregion
        }

        #endregion

        #region Class DomainMeta.SizeAttribute

        [Implements(SizeAttributeId)]
        private sealed class SizeAttribute : DomainAttribute
        {
            #region Properties

            public override object DefaultValue
            {
                // An unset size reads as (-1, -1).
                get { return new Size(-1, -1); }
            }

            #endregion

            #region Public Methods

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                return SetValue<Size>(context, value);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof (IStatementAttributes), "Size", null, null);
            }

            #endregion
        }

        #endregion

        #region Class DomainMeta.PartitionIdAttributeBase

        /// <summary>
        /// No Implements ID is given here; a derived class must bind it to the partition attribute.
        /// </summary>
        protected abstract class PartitionIdAttributeBase : DomainAttribute
        {
            #region Properties

            public override object DefaultValue
            {
                // A statement starts with the chart's invalid partition ID until a partition is
                // assigned.
                get { return WiringChart.InvalidPartitionId; }
            }

            #endregion

            #region Public Methods

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                return SetValue<byte>(context, value);
            }

            public override IEsResult CommitValue(AttributeContext context, object value)
            {
                // During a merge, the value is committed as given. Otherwise the parent wiring
                // chart normalises it first. If the parent is not a WiringChart, null is
                // committed.
                var normalValue = context.Object.Monitor.HasConstraints(OperationConstraints.Merge)
                                      ? value
                                      : (context.Object.Parent as WiringChart)?.PreparePartitionId(value);
                return base.CommitValue(context, normalValue);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof (IStatementAttributes), "PartitionId", null, null);
            }

            #endregion
        }

        #endregion

        #region Class DomainMeta.MainTaskModeAttribute

        [Implements(MainTaskModeAttributeId)]
        private sealed class MainTaskModeAttribute : DomainAttribute
        {
            #region Public Methods

            public override AttributeExportInfo GetExportInfo(DomainObject obj)
            {
                // The main task mode is excluded from export everywhere.
                return new AttributeExportInfo(AttributeExportQuality.None, null);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The value is stored as a byte and exposed as MainTaskMode. Each direction casts
                // through byte, so the enum values must fit in a byte.
                return new CoreAttributeAccess(workingContext, typeof (IStatementAttributes), "MainTaskMode",
                                               v => (byte)((MainTaskMode)v), v => (MainTaskMode) (byte)v);
            }

            #endregion
        }

        #endregion

        #region Class DomainMeta.AssociatedTasksRelation

        [Implements(AssociatedTasksRelationId)]
        private sealed class AssociatedTasksRelation : DomainRelation
        {
            #region Public Methods

            public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
            {
                // A statement without a core object has no linked task collection and returns
                // null.
                return (obj.CoreObject == null) ? null : new IndirectDomainCollection(obj, StatementData.TaskSubstitutes, TaskSubstituteData.Task, kind);
            }

            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreRelationAccess(StatementData.TaskSubstitutes);
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Determines whether the statement may be deleted.
        /// </summary>
        /// <returns>Always true.</returns>
        public override bool IsDeleteEnabled()
        {
            return true;
        }
        
        /// <summary>
        /// Performs the actions that must take place before the object will be deleted.
        /// </summary>
        /// <param name="deleteSet">Delete set that the prepared object is supposed to be deleted during.</param>
        /// <returns>Success or failure of the operation.</returns>
        public override IEsResult PrepareDelete(DeleteSet deleteSet)
        {
            // Determine whether the prepared statement is currently the main insert position.
            var coreChart = Parent.CoreObject;
            // Insert-position handling only applies when this statement is currently the chart's
            // insert position. Static Equals tolerates a null on either side.
            if (Cfc.SupportsInsertPosition(coreChart) && Equals(CoreObject, Cfc.GetInsertPosition(coreChart)))
            {
                // Get (and save) a list of all statements in the same chart.
                using (var allStatements = coreChart.GetLinkedObjects(StatementParentData.Statements,
                                                                      GetLinkedObjectsFlags.Inverse))
                    {
                        // Save a reference to the prepared statement's position within the list.
                        var savedStatements = allStatements.ToArray();
                        // The collection is disposed when this block ends, but the post-delete
                        // callback runs later, so both the statement array and this statement's
                        // position in it are captured now. If the statement is not found,
                        // deleteIndex is -1: the backward loop is skipped and the forward loop
                        // scans from index 0.
                        var deleteIndex = allStatements.IndexOf(CoreObject);

                        // This runs after the whole delete set has been processed. Any statement
                        // deleted in the same set then reports IsDeleted and is skipped. The
                        // nearest surviving predecessor wins, then the nearest surviving
                        // successor. If no statement survives, this callback leaves the insert
                        // position as it is.
                        deleteSet.OnPostDelete(() =>
                        {
                            // Try to locate a suitable insert position in each direction, starting from the
                            // position of the statement that is about to be deleted.
                            for (var i = deleteIndex - 1; i >= 0; i--)
                            {
                                // A statement that has not yet been deleted at this point is a suitable insert position.
                                if (!savedStatements[i].IsDeleted)
                                {
                                    Cfc.SetInsertPosition(coreChart, savedStatements[i]);
                                    // Returning here skips the forward scan, which keeps the
                                    // preceding neighbour preferred. For example, with statements
                                    // 0..4, deleting 2 and 1 together moves the insert position to
                                    // 0.
                                    return;
                                }
                            }

                            for (var i = deleteIndex + 1; i < savedStatements.Length; i++)
                            {
                                // A statement that has not yet been deleted at this point is a suitable insert position.
                                if (!savedStatements[i].IsDeleted)
                                {
                                    Cfc.SetInsertPosition(coreChart, savedStatements[i]);
                                    break;
                                }
                            }
                        });
                    }
            }

            // Ensure that all task substitutes that are associated with the prepared statement will be deleted as well.
            var taskSubstitutes = CoreObject?.TryGetLinkedObjects(StatementData.TaskSubstitutes, GetLinkedObjectsFlags.None);
            // A statement without a core object schedules no substitute deletion.
            if (taskSubstitutes != null)
            {
                // Save references to all task substitutes.
                using (taskSubstitutes)
                {
                    // The substitutes are copied for the same reason: the collection is disposed
                    // before the post-delete callback deletes them.
                    var savedSubstitutes = taskSubstitutes.ToArray();
                    deleteSet.OnPostDelete(() =>
                    {
                        // Try to delete all task substitutes.
                        foreach (var taskSubstitute in savedSubstitutes)
                            TaskSubstitute.TryDelete(taskSubstitute);
                    });
                }
            }

            return EsResult.OK;
        }
        
        /// <summary>
        /// Gets a value indicating whether the statement allows the association with tasks.
        /// </summary>
        /// <returns>True if the statement allows task associations.</returns>
        public virtual bool AllowsTaskAssociation()
        {
            return false;
        }

        /// <summary>
        /// Changes the main task that is associated with the statement.
        /// </summary>
        /// <param name="mode">Mode specifying the desired task association.</param>
        /// <param name="task">Task to associate with the statement (if mode is 'UseOtherTask').</param>
        /// <param name="callContext">Context to use for any executed hooks.</param>
        /// <returns>The result of the operation.</returns>
        public IEsResult SetMainTask(MainTaskMode mode, object task, HookCallContext callContext = default)
        {
            // In any mode other than UseOtherTask, the task argument is ignored and null is passed
            // on.
            Task resolvedTask = null;
            if (mode == MainTaskMode.UseOtherTask)
            {
                var result = Task.ResolveArgument(this, task, ResolutionMode.File, callContext, out resolvedTask);
                if (!result.IsOK)
                    return result;
            }

            return SetMainTask(mode, resolvedTask, callContext);
        }

        /// <summary>
        /// Changes the main task that is associated with the statement.
        /// </summary>
        /// <param name="mode">Mode specifying the desired task association.</param>
        /// <param name="task">Task to associate with the statement (if mode is 'UseOtherTask').</param>
        /// <param name="callContext">Context to use for any executed hooks.</param>
        /// <returns>The result of the operation.</returns>
        public IEsResult SetMainTask(MainTaskMode mode, Task task, HookCallContext callContext = default)
        {
            // Verify that the statement currently supports task associations.
            var program = GetRepresentative() as Program;
            // Task associations require a Program representative and a subclass that opts in
            // through AllowsTaskAssociation.
            if (program == null || !AllowsTaskAssociation())
                return EsResult.OperationNotSupported;

            // Calculate effects of the operation.
            var context = new TaskHookContext(program, this);
            using (var substitutes = CoreObject.GetLinkedObjects(StatementData.TaskSubstitutes, GetLinkedObjectsFlags.None))
            {
                ICoreObject oldSubstitute = null;
                // The first switch decides what the change removes, from the stored mode; the
                // second decides what it adds. Same-mode requests return OK early, before any hook
                // is prepared.
                var oldMode = (MainTaskMode) ReadValue(MainTaskModeAttributeId);
                switch (oldMode)
                {
                    case MainTaskMode.UseContainingTask:
                        if (mode == MainTaskMode.UseContainingTask)
                            return EsResult.OK;
                        context.TaskRemoved = true;
                        break;

                    // UseOtherTask with an empty substitute collection removes nothing and reports
                    // no old task.
                    case MainTaskMode.UseOtherTask:
                        // Rule kept by this class: in UseOtherTask mode, index 0 of the substitute
                        // collection holds the main task. The other entries are additional tasks
                        // added through AddToTask.
                        if (substitutes.Count > 0)
                        {
                            oldSubstitute = substitutes[0];
                            var oldTask = TaskSubstitute.GetTask(oldSubstitute);
                            // The task is only dereferenced when the new mode is UseOtherTask; in
                            // other modes it may be null. Selecting the same main task again is a
                            // no-op that runs no hooks.
                            if (mode == MainTaskMode.UseOtherTask && oldTask == task.CoreObject)
                                return EsResult.OK;
                            context.TaskRemoved = true;
                            context.OldTask = DomainFactory.Map<Task>(oldTask, true);
                        }
                        break;

                    // Leaving AutoDetectTask reports no removed task, because this mode keeps no
                    // main substitute.
                    case MainTaskMode.AutoDetectTask:
                        if (mode == MainTaskMode.AutoDetectTask)
                            return EsResult.OK;
                        break;

                    default:
                        return EsResult.OperationNotSupported;
                }

                switch (mode)
                {
                    case MainTaskMode.UseContainingTask:
                        context.TaskAdded = true;
                        break;

                    case MainTaskMode.UseOtherTask:
                        // A task already present as an additional association raises no TaskAdded
                        // hook. It is only moved to index 0 at 413.
                        if (FindTaskIndex(substitutes, task.CoreObject) < 0)
                        {
                            context.TaskAdded = true;
                            context.NewTask = task;
                        }
                        break;

                    case MainTaskMode.AutoDetectTask:
                        break;

                    default:
                        // An unknown target mode throws. An unknown stored mode (363) returns
                        // OperationNotSupported instead.
                        throw new ArgumentException("Invalid mode");
                }

                // Prepare the hooks to call.
                var target = GetTargetSystem();
                // Hooks are prepared before anything is written, so a rejecting hook returns with
                // the stored data unchanged. The order prepare, Touch, write, execute must be
                // kept.
                var result = context.PrepareHook(target, callContext, false);
                if (!result.IsOK)
                    return result;

                // Write changes to the CoreObjectes.
                result = Touch(AccessArea.Structure, null);
                if (!result.IsOK)
                    return result;

                WriteValue(MainTaskModeAttributeId, mode);
                if (oldSubstitute != null)
                {
                    // Removing the old main substitute shifts every later entry down by one. The
                    // index at 407 is therefore computed on the shortened collection, not on the
                    // one searched at 374.
                    substitutes.RemoveAt(0);
                    TaskSubstitute.TryDelete(oldSubstitute);
                }
                if (mode == MainTaskMode.UseOtherTask)
                {
                    var index = FindTaskIndex(substitutes, task.CoreObject);
                    if (index < 0)
                    {
                        // This reuses or creates a substitute for the task under the program and
                        // links it as the main entry.
                        var taskSubstitute = TaskSubstitute.FindOrCreate(program.CoreObject, task.CoreObject);
                        substitutes.Insert(0, taskSubstitute);
                    }
                    else if (index > 0)
                    {
                        var newSubstitute = substitutes[index];
                        substitutes.RemoveAt(index);
                        substitutes.Insert(0, newSubstitute);
                    }
                }
            }

            // Execute the prepared hooks.
            return context.ExecuteHook();
        }

        /// <summary>
        /// Associates the statement with another task, if it is not already.
        /// </summary>
        /// <param name="task">Task to associate with the statement.</param>
        /// <param name="callContext">Context to use for any executed hooks.</param>
        /// <returns>The result of the operation.</returns>
        public IEsResult AddToTask(object task, HookCallContext callContext = default)
        {
            Task resolvedTask;
            var result = Task.ResolveArgument(this, task, ResolutionMode.File, callContext, out resolvedTask);
            if (!result.IsOK)
                return result;

            return AddToTask(resolvedTask, callContext);
        }

        /// <summary>
        /// Associates the statement with another task, if it is not already.
        /// </summary>
        /// <param name="task">Task to associate with the statement.</param>
        /// <param name="callContext">Context to use for any executed hooks.</param>
        /// <returns>The result of the operation.</returns>
        public IEsResult AddToTask(Task task, HookCallContext callContext = default)
        {
            // Verify that the statement currently supports task associations.
            var program = GetRepresentative() as Program;
            if (program == null || !AllowsTaskAssociation())
                return EsResult.OperationNotSupported;

            // Calculate effects of the operation.
            var context = new TaskHookContext(program, this) {TaskAdded = true, NewTask = task};
            using (var substitutes = CoreObject.GetLinkedObjects(StatementData.TaskSubstitutes, GetLinkedObjectsFlags.None))
            {
                // Detect redundancy.
                var oldIndex = FindTaskIndex(substitutes, task.CoreObject);
                // A task that is already associated, in any slot, returns OK without running
                // hooks.
                if (oldIndex >= 0)
                    return EsResult.OK;

                // Prepare the hooks to call.
                var target = GetTargetSystem();
                var result = context.PrepareHook(target, callContext, false);
                if (!result.IsOK)
                    return result;

                // Write changes to the CoreObjectes.
                result = Touch(AccessArea.Structure, null);
                if (!result.IsOK)
                    return result;

                var taskSubstitute = TaskSubstitute.FindOrCreate(program.CoreObject, task.CoreObject);
                substitutes.Add(taskSubstitute);
            }

            // Execute the prepared hooks.
            return context.ExecuteHook();
        }

        /// <summary>
        /// Removes an existing association between the statement and a task, if it does exist.
        /// </summary>
        /// <param name="task">Task to remove from the statement.</param>
        /// <param name="callContext">Context to use for any executed hooks.</param>
        /// <returns>The result of the operation.</returns>
        public IEsResult RemoveFromTask(object task, HookCallContext callContext = default)
        {
            Task resolvedTask;
            var result = Task.ResolveArgument(this, task, ResolutionMode.CurrentContext, callContext, out resolvedTask);
            if (!result.IsOK)
                return result;

            return RemoveFromTask(resolvedTask, callContext);
        }

        /// <summary>
        /// Removes an existing association between the statement and a task, if it does exist.
        /// </summary>
        /// <param name="task">Task to remove from the statement.</param>
        /// <param name="callContext">Context to use for any executed hooks.</param>
        /// <returns>The result of the operation.</returns>
        public IEsResult RemoveFromTask(Task task, HookCallContext callContext = default)
        {
            // Verify that the statement currently supports task associations.
            var program = GetRepresentative() as Program;
            if (program == null || !AllowsTaskAssociation())
                return EsResult.OperationNotSupported;

            // Calculate effects of the operation.
            var context = new TaskHookContext(program, this) {TaskRemoved = true, OldTask = task};
            using (var substitutes = CoreObject.GetLinkedObjects(StatementData.TaskSubstitutes, GetLinkedObjectsFlags.None))
            {
                // Detect redundancy.
                var index = FindTaskIndex(substitutes, task.CoreObject);
                // At index 0 in UseOtherTask mode, the task is the main task. Removing it here is
                // reported as success without any change; the main task is only replaced or
                // cleared through SetMainTask.
                if (index < 0 || (index == 0 && (MainTaskMode)ReadValue(MainTaskModeAttributeId) == MainTaskMode.UseOtherTask))
                    return EsResult.OK;

                // Prepare the hooks to call.
                var target = GetTargetSystem();
                var result = context.PrepareHook(target, callContext, false);
                if (!result.IsOK)
                    return result;

                // Write changes to the CoreObjectes.
                result = Touch(AccessArea.Structure, null);
                if (!result.IsOK)
                    return result;
                
                var taskSubstitute = substitutes[index];
                substitutes.RemoveAt(index);
                TaskSubstitute.TryDelete(taskSubstitute);
            }

            // Execute the prepared hooks.
            return context.ExecuteHook();
        }

        /// <summary>
        /// Determines whether the statement is marked as the current insert position.
        /// </summary>
        /// <returns>True if the statement is marked as the current position.</returns>
        public bool IsInsertPosition()
        {
            // The insert position is found through the inverse link from the chart, so at most the
            // statement that link points to reports true.
            return CoreObject != null &&
                   CoreObject.GetLinkedObject(StatementData.InsertPositionInverse, GetLinkedObjectsFlags.Inverse) != null;
        }

        /// <summary>
        /// Retrieves the current index of the statement in its parent's partition.
        /// </summary>
        /// <returns>Zero-based index of the statement in its chart, if any.</returns>
        public int GetIndex()
        {
            using (var siblings = Parent.GetLinkedObjects(StatementsRelationId, null))
                return siblings.IndexOf(this);
        }

        /// <summary>
        /// Provides access to additional domain object services.
        /// </summary>
        /// <param name="serviceType">Type of the requested service.</param>
        /// <returns>Service if supported, null otherwise.</returns>
        public override object GetService(Type serviceType)
        {
            // Provide positionable services.
            if (serviceType == typeof (IPositionable))
                return this;

            // Provide clipboard support.
            if (serviceType == typeof (IClipboardSource))
                return new DomainClipboardSource(this, DragDropEffects.Copy | DragDropEffects.Move, null);

            // Invoke the base method.
            return base.GetService(serviceType);
        }

        /// <summary>
        /// Prepares the exchange of the statement task associations.
        /// </summary>
        /// <returns>The prepared exchange operation.</returns>
        IEsResult IStatement.CanChangeTasks()
        {
            var program = GetRepresentative() as Program;
            // This returns OperationNotPerformed, where the SetMainTask and RemoveFromTask entry
            // points return OperationNotSupported for the same condition.
            if (program == null || !AllowsTaskAssociation())
                return new EsResult(ResultCode.OperationNotPerformed);

            var result = WriteCheck(AccessArea.Structure);
            if (!result.IsOK)
                return result;

            // Calculate effects of the operation.
            var target = GetTargetSystem();
            var context = new TaskHookContext(program, this);
            // This check-only path prepares hooks with true and with no task flags set. It writes
            // nothing before executing the hook.
            result = context.PrepareHook(target, HookCallContext.Automatic, true);
            if (!result.IsOK)
                return result;

            // Execute the prepared hooks.
            return context.ExecuteHook();
        }

        /// <summary>
        /// Changes the main task that is associated with the statement.
        /// </summary>
        /// <param name="mode">Mode specifying the desired task association.</param>
        /// <param name="task">Task to associate with the statement (if mode is 'UseOtherTask').</param>
        /// <returns>The result of the operation.</returns>
        IEsResult IStatement.SetMainTask(MainTaskMode mode, object task)
        {
            // Verify that the statement currently supports task associations.
            if (!AllowsTaskAssociation())
                return EsResult.OperationNotSupported;

            var result = WriteCheck(AccessArea.Structure);
            if (!result.IsOK)
                return result;

            // Call the internal method.
            using (var sentry = Monitor.EnterWriteContext(OperationConstraints.None))
            {
                result = SetMainTask(mode, task, HookCallContext.Automatic);
                return sentry.CommitOrAbort(result);
            }
        }

        /// <summary>
        /// Associates the statement with another task, if it is not already.
        /// </summary>
        /// <param name="task">Task to associate with the statement.</param>
        /// <returns>The result of the operation.</returns>
        IEsResult IStatement.AddToTask(object task)
        {
            // Verify that the statement currently supports task associations.
            if (!AllowsTaskAssociation())
                return new EsResult(ResultCode.OperationNotPerformed);

            var result = WriteCheck(AccessArea.Structure);
            if (!result.IsOK)
                return result;

            // Call the internal method.
            using (var sentry = Monitor.EnterWriteContext(OperationConstraints.None))
            {
                result = AddToTask(task, HookCallContext.Automatic);
                return sentry.CommitOrAbort(result);
            }
        }

        /// <summary>
        /// Removes an existing association between the statement and a task, if it does exist.
        /// </summary>
        /// <param name="task">Task to remove from the statement.</param>
        /// <returns>The result of the operation.</returns>
        IEsResult IStatement.RemoveFromTask(object task)
        {
            // Verify that the statement currently supports task associations.
            if (!AllowsTaskAssociation())
                return EsResult.OperationNotSupported;

            var result = WriteCheck(AccessArea.Structure);
            if (!result.IsOK)
                return result;

            // Call the internal method.
            using (var sentry = Monitor.EnterWriteContext(OperationConstraints.None))
            {
                result = RemoveFromTask(task, HookCallContext.Automatic);
                return sentry.CommitOrAbort(result);
            }
        }

        /// <summary>
        /// Determines whether the statement is marked as the current insert position.
        /// </summary>
        /// <returns>True if the statement is marked as the current position.</returns>
        bool IStatement.IsInsertPosition()
        {
            return IsInsertPosition();
        }

        /// <summary>
        /// Prepares the selection of the statement as current insert position.
        /// </summary>
        /// <returns>The prepared selection operation.</returns>
        IEsResult IStatement.CanSetAsInsertPosition()
        {
            // Verify that the operation may be performed.
            return SetAsInsertPosition(true);
        }

        /// <summary>
        /// Marks the statement as the current insert position.
        /// </summary>
        IEsResult IStatement.SetAsInsertPosition()
        {
            // Call the internal method.
            using (var sentry = Monitor.EnterWriteContext(OperationConstraints.None))
            {
                // The internal method performs its own write check, so none is done here.
                var result = SetAsInsertPosition(false);
                return sentry.CommitOrAbort(result);
            }
        }

        /// <summary>
        /// Retrieves the statement of the containing chart that is lexically preceeding the statement.
        /// </summary>
        /// <returns>Statement that preceeds the statement if any, null otherwise.</returns>
        IStatement IStatement.GetPredecessor()
        {
            return GetAdjacentStatement(-1);
        }

        /// <summary>
        /// Retrieves the statement of the containing chart that is lexically succeeding the statement.
        /// </summary>
        /// <returns>Statement that succeeds the statement if any, null otherwise.</returns>
        IStatement IStatement.GetSuccessor()
        {
            return GetAdjacentStatement(+1);
        }

        /// <summary>
        /// Retrieves the current index of the statement in its containing chart.
        /// </summary>
        /// <returns>Zero-based index of the statement in its chart, if any.</returns>
        int IStatement.GetIndex()
        {
            return GetIndex();
        }

        // Positionable
        IDomainObject IPositionable.DomainObject
        {
            get { return this; }
        }

        int IPositionable.LocationAttribute
        {
            get { return LocationAttributeId; }
        }

        int IPositionable.SizeAttribute
        {
            get { return SizeAttributeId; }
        }

        int IPositionable.PartitionIdAttribute
        {
            get { return PartitionIdAttributeId; }
        }

        IDomainObject IPositionable.GetWiringChart()
        {
            return Parent;
        }

        IDomainObject IPositionable.GetSourceForCopying()
        {
            return this;
        }

        IPositionable IPositionable.CreatePositionableOfCopy(IDomainObject copy)
        {
            // This returns null if the copy is not a Statement.
            return copy as Statement;
        }

        /// <summary>
        /// Attempts to move the statement to the specified partition of its parent.
        /// </summary>
        /// <param name="partitionId">ID of the new parent partition.</param>
        /// <returns>Success or failure of the operation.</returns>
        public abstract IEsResult MoveToPartition(object partitionId);

        /// <summary>
        /// The search is linear and returns the first match, or -1 if there is none. The == between
        /// interface references compares identity.
        /// </summary>
        private static int FindTaskIndex(ICoreObjectCollection substitutes, ICoreObject task)
        {
            for (var i = 0; i < substitutes.Count; i++)
                if (task == TaskSubstitute.GetTask(substitutes[i]))
                    return i;
            return -1;
        }

        /// <summary>
        /// Order: write check, then chart support, then Touch, then the link change. A chart
        /// without insert-position support is rejected before any data is touched.
        /// </summary>
        private IEsResult SetAsInsertPosition(bool checkOnly)
        {
            // Verify that the operation may be performed.
            var result = WriteCheck(AccessArea.Structure);
            if (!result.IsOK)
                return result;

            var wiringChart = Parent.CoreObject;
            if (!Cfc.SupportsInsertPosition(wiringChart))
                return EsResult.OperationNotSupported;

            // Perform the actual operation.
            if (!checkOnly)
            {
                result = Touch(AccessArea.Structure, null);
                if (!result.IsOK)
                    return result;

                Cfc.SetInsertPosition(wiringChart, CoreObject);
            }

            // Success.
            return EsResult.OK;
        }

        private Statement GetAdjacentStatement(int offset)
        {
            // Verify that the statement is contained in a parent.
            using (var siblings = Parent.GetLinkedObjects(StatementsRelationId, null))
            {
                // A statement not found among its siblings yields null. At an end of the list, the
                // neighbour index falls outside the range and also yields null. For example, with
                // 3 siblings and this at index 2, offset +1 gives 3, which is rejected.
                var index = siblings.IndexOf(this);
                if (index >= 0)
                {
                    // Calculate the index of the neighbour.
                    index += offset;
                    if (index >= 0 && index < siblings.Count)
                        return siblings[index] as Statement;
                }
            }

            // Failure.
            return null;
        }
    }
}
