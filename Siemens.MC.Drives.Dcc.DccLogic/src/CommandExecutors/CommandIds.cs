namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    using Common;
    /// <summary>
    /// All command identifiers supported by the command wrapper class.
    /// </summary>
    internal static class CommandIds
    {
        /// <summary>
        /// CreateDriveObjectDccPart' command identifier
        /// </summary>
        public const string s_CreateDriveObjectDccPart = "Siemens.MC.Drives.Dcc.DccLogic.CreateDriveObjectDccPart";

        /// <summary>
        /// DeleteDriveObjectDccPart' command identifier
        /// </summary>
        public const string s_DeleteDriveObjectDccPart = "Siemens.MC.Drives.Dcc.DccLogic.DeleteDriveObjectDccPart";

        /// <summary>
        /// CreateParameter' command identifier
        /// </summary>
        public const string s_CreateDccParameter = "Siemens.MC.Drives.Dcc.DccLogic.CreateDccParameter";

        /// <summary>
        /// ModifyDccParameter' command identifier
        /// </summary>
        public const string s_ModifyDccParameter = "Siemens.MC.Drives.Dcc.DccLogic.ModifyDccParameter";

        /// <summary>
        /// DeleteParameter' command identifier
        /// </summary>
        public const string s_DeleteDccParameter = "Siemens.MC.Drives.Dcc.DccLogic.DeleteDccParameter";

        /// <summary>
        /// Dcc paramter multi command 
        /// </summary>
        public const string s_DccParameterMultiCommand = "Siemens.MC.Drives.Dcc.DccLogic.DccParameterMultiCommand";
        
        /// <summary>
        /// Open binector connector control command 
        /// </summary>
        public const string s_OpenBicoControl = "Siemens.MC.Drives.Dcc.DccLogic.DccOpenBicoControl";
        /// <summary>
        /// Delete connections command 
        /// </summary>
        public const string s_DeleteConnections = "Siemens.MC.Drives.Dcc.DccLogic.DeleteConnections";
        
        /// <summary>
        /// Publish paramter command 
        /// </summary>
        public const string s_PublishParameter = "Siemens.MC.Drives.Dcc.DccLogic.PublishParameter";

        /// <summary>
        /// Export chart command identifier
        /// </summary>
        public const string s_ChartExport = "Siemens.MC.Drives.Dcc.DccLogic.ChartExportExecutor";

        /// <summary>
        /// Import chart command identifier
        /// </summary>
        public const string s_ChartImport = "Siemens.MC.Drives.Dcc.DccLogic.ChartImportExecutor";

        /// <summary>
        /// DCB extension versions dialog command identifier
        /// </summary>
        public const string s_DcbExtensionVersionsDialog = "Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersionsDialogExecutor";

        /// <summary>
        /// Connect To Pin
        /// </summary>
        public const string s_ConnectToPin = "Siemens.MC.Drives.Dcc.DccLogic.ConnectToPin";
        
        /// <summary>
        /// SequenceView multi command 
        /// </summary>
        public const string s_SequenceViewMultiCommand = "Siemens.MC.Drives.Dcc.DccLogic.SequenceViewMultiCommand";

        /// <summary>
        /// Import a DCB library
        /// </summary>
        public const string s_ImportDcbLibrary = "Siemens.MC.Drives.Dcc.DccLogic.ImportDcbLibrary";
        
        /// <summary>
        /// Chart know-how protection
        /// </summary>
        public const string s_ChartKnowHowProtection = "Siemens.MC.Drives.Dcc.DccLogic.ChartKnowHowProtectionExecutor";

        /// <summary>
        /// Break undo
        /// </summary>
        public const string s_BreakUndoCommand = "Siemens.MC.Drives.Dcc.DccLogic.BreakUndo";
        
        /// <summary>
        /// Switch pin view
        /// </summary>
        public const string s_ChangePinView = "Siemens.MC.Drives.Dcc.DccLogic.ChangePinView";

        /// <summary>
        /// Optimize chart
        /// </summary>
        public const string s_OptimizeChart = "Siemens.MC.Drives.Dcc.DccLogic.OptimizeChart";

        /// <summary>
        /// Cfc toggle pin monitoring
        /// </summary>
        public const string s_CfcTogglePinMonitoring = "FunctionCharts.ToggleOnline";

        /// <summary>
        /// Cfc optimize chart
        /// </summary>
        public const string s_CfcOptimizeChart = "FunctionCharts.OptimizeChart";


        /// <summary>
        /// Tia Application Rename
        /// </summary>
        public const string s_TiaApplicationRename = "Application.Rename";
        
        /// <summary>
        /// DomainGrid ScrollToGridItem
        /// </summary>
        public const string s_DomainGridScrollToGridItem = "DomainGrid.ScrollToGridItem";

    /// <summary>
    /// Update The logic afte download
    /// </summary>
    public const string s_CfcApplicationDownload = "Application.Download";
        
    /// <summary>
    /// Extended Upload
	/// </summary>
    public const string s_CfcApplicationExtendedUpload = "Application.ExtendedUpload";
  }
}
