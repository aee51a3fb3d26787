/*
 * CreateEnumeration narrows the int to byte before casting to TriState, so in an unchecked context
 * 258 becomes 2 and -1 becomes 255. Undefined values are not rejected.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class TriStateFactory : global::Siemens.Automation.ObjectFrame.Private.IEnumerationFactory
	{
		#region IEnumerationFactory Member

		public object CreateEnumeration(int value)
		{
			return (global::Siemens.Welrator.FunctionCharts.CoreModel.TriState)(byte)value;
		}

		#endregion
	}
}
