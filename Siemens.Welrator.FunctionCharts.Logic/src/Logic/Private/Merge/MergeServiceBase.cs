/*
 * Connects per-type merge logic to the multiuser merge framework. The class serves as its own
 * deletion and creation logic, offers no separate edit logic, and requests split edits. The
 * creation entry point receives both new and changed source objects. Objects the merge set marks
 * as creations go to ExecuteCreationLogic. The rest are paired with their target counterpart,
 * found by GUID, and go to ExecuteEditLogic, with edits running before creations. Deletion
 * receives only objects the set marks as deleted. Exceptions are traced and rethrown unchanged.
 */
using System.Collections.Generic;
using Siemens.Automation.Multiuser.Merging;
using Siemens.Automation.Multiuser.Merging.MtoAMerge;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.CoreTypes;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
	internal abstract class MergeServiceBase : ObjectClassifier, IMergeLogicProvider, IDeletionLogic, ICreationLogic
	{
		protected MergeServiceBase()
		{
		}

		protected abstract void ExecuteDeletionLogic(IReadOnlyCollection<ICoreObject> targetObjects, MergeContext context);
		protected abstract void ExecuteEditLogic(IReadOnlyCollection<ICoreObject> sourceObjects, IReadOnlyCollection<ICoreObject> targetObjects, MergeContext context);
		protected abstract void ExecuteCreationLogic(IReadOnlyCollection<ICoreObject> sourceObjects, ICoreObject sourceParent, MergeContext context);

		bool IMergeLogicProvider.SplitEdits => true;

		IDeletionLogic IMergeLogicProvider.GetDeletionLogic()
		{
			return this;
		}

		IEditLogic IMergeLogicProvider.GetEditLogic()
		{
			return null;
		}

		ICreationLogic IMergeLogicProvider.GetCreationLogic()
		{
			return this;
		}

		void IDeletionLogic.Execute(IObjectTypeInfo objectType, IReadOnlyCollection<ICoreObject> targetObjects, MergeContext context)
		{
			try
			{
				// Abstract deletion runs only for objects that the merge set lists as deletions,
				// and not at all when none remain.
				var objects = new List<ICoreObject>();
				foreach (ICoreObject obj in targetObjects)
				{
					if (context.Set.ContainsDeletion(obj))
						objects.Add(obj);
				}

				if (objects.Count > 0)
				{
					Tracer.Info.LogFormat($"Merge-Delete: {objects}");
					ExecuteDeletionLogic(objects, context);
					Tracer.Info.Log("Merge-Delete finished");
				}
			}
			catch(System.Exception e)
			{
				Tracer.Error.LogFormat($"Merge (Deletion) aborted with exception: {e.GetType().FullName}; {e.Message}");
				Tracer.Error.LogFormat($"Exception call stack: {e.StackTrace}");
				throw;
			}
		}

		void ICreationLogic.Execute(IObjectTypeInfo objectType, IReadOnlyCollection<ICoreObject> sourceObjects, ICoreObject sourceParent, MergeContext context)
		{
			try
			{
				var editObjectsSrc = new List<ICoreObject>();
				var editObjectsTarget = new List<ICoreObject>();
				var createObjects = new List<ICoreObject>();
				// editObjectsSrc and editObjectsTarget are filled together, so entries at the same
				// index form a source/target pair.
				foreach (ICoreObject sourceObj in sourceObjects)
				{
					if (context.Set.ContainsCreation(sourceObj))
						createObjects.Add(sourceObj);
					else
					{
						editObjectsSrc.Add(sourceObj);

						ICoreObject targetObj = Common.Tools.LookupInstanceByGuid(context.Target.Persistence, sourceObj.Guid);
						editObjectsTarget.Add(targetObj);
					}
				}

				// Edits run before creations, so created objects are added once existing ones are
				// already reconciled.
				if (editObjectsSrc.Count > 0)
				{
					Tracer.Info.LogFormat($"Merge-Edit: {editObjectsSrc}");
					ExecuteEditLogic(editObjectsSrc, editObjectsTarget, context);
					Tracer.Info.Log("Merge-Edit finished");
				}

				if (createObjects.Count > 0)
				{
					Tracer.Info.LogFormat($"Merge-Create: {createObjects}");
					ExecuteCreationLogic(createObjects, sourceParent, context);
					Tracer.Info.Log("Merge-Create finished");
				}
			}
			catch (System.Exception e)
			{
				Tracer.Error.LogFormat($"Merge (Creation) aborted with exception: {e.GetType().FullName}; {e.Message}");
				Tracer.Error.LogFormat($"Exception call stack: {e.StackTrace}");
				throw;
			}
		}
	}
}
