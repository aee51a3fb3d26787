/*
 * Sets the state of seven setup phases and an overall percentage for a progress display, chosen by
 * the form type being shown. All of it is decided once, in the constructors, which both delegate
 * to ProgressStateP. Pages before the overview mark general settings finished and configuration
 * running, and report 1 percent. The overview page finishes configuration. Installation pages pass
 * the caller's percent through, and the finish pages mark every phase but the summary finished.
 */
using System;

using Siemens.Automation.Setup.Sia.Engine;

namespace Siemens.Automation.Setup.Sia.Gui.Controls
{
	public class ProgressState
	{
		/// <summary>
		/// Only stored; the constructor never sets it.
		/// </summary>
		private bool m_bInstallationIsDone;

		private ProgState m_eGeneralSettings;
		private ProgState m_eConfiguration;
		private ProgState m_eInstall;
		private ProgState m_eOverview;
		private ProgState m_eModify;
		private ProgState m_eSystemConfig;
		private ProgState m_eSummary;

		private string m_RemainingMinutesString;
		/// <summary>
		/// 1 for every page before installation, the caller's value during installation, and 100 on
		/// the finish pages.
		/// </summary>
		private int m_nProgressInPercent;

		private bool m_bVisible;

		public bool InstallationIsDone
		{
			get { return m_bInstallationIsDone; }
			set { m_bInstallationIsDone = value; }

		}
		public ProgState GeneralSettings
		{
			get { return m_eGeneralSettings; }
		}
		public ProgState Configuration
		{
			get { return m_eConfiguration; }
		}
		public ProgState Install
		{
			get { return m_eInstall; }
		}
		public ProgState Overview
		{
			get { return m_eOverview; }
		}
		public ProgState Modify
		{
			get { return m_eModify; }
			set { m_eModify = value; }
		}
		public ProgState SystemConfig
		{
			get { return m_eSystemConfig; }
			set { m_eSystemConfig = value; }
		}
		public ProgState Summary
		{
			get { return m_eSummary; }
		}

		public string RemainingMinutesString
		{
			get { return m_RemainingMinutesString; }
			set { m_RemainingMinutesString = value; }
		}
		public int ProgressInPercent
		{
			get { return m_nProgressInPercent; }
		}

		public bool Visible
		{
			get { return m_bVisible; }
			set { m_bVisible = value; }
		}

		/// <summary>
		/// nPercent and bSystemConfigurationReached are read only for Billboards and
		/// RunningProcesses.
		/// </summary>
		public ProgressState(FormTypes eFormType, int nPercent, bool bSystemConfigurationReached)
		{
			ProgressStateP(eFormType, nPercent, bSystemConfigurationReached);
		}

		/// <summary>
		/// Passes 0 and false, so installation pages built this way show 0 percent with Modify
		/// running and SystemConfig at None.
		/// </summary>
		public ProgressState(FormTypes eFormType)
		{
			ProgressStateP(eFormType, 0, false);
		}

