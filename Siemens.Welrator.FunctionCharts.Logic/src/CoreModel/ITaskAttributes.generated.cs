namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal interface ITaskAttributes : IAttributeSet
	{
		/// <summary>
		/// This flag says whether this task belongs to a cyclic task or produces its output during each CPU cycle such a task always is interval sensitive, if its parent is otherwise such a task can well be interval sensitive, if its parent is
		/// </summary>
		bool Interval
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether a task is permanent or not (if the permanent flag is set then the permanent task will be switched on automatically)
		/// </summary>
		bool Permanent
		{
			get;
			set;
		}
	}
}
