namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    /// <summary>
    /// Semaphore have an id linked to the category to be skipped.
    /// </summary>
    public enum HookSemaphoreCategory
    {
        /// <summary>
        /// category skips all checks (and execution)
        /// </summary>
        EschewCompletely,
        /// <summary>
        /// Skips validation calls only (mainly for unit-testing purposes)
        /// </summary>
        EschewValidation,

        /// <summary>
        /// Skip Online-Change evaluation call only (mainly for unit-testing purposes)
        /// </summary>
        EschewOnlineChange,
    }
}
