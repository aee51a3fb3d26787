/*
 * Supplies two persistence factories for a project: one for the simulator's editor layout and one
 * for runtime data. Each maps the project root to its own data directory through a constants
 * class, resolves a persistence object, points it at that directory and returns it from both Open
 * and Create. The editor factory queues editor reopening after Open and creates the directory on
 * Create. The runtime factory reads the stored CPU family at once in both cases and leaves
 * directory creation to the first save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ProjectManager.Persistence;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence
{
    [UsedImplicitly]
    internal class EditorPersistenceFactory : ITiaPersistenceFactory, IServiceProvider, ITiaPersistenceFactoryCreateSupport, IDlc
    {
        private readonly EditorPersistenceConstants PersistenceConstants = Ioc.Resolve<EditorPersistenceConstants>();
        private readonly ISynchronizeInvoke Synchronize = Ioc.Resolve<ISynchronizeInvoke>();

        public bool Attach(IWorkingContext workingContext)
        {
            // The context is only stored, and returning true accepts the attach.
            WorkingContext = workingContext;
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
        }

        public IDlc Clone(IWorkingContext workingContext) => null;

        public PreDetachResults CanUnload { get; }

        public string ClassName => GetType().Name;

        public IWorkingContext WorkingContext { get; private set; }

        /// <summary>
        /// The only service offered is create support, which is this factory itself; any other type
        /// gets null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(ITiaPersistenceFactoryCreateSupport))
            {
                return this;
            }

            return null;
        }

        /// <summary>
        /// Resolves the persistence from the container and sets its path before returning it. The
        /// path is the full data directory, for example projDir/AdditionalFiles/sim_editor.
        /// </summary>
        private EditorPersistence Initialize(string projDir)
        {
            var persistence = Ioc.Resolve<EditorPersistence>();
            persistence.SetPath(PersistenceConstants.GetFullDirectoryPath(projDir));
            return persistence;
        }

        public IEnumerable<string> GetExistingRelativePersistencePaths(string projectRootDirectoryPath)
        {
            // Only a data directory that already exists on disk is reported, so a project without
            // one yields an empty sequence.
            return GetRelativePersistencePathsToBeCreated(projectRootDirectoryPath).Where(Directory.Exists);
        }

        public ITiaPersistence Open(OpenTiaPersistenceParams param)
        {
            var persistence = Initialize(param.ProjectRootDirectoryPath);
            // BeginInvoke queues OpenEditors on the synchronizing object and returns at once, so
            // the persistence is handed back before any editor command runs.
            Synchronize.BeginInvoke((System.Action)persistence.OpenEditors, null);
            return persistence;
        }

        public IEnumerable<string> GetRelativePersistencePathsToBeCreated(string projectDirectory)
        {
            yield return PersistenceConstants.GetFullDirectoryPath(projectDirectory);
        }

        public ITiaPersistence Create(CreateTiaPersistenceParams param)
        {
            var persistence = Initialize(param.ProjectRootDirectoryPath);
            // A new project gets its directory now, because EditorSave.CommitSave opens files
            // there without creating the directory.
            Directory.CreateDirectory(persistence.RelativeDirectoryPath);
            return persistence;
        }
    }

    /// <summary>
    /// Runtime data lives in a SIM folder under the project's additional folder. The CPU family
    /// goes in a file named family and the runtime state in the rt subdirectory.
    /// </summary>
    public class RuntimePersistenceConstants : IPersistencePath
    {
        public string FamilyFileName => "family";
        public string RuntimeDir => "rt";

        public string GetFullDirectoryPath(string projectDirectory)
        {
            return Path.Combine(projectDirectory, Automation.Basics.ProjectFolderArchitecture.AdditionalFolder, "SIM");
        }
    }

    internal class RuntimePersistenceFactory : ITiaPersistenceFactory, IServiceProvider, ITiaPersistenceFactoryCreateSupport, IDlc
    {
        private readonly RuntimePersistenceConstants PersistenceConstants = Ioc.Resolve<RuntimePersistenceConstants>();

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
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
        }

        public IDlc Clone(IWorkingContext workingContext) => null;

        public PreDetachResults CanUnload { get; }

        public string ClassName => GetType().Name;

        public IWorkingContext WorkingContext { get; private set; }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(ITiaPersistenceFactoryCreateSupport))
            {
                return this;
            }

            return null;
        }

        private RuntimePersistence Initialize(string projDir)
        {
            var persistence = Ioc.Resolve<RuntimePersistence>();
            persistence.SetPath(PersistenceConstants.GetFullDirectoryPath(projDir));
            // Open reads the saved CPU family right away, on Create as well as on Open. With no
            // family file it does nothing.
            persistence.Open();
            return persistence;
        }

        public IEnumerable<string> GetExistingRelativePersistencePaths(string projectRootDirectoryPath)
        {
            return GetRelativePersistencePathsToBeCreated(projectRootDirectoryPath).Where(Directory.Exists);
        }

        public ITiaPersistence Open(OpenTiaPersistenceParams param)
        {
            return Initialize(param.ProjectRootDirectoryPath);
        }

        public IEnumerable<string> GetRelativePersistencePathsToBeCreated(string projectDirectory)
        {
            yield return PersistenceConstants.GetFullDirectoryPath(projectDirectory);
        }

        public ITiaPersistence Create(CreateTiaPersistenceParams param)
        {
            // No directory is created here; RuntimeSave.CommitSave creates it before writing.
            return Initialize(param.ProjectRootDirectoryPath);
        }
    }
}
