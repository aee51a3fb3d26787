/*
 * Creates OMS subscriptions on the current session and configures each to watch a job's monitor
 * result, error and done attributes. Subscription names come from a static counter shared by all
 * factories, and each result callback is forwarded with the subscription's RID appended.
 */
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.OMSPlus.IDs;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Oms
{
   [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
      Justification = "Subscription factory does not 'own' these subscriptions, therefore it should not dispose them.")]
   public class SubscriptionFactory
   {
      private static int Count;
      private readonly OmsSession Session;

      public SubscriptionFactory(OmsSession session)
      {
         Session = session;
      }

      internal Subscription Create(Object job, System.Action<ServiceCBData, Object, int, Rid> resultHandler)
      {
         var sub = new Subscription();
         // The lambda captures the variable sub, so sub.RID is read when a result arrives, after
         // CreateSubscription may have replaced sub through ref.
         OmsErrorChecker.Check(Session.Current.CreateSubscription(ref sub, SubscriptionRouteMode.SrmOnReg, 1,
            (d, o, i) => resultHandler(d, o, i, sub.RID)));

         Configure(sub, job);
         return sub;
      }

      private static void Configure(Subscription sub, Object job)
      {
         sub.Name = "Subscription " + Count++;
         AddAttributeReference(sub, job,
            AbstractTisJob.Attribute_Ids.Col_MonResult_Aid);
         AddAttributeReference(sub, job,
            AbstractTisJob.Attribute_Ids.Col_Error_Aid);
         AddAttributeReference(sub, job,
            AbstractTisJob.Attribute_Ids.Col_Done_Aid);
      }

      private static void AddAttributeReference(Subscription sub, Object job,
         AbstractTisJob.Attribute_Ids aid)
      {
         uint connectionID = 0;
         // Each reference is added with the job's parent RID; the returned connectionID is
         // discarded.
         OmsErrorChecker.Check(sub.AddAttributeReference(ref connectionID, job.RID, new Aid((uint) aid),
            job.Parent.RID, 2));
      }
   }
}
