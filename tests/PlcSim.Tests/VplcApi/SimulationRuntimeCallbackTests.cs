/*
 * Drives SimulationRuntimeCallback through its ISimulationRuntimeCallback methods while recording
 * every property name it raises in PropertyChanged. Power-on, an operating mode change and a LED
 * change must each announce IsPoweredOn, OperatingMode and RunStopLed, because observers learn of
 * new state only through those notifications.
 */
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using Xunit;

namespace PlcSim.Tests.VplcApi
{
    /// <summary>
    /// The client's state behind the pipe: SimulationController waits for IsPoweredOn to change
    /// (PowerOnComplete), which only the woven notifications announce.
    /// </summary>
    public class SimulationRuntimeCallbackTests
    {
        [Fact]
        public void CallbacksAnnounceTheStateTheyChange()
        {
            var state = new SimulationRuntimeCallback();
            var changed = new List<string>();
            state.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // The callbacks are called through the interface, so interface-only implementations
            // are exercised too.
            ISimulationRuntimeCallback callback = state;

            callback.PowerOnInitiated();
            callback.PowerOnCompleted();
            // OperatingModeChanged takes the mode as an int, so the enum is cast.
            callback.OperatingModeChanged((int)OperatingState.Run);
            callback.LedChanged(LedType.RunStop, LedState.PrimaryColor);

            // IsPoweredOn is true only after both PowerOnInitiated and PowerOnCompleted were
            // called here.
            Assert.True(state.IsPoweredOn);
            Assert.Contains(nameof(SimulationRuntimeCallback.IsPoweredOn), changed);
            Assert.Contains(nameof(SimulationRuntimeCallback.OperatingMode), changed);
            Assert.Contains(nameof(SimulationRuntimeCallback.RunStopLed), changed);
        }
    }
}
