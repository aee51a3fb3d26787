/*
 * Prepares elements and sequencers for deletion by handling the loupes they own and the hard
 * references inside those loupes. PrepareSequencer and PrepareElement both reach
 * PrepareHardReferences. It passes each hard reference to PrepareHardReference, which captures the
 * target expression now and registers a callback on the shared DeleteSet. After the delete runs,
 * that callback notifies OrganizationUnit for any target that still exists. PrepareElement also
 * deletes the loupes of steps and transitions. It then schedules a LoupeReorganizationJob on the
 * element's host, which compacts the loupe collection and rewrites the loupe indexes stored on the
 * sequencer, steps and transitions.
 */
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Automation.MicroFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class SfcDeleteHandler
	{
		/// <summary>
		/// Collects the post-delete callbacks registered by PrepareHardReference.
		/// </summary>
		private readonly DeleteSet m_DeleteSet;

		public SfcDeleteHandler( DeleteSet deleteSet )
		{
			m_DeleteSet = deleteSet;
		}

		public void PrepareSequencer( ICoreObject sequencer )
		{
			// The sequencer's own loupes are only scanned for hard references here; they are not
			// deleted.
			using (ICoreObjectCollection loupes = sequencer.GetLinkedObjects( CoreModel.SequencerData.Loupes, GetLinkedObjectsFlags.IgnoreEsaPins ))
			{
				foreach (ICoreObject loupe in loupes)
				{
					PrepareHardReferences( loupe );
				}
			}
		}

		public void PrepareElement( IMicroObject element, OperationMonitor monitor )
		{
			// delete hard references of expression attributes

			element.DepthFirstSearch(
				obj =>
					{
						MicroTypeId typeId = obj.GetObjectType().Id;
						// Steps and transitions return false after their loupes are prepared, and
						// every other object type returns true.
						if (typeId == StepData.TypeId)
						{
							PrepareLoupe( obj, StepData.Attributes.InitializationLoupe );
							PrepareLoupe( obj, StepData.Attributes.ProcessingLoupe );
							PrepareLoupe( obj, StepData.Attributes.TerminationLoupe );
							return false;
						}

						if (typeId == TransitionData.TypeId)
						{
							PrepareLoupe( obj, TransitionData.Attributes.ConditionLoupe );
							return false;
						}

						return true;
					}
				);

			// reorganize loupe indexes
			monitor.ScheduleMaintenanceJob( new LoupeReorganizationJob( element.Host ), null );
		}

		public void PrepareHardReference( IMicroObject hardRef )
		{
			// The target is read while the hard reference still exists, and the callback keeps it
			// for use after the delete.
			IMicroObject targetExpression = hardRef.GetLinkedObject( HardReferenceData.Relations.TargetExpression );
			m_DeleteSet.OnPostDelete(
				() =>
					{
						// remove hard reference after delete
						if (targetExpression != null && !targetExpression.IsDeleted)
						{
							// A target that was deleted in the same operation is skipped.
							OrganizationUnit.OnHardReferenceRemoved( targetExpression, null );
						}
					}
				);
		}

		private void PrepareLoupe( IMicroObject parent, MicroAttributeId aggregationId )
		{
			// A null result means the parent has no loupe under this aggregation, and nothing is
			// done.
			ICoreObject loupe = Loupe.GetCoreObject( parent.Host, parent, aggregationId );
			if (loupe != null)
			{
				// Hard-reference callbacks are registered before loupe.Delete() while the loupe's
				// links can still be enumerated.
				PrepareHardReferences( loupe );
				loupe.Delete();
			}
		}

		private void PrepareHardReferences( ICoreObject loupe )
		{
			IMicroObject microLoupe = loupe.ToMicroObject();
			using (IMicroObjectCollection hardRefs = microLoupe.GetLinkedObjects( MicroModel.LoupeData.Relations.HardReferences ))
			{
				foreach (IMicroObject hardRef in hardRefs)
				{
					PrepareHardReference( hardRef );
				}
			}
		}

		private sealed class LoupeReorganizationJob : MaintenanceJob<ICoreObject>
		{
			/// <summary>
			/// Maps each old loupe index to its new index after Reorganize; a negative entry marks
			/// a loupe that no longer exists.
			/// </summary>
			private int[] m_Mapping;

			public LoupeReorganizationJob( ICoreObject sequencer )
				: base( sequencer )
			{
			}

			public override IEsResult Execute( object args )
			{
				// The job may run after the sequencer itself was deleted, and then it does
				// nothing.
				if (m_Object.IsDeleted)
				{
					return EsResult.OK;
				}

				using (ICoreObjectCollection loupes = m_Object.GetLinkedObjects( CoreModel.SequencerData.Loupes ))
				{
					// update references of sequencer
					m_Mapping = ((IFixedIndexCollection)loupes).Reorganize();

					// A null mapping skips all index updates.
					if (m_Mapping != null)
					{
						IMicroObject microLoupe = m_Object.ToMicroObject();
						UpdateLoupeIndex( microLoupe, MicroModel.SequencerData.Attributes.StartConditionLoupe );
						UpdateLoupeIndex( microLoupe, MicroModel.SequencerData.Attributes.PreprocessingLoupe );
						UpdateLoupeIndex( microLoupe, MicroModel.SequencerData.Attributes.PostprocessingLoupe );

						// update references of steps & transitions
						microLoupe.DepthFirstSearch(
							obj =>
								{
									MicroTypeId typeId = obj.GetObjectType().Id;
									if (typeId == StepData.TypeId)
									{
										UpdateLoupeIndex( obj, StepData.Attributes.InitializationLoupe );
										UpdateLoupeIndex( obj, StepData.Attributes.ProcessingLoupe );
										UpdateLoupeIndex( obj, StepData.Attributes.TerminationLoupe );
										return false;
									}

									if (typeId == TransitionData.TypeId)
									{
										UpdateLoupeIndex( obj, TransitionData.Attributes.ConditionLoupe );
										return false;
									}

									return true;
								}
							);
					}
				}

				return EsResult.OK;
			}

			private void UpdateLoupeIndex( IMicroObject parent, MicroAttributeId aggregationId )
			{
				object value = parent.GetAttribute( aggregationId );
				// A null attribute means no loupe is assigned, so nothing needs remapping.
				if (value != null)
				{
					int oldIndex = (int)value;
					// Example: with mapping {0, -1, 1}, stored index 2 becomes 1 and index 0 is
					// not rewritten. Index 1 maps to -1 and throws "Loupe 1 missing".
					int newIndex = m_Mapping[oldIndex];
					if (oldIndex != newIndex)
					{
						if (newIndex < 0)
						{
							throw new FunctionChartException( string.Format( "Loupe {0} missing", value ) );
						}

						parent.SetAttribute( aggregationId, newIndex );
					}
				}
			}
		}
	}
}
