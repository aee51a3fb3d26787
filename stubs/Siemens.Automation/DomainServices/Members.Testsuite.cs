// Stand-in for the engineering platform's online service (Siemens.Automation.DomainServices, outside host): the platform
// here goes online to no device, so every target is offline (NotConnected) and has no online counterpart.
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainModel;

namespace Siemens.Automation.DomainServices
{
    /// <summary>The online service ("Siemens.Automation.DomainServices.OnlineService"): no target is online.</summary>
    public class StandardOnlineService : CommonServices.ServiceDlc, IOnlineService
    {
        public bool IsOnline => false;
        public ICoreObject FindOnlineObject(ICoreObject offlineObject) => null;
        public ICoreObject FindOnlineTarget(ICoreObject offlineTarget) => null;
        public ICoreObject FindOfflineObject(ICoreObject onlineObject) => onlineObject;
        public TargetOnlineState GetOnlineState(ICoreObject target) => TargetOnlineState.NotConnected;
        public void RegisterForOnline(IOnlineNotification notification) { }
        public void UnregisterForOnline(IOnlineNotification notification) { }
    }
}
