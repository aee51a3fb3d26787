namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal interface IResourceAttributes : IAttributeSet
	{
		/// <summary>
		///Chronological list of versions of this resource, this list of history strings is set up on each source export or import
		/// </summary>
		CoreArrayString History
		{
			get;
			set;
		}

		/// <summary>
		/// The exact ordering number of the target resource for which the resource is produced
		/// </summary>
		string TargetSystem
		{
			get;
			set;
		}
	}
}
