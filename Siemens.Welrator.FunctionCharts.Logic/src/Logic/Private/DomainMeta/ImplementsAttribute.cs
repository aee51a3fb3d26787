using System;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta
{
  /// <summary>
  /// Specifies an implemented interface.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
  internal sealed class ImplementsAttribute : Attribute
  {
    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="id">The id.</param>
    public ImplementsAttribute(int id)
    {
      // Inherited is false, so derived classes do not pick up this id. AllowMultiple lets one
      // class declare several ids.
      Id = id;
    }

    /// <summary>
    /// Gets the id.
    /// </summary>
    /// <returns>The id.</returns>
    public int Id
    {
      get;
    }
  }
}
