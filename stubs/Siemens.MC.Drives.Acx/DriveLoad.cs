// Stand-in for the drive host's download to and upload from a drive (Siemens.MC.Drives.Acx, outside host): a folder is the
// drive's memory card. Download writes the compilation results the host keeps for the device's DCC parts into the card's DCC
// application folder (OA\DCC\0001, where the upload reads them). Upload copies the card into a new upload folder
// (<temp>/DriveHost/<id>/Upload_1) and runs the upload steps of every registered IDccUploader on the device's control unit:
// check, pre-upload, upload, post-upload, post-parameter-upload (the drive's parameters stay the project's), post-upload
// action. Like the drive's card, the folder matches file and folder names without regard to case: a file written over one
// whose name differs only in case replaces it, and the upload folder gets the names the PC side (whose file system ignores
// case) is asked for: a chart source as `*.dcc`/`*.d2c`, in lower case.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;

namespace Siemens.MC.Drives.Acx
{
    /// <summary>
    /// The host's load commands on a SINAMICS device (or any of its objects):
    ///     Siemens.MC.Drives.Acx.Download card=<folder> @Drive_1
    ///     Siemens.MC.Drives.Acx.Upload card=<folder> @Drive_1
    /// </summary>
    public class DriveLoad : ServiceDlc, ICommandTarget
    {
        public const string s_DownloadCommand = "Siemens.MC.Drives.Acx.Download";
        public const string s_UploadCommand = "Siemens.MC.Drives.Acx.Upload";
        private const string c_DccApplicationFolder = @"OA\DCC\0001";

        /// <summary>The card each control unit's drive was last loaded with: the drive it reaches online (DriveChannel).</summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ICoreObject, string> s_Cards = new System.Runtime.CompilerServices.ConditionalWeakTable<ICoreObject, string>();

        internal static string CardOf(ICoreObject controlUnit) => controlUnit != null && s_Cards.TryGetValue(controlUnit, out string card) ? card : null;

        public bool IsResponsible(ICommand command) => command != null && (command.CommandID == s_DownloadCommand || command.CommandID == s_UploadCommand);

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => IsResponsible(command);

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NotUndoable;

        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = new MultiLanguageString(command.CommandID == s_DownloadCommand ? "Download to the drive" : "Upload from the drive");
            detailedDescription = simpleDescription;
            tooltipText = simpleDescription;
        }

        public CommandResult Execute(ICommand command)
        {
            string card = command.Arguments["card"] as string;
            object commandObject = command.CommandObjects?.Count > 0 ? command.CommandObjects[0] : null;
            ICoreObject controlUnit = DccDeviceNavigation.GetMainNonProgrammableTargetData(commandObject as ICoreObject ?? (commandObject as IServiceProvider)?.GetService(typeof(ICoreObject)) as ICoreObject);
            if (string.IsNullOrEmpty(card) || controlUnit == null)
            {
                return command.CommandResult = new CommandResult(CommandReturnCodes.Failed, "the load needs a drive (@<device>) and its memory card (card=<folder>)");
            }
            s_Cards.Remove(controlUnit);
            s_Cards.Add(controlUnit, card);
            if (command.CommandID == s_DownloadCommand)
            {
                return command.CommandResult = new CommandResult(CommandReturnCodes.Success, string.Join(" ", Download(controlUnit, card)));
            }
            return command.CommandResult = new CommandResult(Upload(command.WorkingContext, controlUnit, card) ? CommandReturnCodes.Success : CommandReturnCodes.Failed);
        }

        /// <summary>The compilation results of the device's DCC parts, written to the card's DCC application folder; the files written.</summary>
        public static List<string> Download(ICoreObject controlUnit, string card)
        {
            var written = new List<string>();
            foreach (ICoreObject driveObject in DccDeviceNavigation.GetAllDriveObjects(controlUnit))
            {
                var parameters = DriveHost.Services.GetDriveObjectAs<IDccParameterManager>(driveObject);
                foreach (DccPart part in DriveHost.Services.GetDriveObjectAs<DccChartDoPartManager>(driveObject)?.Parts ?? Enumerable.Empty<DccPart>())
                {
                    foreach (var result in parameters.GetCompilationResult(part.Part))
                    {
                        string file = OnCard(card, c_DccApplicationFolder + "\\" + result.Key);
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        File.WriteAllBytes(file, result.Value.ReadToArray());
                        written.Add(file.Substring(card.Length).TrimStart('/'));
                    }
                }
            }
            return written;
        }

        /// <summary>The card copied into a new upload folder, then the upload steps of the registered DCC uploaders on the control unit.</summary>
        public static bool Upload(IWorkingContext workingContext, ICoreObject controlUnit, string card)
        {
            string uploadDirectory = Path.Combine(Path.GetTempPath(), "DriveHost", Guid.NewGuid().ToString("N"));
            Copy(card, Path.Combine(uploadDirectory, "Upload_1"));
            var data = new DccUploadLoadData();
            data.BusinessLogicData["UploadDirectory"] = uploadDirectory;
            var context = new DccUploadProcessContextData(data);
            int id = AcxObjectModel.NumberOf(controlUnit);
            bool done = true;
            foreach (IDccUploader uploader in workingContext.DlcResolver.GetAll<IDccUploader>())
            {
                uploader.InitCheckBeforeUpload(context, controlUnit);
                uploader.CheckBeforeUpload(id, controlUnit);
                uploader.InitUpload(context, controlUnit);
                done &= uploader.Upload(id, UploadExtensionStep.PreUpload, controlUnit) && uploader.Upload(id, controlUnit)
                    && uploader.Upload(id, UploadExtensionStep.PostUpload, controlUnit) && uploader.Upload(id, UploadExtensionStep.PostParameterUpload, controlUnit)
                    && uploader.PostUploadAction(id, controlUnit);
                uploader.DisposeUpload(controlUnit);
                uploader.DisposeCheckBeforeUpload(controlUnit);
            }
            return done;
        }

        /// <summary>A path on the card: each of its names matched without regard to case against what the card holds.</summary>
        internal static string OnCard(string card, string relativePath)
        {
            string path = card;
            foreach (string name in relativePath.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string existing = Directory.Exists(path) ? Directory.GetFileSystemEntries(path).FirstOrDefault(e => string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) : null;
                path = existing ?? Path.Combine(path, name);
            }
            return path;
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string directory in Directory.GetDirectories(from))
            {
                Copy(directory, Path.Combine(to, Path.GetFileName(directory)));
            }
            foreach (string file in Directory.GetFiles(from))
            {
                string name = Path.GetFileName(file);
                string extension = Path.GetExtension(name).ToLowerInvariant();
                File.Copy(file, Path.Combine(to, extension == ".dcc" || extension == ".d2c" ? Path.ChangeExtension(name, extension) : name));
            }
        }
    }
}
