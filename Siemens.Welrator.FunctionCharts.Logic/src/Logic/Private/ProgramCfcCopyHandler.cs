/*
 * Copies a CFC program and, recursively, the programs it includes. Prepare works only across
 * targets: it collects the program's task and task-substitute tasks, the type unit of each FB or
 * FC invocation, and the same dependencies of every included program. PostCopy updates the
 * timestamp and resets runtime attributes outside merge copies, relinks invocations to renamed
 * types, and records the replacement on moves. It then repeats these steps for each nested program
 * of the source.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;

using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class ProgramCfcCopyHandler : CopyObjectHandler
	{
		private readonly DomainObject m_Source;

		public ProgramCfcCopyHandler(DomainObject source)
		{
			m_Source = source;
		}

		public override void Prepare(bool checkOnly, DomainCopyContext context)
		{
			if (checkOnly || context.InSameTarget)
				return;

			CollectDependencies(m_Source.CoreObject, context);
		}

		public override IEsResult PostCopy(DomainCopyContext context)
		{
			var renameMapping = BlockTypeCopyResolver.GetRenamedTypeMapping(context);
			PostCopy(m_Source, context, renameMapping);

			return EsResult.OK;
		}

		/// <summary>
		/// A program without a task adds only the tasks behind its task substitutes.
		/// </summary>
		public static void CollectTaskDependencies(ICoreObject program, DomainCopyContext context)
        {
			ICoreObject task = Program.GetTask(program);
			if (task != null)
				context.AddDependency(task);

			IEnumerable<ICoreObject> taskSubstitutes = TaskSubstitute.GetTasks(program, ProgramData2.TaskSubstitutes);
			context.AddDependencies(taskSubstitutes);
		}

		private static void CollectDependencies(ICoreObject program, DomainCopyContext context)
		{
			CollectTaskDependencies(program, context);

			// Add typeOrgUnit for each FB/FC invocation and recursion for each Program invocation
			using (var statements = program.TryGetLinkedObjects(ProgramCfcData.Statements, GetLinkedObjectsFlags.Rename))
			{
				if (statements != null)
				{
					foreach (var invocation in statements)
					{
						// FB and FC invocations contribute their type unit. A program inclusion
						// leads to another program, which is processed by the same routine. Other
						// statement types are ignored.
						Automation.ObjectFrame.Meta.TypeId typeId = invocation.GetObjectType().Id;
						if (typeId == FbInvocationData.TypeId ||
							typeId == FcInvocationData.TypeId)
						{
							ICoreObject typeOrgUnit = invocation.GetLinkedObject(InvocationData.TypeOrganizationUnit, GetLinkedObjectsFlags.Assert);
							context.AddDependency(typeOrgUnit);
						}
						else if (typeId == ProgramInclusionData.TypeId)
						{
							ICoreObject nestedProgram = invocation.GetLinkedObject(ProgramInclusionData.Program, GetLinkedObjectsFlags.Assert);
							CollectDependencies(nestedProgram, context); // recursion!
						}
					}
				}
			}
		}

		private static void PostCopy(DomainObject source, DomainCopyContext context, Dictionary<ICoreObject, ICoreObject> renameMapping)
		{
			// The copy must already be registered in the context for this source; the cast assumes
			// it is a ProgramCfc.
			var program = (ProgramCfc)context.GetCopy(source);   // get the new cloned program

			// Merge copies keep the timestamp and runtime attributes unchanged.
			if (context.Operation != HookCallContext.MergeCopy)
			{
				program.UpdateTimestamp();
				
				var parent = program.Parent as Declarations;
				// Reduction and Phase are reset to 0 only when the copied program has no
				// Declarations parent.
				if (parent == null)
				{
					// reset runtime attributes
					IProgramAttributes attrib = program.CoreObject.GetAttributeSet<IProgramAttributes>();
					attrib.Reduction = 0;
					attrib.Phase = 0;
				}
			}

			// backlink of copied FB can point to a renamed type
			if (renameMapping.Count > 0)
			{
				using (var statements = program.CoreObject.TryGetLinkedObjects(ProgramCfcData.Statements, GetLinkedObjectsFlags.Rename))
				{
					if (statements != null)
					{
						foreach (var invocation in statements)
						{
							Automation.ObjectFrame.Meta.TypeId typeId = invocation.GetObjectType().Id;
							if (typeId == FbInvocationData.TypeId ||
								typeId == FcInvocationData.TypeId)
							{
								InvocationCfcCopyHandler.RelinkToRenamedType(invocation, renameMapping);
							}
						}
					}
				}
			}

			// On a move, the replacement tracker records that the copy replaces the source.
			if (context.IsMove)
				program.Factory.ReplacementTracker.RecordReplacement(source, (DomainObject)program);

			// Nested programs are read from the source, not the copy. Each one is passed through
			// the same PostCopy with the same rename mapping, so each needs its own copy
			// registered in the context.
			using (var nestedPrograms = source.CoreObject.TryGetLinkedObjects(ProgramCfcData.NestedPrograms, GetLinkedObjectsFlags.Rename))
			{
				if (nestedPrograms != null)
				{
					foreach (var nested in nestedPrograms)
						PostCopy(DomainFactory.Map<ProgramCfc>(nested), context, renameMapping);
				}
			}
		}
	}
}
