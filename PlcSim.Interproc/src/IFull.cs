/*
 * Declares the callback contract of ICompact, through which the compact view reports state changes
 * to the client, including CPU mode, power, LEDs, sequence, busy and scan counters. It can also
 * ask that client to go offline, open a project, show its view or disconnect and terminate. None
 * of the operations sets IsOneWay, so under WCF's defaults each call waits for the client's reply.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace PlcSim.Interproc
{
    /// <summary>
    /// The project view's side of the ICompact session: the compact view pushes its state here.
    /// </summary>
    public interface IFull
    {
        [OperationContract] void UpdateCpuOperatingMode(CpuOperatingMode mode);
        [OperationContract] void CompactViewFamilyChanged(Family family);
        [OperationContract] void PowerStateChanged(bool isPoweredOn);
        [OperationContract] void ConfiguredStateChanged(bool isConfigured);
        /// <summary>
        /// Hands over the network addresses as a map from an integer key to the address text.
        /// </summary>
        [OperationContract] void SetNetworkAddress(Dictionary<int, string> addresses);
        [OperationContract] void NameChanged(string cpuName);
        [OperationContract] void CpuFrozenStateChanged(bool cpuIsFrozen);
        [OperationContract] void UpdateRunStopLed(LedState state);
        [OperationContract] void UpdateMaintLed(LedState state);
        [OperationContract] void UpdateErrorLed(LedState state);
        [OperationContract] void UpdateSequenceState(SequenceState state);
        [OperationContract] void UpdateBusyStatus(bool isBusy);
        [OperationContract] void IsResettingMemory(bool isResettingMemory);
        /// <summary>
        /// Bounded scans report their progress through these two values, a remaining count and a
        /// remaining time, next to BoundedScanRunningChanged.
        /// </summary>
        [OperationContract] void ScanRemainderChanged(long scanRemainingCount);
        [OperationContract] void ScanTimeRemainderChanged(TimeSpan scanTimeRemainder);
        [OperationContract] void BoundedScanRunningChanged(bool isBoundedScanRunning);
        [OperationContract] void GoOffline();
        [OperationContract] void OpenProject(string projectLocation);
        [OperationContract] void ShowProjectView(bool show);
        [OperationContract] void DisconnectAndTerminate();
    }
}
