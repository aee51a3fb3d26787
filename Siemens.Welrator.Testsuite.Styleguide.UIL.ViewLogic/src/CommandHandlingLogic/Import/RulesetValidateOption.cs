namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import
{
    /// <summary>
    /// These options can be used during the ruleset validation
    /// </summary>
    internal enum RulesetValidateOption
    {
        /// <summary>
        /// Used to check the property error
        /// </summary>
        PropertyErrors,

        /// <summary>
        /// Used to check the missing rule attributes
        /// </summary>
        RuleMissingAttributes,

        /// <summary>
        /// Used to check the rule attribute invalid value
        /// </summary>
        RuleAttributeInvalidValue,

        /// <summary>
        /// Used to check the additional property attribute value is invalid
        /// </summary>
        AdditionalPropertyAttributeValueIsInvalid,

        /// <summary>
        /// Used to check the missing additional property attributes
        /// </summary>
        AdditionalPropertyMissingAttributes
    }
}
