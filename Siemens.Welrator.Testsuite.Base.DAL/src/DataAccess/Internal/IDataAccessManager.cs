using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.DAL.Notification;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal
{
    /// <summary>
    /// Provides a access to the storage. <see cref="StorageAccess.Internal.IStorageAccess"/>
    /// </summary>
    public interface IDataAccessManager : IDisposable
    {
        /// <summary>
        /// Get InstanceId
        /// </summary>
        string InstanceId
        {
            // The contract offers no setter, so callers can only read this value. Any assignment
            // is left to the implementing class.
            get;
        }

        /// <summary>
        /// Job function the do the handle DataAccess operation
        /// </summary>
        /// <param name="platformWrapper">The platform.</param>
        /// <param name="operation">The operation.</param>
        /// <param name="informationList">The changed properties of tai.</param>
        /// <returns></returns>
        object Execute(IPlatformWrapper platformWrapper, Enum operation, List<TestsuiteInformation> informationList);

        #region Events

        /// <summary>
        /// Handle the ObjectCreated event.
        /// </summary>
        event DataAccessObjectCreated ObjectCreated;

        /// <summary>
        /// Handle the ObjectDeleted event.
        /// </summary>
        event DataAccessObjectDeleted ObjectDeleted;

        #endregion
    }
}
