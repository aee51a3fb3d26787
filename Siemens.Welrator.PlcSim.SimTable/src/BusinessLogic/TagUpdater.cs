/*
 * Component loaded through the IDlc lifecycle; attaching it activates the simulation table row
 * updater and stores the working context. The other lifecycle methods do nothing.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    [UsedImplicitly]
    public class TagUpdater : IDlc
    {
        public bool Attach(IWorkingContext workingContext)
        {
            // The row updater is activated before the context is stored, and attaching always
            // reports success.
            Ioc.Resolve<SimTableRowUpdater>().Activate();
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            // Cloning returns null rather than a copy.
            return null;
        }

        public PreDetachResults CanUnload => PreDetachResults.PreDetachOK;

        public string ClassName => GetType().ToString();

        public IWorkingContext WorkingContext { get; private set; }
    }
}
