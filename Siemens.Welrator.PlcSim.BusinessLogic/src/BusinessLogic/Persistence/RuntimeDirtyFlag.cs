/*
 * Tracks whether runtime data counts as modified and reports each change through PropertyChanged.
 */
using System.ComponentModel;
using Siemens.Automation.Basics.DelayService;
using Siemens.Automation.Basics.IdleDelayService;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence
{
    internal class RuntimeDirtyFlag : INotifyPropertyChanged
    {
        private readonly IIdleDelayService IdleDelay;
        private bool _isDirty;

        public RuntimeDirtyFlag(IIdleDelayService idleDelay)
        {
            IdleDelay=idleDelay;
        }

        public bool IsDirty
        {
            get => _isDirty;
            private set
            {
                if (_isDirty==value)
                {
                    return;
                }

                _isDirty=value;
                OnPropertyChanged(nameof(IsDirty));
            }
        }

        /// <summary>
        /// Clears the flag at once and asks the idle delay service to set it back to true later, so
        /// a clear lasts only until that callback runs. The setter raises PropertyChanged only on
        /// an actual change.
        /// </summary>
        public void TemporarilyClearFlag()
        {
            IsDirty=false;
            IdleDelay.Invoke(() => IsDirty=true);
        }

        /// <summary>
        /// The no-op initial handler keeps the event from being null when it is raised.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged =
            (sender, args) => { };

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
