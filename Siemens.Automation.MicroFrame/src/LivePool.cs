using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.Basics.Collections.Generic;

namespace Siemens.Automation.MicroFrame
{
    #region LivePool

    /// <summary>
    /// Kapselt die Verwaltung der MicroHosts im Zusammenhang mit ihrer Re-Synchronisation
    /// und der Behandlung asynchroner Notifications.
    /// </summary>
    /// <remarks>
    /// Dieser Klasse beschäftigt sich intern mit Details der <b>ObjectFrame</b>- wie auch mit
    /// den .net-Events vom <see cref="Core.CorePersistenceWrapper"/>.
    /// Das <see cref="MicroContext"/> und <see cref="Transaction"/> unterstützt diese Klasse nur bei
    /// der Aufbereitung einiger Daten.
    /// </remarks>
    internal sealed class LivePool
    {

        #region construction 

        /// <summary>
        /// Each per-type array holds NotificationTypes (3) slots, indexed by
        /// WriteNotificationIndex, UpdateBLNotificationIndex and ReadNotificationIndex.
        /// </summary>
        public LivePool( MicroContext context, ICorePersistence persistence )
        {
            m_Context = context;
            m_Persistence = persistence;
            m_TypeSubscriptions = new PEDictionary<TypeId, SubscriptionList>[ NotificationTypes ];
            m_TypeNotificationIds = new NotificationId[ NotificationTypes ];
            m_InstanceNotificationIds = new NotificationId[ NotificationTypes ];
        }

        #endregion

        #region properties

        /// <summary>
        /// Liefert <c>true</c> wenn gerade eine Aufzeichnung aktiv ist.
        /// </summary>
        public bool RecordingIsActive
        {
            get { return m_OperationState != OperationState.None; }
        }

