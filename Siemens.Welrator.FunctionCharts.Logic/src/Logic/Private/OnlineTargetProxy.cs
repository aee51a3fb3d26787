using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainModel;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  /// <summary>
  /// OnlineTargetProxy connects a target with its online service and dispatches online values to listeners.
  /// </summary>
  sealed class OnlineTargetProxy : IOnlineTargetProxy, IOnlineNotification, IDisposable {
    /// <summary>
    /// Delay in milliseconds between the last listener going away and the cleanup in
    /// DisconnectTimer_Tick. For example, removing the last listener and adding a new one within 2
    /// s keeps the connection.
    /// </summary>
    const int DisconnectDelay = 2000;

    readonly IWorkingContext m_WorkingContext;
    readonly ICoreObject m_Target;
    readonly OperationMonitor m_Monitor;
    readonly ICustomOnlineService m_OnlineService;
    readonly TargetOnlineStateAdapter m_TargetOnlineStateAdapter;
    readonly bool m_AutoOnlineMode;
    bool m_Disposed;

    OnlineValueDispatcher m_WatchDispatcher;
    OnlineValueDispatcher m_ProbeDispatcher;
    int m_BeginCount;
    ICoreObject m_ActiveTargetForOnline;
    ConnectionState m_ConnectionState;
    EventHandler<EventArgs> m_ConnectionStateChanged;
    OnlineTarget m_OnlineTarget;
    Timer m_DisconnectTimer;

    /// <summary>
    /// Constructor.
    /// </summary>
    public OnlineTargetProxy(ICoreObject target) {
      m_WorkingContext = target.GetWorkingContext();
      m_Target = target;

      m_Monitor = OperationMonitor.Load(m_WorkingContext);
      // Only Prototype environments get an online service. Otherwise m_OnlineService stays null,
      // Connect does nothing, CanGoOnline returns false and auto-online mode is off.
      if (m_Target.Context.EnvironmentType == EnvironmentType.Prototype) {
        var onlineBroker = TargetBroker.Load(m_WorkingContext);
        TargetMeta onlineMeta = onlineBroker.GetTargetMeta(m_Target);
        // Used when the target has no meta or its meta names no service DLC.
        string onlineDlcId = onlineMeta?.OnlineServiceDlcId ?? "Siemens.Automation.DomainServices.OnlineService";
        IDlc onlineDlc = m_WorkingContext.DlcManager.Load(onlineDlcId, true);
        m_OnlineService = onlineDlc as ICustomOnlineService;

        if (m_OnlineService == null) {
          var legacyOnlineService = onlineDlc as IOnlineService;
          if (legacyOnlineService == null) {
            throw new EnvironmentException(string.Format("DLC '{0}' must implement ICustomOnlineService or IOnlineService", onlineDlcId)); // $NON-NLS-1$
          }
          // The legacy service reports auto-online as disabled and no relevant targets, so only
          // m_Target itself is considered.
          m_OnlineService = new OnlineServiceAdapter(legacyOnlineService);
        }

        // Without this feature the TargetOnlineStateChangedEvent accessors do nothing.
        if (onlineMeta != null && (onlineMeta.Features & TargetFeatures.TargetOnlineState) != 0) {
          m_TargetOnlineStateAdapter = new TargetOnlineStateAdapter(this);
        }
        m_AutoOnlineMode = m_OnlineService.IsAutoOnlineModeEnabled(m_Target);
      }
    }

    /// <summary>
    /// Releases the dispatchers and the online target.
    /// </summary>
    public void Dispose() {
      if (!m_Disposed) {
        Tracer.Online.Active?.LogFormat($"Dispose OnlineTargetProxy {m_Target}");
        // Set first so that SetConnectionState, CanAccess and GetRelevantTargetsForOnline already
        // treat the proxy as disposed. m_ConnectionState is left unchanged, so a proxy disposed
        // while not Disconnected cannot be resurrected.
        m_Disposed = true;
        StopDisconnectTimer();
        m_WatchDispatcher?.Dispose();
        m_WatchDispatcher = null;
        m_ProbeDispatcher?.Dispose();
        m_ProbeDispatcher = null;
        m_OnlineTarget?.Dispose();
      }
    }

    /// <summary>
    /// Resurrects a disposed instance that is in disconnected state.
    /// </summary>
    public void Resurrect() {
      if (m_Disposed) {
        Tracer.Online.Active?.LogFormat($"Resurrect OnlineTargetProxy {m_Target}");
        if (m_ConnectionState != ConnectionState.Disconnected) {
          throw new InvalidOperationException("Can only be resurrected in disconnected state");
        }
        m_Disposed = false;
      }
    }

    /// <summary>
    /// The target system specific interface for online service.
    /// </summary>
    public OnlineTarget OnlineTarget => m_OnlineTarget;

    /// <summary>
    /// Begins modifying watch and probe lists on the device.
    /// </summary>
    public void BeginModifyListeners() {
      m_BeginCount++;
    }

    /// <summary>
    /// Ends modifying watch and probe lists on the device.
    /// </summary>
    public void EndModifyListeners() {
      // Surplus End calls are clamped at zero and still commit.
      if (m_BeginCount > 0) {
        m_BeginCount--;
      }
      if (m_BeginCount == 0) {
        m_WatchDispatcher?.Commit();
        m_ProbeDispatcher?.Commit();
      }
    }

    /// <summary>
    /// Gets the overall state of the tagets that were shown as online in the project tree.
    /// </summary>
    /// <returns>connected if any of the candidates is online.</returns>
    /// <remarks>This method ignores the state of the <see cref="IOnlineTargetProxy"/> itself. It is known what the UI shows as online and offline.</remarks>
    public ConnectionState GetTargetOnlineState() {
      // Without the adapter the result is never Disconnected, because GetConnectionState collapses
      // it to Connecting.
      if (m_TargetOnlineStateAdapter != null) {
        foreach (var target in GetRelevantTargetsForOnline()) {
          if (m_OnlineService.GetOnlineState(target) == TargetOnlineState.Online) {
            return ConnectionState.Connected;
          }
        }
        // Reports Connecting rather than Disconnected when no relevant target is online.
        return ConnectionState.Connecting;
      } else {
        return GetConnectionState();
      }
    }

    /// <summary>
    /// Notifies clients when the OnlineState of the target in the project tree changes.
    /// </summary>
    /// <remarks>This notification does not require IOnlineTargetProxy.Connect.</remarks>
    public event EventHandler<EventArgs> TargetOnlineStateChangedEvent {
      add {
        m_TargetOnlineStateAdapter?.AddListener(value);
      }
      remove {
        m_TargetOnlineStateAdapter?.RemoveListener(value);
      }
    }

    /// <summary>
    /// Converts a value from Welrator Graph into a value which is sent to the PLC.
    /// </summary>
    /// <param name="semanticValue">A value that is formatted according to the requirements of Welrator Graph.</param>
    /// <param name="onlineValueIdentifier">Connector and subIdentifier for conversion.</param>
    /// <returns>A formatted string value sent to the PLC.</returns>
    public string ConvertToTargetValue(object semanticValue, OnlineValueIdentifier onlineValueIdentifier) {
      // Returns an empty string, whereas ConvertToSemanticValue returns null, when no OnlineTarget
      // exists, i.e. when the client state is not Connected.
      return m_OnlineTarget?.GetValueConverter(onlineValueIdentifier).ConvertToTargetValue(semanticValue) ?? string.Empty;
    }

    /// <summary>
    /// Converts a value from the PLC into a value which can be processed in Welrator Graph.
    /// </summary>
    /// <param name="targetValue">A value that is sent from the PLC.</param>
    /// <param name="onlineValueIdentifier">Connector and subIdentifier for conversion.</param>
    /// <returns>The converted value.</returns>
    public object ConvertToSemanticValue(string targetValue, OnlineValueIdentifier onlineValueIdentifier) {
      return m_OnlineTarget?.GetValueConverter(onlineValueIdentifier).ConvertToSemanticValue(targetValue);
    }

    /// <summary>
    /// Notifies clients when the state of the OnlineTarget changes.
    /// </summary>
    public event EventHandler<EventArgs> ConnectionStateChangedEvent {
      add {
        CheckState();
        // Evaluated before the handler is added. Afterwards m_ConnectionStateChanged is non-null,
        // so the check would always be false. The non-short-circuit & makes sure the handler is
        // added even when no connect is needed.
        bool needsConnect = NeedsAutoOnlineSwitch();
        if (EventHelper.AddListener(ref m_ConnectionStateChanged, value) & needsConnect) {
          Connect();
        }
      }
      remove {
        // The disconnect is deferred by DisconnectDelay instead of happening immediately.
        bool isEmpty = EventHelper.RemoveListener(ref m_ConnectionStateChanged, value);
        if (isEmpty) {
          StartDisconnectTimer();
        }
      }
    }

    /// <summary>
    /// Retrieves the current connection state.
    /// </summary>
    /// <returns>The state.</returns>
    public ConnectionState GetConnectionState() {
      return GetClientState(m_ConnectionState);
    }

    /// <summary>
    /// Does this target support the requested value? This operation requires working and current data.
    /// </summary>
    public bool IsValueAvailable(OnlineValueIdentifier onlineValueIdentifier) {
      return CanAccess(onlineValueIdentifier) && m_OnlineTarget.GetOnlineReadAddress(onlineValueIdentifier) != null;
    }

    /// <summary>
    /// Checks whether it is allowed to connect to the target by checking its DomainModel.OnlineService.OnlineState.
    /// </summary>
    /// <remarks>True if any relevant target is connecting or online.</remarks>
    public bool CanGoOnline() {
      foreach (var target in GetRelevantTargetsForOnline()) {
        var state = m_OnlineService.GetOnlineState(target);
        switch (state) {
        case TargetOnlineState.Connecting:
        case TargetOnlineState.Online:
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Connects to the targets and activates the <see cref="OnlineTarget"/> if it is not connected yet.
    /// </summary>
    /// <returns>The state.</returns>
    public void Connect() {
      CheckState();
      StopDisconnectTimer();
      // Acts only from Disconnected. A proxy that is already Connecting or Connected is left
      // alone.
      if (m_ConnectionState == ConnectionState.Disconnected && m_OnlineService != null) {
        var broker = TargetBroker.Load(m_WorkingContext);
        var targetSystem = broker.GetTargetSystem(m_Target, null);
        // A missing target system counts as failed validation.
        if (targetSystem?.ValidateSystem(GetResource(), ValidationCallContext.Online) == true) {
          ICoreObject targetForOnline;
          var state = FindConnection(out targetForOnline);
          SetConnectionState(state, targetForOnline);
        }
      }
    }

    /// <summary>
    /// Disconnects from the target and sets the <see cref="OnlineTarget"/> reference to null if it is connected.
    /// </summary>
    public void Disconnect() {
      // The timer is stopped first so that a pending tick cannot run a second cleanup.
      StopDisconnectTimer();
      SetConnectionState(ConnectionState.Disconnected, null);
    }

    /// <summary>
    /// Adds an online cyclic listener at the high level. The ressource is known and targets can be resolved.
    /// </summary>
    public void AddListener(OnlineCycleType cycleType, IOnlineValueListener listener) {
      CheckState();
      using (OperationMonitor.ReadContext monitor = m_Monitor.EnterReadContext()) {
        // Evaluated before GetDispatcher/SetDispatcher, for the same reason as in the event
        // accessor: a newly created dispatcher would make the check false.
        bool needsConnect = NeedsAutoOnlineSwitch();
        var dispatcher = GetDispatcher(cycleType);
        if (dispatcher == null) {
          var synchronizer = m_WorkingContext.LoadDlc<ISynchronizeInvoke>("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer");
          dispatcher = new OnlineValueDispatcher(this, cycleType, synchronizer);
          SetDispatcher(cycleType, dispatcher);
          // A dispatcher created while already connected missed the earlier state change, so it is
          // told about it here.
          if (m_ConnectionState == ConnectionState.Connected) {
            dispatcher.OnConnectionStateChanged(ConnectionState.Connected);
          }
        }
        // Outside a Begin/End bracket the change is committed at once. Inside one it waits for the
        // final EndModifyListeners.
        dispatcher.Add(listener, m_BeginCount == 0);
        if (needsConnect) {
          Connect();
        }
      }
    }

    /// <summary>
    /// Removes an online cyclic listener at the high level. The ressource is known and targets can be resolved.
    /// </summary>
    public void RemoveListener(OnlineCycleType cycleType, IOnlineValueListener listener) {
      var dispatcher = GetDispatcher(cycleType);
      if (dispatcher != null) {
        using (OperationMonitor.ReadContext monitor = m_Monitor.EnterReadContext()) {
          dispatcher.Remove(listener, m_BeginCount == 0);
          if (dispatcher.IsEmpty) {
            StartDisconnectTimer();
          }
        }
      }
    }

    /// <summary>
    /// Synchronous read of an online value.
    /// </summary>
    public IEsResult<string> ReadValue(OnlineValueIdentifier onlineValueIdentifier) {
      // "?" is returned whenever no value could be read. OperationNotSupported covers no access,
      // no address and no reader. ObjectNotFound means the read gave no result for this address.
      string semanticValue = "?";
      IEsResult result = EsResult.OperationNotSupported;
      if (CanAccess(onlineValueIdentifier)) {
        var address = m_OnlineTarget.GetOnlineReadAddress(onlineValueIdentifier);
        if (address != null) {
          using (OperationMonitor.ReadContext monitor = m_Monitor.EnterReadContext()) {
            using (var reader = m_OnlineTarget.CreateSingleReader()) {
              if (reader != null) {
                reader.Add(address);
                IEnumerable<IOnlineValueResult> varResults = reader.Read();
                if (varResults != null) {
                  foreach (IOnlineValueResult varResult in varResults) {
                    if (varResult != null && address.Equals(varResult.OnlineAddress)) {
                      // A null IecValue is returned as an empty string with the device result
                      // attached.
                      semanticValue = varResult.IecValue ?? string.Empty;
                      return new EsResult<string>(semanticValue, varResult);
                    }
                  }
                }
                result = new EsResult(ResultCode.ObjectNotFound, "64B74BFC-A5BF-4830-A385-23C6694826E9");
              }
            }
          }
        }
      }
      return new EsResult<string>(semanticValue, result);
    }

    /// <summary>
    /// Synchronous write of an online value.
    /// </summary>
    public IEsResult WriteValue(OnlineValueIdentifier onlineValueIdentifier, string value) {
      IEsResult result = EsResult.OperationNotSupported;
      if (CanAccess(onlineValueIdentifier)) {
        var address = m_OnlineTarget.GetOnlineWriteAddress(onlineValueIdentifier);
        if (address != null) {
          using (OperationMonitor.WriteContext monitor = m_Monitor.EnterWriteContext(OperationConstraints.None, args: (onlineValueIdentifier.DomainObject, onlineValueIdentifier.SubIdentifier, value)))
          using (var writer = m_OnlineTarget.CreateSingleWriter()) {
            if (writer != null) {
              var varResult = writer.WriteVariable(address, value);
              // Any write that is not OK leaves the result at OperationNotSupported.
              if (varResult.IsOK) {
                result = new EsResult(ResultCode.Success);
              }
            }
          }
        }
      }
      return result;
    }

    #region IOnlineNotification

    OnlineUpdatePriority IOnlineNotification.GetUpdatePriority(ICoreObject target) {
      return default(OnlineUpdatePriority);
    }

    void IOnlineNotification.GoingOnline(ICoreObjectCollection targetList) {
    }

    void IOnlineNotification.GoneOnline(ICoreObject target) {
      // A relevant target going online connects to it. The active target leaving the Online state
      // drops back to Connecting and disposes the OnlineTarget.
      bool isRelevant = GetRelevantTargetsForOnline().Contains(target);
      bool isActive = target == m_ActiveTargetForOnline;
      if (isRelevant || isActive) {
        var state = m_OnlineService.GetOnlineState(target);
        if (state == TargetOnlineState.Online && isRelevant) {
          SetConnectionState(ConnectionState.Connected, target);
        } else if (state != TargetOnlineState.Online && isActive) {
          SetConnectionState(ConnectionState.Connecting, null);
        }
      }
    }

    bool IOnlineNotification.CanGoOffline(ICoreObject target) {
      return true;
    }

    void IOnlineNotification.GoingOffline(ICoreObjectCollection targetList) {
      if (m_ActiveTargetForOnline != null && targetList.Contains(m_ActiveTargetForOnline)) {
        // In auto-online mode the proxy keeps waiting in Connecting. Otherwise it disconnects and
        // unregisters.
        SetConnectionState(m_AutoOnlineMode ? ConnectionState.Connecting : ConnectionState.Disconnected, null);
      }
    }
    #endregion

    IEnumerable<ICoreObject> GetRelevantTargetsForOnline() {
      if (m_OnlineService == null || m_Disposed) {
        return Enumerable.Empty<ICoreObject>();
      }
      // A null list from the service means only the proxy's own target counts.
      return m_OnlineService.GetRelevantTargetsForOnline(m_Target) ?? new[] { m_Target };
    }

    /// <summary>
    /// Gets the overall state of the target that was shown as offline - online in the project tree.
    /// </summary>
    /// <returns>Connected if any of the relevant targets is online; Connecting if one is connecting or auto online mode is enabled; Disconnected otherwise.</returns>
    ConnectionState FindConnection(out ICoreObject targetForOnline) {
      // Auto-online mode starts at Connecting even if no target is connecting. For example, with
      // targets Offline and Connecting the result is Connecting, and the first Online target found
      // wins immediately.
      var state = m_AutoOnlineMode;
      foreach (var target in GetRelevantTargetsForOnline()) {
        var onlineState = m_OnlineService.GetOnlineState(target);
        if (onlineState == TargetOnlineState.Online) {
          targetForOnline = target;
          return ConnectionState.Connected;
        } else if (onlineState == TargetOnlineState.Connecting) {
          state = true;
        }
      }
      targetForOnline = null;
      return state ? ConnectionState.Connecting : ConnectionState.Disconnected;
    }

    /// <summary>
    /// Sets the state of the connection, creates/destroys the <see cref="OnlineTarget"/> reference, and activates or deactivates all onlinecyclic events.
    /// </summary>
    /// <param name="newState">The new state. If equal to the former state, the method does nothing.</param>
    /// <param name="targetForOnline">The target from the project tree that provides the interface to online addresses.</param>
    void SetConnectionState(ConnectionState newState, ICoreObject targetForOnline) {
      // No-op when the state is unchanged, when there is no online service (non-Prototype
      // environment), or after Dispose.
      if (newState != m_ConnectionState && m_OnlineService != null && !m_Disposed) {
        Tracer.Online.Active?.LogFormat($"Begin SetConnectionState {m_Target} {newState}");
        var oldState = m_ConnectionState;
        m_ConnectionState = newState;
        m_ActiveTargetForOnline = targetForOnline;

        // Registration follows the Disconnected boundary only: register when leaving it,
        // unregister when entering it. Moves between Connecting and Connected leave the
        // registration as is.
        if (oldState == ConnectionState.Disconnected) {
          m_OnlineService.RegisterForOnline(m_Target, "FunctionCharts", this);
        }
        if (newState == ConnectionState.Disconnected) {
          m_OnlineService.UnregisterForOnline(m_Target, "FunctionCharts", this);
        }

        // Clients see only Connected or Connecting. A change between Disconnected and Connecting
        // only registers or unregisters and raises no events.
        ConnectionState oldClientState = GetClientState(oldState);
        ConnectionState newClientState = GetClientState(m_ConnectionState);
        if (oldClientState != newClientState) {
          using (OperationMonitor.EventSchedulingContext monitor = m_Monitor.EnterEventSchedulingContext()) {
            if (newClientState == ConnectionState.Connected) {
              // Created with m_ActiveTargetForOnline, which was already updated above. An existing
              // instance is reused.
              if (m_OnlineTarget == null) {
                Tracer.Online.Log("Create OnlineTarget");
                var broker = TargetBroker.Load(m_WorkingContext);
                var targetSystem = broker.GetTargetSystem(m_Target, null);
                m_OnlineTarget = targetSystem.CreateOnlineTarget(m_ActiveTargetForOnline, GetResource());
              }
              m_OnlineTarget?.OnConnectionStateChanged(ConnectionState.Connected);
            }
            Tracer.Online.Log("Call ConnectionStateChanged events");
            m_ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
            m_WatchDispatcher?.OnConnectionStateChanged(newClientState);
            m_ProbeDispatcher?.OnConnectionStateChanged(newClientState);

            // The OnlineTarget is disposed only after the handlers and dispatchers have run, so
            // they still see it during the notification.
            if (newClientState == ConnectionState.Connecting && m_OnlineTarget != null) {
              Tracer.Online.Log("Dispose OnlineTarget");
              m_OnlineTarget.OnConnectionStateChanged(ConnectionState.Connecting);
              m_OnlineTarget.Dispose();
              m_OnlineTarget = null;
            }
            Tracer.Online.Log("Call UI events");
          }
        }
        // Every real state change drops any open Begin/End bracket. A later EndModifyListeners
        // then stays at zero and commits directly.
        m_BeginCount = 0;
        Tracer.Online.Log("End SetConnectionState");
      }
    }

    Resource GetResource() {
      ICoreObject resource = Resource.FindInTarget(m_Target, true);
      return DomainFactory.Map<Resource>(resource, true);
    }

    OnlineValueDispatcher GetDispatcher(OnlineCycleType cycleType) {
      switch (cycleType) {
      case OnlineCycleType.WatchCycle: return m_WatchDispatcher;
      case OnlineCycleType.ProbeCycle: return m_ProbeDispatcher;
      // Only watch and probe cycles have dispatchers.
      default: throw new ArgumentOutOfRangeException("cycleType");
      }
    }

    void SetDispatcher(OnlineCycleType cycleType, OnlineValueDispatcher dispatcher) {
      switch (cycleType) {
      case OnlineCycleType.WatchCycle: m_WatchDispatcher = dispatcher; break;
      case OnlineCycleType.ProbeCycle: m_ProbeDispatcher = dispatcher; break;
      default: throw new ArgumentOutOfRangeException("cycleType");
      }
    }

    /// <summary>
    /// Disconnected and Connecting both map to Connecting.
    /// </summary>
    static ConnectionState GetClientState(ConnectionState state) {
      switch (state) {
      case ConnectionState.Connected: return ConnectionState.Connected;
      default: return ConnectionState.Connecting;
      }
    }

    void StartDisconnectTimer() {
      // A running timer is not restarted, so further removals do not extend the 2 s delay. This is
      // a Windows Forms timer, so Tick runs on the UI thread's message loop.
      if (m_DisconnectTimer == null) {
        m_DisconnectTimer = new Timer();
        m_DisconnectTimer.Interval = DisconnectDelay;
        m_DisconnectTimer.Tick += DisconnectTimer_Tick;
        m_DisconnectTimer.Start();
      }
    }

    void StopDisconnectTimer() {
      if (m_DisconnectTimer != null) {
        m_DisconnectTimer.Dispose();
        m_DisconnectTimer = null;
      }
    }

    void DisconnectTimer_Tick(object sender, EventArgs e) {
      // One-shot: the timer is disposed on the first tick.
      StopDisconnectTimer();
      if (!m_Disposed) {
        RemoveIfEmpty(ref m_WatchDispatcher);
        RemoveIfEmpty(ref m_ProbeDispatcher);
        // Auto-disconnect happens only in auto-online mode, with no state handlers left and both
        // dispatchers removed above. Proxies that are not in auto mode stay connected.
        if (NeedsAutoOnlineSwitch()) {
          Tracer.Online.Active?.LogFormat($"Auto-Disconnect OnlineTargetProxy {m_Target}");
          Disconnect();
        }
      }
    }

    static void RemoveIfEmpty(ref OnlineValueDispatcher dispatcher) {
      if (dispatcher != null && dispatcher.IsEmpty) {
        dispatcher.Dispose();
        dispatcher = null;
      }
    }

    bool NeedsAutoOnlineSwitch() {
      // True only in auto-online mode when nothing at all is listening: no state handlers and no
      // dispatchers.
      return m_AutoOnlineMode && m_ConnectionStateChanged == null && m_WatchDispatcher == null && m_ProbeDispatcher == null;
    }

    bool CanAccess(OnlineValueIdentifier onlineValueIdentifier) {
      // Requires a live proxy, an existing OnlineTarget (client state Connected) and a domain
      // object that is not deleted.
      return !m_Disposed && m_OnlineTarget != null && onlineValueIdentifier.DomainObject != null && !onlineValueIdentifier.DomainObject.IsDeleted;
    }

    void CheckState() {
      if (m_Disposed) {
        throw new ObjectDisposedException(GetType().Name);
      }
    }

    /// <summary>
    /// Adapts an <see cref="IOnlineService"/> to the <see cref="ICustomOnlineService"/> interface.
    /// </summary>
    sealed class OnlineServiceAdapter : ICustomOnlineService {
      readonly IOnlineService m_OnlineService;

      public OnlineServiceAdapter(IOnlineService onlineService) {
        m_OnlineService = onlineService;
      }

      public bool IsAutoOnlineModeEnabled(ICoreObject resourceTarget) {
        return false;
      }

      public IEnumerable<ICoreObject> GetRelevantTargetsForOnline(ICoreObject resourceTarget) {
        return null;
      }

      public void RegisterForOnline(ICoreObject resourceTarget, string clientId, IOnlineNotification notificationTarget) {
        m_OnlineService.RegisterForOnline(notificationTarget);
      }

      public void UnregisterForOnline(ICoreObject resourceTarget, string clientId, IOnlineNotification notificationTarget) {
        m_OnlineService.UnregisterForOnline(notificationTarget);
      }

      public TargetOnlineState GetOnlineState(ICoreObject target) {
        return m_OnlineService.GetOnlineState(target);
      }
    }

    /// <summary>
    /// Forwards changes of the online state in the project tree to the listeners of the proxy.
    /// </summary>
    sealed class TargetOnlineStateAdapter : IOnlineNotification {
      readonly OnlineTargetProxy m_OnlineTargetProxy;
      EventHandler<EventArgs> m_TargetOnlineStateChanged;

      public TargetOnlineStateAdapter(OnlineTargetProxy onlineTargetProxy) {
        m_OnlineTargetProxy = onlineTargetProxy;
      }

      public void AddListener(EventHandler<EventArgs> listener) {
        m_OnlineTargetProxy.CheckState();
        // Registers under a separate client id, so this subscription is independent of the proxy's
        // own registration in SetConnectionState.
        if (EventHelper.AddListener(ref m_TargetOnlineStateChanged, listener)) {
          m_OnlineTargetProxy.m_OnlineService.RegisterForOnline(m_OnlineTargetProxy.m_Target, "FunctionCharts.OnlineState", this);
        }
      }

      public void RemoveListener(EventHandler<EventArgs> listener) {
        // After Dispose the handler is not removed and the service is not unregistered.
        if (!m_OnlineTargetProxy.m_Disposed && EventHelper.RemoveListener(ref m_TargetOnlineStateChanged, listener)) {
          m_OnlineTargetProxy.m_OnlineService.UnregisterForOnline(m_OnlineTargetProxy.m_Target, "FunctionCharts.OnlineState", this);
        }
      }

      OnlineUpdatePriority IOnlineNotification.GetUpdatePriority(ICoreObject target) {
        return default(OnlineUpdatePriority);
      }

      void IOnlineNotification.GoingOnline(ICoreObjectCollection targetList) {
      }

      void IOnlineNotification.GoneOnline(ICoreObject target) {
        // Forwarded with the proxy, not the adapter, as sender.
        m_TargetOnlineStateChanged?.Invoke(m_OnlineTargetProxy, EventArgs.Empty);
      }

      bool IOnlineNotification.CanGoOffline(ICoreObject target) {
        return true;
      }

      void IOnlineNotification.GoingOffline(ICoreObjectCollection targetList) {
        m_TargetOnlineStateChanged?.Invoke(m_OnlineTargetProxy, EventArgs.Empty);
      }
    }
  }
}
