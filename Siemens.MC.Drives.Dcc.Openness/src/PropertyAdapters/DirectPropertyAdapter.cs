using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.Openness.PropertyAdapters
{
    /// <summary>
    /// Encapsulates logic to map one property into another.
    /// </summary>
    internal class DirectPropertyAdapter<TPropertyType> : OpennessPropertyAdapterBase<TPropertyType>
    {
        private readonly String m_PropertyName;
        /// <summary>
        /// Captured once at construction and returned on every read.
        /// </summary>
        private readonly TPropertyType m_PropertyValueHolder;

        /// <summary>
        /// Creates an adapter that exposes a fixed, read-only value under the given property name.
        /// </summary>
        public DirectPropertyAdapter(IPropertyContainer propertyOwner, String propertyName, TPropertyType propertyValueHolder)
            : base(propertyOwner)
        {
            m_PropertyName = propertyName;
            m_PropertyValueHolder = propertyValueHolder;
        }

        public override string PropertyName
        {
            get
            {
                return m_PropertyName;
            }
        }
        public override TPropertyType PropertyValue
        {
            get
            {
                return m_PropertyValueHolder;
            }
            set
            {
                // Writes are discarded. ReadOnly is inherited as true, so the exposed value stays
                // the one given to the constructor.
                DummyFunctionForSQ.EmptyReadOnlySetter(value);
            }
        }
    }
}
