namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities
{
    /// <summary>
    /// Tc Runmode.
    /// </summary>
    public enum RunMode
    {
        SingleStep ,
        TimespanSynchronized,

        // The names the execution logic sets: a run over cycles, a run for a time.
        Set = SingleStep,
        Cycle = TimespanSynchronized,
        // The modes a test case starts the simulator in: stepping cycles, or running for a time.
        Step = SingleStep,
        CyclicRun = SingleStep,
        TimeRun = TimespanSynchronized
    }

    public enum RuntimeOperation
    {
        DownloadFailure ,
        Initialize,
        PowerOn,
        SyncPointNotReached,
        Read,
        Write,
        Stop,
        UnregisterInstance,
        UpdateTagList,
        PowerOff,
        GetTag,
        SetTag,
        GetRuntime,
        QueueEventNotInitialized,
        StartApplication
    }

    /// <summary>
    /// Run Test Case result.
    /// </summary>
    public enum TestReturnCode
    {
        /// <summary>
        /// First member, so a default-initialized TestReturnCode is Unknown.
        /// </summary>
        Unknown ,
        Success ,
        Ignored ,
        Failure ,
        Error
    }
    
   /// <summary>
   /// Any Error Code.
   /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// First member, so a default-initialized ErrorCode is Failure, not None.
        /// </summary>
        Failure ,
        Success ,
        None,
        OK = Success
    }
}
