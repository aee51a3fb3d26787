using System.IO;
using PlcSim.Compact.Logic;
using PlcSim.Compact.Service;
using PlcSim.Compact.ViewModel;
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace PlcSim.Compact.Cpu
{
    /// <summary>
    /// Switches the runtime on and off. The runtime always works in the temporary storage; a
    /// program load first fills it with the project's saved runtime data.
    /// </summary>
    public class Power
    {
        private readonly AppSettings AppSettings;
        private readonly CpuPersistence Persistence;
        private readonly CpuState CpuState;

        public Power(CpuState cpuState, CpuPersistence persistence, AppSettings appSettings)
        {
            CpuState = cpuState;
            Persistence = persistence;
            AppSettings = appSettings;
        }

        /// <returns>false when the runtime host did not start</returns>
        public bool PowerOn(SimulationController controller, bool isProgramLoad, string programDirectory)
        {
            if (isProgramLoad)
            {
                Persistence.EraseTemporaryStorage();
                if (Directory.Exists(programDirectory))
                {
                    PlcTemporaryStorage.CopyDirectory(new DirectoryInfo(programDirectory), Persistence.TemporaryStorage.Get());
                }
            }
            string storageDirectory = Persistence.TemporaryStorage.Get().FullName;
            return controller.PowerOn(CpuState.Family, storageDirectory, (CycleTimeSetting)AppSettings.CycleSetting, AppSettings.CycleTime);
        }

        public void PowerOff(SimulationController controller)
        {
            controller.PowerOff();
        }
    }
}
