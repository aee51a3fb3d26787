using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using System;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using NotificationBroker = Siemens.Welrator.Testsuite.Common.Services.Notification.Broker;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss;
using Siemens.Welrator.Testsuite.Base.DAL.Notification;

namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic
{
    /// <summary>
    /// This class is the abstraction for business object manager
    /// </summary>
    internal class DomainManager : IDomainObjectManager, IDisposable
    {
        #region Constructor
        ///<summary>
        /// Initializes a new instance of the <see cref="DomainManager"/> class.
        /// </summary>        
        /// <param name="dataAccessManager">data access provider</param>        
        internal DomainManager(IDataAccessManager dataAccessManager)
        {
            if (dataAccessManager == null)
            {
                throw new ArgumentNullException("dataAccessManager");
            }

            // Both handlers are subscribed here and removed in Dispose. Until then the data-access
            // manager keeps this object reachable through its events.
            m_DataAccessManager = dataAccessManager;
            // Notifications are published to the broker instance keyed by this id, so they stay
            // with the same data-access manager.
            m_InstanceId = dataAccessManager.InstanceId;

            // Register for Data Access Object Created event
            m_DataAccessManager.ObjectCreated += new DataAccessObjectCreated(DataAccessManager_ObjectCreated);

            // Register for Data Access Object Deleted event
            m_DataAccessManager.ObjectDeleted += new DataAccessObjectDeleted(DataAccessManager_ObjectDeleted);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event handler for object deleted event of DAL layer
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The DataAccessObjectEventArgs</param>
        private void DataAccessManager_ObjectDeleted(object sender, DataAccessObjectEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Get the domain object's ID
            if (string.IsNullOrEmpty(e.Id))
            {
                throw new ArgumentException("Id is invalid");
            }
            if (e.ParentObject == null)
            {
                throw new ArgumentException("ParentObject is NULL");
            }
            // Deleted notifications carry only the id with the parent, while created ones carry
            // the new domain object.
            string deletedObjectId = e.Id;
            // Publish to notification broker.
            NotificationArgs notificationArgs = new NotificationArgs(e.ParentObject, deletedObjectId);
            NotificationBroker.GetActiveInstance(m_InstanceId).Publish(notificationArgs, NotificationType.DataObjectDeleted);
        }


        /// <summary>
        /// Event Handler for DAL - Testcase object created event
        /// </summary>
        /// <param name="sender">Object which gets initiated.</param>
        /// <param name="e">Event argument</param>
        private void DataAccessManager_ObjectCreated(object sender, DataAccessObjectEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Get the DAL object passed from event
            ITestcaseDA testcaseDataAccessObject = e.DataAccessObject as ITestcaseDA;
            // Only testcase data objects are accepted. Anything else is rejected before Create, so
            // Create cannot return null here.
            if (testcaseDataAccessObject == null)
            {
                throw new ArgumentException("Invalid Data access object");
            }
            if (e.ParentObject == null)
            {
                throw new ArgumentException("ParentObject is NULL");
            }
            // Create Testcases
            IDomainObject testcase = Create(testcaseDataAccessObject);

            // Publish to notification broker.
            var notificationArgs = new NotificationArgs(e.ParentObject, testcase);
            NotificationBroker.GetActiveInstance(m_InstanceId).Publish(notificationArgs, NotificationType.DataObjectCreated);
        }
        #endregion

        #region IDomainObjectManager Members
        /// <summary>
        /// This function provides the IDomainObject for a given IDataObject
        /// </summary>
        /// <param name="dataObject">Instance of IDataObject</param>
        /// <returns>A domain object</returns>
        public IDomainObject Create(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }
            ITestcaseDA testcaseDataAccessObject = dataObject as ITestcaseDA;
            if (testcaseDataAccessObject == null)
            {
                // Non-testcase data objects give null instead of an exception, so callers must
                // handle null.
                return null;
            }

            return new Testcase(testcaseDataAccessObject);
        }

        /// <summary>
        /// This function deletes the provided IDomainObject
        /// </summary>
        /// <param name="domainObject">IDomain object</param>
        public void Delete(IDomainObject domainObject)
        { }

        /// <summary>
        /// This function updates the property of the per Domain Object  
        /// </summary>
        /// <param name="domainObject">IDomain object</param>
        /// <param name="propertyName">Represents property whose value will be updated</param>
        /// <param name="propertyValue">Represents value of property</param>
        public void Update(IDomainObject domainObject, string propertyName, string propertyValue)
        { }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // take this object of finalization queue of the GC as user calls the Dispose explicitly.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose BL DomainManager Layer Object
        /// </summary>
        /// <param name="disposing">bool flag</param>
        protected virtual void Dispose(bool disposing)
        {
            // Guarded because the manager reference is null after the first pass; a second call
            // only sets the flag again. The disposing argument is not consulted.
            if (m_Disposed == false)
            {

                // A new delegate for the same method and target compares equal, so this removes
                // the handler added in the constructor.
                m_DataAccessManager.ObjectCreated -= new DataAccessObjectCreated(DataAccessManager_ObjectCreated);
                m_DataAccessManager.ObjectDeleted -= new DataAccessObjectDeleted(DataAccessManager_ObjectDeleted);
                m_DataAccessManager = null;
            }
            m_Disposed = true;
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Data Access Manager
        /// </summary>
        private IDataAccessManager m_DataAccessManager;

        /// <summary>
        /// for checking if the object has been disposed
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// Unique identifier for each instance of the domain manager.
        /// </summary>
        private string m_InstanceId;
        #endregion
    }

}
