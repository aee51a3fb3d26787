/*
 * Turns the single CfcObject into the CfcObjects sequence by lazily yielding just that one item on
 * each enumeration.
 */
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal abstract class SingleObjectHookParameterBase : AbstractHookParameter
    {
        public abstract IDomainObject CfcObject { get; }

        public override IEnumerable<IDomainObject> CfcObjects
        {
            get { yield return CfcObject; }
        }
    }
}
