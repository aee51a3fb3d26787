/*
 * Checks the structure of an imported ruleset XML document and the attribute values of the
 * rulesets it describes, recording problems as schema statuses with line information instead of
 * throwing. GetRuleset walks down level by level: a RuleSets root, then its RuleSet elements, then
 * exactly one Rules element per ruleset, and stops at the first failing level. Each level is found
 * by the recursive GetElement search, which uses m_AllXmlTags to decide which nested tags count as
 * misplaced. ValidateRulesetProperty and ValidateRuleConfiguration then check an XRuleset's
 * attributes and rules, the latter passing each rule to the injected validation engine and writing
 * missing and invalid names back onto the rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;
namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// Import Validation ********************************
    /// </summary>
    internal class XRulesetContentValidator
    {
        #region Private

        /// <summary>
        /// Validation engine from the constructor; only ValidateRuleConfiguration uses it, calling
        /// ValidateRule once per rule.
        /// </summary>
        private IValidationEngine m_RuleEngine;

        #endregion // Private

        #region Constants
        /// <summary>
        /// The whole tag vocabulary of the import format. GetElement removes the expected and
        /// ignored tags from this list, and any remaining name met among children is reported as
        /// misplaced, whereas names absent from this list are searched through.
        /// </summary>
        private readonly string[] m_AllXmlTags = new[]
            {
                "RuleSets", 
                "RuleSet",
                "Property",
                "PropertyAttribute",
                "Rules",
                "Rule",
                "RuleAttribute",
                "AdditionalProperties",
                "AdditionalProperty",
                "AdditionalPropertyAttribute"            
            };
        #endregion // Constants

        #region Constructor
        /// <summary>
        /// initialises all the neccessary instances
        /// </summary>
        /// <param name="ruleEngine"></param>
        public XRulesetContentValidator(IValidationEngine ruleEngine)
        {
            m_RuleEngine = ruleEngine;
        }
        #endregion // Constructor

        #region Public Methods

        #region GetRuleset

        /// <summary>
        /// gets the the ruleset from xml
        /// </summary>
        /// <param name="rootElement"></param>
        /// <returns></returns>
        internal List<RulesetImportInformation> GetRuleset(XElement rootElement)
        {
            // Returned on every path, so on failure callers get the entries gathered so far with
            // the error entry last.
            List<RulesetImportInformation> finalInformation = new List<RulesetImportInformation>();
            if (rootElement == null)
            {
                // A null root gives an empty list, the only case in which no entry at all is
                // returned.
                return finalInformation;
            }
            //check if rulesets is present
            if (!IsRulesetsTagPresent(rootElement, ref finalInformation))
            {
                // The list then holds a single MissingXmlTag entry pointing at the root.
                return finalInformation;
            }

            // Entry 0 is the RuleSets element found above; it carries no XRuleset.
            RulesetImportInformation rulesetTag = finalInformation.FirstOrDefault();
            // IsRulesetTagPresent appends one entry per RuleSet, or an error entry, after that
            // first entry.
            if (!IsRulesetTagPresent(rulesetTag.ElementInformation.Element, ref finalInformation))
            {
                return finalInformation;
            }

            // Entries without an XRuleset, such as the leading RuleSets entry, are skipped. The
            // loop is reached only when every ruleset name passed, and the first ruleset lacking
            // exactly one Rules element stops it; that failure is written onto its XRuleset, not
            // added as a new entry.
            foreach (RulesetImportInformation info in finalInformation)
            {
                RulesetImportInformation elementInfo = info;
                if (elementInfo.XRuleset != null && !IsRulesTagPresent(elementInfo.ElementInformation.Element, elementInfo))
                {
                    break;
                }
            }
            return finalInformation;
        }
        #endregion // GetRuleset

        #region GetElement

        /// <summary>
        /// tries to fetch the children element and assigns relevant schema information
        /// </summary>
        /// <param name="xElement"></param>
        /// <param name="expectedTag"></param>
        /// <param name="outputElements"></param>
        /// <param name="errorSchemaStatusIfEncountered"></param>
        /// <param name="isRoot"></param>
        /// <param name="tagToIgnore"></param>
        internal void GetElement(XElement xElement, string expectedTag, ref List<ElementInformation> outputElements, SchemaStatus errorSchemaStatusIfEncountered, bool isRoot = false, params string[] tagToIgnore)
        {
            if (xElement == null)
            {
                throw new ArgumentNullException("xElement");
            }

            // An empty expected tag is rejected the same way as null.
            if (String.IsNullOrEmpty(expectedTag))
            {
                throw new ArgumentNullException("expectedTag");
            }

            List<string> unknownTags;
            // The expected tag always joins the ignore set so it is never treated as unknown.
            // Example: expected "Rules" with tagToIgnore {"Property"} gives {"Property", "Rules"}.
            if (tagToIgnore.Length == 0)
            {
                tagToIgnore = new[] { expectedTag };
            }
            else
            {
                //combines both expected tag and ignore tag since at the end we need to skip or ignore every thing that has 
                //nothing to do with our expected element
                List<string> tempList = tagToIgnore.ToList();
                tempList.Add(expectedTag);
                tagToIgnore = tempList.Distinct().ToArray();
            }
            // Example: expected "RuleSet" with nothing ignored leaves the other nine known tags as
            // unknown.
            unknownTags = m_AllXmlTags.Where<string>(x => !tagToIgnore.Contains(x)).ToList();
            // A match is recorded with Success and its children are not searched, so a matching
            // element nested inside another match is never collected.
            if (xElement.Name == expectedTag)
            {
                SchemaValidationInformation schemaInformation = new SchemaValidationInformation
                                                                    {
                                                                        SchemaStatus = SchemaStatus.Success,
                                                                        ErrorMessage = string.Empty
                                                                    };
                schemaInformation.AddLineInfo(GetXmlLineInfo(xElement));

                outputElements.Add(new ElementInformation()
                                       {
                                           Element = xElement,
                                           SchemaInformation = schemaInformation
                });
            }
            else
            {
                if (isRoot)
                {
                    // For the root check only the element itself is compared; a differently named
                    // root adds nothing, which the caller reads as a missing tag.
                    return;
                }
                foreach (XElement element in xElement.Elements())
                {
                    string elementName = element.Name.ToString();
                    // A known but misplaced tag is added with the caller's error status, and the
                    // return stops scanning its later siblings at this level; entries already
                    // added, successes included, stay in the list.
                    if (unknownTags.Contains(elementName))
                    {
                        SchemaValidationInformation schemaInformation = new SchemaValidationInformation
                         {
                             SchemaStatus = errorSchemaStatusIfEncountered,
                             ErrorMessage = string.Empty
                         };
                        schemaInformation.AddLineInfo(GetXmlLineInfo(element));
                        outputElements.Add(new ElementInformation()
                        {
                            Element = element, SchemaInformation = schemaInformation
                        });
                        return;
                    }
                    // Elements named outside the vocabulary are searched, while ignored tags other
                    // than the expected one are skipped with their whole subtree. Example: with
                    // ignore set {Property, Rules}, a Property child is skipped, a Rules child is
                    // recorded, and an unlisted wrapper element is descended into.
                    if (elementName == expectedTag || !tagToIgnore.Contains(elementName))
                    {
                        // The merged ignore array is passed down; merging it again is harmless
                        // because Distinct drops the repeated expected tag.
                        GetElement(element, expectedTag, ref outputElements, errorSchemaStatusIfEncountered, isRoot: false, tagToIgnore: tagToIgnore);
                    }
                }
            }
        }
        #endregion // GetElement
        #region ValidateRulesetProperty

        /// <summary>
        /// checks the attribute values of a ruleset
        /// </summary>
        /// <param name="xRuleset"></param>
        internal void ValidateRulesetProperty(XRuleset xRuleset)
        {
            if (xRuleset == null)
            {
                throw new ArgumentNullException("xRuleset");
            }
            // All three must be present, but only Author and Version values are checked below, so
            // Comment only needs to exist.
            List<string> attributesList = new List<string> { "Author", "Version", "Comment" };
            Dictionary<string, string> rulesetCollection = xRuleset.RulesetAttributes;
            List<string> missingAttributes = new List<string>();
            List<string> invalidProperties = new List<string>();
            foreach (string attributeName in attributesList)
            {
                if (!rulesetCollection.ContainsKey(attributeName))
                {
                    missingAttributes.Add(attributeName);
                }
            }
            // Called even when nothing is missing, with an empty list.
            xRuleset.SetMissingAttributes(missingAttributes);
            // Keys other than Author and Version fall through the switch unchecked. Example:
            // attributes {Author, Comment} with an Author value that AuthorValidator rejects give
            // missing [Version] and invalid [Author].
            foreach (KeyValuePair<string, string> property in rulesetCollection)
            {
                switch (property.Key)
                {
                    case "Author":

                        AuthorValidator authorValidator = new AuthorValidator();
                        if (!authorValidator.IsValid(property.Value))
                        {
                            invalidProperties.Add(property.Key);
                        }
                        break;

                    case "Version":

                        VersionValidator versionValidator = new VersionValidator();
                        if (!versionValidator.IsValid(property.Value))
                        {
                            invalidProperties.Add(property.Key);

                        }
                        break;

                }
            }
            xRuleset.SetInvalidValueAttributes(invalidProperties);

        }
        #endregion // ValidateRulesetProperty
        #region ValidateRuleConfiguration

        /// <summary>
        /// validates rule configuration by checking the dll counter part
        /// </summary>
        /// <param name="xRuleset"></param>
        internal void ValidateRuleConfiguration(XRuleset xRuleset)
        {
            if (xRuleset == null)
            {
                throw new ArgumentNullException("xRuleset");
            }
            //rule configuration
            foreach (XRule xRule in xRuleset.Rules)
            {
                // The first rule that failed schema checks marks the whole ruleset
                // InvalidProperties and ends the method; later rules are not sent to the engine,
                // while earlier ones were already updated.
                if (!xRule.IsSchemaValid)
                {
                    xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.InvalidProperties;
                    return;
                }
                // Values are typed as object so that the list of additional property dictionaries
                // can share this map with plain string attributes.
                IDictionary<string, object> ruleProperties = xRule.RuleAttributes.ToDictionary(x => x.Key, y => y.Value as object);
                if (xRule.AdditionalProperties.Any())
                {
                    // Each additional property becomes one dictionary of its attributes, and the
                    // list goes under the key "AdditionalProperties".
                    List<Dictionary<string, object>> additionalProperties = xRule.AdditionalProperties.Select(xAttribute =>
                        xAttribute.AdditionalPropertyAttributes.ToDictionary(x => x.Key, y => y.Value as Object)).ToList();
                    ruleProperties.Add("AdditionalProperties", additionalProperties);
                }
                // The result reports rule-level and attribute-level problems separately;
                // rule-level ones are applied here, attribute-level ones in
                // ValidateAdditionalPropertyConfiguration.
                ValidationResult validationResult = m_RuleEngine.ValidateRule(ruleProperties, true);
                if (validationResult.InvalidKeys.Any())
                {
                    foreach (string invalidKey in validationResult.InvalidKeys)
                    {
                        // Keys flagged as invalid are dropped so ModifyRuleAttributes below does
                        // not write them back.
                        ruleProperties.Remove(invalidKey);
                    }
                }
                if (validationResult.InvalidProperties.Any())
                {
                    // Distinct keeps each invalid name once even if the engine lists it more than
                    // once.
                    xRule.SetInvalidValueAttributes(validationResult.InvalidProperties.Distinct().ToList());
                }

                if (validationResult.MissingProperties.Any())
                {
                    xRule.SetMissingAttributes(validationResult.MissingProperties.ToList());
                }
                // The rule's attributes are replaced by the remaining entries, each converted with
                // ToString.
                xRule.ModifyRuleAttributes(ruleProperties.ToDictionary(x => x.Key, y => y.Value.ToString()));
                // Runs after the rule-level updates and uses the same engine result.
                this.ValidateAdditionalPropertyConfiguration(xRule, validationResult);
            }
        }

        /// <summary>
        /// Applies the attribute-level findings to the first additional property of the rule only,
        /// so with several additional properties all findings land on that first one; rules without
        /// additional properties are left as they are. Invalid keys are removed from the collection
        /// AdditionalPropertyAttributes returns, invalid values are recorded once each, and missing
        /// names are recorded as given.
        /// </summary>
        private void ValidateAdditionalPropertyConfiguration(XRule xRule, ValidationResult validationResult)
        {
            if (!xRule.AdditionalProperties.Any())
            {
                return;
            }
            XAdditionalProperty xAdditionalProperty = xRule.AdditionalProperties.First();
            var additionalProperties = xAdditionalProperty.AdditionalPropertyAttributes;
            if (validationResult.InvalidAttributeKeys.Any())
            {
                foreach (string invalidKey in validationResult.InvalidAttributeKeys)
                {
                    additionalProperties.Remove(invalidKey);
                }
            }

            if (validationResult.InvalidAttributeProperties.Any())
            {
                xAdditionalProperty.SetInvalidValueAttributes(validationResult.InvalidAttributeProperties.Distinct().ToList());
            }

            if (validationResult.MissingAttributeProperties.Any())
            {
                xAdditionalProperty.SetMissingAttributes(validationResult.MissingAttributeProperties.ToList());
            }
        }
        #endregion // ValidateRuleConfiguration

        #endregion // Public Methods

        #region Private Methods

        #region IsRulesetsTagPresent

        /// <summary>
        /// first method which runs when a xml is checked for imports
        /// it validates the presence of rulesets tag which are a must have for all our rulesets
        /// the result has to be a list of one
        /// if everything looks good then only we initialize a Ruleset instance
        /// </summary>
        /// <returns>returns a bool indicating rule result</returns>
        private bool IsRulesetsTagPresent(XElement rootElement, ref List<RulesetImportInformation>  xRulesetCollection)
        {
            List<ElementInformation> rulesets = new List<ElementInformation>();
            // isRoot limits the check to the root itself, so a RuleSets element nested deeper is
            // not found.
            GetElement(rootElement, "RuleSets", ref rulesets, SchemaStatus.MissingXmlTag, isRoot:true);
            if (rulesets.Count == 0)
            {
                // Failure entry: the root element with MissingXmlTag and its line info, and no
                // XRuleset.
                SchemaValidationInformation schemaInformation = new SchemaValidationInformation
                                                                    {
                                                                        SchemaStatus = SchemaStatus.MissingXmlTag,
                                                                        ErrorMessage = string.Empty
                };
                schemaInformation.AddLineInfo(GetXmlLineInfo(rootElement));

                ElementInformation info = new ElementInformation()
                                              {
                                                  Element = rootElement, SchemaInformation = schemaInformation
                                              };
                xRulesetCollection.Add(new RulesetImportInformation()
                                           {
                                               ElementInformation = info, 
                                               XRuleset = null
                });
                return false;
            }

            // The root check can return at most one element, so this entry is the root itself with
            // Success.
            xRulesetCollection.Add(new RulesetImportInformation()
                                       {
                                           ElementInformation = rulesets.FirstOrDefault(),
                                           XRuleset = null
                                       });
            return true;
        }
        #endregion // IsRulesetsTagPresent
        #region IsRulesetTagPresent

        /// <summary>
        /// validates presence of "Ruleset" tag
        /// </summary>
        /// <param name="rulesetsTag"></param>
        /// <param name="xRulesetCollection"></param>
        /// <returns></returns>
        private bool IsRulesetTagPresent(XElement rulesetsTag, ref List<RulesetImportInformation> xRulesetCollection)
        {
            List<ElementInformation> rulesetNameAttributes = new List<ElementInformation>();
            // Other known tags directly under RuleSets, such as Rules, come back with
            // MissingXmlTag.
            GetElement(rulesetsTag, "RuleSet", ref rulesetNameAttributes, SchemaStatus.MissingXmlTag);
            if (rulesetNameAttributes.Count == 0)
            {
                // With no RuleSet found, the RuleSets element itself is recorded as missing a tag,
                // so the check below fails.
                SchemaValidationInformation schema = new SchemaValidationInformation()
                                                         {
                                                             SchemaStatus = SchemaStatus.MissingXmlTag
                                                         };
                schema.AddLineInfo(GetXmlLineInfo(rulesetsTag));
                rulesetNameAttributes.Add(new ElementInformation()
                                              {
                                                  Element = rulesetsTag,
                                                  SchemaInformation = schema
                                              });
            }

            // Only the first failing entry is added, and no XRuleset is created for any ruleset in
            // this case, not even for valid ones found before the error.
            if (rulesetNameAttributes.Any(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Success))
            {
                xRulesetCollection.Add(new RulesetImportInformation()
                {
                    ElementInformation = rulesetNameAttributes.FirstOrDefault(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Success),
                    XRuleset = null
                });
                return false;
            }
            //create xRuleset
            foreach (ElementInformation rulesetElementInformation in rulesetNameAttributes)
            {
                XRuleset currentRuleset;
                XElement rulesetElement = rulesetElementInformation.Element;
                // Every ruleset reaching here gets an XRuleset, even with a bad name, so the
                // caller can read the error status on it.
                bool breakExecution = this.ValidateRulesetTag(rulesetElement, out currentRuleset);
                xRulesetCollection.Add(new RulesetImportInformation()
                               {
                                   ElementInformation = rulesetElementInformation,
                                   XRuleset = currentRuleset //one and only element so that we keep the lineinfo intact
                               });
                // breakExecution is true when the name is valid, so false means the name check
                // failed; the loop stops there and later rulesets get no entry.
                if (!breakExecution)
                {
                    //cannot go further
                    return false;
                }
            }

            // Reached only when every ruleset name passed, and the list then holds at least one
            // entry.
            return rulesetNameAttributes.Count > 0;
        }
        #endregion // IsRulesetTagPresent
        #region RulesTag
        /// <summary>
        /// validates presence of all tags that are rule teg ignoring the properties tag
        /// </summary>
        /// <param name="rulesetTag"></param>
        /// <param name="xRulesetInformation"></param>
        /// <returns></returns>
        private bool IsRulesTagPresent(XElement rulesetTag, RulesetImportInformation xRulesetInformation)
        {
            List<ElementInformation> rules = new List<ElementInformation>();
            // Property siblings of Rules are skipped with their subtrees; any other known tag
            // under RuleSet counts as invalid.
            string[] tagToIgnore = { "Property" };
            GetElement(rulesetTag, "Rules", ref rules, SchemaStatus.InvalidXmlTag, tagToIgnore:tagToIgnore);
            // The failure goes onto the XRuleset: status InvalidXmlTag plus the line info of the
            // first offending element.
            if (rules.Where(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Success).ToList().Count > 0)
            {
                xRulesetInformation.XRuleset.SchemaInformation.SchemaStatus = SchemaStatus.InvalidXmlTag;
                xRulesetInformation.XRuleset.SchemaInformation.LineInfo.AddRange(rules.FirstOrDefault(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Success).SchemaInformation.LineInfo);
                return false;
            }
            List<ElementInformation> correctRuleKeys = rules.Where(x => x.SchemaInformation.SchemaStatus == SchemaStatus.Success).ToList();
            // Exactly one Rules element is required. Example: two Rules elements point the error
            // at the second one; none points it at the RuleSet element.
            if (correctRuleKeys.Count != 1)
            {
                xRulesetInformation.XRuleset.SchemaInformation.SchemaStatus = SchemaStatus.InvalidXmlTag;
                if (correctRuleKeys.Count > 1)
                {
                    // Skip(1).First() picks the second Rules element, the first duplicate.
                    xRulesetInformation.XRuleset.SchemaInformation.LineInfo.AddRange(correctRuleKeys.Where(x => x.SchemaInformation.SchemaStatus == SchemaStatus.Success).Skip(1).First().SchemaInformation.LineInfo);
                }
                else
                {
                    xRulesetInformation.XRuleset.SchemaInformation.LineInfo.AddRange(
                        new[] { this.GetXmlLineInfo(rulesetTag) }) ;
                }
                return false;
            }
            return true;
        }
        #endregion // RulesTag

        #region ValidateRulesetTag
        /// <summary>
        /// validates presence of ruleset
        /// name attribute in ruleset tag and assigns ruleset name
        /// </summary>
        /// <param name="rulesetElement"></param>
        /// <param name="xRuleset"></param>
        /// <returns></returns>
        private bool  ValidateRulesetTag(XElement rulesetElement, out XRuleset xRuleset)
        {   
            // Created before validation so a failed name still yields an object carrying the
            // element's line info.
            xRuleset = new XRuleset(GetXmlLineInfo(rulesetElement));
            SchemaValidationInformation schemaErrorInformation;
            string rulesetName;
            if (!this.IsRulesetNameAttributeValid(rulesetElement, out schemaErrorInformation, out rulesetName))
            {
                // Replaced by the error information from IsRulesetNameAttributeValid, holding the
                // status and the element's line info.
                xRuleset.SchemaInformation = schemaErrorInformation;
                return false ;
            }
            // On success the name is stored as the "Name" attribute and the status is replaced by
            // a fresh Success object without line info.
            xRuleset.SetRulesetAttribute("Name", rulesetName);
            xRuleset.SchemaInformation = new SchemaValidationInformation() {SchemaStatus = SchemaStatus.Success};
            return true;
        }
        #endregion // ValidateRulesetTag

        #region InvalidRulesetName

        /// <summary>
        /// Reports MissingRulesetName when the element has no Name attribute, InvalidRulesetName
        /// when NameValidator rejects its value, and Success otherwise; line info is added only in
        /// the two failure cases. rulesetName stays empty when the attribute is absent and keeps
        /// the rejected value when it is invalid.
        /// </summary>
        private bool IsRulesetNameAttributeValid(XElement rulesetElement, out SchemaValidationInformation schemaErrorInformation, out string rulesetName)
        {
            schemaErrorInformation = new SchemaValidationInformation();
            rulesetName = string.Empty;
            var xattr = rulesetElement.Attributes().FirstOrDefault(attribute => attribute.Name == "Name");
            if (xattr == null)
            {
                schemaErrorInformation.SchemaStatus = SchemaStatus.MissingRulesetName;
                schemaErrorInformation.AddLineInfo(GetXmlLineInfo(rulesetElement));
                return false;
            }

            rulesetName = xattr.Value;
            if (!IsRulesetNameValid(rulesetName))
            {
                schemaErrorInformation.SchemaStatus = SchemaStatus.InvalidRulesetName;
                schemaErrorInformation.AddLineInfo(GetXmlLineInfo(rulesetElement));
                return false;
            }
            schemaErrorInformation.SchemaStatus = SchemaStatus.Success;
            return true;
        }

        private bool IsRulesetNameValid(string rulesetName)
        {
            // A new NameValidator per call; its result alone decides between InvalidRulesetName
            // and success.
            NameValidator validator = new NameValidator();
            return validator.IsValid(rulesetName);
        }
        #endregion // InvalidRulesetName
        #region InvalidAttribute

        /// <summary>
        /// returns the line info based on the element provided.
        /// </summary>
        /// <param name="xElement"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        private XLineInfo GetXmlLineInfo(XElement xElement)
        {
            // Every line-info record in this class is built here from the element itself, so a
            // null element is rejected before XLineInfo is constructed.
            if (xElement == null)
            {
                throw new ArgumentNullException("xElement");
            }

            return new XLineInfo(xElement);
        }
        #endregion // InvalidAttribute

        #endregion //Private Methods
    }
}
