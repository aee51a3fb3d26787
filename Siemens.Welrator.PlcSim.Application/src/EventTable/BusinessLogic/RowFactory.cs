/*
 * Builds new event rows with default contents for each event kind the table can add.
 */
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using PullOrPlugAction = Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugAction;

namespace Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic
{
    internal class RowFactory
    {
        /// <summary>
        /// Assigning a payload also sets the row's oneof case to that kind. Kinds without a case
        /// here, including None, give an empty row with no event set.
        /// </summary>
        public EventRow Create(EventRow.EventOneofCase eventType)
        {
            switch (eventType)
            {
                case EventRow.EventOneofCase.PullOrPlugEvent: return new EventRow
                {
                    PullOrPlugEvent = CreateDefaultPullOrPlugEvent()
                };
                case EventRow.EventOneofCase.RackOrStationFaultEvent: return new EventRow
                {
                    RackOrStationFaultEvent = CreateDefaultRackOrStationFaultEvent()
                };
                case EventRow.EventOneofCase.HardwareInterrupt: return new EventRow
                {
                    HardwareInterrupt = CreateDefaultHardwareInterrupt()
                };
                case EventRow.EventOneofCase.DiagnosticErrorInterrupt: return new EventRow
                {
                    DiagnosticErrorInterrupt = CreateDefaultDiagnosticErrorInterrupt()
                };

                default: return new EventRow();
            }
        }

        /// <summary>
        /// Starts with an empty module state and exactly one channel, number 0, as an incoming
        /// failure, so further channels can be numbered with GetNextChannelNumber from 1 upward.
        /// </summary>
        public DiagnosticErrorInterrupt CreateDefaultDiagnosticErrorInterrupt()
        {
            return new DiagnosticErrorInterrupt
            {
                ModuleState = new ModuleState(),
                Channels =
                {
                    new ChannelEvent
                    {
                        ChannelNumber = 0,
                        Severity      = EventSeverity.Failure,
                        Direction     = EventDirection.Incoming
                    }
                }
            };
        }

        /// <summary>
        /// A hardware interrupt starts with every field at its protobuf default.
        /// </summary>
        public HardwareInterrupt CreateDefaultHardwareInterrupt()
        {
            return new HardwareInterrupt();
        }

        /// <summary>
        /// Defaults to the fault type rather than leaving the enum at its zero value.
        /// </summary>
        public RackOrStationFaultEvent CreateDefaultRackOrStationFaultEvent()
        {
            return new RackOrStationFaultEvent
            {
                FaultType     = FaultType.Fault
            };
        }

        /// <summary>
        /// A new pull-or-plug event starts as a pull.
        /// </summary>
        public PullOrPlugEvent CreateDefaultPullOrPlugEvent()
        {
            return new PullOrPlugEvent
            {
                Action        = PullOrPlugAction.Pull
            };
        }
    }
}
