/*
 * Backs the settings window. The constructor copies stored options from PCCKonfig.Get and
 * Session.Instance into bindable properties, and the checkbox handler writes them back, updates
 * session state, saves the configuration and refreshes autostart. On load, the quick action
 * section is shown only when Common.IsDevicePresent reports the listed device.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ControlCenterInterfaces;

namespace IPC_Control_Center
{
	public partial class Settings
	{

		public bool enableTrayIcon { get; set; }
		public bool enableQuickAction { get; set; }
		public bool quickActionStandalone { get; set; }
        public bool minimizeToTray { get; set; }
        public bool closeToTray { get; set; }
        public bool startWithWindows { get; set; }
        public bool startMinimized { get; set; }
        public ObservableCollection<Plugin> Plugins { get; set; }
        public bool quickActionLoaded { get; set; }


        public Settings()
		{
		    enableTrayIcon = PCCKonfig.Get.EnableTrayIcon;
		    minimizeToTray = PCCKonfig.Get.MinimizeToTray;
		    closeToTray = PCCKonfig.Get.CloseToTray;
		    startMinimized = PCCKonfig.Get.StartMinimized;
		    startWithWindows = PCCKonfig.Get.StartWithWindows;
		    enableQuickAction = PCCKonfig.Get.EnableQuickAction;
		    quickActionStandalone = PCCKonfig.Get.QuickActionStandAlone;
		    quickActionLoaded = Session.Instance.QuickActionLoaded;
            // The properties are filled before InitializeComponent so the markup's bindings pick
            // up the stored values.
            InitializeComponent();
		}

		#region Plugins

		private void loadPluginList()
		{
		    // Rebuilds Plugins as a new collection holding each plugin from
		    // PluginKonfig.Get.Plugins, in the same order.
		    Plugins = new ObservableCollection<Plugin>();
		    foreach (var plugin in PluginKonfig.Get.Plugins)
		    {
		        Plugins.Add(plugin);
		    }
		}

		#endregion

        public void cbSettings_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // Tray and quick action values reach the configuration and session only when they
            // differ from the stored ones. The close, start-minimized and autostart options are
            // written and saved on every call.
            if (PCCKonfig.Get.EnableTrayIcon != enableTrayIcon ||
                PCCKonfig.Get.MinimizeToTray != minimizeToTray)
            {
                PCCKonfig.Get.EnableTrayIcon = enableTrayIcon;
                PCCKonfig.Get.MinimizeToTray = minimizeToTray;
                Session.Instance.TrayIconEnabled = enableTrayIcon;
            }
            
		    if (enableQuickAction != PCCKonfig.Get.EnableQuickAction ||
		        quickActionStandalone != PCCKonfig.Get.QuickActionStandAlone)
		    {
		        PCCKonfig.Get.EnableQuickAction = enableQuickAction;
		        // Standalone is stored as false whenever quick action is off. For example,
		        // enableQuickAction false with quickActionStandalone true stores false, and
		        // QuickActionBarLoaded becomes false.
		        PCCKonfig.Get.QuickActionStandAlone = enableQuickAction ? quickActionStandalone : false;
		        Session.Instance.QuickActionEnabled = enableQuickAction;
		        Session.Instance.QuickActionBarLoaded = enableQuickAction && quickActionStandalone;
		    }

		    PCCKonfig.Get.CloseToTray = closeToTray;
            PCCKonfig.Get.StartMinimized = startMinimized;
            PCCKonfig.Get.StartWithWindows = startWithWindows;
            // A single Save after all assignments persists every change at once. setAutoStart is
            // then called with ICC on each checkbox change.
            PCCKonfig.Save();
            Common.setAutoStart("ICC");
        }
        

        private void Settings_OnLoaded(object sender, RoutedEventArgs e)
		{
		    var propPresent = Common.IsDevicePresent(new[]
		    {
		        @"ACPI\SIE444D\1"
		    }, 1);
		    // The quick action section is collapsed unless the device check returns true.
		    quickActionSettings.Visibility = propPresent
		        ? Visibility.Visible
		        : Visibility.Collapsed;
		}
	}
}
