/*
 * Keeps one notifier per chart container so that undo and redo of chart changes fire the pin
 * structure change notification again. RegisterForUndoRedo resolves the container of a changed
 * object, gets or creates that container's notifier, and writes a fresh value into the container's
 * undo-redo register attribute set. The constructor subscribes a direct notification on the
 * register object. Later attribute-set changes on it, from undo or redo, make NotificationHandler
 * publish the change for the container's drive object. Dispose ends the subscription.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    /// <summary>
    /// Optimization for CLS#9605473.
    /// For undo/redo, the ChartDefSynchronization does not work in some cases.
    /// Pin structure changed indication is performed. But ISS compiler does not update the ChartDef.
    /// </summary>
    internal sealed class UndoRedoNotifier : IDisposable
    {
        private readonly IWorkingContext m_WorkingContext;
        
        private readonly IDomainObject m_ChartContainerDomainObject;

        private readonly NotificationId m_NotificationId;

        /// <summary>
        /// Maps each chart container to its single notifier; GetOrCreateObject builds one only the
        /// first time a container is registered.
        /// </summary>
        private static readonly DccConditionalWeakTableHelper<IDomainObject, UndoRedoNotifier> s_ChartContainer2NotifierMap =
            new DccConditionalWeakTableHelper<IDomainObject, UndoRedoNotifier>();

        private UndoRedoNotifier(IWorkingContext workingContext, IDomainObject chartContainerDomainObject)
        {
            m_WorkingContext = workingContext;

            var uChartContainer = new UChartContainer(chartContainerDomainObject);
            // The wrapper's DomainObject is stored and rebuilt into a UChartContainer whenever it
            // is needed.
            m_ChartContainerDomainObject = uChartContainer.DomainObject;
            // The subscription is made in the constructor, so it is active as soon as the notifier
            // is in the map.
            m_NotificationId = SubscribeNotification(uChartContainer.UndoRedoRegister);
        }

        internal static void RegisterForUndoRedo(IWorkingContext workingContext, IDomainObject domainObject)
        {
            var rootChartContainer = NavigationChartContainer.GetChartContainer(workingContext, domainObject);
            UndoRedoNotifier notifier = s_ChartContainer2NotifierMap.GetOrCreateObject(
                                                            rootChartContainer,
                                                            () => new UndoRedoNotifier(workingContext, rootChartContainer));

            // Every registration writes the register, including when the notifier already existed.
            notifier.RegisterUndoAction(domainObject);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); 
        }


        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                UnsubscribeNotification();
            }
        }

        private void RegisterUndoAction(IDomainObject domainObject)
        {
            var uChartContainer = new UChartContainer(m_ChartContainerDomainObject);
            var undoRedoRegister = (IDccUndoRedoRegister)uChartContainer.UndoRedoRegister.GetAttributeSet(typeof(IDccUndoRedoRegister));
            // The value is the UTC tick count as a decimal string followed by the object's hash
            // code. For example, ticks 638000000000000000 and hash 42 give "63800000000000000042",
            // so each registration gives the register a value different from the one before.
            undoRedoRegister.DomainObjectType = DateTime.UtcNow.Ticks.ToString() + domainObject.GetHashCode();
        }

        private NotificationId SubscribeNotification(ICoreObject undoRedoRegisterObject)
        {
            const ModelChangeTypes mask =
                ModelChangeTypes.AttributeSetValueChanged |     // CLS#9605473: Undo/Redo
                ModelChangeTypes.AttributeSetValue |
                ModelChangeTypes.AttributeSetDeleted |          // CLS#40909408: Undo Delete Pin
                ModelChangeTypes.AttributeSetInstanciated |     //     If UDT pin undo it, and then the containing chartblock is
                ModelChangeTypes.AttributeSetUninstanciated |   //     undone, the UDT does not have DccUndoRedoRegister attribute set.
                ModelChangeTypes.AttributeSetUninstanciating;   //     We need to add the attribute set
            // The handler is bound to this instance; the returned id is kept so that Dispose can
            // unsubscribe it.
            return ((INotificationService)((IServiceProvider)m_WorkingContext.DlcManager.Load(DlcServiceIds.s_CorePersistence)).GetService(typeof(INotificationService)))
                    .SubscribeNotification(NotificationType.Direct, mask, undoRedoRegisterObject, NotificationHandler);
        }

        private void UnsubscribeNotification()
        {
            // Loads the core persistence service first, then resolves the notification service
            // from it to unsubscribe.
            Utilities.LoadService<IServiceProvider>(m_WorkingContext, DlcServiceIds.s_CorePersistence, true);

            ((INotificationService)((IServiceProvider)m_WorkingContext.DlcManager.Load(DlcServiceIds.s_CorePersistence)).GetService(typeof(INotificationService)))
                .UnsubscribeNotification(m_NotificationId);
        }

        private void NotificationHandler(
            NotificationType notificationtype, ModelChangeTypes modelchangetypes, IModelChanges modelchanges)
        {
            // The arguments are ignored: any matching change on the register fires one pin
            // structure change for the container's drive object.
            var uChartContainer = new UChartContainer(m_ChartContainerDomainObject);
            NotificationPublisher.FirePinStructureChangeNotification(m_WorkingContext, uChartContainer.DriveObject.CoreObject);
        }
    }
}
