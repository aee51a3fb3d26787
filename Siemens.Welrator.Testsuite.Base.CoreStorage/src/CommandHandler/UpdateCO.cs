/*
 * Handles the "Testsuite.Update" command on a test suite core object. OnExecute takes the first
 * command object and reads a TestsuiteInformation from the "UpdateInformation" argument. It then
 * walks the Data entries and sends each one by key: the expando key goes to the generic attribute
 * set, "Scope" goes to UpdateScopeByLink, and any other key goes to the core attributes.
 * OnGetDescription later reads the result stored on the command and, after a successful run,
 * builds its text from the "UndoDescription" argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Testsuite.Model;

namespace Siemens.Welrator.Testsuite.Base.CoreStorage.CommandHandler
{
    /// <summary>
    /// Class for Testsuite.Update command handler action.
    /// </summary>
    internal class UpdateCO : BaseCommandHandler
    {
        /// <inheritdoc/>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The comparison is ordinal and therefore case-sensitive, so an ID such as
            // "testsuite.update" is not handled by this class.
            return command.CommandID.Equals("Testsuite.Update", StringComparison.Ordinal);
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

            // The enabled state comes from the same ID check as OnIsResponsible, so the UI shows
            // the command enabled only for "Testsuite.Update".
            updateUi.Enabled = OnIsResponsible(command);

            return true;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <param name="command">Command to execute.</param>
        /// <returns>The command result.</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            // Only the first command object is used; any further objects are ignored.
            if (command.CommandObjects == null || command.CommandObjects.Count < 1)
            {
                throw new ArgumentException("CommandObjects");
            }
            var testsuiteCoreObject = (ICoreObject)command.CommandObjects[0];
            TestsuiteInformation testsuiteInfo = null;
            // If the key is missing or its value is null, the method returns NothingDone without
            // touching any attribute or link. A value of another type makes the cast throw.
            if (command.Arguments.AllKeys.Contains("UpdateInformation"))
            {
                testsuiteInfo = (TestsuiteInformation)command.Arguments["UpdateInformation"];
            }
            if (testsuiteInfo == null)
            {
                return new CommandResult(CommandReturnCodes.NothingDone);
            }
            // The result starts as Successful and only a "Scope" entry replaces it. For example,
            // Data holding "Name" plus a "Scope" entry with a null list renames the object but
            // returns NothingDone.
            var updateResult = new CommandResult(CommandReturnCodes.Successful);
            foreach (var data in testsuiteInfo.Data)
            {
                switch (data.Key)
                {
                    case "Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes":
                        var expandoAttributes = (IGenericAttributeSet)testsuiteCoreObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));
                        // This re-reads the same entry by its key instead of using data.Value. The
                        // value must be a List of TestsuiteExpandoInformation or the cast throws.
                        foreach (var testsuiteExpandoInformation in (List<TestsuiteExpandoInformation>)testsuiteInfo.Data["Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes"])
                        {
                            SetAttributeValue(expandoAttributes, testsuiteExpandoInformation.PropertyName, testsuiteExpandoInformation.PropertyValue);
                        }
                        break;
                    case "Scope":
                        // A null value passes the cast as null, and UpdateScopeByLink then clears
                        // the existing links and reports NothingDone.
                        updateResult = UpdateScopeByLink(testsuiteCoreObject, (List<object>)testsuiteInfo.Data[data.Key]);
                        break;
                    default:
                        var coreAttributes = (ICoreAttributes)testsuiteCoreObject.GetAttributeSet(typeof(ICoreAttributes));
                        // The ICoreAttributes overload applies only the key "Name"; every other
                        // key is dropped silently.
                        SetAttributeValue(coreAttributes, data.Key, data.Value);
                        break;
                }
            }
            return updateResult;
        }

        /// <summary>
        /// Update the scopes of the Testsuite CO.
        /// </summary>
        /// <param name="testsuiteCoreObject">The testsuite core object to update.</param>
        /// <param name="selectedSplObjects">The selected SPL objects.</param>
        /// <returns>The command result.</returns>
        private CommandResult UpdateScopeByLink(ICoreObject testsuiteCoreObject, List<object> selectedSplObjects)
        {
            // Memento-Pattern is not supported for collection of Links.
            // Remove all existing COs before a new scope will be stored.
            testsuiteCoreObject.RemoveLinks(TestsuiteData.ExecutionScopeRelation);

            // The links were already removed above, so a null list still leaves the test suite
            // with an empty scope.
            if (selectedSplObjects == null)
            {         
                return new CommandResult(CommandReturnCodes.NothingDone);
            }

            // Each element must be an ICoreObject or the cast throws. Deleted objects are skipped,
            // so they do not become links.
            foreach (var selectedSplObject in selectedSplObjects)
            {
                ICoreObject splCo = (ICoreObject)selectedSplObject;
                if (!splCo.IsDeleted)
                {
                    testsuiteCoreObject.AddLink(TestsuiteData.ExecutionScopeRelation, splCo);
                }
            }

            // The result carries the whole input list, including deleted objects that were not
            // linked.
            return new CommandResult(CommandReturnCodes.Successful, selectedSplObjects);
        }

        /// <summary>
        /// Set attribute value in attribute set.
        /// </summary>
        /// <param name="coreAttributes">Core attributes.</param>
        /// <param name="attributeName">Attribute name.</param>
        /// <param name="attributeValue">Attribute value.</param>
        private void SetAttributeValue(ICoreAttributes coreAttributes, string attributeName, object attributeValue)
        {
            if (attributeName.Equals("Name", StringComparison.Ordinal))
            {
                // The value is stored through ToString(), so a null value throws here instead of
                // clearing the name.
                coreAttributes.Name = attributeValue.ToString();
            }
        }

        /// <summary>
        /// Set attribute value in attribute set.
        /// </summary>
        /// <param name="expandoAttributes">Expando attributes.</param>
        /// <param name="attributeName">Attribute name.</param>
        /// <param name="attributeValue">Attribute value.</param>
        private void SetAttributeValue(IGenericAttributeSet expandoAttributes, string attributeName, object attributeValue)
        {
            // Name and value are passed through unchanged, so expando entries are not filtered the
            // way core attributes are.
            expandoAttributes.SetAttribute(attributeName, attributeValue);
        }

        /// <summary>
        /// Get description of command.
        /// </summary>
        /// <param name="command">Command to get description.</param>
        /// <param name="simpleDescription">Simple description.</param>
        /// <param name="detailedDescription">Detailed description.</param>
        /// <param name="tooltipText">Tooltip text.</param>
        /// <exception cref="System.ArgumentNullException">An ArgumentNullException will be thrown if command is null.</exception>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Any return code other than Successful leaves all three descriptions as this empty
            // string.
            MultiLanguageString description = new MultiLanguageString(string.Empty);
            CommandResult commandResult = command.CommandResult;
            if (commandResult.ReturnCode == CommandReturnCodes.Successful)
            {
                // After a successful run the command must carry an "UndoDescription" argument of
                // type UndoDescription, or the cast fails.
                var updateDescription = (UndoDescription)command.Arguments["UndoDescription"];
                description = new MultiLanguageString(updateDescription.ResourceId, updateDescription.ResourceAssembly, updateDescription.TypeName, updateDescription.SupportedValues);
            }

            // All three out parameters receive the same MultiLanguageString instance.
            simpleDescription = detailedDescription = tooltipText = description;
        }

        /// <summary>
        /// Callback to provide undo behavior of command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>TargetUndoBehavior enum.</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            // None is returned for every command, whatever its arguments or result.
            return TargetUndoBehavior.None;
        }
    }
}
