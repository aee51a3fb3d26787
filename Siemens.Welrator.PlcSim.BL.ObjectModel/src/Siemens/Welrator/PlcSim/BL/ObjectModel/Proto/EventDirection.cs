#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {

  #region Enums
  /// <summary>
  /// Event direction
  /// </summary>
  public enum EventDirection {
    /// <summary>
    /// Incoming event direction (From the controller towards the device to perform the fault or fault return action).
    /// </summary>
    [pbr::OriginalName("Incoming")] Incoming = 0,
    /// <summary>
    /// Outgoing event direction (From the device towards the controller informing of the occurrence or elimination of a fault). 
    /// </summary>
    [pbr::OriginalName("Outgoing")] Outgoing = 1,
  }

  #endregion

}

#endregion Designer generated code
