/*
 * Lists the states a sequence table row can be in, covering its position in the run, safety
 * status, trigger conditions and the kinds of invalid input.
 */
namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
    public enum RowState
    {
        /// <summary>
        /// Default is the first member, so it is the value of an uninitialized RowState.
        /// </summary>
        Default,
        RowOverlap,
        InvalidTag,
        Invalid,
        FirstRow,
        EndRowContinue,
        EndRowStopOrRepeat,
        RowNextToBeExecuted,
        ShouldSkipped,
        StatusSafety,
        StatusSafetyTag,
        InvalidTrigger,
        ForcedAddress,
        InvalidAddress,
        InvalidValue,
        InvalidTime, 
        InvalidFrequency,
        SafetyOverlap,
        LacksModule,
        StepTooClose,
        LacksModuleForced,
        TriggerCondition,
        TriggerConditionReadOnly,
    }
}
