/*
 * Holds one channel event as a protobuf message of thirteen scalar fields: two ints, three uints,
 * two enums and six strings. Each setter raises PropertyChanged, but only when the value actually
 * changes, so bound views can follow edits. Writing goes from WriteTo through InternalWriteTo, and
 * reading goes from MergeFrom(CodedInputStream) through InternalMergeFrom. Both skip fields still
 * at their default of zero or empty string, and both keep any unrecognised tags in _unknownFields
 * so they survive a round trip. Clone, Equals, GetHashCode, CalculateSize and both MergeFrom paths
 * each walk the same field list, so a new field must be added to every one of them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {
  #region Messages
  /// <summary>
  /// Implements IBufferMessage so the library's context-based reader and writer call
  /// InternalMergeFrom and InternalWriteTo directly, and implements INotifyPropertyChanged, which
  /// is raised from the property setters.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ChannelEvent : pb::IMessage<ChannelEvent>
      , pb::IBufferMessage
      , global::System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// The factory gives the parser a fresh, empty instance for each parse, which is then filled
    /// through the MergeFrom path.
    /// </summary>
    private static readonly pb::MessageParser<ChannelEvent> _parser = new pb::MessageParser<ChannelEvent>(() => new ChannelEvent());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, which is why every user of it
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ChannelEvent> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Picks the fourth entry of the file descriptor's message list by position, so reordering
      // messages in the schema would change which descriptor this returns.
      get { return global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventsObjectModelReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 1;
    private int id_;

    /// <summary>Field number for the "Position" field.</summary>
    public const int PositionFieldNumber = 2;
    private int position_;

    /// <summary>Field number for the "Comment" field.</summary>
    public const int CommentFieldNumber = 3;
    /// <summary>
    /// String fields start as "" rather than null. This lets the Length checks in GetHashCode,
    /// CalculateSize, InternalWriteTo and MergeFrom run without null tests, and the setters keep
    /// that rule through CheckNotNull.
    /// </summary>
    private string comment_ = "";

    /// <summary>Field number for the "ChannelNumber" field.</summary>
    public const int ChannelNumberFieldNumber = 4;
    private uint channelNumber_;

    /// <summary>Field number for the "ChannelNumberComment" field.</summary>
    public const int ChannelNumberCommentFieldNumber = 5;
    private string channelNumberComment_ = "";

    /// <summary>Field number for the "ErrorType" field.</summary>
    public const int ErrorTypeFieldNumber = 6;
    private uint errorType_;

    /// <summary>Field number for the "ErrorTypeComment" field.</summary>
    public const int ErrorTypeCommentFieldNumber = 7;
    private string errorTypeComment_ = "";

    /// <summary>Field number for the "ExtendedErrorType" field.</summary>
    public const int ExtendedErrorTypeFieldNumber = 8;
    private uint extendedErrorType_;

    /// <summary>Field number for the "ExtendedErrorTypeComment" field.</summary>
    public const int ExtendedErrorTypeCommentFieldNumber = 9;
    private string extendedErrorTypeComment_ = "";

    /// <summary>Field number for the "Severity" field.</summary>
    public const int SeverityFieldNumber = 10;
    /// <summary>
    /// An enum value of 0 counts as unset here, in the same way as the zero numbers, so it is never
    /// written to the wire.
    /// </summary>
    private global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventSeverity severity_;

    /// <summary>Field number for the "SeverityComment" field.</summary>
    public const int SeverityCommentFieldNumber = 11;
    private string severityComment_ = "";

    /// <summary>Field number for the "Direction" field.</summary>
    public const int DirectionFieldNumber = 12;
    private global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventDirection direction_;

    /// <summary>Field number for the "DirectionComment" field.</summary>
    public const int DirectionCommentFieldNumber = 13;
    private string directionComment_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChannelEvent() {
    }

    /// <summary>
    /// Copies every field value. Strings are immutable, so sharing their references is enough. The
    /// unknown field set is cloned so the copy does not share it. PropertyChanged subscribers are
    /// not carried over to the copy.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChannelEvent(ChannelEvent other) : this() {
      id_ = other.id_;
      position_ = other.position_;
      comment_ = other.comment_;
      channelNumber_ = other.channelNumber_;
      channelNumberComment_ = other.channelNumberComment_;
      errorType_ = other.errorType_;
      errorTypeComment_ = other.errorTypeComment_;
      extendedErrorType_ = other.extendedErrorType_;
      extendedErrorTypeComment_ = other.extendedErrorTypeComment_;
      severity_ = other.severity_;
      severityComment_ = other.severityComment_;
      direction_ = other.direction_;
      directionComment_ = other.directionComment_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChannelEvent Clone() {
      // Gives a copy that compares equal to this instance through Equals but raises no events to
      // this instance's handlers.
      return new ChannelEvent(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Id {
      get { return id_; }
      // Assigns and notifies only on a real change, so setting the same value again raises
      // nothing. CallerMemberName supplies "Id" as the property name.
      set {
        if (id_ != value) {
          id_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Position {
      get { return position_; }
      set {
        if (position_ != value) {
          position_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Comment {
      get { return comment_; }
      set {
        // The stored string is never null, so an incoming null fails the ordinal comparison and
        // reaches CheckNotNull, which throws. Assigning null is therefore rejected rather than
        // ignored.
        if (!string.Equals(comment_, value, global::System.StringComparison.Ordinal)) {
          comment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ChannelNumber {
      get { return channelNumber_; }
      set {
        if (channelNumber_ != value) {
          channelNumber_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ChannelNumberComment {
      get { return channelNumberComment_; }
      set {
        if (!string.Equals(channelNumberComment_, value, global::System.StringComparison.Ordinal)) {
          channelNumberComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ErrorType {
      get { return errorType_; }
      set {
        if (errorType_ != value) {
          errorType_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ErrorTypeComment {
      get { return errorTypeComment_; }
      set {
        if (!string.Equals(errorTypeComment_, value, global::System.StringComparison.Ordinal)) {
          errorTypeComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint ExtendedErrorType {
      get { return extendedErrorType_; }
      set {
        if (extendedErrorType_ != value) {
          extendedErrorType_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ExtendedErrorTypeComment {
      get { return extendedErrorTypeComment_; }
      set {
        if (!string.Equals(extendedErrorTypeComment_, value, global::System.StringComparison.Ordinal)) {
          extendedErrorTypeComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventSeverity Severity {
      get { return severity_; }
      set {
        if (severity_ != value) {
          severity_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string SeverityComment {
      get { return severityComment_; }
      set {
        if (!string.Equals(severityComment_, value, global::System.StringComparison.Ordinal)) {
          severityComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventDirection Direction {
      get { return direction_; }
      set {
        if (direction_ != value) {
          direction_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string DirectionComment {
      get { return directionComment_; }
      set {
        if (!string.Equals(directionComment_, value, global::System.StringComparison.Ordinal)) {
          directionComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // A null or an object of another type gives null from the cast, and the typed overload
      // returns false for it.
      return Equals(other as ChannelEvent);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ChannelEvent other) {
      // Order matters: null is rejected first, then the same instance returns true at once before
      // any field is compared.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Id != other.Id) return false;
      if (Position != other.Position) return false;
      // The string inequality operator compares by ordinal value, so two separately built but
      // identical strings count as equal.
      if (Comment != other.Comment) return false;
      if (ChannelNumber != other.ChannelNumber) return false;
      if (ChannelNumberComment != other.ChannelNumberComment) return false;
      if (ErrorType != other.ErrorType) return false;
      if (ErrorTypeComment != other.ErrorTypeComment) return false;
      if (ExtendedErrorType != other.ExtendedErrorType) return false;
      if (ExtendedErrorTypeComment != other.ExtendedErrorTypeComment) return false;
      if (Severity != other.Severity) return false;
      if (SeverityComment != other.SeverityComment) return false;
      if (Direction != other.Direction) return false;
      if (DirectionComment != other.DirectionComment) return false;
      // Two messages with the same known fields still differ if they carry different unrecognised
      // tags.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in each non-default field. For example, Id=5 alone gives
      // 1^5=4. Because XOR cancels itself, Id=7 with Position=7 gives 1, the same hash as an empty
      // message, so hashes can collide where Equals still tells the messages apart.
      int hash = 1;
      if (Id != 0) hash ^= Id.GetHashCode();
      if (Position != 0) hash ^= Position.GetHashCode();
      if (Comment.Length != 0) hash ^= Comment.GetHashCode();
      if (ChannelNumber != 0) hash ^= ChannelNumber.GetHashCode();
      if (ChannelNumberComment.Length != 0) hash ^= ChannelNumberComment.GetHashCode();
      if (ErrorType != 0) hash ^= ErrorType.GetHashCode();
      if (ErrorTypeComment.Length != 0) hash ^= ErrorTypeComment.GetHashCode();
      if (ExtendedErrorType != 0) hash ^= ExtendedErrorType.GetHashCode();
      if (ExtendedErrorTypeComment.Length != 0) hash ^= ExtendedErrorTypeComment.GetHashCode();
      if (Severity != 0) hash ^= Severity.GetHashCode();
      if (SeverityComment.Length != 0) hash ^= SeverityComment.GetHashCode();
      if (Direction != 0) hash ^= Direction.GetHashCode();
      if (DirectionComment.Length != 0) hash ^= DirectionComment.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces a JSON rendering for logs and the debugger display, not the binary wire form.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the library, which calls InternalWriteTo below with a write context.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Id != 0) {
        // Each tag is the field number shifted left three bits, ORed with the wire type. Id is
        // field 1 as a varint (type 0), giving 8. The string Comment is field 3 length-delimited
        // (type 2), giving 26. DirectionComment, field 13, gives 106.
        output.WriteRawTag(8);
        // Fields are written in field-number order, and zero values are left out entirely, so a
        // reader sees a missing field as zero.
        output.WriteInt32(Id);
      }
      if (Position != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Position);
      }
      if (Comment.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Comment);
      }
      if (ChannelNumber != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(ChannelNumber);
      }
      if (ChannelNumberComment.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ChannelNumberComment);
      }
      if (ErrorType != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(ErrorType);
      }
      if (ErrorTypeComment.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(ErrorTypeComment);
      }
      if (ExtendedErrorType != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(ExtendedErrorType);
      }
      if (ExtendedErrorTypeComment.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(ExtendedErrorTypeComment);
      }
      if (Severity != 0) {
        output.WriteRawTag(80);
        // The enum is written as its integer value in varint form, under tag 80 for field 10.
        output.WriteEnum((int) Severity);
      }
      if (SeverityComment.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(SeverityComment);
      }
      if (Direction != 0) {
        output.WriteRawTag(96);
        output.WriteEnum((int) Direction);
      }
      if (DirectionComment.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(DirectionComment);
      }
      if (_unknownFields != null) {
        // Unrecognised tags that were read earlier are written back after the known fields, which
        // keeps them through a parse-and-write round trip.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Mirrors InternalWriteTo field by field and must stay in step with it. Each field adds one
      // tag byte, because every field number up to 15 fits in one varint byte. For example, Id=300
      // adds 1+2=3 bytes, and Comment "abc" adds 1+1+3=5, counting the tag, the length prefix and
      // the text.
      int size = 0;
      if (Id != 0) {
        // A negative Id or Position is sized as a ten-byte varint under the standard int32
        // encoding, so Id=-1 adds 11 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
      }
      if (Position != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Position);
      }
      if (Comment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Comment);
      }
      if (ChannelNumber != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChannelNumber);
      }
      if (ChannelNumberComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ChannelNumberComment);
      }
      if (ErrorType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ErrorType);
      }
      if (ErrorTypeComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorTypeComment);
      }
      if (ExtendedErrorType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ExtendedErrorType);
      }
      if (ExtendedErrorTypeComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ExtendedErrorTypeComment);
      }
      if (Severity != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Severity);
      }
      if (SeverityComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SeverityComment);
      }
      if (Direction != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Direction);
      }
      if (DirectionComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DirectionComment);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ChannelEvent other) {
      if (other == null) {
        return;
      }
      if (other.Id != 0) {
        Id = other.Id;
      }
      if (other.Position != 0) {
        Position = other.Position;
      }
      if (other.Comment.Length != 0) {
        Comment = other.Comment;
      }
      if (other.ChannelNumber != 0) {
        ChannelNumber = other.ChannelNumber;
      }
      if (other.ChannelNumberComment.Length != 0) {
        ChannelNumberComment = other.ChannelNumberComment;
      }
      if (other.ErrorType != 0) {
        ErrorType = other.ErrorType;
      }
      if (other.ErrorTypeComment.Length != 0) {
        ErrorTypeComment = other.ErrorTypeComment;
      }
      if (other.ExtendedErrorType != 0) {
        ExtendedErrorType = other.ExtendedErrorType;
      }
      if (other.ExtendedErrorTypeComment.Length != 0) {
        ExtendedErrorTypeComment = other.ExtendedErrorTypeComment;
      }
      if (other.Severity != 0) {
        Severity = other.Severity;
      }
      if (other.SeverityComment.Length != 0) {
        SeverityComment = other.SeverityComment;
      }
      if (other.Direction != 0) {
        Direction = other.Direction;
      }
      if (other.DirectionComment.Length != 0) {
        DirectionComment = other.DirectionComment;
      }
      // Unknown fields from both sides are combined rather than replaced, and stay null if both
      // were null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // The library calls InternalMergeFrom below with a parse context, merging into the current
      // values rather than resetting them first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Fields are applied in the
      // order they arrive on the wire.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not matched exactly is kept here. That includes a known field number sent
            // with an unexpected wire type, such as tag 10 for field 1 as length-delimited.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a field appears more than once in the input, the last value read wins, and each
            // assignment raises PropertyChanged when the value differs.
            Id = input.ReadInt32();
            break;
          }
          case 16: {
            Position = input.ReadInt32();
            break;
          }
          case 26: {
            // Goes through the Comment setter, so a string read from the stream is compared
            // ordinally and only raises an event when it differs from the current text.
            Comment = input.ReadString();
            break;
          }
          case 32: {
            ChannelNumber = input.ReadUInt32();
            break;
          }
          case 42: {
            ChannelNumberComment = input.ReadString();
            break;
          }
          case 48: {
            ErrorType = input.ReadUInt32();
            break;
          }
          case 58: {
            ErrorTypeComment = input.ReadString();
            break;
          }
          case 64: {
            ExtendedErrorType = input.ReadUInt32();
            break;
          }
          case 74: {
            ExtendedErrorTypeComment = input.ReadString();
            break;
          }
          case 80: {
            // The integer read from the wire is cast without any check, so a number with no named
            // member is kept as is and written back unchanged.
            Severity = (global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventSeverity) input.ReadEnum();
            break;
          }
          case 90: {
            SeverityComment = input.ReadString();
            break;
          }
          case 96: {
            // Like Severity, an unnamed Direction number is stored as is rather than being mapped
            // to a default.
            Direction = (global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventDirection) input.ReadEnum();
            break;
          }
          case 106: {
            DirectionComment = input.ReadString();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Raised from each setter on a real value change, including changes made during MergeFrom and
    /// parsing.
    /// </summary>
    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    private void NotifyPropertyChanged([global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
      // Copying the handler to a local first means an unsubscribe on another thread between the
      // null check and the call cannot lead to invoking null.
      global::System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null) {
        handler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }
  }

  #endregion

}

#endregion Designer generated code
