/*
 * Pairs an attribute buffer with an access mode so attribute handlers can answer the same
 * questions whether a value is being read or written. The ViolatesNoValue, ViolatesReadOnly and
 * IsStateCheck methods combine the mode, the buffer's CheckOnly flag and a value into a boolean.
 * SetValue writes into the shared buffer and flags it modified. GetEffectiveValue prefers a
 * buffered entry, turning a buffered null into the attribute's default, and otherwise reads the
 * stored value from the object.
 */
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal readonly struct AttributeContext
    {
        private readonly AttributeBuffer m_Buffer;
        private readonly AttributeMode m_Mode;

        public AttributeContext(AttributeBuffer buffer, AttributeMode mode)
        {
            m_Buffer = buffer;
            m_Mode = mode;
        }

        public DomainObject Object
        {
            get { return m_Buffer.DomainObject; }
        }

        public AttributeMode Mode
        {
            get { return m_Mode; }
        }

        public bool CheckOnly
        {
            get { return m_Buffer.CheckOnly; }
        }

        public bool ViolatesNoValue(object value)
        {
            // A check-only set request returns true whatever the value is, before the value is
            // looked at.
            if (Mode == AttributeMode.Set && CheckOnly)
            {
                return true;
            }

            // Otherwise, setting and getting look exactly the same.
            return value != null;
        }

        public bool ViolatesNoValue<T>(object value, T defaultValue)
        {
            if (Mode == AttributeMode.Set && CheckOnly)
            {
                return true;
            }

            // The value counts only if it is non-null and differs from the default. Example: with
            // defaultValue 0, a boxed 0 gives false and a boxed 5 gives true.
            bool exists = value != null && !value.Equals(defaultValue);
            // Otherwise, setting and getting look exactly the same.
            return exists;
        }

        public bool ViolatesReadOnly(object value)
        {
            // Every set attempt returns true, check-only or not; in get mode only a non-null value
            // returns true.
            if (Mode == AttributeMode.Set)
            {
                return true;
            }

            return value != null;
        }

        public bool IsStateCheck(object value)
        {
            // True only for a null value passed with a check-only set, the one case where no real
            // value is involved.
            return value == null && Mode == AttributeMode.Set && CheckOnly;
        }


        public void SetValue(int attributeId, object value)
        {
            m_Buffer[attributeId] = value;
            // The buffer is flagged modified after every write, even when the new value equals the
            // old one.
            m_Buffer.SetModified();
        }

        public object GetEffectiveValue(int attributeId)
        {
            if (m_Buffer != null && m_Buffer.TryGetValue(attributeId, out object val))
            {
                // A key present in the buffer wins over the object's value even when it holds
                // null; such a null is mapped to the attribute's declared default if the
                // implementation knows the attribute, and stays null otherwise.
                if (val == null)
                {
                    DomainAttribute attribute = Object.Implementation.GetAttribute(attributeId);
                    if (attribute != null)
                    {
                        return attribute.DefaultValue;
                    }
                }
                return val;
            }
            return Object.GetAttribute(attributeId);
        }
    }
}
