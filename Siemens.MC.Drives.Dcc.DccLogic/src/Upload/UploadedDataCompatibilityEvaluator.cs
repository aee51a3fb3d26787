/*
 * Decides whether project data uploaded from a drive can be opened by this engineering version,
 * using a compatibility descriptor file at a fixed path under the upload root. The file gives the
 * minimum version able to read the data and the version that wrote it, and both are compared with
 * DccEngineeringVersion.CurrentExternalVersion.
 */
using System.IO;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Compatibility;
using Siemens.MC.Drives.Dcc.DccLogic.Versioning;

namespace Siemens.MC.Drives.Dcc.DccLogic.Upload
{
    internal static class UploadedDataCompatibilityEvaluator
    {
        public static bool EvaluateCompatibilityOfUploadedDataToCurrentDccVersion(
            string uploadedProjectDataRoot, 
            out bool uploadDataCompatibleButMinorDataLoss,
            out DccVersion requiredLosslessVersion)
        {
            uploadDataCompatibleButMinorDataLoss = false;
            requiredLosslessVersion = new DccVersion();

            var compatibilityFile = RetrieveCompatibilityFile(uploadedProjectDataRoot);

            // A missing descriptor, or one that cannot be read into a compatibility file, counts
            // as compatible with no data loss.
            if(compatibilityFile == null)
            {
                return true;
            }

            var minimalCompatibleVersion = compatibilityFile.GetMinCompatibleVersion();
            var versionOfUploadedData = compatibilityFile.GetFullVersion();

            var isUploadCompatible = minimalCompatibleVersion <= DccEngineeringVersion.CurrentExternalVersion;
            if (isUploadCompatible)
            {
                uploadDataCompatibleButMinorDataLoss = versionOfUploadedData > DccEngineeringVersion.CurrentExternalVersion;
                if (uploadDataCompatibleButMinorDataLoss)
                {
                    requiredLosslessVersion = versionOfUploadedData;
                }
            }
            else
            {
                requiredLosslessVersion = versionOfUploadedData;
            }

            return isUploadCompatible;
        }

        private static DccOnlineProjectCompatibilityFile RetrieveCompatibilityFile(string uploadedProjectDataRoot)
        {
            var compatibilityDescriptorPath = GetPathOfDccProjectCompatibilityDescriptor(uploadedProjectDataRoot);
            if (compatibilityDescriptorPath == null)
            {
                return null;
            }

            if (!File.Exists(compatibilityDescriptorPath))
            {
                return null;
            }

            var compatibilityFile = DccOnlineProjectCompatibilityFile.CreateFromFile(compatibilityDescriptorPath);
            if (compatibilityFile == null)
            {
                return null;
            }

            return compatibilityFile;
        }

        private static string GetPathOfDccProjectCompatibilityDescriptor(string uploadedProjectDataRoot)
        {
            // The root is appended by string concatenation, not by Path.Combine, and the fixed
            // descriptor path is then combined onto it.
            return Path.Combine(uploadedProjectDataRoot + "\\OA\\DCC\\0001\\",
                "CFOCON\\TIADCC\\DCCESINFO.TXT");
        }
    }
}
