/*
 * Turns one error node in a test case's text tree into a navigation target for the feedback
 * window, and builds generic navigators for other command-based locations. ErrorLocationNavigator
 * keeps three things: the browsable to open, that browsable's domain id, and the error node.
 * CanGoto looks the browsable up again by that id inside its parent test case collection. Goto
 * then opens the editor through the "Application.EditObject" command and, when that succeeds and a
 * line is known, issues "Application.GotoNavigation" with the node's UId and line. Calling CanGoto
 * first means Goto works on the freshly found browsable instance. LocationNavigatorUtility checks
 * its arguments and passes them on to StandardLocationNavigator.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement
{
    internal class ErrorLocationNavigator : ILocationNavigator, IComparable
    {
        /// <summary>
        /// Not readonly, because CanGoto replaces it with the matching browsable from the current
        /// test case collection.
        /// </summary>
        private IBrowsable m_GotoBrowsable;
        /// <summary>
        /// The domain object id is captured at construction. CanGoto matches on it to find the same
        /// test case again after its browsable instance has changed.
        /// </summary>
        private readonly string m_GotoBrowsableId;
        private readonly PLINode m_ErrorNode;
        private readonly MultiLanguageString m_LocationText;
        /// <summary>
        /// The line at construction time, used as the fallback when the error node later reports a
        /// negative line.
        /// </summary>
        private readonly int m_LineNumber;

        /// <summary>
        /// Cross check here as error node might be left stranded since tree is dynamcally updated.
        /// </summary>
        internal int LineNumber
        {
            get { return (m_ErrorNode.LineNumber >= 0) ? m_ErrorNode.LineNumber : m_LineNumber; }
        }

        internal int UId
        {
            get { return m_ErrorNode.UId; }
        }

        internal ErrorLocationNavigator(IBrowsable gotoBrowsable, IPLINode errorNode, MultiLanguageString messageCellName = null)
        {
            if (gotoBrowsable == null) throw new ArgumentNullException("gotoBrowsable");
            if (errorNode == null) throw new ArgumentNullException("errorNode");

            m_GotoBrowsable = gotoBrowsable;
            // The browsable must provide an IDomainObject service, because its Id is the key
            // CanGoto searches for.
            m_GotoBrowsableId = gotoBrowsable.GetService<IDomainObject>().Id;
            // The cast means only PLINode implementations are accepted; any other IPLINode throws
            // InvalidCastException here.
            m_ErrorNode = (PLINode)errorNode;
            m_LocationText = messageCellName;
            m_LineNumber = m_ErrorNode.LineNumber;
        }

        public MultiLanguageString LocationText
        {
            get
            {
                return m_LocationText ?? string.Format(Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources.FeedbackWindow.Location_LineNumber, LineNumber + 1);
            }
        }

        public event EventHandler Changed;

        public bool CanGoto(IWorkingContext workingContext)
        {
            //cannot go to the error in the parameters directly, since parameters are not dynamic ,they are passed 
            //by value to scripts. We need to instantiate a new test suite testcase from testcase collection and go to it.
            workingContext = m_GotoBrowsable.GetService<IWorkingContext>();
            // The working context comes from the stored browsable, not the argument. It and the
            // parent browsable locate the collection the test case belongs to.
            ISessionInformation sessionInformation = ApplicationTestManager.GetSessionInstance(workingContext);
            IBrowsable testcaseCollectionBrowsable = m_GotoBrowsable.GetService<ParentBrowsable>().Parent;
            var tcCollection = new TestcaseBrowsableUtility().GetTestcaseCollection(sessionInformation, testcaseCollectionBrowsable);
            // Without a collection there is nothing to navigate to.
            if (tcCollection == null)
                return false;
            foreach (IBrowsable browsable in tcCollection)
            {
                if (browsable.GetService<IDomainObject>().Id != m_GotoBrowsableId)
                    continue;
                // Later Goto calls open this matching instance instead of the one passed to the
                // constructor.
                m_GotoBrowsable = browsable;
                return true;
            }
            // The test case id no longer appears in the collection.
            return false;
        }

        public int CompareTo(object obj)
        {
            return 0;
        }

        public void Goto(IWorkingContext workingContext, IMessageCell message)
        {
            if (workingContext == null) throw new ArgumentNullException("workingContext");
            if (message == null) throw new ArgumentNullException("message");
            // The editor commands below require a view context.
            if (!workingContext.IsViewContext) throw new ArgumentException("View WorkingContext is expected!");

            // Both commands run through the same command processor, which is loaded from the DLC
            // manager.
            var processor = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            ICommand command = processor.CreateCommand("Application.EditObject");
            command.CommandObjects = new IBrowsable[] { m_GotoBrowsable };
            command.ContextObject = m_GotoBrowsable;
            // Execute returns the command whose result is checked. If the open fails or the line
            // is negative, the method stops here, so the editor may stay open without jumping.
            command = processor.Execute(command);
            if (command.CommandResult.ReturnCode != CommandReturnCodes.Success || LineNumber < 0)
                return;

            // UId identifies the error node and Goto.LineNumber gives the line; the navigation
            // command receives both as arguments.
            var args = new NameObjectCollection();
            args.Add("UId", UId);
            args.Add("Goto.LineNumber", LineNumber);
            ICommand gotoCommand = processor.CreateCommand("Application.GotoNavigation", new IBrowsable[] { m_GotoBrowsable }, args);
            gotoCommand.ContextObject = m_GotoBrowsable;
            processor.Execute(gotoCommand);
        }
    }

    internal static class LocationNavigatorUtility
    {
        internal static ILocationNavigator GetLocationNavigator(IBrowsable testcaseBrowsable, string commandId, NameObjectCollection commandArgs, MultilingualText name)
        {
            if (testcaseBrowsable == null) throw new ArgumentNullException("testcaseBrowsable");
            // A null, empty or whitespace-only command id is rejected with ArgumentNullException.
            // commandArgs is not checked and is passed on as given.
            if (string.IsNullOrEmpty(commandId == null ? null : commandId.Trim())) throw new ArgumentNullException("commandId");
            if (name == null) throw new ArgumentNullException("name");
            return StandardLocationNavigator.Create(new StandardLocationNavigatorData
            {
                CommandId = commandId,
                CommandObjects = new IBrowsable[] { testcaseBrowsable },
                CommandArguments = commandArgs,
                LocationText = name
            });
        }
    }
}
