/*
 * Maps resolution aspects to values, copied from a given dictionary, and is passed to a child
 * creator to choose the child.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public class ChildResolutionInformation<TChild> : Dictionary<IChildResolutionAspectEnum<TChild>, object>
        where TChild : IDccObject
    {
        public ChildResolutionInformation(IDictionary<IChildResolutionAspectEnum<TChild>, object> dictionary)
            : base(dictionary) { }
    }
}
