namespace ScreenSaverSettings.Lan {
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ScreenSaverSettings.Lan.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Screensaver
        /// </summary>
        public static string screensaver {
            get {
                return ResourceManager.GetString("screensaver", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No right to read from the registry.
        /// </summary>
        public static string no_right_for_reading_from_registry {
            get {
                return ResourceManager.GetString("no_right_for_reading_from_registry", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No right to write to the registry.
        /// </summary>
        public static string no_right_for_writing_in_registry {
            get {
                return ResourceManager.GetString("no_right_for_writing_in_registry", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error reading the blank screen setting.
        /// </summary>
        public static string error_reading_blankscreen {
            get {
                return ResourceManager.GetString("error_reading_blankscreen", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error reading the screensaver brightness.
        /// </summary>
        public static string error_reading_brightness {
            get {
                return ResourceManager.GetString("error_reading_brightness", resourceCulture);
            }
        }
    }
}
