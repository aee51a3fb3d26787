using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.NVRamCollisionHandling;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Compile;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.Crypto;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.Ydb;
using Siemens.MC.Drives.Dcc.Ydb.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection
{
    /// <summary>
    /// This class serves as a data manager in KnowHowProtection for a selected
    /// chart on a per charts level.
    /// </summary>
    internal class ChartKhpPersistencyService
    {
        /// <summary>
        /// All persisting methods write into the one chart data object linked to the chart, which
        /// is created on first use. CleanUpPersistence removes it again.
        /// </summary>
        private readonly IWorkingContext m_WorkingContext;
        private readonly UChart m_UChart;
        private readonly ICoreObject m_DriveObjectCoreObject;
        private readonly IDccMessageCollector m_DccMessageCollector;

        internal Guid EncryptionID
        {
            get
            {
                var encryptionIdString = m_UChart.UDccChartData?.ChartSourceDataAttributeSet.EncryptionID;

                // A chart without linked chart data, or with an empty stored ID, reads as
                // Guid.Empty. A non-empty value that is not a valid GUID makes Guid.Parse throw a
                // FormatException.
                return string.IsNullOrEmpty(encryptionIdString) ? default :  Guid.Parse(encryptionIdString);
            }

            set
            {
                // only update encryption id if a new and valid value is provided
                if (value != default(Guid))
                {
                    // When no chart data object is linked yet, the value is silently dropped. This
                    // setter never creates the linked object, unlike the Persist methods.
                    var chartSourceDataAttributeSet = m_UChart.UDccChartData?.ChartSourceDataAttributeSet;
                    if (chartSourceDataAttributeSet != null)
                    {
                        chartSourceDataAttributeSet.EncryptionID = value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Must be set before PersistEncryptedChartData, which stores it as given.
        /// </summary>
        internal EncryptionInformation EncryptionInformation { get; set; }
        internal UChart UChart => m_UChart;

        /// <summary>
        /// uChart must be non-null and have a drive object. Each service gets its own message
        /// collector, so messages from different charts are not mixed.
        /// </summary>
        internal ChartKhpPersistencyService(IWorkingContext workingContext, UChart uChart)
        {
            m_WorkingContext = workingContext;
            m_UChart = uChart;
            m_DriveObjectCoreObject = m_UChart.DriveObject.CoreObject;

            var khpCompileMessagePathFactory = new KhpMessagePathFactory(m_WorkingContext);
            m_DccMessageCollector = new KhpMessageCollector(m_UChart, khpCompileMessagePathFactory);
        }

        /// <summary>
        /// Compiles (generates and compiles code of the chart) 
        /// and persists (stores) the compiled binary code internally in the SCE database.
        /// </summary>
        internal void CompileChartAndPersist()
        {
            if (CompileLogic.PreCompile(m_WorkingContext, m_UChart, m_DccMessageCollector))
            {
                var compileData = CompileLogic.CompileChart(m_UChart, m_DccMessageCollector, m_WorkingContext);
                if (compileData != null && !m_DccMessageCollector.HasError)
                {
                    // An empty compile result counts as success but stores nothing, so a
                    // previously stored result stays untouched.
                    if (compileData.Count != 0)
                    {
                        SaveCompileResultToPersistency(compileData);
                    }

                    return;
                }
            }

            // Every failure path ends here: a failed pre-compile, a null result, or collected
            // errors. Messages are shown before throwing so the collected diagnostics reach the
            // user.
            m_DccMessageCollector.ShowMessages();
            throw new ChartKnowHowProtectionException(
                SinamicsResultCode.ChartKhp_Error_CompileAndPersistSelectedCharts, UChart.Name);
        }

        /// <summary>
        /// Fetches parameter descriptions from current drive object
        /// and persist it internally in the SCE database.
        /// </summary>
        internal void PersistDescriptions()
        {
            try
            {
                var chartParameterDescriptorProvider = new ParameterDescriptionProvider(m_DriveObjectCoreObject, m_UChart.Name, m_WorkingContext);

                SaveDescriptionsToPersistency(chartParameterDescriptorProvider);
            }
            catch (Exception e) when (e.IsException())
            {
                // The original exception is discarded. The caller only gets the result code and
                // the chart name.
                e.EmptyExceptionSink();
                throw new ChartKnowHowProtectionException(
                    SinamicsResultCode.ChartKhp_Error_GetAndPersistParameterDescriptions, m_UChart.Name);
            }
        }

        /// <summary>
        /// Persists libraries internally in the SCE database(DccLibraryInformation).
        /// This is independent of whether the libraries are being used by the chart. 
        /// </summary>
        internal void PersistLibraries()
        {
            try
            {
                SaveLibrariesToPersistency();
            }
            catch (Exception e) when (e.IsException())
            {
                e.EmptyExceptionSink();
                throw new ChartKnowHowProtectionException(SinamicsResultCode.ChartKhp_Error_PersistLibraries, m_UChart.Name);
            }
        }

        /// <summary>
        /// Cleanups persistence created with following persisting methods of this class.
        /// </summary>
        internal void CleanUpPersistence()
        {
            // No-op when no chart data is linked.
            m_UChart.UDccChartData?.Delete();
        }

        /// <summary>
        /// Persists the selected chart as encrypted source code and describing data to the DCCChartData
        /// used as a linked object.
        /// </summary>
        internal void PersistEncryptedChartData()
        {
            try
            {
                var dccChartData = UDccChartData.GetOrCreateLinkedObject(m_UChart);

                dccChartData.PersistChartEncryptionData(EncryptionInformation);
            }
            catch (Exception e) when (e.IsException())
            {
                e.EmptyExceptionSink();
                throw new ChartKnowHowProtectionException(SinamicsResultCode.ChartKhp_Error_ExportSelectedCharts,
                    UChart.Name);
            }
        }

        /// <summary>
        /// Retrieves Encrypted Chart Data (In the form of EncryptionInformation)
        /// </summary>
        internal EncryptionInformation RetrieveEncryptedChartData()
        {
            // Calling this creates the linked chart data object if it is missing. Exceptions are
            // not wrapped here, unlike in the Persist methods.
            return UDccChartData.GetOrCreateLinkedObject(m_UChart).RetrieveChartEncryptionData();
        }

        /// <summary>
        /// Only blocks whose type uses NVRam are hashed, in run sequence order.
        /// </summary>
        internal void PersistNVRamBlockHashes()
        {
            // persist the name of NVRam blocks using a hash as a reference when the overlapping of NVRam blocks from
            // different charts are to be handled in the next deployment
            var nvRamBlocks = m_UChart.UBlocksInRunSequenceOrder
                .Where(uBlock => uBlock.UBlockType.UsesNVRam)
                .Select(nvRamBlock => new FullBlockInstanceNameInfo(nvRamBlock.GetPathString()))
                .Select(fullBlockInstanceNameInfo => fullBlockInstanceNameInfo.GetHash());

           // nvRamBlocks is a deferred LINQ query. Any() runs it once, and the assignment hands
           // over the query rather than a list, so it runs again whenever it is enumerated. With
           // no NVRam blocks, no linked object is created and any previously stored hashes are
           // left as they were.
           if (nvRamBlocks.Any())
            {
                var uDccChartData = UDccChartData.GetOrCreateLinkedObject(m_UChart);
                uDccChartData.NVRamBlockHashes = nvRamBlocks;
            }
        }

        private void SaveLibrariesToPersistency()
        {
            // fetch charts ALL used libraries internally
            var chartsLibrariesInfos = m_UChart.GetChartsLibrariesInfo(false);
            var oaDescriptors = chartsLibrariesInfos.Values;

            var dccChartDataLinkedObject = UDccChartData.GetOrCreateLinkedObject(m_UChart);
            dccChartDataLinkedObject.PersistLibraryInformation(oaDescriptors);

        }

        private void SaveCompileResultToPersistency(Dictionary<string, byte[]> compileResults)
        {
            var uDccChartData = UDccChartData.GetOrCreateLinkedObject(m_UChart);
            var ydbPersistencyContainer = uDccChartData.CompileResult;
            var compileDataPersistency = new ChartContainerCompileDataPersistency(ydbPersistencyContainer);
            CompileLogic.PersistYdbFiles(m_UChart, compileDataPersistency, true, compileResults);
            // Written back through the setter so the filled container is stored even if the getter
            // handed out a copy.
            uDccChartData.CompileResult = ydbPersistencyContainer;
        }

        private void SaveDescriptionsToPersistency(ParameterDescriptionProvider chartParameterDescriptorProvider)
        {
            // fetch the parameter description information internally
            var chartParameterDescriptorDictionary = chartParameterDescriptorProvider.GetDescriptions();

            var dccChartDataLinkedObject = UDccChartData.GetOrCreateLinkedObject(m_UChart);
            dccChartDataLinkedObject.PersistParameterDescriptions(chartParameterDescriptorDictionary);

        }

        /// <summary>
        /// Updates YDB-Code of a target chart with new created chart and DO IDs (at least new chart ID).
        /// This is required to be able to deploy copied chart for a new drive object or at least with a new chart id.
        /// (Charts are cross referencing each other and also refer to the DO ID they are based.)
        /// </summary>
        /// <param name="chartToUpdate">Target chart</param>
        /// <param name="mapOfOldAndNewChartId">Mapping of old and new chart IDs. If not all involved chart IDs are included, they are kept unchanged.</param>
        /// <param name="mapOfOldAndNewDoId">Optional mapping of old and new drive object IDs. If not all involved DO IDs are included, they are kept unchanged.</param>
        internal static bool ChangeChartAndDoIdInCompileData(UChart chartToUpdate, IDictionary<byte, byte> mapOfOldAndNewChartId, IDictionary<byte, byte> mapOfOldAndNewDoId = null)
        {
            // A chart without linked chart data has no compile data to rewrite. It returns false
            // and nothing is changed.
            if (!chartToUpdate.UDccChartData.HasValue)
            {
                return false;
            }

            var uDccChartData = chartToUpdate.UDccChartData.Value;
            // All five YDB files are read before anything is modified.
            var dccActivateYdbBytes = uDccChartData.GetYdbBytes(UDccChartData.YdbFile.ACTIVATE);
            var instStructYdbBytes = uDccChartData.GetYdbBytes(UDccChartData.YdbFile.INST_STRUCT);
            var dccFunctionTriggerYdbBytes = uDccChartData.GetYdbBytes(UDccChartData.YdbFile.GROUPS);
            var dccInstancesDescriptionYdbBytes = uDccChartData.GetYdbBytes(UDccChartData.YdbFile.CREATION);
            var dccInstanceConnectYdbBytes = uDccChartData.GetYdbBytes(UDccChartData.YdbFile.CONNECT);

            // If any used library cannot be resolved in the chart container, this returns false
            // before the stored data is touched.
            if (!GetUsedLibraries(chartToUpdate, out var usedDcbLibraries))
            {
                return false;
            }

            // modify chart and change chart id
            YdbHandler sourceYdbHandler;
            try
            {
                sourceYdbHandler = new YdbHandler(usedDcbLibraries, dccActivateYdbBytes, instStructYdbBytes,
                    dccFunctionTriggerYdbBytes, dccInstancesDescriptionYdbBytes, dccInstanceConnectYdbBytes);

            }
            catch (ObjectNullException)
            {
                // Only ObjectNullException is turned into false. Any other exception from the
                // YdbHandler constructor propagates to the caller.
                return false;
            }

            // IDs are single bytes. IDs missing from a map are kept unchanged.
            ChartIdUpdater.UpdateChartId(sourceYdbHandler.Chart, mapOfOldAndNewChartId);
            DriveObjectIdUpdater.UpdateDriveObjectId(sourceYdbHandler.Chart, mapOfOldAndNewDoId);

            // Regenerates the YDB data from the modified model. Without this, the stored code
            // would still carry the old IDs.
            sourceYdbHandler.CompileAll("CFOCON");

            // A fresh dictionary is filled and assigned, instead of filling the existing
            // CompileResult container as SaveCompileResultToPersistency does.
            var compileResults = new Dictionary<string, byte[]>();
            var ydbPersistencyContainer = compileResults as IDictionary<string, byte[]>;
            var compileDataPersistency = new ChartContainerCompileDataPersistency(ydbPersistencyContainer);
            CompileLogic.PersistYdbFiles(chartToUpdate, compileDataPersistency, true, sourceYdbHandler.CompiledYdbData);

            uDccChartData.CompileResult = compileResults;

            return true;
        }

        private static bool GetUsedLibraries(UChart chartToUpdate, out List<DcbLibrary> usedDcbLibraries)
        {
            // Created up front so the out parameter is never null. On a false result it holds the
            // libraries resolved so far.
            usedDcbLibraries = new List<DcbLibrary>();

            var chartsLibrariesInfos = chartToUpdate.GetChartsLibrariesInfo(false);
            foreach (var lib in chartsLibrariesInfos)
            {

                var libraryMetaInfo = LibraryHelpers.GetLibraryByOaDescriptor(chartToUpdate.UChartContainer,
                    new DcbLibrary(lib.Value).OaDescriptor);
                if (libraryMetaInfo != null)
                {
                    usedDcbLibraries.Add(libraryMetaInfo);
                }
                else
                {
                    // The first unresolved library aborts the lookup.
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Carries a result code plus arguments for its message. The message-only constructors leave
    /// the arguments null and the result code at its default.
    /// </summary>
    [Serializable]
    public class ChartKnowHowProtectionException : Exception
    {
        private readonly SinamicsResultCode m_SinamicsResultCode;
        private readonly string[] m_Arguments;

        /// <summary>
        /// Gets the result code of the exception
        /// </summary>
        public SinamicsResultCode SinamicsResultCode => m_SinamicsResultCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartKnowHowProtectionException"/> class.
        /// </summary>
        /// <param name="sinamicsResultCode">The sinamics result code.</param>
        /// <param name="args">The contextual arguments class for the result code.</param>
        public ChartKnowHowProtectionException(SinamicsResultCode sinamicsResultCode, params string[] args)
        {
            m_SinamicsResultCode = sinamicsResultCode;

            // Passing null explicitly to a params parameter yields a null array. It is replaced by
            // an empty one so GetArguments returns an empty array.
            if (args == null)
            {
                m_Arguments = new string[] { };
                return;
            }

            // The caller's array is stored as is. GetArguments hands out clones, so callers cannot
            // alter the stored array through it.
            m_Arguments = args;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartKnowHowProtectionException"/> class.
        /// </summary>
        public ChartKnowHowProtectionException()
        {
            m_Arguments = new string[] { };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartKnowHowProtectionException"/> class.
        /// </summary>
        /// <param name="message"></param>
        public ChartKnowHowProtectionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartKnowHowProtectionException"/> class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public ChartKnowHowProtectionException(string message, Exception exception) : base(message, exception)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartKnowHowProtectionException"/> class.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="context"></param>
        protected ChartKnowHowProtectionException(
            System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext context)
            : base(serializationInfo, context)
        {
        }

        /// <summary>
        /// Gets the arguments.
        /// </summary>
        public string[] GetArguments() => (string[])m_Arguments?.Clone();
    }
}
