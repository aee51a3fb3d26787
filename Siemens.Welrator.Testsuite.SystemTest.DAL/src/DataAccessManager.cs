using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.Testsuite.Base.DAL;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.Notification;
using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Common.Services.Notification.Internal;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.DAL.DataAccess;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Operations;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Operations.Create;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Operations.Update;
using Siemens.Welrator.Testsuite.SystemTest.CoreStorage;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL
{
    [CLSCompliant(false)]
    public sealed class DataAccessManager : IDataAccessManager, IDisposable
    {
        /// <summary>
        /// Gets the unique instance identifier.
        /// </summary>
        /// <value>
        /// The unique instance identifier.
        /// </value>
        public string InstanceId { get; }

        /// <summary>
        /// The collection of the available operations.
        /// </summary>
        private readonly Dictionary<TestcaseOperation, Func<IPlatformWrapper, string, IOperation>> m_Operation;

        /// <summary>
        /// The cache name.
        /// </summary>
        private readonly string m_CacheName;

        /// <summary>
        /// The notification provider instance.
        /// </summary>
        private readonly IBroker m_NotificationProvider;

        /// <summary>
        /// Instance of Convert Utility to perform data conversion.
        /// </summary>
        private readonly ConvertUtility m_DalConvertUtility;

        /// <summary>
        /// Initializes a new instance of a class.
        /// </summary>
        /// <param name="instanceId">The unique instanceId.</param>
        public DataAccessManager(string instanceId)
        {
            // An empty id is rejected as well, still reported as ArgumentNullException.
            if (string.IsNullOrEmpty(instanceId))
            {
                throw new ArgumentNullException("instanceId");
            }

            // The same instance id keys the cache, the storage source and the notification broker.
            // This ties all three to one manager.
            this.InstanceId = instanceId;
            this.m_CacheName = instanceId;
            this.m_DalConvertUtility = new ConvertUtility();

            // Fill the available operations.
            this.m_Operation = new Dictionary<TestcaseOperation, Func<IPlatformWrapper, string, IOperation>>
            {
                { TestcaseOperation.CreateTestcaseWithDefaultValues, (parentObject, cache) => new CreateTestcaseWithDefaultValues(parentObject, cache) },
                { TestcaseOperation.CreateTestcaseWithImportedValues,(parentObject, cache) => new CreateTestcaseWithImportedValues(parentObject, cache) },
                { TestcaseOperation.UpdateTestcaseForName, (parentObject, cache) =>new UpdateTestcaseForName(parentObject, cache) },
                { TestcaseOperation.FindTestcaseForName , (parentObject,cache) => new TestcaseUniqueNameChecker(cache) },
                { TestcaseOperation.UpdateTestcaseForFoldingInfo , (parentObject,cache) => new UpdateTestcaseForFoldingInfo(parentObject, cache) },
                { TestcaseOperation.UpdateTestcaseForTestcaseData , (parentObject,cache) => new UpdateTestcaseForTestcaseData(parentObject, cache) },
                { TestcaseOperation.UpdateTestcaseForPropertyInfo , (parentObject,cache) => new UpdateTestcaseForPropertyInfo(parentObject, cache) },
                { TestcaseOperation.UpdateTestcaseWithImportedValues , (parentObject, cache) => new UpdateTestcaseWithImportedValues(parentObject, cache) },
                { TestcaseOperation.LoadTestcase , (parentObject, cache) => new LoadTestcase(parentObject, cache) },
                { TestcaseOperation.DeleteTestcase , (parentObject,cache) => new DeleteTestcase(parentObject, cache) },
                { TestcaseOperation.PasteTestcase , (parentObject,cache) => new PasteTestcase(parentObject, cache) },
                { TestcaseOperation.UpdateTestcaseScope , (parentObject,cache) => new UpdateTestcaseScope(parentObject, cache) },
                { TestcaseOperation.FindTestcase , (parentObject,cache) => new FindTestcase(cache) }
            };

            // Notification to undo.
            this.m_NotificationProvider = Broker.GetActiveInstance(instanceId);
            // The same delegates must be passed to Unsubscribe in Dispose. Until then the broker
            // keeps calling this manager.
            this.m_NotificationProvider.Subscribe(this.OnUndoCreateTestcase, NotificationType.StorageObjectCreated);
            this.m_NotificationProvider.Subscribe(this.OnUndoDeleteTestcase, NotificationType.StorageObjectDeleted);
            this.m_NotificationProvider.Subscribe(this.OnUndoUpdateTestcaseAttribute, NotificationType.StorageObjectUpdated);
            this.m_NotificationProvider.Subscribe(this.OnUndoUpdateTestcaseScope, NotificationType.StorageScopeModified);
        }

        /// <summary>
        /// Undo logic in-case Create Testcase operation is to be undone.
        /// </summary>
        /// <param name="operation">Notification operation type.</param>
        /// <param name="args">Notification argument containting information to be used in undo operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "No testcase exists")]
        private void OnUndoCreateTestcase(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            
            // For this notification, Information must be the storage data of the test case to
            // restore.
            var storageObject = args.Information as IStorageData;
            if (storageObject == null)
            {
                throw new ArgumentException("Information is invalid");
            }
            
            if (args.ParentObject == null)
            {
                throw new ArgumentException("ParentObject is NULL");
            }

            // One storage object goes in, so the handler uses the first converted item as the
            // restored test case.
            var networkList = this.m_DalConvertUtility.StorageDataToDaObjects(new List<IStorageData> { storageObject });
            // The item is put into the cache before the event is raised, so handlers of
            // ObjectCreated can find it there.
            CacheProvider.Instance.GetCache<ISystemTestcaseDA>(this.m_CacheName).AddRange(m_DalConvertUtility.DaObjectsToCacheCollection(networkList), CacheLifetime.Cyclic);
            this.OnObjectCreated(args.ParentObject, networkList[0]);
        }
         
        /// <summary>
        /// Undo logic in-case Delete Testcase operation is to be undone.
        /// </summary>
        /// <param name="operation">Notification operation type.</param>
        /// <param name="args">Notification argument containting information to be used in undo operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Argument cannot be null")]
        private void OnUndoDeleteTestcase(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // For this notification, Information must be the non-empty id of the test case.
            var objectId = args.Information as string;
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentException("objectId is invalid");
            }

            if (args.ParentObject == null)
            {
                throw new ArgumentException("ParentObject is NULL");
            }

            // The item is removed from the cache before ObjectDeleted is raised. The event then
            // carries only the id.
            CacheProvider.Instance.GetCache<ISystemTestcaseDA>(this.m_CacheName).Remove(objectId);
            this.OnObjectDeleted(args.ParentObject, objectId);
        }
        
        /// <summary>
        /// Undo logic in-case Update testcase attribute operation is to be undone.
        /// </summary>
        /// <param name="operation">Notification operation type.</param>
        /// <param name="args">Notification argument containting information to be used in undo operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Argument cannot be null")]
        private void OnUndoUpdateTestcaseAttribute(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Notification arguments contain a Dictionary<string, string>, where Keys are propertyId and
            // values are old values.
            var info = args.Information as Dictionary<string, string>;
            if (info == null)
            {
                throw new ArgumentException("Information has invalid data");
            }

            // Only the "ID" key identifies the target. It is removed below so it is not applied as
            // an attribute.
            if (!info.ContainsKey("ID"))
            {
                throw new InvalidOperationException("Invalid ID associated");
            }

            var objId = info["ID"];

            // The cached item must be a SystemTestcaseDA, otherwise the cast throws
            // InvalidCastException.
            var daoTestcase = (SystemTestcaseDA)CacheProvider.Instance.GetCache<ISystemTestcaseDA>(this.m_CacheName)[objId];
            // This changes the dictionary the notification sender passed in.
            info.Remove("ID");

            // Name and attribute undo are exclusive. When "Name" is present, any other keys left
            // in the dictionary are not applied.
            if (info.ContainsKey("Name"))
            {
                daoTestcase.UpdateName(info["Name"], EventContext.UndoAction);
                info.Remove("Name");
            }
            else
            {
                daoTestcase.UpdateAttribute(info, EventContext.UndoAction);
            }
        }

        /// <summary>
        /// Undo logic to be execute in-case Update Testcase scope operation is to be undone.
        /// </summary>
        /// <param name="operation">Notification Type.</param>
        /// <param name="args">arguments associated.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Argument cannot be null")]
        private void OnUndoUpdateTestcaseScope(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // Notification arguments contain the list of previous scope storage data.
            var currentScope = args.Information as List<IBaseScopeStorageData>;
            // A null or empty list is rejected. All entries are taken to belong to one test case,
            // whose id is read from the first.
            if (currentScope == null || currentScope.Count < 1)
            {
                throw new ArgumentException("Information has invalid data");
            }

            var id = currentScope[0].ParentId;

            if (string.IsNullOrEmpty(id))
            {
                throw new InvalidOperationException("Invalid ID associated");
            }

            var daoTestcase = (SystemTestcaseDA)CacheProvider.Instance.GetCache<ISystemTestcaseDA>(this.m_CacheName)[id];
            ConvertUtility utility = new ConvertUtility();
            // The previous scope entries are rebuilt as data access objects for that test case
            // before being applied.
            var scopeToUpdate = utility.ConvertStorageDataToScopeDa(currentScope, id);
            daoTestcase.UpdateScope(scopeToUpdate, EventContext.UndoAction);
        }

        /// <summary>
        /// Gets the operation associated with the parameters.
        /// </summary>
        /// <param name="parentInformation">The parent information.</param>
        /// <param name="operation">The required operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Checked by Method.")]
        private IOperation GetOperation(IPlatformWrapper parentInformation, TestcaseOperation operation)
        {
            // Only operations registered in the constructor can run. After Dispose the map is
            // empty, so every request ends here.
            if (!this.m_Operation.ContainsKey(operation))
            {
                throw new ArgumentException("Invalid Input Operation: " + operation);
            }

            // Each call builds a new operation object, so operations keep no state between calls.
            return this.m_Operation[operation].Invoke(parentInformation, this.m_CacheName);
        }

        /// <summary>
        /// Executes the specific function from exposed list.
        /// </summary>
        /// <param name="platformWrapper">Parent information.</param>
        /// <param name="operation">The operation as enum.</param>
        /// <param name="informationList">List of Datatypes to be used in operations.</param>
        /// <returns>Returns the desired output.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Checked by Method.")]
        public object Execute(IPlatformWrapper platformWrapper, Enum operation, List<TestsuiteInformation> informationList)
        {
            // The operation must be a TestcaseOperation value. Storage is resolved per call from
            // the instance id.
            return this.GetOperation(platformWrapper, (TestcaseOperation)operation).Execute(StorageFactory.Instance.DataSource(this.InstanceId), informationList);
        }

        // Flag: Has Disposed already been called?
        private bool m_Disposed = false;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (m_Disposed)
            {
                return;
            }
            
            this.m_Operation.Clear();
            // This releases the storage source of this instance id.
            StorageFactory.Instance.Dispose(this.InstanceId);

            // Notifications Subscription
            if (m_NotificationProvider != null)
            {
                // Unsubscribe takes the notification type first, the reverse of Subscribe.
                m_NotificationProvider.Unsubscribe(NotificationType.StorageObjectCreated, this.OnUndoCreateTestcase);
                m_NotificationProvider.Unsubscribe(NotificationType.StorageObjectDeleted, this.OnUndoDeleteTestcase);
                m_NotificationProvider.Unsubscribe(NotificationType.StorageObjectUpdated, this.OnUndoUpdateTestcaseAttribute);
                m_NotificationProvider.Unsubscribe(NotificationType.StorageScopeModified, this.OnUndoUpdateTestcaseScope);
            }
            m_Disposed = true;
        }

        /// <summary>
        /// Occurs when [object created].
        /// </summary>
        public event DataAccessObjectCreated ObjectCreated;

        /// <summary>
        /// Notify the object is created.
        /// </summary>
        /// <param name="parentObject">Parent information object of the given data object.</param>
        /// <param name="testcaseDataObject">Object that is created.</param>
        private void OnObjectCreated(IPlatformWrapper parentObject, ISystemTestcaseDA testcaseDataObject)
        {
            var arg = new DataAccessObjectEventArgs(parentObject, testcaseDataObject, EventContext.UndoAction);
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if a handler unsubscribes meanwhile.
            var handler = this.ObjectCreated;
            if (handler != null)
            {
                handler.Invoke(this, arg);
            }
        }

        /// <summary>
        /// Occurs when an object is deleted.
        /// </summary>
        public event DataAccessObjectDeleted ObjectDeleted;

        /// <summary>
        /// Notify the object is deleted.
        /// </summary>
        /// <param name="parentObject">Parent information object of the given data object.</param>
        /// <param name="objectId">ID of the object that is deleted.</param>
        private void OnObjectDeleted(IPlatformWrapper parentObject, string objectId)
        {
            // An empty id is rejected, so ObjectDeleted never reports a missing id.
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentNullException("objectId");
            }

            var arg = new DataAccessObjectEventArgs(parentObject, objectId, EventContext.UndoAction);
            var handler = this.ObjectDeleted;
            if (handler != null)
            {
                handler.Invoke(this, arg);
            }
        }
    }
}
