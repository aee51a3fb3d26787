/*
 * Watches for the end of a compound operation through two notification subscriptions on the
 * project's environment root object. Activate subscribes and stamps a trigger attribute; the
 * Update notification is handled as a rollback and the Read notification as a commit. Callers
 * record open operation names in Names. If any names remain when the commit handler runs, the
 * error is logged and thrown. Deactivate, the rollback handler and a commit with no open names
 * each run the deactivation callback and drop the subscriptions.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  using Siemens.Automation.Basics.ExecutionContext;
  using Siemens.Automation.ObjectFrame;
  using Siemens.Automation.ObjectFrame.Notification;
  using Siemens.Automation.ObjectFrame.Traceing;
  using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
  using Siemens.Welrator.FunctionCharts.Logic.Common;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;

  /// <summary>
  /// Monitors a pending compound operation. If no commit is observed, we promote the error
  ///   to an exceptional state.
  /// </summary>
  internal sealed class PendingCompoundOperations {
    private readonly INotificationService m_NotService;
    private readonly ICoreObject m_TestObject;
    private readonly Action m_OnDeactivate;
    private readonly List<string> m_Names;
    private NotificationId m_UpdateNotId;
    private NotificationId m_ReadNotId;

    public PendingCompoundOperations(ICorePersistence persistence, Action onDeactivate) {
      // In test environment mode the service and root object stay null, so Activate and Deactivate
      // skip all notification work and Deactivate only runs the callback.
      if (!Configuration.TestEnvironmentMode) {
        m_NotService = persistence.GetNotificationService();
        m_TestObject = persistence.ProjectContext.EnvironmentRootObject;
      }

      m_OnDeactivate = onDeactivate;
      m_Names = new List<string>();
    }
    /// <summary>
    /// Gets a reference to the operation names. It allows to remember their names.
    /// </summary>
    public List<string> Names {
      get {
        // The live list field is returned, so names that callers add or remove are exactly what
        // OnCommit later checks.
        return m_Names;
      }
    }

    public void Activate() {
      if(m_NotService != null && m_TestObject != null) {
        m_UpdateNotId = m_NotService.SubscribeNotification(NotificationType.Update, ModelChangeTypes.All, m_TestObject, OnRollback);
        m_ReadNotId = m_NotService.SubscribeNotification(NotificationType.Read, ModelChangeTypes.All, m_TestObject, OnCommit);

        var set = m_TestObject.GetGenericAttributeSet<ICoreExpandoAttributes>();
        // Writing this attribute changes the same root object that both subscriptions watch; the
        // value stored is the current UTC time.
        set.SetAttribute("FunctionCharts.OperationTrigger", DateTime.UtcNow);
      }
    }

    public void Deactivate() {
      m_OnDeactivate?.Invoke();

      if(m_NotService != null && m_TestObject != null) {
        UnsubscribeNotification();

        var set = m_TestObject.GetGenericAttributeSet<ICoreExpandoAttributes>();
        // The cast gives the null a type, so the call resolves to an overload taking object and
        // clears the trigger attribute.
        set.SetAttribute("FunctionCharts.OperationTrigger", (object)null);
      }
    }

    /// <summary>
    /// Terminates watch activities and frees the reference to the compound operation.
    /// </summary>
    private void UnsubscribeNotification() {
      // Each id is reset to InvalidId after unsubscribing, so a later call from Deactivate or a
      // handler skips it instead of unsubscribing twice.
      if(m_UpdateNotId != NotificationId.InvalidId) {
        m_NotService.UnsubscribeNotification(m_UpdateNotId);
        m_UpdateNotId = NotificationId.InvalidId;
      }
      if(m_ReadNotId != NotificationId.InvalidId) {
        m_NotService.UnsubscribeNotification(m_ReadNotId);
        m_ReadNotId = NotificationId.InvalidId;
      }
    }

    private void OnRollback(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges) {
      m_OnDeactivate?.Invoke();
      UnsubscribeNotification();
    }

    private void OnCommit(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges) {
      // The names are joined with separators, e.g. "A" and "B" give "A, B". The throw leaves both
      // subscriptions in place and the callback not run.
      if(m_Names.Count > 0) {
        // Raise inconsistent state as this indicates programming errors
        var text = "Missing Commit for the following compound operations: " + m_Names.Aggregate(new StringBuilder(), (builder, name) => {
          return builder.Length > 0 ? builder.Append(", ").Append(name) : builder.Append(name);
        });

        Tracer.Error.Log(text);
        throw new FunctionChartException(text);
      }

      m_OnDeactivate?.Invoke();
      UnsubscribeNotification();
    }
  }
}
