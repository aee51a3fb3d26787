/*
 * Lists the outcomes a trigger request can report as a protobuf-generated enum, with Success at
 * zero and each failure case numbered after it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {

  #region Enums
  /// <summary>
  /// Result codes of the trigger task
  /// </summary>
  public enum TriggerResultCode {
    /// <summary>
    /// Zero is the C# default for any enum, so an unset result reads as Success.
    /// </summary>
    Success = 0,
    AlreadyInTargetState = 1,
    UnknownLaddr = 2,
    UnsupportedEvent = 3,
    NotDistributedDevice = 4,
    InvalidChannelNumber = 5,
    InvalidModuleStatus = 6,
    GeneralError = 7,
  }

  #endregion

}

#endregion Designer generated code
