/*
 * Registers any object in the shared container as the instance for its static type T.
 */
using Siemens.Automation.Basics;
using Unity;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class UnitySingletonExtension
    {
        /// <summary>
        /// T is inferred from the caller's static type, e.g. this.RegisterSingleton() inside
        /// CurrentProject registers under CurrentProject.
        /// </summary>
        public static void RegisterSingleton<T>(this T t)
        {
            Ioc.Container.RegisterInstance(t);
        }
    }
}
