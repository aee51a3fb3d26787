namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System;
	using System.CodeDom.Compiler;
	using System.Drawing;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	[Obsolete( "The attribute set is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided" )]
	internal interface IIOAssignmentAttributes : IAttributeSet
	{
		/// <summary>
		/// Indicates whether the sink is to be negated (entry condition) 
		/// </summary>
		bool Negation
		{
			get;
			set;
		}

		/// <summary>
		/// Position of the sink point within the program (for layout calculation purposes)
		/// </summary>
		Point SinkLocation
		{
			get;
			set;
		}

		/// <summary>
		/// Size of the sink point within the program (for layout calculation purposes); w = 0 or h = 0 means the element is transparent
		/// </summary>
		Size SinkSize
		{
			get;
			set;
		}

		/// <summary>
		/// Position of the source point within the program (for layout calculation purposes)
		/// </summary>
		Point SourceLocation
		{
			get;
			set;
		}

		/// <summary>
		/// Size of the source point within the program (for layout calculation purposes); w = 0 or h = 0 means the element is transparent
		/// </summary>
		Size SourceSize
		{
			get;
			set;
		}
	}
}
