/*
 * Defines two event messages, one for pulling or plugging a module and one for a rack or station
 * fault, that serialize in the protobuf wire format and can be fired at a simulated controller
 * through an ICompact object. Each class holds a numeric address, an action or fault kind, and two
 * free-text comments. Property setters raise PropertyChanged only when a value really changes, and
 * parsing and MergeFrom both go through those setters, so listeners also see events while a
 * message is being read. Serialization writes only non-default fields and keeps unrecognized
 * fields so they are written back out. Trigger maps the stored kind to the controller's type,
 * calls the controller, and maps its nullable result to a TriggerResultCode.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {

  #region Messages
  /// <summary>
  /// Represents a pull or plug event.
  /// </summary>
  public sealed class PullOrPlugEvent : pb::IMessage<PullOrPlugEvent>, pb::IMessage, global::System.IEquatable<PullOrPlugEvent>, pb::IDeepCloneable<PullOrPlugEvent>, pb::IBufferMessage, global::System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// Shared by all parsing of this type: the factory supplies an empty instance, which the parser
    /// then fills through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<PullOrPlugEvent> _parser = new pb::MessageParser<PullOrPlugEvent>(() => new PullOrPlugEvent());
    /// <summary>
    /// Stays null until an unrecognized field is read or merged in, which is why every use below
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PullOrPlugEvent> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 selects the first message type in the file descriptor held by
      // EventsObjectModelReflection; RackOrStationFaultEvent uses index 1.
      get { return global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventsObjectModelReflection.Descriptor.MessageTypes[0]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PullOrPlugEvent() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PullOrPlugEvent(PullOrPlugEvent other) : this() {
      laddr_ = other.laddr_;
      laddrComment_ = other.laddrComment_;
      action_ = other.action_;
      actionComment_ = other.actionComment_;
      // The unknown fields get their own copy, so changing them on the clone leaves the source
      // message unchanged.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PullOrPlugEvent Clone() {
      return new PullOrPlugEvent(this);
    }

    /// <summary>Field number for the "laddr" field.</summary>
    public const int LaddrFieldNumber = 1;
    private uint laddr_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Laddr {
      get { return laddr_; }
      set {
        // Returning early on an equal value keeps PropertyChanged from firing for assignments that
        // change nothing.
        if (laddr_ == value) {
          return;
        }
        laddr_ = value;
        RaisePropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Laddr)));
      }
    }

    /// <summary>Field number for the "laddr_comment" field.</summary>
    public const int LaddrCommentFieldNumber = 2;
    private string laddrComment_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string LaddrComment {
      get { return laddrComment_; }
      set {
        if (string.Equals(laddrComment_, value, global::System.StringComparison.Ordinal)) {
          return;
        }
        // The equality check above cannot match null, because the field starts as "" and only
        // takes checked values, so assigning null always reaches this call and throws
        // ArgumentNullException.
        laddrComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        RaisePropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(LaddrComment)));
      }
    }

    /// <summary>Field number for the "action" field.</summary>
    public const int ActionFieldNumber = 3;
    /// <summary>
    /// Holds the enum's zero value until it is set; that zero value is treated as "not set" when
    /// writing, hashing and merging.
    /// </summary>
    private global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugAction action_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugAction Action {
      get { return action_; }
      set {
        if (action_ == value) {
          return;
        }
        action_ = value;
        RaisePropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Action)));
      }
    }

    /// <summary>Field number for the "action_comment" field.</summary>
    public const int ActionCommentFieldNumber = 4;
    private string actionComment_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ActionComment {
      get { return actionComment_; }
      set {
        if (string.Equals(actionComment_, value, global::System.StringComparison.Ordinal)) {
          return;
        }
        actionComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        RaisePropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(ActionComment)));
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The "as" cast gives null for any object of another type, and the typed overload returns
      // false for null.
      return Equals(other as PullOrPlugEvent);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PullOrPlugEvent other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares every known field and then the unknown fields, so two messages are equal only if
      // they would write the same content.
      if (Laddr != other.Laddr) return false;
      if (LaddrComment != other.LaddrComment) return false;
      if (Action != other.Action) return false;
      if (ActionComment != other.ActionComment) return false;
      // The static object.Equals returns true when both sets are null, so two messages with no
      // unknown fields still compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Fields still at their default are left out of the hash, which keeps it consistent with
      // Equals; for example, two messages that differ only in setting Laddr to 0 and not setting
      // it have the same hash.
      int hash = 1;
      if (Laddr != 0) hash ^= Laddr.GetHashCode();
      if (LaddrComment.Length != 0) hash ^= LaddrComment.GetHashCode();
      if (Action != 0) hash ^= Action.GetHashCode();
      if (ActionComment.Length != 0) hash ^= ActionComment.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Gives a JSON-like text for logging and debugging, not a format meant to be parsed back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below, which does the actual encoding.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is field 1 with wire type 0 (varint), since (1 << 3) | 0 = 8; a zero address is not
      // written at all.
      if (Laddr != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Laddr);
      }
      if (LaddrComment.Length != 0) {
        // Tag 18 is field 2 with wire type 2 (length-delimited): (2 << 3) | 2 = 18.
        output.WriteRawTag(18);
        output.WriteString(LaddrComment);
      }
      if (Action != 0) {
        // Tag 24 is field 3 as a varint; the enum is written as its underlying int value.
        output.WriteRawTag(24);
        output.WriteEnum((int) Action);
      }
      if (ActionComment.Length != 0) {
        // Tag 34 is field 4, length-delimited, so the string is written with a byte-length prefix.
        output.WriteRawTag(34);
        output.WriteString(ActionComment);
      }
      if (_unknownFields != null) {
        // Unrecognized fields are written after the known ones, so a message read and then written
        // again keeps them.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Laddr != 0) {
        // The 1 is the one-byte tag; for example, Laddr = 300 needs a 2-byte varint, so this field
        // adds 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Laddr);
      }
      if (LaddrComment.Length != 0) {
        // ComputeStringSize includes the length prefix, so "abc" counts 1 + 3 bytes, and with the
        // tag the field adds 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(LaddrComment);
      }
      if (Action != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Action);
      }
      if (ActionComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ActionComment);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PullOrPlugEvent other) {
      // A null source is ignored rather than treated as an error.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite, so a merge can never reset a field back to 0 or
      // "".
      if (other.Laddr != 0) {
        Laddr = other.Laddr;
      }
      if (other.LaddrComment.Length != 0) {
        LaddrComment = other.LaddrComment;
      }
      if (other.Action != 0) {
        Action = other.Action;
      }
      if (other.ActionComment.Length != 0) {
        ActionComment = other.ActionComment;
      }
      // Combines both sets of unrecognized fields; the result may stay null when neither side has
      // any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls back into InternalMergeFrom below to parse the fields.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current message's length limit, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number sent with a different wire
            // type, is kept in _unknownFields rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // If the same field appears more than once in the input, each later value overwrites the
          // earlier one through the setter.
          case 8: {
            Laddr = input.ReadUInt32();
            break;
          }
          case 18: {
            LaddrComment = input.ReadString();
            break;
          }
          case 24: {
            // The cast does not check the number, so a value with no matching member is stored as
            // is; Trigger later rejects it.
            Action = (global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugAction) input.ReadEnum();
            break;
          }
          case 34: {
            ActionComment = input.ReadString();
            break;
          }
        }
      }
    }
    /// <summary>
    /// Raised by every setter in this class on a real change, including during parsing and
    /// MergeFrom.
    /// </summary>
    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Sends this event to the controller and reports the outcome as a TriggerResultCode; failures
    /// reported by the controller come back as codes, not exceptions.
    /// </summary>
    public TriggerResultCode Trigger(global::PlcSim.Interproc.ICompact compact) {
      // Convert(Action) runs before the controller is called, so an unsupported action throws
      // without reaching it; the cast to ushort keeps only the low 16 bits outside a checked
      // context, so an address of 65537 is sent as 1.
      Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Result? result = compact.TriggerPullOrPlug((ushort)Laddr, Convert(Action));
      return Convert(result);
    }

    private TriggerResultCode Convert(Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Result? result) {
      // A missing result from the controller is reported as a general error.
      if(result is null) return TriggerResultCode.GeneralError;
      switch(result.Value) {
        case Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Result.Success: return TriggerResultCode.Success;
        case Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Result.Error_General: return TriggerResultCode.GeneralError;
        case Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Result.Error_UnknownLaddr: return TriggerResultCode.UnknownLaddr;
        case Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Result.Error_UnsupportedEvent: return TriggerResultCode.UnsupportedEvent;
        case Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Result.Error_AlreadyInTargetState: return TriggerResultCode.AlreadyInTargetState;
        // Any result value not listed above also becomes GeneralError, so callers always get a
        // defined code.
        default: return TriggerResultCode.GeneralError;
      }
    }
    /// <summary>
    /// Maps each of the four listed actions to its controller counterpart, one to one.
    /// </summary>
    private static Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Type Convert(PullOrPlugAction action) {
      switch(action) {
        case PullOrPlugAction.Pull: return Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Type.Pull;
        case PullOrPlugAction.Plug: return Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Type.Plug;
        case PullOrPlugAction.PlugErrorRemains: return Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Type.Plug_ErrorRemains;
        case PullOrPlugAction.PlugWrongModule: return Siemens.Welrator.PlcSim.VplcApi.Types.PullOrPlugModuleEvent.Type.Plug_WrongModule;
        // Any other value, including an unlisted number that came from parsing, throws
        // ArgumentException.
        default: throw new System.ArgumentException($"Unsupported action: {action}");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "3.3.1.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    private void RaisePropertyChanged(global::System.ComponentModel.PropertyChangedEventArgs eventArgs) {
      // Reading the event into a local first means a handler removed after the null check cannot
      // cause a NullReferenceException at the call.
      var eventHandler = this.PropertyChanged;
      eventHandler?.Invoke(this, eventArgs);
    }
  }

  /// <summary>
  /// Represents a rack or station failure event.
  /// </summary>
  public sealed class RackOrStationFaultEvent : pb::IMessage<RackOrStationFaultEvent>, pb::IMessage, global::System.IEquatable<RackOrStationFaultEvent>, pb::IDeepCloneable<RackOrStationFaultEvent>, pb::IBufferMessage, global::System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// Same parsing path as PullOrPlugEvent: the factory creates an empty message that the parser
    /// fills through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<RackOrStationFaultEvent> _parser = new pb::MessageParser<RackOrStationFaultEvent>(() => new RackOrStationFaultEvent());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RackOrStationFaultEvent> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 selects the second message type in the descriptor held by
      // EventsObjectModelReflection.
      get { return global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventsObjectModelReflection.Descriptor.MessageTypes[1]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RackOrStationFaultEvent() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RackOrStationFaultEvent(RackOrStationFaultEvent other) : this() {
      laddr_ = other.laddr_;
      laddrComment_ = other.laddrComment_;
      faultType_ = other.faultType_;
      faultTypeComment_ = other.faultTypeComment_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RackOrStationFaultEvent Clone() {
      return new RackOrStationFaultEvent(this);
    }

    /// <summary>Field number for the "laddr" field.</summary>
    public const int LaddrFieldNumber = 1;
    private uint laddr_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Laddr {
      get { return laddr_; }
      set {
        if (laddr_ == value) {
          return;
        }
        laddr_ = value;
        RaisePropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Laddr)));
      }
    }

    /// <summary>Field number for the "laddr_comment" field.</summary>
    public const int LaddrCommentFieldNumber = 2;
    private string laddrComment_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string LaddrComment {
      get { return laddrComment_; }
      set {
        if (string.Equals(laddrComment_, value, global::System.StringComparison.Ordinal)) {
          return;
        }
        // Throws ArgumentNullException on null; the ordinal check above means an equal string
        // raises no event.
        laddrComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        RaisePropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(LaddrComment)));
      }
    }

    /// <summary>Field number for the "fault_type" field.</summary>
    public const int FaultTypeFieldNumber = 3;
    /// <summary>
    /// Its zero value counts as "not set" and is skipped when writing, hashing and merging.
    /// </summary>
    private global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.FaultType faultType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.FaultType FaultType {
      get { return faultType_; }
      set {
        if (faultType_ == value) {
          return;
        }
        faultType_ = value;
        RaisePropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(FaultType)));
      }
    }

    /// <summary>Field number for the "fault_type_comment" field.</summary>
    public const int FaultTypeCommentFieldNumber = 4;
    private string faultTypeComment_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FaultTypeComment {
      get { return faultTypeComment_; }
      set {
        if (string.Equals(faultTypeComment_, value, global::System.StringComparison.Ordinal)) {
          return;
        }
        faultTypeComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        RaisePropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(FaultTypeComment)));
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as RackOrStationFaultEvent);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RackOrStationFaultEvent other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // All four known fields and the unknown fields must match for two messages to be equal.
      if (Laddr != other.Laddr) return false;
      if (LaddrComment != other.LaddrComment) return false;
      if (FaultType != other.FaultType) return false;
      if (FaultTypeComment != other.FaultTypeComment) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // The hash is XOR-ed only over non-default fields, matching how they are written.
      int hash = 1;
      if (Laddr != 0) hash ^= Laddr.GetHashCode();
      if (LaddrComment.Length != 0) hash ^= LaddrComment.GetHashCode();
      if (FaultType != 0) hash ^= FaultType.GetHashCode();
      if (FaultTypeComment.Length != 0) hash ^= FaultTypeComment.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Laddr != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Laddr);
      }
      if (LaddrComment.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(LaddrComment);
      }
      // Tag 24 again means field 3 as a varint; the fault kind is written as its int value.
      if (FaultType != 0) {
        output.WriteRawTag(24);
        output.WriteEnum((int) FaultType);
      }
      if (FaultTypeComment.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(FaultTypeComment);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Laddr != 0) {
        // For example, Laddr = 5 fits in a 1-byte varint, so the field adds 2 bytes with its tag.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Laddr);
      }
      if (LaddrComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(LaddrComment);
      }
      if (FaultType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FaultType);
      }
      if (FaultTypeComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FaultTypeComment);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RackOrStationFaultEvent other) {
      if (other == null) {
        return;
      }
      // As in PullOrPlugEvent, zero and empty source values never overwrite this message's values.
      if (other.Laddr != 0) {
        Laddr = other.Laddr;
      }
      if (other.LaddrComment.Length != 0) {
        LaddrComment = other.LaddrComment;
      }
      if (other.FaultType != 0) {
        FaultType = other.FaultType;
      }
      if (other.FaultTypeComment.Length != 0) {
        FaultTypeComment = other.FaultTypeComment;
      }
      // Merges the two unknown-field sets so neither side's unrecognized data is lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognized tags are kept here so they are written back out by InternalWriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Laddr = input.ReadUInt32();
            break;
          }
          case 18: {
            LaddrComment = input.ReadString();
            break;
          }
          case 24: {
            // The read number is cast without checking; Convert(FaultType) throws for values it
            // does not list.
            FaultType = (global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.FaultType) input.ReadEnum();
            break;
          }
          case 34: {
            FaultTypeComment = input.ReadString();
            break;
          }
        }
      }
    }
    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Fires a rack or station fault, or a return from one, on the controller for this address and
    /// reports the mapped result.
    /// </summary>
    public TriggerResultCode Trigger(global::PlcSim.Interproc.ICompact compact) {
      // The fault kind is converted before the call, so an unsupported kind throws first; Laddr is
      // narrowed to ushort just as in PullOrPlugEvent.
      Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Result? result = compact.TriggerRackOrStationFailure((ushort)Laddr, Convert(FaultType));
      return Convert(result);
    }

    private TriggerResultCode Convert(Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Result? result) {
      // A null result from the controller maps to GeneralError.
      if(result is null) return TriggerResultCode.GeneralError;
      switch(result.Value) {
        case Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Result.Success: return TriggerResultCode.Success;
        case Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Result.Error_General: return TriggerResultCode.GeneralError;
        case Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Result.Error_UnknownLaddr: return TriggerResultCode.UnknownLaddr;
        // This result code exists only for this event type; PullOrPlugEvent maps UnsupportedEvent
        // instead.
        case Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Result.Error_NotDistributedDevice: return TriggerResultCode.NotDistributedDevice;
        case Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Result.Error_AlreadyInTargetState: return TriggerResultCode.AlreadyInTargetState;
        default: return TriggerResultCode.GeneralError;
      }
    }
    /// <summary>
    /// Fault maps to the controller's Fail and Return maps to Return.
    /// </summary>
    private static Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Type Convert(FaultType type) {
      switch(type) {
        case FaultType.Fault: return Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Type.Fail;
        case FaultType.Return: return Siemens.Welrator.PlcSim.VplcApi.Types.RackOrStationFailureEvent.Type.Return;
        // Any other value, such as an unlisted number read from the wire, throws
        // ArgumentException.
        default: throw new System.ArgumentException($"Unsupported fault type: {type}");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "3.3.1.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    private void RaisePropertyChanged(global::System.ComponentModel.PropertyChangedEventArgs eventArgs) {
      // Copying the handler before invoking avoids a race with unsubscribing between the null
      // check and the call.
      var eventHandler = this.PropertyChanged;
      eventHandler?.Invoke(this, eventArgs);
    }
  }

  #endregion

}

#endregion Designer generated code
#endregion Messages
