/*
 * Loads a ruleset XML file with line information and walks its tree into an XRuleset. LoadFile
 * checks the path, parses the file and reports failures through FileErrorInformation instead of
 * throwing. ProcessRulesetElement then reads the properties block and, only if the ruleset's
 * SchemaStatus is still Valid, the rules block, with each rule's additional properties. Every
 * lookup of child elements goes through the shared XRulesetContentValidator. Most failures set one
 * SchemaStatus on the ruleset, append the line info of the faulty element and end the current
 * pass, while rules added before the fault stay in the ruleset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport
{
    /// <summary>
    /// The Reader for XRuleset Files.
    /// Read the complete file, validates the Elements and Attributes and if at least one Element has an error - set in XRuleset new SchemaStatus. 
    /// </summary>
    internal class XRulesetFileReader
    {
        #region Properties
        /// <summary>
        /// Attribute names read from every key/value child (PropertyAttribute, RuleAttribute,
        /// AdditionalPropertyAttribute); Name is also the required name of Rule and
        /// AdditionalProperty elements.
        /// </summary>
        private const string Name = "Name";
        private const string Value = "Value";

        /// <summary>
        /// Single validator built in the constructor from the given rule engine; all child-element
        /// lookups in this class go through its GetElement.
        /// </summary>
        private readonly XRulesetContentValidator m_XRulesetContentValidator;
        #endregion Properties

        #region Init Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        public XRulesetFileReader(IValidationEngine ruleEngine)
        {
            m_XRulesetContentValidator = new XRulesetContentValidator(ruleEngine);
        }
        #endregion Init Methods

        #region Public Methods
        /// <summary>
        /// Loading XRuleset.
        /// </summary>
        /// <param name="path">Specifies the path to the ruleset that should be loaded.</param>
        /// <returns>Returns true if the file can be loaded, false if the file cannot be loaded.</returns>
        internal bool LoadFile(string path, out XElement fileContent,out FileErrorInformation fileErrorInformation)
        {
            fileErrorInformation = new FileErrorInformation();
            fileContent = null;

            // A null or empty path, or a path with no file behind it, is reported as FileNotExists
            // before any parse is tried.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                fileErrorInformation.FileLoadStatus = FileLoadStatus.FileNotExists;
                return false;
            }

            try
            {
                // The inner overload writes status and message through the same out parameter,
                // starting from FileExist and an empty message.
                var xFile = LoadFile(path, out fileErrorInformation);
                if (xFile == null)
                {
                    // Whatever status the inner load chose (InvalidFile, FileNotExists or
                    // LoadError) is replaced by LoadError here, while its ErrorMessage is kept.
                    fileErrorInformation.FileLoadStatus = FileLoadStatus.LoadError;
                    return false;
                }

                fileContent = xFile;
                return true;
            }
            catch (IOException ex)
            {
                // An IOException, such as the file being removed or locked after the Exists check,
                // is reported as FileNotExists with the exception message.
                fileErrorInformation.FileLoadStatus = FileLoadStatus.FileNotExists;
                fileErrorInformation.ErrorMessage = ex.Message;
                return false;
            }
            catch (NotSupportedException ex)
            {
                // NotSupportedException from the load becomes LoadError, keeping its message.
                fileErrorInformation.FileLoadStatus = FileLoadStatus.LoadError;
                fileErrorInformation.ErrorMessage = ex.Message;
                return false;
            }
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Function loads XML-file
        /// </summary>
        /// <param name="path">Specifies the path to the XML-file</param>
        /// <returns>Returns loaded file.If file is invalid then it returns null and ErrorInfo will contain error details.</returns>
        private XElement LoadFile(string path, out FileErrorInformation fileErrorInformation)
        {
            // Starting from FileExist with an empty message means a successful parse leaves
            // exactly these values for the caller.
            fileErrorInformation.FileLoadStatus = FileLoadStatus.FileExist;
            fileErrorInformation.ErrorMessage = string.Empty;

            try
            {
                // SetLineInfo keeps line and position on the loaded nodes, so faulty elements can
                // later be reported with their location.
                return XElement.Load(path, LoadOptions.SetLineInfo);
            }
            catch (XmlException ex)
            {
                // Malformed XML keeps the parser's message; the other catches below set a status
                // and leave the message empty.
                fileErrorInformation.FileLoadStatus = FileLoadStatus.InvalidFile;
                fileErrorInformation.ErrorMessage = ex.Message;
                return null;
            }
            catch (UriFormatException)
            {
                fileErrorInformation.FileLoadStatus = FileLoadStatus.FileNotExists;
                return null;
            }
            catch (System.NullReferenceException)
            {
                fileErrorInformation.FileLoadStatus = FileLoadStatus.LoadError;
                return null;
            }
            catch (System.FormatException)
            {
                fileErrorInformation.FileLoadStatus = FileLoadStatus.LoadError;
                return null;
            }


        }

        /// <summary>
        /// Fills xRuleset from the root element in two passes; rules are read only when
        /// SchemaStatus is Valid after the property pass, so a ruleset that enters with a non-Valid
        /// status gets no rules.
        /// </summary>
        internal void ProcessRulesetElement(XElement rulesetElement, XRuleset xRuleset)
        {
            ProcessPropertyInformation(rulesetElement, xRuleset);
            if (xRuleset.SchemaInformation.SchemaStatus != SchemaStatus.Valid)
                return;
            ProcessRulesInformation(rulesetElement, xRuleset);
        }

        /// <summary>
        /// Reads the PropertyAttribute children of the first Property or Rules element as
        /// Name/Value pairs into the ruleset attributes; finding no element at all means no
        /// properties and no error.
        /// </summary>
        private void ProcessPropertyInformation(XElement rulesetElement, XRuleset xRuleset)
        {
            var elementInformations = new List<ElementInformation>();
            m_XRulesetContentValidator.GetElement(rulesetElement, "Property", ref elementInformations, SchemaStatus.ErrorInPropertys);
            if (elementInformations.Count <= 0)
                return;

            // Invalid elements named Rules do not fail this pass, while any other invalid element
            // does; the line info copied belongs to the first invalid element of any name, so it
            // can be a Rules element's.
            if (elementInformations.Any(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid && x.Element.Name.ToString() != "Rules"))
            {
                xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.ErrorInPropertys;
                xRuleset.SchemaInformation.LineInfo.AddRange(elementInformations.FirstOrDefault(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid).SchemaInformation.LineInfo);
                return;
            }

            string[] possibilities = new string[] { "Rules", "Property" };
            // Picks the first element named Rules or Property in list order; if it carries
            // ErrorInPropertys the pass ends without changing the ruleset status.
            var propertyElement = elementInformations.FirstOrDefault(x => possibilities.Contains(x.Element.Name.ToString()));
            if (propertyElement.SchemaInformation.SchemaStatus == SchemaStatus.ErrorInPropertys)
                return;


            elementInformations.Clear();
            // This lookup passes Valid as its status argument, unlike the others; any non-Valid
            // result still fails the property pass.
            m_XRulesetContentValidator.GetElement(propertyElement.Element, "PropertyAttribute", ref elementInformations, SchemaStatus.Valid);
            if (elementInformations.Any(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid))
            {
                xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.ErrorInPropertys;
                xRuleset.SchemaInformation.LineInfo.AddRange(elementInformations.FirstOrDefault(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid).SchemaInformation.LineInfo);
                return;
            }


            foreach (var propertyAttribut in elementInformations)
            {
                var nameAttribute = GetAttribute(propertyAttribut.Element, Name);
                var valueAttribute = GetAttribute(propertyAttribut.Element, Value);

                // Both Name and Value must be present; the first pair missing either one ends the
                // pass, and pairs set before it stay on the ruleset.
                if (nameAttribute == null || valueAttribute == null)
                {
                    xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.ErrorInPropertys;
                    xRuleset.SchemaInformation.LineInfo.AddRange(propertyAttribut.SchemaInformation.LineInfo);
                    return;
                }
                xRuleset.SetRulesetAttribute(nameAttribute.Value, valueAttribute.Value);
            }
        }

        /// <summary>
        /// Takes the first valid Rules element, requires every Rule child to validate, then builds
        /// one XRule per child and adds it to the ruleset in order.
        /// </summary>
        private void ProcessRulesInformation(XElement rulesetElement, XRuleset xRuleset)
        {
            var elementInformations = new List<ElementInformation>();
            m_XRulesetContentValidator.GetElement(rulesetElement, "Rules", ref elementInformations, SchemaStatus.ErrorInRules, false, "Property");

            // Invalid Rules elements are skipped when a valid one exists; with two Rules elements,
            // the first invalid and the second valid, the second is read.
            var rulesElement = elementInformations.Where(x => x.SchemaInformation.SchemaStatus == SchemaStatus.Valid).Select(x => x.Element).FirstOrDefault();
            if (rulesElement == null)
            {
                xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.ErrorInRules;
                var faultyRulesLineInfo = elementInformations.Where(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid).Select(x => x.SchemaInformation.LineInfo).FirstOrDefault();
                // When the lookup returned no Rules element at all, the status is set but no line
                // info is added.
                if (faultyRulesLineInfo != null)
                    xRuleset.SchemaInformation.LineInfo.AddRange(faultyRulesLineInfo);
                return;
            }
            elementInformations.Clear();
            m_XRulesetContentValidator.GetElement(rulesElement, "Rule", ref elementInformations, SchemaStatus.InvalidRule);
            // All Rule children are validated before any is built, so one invalid Rule leaves the
            // ruleset with no rules from this block.
            if (elementInformations.Any(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid))
            {
                xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.InvalidRule;
                xRuleset.SchemaInformation.LineInfo.AddRange(elementInformations.FirstOrDefault(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid).SchemaInformation.LineInfo);
                return;
            }

            foreach (var rule in elementInformations)
            {
                var xRule = new XRule(new XLineInfo(rule.Element));

                var ruleName = GetAttribute(rule.Element, Name);
                var ruleType = GetAttribute(rule.Element, "Type");
                var ruleEnabled = GetAttribute(rule.Element, "Enabled");
                // Name, Type and Enabled are required; with three rules where the second lacks
                // Type, the first is already added, status becomes InvalidRule and the third is
                // never read.
                if (ruleName == null || ruleType == null || ruleEnabled == null)
                {
                    xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.InvalidRule;
                    xRuleset.SchemaInformation.LineInfo.AddRange(rule.SchemaInformation.LineInfo);
                    return;
                }

                var ruleAttributeInformations = new List<ElementInformation>();
                m_XRulesetContentValidator.GetElement(rule.Element, "RuleAttribute", ref ruleAttributeInformations, SchemaStatus.InvalidRule, false, "AdditionalProperties");

                // The statuses returned for these pairs are not checked; a pair missing Name or
                // Value stops the whole rules pass, and the current rule is not added.
                foreach (var ruleAttribute in ruleAttributeInformations)
                {
                    var nameAttribute = GetAttribute(ruleAttribute.Element, Name);
                    var valueAttribute = GetAttribute(ruleAttribute.Element, Value);
                    if (nameAttribute == null || valueAttribute == null)
                    {
                        xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.InvalidRule;
                        xRuleset.SchemaInformation.LineInfo.AddRange(ruleAttribute.SchemaInformation.LineInfo);
                        return;
                    }
                    xRule.SetRuleAttribute(nameAttribute.Value, valueAttribute.Value);
                }

                // The three required attributes are applied after the RuleAttribute pairs, passed
                // as whole XAttribute objects.
                xRule.SetRuleAttribute(ruleName);
                xRule.SetRuleAttribute(ruleType);
                xRule.SetRuleAttribute(ruleEnabled);

                // Errors found in the additional properties only set the ruleset status; this rule
                // is still added and the loop goes on with the next Rule.
                ProcessAdditionalPropertiesInformation(rule.Element, xRuleset, xRule);
                xRuleset.AddRule(xRule);
            }
        }

        /// <summary>
        /// Reads the AdditionalProperties block of one rule and turns its first AdditionalProperty
        /// into an XAdditionalProperty attached to xRule.
        /// </summary>
        private void ProcessAdditionalPropertiesInformation(XElement ruleElement, XRuleset xRuleset, XRule xRule)
        {
            var elementInformations = new List<ElementInformation>();
            m_XRulesetContentValidator.GetElement(ruleElement, "AdditionalProperties", ref elementInformations, SchemaStatus.ErrorInAdditionalProperties, false, "RuleAttribute");
            if (elementInformations.Any(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid))
            {
                xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.ErrorInAdditionalProperties;
                xRuleset.SchemaInformation.LineInfo.AddRange(elementInformations.FirstOrDefault(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid).SchemaInformation.LineInfo);
                return;
            }
            // A null Element leaves the rule without filters and sets no error.
            var additionalPropertiesElement = elementInformations.FirstOrDefault().Element;
            if (additionalPropertiesElement == null)
                return;


            elementInformations.Clear();
            // Every AdditionalProperty child must validate, even though only the first is used
            // below.
            m_XRulesetContentValidator.GetElement(additionalPropertiesElement, "AdditionalProperty", ref elementInformations, SchemaStatus.InvalidRuleFilter);
            if (elementInformations.Any(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid))
            {
                xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.InvalidRuleFilter;
                xRuleset.SchemaInformation.LineInfo.AddRange(elementInformations.FirstOrDefault(x => x.SchemaInformation.SchemaStatus != SchemaStatus.Valid).SchemaInformation.LineInfo);
                return;
            }

            // Take(1) means a second or later AdditionalProperty is validated but never read.
            foreach (var ruleFilter in elementInformations.Take(1))
            {
                var xAdditionalProperty = new XAdditionalProperty(new XLineInfo(ruleFilter.Element));

                var ruleFilterName = GetAttribute(ruleFilter.Element, Name);
                if (ruleFilterName == null)
                {
                    xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.InvalidRuleFilter;
                    xRuleset.SchemaInformation.LineInfo.AddRange(ruleFilter.SchemaInformation.LineInfo);
                    return;
                }
                // The filter's own name is stored under the fixed key AdditionalProperty before
                // its Name/Value pairs.
                xAdditionalProperty.SetAdditionalPropertyAttribute("AdditionalProperty", ruleFilterName.Value);

                var ruleFilterInformations = new List<ElementInformation>();
                // The statuses returned for these pairs are not checked; only a missing Name or
                // Value below fails the filter, with InvalidRuleFilter.
                m_XRulesetContentValidator.GetElement(ruleFilter.Element, "AdditionalPropertyAttribute", ref ruleFilterInformations, SchemaStatus.InvalidRule);

                foreach (var ruleFilterAttribute in ruleFilterInformations)
                {
                    var nameAttribute = GetAttribute(ruleFilterAttribute.Element, Name);
                    var valueAttribute = GetAttribute(ruleFilterAttribute.Element, Value);
                    if (nameAttribute == null || valueAttribute == null)
                    {
                        xRuleset.SchemaInformation.SchemaStatus = SchemaStatus.InvalidRuleFilter;
                        xRuleset.SchemaInformation.LineInfo.AddRange(ruleFilterAttribute.SchemaInformation.LineInfo);
                        return;
                    }
                    xAdditionalProperty.SetAdditionalPropertyAttribute(nameAttribute.Value, valueAttribute.Value);
                }

                // The filter is attached only after all its pairs were read, so a failure above
                // leaves the rule without it.
                xRule.AddRuleFilterAttributes(xAdditionalProperty);
            }
        }

        /// <summary>
        /// Returns the first attribute whose name equals attributeName, which converts to an XName
        /// with no namespace, or null when absent; callers treat null as a schema error.
        /// </summary>
        private XAttribute GetAttribute(XElement xElement, string attributeName)
        {
            return xElement.Attributes().FirstOrDefault(attribute => attribute.Name == attributeName);
        }
        #endregion Private Methods
    }
}
