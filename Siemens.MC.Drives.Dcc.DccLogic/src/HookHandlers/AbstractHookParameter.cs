using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    /// <summary>
    /// Base for hook parameters over a set of domain objects; derived classes supply the objects
    /// and the gatekeeper dispatch.
    /// </summary>
    internal abstract class AbstractHookParameter : IHookParameter
    {
        /// <summary>
        /// Gets The DDE-Object that is connected
        /// </summary>
        public abstract IEnumerable<IDomainObject> CfcObjects { get; }

        /// <summary>
        /// Gets the mode of the hook invokation
        /// </summary>
        public abstract HookCallContext HookCallContext { get; }

        public abstract bool DispatchApprovalCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning);
        public abstract bool DispatchPrerequestCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning);

        /// <summary>
        /// Overridable property for not-reacting onto online relevance
        /// </summary>
        public virtual bool IsOnlineRelevant
        {
            // Returning false lets the change bypass the gatekeeper and the live update even on an
            // online device.
            get { return true; }
        }

        /// <summary>
        /// Default implementation for getting affected charts
        /// </summary>
        /// <returns>a list of single or empty charts affected by the operations</returns>
        public virtual IEnumerable<UChart> GetAffectedCharts()
        {
            // The set drops duplicates when several objects share a chart. Objects outside any
            // chart are skipped; no objects give an empty set.
            HashSet<UChart> result = new HashSet<UChart>();
            foreach (IDomainObject dObject in CfcObjects)
            {
                UChart containingChart = UChart.GetUChart(dObject);
                if (containingChart != null)
                {
                    result.Add(containingChart);
                }

                // connections consist of independent expressions pulling in charts, so add those as well
                if (UConnection.IsConnection(dObject))
                {
                    UConnection connection = new UConnection(dObject);
                    containingChart = UChart.GetUChart(connection.SinkExpression);
                    if (containingChart != null)
                    {
                        result.Add(containingChart);
                    }

                    containingChart = UChart.GetUChart(connection.SourceExpression);
                    if (containingChart != null)
                    {
                        result.Add(containingChart);
                    }
                }
            }

            return result;
        }

        public virtual IDccCompatibleDevice GetDevice(IWorkingContext workingContext)
        {
            // Only the first object decides the device. First throws when CfcObjects is empty.
            return new SinamicsDevice(UDevice.GetDevice(CfcObjects.First()), workingContext);
        }


        public virtual UDriveObject GetDriveObject(IWorkingContext workingContext)
        {
            // Same rule as GetDevice: only the first object decides the drive object.
            return new UDriveObject(NavigationHelper.GetDriveObject(CfcObjects.First()));
        }

    }
}
