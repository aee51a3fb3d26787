/*
 * Tracks the online consistency state of one offline device target. While the device is online, it
 * reads chart fingerprints from each online drive object into a ConsistencyInfo snapshot, keeps
 * that snapshot behind a lock for queries, and raises the consistency-changed event on the main
 * thread. Loading starts from the base class's loader action on a background thread: the
 * fingerprint read is queued as an async job, then one parameter reader per drive object is
 * started on the main thread, and its callback requests another refresh. Online transitions arrive
 * through a weak online-service subscription, and going offline disposes the readers. A flag set
 * by the working context's closing event makes each step return early, and lazily cached
 * online-engineering data is wiped whenever the device is detected online.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainModel;
using Siemens.Welrator.ES.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.Logic;
using System;
using System.Threading;
using Siemens.MC.Drives.Dcc.Common.Tools;
using System.Collections.Concurrent;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
    internal class RealOnlineDeviceProxy : OnlineDevice, IOnlineNotification
    {
        /// <summary>
        /// Only an initial capacity for the per-drive-object dictionaries; more drive objects are
        /// still accepted.
        /// </summary>
        private const int s_AssumedMaxDO = 16;
        /// <summary>
        /// Guards m_LastKnownConsistencyInfo, which the async refresh job replaces while callers on
        /// other threads read it.
        /// </summary>
        private readonly object m_LockObject = new object();
        /// <summary>
        /// Guards m_RefreshAlreadyRunning so that the check and the set of the flag happen
        /// together.
        /// </summary>
        private readonly object m_StartLock = new object();
        /// <summary>
        /// Guards m_WorkingContextClosed, which is set by the closing event and read from
        /// background and main threads.
        /// </summary>
        private readonly object m_ClosingStateLock = new object();
        private readonly ICoreObject m_OfflineNonprogrammableTarget;
        private readonly IOnlineService m_OnlineService;
        /// <summary>
        /// Null means no usable data: never read, cleared, device know-how protected, working
        /// context closed, or the read was aborted because the context closed.
        /// </summary>
        private ConsistencyInfo m_LastKnownConsistencyInfo;
        /// <summary>
        /// Filled on the main thread by CreateParameterReaders and emptied by
        /// ReleaseParameterReaders.
        /// </summary>
        private readonly Dictionary<ushort, IDccParameterReader> m_ParameterReaders = new Dictionary<ushort, IDccParameterReader>(s_AssumedMaxDO);
        /// <summary>
        /// Kept so GoneOnline can unregister once the offline target is deleted.
        /// </summary>
        private readonly WeakOnlineServiceSubscription m_OnlineServiceSubscription;
        private readonly IDccParameterReaderFactory m_DccParameterReaderFactory;
        /// <summary>
        /// True from the moment a refresh job is queued until it has stored its snapshot; refresh
        /// requests in that window are dropped, not queued.
        /// </summary>
        private bool m_RefreshAlreadyRunning;
        private bool m_WorkingContextClosed;
        private OnlineEngineeringDeviceInformation m_OnlineEngineeringDeviceInformationCache;
        private IEnumerable<DccOaApplicationDescriptor> m_UsedOaDescriptorsCache;

        /// <summary>
        /// Read on first access and kept until WipeOnlineLazyCache clears it, so the device is
        /// queried once per detected online transition.
        /// </summary>
        internal OnlineEngineeringDeviceInformation OnlineEngineeringDeviceInformation
        {
            get
            {
                if(m_OnlineEngineeringDeviceInformationCache == null)
                {
                    m_OnlineEngineeringDeviceInformationCache = ReadOnlineEngineeringDeviceInformation();
                }
                return m_OnlineEngineeringDeviceInformationCache;
            }
            private set
            {
                m_OnlineEngineeringDeviceInformationCache = value;
            }
        }

        /// <summary>
        /// Same lazy pattern as OnlineEngineeringDeviceInformation, cleared by the same wipe.
        /// </summary>
        internal IEnumerable<DccOaApplicationDescriptor> UsedOaDescriptors
        {
            get
            {
                if(m_UsedOaDescriptorsCache == null)
                {
                    m_UsedOaDescriptorsCache = ReadUsedOaDescriptors();
                }
                return m_UsedOaDescriptorsCache;
            }
            private set
            {
                m_UsedOaDescriptorsCache = value;
            }
        }

        /// <summary>
        /// Order matters: the subscription registers with the online service, the reader factory is
        /// resolved, the cache-wipe handler is attached, and the closing event is subscribed last.
        /// </summary>
        public RealOnlineDeviceProxy (ICoreObject offlineNonProgrammableTarget, IOnlineService onlineService)
        {
            m_OfflineNonprogrammableTarget = offlineNonProgrammableTarget;
            m_OnlineService = onlineService;
            // The service holds only this wrapper, which refers to the proxy weakly, so the
            // registration alone does not keep the proxy alive.
            m_OnlineServiceSubscription = new WeakOnlineServiceSubscription(m_OnlineService, this);
            m_DccParameterReaderFactory = CreateDccParameterReaderFactory(offlineNonProgrammableTarget);

            //GoneOnlineEvent isn't called initially if the device is already online. That's why "IsOnline()" is called too.
            RegisterNewOnlineStateDetectedHandler((_, __) => { WipeOnlineLazyCache(); });

            SubscribeForClosingEvent();
        }

        /// <summary>
        /// Returns null when no snapshot is stored; the lock keeps a concurrent refresh from
        /// swapping the snapshot between the null check and the lookup.
        /// </summary>
        public Guid? GetOnlineCharFingerprint(ushort driveObjectId, string chartName)
        {
            Guid? guid;
            lock(m_LockObject)
            {
                if(m_LastKnownConsistencyInfo == null)
                {
                    return null;
                }
                guid = m_LastKnownConsistencyInfo.GetChartFingerprint(driveObjectId, chartName);
            }
            return guid;
        }

        /// <summary>
        /// Same null rule as GetOnlineCharFingerprint; the list comes straight from the snapshot.
        /// </summary>
        public List<string> GetChartSequence(int driveObjectId)
        {
            lock(m_LockObject)
            {
                if(m_LastKnownConsistencyInfo == null)
                {
                    return null;
                }
                return m_LastKnownConsistencyInfo.GetChartSequence(driveObjectId);
            }
        }

        /// <summary>
        /// Takes the first four values and turns each uint into four bytes with BitConverter
        /// (machine byte order), giving the 16 bytes a Guid needs; for example, 1,2,3,4 on a
        /// little-endian machine give 01 00 00 00 02 00 00 00 and so on. Fewer than four values
        /// give a shorter array, which the Guid constructor rejects with an exception.
        /// </summary>
        public static Guid? CreateGuid(IEnumerable<uint> indexValues)
        {
            return new Guid(indexValues.Take(4).SelectMany(BitConverter.GetBytes).ToArray());
        }

        /// <summary>
        /// Recomputes the stored fingerprints only for the listed charts, using the drive object's
        /// online counterpart; callers must ensure a snapshot is stored.
        /// </summary>
        internal void DeltaUpdateFingerprint(UDriveObject offlineDriveObject, List<IDomainObject> affectedCharts)
        {
            //at this point in time online might be detected: inside the drive object online determination there might be
            //concurrency issues: so we pass the unchanged offlineDriveObject
            var onlineDriveObject = new UDriveObject(m_OnlineService.FindOnlineObject(offlineDriveObject.CoreObject));
            lock(m_LockObject)
            {
                m_LastKnownConsistencyInfo.RecalculateAndStoreConsistencyInformation(onlineDriveObject, affectedCharts);
            }
        }

        /// <summary>
        /// Callers must ensure a snapshot is stored before asking.
        /// </summary>
        internal bool IsConsistencyDataCompatible()
        {
            lock(m_LockObject)
            {
                return m_LastKnownConsistencyInfo.IsCompatible;
            }
        }

        /// <summary>
        /// Only the exact Online state counts; every other TargetOnlineState is treated as not
        /// online.
        /// </summary>
        protected internal override bool IsOnline()
        {
            return m_OnlineService.GetOnlineState(m_OfflineNonprogrammableTarget) == TargetOnlineState.Online;
        }

        protected override void ClearConsistencyData()
        {
            lock(m_LockObject)
            {
                m_LastKnownConsistencyInfo = null;
            }
        }

        /// <summary>
        /// False for know-how-protected devices too, because UpdateFingerPrint stores null for
        /// them.
        /// </summary>
        protected internal override bool IsConsistencyDataNotKhpdAndReallyStoredOnDevice()
        {
            lock(m_LockObject)
            {
                return m_LastKnownConsistencyInfo != null;
            }
        }

        /// <summary>
        /// Watch out: This method might be called on the background thread for every engineering device. We have to take care that the
        /// device data have been loaded not twice if there is a lot of load on the communication.
        /// </summary>
        protected override Action GetLoaderAction(CancellationToken cancellationToken)
        {
            // Duplicate loads are damped by ReadAllConsistencyInfo, which starts no second
            // fingerprint job while one is still running.
            return
                () =>
                    {
                        LoadConsistencyData(cancellationToken);
                    };
        }

        /// <summary>
        /// Runs the base handling first, then disposes and forgets all readers so no fingerprint
        /// callbacks arrive while offline.
        /// </summary>
        protected override void OnGoneOffline()
        {
            base.OnGoneOffline();
            ReleaseParameterReaders();
        }

        #region IOnlineNotification implementation
        void IOnlineNotification.GoingOnline(ICoreObjectCollection targetList)
        {
            // nothing to do
        }

        /// <summary>
        /// If the own target has been deleted, the subscription is dropped for good and nothing
        /// else happens. Other targets are ignored by reference comparison, and the real online
        /// state is queried again, so this notification can lead to either OnGoneOnline or
        /// OnGoneOffline.
        /// </summary>
        void IOnlineNotification.GoneOnline(ICoreObject target)
        {
            if(m_OfflineNonprogrammableTarget.IsDeleted)
            {
                m_OnlineServiceSubscription.Unregister();
                return;
            }

            if(!ReferenceEquals(target, m_OfflineNonprogrammableTarget))
            {
                return;
            }
            if(IsOnline())
            {
                OnGoneOnline();
            }
            else
            {
                OnGoneOffline();
            }
        }

        bool IOnlineNotification.CanGoOffline(ICoreObject target)
        {
            // nothing to do
            return true;
        }

        /// <summary>
        /// Acts only when this proxy's own target is in the list being taken offline.
        /// </summary>
        void IOnlineNotification.GoingOffline(ICoreObjectCollection targetList)
        {
            if(CheckOwnTarget(targetList))
            {
                OnGoneOffline();
            }
        }

        OnlineUpdatePriority IOnlineNotification.GetUpdatePriority(ICoreObject target)
        {
            return OnlineUpdatePriority.Normal;
        }
        #endregion

        private ICoreObject GetOnlineTarget(ICoreObject off)
        {
            return m_OnlineService.FindOnlineTarget(off);
        }

        private ICoreObject GetOnlineObject(ICoreObject offlineDriveObject)
        {
            return m_OnlineService.FindOnlineObject(offlineDriveObject);
        }

        /// <summary>
        /// Must be called on background thread.
        /// </summary>
        private void LoadConsistencyData(CancellationToken cancellationToken)
        {
            // Stops before any device access once the working context is closing.
            if(IsWorkingContextClosed())
            {
                return;
            }
            DummyFunctionForSQ.DoNothing(cancellationToken);

            // The fingerprint read runs as an async job, while the readers are created on the main
            // thread without waiting for that job.
            ReadAllConsistencyInfo();
            DccSyncJob<object>.ExecuteActionInMain(CreateParameterReaders);
        }

        /// <summary>
        /// Reads drive object by drive object and stops at the first drive object whose read fails,
        /// keeping what was read so far. It returns null if the context closes during the loop. The
        /// id-to-object map is built on the main thread.
        /// </summary>
        private ConsistencyInfo ReadAllDccFingerPrints()
        {
            var consistencyInfo = new ConsistencyInfo();
            foreach(KeyValuePair<ushort, ICoreObject> driveObjectId2OnlineDriveObject in GetOnlineDriveObjectsOnMain())
            {
                if(IsWorkingContextClosed())
                {
                    return null;
                }
                int driveObjectId = driveObjectId2OnlineDriveObject.Key;
                if(!consistencyInfo.ReadFingerprintsFromP21048(driveObjectId2OnlineDriveObject.Value, driveObjectId))
                {
                    break;
                }
            }
            return consistencyInfo;
        }

        private Dictionary<ushort, ICoreObject> GetOnlineDriveObjectsOnMain()
        {
            return DccSyncJob<Dictionary<ushort, ICoreObject>>.ExecuteFuncInMain(GetOnlineDriveObjects);
        }

        /// <summary>
        /// Runs on the main thread. For each online drive object, it creates a reader and stores it
        /// by drive object id, replacing any entry for that id. The reader traces the
        /// summary-fingerprint size parameter and the summary-fingerprint parameter at its new
        /// index, then starts with the refresh callback.
        /// </summary>
        private void CreateParameterReaders()
        {
            if(IsWorkingContextClosed())
            {
                return;
            }

            IWorkingContext workingContext = GetWorkingContext();
            foreach(KeyValuePair<ushort, ICoreObject> driveObjectId2OnlineDriveObject in GetOnlineDriveObjects())
            {
                IDccParameterReader reader = m_DccParameterReaderFactory.CreateDccParameterReader(workingContext, driveObjectId2OnlineDriveObject.Value);
                m_ParameterReaders[driveObjectId2OnlineDriveObject.Key] = reader;

                var parameterIdentifiers=
                    new List<DccParameterIdentifier>
                    {
                        new DccParameterIdentifier(ConsistencyInfo.s_SummaryFingerprintParameterSizeParam, DccParameterIdentifier.HeaderType.Local),
                        new DccParameterIdentifier(ConsistencyInfo.s_SummaryFingerprintParameter, ConsistencyInfo.s_SummaryFingerprintIndexNew, DccParameterIdentifier.HeaderType.Local)
                    };
                reader.ModifyTracedParameters(parameterIdentifiers, null);
                reader.Start(SumFingerPrintChangedOrDeviceKhpChangedOrReadError);
            }
        }

        /// <summary>
        /// Any reader notification, whatever its results, simply requests a full refresh; the
        /// results are not inspected.
        /// </summary>
        private void SumFingerPrintChangedOrDeviceKhpChangedOrReadError(DccParameterReadResults results)
        {
            ReadAllConsistencyInfo();
        }

        /// <summary>
        /// When several readers fire together, only the first call starts a job; the others see the
        /// flag under m_StartLock and return at once.
        /// </summary>
        private void ReadAllConsistencyInfo()
        {
            if(IsWorkingContextClosed())
            {
                return;
            }
            lock(m_StartLock)
            {
                if(m_RefreshAlreadyRunning)
                {
                    return;
                }
                m_RefreshAlreadyRunning = true;

                DccAsyncJob.StartNew(SumFingerPrintChangedImpl, "DccFingerprint changed action");
            }
        }

        /// <summary>
        /// The running flag is cleared after the snapshot is stored but before the event fires, so
        /// a change reported during notification can start a fresh refresh.
        /// </summary>
        private void SumFingerPrintChangedImpl()
        {
            UpdateFingerPrint();
            lock(m_StartLock)
            {
                m_RefreshAlreadyRunning = false;
            }
            FireConsistencyChangedOnMain();
        }

        private void FireConsistencyChangedOnMain()
        {
            if(IsWorkingContextClosed())
            {
                return;
            }
            DccSyncJob<object>.ExecuteActionInMain(FireConsistencyChangedEventOnMainImpl);
        }

        private void FireConsistencyChangedEventOnMainImpl()
        {
            if(IsWorkingContextClosed())
            {
                return;
            }
            FireConsistencyChangedEvent();
        }

        /// <summary>
        /// Stores null when the context is closed or the device is know-how protected, which clears
        /// what callers see. Otherwise it stores the fresh snapshot, which is itself null if the
        /// context closed mid-read.
        /// </summary>
        private void UpdateFingerPrint()
        {
            ConsistencyInfo consistencyInfo = null;
            if(!IsWorkingContextClosed())
            {
                if(!IsDeviceKhpd())
                {
                    consistencyInfo = ReadAllDccFingerPrints();
                }
            }
            SetLastConsistencyInfo(consistencyInfo);
        }

        private void SetLastConsistencyInfo(ConsistencyInfo ci)
        {
            lock(m_LockObject)
            {
                m_LastKnownConsistencyInfo = ci;
            }
        }

        /// <summary>
        /// A null answer, meaning the context was closed, counts as not protected.
        /// </summary>
        private bool IsDeviceKhpd()
        {
            bool? isK = DccSyncJob<bool?>.ExecuteFuncInMain(IsDevKhpd);
            return isK.HasValue && isK.Value;
        }

        private bool? IsDevKhpd()
        {
            if(IsWorkingContextClosed())
            {
                return null;
            }
            // Must run on the main thread, which IsDeviceKhpd arranges through DccSyncJob.
            var device = new UMainNonProgramableTarget(m_OfflineNonprogrammableTarget).GetDevice();
            return device.IsKnowHowProtected;
        }

        /// <summary>
        /// Drive objects without an online counterpart are skipped. If two report the same id, the
        /// later one wins. A closed context yields an empty map.
        /// </summary>
        private Dictionary<ushort, ICoreObject> GetOnlineDriveObjects()
        {
            var driveObjectId2driveObject = new Dictionary<ushort, ICoreObject>(s_AssumedMaxDO);
            if(IsWorkingContextClosed())
            {
                return driveObjectId2driveObject;
            }
            foreach(ICoreObject offlineDriveObject in GetOfflineDriveObjects())
            {
                ICoreObject onlineDriveObject = GetOnlineObject(offlineDriveObject);
                if(onlineDriveObject == null)
                {
                    continue;
                }
                var uDriveObject = new UDriveObject(onlineDriveObject);
                driveObjectId2driveObject[uDriveObject.DriveObjectId] = onlineDriveObject;
            }
            return driveObjectId2driveObject;
        }

        private List<ICoreObject> GetOfflineDriveObjects()
        {
            return new UMainNonProgramableTarget(m_OfflineNonprogrammableTarget).GetDevice().GetDriveObjects();
        }

        /// <summary>
        /// Disposes each reader that implements IDisposable and swallows ObjectDisposedException,
        /// so one already-disposed reader does not stop the others from being released.
        /// </summary>
        private void ReleaseParameterReaders()
        {
            foreach(KeyValuePair<ushort, IDccParameterReader> driveObjectId2ParameterReader in m_ParameterReaders)
            {
                try
                {
                    (driveObjectId2ParameterReader.Value as IDisposable)?.Dispose();
                }
                catch(ObjectDisposedException e)
                {
                    DummyFunctionForSQ.EmptyExceptionSink(e);
                }
            }
            m_ParameterReaders.Clear();
        }

        /// <summary>
        /// Uses Equals rather than the reference comparison in GoneOnline; a null list means this
        /// target is not affected.
        /// </summary>
        private bool CheckOwnTarget(ICoreObjectCollection targetList)
        {
            if(targetList == null)
            {
                return false;
            }

            foreach(ICoreObject item in targetList)
            {
                if(item.Equals(m_OfflineNonprogrammableTarget))
                {
                    return true;
                }
            }
            return false;
        }

        private static IDccParameterReaderFactory CreateDccParameterReaderFactory(ICoreObject anyCoreObject)
        {
            return
                (IDccParameterReaderFactory)Dcc.Common.Tools.Utilities.GetWorkingContextOfCoreObject(anyCoreObject)
                                                       .DlcManager.Load(DccBasisDlcServiceIds.s_DccParameterReader);
        }

        /// <summary>
        /// Once the owning working context raises its closing event, every guarded step in this
        /// class returns early.
        /// </summary>
        private void SubscribeForClosingEvent()
        {
            IWorkingContext workingContext = Dcc.Common.Tools.Utilities.GetWorkingContextOfCoreObject(m_OfflineNonprogrammableTarget);
            workingContext.WorkingContextClosingEvent += OnCoreObjectWorkingContextClosed;
        }

        private void OnCoreObjectWorkingContextClosed(object sender, EventArgs e)
        {
            lock(m_ClosingStateLock)
            {
                m_WorkingContextClosed = true;
            }
        }

        private bool IsWorkingContextClosed()
        {
            lock(m_ClosingStateLock)
            {
                return m_WorkingContextClosed;
            }
        }

        /// <summary>
        /// Returns null once the context is closing.
        /// </summary>
        private IWorkingContext GetWorkingContext()
        {
            if(IsWorkingContextClosed())
            {
                return null;
            }
            return Dcc.Common.Tools.Utilities.GetWorkingContextOfCoreObject(m_OfflineNonprogrammableTarget);
        }

        /// <summary>
        /// The handler is attached before the state is checked, so a transition between the two
        /// steps is not missed. If the device is already online, the handler runs once immediately
        /// on the calling thread.
        /// </summary>
        private void RegisterNewOnlineStateDetectedHandler(EventHandler handler)
        {
            GoneOnlineEvent += handler;
            if(IsOnline())
            {
                handler(this, EventArgs.Empty); //fire first time if already online
            }
        }

        /// <summary>
        /// Resolves the CCI channel of the online target and sends a fixed command, blocking until
        /// its result arrives.
        /// </summary>
        private OnlineEngineeringDeviceInformation ReadOnlineEngineeringDeviceInformation()
        {
            IDccCciChannel cci = GetWorkingContext()
                .DlcResolver.Get<IDccUploadOaInfos>(DccBasisDlcServiceIds.s_DccSdrServiceAccessorDlc)
                .GetCciChannel(GetOnlineTarget(m_OfflineNonprogrammableTarget));

            DccCCICommandResult result = cci.SendCommandSyncJob(4244635648u, null).Result;

            if(result.Succeeded)
            {
                // On success the device supports online engineering, and the response arguments
                // give the path its delta file is downloaded to. On failure it does not.
                string encodedLicenseKey = cci.CCIArgumentToString(new List<uint>(result.ResponseArguments));
                return new OnlineEngineeringDeviceInformation(supportsOnlineEngineering: true,
                    deltaFileDownloadPath: encodedLicenseKey);
            }
            return new OnlineEngineeringDeviceInformation(supportsOnlineEngineering: false, deltaFileDownloadPath: "");
        }

        /// <summary>
        /// Keeps only the values of the descriptor dictionary the provider returns for the offline
        /// target.
        /// </summary>
        private IEnumerable<DccOaApplicationDescriptor> ReadUsedOaDescriptors()
        {
            return DcbExtensionVersionListProvider.GetOnlineOaApplicationDescriptors(m_OfflineNonprogrammableTarget).Values;
        }

        /// <summary>
        /// Clears both lazy caches so the next property access reads from the device again; the
        /// constructor attaches this to run on each detected online transition.
        /// </summary>
        private void WipeOnlineLazyCache()
        {
            m_OnlineEngineeringDeviceInformationCache = null;
            m_UsedOaDescriptorsCache = null;
        }
    }
}
