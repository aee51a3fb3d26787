using System;
using Siemens.Welrator.Testsuite.Styleguide.Storage.Data.Internal;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.Storage.Data
{
    /// <summary>
    /// Implementation of ScopeStorageData interface.
    /// </summary>
    internal class ScopeStorageData : IScopeStorageData, IBaseScopeStorageData
    {
        /// <summary>
        /// Gets the Id for ScopeStorageData.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the Id of the parent of this object
        /// </summary>
        public string ParentId { get; }

        /// <summary>
        /// Gets the Name for ScopeStorageData.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the object held as target member.
        /// </summary>
        public object Target { get; }

        /// <summary>
        /// Parameterized constructor is used to initialize ScopeStorageData.
        /// </summary>
        /// <param name="id">Gets the Id for ScopeStorageData.</param>
        /// <param name="name">Gets the Name for ScopeStorageData.</param>
        /// <param name="scopeObject">Object to be hold as target member.</param>
        /// <param name="parentId">Id of the parent of this object.</param>
        public ScopeStorageData(string id, string name, object scopeObject, string parentId)
        {
            // The constructor has no argument checks, and values are stored as given.
            // ConvertUtility and UndoRedoHandler pass the owning ruleset's id as parentId, not the
            // scope object's parent in the model, and Target holds the scope core object.
            Id = id;
            Name = name;
            Target = scopeObject;
            ParentId = parentId;
        }
    }
}
