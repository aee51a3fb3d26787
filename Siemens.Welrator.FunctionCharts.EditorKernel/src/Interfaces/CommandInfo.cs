namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// Summary description for CommandInfo.
  /// </summary>
  public struct CommandInfo
  {
    /// <summary>
    /// A default value has CanExecute false and both Text and Image null.
    /// </summary>
    public bool CanExecute { get; set; }

    public string Text { get; set; }

    public IImageObject Image { get; set; }
  }
}
