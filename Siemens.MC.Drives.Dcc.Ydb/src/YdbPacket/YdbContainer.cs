/*
 * Holds one YDB packet as a header, a header extension, an optional system header, an ordered list
 * of data sections and a trailer, and serves both to read a packet and to build one. The stream
 * constructor reads these parts in that order, while the parts constructor takes ready-made parts
 * and leaves the section list to be filled by the request methods, each of which appends at most
 * one data section of service requests. GetBytes serializes every part in the same order after
 * storing the packet size in the header; the flag overload writes only the system header as body,
 * compressed when its size falls in a set range. The Analyse methods walk the stored sections and
 * decode each service request according to its section's data id, throwing ArgumentException for
 * ids not accepted for that file kind.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Stream;
using Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType;
using Siemens.MC.Drives.Dcc.Ydb.Tools;

using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Utilities;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket
{
    /// <summary>
    /// YDB CFO Packet Content Type
    /// </summary>
    internal class YdbContainer
    {
        /// <summary>
        /// Inclusive lower bound on the system header byte count for compression in GetBytes(out
        /// flag): 511 bytes stay raw, 512 bytes are compressed.
        /// </summary>
        private const int s_ZipSizeLow = 512;
        /// <summary>
        /// Exclusive upper bound for the same check, so a body of exactly this many bytes or more
        /// is written raw.
        /// </summary>
        private const int s_ZipSizeHigh = 1000000000;
        private readonly YdbHeader m_YdbHeader;
        private readonly YdbHeaderExtension m_YdbHeaderExtension;
        /// <summary>
        /// Can be null when built through the parts constructor; GenerateYdb and GetBytes(out flag)
        /// skip it in that case.
        /// </summary>
        private readonly YdbSysHeader m_YdbSysHeader;
        private readonly YdbTrailer m_YdbTrailer;
        /// <summary>
        /// Sections in the order they are written and analysed; filled by ReadDataSections when
        /// reading or by AddDataSection when building.
        /// </summary>
        private readonly List<YdbDataSection> m_YdbDataSection;

        public YdbHeaderExtension YdbHeaderExtension
        {
            get { return m_YdbHeaderExtension; } 
        }

        public YdbSysHeader YdbSysHeader
        {
            get { return m_YdbSysHeader; } 
        }
        
        public YdbTrailer YdbTrailer
        {
            get { return m_YdbTrailer; } 
        }

        public YdbHeader YdbHeader
        {
            get { return m_YdbHeader; }
        } 

        #region "Ctor"

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stream">YdbStream</param>
        /// <param name="type">YdbFileType type</param>
        public YdbContainer(YdbStream stream, YdbFileType type)
        {
            // Created first so that file types outside the four cases below keep an empty list
            // instead of null, which the Analyse methods and GenerateYdb can still enumerate.
            m_YdbDataSection = new List<YdbDataSection>();
            
            // Read packet headers regardless of KDLZIP or not
            m_YdbHeader = new YdbHeader(stream);
            m_YdbHeaderExtension = new YdbHeaderExtension(stream);
            m_YdbSysHeader = new YdbSysHeader(stream);

            // Read rest (packet body) - no unzips necessary here anymore as seperate regions get zipped when writing.

            #region "No unzips necessary anymore"
            switch (type)
            {
                case YdbFileType.Activate:
                	m_YdbDataSection = ReadDataSections(stream);
					break;
                case YdbFileType.Groups:
					m_YdbDataSection = ReadDataSections(stream);
					break;
                case YdbFileType.Create:
					m_YdbDataSection = ReadDataSections(stream);
					break;
                case YdbFileType.Connect:
					m_YdbDataSection = ReadDataSections(stream);
					break;
            }
            #endregion

            // Read packet trailer regardless of KDLZIP or not
            m_YdbTrailer = new YdbTrailer(stream);
        }

        /// <summary>
        /// Build path: starts with no data sections, which the request methods add before GetBytes;
        /// the given parts are stored as references and written later as they are at that time.
        /// </summary>
        public YdbContainer(YdbHeader head, YdbHeaderExtension headExt, YdbSysHeader sysHeader, YdbTrailer trailer)
        {
            m_YdbDataSection = new List<YdbDataSection>();
            m_YdbHeader = head;
            m_YdbHeaderExtension = headExt;
            m_YdbSysHeader = sysHeader;
            m_YdbTrailer = trailer;
        }

        #endregion

        #region "Public"

        /// <summary>
        /// Sections are appended at the end, so the order of request calls is the order in the
        /// serialized packet.
        /// </summary>
        public void AddDataSection(YdbDataSection ds)
        {
            m_YdbDataSection.Add(ds);
        }

        /// <summary>
        /// Calculates the length (without KDLZIP) and returns a byte array
        /// </summary>
        public byte[] GetBytes()
        {
            // GetLength serializes the whole packet once to measure it; the measured size, header
            // and trailer included, is then stored in the header and the packet is serialized a
            // second time so the returned bytes carry it.
            uint length = GetLength();
            m_YdbHeader.Length = length;
            return GenerateYdb();
        }

        /// <summary>
        /// Returns a byte array (with KDLZIP if size large enough)
        /// </summary>
        public byte[] GetBytes(out ushort flag)
        {
            // The body here is the system header alone, when present; the data sections are
            // written only by GenerateYdb. The capacity of 100 is only a starting size and the
            // memory stream grows as needed.
            YdbStream stream = new YdbStream(new MemoryStream(100));

            if (m_YdbSysHeader != null)
            {
                m_YdbSysHeader.Write(stream);
            }

            byte[] bytes = stream.GetBytes();

            // Example: a 400-byte system header stays raw and gives flag 0x0002; a 2000-byte one
            // is compressed and gives flag 0x0010; a null system header gives 0 bytes and flag
            // 0x0002.
            if (bytes.Length >= s_ZipSizeLow && bytes.Length < s_ZipSizeHigh)
            {
                bytes = YdbTools.Compress(bytes);
                flag = 0x0010;
            }
            else
            {
                flag = 0x0002;
            }

            // The header length is the body size after any compression plus 30; a compressed body
            // of 700 bytes gives 730.
            m_YdbHeader.Length = (uint)bytes.Length + 30;

            YdbStream finalStream = new YdbStream(new MemoryStream(100));

            m_YdbHeader.Write(finalStream);
            m_YdbHeaderExtension.Write(finalStream);
            // Only a compressed body is preceded by its compressed byte count; a raw body follows
            // the header extension directly.
            if (flag == 0x0010)
            {
                finalStream.Write(bytes.Length);
            }
            finalStream.Write(bytes);
            m_YdbTrailer.Write(finalStream);

            return finalStream.GetBytes();
        }

        /// <summary>
        /// Analyses the GroupsData
        /// </summary>
        /// <param name="doId">Return value with DistributedObjectId</param>
        /// <param name="chartId">Return value with ChartId</param>
        /// <param name="packageTypes">Return value with UmcVersionStamps</param>
        /// <returns>List(RuntimeGroup)</returns>
        public List<RuntimeGroup> AnalyseGroupsDataSections(out byte? doId, out byte? chartId, out IList<UmcVersionStamp> packageTypes)
        {
            // Outputs default to an empty group list, empty package types and null ids, which is
            // what the caller gets when no matching section is present.
            List<RuntimeGroup> rtGroup = new List<RuntimeGroup>();
            packageTypes = new List<UmcVersionStamp>();
            doId = null;
            chartId = null;

            // Each request is decoded by its section's DataId, not by its own service type. A
            // section with no requests never enters the switch, so even a forbidden id only throws
            // when its section holds at least one request.
            foreach(var ds in m_YdbDataSection)
            {
                foreach(var srq in ds.YdbServRequest)
                {
                    switch(ds.DataId)
                    {
                        case DataIdType.Activate:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_ACTIVATE dataId cannot be in GROUPS.YDB!");
                        case DataIdType.AnnounceDeltaServices:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_ANNOUNCEDELTASERVICES dataId in GROUPS.YDB not yet implemented!");
                        case DataIdType.AnnounceRootPlan:
                            // With several announce requests the last one decoded sets doId and
                            // chartId.
                            RequestAnnounceRootChart annRootChart = new RequestAnnounceRootChart(srq.GetRequest());
                            doId = annRootChart.DoId;
                            chartId = annRootChart.ChartId;
                            break;
                        case DataIdType.ConfigCfo:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CONFIGCFO dataId cannot be in GROUPS.YDB!");
                        case DataIdType.ConfigCfoExecution:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CONFIGCFOEXECUTION dataId cannot be in GROUPS.YDB!");
                        case DataIdType.ConfigCfoName:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CONFIGCFONAME dataId cannot be in GROUPS.YDB!");
                        case DataIdType.ConnectCfoPin:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CONNECTCFOPIN dataId cannot be in GROUPS.YDB!");
                        case DataIdType.ConnectCfoPinParameter:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CONNECTCFOPINPARAMETER dataId cannot be in GROUPS.YDB!");
                        case DataIdType.CreateCfo:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CREATECFO dataId cannot be in GROUPS.YDB!");
                        case DataIdType.CreateExecGroup:
                            // Each CreateExecGroup request yields one runtime group, added in the
                            // order the requests are stored.
                            RequestCreateExecutionGroup createGroup = new RequestCreateExecutionGroup(srq.GetRequest());
                            rtGroup.Add(createGroup.RuntimeGroup);
                            break;
                        case DataIdType.DestroyCfo:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_DESTROYCFO dataId cannot be in GROUPS.YDB!");
                        case DataIdType.DestroyExecGroup:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_DESTROYEXECGROUP dataId in GROUPS.YDB not yet implemented!");
                        case DataIdType.DisconnectCfoPin:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_DISCONNECTCFOPIN dataId cannot be in GROUPS.YDB!");
                        case DataIdType.DisconnectCfoPinParameter:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_DISCONNECTCFOPINPARAMETER dataId cannot be in GROUPS.YDB!");
                        case DataIdType.GetDccYdbInfo:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_GETDCCYDBINFO dataId cannot be in GROUPS.YDB!");
                        case DataIdType.LoadPackageTypes:
                            RequestLoadPackageTypes loadTypes = new RequestLoadPackageTypes(srq.GetRequest());
                            // A later LoadPackageTypes request replaces the list from an earlier
                            // one rather than merging with it.
                            packageTypes = loadTypes.PackageTypes;
                            break;
                        case DataIdType.LoadRootPlanInfo:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_LOADROOTPLANINFO dataId cannot be in GROUPS.YDB!");
                        case DataIdType.XxxYdbDataIdReserved:
                            throw new System.ArgumentException("XXX_YDB_DATA_ID_RESERVED dataId cannot be in GROUPS.YDB!");
                        // A summary header section read from a stream carries raw bytes and no
                        // requests, so this case is normally not even reached.
                        case DataIdType.SummaryHeaderId:
                            // nothing to do here
                            break;
                        // Any id not listed above ends the analysis, with the numeric or named id
                        // in the message.
                        default:
                            throw new System.ArgumentException("Unknown dataId (" + ds.DataId.ToString() + ") cannot be in GROUPS.YDB!");
                    }
                }
            }

            return rtGroup;
        }
        
        /// <summary>
        /// Analyses the CreateData
        /// </summary>
        /// <param name="runtimeGroups">List with ExecutionGroups</param>
        /// <param name="libraries">List with DcbLibraries (must be valid!) to check if the actual DCB is allowed.</param>
        /// <param name="additionalInfo">Return chartdata</param>
        /// <returns>List(Block)</returns>
        public IList<Block> AnalyseCreateDataSections(IList<RuntimeGroup> runtimeGroups, IList<DcbLibrary> libraries, out byte[] additionalInfo)
        {
            // packageTypes stays null until a LoadPackageTypes section is decoded, and each
            // ConfigCfo receives its value at that point, so section order matters. A CreateCfo
            // section must also come before the ConfigCfo for the same instance, because
            // configuration looks the block up in the list built so far.
            IList<UmcVersionStamp> packageTypes = null;
            IList<Block> blocks = new List<Block>();
            additionalInfo = null;

            foreach (var ds in m_YdbDataSection)
            {
                foreach(var srq in ds.YdbServRequest)
                {
                    switch(ds.DataId)
                    {
                        case DataIdType.AnnounceRootPlan:
                            RequestAnnounceRootChart annRootChart = new RequestAnnounceRootChart(srq.GetRequest());
                            byte doId = annRootChart.DoId;
                            byte chartId = annRootChart.ChartId;
                            // The announced ids are decoded but do not reach the result of this
                            // method.
                            DummyFunctionForSQ.DoNothing(doId, chartId);
                            break;
                        case DataIdType.ConfigCfo:
                            // The decoder receives the libraries, the blocks created so far and
                            // the current package types.
                            RequestConfigCfo configCfo = new RequestConfigCfo(srq.GetRequest(), libraries, blocks, packageTypes);
                            Block actualBlock = null;
                            // Linear search by InstanceId; with duplicate instance ids the first
                            // block created wins.
                            foreach (var currentBlock in blocks)
                            {
                                if (currentBlock.InstanceId == configCfo.InstanceId)
                                {
                                    actualBlock = currentBlock;
                                    break;
                                }
                            }

                            // A ConfigCfo for an instance that no earlier CreateCfo produced stops
                            // the whole analysis.
                            if (actualBlock == null)
                            {
                                throw new ObjectNullException("actualBlock", "Object is null");
                            }

                            // The block is given the runtime group whose instance id the request
                            // names. Without such a group the block keeps the group it already has.
                            RuntimeGroup actualGroup = runtimeGroups.FirstOrDefault(group => group.RuntimeGroupInstance.InstanceId == configCfo.RuntimeGroupInstanceId);
                            if (actualGroup != null)
                            {
                                actualBlock.RuntimeGroup = actualGroup;
                            }

                            // Because every connection creates a ConfigCfo with the changed pins, it is possible, that 
                            // a pin or parameter is added twice. Because of this, we clear the actual pin and parameter collection and
                            // add all of them again.
                            actualBlock.Pins.Clear();
                            actualBlock.Pins.AddRange(configCfo.Pins);
                            // The predecessor is overwritten on every ConfigCfo, so the last
                            // request for a block decides it.
                            actualBlock.PredecessorInstanceId = configCfo.PredecessorInstanceId;
                            break;
                        case DataIdType.CreateCfo:
                            RequestCreateCfo createCfo = new RequestCreateCfo(srq.GetRequest());
                            // Blocks are kept in request order; duplicate instance ids are not
                            // checked here.
                            blocks.Add(createCfo.Block);
                            break;
                        case DataIdType.LoadPackageTypes:
                            RequestLoadPackageTypes loadTypes = new RequestLoadPackageTypes(srq.GetRequest());
                            packageTypes = loadTypes.PackageTypes;
                            DummyFunctionForSQ.DoNothing(packageTypes);
                            break;
                        case DataIdType.SummaryHeaderId:
                            // nothing to do here
                            break;
                        default:
                            // Connect, destroy, activate and every other id not listed are
                            // rejected for CREATE files.
                            throw new System.ArgumentException("DataId (" + ds.DataId.ToString() + ") cannot be in CREATE.YDB (or not implemented yet!");
                    }
                }

                // Checked once per section, after its requests; when several summary sections
                // carry raw data, the last one supplies additionalInfo, and GetRawData hands out a
                // copy.
                if (ds.DataId == DataIdType.SummaryHeaderId && ds.RawDataIsAvailable())
                {
                    additionalInfo = ds.GetRawData();
                }
            }

            return blocks;
        }

        /// <summary>
        /// Analyses the ConnectData
        /// </summary>
        /// <param name="chartName">Return value for ChartName</param>
        /// <param name="chartGuid">Return value for ChartGuid</param>
        /// <param name="connections">Return value for Connections</param>
        /// <param name="parameters">Return value for PinParameters</param>
        public void AnalyseConnectDataSections(out string chartName, out System.Guid? chartGuid, out List<Connection> connections, out List<PinParameter> parameters)
        {
            // Outputs default to null name and guid and empty lists when no matching section is
            // present.
            chartGuid = null;
            chartName = null;
            connections = new List<Connection>();
            parameters = new List<PinParameter>();

            foreach(var ds in m_YdbDataSection)
            {
                foreach(var srq in ds.YdbServRequest)
                {
                    switch(ds.DataId)
                    {
                        case DataIdType.Activate:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_ACTIVATE dataId cannot be in CONNECT.YDB!");
                        case DataIdType.AnnounceDeltaServices:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_ANNOUNCEDELTASERVICES dataId in CONNECT.YDB not yet implemented!");
                        case DataIdType.AnnounceRootPlan:
                            RequestAnnounceRootChart annRootChart = new RequestAnnounceRootChart(srq.GetRequest());
                            byte doId = annRootChart.DoId;
                            byte chartId = annRootChart.ChartId;
                            DummyFunctionForSQ.DoNothing(doId, chartId);
                            break;
                        case DataIdType.ConfigCfo:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CONFIGCFO dataId cannot be in CONNECT.YDB!");
                        case DataIdType.ConfigCfoExecution:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CONFIGCFOEXECUTION dataId cannot be in CONNECT.YDB!");
                        case DataIdType.ConfigCfoName:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CONFIGCFONAME dataId cannot be in CONNECT.YDB!");
                        case DataIdType.ConnectCfoPin:
                            RequestConnectCfoPin connPin = new RequestConnectCfoPin(srq.GetRequest());
                            // Each ConnectCfoPin request becomes one Connection from its source to
                            // its destination address, in stored order.
                            connections.Add(new Connection(connPin.SrcAddress, connPin.DstAddress));
                            break;
                        case DataIdType.ConnectCfoPinParameter:
                            RequestConnectCfoPinParameter connParam = new RequestConnectCfoPinParameter(srq.GetRequest());
                            parameters.Add(connParam.PinParameter);
                            break;
                        case DataIdType.CreateCfo:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CREATECFO dataId cannot be in CONNECT.YDB!");
                        case DataIdType.CreateExecGroup:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_CREATEEXECGROUP dataId cannot be in CONNECT.YDB!");
                        case DataIdType.DestroyCfo:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_DESTROYCFO dataId cannot be in CONNECT.YDB!");
                        case DataIdType.DestroyExecGroup:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_DESTROYEXECGROUP dataId cannot be in CONNECT.YDB!");
                        case DataIdType.DisconnectCfoPin:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_DISCONNECTCFOPIN dataId in CONNECT.YDB not yet implemented!");
                        case DataIdType.DisconnectCfoPinParameter:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_DISCONNECTCFOPINPARAMETER dataId in CONNECT.YDB not yet implemented!");
                        case DataIdType.GetDccYdbInfo:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_GETDCCYDBINFO dataId cannot be in CONNECT.YDB!");
                        case DataIdType.LoadPackageTypes:
                            throw new System.ArgumentException("DCC_YDB_DATA_ID_LOADPACKAGETYPES dataId cannot be in CONNECT.YDB!");
                        case DataIdType.LoadRootPlanInfo:
                            // With several LoadRootPlanInfo requests the last one sets both name
                            // and guid.
                            RequestRootChartInfo rootInfo = new RequestRootChartInfo(srq.GetRequest());
                            chartGuid = rootInfo.ChartGuid;
                            chartName = rootInfo.ChartName;
                            break;
                        // Reserved sections, which AdditionalInfo uses for chart data, are
                        // accepted and ignored here.
                        case DataIdType.XxxYdbDataIdReserved:
                            // nothing to do here
                            break;
                        case DataIdType.SummaryHeaderId:
                            // nothing to do here
                            break;
                        default:
                            throw new System.ArgumentException("Unknown dataId (" + ds.DataId.ToString() + ") cannot be in CONNECT.YDB!");
                    }
                }
            }
        }
        
        /// <summary>
        /// Request: Create new chart instance.
        /// </summary>
        /// <param name="ydbType">Ydb file type</param>
        /// <param name="doId">Distributed object id</param>
        /// <param name="chartId">Chart id</param>
        public void AnnounceRootChart(YdbSubType ydbType, byte doId, byte chartId)
        {
            // Single-request builders like this one use the YDB sub type value itself as the
            // service handle and wrap the request in a section of its own.
            RequestAnnounceRootChart req = new RequestAnnounceRootChart(doId, chartId);
            var srq = new YdbServiceRequest((uint)ydbType, ServiceRequestType.AnnounceRootPlan, req.GetBytes());
            var ds = new YdbDataSection(DataIdType.AnnounceRootPlan, srq);
            AddDataSection(ds);
        }
        
        /// <summary>
        /// Request: Load package types. 
        /// </summary>
        /// <param name="ydbType">Ydb file type</param>
        /// <param name="packages">UmcVersionStamps</param>
        public void LoadPackageTypes(YdbSubType ydbType, IList<UmcVersionStamp> packages)
        {
            RequestLoadPackageTypes req = new RequestLoadPackageTypes(packages);
            var srq = new YdbServiceRequest((uint)ydbType, ServiceRequestType.LoadPackageTypes, req.GetBytes());
            var ds = new YdbDataSection(DataIdType.LoadPackageTypes, srq);
            AddDataSection(ds);
        }
        
        /// <summary>
        /// Request: Create new RuntimeGroup.
        /// </summary>
        /// <param name="ydbType">Ydb file type</param>
        /// <param name="runtimeGroup">RuntimeGroup</param>
        public void CreateExecutionGroup(YdbSubType ydbType, RuntimeGroup runtimeGroup)
        {
            RequestCreateExecutionGroup req = new RequestCreateExecutionGroup(runtimeGroup);
            var srq = new YdbServiceRequest((uint)ydbType, ServiceRequestType.CreateExecGroup, req.GetBytes());
            var ds = new YdbDataSection(DataIdType.CreateExecGroup, srq);
            AddDataSection(ds);
        }
        
        /// <summary>
        /// Request: Create blocks.
        /// </summary>
        /// <param name="blocks">List with Blocks that should be created.</param>
        public void CreateCfoList(IList<Block> blocks)
        {
            // An empty list adds no section at all rather than an empty one.
            if (blocks.Count == 0)
            {
                return;
            }

            List<YdbServiceRequest> lsrq = new List<YdbServiceRequest>();

            for (int i = 0; i < blocks.Count; i++)
            {
                RequestCreateCfo req = new RequestCreateCfo(blocks[i]);
                // The handle is the block's InstanceId unchanged, and all requests share a single
                // CreateCfo section.
                YdbServiceRequest srq = new YdbServiceRequest(GetServiceHandle(blocks[i].InstanceId), ServiceRequestType.CreateCfo, req.GetBytes());
                lsrq.Add(srq);
            }

            YdbDataSection ds = new YdbDataSection(DataIdType.CreateCfo, lsrq);
            AddDataSection(ds);
        }
        
        /// <summary>
        /// Request: Updates blocks.
        /// </summary>
        /// <param name="blocks">List with Blocks that should be updated.</param>
        public void ConfigureCfoList(IList<Block> blocks)
        {
            if (blocks.Count == 0)
            {
                return;
            }

            List<YdbServiceRequest> lsrq = new List<YdbServiceRequest>();

            foreach (var block in blocks)
            {
                // Each block needs a RuntimeGroup with a RuntimeGroupInstance, since its instance
                // id is read here without a null check.
                RequestConfigCfo req = new RequestConfigCfo(block.InstanceId, block.RuntimeGroup.RuntimeGroupInstance.InstanceId, block.PredecessorInstanceId, block.Pins);
                YdbServiceRequest srq = new YdbServiceRequest(GetServiceHandle(block.InstanceId), ServiceRequestType.ConfigCfo, req.GetBytes());
                lsrq.Add(srq);
            }

            YdbDataSection ds = new YdbDataSection(DataIdType.ConfigCfo, lsrq);
            AddDataSection(ds);
        }
        
        /// <summary>
        /// Request: Load root chart information. 
        /// </summary>
        /// <param name="ydbType">Ydb file type</param>
		/// <param name="chartName">Root chart name</param>
		/// <param name="chartGuid">Root chart guid</param>
        public void LoadRootChartInfo(YdbSubType ydbType, string chartName, System.Guid chartGuid)
        {
            RequestRootChartInfo req = new RequestRootChartInfo(chartName, chartGuid);
            var srq = new YdbServiceRequest((uint)ydbType, ServiceRequestType.LoadRootPlanInfo, req.GetBytes());
            YdbDataSection ds = new YdbDataSection(DataIdType.LoadRootPlanInfo, srq);
            AddDataSection(ds);
        }
        
        /// <summary>
        /// Request: Create connection(s) between two pins.
        /// </summary>
        /// <param name="connList">List with connections.</param>
        public void ConnectCfoList(IList<Connection> connList)
        {
            if (connList.Count == 0)
            {
                return;
            }

            List<YdbServiceRequest> lsrq = new List<YdbServiceRequest>();

            foreach (var conn in connList)
            {
                RequestConnectCfoPin req = new RequestConnectCfoPin(conn);
                // The handle comes from the connection's InPin through the GlobalPinId overload,
                // which packs pin id and instance id.
                YdbServiceRequest srq = new YdbServiceRequest(GetServiceHandle(conn.InPin), ServiceRequestType.ConnectCfoPin, req.GetBytes());
                lsrq.Add(srq);
            }

            YdbDataSection ds = new YdbDataSection(DataIdType.ConnectCfoPin, lsrq);
            AddDataSection(ds);
        }
        
        /// <summary>
        /// Request: Set a pin parameter.
        /// </summary>
        /// <param name="parameters">List with PinParameters.</param>
        public void ConnectParameterList(IList<PinParameter> parameters)
        {
            if (parameters.Count == 0)
            {
                return;
            }

            List<YdbServiceRequest> lsrq = new List<YdbServiceRequest>();

            foreach (var param in parameters)
            {
                RequestConnectCfoPinParameter req = new RequestConnectCfoPinParameter(param);
                // The handle carries the parameter number in its upper 16 bits; see the
                // two-argument GetServiceHandle.
                YdbServiceRequest srq = new YdbServiceRequest(GetServiceHandle(param.Pin, param.ParameterNumber), ServiceRequestType.ConnectCfoPinParameter, req.GetBytes());
                lsrq.Add(srq);
            }

            YdbDataSection ds = new YdbDataSection(DataIdType.ConnectCfoPinParameter, lsrq);
            AddDataSection(ds);
        }
        
        /// <summary>
        /// Request: Create/Initiate/Connect DCC RuntimeGroups
        /// </summary>
        /// <param name="ydbType">Ydb file type</param>
        public void ActivateRuntimeGroups(YdbSubType ydbType)
        {
            // The activate request is always built with the value 0.
            RequestDccActivate req = new RequestDccActivate(0);
            var srq = new YdbServiceRequest((uint)ydbType, ServiceRequestType.Activate, req.GetBytes());
            var ds = new YdbDataSection(DataIdType.Activate, srq);
            AddDataSection(ds);
        }
        
        /// <summary>
        /// Request: Add an empty summary header.
        /// </summary>
        public void CreateSummaryHeader()
        {
            // The section has no requests and no raw data, so it is written with a data length of
            // 0; ReadDataSections stops after this id, so it ends the section list when the packet
            // is read back.
            var ds = new YdbDataSection(DataIdType.SummaryHeaderId);
            AddDataSection(ds);
        }

        /// <summary>
        /// Appends additional information to the YDB
        /// </summary>
        /// <param name="chart">Chart</param>
        public void AdditionalInfo(Chart chart)
        {
            // Nothing is added when the chart reports no additional info; otherwise the chart data
            // goes in as raw bytes of a reserved section.
            if (chart.IsAdditionalInfoAvailable())
            {
                var ds = new YdbDataSection(DataIdType.XxxYdbDataIdReserved, chart.GetAdditionalInfo());
                AddDataSection(ds);
            }
        }
        #endregion

        #region "Private"
        private uint GetLength()
        {
            // Measures by serializing the full packet once, so its cost equals that of
            // GenerateYdb.
            return (uint)GenerateYdb().Length;
        }

        private byte[] GenerateYdb()
        {
            // Written in the same order the stream constructor reads the parts.
            YdbStream stream = new YdbStream(new MemoryStream(100));

            m_YdbHeader.Write(stream);
            m_YdbHeaderExtension.Write(stream);
            if (m_YdbSysHeader != null)
            {
                m_YdbSysHeader.Write(stream);
            }

			foreach (var dataSection in m_YdbDataSection)
			{
				// Each section recomputes its DataLength while being serialized.
				stream.Write (dataSection.GetBytes ());
			}

			m_YdbTrailer.Write(stream);   
            
            return stream.GetBytes();
        }
      
        /// <summary>
        /// Reads a list of DataSections from a YdbStream
        /// </summary>
        /// <param name="stream">YdbStream</param>
        /// <returns>DataSections</returns>
        private List<YdbDataSection> ReadDataSections(YdbStream stream)
        {
            // Reads until the stream ends or until a summary header section has been read; that
            // section is kept in the list. Example: CreateCfo, ConfigCfo, summary header, trailer
            // gives three sections and leaves the stream at the trailer.
            List<YdbDataSection> ret = new List<YdbDataSection>();

            while (stream.Position < stream.Length)
            {
                YdbDataSection ds;
                stream.GetBytes(out ds);
                ret.Add(ds);
                if(ds.DataId == DataIdType.SummaryHeaderId)
				{
                    break;
				}
            }

            return ret;
        }
        
        /// <summary>
        /// Methos to analyse and perform the different service handle assignments.
        /// </summary>
        /// <param name="instanceId">Instance ID</param>
        /// <returns>Service Handle</returns>
        private uint GetServiceHandle(ushort instanceId)
        {
            // The handle equals the instance id.
            return instanceId;
        }

        /// <summary>
        /// Methos to analyse and perform the different service handle assignments.
        /// </summary>
        /// <param name="instanceId">Instance ID</param>
        /// <returns>Service Handle</returns>
        private uint GetServiceHandle(uint instanceId)
        {
            // Same as the ushort overload: the instance id becomes the handle as it is.
            return instanceId;
        }

        /// <summary>
        /// Methos to analyse and perform the different service handle assignements.
        /// </summary>
        /// <param name="pinId">Global Pin ID</param>
        /// <returns>Service Handle</returns>
        private uint GetServiceHandle(GlobalPinId pinId)
        {
            // Pin id goes into the upper 16 bits and instance id into the lower ones: pin 3 of
            // instance 5 gives 0x00030005. A pin id of 0xffff or more fills the upper half with
            // ones, so instance 5 gives 0xffff0005.
            if (pinId.PinId >= 0x0000ffff)
            {
                return 0xffff0000 | pinId.CfoInstance.InstanceId;
            }
            else
            {
                return pinId.PinId << 16
                       | pinId.CfoInstance.InstanceId;
            }
        }

        /// <summary>
        /// Methos to analyse and perform the different service handle assignements.
        /// </summary>
        /// <param name="pinId">Global Pin ID</param>
        /// <returns>Service Handle</returns>
        private uint GetServiceHandle(GlobalPinId pinId, ushort parameter)
        {
            // The pin does not enter the handle; only the parameter number is shifted into the
            // upper 16 bits with the lower half zero, so parameter 2 gives 0x00020000.
            DummyFunctionForSQ.DoNothing(pinId);
            return (uint)parameter << 16;
        }

        #endregion
    }
}
