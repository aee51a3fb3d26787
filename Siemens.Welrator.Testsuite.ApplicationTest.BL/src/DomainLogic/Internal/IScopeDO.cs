/*
 * Contract for one execution scope entry: a fixed Id and Name, plus a Path and TargetLink that
 * callers may reassign.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal
{
    public interface IScopeDO : IScopeDomainObject
    {
        string Id { get; }
        string Name { get; }
        string Path { get; set; }
        object TargetLink { get; set; }
    }
}
