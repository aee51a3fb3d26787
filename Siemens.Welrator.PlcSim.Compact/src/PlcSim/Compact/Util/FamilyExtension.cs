/*
 * Translates device family values in both directions between the simulator API's Family enum and
 * the interprocess Family enum. Both directions are Convert extension methods, so either value can
 * call .Convert(). API to internal tolerates values it does not list, while internal to API
 * rejects them, so only the five listed families survive a round trip.
 */
using System;
using PlcSim.Interproc;

namespace PlcSim.Compact.Util
{
    public static class FamilyExtension
    {
        /// <summary>
        /// Unknown API values map to UnknownDevice rather than throwing.
        /// </summary>
        public static Family Convert(this Siemens.Welrator.PlcSim.VplcApi.Types.Family f)
        {
            // S71500_RH pairs with WELRATOR_S7_1500_V2 here and in the reverse switch, so both
            // switches must be changed together when a family is added.
            switch (f)
            {
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.S71200:
                    return Family.WELRATOR_S7_1200;
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.S71500:
                    return Family.WELRATOR_S7_1500;
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.ET200SP:
                    return Family.WELRATOR_ET200_CPU_SP;
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.ET200PRO:
                    return Family.WELRATOR_ET200_CPU_PRO;
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.S71500_RH:
                    return Family.WELRATOR_S7_1500_V2;
                // A family added to the API but not listed here becomes UnknownDevice, which the
                // reverse Convert then rejects.
                default:
                    return Family.UnknownDevice;
            }
        }
        /// <summary>
        /// Inverse of the mapping above, except that UnknownDevice or any other unlisted value throws, so
        /// converting UnknownDevice back fails.
        /// </summary>
        public static Siemens.Welrator.PlcSim.VplcApi.Types.Family Convert(this Family f)
        {
            switch (f)
            {
                case Family.WELRATOR_S7_1200:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.S71200;
                case Family.WELRATOR_S7_1500:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.S71500;
                case Family.WELRATOR_ET200_CPU_SP:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.ET200SP;
                case Family.WELRATOR_ET200_CPU_PRO:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.ET200PRO;
                case Family.WELRATOR_S7_1500_V2:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.S71500_RH;
                default:
                    // The rejected value is passed as the exception's ActualValue, and no message
                    // text is given.
                    throw new ArgumentOutOfRangeException(nameof(f), f, null);
            }
        }
    }
}
