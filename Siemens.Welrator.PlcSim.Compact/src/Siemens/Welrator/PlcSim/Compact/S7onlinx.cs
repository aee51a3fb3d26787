using System;
using Siemens.Welrator.PlcSim.VplcApi.S7DOS;

namespace Siemens.Welrator.PlcSim.Compact
{
    /// <summary>
    /// The simulation switch of the online access layer, switched by the compact view at start and
    /// exit through the runtime API's SimulationNetworking. A failure (switch refused, layer not
    /// installed) is not fatal to the view.
    /// </summary>
    public static class S7onlinx
    {
        public static bool TrySwitchOn()
        {
            try
            {
                SimulationNetworking.TryEnable();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool TrySwitchOff()
        {
            try
            {
                return SimulationNetworking.TryDisable();
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
