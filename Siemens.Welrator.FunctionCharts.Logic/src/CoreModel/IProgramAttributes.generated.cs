namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal interface IProgramAttributes : IAttributeSet
	{
		/// <summary>
		/// Indicates whether this program is called somewhere or not
		/// </summary>
		bool Optimizable
		{
			get;
			set;
		}

		/// <summary>
		/// Absolute phase (task and position) of this program within task flow with the default task of the module
		/// </summary>
		int Phase
		{
			get;
			set;
		}

		/// <summary>
		/// Absolute reduction (task and position) of this program within task flow with the default task
		/// </summary>
		int Reduction
		{
			get;
			set;
		}
	}
}
