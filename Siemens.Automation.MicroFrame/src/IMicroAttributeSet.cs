using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Provides access to all attributes of a micro object.
    /// </summary>
    public interface IMicroAttributeSet : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Get the micro object.
        /// </summary>
        IMicroObject Object { get; }

        /// <summary>
        /// Gets the number of attributes.
        /// </summary>
        int GetCount();

        /// <summary>
        /// Gets all names of available attributes.
        /// </summary>
        ICollection<string> GetNames();

        /// <summary>
        /// Gets the attribute value of the attribute with the specified name.
        /// </summary>
        object GetAttribute(string name);

        /// <summary>
        /// Sets the attribute with the specified attribute name to the speciefied value.
        /// </summary>
        void SetAttribute(string name, object value);

        /// <summary>
        /// Drops all changes that have been made on this attribute set.
        /// </summary>
        void Clear();
    }
}
