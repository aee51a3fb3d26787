namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// Summary description for JumpTarget..
  /// </summary>
  public struct JumpTarget
  {
    /// <summary>
    /// A default value leaves both Transition and Target null.
    /// </summary>
    public IELTransition Transition { get; set; }

    public IELStep Target { get; set; }
  }
}
