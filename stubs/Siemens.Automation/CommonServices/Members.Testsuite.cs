// Stand-in for the engineering platform's persistent logging (Siemens.Automation.CommonServices.PersistentLogging,
// outside host): a log is a text file of the project's "Logs" folder (the working folder without a project), one line
// per entry: its kind and its text, indented below its parent entry.
using System;
using System.IO;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices.PersistentLogging
{
    public class StandardLogCreator : ServiceDlc, ILogCreator
    {
        public IWriteableLog CreateLog(string name)
        {
            string folder = Path.Combine((WorkingContext.DlcManager.Load("Siemens.Automation.ObjectFrame.CorePersistence") as ObjectFrame.CorePersistence)?.ProjectPath ?? Environment.CurrentDirectory, "Logs");
            Directory.CreateDirectory(folder);
            return new FileLog(Path.Combine(folder, string.Join("_", name.Split(Path.GetInvalidFileNameChars())) + ".log"));
        }

        private sealed class FileLog : IWriteableLog, IDisposable
        {
            private readonly string m_Path;

            public FileLog(string path) { m_Path = path; }

            public bool IsFull => false;

            public ILogEntry Log(LogEntryData data)
            {
                var entry = new Entry(data);
                int depth = 0;
                for (IMessageCell parent = entry.ParentMessage; parent != null; parent = parent.ParentMessage) depth++;
                File.AppendAllText(m_Path, new string(' ', 2 * depth) + data.NotificationType + ": " + data.CoreText.ToString() + Environment.NewLine);
                return entry;
            }

            public void Dispose() { }
        }

        /// <summary>A log entry is a message cell below its parent entry.</summary>
        private sealed class Entry : MessageCell, ILogEntry
        {
            private readonly MultilingualText m_Text;

            public Entry(LogEntryData data) : base("PersistentLogging", data.CoreText.ToString(), MessageClass.Information, null, data.ParentEntry)
            {
                m_Text = data.CoreText;
            }

            ILogEntry ILogEntry.ParentMessage => ParentMessage as ILogEntry;
            MultilingualText ILogEntry.Text => m_Text;
        }
    }
}
