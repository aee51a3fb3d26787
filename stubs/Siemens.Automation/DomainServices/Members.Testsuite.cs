// Stand-in for the engineering platform's online service (Siemens.Automation.DomainServices, outside host): a target is
// offline (NotConnected) and has no online counterpart until it goes online (Members.OnlineService.cs).
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainModel;

namespace Siemens.Automation.DomainServices
{
    /// <summary>The online service ("Siemens.Automation.DomainServices.OnlineService"): the targets gone online.</summary>
    public partial class StandardOnlineService : CommonServices.ServiceDlc, IOnlineService
    {
        public bool IsOnline => m_Connected.Count > 0;
        public ICoreObject FindOnlineObject(ICoreObject offlineObject) => IsConnected(offlineObject) ? offlineObject : null;
        public ICoreObject FindOnlineTarget(ICoreObject offlineTarget) => IsConnected(offlineTarget) ? offlineTarget : null;
        public ICoreObject FindOfflineObject(ICoreObject onlineObject) => onlineObject;
        public TargetOnlineState GetOnlineState(ICoreObject target) => IsConnected(target) ? TargetOnlineState.Online : TargetOnlineState.NotConnected;
        public void RegisterForOnline(IOnlineNotification notification) => m_Notifications.Add(notification);
        public void UnregisterForOnline(IOnlineNotification notification) => m_Notifications.Remove(notification);
    }
}
