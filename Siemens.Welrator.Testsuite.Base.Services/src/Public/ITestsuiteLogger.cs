/*
 * Declares a named test-suite logger contract. Callers write entries under an optional parent
 * entry, learn from an event when the log file is full, and close the log.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.PersistentLogging;

namespace Siemens.Welrator.Testsuite.Base.Services.Public;

/// <summary>
/// Raised with the logger as sender after a full log has been closed.
/// </summary>
public delegate void LogFileFull(object sender);

public interface ITestsuiteLogger
{
    string LogFileName { get; }
    string BrowsableName { get; set; }
    IDlcManager IDlcManager { get; set; }
    event LogFileFull OnLogFileFull;
    ILogEntry Log(ILogEntry parentLogEntry, NotificationType notificationType, MultilingualText coreText, string helpUri, ILocationNavigator locationNavigator);
    void Close();
}
