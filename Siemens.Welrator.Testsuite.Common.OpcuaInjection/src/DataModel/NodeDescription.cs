/*
 * Pairs a locale with a localized description text. Neither value is checked, so null is kept as
 * is.
 */
namespace Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel
{
    using Common.OpcuaInjection.Interfaces;

    internal class NodeDescription : INodeDescription
    {
        public NodeDescription(string locale, string description)
        {
            this.Locale = locale;
            this.Description = description;
        }

        public string Locale { get; }

        public string Description { get; }
    }
}
