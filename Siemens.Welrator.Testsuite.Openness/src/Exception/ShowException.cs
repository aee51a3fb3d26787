/*
 * Builds a failed command result that carries, rather than throws, a license-not-found exception
 * for the running product.
 */
using System;

namespace Siemens.Welrator.Testsuite.Openness.Exception
{
	using Siemens.Automation.Basics;
	using Siemens.Automation.CommonServices;
	using Siemens.Automation.Openness.Mapper.Exceptions;
	using Siemens.Welrator.Testsuite.Common.Resources;

	public class ShowException
	{
		public CommandResult LicenseNotFoundException()
		{
			// Product name and display version are joined by spaces, with a trailing space.
			string shortTrackedProcess = GlobalInfo.ProductName + " " + GlobalInfo.ProductVersionDisplayName + " ";

			// The return code marks the configuration as invalid.
			var commandResult = new CommandResult(CommandReturnCodes.InvalidConfiguration);
			commandResult.Exception = EngineeringExceptionFactory.LicenseNotFoundException(shortTrackedProcess);

			return commandResult;
		}
	}
}
