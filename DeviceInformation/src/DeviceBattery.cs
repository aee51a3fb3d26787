/*
 * Holds one battery's name, charge and mode for display; changing StateOfCharge or BatteryMode
 * raises PropertyChanged with that property's name, while Name is a plain auto-property.
 */
using System.ComponentModel;

namespace DeviceInformation
{
    /// <summary>
    ///     DeviceBattery container.
    ///     Fires PropertyChanged event
    ///     for xaml bindings.
    /// </summary>
    public class DeviceBattery : INotifyPropertyChanged
    {
        private double _StateOfCharge;
        private string _BatteryMode;

        public string Name { get; set; }

        public double StateOfCharge
        {
            get => _StateOfCharge;
            set
            {
                // The event fires on every assignment, even when the value is unchanged, so each
                // refresh by DeviceInfo notifies bindings.
                _StateOfCharge = value;
                OnPropertyChanged(nameof(StateOfCharge));
            }
           
        } 
               
        public string BatteryMode
        {
            get => _BatteryMode;
            set
            {
                _BatteryMode = value;
                OnPropertyChanged(nameof(BatteryMode));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
