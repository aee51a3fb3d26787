/*
 * Creates a subscription reference as a child of the subscription under the given temporary RID
 * and has the configurator bind it to the job. The local handle is disposed afterwards, and the
 * job factory later finds the object again by its class.
 */
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Subscription
{
    public class TisSubscriptionReferenceFactory
    {
        readonly TisSubscriptionReferenceConfigurator Configurator;
        internal TisSubscriptionReferenceFactory(TisSubscriptionReferenceConfigurator configurator) => Configurator = configurator;
        internal void Create(Siemens.Automation.OMSPlus.Managed.Subscription subscription, Object job, Rid temporaryRid)
        {
            var subscriptionReferenceClassId = new Rid((uint)TisClassIdEnum.TIS_SubsRef);
            var subsRef = new Object();

            OmsErrorChecker.Check(subscription.CreateChildObject(subscriptionReferenceClassId, ref subsRef, temporaryRid: temporaryRid));
            using (subsRef)
            {
                Configurator.Configure(subsRef, job);
            }
        }
    }
}
