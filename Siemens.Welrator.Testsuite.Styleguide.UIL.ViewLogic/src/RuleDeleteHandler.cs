/*
 * Deletes rules, or clears values in rule cells, through workflows. DeleteRule builds one entry
 * per rule with its id, parent id and undo text, and runs "Application.Styleguide.UIDeleteRule".
 * Unless that run fails, it then removes the rules from the parent ruleset's Rules collection.
 * DeleteRuleData asks PrepareTestSuiteInformation to map each rule browsable and its column names
 * to an entry whose Data sets every editable, non-empty multi-language property to an empty
 * string. PrepareTestSuiteInformation also collects those property adapters for the caller to
 * refresh. Entries with nothing to clear are dropped, and the rest go to "Ruleset.UpdateRule".
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic
{
    /// <summary>
    /// RuleDeleteHandler class
    /// </summary>
    internal class RuleDeleteHandler
    {
        /// <summary>
        /// Method to delete Rule
        /// </summary>
        /// <param name="rulesTobeDeleted">List of Browsables Rules TobeDelete</param>
        /// <param name="parentObject">ParentBrowsable Object</param>
        /// <param name="session">Session Information object</param>
        /// <returns>true if deletion is success else false</returns>
        internal bool DeleteRule(IList<IBrowsable> rulesTobeDeleted, IBrowsable parentObject, SessionInformation session)
        {
            // An empty list counts as success and runs no workflow.
            if (rulesTobeDeleted.Count <= 0)
            {
                return true;
            }

            var testsuiteInformation = new List<TestsuiteInformation>();
            foreach (IBrowsable ruleBrowsable in rulesTobeDeleted)
            {
                var ruledo = ruleBrowsable.GetService<IRuleDO>();
                // The undo text depends on the list size. For example, deleting 3 rules gives
                // "Undo_DeleteRules" with the argument "3", while a single rule gives
                // "Undo_DeleteRule" with that rule's name.
                testsuiteInformation.Add(new TestsuiteInformation()
                {
                    Id = ruledo.Id,
                    ParentId = ruledo.ParentId,
                    Data = new Dictionary<string, object>(),
                    UndoDescription = new UndoDescription()
                    {
                        ResourceId =  rulesTobeDeleted.Count > 1 ? "Undo_DeleteRules" : "Undo_DeleteRule",
                        ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                        TypeName = typeof(Resources).FullName,
                        SupportedValues = rulesTobeDeleted.Count > 1 ? new[] { rulesTobeDeleted.Count.ToString() } : new[] { ruledo.Name }
                    },
                    CommandId = "Testsuite.Update"
                });
            }

            var workflow = session.WorkflowManager.GetWorkflow("Application.Styleguide.UIDeleteRule");
            // The workflow runs on parentObject's parent browsable. parentObject itself must
            // expose the IRulesetDO that the rules are removed from below.
            var platformWrapper = new PlatformWrapper(parentObject.GetService<ParentBrowsable>().Parent);
            // Only Status.Failure stops the method here. Any other status goes on to the in-memory
            // removal.
            if (workflow.Execute(platformWrapper, testsuiteInformation, false).Status == Status.Failure)
            {
                return false;
            }

            var parentRulesetDO = parentObject.GetService<IRulesetDO>();
            bool ruleDeletionStatus = true;
            foreach (IBrowsable ruleToDelete in rulesTobeDeleted)
            {
                // The &= accumulates across the loop: one Remove that returns false makes the
                // whole result false, but the loop still removes the remaining rules. For example,
                // with 3 rules where the second is not in the collection, the result is true &
                // false & true = false, and the first and third rules are still removed.
                ruleDeletionStatus &= parentRulesetDO.Rules.Remove(ruleToDelete.GetService<IRuleDO>());
            }
            if (!ruleDeletionStatus)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method to Delete Ruleset Data 
        /// </summary>
        /// <param name="dataTobeDeletedForRules">Data to be deleted</param>
        /// <param name="rootFolder">Root Folder to which the rules belong</param>
        /// <param name="session">Session Information Object</param>
        /// <param name="propertyAdapterList">List of PropertyAdapter to be updated after update command</param>
        /// <exception cref="System.ArgumentNullException">If one of the passed arguments are null or incorrect</exception>
        /// <returns>return true if job is success else false</returns>
        internal bool DeleteRuleData(
                        IDictionary<IBrowsable, IList<string>> dataTobeDeletedForRules,
                        IBrowsable rootFolder,
                        SessionInformation session,
                        out IList<IPropertyAdapter> propertyAdapterList)
        {
            if (dataTobeDeletedForRules == null)
            {
                throw new ArgumentNullException("dataTobeDeletedForRules");
            }
            if (rootFolder == null)
            {
                throw new ArgumentNullException("rootFolder");
            }
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // Unlike DeleteRule, the wrapper is built on rootFolder directly rather than on a
            // parent browsable.
            IPlatformWrapper platformWrapper = new PlatformWrapper(rootFolder);
            // propertyAdapterList is filled before any early return, so the caller receives the
            // collected adapters even when the method returns false.
            List<TestsuiteInformation> testsuiteInformations = PrepareTestSuiteInformation(dataTobeDeletedForRules, out propertyAdapterList);
            var workflow = session.WorkflowManager.GetWorkflow("Ruleset.UpdateRule");

            // An empty dictionary is reported as false, unlike DeleteRule, where an empty list
            // counts as success.
            if (testsuiteInformations == null || testsuiteInformations.Count == 0)
            {
                return false;
            }
            // Entries whose Data stayed empty are removed, so the workflow sees only rules with
            // something to clear. This happens when every column was read-only, not
            // multi-language, or already empty. If no entries remain, the method returns false
            // without running the workflow.
            testsuiteInformations.RemoveAll(
                                    information => information.Data.Count == 0);
            if (testsuiteInformations.Count == 0)
            {
                return false;
            }
            // Any status other than Success is reported as false.
            if (workflow.Execute(
                        platformWrapper,
                        testsuiteInformations, false).Status != Status.Success)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// method to Prepare Testsuite information
        /// </summary>
        /// <param name="cellsToDelete">cells to be Deleted</param>
        /// <param name="propertyAdapterList">List of PropertyAdapter Objects</param>
        /// <returns>list of TestsuiteInformation Object</returns>
        private List<TestsuiteInformation> PrepareTestSuiteInformation(IDictionary<IBrowsable, IList<string>> cellsToDelete, out IList<IPropertyAdapter> propertyAdapterList)
        {
            // The list is built in dictionary enumeration order, with at most one entry per rule
            // id.
            List<TestsuiteInformation> testsuitinformationList = new List<TestsuiteInformation>();
            propertyAdapterList = new List<IPropertyAdapter>();

            foreach (KeyValuePair<IBrowsable, IList<string>> cellToDelete in cellsToDelete)
            {
                TestsuiteInformation testsuitinformation = new TestsuiteInformation();

                IRuleDO ruleDO = cellToDelete.Key.GetService<IRuleDO>();
                IPropertyContainer properyContainer = cellToDelete.Key.GetService<IPropertyContainer>();

                testsuitinformation.Id = ruleDO.Id;
                testsuitinformation.ParentId = ruleDO.ParentId;

                // If an earlier browsable already produced an entry for the same rule id, this
                // browsable's columns are added to that existing entry. The continue then prevents
                // a second entry for the same id.
                var ruleMatch = testsuitinformationList.Where(x => x.Id.Equals(ruleDO.Id)).ToList();
                if (ruleMatch.Count > 0)
                {
                    foreach (var item in ruleMatch)
                    {
                        foreach (string columnName in cellToDelete.Value)
                        {
                            // A column qualifies only if the container holds a
                            // MultiLanguagePropertyAdapter under that name that is not read-only
                            // and whose value's string form is non-empty. A null container makes
                            // the ?. yield null, so the column is skipped.
                            MultiLanguagePropertyAdapter multiLangProperyAdapterValue = properyContainer?[columnName] as MultiLanguagePropertyAdapter;
                            if (multiLangProperyAdapterValue != null && !multiLangProperyAdapterValue.ReadOnly && !multiLangProperyAdapterValue.PropertyValue.ToString().IsNullOrEmpty())
                            {
                                propertyAdapterList.Add(multiLangProperyAdapterValue);
                                // Clearing a cell is expressed as the adapter name mapped to
                                // string.Empty. The same adapter is also recorded for the caller.
                                item.Data.Add(multiLangProperyAdapterValue.PropertyAdapterName, string.Empty);
                            }
                        }
                    }
                    continue;
                }
                else
                {
                    foreach (string columnName in cellToDelete.Value)
                    {
                        MultiLanguagePropertyAdapter multiLangProperyAdapterValue = properyContainer?[columnName] as MultiLanguagePropertyAdapter;
                        // The undo description is reassigned on each column with identical values.
                        // A new entry whose column list is empty gets no undo description from
                        // this loop.
                        testsuitinformation.UndoDescription = new UndoDescription
                        {
                            ResourceId = "Undo_CellDelete",
                            ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                            TypeName = typeof(Resources).FullName,
                            SupportedValues = new string[0]
                        };
                        if (multiLangProperyAdapterValue != null && !multiLangProperyAdapterValue.ReadOnly && !multiLangProperyAdapterValue.PropertyValue.ToString().IsNullOrEmpty())
                        {
                            propertyAdapterList.Add(multiLangProperyAdapterValue);
                            testsuitinformation.Data.Add(multiLangProperyAdapterValue.PropertyAdapterName, string.Empty);
                        }
                    }
                }
                // New entries are added even when their Data is empty. DeleteRuleData filters
                // those out afterwards.
                testsuitinformation.CommandId = "Testsuite.Update";
                testsuitinformationList.Add(testsuitinformation);
            }
            return testsuitinformationList;
        }

    }
}
