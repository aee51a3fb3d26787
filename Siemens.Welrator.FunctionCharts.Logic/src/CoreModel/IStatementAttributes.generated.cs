namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System.CodeDom.Compiler;
	using System.Drawing;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal interface IStatementAttributes : IAttributeSet
	{
		/// <summary>
		/// The position for a layout entry representing this element (for layout calculation purposes)
		/// </summary>
		Point Location
		{
			get;
			set;
		}

		/// <summary>
		/// Main task mode of this program: body repeated until break or repeated until task flow change or one step
		/// </summary>
		byte MainTaskMode
		{
			get;
			set;
		}

		/// <summary>
		/// Zero based ID of the partition this element belongs to. With the default value 0 the element is not assigned to a partition.
		/// </summary>
		byte PartitionId
		{
			get;
			set;
		}

		/// <summary>
		/// Size for a layout entry representing this element (for layout calculation purposes). Each compound component must fit to that size.
		/// </summary>
		Size Size
		{
			get;
			set;
		}
	}
}
