namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums
{
    /// <summary>
    /// ConditionalExecutionStatus
    /// </summary>
    public enum ConditionalExecutionStatus
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = 0x00,

        /// <summary>
        /// ConditionMet
        /// </summary>
        ConditionMet = 0x01,

        /// <summary>
        /// ConditionNotMet
        /// </summary>
        ConditionNotMet = 0x02,

        // The names the runtime sets and the result logging reads: a run without a condition, a run that met its
        // condition, and one that ran out of cycles first (logged as a warning).
        None = Default,
        ConditionNotApplied = Default,
        Success = ConditionMet,
        Timeout = ConditionNotMet,
        NotExecutedDueToFalseIfCondition = ConditionNotMet,
        ConditionalStepError = ConditionNotMet,
    }
}
