/*
 * Gives one test suite instance its test case data access: the constructor builds a table that
 * maps each TestcaseOperation to a factory for the operation object, and Execute looks up that
 * factory, builds the operation and runs it against the instance's storage data source. The
 * constructor also subscribes to the instance's broker for create, delete, attribute and scope
 * notifications, whose handlers patch the session cache of ITestcaseDA objects or push changes
 * onto a cached Testcase with EventContext.Undo. Operations and handlers share one cache, named by
 * the instance id. Dispose clears the operation table, disposes the instance's storage and removes
 * the four subscriptions.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Create;
using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Operations.Update;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Base.DAL;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.Notification;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Common.Services.Notification.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL
{
    /// <summary>
    /// This class will serves as the DataAccess for acceccing the Database.
    /// </summary>
    internal class DataAccessManager : IDataAccessManager, IDisposable
    {
        #region "Declarations"

        /// <summary>
        /// Notification Provider
        /// </summary>
        private readonly IBroker m_NotificationProvider;

        /// <summary>
        /// Testsuite DataAccessManager operation
        /// </summary>
        private readonly Dictionary<TestcaseOperation, Func<IPlatformWrapper, string, IOperation>> m_Operation;

        /// <summary>
        /// Caching Storage Name
        /// </summary>
        private readonly string m_CacheName;

        /// <summary>
        /// Instance ID
        /// </summary>
        public string InstanceId { get; private set; }

        /// <summary>
        /// Flag checks whether the object is disposed or not.
        /// </summary>
        private bool m_Disposed = false;
        #endregion
        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessManager"/> class.
        /// </summary>
        /// <param name="instanceId">The instanceId of the test suite.</param>
        internal DataAccessManager(string instanceId)
        {
            // An empty id is rejected as well as null, because the same string names the cache,
            // the broker instance and the storage data source.
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException("instanceId");
            }

            // The instance id and the cache name are the same string, so each operation built by
            // GetOperation and each undo handler reaches the one cache for this instance.
            InstanceId = instanceId;
            m_CacheName = instanceId;
            // Each entry is a factory rather than a ready object, so every Execute call gets a new
            // operation built with the caller's platform wrapper. TestcaseUniqueName and
            // FindTestcase use only the cache name and ignore the wrapper.
            m_Operation = new Dictionary<TestcaseOperation, Func<IPlatformWrapper, string, IOperation>>
                          {
                              {
                                  TestcaseOperation.CreateTestcaseWithDefaultValues, (parentObject, cache) => new CreateTestcaseWithDefaultValues(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.CreateTestcaseWithImportedValues, (parentObject, cache) => new CreateTestcaseWithImportedValues(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.UpdateTestcaseForName, (parentObject, cache) => new UpdateTestcaseForName(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.UpdateTestcaseForFoldingInfo, (parentObject, cache) => new UpdateTestcaseForFoldingInfo(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.UpdateTestcaseForPropertyInfo, (parentObject, cache) => new UpdateTestcaseForPropertyInfo(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.UpdateTestcaseForScope, (parentObject, cache) => new UpdateTestcaseForScope(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.UpdateTestcaseForTestcaseData, (parentObject, cache) => new UpdateTestcaseForTestcaseData(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.UpdateTestcaseWithImportedValues,
                                  (parentObject, cache) => new UpdateTestcaseWithImportedValues(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.LoadTestcase, (parentObject, cache) => new DataAccesss.Operations.LoadTestcase(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.DeleteTestCase, (parentObject, cache) => new DataAccesss.Operations.DeleteTestcase(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.TestcaseUniqueName, (parentObject, cache) => new TestcaseUniqueNameChecker(cache)
                              },
                              {
                                  TestcaseOperation.PasteTestcase, (parentObject, cache) => new PasteTestcase(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.UpdateTestcaseFromCopiedObject, (parentObject, cache) => new UpdateTestcaseFromCopiedObject(parentObject, cache)
                              },
                              {
                                  TestcaseOperation.FindTestcase, (parentObject, cache) => new FindTestcase(cache)
                              },
                              {
                                  TestcaseOperation.RefreshScope, (parentObject, cache) => new RefreshScope(parentObject, cache)
                              }
                          };

            // The handlers below are attached to the broker for this instance id, so they only
            // react to notifications raised within the same test suite instance.
            m_NotificationProvider = Broker.GetActiveInstance(instanceId);
            // The handler is passed as a method group here and again in Dispose, where the same
            // four pairs are unsubscribed.
            m_NotificationProvider.Subscribe(OnUndoCreateTestcase, NotificationType.CreateTestcase);
            m_NotificationProvider.Subscribe(OnUndoDeleteTestcase, NotificationType.DeleteTestcase);
            m_NotificationProvider.Subscribe(OnUndoUpdateTestcaseAttribute, NotificationType.UpdateTestcaseAttribute);
            m_NotificationProvider.Subscribe(OnUndoUpdateTestcaseScope, NotificationType.UpdateTestcaseScope);
        }
        #endregion

        #region "Event Handlers"

        /// <summary>
        /// This method handles the create undo testcase event from notification manager.
        /// </summary>
        /// <param name="operation">Notification type.</param>
        /// <param name="args">Event arguments, information will contain StorageData</param>
        private void OnUndoCreateTestcase(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // A create undo notification carries the full storage data of the test case, so the
            // test case can be rebuilt here without reading storage again.
            IStorageData storageData = args.Information as IStorageData;
            if (storageData == null)
            {
                throw new ArgumentException("Information is invalid");
            }

            // The parent object is required because it is handed on in the ObjectCreated event
            // arguments.
            if (args.ParentObject == null)
            {
                throw new ArgumentException("ParentObject is NULL");
            }

            // The single record is wrapped in a list so the list-based converter can be reused;
            // its scopes are converted with the test case id as their parent id.
            List<ITestcaseDA> daObjects = ConvertUtility.StorageDataToDaObjects(new List<IStorageData> { storageData });
            // DaObjectsToCacheCollection keys the entry by test case id, and the entry is added
            // with session lifetime so later operations and undo updates find it in this cache.
            CacheProvider.Instance.GetCache<ITestcaseDA>(m_CacheName).AddRange(ConvertUtility.DaObjectsToCacheCollection(daObjects), CacheLifetime.Session);
            // The input list held one record and the converter yields one object per record, so
            // index 0 is the rebuilt test case.
            OnObjectCreated(args.ParentObject, daObjects[0]);
        }

        /// <summary>
        /// This method handles the delete undo testcase event from notification manager.
        /// </summary>
        /// <param name="operation">Notification type.</param>
        /// <param name="args">Event arguments, information will contain objectId</param>
        private void OnUndoDeleteTestcase(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // A delete undo notification carries only the test case id, which serves as both the
            // cache key and the id in the ObjectDeleted event.
            string objectId = args.Information as string;
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentException("objectId is invalid");
            }

            if (args.ParentObject == null)
            {
                throw new ArgumentException("ParentObject is NULL");
            }

            // The entry is removed from the cache before ObjectDeleted is raised, so subscribers
            // no longer see the test case in the cache.
            CacheProvider.Instance.GetCache<ITestcaseDA>(m_CacheName).Remove(objectId);
            OnObjectDeleted(args.ParentObject, objectId);
        }

        /// <summary>
        /// This method will subscribe event for update testcase attribute undo operation.
        /// </summary>
        /// <param name="operation">Notification type.</param>
        /// <param name="args">Event arguments, information will contain objectId</param>
        private void OnUndoUpdateTestcaseAttribute(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Attribute undo data is a flat string dictionary: the "ID" key names the test case,
            // and the remaining keys are the values to restore.
            Dictionary<string, string> information = args.Information as Dictionary<string, string>;
            if (information == null)
            {
                throw new ArgumentException("Information has invalid data");
            }

            if (!information.ContainsKey("ID"))
            {
                throw new InvalidOperationException("Invalid ID associated");
            }

            string id = information["ID"];

            // The cached entry is cast to the concrete Testcase because UpdateName,
            // UpdateAttribute and UpdateScope are called on it; a cached ITestcaseDA of another
            // type throws InvalidCastException.
            Testcase testCase = (Testcase)CacheProvider.Instance.GetCache<ITestcaseDA>(m_CacheName)[id];
            // "ID" is removed from the caller's dictionary before it is passed on, so
            // UpdateAttribute receives only attribute keys.
            information.Remove("ID");
            // A name change is handled on its own: if "Name" is present, only UpdateName runs and
            // any other keys are not applied. For example, {ID, Name} renames the test case, while
            // {ID, Author} goes to UpdateAttribute.
            if (information.ContainsKey("Name"))
            {
                testCase.UpdateName(information["Name"], EventContext.Undo);
                information.Remove("Name");
            }
            else
            {
                testCase.UpdateAttribute(information, EventContext.Undo);
            }
        }

        /// <summary>
        /// This method will subscribe event for update testcase scope undo operation.
        /// </summary>
        /// <param name="operation">Notification type.</param>
        /// <param name="args">Event arguments, information will contain Testcase Collection</param>
        private void OnUndoUpdateTestcaseScope(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Scope undo data is the full list of scopes to restore for one test case.
            List<IBaseScopeStorageData> scopeInformation = args.Information as List<IBaseScopeStorageData>;
            // An empty list is rejected because the test case id is read from its first element.
            if (scopeInformation == null || scopeInformation.Count < 1)
            {
                throw new ArgumentException("Information has invalid data");
            }

            // The parent id comes from the first scope only; ConvertStorageDataToScopeDa then
            // assigns this id to every converted scope.
            string id = scopeInformation[0].ParentId;
            if (string.IsNullOrEmpty(id))
            {
                throw new InvalidOperationException("Invalid ID associated");
            }

            Testcase testCase = (Testcase)CacheProvider.Instance.GetCache<ITestcaseDA>(m_CacheName)[id];

            // The converter throws ArgumentException if any element is not an IScopeStorageData,
            // and the whole scope list is then passed to UpdateScope.
            List<IScopeDA> scopeCollection = ConvertUtility.ConvertStorageDataToScopeDa(scopeInformation, id);
            testCase.UpdateScope(scopeCollection, EventContext.Undo);
        }
        #endregion
        /// <summary>
        /// This method is used to get the operation.
        /// </summary>
        /// <param name="parentInformation">Parent Object.</param>
        /// <param name="operation">Requested operation.</param>
        /// <returns>Instance of the requested operation.</returns>
        private IOperation GetOperation(IPlatformWrapper parentInformation, TestcaseOperation operation)
        {
            // After Dispose has cleared the table, this check fails for every operation, so
            // Execute on a disposed manager throws ArgumentException here.
            if (!m_Operation.ContainsKey(operation))
            {
                throw new ArgumentException("Invalid Input Operation: " + operation);
            }

            // The factory receives the cache name, so the new operation reads and writes the same
            // cache as the undo handlers.
            return m_Operation[operation].Invoke(parentInformation, m_CacheName);
        }

        #region "Public Methods"

        /// <summary>
        /// This method is used to delegate the request to core storage for executing operation.
        /// </summary>
        /// <param name="platformWrapper">Platform Wrapper such as Api/UI.</param>
        /// <param name="operation">Requested operation.</param>
        /// <param name="informationList">Storage information.</param>
        /// <returns>operation extended information.</returns>
        public object Execute(IPlatformWrapper platformWrapper, Enum operation, List<TestsuiteInformation> informationList)
        {
            // The Enum argument is unboxed to TestcaseOperation, so passing a value of any other
            // enum type throws InvalidCastException before the lookup.
            IOperation testcaseOperation = GetOperation(platformWrapper, (TestcaseOperation)operation);
            // The data source is fetched by instance id on every call, and the operation's return
            // value is passed back to the caller unchanged.
            return testcaseOperation.Execute(StorageFactory.DataSource(InstanceId), informationList);
        }

        /// <summary>
        /// This method is used to dispose the associate members.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because all cleanup has already run in Dispose(true).
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This method will unsubscribe the notification.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing, so the storage is not disposed
            // twice and the subscriptions are not removed twice.
            if (m_Disposed)
            {
                return;
            }

            // Clearing the table makes GetOperation reject every later request.
            m_Operation.Clear();
            // Storage for this instance is disposed through the factory keyed by the same id that
            // Execute uses to fetch the data source.
            CoreStorage.StorageFactory.Dispose(InstanceId);

            // The subscriptions are removed so the broker stops calling this object's handlers
            // after disposal.
            m_NotificationProvider.Unsubscribe(NotificationType.CreateTestcase, OnUndoCreateTestcase);
            m_NotificationProvider.Unsubscribe(NotificationType.DeleteTestcase, OnUndoDeleteTestcase);
            m_NotificationProvider.Unsubscribe(NotificationType.UpdateTestcaseAttribute, OnUndoUpdateTestcaseAttribute);
            m_NotificationProvider.Unsubscribe(NotificationType.UpdateTestcaseScope, OnUndoUpdateTestcaseScope);

            // The flag is set only after all steps have finished, so if one of them throws, a
            // later Dispose call runs the steps again.
            m_Disposed = true;
        }
        #endregion

        #region "Events"

        /// <summary>
        /// This event will get fired create object
        /// </summary>
        public event DataAccessObjectCreated ObjectCreated;
        public event DataAccessObjectDeleted ObjectDeleted;
        #endregion

        #region "Protected Methods"

        /// <summary>
        /// This message will be called when object is created.
        /// </summary>
        /// <param name="parentObject">Api.</param>
        /// <param name="testcaseDataObject">Data Access Object for Test Case.</param>
        protected virtual void OnObjectCreated(IPlatformWrapper parentObject, ITestcaseDA testcaseDataObject)
        {
            // The context is always Undo, because in this class the event is raised only from the
            // create undo handler.
            DataAccessObjectEventArgs eventArgs = new DataAccessObjectEventArgs(parentObject, testcaseDataObject, EventContext.Undo);
            // The null check skips raising the event when nothing has subscribed.
            if (ObjectCreated != null)
            {
                ObjectCreated(this, eventArgs);
            }
        }

        /// <summary>
        /// This method will notify the object deleted event.
        /// </summary>
        /// <param name="parentObject">Parent Object.</param>
        /// <param name="objectId">Deleted Object.</param>
        protected virtual void OnObjectDeleted(IPlatformWrapper parentObject, string objectId)
        {
            // The id is checked again here because this protected virtual method can be called
            // directly, not only from OnUndoDeleteTestcase, which has already checked it.
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentNullException("objectId");
            }

            // Only the id is sent with the event, because the test case has already been removed
            // from the cache.
            DataAccessObjectEventArgs eventArgs = new DataAccessObjectEventArgs(parentObject, objectId, EventContext.Undo);
            if (ObjectDeleted != null)
            {
                // The event is raised with this manager as the sender and the Undo context, like
                // ObjectCreated.
                ObjectDeleted(this, eventArgs);
            }
        }
        #endregion
    }
}
