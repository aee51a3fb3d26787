// Stand-in for the controller object-model client's trace (Siemens.Automation.OMSPlus.Managed, outside host): its
// error channel, written to the process's standard error.
namespace Siemens.Automation.OMSPlus.Managed
{
    public static partial class Trace
    {
        public static System.IO.TextWriter Error => System.Console.Error;
    }
}

// Stand-in for the platform's project management (Siemens.Automation.UserProjectManagement, ProjectManager; outside
// host): the primary project is the project the working context holds (a host opens it); saving and closing tell the
// project's listeners. As the project manager it lists the projects open in the process and opens none (the host opens
// one at its start).
namespace Siemens.Automation.UserProjectManagement.BL.PrimaryProject
{
    using System;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ProjectManager;
    using Siemens.Automation.ProjectManager.Persistence;

    public class StandardPrimaryProjectManager : IPrimaryProjectManager, ITiaProjectManager, IDlc
    {
        public System.Collections.Generic.IEnumerable<ITiaProject> OpenedProjects { get { lock (StandardTiaProject.Opened) return StandardTiaProject.Opened.ToArray(); } }
        public event EventHandler<System.ComponentModel.CancelEventArgs> Opening = delegate { };
        public ITiaProject OpenProject(OpenProjectParams parameters) => throw new NotSupportedException("The host opens its one project at its start: " + parameters.ProjectFile);

        public ITiaProject PrimaryProject { get; private set; }
        public event EventHandler<TiaProjectEventArgs> ProjectOpened = delegate { };
        public event EventHandler<TiaProjectEventArgs> ProjectClosed = delegate { };

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            // a working context that holds no project (an application context) has no primary project
            var project = (workingContext.DlcManager as DlcManager)?.IsLoaded(StandardTiaProject.DlcId) == true
                ? workingContext.DlcManager.Load(StandardTiaProject.DlcId) as StandardTiaProject : null;
            if (project != null)
            {
                project.Closed += (sender, e) => { PrimaryProject = null; ProjectClosed(this, new TiaProjectEventArgs(project)); };
                PrimaryProject = project;
                ProjectOpened(this, new TiaProjectEventArgs(project));
            }
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }

    /// <summary>
    /// A project as the project manager sees it: name, folder, root object, working context, persistence. The platform
    /// opens it into the project's working context (as the DLC its ITiaProject is resolved from); the application's
    /// project manager lists the projects open in the process.
    /// </summary>
    public class StandardTiaProject : ITiaProject, ITiaPersistence, IWorkingContextProvider, IDlc
    {
        public const string DlcId = "Siemens.Automation.ProjectManager.TiaProject";
        internal static readonly System.Collections.Generic.List<StandardTiaProject> Opened = new System.Collections.Generic.List<StandardTiaProject>();
        private readonly CorePersistence m_Persistence;

        public StandardTiaProject(CorePersistence persistence) { m_Persistence = persistence; lock (Opened) Opened.Add(this); }

        public string Name => System.IO.Path.GetFileName(DirectoryPath);
        public string DirectoryPath => m_Persistence.ProjectPath;
        public object RootObject => m_Persistence.ProjectContext.EnvironmentRootObject;
        public IWorkingContext WorkingContext => m_Persistence.WorkingContext;
        public ITiaPersistence MainPersistence => this;
        public event EventHandler Closing = delegate { };
        public event EventHandler Closed = delegate { };
        public event EventHandler Saving = delegate { };
        public event EventHandler Saved = delegate { };

        public void Save(SaveProjectParams parameters) { Saving(this, EventArgs.Empty); Saved(this, EventArgs.Empty); }

        public void Close(CloseProjectParams parameters)
        {
            Closing(this, EventArgs.Empty);
            m_Persistence.IsOpen = false;
            lock (Opened) Opened.Remove(this);
            Closed(this, EventArgs.Empty);
        }

        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : m_Persistence.GetService(serviceType);

        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public bool Attach(IWorkingContext workingContext) => true;
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }
}
