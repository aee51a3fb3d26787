/*
 * Declares the WCF duplex contract a client uses to drive the compact view. A session is required,
 * so the binding must support one. Because IFull is the callback contract, the compact side can
 * call the same client back over that session. The operations cover view registration and UI, CPU
 * power and mode, persistence and connection setup, process values, sequences, scan control and
 * injected hardware events.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace PlcSim.Interproc
{
    /// <summary>
    /// The compact view's service, which the project view calls; its calls back arrive on IFull.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IFull), SessionMode = SessionMode.Required)]
    public interface ICompact
    {
        /// <summary>
        /// Registration of the calling view is a pair; the calls back declared on IFull travel over
        /// the session these operations run in.
        /// </summary>
        [OperationContract] void RegisterFullView();
        [OperationContract] void UnregisterFullView();
        [OperationContract] bool ShowCompactApp();
        [OperationContract] void SetProjectName(string projectName);
        [OperationContract] void ChangeUserInterfaceCulture(string culture);

        /// <summary>
        /// Powering on reports its outcome as a PowerOnResult; ChangeCpuAndPowerOn also selects the
        /// CPU family first.
        /// </summary>
        [OperationContract] PowerOnResult PowerOn(string programDirectory);
        [OperationContract] PowerOnResult ChangeCpuAndPowerOn(string programDirectory, Family family);
        [OperationContract] void PowerOff();
        [OperationContract] bool CanPowerOff();
        [OperationContract] Family GetCurrentFamily();
        [OperationContract] void SwitchCpuFamily(Family family);
        [OperationContract] void RequestCpuRunMode();
        [OperationContract] void RequestCpuStopMode();
        [OperationContract] void Mres();
        /// <summary>
        /// Cycle time and cycle type are plain integers here, with no range checked in the
        /// contract.
        /// </summary>
        [OperationContract] void UpdateCycleTime(int specifiedCycleTime);
        [OperationContract] void UpdateCycleType(int cycleTimeType);

        [OperationContract] void SavePersistence(string target);
        [OperationContract] void ClearPersistence();
        [OperationContract] void PrepareForOmsConnection();
        [OperationContract] void FinishOmsConnection();

        /// <summary>
        /// Writes many process values in one call and returns a list of SetValueResult.
        /// </summary>
        [OperationContract] List<SetValueResult> SetValues(ProcessValue[] values);
        /// <summary>
        /// Reads byteCount bytes of the output image starting at byteOffset.
        /// </summary>
        [OperationContract] byte[] ReadOutput(ulong byteOffset, ulong byteCount);

        /// <summary>
        /// InstallSequence answers with a bool; the play, stop, pause, repeat and time operations
        /// after it act on the installed sequence.
        /// </summary>
        [OperationContract] bool InstallSequence(SequenceConfiguration config);
        [OperationContract] void PlaySequence();
        [OperationContract] void StopSequence();
        [OperationContract] void PauseSequence();
        [OperationContract] void RepeatSequence(bool isRepeating);
        [OperationContract] void SetSequenceTime(SequenceExecutionTime newTime);
        [OperationContract] void WaitForTrigger(bool isWaiting);
        [OperationContract] SequenceExecutionTime GetSequenceTime();
        [OperationContract] SequenceState GetSequenceState();

        /// <summary>
        /// Freeze and unfreeze the scan, or run it for a fixed duration or count.
        /// </summary>
        [OperationContract] void FreezeScan();
        [OperationContract] void UnfreezeScan();
        [OperationContract] void ScanForDuration(TimeSpan duration);
        [OperationContract] void ScanForCount(int count);

        /// <summary>
        /// Each trigger addresses a module by logical address, laddr. Its nullable result allows
        /// the call to return no result at all.
        /// </summary>
        [OperationContract] PullOrPlugModuleEvent.Result? TriggerPullOrPlug(ushort laddr, PullOrPlugModuleEvent.Type type);
        [OperationContract] RackOrStationFailureEvent.Result? TriggerRackOrStationFailure(ushort laddr, RackOrStationFailureEvent.Type type);
        [OperationContract] HardwareInterruptEvent.Result? TriggerHardwareInterrupt(ushort laddr, byte channelNumber, byte eventType);
        [OperationContract] DiagnosticErrorInterruptEvent.Result? TriggerDiagnosticErrorInterrupt(ushort laddr, DiagnosticErrorInterruptEvent.ModuleState moduleState, DiagnosticErrorInterruptEvent.Channel[] channels);
    }
}
