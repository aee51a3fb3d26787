/*
 * Pastes rulesets or rules from the clipboard into a target browsable. For rulesets,
 * GetRulesetClipboardObjects keeps the selected clipboard objects that are browsables, drops
 * deleted ones, and keeps only the two accepted data types, expanding library items into their
 * stored contents. SetSourceType then classifies where the copy came from, using the formatter's
 * source scope path. RulesetPaste uses that classification to choose between the "Common.Paste"
 * workflow and the "Testsuite.PasteWithOptions" command, then adds the results to a ruleset
 * collection. Rule pasting first checks that every copied rule and its parent ruleset still exist,
 * then runs the "Ruleset.PasteRule" workflow and appends the new rules to the target ruleset.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using System;
using System.Collections.Generic;
using System.Linq;
using CopySource = Siemens.Welrator.Testsuite.Common.Resources.Constants.CopySourceType;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.ClipboardSupport
{
    internal static partial class ClipboardUtility
    {
        #region FIELDS

        /// <summary>
        /// Type-name prefix for library items. RetrieveBrowsablesFromClipboard compares it after
        /// appending "." and the Styleguide application context.
        /// </summary>
        private const string m_LibraryDataType = "Siemens.Automation.DomainModel.LibraryMasterCopyData";

        #endregion FIELDS

        #region INTERNAL METHODS
        /// <summary>
        /// Gets clipboard objects from the independent formatter
        /// </summary>
        /// <param name="formatterCache">The formatter cache.</param>
        /// <param name="sourceType">this param will be set according to the source type of the copy:
        /// for TIA operation, the value will be Common.Resources.CopySource.Projecnavigator, Common.Resources.CopySource.Library and so on;
        /// for cross TIA operation, the value will be Common.Resources.CopySource.MasterCopy.
        /// </param>
        /// <returns></returns>
        internal static List<IBrowsable> GetRulesetClipboardObjects(IFormatterCache formatterCache, ref CopySource sourceType, IWorkingContext workingContext)
        {
            // Only formatterCache is checked here. A null workingContext fails later, when the
            // storage object provider is resolved.
            if (formatterCache == null)
            {
                throw new ArgumentNullException("formatterCache");
            }

            // An explicit cast of a null formatter yields null, which the next check turns into an
            // InvalidOperationException. A formatter of another type would throw
            // InvalidCastException here instead.
            var independentFormatter = (IIndependentFormatter)formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));
            if (independentFormatter == null)
            {
                throw new InvalidOperationException("Formatter cannot be null");
            }

            // Only objects in the selected role are read here, whereas the rule methods below use
            // MatchAll.
            var clipboardObjects = independentFormatter.GetClipboardObjects(ClipboardObjectRoleFilter.MatchSelected);
            if (clipboardObjects == null)
            {
                throw new InvalidOperationException("Clipboard object cannot be null");
            }

            // Clipboard entries whose real object is not a browsable are discarded before any type
            // checks.
            var copiedData = clipboardObjects.Where(clipboardObject => clipboardObject.RealObject != null && clipboardObject.RealObject is IBrowsable)
                .Select(clipboardObject => clipboardObject.RealObject).Cast<IBrowsable>().ToList();

            // Resolved once and shared by every call in the loop, because only library items need
            // it.
            var storageObjectProvider = workingContext.DlcResolver.Get<IStorageObjectProvider>();
            var validClipboardObject = new List<IBrowsable>();

            // Each copied browsable can add none, one or several entries to validClipboardObject,
            // depending on its type.
            foreach (var copiedBrowsable in copiedData)
            {
                RetrieveBrowsablesFromClipboard(copiedBrowsable, validClipboardObject, storageObjectProvider);
            }

            // Runs after filtering, because the reference-project test looks at the first valid
            // object. When nothing is valid, that object is null and the test reports false.
            SetSourceType(ref sourceType, formatterCache, validClipboardObject, workingContext);
            return validClipboardObject;
        }

        /// <summary>
        /// Retrieve IBrowsable from copied objects
        /// </summary>
        /// <param name="copiedBrowsable">original browsables</param>
        /// <param name="validClipboardObject">destination browsable to be added</param>
        /// <param name="storageObjectProvider">the IStorageObjectProvider to transform object</param>
        static private void RetrieveBrowsablesFromClipboard(IBrowsable copiedBrowsable, List<IBrowsable> validClipboardObject, IStorageObjectProvider storageObjectProvider)
        {
            // Deleted objects contribute nothing, so copying and then deleting an item leaves
            // nothing to paste.
            if (copiedBrowsable.IsDeleted)
            {
                return;
            }

            // Testsuite data of the Styleguide context is pasted as it is.
            if (copiedBrowsable.GetBrowsableType().TypeName == string.Format("{0}.{1}", "Siemens.Welrator.Testsuite.Model.TestsuiteData", ApplicationContext.Styleguide))
            {
                validClipboardObject.Add(copiedBrowsable);
            }
            else if (copiedBrowsable.GetBrowsableType().TypeName == string.Format("{0}.{1}", m_LibraryDataType, ApplicationContext.Styleguide))
            {
                // Get the the content in library(LibraryElement), return IList.
                var result = ((List<object>)storageObjectProvider.ReadTestsuiteDataFromLibraryObject(copiedBrowsable)).Cast<IBrowsable>().ToList();
                // The provider's result must be a concrete List<object> whose items are
                // browsables, or these casts throw. Types matching neither branch are silently
                // ignored.
                validClipboardObject.AddRange(result); // add the whole item store in masster copy
            }
        }

        /// <summary>
        /// Sets the source type.
        /// </summary>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="formatterCache">The formatter cache.</param>
        /// <param name="copiedObjects">The copied objects.</param>
        private static void SetSourceType(ref CopySource sourceType, IFormatterCache formatterCache, IEnumerable<IBrowsable> copiedObjects, IWorkingContext workingContext)
        {
            // The formatter is fetched from the cache again and is not null-checked. The caller
            // has already verified that it exists.
            var formatter =
                (IIndependentFormatter)formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));

            // With no scope path, sourceType keeps the caller's value. RulesetPaste passes in
            // MasterCopy.
            if (formatter.SourceScopePath == null)
            {
                return;
            }

            // These checks are not chained with else, so when more than one scope type matches,
            // the later assignment wins.
            if (formatter.SourceScopePath.EndsWithScopeType("LibraryElement"))
            {
                sourceType = CopySource.LibraryElement;
            }

            if (formatter.SourceScopePath.EndsWithScopeType("Library"))
            {
                sourceType = CopySource.Library;
            }

            // A project source is refined in priority order: remote first, then reference project,
            // and only then Projecnavigator.
            if (formatter.SourceScopePath.EndsWithScopeType("Project"))
            {
                if (IsCopiedDataFromRemote(formatterCache))
                {
                    sourceType = CopySource.RselaxRemoteProject;
                    return;
                }

                // Only the first copied object decides whether the whole copy is treated as coming
                // from a reference project.
                if (IsCopiedDataFromReferenceProject(copiedObjects.FirstOrDefault(), workingContext))
                {
                    sourceType = CopySource.ReferenceProject;
                    return;
                }

                sourceType = CopySource.Projecnavigator;
            }
        }

        /// <summary>
        /// Rulesets the paste.
        /// </summary>
        /// <param name="formatterCache">The formatter cache.</param>
        /// <returns></returns>
        internal static bool RulesetPaste(IFormatterCache formatterCache, IBrowsable parentBrowsable, IWorkingContext workingContext)
        {
            // MasterCopy stays the source type whenever SetSourceType finds no scope path or no
            // matching scope type.
            CopySource sourceType = CopySource.MasterCopy;
            var copiedCollection = GetRulesetClipboardObjects(formatterCache, ref sourceType, workingContext);

            List<IRulesetDO> returnResultList = new List<IRulesetDO>();
            // The ruleset browsing extension supplies the target collection, either through its
            // additional children or through its collection service.
            var handler = workingContext.DlcManager.Load(Constants.RulesetBrowsingExtension).GetService<IBaseBrowsingExtension>();

            RulesetCollection collection = null;
            // For a real parent, the target collection is the parent's "AggregatedElements"
            // additional children. A result of any other type makes the cast throw.
            if (!(parentBrowsable is IVirtualFolder))
            {
                collection = (RulesetCollection)handler.GetAdditionalChildren(parentBrowsable, new[] { "AggregatedElements" }, null, null, null);
            }

            // Only these two sources go through the paste workflow. Library, LibraryElement,
            // RselaxRemoteProject and MasterCopy sources go through the paste-with-options
            // command.
            if (sourceType == CopySource.Projecnavigator ||
                sourceType == CopySource.ReferenceProject)
            {
                returnResultList = PasteFromProjectNavigator(parentBrowsable, workingContext, copiedCollection, sourceType);
            }
            else
            {
                returnResultList = PasteFromMasterCopyOrProjectNavigatorAcrossTIA(copiedCollection, parentBrowsable, sourceType, workingContext);
            }

            // A null result makes the comparison false, so nothing is added.
            if (returnResultList?.Count > 0)
            {
                // A virtual folder is replaced by the Styleguide folder, and the extension's own
                // collection service becomes the target.
                if (parentBrowsable is IVirtualFolder)
                {
                    parentBrowsable = parentBrowsable.GetStyleguideFolder();
                    collection = (RulesetCollection)handler.GetService(typeof(IBrowsableCollection));
                }

                // If no collection was obtained, the results are produced but not added.
                collection?.Add(returnResultList, parentBrowsable, false);
            }

            // The result is true whether or not anything was pasted, as long as no exception
            // occurred.
            return true;
        }

        /// <summary>
        /// Pastes the rulesets from ProjectNavigator.
        /// </summary>
        /// <param name="parentBrowsable">The parent browsable.</param>
        /// <param name="copiedCollection">The copied collection.</param>
        /// <param name="sourceType">Type of the source.</param>
        private static List<IRulesetDO> PasteFromProjectNavigator(IBrowsable parentBrowsable, IWorkingContext workingContext, IList<IBrowsable> copiedCollection, CopySource sourceType)
        {
            // The workflow is looked up from the session instance that belongs to the working
            // context.
            var workflow = StyleguideManager.GetSessionInstance(workingContext).WorkflowManager.GetWorkflow("Common.Paste");
            List<TestsuiteInformation> informationList = new List<TestsuiteInformation>();

            foreach (var coreObject in copiedCollection)
            {
                // One information entry is built per copied object with an empty Id. Name is null
                // when the object has no property container or the name property is missing.
                // PasteScopeAllowed is true only for Projecnavigator and false for
                // ReferenceProject.
                informationList.Add(new TestsuiteInformation()
                {
                    Id = string.Empty,
                    Data = new Dictionary<string, object>()
                    {
                        {
                            Constants.CoreObjectData, coreObject
                        },
                        {
                            "Name", coreObject.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"]?.PropertyValue.ToString()
                        }
                        ,
                        {
                            Constants.PasteScopeAllowed, sourceType == CopySource.Projecnavigator
                        }
                    },

                    UndoDescription = new UndoDescription
                    {
                        ResourceId = "Undo_CopyRuleset",
                        ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                        TypeName = typeof(Resources).FullName,
                        SupportedValues = new object[] { string.Empty }
                    },
                    CommandId = "Testsuite.Paste"
                });
            }

            // Returning early avoids calling workflow.Execute with no items and keeps First() in
            // GetPlatformWrapper from throwing on an empty list.
            if (informationList.Count == 0)
            {
                return new List<IRulesetDO>();
            }

            // Besides choosing the workflow's platform, this call adds the CreateCoreFolder entry
            // to the first information item.
            var platform = GetPlatformWrapper(parentBrowsable, informationList);

            // The workflow result is cast to a ruleset list. A null result stays null and is
            // handled by RulesetPaste.
            return ((List<IRulesetDO>)workflow.Execute(platform, informationList).Result);
        }

        /// <summary>
        /// Gets the platform wrapper for executing workflow.
        /// </summary>
        /// <param name="parentBrowsable">The parent browsable.</param>
        /// <param name="informationList">
        /// The information list.
        /// </param>
        /// <returns>
        /// IPlatformWrapper value.
        /// </returns>
        private static IPlatformWrapper GetPlatformWrapper(IBrowsable parentBrowsable, List<TestsuiteInformation> informationList)
        {
            // Only the first information item receives CreateCoreFolder. Dictionary.Add would
            // throw if that key were already present.
            var virtualFolder = parentBrowsable as IVirtualFolder;
            IPlatformWrapper platformWrapper = null;
            // The caller guarantees that informationList is not empty, since First() throws
            // otherwise.
            var testsuiteInformation = informationList.First();

            if (virtualFolder != null)
            {
                IBrowsable styleguideFolder = parentBrowsable.GetStyleguideFolder();
                // When a virtual folder has no Styleguide folder yet, the workflow runs under the
                // folder's model parent and is told which core folder type to create.
                if (styleguideFolder == null)
                {
                    platformWrapper = new PlatformWrapper(virtualFolder.ModelParent);
                    testsuiteInformation.Data.Add(Constants.CreateCoreFolder, "Siemens.Automation.DomainModel.FolderData.StyleguideFolder");
                }
                else
                {
                    // An empty CreateCoreFolder value means no folder needs to be created.
                    platformWrapper = new PlatformWrapper(styleguideFolder);
                    testsuiteInformation.Data.Add(Constants.CreateCoreFolder, string.Empty);
                }
            }
            else
            {
                // A non-virtual parent is used directly as the workflow platform.
                platformWrapper = new PlatformWrapper(parentBrowsable);
                testsuiteInformation.Data.Add(Constants.CreateCoreFolder, string.Empty);
            }

            return platformWrapper;
        }
        #endregion

        #region Rule Methods

        /// <summary>
        /// Gets clipboard objects from dependent formatter
        /// </summary>
        /// <param name="formatter">The formatter.</param>
        /// <returns></returns>
        internal static List<IBrowsable> GetRuleClipboardObjects(this IIndependentFormatter formatter)
        {
            if (formatter == null)
            {
                throw new ArgumentNullException("formatter");
            }

            // All roles are read, and only entries whose real object is a Rule are kept.
            var clipboardObject = formatter.GetClipboardObjects(ClipboardObjectRoleFilter.MatchAll);
            var copiedBrowsables = clipboardObject?.Where(target => target.RealObject is Rule).Select(target => target.RealObject).Cast<IBrowsable>().ToList();

            // A null clipboard result becomes an empty list, so callers can always test Count.
            return copiedBrowsables ?? new List<IBrowsable>();
        }

        /// <summary>
        /// Method to Paste Copied Rule from ClipBoard
        /// </summary>
        /// <param name="formatter">Clipboard Formatter</param>
        /// <param name="pasteAtRulesetBrowsable">Target Ruleset Browsable</param>
        /// <returns>True if operation succeeds</returns>
        internal static bool RulePaste(this IIndependentFormatter formatter, IBrowsable pasteAtRulesetBrowsable)
        {
            // A null formatter throws ArgumentNullException here. The method returns false without
            // running the workflow when nothing is copied or any copied rule or its ruleset is
            // gone.
            var copiedRuleCollection = GetRuleClipboardObjects(formatter);
            if (copiedRuleCollection.Count == 0 ||
                !CheckCopiedRuleIsAlive(copiedRuleCollection, pasteAtRulesetBrowsable.GetService<IWorkingContext>()))
            {
                return false;
            }

            List<TestsuiteInformation> informationList = new List<TestsuiteInformation>();
            var workflow = StyleguideManager.GetSessionInstance(pasteAtRulesetBrowsable.GetService<IWorkingContext>()).WorkflowManager.GetWorkflow("Ruleset.PasteRule");

            // The target ruleset's collection service must be a RuleCollection, or this cast
            // throws.
            var tgtRuleset = (RuleCollection)pasteAtRulesetBrowsable.GetService<IBrowsableCollection>();

            foreach (var rule in copiedRuleCollection)
            {
                // Each copied rule's domain object supplies its ParentId and Id. Every entry
                // records the target ruleset's Id as PastedRulesetID.
                var validRule = rule.GetService<IRuleDO>();

                informationList.Add(new TestsuiteInformation()
                {
                    ParentId = validRule.ParentId,
                    Id = validRule.Id,
                    Data = new Dictionary<string, object>
                        {
                            {
                                Constants.PastedRulesetID, pasteAtRulesetBrowsable.GetService<IDomainObject>().Id
                            }
                        },

                    UndoDescription = new UndoDescription
                    {
                        ResourceId = "Undo_CopyRule",
                        ResourceAssembly = typeof(Resources).Assembly.ManifestModule.Name,
                        TypeName = typeof(Resources).FullName,
                        SupportedValues = new object[] { string.Empty }
                    },
                    CommandId = "Testsuite.Update"
                });
            }

            // The workflow runs under the parent of the target ruleset, not under the ruleset
            // itself.
            var parentBrowsable = new PlatformWrapper(pasteAtRulesetBrowsable.GetService<ParentBrowsable>().Parent);
            // The workflow result is expected to be the newly created rules.
            var returnResultList = ((List<IRuleDO>)workflow.Execute(parentBrowsable, informationList).Result);

            // The new rules go into both the ruleset domain object and the browsable collection.
            // The method's result comes from the collection's Add.
            pasteAtRulesetBrowsable.GetService<IRulesetDO>().Rules.AddRange(returnResultList);
            return tgtRuleset.Add(returnResultList, pasteAtRulesetBrowsable);
        }

        #endregion Rule Methods

        #region Private Methods

        /// <summary>
        /// Method to Check Copied Ruleset is Alive, in case if it is deleted
        /// </summary>
        /// <param name="rulesetBrowsables"> Copied list of ruleset to be pasted</param>
        /// <param name="viewWorkingContext">Working Context for Business Logic</param>
        /// <returns> Flag to check ruleset still alive, false if copied ruleset is deleted</returns>
        static private bool CheckCopiedRulesetIsAlive(List<IBrowsable> rulesetBrowsables, IWorkingContext viewWorkingContext)
        {
            // The ruleset collection comes from the business logic sibling context and is loaded
            // before the argument checks.
            IBrowsableCollection rulesetCollection = viewWorkingContext.SiblingInBusinessLogicContext.DlcManager.Load(Constants.RulesetBrowsingExtension).GetService<IBrowsableCollection>();
            if (rulesetBrowsables == null || rulesetCollection == null)
            {
                return false;
            }

            foreach (var rulesetBrowsable in rulesetBrowsables)
            {
                // A ruleset counts as alive only if the collection holds a browsable with the same
                // domain object Id. The first missing one returns false, and an empty list returns
                // true.
                if (!rulesetCollection.Cast<IBrowsable>().Any(x => x.GetService<IDomainObject>().Id == rulesetBrowsable.GetService<IDomainObject>().Id))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Method to Check Copied Rule is Alive
        /// </summary>
        /// <param name="ruleBrowsables">Copied list of Rules to be pasted</param>
        /// <param name="viewWorkingContext">Working Context for Business Logic</param>
        /// <returns>Flag to check rule still alive</returns>
        static internal bool CheckCopiedRuleIsAlive(this List<IBrowsable> ruleBrowsables, IWorkingContext viewWorkingContext)
        {
            // An empty list returns true, so callers check Count first. For example, with two
            // copied rules whose second parent ruleset was deleted, the loop returns false on the
            // second rule.
            foreach (var ruleBrowsable in ruleBrowsables)
            {
                // The parent ruleset is checked first, because a rule in a deleted ruleset cannot
                // be found through that ruleset's collection.
                var copiedRulesetBrowsable = ruleBrowsable.GetService<ParentBrowsable>().Parent;

                if (!CheckCopiedRulesetIsAlive(new List<IBrowsable>() { copiedRulesetBrowsable }, viewWorkingContext))
                {
                    return false;
                }

                IBrowsableCollection browsablecollection = copiedRulesetBrowsable.GetService<IBrowsableCollection>();

                if (browsablecollection == null)
                {
                    return false;
                }

                // The rule must still be in its parent ruleset's collection, matched by domain
                // object Id.
                if (!browsablecollection.Cast<IBrowsable>().Any(x => x.GetService<IDomainObject>().Id == ruleBrowsable.GetService<IDomainObject>().Id))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Method to check index have copied rule
        /// </summary>
        /// <param name="independentFormatter">Independent Formatter</param>
        /// <param name="workingContext"></param>
        /// <returns>true if index have copied rule</returns>
        static internal bool DoesTheFormatterHaveCopiedRule(IIndependentFormatter independentFormatter, IWorkingContext workingContext)
        {
            // A null formatter returns false here instead of reaching the ArgumentNullException in
            // GetRuleClipboardObjects.
            if (independentFormatter == null)
            {
                return false;
            }

            var ruleBrowsables = GetRuleClipboardObjects(independentFormatter);

            // A rule can be pasted only if at least one rule was copied and all of them are still
            // alive.
            if (ruleBrowsables.Count <= 0 || !CheckCopiedRuleIsAlive(ruleBrowsables, workingContext))
            {
                return false;
            }

            return true;
        }

        private static bool IsCopiedDataFromRemote(IFormatterCache formatterCache)
        {
            // The clipboard service decides whether the shared data object came from a remote
            // source.
            return formatterCache.ClipboardService.IsRemoteDataObject(formatterCache.SharedDataObject);
        }

        private static bool IsCopiedDataFromReferenceProject(IBrowsable copiedObject, IWorkingContext workingContext)
        {
            if (copiedObject == null)
            {
                return false;
            }

            // A copy counts as coming from a reference project when the session instance Ids of
            // the current context and of the copied object's context differ.
            var wfProjectInstanceId = StyleguideManager.GetSessionInstance(workingContext).InstanceId;
            var copiedObjectProjectInstanceId = StyleguideManager.GetSessionInstance(copiedObject.GetService<IWorkingContextProvider>().WorkingContext).InstanceId;

            return wfProjectInstanceId != copiedObjectProjectInstanceId;
        }

        private static List<IRulesetDO> PasteFromMasterCopyOrProjectNavigatorAcrossTIA(List<IBrowsable> copiedBrowsables, IBrowsable parentBrowsable, CopySource sourceType, IWorkingContext workingContext)
        {
            var dlcManager = workingContext.DlcManager;

            // The command processor and the command target are both loaded by name from the
            // working context's manager.
            var commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var commandTarget = (ICommandTarget)dlcManager.Load("UI.Styleguide.CommandDispatcher");

            // The copied browsables become the command's data, and the parent and source type are
            // passed as named parameters.
            var command = commandProcessor.CreateCommand(
              "Testsuite.PasteWithOptions",
              (System.Collections.IList)copiedBrowsables,
              new NameObjectCollection()
              {
                { "Parent", parentBrowsable },
                { "CopySourceType", sourceType }
              },
              commandTarget);

            // The command's return value must be a ruleset list or null, or this cast throws.
            return (List<IRulesetDO>)commandProcessor.Execute(command).CommandResult.ReturnValue;
        }

        #endregion
    }
}
