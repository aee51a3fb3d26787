/*
 * Decides which copied rulesets can keep their names when pasted into a target folder. For each
 * copied browsable, the code reads the Name property and runs the
 * "Testsuite.RulesetName.UniqueCheck" workflow against the target folder. It also rejects a name
 * that was already accepted earlier in the same batch, comparing names with invariant-culture
 * lowercasing. Every input then goes to exactly one of the two out lists, keeping its input order.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;

#endregion

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic
{
    internal class RulesetUniqueNameChecker
    {
        /// <summary>
        /// Returns false and sets both out lists to null when the copied list is empty. Otherwise
        /// it returns true with both lists filled, and either of them may be empty.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "session", Justification = "False positive")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "rootFolder", Justification = "False positive")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "copiedBrowsables", Justification = "False positive")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Ruleset may not be null- False Positive" )]
        internal bool FindBrowsablesWithUniqueName( List<IBrowsable> copiedBrowsables, IBrowsable rootFolder, SessionInformation session, 
                                                             out IList<IBrowsable> rulesetsWithUniqueName, out IList<IBrowsable> rulesetsWithNonUniqueName)
        {
            if (copiedBrowsables == null)
            {
                throw new ArgumentNullException("copiedBrowsables");
            }
            if (rootFolder == null)
            {
                throw new ArgumentNullException("rootFolder");
            }
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            IWorkflowManager workManager = session.WorkflowManager;
            // Holds the lowercased names accepted so far in this batch.
            List<string> allRulesetNames = new List<string>();

            List<Tuple<IBrowsable, bool>> results = new List<Tuple<IBrowsable, bool>>();

            if (copiedBrowsables == null || copiedBrowsables.Count == 0)
            {
                rulesetsWithNonUniqueName = null;
                rulesetsWithUniqueName = null;
                return false;
            }

            //Check whether ruleset name already exists in the target ?
            foreach (IBrowsable copiedRuleset in copiedBrowsables)
            {
                string copiedRulesetName = copiedRuleset.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue.ToString();

                // The workflow is looked up again on every iteration.
                IWorkflow uniqueCheck = workManager.GetWorkflow("Testsuite.RulesetName.UniqueCheck");

                // Only the "Name" entry carries data; the other fields are empty placeholders.
                TestsuiteInformation jobDefinition = new TestsuiteInformation
                {
                    ParentId = string.Empty,
                    Id = string.Empty,
                    Data = new Dictionary<string, object>
                    {
                        { "Name", copiedRulesetName}
                    },
                    UndoDescription = new UndoDescription
                    {
                        ResourceId = string.Empty,
                        ResourceAssembly = string.Empty,
                        TypeName = string.Empty,
                        SupportedValues = new object[] { string.Empty }
                    },
                    CommandId = string.Empty
                };


                IPlatformWrapper folderTarget = new PlatformWrapper(rootFolder);
                // A name counts as unique only when the workflow status is Success; any other
                // status marks it as a duplicate.
                bool isNameUnique = uniqueCheck.Execute(folderTarget, new List<TestsuiteInformation> { jobDefinition }).Status == Status.Success;

                //checks for duplicate entries of same name
                isNameUnique = !allRulesetNames.Contains(copiedRulesetName.ToLower(CultureInfo.InvariantCulture)) && isNameUnique;

                // Only accepted names are recorded. Example: copies "Alpha", "alpha" and "Beta"
                // that all pass the workflow give "Alpha" true (list becomes {alpha}), "alpha"
                // false and "Beta" true.
                if (isNameUnique)
                {
                    allRulesetNames.Add(copiedRulesetName.ToLower(CultureInfo.InvariantCulture));
                }
                results.Add(new Tuple<IBrowsable, bool>(copiedRuleset, isNameUnique));
            }
           

            // For the example above, the non-unique list is [alpha] and the unique list is [Alpha,
            // Beta].
            rulesetsWithNonUniqueName = results.Where(x => !x.Item2).Select(x => x.Item1).ToList();
            rulesetsWithUniqueName = results.FindAll(x => x.Item2).Select(x => x.Item1).ToList();

            return true;

        }

    }
}
