using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Synchronizer;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Ermöglicht die Verwaltung von <see cref="WriteContext"/> sowie das Verwalten von verzögerten Wartungsaufträgen.
    /// </summary>
    internal sealed class OperationMonitor : AbstractDlcBase
    {
        /// <summary>
        /// Handlers subscribed here are removed again in Detach.
        /// </summary>
        private ICommandProcessor m_CommandProcessor;

        private ICorePersistence m_Persistence;

        private ISynchronizer m_Synchronizer;

        /// <summary>
        /// Nesting depth of read contexts. Only main-thread contexts are counted. While it is above
        /// zero, EnterWriteContext throws.
        /// </summary>
        private int m_ReadCount;

        /// <summary>
        /// Nesting depth of write contexts. Only the leave that brings it back to zero resets the
        /// state, constraints and immediate jobs, and runs the delayed immediate events.
        /// </summary>
        private int m_WriteCount;

        /// <summary>
        /// OR of the constraints of all open write contexts. Each WriteContext restores the value
        /// it saw on entry.
        /// </summary>
        private OperationConstraints m_Constraints;

        /// <summary>
        /// State of the innermost write context. m_ClosingState is the value restored when that
        /// context is left from Original or Committed.
        /// </summary>
        private State m_WriteState;

        private State m_ClosingState;

        /// <summary>
        /// Job arguments keyed by job, so scheduling the same job again replaces its arguments and
        /// it runs once. Deferrable jobs go to m_DeferredJobs while a compound operation is
        /// pending.
        /// </summary>
        private Dictionary<IMaintenanceJob, object> m_ImmediateJobs;

        private Dictionary<IMaintenanceJob, object> m_DeferredJobs;

        private PendingCompoundOperations m_PendingCompoundOperations;

        /// <summary>
        /// Multicast delegate run when the outermost write context is left.
        /// </summary>
        private Action m_ImmediateEvents;

        /// <summary>
        /// One entry per handler. Scheduling the same handler again keeps only the latest data.
        /// </summary>
        private Dictionary<Action<object>, object> m_Events;

        /// <summary>
        /// Command execution raises this depth too, so events raised by commands are collected
        /// until the command ends.
        /// </summary>
        private int m_EventSchedulingCount;

        private EventHandler<CommandCancelEventArgs> m_CommandFinished;

        private EventHandler m_AllCommandsFinished;

        /// <summary>
        /// Keeps at most one AllCommandsFinished posting queued on the synchronizer.
        /// </summary>
        private bool m_AllCommandsFinishedScheduled;

        /// <summary>
        /// Advanced on every InvokeEvents call, even when nothing is scheduled.
        /// </summary>
        private int m_EventCycleId;

        /// <summary>
        /// Null means not yet determined. It is cleared when the outermost write context closes.
        /// </summary>
        private bool? m_InMultiuserSession;

        private OperationMonitor()
        { }

        public override void PostAttach()
        {
            m_CommandProcessor = Tools.LoadCommandProcessor(WorkingContext);
            m_CommandProcessor.Executing += CommandProcessor_Executing;
            m_CommandProcessor.Executed += CommandProcessor_Executed;

            m_Persistence = Tools.LoadCorePersistence(WorkingContext);
            // The synchronizer is kept only if operational. Otherwise m_Synchronizer stays null
            // and every thread counts as the main thread.
            var synchronizer = Tools.LoadDlc<ISynchronizer>(WorkingContext, "Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer");
            if (synchronizer.IsOperational)
            {
                m_Synchronizer = synchronizer;
            }
        }

        public override void Detach()
        {
            m_CommandProcessor.Executing -= CommandProcessor_Executing;
            m_CommandProcessor.Executed -= CommandProcessor_Executed;
        }

        /// <summary>
        /// Lädt den <see cref="OperationMonitor"/> im gegebenen Arbeitskontext.
        /// </summary>
        public static OperationMonitor Load(IWorkingContext workingContext)
        {
            // The temporary id is looked up once and kept in the static field (-1 means not looked
            // up yet).
            if (s_DlcId == -1)
            {
                s_DlcId = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Welrator.FunctionCharts.Logic.OperationMonitor");
            }

            return Tools.LoadDlcId<OperationMonitor>(workingContext, s_DlcId);
        }

        /// <summary>
        /// Bestimmt, ob der aktuelle Thread der Hauptthread ist.
        /// </summary>
        private bool InMainThread
        {
            // Without a synchronizer, read contexts on any thread are counted and writes are
            // allowed on any thread.
            get
            {
                // NULL kann bei der Projektgenerierung auf SafeGuard auftreten
                return m_Synchronizer == null || m_Synchronizer.MainThread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId;
            }
        }

        /// <summary>
        /// Ermittelt, ob das Hauptfenster einer Multiuser-Session zugeordnet ist.
        /// </summary>
        public bool InMultiuserSession
        {
            get
            {
                // Computed once and cached until the outermost write context is left.
                if (!m_InMultiuserSession.HasValue)
                {
                    m_InMultiuserSession = MultiuserInformation.IsLocalSessionPersistenceContext(WorkingContext);
                }

                return m_InMultiuserSession.Value;
            }
        }

        /// <summary>
        /// Erzeugt einen Lesekontext.
        /// </summary>
        public ReadContext EnterReadContext()
        {
            // Read contexts on worker threads are not counted, so they never block writes on the
            // main thread.
            if (InMainThread)
            {
                m_ReadCount++;
            }

            return new ReadContext(this);
        }

        /// <summary>
        /// Beendet den aktuellen Lesekontext.
        /// </summary>
        private void LeaveReadContext()
        {
            // A context entered off the main thread was not counted. The guard keeps the count
            // from going below zero when such a context is left on the main thread.
            if (InMainThread && m_ReadCount > 0)
            {
                m_ReadCount--;
            }
        }

        /// <summary>
        /// Erzeugt einen Schreibkontext.
        /// </summary>
        public WriteContext EnterWriteContext(OperationConstraints constraints = OperationConstraints.None, [CallerFilePath] string fileName = null, [CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = -1, object args = null)
        {
            // fileName, callerName and callerLine are filled by the caller attributes, so callers
            // normally leave them out.
            Tracer.Info.Active?.LogFormat($"Write operation {callerName}: Arguments={args}", fileName, callerName, callerLine);

            if (m_ReadCount > 0)
            {
                throw new InvalidOperationException("Write operation is called from a read-only context");
            }

            if (!InMainThread)
            {
                throw new InvalidOperationException("Write operations may only be executed on the main thread");
            }

            // Entering is allowed only with no context open (Closed) or inside one that has
            // neither committed nor aborted.
            if (m_WriteState != State.Closed && m_WriteState != State.Original && m_WriteState != State.Modified)
            {
                throw NewStateException(State.Original);
            }

            // The enclosing state is saved for LeaveWriteContext. The new context always starts as
            // Original.
            m_ClosingState = m_WriteState;
            m_WriteState = State.Original;
            m_WriteCount++;

            // The previous value travels in the returned WriteContext. Example: outer A, inner B
            // gives A|B inside, then back to A after the inner Dispose.
            var oldConstraints = m_Constraints;
            m_Constraints |= constraints;

            return new WriteContext(this, oldConstraints, fileName, callerName, args);
        }

        /// <summary>
        /// Merkt sich die Möglichkeit, dass sich die geänderten Daten vom originalen Datenzustand abgeweichen.
        /// </summary>
        public void Touch()
        {
            // Only Original and Modified allow Touch. Touching after Commit or Abort throws.
            switch (m_WriteState)
            {
                case State.Original:
                    m_WriteState = State.Modified;
                    break;

                case State.Modified:
                    break;

                default:
                    throw NewStateException(State.Modified);
            }
        }

        /// <summary>
        /// Ermittelt, ob UI-Operationen mit diesen Einschränkungen durchgeführt werden sollen.
        /// </summary>
        public bool HasConstraints(OperationConstraints constraints)
        {
            // True if any one of the given flags is set, not only if all are.
            return (m_Constraints & constraints) != OperationConstraints.None;
        }

        /// <summary>
        /// Schreibt die Änderungen des aktuellen Schreibkontextes (falls vorhanden).
        /// </summary>
        private void Commit(string fileName, string callerName)
        {
            Tracer.Debug.Active?.Log("Write operation Commit", fileName, callerName, -1);

            // Immediate jobs run only when committing the outermost context. A failing job throws
            // OperationAbortedException here, before the state changes.
            if (m_WriteCount == 1)
            {
                ExecuteImmediateJobs();
            }

            // A commit without Touch leaves the state Original, so leaving restores the enclosing
            // state unchanged. A second Commit is ignored.
            switch (m_WriteState)
            {
                case State.Modified:
                    // The closing state becomes Modified, so the enclosing context is Modified
                    // after this one is left.
                    m_ClosingState = State.Modified;
                    m_WriteState = State.Committed;
                    break;

                case State.Original:
                case State.Committed:
                    break;

                default:
                    throw NewStateException(State.Committed);
            }
        }

        /// <summary>
        /// Löst einen Rollback des aktuellen Schreibkontextes aus.
        /// </summary>
        private T Abort<T>(T result, string fileName, string callerName)
            where T : class, IEsResult
        {
            // Without modifications nothing needs rolling back. The result is only logged and
            // returned.
            switch (m_WriteState)
            {
                case State.Original:
                case State.Aborted:
                    Tracer.Debug.Active?.LogFormat($"Write operation Abort: Result={result}", fileName, callerName, -1);
                    break;

                // With modifications, the rollback is registered with PendingRollback before the
                // exception is thrown. Abort therefore returns only when nothing was changed.
                case State.Modified:
                case State.Committed:
                    Tracer.OperationAbort.Active?.LogFormat($"Write operation Abort: Result={result}", fileName, callerName, -1);
                    m_WriteState = State.Aborted;

                    // Fehler wird nicht via RaiseError() angezeigt, weil der verursachende
                    // UI-Aufruf evtl. eine Fehlermeldung vorsieht.
                    var message = EsResultHelper.GetInternalMessage(WorkingContext, result);
                    var exception = new OperationAbortedException(message, result);

                    PendingRollback.Monitor(m_Persistence, exception, fileName, callerName);
                    throw exception;

                default:
                    throw NewStateException(State.Aborted);
            }

            return result;
        }

        /// <summary>
        /// Verlässt den aktuellen Schreibkontext.
        /// </summary>
        private void LeaveWriteContext(OperationConstraints oldConstraints, string fileName, string callerName, object args)
        {
            // Disposing with no write context open does nothing.
            if (m_WriteCount > 0)
            {
                m_Constraints = oldConstraints;

                // Leaving while still Modified, with no Commit or Abort, is logged and treated as
                // Aborted.
                switch (m_WriteState)
                {
                    case State.Original:
                    case State.Committed:
                        m_WriteState = m_ClosingState;
                        break;

                    case State.Aborted:
                        break;

                    default:
                        Tracer.OperationAbort.Active?.LogFormat($"Leaving write operation from state {m_WriteState} without Commit or Abort", fileName, callerName, -1);
                        m_WriteState = State.Aborted;
                        break;
                }

                if (m_WriteState == State.Aborted)
                {
                    Tracer.OperationAbort.Active?.LogFormat($"Operation failed: Arguments={args}", fileName, callerName, -1);
                }

                // Jobs still queued are discarded unexecuted. Immediate events run after the state
                // is Closed and the count is zero, so their handlers may open a new write context.
                if (--m_WriteCount == 0)
                {
                    m_WriteState = State.Closed;
                    m_Constraints = OperationConstraints.None;
                    m_ImmediateJobs = null;

                    InvokeImmediateEvents();

                    m_InMultiuserSession = null;
                }
            }
        }

        /// <summary>
        /// Sequenznummer des aktuell ausgelösten Events.
        /// </summary>
        public int EventCycleId => m_EventCycleId;

        /// <summary>
        /// Erzeugt einen Event-Planungs-Kontext.
        /// </summary>
        public EventSchedulingContext EnterEventSchedulingContext()
        {
            // Events scheduled while this depth is above zero are collected and fired when a
            // context is left.
            m_EventSchedulingCount++;
            return new EventSchedulingContext(this);
        }

        /// <summary>
        /// Beendet den aktuellen Event-Planungs-Kontext.
        /// </summary>
        private void LeaveEventSchedulingContext()
        {
            // InvokeEvents runs on every leave, nested ones included, so events collected so far
            // fire when an inner context ends.
            m_EventSchedulingCount--;
            InvokeEvents();
        }

        /// <summary>
        /// Prüft, ob das Event-Handling geplant ist und liefert ggf. den mitgelieferten Datensatz.
        /// </summary>
        public bool GetScheduledEvent<T>(Action<object> handler, out T data)
            where T : class
        {
            // Returns true for a scheduled handler even when its data is null or of another type;
            // data is then null.
            if (m_Events != null && m_Events.TryGetValue(handler, out var content))
            {
                data = content as T;
                return true;
            }
            else
            {
                data = null;
                return false;
            }
        }

        /// <summary>
        /// Inithiiert das Event-Handling.
        /// </summary>
        public void ScheduleEvent(Action<object> handler, object data = null)
        {
            // Outside a scheduling context the event runs at the end of the write context, or at
            // once if none is open.
            if (m_EventSchedulingCount > 0)
            {
                if (m_Events == null)
                {
                    m_Events = new Dictionary<Action<object>, object>();
                }

                m_Events[handler] = data;
            }
            else
            {
                DelayImmediateEvent(() => handler(data));
            }
        }

        /// <summary>
        /// Inithiiert ein Event, welches am Ende des Schreibkontextes per InvokeImmediateEvents() abgearbeitet wird.
        /// </summary>
        public void DelayImmediateEvent(Action handler)
        {
            // Delayed handlers run in the order added.
            if (m_WriteCount > 0)
            {
                m_ImmediateEvents += handler;
            }
            else
            {
                handler();
            }
        }

        /// <summary>
        /// Wird ausgelöst, sobald ein Kommando die Abarbeitung beendet hat.
        /// </summary>
        public event EventHandler<CommandCancelEventArgs> CommandFinished
        {
            add => m_CommandFinished += value;
            remove => m_CommandFinished -= value;
        }

        /// <summary>
        /// Wird ausgelöst, sobald alle Kommandos die Abarbeitung beendet haben.
        /// </summary>
        public event EventHandler AllCommandsFinished
        {
            add => m_AllCommandsFinished += value;
            remove => m_AllCommandsFinished -= value;
        }

        /// <summary>
        /// Plant einen Wartungsauftrag bis zum Commit des Schreibkontextes.
        /// </summary>
        public void ScheduleMaintenanceJob(IMaintenanceJob job, object args = null)
        {
            // Jobs exist only within a write context; they run or are discarded when it closes.
            if (m_WriteCount == 0)
            {
                throw new InvalidOperationException("Cannot schedule a maintenance job outside of a write context");
            }

            // Ref return, so a newly created dictionary is stored in whichever field JobDictionary
            // chose.
            ref var dictionary = ref JobDictionary(job);
            if (dictionary == null)
            {
                dictionary = new Dictionary<IMaintenanceJob, object>();
            }

            dictionary[job] = args;
        }

        /// <summary>
        /// Löst einen Wartungsauftrag aus.
        /// </summary>
        public void TriggerMaintenanceJob(IMaintenanceJob job, MaintenanceTriggers triggers)
        {
            // MaintenanceTriggers.None schedules nothing. Stored arguments are taken as triggers
            // and merged: A already scheduled plus B gives A|B.
            if (triggers != MaintenanceTriggers.None)
            {
                var oldArgs = GetMaintenanceJobArguments(job);
                if (oldArgs != null)
                {
                    triggers |= (MaintenanceTriggers)oldArgs;
                }

                ScheduleMaintenanceJob(job, triggers);
            }
        }

        /// <summary>
        /// Liefert die aktuellen Argumente des Wartungsauftrags.
        /// </summary>
        public object GetMaintenanceJobArguments(IMaintenanceJob job)
        {
            // Looks only in the dictionary the job would go to now, which depends on whether a
            // compound operation is pending.
            return Tools.GetValue(JobDictionary(job), job);
        }

        /// <summary>
        /// Hebt einen geplanten Wartungsauftrag auf.
        /// </summary>
        public bool RemoveMaintenanceJob(IMaintenanceJob job)
        {
            var dictionary = JobDictionary(job);
            return dictionary != null && dictionary.Remove(job);
        }

        /// <summary>
        /// Liefert die Menge der inkonsistenten Daten.
        /// </summary>
        public IEnumerable<object> GetInconsistentObjects()
        {
            IEnumerable<IMaintenanceJob> jobs;

            // The result is lazy. Each job's GetInconsistentObjects is called only when the
            // sequence is enumerated, and null from a job counts as empty.
            if (m_ImmediateJobs == null && m_DeferredJobs == null)
            {
                return Enumerable.Empty<object>();
            }
            if (m_ImmediateJobs != null)
            {
                if (m_DeferredJobs != null)
                {
                    jobs = m_ImmediateJobs.Keys.Concat(m_DeferredJobs.Keys);
                }
                else
                {
                    jobs = m_ImmediateJobs.Keys;
                }
            }
            else
            {
                jobs = m_DeferredJobs.Keys;
            }

            return jobs.SelectMany(job => job.GetInconsistentObjects() ?? Enumerable.Empty<object>());
        }

        /// <summary>
        /// Beginnt eine zusammengesetzte Operation, die zu einer einzelnen Transaktion zusammengefasst wird.
        /// </summary>
        public void BeginCompoundOperation(string name)
        {
            // Compound operations begin and end only outside write contexts.
            if (m_WriteCount > 0)
            {
                throw new InvalidOperationException("Cannot be called while a write operation is in progress");
            }

            // Only the first name activates the pending operation. Later names join it.
            if (m_PendingCompoundOperations == null)
            {
                m_PendingCompoundOperations = new PendingCompoundOperations(m_Persistence, DeactivateCompoundOperations);
                m_PendingCompoundOperations.Activate();
            }

            m_PendingCompoundOperations.Names.Add(name);
        }

        /// <summary>
        /// Beendet eine zusammengesetzte Operation, weberte im Anschluss zusammen ausgeführt wird.
        /// </summary>
        public void CommitCompoundOperation(string name)
        {
            if (m_WriteCount > 0)
            {
                throw new InvalidOperationException("Cannot be called while a write operation is in progress");
            }

            // Opening the outermost write context here makes ctx.Commit run the moved jobs.
            using (var ctx = EnterWriteContext())
            {
                if (m_PendingCompoundOperations == null || !m_PendingCompoundOperations.Names.Remove(name))
                {
                    throw new InvalidOperationException("Compound operation '" + name + "' is not active");
                }

                // Only after the last name is removed do the deferred jobs become immediate jobs.
                if (m_PendingCompoundOperations.Names.Count == 0)
                {
                    // Alle Jobs verschieben
                    m_ImmediateJobs = m_DeferredJobs;

                    m_PendingCompoundOperations.Deactivate();
                    m_PendingCompoundOperations = null;
                }

                ctx.Commit();
            }
        }

        /// <summary>
        /// Liefert eine Ausnahme zwecks Warnung beim unzulässigen Wechsel des Schreibkontextes.
        /// </summary>
        private InvalidOperationException NewStateException(State newState)
        {
            return new InvalidOperationException($"Cannot change write operation state from '{m_WriteState}' to '{newState}'");
        }

        /// <summary>
        /// Dictonary für deferrierte oder unmittelbare Wartungsaufträge.
        /// </summary>
        private ref Dictionary<IMaintenanceJob, object> JobDictionary(IMaintenanceJob job)
        {
            // Job nur deferrieren, wenn eine zusammengesetzte Operation aktiv ist und der Job deferrierbar ist
            if (m_PendingCompoundOperations != null && job.Deferrable)
            {
                return ref m_DeferredJobs;
            }

            return ref m_ImmediateJobs;
        }

        /// <summary>
        /// Called back from PendingCompoundOperations. Deferred jobs are dropped without running.
        /// </summary>
        private void DeactivateCompoundOperations()
        {
            m_PendingCompoundOperations = null;
            m_DeferredJobs = null;
        }

        private void ExecuteImmediateJobs()
        {
            // Each round takes the current set and clears the field, so jobs scheduled by a
            // running job land in a fresh dictionary for the next round. The first failure throws
            // and skips the rest of its round.
            while (m_ImmediateJobs != null)
            {
                IReadOnlyDictionary<IMaintenanceJob, object> jobs = m_ImmediateJobs;
                m_ImmediateJobs = null;

                foreach (var pair in jobs)
                {
                    IEsResult result = pair.Key.Execute(pair.Value);
                    if (!EsResultHelper.IsNullOrOK(result))
                    {
                        var message = EsResultHelper.GetInternalMessage(WorkingContext, result);
                        throw new OperationAbortedException(message, result);
                    }
                }
            }
        }

        private void InvokeImmediateEvents()
        {
            // Same snapshot loop, so handlers that delay further events are also served before
            // returning.
            while (m_ImmediateEvents != null)
            {
                var events = m_ImmediateEvents;
                m_ImmediateEvents = null;

                events();
            }
        }

        private void InvokeEvents()
        {
            m_EventCycleId++;

            if (m_Events != null)
            {
                // Entries added by handlers during a round start a new dictionary, handled in the
                // next round.
                do
                {
                    Dictionary<Action<object>, object> events = m_Events;
                    m_Events = null;

                    foreach (var pair in events)
                    {
                        pair.Key(pair.Value);
                    }
                }
                while (m_Events != null);
            }
        }

        private void CommandProcessor_Executing(object sender, CommandCancelEventArgs e)
        {
            m_EventSchedulingCount++;
        }

        private void CommandProcessor_Executed(object sender, CommandCancelEventArgs e)
        {
            // Events fire when the outermost command ends, or when the processor reports no
            // command running.
            if (--m_EventSchedulingCount <= 0 || !m_CommandProcessor.IsCommandBeingExecuted)
            {
                bool failed;

                var rootCommand = e.RootCommand;
                // A missing root command counts as success. On failure the collected events are
                // dropped, not fired.
                if (rootCommand == null || rootCommand.CommandResult.ReturnCode == CommandReturnCodes.Success) // z.B. keine Ausführung
                {
                    InvokeEvents();
                    failed = false;
                }
                else
                {
                    m_Events = null;
                    failed = true;
                }

                m_EventSchedulingCount = 0; // Sicherheitshalber, im Fehlerfall könnte noch was schief gehen

                m_CommandFinished?.Invoke(this, new CommandCancelEventArgs(rootCommand, failed));

                // AllCommandsFinished is posted through the synchronizer, once per batch, or raised
                // at once without one. The flag is cleared just before invoking, so a later command
                // can post it again.
                if (m_Synchronizer == null)
                {
                    m_AllCommandsFinished?.Invoke(this, EventArgs.Empty);
                }
                else if (!m_AllCommandsFinishedScheduled && m_AllCommandsFinished != null)
                {
                    m_AllCommandsFinishedScheduled = true;

                    m_Synchronizer.BeginInvoke(new Action(() =>
                    {
                        m_AllCommandsFinishedScheduled = false;
                        m_AllCommandsFinished?.Invoke(this, EventArgs.Empty);
                    }), null);
                }
            }
        }

        /// <summary>
        /// Auf dem Stack platzierter Lesekontext.
        /// </summary>
        public struct ReadContext : IDisposable
        {
            /// <summary>
            /// Each Dispose decrements once, so disposing a copy as well lowers the read count
            /// twice.
            /// </summary>
            private readonly OperationMonitor m_Monitor;

            internal ReadContext(OperationMonitor monitor)
            {
                m_Monitor = monitor;
            }

            /// <summary>
            /// Verwirft den Lesekontext.
            /// </summary>
            public void Dispose()
            {
                m_Monitor.LeaveReadContext();
            }
        }

        /// <summary>
        /// Auf dem Stack platzierter Schreibkontext.
        /// </summary>
        public struct WriteContext : IDisposable
        {
            private readonly OperationMonitor m_Monitor;

            private readonly OperationConstraints m_OldConstraints;

            private readonly string m_FileName;

            private readonly string m_CallerName;

            private readonly object m_Arguments;

            internal WriteContext(OperationMonitor monitor, OperationConstraints oldConstraints, string fileName, string callerName, object args)
            {
                m_Monitor = monitor;
                m_OldConstraints = oldConstraints;
                m_FileName = fileName;
                m_CallerName = callerName;
                m_Arguments = args;
            }

            /// <summary>
            /// Schreibt die Änderungen des aktuellen Schreibkontextes (falls vorhanden).
            /// </summary>
            public void Commit()
            {
                m_Monitor.Commit(m_FileName, m_CallerName);
            }

            /// <summary>
            /// Bricht die Operation ab und führt ein Rollback der bisherigen Änderungen durch.
            /// </summary>
            public T Abort<T>(T result)
                where T : class, IEsResult
            {
                // Returns only if nothing was modified. Otherwise throws
                // OperationAbortedException.
                return m_Monitor.Abort<T>(result, m_FileName, m_CallerName);
            }

            /// <summary>
            /// Prüft, ob das IEsResult OK ist und führt ggf. den der Commit überhaupt oder per Abort() anderenfalls ein Rollback durch.
            /// </summary>
            public T CommitOrAbort<T>(T result)
                where T : class, IEsResult
            {
                // A null result counts as OK.
                if (EsResultHelper.IsNullOrOK(result))
                {
                    Commit();
                    return result;
                }
                else
                {
                    return Abort<T>(result);
                }
            }

            /// <summary>
            /// Prüft, ob das IEsResult OK ist und führt ggf. den der Commit überhaupt oder per Abort() anderenfalls ein Rollback durch.
            /// </summary>
            public CommandResult CommitOrAbortCommand<T>(T result)
                where T : class, IEsResult
            {
                if (EsResultHelper.IsNullOrOK(result))
                {
                    Commit();
                    return new CommandResult(CommandReturnCodes.Success, result);
                }
                else
                {
                    // Abort throws after modifications, so Fail is returned only when nothing was
                    // changed.
                    Abort<T>(result);
                    return new CommandResult(CommandReturnCodes.Fail, result);
                }
            }

            /// <summary>
            /// Verwirft den Schreibkontext.
            /// </summary>
            public void Dispose()
            {
                // Must follow every EnterWriteContext, also after Abort throws, so that count and
                // constraints unwind.
                m_Monitor.LeaveWriteContext(m_OldConstraints, m_FileName, m_CallerName, m_Arguments);
            }
        }

        /// <summary>
        /// Auf dem Stack platzierter Kontext für die Planung von Events.
        /// </summary>
        public struct EventSchedulingContext : IDisposable
        {
            private readonly OperationMonitor m_Monitor;

            internal EventSchedulingContext(OperationMonitor monitor)
            {
                m_Monitor = monitor;
            }

            /// <summary>
            /// Verwirft den Event-Planungs-Kontext und löst die geplanten Events aus.
            /// </summary>
            public void Dispose()
            {
                m_Monitor.LeaveEventSchedulingContext();
            }
        }

        // Zustandsmaschine, die im Fehlerfall Ausnahmen wirft
        // Closed: WriteContext Dispose
        // Original: WriteContext -> Touch -> Modified
        // Modified: WriteContext -> Commit -> Committed
        // Committed: WriteContext Dispose
        // Aborded: WriteContext -> Abort
        private enum State
        {
            Closed,
            Original,
            Modified,
            Committed,
            Aborted
        }

        private static int s_DlcId = -1;
    }
}
