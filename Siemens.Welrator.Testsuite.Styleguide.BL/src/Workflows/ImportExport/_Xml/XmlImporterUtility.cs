using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport._Xml
{
    internal class XmlImporterUtility
    {
        #region Private member variable

        /// <summary>
        /// To Validate Rules XML when importing a Styleguide
        /// </summary>
        private IValidationEngine m_RuleEngine;

        #endregion

        #region Constructor

        public XmlImporterUtility(IValidationEngine ruleEngine)
        {
            m_RuleEngine = ruleEngine;
        }

        #endregion

        #region Private member method

        /// <summary>
        /// Function to convert xml data to rule dictionary data
        /// </summary>
        /// <param name="ruleElements">The input xml element</param>
        /// <param name="ruleErrorList">The list of rule errors</param>
        /// <param name="success">status of the import</param>
        /// <param name="errorCode">The error code</param>
        /// <returns>The ruleset with rules data as dictionary</returns>
        internal Dictionary<string, object> RuleXMLValidation(IEnumerable<XElement> ruleElements, ref List<ExportImportErrorResult> ruleErrorList, ref bool success, ref List<ExportImportErrorCode> errorCode)
        {
            // Validate data and insert into database
            Dictionary<string, object> additionalPropertys = new Dictionary<string, object>();
            int i = 0;

            foreach (var rule in ruleElements)
            {
                string key = "ImportRule_" + i;

                // ExportImport Error Result
                var ruleState = new ExportImportErrorResult();

                #region Reading the RuleAttributes
                // reading rule attributes from rule element
                var rulesAttribute = ReadRuleAttributeXML(rule);

                // reading the additional property from the rule element
                var additionlPropertyList = ReadAdditionalPropertyXML(rule);

                // Adding the AdditionalPropertys in rulex Attributes
                rulesAttribute.Add("AdditionalProperties", additionlPropertyList);

                #endregion

                var validationResult = m_RuleEngine.ValidateRule(rulesAttribute, true);
                if(validationResult == null) throw new InvalidDataException(nameof(validationResult));

                // If the Additional Attributes is valid then only we do auto correctional
                if (validationResult.InvalidProperties.Count == 0 && validationResult.InvalidKeys.Count == 0)
                {
                    if (AddAdditionalProperty(validationResult, ref ruleState))
                    {
                        // Replace the AdditionalPropertys in rulex Attributes
                        rulesAttribute["AdditionalProperties"] = CreateAdditionalPropertyXMLString(additionlPropertyList);
                    }
                }

                // If there are invalid attributes, they will not be added to the dictionary
                if (validationResult.InvalidProperties.Count > 0)
                {
                    var attributeError = new AttributesError();
                    attributeError.ExportImportErrorCode = ExportImportErrorCode.RuleAttributes;
                    attributeError.AttributesName.AddRange(validationResult.InvalidProperties);
                    success = false;
                    ruleState.RuleAttributesError.Add(attributeError);

                }
                // If no invalid attributes and there are missing ones, they will be added to the dictionary alongside the missing ones
                else if (validationResult.MissingProperties.Count > 0)
                {
                    var attributeError = new AttributesError();
                    attributeError.ExportImportErrorCode = ExportImportErrorCode.MissingRuleAttributes;
                    attributeError.AttributesName.AddRange(validationResult.MissingProperties);
                    additionalPropertys.Add(key, rulesAttribute);
                    success = true;
                    ruleState.RuleAttributesError.Add(attributeError);
                }
                else
                {
                    additionalPropertys.Add(key, rulesAttribute);
                    errorCode.Add(ExportImportErrorCode.Valid);
                    success = true;
                }

                ruleState.ErrorStatus = success;
                ruleState.ErrorRule = rule.Attribute("Name")?.Value;
                ruleErrorList.Add(ruleState);

                i++;
            }

            return additionalPropertys;
        }

        /// <summary>
        /// To sets the ruleset properties
        /// </summary>
        /// <param name="ruleSetElement"> The input the ruleset xml element</param>
        /// <param name="rulesetDic">The dictionary containing the ruleset properties</param>
        /// <returns>True if the ruleset properties are valid</returns>
        internal bool SetPropertyValue(XElement ruleSetElement, ref Dictionary<string, object> rulesetDic)
        {
            bool success = true;

            var propertys = ruleSetElement.Descendants("Property").ToList();
            Dictionary<string, string> metaInfoDict = new Dictionary<string, string>();

            if (propertys.Count > 0)
            {
                List<XElement> propertyAttributes = propertys[0].Descendants("PropertyAttribute").ToList();
                if (propertyAttributes.Count > 0)
                {
                    foreach (var propertyAttribute in propertyAttributes)
                    {
                        // Adding the PropertyAttributes to the MetaInfo Dictionary
                        if (!metaInfoDict.ContainsKey(propertyAttribute.Attribute("Name").Value))
                        {
                            metaInfoDict.Add(
                                propertyAttribute.Attribute("Name").Value,
                                propertyAttribute.Attribute("Value").Value);
                        }
                    }
                    // Checking for UnregisteredMetaInfo and removing
                    XPropertyKeyValidator xPropertyKeyValidator = new XPropertyKeyValidator(ref metaInfoDict);
                    xPropertyKeyValidator.IsValidKey();
                    // Adding the MetaInfo to rulesetDict
                    if (metaInfoDict.Count > 0)
                    {

                        bool isAuthorValid = false, isVersionValid = false;

                        if (metaInfoDict.ContainsKey("Author"))
                        {
                            isAuthorValid = new AuthorValidator().IsValid(metaInfoDict["Author"]);
                        }
                        if (metaInfoDict.ContainsKey("Version"))
                        {
                            isVersionValid = new VersionValidator().IsValid(metaInfoDict["Version"]);
                        }

                        if (!isAuthorValid || !isVersionValid)
                        {
                            success = false;
                        }
                        rulesetDic.Add("MetaInfo", metaInfoDict);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Function to check for update of additional property
        /// </summary>
        /// <param name="validationResult">Validation result</param>
        /// <param name="ruleError">Object of rule state</param>
        ///<returns>Weather AdditonalProperty update required or not.</returns>
        private bool AddAdditionalProperty(ValidationResult validationResult, ref ExportImportErrorResult ruleError)
        {
            bool updateOrInsert = true;
            if (validationResult.InvalidAttributeProperties.Any())
            {
                var attrError = new AttributesError();
                attrError.ExportImportErrorCode = ExportImportErrorCode.RuleAttributesFilter;
                attrError.AttributesName.AddRange(validationResult.InvalidAttributeProperties.Contains("AdditionalProperty") ? new List<string> { "Name" } : validationResult.InvalidAttributeProperties);
                updateOrInsert = false;
                ruleError.RuleAttributesFilterError.Add(attrError);


            }
            // Reporting the missing attributes as filter errors
            else if (validationResult.MissingAttributeProperties.Any())
            {
                var missingAttrError = new AttributesError();
                missingAttrError.ExportImportErrorCode = ExportImportErrorCode.RuleAttributesFilter;
                missingAttrError.AttributesName.AddRange(validationResult.MissingAttributeProperties);
                updateOrInsert = false;
                ruleError.RuleAttributesFilterError.Add(missingAttrError);
            }
            return updateOrInsert;

        }

        /// <summary>
        /// Function to create Additionalproperty string to replace in rule data dictionary.
        /// </summary>
        /// <param name="additionalPropertysList">List of additionpropertys</param>
        /// <returns>Additional property string</returns>
        private string CreateAdditionalPropertyXMLString(List<Dictionary<string, object>> additionalPropertysList)
        {
            var additionalPropertyElement = new XElement("AdditionalProperties");
            foreach (var additionalProperty in additionalPropertysList)
            {
                XElement additionlPropertyElement = new XElement("AdditionalProperty");

                foreach (var item in additionalProperty)
                {
                    var additionalPropertyAttribute = new XElement("Attribute",
                        new XAttribute("Name", item.Key),
                        new XAttribute("Value", item.Value));

                    additionlPropertyElement.Add(additionalPropertyAttribute);
                }
                additionalPropertyElement.Add(additionlPropertyElement);
            }
            return additionalPropertyElement.ToString();
        }

        /// <summary>
        /// To Read the RuleAttriute from Rule
        /// </summary>
        /// <param name="rule"> Rule element</param>
        /// <returns>Dictionary with RuleAttriute with its values</returns>
        private Dictionary<string, object> ReadRuleAttributeXML(XElement rule)
        {
            // rule attributes in dictionary.
            Dictionary<string, object> rulesAttribute = new Dictionary<string, object>();

            // reading attribute from rule element which is not present in rule attributes element.
            if (!rulesAttribute.ContainsKey("Name"))
            {
                rulesAttribute.Add("Name", rule.Attribute("Name").Value);
            }
            if (!rulesAttribute.ContainsKey("Type"))
            {
                rulesAttribute.Add("Type", rule.Attribute("Type").Value);
            }
            if (!rulesAttribute.ContainsKey("Enabled"))
            {
                rulesAttribute.Add("Enabled", rule.Attribute("Enabled").Value);
            }

            // reading the rule attributes elements.
            foreach (var ruleAttribute in rule.Descendants("RuleAttribute"))
            {

                if (!rulesAttribute.ContainsKey(ruleAttribute.Attribute("Name").Value))
                {
                    rulesAttribute.Add(ruleAttribute.Attribute("Name").Value, ruleAttribute.Attribute("Value").Value);
                }
            }


            return rulesAttribute;
        }

        /// <summary>
        /// To Read AdditionalPropertyXML from Rule
        /// </summary>
        /// <param name="rule">Rule element</param>
        /// <returns>Dictionary with AdditionalPropertyXML with its values</returns>
        private List<Dictionary<string, object>> ReadAdditionalPropertyXML(XElement rule)
        {
            List<Dictionary<string, object>> additionalPropertyList = new List<Dictionary<string, object>>();

            // reading addition property element from rule element.
            var additionlPropertiesElement = rule.Descendants("AdditionalProperties").FirstOrDefault();

            if(additionlPropertiesElement == null) return additionalPropertyList;

            // reading additional property elements
            foreach (var additionlPropertyElement in additionlPropertiesElement.Descendants("AdditionalProperty"))
            {
                // rule additional attributes in dictionary.
                var additionalPropertyAttributes = new Dictionary<string, object>();
                if(!additionalPropertyAttributes.ContainsKey("Name"))
                {
                    additionalPropertyAttributes.Add("AdditionalProperty", additionlPropertyElement.Attribute("Name").Value);
                }
                foreach (var additionlPropertyAttributeElement in additionlPropertyElement.Descendants("AdditionalPropertyAttribute"))
                {
                    if (!additionalPropertyAttributes.ContainsKey(additionlPropertyAttributeElement.Attribute("Name").Value))
                    {
                        additionalPropertyAttributes.Add(additionlPropertyAttributeElement.Attribute("Name").Value,
                            additionlPropertyAttributeElement.Attribute("Value").Value);
                    }
                }
                additionalPropertyList.Add(additionalPropertyAttributes);
                if(additionalPropertyList.Count == 1) return additionalPropertyList;
            }

            return additionalPropertyList;
        }
        #endregion

    }
}
