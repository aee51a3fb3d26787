using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
using Siemens.Welrator.Testsuite.Common.Services.Naming;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.RulesConfiguration;
using Siemens.Welrator.Testsuite.Styleguide.Storage.Data.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL
{
    /// <summary>
    /// Utility class containing methods to convert data types
    /// </summary>
    internal static class ConvertUtility
    {
        // Constants for XElement related to Styleguide rules
        private const string Attribute = "Attribute";

        /// <summary>
        /// Key and Value apply only to the meta information format, which uses lowercase "key" and
        /// "value". Rule and additional property XML uses "Name" and "Value" instead.
        /// </summary>
        private const string Key = "key";

        private const string Value = "value";

        /// <summary>
        /// Method to convert list of StorageData elements to collection of DataAccess elements
        /// </summary>
        /// <param name="storageDataCollection"></param>
        /// <param name="cacheName"></param>
        /// <returns>List of DataAccess Elements</returns>
        internal static List<IRulesetDA> StorageDataToDaObjects(List<IStorageData> storageDataCollection, string cacheName)
        {
            var daList = new List<IRulesetDA>();
            foreach (var storageData in storageDataCollection)
            {
                var da = StorageDataToDaObject(storageData, cacheName);
                daList.Add(da);
            }

            return daList;
        }

        /// <summary>
        /// Method to convert StorageData element to collection DataAccess element
        /// </summary>
        /// <param name="storageData"></param>
        /// <param name="cacheName"></param>
        /// <returns>DataAccess Element</returns>
        private static IRulesetDA StorageDataToDaObject(IStorageData storageData, string cacheName)
        {
            if (storageData == null)
            {
                // A null entry is not skipped. It becomes a null item in the list built by
                // StorageDataToDaObjects.
                return null;
            }
            var scopesList = ConvertStorageDataToScopeDa(storageData.Scope, storageData.Id);
            // Attributes are copied into a new dictionary, so a repeated key in the storage
            // attributes throws ArgumentException. scopesList is null when the storage object has
            // no scope list.
            return new RulesetDA(storageData.ParentId, storageData.Id, storageData.Name, storageData.Attributes.ToDictionary(x => x.Key, x => x.Value), scopesList, storageData.IsReadOnly, cacheName);
        }

        /// <summary>
        /// Convert Storage List to DataAccess List
        /// </summary>
        /// <param name="storageObjects"></param>
        /// <param name="rulesetId"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        internal static List<IScopeDA> ConvertStorageDataToScopeDa(List<IBaseScopeStorageData> storageObjects, string rulesetId)
        {
            if (storageObjects == null)
            {
                // A null scope list yields null rather than an empty list, and that null is passed
                // on unchanged to RulesetDA.
                return null;
            }
            var scopeDaList = new List<IScopeDA>();
            foreach (var scope in storageObjects)
            {
                // Every entry must be an IScopeStorageData. Any other type, or a null entry,
                // aborts the whole conversion with ArgumentException.
                if (!(scope is Siemens.Welrator.Testsuite.Styleguide.Storage.Data.Internal.IScopeStorageData scopeStorage))
                {
                    throw new ArgumentException("StorageObject has incorrect scope data.");
                }

                // rulesetId ties each scope to its owning ruleset.
                var scopeDa = new ScopeDA(scopeStorage.Id, scopeStorage.Name, scopeStorage.Target, rulesetId);
                scopeDaList.Add(scopeDa);
            }

            return scopeDaList;
        }

        /// <summary>
        /// Method to convert collection of DataAccess elements to a list of DataAccess elements with a Cache friendly key-value structure
        /// </summary>
        /// <param name="daCollection"></param>
        /// <returns></returns>
        internal static Dictionary<string, IRulesetDA> DaObjectsToCacheCollection(List<IRulesetDA> daCollection)
        {
            if (daCollection == null)
            {
                throw new ArgumentNullException(nameof(daCollection));
            }

            var daCollectionAsDictionary = new Dictionary<string, IRulesetDA>();
            foreach (var rulesetDa in daCollection)
            {
                // Dictionary.Add throws ArgumentException on a repeated ruleset Id and
                // ArgumentNullException on a null Id, so ids must be unique and non-null.
                daCollectionAsDictionary.Add(rulesetDa.Id, rulesetDa);
            }

            return daCollectionAsDictionary;
        }

        /// <summary>
        /// Method to find the first child element with the given name whose attribute has the given value
        /// </summary>
        /// <param name="parentElement"></param>
        /// <param name="elementName"></param>
        /// <param name="attributeName"></param>
        /// <param name="attributeValue"></param>
        /// <returns>Matching child element or null</returns>
        private static XElement GetChildElementByAttribute(XElement parentElement, string elementName, string attributeName, string attributeValue)
        {
            // A null search value is mapped to an empty string. It then matches children whose
            // attribute is present but empty, and never children that lack the attribute, because
            // the string cast gives null for those.
            var expectedValue = attributeValue ?? string.Empty;
            // Only direct children are inspected, the comparison is ordinal and case-sensitive,
            // and the first match wins when several children share the value.
            return parentElement.Elements(elementName).FirstOrDefault(childElement => (string)childElement.Attribute(attributeName) == expectedValue);
        }

        /// <summary>
        /// Method to extract required XElement from parent XML Document
        /// </summary>
        /// <param name="parentXElement"></param>
        /// <param name="attributeName"></param>
        /// <returns>Selected XElement</returns>
        private static XElement GetChildXElement(XElement parentXElement, string attributeName)
        {
            return GetChildElementByAttribute(parentXElement, Attribute, Key, attributeName);
        }

        /// <summary>
        /// Method to set the value for property having its name in the input parameter in the metadata XML Attribute
        /// Format to store extra information related to a Ruleset
        /// </summary>
        /// <param name="metaAttributeInformation"></param>
        /// <param name="propertyToUpdate"></param>
        /// <param name="propertyValue"></param>
        /// <returns>Updated Attribute information string</returns>
        internal static string SetMetaInformation(string metaAttributeInformation, string propertyToUpdate, string propertyValue)
        {
            // validations
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException(nameof(metaAttributeInformation));
            }

            // Malformed XML makes Parse throw XmlException. For example, <Root><Attribute key="A"
            // value="1"/></Root> with property "A" and value "2" comes back re-serialized with
            // value="2".
            var metaXml = XElement.Parse(metaAttributeInformation);
            var propertyXml = GetChildXElement(metaXml, propertyToUpdate);
            if (propertyXml == null)
            {
                // A missing key is not an error. The original string is returned exactly as given,
                // without re-serialization.
                return metaAttributeInformation;
            }

            // The matched child must already have a value attribute, since nothing is created
            // here. A null propertyValue is rejected by XAttribute with ArgumentNullException.
            propertyXml.Attribute(Value).Value = propertyValue;
            return metaXml.ToString();
        }

        /// <summary>
        /// Method to extract meta information from the XML Attribute format from the storage to a Dictionary format
        /// </summary>
        /// <param name="metaAttributeInformation"></param>
        /// <returns>Dictionary containing the information extracted from the XML Attribute</returns>
        internal static Dictionary<string, string> GetMetaInformation(string metaAttributeInformation)
        {
            // validations
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException(nameof(metaAttributeInformation));
            }

            var metaXml = XElement.Parse(metaAttributeInformation);
            // Descendants walks every nested level, not only direct children, and each element
            // found must carry both key and value attributes. A repeated key makes ToDictionary
            // throw ArgumentException. For example, Attribute children with key="A" value="1" and
            // key="B" value="2" give {A: 1, B: 2}.
            return metaXml.Descendants().ToDictionary(childElement => childElement.Attribute(Key).Value, childElement => childElement.Attribute(Value).Value);
        }

        /// <summary>
        /// Method to take the XML Rule Element object and convert it to a list of RuleDa object
        /// <para>
        /// This is required when we use FileDA because FileDA will return XML object in its
        /// Format, but during the transition phase we require the equivalent DA objects
        /// which will contain all the information from the XML Rule Element
        /// </para>
        /// <para>
        /// This will be supported till we create all our own DAs
        /// </para>
        /// <para>
        /// The Rule Element object contains all the information like Rule ID and Rule attributes and Rule's Additional Property
        /// under the RuleDaName attribute. The idea is to take all this information and put it into the RuleDa object
        /// </para>
        /// </summary>
        /// <param name="rulesetElement"></param>
        /// <returns>RuleDa Object equivalent for the input XML Element</returns>
        public static List<IRuleDA> CreateRuleDaFromRulesetElement(XElement rulesetElement)
        {
            if (rulesetElement == null)
            {
                throw new ArgumentNullException(nameof(rulesetElement));
            }

            var rulesetElementObj = XmlUtility.CreateRulesetObject(rulesetElement);
            var ruleDaList = new List<IRuleDA>();
            foreach (var rulestElementObj in rulesetElementObj.RuleElements)
            {
                // ModifiedTime is taken from the XML, so timestamps survive the conversion.
                // Attributes are copied before additional properties.
                var ruleDa = new RuleDA(rulestElementObj.RuleId, rulestElementObj.ModifiedTime);
                foreach (var ruleAttribute in rulestElementObj.RuleAttributes)
                {
                    AddRuleAttributes(ref ruleDa, ruleAttribute);
                }

                foreach (var additionalProperty in rulestElementObj.AdditionalPropertyElements)
                {
                    ruleDa.AddAdditionalProperty(CreateAdditionalPropertyDaFromAdditionalPropertyObject(additionalProperty));
                }

                ruleDaList.Add(ruleDa);
            }

            return ruleDaList;
        }

        /// <summary>
        /// Method to take the XML Rule Element object and convert it to RuleDa object
        /// <para>
        /// This is required when we use FileDA because FileDA will return XML object in its
        /// Format, but during the transition phase we require the equivalent DA objects
        /// which will contain all the information from the XML Rule Element
        /// </para>
        /// <para>
        /// This will be supported till we create all our own DAs
        /// </para>
        /// <para>
        /// The Rule Element object contains all the information like Rule ID and Rule attributes and Rule's Additional Property
        /// under the RuleDaName attribute. The idea is to take all this information and put it into the RuleDa object
        /// </para>
        /// </summary>
        /// <param name="ruleElement"></param>
        /// <returns>RuleDa Object equivalent for the input XML Element</returns>
        public static IRuleDA CreateRuleDaFromRuleElement(XElement ruleElement)
        {
            if (ruleElement == null)
            {
                throw new ArgumentNullException(nameof(ruleElement));
            }

            var ruleElementObj = XmlUtility.CreateRuleObject(ruleElement);
            var ruleDa = new RuleDA(ruleElementObj.RuleId, ruleElementObj.ModifiedTime);
            foreach (var ruleAttribute in ruleElementObj.RuleAttributes)
            {
                AddRuleAttributes(ref ruleDa, ruleAttribute);
            }

            foreach (var additionalProperty in ruleElementObj.AdditionalPropertyElements)
            {
                ruleDa.AdditionalProperties.Add(CreateAdditionalPropertyDaFromAdditionalPropertyObject(additionalProperty));
            }

            return ruleDa;
        }

        /// <summary>
        /// This method takes the AdditionalProperty element object and
        /// converts it to to AdditionalPropDa DA object
        /// </summary>
        /// <param name="additionalPropertyElement"></param>
        /// <returns>AdditionalPropertyDA object</returns>
        public static IAdditionalPropertyDA CreateAdditionalPropertyDaFromAdditionalPropertyElement(XElement additionalPropertyElement)
        {
            if (additionalPropertyElement == null)
            {
                throw new ArgumentNullException(nameof(additionalPropertyElement));
            }

            var element = XmlUtility.CreateAdditionalPropertyObject(additionalPropertyElement);

            return CreateAdditionalPropertyDaFromAdditionalPropertyObject(element);
        }

        /// <summary>
        /// This method takes the Additional Property object and converts into AdditionalPropDA format object so that we can use it further
        /// in the ruleDa object when required
        /// </summary>
        /// <param name="additionalPropertyObject"></param>
        /// <returns>IAdditionalPropertyDA object</returns>
        private static IAdditionalPropertyDA CreateAdditionalPropertyDaFromAdditionalPropertyObject(AdditionalPropertyElement additionalPropertyObject)
        {
            var additionalProperty = new AdditionalPropertyDA(additionalPropertyObject.AdditionalPropertyId, additionalPropertyObject.ModifiedTime);
            foreach (var attribute in additionalPropertyObject.AdditionalPropertyAttributes)
            {
                additionalProperty.AddAdditionalPropertyAttribute(attribute.AttributeName, attribute.AttributeValue);
            }

            return additionalProperty;
        }

        /// <summary>
        /// This method takes the rule attribute(s) from the XML Rule Element Object and puts them
        /// into the RuleDA attribute(s), so that this information can be utilised by the caller
        /// to use the xml rule element
        /// </summary>
        /// <param name="ruleDa"></param>
        /// <param name="ruleAttribute"></param>
        private static void AddRuleAttributes(ref RuleDA ruleDa, RuleAttribute ruleAttribute)
        {
            ruleDa.AddRuleAttribute(ruleAttribute.AttributeName, ruleAttribute.AttributeValue);
        }

        /// <summary>
        /// Method to update the name and type attribute of an existing rule element in XML format.
        /// </summary>
        /// <param name="ruleElement"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        internal static void UpdateRuleXmlAttribute(XElement ruleElement, string propertyName, string propertyValue)
        {
            if (ruleElement == null)
            {
                throw new ArgumentNullException(nameof(ruleElement));
            }

            if (string.IsNullOrEmpty(propertyName?.Trim()))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            //update modified time attribute
            var modifyTime = ruleElement.Attribute("ModifiedTime");
            // ModifiedTime is refreshed before the property is written, for every property name
            // including ID. It is updated only when already present and never added. The value is
            // UTC ticks as a culture-independent decimal string, in 100-nanosecond units, so one
            // second later adds 10000000.
            modifyTime?.SetValue(DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // ID is an attribute on the rule element itself, not an Attribute child. The
            // comparison is case-sensitive, so "Id" takes the child path below. A rule without an
            // ID attribute is left unchanged.
            if (propertyName == "ID")
            {
                //rule id attribute is there in the root element
                var ruleIdElement = ruleElement.Attribute("ID");
                ruleIdElement?.SetValue(propertyValue);
                return;
            }

            // Other properties are Attribute children keyed by "Name", with the content in
            // "Value". A missing child is appended after the existing ones, and an existing one is
            // overwritten in place. XAttribute rejects a null value, so propertyValue must not be
            // null wherever a value is written.
            var propertyAttribute = GetChildElementByAttribute(ruleElement, Attribute, "Name", propertyName);
            if (propertyAttribute == null)
            {
                ruleElement.Add(new XElement(
                    Attribute,
                    new XAttribute("Name", propertyName),
                    new XAttribute("Value", propertyValue)));
            }
            else
            {
                propertyAttribute.Attribute("Value").SetValue(propertyValue);
            }
        }

        /// <summary>
        /// Updates the given attribute to the rule element
        /// </summary>
        /// <param name="rulesetDa"></param>
        /// <param name="propertyName"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <param name="ruleElement"></param>
        /// <param name="attributesToRemove"></param>
        /// <returns>RuleElement holding the updated attributes</returns>
        public static RuleElement UpdateRuleAttribute(IRulesetDA rulesetDa, string propertyName, string oldValue, string newValue, XElement ruleElement, out string[] attributesToRemove)
        {
            // A whitespace-only property name counts as missing.
            if (string.IsNullOrEmpty(propertyName?.Trim()))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            // attributesToRemove stays empty for every property other than Type.
            attributesToRemove = new string[0];
            // The returned RuleElement carries only the attributes written by this call, not the
            // full attribute set of the rule, and its RuleId stays unset.
            var rules = new RuleElement
            {
                RuleAttributes = new List<RuleAttribute>(), AdditionalPropertyElements = new List<AdditionalPropertyElement>()
            };
            switch (propertyName)
            {
                // rulesetDa is read only for a Name change.
                case "Name":
                    {
                        // Since update the name, we have to make sure the new name is unique to the full list of ruleset
                        var nameList = rulesetDa.Rules.Select(x => x.Name).ToList();
                        // The current name of the rule is taken out once, so keeping or
                        // re-entering the same name is not a clash with itself. List.Remove drops
                        // only the first occurrence, so if two rules already share oldValue, the
                        // other one still counts.
                        if (nameList.Contains(oldValue))
                        {
                            nameList.Remove(oldValue);
                        }

                        // A null or empty new name skips the uniqueness check.
                        if (!string.IsNullOrEmpty(newValue))
                        {
                            // If name is not unique, give it a unique one
                            if (!NameProvider.IsUniqueName(newValue, nameList))
                            {
                                // The adjusted name, not the requested one, is what gets written
                                // and returned.
                                newValue = NameProvider.GiveUniqueName(newValue, "_", nameList);
                            }
                        }

                        break;
                    }

                case "Type":
                    {
                        // The attributes tied to the old type are removed from ruleElement first,
                        // and their names are handed back through attributesToRemove. The
                        // RuleElement for the new type then replaces the empty one, so its
                        // dependency attributes are written too.
                        attributesToRemove = StyleguideRule.GetObject.RemoveAttributeDependency(oldValue, null, ruleElement);
                        rules = StyleguideRule.GetObject.AddAttributeDependency(newValue);

                        break;
                    }
            }

            // Update the Rule Element and Rule object with new value
            rules.RuleAttributes.Add(new RuleAttribute { AttributeName = propertyName, AttributeValue = newValue });

            // The changed property was appended last, so it is written after any dependency
            // attributes of a new type. Each write goes through UpdateRuleXmlAttribute, which
            // refreshes ModifiedTime and throws on a null ruleElement.
            foreach (var attribute in rules.RuleAttributes)
            {
                UpdateRuleXmlAttribute(ruleElement, attribute.AttributeName, attribute.AttributeValue);
            }
            return rules;
        }

        /// <summary>
        /// Method to remove the given ruleAttribute from the ruleelement
        /// </summary>
        /// <param name="ruleElement"></param>
        /// <param name="propertyName"></param>
        internal static void DeleteRuleXmlAttribute(ref XElement ruleElement, string propertyName)
        {
            if (ruleElement == null)
            {
                throw new ArgumentNullException(nameof(ruleElement));
            }

            if (string.IsNullOrEmpty(propertyName?.Trim()))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            // Only the first direct Attribute child with this name is removed, and ModifiedTime is
            // left unchanged. Values stored as XML attributes, such as ID, are not reached here. A
            // missing child is a silent no-op.
            var propertyAttribute = GetChildElementByAttribute(ruleElement, Attribute, "Name", propertyName);

            propertyAttribute?.Remove();
        }

        /// <summary>
        /// Method to find the rule element in the ruleset element and replace it with new rule element
        /// </summary>
        /// <param name="rulesetElement"></param>
        /// <param name="ruleElement"></param>
        /// <param name="ruleElementId"></param>
        internal static void ReplaceRuleElement(XElement rulesetElement, XElement ruleElement, string ruleElementId)
        {
            if (rulesetElement == null)
            {
                throw new ArgumentNullException(nameof(rulesetElement));
            }

            if (ruleElement == null)
            {
                throw new ArgumentNullException(nameof(ruleElement));
            }

            if (string.IsNullOrEmpty(ruleElementId))
            {
                throw new ArgumentNullException(nameof(ruleElementId));
            }

            // Rules are matched on their "ID" attribute, while additional properties are matched
            // on "Id". The lookup is case-sensitive and takes the first direct child that matches.
            var existingRuleElement = GetChildElementByAttribute(rulesetElement, "Rule", "ID", ruleElementId);
            // No existing rule with that id means the new element is appended at the end, so this
            // method also acts as an insert. When a rule is found, the new element is placed right
            // after it and only then is the old one removed, which keeps the rule at its original
            // position in the ruleset.
            if (existingRuleElement == null)
            {
                rulesetElement.Add(ruleElement);
                return;
            }

            // Add the ruleElement next to the replaced element
            existingRuleElement.AddAfterSelf(ruleElement);

            // Remove the old element
            existingRuleElement.Remove();
        }

        /// <summary>
        /// Method to remove a rule element from the Ruleset element
        /// </summary>
        /// <param name="rulesetElement"></param>
        /// <param name="ruleElementId"></param>
        internal static void RemoveRuleElement(XElement rulesetElement, string ruleElementId)
        {
            if (rulesetElement == null)
            {
                throw new ArgumentNullException(nameof(rulesetElement));
            }

            if (string.IsNullOrEmpty(ruleElementId?.Trim()))
            {
                throw new ArgumentNullException(nameof(ruleElementId));
            }

            // A missing rule is a silent no-op, and only the first rule with the id is removed.
            var existingRuleElement = GetChildElementByAttribute(rulesetElement, "Rule", "ID", ruleElementId);
            existingRuleElement?.Remove();
        }

        /// <summary>
        /// This method takes the propertyName and propertyValue and based on the additionalPropertyId, it modifies
        /// the object as required
        /// </summary>
        /// <param name="additionalPropertyId"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <param name="ruleElement"></param>
        public static void UpdateAdditionalPropertyAttributeInRuleElement(string additionalPropertyId, string propertyName, string propertyValue, XElement ruleElement)
        {
            if (string.IsNullOrEmpty(additionalPropertyId?.Trim()))
            {
                throw new ArgumentNullException(nameof(additionalPropertyId));
            }

            if (ruleElement == null)
            {
                throw new ArgumentNullException(nameof(ruleElement));
            }

            // additionalPropertyId must name an existing AdditionalProperty child of ruleElement,
            // because the result is used directly below.
            var additionalPropertyElement = GetAdditionalPropertyElementFromRuleElement(ruleElement, additionalPropertyId);

            // Find the attribute given by name
            var attribute = GetChildElementByAttribute(additionalPropertyElement, Attribute, "Name", propertyName);

            // Update the Time
            var modifyTime = additionalPropertyElement.Attribute("ModifiedTime");
            // Only the ModifiedTime of the additional property is refreshed. The enclosing rule
            // keeps its timestamp.
            modifyTime?.SetValue(DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // The layout matches rule attributes: a missing name is appended, an existing Value is
            // overwritten, and a null propertyValue is rejected by XAttribute.
            if (attribute == null)
            {
                additionalPropertyElement.Add(new XElement(
                    Attribute,
                    new XAttribute("Name", propertyName),
                    new XAttribute("Value", propertyValue)));
            }
            else
            {
                attribute.Attribute("Value").SetValue(propertyValue);
            }
        }

        /// <summary>
        /// This method removes the given additional property element from rule element.
        /// </summary>
        /// <param name="ruleElement"></param>
        /// <param name="additionalPropertyElementId"></param>
        internal static void RemoveAdditionalPropertyElement(XElement ruleElement, string additionalPropertyElementId)
        {
            if (ruleElement == null)
            {
                throw new ArgumentNullException(nameof(ruleElement));
            }

            if (string.IsNullOrEmpty(additionalPropertyElementId?.Trim()))
            {
                throw new ArgumentNullException(nameof(additionalPropertyElementId));
            }

            // Additional properties are matched on "Id", not "ID". A missing one is a silent
            // no-op.
            var addPropElementToRemove = GetChildElementByAttribute(ruleElement, "AdditionalProperty", "Id", additionalPropertyElementId);
            addPropElementToRemove?.Remove();
        }

        /// <summary>
        /// This method takes the rule element and adPropId and finds the corresponding adProp element which
        /// is found from the rule element
        /// </summary>
        /// <param name="ruleElement"></param>
        /// <param name="additionalPropertyDaId"></param>
        /// <returns>XElement</returns>
        internal static XElement GetAdditionalPropertyElementFromRuleElement(XElement ruleElement, string additionalPropertyDaId)
        {
            if (string.IsNullOrEmpty(additionalPropertyDaId?.Trim()))
            {
                throw new ArgumentNullException(nameof(additionalPropertyDaId));
            }

            if (ruleElement == null)
            {
                throw new ArgumentNullException(nameof(ruleElement));
            }

            // Returns null when no direct AdditionalProperty child carries the id.
            var additionalPropertyElement = GetChildElementByAttribute(ruleElement, "AdditionalProperty", "Id", additionalPropertyDaId);

            return additionalPropertyElement;
        }

        /// <summary>
        /// This method takes the ruleSetElement and returns the rule with given ruleId
        /// </summary>
        /// <param name="rulesetElement"></param>
        /// <param name="ruleId"></param>
        /// <returns>XElement</returns>
        internal static XElement GetRuleXElementFromRulesetXElement(XElement rulesetElement, string ruleId)
        {
            if (string.IsNullOrEmpty(ruleId?.Trim()))
            {
                throw new ArgumentNullException(nameof(ruleId));
            }

            if (rulesetElement == null)
            {
                throw new ArgumentNullException(nameof(rulesetElement));
            }

            var existingRuleElement = GetChildElementByAttribute(rulesetElement, "Rule", "ID", ruleId);
            // Unlike the other lookups in this class, a missing rule throws here instead of
            // returning null.
            if (existingRuleElement == null)
            {
                throw new InvalidOperationException("RuleElement cannot be null");
            }

            // The copy constructor returns a detached deep copy, so edits by the caller do not
            // reach the ruleset until the element is written back, for example through
            // ReplaceRuleElement.
            return new XElement(existingRuleElement);
        }

        /// <summary>
        /// Take a Rule Da Object as input and create a XML Rule Element. This is used to Update the Ruleset/Rule i.e this will be applied
        /// to Ruleset element.
        /// </summary>
        /// <param name="ruleDa"></param>
        /// <returns>Rule element</returns>
        public static XElement CreateRuleElementFromRuleDa(IRuleDA ruleDa)
        {
            if (ruleDa == null)
            {
                throw new ArgumentNullException(nameof(ruleDa));
            }
            // Create element from DA.
            var ruleElement = CreateRuleElementFromDa(ruleDa);
            // Create XML Element
            return XmlUtility.CreateRuleXmlElement(ruleElement);
        }

        /// <summary>
        /// Takes Rule Da samples and converts into RuleElement objects with all the required attributes and
        /// its values
        /// </summary>
        /// <param name="ruleDa"></param>
        /// <returns>RuleElement Object</returns>
        private static RuleElement CreateRuleElementFromDa(IRuleDA ruleDa)
        {
            // Id and ModifiedTime are carried over unchanged, and no fresh timestamp is set on
            // this path.
            var ruleElement = new RuleElement
            {
                RuleId = ruleDa.Id,
                ModifiedTime = ruleDa.ModifiedTime,
                RuleAttributes = new List<RuleAttribute>(),
                AdditionalPropertyElements = new List<AdditionalPropertyElement>()
            };

            // Name always comes first, ahead of the Attributes entries, which follow in dictionary
            // enumeration order. If Attributes also holds a "Name" key, both end up in the
            // RuleElement.
            ruleElement.RuleAttributes.Add(new RuleAttribute { AttributeName = "Name", AttributeValue = ruleDa.Name });

            foreach (var ruleDaAttribute in ruleDa.Attributes)
            {
                ruleElement.RuleAttributes.Add(new RuleAttribute { AttributeName = ruleDaAttribute.Key, AttributeValue = ruleDaAttribute.Value });
            }

            foreach (var adProp in ruleDa.AdditionalProperties)
            {
                var tmpAdProp = CreateAdditionalPropertyElementFromDa(adProp);

                // Add to ruleElement
                ruleElement.AdditionalPropertyElements.Add(tmpAdProp);
            }

            return ruleElement;
        }

        /// <summary>
        /// This method takes the additionalProperty DA object samples and converts into Additional Property Element Object
        /// i.e intermediate XML Object
        /// </summary>
        /// <param name="additionalPropertyDa"></param>
        /// <returns>AdditionalPropertyElement object</returns>
        private static AdditionalPropertyElement CreateAdditionalPropertyElementFromDa(IAdditionalPropertyDA additionalPropertyDa)
        {
            var additionalProperty = new AdditionalPropertyElement
            {
                AdditionalPropertyId = additionalPropertyDa.Id, ModifiedTime = additionalPropertyDa.ModifiedTime, AdditionalPropertyAttributes = new List<AdditionalPropertyAttribute>()
            };

            // Each DA attribute becomes one AdditionalPropertyAttribute. An empty Attributes
            // collection gives a property with no attributes.
            foreach (var attributes in additionalPropertyDa.Attributes)
            {
                additionalProperty.AdditionalPropertyAttributes.Add(new AdditionalPropertyAttribute { AttributeName = attributes.Key, AttributeValue = attributes.Value });
            }

            return additionalProperty;
        }
    }
}
