using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport
{
    /// <summary>
    /// Clipboard utility class for <see cref="AdditionalProperty"/>.
    /// </summary>
    internal static class AdditionalPropertyClipboardUtility
    {
        #region Internal methods

        /// <summary>
        /// Checks if the idependent formatter has copied additional properties.
        /// </summary>
        /// <param name="independentFormatter">The independent formatter instance.</param>
        /// <param name="targetRuleBrowsable">Rule Browsable</param>
        /// <param name="workingContext">The Working Context.</param>
        /// <returns>True if the formatter has copied additional properties, otherwise false.</returns>
        internal static bool DoesTheFormatterHaveCopiedAdditionalProperty(IIndependentFormatter independentFormatter, IBrowsable targetRuleBrowsable, IWorkingContext workingContext)
        {
            // A null formatter answers false here, while the paste path throws for the same input.
            if (independentFormatter == null)
            {
                return false;
            }

            var copiedAdditionalPropertyBrowsables = GetAdditionalPropertyClipboardObjects(independentFormatter);

            // The count is zero when the clipboard is empty or holds no additional properties.
            if (copiedAdditionalPropertyBrowsables.Count <= 0)
            {
                return false;
            }

            // Pasting is offered only while every copied property still exists in its source rule.
            if (!CheckCopiedAdditionalPropertyIsAlive(copiedAdditionalPropertyBrowsables, workingContext))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Pastes the copied addition properties.
        /// </summary>
        /// <param name="formatter">The formatter which contains the copied additional properties.</param>
        /// <param name="targetRulesetBrowsable">The ruleset browsable to where the additional property are to be pasted.</param>
        /// <param name="targetRuleBrowsable">The rule browsable to where the additional property are to be pasted.</param>
        /// <returns>True if paste operation is successful, otherwise false.</returns>
        internal static bool PasteAdditionalProperty(IIndependentFormatter formatter, IBrowsable targetRulesetBrowsable, IBrowsable targetRuleBrowsable)
        {
            // A null formatter throws ArgumentNullException from the helper.
            var copiedAdditionalPropertyBrowsables = GetAdditionalPropertyClipboardObjects(formatter);

            // The session comes from the target ruleset's working context, and the paste runs
            // through the named workflow.
            var wfHandler = StyleguideManager.GetSessionInstance(targetRulesetBrowsable.GetService<IWorkingContext>()).WorkflowManager.GetWorkflow("Ruleset.PasteAdditionalProperty");

            var testsuiteInformation = CreateTestsuiteInformationForAdditionalPropertyPaste(targetRulesetBrowsable, targetRuleBrowsable, copiedAdditionalPropertyBrowsables);

            // The workflow is executed against the parent of the target ruleset.
            var platformWrapper = new PlatformWrapper(targetRulesetBrowsable.GetService<ParentBrowsable>().Parent);
            // The result must be a List of IAdditionalPropertyDO. Another type throws
            // InvalidCastException, and a null result throws from Any below.
            var convertedAdditionalProperties = (List<IAdditionalPropertyDO>)wfHandler.Execute(platformWrapper, testsuiteInformation, false).Result;

            // When nothing was converted, neither the rule domain object nor the browsable
            // collection is touched.
            if (!convertedAdditionalProperties.Any())
            {
                return false;
            }

            var ruleDO = targetRuleBrowsable.GetService<IRuleDO>();
            // The rule domain object's list is extended first. The collection Add below then
            // decides the return value, with the domain object already holding the new items.
            ruleDO.AdditionalProperties.AddRange(convertedAdditionalProperties);

            var additionalPropertyCollection = targetRuleBrowsable.GetService<AdditionalPropertyCollection>();
            return additionalPropertyCollection.Add(convertedAdditionalProperties, targetRuleBrowsable, false);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates Testsuite Information properties for Additional Property paste operation.
        /// </summary>
        /// <param name="targetRulesetBrowsable">Target ruleset browsable where copies additional property will be pasted.</param>
        /// <param name="targetRuleBrowsable">Target rule browsable where copies additional property will be pasted.</param>
        /// <param name="sourceAdditionalPropertyBrowsables">The copied additional property browsables.</param>
        /// <returns>List which contains Testsuite Information properties for Additional Property paste operation.</returns>
        private static List<TestsuiteInformation> CreateTestsuiteInformationForAdditionalPropertyPaste(IBrowsable targetRulesetBrowsable, IBrowsable targetRuleBrowsable, IEnumerable<IBrowsable> sourceAdditionalPropertyBrowsables)
        {
            var testsuiteInformationCollection = new List<TestsuiteInformation>();

            // One entry is built per copied property. Copying three properties into one rule
            // yields three entries that share the same ParentId and Id.
            foreach (var sourceAdditionalPropertyBrowsable in sourceAdditionalPropertyBrowsables)
            {
                // The source rule is found through the parent browsable of the copied property, so
                // each copied browsable must have a parent that provides an IRuleDO.
                var rule = sourceAdditionalPropertyBrowsable.GetService<ParentBrowsable>().Parent.GetService<IRuleDO>();

                var testsuiteInformation = new TestsuiteInformation
                {
                    ParentId = targetRulesetBrowsable.GetService<IDomainObject>().Id,
                    Id = targetRuleBrowsable.GetService<IDomainObject>().Id,
                    Data = new Dictionary<string, object>
                    {
                        {"PasteSourceRulesetId", rule.ParentId},
                        {"PasteSourceRuleId", rule.Id},
                        {"PasteSourceAdditionalPropertyId", sourceAdditionalPropertyBrowsable.GetService<IAdditionalPropertyDO>().Id},
                    },
                    UndoDescription = new UndoDescription
                    {
                        ResourceId = "Undo_CopyRule",
                        ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                        TypeName = typeof(Resources).FullName,
                        SupportedValues = new object[] { string.Empty },
                    },
                    CommandId = "Testsuite.Update",
                };

                testsuiteInformationCollection.Add(testsuiteInformation);
            }

            return testsuiteInformationCollection;
        }

        /// <summary>
        /// Gets the additional property browsables which are present in the clipboard.
        /// </summary>
        /// <param name="formatter">Independent formatter instance.</param>
        /// <returns>List of additional property browsables which are present in the clipboard.</returns>
        private static List<IBrowsable> GetAdditionalPropertyClipboardObjects(IIndependentFormatter formatter)
        {
            if (formatter == null)
            {
                throw new ArgumentNullException(nameof(formatter));
            }
            // A null result from the clipboard yields an empty list, never null. Only objects
            // whose RealObject is an AdditionalProperty are kept, and the cast then requires them
            // to be browsables.
            return formatter
                .GetClipboardObjects(ClipboardObjectRoleFilter.MatchAll)
                ?.Where(target => target.RealObject is AdditionalProperty)
                .Select(target => target.RealObject)
                .Cast<IBrowsable>()
                .ToList()
                ?? new List<IBrowsable>();
        }

        /// <summary>
        /// Checks if the copied additional property which is currently present in the clipboard is unaltered.
        /// </summary>
        /// <param name="additionalPropertyBrowsables">Additional property browsables which are currently present in the clipboard.</param>
        /// <param name="viewWorkingContext">Current working context.</param>
        /// <returns>
        /// True if the copied additional property is unaltered, otherwise false.
        /// </returns>
        private static bool CheckCopiedAdditionalPropertyIsAlive(List<IBrowsable> additionalPropertyBrowsables, IWorkingContext viewWorkingContext)
        {
            // The first failing property stops the loop with false. An empty list returns true.
            foreach (var additionalPropertyBrowsable in additionalPropertyBrowsables)
            {
                var ruleBrowsable = additionalPropertyBrowsable.GetService<ParentBrowsable>().Parent;

                // The source rule is checked once per copied property, so a rule with several
                // copied properties is checked repeatedly.
                if (!ClipboardUtility.CheckCopiedRuleIsAlive(new List<IBrowsable> { ruleBrowsable }, viewWorkingContext))
                {
                    return false;
                }

                var additionalPropertyCollection = ruleBrowsable.GetService<AdditionalPropertyCollection>();

                if (additionalPropertyCollection == null)
                {
                    return false;
                }

                var apBrowsables = additionalPropertyCollection.Cast<IBrowsable>();
                // The copied property counts as present only if an entry with the same domain
                // object id is still in its rule's collection.
                var isCopiedAdditionalPropertyAvailable = apBrowsables.Any(x => x.GetService<IDomainObject>().Id == additionalPropertyBrowsable.GetService<IDomainObject>().Id);

                if (!isCopiedAdditionalPropertyAvailable)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
