/*
 * Keeps substitute objects that stand for a task inside a program, each linked to its task through
 * the TaskSubstituteData.Task link. Lookups scan a substitutes relation including deleted objects
 * and match on that link. FindOrCreate reuses a matching substitute or creates one under the
 * program's TaskSubstitutes relation. GetStatements reads the statements attached to a substitute.
 * TryDelete removes a live substitute once it has no statements, and it schedules cleanup of the
 * linked task first.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal static class TaskSubstitute
    {
        public static ICoreObject Create(ICoreObject program, ICoreObject task)
        {
            var substitute = Tools.CreateCoreObject(program, ProgramData2.TaskSubstitutes, TaskSubstituteData.TypeId);
            substitute.AddLink(TaskSubstituteData.Task, task);
            return substitute;
        }

        /// <summary>
        /// Deleted substitutes are searched too, so a deleted substitute for the task can be
        /// returned. Returns null when the relation is absent or nothing matches, and throws
        /// through GetTask if a scanned substitute has lost its Task link.
        /// </summary>
        public static ICoreObject Find(
            ICoreObject coreObject,
            RelationId substitutesId,
            ICoreObject task)
        {
            using (var substitutes = coreObject.TryGetLinkedObjects(substitutesId, GetLinkedObjectsFlags.IncludeDeleted))
            {
                if (substitutes != null)
                {
                    foreach (ICoreObject substitute in substitutes)
                    {
                        if (task.Equals(GetTask(substitute)))
                        {
                            return substitute;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only the program's TaskSubstitutes relation is searched, and a new substitute is created
        /// only when Find returns null.
        /// </summary>
        public static ICoreObject FindOrCreate(ICoreObject program, ICoreObject task)
        {
            return Find(program, ProgramData2.TaskSubstitutes, task) ?? Create(program, task);
        }

        /// <summary>
        /// This is a lazy iterator, so the linked collection stays open until enumeration ends or
        /// is abandoned, and a substitute without a Task link throws partway through the sequence.
        /// </summary>
        public static IEnumerable<ICoreObject> GetTasks(
            ICoreObject coreObject,
            RelationId substitutesId)
        {
            using (var substitutes = coreObject.TryGetLinkedObjects(substitutesId, GetLinkedObjectsFlags.IncludeDeleted))
            {
                if (substitutes != null)
                {
                    foreach (ICoreObject substitute in substitutes)
                    {
                        yield return GetTask(substitute);
                    }
                }
            }
        }

        public static ICoreObject GetTask(ICoreObject substitute)
        {
            ICoreObject task = substitute.GetLinkedObject(TaskSubstituteData.Task, GetLinkedObjectsFlags.None);
            if (task == null)
            {
                throw new InconsistentDataException("TaskSubstitute missing link to Task");
            }

            return task;
        }

        /// <summary>
        /// When dynamic is true, deleted statements are left out; otherwise they are included.
        /// </summary>
        public static ICoreObjectCollection GetStatements(ICoreObject substitute, bool dynamic)
        {
            return substitute.GetLinkedObjects(
                TaskSubstituteData.Statements,
                dynamic ? GetLinkedObjectsFlags.None : GetLinkedObjectsFlags.IncludeDeleted);
        }

        /// <summary>
        /// An already deleted substitute is left untouched.
        /// </summary>
        public static void TryDelete(ICoreObject substitute)
        {
            if (substitute.IsDeleted)
            {
                return;
            }

            // The statements count decides deletion, so a substitute that still carries any
            // statement survives.
            if (Tools.GetLinkedObjectCount(substitute, TaskSubstituteData.Statements) == 0)
            {
                // The task is resolved before Delete runs, while the substitute and its Task link
                // still exist.
                Task task = DomainFactory.Map<Task>(GetTask(substitute), true);
                task.ScheduleCleanUp();
                substitute.Delete();
            }
        }
    }
}
