/*
 * Keeps the list it is given by reference, so later changes the caller makes to that list show
 * through SplObjects.
 */
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Entity
{
    public class SplWrapper : ISplWrapper
    {
        public List<object> SplObjects { get; }

        public SplWrapper(List<object> splObjects)
        {
            SplObjects = splObjects;
        }
    }
}
