using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Provides meta information related to an AttributeSet.
    /// </summary>
    public interface IMicroAttributeSetInfo
    {
        /// <summary>
        /// Gets the name of the set.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the id of the set.
        /// </summary>
        MicroAttributeSetId Id { get; }

        /// <summary>
        /// Gets the type the set belongs to.
        /// </summary>
        IMicroTypeInfo ObjectType { get; }

        /// <summary>
        /// Gets a value indicating whether the set is private.
        /// </summary>
        bool IsPrivate { get; }

        /// <summary>
        /// Gets a value indicating whether the set is considered obsolete by the respective persistence layer.
        /// </summary>
        bool IsObsolete { get; }
    }
}
