/*
 * Turns loose key/value rule descriptions into ruleset XML and edits meta-information strings.
 * UpdateRulesElement wraps each rule dictionary in a TestsuiteInformation and passes it to
 * SetRuleConfiguration. That method picks a StyleguideRule builder from the "Type" value and
 * serialises the builder's result with XmlUtility.CreateRuleXmlElement. The name each builder
 * returns is appended to the caller's existingRuleNames list, so builders for later entries in the
 * same call receive it among the names already in use. GetInformationValue reads a single entry
 * and returns null for a missing key. UpdatePropertyInformation folds each pair into a
 * meta-information string through ConvertUtility.SetMetaInformation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Siemens.Welrator.Testsuite.Base.CoreStorage;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL
{
    /// <summary>
    /// Class handles to update rulesets.
    /// </summary>
    internal class XmlRulesetHandling
    {
        /// <summary>
        /// Method to get informationValue.
        /// </summary>
        /// <param name="information">Information holding the data.</param>
        /// <param name="paramName">Key of the requested value.</param>
        /// <returns>The value, or null if the key is not present.</returns>
        internal object GetInformationValue(TestsuiteInformation information, string paramName)
        {
            // A null information and a null Data are both reported as an ArgumentNullException on
            // "information".
            if (information?.Data == null)
            {
                throw new ArgumentNullException("information");
            }

            if (string.IsNullOrEmpty(paramName))
            {
                throw new ArgumentNullException("paramName");
            }

            // A missing key returns null instead of throwing. A key stored with a null value also
            // returns null, so the result alone does not tell the two cases apart.
            if (!information.Data.ContainsKey(paramName))
            {
                return null;
            }

            return information.Data[paramName];
        }

        /// <summary>
        /// Method to update metaInformation based on the information.
        /// </summary>
        /// <param name="metaInformationSchema">Meta information to update.</param>
        /// <param name="propertyAttributes">New property attributes information.</param>
        /// <returns>Returns Updated property information.</returns>
        internal string UpdatePropertyInformation(string metaInformationSchema, Dictionary<string, string> propertyAttributes)
        {
            if (string.IsNullOrEmpty(metaInformationSchema))
            {
                throw new ArgumentNullException("metaInformationSchema");
            }

            if (propertyAttributes == null)
            {
                throw new ArgumentNullException("propertyAttributes");
            }

            // Each pair is applied to the string returned for the previous pair, so the result
            // carries every update. An empty dictionary returns the input unchanged.
            foreach (var metaProperty in propertyAttributes)
            {
                metaInformationSchema = ConvertUtility.SetMetaInformation(metaInformationSchema, metaProperty.Key, metaProperty.Value);
            }

            return metaInformationSchema;
        }

        /// <summary>
        /// Method to Update the rulset elements in the ruleset.
        /// </summary>
        /// <param name="rulesInformation">Information of the rules to create.</param>
        /// <param name="existingRuleNames">Names already in use; created names are added.</param>
        /// <returns>Created rule elements.</returns>
        internal List<XElement> UpdateRulesElement(List<Dictionary<string, string>> rulesInformation, List<string> existingRuleNames)
        {
            if (rulesInformation == null)
            {
                throw new ArgumentNullException("rulesInformation");
            }

            if (existingRuleNames == null)
            {
                throw new ArgumentNullException("existingRuleNames");
            }

            List<XElement> rulesList = new List<XElement>();
            foreach (var ruleInformation in rulesInformation)
            {
                // ToDictionary builds a new dictionary with object-typed values, which is the
                // shape TestsuiteInformation.Data holds. Later changes to Data therefore do not
                // reach the caller's dictionary.
                var ruleTestsuiteInfo = ruleInformation.ToDictionary(x => x.Key, y => (object)y.Value);
                TestsuiteInformation information = new TestsuiteInformation
                {
                    Data = ruleTestsuiteInfo
                };

                // A rule without a "Name" entry passes an empty string as its user-defined name.
                string userDefinedName = ruleInformation.ContainsKey("Name") ? ruleInformation["Name"] : string.Empty;
                string uniqueName;
                XElement ruleElement = SetRuleConfiguration(information, userDefinedName, existingRuleNames, out uniqueName);
                // The name is recorded before the next entry is handled, so the next builder call
                // sees it in availableNames. An entry with an unknown type adds an empty string
                // here and an empty "Ruleset" element to the result.
                existingRuleNames.Add(uniqueName);
                rulesList.Add(ruleElement);
            }

            return rulesList;
        }

        /// <summary>
        /// Method to create ruleInformation.
        /// </summary>
        /// <param name="information">Information of rules.</param>
        /// <returns>Returns rule element.</returns>
        private XElement SetRuleConfiguration(TestsuiteInformation information, string userDefinedName, List<string> availableNames, out string ruleName)
        {  
            // A missing "Type" leaves the empty string, and the switch sends that to the default
            // branch.
            string ruleType = string.Empty;
            if (information.Data.ContainsKey("Type"))
            {
                ruleType = information.Data["Type"].ToString();
            }

            // One shared builder object is used for every rule type.
            RulesConfiguration.StyleguideRule ruleHandling = RulesConfiguration.StyleguideRule.GetObject;
            // Matching is exact and case-sensitive, so "casingrule" falls to the default branch.
            switch (ruleType)
            {
                case "NameLengthRule":
                    return XmlUtility.CreateRuleXmlElement(ruleHandling.NameLengthRuleElement(information, userDefinedName, availableNames, out ruleName));

                case "PrefixSuffixRule":
                    return XmlUtility.CreateRuleXmlElement(ruleHandling.PrefixSuffixRuleElement(information, userDefinedName, availableNames, out ruleName));

                case "CasingRule":
                    return XmlUtility.CreateRuleXmlElement(ruleHandling.CasingRuleElement(information, userDefinedName, availableNames, out ruleName));

                case "NameContainsRule":
                    return XmlUtility.CreateRuleXmlElement(ruleHandling.NameContainsRuleElement(information, userDefinedName, availableNames, out ruleName));

                case "MetaDataRule":
                    return XmlUtility.CreateRuleXmlElement(ruleHandling.MetadataRuleElement(information, userDefinedName, availableNames, out ruleName));

                // Unknown or missing types produce no rule. The out name is empty and the element
                // is named "Ruleset" rather than "Rule".
                default:
                    ruleName = string.Empty;
                    return new XElement("Ruleset");
            }
        }
    }
}
