using System;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Provides meta information related to an attribute.
    /// </summary>
    public interface IMicroAttributeInfo
    {
        /// <summary>
        /// Gets the name of the attribute.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the id of the attribute.
        /// </summary>
        MicroAttributeId Id { get; }

        /// <summary>
        /// Gets the object type the attribute belongs to.
        /// </summary>
        IMicroTypeInfo ObjectType { get; }

        /// <summary>
        /// Gets the type of the attribute's data.
        /// </summary>
        Type DataType { get; }

        /// <summary>
        /// Gets the default value to fall back on in case the attribute wasn't set explictly.
        /// </summary>
        object DefaultValue { get; }

        /// <summary>
        /// Gets a value indicating whether the attribute is private.
        /// </summary>
        bool IsPrivate { get; }

        /// <summary>
        /// Gets a value indicating whether the attribute is considered obsolete by the respective persistence layer.
        /// </summary>
        bool IsObsolete { get; }
    }
}
