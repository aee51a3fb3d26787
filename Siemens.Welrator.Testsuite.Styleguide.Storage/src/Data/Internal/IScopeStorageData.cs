/*
 * Read-only view of a scope's stored data, adding an id, name and untyped target.
 */
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.Storage.Data.Internal
{
    internal interface IScopeStorageData : IBaseScopeStorageData
    {
        string Id { get; }
        string Name { get; }
        object Target { get; }
    }
}
