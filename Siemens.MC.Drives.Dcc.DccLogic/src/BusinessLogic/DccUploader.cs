/*
 * Prepares a device's drive objects for a chart upload and rebuilds the charts from the uploaded
 * files afterwards. Upload dispatches on the step. The pre-upload step records each drive object's
 * chart container and chart folder, then deletes them. The post-upload step checks compatibility
 * and imports either regular chart sources, with accumulated online changes replayed, or
 * classic-format .INF sources. The post-parameter-upload step restores recorded pin connections
 * and runtime-group values, refreshes connections and re-enables notifications. All per-target
 * state lives in two dictionaries keyed by the target core object; InitUpload must fill them
 * before any step runs.
 */
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Compatibility;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalConverters;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.MC.Drives.Dcc.DccLogic.Upload;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico;
using Siemens.MC.Drives.Dcc.Common.Upload;
using Siemens.MC.Drives.Dcc.Ydb;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using TiaCoreObject = Siemens.Automation.ObjectFrame.ICoreObject;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Handles the pre- and the post-operations during the upload of DCC charts. This includes the removal/addition
    /// of charts to/from the project tree as well as storing/restoring information so that it can be fixed up after the charts are uploaded.
    /// </summary>
    internal class DccUploader : AbstractDlcBase, IDccUploader
    {
        /// <summary>
        /// Extension of classic-format chart sources, matched by GetStarterSourceFilesInDirectory
        /// through the pattern "*.INF".
        /// </summary>
        private const string s_StarterSourceFileExtension = ".INF";
        /// <summary>
        /// File name of the accumulated online-change commands, resolved one directory above the
        /// folder of the first chart source found.
        /// </summary>
        private const string s_DeltaFileRelativePath = "ACCUMULATED.DCF";
        /// <summary>
        /// Case-sensitive file-name prefix; regular chart sources whose names begin with it are
        /// skipped by GetDccSourceFilePaths.
        /// </summary>
        private const string s_DummySourceFileNameBeginning = "INFO";

        /// <summary>
        /// Result of inspecting the uploaded chart directories; it decides whether post-upload
        /// imports regular or classic-format charts.
        /// </summary>
        internal enum UploadStatus
        {
            Ok,
            StarterProjectInTheDevice,
        }

        /// <summary>
        /// Bookkeeping for one target, kept in m_UploadInfo between the pre-upload and post-upload
        /// steps.
        /// </summary>
        private class DccUploadState
        {
            /// <summary>
            /// Drive object id to the chart-container core object, filled by
            /// CollectDccObjectsUnderDriveObject and emptied by DeleteOrphanedDccObjects or
            /// CleanUpInternalCache.
            /// </summary>
            public Dictionary<ushort, TiaCoreObject> DoId2Resource { get; } =
                new Dictionary<ushort, TiaCoreObject>();
            /// <summary>
            /// Drive object id to the first folder linked under that drive object, recorded so
            /// DeleteOrphanedDccObjects can delete it.
            /// </summary>
            public Dictionary<ushort, TiaCoreObject> DoId2ChartFolder { get; } =
                new Dictionary<ushort, TiaCoreObject>();
            /// <summary>
            /// Reset by ClearFeedbackMessages to one empty list per UploadStatus value and cleared
            /// again after a successful post-parameter step.
            /// </summary>
            public Dictionary<UploadStatus, List<ushort>> UnsuccessfullUploadedDriveoObjects { get; } =
                new Dictionary<UploadStatus, List<ushort>>();
            /// <summary>
            /// Sink pin to source pin of connections the classic importer resolved to a parameter
            /// connection; RestoreGlobalPinPinReferences replays them after parameters are
            /// uploaded.
            /// </summary>
            public Dictionary<UBlockPin, UBlockPin> GlobalPinPinReferencesToRestoreAsBico  {get; } =
                new Dictionary<UBlockPin, UBlockPin>();
        }

        /// <summary>
        /// Turns notifications off for the whole device until DisposeCheckBeforeUpload or
        /// PostParameterUpload turns them back on.
        /// </summary>
        public void CheckBeforeUpload(int id, TiaCoreObject cuCoreObject)
        {
            DisableBicoNotifications(cuCoreObject);
        }

        /// <summary>
        /// Returns 0 together with CanCalculateTotalUploadSize returning false, so no size estimate
        /// is offered.
        /// </summary>
        public long CalculateTotalUploadSize(int id, TiaCoreObject cuCoreObject)
        {
            return 0;
        }

        public bool CanCalculateTotalUploadSize(int id, TiaCoreObject cuCoreObject)
        {
            return false;
        }

        /// <summary>
        /// Drops both per-target entries and re-enables notifications; Remove on a missing key just
        /// returns false, so calling this after PostParameterUpload has removed the context does
        /// not throw.
        /// </summary>
        public void DisposeCheckBeforeUpload(TiaCoreObject cuCoreObject)
        {
            m_ProcessContext.Remove(cuCoreObject);
            m_UploadInfo.Remove(cuCoreObject);
            EnableBicoNotifications(cuCoreObject);
        }

        public void DisposeUpload(TiaCoreObject cuCoreObject)
        {
        }

        public void InitCheckBeforeUpload(DccUploadProcessContextData ctxtData, TiaCoreObject cuCoreObject)
        {
        }

        /// <summary>
        /// Must run before any upload step, because every step reads m_ProcessContext or
        /// m_UploadInfo with the indexer, which throws KeyNotFoundException for a target with no
        /// entry. Calling it again replaces both entries with fresh state.
        /// </summary>
        public void InitUpload(DccUploadProcessContextData ctxtData, TiaCoreObject cuCoreObject)
        {
            m_ProcessContext[cuCoreObject] = ctxtData;
            m_UploadInfo[cuCoreObject] = new DccUploadState();
        }

        public bool PostUploadAction(int id, TiaCoreObject cuCoreObject)
        {
            return true;
        }

        public bool Upload(int id, TiaCoreObject cuCoreObject)
        {
            return true;
        }

        /// <summary>
        /// Only the extension-step overload does work; a third-generation device makes every step a
        /// no-op that reports success, and an unknown step also reports success.
        /// </summary>
        public bool Upload(int id, UploadExtensionStep uploadExtensionStep, TiaCoreObject cuCoreObject)
        {
            TiaCoreObject mainNonProgrammableTarget = cuCoreObject;

            if (TiaDccCompatibleDeviceInfo.IsThirdGenDevice(mainNonProgrammableTarget, WorkingContext))
            {
                return true;
            }

            switch (uploadExtensionStep)
            {
                case UploadExtensionStep.PreUpload:
                    return PreUpload(mainNonProgrammableTarget);
                case UploadExtensionStep.PostUpload:
                    return PostUpload(mainNonProgrammableTarget);
                case UploadExtensionStep.PostParameterUpload:
                    return PostParameterUpload(mainNonProgrammableTarget);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Scans the uploaded chart directories once; an empty scan (no drive objects) counts as
        /// Ok.
        /// </summary>
        private UploadStatus EvaluateUploadStateForDriveObjects(TiaCoreObject mainNonProgrammableTarget)
        {
            var onlineDriveObjIds2ChartIdsMap =
                BuildDriveObjectId2ChartIdsMapFromUploadData(m_ProcessContext[mainNonProgrammableTarget]);

            if (onlineDriveObjIds2ChartIdsMap.Count > 0)
            {
                if (CheckStarterUpload(onlineDriveObjIds2ChartIdsMap) == UploadStatus.StarterProjectInTheDevice)
                {
                    return UploadStatus.StarterProjectInTheDevice;
                }
            }

            return UploadStatus.Ok;
        }

        /// <summary>
        /// A chart id of 0 anywhere marks the whole device as holding a classic-format project. For
        /// example {1: [3, 4], 2: [0]} yields StarterProjectInTheDevice.
        /// </summary>
        private static UploadStatus CheckStarterUpload(
            Dictionary<ushort, List<ushort>> onlineDriveObjIds2ChartIdsMap)
        {
            foreach (var doCharts in onlineDriveObjIds2ChartIdsMap.Values)
            {
                if (doCharts.Contains(0))
                {
                    return UploadStatus.StarterProjectInTheDevice;
                }
            }

            return UploadStatus.Ok;
        }

        /// <summary>
        /// Searches depth first: subdirectories are tried only when the current directory yields no
        /// non-dummy sources, and the first subdirectory that yields any wins. With root empty and
        /// subfolders A (empty) and B (x.dcc), the result is [B\x.dcc]; siblings after B are not
        /// searched.
        /// </summary>
        private List<string> GetDccSourceFilePaths(string uploadDirectory)
        {
            var sources = new List<string>();

            foreach (var sourceFilePath in GetSourceFilesInDirectory(uploadDirectory))
            {
                if (!IsDummyFile(sourceFilePath))
                {
                    sources.Add(sourceFilePath);
                }
            }

            if (sources.Count == 0)
            {
                foreach (var subDir in Directory.GetDirectories(uploadDirectory))
                {
                    sources = GetDccSourceFilePaths(subDir);

                    if (sources.Count != 0)
                    {
                        return sources;
                    }
                }
            }

            return sources;
        }

        private bool IsDummyFile(string sourceFilePath)
        {
            return Path.GetFileName(sourceFilePath).StartsWith(s_DummySourceFileNameBeginning);
        }

        /// <summary>
        /// Searched in this order, so within one directory .dcc files come before .d2c files;
        /// GetSourceWithHighestPriority makes the order irrelevant for choosing.
        /// </summary>
        private static readonly IEnumerable<string> s_SourceFileExtensions = new List<string> { ".dcc", ".d2c" };

        /// <summary>
        /// Lists only the given directory's top level; the recursion lives in
        /// GetDccSourceFilePaths.
        /// </summary>
        private static IEnumerable<string> GetSourceFilesInDirectory(string directory)
        {
            return s_SourceFileExtensions
                .SelectMany((extension) =>
                {
                    return Directory.GetFiles(directory, $"*{extension}");
                });
        }

        /// <summary>
        /// Groups the found sources by the drive object id encoded in each file and keeps one
        /// source per id. When several files share an id, GetSourceWithHighestPriority picks one. A
        /// null upload directory yields an empty map.
        /// </summary>
        private Dictionary<ushort, string> AssociateUploadedDccSourceFilesToDriveObjects(
            DccUploadProcessContextData uploadContextData)
        {
            string uploadDir = GetUploadDirectory(uploadContextData);

            if (uploadDir != null)
            {
                // ToLookup tolerates duplicate ids, unlike ToDictionary, so several sources per
                // drive object are collected before one is chosen.
                var driveObjId2PossibleSourcesMap =
                    GetDccSourceFilePaths(uploadDir).ToLookup(sourcePath => DccSourceHelper.GetDoIdFromSourceFile(sourcePath));
                var driveObjId2SinglePreferredSourceMap = driveObjId2PossibleSourcesMap.ToDictionary(lookupElement => lookupElement.Key, GetSourceWithHighestPriority);

                return driveObjId2SinglePreferredSourceMap;
            }
            else
            {
                return new Dictionary<ushort, string>(0);
            }
        }

        /// <summary>
        /// Reads the "UploadDirectory" entry from the load data, then returns the first directory
        /// anywhere below it whose name starts with "Upload_", or null when there is none.
        /// </summary>
        private static string GetUploadDirectory(DccUploadProcessContextData uploadContextData)
        {
            uploadContextData.LoadData.BusinessLogicData.TryGetValue("UploadDirectory", out var uploadDir);
            return Directory.GetDirectories(uploadDir as string, "Upload_*", SearchOption.AllDirectories).FirstOrDefault();
        }

        /// <summary>
        /// Keeps the first source unless a later one has priority. With [a.dcc, a.d2c] the result
        /// is a.d2c; with [a.d2c, a.dcc] it stays a.d2c; with two .dcc files the first one stays.
        /// </summary>
        private string GetSourceWithHighestPriority(IEnumerable<string> sources)
        {
            string precessor = null;

            foreach (var source in sources)
            {
                if (precessor == null || HasPriority(source, precessor))
                {
                    precessor = source;
                }
            }

            return precessor;
        }

        /// <summary>
        /// Ranks by extension only, ignoring case: .d2c beats .dcc, and every other pairing,
        /// including equal extensions, returns false.
        /// </summary>
        private bool HasPriority(string sourcePath, string overSourcePath)
        {
            var extensionA = Path.GetExtension(sourcePath);
            var extensionB = Path.GetExtension(overSourcePath);

            if (extensionA.Equals(".d2c", StringComparison.InvariantCultureIgnoreCase) &&
                extensionB.Equals(".dcc", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the recorded container and folder maps whether or not an upload directory exists
        /// or the import succeeded. A missing directory counts as success.
        /// </summary>
        private bool PostUpload(TiaCoreObject mainNonProgrammableTarget)
        {
			bool successful = true;
			string uploadedProjectDataRoot = GetUploadDirectory(m_ProcessContext[mainNonProgrammableTarget]);

			if (uploadedProjectDataRoot != null)
			{
				successful = PostUpload(mainNonProgrammableTarget, uploadedProjectDataRoot);
			}

			CleanUpInternalCache(mainNonProgrammableTarget);

			return successful;
		}

		/// <summary>
		/// Incompatible data blocks the import and shows the version found; compatible data with
		/// minor loss only warns before importing.
		/// </summary>
		private bool PostUpload(TiaCoreObject mainNonProgrammableTarget, string uploadedProjectDataRoot)
		{            
			bool importValidAndSuccessful;
			if (UploadedDataCompatibilityEvaluator.EvaluateCompatibilityOfUploadedDataToCurrentDccVersion(uploadedProjectDataRoot, out bool isThereMinorDataLoss, out var dccVersionToDisplay))
			{
				ShowMinorIncompatibilityWarningMessageIfNecessary(isThereMinorDataLoss, dccVersionToDisplay);
				importValidAndSuccessful = PostUploadCompatibleData(mainNonProgrammableTarget);
			}
			else
			{
				ShowIncompatibleUploadErrorMessage(dccVersionToDisplay);
				importValidAndSuccessful = false;
			}
			return importValidAndSuccessful;
		}

		private static string DccVersionToString(DccVersion version)
		{
			return $"V{version.Major}.{version.Minor}.{version.ServicePack}.{version.Hotfix}";
		}

		private void ShowMinorIncompatibilityWarningMessageIfNecessary(bool isThereMinorDataLoss, DccVersion dccVersionToDisplay)
		{
			if (isThereMinorDataLoss)
			{
				FeedbackMessageHandler.ShowSingleMessage(WorkingContext, SinamicsResultCode.Upload_Warning_AdditionalEsDataWasNotUploaded, new[] { DccVersionToString(dccVersionToDisplay) });
			}
		}

		private void ShowIncompatibleUploadErrorMessage(DccVersion dccVersionToDisplay)
		{
			FeedbackMessageHandler.ShowSingleMessage(WorkingContext, SinamicsResultCode.Upload_Error_ProjectUploadBlockedAsFeaturesFromNewerDccAreUsed, new[] { DccVersionToString(dccVersionToDisplay) });
		}

		/// <summary>
		/// Chooses the import path from the chart ids found in the upload directories; the default
		/// branch is unreachable with the two current enum values.
		/// </summary>
		private bool PostUploadCompatibleData(TiaCoreObject mainNonProgrammableTarget)
		{
			bool successful;
			var driveObjects = DccDeviceNavigation.GetAllDriveObjects(mainNonProgrammableTarget);
			var uploadStateOnTheOverallDriveObjectLevel = EvaluateUploadStateForDriveObjects(mainNonProgrammableTarget);
			IDccCompatibleDevice device = new SinamicsDevice(mainNonProgrammableTarget, WorkingContext);

			switch (uploadStateOnTheOverallDriveObjectLevel)
			{
				case UploadStatus.Ok:
					successful = ImportUploadedDccChartsWithMergedOnlineChanges(mainNonProgrammableTarget, driveObjects, device);
					break;

				case UploadStatus.StarterProjectInTheDevice:
					successful = ImportUploadedStarterCharts(mainNonProgrammableTarget, driveObjects);
					break;

				default:
					successful = false;
					break;
			}

			return successful;
		}

		/// <summary>
		/// Online changes are read from the file next to the first chosen source only and then
		/// split by drive object. Imports run per drive object in device order and stop at the
		/// first failure, returning false; drive objects already imported keep their charts.
		/// </summary>
		private bool ImportUploadedDccChartsWithMergedOnlineChanges(TiaCoreObject mainNonProgrammableTarget, List<TiaCoreObject> driveObjects, IDccCompatibleDevice device)
		{
			var driveObjectId2SourcePathMap = AssociateUploadedDccSourceFilesToDriveObjects(m_ProcessContext[mainNonProgrammableTarget]);
			if (driveObjectId2SourcePathMap.Count == 0)
				return true; // successfully did nothing :)

			var driveId2Changes = RetrieveDeltaCommandsIfAny(device, driveObjectId2SourcePathMap.First().Value);

			if (driveId2Changes.Any())
			{
				// Runs only when changes exist, so library loading is skipped on uploads without
				// accumulated changes.
				PrepareStateForDeltaChanges(driveObjects); // we need working contexts to prepare the internal model
			}

			foreach (TiaCoreObject driveObject in driveObjects)
			{
				UDriveObject drive = new UDriveObject(driveObject);

				// Drive objects without a chosen source are skipped, and sources for ids with no
				// matching drive object are never imported.
				if (driveObjectId2SourcePathMap.Keys.Contains(drive.DriveObjectId))
				{
					ChartImporter dccImporter =
						new ChartImporter(WorkingContext, ImportProcess.PlusUpload, ImportConfiguration.Silent);
					RegisterDeltaChangeImportStepIfChangesPresentOnDO(device, driveId2Changes, drive.DriveObjectId, dccImporter);
					SinamicsResult importResult = dccImporter.Import(driveObject, driveObjectId2SourcePathMap[drive.DriveObjectId]);

					if (!importResult.IsOK)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Loads all libraries with a cache update and obtains the standard block library once,
		/// using the first drive object. driveObjects must be non-empty because First throws on an
		/// empty list.
		/// </summary>
		private void PrepareStateForDeltaChanges(List<TiaCoreObject> driveObjects)
		{
			var cdp = Utilities.LoadService<Automation.ObjectFrame.ICorePersistence>(WorkingContext, DlcServiceIds.s_CorePersistence, true);
			LibraryHelpers.LoadAllStudioLibsWithCacheUpdate(cdp);

			var temp = new UDriveObject(driveObjects.First());
			StandardDcbLibraryProvider.GetStandardLibrary(WorkingContext, temp);
		}

		/// <summary>
		/// Hooks replay only into importers of drive objects that have changes. The handler runs
		/// when the importer's internal model is ready and writes the replay result back into the
		/// event arguments.
		/// </summary>
		private static void RegisterDeltaChangeImportStepIfChangesPresentOnDO(IDccCompatibleDevice device, Dictionary<ushort, List<IOnlineChangeTransaction>> changesByDo, ushort driveObjectId, ChartImporter chartImporter)
		{
			List<IOnlineChangeTransaction> changesOnThisDo = null;
			if (changesByDo.TryGetValue(driveObjectId, out changesOnThisDo))
			{
				chartImporter.InternalModelReady += (sender, args) =>
				{
					IModelContextProvider modelContextProvider = new InternalModelContextProvider(args.ChartContainer);
					args.EventResult = (SinamicsResult)OnlineChangeHandler.ReapplyOnlineChangeCommands(changesOnThisDo, device, modelContextProvider);
				};
			}
		}

		/// <summary>
		/// Resolves the change file relative to the source's folder. For a source at X\Y\a.dcc this
		/// is X\ACCUMULATED.DCF. A missing file yields an empty map. A stream that fails to parse
		/// shows a single message plus a faulty-transaction group message and also yields an empty
		/// map.
		/// </summary>
		private Dictionary<ushort, List<IOnlineChangeTransaction>> RetrieveDeltaCommandsIfAny(IDccCompatibleDevice device, string sourceLocation)
		{
			var deltaCommandFilePath = Path.Combine(Path.GetDirectoryName(sourceLocation), "..", s_DeltaFileRelativePath);
			if (File.Exists(deltaCommandFilePath))
			{
				var team = new OnlineChangeTeamBuilder(null);
				var deviceBinarySpecialist = team.RequestBinarySpecialist(device);

				using (FileStream reader = File.OpenRead(deltaCommandFilePath))
				{
					var abortMessage = deviceBinarySpecialist.ByteStreamToCommands(reader, out var commands);

					// needs to be split this early because deep down in the model we need working contexts of the drive objects and we cannot get that from a corrupt transaction
					if (abortMessage.IsOK)
					{
						return GroupChangesByDo(commands);
					}
					else
					{
						FeedbackMessageHandler.ShowSingleMessage(WorkingContext, abortMessage.GetFeedbackInfo(WorkingContext));
						FeedbackMessageHandler.ShowGroupMessage(Utilities.GetWorkingContextOfCoreObject(device.CoreObject), SinamicsResultCode.OnlineEngineering_Warning_FaultyTransaction);
					}
				}
			}

			return new Dictionary<ushort, List<IOnlineChangeTransaction>>();
		}

		/// <summary>
		/// Groups transactions by their drive object id, keeping their original order inside each
		/// list.
		/// </summary>
		private Dictionary<ushort, List<IOnlineChangeTransaction>> GroupChangesByDo(IEnumerable<IOnlineChangeTransaction> allChanges)
		{
			Dictionary<ushort, List<IOnlineChangeTransaction>> retval = new Dictionary<ushort, List<IOnlineChangeTransaction>>();

			foreach (var tmpGroup in allChanges.GroupBy(transaction => transaction.DriveObjectId))
			{
				retval[tmpGroup.Key] = tmpGroup.ToList();
			}

			return retval;
		}

		/// <summary>
		/// Restoring pin connections and runtime-group values applies only when the device held a
		/// classic-format project; connection refresh, notification re-enabling and library
		/// activation run in every case.
		/// </summary>
		private bool PostParameterUpload(TiaCoreObject mainNonProgrammableTarget)
        {
            SendUploadMessages(mainNonProgrammableTarget);

            var device = GetUDevice(mainNonProgrammableTarget);

			var uploadStateOnTheDriveObjectLevel = EvaluateUploadStateForDriveObjects(mainNonProgrammableTarget);

			if (uploadStateOnTheDriveObjectLevel == UploadStatus.StarterProjectInTheDevice)
	        {
				RestoreGlobalPinPinReferences(mainNonProgrammableTarget);
				RestoreOfflineRuntimeGroupValues(device);
			}

			IBicoConnectionRefresher refresher = new BicoConnectionRefresher(WorkingContext, device);
			refresher.RefreshAllBicoConnections();

			EnableBicoNotifications(mainNonProgrammableTarget);

			// Removing the process context here means any later step for this target that reads
			// m_ProcessContext would throw, so this step must be the last one to need it.
			m_ProcessContext.Remove(mainNonProgrammableTarget);

			// success - clear it here to avoid false positives
			UnsuccessfullUploadDriveObjects(mainNonProgrammableTarget).Clear();

			EnsureActivateDcbLibForAllDrivesWithDccChartContainer(mainNonProgrammableTarget);

			return true;
        }

		/// <summary>
		/// For each drive object with a chart container, copies the cached time-slice parameter
		/// value into every root chart's runtime-group setting. A drive object whose cached value
		/// is missing or not a short is skipped entirely. When the write is rejected, a feedback
		/// message is sent and the chart's default runtime group gets the fallback time slice
		/// instead.
		/// </summary>
		private void RestoreOfflineRuntimeGroupValues(UDevice device)
		{
			const short defaultTimeSlice = 1001;

			foreach (UDriveObject driveObj in device.DriveObjects)
			{
				ParameterManager paramManager = ParameterHandler.GetInstance(WorkingContext, driveObj.CoreObject, false).GetParameterManager();
				UChartContainer uChartContainer = driveObj.GetUResource(WorkingContext);

				if (uChartContainer != null )
				{
					var cachedTimeSlicesParam = paramManager.GetParameter(new DccParameterIdentifier(21000));
					if (cachedTimeSlicesParam != null)
					{
						short cachedValue;
						var value = cachedTimeSlicesParam.Value;
                        if (value is short)
                        {
							cachedValue = (short)value;
                        }
                        else
                        {
							// Skips to the next drive object, since this continue belongs to the
							// outer loop.
							continue;
                        }

						foreach (var rootChart in uChartContainer.RootUCharts)
						{
							var uRuntimeGroup = new URuntimeGroup(rootChart.DefaultRuntimeGroup);
							if (!paramManager.ChangeParameterValue(new DccParameterIdentifier(RtgTimeSliceSettings.RtgConfigParamNumFor(rootChart)), cachedValue))
							{
								StaticFeedbackMessageHelper.SendFeedbackGroupMessageTimesliceSettingDoesNotExist(
									WorkingContext,
									cachedValue.ToString(),
									driveObj.Name,
									rootChart.Name,
									defaultTimeSlice.ToString(),
									null);

								uRuntimeGroup.AssignedSinamicsTimeSliceId = defaultTimeSlice;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Activation is attempted only for drive objects that currently have a chart container.
		/// </summary>
		private void EnsureActivateDcbLibForAllDrivesWithDccChartContainer(TiaCoreObject mainNonProgrammableTarget)
		{
			foreach (TiaCoreObject driveObjCoreObject in DccDeviceNavigation.GetAllDriveObjects(mainNonProgrammableTarget))
			{
				UDriveObject driveObj = new UDriveObject(driveObjCoreObject);
				if (driveObj.IsChartContainerAvailable(WorkingContext))
				{
					var dccLibOaActivator = new DcbLibOaActivator(WorkingContext, driveObjCoreObject);
					dccLibOaActivator.EnsureActivatedDcbLib();
				}
			}
		}
		
		/// <summary>
		/// Collection runs over all drive objects before any deletion starts;
		/// DeleteOrphanedDccObjects then deletes everything the collection recorded. The feedback
		/// reset and the map writes need the m_UploadInfo entry created by InitUpload.
		/// </summary>
		private bool PreUpload(TiaCoreObject mainNonProgrammableTarget)
        {
            ClearFeedbackMessages(mainNonProgrammableTarget);

            var device = GetUDevice(mainNonProgrammableTarget);
            foreach (UDriveObject driveObj in device.DriveObjects)
            {
                CollectDccObjectsUnderDriveObject(mainNonProgrammableTarget, driveObj);
            }

            foreach (UDriveObject driveObj in device.DriveObjects)
            {
                DeleteDccObjectsFromDriveObject(driveObj);
            }

            DeleteOrphanedDccObjects(mainNonProgrammableTarget);

            return true;
        }

        /// <summary>
        /// Treats a drive object as holding chart objects exactly when it has resource data.
        /// </summary>
        private bool AreDccObjectsUnderDriveObj(UDriveObject driveObj)
        {
            if (driveObj.GetResourceData(WorkingContext) == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Leaves one empty list per UploadStatus value, so lookups by any status key find a list.
        /// </summary>
        private void ClearFeedbackMessages(TiaCoreObject mainNonProgrammableTarget)
        {
            UnsuccessfullUploadDriveObjects(mainNonProgrammableTarget).Clear();
            foreach (UploadStatus state in Enum.GetValues(typeof(UploadStatus)))
            {
                UnsuccessfullUploadDriveObjects(mainNonProgrammableTarget)[state] = new List<ushort>();
            }
        }

        /// <summary>
        /// Removes each root chart's part from the drive object without raising notifications.
        /// </summary>
        private void DeleteDccObjectsFromDriveObject(UDriveObject driveObj)
        {
            if (AreDccObjectsUnderDriveObj(driveObj) == false)
            {
                return;
            }

            DccChartDoPartManager dccRenameManager = new DccChartDoPartManager(WorkingContext, driveObj.CoreObject);

            foreach (UChart rootChart in driveObj.GetUCharts(WorkingContext))
            {
                dccRenameManager.DeleteDccDriveObjectPart(rootChart.Name, NotificationMode.NoNotification);
            }
        }

        /// <summary>
        /// Records the container under the drive object id; a second call for the same id
        /// overwrites the earlier entry. The folder is the first one linked forward in browse
        /// order, so indexing [0] requires at least one linked folder.
        /// </summary>
        private void CollectDccObjectsUnderDriveObject(TiaCoreObject mainNonProgrammableTarget, UDriveObject driveObj)
        {
            if (AreDccObjectsUnderDriveObj(driveObj) == false)
            {
                return;
            }

            ushort doId = driveObj.DriveObjectId;

            IDomainObject dccChartContainerDomObj = driveObj.GetResourceData(WorkingContext);

            DoId2Resource(mainNonProgrammableTarget)[doId] = Utilities.MapToCoreObject(dccChartContainerDomObj);

            TiaCoreObject dccChartFolder = driveObj.CoreObject.GetLinkedObjects(FolderParentData.Folders, Automation.ObjectFrame.GetLinkedObjectsFlags.SearchForward | Automation.ObjectFrame.GetLinkedObjectsFlags.ConsiderBrowseOrder)[0];

            DoId2ChartFolder(mainNonProgrammableTarget)[doId] = dccChartFolder;
        }

        /// <summary>
        /// Deletes every recorded folder first, then for each recorded container removes its block
        /// container, undo/redo register, container data, the container itself and its parent
        /// folder. Both maps are emptied at the end.
        /// </summary>
        private void DeleteOrphanedDccObjects(TiaCoreObject mainNonProgrammableTarget)
        {
            foreach (KeyValuePair<ushort, TiaCoreObject> doId2ChartFolder in DoId2ChartFolder(mainNonProgrammableTarget))
            {
                doId2ChartFolder.Value.Delete();
            }

            DoId2ChartFolder(mainNonProgrammableTarget).Clear();

            foreach (KeyValuePair<ushort, TiaCoreObject> doId2Resource in DoId2Resource(mainNonProgrammableTarget))
            {
				UChartContainer orphanedChartContainer = new UChartContainer( Utilities.MapToDomainObject(doId2Resource.Value) );
				UDriveObject driveObject = orphanedChartContainer.DriveObject;

				// Cleanup unresolved DCB data as well if any (may exist if the installed DCB library's version doesn't match the one used to insert the block)
				driveObject.UDevice.MainNonProgramableTarget.DcbBlockContainer?.Delete();

                orphanedChartContainer.UndoRedoRegister.Delete();
                driveObject.DccChartContainerData?.Delete();

                // Read before the container is deleted, because the folder is reached through the
                // container's proxy data.
                TiaCoreObject dccChartFolder = orphanedChartContainer.ProxyData?.ParentFolder;

                doId2Resource.Value.Delete();

                dccChartFolder?.Delete();
            }

            DoId2Resource(mainNonProgrammableTarget).Clear();
        }

        private void CleanUpInternalCache(TiaCoreObject mainNonProgrammableTarget)
        {
            DoId2ChartFolder(mainNonProgrammableTarget).Clear();
            DoId2Resource(mainNonProgrammableTarget).Clear();
        }

        /// <summary>
        /// Collects chart ids per drive object from the uploaded directory names. For entries (DO
        /// 2, chart 1), (DO 2, chart 5), (DO 3, chart 0) the result is {2: [1, 5], 3: [0]}. Ids are
        /// narrowed to ushort.
        /// </summary>
        private static Dictionary<ushort, List<ushort>> BuildDriveObjectId2ChartIdsMapFromUploadData(DccUploadProcessContextData uploadContextData)
        {
            Dictionary<ushort, List<ushort>> driveObjId2ChartIdsMap = new Dictionary<ushort, List<ushort>>();
            foreach (DccChartDirNameOnSinamics dccUploadData in DccChartDirNameOnSinamics.GetAllUploadedDirNameInSinamics(GetUploadDirectory(uploadContextData)))
            {
                if (!driveObjId2ChartIdsMap.ContainsKey((ushort)dccUploadData.DriveObjectId))
                {
                    driveObjId2ChartIdsMap.Add((ushort)dccUploadData.DriveObjectId, new List<ushort>());
                }

                driveObjId2ChartIdsMap[(ushort)dccUploadData.DriveObjectId].Add((ushort)dccUploadData.ChartId);
            }

            return driveObjId2ChartIdsMap;
        }

        private void SendUploadMessages(TiaCoreObject mainNonProgrammableTarget)
        {
        }

        /// <summary>
        /// Joins the names of the given ids with ", ", skipping ids with no matching drive object.
        /// For example ids [1, 5] where only 1 exists gives just that drive object's name.
        /// </summary>
        private static string GenerateDoNamesList(TiaCoreObject mainNonProgrammableTarget, List<ushort> doIdList)
        {
            UDevice device = new UDevice(DccDeviceNavigation.GetDevice(mainNonProgrammableTarget));
            StringBuilder doNames = new StringBuilder();

            foreach (ushort doId in doIdList)
            {
                UDriveObject driveObj = device.GetDriveObjectById(doId, null);
                if (driveObj != null)
                {
                    if (doNames.Length > 0)
                    {
                        doNames.Append(", ");
                    }

                    doNames.Append(driveObj.Name);
                }
            }

            return doNames.ToString();
        }

		/// <summary>
		/// Stores the controller in a single shared field so EnableBicoNotifications can later
		/// reach the same instance.
		/// </summary>
		private void DisableBicoNotifications(TiaCoreObject mainNonProgrammableTarget)
		{
			var cuCoreObject = GetUDevice(mainNonProgrammableTarget).Device;
			m_bicoNotiHandlerToToggle = Utilities.LoadService<ISdrNotificationController>(WorkingContext);
			m_bicoNotiHandlerToToggle.DisableNotificationsForDevice(cuCoreObject);
		}

		/// <summary>
		/// Does nothing if DisableBicoNotifications never ran, since the field is then null.
		/// </summary>
		private void EnableBicoNotifications(TiaCoreObject mainNonProgrammableTarget)
		{
			var cuCoreObject = GetUDevice(mainNonProgrammableTarget).Device;
			m_bicoNotiHandlerToToggle?.ReenableNotificationsForDevice(cuCoreObject);
		}

		/// <summary>
		/// These accessors throw KeyNotFoundException when InitUpload has not run for the target.
		/// </summary>
		private Dictionary<UploadStatus, List<ushort>> UnsuccessfullUploadDriveObjects(TiaCoreObject mainNonProgrammableTarget)
        {
            return m_UploadInfo[mainNonProgrammableTarget].UnsuccessfullUploadedDriveoObjects;
        }

        private Dictionary<ushort, TiaCoreObject> DoId2ChartFolder(TiaCoreObject mainNonProgrammableTarget)
        {
            return m_UploadInfo[mainNonProgrammableTarget].DoId2ChartFolder;
        }

        private Dictionary<ushort, TiaCoreObject> DoId2Resource(TiaCoreObject mainNonProgrammableTarget)
        {
            return m_UploadInfo[mainNonProgrammableTarget].DoId2Resource;
        }

		private Dictionary<UBlockPin, UBlockPin> GlobalPinPinReferencesToRestoreAsBico(TiaCoreObject mainNonProgrammableTarget)
		{
			return m_UploadInfo[mainNonProgrammableTarget].GlobalPinPinReferencesToRestoreAsBico;
		}

		/// <summary>
		/// Always returns true, so classic-format import problems surface only as feedback
		/// messages. An unsupported control unit stops early with a warning. A failed chart import
		/// stops the loop and deletes the chart containers of all drive objects, including ones
		/// that had charts before this import.
		/// </summary>
		private bool ImportUploadedStarterCharts(TiaCoreObject mnpt, List<TiaCoreObject> driveObjects)
		{
			var uDriveObjects = driveObjects.Select(doCo => new UDriveObject(doCo)).ToList();

			SetClassicUploadParentFeedbackMessage(mnpt);

			var controlUnit = GetUDevice(mnpt).GetControlUnit();
			if (!IsDccSupported(controlUnit.CoreObject))
			{
				FeedbackMessageHandler.ShowGroupMessage(WorkingContext, SinamicsResultCode.ClassicUpload_Warning_UnsupportedFirmwareVersion);
				return true;
			}

			var parentMessageCell = FeedbackMessageHandler.ShowGroupMessage(WorkingContext, new SinamicsResult(SinamicsResultCode.ClassicUpload_Info_UploadStarted).GetFeedbackInfo(WorkingContext));

			string uploadDir = GetUploadDirectory(m_ProcessContext[mnpt]);
			var doIdToStarterChartSourceName = AssociateUploadedStarterSourceFilesToDriveObjects(uploadDir);
			var doIdToExtractedClassicChartSourceXml = InflateAndExtractStarterChartSourceXmls(doIdToStarterChartSourceName);
			// Extraction is all-or-nothing, so an empty map means at least one source failed or
			// none were found; the error is reported but not propagated.
			if (doIdToExtractedClassicChartSourceXml.Count == 0)
			{
				return true; // absorb the error
			}

			var doIdToDriveObjectName = AssociateDoIdsToActualStarterDriveObjectNames(doIdToExtractedClassicChartSourceXml);

			var feedbackMessageHelper = new FeedbackMessageHelperWithSpringloadedParent(WorkingContext);

			bool succesfulImport = true;
			foreach (UDriveObject uDriveObject in uDriveObjects)
			{
				FeedbackMessageHandler.BabysitParentCell(parentMessageCell);

				var actualDriveObjectName = GetActualDriveObjectNameForStarterUpload(uDriveObject, doIdToDriveObjectName);
				SinamicsResult errorResult = new SinamicsResult(SinamicsResultCode.Info_ChartName, actualDriveObjectName);
				// creates the SpringloadedParent
				feedbackMessageHelper.SpringloadWithMessage(errorResult.GetFeedbackInfo(WorkingContext));

				if (doIdToExtractedClassicChartSourceXml.TryGetValue(uDriveObject.DriveObjectId, out var xml))
				{
					var generator = new CfcGenerator(WorkingContext, uDriveObject.CoreObject, ImportProcess.ClassicUpload, ImportConfiguration.Silent, feedbackMessageHelper);
					// Collects every pin connection the generator turns into a parameter
					// connection, so PostParameterUpload can recreate them once parameters exist.
					generator.GlobalPinPinReferenceResolvedToBico += RegisterConnectionForRestoration;

					succesfulImport = DccClassicChartUploader.Import(WorkingContext, generator, uDriveObject.CoreObject, xml, feedbackMessageHelper);
					if(!succesfulImport)
					{
						break ;
					}
				}
			}

			if(!succesfulImport)
			{
				RollbackUploadedDccCharts(uDriveObjects);
			}

			return true;
		}

		/// <summary>
		/// Extracts the chart XML per drive object. On the first failure it shows the error,
		/// discards the results gathered so far and returns an empty map.
		/// </summary>
		private Dictionary<ushort, string> InflateAndExtractStarterChartSourceXmls(Dictionary<ushort, string> doIdToChartSourcePaths)
		{
			var doIdToXml = new Dictionary<ushort, string>();

			foreach (var pair in doIdToChartSourcePaths)
			{
				ushort doId = pair.Key;
				string classicChartSource = pair.Value;

				SinamicsResult retrieveXmlResult = DccClassicSourceHelper.RetrieveXmlDataFromUploadedChartSource(classicChartSource, out var starterXml);

				if (retrieveXmlResult.IsOK)
				{
					doIdToXml.Add(doId, starterXml);
				}
				else
				{
					FeedbackMessageHandler.ShowGroupMessage(WorkingContext, retrieveXmlResult.GetFeedbackInfo(WorkingContext),true);
					doIdToXml.Clear();
					break;
				}
			}

			return doIdToXml;
		}

		/// <summary>
		/// Returns an empty map when no chart names were found or no .INF sources exist; otherwise
		/// chart names are matched to source files.
		/// </summary>
		private Dictionary<ushort, string> AssociateUploadedStarterSourceFilesToDriveObjects(string uploadDir)
		{
			var doIdTOStarterChartNamesMap = GetUploadedStarterChartNamesPerDoId(uploadDir);
			if (doIdTOStarterChartNamesMap.Count <= 0)
			{
				return new Dictionary<ushort, string>();
			}

			var allStarterSourceFilePaths = this.GetStarterSourceFilePaths(uploadDir);
			if(AreStarterChartSourcesMissing(allStarterSourceFilePaths))
			{
				return new Dictionary<ushort, string>();
			}

			return MapDoIdsToChartPathsBasedOnYdbChartNames(allStarterSourceFilePaths, doIdTOStarterChartNamesMap);
		}

		/// <summary>
		/// Mirrors GetDccSourceFilePaths, but GetStarterSourceFilesInDirectory already searches all
		/// subdirectories, so the fallback recursion only runs when the whole tree has no .INF
		/// file.
		/// </summary>
		private List<string> GetStarterSourceFilePaths(string uploadDirectory)
		{
			var sources = new List<string>();

			foreach (var sourceFilePath in GetStarterSourceFilesInDirectory(uploadDirectory))
			{
				sources.Add(sourceFilePath);
			}

			if (sources.Count == 0)
			{
				foreach (var subDir in Directory.GetDirectories(uploadDirectory))
				{
					sources = GetStarterSourceFilePaths(subDir);

					if (sources.Count != 0)
					{
						return sources;
					}
				}
			}

			return sources;
		}

		private IEnumerable<string> GetStarterSourceFilesInDirectory(string uploadDirectory)
		{
			return Directory.GetFiles(uploadDirectory, "*"+ s_StarterSourceFileExtension, SearchOption.AllDirectories);
		}

		/// <summary>
		/// Keys sources by file name without extension in upper case and looks up the upper-cased
		/// chart names. Drive objects without a matching source are left out. ToDictionary throws
		/// if two .INF files share a name apart from case.
		/// </summary>
		private Dictionary<ushort, string> MapDoIdsToChartPathsBasedOnYdbChartNames(List<string> allStarterSourceFilePaths, Dictionary<ushort, string> doIdToStarterChartSourceNames)
		{
			var chartNameToSourcePath = allStarterSourceFilePaths.ToDictionary(infPath => Path.GetFileNameWithoutExtension(infPath).ToUpper(), infPath => infPath);

			var result = new Dictionary<ushort, string>();

			foreach(var pair in doIdToStarterChartSourceNames)
			{
				ushort doId = pair.Key;
				string chartName = pair.Value;

				if(chartNameToSourcePath.TryGetValue(chartName, out var path))
				{
					result.Add(doId, path);
				}
			}

			return result; 
		}

		/// <summary>
		/// All-or-nothing: the first directory whose id or chart name cannot be read empties the
		/// map and ends the scan. Add throws if two directories yield the same drive object id.
		/// </summary>
		private Dictionary<ushort, string> GetUploadedStarterChartNamesPerDoId(string uploadDir)
		{
			var doIdToStarterChartNamesMap = new Dictionary<ushort, string>();

			foreach (string starterProjPlDir in Directory.GetDirectories(uploadDir, "PL000*", SearchOption.AllDirectories))
			{
				if(TryGetDoIdAndChartNameFromCompileData(starterProjPlDir, out var doId, out var chartName))
				{
					doIdToStarterChartNamesMap.Add(doId, chartName);
				}
				else
				{
					doIdToStarterChartNamesMap.Clear();
					break;
				}
			}

			return doIdToStarterChartNamesMap;
		}

		/// <summary>
		/// Parses everything after the first two characters of the directory name as hexadecimal,
		/// e.g. "PL000A" gives "000A", which is 10. Returns false for an unparsable id or an empty
		/// or missing chart name.
		/// </summary>
		private bool TryGetDoIdAndChartNameFromCompileData(string plDir, out ushort doId, out string chartName)
		{
			chartName = string.Empty;

			if (!ushort.TryParse(Path.GetFileName(plDir).Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out doId))
			{
				return false;
			}

			chartName = ExtractChartNameFromYdb(plDir);

			if (!string.IsNullOrEmpty(chartName))
			{
				chartName = chartName.ToUpper();  // upper all chart names to match different case chart names in the infs
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns null after a group message when the dependency file is missing or not in the
		/// packed format. A read failure whose message starts with the given marker is reported as
		/// an online-engineering warning and also yields null; other exceptions propagate to the
		/// caller.
		/// </summary>
		private string ExtractChartNameFromYdb(string plDir)
		{
			const string nameOfDependencyInConnectYdb = "CONNECT.YDB";
			string connectYdbFilePath = Path.Combine(plDir, nameOfDependencyInConnectYdb);
			if (!File.Exists(connectYdbFilePath))
			{
				FeedbackMessageHandler.ShowGroupMessage(WorkingContext, new SinamicsResult(SinamicsResultCode.Import_Error_ProblemInClassicImportFormat).GetFeedbackInfo(WorkingContext), true);
				return null;
			}

			byte[] connectYdbBytes = File.ReadAllBytes(connectYdbFilePath);
			if (!YdbHandler.IsValidPpPackedZlibFile(connectYdbBytes)) // good old firmware did not pack Ydb files
			{
				FeedbackMessageHandler.ShowGroupMessage(WorkingContext, new SinamicsResult(SinamicsResultCode.Import_Error_ProblemInClassicImportFormat).GetFeedbackInfo(WorkingContext), true);
				return null;
			}

			string chartInstanceName = null;
			try
			{
				YdbHandler.GetChartDataOutOfConnectYdb(connectYdbBytes, out chartInstanceName, out var parentCFCGuid, out var connectionLists, out var pinParamList, out var pinChanges);
			}
            catch (ArgumentException ex) when (ex.Message.StartsWith("DCC_YDB_DATA_ID_ANNOUNCEDELTASERVICES"))
            {
				FeedbackMessageHandler.ShowGroupMessage(WorkingContext, new SinamicsResult(SinamicsResultCode.ClassicUpload_Warning_OnlineEngineering).GetFeedbackInfo(WorkingContext), true);
				chartInstanceName = null;
			}
			return chartInstanceName;
		}

		/// <summary>
		/// Reuses the last feedback message as the parent when its text equals the target name,
		/// ignoring case; otherwise the parent is reset to null.
		/// </summary>
		private void SetClassicUploadParentFeedbackMessage(TiaCoreObject mnpt)
		{
			IFeedbackService feedbackService = Utilities.LoadService<IFeedbackService>(WorkingContext, DlcServiceIds.s_FeedbackService, true);

			string expectedName = (new UMainNonProgramableTarget(mnpt)).Name;
			IMessageCell parent = feedbackService.DefaultContext.LastMessage;
			if (parent != null && parent.Text.ToString().Equals(expectedName, StringComparison.OrdinalIgnoreCase))
			{
				FeedbackMessageHandler.BabysitParentCell(parent);
			}
			else
			{
				FeedbackMessageHandler.BabysitParentCell(null);
			}
		}

		/// <summary>
		/// Drive objects whose XML has no readable name are left out, so
		/// GetActualDriveObjectNameForStarterUpload falls back to the project name.
		/// </summary>
		private Dictionary<ushort, string> AssociateDoIdsToActualStarterDriveObjectNames(Dictionary<ushort, string> doIdToExtractedClassicChartSourceXml)
		{
			var doIdToStarterDo = new Dictionary<ushort, string>();

			foreach (var pair in doIdToExtractedClassicChartSourceXml)
			{
				ushort doId = pair.Key;

				if (DccClassicSourceHelper.TryGetDoNameFromSourceFile(pair.Value, out var doName))
				{
					doIdToStarterDo.Add(doId, doName);
				}
			}

			return doIdToStarterDo;
		}

		private string GetActualDriveObjectNameForStarterUpload(UDriveObject uDriveObject, Dictionary<ushort, string> doIdToActualDriveObjectName)
		{
			if (doIdToActualDriveObjectName.TryGetValue(uDriveObject.DriveObjectId, out var result))
			{
				return result;
			}

			return uDriveObject.Name;
		}

		private bool AreStarterChartSourcesMissing(List<string> allStarterChartSourcePaths)
		{
			if (allStarterChartSourcePaths.Count == 0)
			{
				FeedbackMessageHandler.ShowGroupMessage(WorkingContext, new SinamicsResult(SinamicsResultCode.ClassicUpload_Warning_SourceMissing).GetFeedbackInfo(WorkingContext), true);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Deletes the chart container of every listed drive object that has one, regardless of
		/// whether that drive object took part in the failed import.
		/// </summary>
		private void RollbackUploadedDccCharts(List<UDriveObject> uDriveObjects)
		{
			foreach (UDriveObject uDriveObject in uDriveObjects)
			{
				if (uDriveObject.IsChartContainerAvailable(WorkingContext))
				{
					var chartContainer = uDriveObject.GetUResource(WorkingContext);
					chartContainer.Delete();
				}
			}
    	}

		private UDevice GetUDevice(TiaCoreObject mainNonProgrammableTarget)
		{
			var uMainNonProgrammableTarget = new UMainNonProgramableTarget(mainNonProgrammableTarget);
			var device = uMainNonProgrammableTarget.GetDevice();

			return device;
		}

		private bool IsDccSupported(TiaCoreObject cuCoreObject)
		{
			var dccChartDoPartManager = new DccChartDoPartManager(WorkingContext, cuCoreObject);
			return dccChartDoPartManager.IsDccSupported();
		}

		/// <summary>
		/// Stores the pair under the target reached from the sink pin's drive object; Add throws if
		/// the same sink pin is recorded twice for that target.
		/// </summary>
		private void RegisterConnectionForRestoration(object sender, ConnectionEventArgs e)
		{
			UBlockPin sinkPin = e.SinkPin;
			UBlockPin sourcePin = e.SourcePin;

			var targetDevice = sinkPin.URootChart.UChartContainer.DriveObject.MainNonProgrammableTargetData;

			GlobalPinPinReferencesToRestoreAsBico(targetDevice).Add(sinkPin, sourcePin);
		}

		/// <summary>
		/// Both pins must map to parameter identifiers before a sink and source reference can be
		/// built on their drive objects and connected. If either lookup fails, an import error
		/// naming the full chart, block and pin path of both ends is shown and the pair is skipped.
		/// </summary>
		private void RestoreGlobalPinPinReferences(TiaCoreObject mnpt)
		{
			var tuMNPT = new UMainNonProgramableTarget(mnpt);
			var bicoService = Utilities.GetDriveObjectService<IDccBicoServerAdapter>(tuMNPT.GetDevice().GetControlUnit().CoreObject, WorkingContext);

			DccParameterIdentifier sinkParamId;
			DccParameterIdentifier sourceParamId;
			foreach (KeyValuePair<UBlockPin, UBlockPin> connPair in GlobalPinPinReferencesToRestoreAsBico(mnpt))
			{
				UBlockPin sinkPin = connPair.Key;
				UBlockPin sourcePin = connPair.Value;

				var sinkSignId = ParameterHandler.GetParameterIdentifier(sinkPin);
				if (sinkSignId.HasValue)
				{
					sinkParamId = sinkSignId.Value;
					var sourceSignId = ParameterHandler.GetParameterIdentifier(sourcePin);
					if (sourceSignId.HasValue)
					{
						sourceParamId = sourceSignId.Value;

						DccParameterReference sink = bicoService.DccBicoReferenceFactory.CreateBicoSinkReference(sinkPin.DriveObject.CoreObject, sinkParamId);
						DccBicoSourceReference source = bicoService.DccBicoReferenceFactory.CreateBicoSourceReference(sourcePin.DriveObject.CoreObject, sourceParamId);
						bicoService.SetConnection(sink, source);
					}
					else
					{
						FeedbackMessageHandler.ShowSingleMessage(WorkingContext, SinamicsResultCode.Import_Error, new[] { $"Original connection {sourcePin.UChart.DriveObject.Name}/{sourcePin.UChart.Name}/{sourcePin.Block.Name}.{sourcePin.Name} -> {sinkPin.UChart.DriveObject.Name}/{sinkPin.UChart.Name}/{sinkPin.Block.Name}.{sinkPin.Name} failed to be transformed into a global BICO connection." });
					}
				}
				else
				{
					FeedbackMessageHandler.ShowSingleMessage(WorkingContext, SinamicsResultCode.Import_Error, new[] { $"Original connection {sourcePin.UChart.DriveObject.Name}/{sourcePin.UChart.Name}/{sourcePin.Block.Name}.{sourcePin.Name} -> {sinkPin.UChart.DriveObject.Name}/{sinkPin.UChart.Name}/{sinkPin.Block.Name}.{sinkPin.Name} failed to be transformed into a global BICO connection." });
				}
			}
		}

		/// <summary>
		/// Shared across all targets; a second DisableBicoNotifications call replaces the stored
		/// controller.
		/// </summary>
		private ISdrNotificationController m_bicoNotiHandlerToToggle;
        /// <summary>
        /// Per-target bookkeeping, created by InitUpload and removed by DisposeCheckBeforeUpload.
        /// </summary>
        private readonly Dictionary<TiaCoreObject, DccUploadState> m_UploadInfo = new Dictionary<TiaCoreObject, DccUploadState>();
        /// <summary>
        /// Per-target upload context, created by InitUpload and removed by PostParameterUpload or
        /// DisposeCheckBeforeUpload.
        /// </summary>
        private readonly Dictionary<TiaCoreObject, DccUploadProcessContextData> m_ProcessContext = new Dictionary<TiaCoreObject, DccUploadProcessContextData>();
    }
}
