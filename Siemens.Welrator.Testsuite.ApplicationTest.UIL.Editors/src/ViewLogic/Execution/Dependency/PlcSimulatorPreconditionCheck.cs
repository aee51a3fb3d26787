using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ProjectManager;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Execution.Dependency
{
    internal class PlcSimulatorPreconditionCheck
    {
        /// <summary>
        /// Constant Registry key for PLC Simulator installation path for x64 version.
        /// </summary>
        private const string RegisteryKeyPlcSim = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Siemens\Shared Tools\PLCSIMADV_SimRT";

        /// <summary>
        /// Name of the PLC Simulator API to be loaded
        /// </summary>
        private const string PlcSimApi = @"Siemens.Welrator.Simulation.Runtime.Api.x64";

        /// <summary>
        /// The only simulator version being supported by testsuite.
        /// </summary>
        private const string PlcSimVersion5_0 = "5.";


        /// <summary>
        /// Has the side effect of loading the simulator assembly into the current domain.
        /// </summary>
        internal static bool IsPlcAdvancedSimInstalled()
        {
            return LoadPlcSimulation() != null;
        }

        internal static Assembly CurrentDomainOnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only the simulator API name is resolved here. Returning null for other names leaves
            // their resolution to other handlers.
            if (new AssemblyName(args.Name).Name == PlcSimApi)
            {
                return LoadPlcSimulation();
            }
            return null;
        }

        internal static bool SimulationEnabled(IResolver dlcResolver)

        {
            IPropertyContainer currentProject = dlcResolver.Get<ITiaProject>().RootObject.GetService<IPropertyContainer>();
            // False when the project has no such property. When the property is present, its value
            // must convert to true.
            return currentProject.Properties.Contains(@"Siemens.Automation.ObjectFrame.ICoreExpandoAttributes.Siemens.Welrator.Lang.BlockLogic.SimulationSupported")
                                && Convert.ToBoolean(currentProject[@"Siemens.Automation.ObjectFrame.ICoreExpandoAttributes.Siemens.Welrator.Lang.BlockLogic.SimulationSupported"].PropertyValue);
        }

        internal static bool IsPlcCompatibleWithSimulator()
        {
            // Requires both a version starting with "5." and a loadable API assembly.
            return (InstalledSimVersion() ?? string.Empty).StartsWith(PlcSimVersion5_0) && LoadPlcSimulation() != null;
        }

        /// <summary>
        /// Read the simulator source location
        /// </summary>
        /// <returns>The file path where PLC simulator is installed</returns>
        private static string GetPlcSimPath()
        {
            string installedPath = InstalledSimPath();
            var simVersion = InstalledSimVersion();
            // A missing registry key or value yields null, and the simulator counts as not
            // installed.
            if ((installedPath == null) || (simVersion == null))
            {
                return null;
            }

            string rootPath = Path.Combine(installedPath, "API");
            string[] allApiPaths = Directory.GetDirectories(rootPath);
            // Takes the first API subfolder, in enumeration order, whose path is a prefix of
            // API\<version>. For example, version "5.0.1" matches the folder "API\5.0" because
            // "…\API\5.0.1" starts with "…\API\5.0".
            string filePath = allApiPaths.FirstOrDefault(x => Path.Combine(rootPath, simVersion).StartsWith(x));
            return filePath != null ? Path.Combine(filePath, @"Siemens.Welrator.Simulation.Runtime.Api.x64.dll") : null;
        }

        /// <summary>
        /// Get installed simulator path from Registry key.
        /// </summary>
        /// <returns>SimulatorPath from registry key.</returns>
        private static string InstalledSimPath()
        {
            object pathObj = Registry.GetValue(RegisteryKeyPlcSim, "Path", null);
            return pathObj as string;
        }

        /// <summary>
        /// Get installed simulator version from Registry key.
        /// </summary>
        /// <returns>Simulator version from registry key.</returns>
        private static string InstalledSimVersion()
        {
            object versionObj = Registry.GetValue(RegisteryKeyPlcSim, "Version", null);
            return versionObj as string;
        }

        private static Assembly LoadPlcSimulation()
        {
            string simDllPath = GetPlcSimPath();
            if (string.IsNullOrEmpty(simDllPath))
            {
                return null;
            }

            if (!File.Exists(simDllPath))
            {
                return null;
            }
            try
            {
                return Assembly.LoadFrom(simDllPath);
            }
            catch (FileLoadException) // Will occur if assembly is loaded twice
            {
                // A load failure is reported as null, which callers treat as the simulator being
                // unavailable.
                return null;
            }
        }
    }
}
