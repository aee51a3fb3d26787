using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using PlcSim.Compact;
using PlcSim.Compact.Cpu;
using PlcSim.Compact.Service;
using PlcSim.Compact.Util;
using PlcSim.Compact.ViewModel;
using PlcSim.Interproc;
using Xunit;

namespace PlcSim.Tests.Compact
{
    /// <summary>
    /// The program's parts as its container joins them (CpuManager → Power → SimulationController →
    /// licence check). The runtime host is a separate process reached over a named pipe, which
    /// does not run here: the tests start where the host cannot be started, so the power-on fails
    /// and the licence check (whose service always refuses) decides what is reported.
    /// </summary>
    public class CompactProgram
    {
        public CompactProgram()
        {
            CompactEnvironment.WriteSettings(CompactEnvironment.NewSettingsFolder(), ("CURRENT_GUI_LANGUAGE", "en-US"));
            CpuManager = Ioc.Resolve<CpuManager>();
            Compact = Ioc.Resolve<CompactService>();
            LaunchParams = Ioc.Resolve<Step7LaunchParams>();
            Persistence = Ioc.Resolve<CpuPersistence>();
            Text = Ioc.Resolve<DynamicLocalizedResourceLoader>();
        }

        public CpuManager CpuManager { get; }
        public CompactService Compact { get; }
        public Step7LaunchParams LaunchParams { get; }
        public CpuPersistence Persistence { get; }
        public DynamicLocalizedResourceLoader Text { get; }

        /// <summary>
        /// Runs the call in a working folder without the runtime host, so starting the host fails
        /// at once.
        /// </summary>
        public T WithoutRuntimeHost<T>(Func<T> call)
        {
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = CompactEnvironment.NewTempFolder();
            try
            {
                return call();
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
        }
    }

    [Collection(CompactCollection.Name)]
    public class PowerOnLicenceTests : IClassFixture<CompactProgram>
    {
        private readonly CompactProgram Program;

        public PowerOnLicenceTests(CompactProgram program)
        {
            Program = program;
        }

        [Fact]
        public void PowerOnInTheCompactViewEndsInTheLicenceError()
        {
            var licenceErrors = new List<LicenseCheckResult>();
            var powerOnErrors = new List<RuntimeAllocationResult>();
            Action<LicenseCheckResult> onLicence = licenceErrors.Add;
            Action<RuntimeAllocationResult> onPowerOn = powerOnErrors.Add;
            Program.CpuManager.LicenseErrorOccured += onLicence;
            Program.CpuManager.PowerOnErrorOccured += onPowerOn;
            try
            {
                bool poweredOn = Program.WithoutRuntimeHost(Program.CpuManager.PowerOnWhileCompactIsVisible);

                Assert.False(poweredOn);
                Assert.Equal(LicenseCheckResult.ProLicenseRequired, Assert.Single(licenceErrors));
                Assert.Single(powerOnErrors);
                Assert.False(string.IsNullOrEmpty(Program.Text.PowerOnErrorMissingProLicense));
            }
            finally
            {
                Program.CpuManager.LicenseErrorOccured -= onLicence;
                Program.CpuManager.PowerOnErrorOccured -= onPowerOn;
            }
        }

        [Fact]
        public void TheEngineeringToolLearnsOfTheFailedStart()
        {
            string name = "PlcSimTest" + Guid.NewGuid().ToString("N");
            using (var started = new Semaphore(0, 1, name))
            using (var failed = new Semaphore(0, 1, name + "Error"))
            {
                Program.LaunchParams.StartedFromStep7 = true;
                Program.LaunchParams.Semaphore = name;
                Program.LaunchParams.SemaphoreError = name + "Error";
                try
                {
                    Program.WithoutRuntimeHost(Program.CpuManager.PowerOnWhileCompactIsVisible);
                }
                finally
                {
                    Program.LaunchParams.StartedFromStep7 = false;
                    Program.LaunchParams.Semaphore = "";
                    Program.LaunchParams.SemaphoreError = "";
                }

                Assert.True(started.WaitOne(0));
                Assert.True(failed.WaitOne(0));
            }
        }

        /// <summary>
        /// A power-on from the project view loads the project's saved runtime data first. A host
        /// that does not start is a fault for the project view, and the runtime slot is given back.
        /// </summary>
        [Fact]
        public void ProjectViewPowerOnLoadsTheProgramAndGivesTheSlotBackWhenTheHostFails()
        {
            string program = CompactEnvironment.NewTempFolder();
            File.WriteAllText(Path.Combine(program, "program.bin"), "user program");

            Assert.Throws<Win32Exception>(() => Program.WithoutRuntimeHost(() => Program.Compact.PowerOn(program)));

            string storage = Program.Persistence.TemporaryStorage.Get().FullName;
            Assert.Equal("user program", File.ReadAllText(Path.Combine(storage, "program.bin")));
            var slots = Ioc.Resolve<InstanceSlotSingleton>();
            Assert.Equal(RuntimeAllocationResult.Successful, slots.AllocateIfNeeded(true));
            slots.Free();
        }
    }
}
