/*
 * Keeps one shared, read-only PropertyChangedEventArgs per property name, so setters can raise
 * PropertyChanged without allocating a new arguments object on every change. Each field is created
 * once, when the class is first used. The same instance is then handed to every listener of every
 * object that raises that property. EventRow's setters pass Position, Comment, IsTriggerChecked
 * and its four event fields from here.
 */
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.BL.ObjectModel
{
    /// <summary>
    /// Sharing one instance across objects works because the PropertyName of a
    /// PropertyChangedEventArgs cannot change after construction. The sender argument of the event
    /// is what tells listeners which object changed.
    /// </summary>
    internal static class PropertyChangedEventArgsCache
    {
        /// <summary>
        /// Each string must equal the name of the property it reports, character for character,
        /// because listeners such as data bindings match on PropertyName. A field named for one
        /// property but holding another's text would refresh the wrong property.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Action = new PropertyChangedEventArgs("Action");
        internal static readonly PropertyChangedEventArgs ActionComment = new PropertyChangedEventArgs("ActionComment");
        internal static readonly PropertyChangedEventArgs ChannelNumber = new PropertyChangedEventArgs("ChannelNumber");
        internal static readonly PropertyChangedEventArgs ChannelNumberComment = new PropertyChangedEventArgs("ChannelNumberComment");
        internal static readonly PropertyChangedEventArgs ChannelsComment = new PropertyChangedEventArgs("ChannelsComment");
        internal static readonly PropertyChangedEventArgs Comment = new PropertyChangedEventArgs("Comment");
        /// <summary>
        /// DiagnosticErrorInterrupt, HardwareInterrupt, PullOrPlugEvent and RackOrStationFaultEvent
        /// are raised by the EventRow setters of its event oneof, each after the matching change
        /// hook has run.
        /// </summary>
        internal static readonly PropertyChangedEventArgs DiagnosticErrorInterrupt = new PropertyChangedEventArgs("DiagnosticErrorInterrupt");
        internal static readonly PropertyChangedEventArgs Direction = new PropertyChangedEventArgs("Direction");
        internal static readonly PropertyChangedEventArgs DirectionComment = new PropertyChangedEventArgs("DirectionComment");
        internal static readonly PropertyChangedEventArgs ErrorComment = new PropertyChangedEventArgs("ErrorComment");
        internal static readonly PropertyChangedEventArgs ErrorType = new PropertyChangedEventArgs("ErrorType");
        internal static readonly PropertyChangedEventArgs ErrorTypeComment = new PropertyChangedEventArgs("ErrorTypeComment");
        internal static readonly PropertyChangedEventArgs ExtendedErrorType = new PropertyChangedEventArgs("ExtendedErrorType");
        internal static readonly PropertyChangedEventArgs ExtendedErrorTypeComment = new PropertyChangedEventArgs("ExtendedErrorTypeComment");
        internal static readonly PropertyChangedEventArgs FaultType = new PropertyChangedEventArgs("FaultType");
        internal static readonly PropertyChangedEventArgs FaultTypeComment = new PropertyChangedEventArgs("FaultTypeComment");
        internal static readonly PropertyChangedEventArgs HardwareInterrupt = new PropertyChangedEventArgs("HardwareInterrupt");
        /// <summary>
        /// Entries are kept in alphabetical order by name. Adding a property means adding an entry
        /// whose text is exactly that property's name.
        /// </summary>
        internal static readonly PropertyChangedEventArgs IChannel = new PropertyChangedEventArgs("IChannel");
        internal static readonly PropertyChangedEventArgs IChannelComment = new PropertyChangedEventArgs("IChannelComment");
        internal static readonly PropertyChangedEventArgs Id = new PropertyChangedEventArgs("Id");
        internal static readonly PropertyChangedEventArgs IsError = new PropertyChangedEventArgs("IsError");
        internal static readonly PropertyChangedEventArgs IsMaintenanceDemanded = new PropertyChangedEventArgs("IsMaintenanceDemanded");
        internal static readonly PropertyChangedEventArgs IsMaintenanceRequired = new PropertyChangedEventArgs("IsMaintenanceRequired");
        internal static readonly PropertyChangedEventArgs IsTriggerChecked = new PropertyChangedEventArgs("IsTriggerChecked");
        internal static readonly PropertyChangedEventArgs Laddr = new PropertyChangedEventArgs("Laddr");
        internal static readonly PropertyChangedEventArgs LaddrComment = new PropertyChangedEventArgs("LaddrComment");
        internal static readonly PropertyChangedEventArgs MaintenanceDemandedComment = new PropertyChangedEventArgs("MaintenanceDemandedComment");
        internal static readonly PropertyChangedEventArgs MaintenanceRequiredComment = new PropertyChangedEventArgs("MaintenanceRequiredComment");
        internal static readonly PropertyChangedEventArgs ModuleState = new PropertyChangedEventArgs("ModuleState");
        internal static readonly PropertyChangedEventArgs ModuleStateComment = new PropertyChangedEventArgs("ModuleStateComment");
        /// <summary>
        /// Position, like Comment and IsTriggerChecked, is raised by EventRow only when the new
        /// value differs from the stored one.
        /// </summary>
        internal static readonly PropertyChangedEventArgs Position = new PropertyChangedEventArgs("Position");
        internal static readonly PropertyChangedEventArgs PullOrPlugEvent = new PropertyChangedEventArgs("PullOrPlugEvent");
        internal static readonly PropertyChangedEventArgs RackOrStationFaultEvent = new PropertyChangedEventArgs("RackOrStationFaultEvent");
        internal static readonly PropertyChangedEventArgs Severity = new PropertyChangedEventArgs("Severity");
        internal static readonly PropertyChangedEventArgs SeverityComment = new PropertyChangedEventArgs("SeverityComment");
        internal static readonly PropertyChangedEventArgs Type = new PropertyChangedEventArgs("Type");
        internal static readonly PropertyChangedEventArgs TypeComment = new PropertyChangedEventArgs("TypeComment");
    }
}
