/*
 * Forwards sequence commands to the current compact connection and mirrors the full-view service's
 * sequence state as a notifying State property. Every command does nothing when no connection is
 * current; in that case Install returns false and GetExecutionTime returns zero. State is updated
 * only when the full-view service reports a SequenceState change.
 */
using VplcApi=Siemens.Welrator.PlcSim.VplcApi;

using System;
using System.ComponentModel;

using PropertyChanged;

using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class Sequence : INotifyPropertyChanged
    {
        private readonly Common.Compact   Compact;
        private readonly FullViewService  FullView;
        private VplcApi.Sequence.SequenceState state;

        /// <summary> Constructor </summary>
        public Sequence(Common.Compact compact, FullViewService fullView)
        {
            this.RegisterSingleton();
            Compact  = compact;
            FullView = fullView;

            // Subscribed for the lifetime of this object, so the full-view service holds a
            // reference to it.
            FullView.PropertyChanged += OnFullViewChanged;
        }

        public VplcApi.Sequence.SequenceState State
        {
            get { return state; }
            private set
            {
                // The equality check suppresses repeated notifications; two identical reports from
                // the full-view service raise PropertyChanged only once.
                if (state == value) return;
                state = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(State)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnFullViewChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Other full-view properties are ignored, and the new value is read from the service
            // rather than from the event arguments.
            if (e.PropertyName == nameof(FullViewService.SequenceState))
                State = FullView.SequenceState;
        }

        public void Play()
        {
            Compact.Current?.PlaySequence();
        }

        public void Stop()
        {
            Compact.Current?.StopSequence();
        }

        public void Pause()
        {
            Compact.Current?.PauseSequence();
        }

        public Boolean Install(VplcApi.Sequence.SequenceConfiguration config)
        {
            // The null-conditional call yields a bool?, and a missing connection maps to false, so
            // a false result cannot tell "not connected" from "install refused".
            return (Compact.Current?.InstallSequence(config)).GetValueOrDefault(false);
        }

        public void Repeat(Boolean isRepeating)
        {
            Compact.Current?.RepeatSequence(isRepeating);
        }

        public void SetSequenceTime(VplcApi.Sequence.SequenceExecutionTime newTime)
        {
            Compact.Current?.SetSequenceTime(newTime);
        }

        public void WaitForTrigger(Boolean isWaiting)
        {
            Compact.Current?.WaitForTrigger(isWaiting);
        }

        public VplcApi.Sequence.SequenceExecutionTime GetExecutionTime()
        {
            // With no current connection the null result becomes SequenceExecutionTime.Zero.
            return (Compact.Current?.GetSequenceTime()).GetValueOrDefault(VplcApi.Sequence.SequenceExecutionTime.Zero);
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
