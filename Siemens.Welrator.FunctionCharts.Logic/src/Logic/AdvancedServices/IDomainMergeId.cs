using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>An id of a domain object used for merging.</summary>
  public interface IDomainMergeId
  {
    /// <summary>Resolves the domain object within the given persistence.</summary>
    IDomainObject Resolve(ICorePersistence persistence);
  }
}
