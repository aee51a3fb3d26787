/*
 * String ids for event table grid rows, built as dot-separated paths under "EventTable." and
 * grouped by event kind. Most constants name one fixed row. The channel entries carry a {0} slot,
 * so each one gives a separate id per channel only after it is formatted.
 */
namespace Siemens.Welrator.PlcSim.Application.EventTable
{
    internal static class RowIds
    {
        public const string AddNewEventRow = "EventTable.AddNewEventRow";

        public const string EventRow = "EventTable.EventRow";

        /// <summary>
        /// The ids for each event kind follow the pattern EventTable.&lt;event
        /// kind&gt;.&lt;field&gt;Row.
        /// </summary>
        public const string PullOrPlugLaddrRow = "EventTable.PullOrPlugEvent.LaddrRow";
        public const string PullOrPlugEventTypeRow = "EventTable.PullOrPlugEvent.EventTypeRow";

        public const string RackOrStationFaultLaddrRow = "EventTable.RackOrStationFaultEvent.LaddrRow";
        public const string RackOrStationFaultFaultTypeRow = "EventTable.RackOrStationFaultEvent.FaultTypeRow";

        public const string HardwareInterruptLaddrRow = "EventTable.HardwareInterrupt.LaddrRow";
        public const string HardwareInterruptIChannelRow = "EventTable.HardwareInterrupt.IChannelRow";
        public const string HardwareInterruptTypeRow = "EventTable.HardwareInterrupt.TypeRow";

        public const string DiagnosticErrorInterruptLaddrRow = "EventTable.DiagnosticErrorInterrupt.LaddrRow";

        public const string DiagnosticErrorInterruptModuleStateRow = "EventTable.DiagnosticErrorInterrupt.ModuleStateRow";
        /// <summary>
        /// These three ids sit under a ModuleState path segment. Their parent row id ends in
        /// ModuleStateRow instead.
        /// </summary>
        public const string ModuleStateErrorRow = "EventTable.DiagnosticErrorInterrupt.ModuleState.ErrorRow";
        public const string ModuleStateMaintenanceDemandedRow = "EventTable.DiagnosticErrorInterrupt.ModuleState.MaintenanceDemandedRow";
        public const string ModuleStateMaintenanceRequiredRow = "EventTable.DiagnosticErrorInterrupt.ModuleState.MaintenanceRequiredRow";

        public const string DiagnosticErrorInterruptChannelsRow = "EventTable.DiagnosticErrorInterrupt.ChannelsRow";
        /// <summary>
        /// These are composite format strings. string.Format(ChannelRow, 3) gives
        /// "EventTable.DiagnosticErrorInterrupt.Channel_3Row", and that channel's child ids gain
        /// "Channel_3." as a path segment. Different channels therefore share ids if they get the
        /// same index.
        /// </summary>
        public const string ChannelRow = "EventTable.DiagnosticErrorInterrupt.Channel_{0}Row";
        public const string ChannelErrorTypeRow = "EventTable.DiagnosticErrorInterrupt.Channel_{0}.ErrorTypeRow";
        public const string ChannelExtendedErrorTypeRow = "EventTable.DiagnosticErrorInterrupt.Channel_{0}.ExtendedErrorTypeRow";
        public const string ChannelSeverityRow = "EventTable.DiagnosticErrorInterrupt.Channel_{0}.SeverityRow";
        public const string ChannelDirectionRow = "EventTable.DiagnosticErrorInterrupt.Channel_{0}.DirectionRow";
        /// <summary>
        /// Unlike the channel ids, this one sits directly under the EventTable prefix and not under
        /// DiagnosticErrorInterrupt.
        /// </summary>
        public const string AddNewChannelRow = "EventTable.AddNewChannelRow";
    }
}
