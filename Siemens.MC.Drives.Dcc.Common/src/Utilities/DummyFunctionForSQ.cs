/*
 * Offers sinks that accept a value, such as a caught exception or an unneeded setter argument, and
 * discard it. Each one forwards to DoNothing, which only calls Argument.VerifyTrue with a constant
 * true condition.
 */
using System;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;

namespace Siemens.MC.Drives.Dcc.Common.Utilities
{
    public static class DummyFunctionForSQ
    {
        public static void EmptyReadOnlySetter(object value)
        {
            DoNothing();
        }

        public static void EmptyAddEvent(object value)
        {
            DoNothing();
        }

        public static void EmptyRemoveEvent(object value)
        {
            DoNothing();
        }

        /// <summary>
        /// Declared as an extension method, so a swallowed exception can be passed as
        /// e.EmptyExceptionSink() or statically, as FileSystemUtils does.
        /// </summary>
        public static void EmptyExceptionSink(this Exception e)
        {
            DoNothing();
        }

        public static void EmptyImportExceptionSink(object resultCode)
        {
            DoNothing();
        }

        public static void DoNothing(params object[] obj)
        {
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyTrue(true, "NOP");
        }
    }
}
