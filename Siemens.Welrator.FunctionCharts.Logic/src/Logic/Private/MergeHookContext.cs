using System;
using Siemens.Automation.Multiuser.Merging;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.Merge;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Represents the context used for merging hooks.
    /// </summary>
    internal sealed class MergeHookContext : IMergeHookContext, IServiceProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MergeHookContext"/> class.
        /// </summary>
        public MergeHookContext(int typeId, IDomainObject sourceObject, IDomainObject destinationObject, MergeController mergeController)
        {
            // ScheduleConsolidationJob and GetService both go through this controller.
            TypeId = typeId;
            SourceObject = sourceObject;
            DestinationObject = destinationObject;
            m_MergeController = mergeController;
        }


        /// <summary>
        /// Gets the object type ID.
        /// </summary>
        public int TypeId { get; }

        /// <summary>
        /// Gets the source object or <c>null</c> for newly added objects.
        /// </summary>
        public IDomainObject SourceObject { get; }

        /// <summary>
        /// Gets the destination object.
        /// </summary>
        public IDomainObject DestinationObject { get; }

        /// <summary>
        /// Schedules a consolidation job which is executed after all objects are merged.
        /// </summary>
        /// <param name="consolidationJob">The job to execute.</param>
        public void ScheduleConsolidationJob(Action consolidationJob)
        {
            if (consolidationJob == null)
            {
                throw new ArgumentNullException(nameof(consolidationJob));
            }

            // The job is only queued here for the consolidation phase; the controller decides when
            // it runs.
            m_MergeController.AddJob(MergeController.Phase.Consolidation, consolidationJob);
        }

        /// <summary>
        /// Gets a service object of the specified type.
        /// </summary>
        /// <param name="serviceType">The service type.</param>
        /// <returns>A service object or <c>null</c>.</returns>
        public object GetService(Type serviceType)
        {
            // The match is by exact type, so asking for a base class or interface of MergeContext
            // returns null.
            if (serviceType == typeof(MergeContext))
            {
                return m_MergeController.MergeContext;
            }

            return null;
        }


        private readonly MergeController m_MergeController;
    }
}
