/*
 * Exposes a list of untyped objects through one read-only property.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Entity.Internal
{
    public interface ISplWrapper
    {
        List<object> SplObjects { get; }
    }
}
