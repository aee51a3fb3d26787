using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace PlcSim.Interproc
{
    /// <summary>
    /// A service log: each line goes to a file in the temp folder and into a buffer of the last
    /// lines, which a crash report can show.
    /// </summary>
    public class Log
    {
        private const int BufferLength = 200;
        private readonly Queue<string> Buffer = new Queue<string>();
        private readonly string FilePath;

        public Log(string fileName)
        {
            FilePath = Path.Combine(Path.GetTempPath(), fileName);
        }

        /// <summary>
        /// Writes the entry now and the exit when the result is disposed.
        /// </summary>
        public IDisposable Method(string message = "", [CallerMemberName] string method = "")
        {
            Write(method + " >" + message);
            return new Exit(() => Write(method + " <"));
        }

        public void Exception(Exception e, [CallerMemberName] string method = "")
        {
            Write(method + " ! " + e);
        }

        /// <summary>
        /// Runs the action; an exception it throws is logged and goes no further.
        /// </summary>
        public void ExecuteWithExceptionTracing(Action action, [CallerMemberName] string method = "")
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception(e, method);
            }
        }

        public IEnumerable<string> GetBuffer()
        {
            lock (Buffer)
            {
                return Buffer.ToArray();
            }
        }

        private void Write(string text)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text;
            lock (Buffer)
            {
                Buffer.Enqueue(line);
                if (Buffer.Count > BufferLength)
                {
                    Buffer.Dequeue();
                }
                try
                {
                    File.AppendAllText(FilePath, line + Environment.NewLine);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        private class Exit : IDisposable
        {
            private Action OnExit;

            public Exit(Action onExit)
            {
                OnExit = onExit;
            }

            public void Dispose()
            {
                OnExit?.Invoke();
                OnExit = null;
            }
        }
    }
}
