using System;
using System.IO;
using PlatformHost;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Automation.ObjectFrame.Meta;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>The project upgrade: the tests play the platform converting a project of an older version.</summary>
    public class ProjectUpgradeTests
    {
        [Fact]
        public void ConversionDeletesTheOldProjectsDevicesAndMovesItsTablesIntoTheirFolder()
        {
            Host host = Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "PlcSimAddin.Tests", Path.GetRandomFileName(), "Project"), "PlcSim");
            // the old version kept the simulator's configuration as a device of the project
            host.Run("Common.Create Type=Siemens.Automation.ObjectFrame.DeviceData Name=PLCSIM_1 @Project");
            var hook = (IConvertPhaseHook)host.WorkingContext.DlcManager.Load("PlcSim.BusinessLogic.ProjectConversion.SimProjectUpgrade");
            Assert.False(hook.OnConvert(new ConvertInfo(1)));
            Assert.Equal(1, host.RootObject.GetLinkedObjects("Devices").Count);
            Assert.True(hook.OnConvert(new ConvertInfo(2)));
            Assert.Equal(0, host.RootObject.GetLinkedObjects("Devices").Count);

            // a SIM table outside its folder: the hook's business logic for the object moves it there in its second cycle
            host.Run("Common.Create Type=Siemens.Welrator.PlcSim.BL.ObjectModel.Model.SimTable Name=Old @Project");
            var table = (IConvertInstanceHook)((CoreObject)host.Find("Old")).GetBusinessLogic("PlcSim.BusinessLogic.ProjectConversion.SimProjectUpgrade");
            Assert.False(table.OnConvert(host.Find("Old"), new ConvertInfo(0)));
            Assert.True(table.OnConvert(host.Find("Old"), new ConvertInfo(1)));
            Assert.Equal("SIM tables", host.Find("Old").GetParent().GetName());
        }

        /// <summary>What the platform hands a conversion hook: the cycles the project's objects have passed.</summary>
        private sealed class ConvertInfo : IConvertInfo
        {
            private readonly int m_PassedCycles;
            public ConvertInfo(int passedCycles) { m_PassedCycles = passedCycles; }
            public int GetAlreadyPassedHookCycle(ICoreObject coreObject) => m_PassedCycles;
            public IConvertStates GetConvertStates() => null;
            public Version GetOldVersion(IObjectTypeInfo objectType) => null;
            public Version GetNewVersion(IObjectTypeInfo objectType) => null;
            public void Output(MessageType messageType, MultiLanguageString message) { }
        }
    }
}
