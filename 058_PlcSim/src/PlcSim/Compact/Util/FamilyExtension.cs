using System;
using PlcSim.Interproc;

namespace PlcSim.Compact.Util
{
    public static class FamilyExtension
    {
        /// <summary>
        /// Unknown API values map to None rather than throwing.
        /// </summary>
        public static Family Convert(this Siemens.Welrator.PlcSim.VplcApi.Types.Family f)
        {
            switch (f)
            {
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.S7_300:
                    return Family.S7_300;
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.S7_400:
                    return Family.S7_400;
                // ET_200MP and iS7_1500 map to each other in both directions, so they round-trip.
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.ET_200MP:
                    return Family.iS7_1500;
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.S7_1200:
                    return Family.S7_1200;
                case Siemens.Welrator.PlcSim.VplcApi.Types.Family.S7_1500:
                    return Family.S7_1500;
                default:
                    return Family.None;
            }
        }
        /// <summary>
        /// Inverse of the mapping above, except that None or any other unlisted value throws, so
        /// converting None back fails.
        /// </summary>
        public static Siemens.Welrator.PlcSim.VplcApi.Types.Family Convert(this Family f)
        {
            switch (f)
            {
                case Family.S7_300:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.S7_300;
                case Family.S7_400:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.S7_400;
                case Family.iS7_1500:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.ET_200MP;
                case Family.S7_1200:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.S7_1200;
                case Family.S7_1500:
                    return Siemens.Welrator.PlcSim.VplcApi.Types.Family.S7_1500;
                default:
                    throw new ArgumentOutOfRangeException(nameof(f), f, null);
            }
        }
    }
}
