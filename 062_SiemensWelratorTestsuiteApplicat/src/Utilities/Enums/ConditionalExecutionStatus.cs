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
    }
}
