#region Using directives

using System.Drawing;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// This class summarize the Resize Control parameters.
  /// </summary>
  public struct ResizeControlParams
  {
    /// <summary>
    /// Returns or sets the resize control <b>Position</b>.
    /// </summary>
    public ResizePosition Position { get; set; }

    /// <summary>
    /// Returns or sets the resice control <b>Index</b> 
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Returns or sets the resize control <b>Location</b>.
    /// </summary>
    public Point Location { get; set; }
  }
}
