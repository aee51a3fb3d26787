/*
 * Holds the runtime data directory for a project and restores the stored CPU family from it. The
 * constructor hands itself to RuntimeSave, whose CommitSave reads the directory from this
 * instance. It also builds a SaveAs that repoints the directory before committing.
 */
using System;
using System.IO;
using Siemens.Automation.ProjectManager.Persistence;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence
{
    internal class RuntimePersistence : ISimPersistence
    {
        private readonly RuntimePersistenceConstants Constants;
        private readonly RuntimeSave Save;
        private readonly SaveAs SaveAs;
        private readonly Compact Compact;

        public RuntimePersistence(RuntimeSave save, RuntimePersistenceConstants constants, Compact compact)
        {
            Save=save;
            Constants=constants;
            Compact=compact;
            // RuntimeSave is constructed before this instance, so the back-reference is set here
            // rather than through RuntimeSave's constructor.
            Save.Persistence=this;
            SaveAs=new SaveAs(this, constants, save);
        }

        public object GetService(Type serviceType)
        {
            if (serviceType==typeof(ITiaPersistenceSaveSupport))
            {
                return Save;
            }

            if (serviceType==typeof(ITiaPersistenceSaveAsSupport))
            {
                return SaveAs;
            }

            return null;
        }

        public void Close()
        {
        }

        public string RelativeDirectoryPath { get; private set; }
        /// <summary>
        /// Path.Combine throws while RelativeDirectoryPath is still null, so SetPath must run
        /// first.
        /// </summary>
        public string RuntimeDirectory => Path.Combine(RelativeDirectoryPath, Constants.RuntimeDir);

        public void SetPath(string path)
        {
            RelativeDirectoryPath=path;
        }

        public void Open()
        {
            var file = Path.Combine(RelativeDirectoryPath, Constants.FamilyFileName);
            if (!File.Exists(file))
            {
                return;
            }

            using (var reader = File.OpenText(file))
            {
                var text = reader.ReadToEnd();
                // The file holds the enum name written by RuntimeSave.SaveFamily. Text that does
                // not parse leaves the current family unchanged, as does a missing file.
                if (Enum.TryParse(text, out global::PlcSim.Interproc.Family family))
                {
                    Compact.Current.SwitchCpuFamily(family);
                }
            }
        }
    }
}
