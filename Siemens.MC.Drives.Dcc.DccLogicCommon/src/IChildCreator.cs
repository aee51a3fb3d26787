/*
 * Creates a child returned via out, optionally chosen by resolution aspects.
 */
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IChildCreator<TChild>
        where TChild : IDccObject
    {
        object CreateChild(out TChild createdChild, ChildResolutionInformation<TChild> childResolutionInformation = null);
    }
}
