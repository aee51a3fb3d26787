namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal interface ICfcAttributes : IAttributeSet
	{
		/// <summary>
		/// Count of columns on a page otherwise configured for the current chart
		/// </summary>
		int Columns
		{
			get;
			set;
		}

		/// <summary>
		/// Count of console lines used for the page margin in case of two line margin
		/// </summary>
		int MarginLines
		{
			get;
			set;
		}

		/// <summary>
		/// Current mode for page margin of this chart: None, OneLine or TwoLines
		/// </summary>
		int MarginMode
		{
			get;
			set;
		}

		/// <summary>
		/// Char count for the page margin otherwise configured for the current chart page
		/// </summary>
		int MarginSize
		{
			get;
			set;
		}

		/// <summary>
		/// Charts format: A0, A1, A2, A3 or A4
		/// </summary>
		int PageSize
		{
			get;
			set;
		}

		/// <summary>
		/// Count of rows on a page otherwise configured for the current chart
		/// </summary>
		int Rows
		{
			get;
			set;
		}
	}
}
