using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using StringResourcesForFeedbackWindow = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources.FeedbackWindow;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement
{
    /// <summary>
    /// Class to deal with Error Location Navigator.
    /// </summary>
    internal class ErrorLocationNavigator : ILocationNavigator, IComparable
    {
        /// <summary>
        /// Not readonly: CanGoto replaces it with the instance currently in the testcase
        /// collection.
        /// </summary>
        private IBrowsable m_GotoBrowsable;
        /// <summary>
        /// Captured once, so the testcase can be found again by id after the original browsable
        /// instance is replaced.
        /// </summary>
        private readonly string m_GotoBrowsableId;
        private readonly PLINode m_ErrorNode;
        private readonly MultiLanguageString m_LocationText;
        /// <summary>
        /// Snapshot taken at construction, used as a fallback by LineNumber.
        /// </summary>
        private readonly int m_LineNumber;

        /// <summary>
        /// Gets the target line number for this navigator.
        /// </summary>
        internal int LineNumber
        {
            get
            {
                // A negative line number from the node falls back to the snapshot.
                if (m_ErrorNode.LineNumber >= 0)
                {
                    return m_ErrorNode.LineNumber;
                }

                return this.m_LineNumber; // if the message cell perform a refelection it can happen that m_ErrorNode will dispose. So use saved line Number.
            }
        }

        /// <summary>
        /// Gets the UId of the target for this navigator.
        /// </summary>
        internal int UId
        {
            get
            {
                return m_ErrorNode.UId;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorLocationNavigator"/> class.
        /// </summary>
        /// <param name="gotoBrowsable">Browsable to goto</param>
        /// <param name="errorNode">Error PLI Node</param>
        /// <param name="messageCellName">Message Cell Text</param>
        internal ErrorLocationNavigator(IBrowsable gotoBrowsable, IPLINode errorNode, MultiLanguageString messageCellName = null)
        {
            if (gotoBrowsable == null) { throw new ArgumentNullException("gotoBrowsable"); }
            if (errorNode == null) { throw new ArgumentNullException("errorNode"); }

            m_GotoBrowsable = gotoBrowsable;
            this.m_GotoBrowsableId = gotoBrowsable.GetService<IDomainObject>().Id;
            // Throws InvalidCastException for IPLINode implementations other than PLINode.
            m_ErrorNode = (PLINode)errorNode;
            m_LocationText = messageCellName;
            this.m_LineNumber = m_ErrorNode.LineNumber;
            // Assigns a no-op handler so Changed is never null.
            this.Changed = this.OnChanged;
        }

        /// <summary>
        /// OnChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gets the text to show in message cell
        /// </summary>
        public MultiLanguageString LocationText
        {
            get
            {
                // Line numbers are zero-based internally and shown one-based: LineNumber 9 passes
                // 10 to the format string.
                return this.m_LocationText ?? string.Format(StringResourcesForFeedbackWindow.Location_LineNumber1, LineNumber + 1);
            }
        }

        /// <summary>
        /// Occurs, if items that are visible in PropertyView have been modified
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Checks if navigator can navigate to target
        /// </summary>
        /// <param name="workingContext">Working context</param>
        /// <returns>Check flag. True if navigator can navigate to target</returns>
        public bool CanGoto(IWorkingContext workingContext)
        {
            // Check the current browsable is not null or deleted
            workingContext = m_GotoBrowsable.GetService<IWorkingContext>();
            // The caller's workingContext is replaced by the browsable's own context on the line
            // above, so the argument has no effect.
            ISessionInformation sessionInformation = SessionManager.GetSessionMangerInstance.GetSessionInstance(workingContext);
            IBrowsable systemtestFolderBrowsable = m_GotoBrowsable.GetService<ParentBrowsable>().Parent;
            SystemTestcaseCollection collection = new TestcaseBrowsableUtility().GetTestcaseCollection(sessionInformation, systemtestFolderBrowsable);
            if (collection == null)
            {
                return false;
            }

            foreach (IBrowsable current in collection)
            {
                // this does not work, if the sortorder has changed by an undo/redo action.
                // The modified browsable is materialized by the TestcaseBrowsableUtility().GetTestcaseCollection()
                // and added at the again, because the 'modified' flag is set.

                // The only way I see the work for this is to use the Id to get the real not modified
                // browable from the collection and use this oane for goto
                if (current.GetService<IDomainObject>().Id == this.m_GotoBrowsableId)
                {
                    // Goto uses whichever instance the last successful CanGoto stored here; a
                    // false result leaves the previous one in place.
                    this.m_GotoBrowsable = current;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// CompareTo
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Always 0, so every navigator compares equal to any object.
            return 0;
        }
        /// <summary>
        /// Execute navigation based on data context
        /// </summary>
        /// <param name="workingContext">Working context</param>
        /// <param name="message">Message cell of feedback window</param>
        public void Goto(IWorkingContext workingContext, IMessageCell message)
        {
            if (workingContext == null) { throw new ArgumentNullException("workingContext"); }
            if (message == null) { throw new ArgumentNullException("message"); }
            // Navigation requires a view context; other contexts throw before the editor is
            // opened.
            if (!workingContext.IsViewContext) { throw new ArgumentException("View WorkingContext is expected!"); }

            var commandProcessor = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // Open Editor
            var command = commandProcessor.CreateCommand("Application.EditObject");
            command.CommandObjects = new IBrowsable[] { m_GotoBrowsable };
            command.ContextObject = m_GotoBrowsable;
            // command now holds the executed command, whose result decides whether the jump to the
            // line follows.
            command = commandProcessor.Execute(command);

            // Goto specified line number
            if (command.CommandResult.ReturnCode == CommandReturnCodes.Success && LineNumber >= 0)
            {
                var args = new NameObjectCollection();
                // The node uid and the zero-based line are passed together as the target of the
                // navigation command.
                args.Add("UId", UId);
                args.Add("Goto.LineNumber", LineNumber);
                command = commandProcessor.CreateCommand("Application.GotoNavigation", new IBrowsable[] { m_GotoBrowsable }, args);
                command.ContextObject = m_GotoBrowsable;
                commandProcessor.Execute(command);
            }
        }
    }
}
