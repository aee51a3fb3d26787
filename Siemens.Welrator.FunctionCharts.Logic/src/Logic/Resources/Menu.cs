namespace Siemens.Welrator.FunctionCharts.Logic.Resources {
    using Siemens.Automation.Basics;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal static class Menu {
               
        /// <summary>
        /// Each call builds a new MultiLanguageString keyed by id and bound to this class's
        /// resources.
        /// </summary>
        public static global::Siemens.Automation.Basics.MultiLanguageString GetString(string id) {
            return new MultiLanguageString(id, typeof(Menu));
        }
        
    }
}
