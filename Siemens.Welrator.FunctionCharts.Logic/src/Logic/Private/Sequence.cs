/*
 * Enforces the element layout of a sequence through a deferred maintenance job. The job runs on
 * create, child create or delete, and sequence changes. It walks the Elements relation and plans
 * inserts so that steps and transitions alternate: step sequences hold steps at even positions,
 * and other sequences hold transitions there. A main sequence (a step sequence directly under a
 * Sequencer) also needs a Start step first and an End step last. Missing steps behind jump
 * branches are collected separately and created first. The planned elements are then created in
 * one batch.
 */
using System;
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
	internal abstract class Sequence : DomainObject, IConsistencyMaintainer, IMaintenanceJob
	{
		[Implements(DomainObjectIds.Sequence.Relations.Elements)]
		private sealed class ElementsRelation : DomainRelation
		{
			public override int SequenceId => DomainObjectIds.Sequence.Relations.Elements;

			public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext) =>
				new MicroRelationAccess(SequenceData.Relations.Elements);
		}

		protected Sequence()
		{
		}

		/// <summary>
		/// Hands delete preparation to SfcDeleteHandler for this object's micro object and always
		/// reports OK.
		/// </summary>
		public override IEsResult PrepareDelete(DeleteSet deleteSet)
		{
			var handler = new SfcDeleteHandler(deleteSet);
			handler.PrepareElement(MicroObject, Monitor);
			return EsResult.OK;
		}

		/// <summary>
		/// Maps each supported element type to its builder, aggregated under the Elements relation;
		/// other types go to the base lookup.
		/// </summary>
		public override DomainBuilder GetChildBuilder(ObjectParams objectParams) => objectParams.TypeId switch
		{
			DomainObjectIds.Step.Type => new Step.Builder(objectParams, this, DomainObjectIds.Sequence.Relations.Elements),
			DomainObjectIds.Transition.Type => new Transition.Builder(objectParams, this, DomainObjectIds.Sequence.Relations.Elements),
			DomainObjectIds.ParallelBranch.Type => new ParallelBranch.Builder(objectParams, this, DomainObjectIds.Sequence.Relations.Elements),
			DomainObjectIds.AlternativeBranch.Type => new AlternativeBranch.Builder(objectParams, this, DomainObjectIds.Sequence.Relations.Elements),
			DomainObjectIds.Loop.Type => new Loop.Builder(objectParams, this, DomainObjectIds.Sequence.Relations.Elements),
			DomainObjectIds.JumpBranch.Type => new JumpBranch.Builder(objectParams, this, DomainObjectIds.Sequence.Relations.Elements),
			_ => base.GetChildBuilder(objectParams)
		};

		void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects) =>
			Monitor.TriggerMaintenanceJob(this, triggers & (MaintenanceTriggers.Create | MaintenanceTriggers.CreateChild |
				MaintenanceTriggers.DeleteChild | MaintenanceTriggers.ChangeSequence));

		bool IMaintenanceJob.Deferrable => true;

		IEnumerable<object> IMaintenanceJob.GetInconsistentObjects() => new[] { this };

		IEsResult IMaintenanceJob.Execute(object args)
		{
			if (IsDeleted)
				return EsResult.OK;

			// Jump branches that have no linked step, each paired with the params for the step to
			// create under it.
			var branchSteps = new List<Tuple<DomainObject, ObjectParams>>();
			// Elements to insert into this sequence; each Index is the element's target position
			// in the final, alternating list.
			var newChildParams = new List<ObjectParams>();

			using (var elements = GetLinkedObjects(DomainObjectIds.Sequence.Relations.Elements))
			{
				bool isStepSequence = DomainType.IsTypeOf(DomainObjectIds.StepSequence.Type);
				bool isMainSequence = isStepSequence && Parent.DomainType.Id == DomainObjectIds.Sequencer.Type;
				// elementIndex counts positions in the resulting list, including planned inserts,
				// while sequenceIndex walks the existing elements; the two drift apart each time
				// an insert is planned.
				int elementIndex = 0;
				int sequenceIndex = 0;
				var lastStepKind = StepKind.Normal;

				if (isMainSequence)
				{
					// The first element counts as the Start step if it is a Start step, or if it
					// is a jump branch with no step yet, because ProvideStep then queues a Start
					// step for it. Otherwise a Start step is planned at index 0. In both cases the
					// next slot is 1.
					if (elements.Count > 0 && ProvideStep((DomainObject)elements[0], StepKind.Start, branchSteps, out var step) &&
						(step == null || GetStepKind(step) == StepKind.Start))
					{
						sequenceIndex = 1;
					}
					else
					{
						newChildParams.Add(GetStepParams(0, StepKind.Start));
					}
					elementIndex = 1;
				}

				while (sequenceIndex < elements.Count)
				{
					var element = (DomainObject)elements[sequenceIndex];
					bool isStepElementExpected = IsStepElementExpected(isStepSequence, elementIndex);
					// On a mismatch, one element of the expected kind is planned at this slot and
					// the existing element shifts to the next slot. For example, a step sequence
					// holding Step, Step expects a transition at slot 1, so a Transition is
					// planned at index 1 and the second Step ends up at 2.
					if (isStepElementExpected != element.DomainType.IsTypeOf(DomainObjectIds.StepElement.Type))
					{
						newChildParams.Add(isStepElementExpected ? GetStepParams(elementIndex, StepKind.Normal) :
							GetTransitionParams(elementIndex));
						++elementIndex;
					}

					// For a jump branch without a step, this queues a Normal step; the start block
					// handles the Start case.
					ProvideStep(element, StepKind.Normal, branchSteps, out var step);

					if (step != null)
					{
						lastStepKind = GetStepKind(step);
						// Any non-Normal step is rejected, except an End step that is a plain Step
						// (not a jump branch's step) and is the last element of a main sequence.
						// The error returns before anything planned is created.
						if (lastStepKind != StepKind.Normal && (lastStepKind != StepKind.End ||
								element.DomainType.Id != DomainObjectIds.Step.Type || !isMainSequence ||
								sequenceIndex != elements.Count - 1))
						{
							return new EsResult(ResultCode.InvalidElementInSequence, BrowsableHelper.GetName(step));
						}
					}

					++elementIndex;
					++sequenceIndex;
				}

				if (isMainSequence)
				{
					// A main sequence that does not end with End gets an End step appended,
					// preceded by a transition if the next slot is odd. For example, if it holds
					// only Start, elementIndex is 1, so a Transition is planned at 1 and End at 2.
					if (lastStepKind != StepKind.End)
					{
						if (!DomainHelper.IsEven(elementIndex))
						{
							newChildParams.Add(GetTransitionParams(elementIndex));
							++elementIndex;
						}

						newChildParams.Add(GetStepParams(elementIndex, StepKind.End));
					}
				}
				else if (DomainHelper.IsEven(elementIndex))
					newChildParams.Add(IsStepElementExpected(isStepSequence, elementIndex) ?
						GetStepParams(elementIndex, StepKind.Normal) : GetTransitionParams(elementIndex));
			}

			var creator = new DomainCreator(false, HookCallContext.ConsistencyMaintenance);

			// Jump-branch steps are created first, and the first failure stops the job before the
			// sequence's own inserts are made.
			foreach (var item in branchSteps)
			{
				var result = creator.CreateInstance(item.Item1, item.Item2);
				if (!result.IsOK)
					return result;
			}

			return creator.CreateInstances(this, newChildParams);
		}

		/// <summary>
		/// Returns true for a Step, which is returned as its own step, and for a JumpBranch, whose
		/// linked step may be null. A jump branch without a step queues step params of the
		/// requested kind with Index -1. Any other element returns false with a null step.
		/// </summary>
		private static bool ProvideStep(DomainObject element, StepKind stepKind,
			List<Tuple<DomainObject, ObjectParams>> jumpBranchSteps, out DomainObject step)
		{
			switch (element.DomainType.Id)
			{
				case DomainObjectIds.Step.Type:
					step = element;
					return true;
				case DomainObjectIds.JumpBranch.Type:
					step = element.GetLinkedObject(DomainObjectIds.JumpBranch.Relations.Step);
					if (step == null)
						jumpBranchSteps.Add(new Tuple<DomainObject, ObjectParams>(element, GetStepParams(-1, stepKind)));
					return true;
			}
			step = null;
			return false;
		}

		private static StepKind GetStepKind(DomainObject step) => (StepKind)step.GetAttribute(DomainObjectIds.Step.Attributes.StepKind);

		/// <summary>
		/// Step sequences expect steps at even indices and transitions at odd ones; other sequences
		/// expect the reverse.
		/// </summary>
		private static bool IsStepElementExpected(bool isStepSequence, int index) => isStepSequence == DomainHelper.IsEven(index);

		private static ObjectParams GetStepParams(int index, StepKind stepKind)
		{
			var p = new ObjectParams(DomainObjectIds.Step.Type) { Index = index };
			// Normal steps get no explicit StepKind value; only Start and End are set.
			if (stepKind != StepKind.Normal)
				p.SetAttribute(DomainObjectIds.Step.Attributes.StepKind, stepKind);
			return p;
		}

		private static ObjectParams GetTransitionParams(int index) => new ObjectParams(DomainObjectIds.Transition.Type) { Index = index };
	}
}
