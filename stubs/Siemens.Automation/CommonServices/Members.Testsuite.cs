// Stand-in for the engineering platform's persistent logging (outside host): the log creator the test suite's loggers
// load ("Siemens.Automation.CommonServices.PersistentLogging.LogCreator"). A log is a text file in the project's Logs
// folder, one line per entry ("<notification>: <text>"), indented under its parent entry.
using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.CommonServices.PersistentLogging
{
    /// <summary>Creates the logs of the project the working context holds.</summary>
    public partial class LogCreator : ServiceDlc, ILogCreator
    {
        public IWriteableLog CreateLog(string name)
        {
            var persistence = WorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence") as ICorePersistence;
            string folder = Path.Combine(persistence.ProjectPath, "Logs");
            Directory.CreateDirectory(folder);
            return new FileLog(Path.Combine(folder, new string(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) || c == ':' ? '-' : c).ToArray()) + ".log"));
        }
    }

    /// <summary>A log written to a text file as its entries come.</summary>
    public sealed partial class FileLog : IWriteableLog, IDisposable
    {
        private readonly StreamWriter m_Writer;

        public FileLog(string path)
        {
            Path = path;
            m_Writer = new StreamWriter(path, true);
        }

        public string Path { get; }
        public bool IsFull => false;

        public ILogEntry Log(LogEntryData data)
        {
            var entry = new LogEntry(data);
            int depth = 0;
            for (ILogEntry parent = data.ParentEntry; parent != null; parent = parent.ParentMessage)
            {
                depth++;
            }
            m_Writer.WriteLine(new string(' ', 2 * depth) + data.NotificationType + ": " + data.CoreText);
            m_Writer.Flush();
            return entry;
        }

        public void Dispose() => m_Writer.Dispose();
    }

    /// <summary>An entry of a log: a message cell under its parent entry.</summary>
    public sealed partial class LogEntry : MessageCell, ILogEntry
    {
        public LogEntry(LogEntryData data)
            : base("PersistentLogging", data.CoreText?.ToString(), data.NotificationType == NotificationType.Error ? MessageClass.Error
                  : data.NotificationType == NotificationType.Warning ? MessageClass.Warning : MessageClass.Information,
                  new MessageCellParameters(data.LocationNavigator), data.ParentEntry)
        {
            Data = data;
        }

        public LogEntryData Data { get; }
        ILogEntry ILogEntry.ParentMessage => Data.ParentEntry;
        MultilingualText ILogEntry.Text => Data.CoreText;
    }
}
