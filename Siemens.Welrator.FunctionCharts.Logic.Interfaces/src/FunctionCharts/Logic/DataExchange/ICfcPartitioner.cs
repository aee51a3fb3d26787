/*
 * Declares one operation: it converts an imported chart object, given its original column and row
 * counts.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.DataExchange {
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
  using Siemens.Welrator.ES.Interfaces;
  using Siemens.Welrator.ES.ErrorHandling;

  public interface ICfcPartitioner {
    IEsResult ConvertImportedChart(IDomainObject cfc, int originalColumns, int originalRows);
  }
}
