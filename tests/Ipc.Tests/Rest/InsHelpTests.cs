/*
 * Runs InsHelp.exe under Mono with a source folder and checks three things: it finds the install
 * path in the machine registry, replaces the help files there and writes its setup log. The log
 * folder is created first. The registry key is removed in finally, even when the program fails.
 */
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Ipc.Tests.Rest
{
    /// <summary>
    /// 089 started as the setup does (mono InsHelp.exe srcDir) against Mono's machine registry;
    /// MONO_IOMAP=all maps the install path's \Help and the log C:\ProgramData\Siemens\Automation\
    /// Logfiles\Setup\IPC_Help.log (the folder the setup creates); Mono keeps only the log's last line.
    /// </summary>
    public class InsHelpTests
    {
        private const string Installed = @"SOFTWARE\Siemens\Automation\_InstalledSW\Global\ICC64";

        [Fact]
        public void ReplacesTheHelpFilesInTheInstalledPath_AndLogs()
        {
            using (var program = new MonoProgram())
            {
                program.Dir("C:", "ProgramData", "Siemens", "Automation", "Logfiles", "Setup");
                var install = program.Dir("ICC");
                var help = program.Dir("ICC", "Help");
                var source = program.Dir("patch");
                File.WriteAllText(Path.Combine(help, "old.chm"), "old");
                File.SetAttributes(Path.Combine(help, "old.chm"), FileAttributes.ReadOnly);
                File.WriteAllText(Path.Combine(help, "keep.txt"), "keep");
                File.WriteAllText(Path.Combine(source, "ICC_en.chm"), "new en");
                File.WriteAllText(Path.Combine(source, "ICC_de.chm"), "new de");
                // The Path value is where the program looks for the Help folder it updates.
                using (var key = Registry.LocalMachine.CreateSubKey(Installed))
                    key.SetValue("Path", install);
                try
                {
                    // The source path is quoted so it stays one argument even when it holds
                    // spaces.
                    program.Start("InsHelp.exe", "\"" + source + "\"", true);
                    Assert.True(program.WaitForExit());
                }
                finally
                {
                    Registry.LocalMachine.DeleteSubKeyTree(Installed, false);
                }

                // The read-only old.chm is gone, keep.txt is untouched and both new files are in
                // place, so only the .chm files were replaced.
                Assert.Equal(new[] { "ICC_de.chm", "ICC_en.chm", "keep.txt" },
                    Directory.GetFiles(help).Select(Path.GetFileName).OrderBy(n => n).ToArray());
                Assert.Equal("new en", File.ReadAllText(Path.Combine(help, "ICC_en.chm")));
                var log = program.ReadFile("C:/ProgramData/Siemens/Automation/Logfiles/Setup/IPC_Help.log");
                Assert.Contains("copy files: ICC_", log);
            }
        }
    }
}
