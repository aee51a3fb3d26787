/*
 * CreateStructure returns default(InstanceValue) as an object; it takes no input and sets no
 * field, so every call yields the same default value.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class InstanceValueFactory : global::Siemens.Automation.ObjectFrame.Private.IStructureFactory
	{
		#region IStructureFactory Member

		public object CreateStructure()
		{
			return (global::Siemens.Welrator.FunctionCharts.CoreModel.InstanceValue)default( global::Siemens.Welrator.FunctionCharts.CoreModel.InstanceValue );
		}

		#endregion
	}
}
