/*
 * Resolves the task dependencies of a copy in the destination target. The target system is asked
 * to resolve all dependencies at once; each one it resolves must be a Task of the destination
 * target with the same name, ignoring case, and is registered as the resolved dependency. The
 * dependencies left unresolved are copied together into the destination resource by one local
 * copy, whose results are registered as resolved dependencies when it succeeds.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class TaskCopyResolver : CopyDependencyResolver
    {
        private readonly DomainCopyContext m_Context;

        public TaskCopyResolver(DomainCopyContext context)
        {
            m_Context = context;
        }

        public override IEsResult Resolve(IEnumerable<DomainObject> dependencies, Progress progress)
        {
            ICoreObject targetCore = m_Context.DestinationRoot.GetCoreTarget();
            IDomainObject targetResource = m_Context.DestinationRoot.Frame.GetResource(targetCore);
            var target = m_Context.DestinationRoot.GetTargetSystem();

            // One resolution item per dependency, in the same order, so Pair can match each
            // dependency with its item after resolving.
            var resolutionItems = dependencies.Select(id => new ResolutionItem(id)).ToList();

            var resolutionContext = new TaskResolutionContext(m_Context.Operation, resolutionItems, targetResource, null);

            IEsResult result = target.ResolveTasks(ResolutionMode.Copy, resolutionContext);
            // A failing resolution result is returned as it is, and nothing is copied or
            // registered.
            if (!result.IsNullOrOK())
            {
                return result;
            }

            // Execute copy if the result is okay
            // Redirect the resolved dependencies

            CopyMoveParams cmParams = new CopyMoveParams();
            foreach (var item in dependencies.Pair(resolutionItems))
            {
                var source = item.Key;
                var resolutionItem = item.Value;

                // Unresolved dependencies are gathered as copy sources.
                if (resolutionItem.ResolvedObject == null)
                {
                    cmParams.Sources.Add(source);
                }
                else
                {
                    var resolvedTask = resolutionItem.ResolvedObject as Task;
                    if (resolvedTask == null)
                    {
                        // A resolved object breaking any of these rules throws rather than
                        // producing a failed result.
                        throw new FunctionChartException($"ResolveTasks: Resolved objects must be of type {nameof(Task)}");
                    }
                    if (!targetCore.Equals(resolvedTask.GetTarget(true)))
                    {
                        throw new FunctionChartException("ResolveTasks: Resolved objects must belong to the destination target");
                    }
                    // Names compare case-insensitively, e.g. a source named Task1 accepts a
                    // resolved task named TASK1.
                    if (!string.Equals(source.Name, resolvedTask.Name, System.StringComparison.OrdinalIgnoreCase))
                    {
                        throw new FunctionChartException("ResolveTasks: Resolved objects must have the same names");
                    }
                    m_Context.SetResolvedDependency(source, resolvedTask);
                }
            }

            if (cmParams.Sources.Count > 0)
            {
                cmParams.Destination = targetResource;
                cmParams.EnableProgress = progress.Enabled;

                // One local copy takes all unresolved tasks into the destination resource; its
                // result is returned whether or not it succeeded.
                result = DomainCopyMove.Execute(false, HookCallContext.LocalCopy, cmParams);

                if (result.IsOK)
                {
                    m_Context.SetResolvedDependencies(cmParams);
                }
                return result;
            }

            // With nothing left unresolved no copy is needed.
            return EsResult.OK;
        }
    }
}
