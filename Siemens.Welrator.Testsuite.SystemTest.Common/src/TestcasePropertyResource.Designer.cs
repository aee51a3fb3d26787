namespace Siemens.Welrator.Testsuite.SystemTest.Common.StringResources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TestcasePropertyResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal TestcasePropertyResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Siemens.Welrator.Testsuite.SystemTest.Common.StringResources.TestcasePropertyResource", typeof(TestcasePropertyResource).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Author can contain alphabets, numbers and following special characters are allowed -- '_' '.'.
        /// </summary>
        public static string AuthorValidation {
            get {
                return ResourceManager.GetString("AuthorValidation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blank white spaces are not allowed and cannot be trimmed.
        /// </summary>
        public static string AuthorValidationBlankSpace {
            get {
                return ResourceManager.GetString("AuthorValidationBlankSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Author may contain up to 125 characters..
        /// </summary>
        public static string Information_Message_Author {
            get {
                return ResourceManager.GetString("Information_Message_Author", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment may contain up to 512 characters.. Press Enter for new line.
        /// </summary>
        public static string Information_Message_Comment {
            get {
                return ResourceManager.GetString("Information_Message_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Version can be up to 99.99..
        /// </summary>
        public static string Information_Message_Version {
            get {
                return ResourceManager.GetString("Information_Message_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Version. Version can be up to 99.99.
        /// </summary>
        public static string VersionValidation {
            get {
                return ResourceManager.GetString("VersionValidation", resourceCulture);
            }
        }
    }
}
