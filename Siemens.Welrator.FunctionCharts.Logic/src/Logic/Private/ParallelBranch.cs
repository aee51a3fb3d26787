/*
 * Keeps a parallel branch holding at least two step sequences. When the branch is created or loses
 * a child, the consistency hook schedules a deferred maintenance job on the branch itself. If a
 * child was deleted and fewer than two sequences remain, the job moves the elements of any
 * surviving sequence into the parent sequence at the branch's position and then deletes the
 * branch. Otherwise it creates new step sequences until there are two. Requests to create child
 * sequences always produce step-sequence builders aggregated under the Sequences relation.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class ParallelBranch : SequenceElement, IConsistencyMaintainer, IMaintenanceJob
	{
		public sealed class Builder : DomainBuilder
		{
			public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
				: base(objectParams, parent, aggregationId, AttributeMode.Init)
			{
			}

			public override IEsResult CreateDomainObject(CreateHookContext hookContext) =>
				InitDomainObject(new ParallelBranch(), hookContext);
		}

		/// <summary>
		/// Binds the domain Sequences relation to the Sequences relation of the micro-model branch
		/// data.
		/// </summary>
		[Implements(DomainObjectIds.ParallelBranch.Relations.Sequences)]
		private sealed class SequencesRelation : DomainRelation
		{
			public override int SequenceId => DomainObjectIds.ParallelBranch.Relations.Sequences;

			public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext) => 
				new MicroRelationAccess(BranchData.Relations.Sequences);
		}

		public ParallelBranch()
		{
		}

		/// <summary>
		/// Both the Sequence and the StepSequence type ids yield a StepSequence builder, so a
		/// request for a plain sequence still creates a step sequence; every other type goes to the
		/// base lookup.
		/// </summary>
		public override DomainBuilder GetChildBuilder(ObjectParams objectParams) => objectParams.TypeId switch
		{
			DomainObjectIds.Sequence.Type or DomainObjectIds.StepSequence.Type => new StepSequence.Builder(objectParams, this, DomainObjectIds.ParallelBranch.Relations.Sequences),
			_ => base.GetChildBuilder(objectParams)
		};

		/// <summary>
		/// Only the Create and DeleteChild bits of the incoming triggers are kept when the job is
		/// scheduled; all other trigger bits are masked out.
		/// </summary>
		void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects) =>
			Monitor.TriggerMaintenanceJob(this, triggers & (MaintenanceTriggers.Create | MaintenanceTriggers.DeleteChild));

		bool IMaintenanceJob.Deferrable => true;

		IEnumerable<object> IMaintenanceJob.GetInconsistentObjects() => new[] { this };

		IEsResult IMaintenanceJob.Execute(object args)
		{
			// A branch that was deleted before this deferred job ran needs no repair.
			if (IsDeleted)
				return EsResult.OK;

			using (var sequences = GetLinkedObjects(DomainObjectIds.ParallelBranch.Relations.Sequences))
			{
				if (sequences.Count < 2)
				{
					// This is an exact equality test, so a value that combines DeleteChild with
					// Create skips this block and takes the top-up path below.
					if ((MaintenanceTriggers)args == MaintenanceTriggers.DeleteChild)
					{
						// With exactly one sequence left, that sequence's elements are moved up to
						// the branch's own index in the parent sequence before the branch is
						// removed.
						if (sequences.Count == 1)
						{
							var sequenceToMove = sequences[0];
							using (var steps = sequenceToMove.GetLinkedObjects(DomainObjectIds.Sequence.Relations.Elements))
							{
								var insertIndex = DomainHelper.IndexOf(Parent, DomainObjectIds.Sequence.Relations.Elements, this);
								var moveParams = new CopyMoveParams(steps, Parent, insertIndex);
								var result = DomainCopyMove.Move(false, moveParams);
								// If the move fails, the method returns before Delete, so the
								// branch stays in place.
								if (!result.IsOK)
									return result;
							}
						}

						// With no sequence left there is nothing to move, and the branch is simply
						// deleted.
						return Delete();
					}
					// Not a child deletion, so the job tops up to two sequences: it adds one when
					// one sequence exists, or two when none exists.
					var childParams = new List<ObjectParams> { new ObjectParams(DomainObjectIds.StepSequence.Type) };
					if (sequences.Count < 1)
						childParams.Add(new ObjectParams(DomainObjectIds.StepSequence.Type));
					var creator = new DomainCreator(false, HookCallContext.ConsistencyMaintenance);
					return creator.CreateInstances(this, childParams);
				}
			}

			return EsResult.OK;
		}
	}
}
