/*
 * Extends a DCB library download with one helper entry, created when any library is to be
 * downloaded or any item being deleted has an ApplSymbol starting with DCB or DCC. The entry maps
 * the key "__dcbhelper__" to a randomly named folder under the destination directory. That folder
 * gets a DCC subfolder holding a SKL.TXT file filled with generated text. The caller receives only
 * this extra entry, not the libraries it passed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2
{
    internal class DcbLibDownloadExtensionGen2 : IDcbLibDownloadExtension
    {
        public DcbLibDownloadExtensionGen2()
        {
            
        }
        public IDictionary<string, string> ExtendDcbLibDownload(ICoreObject driveObject, string destinationDirectory, IList<IDccOaSdInfo> oasThatWillBeDeleted, IDictionary<string, string> allDcbLibThatWillBeDownloaded)
        {
            ArgumentForSQ.VerifyNotNull(allDcbLibThatWillBeDownloaded, "allDcbLibThatWillBeDownloaded");
            
            // Returns null, not an empty dictionary, when there is nothing to do. The deletion
            // list is only read when the download dictionary is empty.
            if(allDcbLibThatWillBeDownloaded.Count == 0 && !IsAnyDcbLibDeleted(oasThatWillBeDeleted))
            {
                return null;
            }

            IDictionary<string, string> extraLibrariesToDownload = new Dictionary<string, string>();

            SignalizeForDcbLibThatProjDownloadWillFollowSoThatItCanSkipLoadingDccAfterOADlFinished(extraLibrariesToDownload, destinationDirectory);

            return extraLibrariesToDownload;
        }

        private void SignalizeForDcbLibThatProjDownloadWillFollowSoThatItCanSkipLoadingDccAfterOADlFinished(IDictionary<string, string> dcbLibrariesPath, string destinationDirectory)
        {
            if (dcbLibrariesPath.ContainsKey("__dcbhelper__"))
            {
                return;
            }

            // Path.GetRandomFileName gives a fresh folder name, so repeated downloads into the
            // same destination do not share a helper folder.
            string dcbDownloadTempDestinationDirectory = Path.Combine(destinationDirectory, Path.GetRandomFileName());
            CreateDccLoadSkipperFile(Path.Combine(dcbDownloadTempDestinationDirectory, "DCC"));
            dcbLibrariesPath.Add("__dcbhelper__", dcbDownloadTempDestinationDirectory);
        }


        private static void CreateDccLoadSkipperFile(string dccOaFileDirectory)
        {
            Directory.CreateDirectory(dccOaFileDirectory);
            string randomContent = CreateRandomContent();
            File.WriteAllText(dccOaFileDirectory + "\\SKL.TXT", randomContent);
        }

        private static string CreateRandomContent()
        {
            StringBuilder builder = new StringBuilder();
            // Concatenates 0 through 9999 with no separator: 10 one-digit, 90 two-digit, 900
            // three-digit and 9000 four-digit numbers make 38890 characters.
            for (int i = 0; i < 10000; ++i)
            {
                builder.Append(i);
            }
            return builder.ToString();
        }


        private bool IsAnyDcbLibDeleted(IList<IDccOaSdInfo> oasThatWillBeDeleted)
        {
            foreach (IDccOaSdInfo oaInfo in oasThatWillBeDeleted)
            {
                // Upper-casing with the invariant culture makes the prefix match ignore case, so
                // "dcb1" and "DccX" both count.
                string upperCaseAppSymbol = oaInfo.ApplSymbol.ToUpperInvariant();

                if(upperCaseAppSymbol.StartsWith("DCB"))
                {
                    return true;
                }

                if (upperCaseAppSymbol.StartsWith("DCC"))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
