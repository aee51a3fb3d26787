/*
 * Gives the plug-in's texts, each looked up by key on every read through a ResourceManager created
 * on first use, in Culture or, when that is null, the thread's UI culture.
 */
namespace HIDLockView.Lan
{
    /// <summary>
    /// The plug-in's texts, from Strings.resx.
    /// </summary>
    public class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("HIDLockView.Lan.Strings", typeof(Strings).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Null if Strings.resx has no "Interlock" key.
        /// </summary>
        public static string Interlock
        {
            get { return ResourceManager.GetString("Interlock", Culture); }
        }
    }
}
