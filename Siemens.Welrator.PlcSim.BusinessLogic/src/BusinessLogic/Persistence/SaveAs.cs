/*
 * Implements save-as for both persistence kinds. It remembers the target project directory and, on
 * commit, points the persistence at the matching data directory and runs a normal save there.
 */
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.ProjectManager.Persistence;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence
{
    internal class SaveAs : ITiaPersistenceSaveAsSupport
    {
        private readonly IPersistencePath Path;
        private readonly ISimPersistence Persistence;
        private readonly ITiaPersistenceSaveSupport Save;
        private string NewProjectDirectory;

        public SaveAs(ISimPersistence persistence, IPersistencePath path, ITiaPersistenceSaveSupport save)
        {
            Save=save;
            Path=path;
            Persistence=persistence;
        }

        public string BeginSaveAs(string newProjectDirectory)
        {
            NewProjectDirectory=newProjectDirectory;

            return null;
        }

        public void EndSaveAs()
        {
        }

        public void RollbackSaveAs()
        {
            NewProjectDirectory=null;
        }

        public void CommitSaveAs()
        {
            // For the editor persistence, a target of D becomes D/AdditionalFiles/sim_editor, and
            // CommitSave then writes into that directory.
            var path = Path.GetFullDirectoryPath(NewProjectDirectory);
            Persistence.SetPath(path);
            NewProjectDirectory=null;
            Save.CommitSave();
        }
    }
}
