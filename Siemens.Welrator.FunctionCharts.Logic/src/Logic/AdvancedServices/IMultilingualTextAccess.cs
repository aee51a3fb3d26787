using System.Collections.Generic;
using System.Globalization;

namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  /// <summary>Access to the texts of an object per culture.</summary>
  public interface IMultilingualTextAccess
  {
    /// <summary>
    /// One text per culture, since a dictionary holds each culture key at most once.
    /// </summary>
    IDictionary<CultureInfo, string> GetTexts();
  }
}
