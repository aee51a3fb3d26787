/*
 * Gives tests one access point to block-type catalogs. The standard library comes from the lazily
 * loading, cached test provider, and project libraries sit in the shared extension provider
 * instance. GetDcbLibType searches the standard library first and falls back to the extension
 * provider. UnloadLibraries clears both stores, so the next access reloads the standard library.
 */
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using static Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic.DcbLibType;


namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    internal static class DcbTypeCatalogHelperForTest
    {
        internal static StandardLibraryHolder StandardLibrary
        {
            get
            { return StandardLibraryProviderForTest.LatestStandardLibrary; }
        }

        internal static void UnloadLibraries()
        {
            StandardLibraryProviderForTest.UnloadStandardLibrary();
            ExtensionDcbLibraryProvider.Instance.Clear();
        }

        internal static void UnloadProjectLibraries()
        {
            ExtensionDcbLibraryProvider.Instance.Clear();
        }

        /// <summary>
        /// Only libraries whose descriptor marks them as non-standard are added to the extension
        /// provider; standard ones are skipped.
        /// </summary>
        internal static void AddProjectLibrary(DcbLibrary dcbLibrary)
        {
            if (!dcbLibrary.OaDescriptor.IsStandardLibrary)
                ExtensionDcbLibraryProvider.Instance.Add(dcbLibrary);
        }

        /// <summary>
        /// Wraps each folder with a non-empty BlockTypes list in a new DcbLibFamily and returns the
        /// first type whose name matches exactly. Folders with null or empty BlockTypes are
        /// skipped.
        /// </summary>
        internal static DcbLibType GetDcbLibType(string name)
        {
            foreach (DcbFolder df in StandardLibrary.Library.DcbFolders)
            {
                if (df.BlockTypes != null && df.BlockTypes.Count > 0)

                {
                    DcbLibFamily dcbLibFamily = new DcbLibFamily(df);
                    foreach (DcbLibType dcbLibType in dcbLibFamily.DcbTypes)

                    {
                        if (dcbLibType.Name == name)
                        {
                            return dcbLibType;
                        }
                    }
                }
            }
            return ExtensionDcbLibraryProvider.Instance.GetDcbLibType(name);
        }
    }
}
