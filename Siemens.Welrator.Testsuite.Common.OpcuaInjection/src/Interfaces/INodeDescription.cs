namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces
{
    /// <summary>
    /// Represents the node description in specific language
    /// </summary>
    public interface INodeDescription
    {
        /// <summary>
        /// The description language ex: en-US
        /// </summary>
        string Locale { get; }

        /// <summary>
        /// The description in specific language
        /// </summary>
        string Description { get; }
    }
}
