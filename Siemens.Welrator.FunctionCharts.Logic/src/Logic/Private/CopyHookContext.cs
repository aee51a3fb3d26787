/*
 * Records the source, copy and parent of each copied object in index-aligned lists and exposes
 * them to target hooks. The dispatcher base calls PrepareHook for each target module and
 * ExecuteHook for each hook; a null hook falls back to the target system's OnCopy. Hook object
 * queries build a CopyHookObjectCollector lazily from the recorded entries. CollectHookObjects
 * adds the children of each copy once copies exist, and Clear empties the context so it can be
 * filled again.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class CopyHookContext : HookDispatcher<ICopyHookContext>, ICopyHookContext
    {
        readonly CopyMoveParams m_CopyMoveParams;
        readonly InterfaceList<DomainObject, IDomainObject> m_Sources;
        readonly InterfaceList<DomainObject, IDomainObject> m_Parents;

        /// <summary>
        /// Created on the first non-null copy and left null while only null copies are added.
        /// </summary>
        InterfaceList<DomainObject, IDomainObject> m_Copies;
        /// <summary>
        /// Built lazily by SetupObjectCollector and discarded by Clear, so the next query rebuilds
        /// it from the current entries.
        /// </summary>
        CopyHookObjectCollector m_ObjectCollector;


        public CopyHookContext(CopyMoveParams copyMoveParams)
        {
            m_CopyMoveParams = copyMoveParams;

            m_Sources = new InterfaceList<DomainObject, IDomainObject>(new List<DomainObject>());
            m_Parents = new InterfaceList<DomainObject, IDomainObject>(new List<DomainObject>());
        }

        #region Overriden HookDispatcher functionality

        protected override IEsResult PrepareHook(TargetModule module)
        {
            return module.OnCopy(this);
        }

        protected override IEsResult ExecuteHook(Func<ICopyHookContext, IEsResult> hookExecution)
        {
            // A null delegate routes to the target system's own OnCopy, passing check-only or
            // normal mode according to CheckOnly.
            if (hookExecution == null)
                return TargetSystem.OnCopy(CheckOnly ? HookMode.CheckOnly : HookMode.NormalExecution, this);
            else
                return hookExecution(this);
        }

        #endregion

        #region Public interface

        public IDomainObject CommonParent { get; internal set; }

        public int Count => m_Sources.Count;

        public IList<IDomainObject> Sources
        {
            get { return m_Sources; }
        }

        public IList<IDomainObject> Copies
        {
            get { return m_Copies; }
        }

        public IList<IDomainObject> Parents
        {
            get { return m_Parents; }
        }

        public IDictionary<string, object> Arguments
        {
            get { return m_CopyMoveParams.Arguments; }
        }

        public object TargetSystemData
        {
            get { return m_CopyMoveParams.TargetSystemData; }
        }

        public object FolderParams
        {
            get { return m_CopyMoveParams.FolderParams; }
        }

        public bool ProgressEnabled { get; internal set; }


        IEnumerable<HookItem> IHookObjectAccess.GetRootObjects()
        {
            SetupObjectCollector();
            return m_ObjectCollector.GetObjects(0, true);
        }

        IEnumerable<HookItem> IHookObjectAccess.GetRootObjects(int typeId)
        {
            SetupObjectCollector();
            return m_ObjectCollector.GetObjects(typeId, true);
        }

        IEnumerable<HookItem> IHookObjectAccess.GetAllObjects(int typeId)
        {
            // Unlike the root queries, these do not build the collector. CheckIfReady receives the
            // collector cast to HookObjectCollector, which is null if no root query or collection
            // has run yet.
            HookObjectCollector.CheckIfReady(m_ObjectCollector as HookObjectCollector, typeId);
            return m_ObjectCollector.GetObjects(typeId, false);
        }

        IEnumerable<HookItem> IHookObjectAccess.GetAggregatedObjects(HookItem rootObject, int typeId)
        {
            HookObjectCollector.CheckIfReady(m_ObjectCollector as HookObjectCollector, typeId);
            return m_ObjectCollector.GetAggregatedObjects(rootObject, typeId);
        }
        #endregion

        #region Internal

        /// <summary>
        /// Source and parent are always appended, but the copy only when it is non-null. The
        /// index-based readers below assume that either every call passed a copy or none did, so
        /// that index i names the same object in each list.
        /// </summary>
        internal void Add(DomainObject source, DomainObject copy, DomainObject parent)
        {
            if (copy != null)
            {
                if (m_Copies == null)
                    m_Copies = new InterfaceList<DomainObject, IDomainObject>(new List<DomainObject>());

                m_Copies.Original.Add(copy);
            }

            m_Sources.Original.Add(source);
            m_Parents.Original.Add(parent);
        }

        /// <summary>
        /// Clearing the collector forces it to be rebuilt from the new entries on the next hook
        /// query.
        /// </summary>
        internal void Clear()
        {
            m_Sources.Original.Clear();
            m_Parents.Original.Clear();
            m_Copies = null;
            m_ObjectCollector = null;
        }

        /// <summary>
        /// Runs only outside check-only mode and only when the target system supplies an OnCopy
        /// traversal guide. The guide and the copy lookup are set on the collector before each
        /// copy's children are added with its source and a root id derived from its index. This
        /// requires Copies to hold one entry per source.
        /// </summary>
        internal void CollectHookObjects(Func<DomainObject, DomainObject> copyLookup)
        {
            if (!CheckOnly)
            {
                TraversalGuide traversalGuide = TargetSystem?.GetTraversalGuide(TargetProxy.GuideSlot.OnCopy);
                if (traversalGuide != null)
                {
                    SetupObjectCollector();
                    m_ObjectCollector.Guide = traversalGuide;
                    m_ObjectCollector.CopyLookup = copyLookup;

                    for (int index = 0; index < m_Copies.Original.Count; index++)
                    {
                        DomainObject copy = m_Copies.Original[index];
                        DomainObject source = m_Sources.Original[index];
                        m_ObjectCollector.AddChildren(copy, source, HookItem.IndexToId(index));
                    }
                }
            }
        }

        private void SetupObjectCollector()
        {
            if (m_ObjectCollector == null)
            {
                m_ObjectCollector = new CopyHookObjectCollector();
                for (int index = 0; index < m_Sources.Original.Count; index++)
                {
                    // Copies may be null as a whole, which gives items without a target. For
                    // example, index 0 produces an item with root id HookItem.IndexToId(0), keyed
                    // by its source's domain type.
                    DomainObject target = m_Copies?.Original[index];
                    DomainObject parent = m_Parents.Original[index];
                    DomainObject source = m_Sources.Original[index];

                    int rootId = HookItem.IndexToId(index);
                    var item = new CopyHookItem(target, parent, source) { RootId = rootId };
                    m_ObjectCollector.Add(source.DomainType, item);
                }
            }
        }
        #endregion
    }
}
