using System;

namespace Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal
{
    /// <summary>
    /// Interface for BaseScopeStorageData
    /// </summary>
    [CLSCompliant(true)]
    public interface IBaseScopeStorageData
    {
        /// <summary>
        /// Gets a value indicating the Id of parent object
        /// </summary>
        string ParentId { get; }
    }
}
