/*
 * Contract exposing the name of a property adapter, as distinct from the property it adapts.
 */
namespace Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter
{
  public interface IAdapterInternalInformation
  {
    string PropertyAdapterName { get; }
  }
}
