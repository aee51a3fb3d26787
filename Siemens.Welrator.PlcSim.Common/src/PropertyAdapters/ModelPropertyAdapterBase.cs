/*
 * Links the listener counting in PropertyAdapterBase to the change stream of a core object's
 * business logic. When the first PropertyChanged handler is added, this adapter subscribes itself
 * as an observer to ModelChange.GetBl(CoreObject). When the last handler is removed, that
 * subscription is disposed. Subclasses react to each Notice in OnNext. Errors and completion from
 * the stream are ignored.
 */
using System;
using System.Reflection;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.Common.BusinessLogic;
using Notice = Siemens.Welrator.PlcSim.Common.BusinessLogic.ModelChange.Notice;

namespace Siemens.Welrator.PlcSim.Common.PropertyAdapters
{
    /// <summary>
    ///     Offers a contract for connecting the Library of Siemens.Automation.Basics.DataBinding (PropertyGrid) and
    ///     .ObjectFrame (Property Inspector).
    /// </summary>
    public abstract class ModelPropertyAdapterBase : PropertyAdapterBase, IBusinessLogicObject, IObserver<Notice>
    {
        /// <summary>
        /// Starts as a no-op disposable, so an unsubscribe that runs before any subscribe does
        /// nothing.
        /// </summary>
        private IDisposable Subscription = new DisposeWrapper(() => { });

        public abstract void OnNext(Notice notice);

        public virtual ICoreObject CoreObject { get; set; }

        public void OnError(Exception error) { }

        public void OnCompleted() { }


        public virtual object GetService(Type serviceType)
        {
            if (serviceType.IsInstanceOfType(this))
            {
                return this;
            }

            return null;
        }

        protected override void SubscribeToExternalEvents()
        {
            // CoreObject must be set before the first PropertyChanged handler is added, because
            // the subscription is made at that moment.
            var bl = ModelChange.GetBl(CoreObject);
            Subscription = bl.Subscribe(this);
        }

        protected override void UnsubscribeFromExternalEvents()
        {
            Subscription.Dispose();
        }
    }
}
