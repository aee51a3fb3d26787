/*
 * Plain structs mirror a ruleset's nested data: a ruleset holds rules, and each rule holds
 * name/value attributes, an id, a modified time and its additional properties, which carry the
 * same kind of data. Copying any struct copies its list references, so the copies share the same
 * lists.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL
{
    internal struct RulesetElement
    {
        /// <summary>
        /// Contains the list of rules present in the ruleset 
        /// </summary>
        internal List<RuleElement> RuleElements;
    }

    /// <summary>
    /// A default instance has all four fields null, so both lists must be assigned before anything
    /// is added to them.
    /// </summary>
    internal struct RuleElement
    {
        internal List<RuleAttribute> RuleAttributes;
        internal string RuleId;
        internal string ModifiedTime;
        internal List<AdditionalPropertyElement> AdditionalPropertyElements;
    }

    internal struct AdditionalPropertyElement
    {
        internal List<AdditionalPropertyAttribute> AdditionalPropertyAttributes;
        internal string AdditionalPropertyId;
        internal string ModifiedTime;
    }

    internal struct RuleAttribute
    {
        internal string AttributeName;
        internal string AttributeValue;
    }

    internal struct AdditionalPropertyAttribute
    {
        internal string AttributeName;
        internal string AttributeValue;
    }
}
