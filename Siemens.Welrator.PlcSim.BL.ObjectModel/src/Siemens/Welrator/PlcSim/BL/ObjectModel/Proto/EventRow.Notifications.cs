/*
 * Adds property-change notification to EventRow. The setters in the protobuf part call the private
 * hooks here, and every change of event kind is also reported through the parameterless
 * EventTypeChanged.
 */
using System;
using System.ComponentModel;

namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Proto
{
    /// ------------------------------------------------------------------
    /// One event within a list of events
    /// ------------------------------------------------------------------
    public sealed partial class EventRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public event Action? EventTypeChanged;
        /// <summary>
        /// ClearEvent writes the oneof fields directly, so no setter hook or PropertyChanged runs.
        /// This method raises EventTypeChanged by hand, but PropertyChanged listeners hear nothing
        /// about the cleared member.
        /// </summary>
        public void ClearEventType()
        {
            ClearEvent();
            EventTypeChanged?.Invoke();
        }

        private void OnPullOrPlugEventChanged()
        {
            EventTypeChanged?.Invoke();
        }

        private void OnRackOrStationFaultEventChanged()
        {
            EventTypeChanged?.Invoke();
        }

        private void OnHardwareInterruptChanged()
        {
            EventTypeChanged?.Invoke();
        }
        
        private void OnDiagnosticErrorInterruptChanged()
        {
            EventTypeChanged?.Invoke();
        }

        private void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
