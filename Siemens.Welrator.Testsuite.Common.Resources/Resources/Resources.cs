/*
 * Typed accessors over two embedded resource tables: each class lazily creates one ResourceManager
 * for its own full name and assembly, and each static property looks up one key under that class's
 * Culture. IconResources casts the object it gets to Bitmap, and Validation reads strings. A null
 * Culture, the default, lets the manager use the current UI culture.
 */
namespace Siemens.Welrator.Testsuite.Common.Resources.Resources
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The test suite's object icons (the image table IconResources.resx).
    /// </summary>
    public class IconResources
    {
        private static ResourceManager s_ResourceManager;

        internal IconResources() { }

        public static ResourceManager ResourceManager
        {
            // The manager is created on first use and then reused. The embedded table must carry
            // the class's full name as its base name, or the lookups throw
            // MissingManifestResourceException.
            get { return s_ResourceManager ?? (s_ResourceManager = new ResourceManager(typeof(IconResources).FullName, typeof(IconResources).Assembly)); }
        }

        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// A key missing from the table gives null, which the cast passes through unchanged.
        /// </summary>
        public static Bitmap ICO_ApplicationTest { get { return (Bitmap)ResourceManager.GetObject("ICO_ApplicationTest", Culture); } }

        public static Bitmap ICO_SystemTest { get { return (Bitmap)ResourceManager.GetObject("ICO_SystemTest", Culture); } }

        public static Bitmap ICO_Styleguide { get { return (Bitmap)ResourceManager.GetObject("ICO_Styleguide", Culture); } }
    }

    /// <summary>
    /// Messages of the name validators (the string table Validation.resx).
    /// </summary>
    public class Validation
    {
        private static ResourceManager s_ResourceManager;

        internal Validation() { }

        public static ResourceManager ResourceManager
        {
            get { return s_ResourceManager ?? (s_ResourceManager = new ResourceManager(typeof(Validation).FullName, typeof(Validation).Assembly)); }
        }

        public static CultureInfo Culture { get; set; }

        public static string Error_WhiteSpaceValidation { get { return ResourceManager.GetString("Error_WhiteSpaceValidation", Culture); } }

        public static string Error_PnvCharacterLengthValidation { get { return ResourceManager.GetString("Error_PnvCharacterLengthValidation", Culture); } }

        public static string Error_SpecialCharacterValidation { get { return ResourceManager.GetString("Error_SpecialCharacterValidation", Culture); } }

        public static string Error_UniqueNameValidation { get { return ResourceManager.GetString("Error_UniqueNameValidation", Culture); } }
    }
}
