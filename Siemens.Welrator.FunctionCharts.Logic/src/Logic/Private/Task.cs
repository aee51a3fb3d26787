/*
 * Backs a Task domain object whose name, comment, interval and permanence flags are read and
 * written on its core object. Its programs are reached in two ways: directly through one relation,
 * and indirectly through each task substitute. Statements are gathered by
 * AssociatedStatementCollection, which nests one statements collection per substitute and keeps
 * them aligned with the substitutes link. ResolveArgument turns a Task, a name or another value
 * into a Task on the caller's target, asking the target system's hook before falling back to a
 * name lookup. ScheduleCleanUp runs deletion later in a maintenance job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics.MsaEngine;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Events;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class Task : DomainObject
	{
		#region DomainObject Overrides

		public override bool CanCopyAsRoot(EnvironmentType environment)
		{
			return environment == EnvironmentType.Editor;
		}

		#endregion DomainObject Overrides

		#region DomainImplementation

		#region Builder

		public sealed class Builder : DomainBuilder
		{
			public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId) :
				base(objectParams, parent, aggregationId)
			{
			}

			public override IEsResult CreateDomainObject(CreateHookContext hookContext)
			{
				// The builder reads no parameters; it initializes a fresh Task.
				return InitDomainObject(new Task(), hookContext);
			}
		}

		#endregion Builder

		#region [1] NameAttribute

		[DomainMeta.Implements(1)]
		private sealed class NameAttribute : NameAttributeBase
		{
			public override AttributeDataAccess
				CreateDataAccess(IWorkingContext workingContext)
			{
				// The name is stored in the core object's ICoreAttributes "Name" property.
				return new CoreAttributeAccess(
					workingContext,
					typeof(ICoreAttributes),
					"Name");
			}
		}

		#endregion

		#region [3] CommentDictionaryAttribute

		[DomainMeta.Implements(3)]
		private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
		{
			public override AttributeDataAccess
				CreateDataAccess(IWorkingContext workingContext)
			{
				// The two DataHelper delegates convert between the multilingual domain value and
				// the core text attribute, one for each direction.
				return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes),
					"Comment",
					DataHelper.MultilingualValueToCoreTextAttribute,
					DataHelper.CoreTextAttributeToMultilingualValue);
			}
		}

		#endregion

		#region [2503] AssociatedStatementsRelation

		[DomainMeta.Implements(2503)]
		private sealed class AssociatedStatementsRelation : DomainRelation
		{
			#region DomainObject

			public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
			{
				// Without a core object there is no substitutes link to read, so the relation
				// yields null rather than an empty collection.
				if (obj.CoreObject == null)
					return null;

				return new AssociatedStatementCollection(obj, kind);
			}

			#endregion DomainObject
		}

		#endregion

		#region AssociatedStatementCollection

		private sealed class AssociatedStatementCollection : CoreDomainCollection
		{
			/// <summary>
			/// Holds the task's substitutes. The container keeps one nested statements collection
			/// per substitute, at the same index as that substitute.
			/// </summary>
			private ICoreObjectCollection m_Substitutes;

			public AssociatedStatementCollection(DomainObject task, DomainCollectionKind kind) :
				base(task, task.CoreObject.Context.GetCoreObjectCollectionContainer(), kind)
			{
				// Reverse events are requested on the substitutes link only when the kind is not
				// WithoutReverseEvents.
				m_Substitutes = (DomainCollectionKind.WithoutReverseEvents == kind) ? task.CoreObject.GetLinkedObjects(TaskData.TaskSubstitutes) : task.CoreObject.GetLinkedObjects(TaskData.TaskSubstitutes, GetLinkedObjectsFlags.EnableReverseEvents);

				// The container is filled here already, so its contents exist before Initialize
				// runs.
				RebuildContainer();
			}

			public override void Initialize()
			{
				base.Initialize();
				// For the WithoutReverseEvents kind, this collection listens to substitute changes
				// itself and patches the container to match.
				if (DomainCollectionKind.WithoutReverseEvents == Kind)
					((ICoreObjectCollectionEvents)m_Substitutes).CollectionChangedEvent += Substitutes_CollectionChangedEvent;
			}

			public override void Dispose()
			{
				try
				{
					// The substitutes collection is disposed inside try, so base.Dispose still
					// runs if that call throws.
					m_Substitutes.Dispose();
				}
				finally
				{
					base.Dispose();
				}
			}

			// Handle collection changed events
			private void Substitutes_CollectionChangedEvent(object sender, CoreObjectCollectionChangedEventArgs e)
			{
				// Hints describe individual moves, with a negative position meaning none. For
				// example, OldPosition 2 and NewPosition 0 removes the third nested collection and
				// inserts the moved substitute's statements at the front. Without hints, the whole
				// container is rebuilt.
				if (e.HasHints)
				{
					ICoreObjectCollectionContainer container = (ICoreObjectCollectionContainer)m_CoreCollection;
					foreach (CoreObjectCollectionEventArgs args in e.Hints)
					{
						if (0 <= args.OldPosition)
							RemoveFromContainer(args.OldPosition);
						if (0 <= args.NewPosition)
							InsertIntoContainer(args.NewPosition, args.Object);
					}
				}
				else
				{
					RebuildContainer();
				}
			}

			private void RebuildContainer()
			{
				ICoreObjectCollectionContainer container = (ICoreObjectCollectionContainer)m_CoreCollection;
				int count = container.ContainedCollections.Count;
				if (count > 0)
				{
					// Remove all member collections
					var buffer = new ICoreObjectCollection[count];
					container.ContainedCollections.CopyTo(buffer, 0);
					foreach (var col in buffer)
					{
						container.Remove(col);
						// Each nested collection is disposed once it is removed, as
						// RemoveFromContainer also does.
						col.Dispose();
					}
				}

				// Rebuild container
				foreach (ICoreObject substitute in m_Substitutes)
				{
					// The flag tells GetStatements whether this collection is of the
					// WithoutReverseEvents kind.
					var statements = TaskSubstitute.GetStatements(substitute, DomainCollectionKind.WithoutReverseEvents == Kind);
					container.Add(statements);
				}
			}

			private void InsertIntoContainer(int index, ICoreObject taskSubstitute)
			{
				ICoreObjectCollectionContainer container = (ICoreObjectCollectionContainer)m_CoreCollection;
				var statements = TaskSubstitute.GetStatements(taskSubstitute, DomainCollectionKind.WithoutReverseEvents == Kind);
				container.Insert(index, statements);
			}

			private void RemoveFromContainer(int index)
			{
				ICoreObjectCollectionContainer container = (ICoreObjectCollectionContainer)m_CoreCollection;

				// The index counts down once per contained collection. For index 2, the third
				// collection is removed. The break stops enumeration right after the removal, and
				// an index past the end removes nothing.
				foreach (ICoreObjectCollection col in container.ContainedCollections)
				{
					if (0 == index)
					{
						container.Remove(col);
						col.Dispose();
						break;
					}
					index--;
				}
			}
		}

		#endregion

		#region [2001] IntervalAttribute

		[DomainMeta.Implements(2001)]
		private sealed class IntervalAttribute : DomainBoolAttribute
		{
			public override AttributeDataAccess
				CreateDataAccess(IWorkingContext workingContext)
			{
				// Stored as the ITaskAttributes "Interval" flag on the core object.
				return new CoreAttributeAccess(workingContext,
					typeof(ITaskAttributes), "Interval");
			}
		}

		#endregion

		#region [2002] PermanentAttribute

		[DomainMeta.Implements(2002)]
		private sealed class PermanentAttribute : DomainBoolAttribute
		{
			public override AttributeDataAccess
				CreateDataAccess(IWorkingContext workingContext)
			{
				return new CoreAttributeAccess(workingContext,
					typeof(ITaskAttributes), "Permanent");
			}
		}

		#endregion

		#region [2501] AssociatedProgramsRelation

		[DomainMeta.Implements(2501)]
		private sealed class AssociatedProgramsRelation : DomainRelation
		{
			public override RelationDataAccess
				CreateDataAccess(IWorkingContext workingContext)
			{
				// Direct programs come straight from the core Programs2 link.
				return new CoreRelationAccess(TaskData.Programs2);
			}
		}

		#endregion

		#region [2502] AdditionalProgramsRelation

		[DomainMeta.Implements(2502)]
		private sealed class AdditionalProgramsRelation : DomainRelation
		{
			public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
			{
				if (obj.CoreObject == null)
					return null;

				// Lists the programs reached through each substitute's Program2 link.
				return new IndirectDomainCollection(
					obj,
					TaskData.TaskSubstitutes,
					TaskSubstituteData.Program2,
					kind);
			}
		}

		#endregion

		#endregion [DomainImplementation]

		#region Public methods

		////////////////////////////////////////////////////////////////////////////
		///
		/// Helpers
		///
		////////////////////////////////////////////////////////////////////////////
		#region Helpers

		// Delete this task in an asynchronous maintenance job
		public void ScheduleCleanUp()
		{
			// Deletion is deferred to a maintenance job, and the job ignores its null argument.
			Monitor.ScheduleMaintenanceJob(new UnusedDeletionJob(this), null);
		}

		public override bool IsDeleteEnabled()
		{
			// Deletion is allowed only for a non-permanent task with no direct programs and no
			// substitutes. For example, a non-permanent task with one substitute stays
			// undeletable.
			return !this.CoreObject.GetAttributeSet<ITaskAttributes>().Permanent
				&& 0 == this.CoreObject.GetLinkedObjectCount(TaskData.Programs2)
				&& 0 == this.CoreObject.GetLinkedObjectCount(TaskData.TaskSubstitutes);
		}

		protected override IPropertyContainer CreatePropertyContainer()
		{
			return new PropertyContainerTask(this);
		}

		protected override IBrowsableCollection GetRelatedBrowsables(string[] relationNames, IBrowsingFilter filter,
			IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			// Only the first relation name is examined, so the array needs at least one entry. Any
			// name other than "Parent" yields null.
			string relationName = relationNames[0];
			if ("Parent" == relationName)
				return BrowsableHelper.GetRelatedDomainBrowsables(CoreObject, relationNames, filter, sorter, collectionBehavior);

			return null;
		}
		#endregion

		////////////////////////////////////////////////////////////////////////////
		///
		/// Library interface
		///
		////////////////////////////////////////////////////////////////////////////
		#region Library interface

		public static ICoreObject Lookup(ICoreObject resource, string name)
		{
			// Searches the resource for an object of the Task type whose ICoreAttributes Name
			// equals the given name.
			return Tools.LookupObject(resource, new TypeId[] { TaskData.TypeId }, "Siemens.Automation.ObjectFrame.ICoreAttributes", "Name", name);
		}

		public static IEsResult ResolveArgument(DomainObject contextObject, object task,
			ResolutionMode mode, HookCallContext callContext, out Task resolvedTask)
		{
			// Every task returned must share this core target. A Task passed in directly is
			// checked against it, and a mismatch returns ObjectTargetMismatch.
			ICoreObject ctx_rsc = contextObject.GetCoreTarget();
			resolvedTask = task as Task;
			if (resolvedTask != null)
			{
				// Task object
				if (false == ctx_rsc.Equals(resolvedTask.GetCoreTarget()))
					return new EsResult(ResultCode.ObjectTargetMismatch);
			}
			else
			{
				// Other type
				if (null == task)
					return new EsResult(ResultCode.TaskNotDefined, string.Empty);
				else if (task is string taskName)
				{
					// Ignore placeholder
					if (("default" == taskName) || ("---" == taskName))
						return new EsResult(ResultCode.TaskNotDefined, taskName);
				}

				// Ask to create task
				Resource destination = DomainFactory.Map<Resource>(Resource.FindInTarget(ctx_rsc, true), true);
				// Builds a single-item resolution request, with the destination resource found in
				// the context's target, for the target system's hook.
				TargetProxy targetSystem = contextObject.GetTargetSystem();
				var request = new ResolutionItem(task);
				var taskCallContext = new TaskResolutionContext(
					callContext,
					new ResolutionItem[] { request },
					destination, contextObject);

				// Notification for target to resolve arguments. Since the input object models the name or integer
				// value representation handled by the PC runtime, the target has a chance to create new PC name aliases
				// or map the value to existing tasks.
				IEsResult hookResult = targetSystem.ResolveTasks(mode, taskCallContext);
				// Any result from the hook that is not OK or null is returned as is.
				if (false == hookResult.IsNullOrOK())
					return hookResult;

				// The hook call might have included "Skip" for the processed value, or
				// "OK" to report that the value is new and was handled by the target.

				// First try to handle task name as a shortcut name and match resource tasks
				if (false == request.IsProcessed)
				{
					// If the hook left the request unprocessed, the input is looked up by name in
					// the destination resource. The last argument is 2 in NoChangeNoCreate mode
					// and 0 otherwise.
					resolvedTask = DomainHelper.ResolveInputByName(task, destination, new int[] { 2 }, (ResolutionMode.NoChangeNoCreate == mode) ? 2 : 0) as Task;

					// Error: Value is either unset or could not be handled
					if (null == resolvedTask)
						return new EsResult(ResultCode.TaskNotDefined, task);
				}
				else
				{
					// The resolved object may be NULL if the request was skipped. 
					if (null == request.ResolvedObject)
					{
						// A skipped request is an error only in NoChangeNoCreate mode. In other
						// modes the method returns OK with resolvedTask left null.
						if (ResolutionMode.NoChangeNoCreate == mode)
							return new EsResult(ResultCode.TaskNotDefined, task);
					}
					else
					{
						// OK
						resolvedTask = request.ResolvedObject as Task;
						// A hook that returns something other than a Task, or a task from another
						// target, breaks its contract, so this throws instead of returning a
						// result.
						if (null == resolvedTask)
							throw new FunctionChartException("ResolveTasks: Resolved objects must be of type Task");
						if (false == ctx_rsc.Equals(resolvedTask.GetCoreTarget()))
							throw new FunctionChartException("ResolveTasks: Resolved objects must belong to the destination target");
					}
				}
			}
			// OK is reached with resolvedTask null only on the skipped path outside
			// NoChangeNoCreate mode.
			return EsResult.OK;
		}

		#endregion Library interface

		#endregion

		#region UnusedDeletionJob
		private sealed class UnusedDeletionJob : MaintenanceJob<Task>
		{
			public UnusedDeletionJob(Task task)
				: base(task)
			{
			}
			public override IEsResult Execute(object args)
			{
				// Deletes the task without checking IsDeleteEnabled again.
				m_Object.Delete();
				return EsResult.OK;
			}
		}
		#endregion
	} // class Task
} // namespace Siemens.Welrator.FunctionCharts.Logic.Private
