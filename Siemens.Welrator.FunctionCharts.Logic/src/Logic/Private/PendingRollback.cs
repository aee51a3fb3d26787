/*
 * Reports a commit that happened after an error should have forced a rollback. Outside test mode,
 * Monitor creates an instance that subscribes to Update and Read notifications on the environment
 * root object and stamps an abort attribute on it. The Update handler only removes both
 * subscriptions. The Read handler logs an error and throws with the original exception attached.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  using Siemens.Automation.ObjectFrame;
  using Siemens.Automation.ObjectFrame.Notification;
  using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
  using Siemens.Welrator.FunctionCharts.Logic.Common;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
  using System;

  /// <summary>
  /// Watching that observes, whether a rollback happened eventually even though the
  ///    transaction was still marked as committing.
  /// </summary>
  internal sealed class PendingRollback {
    private readonly INotificationService m_NotService;
    private readonly Exception m_Exception;
    private readonly string m_FileName;
    private readonly string m_CallerName;
    private NotificationId m_UpdateNotId;
    private NotificationId m_ReadNotId;

    private PendingRollback(INotificationService notService, Exception exception, string fileName, string callerName) {
      m_NotService = notService;
      m_Exception = exception;
      m_FileName = fileName;
      m_CallerName = callerName;
    }

    /// <summary>
    /// No reference to the new instance is kept here; only the handler delegates passed to the
    /// notification service refer to it.
    /// </summary>
    public static void Monitor(ICorePersistence persistence, Exception exception, string fileName, string callerName) {
      if(!Configuration.TestEnvironmentMode) {
        var notService = persistence.GetNotificationService();
        var testObject = persistence.ProjectContext.EnvironmentRootObject;

        // Without a notification service or root object nothing is watched and the call returns
        // without effect.
        if(notService != null && testObject != null) {
          var instance = new PendingRollback(notService, exception, fileName, callerName);
          instance.Activate(testObject);
        }
      }
    }

    private void Activate(ICoreObject testObject) {
      m_UpdateNotId = m_NotService.SubscribeNotification(NotificationType.Update, ModelChangeTypes.All, testObject, OnRollback);
      m_ReadNotId = m_NotService.SubscribeNotification(NotificationType.Read, ModelChangeTypes.All, testObject, OnRollbackMissed);

      var set = testObject.GetGenericAttributeSet<ICoreExpandoAttributes>();
      set.SetAttribute("FunctionCharts.Logic.Abort", DateTime.UtcNow);
    }

    private void OnRollback(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges) {
      // Ids are cleared after unsubscribing so a repeated notification cannot unsubscribe the same
      // id twice.
      if(m_UpdateNotId != NotificationId.InvalidId) {
        m_NotService.UnsubscribeNotification(m_UpdateNotId);
        m_UpdateNotId = NotificationId.InvalidId;
      }
      if(m_ReadNotId != NotificationId.InvalidId) {
        m_NotService.UnsubscribeNotification(m_ReadNotId);
        m_ReadNotId = NotificationId.InvalidId;
      }
    }

    private void OnRollbackMissed(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges) {
      // A null exception gives an empty quoted message, e.g. "Original error: ''; Location:
      // Chart.cs::Save".
      var text = "Transaction has been committed even though a rollback was required. Data may be corrupted. Original error: '"
        + m_Exception?.Message
        + "'; Location: " + m_FileName + "::" + m_CallerName;

      Tracer.Error.Log(text);
      // The subscriptions are not removed before this throw, and the original exception becomes
      // the inner exception.
      throw new FunctionChartException(text, m_Exception);
    }
  }
}
