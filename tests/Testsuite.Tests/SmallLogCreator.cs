using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Testsuite.Tests
{
    /// <summary>
    /// Logs in memory, registered in place of the standard log creator by the tests of a full log (Testsuite.Tests and
    /// Testsuite.AppTest.Tests); the first log is full at its fourth entry.
    /// </summary>
    internal sealed class SmallLogCreator : ServiceDlc, ILogCreator, IWriteableLog, IDisposable
    {
        internal static readonly List<List<ILogEntry>> Logs = new List<List<ILogEntry>>();

        public IWriteableLog CreateLog(string name)
        {
            Logs.Add(new List<ILogEntry>());
            return this;
        }

        public bool IsFull => Logs.Count == 1 && Logs[0].Count == 4;

        public ILogEntry Log(LogEntryData data)
        {
            var entry = new Entry(data);
            Logs[Logs.Count - 1].Add(entry);
            return entry;
        }

        public void Dispose()
        {
        }

        private sealed class Entry : MessageCell, ILogEntry
        {
            private readonly MultilingualText m_Text;

            public Entry(LogEntryData data) : base("Log", data.CoreText.ToString(), MessageClass.Information, null, data.ParentEntry)
            {
                m_Text = data.CoreText;
            }

            ILogEntry ILogEntry.ParentMessage => ParentMessage as ILogEntry;
            MultilingualText ILogEntry.Text => m_Text;
        }
    }
}
