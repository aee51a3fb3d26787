namespace Siemens.Welrator.FunctionCharts.CoreModel
{
	using System;
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	[Obsolete( "The attribute set is marked as 'obsolete' in the meta model and is about to be removed later on, its use should be avoided" )]
	internal interface IVariableMemberAttributes : IAttributeSet
	{
		TriState ForTest
		{
			get;
			set;
		}

		bool ForcingEnabled
		{
			get;
			set;
		}

		ushort IOIndex
		{
			get;
			set;
		}

		TriState Invisible
		{
			get;
			set;
		}

		byte Number
		{
			get;
			set;
		}

		InstanceValue Value
		{
			get;
			set;
		}
	}

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1700.0.2401.1" )]
	internal enum TriState : byte
	{
		Invalid = 0,
		False = 1,
		True = 2
	}
}
