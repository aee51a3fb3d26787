using System;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Defines the CommandArgumentConstants.
    /// </summary>
    internal class CommandArgumentConstants
    {
        /// <summary>
        /// Defines the Type of the CopySource.
        /// </summary>
        public const string CopySourceType = "CopySourceType";

        /// <summary>
        /// Defines the FileImportOptions.
        /// </summary>
        internal const string FileImportOptions = "FileImportOptions";

        /// <summary>
        /// Defines the ExtensionCheckSupport.
        /// </summary>
        internal const string ExtensionCheckSupport = "ExtensionCheckSupport";

        /// <summary>
        /// Defines the PartialImportAllowed.
        /// </summary>
        internal const string PartialImportAllowed = "PartialImportAllowed";

        /// <summary>
        /// Defines the TCLoadOptions.
        /// </summary>
        internal const string TCLoadOptions = "TCLoadOptions";

        /// <summary>
        /// Defines the LoadOptionOverride.
        /// </summary>
        internal const string LoadOptionOverride = "Override";

        /// <summary>
        /// Defines the PasteScopeAllowed.
        /// </summary>
        internal const string PasteScopeAllowed = "PasteScopeAllowed";
    }
}
