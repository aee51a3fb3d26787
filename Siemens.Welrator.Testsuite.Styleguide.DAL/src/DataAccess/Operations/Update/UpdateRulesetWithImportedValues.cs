using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations.Update
{
    /// <summary>
    /// Enum specifying the rule import options
    /// </summary>
    internal enum RuleImportOption
    {
        /// <summary>
        /// All the rules present in the collection will be overridden in the cache
        /// </summary>
        Override,

        /// <summary>
        /// All the rules present in the collection will be appended to the old cache.
        /// </summary>
        Append
    }

    /// <summary>
    /// This is the update ruleset with imported value class. 
    /// </summary>
    internal class UpdateRulesetWithImportedValues : UpdateRuleset
    {
        #region Private Members

        /// <summary>
        /// The default meta information of a ruleset
        /// </summary>
        private const string DefaultMetaInfo =
            "<MetaInfo><Attribute key = \"SchemaVersion\" value=\"18.1.1\" /><Attribute key = \"Author\" value=\"\" /><Attribute key = \"Version\" value=\"0.1\" /><Attribute key = \"Comment\" value=\"\" /></MetaInfo>";

        /// <summary>
        /// The list of xml elements representing preprocessed rules which will be considered for ruleset
        /// </summary>
        private IEnumerable<XElement> m_RuleElements;

        /// <summary>
        /// The rule import options
        /// </summary>
        private RuleImportOption m_RuleImportOption;

        #endregion

        #region Constructor

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="parentObject">IPlatformWrapper object representing the parent</param>
        /// <param name="cacheName">Name of the local cache</param>
        public UpdateRulesetWithImportedValues(IPlatformWrapper parentObject, string cacheName)
            : base(parentObject, cacheName)
        {
        }

        #endregion

        #region Protected Method

        /// <summary>
        /// Processes the testsuite information for the imported ruleset.
        /// Process of exposing testsuite information to core data structure.
        /// </summary>
        /// <param name="rulesetDa">Ruleset dataobject instance</param>
        /// <param name="testsuiteInformation">Testsuite information</param>
        /// <returns>Dictionary collection representing core data structure</returns>
        protected override Dictionary<string, object> ProcessTestsuiteInformation(IRulesetDA rulesetDa,
                                                                          TestsuiteInformation testsuiteInformation)
        {
            // MetaInfo is always seeded with the default string, so the processed data always
            // carries the key. PostUpdateOperation therefore always reaches UpdateMetaInfo.
            var processedData = new Dictionary<string, object>
                                    {
                                        {
                                            XmlConstants.MetaInfo,
                                            DefaultMetaInfo
                                            }
                                    };

            if (testsuiteInformation.Data.ContainsKey(XmlConstants.Name))
            {
                processedData.Add(XmlConstants.Name, testsuiteInformation.Data[XmlConstants.Name]);
            }

            if (testsuiteInformation.Data.ContainsKey(XmlConstants.CreateCoreFolder))
            {
                processedData.Add(XmlConstants.CreateCoreFolder, testsuiteInformation.Data[XmlConstants.CreateCoreFolder]);
            }

            if (testsuiteInformation.Data.ContainsKey(XmlConstants.Rules))
            {
                // The preprocessed rules and import option are kept in fields for
                // PostUpdateOperation. That method must run on the same instance, after this one.
                m_RuleElements = GetRulesInformation(testsuiteInformation, rulesetDa, ref processedData, out m_RuleImportOption);
            }

            if (testsuiteInformation.Data.ContainsKey(XmlConstants.MetaInfo))
            {
                // Imported values are merged onto DefaultMetaInfo, not onto the ruleset's current
                // meta information. A MetaInfo value that is not a Dictionary<string, string>
                // throws ArgumentException.
                var metaInformation = UpdateUtility.ProcessMetaInformation(DefaultMetaInfo,
                                                                           testsuiteInformation);
                processedData[XmlConstants.MetaInfo] = metaInformation;
            }

            return processedData;
        }

        /// <summary>
        /// Performs any post update operation. This will achieve complete attribute update and event notification.
        /// </summary>
        /// <param name="operationStatus">true if the operation succeeded; false if it failed.</param>
        /// <param name="rulesetDa">The ruleset DA object.</param>
        /// <param name="processedInformation">Testsuite information which is tuned to be core specific</param>
        protected override void PostUpdateOperation(bool operationStatus, IRulesetDA rulesetDa,
                                           TestsuiteInformation processedInformation)
        {
            // When the storage update failed, nothing in memory is changed and no events are
            // raised.
            if (!operationStatus)
            {
                return;
            }

            //Used RulesetDA since the method in RulesetDA is not present in IRulesetDA
            if (processedInformation.Data.ContainsKey(XmlConstants.Name))
            {
                var ruleset = (RulesetDA)rulesetDa;
                // The Name value is converted with ToString, so any non-null object type is
                // accepted here.
                ruleset.UpdateName(processedInformation.Data[XmlConstants.Name].ToString(), Siemens.Welrator.Testsuite.Common.Entity.EventContext.WorkflowExecution);
            }

            // The Rules key is present only when GetRulesInformation found rules in the expected
            // format, so m_RuleElements is set whenever this branch runs.
            if (processedInformation.Data.ContainsKey(XmlConstants.Rules))
            {
                UpdateRulesInformation(processedInformation.Data, rulesetDa, m_RuleElements, m_RuleImportOption);
            }

            if (processedInformation.Data.ContainsKey(XmlConstants.MetaInfo))
            {
                UpdateUtility.UpdateMetaInfo(processedInformation, rulesetDa);
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// This method is used to preprocess the given rules information
        /// </summary>
        /// <param name="testsuiteInformation">Testsuite information</param>
        /// <param name="rulesetDa">Ruleset dataaccess object</param>
        /// <param name="newData">Processed result</param>
        /// <param name="ruleImportOption">Rule import option</param>
        /// <returns>List of xelements representing preprocessed rules information</returns>
        private List<XElement> GetRulesInformation(TestsuiteInformation testsuiteInformation,
                                                   IRulesetDA rulesetDa,
                                                   ref Dictionary<string, object> newData,
                                                   out RuleImportOption ruleImportOption)
        {
            // The value is unboxed to a nullable enum. It must be a boxed RuleImportOption or
            // null; any other type throws InvalidCastException.
            RuleImportOption? option = (RuleImportOption?)RulesetHandling.GetInformationValue(testsuiteInformation, XmlConstants.RuleImportOption);

            // A missing option means Append.
            ruleImportOption = option == null ? RuleImportOption.Append : (RuleImportOption)option;
            var rules =
                RulesetHandling.GetInformationValue(testsuiteInformation, XmlConstants.Rules) as
                List<Dictionary<string, string>>;

            // Rules that are not a List<Dictionary<string, string>> yield an empty list, and no
            // Rules key is added. PostUpdateOperation then leaves the rules untouched.
            if (rules == null)
            {
                return new List<XElement>();
            }

            // This copies the element so the live ruleset element is not modified before the
            // storage update succeeds.
            var xRulesetElement = new XElement(rulesetDa.RulesetElement);
            // Existing rule names are passed to UpdateRulesElement so the imported rules are
            // checked against them.
            var existingRuleIds =
                new List<string>(((IEnumerable<IRuleDA>)rulesetDa.Rules).Select(x => x.Name));

            //On override option old rules need not be considered as they need to be overridden.
            //Hence clearing them
            if (ruleImportOption == RuleImportOption.Override)
            {
                // On Override, the element starts empty and no existing names are passed. Imported
                // rules then need not avoid the names of the rules they replace.
                xRulesetElement = new XElement(XmlConstants.Ruleset);
                existingRuleIds.Clear();
            }

            // Only the newly built rule elements come back. These are what PostUpdateOperation
            // turns into rule DA objects.
            var rulesInforamtion = RulesetHandling.UpdateRulesElement(rules, existingRuleIds);

            foreach (var rule in rulesInforamtion)
            {
                xRulesetElement.Add(rule);
            }

            // The Rules entry holds the complete resulting element, while the return value holds
            // only the new rules. Example: 3 existing rules plus 2 imported with Append gives an
            // element with 5 children and a returned list of 2.
            newData.Add(XmlConstants.Rules, xRulesetElement);
            return rulesInforamtion;
        }

        /// <summary>
        /// This method is used update the given ruleset object with its information
        /// </summary>
        /// <param name="newData">Processed infortmation</param>
        /// <param name="rulesetDa">Ruleset dataaccess object</param>
        /// <param name="rulesInforamtion">List of xml elements representing preprocessed rules information</param>
        /// <param name="ruleImportOption">Rule import option</param>
        private void UpdateRulesInformation(Dictionary<string, object> newData, IRulesetDA rulesetDa, IEnumerable<XElement> rulesInforamtion, RuleImportOption ruleImportOption)
        {
            if (!newData.ContainsKey(XmlConstants.Rules))
            {
                return;
            }

            // The cast throws InvalidCastException for any IRulesetDA that is not a RulesetDA.
            var ruleset = (RulesetDA)rulesetDa;

            // If option is overridden then existing rules need to be deleted
            if (ruleImportOption == RuleImportOption.Override)
            {
                // Old rule Ids are collected before the removal call. An empty Ruleset element is
                // passed, because the final element is supplied by the add step below.
                var oldRuleIds = new List<string>(((IEnumerable<IRuleDA>)rulesetDa.Rules).Select(x => x.Id));
                var rulesetElement = new XElement(XmlConstants.Ruleset);
                ruleset.UpdateRulesetElementByRemovingRules(rulesetElement, Siemens.Welrator.Testsuite.Common.Entity.EventContext.WorkflowExecution, oldRuleIds);
            }

            List<IRuleDA> newRules = new List<IRuleDA>();
            foreach (var rule in rulesInforamtion)
            {
                // DA objects are created only for the imported rules. Rules kept under Append are
                // not recreated.
                var ruleDa = ConvertUtility.CreateRuleDaFromRuleElement(rule);
                newRules.Add(ruleDa);
            }

            // The full element, including rules kept under Append, is passed together with only
            // the new DA objects.
            ruleset.UpdateRulesetElementByAddingRules((XElement)newData[XmlConstants.Rules], Siemens.Welrator.Testsuite.Common.Entity.EventContext.WorkflowExecution, newRules);
        }

        #endregion
    }
}
