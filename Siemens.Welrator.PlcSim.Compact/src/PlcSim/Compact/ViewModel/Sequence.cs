/*
 * Exposes sequence playback to the UI. It mirrors the callback's SequenceState into its own State
 * property and raises PropertyChanged when that value changes. Playback commands such as play,
 * pause, stop, repeat, trigger waiting, time setting and installing go straight to
 * SimulationController, so their effect comes back only as a later SequenceState change from the
 * callback.
 */
using System.ComponentModel;
using PlcSim.Compact.Annotations;
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;

namespace PlcSim.Compact.ViewModel
{
    public class Sequence : INotifyPropertyChanged
    {
        private readonly SimulationRuntimeCallback Callback;
        private readonly SimulationController Controller;

        /// <summary>
        /// The handler is attached before the first read of SequenceState, so a change arriving at
        /// that point still reaches State. The initial assignment happens before any outside
        /// subscriber exists, so nobody is notified of it.
        /// </summary>
        public Sequence(SimulationRuntimeCallback callback, SimulationController controller)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            Callback = callback;
            Callback.PropertyChanged += OnCallbackChanged;
            Controller = controller;
            State = Callback.SequenceState;
        }

        private SequenceState state;
        public SequenceState State
        {
            get { return state; }
            private set
            {
                // A value equal to the current one raises no notification, so repeated callback
                // reports of the same state are silent.
                if (state == value)
                {
                    return;
                }
                var before = state;
                state = value;
                OnPropertyChanged(nameof(State), before, state);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Other property names from the callback are ignored; only SequenceState updates State.
        /// </summary>
        private void OnCallbackChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                case nameof(Callback.SequenceState):
                    State = Callback.SequenceState;
                    break;
            }
        }

        public void Stop()
        {
            Controller.StopSequence();
        }
        public void Play()
        {
            Controller.PlaySequence();
        }
        public void WaitForTrigger(bool isWaitingForTrigger)
        {
            Controller.SequenceWaitForTrigger(isWaitingForTrigger);
        }
        public void Repeat(bool isRepeating)
        {
            Controller.SequenceRepeat(isRepeating);
        }
        public void SetTime(SequenceExecutionTime time)
        {
            Controller.SetSequenceTime(time);
        }
        /// <summary>
        /// Returns the controller's result unchanged; this wrapper adds no handling of its own.
        /// </summary>
        public bool Install(SequenceConfiguration config)
        {
            return Controller.InstallSequence(config);
        }
        public void Pause()
        {
            Controller.PauseSequence();
        }
        /// <summary>
        /// Asks the controller each time rather than caching the time, so the result is as current
        /// as the controller's answer.
        /// </summary>
        public SequenceExecutionTime GetTime()
        {
            return Controller.GetSequenceTime();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged(string propertyName, object before, object after)
        {
            PropertyChangedNotificationInterceptor.Intercept(this, () => OnPropertyChanged(propertyName), propertyName, before, after);
        }
    }
}
