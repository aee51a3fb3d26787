/*
 * Holds a diagnostic error interrupt as a protobuf message (a logical address, a module state, a
 * list of channel events and a free-text comment for each) and sends it to a simulated controller.
 * Property setters skip equal values and otherwise raise PropertyChanged, and AddChannel and
 * RemoveChannel raise ChannelAdded and ChannelRemoved, so bound views can follow edits.
 * Serialization runs through InternalWriteTo and CalculateSize, which must agree field by field.
 * Parsing runs through InternalMergeFrom, which keeps unrecognized fields so they are written back
 * out. Trigger flattens the message into the SDK's channel array and module-state flags, calls the
 * compact interface once and maps its result to a TriggerResultCode.
 */
using System.ComponentModel;
using System.Linq;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using SdkChannel = Siemens.Welrator.PlcSim.VplcApi.Types.DiagnosticErrorInterruptEvent.Channel;
using SdkModuleState = Siemens.Welrator.PlcSim.VplcApi.Types.DiagnosticErrorInterruptEvent.ModuleState;
using SdkResult = Siemens.Welrator.PlcSim.VplcApi.Types.DiagnosticErrorInterruptEvent.Result;
using SdkEvent = Siemens.Welrator.PlcSim.VplcApi.Types.DiagnosticErrorInterruptEvent;
using SdkSeverity = Siemens.Welrator.PlcSim.VplcApi.Types.DiagnosticErrorInterruptEvent.Severity;
using SdkDirection = Siemens.Welrator.PlcSim.VplcApi.Types.DiagnosticErrorInterruptEvent.Direction;

namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto
{
    public sealed class DiagnosticErrorInterrupt : pb::IMessage<DiagnosticErrorInterrupt>, pb::IBufferMessage, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared parser whose factory supplies an empty instance for each parse, which
        /// InternalMergeFrom then fills.
        /// </summary>
        private static readonly pb::MessageParser<DiagnosticErrorInterrupt> _parser =
            new pb::MessageParser<DiagnosticErrorInterrupt>(() => new DiagnosticErrorInterrupt());

        /// <summary>
        /// Fields read with tags this class does not recognize; null until the first such field
        /// arrives, and carried through Clone, Equals, MergeFrom and serialization.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<DiagnosticErrorInterrupt> Parser
        {
            get { return _parser; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor
        {
            // Index 5 selects the sixth message type declared in the reflection descriptor, so it
            // must follow the declaration order there.
            get { return EventsObjectModelReflection.Descriptor.MessageTypes[5]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public DiagnosticErrorInterrupt()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public DiagnosticErrorInterrupt(DiagnosticErrorInterrupt other) : this()
        {
            // Strings are immutable and shared as is; ModuleState and the channel list are cloned,
            // so edits to the copy do not reach the source. Event subscribers are not copied: the
            // new instance starts with no PropertyChanged, ChannelAdded or ChannelRemoved
            // handlers.
            laddr_ = other.laddr_;
            laddrComment_ = other.laddrComment_;
            moduleState_ = other.moduleState_ != null ? other.moduleState_.Clone() : null;
            moduleStateComment_ = other.moduleStateComment_;
            channels_ = other.channels_.Clone();
            channelsComment_ = other.channelsComment_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public DiagnosticErrorInterrupt Clone()
        {
            return new DiagnosticErrorInterrupt(this);
        }

        public const int LaddrFieldNumber = 1;
        private uint laddr_;

        [System.Diagnostics.DebuggerNonUserCode]
        public uint Laddr
        {
            get { return laddr_; }
            set
            {
                // An unchanged value returns early, so assigning the same address raises no
                // PropertyChanged.
                if(laddr_ == value)
                {
                    return;
                }
                laddr_ = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Laddr)));
            }
        }

        public const int LaddrCommentFieldNumber = 2;
        private string laddrComment_ = "";

        [System.Diagnostics.DebuggerNonUserCode]
        public string LaddrComment
        {
            get { return laddrComment_; }
            set
            {
                // A null value is never ordinally equal to a non-null current string, so it passes
                // this check and CheckNotNull then throws; the field therefore never holds null.
                if(string.Equals(laddrComment_, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                laddrComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LaddrComment)));
            }
        }

        public const int ModuleStateFieldNumber = 3;
        private ModuleState moduleState_;

        [System.Diagnostics.DebuggerNonUserCode]
        public ModuleState ModuleState
        {
            get { return moduleState_; }
            set
            {
                // When object.Equals reports the new value equal to the current one, the old
                // reference is kept and no event is raised.
                if(object.Equals(moduleState_, value))
                {
                    return;
                }
                moduleState_ = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ModuleState)));
            }
        }

        public const int ModuleStateCommentFieldNumber = 4;
        private string moduleStateComment_ = "";

        [System.Diagnostics.DebuggerNonUserCode]
        public string ModuleStateComment
        {
            get { return moduleStateComment_; }
            set
            {
                if(string.Equals(moduleStateComment_, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                moduleStateComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ModuleStateComment)));
            }
        }

        public const int ChannelsFieldNumber = 5;
        /// <summary>
        /// Tag 42 is field number 5 shifted left by three bits, or'd with wire type 2
        /// (length-delimited): 5 &lt;&lt; 3 = 40, 40 | 2 = 42.
        /// </summary>
        private static readonly pb::FieldCodec<ChannelEvent> _repeated_channels_codec =
            pb::FieldCodec.ForMessage(42, ChannelEvent.Parser);
        /// <summary>
        /// Exposed directly through Channels, so callers can edit the list without going through
        /// AddChannel and RemoveChannel, and then no channel events fire.
        /// </summary>
        private readonly pbc::RepeatedField<ChannelEvent> channels_ = new pbc::RepeatedField<ChannelEvent>();

        [System.Diagnostics.DebuggerNonUserCode]
        public pbc::RepeatedField<ChannelEvent> Channels
        {
            get { return channels_; }
        }

        public const int ChannelsCommentFieldNumber = 6;
        private string channelsComment_ = "";

        [System.Diagnostics.DebuggerNonUserCode]
        public string ChannelsComment
        {
            get { return channelsComment_; }
            set
            {
                if(string.Equals(channelsComment_, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                channelsComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ChannelsComment)));
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as DiagnosticErrorInterrupt);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(DiagnosticErrorInterrupt other)
        {
            if(ReferenceEquals(other, null))
            {
                return false;
            }
            if(ReferenceEquals(other, this))
            {
                return true;
            }
            if(Laddr != other.Laddr) return false;
            if(LaddrComment != other.LaddrComment) return false;
            if(!object.Equals(ModuleState, other.ModuleState)) return false;
            if(ModuleStateComment != other.ModuleStateComment) return false;
            // RepeatedField equality compares the two lists element by element, in order.
            if(!channels_.Equals(other.channels_)) return false;
            if(ChannelsComment != other.ChannelsComment) return false;
            // Both null counts as equal, so two messages with no unknown fields compare equal
            // here.
            return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // Fields holding their default value are skipped, which matches how they are left out
            // of the wire form.
            int hash = 1;
            if(Laddr != 0) hash ^= Laddr.GetHashCode();
            if(LaddrComment.Length != 0) hash ^= LaddrComment.GetHashCode();
            if(moduleState_ != null) hash ^= ModuleState.GetHashCode();
            if(ModuleStateComment.Length != 0) hash ^= ModuleStateComment.GetHashCode();
            hash ^= channels_.GetHashCode();
            if(ChannelsComment.Length != 0) hash ^= ChannelsComment.GetHashCode();
            if(_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // WriteRawMessage routes back into InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Each tag is (field number << 3) | wire type: 8 is field 1 varint, 18 is field 2
            // length-delimited, 26 field 3, 34 field 4 and 50 field 6. Fields with default values
            // (0, empty string, null) are omitted, so a fresh instance writes zero bytes.
            if(Laddr != 0)
            {
                output.WriteRawTag(8);
                output.WriteUInt32(Laddr);
            }
            if(LaddrComment.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(LaddrComment);
            }
            if(moduleState_ != null)
            {
                output.WriteRawTag(26);
                output.WriteMessage(ModuleState);
            }
            if(ModuleStateComment.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(ModuleStateComment);
            }
            // Writes one tag-42 record per channel; an empty list writes nothing.
            channels_.WriteTo(ref output, _repeated_channels_codec);
            if(ChannelsComment.Length != 0)
            {
                output.WriteRawTag(50);
                output.WriteString(ChannelsComment);
            }
            if(_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize()
        {
            // Each tag costs one byte because every field number here is below 16. The conditions
            // must mirror InternalWriteTo, or the computed length of a nested message will not
            // match what is written.
            int size = 0;
            if(Laddr != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Laddr);
            }
            if(LaddrComment.Length != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(LaddrComment);
            }
            if(moduleState_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ModuleState);
            }
            if(ModuleStateComment.Length != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(ModuleStateComment);
            }
            size += channels_.CalculateSize(_repeated_channels_codec);
            if(ChannelsComment.Length != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelsComment);
            }
            if(_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(DiagnosticErrorInterrupt other)
        {
            if(other == null)
            {
                return;
            }
            // Only non-default values overwrite, so a merge can never reset a field to 0 or an
            // empty string. Setters are used, so each overwrite that changes a value raises
            // PropertyChanged.
            if(other.Laddr != 0)
            {
                Laddr = other.Laddr;
            }
            if(other.LaddrComment.Length != 0)
            {
                LaddrComment = other.LaddrComment;
            }
            // ModuleState is merged recursively into the existing instance instead of being
            // replaced.
            if(other.moduleState_ != null)
            {
                if(moduleState_ == null)
                {
                    ModuleState = new ModuleState();
                }
                ModuleState.MergeFrom(other.ModuleState);
            }
            if(other.ModuleStateComment.Length != 0)
            {
                ModuleStateComment = other.ModuleStateComment;
            }
            // Channels are appended, not replaced: merging the same source twice doubles its
            // entries. This path bypasses AddChannel, so neither the channel cap nor ChannelAdded
            // applies.
            channels_.Add(other.channels_);
            if(other.ChannelsComment.Length != 0)
            {
                ChannelsComment = other.ChannelsComment;
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while((tag = input.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                        Laddr = input.ReadUInt32();
                        break;
                    case 18:
                        LaddrComment = input.ReadString();
                        break;
                    case 26:
                        // A repeated field-3 record merges into the ModuleState already read
                        // instead of replacing it.
                        if(moduleState_ == null)
                        {
                            ModuleState = new ModuleState();
                        }
                        input.ReadMessage(ModuleState);
                        break;
                    case 34:
                        ModuleStateComment = input.ReadString();
                        break;
                    case 42:
                        channels_.AddEntriesFrom(ref input, _repeated_channels_codec);
                        break;
                    case 50:
                        ChannelsComment = input.ReadString();
                        break;
                    default:
                        // Any unrecognized tag is stored rather than dropped, so a later write
                        // round-trips it.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event System.Action<ChannelEvent> ChannelAdded;

        public event System.Action<ChannelEvent> ChannelRemoved;

        /// <summary>
        /// Limit enforced only by AddChannel.
        /// </summary>
        public const int MaximumChannelCount = 16;

        public void AddChannel(ChannelEvent channel)
        {
            // When the list holds exactly this many entries, the call returns without adding and
            // without raising ChannelAdded.
            if(Channels.Count == DiagnosticErrorInterrupt.MaximumChannelCount)
            {
                return;
            }
            Channels.Add(channel);
            ChannelAdded?.Invoke(channel);
        }

        public void RemoveChannel(ChannelEvent channel)
        {
            var existingChannel = Channels.FirstOrDefault(c => c.Id == channel.Id);
            if(existingChannel != null)
            {
                // The lookup matches on Id, and the stored instance found by that lookup is removed.
                Channels.Remove(existingChannel);
                // Handlers receive the argument passed in, which may be a different instance from
                // the one removed as long as its Id matches.
                ChannelRemoved?.Invoke(channel);
            }
        }

        public TriggerResultCode Trigger(global::PlcSim.Interproc.ICompact compact)
        {
            // Select is lazy: the Convert calls run only at ToArray, so an unsupported direction
            // or severity throws ArgumentException before the compact interface is called.
            var sdkChannels = Channels.Select(c => new SdkChannel
            {
                Number = (ushort) c.ChannelNumber,
                Error = (ushort) c.ErrorType,
                ExtendedError = (ushort) c.ExtendedErrorType,
                Direction = Convert(c.Direction),
                Severity = Convert(c.Severity)
            });
            // Starts with no flags and ORs in one flag per true property. For example, IsError and
            // IsMaintenanceRequired both true give Error | MaintenanceRequired, and all false
            // sends 0. A null ModuleState makes these reads throw, so it must be set before
            // calling Trigger.
            SdkModuleState sdkModuleState = 0;
            if(ModuleState.IsError)
            {
                sdkModuleState |= SdkModuleState.Error;
            }
            if(ModuleState.IsMaintenanceDemanded)
            {
                sdkModuleState |= SdkModuleState.MaintenanceDemanded;
            }
            if(ModuleState.IsMaintenanceRequired)
            {
                sdkModuleState |= SdkModuleState.MaintenanceRequired;
            }
            // The cast keeps only the low 16 bits of Laddr when the conversion is unchecked, so
            // 65537 would be sent as 1.
            var result = compact.TriggerDiagnosticErrorInterrupt((ushort) Laddr, sdkModuleState, sdkChannels.ToArray());
            return Convert(result);
        }

        private TriggerResultCode Convert(SdkResult? result)
        {
            // A null result or any value not listed below falls through to GeneralError.
            if(result != null)
            {
                switch(result.GetValueOrDefault())
                {
                    case SdkResult.Success:
                        return TriggerResultCode.Success;
                    case SdkResult.Error_General:
                        return TriggerResultCode.GeneralError;
                    case SdkResult.Error_UnknownLaddr:
                        return TriggerResultCode.UnknownLaddr;
                    case SdkResult.Error_InvalidChannelNumber:
                        return TriggerResultCode.InvalidChannelNumber;
                    case SdkResult.Error_InvalidModuleStatus:
                        return TriggerResultCode.InvalidModuleStatus;
                }
            }
            return TriggerResultCode.GeneralError;
        }

        private static SdkDirection Convert(EventDirection direction)
        {
            // Only Incoming and Outgoing are mapped; any other value throws ArgumentException,
            // which aborts Trigger.
            switch(direction)
            {
                case EventDirection.Incoming:
                    return SdkDirection.Incoming;
                case EventDirection.Outgoing:
                    return SdkDirection.Outgoing;
                default:
                    throw new System.ArgumentException($"Unsupported direction: {direction}");
            }
        }

        private static SdkSeverity Convert(EventSeverity severity)
        {
            // Failure, MaintenanceDemanded and MaintenanceRequired map one to one; any other value
            // throws ArgumentException.
            switch(severity)
            {
                case EventSeverity.Failure:
                    return SdkSeverity.Failure;
                case EventSeverity.MaintenanceDemanded:
                    return SdkSeverity.MaintenanceDemanded;
                case EventSeverity.MaintenanceRequired:
                    return SdkSeverity.MaintenanceRequired;
                default:
                    throw new System.ArgumentException($"Unsupported severity: {severity}");
            }
        }

        private void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Raised synchronously on the caller's thread, with this instance as sender.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
