using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>The application test's jobs from PlatformHost on the example scripts (examples/PlatformHost/ApplicationTest).</summary>
    public class JobTests
    {
        [Fact]
        public void CreateTestcaseEndsInTheLicenceFeedback()
        {
            string output = Script("create.txt");

            Assert.Contains("> Testsuite.ApplicationTest.CreateTestcase @Tests" + Environment.NewLine + "result: PartialSuccessful", output);
            Assert.Contains("No valid licence for Testsuite", output);
        }

        /// <summary>
        /// Runs PlatformHost (beside the tests, with the registration files) as its own process on a script, in a fresh
        /// project folder named Project, and returns what it printed.
        /// </summary>
        private static string Script(string name)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string project = Path.Combine(Path.GetTempPath(), "Testsuite.AppTest.Tests", Path.GetRandomFileName(), "Project");
            string host = Path.Combine(folder, "PlatformHost.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : host)
            {
                Arguments = (mono ? "\"" + host + "\" " : string.Empty) + "-p \"" + project + "\" -s \"" + Path.Combine(folder, "ApplicationTest", name) + "\"",
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), "PlatformHost did not end");
                return output + error.Result;
            }
        }
    }
}
