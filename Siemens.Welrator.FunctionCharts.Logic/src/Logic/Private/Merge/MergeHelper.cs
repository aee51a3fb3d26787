/*
 * Shared machinery for merge logic classes. AutomarkHelper hands objects of a few listed type ids
 * to the currently active automark command. DomainMergeLogic is the base for per-type merge
 * classes. It matches linked collections by merge id, editing matched pairs, creating source-only
 * objects and deleting destination leftovers, then optionally reorders the destination to follow
 * source order. It also copies changed attribute values, runs the target system's merge hook,
 * finds destination counterparts by merge id or GUID, and deletes or copies objects. Failures go
 * through the controller's ThrowOnError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Multiuser.AutoMark;
using Siemens.Automation.Multiuser.Merging;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.CoreTypes;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.OperationSequencing;
using Siemens.Automation.Utilities;
using Siemens.Welrator.Dcs.Common.Tracing;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.FunctionCharts.Targets.Config;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
	internal static class AutomarkHelper
	{
		/// <summary>
		/// Does nothing when no automark command provider can be resolved or no command is
		/// currently active.
		/// </summary>
		public static void AddObject(IWorkingContext workingContext, object automarkObject)
		{
			// Automark service (tracking) to report modified object.
			if (workingContext.DlcResolver.TryGet<IActiveAutoMarkCommandProvider>(out var commandProvider))
			{
				ICommand currentActiveCommand = commandProvider.CurrentActiveCommand;
				currentActiveCommand?.AddAutomarkObject(automarkObject);
			}
		}

		/// <summary>
		/// Only objects whose type id is one of the four listed cases are reported; every other
		/// type is ignored.
		/// </summary>
		public static void AddObjects(IWorkingContext workingContext, IDomainObject contextObject)
		{
			int typeId = contextObject.GetObjectType().Id;

			switch (typeId)
			{
				case 1:
				case 6:
				case 71:
				case 73:
					AddObject(workingContext, contextObject);
					break;
			}
		}
	}

	internal abstract class DomainMergeLogic
	{
		protected readonly MergeController m_Controller;

		protected DomainMergeLogic(MergeController controller)
		{
			m_Controller = controller;
		}

		public virtual void ProcessExternalReference(IDomainObject source)
		{}

		/// <summary>
		/// Both collections are disposed before ReconcileSequence runs. The sequence step re-reads
		/// the relation, so it sees whatever the handlers created or deleted.
		/// </summary>
		protected void Reconcile<TDomain>(DomainObject sourceAnchor, DomainObject destAnchor, int relationId, bool sequence, Action<IEnumerable<TDomain>> deleteHandler, Action<TDomain, TDomain> editHandler, Action<TDomain, int> createHandler = null) where TDomain: DomainObject
		{
			using (IDomainObjectCollection sourceObjs = sourceAnchor.GetLinkedObjects(relationId))
			using (IDomainObjectCollection destObjs = destAnchor.GetLinkedObjects(relationId))
			{
				Reconcile(sourceObjs: sourceObjs, destObjs: destObjs, deleteHandler, editHandler, createHandler);
			}

			if (sequence)
				ReconcileSequence(sourceAnchor, destAnchor, relationId);
		}

		/// <summary>
		/// Each destination object is keyed by merge id, so two destination objects with the same
		/// id make Dictionary.Add throw. An object that is not a TDomain fails the cast. A matched
		/// pair is passed to editHandler and removed from the table. An unmatched source object
		/// goes to createHandler with its position among all source objects, matched ones included.
		/// Whatever remains afterwards has no source match and is passed to deleteHandler in a
		/// single call. With an empty source, every destination object is deleted.
		/// </summary>
		protected static void Reconcile<TDomain>(IEnumerable<IDomainObject> sourceObjs, IEnumerable<IDomainObject> destObjs, Action<IEnumerable<TDomain>> deleteHandler, Action<TDomain, TDomain> editHandler = null, Action<TDomain, int> createHandler = null) where TDomain : DomainObject
		{
			var destList = destObjs as ICollection<IDomainObject>;
			var destTable = new Dictionary<DomainMergeId, TDomain>(capacity: destList != null ? destList.Count : 0);
			foreach (IDomainObject destObjInterface in destObjs)
			{
				var destObj = (TDomain)destObjInterface;
				destTable.Add(destObj.GetMergeId(), destObj);
			}

			int sourceIdx = 0;
			foreach (IDomainObject sourceObjInterface in sourceObjs)
			{
				var sourceObj = (TDomain)sourceObjInterface;
				DomainMergeId mergeId = sourceObj.GetMergeId();
				TDomain destObj = destTable.GetValue(mergeId);
				if (destObj != null)
				{
					editHandler?.Invoke(sourceObj, destObj);
					destTable.Remove(mergeId);
				}
				else 
				{
					createHandler?.Invoke(sourceObj, sourceIdx);
				}
				sourceIdx++;
			}

			if (destTable.Count > 0)
			{
				deleteHandler?.Invoke(destTable.Values);
			}
		}

		/// <summary>
		/// No reorder is requested when CalcNewSequence finds the order already matching, signalled
		/// by a null list.
		/// </summary>
		protected void ReconcileSequence(DomainObject sourceAnchor, DomainObject destAnchor, int relationId)
		{
			using (IDomainObjectCollection sourceObjs = sourceAnchor.GetLinkedObjects(relationId))
			using (IDomainObjectCollection destObjs = destAnchor.GetLinkedObjects(relationId))
			{
				List<int> indexList = CalcNewSequence(sourceObjs: sourceObjs, destObjs: destObjs, toIndex: out int toIndex);
				if (indexList != null)
				{
					IEsResult result = destAnchor.ChangeSequence(relationId, indexList, toIndex, true, HookCallContext.Merge);
					m_Controller.ThrowOnError(result, affectedObject: sourceAnchor);
				}
			}
		}

		/// <summary>
		/// determine membership order
		/// </summary>
		private static List<int> CalcNewSequence(ICollection<IDomainObject> sourceObjs, ICollection<IDomainObject> destObjs, out int toIndex)
		{
			// Maps each destination object's merge id to its current index. A duplicate merge id
			// makes Add throw.
			var glueSet = new Dictionary<object, int>(destObjs.Count);
			int idxDest = 0;
			foreach (DomainObject destObj in destObjs)
			{
				glueSet.Add(destObj.GetMergeId(), idxDest);
				idxDest++;
			}

			// - determine sequence transformation only on the set of objects which also exist in destination.
			// - any newly created object can be simply appended at the end.
			List<int> sequenceList = null;
			toIndex = 0;
			// Objects present only in the source are skipped, and objects present only in the
			// destination never enter the list. toIndex counts the leading shared objects whose
			// order is unchanged. Example: destination A,B,C,D and source A,C,B,D. A matches index
			// 0, so toIndex becomes 1. C has index 2, which differs, so the list starts as [2]. B
			// and D then append 1 and 3. The result is [2,1,3] with toIndex 1. An unchanged order
			// returns null.
			foreach (DomainObject sourceObj in sourceObjs)
			{
				object id = sourceObj.GetMergeId();
				if (glueSet.TryGetValue(id, out idxDest))
				{
					if (sequenceList != null)
					{
						sequenceList.Add(idxDest);
					}
					else if (idxDest != toIndex)
					{
						sequenceList = new List<int>(sourceObjs.Count - toIndex); // all remaining objects have not appeared in previous sequence check.
						sequenceList.Add(idxDest);
					}
					else
					{
						// idxDest, toIndex are still identical, than means, there was no change in index, since last processed object.
						toIndex++;
					}
				}
			}

			return sequenceList;
		}

		protected void ReconcileAttributes(DomainObject source, DomainObject destination)
		{
			// The attribute list comes from the destination's implementation, while values are
			// read from both objects.
			IEsResult result = ReconcileAttributes(source, destination, destination.Implementation.Attributes);
			m_Controller.ThrowOnError(result, source);
		}

		protected IEsResult ReconcileAttributes(DomainObject source, DomainObject destination, int[] attributeIds)
		{
			// Ids are resolved to attributes through the destination implementation lazily, as the
			// enumeration is consumed.
			return ReconcileAttributes(source, destination, attributeIds.Select(id => destination.Implementation.GetAttribute(id)));
		}

		/// <summary>
		/// An attribute is written only if its source export quality is IndividualValue or
		/// DefaultValue, and then only if it is marked as modified in the source or its value
		/// differs from the destination's export value. All changes are committed in one
		/// ValidateAndCommitValues call. Null is returned when nothing differs. When the
		/// implementation lacks modification tracking, modifications stays null and only the value
		/// comparison decides.
		/// </summary>
		protected IEsResult ReconcileAttributes(DomainObject source, DomainObject destination, IEnumerable<DomainAttribute> attributes)
		{
			DomainImplementation impl = source.Implementation;
			CoreArrayInt32 modifications = impl.SupportsModificationTracking ? impl.ReadModifiedElements(source) : null;

			DictionaryList<int, object> changes = null;
			foreach (DomainAttribute attr in attributes)
			{
				AttributeExportInfo exp = attr.GetExportInfo(source);
				if (exp.Quality == AttributeExportQuality.IndividualValue || exp.Quality == AttributeExportQuality.DefaultValue)
				{
					if (DataHelper.FindInSortedSet(modifications, attr.Id) >= 0 || !attr.ValuesEqual(exp.Value, attr.GetExportInfo(destination).Value))
					{
						if (changes == null)
							changes = new DictionaryList<int, object>();

						changes.Add(attr.Id, exp.Value);
					}
				}
			}

			if (changes == null)
				return null;

			return AttributeBuffer.ValidateAndCommitValues(destination, AttributeMode.Set, callContext: HookCallContext.Merge, changes, source);
		}

		protected void CallMergeHook(DomainObject source, DomainObject destination)
		{
			// With no target system for the destination, neither custom attributes nor the hook
			// are processed. Custom attributes are reconciled before the hook runs.
			TargetProxy target = m_Controller.DestinationBroker.GetTargetSystem(destination);
			if (target != null)
			{
				int typeId = source.DomainType.Id;
				ReconcileCustomAttributes(typeId, source: source, destination: destination, customAttributeSettings: target.CustomAttributeSettings);

				IEsResult result = target.OnExecuteMerge(new MergeHookContext(typeId: typeId, sourceObject: source, destinationObject: destination, m_Controller));
				m_Controller.ThrowOnError(result, source);
			}
		}

		/// <summary>
		/// Copies only attributes whose source value is individually set, so default values are
		/// left to the new object. A null source copies nothing.
		/// </summary>
		protected static void InitAttributes(DomainObject source, ObjectParams destination)
		{
			if (source != null)
			{
				foreach (DomainAttribute attr in source.Implementation.Attributes)
				{
					AttributeExportInfo exp = attr.GetExportInfo(source);
					if (exp.Quality == AttributeExportQuality.IndividualValue)
					{
						destination.SetAttribute(attr.Id, exp.Value);
					}
				}
			}
		}

		/// <summary>
		/// A null merge id, or a null source in the overload below, yields null without touching
		/// the target persistence.
		/// </summary>
		protected DomainObject LookupDestinationObject(DomainMergeId mergeId)
		{
			if (mergeId == null)
				return null;
			return mergeId.Resolve(m_Controller.MergeContext.Target.Persistence);
		}

		protected DomainObject LookupDestinationObject(DomainObject source)
		{
			return LookupDestinationObject(source?.GetMergeId());
		}

		/// <summary>
		/// Matches by GUID in the target persistence rather than by merge id.
		/// </summary>
		protected ICoreObject LookupDestinationObject(ICoreObject source)
		{
			if (source == null)
				return null;
			return Common.Tools.LookupInstanceByGuid(m_Controller.MergeContext.Target.Persistence, source.Guid);
		}

		protected void DeleteObjects(IEnumerable<IDomainObject> objs)
		{
			// Deletion is forced, and failures are raised with no affected object.
			IEsResult result = m_Controller.DestinationFrame.Delete(checkOnly: false, objs: objs, force: true, callContext: HookCallContext.Merge, deletionParams: null);

			m_Controller.ThrowOnError(result, affectedObject: null);
		}

		protected IList<IDomainObject> CopyObjects(IList<IDomainObject> sources, IDomainObject destination, int index, CopyMoveConflictBehavior conflictBehavior, bool excludeReferencesOnRootLevel)
		{
			var copyParams = new CopyMoveParams(sources, destination, index);
			copyParams.Arguments["ExcludeReferencesOnRootLevel"] = excludeReferencesOnRootLevel;
			copyParams.Arguments["KeepInsertPosition"] = true;
			copyParams.CaptureExternalReferences = true;
			copyParams.ConflictBehavior = conflictBehavior;
			copyParams.FolderParams = this;

			IEsResult result = DomainCopyMove.Execute(checkOnly: false, operation: HookCallContext.Merge, copyParams);
			// For an aggregate result, each failed sub-operation is logged as a critical error. It
			// is attributed to the object it returned, or to all sources when it returned none.
			// The overall result is checked afterwards.
			if (result is IAggregateResult resultX)
			{
				// solve situation, when operation is not ok but return value is valid
				foreach (IEsResult operationResult in resultX)
				{
					if (!operationResult.IsOK)
					{
						IDomainObject returnValue = (operationResult as IEsResult<IDomainObject>)?.ReturnValue;
						m_Controller.LogCriticalError(operationResult, internalMessage: null, returnValue != null ? new IDomainObject[] { returnValue } : sources);
					}
				}
			}
			m_Controller.ThrowOnError(result, affectedObject: null);

			// Reached only when ThrowOnError did not throw. Each external reference captured
			// during the copy goes to ProcessExternalReference, which does nothing unless a
			// subclass overrides it.
			foreach (IExternalReference extRef in copyParams.ExternalReferences)
			{
				ProcessExternalReference(extRef.ExternalObject);
			}

			return copyParams.Copies;
		}

		protected static string TypeError(string typeName)
		{
			return "Cannot merge object of type '" + typeName + "'";
		}

		private void ReconcileCustomAttributes(int typeId, DomainObject source, DomainObject destination, CustomAttributeSettings[] customAttributeSettings)
		{
			// Only settings for this type id with an access area other than None apply. A value is
			// copied only when both attribute sets exist and the values differ by object.Equals,
			// which also treats two nulls as equal.
			foreach (CustomAttributeSettings setting in customAttributeSettings)
			{
				if (setting.TypeId == typeId && setting.Area != AccessArea.None)
				{
					CustomAttributeSet srcSet = source.Implementation.GetAttributeSet(source, setting.AttributeSetId);
					CustomAttributeSet dstSet = destination.Implementation.GetAttributeSet(destination, setting.AttributeSetId);
					if (srcSet != null && dstSet != null)
					{
						object srcAttrVal = srcSet.GetAttribute(setting.AttributeName);
						object dstAttrVal = dstSet.GetAttribute(setting.AttributeName);
						if (!Equals(srcAttrVal, dstAttrVal))
						{
							IEsResult result = dstSet.SetAttribute(checkOnly: false, setting.AttributeName, srcAttrVal, HookCallContext.Merge, null);
							m_Controller.ThrowOnError(result, source);
						}
					}
				}
			}
		}
	}
}
