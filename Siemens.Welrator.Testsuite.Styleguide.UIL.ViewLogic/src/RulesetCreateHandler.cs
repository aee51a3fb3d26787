/*
 * Creates rulesets by running "Application.Styleguide.CreateRuleset" against parentFolder with a
 * single "Testsuite.Create" entry. That entry's Data is the caller's rootFolderInfo dictionary
 * itself. The workflow result is returned cast to a list of rulesets.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic
{
    /// <summary>
    /// RulesetCreateHandler class
    /// </summary>
    internal class RulesetCreateHandler
    {
        /// <summary>
        /// Method to create Ruleset by calling createRuleset workflow
        /// </summary>
        /// <param name="rootFolderInfo">Information related to folder(Ruleset),Project and Library needed to create Ruleset </param>
        /// <param name="parentFolder">ParentBrowsable Object</param>
        /// <param name="session">SessionInformation object</param>
        /// <exception cref="System.ArgumentNullException">If one of the passed arguments are null or incorrect</exception>
        /// <returns>List of Created Ruleset objects</returns>
        internal List<IRulesetDO> CreateRuleset(
                                    Dictionary<string, object> rootFolderInfo, 
                                    IBrowsable parentFolder,
                                    SessionInformation session)
        {
            if (rootFolderInfo == null)
            {
                throw new ArgumentNullException("rootFolderInfo");
            }
            if (session == null)
            {
                throw new ArgumentNullException("parentFolder");
            }
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // parentFolder is wrapped directly, so the workflow works in the folder the rulesets
            // are created under.
            IPlatformWrapper platformWrapper = new PlatformWrapper(parentFolder);
            var workflow = session.WorkflowManager.GetWorkflow("Application.Styleguide.CreateRuleset");
            // rootFolderInfo is assigned as Data by reference, so anything the workflow adds to
            // Data shows up in the caller's dictionary. No Id or ParentId is set on this entry.
            // The undo text is "Undo_CreateRuleset" with one empty supported value.
            TestsuiteInformation testsuiteInfo = new TestsuiteInformation()
            {
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_CreateRuleset",
                    ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof(Resources).FullName,
                    SupportedValues = new[] { string.Empty }
                },
                Data = rootFolderInfo,
                CommandId = "Testsuite.Create"
            };

            // The status is not inspected, so whatever Result the workflow returns is passed back.
            // A non-null result of another type throws InvalidCastException.
            return (List<IRulesetDO>)workflow.Execute(platformWrapper, new List<TestsuiteInformation>() { testsuiteInfo }, false).Result;
        }
    }
}
