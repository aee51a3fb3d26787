/*
 * Merges program objects from a source frame into a destination frame, with entry points for
 * deleting, editing and creating programs. Each entry point opens a write context on the
 * destination frame that skips access and edit checks, does its work and commits. Edit and Create
 * call AcceptLocalJobs before their reconcile steps and ExecuteLocalJobs before Commit, so the
 * jobs those steps queue through AddJob are executed inside the same write context. Editing
 * reconciles interface assignments first, then hard-reference assignments, organisation units and
 * the associated task, and then browsing proxies when the target uses standard folders. Assignment
 * work is queued as controller jobs in the local reference phase, or in the consolidation phase
 * when the program on the other side of the assignment still has a pending merge.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.Multiuser.Merging;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
	/// <summary>
	/// Abstract base for program merging; derived classes may extend ProcessExternalReference and
	/// ReconcileContent and override ReconcileInNewTarget.
	/// </summary>
	internal abstract class ProgramLogic : DomainMergeLogic
	{
		protected ProgramLogic( MergeController controller )
			: base( controller )
		{
		}


		/// <summary>
		/// Only IOAssignment references are handled here; any other external reference is ignored
		/// at this level.
		/// </summary>
		public override void ProcessExternalReference( IDomainObject source )
		{
			if (source is IOAssignment assignment)
				CreateSinkAssignment( assignment, -1 );
		}


		public virtual void ReconcileContent( Program source, Program destination )
		{
			// Only the destination side gets a callback here, so destination-only hard-reference
			// assignments go to DeleteSourceAssignments, which removes just those whose sink-side
			// top program is edited or created in this merge.
			Reconcile<IOAssignment>( GetHardReferenceAssignments( source ), GetHardReferenceAssignments( destination ), DeleteSourceAssignments );
			new OrgUnitLogic( m_Controller ).Reconcile( source, destination ); 
			ReconcileTask( source, destination );
		}


		protected virtual void ReconcileInNewTarget( IEnumerable<ICoreObject> sourceObjects )
		{
			// The basic implementation does not do anything here.
		}


		public void Delete( IEnumerable<ICoreObject> destinationObjects )
		{
			using ( OperationMonitor.WriteContext ctx = m_Controller.DestinationFrame.Monitor.EnterWriteContext( OperationConstraints.SkipAccessCheck | OperationConstraints.SkipEditCheck | OperationConstraints.Merge ) )
			{
				// The mapping is lazy, so each object is mapped while DeleteObjects enumerates it,
				// inside the open write context.
				IEnumerable<IDomainObject> destinations = destinationObjects.Select( obj => DomainFactory.Map<Program>( obj ) );
				DeleteObjects( destinations );
				ctx.Commit();
			}
		}

		public void Edit( IEnumerable<ICoreObject> sourceObjects, IEnumerable<ICoreObject> destinationObjects )
		{
			// Each source/destination pair gets its own write context and is committed on its own
			// before the next pair starts.
			foreach (var pair in sourceObjects.Pair( destinationObjects ))
			{
				using ( OperationMonitor.WriteContext ctx = m_Controller.DestinationFrame.Monitor.EnterWriteContext( OperationConstraints.SkipAccessCheck | OperationConstraints.SkipEditCheck | OperationConstraints.Merge ) )
				{
					m_Controller.AcceptLocalJobs();

					Program source = DomainFactory.Map<Program>( pair.Key );
					Program destination = DomainFactory.Map<Program>( pair.Value );

					// Interface assignments are reconciled before the program content, so their
					// jobs are queued ahead of those from ReconcileContent.
					ReconcileInterfaceAssignments( source, destination ); 
					ReconcileContent( source, destination );
					if (UsesStandardFolders( destination ))
						ReconcileBrowsingProxy( source, destination ); 

					m_Controller.ExecuteLocalJobs();
					ctx.Commit();
				}
			}
			// Name uniqueness is checked only after every pair's write context has been committed.
			CheckRenamingConflicts( sourceObjects, destinationObjects );
		}


		public void Create( IEnumerable<ICoreObject> sourceObjects, ICoreObject sourceParent )
		{
			using ( OperationMonitor.WriteContext ctx = m_Controller.DestinationFrame.Monitor.EnterWriteContext( OperationConstraints.SkipAccessCheck | OperationConstraints.SkipEditCheck | OperationConstraints.Merge ) )
			{
				// If the source parent's target or any of its ancestors is itself a creation in
				// this merge, the new-target path is taken instead and no resource is created
				// here.
				ICoreObject source = sourceParent.GetTarget();
				if (IsCreated( source ))
					ReconcileInNewTarget( sourceObjects );
				else
				{
					m_Controller.AcceptLocalJobs();

					ICoreObject destination = LookupDestinationObject( source );
					if (destination == null)
					{
						m_Controller.LogCriticalError(
							new EsResult( ResultCode.TargetObjectNotFoundException, source.GetCoreAttributes().Name ), null,
							sourceObjects );
						// Returning here disposes the write context without calling Commit.
						return;
					}

					string targetSystem = Resource.GetAssignedTargetSystem( sourceParent );
					ICreationResult result = m_Controller.DestinationFrame.CreateResource( destination, targetSystem );
					m_Controller.ThrowOnError( result );
					IDomainObject parent = result.Object;

					var objects = new List<IDomainObject>( sourceObjects.Select( obj => DomainFactory.Map<Program>( obj ) ) );
					// Programs are copied under the newly created resource, and a conflicting
					// existing object is overwritten.
					IList<IDomainObject> copies = CopyObjects( objects, parent, -1, CopyMoveConflictBehavior.Overwrite, false );

					if (UsesStandardFolders( destination ))
					{
						foreach (var pair in objects.Pair( copies ))
							ReconcileBrowsingProxy( (IBrowsingMaster)pair.Key, (IBrowsingMaster)pair.Value );
					}

					// The program order in the resource is aligned only when the source resource
					// is itself created or edited in this merge.
					if (m_Controller.MergeContext.Set.ContainsCreation( sourceParent ) ||
						m_Controller.MergeContext.Set.ContainsEdit( sourceParent ))
					{
						var resource = DomainFactory.Map<Resource>( sourceParent );
						new ResourceLogic( m_Controller ).ReconcileProgramSequence( resource, (Resource)parent );
					}

					m_Controller.ExecuteLocalJobs();
					ctx.Commit();
				}
			}
		}


		/// <summary>
		/// Finds the nearest ancestor of type ProgramData2, then climbs through parent programs
		/// until none is left. For example, an object inside program B, which is nested in program
		/// A, yields A.
		/// </summary>
		public static ICoreObject GetTopProgram( object obj )
		{
			ICoreObject result = Tools.FindParent( obj.MapToCoreObject(), ProgramData2.TypeId );

			ICoreObject parent;
			while ((parent = Program.GetParentProgram( result )) != null)
				result = parent;

			return result;
		}


		/// <summary>
		/// A sink assignment whose parent is a WiringChart gets all of its attributes reconciled.
		/// Any other sink assignment gets only the attributes in s_SinkAssignmentAttributes, and a
		/// failing result is thrown against the source.
		/// </summary>
		protected void ReconcileSinkAssignment( DomainObject source, DomainObject destination )
		{
			m_Controller.AddJob(
				MergeController.Phase.LocalReference,
				() =>
				{
					if (InScope( source ))
						ReconcileAttributes( source, destination );
					else
					{
						IEsResult result = ReconcileAttributes( source, destination, s_SinkAssignmentAttributes );
						m_Controller.ThrowOnError( result, source );
					}
				} );
		}


		protected void CreateSinkAssignment( DomainObject source, int index )
		{
			// Local reference is the default phase and is kept whenever the assignment is in
			// scope.
			var phase = MergeController.Phase.LocalReference;

			// If the assignment is external then also its source side could be out of scope, hence we must check the topprogram as well and schedule it
			// to casciade-execution phase when needed.
			if (!InScope( source ))
			{
				DomainObject sourceHardRef = source.GetLinkedObject( DomainObjectIds.IOAssignment.Relations.SourceExpression );
				// The top program is derived from the assignment's source expression, and a
				// pending merge on it moves the job to the consolidation phase.
				ICoreObject topProgram = GetTopProgram( sourceHardRef );
				
				if (m_Controller.HasPendingMerge( topProgram ))
					phase = MergeController.Phase.Consolidation;
			}

			m_Controller.AddJob( phase, new AssignmentLogic( m_Controller, source ).Create );
		}


		/// <summary>
		/// Keeps only the assignments whose sink-side top program is edited or created in this
		/// merge. DeleteObjects is skipped when none qualify.
		/// </summary>
		protected void DeleteSourceAssignments( IEnumerable<IDomainObject> assignments )
		{
			var result = new List<IDomainObject>();

			foreach (IOAssignment assignment in assignments)
			{
				var hardRef = assignment.GetLinkedObject( DomainObjectIds.IOAssignment.Relations.SinkExpression );
				var topProgram = GetTopProgram( hardRef );
				if (m_Controller.IsEditedOrCreated( topProgram ))
					result.Add( assignment );
			}

			if (result.Count > 0)
				DeleteObjects( result );
		}


		protected void ReconcileSourceAssignment( DomainObject source, DomainObject destination )
		{
			m_Controller.AddJob(
				MergeController.Phase.LocalReference,
				() =>
				{
					// Source assignments are always limited to the attribute ids in
					// s_SourceAssignmentAttributes, whatever their scope.
					IEsResult result = ReconcileAttributes( source, destination, s_SourceAssignmentAttributes );
					m_Controller.ThrowOnError( result, source );
				} );
		}


		void ReconcileInterfaceAssignments( Program source, Program destination )
		{
			// Sink assignments get delete, reconcile and create callbacks. Source assignments have
			// no create callback, so source-only source assignments are not created here.
			Reconcile<IOAssignment>( GetInterfaceAssignments( source, RefTypes.SinkAssignment ), GetInterfaceAssignments( destination, RefTypes.SinkAssignment ), DeleteObjects, ReconcileSinkAssignment, CreateSinkAssignment );
			Reconcile<IOAssignment>( GetInterfaceAssignments( source, RefTypes.SourceAssignment ), GetInterfaceAssignments( destination, RefTypes.SourceAssignment ), DeleteSourceAssignments, ReconcileSourceAssignment );
		}


		void ReconcileTask( Program source, Program destination )
		{
			DomainObject sourceTask = source.GetLinkedObject( 6501 );
			DomainObject destinationTask = destination.GetLinkedObject( 6501 );
			// A program without a linked task yields null here.
			string sourceName = sourceTask?.Name;
			string destinationName = destinationTask?.Name;

			// We may also be applying this to objects with identical task names, since the renaming effect of the containing resource is hard to check.
			if (!string.Equals( sourceName, destinationName, StringComparison.OrdinalIgnoreCase ))
			{
				IEsResult result = destination.SetAssociatedTask( sourceName, HookCallContext.Merge );
				m_Controller.ThrowOnError( result, source );
			}
		}


		/// <summary>
		/// Mirrors the source proxy's placement. With no source proxy, the destination proxy is
		/// deleted. Otherwise the source proxy's folder path is rebuilt under the destination's
		/// system folder, and the destination object is assigned to a proxy there or its existing
		/// proxy is moved there.
		/// </summary>
		static void ReconcileBrowsingProxy( IBrowsingMaster source, IBrowsingMaster destination )
		{
			ICoreObject sourceProxy = source.ProxyCoreObject;
			ICoreObject destinationProxy = destination.ProxyCoreObject;

			if (sourceProxy == null)
			{
				// Make sure the proxy is deleted as well.
				if (destinationProxy != null)
					destinationProxy.Delete();
			}
			else
			{
				ICoreObject destinationObject = destination.CoreObject;
				ICoreObject destinationSystemFolder = FolderHelper.GetSystemFolder( destinationObject, true );
				ICoreObject sourceParent = FolderHelper.GetParentFolder( sourceProxy );
				IEnumerable<string> sourcePath = FolderHelper.GetPath( sourceParent );
				ICoreObject destinationProxyFolder = FolderHelper.GetFolder( destinationSystemFolder, sourcePath, true );

				if (destinationProxy == null)
					FolderHelper.AssignToProxy( destinationObject, destinationProxyFolder );
				else
					FolderHelper.MoveToFolder( destinationProxy, destinationProxyFolder );
			}
		}


		static bool InScope( DomainObject source )
		{
			return source.Parent is WiringChart;
		}

		/// <summary>
		/// Members are split at the first output section. Sink assignments cover indices [0,
		/// firstOutputIndex) through relation 15502, and source assignments cover
		/// [firstOutputIndex, Count) through relation 15501. For example, with 5 members and
		/// outputs starting at 3, a sink request visits 0 to 2 and a source request visits 3 and 4.
		/// Because this is an iterator, the collection is disposed only when enumeration finishes
		/// or the enumerator is disposed.
		/// </summary>
		static IEnumerable<IOAssignment> GetInterfaceAssignments( Program program, RefTypes refTypes )
		{
			using ( IDomainObjectCollection members = program.IOVarDeclaration.GetLinkedObjects( 502 ) )
			{
				int firstOutputIndex = IOVarDeclaration.FindSection( members, IOVarDeclaration.GetSectionPos( SectionType.Outputs ) );
				int endIndex = (refTypes & RefTypes.SourceAssignment) != 0 ? members.Count : firstOutputIndex;
				int index = (refTypes & RefTypes.SinkAssignment) != 0 ? 0 : firstOutputIndex;

				while (index < endIndex)
				{
					int relationId = index < firstOutputIndex ? 15502 : 15501;
					foreach (IOAssignment assignment in GetInterfaceAssignments( members[ index ], relationId ))
						yield return assignment;

					++index;
				}
			}
		}


		/// <summary>
		/// Yields the variable's own assignments first, then recurses depth-first into the objects
		/// linked through 502.
		/// </summary>
		static IEnumerable<IOAssignment> GetInterfaceAssignments( IDomainObject ioVariable, int relationId )
		{
			foreach (IOAssignment assignment in ioVariable.EnumerateLinkedObjects( relationId ))
				yield return assignment;

			foreach (IDomainObject src in ioVariable.EnumerateLinkedObjects( 502 ))
			{
				foreach (IOAssignment assignment in GetInterfaceAssignments( src, relationId ))
					yield return assignment;
			}
		}


		static IEnumerable<IOAssignment> GetHardReferenceAssignments( Program program )
		{
			// TryGetLinkedObjects may return null, and then the sequence is empty.
			using ( IMicroObjectCollection refExpressions = program.MicroObject.TryGetLinkedObjects( OrgUnitData.Relations.ReferencedExpressions ) )
			{
				if (refExpressions != null)
				{
					foreach (IMicroObject refExpression in refExpressions)
					{
						using ( IMicroObjectCollection hardRefs = refExpression.GetLinkedObjects( MicroModel.ExpressionData.Relations.HardReferences ) )
						{
							foreach (IMicroObject hardRef in hardRefs)
							{
								// Each hard reference yields its 15501-linked assignments before
								// its 15502-linked ones.
								var domainHardRef = (DomainObject)DomainFactory.Map<HardReference>( hardRef );

								foreach (IOAssignment assignment in domainHardRef.EnumerateLinkedObjects( 15501 ))
									yield return assignment;

								foreach (IOAssignment assignment in domainHardRef.EnumerateLinkedObjects( 15502 ))
									yield return assignment;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Walks from the object up through its parents and returns true at the first one that is
		/// recorded as a creation in the merge set.
		/// </summary>
		private bool IsCreated( ICoreObject obj )
		{
			while (obj != null)
			{
				if (m_Controller.MergeContext.Set.ContainsCreation( obj ))
					return true;

				obj = obj.GetParent();
			}

			return false;
		}


		bool UsesStandardFolders( object contextObject )
		{
			// Returns true only when bit 256 of the destination target's feature flags is clear.
			return ((long)m_Controller.DestinationBroker.GetTargetMeta( contextObject ).Features & 256L) == 0L;
		}


		void CheckRenamingConflicts( IEnumerable<ICoreObject> sourceObjects, IEnumerable<ICoreObject> destinationObjects )
		{
			foreach (var pair in sourceObjects.Pair( destinationObjects ))
			{
				var destBlock = DomainFactory.Map<Program>( pair.Value );
				DomainAttribute nameAttribute = destBlock.Implementation.GetAttribute( 1 );

				// In the single-user case the names do not get changed until this operation completes. If the new name
				// is not unique then the name is cleared. We check for this to be clear that the error is legitimate.
				if (!nameAttribute.DataAccess.IsUniqueValue( destBlock ))
				{
					var sourceBlock = DomainFactory.Map<Program>( pair.Key );
					m_Controller.LogCriticalError(
						new EsResult( ResultCode.TargetObjectIdAlreadyExistsException, sourceBlock.Name ), null,
						new[] { sourceBlock } );
				}
			}
		}


		/// <summary>
		/// Attribute ids reconciled for every source assignment.
		/// </summary>
		private static readonly int[] s_SourceAssignmentAttributes =
			{
				30004,  // Ident
				30005   // Comment
			};
		
		/// <summary>
		/// Attribute ids reconciled for sink assignments that are not in scope.
		/// </summary>
		private static readonly int[] s_SinkAssignmentAttributes =
			{
				30001,  // From
				30002,  // To
				30003,  // Comment
				30008,  // Default
			};
	}
}
