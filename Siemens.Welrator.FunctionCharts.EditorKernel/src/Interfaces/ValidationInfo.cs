namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// Summary description for ValidationInfo.
  /// </summary>
  public struct ValidationInfo
  {
    /// <summary>
    /// A default value has State at the enum's zero value and Description null.
    /// </summary>
    public ValidationState State { get; set; }

    public string Description { get; set; }
  }
}
