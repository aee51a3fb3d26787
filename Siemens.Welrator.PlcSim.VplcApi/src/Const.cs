/*
 * Timeouts for the named-pipe binding that SimulationController.PowerOn builds: one minute to open
 * or close, and TimeSpan.MaxValue, meaning no limit, for send and receive.
 */
using System;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    public static class Const
    {
        public static readonly TimeSpan CloseTimeout = TimeSpan.FromMinutes(1);
        public static readonly TimeSpan ReceiveTimeout = TimeSpan.MaxValue;
        public static readonly TimeSpan SendTimeout = TimeSpan.MaxValue;
        public static readonly TimeSpan OpenTimeout = TimeSpan.FromMinutes(1);
    }
}
