/*
 * Presents the DCC charts of one drive object as a tree of traceable pins, and maps pin names or
 * pin addresses back to trace data. The chart container is navigated to again on every access
 * through the ChartContainer property. GetNextLevel expands one level per call: the container
 * yields its programs, a chart yields its block invocations and subcharts, and a block invocation
 * yields the pins of its linked block. Each node's Payload is the domain object to pass into the
 * next call. ValidatePin resolves a path of names, and LookupPins resolves numeric addresses by
 * scanning blocks in sequence order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Trace
{
    class DccTraceablePinProvider : IDccTraceablePinProvider
    {
        /// <summary>
        /// Type ids are compared with GetObjectType().Id, and RootChartLinkId is the link followed
        /// from a function invocation to the object that is treated as its block.
        /// </summary>
        const int ChartContainerTypeId = 1;
        const int ChartTypeId = 6;
        const int FunctionInvocationPinTypeId = 27;
        const int FunctionInvocationTypeId = 38;
        const int RootChartLinkId = 36501;

        readonly IWorkingContext m_WorkingContext;
        readonly ICoreObject m_DriveObject;
        EventHandler m_DccPinSetChangedEvent;

        private event EventHandler DccPinSetChanged
        {
            add { m_DccPinSetChangedEvent += value; }
            remove { m_DccPinSetChangedEvent -= value; }
        }

        /// <summary>
        /// Navigated to afresh on each read and may be null, so every caller checks the result.
        /// </summary>
        private IDomainObject ChartContainer
        {
            get { return NavigationChartContainer.GetChartContainer(m_WorkingContext, m_DriveObject); }
        }

        public DccTraceablePinProvider(IWorkingContext workingContext, ICoreObject driveObject)
        {
            m_WorkingContext = workingContext;
            m_DriveObject = driveObject;
        }


        public bool IsAvailable()
        {
            // Available only when a container exists and holds at least one chart.
            IDomainObject chartContainer = ChartContainer;
            if (chartContainer != null && new UChartContainer(chartContainer).NumberOfCharts > 0)
            {
                return true;
            }
            return false;
        }

        public IList<DccTraceData> GetNextLevel(object payloadObject)
        {
            IDomainObject containerObject;
            // A null payload starts at the root, the chart container; any other payload must be a
            // domain object from an earlier call.
            if (payloadObject == null)
            {
                containerObject = ChartContainer;
            }
            else
            {
                containerObject = payloadObject as IDomainObject;
                if (containerObject == null)
                {
                    throw new ArgumentException("Payload object is not valid!", "payloadObject");
                }
            }
            IEnumerable<DccTraceData> data = new List<DccTraceData>(0);
            if (containerObject == null || containerObject.IsDeleted)
            {
                // The cast succeeds because data is still the empty List created above; a missing
                // or deleted object gives an empty level.
                return data as IList<DccTraceData>;
            }
            // Any other type id, for example a pin, has no children and falls through to an empty
            // list.
            switch (containerObject.GetObjectType().Id)
            {
                case ChartContainerTypeId:
                    var usProgram = new UChartContainer(containerObject);
                    data = GetTraceData(usProgram.Programs);

                    break;
                case ChartTypeId:
                    var chart = new UChart(containerObject);
                    data = GetTraceData(chart.FbInvocations);
                    // Block invocations are listed before subcharts.
                    data = data.Concat(GetTraceData(chart.SubPrograms));
                    break;
                case FunctionInvocationTypeId:
                    var block = new UBlock(containerObject.GetLinkedObject(RootChartLinkId));
                    data = GetTraceData(block.Pins).ToList();
                    break;

            }
            // GetTraceData is lazy, so ToList forces the enumeration while the objects are still
            // current.
            return data.ToList();
        }

        public IList<string> GetPinPath(object pin)
        {
            var dcDomainObject = pin as IDomainObject;
            if (dcDomainObject == null)
            {
                throw new ArgumentException("Invalid type", "pin");
            }
            // A deleted pin yields an empty path rather than an exception.
            if (dcDomainObject.IsDeleted)
            {
                return new List<string>();
            }
            var block = new UBlockPin(dcDomainObject);
            return block.Path;
        }

        public IDictionary<DccPinAddressData, DccTraceData> LookupPins(IList<DccPinAddressData> pinAddressList)
        {
            var dictTemp = new Dictionary<DccPinAddressData, DccTraceData>();

            ArgumentForSQ.VerifyNotNull(pinAddressList, "pinAddressList");
            // Duplicate addresses are searched only once; later copies are skipped because the key
            // already exists.
            foreach (var pinAddress in pinAddressList)
            {
                if (!dictTemp.ContainsKey(pinAddress))
                {
                    var blockData = BruteForcePinAddressSearch(pinAddress);
                    //if block data is not found or trace data does not exist, add dictionary entry with <Key = pinAddress, Value = null>
                    dictTemp.Add(pinAddress, blockData);
                }
            }
            return dictTemp;
        }

        /// <summary>
        /// Returns false with ChartInstanceDoesNotMatch only when the path has fewer than three
        /// parts; every other failure reports InvalidChartServicePackage. errorText is always null.
        /// </summary>
        public bool ValidatePin(string[] pinPath, acxdatatype dataType, bool isBitEnumerated,
            out TraceablePinProviderErrorLevel errorLevel, out MultiLanguageString errorText)
        {
            errorText = null;
            errorLevel = TraceablePinProviderErrorLevel.Ok;

            IDomainObject chartContainer = ChartContainer;
            if (chartContainer == null || chartContainer.IsDeleted)
            {
                errorText = null;
                errorLevel = TraceablePinProviderErrorLevel.InvalidChartServicePackage;
                return false;
            }

            var pinPathInstance = PinPath.Create(pinPath);
            if (pinPathInstance == null)
            {
                errorText = null;
                errorLevel = TraceablePinProviderErrorLevel.ChartInstanceDoesNotMatch;
                return false;
            }

            IDomainObject program = null; //Root Program
            IDomainObject chart = null;
            IDomainObject block;
            IDomainObject blockPin;

            // The first name is resolved in the container and each later name as a subchart of the
            // previous one. Example: {"Main","Sub","B1","P"} finds Main, then Sub inside Main,
            // then block B1 in Sub, then pin P.
            foreach (string chartName in pinPathInstance.ChartNames)
            {
                if (program == null) //root program
                {
                    var chartContainerModel = new UChartContainer(chartContainer);
                    program = chartContainerModel.GetChartByName(chartName);
                    if (program != null)
                    {
                        continue;
                    }
                    errorLevel = TraceablePinProviderErrorLevel.InvalidChartServicePackage;
                    return false;
                }
                else
                {
                    var parentChartModel = new UChart(program);
                    program = parentChartModel.GetSubChartByName(chartName);
                    if (program != null)
                    {
                        continue;
                    }
                    errorLevel = TraceablePinProviderErrorLevel.InvalidChartServicePackage;
                    return false;
                }
            }
            // PinPath.Create guarantees at least one chart name, and any failed lookup has already
            // returned, so program is not null here.
            chart = program;

            var chartModel = new UChart(chart);
            block = chartModel.GetBlockByName(pinPathInstance.BlockName);
            if (block == null)
            {
                errorLevel = TraceablePinProviderErrorLevel.InvalidChartServicePackage;
                return false;
            }
            var blockModel = new UBlock(block);
            blockPin = blockModel.GetPinByName(pinPathInstance.PinName);
            if (blockPin == null)
            {
                errorLevel = TraceablePinProviderErrorLevel.InvalidChartServicePackage;
                return false;
            }
            var blockPinModel = new UBlockPin(blockPin);
            // The pin must match both the requested trace data type and whether its type is bit
            // enumerated.
            if (blockPinModel.GetTraceDataType() != dataType)
            {
                errorLevel = TraceablePinProviderErrorLevel.InvalidChartServicePackage;
                return false;
            }
            if (isBitEnumerated != DataTypeHelper.IsBitEnumerated(blockPinModel.VariableDataType))
            {
                errorLevel = TraceablePinProviderErrorLevel.InvalidChartServicePackage;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lazily builds one node per object, with its name and itself as payload, and a null input
        /// yields nothing. Block nodes take the linked object's name and are flagged as signal
        /// level. Pins that cannot be traced are skipped, and traceable pins use the pin's own
        /// trace data.
        /// </summary>
        private IEnumerable<DccTraceData> GetTraceData(IEnumerable<IDomainObject> domainObjects)
        {
            if (domainObjects == null)
            {
                yield break;
            }
            foreach (var objectEntry in domainObjects)
            {
                DccTraceData data = new DccTraceData();
                data.Name = objectEntry.Name;
                data.Icon = null;
                data.Payload = objectEntry;

                switch (objectEntry.GetObjectType().Id)
                {
                    case ChartTypeId: //Chart
                        {
                            data.Name = objectEntry.Name;
                            break;
                        }
                    case FunctionInvocationTypeId: //Block
                        {
                            var uBlock = objectEntry.GetLinkedObject(RootChartLinkId);
                            data.Name = uBlock.Name;
                            data.IsSignalLevel = true;
                            break;
                        }
                    case FunctionInvocationPinTypeId: //Pins
                        {
                            var uBlockPin = new UBlockPin(objectEntry);
                            if (!uBlockPin.IsTracable)
                            {
                                // continue applies to the foreach, so no node is yielded for this
                                // pin.
                                continue;
                            }
                            data = uBlockPin.GetTraceData(m_WorkingContext);
                            break;
                        }
                }
                yield return data;
            }
        }

        /// <summary>
        /// Returns null when the container is missing or deleted, or when it belongs to another
        /// drive object. Otherwise it searches every program whose root chart id matches the
        /// address.
        /// </summary>
        private DccTraceData BruteForcePinAddressSearch(DccPinAddressData address)
        {
            var chartContainer = ChartContainer;
            if (chartContainer == null || chartContainer.IsDeleted)
            {
                return null;
            }
            var usChartContainer = new UChartContainer(chartContainer);
            if (usChartContainer.DriveObject.DriveObjectId != address.DriveObjectId)
            {
                return null;
            }
            DccTraceData foundData = null;
            foreach (var program in usChartContainer.Programs)
            {
                var usProgram = new UChart(program);
                if (usProgram.RootChartId != address.ChartId)
                {
                    continue;
                }
                usProgram.TraverseBlocksInSequenceOrder(uBlock =>
                {
                    if (uBlock.BlockId == address.BlockId)
                    {
                        foreach (var usBlockPin in uBlock.UPins)
                        {
                            if (usBlockPin.PinId != address.PinId)
                            {
                                continue;
                            }
                            if (usBlockPin.IsTracable)
                            {
                                foundData = usBlockPin.GetTraceData(m_WorkingContext);
                            }
                            // The callback returns false as soon as the pin id matches, whether or
                            // not the pin is traceable; every other block gives true.
                            return false;
                        }
                    }
                    return true;
                },
                    true);
                // The first program that produces trace data wins; if none does, the next matching
                // program is tried.
                if (foundData != null)
                {
                    return foundData;
                }
            }
            return null;
        }
    }
}
