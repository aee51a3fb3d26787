/*
 * Defines the units for a bounded simulator scan run. Each unit is a localized list item that can
 * start the run and report when it is done. ScanFor turns an integer amount into a call on
 * Compact.Current. The count unit calls ScanForCount with that amount, while milliseconds, seconds
 * and minutes first convert it to a TimeSpan and call ScanForDuration. The time units can also
 * show a remaining TimeSpan as text and as a whole number in their own unit. They share one
 * completion message, which is sent with the amount and the unit's name.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.UI;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
	public abstract class ScanUnits : MultiLanguageStringListItem
	{
		public abstract void ScanFor(int duration);
		public abstract void DisplayCompletionMessage(int duration);
		protected ScanUnits(MultiLanguageString text, MultiLanguageString unitText = null) : base(text, unitText)
		{
		}
	}

	public abstract class TemporalScanUnits : ScanUnits
	{
		/// <summary>
		/// This is resolved from Ioc in the constructor, while ScanUnitsCount receives its feedback
		/// through the constructor.
		/// </summary>
		private readonly ScanCompletionFeedback Completion;
		public abstract string GetFormattedString(TimeSpan time);
		public abstract int GetRemainingTimeCount(TimeSpan time);
		protected TemporalScanUnits(MultiLanguageString text, MultiLanguageString unitText = null) : base(text, unitText)
		{
			Completion = Ioc.Resolve<ScanCompletionFeedback>();
		}
		public override void DisplayCompletionMessage(int duration)
		{
			// The list item's ToString result is passed as the unit name shown with the amount.
			string friendlyName = ToString();
			Completion.DisplayTimedScanCompletion(duration, friendlyName);
		}
	}

	public class ScanUnitsCount : ScanUnits
	{
		private readonly Compact Compact;
		private readonly ScanCompletionFeedback Completion;
		/// <summary>
		/// Text and unit text both load the same resource string.
		/// </summary>
		public ScanUnitsCount(Compact compact, ScanCompletionFeedback completion) : base(MultiLanguage.Load(() => Resources.Scan_IntervalScans), MultiLanguage.Load(() => Resources.Scan_IntervalScans))
		{
			Compact = compact;
			Completion = completion;
		}
		public override void ScanFor(int duration)
		{
			// The amount is passed on unchanged as a number of scans.
			Compact.Current.ScanForCount(duration);
		}
		public override void DisplayCompletionMessage(int duration)
		{
			Completion.DisplayCountedScanCompletion(duration);
		}
	}

	public class ScanUnitsMilliseconds : TemporalScanUnits
	{
		private readonly Compact Compact;
		public ScanUnitsMilliseconds(Compact compact) : base(MultiLanguage.Load(() => Resources.Scan_Interval_MillisecondsText), MultiLanguage.Load(() => Resources.Scan_IntervalMilliseconds))
		{
			Compact = compact;
		}
		public override void ScanFor(int duration)
		{
			Compact.Current.ScanForDuration(TimeSpan.FromMilliseconds(duration));
		}
		public override string GetFormattedString(TimeSpan time)
		{
			// The format always has two decimals and at least one integer digit. For example,
			// 1234.5 ms gives "1234.50", with the current culture's decimal separator.
			return time.TotalMilliseconds.ToString("####0.00");
		}
		public override int GetRemainingTimeCount(TimeSpan time)
		{
			// Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4. A value outside
			// the int range throws OverflowException.
			return Convert.ToInt32(time.TotalMilliseconds);
		}
	}

	public class ScanUnitsSeconds : TemporalScanUnits
	{
		private readonly Compact Compact;
		public ScanUnitsSeconds(Compact compact) : base(MultiLanguage.Load(() => Resources.Scan_Interval_SecondsText), MultiLanguage.Load(() => Resources.Scan_IntervalSeconds))
		{
			Compact = compact;
		}
		public override void ScanFor(int duration)
		{
			// For example, 5 becomes a TimeSpan of 5 seconds.
			Compact.Current.ScanForDuration(TimeSpan.FromSeconds(duration));
		}
		public override string GetFormattedString(TimeSpan time)
		{
			return time.TotalSeconds.ToString("####0.00");
		}
		public override int GetRemainingTimeCount(TimeSpan time)
		{
			// For example, 90.6 s rounds to 91.
			return Convert.ToInt32(time.TotalSeconds);
		}
	}

	public class ScanUnitsMinutes : TemporalScanUnits
	{
		private readonly Compact Compact;
		public ScanUnitsMinutes(Compact compact) : base(MultiLanguage.Load(() => Resources.Scan_Interval_MinutesText), MultiLanguage.Load(() => Resources.Scan_IntervalMinutes))
		{
			Compact = compact;
		}
		public override void ScanFor(int duration)
		{
			Compact.Current.ScanForDuration(TimeSpan.FromMinutes(duration));
		}
		public override string GetFormattedString(TimeSpan time)
		{
			return time.TotalMinutes.ToString("####0.00");
		}
		public override int GetRemainingTimeCount(TimeSpan time)
		{
			// For example, 2 min 30 s gives TotalMinutes 2.5, which rounds to 2.
			return Convert.ToInt32(time.TotalMinutes);
		}
	}
}
