/*
 * Base for anything a connection can link, telling whether it is BICO.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IConnectablePartner : IDccObject
    {
        bool IsBico { get; }
    }
}
