#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {

  #region Enums
  /// <summary>
  /// Event severity
  /// </summary>
  public enum EventSeverity {
    /// <summary>
    /// Failure event severity.
    /// </summary>
    [pbr::OriginalName("Failure")] Failure = 0,
    /// <summary>
    /// Maintenance demanded event severity.
    /// </summary>
    [pbr::OriginalName("MaintenanceDemanded")] MaintenanceDemanded = 1,
    /// <summary>
    /// Maintenance required event severity.
    /// </summary>
    [pbr::OriginalName("MaintenanceRequired")] MaintenanceRequired = 2,
  }

  #endregion

}

#endregion Designer generated code
