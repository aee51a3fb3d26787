// Stand-in for the drive host's online channels to a drive (Siemens.MC.Drives.Acx, outside host): the command channel (CCI)
// and the file transfer of a control unit's drive, the drive being the memory card its device was last loaded with
// (DriveLoad). Its RAM disk (/RAMDISK/, A:/ inside the drive) keeps the files downloaded to it in memory; other device paths
// are on the card. The drive answers the online engineering query (0xFD000000) with its delta download folder and takes an
// online change (0xFD000100, the delta file's path) by keeping the delta with the charts it runs: appended to the card's
// CFOCON/ACCUMULATED.DCF, from which an upload reapplies it; it makes no changes of its own (no response file). The drive's
// parameters are the project's (the online service stand-in's online objects are the offline ones): the parameter reader
// (DLC DccParameterReader) reports a drive object's traced parameters when started and whenever one changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc
{
    public partial class DccSdrServiceAccessor : IDccUploadOaInfos
    {
        public IDccCciChannel GetCciChannel(ICoreObject mainNonProgrammableTarget) => DriveChannel.Of(mainNonProgrammableTarget);

        public IDccMcConnectionChannel GeMcConnectionChannel(ICoreObject mainNonProgrammableTarget) => DriveChannel.Of(mainNonProgrammableTarget);

        /// <summary>The drive keeps no OA application information of its own.</summary>
        public bool GetOaAppInfoPath(IDccCciChannel cciChannel, out string oaAppInfoPath)
        {
            oaAppInfoPath = null;
            return false;
        }

        public bool UploadOaInfo(IDccMcConnectionChannel connectionChannel, string oaAppInfoPath, bool includeAllVersions,
            out List<DccOaApplicationDescriptor> highestOaInfos, out string errorMessage)
        {
            highestOaInfos = new List<DccOaApplicationDescriptor>();
            errorMessage = "The drive has no OA application information.";
            return false;
        }
    }

    /// <summary>The host's cyclic parameter readers of online drive objects (DLC DccBasisDlcServiceIds.s_DccParameterReader).</summary>
    public class DccParameterReaderFactory : Siemens.Automation.CommonServices.ServiceDlc, IDccParameterReaderFactory
    {
        public IDccParameterReader CreateDccParameterReader(Siemens.Automation.Basics.IWorkingContext workingContext, ICoreObject onlineDriveObject)
            => new DccParameterReader(DriveHost.Services.GetDriveObjectAs<IDccParameterManager>(onlineDriveObject));
    }

    /// <summary>Reads a drive object's traced parameters: once when started, again whenever one of them changes.</summary>
    public class DccParameterReader : IDccParameterReader
    {
        private readonly IDccParameterManager m_Parameters;
        private readonly HashSet<ushort> m_Traced = new HashSet<ushort>();
        private object m_Subscription;

        public DccParameterReader(IDccParameterManager parameters)
        {
            m_Parameters = parameters;
        }

        public void Start(Action<DccParameterReadResults> callback)
        {
            Stop();
            Action<ICoreObject, IEnumerable<DccParameterIdentifier>> read = (driveObject, changed) => callback(new DccParameterReadResults(
                m_Traced.ToDictionary(number => number, number => m_Parameters.GetParameter(new DccParameterIdentifier(number))?.Value), DateTime.Now));
            m_Subscription = m_Parameters.SubscribeForParameterChange(m_Traced.Select(number => new DccParameterIdentifier(number)).ToList(), read);
            read(null, null);
        }

        public void Stop()
        {
            if (m_Subscription != null)
            {
                m_Parameters.UnsubscribeForParameterChange(m_Subscription);
                m_Subscription = null;
            }
        }

        public void ModifyTracedParameters(IEnumerable<ushort> addedParameterNumbers, IEnumerable<ushort> removedParameterNumbers)
        {
            m_Traced.UnionWith(addedParameterNumbers ?? Enumerable.Empty<ushort>());
            m_Traced.ExceptWith(removedParameterNumbers ?? Enumerable.Empty<ushort>());
        }

        public void ModifyTracedParameters(IEnumerable<DccParameterIdentifier> addedParameters, IEnumerable<DccParameterIdentifier> removedParameters)
            => ModifyTracedParameters(addedParameters?.Select(p => p.ParameterNumber), removedParameters?.Select(p => p.ParameterNumber));

        public void Dispose() => Stop();
    }

    /// <summary>The CCI command channel and file transfer of one drive: its memory card and RAM disk.</summary>
    public class DriveChannel : IDccCciChannel, IDccMcConnectionChannel
    {
        public const uint s_OnlineEngineeringInfoOpcode = 0xFD000000;
        public const uint s_OnlineChangeOpcode = 0xFD000100;
        private const string c_RamDisk = "/RAMDISK/";
        private const string c_DeltaFolder = c_RamDisk + "DCC";
        private const string c_AccumulatedDeltas = @"OA\DCC\0001\CFOCON\ACCUMULATED.DCF";

        private static readonly Dictionary<string, DriveChannel> s_Drives = new Dictionary<string, DriveChannel>();
        private readonly Dictionary<string, byte[]> m_RamDisk = new Dictionary<string, byte[]>();
        private readonly string m_Card;

        private DriveChannel(string card)
        {
            m_Card = card;
        }

        /// <summary>The drive of a control unit: the card its device was last loaded with; none when it was never loaded.</summary>
        public static DriveChannel Of(ICoreObject controlUnit)
        {
            string card = DriveLoad.CardOf(DccDeviceNavigation.GetMainNonProgrammableTargetData(controlUnit));
            if (card == null)
            {
                return null;
            }
            lock (s_Drives)
            {
                if (!s_Drives.TryGetValue(card, out DriveChannel drive))
                {
                    s_Drives[card] = drive = new DriveChannel(card);
                }
                return drive;
            }
        }

        public DccSyncJob<DccCCICommandResult> SendCommandSyncJob(uint opcode, IList<uint> arguments)
        {
            return new DccSyncJob<DccCCICommandResult>(() =>
            {
                switch (opcode)
                {
                    case s_OnlineEngineeringInfoOpcode:
                        return new DccCCICommandResult(true, StringToCCIArgument(c_DeltaFolder));
                    case s_OnlineChangeOpcode:
                        // arguments: two qualifier words, then the delta file's path
                        byte[] delta = Read(CCIArgumentToString(arguments.Skip(2)));
                        if (delta == null)
                        {
                            return new DccCCICommandResult(false, new uint[] { 0x2 });
                        }
                        string accumulated = DriveLoad.OnCard(m_Card, c_AccumulatedDeltas);
                        Directory.CreateDirectory(Path.GetDirectoryName(accumulated));
                        using (var stream = new FileStream(accumulated, FileMode.Append))
                        {
                            stream.Write(delta, 0, delta.Length);
                        }
                        return new DccCCICommandResult(true, new uint[] { 0, 0 });
                    default:
                        return new DccCCICommandResult(false, new uint[] { 0x1 });
                }
            });
        }

        /// <summary>A text as CCI argument words: its UTF-8 bytes, four to a word (the first in the lowest byte), zero-padded.</summary>
        public IEnumerable<uint> StringToCCIArgument(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
            var words = new uint[(bytes.Length + 3) / 4];
            for (int i = 0; i < bytes.Length; i++)
            {
                words[i / 4] |= (uint)bytes[i] << (8 * (i % 4));
            }
            return words;
        }

        public string CCIArgumentToString(IEnumerable<uint> arguments)
        {
            byte[] bytes = arguments.SelectMany(BitConverter.GetBytes).ToArray();
            return Encoding.UTF8.GetString(bytes).TrimEnd('\0');
        }

        /// <summary>A file of the drive (device path) copied to the PC.</summary>
        public Task<DccOnlineError> UploadFileAsync(string localFilePath, string deviceFilePath)
        {
            return Task.Run(() =>
            {
                byte[] content = Read(deviceFilePath);
                if (content == null)
                {
                    return new DccOnlineError(false, "The drive has no file " + deviceFilePath + ".");
                }
                File.WriteAllBytes(localFilePath, content);
                return new DccOnlineError(true);
            });
        }

        /// <summary>A file of the PC copied to the drive (device path).</summary>
        public Task<DccOnlineError> DownloadFileAsync(string localFilePath, string deviceFilePath)
        {
            return Task.Run(() =>
            {
                byte[] content = File.ReadAllBytes(localFilePath);
                string ramDiskFile = RamDiskName(deviceFilePath);
                if (ramDiskFile != null)
                {
                    lock (m_RamDisk)
                    {
                        m_RamDisk[ramDiskFile] = content;
                    }
                }
                else
                {
                    string file = DriveLoad.OnCard(m_Card, deviceFilePath);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, content);
                }
                return new DccOnlineError(true);
            });
        }

        private byte[] Read(string deviceFilePath)
        {
            string ramDiskFile = RamDiskName(deviceFilePath);
            if (ramDiskFile != null)
            {
                lock (m_RamDisk)
                {
                    return m_RamDisk.TryGetValue(ramDiskFile, out byte[] content) ? content : null;
                }
            }
            string file = DriveLoad.OnCard(m_Card, deviceFilePath);
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <summary>A RAM disk file's name (its path below /RAMDISK/ or A:/, names without regard to case), null for a card path.</summary>
        private static string RamDiskName(string deviceFilePath)
        {
            string path = deviceFilePath.Replace('\\', '/');
            foreach (string root in new[] { c_RamDisk, "A:/" })
            {
                if (path.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    return path.Substring(root.Length).ToUpperInvariant();
                }
            }
            return null;
        }
    }
}
