/*
 * Exposes a core object's deleted flag as a Boolean property. While events are enabled, it
 * subscribes to the object's mark-for-delete notification and raises a property change each time
 * that notification fires. EnableEvent and DisableEvent must pair up, since the stored
 * notification id is what unsubscribing releases.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class PropertyAdapterCoreObjectDeleted : PropertyAdapterBase
  {
    #region Public Methods

    public PropertyAdapterCoreObjectDeleted(string name, ICoreObject coreObject)
      : base(name, typeof (Boolean))
    {
      m_CoreObject = coreObject;
    }

    public override object PropertyOwner
    {
      get { return m_CoreObject; }
    }

    public override object PropertyValue
    {
      get { return m_CoreObject.IsDeleted; }
    }

    #endregion Public Methods

    #region Private Members

    private readonly ICoreObject m_CoreObject;
    private NotificationId m_NotificationId;

    protected override void EnableEvent()
    {
      var notificationService = m_CoreObject.Persistence.GetNotificationService();
      // Without a notification service nothing is subscribed, and the property then never reports
      // changes.
      if (notificationService != null)
      {
        m_NotificationId = notificationService.SubscribeNotification(NotificationType.MarkForDelete,
          ModelChangeTypes.Value, m_CoreObject, OnObjectDeleted);
      }
    }

    protected override void DisableEvent()
    {
      var notificationService = m_CoreObject.Persistence.GetNotificationService();
      if (notificationService != null)
      {
        notificationService.UnsubscribeNotification(m_NotificationId);
        // The id is reset to InvalidId once unsubscribed, so the field never keeps a released
        // subscription.
        m_NotificationId = NotificationId.InvalidId;
      }
    }

    private void OnObjectDeleted(NotificationType notificationType, ModelChangeTypes modelChangeTypes,
      IModelChanges modelChanges)
    {
      OnPropertyChanged(false); // notification details do not matter
    }

    #endregion Private Members
  }
} // namespace Siemens.Welrator.FunctionCharts.Logic.Private
