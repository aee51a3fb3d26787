/*
 * Hooks into delete, copy and move of watch entries and curves to keep their variable links
 * consistent. On delete, the variable's org unit link back to the entry is dropped. On copy, the
 * copy is linked to the same variable, or after a cut to the variable found again by its merge id.
 * The can-copy and can-move hooks allow an object only when it has no target, when its target is
 * itself being copied, or when the destination parent resolves to the same target.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class TrendWatchFactory : AbstractDlcBase, IBusinessLogicObjectFactory, IDeletingHook, ICoreHook, ICanCopyHook, ICanMoveHook, ICopyHook
	{
		void IDeletingHook.OnDeleting(ICoreObject objectToDelete, IDeleteContext deleteContext) {
			var typeId = objectToDelete.GetObjectType().Id;
			if (typeId == WatchEntryData.TypeId || typeId == CurveData.TypeId)
			{
				var microObject = DataHelper.ToMicroObject(objectToDelete);
				var linkedObject = microObject.GetLinkedObject(MicroModel.WatchValueData.Relations.Expression);
				// Nothing is unlinked when the variable's host is itself being deleted.
				if (linkedObject != null && !linkedObject.Host.IsDeleting)
				{
					var orgUnit = linkedObject.FindParent(OrgUnitData.TypeId, false, false);
					if (orgUnit != null)
					{
						// The link is removed from the variable's org unit so that the unit no
						// longer lists this entry among its watch values.
						orgUnit.RemoveLink(OrgUnitData.Relations.WatchValues, microObject);
					}
				}
			}
		}

		bool ICanCopyHook.OnCanCopy(Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext)
		{
			// A cut is always allowed; any other copy must pass RemainsInTarget.
			return copyContext.Action == Action.Cut || RemainsInTarget(sourceObject, copyContext);
		}

		bool ICanMoveHook.OnCanMove(Action action, ICoreObject moveObject, ICopyContext copyContext)
		{
			return RemainsInTarget(moveObject, copyContext);
		}

		void ICopyHook.OnCopy(Action action, ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext)
		{
			var typeId = sourceObject.GetObjectType().Id;
			if (typeId == WatchEntryData.TypeId || typeId == CurveData.TypeId)
			{
				var microObject = DataHelper.ToMicroObject(sourceObject);
				var linkedObject = microObject.GetLinkedObject(MicroModel.WatchValueData.Relations.Expression);
				// No relink happens when the variable's host is among the copied sources.
				if (linkedObject != null && !copyContext.IsSourceObject(linkedObject.Host))
				{
					if (copyContext.Action == Action.Cut)
					{
						var domainObject = DomainFactory.Map<DomainObject>(linkedObject, true);
						// After a cut the variable is looked up by its merge id in the target's
						// persistence; if nothing resolves, the copied entry is deleted rather
						// than kept without a variable.
						var resolvedObject = domainObject.GetMergeId()?.Resolve(targetObject.Persistence);
						if (resolvedObject == null)
						{
							targetObject.Delete();
						}
						else
						{
							TrendWatchHelper.WatchValueLinkVariable(targetObject, (IDomainObject)resolvedObject);
						}
					}
					else
					{
						// A plain copy links the copy to the same variable as the source.
						TrendWatchHelper.WatchValueLinkVariable(targetObject, linkedObject);
					}
				}
			}
		}

		private TrendWatchFactory()
		{
		}

		private static bool RemainsInTarget(ICoreObject sourceObject, ICopyContext copyContext)
		{
			var target = Tools.GetTarget(sourceObject, false);
			// Example: copying an entry whose target is T into a parent whose target is also T
			// passes; into a parent under another target it fails unless T is among the copied
			// sources.
			return target == null || copyContext.IsSourceObject(target) || target.Equals(Tools.GetTarget(copyContext.TargetParent, false));
		}

		public IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie) {
			return null;
		}
	}
}
