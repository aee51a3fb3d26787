/*
 * Input assignment whose core target comes from its sink, falling back to its source; with
 * neither, it returns null.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private {
    using Siemens.Automation.ObjectFrame;

    internal sealed class InputAssignmentCoreBased : IOAssignment {
        public override ICoreObject GetCoreTarget() {
            var target = GetSink() ?? GetSource();

            if (target == null) {
                return null;
            }

            return target.GetCoreTarget();
        }
    }
}
