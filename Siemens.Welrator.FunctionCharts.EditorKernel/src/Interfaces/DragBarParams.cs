#region Using directives

using System.Drawing;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// This class summarize the drag bar parameters.
  /// </summary>
  public struct DragBarParams
  {
    /// <summary>
    /// Returns or sets the <b>Index</b> of the drag bar (e.g. for a drag bar in the middle of a connection the index is the index of the connection part that starts at the drag bar).
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Returns or sets information about the drag bar <b>Margin</b>.
    /// </summary>
    /// <remarks>Currently this information is ignored by the editor.</remarks>
    public object Margin { get; set; }

    /// <summary>
    /// Returns or sets the <b>Location</b> of the drag bar.
    /// </summary>
    public Point Location { get; set; }
  }
}