		private void ProgressStateP(FormTypes eFormType, int nPercent, bool bSystemConfigurationReached)
		{
			switch (eFormType)
			{
				#region SetupLanguage
				case FormTypes.SetupLanguage:
					m_eGeneralSettings = ProgState.Run;
					m_eConfiguration = ProgState.None;
					m_eInstall = ProgState.None;
					m_eOverview = ProgState.None;
					m_eModify = ProgState.None;
					m_eSystemConfig = ProgState.None;
					m_eSummary = ProgState.None;
					m_nProgressInPercent = 1;
					break;
				#endregion
				#region CheckPrerequisites
				case FormTypes.CheckPrerequisites:
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Run;
					m_eInstall = ProgState.None;
					m_eOverview = ProgState.None;
					m_eModify = ProgState.None;
					m_eSystemConfig = ProgState.None;
					m_eSummary = ProgState.None;
					m_nProgressInPercent = 1;
					break;
				#endregion
				#region ProductLanguage
				// ProductLanguage, Maintenance and every custom add-on page fall through to one
				// shared block; the region directives between the labels don't break the
				// fall-through.
				case FormTypes.ProductLanguage:
					#region Maintenance
				case FormTypes.Maintenance:
					#endregion
					#region CustomAddOn
				case FormTypes.CustomAddOn:
				case FormTypes.CustomAddOn_A:
				case FormTypes.CustomAddOn_B:
				case FormTypes.CustomAddOn_C:
				case FormTypes.CustomAddOn_D:
				case FormTypes.CustomAddOn_E:
				case FormTypes.CustomAddOn_F:
				case FormTypes.CustomAddOn_G:
				case FormTypes.CustomAddOn_H:
				case FormTypes.CustomAddOn_I:
					#endregion
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Run;
					m_eInstall = ProgState.None;
					m_eOverview = ProgState.None;
					m_eModify = ProgState.None;
					m_eSystemConfig = ProgState.None;
					m_eSummary = ProgState.None;
					m_nProgressInPercent = 1;
					break;
				#endregion
				#region ProductSelection
				case FormTypes.ProductSelection:
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Run;
					m_eInstall = ProgState.None;
					m_eOverview = ProgState.None;
					m_eModify = ProgState.None;
					m_eSystemConfig = ProgState.None;
					m_eSummary = ProgState.None;
					m_nProgressInPercent = 1;
					break;
				#endregion
				#region DisplayEula
				case FormTypes.DisplayEula:
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Run;
					m_eInstall = ProgState.None;
					m_eOverview = ProgState.None;
					m_eModify = ProgState.None;
					m_eSystemConfig = ProgState.None;
					m_eSummary = ProgState.None;
					m_nProgressInPercent = 1;
					break;
				#endregion
				#region SeCon
				case FormTypes.SeCon:
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Run;
					m_eInstall = ProgState.None;
					m_eOverview = ProgState.None;
					m_eModify = ProgState.None;
					m_eSystemConfig = ProgState.None;
					m_eSummary = ProgState.None;
					m_nProgressInPercent = 1;
					break;
				#endregion
				#region Overview
				case FormTypes.Overview:
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Finished;
					m_eInstall = ProgState.Run;
					// Install and Overview are both Run here, so two phases show as active at
					// once.
					m_eOverview = ProgState.Run;
					m_eModify = ProgState.None;
					m_eSystemConfig = ProgState.None;
					m_eSummary = ProgState.None;
					m_nProgressInPercent = 1;
					break;
				#endregion
				#region Install
				case FormTypes.Billboards:
				case FormTypes.RunningProcesses:
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Finished;
					m_eInstall = ProgState.Run;
					m_eOverview = ProgState.Finished;

					// Before system configuration is reached the modify phase is running;
					// afterwards it is finished and SystemConfig runs instead.
					if (bSystemConfigurationReached == false)
					{
						m_eModify = ProgState.Run;
						m_eSystemConfig = ProgState.None;
					}
					else
					{
						m_eModify = ProgState.Finished;
						m_eSystemConfig = ProgState.Run;
					}

					m_eSummary = ProgState.None;
					// nPercent is already an int, so the cast and Math.Round leave it unchanged,
					// e.g. 42 stays 42, and no clamping to 0–100 is applied.
					m_nProgressInPercent = (int)Math.Round((double)nPercent);
					break;
				#endregion
				#region SummaryPage
				case FormTypes.FinishScreen:
				case FormTypes.SaveRecordMode:
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Finished;
					m_eInstall = ProgState.Finished;
					m_eOverview = ProgState.Finished;
					m_eModify = ProgState.Finished;
					m_eSystemConfig = ProgState.Finished;
					m_eSummary = ProgState.Run;
					m_nProgressInPercent = 100;
					break;
				#endregion
				#region LicenseTransfer
				// Same phase states as the finish pages, but the percentage is not assigned, so it
				// stays at 0.
				case FormTypes.LicenseTransfer:
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Finished;
					m_eInstall = ProgState.Finished;
					m_eOverview = ProgState.Finished;
					m_eModify = ProgState.Finished;
					m_eSystemConfig = ProgState.Finished;
					m_eSummary = ProgState.Run;
					break;
				#endregion
				#region EverythingElse
				case FormTypes.ARPMode:
					m_eGeneralSettings = ProgState.Finished;
					m_eConfiguration = ProgState.Run;
					m_eInstall = ProgState.None;
					m_eOverview = ProgState.None;
					m_eModify = ProgState.None;
					m_eSystemConfig = ProgState.None;
					m_eSummary = ProgState.None;
					m_nProgressInPercent = 1;
					break;
				// These types and any unlisted one assign nothing, so every phase stays undef, the
				// enum's 0 value, and the percent stays 0.
				case FormTypes.ConsoleScreen:
				case FormTypes.SilentScreen:
				case FormTypes.undef:
				default:
					break;
				#endregion
			}
		}

		/// <summary>
		/// Error is never assigned in this class.
		/// </summary>
		public enum ProgState
		{
			undef = 0,
			None = 1,
			Run = 2,
			Finished = 3,
			Error = 4
		}
	}
}
