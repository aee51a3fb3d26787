/*
 * Input assignment whose merge id combines its micro object's host Guid, its local id and whether
 * it is marked as new.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private {
    using Siemens.Automation.MicroFrame;

    internal sealed class InputAssignmentMicroBased : IOAssignment {
        public override DomainMergeId GetMergeId() {
            IMicroObject microObject = MicroObject;
            return new MicroImplementation.MergeId(microObject.Host.Guid, microObject.LocalId, DomainHelper.IsMarkedAsNewObject(this));
        }
    }
}
