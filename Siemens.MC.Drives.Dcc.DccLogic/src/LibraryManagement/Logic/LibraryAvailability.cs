using System.Diagnostics.CodeAnalysis;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// states representing the library availability on target system
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "Value states")]
    internal enum LibraryAvailability
    {

        /// <summary>
        /// Zero is the default, so a value that was never assigned means the required library is
        /// not available on the target.
        /// </summary>
        NotAvailable = 0,

        /// <summary>
        /// Required library version is installed on target and active
        /// </summary>
        Available = 1,

        /// <summary>
        /// Meta chart library (unsupported) is installed on target and could be exchanged with an update. (only ExtensionLib containing updated chart charts based on charts are supported )
        /// </summary>
        CanBeUpdated = 2,

        /// <summary>
        /// Installed library and required library can't be exchanged (Target doesn't support meta charts, not updateable libraries)
        /// </summary>
        CannotBeUsed = 3,
        AvailableWithSameVersion = Available,
        AvailableWithHigherMinorVersion = CanBeUpdated
    }
}
