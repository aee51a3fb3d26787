/*
 * Reads the domain attributes of a temporary object from the DomainBuilder held as that object's
 * data, addressed by a numeric attribute id. Writing and unique-value assignment both throw, so
 * objects served this way can only be read. The abstract base fixes the five operations that every
 * attribute accessor offers.
 */
using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    #region BuilderAttributeAccess Super

    /// <summary>
    /// Contract for every attribute accessor: read, write, uniqueness check, unique assignment, and
    /// the data id that identifies the stored attribute.
    /// </summary>
    abstract class AttributeDataAccess
    {
        public abstract object      ReadValue(DomainObject obj);
        public abstract void        WriteValue(DomainObject obj, object value);
        public abstract bool        IsUniqueValue(DomainObject obj, object suggestedValue = null);
        public abstract object      SetUniqueValue(DomainObject obj, object suggestedValue);
        public abstract object      GetDataId();
    }

    #endregion

    #region BuilderAttributeAccess Definition

    internal sealed class BuilderAttributeAccess : AttributeDataAccess
    {
        #region Construction

        public BuilderAttributeAccess(int attributeId)
        {
            m_Id = attributeId;
        }

        #endregion

        #region AttributeDataAccess Members

        public override object ReadValue(DomainObject obj)
        {
            // If the object's data is not a DomainBuilder, the attribute reads as null instead of
            // failing.
            var builder = obj.GetData(false) as DomainBuilder;

            if (builder == null)
            {
                return null;
            }

            return builder.ReadValue(obj, m_Id);
        }

        public override void WriteValue(DomainObject obj, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every suggested value counts as unique, and no comparison with other objects is made.
        /// </summary>
        public override bool IsUniqueValue(DomainObject obj, object suggestedValue)
        {
            return true;
        }

        public override object SetUniqueValue(DomainObject obj, object suggestedValue)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the attribute id given at construction, boxed.
        /// </summary>
        public override object GetDataId()
        {
            return m_Id;
        }

        #endregion

        #region Private Fields

        private readonly int m_Id;

        #endregion
    }

    #endregion
}
