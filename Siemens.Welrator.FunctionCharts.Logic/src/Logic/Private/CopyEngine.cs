/*
 * Base class of the engines that drive one copy or move. An engine takes sources, names a
 * destination root and runs the copy. The virtual stages Prepare, FinishCopy and Restore default
 * to doing nothing and succeeding.
 */
using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal abstract class CopyEngine
	{
		public abstract DomainObject GetDestinationRoot(IDomainObject destination);
		public abstract IEsResult AddSource(IDomainObject source);
		public abstract IEsResult ExecuteCopy(bool checkOnly, Progress progress);

		public virtual SequenceInfo GetSequenceInfo()
		{
			return new SequenceInfo();
		}

		/// <summary>
		/// The base reports no conflicts and accepts only the two abort behaviours; any other
		/// yields an invalid-argument result.
		/// </summary>
		public virtual IEsResult GetConflicts(CopyMoveConflictBehavior conflictBehavior, out IEnumerable<IDomainObject> conflicts)
		{
			conflicts = null;
			switch (conflictBehavior)
			{
				case CopyMoveConflictBehavior.AbortWithConflictExport:
				case CopyMoveConflictBehavior.AbortWithoutConflictExport:
					return EsResult.OK;
				default:
					return EsResult.InvalidArgument("CopyMoveConflictBehavior is not supported");
			}
		}

		public virtual void Prepare(bool checkOnly, Progress progress)
		{
		}

		public virtual IEsResult FinishCopy(bool checkOnly, Progress progress)
		{
			return EsResult.OK;
		}

		public virtual void Restore(Progress progress)
		{
		}

		/// <summary>
		/// The default value has null parents and zero relation ids, as returned by the base
		/// GetSequenceInfo.
		/// </summary>
		public struct SequenceInfo
		{
			public readonly DomainObject SourceParent;
			public readonly DomainObject DestinationParent;
			public readonly int SourceRelationId;
			public readonly int DestinationRelationId;

			public SequenceInfo(DomainObject sourceParent, int sourceRelationId, DomainObject destinationParent, int destinationRelationId)
			{
				SourceParent = sourceParent;
				SourceRelationId = sourceRelationId;
				DestinationParent = destinationParent;
				DestinationRelationId = destinationRelationId;
			}
		}
	}
}
