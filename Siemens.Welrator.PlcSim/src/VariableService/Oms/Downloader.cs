/*
 * Downloads a job object and its subscription to the remote side inside one OMS write sequence,
 * then lets the caller run extra work while the sequence is still open. The job's parent RID is
 * the sequence reference, and the transaction number and transfer option returned by BeginSequence
 * are passed through every later call.
 */
using Siemens.Automation.OMSPlus.IDs;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Oms
{
   public class Downloader
   {
      private readonly Object Job;
      private readonly ClientSession Session;
      private readonly Subscription Subscription;
      private readonly OmsLock Lock;

      public Downloader(ClientSession session, Object job, Subscription subscription)
      {
         Session = session;
         Job = job;
         Subscription = subscription;
         Lock = Ioc.Resolve<OmsLock>();
      }

      internal void Download(System.Action duringSequence)
      {
         lock (Lock.Sync)
         {
            var reference = new Value(Job.Parent.RID);
            byte transactionNumber = 1;
            var transferOption = -1;
            try
            {
               OmsErrorChecker.Check(Session.BeginSequence(ServiceTransactionType.Write, reference,
                  ref transactionNumber, ref transferOption));
               OmsErrorChecker.Check(Session.DownloadObject(Job, true, transactionNumber, null, ref transferOption));
               OmsErrorChecker.Check(Session.DownloadSubscription(Subscription, transactionNumber, ref transferOption));
               duringSequence();
            }
            finally
            {
               // EndSequence runs even when a download step or duringSequence throws; if its own
               // check then throws, that exception replaces the original one.
               var downloadResult = new Object();
               OmsErrorChecker.Check(Session.EndSequence(false, ref transferOption, ref downloadResult));
            }
         }
      }
   }
}
