/*
 * Builds the Protobuf reflection descriptor for a set of event messages once per process, when the
 * static class is first used. The static constructor decodes an embedded serialized file
 * descriptor and hands it to Google.Protobuf along with the CLR types it describes: four enums and
 * seven message classes, each with its parser and property names. The result is kept in a private
 * static field and exposed read-only through Descriptor. EventRow's four event payloads are
 * declared as one oneof named Event, so a row carries at most one of them at a time.
 */
#pragma warning disable 1591, 0612, 0618, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {

  /// <summary>Holder for reflection information generated from EventsObjectModel.proto</summary>
  public static partial class EventsObjectModelReflection {
    #region Descriptor

    /// <summary>
    /// The CLR runs the static constructor before this getter is first reached, so callers never
    /// see the field before it has been assigned. If that constructor throws, every later access
    /// fails with a TypeInitializationException instead of returning null.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor below. It is not readonly, but no shown code writes
    /// it anywhere else.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the first use of any static member of this class. Everything the
    /// descriptor needs is built here in one step, so there is no partly initialized state to guard
    /// against.
    /// </summary>
    static EventsObjectModelReflection() {
      // The serialized descriptor is stored as short string chunks and joined before base64
      // decoding. A malformed chunk would make FromBase64String throw a FormatException inside the
      // type initializer.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdFdmVudHNPYmplY3RNb2RlbC5wcm90bxIrU2llbWVucy5TaW1hdGljLlBs",
            "Y1NpbS5CTC5PYmplY3RNb2RlbC5Qcm90byKcAQoPUHVsbE9yUGx1Z0V2ZW50",
            "Eg0KBUxhZGRyGAEgASgNEhQKDExhZGRyQ29tbWVudBgCIAEoCRJNCgZBY3Rp",
            "b24YAyABKA4yPS5TaWVtZW5zLlNpbWF0aWMuUGxjU2ltLkJMLk9iamVjdE1v",
            "ZGVsLlByb3RvLlB1bGxPclBsdWdBY3Rpb24SFQoNQWN0aW9uQ29tbWVudBgE",
            "IAEoCSKjAQoXUmFja09yU3RhdGlvbkZhdWx0RXZlbnQSDQoFTGFkZHIYASAB",
            "KA0SFAoMTGFkZHJDb21tZW50GAIgASgJEkkKCUZhdWx0VHlwZRgDIAEoDjI2",
            "LlNpZW1lbnMuU2ltYXRpYy5QbGNTaW0uQkwuT2JqZWN0TW9kZWwuUHJvdG8u",
            "RmF1bHRUeXBlEhgKEEZhdWx0VHlwZUNvbW1lbnQYBCABKAkihgEKEUhhcmR3",
            "YXJlSW50ZXJydXB0Eg0KBUxhZGRyGAEgASgNEhQKDExhZGRyQ29tbWVudBgC",
            "IAEoCRIQCghJQ2hhbm5lbBgDIAEoDRIXCg9JQ2hhbm5lbENvbW1lbnQYBCAB",
            "KAkSDAoEVHlwZRgFIAEoDRITCgtUeXBlQ29tbWVudBgGIAEoCSKtAwoMQ2hh",
            "bm5lbEV2ZW50EgoKAklkGAEgASgFEhAKCFBvc2l0aW9uGAIgASgFEg8KB0Nv",
            "bW1lbnQYAyABKAkSFQoNQ2hhbm5lbE51bWJlchgEIAEoDRIcChRDaGFubmVs",
            "TnVtYmVyQ29tbWVudBgFIAEoCRIRCglFcnJvclR5cGUYBiABKA0SGAoQRXJy",
            "b3JUeXBlQ29tbWVudBgHIAEoCRIZChFFeHRlbmRlZEVycm9yVHlwZRgIIAEo",
            "DRIgChhFeHRlbmRlZEVycm9yVHlwZUNvbW1lbnQYCSABKAkSTAoIU2V2ZXJp",
            "dHkYCiABKA4yOi5TaWVtZW5zLlNpbWF0aWMuUGxjU2ltLkJMLk9iamVjdE1v",
            "ZGVsLlByb3RvLkV2ZW50U2V2ZXJpdHkSFwoPU2V2ZXJpdHlDb21tZW50GAsg",
            "ASgJEk4KCURpcmVjdGlvbhgMIAEoDjI7LlNpZW1lbnMuU2ltYXRpYy5QbGNT",
            "aW0uQkwuT2JqZWN0TW9kZWwuUHJvdG8uRXZlbnREaXJlY3Rpb24SGAoQRGly",
            "ZWN0aW9uQ29tbWVudBgNIAEoCSK6AQoLTW9kdWxlU3RhdGUSDwoHSXNFcnJv",
            "chgBIAEoCBIUCgxFcnJvckNvbW1lbnQYAiABKAkSHQoVSXNNYWludGVuYW5j",
            "ZURlbWFuZGVkGAMgASgIEiIKGk1haW50ZW5hbmNlRGVtYW5kZWRDb21tZW50",
            "GAQgASgJEh0KFUlzTWFpbnRlbmFuY2VSZXF1aXJlZBgFIAEoCBIiChpNYWlu",
            "dGVuYW5jZVJlcXVpcmVkQ29tbWVudBgGIAEoCSKQAgoYRGlhZ25vc3RpY0Vy",
            "cm9ySW50ZXJydXB0Eg0KBUxhZGRyGAEgASgNEhQKDExhZGRyQ29tbWVudBgC",
            "IAEoCRJNCgtNb2R1bGVTdGF0ZRgDIAEoCzI4LlNpZW1lbnMuU2ltYXRpYy5Q",
            "bGNTaW0uQkwuT2JqZWN0TW9kZWwuUHJvdG8uTW9kdWxlU3RhdGUSGgoSTW9k",
            "dWxlU3RhdGVDb21tZW50GAQgASgJEksKCENoYW5uZWxzGAUgAygLMjkuU2ll",
            "bWVucy5TaW1hdGljLlBsY1NpbS5CTC5PYmplY3RNb2RlbC5Qcm90by5DaGFu",
            "bmVsRXZlbnQSFwoPQ2hhbm5lbHNDb21tZW50GAYgASgJItoDCghFdmVudFJv",
            "dxIQCghQb3NpdGlvbhgBIAEoBRIPCgdDb21tZW50GAIgASgJEhgKEElzVHJp",
            "Z2dlckNoZWNrZWQYAyABKAgSVwoPUHVsbE9yUGx1Z0V2ZW50GAQgASgLMjwu",
            "U2llbWVucy5TaW1hdGljLlBsY1NpbS5CTC5PYmplY3RNb2RlbC5Qcm90by5Q",
            "dWxsT3JQbHVnRXZlbnRIABJnChdSYWNrT3JTdGF0aW9uRmF1bHRFdmVudBgF",
            "IAEoCzJELlNpZW1lbnMuU2ltYXRpYy5QbGNTaW0uQkwuT2JqZWN0TW9kZWwu",
            "UHJvdG8uUmFja09yU3RhdGlvbkZhdWx0RXZlbnRIABJbChFIYXJkd2FyZUlu",
            "dGVycnVwdBgGIAEoCzI+LlNpZW1lbnMuU2ltYXRpYy5QbGNTaW0uQkwuT2Jq",
            "ZWN0TW9kZWwuUHJvdG8uSGFyZHdhcmVJbnRlcnJ1cHRIABJpChhEaWFnbm9z",
            "dGljRXJyb3JJbnRlcnJ1cHQYByABKAsyRS5TaWVtZW5zLlNpbWF0aWMuUGxj",
            "U2ltLkJMLk9iamVjdE1vZGVsLlByb3RvLkRpYWdub3N0aWNFcnJvckludGVy",
            "cnVwdEgAQgcKBUV2ZW50KlEKEFB1bGxPclBsdWdBY3Rpb24SCAoEUHVsbBAA",
            "EggKBFBsdWcQARIUChBQbHVnRXJyb3JSZW1haW5zEAISEwoPUGx1Z1dyb25n",
            "TW9kdWxlEAMqIgoJRmF1bHRUeXBlEgkKBUZhdWx0EAASCgoGUmV0dXJuEAEq",
            "TgoNRXZlbnRTZXZlcml0eRILCgdGYWlsdXJlEAASFwoTTWFpbnRlbmFuY2VE",
            "ZW1hbmRlZBABEhcKE01haW50ZW5hbmNlUmVxdWlyZWQQAiosCg5FdmVudERp",
            "cmVjdGlvbhIMCghJbmNvbWluZxAAEgwKCE91dGdvaW5nEAFiBnByb3RvMw=="));
      // FromGeneratedCode parses the decoded bytes and pairs them with the generated classes. The
      // empty dependency array means the schema imports no other proto files. Google.Protobuf
      // matches the enum types and message infos to the descriptor's entries by position, so their
      // order must follow the declaration order in the schema, and each name array must list
      // properties in field order. For example, HardwareInterrupt maps six fields to Laddr through
      // TypeComment. The null arguments mean no nested types or extensions are registered. Only
      // EventRow passes a oneof name, Event, so its last four properties share one case, and
      // setting one clears the others.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugAction), typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.FaultType), typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventSeverity), typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventDirection), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugEvent), global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.PullOrPlugEvent.Parser, new[]{ "Laddr", "LaddrComment", "Action", "ActionComment" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.RackOrStationFaultEvent), global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.RackOrStationFaultEvent.Parser, new[]{ "Laddr", "LaddrComment", "FaultType", "FaultTypeComment" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.HardwareInterrupt), global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.HardwareInterrupt.Parser, new[]{ "Laddr", "LaddrComment", "IChannel", "IChannelComment", "Type", "TypeComment" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.ChannelEvent), global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.ChannelEvent.Parser, new[]{ "Id", "Position", "Comment", "ChannelNumber", "ChannelNumberComment", "ErrorType", "ErrorTypeComment", "ExtendedErrorType", "ExtendedErrorTypeComment", "Severity", "SeverityComment", "Direction", "DirectionComment" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.ModuleState), global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.ModuleState.Parser, new[]{ "IsError", "ErrorComment", "IsMaintenanceDemanded", "MaintenanceDemandedComment", "IsMaintenanceRequired", "MaintenanceRequiredComment" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.DiagnosticErrorInterrupt), global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.DiagnosticErrorInterrupt.Parser, new[]{ "Laddr", "LaddrComment", "ModuleState", "ModuleStateComment", "Channels", "ChannelsComment" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow), global::Siemens.Welrator.PlcSim.BL.ObjectModel.Proto.EventRow.Parser, new[]{ "Position", "Comment", "IsTriggerChecked", "PullOrPlugEvent", "RackOrStationFaultEvent", "HardwareInterrupt", "DiagnosticErrorInterrupt" }, new[]{ "Event" }, null, null, null)
          }));
    }

    #endregion
  }
}
#endregion Designer generated code
