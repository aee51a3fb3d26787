/*
 * Defines the scan control modes a list can offer: run continuously, pause after startup, or run
 * for a set duration. Each mode passes only its localized text, loaded through MultiLanguage.Load,
 * to the shared base and gives no unit text.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.UI;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
	public abstract class ScanControlMode : MultiLanguageStringListItem
	{
		/// <summary>
		/// unitText defaults to null, and each mode below also passes null explicitly.
		/// </summary>
		protected ScanControlMode(MultiLanguageString text, MultiLanguageString unitText = null) : base(text, unitText)
		{
		}
	}

	public class ScanControlModeContinuous : ScanControlMode
	{
		public ScanControlModeContinuous() : base(MultiLanguage.Load(() => Resources.Scan_modeOption_Continuous), null)
		{
		}
	}

	public class ScanControlModeStartup : ScanControlMode
	{
		public ScanControlModeStartup() : base(MultiLanguage.Load(() => Resources.Scan_modeOption_PauseAfterStartup), null)
		{
		}
	}

	public class ScanControlModeDuration : ScanControlMode
	{
		public ScanControlModeDuration() : base(MultiLanguage.Load(() => Resources.Scan_modeOption_SpecifyDuration), null)
		{
		}
	}
}
