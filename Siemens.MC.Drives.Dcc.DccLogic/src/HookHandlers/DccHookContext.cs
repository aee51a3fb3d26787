/*
 * Shared state for hook handlers, holding a list of rewired connections.
 */
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal class DccHookContext
    {
        internal IList<IDomainObject> RewiredConnections { get; set; }
    }
}
