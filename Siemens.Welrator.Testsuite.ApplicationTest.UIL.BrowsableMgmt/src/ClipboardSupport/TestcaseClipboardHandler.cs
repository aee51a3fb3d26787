/*
 * A DLC that reads testcase browsables from clipboard data and pastes them under a target.
 * GetTestcaseClipboardObjects keeps the independent formatter's selected, non-deleted testsuite
 * data browsables and expands library master copies into the testsuite data they hold. It also
 * classifies where the copy came from. TestcasePaste uses that classification to pick a path:
 * project and reference-project copies go through the paste workflow, and every other origin goes
 * through a paste-with-options command. On both paths the returned domain objects are added to the
 * target's testcase collection, with a folder target first replaced by its application test
 * folder.
 */
using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;
using Siemens.Welrator.Testsuite.Common.Resources;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.ClipboardSupport
{
    internal class TestcaseClipboardHandler : BaseDlc
    {
        private const string TestsuiteDataTypeName = "Siemens.Welrator.Testsuite.Model.TestsuiteData";
        private const string LibraryMasterCopyDataTypeName = "Siemens.Automation.DomainModel.LibraryMasterCopyData";
        private const string ScopeLibraryElement = "LibraryElement";
        private const string ScopeLibrary = "Library";
        private const string ScopeProject = "Project";
        private const string CommandDispatcherDlcName = "UI.ApplicationTest.CommandDispatcher";
        private const string CommandProcessorDlcName = "Siemens.Automation.CommonServices.CommandProcessor";
        private const string PasteWithOptionsCommandId = "Testsuite.ApplicationTest.PasteWithOptions";
        private const string ParentArgument = "Parent";
        private const string CopySourceArgument = "CopySourceType";

        /// <summary>
        /// Created once in the constructor; it supplies the testcase collection and the application
        /// test folder for a target.
        /// </summary>
        private readonly TestcaseBrowsableUtility m_TestcaseUtility;
        internal TestcaseClipboardHandler()
        {
            m_TestcaseUtility = new TestcaseBrowsableUtility();
        }

        /// <summary>
        /// Returns the pasteable browsables and sets sourceType from the copy origin, judged against
        /// targetWorkingContext, else this handler's context. Throws when the clipboard has no
        /// independent formatter or no object list.
        /// </summary>
        internal List<IBrowsable> GetTestcaseClipboardObjects(IFormatterCache formatterCache, ref Constants.CopySourceType sourceType, IWorkingContext targetWorkingContext = null)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }
            var independentFormatter = (IIndependentFormatter)formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));
            if (independentFormatter == null)
            {
                throw new InvalidOperationException("Formatter cannot be null");
            }

            // Only objects that match the selected-role filter are read.
            var clipboardObjects = independentFormatter.GetClipboardObjects(ClipboardObjectRoleFilter.MatchSelected);
            if (clipboardObjects == null)
            {
                throw new InvalidOperationException("Clipboard object cannot be null");
            }

            // Objects whose RealObject is not a browsable are dropped without notice. An empty
            // clipboard gives an empty list, and SetSourceType still runs on it.
            var copiedBrowsables = clipboardObjects.Where(clipboardObject => clipboardObject.RealObject is IBrowsable).Select(clipboardObject => clipboardObject.RealObject).Cast<IBrowsable>().ToList();
            var storageObjectProvider = WorkingContext.DlcResolver.Get<IStorageObjectProvider>();

            var validClipboardObject = new List<IBrowsable>();
            foreach (var copiedBrowsable in copiedBrowsables)
            {
                RetrieveBrowsablesFromClipboard(copiedBrowsable, validClipboardObject, storageObjectProvider);
            }

            // Callers that pass no target context, such as the clipboard support class, are judged
            // against this DLC's own working context.
            SetSourceType(ref sourceType, formatterCache, validClipboardObject, targetWorkingContext ?? WorkingContext);
            return validClipboardObject;
        }

        /// <summary>
        /// Appends to validClipboardObject. Deleted browsables are skipped, and a testsuite data
        /// browsable of the integrated context is added as it is. A library master copy is replaced
        /// by all the testsuite data read from it, so one copied item can add several entries or
        /// none. Any other type adds nothing.
        /// </summary>
        private static void RetrieveBrowsablesFromClipboard(IBrowsable copiedBrowsable, List<IBrowsable> validClipboardObject, IStorageObjectProvider storageObjectProvider)
        {
            if (copiedBrowsable.IsDeleted)
                return;
            if (copiedBrowsable.GetBrowsableType().TypeName == $"{TestsuiteDataTypeName}.{Constants.ApplicationContext.Integrated}")
            {
                validClipboardObject.Add(copiedBrowsable);
            }
            else if (copiedBrowsable.GetBrowsableType().TypeName == $"{LibraryMasterCopyDataTypeName}.{Constants.ApplicationContext.Integrated}")
            {
                // if copy from masterCopy, get testcaseDO from library object.
                validClipboardObject.AddRange(storageObjectProvider.ReadTestsuiteDataFromLibraryObject(copiedBrowsable).Cast<IBrowsable>().ToList());
            }
        }

        /// <summary>
        /// Leaves sourceType unchanged when there is no source scope path, so callers keep NONE.
        /// The checks are independent ifs, so a later match overwrites an earlier one: if both
        /// library checks matched, FROM_LIBRARY would win. For a project scope, remote is tested
        /// first, then reference project, and FROM_PROJECT is the fallback.
        /// </summary>
        private static void SetSourceType(ref Constants.CopySourceType sourceType, IFormatterCache formatterCache, IEnumerable<IBrowsable> copiedObjects, IWorkingContext workingContext)
        {
            var independentFormatter = (IIndependentFormatter)formatterCache.GetReadOnlyFormatter(typeof(IIndependentFormatter));
            if (independentFormatter.SourceScopePath == null)
            {
                return;
            }
            if (independentFormatter.SourceScopePath.EndsWithScopeType(ScopeLibraryElement))
            {
                sourceType = Constants.CopySourceType.FROM_MASTER_COPY;
            }

            if (independentFormatter.SourceScopePath.EndsWithScopeType(ScopeLibrary))
            {
                sourceType = Constants.CopySourceType.FROM_LIBRARY;
            }

            if (independentFormatter.SourceScopePath.EndsWithScopeType(ScopeProject))
            {
                if (IsCopiedDataFromRemote(formatterCache))
                {
                    sourceType = Constants.CopySourceType.REMOTE;
                    return;
                }

                // Only the first object decides. With no objects the check is false, so a project
                // scope gives FROM_PROJECT.
                if (IsCopiedDataFromReferenceProject(copiedObjects.FirstOrDefault(), workingContext))
                {
                    sourceType = Constants.CopySourceType.REFERENCEPROJECT;
                    return;
                }

                sourceType = Constants.CopySourceType.FROM_PROJECT;
            }
        }

        /// <summary>
        /// The only return is true; the command result in the caller therefore reports Success
        /// whenever this method completes.
        /// </summary>
        internal bool TestcasePaste(IFormatterCache formatterCache, IBrowsable parentBrowsable)
        {
            if (formatterCache == null)
            {
                throw new ArgumentNullException(nameof(formatterCache));
            }

            if (parentBrowsable == null)
            {
                throw new ArgumentNullException(nameof(parentBrowsable));
            }

            var sourceType = Constants.CopySourceType.NONE;
            // Passing the target's context makes the reference-project check compare the target
            // session with the session the copied object belongs to.
            var targetWorkingContext = parentBrowsable.GetService<IWorkingContextProvider>().WorkingContext;
            var pastedObjects = GetTestcaseClipboardObjects(formatterCache, ref sourceType, targetWorkingContext);
            var session = ApplicationTestManager.GetSessionInstance(targetWorkingContext);
            // Passed as false to every collection Add in this method.
            var sameNamePastedStrategy = false;
            var folderTarget = parentBrowsable is IVirtualFolder;
            // Read before pasting, and read again after the paste when a folder target is
            // replaced.
            var testcaseCollection = m_TestcaseUtility.GetTestcaseCollection(session, parentBrowsable);
            // Copies from a project, including a reference project, use the paste workflow
            // directly, since those browsables can be handled in the target session.
            if (sourceType == Constants.CopySourceType.FROM_PROJECT || sourceType == Constants.CopySourceType.REFERENCEPROJECT)
            {
                var workflow = new WfPasteTestcase(session);
                var pastedBrowsable = workflow.Paste(pastedObjects, parentBrowsable, sourceType);
                var list = pastedBrowsable.Result;
                // A direct cast: a null Result passes and adds nothing, while a Result of another
                // type throws InvalidCastException.
                var pastedTestcaseDO = (List<ITestcaseDO>)list;
                if (pastedTestcaseDO != null && pastedTestcaseDO.Count > 0)
                {
                    if (folderTarget)
                    {
                        // store result into flatten structure
                        parentBrowsable = m_TestcaseUtility.GetApplicationTestFolder(parentBrowsable);
                        testcaseCollection = m_TestcaseUtility.GetTestcaseCollection(session, parentBrowsable);
                    }

                    testcaseCollection.Add(pastedTestcaseDO, parentBrowsable, sameNamePastedStrategy);
                }
            }
            else
            {

                // Master copy, library, remote and NONE origins all take this path, NONE being the
                // case when the formatter has no source scope path.
                var pastedTestcaseDO = PasteFromMasterCopyOrProjectNavigatorAcrossTIA(pastedObjects, parentBrowsable, sourceType);

                // A null result or an empty list adds nothing.
                if (pastedTestcaseDO?.Count > 0)
                {
                    if (folderTarget)
                    {
                        // store result into flatten structure
                        parentBrowsable = m_TestcaseUtility.GetApplicationTestFolder(parentBrowsable);
                        testcaseCollection = m_TestcaseUtility.GetTestcaseCollection(session, parentBrowsable);
                    }

                    testcaseCollection.Add(pastedTestcaseDO, parentBrowsable, sameNamePastedStrategy);
                }
            }

            return true;
        }

        /// <summary>
        /// for copy from ML/PN, can't use workflow directly because the browsable returned from ML/PN belong to source project but target testcase browsable belong to target project. use workflow may cause cross project reference
        /// </summary>
        private List<ITestcaseDO> PasteFromMasterCopyOrProjectNavigatorAcrossTIA(List<IBrowsable> copiedBrowsables, IBrowsable parentBrowsable, Constants.CopySourceType sourceType)
        {
            var dlcManager = WorkingContext.DlcManager;
            var commandTarget = (ICommandTarget)dlcManager.Load(CommandDispatcherDlcName);
            var commandProcessor = (ICommandProcessor)dlcManager.Load(CommandProcessorDlcName);
            var command = commandProcessor.CreateCommand(PasteWithOptionsCommandId, copiedBrowsables, new NameObjectCollection{{ParentArgument, parentBrowsable},
                { CopySourceArgument, sourceType } }, commandTarget);
            return (List<ITestcaseDO>)commandProcessor.Execute(command).CommandResult.ReturnValue;
        }

        private static bool IsCopiedDataFromRemote(IFormatterCache formatterCache)
        {
            // The answer comes from the clipboard service, which checks the shared data object of
            // this formatter cache.
            return formatterCache.ClipboardService.IsRemoteDataObject(formatterCache.SharedDataObject);
        }

        /// <summary>
        /// Treats the copy as coming from a reference project when the session of the copied
        /// object's working context has a different InstanceId than the target's session. A null
        /// object returns false.
        /// </summary>
        private static bool IsCopiedDataFromReferenceProject(IBrowsable copiedObject, IWorkingContext workingContext)
        {
            if (copiedObject == null)
            {
                return false;
            }

            var targetSession = ApplicationTestManager.GetSessionInstance(workingContext);
            var sourceSession = ApplicationTestManager.GetSessionInstance(copiedObject.GetService<IWorkingContextProvider>().WorkingContext);
            return targetSession.InstanceId != sourceSession.InstanceId;
        }

        /// <summary>
        /// Returns this same instance, so every clone shares the utility field and the loaded
        /// state.
        /// </summary>
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            return this;
        }

        protected override string GetClassName()
        {
            return GetType().FullName;
        }
    }
}
