/*
 * Pastes a copied ruleset, or updates an existing ruleset from a copy, by running workflows taken
 * from the session's workflow manager. Each method builds one job definition. The job holds the
 * ruleset browsable, its Name property and an undo description read from Resources. Each method
 * then chooses the parent object the workflow runs against. When that target is a virtual folder,
 * the Styleguide folder beneath it is used if one exists. Only the paste path can ask the workflow
 * to create that folder, by putting a folder type in the "CreateCoreFolder" entry. The class keeps
 * no state between calls.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;

#endregion

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic
{


    /// <summary>
    /// Handles copy and insert commands for StyleguideRuleset and StyleguideRuleset objects
    /// </summary>
    internal class RulesetCopyPasteHandler
    {
        #region Methods

        /// <summary>
        /// Inserts the (copied) ruleset master copy.
        /// </summary>
        /// <param name="copiedRuleset">The copied ruleset.</param>
        /// <param name="rootFolder">The root folder.</param>
        /// <param name="session">The session.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "session", Justification = "False positive")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "rootFolder", Justification = "False positive")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "copiedRuleset", Justification = "False positive")]
        internal List<IRulesetDO> InsertRulesetMasterCopy(IBrowsable copiedRuleset, IBrowsable rootFolder, SessionInformation session)
        {
            // All three arguments are checked before any workflow is fetched or run.
            if (copiedRuleset == null)
            {
                throw new ArgumentNullException("copiedRuleset");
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

            // The Name lookup uses null-conditional access, so a browsable without a property
            // container or without the Name property produces a null "Name" entry rather than an
            // exception at this point.
            TestsuiteInformation jobDefinition = new TestsuiteInformation
            {
                Id = string.Empty,
                Data = new Dictionary<string, object>
                {
                    { "CoreObjectData", copiedRuleset },
                    { "Name", copiedRuleset.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue.ToString() },
                    { "PasteScopeAllowed", false },
                },
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_CopyRuleset",
                    ResourceAssembly = typeof (Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof (Resources).FullName,
                    SupportedValues = new object[] { string.Empty }
                },
                CommandId = "Testsuite.Paste"
            };

            // determine whether StyleguideFolder exists or not
            IVirtualFolder rootFolderAsVirtFolder = rootFolder as IVirtualFolder;

            // Three cases decide the paste target, and each one adds "CreateCoreFolder", so the
            // workflow always finds that key in the job data.
            IPlatformWrapper parentWrapper = null;
            if (rootFolderAsVirtFolder != null)
            {
                IBrowsable styleguideFolder = FolderParentHelper.GetStyleguideFolder(rootFolder);
                if (styleguideFolder == null)
                {
                    // A virtual root with no Styleguide folder yet: the paste runs against the
                    // virtual folder's ModelParent, and the job asks for the StyleguideFolder core
                    // folder to be created.
                    parentWrapper = new PlatformWrapper(rootFolderAsVirtFolder.ModelParent);
                    // we have to create the core folder
                    jobDefinition.Data.Add("CreateCoreFolder", "Siemens.Automation.DomainModel.FolderData.StyleguideFolder");
                }
                else
                {
                    // The Styleguide folder already exists, so the paste goes straight into it and
                    // "CreateCoreFolder" carries an empty value.
                    parentWrapper = new PlatformWrapper(styleguideFolder);
                    jobDefinition.Data.Add("CreateCoreFolder", string.Empty);
                }
            }
            else
            {
                // A root that is not a virtual folder is used directly as the paste target.
                parentWrapper = new PlatformWrapper(rootFolder);
                jobDefinition.Data.Add("CreateCoreFolder", string.Empty);
            }

            IWorkflow paste = workManager.GetWorkflow("Common.Paste");
            IWorkflowResult result = paste.Execute(parentWrapper, new List<TestsuiteInformation> { jobDefinition });

            // The cast requires the workflow result to be a List<IRulesetDO>. Any other runtime
            // type throws InvalidCastException, and a null result is returned as null.
            return (List<IRulesetDO>)result.Result;
        }

        /// <summary>
        /// Replaces the ruleset with master copy (copiedRuleset).
        /// </summary>
        /// <param name="ruleset"> The ruleset.</param>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="session">The session.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "session", Justification = "False positive")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "parentFolder", Justification = "False positive")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "ruleset", Justification = "False positive")]
        internal void ReplaceRulesetWithMasterCopy(IBrowsable ruleset, IBrowsable parentFolder, SessionInformation session)
        {
            if (ruleset == null)
            {
                throw new ArgumentNullException("ruleset");
            }
            if (parentFolder == null)
            {
                throw new ArgumentNullException("parentFolder");
            }
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // Wrapped here first, and possibly replaced further down by the Styleguide folder.
            IPlatformWrapper parentWrapper = new PlatformWrapper(parentFolder);
            IWorkflowManager workManager = session.WorkflowManager;

            // Unlike the paste job, this one has no "PasteScopeAllowed" or "CreateCoreFolder"
            // entries and uses the "Testsuite.Update" command. It shares the same undo resource.
            TestsuiteInformation jobDefinition = new TestsuiteInformation
            {
                Id = string.Empty,
                Data = new Dictionary<string, object>
                {
                    { "CoreObjectData", ruleset },
                    { "Name", ruleset.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue.ToString() },
                },
                UndoDescription = new UndoDescription
                {
                    ResourceId = "Undo_CopyRuleset",
                    ResourceAssembly = typeof (Resources).Assembly.ManifestModule.Name,
                    TypeName = typeof (Resources).FullName,
                    SupportedValues = new object[] { string.Empty }
                },
                CommandId = "Testsuite.Update"
            };

            IWorkflow updateRulesetFromCopiedObject = workManager.GetWorkflow("TestSuite.Ruleset.UpdateRulesetFromCopiedObject");

            // If the parent is a virtual folder, the update is redirected to the Styleguide folder
            // beneath it when that folder exists. Otherwise the parent folder is kept, because
            // this path never asks for a folder to be created.
            if (parentWrapper.PlatformObject is IVirtualFolder)
            {
                IBrowsable styleguideFolder = FolderParentHelper.GetStyleguideFolder((IBrowsable)parentWrapper.PlatformObject);
                if (styleguideFolder != null)
                {
                    parentWrapper = new PlatformWrapper(styleguideFolder);
                }
            }

            // The workflow result is discarded, so the caller gets no information about success or
            // failure from this method.
            updateRulesetFromCopiedObject.Execute(parentWrapper, new List<TestsuiteInformation> { jobDefinition });
        }

        #endregion
    }

}
