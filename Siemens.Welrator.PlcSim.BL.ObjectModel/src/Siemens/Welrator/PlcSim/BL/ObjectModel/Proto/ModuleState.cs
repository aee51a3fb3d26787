/*
 * Holds a module's error flag and two maintenance flags, each with a comment string, as a protobuf
 * message that also raises PropertyChanged. Each property setter compares the new value with the
 * old one first and notifies only on a real change. Parsing in InternalMergeFrom assigns through
 * those setters, so reading a stream can raise events. CalculateSize tests the same conditions as
 * InternalWriteTo, so both skip the same fields and the computed size matches the bytes written.
 * Tags this message does not handle go into _unknownFields, which is kept through cloning,
 * equality, hashing, sizing, writing and merging.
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
  /// A module's error flag and two maintenance flags, each paired with a comment. A false flag or
  /// empty comment is not written and reads back as default.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ModuleState : pb::IMessage<ModuleState>
      , pb::IBufferMessage
      , global::System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// The parser builds an empty instance with the parameterless constructor and then merges the
    /// input into it.
    /// </summary>
    private static readonly pb::MessageParser<ModuleState> _parser = new pb::MessageParser<ModuleState>(() => new ModuleState());
    /// <summary>
    /// Stays null until an unhandled tag is parsed or merged in. Sizing, writing and hashing check
    /// for null first. Equals compares it with the static object.Equals, so null on both sides
    /// counts as equal.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ModuleState> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 4 must match this message's position in the file descriptor's message list.
      get { return global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventsObjectModelReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    /// <summary>Field number for the "IsError" field.</summary>
    public const int IsErrorFieldNumber = 1;
    private bool isError_;

    /// <summary>Field number for the "ErrorComment" field.</summary>
    public const int ErrorCommentFieldNumber = 2;
    private string errorComment_ = "";

    /// <summary>Field number for the "IsMaintenanceDemanded" field.</summary>
    public const int IsMaintenanceDemandedFieldNumber = 3;
    private bool isMaintenanceDemanded_;

    /// <summary>Field number for the "MaintenanceDemandedComment" field.</summary>
    public const int MaintenanceDemandedCommentFieldNumber = 4;
    /// <summary>
    /// Strings start empty, never null. Hashing, sizing and writing read Length without a null
    /// check.
    /// </summary>
    private string maintenanceDemandedComment_ = "";

    /// <summary>Field number for the "IsMaintenanceRequired" field.</summary>
    public const int IsMaintenanceRequiredFieldNumber = 5;
    private bool isMaintenanceRequired_;

    /// <summary>Field number for the "MaintenanceRequiredComment" field.</summary>
    public const int MaintenanceRequiredCommentFieldNumber = 6;
    private string maintenanceRequiredComment_ = "";

    /// <summary>
    /// Starts with every flag false and every comment empty. This is the same state a zero-length
    /// input parses to.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ModuleState() {
    }

    /// <summary>
    /// Copies the fields directly rather than through the setters, so no PropertyChanged is raised.
    /// The PropertyChanged field itself is never assigned here, so the copy starts with no
    /// subscribers.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ModuleState(ModuleState other) : this() {
      isError_ = other.isError_;
      errorComment_ = other.errorComment_;
      isMaintenanceDemanded_ = other.isMaintenanceDemanded_;
      maintenanceDemandedComment_ = other.maintenanceDemandedComment_;
      isMaintenanceRequired_ = other.isMaintenanceRequired_;
      maintenanceRequiredComment_ = other.maintenanceRequiredComment_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns a new instance made by the copy constructor. The unknown fields are copied with
    /// UnknownFieldSet.Clone rather than shared.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ModuleState Clone() {
      return new ModuleState(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsError {
      get { return isError_; }
      // CallerMemberName fills in "IsError" as the property name, and setting an equal value
      // raises nothing.
      set {
        if (isError_ != value) {
          isError_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ErrorComment {
      get { return errorComment_; }
      set {
        // The comparison is ordinal, so "Fault" and "fault" count as different and the event
        // fires.
        if (!string.Equals(errorComment_, value, global::System.StringComparison.Ordinal)) {
          // Assigning null throws from CheckNotNull unless the value already compares equal, and
          // the old value is kept.
          errorComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsMaintenanceDemanded {
      get { return isMaintenanceDemanded_; }
      set {
        if (isMaintenanceDemanded_ != value) {
          isMaintenanceDemanded_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string MaintenanceDemandedComment {
      get { return maintenanceDemandedComment_; }
      set {
        if (!string.Equals(maintenanceDemandedComment_, value, global::System.StringComparison.Ordinal)) {
          maintenanceDemandedComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsMaintenanceRequired {
      get { return isMaintenanceRequired_; }
      set {
        if (isMaintenanceRequired_ != value) {
          isMaintenanceRequired_ = value;
           NotifyPropertyChanged();
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string MaintenanceRequiredComment {
      get { return maintenanceRequiredComment_; }
      set {
        if (!string.Equals(maintenanceRequiredComment_, value, global::System.StringComparison.Ordinal)) {
          maintenanceRequiredComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
           NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// The "as" cast yields null for any other type, and Equals(ModuleState) then returns false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ModuleState);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ModuleState other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Known fields are compared first and unknown fields last. Two messages that match on all
      // six fields but carry different unknown fields are still unequal.
      if (IsError != other.IsError) return false;
      if (ErrorComment != other.ErrorComment) return false;
      if (IsMaintenanceDemanded != other.IsMaintenanceDemanded) return false;
      if (MaintenanceDemandedComment != other.MaintenanceDemandedComment) return false;
      if (IsMaintenanceRequired != other.IsMaintenanceRequired) return false;
      if (MaintenanceRequiredComment != other.MaintenanceRequiredComment) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Only non-default fields are XORed in, so a field left at its default affects the hash the
      // same way an unset field does.
      int hash = 1;
      // true.GetHashCode() is 1, so IsError alone gives 1 ^ 1 = 0. IsError and
      // IsMaintenanceDemanded both true give 1 ^ 1 ^ 1 = 1, which equals the empty message's hash.
      if (IsError != false) hash ^= IsError.GetHashCode();
      if (ErrorComment.Length != 0) hash ^= ErrorComment.GetHashCode();
      if (IsMaintenanceDemanded != false) hash ^= IsMaintenanceDemanded.GetHashCode();
      if (MaintenanceDemandedComment.Length != 0) hash ^= MaintenanceDemandedComment.GetHashCode();
      if (IsMaintenanceRequired != false) hash ^= IsMaintenanceRequired.GetHashCode();
      if (MaintenanceRequiredComment.Length != 0) hash ^= MaintenanceRequiredComment.GetHashCode();
      // Hashing the unknown fields keeps the hash consistent with Equals, which compares them too.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Gives the JSON form through the protobuf diagnostic formatter, which DebuggerDisplay also
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // The tags are 8, 18 (2 << 3 | 2), 24, 34, 40 and 50. Only true flags are written, always as
      // a single byte.
      if (IsError != false) {
        output.WriteRawTag(8);
        output.WriteBool(IsError);
      }
      if (ErrorComment.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ErrorComment);
      }
      if (IsMaintenanceDemanded != false) {
        output.WriteRawTag(24);
        output.WriteBool(IsMaintenanceDemanded);
      }
      if (MaintenanceDemandedComment.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(MaintenanceDemandedComment);
      }
      if (IsMaintenanceRequired != false) {
        output.WriteRawTag(40);
        output.WriteBool(IsMaintenanceRequired);
      }
      if (MaintenanceRequiredComment.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(MaintenanceRequiredComment);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known ones, in the order they were stored.
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Any change to the write conditions in InternalWriteTo must be made here too, or the size
    /// will not match the bytes written.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (IsError != false) {
        // One tag byte plus a one-byte varint for true.
        size += 1 + 1;
      }
      if (ErrorComment.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so "abc" gives 1 + 3 =
        // 4, plus 1 for the tag, making 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorComment);
      }
      if (IsMaintenanceDemanded != false) {
        size += 1 + 1;
      }
      if (MaintenanceDemandedComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MaintenanceDemandedComment);
      }
      if (IsMaintenanceRequired != false) {
        size += 1 + 1;
      }
      if (MaintenanceRequiredComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MaintenanceRequiredComment);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ModuleState other) {
      // Merging null changes nothing and raises no events.
      if (other == null) {
        return;
      }
      // Flags can only be raised by a merge. A source with IsError false leaves a target's true
      // untouched.
      if (other.IsError != false) {
        IsError = other.IsError;
      }
      // An empty source comment never clears an existing one.
      if (other.ErrorComment.Length != 0) {
        ErrorComment = other.ErrorComment;
      }
      if (other.IsMaintenanceDemanded != false) {
        IsMaintenanceDemanded = other.IsMaintenanceDemanded;
      }
      if (other.MaintenanceDemandedComment.Length != 0) {
        MaintenanceDemandedComment = other.MaintenanceDemandedComment;
      }
      if (other.IsMaintenanceRequired != false) {
        IsMaintenanceRequired = other.IsMaintenanceRequired;
      }
      if (other.MaintenanceRequiredComment.Length != 0) {
        MaintenanceRequiredComment = other.MaintenanceRequiredComment;
      }
      // The other message's unknown fields are added to this one's.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls back into InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reading stops when ReadTag returns 0 at the end of input. Repeated fields keep the last
      // value read, and each assignment may raise PropertyChanged.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // A tag is the field number shifted left by three, OR the wire type. A known field
            // sent with an unexpected wire type, such as tag 10 for field 1, therefore lands here
            // and is kept as unknown.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // Any nonzero varint reads as true.
            IsError = input.ReadBool();
            break;
          }
          case 18: {
            // Reading a string that already equals the current value raises no event, because the
            // setter compares first.
            ErrorComment = input.ReadString();
            break;
          }
          case 24: {
            IsMaintenanceDemanded = input.ReadBool();
            break;
          }
          case 34: {
            MaintenanceDemandedComment = input.ReadString();
            break;
          }
          case 40: {
            IsMaintenanceRequired = input.ReadBool();
            break;
          }
          case 50: {
            MaintenanceRequiredComment = input.ReadString();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Raised once for each property whose value changes, with the property's name.
    /// </summary>
    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    private void NotifyPropertyChanged([global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
      // The handler is copied to a local first, so an unsubscribe between the null check and the
      // call cannot turn it into a null call.
      global::System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null) {
        handler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }
  }

  #endregion

}

#endregion Designer generated code
