using System;
using System.Windows.Forms;
using System.Drawing;
using Siemens.Automation.Edd.BaseUI.Controls.ConfigurationInterface;

#nullable disable
namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Holds values (mostly coming from corresponding handlers) and other information about single value objects
    /// </summary>
    public class ValueDiagramItem : DiagramItem
    {
        #region Properties

        /// <summary>
        /// returns or initiates  the minimum the DiagramItem will indicate
        /// </summary>
        public object Minimum
        {
            set { this.m_min = value; }
            get { return m_min; }
        }

        /// <summary>
        /// returns or initiates the maximum the DiagramItem will indicate
        /// </summary>
        public object Maximum
        {
            set { m_max = value; }
            get { return m_max; }
        }

        /// <summary>
        /// returns or initiates the DisplayFormat string of the ValueDiagramItem
        /// </summary>
        public string DisplayFormat
        {
            set { m_displayFormat = value; }
            get { return m_displayFormat; }
        }

        /// <summary>
        /// Tag is used to store any type of data associated with this object.
        /// </summary>
        public object Tag
        {
            set { m_tag = value; }
            get { return m_tag; }
        }

        /// <summary>
        /// returns or initiates the value will be shown
        /// </summary>
        public object Value
        {
            // The setter raises no ValueChanged and leaves CommunicationStarted untouched. Only
            // updateItem does both.
            set { _value = value; }
            get { return _value; }
        }

        /// <summary>
        /// returns or initiates the last process time (need not be equal PC time)
        /// </summary>
        public DateTime ProcessTime
        {
            set { _processTime = value; }
            get { return _processTime; }
        }

        /// <summary>
        /// if communication has been started
        /// </summary>
        public bool CommunicationStarted
        {
            get { return communicationStarted; }
        }

        #endregion Properties
        #region Constructors

        public ValueDiagramItem(object Value, object Min, object Max,
                            string Id, string Label, Color Color,
                            ValueItemType Type, string DisplayFormat,
                    bool Emphasis, string Help)
            : base(Id, Label, Color, Type, Emphasis, Help)
        {
            _value = Value;
            m_displayFormat = DisplayFormat;
            m_min = Min;
            m_max = Max;
        }
        #endregion Constructors

        #region Updates

        /// <summary>
        /// updates the DiagramItem instance every time the item changes
        /// </summary>
        /// <param name="v"></param>
        public void updateItem(object v, DateTime pt)
        {
            // The old value is the one before this update. On the first call it is the constructor
            // value.
            ValueChangedEventArgs e = new ValueChangedEventArgs(_value, v, false);

            // Only the first update is flagged as the first value, and it switches
            // CommunicationStarted on.
            if (!communicationStarted)
            {
                communicationStarted = true;
                e = new ValueChangedEventArgs(_value, v, true);
            }

            // Stored before raising the event, so handlers that read Value or ProcessTime see the
            // new data.
            _value = v;
            _processTime = pt;

            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        /// <summary>
        /// informs about broken communication
        /// </summary>
        public void communicationBroken()
        {
            // Does not clear communicationStarted, so LED colours stay as they were.
            EventArgs e = new System.EventArgs();
            if (CommunicationBroken != null)
            {
                CommunicationBroken(this, e);
            }
        }
        #endregion Updates
        #region Fields

        /// <summary>
        /// Set only in updateItem; nothing here clears it again.
        /// </summary>
        internal bool communicationStarted = false;

        //value will be processed
        internal object _value;

        /// <summary>
        /// last process time
        /// </summary>
        internal DateTime _processTime;

        /// <summary>
        /// Free to use object associated with this object
        /// </summary>
        internal object m_tag;

        /// <summary>
        /// string format used to display values in diagram
        /// </summary>
        internal string m_displayFormat;

        internal object m_min;
        internal object m_max;

        /// <summary>
        /// Limit subscribes here to redraw its LED on each update.
        /// </summary>
        internal event ValueChangedEvent ValueChanged;

        /// <summary>
        /// Raised when the communication of this item is broken
        /// </summary>
        public event EventHandler CommunicationBroken;
        internal delegate void ValueChangedEvent(object sender, ValueChangedEventArgs e);
        internal class ValueChangedEventArgs : EventArgs
        {
            internal readonly object m_oldValue;
            internal readonly object m_newValue;
            internal readonly bool m_isFirstValue;

            public ValueChangedEventArgs(object oldValue, object newValue, bool isFirstValue)
            {
                m_oldValue = oldValue;
                m_newValue = newValue;
                m_isFirstValue = isFirstValue;
            }
        }

        #endregion Fields
    }
}
