/*
 * Makes the Siemens.Engineering assembly loadable by path. Initialize reads the install directory
 * from the registry and hooks AppDomain assembly resolution to load the DLL from its PublicAPI V17
 * folder. If the registry value is absent, no handler is registered and Initialized stays false.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;

namespace PlcSim.Pribevex {
    class EngineeringAssemblyResolver {
        private string ApiPath;
        public bool Initialized { get; private set; }

        private Assembly ResolveEngineeringDll(object sender, ResolveEventArgs args) {
            // A display name such as "Siemens.Engineering, Version=..., Culture=neutral" reduces
            // to its simple name before the first comma.
            var name = args.Name.Split(',')[0];
            if (name == "Siemens.Engineering") {
                return Assembly.LoadFrom(Path.Combine(ApiPath, $"{name}.dll"));
            }

            return null;
        }

        public void Initialize() {
            // Guards against subscribing the handler twice.
            if (Initialized) {
                return;
            }

            var path = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Siemens\Automation\_InstalledSW\TIAP17\TIA_Pribevex", "Path", null) as string;
            if (path == null) {
                return;
            }

            ApiPath = Path.Combine(path, "PublicAPI", "V17");
            AppDomain.CurrentDomain.AssemblyResolve += ResolveEngineeringDll;

            Initialized = true;
        }
    }
}
