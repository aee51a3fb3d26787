/*
 * Holds one hardware interrupt as a protobuf message: an address, a channel and a type, each an
 * unsigned number with a free text comment beside it. Instances come from Parser or MergeFrom, and
 * both route every field through the property setters, so PropertyChanged fires for each value
 * that actually changes. Serialization writes only fields that differ from zero or the empty
 * string, and keeps any unrecognized input in an unknown field set. Trigger narrows the three
 * numbers, sends them to an ICompact and turns the nullable answer into a TriggerResultCode
 * through Convert.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {

  #region Messages
  public sealed class HardwareInterrupt : pb::IMessage<HardwareInterrupt>
      , pb::IBufferMessage
      , global::System.ComponentModel.INotifyPropertyChanged {
    /// <summary>
    /// A single static parser serves every parse, and its factory hands each parse a fresh empty
    /// instance to fill.
    /// </summary>
    private static readonly pb::MessageParser<HardwareInterrupt> _parser = new pb::MessageParser<HardwareInterrupt>(() => new HardwareInterrupt());
    /// <summary>
    /// Stays null until input carries a tag the parse switch does not handle. Clone, equality,
    /// hashing, writing, size and merge all carry these fields along.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<HardwareInterrupt> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 must match this message's position in the message list of the reflection
      // descriptor.
      get { return global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventsObjectModelReflection.Descriptor.MessageTypes[2]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get { return Descriptor; }
    }
    
    #region Constructors
    [global::System.Diagnostics.DebuggerNonUserCode]
    public HardwareInterrupt() {
    }

    /// <summary>
    /// Copies the backing fields directly, so the copy raises no PropertyChanged and gets none of
    /// the source's subscribers. The unknown fields are cloned rather than shared.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    public HardwareInterrupt(HardwareInterrupt other) : this() {
      laddr_ = other.laddr_;
      laddrComment_ = other.laddrComment_;
      iChannel_ = other.iChannel_;
      iChannelComment_ = other.iChannelComment_;
      type_ = other.type_;
      typeComment_ = other.typeComment_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public HardwareInterrupt Clone() {
      return new HardwareInterrupt(this);
    }
    #endregion

    /// <summary>Field number for the "laddr" field.</summary>
    public const int LaddrFieldNumber = 1;
    private uint laddr_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint Laddr {
      get { return laddr_; }
      set {
        // The comparison comes first so that assigning the current value raises no event.
        if (laddr_ != value) {
          laddr_ = value;
          Notify(PropertyChangedEventArgsCache.Laddr);
        }
      }
    }
    /// <summary>Field number for the "laddr_comment" field.</summary>
    public const int LaddrCommentFieldNumber = 2;
    private string laddrComment_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    public string LaddrComment {
      get { return laddrComment_; }
      set {
        // Ordinal comparison means a change in case alone still counts as a change. A null value
        // never equals the non-null field, so it reaches CheckNotNull, which throws and leaves the
        // field as it was.
        if (!string.Equals(laddrComment_, value, global::System.StringComparison.Ordinal)) {
          laddrComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          Notify(PropertyChangedEventArgsCache.LaddrComment);
        }
      }
    }
    /// <summary>Field number for the "i_channel" field.</summary>
    public const int IChannelFieldNumber = 3;
    private uint iChannel_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint IChannel {
      get { return iChannel_; }
      set {
        if (iChannel_ != value) {
          iChannel_ = value;
          Notify(PropertyChangedEventArgsCache.IChannel);
        }
      }
    }
    /// <summary>Field number for the "i_channel_comment" field.</summary>
    public const int IChannelCommentFieldNumber = 4;
    private string iChannelComment_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    public string IChannelComment {
      get { return iChannelComment_; }
      set {
        if (!string.Equals(iChannelComment_, value, global::System.StringComparison.Ordinal)) {
          iChannelComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          Notify(PropertyChangedEventArgsCache.IChannelComment);
        }
      }
    }
    /// <summary>Field number for the "type" field.</summary>
    public const int TypeFieldNumber = 5;
    private uint type_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    public uint Type {
      get { return type_; }
      set {
        if (type_ != value) {
          type_ = value;
          Notify(PropertyChangedEventArgsCache.Type);
        }
      }
    }
    /// <summary>Field number for the "type_comment" field.</summary>
    public const int TypeCommentFieldNumber = 6;
    private string typeComment_ = "";

    [global::System.Diagnostics.DebuggerNonUserCode]
    public string TypeComment {
      get { return typeComment_; }
      set {
        if (!string.Equals(typeComment_, value, global::System.StringComparison.Ordinal)) {
          typeComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          Notify(PropertyChangedEventArgsCache.TypeComment);
        }
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      return Equals(other as HardwareInterrupt);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(HardwareInterrupt other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The string checks use the == operator, which compares by ordinal content, not by
      // reference.
      if (Laddr != other.Laddr) return false;
      if (LaddrComment != other.LaddrComment) return false;
      if (IChannel != other.IChannel) return false;
      if (IChannelComment != other.IChannelComment) return false;
      if (Type != other.Type) return false;
      if (TypeComment != other.TypeComment) return false;
      // The static object Equals returns true when both sides are null, so two messages that never
      // saw an unknown field compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // The hash starts at 1, and only non-default fields are XORed in, the same rule the writer
      // uses. An all-default message therefore hashes to 1.
      int hash = 1;
      if (Laddr != 0) hash ^= Laddr.GetHashCode();
      if (LaddrComment.Length != 0) hash ^= LaddrComment.GetHashCode();
      if (IChannel != 0) hash ^= IChannel.GetHashCode();
      if (IChannelComment.Length != 0) hash ^= IChannelComment.GetHashCode();
      if (Type != 0) hash ^= Type.GetHashCode();
      if (TypeComment.Length != 0) hash ^= TypeComment.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left by three, ORed with the wire type: 8 = 1<<3|0 is
      // a varint, 18 = 2<<3|2 is length-delimited. Fields go out in number order, and zero or
      // empty values are skipped.
      if (Laddr != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(Laddr);
      }
      if (LaddrComment.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(LaddrComment);
      }
      if (IChannel != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(IChannel);
      }
      if (IChannelComment.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(IChannelComment);
      }
      if (Type != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(Type);
      }
      if (TypeComment.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(TypeComment);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Each present field costs one tag byte, since every tag here is below 128, plus its value
      // size. For example, Laddr = 300 needs a two-byte varint, so it adds 3. String sizes include
      // their length prefix.
      int size = 0;
      if (Laddr != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Laddr);
      }
      if (LaddrComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(LaddrComment);
      }
      if (IChannel != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(IChannel);
      }
      if (IChannelComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(IChannelComment);
      }
      if (Type != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Type);
      }
      if (TypeComment.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TypeComment);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(HardwareInterrupt other) {
      // A null source is a no-op. Only non-default values overwrite, so a zero or empty field in
      // the source can never clear a field here. Assignments go through the setters and raise
      // notifications.
      if (other == null) {
        return;
      }
      if (other.Laddr != 0) {
        Laddr = other.Laddr;
      }
      if (other.LaddrComment.Length != 0) {
        LaddrComment = other.LaddrComment;
      }
      if (other.IChannel != 0) {
        IChannel = other.IChannel;
      }
      if (other.IChannelComment.Length != 0) {
        IChannelComment = other.IChannelComment;
      }
      if (other.Type != 0) {
        Type = other.Type;
      }
      if (other.TypeComment.Length != 0) {
        TypeComment = other.TypeComment;
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop. A field that appears twice
      // keeps its last value.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not listed, including a known field number sent with an unexpected wire
            // type, is kept as an unknown field instead of being dropped.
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
            IChannel = input.ReadUInt32();
            break;
          }
          case 34: {
            IChannelComment = input.ReadString();
            break;
          }
          case 40: {
            Type = input.ReadUInt32();
            break;
          }
          case 50: {
            TypeComment = input.ReadString();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Raised only through Notify, which means only from the property setters.
    /// </summary>
    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "3.3.1.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    private void Notify(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
    {
        // The handler is copied to a local first, so an unsubscribe between the null check and the
        // call cannot cause a null invocation.
        global::System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null)
            handler(this, eventArgs);
    }

    public TriggerResultCode Trigger(global::PlcSim.Interproc.ICompact compact) {
      // In the default unchecked context the casts keep only the low bits: Laddr keeps 16 bits,
      // and IChannel and Type keep 8 each. For example, Laddr 70000 is sent as 4464, and IChannel
      // 300 is sent as 44.
      var result = compact.TriggerHardwareInterrupt((ushort)Laddr, (byte)IChannel, (byte)Type);
      return Convert(result);
    }
    public TriggerResultCode Convert(global::System.Nullable<global::Siemens.Welrator.PlcSim.VplcApi.Types.HardwareInterruptEvent.Result> result) {
      // A null result from the call maps to GeneralError.
      if (result == null) {
        return TriggerResultCode.GeneralError;
      }
      // Each of the four listed results maps to its matching TriggerResultCode.
      switch (result.Value) {
	      case global::Siemens.Welrator.PlcSim.VplcApi.Types.HardwareInterruptEvent.Result.Success:
	        return TriggerResultCode.Success;
	      case global::Siemens.Welrator.PlcSim.VplcApi.Types.HardwareInterruptEvent.Result.Error_General:
	        return TriggerResultCode.GeneralError;
	      case global::Siemens.Welrator.PlcSim.VplcApi.Types.HardwareInterruptEvent.Result.Error_UnknownLaddr:
	        return TriggerResultCode.UnknownLaddr;
	      case global::Siemens.Welrator.PlcSim.VplcApi.Types.HardwareInterruptEvent.Result.Error_UnsupportedEvent:
	        return TriggerResultCode.UnsupportedEvent;
      }
	    // Any result value not handled in the switch also becomes GeneralError, so callers always
	    // get a code.
	    return TriggerResultCode.GeneralError;
	  }
  }
  #endregion
}
#endregion
