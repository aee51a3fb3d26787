namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess
{
    using System;
    using System.Collections.Generic;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

    /// <summary>
    /// Represents namelength rule condition.
    /// </summary>
    internal sealed class NameLengthRuleCondition : IConfigObject
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance. The class is sealed and declares
        /// no constructor.
        /// </summary>
        private static NameLengthRuleCondition m_NameLengthRuleConditionsDef;
        /// <summary>
        /// Gets the instance of the NameLengthRuleCondition.
        /// </summary>
        public static NameLengthRuleCondition Instance
        {
            get
            {
                return m_NameLengthRuleConditionsDef ?? (m_NameLengthRuleConditionsDef = new NameLengthRuleCondition());
            }
        }

        /// <summary>
        /// Gets the type of the resource.
        /// </summary>
        /// <value>
        /// The type of the resource.
        /// </value>
        public Type ResourceType
        {
            get { return typeof(EditorResource); }
        }

        /// <summary>
        /// Gets the config items.
        /// </summary>
        /// <value>
        /// The config items.
        /// </value>
        public List<string> ConfigItems
        {
            get
            {
                // A new list is built on every read. Only these two comparisons are offered.
                List<string> configExtensionAttributes = new List<string>();
                configExtensionAttributes.Add("GreaterThan");
                configExtensionAttributes.Add("LessThan");

                return configExtensionAttributes;
            }
        }

        /// <summary>
        /// Gets the configuration display name.
        /// </summary>
        /// <value>
        /// The configuration display name.
        /// </value>
        public string DisplayName
        {
            // Unlike the other condition sets, DisplayName here is a fixed literal rather than
            // EditorResource.ViolationCondition.
            get { return "NameLengthRuleCondition"; }
        }

        /// <summary>
        /// Gets the name of the localized.
        /// </summary>
        /// <value>
        /// The name of the localized.
        /// </value>
        public string LocalizedName
        {
            // The lookup name differs from the "ViolationCondition" name used by the other
            // condition sets.
            get { return "NameLengthRuleCondition"; }
        }

        /// <summary>
        /// Gets the default item.
        /// </summary>
        /// <value>
        /// The default item.
        /// </value>
        public string DefaultItem
        {
            // The default is the first entry, GreaterThan.
            get { return "GreaterThan"; }
        }

        /// <summary>
        /// Gets the associated config objects.
        /// </summary>
        /// <value>
        /// The associated config objects.
        /// </value>
        public IDictionary<string, IConfigObject> AssociatedConfigObjects
        {
            get { throw new NotImplementedException(); }
        }
    }
}
