/*
 * Domain object for a context's environment. Its raw data is the environment root core object,
 * while its own data lives in a separate environment-data core object linked beneath that root.
 * GetData finds that object lazily and creates it only for a write. The nested relation classes
 * expose IO assignments through the micro model and resources as descendants of the root. The
 * static helpers filter IO assignments by target, or by whether their host sits under environment
 * data. The environment has no parent, ignores event subscriptions, and answers every access and
 * edit request with OK.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.MicroModel;
using DomainCollectionKind = Siemens.Welrator.ES.Interfaces.DomainCollectionKind;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class Environment : DomainObject, IRepresentative, IEnvironmentChangeProvider
    {
        /// <summary>
        /// Cached environment-data core object; null until found or created, and looked up again
        /// once deleted.
        /// </summary>
        private ICoreObject m_CoreObject;

        #region Construction

        public Environment()
        { }

        /// <summary>
        /// Applies the root directly through the base, bypassing the override, so the data object
        /// stays unresolved until GetData.
        /// </summary>
        public Environment(DomainFactory factory, ICoreContext coreContext)
        {
            var implementation = factory.GetImplementation(GetType());
            base.ApplyData(implementation, coreContext.EnvironmentRootObject);
        }

        /// <summary>
        /// Receives the environment-data object but hands its context's root to the base, so on
        /// either route RawData ends up as the root.
        /// </summary>
        public override void ApplyData(DomainImplementation implementation, object data)
        {
            m_CoreObject = (ICoreObject)data;
            base.ApplyData(implementation, m_CoreObject.Context.EnvironmentRootObject);
        }

        #endregion

        public override object GetData(bool forWrite)
        {
            if (m_CoreObject == null || m_CoreObject.IsDeleted)
            {
                // The search is recursive from the root and may still return null when no
                // environment data exists yet.
                m_CoreObject = EnvironmentRootObject.GetLinkedObject(CoreModel.EnvironmentData.InRelations.FunctionChartsEnvironment, GetLinkedObjectsFlags.Recursive);
            }

            // Reads never create anything and may return null; only a write creates the data
            // object under the root and binds this instance to it as business logic.
            if (forWrite && m_CoreObject == null)
            {
                m_CoreObject = Tools.CreateCoreObject(EnvironmentRootObject,
                                                      CoreModel.EnvironmentData.InRelations.FunctionChartsEnvironment,
                                                      CoreModel.EnvironmentData.TypeId);
                DomainFactory.SetBusinessLogic(m_CoreObject, this);
            }
            return m_CoreObject;
        }

        public override DataEventSource GetDataEventSource()
        {
            // The event source is tied to the root and the relation rather than to the data
            // object, which may not exist yet.
            return new CoreEventSourceTransient(EnvironmentRootObject, CoreModel.EnvironmentData.InRelations.FunctionChartsEnvironment);
        }

        public override ICoreObject GetContextCoreObject()
        {
            return EnvironmentRootObject;
        }

        protected override DomainObject ProvideParent()
        {
            // The environment is the top of the domain hierarchy.
            return null;
        }

        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            int typeId = objectParams.TypeId;
            switch (typeId)
            {
                // The generic, input and output assignment types all go through the same
                // IOAssignment builder into the IOAssignments relation; other types fall back to
                // the base builder.
                case DomainObjectIds.IOAssignment.Type:
                case DomainObjectIds.InputAssignment.Type:
                case DomainObjectIds.OutputAssignment.Type:
                    return new IOAssignment.Builder(objectParams, this, DomainObjectIds.Environment.Relations.IOAssignments);
                default:
                    return base.GetChildBuilder(objectParams);
            }
        }

        #region Implements

        [Implements(DomainObjectIds.Environment.Relations.IOAssignments)]
        sealed class IOAssignmentsRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // Assignment links are read through the micro model relation, not through core
                // objects.
                return new MicroRelationAccess(MicroModel.EnvironmentData.Relations.IOAssignments);
            }
        }

        [Implements(DomainObjectIds.Environment.Relations.Resources)]
        private sealed class ResourcesRelation : DomainRelation
        {
            public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
            {
                Environment environment = (Environment)obj;
                // Resources are searched by type among the root's descendants, recursively only
                // when SubEntries are requested.
                ICoreObjectCollection resources = Tools.GetDescendants(environment.EnvironmentRootObject,
                                                                       new TypeId[] { CoreModel.ResourceData2.TypeId },
                                                                       null,
                                                                       null,
                                                                       null,
                                                                       kind == DomainCollectionKind.SubEntries ? CollectionFlag.Recursive : CollectionFlag.Default);
                return new CoreDomainCollection(obj, resources, kind);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Lazy iterator: the collection is opened when enumeration starts and disposed when it
        /// ends or the enumerator is disposed. A null environment yields nothing, and a null target
        /// yields every assignment.
        /// </summary>
        public static IEnumerable<IMicroObject> GetCrossTargetAssignments(IMicroObject environment,
                                                                          ICoreObject target)
        {
            if (environment != null)
            {
                using (IMicroObjectCollection assignments = environment.GetLinkedObjects(MicroModel.EnvironmentData.Relations.IOAssignments))
                {
                    foreach (IMicroObject assignment in assignments)
                    {
                        // An assignment qualifies if either its source or its sink expression is
                        // hosted in the given target.
                        if (target == null ||
                            IsInTarget(assignment.GetLinkedObject(MicroModel.IOAssignmentData.Relations.SourceExpression), target) ||
                            IsInTarget(assignment.GetLinkedObject(MicroModel.IOAssignmentData.Relations.SinkExpression), target))
                        {
                            yield return assignment;
                        }
                    }
                }
            }
        }

        public static IEnumerable<IMicroObject> GetCrossTargetAssignments(IMicroObject container, MicroRelationId relationId)
        {
            if (container != null)
            {
                using (IMicroObjectCollection assignments = container.GetLinkedObjects(relationId))
                {
                    foreach (IMicroObject assignment in assignments)
                    {
                        // Only hosted assignments whose host's parent is an environment-data
                        // object are yielded, so assignments stored elsewhere in the container are
                        // skipped.
                        if (assignment.IsHost && assignment.Host.GetParent().GetObjectType().Id == CoreModel.EnvironmentData.TypeId)
                        {
                            yield return assignment;
                        }
                    }
                }
            }
        }

        public static bool IsInTarget(IMicroObject microObject, ICoreObject target)
        {
            // A null micro object gives null, which matches only a null target.
            return microObject?.Host.GetTarget() == target;
        }

        // checks weather the given core object is the environment root object
        public static bool IsRoot(ICoreObject coreObject)
        {
            // Needs both identity with the context's environment root and the environment-data
            // type.
            return coreObject != null && coreObject == coreObject.Context.EnvironmentRootObject && Tools.IsTypeOf(coreObject, CoreModel.EnvironmentData.TypeId);
        }

        #endregion

        #region IEnvironmentChangeProvider Members

        public event System.EventHandler<System.EventArgs> EnvironmentChangedEvent
        {
            // Subscribers are discarded without being stored.
            add
            {
                // do nothing, since our event never fires!
            }

            remove
            {
                // do nothing, since our event never fires!
            }
        }

        public void OnEnvironmentChanged()
        {
            // do nothing, since due to having detached from context our OnEnvironmentChanged method will never be called!
        }

        #endregion

        #region ITargetSystemObject Members

        public IEsResult OnAccess(AccessArea area, bool forWrite)
        {
            // The environment imposes no access or edit restrictions.
            return Common.EsResult.OK;
        }

        public IEsResult OnEdit(AccessArea area, object targetSystemData)
        {
            return Common.EsResult.OK;
        }

        #endregion

        /// <summary>
        /// RawData always holds the environment root, as set by both construction routes.
        /// </summary>
        private ICoreObject EnvironmentRootObject => (ICoreObject)RawData;
    }
}
