/*
 * Holds one process-wide Unity container, created in the static constructor, and resolves types
 * from it.
 */
using Unity;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class Ioc
    {
        public static UnityContainer Container { get; }

        static Ioc()
        {
            Container = new UnityContainer();
        }

        public static T Resolve<T>()
        {
            return Container.Resolve<T>();
        }
    }
}
