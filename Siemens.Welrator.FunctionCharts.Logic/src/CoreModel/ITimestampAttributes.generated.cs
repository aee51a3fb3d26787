namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System;
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal interface ITimestampAttributes : IAttributeSet
	{
		/// <summary>
		/// The last chart member ever modifying the contents of this chart (so this user should have locked this chart instead of allowing another one to modify it)
		/// </summary>
		string LastModifiedBy
		{
			get;
			set;
		}

		/// <summary>
		/// The time when any chart member was last modifying the contents of this chart
		/// </summary>
		DateTime ModifiedTime
		{
			get;
			set;
		}
	}
}
