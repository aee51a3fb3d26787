// Stand-in for the engineering platform's Siemens.Automation.DomainModel (outside host).
namespace Siemens.Automation.DomainModel
{
    public enum ControllerTargetData { FullName }
    public enum FolderData { AggregatedElements, AggregatingFolder, FullName, TypeId }
    public partial class OnlineObjectData { }
    public enum TargetOnlineState { Connected, Connecting, ConnectionEstablished, Disconnected, NotConnected, Offline, Ok, Online }
}
