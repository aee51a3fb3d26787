/*
 * Declares a hook that is given a drive object, a destination directory, the OAs to be deleted and
 * the DCB libraries to be downloaded, and returns a string-to-string dictionary.
 */
using Siemens.Automation.ObjectFrame;
using System.Collections.Generic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    public interface IDcbLibDownloadExtension
    {
        IDictionary<string, string> ExtendDcbLibDownload(ICoreObject driveObject, string destinationDirectory, IList<IDccOaSdInfo> oasThatWillBeDeleted, IDictionary<string, string> allDcbLibThatWillBeDownloaded);
    }
}
