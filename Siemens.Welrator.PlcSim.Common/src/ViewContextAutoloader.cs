/*
 * On attach to a view context, publishes a UiContext and framework services taken from the DLC
 * manager as singletons for later resolution, then names the main window.
 */
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Abstractions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;

namespace Siemens.Welrator.PlcSim.Common
{
    [Annotations.UsedImplicitly]
    internal class ViewContextAutoLoader : IDlc
    {
        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;

            // UiContext throws ArgumentException for a non-view context, so in that case nothing
            // below is registered and Attach does not return.
            UnitySingletonExtension.RegisterSingleton(new UiContext(workingContext));
            var dlcManager = workingContext.DlcManager;
            UnitySingletonExtension.RegisterSingleton(dlcManager);

            // Kept in a local because it is registered and also supplies the idle delay service
            // from its application frame.
            var windowManager = dlcManager.Get<IWindowManager>();
            UnitySingletonExtension.RegisterSingleton(windowManager);
            UnitySingletonExtension.RegisterSingleton(dlcManager.Get<ISynchronizeInvoke>());
            // The bulk service is requested by an explicit name, not by type alone.
            UnitySingletonExtension.RegisterSingleton(dlcManager.Get<IBulkService>("Siemens.Automation.Basics.BulkService"));
            UnitySingletonExtension.RegisterSingleton(dlcManager.Get<ILifelistService>());
            UnitySingletonExtension.RegisterSingleton(dlcManager.Get<ISettingsService>());
            UnitySingletonExtension.RegisterSingleton(dlcManager.Get<ICommandProcessor>());
            // The project manager comes from the context's DlcResolver, not from the DLC manager.
            UnitySingletonExtension.RegisterSingleton(workingContext.DlcResolver.Get<IPrimaryProjectManager>());
            UnitySingletonExtension.RegisterSingleton(windowManager.ApplicationFrame.GetService<Automation.Basics.IdleDelayService.IIdleDelayService>());
            SimplifyTesting(windowManager);
            return true;
        }

        private static void SimplifyTesting(IWindowManager windowManager)
        {
            // Gives the application frame window a fixed Name so it can be located by that name.
            windowManager.ApplicationFrameWindow.Name = "PLCSIM";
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
            return null;
        }

        public PreDetachResults CanUnload { get; }
        /// <summary>
        /// This is the short type name, whereas EditorDisplayer reports its full name.
        /// </summary>
        public string ClassName { get; } = nameof(ViewContextAutoLoader);
        public IWorkingContext WorkingContext { get; private set; }
    }
}
