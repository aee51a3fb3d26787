using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Access to the data objects behind a domain object.</summary>
  public interface IDataObjectAccess
  {
    ICoreObject GetCoreObject();

    IMicroObject GetMicroObject();

    /// <summary>
    /// The returned id can later be resolved against a persistence through IDomainMergeId.Resolve.
    /// </summary>
    IDomainMergeId GetMergeId();

    void MakePersistent();
  }
}
