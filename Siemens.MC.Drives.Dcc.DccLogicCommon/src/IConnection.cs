/*
 * A deletable link from a source partner to a sink partner.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IConnection : IDccObject, IDeletable
    {
        IConnectablePartner Sink { get; }
        IConnectablePartner Source { get; }
    }
}
