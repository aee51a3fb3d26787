using System;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Provides information about an attribute change.
    /// </summary>
    public interface IMicroAttributeChange
    {
        /// <summary>
        /// Gets the corresponding attribute info. May not be available in case of a fallback attribute set.
        /// </summary>
        IMicroAttributeInfo Attribute { get; }

        /// <summary>
        /// Gets the corresponding attribute set.
        /// </summary>
        IMicroAttributeSetInfo AttributeSet { get; }

        /// <summary>
        /// Gets the name of the changed attribute. The name is unique within in the attribute set.
        /// </summary>
        string AttributeName { get; }
    }
}
