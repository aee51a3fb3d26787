// Stand-in for the engineering platform's Siemens.Automation.DomainModel (outside host).
namespace Siemens.Automation.DomainModel
{
    public static partial class ControllerTargetData { }
    public static partial class FolderData { }
    public partial class OnlineObjectData { }
    public enum TargetOnlineState { Connected, Connecting, ConnectionEstablished, Disconnected, NotConnected, Offline = NotConnected, Ok, Online } // a target not connected is offline (087 asks NotConnected, DCC Offline)
}
