using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal
{
    /// <summary>
    /// Interface to retrieve storage data.
    /// </summary>
    public interface IStorageData
    {
        /// <summary>
        /// Gets the unique object id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the scope of the test suite.
        /// </summary>
        List<IBaseScopeStorageData> Scope { get; }

        /// <summary>
        /// Gets the parent object id of the test suite.
        /// </summary>
        string ParentId { get; }
        
        /// <summary>
        /// Gets the name of the test suite.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the attributes of the test suite.
        /// </summary>
        Dictionary<string, object> Attributes { get; }

        /// <summary>
        /// Gets a value indicating whether this data is read-only or modifiable
        /// </summary>
        bool IsReadOnly { get; }
    }
}
