using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Siemens.Automation.Basics.Basics.Core;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Implementation of the OnCreate hook context.
    /// </summary>
    internal sealed class CreateHookContext : HookDispatcher<ICreateHookContext>, ICreateHookContext, IHookObjectAccess, IHookOnlineAccess
    {
        /// <summary>
        /// These three lists run in parallel: index i of initializers, objects and parents
        /// describes the same created object. Add keeps them in step, and i also gives the root id
        /// through HookItem.IndexToId.
        /// </summary>
        private readonly InterfaceList<ObjectParams, ObjectParams> m_Initializers;
        private readonly InterfaceList<DomainObject, IDomainObject> m_Objects;
        private readonly InterfaceList<DomainObject, IDomainObject> m_Parents;

        // NOTE: Creation of Function Block IOs is currently the exclusive use case for "noRoot-objects".
        // They are not allowed to be part (or referenced from) the function block root object...
        private bool[] m_NoRoot;

        // The object collector collects all objects together with their micro objects arranged in per micro object type
        // microobject groups. For optimization, this is done only the first time e.g. the user asks for all DataUnits created.
        // Even to be faster the collection is not created completely, but "per micro object type order optimized".
        // When the user asks the first time e.g. for all "Variables", the indexed micro object order is investigated to ensure
        // that all variables are collected. Other objects remain uncollected (depending on the order defined in the microobject
        // index of the MicroModel). In parallel the rest of the Variables (since those have not been created at the start in this
        // order) are added. So this increases these micro-object-group-lists in an incremental manner.
        private StandardHookObjectCollector m_ObjectCollector;

        public CreateHookContext()
        {
            m_Initializers = new InterfaceList<ObjectParams, ObjectParams>(new List<ObjectParams>());
            m_Objects = new InterfaceList<DomainObject, IDomainObject>(new List<DomainObject>());
            m_Parents = new InterfaceList<DomainObject, IDomainObject>(new List<DomainObject>());
        }

        protected override IEsResult PrepareHook(TargetModule module)
        {
            return module.OnCreate(this);
        }

        protected override IEsResult ExecuteHook(Func<ICreateHookContext, IEsResult> hookExecution)
        {
            return hookExecution == null
                ? TargetSystem.OnCreate(CheckOnly ? HookMode.Check : HookMode.Process, this)
                : hookExecution(this);
        }

        internal void Add(ObjectParams objectParams, DomainObject parent, DomainObject obj, bool noRoot = false)
        {
            m_Initializers.Original.Add(objectParams);
            m_Objects.Original.Add(obj);
            m_Parents.Original.Add(parent);

            if (noRoot)
            {
                // The flag array stays null until the first noRoot object, and is only resized
                // when one is added. It can therefore be shorter than the lists, and missing
                // entries count as false. For example, a noRoot third object gives
                // [false,false,true]; a normal fourth object leaves the length at 3.
                Array.Resize(ref m_NoRoot, m_Objects.Count);
                m_NoRoot[m_Objects.Count - 1] = true;
            }
        }

        internal void CollectHookObjects()
        {
            // In check mode no hook objects are collected.
            if (CheckOnly)
            {
                return;
            }

            var guide = TargetSystem?.GetTraversalGuide(TargetProxy.GuideSlot.OnCreate);
            // Collection runs only when the target system supplies an OnCreate traversal guide.
            if (guide != null)
            {
                SetupObjectCollector();
                m_ObjectCollector.Guide = guide;

                for (int i = 0; i < m_Objects.Original.Count; ++i)
                {
                    if (m_NoRoot != null && i < m_NoRoot.Length && m_NoRoot[i])
                    {
                        continue; // NoRoot-objects are not to be added to the hook object collection.
                    }

                    var obj = m_Objects.Original[i];
                    // The root id comes from the list index, so it matches the RootId set in
                    // SetupObjectCollector.
                    m_ObjectCollector.AddChildren(obj, HookItem.IndexToId(i));
                }
            }
        }

        #region Creation arguments

        public IDomainObject CommonParent { get; internal set; }

        #endregion

        #region ICreateHookContext

        public int Count
        {
            get { return m_Objects.Count; }
        }

        public IList<ObjectParams> Initializers
        {
            get { return m_Initializers; }
        }

        public IList<IDomainObject> Objects
        {
            get { return m_Objects; }
        }

        public IList<IDomainObject> Parents
        {
            get { return m_Parents; }
        }

        #endregion

        #region IHookObjectAccess

        IEnumerable<HookItem> IHookObjectAccess.GetRootObjects()
        {
            SetupObjectCollector();
            // Type 0 asks for the root objects of every type.
            return m_ObjectCollector.GetObjects(0, true);
        }

        IEnumerable<HookItem> IHookObjectAccess.GetRootObjects(int typeId)
        {
            SetupObjectCollector();
            return m_ObjectCollector.GetObjects(typeId, true);
        }

        IEnumerable<HookItem> IHookObjectAccess.GetAllObjects(int typeId)
        {
            // Unlike the root-object queries, these do not build the collector; its readiness is
            // left to CheckIfReady.
            HookObjectCollector.CheckIfReady(m_ObjectCollector, typeId);
            return m_ObjectCollector.GetObjects(typeId, false);
        }

        IEnumerable<HookItem> IHookObjectAccess.GetAggregatedObjects(HookItem rootObject, int typeId)
        {
            HookObjectCollector.CheckIfReady(m_ObjectCollector, typeId);
            return m_ObjectCollector.GetAggregatedObjects(rootObject, typeId);
        }

        #endregion

        #region Internals

        private void SetupObjectCollector()
        {
            // The collector is built only on first use. Objects added after that are not in it.
            if (m_ObjectCollector != null)
            {
                return;
            }

            m_ObjectCollector = new StandardHookObjectCollector();
            for (int i = 0; i < m_Objects.Original.Count; ++i) // after build all required hook objects and micro objects are present in the queue.
            {
                if (m_NoRoot != null && i < m_NoRoot.Length && m_NoRoot[i])
                {
                    continue; // NoRoot-objects are not to be added to the hook object collection.
                }

                var obj = m_Objects.Original[i];
                var item = new CreateHookItem(obj, m_Parents.Original[i], m_Initializers.Original[i])
                {
                    RootId = HookItem.IndexToId(i)
                };
                m_ObjectCollector.Add(obj.DomainType, item);
            }
        }

        #endregion
    }
}
