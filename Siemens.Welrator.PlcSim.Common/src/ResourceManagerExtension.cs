/*
 * Casts a named resource to T. A missing resource gives null, which throws when T is a value type.
 */
using System.Resources;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class ResourceManagerExtension
    {
        public static T Get<T>(this ResourceManager rm, string name)
        {
            return (T) rm.GetObject(name);
        }
    }
}
