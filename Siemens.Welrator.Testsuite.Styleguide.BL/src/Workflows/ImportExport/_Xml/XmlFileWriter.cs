/*
 * Writes a list of style guide rule sets to a UTF-8 XML file, and reports the outcome as a
 * workflow result rather than throwing for common file errors. WriteToFile walks each ruleset's
 * Data dictionary: it writes selected Property entries, then each rule's Name, Type and Enabled as
 * attributes, its other attributes as RuleAttribute children, and its additional properties
 * through WriteToAdditionalProperties. The element and key names match what the XML importer reads
 * back. An AdditionalProperty's name is stored under the "AdditionalProperty" key, which the
 * importer also uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Siemens.Welrator.Testsuite.Base.BL.Workflow;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport.Interfaces;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Rule = System.Collections.Generic.Dictionary<string, object>;
using RuleAttribute = System.Collections.Generic.Dictionary<string, object>;
using RuleSet = System.Collections.Generic.Dictionary<string, object>;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport._Xml
{
    /// <summary>
    /// A Writer that can save the style guide data in XML format.
    /// </summary>
    internal class XmlFileWriter : IWriter
    {
        #region Implementation of IWriter

        public IWorkflowResult WriteToFile(string filepath, IList<TestsuiteInformation> ruleSets)
        {
            // The result is tagged with this class's name; its status is set only after the whole
            // file has been written or a caught exception has occurred.
            IWorkflowResult workflowResult = new WorkflowResult(this.GetType().Name, string.Empty);
            // Filled only on the failure path, where it becomes the result payload.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            try
            {
                // The constructor creates or overwrites the file at once, so a bad path fails here
                // and is handled by the catch below.
                using (
                    XmlTextWriter writer = new XmlTextWriter(filepath, Encoding.UTF8))
                {
                    //Indentation and formatting for all XML elements.
                    writer.Formatting = Formatting.Indented;
                    writer.Indentation = 2;
                    // Attribute values are written inside single quotes instead of double quotes.
                    writer.QuoteChar = '\'';
                    writer.WriteStartDocument();

                    //XML needs to include the version it is exported by
                    string s = String.Format(
                "exported by  {0}   © 2022  {1}  - all rights reserved",
                GlobalInfo.DeploymentVersion,
                Application.CompanyName);

                    // xml comment contain the version and the copyright
                    writer.WriteComment(s);

                    // The RuleSets root element is not closed in this method; disposing the writer
                    // at the end of the using block closes it.
                    writer.WriteStartElement("RuleSets");

                    // Writing the styleguide Version into xml 
                    writer.WriteAttributeString("Version", "18.00.00.00");


                    // An empty list writes only the header comment and an empty RuleSets root, and
                    // still reports Success.
                    for (int iCountRuleSets = 0; iCountRuleSets < ruleSets.Count; iCountRuleSets++)
                    {
                        // Data must hold "Rules" as a Dictionary<string, object>, "Name", and
                        // "Property" as a Dictionary<string, string>. A missing key throws
                        // KeyNotFoundException, which is not among the caught exception types.
                        var rules = ruleSets[iCountRuleSets].Data["Rules"] as Dictionary<string, object>;
                        writer.WriteStartElement("RuleSet");
                        writer.WriteAttributeString("Name", ruleSets[iCountRuleSets].Data["Name"].ToString());

                        writer.WriteStartElement("Property");

                        foreach (KeyValuePair<string, string> kvPair in ruleSets[iCountRuleSets].Data["Property"] as Dictionary<string, string>)
                        {
                            // Only these three keys are exported. For example, Author, Version,
                            // Comment and Created produce three PropertyAttribute elements, and
                            // Created is dropped.
                            if (kvPair.Key == "Author" || kvPair.Key == "Version" || kvPair.Key == "Comment")
                            {
                                writer.WriteStartElement("PropertyAttribute");
                                writer.WriteAttributeString("Name", kvPair.Key);
                                writer.WriteAttributeString("Value", kvPair.Value.ToString());
                                writer.WriteEndElement();
                            }
                        }

                        writer.WriteEndElement();

                        writer.WriteStartElement("Rules");

                        foreach (KeyValuePair<String, object> rule in rules)
                        {
                            // Each rule value must be a dictionary that holds an "Attributes"
                            // dictionary and an "AdditionalProperties" list.
                            IDictionary<string, object> ruleData = (IDictionary<string, object>)rule.Value;
                            IDictionary<string, object> ruleAttributes = (IDictionary<string, object>)ruleData["Attributes"];
                            writer.WriteStartElement("Rule");

                            writer.WriteAttributeString("Name", ruleAttributes["Name"].ToString());
                            writer.WriteAttributeString("Type", ruleAttributes["Type"].ToString());
                            writer.WriteAttributeString("Enabled", ruleAttributes["Enabled"].ToString());

                            // For example, attributes Name, Type, Enabled and Severity give one
                            // RuleAttribute child, for Severity.
                            foreach (KeyValuePair<string, object> kvpPair in ruleAttributes)
                            {

                                // skip the first 3 attribute {Name,Type,Enabled} because they are Attributes of Rules Tag
                                if (kvpPair.Key != "Name"
                                    && kvpPair.Key != "Type"
                                    && kvpPair.Key != "Enabled")
                                {
                                    writer.WriteStartElement("RuleAttribute");
                                    writer.WriteAttributeString("Name", kvpPair.Key);
                                    writer.WriteAttributeString("Value", kvpPair.Value.ToString());
                                    writer.WriteEndElement();
                                }
                            }

                            // This must run after the rule's own attributes are written and before
                            // the Rule element is closed, so that the additional properties nest
                            // inside it.
                            WriteToAdditionalProperties(writer, ruleData);

                            writer.WriteEndElement();
                        } // End statement rule

                        writer.WriteEndElement(); // End statement Rules

                        writer.WriteEndElement(); // End statement RuleSet
                    }// End statement for loop
                }

                workflowResult.Status = Status.Success;
                return workflowResult;
            }
            catch (Exception ex) when (ex is DirectoryNotFoundException || ex is ArgumentException || ex is IOException || ex is NotSupportedException)
            {
                // ExportImportErrorCode.WritingFileFailed and the exception message, stored under
                // "TargetName", let the caller report which write failed.
                dictionary.Add("ErrorCode", ExportImportErrorCode.WritingFileFailed);
                dictionary.Add("TargetName", ex.Message);

                workflowResult.Status = Status.Failure;
                workflowResult.Result = dictionary;
                return workflowResult;
            }
        }
        #endregion

        #region Private member methods

        /// <summary>
        /// If the rule has an empty list, no AdditionalProperties element is written at all,
        /// instead of an empty one.
        /// </summary>
        private void WriteToAdditionalProperties(XmlTextWriter writer, IDictionary<string, object> ruleData)
        {
            List<Dictionary<string, object>> additionalPropertys = (List<Dictionary<string, object>>)ruleData["AdditionalProperties"];
            if (additionalPropertys.Count == 0) return;

            writer.WriteStartElement("AdditionalProperties");
            foreach (Dictionary<string, object> additionalProperty in additionalPropertys)
            {
                writer.WriteStartElement("AdditionalProperty");
                foreach (KeyValuePair<string, object> item in additionalProperty)
                {
                    // The entry whose key contains "AdditionalProperty" becomes the Name
                    // attribute. It must come before the other entries, because XmlTextWriter
                    // accepts attributes only before child content. The importer inserts it first.
                    if (item.Key.Contains("AdditionalProperty"))
                    {
                        writer.WriteAttributeString("Name", item.Value.ToString());
                    }
                    else
                    {
                        // Every other key/value pair becomes a child element holding a Name and
                        // Value pair.
                        writer.WriteStartElement("AdditionalPropertyAttribute");
                        writer.WriteAttributeString("Name", item.Key);
                        writer.WriteAttributeString("Value", item.Value.ToString());
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement(); // End statement AdditionalProperty
            }
            writer.WriteEndElement(); // End statement AdditionalProperties
        }
        #endregion
    }
}
