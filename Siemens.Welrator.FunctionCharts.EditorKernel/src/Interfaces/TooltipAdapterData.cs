#region Using-Directives

using System;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// Summary description for TooltipAdapterData.
  /// </summary>
  public struct TooltipAdapterData
  {
    /// <summary>
    /// The attribute of the IEL for which the tooltip will display.
    /// </summary>
    public readonly String Attribute;

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="attribute">The attribute of the IEL</param>
    public TooltipAdapterData(string attribute)
    {
      // Attribute is readonly, so only this constructor sets it. default(TooltipAdapterData)
      // leaves it null.
      Attribute = attribute;
    }
  }
}
