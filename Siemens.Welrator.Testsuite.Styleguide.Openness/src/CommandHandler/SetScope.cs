using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Welrator.Testsuite.Openness;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler.ScopeHandling;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.ScopeSelector;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    /// <summary>
    /// Implementation of ScopeAPI-SetScope().
    /// <para>
    /// Set current homogenous rule set scope with given objects and options.
    /// <para>1. Devices (PLC, PC) - All objects will be converted to device
    /// <para>2. Software (PLC program, technology, library) - Children (PLC Program 1, PLC program 2) if selected containers (Program respectively)
    /// <para>3. Types - All the type objects to be added as selected.
    /// <para>4. Tags - All the tag table objects to be added as selected.
    /// <para>5. Other objects can be added to empty rule set scope
    /// </para>
    /// </summary>
    internal class SetScope : BaseCommandHandler
    {
        #region Constants

        /// <summary>
        /// Defines ScopeAPI method name 
        /// <para>RuleConfiguration.Scope.SetScope()
        /// </para>
        /// </summary>
        private const string SetScopeMethodName = "SetScope";

        /// <summary>
        /// Constant string to represent SetScope API parameter
        /// <para> RuleConfiguration.Scope.SetScope(.., SetUpdateOption updateOption,..)
        /// </para>>
        /// </summary>
        private const string UpdateOptions = "updateOptions";

        /// <summary>
        /// Constant string to represent SetScope API parameter
        /// <para> RuleConfiguration.Scope.SetScope(InformationItems selectedInformation, ..)
        /// </para>>
        /// </summary>
        private const string SelectedInformation = "selectedInformation";

        /// <summary>
        /// UI Provider
        /// </summary>
        private readonly ITargetUiDataProvider m_UiProvider;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SetScope"/> class.
        /// </summary>
        public SetScope(ITargetUiDataProvider uiProvider)
        {
            // Fails at construction so that RetrieveScopeInformation always has a UI provider to
            // pass to the target conversion.
            m_UiProvider = uiProvider ?? throw new ArgumentNullException("Target-UI configuration not available");
        }

        #endregion

        #region Command Target Specific Overrides

        /// <inheritdoc/>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // This ID must equal the key OpennessDispatcher registers for this handler, because
            // the dispatcher also asks the handler itself.
            return command.CommandID == "Testsuite.Styleguide.Openness.SetScope";
        }

        /// <inheritdoc/>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // The assignment both sets Enabled and returns that same value.
            return updateUi.Enabled = this.OnIsResponsible(command);
        }

        /// <inheritdoc/>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Validation must run before GetActionParameter, which indexes Arguments["Parameters"]
            // and casts it without further checks.
            this.PerformCommandValidation(command);

            Constants.UpdateOptions updateOtions;
            IBrowsable[] selectedBrowsables;

            this.GetActionParameter(command, out updateOtions, out selectedBrowsables);

            // This is safe only after PerformCommandValidation, which demands exactly one command
            // object; the cast throws if that object is not an IBrowsable.
            IBrowsable ruleSetBrowsable = (IBrowsable)command.CommandObjects[0];
            SessionInformation session = StyleguideManager.GetSessionInstance(command.WorkingContext);

            List<IBrowsable> validBrowsables;
            // A non-empty string means validation failed, and its text becomes the user message.
            string result = this.RetrieveScopeInformation(command, selectedBrowsables, out validBrowsables, updateOtions);

            if (!string.IsNullOrEmpty(result))
            {
                // Validation failures come back as a Failed result carrying a UserException rather
                // than being thrown to the caller.
                return new CommandResult(CommandReturnCodes.Failed) { Exception = new UserException("FeedbackStyleguide", "Text_MessageCell", result) };
            }

            /// 2. - Create a browsable collection out of the browsable objects
            BrowsableCollection targetCollection = new BrowsableCollection(validBrowsables, BrowsableCollectionBehavior.Default);
            SaveScopeHandler saveScope = new SaveScopeHandler();
            // The collection is disposed only after UpdateScopeData returns, because that call
            // reads it.
            bool isScopeChanged = saveScope.UpdateScopeData(targetCollection, ruleSetBrowsable, session);
            
            targetCollection.Dispose();

            // ReturnValue tells the caller whether the stored scope actually changed, not merely
            // that the call ran.
            return new CommandResult(CommandReturnCodes.Succeeded) { ReturnValue = isScopeChanged };
        }

        /// <inheritdoc/>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.ModifiesTarget;
        }

        /// <inheritdoc/>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // The same undo text serves as simple description, detailed description and tooltip.
            MultiLanguageString simpleMessage = new MultiLanguageString("UndoRedo_ScopeModified", typeof(Resources).Assembly.ManifestModule.Name, typeof(Resources).FullName, string.Empty);
             simpleDescription = detailedDescription = tooltipText = simpleMessage;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Performs API-command validation
        /// </summary>
        /// <param name="command">Executing command</param>
        private void PerformCommandValidation(ICommand command)
        {
            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }

            if (command.CommandObjects.Count != 1)
            {
                throw new ArgumentException("Command Objects count is not matching");
            }

            if (command.Arguments == null)
            {
                throw new ArgumentException("Arguments is NULL");
            }

            if (command.Arguments.Count == 0)
            {
                throw new ArgumentOutOfRangeException("Arguments are not available");
            }

            if (!command.Arguments.AllKeys.Contains("ActionName"))
            {
                throw new ArgumentException("ActionName is missing");
            }

            // ActionName must be exactly "SetScope" (ordinal, case-sensitive); a non-string value
            // fails here too.
            if (!SetScopeMethodName.Equals(command.Arguments["ActionName"] as string))
            {
                throw new InvalidOperationException("Incorrect method call");
            }

            if (!command.Arguments.AllKeys.Contains("Parameters"))
            {
                throw new ArgumentException("Parameters are missing");
            }

            List<KeyValuePair<string, object>> parameters = command.Arguments["Parameters"] as List<KeyValuePair<string, object>>;

            if (parameters == null)
            {
                throw new System.IO.InvalidDataException("Parameters are missing");
            }

            // Both keys are optional in practice: when one is absent, GetActionParameter falls
            // back to Override or a null selection.
            string[] mandatoryParameters = { UpdateOptions, SelectedInformation };

            // This rejects any key other than the two known ones; an empty list passes.
            if (!parameters.All(x => mandatoryParameters.Contains(x.Key)))
            {
                throw new System.IO.InvalidDataException("Parameters are missing");
            }
        }

        /// <summary>
        /// Retrieves two values
        /// 1. Update options 2. Selected Browsables if any
        /// </summary>
        /// <param name="command">Executing command</param>
        /// <param name="updateOptions">1. Update options (out param)</param>
        /// <param name="selectedBrowsables">2. Selected Browsables (out param)</param>
        private void GetActionParameter(ICommand command, out Constants.UpdateOptions updateOptions, out IBrowsable[] selectedBrowsables)
        {
            // These defaults apply when a key is absent from the list.
            updateOptions = Constants.UpdateOptions.Override;
            selectedBrowsables = null;

            List<KeyValuePair<string, object>> parameters = command.Arguments["Parameters"] as List<KeyValuePair<string, object>>;          
            foreach (KeyValuePair<string, object> apiParam in parameters)
            {
                switch (apiParam.Key)
                {
                    case UpdateOptions:
                        // Unboxing throws InvalidCastException unless the value is exactly a
                        // Constants.UpdateOptions.
                        updateOptions = (Constants.UpdateOptions)apiParam.Value;
                        break;
                    case SelectedInformation:
                        // The value must already be an IBrowsable[]; other collection types throw
                        // here.
                        selectedBrowsables = (IBrowsable[])apiParam.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Retrieves complete scope information which has passed validation .
        /// </summary>
        /// <param name="command">Executing command</param>
        /// <param name="inputCollection">Selected Browsables</param>
        /// <param name="validBrowsables">Processed valid browsables (out)</param>
        /// <param name="updateOption">Update option</param>
        /// <returns>Validation status</returns>
        private string RetrieveScopeInformation(ICommand command, IBrowsable[] inputCollection, out List<IBrowsable> validBrowsables, Constants.UpdateOptions updateOption)
        {
            validBrowsables = new List<IBrowsable>();
      
            // In order to handle incremental update we need to fetch existing scope content by calling ScopeAPI- GetScope()
            if (updateOption != Constants.UpdateOptions.Override)
            {
                object getScopeContent = new GetScope().Execute(command).ReturnValue;
                // If GetScope does not return a collection, the input is used unchanged.
                if (getScopeContent is IBrowsableCollection)
                {
                    List<IBrowsable> existingBrowsableContent = (getScopeContent as IBrowsableCollection).Cast<IBrowsable>().ToList();
                    if (inputCollection != null)
                    {
                        existingBrowsableContent.AddRange(inputCollection);
                    }

                    inputCollection = existingBrowsableContent.ToArray();
                }                
            }
                      
            // This check comes after the merge, so a null selection passes when the rule set
            // already has a scope.
            if (inputCollection == null || inputCollection.Length == 0)
            {
                return "Rule set scope cannot be empty";
            }

            // Duplicates from the merge collapse under the default equality of the browsables,
            // keeping first occurrences.
            inputCollection = inputCollection.Distinct().ToArray();

            /// 1. - Use hierarchy manager to validate the given set of objects based on the browsable types
            HierarchyManager hierarchyManager = new HierarchyManager(ScopeHelper.InitializeGenericBrowser(command.WorkingContext));
            List<object> unmappedBrowsables = new List<object>();

            // Convert the MES objects to TiaProject browsable counter part
            foreach (IBrowsable currentBrowsable in inputCollection)
            {
                // Each input object is resolved to its project browsable counterpart one by one,
                // in input order.
                object tiaBrowsable = new TiaBrowsableUtility().ResolveOpennessProjectBrowsable(currentBrowsable);
                unmappedBrowsables.Add(tiaBrowsable);
            }

            BrowsableCollection targetedBrowsables = new TargetConverter().ConvertControllerTargetDataToDomainContext(unmappedBrowsables, m_UiProvider);

            foreach (IBrowsable currentBrowsable in targetedBrowsables)
            {
                 // Objects that fail the hierarchy check are dropped silently; an error is
                 // reported only if none survive.
                 if (hierarchyManager.IsElementValid(currentBrowsable))
                 {
                     hierarchyManager.AddElement(currentBrowsable);
                 }
            }
           
            // Get the processed collection
            targetedBrowsables.Dispose();
            // The result comes from the hierarchy manager, so it can differ in count and content
            // from the objects passed in.
            validBrowsables = hierarchyManager.GetProcessedBrowsable();

            if (validBrowsables.Count == 0)
            {
                return "Mentioned objects are not supported by Style guide";
            }

            // Return empty means successfully validated.
            return string.Empty;
        }

        #endregion
    }
}
