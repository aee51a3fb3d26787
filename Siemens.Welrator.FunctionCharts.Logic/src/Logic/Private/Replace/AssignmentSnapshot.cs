/*
 * Exposes a buffered copy of an I/O assignment through IAssignmentSnapshot, built with the source
 * on the non-cloud side, so the assignment can be recreated later against a new expression and
 * partner.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.TypeManagement;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace
{
    /// <seealso cref="Siemens.Welrator.FunctionCharts.Logic.Private.Replace.BufferedAssignment" />
    /// <seealso cref="Siemens.Welrator.FunctionCharts.Logic.Interfaces.IAssignmentSnapshot" />
    internal sealed class AssignmentSnapshot : BufferedAssignment, IAssignmentSnapshot
    {
        public AssignmentSnapshot(IOAssignment assignment)
            : base(assignment, false)
        {
        }

        IDomainObject IAssignmentSnapshot.OriginalAssignment => OriginalAssignment;
        /// <summary>
        /// The base is built with sourceInCloud false, so OutExpression is the side whose state was
        /// saved as the source, and it is reported as the original source.
        /// </summary>
        IDomainObject IAssignmentSnapshot.OriginalSource => OutExpression;
        IDomainObject IAssignmentSnapshot.OriginalSink => InExpression;

        ICreationResult IAssignmentSnapshot.Restore(IDomainObject expressionToBeAssigned, object partner)
        {
            return Restore(expressionToBeAssigned as Expression, partner, HookCallContext.Internal);
        }
    }
}
