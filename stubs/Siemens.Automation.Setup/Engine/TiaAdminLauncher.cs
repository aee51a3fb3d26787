// Stand-in for the admin launcher that the setup's finish page asks for a software updater: the updater program named by SIA_SOFTWARE_UPDATER, if that file exists.
using System;
using System.Diagnostics;
using System.IO;

namespace Siemens.Automation.TiaAdminLauncher
{
    public interface ISoftwareUpdater
    {
        bool IsSoftwareUpdaterAvailable();
        void LaunchSoftwareUpdater();
    }

    public static class TiaAdminLauncher
    {
        public static ISoftwareUpdater GetSoftwareUpdater()
        {
            return new SoftwareUpdater(Environment.GetEnvironmentVariable("SIA_SOFTWARE_UPDATER"));
        }

        private class SoftwareUpdater : ISoftwareUpdater
        {
            private readonly string m_Path;

            public SoftwareUpdater(string path)
            {
                m_Path = path;
            }

            public bool IsSoftwareUpdaterAvailable()
            {
                return !string.IsNullOrEmpty(m_Path) && File.Exists(m_Path);
            }

            public void LaunchSoftwareUpdater()
            {
                if (IsSoftwareUpdaterAvailable())
                    Process.Start(m_Path);
            }
        }
    }
}
