/*
 * Runs the setup program end to end in a child mono process and checks what it did. Most tests
 * build a driver script of semicolon-separated "Page:action[:control[:value]]" steps. They pass
 * it, with command-line arguments, to Setup. Setup gives each run its own temporary log folder,
 * waits for the process, and collects four things: the exit code from the last EXIT= line, the
 * whole standard output, the pages named on PAGE lines, and the text of Setup.log. The tests then
 * assert on page order, STATE and VISIBLE lines in the output, and entries in the log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace SetupGui.Tests
{
    /// <summary>
    /// The setup program's jobs, each run in its own process (SetupDriver) against the example
    /// setup descriptions of the engine stand-in; the engine log tells what the setup asked for.
    /// </summary>
    public class SetupJobTests
    {
        /// <summary>
        /// The test assembly's folder, taken from its CodeBase URI as a local path; the child
        /// executable, the working directory and the Example descriptions all resolve against it.
        /// </summary>
        private static readonly string s_Dir = Path.GetDirectoryName(new Uri(typeof(SetupJobTests).Assembly.CodeBase).LocalPath);
        private static readonly string s_Example = Path.Combine(s_Dir, "Example", "Setup.ini");
        /// <summary>
        /// The description the maintenance tests pass; their runs go through the Maintenance page
        /// rather than the language pages alone.
        /// </summary>
        private static readonly string s_Installed = Path.Combine(s_Dir, "Example", "Installed.ini");

        /// <summary>
        /// Presses Next on both language pages, so the steps that follow start on ProductSelection.
        /// </summary>
        private const string ToProductSelection = "SetupLanguage:next;ProductLanguage:next;";
        /// <summary>
        /// Ticks the acceptance box before Next; the navigation test shows Next stays disabled
        /// until it is ticked.
        /// </summary>
        private const string EulaAccepted = "DisplayEula:check:m_cbAccepted;DisplayEula:next;";

        /// <summary>
        /// What one child run produced, read once the process has ended.
        /// </summary>
        private class Run
        {
            public int ExitCode;
            public string Output;
            public string Log;
            public List<string> Pages;
        }

        /// <summary>
        /// Starts the setup with the given driver script and arguments and returns its Run; a run
        /// that does not end within the timeout or never prints EXIT= fails the calling test.
        /// </summary>
        private static Run Setup(string script, params string[] args)
        {
            // A GUID-named folder per run, so no test reads another run's Setup.log.
            string logDir = Path.Combine(Path.GetTempPath(), "SiaSetupTest_" + Guid.NewGuid().ToString("N"));
            // Each argument is wrapped in double quotes, so a path with spaces reaches the setup
            // as one argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(s_Dir, "SetupGui.Tests.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                // Shell execution must be off for output redirection and the environment variables
                // below to apply.
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = s_Dir
            };
            // The child takes its log folder and driver script from the environment, so the
            // arguments stay exactly those the setup sees.
            info.EnvironmentVariables["SIA_LOG_DIR"] = logDir;
            info.EnvironmentVariables["SIA_DRIVER_SCRIPT"] = script ?? string.Empty;
            using (Process p = Process.Start(info))
            {
                // Output is read to its end before waiting, so a child that fills the pipe cannot
                // block on a reader that is not yet reading.
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000), "setup did not end");
                // Lines are trimmed, so "EXIT=1602\r" becomes "EXIT=1602", and Substring(5) then
                // leaves "1602"; the last such line wins.
                string exit = output.Split('\n').Select(l => l.Trim()).LastOrDefault(l => l.StartsWith("EXIT="));
                Assert.True(exit != null, output);
                // With no log file, Log is empty: DoesNotContain checks then pass and Contains
                // checks fail.
                string logFile = Path.Combine(logDir, "Setup.log");
                return new Run
                {
                    ExitCode = int.Parse(exit.Substring(5)),
                    Output = output,
                    Log = File.Exists(logFile) ? File.ReadAllText(logFile) : string.Empty,
                    Pages = output.Split('\n').Where(l => l.StartsWith("PAGE ")).Select(l => l.Substring(5).Trim()).ToList()
                };
            }
        }

        [Fact]
        public void NoArgument_EndsWith1639()
        {
            // Without any description path the setup ends with 1639.
            Assert.Equal(1639, Setup(null).ExitCode);
        }

        [Fact]
        public void FullUi_InstallsChosenProductsIntoChosenFolder()
        {
            // The folder typed into the location box needs the 1500 ms wait before Next, as the
            // navigation test shows Next is re-enabled only after the entry is checked.
            Run run = Setup(ToProductSelection
                + @"ProductSelection:text:m_tbxLocation:C:\Automation\Target;ProductSelection:wait:1500;ProductSelection:next;"
                + EulaAccepted + "Overview:next;Finish:quit", s_Example);

            Assert.Equal(0, run.ExitCode);
            // Only the first five pages are checked in order; Finish need only appear somewhere
            // later.
            Assert.Equal(new[] { "SetupLanguage", "ProductLanguage", "ProductSelection", "DisplayEula", "Overview" }, run.Pages.Take(5));
            Assert.Contains("Finish", run.Pages);
            Assert.Contains(@"Install folder: C:\Automation\Target", run.Log);
            Assert.Contains("Product 'EXAMPLE_ENG' Install: Core=Install, Samples=Install", run.Log);
            Assert.Contains("Product 'EXAMPLE_SIM' Install: Simulation=Install", run.Log);
        }

        [Fact]
        public void FullUi_DescriptionWithoutLanguageOrderStillInstalls()
        {
            // The Example files are copied to a fresh folder, so removing lines never touches the
            // shared description.
            string dir = Path.Combine(Path.GetTempPath(), "SiaNoOrder_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(s_Example)))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            string ini = Path.Combine(dir, "Setup.ini");
            // ReadAllLines finishes before WriteAllLines opens the same file; every line but the
            // OrderSetupLanguage= ones is kept.
            File.WriteAllLines(ini, File.ReadAllLines(ini).Where(l => !l.StartsWith("OrderSetupLanguage=")));

            Run run = Setup(ToProductSelection + "ProductSelection:next;" + EulaAccepted + "Overview:next;Finish:quit", ini);

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("Product 'EXAMPLE_ENG' Install", run.Log);
        }

        [Fact]
        public void ProductLanguage_PlainBundleShowsNoChangeDisabledWarning()
        {
            // Reads the two controls' visibility and then cancels; the exit code is not part of
            // this check.
            Run run = Setup("SetupLanguage:next;ProductLanguage:visible:m_lblWarning;ProductLanguage:visible:m_pictInfo;ProductLanguage:cancel;Finish:quit", s_Example);

            Assert.Contains("VISIBLE ProductLanguage m_lblWarning=False", run.Output);
            Assert.Contains("VISIBLE ProductLanguage m_pictInfo=False", run.Output);
        }

        [Fact]
        public void Maintenance_ModifyAddsTheChosenFeature()
        {
            // On the installed description, clicking m_btnTypical adds Samples; Core, already
            // present, must not appear as a setup unit in any form.
            Run run = Setup("SetupLanguage:next;Maintenance:next;ProductLanguage:next;ProductSelection:click:m_btnTypical;ProductSelection:wait:1500;ProductSelection:next;"
                + EulaAccepted + "Overview:next;Finish:quit", s_Installed);

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("Maintenance", run.Pages);
            Assert.Contains("Installation mode: Modify", run.Log);
            Assert.Contains("Install setup unit 'EXAMPLE_ENG.Samples'", run.Log);
            Assert.DoesNotContain("setup unit 'EXAMPLE_ENG.Core'", run.Log);
        }

        [Fact]
        public void Maintenance_RepairReinstallsAll()
        {
            // Repair goes from Maintenance straight to Overview, as the workflow rule for Repair
            // says, and reinstalls every unit.
            Run run = Setup("SetupLanguage:next;Maintenance:radio:m_rbxRepair;Maintenance:next;Overview:next;Finish:quit", s_Installed);

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("Property REINSTALL=ALL", run.Log);
            Assert.Contains("Repair setup unit 'EXAMPLE_ENG.Core'", run.Log);
        }

        [Fact]
        public void Maintenance_RemoveRemovesAll()
        {
            Run run = Setup("SetupLanguage:next;Maintenance:radio:m_rbxRemove;Maintenance:next;Overview:next;Finish:quit", s_Installed);

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("Property REMOVE=ALL", run.Log);
            Assert.Contains("Remove setup unit 'EXAMPLE_ENG.Core'", run.Log);
        }

        [Fact]
        public void Silent_InstallsWithoutPages()
        {
            // With /qn no PAGE line is printed at all, yet products are installed.
            Run run = Setup(null, s_Example, "/qn");

            Assert.Equal(0, run.ExitCode);
            Assert.Empty(run.Pages);
            Assert.Contains("Product 'EXAMPLE_ENG' Install", run.Log);
        }

        [Fact]
        public void Basic_InstallsThroughProgressToFinish()
        {
            // With /qb pages may show, but never ProductSelection.
            Run run = Setup(null, s_Example, "/qb");

            Assert.Equal(0, run.ExitCode);
            Assert.DoesNotContain("ProductSelection", run.Pages);
            Assert.Contains("Product 'EXAMPLE_SIM' Install", run.Log);
        }

        [Fact]
        public void Record_WritesTheChoicesIntoTheRecordFile()
        {
            // The record file is named by typing its path into the SaveRecordMode location box.
            string file = Path.Combine(Path.GetTempPath(), "SiaRecord_" + Guid.NewGuid().ToString("N") + ".ini");
            Run run = Setup(ToProductSelection + "ProductSelection:next;" + EulaAccepted + "Overview:next;"
                + "SaveRecordMode:text:m_tbxLocation:" + file + ";SaveRecordMode:wait:500;SaveRecordMode:save;SaveRecordMode:quit", s_Example, "/record");

            Assert.True(File.Exists(file), run.Output);
            string record = File.ReadAllText(file);
            // The default folder is recorded because the script never changed it; Docs, not
            // chosen, is absent, and nothing is installed while recording.
            Assert.Contains(@"InstallDir=C:\Program Files\Example\Automation", record);
            Assert.Contains("EXAMPLE_ENG.Samples=1", record);
            Assert.DoesNotContain("EXAMPLE_ENG.Docs", record);
            Assert.DoesNotContain("Install setup unit", run.Log);
        }

        [Fact]
        public void Play_InstallsWhatTheRecordFileSays()
        {
            string file = Path.Combine(Path.GetTempPath(), "SiaPlay_" + Guid.NewGuid().ToString("N") + ".ini");
            // A record with only Core and Docs of EXAMPLE_ENG: the log must list exactly those two
            // features and no EXAMPLE_SIM install.
            File.WriteAllText(file, "[Configuration]\nInstallDir=C:\\Played\nProductLanguages=1033\n[Features]\nEXAMPLE_ENG.Core=1\nEXAMPLE_ENG.Docs=1\n");
            Run run = Setup(null, s_Example, "/play", file);

            Assert.Equal(0, run.ExitCode);
            Assert.Contains(@"Install folder: C:\Played", run.Log);
            Assert.Contains("Product 'EXAMPLE_ENG' Install: Core=Install, Docs=Install", run.Log);
            Assert.DoesNotContain("EXAMPLE_SIM' Install", run.Log);
        }

        [Fact]
        public void Navigation_InvalidFolderAndUnacceptedEulaKeepNextDisabled()
        {
            // Three folder entries are tried: relative, a bare drive root and C:\Valid. Each is
            // followed by a wait and a STATE probe, and only the last must enable Next. The EULA
            // page is then probed before and after ticking.
            Run run = Setup(ToProductSelection
                + "ProductSelection:text:m_tbxLocation:relative\\folder;ProductSelection:wait:1500;ProductSelection:state;"
                + "ProductSelection:text:m_tbxLocation:C:\\;ProductSelection:wait:1500;ProductSelection:state;"
                + "ProductSelection:text:m_tbxLocation:C:\\Valid;ProductSelection:wait:1500;ProductSelection:state;ProductSelection:next;"
                + "DisplayEula:state;DisplayEula:check:m_cbAccepted;DisplayEula:state;DisplayEula:next;Overview:cancel;Finish:quit", s_Example);

            // STATE lines in the order printed, so the five expected entries also check their
            // sequence.
            List<string> states = run.Output.Split('\n').Where(l => l.StartsWith("STATE ")).Select(l => l.Trim()).ToList();
            Assert.Equal(new[]
            {
                "STATE ProductSelection Next=False", "STATE ProductSelection Next=False", "STATE ProductSelection Next=True",
                "STATE DisplayEula Next=False", "STATE DisplayEula Next=True"
            }, states);
            // Cancelling on Overview ends with 1602 and installs no unit.
            Assert.Equal(1602, run.ExitCode);
            Assert.DoesNotContain("Install setup unit", run.Log);
        }

        [Fact]
        public void Eula_CollectiveThenSingleLicenseCanBothBeAccepted()
        {
            string ini = Path.Combine(Path.GetDirectoryName(s_Example), "TwoLicenses.ini");
            // Adds a second license line with accept mode 2 after the first one; the replacement
            // only takes effect where that line ends in a bare newline.
            File.WriteAllText(ini, File.ReadAllText(s_Example).Replace("terms;1;0\n", "terms;1;0\n1033_Single=License.rtf;Single terms;2;0\n"));

            // The collective license is accepted first, then row 1 of the list is selected and its
            // own box ticked, after which Next must be enabled.
            Run run = Setup(ToProductSelection + "ProductSelection:next;DisplayEula:check:m_cbAccepted;DisplayEula:select:m_lvEulaList:1;"
                + "DisplayEula:check:m_cbAccepted;DisplayEula:state;DisplayEula:next;Overview:cancel;Finish:quit", ini);

            Assert.Contains("STATE DisplayEula Next=True", run.Output);
        }
    }
}
