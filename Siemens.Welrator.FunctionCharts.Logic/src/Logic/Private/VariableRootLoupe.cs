/*
 * Variable root for calls inside a loupe. A call's type is not linked directly: the call micro
 * object stores a TypeIndex into the loupe's TypeOrganizationUnits list, which all calls in that
 * loupe share. The static helpers read, assign, look up and filter by that index. Deleting the
 * last call of a type clears its slot afterwards. The merge id combines the loupe parent's merge
 * id, the loupe's aggregation id and the call's local id, and resolves back through the
 * persistence and micro context. Name, comment and type relations are mapped onto CallData and the
 * index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using CallData = Siemens.Welrator.FunctionCharts.MicroModel.CallData;
using LoupeData = Siemens.Welrator.FunctionCharts.MicroModel.LoupeData;
using CoreLoupeData = Siemens.Welrator.FunctionCharts.CoreModel.LoupeData;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class VariableRootLoupe : VariableRoot
	{
		public VariableRootLoupe()
		{
		}

		public override DomainMergeId GetMergeId()
		{
			var loupe = Find<Loupe>(true);
			var invocation = MicroObject;
			// The loupe's parent merge id, the loupe's aggregation id and the call's local id
			// locate the call. The new-object mark keeps fresh objects distinct.
			return new MergeId(loupe.Parent.GetMergeId(), ((ILoupe)loupe).AggregationId, invocation.LocalId, DomainHelper.IsMarkedAsNewObject(this));
		}

		public override IEsResult PrepareDelete(DeleteSet deleteSet)
		{
			// The index is captured before the delete. Afterwards, if no remaining call in the
			// loupe uses it, that slot is nulled, leaving a hole that SetTypeOrgUnit can refill.
			var typeIndex = (int)this.MicroObject.GetAttribute(CallData.Attributes.TypeIndex);
			deleteSet.OnPostDelete(() =>
				{
					var loupe = this.MicroObject.Host;
					if (!FilterInvocations(loupe, typeIndex).Any())
					{
						using var typeOrgUnits = loupe.GetLinkedObjects(CoreLoupeData.TypeOrganizationUnits);
						typeOrgUnits[typeIndex] = null;
					}
				});
			return base.PrepareDelete(deleteSet);
		}

		// M84181: Overridden to provide MO for result of [Get/Set]TypeObject
		public override IMicroObject GetTypeMicroObject()
		{
			var typeOrgUnit = GetTypeOrgUnit(MicroObject);
			return typeOrgUnit.ToMicroObject();
		}

		/// <summary>
		/// Returns null for a missing or deleted call; otherwise returns the list entry at the
		/// call's stored index.
		/// </summary>
		public static ICoreObject GetTypeOrgUnit(IMicroObject invocation)
		{
			if (invocation == null || invocation.IsDeleted)
			{
				return null;
			}

			var typeIndex = (int)invocation.GetAttribute(CallData.Attributes.TypeIndex);
			var loupe = invocation.Host;
			using var typeOrgUnits = loupe.GetLinkedObjects(CoreLoupeData.TypeOrganizationUnits);
			return typeOrgUnits[typeIndex];
		}

		/// <summary>
		/// An existing entry is reused, so calls of one type share an index. Otherwise the first
		/// empty slot is filled, or the unit is appended. Example: with [A, empty, C], assigning B
		/// gives index 1 and assigning C gives 2; with [A, C], B is appended at 2.
		/// </summary>
		public static void SetTypeOrgUnit(IMicroObject invocation, ICoreObject orgUnit)
		{
			var loupe = invocation.Host;
			using var typeOrgUnits = loupe.GetLinkedObjects(CoreLoupeData.TypeOrganizationUnits);
			var typeIndex = typeOrgUnits.IndexOf(orgUnit);
			if (typeIndex < 0)
			{
				// Remove holes
				typeIndex = DataHelper.FindEmptyIndex(typeOrgUnits);
				if (typeIndex >= 0)
				{
					typeOrgUnits[typeIndex] = orgUnit;
				}
				else
				{
					typeIndex = ((IList)typeOrgUnits).Add(orgUnit);
				}
			}
			invocation.SetAttribute(CallData.Attributes.TypeIndex, typeIndex);
		}

		// M84181: Helper method
		public static int GetTypeIndex(ICoreObject loupe, ICoreObject orgUnit)
		{
			using var typeOrgUnits = loupe.GetLinkedObjects(CoreLoupeData.TypeOrganizationUnits);
			return typeOrgUnits.IndexOf(orgUnit);
		}

		/// <summary>
		/// Lazy iterator over the loupe's statements that yields only CallData statements with the
		/// given index. The statement list is disposed when enumeration ends or is abandoned, as
		/// after Any().
		/// </summary>
		public static IEnumerable<IMicroObject> FilterInvocations(ICoreObject loupe, int typeIndex)
		{
			var microLoupe = loupe.ToMicroObject();
			using (var statements = microLoupe.GetLinkedObjects(LoupeData.Relations.Statements))
			{
				foreach (var microStatement in statements)
				{
					if (microStatement.IsTypeOf(CallData.TypeId))
					{
						int typeIndex2 = (int)microStatement.GetAttribute(CallData.Attributes.TypeIndex);
						if (typeIndex2 == typeIndex)
						{
							yield return microStatement;
						}
					}
				}
			}
		}

		// M84181: Overriden to generate own MergeId due to new relation
		private sealed class MergeId : DomainMergeId
		{
			private readonly DomainMergeId m_TopologyId;
			private readonly int m_AggegationId;
			private readonly LocalObjectId m_LocalId;
			private readonly bool m_NewObject;

			public MergeId(DomainMergeId topologyId, int aggregationId, LocalObjectId localId, bool newObject)
			{
				m_TopologyId = topologyId;
				m_AggegationId = aggregationId;
				m_LocalId = localId;
				m_NewObject = newObject;
			}

			/// <summary>
			/// Value equality over all four parts, matching the XOR hash below.
			/// </summary>
			public override bool Equals(object obj)
			{
				return obj is MergeId id
				    && id.m_TopologyId.Equals(m_TopologyId)
				    && id.m_AggegationId == m_AggegationId
				    && id.m_LocalId == m_LocalId
				    && id.m_NewObject == m_NewObject;
			}

			public override int GetHashCode()
			{
				return m_TopologyId.GetHashCode() ^ m_AggegationId ^ m_LocalId.GetHashCode() ^ m_NewObject.GetHashCode();
			}

			/// <summary>
			/// Follows topology, then aggregation, then the loupe core object, returning null if
			/// any step is missing. The call is then looked up by local id in the loupe's micro
			/// context.
			/// </summary>
			public override DomainObject Resolve(ICorePersistence persistence)
			{
				var topology = m_TopologyId.Resolve(persistence);
				var loupe = topology?.GetLinkedObject(m_AggegationId);
				var topologyCo = loupe?.CoreObject;
				if (topologyCo == null)
				{
					return null;
				}

				var mc = Tools.LoadMicroContext(((IDlc)persistence).WorkingContext);
				return mc.LookupInstance(topologyCo, m_LocalId).Map<DomainObject>();
			}
		}

		[Implements(DomainObjectIds.VariableRoot.Attributes.Name)]
		private sealed class NameAttribute : VarRootNameAttributeBase
		{
			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				return new MicroAttributeAccess(CallData.Attributes.Name);
			}
		}

		// M84181: Overridden to ensure CommentDictionaryAttribute does also have a "Comment" entry
		// that actually is used instead of "Comments"
		[Implements(DomainObjectIds.VariableRoot.Attributes.CommentDictionary)]
		private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
		{
			public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
			{
				// Converts between the multilingual value and the core text attribute in both
				// directions.
				return new MicroAttributeAccess(CallData.Attributes.Comment, DataHelper.MultilingualValueToCoreTextAttribute, DataHelper.CoreTextAttributeToMultilingualValue);
			}
		}

		// M84181: Overridden due to new relation
		[Implements(DomainObjectIds.VariableRoot.Relations.TypeObject)]
		private class TypeObjectRelation : DomainRelation
		{
			public override DomainObject GetLinkedObject(DomainObject obj)
			{
				// Falls back to the base relation when the index yields no organization unit.
				return GetTypeOrgUnit(obj.MicroObject).Map<OrganizationUnit>()
				       ?? base.GetLinkedObject(obj);
			}

			public override int InsertLink(DomainObject obj, DomainObject linkTarget, int index)
			{
				// The requested index is ignored; the type goes through the shared list, and 0 is
				// always returned.
				SetTypeOrgUnit(obj.MicroObject, linkTarget.CoreObject);
				return 0;
			}
		}

		// M84181: Overridden due to new relation
		[Implements(DomainObjectIds.VariableRoot.Relations.TypeOrganizationUnit)]
		private sealed class TypeOrganizationUnitRelation : TypeObjectRelation
		{
			/// <summary>
			/// Alias so that both relation ids use the same index-based lookup and assignment.
			/// </summary>
			public override int IsAliasOf => DomainObjectIds.VariableRoot.Relations.TypeObject;
		}
	}
}
