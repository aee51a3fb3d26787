// Defines the AttributeChange class
namespace Siemens.Automation.MicroFrame
{
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.ObjectFrame.Notification;

    /// <summary>
    /// Attribute change implementation
    /// </summary>
    internal sealed class AttributeChange : IMicroAttributeChange
    {
        /// <summary>
        /// The attribute
        /// </summary>
        private readonly AttributeInfo m_Attribute;

        /// <summary>
        /// The attribute set
        /// </summary>
        private readonly AttributeSetInfo m_AttributeSet;

        /// <summary>
        /// The attribute name
        /// </summary>
        private readonly string m_AttributeName;

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeChange"/> class.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        public AttributeChange(AttributeInfo attribute)
        {
            // Set and name stay null in this form.
            m_Attribute = attribute;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AttributeChange"/> class.
        /// </summary>
        /// <param name="attributeSet">The attribute set.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        public AttributeChange(AttributeSetInfo attributeSet, string attributeName)
        {
            // Attribute stays null in this form, so changes built this way carry only the set and
            // the name.
            m_AttributeSet = attributeSet;
            m_AttributeName = attributeName;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var that = obj as AttributeChange;
            // Info objects are compared by reference and the name by ordinal string equality, so
            // only changes built from the same info instances are equal.
            return that != null && 
                (object)that.m_Attribute == (object)m_Attribute &&
                (object)that.m_AttributeSet == (object)m_AttributeSet &&
                that.m_AttributeName == m_AttributeName;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes by the info Ids rather than by reference; since equal changes share the same
            // instances, their hashes agree.
            return (m_Attribute != null ? m_Attribute.Id.GetHashCode() : 0) -
                    (m_AttributeSet != null ? m_AttributeSet.Id.GetHashCode() : 0) -
                    (m_AttributeName != null ? m_AttributeName.GetHashCode() : 0);
        }

        /// <summary>
        /// Gets information about the attribute that has changed.
        /// </summary>
        /// <value>
        /// Information about the attribute that has changed. Returns null if the this particular
        /// attribute has no definition (and thus, no information).
        /// </value>
        IMicroAttributeInfo IMicroAttributeChange.Attribute => m_Attribute;

        /// <summary>
        /// Gets information about the attribute set that owns the attribute that has changed.
        /// </summary>
        /// <value>
        /// Information about the attribute set that owns the attribute that has changed. Returns null
        /// if the this particular attribute is owned directly by the object.
        /// </value>
        IMicroAttributeSetInfo IMicroAttributeChange.AttributeSet => m_AttributeSet;

        /// <summary>
        /// Gets the name of the attribute that has changed.
        /// </summary>
        /// <value>
        /// The name of the attribute that has changed. Returns null if the this particular attribute
        /// has no definition (and thus, no name).
        /// </value>
        string IMicroAttributeChange.AttributeName => m_AttributeName;
    }
}
