/*
 * Checks how the compact view's runtime storage and runtime slots behave. A save copies the
 * per-CPU temporary folder into a project folder, and a change of CPU family deletes that folder
 * and replaces the storage object. A clear must not delete storage while a save is still copying
 * it. A machine-wide slot admits only one unconfigured runtime, and a rate limiter holds back a
 * power transition that comes right after another. Some tests build their objects by hand, and
 * some use the container's objects through the shared CompactProgram fixture.
 */
using System.IO;
using System.Threading;
using PlcSim.Compact.Cpu;
using PlcSim.Compact.Service;
using PlcSim.Compact.ViewModel;
using Siemens.Welrator.PlcSim.VplcApi;
using Xunit;
using RuntimeFamily = Siemens.Welrator.PlcSim.VplcApi.Types.Family;

namespace PlcSim.Tests.Compact
{
    /// <summary>
    /// The runtime works in a temporary storage that belongs to one CPU: a save copies it into the
    /// project, a family change throws it away.
    /// </summary>
    [Collection(CompactCollection.Name)]
    public class FamilyAndStorageTests : IClassFixture<CompactProgram>
    {
        /// <summary>
        /// One fixture instance is shared by every test in this class.
        /// </summary>
        private readonly CompactProgram Program;

        public FamilyAndStorageTests(CompactProgram program)
        {
            Program = program;
        }

        [Fact]
        public void SaveCopiesTheStorageAndAFamilyChangeErasesIt()
        {
            // Built by hand with LocalSingleton, whose Register does nothing. These objects
            // therefore never replace the container's, which the fixture's tests use.
            var cpuState = new CpuState(new SimulationRuntimeCallback());
            var persistence = new CpuPersistence(new LocalSingleton(), cpuState);
            var storage = persistence.TemporaryStorage;
            DirectoryInfo folder = storage.Get();
            Directory.CreateDirectory(Path.Combine(folder.FullName, "Retain"));
            File.WriteAllText(Path.Combine(folder.FullName, "Retain", "data.bin"), "retain");

            // The project folder is not created beforehand; the read below shows that the save
            // produced it along with the Retain subfolder.
            string project = Path.Combine(CompactEnvironment.NewTempFolder(), "Simulation");
            persistence.SavePersistenceToProjectFolder(project);
            Assert.Equal("retain", File.ReadAllText(Path.Combine(project, "Retain", "data.bin")));

            // No call is made between the save and this assignment, so setting the family alone is
            // what erases the folder.
            cpuState.Family = RuntimeFamily.S71500;

            Assert.False(Directory.Exists(folder.FullName));
            // The old storage object is replaced, and the new one has no folder yet.
            Assert.NotSame(storage, persistence.TemporaryStorage);
            Assert.False(persistence.TemporaryStorage.Exists);
        }

        /// <summary>
        /// A clear asked for while a second save still copies waits for that save, though the
        /// first save has ended meanwhile.
        /// </summary>
        [Fact]
        public void AClearWaitsForASaveThatOverlapsAnother()
        {
            // The container's persistence object is the one that CompactService saves and clears.
            string folder = Program.Persistence.TemporaryStorage.Get().FullName;
            File.WriteAllText(Path.Combine(folder, "data.bin"), "retain");
            string first = Path.Combine(CompactEnvironment.NewTempFolder(), "Simulation");
            string second = Path.Combine(CompactEnvironment.NewTempFolder(), "Simulation");

            var firstSave = new Thread(() => Program.Compact.SavePersistence(first));
            var secondSave = new Thread(() => Program.Compact.SavePersistence(second));
            firstSave.Start();
            // The 100 ms gap starts the second save while the first is still running.
            Thread.Sleep(100);
            secondSave.Start();
            firstSave.Join();
            // The clear comes 50 ms after the first save has ended. The assertion then shows it
            // did not delete the folder under the second save.
            Thread.Sleep(50);
            Program.Compact.ClearPersistence();
            secondSave.Join();

            Assert.Equal("retain", File.ReadAllText(Path.Combine(second, "data.bin")));
        }

        [Fact]
        public void OnlyOneUnconfiguredRuntimeRunsOnTheMachine()
        {
            // Two separate slot objects play two programs on the same machine.
            var first = new InstanceSlotSingleton();
            var second = new InstanceSlotSingleton();
            try
            {
                Assert.Equal(Interproc.RuntimeAllocationResult.Successful, first.AllocateIfNeeded(true));
                // While the first object holds the unconfigured slot, a second unconfigured
                // request is refused, but a configured one succeeds.
                Assert.Equal(Interproc.RuntimeAllocationResult.NotConfigured, second.AllocateIfNeeded(true));
                Assert.Equal(Interproc.RuntimeAllocationResult.Successful, second.AllocateIfNeeded(false));

                first.Free();
                // Freeing the first object releases the unconfigured slot for the second.
                Assert.True(second.AcquireUnconfiguredSlot());
            }
            finally
            {
                // Both are freed whatever happened, so no slot outlasts the test.
                first.Free();
                second.Free();
            }
        }

        [Fact]
        public void APowerTransitionWaitsForTheRateLimit()
        {
            var runtime = new SimulationRuntimeCallback();
            var limiter = new PowerRateLimiter(new CpuState(runtime));
            Assert.True(limiter.IsTransitionPossible());

            // The callbacks are called through the interface, and they mark a complete power-on as
            // if the runtime had reported it.
            ISimulationRuntimeCallback callback = runtime;
            callback.PowerOnInitiated();
            callback.PowerOnCompleted();

            Assert.False(limiter.IsTransitionPossible());
            // Blocks until the limiter allows a transition again, as the next assertion checks.
            limiter.WaitForRateLimit();
            Assert.True(limiter.IsTransitionPossible());
        }
    }
}
