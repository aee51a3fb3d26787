/*
 * Stores the object passed to the constructor as its platform object, with no check, so null is
 * kept as given.
 */
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.Common.Entity
{
    public class PlatformWrapper : IPlatformWrapper
    {
        public object PlatformObject { get; }

        public PlatformWrapper(object platformObject)
        {
            PlatformObject = platformObject;
        }
    }
}
