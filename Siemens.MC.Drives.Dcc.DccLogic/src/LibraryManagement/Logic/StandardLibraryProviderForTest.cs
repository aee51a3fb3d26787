namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Reads and caches the standard library.
    /// Only loads the standard library when it is not loaded yet.
    /// </summary>
    internal static class StandardLibraryProviderForTest
    {
        /// <summary>
        /// Null means not loaded. LatestStandardLibrary loads the library again on its next access.
        /// </summary>
        private static StandardLibraryHolder s_StandardLibrary;

        internal static StandardLibraryHolder LatestStandardLibrary
        {
            get
            {
                if (s_StandardLibrary == null)
                {
                    s_StandardLibrary = StandardLibraryLoader.LoadStandardLibrary();
                }
                return s_StandardLibrary;
            }
        }
        internal static void UnloadStandardLibrary()
        {
            s_StandardLibrary = null;
        }
    }
}
