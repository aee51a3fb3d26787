/*
 * Exposes one underlying platform object, typed only as object, behind an interface.
 */
namespace Siemens.Welrator.Testsuite.Common.Entity.Internal
{
    public interface IPlatformWrapper
    {
        object PlatformObject { get; }
    }
}
