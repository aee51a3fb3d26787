/*
 * Checks that a command has exactly one target object and arguments naming the expected action
 * plus a parameter list, throwing on the first failed check. Missing structure raises
 * ArgumentException, a wrong action InvalidOperationException, and a bad parameter list
 * InvalidDataException.
 */
using System;

namespace Siemens.Welrator.Testsuite.Openness.Model.Utility
{
	using System.Linq;
	using System.Collections.Generic;
	using Siemens.Automation.CommonServices;
	using Siemens.Welrator.Testsuite.Openness.Model.Constants;
	using Siemens.Welrator.Testsuite.Openness.Exception;
	using System.IO;

	class TemplateValidation
	{
		internal void Validate(ICommand command, string methodName, params string[] mandatoryParameters)
		{
			if (command.CommandObjects == null)
			{
				throw new ArgumentException("CommandObjects is NULL");
			}
			if (command.CommandObjects.Count != 1)
			{
				throw new ArgumentException("Command Objects count is not matching");
			}
			if (command.Arguments == null)
			{
				throw new ArgumentException("Arguments is NULL");
			}
			if (command.Arguments.Count == 0)
			{
				throw new ArgumentException("Arguments are not available");
			}
			if (!command.Arguments.AllKeys.Contains(CommandArguments.ActionName))
			{
				throw new ArgumentException("ActionName is missing");
			}
			// A non-string action value becomes null and fails unless methodName is also null.
			if (command.Arguments[CommandArguments.ActionName] as string != methodName)
			{
				throw new InvalidOperationException("Incorrect method call");
			}
			if (!command.Arguments.AllKeys.Contains(CommandArguments.ActionParameters))
			{
				throw new ArgumentException("Parameters are missing");
			}
			// The value must be exactly this list type; any other type gives null and throws
			// below.
			List<KeyValuePair<string, object>> parametersList = command.Arguments[CommandArguments.ActionParameters] as List<KeyValuePair<string, object>>;
			if (parametersList == null)
			{
				throw new InvalidDataException("Parameters are missing");
			}
			// Every supplied key must appear in mandatoryParameters; an empty list passes, while
			// mandatory {"Name"} with supplied {"Name","Path"} throws.
			if (!parametersList.All(x => mandatoryParameters.Contains(x.Key)))
			{
				throw new InvalidDataException("Parameters are missing");
			}
		}
	}
}
