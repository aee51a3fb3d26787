/*
 * Base role for a chart container object in the automation interface, adding chart-specific
 * relations, commands and child creation on top of the exportable role. Related-object queries and
 * child creation for charts go to abstract members that subclasses implement. Commands are matched
 * by their ID string, and any ID not listed falls through to the base role. The parent in the
 * browse tree comes from the container's drive object rather than from a cached parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    internal abstract class ChartContainerRoleBase : ExportableRoleBase<IChartContainer>
    {
        #region Constructors
        #region Constructors

        protected ChartContainerRoleBase(
            IChartContainer chartContainer,
            IWorkingContext workingContext,
            IBrowsable parentCacheInitializer = null)
            : base(chartContainer, workingContext, parentCacheInitializer)
        {
        }

        #endregion
        #endregion

        #region Overrides of ObjectRole

        /// <summary>
        /// No property adapters exist at this level, so every name returns null.
        /// </summary>
        public override IDccPropertyAdapter InternalGetPropertyAdapter(string name)
        {
            return null;
        }

        protected override IEnumerable<IDccRole> GetRoleSpecificRelatedObjectsIfDefined(string relationName)
        {
            // An absent underlying object yields an empty list for any relation name, and this
            // check runs before the name is validated.
            var emptyList = new List<IDccRole>();
            if (DccObject == null)
            {
                return emptyList;
            }

            Argument.VerifyNotNull(relationName, nameof(relationName));
            // Both handled relations are materialized with ToList so the caller gets a fixed
            // snapshot. Any other name returns null rather than an empty list.
            switch (relationName)
            {
                case DccAsRelatedObjectName.s_Charts:
                    return GetCharts().ToList();
                case DccAsRelatedObjectName.s_DcbLibraries:
                    return GetUsedDcbLibraries().ToList();
                default:
                    return null;
            }
        }

        public override CommandResult Execute(ICommand command)
        {
            Argument.VerifyNotNull(command, nameof(command));
            // Import and the run-sequence query are abstract here, while export comes from the
            // exportable base, which reads the target path from the command.
            switch (command.CommandID)
            {
                case "Openness.Import":
                    return ExecuteImport(command);
                case "Openness.Export":
                    return ExecuteExport(command);
                case "Openness.GetChartSequence":
                    return GetChartSequence();

                default:
                    return base.Execute(command);
            }
        }

        #endregion



        /// <summary>
        /// Fixed identifier string for this role kind, the same for every container instance.
        /// </summary>
        protected override string IdentifierValue => "DriveControlChartContainer";

        #region Methods
        #region Methods

        protected abstract ChartRole WrapChartInRole(IChart chart);

        protected abstract CommandResult ExecuteImport(ICommand command);

        protected abstract CommandResult GetChartSequence();

        protected override IEsResult CreateChild(
            string aggregationName,
            IDictionary<string, object> childResolutionInformation,
            out RoleBase createdObject)
        {
            // Only the charts aggregation is created here. Every other aggregation name goes to
            // the base implementation.
            if (aggregationName == DccAggregationNames.s_Charts)
            {
                return CreateNewChart(out createdObject);
            }

            return base.CreateChild(aggregationName, childResolutionInformation, out createdObject);
        }

        protected abstract IEsResult CreateNewChart(out RoleBase chartRole);

        protected abstract IEnumerable<IDccRole> GetCharts();

        protected abstract IEnumerable<IDccRole> GetUsedDcbLibraries();
        #endregion
        #endregion
        #region from IObject

        /// <summary>
        /// Reported type name is a fixed string that subclasses inherit unless they override it.
        /// </summary>
        public override string TypeName => "Siemens.MC.Drives.Dcc.Openness.Roles.DriveControlChartContainerRole";

        #endregion

        protected override IBrowsable GetParentRole()
        {
            // Looks up the browse parent through the drive object's core object acting as a
            // service provider. If that object is not a service provider or has no IBrowsable
            // service, the verification below fails.
            var serviceProvider = DccObject.DriveObject.PeelAs<UDriveObject>().CoreObject as IServiceProvider;

            var doBrowsable = serviceProvider?.GetService<IBrowsable>();
            Result.VerifyNotNull(doBrowsable, nameof(doBrowsable));

            return doBrowsable;
        }
    }
}
