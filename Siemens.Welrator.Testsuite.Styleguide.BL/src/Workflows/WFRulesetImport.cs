namespace Siemens.Welrator.Testsuite.Styleguide.BL.Workflows
{
    using ImportExport;
    using Interface;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.Entity.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.BL.Data;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This class represents a workflow which imports the selected files
    /// and processes them to create the rulesets inside them.
    /// </summary>
    [WorkflowInfo("EC9C216A-CA0D-4A9D-8A05-70435AFCF9EB", typeof(IRulesetBL))]
    internal class WFRulesetImport : IWorkflow, IWorkflowExtension
    {
        /// <summary>
        /// These sets route each status to a handler. The XML set is matched against
        /// ElementInformation and checked first, so an entry there skips the rest of the file. The
        /// primary set is matched against XRuleset and also skips the whole file. Secondary
        /// statuses are reported, but the ruleset is still saved.
        /// </summary>
        private readonly SchemaStatus[] XmlErrorScenario = new[] { SchemaStatus.MalformedFile, SchemaStatus.InvalidXml, SchemaStatus.NonCompliantSchema };
        private readonly SchemaStatus[] PrimarySchemaValidationScenario = new[] { SchemaStatus.MissingMandatoryProfileId, SchemaStatus.ProfileIdNotFound, SchemaStatus.MissingMandatoryRuleset, SchemaStatus.NonCompliantSchema };
        private readonly SchemaStatus[] SecondaySchemaValidationScenario = new[] { SchemaStatus.MissingMandatoryAttribute, SchemaStatus.InvalidPropertyValue, SchemaStatus.MissingMandatoryRuleName };

        private readonly IDataAccessManager m_DalManager;
        private readonly IDomainObjectManager m_DomainManager;
        private readonly XRulesetImport m_XRulesetImport;
        /// <summary>
        /// Set by Abort and polled between steps, so a cancel takes effect at the next check, not
        /// in the middle of a running call.
        /// </summary>
        private bool m_IsAborted;

        /// <summary>
        /// Occurs when the status of the import changes.
        /// </summary>
        public event EventHandler<WorkflowEventArgs> PublishStatus;

        public WFRulesetImport(IDataAccessManager dalManager, IDomainObjectManager domainManager, Services.Interface.IValidationEngine ruleEngine)
        {
            m_DalManager = dalManager;
            m_DomainManager = domainManager;
            m_XRulesetImport = new XRulesetImport(ruleEngine);
        }

        /// <summary>
        /// Executes the workflow based on the information passed,
        /// and returns the result of the execution.
        /// </summary>
        /// <param name="platformWrapper">This is an entity information for client interaction.</param>
        /// <param name="informationList">List of information required for executing the workflow</param>
        /// <param name="isInteractive">True, if the workflow should take the input from GUI,
        /// If false the workflow should not show any GUI.</param>
        /// <returns>The workflow result</returns>
        public IWorkflowResult Execute(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList, bool isInteractive = false)
        {
            if (platformWrapper == null)
            {
                throw new ArgumentNullException(nameof(platformWrapper));
            }

            if (informationList == null)
            {
                throw new ArgumentNullException(nameof(informationList));
            }

            // An empty list is rejected here, so ImportFile can assume at least one entry to read
            // paths and flags from.
            if (informationList.Count == 0)
            {
                throw new ArgumentException("Input information list is empty");
            }

            return ImportFile(platformWrapper, informationList);
        }

        /// <summary>
        /// abort the ongoing import
        /// </summary>
        /// <returns>always true</returns>
        public object Abort()
        {
            // Only raises the flag. The running import notices it at its next check, and rulesets
            // already saved stay saved.
            m_IsAborted = true;
            return true;
        }

        /// <summary>
        /// This method executes the steps required for importing the styleguide ruleset.
        /// </summary>
        /// <param name="platformWrapper">an platform wrapper object. Used for interaction with testsuite</param>
        /// <param name="informationList">an information list. Used for interaction with testsuite</param>
        /// <returns>the workflow result</returns>
        private IWorkflowResult ImportFile(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList)
        {
            IWorkflowResult result = new Base.BL.Workflow.WorkflowResult(GetType().Name, string.Empty);
            ImportResult importResult = new ImportResult { CreatedRulesets = new List<IRulesetDO>(), UpdatedRulesetIds = new List<string>() };
            // Both flags are read once from the information list and apply to every selected file.
            bool isExtensionExists = m_XRulesetImport.GetExtensionInformation(informationList);
            bool coreFolderCreationRequired = m_XRulesetImport.GetCoreFolderToBeCreated(informationList);
            string[] inputPath = m_XRulesetImport.GetSelectedPath(informationList);
            foreach (string path in inputPath)
            {
                string fileName = System.IO.Path.GetFileName(path);
                PublishFileEvent(fileName, FileImportStatus.FileImportStarted);
                List<RulesetImportInformation> rulesetCollection = m_XRulesetImport.ProcessFileContent(path, isExtensionExists);
                // A false return means the file was aborted. The flag is also checked after a true
                // return, so an abort during the last steps of a file still stops the remaining
                // files. A canceled file never gets FileImportFinished.
                if (!ProcessRulesetCollection(rulesetCollection, fileName, platformWrapper, ref importResult, coreFolderCreationRequired) || m_IsAborted)
                {
                    result.Status = Base.BL.Workflow.Internal.Status.Aborted;
                    break;
                }

                PublishFileEvent(fileName, FileImportStatus.FileImportFinished);
            }

            // With no selected paths the status keeps its initial value. Files skipped because of
            // XML or schema errors still count towards Finished.
            if (result.Status != Base.BL.Workflow.Internal.Status.Aborted && inputPath.Length > 0)
            {
                result.Status = Base.BL.Workflow.Internal.Status.Success;
            }

            // Returned even when canceled, so rulesets saved before the abort are still reported.
            result.Result = importResult;

            return result;
        }

        /// <summary>
        /// This method handles the different scenarios caused when processing the file contents.
        /// </summary>
        /// <param name="rulesetCollection">Contains the imported ruleset collection.</param>
        /// <param name="fileName">Name of the input file path.</param>
        /// <param name="platformWrapper">an platform wrapper object.</param>
        /// <param name="importResult">import result</param>
        /// <param name="coreFolderCreationRequired">xml contains core folder</param>
        /// <returns>false if the import was aborted, else true.</returns>
        private bool ProcessRulesetCollection(List<RulesetImportInformation> rulesetCollection, string fileName, IPlatformWrapper platformWrapper, ref ImportResult importResult, bool coreFolderCreationRequired)
        {
            // Returning true skips this file without saving anything from it, but the import goes
            // on with the next file.
            if (HandleXmlErrorScenario(fileName, rulesetCollection))
            {
                return true;
            }

            if (HandlePrimaryScehmaErrorScenario(fileName, rulesetCollection))
            {
                return true;
            }

            // Only rulesets with a name are compared. Duplicates are only reported and do not stop
            // the save below.
            VerifyRulesetIsUnique(rulesetCollection.Where(x => x.XRuleset != null && !string.IsNullOrEmpty(x.XRuleset.RulesetName)).Select(x => x.XRuleset).ToList(), fileName);

            if (m_IsAborted)
            {
                return false;
            }

            // Entries without an XRuleset carry only element information and have nothing to save.
            foreach (RulesetImportInformation rulesetInfo in rulesetCollection.Where(x => x.XRuleset != null))
            {
                if (m_IsAborted)
                {
                    return false;
                }

                XRuleset xRuleset = rulesetInfo.XRuleset;
                SchemaValidationInformation schemaInformation = xRuleset.SchemaInformation;
                string rulesetName = xRuleset.RulesetName;
                PublishRulesetEvent(fileName, rulesetName, string.Empty, null, string.Empty, SchemaStatus.None, RulesetImportStatus.RulesetImportInProgress);

                // These errors are reported, but the ruleset is still saved. Property and rule
                // checks are skipped, and no Saving or Finished event is sent for it.
                if (SecondaySchemaValidationScenario.Contains(schemaInformation.SchemaStatus))
                {
                    HandleRulesetErrorScenario(xRuleset, fileName);
                    m_XRulesetImport.Save(xRuleset, m_DalManager, m_DomainManager, platformWrapper, ref importResult, coreFolderCreationRequired);
                    continue;
                }

                VerifyRulesetProperty(xRuleset, fileName);
                VerifyRule(xRuleset, fileName);
                PublishRulesetEvent(fileName, rulesetName, string.Empty, null, string.Empty, SchemaStatus.None, RulesetImportStatus.RulesetImportSaving);

                // Last abort check before saving. Once Save starts, this ruleset completes.
                if (m_IsAborted)
                {
                    return false;
                }

                m_XRulesetImport.Save(xRuleset, m_DalManager, m_DomainManager, platformWrapper, ref importResult, coreFolderCreationRequired);
                PublishRulesetEvent(fileName, rulesetName, string.Empty, null, string.Empty, SchemaStatus.None, RulesetImportStatus.RulesetImportFinished);
            }

            return true;
        }

        /// <summary>
        /// This method handles the processing of the collection when xml error or non-compliant schema.
        /// </summary>
        /// <param name="fileName">The import file name.</param>
        /// <param name="rulesetCollection">Collection of imported ruleset.</param>
        /// <returns>
        /// True if the file contains xml error or non-compliant schema.
        /// </returns>
        private bool HandleXmlErrorScenario(string fileName, IReadOnlyCollection<RulesetImportInformation> rulesetCollection)
        {
            // Only the first matching entry is reported. FirstOrDefault below cannot return null
            // because Any already found a match.
            if (!rulesetCollection.Any(x => XmlErrorScenario.Contains(x.ElementInformation.SchemaInformation.SchemaStatus)))
            {
                return false;
            }

            PublishRulesetEvent(fileName, string.Empty, string.Empty, null, string.Empty, SchemaStatus.None, RulesetImportStatus.RulesetImportInProgress);
            RulesetImportInformation errorInformation = rulesetCollection.FirstOrDefault(x => XmlErrorScenario.Contains(x.ElementInformation.SchemaInformation.SchemaStatus));
            HandleXmlError(fileName, errorInformation.ElementInformation.SchemaInformation);
            return true;
        }

        /// <summary>
        /// This method handles the processing of the collection when primary schema error.
        /// </summary>
        /// <param name="fileName">The import file name.</param>
        /// <param name="rulesetCollection">Collection of imported ruleset.</param>
        /// <returns>
        /// True if the file contains primary schema error.
        /// </returns>
        private bool HandlePrimaryScehmaErrorScenario(string fileName, IReadOnlyCollection<RulesetImportInformation> rulesetCollection)
        {
            // Entries without an XRuleset are excluded, so errorInformation.XRuleset below is
            // non-null.
            if (!rulesetCollection.Any(x => x.XRuleset != null && PrimarySchemaValidationScenario.Contains(x.XRuleset.SchemaInformation.SchemaStatus)))
            {
                return false;
            }

            PublishRulesetEvent(fileName, string.Empty, string.Empty, null, string.Empty, SchemaStatus.None, RulesetImportStatus.RulesetImportInProgress);
            RulesetImportInformation errorInformation = rulesetCollection.FirstOrDefault(x => x.XRuleset != null && PrimarySchemaValidationScenario.Contains(x.XRuleset.SchemaInformation.SchemaStatus));
            HandleRulesetErrorScenario(errorInformation.XRuleset, fileName);
            return true;
        }

        /// <summary>
        /// This method validates the ruleset attributes.
        /// </summary>
        /// <param name="xRuleset">The ruleset object.</param>
        /// <param name="fileName">Name of the input file path.</param>
        private void VerifyRulesetProperty(XRuleset xRuleset, string fileName)
        {
            if (m_IsAborted)
            {
                return;
            }

            string rulesetName = xRuleset.RulesetName;

            // Missing and invalid attributes are not exclusive. A ruleset can produce both events.
            if (xRuleset.MissingAttributes.Count > 0)
            {
                PublishRulesetEvent(fileName, rulesetName, string.Empty, xRuleset.MissingAttributes.ToArray(), string.Empty, SchemaStatus.MissingMandatoryAttribute, RulesetImportStatus.None);
            }

            if (m_IsAborted)
            {
                return;
            }

            if (xRuleset.InvalidValueAttributes.Count > 0)
            {
                PublishRulesetEvent(fileName, rulesetName, string.Empty, xRuleset.InvalidValueAttributes.ToArray(), string.Empty, SchemaStatus.InvalidPropertyValue, RulesetImportStatus.None);
            }
        }

        /// <summary>
        /// This method validates the standard and custom rules.
        /// </summary>
        /// <param name="xRuleset">The ruleset object.</param>
        /// <param name="fileName">Name of the input file path.</param>
        private void VerifyRule(XRuleset xRuleset, string fileName)
        {
            if (m_IsAborted)
            {
                return;
            }

            string rulesetName = xRuleset.RulesetName;
            // A ruleset with no rules has nothing more to check.
            if (xRuleset.SchemaInformation.SchemaStatus == SchemaStatus.NoRulesFound)
            {
                return;
            }

            foreach (XRule xRule in xRuleset.Rules)
            {
                if (m_IsAborted)
                {
                    return;
                }

                string ruleName = xRule.GetRuleAttribute("Name") ?? string.Empty;
                string[] mandatoryAttributes = { "Name", "Type", "Enabled" };
                // The rule does not meet the schema. Only the invalid attributes that are also
                // mandatory are reported, and checking stops for all remaining rules of this
                // ruleset.
                if (!xRule.IsSchemaHasValidValue)
                {
                    PublishRulesetEvent(fileName, rulesetName, ruleName, xRule.InvalidValueAttributes.Where(x => mandatoryAttributes.Contains(x)).ToArray(), xRule.LineInformation.ToString(), SchemaStatus.InvalidProperty, RulesetImportStatus.None);
                    return;
                }

                // An invalid value skips the missing-attribute and additional-property checks for
                // this rule only, then moves to the next rule.
                if (xRule.HasInvalidValueAttributes)
                {
                    PublishRulesetEvent(fileName, rulesetName, ruleName, xRule.InvalidValueAttributes.ToArray(), xRule.LineInformation.ToString(), SchemaStatus.InvalidProperty, RulesetImportStatus.None);
                    continue;
                }

                if (m_IsAborted)
                {
                    return;
                }

                if (xRule.MissingAttributes.Count > 0)
                {
                    PublishRulesetEvent(fileName, rulesetName, ruleName, xRule.MissingAttributes.ToArray(), xRule.LineInformation.ToString(), SchemaStatus.MissingMandatoryProperty, RulesetImportStatus.None);
                }

                VerifyAdditionalProperty(xRuleset, xRule, fileName);
            }
        }

        /// <summary>
        /// This method validates the additional properties.
        /// </summary>
        /// <param name="xRuleset">The ruleset object.</param>
        /// <param name="xRule">The rule object.</param>
        /// <param name="fileName">Name of the input file path.</param>
        private void VerifyAdditionalProperty(XRuleset xRuleset, XRule xRule, string fileName)
        {
            if (m_IsAborted)
            {
                return;
            }

            string rulesetName = xRuleset.RulesetName;
            string ruleName = xRule.GetRuleAttribute("Name") ?? string.Empty;

            // This tests the ruleset's status, not the rule's, so it skips additional properties
            // for every rule of the ruleset.
            if (xRuleset.SchemaInformation.SchemaStatus == SchemaStatus.NoAdditionalPropertiesFound)
            {
                return;
            }

            foreach (XAdditionalProperty xAdditionalProperty in xRule.AdditionalProperties)
            {
                if (m_IsAborted)
                {
                    return;
                }

                // Reported against "Name". The return stops the remaining properties of this rule
                // only, and VerifyRule continues with the next rule.
                if (!xAdditionalProperty.IsSchemaHasValidValue)
                {
                    PublishRulesetEvent(fileName, rulesetName, ruleName, new[] { "Name" }, xAdditionalProperty.LineInformation.ToString(), SchemaStatus.MissingMandatoryAdditionalPropertyName, RulesetImportStatus.None);
                    return;
                }

                // Any invalid value also ends the checks for this rule's remaining properties.
                if (xAdditionalProperty.HasInvalidValueAttributes)
                {
                    PublishRulesetEvent(fileName, rulesetName, ruleName, xAdditionalProperty.InvalidValueAttributes.ToArray(), xAdditionalProperty.LineInformation.ToString(), SchemaStatus.MissingMandatoryAdditionalPropertyName, RulesetImportStatus.None);
                    return;
                }

                if (m_IsAborted)
                {
                    return;
                }

                if (xAdditionalProperty.MissingAttributes.Count > 0)
                {
                    PublishRulesetEvent(fileName, rulesetName, ruleName, xAdditionalProperty.MissingAttributes.ToArray(), xAdditionalProperty.LineInformation.ToString(), SchemaStatus.MissingMandatoryAdditionalPropertyValue, RulesetImportStatus.None);
                }
            }
        }

        /// <summary>
        /// This method checks whether any duplicate rulesets exist in the file or
        /// in the storage.
        /// </summary>
        /// <param name="xRulesetCollection">The xml object list.</param>
        /// <param name="fileName">Name of the input file path.</param>
        private void VerifyRulesetIsUnique(List<XRuleset> xRulesetCollection, string fileName)
        {
            // With no named rulesets there is nothing to compare, and the storage lookup is
            // skipped.
            if (xRulesetCollection.Count <= 0)
            {
                return;
            }

            // The ids collected here feed the storage check even when the in-file check fails, so
            // one file can publish both events.
            if (!m_XRulesetImport.IsRulesetUniqueInFile(xRulesetCollection, out List<string> rulesetIdCollection))
            {
                PublishFileEvent(fileName, FileImportStatus.ContentNotUniqueInFile);
            }

            if (!m_XRulesetImport.IsRulesetUniqueInStorage(rulesetIdCollection, m_DalManager))
            {
                PublishFileEvent(fileName, FileImportStatus.ContentNotUniqueInStorage);
            }
        }

        /// <summary>
        /// This method handles the processing of the collection when non-xml error.
        /// </summary>
        /// <param name="errorXRuleset">The xml object in which the exception or non-compliant schema occurred.</param>
        /// <param name="fileName">Name of the input file path.</param>
        private void HandleRulesetErrorScenario(XRuleset errorXRuleset, string fileName)
        {
            // Without a profile id the ruleset name is left blank in the event.
            string rulesetName = errorXRuleset.SchemaInformation.SchemaStatus == SchemaStatus.MissingMandatoryProfileId ? string.Empty : errorXRuleset.RulesetName;
            // Only the first recorded line is reported. This is null when no line info exists.
            string lineInformation = errorXRuleset.SchemaInformation.LineInfo?.FirstOrDefault()?.ToString();
            PublishRulesetEvent(fileName, rulesetName, string.Empty, null, lineInformation, errorXRuleset.SchemaInformation.SchemaStatus, RulesetImportStatus.None);
        }

        /// <summary>
        /// This method publishes the xml error given by the xml schema
        /// to the testsuite.
        /// </summary>
        /// <param name="fileName">The import file name.</param>
        /// <param name="schemaErrorInformation">The error information.</param>
        private void HandleXmlError(string fileName, SchemaValidationInformation schemaErrorInformation)
        {
            // Prefers the line position, then the parser message, then an empty string, so the
            // event always carries text.
            string errorInformation = schemaErrorInformation.LineInfo?.FirstOrDefault()?.ToString() ?? schemaErrorInformation.ErrorMessage ?? string.Empty;
            PublishRulesetEvent(fileName, string.Empty, string.Empty, null, errorInformation, schemaErrorInformation.SchemaStatus, RulesetImportStatus.None);
        }

        /// <summary>
        /// This method is responsible for updating the status of import file.
        /// </summary>
        /// <param name="fileName">Name of the input file path.</param>
        /// <param name="fileImportStatus">The status of the particluar file.</param>
        private void PublishFileEvent(string fileName, FileImportStatus fileImportStatus)
        {
            // With no subscribers this does nothing.
            PublishStatus?.Invoke(this, new FileImportEventArgs { FileName = fileName, FileImportStatus = fileImportStatus });
        }

        /// <summary>
        /// This method is responsible for updating the status of ruleset.
        /// </summary>
        /// <param name="fileName">Name of the input file path.</param>
        /// <param name="rulesetName">The ruleset name.</param>
        /// <param name="ruleName">The rule name.</param>
        /// <param name="attributes">The mandatory attributes like, name, profileId, attributes etc., related file contents.</param>
        /// <param name="lineInformation">Line info contains the line number of the corresponding file.</param>
        /// <param name="schemaStatus">SchemaStatus of the validation of particular file.</param>
        /// <param name="rulesetImportStatus">Status of the ruleset import.</param>
        private void PublishRulesetEvent(string fileName, string rulesetName, string ruleName, string[] attributes, string lineInformation, SchemaStatus schemaStatus, RulesetImportStatus rulesetImportStatus = RulesetImportStatus.None)
        {
            // A null ruleset name or attribute list is normalized. The rule name and line
            // information are passed through and may be null.
            PublishStatus?.Invoke(this, new RulesetImportEventArgs
            {
                FileName = fileName,
                RulesetName = rulesetName ?? string.Empty,
                RuleName = ruleName,
                Attributes = attributes ?? new string[0],
                LineInformation = lineInformation,
                SchemaStatus = schemaStatus,
                RulesetImportStatus = rulesetImportStatus
            });
        }
    }
}
