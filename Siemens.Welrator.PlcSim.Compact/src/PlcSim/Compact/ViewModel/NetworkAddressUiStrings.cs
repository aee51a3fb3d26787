/*
 * Turns the CPU state's network addresses into the dictionary the UI shows. It listens to
 * CpuState.PropertyChanged and recomputes whenever power, configuration, the address set or the
 * factory-reset IP flag changes. When no address should be visible, it substitutes one placeholder
 * entry. A new value raises PropertyChanged through PropertyChangedNotificationInterceptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PlcSim.Compact.Annotations;

namespace PlcSim.Compact.ViewModel
{
    public class NetworkAddressUiStrings : INotifyPropertyChanged
    {
        private readonly CpuState State;
        public NetworkAddressUiStrings(CpuState state)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            State = state;
            State.PropertyChanged += OnStateChanged;
        }

        /// <summary>
        /// One shared instance holds the placeholder shown under key 1, so the result can be
        /// compared by reference.
        /// </summary>
        private static readonly Dictionary<Int32, String> DefaultDisplay = new Dictionary<Int32, String>()
        {
            {1, "---.---.---.---"},
        };
        private Dictionary<Int32, String> networkAddressesForUi = DefaultDisplay;

        public Dictionary<Int32, String> NetworkAddressesForUi
        {
            get { return networkAddressesForUi; }
            private set
            {
                // Dictionary has no value equality, so this is a reference check. Returning
                // DefaultDisplay while it is already shown raises nothing, but every copy built by
                // GetAddressesForUi is a new object and always raises.
                if (object.Equals(networkAddressesForUi, value))
                {
                    return;
                }
                var before = networkAddressesForUi;
                networkAddressesForUi = value;
                OnPropertyChanged(nameof(NetworkAddressesForUi), before, networkAddressesForUi);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnStateChanged(Object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(CpuState.IsPowerOn):
                case nameof(CpuState.IsConfigured):
                case nameof(CpuState.NetworkAddresses):
                case nameof(CpuState.KeptIpAfterFactoryReset):
                    NetworkAddressesForUi = GetAddressesForUi();
                    break;
            }
        }

        /// <summary>
        /// Checks run in order: no addresses, then power off, then unconfigured without a kept IP;
        /// any of these gives the placeholder. For example, power on, not configured,
        /// KeptIpAfterFactoryReset true and one entry under key 1 returns a copy with that entry.
        /// </summary>
        private Dictionary<Int32, String> GetAddressesForUi()
        {
            // Copying means later changes to State.NetworkAddresses do not alter the dictionary
            // handed to the UI.
            var result = new Dictionary<Int32, String>(State.NetworkAddresses);
            if (result.Count == 0)
            {
                return DefaultDisplay;
            }

            if (!State.IsPowerOn)
            {
                return DefaultDisplay;
            }

            if (!State.IsConfigured)
            {
                if (!State.KeptIpAfterFactoryReset)
                {
                    return DefaultDisplay;
                }
            }

            return result;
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