        /// <summary>
        /// Liefert <c>true</c> wenn gerade eine Low-Level-Operation aktiv ist, d.h. ein Zugriff über
        /// die interne (low-level) Schnittstelle wie z.B. <see cref="LiveObject"/>, <see cref="LiveAttribute"/>.
        /// </summary>
        public bool InLowLevelOperation
        {
            get { return m_OperationState == OperationState.LowLevel; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Liefert einen <see cref="LiveHost"/> im Zusammenhang mit dem angebenen <see cref="ICoreObject"/>.
        /// </summary>
        /// <param name="host">
        /// Name des Hosts, für das die <see cref="LiveHost"/>-Instanz gesucht wird.
        /// </param>
        /// <returns>
        /// Falls der Host nicht aktiv ist <c>null</c>, 
        /// andernfalls die gefundenen multiple/single <see cref="LiveHost"/>-Instanz.
        /// </returns>
        public LiveHost GetLiveHost( ICoreObject host )
        {
            // Returns null while the context is closed, even if an entry exists. ReleaseLiveHost
            // therefore does nothing then.
            if ( !m_Context.IsOpen ) { return null; }
            return Tools.GetValue( m_LiveHosts, host.Id );
        }

        /// <summary>
        /// Liefert oder erzeugt die <see cref="LiveHost"/>-Instanz im Zusammenhang mit dem angebenen
        /// <see cref="ICoreObject"/>.
        /// </summary>
        /// <param name="host">
        /// Name des Hosts, für das die <see cref="LiveHost"/>-Instanz gesucht bzw. erzeugt wird.
        /// </param>
        /// <returns>
        /// Die gefundene oder erzeugte <see cref="LiveHost"/>-Instanz.
        /// </returns>
        public LiveHost UseLiveHost( ICoreObject host )
        {
            // Unlike GetLiveHost this does not check IsOpen. The host is opened through the
            // context instead.
            LiveHost liveHost = Tools.GetValue( m_LiveHosts, host.Id );
            if ( liveHost == null )
            {
                if ( m_LiveHosts == null )
                {
                    m_LiveHosts = new PEDictionary<ObjectId, LiveHost>();
                }
                // Hinweis: Hier ist die Mitwirkung des Context - insbesondere die erweiterte Open-Logik wichtig
                liveHost = new LiveHost( m_Context.GetHost( host, true ) );
                m_LiveHosts.Add( host.Id, liveHost );
            }
            return liveHost;
        }

        /// <summary>
        /// Gibt die <see cref="LiveHost"/>-Instanz zum angegebenen Host frei, sofern sie nicht mehr aktiv ist.
        /// </summary>
        public void ReleaseLiveHost( ICoreObject host )
        {
            LiveHost liveHost = GetLiveHost( host );
            // A host still in use stays registered.
            if ( liveHost != null && !liveHost.IsActive )
            {
                // The dictionary is dropped when its last entry goes, so a null m_LiveHosts means
                // no live hosts at all.
                if ( m_LiveHosts.Remove( host.Id ) && m_LiveHosts.Count == 0 )
                {
                    m_LiveHosts = null;
                }
                liveHost.Dispose();
            }
        }

        /// <summary>
        /// Liefert die <see cref="INotificationService"/> des <see cref="CorePersistenceWrapper"/>, oder
        /// <c>null</c> im Fall ObjectFrame ist nicht verfügbar.
        /// </summary>
        public INotificationService GetNotificationService()
        {
            // Null while the context is closed, so both Switch methods do nothing then.
            return m_Context.IsOpen ? ( (IServiceProvider)m_Persistence ).GetService(typeof(INotificationService)) as INotificationService : null;
        }

        /// <summary>
        /// Returns true only when a new type key was added. The registered type notification covers
        /// only the keys present at the last SwitchTypeNotification.
        /// </summary>
        public bool AddSubscription( int notificationIndex, TypeId typeId, TypeSubscription subscription )
        {
            return SubscriptionList.AddSubscription( ref m_TypeSubscriptions[ notificationIndex ], typeId, subscription );
        }

        /// <summary>
        /// Returns true only when a type key disappeared. The dictionary slot may become null when
        /// its last key is removed.
        /// </summary>
        public bool RemoveSubscription( int notificationIndex, TypeId typeId, TypeSubscription subscription )
        {
            return SubscriptionList.RemoveSubscription( ref m_TypeSubscriptions[ notificationIndex ], typeId, subscription );
        }

        /// <summary>
        /// Registriert oder deregistriert den Handler für Typ-Notifications je nachdem
        /// ob für einen bestimmten Notification-Typ noch Type-Subscriptions vorhanden sind.
        /// </summary>
        public void SwitchTypeNotification( int notificationIndex )
        {
            INotificationService notificationService = GetNotificationService();
            if ( notificationService == null ) { return; }
            // The registered type notification covers only the type ids passed when subscribing.
            // Any change to the key set therefore needs a drop followed by a fresh subscription.
            if ( m_TypeNotificationIds[ notificationIndex ] != NotificationId.InvalidId )
            {
                notificationService.UnsubscribeNotification( m_TypeNotificationIds[ notificationIndex ] );
                m_TypeNotificationIds[ notificationIndex ] = NotificationId.InvalidId;
            }
            PEDictionary<TypeId, SubscriptionList> dictionary = m_TypeSubscriptions[ notificationIndex ];
            // With no type subscriptions left for this index, the handler stays unregistered and
            // the id stays InvalidId.
            if ( dictionary != null && dictionary.Count > 0 )
            {
                m_TypeNotificationIds[ notificationIndex ] = notificationService.SubscribeNotification(
                    GetCoreNotificationType( notificationIndex ), GetCoreChangeTypes( notificationIndex ),
                    dictionary.Keys, OnTypeNotification );
            }
        }

        /// <summary>
        /// Registriert oder deregistriert den Handler für Instanz-Notifications je nachdem
        /// ob für einen bestimmten Notification-Typ noch Instanz-Subscriptions vorhanden sind.
        /// </summary>
        public void SwitchInstanceNotification( int notificationIndex )
        {
            INotificationService notificationService = GetNotificationService();
            if ( notificationService == null ) { return; }
            if ( m_InstanceNotificationIds[ notificationIndex ] != NotificationId.InvalidId )
            {
                notificationService.UnsubscribeNotification( m_InstanceNotificationIds[ notificationIndex ] );
                m_InstanceNotificationIds[ notificationIndex ] = NotificationId.InvalidId;
            }
            // Only hosts with subscriptions for this index are included. If none qualify, no
            // instance notification is registered.
            if ( m_LiveHosts != null )
            {
                using ( ICoreObjectCollection instances = m_Persistence.CreateCoreObjectCollection() )
                {
                    foreach ( LiveHost liveHost in m_LiveHosts.Values )
                    {
                        if ( liveHost.GetSubscriptions( notificationIndex ) != null )
                        {
                            instances.Add( liveHost.Host.CoreObject );
                        }
                    }
                    if ( ( (ICollection)instances ).Count > 0 )
                    {
                        m_InstanceNotificationIds[ notificationIndex ] = notificationService.SubscribeNotification(
                            GetCoreNotificationType( notificationIndex ), GetCoreChangeTypes( notificationIndex ),
                            instances, OnInstanceNotification );
                    }
                }
            }
        }

        /// <summary>
        /// Only write interest counts here, and only while an operation records. A null result
        /// means nobody watches this object for these changes.
        /// </summary>
        public ObjectChanges RegisterInterestingObjectChanges( Host host, LocalObjectId id, MicroChangeTypes changes )
        {
            if ( RecordingIsActive && IsAnyoneInterestedIn( host.CoreObject, id, changes ) )
            {
                // The recording is created lazily on the first interesting change;
                // m_RecordingAvailable marks it for replay.
                if ( m_RecordedDataChanges == null )
                {
                    m_RecordedDataChanges = new DataChanges();
                    m_RecordingAvailable = true;
                }
                return m_RecordedDataChanges.CreateObjectChanges( host, id );
            }
            return null;
        }
        
        /// <summary>
        /// Registriert Collection-Events am <see cref="LinkCollectionMaster"/>.
        /// Im Fall einer laufenden Aufzeichnung wird die Generierung auf später verschoben,
        /// andernfalls wird diese sofort initiiert.
        /// </summary>
        /// <param name="master">
        /// die master-Instanz
        /// </param>
        public void RegisterPendingCollectionEvents( LinkCollectionMaster master )
        {
            if ( RecordingIsActive )
            {
                if ( m_RecordedLinkEvents == null )
                {
                    // A HashSet, so a master registered several times in one operation generates
                    // its events once per replay pass.
                    m_RecordedLinkEvents = new HashSet<LinkCollectionMaster>();
                }
                m_RecordedLinkEvents.Add( master );
                m_RecordingAvailable = true;
            }
            else
            {
                // Outside an operation the events are generated immediately.
                master.GenerateEventInvocations();
            }
        }

        public void RegisterPendingCollectionEvents( IMicroCollectionEventSender sender, MicroCollectionChangedEventArgs e )
        {
            if ( RecordingIsActive )
            {
                if ( m_RecordedCollectionEvents == null )
                {
                    m_RecordedCollectionEvents = new List<EventInvocation>();
                }
                m_RecordedCollectionEvents.Add( new EventInvocation( sender, e ) );
                m_RecordingAvailable = true;
            }
            else
            {
                // Outside an operation the event is raised immediately on the sender.
                sender.InvokeCollectionChangedEvent( e );
            }
        }

        #endregion 

        #region constants

        /// <summary>
        /// Index der Write-Notification für die Anordnung der <see cref="m_TypeSubscriptions"/> bzw.
        /// <see cref="m_LiveHosts"/>
        /// </summary>
        public const int WriteNotificationIndex = 0;

        /// <summary>
        /// Index der UpdateBL-Notification für die Anordnung der <see cref="m_TypeSubscriptions"/> bzw.
        /// <see cref="m_LiveHosts"/>
        /// </summary>
        public const int UpdateBLNotificationIndex = 1;

        /// <summary>
        /// Index der Read-Notification für die Anordnung der <see cref="m_TypeSubscriptions"/> bzw.
        /// <see cref="m_LiveHosts"/>
        /// </summary>
        public const int ReadNotificationIndex = 2;

        /// <summary>
        /// Anzahl der Notification-Typen.
        /// </summary>
        public const int NotificationTypes = ReadNotificationIndex + 1;

        #endregion

        #region public static methods

        /// <summary>
        /// Throws ArgumentException for any value other than Write, UpdateBL or Read.
        /// </summary>
        public static int GetNotificationIndex( MicroNotificationType notificationType )
        {
            switch( notificationType )
            {
                case MicroNotificationType.Write: return WriteNotificationIndex;
                case MicroNotificationType.UpdateBL: return UpdateBLNotificationIndex;
                case MicroNotificationType.Read: return ReadNotificationIndex;
                default: throw new ArgumentException( "Invalid notification type" );
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// A change is interesting if the object's type has a matching write subscription.
        /// Otherwise the host's subscriptions for this object id count, and so does the entry under
        /// LocalObjectId.InvalidId, which applies to every object of the host.
        /// </summary>
        private bool IsAnyoneInterestedIn( ICoreObject host, LocalObjectId id, MicroChangeTypes changes )
        {
            if ( SubscriptionList.IsInterested( GetTypeSubscriptions( WriteNotificationIndex, host ), changes ) )
            {
                return true;
            }
            PEDictionary<LocalObjectId, SubscriptionList> dictionary = GetLiveHost( host )?.GetSubscriptions( WriteNotificationIndex );
            return SubscriptionList.IsInterested( Tools.GetValue( dictionary, id ), changes ) ||
                SubscriptionList.IsInterested( Tools.GetValue( dictionary, LocalObjectId.InvalidId ), changes );
        }

        private void ReplayRecording()
        {
            // Loops because handlers called below may record new changes while the operation state
            // is still active. It ends only when a pass leaves nothing recorded.
            while ( m_RecordingAvailable )
            {
                // Ermittle alle Subscriptions, die durch m_RecordedDataChanges "getroffen" werden
                HashSet<Subscription> globalSubscriptions = CollectInterestedTypeSubscriptions( WriteNotificationIndex, m_RecordedDataChanges );
                // Both subscription sets are computed before ClearRecording, while
                // m_RecordedDataChanges still holds this pass's data.
                HashSet<Subscription> instanceSubscriptions = CollectInterestedInstanceSubscriptions( WriteNotificationIndex, m_RecordedDataChanges );
                // generiere alle ausstehenden Collection-Events
                if ( m_RecordedLinkEvents != null )
                {
                    // Runs before m_RecordedCollectionEvents is captured. Any collection events
                    // the masters register while recording is active therefore join this pass.
                    foreach ( LinkCollectionMaster master in m_RecordedLinkEvents )
                    {
                        master.GenerateEventInvocations();
                    }
                }
                DataChanges dataChanges = m_RecordedDataChanges;
                List<EventInvocation> collectionEvents = m_RecordedCollectionEvents;
                // räume die Aufzeichung auf, damit in den Handlern der Subscriptions die Operationen auch aktuell ausgeführt
                // werden können.
                ClearRecording();
                // rufe die "getroffenen" Subscriptions auf 
                CallSubscriptions( globalSubscriptions, dataChanges );
                // Type subscriptions are called before instance subscriptions, and collection
                // events come last. Each handler receives the whole DataChanges of the pass, not
                // only the objects it subscribed to.
                CallSubscriptions( instanceSubscriptions, dataChanges );
                if ( collectionEvents != null )
                {
                    foreach ( EventInvocation ep in collectionEvents )
                    {
                        ep.Sender.InvokeCollectionChangedEvent( ep.EventArgs );
                    }
                }
            }
        }

        private void ClearRecording()
        {
            m_RecordingAvailable = false;
            m_RecordedDataChanges = null;
            m_RecordedLinkEvents = null;
            m_RecordedCollectionEvents = null;
        }

        private SubscriptionList GetTypeSubscriptions( int notificationIndex, ICoreObject host )
        {
            return Tools.GetValue( m_TypeSubscriptions[ notificationIndex ], host.GetObjectType().Id );
        }

        private void OnTypeNotification( NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges )
        {
            // During low-level access incoming notifications are dropped, which prevents
            // re-entrance.
            if ( InLowLevelOperation ) { return; }
            int notificationIndex = GetNotificationIndex( notificationType );
            // Guards against a notification arriving after SwitchTypeNotification has unsubscribed
            // this index.
            if ( m_TypeNotificationIds[ notificationIndex ] == NotificationId.InvalidId ) { return; }
            // While recording, new changes are merged into the existing recording, so one replay
            // covers both.
            DataChanges dataChanges = RecordingIsActive && m_RecordedDataChanges != null ? m_RecordedDataChanges : new DataChanges();
            // Deleted objects must still resolve, otherwise subscribers would never hear about
            // deletions.
            LoadParams loadParams = new LoadParams { ReturnDeletedObjects = true };
            foreach ( ObjectId id in modelChanges.GetChangedObjects( m_TypeNotificationIds[ notificationIndex ] ) )
            {
                ICoreObject coreObject = m_Persistence.ProjectContext.LookupInstance( id, loadParams );
                if ( coreObject != null )
                {
                    SubscriptionList instanceList = GetTypeSubscriptions( notificationIndex, coreObject );
                    if ( instanceList != null )
                    {
                        using ( HostContext hostContext = new HostContext( m_Context.GetHost( coreObject, true ) ) )
                        {
                            // The type's list is placed under LocalObjectId.InvalidId. The
                            // analyzer then treats it the way an instance dictionary treats its
                            // InvalidId entry: it applies to every object of the host.
                            PEDictionary<LocalObjectId, SubscriptionList> h = new PEDictionary<LocalObjectId, SubscriptionList>();
                            h.Add( LocalObjectId.InvalidId, instanceList );
                            HostChangeAnalyzer analyzer = new HostChangeAnalyzer( hostContext, h );
                            analyzer.CollectDataChanges( notificationType, modelChanges.GetObjectChanges( id ), dataChanges );
                        }
                    }
                }
            }
            // nach dem Sammeln aller Änderungen werden die betroffenen Subscriptions aufgerufen,
            // bzw. bei laufender Aufzeichnung die Änderungen vorgemerkt
            if ( !RecordingIsActive )
            {
                HashSet<Subscription> subscriptionsToCall = CollectInterestedTypeSubscriptions( notificationIndex, dataChanges );
                CallSubscriptions( subscriptionsToCall, dataChanges );
            }
            else if ( dataChanges.HasChanges )
            {
                // When no recording existed yet, the fresh DataChanges becomes the recording, but
                // only if it actually holds changes.
                m_RecordedDataChanges = dataChanges;
                m_RecordingAvailable = true;
            }
        }

        private void OnInstanceNotification( NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges )
        {
            // During low-level access incoming notifications are dropped, which prevents
            // re-entrance.
            if ( InLowLevelOperation ) { return; }
            int notificationIndex = GetNotificationIndex( notificationType );
            // Guards against a notification arriving after SwitchInstanceNotification has
            // unsubscribed this index.
            if ( m_InstanceNotificationIds[ notificationIndex ] == NotificationId.InvalidId ) { return; }
            DataChanges dataChanges = RecordingIsActive && m_RecordedDataChanges != null ? m_RecordedDataChanges : new DataChanges();
            // Alle Änderungen via Live-Host Instanzen melden
            foreach ( ObjectId id in modelChanges.GetChangedObjects( m_InstanceNotificationIds[ notificationIndex ] ) )
            {
                // Only hosts that currently have a LiveHost are analyzed. Other changed objects in
                // the notification are skipped.
                LiveHost liveHost = Tools.GetValue( m_LiveHosts, id );
                if ( liveHost != null )
                {
                    HostChangeAnalyzer analyzer = new HostChangeAnalyzer( liveHost, liveHost.GetSubscriptions( notificationIndex ) );
                    analyzer.CollectDataChanges( notificationType, modelChanges.GetObjectChanges( id ), dataChanges );
                }
            }
            // nach dem Sammeln aller Änderungen werden die betroffenen Subscriptions aufgerufen,
            // bzw. bei laufender Aufzeichnung die Änderungen vorgemerkt
            if ( !RecordingIsActive )
            {
                HashSet<Subscription> subscriptionsToCall = CollectInterestedInstanceSubscriptions( notificationIndex, dataChanges );
                CallSubscriptions( subscriptionsToCall, dataChanges );
            }
            else if ( dataChanges.HasChanges )
            {
                m_RecordedDataChanges = dataChanges;
                m_RecordingAvailable = true;
            }
        }

        private HashSet<Subscription> CollectInterestedTypeSubscriptions( int notificationIndex, DataChanges dataChanges )
        {
            // Null input yields null, which CallSubscriptions ignores.
            if ( dataChanges == null ) { return null; }
            HashSet<Subscription> subscriptionsToCall = new HashSet<Subscription>();
            foreach ( KeyValuePair<GlobalRef, ObjectChanges> pair in dataChanges.GetChangedObjects() )
            {
                SubscriptionList list = GetTypeSubscriptions( notificationIndex, pair.Key.Host );
                CollectInterestedSubscriptions( list, pair.Value.Summary, subscriptionsToCall );
            }
            return subscriptionsToCall;
        }

        private HashSet<Subscription> CollectInterestedInstanceSubscriptions( int notificationIndex, DataChanges dataChanges )
        {
            if ( dataChanges == null ) { return null; }
            HashSet<Subscription> subscriptionsToCall = new HashSet<Subscription>();
            foreach ( KeyValuePair<GlobalRef, ObjectChanges> pair in dataChanges.GetChangedObjects() )
            {
                LiveHost liveHost = Tools.GetValue( m_LiveHosts, pair.Key.Host.Id );
                PEDictionary<LocalObjectId, SubscriptionList> instanceDictionary = liveHost?.GetSubscriptions( notificationIndex );
                // Both the entry for the object's own id and the host-wide InvalidId entry are
                // consulted.
                CollectInterestedSubscriptions( Tools.GetValue( instanceDictionary, pair.Key.LocalId ),
                    pair.Value.Summary, subscriptionsToCall );
                CollectInterestedSubscriptions( Tools.GetValue( instanceDictionary, LocalObjectId.InvalidId ),
                    pair.Value.Summary, subscriptionsToCall );
            }
            return subscriptionsToCall;
        }

        private static void CollectInterestedSubscriptions( SubscriptionList list, MicroChangeTypes changes, HashSet<Subscription> subscriptionsToCall )
        {
            // The list's union of interests is checked first as a cheap filter before each
            // subscription is tested. The HashSet ensures a subscription matched by several
            // objects is called once per set.
            if ( SubscriptionList.IsInterested( list, changes ) )
            {
                foreach ( Subscription subscription in list )
                {
                    if ( ( subscription.ChangesOfInterest & changes ) != 0 )
                    {
                        subscriptionsToCall.Add( subscription );
                    }
                }
            }
        }

        private static void CallSubscriptions( HashSet<Subscription> subscriptions, DataChanges dataChanges )
        {
            if ( subscriptions != null )
            {
                foreach ( Subscription subscription in subscriptions )
                {
                    subscription.CallHandler( dataChanges );
                }
            }
        }

        private static int GetNotificationIndex( NotificationType notificationType )
        {
            switch ( notificationType )
            {
                case NotificationType.Write: return WriteNotificationIndex;
                case NotificationType.UpdateBL: return UpdateBLNotificationIndex;
                case NotificationType.Read: return ReadNotificationIndex;
                default: throw new ArgumentException( "Invalid notification type" );
            }
        }

        private static NotificationType GetCoreNotificationType( int notificationIndex )
        {
            switch ( notificationIndex )
            {
                case WriteNotificationIndex: return NotificationType.Write;
                case UpdateBLNotificationIndex: return NotificationType.UpdateBL;
                case ReadNotificationIndex: return NotificationType.Read;
                default: throw new ArgumentException( "Invalid notification type" );
            }
        }

        private static ModelChangeTypes GetCoreChangeTypes( int notificationIndex )
        {
            // Write notifications are limited to property and composition changes; the other types
            // receive all change kinds.
            return notificationIndex == WriteNotificationIndex
                ? ModelChangeTypes.Properties | ModelChangeTypes.CompositionType | ModelChangeTypes.CompositionIndex
                : ModelChangeTypes.All;
        }

        #endregion

        #region nested data types

        /// <summary>
        /// Kapselt den Wirkungsbereich einer Operation, während der Änderungen und Collection-Events
        /// aufgezeichnet und erst am Ende ausgeliefert werden.
        /// </summary>
        public readonly struct Operation : IDisposable
        {

            public Operation( LivePool livePool )
            {
                m_LivePool = livePool;
                m_OldState = livePool.m_OperationState;
                livePool.m_OperationState = OperationState.HighLevel;
            }

            /// <summary>
            /// From here until Dispose, incoming notifications are ignored by both handlers.
            /// </summary>
            public void SetLowLevel()
            {
                m_LivePool.m_OperationState = OperationState.LowLevel;
            }

            /// <summary>
            /// Marks success. Only a committed outermost operation keeps its recording when it is
            /// disposed.
            /// </summary>
            public void Commit()
            {
                m_LivePool.m_OperationState = OperationState.Committing;
            }

            /// <summary>
            /// Only the outermost Operation (saved state None) delivers anything. Nested operations
            /// just restore the state they found, so their recordings stay pending for the
            /// outermost one.
            /// </summary>
            public void Dispose()
            {
                if ( m_OldState == OperationState.None )
                {
                    // Without Commit the recording is discarded. ReplayRecording then finds
                    // m_RecordingAvailable false and delivers nothing.
                    if ( m_LivePool.m_OperationState != OperationState.Committing ) 
                    {
                        // roll-back --> Aufzeichnung verwerfen
                        m_LivePool.ClearRecording();
                    }
                    // This runs before the state is restored below, so RecordingIsActive is still
                    // true while handlers run. Changes and collection events they cause are
                    // recorded again and picked up by the next loop pass in ReplayRecording.
                    m_LivePool.ReplayRecording();
                }
                // For a nested operation this restores the outer level. A nested operation always
                // starts at HighLevel, even inside an outer LowLevel one.
                m_LivePool.m_OperationState = m_OldState;
            }

            #region private fields

            private readonly LivePool m_LivePool;
            private readonly OperationState m_OldState;

            #endregion

        }

        /// <summary>
        /// Die auf der Hub-Schnittstelle aufgezeichnete und somit verzögerte Event-Invocation.
        /// </summary>
        private readonly struct EventInvocation
        {
            public readonly IMicroCollectionEventSender Sender;
            public readonly MicroCollectionChangedEventArgs EventArgs;
            public EventInvocation( IMicroCollectionEventSender sender, MicroCollectionChangedEventArgs e )
            {
                Sender = sender;
                EventArgs = e;
            }
        }


        /// <summary>
        /// Unterscheidet verschiedene Operationsebenen.
        /// </summary>
        private enum OperationState : byte
        {
            /// <summary>
            /// kein Recording aktiv
            /// (Normalfall)
            /// </summary>
            None,
            /// <summary>
            /// Im Hub wird ein Set- oder Delete-Call ausgeführt. Die Ausführung wird aufgezeichnet,
            /// Subscriptions werden erst am Ende der Operation aufgerufen.
            /// </summary>
            HighLevel,
            /// <summary>
            /// Low-level-Zugriff: eingehende Notifications werden ignoriert, um re-entrance Situationen zu vermeiden.
            /// </summary>
            LowLevel,
            /// <summary>
            /// Transaction erfolgreich und wird serialisiert. 
            /// </summary>
            Committing
        }

        #endregion 

        #region private fields

        private readonly MicroContext m_Context;
        private readonly ICorePersistence m_Persistence;
        
        private OperationState m_OperationState;
        // hilfsweises Flag: irgendeine Aufzeichnung liegt vor.
        private bool m_RecordingAvailable;
        private DataChanges m_RecordedDataChanges;
        private HashSet<LinkCollectionMaster> m_RecordedLinkEvents;
        private List<EventInvocation> m_RecordedCollectionEvents;

        /// <summary>
        /// Null when no live host exists. The entry is created in UseLiveHost and removed in
        /// ReleaseLiveHost.
        /// </summary>
        private PEDictionary<ObjectId, LiveHost> m_LiveHosts;
        
        /// <summary>
        /// Dictionary pro Notification-Typ.
        /// Eintrag in Dictionary pro globale Subscription initiieren
        /// </summary>
        private readonly PEDictionary<TypeId, SubscriptionList>[] m_TypeSubscriptions;

        /// <summary>
        /// Notification-Id des Handlers für Typ-Notifications pro Notification-Typ.
        /// </summary>
        private readonly NotificationId[] m_TypeNotificationIds;

        /// <summary>
        /// Notification-Id des Handlers für Instanz-Notifications pro Notification-Typ.
        /// </summary>
        private readonly NotificationId[] m_InstanceNotificationIds;

        #endregion

    }

    #endregion

}
