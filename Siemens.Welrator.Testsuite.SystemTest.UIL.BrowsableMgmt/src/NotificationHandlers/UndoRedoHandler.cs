/*
 * Keeps the browsable testcase collection in step with domain-object creation and deletion
 * notifications. The constructor subscribes both handlers to the notification broker of the
 * session's instance. A created testcase is added to its system test folder's collection. A
 * deleted one is found by object id and removed from that collection in the undo context. Both
 * handlers throw unless the parent is a system test folder browsable, and a deletion whose
 * testcase is already absent is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Common.Services.Notification.Internal;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.NotificationHandlers
{
    /// <summary>
    /// This class defined methods for doing UNDO and REDO operations
    /// CASES HANDLED
    /// 1) UNDO and re-do createSystemtestcase        
    /// 2) UNDO and re-do deletesystemtestcase
    /// </summary>
    internal class UndoRedoHandler
    {
        private readonly ISessionInformation m_Session;
        /// <summary>
        /// Shared by both handlers to resolve the folder's testcase collection.
        /// </summary>
        private readonly TestcaseBrowsableUtility m_TestcaseUtility;
        internal UndoRedoHandler(ISessionInformation session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            this.m_Session = session;
            m_TestcaseUtility = new TestcaseBrowsableUtility();
            // Subscriptions go to the broker active for this session's instance.
            IBroker broker = Siemens.Welrator.Testsuite.Common.Services.Notification.Broker.GetActiveInstance(session.InstanceId);
            broker.Subscribe(OnUndoCreateTestcase, NotificationType.DomainObjectCreated);
            broker.Subscribe(OnUndoDeleteTestcase, NotificationType.DomainObjectDeleted);
        }
        
        /// <summary>
        /// This method will perform undo for create systemtestcase.
        /// </summary>
        /// <param name="operation">Notification operation.</param>
        /// <param name="args">Argument is notification argument</param>
        private void OnUndoCreateTestcase(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // A notification whose Information is not a system testcase domain object throws
            // rather than being skipped.
            ISystemTestcaseDO systemTestcaseDo = args.Information as ISystemTestcaseDO;
            if (systemTestcaseDo == null)
            {
                throw new ArgumentException("testcaseDO is NULL");
            }

            if (args.ParentObject?.PlatformObject == null)
            {
                throw new ArgumentException("Invalid parent associated!");
            }

            // This is the same type check as in GetTestcaseCollection, but here a mismatch throws
            // instead of yielding null.
            IBrowsable systemTestcaseFolder = args.ParentObject.PlatformObject as IBrowsable;
            if (systemTestcaseFolder == null
                || systemTestcaseFolder.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.SystemTestFolder")
            {
                throw new System.InvalidOperationException("Invalid browsable associated");
            }

            var browsableTestCases = m_TestcaseUtility.GetTestcaseCollection(this.m_Session, systemTestcaseFolder);
            browsableTestCases.Add(new List<ISystemTestcaseDO> { systemTestcaseDo }, systemTestcaseFolder, true);
        }

        /// <summary>
        /// This method will perform undo for delete systemtestcase.
        /// </summary>
        /// <param name="operation">Notification operation.</param>
        /// <param name="args">Argument is notification argument</param>
        private void OnUndoDeleteTestcase(NotificationType operation, NotificationArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            // For deletions, Information carries the deleted object's id as a string, not the
            // domain object.
            string objectId = args.Information as string;
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentException("objectId is NULL");
            }

            if (args.ParentObject?.PlatformObject == null)
            {
                throw new ArgumentException("Invalid parent associated!");
            }

            IBrowsable systemTestcaseFolder = args.ParentObject.PlatformObject as IBrowsable;
            if (systemTestcaseFolder == null
                || systemTestcaseFolder.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.SystemTestFolder")
            {
                throw new System.InvalidOperationException("Invalid browsable associated");
            }
            var browsableTestCases = m_TestcaseUtility.GetTestcaseCollection(this.m_Session, systemTestcaseFolder);
            // Searches the collection for the browsable whose domain object id matches. A null
            // collection or no match gives null.
            var commandObjects = browsableTestCases?.Cast<IBrowsable>().FirstOrDefault(x => x.GetService<IDomainObject>().Id == objectId);

            if (commandObjects == null)
            {
                return;
            }
            // The removal is tagged with EventContext.UndoAction.
            browsableTestCases.Delete(new List<IBrowsable> { commandObjects }, EventContext.UndoAction);
        }
    }
}
