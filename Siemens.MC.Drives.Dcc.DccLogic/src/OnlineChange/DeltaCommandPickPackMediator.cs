/*
 * Sends a binary delta command to a device by file exchange. The bytes are written to a local
 * temporary file, that file is downloaded to the device under the session's delta download path,
 * and the device is then told about it by a CCI command carrying that path. If the command's
 * response names a file, that file is uploaded to a local temporary folder and its bytes are
 * returned as the response. GetCommandToDevice runs these three stages in order and stops at the
 * first failed result. The device path chosen in the download stage is kept in a field because the
 * notify stage reads it, and temporary folders are deleted in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    using System.Threading.Tasks;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
    using Siemens.MC.Drives.Dcc.DccLogic.Tools;
    using Siemens.Welrator.ES.ErrorHandling;
    using DccJob = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;

    /// <summary>
    /// Handles the complexities of the online change communication, allowing
    /// access by only supplying an opaque binary blob of changed information.
    /// </summary>
    internal class DeltaCommandPickPackMediator : IDeviceCommandMediator
    {
        /// <summary>
        /// CCI command opcode
        /// </summary>
        private const UInt32 s_OnlineChangeCCIOpcode = 0xFD000100; //DO NOT CHANGE!

        /// <summary>
        /// The relative path where to put the DCF file on the device
        /// </summary>
        private const string s_DeltaFileRelativePath = "DELTA.DCF";

        /// <summary>
        /// Prefix handed to CreateUniqueTempFolder for the local folder that receives the uploaded
        /// response.
        /// </summary>
        private const string s_ResponseTempFolderNamePart = "deltaResponse";

        /// <summary>
        /// Local file name inside that folder; the device-side name of the response file is not
        /// used locally.
        /// </summary>
        private const string s_ResponseTempFileName = "responseFile";

        /// <summary>
        /// Upper bound, 60 seconds, on each wait for download, CCI command and upload. Task.Wait
        /// returning false does not cancel the task; it is simply no longer awaited.
        /// </summary>
        private const int s_SafeguardTimeoutMs = 60000;

        /// <summary>
        /// Used for concatenating error code strings
        /// </summary>
        private const string s_ErrorNumberSeparatorCharacters = ", ";

        /// <summary>
        /// Source of the file-transfer connection, the CCI channel and the session download path.
        /// </summary>
        private readonly IDccCompatibleDevice m_Device;

        /// <summary>
        /// Filled lazily by CCIChannel. ExtractPathFromResponse reads this field directly, relying
        /// on NotifyDeviceOfOnlineChange having already accessed CCIChannel.
        /// </summary>
        private IDccCciChannel m_CCIServiceCache;

        /// <summary>
        /// The device file path at which the delta file was placed for last command execution.
        /// We remember this in case we don't receive a response to the command, in which case
        /// we cannot retrieve the delta file path from the booktable request.
        /// </summary>
        private string m_DeviceFilePathLastUsed;

        /// <summary>
        /// Fetches the CCI interface on first access and reuses it afterwards; a null result is
        /// fetched again on the next access.
        /// </summary>
        private IDccCciChannel CCIChannel
        {
            get {
                if (this.m_CCIServiceCache == null)
                {
                    this.m_CCIServiceCache = m_Device.GetCCIInterface();
                }

                return this.m_CCIServiceCache;
            }
        }

        public DeltaCommandPickPackMediator(IDccCompatibleDevice recipient)
        {
            m_Device = recipient;
        }

        /// <summary>
        /// response stays null when any stage fails, and also when the device reports success
        /// without naming a response file.
        /// </summary>
        public IEsResult GetCommandToDevice(byte[] command, out byte[] response)
        {
            response = null;
            IEsResult result = PrepareDeltaFileOnDevice(command);

            string responseFilePath = null;

            if (result.IsOK)
            {
                // Runs only after a successful download, which guarantees that
                // m_DeviceFilePathLastUsed is set for this command.
                result = NotifyDeviceOfOnlineChange(out responseFilePath);
            }

            if (result.IsOK)
            {
                result = UploadAndReadResponseFile(responseFilePath, out response);
            }

            return result;
        }

        private IEsResult PrepareDeltaFileOnDevice(byte[] content)
        {
            // The local folder is removed in the finally block even if writing or downloading
            // throws. The download has already finished or timed out by then, because
            // DownloadFileToDevice waits synchronously.
            string harddiskFolderForUpload = Utilities.CreateUniqueTempFolder("delta");
            try
            {
                string harddiskDeltaFilePath = Path.Combine(harddiskFolderForUpload, s_DeltaFileRelativePath);
                // File.Create overwrites any existing file. CreateFileAtPath first ensures that
                // the directory exists.
                using (FileStream fileStream = CreateFileAtPath(harddiskDeltaFilePath))
                {
                    fileStream.Write(content, 0, content.Length);
                }

                return DownloadFileToDevice(harddiskDeltaFilePath);
            }
            finally
            {
                FileSystemUtils.SafeDirectoryDelete(harddiskFolderForUpload);
            }
        }

        private static FileStream CreateFileAtPath(string filePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            return File.Create(filePath);
        }

        private IEsResult UploadAndReadResponseFile(string responseFilePath, out byte[] responseBytes)
        {
            responseBytes = null;
            // A null or empty path gives OK with null responseBytes.
            if (string.IsNullOrEmpty(responseFilePath))
            {
                //It is okay if the response file name is empty in which case no upload will happen. Look at CCI description
                //of online change command for explanation.
                return SinamicsResult.Ok;
            }

            string harddiskFolderForUpload = Utilities.CreateUniqueTempFolder(s_ResponseTempFolderNamePart);
            try
            {
                string harddiskResponseFilePath = Path.Combine(harddiskFolderForUpload, s_ResponseTempFileName);
                // The local target path comes first and the device path second, matching the order
                // used by DownloadFileAsync.
                Task<DccOnlineError> uploadTask = m_Device.GetFileTransferConnection().UploadFileAsync(harddiskResponseFilePath, responseFilePath);

                // A timeout and an unsuccessful upload both map to ESIssue, whereas download
                // failures map to NoResponse.
                if (uploadTask.Wait(s_SafeguardTimeoutMs))
                {
                    DccOnlineError result = uploadTask.Result;
                    var yUno = result.Succeeded;
                    if (!yUno)
                    {
                        return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_ESIssue);
                    }
                }
                else
                {
                    return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_ESIssue);
                }

                // Reached only after a successful upload. If the uploaded file does not exist
                // locally, the result is an ES issue error.
                if (File.Exists(harddiskResponseFilePath))
                {
                    responseBytes = File.ReadAllBytes(harddiskResponseFilePath);
                    return SinamicsResult.Ok;
                }

                return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_ESIssue);
            }
            finally
            {
                FileSystemUtils.SafeDirectoryDelete(harddiskFolderForUpload);
            }
        }

        private IEsResult DownloadFileToDevice(string harddiskFilePath)
        {
            var deviceConnection = m_Device.GetFileTransferConnection();
            var sessionDownloadPath = QuerySessionDownloadPath();
            // The path is stored before the download starts, so it is set even when the download
            // then fails or times out.
            this.m_DeviceFilePathLastUsed = Path.Combine(sessionDownloadPath, s_DeltaFileRelativePath);
            Task<DccOnlineError> downloadTask = deviceConnection.DownloadFileAsync(harddiskFilePath, m_DeviceFilePathLastUsed);
            // Result is read only after Wait has returned true, so the check never blocks beyond
            // the timeout.
            if (downloadTask.Wait(s_SafeguardTimeoutMs) == false || downloadTask.Result.Succeeded == false)
            {
                return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_NoResponse);
            }

            return SinamicsResult.Ok;
        }

        private IEsResult NotifyDeviceOfOnlineChange(out string responseFilePath)
        {
            // Converts the stored device path into the form the device expects, then encodes it as
            // CCI argument words.
            var internalFilePath = SinamicsRTUtilities.ConvertPathToRTInternal(this.m_DeviceFilePathLastUsed);
            var pathAsCCIArgument = this.CCIChannel.StringToCCIArgument(internalFilePath);
            // The argument list is two leading zero words followed by the encoded path words.
            var offlineRtQualifier = new List<uint>{0,0}; //Up: 0, Offline: 0
            offlineRtQualifier.AddRange(pathAsCCIArgument);

            var cciJob = CCIChannel.SendCommandSyncJob(s_OnlineChangeCCIOpcode, offlineRtQualifier);

            // On timeout the job is abandoned and no path is returned, so GetCommandToDevice stops
            // before any upload.
            if (cciJob.Wait(s_SafeguardTimeoutMs) == false)
            {
                responseFilePath = null;
                return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_NoResponse);
            }

            if (cciJob.Result.Succeeded == false)
            {
                responseFilePath = null;
                // The device's error words are turned into hex text on an RTIssue result.
                return InterpretCCIError(cciJob.Result);
            }

            responseFilePath = ExtractPathFromResponse(cciJob);

            return SinamicsResult.Ok;
        }

        private string ExtractPathFromResponse(DccJob.DccSyncJob<DccCCICommandResult> cciJob)
        {
            // The two leading response words are dropped, and the remaining words are decoded back
            // into a path string.
            var pathInfoInCCIResponse = cciJob.Result.ResponseArguments.Skip(2); //response is 64bit above
            var responseFilePath = this.m_CCIServiceCache.CCIArgumentToString(pathInfoInCCIResponse);
            // Replace acts on every occurrence, not only a prefix; for example "A:/X/R.BIN"
            // becomes "/RAMDISK/X/R.BIN".
            return responseFilePath.Replace("A:/", "/RAMDISK/");
        }

        private string QuerySessionDownloadPath()
        {
            return m_Device.GetOnlineEngineeringDeviceInformation().DeltaFileDownloadPath;
        }

        /// <summary>
        /// Uses at most the first two response words. For example, [31, 32, 7] gives "0x1F, 0x20",
        /// one word gives just "0x1F", and no words give an empty string.
        /// </summary>
        private IEsResult InterpretCCIError(DccCCICommandResult cciResult)
        {
            var errorString = "";
            var resultArguments = cciResult.ResponseArguments.ToArray();
            if (resultArguments.Length > 0)
            {
                errorString += FormatErrorNumber(resultArguments[0]);

                if (resultArguments.Length > 1)
                {
                    errorString = string.Join(s_ErrorNumberSeparatorCharacters, errorString, FormatErrorNumber(resultArguments[1]));
                }
            }

            return new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_RTIssue, errorString);
        }

        private static string FormatErrorNumber(uint errorCode)
        {
            // Uppercase hex without padding, so 255 gives "0xFF" and 0 gives "0x0".
            return "0x" + errorCode.ToString("X");
        }
    }
}
