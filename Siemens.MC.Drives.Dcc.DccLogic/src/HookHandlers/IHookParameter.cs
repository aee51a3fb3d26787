/*
 * Carries one hook call to the online change checks: the affected domain objects, the call context
 * and its online relevance, lookups of device, drive object and affected charts, and two calls
 * that hand it to a gatekeeper, each returning a bool with a SinamicsResult reason.
 */
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    internal interface IHookParameter
    {
        IEnumerable<IDomainObject> CfcObjects { get; }

        HookCallContext HookCallContext { get; }

        bool IsOnlineRelevant { get; }

        IDccCompatibleDevice GetDevice(IWorkingContext workingContext);

        UDriveObject GetDriveObject(IWorkingContext workingContext);

        IEnumerable<UChart> GetAffectedCharts();

        bool DispatchApprovalCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning);

        bool DispatchPrerequestCall(IOnlineChangeGatekeeperInternal gatekeeper, IWorkingContext workingContext, out SinamicsResult reasoning);
    }
}
