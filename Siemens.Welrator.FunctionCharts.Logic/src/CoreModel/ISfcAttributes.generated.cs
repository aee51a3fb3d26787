namespace Siemens.Welrator.FunctionCharts.CoreModel
{
#pragma warning disable 0108
	using System.CodeDom.Compiler;
	using Siemens.Automation.ObjectFrame;

	/// <summary/>
	[GeneratedCode( "Siemens.Automation.ObjectFrame.CodeGenerator", "1600.0.901.2" )]
	internal interface ISfcAttributes : IAttributeSet
	{
		/// <summary>
		/// Indicates whether automatic start of the chart should be performed or not
		/// </summary>
		bool Autostart
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether exceptions occurred in the commands output of this chart should be ignored or not (true = don't ignore)
		/// </summary>
		bool CommandOutput
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether this chart is cyclic (True) or single shot (False)
		/// </summary>
		bool CyclicOperation
		{
			get;
			set;
		}

		/// <summary>
		/// Operating mode of this chart: Normal, TestSteps or TestTransitions
		/// </summary>
		byte OperatingMode
		{
			get;
			set;
		}

		/// <summary>
		/// Reaction of this chart on start commands: Any, Warm, Cold or AnyButInitial
		/// </summary>
		byte RestartMode
		{
			get;
			set;
		}

		/// <summary>
		/// Conditions for leaving complex and alternative structures; relevant only in step control mode
		/// </summary>
		byte StepControlMode
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether the global timeout of the objects of this sequence should be monitored or not; value true means monitoring
		/// </summary>
		bool TimeMonitoring
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether default settings or adapted parameters should be used after each start; true means use of default settings
		/// </summary>
		bool UseDefaultsOnStart
		{
			get;
			set;
		}
	}
}
