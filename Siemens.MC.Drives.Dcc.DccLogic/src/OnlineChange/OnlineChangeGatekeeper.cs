/*
 * Decides whether an edit to a chart may be carried out while the device is online, and reports
 * each refusal through a SinamicsResult. A single lazily created instance serves two stages.
 * MayRequestChange runs the early checks: the hook parameter's own prerequest dispatch, know-how
 * or write protection, and chart consistency. RequestApprovalForChange repeats those with
 * consistency evaluated in FocusedInterfaceChange mode, then checks device support for online
 * engineering, chart monitoring and the hook parameter's approval dispatch. The typed Internal
 * overloads hold the per-change rules for attribute changes, creations, deletions and sequence
 * moves, keyed on numeric object type ids, and attribute rules come from static deny lists where a
 * listed attribute id blocks online editing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Ydb;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.HookHandlers;
using Siemens.MC.Drives.Dcc.DccLogic.Consistency;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    /// <summary>
    /// Implements both gatekeeper interfaces with one object. Every check reports through an out
    /// SinamicsResult, which is Ok on success and carries a refusal code on failure, sometimes
    /// together with a chart or library name.
    /// </summary>
    internal class OnlineChangeGatekeeper : IOnlineChangeGatekeeper, IOnlineChangeGatekeeperInternal
    {
        // Start: Attributes for defining restrictions
        private static readonly List<int> s_VariableRootAttributes = new List<int>
        {
            16, 2, 9, 10, 22, 21, 15003, 15002, 15001, 14, 17, 11, 13, 12, 20
        };

        /// <summary>
        /// Each list here is a deny list read by IsAttributeOnlineEditingSupported: an attribute id
        /// present in it makes that attribute not editable online. This one is consulted for object
        /// type id 27, and the list above it for type id 26.
        /// </summary>
        private static readonly List<int> s_VariableMemberAttributes = new List<int>
        {
            16, 2, 9, 10, 22, 21, 27001, 15003, 15002, 15001, 14, 1, 17, 11, 13, 20
        };

        /// <summary>
        /// Consulted for object type id 25.
        /// </summary>
        private static readonly List<int> s_VariableAttributes = new List<int>
        {
            16, 2, 3, 9, 10, 22, 21, 15003, 15002, 15001, 14, 1, 17, 11, 13, 12, 20
        };

        /// <summary>
        /// Consulted for object type id 35.
        /// </summary>
        private static readonly List<int> s_TextBlockAttributes = new List<int>
        {
            35007, 35008, 35004, 35009, 2, 35001, 35002, 35005, 35006, 24, 35003, 35010, 35011
        };

        /// <summary>
        /// Consulted for object type id 2.
        /// </summary>
        private static readonly List<int> s_TaskAttributes = new List<int>
        {
            2, 3, 2001, 1, 2002
        };

        /// <summary>
        /// Consulted for object type id 23.
        /// </summary>
        private static readonly List<int> s_IOVariableAttributes = new List<int>
        {
            16, 23004, 2, 3, 9, 10, 22, 21, 23003, 15003, 15002, 15001, 14, 18, 23002, 23001, 1, 17, 11, 19, 13, 20, 23
        };

        /// <summary>
        /// Consulted for object type id 30. The two lists that follow hold the same ids but are
        /// separate fields, read for type ids 32 and 31 respectively.
        /// </summary>
        private static readonly List<int> s_IOAssignmentAttributes = new List<int>
        {
            30001, 30004, 30005, 30002, 30003
        };

        private static readonly List<int> s_OutputAssignmentAttributes = new List<int>
        {
            30001, 30004, 30005, 30002, 30003
        };

        private static readonly List<int> s_InputAssignmentAttributes = new List<int>
        {
            30001, 30004, 30005, 30002, 30003
        };

        /// <summary>
        /// Consulted for object type id 7.
        /// </summary>
        private static readonly List<int> s_FunctionBlockAttributes = new List<int>
        {
            5, 2, 3, 6, 5001, 5003, 5004, 8, 7, 1, 5005, 5002, 4
        };

        /// <summary>
        /// Consulted for object type id 38.
        /// </summary>
        private static readonly List<int> s_FbInvocationAttributes = new List<int>
        {
            36001, 19
        };

        /// <summary>
        /// Consulted for object type id 21.
        /// </summary>
        private static readonly List<int> s_ExternalVariableAttributes = new List<int>
        {
            9, 10, 22, 21, 15003, 15002, 15001, 1, 13, 12
        };

        /// <summary>
        /// Consulted for object type id 15.
        /// </summary>
        private static readonly List<int> s_ExpressionAttributes = new List<int>
        {
            9, 10, 22, 21, 15003, 15002, 15001, 13, 12
        };

        /// <summary>
        /// Consulted for object type id 39.
        /// </summary>
        private static readonly List<int> s_FcInvocationAttributes = new List<int>
        {
            18, 36001, 19, 24
        };

        /// <summary>
        /// Consulted for object type id 6.
        /// </summary>
        private static readonly List<int> s_ProgramAttributes = new List<int>
        {
            5, 2, 6, 5001, 5003, 5004, 8, 7, 1, 6001, 5005, 6003, 5002, 6002, 4
        };

        /// <summary>
        /// Consulted for object type id 13.
        /// </summary>
        private static readonly List<int> s_CfcPartitionAttributes = new List<int>
        {
            13001, 1, 2, 3, 13001
        };

        /// <summary>
        /// Consulted for object type id 40.
        /// </summary>
        private static readonly List<int> s_ProgramInclusionAttributes = new List<int>
        {
            36001, 19, 24
        };

        /// <summary>
        /// Consulted for object type id 4; only one attribute id is blocked for it.
        /// </summary>
        private static readonly List<int> s_DeclaractionAttributes = new List<int>
        {
            503
        };

        /// <summary>
        /// Consulted for object type id 1.
        /// </summary>
        private static readonly List<int> s_ResourceAttributes = new List<int>
        {
            5, 2, 3
        };

        /// <summary>
        /// Consulted for object type id 10.
        /// </summary>
        private static readonly List<int> s_CfcAttributes = new List<int>
        {
            10003, 10006, 10004, 10005, 10001, 10002
        };
        // End: Attributes for defining restrictions

        private static OnlineChangeGatekeeper s_Instance;
        /// <summary>
        /// Shared instance, created on the first read of this property and reused afterwards. The
        /// private constructor leaves this property as the only way to obtain one.
        /// </summary>
        public static OnlineChangeGatekeeper Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new OnlineChangeGatekeeper();
                }
                return s_Instance;
            }
        }

        private OnlineChangeGatekeeper()
        {
            // Nothing to do
        }

        /// <summary>
        /// Full approval run once the change is known. MayRequestChange runs first with
        /// isPostChangeCall set, so its consistency check uses FocusedInterfaceChange mode. Only
        /// after that are device capability, chart monitoring and the hook-specific approval rules
        /// checked. The first failing step returns false and leaves its own reasoning in the out
        /// parameter.
        /// </summary>
        public bool RequestApprovalForChange(IHookParameter concreteHookParameter, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            if (!MayRequestChange(concreteHookParameter, device, workingContext, out reasoning, true))
            {
                return false;
            }

            // Device support for online engineering is checked before any chart monitoring, so an
            // unsupported device reports the version error rather than a monitoring error.
            var onlineEngineeringDeviceInformation = device.GetOnlineEngineeringDeviceInformation();
            if (!onlineEngineeringDeviceInformation.SupportsOnlineEngineering)
            {
                reasoning = new SinamicsResult(SinamicsResultCode.OnlineEngineeringError_NotSupportedVersionOnDevice);
                return false;
            }

            // Every affected chart must have monitoring activated; the first chart without it is
            // named in the result.
            if (!GeneralRequirementsFulfilled(concreteHookParameter, device, out reasoning))
            {
                return false;
            }

            // The hook parameter receives this gatekeeper and the working context, and it sets the
            // reasoning itself. On failure that reasoning is passed through unchanged.
            if (!concreteHookParameter.DispatchApprovalCall(this, workingContext, out reasoning))
            {
                return false;
            }

            // Ok is set only after all four checks have passed.
            reasoning = SinamicsResult.Ok;
            return true;
        }

        /// <summary>
        /// Early check that can run before a change is approved. isPostChangeCall defaults to
        /// false, which gives Normal consistency evaluation; RequestApprovalForChange passes true.
        /// The hook parameter's own prerequest check runs first, so its reasoning takes precedence
        /// over protection or consistency errors.
        /// </summary>
        public bool MayRequestChange(IHookParameter concreteHookParameter, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning, bool isPostChangeCall = false)
        {
            if (!concreteHookParameter.DispatchPrerequestCall(this, workingContext, out reasoning))
            {
                return false;
            }

            // Either know-how protection or write protection is enough to refuse, and both report
            // one shared result code.
            if (device.IsKnowHowProtected() || device.IsWriteProtected())
            {
                reasoning = new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_KhpOrWriteProtection);
                return false;
            }

            UChart firstInconsistentChart;
            // firstInconsistentChart is null when every affected chart is consistent, which
            // includes the case of no affected charts. On failure the chart's name goes into the
            // result, or an empty string if the reference is null.
            if (!AreAllAffectedChartsConsistent(concreteHookParameter, device, out firstInconsistentChart, isPostChangeCall))
            {
                reasoning = new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_Inconsistency,
                    firstInconsistentChart?.Name ?? string.Empty);
                return false;
            }
            reasoning = SinamicsResult.Ok;
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RequestApprovalForChangeInternal(OnChangeAttributeHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // Attribute-change approval rules exist for only two object type ids. Any other type
            // id, and any other attribute on these two types, falls through to Ok.
            switch (changeInfo.CfcObject.GetObjectType().Id)
            {
                case 23:
                    var uChartInterface = new UChartInterface(changeInfo.CfcObject);
                    // For type id 23, changing attribute 12 is refused unless the interface leads
                    // to exactly one terminating pin. Zero pins and two pins both fail.
                    if (changeInfo.AttributeId == 12 &&
                         !uChartInterface.GetTerminatingPins().CountEquals(1))
                    {
                        reasoning = new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_ChartInterfaceDoesNotLeadToSinglePin);
                        return false;
                    }

                    break;
                case 26:
                    var uBlock = new UBlock(changeInfo.CfcObject);
                    // For type id 26, changing attribute 1 is refused when the block's type has
                    // UsesNVRam set.
                    if (changeInfo.AttributeId == 1 &&
                        uBlock.UBlockType.UsesNVRam)
                    {
                        reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                        return false;
                    }
                    break;
            }

            reasoning = SinamicsResult.Ok;
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RequestApprovalForChangeInternal(OnCreateHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // Created objects are checked in turn, and the first refusal ends the loop. Object
            // types other than 26 and 31 pass without inspection here.
            foreach (var changedObject in changeInfo.CfcObjects)
            {
                switch (changedObject.GetObjectType().Id)
                {
                    case 26:
                        var block = new UBlock(changedObject);
                        // Only block types flagged IsDcbStudioBlockType need their library on the
                        // online device. IsLibraryInUse matches the library by descriptor Guid,
                        // and a refusal names the library's display name.
                        if (block.UBlockType.IsDcbStudioBlockType)
                        {
                            var firstUsingLibrary = block.UBlockType.ULibrary;
                            if (!IsLibraryInUse(firstUsingLibrary, device))
                            {
                                reasoning = new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_LibraryNotAvailableOnline, firstUsingLibrary.OaDescriptor.DisplayName);
                                return false;
                            }
                        }
                        break;
                    case 31:
                        var uConnection = new UConnection(changedObject);
                        // A created connection needs both a sink pin and a source pin, and Bico or
                        // textual Bico connections are refused.
                        if (uConnection.GetSinkPin() == null ||
                            uConnection.GetSourcePin() == null ||
                            uConnection.IsBicoOrTextualBicoConnection)
                        {
                            reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                            return false;
                        }
                        break;
                }
            }

            reasoning = SinamicsResult.Ok;
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RequestApprovalForChangeInternal(OnDeleteHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // On deletion, only objects with type id 26 get approval checks. Other types that
            // MayRequestChangeInternal allows pass here unchecked.
            foreach (var changedObject in changeInfo.CfcObjects)
            {
                if (changedObject.GetObjectType().Id == 26)
                {
                    var uBlock = new UBlock(changedObject);
                    // A block with any connected or published pin cannot be deleted online. The
                    // insertability flag is checked next, so both conditions must hold for the
                    // deletion to pass.
                    if (uBlock.UPins.Any(pin => pin.IsConnected || pin.IsPublished))
                    {
                        reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                        return false;
                    }
                    if (!uBlock.UBlockType.IsOnlineInsertable)
                    {
                        reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                        return false;
                    }
                }
            }

            reasoning = SinamicsResult.Ok;
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RequestApprovalForChangeInternal(OnChangeSequenceHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // At most one statement may change position, so a mapping with two or more entries is
            // refused. An empty mapping skips the loop and returns Ok.
            Dictionary<UStatement, int> singleChangedStatementToNewId = changeInfo.GetMappingOfChangedIds();
            if (singleChangedStatementToNewId.Count > 1)
            {
                reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                return false;
            }

            foreach (var statementToNewId in singleChangedStatementToNewId)
            {
                var uStatement = statementToNewId.Key;
                // Only statements that carry a block may be moved online.
                if (!uStatement.IsBlockStatement)
                {
                    reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                    return false;
                }

                // A moved block's type must be online insertable. This failure has its own result
                // code, unlike the generic refusals around it.
                if (!uStatement.UBlock.UBlockType.IsOnlineInsertable)
                {
                    reasoning = new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_UnmovableBlock);
                    return false;
                }

                // Refuses the move if it jumps past statements whose block types restrict ordering
                // relative to this block's type.
                if (SequenceChangeViolatesRelativeOrderRestriction(statementToNewId))
                {
                    reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                    return false;
                }
            }

            reasoning = SinamicsResult.Ok;
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool MayRequestChangeInternal(OnChangeAttributeHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // The per-type deny list runs first, and a type id that has no list allows every
            // attribute.
            if (!IsOnlineEditingOfAttributeSupported(changeInfo))
            {
                reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                return false;
            }

            // Apart from the deny lists, attribute 12 on a type id 27 object is refused when the
            // UBlockPin built from that object reports IsBico.
            if (changeInfo.CfcObject.GetObjectType().Id == 27 &&
                changeInfo.AttributeId == 12 &&
                new UBlockPin(changeInfo.CfcObject).IsBico)
            {
                reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                return false;
            }

            reasoning = SinamicsResult.Ok;
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool MayRequestChangeInternal(OnCreateHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {

            // Every created object must pass IsOnlineCreationOfObjectSupported. A single
            // unsupported object refuses the whole creation, while an empty collection is allowed.
            foreach (var changedObject in changeInfo.CfcObjects)
            {
                if (!IsOnlineCreationOfObjectSupported(changedObject))
                {
                    reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                    return false;
                }
            }

            reasoning = SinamicsResult.Ok;
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool MayRequestChangeInternal(OnDeleteHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // Counts type id 31 objects across the whole deletion, so that at most one of them can
            // be removed per change.
            int connectionCount = 0;

            foreach (var changedObject in changeInfo.CfcObjects)
            {
                // Type ids 26, 7, 35 and 38 pass here without further checks, type id 31 is
                // checked below, and any other type id refuses the deletion.
                switch (changedObject.GetObjectType().Id)
                {
                    case 26:
                        break;
                    case 31:
                        // Removing a type id 31 object as part of a cut is refused outright,
                        // before its pins are examined.
                        if (changeInfo.HookCallContext == HookCallContext.Cut)
                        {
                            reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                            return false;
                        }
                        UBlockPin targetedInputPin = new UConnection(changedObject).GetSinkPin();
                        // The sink pin must exist and must not be Bico.
                        if (targetedInputPin == null || targetedInputPin.IsBico)
                        {
                            reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                            return false;
                        }
                        // Because of the pre-increment, the first such object leaves the count at
                        // 1 and passes. The second raises it to 2 and is refused.
                        if (++connectionCount > 1)
                        {
                            reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                            return false;
                        }
                        break;
                    case 7:
                        break;
                    case 35:
                        break;
                    case 38:
                        break;
                    default:
                        reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                        return false;
                }
            }

            reasoning = SinamicsResult.Ok;
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool MayRequestChangeInternal(OnChangeSequenceHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // Sequence changes are allowed only on objects with type id 10; everything else is
            // refused.
            if (changeInfo.CfcObject.GetObjectType().Id == 10)
            {
                reasoning = SinamicsResult.Ok;
                return true;
            }
            else
            {
                reasoning = SinamicsResult.ErrorOnlineEditingIsNotSupported;
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool MayRequestChangeInternal(ResolveBlockTypeHookParameter changeInfo, IDccCompatibleDevice device, IWorkingContext workingContext, out SinamicsResult reasoning)
        {
            // No restrictions apply to this hook, so it always reports Ok.
            reasoning = SinamicsResult.Ok;
            return true;
        }

        /// <summary>
        /// Command-level gate that returns a plain bool with no reasoning. Offline devices are not
        /// restricted at all. For an online device, the object must resolve to a chart with
        /// monitoring activated, and only the two command ids below are permitted. Any other
        /// command on a monitored chart returns false.
        /// </summary>
        public bool MayRequestChange(IDomainObject domainObject, string commandId, IWorkingContext workingContext)
        {
            IDccCompatibleDevice device = new SinamicsDevice(UDevice.GetDevice(domainObject), workingContext);
            if (!IsDeviceOnline(device.CoreObject))
            {
                return true;
            }

            // Once the device is online, an object that does not belong to a chart is refused.
            var chart = UChart.GetUChart(domainObject);
            if (chart == null)
            {
                return false;
            }

            IDccMonitoringModeService monitoringModeService = device.GetMonitoringModeService();
            // A chart without activated monitoring refuses every command while the device is
            // online.
            if (!monitoringModeService.IsChartMonitoringActivated(chart))
            {
                return false;
            }

            if (commandId == "Siemens.MC.Drives.Dcc.DccLogic.ConnectToPin" ||
                commandId == "Siemens.MC.Drives.Dcc.DccLogic.DeleteConnections")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines wheter the device is online.
        /// </summary>
        /// <param name="anyDomainObject">any object inside the device hierarchy</param>
        public static bool IsDeviceOnline(IDomainObject anyDomainObject, IWorkingContext workingContext)
        {
            // Resolves the device that owns the object, then defers to the ICoreObject overload.
            var device = UDevice.GetDevice(anyDomainObject);
            return IsDeviceOnline(device);
        }

        /// <summary>
        /// Determines wheter the device is online.
        /// </summary>
        /// <param name="device">device IDomainObject</param>
        public static bool IsDeviceOnline(ICoreObject device)
        {
            // IsOnline is called with a null argument, and its result is returned as is.
            var uDevice = new UDevice(device);
            if(uDevice.IsOnline(null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every affected chart must have chart monitoring activated. The first chart without it
        /// ends the loop and its name is placed in the result, while no affected charts at all
        /// means success.
        /// </summary>
        private bool GeneralRequirementsFulfilled(IHookParameter changeInfo, IDccCompatibleDevice device, out SinamicsResult reasoning)
        {
            IEnumerable<UChart> charts = changeInfo.GetAffectedCharts();
            foreach (var uChart in charts)
            {
                IDccMonitoringModeService monitoringModeService = device.GetMonitoringModeService();
                if (!monitoringModeService.IsChartMonitoringActivated(uChart))
                {
                    reasoning = new SinamicsResult(SinamicsResultCode.OnlineEngineering_Error_MonitoringOff, uChart.Name);
                    return false;
                }
            }

            reasoning = SinamicsResult.Ok;
            return true;
        }

        /// <summary>
        /// Allow list for creation. Type id 26 depends on the block type's IsOnlineInsertable flag,
        /// type ids 7, 38, 31, 35 and 27 are always allowed, and any other type id is refused.
        /// </summary>
        private static bool IsOnlineCreationOfObjectSupported(IDomainObject creandumObject)
        {
            switch (creandumObject.GetObjectType().Id)
            {
                case 26:
                    var uBlock = new UBlock(creandumObject);
                    return uBlock.UBlockType.IsOnlineInsertable;
                case 7:
                    return true;
                case 38:
                    return true;
                case 31:
                    return true;
                case 35:
                    return true;
                case 27:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Dispatches on the object type id to the matching deny list. isSupported starts as true,
        /// so a type id not named in the switch allows every attribute.
        /// </summary>
        private static bool IsOnlineEditingOfAttributeSupported(OnChangeAttributeHookParameter changeInfo)
        {
            bool isSupported = true;
            switch (changeInfo.CfcObject.GetObjectType().Id)
            {
                case 4:
                    isSupported = IsDeclaractionAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 1:
                    isSupported = IsResourceAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 10:
                    isSupported = IsCfcAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 6:
                    isSupported = IsProgramAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 13:
                    isSupported = IsCfcPartitionAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 40:
                    isSupported = IsProgramInclusionAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 39:
                    isSupported = IsFcInvocationAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 15:
                    isSupported = IsExpressionAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 21:
                    isSupported = IsExternalVariableAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 38:
                    isSupported = IsFbInvocationAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 7:
                    isSupported = IsFunctionBlockAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 31:
                    isSupported = IsInputAssignmentAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 32:
                    isSupported = IsOutputAssignmentAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 30:
                    isSupported = IsIOAssignmentAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 23:
                    isSupported = IsIOVariableAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 2:
                    isSupported = IsTaskAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 35:
                    isSupported = IsTextBlockAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 25:
                    isSupported = IsVariableAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 27:
                    isSupported = IsVariableMemberAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
                case 26:
                    isSupported = IsVariableRootAttributeOnlineEditingSupported(changeInfo.AttributeId);
                    break;
            }
            return isSupported;
        }

        /// <summary>
        /// Inverts membership, because the lists hold the attribute ids that block online editing.
        /// For example, attribute id 503 on a type id 4 object is in the declaration list and
        /// returns false, while any other id on that type returns true.
        /// </summary>
        private static bool IsAttributeOnlineEditingSupported(List<int> attributes, int attributeId)
        {
            if (attributes.Contains(attributeId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// GetOrCreateConsistencyEvaluator supplies an evaluator for the root chart. Only a result
        /// of ConsistencyState.Equal in the given mode counts as consistent, and any other state
        /// makes the chart inconsistent.
        /// </summary>
        private static bool IsChartConsistent(UChart chart, IDccCompatibleDevice device, ConsistencyEvaluationMode mode = ConsistencyEvaluationMode.Normal)
        {
            chart = chart.URootChart; // always check root chart. There may be various different evaluators assigned the root charts of its involved subcharts.
            return device.GetConsistencyServices().GetOrCreateConsistencyEvaluator(chart).Value(mode)
                == ConsistencyState.Equal;
        }

        /// <summary>
        /// Post-change calls evaluate in FocusedInterfaceChange mode, all others in Normal mode.
        /// FirstOrDefault stops at the first inconsistent chart, so later charts are not evaluated.
        /// </summary>
        private bool AreAllAffectedChartsConsistent(IHookParameter changeInfo, IDccCompatibleDevice device, out UChart firstInconsistentChart, bool isPostChangeCall = false)
        {
            ConsistencyEvaluationMode mode = isPostChangeCall ? ConsistencyEvaluationMode.FocusedInterfaceChange : ConsistencyEvaluationMode.Normal;
            var charts = changeInfo.GetAffectedCharts();
            firstInconsistentChart = charts.FirstOrDefault(uChart => IsChartConsistent(uChart, device, mode) == false);
            return firstInconsistentChart == null;
        }

        /// <summary>
        /// Only block statements whose block type reports RelativeOrderIsRestricted are checked
        /// further; any other statement never violates the restriction. The new position is
        /// compared against a starting index of 0.
        /// </summary>
        private static bool SequenceChangeViolatesRelativeOrderRestriction(KeyValuePair<UStatement, int> singleChangedStatementToNewId)
        {
            UStatement uStatement = singleChangedStatementToNewId.Key;
            if (uStatement.IsBlockStatement)
            {
                UBlock changedBlock = uStatement.UBlock;
                if (changedBlock.UBlockType.RelativeOrderIsRestricted())
                {
                    int newId = singleChangedStatementToNewId.Value;
                    int originalId = 0; // there is only one changed statement (based on the method used here to find faulty sequence changes)

                    if (SequenceChangeViolatesRelativeOrderRestriction(changedBlock, newId, originalId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the statements between the old and new positions in sequence order. The block
        /// callback flags a statement whose block type restricts ordering relative to the moved
        /// block's type, and the subchart callback flags a subchart that uses any such block type.
        /// The traversal result is negated, so a flagged statement yields true.
        /// </summary>
        private static bool SequenceChangeViolatesRelativeOrderRestriction(UBlock changedBlock, int proposedNewId, int originalId)
        {
            bool allStatementsInSequenceOrderWithoutProblem =
                UStatement.TraverseStatementsInSequenceOrder(
                    GetJumpedOverStatements(proposedNewId, originalId, changedBlock),
                    block =>
                    {
                        if (block.UBlockType.RelativeOrderIsRestricted(changedBlock.UBlockType))
                        {
                            return false;
                        }

                        return true;
                    },
                    subchart =>
                    {
                        if (subchart.UsedUBlockTypes.Any(
                            blockTypeUsedInSubchart => blockTypeUsedInSubchart.RelativeOrderIsRestricted(changedBlock.UBlockType)))
                        {
                            return false;
                        }

                        return true;
                    },
                    depthSearch: false
                    ); // don't include composites in traversal - as they deliver only placeholder block types that do not restrict relative order

            return !allStatementsInSequenceOrderWithoutProblem;
        }

        /// <param>
        ///   <param name="newId">absolut id within the sequence (1 based)</param>
        ///   <param name="originalId">absolut id within the sequence (1 based)</param>
        /// </param>
        private static IEnumerable<UStatement> GetJumpedOverStatements(int newId, int originalId, UBlock changedBlock)
        {
            // Returns the slice of the chart's statements that the moved block passes over, using
            // the ids as Skip offsets. Moving down with newId 5 and originalId 0 gives first 0 and
            // last 4, so Skip(0).Take(5) returns five statements. Moving up with newId 2 and
            // originalId 6 gives first 3 and last 6, so Skip(3).Take(4). Equal ids take the else
            // branch, produce a count of 0 and return an empty sequence.
            int cfcStatementIndexOfFirstStatementToInspect;
            int cfcStatementIndexOfLastStatementToInspect;

            // if newId is smaller the the original id then the block was dragging upwards
            if (newId > originalId)
            {
                cfcStatementIndexOfFirstStatementToInspect = originalId;
                cfcStatementIndexOfLastStatementToInspect = newId - 1;
            }
            else
            {
                cfcStatementIndexOfFirstStatementToInspect = newId + 1;
                cfcStatementIndexOfLastStatementToInspect = originalId;
            }

            // Statements are taken from the moved block's own chart.
            return changedBlock.UChart.UStatements
                .Skip(cfcStatementIndexOfFirstStatementToInspect)
                .Take(cfcStatementIndexOfLastStatementToInspect - cfcStatementIndexOfFirstStatementToInspect + 1);
        }

        private static bool IsLibraryInUse(ULibrary libraryOfInterest, IDccCompatibleDevice device)
        {
            // True when any descriptor used by the real online device proxy has the same Guid as
            // the library's descriptor. An empty descriptor set means the library counts as
            // absent.
            var usedOaDescriptors = device.GetRealOnlineDeviceProxy().UsedOaDescriptors;
            return usedOaDescriptors.Any(usedOaDescriptor => usedOaDescriptor.Guid.Equals(libraryOfInterest.OaDescriptor.Guid));
        }

        /// <summary>
        /// Each wrapper from here on binds one deny list to IsAttributeOnlineEditingSupported. The
        /// object type id that selects each list is fixed in IsOnlineEditingOfAttributeSupported.
        /// </summary>
        private static bool IsProgramAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_ProgramAttributes, attributeId);
        }

        private static bool IsCfcPartitionAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_CfcPartitionAttributes, attributeId);
        }

        private static bool IsVariableRootAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_VariableRootAttributes, attributeId);
        }

        private static bool IsVariableMemberAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_VariableMemberAttributes, attributeId);
        }

        private static bool IsVariableAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_VariableAttributes, attributeId);
        }

        private static bool IsTextBlockAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_TextBlockAttributes, attributeId);
        }

        private static bool IsTaskAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_TaskAttributes, attributeId);
        }

        private static bool IsIOVariableAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_IOVariableAttributes, attributeId);
        }

        private static bool IsIOAssignmentAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_IOAssignmentAttributes, attributeId);
        }

        private static bool IsOutputAssignmentAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_OutputAssignmentAttributes, attributeId);
        }

        private static bool IsInputAssignmentAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_InputAssignmentAttributes, attributeId);
        }

        private static bool IsFunctionBlockAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_FunctionBlockAttributes, attributeId);
        }

        private static bool IsFbInvocationAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_FbInvocationAttributes, attributeId);
        }

        private static bool IsExternalVariableAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_ExternalVariableAttributes, attributeId);
        }

        private static bool IsExpressionAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_ExpressionAttributes, attributeId);
        }

        private static bool IsFcInvocationAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_FcInvocationAttributes, attributeId);
        }

        private static bool IsProgramInclusionAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_ProgramInclusionAttributes, attributeId);
        }

        private static bool IsDeclaractionAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_DeclaractionAttributes, attributeId);
        }

        private static bool IsResourceAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_ResourceAttributes, attributeId);
        }

        private static bool IsCfcAttributeOnlineEditingSupported(int attributeId)
        {
            return IsAttributeOnlineEditingSupported(s_CfcAttributes, attributeId);
        }
    }
}
