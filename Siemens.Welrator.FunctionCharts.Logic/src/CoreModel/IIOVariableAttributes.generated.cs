namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System;
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	[Obsolete( "The attribute set is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided" )]
	internal interface IIOVariableAttributes : IAttributeSet
	{
		bool Assignable
		{
			get;
			set;
		}

		CoreArrayInt32 Bounds
		{
			get;
			set;
		}

		byte DataType
		{
			get;
			set;
		}

		byte FirstNumber
		{
			get;
			set;
		}

		byte Flags
		{
			get;
			set;
		}

		bool ForTest
		{
			get;
			set;
		}

		bool Invisible
		{
			get;
			set;
		}

		byte Kind
		{
			get;
			set;
		}

		byte MaxInstances
		{
			get;
			set;
		}

		byte MinInstances
		{
			get;
			set;
		}

		bool Parameterizable
		{
			get;
			set;
		}

		byte SectionType
		{
			get;
			set;
		}

		CoreArrayString Subrange
		{
			get;
			set;
		}

		string TypeName
		{
			get;
			set;
		}

		string Unit
		{
			get;
			set;
		}

		string Value
		{
			get;
			set;
		}
	}
}
