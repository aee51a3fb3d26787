// Stand-in for the engineering platform's project manager (outside host), as the AutomationInterface add-in (082)
// loads it: the platform's projects are the ones its host opened, so opening one by its path gives none here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.ProjectManager
{
    public class TiaProjectManager : ServiceDlc, ITiaProjectManager
    {
        public IEnumerable<ITiaProject> OpenedProjects
        {
            get { return Enumerable.Empty<ITiaProject>(); }
        }

        public event EventHandler<CancelEventArgs> Opening;

        public ITiaProject OpenProject(OpenProjectParams parameters)
        {
            return null;
        }
    }
}
