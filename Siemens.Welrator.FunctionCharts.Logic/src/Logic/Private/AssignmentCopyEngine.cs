/*
 * Carries assignments between expressions through a copy or move of those expressions. Derived
 * engines decide what is copied through IsInCopyCloud, RegisterSource and GetCopy. The collect
 * methods walk expressions and invocation parameters and sort each attached assignment. An
 * assignment with both ends copied is queued for recopying; one whose far end stays outside
 * becomes a lost reference. Prepare must run first to create the lists, then FinishCopy copies the
 * queued assignments and notifies copied expressions of lost references, and Restore rebuilds lost
 * references at the destination directly, symbolically by path, or deferred as external
 * references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.Util;
using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using MicroRelations = Siemens.Welrator.FunctionCharts.MicroModel.ExpressionData.Relations;
using MicroInvocationRelations = Siemens.Welrator.FunctionCharts.MicroModel.InvocationData.Relations;
using MicroParameterRelations = Siemens.Welrator.FunctionCharts.MicroModel.ParameterData.Relations;
using MicroExternalVarData = Siemens.Welrator.FunctionCharts.MicroModel.ExternalVarData;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Subclasses supply the copy-cloud test, source registration, copy lookup, the parent for
	/// copied assignments, endpoint substitution and the symbolic-reference policy; the shared
	/// workflow is implemented here.
	/// </summary>
	internal abstract class AssignmentCopyEngine : CopyEngine
	{
		/// <summary>
		/// Read once from the copy parameters, and only an argument equal to true enables it. When
		/// set, assignments met at selection level become lost references instead of being copied
		/// or rebuilt.
		/// </summary>
		private readonly bool m_ExcludeReferencesOnRootLevel;
		/// <summary>
		/// Assignments marked through AddConnectorSource are buffered for restoration even in a
		/// copy, and any left unbuffered triggers the unsupported-connector result.
		/// </summary>
		private readonly List<IMicroObject> m_ConnectorSources;
		private List<IMicroObject> m_AssignmentsToCopy;
		/// <summary>
		/// Created by Prepare only for a real run; while null, source-side collection, hard
		/// references and all lost-reference bookkeeping are skipped.
		/// </summary>
		private List<LostReference> m_LostReferences;
		protected readonly DomainCopyContext m_Context;

		protected AssignmentCopyEngine(DomainCopyContext context)
		{
			m_Context = context;
			m_ExcludeReferencesOnRootLevel = true.Equals(context.Params.GetArgument<bool>("ExcludeReferencesOnRootLevel"));
			m_ConnectorSources = new List<IMicroObject>();
		}

		public override void Prepare(bool checkOnly, Progress progress)
		{
			// Must run before any collect method, since they all add to this list.
			m_AssignmentsToCopy = new List<IMicroObject>();
			if (!checkOnly)
				m_LostReferences = new List<LostReference>();
		}

		public override IEsResult FinishCopy(bool checkOnly, Progress progress)
		{
			// In a check-only run no copy is made and a null copy is registered for each
			// assignment.
			foreach (IMicroObject assignment in m_AssignmentsToCopy)
			{
				var ionAssignment = DomainFactory.Map<IOAssignment>(assignment);
				IOAssignment copy = null;
				if (!checkOnly)
				{
					IMicroObject inExpression = ConnectorHelper.GetAssignedExpression(assignment, true);
					IMicroObject inExpressionCopy = GetCopy(inExpression);
					IMicroObject outExpression = ConnectorHelper.GetAssignedExpression(assignment, false);
					IMicroObject outExpressionCopy = GetCopy(outExpression);
					// Both endpoints are mapped to their copies first, so the new assignment joins
					// the copies; the first failure aborts the loop and is returned.
					var result = ionAssignment.Copy(inExpressionCopy, outExpressionCopy, true, out copy);
					if (!EsResultHelper.IsNullOrOK(result))
						return result;
				}
				m_Context.AddCopy(ionAssignment, copy, GetAssignmentParent());
			}

			if (!checkOnly && m_LostReferences != null)
			{
				foreach (LostReference lostRef in m_LostReferences)
				{
					// Every lost reference, hard references included, tells the copy of its
					// in-expression which kind of reference it lost.
					var expression = DomainFactory.Map<Expression>(GetCopy(lostRef.InExpression));
					expression.OnReferenceRemoved(lostRef.Type);
				}
			}

			return EsResult.OK;
		}

		protected abstract Expression SubstituteAssignmentEndpoint(Expression outExpression);

		public override void Restore(Progress progress)
		{
			// A merge skips restoration entirely, and only lost references holding a buffered
			// assignment are rebuilt.
			if (m_LostReferences != null && m_Context.Operation != HookCallContext.Merge)
			{
				// All restorations share one write context, committed only after every lost
				// reference is handled and connectors are logged.
				using (var monitor = m_Context.DestinationFrame.Monitor.EnterWriteContext(OperationConstraints.SkipAccessCheck))
				{
					foreach (LostReference lostRef in m_LostReferences)
					{
						BufferedAssignment ioa = lostRef.BufferedAssignment;
						if (ioa != null)
						{
							var inExpressionCopy = DomainFactory.Map<Expression>(GetCopy(lostRef.InExpression));
							// With an external reference collection the rebuild is deferred, and
							// the reference is handed over with its relation id.
							if (m_Context.ExternalReferences != null)
							{
								var exRef = new ExternalReference(ioa, inExpressionCopy, RefTypeToRelationId(lostRef.Type));
								m_Context.ExternalReferences.Add(exRef);
							}
							else
							{
								IDomainObject newAssignment = null;
								var context = m_Context.IsMove ? HookCallContext.Move : HookCallContext.Paste;
								Expression outExpression = ioa.OutExpression;
								// External variables are restored through an operand descriptor,
								// bypassing substitution and the symbolic fallback.
								if (outExpression is ExternalVariable)
								{
									var res = ioa.Restore(inExpressionCopy, new OperandDescriptor(outExpression), context);
									newAssignment = res.Object;
									LogRestoreResult(res, inExpressionCopy, outExpression);
								}
								else
								{
									// A null substitution keeps the original endpoint.
									outExpression = SubstituteAssignmentEndpoint(outExpression) ?? outExpression;
									ICreationResult res = null;
									if (!lostRef.SymbolicOnly)
									{
										res = ioa.Restore(inExpressionCopy, outExpression, context);
										newAssignment = res.Object;
										LogRestoreResult(res, inExpressionCopy, outExpression);
									}

									// The symbolic fallback runs when direct restoration failed or
									// was skipped for a SymbolicOnly reference.
									if (res == null || !res.IsOK)
									{
										// Try symbolic assignment on one of the connector endpoints.
										Expression symbolicEndpoint = lostRef.Type == RefTypes.SinkAssignment ? inExpressionCopy : outExpression;
										var symbolicRes = ioa.Restore(symbolicEndpoint, new LogicalPath(lostRef.SourcePath ?? string.Empty), context);
										newAssignment = symbolicRes.Object;
										// A failed direct restore was already logged, so the
										// symbolic result is logged only when the direct attempt
										// was skipped; an already existing assignment is not
										// reported.
										if (res == null && !EsResult.HasCode(symbolicRes, ResultCode.AssignmentAlreadyExists))
											LogRestoreResult(symbolicRes, inExpressionCopy, outExpression);
									}
								}

								// newAssignment is null if restoring failed or gave no
								// IOAssignment, and the pairing is registered anyway.
								m_Context.AddCopy(ioa.OriginalAssignment, newAssignment as IOAssignment);
							}
						}
					}

					LogIgnoredConnectors();
					monitor.Commit();
				}
			}
		}

		protected void AddConnectorSource(IOAssignment assignment)
		{
			m_ConnectorSources.Add(assignment.MicroObject);
		}

		/// <summary>
		/// Starts collection at an invocation's parameter pins, hard references included.
		/// </summary>
		protected void CollectReferencesOfInvocation(IMicroObject invocation)
		{
			using (IMicroObjectCollection pins = invocation.TryGetLinkedObjects(MicroInvocationRelations.Parameters))
				CollectReferencesOfExpressions(pins, MicroParameterRelations.Parameters, true);
		}

		/// <summary>
		/// Recurses depth-first through members along memberRelationId and treats every level as
		/// selection level. A null collection ends that branch.
		/// </summary>
		protected void CollectReferencesOfExpressions(IEnumerable<IMicroObject> expressions, MicroRelationId memberRelationId, bool includeHardRef)
		{
			if (expressions == null)
				return;

			foreach (IMicroObject expression in expressions)
			{
				CollectAssignments(expression, MicroRelations.IOAssignmentsAsSource, MicroRelations.IOAssignmentsAsSink, true);

				if (includeHardRef)
					CollectHardReferences(expression, true);

				using (IMicroObjectCollection members = expression.TryGetLinkedObjects(memberRelationId))
					CollectReferencesOfExpressions(members, memberRelationId, includeHardRef);
			}
		}

		/// <summary>
		/// Sink-side assignments are always collected; source-side ones only while lost references
		/// are tracked. A source assignment whose far end is copied is left to the sink pass.
		/// </summary>
		protected void CollectAssignments(IMicroObject obj, MicroRelationId sourceRelationId, MicroRelationId sinkRelationId, bool selectionLevel)
		{
			using (IMicroObjectCollection assignments = obj.TryGetLinkedObjects(sinkRelationId))
				CollectAssignments(assignments, false, selectionLevel);

			if (m_LostReferences != null)
			{
				using (IMicroObjectCollection assignments = obj.TryGetLinkedObjects(sourceRelationId))
					CollectAssignments(assignments, true, selectionLevel);
			}
		}

		protected abstract bool IsInCopyCloud(IMicroObject obj);

		/// <summary>
		/// Assignments already inside the copy cloud are skipped. If the far end is in the cloud,
		/// only the sink pass acts: with exclusion at selection level the assignment becomes two
		/// lost references, one per side, otherwise it is queued for FinishCopy with both ends
		/// registered. If the far end is outside, a lost reference is recorded and buffered unless
		/// excluded at selection level.
		/// </summary>
		protected void CollectAssignments(IEnumerable<IMicroObject> assignments, bool asSource, bool selectionLevel)
		{
			if (assignments != null)
			{
				foreach (IMicroObject assignment in assignments)
				{
					if (IsInCopyCloud(assignment))
						continue;

					// endpoint is the end opposite to the one AddLostReference records as
					// InExpression.
					IMicroObject endpoint = ConnectorHelper.GetAssignedExpression(assignment, !asSource);
					if (IsInCopyCloud(endpoint))
					{
						if (!asSource)
						{
							if (selectionLevel && m_ExcludeReferencesOnRootLevel)
							{
								AddLostReference(assignment, false);
								AddLostReference(assignment, true);
							}
							else
							{
								m_AssignmentsToCopy.Add(assignment);
								RegisterSource(ConnectorHelper.GetAssignedExpression(assignment, false));
								RegisterSource(endpoint);
							}
						}
					}
					else
					{
						var lostRef = AddLostReference(assignment, asSource);
						if (lostRef != null && (!selectionLevel || !m_ExcludeReferencesOnRootLevel))
						{
							if (m_Context.ExternalReferences != null)
							{
								// In a merge only sink assignments are handed over, as merge
								// references without a buffer.
								if (m_Context.Operation == HookCallContext.Merge)
								{
									if (!asSource)
										m_Context.ExternalReferences.Add(new MergeReference(DomainFactory.Map<IOAssignment>(assignment)));
								}
								else
								{
									lostRef.BufferedAssignment = GetBufferedAssignment(assignment, asSource, selectionLevel);
								}
							}
							else if (endpoint.GetObjectType().Id == MicroExternalVarData.TypeId)
							{
								lostRef.BufferedAssignment = GetBufferedAssignment(assignment, asSource, selectionLevel);
							}
							else if (m_Context.IsMove || m_ConnectorSources.Contains(assignment))
							{
								lostRef.BufferedAssignment = GetBufferedAssignment(assignment, asSource, selectionLevel);
								lostRef.SourcePath = PathHelper.GetPath((asSource ? lostRef.BufferedAssignment.InExpression : lostRef.BufferedAssignment.OutExpression));
							}
							else if (!asSource && CopyLostAssignmentsAsSymbolicReferences())
							{
								// For a sink assignment restore the symbolic reference at the target container endpoint.
								// In case of copy, we keep the original assignment and add a symbolical assignment at the target endpoint.
								lostRef.BufferedAssignment = GetBufferedAssignment(assignment, false, selectionLevel);
								lostRef.SourcePath = PathHelper.GetPath(lostRef.BufferedAssignment.OutExpression);
								lostRef.SymbolicOnly = true;
							}
						}
					}
				}
			}
		}

		protected abstract bool CopyLostAssignmentsAsSymbolicReferences();

		protected abstract void RegisterSource(IMicroObject source);
		protected abstract IMicroObject GetCopy(IMicroObject source);
		protected abstract DomainObject GetAssignmentParent();

		/// <summary>
		/// For every hard reference outside the cloud, the expression is registered. Each
		/// assignment on the hard reference, in both directions, becomes a HardRef lost reference.
		/// </summary>
		protected void CollectHardReferences(IMicroObject expression, bool selectionLevel)
		{
			if (m_LostReferences != null)
			{
				using (IMicroObjectCollection hardRefs = expression.TryGetLinkedObjects(MicroRelations.HardReferences))
				{
					if (hardRefs != null)
					{
						foreach (IMicroObject hardRef in hardRefs)
						{
							if (IsInCopyCloud(hardRef))
								continue;

							RegisterSource(expression);
							CollectHardReferenceAssignments(expression, hardRef, true);
							CollectHardReferenceAssignments(expression, hardRef, false);
						}
					}
				}
			}
		}

		private void CollectHardReferenceAssignments(IMicroObject inExpression, IMicroObject hardRef, bool asSource)
		{
			using (IMicroObjectCollection assignments = ConnectorHelper.TryGetIOAssignments(hardRef, asSource))
			{
				if (assignments != null)
				{
					foreach (IMicroObject assignment in assignments)
					{
						// InExpression is the copied expression, not an end of the assignment, so
						// FinishCopy notifies that expression's copy.
						var lostRef = new LostReference()
						{
							InExpression = inExpression,
							Type = RefTypes.HardRef,
						};
						m_LostReferences.Add(lostRef);

						// Buffered only for non-merge external reference handling or a move;
						// otherwise the reference serves only for notification.
						if (m_Context.ExternalReferences != null)
						{
							if (m_Context.Operation != HookCallContext.Merge)
							{
								lostRef.BufferedAssignment = new BufferedAssignment(DomainFactory.Map<IOAssignment>(assignment), asSource);
							}
						}
						else if (m_Context.IsMove)
						{
							lostRef.BufferedAssignment = new BufferedAssignment(DomainFactory.Map<IOAssignment>(assignment), asSource);
							lostRef.SourcePath = PathHelper.GetPath(lostRef.BufferedAssignment.InExpression);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null while lost references are not tracked, and callers then skip buffering. The
		/// recorded side is registered as a source so GetCopy can find its copy later.
		/// </summary>
		private LostReference AddLostReference(IMicroObject assignment, bool asSource)
		{
			if (m_LostReferences == null)
				return null;

			IMicroObject inExpression = ConnectorHelper.GetAssignedExpression(assignment, asSource);
			RegisterSource(inExpression);

			var lostRef = new LostReference()
			{
				InExpression = inExpression,
				Type = asSource ? RefTypes.SourceAssignment : RefTypes.SinkAssignment
			};

			m_LostReferences.Add(lostRef);

			return lostRef;
		}

		private BufferedAssignment GetBufferedAssignment(IMicroObject assignment, bool asSource, bool selectionLevel)
		{
			// The third flag is true for a copy and false for a move. The fourth holds only for
			// selection-level assignments not marked as connector sources.
			return new BufferedAssignment(DomainFactory.Map<IOAssignment>(assignment), asSource, !m_Context.IsMove, selectionLevel && !m_ConnectorSources.Contains(assignment));
		}

		/// <summary>
		/// Null or OK results log nothing. Otherwise a not-restored result is added, with both
		/// paths, the error message or an empty one, and a navigator to the in-expression.
		/// </summary>
		private void LogRestoreResult(IEsResult result, IDomainObject inExpression, IDomainObject outExpression)
		{
			if (!EsResultHelper.IsNullOrOK(result))
			{
				string inSource = PathHelper.GetPath(inExpression);
				string outTarget = PathHelper.GetPath(outExpression);
				MultiLanguageString message = EsResultHelper.GetMessage(m_Context.DestinationWorkingContext, result) ?? (MultiLanguageString)string.Empty;
				ILocationNavigator locationNavigator = m_Context.DestinationFrame.GetLocationNavigator(inExpression, null, null);
				m_Context.Result.Add(new EsResult(ResultCode.CopyMoveReferenceNotRestored, inSource, outTarget, message) { LocationNavigator = locationNavigator} );
			}
		}

		private void LogIgnoredConnectors()
		{
			// Adds a single result when any connector source is not the original of a buffered
			// lost reference; for example, two connector sources with only one buffered give one
			// result. Skipped when references are deferred externally.
			if (m_Context.ExternalReferences == null && m_ConnectorSources.Count > 0 && !m_ConnectorSources.All(source => m_LostReferences.Select(lostRef => lostRef.BufferedAssignment?.OriginalAssignment.MicroObject).Contains(source)))
				m_Context.Result.Add(new EsResult(ResultCode.CopyMoveConnectorNotSupported));
		}

		/// <summary>
		/// Unknown types map to 0.
		/// </summary>
		private static int RefTypeToRelationId(RefTypes refType)
		{
			switch (refType)
			{
				case RefTypes.SourceAssignment:
					return 15501;
				case RefTypes.SinkAssignment:
					return 15502;
				case RefTypes.HardRef:
					return 15503;
				default:
					return 0;
			}
		}

		/// <summary>
		/// SourcePath is the path for the symbolic fallback, with null treated as empty.
		/// SymbolicOnly makes Restore skip the direct attempt.
		/// </summary>
		private sealed class LostReference
		{
			public IMicroObject InExpression;
			public RefTypes Type;
			public BufferedAssignment BufferedAssignment;
			public string SourcePath;
			public bool SymbolicOnly;
		}

		/// <summary>
		/// Deferred restoration handed to the context. The receiver supplies the external object
		/// and calls Restore, which always uses copy semantics.
		/// </summary>
		private sealed class ExternalReference : IExternalReference
		{
			private readonly BufferedAssignment m_BufferedAssignment;
			private readonly Expression m_Copy;
			private readonly int m_OutgoingRelationId;

			public ExternalReference(BufferedAssignment bufferedAssignment, Expression copy, int outgoingRelationId)
			{
				m_BufferedAssignment = bufferedAssignment;
				m_Copy = copy;
				m_OutgoingRelationId = outgoingRelationId;
			}

			public IDomainObject Source => m_BufferedAssignment.InExpression;
			public IDomainObject ExternalObject => m_BufferedAssignment.OutExpression;
			public IDomainObject Copy => m_Copy;
			public int OutgoingRelationId => m_OutgoingRelationId;

			public IEsResult Restore(IDomainObject externalObject)
			{
				return m_BufferedAssignment.Restore(m_Copy, externalObject, HookCallContext.Copy);
			}
		}
	}

}
