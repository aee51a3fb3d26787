// Stand-in for the engineering platform's routing of a copy (Siemens.Automation.CommonServices, outside host): objects
// that the focused view shows as rows of its domain grid are copied by that grid (its rows and their text).
using System;
using System.Linq;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    public partial class StandardClipboardService
    {
        private static bool FocusedGridTakes(ICommand command)
        {
            return command.CommandObjects.Cast<object>().All(o => Service<DomainServices.IDomainGridObject>(o) != null)
                && CommandProcessor.FocusedTarget(command.WorkingContext, command) != null;
        }
    }
}
