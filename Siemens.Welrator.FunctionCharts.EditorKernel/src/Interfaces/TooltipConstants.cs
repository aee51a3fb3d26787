using System;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// Summary description for TooltipConstants.
  /// </summary>
  public class TooltipConstants
  {
    /// <summary>
    /// These are compile-time constants, so their values are copied into the code that uses them.
    /// </summary>
    public const String TooltipNewLine = "NewLine";

    public const String TooltipPath = "Path";
  }
}
