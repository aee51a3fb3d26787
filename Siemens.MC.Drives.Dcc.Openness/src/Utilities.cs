using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.Openness
{
    internal static class Utilities
    {
        /// <summary>
        /// This method takes a command and returns all its parameters as a dictionary
        /// </summary>
        public static Dictionary<string, object> GetCommandParameters(ICommand command)
        {
            // Requires the "Parameters" argument to hold key-value pairs. ToDictionary throws
            // ArgumentException on a repeated key.
            return (command.Arguments["Parameters"] as IList<KeyValuePair<string, object>>)
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        /// <summary>
        /// This method takes a command and returns one of its parameters if it exists, or null if it doesn't
        /// </summary>
        public static object TryGetCommandParameter(ICommand command, string key)
        {
            // Returns null when the key is absent. The whole parameter list is rebuilt into a
            // dictionary on each call.
            object value;
            GetCommandParameters(command).TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Converts a script result to a command result
        /// </summary>
        /// <param name="result">The result to convert</param>
        /// <param name="workingContext">The working context </param>
        /// <param name="returnValue">Potential return value</param>
        /// <returns>The command result</returns>
        public static CommandResult CreateCommandResult(IEsResult result, IWorkingContext workingContext, object returnValue = null)
        {
            if (result.IsOK)
            {
                if (returnValue != null)
                {
                    return new CommandResult(CommandReturnCodes.Ok, returnValue);
                }
                return new CommandResult(CommandReturnCodes.Ok);
            }
            // On failure returnValue is still passed along, together with the exception built from
            // the result.
            RecoverableException dccException = DccExceptionFactory.CreateDccException(result, workingContext);
            return new CommandResult(CommandReturnCodes.Exception, returnValue, dccException);
        }
    }
}
