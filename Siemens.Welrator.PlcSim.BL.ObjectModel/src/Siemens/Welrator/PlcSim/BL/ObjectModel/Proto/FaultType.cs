#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {

  #region Enums
  /// <summary>
  /// Fault/FaultReturn message type
  /// </summary>
  public enum FaultType {
    /// <summary>
    /// Fault message type.
    /// </summary>
    [pbr::OriginalName("Fault")] Fault = 0,
    /// <summary>
    /// Fault return message type.
    /// </summary>
    [pbr::OriginalName("Return")] Return = 1,
  }

  #endregion

}

#endregion Designer generated code
