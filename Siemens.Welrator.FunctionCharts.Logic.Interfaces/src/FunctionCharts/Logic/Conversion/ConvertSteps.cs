namespace Siemens.Welrator.FunctionCharts.Logic.Conversion {

  ///<summary>
  /// Defines steps of import which can be associated with a priority
  ///</summary>
  public static class ConvertSteps {
    public const string DomainObjects = "FunctionCharts.DomainObjects";
    /// <summary>
    /// Internal, so only DomainObjects is usable as a step name outside this assembly.
    /// </summary>
    internal const string InternalModel = "FunctionCharts.InternalModel";
  }
}
