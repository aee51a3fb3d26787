/*
 * Protocol Buffers message for one event row: a position, a comment, a trigger flag, and a oneof
 * that holds at most one of four event kinds. The active member lives in the shared event_ field,
 * tagged by eventCase_. Every setter raises PropertyChanged through the cached arguments, and the
 * oneof setters first call the hooks in the notifications part. Writing goes WriteTo, then the
 * library's WriteRawMessage, then InternalWriteTo; reading goes MergeFrom(CodedInputStream), then
 * ReadRawMessage, then InternalMergeFrom. CalculateSize must count exactly the bytes
 * InternalWriteTo emits, and fields not recognised while reading are kept and written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {

  /// ------------------------------------------------------------------
  /// One event within a list of events
  /// ------------------------------------------------------------------
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class EventRow : pb::IMessage<EventRow>
      , pb::IBufferMessage
      , global::System.ComponentModel.INotifyPropertyChanged {
    /// <summary>
    /// Shared parser behind Parser; its factory builds an empty EventRow that the parse then fills.
    /// </summary>
    private static readonly pb::MessageParser<EventRow> _parser = new pb::MessageParser<EventRow>(() => new EventRow());
    /// <summary>
    /// Holds fields whose tags this type does not know, kept from parsing so they survive a later
    /// write; null until one is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<EventRow> Parser { get { return _parser; } }

    /// <summary>
    /// Fetched by position 6 in the MessageTypes list of the file descriptor, so it depends on this
    /// message's place in that list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventsObjectModelReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// OnConstruction is a partial method; with no body supplied, the call is removed and the
    /// constructor does nothing else.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public EventRow() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Copies scalars straight into the fields, so no notifications fire for them. The active oneof
    /// member is deep-cloned and assigned through its setter, so the copy shares no sub-message and
    /// the change hooks run on the new instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public EventRow(EventRow other) : this() {
      position_ = other.position_;
      comment_ = other.comment_;
      isTriggerChecked_ = other.isTriggerChecked_;
      // Only the active member is cloned; when EventCase is None the copy holds no event.
      switch (other.EventCase) {
        case EventOneofCase.PullOrPlugEvent:
          PullOrPlugEvent = other.PullOrPlugEvent.Clone();
          break;
        case EventOneofCase.RackOrStationFaultEvent:
          RackOrStationFaultEvent = other.RackOrStationFaultEvent.Clone();
          break;
        case EventOneofCase.HardwareInterrupt:
          HardwareInterrupt = other.HardwareInterrupt.Clone();
          break;
        case EventOneofCase.DiagnosticErrorInterrupt:
          DiagnosticErrorInterrupt = other.DiagnosticErrorInterrupt.Clone();
          break;
      }

      // UnknownFieldSet.Clone copies the set, so later merges into either row do not reach the
      // other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public EventRow Clone() {
      return new EventRow(this);
    }

    /// <summary>Field number for the "position" field.</summary>
    public const int PositionFieldNumber = 1;
    private int position_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Position {
      get { return position_; }
      set {
        global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow __this = this;
        // A write of the same value returns early, so PropertyChanged fires only on a real change.
        if (position_ == value) return;
        position_ = value;
        __this.OnPropertyChanged(global::Siemens.Welrator.PlcSim.BL.ObjectModel.PropertyChangedEventArgsCache.Position);
      }
    }

    /// <summary>Field number for the "comment" field.</summary>
    public const int CommentFieldNumber = 2;
    /// <summary>
    /// Starts as the empty string, never null, which lets Equals, GetHashCode and the writers read
    /// Comment.Length without a null check.
    /// </summary>
    private string comment_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Comment {
      get { return comment_; }
      set {
        global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow __this = this;
        // A null value never equals the stored non-null string, so it passes this test.
        // CheckNotNull then throws ArgumentNullException before the field is touched.
        if (!string.Equals(comment_, value, global::System.StringComparison.Ordinal)) {
          comment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          __this.OnPropertyChanged(global::Siemens.Welrator.PlcSim.BL.ObjectModel.PropertyChangedEventArgsCache.Comment);
        }
      }
    }

    /// <summary>Field number for the "isTriggerChecked" field.</summary>
    public const int IsTriggerCheckedFieldNumber = 3;
    private bool isTriggerChecked_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsTriggerChecked {
      get { return isTriggerChecked_; }
      set {
        global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow __this = this;
        if (isTriggerChecked_ != value) {
          isTriggerChecked_ = value;
          __this.OnPropertyChanged(global::Siemens.Welrator.PlcSim.BL.ObjectModel.PropertyChangedEventArgsCache.IsTriggerChecked);
        }
      }
    }

    /// <summary>Field number for the "pullOrPlugEvent" field.</summary>
    public const int PullOrPlugEventFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugEvent PullOrPlugEvent {
      // Reads as null whenever another member, or none, is active, because all four members share
      // event_.
      get { return eventCase_ == EventOneofCase.PullOrPlugEvent ? (global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugEvent) event_ : null; }
      set {
        global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow __this = this;
        // object.Equals compares messages by value, so assigning an equal but distinct message
        // keeps the old instance and raises nothing. Assigning null while another member is active
        // compares null with null and does nothing, so it cannot clear that member.
        if (!object.Equals(this.PullOrPlugEvent, value)) {
          // Because event_ is shared, a non-null value replaces any other active member. For
          // example, with HardwareInterrupt set, assigning a PullOrPlugEvent makes
          // HardwareInterrupt read null, yet only the PullOrPlugEvent hook and notification fire.
          event_ = value;
          eventCase_ = value == null ? EventOneofCase.None : EventOneofCase.PullOrPlugEvent;
          // The hook raises EventTypeChanged before PropertyChanged, so EventTypeChanged listeners
          // run first.
          __this.OnPullOrPlugEventChanged();
          __this.OnPropertyChanged(global::Siemens.Welrator.PlcSim.BL.ObjectModel.PropertyChangedEventArgsCache.PullOrPlugEvent);
        }
      }
    }

    /// <summary>Field number for the "rackOrStationFaultEvent" field.</summary>
    public const int RackOrStationFaultEventFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.RackOrStationFaultEvent RackOrStationFaultEvent {
      get { return eventCase_ == EventOneofCase.RackOrStationFaultEvent ? (global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.RackOrStationFaultEvent) event_ : null; }
      set {
        global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow __this = this;
        if (!object.Equals(this.RackOrStationFaultEvent, value)) {
          event_ = value;
          eventCase_ = value == null ? EventOneofCase.None : EventOneofCase.RackOrStationFaultEvent;
          __this.OnRackOrStationFaultEventChanged();
          __this.OnPropertyChanged(global::Siemens.Welrator.PlcSim.BL.ObjectModel.PropertyChangedEventArgsCache.RackOrStationFaultEvent);
        }
      }
    }

    /// <summary>Field number for the "hardwareInterrupt" field.</summary>
    public const int HardwareInterruptFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.HardwareInterrupt HardwareInterrupt {
      get { return eventCase_ == EventOneofCase.HardwareInterrupt ? (global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.HardwareInterrupt) event_ : null; }
      set {
        global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow __this = this;
        if (!object.Equals(this.HardwareInterrupt, value)) {
          event_ = value;
          eventCase_ = value == null ? EventOneofCase.None : EventOneofCase.HardwareInterrupt;
          __this.OnHardwareInterruptChanged();
          __this.OnPropertyChanged(global::Siemens.Welrator.PlcSim.BL.ObjectModel.PropertyChangedEventArgsCache.HardwareInterrupt);
        }
      }
    }

    /// <summary>Field number for the "diagnosticErrorInterrupt" field.</summary>
    public const int DiagnosticErrorInterruptFieldNumber = 7;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.DiagnosticErrorInterrupt DiagnosticErrorInterrupt {
      get { return eventCase_ == EventOneofCase.DiagnosticErrorInterrupt ? (global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.DiagnosticErrorInterrupt) event_ : null; }
      set {
        global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow __this = this;
        if (!object.Equals(this.DiagnosticErrorInterrupt, value)) {
          event_ = value;
          eventCase_ = value == null ? EventOneofCase.None : EventOneofCase.DiagnosticErrorInterrupt;
          __this.OnDiagnosticErrorInterruptChanged();
          __this.OnPropertyChanged(global::Siemens.Welrator.PlcSim.BL.ObjectModel.PropertyChangedEventArgsCache.DiagnosticErrorInterrupt);
        }
      }
    }

    /// <summary>
    /// Holds whichever oneof member is active; eventCase_ says which cast in the getters is valid.
    /// </summary>
    private object event_;
    /// <summary>Enum of possible cases for the "event" oneof.</summary>
    public enum EventOneofCase {
      None = 0,
      PullOrPlugEvent = 4,
      RackOrStationFaultEvent = 5,
      HardwareInterrupt = 6,
      DiagnosticErrorInterrupt = 7,
    }
    private EventOneofCase eventCase_ = EventOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public EventOneofCase EventCase {
      get { return eventCase_; }
    }

    /// <summary>
    /// Resets both fields directly, bypassing the setters, so no hook or PropertyChanged fires.
    /// ClearEventType wraps this call to raise EventTypeChanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearEvent() {
      eventCase_ = EventOneofCase.None;
      event_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as EventRow);
    }

    /// <summary>
    /// Value equality: compares the scalars, then each oneof getter (inactive ones read null on
    /// both sides), then the case, then the unknown fields. A row always equals itself and never
    /// equals null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(EventRow other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Position != other.Position) return false;
      if (Comment != other.Comment) return false;
      if (IsTriggerChecked != other.IsTriggerChecked) return false;
      if (!object.Equals(PullOrPlugEvent, other.PullOrPlugEvent)) return false;
      if (!object.Equals(RackOrStationFaultEvent, other.RackOrStationFaultEvent)) return false;
      if (!object.Equals(HardwareInterrupt, other.HardwareInterrupt)) return false;
      if (!object.Equals(DiagnosticErrorInterrupt, other.DiagnosticErrorInterrupt)) return false;
      if (EventCase != other.EventCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs in only non-default fields, so a row with Position 0, an empty comment and no event
    /// hashes the same as a fresh one. The case number is XORed in after the active member's own
    /// hash.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (Position != 0) hash ^= Position.GetHashCode();
      if (Comment.Length != 0) hash ^= Comment.GetHashCode();
      if (IsTriggerChecked != false) hash ^= IsTriggerChecked.GetHashCode();
      if (eventCase_ == EventOneofCase.PullOrPlugEvent) hash ^= PullOrPlugEvent.GetHashCode();
      if (eventCase_ == EventOneofCase.RackOrStationFaultEvent) hash ^= RackOrStationFaultEvent.GetHashCode();
      if (eventCase_ == EventOneofCase.HardwareInterrupt) hash ^= HardwareInterrupt.GetHashCode();
      if (eventCase_ == EventOneofCase.DiagnosticErrorInterrupt) hash ^= DiagnosticErrorInterrupt.GetHashCode();
      hash ^= (int) eventCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as JSON for debugging; the DebuggerDisplay attribute on the class also
    /// uses it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Serialises through the library's WriteRawMessage, which calls back into InternalWriteTo.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Each tag is the field number shifted left three bits, ORed with the wire type. Position
    /// gives 1&lt;&lt;3|0 = 8, Comment 2&lt;&lt;3|2 = 18 and IsTriggerChecked 3&lt;&lt;3|0 = 24;
    /// the four length-delimited messages give 34, 42, 50 and 58. Default scalars are skipped, and
    /// at most one oneof member is written.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Position != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Position);
      }
      if (Comment.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Comment);
      }
      if (IsTriggerChecked != false) {
        output.WriteRawTag(24);
        output.WriteBool(IsTriggerChecked);
      }
      if (eventCase_ == EventOneofCase.PullOrPlugEvent) {
        output.WriteRawTag(34);
        output.WriteMessage(PullOrPlugEvent);
      }
      if (eventCase_ == EventOneofCase.RackOrStationFaultEvent) {
        output.WriteRawTag(42);
        output.WriteMessage(RackOrStationFaultEvent);
      }
      if (eventCase_ == EventOneofCase.HardwareInterrupt) {
        output.WriteRawTag(50);
        output.WriteMessage(HardwareInterrupt);
      }
      if (eventCase_ == EventOneofCase.DiagnosticErrorInterrupt) {
        output.WriteRawTag(58);
        output.WriteMessage(DiagnosticErrorInterrupt);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must mirror InternalWriteTo field by field; each leading 1 is the one-byte tag. For example,
    /// Position 5 costs 1 + 1 = 2 bytes, and Comment "ab" costs 1 + (1 length byte + 2) = 4.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Position != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Position);
      }
      if (Comment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Comment);
      }
      if (IsTriggerChecked != false) {
        // A bool always encodes as one byte after its tag.
        size += 1 + 1;
      }
      if (eventCase_ == EventOneofCase.PullOrPlugEvent) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PullOrPlugEvent);
      }
      if (eventCase_ == EventOneofCase.RackOrStationFaultEvent) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RackOrStationFaultEvent);
      }
      if (eventCase_ == EventOneofCase.HardwareInterrupt) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HardwareInterrupt);
      }
      if (eventCase_ == EventOneofCase.DiagnosticErrorInterrupt) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DiagnosticErrorInterrupt);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Proto3 merge: only non-default scalars overwrite, so merging cannot reset Position to 0,
    /// clear Comment or untick IsTriggerChecked. A null other is ignored.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(EventRow other) {
      if (other == null) {
        return;
      }
      if (other.Position != 0) {
        Position = other.Position;
      }
      if (other.Comment.Length != 0) {
        Comment = other.Comment;
      }
      if (other.IsTriggerChecked != false) {
        IsTriggerChecked = other.IsTriggerChecked;
      }
      switch (other.EventCase) {
        case EventOneofCase.PullOrPlugEvent:
          // If a different member is active, this getter reads null, so a new empty message
          // replaces it through the setter (firing the hooks) before the source is merged in. An
          // existing member of the same kind is merged in place and raises no notification.
          if (PullOrPlugEvent == null) {
            PullOrPlugEvent = new global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugEvent();
          }
          PullOrPlugEvent.MergeFrom(other.PullOrPlugEvent);
          break;
        case EventOneofCase.RackOrStationFaultEvent:
          if (RackOrStationFaultEvent == null) {
            RackOrStationFaultEvent = new global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.RackOrStationFaultEvent();
          }
          RackOrStationFaultEvent.MergeFrom(other.RackOrStationFaultEvent);
          break;
        case EventOneofCase.HardwareInterrupt:
          if (HardwareInterrupt == null) {
            HardwareInterrupt = new global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.HardwareInterrupt();
          }
          HardwareInterrupt.MergeFrom(other.HardwareInterrupt);
          break;
        case EventOneofCase.DiagnosticErrorInterrupt:
          if (DiagnosticErrorInterrupt == null) {
            DiagnosticErrorInterrupt = new global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.DiagnosticErrorInterrupt();
          }
          DiagnosticErrorInterrupt.MergeFrom(other.DiagnosticErrorInterrupt);
          break;
      }

      // Unknown fields from both rows are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands the stream to the library, which calls InternalMergeFrom. Fields already set stay
      // unless the input sets them.
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of the message. A scalar field that appears
    /// more than once keeps its last value, and any unrecognised tag is stored in _unknownFields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Position = input.ReadInt32();
            break;
          }
          case 18: {
            Comment = input.ReadString();
            break;
          }
          case 24: {
            IsTriggerChecked = input.ReadBool();
            break;
          }
          case 34: {
            // A new builder first absorbs the current member when the same case is active, so a
            // sub-message split over several occurrences accumulates. Assigning the builder then
            // replaces whichever member was active.
            global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugEvent subBuilder = new global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugEvent();
            if (eventCase_ == global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow.EventOneofCase.PullOrPlugEvent) {
              subBuilder.MergeFrom(PullOrPlugEvent);
            }
            // ReadMessage reads the length prefix and parses that many bytes into the builder.
            input.ReadMessage(subBuilder);
            // If the builder ends up equal to the stored member, the setter's value check keeps
            // the old instance and fires nothing.
            PullOrPlugEvent = subBuilder;
            break;
          }
          case 42: {
            global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.RackOrStationFaultEvent subBuilder = new global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.RackOrStationFaultEvent();
            if (eventCase_ == global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow.EventOneofCase.RackOrStationFaultEvent) {
              subBuilder.MergeFrom(RackOrStationFaultEvent);
            }
            input.ReadMessage(subBuilder);
            RackOrStationFaultEvent = subBuilder;
            break;
          }
          case 50: {
            global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.HardwareInterrupt subBuilder = new global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.HardwareInterrupt();
            if (eventCase_ == global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow.EventOneofCase.HardwareInterrupt) {
              subBuilder.MergeFrom(HardwareInterrupt);
            }
            input.ReadMessage(subBuilder);
            HardwareInterrupt = subBuilder;
            break;
          }
          case 58: {
            global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.DiagnosticErrorInterrupt subBuilder = new global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.DiagnosticErrorInterrupt();
            if (eventCase_ == global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow.EventOneofCase.DiagnosticErrorInterrupt) {
              subBuilder.MergeFrom(DiagnosticErrorInterrupt);
            }
            input.ReadMessage(subBuilder);
            DiagnosticErrorInterrupt = subBuilder;
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
