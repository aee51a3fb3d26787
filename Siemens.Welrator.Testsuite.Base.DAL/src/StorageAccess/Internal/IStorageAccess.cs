using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;

namespace Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal
{
    /// <summary>
    /// Provides access to the storage.
    /// </summary>
    public interface IStorageAccess
    {
        #region Delete Objects

        /// <summary>
        /// Delete the objects. Deletes also all underlying objects. For example tsd delete all underlying test cases, test suite, test engineer options.
        /// </summary>
        /// <param name="parent">The underlying parent. E.g. for deleting all test cases below a test suite definition, parent is a test suite definition instance.</param>
        /// <param name="informationList">TSD or TSI or TestsuiteInformation List</param>
        /// <returns> delete operation successful or not</returns>
        bool Delete(IPlatformWrapper parent, List<TestsuiteInformation> informationList);

        #endregion Delete Objects

        #region Add Objects

        /// <summary>
        /// Adds the new objects to storage.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="informationList">The tai list.</param>
        /// <returns></returns>
        List<IStorageData> AddNewObjects(IPlatformWrapper parent, List<TestsuiteInformation> informationList);

        #endregion Add Objects

        #region Add Objects with Core Object
        /// <summary>
        /// Adds the new objects to storage.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="informationList">The tai list.</param>
        /// <returns></returns>
        List<IStorageData> AddNewObjectsWithCoreObject(IPlatformWrapper parent, List<TestsuiteInformation> informationList);
        #endregion Add Objects with Core Object

        #region Update Objects

        /// <summary>
        /// Update objects from the storage.
        /// </summary>
        /// <param name="id">The is of the existing object.</param>
        /// <param name="information">The changed properties.</param>
        /// <param name="platformWrapper">The platform.</param>
        /// <returns></returns>
        bool Update(string id, TestsuiteInformation information, IPlatformWrapper platformWrapper);

        #endregion Update Objects

        #region Update Objects with Core Object

        /// <summary>
        /// Update objects from the storage.
        /// </summary>
        /// <param name="id">The is of the existing object.</param>
        /// <param name="information">The changed properties.</param>
        /// <param name="platformWrapper">The platform.</param>
        /// <returns></returns>
        IStorageData UpdateWithCoreObject(string id, TestsuiteInformation information, IPlatformWrapper platformWrapper);

        #endregion Update Objects with Core Object

        #region Generate Scope StorageData

        /// <summary>
        /// Generates storage data for scope information
        /// </summary>
        /// <param name="information">contains scoped informatin</param>
        /// <param name="platformObject">contains platform object</param>
        /// <returns>generated storage data for scope information</returns>
        List<IBaseScopeStorageData> GenerateScopeStorageData(TestsuiteInformation information, IPlatformWrapper platformObject);

        #endregion Generate Scope StorageData

        #region Get IStorageData

        /// <summary>
        /// Gets the complete underlying objects and their properties.
        /// </summary>
        /// <param name="parentWrapper">The parent.</param>
        /// <returns></returns>
        List<IStorageData> Get(IPlatformWrapper parentWrapper);
        #endregion Get IStorageData
    }
}
