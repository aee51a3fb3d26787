/*
 * Groups the types that TriggerDiagnosticInterrupt takes and returns: a module state, per-channel
 * entries and a result code.
 */
using System;

namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public static class DiagnosticErrorInterruptEvent
    {
        public struct Channel
        {
            public Direction Direction;
            public ushort Error;
            public ushort ExtendedError;
            public ushort Number;
            public Severity Severity;
        }

        /// <summary>
        /// Starts at 1, so default(Direction), which is 0, names neither direction.
        /// </summary>
        public enum Direction
        {
            Incoming = 1,
            Outgoing = 2
        }

        /// <summary>
        /// A flags enum, so states combine bitwise; for example Error | MaintenanceRequired gives
        /// 5, and Ok, 0, means no bit is set.
        /// </summary>
        [Flags]
        public enum ModuleState : ushort
        {
            Ok = 0,
            Error = 1,
            MaintenanceDemanded = 2,
            MaintenanceRequired = 4
        }

        public enum Result
        {
            Success,
            Error_General,
            Error_UnknownLaddr,
            Error_InvalidChannelNumber,
            Error_InvalidModuleStatus,
            /// <summary>
            /// A result the caller can get besides the codes for a bad laddr, channel or module
            /// status.
            /// </summary>
            ServiceNotConnected
        }

        public enum Severity
        {
            Failure,
            MaintenanceDemanded,
            MaintenanceRequired
        }
    }
}
