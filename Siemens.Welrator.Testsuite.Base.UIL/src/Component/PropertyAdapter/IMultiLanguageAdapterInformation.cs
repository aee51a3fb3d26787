/*
 * Extends the adapter name contract with a property id, a resource type and a list of ids for
 * multi-language adapters.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter
{
  public interface IMultiLanguageAdapterInformation : IAdapterInternalInformation
  {
    string PropertyId { get; }
    Type ResourceType { get; }
    List<string> IdCollection { get; }
  }
}
