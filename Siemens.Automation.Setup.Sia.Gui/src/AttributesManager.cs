using System;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// Collects the flags of an enum, e.g. the accept modes of all license files.
    /// </summary>
    public class AttributesManager<T> where T : struct, IConvertible
    {
        private long m_Value;

        public AttributesManager(T initial)
        {
            m_Value = Convert.ToInt64(initial);
        }

        public T Value
        {
            get { return (T)Enum.ToObject(typeof(T), m_Value); }
        }

        public void Set(T flag)
        {
            m_Value |= Convert.ToInt64(flag);
        }

        public bool IsSet(T flag)
        {
            long bits = Convert.ToInt64(flag);
            return (m_Value & bits) == bits;
        }
    }
}
