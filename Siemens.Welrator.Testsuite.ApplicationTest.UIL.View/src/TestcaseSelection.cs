/*
 * Runs after test cases are added to a collection and moves the project navigator to them. A
 * single new test case is reached with a GotoNavigation command. Several are selected as rows in
 * the first grid of the active view after their parent node is expanded. Both paths resolve
 * services from the session's view working context and return quietly when that context, the
 * service or a grid is missing. Nothing happens unless singleSelection is true.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using System;
using System.Collections.Generic;
using static Siemens.Automation.Basics.Extensions.BasicsExtensions;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View
{
    internal class TestcaseSelection
    {
        /// <summary>
        /// Reference to session.
        /// </summary>
        private readonly ISessionInformation m_Session;

        /// <summary>
        /// Accountable to handle selection.
        /// </summary>
        public TestcaseSelection(ISessionInformation session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            m_Session = session;
        }

        /// <summary>
        /// Rule of selection as per specification.
        /// </summary>
        /// <param name="singleSelection">Reference of single selection.</param>
        /// <param name="newlyAddedBrowsables">List of newly added Testcase browsables.</param>
        internal void SetSelection(bool singleSelection, List<IBrowsable> newlyAddedBrowsables)
        {
            // An empty list is allowed; only null is rejected.
            if (newlyAddedBrowsables == null)
            {
                throw new ArgumentNullException(nameof(newlyAddedBrowsables));
            }
            // When singleSelection is false, nothing is navigated or selected.
            if (singleSelection)
            {
                // Exactly one browsable goes to navigation. Zero or more than one go to the grid
                // path, which returns at once for an empty list.
                if (newlyAddedBrowsables.Count == 1)
                {
                    PnvGotoNavigation(newlyAddedBrowsables[0]);
                    return;
                }
                SelectMultipleRowsInPnv(newlyAddedBrowsables);
            }
        }

        /// <summary>
        /// Handles the command processor.
        /// </summary>
        /// <param name="testcaseBrowsable">Newly Created testcase browsable.</param>
        private void PnvGotoNavigation(IBrowsable testcaseBrowsable)
        {
            // The ?. yields null when there is no view working context, so the method returns
            // without issuing a command.
            ICommandProcessor commandProcessor = (ICommandProcessor)m_Session.ViewWorkingContext?.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            if (commandProcessor == null)
            {
                return;
            }
            ICommand command = commandProcessor.CreateCommand("Application.GotoNavigation", new IBrowsable[] { testcaseBrowsable });
            // This argument sends the navigation to the project navigator browser.
            command.Arguments.Add("GenericBrowser.ID", "ProjectNavigator");
            commandProcessor.Execute(command);
        }

        /// <summary>
        /// Handles selection in PNV.
        /// </summary>
        /// <param name="testcaseBrowsables">Newly Created testcase browsables.</param>
        private void SelectMultipleRowsInPnv(List<IBrowsable> testcaseBrowsables)
        {
            if (testcaseBrowsables.Count == 0)
            {
                return;
            }
            // The parent of the first test case is the one node expanded for all of them. This
            // lookup runs before the view-context check.
            var node = testcaseBrowsables[0].GetService<ParentBrowsable>().Parent;
            IWorkingContext viewWorkingContext = m_Session.ViewWorkingContext;
            // Grid selection needs a working context that is a view context; otherwise the rows
            // are left unselected.
            if (viewWorkingContext == null || !viewWorkingContext.IsViewContext)
            {
                return;
            }
            var activeView = ((IActiveView)viewWorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ActiveViewService")).ActiveView;
            // Only the active view's direct child controls are searched. The first grid found is
            // used and the loop ends. If no grid is found, nothing is selected.
            foreach (var item in activeView.Control.Controls)
            {
                if (item is IGrid grid)
                {
                    ((IGridTreeListView)((IGridStructure)grid).Body).ExpandRow(node);
                    ((IGridStructure)grid).Body.SelectionManager.CreateSelection(AreaDescription.AllColumns,
                                                        testcaseBrowsables.ToObjectArray(), true);
                    // The return stops after the first grid, so later grids in the same view are
                    // not touched.
                    return;
                }
            }
        }
    }
}
