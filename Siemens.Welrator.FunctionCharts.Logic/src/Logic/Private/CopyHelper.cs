/*
 * Static helpers for copy, cut and drag operations. SafeQuickCopyObjects runs a context copy
 * inside a single-phase progress scope. FixObjectOrder rebuilds a target relation in the source's
 * order after a copy. The two ProvideClipboardData overloads feed objects to the independent
 * clipboard formatter. GetClipboardObjects expands a selection breadth-first through domain
 * relations, browsing master and proxy pairs, folder contents and target-system relations. The
 * selection-based ProvideClipboardData consumes that expansion, so the first object yielded gets
 * the Selected role and every later one gets Relative.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using PublicCoreModel;
    using ISO = Interfaces.ObjectParams;

    internal static class CopyHelper
    {
        /// <summary>
        /// The working context comes from the target parent, and the copy runs inside a cascaded
        /// progress with a single phase set to 100 percent. The returned array is whatever the
        /// parent's context CopyObjects produces, and both progress scopes are disposed after it
        /// returns.
        /// </summary>
        public static ICoreObject[] SafeQuickCopyObjects(CopyParams copyParams)
        {
            ICoreObject targetParent = copyParams.TargetParent;
            IWorkingContext workingContext = Tools.GetWorkingContext(targetParent);

            using (ICascadedProgress progress = ProgressServiceAccess.GetFromWorkingContext(workingContext).BeginCascadedProgress(default(BeginCascadedProgressParameters)))
            using (progress.ExecutePhase(new ProgressPhase { Percent = 100 }))
            {
                return targetParent.Context.CopyObjects(copyParams);
            }
        }

        /// <summary>
        /// Makes the target anchor's relation follow the source anchor's ordered relation by
        /// clearing the target list and refilling it with each source object's copy, in source
        /// order. Sources without a copy are dropped. For example, sources A, B, C where only A and
        /// C were copied leave the target as A', C', and any earlier target entries that are not
        /// copies are removed as well.
        /// </summary>
        public static void FixObjectOrder(ICoreObject sourceAnchor, ICoreObject targetAnchor, RelationId relationId, ICopyContext copyContext)
        {
            using (ICoreObjectCollection sourceObjects = sourceAnchor.TryGetLinkedObjects(relationId, GetLinkedObjectsFlags.ApplyOrder))
            {
                // A missing relation, or one holding zero or one object, needs no reordering, so
                // the target is left untouched.
                if (sourceObjects is object && ((System.Collections.ICollection)sourceObjects).Count > 1)
                {
                    using (ICoreObjectCollection targetObjects = targetAnchor.GetLinkedObjects(relationId, GetLinkedObjectsFlags.None))
                    {
                        ((System.Collections.IList)targetObjects).Clear();
                        foreach (ICoreObject source in (System.Collections.IEnumerable)sourceObjects)
                        {
                            ICoreObject target = copyContext.GetCopy(source);
                            if (target is object)
                            {
                                targetObjects.Add(target);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one formattable with the given roles, but only when the cache offers a writable
        /// independent formatter; otherwise nothing happens.
        /// </summary>
        public static void ProvideClipboardData(IFormatterCache formatterCache, IClipboardFormattable formattable, ClipboardObjectRoles roles)
        {
            if (formatterCache.GetWritableFormatter(typeof(IIndependentFormatter)) is IIndependentFormatter standardFormatter)
            {
                standardFormatter.Add(formattable, roles, null);
            }
        }

        public static void ProvideClipboardData(object selection, IFormatterCache formatterCache, Method operation, bool byRef)
        {
            IWorkingContext workingContext = Tools.GetWorkingContext(selection as IServiceProvider, false);
            // Returns silently when the selection yields no working context or when no independent
            // formatter is writable.
            if (workingContext is null ||
                !(formatterCache.GetWritableFormatter(typeof(IIndependentFormatter)) is IIndependentFormatter standardFormatter))
                return;

            // replace selection by clipboard objects if necessary
            IEnumerable<object> graph = CopyHelper.GetClipboardObjects(workingContext, new[] { selection });

            // begin with first object as ClipboardObjectRoles.Selected, then continue as relatives ClipboardObjectRoles.Relative
            ClipboardObjectRoles objectRole = ClipboardObjectRoles.Selected;

            foreach (object selected in graph)
            {
                // Formattable objects go straight into the formatter. Any other object falls back
                // to its clipboard source, which receives the whole formatter cache. With
                // Method.None no case matches and nothing is added.
                if (Tools.GetService<IClipboardFormattable>(selected) is IClipboardFormattable formattable)
                {
                    standardFormatter.Add(formattable, objectRole, null);
                }
                else
                {
                    if (Tools.GetService<IClipboardSource>(selected) is IClipboardSource clipboardSource)
                    {
                        switch (operation)
                        {
                            case Method.DoBeginDrag:
                                clipboardSource.DoBeginDrag(formatterCache);
                                break;

                            case Method.ProvideCopyData:
                                // Copy and cut data are provided only when the source reports
                                // CanCopy or CanCut. Drag start is called without such a check.
                                if (clipboardSource.CanCopy)
                                    clipboardSource.ProvideCopyData(formatterCache, byRef);
                                break;

                            case Method.ProvideCutData:
                                if (clipboardSource.CanCut)
                                    clipboardSource.ProvideCutData(formatterCache, byRef);
                                break;
                        }
                    }
                }

                // All further objects are ClipboardObjectRoles.Relative
                objectRole = ClipboardObjectRoles.Relative;
            }
        }

        /// <summary>
        /// Determines all relevant clipboard objects (i. e. copy, cut, drag & drop)
        /// for the selected object(s) either by generic domain algorithms and/or target-specific means or mechanisms.
        /// </summary>
        public static IEnumerable<object> GetClipboardObjects(IWorkingContext workingContext, IEnumerable<object> selection)
        {
            // Each queue entry pairs an object with the selected object it was reached from. Every
            // related object inherits that pair, so target-system lookups further down use the
            // target system of the original selection.
            Queue<(object, object)> queue = new Queue<(object, object)>();

            // Enqueue all selected objects first
            foreach (object selected in selection)
            {
                // A selected domain object may substitute a different clipboard object for itself,
                // while non-domain selections are queued unchanged. Both halves of the pair start
                // as the same object.
                object clipboardObject = Tools.MapToDomainObject(selected) is DomainObject selectedDomainObject
                    ? selectedDomainObject.GetSelectedClipboardObject()
                    : selected;

                Enqueue(queue, clipboardObject, clipboardObject);
            }

            TargetBroker targetBroker = TargetBroker.Load(workingContext);

            // Records visited objects so that shared relations and cycles yield each object only
            // once.
            HashSet<object> processed = new HashSet<object>();

            while (queue.Count > 0)
            {
                (object current, object selectedObject) = queue.Dequeue();
                DomainObject domainObject = DomainFactory.Map<DomainObject>(current, false);
                // When mapping succeeds, the domain object replaces the raw item, so a core object
                // and its domain wrapper count as a single entry in processed.
                object currentObject = (object)domainObject ?? current;

                if (processed.Add(currentObject))
                {
                    // Each object is yielded before its relations are expanded. The result is lazy
                    // and breadth-first, and a caller that stops enumerating early prevents
                    // further traversal.
                    yield return currentObject;

                    // Traverse relations using either domain-specified methods or target-specific algorithms
                    bool followMaster = true;

                    if (domainObject != null)
                    {
                        System.Collections.IEnumerable relatedObjects = domainObject.GetRelatedClipboardObjects();
                        Enqueue(queue, relatedObjects, selectedObject);

                        // If a master is part of the graph, also investigate the related browsing proxy
                        if (Tools.IsTypeOf(domainObject.CoreObject, CoreModel.BrowsingMasterData.TypeId))
                        {
                            ICoreObject proxy = FolderHelper.GetBrowsingProxy(domainObject.CoreObject);
                            Enqueue(queue, proxy, selectedObject);
                        }
                    }
                    else
                    {
                        // A browsing proxy reaches this branch only as a non-domain core object.
                        // Its master is queued, but target-system relations of the proxy itself
                        // are skipped.
                        if (Tools.IsTypeOf(currentObject as ICoreObject, BrowsingProxyData.TypeId))
                        {
                            ICoreObject master = FolderHelper.GetBrowsingMaster((ICoreObject)currentObject);
                            Enqueue(queue, master, selectedObject);

                            // If a browsing proxy is part of the graph, also investigate
                            // the proxy's browsing master, but do not traverse FBs used as templates.
                            followMaster = false;
                        }
                        else
                        {
                            // If a folder is part of the graph, traverse all folder elements
                            if (FolderHelper.GetFolderType(currentObject as ICoreObject) != FolderHelper.FolderType.None)
                            {
                                using (ICoreObjectCollection elements = FolderHelper.GetFolderElements((ICoreObject)currentObject))
                                {
                                    // The elements are copied into the queue before the collection
                                    // is disposed at the end of the using block.
                                    Enqueue(queue, elements, selectedObject);
                                }

                                // Do not traverse FBs in contained folders.
                                followMaster = false;
                            }
                        }
                    }

                    // Domain objects and plain objects reach this step, while proxies and folders
                    // skip it. A missing target system or a null result enqueues nothing, because
                    // Enqueue ignores null.
                    if (followMaster)
                    {
                        TargetSystem targetSystem = targetBroker.GetTargetSystem(selectedObject);
                        System.Collections.IEnumerable targetObjects = targetSystem?.GetRelatedClipboardObjects(currentObject, selectedObject);
                        Enqueue(queue, targetObjects, selectedObject);
                    }
                }
            }
        }

        /// <summary>
        /// Null items are skipped, so callers can pass optional lookups such as a missing proxy or
        /// master without checking them first.
        /// </summary>
        private static void Enqueue(Queue<(object, object)> queue, object item, object selectedObject)
        {
            if (item != null)
            {
                queue.Enqueue((item, selectedObject));
            }
        }

        /// <summary>
        /// Queues each element of a collection with the same selected object, skipping a null
        /// collection and null elements.
        /// </summary>
        private static void Enqueue(Queue<(object, object)> queue, System.Collections.IEnumerable items, object selectedObject)
        {
            if (items != null)
            {
                foreach (object item in items)
                {
                    Enqueue(queue, item, selectedObject);
                }
            }
        }

        #region Types

        /// <summary>
        /// Selects which clipboard-source callback the selection-based ProvideClipboardData
        /// invokes. None invokes no callback.
        /// </summary>
        public enum Method
        {
            None = 0,
            DoBeginDrag,
            ProvideCopyData,
            ProvideCutData,
        }

        #endregion
    }
}
