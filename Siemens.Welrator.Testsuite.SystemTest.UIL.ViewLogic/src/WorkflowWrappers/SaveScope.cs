/*
 * Saves a changed scope for the selected testcase through the scope-selector workflow and records
 * an undoable property-modified entry.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.SystemTest.Common.StringResources;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers
{
    internal class SaveScope
    {
        public bool SaveScopeDetails(IBrowsable selectedBrowsable, ScopeData scope, ISessionInformation session)
        {
            if (scope == null)
            {
                throw new ArgumentNullException("scope");
            }

            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException("selectedBrowsable");
            }

            // The scope is wrapped in a one-element SPL wrapper, and the wrapper's SplObjects, not
            // the raw ScopeData, go under the "Scope" key.
            var scopeAsSplObject = new SplWrapper(new List<object>
            {
                scope
            });
            
            var workflowManager = session.WorkflowManager;
            // The workflow runs in the context of the selected browsable's parent, while the
            // record Id below is the selected testcase's own domain-object Id.
            var platformWrapper = new PlatformWrapper(selectedBrowsable.GetService<ParentBrowsable>().Parent);
            var workflow = workflowManager.GetWorkflow("Testsuite.SystemTest.SaveScopeSelector");

            var testsuiteInformation = new TestsuiteInformation
            {
                Id = selectedBrowsable.GetService<IDomainObject>().Id,
                Data = new Dictionary<string, object>
                {
                    {"Scope", ((ISplWrapper)scopeAsSplObject).SplObjects}
                },
                UndoDescription = 
                    new UndoDescription
                        {
                            ResourceId = "UndoRedo_PropertyModified",
                            ResourceAssembly = typeof(SystemTest.Common.StringResources.Editor).Assembly.ManifestModule.Name,
                            TypeName = typeof(SystemTest.Common.StringResources.Editor).FullName,
                            SupportedValues = new object[0]
                        },
                CommandId = "Testsuite.Update"
            };
          
            var testsuiteCollection = new List<TestsuiteInformation> { testsuiteInformation };
            var result = workflow.Execute(platformWrapper, testsuiteCollection, false);
            // True only for a Success status; other outcomes give false, and exceptions from the
            // workflow are not caught.
            return result.Status == Base.BL.Workflow.Internal.Status.Success;
        }
    }
}
