/*
 * Fixed upper bounds for chart content; as const values they are copied into each caller at
 * compile time.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Limits of the charts.</summary>
  public static class Limits
  {
    public const int SheetsPerWiringChart = 6;
    public const int PartitionsPerCfc = 6;
    public const int ProgramNestingDepth = 8;
    public const int IOVariableNestingDepth = 16;
    public const int IOVariablesPerLevel = 1000;
    public const int CommentLength = 1000;
    public const int SymbolicReferenceLength = 1000;
    public const int ExternalReferenceLength = 500;
    public const int InitialTasksPerBlockType = 10;
    /// <summary>
    /// Assigned partition ids run from 1 to 15; a PartitionId of 0 means the element has no
    /// partition.
    /// </summary>
    public const byte MinPartitionId = 1;
    public const byte MaxPartitionId = 15;
    public const int MaxArrayDimensions = 6;
  }
}
