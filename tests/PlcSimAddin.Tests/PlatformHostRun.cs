using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>
    /// Runs PlatformHost (beside the tests, with the PlcSim registration file) as its own process on a script of the
    /// examples, in a fresh project folder, and returns what it printed. Each run is a new platform: the add-in keeps its
    /// services in one container per process. With compact (PlcSimCompact, or PlcSimPoweredOn to begin behind the licence
    /// check), it is started as the compact program starts it: with the compact side in process and its address (compactUri=);
    /// another group of the example's leaves that address unused. Environment: "NAME=value" for the process.
    /// </summary>
    internal static class PlatformHostRun
    {
        public static string Script(string name, string compact = null, params string[] environment)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string project = Path.Combine(Path.GetTempPath(), "PlcSimAddin.Tests", Path.GetRandomFileName());
            string host = Path.Combine(folder, "PlatformHost.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : host)
            {
                Arguments = (mono ? "\"" + host + "\" " : string.Empty) + "-a PlcSim -p \"" + project + "\" -s \"" + Path.Combine(folder, "PlcSim", name) + "\""
                    + (compact != null ? " -a " + compact + " compactUri=net.pipe://localhost/PLCSIM/" + Path.GetFileName(project) + "/Compact" : string.Empty),
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // The compact side takes its language from the user's culture, which needs a name.
            start.EnvironmentVariables["LANG"] = "en_US.UTF-8";
            // Its own home: Mono's file dialog starts in the folder the user's settings there name (~/.mono/mwf_config), which
            // other programs' runs change and may have deleted since (the dialog then takes no file).
            start.EnvironmentVariables["HOME"] = project + ".home";
            foreach (string variable in environment)
                start.EnvironmentVariables[variable.Substring(0, variable.IndexOf('='))] = variable.Substring(variable.IndexOf('=') + 1);
            // Xvfb without -noreset refuses a connection while it resets after its last client left: a host that could not open the display
            // (at its start, before any command ran) is started again, twice at most.
            for (int attempt = 1; ; attempt++)
            {
                using (Process process = Process.Start(start))
                {
                    var error = process.StandardError.ReadToEndAsync();
                    var output = process.StandardOutput.ReadToEndAsync();
                    if (!process.WaitForExit(300000))
                    {
                        process.Kill();
                        Assert.True(false, "PlatformHost did not end; it printed:" + Environment.NewLine + output.Result + error.Result);
                    }
                    if (attempt < 3 && (output.Result + error.Result).Contains("Could not open display") && !output.Result.Contains("> "))
                        continue;
                    return output.Result + error.Result;
                }
            }
        }
    }
}
