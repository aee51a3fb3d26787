/*
 * Expands the project navigator once a project is open and the view is not compact. A request is
 * raised when the project manager reports a project opened, or during Attach if a project is
 * already open; this sets NeedsToExpand. Each view-state update from OnNext also retries the
 * request. TryToExpandIfNeeded starts a delegate asynchronously, and that delegate posts the
 * expand step to the ISynchronizeInvoke thread. The expand step checks the view and the flag only
 * when it actually runs.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;
using Siemens.Welrator.PlcSim.Application.Application.Views;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.Application
{
    [UsedImplicitly]
    class PnvExpander : IObserver<ViewState>, IDlc
    {
        /// <summary>
        /// Holds the latest value from OnNext. The expand step reads it when it runs, not when it
        /// is scheduled.
        /// </summary>
        private ViewState Current;
        /// <summary>
        /// Only the first expand step that passes both checks clears this flag, so later view
        /// changes do not expand the navigator again.
        /// </summary>
        private bool NeedsToExpand;

        private readonly CurrentProject Project;
        private IPrimaryProjectManager ProjectManager;

        public PnvExpander()
        {
            Project = Ioc.Resolve<CurrentProject>();
        }

        private void ExpandPnv(object sender, EventArgs e)
        {
            NeedsToExpand = true;
            TryToExpandIfNeeded();
        }

        private void TryToExpandIfNeeded()
        {
            // Returns without touching the flag, so a later OnNext or ProjectOpened can still
            // expand the navigator.
            if (!Project.HasProject)
            {
                return;
            }

            var manager = WorkingContext.DlcManager;

            var cp = manager.Get<ICommandProcessor>();
            var sync = manager.Get<ISynchronizeInvoke>();

            Action expand = () =>
            {
                // In compact view the flag stays set, so switching to another view through OnNext
                // expands the navigator at that point.
                if (Current == ViewState.CompactView || !NeedsToExpand)
                {
                    return;
                }

                NeedsToExpand = false;

                ICoreObject no1 = null;
                ICoreObject obj2 = null;
                NameObjectCollection parameters = new NameObjectCollection();
                parameters["GenericBrowser.ID"] = "ProjectNavigator";
                parameters["Expand"] = "true";
                ICommand command = cp.CreateCommand("Application.GotoNavigation", new List<object> { no1, obj2 }, parameters);
                cp.Execute(command);
            };

            Action endLoading = () =>
            {
                sync.BeginInvoke(expand, null);
            };

            // The caller returns before the expansion happens, and the command itself runs through
            // the sync object's BeginInvoke.
            endLoading.BeginInvoke(null, null);
        }


        public void OnNext(ViewState value)
        {
            Current = value;
            TryToExpandIfNeeded();
        }

        public void OnError(Exception error)
        {

        }

        public void OnCompleted()
        {

        }

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;

            ProjectManager = WorkingContext.DlcResolver.Get<IPrimaryProjectManager>();
            // The handler must be removed again in Detach.
            ProjectManager.ProjectOpened += ExpandPnv;

            if (Project.HasProject)
            {
                // Covers a project opened before Attach. The null arguments are fine because
                // ExpandPnv ignores them.
                ExpandPnv(null, null);
            }

            return true;
        }

        public void PostAttach()
        {

        }

        public void PreDetach()
        {

        }

        public void Detach()
        {
            ProjectManager.ProjectOpened -= ExpandPnv;
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            // Every context shares this one instance, together with its flag and view state.
            return this;
        }

        public PreDetachResults CanUnload
        {
            get { return PreDetachResults.Pass; }
        }

        public string ClassName
        {
            get { return GetType().ToString(); }
        }

        public IWorkingContext WorkingContext { get; private set; }
    }
}
