/*
 * Keeps the compact process's project name in step with the primary project name. RunService
 * subscribes to project-open events and sends the name once, and each opened project's Saved and
 * Closed events send it again. The name is empty when no project is open, nothing is sent while no
 * compact connection is current, and a faulted communication channel is logged instead of
 * propagating.
 */
using System;
using System.ServiceModel;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Application.Application;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    /// <summary> Synchronize compact project name with tia project name </summary>
    internal class ProjectNameSynchronizer
    {
        private readonly Compact         Compact;
        private readonly IPrimaryProjectManager ProjectManager;
        private readonly FullViewLog Log;

        /// <summary> Constructor </summary>
        public ProjectNameSynchronizer(IPrimaryProjectManager projectManager, Compact compact, FullViewLog log)
        {
            this.RegisterSingleton();
            Compact = compact;
            ProjectManager = projectManager;
            Log = log;
        }

        public void RunService()
        {
            // Removing the handler before adding it means that calling RunService again does not
            // subscribe it twice.
            ProjectManager.ProjectOpened -= OnProjectOpened;
            ProjectManager.ProjectOpened += OnProjectOpened;

            SynchronizeName();
        }

        private void OnProjectOpened(Object sender, TiaProjectEventArgs e)
        {
            // The optional parameters of SynchronizeName let it serve directly as the handler for
            // these events.
            e.TiaProject.Saved  += SynchronizeName;
            e.TiaProject.Closed += SynchronizeName;

            SynchronizeName();
        }

        private void SynchronizeName(Object sender = null, EventArgs e = null)
        {
            using (Log.Method(nameof(ProjectNameSynchronizer), nameof(SynchronizeName)))
            {
                try
                {
                    var name = ProjectManager.PrimaryProject?.Name ?? String.Empty;
                    Compact.Current?.SetProjectName(name);
                }
                catch (CommunicationObjectFaultedException exc)
                {
                    // Only a faulted channel is caught here; any other exception propagates to
                    // whoever raised the event.
                    Log.Exception(exc, nameof(SynchronizeName));
                }
            }
        }
    }
}
