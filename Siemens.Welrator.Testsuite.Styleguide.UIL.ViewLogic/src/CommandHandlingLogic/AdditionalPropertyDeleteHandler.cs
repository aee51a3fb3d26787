/*
 * Turns selected additional properties, or selected cells of them, into update requests and runs
 * those requests through a workflow that the session's workflow manager provides.
 * DeleteAdditionalProperty makes one request per selected property, each carrying the owning rule
 * and the property id, and sends them all in one workflow call. DeleteAdditionalPropertyData
 * checks its arguments and lets PrepareTestSuiteInformation build the requests, which also
 * collects the editable property adapters whose values are being cleared, before it runs a
 * different workflow. Both methods find the rule by following ParentBrowsable links upward, and
 * both report success only when the workflow returns Status.Success.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic
{
    using Automation.Basics.Browsing;
    using Automation.Basics.DataBinding;
    using Automation.Basics.Extensions;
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

    internal class AdditionalPropertyDeleteHandler
    {
        /// <summary>
        /// Deletes the Additional Property from the Additional Property Folder.
        /// </summary>
        /// <param name="additionalPropertiesTobeDeleted">Collection having all the Additional Property that are to be deleted.</param>
        /// <param name="session">The session information.</param>
        /// <returns>The boolean value indicating whether the deletion is performed successfully or not.</returns>
        internal bool DeleteAdditionalProperty(IList<IBrowsable> additionalPropertiesTobeDeleted, SessionInformation session)
        {
            // An empty selection counts as success, and no workflow is fetched or run.
            if (additionalPropertiesTobeDeleted.Count <= 0)
            {
                return true;
            }

            // Both variables are overwritten on each pass of the loop, so after it they hold the
            // last item's parent and rule, and the root lookup below depends on that last item.
            IBrowsable parentRecipeDataBrowsable = null;
            IRuleDO currentRule = null;
            List<TestsuiteInformation> testSuiteInformationDO = new List<TestsuiteInformation>();
            foreach (IBrowsable selectedCollection in additionalPropertiesTobeDeleted)
            {
                //// Actual AdditionalProperty instance to pass to workflow.
                IAdditionalPropertyDO additionalPropertyToBeDeleted = selectedCollection.GetService<IAdditionalPropertyDO>();
                parentRecipeDataBrowsable = selectedCollection.GetService<ParentBrowsable>().Parent;
                currentRule = parentRecipeDataBrowsable.GetService<IRuleDO>();

                // There is one request per selected property, and its Id is the owning rule's id
                // rather than the property's. Two properties of the same rule therefore give two
                // requests with the same Id, which differ only in their AdditionalPropertyDoId
                // value.
                testSuiteInformationDO.Add(new TestsuiteInformation
                {
                    Id = currentRule.Id,
                    ParentId = currentRule.ParentId,
                    Data = new Dictionary<string, object>() { { "AdditionalPropertyDoId", additionalPropertyToBeDeleted.Id } },
                    UndoDescription = new UndoDescription()
                    {
                        ResourceId = "Undo_DeleteAdditionalProperty",
                        ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                        TypeName = typeof(Resources).FullName,
                        SupportedValues = new object[] { currentRule.Name }
                    },
                    CommandId = "Testsuite.Update"
                });
            }

            // This walks further up from the last item's rule: rule, then recipeRoot, then
            // recipeRoot's parent, which the platform wrapper wraps. All selected items are
            // therefore taken to sit under that same tree.
            IBrowsable recipeRoot = parentRecipeDataBrowsable.GetService<ParentBrowsable>().Parent;
            IWorkflow workFlow = session.WorkflowManager.GetWorkflow("Application.Styleguide.UIDeleteAdditionalProperty");
            IPlatformWrapper platformWrapper = new PlatformWrapper(recipeRoot.GetService<ParentBrowsable>().Parent);
            // Only Status.Success counts as success; any other status yields false.
            return workFlow.Execute(platformWrapper, testSuiteInformationDO, false).Status == Status.Success;
        }

        /// <summary>
        /// Deletes the Additional Property Data from the Additional Property Folder.
        /// </summary>
        /// <param name="dataTobeDeletedForAdditionalProperties">Collection having all the Additional Property Data that are to be deleted.</param>
        /// <param name="session">The session information.</param>
        /// <returns>The boolean value indicating whether the deletion is performed successfully or not.</returns>
        internal bool DeleteAdditionalPropertyData(IDictionary<IBrowsable, IList<string>> dataTobeDeletedForAdditionalProperties, IBrowsable rootFolder, SessionInformation session, out IList<IPropertyAdapter> propertyAdapterList)
        {
            if (dataTobeDeletedForAdditionalProperties == null)
            {
                throw new ArgumentNullException("dataTobeDeletedForAdditionalProperties");
            }

            if (rootFolder == null)
            {
                throw new ArgumentNullException("rootFolder");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // Here the platform wrapper wraps rootFolder directly, whereas
            // DeleteAdditionalProperty derives its wrapper by walking up from the selection.
            IPlatformWrapper platformWrapper = new PlatformWrapper(rootFolder);
#pragma warning disable S3242 // Method parameters should be declared with base types: Interface type will be provided once dependent interface is impelemented.
            // propertyAdapterList is assigned here before any early return, so a caller gets the
            // collected adapters even when the method returns false.
            List<TestsuiteInformation> testSuiteInformationDO = this.PrepareTestSuiteInformation(dataTobeDeletedForAdditionalProperties, out propertyAdapterList);
            IWorkflow workflow = session.WorkflowManager.GetWorkflow("Ruleset.UpdateAdditionalProperty");
            // An empty input dictionary produces an empty list, so the method returns false
            // without running the workflow.
            if (testSuiteInformationDO == null || testSuiteInformationDO.Count == 0)
            {
                return false;
            }

            // Requests whose Data dictionary is empty are dropped, and if none are left, false is
            // returned without executing the workflow.
            testSuiteInformationDO.RemoveAll(information => information.Data.Count == 0);
            if (testSuiteInformationDO.Count == 0)
            {
                return false;
            }

            // Returns true only when the workflow reports Status.Success.
            if (workflow.Execute(platformWrapper, testSuiteInformationDO, false).Status != Status.Success)
            {
                // Any status other than Success gives false, but the adapters already put into
                // propertyAdapterList stay there.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prepares a list of TestSuite Information based on the data provided.
        /// </summary>
        /// <param name="cellsToDelete">collection of key values pair having parent Id as key and value as the IDs to be deleted</param>
        /// <param name="propertyAdapterList">an output parameter, which will have all the propertyAdapter that are to be removed from the selection</param>
        /// <returns>a list of testsuite information populated with data received and required static fields</returns>
        private List<TestsuiteInformation> PrepareTestSuiteInformation(IDictionary<IBrowsable, IList<string>> cellsToDelete, out IList<IPropertyAdapter> propertyAdapterList)
        {
            List<TestsuiteInformation> testSuiteInformationList = new List<TestsuiteInformation>();
            propertyAdapterList = new List<IPropertyAdapter>();
            // Example: the key is property P under rule R, with cells ["c1","c2"], where c1 is
            // editable and holds "abc" and c2 is read-only. The result is a request with Id R.Id
            // and Data {AdditionalPropertyDoId: P.Id, c1's adapter name: ""}, and only c1's
            // adapter goes into the out list.
            foreach (KeyValuePair<IBrowsable, IList<string>> cell in cellsToDelete)
            {
                TestsuiteInformation testSuiteInformationDO = new TestsuiteInformation();
                IAdditionalPropertyDO additionalPropertyDo = cell.Key.GetService<IAdditionalPropertyDO>();
                IPropertyContainer propertyContainer = cell.Key.GetService<IPropertyContainer>();
                // For a browsable of type "Styleguide.Browsable.AdditionalPropertyAttribute", the
                // rule sits two ParentBrowsable levels up. For any other type it is the direct
                // parent.
                IRuleDO ruleDO = (cell.Key.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalPropertyAttribute") ? cell.Key.GetService<ParentBrowsable>().Parent.GetService<ParentBrowsable>().Parent.GetService<IRuleDO>() : cell.Key.GetService<ParentBrowsable>().Parent.GetService<IRuleDO>();
                testSuiteInformationDO.Id = ruleDO.Id;
                testSuiteInformationDO.ParentId = ruleDO.ParentId;
                testSuiteInformationDO.Data.Add("AdditionalPropertyDoId", additionalPropertyDo.Id);
                // Requests already built whose Id equals this property's id are looked up. When
                // any exist, this key's cells are merged into their Data and the new request is
                // dropped by the continue below.
                List<TestsuiteInformation> additionalPropertyList = testSuiteInformationList.Where(x => x.Id.Equals(additionalPropertyDo.Id)).ToList();
                if (additionalPropertyList.Count > 0)
                {
                    foreach (TestsuiteInformation info in additionalPropertyList)
                    {
                        foreach (string cellId in cell.Value)
                        {
                            // A null property container gives a null adapter, so that cell is
                            // skipped. A cell is taken only if it is a
                            // MultiLanguagePropertyAdapter that is writable and whose value's text
                            // is not empty, and its value is then recorded as string.Empty.
                            MultiLanguagePropertyAdapter propertyAdapter = propertyContainer?[cellId] as MultiLanguagePropertyAdapter;
                            if (propertyAdapter != null && !propertyAdapter.ReadOnly && !propertyAdapter.PropertyValue.ToString().IsNullOrEmpty())
                            {
                                propertyAdapterList.Add(propertyAdapter);
                                info.Data.Add(propertyAdapter.PropertyAdapterName, string.Empty);
                            }
                        }
                    }

                    continue;
                }
                else
                {
                    foreach (string cellId in cell.Value)
                    {
                        MultiLanguagePropertyAdapter propertyAdapter = propertyContainer?[cellId] as MultiLanguagePropertyAdapter;
                        // The same undo description is assigned once per cell id, so a key with an
                        // empty id list leaves this request without it.
                        testSuiteInformationDO.UndoDescription = new UndoDescription()
                        {
                            ResourceId = "Undo_CellDelete",
                            ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                            TypeName = typeof(Resources).FullName,
                            SupportedValues = new object[] { }
                        };
                        if (propertyAdapter != null && !propertyAdapter.ReadOnly && !propertyAdapter.PropertyValue.ToString().IsNullOrEmpty())
                        {
                            propertyAdapterList.Add(propertyAdapter);
                            testSuiteInformationDO.Data.Add(propertyAdapter.PropertyAdapterName, string.Empty);
                        }
                    }
                }

                // CommandId is set and the request is added only on this non-merge path. A request
                // whose cells all fail the filter is still added, carrying only
                // AdditionalPropertyDoId.
                testSuiteInformationDO.CommandId = "Testsuite.Update";
                testSuiteInformationList.Add(testSuiteInformationDO);
            }
            return testSuiteInformationList;
        }
#pragma warning restore S3242 // Method parameters should be declared with base types
    }
}
