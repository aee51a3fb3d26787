/*
 * Checks whether a given tool is installed by looking under the local-machine registry. Two
 * subkeys are probed for a non-empty string value named Path, and finding either is enough.
 */
using System;
using Microsoft.Win32;

namespace PlcSim.Compact.ViewModel
{
    public class Step7InstalledCheck
    {
        internal bool IsStep7Installed()
        {
            var basePath = @"SOFTWARE\Wow6432Node\Siemens\Automation\_InstalledSW\TIAP15";
            var SubKeyPathsToCheckForStep7 = new[]
            {
                $@"{basePath}\Global",
                $@"{basePath}\GlobalSP1"
            };

            var keyToCheckForInstalledValue = "Path";

            var isStep7InstalledVersionThatHasWorkaround = DoesRegistryStringExist(SubKeyPathsToCheckForStep7[0], keyToCheckForInstalledValue);
            var isStep7InstalledVersionThatHasTheFix = DoesRegistryStringExist(SubKeyPathsToCheckForStep7[1], keyToCheckForInstalledValue);

            return isStep7InstalledVersionThatHasWorkaround || isStep7InstalledVersionThatHasTheFix;
        }

        /// <summary>
        /// A missing subkey makes OpenSubKey return null, and a missing value or one that is not a
        /// string becomes null through the as cast; both cases give false.
        /// </summary>
        private bool DoesRegistryStringExist(String subKeyPath, String key)
        {
            var softwarePath = Registry.LocalMachine.OpenSubKey(subKeyPath);
            var value = softwarePath?.GetValue(key) as String;

            return !String.IsNullOrEmpty(value);
        }
    }
}
