namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System;
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal interface IOrganizationUnitAttributes : IAttributeSet
	{
		/// <summary>
		/// The command interface revision, each number is more compatible than the last one (obsolete: only "V2.2" allowed for the time being)
		/// </summary>
		[Obsolete( "The attribute is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided" )]
		string Family
		{
			get;
			set;
		}

		bool ForcingEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether the target resource of this module provides inner symbolic references (of any type)
		/// "True" if the OU uses a target resource with references, else - in case of no references or default target resource - it contains the value "False"
		/// </summary>
		bool HasSymbolicReferences
		{
			get;
			set;
		}

		/// <summary>
		/// The initial mode for the main task of this module
		/// </summary>
		byte InitialMainTaskMode
		{
			get;
			set;
		}

		/// <summary>
		/// Every initial task and its priority
		/// </summary>
		CoreArrayString InitialTasks
		{
			get;
			set;
		}

		/// <summary>
		/// Kind of this module: FC, FB, SFB or OB
		/// </summary>
		byte Kind
		{
			get;
			set;
		}
	}
}
