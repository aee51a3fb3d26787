/*
 * Helpers for reading command arguments by key or position, testing for a key and adding an
 * argument.
 */
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class ICommandExtension
    {
        public static object ArgumentByName(this ICommand co, string index)
        {
            // A missing key yields null.
            if (co.Arguments.AllKeys.Contains(index))
                return co.Arguments[index];
            return null;
        }

        public static object ArgumentByIndex(this ICommand co, int index)
        {
            // Position follows the order of AllValues; an index out of range throws.
            return co.Arguments.AllValues.GetValue(index);
        }

        public static void AddArgument(this ICommand co, string key, object value)
        {
            co.Arguments.Add(key, value);
        }

        public static bool HasArgument(this ICommand co, string arg)
        {
            // A null or empty argument collection answers false here, while the other helpers use
            // Arguments directly.
            if ((co.Arguments == null) || (co.Arguments.Count == 0))
            {
                return false;
            }
            if (co.Arguments.AllKeys.Contains(arg))
            {
                return true;
            }
            return false;
        }

        public static T ReadArgument<T>(this ICommand co, string arg)
        {
            // Casts without checking, so a stored value of another type throws
            // InvalidCastException.
            return (T) co.Arguments[arg];
        }
    }
}
