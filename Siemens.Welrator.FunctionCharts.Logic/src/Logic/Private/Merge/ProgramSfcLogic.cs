/*
 * Extends program merging for sequential function chart programs. Hard references arriving as
 * external references queue creation jobs for all of their linked assignments in the consolidation
 * phase. Content reconciliation adds the chart body and a merge hook call after the base steps.
 * Two static predicates decide, from a marked object's type, whether it has a pending merge in the
 * edit or creation phase.
 */
using Siemens.Automation.Multiuser.Merging;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
	internal sealed class ProgramSfcLogic : ProgramLogic
	{
		public ProgramSfcLogic( MergeController controller )
			: base( controller )
		{
		}


		public override void ProcessExternalReference( IDomainObject source )
		{
			// Hard references are handled here, and everything else goes to the base, which
			// handles IOAssignment.
			if (source is HardReference)
			{
				// Process the assignments in the consolidation phase to ensure that variable replicas are already present.

				foreach (IOAssignment assignment in source.EnumerateLinkedObjects( 15501 ))
					m_Controller.AddJob( MergeController.Phase.Consolidation, new AssignmentLogic( m_Controller, assignment ).Create );

				foreach (IOAssignment assignment in source.EnumerateLinkedObjects( 15502 ))
					m_Controller.AddJob( MergeController.Phase.Consolidation, new AssignmentLogic( m_Controller, assignment ).Create );
			}
			else
				base.ProcessExternalReference( source );
		}

		public override void ReconcileContent( Program source, Program destination )
		{
			// The base steps run first. SfcLogic receives this instance, so external references it
			// does not handle come back through ProcessExternalReference.
			base.ReconcileContent( source, destination );
			new SfcLogic( m_Controller, this ).Reconcile( source.Body, destination.Body );
			CallMergeHook( source, destination );
		}


		/// <summary>
		/// True for every type except ProgramCfcData, whatever the value of isCreated.
		/// </summary>
		public static bool HasPendingMergeInEditPhase( ICoreObject markedObject, bool isCreated )
		{
			return markedObject.GetObjectType().Id != ProgramCfcData.TypeId;
		}


		public static bool HasPendingMergeInCreationPhase( ICoreObject markedObject, bool isCreated )
		{
			// For example, a created object of another type yields true, while an edited one
			// yields false.
			return isCreated && (markedObject.GetObjectType().Id != ProgramCfcData.TypeId);
		}
	}
}
