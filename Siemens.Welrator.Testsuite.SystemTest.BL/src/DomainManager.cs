/*
 * Bridges data-access events to the domain layer for system testcases. The constructor subscribes
 * to the data access manager's created and deleted events. A created event wraps the testcase data
 * object in a SystemTestcaseDO that shares the injected OPC UA data manager. A deleted event
 * removes the object's id from that OPC UA data manager. Each handler then publishes a
 * notification on the broker instance chosen by the instance id captured at construction, and
 * Dispose detaches both handlers.
 */
using System;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.Notification;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.SystemTest.BL.DomainLogic;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;

// ReSharper disable MissingXmlDoc

namespace Siemens.Welrator.Testsuite.SystemTest.BL
{
    internal class DomainManager : IDomainObjectManager, IDisposable
    {   
        private IDataAccessManager m_DataAccessManager;
        private readonly IOpcuaDataManager m_OpcuaDataManager;
        private bool m_Disposed;
        /// <summary>
        /// Taken once from the data access manager and used to select the broker instance for every
        /// notification this class publishes.
        /// </summary>
        private readonly string m_InstanceId;   

        internal DomainManager(IDataAccessManager dataAccessManager, IOpcuaDataManager opcuaDataManager)
        {
            if (dataAccessManager == null)
            {
                throw new ArgumentNullException("dataAccessManager");
            }

            if (opcuaDataManager == null)
            {
                throw new ArgumentNullException("opcuaDataManager");
            }

            m_OpcuaDataManager = opcuaDataManager;
            m_DataAccessManager = dataAccessManager;
            m_InstanceId = dataAccessManager.InstanceId;

            // From here until Dispose removes these handlers, every created or deleted data object
            // is processed; any exception the handlers throw reaches the code that raised the
            // event.
            m_DataAccessManager.ObjectCreated += DataAccessManager_ObjectCreated;
            m_DataAccessManager.ObjectDeleted += DataAccessManager_ObjectDeleted;
        }

        private void DataAccessManager_ObjectDeleted(object sender, DataAccessObjectEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (string.IsNullOrEmpty(e.Id))
            {
                throw new ArgumentException("Id is invalid");
            }

            if (e.ParentObject == null)
            {
                throw new ArgumentException("ParentObject is NULL");
            }
            // Delete runs before the notification is published, and the notification carries only
            // the parent object and the id, not a domain object.
            string id = e.Id;
            Delete(id);
            Broker.GetActiveInstance(m_InstanceId).Publish(new NotificationArgs(e.ParentObject, id), NotificationType.DomainObjectDeleted);
        }

        private void DataAccessManager_ObjectCreated(object sender, DataAccessObjectEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Only system testcase data objects are accepted here and anything else throws, unlike
            // Create, which returns null for other types.
            ISystemTestcaseDA testcaseDa = e.DataAccessObject as ISystemTestcaseDA;

            if (testcaseDa == null)
            {
                throw new ArgumentException("Invalid Data access object");
            }

            if (e.ParentObject == null)
            {
                throw new ArgumentException("ParentObject is NULL");
            }

            IDomainObject domainObject = Create(testcaseDa);
            Broker.GetActiveInstance(m_InstanceId).Publish(new NotificationArgs(e.ParentObject, domainObject), NotificationType.DomainObjectCreated);
        }

        /// <summary>
        /// Returns a new SystemTestcaseDO for a system testcase data object and null for any other
        /// data object type, so callers must handle a null result.
        /// </summary>
        public IDomainObject Create(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            ISystemTestcaseDA testCaseDa = dataObject as ISystemTestcaseDA;

            if (testCaseDa == null)
            {
                return null;
            }

            return new SystemTestcaseDO(testCaseDa,m_OpcuaDataManager);
        }

        /// <summary>
        /// Deleting a domain object only clears its id in the OPC UA data manager; this class holds
        /// no other per-object state.
        /// </summary>
        public void Delete(string objectId)
        {
            ClearOpcuaCache(objectId);
        }

        public void Update(IDomainObject domainObject, string propertyName, string propertyValue)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by m_Disposed so repeated calls do nothing; the handlers are removed before the
        /// reference is dropped because they can only be detached through it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            m_DataAccessManager.ObjectCreated -= DataAccessManager_ObjectCreated;
            m_DataAccessManager.ObjectDeleted -= DataAccessManager_ObjectDeleted;

            m_DataAccessManager = null;

            m_Disposed = true;
        }

        private void ClearOpcuaCache(string objectId)
        {
            m_OpcuaDataManager.Clear(new System.Collections.Generic.List<string>{objectId});
        }

    }
}
