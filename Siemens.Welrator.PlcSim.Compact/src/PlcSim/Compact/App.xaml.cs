/*
 * Startup calls S7onlinx.TrySwitchOn before the container-resolved OnAppStart handler gets the
 * startup arguments, and exit calls TrySwitchOff before the base exit handling.
 */
namespace PlcSim.Compact
{
    using System.Windows;

    public partial class App : Application
    {
        private App()
        {
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            Siemens.Welrator.PlcSim.Compact.S7onlinx.TrySwitchOn();
            Ioc.Resolve<OnAppStart>().OnStartup(e);
            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Siemens.Welrator.PlcSim.Compact.S7onlinx.TrySwitchOff();
            base.OnExit(e);
        }

        /// <summary>
        /// When the Windows session ends, the ShutdownDelay service is asked to wait on the project
        /// view; the event is never cancelled here.
        /// </summary>
        private void App_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            Ioc.Resolve<Siemens.Welrator.PlcSim.Compact.Service.ShutdownDelay>().WaitOnProjectView();
        }
    }
}
