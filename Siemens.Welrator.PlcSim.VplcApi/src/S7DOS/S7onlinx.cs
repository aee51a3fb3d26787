namespace Siemens.Welrator.PlcSim.VplcApi.S7DOS
{
    using System.Runtime.InteropServices;

    public static class S7onlinx
    {
        /// <summary>
        ///     Possible outcomes of an attempt to toggle the RPC path based simulation on/off switch.
        /// </summary>
        internal enum SwitchToggleAbility
        {
            CanToggle = 0,
            BlockedByConnections = 1,
            Error = -1
        }

        /// <summary>
        ///     Get the number of existing INTEGRATED PLCSim handles.
        /// </summary>
        /// <returns>
        ///     >0: Number of existing INTEGRATED PLCSim handles
        ///     -1: error, this should never happen
        /// </returns>
        [DllImport("S7onlinx.dll")]
        private static extern int OnlDll_SimulationOnOffCheck();

        /// <summary>
        ///     Turn on/off INTEGRATED PLCSim simulation.
        /// </summary>
        /// <param name="nextState">1: Request turning simulation on. 0: Request turning simulation off.</param>
        /// <returns>
        ///     >0: state has been switched as requested
        ///     0: state already exists
        ///     -1: error, this should never happen
        /// </returns>
        [DllImport("S7onlinx.dll")]
        private static extern int OnlDll_SimulationOnOff(uint nextState);

        /// <summary>
        ///     Check if INTEGRATED PLCSim simulation is on.
        /// </summary>
        /// <returns>
        ///     1: If simulation is on
        ///     0: If no simulation is on
        ///     -1: error, this should never happen
        /// </returns>
        [DllImport("S7onlinx.dll")]
        private static extern int OnlDll_IsSimulationOn();

        /// <summary>
        /// Any positive count means integrated handles still exist; -1 reports an error.
        /// </summary>
        internal static int CountScpHandles()
        {
            return OnlDll_SimulationOnOffCheck();
        }

        public static bool SwitchOff()
        {
            return ChangeSimSwitch(false);
        }

        public static bool SwitchOn()
        {
            return ChangeSimSwitch(true);
        }

        internal static bool IsSwitchOn()
        {
            // An error return of -1 makes both IsSwitchOn and IsSwitchOff false, so callers see
            // neither state.
            return OnlDll_IsSimulationOn() > 0;
        }

        internal static bool IsSwitchOff()
        {
            return OnlDll_IsSimulationOn() == 0;
        }

        private static bool ChangeSimSwitch(bool on)
        {
            var nextSwitch = (uint)(on ? 1 : 0);
            // True when the requested state holds afterwards: a positive result means it was switched,
            // 0 means it already existed. An error return of -1 yields false.
            return OnlDll_SimulationOnOff(nextSwitch) >= 0;
        }
    }
}
