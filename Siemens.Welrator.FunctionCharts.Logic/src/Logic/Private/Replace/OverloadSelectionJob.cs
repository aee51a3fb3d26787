/*
 * Maintenance job that lets the target system choose the best overload for a variable root and,
 * when one is named, swaps the root to it through VariableRootReplacer; after each run the job
 * removes itself from the monitor.
 */
using Siemens.Welrator.Dcs.Tracing;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace
{
    internal sealed class OverloadSelectionJob : MaintenanceJob<VariableRoot>
    {
        public OverloadSelectionJob(VariableRoot varRoot)
            : base(varRoot)
        {
        }

        public override System.Collections.Generic.IEnumerable<object> GetInconsistentObjects()
        {
            return new object[] { m_Object, m_Object.Statement };
        }

        public override IEsResult Execute(object args)
        {
            IEsResult result = SelectBestOverload();
            // Removal follows the selection even on a failure result, so the job runs once; an
            // exception from SelectBestOverload skips the removal.
            m_Object.Monitor.RemoveMaintenanceJob(this);
            return result;
        }

        private IEsResult SelectBestOverload()
        {
            TargetSystem tgs = m_Object.GetTargetSystem();
            if (m_Object.IsDeleted || (tgs == null))
            {
                return EsResult.OK;
            }

            IEsResult result = tgs.SelectBestOverload(m_Object, out object match);
            // A null result from the target system means no selection was made and counts as
            // success; a non-OK result is passed up unchanged.
            if (result == null)
            {
                return EsResult.OK;
            }

            if (!result.IsOK)
            {
                return result;
            }

            if (match == null)
            {
                throw new FunctionChartException("TargetSystem.SelectBestOverload: Returned overload must not be null");
            }

            IDomainObject dd;
            return VariableRootReplacer.Execute(false, m_Object, match, out dd);
        }
    }
}
