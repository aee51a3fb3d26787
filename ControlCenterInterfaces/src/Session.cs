/*
 * Holds one instance for the whole process behind a private constructor, reached through Instance.
 * Its flags notify bindings on every set. The two lists start empty and only their references are
 * private, so callers change their contents without any notification.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ControlCenterInterfaces
{
    /// <summary>
    /// State shared by the host and its plug-ins for the running process. Every set raises
    /// PropertyChanged with the property's name.
    /// </summary>
    public class Session : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once, the first time the type is used, so every plug-in shares the same flags
        /// and lists.
        /// </summary>
        private static readonly Session _instance = new Session();

        public static Session Instance
        {
            get { return _instance; }
        }

        private Session()
        {
            // Changes inside these lists raise no PropertyChanged; only the flag setters do.
            LoadedQuickActions = new List<IQuickAction>();
            SortedQuickActions = new List<IQuickAction>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Handlers run on the thread that sets the property, before the setter returns.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _showAll;
        public bool ShowAll
        {
            get { return _showAll; }
            // Raised even when the value is unchanged, so setting the same value still refreshes
            // every binding.
            set { _showAll = value; OnPropertyChanged("ShowAll"); }
        }

        private bool _ethLoaded;
        public bool ETHLoaded
        {
            get { return _ethLoaded; }
            set { _ethLoaded = value; OnPropertyChanged("ETHLoaded"); }
        }

        private bool _keyDefinitionLoaded;
        public bool KeyDefinitionLoaded
        {
            get { return _keyDefinitionLoaded; }
            set { _keyDefinitionLoaded = value; OnPropertyChanged("KeyDefinitionLoaded"); }
        }

        private bool _quickActionLoaded;
        public bool QuickActionLoaded
        {
            get { return _quickActionLoaded; }
            set { _quickActionLoaded = value; OnPropertyChanged("QuickActionLoaded"); }
        }

        private bool _quickActionEnabled;
        public bool QuickActionEnabled
        {
            get { return _quickActionEnabled; }
            set { _quickActionEnabled = value; OnPropertyChanged("QuickActionEnabled"); }
        }

        private bool _quickActionBarLoaded;
        public bool QuickActionBarLoaded
        {
            get { return _quickActionBarLoaded; }
            set { _quickActionBarLoaded = value; OnPropertyChanged("QuickActionBarLoaded"); }
        }

        private bool _trayIconEnabled;
        public bool TrayIconEnabled
        {
            get { return _trayIconEnabled; }
            set { _trayIconEnabled = value; OnPropertyChanged("TrayIconEnabled"); }
        }

        /// <summary>
        /// The quick actions found in the Plugins folders that are needed on this device.
        /// </summary>
        public List<IQuickAction> LoadedQuickActions { get; private set; }

        /// <summary>
        /// The enabled quick actions in the configured order.
        /// </summary>
        public List<IQuickAction> SortedQuickActions { get; private set; }
    }
}
