/*
 * Chart role with every content-related operation blocked for want of a license. Commands return a
 * recoverable error carrying a DccLicenseUnavailableException, create methods throw that
 * exception, and subcharts, blocks and partitions enumerate as empty. Wrapping methods produce the
 * free variants of chart and container, so linked objects stay restricted too.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    internal class FreeChartRole : ChartRole
    {
        #region Constructors
        #region Constructors

        public FreeChartRole(IChart chart, IWorkingContext workingContext, IBrowsable parentCacheInitializer = null)
            : base(chart, workingContext, parentCacheInitializer)
        {
        }

        #endregion
        #endregion

        #region Overrides of ObjectRole<DccChart>
        protected override CommandResult OptimizeRunSequence(ICommand command)
        {
            return GetLicenseMissingCommandResult();
        }

        protected override CommandResult SetAsPredecessor(ICommand command)
        {
            return GetLicenseMissingCommandResult();
        }

        protected override IEnumerable<IDccRole> GetSubcharts()
        {
            return GetRepresentationOfForbiddenContent();
        }

        protected override IEnumerable<IDccRole> GetBlocks()
        {
            return GetRepresentationOfForbiddenContent();
        }

        protected override IEnumerable<IDccRole> GetPartitions()
        {
            return GetRepresentationOfForbiddenContent();
        }

        protected override IEsResult CreateNewChart(out RoleBase chartRole)
        {
            throw new DccLicenseUnavailableException();
        }

        protected override IEsResult CreateNewBlock(
            IDictionary<string, object> childResolutionInformation,
            out RoleBase blockRole)
        {
            throw new DccLicenseUnavailableException();
        }

        protected override IEsResult CreateNewPartition(out RoleBase partitionRole)
        {
            throw new DccLicenseUnavailableException();
        }

        protected override ChartContainerRole WrapChartContainerInRole(IChartContainer chartContainer)
        {
            return new FreeChartContainerRole(chartContainer, WorkingContext);
        }

        protected override ChartRole WrapChartInRole(IChart chart)
        {
            return new FreeChartRole(chart, WorkingContext);
        }

        protected override CommandResult GetRunSequence()
        {
            return GetLicenseMissingCommandResult();
        }

        protected override CommandResult ShowEditor()
        {
            return GetLicenseMissingCommandResult();
        }

        private static CommandResult GetLicenseMissingCommandResult()
        {
            // Recoverable rather than unrecoverable, and carrying the license exception as the
            // reason, with no data.
            return new CommandResult(CommandReturnCodes.RecoverableError, null, new DccLicenseUnavailableException());
        }

        /// <summary>
        /// Iterator with no elements, so the content appears empty to callers instead of failing.
        /// </summary>
        private IEnumerable<IDccRole> GetRepresentationOfForbiddenContent()
        {
            yield break;
        }
        #endregion
    }
}
