using System.Collections.Generic;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Provides the data object types for a domain type.</summary>
  public interface IDataObjectAccessFrame
  {
    /// <summary>
    /// Keyed by an int domain type id; one domain type may map to several Core type ids.
    /// </summary>
    IEnumerable<TypeId> GetCoreObjectTypeIds(int domainTypeId);

    IEnumerable<MicroTypeId> GetMicroObjectTypeIds(int domainTypeId);
  }
}
