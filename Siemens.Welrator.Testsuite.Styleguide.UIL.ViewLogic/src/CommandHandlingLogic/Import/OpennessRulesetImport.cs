namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import
{
    using System;
    using System.Linq;

    using BL;
    using BL.Policies;
    using Common;
    using Common.ConfigAccess.Import;
    using BL.Data;
    using Events;
    using Services;

    using Base.BL.Workflow.Internal;

    using Common.ConfigAccess;
    using Common.SmartPolicies;
    using Siemens.Automation.CommonServices;
    using UIL.BrowsableMgmt.AppManagement;
    
    /// <summary>
    /// Follows rule set import events from an automation workflow. It aborts the workflow with a
    /// readable ExceptionMessage on a fatal status or a check the user did not disable.
    /// </summary>
    internal class OpennessRulesetImport : ImportRulesetHandler, IWorkflowExtensionHandler
    {
        /// <summary>
        /// Constant string message for Ruleset Non unique in the selected file.
        /// </summary>
        private const string RulesetNameNotUniqueInFileMessage =
            "The rule set file contains a object with the same name multiple times.";

        /// <summary>
        /// Constant string message for Ruleset Non unique in the storage.
        /// </summary>
        private const string RulesetNameNotUniqueInStorageMessage =
            "The composition already contains an object with the same name.";

        /// <summary>
        /// Constant string message for Ruleset failure.
        /// </summary>
        private const string RulesetImportFailureMessage =
            "An error occurred during rule set generation. Line/Row: {0} Error in rule set definition";

        /// <summary>
        /// Constant string message for Rules failure.
        /// </summary>
        private const string RuleImportFailureMessage =
            "An error occurred during rule set \"{0}\" generation. Line/Row: {1} Error in rule set definition";

        /// <summary>
        /// Constant string message for missing property attributes.
        /// </summary>
        private const string PropertyMissingAttributeMessage =
            "Import failed, Rule set \"{0}\" configured with missing attributes is not possible";

        /// <summary>
        /// Constant string message for missing attributes.
        /// </summary>
        private const string MissingAttributeMessage =
            "Import failed, Rule set \"{0}\" configured with missing attributes is not possible";

        /// <summary>
        /// Constant string message for invalid attribute values.
        /// </summary>
        private const string AttributeInvalidValueMessage =
            "Import of rule set \"{0}\" with invalid attribute values is not possible";

        /// <summary>
        /// Schema statuses for XML error scenario.
        /// </summary>
        private readonly SchemaStatus[] XmlErrorScenario =
       {
            SchemaStatus.XmlContainsProblematicElement,
            SchemaStatus.XmlElementMismatch,
            SchemaStatus.XmlContainsUnnecessaryElement,
            SchemaStatus.XmlCannotBeRead,
            SchemaStatus.FileNotSupported,
            SchemaStatus.XSDValidationIgnoreFileSerilizationError,
            SchemaStatus.XmlInvalid
        };

        /// <summary>
        /// Schema statuses for XSD validation error scenario.
        /// </summary>
        private readonly SchemaStatus[] PrimarySchemaValidationScenario = { SchemaStatus.EmptyValidationResults, SchemaStatus.XSDValidationError };

        /// <summary>
        /// Schema statuses for secondary XSD validation error scenario.
        /// </summary>
        private readonly SchemaStatus[] SecondaySchemaValidationScenario =
        {
            SchemaStatus.MissingAttributes,
            SchemaStatus.QueryCannotBeRead,
            SchemaStatus.QueryInvalid,
            SchemaStatus.UnknownAttributeReference,
            SchemaStatus.InvalidAttributeReference,
            SchemaStatus.PropertyInvalidValue,
            SchemaStatus.MissingReferenceUnits,
            SchemaStatus.MissingReferenceUnitsAttributes,
            SchemaStatus.UnitAttributeValueMissing,
            SchemaStatus.InvalidErrorLevel,
            SchemaStatus.NonNumericInput,
            SchemaStatus.MinMaxInvalid
        };

        /// <summary>
        /// Constant string messages for Rule mandatory attributes.
        /// </summary>
        private readonly string[] RuleMandatoryAttributes = { "name", "localIdentifier", "errorLevel", "query" };

        /// <summary>
        /// Object denoting the FileLoadOptions.
        /// </summary>
        private readonly FileLoadOptions m_FileLoadOptions;

        /// <summary>
        /// Field Member for workflow extension.
        /// </summary>
        private IWorkflowExtension m_WorkflowExtension;

        /// <summary>
        /// Ruleset and rule specific loadoptions
        /// </summary>
        private RulesetValidateOption[] m_ApplicableRulesetValidator;

        /// <summary>
        /// Gets the Exception Message for any abort conditions while importing.
        /// </summary>
        public string ExceptionMessage { get; private set; }

        internal OpennessRulesetImport(ISessionInformation session, ProgressWindow progress, FileLoadOptions fileLoadOptions, RulesetLoadOptions rulesetLoadOptions)
            : base(session, progress)
        {
            m_FileLoadOptions = fileLoadOptions;
            MapRulesetValidator(rulesetLoadOptions);
        }

        /// <summary>
        /// Creates the workflow extension handler.
        /// </summary>
        /// <returns>The workflow extension handler.</returns>
        protected override IWorkflowExtensionHandler GetWorkflowExtensionHandler()
        {
            // The import object itself receives the workflow events, so registration and aborts
            // work on this instance's state.
            return this;
        }

        /// <summary>
        /// Dispose the workflow extension
        /// </summary>
        /// <param name="shouldDispose">
        /// The should Dispose.
        /// </param>
        protected override void Dispose(bool shouldDispose)
        {
            // The reference is kept only for cancellation and is dropped before base disposal
            // runs.
            m_WorkflowExtension = null;
            base.Dispose(shouldDispose);
        }

        /// <summary>
        /// Registers the workflow extension publish result event handler.
        /// </summary>
        /// <param name="workflowExtension">The workflow extension.</param>
        public void RegisterPublishResultEvent(IWorkflowExtension workflowExtension)
        {
            // A null extension is ignored, and the stored extension stays unchanged.
            if (workflowExtension == null)
            {
                return;
            }

            // Subscribing the same extension twice would handle every event twice, advancing
            // progress twice per event.
            workflowExtension.PublishStatus += WorkflowExtension_PublishStatus;

            // store the workflow extension, is used for cancellation
            m_WorkflowExtension = workflowExtension;
        }

        /// <summary>
        /// Unregisters the workflow extension publish result event handler.
        /// </summary>
        /// <param name="workflowExtension">The workflow extension.</param>
        public void UnregisterPublishResultEvent(IWorkflowExtension workflowExtension)
        {
            // A null extension is ignored. The stored reference is kept after unsubscribing and is
            // cleared only on dispose.
            if (workflowExtension == null)
            {
                return;
            }

            workflowExtension.PublishStatus -= WorkflowExtension_PublishStatus;
        }

        /// <summary>
        /// Handles the PublishStatus event of the workflowExtension object.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void WorkflowExtension_PublishStatus(object sender, WorkflowEventArgs e)
        {
            // Progress advances for every published event, before the event type is examined.
            Progress.ContinueProgress();

            // The two type checks run independently rather than as alternatives, so each matching
            // handler runs.
            RulesetImportEventArgs rulesetImportEventArgs = e as RulesetImportEventArgs;
            if (rulesetImportEventArgs != null)
            {
                SetRulesetImportStatus(rulesetImportEventArgs);
            }

            FileImportEventArgs fileImportEventArgs = e as FileImportEventArgs;
            if (fileImportEventArgs != null)
            {
                SetFileImportStatus(fileImportEventArgs);
            }
        }

        /// <summary>
        /// Method to Set File Import Status
        /// </summary>
        /// <param name="fileEventArgs">Event Argument denoting the file import context</param>
        private void SetFileImportStatus(FileImportEventArgs fileEventArgs)
        {
            // Each new file clears the previous message, so an earlier failure is not reported
            // against a later file. This runs before the Override check, so it applies with every
            // file load option.
            if (fileEventArgs.FileImportStatus == FileImportStatus.Importing)
            {
                ExceptionMessage = string.Empty;
                Progress.ProgressCoreText = fileEventArgs.FileName;
                return;
            }

            // With the Override file load option, duplicate rule set names in the file or in the
            // composition do not abort the import.
            if (m_FileLoadOptions == FileLoadOptions.Override)
            {
                return;
            }

            switch (fileEventArgs.FileImportStatus)
            {
                case FileImportStatus.RulesetNameNotUniqueInFile:
                    ExceptionMessage = RulesetNameNotUniqueInFileMessage;
                    // Abort uses the extension stored at registration. Events arrive only through
                    // that subscription, so the field is set whenever this runs.
                    m_WorkflowExtension.Abort();
                    return;

                case FileImportStatus.RulesetNameNotUniqueInComposition:
                    ExceptionMessage = RulesetNameNotUniqueInStorageMessage;
                    m_WorkflowExtension.Abort();
                    return;
            }
        }

        /// <summary>
        /// Method to Set Ruleset Import Info
        /// </summary>
        /// <param name="rulesetEventArgs">Event Argument denoting the Ruleset import context</param>
        private void SetRulesetImportStatus(RulesetImportEventArgs rulesetEventArgs)
        {
            if (rulesetEventArgs.RulesetImportStatus == RulesetImportStatus.Generating)
            {
                Progress.ProgressCoreText = rulesetEventArgs.FileName;
                // A missing rule set name is shown as an empty string instead of failing the
                // format call.
                Progress.ProgressText = string.Format(
               RulesetFeedback.Information_GeneratingRulesets,
               rulesetEventArgs.RulesetName ?? string.Empty);

                return;
            }

            // XML and primary schema failures abort whatever the load options are. The message
            // carries only the line information, not the rule set name.
            if (XmlErrorScenario.Contains(rulesetEventArgs.SchemaStatus) ||
                PrimarySchemaValidationScenario.Contains(rulesetEventArgs.SchemaStatus))
            {
                // The line information fills the only placeholder in the failure message.
                ExceptionMessage = string.Format(RulesetImportFailureMessage, rulesetEventArgs.LineInformation);
                m_WorkflowExtension.Abort();
                return;
            }

            // AdditionalPropertyAttributeValueIsInvalid is not listed among the secondary
            // statuses, so it is left to the load-option checks. The message carries
            // both the rule set name and the line information.
            if (SecondaySchemaValidationScenario.Contains(rulesetEventArgs.SchemaStatus))
            {
                ExceptionMessage = string.Format(
                    RuleImportFailureMessage,
                    rulesetEventArgs.RulesetName,
                    rulesetEventArgs.LineInformation);

                m_WorkflowExtension.Abort();
                return;
            }

            // Only statuses outside the fixed abort lists reach the load-option checks.
            ValidateRulesetLoadOptions(rulesetEventArgs);
        }

        /// <summary>
        /// Method to validate the status against additional ruleset load options
        /// </summary>
        /// <param name="rulesetEventArgs">Event Argument denoting the Ruleset import context</param>
        private void ValidateRulesetLoadOptions(RulesetImportEventArgs rulesetEventArgs)
        {
            // With an empty validator list, no load-option check runs and the status passes
            // without an abort.
            foreach (RulesetValidateOption ruleValidator in m_ApplicableRulesetValidator)
            {
                // The flag is reset for each validator. The first validator that fails aborts the
                // workflow and ends the loop, so ExceptionMessage keeps the text set by that
                // validator.
                bool isRulesetLoadable = true;

                switch (ruleValidator)
                {
                    case RulesetValidateOption.PropertyErrors:
                        // Only PropertyTypeNotFound and PropertyValidationFailure lead into
                        // ValidatePropertyError from here.
                        if (new[] { SchemaStatus.PropertyTypeNotFound, SchemaStatus.PropertyValidationFailure }
                           .Contains(rulesetEventArgs.SchemaStatus))
                        {
                            isRulesetLoadable = isRulesetLoadable && ValidatePropertyError(rulesetEventArgs);
                        }

                        break;
                    case RulesetValidateOption.RuleMissingAttributes:
                        if (rulesetEventArgs.SchemaStatus == SchemaStatus.RuleMissingAttributes)
                        {
                            isRulesetLoadable = isRulesetLoadable && ValidateMissingRuleAttribute(rulesetEventArgs);
                        }

                        break;
                    case RulesetValidateOption.AdditionalPropertyMissingAttributes:
                        if (rulesetEventArgs.SchemaStatus
                            == SchemaStatus.RuleAdditionalPropertyAttributesNotDefined)
                        {
                            isRulesetLoadable = isRulesetLoadable && ValidateMissingAdditionalPropertyAttribute(rulesetEventArgs);
                        }

                        break;
                    case RulesetValidateOption.RuleAttributeInvalidValue:
                        if (rulesetEventArgs.SchemaStatus == SchemaStatus.RuleAttributeValueIsInvalid)
                        {
                            isRulesetLoadable = isRulesetLoadable && ValidateInvalidRuleAttribute(rulesetEventArgs);
                        }

                        break;
                    case RulesetValidateOption.AdditionalPropertyAttributeValueIsInvalid:
                        if (rulesetEventArgs.SchemaStatus == SchemaStatus.AdditionalPropertyAttributeValueIsInvalid)
                        {
                            isRulesetLoadable = isRulesetLoadable && ValidateInvalidAdditionalPropertyAttribute(rulesetEventArgs);
                        }
                        break;
                }

                if (!isRulesetLoadable)
                {
                    m_WorkflowExtension.Abort();
                    return;
                }
            }
        }

        /// <summary>
        /// Ruleset Errors validation like, PropertyType not found, PropertyValidationFailure
        /// </summary>
        /// <param name="rulesetEventArgs">
        /// The ruleset event args.
        /// </param>
        /// <returns>
        /// Status of Ruleset Load validation, if false terminate the process.
        /// </returns>
        private bool ValidatePropertyError(RulesetImportEventArgs rulesetEventArgs)
        {
            // Statuses other than the two listed here pass as loadable.
            switch (rulesetEventArgs.SchemaStatus)
            {
                case SchemaStatus.PropertyTypeNotFound:
                    ExceptionMessage = string.Format(
                        MissingAttributeMessage,
                        rulesetEventArgs.RulesetName);
                    return false;
                case SchemaStatus.PropertyValidationFailure:
                    ExceptionMessage = string.Format(
                       AttributeInvalidValueMessage,
                       rulesetEventArgs.RulesetName);
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Ruleset Errors validation for missing mandatory attributes (Such as name, query, etc) if rule has any missing mandatory attribute,
        /// we terminate the process with respective error message
        /// </summary>
        /// <param name="rulesetEventArgs">
        /// Ruleset event args.
        /// </param>
        /// <returns>
        /// Status of Ruleset Load validation, if false terminate the process.
        /// </returns>
        private bool ValidateMissingRuleAttribute(RulesetImportEventArgs rulesetEventArgs)
        {
            // Callers already filter on this status; any other status passes as loadable.
            if (rulesetEventArgs.SchemaStatus != SchemaStatus.RuleMissingAttributes)
            {
                return true;
            }

            // When the reported attributes include any mandatory rule attribute (name,
            // localIdentifier, errorLevel, query), the message names the rule set and its line.
            // Otherwise the generic missing-attribute message is used. Both paths return false.
            if (RuleMandatoryAttributes.Any(x => rulesetEventArgs.Attributes.Contains(x)))
            {
                ExceptionMessage = string.Format(
                RuleImportFailureMessage,
                rulesetEventArgs.RulesetName,
                rulesetEventArgs.LineInformation);

                return false;
            }

            ExceptionMessage = string.Format(
                MissingAttributeMessage,
                rulesetEventArgs.RulesetName);
            return false;
        }

        /// <summary>
        /// Ruleset Errors validation for missing additional property attributes (such as name, type, mandatory, value, etc) if ruleset
        /// has any missing additional property attribute, we treminate the process with respective error message
        /// </summary>
        /// <param name="rulesetEventArgs">
        /// Ruleset event args.
        /// </param>
        /// <returns>
        /// Status of Ruleset Load validation, if false terminate the process.
        /// </returns>
        private bool ValidateMissingAdditionalPropertyAttribute(RulesetImportEventArgs rulesetEventArgs)
        {
            // Any status other than undefined additional property attributes passes as loadable.
            if (rulesetEventArgs.SchemaStatus
                != SchemaStatus.RuleAdditionalPropertyAttributesNotDefined)
            {
                return true;
            }

            ExceptionMessage = string.Format(
            MissingAttributeMessage,
            rulesetEventArgs.RulesetName);
            return false;
        }

        /// <summary>
        /// Ruleset Errors validation for invalid mandatory attributes (Such as invalid localIdentifier, errorLevel) if rule has any invalid mandatory
        /// attribute, we terminate the process with respective error message
        /// </summary>
        /// <param name="rulesetEventArgs">
        /// The ruleset event args.
        /// </param>
        /// <returns>
        /// Status of Ruleset Load validation, if false terminate the process.
        /// </returns>
        private bool ValidateInvalidRuleAttribute(RulesetImportEventArgs rulesetEventArgs)
        {
            // Any status other than an invalid rule attribute value passes as loadable.
            if (rulesetEventArgs.SchemaStatus != SchemaStatus.RuleAttributeValueIsInvalid)
            {
                return true;
            }

            // Same split as for missing attributes: a mandatory rule attribute gives the message
            // with line information, and any other attribute gives the invalid-value message. Both
            // paths return false.
            if (RuleMandatoryAttributes.Any(x => rulesetEventArgs.Attributes.Contains(x)))
            {
                ExceptionMessage = string.Format(
                   RuleImportFailureMessage, 
                   rulesetEventArgs.RulesetName,
                   rulesetEventArgs.LineInformation);

                return false;
            }

            ExceptionMessage = string.Format(
                   AttributeInvalidValueMessage,
                   rulesetEventArgs.RulesetName);

            return false;
        }

        /// <summary>
        /// Ruleset Errors validation for missing additional property attributes if ruleset has any invalid additional property attribute,
        /// we treminate the process with respective error message
        /// </summary>
        /// <param name="rulesetEventArgs">
        /// Ruleset event args.
        /// </param>
        /// <returns>
        /// Status of Ruleset Load validation, if false terminate the process
        /// </returns>
        private bool ValidateInvalidAdditionalPropertyAttribute(RulesetImportEventArgs rulesetEventArgs)
        {
            // Any status other than an invalid additional property value passes as loadable.
            if (rulesetEventArgs.SchemaStatus != SchemaStatus.AdditionalPropertyAttributeValueIsInvalid)
            {
                return true;
            }

            ExceptionMessage = string.Format(
                AttributeInvalidValueMessage,
                rulesetEventArgs.RulesetName);

            return false;
        }

        /// <summary>
        /// Split the additional ruleset load options like (IgnorePropertyError, IgnoreMissingAttribute, SkipInvalidObjects)
        /// </summary>
        /// <param name="rulesetLoadOptions">
        /// User specified ruleset load option
        /// </param>
        /// <returns>
        /// User specified ruleset load options
        /// </returns>
        private RulesetLoadOptions[] GetUserSpecifiedRulesetLoadOptions(RulesetLoadOptions rulesetLoadOptions)
        {
            var userSelectedOptions = new System.Collections.Generic.List<RulesetLoadOptions>();

            // Each flag is tested on its own, so a combined value yields one entry per set flag.
            // Example: IgnorePropertyErrors | SkipInvalidObjects gives those two entries.
            if ((rulesetLoadOptions & RulesetLoadOptions.IgnorePropertyErrors) == RulesetLoadOptions.IgnorePropertyErrors)
            {
                userSelectedOptions.Add(RulesetLoadOptions.IgnorePropertyErrors);
            }

            if ((rulesetLoadOptions & RulesetLoadOptions.IgnoreMissingAttributes) == RulesetLoadOptions.IgnoreMissingAttributes)
            {
                userSelectedOptions.Add(RulesetLoadOptions.IgnoreMissingAttributes);
            }

            if ((rulesetLoadOptions & RulesetLoadOptions.SkipInvalidObjects) == RulesetLoadOptions.SkipInvalidObjects)
            {
                userSelectedOptions.Add(RulesetLoadOptions.SkipInvalidObjects);
            }

            // None is added only when the value is exactly None, and never alongside another flag.
            if (rulesetLoadOptions == RulesetLoadOptions.None)
            {
                userSelectedOptions.Add(RulesetLoadOptions.None);
            }

            return userSelectedOptions.ToArray();
        }

        /// <summary>
        /// Method to auto map the ruleset validation options based on ruleset load options provided by user
        /// </summary>
        /// <param name="rulesetLoadOptions">
        /// User specified ruleset load option
        /// </param>
        private void MapRulesetValidator(RulesetLoadOptions rulesetLoadOptions)
        {
            // These are the only options that can switch off a validator. None is not listed, so
            // it removes nothing and leaves all five validators active.
            RulesetLoadOptions[] allRulesetLoadOptions = new[] { RulesetLoadOptions.IgnorePropertyErrors, RulesetLoadOptions.IgnoreMissingAttributes, RulesetLoadOptions.SkipInvalidObjects };
            RulesetLoadOptions[] userProvidedRulesetLoadOptions = GetUserSpecifiedRulesetLoadOptions(rulesetLoadOptions);

            // A validator is active for each option the user did not select, so choosing an Ignore
            // or Skip option switches its checks off. Example: with only IgnoreMissingAttributes
            // selected, the applicable options are IgnorePropertyErrors and SkipInvalidObjects.
            // The active validators are then PropertyErrors, RuleAttributeInvalidValue and
            // AdditionalPropertyAttributeValueIsInvalid.
            RulesetLoadOptions[] applicableLoadOptions = allRulesetLoadOptions.Where(x => !userProvidedRulesetLoadOptions.Contains(x)).ToArray();

            // When all three options are selected, no validator remains and no load-option check
            // can abort an import.
            if (applicableLoadOptions.Length == 0)
            {
                m_ApplicableRulesetValidator = new RulesetValidateOption[0];
                return;
            }

            var applicableValidations = new System.Collections.Generic.List<RulesetValidateOption>();

            foreach (RulesetLoadOptions applicableLoadOption in applicableLoadOptions)
            {
                switch (applicableLoadOption)
                {
                    case RulesetLoadOptions.IgnorePropertyErrors:
                        applicableValidations.Add(RulesetValidateOption.PropertyErrors);
                        break;
                    case RulesetLoadOptions.IgnoreMissingAttributes:
                        // One option covers both rule attributes and additional property
                        // attributes, so both missing-attribute validators are added together.
                        applicableValidations.Add(RulesetValidateOption.RuleMissingAttributes);
                        applicableValidations.Add(RulesetValidateOption.AdditionalPropertyMissingAttributes);
                        break;
                    case RulesetLoadOptions.SkipInvalidObjects:
                        // SkipInvalidObjects covers invalid values in both rule attributes and
                        // additional property attributes.
                        applicableValidations.Add(RulesetValidateOption.RuleAttributeInvalidValue);
                        applicableValidations.Add(RulesetValidateOption.AdditionalPropertyAttributeValueIsInvalid);
                        break;
                }
            }

            m_ApplicableRulesetValidator = applicableValidations.ToArray();
        }
    }
}
