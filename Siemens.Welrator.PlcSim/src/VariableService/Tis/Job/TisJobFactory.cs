/*
 * Builds OMS jobs that monitor or modify process data and returns them as Job handles. Each job is
 * created as a child of the current session object and configured with a single-shot trigger value
 * and an encoded request value. It then gets a subscription whose reference points back at the
 * job, and both are downloaded. Subscription results drive the caller's callbacks, and the
 * returned Job keeps only the RIDs needed for deletion and credits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Siemens.Automation.DomainServices.Interfaces;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Request;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Job;
using Siemens.Welrator.PlcSim.BL.VariableService.Tis.Trigger;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.VariableService.Implementation;
using Siemens.Welrator.PlcSim.VariableService.Oms;
using Siemens.Welrator.PlcSim.VariableService.Tis.Request;
using OMSPlus = Siemens.Automation.OMSPlus.Managed;
using Subscription_Namespace = Siemens.Welrator.PlcSim.VariableService.Tis.Subscription;
using OMSSubscription = Siemens.Automation.OMSPlus.Managed.Subscription;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PropertyChanged;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Job
{
    
    public class TisJobFactory : INotifyPropertyChanged
    {
        /// <summary>
        /// Passed to SplitIntoGroupsOf to bound how many listeners one monitor job carries.
        /// </summary>
        const int TisMonitorJobAddressLimit = 200;

        readonly ModifyRequestFactory ModifyRequestFactory;
        readonly MonitorRequestFactory MonitorRequestFactory;
        readonly SingleShotTriggerFactory SingleShotTriggerFactory;
        readonly SubscriptionFactory SubscriptionFactory;
        readonly TisInitializer Tis;
        readonly TisJobConfigurator TisJobConfigurator;
        readonly Subscription_Namespace.TisSubscriptionReferenceFactory TisSubscriptionReferenceFactory;
        /// <summary>
        /// Incremented for every trigger, whether monitor or modify. As a ushort it wraps past
        /// 65535 in an unchecked context.
        /// </summary>
        ushort JobNumber;

        public TisJobFactory(TisInitializer tis, SubscriptionFactory subscriptionFactory)
        {
            this.RegisterSingleton();
            Tis = tis;
            SingleShotTriggerFactory = new SingleShotTriggerFactory();
            MonitorRequestFactory = new MonitorRequestFactory();
            ModifyRequestFactory = new ModifyRequestFactory();
            TisSubscriptionReferenceFactory = new Subscription_Namespace.TisSubscriptionReferenceFactory(new Subscription_Namespace.TisSubscriptionReferenceConfigurator());
            TisJobConfigurator = new TisJobConfigurator();
            this.SubscriptionFactory = subscriptionFactory;
            // Any property change on the initializer is re-raised as an IsReady change, because
            // readiness is derived from its Session.
            Tis.PropertyChanged += OnTisStatusChanged;

        }

        void OnTisStatusChanged(object? a = null, PropertyChangedEventArgs? __ = null)
        {
         
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsReady)));
        }

        /// <summary>
        /// While this is false, job creation returns null instead of touching the session.
        /// </summary>
        public bool IsReady => Tis.Session != null;

        /// <summary>
        /// Each listener group gets its own job and manual-reset event. A group's callback sets its
        /// event and then tests all events with a zero timeout, so finishedUpdate runs only once
        /// every group has reported. The events are never reset here, so each later callback calls
        /// finishedUpdate again. Returns null when no job was created.
        /// </summary>
        public MonitorJobGroup CreateMonitorJob(Listeners listeners, Action finishedUpdate)
        {
            var listenerGroups = listeners.SplitIntoGroupsOf(TisMonitorJobAddressLimit).ToList()
                .Select(l => new { Listeners = l, WaitHandle = new ManualResetEvent(false) })
                .ToList();
            var handles = listenerGroups.Select(l => (WaitHandle)l.WaitHandle).ToArray();
            var jobs = listenerGroups.Select(l => this
                .CreateSingleMonitorJob(l.Listeners, () =>
                {
                    l.WaitHandle.Set();
                    if (WaitHandle.WaitAll(handles, 0))
                        finishedUpdate();
                })
            )
            .Where(j => j != null)
            .ToList();
            if (jobs.Count <= 0) return null;
            return new MonitorJobGroup(jobs);
        }

        /// <summary>
        /// The trigger and request values are disposed on return, after CreateTisJob has configured
        /// the job with them. Results are routed through the request to handleResult, and a created
        /// job gets its credit before it is returned.
        /// </summary>
        Job CreateSingleMonitorJob(Listeners listeners, Action handleResult)
        {
            using var triggerValue = SingleShotTriggerFactory.Create(JobNumber++, PlusJobType.Monitor, Event.Smart).GetValue();
            var request = MonitorRequestFactory.Create(listeners);
            using var requestValue = request.GetValue();
            var job = CreateTisJob(
                (d, o, i, subRid) => request.HandleResult(d, o, handleResult),
                triggerValue,
                requestValue
            );
            job?.SetCredits();
            return job;
        }

        /// <summary>
        /// Uses an immediate trigger and ignores the result data, only calling modified. The
        /// request factory rewrites entries of values in place, so the caller sees them trimmed or
        /// zero-padded. No credits are set here.
        /// </summary>
        public Job CreateModifyJob(Action modified, Dictionary<Address, byte[]> values)
        {
            using var triggerValue = SingleShotTriggerFactory.Create(JobNumber++, PlusJobType.Modify, Event.Now).GetValue();
            var modifyRequest = ModifyRequestFactory.Create(values);
            using var requestValue = modifyRequest.GetValue();
            return CreateTisJob(
                (_, o, _, subRid) => modified.Invoke(),
                triggerValue,
                requestValue
            );
        }

        /// <summary>
        /// Configures the job, creates its subscription and a subscription reference under a
        /// temporary RID, and downloads them. It then packages the job and subscription RIDs into a
        /// Job. The guarded job and subscription handles are disposed on return, and the method
        /// returns null without a session object.
        /// </summary>
        Job CreateTisJob(Action<OMSPlus.ServiceCBData, OMSPlus.Object, int, OMSPlus.Rid> handleResult, OMSPlus.Value triggerValue, OMSPlus.Value requestValue)
        {
            using var guardedJob = CreateGuardedJob();
            if (guardedJob == null) return null;
            var job = guardedJob.ObjectGuarded;
            TisJobConfigurator.Configure(job, triggerValue, requestValue);

            var subscriptionReferenceRid = default(OMSPlus.Rid);
            using var subscription = SubscriptionFactory.Create(job, handleResult);
            {
                var temporaryRid = Tis.Session.GetNextTemporyRID();
                TisSubscriptionReferenceFactory.Create(subscription, job, temporaryRid);
                var downloader = new Downloader(Tis.Session, job, subscription);
                // The callback stores the RID of the reference created above. If the callback has
                // not run by the next lines, CreditSetter receives the default RID.
                downloader.Download(() => subscriptionReferenceRid = GetSubsciptionReferenceRid(subscription));

                // The deleter is resolved from the container and bound to both RIDs, so disposing
                // the returned Job reaches a deleter that knows the job and its subscription.
                var remoteDeleter = Ioc.Resolve<RemoteDeleter>();
                remoteDeleter.Init(job.RID, subscription.RID);
                var remoteObjectManager = new RemoteObjectManager(remoteDeleter);
                var creditSetter = new CreditSetter(subscriptionReferenceRid, job.RID, true);
                return new Job(remoteObjectManager, creditSetter);
            }
        }

        /// <summary>
        /// Walks the subscription's children and returns the RID of the first child whose class RID
        /// is the subscription reference class. Throws OmsException with a default error when no
        /// such child exists.
        /// </summary>
        private static OMSPlus.Rid GetSubsciptionReferenceRid(OMSPlus.Object subscription)
        {
            using var subscriptionServiceProxy = new OMSSubscription();
            OmsErrorChecker.Check(subscriptionServiceProxy.SetObject(subscription));
            var iteratorSubscription = new OMSPlus.Iterator();
            OmsErrorChecker.Check(iteratorSubscription.InitForEachChildIterator(subscription));
            OMSPlus.Rid rid;
            while (iteratorSubscription.CurrentObject != null)
            {
                rid = iteratorSubscription.CurrentObject.ClassObject.RID;
                if (rid.RID == (uint)OMSPlus.TisClassIdEnum.TIS_SubsRef)
                {
                    rid = iteratorSubscription.CurrentObject.RID;
                    return rid;
                }
                iteratorSubscription.Next();
            }
            throw new OmsException(default(OMSPlus.Error));
        }

        /// <summary>
        /// Looks up the server session object and creates a job child under it. The caller owns and
        /// disposes the returned guarded object, while the session handle is disposed here.
        /// </summary>
        OMSPlus.GuardedObject CreateGuardedJob()
        {
            var proxyRoot = Tis.Session?.ProxyObjectRoot;
            if (proxyRoot == null)
            {
                return null;
            }

            var sessionObj = new OMSPlus.GuardedObject();
            var error = proxyRoot.GetObjectFromID(Tis.Session.ServerSessionRID.RID, ref sessionObj);
            OmsErrorChecker.Check(error);
            using (sessionObj)
            {
                var jobClassRid = new OMSPlus.Rid((uint)RidTypeEnum.TIS_ClassJob);
                var jobObj = new OMSPlus.GuardedObject();
                error = sessionObj.ObjectGuarded.CreateChildObject(jobClassRid, ref jobObj);

                // Allows up to four retries, 50 ms apart, while creation fails with code -157,
                // which is at most about 200 ms of sleeping. The check below throws on any other
                // failure, or on -157 after the last retry.
                var numberOfRetries = 4;
                while (error.Failed && (int)error.Code == -157 && numberOfRetries > 0)
                {
                    Thread.Sleep(50);
                    error = sessionObj.ObjectGuarded.CreateChildObject(jobClassRid, ref jobObj);
                    --numberOfRetries;
                }

                OmsErrorChecker.Check(error);
                return jobObj;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
