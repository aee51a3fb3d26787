namespace Siemens.Welrator.Testsuite.Styleguide.Common {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ExportImportResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ExportImportResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Siemens.Welrator.Testsuite.Styleguide.Common.ExportImportResource", typeof(ExportImportResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AllSupportedFileExtionsionsForDialogFilter {
            get {
                return ResourceManager.GetString("AllSupportedFileExtionsionsForDialogFilter", resourceCulture);
            }
        }
        
        public static string Export_Completed {
            get {
                return ResourceManager.GetString("Export_Completed", resourceCulture);
            }
        }
        
        public static string ExportMessageTitle {
            get {
                return ResourceManager.GetString("ExportMessageTitle", resourceCulture);
            }
        }
        
        public static string FilePathExport {
            get {
                return ResourceManager.GetString("FilePathExport", resourceCulture);
            }
        }
        
        public static string FilePathImport {
            get {
                return ResourceManager.GetString("FilePathImport", resourceCulture);
            }
        }
        
        public static string Import_Completed {
            get {
                return ResourceManager.GetString("Import_Completed", resourceCulture);
            }
        }
        
        public static string Import_Ruleset_Undo {
            get {
                return ResourceManager.GetString("Import_Ruleset_Undo", resourceCulture);
            }
        }
        
        public static string Import_Undo {
            get {
                return ResourceManager.GetString("Import_Undo", resourceCulture);
            }
        }
        
        public static string Import_With_Warning {
            get {
                return ResourceManager.GetString("Import_With_Warning", resourceCulture);
            }
        }
        
        public static string ImportMessageTitle {
            get {
                return ResourceManager.GetString("ImportMessageTitle", resourceCulture);
            }
        }
        
        public static string INVALID_CONFIGURATION {
            get {
                return ResourceManager.GetString("INVALID_CONFIGURATION", resourceCulture);
            }
        }
        
        public static string SingleFileExtensionsForDialogFilter {
            get {
                return ResourceManager.GetString("SingleFileExtensionsForDialogFilter", resourceCulture);
            }
        }
        
        public static string Title_Export {
            get {
                return ResourceManager.GetString("Title_Export", resourceCulture);
            }
        }
        
        public static string Title_Import {
            get {
                return ResourceManager.GetString("Title_Import", resourceCulture);
            }
        }
        
        public static string Title_ImportFailed {
            get {
                return ResourceManager.GetString("Title_ImportFailed", resourceCulture);
            }
        }
        
        public static string TitleExport {
            get {
                return ResourceManager.GetString("TitleExport", resourceCulture);
            }
        }
        
        public static string TitleImport {
            get {
                return ResourceManager.GetString("TitleImport", resourceCulture);
            }
        }
    }
}
