using System;
using Siemens.Automation.MicroFrame.CoreModel;

namespace Siemens.Automation.MicroFrame.NameService
{
    /// <summary>
    /// Abstract base of a value set.
    /// </summary>
    internal abstract class ValueSet
    {
        #region Fields

        /// <summary>
        /// Fixed at construction. Implementations take the object type, scope, length and separator
        /// rules from this attribute.
        /// </summary>
        private readonly AttributeInfo m_Attribute;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="ValueSet"/>.
        /// </summary>
        protected ValueSet(AttributeInfo attribute)
        {
            // One value set serves one attribute within one scope object's monitor.
            m_Attribute = attribute;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the attribute of the value set.
        /// </summary>
        public AttributeInfo Attribute
        {
            get { return m_Attribute; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the specified attribute value to the value set.
        /// </summary>
        public abstract void AddValue(object value);

        /// <summary>
        /// Removes the specified attribute value from the value set.
        /// </summary>
        public abstract void RemoveValue(object value);

        /// <summary>
        /// Tests if the suggested value would be unique if set.
        /// </summary>
        public abstract bool IsUniqueValue(object currentValue, object suggestedValue);

        /// <summary>
        /// Makes the suggested value unique.
        /// </summary>
        public abstract object MakeUniqueValue(object currentValue, object suggestedValue, bool replace);

        #endregion
    }
}
