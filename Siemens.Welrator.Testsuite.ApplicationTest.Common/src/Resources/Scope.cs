/*
 * Supplies the single localized scope information string from the embedded Scope table, through a
 * ResourceManager built on first use and the Culture set here, or the current UI culture when that
 * is null.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The string table Scope.resx.
    /// </summary>
    internal class Scope
    {
        private static ResourceManager s_ResourceManager;

        internal Scope()
        {
        }

        internal static ResourceManager ResourceManager
        {
            get { return s_ResourceManager ?? (s_ResourceManager = new ResourceManager(typeof(Scope).FullName, typeof(Scope).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string Information_Scope
        {
            get { return ResourceManager.GetString("Information_Scope", Culture); }
        }
    }
}
