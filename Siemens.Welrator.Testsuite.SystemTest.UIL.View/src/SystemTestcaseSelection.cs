/*
 * Moves the navigator selection to testcase browsables that were just added to a collection, and
 * acts only when the single-selection flag is set. A single browsable is reached through the
 * "Application.GotoNavigation" command aimed at "ProjectNavigator". Several are selected by
 * expanding their parent folder in the active view's grid and selecting their rows. Both paths do
 * nothing when the session lacks a usable view context.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.CommandService;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.SystemTest.Parser;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;
using Siemens.Automation.CommonServices;
namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View
{
    internal class SystemTestcaseSelection
    {
        /// <summary>
        /// ViewWorkingContext is read from this session on each call, not at construction, so a
        /// view context that appears later is still used.
        /// </summary>
        private readonly ISessionInformation m_Session;

        public SystemTestcaseSelection(ISessionInformation session)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            m_Session = session;
        }

        /// <summary>
        /// A false singleSelection means no selection change at all. An empty list takes the
        /// multi-row path, which returns at once.
        /// </summary>
        internal void SetSelection(bool singleSelection, List<IBrowsable> newlyAddedBrowsables)
        {
            if (newlyAddedBrowsables == null)
                throw new ArgumentNullException(nameof(newlyAddedBrowsables));

            if (singleSelection)
            {
                if (newlyAddedBrowsables.Count == 1)
                {
                    PnvGotoNavigation(newlyAddedBrowsables[0]);
                }
                else
                {
                    SelectMultipleRowsInPnv(newlyAddedBrowsables);
                }
            }
        }

        private void PnvGotoNavigation(IBrowsable testcaseBrowsable)
        {
            IWorkingContext viewWorkingContext = m_Session.ViewWorkingContext;
            // The command processor comes from the view context's DLC manager; with no view
            // context the null-conditional yields null and the method returns without navigating.
            var commandProcessor = (ICommandProcessor)viewWorkingContext?.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            if (commandProcessor == null)
                return;

            var command = commandProcessor.CreateCommand("Application.GotoNavigation", new IBrowsable[] { testcaseBrowsable });
            command.Arguments.Add("GenericBrowser.ID", (object)"ProjectNavigator");
            commandProcessor.Execute(command);
        }

        private void SelectMultipleRowsInPnv(List<IBrowsable> testcaseBrowsables)
        {
            if (testcaseBrowsables.Count == 0)
                return;

            // The folder to expand is the parent of the first browsable only, and it is looked up
            // before the view-context check below.
            ParentBrowsable parentBrowsable = testcaseBrowsables[0].GetService<ParentBrowsable>();
            IBrowsable folderBrowsable = parentBrowsable.Parent;

            IWorkingContext viewWorkingContext = m_Session.ViewWorkingContext;

            // Needs a view context that reports IsViewContext; otherwise nothing is expanded or
            // selected.
            if (!(viewWorkingContext != null && viewWorkingContext.IsViewContext))
                return;
            IDlcManager dlcManager = viewWorkingContext.DlcManager;
            IActiveView activeView = (IActiveView)dlcManager.Load("Siemens.Automation.FrameApplication.ActiveViewService");

            // Walks the active view's top-level controls and works only on the first one that is
            // an IGrid. It assumes that grid is also an IGridStructure whose body is an
            // IGridTreeListView.
            foreach (object control in activeView.ActiveView.Control.Controls)
            {
                if (control is IGrid)
                {
                    // Expand folder in PNV so that structure can be visible
                    (((IGridStructure)control).Body as IGridTreeListView).ExpandRow(folderBrowsable);

                    // Select the rows
                    ((IGridStructure)control).Body.SelectionManager.CreateSelection(
                        AreaDescription.AllColumns, testcaseBrowsables.ToObjectArray(), true);
                    // Stops after the first grid, so any later grids keep their selection.
                    break;
                }
            }
        }
    }
}
