/*
 * Defines the WCF callback contract through which the simulation runtime service pushes state
 * changes back to its client. Every operation is one-way, so the sender does not wait for the
 * client to handle a notification and gets no reply or fault back. ISimulationRuntimeService names
 * this interface as its CallbackContract, so a client implements it to hold a duplex session with
 * that service.
 */
using System.ServiceModel;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    /// <summary>
    /// Required session mode matches the service contract, which declares the same mode.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    internal interface ISimulationRuntimeCallback
    {
        [OperationContract(IsOneWay = true)]
        void PowerOnInitiated();

        [OperationContract(IsOneWay = true)]
        void PowerOnCompleted();

        [OperationContract(IsOneWay = true)]
        void NetworkAddressChanged(string address);

        [OperationContract(IsOneWay = true)]
        void NameChanged(string newCpuName);

        [OperationContract(IsOneWay = true)]
        void ProductChanged(string newProductDesignation, bool isFailSafe);

        [OperationContract(IsOneWay = true)]
        void HardwareChanging();

        [OperationContract(IsOneWay = true)]
        void SoftwareChanging();

        [OperationContract(IsOneWay = true)]
        void ConfigurationChanged();

        [OperationContract(IsOneWay = true)]
        void FactoryResetRequested(bool keepIpAddress);

        [OperationContract(IsOneWay = true)]
        void MemoryResetRequested();

        [OperationContract(IsOneWay = true)]
        void FailedToReadPlcMasterSecret();

        [OperationContract(IsOneWay = true)]
        void LedChanged(LedType ledType, LedState ledState);

        /// <summary>
        /// Carried as a plain int, not as the OperatingState enum, so the value may be one that
        /// enum does not name.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OperatingModeChanged(int operatingMode);

        [OperationContract(IsOneWay = true)]
        void SequenceStateChanged(SequenceState sequenceState);

        [OperationContract(IsOneWay = true)]
        void IsFrozenChanged(bool isFrozen);

        /// <summary>
        /// Time left of a time-bounded scan run, as a TimeSpan.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ScanTimeRemainderChanged(System.TimeSpan remainder);

        /// <summary>
        /// Count left of a count-bounded scan run; a long here, while Scan_RunForCount takes an
        /// int.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ScanCountRemainderChanged(long remainder);

        [OperationContract(IsOneWay = true)]
        void IsRunningBoundedScanChanged(bool isRunning);
    }
}
