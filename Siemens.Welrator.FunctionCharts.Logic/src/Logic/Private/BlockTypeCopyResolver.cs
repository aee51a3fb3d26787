/*
 * Resolves block type dependencies of a copy or move against the destination target. The target
 * system is asked to match each dependency to an existing type. Matches are checked and recorded
 * as resolved in the copy context, and matches with a differing type or interface are collected as
 * conflicts. Unmatched dependencies are copied into the destination's types resource by a nested
 * copy whose results are recorded too. GetRenamedTypeMapping later reads the recorded pairs to map
 * types that ended up under another name.
 */
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.GridControl;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class BlockTypeCopyResolver : CopyDependencyResolver
	{
		private readonly DomainCopyContext m_Context;

		public BlockTypeCopyResolver(DomainCopyContext context)
		{
			m_Context = context;
		}

		public override IEsResult Resolve(IEnumerable<DomainObject> dependencies, Progress progress)
		{
			ICoreObject destTarget = m_Context.DestinationRoot.GetCoreTarget();
			IDomainObject typesDir = m_Context.DestinationRoot.Frame.GetResource(destTarget);
			TargetProxy destTargetSys = m_Context.DestinationRoot.GetTargetSystem();

			List<ResolutionItem> resolvedItems = dependencies.Select(id => new ResolutionItem(id)).ToList();

			var context = new BlockTypeResolutionContext(m_Context.Operation, resolvedItems, typesDir.GetLinkedObject(1502), null);
			var result = ((TargetModule)destTargetSys).ResolveBlockTypes(ResolutionMode.UseForCopyMove, context);
			if (!EsResultHelper.IsNullOrOK(result))
				return result;

			var copyParams = new CopyMoveParams();
			var typeConflicts = new AggregateResult();

			// Unmatched dependencies are gathered for one nested copy after the loop.
			foreach (var res in dependencies.Pair(resolvedItems))
			{
				DomainObject source = res.Key;
				ResolutionItem resolvedItem = res.Value;

				if (resolvedItem.ResolvedObject == null)
				{
					copyParams.Sources.Add(source);
					continue;
				}

				var destination = resolvedItem.ResolvedObject as DomainObject;
				if (!TypeManagementHelper.IsSupportedBlockType(destination))
					throw new FunctionChartException("ResolveBlockTypes: Resolved objects must be OrganizationUnit block types");

				if (!destTarget.Equals(Tools.GetTarget(destination, true)))
					throw new FunctionChartException("ResolveBlockTypes: Resolved objects must belong to the destination target");

				// A conflict is reported, yet the pair is still recorded; all conflicts are
				// returned together after the loop.
				if (source.DomainType.Id != destination.DomainType.Id || !TypeManagementHelper.CompareInterface(source, destination, false, m_Context.Operation == HookCallContext.Merge))
				{
					var navigator = m_Context.DestinationFrame.GetLocationNavigator(destination, null, null);
					typeConflicts.Add(new EsResult(ResultCode.CopyMoveTypePairConflict, source.Name, destination.Name) { LocationNavigator = navigator});
				}

				m_Context.SetResolvedDependency(source, destination);
			}

			if (!typeConflicts.IsOK)
				return typeConflicts;

			if (copyParams.Sources.Count > 0)
			{
				copyParams.Destination = typesDir;
				copyParams.EnableProgress = progress.Enabled;
				// The nested copy runs only when every match was conflict-free.
				result = DomainCopyMove.Execute(false, HookCallContext.Copy, copyParams);
				if (result.IsOK)
					m_Context.SetResolvedDependencies(copyParams);
				return result;
			}
			return EsResult.OK;
		}

		public static Dictionary<ICoreObject, ICoreObject> GetRenamedTypeMapping(DomainCopyContext context)
		{
			var mapping = new Dictionary<ICoreObject, ICoreObject>();

			foreach (KeyValuePair<DomainObject, DomainObject> pair in context.GetResolvedDependencies())
			{
				// Names are compared ignoring case, so a type resolved from "Motor" to "motor" is
				// not mapped, while one resolved to "Motor_1" is.
				if (TypeManagementHelper.IsSupportedBlockType(pair.Key) && !string.Equals(pair.Key.Name, pair.Value.Name, StringComparison.OrdinalIgnoreCase))
				{
					ICoreObject destRoot = Resource.FindInTarget(context.DestinationRoot.GetCoreTarget(), true);
					// The destination type found under the source's name maps to the resolved
					// type, and a missing one throws.
					ICoreObject inTargetType = Declarations.LookupBlockType(destRoot, pair.Key.Name);
					if (inTargetType == null)
						throw new FunctionChartException("Type to be renamed missing at destination");
					mapping.Add(inTargetType, pair.Value.CoreObject);
				}
			}
			return mapping;
		}
	}
}
