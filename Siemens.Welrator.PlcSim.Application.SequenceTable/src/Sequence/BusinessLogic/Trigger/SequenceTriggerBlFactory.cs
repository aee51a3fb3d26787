/*
 * Factory type for SequenceTriggerBl, inheriting all behaviour from SimpleBlFactory and adding no
 * members.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Trigger
{
    [UsedImplicitly]
    internal class SequenceTriggerBlFactory : SimpleBlFactory<SequenceTriggerBl>
    {
    }
}
