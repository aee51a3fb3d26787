/*
 * Tracks the simulated CPU's operating state by subscribing to the runtime's OperatingModeChanged
 * delegate at construction and casting each reported integer to OperatingState, while OnPowerOff
 * sets NoPower directly. Dispose must be called to unsubscribe; until then the events object keeps
 * this instance reachable.
 */
using PropertyChanged;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using System;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    internal class CurrentOperatingMode : INotifyPropertyChanged, IDisposable
    {
        readonly SimulationRuntimeEvents Events;

        public CurrentOperatingMode(SimulationRuntimeEvents events)
        {
            Events = events;
            Events.OperatingModeChanged += OnModeChanged;
        }

        public OperatingState Current { get; private set; }

        public void Dispose()
        {
            Events.OperatingModeChanged -= OnModeChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPowerOff()
        {
            Current = OperatingState.NoPower;
        }

        void OnModeChanged(Int32 operatingMode)
        {
            // The raw integer is cast without a range check, so a value with no named
            // OperatingState member is stored as it is.
            Current = (OperatingState)operatingMode;
        }
    }
}
