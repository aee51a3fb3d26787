using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace
{
    /// <summary>
    /// The <see cref="ReplacementTracker" /> class keeps track of replaced objects while referring to them via
    /// <see cref="CommonObjectIdService" />. That is necessary because project holding functions (e.g. <see cref="IProject.Lock" />,
    /// <see cref="IAutomationContext.RemoveInstances" />) may replace objects. This class cannot be instantiated directly.
    /// </summary>
    internal sealed class ReplacementTracker : AbstractDlcBase, IReplacementTracker
    {
        /// <summary>
        /// Every id is taken and resolved in this one format, so old and new ids compare
        /// consistently.
        /// </summary>
        private const CommonObjectIdFormat CoidFormat = (CommonObjectIdFormat)177;

        private OperationMonitor m_Monitor;
        private ICommonObjectIdService m_CoidService;
        private IUndoManager m_UndoManager;
        private List<Item> m_Replacements;
        private WeakReference<Subscription> m_WeakSubscription;

        private ReplacementTracker()
        {
        }

        /// <summary>
        /// The monitor, id service and undo manager are loaded here. Every method below expects
        /// them to be set.
        /// </summary>
        public override void PostAttach()
        {
            m_Monitor = OperationMonitor.Load(WorkingContext);
            m_CoidService = Tools.LoadCommonObjectIdService(WorkingContext);
            m_UndoManager = WorkingContext.DlcResolver.Get<IUndoManager>();
        }

        /// <summary>
        /// Gets a value indicating whether an object has been replaced during the course of the current operation.
        /// </summary>
        /// <value>
        ///   <c>true</c> if subscribers have to be notified; otherwise, <c>false</c>.
        /// </value>
        public bool HasReplacements => m_Replacements != null;

        /// <summary>
        /// Nothing is recorded when either object yields no id. No undo unit is added while the
        /// undo manager disallows model changes.
        /// </summary>
        public void RecordReplacement(object oldObject, object newObject)
        {
            if (oldObject == null)
            {
                throw new ArgumentNullException(nameof(oldObject));
            }

            if (newObject == null)
            {
                throw new ArgumentNullException(nameof(newObject));
            }

            CommonObjectId oldCoid = default(CommonObjectId);
            CommonObjectId newCoid = default(CommonObjectId);
            if (m_CoidService.TryGetCommonObjectId(oldObject, CoidFormat, ref oldCoid) &&
                m_CoidService.TryGetCommonObjectId(newObject, CoidFormat, ref newCoid))
            {
                // Update replacement for this operation first so that every succeeding command has the new object immediately available
                AddReplacement(new Item { OldCoid = oldCoid, NewCoid = newCoid, NewObject = newObject });

                if (m_UndoManager.ModelChangesAllowed)
                {
                    // The ids are swapped, so undoing records the way back from the new object to
                    // the old one.
                    var undoUnit = new UndoUnit(this, newCoid, oldCoid);
                    m_UndoManager.Add(undoUnit);
                }
            }
        }

        /// <summary>
        /// Follows chains in the order they were recorded. If A became B and later B became C, a
        /// lookup of A returns C. Returns null when there are no replacements, no id can be taken
        /// or nothing matches.
        /// </summary>
        public object GetReplacement(object oldObject)
        {
            if ((m_Replacements == null) || (oldObject == null))
            {
                return null;
            }

            CommonObjectId oldCoid = default(CommonObjectId);
            if (!m_CoidService.TryGetCommonObjectId(oldObject, CoidFormat, ref oldCoid))
            {
                return null;
            }

            Item match = null;
            foreach (var item in m_Replacements)
            {
                if (oldCoid == item.OldCoid)
                {
                    oldCoid = item.NewCoid;
                    match = item;
                }
            }

            if (match == null)
            {
                return null;
            }

            // Items added by undo carry only ids. The object is resolved on first lookup and
            // cached in the item.
            if (match.NewObject == null)
            {
                m_CoidService.TryResolveCommonObjectId(match.NewCoid, out match.NewObject);
            }

            return match.NewObject;
        }

        /// <summary>
        /// The tracker holds the subscription only weakly, and each subscriber too. Callers must
        /// keep the returned subscription alive, or their registration is lost and a new list
        /// starts.
        /// </summary>
        public IReplacementSubscription RegisterSubscriber(IReplacementSubscriber subscriber)
        {
            if (subscriber == null)
            {
                throw new ArgumentNullException(nameof(subscriber));
            }

            if (m_WeakSubscription == null)
            {
                m_WeakSubscription = new WeakReference<Subscription>(null);
            }

            Subscription subscription;
            if (!m_WeakSubscription.TryGetTarget(out subscription))
            {
                subscription = new Subscription(this);
                m_WeakSubscription.SetTarget(subscription);
            }

            var subscribers = subscription.Subscribers;
            // Dead entries are purged when the count hits 127, 255, 383 and so on. That is just
            // before every 128th add.
            if (subscribers.Count % 0b10000000 == 0b01111111)
            {
                PurgeSubscribers(null);
            }

            subscribers.Add(new WeakReference<IReplacementSubscriber>(subscriber));
            return subscription;
        }

        /// <summary>
        /// Undoes a replacement
        /// </summary>
        /// <param name="oldCoid">The <see cref="CommonObjectId" /> of the object that was deleted.</param>
        /// <param name="newCoid">The <see cref="CommonObjectId" /> of the object that was created.</param>
        private void ApplyUndo(CommonObjectId oldCoid, CommonObjectId newCoid)
        {
            // Don't call OnObjectReplaced here; because we need to remove the replacement,
            // calling OnObjectReplaced is not safe now because undo calls may be nested inside
            // each other and subscribers need to be able to reliably call GetReplacement in
            // their OnObjectReplaced implementation. As a result, GetReplacement may return
            // stale data inside the OnObjectReplaced method, but it is impossible to not
            // call OnObjectReplaced under all circumstances as long as we allow command groups
            // to contain nested groups and support undo.
            AddReplacement(new Item { OldCoid = oldCoid, NewCoid = newCoid });
        }

        /// <summary>
        /// The first item hooks AllCommandsFinished, which clears the list. Replacements therefore
        /// last only until all commands of the current operation have finished. Each item schedules
        /// its own notification.
        /// </summary>
        private void AddReplacement(Item item)
        {
            if (m_Replacements == null)
            {
                m_Replacements = new List<Item>();
                m_Monitor.AllCommandsFinished += Monitor_AllCommandsFinished;
            }

            m_Replacements.Add(item);
            m_Monitor.ScheduleEvent(OnObjectReplaced, null);
        }

        /// <summary>
        /// Unhooked here, so the next AddReplacement hooks again.
        /// </summary>
        private void Monitor_AllCommandsFinished(object sender, EventArgs e)
        {
            m_Replacements = null;
            m_Monitor.AllCommandsFinished -= Monitor_AllCommandsFinished;
        }

        /// <summary>
        /// Live subscribers are collected into a separate list first, so callbacks may register or
        /// drop subscribers without disturbing this loop. They are called in reverse registration
        /// order.
        /// </summary>
        private void OnObjectReplaced(object data)
        {
            var liveSubscribers = new List<IReplacementSubscriber>();
            PurgeSubscribers(liveSubscribers);

            foreach (var subscriber in liveSubscribers)
            {
                subscriber.OnObjectReplaced();
            }
        }

        /// <summary>
        /// With a null list this only purges. The loop runs backwards so RemoveAt does not skip
        /// entries.
        /// </summary>
        private void PurgeSubscribers(List<IReplacementSubscriber> liveSubscribers)
        {
            Subscription subscription;
            if ((m_WeakSubscription != null) && m_WeakSubscription.TryGetTarget(out subscription))
            {
                var subscribers = subscription.Subscribers;
                for (int ix = subscribers.Count - 1; ix >= 0; --ix)
                {
                    IReplacementSubscriber subscriber;
                    if (subscribers[ix].TryGetTarget(out subscriber))
                    {
                        liveSubscribers?.Add(subscriber);
                    }
                    else
                    {
                        subscribers.RemoveAt(ix);
                    }
                }
            }
        }

        private sealed class Item
        {
            public CommonObjectId OldCoid;

            public CommonObjectId NewCoid;

            public object NewObject;
        }

        /// <summary>
        /// Do applies the replacement and pushes the inverse unit so it can be redone. Abort
        /// applies it without pushing.
        /// </summary>
        private sealed class UndoUnit : IAbortableUndoUnit, IUndoUnit
        {
            private const int EstimatedCoidSize = 64;

            private readonly ReplacementTracker m_Tracker;

            private readonly CommonObjectId m_OldCoid;

            private readonly CommonObjectId m_NewCoid;

            public UndoUnit(ReplacementTracker tracker, CommonObjectId oldCoid, CommonObjectId newCoid)
            {
                m_Tracker = tracker;
                m_OldCoid = oldCoid;
                m_NewCoid = newCoid;
            }

            /// <summary>
            /// Estimated as one pointer plus two ids of 64 bytes each, which is 136 on a 64-bit
            /// process.
            /// </summary>
            public int LocalSize => System.IntPtr.Size + EstimatedCoidSize * 2;

            public int ServerSize => 0;

            public bool Do(IUndoManager undoManager)
            {
                m_Tracker.ApplyUndo(m_OldCoid, m_NewCoid);

                undoManager?.Add(new UndoUnit(m_Tracker, m_NewCoid, m_OldCoid));
                return true;
            }

            public bool Abort()
            {
                m_Tracker.ApplyUndo(m_OldCoid, m_NewCoid);
                return true;
            }
        }

        private sealed class Subscription : IReplacementSubscription
        {
            public Subscription(IReplacementTracker tracker)
            {
                Tracker = tracker;
                Subscribers = new List<WeakReference<IReplacementSubscriber>>();
            }

            public IReplacementTracker Tracker { get; }

            public List<WeakReference<IReplacementSubscriber>> Subscribers { get; }
        }
    }
}
