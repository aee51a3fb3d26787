/*
 * Declares the business-logic factory for ActionAdapter by deriving from SimpleBlFactory
 * unchanged. It adds no state or behavior of its own.
 */
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine._Interfaces;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Sequence.Adapters
{
    /// <summary>
    /// Factory for action adapter
    /// </summary>
    [UsedImplicitly]
    internal class ActionAdapterBlFactory : SimpleBlFactory<ActionAdapter>
    {
        public ActionAdapterBlFactory()
        {
        }
    }
}
