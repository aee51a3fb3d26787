/*
 * Shows a chart's control flow as a domain grid and lets the user open connection editors directly
 * on that grid. SetPayload reads the task property for the toolbar and the chart logic, and the
 * chart logic's connection state sets m_IsOnline. That flag shows or hides the OnlineValue column
 * and gates the online-value tooltips, and state-change events refresh both. Commands go through
 * IsResponsible, UpdateCommandUI and Execute, and the connect commands open an inline input
 * control placed over the grid's reference cell. A short one-shot timer, started on focus,
 * visibility and state changes, closes any open input control without validating it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorLogic;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Serves as its own parent for inline input controls, through IEsInputControlParent, and as a
    /// goto target that scrolls the grid to a requested item.
    /// </summary>
    public sealed class ControlFlowView : GridViewBase, IGotoTarget, IView, IServiceProvider, IEsInputControlParent
    {
        /// <summary>
        /// True only while the chart logic reports Connected; it drives the OnlineValue column,
        /// online tooltips and grid rebuilding on visibility changes.
        /// </summary>
        private bool m_IsOnline;
        /// <summary>
        /// Created in HookLoadDomainGrid for the grid body and disposed in CloseGrid, so it exists
        /// only while a grid is loaded.
        /// </summary>
        private EsVariableTooltipFactory m_variableTooltipFactory;
        private IChartLogic m_ChartLogic;
        /// <summary>
        /// Set in SetPayload from the "ControlFlow.Task" adapter and handed to the toolbar combo
        /// box in UpdateCommandUI; stays null when the payload has no such property.
        /// </summary>
        private ToolBarPropertyContainer m_ToolBarProperties = null;
        private ViewBlock m_Block;
        /// <summary>
        /// The inline editor currently open, if any; cleared by the control itself through
        /// InputControlClosed.
        /// </summary>
        private IEsInputControl m_InputControl;
        /// <summary>
        /// Starts true, is set false only after a new input control is initialised, and is set true
        /// again before closing, which makes CloseInputControl return early on re-entry.
        /// </summary>
        private bool m_InputControlClosed = true;
        /// <summary>
        /// Non-null only while a close is pending; startInputControlCloseTimer creates it at most
        /// once, so repeated triggers merge into one close.
        /// </summary>
        private Timer m_InputControlCloseTimer = null;

        /// <summary>
        /// Total extra pixels added to the reference cell; half of each goes to each side, e.g. the
        /// box is moved 6 px left and 2 px up and made 12 px wider and 4 px taller.
        /// </summary>
        private const int InputCellEnlarge_Width = 6 + 6;
        private const int InputCellEnlarge_Height = 2 + 2;

        /// <summary>
        /// The default value for "Expand the PLC tree in the domain grid"
        /// </summary>
        protected override bool ExpandTreeStartValue
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the editor's caption.
        /// </summary>
        protected override MultiLanguageString EditorCaption => new MultiLanguageString("ControlFlowPrinting",
            typeof(ControlFlowView), new object[1]
            {
                (object) this.PayloadObjectName
            });

        /// <summary>
        /// Gets the name of the editor needed by the palette.
        /// </summary>
        protected override MultiLanguageString PaletteCaption
        {
            get
            {
                MultiLanguageString result;
                IPropertyAdapter propertyAdapter;
                IPropertyContainer container = null;
                // The base caption takes the payload name as its format argument, and a task
                // suffix is appended below only when the payload exposes a "ControlFlow.Task"
                // property.
                result = new MultiLanguageString("ControlFlowPrinting", typeof(ControlFlowView), new object[1]
                {
                    (object) this.PayloadObjectName
                });
                IServiceProvider serviceProvider = this.PayloadObject as IServiceProvider;
                if (serviceProvider != null)
                {
                    container = serviceProvider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
                }

                // Starts empty so that the sum at the end is just the base caption when there is
                // no task property.
                MultiLanguageString caption = new MultiLanguageString("");
                if (container != null)
                {
                    propertyAdapter = container["ControlFlow.Task"];
                    if (propertyAdapter != null)
                    {
                        caption = new MultiLanguageString("CaptionAppendTask", typeof(EsEditor));
                        // The suffix is the resource text followed by the task property's current
                        // value as a string.
                        caption += new MultiLanguageString(propertyAdapter.PropertyValue.ToString());

                    }
                }
                return result + caption;
            }
        }
        /// <summary>
        /// Gets the Grid for the editor.
        /// </summary>
        protected override string GridXmlFile => "Welrator-FunctionCharts-ControlFlowEditor-Grid.xml";

        /// <summary>
        /// Returns an instance of the local selection provider.
        /// </summary>
        protected override LocalSelectionProvider SelectionProvider
        {
            get
            {
                // If domainobject is selected, return the associated IChART object
                if (m_LocalSelectionProvider != null && m_LocalSelectionProvider.PrimarySelection != null)
                {
                    IDomainObject domainObj = m_LocalSelectionProvider.PrimarySelection as IDomainObject;
                    if (domainObj != null && DomainObjectTools.IsTypeOf(domainObj, 6))
                    {
                        m_LocalSelectionProvider.Clear();
                        SetSelection(domainObj);
                    }
                }

                // Lazily creates the provider on first access and seeds it from the current
                // payload, so callers never get null back.
                if (m_LocalSelectionProvider == null)
                {
                    m_LocalSelectionProvider = new LocalSelectionProvider();

                    // Initialize selection, if possible
                    if (PayloadObject != null)
                    {
                        object payloadObjCopy = PayloadObject;

                        SetSelection(payloadObjCopy);
                    }
                }

                return m_LocalSelectionProvider;
            }
        }

        /// <summary>
        /// Initializes the local selection after the command infrastructure has been setup.
        /// </summary>
        /// <param name="payload">The payload whose selection is initialized.</param>
        protected override void InitLocalSelection(object payload)
        {
            SetSelection(payload);
        }

        /// <summary>
        /// Sets the selection in the LocalSelectionProvider.
        /// </summary>
        /// <param name="selObject">The object represented by selection</param>
        private void SetSelection(object selObject)
        {
            // Builds a one-element selection list; the object is used as both the primary and the
            // focused selection.
            List<object> selection = new List<object>(1);

            IDomainObject domainObj = PayloadObject as IDomainObject;
            // When the payload passes this type check, the given object is ignored and the
            // payload's linked object is selected instead.
            if (domainObj != null && DomainObjectTools.IsTypeOf(domainObj, 6))
            {
                selObject = domainObj.GetLinkedObject(5504);
            }

            selection.Add(selObject);
            m_LocalSelectionProvider.SetSelection(selObject, selObject, selection);
        }

        /// <summary>
        /// Sets IChartLogic; is set only once.
        /// </summary>
        private IChartLogic ChartLogic
        {
            get { return m_ChartLogic; }
            set
            {
                // A null value leaves m_IsOnline unchanged; otherwise only Connected counts as
                // online, and every other state sets it false.
                m_ChartLogic = value;

                if (m_ChartLogic != null)
                {
                    var connectionState = m_ChartLogic.GetConnectionState();

                    if (connectionState == ConnectionState.Connected)
                    {
                        m_IsOnline = true;
                        return;
                    }

                    m_IsOnline = false;
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ControlFlowView()
            : base(false)
        {
        }

        /// <summary>
        /// Set payload.
        /// </summary>
        /// <param name="payload">Payload to be set.</param>
        public override void SetPayload(object payload)
        {
            if (payload != null)
            {
                // The payload is cast directly, so a payload that does not implement
                // IServiceProvider throws here rather than skipping the toolbar setup.
                IServiceProvider objServiceProvider = (IServiceProvider)payload;
                if (objServiceProvider != null)
                {
                    IPropertyContainer objPropContainer = objServiceProvider.GetService(typeof(IPropertyContainer)) as IPropertyContainer;

                    if (objPropContainer != null)
                    {
                        IPropertyAdapter objPropAdapter = objPropContainer["ControlFlow.Task"];
                        if (objPropAdapter != null)
                        {
                            m_ToolBarProperties = new ToolBarPropertyContainer(objPropAdapter);
                        }
                    }
                }
            }

            // ChartLogic is assigned before base.SetPayload, and HookGlobalEvents subscribes to
            // state changes only when ChartLogic is already non-null.
            ChartLogic = Tools.GetService<IChartLogic>(payload);

            base.SetPayload(payload);
        }

        /// <summary>
        /// Methode to get ICommand UI Description.
        /// </summary>
        protected override void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;

            if (command != null)
            {
                switch (command.CommandID)
                {
                    case "FunctionCharts.Update":
                        simpleDescription = new MultiLanguageString("MenuUpdate", typeof(ControlFlowView));
                        detailedDescription = new MultiLanguageString("MenuUpdateDetailed", typeof(ControlFlowView));
                        tooltipText = new MultiLanguageString("TooltipUpdate", typeof(ControlFlowView));
                        break;

                    case "FunctionCharts.ExpandTree":
                        simpleDescription = new MultiLanguageString("MenuExpandTree", typeof(ControlFlowView));
                        detailedDescription = new MultiLanguageString("MenuExpandTreeDetailed", typeof(ControlFlowView));
                        tooltipText = new MultiLanguageString("TooltipExpandTree", typeof(ControlFlowView));
                        break;
                    // All three connect commands share the connection texts kept with CfcEditor.
                    case "FunctionCharts.Editor.ConnectToOperand":
                    case "FunctionCharts.Editor.ConnectToChart":
                    case "FunctionCharts.Editor.ConnectToChartTextual":
                        simpleDescription = new MultiLanguageString("AddNewConnection", typeof(CfcEditor));
                        detailedDescription = new MultiLanguageString("AddNewConnectionDetailed", typeof(CfcEditor));
                        tooltipText = new MultiLanguageString("TooltipAddNewConnection", typeof(CfcEditor));
                        break;
                    // Any command not listed falls back to the base class descriptions.
                    default:
                        base.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
                        break;
                }
            }
        }

        /// <summary>
        /// External Method needed by base class
        /// </summary>
        protected override TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            // No command run from this view joins the undo history.
            return TargetUndoBehavior.UndoNone;
        }

        /// <summary>
        /// Methode to Check if command is supported.
        /// </summary>
        protected override bool IsResponsible(ICommand command)
        {
            if (command != null)
            {
                switch (command.CommandID)
                {
                    // The connect commands, the task combo box, online, download and create
                    // commands are claimed by this view, while delete and set/reset-all are
                    // declined explicitly.
                    case "FunctionCharts.Editor.ConnectToOperand":
                    case "FunctionCharts.Editor.ConnectToChart":
                    case "FunctionCharts.Editor.ConnectToChartTextual":
                        return true;

                    case "FunctionCharts.TaskComboBox":
                        return true;
                    case "Application.Delete":
                        return false;

                    case "FunctionCharts.SetAll":
                    case "FunctionCharts.ResetAll":
                        return false;

                    case "Common.Online":
                    case "LoadService.Download":
                    case "OnlineService.Dummy":
                    case "Application.CreateNewObject":
                        return true;

                    // Edit requests are claimed only when they carry no editor routing arguments.
                    // The command re-issued by Execute sets PreferredEditor, so when
                    // EditorInstanceId is set it is not claimed again.
                    case "Application.EditObject":
                        NameObjectCollection args = command.Arguments;
                        return args?["RequiredEditor"] == null &&
                            args?["PreferredEditor"] == null &&
                            args?["ExcludedEditor"] == null;
                }
            }
            return false;
        }

        /// <summary>
        /// External Method needed by base class
        /// </summary>
        protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            bool retVal = false;
            // Returns true only for commands whose UI state this method sets; every other command
            // returns false.
            switch (command.CommandID)
            {
                case "FunctionCharts.Editor.ConnectToOperand":
                    updateUI.Enabled = CfcEditor.CanAddNewConnection(command,
                        "FunctionCharts.NewConnectionToOperand");
                    updateUI.Visible = updateUI.Enabled;
                    retVal = true;
                    break;

                // Both chart-connection commands use the same enable check, and
                // SupportsTextualConnections decides which of the two is visible, so at most one
                // of them shows at a time.
                case "FunctionCharts.Editor.ConnectToChart":
                    updateUI.Enabled = CfcEditor.CanAddNewConnection(command,
                        "FunctionCharts.NewConnectionToChart");
                    updateUI.Visible = updateUI.Enabled && !CfcEditor.SupportsTextualConnections(command);
                    retVal = true;
                    break;

                case "FunctionCharts.Editor.ConnectToChartTextual":
                    updateUI.Enabled = CfcEditor.CanAddNewConnection(command,
                        "FunctionCharts.NewConnectionToChart");
                    updateUI.Visible = updateUI.Enabled && CfcEditor.SupportsTextualConnections(command);
                    retVal = true;
                    break;
                case "FunctionCharts.TaskComboBox":
                    // The combo box binds to m_ToolBarProperties by property name, which here is
                    // the command ID itself.
                    ICommandUIUpdateData eventUIDataDest = updateUI as ICommandUIUpdateData;
                    if (eventUIDataDest == null)
                    {
                        break;
                    }

                    eventUIDataDest.PropertyContainer = m_ToolBarProperties;
                    eventUIDataDest.PropertyName = command.CommandID;
                    retVal = true;
                    break;

                case "Application.CreateNewObject":
                case "Application.EditObject":
                    updateUI.Enabled = true;
                    retVal = true;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// External Method needed by base class
        /// </summary>
        protected override CommandResult Execute(ICommand command)
        {
            switch (command.CommandID)
            {
                // Creating an object is delegated to an add-chart command that receives the
                // current chart logic as its only command object.
                case "Application.CreateNewObject":
                    {
                        ICommandProcessor commandProcessor = base.CommandProcessor;
                        ICommand cmd = commandProcessor.CreateCommand("FunctionCharts.AddNewChart", new object[1]
                        {
                            m_ChartLogic
                        });
                        return commandProcessor.Execute(cmd).CommandResult;
                    }

                case "FunctionCharts.Editor.ConnectToOperand":
                    {
                        // Only the first command object is used as the connector. A null input
                        // control, whether the previous one would not close or the adapter is
                        // read-only, is reported as Cancel.
                        IWiringEditorConnector connector = CfcEditor.CommandObjectToConnector(command.CommandObjects[0]);

                        IEsInputControl inputControl = this.SetInputControl(connector, "FunctionCharts.NewConnectionToOperand");
                        if (inputControl == null)
                        {
                            return new CommandResult(CommandReturnCodes.Cancel);
                        }

                        return new CommandResult(CommandReturnCodes.Success);
                    }
                case "FunctionCharts.Editor.ConnectToChart":
                case "FunctionCharts.Editor.ConnectToChartTextual":
                    {
                        IWiringEditorConnector connector = CfcEditor.CommandObjectToConnector(command.CommandObjects[0]);

                        IEsInputControl inputControl = this.SetInputControl(connector, "FunctionCharts.NewConnectionToChart");
                        if (inputControl == null)
                        {
                            return new CommandResult(CommandReturnCodes.Cancel);
                        }

                        return new CommandResult(CommandReturnCodes.Success);
                    }
                // Re-issues the edit for the first command object with this editor preferred,
                // passing on any OpenArgument and View arguments.
                case "Application.EditObject":
                    {
                        var commandProcessor = this.CommandProcessor;
                        var command2 = commandProcessor.CreateCommand("Application.EditObject", new object[] {
                            command.CommandObjects[0] }, new NameObjectCollection()
                            {
                                ["PreferredEditor"] = EditorInstanceId,
                                ["OpenArgument"] = command.Arguments != null ? command.Arguments["OpenArgument"] : null,
                                ["View"] = command.Arguments?["View"]
                            });

                        return this.CommandProcessor.Execute(command2).CommandResult;
                    }

                default:
                    return base.Execute(command);
            }
        }

        /// <summary>
        /// See comments in IGotoTarget interface
        /// </summary>
        void IGotoTarget.Goto(object obj)
        {
            // Does nothing when there is no target or the grid is not loaded.
            if (obj == null || DomainGrid == null)
            {
                return;
            }

            // Scrolls to the item with the row header as target column and asks for it to be
            // selected; the grid control gets focus first so the selection shows in a focused
            // grid.
            ICommand cmd = CommandProcessor.CreateCommand("DomainGrid.ScrollToGridItem");
            NameObjectCollection arguments = new NameObjectCollection();
            arguments.Add("GridItem", obj);
            arguments.Add("GridColumn", "RowHeader");
            arguments.Add("SetSelection", "true");
            cmd.Arguments = arguments;
            var commandObjects = new List<object>(1);
            commandObjects.Add(obj);
            cmd.CommandObjects = commandObjects;

            DomainGrid.GetBaseControl().Focus();
            CommandProcessor.Execute(cmd);
        }

        ///<summary>
        /// See comments in IGotoTarget interface
        /// </summary>
        string IGotoTarget.GetViewName()
        {
            return "ControlFlow";
        }

        public string EditorInstanceId { get; set; }

        /// <summary>
        /// Implements IEsInputControlParent.InputControlClosed
        /// </summary>
        void IEsInputControlParent.InputControlClosed()
        {
            // Called back by the input control when it closes; CloseInputControl reads this null
            // as a successful close.
            this.m_InputControl = null;
        }

        /// <summary>
        /// Gives the control that contains a reference cell
        /// </summary>
        System.Windows.Forms.Control IEsInputControlParent.Control
        {
            get
            {
                // Returns null while no grid is loaded, and returns the grid's base control
                // otherwise.
                if (DomainGrid == null)
                {
                    return null;
                }
                return this.DomainGrid.GetBaseControl();
            }
        }

        /// <summary>
        /// True if the control, or some child control of the editor, has focus
        /// </summary>
        bool IEsInputControlParent.ContainsFocus
        {
            get
            {
                if (this.DomainGrid.GetBaseControl() == null)
                {
                    return false;
                }
                return true;
            }
        }

        private void ToolTipManager_ToolTipInfoRequest(object sender, GridToolTipInfoEventArgs e)
        {
            // Online tooltips only appear while online and only over cells of the OnlineValue
            // column that have a property adapter.
            if (!m_IsOnline)
            {
                return;
            }

            Grid grid = sender as Grid;
            Point mousePos = Cursor.Position;
            Control ctrl = grid as Control;
            if (ctrl == null)
            {
                return;
            }
            Point posInGrid = ctrl.PointToClient(mousePos);
            Cell cell = grid.HitTest(posInGrid);
            if (cell == null || cell.AssociatedColumn.Identifier != "OnlineValue")
            {
                return;
            }

            IPropertyAdapter propAdapter = cell.CellData.Content.PropertyAdapter;
            if (propAdapter == null)
            {
                return;
            }
            IEsVariableTooltipItem tooltipItem =
                Siemens.Welrator.FunctionCharts.Logic.Common.Tools.GetService<IEsVariableTooltipItem>(
                    propAdapter.PropertyOwner);

            if (tooltipItem != null)
            {
                // The cell's painter rectangle is converted to screen coordinates and shifted by
                // the column and row offsets. The anchor Y is the cell's bottom edge minus 1, e.g.
                // a rectangle from Y 300 with height 20 gives 319.
                var sPos = Cursor.Position;

                var cPos = grid as Control;
                var cRect = cPos.RectangleToScreen(cell.Painter.ClientRectangle);
                cRect.X += cell.AssociatedColumn.XOffset;
                cRect.Y += cell.AssociatedRow.YOffset;

                sPos.Y = cRect.Bottom - 1;

                m_variableTooltipFactory.CreateVariableTooltip(cRect, sPos, tooltipItem, m_IsOnline, 0);
            }
        }

        protected override void HookGlobalEvents()
        {
            // Subscribes to chart state changes only when a chart logic exists; UnHookGlobalEvents
            // removes the same handler under the same condition.
            if (ChartLogic != null)
            {
                ChartLogic.StateChangedEvent += new EventHandler<EventArgs>(OnStateChangedEvent);
            }

            base.HookGlobalEvents();
        }

        protected override void UnHookGlobalEvents()
        {
            if (ChartLogic != null)
            {
                ChartLogic.StateChangedEvent -= new EventHandler<EventArgs>(OnStateChangedEvent);
            }

            base.UnHookGlobalEvents();

        }

        protected override void CloseGrid()
        {
            // Undoes what HookLoadDomainGrid attached, the tooltip request, the first body's focus
            // handlers and the tooltip factory, before the base class closes the grid.
            if (DomainGrid != null)
            {
                Grid grid = DomainGrid.GetBaseControl() as Grid;
                grid.Body.ToolTipManager.ToolTipInfoRequest -= ToolTipManager_ToolTipInfoRequest;

                if (grid != null && grid.Bodies.Count > 0)
                {
                    grid = grid.Bodies[0] as Grid;
                    grid.GotFocus -= OnGrid_GotFocus;
                    grid.Enter -= OnGrid_Enter;
                }

                if (m_variableTooltipFactory != null)
                {
                    m_variableTooltipFactory.Dispose();
                    m_variableTooltipFactory = null;
                }
            }

            base.CloseGrid();
        }

        protected override void ReloadRefreshDomainGrid()
        {
            base.ReloadRefreshDomainGrid();

            // The indicator bar is rebuilt after every grid reload so it follows the chart's
            // current lock state.
            UpdateIndicatorBar();
        }

        protected override void HideSomeGridColumns()
        {
            if (this.DomainGrid != null)
            {
                // Starts with no features, so when no target broker or target metadata is found,
                // every optional column below is hidden.
                TargetFeatures targetFeatures = 0;
                ITargetBroker targetBroker = ((IDlc)this).WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.TargetBroker") as ITargetBroker;
                if (targetBroker != null)
                {
                    ITargetMeta targetMeta = targetBroker.GetTargetMeta(this.PayloadObject);
                    if (targetMeta != null)
                    {
                        targetFeatures = targetMeta.Features;
                    }
                }

                // Task columns need the Priorities feature. The forcing columns need at least one
                // of the global or local forcing flags.
                if ((targetFeatures & TargetFeatures.Priorities) == TargetFeatures.None)
                {
                    this.DomainGrid.HideColumn("Task");
                    this.DomainGrid.HideColumn("AdditionalTasks");
                }

                if ((targetFeatures & (TargetFeatures.Forcing_Global | TargetFeatures.Forcing_Local)) == TargetFeatures.None)
                {
                    this.DomainGrid.HideColumn("ForcingEnabled");
                    this.DomainGrid.HideColumn("ForcingActive");
                    this.DomainGrid.HideColumn("ForceValue");
                }
            }
        }

        protected override void HookLoadDomainGrid()
        {
            // Attaches the online tooltip handler to the grid body and the focus handlers to the
            // first body, which may close an open input control.
            Grid grid = DomainGrid.GetBaseControl() as Grid;
            grid.Body.ToolTipManager.ToolTipInfoRequest += ToolTipManager_ToolTipInfoRequest;

            Control gridControl = grid.Body as Control;

            if (grid != null && grid.Bodies.Count > 0)
            {
                grid = grid.Bodies[0] as Grid;
                grid.GotFocus += OnGrid_GotFocus;
                grid.Enter += OnGrid_Enter;
            }

            // The tooltip factory is tied to the grid body control captured above.
            m_variableTooltipFactory = new EsVariableTooltipFactory(gridControl);

        }

        protected override string GetHelpInfo()
        {
            return "oh-hlp:CfcFCP/5006";
        }

        protected override void OnVisibleChanged()
        {
            // Any visibility change schedules a close of an open input control.
            startInputControlCloseTimer();
            base.OnVisibleChanged();
            if (DomainGrid != null)
            {
                // The view block is created once, the first time the view becomes visible with a
                // grid, and its toolbar is refreshed on each later show.
                if (Visible && m_Block == null)
                {
                    m_Block = new ViewBlock(ViewFrame);
                }

                if (Visible && m_Block != null)
                {
                    m_Block.UpdateToolbar();
                }

                if (Visible)
                {
                    // The OnlineValue column follows the online flag each time the view is shown.
                    if (m_IsOnline)
                    {
                        DomainGrid.ShowColumn("OnlineValue");
                    }
                    else
                    {
                        DomainGrid.HideColumn("OnlineValue");
                    }
                    startDelayedFocusTimer(150);
                }
                // While online, the grid is rebuilt when the view becomes visible and cleared when
                // it is hidden.
                if (m_IsOnline)
                {
                    RebuildOrClearGridControl(Visible);
                }
            }
        }

        private void UpdateIndicatorBar()
        {
            if (Control != null)
            {
                // Any bar with that key is removed first; a new bar is added only while the chart
                // logic reports itself as not unlocked.
                Control.Controls.RemoveByKey("IndicatorBar");
                if (ChartLogic != null && !ChartLogic.IsUnlocked())
                {
                    Control.Controls.Add(new IndicatorBar());
                }
            }
        }

        private void OnStateChangedEvent(object sender, EventArgs e)
        {
            // A state change also schedules closing of an open input control.
            startInputControlCloseTimer();
            ConnectionState connectionState = m_ChartLogic.GetConnectionState();
            // Disconnected leaves the online flag and grid untouched. Connected sets it true, and
            // any other state sets it false, then shows or hides OnlineValue and refreshes the
            // grid.
            if (connectionState != ConnectionState.Disconnected)
            {
                if (connectionState == ConnectionState.Connected)
                {
                    m_IsOnline = true;
                }
                else
                {
                    m_IsOnline = false;
                }

                // Only update if the control is still active
                if (DomainGrid != null && PayloadObject != null)
                {
                    IGrid grid = DomainGrid.GetBaseControl() as IGrid;
                    if (grid != null)
                    {
                        if (m_IsOnline)
                        {
                            DomainGrid.ShowColumn("OnlineValue");
                        }
                        else
                        {
                            DomainGrid.HideColumn("OnlineValue");
                        }

                        RefreshDomainGrid("Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory", false);
                    }
                }
            }

            // The indicator bar is updated for every state, including Disconnected.
            UpdateIndicatorBar();
        }

        private void OnGrid_Enter(object sender, EventArgs e)
        {
            startInputControlCloseTimer();
        }

        private void OnGrid_GotFocus(object sender, EventArgs e)
        {
            startInputControlCloseTimer();
        }

        private void DisposeInputControlCloseTimer()
        {
            // Stops and disposes the pending timer and clears the field, so the next trigger can
            // create a new one.
            if (m_InputControlCloseTimer != null)
            {
                m_InputControlCloseTimer.Stop();
                m_InputControlCloseTimer.Dispose();
                this.m_InputControlCloseTimer = null;
            }
        }

        private void startInputControlCloseTimer()
        {
            // A close already pending is not restarted, so many triggers in a row give a single
            // close on the first tick.
            if (this.m_InputControlCloseTimer == null)
            {
                this.m_InputControlCloseTimer = new Timer();
                this.m_InputControlCloseTimer.Tick += new EventHandler(this.OnInputControlCloseTimerEvent);
                this.m_InputControlCloseTimer.Interval = 123;
                this.m_InputControlCloseTimer.Start();
            }
        }

        private void OnInputControlCloseTimerEvent(object sender, EventArgs e)
        {
            // The timer is removed before closing, so each tick closes at most once; the close
            // neither validates nor keeps invalid input.
            DisposeInputControlCloseTimer();
            this.CloseInputControl(false, false);
        }

        private bool CloseInputControl(bool validate, bool keepIfInvalid)
        {
            // With no open control the result is true; otherwise it is true only if the control
            // cleared m_InputControl through InputControlClosed while closing.
            bool closed = true;

            if (this.m_InputControl != null)
            {
                // Prevent recursive calls of this function
                if (this.m_InputControlClosed)
                {
                    return true;
                }

                this.m_InputControlClosed = true;
                this.m_InputControl.Close(validate, keepIfInvalid);
                closed = (this.m_InputControl == null);
            }

            return closed;
        }

        private IEsInputControl SetInputControl(IWiringEditorConnector connector, string connectionAdapterName)
        {
            // An existing input control must close first; if it stays open, no new one is created.
            if (this.m_InputControl != null)
            {
                // bail out if we cannot close the previious input control
                if (!this.CloseInputControl(false, false))
                {
                    return null;
                }
            }

            // Find the assciated property adapter
            IPropertyContainer propertyContainer = Tools.GetPropertyContainer(connector);
            // The adapter is looked up by the connection adapter name, and a read-only adapter
            // means no input control is created.
            IPropertyAdapter propertyAdapter = propertyContainer[connectionAdapterName];
            if (propertyAdapter.ReadOnly)
            {
                return null;
            }

            // Wrap the property adapter in a container that includes the additional
            // property adapters needed to construct a suggestion list (when a
            // free-form value is entered)
            IPropertyContainer propertyContainerWrapper =
                new ObjectPickerPropertyContainer(propertyAdapter, this.WorkingContext);
            // The wrapper replaces the connector's container only when it contributes at least one
            // property.
            if (propertyContainerWrapper.Properties.Count > 0)
            {
                propertyContainer = propertyContainerWrapper;
            }

            // Find the Domaingrid reference cell
            Grid grid = DomainGrid.GetBaseControl() as Grid;
            if (grid == null || grid.Bodies.Count == 0)
            {
                return null;
            }
            grid = grid.Bodies[0] as Grid;

            Cell referenceCell = grid.ReferenceCell;
            Rectangle referenceRect = referenceCell.CellData.CellPainter.UsableRectangle;

            referenceRect.Width += InputCellEnlarge_Width;
            referenceRect.Height += InputCellEnlarge_Height;

            Grid partnerGrid = grid.Parent as Grid;
            // The location adds the row-header width and the column-header height to the cell
            // offsets. For example, column XOffset 100 with a 40 px header and the 6 px
            // half-enlargement gives X = 134.
            int indent = partnerGrid.RowHeader.GridLayout.ColumnWidth;
            int headerHeight = partnerGrid.ColumnHeader.GridLayout.RowHeight;
            referenceRect.Location = new Point(
                referenceCell.AssociatedColumn.XOffset + indent - InputCellEnlarge_Width / 2,
                referenceCell.AssociatedRow.YOffset + headerHeight - InputCellEnlarge_Height / 2);

            // Adjust the reference rectangle in case it sticks too much outside the DomainGrid client area
            Size clientSize = this.DomainGrid.GetBaseControl().Size;
            // Pulls the box back inside the client area. For example, a right edge at 230 in a 200
            // px wide grid moves X left by 30, and left or top edges below 0 are then clamped to
            // 0.
            if (referenceRect.Right > clientSize.Width)
            {
                referenceRect.X -= referenceRect.Right - clientSize.Width;
            }
            if (referenceRect.Bottom > clientSize.Height)
            {
                referenceRect.Y -= referenceRect.Bottom - clientSize.Height;
            }
            if (referenceRect.Left < 0)
            {
                referenceRect.X = 0;
            }
            if (referenceRect.Top < 0)
            {
                referenceRect.Y = 0;
            }

            // Create a control for the property constrained by the reference cell
            ControlType controlType = ControlType.EditBox;
            IPropertyAdapter propAdapter = propertyContainer[propertyAdapter.PropertyName];
            ObjectPickerPropertyContainer objPickerContainer = propertyContainer as ObjectPickerPropertyContainer;
            if (objPickerContainer != null
                && propAdapter != null
                && !(propAdapter is ObjectPickerPropertyAdapter))
            {
                controlType = ControlType.ObjectPicker;
            }

            EsInputControlStyle inputControlStyle = new EsInputControlStyle();
            Control inputControl = null;
            switch (controlType)
            {
                case ControlType.ComboBox:
                    inputControl = new EsComboBox(
                        this
                        , propertyContainer
                        , propertyAdapter
                        , ELBase.CreateSingleObject(connector)
                        , inputControlStyle
                        , true            // useMinimumSize
                        );
                    break;
                case ControlType.EditBox:
                    inputControl = new EsEditBox(
                        this
                        , propertyContainer
                        , propertyAdapter
                        , ELBase.CreateSingleObject(connector)
                        , inputControlStyle
                        , true            // useMinimumSize
                        );
                    break;
                case ControlType.ObjectPicker:
                    inputControl = new EsObjectPicker(
                        this
                        , objPickerContainer
                        , propertyAdapter
                        , ELBase.CreateSingleObject(connector)
                        , inputControlStyle
                        , true          // useMinumumSize
                        , ""
                        );
                    break;
            }

            // Stored before sizing so that Init and the open flag below act on the same instance
            // that is returned.
            this.m_InputControl = inputControl as IEsInputControl;

            // Set up the control size and position
            inputControl.Location = new Point(referenceRect.Location.X, referenceRect.Location.Y);

            // If the text box is small compared to the reference cell, make it multiline
            if (controlType == ControlType.EditBox && (2 * inputControl.Height < referenceRect.Height))
            {
                EsEditBox editBox = inputControl as EsEditBox;
                editBox.Multiline = true;
            }
            // If the input control is lower than the reference cell, increase the height,
            // if it is wider than the reference cell, increase the width.
            // This is intended to make the new input control better visible
            if (inputControl.Height < referenceRect.Height)
            {
                inputControl.Height = referenceRect.Height;
            }
            if (referenceRect.Width > 0)
            {
                inputControl.Width = referenceRect.Width;
            }

            if (this.m_InputControl != null)
            {
                // Initialised and only then marked open, so CloseInputControl can close it from
                // now on.
                this.m_InputControl.Init();

                // Mark the input control as open
                this.m_InputControlClosed = false;
            }

            return this.m_InputControl;
        }
    }
}
