using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal
{
    /// <summary>
    /// Define how the storage manager execute the operation from IDataAccessManager 
    /// </summary>
    public interface IOperation
    {
        /// <summary>
        /// Execute a operation through StorageAccess, such as Add, Delete and Update
        /// </summary>
        /// <param name="storageManager">Storage Context, Default is File Storage</param>
        /// <param name="informationList">Data information need to update</param>
        /// <returns> Returns the operation result</returns>
        object Execute(IStorageAccess storageManager, List<TestsuiteInformation> informationList);
    }
}
