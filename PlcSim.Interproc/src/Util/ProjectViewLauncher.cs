using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace PlcSim.Interproc.Util
{
    /// <summary>
    /// Starts the project view: the engineering platform beside this program, told where the
    /// compact view's service listens (the project view reads "-compactUri=").
    /// </summary>
    public static class ProjectViewLauncher
    {
        private const string PortalBinary = "Siemens.Automation.Portal.exe";

        public static Process Launch(string compactUri, bool showSplashScreen)
        {
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var startInfo = new ProcessStartInfo
            {
                FileName = Path.Combine(directory, PortalBinary),
                Arguments = "-compactUri=" + compactUri + (showSplashScreen ? "" : " -nosplashscreen"),
                UseShellExecute = false
            };
            return Process.Start(startInfo);
        }
    }
}
