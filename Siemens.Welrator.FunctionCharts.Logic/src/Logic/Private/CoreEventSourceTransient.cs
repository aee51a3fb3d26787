/*
 * Forwards model changes of a transient core object to the registered callbacks and keeps the
 * subscription pointed at the current instance. Enable subscribes to the parent while the domain
 * object has no core object yet, and to the object itself once it has one. Both handlers move the
 * subscription by calling Disable and then Enable, which reads the domain object's core object
 * again. The inherited m_DomainObject and m_NotificationId are the state shared between these
 * calls.
 */
using System.Linq;

using Siemens.Welrator.FunctionCharts.Logic.Common;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class CoreEventSourceTransient : CoreEventSource
  {
    private readonly ICoreObject m_Parent;
    private readonly RelationId m_RelationId;
    private ICoreObject m_TransientObject;

    public CoreEventSourceTransient(ICoreObject parent, RelationId relationId)
    {
      m_Parent = parent;
      m_RelationId = relationId;
    }

    public override void Enable(DomainObject obj)
    {
      m_DomainObject = obj;
      // This snapshot decides which subscription is made, and OnObjectChanged later uses its id.
      m_TransientObject = m_DomainObject.CoreObject;

      INotificationService service = Tools.GetNotificationService(m_Parent.Persistence);
      if (service != null)
      {
        // Without a core object, only the parent's changes can show when the object gets created.
        if (m_TransientObject == null)
        {
          m_NotificationId = service.SubscribeNotification(
            NotificationType.MergeStart | NotificationType.MergeEnd,
            ModelChangeTypes.ObjectsChanged | ModelChangeTypes.LinksChanged,
            m_Parent,
            OnParentChanged);
        }
        else
        {
          m_NotificationId = service.SubscribeNotification(
            NotificationType.MergeStart | NotificationType.MergeEnd,
            ModelChangeTypes.ObjectsDeleted | ModelChangeTypes.ObjectsChanged | ModelChangeTypes.LinksChanged,
            m_TransientObject,
            OnObjectChanged);
        }
      }
    }

    public override void Disable()
    {
      INotificationService service = Tools.GetNotificationService(m_Parent.Persistence);
      if (service != null)
      {
        service.UnsubscribeNotification(m_NotificationId);
        // Marks the source as unsubscribed, so both handlers ignore any notification that still
        // arrives.
        m_NotificationId = NotificationId.InvalidId;
      }
    }

    private void OnParentChanged(
      NotificationType notificationType,
      ModelChangeTypes modelChangeTypes,
      IModelChanges modelChanges)
    {
      // handled if subscribed
      if (m_NotificationId != NotificationId.InvalidId)
      {
        IObjectChanges objectChanges = modelChanges.GetObjectChanges(m_Parent.Id);
        // Only link changes on the watched relation count.
        if (objectChanges != null && objectChanges.GetChangedLinks().Any(linkChange => linkChange.Relation.Id == m_RelationId))
        {
          // If the core object still does not exist, the parent subscription stays in place.
          if (m_DomainObject.CoreObject != null)
          {
            Disable();
            // Enable now sees a core object and switches to the object subscription.
            Enable(m_DomainObject);

            InvokeCallbacks(Reasons.ObjectCreated);
          }
        }
      }
    }

    private void OnObjectChanged(
      NotificationType notificationType,
      ModelChangeTypes modelChangeTypes,
      IModelChanges modelChanges)
    {
      // handled if subscribed
      if (m_NotificationId != NotificationId.InvalidId)
      {
        // The id is that of the object subscribed to, so it is read before any re-enable below
        // replaces m_TransientObject.
        IObjectChanges objectChanges = modelChanges.GetObjectChanges(m_TransientObject.Id);
        if (objectChanges != null)
        {
          // Flags accumulate, so a deletion together with attribute changes reports ObjectDeleted
          // | AttributeChanged. Callbacks are invoked even if no flag was set.
          Reasons reason = Reasons.None;

          if (objectChanges.IsDeleted)
          {
            // The old transient object was deleted
            // and a new one generated instead.
            // We have to switch the callback to the new instance...
            Disable();
            // If the domain object has no core object afterwards, Enable falls back to watching
            // the parent.
            Enable(m_DomainObject);

            reason |= Reasons.ObjectDeleted;
          }

          if (objectChanges.IsAttributesChanged)
          {
            reason |= Reasons.AttributeChanged;
          }

          if (objectChanges.IsLinksChanged)
          {
            reason |= Reasons.LinkChanged;
          }

          // Trigger registered callbacks
          InvokeCallbacks(reason, objectChanges);
        }
      }
    }
  }
}
