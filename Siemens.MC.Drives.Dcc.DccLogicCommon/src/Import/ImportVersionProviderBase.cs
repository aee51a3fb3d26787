using System;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Import
{
    /// <summary>
    /// Adds no behavior. Each derived provider decides compatibility as the summary below
    /// describes.
    /// </summary>
    public abstract class ImportVersionProviderBase : IImportVersionProvider
    {
        #region IImportVersionProvider Members

        /// <summary>
        /// True if the compatibility version of the imported device is not the same as the device being imported to
        /// AND the user has not chosen to ignore incompatibilities
        /// </summary>
        public abstract bool IsIncompatibleFormatVersion(Version importedFileFormatVersion);

        #endregion
    }
}
