using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Common.Services.Notification.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Notification
{
    /// <summary> Class which handles some delicate operations while actions are undone.</summary>
    internal class UndoRedoHandler
    {
        /// <summary>
        /// Listens for undo notifications. On UndoCreate it adds the domain object to the folder's
        /// collection, and on UndoDelete it removes the matching testcase.
        /// </summary>
        private readonly ISessionInformation m_Session;
        private readonly TestcaseBrowsableUtility m_TestcaseUtility;

        /// <summary> Initializes a new instance of the <see cref="UndoRedoHandler" /> class.</summary>
        /// <param name="session"> The testcase session. </param>
        internal UndoRedoHandler(ISessionInformation session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            m_Session = session;
            m_TestcaseUtility = new TestcaseBrowsableUtility();
            // The broker is chosen by the session's InstanceId, so only notifications of this
            // instance arrive.
            IBroker brokerInstance = Broker.GetActiveInstance(session.InstanceId);
            brokerInstance.Subscribe(this.OnUndoCreateTestcase, NotificationType.UndoCreate);
            brokerInstance.Subscribe(this.OnUndoDeleteTestcase, NotificationType.UndoDelete);
        }

        /// <summary> Callback to be executed when create undo operation is performed.</summary>
        /// <param name="operation"> The operation. </param>
        /// <param name="args"> The arguments. </param>
        /// <exception cref="System.ArgumentNullException"> 
        /// Args is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// testcaseDO object is null.
        /// Invalid parent is associated.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">Invalid Browsable is getting asscociated.</exception>
        private void OnUndoCreateTestcase(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // For UndoCreate, Information carries the testcase domain object itself.
            var testcaseDO = args.Information as ITestcaseDO;
            if (testcaseDO == null)
            {
                throw new ArgumentException("testcaseDO is NULL");
            }

            if (args.ParentObject?.PlatformObject == null)
            {
                throw new ArgumentException("Invalid parent associated!");
            }

            var parent = args.ParentObject.PlatformObject as IBrowsable;
            // Both handlers require the parent to be an application test folder, because only such
            // folders yield a testcase collection.
            if (parent == null || parent.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder")
            {
                throw new InvalidOperationException("Invalid browsable associated");
            }

            var testcaseCollection = m_TestcaseUtility.GetTestcaseCollection(m_Session, parent);
            testcaseCollection.Add(new System.Collections.Generic.List<ITestcaseDO> { testcaseDO }, parent, true);
        }

        /// <summary> Callback to be executed when delete undo operation is performed.</summary>
        /// <param name="operation"> The operation. </param>
        /// <param name="args"> The arguments. </param>
        /// <exception cref="System.ArgumentNullException"> 
        /// Args is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// objectId is NULL.
        /// Invalid parent is associated.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">Invalid Browsable is getting asscociated.</exception>
        private void OnUndoDeleteTestcase(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // For UndoDelete, Information carries the domain object id as a string. An empty
            // string counts as missing.
            var objectId = args.Information as string;
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentException("objectId is NULL");
            }

            if (args.ParentObject?.PlatformObject == null)
            {
                throw new ArgumentException("Invalid parent associated!");
            }

            var parent = args.ParentObject.PlatformObject as IBrowsable;
            if (parent == null || parent.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder")
            {
                throw new InvalidOperationException("Invalid browsable associated");
            }

            var testcaseCollection = m_TestcaseUtility.GetTestcaseCollection(m_Session, parent);
            // The testcase is found by domain object Id. If it is not in the collection, nothing
            // is deleted and no error is raised.
            var testcase =
                 testcaseCollection?.Cast<IBrowsable>()
                     .FirstOrDefault(x => x.GetService<IDomainObject>().Id == objectId);
            if (testcase == null)
            {
                return;
            }

            testcaseCollection.Delete(new System.Collections.Generic.List<IBrowsable> { testcase }, EventContext.Regular);
        }
    }
}
