namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal interface IExternalVariableAttributes : IAttributeSet
	{
		/// <summary>
		/// Data type of last declaration found even the symbolic name changed since that declaration
		/// </summary>
		byte DataType
		{
			get;
			set;
		}

		/// <summary>
		/// Current representation, either a symbolic or an absolute name
		/// </summary>
		string Representation
		{
			get;
			set;
		}
	}
}
