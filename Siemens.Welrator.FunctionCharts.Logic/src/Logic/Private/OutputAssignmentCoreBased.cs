/*
 * Output assignment whose core target comes from its source, falling back to its sink; with
 * neither, it returns null.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private {
    using Siemens.Automation.ObjectFrame;

    internal sealed class OutputAssignmentCoreBased : IOAssignment {
        public override ICoreObject GetCoreTarget() {
            var target = GetSource() ?? GetSink();

            if (target == null) {
                return null;
            }

            return target.GetCoreTarget();
        }
    }
}
