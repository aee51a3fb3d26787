/*
 * Lets a member report its array dimensions.
 */
using Siemens.Automation.OMSPlus.Managed;
namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload {
	public interface IArrayMember {
		ArrayDimension[] Dimensions { get; }
	}
}
