/*
 * Builds a standard location navigator that runs the given command on a single testcase browsable,
 * with optional command arguments and a location text. It first rejects a null browsable, a null,
 * empty or whitespace-only command id, and a null name.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Goto;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic
{
    /// <summary>
    /// Class to deal with Location Navigator Utility
    /// </summary>
    static class LocationNavigatorUtility
    {
        /// <summary>
        /// GetLocationNavigator
        /// </summary>
        /// <param name="testcaseBrowsable"></param>
        /// <param name="commandId"></param>
        /// <param name="commandArgs"></param>
        /// <param name="name"></param>
        /// <returns>ILocationNavigator</returns>
        internal static ILocationNavigator GetLocationNavigator(IBrowsable testcaseBrowsable, string commandId, NameObjectCollection commandArgs ,MultilingualText name)
        {
            if (testcaseBrowsable == null)
            {
                throw new ArgumentNullException("testcaseBrowsable");
            }

            // The id is trimmed before the check, so an id such as "   " is rejected just like
            // null.
            if (String.IsNullOrEmpty(commandId != null ? commandId.Trim() : null))
            {
                throw new ArgumentNullException("commandId");
            }

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // commandArgs is not checked and may be null. The browsable is always the only command
            // object.
            return StandardLocationNavigator.Create(new StandardLocationNavigatorData { CommandId = commandId
                                                                                   , CommandObjects = new IBrowsable[] { testcaseBrowsable }
                                                                                   , CommandArguments = commandArgs
                                                                                   , LocationText = name });
        }
    }
}
