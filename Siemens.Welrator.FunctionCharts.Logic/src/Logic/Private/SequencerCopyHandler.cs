/*
 * Copies a sequencer by delegating each of its loupes to SfcElementCopyHandler. Prepare collects
 * the loupes' dependencies, but only when copying into another target. PostCopy relinks the copied
 * sequencer's loupes to renamed types when the block-type resolver reports any renames. With no
 * renames, PostCopy does nothing.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.LinkTypeEnum;
using Siemens.Welrator.ES.ErrorHandling;

using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class SequencerCopyHandler : CopyObjectHandler
	{
		private readonly DomainObject m_Source;

		public SequencerCopyHandler(DomainObject source)
		{
			m_Source = source;
		}

		public override void Prepare(bool checkOnly, DomainCopyContext context)
		{
			if (checkOnly || context.InSameTarget)
				return;

			CollectDependencies(m_Source.CoreObject, context.AddDependency);
		}

		public override IEsResult PostCopy(DomainCopyContext context)
		{
			var renameMapping = BlockTypeCopyResolver.GetRenamedTypeMapping(context);
			if (renameMapping.Count > 0)
			{
				var copy = context.GetCopy(m_Source);
				RelinkLoupesToRenamedTypes(copy.CoreObject, renameMapping);
			}

			return EsResult.OK;
		}

		/// <summary>
		/// The dependency sink is passed as a delegate; Prepare passes context.AddDependency, and
		/// each loupe adds its dependencies through it.
		/// </summary>
		public static void CollectDependencies(ICoreObject sequencer, Action<object> addDependency)
		{
			using (var loupes = sequencer.GetLinkedObjects(SequencerData.Loupes, GetLinkedObjectsFlags.Rename))
			{
				foreach (var loupe in loupes)
				{
					SfcElementCopyHandler.CollectLoupeDependencies(loupe, addDependency);
				}
			}
		}

		/// <summary>
		/// Called with the copied sequencer, so it is the copied loupes that get relinked.
		/// </summary>
		public static void RelinkLoupesToRenamedTypes(ICoreObject sequencer, Dictionary<ICoreObject, ICoreObject> renameMapping)
		{
			using (var loupes = sequencer.GetLinkedObjects(SequencerData.Loupes, GetLinkedObjectsFlags.Rename))
			{
				foreach (var loupe in loupes)
				{
					SfcElementCopyHandler.RelinkLoupeToRenamedTypes(loupe, renameMapping);
				}
			}
		}

	}
}
