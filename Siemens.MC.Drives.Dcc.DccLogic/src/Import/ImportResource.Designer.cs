namespace Siemens.MC.Drives.Dcc.DccLogic.Import
{
    /// <summary>
    ///   A strongly-typed resource class for the texts of the chart import (file dialog, progress
    ///   box, placeholder references), read from ImportResource.resx.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ImportResource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ImportResource()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Siemens.MC.Drives.Dcc.DccLogic.Import.ImportResource", typeof(ImportResource).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all resource lookups
        ///   using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DO_{0}: {1}.
        /// </summary>
        /// <remarks>The text reference of a BICO source on a drive object the project does not have: {0} the drive object id, {1} the parameter.</remarks>
        internal static string Format_UnknownDriveObjectTextRef
        {
            get
            {
                return ResourceManager.GetString("Format_UnknownDriveObjectTextRef", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DCC chart (*.dcc)|*.dcc|DCC classic chart (*.xml)|*.xml|Running time measurement (*.cst)|*.cst.
        /// </summary>
        internal static string Import_FileDialog_Filter
        {
            get
            {
                return ResourceManager.GetString("Import_FileDialog_Filter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import DCC chart.
        /// </summary>
        internal static string Import_FileDialog_Title
        {
            get
            {
                return ResourceManager.GetString("Import_FileDialog_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please wait while the chart is imported...
        /// </summary>
        internal static string ProgressDialog_ImportChartCaptionText
        {
            get
            {
                return ResourceManager.GetString("ProgressDialog_ImportChartCaptionText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import DCC chart &apos;{0}&apos;.
        /// </summary>
        internal static string ProgressDialog_ImportChartDetailedText
        {
            get
            {
                return ResourceManager.GetString("ProgressDialog_ImportChartDetailedText", resourceCulture);
            }
        }
    }
}
