/*
 * Adds an IsValid extension for IModify: an entry counts as valid exactly when its InvalidInput
 * has a Length of zero, so any leftover invalid input fails it.
 */
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.TypeModel;

using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.SimTable.Adapters;
using Siemens.Welrator.PlcSim.SimTable.BusinessLogic;

namespace Siemens.Welrator.PlcSim.SimTable.DomainGrid
{
	public static class BatchModifyExtension
	{
		public static bool IsValid(this IModify modify)
		{
			return modify.InvalidInput.Length == 0;
		}
	}
}
