namespace Siemens.Welrator.FunctionCharts.Editor
{
  public partial class OptimizeSequenceDialog
  {
    /// <summary>
    /// The dialog's choices, by the index that <see cref="RadioSelection"/> holds.
    /// </summary>
    public enum OptimizationType
    {
      OptimizeAll = 0,
      OptimizeCurrentSequence = 1,
      OptimizeSelectedCharts = 2
    }
  }
}
