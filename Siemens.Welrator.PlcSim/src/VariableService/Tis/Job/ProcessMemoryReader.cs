/*
 * Monitors process memory addresses for subscribed listeners by keeping one monitor job group
 * alive and feeding it credits. Any change in listener addresses or in the job factory tears down
 * the current job and polling timer, then asks a throttle to build a new job. The new job's
 * callback signals an AutoResetEvent, and a 100 ms timer hands out credits only after such a
 * signal. OmsLock.Sync serializes all of this with other OMS work.
 */
using System;
using System.Threading;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.VariableService.Oms;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Job
{
   internal class ProcessMemoryReader
   {
      private readonly Listeners Listeners = new Listeners();
      private readonly TisJobFactory JobFactory;
      private readonly Throttle MonitorJobDownloadThrottle;
      private readonly OmsLock OmsLock;
      private readonly EventWaitHandle NeedJobResults = new AutoResetEvent(false);
      private readonly int PollingInterval = 100;
      private Timer JobPollTimer;
      private MonitorJobGroup MonitorJobs;

      public ProcessMemoryReader(OmsLock omsLock, TisJobFactory jobFactory)
      {
         this.RegisterSingleton();
         OmsLock = omsLock;
         JobFactory = jobFactory;
         Listeners.AddressesChanged += BeginMonitoring;
         JobFactory.PropertyChanged += (_, __) => BeginMonitoring();
         // The throttle runs CreateMonitorJob at least one second after the last request and two
         // seconds after its previous run, so a burst of changes rebuilds the job once.
         MonitorJobDownloadThrottle = new Throttle(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(1), CreateMonitorJob);
      }

      public void Subscribe(Address address, Action<MonitorResult> handler)
      {
         lock (OmsLock.Sync)
         {
            Listeners.Add(address, handler);
         }  
      }

      public void Unsubscribe(Address address, Action<MonitorResult> handler)
      {
         lock (OmsLock.Sync)
         {
            Listeners.Remove(address, handler);
         }  
      }

      private void BeginMonitoring()
      {
         lock (OmsLock.Sync)
         {
            EndMonitoring();
            // The old job is always ended first, so with no listeners or an unready factory
            // monitoring simply stops.
            if (!Listeners.HasAnyListeners() || !JobFactory.IsReady) return;
            MonitorJobDownloadThrottle.Request();
         }  
      }

      private void CreateMonitorJob()
      {
         lock (OmsLock.Sync)
         {
            try
            {
               MonitorJobs = JobFactory.CreateMonitorJob(Listeners, RequestNewJobResults);
               if (MonitorJobs == null) return;
            }
            catch (OmsException)
            {
               // A failed creation leaves no job and starts no polling.
               MonitorJobs = null;
               return;
            }
         }

         StartPollingJobResults();
      }

      private void EndMonitoring()
      {
         JobPollTimer?.Dispose();
         MonitorJobs?.Dispose();
         JobPollTimer = null;
         MonitorJobs = null;
      }

      private void StartPollingJobResults()
      {
         lock (OmsLock.Sync)
         {
            // Polling starts at once and repeats every PollingInterval ms on a thread-pool thread.
            JobPollTimer = new Timer(args => AttemptToPoll(), null, 0, PollingInterval);
         }  
      }

      private void AttemptToPoll()
      {
         try
         {
            if (JobFactory == null) return;
            // WaitOne(0) does not block and resets the event when it succeeds, so several signals
            // between ticks yield one SetCredits call.
            if (!NeedJobResults.WaitOne(0)) return;
            lock (OmsLock.Sync)
            {
               MonitorJobs?.SetCredits();
            }
         }
         catch (OmsException) {}
      }

      private void RequestNewJobResults()
      {
         NeedJobResults.Set();
      }
   }
}
