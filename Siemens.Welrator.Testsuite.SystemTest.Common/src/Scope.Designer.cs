namespace Siemens.Welrator.Testsuite.SystemTest.Common.StringResources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Scope {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Scope() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Siemens.Welrator.Testsuite.SystemTest.Common.StringResources.Scope", typeof(Scope).Assembly);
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
        ///   Looks up a localized string similar to No scope selected.
        /// </summary>
        public static string DefaultMessageForScopeDisplay {
            get {
                return ResourceManager.GetString("DefaultMessageForScopeDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder does not exist..
        /// </summary>
        public static string FolderPathDoesNotErrorMessage {
            get {
                return ResourceManager.GetString("FolderPathDoesNotErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a target folder..
        /// </summary>
        public static string FolderPathEmptyErrorMessage {
            get {
                return ResourceManager.GetString("FolderPathEmptyErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder path is invalid..
        /// </summary>
        public static string FolderPathInvalidErrorMessage {
            get {
                return ResourceManager.GetString("FolderPathInvalidErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder cannot be accessed..
        /// </summary>
        public static string FolderPathNotAccessibleErrorMessage {
            get {
                return ResourceManager.GetString("FolderPathNotAccessibleErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder path is too long..
        /// </summary>
        public static string FolderPathTooLongErrorMessage {
            get {
                return ResourceManager.GetString("FolderPathTooLongErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the target folder.
        /// </summary>
        public static string FolderSelectionDialogHeader {
            get {
                return ResourceManager.GetString("FolderSelectionDialogHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to opc.tcp://&lt;Server Name&gt;  OR  opc.tcp://&lt;Server IP&gt;:&lt;Port Number&gt;.
        /// </summary>
        public static string OpcuaServerAddressInvalidErrorMessage {
            get {
                return ResourceManager.GetString("OpcuaServerAddressInvalidErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server address:.
        /// </summary>
        public static string ServerAddressLabel {
            get {
                return ResourceManager.GetString("ServerAddressLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target folder:.
        /// </summary>
        public static string TargetPathLabel {
            get {
                return ResourceManager.GetString("TargetPathLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User defined.
        /// </summary>
        public static string UserDefinedRadioButtonText {
            get {
                return ResourceManager.GetString("UserDefinedRadioButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Welrator.
        /// </summary>
        public static string WelratorRadioButtonText {
            get {
                return ResourceManager.GetString("WelratorRadioButtonText", resourceCulture);
            }
        }
    }
}
