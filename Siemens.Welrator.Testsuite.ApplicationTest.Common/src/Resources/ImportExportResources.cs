/*
 * Supplies localized titles for import and export messages and the filter text for file dialogs.
 * The text comes from an embedded table through a ResourceManager built on first use and the
 * Culture set here.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The string table ImportExportResources.resx.
    /// </summary>
    internal class ImportExportResources
    {
        private static ResourceManager s_ResourceManager;

        internal ImportExportResources()
        {
        }

        internal static ResourceManager ResourceManager
        {
            // Created once on first read, using the class's full name as base name and its own
            // assembly.
            get { return s_ResourceManager ?? (s_ResourceManager = new ResourceManager(typeof(ImportExportResources).FullName, typeof(ImportExportResources).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string ImportMessageTitle
        {
            get { return ResourceManager.GetString("ImportMessageTitle", Culture); }
        }

        internal static string ExportMessageTitle
        {
            get { return ResourceManager.GetString("ExportMessageTitle", Culture); }
        }

        internal static string AllSupportedFileExtionsionsForDialogFilter
        {
            // The key matches the property name letter for letter, spelling included, so both must
            // change together.
            get { return ResourceManager.GetString("AllSupportedFileExtionsionsForDialogFilter", Culture); }
        }

        internal static string SingleFileExtensionsForDialogFilter
        {
            get { return ResourceManager.GetString("SingleFileExtensionsForDialogFilter", Culture); }
        }
    }
}
