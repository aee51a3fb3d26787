/*
 * Binds one chart curve to its stored configuration object and to the online values of one
 * variable. The constructor reads the label, color, emphasis and point style through property
 * adapters, plus cycle time and value item type for analog curves. It then builds an analog or
 * digital diagram item whose id differs from the other curves on the parent axis, and hooks
 * adapter events so later edits re-initialise that item. AddOnlineListener starts value delivery;
 * each batch of results is parsed, thinned, kept in time order in two parallel lists and pushed to
 * the CurveDiagramControl, which must be assigned first. Dispose stops the listener, unhooks the
 * adapters and releases the diagram item.
 */
using Siemens.Automation.ObjectFrame;
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Automation.Edd.BaseUI.Controls.DiagramControl;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    class CurveItem : IDisposable
    {
        /// <summary>
        /// Must be set before online values arrive; OnValueChangedEvent drops every batch, without
        /// storing it, while this is null.
        /// </summary>
        public CurveDiagramControl CurveDiagramControl { set { m_CurveDiagramControl = value; } }
        /// <summary>
        /// Capacity of the two point lists; once they reach this count the oldest 2000 points are
        /// dropped before the next point is stored.
        /// </summary>
        private const int m_MaxEntry = 10000;

        public ICoreObject CoreObjectCurve { get { return m_CoreObjectCurve; } }
        public IDomainObject Variable { get { return m_Variable; } }

        /// <summary>
        /// Parallel lists: index i in both is one point, and the time list is kept in ascending
        /// order so BinarySearch can place late results.
        /// </summary>
        public List<DateTime> arrayXaxisTime;
        public List<double> arrayYaxisDouble;

        private IDomainObject m_Variable;
        private IWorkingContext m_WorkingContext;
        private CurveDiagramControl m_CurveDiagramControl;

        private ICoreObject m_CoreObjectCurve;

        /// <summary>
        /// Chosen once in the constructor; it decides which diagram item exists and which adapters
        /// are read and hooked.
        /// </summary>
        private bool m_IsDigital;
        private int m_ItemNumber;

        private Color m_CurveColor;
        private bool m_Emphasis;
        private int m_CycleTime;
        private PointStyle m_PointStyle;
        private ValueItemType m_ValueItemType;
        /// <summary>
        /// Built by CalcCurveId and not rebuilt when the label or item number changes, so the
        /// control keeps addressing the same curve.
        /// </summary>
        private string m_CurveId;
        private AxisItem m_ParentAxisItem;
        /// <summary>
        /// Prefix kept so that label edits can rebuild m_CurveLabel as prefix plus the new name.
        /// </summary>
        private string m_CurveLabelPreamble;
        private string m_CurveLabel;

        private IPropertyAdapter m_PropertyAdapterVariable;
        private IPropertyAdapter m_PropertyAdapterVariableName;
        private IPropertyAdapter m_PropertyAdapterCurveLabel;
        private IPropertyAdapter m_PropertyAdapterCurveColor;
        private IPropertyAdapter m_PropertyAdapterEmphasis;
        private IPropertyAdapter m_PropertyAdapterCycleTime;
        private IPropertyAdapter m_PropertyAdapterPointStyle;
        private IPropertyAdapter m_PropertyAdapterValueItemType;
           
        private CurveDiagramItem m_AnalogCurve;
        private DigitalCurveDiagramItem m_DigitalCurve;

        /// <summary>
        /// Null while no variable is being watched; AddOnlineListener and RemoveOnlineListener keep
        /// it paired with the event subscription.
        /// </summary>
        private OnlineValueListener m_OnlineValueListener;

        /// <summary>
        /// parentAxisItem supplies the sibling curves used to make the id unique; isDigital picks
        /// the curve kind and which adapters are read.
        /// </summary>
        public CurveItem(ICoreObject coreObjectCurve, IWorkingContext workingContext, AxisItem parentAxisItem, int itemNumber, string CurveLabelPreamble, bool isDigital)
        {
            arrayXaxisTime = new List<DateTime>(m_MaxEntry);
            arrayYaxisDouble = new List<double>(m_MaxEntry);

            m_CoreObjectCurve = coreObjectCurve;
            m_ParentAxisItem = parentAxisItem;
            m_IsDigital = isDigital;
            m_CurveLabelPreamble = CurveLabelPreamble;
            m_WorkingContext = workingContext;
            m_ItemNumber = itemNumber;

            // Every adapter below is looked up by property name on this container; the values read
            // through them fill the fields before any diagram item is built.
            IPropertyContainer pcObj = Tools.GetPropertyContainer(coreObjectCurve);

            //PropertyAdapters
            m_PropertyAdapterVariableName = pcObj["FunctionCharts.LogicalPath"];
            m_PropertyAdapterVariable = pcObj["FunctionCharts.VariableFirstMember"];
            m_PropertyAdapterCurveLabel = pcObj["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"];
            m_PropertyAdapterCurveColor = pcObj["FunctionCharts.CurveColor"];
            m_PropertyAdapterEmphasis = pcObj["FunctionCharts.Emphasis"];
            m_PropertyAdapterPointStyle = pcObj["FunctionCharts.PointStyle"];
            // Digital curves never read cycle time or value item type, so those adapters stay null
            // and m_CycleTime stays 0, which turns off the cycle-time thinning of online values.
            if (!m_IsDigital)
            {
                m_PropertyAdapterCycleTime = pcObj["FunctionCharts.CycleTime"];
                m_PropertyAdapterValueItemType = pcObj["FunctionCharts.ValueItemType"];
                m_CycleTime = (int)m_PropertyAdapterCycleTime.PropertyValue;
                // Only CurveStyle.Transparent maps to a transparent item; every other style is
                // drawn as data.
                m_ValueItemType = (CurveStyle)m_PropertyAdapterValueItemType.PropertyValue == CurveStyle.Transparent ? ValueItemType.Transparent : ValueItemType.Data;
            }

            //Property
            m_Variable = (IDomainObject)m_PropertyAdapterVariable.PropertyValue;
            // The label shown in the chart is always the preamble followed by the object's name.
            m_CurveLabel = m_CurveLabelPreamble + (string)m_PropertyAdapterCurveLabel.PropertyValue;
            m_CurveColor = (Color)m_PropertyAdapterCurveColor.PropertyValue;
            m_Emphasis = (bool)m_PropertyAdapterEmphasis.PropertyValue;

            // The stored value is converted to a byte by the adapter's TypeConverter and that byte
            // is cast to PointStyle.
            m_PointStyle = (PointStyle)(byte)m_PropertyAdapterPointStyle.TypeConverter.ConvertTo(m_PropertyAdapterPointStyle.PropertyValue, typeof(byte));


            // The label, color, emphasis and style fields must be filled before this point,
            // because the diagram item is created from them.
            if (m_IsDigital)
            {
                AddDigitalCurve();
            }
            else
            {
                AddAnalogCurve();
            }

            // Hooked last, so no change handler can run before the diagram item exists.
            HookPropertyAdapterEvents();
        }

        public void Dispose()
        {
            // Stopped first so no value event can reach the lists or the diagram item while they
            // are being released.
            RemoveOnlineListener();

            UnHookPropertyAdapterEvents();
            arrayXaxisTime.Clear();
            arrayYaxisDouble.Clear();
            if (m_DigitalCurve != null)
            {
                m_DigitalCurve.Dispose();
                m_DigitalCurve = null;
            }
            if (m_AnalogCurve != null)
            {
                m_AnalogCurve.Dispose();
                m_AnalogCurve = null;
            }
        }

        /// <summary>
        /// Both setters pass the axis to whichever diagram item this curve holds, analog or
        /// digital.
        /// </summary>
        public void SetXAxis(AxisControl xAxis)
        {
            CurveDiagramItem.SetXAxis(xAxis);
        }
        public void SetYAxis(AxisControl yAxis)
        {
            CurveDiagramItem.SetYAxis(yAxis);
        }

        /// <summary>
        /// Does nothing when there is no variable or it has been deleted, leaving
        /// m_OnlineValueListener null.
        /// </summary>
        public void AddOnlineListener()
        {
            if (m_Variable != null && !m_Variable.IsDeleted)
            {
                // The listener is created for this curve's variable within the working context;
                // results come back through OnValueChangedEvent.
                m_OnlineValueListener = new OnlineValueListener(new OnlineValueIdentifier(m_Variable), m_WorkingContext);
                m_OnlineValueListener.ValueChangedEvent += OnValueChangedEvent;
            }
        }

        /// <summary>
        /// Safe to call repeatedly: after the first call the listener is null and later calls
        /// return at once.
        /// </summary>
        public void RemoveOnlineListener()
        {
            if (m_OnlineValueListener != null)
            {
                m_OnlineValueListener.ValueChangedEvent -= OnValueChangedEvent;
                m_OnlineValueListener.Dispose();
                m_OnlineValueListener = null;
            }
        }

        /// <summary>
        /// Builds the help text passed to the diagram item from the variable's logical path.
        /// </summary>
        private string GetVariableHelp()
        {
            string variableHelp = m_PropertyAdapterVariableName.PropertyValue.ToString();
            // Backslashes become forward slashes, so a path such as A\B\C is shown as A/B/C.
            variableHelp = variableHelp.Replace(@"\", "/");
            return variableHelp;
        }

        // Private Methods
        private void HookPropertyAdapterEvents()
        {
            // Each adapter is checked for null because the cycle-time and value-item-type adapters
            // are never fetched for digital curves.
            if (m_PropertyAdapterVariable != null)
            {
                m_PropertyAdapterVariable.PropertyChanged += OnPropertyVariableChanged;
            }
            if (m_PropertyAdapterVariableName != null)
            {
                m_PropertyAdapterVariableName.PropertyChanged += OnPropertyAdapterVariableNameChanged;
            }
            if (m_PropertyAdapterCurveColor != null)
            {
                m_PropertyAdapterCurveColor.PropertyChanged += OnPropertyCurveColorChanged;
            }
            if (m_PropertyAdapterCurveLabel != null)
            {
                m_PropertyAdapterCurveLabel.PropertyChanged += OnPropertyCurveLabel;
            }
            if (m_PropertyAdapterEmphasis != null)
            {
                m_PropertyAdapterEmphasis.PropertyChanged += OnPropertyEmphasisChanged;
            }
            if (m_PropertyAdapterCycleTime != null)
            {
                m_PropertyAdapterCycleTime.PropertyChanged += OnPropertyCycleTimeChanged;
            }
            if (m_PropertyAdapterPointStyle != null)
            {
                m_PropertyAdapterPointStyle.PropertyChanged += OnPropertyPointStyleChanged;
            }
            if (m_PropertyAdapterValueItemType != null)
            {
                m_PropertyAdapterValueItemType.PropertyChanged += OnPropertyValueItemTypeChanged;
            }
        }

        /// <summary>
        /// Mirrors HookPropertyAdapterEvents handler for handler, so after Dispose no adapter still
        /// refers to this object.
        /// </summary>
        private void UnHookPropertyAdapterEvents()
        {
            if (m_PropertyAdapterVariable != null)
            {
                m_PropertyAdapterVariable.PropertyChanged -= OnPropertyVariableChanged;
            }
            if (m_PropertyAdapterVariableName != null)
            {
                m_PropertyAdapterVariableName.PropertyChanged -= OnPropertyAdapterVariableNameChanged;
            }
            if (m_PropertyAdapterCurveColor != null)
            {
                m_PropertyAdapterCurveColor.PropertyChanged -= OnPropertyCurveColorChanged;
            }
            if (m_PropertyAdapterCurveLabel != null)
            {
                m_PropertyAdapterCurveLabel.PropertyChanged -= OnPropertyCurveLabel;
            }
            if (m_PropertyAdapterEmphasis != null)
            {
                m_PropertyAdapterEmphasis.PropertyChanged -= OnPropertyEmphasisChanged;
            }
            if (m_PropertyAdapterCycleTime != null)
            {
                m_PropertyAdapterCycleTime.PropertyChanged -= OnPropertyCycleTimeChanged;
            }
            if (m_PropertyAdapterPointStyle != null)
            {
                m_PropertyAdapterPointStyle.PropertyChanged -= OnPropertyPointStyleChanged;
            }
            if (m_PropertyAdapterValueItemType != null)
            {
                m_PropertyAdapterValueItemType.PropertyChanged -= OnPropertyValueItemTypeChanged;
            }
        }

        /// <summary>
        /// Turns an online value string into a double, or NaN when parsing fails or the parsed type
        /// is none of the three handled.
        /// </summary>
        private static double ConvertToDouble(string value)
        {
            // The value is parsed as any numeric IEC type; the parser decides whether it is
            // integer, unsigned or real.
            IEsResult<object> iecResult = DataTypeInfo.ParseValue(IecDataType.anyNum, value, null, null, true);
            if (iecResult.IsOK)
            {
                AnyValue anyValue = (AnyValue)iecResult.ReturnValue;
                object result = anyValue.Value;
                // Each case unboxes to its exact stored type before widening to double, so a value
                // parsed as anyInt goes through long first.
                switch (anyValue.DataType)
                {
                    case IecDataType.anyInt:
                        return (long)result;
                    case IecDataType.anyUnsigned:
                        return (ulong)result;
                    case IecDataType.anyReal:
                        return (double)result;
                }
            }
            // NaN marks an unreadable value; it is still stored as a point by the caller.
            return double.NaN;
        }

        /// <summary>
        /// The id from CalcCurveId gets one more pass over the sibling curves, adding the item
        /// number once more for each sibling id it equals.
        /// </summary>
        private void AddAnalogCurve()
        {
            m_CurveId = CalcCurveId();

            foreach (CurveItem curveItem in m_ParentAxisItem.CurvesList)
            {
                string compareId = curveItem.CurveDiagramItem.Id;
                if (m_CurveId == compareId)
                {
                    m_CurveId = m_CurveId + "_" + m_ItemNumber.ToString();
                }
            }

            // The analog item takes the value item type read from configuration, unlike the
            // digital item, which is always created as data.
            m_AnalogCurve = new CurveDiagramItem(m_CurveId, m_CurveLabel, m_CurveColor,
                                ValueItemType, m_Emphasis, PointStyle, GetVariableHelp());
        }

        private void AddDigitalCurve()
        {
            m_CurveId = CalcCurveId();

            m_DigitalCurve = new DigitalCurveDiagramItem(m_CurveId, m_CurveLabel, m_CurveColor,
                                                    ValueItemType.Data, m_Emphasis, PointStyle, GetVariableHelp());
            // A digital curve is drawn as the bit given by its item number; the ItemNumber setter
            // keeps this in step later.
            m_DigitalCurve.Bit = m_ItemNumber;
        }

        /// <summary>
        /// Returns label_itemNumber, extended until no curve in the parent axis's list has the same
        /// id.
        /// </summary>
        private string CalcCurveId()
        {

            string curveIdTest = string.Format("{0}_{1}", m_CurveLabel, m_ItemNumber);

            int curveNo = 0;
            // When a match is found the suffix is appended and the scan restarts at 0, so the
            // result differs from every id in the list, not only those checked after the match.
            while (curveNo < m_ParentAxisItem.CurvesList.Count)
            {
                CurveItem curveItem = m_ParentAxisItem.CurvesList[curveNo];
                string compareIdTest = curveItem.CurveDiagramItem.Id;
                if (curveIdTest == compareIdTest)
                {
                    // Example: label Temp with item 2 gives Temp_2; if Temp_2 is taken this
                    // becomes Temp_2_2, and the whole list is checked again.
                    curveIdTest = curveIdTest + "_" + m_ItemNumber.ToString();
                    curveNo = 0;
                }
                else
                {
                    curveNo++;
                }
            }
            return curveIdTest;
        }

        /// <summary>
        /// Switches live values to the new variable; the old listener is removed before the field
        /// changes so it is released with its own subscription.
        /// </summary>
        private void OnPropertyVariableChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            RemoveOnlineListener();
            m_Variable = (IDomainObject)m_PropertyAdapterVariable.PropertyValue;
            AddOnlineListener();
        }

        private void OnPropertyAdapterVariableNameChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            string variableName = m_PropertyAdapterVariableName.PropertyValue.ToString();
        }

        /// <summary>
        /// Each handler updates its own field and then calls Init with all current fields, so the
        /// diagram item always reflects the full set of settings.
        /// </summary>
        private void OnPropertyCurveColorChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            m_CurveColor = (Color)m_PropertyAdapterCurveColor.PropertyValue;
            CurveDiagramItem.Init(m_CurveId, m_CurveLabel, m_CurveColor,
                                  ValueItemType, m_Emphasis, PointStyle, GetVariableHelp());
            // Color and label changes also redraw the view while keeping the current value; the
            // other handlers only re-initialise the item.
            m_ParentAxisItem.CurveDiagramView.RefreshCurves(CurveDiagramView.RefreshCurve.keepCurrentValue);
        }

        private void OnPropertyCurveLabel(object sender, PropertyAdapterUpdateEventArgs e)
        {
            m_CurveLabel = m_CurveLabelPreamble + (string)m_PropertyAdapterCurveLabel.PropertyValue;
            // For digital curves the axis also keeps a label per bit, indexed by item number,
            // which must stay in step with this label.
            if (m_IsDigital)
            {
                m_ParentAxisItem.DigitalLabelList[m_ItemNumber] = m_CurveLabel;
            }
            CurveDiagramItem.Init(m_CurveId, m_CurveLabel, m_CurveColor,
                                  ValueItemType, m_Emphasis, PointStyle, GetVariableHelp());
            m_ParentAxisItem.CurveDiagramView.RefreshCurves(CurveDiagramView.RefreshCurve.keepCurrentValue);
        }

        private void OnPropertyEmphasisChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            m_Emphasis = (bool)m_PropertyAdapterEmphasis.PropertyValue;
            // The line width is set to 1.5 before Init so it is fixed whether or not emphasis is
            // on.
            if (CurveDiagramItem.LineWidth != 1.5f)
            {
                CurveDiagramItem.LineWidth = 1.5f;
            }
            CurveDiagramItem.Init(m_CurveId, m_CurveLabel, m_CurveColor,
                                  ValueItemType, m_Emphasis, PointStyle, GetVariableHelp());
        }

        /// <summary>
        /// Only the field changes; the new cycle time takes effect on the next batch of online
        /// values.
        /// </summary>
        private void OnPropertyCycleTimeChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            m_CycleTime = (int)m_PropertyAdapterCycleTime.PropertyValue;
        }

        /// <summary>
        /// The stored style goes through the same byte conversion as in the constructor before
        /// being passed to Init.
        /// </summary>
        private void OnPropertyPointStyleChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            m_PointStyle = (PointStyle)(byte)m_PropertyAdapterPointStyle.TypeConverter.ConvertTo(m_PropertyAdapterPointStyle.PropertyValue, typeof(byte));
            CurveDiagramItem.Init(m_CurveId, m_CurveLabel, m_CurveColor, ValueItemType,
                                  m_Emphasis, PointStyle, GetVariableHelp());
        }

        private void OnPropertyValueItemTypeChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Uses the same Transparent-or-Data mapping as the constructor, and the line is made
            // visible again before Init.
            m_ValueItemType = (CurveStyle)m_PropertyAdapterValueItemType.PropertyValue == CurveStyle.Transparent ? ValueItemType.Transparent : ValueItemType.Data;
            CurveDiagramItem.LineVisible = true;
            CurveDiagramItem.Init(m_CurveId, m_CurveLabel, m_CurveColor,
                                  ValueItemType, m_Emphasis, PointStyle, GetVariableHelp());
        }

        /// <summary>
        /// Write-only; changing the number updates the digital bit but leaves the curve id as it
        /// was.
        /// </summary>
        public int ItemNumber
        { set
            {
                if (value != m_ItemNumber)
                {
                    m_ItemNumber = value;
                    if (m_DigitalCurve != null)
                    {
                        m_DigitalCurve.Bit = m_ItemNumber;
                    }
                }
            }

        }

        /// <summary>
        /// Returns whichever diagram item was built, the analog one first; it is null only after
        /// Dispose.
        /// </summary>
        public CurveDiagramItem CurveDiagramItem
        {
            get
            {
                if (m_AnalogCurve != null)
                {
                    return m_AnalogCurve;
                }
                if (m_DigitalCurve != null)
                {
                    return m_DigitalCurve;
                }
                return null;
            }
        }

        public PointStyle PointStyle { get { return m_PointStyle; } }

        public ValueItemType ValueItemType { get { return m_ValueItemType; } }
        public int CycleTime { get { return m_CycleTime; } }

        public string CurveLabel { get { return m_CurveLabel; } }

        /// <summary>
        /// Merges each batch of online results into the point lists and then pushes either the
        /// whole curve or the newest point to the control.
        /// </summary>
        private void OnValueChangedEvent(object sender, EventArgs e)
        {
            OnlineValueListener onlineValueListener = sender as OnlineValueListener;

            if (onlineValueListener != null)
            {
                if (onlineValueListener.OnlineValueResults != null)
                {
                    if (onlineValueListener.OnlineValueResults.Count > 0)
                    {
                        // Nothing is stored while no control is assigned, so values from that time
                        // are lost rather than buffered.
                        if (m_CurveDiagramControl != null)
                        {
                            double valueDouble = double.NaN;
                            DateTime timestamp = DateTime.MinValue;

                            foreach (IOnlineValueResult onlineValueResult in onlineValueListener.OnlineValueResults)
                            {
                                // A missing value is parsed as an empty string; whenever parsing
                                // fails the stored value is NaN.
                                valueDouble = ConvertToDouble(onlineValueResult.IecValue ?? string.Empty);
                                // Timestamps are kept in local time, so the sort order and
                                // cycle-time gaps are measured on local values.
                                timestamp = onlineValueResult.Timestamp.ToLocalTime();
                                Int32 arrayXaxisTimeCount = arrayXaxisTime.Count;

                                // With a positive cycle time (whole seconds) and more than 3
                                // points, a result closer than that to the last stored point is
                                // skipped; with CycleTime 5, a result 3 s after the last point is
                                // dropped.
                                if (CycleTime > 0 && arrayXaxisTimeCount > 3)
                                {
                                    TimeSpan span = timestamp.Subtract(arrayXaxisTime[arrayXaxisTimeCount - 1]);
                                    // Setting timestamp to MinValue marks the skip, so a single
                                    // skipped result is not sent to the control below.
                                    TimeSpan cycleStamp = new TimeSpan(0, 0, CycleTime);
                                    if (span < cycleStamp)
                                    {
                                        timestamp = DateTime.MinValue;
                                        continue;
                                    }
                                }

                                // Checked before adding, so the lists never grow past m_MaxEntry;
                                // at 10000 points the oldest 2000 are removed from both lists
                                // together, leaving 8000.
                                if (arrayXaxisTimeCount >= m_MaxEntry)
                                {
                                    arrayXaxisTime.RemoveRange(0, 2000);
                                    arrayYaxisDouble.RemoveRange(0, 2000);
                                    arrayXaxisTimeCount = arrayXaxisTime.Count;
                                }

                                // Runs of equal values are compressed: with more than 3 points, if
                                // the last two values equal the new one, the last point's time is
                                // moved forward instead of adding a point, so a flat run stays two
                                // points long.
                                if ((arrayXaxisTimeCount > 3) && (arrayYaxisDouble[arrayXaxisTimeCount - 1] == valueDouble) &&
                                    (arrayYaxisDouble[arrayXaxisTimeCount - 2] == valueDouble))
                                {
                                    arrayXaxisTime[arrayXaxisTimeCount - 1] = timestamp;
                                }
                                else if (arrayXaxisTimeCount > 1 && arrayXaxisTime[arrayXaxisTimeCount - 1] > timestamp)
                                {
                                    // A result older than the last point is inserted where it
                                    // keeps the time list sorted; a negative BinarySearch result
                                    // is the bitwise complement of that position.
                                    int index = arrayXaxisTime.BinarySearch(timestamp);
                                    if (index < 0)
                                    {
                                        // Example: times 1, 3, 5 and a new time 4 give -4, whose
                                        // complement 3 is the slot before 5; an equal time found
                                        // by BinarySearch is inserted at its index.
                                        index = ~index;
                                    }

                                    arrayXaxisTime.Insert(index, timestamp);
                                    arrayYaxisDouble.Insert(index, valueDouble);
                                }
                                else
                                {
                                    // The usual case: a result newer than the last point is
                                    // appended to both lists.
                                    arrayXaxisTime.Add(timestamp);
                                    arrayYaxisDouble.Add(valueDouble);
                                }
                            }

                            // In Strip and Scope charts a batch of several results redraws the
                            // whole curve, and a single result is added as one point unless the
                            // cycle time dropped it. Every other chart type always redraws the
                            // whole curve.
                            if (m_CurveDiagramControl.ChartType == ChartType.Strip
                                || m_CurveDiagramControl.ChartType == ChartType.Scope)
                            {
                                if (onlineValueListener.OnlineValueResults.Count > 1)
                                {
                                    m_CurveDiagramControl.UpdateCurveData(
                                        m_CurveId,
                                        arrayXaxisTime.ToArray(),
                                        arrayYaxisDouble.ToArray());
                                }
                                else if (timestamp != DateTime.MinValue)
                                {
                                    // The last parsed value and time of the batch are sent as the
                                    // single new point.
                                    m_CurveDiagramControl.SetNewCurveValue(m_CurveId, timestamp, valueDouble);
                                }
                            }
                            else
                            {
                                // The whole curve is copied out of both lists each time, so the
                                // control never holds a reference to the lists themselves.
                                m_CurveDiagramControl.UpdateCurveData(
                                    m_CurveId,
                                    arrayXaxisTime.ToArray(),
                                    arrayYaxisDouble.ToArray());
                            }

                            
                        }
                    }
                }
            }
        }
    }
}
