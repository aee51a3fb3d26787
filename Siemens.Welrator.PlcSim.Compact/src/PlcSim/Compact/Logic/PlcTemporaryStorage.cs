using System.IO;
using Siemens.Welrator.PlcSim.Compact.Logic;

namespace PlcSim.Compact.Logic
{
    /// <summary>
    /// The runtime's working folder of one CPU: a temporary directory that a save copies into the
    /// project and that is deleted when disposed.
    /// </summary>
    public class PlcTemporaryStorage : TemporaryDirectory
    {
        /// <summary>
        /// Copies the storage's files into target (created if missing); existing files are
        /// overwritten. Nothing is copied before the storage was first used.
        /// </summary>
        public void CopyToProject(string target)
        {
            if (!Exists)
            {
                return;
            }
            CopyDirectory(Get(), Directory.CreateDirectory(target));
        }

        internal static void CopyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
            }
            foreach (DirectoryInfo directory in source.GetDirectories())
            {
                CopyDirectory(directory, target.CreateSubdirectory(directory.Name));
            }
        }
    }
}
