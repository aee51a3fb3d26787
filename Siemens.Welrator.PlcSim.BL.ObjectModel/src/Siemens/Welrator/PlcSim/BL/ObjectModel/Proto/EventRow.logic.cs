/*
 * Fires whichever event this row holds against the given ICompact. It dispatches on EventCase to
 * that member's own Trigger and returns the TriggerResultCode it produces.
 */
using PlcSim.Interproc;
using System;

namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto
{
    /// ------------------------------------------------------------------
    /// One event within a list of events
    /// ------------------------------------------------------------------
    public sealed partial class EventRow
    {
        public TriggerResultCode Trigger(ICompact compact)
        {
            // A row with no event set (EventCase None) falls to the discard arm and throws
            // ArgumentException instead of returning a code.
            return EventCase switch
            {
                EventOneofCase.PullOrPlugEvent => PullOrPlugEvent.Trigger(compact),
                EventOneofCase.RackOrStationFaultEvent => RackOrStationFaultEvent.Trigger(compact),
                EventOneofCase.HardwareInterrupt => HardwareInterrupt.Trigger(compact),
                EventOneofCase.DiagnosticErrorInterrupt => DiagnosticErrorInterrupt.Trigger(compact),
                _ => throw new ArgumentException(@"Invalid event type")
            };
        }
    }
}
