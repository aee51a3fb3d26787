// The compact view's side of the PlcSim add-in, in this process: the platform is started by the compact program, which
// tells it its service's address (compactUri=). Mono's named pipes carry no calls, so the example hands the project
// view that program's own service object (058 CompactService from its container) under that address.
using PlcSim.Interproc;
using PlcSim.Interproc.Util;
using Siemens.Automation.Basics;

namespace PlatformHost.PlcSim
{
    public class CompactSide : IDlc
    {
        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload { get; }
        private static string Uri => Siemens.Welrator.PlcSim.BusinessLogic.CompactServiceUri.Get();

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            // Started without the compact program (no compactUri=), there is no compact side.
            if (Uri != null)
            {
                ServiceConnector<ICompact>.InProcess[Uri] = global::PlcSim.Compact.Ioc.Resolve<global::PlcSim.Compact.Service.CompactService>();
            }
            return true;
        }

        /// <summary>Then the add-in's window handler starts, which connects to it.</summary>
        public void PostAttach()
        {
            if (Uri != null)
            {
                WorkingContext.DlcManager.Load(Siemens.Welrator.PlcSim.Application.CommandHandlers.WindowHandler.DlcId);
            }
        }

        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }
}
