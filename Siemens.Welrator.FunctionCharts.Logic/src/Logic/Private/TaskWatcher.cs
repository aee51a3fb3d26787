/*
 * Keeps, for one task, a map of which programs use it. Programs linked to the task as associated
 * or additional are flagged, and each ancestor program of such a program gets a Child flag with a
 * count of the additions below it. The constructor fetches the linked collections, builds the map
 * once and then follows their change events. It applies add and remove hints one at a time, or
 * rebuilds the whole map when hints are missing or of another kind, and raises TaskUseChangedEvent
 * for each program whose flags changed, or with null after a rebuild. GetFilterCondition hands out
 * a condition whose filters read this map and refresh their bound collection when that event
 * fires.
 */
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class TaskWatcher : IDisposable
    {
        #region Constants

        /// <summary>
        /// Numeric type, link and attribute identifiers passed as they stand to the domain model's
        /// IsTypeOf, GetLinkedObject(s) and GetAttribute calls.
        /// </summary>
        private const int ClassFolder = 4;
        private const int ClassProgram = 6;
        private const int ClassCfc = 10;
        private const int ClassStatement = 36;
        private const int ClassProgramInvocation = 40;

        private const int LinkProgramsAssociatedWithTask = 2501;
        private const int LinkAdditionalPrograms = 2502;
        private const int LinkStatementsAssociatedWithTask = 2503;
        private const int LinkAssociatedTask = 6501;
        private const int LinkInclusionInCfc = 6503;
        private const int LinkCalleeProgramInvocation = 40501;

        private const int AttribMainTaskMode = 36001;

        #endregion

        #region Fields

        private readonly IDomainObject m_Task;
        /// <summary>
        /// The three linked collections are created in the constructor and disposed in Dispose.
        /// </summary>
        private readonly IDomainObjectCollection m_AssociatedPrograms;
        private readonly IDomainObjectCollection m_AdditionalPrograms;
        private readonly IDomainObjectCollection m_AssociatedStatements;

        /// <summary>
        /// Replaced as a whole by BuildStatus, so the filters below read it through m_Watcher on
        /// every call instead of keeping a reference.
        /// </summary>
        private Dictionary<IDomainObject, ProgramStatus> m_ProgramStatus;

        private EventHandler<DomainObjectEventArgs> m_TaskUseChanged;

        #endregion

        #region Properties

        public IDomainObject Task
        {
            get { return m_Task; }
        }

        /// <summary>
        /// Handlers receive the program whose flags changed, or null after a full rebuild.
        /// </summary>
        public event EventHandler<DomainObjectEventArgs> TaskUseChangedEvent
        {
            add { m_TaskUseChanged += value; }
            remove { m_TaskUseChanged -= value; }
        }

        #endregion

        #region Construction / destruction

        /// <summary>
        /// BuildStatus runs before the handlers are attached, so the initial contents are counted
        /// once. The statements collection gets no handler; it is only handed to the statement
        /// filter as an intersection set.
        /// </summary>
        public TaskWatcher(IDomainObject task)
        {
            m_Task = task;
            m_AssociatedPrograms = m_Task.GetLinkedObjects(LinkProgramsAssociatedWithTask, DomainCollectionKind.Unsorted);
            m_AdditionalPrograms = m_Task.GetLinkedObjects(LinkAdditionalPrograms, DomainCollectionKind.Unsorted);
            m_AssociatedStatements = m_Task.GetLinkedObjects(LinkStatementsAssociatedWithTask, DomainCollectionKind.Unsorted);

            BuildStatus();
            m_AssociatedPrograms.CollectionChangedEvent += AssociatedPrograms_CollectionChangedEvent;
            m_AdditionalPrograms.CollectionChangedEvent += AdditionalPrograms_CollectionChangedEvent;
        }

        public void Dispose()
        {
            m_AssociatedPrograms.Dispose();
            m_AdditionalPrograms.Dispose();
            m_AssociatedStatements.Dispose();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// True only when the program itself is in the associated-programs link; additional or
        /// child use alone gives false.
        /// </summary>
        public bool HasTaskAssociation(IDomainObject program)
        {
            ProgramStatus status = Tools.GetValue(m_ProgramStatus, program);
            return (status.Use & TaskUse.Associated) != 0;
        }

        /// <summary>
        /// The nearest program in the parent chain that has an associated-task link decides, so a
        /// closer link overrides one further up. Example: the program has no link and its parent
        /// links to another task, so the result is false even if the grandparent links to this
        /// task.
        /// </summary>
        public bool RunsInTask(IDomainObject program)
        {
            // Check all parents for a task association
            for (; program != null; program = program.GetParent() as IProgram)
            {
                IDomainObject task = program.GetLinkedObject(LinkAssociatedTask);
                if (task != null)
                {
                    return (task.Equals(m_Task));
                }
            }

            return false;
        }

        /// <summary>
        /// Each call returns a new condition bound to this watcher.
        /// </summary>
        public Condition GetFilterCondition()
        {
            return new TaskCondition(this);
        }

        #endregion

        #region Highest level methods

        /// <summary>
        /// Discards the old map and refills it from both collections without raising events; the
        /// capacity is only a hint, since ancestors add entries too.
        /// </summary>
        private void BuildStatus()
        {
            m_ProgramStatus = new Dictionary<IDomainObject, ProgramStatus>(m_AssociatedPrograms.Count + m_AdditionalPrograms.Count);

            foreach (IDomainObject program in m_AssociatedPrograms)
            {
                AddTaskUse(program, TaskUse.Associated, false);
            }

            foreach (IDomainObject program in m_AdditionalPrograms)
            {
                AddTaskUse(program, TaskUse.Additional, false);
            }
        }

        /// <summary>
        /// Recurses to the parent first, so ancestors are updated before the program. Each call
        /// adds one to ChildUse on every ancestor, even when the program already had the flag;
        /// RemoveTaskUse's matching decrement relies on this. Example: P under A under R added as
        /// Associated gives R.ChildUse 1, A.ChildUse 1 and P.Use Associated.
        /// </summary>
        private void AddTaskUse(IDomainObject program, TaskUse use, bool callEvent)
        {
            IDomainObject parent = program.GetParent() as IProgram;

            if (parent != null)
            {
                AddTaskUse(parent, TaskUse.Child, callEvent);
            }

            ProgramStatus status = Tools.GetValue(m_ProgramStatus, program);

            // Recorded so that RemoveTaskUse walks the chain stored at add time instead of asking
            // the object again.
            status.Parent = parent;

            if ((use & TaskUse.Child) != 0)
            {
                status.ChildUse++;
            }

            TaskUse old = status.Use;

            status.Use |= use;
            // ProgramStatus is a struct, so the modified copy must be written back into the
            // dictionary.
            m_ProgramStatus[program] = status;

            // Only a change of flags raises the event; a ChildUse increment alone raises nothing.
            if (callEvent && status.Use != old)
            {
                OnTaskUseChanged(program);
            }
        }

        /// <summary>
        /// Does nothing for a program that is not in the map. The entry is dropped once no flag is
        /// left, and every call passes one Child decrement up to the recorded parent. Example: A
        /// with ChildUse 2 loses one descendant, so ChildUse becomes 1 and A keeps its Child flag.
        /// </summary>
        private void RemoveTaskUse(IDomainObject program, TaskUse use, bool callEvent)
        {
            ProgramStatus status;

            if (m_ProgramStatus.TryGetValue(program, out status))
            {
                // Child is cleared only when this decrement brings the count to zero.
                if ((use & TaskUse.Child) != 0 && --status.ChildUse > 0)
                {
                    // Keep TaskUse.Child flag
                    use &= ~TaskUse.Child;
                }

                TaskUse old = status.Use;

                status.Use &= ~use;

                if (status.Use != 0)
                {
                    m_ProgramStatus[program] = status;
                }
                else
                {
                    m_ProgramStatus.Remove(program);
                }

                if (callEvent && status.Use != old)
                {
                    OnTaskUseChanged(program);
                }

                // Runs even when only the count changed, mirroring the unconditional recursion in
                // AddTaskUse.
                if (status.Parent != null)
                {
                    RemoveTaskUse(status.Parent, TaskUse.Child, callEvent);
                }
            }
        }

        #endregion

        #region Events

        private void AssociatedPrograms_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            ProcessHints(e, TaskUse.Associated);
        }

        private void AdditionalPrograms_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            ProcessHints(e, TaskUse.Additional);
        }

        /// <summary>
        /// Add and remove hints are applied one by one with events. Any other reason, or a change
        /// without hints, rebuilds the whole map, which supersedes hints already applied, so
        /// processing stops there.
        /// </summary>
        private void ProcessHints(DomainObjectCollectionChangedEventArgs e, TaskUse use)
        {
            if (e.HasHints)
            {
                foreach (DomainObjectCollectionEventArgs hint in e.Hints)
                {
                    switch (hint.Reason)
                    {
                        case DomainObjectCollectionEventReason.Add:
                            AddTaskUse(hint.Object, use, true);
                            break;
                        case DomainObjectCollectionEventReason.Remove:
                            RemoveTaskUse(hint.Object, use, true);
                            break;
                        default:
                            OnRebuild();
                            return;
                    }
                }
            }
            else
            {
                OnRebuild();
            }
        }

        private void OnRebuild()
        {
            BuildStatus();
            // A null object tells listeners that any program may have changed.
            OnTaskUseChanged(null);
        }

        private void OnTaskUseChanged(IDomainObject obj)
        {
            if (m_TaskUseChanged != null)
            {
                m_TaskUseChanged(this, new DomainObjectEventArgs(obj));
            }
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// Picks a filter from the anchor and content types; any other combination throws
        /// NotSupportedException.
        /// </summary>
        private sealed class TaskCondition : SpecialCondition
        {
            private readonly TaskWatcher m_Watcher;

            public TaskCondition(TaskWatcher watcher)
            {
                m_Watcher = watcher;
            }

            public override string ToString()
            {
                return string.Format("InTask({0})", m_Watcher.Task.Name);
            }

            public override DomainCollectionFilter CreateFilter(IDomainObject anchor, IDomainObjectType contentType)
            {
                if (contentType.IsTypeOf(ClassProgram) && anchor.IsTypeOf(ClassFolder))
                {
                    return new ImplicitProgramUseFilter(m_Watcher);
                }

                // A statement is shown if the implicit filter matches it or it is in the task's
                // associated statements collection.
                if (contentType.IsTypeOf(ClassStatement) && anchor.IsTypeOf(ClassCfc))
                {
                    // Show configured statements and children which run in the task
                    return new DomainCollectionWizard.OrFilter(
                        new ImplicitStatementUseFilter(m_Watcher, anchor.GetParent()),
                        new DomainCollectionWizard.IntersectionFilter(m_Watcher.m_AssociatedStatements));
                }

                throw new NotSupportedException("Task filter can only be applied to Declarations->OrderedPrograms and Cfc->Statements");
            }
        }

        /// <summary>
        /// Matches any program that has some flag in the map, meaning it is associated, additional
        /// or an ancestor of one. Attach must run before the watcher raises events, because the
        /// handler uses m_Collection.
        /// </summary>
        private class ImplicitProgramUseFilter : DomainCollectionFilter
        {
            protected readonly TaskWatcher m_Watcher;
            protected DomainCollection m_Collection;

            public ImplicitProgramUseFilter(TaskWatcher watcher)
            {
                m_Watcher = watcher;
            }

            public override bool IsMatch(IDomainObject obj)
            {
                if (obj != null)
                {
                    ProgramStatus status = Tools.GetValue(m_Watcher.m_ProgramStatus, obj);
                    return status.Use != 0;
                }

                return false;
            }

            public override void Attach(DomainCollection collection)
            {
                m_Collection = collection;
                m_Watcher.TaskUseChangedEvent += Watcher_TaskUseChangedEvent;
            }

            public override void Detach()
            {
                m_Watcher.TaskUseChangedEvent -= Watcher_TaskUseChangedEvent;
            }

            /// <summary>
            /// A change to any program refreshes the whole bound collection.
            /// </summary>
            protected virtual void Watcher_TaskUseChangedEvent(object sender, DomainObjectEventArgs e)
            {
                m_Collection.OnCollectionChanged(false);
            }
        }

        /// <summary>
        /// For statements of one chart: disabled-mode statements match while the parent program
        /// runs in the task, and program invocations match when their callee passes the base map
        /// check.
        /// </summary>
        private sealed class ImplicitStatementUseFilter : ImplicitProgramUseFilter
        {
            private readonly IDomainObject m_ParentProgram;
            private readonly IDomainObject m_ParentProgramInclusion;
            private bool m_InTask;

            public ImplicitStatementUseFilter(TaskWatcher watcher, IDomainObject parentProgram)
                : base(watcher)
            {
                m_ParentProgram = parentProgram;
                // The inclusion object is fetched once; changes to its main task mode attribute
                // re-evaluate m_InTask.
                m_ParentProgramInclusion = m_ParentProgram.GetLinkedObject(LinkInclusionInCfc);
            }

            public override bool IsMatch(IDomainObject obj)
            {
                return ((m_InTask && MainTaskMode.Disabled.Equals(obj.GetAttribute(AttribMainTaskMode))) ||
                        (obj.IsTypeOf(ClassProgramInvocation) && base.IsMatch(obj.GetLinkedObject(LinkCalleeProgramInvocation))));
            }

            public override void Attach(DomainCollection collection)
            {
                base.Attach(collection);
                m_ParentProgramInclusion.ObjectChangedEvent += ParentProgramInclusion_ObjectChangedEvent;
                // Computed after subscribing, so a later change of the mode attribute is not
                // missed.
                m_InTask = m_Watcher.RunsInTask(m_ParentProgram);
            }

            public override void Detach()
            {
                m_ParentProgramInclusion.ObjectChangedEvent -= ParentProgramInclusion_ObjectChangedEvent;
                base.Detach();
            }

            /// <summary>
            /// Statement handlers are attached only while the parent program runs in the task,
            /// because only then does a statement's mode affect IsMatch.
            /// </summary>
            public override void Include(IDomainObject obj)
            {
                if (m_InTask)
                {
                    obj.ObjectChangedEvent += Statement_ObjectChangedEvent;
                }
            }

            public override void Exclude(IDomainObject obj)
            {
                obj.ObjectChangedEvent -= Statement_ObjectChangedEvent;
            }

            /// <summary>
            /// UpdateInTask already refreshes when the in-task state flipped, so the collection is
            /// refreshed here only otherwise, giving one refresh per event.
            /// </summary>
            protected override void Watcher_TaskUseChangedEvent(object sender, DomainObjectEventArgs e)
            {
                if (!UpdateInTask())
                {
                    m_Collection.OnCollectionChanged(false);
                }
            }

            private void ParentProgramInclusion_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
            {
                if (e.Contains(AttribMainTaskMode))
                {
                    UpdateInTask();
                }
            }

            /// <summary>
            /// Returns true when it refreshed the collection because the in-task state changed.
            /// </summary>
            private bool UpdateInTask()
            {
                bool inTask = m_InTask;
                m_InTask = m_Watcher.RunsInTask(m_ParentProgram);

                if (inTask != m_InTask)
                {
                    m_Collection.OnCollectionChanged(false);
                    return true;
                }

                return false;
            }

            private void Statement_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
            {
                if (e.Contains(AttribMainTaskMode))
                {
                    m_Collection.OnCollectionChanged(false);
                }
            }
        }

        /// <summary>
        /// Value type; every change needs a write-back into m_ProgramStatus.
        /// </summary>
        private struct ProgramStatus
        {
            public IDomainObject Parent;
            public TaskUse Use;
            public int ChildUse;
        }

        /// <summary>
        /// Flags combine: a program can be associated and also the Child of another flagged
        /// program.
        /// </summary>
        [Flags]
        private enum TaskUse
        {
            None = 0,
            Associated = 0x1,
            Additional = 0x2,
            Child = 0x4
        }

        #endregion
    }
}
