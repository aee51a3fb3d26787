/*
 * Carries state across one type update. Update may be called for block types, and assignments
 * saved with AddAssignmentToRestore are restored afterwards: reference assignments through
 * RestoreReferenceAssignments and the rest through Complete. A saved assignment is filed under
 * references if either of its ends is a symbolic reference or an external variable. When an
 * assignment cannot be restored, its saved result is added to DeletedIOAssignments. Setting the
 * variable list to null marks the procedure complete, and after that both Update and Complete
 * throw.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
	internal sealed class TypeUpdateProcedure : ITypeUpdateProcedure
	{
		/// <summary>
		/// This is null after RestoreReferenceAssignments has run, which makes a repeated call do
		/// nothing.
		/// </summary>
		private PEArray<SavedAssignment> m_ReferenceAssignmentsToRestore;
		/// <summary>
		/// This is null once Complete has run; CheckComplete and PendingIOAssignments treat null as
		/// completed.
		/// </summary>
		private PEArray<SavedAssignment> m_VariableAssignmentsToRestore;

		public TypeUpdateProcedure(ITypeUpdateService typeUpdateService)
		{
			TypeUpdateService = typeUpdateService;
			DeletedIOAssignments = new PEArray<IEsResult>();
			ResetValues = new PEArray<IEsResult>();
			ChangedValues = new PEArray<IEsResult>();
			m_ReferenceAssignmentsToRestore = new PEArray<SavedAssignment>();
			m_VariableAssignmentsToRestore = new PEArray<SavedAssignment>();
		}

		public void AddAssignmentToRestore(IDomainObject assignment, IEsResult result)
		{
			var savedAssignment = new SavedAssignment(assignment, result);
			// Example: an assignment with an ExternalVariable at its in end and a plain variable
			// at its out end goes to the reference list.
			if (IsReferenceEndpoint(savedAssignment.InExpression) || IsReferenceEndpoint(savedAssignment.OutExpression))
			{
				m_ReferenceAssignmentsToRestore.Add(savedAssignment);
				return;
			}
			m_VariableAssignmentsToRestore.Add(savedAssignment);
		}

		public void RestoreReferenceAssignments()
		{
			if (m_ReferenceAssignmentsToRestore != null)
			{
				RestoreAssignments(m_ReferenceAssignmentsToRestore);
				m_ReferenceAssignmentsToRestore = null;
			}
		}

		public ITypeUpdateService TypeUpdateService {
			get;
		}

		public ICollection<IEsResult> DeletedIOAssignments {
			get;
		}

		public ICollection<IEsResult> ResetValues {
			get;
		}

		public ICollection<IEsResult> ChangedValues {
			get;
		}

		public int PendingIOAssignments {
			get {
				if (m_VariableAssignmentsToRestore == null)
				{
					// Reports 0 after Complete instead of throwing.
					return 0;
				}
				return m_VariableAssignmentsToRestore.Count;
			}
		}

		public IEsResult Update(IDomainObject blockType, IObjectDifference difference)
		{
			// This check runs before argument validation, so a completed procedure throws
			// InvalidOperationException even when the arguments are null.
			CheckComplete();
			if (blockType == null)
			{
				throw new ArgumentNullException("blockType");
			}
			if (difference == null)
			{
				throw new ArgumentNullException("difference");
			}
			DescriptionDestinationOrganizationUnit descriptionDestinationOrganizationUnit;
			if ((descriptionDestinationOrganizationUnit = (difference as DescriptionDestinationOrganizationUnit)) == null)
			{
				// Only DescriptionDestinationOrganizationUnit differences are accepted.
				throw new ArgumentException("Invalid IObjectDifference");
			}
			if (blockType.IsDeleted)
			{
				// Deleted block types and block types that are not organization units return
				// failure results instead of throwing.
				return new EsResult(ResultCode.InvalidObject);
			}
			var organizationUnit = blockType as OrganizationUnit;
			if (organizationUnit == null)
			{
				return new EsResult<IObjectDifference>(ResultCode.InvalidType);
			}
			// This procedure is passed to the update as its context.
			var typeManagerUpdate = new TypeManagerUpdate(organizationUnit, descriptionDestinationOrganizationUnit, this);
			return typeManagerUpdate.Update();
		}

		public IEsResult Complete()
		{
			CheckComplete();
			// A second call to Complete throws, because CheckComplete runs first.
			RestoreAssignments(m_VariableAssignmentsToRestore);
			m_VariableAssignmentsToRestore = null;
			return EsResult.OK;
		}

		private void CheckComplete()
		{
			if (m_VariableAssignmentsToRestore == null)
			{
				throw new InvalidOperationException("ITypeUpdateProcedure has already been completed");
			}
		}

		private void RestoreAssignments(PEArray<SavedAssignment> assignments) {
			foreach( SavedAssignment assignment in assignments )
			{
				var result = assignment.Restore(assignment.InExpression, assignment.OutExpression,
					HookCallContext.TypeUpdate);
				// A failed restore is recorded rather than thrown, and the loop goes on with the
				// remaining assignments.
				if (!((IEsResult)result).IsOK)
				{
					DeletedIOAssignments.Add(assignment.Result);
				}
			}
		}

		/// <summary>
		/// Returns true for a SymbolicReference or an ExternalVariable and false for anything else,
		/// including null.
		/// </summary>
		private static bool IsReferenceEndpoint(Expression expression) {
			if ((expression as SymbolicReference) == null)
			{
				return expression is ExternalVariable;
			}
			return true;
		}

		private sealed class SavedAssignment : BufferedAssignment
		{
			public readonly IEsResult Result;

			/// <summary>
			/// Result keeps the caller's result so that a failed restore can report it in
			/// DeletedIOAssignments.
			/// </summary>
			public SavedAssignment(IDomainObject assignment, IEsResult result) : base((IOAssignment)assignment, false)
			{
				Result = result;
			}
		}
	}
}
