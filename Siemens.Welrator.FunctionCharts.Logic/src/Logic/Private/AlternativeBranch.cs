/*
 * Implements a branch element of a sequence chart whose sequences are held in relation 60501, and
 * keeps their count at two or more through a deferrable maintenance job. MaintainConsistency
 * reports only the creation and child-deletion trigger bits to the monitor. Execute casts its args
 * to a trigger value and acts on it. It tops a short branch up to two new sequences, unless the
 * trigger is exactly DeleteChild. After a deletion it moves the contents of a single remaining
 * sequence into the parent at the branch's own position, then deletes the branch.
 */
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Data;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class AlternativeBranch : SequenceElement, IConsistencyMaintainer, IMaintenanceJob
	{
		public AlternativeBranch()
		{
		}

		public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
		{
			int typeId = objectParams.TypeId;
			// Child types 51 and 53 are both built as transition sequences under relation 60501;
			// any other type goes to the base builder.
			if (typeId == 51 || typeId == 53)
			{
				return new TransitionSequence.Builder(objectParams, this, 60501);
			}
			return base.GetChildBuilder(objectParams);
		}

		void IConsistencyMaintainer.MaintainConsistency(MaintenanceTriggers triggers, IEnumerable<object> involvedObjects)
		{
			// Masking drops every trigger bit except Create and DeleteChild before the job is
			// registered.
			Monitor.TriggerMaintenanceJob(this, triggers & (MaintenanceTriggers.Create | MaintenanceTriggers.DeleteChild));
		}

		bool IMaintenanceJob.Deferrable
		{
			get
			{
				return true;
			}
		}

		IEnumerable<object> IMaintenanceJob.GetInconsistentObjects()
		{
			return new AlternativeBranch[] { this };
		}

		IEsResult IMaintenanceJob.Execute(object args)
		{
			// A branch already deleted before the deferred job runs needs no repair.
			if (IsDeleted)
			{
				return EsResult.OK;
			}
			using (IDomainObjectCollection linkedObjects = GetLinkedObjects(60501, null))
			{
				// Two or more sequences is a valid branch, and the job leaves it unchanged.
				if (linkedObjects.Count < 2)
				{
					MaintenanceTriggers maintenanceTriggers = (MaintenanceTriggers)args;
					// Any value other than exactly DeleteChild, such as Create, refills the
					// branch: one existing sequence gets one type-53 sequence added, none gets
					// two.
					if (maintenanceTriggers != MaintenanceTriggers.DeleteChild)
					{
						List<ObjectParams> list = new List<ObjectParams>();
						list.Add(new ObjectParams(53));
						if (linkedObjects.Count < 1)
						{
							list.Add(new ObjectParams(53));
						}
						return new DomainCreator(false, HookCallContext.DomainObject).CreateInstances(this, list);
					}
					// With zero sequences left there is nothing to move, so the branch is simply
					// deleted.
					if (linkedObjects.Count == 1)
					{
						using (IDomainObjectCollection linkedObjects2 = linkedObjects[0].GetLinkedObjects(51501))
						{
							// The branch's index in the parent's 51501 relation is the insertion
							// point, so the children of the remaining sequence take the branch's
							// place.
							int num = DomainHelper.IndexOf(Parent, 51501, this);
							CopyMoveParams copyMoveParams = new CopyMoveParams(linkedObjects2, Parent, num);
							IEsResult esResult = DomainCopyMove.Move(false, copyMoveParams);
							// If the move fails, the branch stays and the error is returned.
							if (!esResult.IsOK)
							{
								return esResult;
							}
						}
					}
					return Delete();
				}
			}
			return EsResult.OK;
		}

		public sealed class Builder : DomainBuilder
		{
			public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
				: base(objectParams, parent, aggregationId, AttributeMode.Init)
			{
			}

			public override IEsResult CreateDomainObject(CreateHookContext hookContext)
			{
				return InitDomainObject(new AlternativeBranch(), hookContext);
			}
		}

		[DomainMeta.Implements(60501)]
		private sealed class SequencesRelation : DomainRelation
		{
			public override int SequenceId
			{
				get
				{
					return 60501;
				}
			}

			public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
			{
				return new MicroRelationAccess(Siemens.Welrator.FunctionCharts.MicroModel.BranchData.Relations.Sequences);
			}
		}
	}
}
