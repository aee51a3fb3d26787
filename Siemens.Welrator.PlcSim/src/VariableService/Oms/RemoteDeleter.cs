/*
 * Deletes a remote job object and its subscription once, retrying each deletion from its
 * completion callback until it succeeds or reaches ten attempts. Init must supply both RIDs before
 * Delete is called.
 */
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Oms
{
   public class RemoteDeleter
   {
      private Rid Job;
      private readonly OmsLock OmsLock;
      private Rid Subscription;
      private bool Deleted;
      private int ObjectDeleteAttempts;
      private readonly OmsSession Oms;
      private int SubscriptionDeleteAttempts;

      public RemoteDeleter(OmsSession oms, OmsLock omsLock)
      {
         Oms = oms;
         OmsLock = omsLock;
      }

      public void Init(Rid job, Rid subscription)
      {
         Job = job;
         Subscription = subscription;
      }

      internal void Delete()
      {
         // The flag is set before any call is made, so a second Delete does nothing even if the
         // first one threw.
         if (Deleted) return;
         Deleted = true;
         
         lock (OmsLock.Sync)
         {
            DeleteObject();
            DeleteSubscription();
         }
      }

      private void DeleteObject()
      {
         lock (OmsLock.Sync)
         {
            ++ObjectDeleteAttempts;
            Oms.Current?.DeleteObjectRemoteCB(Job, 1, HandleObjectDeletion);
         }
      }

      private void HandleObjectDeletion(ServiceCBData callbackdata, Rid rid)
      {
         // The counter is raised before each request, so failures of attempts 1 to 9 are retried
         // and the tenth failure ends it: at most ten requests.
         if (callbackdata.Result.Failed && ObjectDeleteAttempts < 10) DeleteObject();
      }

      private void DeleteSubscription()
      {
         lock (OmsLock.Sync)
         {
            ++SubscriptionDeleteAttempts;
            Oms.Current?.DeleteSubscriptionCB(Subscription, HandleSubscriptionDeletion);
         }
      }

      private void HandleSubscriptionDeletion(ServiceCBData callbackdata, Rid rid)
      {
         if (callbackdata.Result.Failed && SubscriptionDeleteAttempts < 10) DeleteSubscription();
      }
   }
}
