/*
 * Wraps one chart axis object from the project model. It reads the axis name, position, unit,
 * range and mode through property adapters, builds a digital or analog axis control from them, and
 * keeps one curve item per curve linked to the axis. The constructor loads the linked curve
 * collection, builds the curve items, then the axis control, then subscribes to changes. That
 * order matters: the digital control needs the curve count and the longest label, and the adapters
 * exist only once CreateAxis has run. Property handlers push new values into the control, while
 * collection events insert or remove curve items and ask the diagram view to refresh.
 */
namespace Siemens.Welrator.FunctionCharts.Editor
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.ES.Interfaces;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.FunctionCharts.Logic.Common;
    using Siemens.Automation.Edd.BaseUI.Controls.DiagramControl;

    /// <summary>
    /// Holds the CurveDiagramView it was built for and sends refresh requests and new curves to it.
    /// Dispose detaches the handlers added in the constructor.
    /// </summary>
    internal class AxisItem : IDisposable
    {
        #region private member or variables

        /// <summary>
        /// Built from the digital flag and the axis index, for example "idDigi2" or "idAna2" for
        /// index 2. AddCurvesToAxis passes it as the axis id for every curve.
        /// </summary>
        private string m_AxisId;
        private String m_AxisName;
        /// <summary>
        /// A digital axis keeps the fixed range 0 to 1 set in the constructor. An analog axis reads
        /// its range from the Min and Max properties or takes it from the CreateAxis arguments.
        /// </summary>
        private double m_Min;
        private double m_Max;
        private string m_Unit;
        private Boolean m_IsDigital;
        /// <summary>
        /// Zero-based. AnalogAxisPreamble shows it one-based in labels.
        /// </summary>
        private int m_AxisIndex;
        private Positioning m_Position;
        private Extension m_Extension;
        private Mode m_Mode;
        /// <summary>
        /// Kept at the same indexes as the linked curve collection, because positions from
        /// collection events are used directly as list indexes.
        /// </summary>
        private List<CurveItem> m_CurvesList;
        /// <summary>
        /// Filled only for digital axes, with one label per curve in the same order as
        /// m_CurvesList.
        /// </summary>
        private List<string> m_DigitalLabelList;
        private AxisControl m_AxisControl;
        private ICoreObject m_CoreObjectAxis;
        private IWorkingContext m_WorkingContext;
        /// <summary>
        /// Adapters are assigned in CreateAxis. Min, Max and Mode stay null on a digital axis, so
        /// the hook and unhook methods skip them.
        /// </summary>
        private IPropertyAdapter m_PropertyAdapterAxisName;
        private IPropertyAdapter m_PropertyAdapterPosition;
        private IPropertyAdapter m_PropertyAdapterUnit;
        private IPropertyAdapter m_PropertyAdapterMin;
        private IPropertyAdapter m_PropertyAdapterMax;
        private IPropertyAdapter m_PropertyAdapterMode;
        private CurveDiagramView m_CurveDiagramView;
        /// <summary>
        /// Live collection of the curve objects linked to the axis. It stays null when the axis
        /// cannot be mapped to a domain object.
        /// </summary>
        private IDomainObjectCollection m_DynamicCollectionCurves;
        /// <summary>
        /// Keeps the collection's change handler from being attached twice.
        /// </summary>
        private bool m_registered_m_DynamicCollectionCurves = false;


        #endregion private member or variables


        #region public properties

        public CurveDiagramView CurveDiagramView
        {
            get { return m_CurveDiagramView; }
        }

        public List<CurveItem> CurvesList
        {
            get { return m_CurvesList; }
        }

        public List<string> DigitalLabelList
        {
            get { return m_DigitalLabelList; }
        }

        public ICoreObject CoreObjectAxis
        {
            get { return m_CoreObjectAxis; }
        }

        public double Min
        {
            get { return m_Min; }
        }

        public double Max
        {
            get { return m_Max; }
        }

        public string Unit
        {
            get { return m_Unit; }
        }

        public Boolean IsDigital
        {
            get { return m_IsDigital; }
        }

        /// <summary>
        /// Set only inside this class, from the position property in CreateAxis and in its change
        /// handler.
        /// </summary>
        public Positioning Position
        {
            get { return m_Position; }
            private set { m_Position = value; }
        }

        /// <summary>
        /// Always Medium once CreateAxis has run.
        /// </summary>
        public Extension Extension
        {
            get { return m_Extension; }
        }

        public Mode Mode
        {
            get { return m_Mode; }
        }

        public AxisControl AxisControl
        {
            get { return m_AxisControl; }
        }

        public string AxisId
        {
            get { return m_AxisId; }
        }

        #endregion public properties


        #region constructor

        public AxisItem(ICoreObject axis, IWorkingContext workingContext, CurveDiagramView curveDiagramView, Boolean isDigital, int axesIndex)
        {

            m_CoreObjectAxis = axis;
            m_WorkingContext = workingContext;
            m_CurveDiagramView = curveDiagramView;
            m_IsDigital = isDigital;
            m_AxisIndex = axesIndex;

            m_CurvesList = new List<CurveItem>(10);
            m_DigitalLabelList = new List<string>(10);

            // A digital axis shows on/off values, so its range is fixed here and no Min or Max
            // property is read for it.
            if (m_IsDigital)
            {
                m_Min = 0;
                m_Max = 1;
            }
            // For example, index 0 gives "idDigi0" on a digital axis and "idAna0" on an analog
            // one.
            if (m_IsDigital)
                m_AxisId = "idDigi" + axesIndex.ToString();
            else
                m_AxisId = "idAna" + axesIndex.ToString();
            // get the curves from the dynamic collection
            IDomainObject domainObject = Tools.MapToDomainObject(axis);
            // The null-conditional leaves the collection null if mapping fails.
            // RegisterDynamicDomainObjectCollection then skips the subscription.
            m_DynamicCollectionCurves =
                domainObject?.GetLinkedObjects(
                    74501,
                    DomainCollectionKind.Dynamic);

            // create List<CurveItem>
            string longestDigitalName = CreateCurveList();

            // create AxisControl
            this.CreateAxis(double.NaN, double.NaN, longestDigitalName);
            // Subscribing only after the curve list is built means collection events arrive only
            // once the list mirrors the collection.
            RegisterDynamicDomainObjectCollection();
            // hook up Adapter !after! Axis created
            HookPropertyAdapterEvents();
        }

        #endregion constructor

        #region Dispose
        /// <summary>
        /// Reverses construction. Handlers are detached before the collection and curves are
        /// released, so no event reaches a half-released item.
        /// </summary>
        public void Dispose()
        {
            UnHookPropertyAdapterEvents();
            // dynamic collection
            UnregisterDynamicDomainObjectCollection();
            // The list object itself is kept and only emptied.
            DisposeCurvesList();
            // The null check and the reset let a second call skip the control.
            if (m_AxisControl != null)
            {
                m_AxisControl.Dispose();
                m_AxisControl = null;
            }
        }

        #endregion Dispose

        #region AddCurvesToAxis

        /// <summary>
        /// Attaches every curve item to the given diagram control. Each curve is given the view's
        /// shared X axis and this item's control as its Y axis.
        /// </summary>
        public void AddCurvesToAxis(CurveDiagramControl curveControl)
        {
            // create the linked curves
            foreach (CurveItem actCurve in m_CurvesList)
            {
                // remove the HandleStateChanged listener before assigning a new curveDiagramControl
                actCurve.RemoveOnlineListener();
                actCurve.CurveDiagramControl = curveControl;
                // set axis to curve
                actCurve.SetXAxis(m_CurveDiagramView.m_xAxis);
                actCurve.SetYAxis(AxisControl);
                // create an item in the control
                curveControl.AddCurve(actCurve.CurveDiagramItem, "id_X1", this.AxisId);
                actCurve.CurveDiagramControl = curveControl;
                // The online listener is added back only for curves that have a variable.
                if (actCurve.Variable != null)
                    actCurve.AddOnlineListener();
            }
        }

        #endregion AddCurvesToAxis

        #region DataBinding

        /// <summary>
        /// Must run after CreateAxis, because the adapters it checks are only assigned there.
        /// </summary>
        private void HookPropertyAdapterEvents()
        {
            if (null != m_PropertyAdapterAxisName)
                m_PropertyAdapterAxisName.PropertyChanged += OnPropertyAxisNameChanged;
            if (null != m_PropertyAdapterPosition)
                m_PropertyAdapterPosition.PropertyChanged += OnPropertyPositionChanged;
            if (null != m_PropertyAdapterUnit)
                m_PropertyAdapterUnit.PropertyChanged += OnPropertyUnitChanged;
            if (null != m_PropertyAdapterMin)
                m_PropertyAdapterMin.PropertyChanged += OnPropertyMinChanged;
            if (null != m_PropertyAdapterMax)
                m_PropertyAdapterMax.PropertyChanged += OnPropertyMaxChanged;
            if (null != m_PropertyAdapterMode)
                m_PropertyAdapterMode.PropertyChanged += OnPropertyModeChanged;
        }

        private void UnHookPropertyAdapterEvents()
        {
            if (null != m_PropertyAdapterAxisName)
                m_PropertyAdapterAxisName.PropertyChanged -= OnPropertyAxisNameChanged;
            if (null != m_PropertyAdapterPosition)
                m_PropertyAdapterPosition.PropertyChanged -= OnPropertyPositionChanged;
            if (null != m_PropertyAdapterUnit)
                m_PropertyAdapterUnit.PropertyChanged -= OnPropertyUnitChanged;
            if (null != m_PropertyAdapterMin)
                m_PropertyAdapterMin.PropertyChanged -= OnPropertyMinChanged;
            if (null != m_PropertyAdapterMax)
                m_PropertyAdapterMax.PropertyChanged -= OnPropertyMaxChanged;
            if (null != m_PropertyAdapterMode)
                m_PropertyAdapterMode.PropertyChanged -= OnPropertyModeChanged;
        }

        private void OnPropertyAxisNameChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Comparing with the cached name makes repeated notifications with an unchanged value
            // do nothing. Analog labels get the prefix, so index 0 and name "Flow" give "A1_Flow".
            // Digital labels have no prefix.
            if (m_AxisName != (string)m_PropertyAdapterAxisName.PropertyValue)
            {
                m_AxisName = (string)m_PropertyAdapterAxisName.PropertyValue;
                m_AxisControl.Label = (m_IsDigital ? string.Empty : AnalogAxisPreamble()) + m_AxisName;
                m_AxisControl.MaxValue = m_Max;
            }
        }
        private void OnPropertyPositionChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            Positioning position;
            // Same mapping as in CreateAxis: 0 and 1 map to Left and Right, and anything else
            // becomes Left.
            switch ((int)m_PropertyAdapterPosition.PropertyValue)
                {
                    case 0:
                        position = Positioning.Left;
                        break;
                    case 1:
                        position = Positioning.Right;
                        break;
                    default:
                        position = Positioning.Left;
                        break;
                }
            // Only a real change updates the control and asks the view to redraw all curves from
            // property values.
            if (position != Position)
            {
                // set property value
                Position = position;
                m_AxisControl.Position = Position;
                // refresh 
                m_CurveDiagramView.RefreshCurves(CurveDiagramView.RefreshCurve.usePropertyValues);
            }
        }
        private void OnPropertyUnitChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // As with the name, an unchanged unit leaves the control untouched.
            if (m_Unit != (string)m_PropertyAdapterUnit.PropertyValue)
            {
                m_Unit = (string)m_PropertyAdapterUnit.PropertyValue;
                m_AxisControl.ConstantUnit = m_Unit;
                m_AxisControl.MaxValue = m_Max;
            }
        }
        private void OnPropertyMinChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Example for a Linear axis: MinExtreme is 0 and the new Min is -10. MinExtreme is set
            // to -10 first, and then MinValue is set to -10.
            if (m_Min != (double)m_PropertyAdapterMin.PropertyValue)
            {
                m_Min = (double)m_PropertyAdapterMin.PropertyValue;
                // In Linear mode the lower extreme is lowered first, so it is not above the new
                // minimum when MinValue is set. In Logarithmic mode the extreme is left as it is.
                if ((m_Min < m_AxisControl.MinExtreme) && (m_Mode == Mode.Linear))
                {
                    m_AxisControl.MinExtreme = m_Min;
                }
                m_AxisControl.MinValue = m_Min;
            }
        }
        private void OnPropertyMaxChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Only the control's maximum is updated; the lower extreme is not touched here.
            if (m_Max != (double)m_PropertyAdapterMax.PropertyValue)
            {
                m_Max = (double)m_PropertyAdapterMax.PropertyValue;
                m_AxisControl.MaxValue = m_Max;
            }
        }
        private void OnPropertyModeChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            Mode newMode;
            // A value of 0 gives Linear, and any other value, such as 2, gives Logarithmic. This
            // matches the mapping in CreateAxis.
            switch ((int)m_PropertyAdapterMode.PropertyValue == 0)
            {
                case true:
                    newMode = Mode.Linear;
                    break;
                default:
                    newMode = Mode.Logarithmic;
                    break;
            }
            // Min and Max are applied again after every real mode change, so the control always
            // ends with the stored range.
            if (newMode != m_Mode)
            {
                m_Mode = newMode;
                // Switching to Logarithmic first gives the control an interim range. The stored Min/Max
                // is applied again only after the new mode is set.
                if (newMode == Mode.Logarithmic)
                {
                    m_AxisControl.SetMinMaxValue(1.01, 100);
                }
                m_AxisControl.AxisMode = m_Mode;
                m_AxisControl.SetMinMaxValue(m_Min, m_Max);
            }
        }
        /// <summary>
        /// The registration flag makes repeated calls attach the handler only once.
        /// </summary>
        private void RegisterDynamicDomainObjectCollection()
        {
            if ((m_DynamicCollectionCurves != null) && (!m_registered_m_DynamicCollectionCurves))
            {

                this.m_DynamicCollectionCurves.CollectionChangedEvent += OnCollectionChangedEvent;
                m_registered_m_DynamicCollectionCurves = true;
            }
        }


        /// <summary>
        /// The collection is disposed and set to null here, so a later call returns at the null
        /// check.
        /// </summary>
        private void UnregisterDynamicDomainObjectCollection()
        {

            if (m_DynamicCollectionCurves == null)
                return;

            this.m_DynamicCollectionCurves.CollectionChangedEvent -= OnCollectionChangedEvent;
            m_registered_m_DynamicCollectionCurves = false;
            this.m_DynamicCollectionCurves.Dispose();
            this.m_DynamicCollectionCurves = null;
        }

        /// <summary>
        /// Keeps m_CurvesList and DigitalLabelList in step with the linked curve collection. After
        /// all hints are handled, the view is refreshed once.
        /// </summary>
        private void OnCollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // Without hints there are no positions to act on, so the event is ignored.
            if (!e.HasHints)
                return;

            bool redraw = false;
            // check if Axes are still valid
            foreach (DomainObjectCollectionEventArgs eEventHint in e.Hints)
            {
                if (eEventHint.Reason == DomainObjectCollectionEventReason.ElementInserted)
                {
                    // The collection position is used directly as the insert index, so the new
                    // item lands where the collection put the curve.
                    int index = eEventHint.Position;
                    ICoreObject curve = Tools.MapToCoreObject(((DomainObjectEventArgs)eEventHint).Object);
                    CurveItem curveItem = CreateCurve(curve, index);
                    // The diagram view gives the new curve its online values before the redraw
                    // below.
                    m_CurveDiagramView.AddOnlineValuesToCurve(curveItem);
                    redraw = true;
                }
                else if (eEventHint.Reason == DomainObjectCollectionEventReason.ElementRemoved)
                {
                    int index = eEventHint.Position;
                    ICoreObject curve = Tools.MapToCoreObject(((DomainObjectEventArgs)eEventHint).Object);
                    // The item at the removed position is disposed and dropped only if it wraps
                    // the same core object as the hint.
                    CurveItem curveItem = m_CurvesList[index];
                    if (curveItem.CoreObjectCurve == curve)
                    {
                        curveItem.Dispose();
                        m_CurvesList.RemoveAt(index);
                    }
                    // digital values:
                    // remove the curve and remove the DigitalLabel
                    // update all CurveItems' ItemNumber 
                    if (this.IsDigital)
                    {
                        this.DigitalLabelList.RemoveAt(index);
                        // Renumbers the remaining digital curves to their list positions. Removing
                        // index 1 of three curves leaves the former index 2 with ItemNumber 1.
                        for (int number = 0; number < m_CurvesList.Count; number++)
                        {
                            m_CurvesList[number].ItemNumber = number;
                        }
                    }
                    redraw = true;
                }
            }
            if (redraw)
            {
                // keepCurrentValue is used here, while the position handler refreshes with
                // usePropertyValues.
                m_CurveDiagramView.RefreshCurves(CurveDiagramView.RefreshCurve.keepCurrentValue);
            }
        }

        #endregion DataBinding

        #region private createControl related
        /// <summary>
        /// Index 0 gives "A1_" and index 3 gives "A4_".
        /// </summary>
        private string AnalogAxisPreamble()
        {
            return String.Format("A{0}_", (m_AxisIndex + 1).ToString());
        }

        /// <summary>
        /// Each curve item is disposed before the list is emptied.
        /// </summary>
        private void DisposeCurvesList()
        {
            if (m_CurvesList.Count > 0)
            {
                foreach (CurveItem actCurve in m_CurvesList)
                {
                    actCurve.Dispose();
                }
                m_CurvesList.Clear();
            }
        }

        /// <summary>
        /// NaN for min or max means the value is read from the axis property, and that property's
        /// adapter is stored so later edits can be followed. A real number is used as given, and
        /// its adapter is not fetched in that call. The constructor passes NaN for both.
        /// </summary>
        public void CreateAxis(double min, double max, string longestDigitalName)
        {

            // create the property container
            IPropertyContainer propertyContainer = Tools.GetPropertyContainer(m_CoreObjectAxis);
            // get the axis parameter
            m_PropertyAdapterAxisName = propertyContainer["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"];
            m_AxisName = (string)m_PropertyAdapterAxisName.PropertyValue;

            m_PropertyAdapterPosition = propertyContainer["FunctionCharts.Position"];
            int position = (int)m_PropertyAdapterPosition.PropertyValue;
            // Values 0 and 1 map to Left and Right. Any other value falls back to Left.
            switch (position)
            {
                case 0:
                    Position = Positioning.Left;
                    break;
                case 1:
                    Position = Positioning.Right;
                    break;
                default:
                    Position = Positioning.Left;
                    break;
            }
            m_Extension = Extension.Medium;
            m_PropertyAdapterUnit = propertyContainer["FunctionCharts.Unit"];
            m_Unit = (string)m_PropertyAdapterUnit.PropertyValue;

            if (m_IsDigital)
            {
                // The digital control gets an empty unit, the number of linked curves and the
                // longest curve label.
                m_AxisControl = new DigitalAxisControl(this.m_AxisId, Position, m_AxisName, true, "", Extension, m_DynamicCollectionCurves.Count, longestDigitalName);
            }
            else
            {
                // keep min and max values if declared
                if (Double.IsNaN(min))
                {
                    m_PropertyAdapterMin = propertyContainer["FunctionCharts.Min"];
                    m_Min = (double)m_PropertyAdapterMin.PropertyValue;
                }
                else
                {
                    m_Min = min;
                }

                if (Double.IsNaN(max))
                {
                    m_PropertyAdapterMax = propertyContainer["FunctionCharts.Max"];
                    m_Max = (double)m_PropertyAdapterMax.PropertyValue;
                }
                else
                {
                    m_Max = max;
                }

                // get the axis mode parameter
                m_PropertyAdapterMode = propertyContainer["FunctionCharts.Mode"];
                // Mode 0 means Linear, and any other value means Logarithmic.
                m_Mode = ((int)m_PropertyAdapterMode.PropertyValue == 0) ? Mode.Linear : Mode.Logarithmic;

                // create axis label
                String axisLabel = AnalogAxisPreamble() + m_AxisName;

                // create axis
                m_AxisControl = new AxisControl(this.m_AxisId, Position, axisLabel, true, this.Min, this.Max, this.Unit,"", Extension, Mode);
            }
        }

        /// <summary>
        /// Inserts rather than appends, so a curve added in the middle of the collection gets the
        /// same index in the list. On a digital axis its label goes to the same index in
        /// DigitalLabelList.
        /// </summary>
        private CurveItem CreateCurve(ICoreObject coreObjectCurve, int index)
        {
            string labelPreamble;
            if (!IsDigital)
                labelPreamble = AnalogAxisPreamble();
            else
                labelPreamble = string.Empty;

            // create data frame
            CurveItem newCurveItem = new CurveItem(coreObjectCurve, m_WorkingContext, this, index, labelPreamble, IsDigital);

            // insert this at the CurvesList and DigitalLabelList with its index
            m_CurvesList.Insert(index, newCurveItem);
            if (IsDigital)
            {
                m_DigitalLabelList.Insert(index, newCurveItem.CurveLabel);
            }

            return newCurveItem;
        }

        /// <summary>
        /// Creates a list of the curves and the digital labels (for digital axis).
        /// </summary>
        /// <returns>Longest label of the digitals CurveItems.</returns>
        private String CreateCurveList()
        {
            String longestDigItemLabel = String.Empty;

            // Any earlier items are disposed and both lists are emptied, so the lists are rebuilt
            // only from the current collection.
            DisposeCurvesList();

            if (m_DigitalLabelList.Count > 0)
            {
                m_DigitalLabelList.Clear();
            }

            // fill the list now           
            for (int curveIndex = 0; curveIndex < m_DynamicCollectionCurves.Count; curveIndex++)
            {
                // Collection order becomes list order, and the loop index is each curve's item
                // index.
                ICoreObject coreObjectCurve = Tools.MapToCoreObject(m_DynamicCollectionCurves[curveIndex]);

                CreateCurve(coreObjectCurve, curveIndex);
            }
            // if the axis is digital axis, determine the maximum length of the digital labels
            foreach (string diglabel in m_DigitalLabelList)
            {
                // Strict greater-than keeps the first of several labels with equal length. "Pump",
                // "Fan1", "Valve" returns "Valve", while "Pump", "Fan1" returns "Pump".
                if (diglabel.Length > longestDigItemLabel.Length)
                {
                    longestDigItemLabel = diglabel;
                }
            }
            return longestDigItemLabel;
        }
        #endregion private createControl related
    }
}
