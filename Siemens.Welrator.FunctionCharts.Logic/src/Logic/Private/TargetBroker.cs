/*
 * Resolves which target system meta applies to a target core object and hands out a TargetProxy
 * that carries that system's implementation and extension modules. A proxy is looked up first in a
 * per-broker cache, then in the business logic attached to the target's Resource, and otherwise a
 * temporary, uncached proxy is built from a registry meta that declares itself responsible.
 * PostAttach must run before any other member: it loads the registry, monitor and persistence,
 * creates the cache and the shared implementation array, and subscribes to Resource deletions.
 * Implementations and extensions are created lazily when a target system is requested, and their
 * configuration is merged into the proxy. Deleting a Resource disconnects its online proxy and
 * drops the whole cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Welrator.FunctionCharts.Targets.Config;
using Siemens.Welrator.FunctionCharts.Targets.Extensions;

namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  /// <summary>
  /// Also registered as the business logic factory under the same name that
  /// GetTargetProxyFromResource and Load use, so a Resource with an assigned target system can
  /// carry a TargetProxy.
  /// </summary>
  internal sealed class TargetBroker : AbstractDlcBase, ITargetBroker, IOnlineTargetBroker, IBusinessLogicObjectFactory {
    /******************/
    /*** Properties ***/
    /******************/

    public OperationMonitor Monitor {
      // Null until PostAttach has run.
      get { return m_Monitor; }
    }

    /*************************/
    /*** ITargetBroker impl. */
    /*************************/

    ITargetMeta ITargetBroker.GetTargetMeta(string targetSystemName) {
      return GetTargetMeta(targetSystemName);
    }

    ITargetMeta ITargetBroker.GetTargetMeta(object contextObject) {
      return GetTargetMeta(contextObject);
    }

    TargetSystem ITargetBroker.GetTargetSystem(ICoreObject target, string targetSystemName) {
      return GetTargetSystem(target, targetSystemName);
    }

    TargetSystem ITargetBroker.GetTargetSystem(object contextObject) {
      return GetTargetSystem(contextObject);
    }

    /// <summary>
    /// If the target's Resource names a target system, the list holds only that meta, or is empty
    /// if the name is not registered. Otherwise it holds every installed meta that accepts the
    /// target, in registry order.
    /// </summary>
    public IList<ITargetMeta> DetermineValidTargetSystems(ICoreObject target) {
      // See if target already has an assigned target system.
      var list = new List<ITargetMeta>();
      var res = Resource.FindInTarget(target, false);
      var targetSystemName = res != null ? Resource.GetAssignedTargetSystem(res) : null;
      if(targetSystemName != null) {
        var meta = GetTargetMeta(targetSystemName);
        if(meta != null) {
          list.Add(meta);
        }
      } else {
        for(int i = 0; i < m_Registry.InstalledMetaCount; i++) {
          var meta = m_Registry.GetInstalledMeta(i);
          if(meta.IsResponsible(target)) {
            list.Add(meta);
          }
        }
      }
      return list;
    }

    /// <summary>
    /// An assigned name decides alone by exact string comparison, e.g. assigned "A" and asked "B"
    /// gives false even if B's meta would accept the target.
    /// </summary>
    public bool IsValidTargetSystem(ICoreObject target, string targetSystemName) {
      // See if target already has an assigned target system.
      var res = Resource.FindInTarget(target, false);
      var assignedTargetSys = res != null ? Resource.GetAssignedTargetSystem(res) : null;
      if(assignedTargetSys != null) {
        return assignedTargetSys == targetSystemName;
      }
      // Look up the associated meta and check whether it is suitable.
      TargetMeta meta = GetTargetMeta(targetSystemName);
      return meta != null && meta.IsResponsible(target);
    }

    /// <summary>
    /// Returns null for unknown names and for per-target metas, which need a target. Otherwise it
    /// creates a new implementation with a null target that is not stored in m_Implementations, so
    /// it is a different instance from the shared one LoadTargetSystem uses.
    /// </summary>
    TargetSystem ITargetBroker.LoadProjectScopeTargetSystem(string targetSystemName) {
      TargetMeta meta = GetTargetMeta(targetSystemName);
      if(meta == null || meta.CreatePerTarget) {
        return null;
      }
      return CreateTargetSystem(meta, null);
    }

    /*******************************/
    /*** IOnlineTargetBroker impl. */
    /*******************************/

    IOnlineTargetProxy IOnlineTargetBroker.GetOnlineTargetProxy(object contextObject) {
      return GetOnlineTargetProxy(contextObject);
    }

    /// <summary>
    /// The online proxy is created on first request and kept on the TargetProxy, so a temporary
    /// uncached TargetProxy does not keep it between calls.
    /// </summary>
    public OnlineTargetProxy GetOnlineTargetProxy(ICoreObject target) {
      return GetOrCreateOnlineTargetProxy(target);
    }

    public OnlineTargetProxy GetOnlineTargetProxy(object obj) {
      ICoreObject target = Tools.GetTarget(obj, false);
      return GetOrCreateOnlineTargetProxy(target);
    }

    /****************************/
    /*** IBusinessLogicObjectFactory impl. */
    /****************************/

    IBusinessLogicObject IBusinessLogicObjectFactory.CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie) {
      // The core object is treated as a Resource here. The result is null when no target system is
      // assigned, when the object has no target, or when the assigned name is not registered. The
      // new proxy is not cached here; GetTargetProxy caches it when it finds it through the
      // Resource.
      var targetSystemName = Resource.GetAssignedTargetSystem(coreObject);
      if(targetSystemName == null) {
        return null;
      }
      var target = coreObject.GetTarget();
      TargetMeta meta = GetTargetMeta(targetSystemName);
      if(target == null || meta == null) {
        return null;
      }
      return new TargetProxy(target, meta, this);
    }

    // From Resource

    private static TargetProxy GetTargetProxyFromResource(ICoreObject resource) {
      // A null resource gives a null result through the null-conditional call; business logic of
      // any type other than TargetProxy makes the cast throw.
      var bl = ((IBusinessLogicConnector)resource)?.GetBusinessLogic("Siemens.Welrator.FunctionCharts.Logic.TargetBroker");
      return (TargetProxy)(object)bl;
    }

    // From Cache or Resource.

    private TargetProxy GetTargetProxy(ICoreObject target, string targetSystemName) {
      // Cache, then Resource, then temporary proxy. A non-null targetSystemName that differs from
      // the meta of a found proxy returns null at once instead of falling through to the next
      // stage.
      if(target == null) {
        return null;
      }
      // Cache lookup.
      TargetProxy proxy;
      m_Proxies.TryGetValue(target, out proxy);
      if(proxy != null) {
        if(targetSystemName != null && targetSystemName != proxy.Meta.Name) {
          return null;
        }
        return proxy;
      }
      // Resource lookup.
      var resource = Resource.FindInTarget(target, false);
      proxy = GetTargetProxyFromResource(resource);
      if(proxy != null) { // Returns null if the Resource does not have any business logic info.
        if(targetSystemName != null && targetSystemName != proxy.Meta.Name) {
          return null;
        }
        // A proxy taken from the Resource is resurrected before it goes back into the cache, so
        // its online proxy can be used again.
        proxy.OnlineProxy?.Resurrect();
        m_Proxies[target] = proxy;
        return proxy;
      }
      // Create temporary proxy, if possible.
      var meta = GetTargetMeta(targetSystemName); // Accept 'null' targetSystemName.
      if(meta == null || !meta.IsResponsible(target)) {
        return null;
      }
      // Not added to m_Proxies, so each call builds a new proxy, and its loaded modules and online
      // proxy are not reused.
      proxy = new TargetProxy(target, meta, this);
      return proxy;
    }

    /********************************/
    /*** Business logic */
    /********************************/    

    public override void PostAttach() {
      // The registry must be loaded first, because the shared implementation array is sized from
      // its installed meta count and indexed by meta.Index.
      m_Registry = TargetRegistry.Load(WorkingContext);
      m_Monitor = OperationMonitor.Load(WorkingContext);
      m_Persistence = Tools.LoadCorePersistence(WorkingContext);
      m_Proxies = new Dictionary<ICoreObject, TargetProxy>();
      m_Implementations = new TargetSystem[m_Registry.InstalledMetaCount];
      // Register notification handler to observe deletion of Resource objects.
      INotificationService notSvc = Tools.GetNotificationService(m_Persistence);
      if(notSvc != null) {
        // Deletions seen by both write and update notifications go to one handler. The ids are
        // kept so the handler can query the changes and PreDetach can unsubscribe.
        m_WriteNotId = notSvc.SubscribeNotification(NotificationType.WriteModel, ModelChangeTypes.Delete, ResourceData2.TypeId, OnResourceDeleted);
        m_UpdateNotId = notSvc.SubscribeNotification(NotificationType.UpdateModel, ModelChangeTypes.Delete, ResourceData2.TypeId, OnResourceDeleted);
      }
    }

    public override void PreDetach() {
      // Unsubscribe notification.
      INotificationService notSvc = Tools.GetNotificationService(m_Persistence);
      if(notSvc != null) {
        // Each id is reset to InvalidId after unsubscribing, so a second call does not unsubscribe
        // again.
        if(m_WriteNotId != NotificationId.InvalidId) {
          notSvc.UnsubscribeNotification(m_WriteNotId);
          m_WriteNotId = NotificationId.InvalidId;
        }
        if(m_UpdateNotId != NotificationId.InvalidId) {
          notSvc.UnsubscribeNotification(m_UpdateNotId);
          m_UpdateNotId = NotificationId.InvalidId;
        }
      }
      // Release online proxies.
      foreach(var kvp in m_Proxies) {
        kvp.Value.OnlineProxy?.Dispose();
      }
    }

    /*************************/
    /*** Meta and provider ***/
    /*************************/

    public TargetMeta GetTargetMeta(string targetSystemName) {
      // Scan category of target system to avoid accessing the assembly
      // of each target system.
      for(int i = 0; i < m_Registry.InstalledMetaCount; i++) {
        // Linear scan with exact, case-sensitive comparison; the first match wins and an unknown
        // name gives null.
        TargetMeta meta = m_Registry.GetInstalledMeta(i);
        if(meta.Name == targetSystemName) {
          return meta;
        }
      }
      return null;
    }

    /// <summary>
    /// Goes through the proxy, so a name assigned on the Resource or a cached proxy takes
    /// precedence over a responsibility check.
    /// </summary>
    public TargetMeta GetTargetMeta(ICoreObject target) {
      var targetProxy = GetTargetProxy(target, null);
      if(targetProxy == null) {
        return null;
      }
      return targetProxy.Meta;
    }

    public TargetMeta GetTargetMeta(object obj) {
      ICoreObject target = Tools.GetTarget(obj, false);
      var targetProxy = GetTargetProxy(target, null);
      if(targetProxy == null) {
        return null;
      }
      return targetProxy.Meta;
    }

    /// <summary>
    /// LoadTargetSystem does nothing for a null proxy or for one that already has an
    /// implementation, so the result can be null, and repeated calls reuse the loaded modules.
    /// </summary>
    public TargetProxy GetTargetSystem(ICoreObject target, string targetSystemName) {
      var proxy = GetTargetProxy(target, targetSystemName);
      LoadTargetSystem(proxy, target);
      return proxy;
    }

    public TargetProxy GetTargetSystem(object contextObject) {
      var target = Tools.GetTarget(contextObject, false);
      var proxy = GetTargetProxy(target, null);
      LoadTargetSystem(proxy, target);
      return proxy;
    }

    /// <summary>
    /// Scans only the device's own items of CoreTarget type. The first one whose Resource matches
    /// the preferred system, or has any Resource when no name is given, is returned at once;
    /// otherwise the first responsible target is returned. Example: T1 has no Resource and is
    /// responsible, T2 has a Resource assigned to the preference, so T2 is returned. An unknown
    /// name returns null before scanning.
    /// </summary>
    public ICoreObject GetBestTarget(ICoreObject device, string targetSystemName) {
      if(device == null) {
        return null;
      }
      TargetMeta pref = null;
      if(targetSystemName != null) {
        pref = GetTargetMeta(targetSystemName);
        if(pref == null) {
          return null;
        }
      }
      using (ICoreObjectCollection items = device.GetLinkedObjects(DeviceData.DeviceItems, GetLinkedObjectsFlags.ExcludeInheritedObjects)) {
        IObjectTypeInfo coreTargetInfo = m_Persistence.Meta.GetObjectType(CoreTarget.TypeId);
        ICoreObject matchNone = null;
        foreach (ICoreObject obj in items) {
          if(obj.IsTypeOf(coreTargetInfo)) {
            // Target already has a resource.
            ICoreObject resource = Resource.FindInTarget(obj, false);
            if(resource != null) {
              // A target whose Resource names another system can still become the fallback below
              // if the preferred meta accepts it.
              if(pref == null || (Resource.GetAssignedTargetSystem(resource) == pref.Name)) {
                return obj;
              }
            }
            // Target is nice-candidate.
            if(matchNone == null) {
              if(pref == null || pref.IsResponsible(obj)) {
                matchNone = obj;
              }
            }
          }
        }
        return matchNone;
      }
    }    

    private void OnResourceDeleted(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges) {
      // The subscription id that matches the notification type selects the changes that belong to
      // this handler.
      foreach(ObjectId objId in modelChanges.GetChangedObjects(notificationType == NotificationType.WriteModel ? m_WriteNotId : m_UpdateNotId)) {
        IObjectChanges objChanges = modelChanges.GetObjectChanges(objId);
        if(objChanges != null && objChanges.IsDeleted) {
          // Deleted objects are requested explicitly so the Resource's business logic can still be
          // read.
          var rsrc = m_Persistence.ProjectContext.LookupInstance(objId, new LoadParams(){ReturnDeletedObjects = true});
          TargetProxy proxy = GetTargetProxyFromResource(rsrc);
          OnlineTargetProxy online = proxy?.OnlineProxy;
          if(online != null) {
            online.Disconnect();
            online.Dispose();
          }
        }
      }
      // Cannot just prune cache, because rsrc might have been de-associated.
      m_Proxies = new Dictionary<ICoreObject, TargetProxy>();
    }

    private OnlineTargetProxy GetOrCreateOnlineTargetProxy(ICoreObject target) {
      var proxy = GetTargetProxy(target, null);
      if(proxy == null) {
        return null;
      }
      OnlineTargetProxy onlineProxy = proxy.OnlineProxy;
      if(onlineProxy == null) {
        onlineProxy = new OnlineTargetProxy(target);
        proxy.OnlineProxy = onlineProxy;
      }
      return onlineProxy;
    }

    /*************************/
    /*** Target modules    ***/
    /*************************/

    private void LoadTargetSystem(TargetProxy proxy, ICoreObject target) {
      // Runs once per proxy. An abstract meta throws, and a meta that is not per-target shares one
      // implementation per meta index, created on first use with a null target.
      if(proxy != null && proxy.Implementation == null) {
        TargetMeta meta = proxy.Meta;
        if(meta.IsAbstract) {
          throw new InvalidOperationException(String.Format("'{0}' is declared abstract and cannot be used directly", meta.Name));
        }
        if(meta.CreatePerTarget) {
          proxy.Implementation = CreateTargetSystem(meta, target);
        } else {
          if(m_Implementations[meta.Index] == null) {
            m_Implementations[meta.Index] = CreateTargetSystem(meta, null);
          }
          proxy.Implementation = m_Implementations[meta.Index];
        }
        // Collect target modules.
        int moduleCount = 1 + meta.ExtensionFactoryDlcIds.Count;
        var modules = new TargetModule[moduleCount];
        modules[0] = proxy.Implementation;
        int j = 1;
        foreach(var extensionDlcId in meta.ExtensionFactoryDlcIds) {
          TargetExtension extension = CreateTargetExtension(meta, target, extensionDlcId);
          modules[j] = extension;
          ++j;
        }
        // Initialize configuration from modules.
        var customAttributeSettings = new List<CustomAttributeSettings>();
        // The proxy's CallOrders and TraversalGuides arrays are filled in place, so they must
        // already exist with one entry per slot.
        GetConfigurationFromModules(modules, proxy.CallOrders, proxy.TraversalGuides, customAttributeSettings);
        // Link modules.
        proxy.Modules = modules;
        proxy.CustomAttributeSettings = customAttributeSettings.ToArray();
      }
    }

    private void GetConfigurationFromModules(TargetModule[] modules, List<int>[] callOrders, TraversalGuide[] guides, List<CustomAttributeSettings> customAttributeSettings) {
      // For error checking.
      var metaService = DomainMetaService.Load(WorkingContext);
      // Temporary callorder data
      var callOrderIds = new List<int>[callOrders.Length];
      // callOrderIds runs parallel to callOrders and holds the sorted ids that decide each
      // module's position.
      InitModuleCallOrders(callOrders, callOrderIds, modules.Length);
      // Collect data from modules.
      for (int i = 0; i < modules.Length; ++i) {
        var module = modules[i];
        var callOrderConfig = Tools.GetService<ICallOrderConfiguration>(module);
        // Update call order of target proxy.
        foreach (var methodName in Enum.GetNames(typeof(TargetProxy.CallOrderSlot))) {
          var callOrderSlot = (int) Enum.Parse(typeof(TargetProxy.CallOrderSlot), methodName);
          AddModuleToCallOrder(callOrderConfig, methodName, i, callOrders[callOrderSlot], callOrderIds[callOrderSlot]);
        }
        // Update traversal guide.
        var hoConfig = Tools.GetService<IHookObjectConfiguration>(module);
        foreach (var methodName in Enum.GetNames(typeof(TargetProxy.GuideSlot))) {
          var guideSlot = (int) Enum.Parse(typeof(TargetProxy.GuideSlot), methodName);
          // Passed by ref because the guide may be created here and must be written back into the
          // array.
          ConfigureTraversalGuide(hoConfig, methodName, ref guides[guideSlot], metaService);
        }
        // Custom attribute settings.
        var aaConfig = Tools.GetService<ICustomAttributeConfiguration>(module);
        // Settings from all modules are merged into one list.
        ConfigureCustomAttributes(aaConfig, customAttributeSettings, metaService);
      }
    }

    private static void InitModuleCallOrders(List<int>[] callOrders, List<int>[] callOrderIds, int moduleCount) {
      for (var i = 0; i < callOrders.Length; i++) {
        callOrders[i] = new List<int>(moduleCount);
        callOrderIds[i] = new List<int>(moduleCount);
      }
    }

    private static void AddModuleToCallOrder(ICallOrderConfiguration callOrderConfig, string methodName, int moduleIndex, List<int> callOrder, List<int> callOrderIds) {
      // Get id of the given module.
      var methodCallId = callOrderConfig != null ? callOrderConfig.GetCallOrderId(methodName) : 0;
      // Insert module as second criterion into declaringtype/id structures.
      int pos = callOrderIds.BinarySearch(methodCallId);
      if(pos < 0) { // Not found
        pos = ~pos; // First index with larger value
      }
      callOrderIds.Insert(pos, methodCallId);
      callOrder.Insert(pos, moduleIndex);
    }

    private static void ConfigureTraversalGuide(IHookObjectConfiguration hookObjectConfig, string methodName, ref TraversalGuide guide,
                                                DomainMetaService metaService) {
      // A null settings list or null entries are skipped. Each type must exist and be stable.
      // DontCare adds nothing, so a slot's guide stays null unless some module selects a type for
      // it.
      var hookObjectSettings = hookObjectConfig != null ? hookObjectConfig.GetHookObjectSettings(methodName) : null;
      if(hookObjectSettings != null) {
        foreach(var ho in hookObjectSettings) {
          if(ho != null) {
            var objType = metaService.LookupObjectType(ho.TypeId);
            if(objType == null || !objType.Stable) {
              throw new FunctionChartException(String.Format("Object type ID '{0}' returned by '{1}' is not supported in configurations", ho.TypeId,
                                                             hookObjectConfig.GetType().FullName));
            }
            switch(ho.Strategy) {
              case HookObjectStrategy.DontCare: // just ignore it.
                break;
              case HookObjectStrategy.HookAllAndTraverseIfEqual: // Add it to selected types.
                {
                  if(guide == null) {
                    guide = new TraversalGuide();
                  }
                  guide.AddSelectedType(objType);
                  break;
                }
              default:
                throw new FunctionChartException("Invalid HookObjectStrategy returned by '"+hookObjectConfig.GetType().FullName+"'");
            }
          }
        }
      }
    }

    private static void ConfigureCustomAttributes(ICustomAttributeConfiguration customAttributeConfig, List<CustomAttributeSettings> customAttributeSettings,
                                                  DomainMetaService metaService) {
      // The attribute set must be supported by the type. An entry whose type, set and name are
      // already present is dropped if its Area is the same, so the first one wins, and throws if
      // the Area differs.
      var customAttrSettings = customAttributeConfig != null ? customAttributeConfig.GetCustomAttributeSettings() : null;      
      if (customAttrSettings != null) {
        foreach (var settings in customAttrSettings) {
          if(settings != null) {
            var objType = metaService.LookupObjectType(settings.TypeId);
            if (objType == null || !objType.SupportsAttributeSet(settings.AttributeSetId)) {
              throw new FunctionChartException(String.Format("Unknown attribute set ID '{0}:{1}' returned by '{2}'", settings.TypeId,
                                                             settings.AttributeSetId, customAttributeConfig.GetType().FullName));
            }
            // Merge if not already existing
            var duplicateName = customAttributeSettings.FirstOrDefault(item => settings.Equals(item.TypeId, item.AttributeSetId, item.AttributeName));
            if (duplicateName == null) {
              customAttributeSettings.Add(settings);
            } else if(duplicateName.Area != settings.Area) {
              throw new FunctionChartException(String.Format("Conflicting CustomAttributeSettings for attribute '{0}:{1}:{2}'",
                                                             settings.TypeId, settings.AttributeSetId,
                                                             settings.AttributeName));
            }
          }
        }
      }
    }

    private TargetSystem CreateTargetSystem(TargetMeta meta, ICoreObject target) {
      // The factory is loaded and called inside a read context of the monitor, and a null result
      // throws.
      using (OperationMonitor.ReadContext opContext = m_Monitor.EnterReadContext()) {
        ITargetSystemFactory targetFactory = Tools.LoadDlc<ITargetSystemFactory>(WorkingContext, meta.FactoryDlcId);
        TargetSystem targetSystem = targetFactory.CreateTargetSystem(meta, target);
        if(targetSystem == null) {
          throw new EnvironmentException(targetFactory.GetType().FullName+" returned null for target system '"+meta.Name+"'");
        }
        return targetSystem;
      }
    }

    private TargetExtension CreateTargetExtension(TargetMeta meta, ICoreObject target, string dlcId) {
      using (OperationMonitor.ReadContext opContext = m_Monitor.EnterReadContext()) {
        // Same pattern as CreateTargetSystem, with the extension's own factory id.
        ITargetExtensionFactory extensionFactory = Tools.LoadDlc<ITargetExtensionFactory>(WorkingContext, dlcId);
        TargetExtension extension = extensionFactory.CreateTargetExtension(meta, target);
        if(extension == null) {
          throw new EnvironmentException(extensionFactory.GetType().FullName+" returned null for target system '"+meta.Name+"'");
        }
        return extension;
      }
    }

    /****************/
    /*** Members  ***/
    /****************/

    private TargetBroker() {}

    public static TargetBroker Load(IWorkingContext workingContext) {
      // The id is looked up by the first working context that calls Load and is kept in the static
      // field for all later calls.
      if(s_DlcId == -1) {
        s_DlcId = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Welrator.FunctionCharts.Logic.TargetBroker");
      }
      return Tools.LoadDlcId<TargetBroker>(workingContext, s_DlcId);
    }

    private TargetRegistry m_Registry;
    private OperationMonitor m_Monitor;
    private ICorePersistence m_Persistence;
    /// <summary>
    /// Keyed by target. Filled only by the Resource stage of GetTargetProxy and replaced as a whole
    /// when a Resource is deleted.
    /// </summary>
    private Dictionary<ICoreObject, TargetProxy> m_Proxies;
    /// <summary>
    /// One shared implementation per registry meta, indexed by meta.Index.
    /// </summary>
    private TargetSystem[] m_Implementations;
    private NotificationId m_WriteNotId;
    private NotificationId m_UpdateNotId;
    private static int s_DlcId = -1;
  }
}
