/*
 * Names the Styleguide data-access operations: ruleset, rule, scope and additional-property work.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations
{
    /// <summary>
    /// This enumeration specifies the list of possible operations for Common DA layer
    /// </summary>
    public enum StyleguideOperation
    {
        /// <summary>
        /// No member has an explicit value, so values follow declaration order from zero:
        /// CreateRulesetWithDefaultValues is 0. Inserting or reordering members changes the values
        /// of the members after that point.
        /// </summary>
        CreateRulesetWithDefaultValues,
        CreateRulesetWithImportedValues,
        UpdateRulesetForName,
        UpdateRulesetForPropertyInfo,
        UpdateRulesetForScope,
        UpdateRulesetWithImportedvalues,
        DeleteRuleset,
        PasteRuleset,
        UpdateRulesetFromCopiedObject,
        LoadRuleset,
        RulesetUniqueName,
        CreateRule,
        UpdateRule,
        RuleUniqueName,
        PasteRule,
        DeleteRule,
        RefreshScope,
        FindRulesetDalObject,
        CreateAdditionalProperty,
        UpdateAdditionalProperty,
        PasteAdditionalProperty,
        DeleteAdditionalProperty,
    }
}
