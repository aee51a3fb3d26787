/*
 * Chart container role that blocks chart creation for want of a license. Each chart it wraps
 * becomes a FreeChartRole with this container as parent, so the same restriction applies to its
 * charts.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    internal class FreeChartContainerRole : ChartContainerRole
    {
        #region Constructors
        #region Constructors

        public FreeChartContainerRole(
            IChartContainer chartContainer,
            IWorkingContext workingContext,
            IBrowsable parentCacheInitializer = null)
            : base(chartContainer, workingContext, parentCacheInitializer)
        {
        }

        #endregion
        #endregion

        #region Overrides of ChartContainerRoleBase<DriveControlChartContainer>

        protected override IEsResult CreateNewChart(out RoleBase chartRole)
        {
            // Creating a chart always throws rather than returning an error result.
            throw new DccLicenseUnavailableException();
        }

        protected override ChartRole WrapChartInRole(IChart chart)
        {
            // Unlike the base wrapping, this passes the container as parent cache initializer.
            return new FreeChartRole(chart, WorkingContext, this);
        }

        #endregion
    }
}
