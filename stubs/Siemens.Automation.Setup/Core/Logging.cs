// Stand-in for the setup engine's logging (Setup.Core): MessageSender and the engine log file that the setup GUI writes to.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Siemens.Automation.Setup.Core
{
    public enum LogMessageSeverity
    {
        Private, DebugMore, Debug5, Debug3, Debug, VerboseOnly, Verbose, Fine, VeryLow, Entry, Exit,
        Info, Information, Status, Dialog, Customer, StartSection, EndSection, Sucess,
        Warning, High, Error, Critical, Emergency
    }

    public class LogMessageEventArgs : EventArgs
    {
        public LogMessageEventArgs(string sender, LogMessageSeverity severity, string message, string context)
        {
            Sender = sender;
            Severity = severity;
            Message = message;
            Context = context;
        }

        public string Sender { get; private set; }
        public LogMessageSeverity Severity { get; private set; }
        public string Message { get; private set; }
        public string Context { get; private set; }
    }

    /// <summary>Source of log messages; without a subscriber they go straight to the engine log.</summary>
    public class MessageSender
    {
        private readonly string m_Name;
        private readonly Stack<string> m_Contexts = new Stack<string>();

        public event EventHandler<LogMessageEventArgs> LogMessageEvent;

        public MessageSender()
        {
            m_Name = GetType().Name;
        }

        public MessageSender(object sender)
        {
            m_Name = sender as string ?? (sender != null ? sender.GetType().Name : GetType().Name);
        }

        public void SetContext(string context)
        {
            m_Contexts.Push(context);
        }

        public void RestoreContext()
        {
            if (m_Contexts.Count > 0)
                m_Contexts.Pop();
        }

        public void RaiseLogMessage(string message)
        {
            RaiseLogMessage(LogMessageSeverity.Info, message);
        }

        public void RaiseLogMessage(LogMessageSeverity severity, string message)
        {
            Send(severity, message);
        }

        public void RaiseLogMessage(LogMessageSeverity severity, string message, string detail)
        {
            Send(severity, Join(message, detail));
        }

        public void RaiseLogMessage(LogMessageSeverity severity, string message, string detail, string more)
        {
            Send(severity, Join(Join(message, detail), more));
        }

        public void RaiseLogMessage(Exception ex)
        {
            RaiseLogMessage(LogMessageSeverity.Error, ex);
        }

        public void RaiseLogMessage(LogMessageSeverity severity, Exception ex)
        {
            Send(severity, ex == null ? string.Empty : ex.ToString());
        }

        public static void RaiseLogMessage(string sender, LogMessageSeverity severity, string message, string detail, string method)
        {
            LogFile.GetInstance().Write(sender, severity, Join(message, detail), method);
        }

        private void Send(LogMessageSeverity severity, string message)
        {
            string context = m_Contexts.Count > 0 ? m_Contexts.Peek() : string.Empty;
            EventHandler<LogMessageEventArgs> handler = LogMessageEvent;
            if (handler != null)
                handler(this, new LogMessageEventArgs(m_Name, severity, message, context));
            else
                LogFile.GetInstance().Write(m_Name, severity, message, context);
        }

        private static string Join(string a, string b)
        {
            if (string.IsNullOrEmpty(b)) return a ?? string.Empty;
            if (string.IsNullOrEmpty(a)) return b;
            return a + " " + b;
        }
    }

    /// <summary>The engine log: one text file per setup run, counting errors and warnings.</summary>
    public class LogFile
    {
        private static LogFile s_Instance;
        private readonly object m_Lock = new object();
        private string m_FullPath;

        public static LogFile GetInstance()
        {
            if (s_Instance == null)
                s_Instance = new LogFile();
            return s_Instance;
        }

        /// <summary>Log folder: SIA_LOG_DIR if set, else the temp folder.</summary>
        public static string LogDirectory
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("SIA_LOG_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Path.GetTempPath(), "SiaSetup");
                return dir;
            }
        }

        public string FullPath
        {
            get
            {
                if (m_FullPath == null)
                {
                    Directory.CreateDirectory(LogDirectory);
                    m_FullPath = Path.Combine(LogDirectory, "Setup.log");
                    File.WriteAllText(m_FullPath, string.Empty);
                }
                return m_FullPath;
            }
        }

        public int Errors { get; private set; }
        public int Warnings { get; private set; }

        public void WriteLogMessage(object sender, LogMessageEventArgs e)
        {
            Write(e.Sender, e.Severity, e.Message, e.Context);
        }

        public void Write(string sender, LogMessageSeverity severity, string message, string context)
        {
            lock (m_Lock)
            {
                if (severity >= LogMessageSeverity.Error) Errors++;
                else if (severity == LogMessageSeverity.Warning) Warnings++;
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1,-12} [{2}{3}] {4}{5}",
                    DateTime.Now, severity, sender, string.IsNullOrEmpty(context) ? "" : " " + context, message, Environment.NewLine);
                File.AppendAllText(FullPath, line, Encoding.UTF8);
            }
        }

        public void InstallationFinished()
        {
            Write("LogFile", LogMessageSeverity.Info, "Installation finished", string.Empty);
        }

        public static void ShowLogfile()
        {
            ReadmeManager.Open(GetInstance().FullPath);
        }

        public static void ShowLogDirectory()
        {
            ReadmeManager.Open(Path.GetDirectoryName(GetInstance().FullPath));
        }
    }

    /// <summary>Opens files (readmes, logs) with the desktop's viewer.</summary>
    public class ReadmeManager
    {
        public bool ShowFile(string path, bool wait)
        {
            return Open(path);
        }

        internal static bool Open(string path)
        {
            try
            {
                Process.Start(path);
                return true;
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage("ReadmeManager", LogMessageSeverity.Warning, "Cannot open " + path, ex.Message, "Open()");
                return false;
            }
        }

        /// <summary>Starts a program; returns 0 on success, else a Win32-style error code.</summary>
        public static int LaunchAppAsDesktopUser<TProcessInformation>(string application, string commandLine, string directory,
            bool wait, bool hidden, out TProcessInformation processInformation) where TProcessInformation : struct
        {
            processInformation = default(TProcessInformation);
            try
            {
                string file = application;
                string arguments = commandLine ?? string.Empty;
                if (string.IsNullOrEmpty(file))
                {
                    string cl = arguments.Trim();
                    int end = cl.StartsWith("\"") ? cl.IndexOf('"', 1) : cl.IndexOf(' ');
                    file = end < 0 ? cl.Trim('"') : cl.Substring(0, end).Trim('"');
                    arguments = end < 0 ? string.Empty : cl.Substring(end + 1).Trim();
                }
                ProcessStartInfo info = new ProcessStartInfo(file, arguments) { UseShellExecute = false };
                if (!string.IsNullOrEmpty(directory)) info.WorkingDirectory = directory;
                Process p = Process.Start(info);
                if (wait && p != null) p.WaitForExit();
                return 0;
            }
            catch (Exception ex)
            {
                MessageSender.RaiseLogMessage("ReadmeManager", LogMessageSeverity.Warning, "Cannot start " + (application ?? commandLine), ex.Message, "LaunchAppAsDesktopUser()");
                return 2;
            }
        }
    }
}
