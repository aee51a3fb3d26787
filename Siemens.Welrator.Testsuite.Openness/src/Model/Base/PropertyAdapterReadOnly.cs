/*
 * Exposes a read-only property whose value comes from a supplied delegate on each read, so it
 * reflects current state rather than a snapshot taken at construction.
 */
using System;

namespace Siemens.Welrator.Testsuite.Openness.Model.Base
{
    /// <summary>
    /// Represents the readonly property 
    /// to be saved in the brwoser
    /// </summary>
    internal class PropertyAdapterReadOnly<T> : PropertyAdapterReadOnlyBase<T>
    {
        private readonly Func<T> m_GetPropertyValue;

        internal PropertyAdapterReadOnly(Func<T> getPropertyValue)
        {
            if (getPropertyValue == null)
            {
                throw new ArgumentNullException(nameof(getPropertyValue));
            }
            m_GetPropertyValue = getPropertyValue;
        }

        protected override T PropertyValue
        {
            get
            {
                // The delegate runs on every get, and no result is cached.
                return m_GetPropertyValue.Invoke();
            }
        }

    }
}
