/*
 * Merges resources. Deletion and editing each run in a write context on the destination frame that
 * skips access and edit checks. Editing consists only of aligning the order of the resource's
 * declarations. Program creation also calls ReconcileProgramSequence, so the program order is
 * aligned after new programs have been copied.
 */
using Siemens.Automation.Multiuser.Merging;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Collections.Generic;
using System.Linq;


namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
	internal sealed class ResourceLogic : DomainMergeLogic
	{
		public ResourceLogic( MergeController controller )
			: base( controller )
		{
		}


		public void Delete( IEnumerable<ICoreObject> destinationObjects )
		{
			using (OperationMonitor.WriteContext ctx = m_Controller.DestinationFrame.Monitor.EnterWriteContext( OperationConstraints.SkipAccessCheck | OperationConstraints.SkipEditCheck | OperationConstraints.Merge ))
			{
				IEnumerable<IDomainObject> destinations = destinationObjects.Select( obj => DomainFactory.Map<Resource>( obj ) );
				DeleteObjects( destinations );
				ctx.Commit();
			}
		}


		/// <summary>
		/// Each pair is committed on its own. Unlike program editing, no local jobs are accepted or
		/// executed here.
		/// </summary>
		public void Edit( IEnumerable<ICoreObject> sourceObjects, IEnumerable<ICoreObject> destinationObjects )
		{
			foreach (var pair in sourceObjects.Pair( destinationObjects ))
			{
				using (OperationMonitor.WriteContext ctx = m_Controller.DestinationFrame.Monitor.EnterWriteContext( OperationConstraints.SkipAccessCheck | OperationConstraints.SkipEditCheck | OperationConstraints.Merge ))
				{
					Resource source = DomainFactory.Map<Resource>( pair.Key );
					Resource destination = DomainFactory.Map<Resource>( pair.Value );
					ReconcileProgramSequence( source, destination );
					ctx.Commit();
				}
			}
		}


		public void ReconcileProgramSequence( Resource source, Resource destination )
		{
			// Aligns the order of the destination's declarations with the source's over relation
			// 4502.
			ReconcileSequence( source.Declarations, destination.Declarations, 4502 );
		}
	}
}
