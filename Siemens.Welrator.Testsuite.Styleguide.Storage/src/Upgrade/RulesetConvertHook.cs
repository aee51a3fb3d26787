using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.Welrator.Testsuite.Base.CoreStorage.Upgrade.Internal;
using Siemens.Welrator.Testsuite.Common.PlatformEntity;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Model;
using System.Xml.XPath;
using Siemens.Welrator.Testsuite.Styleguide.Storage.Upgrade;

namespace Siemens.Welrator.Testsuite.Styleguide.Storage.Upgrade
{
    /// <summary>
    ///  Implements IConvertHook and provides implementation on running any logic 
    /// during upgrade, load when solution contains components from a different version.
    /// </summary>
    internal class RulesetConvertHook : BaseDlc, IConvertHook
    {
        /// <summary>
        /// Provides a new instance of class RulesetConvertHook with same inner state.
        /// </summary>
        /// <param name="workingContext">context for clone.</param>
        /// <returns>context of the clone.</returns>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // The hook has no fields, so the same instance is returned instead of a copy.
            return this;
        }

        /// <summary>
        /// Returns the Full qualified name.
        /// </summary>
        /// <returns>given name.</returns>
        protected override string GetClassName()
        {
            return this.GetType().FullName;
        }

        /// <summary>
        /// Automate calls this function for any object that will upgrade if 
        /// its schema is older.
        /// </summary>
        /// <param name="objectToConvert">ICoreObject, coreObject being written.</param>
        /// <param name="conversionInfo">IConvertInfo, information object used during upgrade.</param>
        /// <returns>Boolean, flag to handle the upgrade</returns>
        public bool IsConvertedTestsuiteInstance(ICoreObject objectToConvert, IConvertInfo conversionInfo)
        {
            bool isConverted = false;

            var oldVersion = conversionInfo.GetOldVersion(objectToConvert.GetObjectType());
            var newVersion = conversionInfo.GetNewVersion(objectToConvert.GetObjectType());
            // The upgrade runs only when the stored revision is 0 and the target revision is 10 or
            // higher. For any other pair the method returns false and leaves the object as it is.
            if (oldVersion.Revision == 0 && newVersion.Revision >= 10)
            {
                var matchTypeHandler = new UpgradeMatchTypeHandler();
                isConverted = matchTypeHandler.HandledUpgrade(objectToConvert);
            }

            return isConverted;
        }
    }

    /// <summary>
    /// class to handle the different upgrade scenario based on schema versions
    /// </summary>
    internal class UpgradeMatchTypeHandler
    {
        /// <summary>
        /// This will check if objectToConvert needs to be upgraded.
        /// If the objectToConvert needs to be upgraded it will upgrade the objectToConvert.
        /// </summary>
        /// <param name="objectToConvert">ICoreObject, coreObject that is being upgraded.</param>
        /// <returns>Boolean, flag to handle the upgrade</returns>
        internal bool HandledUpgrade(ICoreObject objectToConvert)
        {
            // Once it gets past the null check, this always returns true. Failures surface only as
            // exceptions.
            if (objectToConvert == null)
            {
                throw new ArgumentNullException("objectToConvert");
            }

            var genericAttrib = (IGenericAttributeSet)objectToConvert.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));

            UpgradeUtility upgradeUtility = new UpgradeUtility();

            //step1 - update rules
            XElement rulesXElement = Styleguide.Storage.ConvertUtility.GetRuleDetails(genericAttrib.GetAttribute("Rules") as CoreBlob);
            // Rules are changed in memory first, and the attribute is replaced only afterwards. An
            // exception during the update therefore leaves the stored Rules blob as it was.
            upgradeUtility.UpdateRulesInformation(rulesXElement);

            //step2 - Pack updated rules into core blob and set the same to attribute.
            CoreBlob updatedCoreBlob = new CoreBlob();
            // The updated XML is written into a new blob, and the whole Rules attribute is
            // replaced with it.
            rulesXElement.Save(updatedCoreBlob.GetStream(BlobMode.Create, FileAccess.Write));
            genericAttrib.SetAttribute("Rules", updatedCoreBlob);

            //step3 - Update schema version in metaInfo attribute
            string updatedMetaInfo = upgradeUtility.UpdateMetaInformation(genericAttrib.GetAttribute("MetaInfo").ToString());
            // The schema version in MetaInfo is set only after the rules have been rewritten.
            genericAttrib.SetAttribute("MetaInfo", updatedMetaInfo);

            return true;
        }
    }

    /// <summary>
    /// Upgrade util class
    /// </summary>
    internal class UpgradeUtility
    {
        const string Attribute = "Attribute";
        const string Rule = "Rule";
        const string Key = "key";
        const string Value = "value";
        const string SchemaVersion = "SchemaVersion";
        /// <summary>
        /// Schema version written into MetaInfo by the match-type upgrade.
        /// </summary>
        const string MatchTypeSchemaVersion = "18.1.1";

        /// <summary>
        /// Updates the meta info with new information
        /// </summary>
        /// <param name="metaAttributeInformation">ruleset's meta information</param>
        /// <returns>update rule meta information</returns>
        internal string UpdateMetaInformation(string metaAttributeInformation)
        {
            // Null or empty metadata throws instead of being returned unchanged.
            if (string.IsNullOrEmpty(metaAttributeInformation))
            {
                throw new ArgumentNullException("metaAttributeInformation");
            }

            var xElement = XElement.Parse(metaAttributeInformation);
            // Metadata entries use lowercase key/value attributes. For example, <Attribute
            // key="SchemaVersion" value="x"/> ends up with value="18.1.1".
            var schemaVersion = xElement.XPathSelectElement("Attribute[@key='SchemaVersion']")?.Attribute(Value);

            if (schemaVersion == null)
            {
                // Metadata without a SchemaVersion entry is returned as the original string, not
                // reformatted.
                return metaAttributeInformation;
            }

            schemaVersion.Value = MatchTypeSchemaVersion;
            // XElement.ToString indents its output, so whitespace can differ from the input
            // string.
            return xElement.ToString();
        }

        /// <summary>
        /// Updates the Rules with new information
        /// </summary>
        /// <param name="ruleSetXElement">Ruleset's rules</param>
        internal void UpdateRulesInformation(XElement ruleSetXElement)
        {
            if (ruleSetXElement == null)
            {
                throw new ArgumentNullException("ruleSetXElement");
            }

            // Only direct Rule children of the ruleset element are visited.
            var ruleXElements = ruleSetXElement.Elements(Rule).ToList();
            foreach (var ruleXElement in ruleXElements)
            {
                // Rules use capitalised Name/Value attributes, unlike the lowercase key/value in
                // the metadata.
                var ruleTypeXElement = ruleXElement.XPathSelectElement("Attribute[@Name='Type']");
                // Only NameContainsRule and PrefixSuffixRule get a match type. Rules with no Type
                // entry are skipped.
                if (ruleTypeXElement?.Attribute("Value")?.Value != "NameContainsRule" && ruleTypeXElement?.Attribute("Value")?.Value != "PrefixSuffixRule")
                {
                    continue;
                }

                // The entry is appended, not merged. A rule that already has a MatchType entry
                // gets a second one.
                ruleXElement.Add(new XElement(Attribute, new XAttribute("Name", "MatchType"), new XAttribute("Value", "CaseInsensitive")));
            }
        }
    }
}
