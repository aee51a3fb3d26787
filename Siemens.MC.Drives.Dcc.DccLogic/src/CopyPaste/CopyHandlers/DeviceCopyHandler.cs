using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    /// <summary>
    /// Represents the device copy handler.
    /// </summary>
    internal class DeviceCopyHandler : ICopyHandler
    {
        /// <summary>
        /// Updates the operation progress on the copy dialog.
        /// </summary>
        public void UpdateProgress()
        {
        }

        /// <summary>
        /// Performs the copy action.
        /// </summary>
        /// <returns>A result which indicates the success or failure of the operation.</returns>
        public IEsResult DoCopy()
        {
            // Nothing is copied at device level; this always returns success.
            return SinamicsResult.Ok;
        }
    }
}
