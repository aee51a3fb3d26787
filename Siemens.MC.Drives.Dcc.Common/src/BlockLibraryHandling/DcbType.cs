using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    /// <summary>
    /// Bridge for the DCB block type.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "It is okay for us.")]
    [Serializable]
    public class DcbType : IComparable<DcbType>
    {
        // properties
        private uint m_Id;
        /// <summary>
        /// DcbLibraryParser fills this from a ushort, so parsed types never have bits above bit 15
        /// set.
        /// </summary>
        private ulong m_Properties;
        private string m_Name;
        private IList<DcbPin> m_Pins;
        private XElement m_XmlDescription;

        /// <summary>
        /// Excluded from serialization. After deserialization the execution info is default and
        /// Comment is null.
        /// </summary>
        [field: NonSerialized]
        private ExecutionInfoStruct m_ExecutionInfo;

        [field: NonSerialized]
        private MultiLanguageString m_Comment;
        private ushort? m_RetainMemorySize;

        // ReSharper disable UnusedAutoPropertyAccessor.Local
        private struct ExecutionInfoStruct
        {
            private ulong? m_ExecLevel;
            private ushort? m_DefaultExecLevel;
            private float m_NormalizedExecTime;

            public ulong? ExecLevel {
                get { return m_ExecLevel; }
                set { m_ExecLevel = value; }
            }

            public ushort? DefaultExecLevel {
                get { return m_DefaultExecLevel; }
                set { m_DefaultExecLevel = value; }
            }

            public float NormalizedExecTime {
                get { return m_NormalizedExecTime; }
                set { m_NormalizedExecTime = value; }
            }
        }
        // ReSharper restore UnusedAutoPropertyAccessor.Local

        /// <summary>
        /// Gets the block type ID.
        /// </summary>
        public uint Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// Gets the block type name.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Gets the maximal retain memory size. Block type can have this attribute, but it can be null as well.
        /// </summary>
        public ushort? RetainMemorySize
        {
            get
            {
                return m_RetainMemorySize;
            }
            set 
            {
                m_RetainMemorySize = value;
            }
        }

        /// <summary>
        /// Tests bit 0 of Properties. For example, Properties 5 is online insertable and 4 is not.
        /// </summary>
        public bool IsOnlineInsertable { get { return (Properties & 1ul) != 0; } }

        /// <summary>
        /// Gets the execution volume, execution mode and number of max. pre decessors.
        /// </summary>
        private ExecutionInfoStruct ExecutionInfo
        {
            get { return m_ExecutionInfo; }
            set { m_ExecutionInfo = value; }
        }

        /// <summary>
        /// Gets the exec list type pins list.
        /// </summary>
        public IList<DcbPin> Pins
        {
            // Returns the live list, in the order pins were added.
            get { return m_Pins; }
        }

        /// <summary>
        /// Gets the comment for block type (language specific). It is set during parsing of library. Parser should
        /// look for the text corresponding to the key "Common.comment_id".
        /// If the block type has no comment an empty multilanguage string is set.
        /// </summary>
        public MultiLanguageString Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }

        public XElement XmlDescription
        {
            get { return m_XmlDescription; }
        }

        public ulong Properties
        {
            get { return m_Properties; }
        }

        /// <summary>
        /// The block type starts with no pins; the parser adds them after construction.
        /// </summary>
        public DcbType(XElement xmlDescription, uint id, ulong properties, string name, MultiLanguageString comment, ushort? retainMemorySize)
        {
            m_XmlDescription = xmlDescription;
            m_Id = id;
            m_Properties = properties;
            m_Name = name;
            m_Pins = new List<DcbPin>();
            m_Comment = comment;
            m_ExecutionInfo = new ExecutionInfoStruct();
            m_RetainMemorySize = retainMemorySize;
        }

        /// <summary>
        /// Adds a new pin to block type.
        /// </summary>
        /// <param name="pin">pin to add.</param>
        public void AddPin(DcbPin pin)
        {
            // There is no duplicate-id check. If two pins share an id, GetPin returns the first
            // one added.
            m_Pins.Add(pin);
        }

        /// <summary>
        /// Returns pin with given id.
        /// </summary>
        /// <param name="id">Id of pin.</param>
        /// <returns>Pin with the given id.</returns>
        public DcbPin GetPin(uint id)
        {
            // Linear search that returns null when no pin matches.
            foreach (var pin in m_Pins)
            {
                if (pin.Id == id)
                {
                    return pin;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has the following meanings: Value Meaning Less than zero This object is less than the <paramref name="other"/> parameter.Zero This object is equal to <paramref name="other"/>. Greater than zero This object is greater than <paramref name="other"/>. 
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="other" /> is <c>null</c>.</exception>
        public int CompareTo(DcbType other)
        {
            ArgumentForSQ.VerifyNotNull(other, "other");
            // Orders by name using culture-sensitive string comparison. A null Name throws
            // NullReferenceException.
            return m_Name.CompareTo(other.Name);
        }
    }
}
