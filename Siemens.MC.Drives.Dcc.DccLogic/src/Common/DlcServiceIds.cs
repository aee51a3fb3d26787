/*
 * Collects the string ids under which services are fetched by name. For example, the online state
 * handler passes s_OnlineService to Utilities.LoadService, and TiaOnlineServiceLoader passes it to
 * a DlcManager's Load. A mistyped value only shows up when that lookup runs.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary />
    public static class DlcServiceIds
    {
        /// <summary />
        public const string s_NotificationBrokerFactory = "Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccNotificationBrokerFactory";

        /// <summary />
        public static readonly string s_OnlineService = "Siemens.Automation.DomainServices.OnlineService";

        /// <summary />
        public static readonly string s_ClipboardService = "Siemens.Automation.CommonServices.ClipboardService.Clipboard";

        /// <summary />
        public static readonly string s_FeedbackService = "Siemens.Automation.CommonServices.FeedbackService";

        /// <summary />
        public static readonly string s_FolderService = "Siemens.Automation.DomainServices.FolderService";

        /// <summary />
        public static readonly string s_CorePersistence = "Siemens.Automation.ObjectFrame.CorePersistence";

        /// <summary />
        public static readonly string s_DccMonitoringModeTracker = "Siemens.MC.Drives.Dcc.DccLogic.Online.MonitoringModeTracker";

        /// <summary />
        public static readonly string s_DccFolderBrowsingExtensionServiceId = "Siemens.MC.Drives.Dcc.Sinamics.2ndGen.RunSequenceChartFolderBrowsingExtension";

        /// <summary />
        public static readonly string s_SequenceClipboardTarget = "Siemens.MC.Drives.Dcc.Sinamics.2ndGen.RunSequenceClipboardTarget";

        /// <summary>
        /// This id is static readonly like the others above, so callers read it at run time. The
        /// exception is s_NotificationBrokerFactory: it is a const, so its value is copied into
        /// each calling assembly when that assembly is compiled.
        /// </summary>
        public static readonly string s_ToolWindowManager = "Siemens.Automation.FrameApplication.ToolWindowManager";

        public static readonly string s_CfcViewCommands = "Siemens.Welrator.FunctionCharts.Logic.ViewCommands";

        public static readonly string s_DriveObjectInfoCacher = "Siemens.MC.Drives.Dcc.Sinamics.2ndGen.DriveObjectInfoCacher";
    }
}
