/*
 * Writes test-suite entries to a persistent log that is created lazily on the first Log call. A
 * log creator loaded through the DLC manager creates it, named with the current local time plus
 * the browsable name. After each write the logger checks whether the log is full. If so, it
 * disposes and forgets the log, then raises OnLogFileFull, so the next Log call opens a new file
 * with a fresh timestamp.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.PersistentLogging;
using Siemens.Welrator.Testsuite.Base.Services.Public;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.Testsuite.Base.Services;

[ExcludeFromCodeCoverage]
public class TestsuiteLogger : ITestsuiteLogger
{
    public ILogEntry LastLoggedEntry { get; private set; }
    public string LogFileName
    {
        get
        {
            var currentTime = DateTime.UtcNow;

            // The name is fixed only when WritableLogInstance creates the log. For a browsable
            // name "Run", it reads "yyyy-MM-dd_HH:mm:ss Run" in local time.
            return currentTime.ToLocalTime().ToString("yyyy'-'MM'-'dd'_'HH':'mm':'ss") + " " + m_BrowsableName;
        }
    }
    public string BrowsableName
    {
        get
        {
            return m_BrowsableName;
        }
        set
        {
            m_BrowsableName = value;
        }
    }
    public IDlcManager IDlcManager
    {
        get
        {
            return m_DlcManager;
        }
        set
        {
            m_DlcManager = value;
        }
    }

    public event LogFileFull OnLogFileFull;
    /// <summary>
    /// The DLC manager stays null here, so IDlcManager must be set before the first Log call, or
    /// loading the log creator fails.
    /// </summary>
    public TestsuiteLogger()
    {
        m_BrowsableName = string.Empty;
        m_DlcManager = null;
    }
    public TestsuiteLogger(string browsableName, IDlcManager dlcManager)
    {
        // Null and whitespace-only names are rejected as well as empty ones.
        if (string.IsNullOrEmpty(browsableName?.Trim()))
            throw new ArgumentNullException(nameof(browsableName));

        if (dlcManager == null)
            throw new ArgumentNullException(nameof(dlcManager));

        m_BrowsableName = browsableName;
        m_DlcManager = dlcManager;
    }
    public ILogEntry Log(ILogEntry parentLogEntry, NotificationType notificationType, MultilingualText coreText, string helpUri, ILocationNavigator locationNavigator)
    {
        LogEntryData logEntryData = new LogEntryData(notificationType, coreText)
        {
            ParentEntry = parentLogEntry,
            HelpReference = helpUri,
            LocationNavigator = locationNavigator,
        };

        LastLoggedEntry = WritableLogInstance.Log(logEntryData);

        // The full check runs after writing, so the entry that fills the log is still stored and
        // returned.
        if (((ILog)WritableLogInstance).IsFull)
        {
            // Closing before raising the event means a Log call made from a handler starts a new
            // file.
            Close();

            OnLogFull();
        }

        return LastLoggedEntry;
    }
    private IWriteableLog WritableLogInstance
    {
        get
        {
            if (m_WritableLog is not null)
                return m_WritableLog;

            var logCreator = (ILogCreator)m_DlcManager.Load("Siemens.Automation.CommonServices.PersistentLogging.LogCreator");

            m_WritableLog = logCreator.CreateLog(LogFileName);

            return m_WritableLog;
        }
    }
    public void Close()
    {
        ((IDisposable)m_WritableLog)?.Dispose();
        m_WritableLog = null;
    }
    private void OnLogFull()
    {
        OnLogFileFull?.Invoke(this);
    }

    private string m_BrowsableName;
    private IDlcManager m_DlcManager;
    private IWriteableLog m_WritableLog;
}
