/*
 * Recreates an I/O assignment from the merge source inside the destination. Create copies the
 * source assignment's individually set attributes into creation parameters and maps both the
 * source and sink expressions to their destination counterparts. When both ends resolve, it
 * creates the assignment and then replays each end's reference-related state onto the new
 * assignment. If either end is missing, a warning naming both paths is logged. When only the sink
 * resolved, an assignment to a logical path built from the source's path is created instead.
 */
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
	internal sealed class AssignmentLogic : DomainMergeLogic
	{
		private readonly DomainObject m_AssignmentAtSource;
		public AssignmentLogic(MergeController controller, DomainObject assignmentAtSource)
			: base(controller)
		{
			m_AssignmentAtSource = assignmentAtSource;
		}

		public void Create()
		{
			IOAssignmentParams pars = new IOAssignmentParams();
			InitAttributes(m_AssignmentAtSource, pars);

			Expression source = (Expression)m_AssignmentAtSource.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression);
			Expression target = (Expression)m_AssignmentAtSource.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression);

			// Each result is null when the expression has no destination counterpart, and that
			// null selects the fallback branch below.
			Expression mergedSource = GetDestinationForAssign(source);
			Expression mergedTarget = GetDestinationForAssign(target);

			if (mergedSource != null && mergedTarget != null)
			{
				//source is Expression; target is Expression
				IEsResult result = IOAssignment.Create(checkOnly: false,
					callContext: HookCallContext.Merge, assignable: mergedSource,
					partner: mergedTarget, oldAssignment: null, assignmentParams: pars);

				// Errors here and in the two reference-state steps are reported against the
				// original sink expression. If SaveReferenceRelatedState returns no delegate, the
				// null-conditional call leaves result null.
				m_Controller.ThrowOnError(result, target);

				// Handle references
				result = source.SaveReferenceRelatedState(RefTypes.SourceAssignment)?.Invoke(pars.CreatedObject.GetAssignedExpression(source: true));
				m_Controller.ThrowOnError(result, target);

				result = target.SaveReferenceRelatedState(RefTypes.SinkAssignment)?.Invoke(pars.CreatedObject.GetAssignedExpression(source: false));
				m_Controller.ThrowOnError(result, target);
			}
			else
			{
				// loose assignment source:target:Expression
				string objPathSource = PathHelper.GetPath(source);
				string objPathTarget = PathHelper.GetPath(target);

				IEsResult warning = new EsResult(ResultCode.Merge_PreservedConnector_NotInTargetFB, objPathSource, objPathTarget);

				m_Controller.LogWarning(warning, target);

				// Reaching the else branch with a resolved sink means the source end is the
				// missing one, so the sink is tied to the source's textual path instead.
				if (mergedTarget != null)
				{ //source not found
					IOAssignment.Create(checkOnly: false,
						callContext: HookCallContext.Merge, assignable: mergedTarget,
						partner: new LogicalPath(objPathSource), oldAssignment: null, assignmentParams: null);
				}
			}
		}

		/// <summary>
		/// External variables and symbolic references pass through unchanged. Any other expression
		/// is located in the destination through its merge id.
		/// </summary>
		private Expression GetDestinationForAssign(Expression source)
		{
			if (source is ExternalVariable || source is SymbolicReference)
				return source;
			return (Expression)LookupDestinationObject(source);
		}
	}
}
