/*
 * Wraps a core generic attribute set so that it can be used through the micro attribute-set
 * interface, passing counts, reads, writes and resets straight to the wrapped set. The owning
 * micro object is not stored; it is resolved through the host each time it is read. Enumeration
 * walks the core enumerator lazily and yields name/value pairs as they are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class CoreAttributeSetAdapter : IMicroAttributeSet
    {
        private readonly Host m_Host;
        private readonly IGenericAttributeSet m_CoreAttributeSet;

        public CoreAttributeSetAdapter(Host host, IGenericAttributeSet coreAttributeSet)
        {
            m_Host = host;
            m_CoreAttributeSet = coreAttributeSet;
        }

        public IMicroObject Object
        {
            get { return m_Host.GetMicroObject(); }
        }

        public int GetCount()
        {
            return m_CoreAttributeSet.AttributeCount;
        }

        public ICollection<string> GetNames()
        {
            // The names are copied into a new string array, so the caller gets a snapshot taken at
            // call time, and edits to that array do not reach the core set.
            ICollection names = m_CoreAttributeSet.Names;
            string[] values = new string[names.Count];

            names.CopyTo(values, 0);
            return values;
        }

        public object GetAttribute(string name)
        {
            return m_CoreAttributeSet.GetAttribute(name);
        }

        public void SetAttribute(string name, object value)
        {
            m_CoreAttributeSet.SetAttribute(name, value);
        }

        public void Clear()
        {
            // Clearing resets the core set to its default values instead of removing entries.
            m_CoreAttributeSet.ResetToDefaultValues();
        }

        #region IEnumerable<KeyValuePair<string,object>> Membres

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Because this is an iterator, the core enumerator is created only on the first
            // MoveNext of the returned enumerator, not when GetEnumerator is called.
            IGenericAttributeSetEnumerator e = m_CoreAttributeSet.GetEnumerator();

            while (e.MoveNext())
            {
                yield return new KeyValuePair<string, object>(e.Name, e.Value);
            }
        }
        #endregion

        #region IEnumerable Membres

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
