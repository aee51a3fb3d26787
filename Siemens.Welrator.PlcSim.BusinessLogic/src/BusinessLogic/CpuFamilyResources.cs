/*
 * Holds the powered-off CPU name and the title and two text parts of the persistence warning; all
 * of them stay null until Initialize sets them.
 */
using Siemens.Welrator.PlcSim.Common;
// ReSharper disable InconsistentNaming

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class CpuFamilyResources
    {
        public CpuFamilyResources()
        {
            this.RegisterSingleton();
        }

        public string PoweredOffCpuName { get; private set; }

        public string PersistenceWarningText2 { get; private set; }
        public string PersistenceWarningText1 { get; private set; }
        public string PersistenceWarningTitle { get; private set; }

        /// <summary>
        /// FamilySelectionLogic reads the warning texts when it prompts, so this has to run before
        /// a family change is requested on an open project.
        /// </summary>
        public void Initialize(string poweredOffCpuName, string persistenceWarningTitle, string persistenceWarningText1, string persistenceWarningText2)
        {
            this.RegisterSingleton();
            PoweredOffCpuName = poweredOffCpuName;
            PersistenceWarningTitle = persistenceWarningTitle;
            PersistenceWarningText1 = persistenceWarningText1;
            PersistenceWarningText2 = persistenceWarningText2;
        }
    }
}
