using System;
using System.Windows.Forms;
using System.Drawing;
using Siemens.Automation.Edd.BaseUI.Controls.ConfigurationInterface;

#nullable disable
namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
    /// <summary>
    /// Plain holder for an id, a label and a help text.
    /// </summary>
    internal class SourceData
    {
        public string Id;
        public string Label;
        public string Help;

        public SourceData(string id, string label, string help) { Id = id; Label = label; Help = help; }
    }

    /// <summary>
    /// abstract class DiagramItem containing information and methods common to every sort of DiagramItem
    /// </summary>
    [Serializable()]
    public abstract class DiagramItem
    {
        #region Properties
        /// <summary>
        /// returns the ID of the DiagramItem
        /// </summary>
        public string Id
        {
            get { return m_id; }
        }

        /// <summary>
        /// returns the Label of the DiagramItem to be used in Diagram
        /// </summary>
        public string Label
        {
            get { return m_label; }
        }

        /// <summary>
        /// returns the HelpText of the DiagramItem
        /// </summary>
        public string Help
        {
            get { return m_help; }
        }

        /// <summary>
        /// The Emphasis property indicates whether a Logical Device Bus is set or
        /// not (and used for the Button Colors). Get/Set methods for an arbitrary Emphasis Value.
        /// Emphasis is only defined for LogicalDeviceBusItem - other DiagramItems shall
        /// just return a false.
        /// </summary>
        public bool Emphasis
        {
            set { m_emphasis = value; }
            get { return m_emphasis; }
        }

        /// <summary>
        /// returns the ValueType of the DiagramItem (Auto, DataType)
        /// </summary>
        public ValueItemType DataType
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// returns the ValueType of the DiagramItem (Auto, DataType)
        /// in legacy Version
        /// </summary>
        internal ValueItemType ValueItemType
        {
            // Read-only alias over the same field as DataType.
            get { return m_type; }
        }

        /// <summary>
        /// returns Color
        /// </summary>
        public Color Color
        {
            get { return m_color; }
        }

        #endregion Properties
        #region sort init

        /// <summary>
        /// One counter shared by all DiagramItem subclasses. Only the parameterless constructor
        /// advances it.
        /// </summary>
        internal static int static_InstanceCount { get; set; }

        /// <summary>
        /// Id and label use the counter before it is incremented: the first item gets
        /// "DiagramItem_0" and leaves the counter at 1. The defaults are black, Data, no emphasis
        /// and an empty help text.
        /// </summary>
        protected DiagramItem()
            : this("DiagramItem_" + static_InstanceCount.ToString(),
                            "DiagramItem_" + static_InstanceCount.ToString(),
                            Color.Black,
                            ValueItemType.Data, false, "")
        {
            static_InstanceCount++;
        }

        protected DiagramItem(string id, string label, Color color, ValueItemType type, bool emphasis, string help)
        {
            Init(id, label, color, type, emphasis, help);
        }

        /// <summary>
        /// Overwrites every field, so an item can be reinitialised after construction.
        /// </summary>
        public void Init(string id, string label, Color color, ValueItemType type, bool emphasis, string help)
        {
            m_id = id;
            m_label = label;
            m_color = color;
            m_type = type;
            m_emphasis = emphasis;
            m_help = help;
        }

        /// <summary>
        /// converting from legacy to current version
        /// </summary>
        /// <param name="id"></param>
        /// <param name="label"></param>
        /// <param name="color"></param>
        public void Init(string id, string label, Color color)
        {
            // Leaves type, emphasis and help unchanged.
            m_id = id;
            m_label = label;
            m_color = color;
        }
        #endregion

        #region Fields

        /// <summary>
        /// Identification for DiagramItem
        /// </summary>
        internal string m_id;

        /// <summary>
        /// Label for showing in Diagram
        /// </summary>
        internal string m_label;

        /// <summary>
        /// Color of DiagramItem
        /// </summary>
        internal Color m_color;

        /// <summary>
        /// Logical Device Bus Item is set to Online or Offline
        /// (for Monitoring)
        /// </summary>
        internal bool m_emphasis;

        /// <summary>
        /// tooltip/help message
        /// </summary>
        internal string m_help;

        /// <summary>
        /// discribes the ValueItemType of the DiagramItem (Auto, DataType)
        /// </summary>
        internal ValueItemType m_type;
        #endregion Fields
    }
}
