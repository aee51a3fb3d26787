using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Ipc.Tests.Rest
{
    /// <summary>
    /// Starts one of the console programs (copied next to the tests) under Mono in a working folder
    /// of its own. Without MONO_IOMAP a Windows log path (C:\...\x.log) is one file of that name
    /// there; with MONO_IOMAP=all it is the file under the folders C:/... (Mono then reports it as
    /// missing, so a program that appends keeps only its last line).
    /// </summary>
    internal sealed class MonoProgram : IDisposable
    {
        public readonly string WorkDir;
        private Process _process;

        public MonoProgram()
        {
            WorkDir = Path.Combine(Path.GetTempPath(), "ipc-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkDir);
        }

        public string Dir(params string[] parts)
        {
            var dir = Path.Combine(WorkDir, Path.Combine(parts));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public void Start(string exe, string arguments, bool iomap = false)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + arguments)
            {
                WorkingDirectory = WorkDir,
                UseShellExecute = false,
            };
            info.EnvironmentVariables.Remove("MONO_IOMAP");
            if (iomap)
                info.EnvironmentVariables["MONO_IOMAP"] = "all";
            _process = Process.Start(info);
        }

        /// <summary>
        /// True when the program ended within the time.
        /// </summary>
        public bool WaitForExit(int milliseconds = 60000)
        {
            return _process.WaitForExit(milliseconds);
        }

        /// <summary>
        /// The text of a file in the working folder, "" when there is none. Read through cat, since
        /// with MONO_IOMAP in this process a name holding backslashes would be mapped to folders.
        /// </summary>
        public string ReadFile(string name)
        {
            var info = new ProcessStartInfo("cat", "'" + name + "'")
            {
                WorkingDirectory = WorkDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var cat = Process.Start(info))
            {
                var text = cat.StandardOutput.ReadToEnd();
                cat.WaitForExit();
                return text;
            }
        }

        /// <summary>
        /// Waits until the file holds the text; false when it does not within the time.
        /// </summary>
        public bool WaitForText(string file, string text, int milliseconds = 60000)
        {
            for (var waited = 0; waited < milliseconds; waited += 200)
            {
                if (ReadFile(file).Contains(text))
                    return true;
                Thread.Sleep(200);
            }
            return false;
        }

        public bool HasExited { get { return _process.HasExited; } }

        public void Dispose()
        {
            if (_process != null && !_process.HasExited)
                _process.Kill();
            try { Directory.Delete(WorkDir, true); } catch (IOException) { }
        }
    }
}
