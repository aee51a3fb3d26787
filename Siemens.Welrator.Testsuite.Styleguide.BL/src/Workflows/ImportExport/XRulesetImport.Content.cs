using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    internal partial class XRulesetImport
    {
        /// <summary>
        /// Finds the rulesets of a loaded file (the RuleSets root, its RuleSet elements), reads the
        /// properties and rules of each ruleset still valid, and checks them.
        /// </summary>
        private void ProcessRulesetContent(ref List<RulesetImportInformation> rulesetImportInformationList, XElement xDocument)
        {
            var validator = new XRulesetContentValidator(m_RuleEngine);
            var reader = new XRulesetFileReader(m_RuleEngine);
            rulesetImportInformationList.AddRange(validator.GetRuleset(xDocument));
            foreach (XRuleset xRuleset in rulesetImportInformationList.Where(info => info.XRuleset != null).Select(info => info.XRuleset).ToList())
            {
                if (xRuleset.SchemaInformation.SchemaStatus == SchemaStatus.Valid)
                {
                    reader.ProcessRulesetElement(rulesetImportInformationList.First(info => info.XRuleset == xRuleset).ElementInformation.Element, xRuleset);
                    validator.ValidateRulesetProperty(xRuleset);
                    validator.ValidateRuleConfiguration(xRuleset);
                }
            }
        }
    }

    internal partial class XRule
    {
        /// <summary>Whether none of the named attributes was read with an invalid value.</summary>
        private bool IsAttributeValueValid(params string[] attributeNames)
        {
            return !attributeNames.Any(InvalidValueAttributes.Contains);
        }
    }

    internal partial class XAdditionalProperty
    {
        /// <summary>Whether none of the named attributes was read with an invalid value.</summary>
        private bool IsAttributeValueValid(params string[] attributeNames)
        {
            return !attributeNames.Any(InvalidValueAttributes.Contains);
        }
    }
}
