using System;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Engine;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;
using System.Reflection;
using System.Threading;

namespace Siemens.Automation.Setup.Sia.Gui
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            String[] Args = System.Environment.GetCommandLineArgs();
            // The first element of GetCommandLineArgs is always the executable path, so a length
            // of at least 2 means one real argument was given.
            if (Args == null || Args.Length < 2) //ExeName is always passed, so a 2nd arg (e.g. config.xml) is required
            {
                // The process stops with 1639 before any handlers, visual styles or engine start,
                // and nothing is logged.
                System.Environment.ExitCode = 1639;
                return;
            }

            // The resolver is attached before any engine type is used, so the assembly loads that
            // Main triggers can already be answered by it.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            //Eventhandlers for exception handling
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            // Enabling Window's XP visual effects before any controls are created
            Application.EnableVisualStyles();
            // These two calls must come before any window is created, or Windows Forms ignores
            // them or throws.
            Application.SetCompatibleTextRenderingDefault(true);

            BusinessLogic businessLogic = BusinessLogic.Instance();
            if (businessLogic.Initialize())
            {
                businessLogic.StartInstall();
            }

            //Only if there is no other ExitCode (1602) we overwrite it with the Result of the installerengine 
            if (System.Environment.ExitCode == (int)Installer.ExitCode.Success)
            {

                int sn1ExitCode = InstallerResult.GetExitCode(Installer.Result);
                System.Environment.ExitCode = sn1ExitCode;
                MessageSender.RaiseLogMessage("Program", LogMessageSeverity.Info, String.Format("Setting ExitCode to: {0} - {1}", System.Environment.ExitCode, sn1ExitCode),
                            String.Empty, "Main()");
            }
            MessageSender.RaiseLogMessage("Program", LogMessageSeverity.Info, "Exit Main() with global errorcode=" + System.Environment.ExitCode.ToString(),
                        string.Empty, "Main()");

            Installer.WriteExitCodeIntoSummaryLog("Exit installation with global errorcode", System.Environment.ExitCode);

            //Wenn Silence Install wirklich ein sicheres Update gewesen ist (mit vorhandenem Default Ini-File),
            //dann hier den Cache nicht neu erstellen. Das macht beim Silence Install jeden Update-Test zunichte.
            //Hier den ExitCodeBereich auf die Default Installation eingrenzen!!!
            bool bisAddOn = false;
            // Only a safe update or an XGF upgrade passes false to Cleanup. Every other exit code,
            // failures included, passes true.
            if ((System.Environment.ExitCode != (int)Installer.ExitCode.SafeUpdate) && (System.Environment.ExitCode != (int)Installer.ExitCode.XGFUpgrade))
                bisAddOn = true;
            Installer.Cleanup(bisAddOn);
        }
        /// <summary>
        /// Resolves the setup <see cref="Assembly"/>.
        /// </summary>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only the simple name is compared, so a request with any version or public key token
            // still gets the assembly that is already loaded.
            AssemblyName name = new AssemblyName(args.Name);
            //#Info: Load from path does not match the appropriate  assemblyname => Load from Name
            if (name.Name == "Setup.Core")
            {
                return typeof(Siemens.Automation.Setup.Core.CVersion).Assembly;
            }
            //#Info: Load from path does not match the appropriate  assemblyname => Load from Name
            if (name.Name == "Sia.Engine")
            {
                return typeof(Siemens.Automation.Setup.Sia.Engine.Installer).Assembly;
            }
            //#Info: Load from path does not match the appropriate  assemblyname => Load from Name
            if (name.Name == "SIA2")
            {
                return typeof(Siemens.Automation.Setup.Sia.Gui.Controls.Install.BaseInstallCtrl).Assembly;
            }
            // Returning null lets the runtime go on with its normal failure for any assembly not
            // listed here.
            return null;
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            //#Info: Will be called only for exceptions caused by Main;
            //therefore the exit taskes are done in both processes Main and Application_ThreadException
            ExitProgramWhileExeption((Exception)e.ExceptionObject);
        }

        /// <summary>
        /// Handles the ThreadException event of the Application control.
        /// </summary>
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            //#Info: Will be called only for exceptions caused by Threads;
            //therefore the exit taskes are done in both processes Main and Application_ThreadException
            ExitProgramWhileExeption(e.Exception);
        }

        /// <summary>
        /// The fatal code is set before Application.Exit, so Main's later check sees a non-success
        /// code and does not overwrite it.
        /// </summary>
        private static void ExitProgramWhileExeption(Exception ex)
        {
            try
            {
                if (ex != null)
                {
                    MessageSender ms = new MessageSender("FatalError");
                    ms.SetContext("UnhandledException occured");
                    ms.RaiseLogMessage(LogMessageSeverity.Error, ex);

                    if (ex.InnerException != null)
                    {
                        ms.RaiseLogMessage(LogMessageSeverity.Error, ex.InnerException.Message);
                        ms.RaiseLogMessage(LogMessageSeverity.Error, ex.InnerException.GetType().FullName);
                        ms.RaiseLogMessage(LogMessageSeverity.Error, ex.InnerException.Source);
                        ms.RaiseLogMessage(LogMessageSeverity.Error, ex.InnerException.StackTrace);
                    }

                    System.Environment.ExitCode = (int)Installer.ExitCode.Internal_Fatal_Error;
                    //Silence install anhalten bzw. abschießen!!
                    if ((Installer.CommandLine != null) && (Installer.CommandLine.UnattendedMode == true))
                        System.Environment.Exit((int)Installer.ExitCode.Internal_Fatal_Error);
                }
            }
            finally
            {
                // The finally block makes the message loop stop even when logging the exception
                // throws.
                Application.Exit();
            }
        }
    }
}
