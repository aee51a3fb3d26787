using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Progress;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Progress;
using Siemens.MC.Drives.Dcc.DccLogic.Import.XmlAttributeTransformators;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using InternalXmlReader = Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters.XmlReader;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import
{
    /// <summary>
    /// Carries the internal model of an import between reading the file and creating the charts. A
    /// listener may change the model and sets EventResult; a result that is not OK ends the import.
    /// </summary>
    internal class InternalModelReadyEventArgs : EventArgs
    {
        internal InternalModelReadyEventArgs(ChartContainer chartContainer)
        {
            ChartContainer = chartContainer;
            EventResult = SinamicsResult.Ok;
        }

        /// <summary>The model read from the file (drive objects, libraries, charts, parameters, connections).</summary>
        internal ChartContainer ChartContainer { get; }

        /// <summary>The listener's verdict; OK unless a listener sets another result.</summary>
        internal SinamicsResult EventResult { get; set; }
    }

    /// <summary>
    /// Creates the importers of DCC chart exports.
    /// </summary>
    internal static class ChartImporterFactory
    {
        internal static IChartImporter CreateChartImporter(IWorkingContext workingContext, ImportProcess importProcess, ImportConfiguration importConfiguration)
        {
            return new ChartImporter(workingContext, importProcess, importConfiguration);
        }
    }

    /// <summary>
    /// Imports a DCC chart export (.dcc, written by DccChartExporter) into a drive object: a zip
    /// archive holding DccExport.xml, which pulls Charts/CommonData.xml, Connections.xml,
    /// Parameters.xml and one Charts/ChartData_&lt;name&gt;.xml per chart in through XInclude,
    /// and the user files the charts depend on. The archive is unpacked into a temporary folder,
    /// the format version checked (and files of older 2.x formats repaired), the includes resolved
    /// into one document, the document read into the internal model, and the charts created from
    /// the model by the CfcGenerator.
    /// </summary>
    internal class ChartImporter : IChartImporter
    {
        private static readonly XNamespace s_XIncludeNamespace = "http://www.w3.org/2003/XInclude";
        private const string c_ExportFileName = "DccExport.xml";
        private const string c_FormatVersionAttribute = "FormatVersion";

        private readonly IWorkingContext m_WorkingContext;
        private readonly ImportProcess m_ImportProcess;
        private readonly ImportConfiguration m_ImportConfiguration;
        private readonly List<ConnectionEventArgs> m_ConnectionsResolvedToBico = new List<ConnectionEventArgs>();

        /// <summary>
        /// Raised once the file is read into the internal model and before any chart is created.
        /// </summary>
        internal event EventHandler<InternalModelReadyEventArgs> InternalModelReady;

        internal ChartImporter(IWorkingContext workingContext, ImportProcess importProcess, ImportConfiguration importConfiguration)
        {
            m_WorkingContext = workingContext;
            m_ImportProcess = importProcess;
            m_ImportConfiguration = importConfiguration;
        }

        private bool IsSilent => (m_ImportConfiguration & ImportConfiguration.Silent) != 0;

        /// <summary>
        /// The pin-to-pin references between drive objects that the last import made BICO
        /// connections of (source and sink pin).
        /// </summary>
        internal IReadOnlyList<ConnectionEventArgs> ConnectionsResolvedToBico => m_ConnectionsResolvedToBico;

        /// <inheritdoc />
        public SinamicsResult Import(ICoreObject driveObject, string fullPath)
        {
            return Import(driveObject, fullPath, out _);
        }

        /// <inheritdoc />
        public SinamicsResult Import(ICoreObject driveObject, string fullPath, out Dictionary<ushort, ushort> remappedParameters)
        {
            remappedParameters = new Dictionary<ushort, ushort>();
            m_ConnectionsResolvedToBico.Clear();

            if (string.IsNullOrEmpty(fullPath) || !File.Exists(fullPath))
            {
                return Report(new SinamicsResult(SinamicsResultCode.Import_Error_FileNotExists, fullPath ?? string.Empty));
            }

            var importReady = false;
            IDccProgressFeedback progressBox = null;
            var progressBoxFactory = new DccProgressBoxFactory(IsSilent);
            if (!IsSilent)
            {
                // As for the classic import: a progress box only for imports that take longer than
                // two seconds.
                Task.Delay(2000).ContinueWith(x =>
                {
                    if (!importReady)
                    {
                        progressBox = progressBoxFactory.CreateDccProgressBox(DccProgressBoxType.ImportDccChart, fullPath);
                        progressBox.Show();
                        while (!importReady)
                        {
                            Thread.Sleep(200);
                            progressBox.Update();
                        }
                        progressBox.Close();
                        progressBox = null;
                    }
                });
                FeedbackMessageHandler.ShowSingleMessage(m_WorkingContext, SinamicsResultCode.Import_Info_Started);
            }

            SinamicsResult result;
            string tempFolder = null;
            try
            {
                tempFolder = Unpack(fullPath);
                XElement root = LoadExportData(tempFolder, driveObject);
                result = CreateCharts(driveObject, root, tempFolder, ref remappedParameters);
            }
            catch (XmlImportException e)
            {
                result = new SinamicsResult(e.SinamicsResultCode, e.GetArguments().Cast<object>().ToArray());
            }
            catch (InvalidDataException)
            {
                // not a zip archive
                result = new SinamicsResult(SinamicsResultCode.Import_Error_UnknownFormat, fullPath);
            }
            catch (XmlException e)
            {
                result = new SinamicsResult(SinamicsResultCode.Import_Error_XmlParseError, e.Message);
            }
            catch (IOException e) when (!(e is FileNotFoundException) && !(e is DirectoryNotFoundException))
            {
                result = new SinamicsResult(SinamicsResultCode.Import_Error_FileAlreadyInUse, fullPath);
            }
            catch (FileNotFoundException e)
            {
                // a part of the export the overview file names is missing from the archive
                result = new SinamicsResult(SinamicsResultCode.Import_Error_FileContentCompromised, e.FileName ?? fullPath);
            }
            catch (DirectoryNotFoundException)
            {
                result = new SinamicsResult(SinamicsResultCode.Import_Error_FileContentCompromised, fullPath);
            }
            finally
            {
                importReady = true;
                if (tempFolder != null)
                {
                    Siemens.MC.Drives.Dcc.Common.Tools.FileSystemUtils.SafeDirectoryDelete(tempFolder);
                }
            }

            // Messages only after the progress box is gone.
            while (progressBox != null)
            {
                Thread.Sleep(200);
            }

            if (!result.IsOK)
            {
                return Report(result);
            }

            if (!IsSilent)
            {
                FeedbackMessageHandler.ShowSingleMessage(m_WorkingContext, SinamicsResultCode.Import_Info_Finished);
            }
            return result;
        }

        /// <summary>
        /// Unpacks the archive into a new folder below the system's temporary folder.
        /// </summary>
        private static string Unpack(string fullPath)
        {
            string tempFolder = Path.Combine(Path.GetTempPath(), "_dccimport_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempFolder);
            ZipFile.ExtractToDirectory(fullPath, tempFolder);
            if (!File.Exists(Path.Combine(tempFolder, c_ExportFileName)))
            {
                Siemens.MC.Drives.Dcc.Common.Tools.FileSystemUtils.SafeDirectoryDelete(tempFolder);
                throw new XmlImportException(SinamicsResultCode.Import_Error_UnknownFormat, fullPath);
            }
            return tempFolder;
        }

        /// <summary>
        /// Checks the format version against the target drive, repairs files of older formats and
        /// returns DccExport.xml with its includes resolved.
        /// </summary>
        private XElement LoadExportData(string tempFolder, ICoreObject driveObject)
        {
            string exportFile = Path.Combine(tempFolder, c_ExportFileName);
            XElement overview = SecureXDocument.Load(exportFile).Root;
            if (overview == null || overview.Name.LocalName != "DccExportData")
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_UnknownFormat, c_ExportFileName);
            }

            string formatVersionText = (string)overview.Attribute(c_FormatVersionAttribute);
            if (string.IsNullOrEmpty(formatVersionText))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_CouldNotParseFormatVersion);
            }
            Version formatVersion = ImportTools.GetFormatVersion(formatVersionText);

            var versionProvider = TargetSystemResolver.HackInBLServiceProvider(m_WorkingContext, () => driveObject).CreateImportVersionProvider();
            if (versionProvider != null && versionProvider.IsIncompatibleFormatVersion(formatVersion))
            {
                throw new XmlImportException(SinamicsResultCode.Import_Error_DifferentDccFormatVersion, formatVersion.ToString());
            }

            // Exports of the 2.x formats before the transformation threshold may hold unescaped
            // quotes in attributes; those files are repaired in place before they are read.
            if (Directory.Exists(Path.Combine(tempFolder, "Charts")))
            {
                var formatFixer = new ExportFormatFixer(tempFolder, formatVersion);
                if (formatFixer.IsFixingAttributesNecessary())
                {
                    formatFixer.FixKnownUnescapedAttributes();
                }
            }

            XElement root = SecureXDocument.Load(exportFile).Root;
            ResolveIncludes(root, tempFolder);
            return root;
        }

        /// <summary>
        /// Replaces each xi:include by the element it names: the root of the file in href, or with
        /// an xpointer the first element of that name (or with that id) in the file. Paths are
        /// relative to the export's folder; a path that leaves the folder is refused.
        /// </summary>
        internal static void ResolveIncludes(XElement root, string baseFolder)
        {
            string fullBase = Path.GetFullPath(baseFolder);
            foreach (XElement include in root.Descendants(s_XIncludeNamespace + "include").ToList())
            {
                string href = (string)include.Attribute("href");
                if (string.IsNullOrEmpty(href))
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_FileContentCompromised, c_ExportFileName);
                }
                string includedPath = Path.GetFullPath(Path.Combine(fullBase, href.Replace('/', Path.DirectorySeparatorChar)));
                if (!includedPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_FileContentCompromised, href);
                }
                if (!File.Exists(includedPath))
                {
                    throw new XmlImportException(SinamicsResultCode.Import_Error_FileContentCompromised, href);
                }

                XElement included = SecureXDocument.Load(includedPath).Root;
                string pointer = (string)include.Attribute("xpointer");
                if (!string.IsNullOrEmpty(pointer))
                {
                    included = included.DescendantsAndSelf()
                        .FirstOrDefault(e => e.Name.LocalName == pointer || (string)e.Attribute("id") == pointer);
                    if (included == null)
                    {
                        throw new XmlImportException(SinamicsResultCode.Import_Error_FileContentCompromised, href + "#" + pointer);
                    }
                }

                // the included files do not include further
                include.ReplaceWith(new XElement(included));
            }
        }

        private SinamicsResult CreateCharts(ICoreObject driveObject, XElement root, string tempFolder, ref Dictionary<ushort, ushort> remappedParameters)
        {
            // All drive objects of the device are known to the reader, so BICO references to other
            // drive objects of the device can be resolved by name.
            var device = new Device();
            var uDriveObject = new UDriveObject(driveObject);
            foreach (ICoreObject deviceDriveObject in uDriveObject.UDevice.GetDriveObjects())
            {
                var uDeviceDriveObject = new UDriveObject(deviceDriveObject);
                device.AddDriveObjectToActualProjectDriveList(uDeviceDriveObject.DriveObjectId, uDeviceDriveObject.Name);
            }

            ChartContainer container = new InternalXmlReader().Execute(root, device, uDriveObject, tempFolder);

            var modelReady = new InternalModelReadyEventArgs(container);
            InternalModelReady?.Invoke(this, modelReady);
            if (modelReady.EventResult != null && !modelReady.EventResult.IsOK)
            {
                return modelReady.EventResult;
            }

            var generator = new CfcGenerator(m_WorkingContext, driveObject, m_ImportProcess, m_ImportConfiguration);
            generator.GlobalPinPinReferenceResolvedToBico += (sender, args) => m_ConnectionsResolvedToBico.Add(args);
            generator.Execute(container);

            // The map of renumbered parameters is only handed out for the imports that ask for it
            // (rename on conflict, or parameter numbers assigned anew with a warning).
            if ((m_ImportConfiguration & (ImportConfiguration.RenameOnConflict | ImportConfiguration.ExecuteWarningAssigmParameterNumber)) != 0)
            {
                remappedParameters = new Dictionary<ushort, ushort>(generator.RemappedParameters);
            }
            return SinamicsResult.Ok;
        }

        private SinamicsResult Report(SinamicsResult result)
        {
            if (!IsSilent)
            {
                FeedbackMessageHandler.ShowGroupMessage(m_WorkingContext, result.GetFeedbackInfo(m_WorkingContext));
            }
            return result;
        }
    }
}
