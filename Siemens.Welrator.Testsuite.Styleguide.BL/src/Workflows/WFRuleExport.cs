/*
 * Exports selected rulesets to a file. Execute scans the information items for ruleset IDs, a
 * target file name and an all-extensions flag, then fetches the matching data-access rulesets from
 * the DAL's FindRulesetDalObject operation. It flattens each ruleset into a TestsuiteInformation
 * of nested dictionaries via GetRuleSetsDetails and GetAdditionalPropertyDic.
 * FileManager.WriteToFile then writes them, and its workflow result is returned unchanged. The
 * input must be a non-empty list, and the path stays empty when no item carries FileName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport._Xml;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;
using TSFileExtension = Siemens.Welrator.Testsuite.Common.Services.ImportExport.FileExtension;
namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    internal class WFRuleExport : IWorkflow
    {
        private readonly IDataAccessManager m_DalManager;

        internal WFRuleExport(IDataAccessManager dalManager)
        {
            this.m_DalManager = dalManager;
        }

        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            if (informationList is null)
                throw new System.ArgumentNullException("informationList");

            // An empty list is rejected explicitly, so an export call always carries at least one
            // item.
            if (informationList.Count == 0)
                throw new ArgumentException("Input information list is empty");

            string path = string.Empty;
            var ruleSetDOIDList = new List<TestsuiteInformation>();
            bool isSupportAllExtensions = false;
            // One item may carry any of the three keys. Items with a ruleset ID are forwarded
            // whole. For FileName and SupportAllExtensions the last item carrying the key wins, so
            // items naming a.xml then b.xml export to b.xml.
            foreach (var informationItem in informationList)
            {
                if (informationItem.Data.ContainsKey("Ruleset.DomainObjectID"))
                {
                    ruleSetDOIDList.Add(informationItem);
                }

                if (informationItem.Data.ContainsKey("FileName"))
                {
                    path = informationItem.Data["FileName"].ToString();
                }
                if (informationItem.Data.ContainsKey("SupportAllExtensions"))
                {
                    // The unboxing cast throws if the stored SupportAllExtensions value is not a
                    // bool.
                    isSupportAllExtensions = (bool)informationItem.Data.FirstOrDefault(s => s.Key.Equals("SupportAllExtensions")).Value;
                }
            }
            IWorkflowResult workflowResult = new WorkflowResult(GetType().Name, string.Empty);
            var fileManager = new FileManager();

            // Only items holding Ruleset.DomainObjectID are sent, so an item with just FileName is
            // never looked up. If no item has an ID, the DAL receives an empty list.
            var persitentResult = (List<IRulesetDA>)this.m_DalManager.Execute(platformWrapper, StyleguideOperation.FindRulesetDalObject, ruleSetDOIDList);
            var informationListToWrite = this.GetRuleSetsDetails(persitentResult);
            
            return fileManager.WriteToFile(path, informationListToWrite, isSupportAllExtensions);

        }

        /// <summary>
        /// Builds one TestsuiteInformation per ruleset with the keys Name, Property (the ruleset's
        /// MetaInfoAttributes) and Rules. Rules maps each rule name to a dictionary holding
        /// Attributes and AdditionalProperties, which is the shape handed to the file writer.
        /// </summary>
        private List<TestsuiteInformation> GetRuleSetsDetails(List<IRulesetDA> rulesetDAList)
        {
            var informationList = new List<TestsuiteInformation>();

            Dictionary<string, object> rules;
            foreach (var rulesetDA in rulesetDAList)
            {
                var informationRuleset = new TestsuiteInformation();
                informationRuleset.Data.Add("Name", rulesetDA.Name);
                informationRuleset.Data.Add("Property", rulesetDA.MetaInfoAttributes);
                rules = new Dictionary<string, object>();
                // Rule names are dictionary keys, so two rules with the same name in one ruleset
                // make Add throw ArgumentException.
                foreach (var item in rulesetDA.Rules)
                {
                    Dictionary<string, object> finalddata = new Dictionary<string, object>();                   
                    // Name, Type and Enabled are added explicitly. Every rule must have Type and
                    // Enabled in its attributes, or the indexer throws KeyNotFoundException.
                    Dictionary<string, object> attributes = new Dictionary<string, object>()
                    {
                        { "Name", item.Name },
                        { "Type", item.Attributes["Type"] },
                        { "Enabled", item.Attributes["Enabled"] }                   
                    };
                    foreach (var i in item.Attributes)
                    {
                        // Copies the remaining attributes and skips Type and Enabled, which are
                        // already present. An attribute keyed Name would collide with the
                        // rule-name entry and make Add throw.
                        if (!(i.Key=="Type" || i.Key=="Enabled"))
                            attributes.Add(i.Key, i.Value);
                    }
                    
                    finalddata.Add("Attributes", attributes);
                    finalddata.Add("AdditionalProperties", GetAdditionalPropertyDic(item));
                    rules.Add(item.Name, finalddata);
                }
                informationRuleset.Data.Add("Rules", rules);
                informationList.Add(informationRuleset);
            }
            return informationList;
        }

        /// <summary>
        /// Copies each additional property's attributes into a fresh dictionary, one per property
        /// in the rule's order. A rule without additional properties yields an empty list rather
        /// than null.
        /// </summary>
        private List<Dictionary<string, object>> GetAdditionalPropertyDic(IRuleDA rule)
        {
            List<Dictionary<string, object>> additionalPropertyList = new List<Dictionary<string, object>>();
            foreach (var additionalPropertyDA in rule.AdditionalProperties)
            {
                var additionalPropertyDic = new Dictionary<string, object>();
                foreach (var attribute in additionalPropertyDA.Attributes)
                {
                    additionalPropertyDic.Add(attribute.Key, attribute.Value);
                }
                additionalPropertyList.Add(additionalPropertyDic);
            }
            return additionalPropertyList;
        }
    }
}
