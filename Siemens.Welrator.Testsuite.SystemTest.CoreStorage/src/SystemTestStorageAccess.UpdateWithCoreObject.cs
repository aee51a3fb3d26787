using System;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.SystemTest.CoreStorage
{
    internal partial class SystemTestStorageAccess
    {
        /// <summary>
        /// Pasted system test cases are created as new objects (AddNewObjectsWithCoreObject); no
        /// system test operation updates an existing one from a copied core object.
        /// </summary>
        public IStorageData UpdateWithCoreObject(string id, TestsuiteInformation information, IPlatformWrapper platformWrapper)
        {
            throw new NotSupportedException("System test cases are not updated from a copied core object");
        }
    }
}
