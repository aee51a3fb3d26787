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
// host): the primary project is the project the working context holds (a host opens it). As the project manager it
// lists the projects open in the process. The platform's project commands: "Application.NewProject" and
// "Application.OpenProject" (argument ProjectPath: the project folder) close the primary project and open one in the
// folder, new or as it stands (the objects are kept in memory only, so an opened project starts empty);
// "Application.SaveProject", "Application.SaveProjectAs" (ProjectPath) and "Application.CloseProject" save, save in
// another folder or close it. A project has the persistences the registered persistence factories (ITiaPersistenceFactory
// DLCs) create or open for it; saving and closing go to them and tell the project's listeners.
namespace Siemens.Automation.UserProjectManagement.BL.PrimaryProject
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.ProjectManager;
    using Siemens.Automation.ProjectManager.Persistence;

    public class StandardPrimaryProjectManager : IPrimaryProjectManager, ITiaProjectManager, IDlc, ICommandTarget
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

        /// <summary>
        /// Opens a project in the folder as the platform does, into the working context: a persistence whose project
        /// context holds a root object, and the project (the DLC its ITiaProject is resolved from).
        /// </summary>
        public static StandardTiaProject Open(IWorkingContext workingContext, string projectFolder, CoreMetaInfo meta = null)
        {
            Directory.CreateDirectory(projectFolder);
            var persistence = new CorePersistence(Path.GetFullPath(projectFolder), meta);
            var project = new StandardTiaProject(persistence);
            ((DlcManager)workingContext.DlcManager).Add("Siemens.Automation.ObjectFrame.CorePersistence", persistence);
            ((DlcManager)workingContext.DlcManager).Add("Siemens.Automation.ObjectFrame.CoreContext", (IDlc)persistence.ProjectContext);
            ((DlcManager)workingContext.DlcManager).Add(StandardTiaProject.DlcId, project);
            if (workingContext.ParentWorkingContext?.WorkingContextEnvironment == WorkingContextEnvironment.Persistence)
            {
                ((DlcManager)workingContext.ParentWorkingContext.DlcManager).Add(StandardTiaProject.DlcId, project); // the project's persistence context
            }
            var root = persistence.ProjectContext.CreateInstance(persistence.CoreMeta.RegisterObjectType(new TypeId(-1), "Siemens.Automation.DomainModel.ProjectData"), null);
            ((ICoreAttributes)root.GetAttributeSet(typeof(ICoreAttributes))).Name = Path.GetFileName(persistence.ProjectPath);
            ((CoreContext)persistence.ProjectContext).EnvironmentRootObject = root;
            Siemens.Automation.DomainModel.ProjectLibrary.Create(persistence);
            return project;
        }

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            // a working context that holds no project (an application context) has no primary project
            var project = (workingContext.DlcManager as DlcManager)?.IsLoaded(StandardTiaProject.DlcId) == true
                ? workingContext.DlcManager.Load(StandardTiaProject.DlcId) as StandardTiaProject : null;
            if (project != null)
            {
                // opened by the host before any add-in was loaded: without the add-ins' persistences
                Opened(project, null);
            }
            return true;
        }

        private void Opened(StandardTiaProject project, bool? isNew)
        {
            project.Closed += (sender, e) => { PrimaryProject = null; ProjectClosed(this, new TiaProjectEventArgs(project)); };
            if (isNew.HasValue)
            {
                project.OpenPersistences(isNew.Value);
            }
            PrimaryProject = project;
            ProjectOpened(this, new TiaProjectEventArgs(project));
        }

        public bool IsResponsible(ICommand command) => command.CommandID.StartsWith("Application.", StringComparison.Ordinal)
            && new[] { "NewProject", "OpenProject", "SaveProject", "SaveProjectAs", "CloseProject" }.Contains(command.CommandID.Substring(12));

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = command.CommandID.EndsWith("NewProject") || command.CommandID.EndsWith("OpenProject") || PrimaryProject != null;
            return true;
        }

        public CommandResult Execute(ICommand command)
        {
            var project = (StandardTiaProject)PrimaryProject;
            string folder = command.Arguments?["ProjectPath"] as string;
            switch (command.CommandID)
            {
                case "Application.SaveProject":
                case "Application.SaveProjectAs":
                    if (project == null || command.CommandID.EndsWith("As") && folder == null) return command.CommandResult = new CommandResult(CommandReturnCodes.NotOK);
                    project.SaveAs(command.CommandID.EndsWith("As") ? Path.GetFullPath(folder) : null);
                    return command.CommandResult = new CommandResult(CommandReturnCodes.Success, project);
                case "Application.CloseProject":
                    project?.Close(new CloseProjectParams());
                    return command.CommandResult = new CommandResult(project != null ? CommandReturnCodes.Success : CommandReturnCodes.NotOK);
            }
            if (folder == null) return command.CommandResult = new CommandResult(CommandReturnCodes.ParameterLoadFailed);
            IWorkingContext projectContext = project?.WorkingContext ?? WorkingContext;
            CoreMetaInfo meta = project?.Persistence.CoreMeta;
            project?.Close(new CloseProjectParams());
            Opened(Open(projectContext, folder, meta), command.CommandID == "Application.NewProject");
            return command.CommandResult = new CommandResult(CommandReturnCodes.Success, PrimaryProject);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NonUndoable;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(command.CommandID);
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }

    /// <summary>
    /// A project as the project manager sees it: name, folder, root object, working context, persistences. The platform
    /// opens it into the project's working context (as the DLC its ITiaProject is resolved from); the application's
    /// project manager lists the projects open in the process.
    /// </summary>
    public class StandardTiaProject : ITiaProject, ITiaPersistence, IWorkingContextProvider, IDlc
    {
        public const string DlcId = "Siemens.Automation.ProjectManager.TiaProject";
        internal static readonly System.Collections.Generic.List<StandardTiaProject> Opened = new System.Collections.Generic.List<StandardTiaProject>();
        private readonly CorePersistence m_Persistence;
        private readonly List<KeyValuePair<ITiaPersistenceFactory, ITiaPersistence>> m_Persistences = new List<KeyValuePair<ITiaPersistenceFactory, ITiaPersistence>>();

        public StandardTiaProject(CorePersistence persistence) { m_Persistence = persistence; lock (Opened) Opened.Add(this); }

        public CorePersistence Persistence => m_Persistence;
        public string Name => System.IO.Path.GetFileName(DirectoryPath);
        public string DirectoryPath => m_Persistence.ProjectPath;
        public object RootObject => m_Persistence.ProjectContext.EnvironmentRootObject;
        public IWorkingContext WorkingContext => m_Persistence.WorkingContext;
        public ITiaPersistence MainPersistence => this;
        public event EventHandler Closing = delegate { };
        public event EventHandler Closed = delegate { };
        public event EventHandler Saving = delegate { };
        public event EventHandler Saved = delegate { };

        // The persistences of the registered factories, created for a new project, opened for one that stands.
        internal void OpenPersistences(bool isNew)
        {
            foreach (string id in ((DlcManager)WorkingContext.DlcManager).RegisteredIds(typeof(ITiaPersistenceFactory)))
            {
                var factory = (ITiaPersistenceFactory)WorkingContext.DlcManager.Load(id);
                m_Persistences.Add(new KeyValuePair<ITiaPersistenceFactory, ITiaPersistence>(factory,
                    isNew && factory.GetService(typeof(ITiaPersistenceFactoryCreateSupport)) is ITiaPersistenceFactoryCreateSupport create
                        ? create.Create(new CreateTiaPersistenceParams { ProjectRootDirectoryPath = DirectoryPath })
                        : factory.Open(new OpenTiaPersistenceParams { ProjectRootDirectoryPath = DirectoryPath })));
            }
        }

        public void Save(SaveProjectParams parameters) => SaveAs(null);

        /// <summary>Saves the project; given a folder, in that folder, which becomes the project's.</summary>
        public void SaveAs(string folder)
        {
            Saving(this, EventArgs.Empty);
            foreach (var persistence in m_Persistences)
            {
                if (folder == null)
                {
                    (persistence.Value.GetService(typeof(ITiaPersistenceSaveSupport)) as ITiaPersistenceSaveSupport)?.CommitSave();
                }
                else if (persistence.Value.GetService(typeof(ITiaPersistenceSaveAsSupport)) is ITiaPersistenceSaveAsSupport saveAs)
                {
                    persistence.Key.GetRelativePersistencePathsToBeCreated(folder).ToList().ForEach(path => Directory.CreateDirectory(path));
                    saveAs.BeginSaveAs(folder);
                    saveAs.CommitSaveAs();
                }
            }
            if (folder != null)
            {
                Directory.CreateDirectory(folder);
                m_Persistence.ProjectPath = folder;
            }
            Saved(this, EventArgs.Empty);
        }

        public void Close(CloseProjectParams parameters)
        {
            Closing(this, EventArgs.Empty);
            m_Persistences.ForEach(persistence => persistence.Value.Close());
            m_Persistence.IsOpen = false;
            lock (Opened) Opened.Remove(this);
            Closed(this, EventArgs.Empty);
        }

        void ITiaPersistence.Close() => Close(new CloseProjectParams());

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

namespace Siemens.Automation.ProjectManager.Persistence
{
    public partial interface ITiaPersistence { void Close(); }

    public partial interface ITiaPersistenceFactory : System.IServiceProvider
    {
        ITiaPersistence Open(OpenTiaPersistenceParams param);
        System.Collections.Generic.IEnumerable<string> GetRelativePersistencePathsToBeCreated(string projectDirectory);
    }

    public partial interface ITiaPersistenceFactoryCreateSupport { ITiaPersistence Create(CreateTiaPersistenceParams param); }

    public partial interface ITiaPersistenceSaveAsSupport
    {
        string BeginSaveAs(string newProjectDirectory);
        void CommitSaveAs();
    }
}
