/*
 * Builds the property adapters for rule attribute rows, adds a match type row to a rule's
 * attribute collection, and pushes an attribute change of a rule through the "Ruleset.UpdateRule"
 * workflow with an undo description. CreateMatchTypeBrowsable reads the "MatchTypeConfig" entry
 * and feeds its ids and resource type into CreateRuleAttributePropertyAdapters.
 * UpdateRuleAttributes gathers the rule domain object, the config and the session's workflow
 * manager through the browsable's services. It packs the changed values into a dictionary keyed by
 * attribute name and reports whether the workflow returned Success. The only state the class keeps
 * is the MetaConditions list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    /// <summary>
    /// This is helper class in the Rule Browsable context to assign rule attribute property adapters and
    /// to create match type browsable and update rule attributes.
    /// </summary>
    internal class RuleBrowsableUtility
    {
        /// <summary>
        /// When a MetaDataRule attribute is set to one of these ids, UpdateRuleAttributes also
        /// sends an empty Value in the same update.
        /// </summary>
        internal List<string> MetaConditions { get; } = new() { "Exist", "NotExist", "IsSet", "IsNotSet" };
        
        /// <summary>
        /// Creates Rule attribute property adapters like Name and Type 
        /// </summary>
        /// <param name="nameColumnValue">Name of the rule attribute property adapter</param>
        /// <param name="typeColumnValue">Type of the rule attribute property adapter</param>
        /// <param name="solutionProvider">The Solution provider</param>
        /// <param name="validator">PropertyValidator to display UIEditor</param>
        /// <param name="parentBrowsable">Parent browsable</param>
        /// <param name="uiCollection">UI Collection</param>
        /// <param name="internalAdapterName">internal adapter name</param>
        /// <param name="resourceType">ResourceType</param>
        /// <returns>return rule attribute property adapters</returns>
        internal IEnumerable<IPropertyAdapter> CreateRuleAttributePropertyAdapters(MultiLanguageString nameColumnValue,
            MultiLanguageString typeColumnValue, IAutoCompletionSolutionProvider solutionProvider,
            IPropertyValidateValue validator, IBrowsable parentBrowsable,
            List<string> uiCollection, string internalAdapterName, Type resourceType)
        {
            // The name adapter gets no solution provider or validator and is made read-only below,
            // so in each row only the type adapter can be edited.
            var nameAdapter = new MultiLanguagePropertyAdapter("Name", nameColumnValue, null, null, null, parentBrowsable,
                "Name", uiCollection, resourceType);
            nameAdapter.SetReadOnly(true);
            // The type adapter carries the autocompletion provider and validator;
            // internalAdapterName goes in the slot where the name adapter passes "Name", and
            // CreateMatchTypeBrowsable passes "MatchType" here.
            var typeAdapter = new MultiLanguagePropertyAdapter("Type", typeColumnValue, null, solutionProvider,
                validator, parentBrowsable, internalAdapterName, uiCollection, resourceType);

            // The array holds the name adapter first and the type adapter second.
            return new MultiLanguagePropertyAdapter[] { nameAdapter, typeAdapter };
        }

        /// <summary>
        /// Creates Match Type browsable for MetaData ValueCondition.
        /// </summary>
        /// <param name="ruleBrowsable">RuleBrowsable</param>
        /// <param name="ruleAttributeBrowsableCollection">collection of rule attribute browsables</param>
        /// <returns>return ibrowsable collection</returns>
        internal IBrowsableCollection CreateMatchTypeBrowsable(IBrowsable ruleBrowsable,
            BrowsableCollection ruleAttributeBrowsableCollection)
        {
            //get the list of IDs and the Resource-Type for IntelliSense

            var matchTypeConfig = StyleguideConfig.Instance.ConfigObjects["MatchTypeConfig"];

            //create the rule attribute row for Match type
            var ruleAttribute = new RuleAttributeRow(ruleBrowsable,
                CreateRuleAttributePropertyAdapters(
                    new MultiLanguageString("MatchType", typeof(EditorResource)),
                    MultiLingualStringUtility.ConvertToMultiLanguageString(
                        ruleBrowsable.GetService<IRuleDO>().Attributes["MatchType"],
                        matchTypeConfig.ConfigItems, matchTypeConfig.ResourceType),
                    new TestsuiteSolutionProvider(
                        matchTypeConfig.ConfigItems,
                        matchTypeConfig.ResourceType),
                    new ListValidator(false, false, true),
                    ruleBrowsable, matchTypeConfig.ConfigItems, "MatchType", matchTypeConfig.ResourceType));

            //Add rule attribute row to rule attributes collection
            ruleAttributeBrowsableCollection.Add(ruleAttribute);

            // The returned collection is the same instance that was passed in, now with the match
            // type row appended, so the caller's collection is changed in place.
            return ruleAttributeBrowsableCollection;
        }


        /// <summary>
        /// Sends one update for one attribute and returns true only on Success. Example: for a
        /// MetaDataRule, attributeName "ViolationCondition" with id "Exist" sends {"Value": "",
        /// "ViolationCondition": "Exist"}. With attributeName "Value" and id "IsSet", the
        /// dictionary ends as {"Value": "IsSet"}.
        /// </summary>
        internal bool UpdateRuleAttributes(IBrowsable ruleBrowsable, string attributeName, string attributeValueId,
            IPropertyAdapter propertyAdapter, List<string> idCollection, Type resourceType)
        {
            // Goes up two levels: first the rule's ParentBrowsable, then that parent's own
            // ParentBrowsable. Both levels must supply the ParentBrowsable service, and the
            // workflow runs against the wrapped outer object.
            var parentWrapper =
                new PlatformWrapper(ruleBrowsable.GetService<ParentBrowsable>().Parent.GetService<ParentBrowsable>()
                    .Parent);
            var ruleDomain = ruleBrowsable.GetService<IRuleDO>();
            // This config is only used to localise the attribute name in the undo text.
            var config = StyleguideConfig.Instance.ConfigObjects["CommonRuleDefinition"];

            var ruleProperties = new Dictionary<string, object>();

            // The id is matched against MetaConditions with List.Contains, so the match is exact
            // and case-sensitive.
            if (ruleDomain.Attributes["Type"] == "MetaDataRule"
                && MetaConditions.Contains(attributeValueId))
            {
                var value = string.Empty;
                // Add cannot collide here because the dictionary is still empty, and the indexer
                // assignment below may overwrite this entry.
                ruleProperties.Add("Value", value);
            }

            // If attributeName is "Value" while the id is a meta condition, the given value
            // replaces the cleared one.
            ruleProperties[attributeName] = attributeValueId;

            // The default undo text receives the rule name, the localised attribute name, the
            // current domain value and the adapter's value. The domain value is read before the
            // workflow runs, so it is the value being replaced.
            var updatedInformation = new TestsuiteInformation
            {
                Id = ruleDomain.Id, ParentId = ruleDomain.ParentId, CommandId = "Testsuite.Update",
                Data = ruleProperties,
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_Update",
                    ResourceAssembly = typeof(Common.Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof(Common.Resources).FullName,
                    SupportedValues = new object[]
                    {
                        ruleDomain.Name,
                        MultiLingualStringUtility.ConvertToMultiLanguageString(attributeName, config.ConfigItems,
                            config.ResourceType),
                        MultiLingualStringUtility.ConvertToMultiLanguageString(
                            attributeName == "Name" ? ruleDomain.Name : ruleDomain.Attributes[attributeName],
                            idCollection, resourceType),
                        propertyAdapter.PropertyValue
                    }
                }
            };

            // For a rename, the generic undo text is replaced by "Undo_RuleName", which takes the
            // old name and the raw new name.
            if (attributeName == "Name")
            {
                updatedInformation.UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_RuleName",
                    ResourceAssembly = typeof(Common.Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof(Common.Resources).FullName,
                    SupportedValues = new object[]
                    {
                        ruleDomain.Name,
                        attributeValueId
                    }
                };
            }

            // The workflow manager comes from the session that belongs to the rule's working
            // context.
            var styleEditorWorkflowManager = StyleguideManager
                .GetSessionInstance(ruleBrowsable.GetService<IWorkingContextProvider>().WorkingContext)
                .WorkflowManager;
            var updateCommand = styleEditorWorkflowManager.GetWorkflow("Ruleset.UpdateRule");

            var result = updateCommand.Execute(parentWrapper, new List<TestsuiteInformation> { updatedInformation },
                false);

            // Any status other than Success yields false; this method raises no exception for a
            // failed workflow.
            return result.Status == Base.BL.Workflow.Internal.Status.Success;
        }
    }
}
