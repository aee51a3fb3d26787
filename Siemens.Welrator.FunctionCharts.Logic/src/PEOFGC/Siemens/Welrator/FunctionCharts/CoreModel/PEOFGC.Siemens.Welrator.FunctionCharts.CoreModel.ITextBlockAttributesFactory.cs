/*
 * Each CreateAttributeSet call returns a new ITextBlockAttributesImplementation wrapping the given
 * core object, so a separate set is built per call and nothing is cached here.
 */
namespace PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1")]
	internal sealed class ITextBlockAttributesFactory : global::Siemens.Automation.ObjectFrame.Private.IAttributeSetFactory
	{
		#region IAttributeSetFactory Member

		public global::Siemens.Automation.ObjectFrame.IAttributeSet CreateAttributeSet( global::Siemens.Automation.ObjectFrame.ICoreObject obj )
		{
			return new global::PEOFGC.Siemens.Welrator.FunctionCharts.CoreModel.ITextBlockAttributesImplementation( obj );
		}

		#endregion
	}
}
