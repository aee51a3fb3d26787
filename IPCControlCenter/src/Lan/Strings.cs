/*
 * Exposes localized texts as static properties. Each property looks up its own key through one
 * shared resource manager, and Culture decides the language. The app name, the settings caption,
 * the loading error and the help menu captions come from here.
 */
namespace IPC_Control_Center.Lan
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
                // Built on first use and reused by every later lookup. The base name must match
                // the embedded resource's name.
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("IPC_Control_Center.Lan.Strings", typeof(Strings).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// When left null, GetString uses the current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string AppName
        {
            // GetString returns null if the key is missing in every culture.
            get { return ResourceManager.GetString("AppName", Culture); }
        }

        public static string D_
        {
            get { return ResourceManager.GetString("D_", Culture); }
        }

        public static string ETHMT_
        {
            get { return ResourceManager.GetString("ETHMT_", Culture); }
        }

        public static string ETHT_
        {
            get { return ResourceManager.GetString("ETHT_", Culture); }
        }

        public static string ErrorWhileLoading
        {
            get { return ResourceManager.GetString("ErrorWhileLoading", Culture); }
        }

        public static string ITP_
        {
            get { return ResourceManager.GetString("ITP_", Culture); }
        }

        public static string MT_
        {
            get { return ResourceManager.GetString("MT_", Culture); }
        }

        public static string Settings
        {
            get { return ResourceManager.GetString("Settings", Culture); }
        }

        public static string TK_
        {
            get { return ResourceManager.GetString("TK_", Culture); }
        }

        public static string T_
        {
            get { return ResourceManager.GetString("T_", Culture); }
        }
    }
}
