/*
 * Runs the application's startup sequence: it routes unhandled exceptions to the log, starts
 * diagnostics in release builds, binds the Help command for all windows, then copies command-line
 * values into shared state objects before hosting the compact service. A single argument
 * containing ".sim" is taken as a project path, and anything else goes through the option parser.
 * A small helper returns a localized string, falling back to a second resource set and then to an
 * empty string.
 */
using GalaSoft.MvvmLight.Threading;
using PlcSim.Compact.Service;
using PlcSim.Compact.Util;
using PlcSim.Compact.ViewModel;
using PlcSim.Interproc;
using PlcSim.Interproc.Util;
using Siemens.Automation.Diagnostics.Client;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace PlcSim.Compact
{
	public class OnAppStart
	{
		private readonly CompactService Compact;

		private readonly CpuState CpuState;

		private readonly HelpDisplay Help;

		private readonly ServiceHoster Hoster;

		private readonly Step7LaunchParams LaunchParams;

		private readonly CpuPersistence Persistence;

		private readonly AppExceptionLog Log;

		private readonly AppSettings Settings;

		public OnAppStart(AppExceptionLog log, CompactService compact, ServiceHoster hoster, CpuPersistence persistence, HelpDisplay help, Step7LaunchParams launchParams, AppSettings settings, CpuState cpuState)
		{
			Log = log;
			Compact = compact;
			Hoster = hoster;
			Persistence = persistence;
			Help = help;
			LaunchParams = launchParams;
			Settings = settings;
			CpuState = cpuState;
		}

		public void OnStartup(StartupEventArgs e)
		{
			// Subscribed first so that exceptions thrown after this point and not caught by the
			// block below still reach the log.
			AppDomain.CurrentDomain.UnhandledException += Log.Write;
			InitializePlatformDiagnosticServices();
			CommandBinding commandBinding = new CommandBinding(ApplicationCommands.Help, delegate
			{
				Help.ShowHelp();
			});
			// Registering on the Window class makes the Help command, F1 by default, work in every
			// window without a binding per window.
			CommandManager.RegisterClassCommandBinding(typeof(Window), commandBinding);

            try
            {
                DispatcherHelper.Initialize();

                // For example, a lone argument "plant.sim" becomes the project path. Because this
                // is a substring test, two arguments, or one without ".sim", go to ParseArgs
                // instead.
                if (e.Args.Length == 1 && e.Args[0].Contains(".sim"))
                {
                    Compact.ProjectPathFromCommandLine = e.Args[0];
                }
                else
                {
                    ParseArgs(e);
                }
                
                // Hosting comes after argument handling, so the project path is already set on the
                // service when it is hosted.
                Hoster.Host<ICompact>(Compact, ServiceHoster.MakeBaseUri(null), "Compact");
            }
            catch (Exception ex)
            {
                // Any startup failure, including a bad option or a hosting error, has its message
                // written to a timestamped temp file, shown to the user, and ends the application.
                string tempPath = System.IO.Path.GetTempPath();
                string filename = Log.GetTimeString() + "_PLCSIM_Startup_Crash.log";
                System.IO.File.WriteAllText(System.IO.Path.Combine(tempPath, filename), ex.Message);
                MessageBox.Show(ex.Message, "PLCSIM", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
			}
		}

		/// <summary>
		/// Calls to this method are compiled out unless the RELEASE symbol is defined.
		/// </summary>
		[Conditional("RELEASE")]
		private static void InitializePlatformDiagnosticServices()
		{
			DiagnosticServices.Initialize();
		}

		private void ParseArgs(StartupEventArgs e)
		{
			CommandLineArgs commandLineArgs = clipr.CliParser.Parse<CommandLineArgs>(e.Args);
			CheckForDebugStartupArg(commandLineArgs);
			if (commandLineArgs.CpuFamily != null)
			{
				// Enum.Parse throws on an unknown family name, and the caller's catch turns that
				// into the crash log and shutdown.
				Family family = (Family)Enum.Parse(typeof(Family), commandLineArgs.CpuFamily);
				CpuState.Family = family.Convert();
			}
			if (commandLineArgs.Language != null)
			{
				Persistence.Language = commandLineArgs.Language;
			}
			if (commandLineArgs.Mnemonic != null)
			{
				Persistence.Mnemonic = commandLineArgs.Mnemonic;
			}
			if (commandLineArgs.WasStartedByStep7())
			{
				LaunchParams.Semaphore = commandLineArgs.SemaphoreName;
				// The error semaphore name is the given name with "Error" appended, so "SimSem"
				// gives "SimSemError".
				LaunchParams.SemaphoreError = commandLineArgs.SemaphoreName + "Error";
				LaunchParams.StartedFromStep7 = true;
				// This runs after the family option above, so a family given on the command line
				// is the one recorded here.
				LaunchParams.Family = CpuState.Family.Convert();
			}
		}

		/// <summary>
		/// Compiled in only when DEBUG is defined. A missing or empty value leaves the setting
		/// unchanged.
		/// </summary>
		[Conditional("DEBUG")]
		private void CheckForDebugStartupArg(CommandLineArgs args)
		{
			string compactLaunchedByFullView_debugOnly = args.CompactLaunchedByFullView_debugOnly;
			if (!string.IsNullOrEmpty(compactLaunchedByFullView_debugOnly))
			{
				Settings.DebugStartGuid = compactLaunchedByFullView_debugOnly;
			}
		}
	}

	internal class StringResourceLoader
	{
		private readonly System.Resources.ResourceManager DesiredLanguage;

		private readonly System.Resources.ResourceManager FallbackLanguage;

		private readonly System.Globalization.CultureInfo Culture;

		public StringResourceLoader(System.Resources.ResourceManager desiredLanguage, System.Resources.ResourceManager fallbackLanguage, System.Globalization.CultureInfo culture)
		{
			DesiredLanguage = desiredLanguage;
			FallbackLanguage = fallbackLanguage;
			Culture = culture;
		}

		/// <summary>
		/// Returns the desired-culture string when it is non-empty. Otherwise it returns the
		/// fallback set's string for the current UI culture, or "" if that is null. An exception
		/// from either lookup also yields "".
		/// </summary>
		public string Try(string resourceId)
		{
			try
			{
				string @string = DesiredLanguage.GetString(resourceId, Culture);
				if (!string.IsNullOrEmpty(@string))
				{
					return @string;
				}
				return FallbackLanguage.GetString(resourceId) ?? "";
			}
			catch (Exception)
			{
			}
			return "";
		}
	}
}
