/*
 * Asks a layered object for one of its implementations as a class type deriving from T.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface ILayeredLogic<T>
    {
        TSoughtImplementation PeelAs<TSoughtImplementation>()
            where TSoughtImplementation : class, T;
    }
}
