/*
 * Each static property looks up its resource key each time it is read, through one ResourceManager
 * that is created on first use. The texts therefore follow whatever Culture holds at the time of
 * the call.
 */
namespace EthernetMonitorView.Lan
{
    /// <summary>
    /// The texts of this part, from Strings.resx.
    /// </summary>
    public class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("EthernetMonitorView.Lan.Strings", typeof(Strings).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Left null, GetString uses the calling thread's CurrentUICulture. Setting it changes
        /// every later read of every text here.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property name equals its resource key, so renaming one needs the key in
        /// Strings.resx changed too; a key that is absent there gives null.
        /// </summary>
        public static string autoconnectError
        {
            get { return ResourceManager.GetString("autoconnectError", Culture); }
        }

        public static string changesFailed
        {
            get { return ResourceManager.GetString("changesFailed", Culture); }
        }

        public static string emconfig
        {
            get { return ResourceManager.GetString("emconfig", Culture); }
        }

        public static string lanAvailableNow
        {
            get { return ResourceManager.GetString("lanAvailableNow", Culture); }
        }

        public static string makeChanges
        {
            get { return ResourceManager.GetString("makeChanges", Culture); }
        }

        public static string nicReset
        {
            get { return ResourceManager.GetString("nicReset", Culture); }
        }

        public static string noFreeIP
        {
            get { return ResourceManager.GetString("noFreeIP", Culture); }
        }

        public static string readDeviceDataError
        {
            get { return ResourceManager.GetString("readDeviceDataError", Culture); }
        }

        public static string serviceNotStarted
        {
            get { return ResourceManager.GetString("serviceNotStarted", Culture); }
        }

        public static string startupComplete
        {
            get { return ResourceManager.GetString("startupComplete", Culture); }
        }

        public static string sureDisconnect
        {
            get { return ResourceManager.GetString("sureDisconnect", Culture); }
        }

        public static string unexpectedError
        {
            get { return ResourceManager.GetString("unexpectedError", Culture); }
        }

        public static string waitForCurrentData
        {
            get { return ResourceManager.GetString("waitForCurrentData", Culture); }
        }
    }
}
