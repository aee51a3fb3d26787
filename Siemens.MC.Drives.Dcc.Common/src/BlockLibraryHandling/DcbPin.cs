using System;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.DataType;

namespace Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling
{
    /// <summary>
    /// Bridge for the DCB  block types' pin.
    /// </summary>
    [Serializable]
    public class DcbPin
    {
        // properties
        private uint m_Id;
        /// <summary>
        /// The parser sets this to true only when the Direction attribute is "0".
        /// </summary>
        private bool m_Input;
        private string m_Name;
        private DccDataType m_DccDataType;
        private string m_GenericCfcName;
        private string m_DefaultValue;

        /// <summary>
        /// Excluded from serialization, so Comment is null after deserialization.
        /// </summary>
        [field: NonSerialized]
        private MultiLanguageString m_comment;
        /// <summary>
        /// DcbLibraryParser never sets UnitId or Display, so they stay null unless assigned later.
        /// </summary>
        private uint? m_UnitId;
        private string m_Display;
        private string m_MaximumValue;
        private string m_MinimumValue;
        private bool m_IsInvisible;

        /// <summary>
        /// Gets the ID of pin.
        /// </summary>
        public uint Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// Gets the name of pin's generic CFC (separated from type name and used when generic.
        /// If generic CFC name is not specified null is returned)
        /// </summary>
        public string GenericCfcName
        {
            // Any non-null value, including an empty string, makes the pin generic.
            get { return m_GenericCfcName; }
            set { m_GenericCfcName = value; }
        }

        /// <summary>
        /// Gets the name of pin's type in CFC. The name is stored in the <see cref="GenericCfcName"/> 
        /// if pin is generic otherwise in <see cref="Name"/>
        /// </summary>>
        public string EffectiveTypeName
        {
            get
            {
                // For a generic pin this returns GenericCfcName, which may be empty.
                return IsGeneric ? GenericCfcName : Name;
            }
        }

        /// <summary>
        /// Returns if this is pin is generic.
        /// </summary>
        public bool IsGeneric
        {
            get
            {
                // GenericCfcName is the only source of this flag; there is no separate field.
                return GenericCfcName != null;
            }
        }

        /// <summary>
        /// Gets or sets the pin's default value (e.g. "0.0").
        /// </summary>
        public string DefaultValue
        {
            get
            {
                // Holds the parser's normalized form: integer suffixes are removed and reals are
                // written in invariant format.
                return m_DefaultValue;
            }
            set
            {
                m_DefaultValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value of the pin.
        /// </value>
        public string MaximumValue
        {
            get
            {
                // Null unless the XML gave at least one bound. If it did, both MaximumValue and
                // MinimumValue are set.
                return m_MaximumValue;
            }
            set
            {
                m_MaximumValue = value;
            }
        }
        /// <summary>
        /// Gets or sets the minimum value of.
        /// </summary>
        /// <value>
        /// The pin.
        /// </value>
        public string MinimumValue
        {
            get
            {
                return m_MinimumValue;
            }
            set
            {
                m_MinimumValue = value;
            }
        }
        
        /// <summary>
        /// Gets the name of pin.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Gets the pin's DCC data type.
        /// </summary>
        public DccDataType DccDataType
        {
            get { return m_DccDataType; }
        }

        /// <summary>
        /// Gets a value indicating whether pin is an input pin.
        /// </summary>
        public bool Input
        {
            get { return m_Input; }
        }

        /// <summary>
        /// Gets the ID of physical unit to which this pin belongs. It is null if the pin is not from the exec list.
        /// </summary>
        public uint? UnitId
        {
            get { return m_UnitId; }
            set { m_UnitId = value; }
        }

        /// <summary>
        /// Gets the physical display name of pin (e.g. "%"). It is null if the pin is not from the exec list.
        /// </summary>
        public string Display
        {
            get { return m_Display; }
            set { m_Display = value; }
        }

        /// <summary>
        /// Gets the comment from Dcb (if comment doesn't exist is ""). It is
        /// set during parsing of library. 
        /// </summary>
        public MultiLanguageString Comment
        {
            get { return m_comment; }
            set { m_comment = value; }
        }

        /// <summary>
        /// Gets or sets property for pin visibility.
        /// Defining by PinProperty from DCB
        /// </summary>
        public bool IsInvisible
        {
            get { return m_IsInvisible; }
            // The parser may set this from Properties bit 4 and then override it from
            // PIN_PROP_HIDE.
            set { m_IsInvisible = value; }
        }

        /// <summary>
        /// Creates a new pin.
        /// </summary>
        /// <param name="id">Pin ID.</param>
        /// <param name="input">A value indicating whether the pin is an input one.</param>
        /// <param name="name">Pin name.</param>
        /// <param name="dataType">Pin data type.</param>
        /// <param name="comment">Pin comment.</param>
        public DcbPin(uint id, bool input, string name, DccDataType dataType, MultiLanguageString comment)
        {
            // Stored as a uint, but parsed pins have ids only in the range 0 to 65535.
            m_Id = id;
            m_Input = input;
            m_Name = name;
            m_DccDataType = dataType;
            m_comment = comment;
        }
    }
}
