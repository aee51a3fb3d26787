using System.Collections.Specialized;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
  /// <summary>
  /// Implements the <see cref="IAutoCompletionDisplayInfo"/> interface. Currently only auto completion results for the 'Name' column
  /// are supported.
  /// </summary>
  public sealed class AutoCompletionDisplayInfo : IAutoCompletionDisplayInfo
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AutoCompletionDisplayInfo"/> class.
    /// </summary>
    public AutoCompletionDisplayInfo()
    {
    }

    /// <summary>
    /// Gets the column for the specified column name.
    /// </summary>
    /// <param name="virtualColumnName">The virtual column name.</param>
    /// <returns>The column definition.</returns>
    public AutoCompleteSolutionColumn GetColumn(string virtualColumnName)
    {
      // Only the exact, case-sensitive name "Name" is supported. Other names give null.
      if (virtualColumnName == "Name")
      {
        return new AutoCompleteSolutionColumn("Name", AutoCompleteSolutionColumnType.Main);
      }
      return null;
    }

    /// <summary>
    /// Gets the name of the real attribute.
    /// </summary>
    /// <param name="virtualColumnName">The virtual column name.</param>
    /// <returns>The real attribute name.</returns>
    public string GetRealAttributeName(string virtualColumnName)
    {
      if (virtualColumnName == "Name")
      {
        // The virtual and the real attribute share the name.
        return "Name";
      }
      return null;
    }

    /// <summary>
    /// Gets the virtual display column names.
    /// </summary>
    /// <returns>The virtual display column names.</returns>
    public StringCollection GetVirtualDisplayColumnNames()
    {
      // A new collection per call, so callers may change it.
      return new StringCollection { "Name" };
    }
  }
}
