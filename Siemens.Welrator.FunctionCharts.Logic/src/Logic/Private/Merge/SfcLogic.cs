/*
 * Reconciles the body of a sequential function chart recursively: first the top-level elements,
 * then, depending on each element's type, its nested element lists, loupes and jump target.
 * Missing elements are copied by Create-phase jobs, with renaming on name conflict. Steps that
 * depend on references are queued as local reference jobs, or as consolidation jobs when the
 * referenced program still has a pending merge. External references other than jumps are passed to
 * the basic merge logic supplied by the caller.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;


namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
	internal sealed class SfcLogic : DomainMergeLogic
	{
		public SfcLogic( MergeController controller, DomainMergeLogic basicMergeLogic )
			: base( controller )
		{
			// Receives every external reference that is not a Jump, and is also handed to
			// WiringChartLogic for loupe bodies.
			m_BasicMergeLogic = basicMergeLogic;
		}


		public override void ProcessExternalReference( IDomainObject source )
		{
			if (source is Jump sourceJump)
			{
				// The destination jump is looked up inside the job, so the lookup runs only when
				// the local reference phase executes.
				m_Controller.AddJob( MergeController.Phase.LocalReference, () =>
				{
					DomainObject destinationJump = LookupDestinationObject( sourceJump );
					ReconcileJumpTarget( sourceJump, destinationJump );
				} );
			}
			else
				m_BasicMergeLogic.ProcessExternalReference( source );
		}


		public void Reconcile( DomainObject source, DomainObject destination )
		{
			ReconcileAttributes( source, destination );
			// Top-level elements hang off relation 11501 and are reconciled as an ordered
			// sequence.
			ReconcileSequencerElements( source, destination, 11501, true );
		}


		void ReconcileSequencerElements( DomainObject sourceAnchor, DomainObject destinationAnchor, int relationId, bool sequence )
		{
			Reconcile<DomainObject>( sourceAnchor, destinationAnchor, relationId, sequence, 
						DeleteObjects, ReconcileSequencerElement,
						( source, index ) => m_Controller.AddJob( MergeController.Phase.Create, () => CopyObjects( new[] { source }, destinationAnchor, index, CopyMoveConflictBehavior.Rename, true ) )
			);
		}

		void ReconcileSequencerElement( DomainObject source, DomainObject destination )
		{
			ReconcileAttributes( source, destination );

			// Each known element type lists the relations to recurse into. Type 35 has no nested
			// content. An unknown type logs a critical error and throws a MergeException, which
			// stops the reconciliation.
			switch (source.DomainType.Id)
			{
				case 50:
				{
					ReconcileSequencerElements( source, destination, 50502, false );
					ReconcileSequencerElements( source, destination, 50501, false );
					ReconcileLoupe( source, destination, 50503 );
					ReconcileLoupe( source, destination, 50504 );
					ReconcileLoupe( source, destination, 50505 );
					break;
				}

				case 52:
				case 53:
				{
					ReconcileSequencerElements( source, destination, 51501, true );
					break;
				}

				case 57:
				{
					ReconcileLoupe( source, destination, 57501 );
					ReconcileLoupe( source, destination, 57502 );
					ReconcileLoupe( source, destination, 57503 );
					break;
				}

				case 58:
				{
					ReconcileLoupe( source, destination, 58501 );
					break;
				}

				case 59:
				{
					ReconcileSequencerElements( source, destination, 59501, true );
					break;
				}

				case 60:
				{
					ReconcileSequencerElements( source, destination, 60501, true );
					break;
				}

				case 61:
				{
					ReconcileSequencerElements( source, destination, 61502, false );
					ReconcileSequencerElements( source, destination, 61501, false );
					break;
				}

				case 62:
				{
					ReconcileSequencerElements( source, destination, 62501, false );
					ReconcileSequencerElements( source, destination, 62502, true );
					break;
				}

				case 63:
				{
					ReconcileSequencerElements( source, destination, 63501, false );
					// The jump target is set in a local reference job, as for jumps that arrive as
					// external references.
					m_Controller.AddJob( MergeController.Phase.LocalReference, () => ReconcileJumpTarget( source, destination ) );
					break;
				}

				case 35:
					break;

				default:
					string error = m_Controller.LogCriticalError( null, TypeError( source.DomainType.Name ), new[] { source } );
					throw new MergeException( error );
			}
		}


		private void ReconcileJumpTarget( DomainObject source, DomainObject destination )
		{
			DomainMergeId sourceId = source.GetLinkedObject( DomainObjectIds.Jump.Relations.TargetStep )?.GetMergeId();
			DomainMergeId destinationId = destination.GetLinkedObject( DomainObjectIds.Jump.Relations.TargetStep )?.GetMergeId();

			// The target steps are compared by merge id, and a missing target step gives null.
			// Only when the ids differ is the source target's destination counterpart looked up
			// and set on the destination jump.
			if (!Object.Equals( sourceId, destinationId ))
			{
				DomainObject sourceJumpTarget = LookupDestinationObject( sourceId );
				IEsResult result = ((Jump)destination).SetTargetStep( false, sourceJumpTarget, HookCallContext.Merge );
				m_Controller.ThrowOnError( result, source );
			}
		}


		/// <summary>
		/// Both parents must have a Loupe linked through relationId, because the casts and the Body
		/// accesses are not checked for null. Assignment attributes are reconciled in local
		/// reference jobs, and new assignments go through CreateAssignment.
		/// </summary>
		private void ReconcileLoupe( DomainObject sourceParent, DomainObject destinationParent, int relationId )
		{
			var sourceLoupe = (Loupe)sourceParent.GetLinkedObject( relationId );
			var destinationLoupe = (Loupe)destinationParent.GetLinkedObject( relationId );

			Reconcile<IOAssignment>( sourceLoupe.Body, destinationLoupe.Body, 10502, false, 
						DeleteObjects,
						( source, destination ) => m_Controller.AddJob( MergeController.Phase.LocalReference, () => ReconcileAttributes( source, destination ) ),
						CreateAssignment );

			new OrgUnitLogic( m_Controller ).ReconcileIOVariables( sourceLoupe.IOVarDeclaration, destinationLoupe.IOVarDeclaration );
			new WiringChartLogic( m_Controller, m_BasicMergeLogic ).Reconcile( sourceLoupe.Body, destinationLoupe.Body );

			ICoreObject sourceCore = sourceLoupe.CoreObject;
			ICoreObject destinationCore = destinationLoupe.CoreObject;
			// The position is copied only when both loupes have a core object.
			if ((sourceCore != null) && (destinationCore != null))
			{
				// Force the graphical position of the destination loupe to be the same as the source position
				// as loupes currently do not receive creation notifications but are created under the hood.
				object position = sourceCore.GetGenericAttributeSet< ICoreExpandoAttributes >().GetAttribute( "State" );	// StyleHelper.PositionAttr
				destinationCore.GetGenericAttributeSet< ICoreExpandoAttributes >().SetAttribute( "State", position );		// StyleHelper.PositionAttr
			}
		}


		// Ensures that a connection assignment originating from an SFC step can be created.
		private void CreateAssignment( DomainObject source, int index )
		{
			MergeController.Phase phase = MergeController.Phase.LocalReference;

			// Check whether there are pending changes in the referenced program; if so then the assignment has to be created in the casciade execution.
			ICoreObject topProgram = GetReferencedTopProgram( source, DomainObjectIds.IOAssignment.Relations.SourceExpression ) ?? GetReferencedTopProgram( source, DomainObjectIds.IOAssignment.Relations.SinkExpression );

			// Without a referenced top program, or when that program has no pending merge, the job
			// stays in the local reference phase.
			if ((topProgram != null) && m_Controller.HasPendingMerge( topProgram ))
				phase = MergeController.Phase.Consolidation;

			m_Controller.AddJob( phase, new AssignmentLogic( m_Controller, source ).Create );
		}


		/// <summary>
		/// Returns null unless the linked object is a HardReference. Otherwise it follows that
		/// reference's target expression and returns its top program.
		/// </summary>
		private static ICoreObject GetReferencedTopProgram( DomainObject assignment, int relationId )
		{
			DomainObject hardRef = assignment.GetLinkedObject( relationId );
			if (hardRef is HardReference)
			{
				hardRef = hardRef.GetLinkedObject( DomainObjectIds.HardReference.Relations.TargetExpression );
				return ProgramLogic.GetTopProgram( hardRef );
			}

			return null;
		}

		readonly DomainMergeLogic m_BasicMergeLogic;
	}
}
