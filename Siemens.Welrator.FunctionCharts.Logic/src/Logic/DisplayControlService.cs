/*
 * Decides whether newly added domain objects get selected, and raises environment-change
 * notifications, recording an undo unit for each action when model changes are allowed.
 * SuppressSelection fills a list that SelectAfterAdd checks. The list is created on first use
 * together with a subscription to the operation monitor's CommandFinished event, and that event
 * drops both the list and the subscription, so suppression lasts until the current command
 * finishes. Refresh raises the change event on the scope's representative or on this service, and
 * its undo unit raises it again on each undo and redo.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Automation.WorkingContext;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic
{
    internal sealed class DisplayControlService : IDisplayControlService, IEnvironmentChangeProvider
    {
        /// <summary>
        /// Shared source of the event cycle id, of the working context used to find the undo
        /// manager, and of the CommandFinished event that ends selection suppression.
        /// </summary>
        private readonly Private.OperationMonitor m_Monitor;
        private EventHandler<EventArgs> m_EnvironmentChanged;
        /// <summary>
        /// Null while no suppression is active; a non-null list means the CommandFinished handler
        /// is attached.
        /// </summary>
        private List<IDomainObject> m_SuppressedSelection;

        public DisplayControlService(Private.OperationMonitor monitor)
        {
            m_Monitor = monitor;
        }

        /// <summary>
        /// Returns false only for an object passed to SuppressSelection earlier in the same
        /// command; while the list is null every object is selected.
        /// </summary>
        public bool SelectAfterAdd (IDomainObject obj)
        {
            bool result = true;
            if (m_SuppressedSelection != null && m_SuppressedSelection.Contains (obj))
            {
                result = false;
            }
            return result;
        }

        public int EventCycleId
        {
            get { return m_Monitor.EventCycleId; }
        }

        public void Refresh (IDomainObject scope)
        {
            // Falls back to this service when scope is null or its representative does not provide
            // environment change events, so some provider always raises the event.
            IEnvironmentChangeProvider provider = (scope != null ? scope.GetRepresentative () : null) as IEnvironmentChangeProvider;

            if (provider == null)
            {
                provider = this;
            }
            provider.OnEnvironmentChanged ();

            // With no undo manager, or one that forbids model changes, the refresh still happens
            // but leaves no undo step.
            IUndoManager undoManager = GetUndoManager ();
            if (undoManager != null)
            {
                undoManager.Add (new UndoRefresh (provider));
            }
        }

        public void SuppressSelection (IDomainObject obj)
        {
            AddSuppressedSelection (obj);

            IUndoManager undoManager = GetUndoManager ();
            if (undoManager != null)
            {
                // The recorded unit has redo set to false, so undoing adds nothing to the list; it
                // only queues the redo unit that adds obj again.
                undoManager.Add (new UndoSuppressSelection (this, obj, false));
            }
        }

        public event EventHandler<EventArgs> EnvironmentChangedEvent
        {
            add { m_EnvironmentChanged += value; }
            remove { m_EnvironmentChanged -= value; }
        }

        public void OnEnvironmentChanged ()
        {
            if (m_EnvironmentChanged != null)
            {
                m_EnvironmentChanged (this, EventArgs.Empty);
            }
        }

        #region private members

        private IUndoManager GetUndoManager()
        {
            IUndoManager undoManager;
            // A missing undo manager and one that forbids model changes are treated alike: callers
            // get null and skip recording.
            if (!m_Monitor.WorkingContext.DlcResolver.TryGet (out undoManager) || !undoManager.ModelChangesAllowed)
            {
                return null;
            }
            return undoManager;
        }

        private void AddSuppressedSelection(IDomainObject obj)
        {
            if (m_SuppressedSelection == null)
            {
                m_SuppressedSelection = new List<IDomainObject> ();
                // Subscribing only when the list is created keeps one handler attached per active
                // list.
                m_Monitor.CommandFinished += new EventHandler<CommandCancelEventArgs> (Monitor_CommandFinished);
            }
            m_SuppressedSelection.Add (obj);
        }

        private void Monitor_CommandFinished (object sender, CommandCancelEventArgs e)
        {
            // Removing a new delegate with the same target and method detaches the existing
            // handler; clearing the list then lets every object be selected again.
            m_Monitor.CommandFinished -= new EventHandler<CommandCancelEventArgs> (Monitor_CommandFinished);
            m_SuppressedSelection = null;
        }

        #endregion

        #region IUndo

        private sealed class UndoRefresh : IUndoUnit
        {
            private readonly IEnvironmentChangeProvider m_Provider;

            public UndoRefresh(IEnvironmentChangeProvider provider)
            {
                m_Provider = provider;
            }

            public int LocalSize
            {
                get { return IntPtr.Size; }
            }

            public int ServerSize
            {
                get { return 0; }
            }

            public bool Do(IUndoManager undoManager)
            {
                // One unit serves both undo and redo: each call raises the event again and re-adds
                // itself as the opposite step.
                m_Provider.OnEnvironmentChanged ();
                if (undoManager != null)
                {
                    undoManager.Add (this);
                }
                return true;
            }
        }

        private sealed class UndoSuppressSelection : IUndoUnit
        {
            private readonly DisplayControlService m_Service;
            private readonly IDomainObject m_Object;
            private readonly bool m_Redo;

            public UndoSuppressSelection(DisplayControlService service, IDomainObject obj, bool redo)
            {
                m_Service = service;
                m_Object = obj;
                m_Redo = redo;
            }

            public int LocalSize
            {
                get { return 3 * IntPtr.Size; }
            }

            public int ServerSize
            {
                get { return 0; }
            }

            public bool Do(IUndoManager undoManager)
            {
                // Only the redo direction re-adds the object; each call records a unit of the
                // opposite direction, so undo and redo keep alternating.
                if (m_Redo)
                {
                    m_Service.AddSuppressedSelection (m_Object);
                }
                if (undoManager != null)
                {
                    undoManager.Add (new UndoSuppressSelection (m_Service, m_Object, !m_Redo));
                }
                return true;
            }
        }

        #endregion
    }
}
