using System;
using Siemens.Automation.Basics;


namespace Siemens.Welrator.FunctionCharts.Editor.Customization
{
    /// <summary>
    /// Used to return informations from an IPropertyPageExtension implementation back to the editor
    /// </summary>
    public sealed class PropertyPageInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PropertyPageInfo()
        {
        }

        /// <summary>
        /// Title of the property page
        /// </summary>
        public MultiLanguageString Title { get; set; }

        /// <summary>
        /// The page control object
        /// </summary>
        public System.Windows.Forms.Control Control { get; set; }

        /// <summary>
        /// Must be an object to resolve IPropertyContainer services inside it.
        /// </summary>
        public IServiceProvider ServiceProvider { get; set; }
    }
}
