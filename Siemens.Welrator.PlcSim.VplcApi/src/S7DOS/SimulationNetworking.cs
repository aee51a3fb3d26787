/*
 * Turns the simulation switch on or off through S7onlinx. Enabling reads the state back and throws
 * VplcApiException if the switch is not on. Disabling succeeds at once when the switch is already
 * off, and otherwise refuses while the handle count is negative or nonzero.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.S7DOS
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;

    internal static class SimulationNetworking
    {
        internal static void TryEnable()
        {
            if (!TryEnableSimNetworking())
            {
                throw new Siemens.Welrator.PlcSim.VplcApi.VplcApiException("Cannot enable SimSwitch");
            }
        }

        [SuppressMessage("ReSharper", "ConvertIfToAndExpression")]
        private static bool TryEnableSimNetworking()
        {
            // The result of the switch call is ignored; success is judged only by reading the
            // state back.
            S7onlinx.SwitchOn();
            return S7onlinx.IsSwitchOn();
        }

        internal static bool TryDisable()
        {
            // already off!
            if (S7onlinx.IsSwitchOff())
            {
                return true;
            }

            // Switching off is attempted only when zero handles exist; for example, a count of 1
            // makes this return false.
            var numConnections = S7onlinx.CountScpHandles();

            // error / never happens
            if (numConnections < 0)
            {
                return false;
            }

            // unable?
            if (numConnections > 0)
            {
                return false;
            }

            // normal connection mode stopper
            if (!S7onlinx.SwitchOff())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Marked Conditional on DEBUG, so calls to these helpers are left out of other builds.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DebugPrint(string message) => Console.Write(message);

        [Conditional("DEBUG")]
        private static void DebugPause() => Console.ReadKey(false);
    }
}
