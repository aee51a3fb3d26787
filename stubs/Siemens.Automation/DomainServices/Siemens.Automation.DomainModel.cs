// Stand-in for the engineering platform's Siemens.Automation.DomainModel (outside host).
namespace Siemens.Automation.DomainModel
{
    public static partial class ControllerTargetData { }
    public static partial class FolderData { }
    public partial class OnlineObjectData { }
    // Offline, Disconnected and NotConnected are one state, as the callers read it: no connection to the target.
    public enum TargetOnlineState { Connected, Connecting, ConnectionEstablished, Offline, Disconnected = Offline, NotConnected = Offline, Ok, Online }
}
