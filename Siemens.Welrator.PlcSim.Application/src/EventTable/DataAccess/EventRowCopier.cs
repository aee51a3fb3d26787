/*
 * Brings an in-memory EventRow into line with a freshly deserialized one, keeping existing objects
 * wherever the event kind is unchanged. Synchronize copies the row's own fields, then either swaps
 * the whole event sub-message when the oneof case differs or copies field by field for the
 * matching case. Diagnostic error interrupts go deeper: module state is copied field by field, and
 * channels are matched by Id, removed or added as needed, then updated in place.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;

namespace Siemens.Welrator.PlcSim.Application.EventTable.DataAccess
{
    internal class EventRowCopier
    {
        private readonly ChannelEqualityComparer Comparer = new ChannelEqualityComparer();

        /// <summary>
        /// Example: current holds a HardwareInterrupt and updated holds a PullOrPlugEvent. The
        /// cases differ, so SynchronizeEvent replaces the event and returns. If both are
        /// HardwareInterrupt, the existing HardwareInterrupt object is kept and only its fields
        /// change.
        /// </summary>
        public void Synchronize(EventRow current, EventRow updated)
        {
            current.Position = updated.Position;
            current.Comment = updated.Comment;
            current.IsTriggerChecked = updated.IsTriggerChecked;
            if (current.EventCase != updated.EventCase)
            {
                SynchronizeEvent(current, updated);
                return;
            }
            // When both rows have no event, no case matches, and only the three top-level fields
            // are updated.
            switch (updated.EventCase)
            {
                case EventRow.EventOneofCase.PullOrPlugEvent:
                    SynchronizePullOrPlugEvent(current.PullOrPlugEvent, updated.PullOrPlugEvent);
                    break;
                case EventRow.EventOneofCase.RackOrStationFaultEvent:
                    SynchronizeRackOrStationFaultEvent(current.RackOrStationFaultEvent, updated.RackOrStationFaultEvent);
                    break;
                case EventRow.EventOneofCase.HardwareInterrupt:
                    SynchronizeHardwareInterrupt(current.HardwareInterrupt, updated.HardwareInterrupt);
                    break;
                case EventRow.EventOneofCase.DiagnosticErrorInterrupt:
                    SynchronizeDiagnosticErrorInterrupt(current.DiagnosticErrorInterrupt,
                        updated.DiagnosticErrorInterrupt);
                    break;
            }
        }

        /// <summary>
        /// Assigns updated's sub-message itself rather than copying its fields, so current and
        /// updated then share that message. A None case clears the event through ClearEventType.
        /// </summary>
        private void SynchronizeEvent(EventRow current, EventRow updated)
        {
            switch (updated.EventCase)
            {
                case EventRow.EventOneofCase.None:
                    current.ClearEventType();
                    break;
                case EventRow.EventOneofCase.PullOrPlugEvent:
                    current.PullOrPlugEvent = updated.PullOrPlugEvent;
                    break;
                case EventRow.EventOneofCase.RackOrStationFaultEvent:
                    current.RackOrStationFaultEvent = updated.RackOrStationFaultEvent;
                    break;
                case EventRow.EventOneofCase.HardwareInterrupt:
                    current.HardwareInterrupt = updated.HardwareInterrupt;
                    break;
                case EventRow.EventOneofCase.DiagnosticErrorInterrupt:
                    current.DiagnosticErrorInterrupt = updated.DiagnosticErrorInterrupt;
                    break;
            }
        }

        /// <summary>
        /// This and the next two per-kind methods copy the listed value and comment fields one by
        /// one, leaving the existing sub-message object in place.
        /// </summary>
        private void SynchronizePullOrPlugEvent(PullOrPlugEvent current, PullOrPlugEvent updated)
        {
            current.Laddr = updated.Laddr;
            current.LaddrComment = updated.LaddrComment;
            current.Action = updated.Action;
            current.ActionComment = updated.ActionComment;
        }

        private void SynchronizeRackOrStationFaultEvent(RackOrStationFaultEvent current, RackOrStationFaultEvent updated)
        {
            current.Laddr = updated.Laddr;
            current.LaddrComment = updated.LaddrComment;
            current.FaultType = updated.FaultType;
            current.FaultTypeComment = updated.FaultTypeComment;
        }

        private void SynchronizeHardwareInterrupt(HardwareInterrupt current, HardwareInterrupt updated)
        {
            current.Laddr = updated.Laddr;
            current.LaddrComment = updated.LaddrComment;
            current.IChannel = updated.IChannel;
            current.IChannelComment = updated.IChannelComment;
            current.Type = updated.Type;
            current.TypeComment = updated.TypeComment;
        }

        /// <summary>
        /// Copies the address and comment fields, then hands module state and the channel list to
        /// their own helpers.
        /// </summary>
        private void SynchronizeDiagnosticErrorInterrupt(DiagnosticErrorInterrupt current, DiagnosticErrorInterrupt updated)
        {
            current.Laddr = updated.Laddr;
            current.LaddrComment = updated.LaddrComment;
            current.ModuleStateComment = updated.ModuleStateComment;
            current.ChannelsComment = updated.ChannelsComment;
            SynchronizeModuleState(current.ModuleState, updated.ModuleState);
            SynchronizeChannels(current, updated);
        }

        private void SynchronizeModuleState(ModuleState current, ModuleState updated)
        {
            current.IsError = updated.IsError;
            current.ErrorComment = updated.ErrorComment;
            current.IsMaintenanceDemanded = updated.IsMaintenanceDemanded;
            current.MaintenanceDemandedComment = updated.MaintenanceDemandedComment;
            current.IsMaintenanceRequired = updated.IsMaintenanceRequired;
            current.MaintenanceRequiredComment = updated.MaintenanceRequiredComment;

        }

        /// <summary>
        /// Worked example: current has Ids {1,2,3} and updated has Ids {2,3,4}. newChannels is [4],
        /// channel 1 is removed and 4 is added. Both counts are then 3, and channels 2, 3 and 4
        /// take their field values from the updated entries with the same Id.
        /// </summary>
        private void SynchronizeChannels(DiagnosticErrorInterrupt current, DiagnosticErrorInterrupt updated)
        {
            // Both Except results are materialized with ToArray, so the loops below don't
            // enumerate current.Channels while it is being changed.
            var newChannels = updated.Channels.Except(current.Channels, Comparer).ToArray();
            foreach (var channel in current.Channels.Except(updated.Channels, Comparer).ToArray())
            {
                current.RemoveChannel(channel);
            }

            foreach (var channel in newChannels)
            {
                current.AddChannel(channel);
            }

            // Except yields distinct Ids, so duplicates can leave the counts unequal. For example,
            // updated with two channels of Id 5 and current with none gives one addition and
            // counts of 1 and 2, so this throws.
            if (current.Channels.Count != updated.Channels.Count)
            {
                throw new System.InvalidOperationException( $"Channel count mismatch (current: {current.Channels.Count}, updated: {updated.Channels.Count})");
            }
            
            // After the count check, each current Id is expected in updated. First throws if one
            // is not found.
            foreach (var currentChannel in current.Channels)
            {
                var updatedChannel = updated.Channels.First(c => c.Id == currentChannel.Id);
                // Copying field by field keeps the existing ChannelEvent objects, so adapters
                // built on them read the new values.
                currentChannel.Position = updatedChannel.Position;
                currentChannel.Comment = updatedChannel.Comment;
                currentChannel.ChannelNumber = updatedChannel.ChannelNumber;
                currentChannel.ChannelNumberComment = updatedChannel.ChannelNumberComment;
                currentChannel.ErrorType = updatedChannel.ErrorType;
                currentChannel.ErrorTypeComment = updatedChannel.ErrorTypeComment;
                currentChannel.ExtendedErrorType = updatedChannel.ExtendedErrorType;
                currentChannel.ExtendedErrorTypeComment = updatedChannel.ExtendedErrorTypeComment;
                currentChannel.Direction = updatedChannel.Direction;
                currentChannel.DirectionComment = updatedChannel.DirectionComment;
                currentChannel.Severity = updatedChannel.Severity;
                currentChannel.SeverityComment = updatedChannel.SeverityComment;
            }
        }

        /// <summary>
        /// Treats two channels as equal when their Id values match, and two nulls also compare
        /// equal. A channel whose other fields changed is therefore kept and updated rather than
        /// removed and re-added.
        /// </summary>
        private class ChannelEqualityComparer: IEqualityComparer<ChannelEvent>
        {
            public bool Equals(ChannelEvent x, ChannelEvent y)
            {
                return x?.Id == y?.Id;
            }

            public int GetHashCode(ChannelEvent obj)
            {
                // Hashes only Id, matching Equals, so Except groups channels by Id alone.
                return obj.Id.GetHashCode();
            }
        }
    }
}
