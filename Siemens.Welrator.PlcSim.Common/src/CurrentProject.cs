/*
 * Gives the rest of the code one access point to the currently open project, and registers itself
 * as a container singleton on construction. It relays the project manager's open and close events
 * as parameterless Opened and Closed events. It resolves the project's persistence, working
 * context and root object lazily through a chain of properties. Reading RootObject marshals the
 * lookup onto the synchronizer's thread when required, so it can be called from any thread.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager.Persistence;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;

namespace Siemens.Welrator.PlcSim.Common
{
    public class CurrentProject
    {
        private readonly ApplicationWorkingContext AppContext;
        private readonly IPrimaryProjectManager ProjectManager;
        private readonly ISynchronizeInvoke Syn;
        
        public CurrentProject(IPrimaryProjectManager projectManager, ISynchronizeInvoke syn, ApplicationWorkingContext appContext)
        {
            this.RegisterSingleton();
            ProjectManager = projectManager;
            Syn = syn;
            AppContext = appContext;
            ProjectManager.ProjectOpened += OnOpened;
            ProjectManager.ProjectClosed += OnClosed;
        }

        public virtual ICoreObject RootObject
        {
            get
            {
                ICoreObject root = null;
                // The lambda writes to the captured local, so root holds the result both after a
                // synchronous Invoke and after a direct call.
                Action action = () => root = GetRootObject();
                if (Syn.InvokeRequired)
                {
                    // Invoke waits until the action has run on the owning thread, which is why
                    // root can be returned right after.
                    Syn.Invoke( action, null);
                }
                else
                {
                    action();
                }
                return root;
            }
        }

        /// <summary>
        /// Resolution runs PrimaryProjManager, MainPersistence, MainWorkingContext,
        /// CorePersistence; with no primary project every later link is null.
        /// </summary>
        private ICorePersistence CorePersistence => MainWorkingContext?.DlcResolver.Get<ICorePersistence>();

        private IWorkingContext MainWorkingContext => MainPersistence?.GetService<IWorkingContextProvider>().WorkingContext;

        private ITiaPersistence MainPersistence => PrimaryProjManager.PrimaryProject?.MainPersistence;

        /// <summary>
        /// Resolved again from the application context on every access.
        /// </summary>
        private IPrimaryProjectManager PrimaryProjManager => AppContext.Context.DlcResolver.Get<IPrimaryProjectManager>();

        /// <summary>
        /// True only while the chain down to core persistence resolves to an object.
        /// </summary>
        public virtual bool HasProject => CorePersistence != null;

        /// <summary>
        /// Starts with an empty handler so Closed() can be raised without a null check; Opened
        /// works the same way.
        /// </summary>
        public event Action Closed = () => { };

        private void OnClosed(object sender, EventArgs e)
        {
            Closed();
        }

        public event Action Opened = () => { };

        private void OnOpened(object sender, EventArgs e)
        {
            Opened();
        }

        private ICoreObject GetRootObject()
        {
            return CorePersistence?.ProjectContext?.EnvironmentRootObject;
        }

        public virtual T GetDlcFromProjectContext<T>(string id = null) where T : class
        {
            // With no project the root is null and the method returns null; a root that is not an
            // IWorkingContextProvider makes the cast throw.
            var wc = (IWorkingContextProvider) RootObject;
            return wc?.WorkingContext.GetDlc<T>( id);
        }

        public IWorkingContext GetMainWorkingContext()
        {
            return MainWorkingContext;
        }
    }
}
