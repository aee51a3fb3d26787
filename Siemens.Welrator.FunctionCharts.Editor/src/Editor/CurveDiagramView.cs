/*
 * Hosts a curve diagram with one shared time x-axis and one value axis for each axis object linked
 * to the payload, inside a WinForms panel. CreateViewControl runs InitialAddCurves, which reads
 * the legend and ruler flags, builds the AxisItem list and subscribes to axis collection changes,
 * time-span property changes and chart deletion; it then runs RefreshCurves. RefreshCurves
 * rebuilds the whole diagram control and swaps it into the panel in place of the old one.
 * Collection hints add or remove AxisItems and trigger a rebuild, while a time-span change only
 * rescales the existing x-axis. Dispose detaches everything and writes the legend and ruler flags
 * back to the settings.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;

using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;

using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.Edd.BaseUI.Controls.DiagramControl;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    // Summary:
    //     Representation of the CurveDiagramView. 
    internal  class CurveDiagramView : AbstractTextViewDlc<Siemens.Automation.UI.Controls.Panel>, IEsEditor, ICommandTarget
    {
        /// <summary>
        /// Outer panel returned as the view control; each RefreshCurves adds the new diagram
        /// control to it and removes the old one.
        /// </summary>
        Siemens.Automation.UI.Controls.Panel m_UserControl = null;
        /// <summary>
        /// Diagram control currently shown; RefreshCurves disposes it and replaces it with a new
        /// one on every rebuild.
        /// </summary>
        public CurveDiagramControl m_CurveControl = null;        
        /// <summary>
        /// Shared time axis; it is recreated on every rebuild and rescaled in place when the
        /// time-span property changes.
        /// </summary>
        public DateTimeAxisControl m_xAxis = null;

        /// <summary>
        /// Payload object; it is read as ICoreObject for services and notifications and mapped to a
        /// domain object to find the linked axes.
        /// </summary>
        private object m_Payload = null;
        /// <summary>
        /// Adapter for the visible time span; while it is null, GetXAxisTimeSpan uses its default
        /// of 2.
        /// </summary>
        private IPropertyAdapter m_PropertyAdaperTimeSpan = null;

        /// <summary>
        /// Guards RegisterDynamicDomainObjectCollection so the collection handler is attached at
        /// most once.
        /// </summary>
        bool m_registered_m_DynamicCollectionAxis = false;
        /// <summary>
        /// Linked axes collection; this view disposes it in
        /// UnregisterDynamicDomainObjectCollection.
        /// </summary>
        IDomainObjectCollection m_DynamicCollectionAxis = null;

        /// <summary>
        /// Id of the delete subscription; it is reset to InvalidId once unsubscribed.
        /// </summary>
        NotificationId m_NotificationID;

        /// <summary>
        /// One AxisItem for each linked axis, kept at the same index as in the collection; 6 is
        /// only the initial capacity.
        /// </summary>
        private List<AxisItem> m_AxisList = new List<AxisItem>(6);

        /// <summary>
        /// Copies of the sample values of the last moved curve, held between AxisMoveCurve and
        /// AddOnlineValuesToCurve; these and m_MovedCurve are set or cleared together.
        /// </summary>
        private List<DateTime> m_ArrayXaxisTime = null;
        private List<double> m_ArrayYaxisDouble = null;
        private CurveItem m_MovedCurve = null;

        /// <summary>
        /// Chart type passed from the old diagram control to its replacement; it holds the enum
        /// default until the first rebuild reads it back.
        /// </summary>
        private ChartType m_ChartType;

        protected ISettingsService m_SettingsService = null;

        /// <summary>
        /// Key under which the ViewLegendAndRuler bitmask is stored as an int.
        /// </summary>
        private const string settingsEntryViewLegendAndRuler = "FunctionCharts/Editor/TrendView/ViewLegendAndRuler";

        /// <summary>
        /// Loaded from the WorkingContext on first access; later accesses reuse the same instance.
        /// </summary>
        private ISettingsService SettingsService
        {
            get
            {
                if (this.m_SettingsService == null)
                {
                    this.m_SettingsService = Tools.LoadSettingsService(this.WorkingContext);
                }
                return this.m_SettingsService;
            }
        }

        /// <summary>
        /// Setting this keeps only the RulersEnabled bit beside it and drops any other bits; for
        /// example, mask All (3) set to false becomes 3 &amp; 2 = 2.
        /// </summary>
        private bool HasLegend
        {
            get
            {
                return (this.m_ViewLegendAndRuler & ViewLegendAndRuler.HasLegend) == ViewLegendAndRuler.HasLegend;
            }
            set
            {
                if (value)
                    this.m_ViewLegendAndRuler = (this.m_ViewLegendAndRuler & ViewLegendAndRuler.RulersEnabled) | ViewLegendAndRuler.HasLegend;
                else
                    this.m_ViewLegendAndRuler &= ViewLegendAndRuler.RulersEnabled;
            }
        }
        /// <summary>
        /// Mirror of HasLegend: setting this keeps only the HasLegend bit, so All (3) set to false
        /// becomes 1.
        /// </summary>
        private bool RulersEnabled
        {
            get
            {
                return (this.m_ViewLegendAndRuler & ViewLegendAndRuler.RulersEnabled) == ViewLegendAndRuler.RulersEnabled;
            }
            set
            {
                if (value)
                    this.m_ViewLegendAndRuler = (this.m_ViewLegendAndRuler & ViewLegendAndRuler.HasLegend) | ViewLegendAndRuler.RulersEnabled;
                else
                    this.m_ViewLegendAndRuler &= ViewLegendAndRuler.HasLegend;
            }
        }

        /// <summary>
        /// Default mask; InitialAddCurves overwrites it with the stored setting before the first
        /// control is built.
        /// </summary>
        private ViewLegendAndRuler m_ViewLegendAndRuler = ViewLegendAndRuler.HasLegend | ViewLegendAndRuler.RulersEnabled;


        
        /// <summary>
        /// CurveDiagramView constructor
        /// </summary>
        public CurveDiagramView()
            : base(false)
        {
        }
        
        /// <summary>
        /// Releases the unmanaged resources used by the DiagramControl and optionally releases 
        /// the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// Determines whether the DiagramControl shall release the managed or only unmanaged
        /// resources used by DiagramControl.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The try/finally makes base.Dispose run even if one of the cleanup steps throws.
            try
            {
                if (disposing)
                {
                    // Handlers are detached before the controls are disposed, because collection
                    // events call RefreshCurves, which works on m_CurveControl and m_xAxis.
                    UnHookObjectDeleteNotification();
                    UnHookPropertyAdapterEvents();
                    UnregisterDynamicDomainObjectCollection();

                    RemoveListeners();

                    if (this.m_CurveControl != null)
                    {
                        // Legend and ruler state is read from the live control before it is
                        // disposed, so toggles made by the user are the ones saved.
                        this.HasLegend = this.m_CurveControl.HasLegend;
                        this.RulersEnabled = this.m_CurveControl.RulersEnabled;
                        this.SetSettings((int)this.m_ViewLegendAndRuler);

                        // The control is disposed and nulled, so a second Dispose skips this
                        // block.
                        this.m_CurveControl.Dispose();
                        this.m_CurveControl = null;
                    }

                    if (this.m_xAxis != null)
                    {
                        this.m_xAxis.Dispose();
                        this.m_xAxis = null;
                    }

                    if (this.m_UserControl != null)
                    {
                        this.m_UserControl.HelpRequested -= this.Control_HelpRequested;
                        this.m_UserControl.Dispose();
                        this.m_UserControl = null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region IEsEditor Member

        /// <summary>
        /// The accessors are empty, so handlers added here are discarded and this event is never
        /// raised.
        /// </summary>
        public event EventHandler<EventArgs> ChartDeleted
        {
            add
            { }
            remove
            { }
        }

        public IChartLogic ChartLogic
        {
            get
            {
                return null;
            }
        }

        public Siemens.Automation.OnlineHelp.ITipInfoProvider TipInfoProvider
        {
            get
            {
                return null;
            }
        }

        public IEsCommandProcessor CommandProcessor
        {
            get
            {
                return null;
            }
        }

        public void SetTopPalette(string topPaletteId)
        {
        }

        /// <summary>
        /// Through the interface, the editor is only disposed; the public Close also calls
        /// base.Close.
        /// </summary>
        void IEsEditor.Close()
        {
            this.Dispose();
        }
        public Siemens.Automation.CommonServices.ICommandTarget GetCommandTarget()
        {
            // Goes through GetService, which answers ICommandTarget with this instance.
            return (ICommandTarget)this.GetService(typeof(ICommandTarget));
        }

        public void ClearSelection()
        {
        }

        #endregion

        #region AbstarctViewDlc overrides

        /// <summary>
        /// Creates the inner DiagramControl.</summary>
        protected override Siemens.Automation.UI.Controls.Panel CreateViewControl()
        {
            // The panel must exist before InitializeComponent sets its properties and before
            // RefreshCurves adds the diagram into it.
            this.m_UserControl = new Siemens.Automation.UI.Controls.Panel();
            InitializeComponent();

            // Creates the first m_CurveControl, which RefreshCurves removes and disposes without a
            // null check, so this call must come first.
            InitialAddCurves();

            // usePropertyValues gives the value axes NaN ranges and a new x-axis that starts at
            // the current time.
            this.RefreshCurves(RefreshCurve.usePropertyValues);

            this.m_UserControl.HelpRequested += this.Control_HelpRequested;

            return this.m_UserControl;
        }

        /// <summary>
        /// Sets the payload object.
        /// </summary>
        /// <param name="payload">Payload object</param>
        public override void SetPayload(object payload)
        {
            // A null payload is ignored and the previous one kept; InitialAddCurves reads this
            // field, so it only sees a payload set before the view control is created.
            if (payload != null)
            {
                this.m_Payload = payload;
            }
        }

        /// <summary>
        /// Closes the editor.
        /// </summary>
        public override void Close()
        {
            // It's irrelevant if we had the focus or not, because the 
            // editor content is not going to be available in a few moments.
            // So there's no value in passing this information.
            this.Dispose();

            // The editor disposes itself before the base close runs.
            base.Close();
        }

        /// <summary>
        /// Called when the Visible property of the editor has been changed.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
        }

        /// <summary>
        /// Raises the ViewFrameChanged event.
        /// </summary>
        /// <param name="currentViewFrame">frame of the current view</param>
        /// <param name="previousViewFrame">frame of the previous view</param>
        protected override void OnViewFrameChanged(Siemens.Automation.FrameApplication.IViewFrame currentViewFrame,
                                                   Siemens.Automation.FrameApplication.IViewFrame previousViewFrame)
        {
            base.OnViewFrameChanged(currentViewFrame, previousViewFrame);
        }

        /// <summary>
        /// Gets the service of the specified type.
        /// </summary>
        /// <param name="serviceType">service type</param>
        /// <returns>service</returns>
        protected override object GetService(Type serviceType)
        {
            object service;
            // Command routing gets this instance; a core object request gets the payload, or null
            // if the payload is not an ICoreObject; everything else goes to the base class.
            if (serviceType == typeof(ICommandTarget))
            {
                service = (ICommandTarget) this;
            }
            else if (serviceType == typeof(ICoreObject))
            {
                service = m_Payload as ICoreObject;
            }
            else
            {
                service = base.GetService(serviceType);
            }
            return service;
        }

        #endregion

        #region ICommandTarget Member
        /// <summary>
        /// Creates a macro for undo/redo.
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>macro name</returns>
        string ICommandTarget.CreateMacro(ICommand command)
        {
            return null;
        }

        /// <summary>
        /// Executes a command in this target.
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>command result</returns>
        CommandResult ICommandTarget.Execute(ICommand command)
        {
            // Starts as OK, so a null command also returns OK.
            CommandResult result = new CommandResult(CommandReturnCodes.OK);

            if (command != null)
            {
                switch (command.CommandID)
                {
                    // These four commands are accepted with OK but do nothing;
                    // Application.EditObject, which IsResponsible claims, falls to default and
                    // gets NOT_EXECUTED.
                    case "Common.Copy":
                    case "Common.Cut":
                    case "Common.Paste":
                    case "Application.Delete":
                        break;

                    default:
                        result = new CommandResult(CommandReturnCodes.NOT_EXECUTED);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets a detailed description of a command.
        /// </summary>
        /// <param name="command">command</param>
        /// <param name="simpleDescription">short description which should fit into the status bar</param>
        /// <param name="detailedDescription">detailed description which will be presented in the help</param>
        /// <param name="tooltipText">tooltip text which describes the command</param>
        void ICommandTarget.GetDescription(
            ICommand command,
            out Siemens.Automation.Basics.MultiLanguageString simpleDescription,
            out Siemens.Automation.Basics.MultiLanguageString detailedDescription,
            out Siemens.Automation.Basics.MultiLanguageString tooltipText)
        {
            // All three descriptions stay null for every command.
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;

            if (command != null)
            {
                switch (command.CommandID)
                {
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the undo bahavior of a command.
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>the undo bahavior of a command</returns>
        TargetUndoBehavior ICommandTarget.GetUndoBehavior(ICommand command)
        {
            switch (command.CommandID)
            {
                default:
                    break;
            }

            // Every command gets TargetUndoBehavior.None.
            TargetUndoBehavior bahavior = TargetUndoBehavior.None;

            return bahavior;
        }

        /// <summary>
        /// Checks whether the instance is responsible for a command.
        /// </summary>
        /// <param name="command">command</param>
        /// <returns>true, if this instance is responsible</returns>
        bool ICommandTarget.IsResponsible(ICommand command)
        {

            // Claims the same four editing commands as Execute plus Application.EditObject; a null
            // command gives false.
            bool retValue = false;

            if (command != null)
            {
                switch (command.CommandID)
                {
                    case "Application.EditObject":
                    case "Common.Copy":
                    case "Common.Cut":
                    case "Common.Paste":
                    case "Application.Delete":
                        retValue = true;
                        break;

                    default:
                        break;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Updates the UI for a given command.
        /// </summary>
        /// <param name="command">command</param>
        /// <param name="updateUi">UI</param>
        /// <returns>returns true if the command is handled. Commands which do not accept UI updating will return false.</returns>
        bool ICommandTarget.UpdateCommandUI(Siemens.Automation.CommonServices.ICommand command, Siemens.Automation.CommonServices.ICommandUIUpdate updateUi)
        {
            // Returns true for the same five commands as IsResponsible; updateUi itself is never
            // changed.
            bool retValue = false;

            if (command != null)
            {
                switch (command.CommandID)
                {
                    case "Application.EditObject":
                    case "Common.Copy":
                    case "Common.Cut":
                    case "Common.Paste":
                    case "Application.Delete":
                        retValue = true;
                        break;

                    default:
                        break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// catched TIA event to move variable from one axis to another axis
        /// </summary>
        /// <param name="command">Command for the operation</param>
        public CommandResult AxisMoveCurve(ICommand command)
        {
            // The arguments are read by key; the curve's parent core object is taken as the axis
            // it leaves.
            IDomainObject variable = command.Arguments["Variable"] as IDomainObject;
            ICoreObject coCurve = command.Arguments["Curve"] as ICoreObject;
            ICoreObject coAxis = command.Arguments["Axis"] as ICoreObject;
           
            ICoreObject coOldAxis = coCurve.GetParent();

            // Finds the AxisItem of the old axis and then the curve, so that its samples can be
            // stashed before the move recreates the curve elsewhere.
            foreach (AxisItem axis in m_AxisList)
            {
                if (axis.CoreObjectAxis == coOldAxis)
                {
                    foreach (CurveItem curve in axis.CurvesList)
                    {
                        if (curve.CoreObjectCurve == coCurve)
                        {

                            // Save old values, to add them later to the moved curve in others axis.
                            if (curve.arrayXaxisTime.Count > 0)
                            {
                                // The lists are copied, so later changes to the old curve do not
                                // change the stash.
                                m_MovedCurve = curve;
                                this.m_ArrayXaxisTime = new List<DateTime>(curve.arrayXaxisTime);
                                this.m_ArrayYaxisDouble = new List<double>(curve.arrayYaxisDouble);
                            }
                            else
                            {
                                // A curve without samples clears any earlier stash, so stale
                                // values are not given to it; if the curve is not found at all,
                                // the stash stays as it was.
                                m_MovedCurve = null;

                                if (m_ArrayXaxisTime != null)
                                {
                                    this.m_ArrayXaxisTime.Clear();
                                    m_ArrayXaxisTime = null;
                                }
                                if (m_ArrayYaxisDouble != null)
                                {
                                    this.m_ArrayYaxisDouble.Clear();
                                    m_ArrayYaxisDouble = null;
                                }
                            }

                            // The inner break stops after the matching curve, and the outer break
                            // after the first matching axis.
                            break;
                        }
                    }
                    break;
                }
            }

            // The move itself is done by TrendWatchHelper, and its result becomes the command
            // result.
            return TrendWatchHelper.AxisMoveCurve(variable, coCurve, coAxis);
        }

        /// <summary>
        /// During v12.0 SP1, when a curve is moved from one Axis to another,
        /// its axis value will be lost in the new axis.
        /// In that case, we intend to reuse the same axis value(or curve value),
        /// by reading the old curve value.
        /// </summary>
        /// <param name="newCurve"></param>
        public void AddOnlineValuesToCurve(CurveItem newCurve)
        {
            // Only acts while a stash exists; the stash lists were set at the same moment as
            // m_MovedCurve, so they are not null here.
            if (this.m_MovedCurve != null)
            {
                // Values go only to a curve for the same variable; for example, moving a curve of
                // variable V fills the next curve for V that is offered here with the old times
                // and values.
                if (m_MovedCurve.Variable == newCurve.Variable)
                {
                    newCurve.arrayXaxisTime = new List<DateTime>(m_ArrayXaxisTime);
                    newCurve.arrayYaxisDouble = new List<double>(m_ArrayYaxisDouble);

                    // The stash lists are emptied after being copied into the new curve.
                    this.m_ArrayXaxisTime.Clear();
                    this.m_ArrayYaxisDouble.Clear();
                }

                // Reset whether or not the variable matched, so only the first curve offered after
                // a move can take the values.
                m_MovedCurve = null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// keepCurrentValue keeps the present axis ranges; usePropertyValues rebuilds the axes from
        /// configuration, with NaN value ranges and an x-axis starting now.
        /// </summary>
        internal enum RefreshCurve
        {
            keepCurrentValue,
            usePropertyValues,
        }
        /// <summary>
        /// refreh all the curves
        /// </summary>
        /// <param name="refreshMode">
        /// keepCurrentValue -> keeps the currrent value of the curve
        /// usePropertyValues -> uses the values defined in the editor
        /// </param>
        public void RefreshCurves(RefreshCurve refreshMode)
        {
            // Layout is suspended for the whole swap and resumed only at the end.
            m_UserControl.SuspendLayout();

            if (null != this.m_CurveControl)
            {
                // Chart type and legend and ruler state are read from the old control, so the
                // replacement keeps any changes the user made.
                this.m_ChartType = this.m_CurveControl.ChartType;

                this.HasLegend = this.m_CurveControl.HasLegend;
                this.RulersEnabled = this.m_CurveControl.RulersEnabled;
            }

            CurveDiagramControl curveControlNew = CreateCurveDiagramControl(m_ChartType);
            // The new control stays disabled and without layout until all axes and curves are in;
            // it is added to the panel before the old one is removed.
            curveControlNew.SuspendLayout();
            curveControlNew.Enabled = false;
            m_UserControl.Controls.Add(curveControlNew);            

            if (this.m_xAxis != null)
            {
                // keepCurrentValue recreates the x-axis over its old min and max; otherwise the
                // axis is dropped and the block below builds one ending at the configured span
                // from now.
                if (refreshMode == RefreshCurve.keepCurrentValue)
                {
                    DateTime xAxis_Min = m_xAxis.MinValue;
                    DateTime xAxis_Max = m_xAxis.MaxValue;

                    this.m_xAxis.Dispose();
                    this.m_xAxis = Create_X_Axis(xAxis_Min, xAxis_Max);
                }
                else
                {
                    this.m_xAxis.Dispose();
                    this.m_xAxis = null;
                }
                
            }
            if (null == this.m_xAxis)
            {
                this.m_xAxis = Create_X_Axis();
            }           
            curveControlNew.AddAxis(this.m_xAxis);

            // Two passes: digital axes are added before analog ones, whatever their order in
            // m_AxisList.
            foreach (AxisItem axisItem in m_AxisList)
            {
                if (axisItem.IsDigital)
                {
                    this.AddAxisToControl(axisItem, curveControlNew, refreshMode);
                }
            }
            foreach (AxisItem axisItem in m_AxisList)
            {
                if (!axisItem.IsDigital)
                {
                    this.AddAxisToControl(axisItem, curveControlNew, refreshMode);
                }
            }

            // The old control is removed and disposed only after the new one is fully populated.
            m_UserControl.Controls.Remove(this.m_CurveControl);

            this.m_CurveControl.Dispose();
            this.m_CurveControl = null;
            this.m_CurveControl = curveControlNew;

            curveControlNew.Enabled = true;
            curveControlNew.ResumeLayout();
            m_UserControl.ResumeLayout();
        }
        #endregion

        #region Help
        /// <summary>
        /// Opens the context help topic and marks the request handled, so the framework does not
        /// show its own help.
        /// </summary>
        private void Control_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            using (Siemens.Automation.OnlineHelp.ITipInfoProvider tipInfoProvider = Siemens.Automation.OnlineHelp.TipInfoProviderFactory.Create())
            {
                // ID from online help structure of FC
                tipInfoProvider.ShowContextHelp("oh-hlp:CfcFCP/5008");
                hlpevent.Handled = true;	//stop the framework to handle the request
            }
        }
        #endregion Help

        #region Notifications

        /// <summary>
        /// registers the collection handlers for the axis and the curve collection.
        /// </summary>
        private void RegisterDynamicDomainObjectCollection()
        {
            // Does nothing when there is no collection or the handler is already attached.
            if ((null != m_DynamicCollectionAxis) && (false == m_registered_m_DynamicCollectionAxis))
            {
                m_DynamicCollectionAxis.CollectionChangedEvent += new EventHandler<DomainObjectCollectionChangedEventArgs>(this.OnCollectionChangedEvent);
                m_registered_m_DynamicCollectionAxis = true;
            }
        }

        /// <summary>
        /// unregisters the collection handlers for the axis and the curve collection.
        /// </summary>
        private void UnregisterDynamicDomainObjectCollection()
        {
            // Detaches, resets the flag, then disposes and nulls the collection, so a later
            // Register does nothing until InitialAddCurves assigns a new collection.
            if (null == m_DynamicCollectionAxis) return;

            m_DynamicCollectionAxis.CollectionChangedEvent -= new EventHandler<DomainObjectCollectionChangedEventArgs>(this.OnCollectionChangedEvent);
            m_registered_m_DynamicCollectionAxis = false;

            m_DynamicCollectionAxis.Dispose();
            m_DynamicCollectionAxis = null;
        }

        /// <summary>
        /// Event handler for notification of chart deletion.
        /// </summary>
        void OnObjectDeleted(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
        {
            //Closes the chart opened in editor and the complete editor itself.
            //Close could be on the frame or the dialog itself based on the scenario.
            if (ViewFrame != null)
            {
                // Closes the hosting frame when there is one, then closes and disposes this
                // editor.
                ViewFrame.Close();
            }
            Close();
        }

        /// <summary>
        /// Event handler for the delta propagation.
        /// </summary>
        void OnCollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // Only changes that carry hints are handled; a change without hints leaves the view as
            // it is.
            if (e.HasHints == true)
            {
                foreach (Siemens.Welrator.ES.Interfaces.DomainObjectCollectionEventArgs eventArgs in e.Hints)
                {
                    if (eventArgs.Reason == DomainObjectCollectionEventReason.Added)
                    {
                        // A new AxisItem is inserted at the reported position, so list indexes
                        // keep matching the collection, and then the diagram is rebuilt with the
                        // current ranges.
                        int index = eventArgs.Position;
                        ICoreObject coObject = Tools.MapToCoreObject(eventArgs.Object);
                        CreateAxisItem(coObject, index, TrendWatchHelper.IsDigitalAxis(coObject));
                        this.RefreshCurves(RefreshCurve.keepCurrentValue);
                    }
                    if (eventArgs.Reason == DomainObjectCollectionEventReason.Deleted)
                    {
                        int index = eventArgs.Position;
                        ICoreObject coObject = Tools.MapToCoreObject(eventArgs.Object);

                        // The reported position is tried first; if it is out of range or holds
                        // another object, the list is searched for the deleted axis. For example,
                        // with [A, B, C] and B deleted at position 1, entry 1 is B and is removed
                        // directly.
                        AxisItem axisItem = (index >= 0 && index < m_AxisList.Count) ? m_AxisList[index] : null;
                        if (axisItem != null && axisItem.CoreObjectAxis == coObject)
                        {
                            axisItem.Dispose();
                            m_AxisList.RemoveAt(index);

                        }
                        else
                        {
                            for (int i = 0; i < m_AxisList.Count; i++)
                            {
                                axisItem = m_AxisList[i];
                                if (axisItem.CoreObjectAxis == coObject)
                                {
                                    axisItem.Dispose();
                                    m_AxisList.RemoveAt(i);
                                    break;
                                }
                            }
                        }

                        // The rebuild runs even when no matching axis was found, and once for each
                        // hint, so several hints mean several rebuilds.
                        this.RefreshCurves(RefreshCurve.keepCurrentValue);
                    }
                }
            }

        }

        #endregion

        #region private methods

        /// <summary>
        /// Sets the outer panel to fill its host and to use the shared static font.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // _userControl
            // 
            this.m_UserControl.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.m_UserControl.AllowDrop = true;
            this.m_UserControl.Dock = DockStyle.Fill;
            this.m_UserControl.Location = new System.Drawing.Point(0, 0);
            this.m_UserControl.Name = "CurveDiagramView";
            this.m_UserControl.Size = new System.Drawing.Size(110, 60);
            this.m_UserControl.AutoSize = true;
            this.m_UserControl.TabIndex = 0;
            this.m_UserControl.Font = m_Font;
        }

        /// <summary>
        /// Configured value, or 2 when there is no adapter or the value is zero or negative.
        /// </summary>
        private TimeSpan GetXAxisTimeSpan(out string xAxisLabel)
        {
            // get the value of the visible time
            int xAxis = 2;
            if (null !=  this.m_PropertyAdaperTimeSpan)
            {
                xAxis = (int)this.m_PropertyAdaperTimeSpan.PropertyValue;
                if (xAxis <= 0) xAxis = 2;
            }

            // The value is split into whole sixties and remainder for TimeSpan(hours, minutes,
            // seconds), so a value of 90 gives 1 h 30 min and the default of 2 gives 2 min.
            int second = xAxis % 60;
            int minute = xAxis / 60;

            TrendViewTimeSpanConverter converter = new TrendViewTimeSpanConverter();
            // The label is a localized prefix followed by the converter's text for the raw
            // configured value.
            xAxisLabel = new Siemens.Automation.Basics.MultiLanguageString("XAxisTimeSpan", typeof(CurveDiagramView)).ToString();
            xAxisLabel += converter.ConvertTo(xAxis, typeof(MultiLanguageString)).ToString();

            return new TimeSpan(minute, second, 0);
        }

        /// <summary>
        /// X-axis that starts at the current local time and spans the configured time span.
        /// </summary>
        private DateTimeAxisControl Create_X_Axis()
        {
            string xAxisLabel = string.Empty;
            TimeSpan xAxisTimeSpan = GetXAxisTimeSpan(out xAxisLabel);
            return new DateTimeAxisControl("id_X1",
                                            Positioning.Bottom,
                                            xAxisLabel,
                                            true,
                                            DateTime.UtcNow.ToLocalTime(),
                                            xAxisTimeSpan,
                                            "",
                                            Extension.Medium);
        }

        /// <summary>
        /// X-axis over an explicit min and max; only the label is taken from the configured time
        /// span.
        /// </summary>
        private DateTimeAxisControl Create_X_Axis(DateTime xAxis_Min, DateTime xAxis_Max)
        {
            string xAxisLabel = string.Empty;
            TimeSpan xAxisTimeSpan = GetXAxisTimeSpan(out xAxisLabel);
            return new DateTimeAxisControl("id_X1",
                                            Positioning.Bottom,
                                            xAxisLabel,
                                            true,
                                            xAxis_Min,
                                            xAxis_Max,
                                            "",
                                            Extension.Medium);
        }


        /// <summary>
        /// Both hook and unhook build a new delegate; removal still works because delegates compare
        /// equal by target and method.
        /// </summary>
        private void HookPropertyAdapterEvents()
        {
            if (null != this.m_PropertyAdaperTimeSpan)
            {
                this.m_PropertyAdaperTimeSpan.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(OnPropertyTimeSpanChanged);
            }
        }
        private void UnHookPropertyAdapterEvents()
        {
            if (null != this.m_PropertyAdaperTimeSpan)
            {
                this.m_PropertyAdaperTimeSpan.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(OnPropertyTimeSpanChanged);
            }
        }

        /// <summary>
        /// Subscribes notification to listen for chart deletion.
        /// </summary>
        private void HookObjectDeleteNotification()
        {
            // Subscribes only when the payload is an ICoreObject and a notification service is
            // found; the id is kept for unsubscribing.
            ICoreObject coTrendChart = m_Payload as ICoreObject;
            if (coTrendChart != null)
            {
                INotificationService notificationService = Tools.GetNotificationService(coTrendChart.Persistence);
                if (notificationService != null)
                {
                    m_NotificationID = notificationService.SubscribeNotification(NotificationType.DeleteExecuted, ModelChangeTypes.StructureChanged, coTrendChart,
                                                                                 new ModelChangedNotificationHandler(OnObjectDeleted));
                }
            }
        }

        /// <summary>
        /// Unsubscribes notification.
        /// </summary>
        private void UnHookObjectDeleteNotification()
        {
            ICoreObject coTrendChart = m_Payload as ICoreObject;
            if (coTrendChart != null)
            {
                INotificationService notificationService = Tools.GetNotificationService(coTrendChart.Persistence);
                if (notificationService != null)
                {
                    // Only a valid id is unsubscribed, and it is reset afterwards, so repeated
                    // calls do nothing.
                    if (m_NotificationID != NotificationId.InvalidId)
                    {
                        notificationService.UnsubscribeNotification(m_NotificationID);
                        m_NotificationID = NotificationId.InvalidId;
                    }
                }
            }
        }


        /// <summary>
        /// called when the time for the x-axis has changed.
        /// The property for the time comes from the section
        /// </summary>
        /// <param name="sender">changed property</param>
        /// <param name="e">the changed value</param>
        private void OnPropertyTimeSpanChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Updates the label and moves the range to end at the current time on the existing
            // x-axis, without rebuilding the diagram.
            string xAxisLabel = null;

            TimeSpan xAxisTimeSpan = GetXAxisTimeSpan(out xAxisLabel);
            m_xAxis.Label = xAxisLabel;

            DateTime endDate = DateTime.UtcNow.ToLocalTime();
            DateTime startDate = endDate.Subtract(xAxisTimeSpan);

            m_xAxis.SetMinMaxValue(startDate, endDate);
        }

        private void RemoveListeners()
        {
            // Disposes every AxisItem and then empties the list; Dispose calls this method.
            foreach (AxisItem axisItem in m_AxisList)
            {
                axisItem.Dispose();
            }
            this.m_AxisList.Clear();
        }
        #endregion

        #region Curve view creation 

        /// <summary>
        /// creates a diagram control and stores its supplied parameters
        /// </summary>
        private CurveDiagramControl CreateCurveDiagramControl(ChartType chartType)
        {
            // Compute Name by Class Name and filename
            String resourceName = TabControlBase.GetResourceName(m_Payload);

            // create the visual part

            CurveDiagramControl curveControlNew = new CurveDiagramControl(string.Empty, m_Font, chartType);

            // GrowOnly auto-sizing and fill docking let the control grow with the panel, starting
            // from a 100x50 minimum.
            curveControlNew.Size = new Size(100, 50);
            curveControlNew.AutoSize = true;
            curveControlNew.AutoSizeMode = AutoSizeMode.GrowOnly;
            curveControlNew.Dock = DockStyle.Fill;
            // Legend and ruler state come from the view's flags, which RefreshCurves first copies
            // from the previous control.
            curveControlNew.HasLegend = this.HasLegend;
            curveControlNew.RulersEnabled = this.RulersEnabled;

            return curveControlNew;
        }

        private int GetSettings()
        {
            // Both flags are on by default when no setting is stored.
            int viewLegendAndRuler = (int)ViewLegendAndRuler.All;
            if (this.SettingsService.SettingExists(settingsEntryViewLegendAndRuler))
            {
                viewLegendAndRuler = this.SettingsService.GetValue<int>(settingsEntryViewLegendAndRuler);
            }
            return viewLegendAndRuler;
        }
        private void SetSettings(int viewLegendAndRuler)
        {
            // Writes only when the entry already exists; otherwise the value is not saved.
            if (this.SettingsService.SettingExists(settingsEntryViewLegendAndRuler))
            {
                this.SettingsService.SetValue<int>(settingsEntryViewLegendAndRuler, viewLegendAndRuler);
            }
        }

        /// <summary>
        /// acces the view and adds a dynamic defined curves
        /// </summary>
        private void InitialAddCurves()
        {
            { // read applicaiton settings
                // The stored int is cast straight to the flags enum.
                this.m_ViewLegendAndRuler = (ViewLegendAndRuler)this.GetSettings();
            }
            // The first control uses the default m_ChartType, since no earlier control exists to
            // copy it from.
            this.m_CurveControl = CreateCurveDiagramControl(m_ChartType);

            // Get Display Time in minutes
            m_PropertyAdaperTimeSpan = TrendWatchHelper.GetPropertyAdapterTimeSpan(m_Payload);

            // Create the axes
            IDomainObject domainElement = Tools.MapToDomainObject(m_Payload);
            // The linked axes are read with Deduplicate; without a domain object there is no
            // collection and no axes.
            m_DynamicCollectionAxis = (domainElement != null) ? domainElement.GetLinkedObjects(DomainObjectIds.TrendView.Relations.Axes, DomainCollectionKind.Deduplicate) : null;
            // The loop guards a null collection, and each axis is inserted at its own index so
            // list order matches collection order.
            for (int i=0; m_DynamicCollectionAxis != null && i < m_DynamicCollectionAxis.Count; ++i)
            {
                ICoreObject coAxis = Tools.MapToCoreObject(m_DynamicCollectionAxis[i]);
                CreateAxisItem(coAxis, i, TrendWatchHelper.IsDigitalAxis(coAxis));
            }
            // Subscriptions are made only after the initial list is built.
            this.RegisterDynamicDomainObjectCollection();
            this.HookPropertyAdapterEvents();
            this.HookObjectDeleteNotification();
        }

        /// <summary>
        /// Builds an AxisItem for one axis and inserts it into m_AxisList.
        /// </summary>
        private void CreateAxisItem(ICoreObject coAxis, int index, bool isDigitalAxis)
        {
            AxisItem axis = new AxisItem(coAxis, this.WorkingContext, this, isDigitalAxis, index);
            // List.Insert needs an index from 0 to Count and throws ArgumentOutOfRangeException
            // otherwise.
            m_AxisList.Insert(index, axis);
            // Digital axes get their bit labels at once.
            if (isDigitalAxis)
            {
                (axis.AxisControl as DigitalAxisControl).setBitLabels(axis.DigitalLabelList);
            }
        }
        
        /// <summary>
        /// Replaces the axis control of one AxisItem and attaches it and its curves to the given
        /// diagram.
        /// </summary>
        private void AddAxisToControl(AxisItem axis, CurveDiagramControl curveControl, RefreshCurve refreshMode)
        {
            double minValue;
            double maxValue;
            string axisLabel = string.Empty;
            
            // The current range is read before the old axis control is disposed; in the other mode
            // NaN is passed on.
            if (refreshMode == RefreshCurve.keepCurrentValue)
            {
                minValue = axis.AxisControl.MinValue;
                maxValue = axis.AxisControl.MaxValue;
            }
            else
            {
                minValue = double.NaN;
                maxValue = double.NaN;
            }
            axis.AxisControl.Dispose();

            // A digital axis uses its longest bit label as the axis label, and the first of equal
            // length wins because the test is strict; for example, "On", "Ready", "Off" gives
            // "Ready". Analog axes keep an empty label.
            if (axis.IsDigital)
            {
                foreach (string sDigital in axis.DigitalLabelList)
                {
                    if (sDigital.Length > axisLabel.Length)
                    {
                        axisLabel = sDigital;
                    }
                }
            }
            axis.CreateAxis(minValue, maxValue, axisLabel);
            
            curveControl.AddAxis(axis.AxisControl);
            // Bit labels are set again on the newly created digital control.
            if (axis.IsDigital)
            {
                (axis.AxisControl as DigitalAxisControl).setBitLabels(axis.DigitalLabelList);
            }
            axis.AddCurvesToAxis(curveControl);
        }

        #endregion

        #region Member


        /// <summary>
        /// One static font shared by all instances and their diagram controls, sized 12 pixels.
        /// </summary>
        static System.Drawing.Font m_Font = new System.Drawing.Font(EsConstants.DefaultFont, 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));


        /// <summary>
        /// Flags stored as an int in the settings; All is 3.
        /// </summary>
        [Flags]
        internal enum ViewLegendAndRuler
        {
            None = 0,
            HasLegend = 0x1,
            RulersEnabled = 0x2,
            All = HasLegend | RulersEnabled
        }
        #endregion
    }
}
