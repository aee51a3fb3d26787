using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Provides information about a link change.
    /// </summary>
    public interface IMicroLinkChange
    {
        /// <summary>
        /// Gets the corresponding relation info.
        /// </summary>
        IMicroRelationInfo Relation { get; }
    }
}
