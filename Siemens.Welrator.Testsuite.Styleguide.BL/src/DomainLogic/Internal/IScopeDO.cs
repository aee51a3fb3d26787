/*
 * Extends the base scope domain object with an identifier, a name and a settable, untyped target
 * link.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal
{
    public interface IScopeDO : IScopeDomainObject
    {
        string Id { get; }

        string Name { get; }

        object TargetLink { get; set; }
    }
}
