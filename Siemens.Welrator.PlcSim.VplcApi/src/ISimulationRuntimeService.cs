/*
 * Declares the WCF service contract a client calls on the simulation runtime. It covers power-on,
 * process value writes and output reads, CPU run and stop, sequence playback, scan freezing and
 * bounded scans, and the triggering of hardware, module, rack and diagnostic events. The contract
 * is duplex, with ISimulationRuntimeCallback as its callback contract, and both require a session,
 * so calls and notifications for one runtime share one channel. PowerOn is the only one-way
 * operation, so every other call, void ones included, blocks until the service answers.
 */
using System;
using System.ServiceModel;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    /// <summary>
    /// The callback contract makes the channel duplex, which is why a session is required here.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(ISimulationRuntimeCallback), SessionMode = SessionMode.Required)]
    internal interface ISimulationRuntimeService
    {
        /// <summary>
        /// One-way, so the caller gets no result or fault; the callback contract has
        /// PowerOnInitiated and PowerOnCompleted notifications.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PowerOn(Family family, string storageDirectory);

        /// <summary>
        /// Returns a list of SetValueResult codes for the submitted array of values.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.List<SetValueResult> SetValues(ProcessValue[] values);

        /// <summary>
        /// Offset and count are unsigned 64-bit values, so negative ranges cannot be expressed.
        /// </summary>
        [OperationContract]
        byte[] ReadOutput(ulong byteOffset, ulong byteCount);

        [OperationContract]
        void SetIpAddress(int portId, byte[] address, bool clearBeforeSet);

        [OperationContract]
        void RunCpu();

        [OperationContract]
        void StopCpu();

        [OperationContract]
        void MresCpu();

        [OperationContract]
        void KeepAlive();

        [OperationContract]
        void SetCycleTimeSetting(int cycleTimeMode, int timeout);

        [OperationContract]
        bool SaveRetentiveMemory();

        [OperationContract]
        void RegisterCallback();

        [OperationContract]
        void PrepareForOmsConnection();

        [OperationContract]
        void FinishOmsConnection();

        [OperationContract]
        bool InstallSequence(SequenceConfiguration config);

        [OperationContract]
        void PlaySequence();

        [OperationContract]
        void StopSequence();

        [OperationContract]
        void PauseSequence();

        [OperationContract]
        void RepeatSequence(bool isRepeating);

        [OperationContract]
        void SetSequenceTime(SequenceExecutionTime newTime);

        [OperationContract]
        void WaitForTrigger(bool isWaiting);

        [OperationContract]
        SequenceExecutionTime GetSequenceTime();

        [OperationContract]
        SequenceState GetSequenceState();

        [OperationContract]
        void Scan_Freeze();

        [OperationContract]
        void Scan_Unfreeze();

        /// <summary>
        /// Count-bounded scan run; its remainder comes back through ScanCountRemainderChanged.
        /// </summary>
        [OperationContract]
        void Scan_RunForCount(int scanCount);

        /// <summary>
        /// Time-bounded scan run; its remainder comes back through ScanTimeRemainderChanged.
        /// </summary>
        [OperationContract]
        void Scan_RunForTime(TimeSpan time);

        /// <summary>
        /// Each event trigger returns the result enum nested in its own event type rather than a
        /// shared code.
        /// </summary>
        [OperationContract]
        HardwareInterruptEvent.Result TriggerHardwareInterrupt(ushort hardwareLogicalAddress, byte channelNumber, byte eventType);

        [OperationContract]
        PullOrPlugModuleEvent.Result TriggerPullOrPlugModule(ushort hardwareLogicalAddress, PullOrPlugModuleEvent.Type eventType);

        [OperationContract]
        RackOrStationFailureEvent.Result TriggerRackOrStationFailure(ushort hardwareLogicalAddress, RackOrStationFailureEvent.Type eventType);

        [OperationContract]
        DiagnosticErrorInterruptEvent.Result TriggerDiagnosticInterrupt(ushort laddr, DiagnosticErrorInterruptEvent.ModuleState moduleState, DiagnosticErrorInterruptEvent.Channel[] channels);
    }
}
