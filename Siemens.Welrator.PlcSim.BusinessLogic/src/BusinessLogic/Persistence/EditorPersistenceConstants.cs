/*
 * Names the two editor files, caps stored editors at 50 and places them in
 * AdditionalFiles/sim_editor under the project directory.
 */
using System.IO;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence
{
    public class EditorPersistenceConstants : IPersistencePath
    {
        public int MaxEditorCount => 50;
        public string OpenEditorsFileName => "open";
        public string FocusedEditorFileName => "focus";

        public string GetFullDirectoryPath(string projectDirectory)
        {
            return Path.Combine(projectDirectory, "AdditionalFiles", "sim_editor");
        }
    }
}
