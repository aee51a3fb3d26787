/*
 * Keeps the current device Family, which starts as UnknownDevice. PropertyChanged is raised only
 * when Update passes a different value, and because the setter is private, Update is the only way
 * to change it.
 */
using System.ComponentModel;
using PlcSim.Interproc;
using PropertyChanged;
using Unity;
using static PlcSim.Interproc.Family;

namespace Siemens.Welrator.PlcSim.Common
{
    public class CurrentFamily : INotifyPropertyChanged
    {
        /// <summary>
        /// An Update to UnknownDevice right after construction raises no event.
        /// </summary>
        private Family current = UnknownDevice;

        public CurrentFamily()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }

        public Family Current
        {
            get { return current; }
            private set
            {
                if (current == value) return;
                current = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Current)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Update(Family current)
        {
            Current = current;
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
