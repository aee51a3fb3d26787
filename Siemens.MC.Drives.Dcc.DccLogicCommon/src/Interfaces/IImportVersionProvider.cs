using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces
{
    /// <summary>
    /// Base class is ImportVersionProviderBase. The check takes the format version read from the
    /// imported file.
    /// </summary>
    public interface IImportVersionProvider
    {
        /// <summary>
        /// True if the compatibility version of the imported device is not the same as the device being imported to
        /// AND the user has not chosen to ignore incompatibilities
        /// </summary>
        bool IsIncompatibleFormatVersion(Version importedFileFormatVersion);
    }
}
