/*
 * Starts the help viewer as a separate process from the folder holding this assembly, passing the
 * configured language id. While a previously started viewer is still running, no second one is
 * opened.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace PlcSim.Compact.Service
{
    public class HelpDisplay
    {
        readonly AppSettings AppSettings;
        private Process HelpProcess;

        public HelpDisplay(AppSettings appSettings)
        {
            AppSettings = appSettings;
        }

        private string GetExecutingDirectory()
        {
            // CodeBase is a file URI. Its escaped path is unescaped so that encoded characters
            // such as %20 become ordinary characters again before the directory is taken.
            var builder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(Uri.UnescapeDataString(builder.Path));
        }

        public void ShowHelp()
        {
            try
            {
                // Returns while the last viewer is still running. Once it has exited, a new one is
                // started.
                if (HelpProcess != null && HelpProcess.HasExited == false)
                {
                    return;
                }

                var lang = AppSettings.LanguageId;
                
                string helpBinary = "Siemens.Automation.Portal.exe";
                string bootstrapper = "Siemens.Automation.Help.Viewer.Impl.UI:Siemens.Automation.Help.Viewer.Impl.UI.HelpViewerBootStrapper";
                string arguments = "-bootstrapper=" + bootstrapper + " -lang=" + lang + " -helpApplicationFrame=HelpApplicationFrame -Topic=\"\" -nosplashscreen";

                var si = new ProcessStartInfo
                {
                    CreateNoWindow = false,
                    UseShellExecute = true,
                    FileName = GetExecutingDirectory() + @"\" + helpBinary,
                    Arguments = arguments,
                };

                // Every failure, such as a missing executable or a start error, is caught and
                // dropped, so the help simply does not open.
                HelpProcess = Process.Start(si);
            }
            catch (Exception)
            {
            }
        }
    }
}
