/*
 * Stores session settings by string key in a serializable dictionary. Values are kept as object
 * and cast back to the caller's type when read.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor.Session
{
    [Serializable]
    internal abstract class SessionDataBase
    {
        private readonly Dictionary<string, object> m_Settings = new Dictionary<string, object>();

        public bool TryGetValue<TValue>(string key, out TValue value)
        {
            if (m_Settings.TryGetValue(key, out object data))
            {
                // Throws InvalidCastException if the stored value is not a TValue. A stored null
                // read as a value type throws NullReferenceException.
                value = (TValue)data;
                return true;
            }

            value = default(TValue);
            return false;
        }

        public void StoreValue(string key, object value)
        {
            // Writing through the indexer replaces an existing key instead of throwing, as Add
            // would.
            m_Settings[key] = value;
        }
    }
}
