/*
 * Reads AppSettings from a Settings.xml written into a fresh settings folder, and saves and
 * reloads the last CPU family through CompactSettingService. Each test first creates its folder
 * with CompactEnvironment.NewSettingsFolder and only then builds the services, which all share one
 * LocalSingleton and reach the folder through SettingsFolder. AppSettings takes a
 * CompactSettingService and the same SettingsFolder, which NewAppSettings wires together over a
 * given CpuState.
 */
using System.IO;
using PlcSim.Compact.Service;
using PlcSim.Compact.ViewModel;
using Siemens.Welrator.PlcSim.VplcApi;
using Xunit;
using RuntimeFamily = Siemens.Welrator.PlcSim.VplcApi.Types.Family;

namespace PlcSim.Tests.Compact
{
    /// <summary>
    /// Settings.xml (written by the engineering tool's settings) and CompactSettings.xml (the last
    /// CPU family, written by the view itself) in the user's settings folder.
    /// </summary>
    [Collection(CompactCollection.Name)]
    public class SettingsTests
    {
        /// <summary>
        /// One LocalSingleton is shared by every SettingsFolder and service a test builds.
        /// </summary>
        private readonly LocalSingleton Singleton = new LocalSingleton();

        [Fact]
        public void AppSettingsAreReadFromSettingsXml()
        {
            string folder = CompactEnvironment.NewSettingsFolder();
            // Entries are written as name and text value pairs; AppSettings parses them, so
            // CycleTimeSpecifiedValue "20" becomes CycleTime 20 and ShowCloseConfirmation "False"
            // becomes false.
            CompactEnvironment.WriteSettings(folder,
                ("Mnemonic", "1"), ("CURRENT_GUI_LANGUAGE", "de-DE"), ("StartingView", "projectview"),
                ("CycleTimeSpecifiedValue", "20"), ("CycleTimeType", "2"), ("ShowCloseConfirmation", "False"));

            AppSettings settings = NewAppSettings(new CpuState(new SimulationRuntimeCallback()));

            Assert.True(settings.WereLoaded);
            Assert.Equal(1, settings.Mnemonic);
            Assert.Equal("de-DE", settings.LanguageId);
            // The text projectview maps to StartupView.ProjectView.
            Assert.Equal(AppSettings.StartupView.ProjectView, settings.StartView);
            Assert.Equal(20, settings.CycleTime);
            Assert.Equal(2, settings.CycleSetting);
            Assert.False(settings.ShowCloseConfirmation);
        }

        [Fact]
        public void SettingsAllRestoresTheDefaultsAndEndsTheFile()
        {
            string folder = CompactEnvironment.NewSettingsFolder();
            CompactEnvironment.WriteSettings(folder,
                ("CycleTimeSpecifiedValue", "20"), ("Settings", "All"), ("ShowCloseConfirmation", "False"));

            AppSettings settings = NewAppSettings(new CpuState(new SimulationRuntimeCallback()));

            Assert.True(settings.WereLoaded);
            Assert.Equal(150, settings.CycleTime);
            Assert.True(settings.ShowCloseConfirmation);
        }

        [Fact]
        public void TheLastCpuFamilyIsSavedAndLoadedAgain()
        {
            string folder = CompactEnvironment.NewSettingsFolder();
            // The folder exists but nothing has been saved into it yet, so the first Load finds
            // nothing and WereLoaded stays false.
            Directory.CreateDirectory(folder);
            var cpuState = new CpuState(new SimulationRuntimeCallback());
            var service = new CompactSettingService(Singleton, new SettingsFolder(Singleton), cpuState);
            service.Load();
            Assert.False(service.WereLoaded);

            cpuState.Family = RuntimeFamily.ET200SP;
            service.Save();

            var nextState = new CpuState(new SimulationRuntimeCallback());
            // A second service over a new CpuState reads what the first one saved and sets that
            // state's Family.
            var next = new CompactSettingService(Singleton, new SettingsFolder(Singleton), nextState);
            next.Load();
            Assert.True(next.WereLoaded);
            Assert.Equal(RuntimeFamily.ET200SP, nextState.Family);
        }

        /// <summary>
        /// Builds AppSettings with its own CompactSettingService over the given CpuState; both use
        /// one SettingsFolder.
        /// </summary>
        private AppSettings NewAppSettings(CpuState cpuState)
        {
            var folder = new SettingsFolder(Singleton);
            return new AppSettings(Singleton, new CompactSettingService(Singleton, folder, cpuState), folder);
        }
    }
}
