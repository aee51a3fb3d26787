using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Automation.UI.Theming;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	/// <summary>
	/// Summary description for Constants.
	/// </summary>
	internal class EsConstants
	{
		#region CommandList
		/// <summary>
		/// Pairs a command id with its undo behaviour for the command lists below. As a struct, it
		/// is copied when read into a variable. Changing a field of such a copy leaves the array
		/// entry as it was; only writing through the array index changes the entry.
		/// </summary>
		public struct CommandListEntry
		{
			/// <summary>
			/// Command id string, in these lists one of the Command constants of this class or a
			/// literal id. It is matched as text, so any typo becomes a silent mismatch, not a
			/// compile error.
			/// </summary>
			public string Command;
			/// <summary>
			/// In the lists below, TargetUndo is given to connect, arrange, add and insert
			/// commands. View toggles, zoom, the combo boxes and paste are TargetNoUndo.
			/// </summary>
			public Siemens.Automation.CommonServices.TargetUndoBehavior UndoBehavior;

			/// <summary>
			/// Both values are stored as given, with no check for a null or repeated command id.
			/// Each list must avoid duplicates itself.
			/// </summary>
			public CommandListEntry(string command, Siemens.Automation.CommonServices.TargetUndoBehavior undoBehavior)
			{
				Command = command;
				UndoBehavior = undoBehavior;
			}
		}

        /// <summary>
        /// Commands of the wiring editor with the undo behaviour given for each. Several constants
        /// used here are declared further down; const fields are compile-time values, so their
        /// place in the file does not matter, unlike static readonly fields. readonly fixes only
        /// the array reference, while the entries and their fields stay writable. Writing to an
        /// element therefore changes the list for every user. An id may also appear in
        /// SfcEditorCommands with another behaviour. CommandInsertTextBlock is TargetNoUndo here
        /// and TargetUndo there, so the behaviour that applies depends on which list is used.
        /// </summary>
        public static readonly CommandListEntry[] WiringEditorCommands = new CommandListEntry[]
		{
			new CommandListEntry(CommandModifyEdit, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandMarginMode, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandShowPage, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandShowPageNumbers, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandShowUnits, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandShowParameterComments, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandShowTaskNames, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandHighlightDataFlow, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandShowGrid, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandArrangeObjects, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(CommandTwoLineMargin, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandShowRunSequence, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandMoveArea, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),

			new CommandListEntry(CommandAddNewTextBlock, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(CommandInsertTextBlock, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandAddSubChart, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(CommandInsertChart, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandZoomFactor, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandZoomIn, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandZoomOut, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandZoomSelection, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandZoomFitToScreen, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandAppSelectAll, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),

			new CommandListEntry(EsConstants.CommandConnect, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(EsConstants.CommandToggleTestMode, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(EsConstants.CommandConnectToOperand, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(EsConstants.CommandConnectToChart, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(EsConstants.CommandConnectToChartTextual, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
            new CommandListEntry(EsConstants.CommandReloadLayout, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),

			new CommandListEntry(CommandZoomComboBox, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandPartitionComboBox, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandTaskComboBox, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),

			new CommandListEntry(CommandMoveConnection, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(PrintEditorCommand, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandPaste, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandAppCreateNewObject, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandToolbarAddPartition, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandToolbarDeletePartition, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(Siemens.Welrator.FunctionCharts.Editor.EsConstants.CommandOpenSecondEditor, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo)
		};

		/// <summary>
		/// Commands of the SFC editor. The set loop target and set jump target entries use literal
		/// ids that have no constant in this class, so a rename must be made in the literal and
		/// wherever that id is compared. The trailing comma after the last entry is allowed in C#
		/// array initializers.
		/// </summary>
		public static readonly CommandListEntry[] SfcEditorCommands = new CommandListEntry[]
		{
			new CommandListEntry(CommandNoInsert, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetNoUndo),
			new CommandListEntry(CommandInsertSequence, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(CommandInsertAlternative, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(CommandInsertSimultaneous, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(CommandInsertJump, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(CommandInsertLoop, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry(CommandInsertTextBlock, Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),

			new CommandListEntry("FunctionCharts.SetLoopTarget", Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
			new CommandListEntry("FunctionCharts.SetJumpTarget", Siemens.Automation.CommonServices.TargetUndoBehavior.TargetUndo),
		};
		#endregion CommandList

		/// <summary>
		/// Xml data path - View data
		/// </summary>
		public const string XmlDataViewSubPath = "Views";

		/// <summary>
		/// Xml data path - Editor
		/// </summary>
		public const string XmlDataEditorSubPath = "Editor";

		/// <summary>
		/// Xml data path - Settings tab
		/// </summary>
		public const string XmlDataSettingsSubPath = "SettingsTab";

		/// <summary>
		/// Xml data path - Properties tab
		/// </summary>
		public const string XmlDataPropertiesSubPath = "PropertiesTab";

		/// <summary>
		/// Xml data path - Statistics tab
		/// </summary>
		public const string XmlDataStatisticSubPath = "StatisticsTab";

		/// <summary>
		/// Xml data path - Block types tab
		/// </summary>
		public const string XmlDataBlockTypesSubPath = "BlockTypesTab";

		/// <summary>
		/// Xml data path - Block instances tab
		/// </summary>
		public const string XmlDataBlockInstancesSubPath = "BlockInstancesTab";

        /// <summary>
        /// The Feedback settings file for the Editor.
        /// </summary>
        public const string FeedbackXmlFile = "meta\\FeedbackService\\Welrator-FunctionCharts-Editor-Feedback.xml";

        /// <summary>
        /// Xml grid file for the interface grid in property tab.
        /// </summary>
        public const string InterfaceGridXmlFile = "Welrator-FunctionCharts-Interface-Grid.xml";

        /// <summary>
        /// Xml grid file for the ControlFlowEditor.
        /// </summary>
        public const string ControlFlowGridXmlFile = "Welrator-FunctionCharts-ControlFlowEditor-Grid.xml";

        /// <summary>
        /// Xml grid file for the ProgramSequenceView.
        /// </summary>
        public const string ProgramSequenceGridXmlFile = "Welrator-FunctionCharts-ProgramSequence-Grid.xml";

        /// <summary>
        /// Xml grid file for the TaskSequence.
        /// </summary>
        public const string TaskSequenceGridXmlFile = "Welrator-FunctionCharts-TaskSequence-Grid.xml";

        /// <summary>
        /// Xml grid file for the SymbolicReferences.
        /// </summary>
        public const string SymbolicReferencesGridXmlFile = "Welrator-FunctionCharts-SymbolicReferences-Grid.xml";

        /// <summary>
        /// Xml grid file for the TrendView.
        /// </summary>
        public const string TrendViewGridXmlFile = "Welrator-FunctionCharts-TrendView-Grid.xml";

        /// <summary>
        /// Xml grid file for the WatchTable.
        /// </summary>
        public const string WatchTableGridXmlFile = "Welrator-FunctionCharts-WatchTable-Grid.xml";

        /// <summary>
        /// Xml grid file for the ForceTable.
        /// </summary>
        public const string ForceTableGridXmlFile = "Welrator-FunctionCharts-ForceTable-Grid.xml";

		/// <summary>
		/// Xml filter for load dialog
		/// </summary>
		public const string XmlFilter = "*.xml";

		/// <summary>
		/// Name of the settings directory to store editor behaviour
		/// </summary>
		public const string SettingsDirName = "FunctionCharts";

        /// <summary>
        /// Service name used as a text key. Its exact string matters, not the constant's name.
        /// </summary>
        public const string ClipboardServiceName = "Siemens.Automation.CommonServices.ClipboardService.Clipboard";


        /// <summary>
        /// DataModel access constants
        /// </summary>
        public const string DomainModelCharts = "Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder";
        
        /// <summary>
        /// To activate the control flow editor.
        /// </summary>
        public const string ControlFlowViewDlcId = "Siemens.Welrator.FunctionCharts.Editor.ControlFlowEditor";

        /// <summary>
        /// To activate the program sequence editor.
        /// </summary>
        public const string ProgramSequenceViewDlcId = "Siemens.Welrator.FunctionCharts.Editor.ProgramSequenceEditor";

        /// <summary>
        /// To activate the task sequence editor.
        /// </summary>
        public const string TaskSequenceViewDlcId = "Siemens.Welrator.FunctionCharts.Editor.TaskSequenceEditor";

        /// <summary>
        /// To activate the symbolic references editor.
        /// </summary>
        public const string SymbolicReferencesViewDlcId = "Siemens.Welrator.FunctionCharts.Editor.SymbolicReferencesEditor";

        /// <summary>
        /// DLC ids are plain strings compared as text, so a change must be made wherever the same
        /// id is declared or requested.
        /// </summary>
        public const string EditorCommandsDlcId = "Siemens.Welrator.FunctionCharts.Editor.EditorCommands";
        
        public const string ChartSequenceStarter = "Siemens.Welrator.FunctionCharts.Starter.ChartSequence";
        
        public const string CommandTargetDlc = "Siemens.Welrator.FunctionCharts.Editor.CommandTarget";

        /// <summary>
        /// To activate the trendview editor.
        /// </summary>
        public const string TrendViewData = "Siemens.Welrator.FunctionCharts.TrendWatchModel.TrendViewData";

        /// <summary>
        /// To activate the watchtable editor.
        /// </summary>
        public const string WatchTableData = "Siemens.Welrator.FunctionCharts.TrendWatchModel.WatchTableData";

        /// <summary>
        /// To activate the forcetable editor.
        /// </summary>
		public const string ForceTableBrowsable = "Siemens.Welrator.FunctionCharts.Starter.ForceTable";
		/// <summary>
		/// DataLink path for the editor views
		/// </summary>
		public const string EditorViews = "EditorViews";

		/// <summary>
		/// DataLink path for the editor color settings
		/// </summary>
		public const string EditorColors = "EditorColors";

		/// <summary>
		/// Suffix for cfc (name)
		/// </summary>
		public const string CfcEditorName = "CFC";

		/// <summary>
		/// Suffix for the sfc editor
		/// </summary>
		public const string SfcEditorName = "SFC";

		/// <summary>
		/// Suffix for program sequences
		/// </summary>
		public const string ResourceEditorName = "Resources";

		/// <summary>
		/// Suffix for TrendView / WatchTable
		/// </summary>
		public const string TrendWatchEditorName = "TrendWatch";

		/// <summary>
		/// View id attribut in xml view data
		/// </summary>
		public const string ViewId = "ViewId";

		/// <summary>
		/// Palette id attribut in xml view data
		/// </summary>
		public const string PaletteId = "TopPaletteId";

		/// <summary>
		/// Main view attribut in xml view data
		/// </summary>
		public const string MainView = "MainView";

		/// <summary>
		/// Hide attribut in xml view data
		/// </summary>
		public const string Hide = "Hide";

		/// <summary>
		/// True attribut in xml view data for hide
		/// </summary>
		public const string XmlTrue = "true";

		/// <summary>
		/// View to open attribut in xml view data
		/// </summary>
		public const string ViewToOpen = "View";

		/// <summary>
		/// DataFlow as value in xml view data
		/// </summary>
		public const string ViewDataFlow = "DataFlow";

		/// <summary>
		/// ControlFlow as value in xml view data
		/// </summary>
		public const string ViewControlFlow = "ControlFlow";

		/// <summary>
		/// Xml print macro for printing block instances
		/// </summary>
		public const string PrintClass = "PrintClass";

		/// <summary>
		/// DLC ID for print Editor
		/// </summary>
		public const string PrintDlc = "PrintDlc";

		#region Common Commands

		/// <summary>
		/// Command for open instance dialog
		/// </summary>
		public const string EditObject = "Application.EditObject";

		/// <summary>
		/// Command for open target of a block
		/// </summary>
		public const string CommandOpenTarget = "FunctionCharts.OpenTarget";

		/// <summary>
		/// Command for modifying edit
		/// </summary>
		public const string CommandModifyEdit = "FunctionCharts.ModifyEdit";

		/// <summary>
		/// Command move up/down mode
		/// </summary>
		public const string CommandMarginMode = "FunctionCharts.MarginMode";

		/// <summary>
		/// Command for page numbers
		/// </summary>
		public const string CommandShowPageNumbers = "FunctionCharts.ShowPageNumbers";

		/// <summary>
		/// Command for show page
		/// </summary>
		public const string CommandShowPage = "FunctionCharts.ShowPage";

		/// <summary>
		/// Command for show units
		/// </summary>
		public const string CommandShowUnits = "FunctionCharts.ShowUnits";

		/// <summary>
		/// Command for show parameter comments
		/// </summary>
		public const string CommandShowParameterComments = "FunctionCharts.ShowParameterComments";

		/// <summary>
		/// Command for show task names
		/// </summary>
		public const string CommandShowTaskNames = "FunctionCharts.ShowTaskNames";

		/// <summary>
		/// Command for highlight DataFlow
		/// </summary>
		public const string CommandHighlightDataFlow = "FunctionCharts.HighlightDataFlow";

		/// <summary>
		/// Command for show grid
		/// </summary>
		public const string CommandShowGrid = "FunctionCharts.ShowGrid";

		/// <summary>
		/// Command for enable two line mode
		/// </summary>
		public const string CommandTwoLineMargin = "FunctionCharts.TwoLineMargin";

		/// <summary>
		/// Command for show run numbers
		/// </summary>
		public const string CommandShowRunSequence = "FunctionCharts.ShowRunSequence";

		/// <summary>
		/// Command for scroll mode (move area)
		/// </summary>
		public const string CommandMoveArea = "FunctionCharts.MoveArea";

		/// <summary>
		/// Insert a chart
		/// </summary>
		public const string CommandInsertChart = "FunctionCharts.InsertChart";

		/// <summary>
		/// Insert a textblock
		/// </summary>
		public const string CommandInsertTextBlock = "FunctionCharts.InsertTextBlock";

		/// <summary>
		/// Arrange objects left and top
		/// </summary>
		public const string CommandArrangeObjects = "FunctionCharts.ArrangeObjects";

		/// <summary>
		/// ReadBack to textblocks
		/// </summary>
		public const string CommandReadBack = "FunctionCharts.ReadBack";

		/// <summary>
		/// Command for zoom with page scale buttons
		/// </summary>
		public const string CommandZoomFactor = "Application.ZoomFactor";

		/// <summary>
		/// Command for page scale button 'zoom in'
		/// </summary>
		public const string CommandZoomIn = "Application.ZoomIn";

		/// <summary>
		/// Command for page scale button 'zoom out'
		/// </summary>
		public const string CommandZoomOut = "Application.ZoomOut";

		/// <summary>
		/// Command for quick key 'Delete'
		/// </summary>
		public const string CommandAppDelete = "Application.Delete";

		/// <summary>
		/// Rename selected object
		/// </summary>
		public const string CommandAppRename = "Application.Rename";

		/// <summary>
		/// Create new object in corresponding editor
		/// </summary>
		public const string CommandAppCreateNewObject = "Application.CreateNewObject";

		/// <summary>
		/// Goto navigation for selected connection or connector
		/// </summary>
		public const string CommandGotoNavigation = "Application.GotoNavigation";

		/// <summary>
		/// Command for move connection
		/// </summary>
		public const string CommandMoveConnection = "FunctionCharts.Paste";

		/// <summary>
		/// Command for adding a partition via toolbar button
		/// </summary>
		public const string CommandToolbarAddPartition = "FunctionCharts.ToolbarAddPartition";

		/// <summary>
		/// Command for add a partition
		/// </summary>
		public const string CommandAddPartition = "FunctionCharts.AddPartition";

		/// <summary>
		/// Command for deleting a partition via toolbar button
		/// </summary>
		public const string CommandToolbarDeletePartition = "FunctionCharts.ToolbarDeletePartition";

		/// <summary>
		/// Command for next partition
		/// </summary>
		public const string CommandNextPartition = "FunctionCharts.NextPartition";

		/// <summary>
		/// Command for previous partition
		/// </summary>
		public const string CommandPreviousPartition = "FunctionCharts.PreviousPartition";

		/// <summary>
		/// Open an another editor for ProgSeqView
		/// </summary>
		public const string CommandOpenSecondEditor = "FunctionCharts.OpenSecondEditor";
		#endregion

		#region Sfc Commands
		/// <summary>
		/// Insert no element after this one
		/// </summary>
		public const string CommandNoInsert = "FunctionCharts.NoInsert";

		/// <summary>
		/// Insert a sequence after this one
		/// </summary>
		public const string CommandInsertSequence = "FunctionCharts.InsertSequence";

		/// <summary>
		/// Insert an alternative after this one
		/// </summary>
		public const string CommandInsertAlternative = "FunctionCharts.InsertAlternative";

		/// <summary>
		/// Insert a simultaneous after this one
		/// </summary>
		public const string CommandInsertSimultaneous = "FunctionCharts.InsertSimultaneous";

		/// <summary>
		/// Insert a jump after this one
		/// </summary>
		public const string CommandInsertJump = "FunctionCharts.InsertJump";

		/// <summary>
		/// Insert a loop after this one
		/// </summary>
		public const string CommandInsertLoop = "FunctionCharts.InsertLoop";

        #endregion

        #region ActionGroups
        #region MyGroup

        #region MyTabOrder

        #endregion MyTabOrder
        #endregion MyGroup
        #endregion ActionGroups

        #region ActionCommands
        #region MyGroupCommands

        #region MyTabOrderCommands

        /// <summary>
        /// Select all
        /// </summary>
        public const string CommandAppSelectAll = "Application.SelectAll";

        /// <summary>
        /// Zoom selection
        /// </summary>
        public const string CommandZoomSelection = "FunctionCharts.ZoomSelection";

        /// <summary>
        /// Zoom fit to screen
        /// </summary>
        public const string CommandZoomFitToScreen = "Application.ZoomFitToScreen";

        /// <summary>
        /// Zoom combo box
        /// </summary>
        public const string CommandZoomComboBox = "FunctionCharts.ZoomComboBox";

        /// <summary>
        /// Task combo box
        /// </summary>
        public const string CommandTaskComboBox = "FunctionCharts.TaskComboBox";

        /// <summary>
        /// Partition combo box
        /// </summary>
        public const string CommandPartitionComboBox = "FunctionCharts.PartitionComboBox";

        /// <summary>
        /// Sequence combo box
        /// </summary>
        public const string CommandSequenceComboBox = "FunctionCharts.SequenceComboBox";

        /// <summary>
        /// Connect command
        /// </summary>
        public const string CommandConnect = "FunctionCharts.Editor.Connect";

        /// <summary>
        /// Enable/Disable Online mode commands
        /// </summary>
        public const string CommandToggleTestMode = "FunctionCharts.Editor.ToggleTestMode";

        /// <summary>
        /// Use this command to connect to an existing operand.
        /// </summary>
        public const string CommandConnectToOperand = "FunctionCharts.Editor.ConnectToOperand";

        /// <summary>
        /// Use this command to connect to a new or existing chart.
        /// </summary>
        public const string CommandConnectToChart = "FunctionCharts.Editor.ConnectToChart";

        /// <summary>
        /// Use this command to connect to a new or existing chart in textual presentation mode.
        /// </summary>
        public const string CommandConnectToChartTextual = "FunctionCharts.Editor.ConnectToChartTextual";

        /// <summary>
        /// Command reload for the layout and the menus
        /// </summary>
        public const string CommandReloadLayout = "FunctionCharts.Editor.ReloadLayouts";

        #endregion MyTabOrderCommands

        #region MyMenuOrderCommands
        /// <summary>
        /// Add new text block command, displayed as TEXT
        /// </summary>
        public const string CommandAddNewTextBlock = "FunctionCharts.AddNewTextBlock";

        /// <summary>
        /// Add Sub Chart
        /// </summary>
        public const string CommandAddSubChart = "FunctionCharts.AddSubChart";

        /// <summary>
        /// Add a new chart.
        /// </summary>
        public const string CommandAddNewChart = "FunctionCharts.AddNewChart";

        /// <summary>
        /// a URI of the target of a connection.
        /// Goto ControlFlow editor
        /// </summary>
        public const string CommandGotoControlFlow = "FunctionCharts.GotoControlFlow";

        /// <summary>
        /// a URI of the target of a connection.
        /// Goto DataFlow editor
        /// </summary>
        public const string CommandGotoDataFlow = "FunctionCharts.GotoDataFlow";

        /// <summary>
        /// Optimize all sequences of the FC
        /// Order will be adapted
        /// </summary>
        public const string CommandOptimizeSequenceDialog = "FunctionCharts.OptimizeSequenceDialog";

        /// <summary>
        /// Open the source Chart of Textual Link
        /// </summary>
        public const string CommandOpenParentChart = "FunctionCharts.OpenParentChart";

        /// <summary>
        /// a URI of the target of a connection.
        /// </summary>
        public const string CommandGotoConnectionTarget = "FunctionCharts.GotoConnectionTarget";

        /// <summary>
        /// Go back to the older view.
        /// </summary>
        public const string CommandGoBack = "FunctionCharts.GoBack";

        /// <summary>
        /// Optimize all sequences of all charts
        /// Order will be adapted
        /// </summary>
        public const string CommandOptimizeChart = "FunctionCharts.OptimizeChart";

        /// <summary>
        /// Optimize sequence recursive (sub sequences)
        /// </summary>
        public const string CommandOptimizeChartSequence = "FunctionCharts.OptimizeChartSequence";

        /// <summary>
        /// Optimize and insert recursive
        /// </summary>
        public const string CommandArgsRecursive = "Recursive";

		/// <summary>
		/// Axis Margin Double Click
		/// </summary>
		public const string CommandAxisMoveCurve = "FunctionCharts.AxisMoveCurve";

        /// <summary>
        /// New User Defined Axis (Analog)
        /// </summary>
        public const string CommandNewAnalogAxis = "FunctionCharts.NewAnalogAxis";

        /// <summary>
        /// New User Defined Axis (Digital)
        /// </summary>
        public const string CommandNewDigitalAxis = "FunctionCharts.NewDigitalAxis";

        /// <summary>
        /// AddAnalogAxis SubCommand
        /// </summary>
        public const string SubCommandAddAnalogAxis = "FunctionCharts.AddAnalogAxis";

        /// <summary>
        /// AddDigitalAxis SubCommand
        /// </summary>
        public const string SubCommandAddDigitalAxis = "FunctionCharts.AddDigitalAxis";

        /// <summary>
        /// TimeSpan Combobox
        /// </summary>
        public const string CommandTimeSpanComboBox = "FunctionCharts.TimeSpan";

		#endregion MyMenuOrderCommands

        #region MyContextMenuOrderCommands

	    /// <summary>
        /// a URI of the navigation source
        /// PrintEditor Command
        /// </summary>
        public const string PrintEditorCommand = "Common.DocumentSelectionRequest";

        /// <summary>
        /// Command copy for button- and menu-access
        /// </summary>
        public const string CommandCopy = "Common.Copy";

        /// <summary>
        /// Command cut for button- and menu-access
        /// </summary>
        public const string CommandCut = "Common.Cut";

        /// <summary>
        /// Command paste for button- and menu-access
        /// </summary>
        public const string CommandPaste = "Common.Paste";

        /// <summary>
        /// Command delete for button- and menu-access
        /// </summary>
        public const string CommandDelete = "Common.Delete";

        /// <summary>
        /// Command rename for button- and menu-access
        /// </summary>
        public const string CommandRename = "Common.Rename";

		/// <summary>
		/// Text id for command overView
		/// </summary>
		public const string CommandTextOverView = "OverView";

		/// <summary>
		/// Text id for command DetailedoverView
		/// </summary>
		public const string CommandTextDetailedOverView = "OverViewDetailed";

		/// <summary>
		/// Text id for command ToolTipoverView
		/// </summary>
		public const string CommandTextToolTipOverView = "TooltipOverView";

        /// <summary>
        /// Text id for command MarginMode
        /// </summary>
        public const string CommandTextMarginMode = "MarginMode";

        /// <summary>
        /// Text id for command DetailedMarginMode
        /// </summary>
        public const string CommandTextDetailedMarginMode = "MarginModeDetailed";

        /// <summary>
        /// Text id for command ToolTipMarginMode
        /// </summary>
        public const string CommandTextToolTipMarginMode = "TooltipMarginMode";

        /// <summary>
        /// Text id for command ShowPage
        /// </summary>
        public const string CommandTextShowPage = "ShowPage";

        /// <summary>
        /// Text id for command DetailedShowPage
        /// </summary>
        public const string CommandTextDetailedShowPage = "ShowPageDetailed";

        /// <summary>
        /// Text id for command ToolTipShowPage
        /// </summary>
        public const string CommandTextToolTipShowPage = "TooltipShowPage";

        /// <summary>
        /// Text id for command ShowPageNumbers
        /// </summary>
        public const string CommandTextShowPageNumbers = "ShowPageNumbers";

        /// <summary>
        /// Text id for command DetailedShowPageNumbers
        /// </summary>
        public const string CommandTextDetailedShowPageNumbers = "ShowPageNumbersDetailed";

        /// <summary>
        /// Text id for command ToolTipShowPageNumbers
        /// </summary>
        public const string CommandTextToolTipShowPageNumbers = "TooltipShowPageNumbers";

		/// <summary>
		/// Text id for command ShowUnits
		/// </summary>
		public const string CommandTextShowUnits = "ShowUnits";

		/// <summary>
		/// Text id for command DetailedShowUnits
		/// </summary>
		public const string CommandTextDetailedShowUnits = "ShowUnitsDetailed";

		/// <summary>
		/// Text id for command ToolTipShowUnits
		/// </summary>
		public const string CommandTextToolTipShowUnits = "TooltipShowUnits";

        /// <summary>
        /// Text id for command ShowGrid
        /// </summary>
        public const string CommandTextShowGrid = "ShowGrid";

        /// <summary>
        /// Text id for command DetailedShowGrid
        /// </summary>
        public const string CommandTextDetailedShowGrid = "ShowGridDetailed";

        /// <summary>
        /// Text id for command ToolTipShowGrid
        /// </summary>
        public const string CommandTextToolTipShowGrid = "TooltipGridPage";

        /// <summary>
        /// Text id for command ArrangeObjects
        /// </summary>
        public const string CommandTextArrangeObjects = "ArrangeObjects";

        /// <summary>
        /// Text id for command DetailedArrangeObjects
        /// </summary>
        public const string CommandTextDetailedArrangeObjects = "ArrangeObjectsDetailed";

        /// <summary>
        /// Text id for command ToolTipArrangeObjects
        /// </summary>
        public const string CommandTextToolTipArrangeObjects = "TooltipArrangeObjects";

        /// <summary>
        /// Text id for command TwoLineMargin
        /// </summary>
        public const string CommandTextTwoLineMargin = "TwoLineMargin";

        /// <summary>
        /// Text id for command DetailedTwoLineMargin
        /// </summary>
        public const string CommandTextDetailedTwoLineMargin = "TwoLineMarginDetailed";

        /// <summary>
        /// Text id for command ToolTipTwoLineMargin
        /// </summary>
        public const string CommandTextToolTipTwoLineMargin = "TooltipTwoLineMargin";

        /// <summary>
        /// Text id for command ShowRunSequence
        /// </summary>
        public const string CommandTextShowRunSequence = "ShowRunSequence";

        /// <summary>
        /// Text id for command DetailedShowRunSequence
        /// </summary>
        public const string CommandTextDetailedShowRunSequence = "ShowRunSequenceDetailed";

        /// <summary>
        /// Text id for command ToolTipShowRunSequence
        /// </summary>
        public const string CommandTextToolTipShowRunSequence = "TooltipShowRunSequence";

        /// <summary>
        /// Text id for command MoveArea
        /// </summary>
        public const string CommandTextMoveArea = "MoveArea";

        /// <summary>
        /// Text id for command DetailedMoveArea
        /// </summary>
        public const string CommandTextDetailedMoveArea = "MoveAreaDetailed";

        /// <summary>
        /// Text id for command ZoomIn
        /// </summary>
        public const string CommandTextZoomIn = "ZoomIn";

        /// <summary>
        /// Text id for command DetailedZoomIn
        /// </summary>
        public const string CommandTextDetailedZoomIn = "ZoomInDetailed";

        /// <summary>
        /// Text id for command ToolTipZoomIn
        /// </summary>
        public const string CommandTextToolTipZoomIn = "TooltipZoomIn";

        /// <summary>
        /// Text id for command ZoomOut
        /// </summary>
        public const string CommandTextZoomOut = "ZoomOut";

        /// <summary>
        /// Text id for command DetailedZoomOut
        /// </summary>
        public const string CommandTextDetailedZoomOut = "ZoomOutDetailed";

        /// <summary>
        /// Text id for command ToolTipZoomOut
        /// </summary>
        public const string CommandTextToolTipZoomOut = "TooltipZoomOut";

        /// <summary>
        /// Text id for command ZoomSelection
        /// </summary>
        public const string CommandTextZoomSelection = "ZoomSelection";

        /// <summary>
        /// Text id for command DetailedZoomSelection
        /// </summary>
        public const string CommandTextDetailedZoomSelection = "ZoomSelectionDetailed";

        /// <summary>
        /// Text id for command ToolTipZoomSelection
        /// </summary>
        public const string CommandTextToolTipZoomSelection = "TooltipZoomSelection";

        /// <summary>
        /// Text id for command ZoomFitToScreen
        /// </summary>
        public const string CommandTextZoomFitToScreen = "ZoomFitToScreen";

        /// <summary>
        /// Text id for command DetailedZoomFitToScreen
        /// </summary>
        public const string CommandTextDetailedZoomFitToScreen = "ZoomFitToScreenDetailed";

        /// <summary>
        /// Text id for command ToolTipZoomFitToScreen
        /// </summary>
        public const string CommandTextToolTipZoomFitToScreen = "TooltipZoomFitToScreen";

        /// <summary>
        /// Text id for command AddNewTextBlock
        /// </summary>
        public const string CommandTextAddNewTextBlock = "AddNewTextBlock";

        /// <summary>
        /// Text id for command DetailedAddNewTextBlock
        /// </summary>
        public const string CommandTextAddNewTextBlockDetailed = "AddNewTextBlockDetailed";

        /// <summary>
        /// Text id for command ToolTipAddNewTextBlock
        /// </summary>
        public const string CommandTextToolTipAddNewTextBlock = "TooltipAddNewTextBlock";

        /// <summary>
        /// Text id for command AddSubChart
        /// </summary>
        public const string CommandTextAddSubChart = "AddSubChart";

        /// <summary>
        /// Text id for command AddSubChart
        /// </summary>
        public const string CommandTextAddSubChartDetailed = "AddSubChartDetailed";

        /// <summary>
        /// Text id for command AddSubChart
        /// </summary>
        public const string CommandTextToolTipAddSubChart = "TooltipAddSubChart";

        /// <summary>
        /// Text id for command Connect
        /// </summary>
        public const string CommandTextConnect = "Connect";

        /// <summary>
        /// Text id for command Detailed Connect
        /// </summary>
        public const string CommandTextConnectDetailed = "ConnectDetailed";

        /// <summary>
        /// Text id for command ToolTipConnect
        /// </summary>
        public const string CommandTextToolTipConnect = "TooltipConnect";

        /// <summary>
        /// Text id for command MoveConnection
        /// </summary>
        public const string CommandTextMoveConnection = "MoveConnection";

        /// <summary>
        /// Text id for command Detailed MoveConnection
        /// </summary>
        public const string CommandTextMoveConnectionDetailed = "MoveConnectionDetailed";

        /// <summary>
        /// Text id for command ToolTipMoveConnection
        /// </summary>
        public const string CommandTextToolTipMoveConnection = "TooltipMoveConnection";

        /// <summary>
        /// Text id for command AddNewConnection
        /// </summary>
        public const string CommandTextAddNewConnection = "AddNewConnection";

        /// <summary>
        /// Text id for command AddNewConnectionDetailed
        /// </summary>
        public const string CommandTextAddNewConnectionDetailed = "AddNewConnectionDetailed";

        /// <summary>
        /// Text id for command ToolTipAddNewConnection
        /// </summary>
        public const string CommandTextToolTipAddNewConnection = "TooltipAddNewConnection";

        /// <summary>
        /// Text id for command AddPartition
        /// </summary>
        public const string CommandTextAddPartition = "AddPartition";

        /// <summary>
        /// Text id for command AddPartitionDetailed
        /// </summary>
        public const string CommandTextDetailedAddPartition = "AddPartitionDetailed";

        /// <summary>
        /// Text id for command ToolTipAddPartition
        /// </summary>
        public const string CommandTextToolTipAddPartition = "TooltipAddPartition";

        /// <summary>
        /// Text id for command DeletePartition
        /// </summary>
        public const string CommandTextDeletePartition = "DeletePartition";

        /// <summary>
        /// Text id for command DetailedDeletePartition
        /// </summary>
        public const string CommandTextDetailedDeletePartition = "DeletePartitionDetailed";

        /// <summary>
        /// Text id for command ToolTipDeletePartition
        /// </summary>
        public const string CommandTextToolTipDeletePartition = "TooltipDeletePartition";
		
        /// <summary>
        /// Command Argument for Connector Navigation menu
        /// </summary>
        public const string CommandArgsGotoConnector = "Connector";
        
        /// <summary>
        /// Command Argument for Connector Navigation menu
        /// </summary>
        public const string CommandArgsConnection = "Connection";

        /// <summary>
        /// Text id for command Update
        /// </summary>
        public const string CommandTextUpdate = "MenuUpdate";

        /// <summary>
        /// Text id for command Detailed Update
        /// </summary>
        public const string CommandTextDetailedUpdate = "MenuUpdateDetailed";

        /// <summary>
        /// Text id for command ToolTipUpdate
        /// </summary>
        public const string CommandTextTooltipUpdate = "TooltipUpdate";

        /// <summary>
        /// Text id for command ExpandTree
        /// </summary>
        public const string CommandTextExpandTree = "MenuExpandTree";

        /// <summary>
        /// Text id for command Detailed ExpandTree
        /// </summary>
        public const string CommandTextDetailedExpandTree = "MenuExpandTreeDetailed";

        /// <summary>
        /// Text id for command ToolTipExpandTree
        /// </summary>
        public const string CommandTextToolTipExpandTree = "TooltipExpandTree";

        /// <summary>
        /// Command Argument for Variable
        /// </summary>
        public const string CommandArgsVariable = "Variable";

        /// <summary>
        /// Command Argument for Curve
        /// </summary>
        public const string CommandArgsCurve = "Curve";

        /// <summary>
        /// Command Argument for Axis
        /// </summary>
        public const string CommandArgsAxis = "Axis";

	    #endregion MyContextMenuOrderCommands

        #region MyToolbarOrderCommands
        /// <summary>
        /// CommandInsertItem ToolbarOrder, keep unique name
        /// </summary>
        public const string CommandInsertItem = "FunctionCharts.InsertItem";

        /// <summary>
        /// CommandRemoveItem ToolbarOrder, keep unique name
        /// </summary>
        public const string CommandRemoveItem = "FunctionCharts.RemoveItem";


        /// <summary>
        /// CommandCopyItem ToolbarOrder, keep unique name
        /// </summary>
        public const string CommandCopyItem = "FunctionCharts.CopyItem";
        

        #endregion MyToolbarOrderCommands

        #region Command Arguments

        /// <summary>
        /// Zoom string argument for commands
        /// </summary>
        public const string CommandArgsZoomFactor = "ZoomFactor";

        /// <summary>
        /// NewTarget
        /// </summary>
        public const string CommandArgsNewTarget = "NewTarget";

        /// <summary>
        /// Open argument
        /// </summary>
        public const string CommandArgsOpenArgument = "OpenArgument";

        /// <summary>
        /// Required editor
        /// </summary>
        public const string CommandArgsRequiredEditor = "RequiredEditor";

        /// <summary>
        /// Preferred editor
        /// </summary>
        public const string CommandArgsPreferredEditor = "PreferredEditor";

        /// <summary>
        /// Excluded editor
        /// </summary>
        public const string CommandArgsExcludedEditor = "ExcludedEditor";

        /// <summary>
        /// Contains DragDropArgs
        /// </summary>
        public const string CommandArgsPaste = "DragEventArgs";

        /// <summary>
        /// Control Key
        /// </summary>
        public const string CommandArgsControlPressed = "ControlPressed";

        /// <summary>
        /// Show Object Picker Dialog
        /// </summary>
        public const string CommandArgsShowObjectPicker = "ShowObjectPicker";

        /// <summary>
        /// Source Object = StringArray
        /// </summary>
        public const string CommandArgsSourceObject = "SourceObject";

        /// <summary>
        /// Position of Drop (MouseEvent Coordinate)
        /// </summary>
        public const string CommandArgsDragPosition = "DragPosition";

        /// <summary>
        /// Use this argument data to identify the connector of a value source object.
        /// </summary>
        public const string CommandArgsValueSourceObjectConnector = "Connector";

        /// <summary>
        /// Use this argument data to identify the connection of a value source object.
        /// </summary>
        public const string CommandArgsValueSourceObjectConnection = "Connection";


        #endregion ActionCommand Arguments

        #endregion MyGroupCommands

        #endregion ActionCommands

        #region MultiCommands
        /// <summary>
        /// Multi-command ids, as plain strings like the command ids above. The constant name and
        /// its string value are independent, so a rename of one leaves the other unchanged.
        /// </summary>
        public const string MCResize = "FunctionCharts.MultiCommandResize";
        public const string MCSetPropertValue = "FunctionCharts.MultiCommandSetPropertyValue";
		#endregion
		#region ExecuteCommands
		public const string ExecuteCreate = "FunctionCharts.ExecuteCreate";
		#endregion

        #region MenuTexts, Tooltip's and Status line texts
        /// <summary>
        /// Menu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertNone'.
        /// </summary>
        public const string CommandTextNoInsert = "NoInsert";
        /// <summary>
        /// ScndMenu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertNone'.
        /// </summary>
        public const string CommandTextNoInsertDetail = "NoInsertDetail";
        /// <summary>
        /// ToolTip text for SfcEditor.ToolbarInsert-Command 'InsertNone'.
        /// </summary>
        public const string CommandTextNoInsertTooltip = "TooltipNoInsert";

        /// <summary>
        /// Menu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertSequence'.
        /// </summary>
        public const string CommandTextInsertSequence = "insert sequences";
        /// <summary>
        /// ScndMenu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertSequence'.
        /// </summary>
        public const string CommandTextInsertSequenceDetail = "insert sequences";
        /// <summary>
        /// ToolTip text for SfcEditor.ToolbarInsert-Command 'InsertSequence'.
        /// </summary>
        public const string CommandTextInsertSequenceTooltip = "insert sequences";

        /// Menu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertAlternative'.
        public const string CommandTextInsertAlternative = "Attention: Missing resource in FrameDE.resx (used with FcConstants.Language-Resource)!!";
        /// ScndMenu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertAlternative'.
        public const string CommandTextInsertAlternativeDetail = CommandTextInsertAlternative;
        /// ToolTip text for SfcEditor.ToolbarInsert-Command 'InsertAlternative'.
        public const string CommandTextInsertAlternativeTooltip = CommandTextInsertAlternative;

        /// Menu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertSimultaneous'.
        public const string CommandTextInsertSimultaneous = CommandTextInsertAlternative;
        /// ScndMenu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertSimultaneous'.
        public const string CommandTextInsertSimultaneousDetail = CommandTextInsertAlternative;
        /// ToolTip text for SfcEditor.ToolbarInsert-Command 'InsertSimultaneous'.
        public const string CommandTextInsertSimultaneousTooltip = CommandTextInsertAlternative;

        /// Menu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertJump'.
        public const string CommandTextInsertJump = CommandTextInsertAlternative;
        /// ScndMenu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertJump'.
        public const string CommandTextInsertJumpDetail = CommandTextInsertAlternative;
        /// ToolTip text for SfcEditor.ToolbarInsert-Command 'InsertJump'.
        public const string CommandTextInsertJumpTooltip = CommandTextInsertAlternative;

        /// Menu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertLoop'.
        public const string CommandTextInsertLoop = CommandTextInsertAlternative;
        /// ScndMenu and ContextMenu text for SfcEditor.ToolbarInsert-Command 'InsertLoop'.
        public const string CommandTextInsertLoopDetail = CommandTextInsertAlternative;
        /// ToolTip text for SfcEditor.ToolbarInsert-Command 'InsertLoop'.
        public const string CommandTextInsertLoopTooltip = CommandTextInsertAlternative;

        #endregion  Menu and Tooltip texts

        #region Settings Constants
        #region Editor Page

        /// <summary>
        /// Settings path for view configuration
        /// </summary>
        public const string SettingsPath = "FunctionCharts/Editor/Cfc/";

        /// <summary>
        /// Settings path for connection color configuration
        /// </summary>
        public const string SettingsConnectionPath = "FunctionCharts/Editor/Cfc/Connections/";

        /// <summary>
        /// Bool connection color (wire)
        /// </summary>
        public const string ConnectionColorBool = "BoolConnection";

        /// <summary>
        /// Byte connection color (wire)
        /// </summary>
        public const string ConnectionColorByte = "ByteConnection";

        /// <summary>
        /// Word connection color (wire)
        /// </summary>
        public const string ConnectionColorWord = "WordConnection";

        /// <summary>
        /// Int connection color (wire)
        /// </summary>
        public const string ConnectionColorInt = "IntConnection";

        /// <summary>
        /// Real connection color (wire)
        /// </summary>
        public const string ConnectionColorReal = "RealConnection";

        /// <summary>
        /// Time connection color (wire)
        /// </summary>
        public const string ConnectionColorTime = "TimeConnection";

        /// <summary>
        /// Setting key for show page border
        /// </summary>
        public const string SettingsPageBorder = "View/ShowPageBorder";

        /// <summary>
        /// Setting key for show page grid
        /// </summary>
        public const string SettingsGrid = "View/ShowGrid";

        /// <summary>
        /// Setting key for page numbers
        /// </summary>
        public const string SettingsPageNumber = "View/ShowPageNumber";

        /// <summary>
        /// Setting key for zoom factor
        /// </summary>
        public const string SettingsZoomFactor = "View/ZoomFactor";

        /// <summary>
        /// Setting key for fit zoom factor
        /// </summary>
        public const string SettingsFitZoom = "View/ZoomFit";

        /// <summary>
        /// Setting key for display options (settings - editor)
        /// </summary>
        public const string SettingsDisplayOptions = "General/DisplayOptions";

        /// <summary>
        /// Setting key for create and open feature
        /// </summary>
        public const string SettingsCreateAndOpen = "General/CreateAndOpen";

        /// <summary>
        /// Setting key for interface print (settings - print)
        /// </summary>
        public const string SettingsPrintInterface = "Print/Interface";

        /// <summary>
        /// Setting key for dataflow print
        /// </summary>
        public const string SettingsPrintDataFlow = "Print/DataFlow";

        /// <summary>
        /// Setting key for controlflow print
        /// </summary>
        public const string SettingsPrintControlFlow = "Print/ControlFlow";

        /// <summary>
        /// Path: Used to save favoritesl
        /// </summary>
        public const string SettingsFavoritesEntriesPath = "FunctionCharts/Editor/Cfc/PaletteFavoritesEntries/";
        #endregion

		/// <summary>
		/// Font size for page numbers
		/// </summary>
		public const int FontSizePageNumber = 600;

		/// <summary>
		/// Minimal font size for page numbers
		/// </summary>
		public const int FontSizePageNumberMin = 30;

        /// <summary>
        /// Font size for Margin-Entries
        /// </summary>
        public const int FontSizeMarginEntry = 8; 

		/// <summary>
		/// Minimal font size for Margin-Entries
		/// </summary>
		public const int FontSizeMarginEntryMin = 4;

        /// <summary>
        /// Font size for connectors
        /// </summary>
        public const int FontSizeConnector = 7; 

		/// <summary>
		/// Minimal font size for connectors
		/// </summary>
		public const int FontSizeConnectorMin = 4;

        /// <summary>
        /// Connector clipboard format
        /// </summary>
        public const string ClipboardFormatConnector = "ESConnector";

        /// <summary>
        /// Connection clipboard format
        /// </summary>
        public const string ClipboardFormatConnection = "ESConnection";

        /// <summary>
        /// Wiring Editor Object clipboard format
        /// </summary>
        public const string ClipboardFormatChart = "ESWiringEditorObject";

        /// <summary>
        /// Instructions clipboard format
        /// </summary>
        public const string ClipboardFormatInstructions = "Identifier";

        /// <summary>
        /// DragLink clipboard format
        /// </summary>
        public const string ClipboardFormatDragLink = "DragLink";

        /// <summary>
        /// DragImages clipboard format (bitmap with link information for dynamic help)
        /// </summary>
        public const string ClipboardFormatDragImages = "FunctionCharts.DragImages";

        /// <summary>
        /// ZoomFactor clipboard format
        /// </summary>
        public const string ClipboardFormatZoomFactor = "FunctionCharts.ZoomFactor";

        /// <summary>
        /// Use this clipboard format to export the connections of a fc base language chart.
        /// syntax will look like "2=4.1;3=4.2".
        /// </summary>
        public const string ClipboardFormatBLConnections = "FunctionCharts.Connections";

        /// <summary>
        /// Initflag clipboard format
        /// </summary>
        public const string ClipboardFormatInitFlag = "FunctionCharts.InitDragDrop";

        /// <summary>
        /// Error message resource keys
        /// </summary>
        public const string VALUE_LOW = "MsgValueLow";
        /// <summary>
        /// Resource keys, looked up by their string value. The constant names can change freely,
        /// but each value must exist as a key in the resources.
        /// </summary>
        public const string VALUE_HIGH = "MsgValueHigh";
        public const string VALUE_INVALID = "MsgValueInvalid";
        /// <summary>
        /// Same key as VALUE_INVALID, so an argument error and an invalid value show the same
        /// message. Separate text needs a new key, both here and in the resources.
        /// </summary>
        public const string VALUE_ARG_ERROR = "MsgValueInvalid";
        /// <summary>
        /// Matched exactly as written, so the key must be renamed here and in the resources
        /// together.
        /// </summary>
        public const string VALUE_OVERFLOW_ERROR = "MsgValueNotConvertibel";
        public const string VALUE_FORMAT_ERROR = "MsgValueFormatError";

        /// <summary>
        /// Used in interface Grid
        /// </summary>
        public const string EditorName = "EditorName";

        #endregion

		#region Constants

		/// <summary>
		/// CFC zoom factor minimum
		/// </summary>
		public const int CFC_ZOOM_LOW = 10;

		/// <summary>
		/// CFC zoom factor maximum
		/// </summary>
		public const int CFC_ZOOM_HIGH = 200;

        /// <summary>
        /// SelectionLine for CFC Blocks
        /// </summary>
        public const int CFC_BLOCK_SELLINE = 2;

        /// <summary>
        /// SelectionLine for CFC Block IO
        /// </summary>
        public const int CFC_PARAM_SELLINE = 2;

		/// <summary>
		/// SFC zoom factor minimum
		/// </summary>
		public const int SFC_ZOOM_LOW = 20;

		/// <summary>
		/// SFC zoom factor maximum
		/// </summary>
		public const int SFC_ZOOM_HIGH = 400;

		/// <summary>
		/// Resize control width
		/// </summary>
		public const int RESIZE_CONTROL_WIDTH = 8;

		/// <summary>
		/// Resize control height
		/// </summary>
		public const int RESIZE_CONTROL_HEIGHT = 8;

		/// <summary>
		/// Minimum width of edit textbox (e.g. for page margin numbers)
		/// </summary>
		public const int MIN_EDIT_BOX_WIDTH = 80;

		/// <summary>
		/// Maximum of charts you can open
		/// </summary>
		public const int MAX_OPEN_CHARTS = 30;

        /// <summary>
        /// MultiPropertyAdapter name for Object Picker
        /// </summary>
        public const string ObjectPickerAdapters = "ObjectPickerPropertyAdapters";

        /// <summary>
        /// MultiPropertyContainer name for Object Picker
        /// </summary>
        public const string ObjectPickerContainer = "ObjectPickerPropertyContainer";

 		#region Help

        /// <summary>
        /// Help file
        /// </summary>
        public const string HELP_FILE = "oh-hlp:CfcFCP/";

        /// <summary>
        /// Help Index
        /// </summary>
        public const string HELP_INDEX_OVERVIEW = "oh-hlp:CfcFCP/5000";

        /// <summary>
        /// Help Index
        /// </summary>
        public const string HELP_INDEX_BLOCK = "oh-hlp:CfcFCP/5002";

        /// <summary>
        /// Help Index
        /// </summary>
        public const string HELP_INDEX_CONNECTION = "oh-hlp:CfcFCP/5001";
        
        /// <summary>
        /// Help Index
        /// </summary>
        public const string HELP_INDEX_MARGIN = "oh-hlp:CfcFCP/5003";

        /// <summary>
        /// Help Index
        /// </summary>
        public const string HELP_INDEX_OPTIMIZE_DIALOG = "oh-hlp:CfcFCP/5004";

        /// <summary>
        /// Help Index
        /// </summary>
        public const string HELP_INDEX_CHART_SEQUENCE_EXTRAS = "oh-hlp:CfcFCP/5005";

		/// <summary>
		/// Help Index
		/// </summary>
		public const string HELP_INDEX_EDITOR_CONTROLFLOW = "oh-hlp:CfcFCP/5006";
		
		/// <summary>
		/// Help Index
		/// </summary>
		public const string HELP_INDEX_EDITOR_FORCETABLE = "oh-hlp:CfcFCP/5007";
		
		/// <summary>
		/// Help Index
		/// </summary>
		public const string HELP_INDEX_EDITOR_TRENDVIEW = "oh-hlp:CfcFCP/5008";
		
		/// <summary>
		/// Help Index
		/// </summary>
		public const string HELP_INDEX_EDITOR_WATCHTABLE = "oh-hlp:CfcFCP/5009";
		
        /// <summary>
        /// Help Index
        /// </summary>
        public const string HELP_INDEX_TEXTUAL_LINKS = "oh-hlp:CfcFCP/5005";

        /// <summary>
        /// To have something if nothing else can be shown.
        /// </summary>
        public const string HELP_INDEX_DUMMY = "oh-hlp:CfcFCP/101";

		#endregion

		/// <summary>
		/// A value that dictates the interval (in milliseconds) at which the visual state
		/// manager is notified that a range of its visibilitychanged commands
		/// should be executed.
		/// </summary>
		public const int VisibilityTimerInterval = 50;

		/// <summary>
		/// A value that dictates the interval (in milliseconds) at which the visual state
		/// manager is notified that a range of its selectionchanged commands
		/// should be executed.
		/// </summary>
		public const int SelectionTimerInterval = 100;

		#region DisplayOptions

		/// <summary>
		/// Members take the values 0 to 3 in declaration order: Undef 0, Selection 1, Normal 2, All
		/// 3. Because Undef is 0, it is the value of an unassigned field and of
		/// default(DisplayType). Inserting a member before All shifts the later numbers, which
		/// matters wherever these values are stored or compared as integers.
		/// </summary>
		public enum DisplayType
		{
			Undef,
			Selection,
			Normal,
			All
		}

		/// <summary>
		/// Show Runsequence
		/// </summary>
		public const string DisplayOptionShowRunSequence = "ShowRunSequence";
		/// <summary>
		/// Show datatypes
		/// </summary>
		public const string DisplayOptionShowDataTypes = "ShowDataTypes";
		/// <summary>
		/// Show units
		/// </summary>
		public const string DisplayOptionShowUnits = "ShowUnits";
		/// <summary>
		/// Show parameter comments
		/// </summary>
		public const string DisplayOptionShowParameterComments = "ShowParameterComments";
        /// <summary>
        /// Show task names
        /// </summary>
        public const string DisplayOptionShowTaskNames = "ShowTaskNames";
		#endregion

		#endregion Constants

        /// <summary>
        /// Cache for DefaultFont; null means the theme has not been asked yet. Static field
        /// initializers run in textual order, so this explicit null is assigned before
        /// FontNamePaletteFavorites below reads DefaultFont. If this field were declared after it,
        /// the null would overwrite the cached name, and the next DefaultFont read would ask the
        /// theme again. Because of that initializer, the first read of any static field of this
        /// class calls the theme manager during type initialization. Const fields are compiled into
        /// their callers and do not start that initialization. An exception thrown there surfaces
        /// as a TypeInitializationException, and every later access to the static fields of this
        /// class throws again, so ThemeManager.Instance must be able to return a theme by then.
        /// </summary>
        static string s_DefaultFont = null;
        /// <summary>
        /// DefaultFont
        /// </summary>
        public static readonly string FontNamePaletteFavorites = EsConstants.DefaultFont;

        /// <summary>
        /// DefaultFont
        /// </summary>
        public static string DefaultFont
        {
            // The theme is asked on the first read only, and the same string is returned from then
            // on. A theme switched later in the session is not reflected here, nor in
            // FontNamePaletteFavorites, which copied the value once when the type was initialized.
            get
            {
                // Only a read that finds the cache empty goes to the theme manager; all later
                // reads return the stored name.
                if (s_DefaultFont == null)
                {
                    // Only the font's name is kept from this theme font. Callers that need a size
                    // or style must supply it themselves.
                    ThemeFont themeFont = ThemeManager.Instance.GetTheme().Font;
                    // The name is stored, not the font object, so no font resource is held by this
                    // class.
                    s_DefaultFont = themeFont.Default.Name;
                }

                return s_DefaultFont;
            }
        }

		#region ReferencePoint enum
		/// <summary>
		/// Used to define referencepoints for placement methodes (e.g. moving)
		/// </summary>
		public enum ReferencePoint
		{
			/// <summary>
			/// The values form a 3x3 grid read row by row from the top: value = row * 3 + column,
			/// with row and column from 0 to 2. MidRight is 1 * 3 + 2 = 5. Going the other way, 7
			/// gives row 7 / 3 = 2 and column 7 % 3 = 1, which is BottomMid. Keeping these numbers
			/// keeps that arithmetic valid.
			/// </summary>
			TopLeft		= 0,
			TopMid		= 1,
			TopRight	= 2,
			MidLeft		= 3,
			/// <summary>
			/// Middle cell: row 1, column 1, so 1 * 3 + 1 = 4.
			/// </summary>
			Center		= 4,
			MidRight	= 5,
			BottomLeft	= 6,
			BottomMid	= 7,
			/// <summary>
			/// Last cell: 2 * 3 + 2 = 8.
			/// </summary>
			ButtomRight	= 8
		}
		#endregion

		#region SelectionMode enum

		/// <summary>
		/// Selection mode for IntObject selection action
		/// </summary>
		public enum SelectionMode
		{
			/// <summary>
			/// Use this for default selection
			/// </summary>
			Default = 0,

			/// <summary>
			/// If the selection recognise a child, he will be redirected to the parent
			/// </summary>
			Child = 1,

			/// <summary>
			/// Parents are redirected to childs
			/// </summary>
			Parent = 2,
		}
		#endregion

        #region SaveState
        #endregion
    }
}
