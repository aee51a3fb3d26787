/*
 * Writes a crash report when an unhandled exception arrives, then tells the user where it was
 * saved. Write builds a list of lines in three marked sections: general state read from services
 * resolved through Ioc, the exception itself, and the numbered buffer from CompactViewLog. It
 * hands the list to WriteToFile and shows the returned path in a message box. The version string
 * fixed at construction names the report's subfolder.
 */
using System;
using PlcSim.Compact.Service;
using PlcSim.Compact.Util;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using PlcSim.Compact.ViewModel;

namespace PlcSim.Compact
{
	public class AppExceptionLog
	{
		private readonly AppSettings AppSettings;

		private readonly CompactSettingService CompactSettingService;

		private readonly string Version;

		private readonly Step7LaunchParams LaunchParams;

		private readonly DynamicLocalizedResourceLoader Text;

		public AppExceptionLog(AppSettings appSettings, DynamicLocalizedResourceLoader text, Step7LaunchParams launchParams, CompactSettingService compactSettingService)
		{
			AppSettings = appSettings;
			Text = text;
			LaunchParams = launchParams;
			CompactSettingService = compactSettingService;
			Version = GetVersionString();
		}

		/// <summary>
		/// Falls back to the literal unknownVersion if reading the assembly version throws, so the
		/// report folder always gets a name.
		/// </summary>
		private static string GetVersionString()
		{
			try
			{
				return Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
			catch (Exception)
			{
				return "unknownVersion";
			}
		}

		/// <summary>
		/// Signature matches an unhandled-exception event handler. The cast expects ExceptionObject
		/// to be an Exception. For the inner exception only the message is logged, not its stack
		/// trace.
		/// </summary>
		public void Write(object sender, UnhandledExceptionEventArgs exceptionEvent)
		{
			Exception exc = (Exception)exceptionEvent.ExceptionObject;
			List<string> list = new List<string>();
			list.AddRange(GetGeneralLogInfo());
			list.Add(Environment.NewLine);
			list.Add("#BEGIN_CRASH_DATA#");
			list.Add(exc.Message);
			if (exc.InnerException != null)
			{
				list.Add("[InnerException]" + exc.InnerException.Message);
			}
			list.Add("[TargetSite]" + exc.TargetSite.Name);
			if (exc.StackTrace != null)
			{
				list.Add("[StackTrace]" + exc.StackTrace);
			}
			list.Add("#END_CRASH_DATA#");
			list.Add(Environment.NewLine);
			list.Add("#BEGIN_WCF_DATA#");
			// A failure here is swallowed so the report is still written. Buffer entries are
			// numbered from 1, so a buffer holding a and b yields [1]a and [2]b.
			try
			{
				IEnumerable<string> collection = Ioc.Resolve<CompactViewLog>().GetBuffer().Select((string s, int idx) => $"[{idx + 1}]{s}");
				list.AddRange(collection);
			}
			catch (Exception)
			{
			}
			list.Add("#END_WCF_DATA#");
			string crashReportPath = WriteToFile(list);
			DisplayMessageBox(crashReportPath);
		}

		/// <summary>
		/// The report goes under CommonApplicationData in a Diagnostics folder named after the
		/// version, created if absent. CreateDirectory sits outside the try, so a failure there
		/// propagates. A failed file write is swallowed and the path is returned anyway.
		/// </summary>
		private string WriteToFile(List<string> lines)
		{
			string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			string path = Path.Combine("Siemens", "Automation", "PLCSIM V17", "Diagnostics");
			string reportFolder = Path.Combine(folderPath, path, Version);
			Directory.CreateDirectory(reportFolder);
			// Timestamps go only to the second, so two reports in the same second share a name and
			// File.WriteAllText replaces the earlier file.
			string fileName = "PLCSIM_Compact_Crash_" + GetTimeString() + ".log";
			string reportPath = Path.Combine(reportFolder, fileName);
			// Once joined with CRLF, the Environment.NewLine entries in the list become blank
			// lines.
			string contents = string.Join("\r\n", lines);
			try
			{
				File.WriteAllText(reportPath, contents);
			}
			catch (Exception)
			{
			}
			return reportPath;
		}

		private void DisplayMessageBox(string crashReportPath)
		{
			System.Windows.MessageBox.Show(Text.CrashReportPathLabel + "\n" + crashReportPath, Text.ApplicationCrashError, MessageBoxButton.OK, MessageBoxImage.Exclamation);
		}

		/// <summary>
		/// Reads the current CPU state, main view model, settings and Step7 launch values. None of
		/// these resolves is inside a try, so an exception here leaves Write before any file is
		/// written.
		/// </summary>
		private List<string> GetGeneralLogInfo()
		{
			List<string> list = new List<string>
			{
				"#BEGIN_GENERAL_DATA#"
			};
			MainViewModel mainViewModel = Ioc.Resolve<MainViewModel>();
			list.Add(Environment.NewLine);
			list.Add("========================== VPLC ===========================");
			Ioc.Resolve<CpuManager>();
			CpuState cpuState = Ioc.Resolve<CpuState>();
			PlcNameAndDeviceDisplay plcNameAndDeviceDisplay = Ioc.Resolve<PlcNameAndDeviceDisplay>();
			list.Add($"[{"OperatingMode"}]: {cpuState.OperatingMode}");
			list.Add($"[{"IsConfigured"}]: {cpuState.IsConfigured}");
			list.Add("[Name]: " + cpuState.Name);
			list.Add($"[{"Family"}]: {cpuState.Family}");
			list.Add("[ProductDesignation]: " + cpuState.ProductDesignation);
			list.Add($"[{"IsPowerOn"}]: {cpuState.IsPowerOn}");
			list.Add("[Current]: " + plcNameAndDeviceDisplay.Current);
			list.Add(Environment.NewLine);
			list.Add("========================== MVM ===========================");
			list.Add($"[CompactViewIsVisible]: {mainViewModel.Visible}");
			list.Add($"{"Family"}: {mainViewModel.Family}");
			list.Add("[LanguageId]: " + AppSettings.LanguageId);
			list.Add($"[peSettingsLoaded]: {AppSettings.WereLoaded} :: {AppSettings.WereLoaded}");
			list.Add($"[CompactSettingsLoaded]: {CompactSettingService.WereLoaded} :: {CompactSettingService.WereLoaded}");
			list.Add($"[StartView]: {AppSettings.StartView}");
			list.Add($"[Mnemonic]: {AppSettings.Mnemonic}");
			list.Add(Environment.NewLine);
			list.Add("========================== Step7 ===========================");
			list.Add("[FamilyTypeFromStep7]: " + LaunchParams.Family);
			list.Add("[semaphoreName]: " + LaunchParams.Semaphore);
			list.Add("[startedFromStep7]: " + LaunchParams.StartedFromStep7);
			list.Add("#END_GENERAL_DATA#");
			list.Add(Environment.NewLine);
			return list;
		}

		/// <summary>
		/// Local time with zero-padded fields in year_month_day_hour_minute_second order.
		/// </summary>
		public string GetTimeString()
		{
			return DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
		}
	}
}
