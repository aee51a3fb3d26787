namespace Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import
{
    /// <summary>
    /// This enum describes the schema validation status
    /// </summary>
    public enum SchemaStatus
    {
        /// <summary>
        /// Valid is 0, so a default-initialised status reads as Valid. Members take implicit
        /// values, so inserting one renumbers those after it.
        /// </summary>
        Valid,
        XmlSchemaError,
        RulesetXmlSchemaError,
        RulesXmlSchemaError,
        AttributeMissingRulesetName,
        AttributeInvalidRulesetName,
        RuleXmlSchemaError,
        RuleAttributeMissing,
        RuleAttributeValueIsInvalid,
        PropertyXmlSchemaError,
        PropertyAttributeMissing,
        PropertyAttributeValueIsInvalid,
        AdditionalPropertiesXmlSchemaError,
        AdditionalPropertyXmlSchemaError,
        AdditionalPropertyAttributeValueIsInvalid,
        AdditionalPropertyAttributeValueIsMissing,
    }
}
