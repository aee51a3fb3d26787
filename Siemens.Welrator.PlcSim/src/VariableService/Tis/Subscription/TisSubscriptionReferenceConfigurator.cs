/*
 * Sets up a new subscription reference. It gets a numbered name, is marked to trigger on each
 * update, and has its target RID list linked to the job so that the job triggers it.
 */
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Subscription
{
    public class TisSubscriptionReferenceConfigurator
    {
        /// <summary>
        /// Shared by all instances, so names are numbered across the process, starting at 0.
        /// </summary>
        static int Count;

        internal void Configure(Object subsRef, Object job)
        {
            subsRef.Name = "Subscription Reference " + Count++;

            //subscription reference is triggered
            var aids = new
                Aid[]

                {
                    new((uint)TisCollOffsetEnum.TIS_SubsRefIsTriggered)
                };
            // The value handle is disposed once SetMultiVariables has used it.
            using (var subscriptionIsTriggered = new Value(value: (byte)SubscriptionReferenceTriggerType.EachUpdate))
            {
                var values = new
                    Value[]
                    {
                        subscriptionIsTriggered
                    };
                OmsErrorChecker.Check(subsRef.SetMultiVariables(aids, values));
            }

            // let subscription reference be triggered by job.
            {
                var incompleteLink = new IncompleteLink
                {
                    AIDLink = new Aid((uint)TisCollOffsetEnum.TIS_SubsRefTargetRIDs),
                    RIDList = new RidNS[] { new(job.RID.RID) }
                };
                OmsErrorChecker.Check(subsRef.AddIncompleteLinks(new[] { incompleteLink }));
            }
        }
    }
}
