using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Marker base class for "opaque" filter conditions.
  /// </summary>
  internal abstract class SpecialCondition : Condition
  {
    protected SpecialCondition()
    {
    }

    /// <summary>
    /// The visitor uses the returned filter as-is, in place of this condition.
    /// </summary>
    public abstract DomainCollectionFilter CreateFilter(IDomainObject anchor, IDomainObjectType contentType);
  }
}
