/*
 * Provides logger calls that do nothing. Every SimLogger method is marked Conditional("NLOGGING"),
 * so its calls are dropped unless the calling code defines that symbol, and the bodies are empty
 * anyway.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class SimLog
    {
        private static readonly object syn = new object();
        private static bool initialized;

        [Conditional("NLOGGING")]
        private static void TryInit()
        {
        }

        public static SimLogger GetClassLogger()
        {
            // Returns a new SimLogger on each call, passing a null argument that its constructor
            // ignores.
            return new SimLogger(null);
        }
    }

    public class SimLogger
    {
#pragma warning disable IDE0060 // Remove unused parameter
        public SimLogger(object l)
        {
        }
#pragma warning restore IDE0060 // Remove unused parameter

        [Conditional("NLOGGING")]
        public void Debug(string message)
        {
        }

        [Conditional("NLOGGING")]
        public void Debug(Exception ex)
        {
        }

        [Conditional("NLOGGING")]
        public void Method([CallerMemberName]string name = "CallerNameNotSpecified")
        {
        }
    }
}
