#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto {

  #region Enums
  /// <summary>
  /// Pull(out) Or plug(insert) action of a module.
  /// </summary>
  public enum PullOrPlugAction {
    /// <summary>
    /// Pull(out) a module.
    /// </summary>
    [pbr::OriginalName("Pull")] Pull = 0,
    /// <summary>
    /// Plug(insert) a moulde.
    /// </summary>
    [pbr::OriginalName("Plug")] Plug = 1,
    /// <summary>
    /// Plug(insert) a moulde, but with an existing error.
    /// </summary>
    [pbr::OriginalName("PlugErrorRemains")] PlugErrorRemains = 2,
    /// <summary>
    /// Plug(insert) a moulde, but with the wrong type.
    /// </summary>
    [pbr::OriginalName("PlugWrongModule")] PlugWrongModule = 3,
  }

  #endregion

}

#endregion Designer generated code
