/*
 * Extends the public domain object with internal access to its Core context, access checks, data
 * events and attribute export details.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Also being an IServiceProvider, each implementer must answer GetService requests.
  /// </summary>
  internal interface IDomainObjectInternal : IDomainObject, IServiceProvider
  {
    /// <summary>
    /// Gets the Core context object.
    /// </summary>
    ICoreObject GetContextCoreObject();

    bool IsAccessible(AccessArea area);

    /// <summary>
    /// Listeners use the DataEventSource.Callback delegate type.
    /// </summary>
    void AddDataEventListener(DataEventSource.Callback callback);
    void RemoveDataEventListener(DataEventSource.Callback callback);

    /// <summary>
    /// Looks up export details by the numeric attribute id.
    /// </summary>
    AttributeExportInfo GetAttributeExportInfo(int attributeId);
  }
}
