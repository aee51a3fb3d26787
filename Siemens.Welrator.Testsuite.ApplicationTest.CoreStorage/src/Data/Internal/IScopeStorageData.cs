using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Data.Internal
{
    /// <summary>
    /// Declares Id, Name and Target on top of the base contract. ParentId is exposed only by
    /// ScopeStorageData.
    /// </summary>
    internal interface IScopeStorageData : Base.CoreStorage.Data.Internal.IBaseScopeStorageData
    {
        /// <summary>
        /// Logical ID of the scope object
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The name of the object that represents the scope object.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The wrapped scope object.
        /// </summary>
        object Target { get; }
    }
}
