using Siemens.Automation.Multiuser.Merging;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Collections.Generic;


namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
	/// <summary>
	/// Implements the methods required to merge changes made to a resource.
	/// </summary>
	internal sealed class ResourceMergeService : MergeServiceBase
	{
		private ResourceMergeService()
		{ }


		protected override void ExecuteDeletionLogic( IReadOnlyCollection<ICoreObject> targetObjects, MergeContext context)
		{
			// Each call builds a fresh controller for the given context.
			var controller = new MergeController( context );
			var logic = new ResourceLogic( controller );

			// We leave the errors to be thrown when building the operation.
			logic.Delete( targetObjects );
		}


		protected override void ExecuteEditLogic( IReadOnlyCollection<ICoreObject> sourceObjects, IReadOnlyCollection<ICoreObject> targetObjects, MergeContext context )
		{
			var controller = new MergeController( context );
			var logic = new ResourceLogic( controller );

			logic.Edit( sourceObjects, targetObjects );
		}


		/// <summary>
		/// Nothing is done here. ProgramLogic.Create builds the destination resource itself when
		/// programs are created.
		/// </summary>
		protected override void ExecuteCreationLogic( IReadOnlyCollection<ICoreObject> sourceObjects, ICoreObject sourceParent, MergeContext context )
		{
		}
	}
}
