using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Data
{
    /// <summary>
    /// Immutable record of one scope link. For a source without linked targets, Id and Name are
    /// empty and Target is null. ParentId always holds the source id.
    /// </summary>
    internal class ScopeStorageData : IScopeStorageData
    {
        /// <summary>
        /// Logical ID of the scope object
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Logical Id of the parent of the current scope object
        /// </summary>
        public string ParentId { get; }

        /// <summary>
        /// The name of the object that represents the scope object.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The wrapped scope object.
        /// </summary>
        public object Target { get; }

        /// <summary>
        /// The argument order is id, name, target, then parentId.
        /// </summary>
        public ScopeStorageData(string id, string name, object scopeObject, string parentId)
        {
            Id                      = id;
            Name                    = name;
            Target                  = scopeObject;
            ParentId                = parentId;
        }
    }
}
