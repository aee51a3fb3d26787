/*
 * Copies an invocation statement in two phases run by the copy context. Prepare registers the
 * invocation's tasks and its type organization unit as dependencies, but only when the copy goes
 * to another target. PostCopy then fixes up the copy: it relinks task substitutes and points the
 * type link at a renamed type when the block-type resolver reports renames. It also re-announces
 * forced parameters and writes a partition id. The two public static helpers are also called by
 * the loupe and program copy handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame.ExtensionMethods;
using Siemens.Automation.ObjectFrame.LinkTypeEnum;
using Siemens.Automation.BLLibrary;
using Siemens.Automation.MicroFrame.Util;
using System.IO;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class InvocationCfcCopyHandler : CopyObjectHandler
	{
		private readonly DomainObject m_Source;

		public InvocationCfcCopyHandler(DomainObject source)
		{
			m_Source = source;
		}

		public override void Prepare(bool checkOnly, DomainCopyContext context)
		{
			// A check-only pass changes nothing. Within the same target the tasks and the type
			// unit are already reachable from the copy, so nothing has to travel with it.
			if (checkOnly || context.InSameTarget)
				return;

			IEnumerable<ICoreObject> tasks = TaskSubstitute.GetTasks(m_Source.CoreObject, CoreModel.InvocationData.TaskSubstitutes);
			context.AddDependencies(tasks);

			ICoreObject typeOrgUnit = m_Source.CoreObject.GetLinkedObject(
						CoreModel.InvocationData.TypeOrganizationUnit, GetLinkedObjectsFlags.Assert);
			context.AddDependency(typeOrgUnit);
		}

		public override IEsResult PostCopy(DomainCopyContext context)
		{
			var copy = context.GetCopy(m_Source);

			RelinkTasks(m_Source.CoreObject, copy.CoreObject, context);

			var renameMapping = BlockTypeCopyResolver.GetRenamedTypeMapping(context);
			if (renameMapping.Count > 0)
				RelinkToRenamedType(copy.CoreObject, renameMapping);

			AddForcedExpressions(copy.MicroObject);

			var wiringChart = copy.Parent as WiringChart;
			// The partition id comes from the "PartitionId" copy argument if one is given,
			// otherwise from the copy's own value 24. When the parent is not a WiringChart the
			// result is null, and WiringChart.InvalidPartitionId is written instead.
			object partitionId = wiringChart?.PreparePartitionId(context.Params.GetArgument<byte?>("PartitionId") ?? copy.ReadValue(24));
			copy.WriteValue(24, partitionId ?? WiringChart.InvalidPartitionId);

			return EsResult.OK;
		}

		/// <summary>
		/// Relinks only when the current type unit is a key in the mapping; otherwise the
		/// invocation keeps its link unchanged.
		/// </summary>
		public static void RelinkToRenamedType(ICoreObject invocation, Dictionary<ICoreObject, ICoreObject> renameMapping)
		{
			// Relink nested reference to FB type when postcopying
			ICoreObject typeOrgUnit = invocation.GetLinkedObject(
						CoreModel.InvocationData.TypeOrganizationUnit, GetLinkedObjectsFlags.Assert);
			ICoreObject renamedType;
			if (renameMapping.TryGetValue(typeOrgUnit, out renamedType))
			{
				// All existing TypeOrganizationUnit links are removed before the new one is added,
				// so the invocation ends with exactly one type link instead of two.
				invocation.RemoveLinks(CoreModel.InvocationData.TypeOrganizationUnit);
				invocation.AddLink(CoreModel.InvocationData.TypeOrganizationUnit, renamedType);
			}
		}
		
		/// <summary>
		/// Walks the parameter tree depth-first. Each parameter whose ForcingEnabled attribute is
		/// boolean true is reported to OrganizationUnit.OnForcedExpressionAdded, and then its own
		/// parameters are visited. A null Parameters relation ends the walk at that level.
		/// </summary>
		public static void AddForcedExpressions(IMicroObject parameterParent)
		{
			using (var parameters = parameterParent.TryGetLinkedObjects(ParameterParentData.Relations.Parameters))
			{
				if (parameters != null)
				{
					foreach (var parameter in parameters)
					{
						// Comparing with true.Equals needs no cast, so a null or non-boolean
						// attribute simply counts as not forced.
						if (true.Equals(parameter.GetAttribute(ParameterData.Attributes.ForcingEnabled)))
							OrganizationUnit.OnForcedExpressionAdded(parameter);
						AddForcedExpressions(parameter);
					}
				}
			}
		}

		/// <summary>
		/// Builds one substitute per source substitute, in the same order, and links them all to
		/// the copy in one call. In the same root the source substitute is reused. In the same
		/// target but another root, the original task is kept, but the substitute must belong to
		/// the destination root, so an existing one is looked up or a new one is created. Across
		/// targets the task is looked up by name in the destination target, and a missing task
		/// throws.
		/// </summary>
		private static void RelinkTasks(ICoreObject sourceStatement, ICoreObject copiedStatement, DomainCopyContext context)
		{
			using (var taskSubstitutes = sourceStatement.TryGetLinkedObjects(CoreModel.InvocationData.TaskSubstitutes, GetLinkedObjectsFlags.Rename))
			{
				if (taskSubstitutes != null)
				{
					ICoreObject[] taskSubstitutesCopy = new ICoreObject[taskSubstitutes.Count];
					// Resolved once before the loop; only the by-name lookup across targets uses
					// it.
					ICoreObject destTarget = Resource.FindInTarget(context.DestinationRoot.GetCoreTarget());


					int index = 0;
					foreach (ICoreObject taskSubstitute in taskSubstitutes)
					{
						ICoreObject taskSubstituteCopy;

						if (context.InSameRoot)
							taskSubstituteCopy = taskSubstitute;
						else
						{
							var taskOriginal = TaskSubstitute.GetTask(taskSubstitute);

							ICoreObject taskCopy;
							if (context.InSameTarget)
								taskCopy = taskOriginal;
							else
							{
								// Tasks are copied (and renamed) via SymbolicRefernces in ResourceCopyHelper so we should have a task with the right name in the project.
								string name = Tools.GetCoreAttributes(taskOriginal).Name;
								taskCopy = Task.Lookup(destTarget, name);
								if (taskCopy == null)
									throw new FunctionChartException($"Task '{name}' is missing");
							}

							// Reuses a substitute the destination root already holds for this
							// task, so copying several invocations with the same task does not
							// create duplicates.
							taskSubstituteCopy = TaskSubstitute.Find(context.DestinationRoot.CoreObject, ProgramData2.TaskSubstitutes, taskCopy);
							if (taskSubstituteCopy== null)
								taskSubstituteCopy = TaskSubstitute.Create(context.DestinationRoot.CoreObject, taskCopy);
						}

						taskSubstitutesCopy[index] = taskSubstituteCopy;
						index++;
					}
					copiedStatement.AddLinks(CoreModel.InvocationData.TaskSubstitutes, taskSubstitutesCopy);
				}
			}
		}
	}
}
