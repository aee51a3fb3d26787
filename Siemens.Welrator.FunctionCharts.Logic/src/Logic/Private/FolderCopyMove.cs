/*
 * Copies or moves function-chart folders, browsing proxies and programs to a folder or target;
 * with checkOnly it only checks whether that would work. Execute resets the per-call fields, and
 * CollectSources walks the sources recursively to fill a program list, a list of proxies and
 * folders to copy as core objects, and a program-to-proxy map. After the destination,
 * target-system and compatibility checks, CopyBrowsingProxies copies the core objects and keeps a
 * copy lookup. The programs then go through DomainCopyMove, and LinkBrowsingProxies joins each
 * resulting program to a copied proxy or to a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.DcsGraph.ObjectsLib.Wrapper;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.Merge;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;
using Siemens.Automation.DomainModel;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class FolderCopyMove
    {
        /// <summary>
        /// Set when a system folder appears among the sources at any depth; Execute then refuses a
        /// copy within the same target system.
        /// </summary>
        private bool m_SystemFolderUnrolled;
        /// <summary>
        /// Core objects copied directly: user folders and program proxies found at top level, where
        /// the contents of a system folder also count as top level.
        /// </summary>
        private List<ICoreObject>   m_BrowsingSources;
        private List<IDomainObject> m_ProgramSources;
        /// <summary>
        /// Maps each collected program to its browsing proxy, so the copy of that proxy can be
        /// found after copying.
        /// </summary>
        private Dictionary<IDomainObject, ICoreObject> m_ProxyMapping;
        /// <summary>
        /// Set by CopyBrowsingProxies only when it really copies; it stays null in check-only runs
        /// or when there are no browsing sources, and LinkBrowsingProxies allows for that.
        /// </summary>
        private CoreCopyLookupContainer m_ProxyCopyLookup;

        public FolderCopyMove()
        {
        }

        /// <summary>
        /// Accepts function-charts folders of either type and targets, and only when they are in a
        /// working context and not read-only.
        /// </summary>
        public static bool IsValidDestination(ICoreObject destination)
        {
            if ((FolderHelper.GetFolderType(destination) != FolderHelper.FolderType.None) ||
                (destination.IsTypeOf(CoreTarget.TypeId)))
            {
                return
                    (destination.Context.EnvironmentType == EnvironmentType.Working) &&
                    !destination.IsReadOnly;
            }
            return false;
        }

        /// <summary>
        /// Returns the first failing result; on success it returns the program copy/move result, or
        /// OK when no programs were collected.
        /// </summary>
        public IEsResult Execute(bool checkOnly, bool move, IEnumerable sources, ICoreObject destination)
        {
            if (!IsValidDestination(destination))
            {
                return EsResult.InvalidArgument("Destination type not supported");
            }

            // Per-call state is reset here, discarding the lists and lookup of any earlier run on
            // this instance.
            m_SystemFolderUnrolled = false;
            m_BrowsingSources = new List<ICoreObject>();
            m_ProgramSources = new List<IDomainObject>();
            m_ProxyMapping = new Dictionary<IDomainObject, ICoreObject>();
            m_ProxyCopyLookup = null;

            // Collect sources, check folder state, collect browsing proxies and programs.
            if (!CollectSources(sources, true))
            {
                return EsResult.OperationNotSupported;
            }

            // Find target through a program or browsing proxy.
            ICoreObject target =
                (m_ProgramSources.Count  > 0) ? m_ProgramSources[0].GetTarget() :
                (m_BrowsingSources.Count > 0) ? m_BrowsingSources[0].GetTarget() : null;

            if (target is null)
            {
                return EsResult.OperationNotSupported;
            }

            // Get system folder and target system.
            IWorkingContext ctx = destination.GetWorkingContext();
            FunctionChartsFrame frame = FunctionChartsFrame.Load(ctx);
            // DiscreteCheck is on only for real runs; CanCreateResource fills param.TargetSystem,
            // which is read below.
            ResourceParams param = new ResourceParams() { DiscreteCheck = !checkOnly };

            ICreationResult result = frame.CanCreateResource(destination, null, param);

            if (!result.IsOK)
            {
                return result;
            }

            TargetProxy   system = param.TargetSystem;
            IWorkingContext targetCtx = target.GetWorkingContext();
            TargetMeta    meta   = TargetBroker.Load(targetCtx).GetTargetMeta(target);

            if ((system is null) || (meta is null))
            {
                return EsResult.OperationNotSupported;
            }

            // Check whether folder copy/move is supported.
            if (m_SystemFolderUnrolled && (system.Target == target))
            {
                return EsResult.OperationNotSupported;
            }

            // Check whether the target systems are compatible.
            if ((system.Meta != meta) && !system.IsCompatibleSystem(meta, CompatibilityCallContext.Paste))
            {
                return new EsResult(ResultCode.HardwareConfigurationMismatch, meta.GetDisplayName());
            }

            // Get "target" folder (create it if needed).
            IDomainObject folder = (EsResult.HasCode(result, ResultCode.RemovingElement) ? result.Object : null);

            // A check-only run without such a folder ends here as OK, so the proxy and program
            // checks below do not run for it.
            if ((folder is null) && checkOnly)
            {
                return EsResult.OK;
            }

            if (!destination.IsTypeOf(FolderData.TypeId))
            {
                // A target destination is replaced by its system folder, created only in real
                // runs; if none is returned, the target itself stays the destination.
                destination = FolderHelper.GetSystemFolder(destination, !checkOnly) ?? destination;
            }

            // Move/copy.
            CoreCopyConflictResolver resolver = new CoreCopyConflictResolver(destination.Context, CopyMoveConflictBehavior.KeepBoth, false);

            // Proxies and folders are copied before the programs so that LinkBrowsingProxies can
            // find their copies in m_ProxyCopyLookup.
            if (m_BrowsingSources.Count > 0)
            {
                IEsResult esResult = CopyBrowsingProxies(checkOnly, destination, move, resolver);

                if (!esResult.IsOK)
                {
                    return esResult;
                }
            }

            if (m_ProgramSources.Count > 0)
            {
                if ((folder == null) && !checkOnly)
                {
                    result = frame.CreateResource(destination);

                    if (!result.IsOK)
                    {
                        return result;
                    }

                    folder = result.Object;
                }

                CopyMoveParams param2 = new CopyMoveParams(m_ProgramSources, folder, -1)
                {
                    ConflictBehavior = resolver.Resolution,
                    FolderParams     = this,
                    EnableProgress   = true
                };

                IEsResult esResult = move ? DomainCopyMove.Move(checkOnly, param2) : DomainCopyMove.Copy(checkOnly, param2);

                if (!esResult.IsOK)
                {
                    return esResult;
                }
                if (!checkOnly)
                {
                    // Linking runs only in real runs after a successful copy or move, and reads
                    // param2.Copies by the same index as m_ProgramSources.
                    LinkBrowsingProxies(ctx, destination, param2.Copies);
                }

                return esResult;
            }
            return EsResult.OK;
        }

        /// <summary>
        /// Returns false on the first null, non-core, deleted or unmappable source, which Execute
        /// reports as OperationNotSupported. topLevel is true for the caller's sources and for
        /// system-folder contents, but false inside user folders, whose elements are copied with
        /// the folder. Example: a user folder U holding program P adds U to m_BrowsingSources and
        /// adds P to m_ProgramSources and m_ProxyMapping, but does not add P's proxy separately.
        /// </summary>
        private bool CollectSources(IEnumerable sources, bool topLevel)
        {
            foreach (object source in sources)
            {
                // Get src value from reference browsing.
                ICoreObject src = source as ICoreObject;

                if (src is null || src.IsDeleted)
                {
                    return false;
                }

                // Handle all folder types (per recursion).
                FolderHelper.FolderType folderType = FolderHelper.GetFolderType(src);

                if ((folderType != FolderHelper.FolderType.None))
                {
                    if (folderType == FolderHelper.FolderType.System)
                    {
                        m_SystemFolderUnrolled = true;
                    }
                    else if (topLevel)
                    {
                        m_BrowsingSources.Add(src);
                    }

                    // Recurse.
                    using (ICoreObjectCollection subSources = FolderHelper.GetFolderElements(src))
                    {
                        if (!CollectSources(subSources, folderType == FolderHelper.FolderType.System))
                        {
                            return false;
                        }
                    }
                    continue;
                }

                // Find domain specific source => Proxy or Program resp.
                if (src.IsTypeOf(BrowsingProxyData.TypeId))
                {
                    // A proxy is replaced by its browsing master, so the domain object behind it
                    // is what gets collected.
                    src = FolderHelper.GetBrowsingMaster(src);
                }

                IDomainObject dSrc = src.MapToDomainObject();

                if (dSrc == null || dSrc.IsDeleted)
                {
                    return false;
                }

                // Collect programs
                if ((dSrc.GetObjectType().Id == DomainObjectIds.Program.Type) &&
                    DomainHelper.AddTopLevelObject(m_ProgramSources, dSrc))
                {
                    // The proxy is read from the program itself, so a program selected directly
                    // and one reached through its proxy end up with the same entry.
                    ICoreObject snk = (dSrc as IBrowsingMaster)?.ProxyCoreObject;

                    if (snk is object)
                    {
                        // Collect proxies.
                        if (topLevel)
                        {
                            m_BrowsingSources.Add(snk);
                        }

                        if (m_ProxyMapping is object)
                        {
                            m_ProxyMapping[dSrc] = snk;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The check part runs in both modes: all sources must share one parent, the destination
        /// must not lie inside any source, and a move into the current parent is refused. Example:
        /// proxies under two different folders give PositionAmbiguous.
        /// </summary>
        private IEsResult CopyBrowsingProxies(bool checkOnly, ICoreObject destination, bool move, CoreCopyConflictResolver conflictResolver)
        {
            // >>>Read consistency check
            ICoreObject fixedParent = null;

            foreach (ICoreObject browsingSource in m_BrowsingSources)
            {
                ICoreObject parent = browsingSource.GetParent();

                if ((fixedParent is null))
                {
                    fixedParent = parent;
                }
                else if ((fixedParent != parent))
                {
                    return new EsResult(ResultCode.PositionAmbiguous);
                }

                if (destination.IsAggregated(browsingSource, null))
                {
                    return new EsResult(ResultCode.MovingUnderItself);
                }
            }

            if (move && (fixedParent == destination))
            {
                return EsResult.OperationNotSupported;
            }
            // <<<end

            if (!checkOnly)
            {
                CopyParams copyparams = new CopyParams(destination);

                copyparams.CopyTransientObjects = true;
                copyparams.Add(m_BrowsingSources, FolderData.AggregatedElements);
                copyparams.ConflictResolver = conflictResolver;

                m_ProxyCopyLookup = copyparams.CopyLookupContainer;
                // The sources are registered, so a source left without a copy shows a failed copy.
                foreach (ICoreObject browsingSource in m_BrowsingSources)
                {
                    m_ProxyCopyLookup.RegisterSource(browsingSource);
                }
                // Registering the mapped program proxies too lets LinkBrowsingProxies find copies
                // of proxies that travel inside copied user folders.
                foreach (ICoreObject proxy in m_ProxyMapping.Values)
                {
                    m_ProxyCopyLookup.RegisterSource(proxy);
                }

                // The copy result is not used. A user cancel is detected through the resolver
                // instead, and other failures through sources that have no copy in the lookup.
                _ = destination.Context.CopyObjects(copyparams);

                if (conflictResolver.Resolution == CopyMoveConflictBehavior.Cancel)
                {
                    return new EsResult(ResultCode.Cancelled);
                }

                foreach (ICoreObject browsingSource in m_BrowsingSources)
                {
                    if (m_ProxyCopyLookup.GetCopy(browsingSource) is null)
                    {
                        return EsResult.OperationNotSupported;
                    }
                }

                // Sources are deleted only after every copy is confirmed, through the context of
                // their common parent.
                if (move)
                {
                    fixedParent.Context.DeleteObjects(m_BrowsingSources.ToArray());
                }
            }
            return EsResult.OK;
        }

        /// <summary>
        /// For each program, if its proxy was copied, the program copy, or the source program when
        /// there is no copy, is assigned to that proxy copy. Otherwise a program copy gets a new
        /// proxy under destination, and a program with neither gets no link.
        /// </summary>
        private void LinkBrowsingProxies(IWorkingContext workingContext, ICoreObject destination, IList<IDomainObject> programCopies)
        {
            for (int i = 0; i < m_ProgramSources.Count; i++)
            {
                IDomainObject dSrc = m_ProgramSources[i];
                // A null Copies list leaves dSnk null, so only the existing-proxy branch can
                // apply, and it uses the source program.
                IDomainObject dSnk = (programCopies is object) ? programCopies[i] : null;

                ICoreObject srcProxy = m_ProxyMapping.GetValue(dSrc);
                // A null srcProxy or a null lookup skips to the new-proxy branch.
                ICoreObject snkProxy = (srcProxy is null) ? null : m_ProxyCopyLookup?.GetCopy(srcProxy);

                // Linked to existing proxy.
                if (snkProxy is object)
                {
                    ICoreObject browsingMaster = (dSnk ?? dSrc).MapToCoreObject();

                    FolderHelper.AssignToProxy(browsingMaster, snkProxy);

                    AutomarkHelper.AddObject(workingContext, browsingMaster);
                    continue;
                }

                // create new proxy
                if (dSnk is object)
                {
                    ICoreObject browsingMaster = dSnk.MapToCoreObject();

                    FolderHelper.AssignToProxy(browsingMaster, destination);

                    AutomarkHelper.AddObject(workingContext, browsingMaster);
                }
            }
        }
    }
}
