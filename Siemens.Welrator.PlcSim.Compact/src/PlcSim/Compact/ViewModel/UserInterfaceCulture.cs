/*
 * Holds the current UI culture name and notifies listeners when it changes.
 */
using System;
using System.ComponentModel;

namespace PlcSim.Compact.ViewModel
{
    public class UserInterfaceCulture : INotifyPropertyChanged
    {
        public UserInterfaceCulture()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }

        private String culture;
        /// <summary>
        /// Setting the same value is silent, including null to null. The ordinal comparison is
        /// case-sensitive, so "en-US" after "en-us" counts as a change and raises PropertyChanged
        /// through PropertyChangedNotificationInterceptor.
        /// </summary>
        public String Culture
        {
            get { return culture; }
            set
            {
                if (String.Equals(culture, value, StringComparison.Ordinal))
                {
                    return;
                }
                var before = culture;
                culture = value;
                OnPropertyChanged(nameof(Culture), before, culture);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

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
