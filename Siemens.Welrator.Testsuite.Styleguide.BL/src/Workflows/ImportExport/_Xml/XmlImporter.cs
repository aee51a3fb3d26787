/*
 * Imports one style guide ruleset from XML into an existing ruleset. ImportXML stores its
 * arguments in fields, checks the structure, then calls ImportValue. ImportValue uses
 * XmlImporterUtility to turn the ruleset properties and rules into dictionaries, then sends a
 * single update through the data access manager. The result dictionary always carries an
 * "ErrorCode" list. It also carries per-rule "ErrorData" and "ResultData" once the import has run.
 * The input element is emptied afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Operations;
using Siemens.Welrator.Testsuite.Styleguide.Services.Interface;
using RuleAttribute = System.Collections.Generic.Dictionary<string, object>;
using Rule = System.Collections.Generic.Dictionary<string, object>;
using RuleSet = System.Collections.Generic.Dictionary<string, object>;


namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport._Xml
{
    /// <summary>
    /// Implementation class to import styleguide rulesets from Xml.
    /// </summary>
    internal class XmlImporter
    {
        #region Private member variables

        /// <summary>
        /// These three fields are set by each ImportXML call and read by ImportValue, so
        /// ImportValue relies on ImportXML having run first.
        /// </summary>
        private XElement m_XElement;
        private IPlatformWrapper m_Parent;
        private IList<TestsuiteInformation> m_RulesetsInfo;

        /// <summary>
        /// To Validate Rules XML when import file
        /// </summary>
        private XmlImporterUtility m_XmlImporterUitility;

        #endregion

        #region Private Properties

        /// <summary>
        /// Runs the ruleset update operation that writes the imported data.
        /// </summary>
        private IDataAccessManager DAManager { get; }

        private IDomainObjectManager DOManager { get; }
        #endregion

        #region Constructor

        public XmlImporter(IDataAccessManager dataAccessManager, IDomainObjectManager domainObjectManager, IValidationEngine ruleEngine)
        {
            DAManager = dataAccessManager;
            DOManager = domainObjectManager;
            // The validation engine is used only through this utility, which checks each rule.
            m_XmlImporterUitility = new XmlImporterUtility(ruleEngine);
        }

        #endregion

        #region Private member methods

        /// <summary>
        /// Function to make rule xml data compatible to insert into database or use in rule-checker
        /// </summary>
        /// <param name="xElement">The input value as Xml</param>
        /// <param name="parent">Parent</param>
        /// <param name="rulesetsInfo">List of <see cref="TestsuiteInformation"/></param>
        /// <returns>Result output</returns>
        public IWorkflowResult ImportXML(XElement xElement, IPlatformWrapper parent, IList<TestsuiteInformation> rulesetsInfo)
        {
            // These null checks throw before the try block, so a null argument leaves the element
            // uncleared and produces no result.
            m_XElement = xElement ?? throw new ArgumentNullException(nameof(xElement));
            m_Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            m_RulesetsInfo = rulesetsInfo ?? throw new ArgumentNullException(nameof(rulesetsInfo));

            IWorkflowResult result = new WorkflowResult(this.GetType().Name, string.Empty);
            Dictionary<string, object> resultDict = new Dictionary<string, object>();
            bool status = true;

            List<ExportImportErrorCode> errorCode = new List<ExportImportErrorCode>();
            try
            {
                /*
                 * Checking for below xml validations.
                 * 1. A xml with valid 'RuleSet' and 'Rules'.
                 * 2. Every AdditionalProperties node is inside a Rule.*/

                IEnumerable<XElement> ruleSetXmlList = m_XElement.Descendants("RuleSet");
                // Descendants matches RuleSet elements at any depth. Zero matches gives
                // RuleSetRulesNotExist, two or more give MutlipleRuleSetsExist, and only exactly
                // one continues.
                if (ruleSetXmlList.Count() == 1)
                {
                    // Exactly one Rules element is required anywhere under the RuleSet. Zero or
                    // two both give RuleSetRulesNotExist.
                    if (m_XElement.Descendants("RuleSet").Descendants("Rules").Count() == 1)
                    {
                        if (IsValidAdditionalPropertiesNode(ruleSetXmlList))
                        {
                            //The Xml data is valid,import rulesets
                            ImportValue(ref status, ref resultDict, ref errorCode);
                        }
                        else
                        {
                            errorCode.Add(ExportImportErrorCode.RuleXmlParseFailed);
                            status = false;
                        }
                    }
                    else
                    {
                        errorCode.Add(ExportImportErrorCode.RuleSetRulesNotExist);
                        status = false;
                    }
                }
                else if (ruleSetXmlList.Count() > 1)
                {
                    errorCode.Add(ExportImportErrorCode.MutlipleRuleSetsExist);
                    status = false;
                }
                else
                {
                    errorCode.Add(ExportImportErrorCode.RuleSetRulesNotExist);
                    status = false;
                }

            }
            catch (NullReferenceException)
            {
                // For example, a Rule without a Name attribute makes the utility dereference null,
                // and that is reported as RuleXmlParseFailed. Other exceptions, such as the
                // InvalidDataException thrown when the rule engine returns null, propagate. The
                // finally block still runs for them.
                errorCode.Add(ExportImportErrorCode.RuleXmlParseFailed);
                status = false;
            }
            catch (FormatException)
            {
                errorCode.Add(ExportImportErrorCode.RuleXmlParseFailed);
                status = false;
            }
            catch (System.Xml.XmlException)
            {
                errorCode.Add(ExportImportErrorCode.RuleXmlParseFailed);
                status = false;
            }
            finally
            {
                // Added on every completed path. After a successful import the list also holds one
                // Valid entry for each fully valid rule. The caller's element is then emptied,
                // including its attributes, so it cannot be reused after this call.
                resultDict.Add("ErrorCode", errorCode);

                // Status of the Import.
                result.Status = (status == true) ?
                    Status.Success : Status.Failure;

                // Clearing the imported XML data
                xElement.RemoveAll();
            }

            // Reached only when no exception escaped.
            result.Result = resultDict;

            return result;
        }
        /// <summary>
        /// Property to check for valid AdditonalProperties
        /// </summary>
        /// <param name="ruleSetElements"></param>
        /// <returns>True if every AdditionalProperties node is placed inside a Rule</returns>
        private bool IsValidAdditionalPropertiesNode(IEnumerable<XElement> ruleSetElements)
        {
            // Each AdditionalProperties element, at any depth, must have a Rule as its direct
            // parent. If there are none, All returns true.
            return ruleSetElements.Descendants("AdditionalProperties")
                   .All(additionalPropertiesElement =>
                            additionalPropertiesElement?.Parent?.Name.ToString() == "Rule");
        }
        /// <summary>
        /// Function to import ruleset data into database from styleguide
        /// </summary>
        /// <param name="success">Status of the Import Workflow</param>
        /// <param name="resultDict">Dictionary containing ErrorCode for the Import Workflow</param>
        /// <param name="errorCode">error code of Import Workflow</param>
        private void ImportValue(ref bool success, ref Dictionary<string, object> resultDict, ref List<ExportImportErrorCode> errorCode)
        {
            // Receives "PropertyStatus", which is false when Author or Version is missing or
            // invalid. ImportXML calls this method only when there is exactly one RuleSet, so this
            // key is added once.
            IDictionary<string, object> result = new Dictionary<string, object>();
            List<ExportImportErrorResult> ruleErrorList = new List<ExportImportErrorResult>();

            foreach (var ruleSetElement in m_XElement.Descendants("RuleSet"))
            {
                Dictionary<string, object> ruleSet = new Dictionary<string, object>();

                // set ruleset properties.
                bool propertyValidationStatus = m_XmlImporterUitility.SetPropertyValue(ruleSetElement, ref ruleSet);

                // reading specified ruleset xml elements
                var rulesXml = (ruleSetElement).Descendants("Rule");
                // Rules with invalid properties are left out of rulesetData. The utility sets
                // success again for each rule, so the last rule processed decides the final
                // status.
                var rulesetData = m_XmlImporterUitility.RuleXMLValidation(rulesXml, ref ruleErrorList, ref success, ref errorCode);

                /* Converting the AdditionalProperties from Dictionary<string,object> 
                 * to List<Dictionary<string,string>>*/
                List<Dictionary<string, string>> additionalRulePropertyList = new List<Dictionary<string, string>>();
                // Each rule's attribute values are cast to string. AdditionalProperties is a
                // string here only when the utility replaced the list with its generated XML text.
                foreach(var item in rulesetData)
                    additionalRulePropertyList.Add(((RuleAttribute)item.Value).ToDictionary(x => x.Key, value => (string)value.Value));

                ruleSet.Add("Rules", additionalRulePropertyList);


                // Command to import styleguide
                TestsuiteInformation ruleSetInfo = new TestsuiteInformation();
                ruleSetInfo.Data = ruleSet;
                // The imported data updates the ruleset identified by the first entry of
                // rulesetsInfo, so that list must have at least one entry.
                ruleSetInfo.Id = m_RulesetsInfo[0].Id;
                ruleSetInfo.UndoDescription = new UndoDescription()
                {
                    ResourceId = "Import_Undo",
                    ResourceAssembly = typeof(ExportImportResource).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resources).FullName,
                    SupportedValues = new object[] { string.Empty }
                };
                // The update is sent with an undo description and this command id, so the import
                // can be undone as one step.
                ruleSetInfo.CommandId = "Testsuite.Update";

                // calling DAL operations to import rulesets
                DAManager.Execute(m_Parent, StyleguideOperation.UpdateRulesetWithImportedvalues, new List<TestsuiteInformation> { ruleSetInfo });
                // The update has already been executed, even when the property check failed; that
                // outcome is only reported.
                result.Add("PropertyStatus", propertyValidationStatus);
            }
            // ErrorData holds one entry per Rule element, including rejected rules.
            resultDict.Add("ErrorData", ruleErrorList);
            resultDict.Add("ResultData", result);            
        }
        #endregion
    }
}
