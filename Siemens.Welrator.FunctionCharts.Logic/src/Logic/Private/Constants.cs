using System.IO;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Compile-time constants: code that references a const gets its value copied in at build time,
    /// so changing a value here needs every referencing assembly rebuilt.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// CFC constant attribute sets for conversion and meta store attribute handling
        /// </summary>
        public const string CoreAttributes = "Siemens.Automation.ObjectFrame.ICoreAttributes";
        /// <summary>
        /// Concatenating two constants gives a constant, here
        /// "Siemens.Automation.ObjectFrame.ICoreAttributes.Name"; the Comment and ModifiedTime ids
        /// below follow the same pattern.
        /// </summary>
        public const string CoreNameAttribute = CoreAttributes + ".Name";
        public const string CoreCommentAttribute = CoreAttributes + ".Comment";
        public const string CoreModifiedTimeAttribute = CoreAttributes + ".ModifiedTime";
        public const string DomainModelNamespace = "Siemens.Welrator.FunctionCharts.DomainModel";
        /// <summary>
        /// Ends with a dot, so text appended to it becomes the next dotted segment of the id.
        /// </summary>
        public const string NewConnectionToOperandPrefix = "FunctionCharts.NewConnectionToOperand.";
        public const string UndefinedOperandType = "*";
        public const string FeedbackServiceId = "FunctionCharts";
        /// <summary>
        /// The two task markers are different strings, "default" and "---", so a default task and
        /// no task never compare equal.
        /// </summary>
        public const string DefaultTask = "default";
        public const string NoTask = "---";
        /// <summary>
        /// Verbatim literal; the colon and slash are stored exactly as written.
        /// </summary>
        public const string BlockHelpId = @"oh-hlp:CTCfcFCP/3000";

        /// <summary>
        /// The bare name "Name", not the fully qualified CoreNameAttribute id above.
        /// </summary>
        public const string AutoCompletionNameAttribute = "Name";

        /// <summary>
        /// Relative paths are const; paths rooted at the platform directory are static readonly
        /// because they are computed at run time.
        /// </summary>
        public static class Paths
        {
            /// <summary>
            /// The two image paths differ only in the leading "..\..\", so ImageDirectory resolves
            /// two levels above the base that ProjectImageDirectory is relative to. Both end with a
            /// backslash.
            /// </summary>
            public const string ImageDirectory = @"..\..\UserFiles\CFCImages\";
            public const string ProjectImageDirectory = @"UserFiles\CFCImages\";
            /// <summary>
            /// Path.Combine cannot run in a const, so this is static readonly; RootDirectory is
            /// read once, when Paths is first used.
            /// </summary>
            public static readonly string DataDirectory = Path.Combine(PlatformEnvironment.RootDirectory, @"Data\FunctionCharts");

            /// <summary>
            /// Path.Combine keeps the trailing backslash, giving "&lt;root&gt;\Meta\DomainGrid\"
            /// with a separator at the end.
            /// </summary>
            public static readonly string DomainGridDirectory = Path.Combine(
                                                                    PlatformEnvironment.RootDirectory,
                                                                    @"Meta\DomainGrid\");

            /// <summary>
            /// Static initializers run in declaration order, so DataDirectory must stay declared
            /// above this field, or Path.Combine receives null. Result:
            /// "&lt;root&gt;\Data\FunctionCharts\Targets".
            /// </summary>
            public static readonly string TargetSystemsDirectory = Path.Combine(DataDirectory, "Targets");
        }


        /// <summary>
        /// Attribute state values from 0 to 2997 are reserved by the Attribute Composition
        /// </summary>
        internal static class AttributeStates
        {
            /// <summary>
            /// Zero selects the default state. Every state here lies inside the reserved 0..2997
            /// range except the two monitor values at the end.
            /// </summary>
            public const long useDefault = 0;
            public const long ReadOnlyNonEditableString = 1;
            public const long ChangeBackgroundLightBlue = 2;
            public const long ChangeBackgroundEditable = 3;
            public const long EditableString = 4;
            /// <summary>
            /// The numbering has gaps: 9 to 11, 14 and 17 to 19 have no constant in this class.
            /// </summary>
            public const long ReadOnlyNonEditableStringGrayed = 5;

            /// <summary>
            /// Monitor online string, editable if online 
            /// </summary>
            /// <remarks>
            /// The editing must be prevented in the access protection manager
            /// </remarks>
            public const long MonitorOnlineValueEditableString = 6;

            /// <summary>
            /// Dropdown with possible offline values, but an arbitrary string allowed
            /// </summary>
            public const long EditComboBoxOnline = 7;

            /// <summary>
            /// Dropdown with possible offline values, but an arbitrary string allowed
            /// </summary>
            public const long EditComboBoxOffline = 8;

            /// <summary>
            /// Editable string and icon
            /// </summary>
            public const long IconEditableHierarchy = 12;
            
            /// <summary>
            /// Not editable string and icon
            /// </summary>
            public const long IconNonEditableHierarchy = 13;

            public const long IconNonEditableString = 15;

            /// <summary>
            /// Editable string with (empty) icon, when not connected; icon from connection, when connected
            /// </summary>
            public const long EditableVariableOperandIcon = 16;

            public const long ChangeEditableHyperlink = 20;

            //Bool, MonitoringBrushes: Sel128_Array+EditComboBoxBool
            public const long MonitorValueBoolOperand0 = 0x426C;
            /// <summary>
            /// 0x426C is 17004 and 0x426D is 17005, both above the reserved range; the two values
            /// differ by exactly one.
            /// </summary>
            public const long MonitorValueBoolOperand1 = 0x426D;
        }

        /// <summary>
        /// Class contains constants for browsable types. Those types 
        /// must visible for the user and have an icon.
        /// </summary>
        public static class BrowsableTypes
        {
            /// <summary>
            /// Virtual folder type.
            /// </summary>
            public const string DomainVirtualFolderType = "Siemens.Welrator.FunctionCharts.VirtualFolder";

            /// <summary>
            /// System folder type.
            /// </summary>
            public const string CoreCFCSystemFolderType = "Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder";

            /// <summary>
            /// Subfolder type.
            /// </summary>
            public const string CoreCFCSubFolderType = "Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder.Subfolder";

            /// <summary>
            /// ComplexProgram type.
            /// </summary>
            public const string ComplexProgramType = "Siemens.Welrator.FunctionCharts.ComplexProgram";

            public const string ConnectorType = "Siemens.Welrator.FunctionCharts.Connector";

            public const string CommentType = "Siemens.Welrator.FunctionCharts.Comment";

            /// <summary>
            /// Unlike its neighbours, this type name lies in the ObjectFrame namespace rather than
            /// FunctionCharts.
            /// </summary>
            public const string TextBrowsableType = "Siemens.Automation.ObjectFrame.TextBrowsable";

            public const string SfcElementGroupType = "Siemens.Welrator.FunctionCharts.SfcElementGroup";

            //TrendWatch
            public const string DomainTrendWatchVirtualFolderType = "Siemens.Welrator.FunctionCharts.TrendWatchVirtualFolder";

            /// <summary>
            /// Same string as CoreTrendWatchSystemFolderType, so a string comparison cannot tell
            /// the domain constant from the core one. The two subfolder constants below are
            /// likewise identical.
            /// </summary>
            public const string DomainTrendWatchSystemFolderType = "Siemens.Automation.DomainModel.FolderData.FunctionChartsTrendWatchFolder";
            public const string DomainTrendWatchSubFolderType = "Siemens.Automation.DomainModel.FolderData.FunctionChartsTrendWatchFolder.Subfolder";
            public const string CoreTrendWatchSystemFolderType = "Siemens.Automation.DomainModel.FolderData.FunctionChartsTrendWatchFolder";
            public const string CoreTrendWatchSubFolderType = "Siemens.Automation.DomainModel.FolderData.FunctionChartsTrendWatchFolder.Subfolder";
            /// <summary>
            /// The base, watch table and trend view types all share the TrendWatchModel namespace.
            /// </summary>
            public const string CoreTrendWatchBaseType = "Siemens.Welrator.FunctionCharts.TrendWatchModel.TrendWatchBaseData";
            public const string CoreWatchTableType = "Siemens.Welrator.FunctionCharts.TrendWatchModel.WatchTableData";
            public const string CoreTrendViewType = "Siemens.Welrator.FunctionCharts.TrendWatchModel.TrendViewData";

            //Starter
            //Domain types
            public const string DomainChartSequence = "Siemens.Welrator.FunctionCharts.Starter.ChartSequence";
            public const string DomainForceTable = "Siemens.Welrator.FunctionCharts.Starter.ForceTable";
        }

        /// <summary>
        /// Class contains constants for command arguments.
        /// </summary>
        public static class CommandArgument
        {
            /// <summary>
            /// The undo text argument.
            /// </summary>
            public const string UndoText = "UndoText";

            /// <summary>
            /// The variables argument.
            /// </summary>
            public const string Variables = "Variables";

            /// <summary>
            /// The variable argument.
            /// </summary>
            public const string Variable = "Variable";

            /// <summary>
            /// The curve argument.
            /// </summary>
            public const string Curve = "Curve";

            /// <summary>
            /// The axis argument.
            /// </summary>
            public const string Axis = "Axis";

            /// <summary>
            /// The recursive argument.
            /// </summary>
            public const string Recursive = "Recursive";

            /// <summary>
            /// The root argument.
            /// </summary>
            public const string Root = "Root";

            /// <summary>
            /// The source objects argument.
            /// </summary>
            public const string SourceObjects = "SourceObjects";

            /// <summary>
            /// The area argument.
            /// </summary>
            public const string Area = "Area";

            /// <summary>
            /// The in place move argument.
            /// </summary>
            public const string InPlaceMove = "InPlaceMove";

            /// <summary>
            /// The effect argument.
            /// </summary>
            public const string Effect = "Effect";

            /// <summary>
            /// The locations argument.
            /// </summary>
            public const string Locations = "Locations";

            /// <summary>
            /// The destination index argument.
            /// </summary>
            public const string DestinationIndex = "DestinationIndex";

            /// <summary>
            /// The partition ID argument
            /// </summary>
            public const string PartitionId = "PartitionId";
        }


        /// <summary>
        /// Class contains constants for commands.
        /// </summary>
        /// <remarks>Commands defined in server command or CommandMapperFcpServer must have
        /// the same ids as in CommandMapperTha.
        /// The used dll is build for the server and not for the client.
        /// </remarks>
        public static class Commands
        {
            /// <summary>
            /// The edit object command.
            /// </summary>
            public const string EditObject = "Application.EditObject";

            /// <summary>
            /// The TrendWatch add TrendView command.
            /// </summary>
            public const string AddTrendView = "FunctionCharts.AddTrendView";

            /// <summary>
            /// The TrendWatch add WatchTable command.
            /// </summary>
            public const string AddWatchTable = "FunctionCharts.AddWatchTable";

            /// <summary>
            /// The TrendWatch add AnalogAxis command.
            /// </summary>
            public const string AddAnalogAxis = "FunctionCharts.AddAnalogAxis";

            /// <summary>
            /// The TrendWatch add DigitalAxis command.
            /// </summary>
            public const string AddDigitalAxis = "FunctionCharts.AddDigitalAxis";

            /// <summary>
            /// The TrendWatch add WatchValue command.
            /// </summary>
            public const string AddWatchValue = "FunctionCharts.AddWatchValue";

            /// <summary>
            /// The TrendWatch move curve to another axis command.
            /// </summary>
            public const string AxisMoveCurve = "FunctionCharts.AxisMoveCurve";

            /// <summary>
            /// The cut command.
            /// </summary>
            public const string Cut = "Common.Cut";

            /// <summary>
            /// The copy command.
            /// </summary>
            public const string Copy = "Common.Copy";

            /// <summary>
            /// The paste command.
            /// </summary>
            public const string Paste = "Common.Paste";

            /// <summary>
            /// The subpaste command.
            /// </summary>
            public const string SubPaste = "Common.SubPaste";

            /// <summary>
            /// The delete command.
            /// </summary>
            public const string Delete = "Common.Delete";

            /// <summary>
            /// The delete from navigation on logic server command.
            /// </summary>
            public const string NavigationDelete = "Application.NavigationDelete";

            /// <summary>
            /// The copy move command.
            /// </summary>
            public const string CopyMove = "FunctionCharts.CopyMove";

            /// <summary>
            /// The set property command.
            /// </summary>
            public const string SetProperty = "FunctionCharts.SetProperty";

            /// <summary>
            /// The go online command.
            /// </summary>
            public const string GoOnline = "Application.GoOnline";

            /// <summary>
            /// The go offline command.
            /// </summary>
            public const string GoOffline = "Application.GoOffline";

            /// <summary>
            /// The GotoNavigation command.
            /// </summary>
            public const string GotoNavigation = "Application.GotoNavigation";

            /// <summary>
            /// The GotoNavigationAndEdit command.
            /// </summary>
            public const string GotoNavigationAndEdit = "Application.GotoNavigationAndEdit";

            /// <summary>
            /// The show properties command.
            /// </summary>
            public const string ShowProperties = "Application.ShowProperties";

            /// <summary>
            /// The show properties dialog command.
            /// </summary>
            public const string ShowPropertiesDialog = "Application.ShowPropertiesDialog";

            /// <summary>
            /// The logic server go online command.
            /// </summary>
            public const string OnlineServiceGoOnline = "OnlineService.GoOnline";

            /// <summary>
            /// The logic server go offline command.
            /// </summary>
            public const string OnlineServiceGoOffline = "OnlineService.GoOffline";

            /// <summary>
            /// The align left command.
            /// </summary>
            public const string AlignLeft = "FunctionCharts.AlignLeft";

            /// <summary>
            /// The align right command.
            /// </summary>
            public const string AlignRight = "FunctionCharts.AlignRight";

            /// <summary>
            /// The align top command.
            /// </summary>
            public const string AlignTop = "FunctionCharts.AlignTop";

            /// <summary>
            /// The align bottom command.
            /// </summary>
            public const string AlignBottom = "FunctionCharts.AlignBottom";

            /// <summary>
            /// The center horizontally command.
            /// </summary>
            public const string CenterHorizontally = "FunctionCharts.CenterHorizontally";

            /// <summary>
            /// The center vertically command.
            /// </summary>
            public const string CenterVertically = "FunctionCharts.CenterVertically";

            /// <summary>
            /// The distribute horizontally command.
            /// </summary>
            public const string DistributeHorizontally = "FunctionCharts.DistributeHorizontally";

            /// <summary>
            /// The distribute vertically command.
            /// </summary>
            public const string DistributeVertically = "FunctionCharts.DistributeVertically";

            /// <summary>
            /// The toggle autopos command.
            /// </summary>
            public const string ToggleAutoPos = "FunctionCharts.ToggleAutoPos";

            /// <summary>
            /// The toggle negation command.
            /// </summary>
            public const string ToggleNegation = "FunctionCharts.ToggleNegation";

            /// <summary>
            /// The toggle for test (condition) command.
            /// </summary>
            public const string ToggleForTest = "FunctionCharts.ToggleForTest";

            /// <summary>
            /// The set insert position command.
            /// </summary>
            public const string SetInsertPosition = "FunctionCharts.SetInsertPosition";

            /// <summary>
            /// The goto control flow command.
            /// </summary>
            public const string GotoControlFlow = "FunctionCharts.GotoControlFlow";

            /// <summary>
            /// The optimize chart command.
            /// </summary>
            public const string OptimizeChart = "FunctionCharts.OptimizeChart";

            /// <summary>
            /// The optimize chart sequece command.
            /// </summary>
            public const string OptimizeChartSequence = "FunctionCharts.OptimizeChartSequence";

            /// <summary>
            /// The add connector command.
            /// </summary>
            public const string AddConnector = "FunctionCharts.AddConnector";

            /// <summary>
            /// The negate connection command.
            /// </summary>
            public const string NegateConnection = "FunctionCharts.NegateConnection";

            /// <summary>
            /// Under the class remarks, this id must equal its counterpart in CommandMapperTha, so
            /// change both together. Chart-specific commands use the "FunctionCharts." prefix;
            /// shared ones use "Common." or "Application.".
            /// </summary>
            public const string DeleteConnection = "FunctionCharts.DeleteConnection";

            /// <summary>
            /// The toggle online command.
            /// </summary>
            public const string ToggleOnline = "FunctionCharts.ToggleOnline";

            /// <summary>
            /// The manage access protection command
            /// </summary>
            public const string ManageAccessProtection = "FunctionCharts.ManageAccessProtection";

            /// <summary>
            /// The close symbolic references command
            /// </summary>
            public const string CloseSymbolicReferences = "FunctionCharts.CloseSymbolicReferences";

            /// <summary>
            /// The delete symbolic references command
            /// </summary>
            public const string DeleteSymbolicReferences = "FunctionCharts.DeleteSymbolicReferences";

            /// <summary>
            /// The add partition command
            /// </summary>
            public const string AddPartition = "FunctionCharts.AddPartition";
        }


        /// <summary>
        /// Class contains attributes for control flow entries.
        /// </summary>
        internal static class ControlFlow
        {
            /// <summary>
            /// The statement attribute
            /// </summary>
            public const string Statement = "ControlFlow.Statement";

            /// <summary>
            /// The position attribute
            /// </summary>
            public const string Position = "ControlFlow.Position";

            /// <summary>
            /// The program attribute
            /// </summary>
            public const string Program = "ControlFlow.Program";

            /// <summary>
            /// The program readonly attribute
            /// </summary>
            public const string ProgramReadOnly = "ControlFlow.ProgramReadOnly";
            /// <summary>
            /// The program type attribute
            /// </summary>
            public const string ProgramType = "ControlFlow.ProgramType";

            /// <summary>
            /// The variable operand attribute
            /// </summary>
            public const string VariableOperand = "ControlFlow.VariableOperand";

            /// <summary>
            /// The task attribute
            /// </summary>
            public const string Task = "ControlFlow.Task";

            /// <summary>
            /// The optional OutsideTask attribute
            /// </summary>
            public const string OutsideTask = "ControlFlow.OutsideTask";

            /// <summary>
            /// The output assignments attribute
            /// </summary>
            public const string OutputAssignments = "ControlFlow.OutputAssignments";

            /// <summary>
            /// The input assignment attribute
            /// </summary>
            public const string IsInputAssignment = "ControlFlow.IsInputAssignment";

            /// <summary>
            /// The task comment attribute
            /// </summary>
            public const string TaskComment = "ControlFlow.TaskComment";

            /// <summary>
            /// The additional tasks attribute
            /// </summary>
            public const string AdditionalTasks = "ControlFlow.AdditionalTasks";

            /// <summary>
            /// The additional tasks string attribute
            /// </summary>
            public const string AdditionalTasksString = "ControlFlow.AdditionalTasksString";
        }

        /// <summary>
        /// Pages and Views, Core Domain model
        /// </summary>
        public static class FrameApplicationViews
        {
            public const string ProjectNavigatorTree = "Siemens.Automation.FrameApplication.Navigation.Device.Tree";
            public const string ProjectNavigatorDetails = "Siemens.Automation.FrameApplication.Navigation.Device.DetailsView.Default";

            /// <summary>
            /// Ends with a dot. The four views below are this prefix plus one segment, e.g.
            /// FolderPortal + "Details" gives FolderPortalDetails.
            /// </summary>
            public const string FolderPortal = "Siemens.Automation.FrameApplication.Navigation.Device.FolderPortal.";
            public const string FolderPortalDetails = "Siemens.Automation.FrameApplication.Navigation.Device.FolderPortal.Details";
            public const string FolderPortalList = "Siemens.Automation.FrameApplication.Navigation.Device.FolderPortal.List";
            public const string FolderPortalOverview = "Siemens.Automation.FrameApplication.Navigation.Device.FolderPortal.Overview";
            public const string FolderPortalThumbnails = "Siemens.Automation.FrameApplication.Navigation.Device.FolderPortal.Thumbnails";

            /// <summary>
            /// Library views are split into three trees (Project, Global, System), three element
            /// views and one parts view.
            /// </summary>
            public const string LibraryTreeProject = "Siemens.Automation.FrameApplication.Library.Tree.Project";
            public const string LibraryTreeGlobal = "Siemens.Automation.FrameApplication.Library.Tree.Global";
            public const string LibraryTreeSystem = "Siemens.Automation.FrameApplication.Library.Tree.System";
            public const string LibraryElementsDetails = "Siemens.Automation.FrameApplication.Library.Elements.Details";
            public const string LibraryElementsList = "Siemens.Automation.FrameApplication.Library.Elements.List";
            public const string LibraryElementsOverview = "Siemens.Automation.FrameApplication.Library.Elements.Overview";
            public const string LibraryPartsDefault = "Siemens.Automation.FrameApplication.Library.Parts.Default";
        }

        /// <summary>
        /// Setting provider for logic and editor settings
        /// </summary>
        public static class Settings
        {
            /// <summary>
            /// Ends with "/", so appending a key such as PageSize yields
            /// "FunctionCharts/Editor/Cfc/General/PageSize".
            /// </summary>
            public const string SettingsPathPrefix = "FunctionCharts/Editor/Cfc/";
            /// <summary>
            /// A complete path on its own, outside the editor prefix and without a trailing slash.
            /// </summary>
            public const string IntTemplatePath = "FunctionCharts/Logic/IntTemplate";

            /// <summary>
            /// These keys share names with ICfcAttributes members (PageSize, Rows, Columns,
            /// MarginMode, MarginSize); TwoLineMargin has no same-named attribute there.
            /// </summary>
            public const string PageSize = "General/PageSize";
            public const string Rows = "General/Rows";
            public const string Columns = "General/Columns";
            public const string MarginMode = "General/MarginMode";
            public const string MarginSize = "General/MarginSize";
            public const string TwoLineMargin = "General/TwoLineMargin";

            public const string ObjectPickerWidth = "ObjectPicker/Width";
            public const string ObjectPickerHeight = "ObjectPicker/Height";
            public const string ObjectPickerTreeWidth = "ObjectPicker/TreeWidth";
        }

        /// <summary>
        /// Subtypes for folders used in the DomainGrid.xml file.
        /// </summary>
        public static class Subtypes
        {
            /// <summary>
            /// SystemFolder identifier
            /// </summary>
            public const string FunctionChartsFolder = "FunctionChartsFolder";

            /// <summary>
            /// SubFolder identifier
            /// </summary>
            public const string FunctionChartsSubfolder = "FunctionChartsFolder.Subfolder";
        }

        /// <summary>
        /// TrendWatch Attribute Constants
        /// </summary>
        internal static class TrendWatchAttributes
        {
            /// <summary>
            /// These ids share the "FunctionCharts." prefix with commands such as AddTrendView, but
            /// none repeats a Commands value.
            /// </summary>
            public const string TimeSpan = "FunctionCharts.TimeSpan";
            public const string Min = "FunctionCharts.Min";
            public const string Max = "FunctionCharts.Max";
            /// <summary>
            /// Differs from ControlFlow.Position only in its prefix, so the two are distinct ids.
            /// </summary>
            public const string Position = "FunctionCharts.Position";
            public const string Mode = "FunctionCharts.Mode";
            public const string Unit = "FunctionCharts.Unit";
            public const string CurveColor = "FunctionCharts.CurveColor";
            public const string Emphasis = "FunctionCharts.Emphasis";
            public const string CycleTime = "FunctionCharts.CycleTime";
            public const string PointStyle = "FunctionCharts.PointStyle";
            public const string ValueItemType = "FunctionCharts.ValueItemType";
        }
    }
}
